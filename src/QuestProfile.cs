/// <summary>
/// Quest owners, quest kinds, and review flags that show before and after a quest.
/// </summary>
public enum QuestCharge : int
{
	Own			= 0,
	Husband		= 1,
	Wife		= 2,
}

public enum QuestKind : int
{
	Own			= 0,
	Couple		= 1,
	Event		= 2,
}

public enum QuestReviewKind : int
{
	None		= 0,
	Start		= 1,
	Finish		= 2,
	/// <summary>
	/// Both is 3, which equals Start (1) ORed with Finish (2).
	/// </summary>
	Both		= 3,
}
