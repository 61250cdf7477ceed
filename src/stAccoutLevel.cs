/*
 * Serializable row holding a level, two unsigned experience values and one extra int.
 */
using UnityEngine;

[System.Serializable]
public class stAccoutLevel
{
    public int elLevel;
    public uint elExp;
    public uint elAllExp;

	public int elEnCool;
}
