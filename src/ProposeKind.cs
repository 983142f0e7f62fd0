/// <summary>
/// Propose screens, Member, Profile and Show, numbered 0 to 2.
/// </summary>
public enum ProposeKind : int
{
	Member				= 0,
	Profile				= 1,
	Show				= 2,
}
