/*
 * Handles the player's house tile on a farm: tapping it opens a house action menu with four
 * buttons. Each button fills and raises a confirmation window for one purchase: a house grade,
 * warehouse capacity, field count or field level. The window's yes button either opens the diamond
 * shop or sends an API request, and the matching getRequest callback updates user data and ends
 * the action. State is shared through parentFarm (touch enable, cursor, curtain, windows) and the
 * AppFunc user and game data. The order is OnTapped, then a button handler, then the request and
 * its callback; close() undoes what OnTapped disabled.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;

public class HouseObject : FarmCollider
{
	/// <summary>
	/// Numbers the four house-menu actions from 0, in the same order as the four button handlers
	/// declared below.
	/// </summary>
	public enum ActionNo
	{
		HOUSE = 0,
		WAREHOUSE,
		FIELD,
		FIELDLEVEL,
	};
	
	public HouseObject(){}
	
	/// <summary>
	/// Builds a new Field that carries over only the six base members listed: parent farm, tile
	/// number and id, base tile number and id, and the effect flag.
	/// </summary>
	public Field clone()
	{
		return new Field()
		{
			//	base
			parentFarm	= this.parentFarm,
			fieldNo		= this.fieldNo,
			fieldId		= this.fieldId,
			baseFieldNo	= this.baseFieldNo,
			baseFieldId	= this.baseFieldId,
			effAnmF		= this.effAnmF
		};
		
	}
	
	/// <summary>
	/// The reverse of clone(): overwrites the same six base members of this object with the values
	/// held by data.
	/// </summary>
	public void clone(Field data)
	{
		//	base
		parentFarm	= data.parentFarm;
		fieldNo		= data.fieldNo;
		fieldId		= data.fieldId;
		baseFieldNo	= data.baseFieldNo;
		baseFieldId	= data.baseFieldId;
		effAnmF		= data.effAnmF;
	}
		
	//
	// 	タップ処理
	//
	public override void OnTapped()
	{
	    var uData = AppFunc.Instance().getUserData();
		var gData = AppFunc.Instance().getGameData();
		
		// Set before any check, so it is raised even when the tap is ignored or shows no menu.
		parentFarm.onceProcessFlag = true;
		
		//	アクション中は操作不能
		if(parentFarm.inActionClass == MainFarmBase.FarmObjClass.NONE)
		{
			// Branch order: friend farm first, then couple farm, then the menu opens. On a
			// friend's farm the GUI is restored and nothing else happens.
			if(gData.m_selectFarmType == FarmType.Friend)
			{
				//	友達農園はメニューも何も表示しない
				parentFarm.SetGUIActive(true);
				return;
			}
			else if(gData.m_selectFarmType == FarmType.Couple)
			{
				// On a couple farm the loop returns on its first pass if the farm does not belong
				// to the logged-in user. If m_appFarmHouse is empty, the body never runs and the
				// menu opens.
				for(int i = 0;i < gData.m_appFarmHouse.Count;i++)
				{
					if(parentFarm.userData.id != uData.m_user.id)
					{
						parentFarm.SetGUIActive(true);
						return;
					}
					if(uData.m_user.sex == SexEnum.Man)
					{
						// House positions are compared as a row-major tile index, x + y *
						// width_max_count. For example, x 3 and y 2 on a 10-wide farm give 23,
						// which must equal baseFieldId. A man tapping the wife's house gets no
						// menu.
						if(gData.m_appFarmHouse[i].type == HouseTypeEnum.Wife && this.baseFieldId == (gData.m_appFarmHouse[i].x + gData.m_appFarmHouse[i].y * parentFarm.width_max_count))
						{
							//	夫婦農園はメニューも何も表示しない
							parentFarm.SetGUIActive(true);
							return;
						}
					}
					else if(uData.m_user.sex == SexEnum.Woman)
					{
						// Same index rule as above, with the sexes reversed: a woman tapping the
						// husband's house gets no menu.
						if(gData.m_appFarmHouse[i].type == HouseTypeEnum.Husband && this.baseFieldId == (gData.m_appFarmHouse[i].x + gData.m_appFarmHouse[i].y * parentFarm.width_max_count))
						{
							//	夫婦農園はメニューも何も表示しない
							parentFarm.SetGUIActive(true);
							return;
						}
					}
				}
			}
			// From here the menu opens. Touch is turned off so no other tile reacts until close()
			// turns it back on; the curtain is shown and the short menu hidden.
			SingletonAudio<SoundPlayer>.instance.playSE("tap");

			parentFarm.SetTouchEnable(false);
			parentFarm.CurtainDefault3D.SetActive(true);
			parentFarm.shortMenu.shortMenuActive(false,false);
			parentFarm.farmActionView.houseMenuUp(parentFarm,this);
			parentFarm.SetGUIActive(false);
			parentFarm.cursor.SetActive(true);
			// The cursor is placed from the collider at baseFieldNo, not fieldNo, with 20 added to
			// z.
			var pos = parentFarm.farmColliders[baseFieldNo].transform.position;
			parentFarm.cursor.transform.position = new Vector3(pos.x,pos.y,pos.z + 20.0f);
			CommonFunc.Instance().debugLog((object)baseFieldNo);
			CommonFunc.Instance().debugLog((object)fieldNo);
			CommonFunc.Instance().troutLevelUpAnimationClear(parentFarm);
		}
	}
	
	//	init button
	public void OnHouseBtn(GUI3DTextureBase gui)
	{
		var uData = AppFunc.Instance().getUserData();
		var gData = AppFunc.Instance().getGameData();
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		// Common opening for all four button handlers: reset the pressed texture, lower the action
		// menu, block touch, show the load indicator and activate this handler's window.
		gui.ChangeTexture(0);
		MenuDown();
		parentFarm.SetTouchEnable(false);
		CommonFunc.Instance().loadScreenIndicator(true);
		parentFarm.addHouseWnd.setActive(true);
		// One delegate object serves the yes and back buttons. Its down, exit and up handlers
		// forward to the window, and only onUpAsButton is set per case below.
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		onMouse.onDown =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown		(parentFarm.addHouseWnd.OnBtnDown);
		onMouse.onExit =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit		(parentFarm.addHouseWnd.OnBtnExit);
		onMouse.onUp =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp			(parentFarm.addHouseWnd.OnBtnUp);
		onMouse.onUpAsButton = null;
		
		// userHouse becomes the m_appHouse entry whose grade equals the player's grade. If none
		// matches, it stays a fresh AppHouse.
		AppHouse userHouse = new AppHouse();
		AppHouse nextHouse = new AppHouse();
		
		//	プレイヤーが持つ家情報
		foreach(AppHouse house in gData.m_appHouse)
		{
			if(uData.m_house.grade == house.grade)
			{
				userHouse = house;
				break;
			}
		}

		//	次の段階の家情報
		nextHouse = userHouse;
		foreach(AppHouse house in gData.m_appHouse)
		{
			if(uData.m_house.grade + 1 == house.grade)
			{
				nextHouse = house;
				break;
			}
		}
		
		string explain = "家を増築するには\n"+nextHouse.price.ToString()+"ダイヤ 必要です";
		string text		= "家を増築しますか？";
		int cgNo	= -1;
		int sageNo	= -1;
		// The texture number is the next grade plus an offset that depends on the player's sex;
		// for example, grade 3 for a man gives 170003.
		int gradeTextureNo = nextHouse.grade;
		if(uData.m_user.sex == SexEnum.Man)
		{
			gradeTextureNo += 170000;
		}
		else
		{
			gradeTextureNo += 180000;
		}
		bool muriakaze = false;
		// Only the first matching case applies, in this order: max grade, level too low, too few
		// diamonds, ok. The first two leave onUpAsButton null, so the yes button does nothing of
		// its own.
		if(userHouse.grade == nextHouse.grade)
		{
			CommonFunc.Instance().debugLog("muri");
			explain = "これ以上は増築できません";
			text = "";
			muriakaze = true;
			sageNo	= 6;
		}
		else if(nextHouse.needLevel > uData.m_user.level)
		{
			CommonFunc.Instance().debugLog("level");
			text = "増築するには農園レベルが\n"+nextHouse.needLevel+"以上必要です";
			sageNo	= 6;
		}
		else if(nextHouse.price > uData.m_user.gold)
		{
			CommonFunc.Instance().debugLog("gold");
			text = "ダイヤが足りません\nダイヤを購入しますか？";
			cgNo	= 8;
			sageNo	= 4;
			// With too few diamonds, yes selects the Gold shop kind and the New tab, then changes
			// to the Shop scene.
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>{SingletonAudio<SoundPlayer>.instance.playSE("tap"); gData.setShopKind(ShopKind.Gold); gData.setShopTabKind(ShopTabKind.New); CommonFunc.Instance().changeScene("Shop");};				
		}
		else
		{
			CommonFunc.Instance().debugLog("ok");
			cgNo	= 2;
			sageNo	= 4;
			// When the upgrade is allowed, yes sends house.upgrade with no parameters, and the
			// response goes to getRequestAddHouse.
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("ok"); 
				//	家増築処理

				Hashtable paramsTable = new Hashtable();
				ApiRequest.Instance.Request("house.upgrade",paramsTable,getRequestAddHouse);
			};
			parentFarm.addHouseWnd.ChangeYesBtnFunc(onMouse);
		}
		
		//	データセット
		parentFarm.addHouseWnd.setInfo(gradeTextureNo,explain,text,cgNo,sageNo,muriakaze);
		parentFarm.addHouseWnd.ChangeYesBtnFunc(onMouse);
		
		//	戻るボタンが押されたら閉じる
		onMouse.onUpAsButton = (GUI3DTextureBase g)=>{SingletonAudio<SoundPlayer>.instance.playSE("back"); parentFarm.shortMenu.shortMenuActive(true,false); parentFarm.addHouseWnd.Hide();  AppManager.GetAppManager().miniMesWnd.Hide();OnBackBtn(g);};
		parentFarm.addHouseWnd.ChangeEndBtnFunc(onMouse);
		
		// The window is raised only after both buttons have been given their handlers.
		parentFarm.addHouseWnd.Rise();
	}
	
	public void OnWarehouseBtn(GUI3DTextureBase gui)
	{
		var uData = AppFunc.Instance().getUserData();
		var gData = AppFunc.Instance().getGameData();
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		MenuDown();
		parentFarm.SetTouchEnable(false);
		CommonFunc.Instance().loadScreenIndicator(true);
		parentFarm.addWarehouseWnd.setActive(true);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		onMouse.onDown =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown		(parentFarm.addWarehouseWnd.OnBtnDown);
		onMouse.onExit =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit		(parentFarm.addWarehouseWnd.OnBtnExit);
		onMouse.onUp =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp			(parentFarm.addWarehouseWnd.OnBtnUp);
		onMouse.onUpAsButton = null;
		
		// The warehouse price is the fixed ADD_WAREHOUSE_GOLD constant, not a value from the game
		// data.
		string explain	= "拡張するには\n"+AppDefine.ADD_WAREHOUSE_GOLD.ToString()+"ダイヤ 必要です";
		string text		= "倉庫を拡張しますか？";
		int cgNo		= -1;
		int sageNo		= -1;
		bool muriamami	= false;
		// The required level is (warehouseCapStep + 1) * ADD_WAREHOUSE_LEVEL_INTERVAL; for
		// example, step 2 with an interval of 10 needs level 30. This if stands alone, and the
		// chain below is still evaluated after it.
		if((uData.m_house.warehouseCapStep + 1) * AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL > uData.m_user.level)
		{
			CommonFunc.Instance().debugLog("level");
			//	レベルが足りない
			text = "拡張するには\n農園レベルが"+((uData.m_house.warehouseCapStep + 1) * AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL).ToString()+"以上必要です";
			sageNo	= 6;
		}
		
		// At the maximum step, the price explanation is replaced, the text is cleared and the flag
		// passed to setInfo is set.
		if(uData.m_house.warehouseCapStep >= AppDefine.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP)
		{
			CommonFunc.Instance().debugLog("AddMax");
			//	これ以上拡張できない
			explain = "拡張回数が最大のため\nこれ以上拡張することは\nできません";
			text = "";
			muriamami = true;
			sageNo	= 6;
		}
		else if(AppDefine.ADD_WAREHOUSE_GOLD > uData.m_user.gold)
		{
			CommonFunc.Instance().debugLog("gold");
			text = "ダイヤが足りません\nダイヤを購入しますか？";
			cgNo = 8;
			sageNo	= 4;
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>{SingletonAudio<SoundPlayer>.instance.playSE("tap"); gData.setShopKind(ShopKind.Gold); gData.setShopTabKind(ShopTabKind.New); CommonFunc.Instance().changeScene("Shop");};				
		}
		else
		{
			CommonFunc.Instance().debugLog("ok");
			cgNo = 2;
			sageNo	= 4;
			// Yes sends house.extend_item_capacity with no parameters, and the response goes to
			// getRequestAddWarehouse.
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("ok");
				//	倉庫拡張
				Hashtable paramsTable = new Hashtable();
				ApiRequest.Instance.Request("house.extend_item_capacity",paramsTable,getRequestAddWarehouse);
			};
			parentFarm.addWarehouseWnd.ChangeYesBtnFunc(onMouse);
		}
		
		//	データセット
		parentFarm.addWarehouseWnd.setInfo(explain,text,cgNo,sageNo,muriamami);
		parentFarm.addWarehouseWnd.ChangeYesBtnFunc(onMouse);
		
		//	戻るボタンが押されたら閉じる
		onMouse.onUpAsButton = (GUI3DTextureBase g)=>{SingletonAudio<SoundPlayer>.instance.playSE("back"); parentFarm.shortMenu.shortMenuActive(true,false); parentFarm.addWarehouseWnd.Hide(); AppManager.GetAppManager().miniMesWnd.Hide(); OnBackBtn(g);};
		parentFarm.addWarehouseWnd.ChangeEndBtnFunc(onMouse);
		
		parentFarm.addWarehouseWnd.Rise();
	}
	
	public void OnFieldBtn(GUI3DTextureBase gui)
	{
		var uData = AppFunc.Instance().getUserData();
		var gData = AppFunc.Instance().getGameData();
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		MenuDown();
		parentFarm.SetTouchEnable(false);
		CommonFunc.Instance().loadScreenIndicator(true);
		parentFarm.addFieldWnd.setActive(true);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		onMouse.onDown =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown		(parentFarm.addFieldWnd.OnBtnDown);
		onMouse.onExit =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit		(parentFarm.addFieldWnd.OnBtnExit);
		onMouse.onUp =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp			(parentFarm.addFieldWnd.OnBtnUp);
		onMouse.onUpAsButton = null;
		
		string explain	= "増やすには\n"+AppDefine.ADD_FIELD_GOLD.ToString()+"ダイヤ 必要です";
		string text		= "畑を増やしますか？";
		int cgNo		= -1;
		int sageNo		= -1;
		bool muriamami	= false;
		// The required level is (fieldCapStep + 1) * ADD_FIELD_LEVEL_INTERVAL; for example, step 1
		// with an interval of 5 needs level 10. As in the warehouse handler, the chain below runs
		// afterwards.
		if((uData.m_house.fieldCapStep + 1) * AppDefine.ADD_FIELD_LEVEL_INTERVAL > uData.m_user.level)
		{
			CommonFunc.Instance().debugLog("level");
			//	レベルが足りない
			text = "増やすには\n農園レベルが"+((uData.m_house.fieldCapStep + 1) * AppDefine.ADD_FIELD_LEVEL_INTERVAL).ToString()+"以上必要です";
			sageNo	= 6;
		}
		
		// The maximum is checked on the user's farmMax against PLAYER_MAX_FIELD, not on
		// fieldCapStep.
		if(uData.m_user.farmMax >= AppDefine.PLAYER_MAX_FIELD)
		{
			CommonFunc.Instance().debugLog("AddMax");
			//	これ以上増やせない
			explain = "畑の数が最大のため\nこれ以上増やすことは\nできません";
			text = "";
			muriamami = true;
			sageNo	= 6;
		}
		else if(AppDefine.ADD_FIELD_GOLD > uData.m_user.gold)
		{
			CommonFunc.Instance().debugLog("gold");
			text = "ダイヤが足りません\nダイヤを購入しますか？";
			cgNo = 8;
			sageNo	= 4;
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>{SingletonAudio<SoundPlayer>.instance.playSE("tap"); gData.setShopKind(ShopKind.Gold); gData.setShopTabKind(ShopTabKind.New); CommonFunc.Instance().changeScene("Shop");};				
		}
		else
		{
			CommonFunc.Instance().debugLog("ok");
			cgNo = 2;
			sageNo	= 4;
			// Yes sends house.extend_farm_field with no parameters, and the response goes to
			// getRequestAddField.
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("ok");
				//	畑拡張
				Hashtable paramsTable = new Hashtable();
				ApiRequest.Instance.Request("house.extend_farm_field",paramsTable,getRequestAddField);
			};
			parentFarm.addFieldWnd.ChangeYesBtnFunc(onMouse);
		}
		
		//	データセット
		parentFarm.addFieldWnd.setInfo(explain,text,cgNo,sageNo,muriamami);
		parentFarm.addFieldWnd.ChangeYesBtnFunc(onMouse);
		
		//	戻るボタンが押されたら閉じる
		onMouse.onUpAsButton = (GUI3DTextureBase g)=>{SingletonAudio<SoundPlayer>.instance.playSE("back"); parentFarm.shortMenu.shortMenuActive(true,false); parentFarm.addFieldWnd.Hide(); AppManager.GetAppManager().miniMesWnd.Hide(); OnBackBtn(g);};
		parentFarm.addFieldWnd.ChangeEndBtnFunc(onMouse);
		
		parentFarm.addFieldWnd.Rise();
	}
	
	public void OnFieldLevelBtn(GUI3DTextureBase gui)
	{
		var uData = AppFunc.Instance().getUserData();
		var gData = AppFunc.Instance().getGameData();
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		MenuDown();
		parentFarm.SetTouchEnable(false);
		CommonFunc.Instance().loadScreenIndicator(true);
		parentFarm.addFieldLevelWnd.setActive(true);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		onMouse.onDown =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown		(parentFarm.addFieldLevelWnd.OnBtnDown);
		onMouse.onExit =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit		(parentFarm.addFieldLevelWnd.OnBtnExit);
		onMouse.onUp =	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp			(parentFarm.addFieldLevelWnd.OnBtnUp);
		onMouse.onUpAsButton = null;
		
		// The price comes from parentFarm.farmFieldLevelPrice, where -1 is treated below as "no
		// further level".
		int addRiyouryou	= parentFarm.farmFieldLevelPrice;																			//	拡張費用
		// The shown stage is m_farmFieldLevel + 1, so level 0 appears as stage 1 out of
		// FARM_OWN_FIELD_LEVEL_MAX.
		string explain	= "(現在"+(uData.m_farmFieldLevel+ 1).ToString()+"段階        \n/最大"+AppDefine.FARM_OWN_FIELD_LEVEL_MAX.ToString()+"段階)";
		
		string text		= addRiyouryou.ToString()+"ダイヤで拡張できます\n農園拡張しますか？";
		int cgNo		= -1;
		int sageNo		= -1;
		bool muriamami	= false;
		// Bit 0x2 of restriction is checked first, so it takes precedence over the max and diamond
		// checks. lastNo is used only inside the message.
		if((uData.m_user.restriction & 0x2) != 0)
		{
			//	チュートリアル中は制限させる
			int lastNo	= AppDefine.ADD_FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE;											//	拡張するのに必要なレベル
			CommonFunc.Instance().debugLog("tutorial");
			text = "拡張するにはチュートリアルを\n終わらせかつ\n農園レベルが"+lastNo.ToString()+"以上必要です";
			sageNo	= 6;
		}
		else if(parentFarm.farmFieldLevelPrice == -1 || (uData.m_farmFieldLevel + 1) >= AppDefine.FARM_OWN_FIELD_LEVEL_MAX)
		{
			CommonFunc.Instance().debugLog("levelMax");
			//	これ以上拡張できない
			explain = "農園拡張が最大のため\nこれ以上拡張することは\nできません";
			text = "";
			muriamami = true;
			sageNo	= 6;
		}
		else if(parentFarm.farmFieldLevelPrice > uData.m_user.gold)
		{
			CommonFunc.Instance().debugLog("gold");
			text = addRiyouryou.ToString()+"ダイヤで拡張できます\nダイヤが足りません\nダイヤを購入しますか？";
			cgNo = 8;
			sageNo	= 4;
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>{SingletonAudio<SoundPlayer>.instance.playSE("tap"); gData.setShopKind(ShopKind.Gold); gData.setShopTabKind(ShopTabKind.New); CommonFunc.Instance().changeScene("Shop");};				
		}
		else
		{
			CommonFunc.Instance().debugLog("ok");
			cgNo = 2;
			sageNo	= 4;
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("ok");
				//	畑拡張
				Hashtable paramsTable = new Hashtable();
				// This is the only request in this class that sends a parameter: purchase set to
				// "1" for farm.levelup, answered by getRequestAddFieldLevel.
				paramsTable.Add("purchase","1");
				ApiRequest.Instance.Request("farm.levelup",paramsTable,getRequestAddFieldLevel);
			};
			parentFarm.addFieldLevelWnd.ChangeYesBtnFunc(onMouse);
		}
		
		//	データセット
		parentFarm.addFieldLevelWnd.setInfo(explain,text,cgNo,sageNo,muriamami);
		parentFarm.addFieldLevelWnd.ChangeYesBtnFunc(onMouse);
		
		//	戻るボタンが押されたら閉じる
		onMouse.onUpAsButton = (GUI3DTextureBase g)=>{SingletonAudio<SoundPlayer>.instance.playSE("back"); parentFarm.shortMenu.shortMenuActive(true,false); parentFarm.addFieldLevelWnd.Hide(); AppManager.GetAppManager().miniMesWnd.Hide(); OnBackBtn(g);};
		parentFarm.addFieldLevelWnd.ChangeEndBtnFunc(onMouse);
		
		parentFarm.addFieldLevelWnd.Rise();
	}
	
	public void OnBackBtn(GUI3DTextureBase gui)
	{
		// Shared by the back buttons and the error-window callbacks: it resets the button texture
		// and ends the action through close().
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		var gData = AppFunc.Instance().getGameData();
		var uData = AppFunc.Instance().getUserData();
		
		gui.ChangeTexture(0);
		close();
	}
	
	void close()
	{
		// Undoes OnTapped. Touch is re-enabled and the action class reset to NONE, so OnTapped's
		// check passes on the next tap; the load indicator is turned off last.
		parentFarm.shortMenu.shortMenuActive(true,false);
		parentFarm.cursor.SetActive(false);
    	parentFarm.actMenuObj.Hide();
		MenuDown();
		parentFarm.SetGUIActive(true);
		parentFarm.SetTouchEnable(true);
		parentFarm.SetIsAction(MainFarmBase.FarmObjClass.NONE);
		parentFarm.CurtainDefault3D.SetActive(false);
		AppManager.GetAppManager().miniMesWnd.Hide();
		
		CommonFunc.Instance().loadScreenIndicator(false);
	}
	
	//
	// サブメニューを下げる
	//
	void MenuDown()
	{
		// Lowering the menu is left to farmActionView.close with the parent farm.
		parentFarm.farmActionView.close(parentFarm);
		return;
	}
	
	public void OnDown(GUI3DTextureBase gui)
	{
		// Texture 1 shows the pressed state; OnUp and OnExit return to texture 0.
		gui.ChangeTexture(1);
	}
	
	//	離した
	public void OnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	//	出た
	public void OnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	
	//	家増築リクエスト
	public void getRequestAddHouse(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestAddHouse");
		// If serverRequestState rejects the result, the method returns before the loading object
		// is hidden and before any window changes.
		if(!ApiRequest.Instance.serverRequestState(result))
		{
			return;
		}
		
		// The loading object is hidden before the result code is read, so it is off on both
		// success and failure.
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		// A result code of 0 means success; any other code leads to the error window.
		if(ApiRequest.Instance.server_res_code == 0)
		{
			//	受け取ったjsonデータを解析
			var jsonCodeObj = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			CommonFunc.Instance().loadScreenIndicator(true);
			
			// The grade is updated only when the key exists and is not null. It is read through
			// ToString and int.Parse, so a JSON number or a numeric string both work.
			if(jsonCodeObj.Contains("grade") && jsonCodeObj["grade"] != null)
			{
				AppFunc.Instance().getUserData().m_house.setGrade(int.Parse(jsonCodeObj["grade"].ToString()));
			}
			CommonFunc.Instance().debugLog("RequestAddHouse ok");
			
			parentFarm.addHouseWnd.Hide();						//	増築ウィンドウが消える
			// close() runs before the scene is reset, and the scene returns to baseScene.
			close();//	アクションを終了させる
			parentFarm.scene = parentFarm.baseScene;	//	シーンを元に戻す
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("家を増築しました");
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);		//	と表示
		}
		else
		{
			// Any code other than 0: codes 1 to 3 get specific messages, and any other code gets a
			// generic house error.
			ApiRequest.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string comment = string.Empty;
			switch(ApiRequest.Instance.server_res_code)
			{
				case 1:		comment = "これ以上増築できません";			break;
				case 2:		comment = "農園レベルが足りません";			break;
				case 3:		comment = "ダイヤが足りません";				break;
				default:	comment = "家増築エラーが発生しました";		break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(comment);
			// Dismissing the error hides the error window and the house window, ends the action,
			// then reloads the MainFarm scene.
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>
						{
							SingletonAudio<SoundPlayer>.instance.playSE("back");
							AppManager.GetAppManager().errorWnd.Hide();
							parentFarm.addHouseWnd.Hide();
							OnBackBtn(g);
							CommonFunc.Instance().changeScene("MainFarm");
						};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	
	//	倉庫拡張リクエスト
	public void getRequestAddWarehouse(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestAddWarehouse");
		if(!ApiRequest.Instance.serverRequestState(result))
		{
			return;
		}
		
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		if(ApiRequest.Instance.server_res_code == 0)
		{
			//	受け取ったjsonデータを解析
			var jsonCodeObj = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			//	ホーム情報更新
			if(jsonCodeObj.Contains("ex_cap_step") && jsonCodeObj["ex_cap_step"] != null)
			{
				// Only the warehouse step is updated from ex_cap_step; a missing or null key
				// leaves the user data unchanged.
				AppFunc.Instance().getUserData().m_house.setWarehouseCapStep(int.Parse(jsonCodeObj["ex_cap_step"].ToString()));
			}
			CommonFunc.Instance().loadScreenIndicator(true);
			
			CommonFunc.Instance().debugLog("RequestAddWarehouse ok");
			
			parentFarm.addWarehouseWnd.Hide();					//	拡張ウィンドウが消える
			close();//	アクションを終了させる
			parentFarm.scene = parentFarm.baseScene;			//	シーンを元に戻す
			
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("倉庫を拡張しました");
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);		//	と表示
		}
		else
		{
			// Same code-to-message scheme as the house request, with warehouse wording.
			ApiRequest.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string comment = string.Empty;
			switch(ApiRequest.Instance.server_res_code)
			{
				case 1:		comment = "これ以上、倉庫拡張することはできません";	break;
				case 2:		comment = "農園レベルが足りません";					break;
				case 3:		comment = "ダイヤが足りません";						break;
				default:	comment = "倉庫拡張エラーが発生しました";			break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(comment);
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>
						{
							SingletonAudio<SoundPlayer>.instance.playSE("back");
							AppManager.GetAppManager().errorWnd.Hide();
							parentFarm.addWarehouseWnd.Hide();
							OnBackBtn(g);
							CommonFunc.Instance().changeScene("MainFarm");
						};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	
	//	畑数拡張リクエスト
	public void getRequestAddField(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestAddField");
		if(!ApiRequest.Instance.serverRequestState(result))
		{
			return;
		}
		
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		if(ApiRequest.Instance.server_res_code == 0)
		{
			//	受け取ったjsonデータを解析
			var jsonCodeObj = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			//	ホーム情報更新
			if(jsonCodeObj.Contains("ex_field_step") && jsonCodeObj["ex_field_step"] != null)
			{
				// Only the field step is updated from ex_field_step; a missing or null key leaves
				// it unchanged.
				AppFunc.Instance().getUserData().m_house.setFieldCapStep(int.Parse(jsonCodeObj["ex_field_step"].ToString()));
			}
			CommonFunc.Instance().loadScreenIndicator(true);
			
			CommonFunc.Instance().debugLog("RequestAddField ok");
			
			parentFarm.addFieldWnd.Hide();						//	畑を増やす旨の看板メニューが消える
			close();//	アクションを終了させる
			parentFarm.scene = parentFarm.baseScene;	//	シーンを元に戻す
			
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("畑を増やしました");
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);		//	と表示
		}
		else
		{
			// Same code-to-message scheme as the house request, with field wording.
			ApiRequest.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string comment = string.Empty;
			switch(ApiRequest.Instance.server_res_code)
			{
				case 1:		comment = "これ以上、畑を増やすことはできません";	break;
				case 2:		comment = "農園レベルが足りません";				break;
				case 3:		comment = "ダイヤが足りません";					break;
				default:	comment = "畑拡張エラーが発生しました";			break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(comment);
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>
						{
							SingletonAudio<SoundPlayer>.instance.playSE("back");
							AppManager.GetAppManager().errorWnd.Hide();
							parentFarm.addFieldWnd.Hide();
							OnBackBtn(g);
							CommonFunc.Instance().changeScene("MainFarm");
						};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	
	//	畑段階拡張リクエスト
	public void getRequestAddFieldLevel(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestAddFieldLevel");
		if(!ApiRequest.Instance.serverRequestState(result))
		{
			return;
		}
		
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		if(ApiRequest.Instance.server_res_code == 0)
		{
			CommonFunc.Instance().debugLog("RequestAddFieldLevel ok");
			//	受け取ったjsonデータを解析
			var jsonCodeObj = (IDictionary)MiniJSON.Json.Deserialize(result.text);

			var gData = AppFunc.Instance().getGameData();
			var uData = AppFunc.Instance().getUserData();
			
			//	ホーム情報更新
			CommonFunc.Instance().loadScreenIndicator(true);
			
			parentFarm.addFieldLevelWnd.Hide();						//	畑を増やす旨の看板メニューが消える
			close();		//	アクションを終了させる
	
			// The whole response is handed to setFarmData after close(), so m_farmFieldLevel read
			// below is the updated value.
			uData.setFarmData(jsonCodeObj);
			
			//	畑位置更新
			if(gData.m_selectFarmType == FarmType.Own)
			{
				uData.setOwnEventCostDown();	//	畑段階拡張でイベント費用が変わるためここでリセットしておく
				uData.setPutOWNObject();
			}
			else if(gData.m_selectFarmType == FarmType.Couple)
			{
				uData.setPutCOUObject();
			}
			else
			{
				uData.setPutFRIObject();
			}

			CommonFunc.Instance().debugLog(uData.m_farmFieldLevel);
			// Instead of returning to baseScene directly, the farm goes through ShowInit, which
			// moves on to baseScene as its next scene. The level-up display gets the new level, an
			// exp of 100 and the field-add flag.
			parentFarm.scene = MainFarmBase.Scene.ShowInit;
			parentFarm.checkShow.setNextScene(parentFarm.baseScene);
			parentFarm.checkShow.ownFarmLevelUpShowInfo.Level 			= uData.m_farmFieldLevel;
			parentFarm.checkShow.ownFarmLevelUpShowInfo.exp	 			= 100;
			parentFarm.checkShow.ownFarmLevelUpShowInfo.fieldAddShowFlag 		= true;
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tapObj = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			// Tapping the level-up object calls setOwnFarmLevelUpShow.
			tapObj.onUpAsButton = (GUI3DTextureBase g)=>{parentFarm.checkShow.setOwnFarmLevelUpShow();};
			parentFarm.checkShow.OwnFarmLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(tapObj);
		}
		else
		{
			ApiRequest.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string comment = string.Empty;
			switch(ApiRequest.Instance.server_res_code)
			{
				// This endpoint uses five result codes, unlike the other three callbacks: here 3
				// means the maximum is reached and 4 means too few diamonds.
				case 1:		comment = "制限により購入できません";		break;	//	1：制限（購入規制などの条件）により要求されたアクションを行なえない
				case 2:		comment = "農園レベルが足りません";		break;	//	2：レベル不足(農園レベルが足りない)
				case 3:		comment = "これ以上拡張できません";		break;	//	3：不足(最大値に達しているので、上限以上を増やせない)
				case 4:		comment = "ダイヤが足りません";			break;	//	4：購入費が足りない(金が足りない＝金不足)
				case 5:		comment = "ポイントが足りません";			break;	//	5：ポイント不足(ポイント(開墾ポイント)が足りない=ポイント不足)
				default:	comment = "拡張エラーが発生しました";		break;	//	その他のエラー
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(comment);
			onMouse.onUpAsButton = (GUI3DTextureBase g)=>
						{
							SingletonAudio<SoundPlayer>.instance.playSE("back");
							AppManager.GetAppManager().errorWnd.Hide();
							parentFarm.addFieldWnd.Hide();
							OnBackBtn(g);
							CommonFunc.Instance().changeScene("MainFarm");
						};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
			
		}
	}
}
