/// <summary>
/// Apply is 1 and Reply is 0, so declaration order does not match numeric order.
/// </summary>
public enum FriendApplyKind : int
{
	Apply				= 1,
	Reply				= 0,
}
