/// <summary>
/// A three-state code: None, Yet and Existing, numbered 0 to 2.
/// </summary>
public enum BirdStateEnum : int
{
	None		= 0,
	Yet			= 1,
	Existing	= 2,
}
