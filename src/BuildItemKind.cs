/// <summary>
/// Seven build item kinds, numbered 0 to 6 in declaration order.
/// </summary>
public enum BuildItemKind : int
{
	CROP		= 0,
	OBJECT		= 1,
	AVATAR		= 2,
	ITEM		= 3,
	FARMBG		= 4,
	SKY			= 5,
	WEATHER		= 6,
}
