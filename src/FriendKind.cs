/// <summary>
/// Seven friend screens, numbered 0 to 6 in declaration order.
/// </summary>
public enum FriendKind : int
{
	FriendList			= 0,
	Search				= 1,
	ApplyConfirm		= 2,
	Present				= 3,
	ProposeList			= 4,
	ProposeShow			= 5,
	Log					= 6,
}
