/// <summary>
/// MAXNUM takes the value 5, the number of sort keys before it.
/// </summary>
public enum FriendSortCategoryBKind : int
{
	LastLogin			= 0,
	Friendship			= 1,
	FriendEntry			= 2,
	FarmLevel			= 3,
	MarriageLevel		= 4,
	MAXNUM
}
