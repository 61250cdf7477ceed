/*
 * Tank stat rows. stTankData holds per-instance stats and four virtual accessors. If those
 * accessors are not overridden, each logs an error and returns -1 or Unknown. Each of the eleven
 * subclasses adds write-only setters that store open gold, open level, tactic and ability in that
 * subclass's static fields. So every instance of one subclass reports the same four values, and
 * the last row set overwrites earlier ones. The open level is stored as one less than the value
 * set.
 */
using UnityEngine;

[System.Serializable]
public class stTankData {
	#region 공용 데이터
	/// <summary>
	/// These stats live on each instance, unlike the four subclass statics, so every level row
	/// keeps its own numbers.
	/// </summary>
	public int elLevel;
	public int elAttack;
	public int elDefense;
	public int elHealth;
	public float elRange;
	public float elCooltime;
	public float elSpeed;
	
	public int elTkScale;
	
	public float elPDspeed;	
	public float elPDcool;	
	public int elPDmoney;			
	
	public ulong elCostGold;

	public float elBuffValue;

	/// <summary>
	/// These are fallbacks. Only a plain stTankData, or a subclass that does not override them,
	/// reaches them, and each one logs an error and returns -1 or Unknown.
	/// </summary>
	public virtual int		openGold() {Debug.LogError("openGold Error"); return -1;}
	public virtual int		openLevel() {Debug.LogError("openLevel Error"); return -1;}
	public virtual eTactic	functionNo() {Debug.LogError("functionNo Error");  return eTactic.Unknown;}
	public virtual eAbility	buffNo() {Debug.LogError("buffNo Error"); return eAbility.Unknown;}

	#endregion
}

[System.Serializable]
public class stTankBasic : stTankData
{
	/// <summary>
	/// This static is shared by every stTankBasic. Setting elOpenGold on any row replaces it for
	/// all of them, and it reads 0 until set.
	/// </summary>
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			// One is subtracted on the way in: a set value of 3 stores 2, and 0 stores -1.
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    /// <summary>
    /// The int is converted through Func.GetTacticINT when set. Only the converted eTactic is kept,
    /// not the raw number.
    /// </summary>
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    /// <summary>
    /// Like the tactic above, only the eAbility from Func.GetAbilityINT is kept.
    /// </summary>
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }


	/// <summary>
	/// The overrides return the class statics, so any stTankBasic instance gives the same four
	/// answers whatever level it holds.
	/// </summary>
	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern as stTankBasic, but with its own statics, so setting guard rows never changes the
/// values of other tank classes.
/// </summary>
[System.Serializable]
public class stTankGuard : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			// Stored one lower here too: 1 becomes 0.
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same static-per-class pattern. The speed class keeps its own open gold, level, tactic and
/// ability.
/// </summary>
[System.Serializable]
public class stTankSpeed : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern, with separate statics owned by the sniper class.
/// </summary>
[System.Serializable]
public class stTankSniper : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern, with statics private to the attack-speed class. Its accessors return only these.
/// </summary>
[System.Serializable]
public class stTankAttackSpeed : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern, with its own four statics. Open gold reads 0 until a row sets it.
/// </summary>
[System.Serializable]
public class stTankAbsorb : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern, with its own statics. The last elBuffNo set on any attack-buff row decides buffNo
/// for all of them.
/// </summary>
[System.Serializable]
public class stTankAttackBuff : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern, with separate statics for the attack-debuff class.
/// </summary>
[System.Serializable]
public class stTankAttackDebuff : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern, with the cooldown-buff class's own statics. The open level is again stored one
/// lower.
/// </summary>
[System.Serializable]
public class stTankCooltimeBuff : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern, with statics kept apart from the cooldown-buff class above.
/// </summary>
[System.Serializable]
public class stTankCooltimeDebuff : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}

/// <summary>
/// Same pattern, with statics owned by the cure class alone.
/// </summary>
[System.Serializable]
public class stTankCure : stTankData
{
	public static int sOpenGold = 0;
	public int elOpenGold  {set
		{
			sOpenGold = value;
		}
	}
	public static int sOpenLevel;
	public int elOpenLevel  {set
		{
			sOpenLevel = value - 1;
		}
	}
    public static eTactic sFunctionNo;
    public int elFunctionNo { set { sFunctionNo = Func.GetTacticINT(value); } }    
    
    public static eAbility sBuffNo;
    public int elBuffNo     { set { sBuffNo = Func.GetAbilityINT(value); } }

	public override int openGold() {return sOpenGold;}
	public override int openLevel() {return sOpenLevel;}
	public override eTactic functionNo() {return sFunctionNo;}
	public override eAbility buffNo() {return sBuffNo;}
}
