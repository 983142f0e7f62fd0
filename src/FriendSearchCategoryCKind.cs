/// <summary>
/// With only ID at 0, MAXNUM is 1.
/// </summary>
public enum FriendSearchCategoryCKind : int
{
	ID					= 0,
	MAXNUM
}
