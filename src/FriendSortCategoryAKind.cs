/// <summary>
/// MAXNUM takes the value 4, the number of sort categories before it.
/// </summary>
public enum FriendSortCategoryAKind : int
{
	Man					= 0,
	Woman				= 1,
	Unmarried			= 2,
	Married				= 3,
	MAXNUM
}
