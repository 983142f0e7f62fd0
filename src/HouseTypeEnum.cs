/// <summary>
/// House owner code: Myself, Husband and Wife, numbered 0 to 2.
/// </summary>
public enum HouseTypeEnum : int
{
	Myself		= 0,
	Husband		= 1,
	Wife		= 2,
}
