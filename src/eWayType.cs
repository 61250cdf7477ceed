/// <summary>
/// Three values, Center = 0, Left = 1 and Right = 2, in declaration order.
/// </summary>
public enum eWayType
{
	Center,
	Left,
	Right
}
