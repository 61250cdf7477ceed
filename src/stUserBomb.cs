/*
 * Serializable bomb row: three values, each paired with its own cost field, plus one silver
 * amount.
 */
using UnityEngine;

[System.Serializable]
public class stUserBomb
{
	public int elLevel;
	
	public float elCoolTime;
	public int elCoolUpgradeCost;
	
	public float elBombDamage;
	public int elDamageUpgradeCost;
	
	public int elBombMaxHit;
	public int elMaxHitUpgradeCost;
	
	public int elUseSilver;
}
