/// <summary>
/// Navigation targets with contiguous values from 0 to 43, so each screen maps to one index.
/// Screens of the same kind are split by owner, so BBSOwn, BBSFriend, BBSOther and BBSReply are 23,
/// 24, 34 and 42.
/// </summary>
public enum NaviKind : int
{
	FarmOne						= 0,
	MyRoom						= 1,
	ProfileOwn					= 2,
	Warehouse					= 3,
	Clothes						= 4,
	Marriage					= 5,
	Plaze						= 6,
	Search						= 7,
	CircleOwn					= 8,
	CircleOwnLeader				= 9,
	Former						= 10,
	CircleOther					= 11,
	ProfileFriend				= 12,
	Restarant					= 13,
	Chat						= 14,
	Date						= 15,
	Propose						= 16,
	ShopMain					= 17,
	ShopNoCharge				= 18,
	ShopCharge					= 19,
	ShopGold					= 20,
	Gacha						= 21,
	Quest						= 22,
	BBSOwn						= 23,
	BBSFriend					= 24,
	FarmCoupleOwn				= 25,
	Help						= 26,
	Ranking						= 27,
	Notice						= 28,
	Present						= 29,
	LivingOwn					= 30,
	FarmFriend					= 31,
	Vote						= 32,
	ProfileOther				= 33, 
	BBSOther					= 34,
	FarmCoupleOther				= 35,
	FarmOther					= 36,
	FriendList					= 37,
	FriendSearch				= 38,
	FriendReply					= 39,
	FriendPropose				= 40,
	CoupleLog					= 41,
	BBSReply					= 42,
	LivingOther					= 43,
	/// <summary>
	/// LAST is 44, the count of targets, and can serve as an array size.
	/// </summary>
	LAST
}
