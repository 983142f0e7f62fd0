/*
 * Two value structs that pair rank or score figures with a list of ItemInfo entries.
 */
using System.Collections.Generic;

public struct RankPrizeInfo
{
	public int	rank0;
	public int	rank1;
	/// <summary>
	/// Copying the struct copies only the list reference, so both copies share and change the same
	/// list.
	/// </summary>
	public List<ItemInfo> itemList;
}

public struct RankResultInfo
{
	public string	Period0;
	public string	Period1;
	public int	rank;
	public int	score;
	public int	scoreHigh;
	public List<ItemInfo> itemList;
};
