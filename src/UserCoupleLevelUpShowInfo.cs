/*
 * Level-up display data; setClear sets all three fields to -1.
 */
using UnityEngine;

public class UserCoupleLevelUpShowInfo
{
	public int Level;
	public int exp;
	public int nextFarmPtLevel;

	public void setClear()
	{
		Level = -1;
		exp   = -1;
		nextFarmPtLevel = -1;
	}
}
