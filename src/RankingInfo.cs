/*
 * Defines ranking records: regular and special ranking definitions and their current data,
 * per-user and per-couple results, rewards as a rank plus an ItemInfo list, vote entrants with
 * separate entry and vote windows, and small records such as MachicomInfo and BlackListInfo. All
 * are plain field bags with no methods, times are kept as strings, and list fields start null.
 */
using System.Collections.Generic;

public class RankingRegularInfo 
{
	public int id;
	public string name;
	public string imagePath;
	public string stDttm;
	public string edDttm;
	public int interval;
}

public class RankingSpecialInfo 
{
	public int id;
	public string name;
	public string imagePath;
	public string stDttm;
	public string edDttm;
	public string resDttm;
	public int status;

}

public class RankingRegularData 
{
	public string name;
	public int unit;
	public string stDttm;
	public string edDttm;
	public int status;
	public int prevStatus;
	public int interval;
}

public class RankingSpecialData 
{
	public string name;
	public int unit;
	public RankingInfoKind kind;
	public string stDttm;
	public string edDttm;
	public int status;

}

public class RankingUserResult
{
	public int rank;
	public int score;
	public string name;
	public int userId;

}

/// <summary>
/// Couple results store both users in numbered pairs, name0 with userId0 and name1 with userId1.
/// </summary>
public class RankingCoupleResult
{
	public int rank;
	public int score;
	public string name0;
	public string name1;
	public int userId0;
	public int userId1;

}

public class RankingSimpleData
{

	public string name;
	public string stDttm;
	public string edDttm;
}

public class RankingReward
{

	public int rank;
	public List<ItemInfo> items;
}

public class RankingResultInfo
{
	public int rank;
	public int score;
}

public class RankingVoteEntrant
{

	public int id;
	public string name;
	public int rankingId;
	public int entryItemId;
	public int entryAtr;
	public string stDttm;
	public string edDttm;
	
	/// <summary>
	/// Entry and vote windows each have their own start and end strings, apart from the overall
	/// stDttm and edDttm.
	/// </summary>
	public string entryStDttm;
	public string entryEdDttm;

	public string voteStDttm;
	public string voteEdDttm;
}

public class RankingVoteEntryUserInfo
{
	public int userId;
	public string name;
	public int atr;
	public SexEnum sex;
	public UserWearAvatar wearAvatar;
}

public class MachicomInfo
{	
	public MachicomKind kind;
	public int status;
}

public class RankingRegularResultItemInfo
{	
	public int id;
	public string name;
	public int status;
	public int rank;
	public int score;
}

public class RankingSpecialResultItemInfo
{	
	public int id;
	public string name;
	public int status;
	public int rank;
	public int score;
	public bool end;
}

public class BlackListInfo
{
	public int id;
	public string name;
}
