/*
 * Turns lists of loosely typed dictionaries into the app's master-table records and holds them in
 * shared member lists, with lookup helpers and parsers for circle and user records. Every setter
 * resets each field to a default and then overwrites it only when the key is present and non-null,
 * so missing data never leaves a field unset. The master-table loaders clear their target list
 * first, while the circle and user loaders append to a list the caller owns. Each lookup is a
 * linear scan that returns the first record with a matching key, or a newly built object when
 * nothing matches. The member and user loaders can filter their results against a list of circle
 * states, matching on user id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AppGameData {

	/// <summary>
	/// Clears the target list and then adds one AppItem for each dictionary, in input order.
	/// int.Parse throws on text that is not an integer, which stops the loop and leaves the list
	/// cleared and only partly refilled.
	/// </summary>
	public void setAppItem(IList lists,List<AppItem> itm = null){

		// With no list passed, the shared m_appItem table is rebuilt. Passing a list lets a caller
		// parse into scratch storage without touching the cached table.
		if(itm==null)itm=m_appItem;

		itm.Clear();

		// Each element must be an IDictionary, or the foreach cast throws InvalidCastException.
		foreach(IDictionary obj in lists){

			AppItem data = new AppItem();

			data.setId(0);
			if(obj.Contains("id"))
				if(obj["id"]!=null)
					data.setId(int.Parse(obj["id"].ToString()));

			data.setName(string.Empty);
			if(obj.Contains("name"))
				if(obj["name"]!=null)
					data.setName(obj["name"].ToString());

			data.setValue(0);
			if(obj.Contains("value"))
				if(obj["value"]!=null)
					data.setValue(int.Parse(obj["value"].ToString()));


			data.setUnsalable(0);
			if(obj.Contains("unsalable"))
				if(obj["unsalable"]!=null)
					data.setUnsalable(int.Parse(obj["unsalable"].ToString()));

			data.setUngivable(0);
			if(obj.Contains("ungivable"))
				if(obj["ungivable"]!=null)
					data.setUngivable(int.Parse(obj["ungivable"].ToString()));

			// A missing "type" falls back to ApRecover. The int cast does not check that the
			// number is a defined member of the enum.
			data.setCategory(ItemCategoryEnum.ApRecover);
			if(obj.Contains("type"))
				if(obj["type"]!=null)
					data.setCategory((ItemCategoryEnum)(int.Parse(obj["type"].ToString())));

			data.setExplanation(string.Empty);
			if(obj.Contains("text"))
				if(obj["text"]!=null)
					data.setExplanation(obj["text"].ToString());

			data.setAddFriendly(0);
			if(obj.Contains("friendship"))
				if(obj["friendship"]!=null)
					data.setAddFriendly(int.Parse(obj["friendship"].ToString()));

			data.setEffect(0);
			if(obj.Contains("eff_qty"))
				if(obj["eff_qty"]!=null)
					data.setEffect(int.Parse(obj["eff_qty"].ToString()));

			data.setParcentage(0);
			if(obj.Contains("percentage"))
				if(obj["percentage"]!=null)
					data.setParcentage(int.Parse(obj["percentage"].ToString()));

			// Start and end are kept as raw strings. An empty string means no bound, and
			// checkAppItemInterval parses them only when it needs them.
			data.stDttm=string.Empty;
			if(obj.Contains("st_dttm"))
				if(obj["st_dttm"]!=null)
					data.stDttm=obj["st_dttm"].ToString();

			data.edDttm=string.Empty;
			if(obj.Contains("ed_dttm"))
				if(obj["ed_dttm"]!=null)
					data.edDttm=obj["ed_dttm"].ToString();


			itm.Add(data);

		}

	}

	/// <summary>
	/// Returns false only when the item has a start and now is before it, or has an end and now is
	/// after it. For example, a start set in the future with an empty end gives false. A past start
	/// with an empty end gives true. Both bounds empty always gives true.
	/// </summary>
	public bool checkAppItemInterval(int itemId){

		bool result = true;
		AppItem item = getItemData(itemId);

		// The flags mark whether a bound was parsed. startDate and endDate default to Now, so the
		// flags keep those placeholder values out of the comparisons.
		int stFlag = -1;
		int edFlag = -1;
		System.DateTime startDate = System.DateTime.Now;
		System.DateTime endDate = System.DateTime.Now;
		System.DateTime currentDate = System.DateTime.Now;

		if(item.stDttm!=string.Empty){
			startDate = CommonFunc.Instance().setDateTime(item.stDttm,false);
			stFlag = 1;
		}

		if(item.edDttm!=string.Empty){
			endDate = CommonFunc.Instance().setDateTime(item.edDttm,false);
			edFlag = 1;
		}

		if(currentDate < startDate && stFlag != -1){
			result = false;
		}
		if(endDate < currentDate && edFlag != -1){
			result = false;
		}

		return result;
	}

	/// <summary>
	/// Same reset-then-fill pattern as setAppItem. The category is a string read from
	/// "category_name", not an enum.
	/// </summary>
	public void setAppPlaza(IList lists,List<AppPlaza> plz = null){

		if(plz==null)plz=m_appPlaza;

		plz.Clear();

		foreach(IDictionary obj in lists){

			AppPlaza data = new AppPlaza();

			data.setId(0);
			if(obj.Contains("id"))
				if(obj["id"]!=null)
					data.setId(int.Parse(obj["id"].ToString()));

			data.setName(string.Empty);
			if(obj.Contains("name"))
				if(obj["name"]!=null)
					data.setName(obj["name"].ToString());

			data.setCategory(string.Empty);
			if(obj.Contains("category_name"))
				if(obj["category_name"]!=null)
					data.setCategory(obj["category_name"].ToString());

			plz.Add(data);

		}

	}

	private void InitAppChatMenu(){
	}
	/// <summary>
	/// Like the other loaders, it clears and refills the list. The start and end times are turned
	/// into Unix-time ints at load time instead of being kept as strings.
	/// </summary>
	public void setAppChatMenu(IList lists,List<AppChatMenu> cht = null){
		if(cht==null)cht=m_appChatMenu;
		cht.Clear();
		foreach(IDictionary obj in lists){
			AppChatMenu data = new AppChatMenu();
			data.setId(0);
			if(obj.Contains("id"))
				if(obj["id"]!=null)
					data.setId(int.Parse(obj["id"].ToString()));
			data.setName(string.Empty);
			if(obj.Contains("name"))
				if(obj["name"]!=null)
					data.setName(obj["name"].ToString());
			data.setPrice(0);
			if(obj.Contains("price"))
				if(obj["price"]!=null)
					data.setPrice(int.Parse(obj["price"].ToString()));
			data.setRemark(0);
			// The value under "speech_num" is stored through setRemark.
			if(obj.Contains("speech_num"))
				if(obj["speech_num"]!=null)
					data.setRemark(int.Parse(obj["speech_num"].ToString()));
			data.setLevel(0);
			if(obj.Contains("level"))
				if(obj["level"]!=null)
					data.setLevel(int.Parse(obj["level"].ToString()));
			// splitDateTime returns its own array, which replaces the one made here. getUnixTime
			// then takes its six parts in order.
			int[] dt = new int[6];
			// A missing or null start falls back to this epoch string, so every record gets a
			// numeric start time.
			string sdt = "1970-01-01 00:00:00";
			if(obj.Contains("st_dttm"))
				if(obj["st_dttm"]!=null)
					sdt = obj["st_dttm"].ToString();
			dt = CommonFunc.Instance().splitDateTime(sdt,false);
			int udt = CommonFunc.Instance().getUnixTime(dt[0],dt[1],dt[2],dt[3],dt[4],dt[5]);
			data.setStDttm(udt);
			// sdt must be reset here. Without it, a record with no ed_dttm would reuse its start
			// string as the end.
			sdt = "1970-01-01 00:00:00";
			if(obj.Contains("ed_dttm"))
				if(obj["ed_dttm"]!=null)
					sdt = obj["ed_dttm"].ToString();
			dt = CommonFunc.Instance().splitDateTime(sdt,false);
			udt = CommonFunc.Instance().getUnixTime(dt[0],dt[1],dt[2],dt[3],dt[4],dt[5]);
			data.setEdDttm(udt);
			cht.Add(data);
		}
	}

	private void InitAppDateSpot(){
	}
	/// <summary>
	/// Same date handling as setAppChatMenu, with a cost field in place of price, remark and level.
	/// </summary>
	public void setAppDateSopt(IList lists,List<AppDateSpot> dspt = null){
		if(dspt==null)dspt=m_appDateSpot;
		dspt.Clear();
		foreach(IDictionary obj in lists){
			AppDateSpot data = new AppDateSpot();
			data.setId(0);
			if(obj.Contains("id"))
				if(obj["id"]!=null)
					data.setId(int.Parse(obj["id"].ToString()));
			data.setName(string.Empty);
			if(obj.Contains("name"))
				if(obj["name"]!=null)
					data.setName(obj["name"].ToString());
			data.setCost(0);
			if(obj.Contains("cost"))
				if(obj["cost"]!=null)
					data.setCost(int.Parse(obj["cost"].ToString()));
			int[] dt = new int[6];
			string sdt = "1970-01-01 00:00:00";
			if(obj.Contains("st_dttm"))
				if(obj["st_dttm"]!=null)
					sdt = obj["st_dttm"].ToString();
			dt = CommonFunc.Instance().splitDateTime(sdt,false);
			int udt = CommonFunc.Instance().getUnixTime(dt[0],dt[1],dt[2],dt[3],dt[4],dt[5]);
			data.setStDttm(udt);
			// The reset keeps a missing ed_dttm from inheriting the start string parsed just
			// above.
			sdt = "1970-01-01 00:00:00";
			if(obj.Contains("ed_dttm"))
				if(obj["ed_dttm"]!=null)
					sdt = obj["ed_dttm"].ToString();
			dt = CommonFunc.Instance().splitDateTime(sdt,false);
			udt = CommonFunc.Instance().getUnixTime(dt[0],dt[1],dt[2],dt[3],dt[4],dt[5]);
			data.setEdDttm(udt);
			dspt.Add(data);
		}
	}

	/// <summary>
	/// The record id comes from "farm_id", not "id". A missing type defaults to
	/// HouseTypeEnum.Myself.
	/// </summary>
	public void setAppFarmHouse(IList lists,List<AppFarmHouse> dspt = null){
		
		if(dspt==null)dspt=m_appFarmHouse;
		
		dspt.Clear();
		
		foreach(IDictionary obj in lists){
			AppFarmHouse data = new AppFarmHouse();
			data.setId(0);
			if(obj.Contains("farm_id"))
				if(obj["farm_id"]!=null)
					data.setId(int.Parse(obj["farm_id"].ToString()));
			data.setType(HouseTypeEnum.Myself);
			if(obj.Contains("type"))
				if(obj["type"]!=null)
					data.setType((HouseTypeEnum)(int.Parse(obj["type"].ToString())));
			data.setX(0);
			if(obj.Contains("x"))
				if(obj["x"]!=null)
					data.setX(int.Parse(obj["x"].ToString()));
			data.setY(0);
			if(obj.Contains("y"))
				if(obj["y"]!=null)
					data.setY(int.Parse(obj["y"].ToString()));
			
			dspt.Add(data);
		}
		
	}

	/// <summary>
	/// Houses have no id field. They are keyed by grade, which is what getHouseData searches on.
	/// </summary>
	public void setAppHouse(IList lists,List<AppHouse> dspt = null){
		
		if(dspt==null)dspt=m_appHouse;
		
		dspt.Clear();
		
		foreach(IDictionary obj in lists){
			AppHouse data = new AppHouse();
			data.setGrade(0);
			if(obj.Contains("grade"))
				if(obj["grade"]!=null)
					data.setGrade(int.Parse(obj["grade"].ToString()));
			data.setAtr(0);
			if(obj.Contains("add_atr"))
				if(obj["add_atr"]!=null)
					data.setAtr(int.Parse(obj["add_atr"].ToString()));
			data.setPrice(0);
			if(obj.Contains("price"))
				if(obj["price"]!=null)
					data.setPrice(int.Parse(obj["price"].ToString()));
			data.setNeedLevel(0);
			if(obj.Contains("need_level"))
				if(obj["need_level"]!=null)
					data.setNeedLevel(int.Parse(obj["need_level"].ToString()));
			
			dspt.Add(data);
		}
		
	}
	
	/// <summary>
	/// Fields are set directly rather than through setters. A missing "kind" defaults to 1, not 0.
	/// </summary>
	public void setAppFarmBG(IList lists,List<AppFarmBG> farmBGs = null){
		
		if(farmBGs==null)farmBGs=m_appFarmBG;

		farmBGs.Clear();

		foreach(IDictionary obj in lists){
			AppFarmBG data = new AppFarmBG();
			data.id = 0;
			if(obj.Contains("id"))
				if(obj["id"]!=null)
					data.id = int.Parse(obj["id"].ToString());
			data.kind = 1;
			if(obj.Contains("kind"))
				if(obj["kind"]!=null)
					data.kind = int.Parse(obj["kind"].ToString());
			// Unlike AppItem, a missing date here becomes the epoch string, not an empty string.
			// Code that treats empty as "no bound" therefore sees a real date.
			string sDate = "1970-01-01 00:00:00";
			if(obj.Contains("st_dttm"))
				if(obj["st_dttm"]!=null)
					sDate = obj["st_dttm"].ToString();
			data.stDttm = sDate;
			// Reset so that a missing end date does not copy the start string.
			sDate = "1970-01-01 00:00:00";
			if(obj.Contains("ed_dttm"))
				if(obj["ed_dttm"]!=null)
					sDate = obj["ed_dttm"].ToString();
			data.edDttm = sDate;
			farmBGs.Add(data);
		}
		
	}

	/// <summary>
	/// On a miss, returns a new AppField with id -1, so callers can test for -1. On duplicate ids
	/// the first stored match wins.
	/// </summary>
	public AppField getMyFarmData(int id){
		AppField result = new AppField();
		result.setId(-1);
		for(int i=0;i<m_appMyFarm.Count;i++){
			if(m_appMyFarm[i].id==id){
				result = m_appMyFarm[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike getMyFarmData, it does not set id to -1 on a miss. The fallback object keeps whatever
	/// id AppField starts with.
	/// </summary>
	public AppField getCoupleFarmData(int id){
		AppField result = new AppField();
		for(int i=0;i<m_appCoupleFarm.Count;i++){
			if(m_appCoupleFarm[i].id==id){
				result = m_appCoupleFarm[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Linear scan of m_appCrop. A miss returns a newly constructed AppCrop with no sentinel id
	/// set.
	/// </summary>
	public AppCrop getCropData(int id){
		AppCrop result = new AppCrop();
		for(int i=0;i<m_appCrop.Count;i++){
			if(m_appCrop[i].id==id){
				result = m_appCrop[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// On a miss, returns a new AppObject whose id is set to -1, the same convention as
	/// getMyFarmData.
	/// </summary>
	public AppObject getObjectData(int id){
		AppObject result = new AppObject();
		result.setId(-1);
		for(int i=0;i<m_appObject.Count;i++){
			if(m_appObject[i].id==id){
				result = m_appObject[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// A miss returns a default AppAvatar with no sentinel id, so callers cannot rely on id -1
	/// here.
	/// </summary>
	public AppAvatar getAvatarData(int id){
		AppAvatar result = new AppAvatar();

		for(int i=0;i<m_appAvatar.Count;i++){
			if(m_appAvatar[i].id==id){
				result = m_appAvatar[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Used by checkAppItemInterval. An unknown id gives a fresh AppItem instead of null.
	/// </summary>
	public AppItem getItemData(int id){
		AppItem result = new AppItem();
		for(int i=0;i<m_appItem.Count;i++){
			if(m_appItem[i].id==id){
				result = m_appItem[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// A miss returns a fresh AppPlaza with no sentinel id.
	/// </summary>
	public AppPlaza getPlazaData(int id){
		AppPlaza result = new AppPlaza();
		for(int i=0;i<m_appPlaza.Count;i++){
			if(m_appPlaza[i].id==id){
				result = m_appPlaza[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Searches the table built by setAppChatMenu. A miss returns a fresh object with no sentinel
	/// id.
	/// </summary>
	public AppChatMenu getChatMenuData(int id){
		AppChatMenu result = new AppChatMenu();
		for(int i=0;i<m_appChatMenu.Count;i++){
			if(m_appChatMenu[i].id==id){
				result = m_appChatMenu[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Searches the table built by setAppDateSopt. A miss returns a fresh object with no sentinel
	/// id.
	/// </summary>
	public AppDateSpot getDateSpotData(int id){
		AppDateSpot result = new AppDateSpot();
		for(int i=0;i<m_appDateSpot.Count;i++){
			if(m_appDateSpot[i].id==id){
				result = m_appDateSpot[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Matches on grade, not id. If several rows share a grade, the first one loaded wins.
	/// </summary>
	public AppHouse getHouseData(int grade){
		AppHouse result = new AppHouse();
		for(int i=0;i<m_appHouse.Count;i++){
			if(m_appHouse[i].grade==grade){
				result = m_appHouse[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Only the id and name are read. Any other keys in the dictionary are ignored.
	/// </summary>
	public void setAppGacha(IList lists,List<AppGacha> dspt = null){
		if(dspt==null)dspt=m_appGacha;
		dspt.Clear();
		foreach(IDictionary obj in lists){
			AppGacha data = new AppGacha();
			data.setId(0);
			if(obj.Contains("id"))
				if(obj["id"]!=null)
					data.setId(int.Parse(obj["id"].ToString()));
			data.setName(string.Empty);
			if(obj.Contains("name"))
				if(obj["name"]!=null)
					data.setName(obj["name"].ToString());

			dspt.Add(data);
		}
	}

	/// <summary>
	/// A miss returns a fresh AppGacha with no sentinel id.
	/// </summary>
	public AppGacha getGachaData(int gachaId){
		AppGacha result = new AppGacha();
		for(int i=0;i<m_appGacha.Count;i++){
			if(m_appGacha[i].id==gachaId){
				result = m_appGacha[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// A miss returns a fresh AppAvatarSeries with no sentinel id.
	/// </summary>
	public AppAvatarSeries getAvatarSeriesData(int id){
		AppAvatarSeries result = new AppAvatarSeries();
		for(int i=0;i<m_appAvatarSeries.Count;i++){
			if(m_appAvatarSeries[i].id==id){
				result = m_appAvatarSeries[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The fallback on a miss is built with new, not by setAppFarmBG, so kind is not set to 1 on
	/// that path.
	/// </summary>
	public AppFarmBG getAppFarmBG(int id){
		AppFarmBG result = new AppFarmBG();
		for(int i=0;i<m_appFarmBG.Count;i++){
			if(m_appFarmBG[i].id==id){
				result = m_appFarmBG[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Fills the caller's CircleData in place. Each field is reset first, so values from an earlier
	/// use of the same object cannot survive when a key is missing.
	/// </summary>
	public void setCircleData(ref CircleData circleData,IDictionary data){
		circleData.setId(0);
		if(data.Contains("id"))
			if(data["id"]!=null)
				circleData.setId(int.Parse(data["id"].ToString()));
		circleData.setIdx(0);
		if(data.Contains("idx"))
			if(data["idx"]!=null)
				circleData.setIdx(int.Parse(data["idx"].ToString()));
		circleData.setName(string.Empty);
		if(data.Contains("name"))
			if(data["name"]!=null)
				circleData.setName(data["name"].ToString());
		circleData.setComment(string.Empty);
		if(data.Contains("comment"))
			if(data["comment"]!=null)
				circleData.setComment(data["comment"].ToString());
		circleData.setCategory(0);
		if(data.Contains("category"))
			if(data["category"]!=null)
				circleData.setCategory(int.Parse(data["category"].ToString()));
		circleData.setUserId(0);
		if(data.Contains("user_id"))
			if(data["user_id"]!=null)
				circleData.setUserId(int.Parse(data["user_id"].ToString()));
		circleData.setMemberNum(0);
		if(data.Contains("member_num"))
			if(data["member_num"]!=null)
				circleData.setMemberNum(int.Parse(data["member_num"].ToString()));
		circleData.setMemberCap(0);
		if(data.Contains("member_cap"))
			if(data["member_cap"]!=null)
				circleData.setMemberCap(int.Parse(data["member_cap"].ToString()));
	}
	
	/// <summary>
	/// Appends to the caller's list without clearing it, so repeated calls add up. The "circle_idx"
	/// value becomes idx. The status read here is what the member and simple-user loaders filter
	/// on.
	/// </summary>
	public void setCircleUserData(ref List<CircleUserData> userData,IList lists){
		
		foreach(IDictionary obj in lists){
			CircleUserData data;
			data = new CircleUserData();
			data.setIdx(0);
			if(obj.Contains("circle_idx"))
				if(obj["circle_idx"]!=null)
					data.setIdx(int.Parse(obj["circle_idx"].ToString()));
			
			data.setUserId(0);
			if(obj.Contains("user_id"))
				if(obj["user_id"]!=null)
					data.setUserId(int.Parse(obj["user_id"].ToString()));
			
			data.setStatus(0);
			if(obj.Contains("status"))
				if(obj["status"]!=null)
					data.setStatus(int.Parse(obj["status"].ToString()));
			
			userData.Add(data);
		}
		
	}
	
	/// <summary>
	/// Parses every dictionary into a working list first, then copies into userData. With no state
	/// list, every parsed member is added. With one, only users whose state entry has status 0 are
	/// added, in state-list order.
	/// </summary>
	public void setCircleMemberUsers(ref List<CircleMemberUsers> userData,IList lists,List<CircleUserData> uStateList = null){
		
		List<CircleMemberUsers> wList = new List<CircleMemberUsers>();
		
		foreach(IDictionary obj in lists){
			CircleMemberUsers data;
			data = new CircleMemberUsers();
			data.setUserId(0);
			if(obj.Contains("user_id"))
				if(obj["user_id"]!=null)
					data.setUserId(int.Parse(obj["user_id"].ToString()));
			
			data.setName(string.Empty);
			if(obj.Contains("name"))
				if(obj["name"]!=null)
					data.setName(obj["name"].ToString());
			
			data.setSex(SexEnum.Man);
			if(obj.Contains("sex"))
				if(obj["sex"]!=null)
					data.setSex((SexEnum)(int.Parse(obj["sex"].ToString())));
			
			data.setLevel(0);
			if(obj.Contains("level"))
				if(obj["level"]!=null)
					data.setLevel(int.Parse(obj["level"].ToString()));

			data.setMarriageLevel(0);
			if(obj.Contains("klevel"))
				if(obj["klevel"]!=null)
					data.setMarriageLevel(int.Parse(obj["klevel"].ToString()));
			
			data.setTotalAssets(0);
			if(obj.Contains("total_assets"))
				if(obj["total_assets"]!=null)
					data.setTotalAssets(long.Parse(obj["total_assets"].ToString()));
			
			data.setFriendship(0);
			if(obj.Contains("friendship"))
				if(obj["friendship"]!=null)
					data.setFriendship(int.Parse(obj["friendship"].ToString()));
			
			// Couple status defaults to -1 rather than 0.
			data.setCoupleStatus(-1);
			if(obj.Contains("couple_status"))
				if(obj["couple_status"]!=null)
					data.setCoupleStatus(int.Parse(obj["couple_status"].ToString()));
			
			data.setWishType(WishTypeEnum.Economic);
			if(obj.Contains("wish_type"))
				if(obj["wish_type"]!=null)
					data.setWishType((WishTypeEnum)(int.Parse(obj["wish_type"].ToString())));

			data.setAutoDate(0);
			if(obj.Contains("auto_date"))
				if(obj["auto_date"]!=null)
					data.setAutoDate(int.Parse(obj["auto_date"].ToString()));

			data.setAutoProp(0);
			if(obj.Contains("auto_proposal"))
				if(obj["auto_proposal"]!=null)
					data.setAutoProp(int.Parse(obj["auto_proposal"].ToString()));
			
			// "avatar" is read without a Contains check. The wear lists are created just before
			// setWearAvatar, so it fills new lists rather than shared ones.
			IDictionary dict = (IDictionary)obj["avatar"];
			data.wearAvatar = new UserWearAvatar();
			data.wearAvatar.itemIds = new List<int>();
			data.wearAvatar.seriesIds = new List<int>();
			AppFunc.Instance().getUserData().setWearAvatar(dict,data.wearAvatar);
			
			// The whole date and proposal block runs only when "ask_date_status" is present.
			// Without that key, none of these setters run and the fields keep their constructor
			// values.
			if(obj.Contains("ask_date_status")){
				data.setaskDateStatus(0);
				if(obj.Contains("ask_date_status"))
					if(obj["ask_date_status"]!=null)
						data.setaskDateStatus(int.Parse(obj["ask_date_status"].ToString()));
				
				data.setaskDateSpotId(0);
				if(obj.Contains("ask_date_spot_id"))
					if(obj["ask_date_spot_id"]!=null)
						data.setaskDateSpotId(int.Parse(obj["ask_date_spot_id"].ToString()));
				
				data.setaskDateCost(0);
				if(obj.Contains("ask_date_cost"))
					if(obj["ask_date_cost"]!=null)
						data.setaskDateCost(int.Parse(obj["ask_date_cost"].ToString()));
				
				// The expiry reads skip Contains and test the indexer result for null. If that
				// result is null, the epoch string stays.
				data.setaskDateExpDttm("1970-01-01 00:00:00");
				if(obj["ask_date_expiry_dttm"]!=null)
					data.setaskDateExpDttm(obj["ask_date_expiry_dttm"].ToString());
				
				data.setrcvDateStatus(0);
				if(obj.Contains("rcv_date_status"))
					if(obj["rcv_date_status"]!=null)
						data.setrcvDateStatus(int.Parse(obj["rcv_date_status"].ToString()));
				
				data.setrcvDateSpotId(0);
				if(obj.Contains("rcv_date_spot_id"))
					if(obj["rcv_date_spot_id"]!=null)
						data.setrcvDateSpotId(int.Parse(obj["rcv_date_spot_id"].ToString()));
				
				data.setrcvDateExpDttm("1970-01-01 00:00:00");
				if(obj["rcv_date_expiry_dttm"]!=null)
					data.setrcvDateExpDttm(obj["rcv_date_expiry_dttm"].ToString());
				
				data.setPrpProStatus(0);
				if(obj.Contains("prp_proposal_status"))
					if(obj["prp_proposal_status"]!=null)
						data.setPrpProStatus(int.Parse(obj["prp_proposal_status"].ToString()));
				
				data.setPrpProExpDttm("1970-01-01 00:00:00");
				if(obj["prp_proposal_expiry_dttm"]!=null)
					data.setPrpProExpDttm(obj["prp_proposal_expiry_dttm"].ToString());
				
				data.setRcvProStatus(0);
				if(obj.Contains("rcv_proposal_status"))
					if(obj["rcv_proposal_status"]!=null)
						data.setRcvProStatus(int.Parse(obj["rcv_proposal_status"].ToString()));
				
				data.setRcvProExpDttm("1970-01-01 00:00:00");
				if(obj["rcv_proposal_expiry_dttm"]!=null)
					data.setRcvProExpDttm(obj["rcv_proposal_expiry_dttm"].ToString());
				
			}
			
			wList.Add(data);
			
		}
		
		// For example, with state entries for users 5 (status 0), 7 (status 1) and 9 (status 0),
		// and parsed users 9, 7 and 5, the result is 5 then 9. A user with no state entry is
		// dropped.
		if(uStateList==null){
			for(int i=0;i<wList.Count;i++){
				userData.Add(wList[i]);
			}
		}else{
			foreach(CircleUserData cuData in uStateList){
				// Only entries with status 0 are kept as members.
				if(cuData.status!=0)continue;
				for(int i=0;i<wList.Count;i++){
					if(cuData.userId!=wList[i].userId)continue;
					userData.Add(wList[i]);
					// The break stops after the first parsed user with this id. A repeated state
					// entry for the same user still adds that user again.
					break;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Same two-stage build as setCircleMemberUsers, but the filter is reversed. It keeps state
	/// entries for circle idx whose status is not 0. With the default idx of -1, only state entries
	/// whose idx is -1 are matched.
	/// </summary>
	public void setSimpleUserData(ref List<SimpleUserData> userData,IList lists,List<CircleUserData> uStateList = null,int idx = -1){
		
		List<SimpleUserData> wList = new List<SimpleUserData>();
		
		foreach(IDictionary obj in lists){
			SimpleUserData data;
			data = new SimpleUserData();
			data.setUserId(0);
			if(obj.Contains("user_id"))
				if(obj["user_id"]!=null)
					data.setUserId(int.Parse(obj["user_id"].ToString()));
			
			data.setName(string.Empty);
			if(obj.Contains("name"))
				if(obj["name"]!=null)
					data.setName(obj["name"].ToString());
			
			data.setLevel(0);
			if(obj.Contains("level"))
				if(obj["level"]!=null)
					data.setLevel(int.Parse(obj["level"].ToString()));

			data.setMarriageLevel(0);
			if(obj.Contains("klevel"))
				if(obj["klevel"]!=null)
					data.setMarriageLevel(int.Parse(obj["klevel"].ToString()));

			data.setSex(SexEnum.Man);
			if(obj.Contains("sex"))
				if(obj["sex"]!=null)
					data.setSex((SexEnum)(int.Parse(obj["sex"].ToString())));
			data.last_login_dttm=string.Empty;
			if(obj.Contains("last_login_dttm"))
				if(obj["last_login_dttm"]!=null)
					data.last_login_dttm=obj["last_login_dttm"].ToString();

			data.setCoupleIdx(0);
			if(obj.Contains("couple_idx"))
				if(obj["couple_idx"]!=null)
					data.setCoupleIdx(int.Parse(obj["couple_idx"].ToString()));

			IDictionary dict = (IDictionary)obj["avatar"];
			data.wearAvatar = new UserWearAvatar();
			data.wearAvatar.itemIds = new List<int>();
			data.wearAvatar.seriesIds = new List<int>();
			AppFunc.Instance().getUserData().setWearAvatar(dict,data.wearAvatar);

			// These three fields get no default before the checks. A missing key leaves whatever
			// SimpleUserData starts with.
			if(obj.Contains("wish_type"))
				if(obj["wish_type"]!=null)
					data.setWishType((WishTypeEnum)(int.Parse(obj["wish_type"].ToString())));
			if(obj.Contains("auto_date"))
				if(obj["auto_date"]!=null)
					data.setAutoDate(int.Parse(obj["auto_date"].ToString()));
			if(obj.Contains("auto_proposal"))
				if(obj["auto_proposal"]!=null)
					data.setAutoProp(int.Parse(obj["auto_proposal"].ToString()));

			wList.Add(data);
			
		}
		
		if(uStateList==null){
			for(int i=0;i<wList.Count;i++){
				userData.Add(wList[i]);
			}
		}else{
			foreach(CircleUserData cuData in uStateList){
				// State entries for other circles are skipped, so one state list can hold several
				// circles.
				if(cuData.idx!=idx)continue;
				// Status 0 entries are the members taken by setCircleMemberUsers. This loader
				// keeps the other statuses.
				if(cuData.status==0)continue;
				for(int i=0;i<wList.Count;i++){
					if(cuData.userId!=wList[i].userId)continue;
					userData.Add(wList[i]);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Parses one user into a new object and assigns it to the caller's reference only at the end.
	/// If a parse throws, the caller's userData is left unchanged.
	/// </summary>
	public void setSimpleUserData(ref SimpleUserData userData,IDictionary idictionary){
		SimpleUserData data;
		data = new SimpleUserData();
		data.setUserId(0);
		if(idictionary.Contains("user_id"))
			if(idictionary["user_id"]!=null)
				data.setUserId(int.Parse(idictionary["user_id"].ToString()));
		
		data.setName(string.Empty);
		if(idictionary.Contains("name"))
			if(idictionary["name"]!=null)
				data.setName(idictionary["name"].ToString());
		
		data.setLevel(0);
		if(idictionary.Contains("level"))
			if(idictionary["level"]!=null)
				data.setLevel(int.Parse(idictionary["level"].ToString()));

		data.setMarriageLevel(0);
		if(idictionary.Contains("klevel"))
			if(idictionary["klevel"]!=null)
				data.setMarriageLevel(int.Parse(idictionary["klevel"].ToString()));

		data.setSex(SexEnum.Man);
		if(idictionary.Contains("sex"))
			if(idictionary["sex"]!=null)
				data.setSex((SexEnum)(int.Parse(idictionary["sex"].ToString())));
		
		data.last_login_dttm=string.Empty;
		if(idictionary.Contains("last_login_dttm"))
			if(idictionary["last_login_dttm"]!=null)
				data.last_login_dttm=idictionary["last_login_dttm"].ToString();
		
		data.setCoupleIdx(0);
		if(idictionary.Contains("couple_idx"))
			if(idictionary["couple_idx"]!=null)
				data.setCoupleIdx(int.Parse(idictionary["couple_idx"].ToString()));
		
		// As in the list loaders, "avatar" is read without a presence check, and setWearAvatar
		// fills newly created lists.
		IDictionary dict = (IDictionary)idictionary["avatar"];
		data.wearAvatar = new UserWearAvatar();
		data.wearAvatar.itemIds = new List<int>();
		data.wearAvatar.seriesIds = new List<int>();
		AppFunc.Instance().getUserData().setWearAvatar(dict,data.wearAvatar);
		
		// No defaults are set for these three before the checks, so missing keys leave the values
		// from the SimpleUserData constructor.
		if(idictionary.Contains("wish_type"))
			if(idictionary["wish_type"]!=null)
				data.setWishType((WishTypeEnum)(int.Parse(idictionary["wish_type"].ToString())));
		if(idictionary.Contains("auto_date"))
			if(idictionary["auto_date"]!=null)
				data.setAutoDate(int.Parse(idictionary["auto_date"].ToString()));
		if(idictionary.Contains("auto_proposal"))
			if(idictionary["auto_proposal"]!=null)
				data.setAutoProp(int.Parse(idictionary["auto_proposal"].ToString()));

		// This single assignment replaces the caller's object. Earlier references to the old
		// object do not see the new data.
		userData = data;

	}

}
