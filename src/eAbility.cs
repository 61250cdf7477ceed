/// <summary>
/// A tank table's elBuffNo is the number of its value; Unknown stays last.
/// </summary>
public enum eAbility
{
	None,
	AttackBuff,
	DefenseBuff,
	MoveBuff,
	RangeBuff,
	CooltimeBuff,
	AttackDebuff,
	DefenseDebuff,
	MoveDebuff,
	RangeDebuff,
	CooltimeDebuff,
	Poison,
	Unknown
}
