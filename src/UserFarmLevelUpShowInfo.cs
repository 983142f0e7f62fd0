/*
 * Level-up display data; setClear sets both Level and exp to -1.
 */
using UnityEngine;

public class UserFarmLevelUpShowInfo
{
	public int Level;
	public int exp;

	public void setClear()
	{
		Level = -1;
		exp   = -1;
	}
}
