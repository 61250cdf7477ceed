/// <summary>
/// Same order and numbers as eTankKind, spelled as the server's tank names.
/// </summary>
public enum eTankGroup
{
	Basic,
	Guard,
	Speed,
	Sniper,
	AttackSpeed,
	Cure,
	Rush,
	Absorb,
	Siege,
	AttackBuff,
	DefenseBuff,
	MoveBuff,
	RangeBuff,
	CoolTimeBuff,
	AttackDeBuff,
	DefenseDeBuff,
	MoveDeBuff,
	RangeDeBuff,
	CoolTimeDeBuff,
	PoisonBuff
}
