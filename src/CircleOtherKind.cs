/// <summary>
/// None is 0, followed by three request or apply states.
/// </summary>
public enum CircleOtherKind : int
{
	None				= 0,
	InviteRequest		= 1,
	Apply				= 2,
	ApplyConfirm		= 3,
}
