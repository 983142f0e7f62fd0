/// <summary>
/// Six circle screen kinds, numbered 0 to 5 in declaration order.
/// </summary>
public enum CircleKind : int
{
	Category			= 0,
	Plaza				= 1,
	OwnCircle			= 2,
	OtherCircle			= 3,
	Search				= 4,
	Farmer				= 5,
}
