/// <summary>
/// A tank table's elFunctionNo is the number of its value; Unknown stays last.
/// </summary>
public enum eTactic
{
	None,
	SuicideBomber,
	MissileAggro,
	SeizeMode,
	Unknown
}
