/// <summary>
/// Relationship states from None as 0 up to PropRequest as 6.
/// </summary>
public enum FriendUserProfileKind : int
{
	None				= 0,
	Apply				= 1,
	Request				= 2,
	Friend				= 3,
	Spouse				= 4,
	PropApplyConfirm	= 5,
	PropRequest			= 6,
}
