/// <summary>
/// Three date screens, Member, Place and Show, numbered 0 to 2.
/// </summary>
public enum DateKind : int
{
	Member				= 0,
	Place				= 1,
	Show				= 2,
}
