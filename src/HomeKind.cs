/// <summary>
/// Home tabs, with None as 0 and then four tabs numbered 1 to 4.
/// </summary>
public enum HomeKind : int
{
	None				= 0,
	Profile				= 1,
	Warehouse			= 2,
	Clothes				= 3,
	Present				= 4,
}
