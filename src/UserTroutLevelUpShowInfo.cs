/*
 * Holds three lists of field ids, levels and exps for level-up display, created empty by the
 * constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserTroutLevelUpShowInfo
{
	public List<int> fiedlIds;
	public List<int>  Levels;
	public List<int>  exps;

	public UserTroutLevelUpShowInfo()
	{
		fiedlIds = new List<int>();
		Levels   = new List<int>();
		exps     = new List<int>();
	}

	/// <summary>
	/// Empties the lists in place, so references held elsewhere stay valid.
	/// </summary>
	public void setClear()
	{
		fiedlIds.Clear();
		Levels.Clear();
		exps.Clear();
	}
}
