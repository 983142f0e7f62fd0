/*
 * Level-up display data; setClear sets Level and exp to -1 and fieldAddShowFlag to true.
 */
using UnityEngine;

public class UserOwnFarmLevelUpShowInfo
{
	public int  Level;
	public int  exp;
	public bool fieldAddShowFlag;

	public void setClear()
	{
		Level = -1;
		exp   = -1;
		fieldAddShowFlag = true;
	}
}
