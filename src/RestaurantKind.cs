/// <summary>
/// Restaurant tabs, Menu, Chat and Present, numbered 0 to 2.
/// </summary>
public enum RestaurantKind : int
{
	Menu				= 0,
	Chat				= 1,
	Present				= 2,
}
