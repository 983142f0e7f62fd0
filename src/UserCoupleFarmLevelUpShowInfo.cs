/*
 * Level-up display data; setClear sets Level and exp to -1 but leaves fieldAddShowFlag unchanged.
 */
using UnityEngine;

public class UserCoupleFarmLevelUpShowInfo
{
	public int  Level;
	public int  exp;
	public bool fieldAddShowFlag;

	public void setClear()
	{
		Level = -1;
		exp   = -1;
	}
}
