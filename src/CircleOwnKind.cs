/// <summary>
/// Two tabs, Member as 0 and ApplyInvite as 1.
/// </summary>
public enum CircleOwnKind : int
{
	Member				= 0,
	ApplyInvite			= 1,
}
