using System.Collections.Generic;

/// <summary>
/// Ranking info, screen tabs, the regular or special split, and rank tabs.
/// </summary>
public enum RankingInfoKind : int
{
	Avatar		= 0,
	/// <summary>
	/// None follows Avatar and takes the value 1.
	/// </summary>
	None
}

public enum RankingKind : int
{
	List		= 0,
	Rank		= 1,
	Rule		= 2,
	Prize		= 3,
	Receipt		= 4,
	Result		= 5,
	Vote		= 6,
}

public enum RankingRSKind : int
{
	Regular		= 0,
	Special		= 1,
}

public enum RankingRankTabKind : int
{
	Own			= 0,
	High		= 1,
	Circle		= 2,
}
