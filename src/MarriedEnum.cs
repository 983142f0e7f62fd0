/// <summary>
/// Marriage state, with None as 0, UnMarried as 1 and Married as 2.
/// </summary>
public enum MarriedEnum : int
{
	None		= 0,
	UnMarried	= 1,
	Married		= 2,
}
