/// <summary>
/// MAXNUM takes the value 5, the number of categories declared before it.
/// </summary>
public enum FriendSearchCategoryBKind : int
{
	FarmLevel			= 0,
	TotalAssets			= 1,
	MarriageLevel		= 2,
	DivorceNum			= 3,
	Name				= 4,
	MAXNUM
}
