/// <summary>
/// Six gift payload kinds, numbered 0 to 5 in declaration order.
/// </summary>
public enum GiftKind : int
{
	Crop				= 0,
	Obj					= 1,
	Avatar				= 2,
	Item				= 3,
	Money				= 4,
	Gift				= 5,
}
