/*
 * Holds one stage row. Write-only properties named like columns append every value they are given
 * to a list, so list order follows the order the setters run. DeepCopy clones the row and copies
 * its tank and time lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class stStageAct
{
    public int elAct;
    public int elStage;
    public int elDifficult;
    public uint elExp;
    public ulong elGold;
    public int elLine1;
    public int elLine2;
    public int elLine3;

    public int eMapType;
    public int elEnemyBaseHP = 500;
	
	public List<int> TanksNo = new List<int>();
	public List<float> timesNo = new List<float>();
	
	/// <summary>
	/// The number in the property name does not pick a slot. Setting elTankNo3 alone puts its value
	/// at index 0, and setting a property twice adds two entries.
	/// </summary>
	public int elTankNo1 { set	{ TanksNo.Add( value ); } }
	public int elTankNo2 { set	{ TanksNo.Add( value ); } }
	public int elTankNo3 { set	{ TanksNo.Add( value ); } }
	public int elTankNo4 { set	{ TanksNo.Add( value ); } }
	public int elTankNo5 { set	{ TanksNo.Add( value ); } }
	
	public float elTimeNo1 { set	{ timesNo.Add( value ); } }
	public float elTimeNo2 { set	{ timesNo.Add( value ); } }
	public float elTimeNo3 { set	{ timesNo.Add( value ); } }
	public float elTimeNo4 { set	{ timesNo.Add( value ); } }
	public float elTimeNo5 { set	{ timesNo.Add( value ); } }
	
	public List<int> elTankLevels = new List<int>();
	public string elTankLevel 
	{
		set
		{
			// "1,2,3" appends 1, 2 and 3. Any piece that is not a number, such as the empty piece
			// from "1,,2" or from a trailing comma, makes Convert.ToInt32 throw FormatException.
			string[] words = value.Split(',');
			foreach (string v in words)
			{
				elTankLevels.Add( System.Convert.ToInt32(v) );
			}
		} 
	}
	
	public float eMapSize = -51.5f;
	
	private void AddTimesNo(string[] words)
	{
		List<int> timesNo = new List<int>();
		foreach (string s in words)
		{
			timesNo.Add( int.Parse(s) );
		}
	}
	
	public stStageAct DeepCopy()
	{
		// MemberwiseClone shares list references, so TanksNo and timesNo are replaced with fresh
		// copies. elTankLevels is not replaced, so it stays shared with the original row.
		stStageAct copyThis = (stStageAct) this.MemberwiseClone();		
		copyThis.TanksNo = this.TanksNo.GetRange(0, this.TanksNo.Count);
		copyThis.timesNo = this.timesNo.GetRange(0, this.timesNo.Count);
		return copyThis;
	}
}
