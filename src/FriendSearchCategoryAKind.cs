/// <summary>
/// MAXNUM takes the value 4, the number of categories declared before it.
/// </summary>
public enum FriendSearchCategoryAKind : int
{
	Man					= 0,
	Woman				= 1,
	Unmarried			= 2,
	Married				= 3,
	MAXNUM				
}
