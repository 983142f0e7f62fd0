/// <summary>
/// Apply is 1 and Request is 0, so they are declared out of numeric order.
/// </summary>
public enum FriendPropKind : int
{
	Apply				= 1,
	Request				= 0,
}
