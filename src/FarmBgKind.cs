/// <summary>
/// The values 1, 2 and 4 are separate bits, so they can be ORed together; Bg with Weather gives 5.
/// </summary>
public enum FarmBgKind : int
{
	Bg		= 1,
	Sky		= 2,
	Weather	= 4,
}
