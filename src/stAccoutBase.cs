/*
 * Serializable plain data row keyed by elLevel, made mostly of value and cost int pairs, with no
 * behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class stAccoutBase
{
	public int elLevel;
	
	public int elStartSilver;
	public int elStartSilverCost;
	
	public int elMaxSilver;
	public int elMaxSilverCost;
	
	public int elSilverCharge;
	public int elSilverChargeCost;
	
	public int elMaxHp;
	public int elMaxHpCost;
	
	public int elMaxQueue;
	public int elMaxQueueCost;
	
	public int elInGameSilverUp;
	public int elInGameSilverUpCooltime;
}
