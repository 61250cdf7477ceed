/// <summary>
/// The order is the index into AccountInfo.tankLevels and TankFactoryBasic.tankPrefab.
/// </summary>
public enum eTankKind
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
	CooltimeBuff,
	AttackDebuff,
	DefenseDebuff,
	MoveDebuff,
	RangeDebuff,
	CooltimeDebuff,
	PoisonBuff
}
