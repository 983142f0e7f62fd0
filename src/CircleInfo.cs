/*
 * Defines value-type records for circles, circle users, members, simple user summaries and circle
 * summaries. Each is a struct whose properties have private setters, so values change only through
 * its set methods, and those methods mutate the struct in place. Because structs copy on
 * assignment, calling a setter on a value read from a List indexer, a property or a foreach
 * variable changes only that copy; modify a local or an array element and store it back where
 * needed. A default struct has every number at zero, every string null and every enum at its zero
 * value.
 */
using UnityEngine;

/// <summary>
/// One circle record; memberNum and memberCap are independent values, and nothing here relates
/// them.
/// </summary>
public struct CircleData
{
	public int id { get; private set; }
	public int idx{ get; private set; }
	public int category { get; private set; }
	public string name { get; private set; }
	public string comment { get; private set; }
	public int userId { get; private set; }
	public int memberNum { get; private set; }
	public int memberCap { get; private set; }

	public void setId( int id ){ this.id = id; }
	public void setIdx( int idx ){ this.idx = idx; }
	public void setCategory( int category ){ this.category = category; }
	public void setName( string name ){ this.name = name; }
	public void setComment( string comment ){ this.comment = comment; }
	public void setUserId( int userId ){ this.userId = userId; }
	public void setMemberNum( int memberNum ){ this.memberNum = memberNum; }
	public void setMemberCap( int memberCap ){ this.memberCap = memberCap; }
}

/// <summary>
/// Links a user to a circle entry by idx with an int status; its three properties are written only
/// through the setters.
/// </summary>
public struct CircleUserData
{
	public int idx { get; private set; }
	public int userId{ get; private set; }
	public int status { get; private set; }
	
	public void setIdx( int idx ){ this.idx = idx; }
	public void setUserId( int userId ){ this.userId = userId; }
	public void setStatus( int status ){ this.status = status; }
}

/// <summary>
/// Member record combining profile values with date and proposal state, each split into ask and
/// rcv, or prp and rcv, sides with their own status and expiry string.
/// </summary>
public struct CircleMemberUsers
{
	public int userId { get; private set; }
	public string name { get; private set; }
	public int level { get; private set; }
	public int marriageLevel { get; private set; }
	public int friendship { get; private set; }
	/// <summary>
	/// totalAssets is the only long here, so assigning it to an int needs an explicit cast.
	/// </summary>
	public long totalAssets { get; private set; }
	public SexEnum sex { get; private set; }
	public WishTypeEnum wishType { get; private set; }
	public int autoDate { get; private set; }
	public int autoProp { get; private set; }
	public int askDateStatus { get; private set; }
	public int askDateSpotId { get; private set; }
	public string askDateExpDttm { get; private set; }
	/// <summary>
	/// askDateCost has no rcv counterpart; the rcv date side holds only status, spot id and expiry.
	/// </summary>
	public int askDateCost { get; private set;}
	public int rcvDateStatus { get; private set; }
	public int rcvDateSpotId { get; private set; }
	public string rcvDateExpDttm { get; private set; }
	public int prpProStatus { get; private set; }
	public string prpProExpDttm { get; private set; }
	public int rcvProStatus { get; private set; }
	public string rcvProExpDttm { get; private set; }
	public int coupleStatus { get; private set; }

	public void setUserId( int userId ){ this.userId = userId; }
	public void setName( string name ){ this.name = name; }	
	public void setLevel( int level ){ this.level = level; }
	public void setMarriageLevel( int marriageLevel ){ this.marriageLevel = marriageLevel; }
	public void setFriendship( int friendship ){ this.friendship = friendship; }
	public void setTotalAssets( long totalAssets ){ this.totalAssets = totalAssets; }
	public void setSex( SexEnum sex ){ this.sex = sex; }
	public void setWishType( WishTypeEnum wishType ){ this.wishType = wishType; }
	public void setAutoDate( int autoDate ){ this.autoDate = autoDate; }
	public void setAutoProp( int autoProp ){ this.autoProp = autoProp; }
	/// <summary>
	/// These setters use a lowercase letter after set, as in setaskDateStatus and setrcvDateSpotId,
	/// so callers must match that exact casing.
	/// </summary>
	public void setaskDateStatus( int askDateStatus ){ this.askDateStatus = askDateStatus; }
	public void setaskDateSpotId( int askDateSpotId ){ this.askDateSpotId = askDateSpotId; }
	public void setaskDateExpDttm( string askDateExpDttm ){ this.askDateExpDttm = askDateExpDttm; }	
	public void setaskDateCost( int askDateCost ){ this.askDateCost = askDateCost; }	
	public void setrcvDateStatus( int rcvDateStatus ){ this.rcvDateStatus = rcvDateStatus; }
	public void setrcvDateSpotId( int rcvDateSpotId ){ this.rcvDateSpotId = rcvDateSpotId; }
	public void setrcvDateExpDttm( string rcvDateExpDttm ){ this.rcvDateExpDttm = rcvDateExpDttm; }	
	public void setPrpProStatus( int prpProStatus ){ this.prpProStatus = prpProStatus; }
	public void setPrpProExpDttm( string prpProExpDttm ){ this.prpProExpDttm = prpProExpDttm; }
	public void setRcvProStatus( int rcvProStatus ){ this.rcvProStatus = rcvProStatus; }
	public void setRcvProExpDttm( string rcvProExpDttm ){ this.rcvProExpDttm = rcvProExpDttm; }
	public void setCoupleStatus( int coupleStatus ){ this.coupleStatus = coupleStatus; }

	/// <summary>
	/// wearAvatar is a public field outside the private-setter pattern, so it is assigned directly;
	/// on a struct held in a List it cannot be assigned through the indexer, which returns a copy.
	/// </summary>
	public UserWearAvatar wearAvatar;
}



/// <summary>
/// Lighter user summary with profile basics, couple index and the auto settings, but no date or
/// proposal state.
/// </summary>
public struct SimpleUserData
{
	public int userId { get; private set; }
	public string name { get; private set; }
	public int level { get; private set; }
	public int marriageLevel { get; private set; }
	public SexEnum sex { get; private set; }
	public int coupleIdx { get; private set; }
	public WishTypeEnum wishType { get; private set;}
	public int autoDate { get; private set; }
	public int autoProp { get; private set; }

	public void setUserId( int userId ){ this.userId = userId; }
	public void setName( string name ){ this.name = name; }	
	public void setLevel( int level ){ this.level = level; }
	public void setMarriageLevel( int marriageLevel ){ this.marriageLevel = marriageLevel; }	
	public void setSex( SexEnum sex ){ this.sex = sex; }
	public void setCoupleIdx( int coupleIdx ){ this.coupleIdx = coupleIdx; }
	public void setWishType( WishTypeEnum wishType ){ this.wishType = wishType; }
	public void setAutoDate( int autoDate ){ this.autoDate = autoDate; }
	public void setAutoProp( int autoProp ){ this.autoProp = autoProp; }

	public UserWearAvatar wearAvatar;
	/// <summary>
	/// last_login_dttm is a snake_case public field, set by direct assignment rather than a set
	/// method.
	/// </summary>
	public string last_login_dttm;
}

/// <summary>
/// Circle summary joining circle values with a user's id, name, level and sex.
/// </summary>
public struct CircleSimpleCircle
{
	public int idx { get; private set; }
	public int id { get; private set; }
	public string name { get; private set; }
	public string comment { get; private set; }
	public int memberNum { get; private set; }
	public int memberCap { get; private set; }
	public int category { get; private set; }
	public int userId { get; private set; }
	public string userName { get; private set; }
	public int userLevel { get; private set; }
	public SexEnum userSex { get; private set; }

	public void setIdx( int idx ){ this.idx = idx; }
	public void setId( int id ){ this.id = id; }
	public void setName( string name ){ this.name = name; }
	public void setComment( string comment ){ this.comment = comment; }
	public void setMemberNum( int memberNum ){ this.memberNum = memberNum; }
	public void setMemberCap( int memberCap ){ this.memberCap = memberCap; }
	public void setCategory( int category ){ this.category = category; }
	public void setUserId( int userId ){ this.userId = userId; }
	public void setUserName( string userName ){ this.userName = userName; }
	public void setUserLevel( int userLevel ){ this.userLevel = userLevel; }
	public void setUserSex( SexEnum userSex ){ this.userSex = userSex; }

	/// <summary>
	/// As in the other structs here, wearAvatar bypasses the setters and is assigned directly.
	/// </summary>
	public UserWearAvatar wearAvatar;
}
