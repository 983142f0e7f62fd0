/// <summary>
/// Holds a couple's farm data: level, experience, farm points, savings and divorce details; clear
/// zeroes every number, sets newChat false and sets divorceDttm to a fixed timestamp string.
/// </summary>
public class FarmCouple
{
	public int level;
	public int expNow;
	public int expNext;
	public int farmPt;
	public string divorceDttm;
	public int divorceUserId;
	public int fieldMax;
	public int savingsExp;
	public int savingsMoney;
	public int addFarmPt;
	public int nextFarmPtLevel;
	public bool newChat;

	public FarmCouple()
	{
		
	}

	public void clear()
	{
		level = 0;
		expNow = 0;
		expNext = 0;
		farmPt = 0;
		divorceDttm = "1970-01-01 00:00:00";
		divorceUserId = 0;
		fieldMax = 0;
		savingsExp = 0;
		savingsMoney = 0;
		addFarmPt = 0;
		nextFarmPtLevel = 0;
		newChat = false;
	}
}
