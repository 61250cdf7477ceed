using UnityEngine;

/// <summary>
/// A buff or debuff of one tank kind; only the method named after that kind returns the value, and
/// debuffs return it negative.
/// </summary>
public class Ability : MonoBehaviour {
	public eTankKind kind;
	public float value;

	public eTankKind GetKind() {
		return kind;
	}

	float ValueOf(eTankKind kind_) {
		return kind == kind_ ? value : 0f;
	}

	public float AttackBuff() { return ValueOf(eTankKind.AttackBuff); }
	public float AttackDebuff() { return -ValueOf(eTankKind.AttackDebuff); }
	public float CooltimeBuff() { return ValueOf(eTankKind.CooltimeBuff); }
	public float CooltimeDebuff() { return -ValueOf(eTankKind.CooltimeDebuff); }
	public float DefenseBuff() { return ValueOf(eTankKind.DefenseBuff); }
	public float DefenseDebuff() { return -ValueOf(eTankKind.DefenseDebuff); }
	public float MoveBuff() { return ValueOf(eTankKind.MoveBuff); }
	public float MoveDebuff() { return -ValueOf(eTankKind.MoveDebuff); }
	public float RangeBuff() { return ValueOf(eTankKind.RangeBuff); }
	public float RangeDebuff() { return -ValueOf(eTankKind.RangeDebuff); }
}
