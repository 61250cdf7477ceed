/*
 * Serializable medal row. Every int starts at zero except elQuantity, which starts at -1, and
 * elName starts empty.
 */
using UnityEngine;

[System.Serializable]
public class stMedal
{
    public stMedal()
    {
    }

    public int clear = 0;
    public int elIndex = 0;
    public int elType = 0;
    public string elName = string.Empty;
    public int elCurrentQuantity = 0;
    public int elQuantity = -1;
    public int elCondition = 0;
    public int elRewardMoney = 0;
}
