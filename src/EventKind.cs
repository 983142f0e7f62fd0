/// <summary>
/// Event codes grouped by tens, so the tens digit marks a group, for example 11 to 18 under the FS
/// prefix and 21 to 26 under AE.
/// </summary>
public enum EventKind : int
{
	FarmActHp			= 0,
	FSBBSWrite			= 11,
	FSBBSGood			= 12,
	FSPresent			= 13,
	FSWedding			= 14,
	FSBless 			= 15,
	FSFarmAct			= 16,
	FSAvaGood			= 17,
	FSRakingVote		= 18,
	AEPlow				= 21,
	AESeed				= 22,
	AEWater				= 23,
	AEWorm				= 24,
	AEBird				= 25,
	AEHarvest			= 26,
	CropHarvest			= 30,
	CropSale			= 31,
	ProposeFS			= 40,
	RankHarvest			= 50,
	ObjectHarvest		= 60,
	ObjectFAH			= 61,
	/// <summary>
	/// None is 10000, well above every real code.
	/// </summary>
	None				= 10000,
}
