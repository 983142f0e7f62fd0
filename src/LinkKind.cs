/// <summary>
/// Link targets, with None as 0 and then contiguous codes 1 to 19, from Farm through BBS.
/// </summary>
public enum LinkKind : int
{
	None	= 0,
	Farm	= 1,
	ShopNoCharge = 2,
	ShopCharge = 3,
	ShopGold = 4,
	Quest = 5,
	Gift = 6,
	Circle = 7,
	Date = 8,
	Gacha = 9,
	Marriage = 10,
	MyRoom = 11,
	Notice = 12,
	RankingRegular = 13,
	RankingSpecial = 14,
	Help = 15,
	RankingVote = 16,
	WebView = 17,
	WebViewSns = 18,
	BBS = 19,
}
