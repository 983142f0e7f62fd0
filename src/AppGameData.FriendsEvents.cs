/*
 * Copies server-style key/value data (IDictionary and IList of IDictionary) into friend, marriage,
 * event, telop, present and constant-table objects, and answers lookups over the stored event
 * lists. Each setter gives a field its default first and overwrites it only when the key exists
 * with a non-null value, converting through ToString and int.Parse, float.Parse or plain text.
 * Some setters write straight into the ref target, others build a fresh object and assign it at
 * the end. The list setters append to the list they are given, while the getters scan the
 * m_eventInfo, m_eventCropInfo and m_eventObjectInfo members, so they reflect whatever those lists
 * hold at call time. setOtherUserData and setKLevelUpInfo also reach the current user's data
 * through AppFunc.Instance().getUserData().
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AppGameData{

	#region FriendStatus
	/// <summary>
	/// Writes each field directly on info in order, so if a present value is not an integer,
	/// int.Parse throws FormatException and the fields before it are already reset or updated while
	/// the rest keep their old values. Missing or null keys give 0, and divorce_dttm gives an empty
	/// string.
	/// </summary>
	public void setFriendStatus(ref FriendStatus info,System.Collections.IDictionary iData){
		info.friend_num = 0;
		if( iData.Contains("friend_num") && iData["friend_num"]!=null){
			info.friend_num = int.Parse( iData["friend_num"].ToString() );
		}
		info.friend_pow = 0;
		if( iData.Contains("friend_pow") && iData["friend_pow"]!=null  ){
			info.friend_pow =  int.Parse( iData["friend_pow"].ToString() );
		}
		info.friend_cap = 0;
		if( iData.Contains("friend_cap") && iData["friend_cap"]!=null  ){
			info.friend_cap = int.Parse( iData["friend_cap"].ToString() );
		}
		info.friend_space_grade = 0;
		if( iData.Contains("friend_space_grade") && iData["friend_space_grade"]!=null ){
			info.friend_space_grade = int.Parse( iData["friend_space_grade"].ToString() );
		}
		info.send_friend_request = 0;
		if( iData.Contains("send_friend_request") && iData["send_friend_request"]!=null ){
			info.send_friend_request = (int.Parse( iData["send_friend_request"].ToString() ));
		}
		info.recv_friend_request = 0;
		if( iData.Contains("recv_friend_request") && iData["recv_friend_request"]!=null  ){
			info.recv_friend_request = (int.Parse( iData["recv_friend_request"].ToString() ));
		}
		info.send_proposal = 0;
		if( iData.Contains("send_proposal") &&  iData["send_proposal"]!=null ){
			info.send_proposal = (int.Parse( iData["send_proposal"].ToString() ));
		}
		info.recv_proposal = 0;
		if( iData.Contains("recv_proposal") && iData["recv_proposal"]!=null ){
			info.recv_proposal =  (int.Parse( iData["recv_proposal"].ToString() ));
		}
		info.couple_idx = 0;
		if( iData.Contains("couple_idx") && iData["couple_idx"]!=null ){
			info.couple_idx = (int.Parse( iData["couple_idx"].ToString() ));
		}
		info.couple_love = 0;
		if( iData.Contains("couple_love") && iData["couple_love"]!=null  ){
			info.couple_love = (int.Parse( iData["couple_love"].ToString() ));
		}
		// divorce_dttm stays as the raw text from the dictionary and is never parsed into a date
		// here.
		info.divorce_dttm = string.Empty;
		if( iData.Contains("divorce_dttm") && iData["divorce_dttm"]!=null ){
			info.divorce_dttm = ( iData["divorce_dttm"].ToString() );
		}
		info.divorce_user_id = 0;
		if( iData.Contains("divorce_user_id") && iData["divorce_user_id"]!=null ){
			info.divorce_user_id = (int.Parse( iData["divorce_user_id"].ToString() ));
		}
		info.divorce_num = 0;
		if( iData.Contains("divorce_num") && iData["divorce_num"]!=null ){
			info.divorce_num = (int.Parse( iData["divorce_num"].ToString() ));
		}
	}
	#endregion

	#region FriendSpace
	/// <summary>
	/// Fills a local FriendSpace and assigns it to info only at the end, so a parse failure leaves
	/// the caller's info untouched. Missing grade, cap or price read 0.
	/// </summary>
	public void setFriendSpace( ref FriendSpace info,System.Collections.IDictionary iData ){

		FriendSpace data = new FriendSpace();
		 data.grade = 0;
		if( iData.Contains("grade") && iData["grade"]!=null ){
			data.grade = (int.Parse( iData["grade"].ToString() ));
		}
		 data.cap = 0;
		if( iData.Contains("cap") && iData["cap"]!=null ){
			data.cap =(int.Parse( iData["cap"].ToString() ));
		}
		 data.price = 0;
		if( iData.Contains("price") && iData["price"]!=null ){
			data.price = (int.Parse( iData["price"].ToString() ));
		}
		info = data;
	}
	#endregion

	#region FriendWedding
	/// <summary>
	/// Missing couple_idx gives -1 here, unlike setFriendStatus, where a missing couple_idx gives
	/// 0. Check for the sentinel that matches the source before comparing indexes across the two.
	/// </summary>
	public void setFriendWedding( ref FriendWedding info,System.Collections.IDictionary iData ){

		FriendWedding data = new FriendWedding();
		


		data.couple_idx = -1;
		if( iData.Contains("couple_idx") && iData["couple_idx"]!=null ){
			data.couple_idx = (int.Parse( iData["couple_idx"].ToString() ));
		}
		data.name_0 = string.Empty;
		if( iData.Contains("name_0") && iData["name_0"]!=null ){
			data.name_0 = ( iData["name_0"].ToString() );
		}
		data.name_1 = string.Empty;
		if( iData.Contains("name_1") && iData["name_1"]!=null ){
			data.name_1 = ( iData["name_1"].ToString() );
		}


		info = data;

	}
	#endregion

	#region FriendAdvice
	/// <summary>
	/// Builds the result in a local and assigns it to advice only after both fields parse, so a bad
	/// user_id leaves advice as it was.
	/// </summary>
	public void setFriendAdvice( ref FriendAdvice advice , System.Collections.IDictionary simple ){
		FriendAdvice data = new FriendAdvice();


		data.user_id = 0;
		if( simple.Contains("user_id") && simple["user_id"]!=null ){
			data.user_id = (int.Parse( simple["user_id"].ToString() ));
		}
		data.name = string.Empty;
		if( simple.Contains("name") && simple["name"]!=null){
			data.name = ( simple["name"].ToString() );
		}


		advice = data;
	}
	#endregion

	#region OtherUsers
	/// <summary>
	/// Appends one OtherUserData per element of lists and never clears users, so calling it twice
	/// on the same list duplicates entries. Each element is cast to IDictionary by the foreach, and
	/// a non-dictionary element throws InvalidCastException.
	/// </summary>
	public void setOtherUserData(ref List<OtherUserData> users , System.Collections.IList lists ){

		foreach( System.Collections.IDictionary iData in lists ) {
			OtherUserData data = new OtherUserData();
			data.userId = 0;
			if (iData.Contains ("user_id") && iData ["user_id"] != null) {
				data.userId = int.Parse (iData ["user_id"].ToString ());
			}
			data.name = string.Empty;
			if (iData.Contains ("name") && iData ["name"] != null) {
				data.name = iData ["name"].ToString ();
			}
			data.level = 0;
			if (iData.Contains ("level") && iData ["level"] != null) {
				data.level = int.Parse (iData ["level"].ToString ());
			}

            // The server key is klevel, stored under marriageLevel. The same key name appears in
            // setKLevelUpInfo.
            data.marriageLevel = 0;
			if (iData.Contains ("klevel") && iData ["klevel"] != null) {
                data.marriageLevel = int.Parse (iData ["klevel"].ToString ());
			}
			// The integer is cast to SexEnum without a range check. C# allows any int in an enum,
			// so an unknown code passes through as an unnamed value instead of failing. A missing
			// key gives Man.
			data.sex = SexEnum.Man;
			if (iData.Contains ("sex") && iData ["sex"] != null) {
				data.sex = (SexEnum)int.Parse (iData ["sex"].ToString ());
			}
			data.friend = 0;
			if (iData.Contains ("friend") && iData ["friend"] != null) {
				data.friend = int.Parse (iData ["friend"].ToString ());
			}
			data.couple_idx = 0;
			if (iData.Contains ("couple_idx") && iData ["couple_idx"] != null) {
				data.couple_idx = int.Parse (iData ["couple_idx"].ToString ());
			}

			// The avatar entry is cast to IDictionary. If the value is some other type, the cast
			// throws InvalidCastException and this user is not added.
			System.Collections.IDictionary avatar = (System.Collections.IDictionary)iData ["avatar"];

			// A fresh avatar with empty itemIds and seriesIds lists is created for every user
			// before setWearAvatar is given the sub-dictionary, so no two users share avatar
			// lists.
			data.avatar = new UserWearAvatar();
			data.avatar.itemIds = new List<int>();
			data.avatar.seriesIds = new List<int>();

			AppFunc.Instance().getUserData().setWearAvatar( avatar , data.avatar );


	
			users.Add(data);
		}
	}
	#endregion

	#region GoodUsers
	/// <summary>
	/// Appends to users without clearing it. Only user_id (default 0) and name (default empty) are
	/// read from each element.
	/// </summary>
	public void setGoodUserInfo(ref List<GoodUserInfo> users, System.Collections.IList lists) {

        foreach (System.Collections.IDictionary iData in lists)
        {
			GoodUserInfo data = new GoodUserInfo();
			data.userId = 0;
			if (iData.Contains ("user_id") && iData ["user_id"] != null) {
				data.userId = int.Parse (iData ["user_id"].ToString ());
			}
			data.name = string.Empty;
			if (iData.Contains ("name") && iData ["name"] != null) {
				data.name = iData ["name"].ToString ();
			}
			users.Add(data);
		}
	}
	#endregion

	#region SNSInfo
	/// <summary>
	/// Only description and post_text are copied. Other members of info are not touched.
	/// </summary>
	public void setSNSInfo( ref SNSInfo info, System.Collections.IDictionary lists) {

		info.description = string.Empty;
		if( lists.Contains("description") && lists["description"]!=null){
			info.description = lists["description"].ToString();
		}

		info.postText = string.Empty;
		if( lists.Contains("post_text") && lists["post_text"]!=null){
			info.postText = lists["post_text"].ToString();
		}


	}
	#endregion

	#region KLevelUp
	/// <summary>
	/// clear() zeroes klevel and addFriendPow first, so keys missing from this response read 0
	/// instead of keeping values from an earlier level-up.
	/// </summary>
	public void setKLevelUpInfo(ref KLevelUpInfo info, System.Collections.IDictionary lists) {

		info.clear ();
		if( lists.Contains("klevel") && lists["klevel"] !=null ){
			info.klevel = int.Parse( lists["klevel"].ToString() );
		}
		if( lists.Contains("add_friend_pow") && lists["add_friend_pow"] !=null ){
			info.addFriendPow = int.Parse( lists["add_friend_pow"].ToString() );
		}
		// Besides filling info, updates the current user's marriage level. The order below
		// matters: the before-level is read from marriyLevel after setMarriyLevel has run, then
		// kblevel, when present, replaces it.
		AppUserData appData = AppFunc.Instance().getUserData ();
		if ( lists.Contains("klevel") && lists["klevel"] != null ){
            appData.m_user.setMarriyLevel(int.Parse(lists["klevel"].ToString()));            
		}
        // Without kblevel, the before-level is whatever marriyLevel reports at this point, which
        // already includes any klevel applied just above.
        appData.m_user.setBeforeMarriyLevel(appData.m_user.marriyLevel);
        if (lists.Contains("kblevel") && lists["kblevel"] != null)
        {
            appData.m_user.setBeforeMarriyLevel(int.Parse(lists["kblevel"].ToString()));
        }

	}
	#endregion

	#region EventInfo

	/// <summary>
	/// Appends one EventInfo per element of lists without clearing datas. A missing kind gives
	/// EventKind.None. Missing dates fall back to the same fixed text for both start and end.
	/// </summary>
	public void setEventInfo( ref List<EventInfo> datas, System.Collections.IList lists){
		
		foreach( System.Collections.IDictionary iData in lists ) {
			EventInfo data = new EventInfo();
			data.id = 0;
			if( iData.Contains("id") && iData["id"]!=null ){
				data.id = (int.Parse( iData["id"].ToString() ));
			}
			data.kind = EventKind.None;
			if( iData.Contains("kind") && iData["kind"]!=null ){
				data.kind = (EventKind)(int.Parse( iData["kind"].ToString() ));
			}
			data.param0 = 0;
			if( iData.Contains("param_0") && iData["param_0"]!=null ){
				data.param0 = (int.Parse( iData["param_0"].ToString() ));
			}
			data.param1 = 0;
			if( iData.Contains("param_1") && iData["param_1"]!=null ){
				data.param1 = (int.Parse( iData["param_1"].ToString() ));
			}
			// Dates stay as text and are parsed only when a lookup below runs.
			data.stDttm = "1970-01-01 00:00:00";
			if( iData.Contains("st_dttm") && iData["st_dttm"]!=null ){
				data.stDttm = ( iData["st_dttm"].ToString() );
			}
			data.edDttm = "1970-01-01 00:00:00";
			if( iData.Contains("ed_dttm") && iData["ed_dttm"]!=null ){
				data.edDttm = ( iData["ed_dttm"].ToString() );
			}
			datas.Add(data);
		}
		
	}
	
	/// <summary>
	/// Returns the first entry in m_eventInfo order whose kind matches and whose window contains
	/// the local time now, with start inclusive and end exclusive. For a window from 10:00 to
	/// 12:00, 10:00 matches and 12:00 does not. The match is returned as the list's own EventInfo
	/// object, so changes made by the caller show up in m_eventInfo. With no match, a new EventInfo
	/// with id -1 is returned.
	/// </summary>
	public EventInfo getEventInfo(EventKind kind){
		EventInfo data = new EventInfo();
		data.id = -1;
		
		System.DateTime nowTime = System.DateTime.Now;
		foreach( EventInfo wkInfo in m_eventInfo ){
			if( wkInfo.kind!=kind ){
				continue;
			}
			
			// Both bounds are parsed on every call and for every entry of the matching kind. The
			// false argument is passed the same way in all three lookups.
			System.DateTime stTime = CommonFunc.Instance().setDateTime( wkInfo.stDttm , false );
			System.DateTime edTime = CommonFunc.Instance().setDateTime( wkInfo.edDttm , false );
			
			if( stTime<=nowTime && nowTime<edTime ){
				data = wkInfo;
				break;
			}
		}
		
		return data;
	}
	
	/// <summary>
	/// Same window test as getEventInfo, but yields param0 of the first active entry of that kind.
	/// When none is active, the caller's _param comes back unchanged. For example, with _param 100
	/// and an active entry whose param0 is 150, the result is 150.
	/// </summary>
	public int getEventInfoParam0(EventKind kind, int _param){
		
		int ret = _param;
		
		System.DateTime nowTime = System.DateTime.Now;
		foreach( EventInfo wkInfo in m_eventInfo ){
			if( wkInfo.kind!=kind ){
				continue;
			}
			
			System.DateTime stTime = CommonFunc.Instance().setDateTime( wkInfo.stDttm , false );
			System.DateTime edTime = CommonFunc.Instance().setDateTime( wkInfo.edDttm , false );
			
			if( stTime<=nowTime && nowTime<edTime ){
				ret = wkInfo.param0;
				break;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Same window test as getEventInfo, reduced to whether any entry of that kind is active now.
	/// </summary>
	public bool getEventActive(EventKind kind){
		bool ret = false;
		
		System.DateTime nowTime = System.DateTime.Now;
		foreach( EventInfo wkInfo in m_eventInfo ){
			if( wkInfo.kind!=kind ){
				continue;
			}
			
			System.DateTime stTime = CommonFunc.Instance().setDateTime( wkInfo.stDttm , false );
			System.DateTime edTime = CommonFunc.Instance().setDateTime( wkInfo.edDttm , false );
			
			if( stTime<=nowTime && nowTime<edTime ){
				ret = true;
				break;
			}
		}
		
		return ret;
	}

	#endregion


	#region EventCropInfo
	/// <summary>
	/// Appends one EventCropInfo per element without clearing datas. Missing ids and params read 0.
	/// </summary>
	public void setEventCropInfo( ref List<EventCropInfo> datas, System.Collections.IList lists){

		foreach( System.Collections.IDictionary iData in lists ) {
			EventCropInfo data = new EventCropInfo();
			data.eventId = 0;
			if( iData.Contains("event_id") && iData["event_id"]!=null ){
				data.eventId = (int.Parse( iData["event_id"].ToString() ));
			}
			data.cropId = 0;
			if( iData.Contains("crop_id") && iData["crop_id"]!=null ){
				data.cropId = (int.Parse( iData["crop_id"].ToString() ));
			}
			data.param0 = 0;
			if( iData.Contains("param_0") && iData["param_0"]!=null ){
				data.param0 = (int.Parse( iData["param_0"].ToString() ));
			}
			data.param1 = 0;
			if( iData.Contains("param_1") && iData["param_1"]!=null ){
				data.param1 = (int.Parse( iData["param_1"].ToString() ));
			}

			datas.Add(data);
		}

	}

	/// <summary>
	/// Looks up by the pair (eventId, cropId) with no time check. The first matching entry in list
	/// order supplies param0, and with no match the result is _param. Whether the event is running
	/// has to be checked separately, for example through getEventActive.
	/// </summary>
	public int getEventCropInfoParam0(int eventId , int cropId, int _param){

		int ret = _param;

		foreach( EventCropInfo wkInfo in m_eventCropInfo ){
			if( wkInfo.cropId!=cropId ){
				continue;
			}
			if( wkInfo.eventId!=eventId ){
				continue;
			}
			ret = wkInfo.param0;
			break;
		}

		return ret;
	}


	/// <summary>
	/// True when any entry has both ids equal. Because the loop does not stop early, every entry is
	/// visited, but the result is the same as stopping at the first match.
	/// </summary>
	public bool getEventCropInfoActive(int eventId , int cropId){
		bool ret = false;

		foreach( EventCropInfo wkInfo in m_eventCropInfo ){
			if( wkInfo.cropId!=cropId ){
				continue;
			}
			if( wkInfo.eventId!=eventId ){
				continue;
			}
			ret = true;
		}

		return ret;
	}

	#endregion


	#region EventObjectInfo
	/// <summary>
	/// Appends one EventObjectInfo per element without clearing datas. Missing ids and params read
	/// 0.
	/// </summary>
	public void setEventObjectInfo( ref List<EventObjectInfo> datas, System.Collections.IList lists){
		
		foreach( System.Collections.IDictionary iData in lists ) {
			EventObjectInfo data = new EventObjectInfo();
			data.eventId = 0;
			if( iData.Contains("event_id") && iData["event_id"]!=null ){
				data.eventId = (int.Parse( iData["event_id"].ToString() ));
			}
			data.objectId = 0;
			if( iData.Contains("object_id") && iData["object_id"]!=null ){
				data.objectId = (int.Parse( iData["object_id"].ToString() ));
			}
			data.param0 = 0;
			if( iData.Contains("param_0") && iData["param_0"]!=null ){
				data.param0 = (int.Parse( iData["param_0"].ToString() ));
			}
			data.param1 = 0;
			if( iData.Contains("param_1") && iData["param_1"]!=null ){
				data.param1 = (int.Parse( iData["param_1"].ToString() ));
			}
			
			datas.Add(data);
		}
		
	}
	
	/// <summary>
	/// Same rule as getEventCropInfoParam0, matched on (eventId, objectId): no time check, first
	/// match wins, and _param is returned when nothing matches.
	/// </summary>
	public int getEventObjectInfoParam0( int eventId , int objectId, int _param){
		
		int ret = _param;
		
		foreach( EventObjectInfo wkInfo in m_eventObjectInfo ){
			if( wkInfo.objectId!=objectId ){
				continue;
			}
			if( wkInfo.eventId!=eventId ){
				continue;
			}
			ret = wkInfo.param0;
			break;
		}
		
		return ret;
	}
	
	
	/// <summary>
	/// True when any entry matches both ids. Every entry is visited before returning.
	/// </summary>
	public bool getEventObjectInfoActive(int eventId , int objectId){
		bool ret = false;
		
		foreach( EventObjectInfo wkInfo in m_eventObjectInfo ){
			if( wkInfo.objectId!=objectId ){
				continue;
			}
			if( wkInfo.eventId!=eventId ){
				continue;
			}
			ret = true;
		}
		
		return ret;
	}
	
	#endregion


	#region Propose
	/// <summary>
	/// Missing status gives 0. Expiry is kept as text, defaulting to the same fixed date string
	/// used for events.
	/// </summary>
	public void setProposeInfo( ref ProposeInfo data ,System.Collections.IDictionary lists){

		data.proposalStatus = 0;
		if( lists.Contains("status") && lists["status"]!=null ){
			data.proposalStatus = (int.Parse( lists["status"].ToString() ));
		}

		string expiry = "1970-01-01 00:00:00";
			
		if( lists.Contains("expiry_dttm") && lists["expiry_dttm"]!=null ){
			expiry = ( lists["expiry_dttm"].ToString() );
		}
		data.proposalExpiry = expiry;
	}
	#endregion


	#region TelopInfo
	/// <summary>
	/// Appends to datas without clearing it. The -1 default for num marks a missing limit_num,
	/// which keeps it apart from a limit of 0.
	/// </summary>
	public void setTelopInfo( ref List<TelopInfo> datas, System.Collections.IList lists){

		foreach( System.Collections.IDictionary iData in lists ) {
			TelopInfo data = new TelopInfo();
			data.id = 0;
			if( iData.Contains("id") && iData["id"]!=null ){
				data.id = (int.Parse( iData["id"].ToString() ));
			}
			data.text = string.Empty;
			if( iData.Contains("text") && iData["text"]!=null ){
				data.text = ( iData["text"].ToString() );
			}

			data.num = -1;
			if( iData.Contains("limit_num") && iData["limit_num"]!=null ){
				data.num = (int.Parse( iData["limit_num"].ToString() ));
			}

			datas.Add(data);
		}

	}
	#endregion

	#region PresentSendFarmLevelInfo
	/// <summary>
	/// All four counts are reset to 0 before any key is read, so keys missing from this response
	/// never keep earlier values. The key object maps to obj because object is a C# keyword.
	/// </summary>
	public void setPresentSendFarmLevelInfo(ref PresentSendFarmLevelInfo data , System.Collections.IDictionary lists){

		data.crop = 0;
		data.obj = 0;
		data.avatar = 0;
		data.support_item = 0;

		if( lists.Contains("crop") && lists["crop"]!=null ){
			data.crop = ( int.Parse( lists["crop"].ToString() ));
		}
		if( lists.Contains("object") && lists["object"]!=null ){
			data.obj = ( int.Parse( lists["object"].ToString() ));
		}

		if( lists.Contains("avatar") && lists["avatar"]!=null ){
			data.avatar = ( int.Parse( lists["avatar"].ToString() ));
		}

		if( lists.Contains("support_item") && lists["support_item"]!=null ){
			data.support_item = ( int.Parse( lists["support_item"].ToString() ));
		}
	}
	#endregion

	#region constData
	/// <summary>
	/// Updates the shared m_constData table in place. For the keys before
	/// HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP, a missing key leaves the value already in m_constData,
	/// whether it came from an earlier call or from initialization. float.Parse uses the current
	/// culture's number format.
	/// </summary>
	public void setConstData(System.Collections.IDictionary data ){
		
		if( data.Contains("PLAYER_MAX_LEVEL") && data["PLAYER_MAX_LEVEL"]!=null ){
			m_constData.STATUS_LEVEL_MAX = int.Parse ( data["PLAYER_MAX_LEVEL"].ToString() );
		}
		if( data.Contains("PLAYER_MAX_STR") && data["PLAYER_MAX_STR"]!=null ){
			m_constData.STR_MAX = int.Parse ( data["PLAYER_MAX_STR"].ToString() );
		}
		if( data.Contains("PLAYER_MAX_INT") && data["PLAYER_MAX_INT"]!=null ){
			m_constData.INTE_MAX = int.Parse ( data["PLAYER_MAX_INT"].ToString() );
		}
		if( data.Contains("FARM_COST_PLOW") && data["FARM_COST_PLOW"]!=null ){
			m_constData.FARM_FIELD_FROM_FLAT_AP = int.Parse ( data["FARM_COST_PLOW"].ToString() );
		}
		if( data.Contains("FARM_COST_SEED") && data["FARM_COST_SEED"]!=null ){
			m_constData.FARM_SOW_THE_SEED_AP = int.Parse ( data["FARM_COST_SEED"].ToString() );
		}
		if( data.Contains("FARM_COST_WATER") && data["FARM_COST_WATER"]!=null ){
			m_constData.FARM_SPRINKLE_WATER_AP = int.Parse ( data["FARM_COST_WATER"].ToString() );
		}
		if( data.Contains("FARM_COST_RID_WARM") && data["FARM_COST_RID_WARM"]!=null ){
			m_constData.FARM_TAKE_WARM_AP = int.Parse ( data["FARM_COST_RID_WARM"].ToString() );
		}
		if( data.Contains("FARM_COST_REPEL_BIRD") && data["FARM_COST_REPEL_BIRD"]!=null ){
			m_constData.FARM_TAKE_BIRD_AP = int.Parse ( data["FARM_COST_REPEL_BIRD"].ToString() );
		}
		if( data.Contains("FARM_COST_HARVEST") && data["FARM_COST_HARVEST"]!=null ){
			m_constData.FARM_HARVST_AP = int.Parse ( data["FARM_COST_HARVEST"].ToString() );
		}
		if( data.Contains("FARM_SNOW_COST_RATE") && data["FARM_SNOW_COST_RATE"]!=null ){
			m_constData.FARM_SNOW_ADD_AP = float.Parse ( data["FARM_SNOW_COST_RATE"].ToString() );
		}
		if( data.Contains("FARM_WATER_ADD_WATER") && data["FARM_WATER_ADD_WATER"]!=null ){
			m_constData.FILED_WATER_RECOVERY = int.Parse ( data["FARM_WATER_ADD_WATER"].ToString() );
		}
		if( data.Contains("FARM_MAX_WATER") && data["FARM_MAX_WATER"]!=null ){
			m_constData.FIELD_WATER_MAX = int.Parse ( data["FARM_MAX_WATER"].ToString() );
		}
		if( data.Contains("CROP_RATE_SEED") && data["CROP_RATE_SEED"]!=null ){
			m_constData.CROP_RANK_SEED = float.Parse ( data["CROP_RATE_SEED"].ToString() );
		}
		if( data.Contains("CROP_RATE_B_RANK") && data["CROP_RATE_B_RANK"]!=null ){
			m_constData.CROP_RANK_B  = float.Parse ( data["CROP_RATE_B_RANK"].ToString() );
		}
		if( data.Contains("CROP_RATE_A_RANK") && data["CROP_RATE_A_RANK"]!=null ){
			m_constData.CROP_RANK_A = float.Parse ( data["CROP_RATE_A_RANK"].ToString() );
		}
		if( data.Contains("CROP_RATE_S_RANK") && data["CROP_RATE_S_RANK"]!=null ){
			m_constData.CROP_RANK_S = float.Parse ( data["CROP_RATE_S_RANK"].ToString() );
		}
		if( data.Contains("HOUSE_ADDITIONAL_ITEM_CAPACITY_PER_STEP") && data["HOUSE_ADDITIONAL_ITEM_CAPACITY_PER_STEP"]!=null ){
			m_constData.ADD_WAREHOUSE_NUM = int.Parse ( data["HOUSE_ADDITIONAL_ITEM_CAPACITY_PER_STEP"].ToString() );
		}
		if( data.Contains("HOUSE_ADDITIONAL_FARM_FIELD_PER_STEP") && data["HOUSE_ADDITIONAL_FARM_FIELD_PER_STEP"]!=null ){
			m_constData.ADD_FIELD_NUM = int.Parse ( data["HOUSE_ADDITIONAL_FARM_FIELD_PER_STEP"].ToString() );
		}
		if( data.Contains("HOUSE_EXTEND_ITEM_CAPACITY_COST") && data["HOUSE_EXTEND_ITEM_CAPACITY_COST"]!=null ){
			m_constData.ADD_WAREHOUSE_GOLD = int.Parse ( data["HOUSE_EXTEND_ITEM_CAPACITY_COST"].ToString() );
		}
		if( data.Contains("HOUSE_EXTEND_FARM_FIELD_COST") && data["HOUSE_EXTEND_FARM_FIELD_COST"]!=null ){
			m_constData.ADD_FIELD_GOLD = int.Parse ( data["HOUSE_EXTEND_FARM_FIELD_COST"].ToString() );
		}
		if( data.Contains("HOUSE_EXTEND_ITEM_CAPACITY_REQUIRED_LEVEL_PER_STEP") && data["HOUSE_EXTEND_ITEM_CAPACITY_REQUIRED_LEVEL_PER_STEP"]!=null ){
			m_constData.ADD_WAREHOUSE_LEVEL_INTERVAL = int.Parse ( data["HOUSE_EXTEND_ITEM_CAPACITY_REQUIRED_LEVEL_PER_STEP"].ToString() );
		}
		if( data.Contains("HOUSE_EXTEND_FARM_FIELD_REQUIRED_LEVEL_PER_STEP") && data["HOUSE_EXTEND_FARM_FIELD_REQUIRED_LEVEL_PER_STEP"]!=null ){
			m_constData.ADD_FIELD_LEVEL_INTERVAL = int.Parse ( data["HOUSE_EXTEND_FARM_FIELD_REQUIRED_LEVEL_PER_STEP"].ToString() );
		}
		if( data.Contains("PROPOSAL_REQUIRED_FRIENDSHIP") && data["PROPOSAL_REQUIRED_FRIENDSHIP"]!=null ){
			m_constData.PROPOSE_FRIENDSHIP_NEED = int.Parse ( data["PROPOSAL_REQUIRED_FRIENDSHIP"].ToString() );
		}
		if( data.Contains("PROPOSAL_REQUIRED_KONKATSU_LEVEL") && data["PROPOSAL_REQUIRED_KONKATSU_LEVEL"]!=null ){
			m_constData.PROPOSE_MARRIAGE_LEVEL_NEED = int.Parse ( data["PROPOSAL_REQUIRED_KONKATSU_LEVEL"].ToString() );
		}
		if( data.Contains("FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE") && data["FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE"]!=null ){
			m_constData.ADD_FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE = int.Parse ( data["FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE"].ToString() );
		}
		if( data.Contains("PLAYER_BEGINNER_LEVEL") && data["PLAYER_BEGINNER_LEVEL"]!=null ){
			m_constData.PLAYER_BEGINNER_LEVEL = int.Parse ( data["PLAYER_BEGINNER_LEVEL"].ToString() );
		}

		// From here on each value is reset to a built-in default before the key is checked, so an
		// absent key restores the default instead of keeping an earlier server value. The defaults
		// are 30 steps, 100 fields, price 10 and interval 1800.
		m_constData.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP = 30;
		if( data.Contains("HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP") && data["HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP"]!=null ){
			m_constData.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP = int.Parse ( data["HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP"].ToString() );
		}
		m_constData.PLAYER_MAX_FIELD = 100;
		if( data.Contains("PLAYER_MAX_FIELD") && data["PLAYER_MAX_FIELD"]!=null ){
			m_constData.PLAYER_MAX_FIELD = int.Parse ( data["PLAYER_MAX_FIELD"].ToString() );
		}

		m_constData.AP_RECOVER_PRICE = 10;
		if( data.Contains("AP_RECOVER_PRICE") && data["AP_RECOVER_PRICE"]!=null ){
			m_constData.AP_RECOVER_PRICE = int.Parse ( data["AP_RECOVER_PRICE"].ToString() );
		}

		m_constData.PRESENT_INTERVAL_TIME = 1800;
		if( data.Contains("PRESENT_INTERVAL") && data["PRESENT_INTERVAL"]!=null ){
			m_constData.PRESENT_INTERVAL_TIME = int.Parse ( data["PRESENT_INTERVAL"].ToString() );
		}
		// Logs the present interval that ended up in effect, whether it came from the server or
		// the default.
		CommonFunc.Instance().debugLog(m_constData.PRESENT_INTERVAL_TIME);


		// The bird window bounds are kept as text and reset to empty when absent.
		m_constData.FARM_BIRD_ST_DTTM = string.Empty;
		if( data.Contains("FARM_BIRD_ST_DTTM") && data["FARM_BIRD_ST_DTTM"]!=null ){
			m_constData.FARM_BIRD_ST_DTTM = data["FARM_BIRD_ST_DTTM"].ToString();
		}

		m_constData.FARM_BIRD_ED_DTTM = string.Empty;
		if( data.Contains("FARM_BIRD_ED_DTTM") && data["FARM_BIRD_ED_DTTM"]!=null ){
			m_constData.FARM_BIRD_ED_DTTM = data["FARM_BIRD_ED_DTTM"].ToString();
		}

	}
	#endregion

}

/// <summary>
/// One entry produced by setOtherUserData. marriageLevel holds the klevel value, and avatar is
/// always a new object with its own lists.
/// </summary>
public class OtherUserData {
       public int userId{ set; get; }
       public string name { set; get; }
       public int level { set; get; }
       public int marriageLevel { set; get; }
       public SexEnum sex { set; get; }
       public int friend { set; get; }
	   public int couple_idx{ set; get; }
       public UserWearAvatar avatar{ set; get; }
}

//カップリング
public class FriendWedding {
	/// <summary>
	/// Filled by setFriendWedding, where -1 means no couple_idx was supplied.
	/// </summary>
	public int couple_idx{ set; get; }
	public string name_0{ set; get; }
	public string name_1{ set; get; }
}

/// <summary>
/// Filled by setGoodUserInfo from the user_id and name keys only.
/// </summary>
public class GoodUserInfo{
    public int userId { set; get; }
    public string name { set; get; }
}

/// <summary>
/// Filled by setFriendAdvice, with 0 and empty string standing in for missing keys.
/// </summary>
public class FriendAdvice {
	public int user_id{set;get;}
	public string name{set;get;}
}

public class TelopInfo{
	public int id{ set; get; }
	public string text{ set; get; }
	/// <summary>
	/// Holds limit_num, or -1 when that key is absent.
	/// </summary>
	public int num{ set; get; }
}

public class PresentSendFarmLevelInfo {
	public int crop{ set; get; }
	/// <summary>
	/// Filled from the dictionary key object.
	/// </summary>
	public int obj{ set; get; }
	public int avatar{ set; get; }
	public int support_item{ set; get; }
}


//SNS
public class SNSInfo{
	/// <summary>
	/// Both strings are empty rather than null after setSNSInfo runs on a dictionary that lacks
	/// them.
	/// </summary>
	public string description{ set; get; }
	public string postText{ set; get; }
}

//ケッコンレベルアップ情報
public class KLevelUpInfo{
	public int klevel{ set; get; }
	public int addFriendPow{ set; get; }

	/// <summary>
	/// Called by setKLevelUpInfo before parsing, so that missing keys read as 0.
	/// </summary>
	public void clear(){
		this.klevel = 0;
		this.addFriendPow = 0;
	}
}

// お知らせイベント
public class EventInfo{
	/// <summary>
	/// Start and end stay as text and are re-parsed on every lookup by getEventInfo,
	/// getEventInfoParam0 and getEventActive.
	/// </summary>
	public int id { set; get; }
	public EventKind kind { set; get; }
	public int param0 { set; get; }
	public int param1 { set; get; }
	public string stDttm { set; get; }
	public string edDttm { set; get; }
}

public class EventCropInfo{
	/// <summary>
	/// The lookups match on eventId together with cropId and read param0 only.
	/// </summary>
	public int eventId{ set; get; }     
	public int cropId{ set; get; }      
	public int param0{ set; get; }      
	public int param1{ set; get; } 
}

public class EventObjectInfo{
	/// <summary>
	/// The lookups match on eventId together with objectId and read param0 only.
	/// </summary>
	public int eventId{ set; get; }     
	public int objectId{ set; get; }      
	public int param0{ set; get; }      
	public int param1{ set; get; } 
}
