/*
 * Builds and tears down the on-screen action menus that appear when a soil tile, field, crop,
 * house or placed object is tapped on the farm. Each menu method reuses one GUI3DTextureBase
 * delegate bundle, swapping its release handler before every createBtn call. The created
 * GameObjects are stored in this component's fields so close can destroy them together. The create
 * helpers place cost panels, explanation panels and texts relative to an already built parent
 * object, so the parent has to exist first. The object-mode handlers at the end change the
 * selected mode on parentFarm and redraw the four mode buttons to match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FarmActionView : MonoBehaviour {
	//ViewAlias
	public const float BACK_BTN_OFFSET_X = 1f;
	/// <summary>
	/// Back button placement: CommonFunc.setGUI3DPosition receives this x,y, and createBtn then
	/// shifts the button left and down by half its size, so its corner rather than its center sits
	/// at this point.
	/// </summary>
	public const float BACK_BTN_OFFSET_Y = 1f;
	/// <summary>
	/// Right-column slots 0 to 3 share x and step down by 0.18 in y (0.7, 0.52, 0.34, 0.16);
	/// createBtn shifts these buttons left by half their width so their right edges line up on this
	/// x.
	/// </summary>
	public const float RIGHT_0_BTN_POS_X = 1f;
	public const float RIGHT_1_BTN_POS_X = 1f;
	public const float RIGHT_2_BTN_POS_X = 1f;
	public const float RIGHT_3_BTN_POS_X = 1f;
	public const float RIGHT_0_BTN_POS_Y = 0.7f;
	public const float RIGHT_1_BTN_POS_Y = 0.52f;
	public const float RIGHT_2_BTN_POS_Y = 0.34f;
	public const float RIGHT_3_BTN_POS_Y = 0.16f;
	/// <summary>
	/// Left-column slots: slot 0 shares its y with right slot 3 and slot 1 with right slot 2, so
	/// left and right buttons pair up on the same rows; createBtn shifts them right by half their
	/// width.
	/// </summary>
	public const float LEFT_0_BTN_POS_X = 0f;
	public const float LEFT_1_BTN_POS_X = 0f;
	public const float LEFT_0_BTN_POS_Y = 0.16f;
	public const float LEFT_1_BTN_POS_Y = 0.34f;
	/// <summary>
	/// Center slots get no half-size shift in createBtn, and reversalFlag with btn4Active swaps
	/// slots 2 and 3 there. CENTER_3_BTN_POS_Y is also reused as a fraction of a panel's size in
	/// createExplainObj calls.
	/// </summary>
	public const float CENTER_0_BTN_POS_X = 0.8f;
	public const float CENTER_1_BTN_POS_X = 0.2f;
	public const float CENTER_2_BTN_POS_X = 0.5f;
	public const float CENTER_3_BTN_POS_X = 0.5f;
	public const float CENTER_0_BTN_POS_Y = 0.45f;
	public const float CENTER_1_BTN_POS_Y = 0.45f;
	public const float CENTER_2_BTN_POS_Y = 0.35f;
	public const float CENTER_3_BTN_POS_Y = 0.55f;
	//InfoExplain
	public const string infoExplainObjectSetupBase = "平地をタップするとオブジェを設置。";
	/// <summary>
	/// Texts passed to parentFarm.infoBar.ChangeExplain by the object mode handlers OnSetupBtn,
	/// OnReverseBtn, OnMoveBtn and OnRemoveBtn.
	/// </summary>
	public const string infoExplainObjectReverseBase = "反転させたいオブジェをタップ。";
	public const string infoExplainObjectMoveSelect = "移動させたいオブジェをタップ。";
	public const string infoExplainObjectMoveStart = "平地をタップでオブジェを移動。別のオブジェをタップで切替が可能";
	public const string infoExplainObjectRemoveBase = "オブジェをタップするとオブジェを撤去。";

	/// <summary>
	/// Selects which placement table and half-size shift createBtn applies; createCostBG only
	/// distinguishes Right and Left, leaving any other value horizontally centered on its parent.
	/// </summary>
	public enum TypeLR{
		Right,
		Left,
		Back,
		Center,
	}

	/// <summary>
	/// Set by Init through the static Instantiate; the callbacks, setBtnRectTexture and
	/// selectBtnObjectInfoInit read this field, while the menu methods use their own parentFarm
	/// parameter, which hides it inside them.
	/// </summary>
	public MainFarmBase parentFarm;

	//#prefab
	//##gui
	//####Btn
	public GameObject backBtn;
	/// <summary>
	/// Menu button slots; each menu method overwrites the ones it uses and close destroys all of
	/// them. The numbers don't tie to screen slots, since each menu picks its own posNo. btnTmp0 to
	/// btnTmp3 hold the invisible duplicates of the four object mode buttons, which
	/// setSelectObjectActionBtn toggles.
	/// </summary>
	public GameObject btn0;
	public GameObject btn1;
	public GameObject btn2;
	public GameObject btn3;
	public GameObject btn4;
	//####btnTmp
	public GameObject btnTmp0;
	public GameObject btnTmp1;
	public GameObject btnTmp2;
	public GameObject btnTmp3;
	public GameObject btnTmp4;
	//####Cost
	public GameObject costBG;
	/// <summary>
	/// costBG is the panel placed in the action button's corner, costObj its HP text and costEffect
	/// the enlarged image at its left edge; all three are built only after the button they hang
	/// from.
	/// </summary>
	public GameObject costObj;
	public GameObject costEffect;
	//####ExplainMsg
	public GameObject explainBG;
	/// <summary>
	/// explainBG is the top-left panel; explainObj0 to explainObj2 are text lines on it, and
	/// explainSubBG with its two texts is a second panel attached beside or below it.
	/// </summary>
	public GameObject explainObj0;
	public GameObject explainObj1;
	public GameObject explainObj2;
	//####ExplainMsg sup
	public GameObject explainSubBG;
	public GameObject explainSubObj0;
	public GameObject explainSubObj1;

	/// <summary>
	/// Destroys every widget this view stores and hides the farm's shared gauge. Call it before
	/// another menu is built, because each menu method overwrites these fields and an object not
	/// destroyed first would lose its only reference here.
	/// </summary>
	public void close(MainFarmBase parentFarm){
		//btn
		Destroy(this.backBtn);
		Destroy(this.btn0);
		Destroy(this.btn1);
		Destroy(this.btn2);
		Destroy(this.btn3);
		Destroy(this.btn4);
		Destroy(this.btnTmp0);
		Destroy(this.btnTmp1);
		Destroy(this.btnTmp2);
		Destroy(this.btnTmp3);
		Destroy(this.btnTmp4);
		//cost
		Destroy(this.costBG);
		Destroy(this.costObj);
		Destroy(this.costEffect);
		//explainMsg
		Destroy(this.explainBG);
		Destroy(this.explainObj0);
		Destroy(this.explainObj1);
		Destroy(this.explainObj2);
		//explainMsgsub
		Destroy(this.explainSubBG);
		Destroy(this.explainSubObj0);
		Destroy(this.explainSubObj1);
		
		// The gauge belongs to parentFarm and is only moved by createTroutGauge, so it is hidden
		// here rather than destroyed.
		parentFarm.troutLevelGauge.setActive(false);
	}

	//メニュー表示（平地）
	public void soilMenuUp (MainFarmBase parentFarm, Soil parentSoil) {
		// Flat-soil menu: back button, plow in right slot 2, object placement in right slot 3, a
		// field-count panel, the plow cost on the plow button and the level gauge for
		// parentSoil.fieldId placed under the panel. calcFarmHpParcent runs before the cost is
		// read from parentFarm.hpParPlow.
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		//コールバック取得
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> ndDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		bool reversalFlag = false;
		WeatherEnum weather = parentFarm.getWeatherEnum();
		parentFarm.calcFarmHpParcent();
		// Writes the event parameter to the native log; nothing below reads what is logged.
		NativeLog.instance().nativeLogOut("explain");
		NativeLog.instance().nativeLogOut(gd.getEventInfoParam0(EventKind.FarmActHp, 100).ToString());
		
		//耕す
		int ap = 0; // apコスト
		int pos = 0; //Ui位置
		int[] btnArrayNo;
		Vector3 guiPos = new Vector3(0f, 0f, 0f); //GUI位置
		string explain = string.Empty;
		Rect []backUVs;
		float d1, d2, r, explainBGPosY;
		
		// Press, release and exit only swap the button texture; they stay on Dlg for every button
		// of this menu while onUpAsButton is reassigned before each createBtn call.
		Dlg.onDown = OnDown;
		Dlg.onUp = OnUp;
		Dlg.onExit = OnExit;
		int tmp = 0;
		
		guiPos = new Vector3(0f, 0f, -3f);
		//戻る
		Dlg.onUpAsButton = parentSoil.OnBackBtn;
		backUVs = new Rect[2];
		btnArrayNo = new int[] {1, 2};
		// Back uses UV pair 1,2 and the Back type, which puts the button's top right corner on the
		// back slot point; reversalFlag and btn4Active keep their defaults.
		backBtn = createBtn(0, btnArrayNo, TypeLR.Back,  0, Dlg, parentFarm);
		
		//耕すにＵｐ
		tmp = AppDefine.FARM_FIELD_FROM_FLAT_AP;
		Dlg.onUpAsButton = parentSoil.OnPlowBtn;
		btnArrayNo = new int[] {3, 4};
		btn0 = createBtn(2, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, reversalFlag );
		
		//オブジェを設置へ
		Dlg.onUpAsButton = parentSoil.OnObjectBtn;
		btnArrayNo = new int[] {5, 6};
		btn1 = createBtn(3, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, reversalFlag );
		
		Dlg.onDown = null;
		Dlg.onUp = null;
		Dlg.onExit = null;
		Dlg.onUpAsButton = null;
		
		//BGOneRight作成（農園説明）
		btnArrayNo = new int[] {40};
		explainBG = createExplainBG(btnArrayNo, parentFarm);
		
		//農園説明（畑の残り個数）
		explain = "畑の数/最大数(" + ud.getFarmFieldNum().ToString() + "/" + ud.m_user.farmMax.ToString() + ")";
		// Shows the current field count over ud.m_user.farmMax, e.g. 3 fields of a maximum of 5
		// gives 3/5 in brackets.
		explainObj0 = createExplainObj(explainBG, explain, 40, 0.5f, CENTER_3_BTN_POS_Y, TextAnchor.MiddleCenter, TextAlignment.Center, parentFarm);
		
		//コストBGcreate
		btnArrayNo = new int[] {7};
		// The cost panel hangs off btn0, the plow button, so btn0 has to be built before this
		// call.
		costBG = createCostBG(btn0, btnArrayNo, TypeLR.Right, parentFarm);
		//コストnumCreate
		NativeLog.instance().nativeLogOut("cost view");
		NativeLog.instance().nativeLogOut(tmp.ToString());
		NativeLog.instance().nativeLogOut(((int)weather).ToString());
		NativeLog.instance().nativeLogOut(ud.m_user.id.ToString());
		NativeLog.instance().nativeLogOut(gd.m_selectUserId.ToString());
		NativeLog.instance().nativeLogOut(parentFarm.hpParPlow.ToString());
		// getApCost receives the base AP, the current weather, the viewer id, the selected farm's
		// user id and the plow HP percentage; createCostNum turns its result into the HP text.
		costObj = createCostNum(costBG, ud.getApCost(tmp, weather, ud.m_user.id, gd.m_selectUserId, parentFarm.hpParPlow), parentFarm);
		NativeLog.instance().nativeLogOut(costObj.ToString());
		NativeLog.instance().nativeLogOut("cost sub");
		//costCG(cost演出)Init
		btnArrayNo = new int[] {69};
		costEffect = createCostEffect(costBG, btnArrayNo, parentFarm);
		NativeLog.instance().nativeLogOut(costEffect.name);

		//トラウトゲージ生成 
		createTroutGauge(explainBG, parentSoil.fieldId, parentFarm);

		//獲得経験値用演出
		int gainExpParam = 100;
		//イベント取得
		gainExpParam = gd.getEventInfoParam0 (EventKind.AEPlow, gainExpParam);
		// gainExpParam starts at 100, which is passed as the fallback to getEventInfoParam0 for
		// the AEPlow event; the result goes with the base AP into getActExp.
		int resultExp = ud.getActExp(tmp, weather, ud.m_user.id, gd.m_selectUserId, gainExpParam);

	}
	
	//メニュー表示（畑）
	public void fieldMenuUp (MainFarmBase parentFarm, Field parentField) {
		//n戻る
		//nタネまく
		//n踏む
		//BGOneRight作成
		//hpCostnum表示
		
		AppGameData gd = AppFunc.Instance().getGameData();
		// Field menu: back, sow in right slot 3, tread in left slot 0, the same field-count panel
		// as the soil menu, the sowing cost on the sow button, and the gauge for
		// parentField.fieldId.
		AppUserData ud = AppFunc.Instance().getUserData();
		bool reversalFlag = false;
		WeatherEnum weather = parentFarm.getWeatherEnum();
		parentFarm.calcFarmHpParcent();
		
		string explain = string.Empty;
		
		int ap = 0; // apコスト
		int pos = 0; //Ui位置
		int[] btnArrayNo;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> ndDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		  
		Rect []backUVs;
		Rect[] btn0UVs;
		Rect[] cancelUVs;
		float d1, d2, r;
		Vector3 guiPos = new Vector3(0f, 0f, 0f);
		
		Dlg.onDown = OnDown;
		Dlg.onUp = OnUp;
		Dlg.onExit = OnExit;
		guiPos = new Vector3(0f, 0f, -3f);
		
		//戻る
		Dlg.onUpAsButton = parentField.OnBackBtn;
		btnArrayNo = new int[] {1, 2};
		backUVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, btnArrayNo);
		backBtn = createBtn(0, btnArrayNo, TypeLR.Back, 0, Dlg, parentFarm, false);
		
		//タネまくにＵｐ
		int tmp = AppDefine.FARM_SOW_THE_SEED_AP;
		// tmp, the base AP of sowing, is read for both the cost text and getActExp below, so they
		// use the same base.
		Dlg.onUpAsButton = parentField.OnPlantBtn;
		btnArrayNo = new int[] {22, 23};
		btn0 = createBtn(3, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, reversalFlag );
		
		//つぶすにＵｐ
		Dlg.onUpAsButton = parentField.OnTreadBtn;
		btnArrayNo = new int[] {24, 25};
		// Left slot 0 sits at the same height as right slot 3, so sow and tread appear side by
		// side on one row.
		btn1 = createBtn(0, btnArrayNo, TypeLR.Left, 0, Dlg, parentFarm, reversalFlag );
		
		Dlg.onDown = null;
		Dlg.onUp = null;
		Dlg.onExit = null;
		Dlg.onUpAsButton = null;

		
		//BGOneRight作成（農園説明）
		btnArrayNo = new int[] {40};
		explainBG = createExplainBG(btnArrayNo, parentFarm);
		
		//農園説明（畑の残り個数）
		explain = "畑の数/最大数(" + ud.getFarmFieldNum().ToString() + "/" + ud.m_user.farmMax.ToString() + ")";
		explainObj0 = createExplainObj(explainBG, explain, 40, 0.5f, CENTER_3_BTN_POS_Y, TextAnchor.MiddleCenter, TextAlignment.Center, parentFarm);
		
		//コストBGcreate
		btnArrayNo = new int[] {7};
		// Anchored to btn0 (sow) with the Right type, so the panel sits inside the sow button's
		// lower right corner.
		costBG = createCostBG(btn0, btnArrayNo, TypeLR.Right, parentFarm);
		//コストnumCreate
		costObj = createCostNum(costBG, ud.getApCost(tmp, weather, ud.m_user.id, gd.m_selectUserId, parentFarm.hpParSeed), parentFarm);
		//costCG(cost演出)Init
		btnArrayNo = new int[] {69};
		costEffect = createCostEffect(costBG, btnArrayNo, parentFarm);
		
		//トラウトゲージ生成 
		createTroutGauge(explainBG, parentField.fieldId, parentFarm);

		//獲得経験値用演出
		int gainExpParam = 100;
		//イベント取得
		gainExpParam = gd.getEventInfoParam0 (EventKind.AESeed, gainExpParam);
		int resultExp = ud.getActExp(tmp, weather, ud.m_user.id, gd.m_selectUserId, gainExpParam);
		
	}
	
	//メニュー表示（作物）一番表示処理が多い
	public bool cropMenuUp (MainFarmBase parentFarm, Crop parentCrop, UserPutCrop status, int elapsedTime, ref string actExplTxt, ref string actExplTxt2) {
		//u水をあげる
		//u鳥を払う
		//u虫をとる
		//u収穫
		//u設置
		
		AppGameData gd = AppFunc.Instance().getGameData();
		// Crop menu: picks at most one main action in the order bird, worm, ripe harvest,
		// watering, and builds its button, texts and cost only when the viewer may perform it.
		// Returns true only when such a button was made, which s marks by becoming 1. actExplTxt
		// and actExplTxt2 are written back for the caller's explanation line.
		AppUserData ud = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> ndDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		Rect []btn0UVs;
		Rect []btn1UVs;
		Rect []btn2UVs;
		Rect []btn3UVs;
		Rect []btn4UVs;
		Rect []cropUVs;
		Vector3 guiPos = new Vector3(0f, 0f, 0f);
		string cropActionExplain = string.Empty;
		string cropDetailsParse = string.Empty;
		int corpDetailsPitch = 44;
		float d1, d2, r;
		int s = 0;
		int water = 0; // apコスト
		int gainExpParam = 100;
		int resultExp = 0;
		int reversalFlag = 0;
		WeatherEnum weather = parentFarm.getWeatherEnum();
		// The ripeness ratio tested throughout is growth plus elapsedTime over maxGrowth; e.g.
		// growth 3000, elapsedTime 600 and maxGrowth 3600 give exactly 1.0, which counts as ripe.
		parentFarm.calcFarmHpParcent();
		
		Dlg.onDown = OnDown;
		Dlg.onUp = OnUp;
		Dlg.onExit = OnExit;
		
		guiPos = new Vector3(0f, 0f, -3f);
		
		//戻る
		Dlg.onUpAsButton = parentCrop.OnBackBtn;
		int[] btn0ArrayNo = new int[] {1, 2};
		
		btn0UVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, btn0ArrayNo);
		backBtn = createBtn(0, btn0ArrayNo, TypeLR.Back,  0, Dlg, parentFarm, false);
		
		//水をあげる
		actExplTxt = "作物をタップ、またはスワイプで水をやります。";
		// The watering hint set just above stays in actExplTxt if no branch below writes its own,
		// so the caller gets it even when no action is offered.
		Dlg.onUpAsButton = parentCrop.OnActionBtn;
		
		Crop.ActionNo actNo;
		
		AppField myUserFieldData = new AppField();
		if( gd.m_selectFarmType != FarmType.Couple ) {
			myUserFieldData = gd.getMyFarmData( parentCrop.fieldId);
		}else {
			myUserFieldData = gd.getCoupleFarmData( parentCrop.fieldId);
		}

		CommonFunc.Instance().debugLog(status.birdStatus);
		CommonFunc.Instance().debugLog(status.warmFlag);
		// The bird check comes first: a crop with a bird never reaches the worm, harvest or
		// watering branches, even when it is ripe.
		if(status.birdStatus == BirdStateEnum.Existing) {
			bool birdActionFlag = true;
			
			// On a friend's farm birds can't be chased, and on a couple farm only when the
			// selected user is the viewer; in those cases no main button is made and s stays 0.
			if(gd.m_selectFarmType == FarmType.Friend) {
				birdActionFlag = false;
			}
			if(gd.m_selectFarmType == FarmType.Couple) {
				if(gd.m_selectUserId != ud.m_user.id) {
					birdActionFlag = false;
				}
			}
			
			if( birdActionFlag ) {
				//鳥ＨＰｃｏｓｔ
				water = ud.getApCost(AppDefine.FARM_TAKE_BIRD_AP, weather, ud.m_user.id, parentFarm.userData.id, parentFarm.hpParBird);
				
				//獲得経験値
				gainExpParam = 100;
				//イベント取得
				gainExpParam = gd.getEventInfoParam0 (EventKind.AEBird, gainExpParam);
				
				
				s = 1;
				
				// Destroys whatever btn0 still refers to before it is reassigned, so a leftover
				// button is not left on screen without a reference.
				Destroy (btn0);
				actNo = Crop.ActionNo.BIRD;
				
				// actionFunc decides what a tap or swipe on the crop performs; each main branch
				// points it at its own crop method, here Bird.
				parentCrop.actionFunc = parentCrop.Bird;
				actExplTxt = "作物をタップ、またはスワイプで鳥を払います。\n1回鳥を払うとHP -" + water.ToString();
				cropActionExplain = "鳥が付いています 収穫する事ができません";
				
				btn0ArrayNo = new int[] {36, 37};
				// Right slot 3 when ripe, else slot 2: a ripe crop gets no item button, which
				// otherwise takes slot 3, so the two never share a slot. The action number is
				// passed as the button id.
				btn0 = createBtn((((float)status.growth + elapsedTime)/(float)status.maxGrowth >= 1f) ? 3 : 2, btn0ArrayNo, TypeLR.Right, (int)actNo, Dlg, parentFarm, false );
				
			}
		} else if(status.warmFlag) {
			// Worm removal is allowed on a friend's farm only when parentFarm.isFriend or isSpouse
			// is set, and on a couple farm only when the selected user is the viewer.
			bool watingFlag = true;
			//友達でいてかつ許可がなければ
			if( gd.m_selectFarmType == FarmType.Friend && parentFarm.isFriend == false && parentFarm.isSpouse == false) {
				watingFlag = false;
			}
			//そのうえ夫婦で他夫婦なら
			if( gd.m_selectFarmType == FarmType.Couple ) {
				//夫婦
				if(gd.m_selectUserId != ud.m_user.id) {
					watingFlag = false;
				}
			}
			//最後のnullcheck
			if(status.birdStatus == BirdStateEnum.Existing) {
				watingFlag = false;
			}
			
			if( watingFlag ) {
				//虫ＨＰｃｏｓｔ
				water = ud.getApCost(AppDefine.FARM_TAKE_WARM_AP, weather, ud.m_user.id, parentFarm.userData.id, parentFarm.hpParWorm);
				
				//獲得経験値用演出
				gainExpParam = 100;
				//イベント取得
				gainExpParam = gd.getEventInfoParam0 (EventKind.AEWorm, gainExpParam);
				
				s = 1;
				Destroy (btn0);
				actNo = Crop.ActionNo.RID;
				
				parentCrop.actionFunc = parentCrop.Rid;
				actExplTxt = "作物をタップ、またはスワイプで虫取りをします。\n1回虫を取るとHP -" + water.ToString();
				cropActionExplain = "虫が付いています 成長できません";
				// For a ripe crop the text changes from the cannot-grow line to the cannot-harvest
				// line, and the worm button moves from slot 2 to slot 3 for the same reason as the
				// bird button.
				if(((float)status.growth + elapsedTime)/(float)status.maxGrowth >= 1f) {
					cropActionExplain = "虫が付いています 収穫する事ができません";
				}
				
				btn0ArrayNo = new int[] {26, 27};
				int v = 2;
				if(((float)status.growth + elapsedTime)/(float)status.maxGrowth >= 1f) {
					v = 3;
				}
				btn0 = createBtn(v, btn0ArrayNo, TypeLR.Right, (int)actNo, Dlg, parentFarm, false );
			}
		} else if( ((float)status.growth + elapsedTime) / (float)status.maxGrowth >= 1f ) {
			// Reached for a ripe crop with no bird or worm. With maxGrowth 0, any positive growth
			// gives a ratio of positive infinity and also lands here, while 0 over 0 gives NaN,
			// which fails every comparison and falls to the watering branch.
			bool harvest = true;
			if(gd.m_selectFarmType == FarmType.Friend) {
				harvest = false;
			}
			if(gd.m_selectFarmType == FarmType.Couple) {
				if(gd.m_selectUserId != ud.m_user.id) {
					harvest = false;
				}
			}
			
			if (status.warmFlag || status.birdStatus == BirdStateEnum.Existing) {
				harvest = false;
			}
		 
			if( harvest ) {
				//水ＨＰｃｏｓｔ
				water = ud.getApCost(AppDefine.FARM_HARVST_AP, weather, ud.m_user.id, parentFarm.userData.id, parentFarm.hpParHarvest);

				//獲得経験値用演出
				gainExpParam = 100;
				//イベント取得
				gainExpParam = gd.getEventInfoParam0 (EventKind.AEHarvest, gainExpParam);
				
				s = 1;
				Destroy (btn0);
				actNo = Crop.ActionNo.HARVST;
				
				parentCrop.actionFunc = parentCrop.Harvest;
				actExplTxt = "作物をタップ、またはスワイプで収穫できます。\n1回収穫するとHP -" + water.ToString();
				cropActionExplain = "収穫ができます";
				if(status.warmFlag) {
					cropActionExplain = "虫が付いています 収穫する事ができません";
				}
				btn0ArrayNo = new int[] {28, 29};
				// Harvest uses right slot 3; the remove and item buttons below are skipped because
				// they need an unripe crop.
				btn0 = createBtn(3, btn0ArrayNo, TypeLR.Right, (int)actNo, Dlg, parentFarm, false );
			}
		}else{
			// Unripe crop with no bird or worm: watering, under the same friend and couple rules
			// as worm removal.
			bool wateringFlag = true;
			//友達でいてかつ許可がなければ
			if( gd.m_selectFarmType == FarmType.Friend && parentFarm.isFriend == false && parentFarm.isSpouse == false) {
				wateringFlag = false;
			}
			//そのうえ夫婦で他夫婦なら
			if( gd.m_selectFarmType == FarmType.Couple && gd.m_selectUserId != ud.m_user.id) {
				//夫婦
				wateringFlag = false;
			}
			
			if( wateringFlag ) {
				//水ＨＰｃｏｓｔ
				water = ud.getApCost(AppDefine.FARM_SPRINKLE_WATER_AP, weather, ud.m_user.id, parentFarm.userData.id, parentFarm.hpParWater);

				//獲得経験値用演出
				gainExpParam = 100;
				//イベント取得
				gainExpParam = gd.getEventInfoParam0 (EventKind.AEWater, gainExpParam);
				
				
				s = 1;
				Destroy (btn0);
				actNo = Crop.ActionNo.WATERING;
				
				parentCrop.actionFunc = parentCrop.Watering;
				actExplTxt = "作物をタップ、またはスワイプで水をやります。\n1回水をやるとHP -" + water.ToString();
				cropActionExplain = "水をあげることができます";
				// A water value of 0 or below swaps in the dry-soil text; the watering button is
				// offered either way.
				if(status.water <= 0f) {
					cropActionExplain = "土が乾燥しています";
				}
			
				btn0ArrayNo = new int[] {30, 31};
				btn0 = createBtn(2, btn0ArrayNo, TypeLR.Right, (int)actNo, Dlg, parentFarm, false );
				
			}
			
		}
		// Remove and item buttons exist only for unripe crops and don't depend on s; friend farms
		// and another user's couple farm get neither.
		if( ((float)status.growth + elapsedTime) / (float)status.maxGrowth < 1f ) {
			
			bool removeFlag = true;
			if(gd.m_selectFarmType == FarmType.Friend) {
				removeFlag = false;
			}
			if(gd.m_selectFarmType == FarmType.Couple) {
				if(gd.m_selectUserId != ud.m_user.id) {
					removeFlag = false;
				}
			}

			if(removeFlag) {
				// The remove button keeps Dlg.onUpAsButton at parentCrop.OnActionBtn and differs
				// only by the id REMOVE; it goes in left slot 0.
				actNo = Crop.ActionNo.REMOVE;
				actExplTxt2 = "作物をタップ、またはスワイプで破棄します。";
				btn0ArrayNo = new int[] {32, 33};
				btn1 = createBtn(0, btn0ArrayNo, TypeLR.Left, (int)actNo, Dlg, parentFarm, false );
			}
			
			
			
			bool itemUpFlag = true;
			if(gd.m_selectFarmType == FarmType.Friend) {
				itemUpFlag = false;
			}
			if(gd.m_selectFarmType == FarmType.Couple) {
				if(gd.m_selectUserId != ud.m_user.id) {
					itemUpFlag = false;
				}
			}
			if( itemUpFlag ) {
			
				// The item button replaces any earlier btn2, uses parentCrop.OnItemBtn and id 0,
				// and sits in right slot 3.
				Destroy (btn2);
				Dlg.onUpAsButton = parentCrop.OnItemBtn;
				btn0ArrayNo = new int[] {34, 35};
				btn2 = createBtn(3, btn0ArrayNo, TypeLR.Right, 0, Dlg, parentFarm, false );
			}
		}
		
	   	
		
		//使わないときnull代入しておく
		Dlg.onDown = null;
		Dlg.onUp = null;
		Dlg.onExit = null;
		Dlg.onUpAsButton = null;
		
		
		// Everything below builds the explanation panel, the remaining-time text, the item-effect
		// panel and the gauge, and runs only when a main action was offered.
		if(s==1) {
			SingletonAudio<SoundPlayer>.instance.playSE("tap"); 
			
			AppCrop cr = gd.getCropData(status.cropId);
			//BGTwoRight作成
			btn0ArrayNo = new int[] {39};
			explainBG = createExplainBG(btn0ArrayNo, parentFarm);
			
			//農園作物説明
			cropDetailsParse = cropActionExplain;
			// Positions are fractions of explainBG's size from its lower left corner: the action
			// text sits at 0.33 of the height and the crop name at 0.73, both 5 percent in from
			// the left.
			explainObj1 = createExplainObj(explainBG, cropDetailsParse, 40, 0.05f, 0.33f, TextAnchor.MiddleLeft, TextAlignment.Left, parentFarm);
			
			cropDetailsParse = cr.name;
			explainObj0 = createExplainObj(explainBG, cropDetailsParse, 40, 0.05f, 0.73f, TextAnchor.MiddleLeft, TextAlignment.Left, parentFarm);
			// Seconds left until maxGrowth; the int cast truncates toward zero. For a ripe crop
			// this is 0 or negative.
			int secDistance = (int)((float)status.maxGrowth * 1f - ((float)status.growth + elapsedTime));
			cropDetailsParse = string.Empty;
			//１日以上かそれ以下か
			if (secDistance > 60 * 60 * 24) {
				CommonFunc.Instance().debugLog("up");
				// More than one day: zero-padded days and hours. E.g. 90000 s gives day 1 and hour
				// (90000 - 86400) / 3600 = 1, so 01 days 01 hours.
				int day = (int) (secDistance / (60 * 60 * 24));
				cropDetailsParse = day.ToString("d2") + "日";
				int hour = (int) ( (secDistance - day * (60 * 60 * 24) ) / ( 60 * 60 ) );
				cropDetailsParse = cropDetailsParse + hour.ToString("d2") + "時間";
			} else {
				CommonFunc.Instance().debugLog("down");
				// One day or less: hours and minutes. E.g. 5400 s gives hour 1 and min 30. From 1
				// to 59 s the minutes would truncate to 0, so they are shown as 1; at 0 or below
				// they show 0.
				int hour = (int) ( secDistance / ( 60 * 60 ) );
				cropDetailsParse = hour.ToString("d2") + "時間";
				int min = (int) ( (secDistance - hour * ( 60 * 60 ) ) / ( 60 ) );
				
				if(secDistance > 0 && secDistance < 60) {
					min = 1;
				} else if(secDistance <= 0) {
					min = 0;
				}
				cropDetailsParse = cropDetailsParse + min.ToString("d2") + "分";
				
			}
			
			cropDetailsParse = "収穫まで " + cropDetailsParse;
			// Placed at 0.55 of the panel's width on the crop name's row, so the time appears to
			// the right of the name.
			explainObj2 = createExplainObj(explainBG, cropDetailsParse, 40, CENTER_3_BTN_POS_Y, 0.73f, TextAnchor.MiddleLeft, TextAlignment.Left, parentFarm);
			
			
			//もし持ちアイテム効果が残っていれば表示
			if(status.careTime - elapsedTime > 0) {
				//BGOneRight作成
				btn0ArrayNo = new int[] {38};
				// careTime minus elapsedTime is the item effect time left in seconds, and this
				// panel appears only while it is positive; createItemEffBG puts it directly to the
				// right of explainBG.
				explainSubBG = createItemEffBG(explainBG, btn0ArrayNo, parentFarm);
				
				cropDetailsParse = "虫除けスプレー";
				explainSubObj0 = createExplainObj(explainSubBG, cropDetailsParse, 40, 0.5f, 0.72f, TextAnchor.MiddleCenter, TextAlignment.Center, parentFarm);
				int itemSecDistance = (int)status.careTime - elapsedTime;
				cropDetailsParse = string.Empty;
				//１日以上かそれ以下か
				if (itemSecDistance > 60 * 60 * 24) {
					CommonFunc.Instance().debugLog("up");
					int day = (int) (itemSecDistance / (60 * 60 * 24));
					cropDetailsParse = day.ToString("d2") + "日";
					int hour = (int) ( (itemSecDistance - day * (60 * 60 * 24) ) / ( 60 * 60 ) );
					cropDetailsParse = cropDetailsParse + hour.ToString("d2") + "時間";
				} else {
					CommonFunc.Instance().debugLog("down");
					int hour = (int) ( itemSecDistance / ( 60 * 60 ) );
					cropDetailsParse = hour.ToString("d2") + "時間";
					// Same format as the growth time; the 1 to 59 s case is raised to 1 minute,
					// and no zero case is needed since this block only runs for positive time.
					int min = (int) ( (itemSecDistance - hour * ( 60 * 60 ) ) / ( 60 ) );
					//強制表示(sec単位で1時間表示になると挙動がおかしくなるので一時対処)
					if(itemSecDistance > 0 && itemSecDistance < 60) {
						min = 1;
					}
					cropDetailsParse = cropDetailsParse + min.ToString("d2") + "分";
					
				}
				
				cropDetailsParse = "残り " + cropDetailsParse;
				explainSubObj1 = createExplainObj(explainSubBG, cropDetailsParse, 40, 0.5f, 0.28f, TextAnchor.MiddleCenter, TextAlignment.Center, parentFarm);
			}
			
			// The gauge is shown only inside this block, so a crop menu without a main action does
			// not touch the gauge.
			createTroutGauge(explainBG, parentCrop.fieldId, parentFarm);
		}
		
		if(s==1) {
			
			btn0ArrayNo = new int[] {7};
			
			// btn0 is the anchor; s is 1 only after a branch reassigned btn0, so the panel
			// attaches to the action button just built.
			costBG = createCostBG(btn0, btn0ArrayNo, TypeLR.Right, parentFarm);
			// water holds the HP cost of whichever action was chosen, not only watering, and
			// getActExp below receives that cost with the chosen event parameter.
			costObj = createCostNum(costBG, water, parentFarm);
			
			//costCG(cost演出)Init
			btn0ArrayNo = new int[] {69};
			costEffect = createCostEffect(costBG, btn0ArrayNo, parentFarm);
			
			//獲得経験値
			resultExp = ud.getActExp(water, weather, ud.m_user.id, gd.m_selectUserId, gainExpParam);
			
		}
		
		
		// True only when a main action button was made; the remove and item buttons don't affect
		// the result.
		return (s==1) ? true : false;
	
	}
	
	
	
	//メニュー表示（ハウス）
	public void houseMenuUp (MainFarmBase parentFarm, HouseObject parentHouse) {
		// House menu: back, field and field-expansion buttons on the right, warehouse and
		// OnHouseBtn buttons on the left, a top panel and a field-expansion panel under it. The
		// final true argument only matters for Center buttons in createBtn, so it changes nothing
		// for these Right and Left buttons.
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		//n戻る
		//u畑へ
		//u畑拡張
		//の倉庫
		//の小屋
		//BGOneRight作成
		
		string explain = string.Empty;

		int[] btnArrayNo;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> ndDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		Rect []backUVs;
		Rect []btnUVs;
		Rect[] btn0UVs;
		Vector3 guiPos = new Vector3(0f, 0f, 0f);
		
		Dlg.onDown = OnDown;
		Dlg.onUp = OnUp;
		Dlg.onExit = OnExit;
		guiPos = new Vector3(0f, 0f, -3f);
		
		bool reversalFlag = false;
		
		//戻る
		Dlg.onUpAsButton = parentHouse.OnBackBtn;
		btnArrayNo = new int[] {1, 2};
		backUVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, btnArrayNo);
		backBtn = createBtn(0, btnArrayNo, TypeLR.Back, 0, Dlg, parentFarm, false );
		
		//畑へ(Right)
		Dlg.onUpAsButton = parentHouse.OnFieldBtn;
		btnArrayNo = new int[] {20, 21};
		btn0 = createBtn(2, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, reversalFlag, true);
		
		//協力型だったらボタンを消す
		if(gd.m_selectFarmType == FarmType.Couple) {
			// On a couple farm the field and expansion buttons are still created but hidden, so
			// the fields hold objects for close to destroy.
			btn0.SetActive(false);
		}
		
		//畑拡張(Right)
		Dlg.onUpAsButton = parentHouse.OnFieldLevelBtn;
		btnArrayNo = new int[] {43, 44};
		btn1 = createBtn(3, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, reversalFlag, true);
		
		//協力型だったらボタンを消す
		if(gd.m_selectFarmType == FarmType.Couple) {
			btn1.SetActive(false);
		}
		
		//倉庫(Left)
		Dlg.onUpAsButton = parentHouse.OnWarehouseBtn;
		btnArrayNo = new int[] {18, 19};
		btn2 = createBtn(0, btnArrayNo, TypeLR.Left, 0, Dlg, parentFarm, reversalFlag, true);
		
		//小屋(Left)
		Dlg.onUpAsButton = parentHouse.OnHouseBtn;
		btnArrayNo = new int[] {16, 17};
		btn3 = createBtn(1, btnArrayNo, TypeLR.Left, 0, Dlg, parentFarm, reversalFlag, true);
		// btn3 is built and kept in its field but hidden on every path through this method.
		btn3.SetActive(false);
		
		AppHouse hs = gd.getHouseData(ud.m_user.houseGrade);
		
		//BGOneRight作成（農園説明）
		btnArrayNo = new int[] {0};
		explainBG = createExplainBG (btnArrayNo, parentFarm);
		
		//農園説明（小屋のボーナスセンス）
		explain = string.Empty;
		explainObj0 = createExplainObj(explainBG, explain, 40, 0.5f, CENTER_3_BTN_POS_Y, TextAnchor.MiddleCenter, TextAlignment.Center, parentFarm);
		
		explain = "センス + " + hs.atr;
		explain = string.Empty;
		explainObj1 = createExplainObj(explainBG, explain, 40, 0.65f, CENTER_3_BTN_POS_Y, TextAnchor.MiddleLeft, TextAlignment.Left, parentFarm);
		
		
		//BGOneRight作成（畑拡張）
		btnArrayNo = new int[] {40};
		// createFieldLevelBG hangs this panel directly under explainBG, left-aligned; this menu
		// builds no gauge, so that spot is free.
		explainSubBG = createFieldLevelBG(explainBG, btnArrayNo, parentFarm);
		
		//農園説明（畑拡張段階）
		explain = "農園拡張(現在" + (ud.m_farmFieldLevel+1).ToString() + "段階/最大" + AppDefine.FARM_OWN_FIELD_LEVEL_MAX + "段階)";
		// m_farmFieldLevel is shown plus one, so level 0 reads as stage 1 against
		// FARM_OWN_FIELD_LEVEL_MAX.
		explainSubObj0 = createExplainObj(explainSubBG, explain, 40, 0.5f, CENTER_3_BTN_POS_Y, TextAnchor.MiddleCenter, TextAlignment.Center, parentFarm);
		
	}
	//メニュー表示（オブジェクト）
	//実際は移動、撤去、設定（切替）
	public void objectMenuUp (MainFarmBase parentFarm, InstallObject parentObject) {
		//n戻る
		//u設置
		//u移動
		//u反転
		//u撤去
		
		AppGameData gd = AppFunc.Instance().getGameData();
		// Placed-object menu: back, then setup (right 1), move (right 2), reverse (right 3) and
		// remove (left 0) with ids 0 to 3, a name panel and the gauge. Its buttons call the
		// InstallObject's own handlers, unlike the two action menus below that use this view's
		// handlers.
		AppUserData ud = AppFunc.Instance().getUserData();
		
		string explain = string.Empty;
		
		int[] btnArrayNo;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> ndDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		Rect []backUVs;
		Rect []btnUVs;
		Rect []btn0UVs;
		Rect []btn1UVs;
		Rect []btn2UVs;
		Rect []btn3UVs;
		Rect []btn4UVs;
		float d1, d2, r;
		Vector3 guiPos = new Vector3(0f, 0f, 0f);
		
		Dlg.onDown = OnDown;
		Dlg.onUp = OnUp;
		Dlg.onExit = OnExit;
		guiPos = new Vector3(0f, 0f, -3f);
		
		//戻る
		Dlg.onUpAsButton = parentObject.OnBackBtn;
		btnArrayNo = new int[] {1, 2};
		backUVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, btnArrayNo);
		backBtn = createBtn(0, btnArrayNo, TypeLR.Back,  0, Dlg, parentFarm, false);
		
		//設置に切り替え
		Dlg.onUpAsButton = parentObject.OnSetupBtn;
		btn0UVs = new Rect[2];
		btnArrayNo = new int[] {8, 9};
		btn0 = createBtn(1, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, false);
		
		//移動に切り替え
		Dlg.onUpAsButton = parentObject.OnMoveBtn;
		btn1UVs = new Rect[2];
		btnArrayNo = new int[] {12, 13};
		btn1 = createBtn(2, btnArrayNo, TypeLR.Right, 1, Dlg, parentFarm, false);
		
		//反転に切り替え
		Dlg.onUpAsButton = parentObject.OnReversBtn;
		btnArrayNo = new int[] {10, 11};
		btn2 = createBtn(3, btnArrayNo, TypeLR.Right, 2, Dlg, parentFarm, false);
		
		//撤去に切り替え
		Dlg.onUpAsButton = parentObject.OnRemoveBtn;
		btnArrayNo = new int[] {14, 15};
		btn3 = createBtn(0, btnArrayNo, TypeLR.Left, 3, Dlg, parentFarm, false);

		// Starts from master data for parentFarm.selectObjectId; the loop replaces it with the
		// data of the first put object on the tapped object's baseFieldId, and if none matches the
		// starting data stays.
		AppObject objData = gd.getObjectData( parentFarm.selectObjectId );
		//選んだオブジェクトのIDを元にして、データを取得する
		foreach(UserPutObject obj in ud.m_putObject) {
			if(parentObject.baseFieldId == obj.fieldId) {
				objData = gd.getObjectData( obj.objectId );
				break;
			}
		}
		
		//BGOneRight作成（農園説明）
		btnArrayNo = new int[] {40};
		explainBG = createExplainBG(btnArrayNo, parentFarm);

		//オブジェ名説明
		explain = objData.name;
		explainObj0 = createExplainObj(explainBG, explain, 40, 0.5f, CENTER_3_BTN_POS_Y, TextAnchor.MiddleCenter, TextAlignment.Center, parentFarm);
		
		//農園説明（ボーナスセンス）
		explain = "センス + " + objData.addAtr;
		explain = string.Empty;
		explainObj1 = createExplainObj(explainBG, explain, 40, 0.65f, CENTER_3_BTN_POS_Y, TextAnchor.MiddleLeft, TextAlignment.Left, parentFarm);
		
		//トラウトゲージ生成 
		createTroutGauge(explainBG, parentObject.fieldId, parentFarm);
	}
	
	//メニュー表示　ＷＦ改変　None
	public void soilObjectActionMenuUp (MainFarmBase parentFarm, Soil parentSoil) {
	  //マテリアルボタンがないのでオブジェ操作のメニューを出す。。
		AppGameData gd = AppFunc.Instance().getGameData();
		// Object-mode menu opened from soil: the same four mode buttons as objectMenuUp, wired to
		// this view's handlers, with no back button, panels or gauge. OnObjDown, OnObjUp and
		// OnObjExit switch farm touch off while a button is held.
		AppUserData ud = AppFunc.Instance().getUserData();
		string explain = string.Empty;
		
		int[] btnArrayNo;
		Vector3 guiPos = new Vector3(0f, 0f, 0f);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> ndDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		Dlg.onDown = OnObjDown;
		Dlg.onUp = OnObjUp;
		Dlg.onExit = OnObjExit;
		guiPos = new Vector3(0f, 0f, -3f);
		
		//設置に切り替え
		Dlg.onUpAsButton = OnSetupBtn;
		btnArrayNo = new int[] {8, 9};
		btn0 = createBtn(1, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, false);
		// Cleared before the duplicate is built, so the duplicate gets only the press, release and
		// exit callbacks and no mode handler.
		Dlg.onUpAsButton = null;
		
		btnArrayNo = new int[] {8, 9};
		btnTmp0 = createBtn(1, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, false);
		// Each duplicate is moved 0.0001 along its local z and its renderer turned off;
		// setSelectObjectActionBtn activates the one matching the current mode, over that mode's
		// button.
		btnTmp0.transform.Translate(0f, 0, -0.0001f);
		btnTmp0.renderer.enabled = false;
		

		
		//移動に切り替え
		Dlg.onUpAsButton = OnMoveBtn;
		btnArrayNo = new int[] {12, 13};
		btn1 = createBtn(2, btnArrayNo, TypeLR.Right, 1, Dlg, parentFarm, false);
		Dlg.onUpAsButton = null;
		
		btnArrayNo = new int[] {12, 13};
		btnTmp1 = createBtn(2, btnArrayNo, TypeLR.Right, 1, Dlg, parentFarm, false);
		btnTmp1.transform.Translate(0f, 0, -0.0001f);
		btnTmp1.renderer.enabled = false;

		//反転に切り替え
		Dlg.onUpAsButton = OnReverseBtn;
		btnArrayNo = new int[] {10, 11};
		btn2 = createBtn(3, btnArrayNo, TypeLR.Right, 2, Dlg, parentFarm, false);
		Dlg.onUpAsButton = null;
		
		btnArrayNo = new int[] {10, 11};
		btnTmp2 = createBtn(3, btnArrayNo, TypeLR.Right, 2, Dlg, parentFarm, false);
		btnTmp2.transform.Translate(0f, 0, -0.0001f);
		btnTmp2.renderer.enabled = false;
		
		//撤去に切り替え
		Dlg.onUpAsButton = OnRemoveBtn;
		btnArrayNo = new int[] {14, 15};
		btn3 = createBtn(0, btnArrayNo, TypeLR.Left, 3, Dlg, parentFarm, false);
		Dlg.onUpAsButton = null;
		
		btnArrayNo = new int[] {14, 15};
		btnTmp3 = createBtn(0, btnArrayNo, TypeLR.Left, 3, Dlg, parentFarm, false);
		btnTmp3.transform.Translate(0f, 0, -0.0001f);
		btnTmp3.renderer.enabled = false;
		
		
		AppObject objData = gd.getObjectData( parentFarm.selectObjectId );
	}
	//メニュー表示　ＷＦ改変　None
	//同じ画面でオブジェをタップした時点でのメニューを出す。
	//実際は移動、撤去、設定（切替）
	public void objectActionMenuUp (MainFarmBase parentFarm, InstallObject parentObject) {
		// Builds the same mode buttons and hidden duplicates as soilObjectActionMenuUp, for a tap
		// on an object while in object mode, and then stores the master data of the selected
		// object id on parentFarm.
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		string explain = string.Empty;
		
		int[] btnArrayNo;
		Vector3 guiPos = new Vector3(0f, 0f, 0f);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> ndDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
	
		Dlg.onDown = OnObjDown;
		Dlg.onUp = OnObjUp;
		Dlg.onExit = OnObjExit;
		guiPos = new Vector3(0f, 0f, -3f);
		
		//設置に切り替え
		Dlg.onUpAsButton = OnSetupBtn;
		btnArrayNo = new int[] {8, 9};
		btn0 = createBtn(1, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, false);
		Dlg.onUpAsButton = null;

		btnArrayNo = new int[] {8, 9};
		btnTmp0 = createBtn(1, btnArrayNo, TypeLR.Right, 0, Dlg, parentFarm, false);
		btnTmp0.transform.Translate(0f, 0, -0.0001f);
		btnTmp0.renderer.enabled = false;
		
		//移動に切り替え
		Dlg.onUpAsButton = OnMoveBtn;
		btnArrayNo = new int[] {12, 13};
		btn1 = createBtn(2, btnArrayNo, TypeLR.Right, 1, Dlg, parentFarm, false);
		Dlg.onUpAsButton = null;
		
		btnArrayNo = new int[] {12, 13};
		btnTmp1 = createBtn(2, btnArrayNo, TypeLR.Right, 1, Dlg, parentFarm, false);
		btnTmp1.transform.Translate(0f, 0, -0.0001f);
		btnTmp1.renderer.enabled = false;

		//反転に切り替え
		Dlg.onUpAsButton = OnReverseBtn;
		btnArrayNo = new int[] {10, 11};
		btn2 = createBtn(3, btnArrayNo, TypeLR.Right, 2, Dlg, parentFarm, false);
		Dlg.onUpAsButton = null;
		
		btnArrayNo = new int[] {10, 11};
		btnTmp2 = createBtn(3, btnArrayNo, TypeLR.Right, 2, Dlg, parentFarm, false);
		btnTmp2.transform.Translate(0f, 0, -0.0001f);
		btnTmp2.renderer.enabled = false;
		
		//撤去に切り替え
		Dlg.onUpAsButton = OnRemoveBtn;
		btnArrayNo = new int[] {14, 15};
		btn3 = createBtn(0, btnArrayNo, TypeLR.Left, 3, Dlg, parentFarm, false);
		Dlg.onUpAsButton = null;
		
		btnArrayNo = new int[] {14, 15};
		btnTmp3 = createBtn(0, btnArrayNo, TypeLR.Left, 3, Dlg, parentFarm, false);
		btnTmp3.transform.Translate(0f, 0, -0.0001f);
		btnTmp3.renderer.enabled = false;

		//parentObjectは動かさず、selectObjectIdを元にしてmasterDataの参照したデータを取得する
		parentFarm.selectMastObject = gd.getObjectData( parentFarm.selectObjectId );
	}

	/// <summary>
	/// Redraws the four mode buttons for parentFarm.objectActionKind: all are reset to their normal
	/// UV pair with duplicates hidden, then the chosen one gets its second rect for both states and
	/// its duplicate shown. It needs btn0 to btn3 and btnTmp0 to btnTmp3 from one of the object
	/// action menus, since it calls them without null checks.
	/// </summary>
	public void setSelectObjectActionBtn (MainFarmBase parentFarm) {
		btn0.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		btn1.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		btn2.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		btn3.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		
		btnTmp0.SetActive( false );
		btnTmp1.SetActive( false );
		btnTmp2.SetActive( false );
		btnTmp3.SetActive( false );
		
		setBtnRectTexture( btn0, 8, 9 );
		setBtnRectTexture( btn1, 12, 13 );
		setBtnRectTexture( btn2, 10, 11 );
		setBtnRectTexture( btn3, 14, 15 );

		// Passing the second index twice, e.g. 9,9 for setup, makes both texture states use the
		// same rect, so the selected button keeps that look whether pressed or released. Any other
		// kind leaves all four in their normal state.
		if( parentFarm.objectActionKind == MainFarmBase.FarmObjectActionKind.Setup ) {
			btn0.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			btnTmp0.SetActive( true );
			setBtnRectTexture( btn0, 9, 9 );
		} else if( parentFarm.objectActionKind == MainFarmBase.FarmObjectActionKind.Move ) {
			btn1.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			btnTmp1.SetActive( true );
			setBtnRectTexture( btn1, 13, 13 );
		} else if( parentFarm.objectActionKind == MainFarmBase.FarmObjectActionKind.Reverse ) {
			btn2.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			btnTmp2.SetActive( true );
			setBtnRectTexture( btn2, 11, 11 );
		} else if ( parentFarm.objectActionKind == MainFarmBase.FarmObjectActionKind.Remove ) {
			btn3.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			btnTmp3.SetActive( true );
			setBtnRectTexture( btn3, 15, 15 );	
		}
	}
	//Rectテクスチャを入れ替える処理だが紐づけがうまくいかない場合があるので直接指定とする。
	public void setBtnRectTexture(GameObject obj, int idx0, int idx1) {
		// Builds a two-rect UV array from parentFarm.rectUVs, swaps it onto obj and selects state
		// 0. It reads the parentFarm field, so Init must have run.
		Rect []btnUVs = new Rect[2];
		int[] btnArrayNo = new int[] {idx0, idx1};
		btnUVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, btnArrayNo);
		obj.GetComponent<GUI3DTextureBase>().ChangeTextureRects(btnUVs);
		obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
	}


	/// <summary>
	/// Creates one button from two UV indices and places it by type and slot; posNo values outside
	/// a type's list fall back to slot 0. The button is made at z -3, moved to the slot with that z
	/// kept, shifted by half its scale times ratioX and ratioY, then parented under
	/// parentFarm.GUIBtn on layer 10. The texture path comes from idxs[0] only.
	/// </summary>
	public GameObject createBtn(int posNo, int[] idxs, TypeLR type, int id, GUIDefine.OnMouseDelegate<GUI3DTextureBase> dlg, MainFarmBase parentFarm, bool reversalFlag = false, bool btn4Active = false) {
		AppGameData gd = AppFunc.Instance().getGameData();
		GameObject btnDefault;
		Rect []btn0UVs = new Rect[2];
		Vector3 guiPos = new Vector3(0f, 0f, 0f);
		
		int ratioX = 1;  //左か右か(１、‐１)
		int ratioY = 1;  //上か下か(１、‐１)
		float ratioYEff = 1f;  //上か下か（‐１）
		
		Vector3 btnPos = new Vector3(0f, 0f, -3f);
		
		//それぞれの特性値設定
		switch(type) {
		case TypeLR.Right:
			//４種類
			if(posNo == 1) {
				guiPos = new Vector3(RIGHT_1_BTN_POS_X, RIGHT_1_BTN_POS_Y, 0);
			} else if(posNo == 2) {
				guiPos = new Vector3(RIGHT_2_BTN_POS_X, RIGHT_2_BTN_POS_Y, 0);
			} else if(posNo == 3) {
				guiPos = new Vector3(RIGHT_3_BTN_POS_X, RIGHT_3_BTN_POS_Y, 0);
			} else {
				guiPos = new Vector3(RIGHT_0_BTN_POS_X, RIGHT_0_BTN_POS_Y, 0);
			}
			// ratioX -1 moves the button left by half its width, e.g. a width of 0.4 shifts it
			// 0.2, putting its right edge on the slot; ratioY 0 keeps it vertically centered on
			// the slot row.
			ratioX = -1;  //ガウイ表示処理はテクスチャ右上を起点にX、-Yで表示される。
			ratioY = 0;
			
			break;
		case TypeLR.Left:
			//２種類
			if(posNo == 1) {
				guiPos = new Vector3(LEFT_1_BTN_POS_X, LEFT_1_BTN_POS_Y, 0);
			} else {
				guiPos = new Vector3(LEFT_0_BTN_POS_X, LEFT_0_BTN_POS_Y, 0);
			}
			// Shifted right by half its width, so its left edge sits on the slot.
			ratioX = 1;
			ratioY = 0;
			
			break;
		case TypeLR.Back:
			//１種類
			guiPos = new Vector3(BACK_BTN_OFFSET_X, BACK_BTN_OFFSET_Y, 0);
			// Shifted left and down by half its size, so its top right corner sits on the slot
			// point.
			ratioX = -1;
			ratioY = -1;
			
			break;
		case TypeLR.Center:
			//4種類
			if(posNo == 1) {
				guiPos = new Vector3(CENTER_1_BTN_POS_X, CENTER_1_BTN_POS_Y, 0);
			} else if(posNo == 2) {
				guiPos = new Vector3(CENTER_2_BTN_POS_X, CENTER_2_BTN_POS_Y, 0);
			} else if(posNo == 3) {
				guiPos = new Vector3(CENTER_3_BTN_POS_X, CENTER_3_BTN_POS_Y, 0);
			} else {
				guiPos = new Vector3(CENTER_0_BTN_POS_X, CENTER_0_BTN_POS_Y, 0);
			}
			ratioX = 0;
			ratioY = 0;
			// reversalFlag mirrors the final world y through ratioYEff and, with btn4Active, swaps
			// slots 2 and 3.
			if(reversalFlag) {
				ratioYEff = -1f;
				if(btn4Active) {
					if(posNo == 2) {
						guiPos = new Vector3(CENTER_3_BTN_POS_X, CENTER_3_BTN_POS_Y, 0);
					} else if(posNo == 3) {
						guiPos = new Vector3(CENTER_2_BTN_POS_X, CENTER_2_BTN_POS_Y, 0);
					}
				}
			}
			
			break;
		}
		
		btn0UVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, idxs);
		btnDefault = GUI3DTextureBase.Instantiate( id, btnPos, btn0UVs, parentFarm.textureImagePaths[idxs[0]], parentFarm.baseMaterial, gd.m_ScaleGUI, dlg, GUIDefine.GUIAnchor.MiddleCenter, false );
		btnDefault.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( guiPos.x, guiPos.y, btnDefault.transform.position.z ) );
		// Translate here moves along the button's local axes.
		btnDefault.transform.Translate(btnDefault.transform.localScale.x / 2 * ratioX, btnDefault.transform.localScale.y / 2 * ratioY, 0);
		// ratioYEff is 1 except for reversed Center buttons, where world y becomes -y.
		btnDefault.transform.position = new Vector3(btnDefault.transform.position.x, btnDefault.transform.position.y * ratioYEff, btnDefault.transform.position.z );
		btnDefault.transform.parent = parentFarm.GUIBtn.transform;
		btnDefault.layer = 10;
		
		return btnDefault;
	}
	
	/// <summary>
	/// Creates a panel at bObj's position, then aligns its bottom edge with bObj's bottom edge and
	/// its right (Right) or left (Left) edge with bObj's. E.g. bObj 2 by 1 and panel 0.8 by 0.3
	/// with Right give p1 = 1 - 0.4 = 0.6 and p2 = -0.5 + 0.15 = -0.35. A 0.0001 z step separates
	/// it from the button, and its MeshCollider is disabled so it takes no collider hits.
	/// </summary>
	public GameObject createCostBG(GameObject bObj, int[] idxs, TypeLR type, MainFarmBase parentFarm) {
		AppGameData gd = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GameObject btnDefault;
		Rect[] btn0UVs = new Rect[1];
		btn0UVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, idxs);
		btnDefault = GUI3DTextureBase.Instantiate( 0, new Vector3(0f, 0f, 0f), btn0UVs, parentFarm.textureImagePaths[idxs[0]], parentFarm.baseMaterial, gd.m_ScaleGUI, Dlg, GUIDefine.GUIAnchor.MiddleCenter, false );
		btnDefault.transform.position = bObj.transform.position;
		
		float p1 = 0;
		switch(type) {
		case TypeLR.Right:
			p1 = bObj.transform.localScale.x/2 - btnDefault.transform.localScale.x/2;
			break;
		case TypeLR.Left:
			p1 = -bObj.transform.localScale.x/2 + btnDefault.transform.localScale.x/2;
			break;
		}
		float p2 = -bObj.transform.localScale.y/2 + btnDefault.transform.localScale.y/2;
		btnDefault.transform.Translate(p1, p2, -0.0001f);
		btnDefault.transform.parent = parentFarm.GUIBtn.transform;
		btnDefault.layer = 10;
		
		(btnDefault.GetComponent<MeshCollider>() as MeshCollider).enabled = false;
		
		return btnDefault;
	}
	
	/// <summary>
	/// Creates a black size-40 text reading HP minus the cost at bObj's position, moved right by 10
	/// percent of bObj's width and 0.0001 along z, under GUIBtn on layer 10 with its MeshCollider
	/// disabled. E.g. cost 7 reads HP - 7. The numbered native log lines only mark progress through
	/// these steps.
	/// </summary>
	public GameObject createCostNum(GameObject bObj, int cost, MainFarmBase parentFarm) {
		AppGameData gd = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GameObject NumDefault;
		int fontSize = 40;
		
		NativeLog.instance().nativeLogOut("1");
		NativeLog.instance().nativeLogOut(cost.ToString());
		string message = "HP - "+ cost.ToString();
		NativeLog.instance().nativeLogOut("2");
		NumDefault = GUI3DTextBase.Instantiate( 0, message, new Vector3(0f, 0f, 0f), TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, Dlg, null );
		NativeLog.instance().nativeLogOut("3");
		NumDefault.transform.position = bObj.transform.position;
		NativeLog.instance().nativeLogOut("4");
		NumDefault.transform.Translate(bObj.transform.localScale.x * 0.1f, 0f, -0.0001f);
		NativeLog.instance().nativeLogOut("5");
		
		NumDefault.layer = 10;
		NativeLog.instance().nativeLogOut("6");
		NumDefault.transform.parent = parentFarm.GUIBtn.transform;
		NativeLog.instance().nativeLogOut("7");
		
		(NumDefault.GetComponent<MeshCollider>() as MeshCollider).enabled = false;
		
		return NumDefault;
	}
	
	/// <summary>
	/// Creates an image centered on bObj's left edge, scaled so its height is 2.5 times bObj's; x
	/// and y share the factor, so its aspect ratio is kept. E.g. bObj height 0.3 and image height
	/// 0.5 give a factor of 1.5 and a final height of 0.75. Event windows below are compared with
	/// the server request time.
	/// </summary>
	public GameObject createCostEffect(GameObject bObj, int[] idxs, MainFarmBase parentFarm) {
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GameObject btnDefault;
		float ratioRectAndBg, p1, ratioTest;
		float tmp = 1f;
		bool eventExistsFlag = false;
		DateTime eventStart;
		DateTime eventEnd;
		
		//サーバ確定時間
		DateTime serverTime = CommonFunc.Instance().getServerRequestTime();
		
		Rect[] btn0UVs = new Rect[1];
		btn0UVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, idxs);
		btnDefault = GUI3DTextureBase.Instantiate( 0, new Vector3(0f, 0f, 0f), btn0UVs, parentFarm.textureImagePaths[idxs[0]], parentFarm.baseMaterial, gd.m_ScaleGUI, Dlg, GUIDefine.GUIAnchor.MiddleCenter, false );
		btnDefault.transform.position = bObj.transform.position;
		
		//倍率計算
		tmp = (bObj.transform.localScale.y*2.5f)/btnDefault.transform.localScale.y;
		btnDefault.transform.localScale = new Vector3(btnDefault.transform.localScale.x*tmp, btnDefault.transform.localScale.y*tmp, btnDefault.transform.localScale.z);
		p1 = -bObj.transform.localScale.x/2;
		btnDefault.transform.Translate(p1, 0, -0.0001f);
		btnDefault.layer = 10;
		btnDefault.transform.parent = parentFarm.GUIBtn.transform;
		
		(btnDefault.GetComponent<MeshCollider>() as MeshCollider).enabled = false;
		
		//costCGのactive/inactive処理
		foreach(var data in gd.m_eventInfo) {
			if(data.kind != EventKind.FarmActHp) {
				continue;
			}
			eventStart = CommonFunc.Instance().setDateTime(data.stDttm, false);
			eventEnd = CommonFunc.Instance().setDateTime(data.edDttm, false);
			if(eventStart > serverTime || serverTime > eventEnd) {
				continue;
			}
			
			eventExistsFlag = true;
			
			break;
		}
		// The user's own cost-down also counts while its rate is above 0 and the server time is
		// before its expiry.
		eventEnd = CommonFunc.Instance().setDateTime(ud.m_eventCostDownExpiry, false);
		if(ud.m_eventCostDownRate > 0 && serverTime < eventEnd) {
			eventExistsFlag = true;
		}
		eventExistsFlag = false;

		btnDefault.SetActive(eventExistsFlag);
		
		return btnDefault;
	}
	/// <summary>
	/// Creates the top-left panel: positioned at setGUI3DPosition(0, 1), then shifted right and
	/// down by half its size so its top left corner sits at that point. The collider is disabled,
	/// so it takes no taps; other panels and texts are placed relative to it.
	/// </summary>
	public GameObject createExplainBG(int[] idxs, MainFarmBase parentFarm) {
		AppGameData gd = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 guiPos = new Vector3(0f, 0f, -3f);
		GameObject btnDefault;
		Rect[] btn0UVs = new Rect[1];
		
		btn0UVs = new Rect[1];
		btn0UVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, idxs);
		btnDefault = GUI3DTextureBase.Instantiate( 0, guiPos, btn0UVs, parentFarm.textureImagePaths[idxs[0]], parentFarm.baseMaterial, gd.m_ScaleGUI, Dlg, GUIDefine.GUIAnchor.MiddleCenter, false );
		btnDefault.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, 1f, btnDefault.transform.position.z));
		btnDefault.transform.Translate(btnDefault.transform.localScale.x/2, -btnDefault.transform.localScale.y/2, 0);
		btnDefault.transform.parent = parentFarm.GUIBtn.transform;
		btnDefault.layer = 10;
		
		(btnDefault.GetComponent<MeshCollider>() as MeshCollider).enabled = false;
		
		return btnDefault;
	}
	/// <summary>
	/// Creates a text whose origin starts at bObj's lower left corner and moves by tPosX of bObj's
	/// width and tPosY of its height; e.g. 0.5 and 0.55 on a 4 by 1 panel move it 2 right and 0.55
	/// up. Only the position comes from bObj: the text is parented to GUIBtn, not to bObj.
	/// </summary>
	public GameObject createExplainObj(GameObject bObj, string target, int fontSize, float tPosX, float tPosY, TextAnchor anc, TextAlignment algn, MainFarmBase parentFarm) {
		AppGameData gd = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GameObject obj;
		//target
		string message = target;
		obj = GUI3DTextBase.Instantiate ( 0, message, new Vector3(0f, 0f, 0f), anc, algn, fontSize, Color.black, Dlg, null );
		
		obj.transform.position = bObj.transform.position;
		obj.transform.Translate(-bObj.transform.localScale.x/2, -bObj.transform.localScale.y/2, -0.0001f);
		
		float p1 = ( bObj.transform.localScale.x ) * tPosX;
		float p2 = ( bObj.transform.localScale.y ) * tPosY;
		obj.transform.Translate ( new Vector3(p1, p2, 0f) );
		
		obj.layer = 10;
		obj.transform.parent = parentFarm.GUIBtn.transform;
		
		return obj;
	}
	
	/// <summary>
	/// Places the panel right beside bObj: its center moves by half of bObj's width plus half its
	/// own, so the edges touch, with both centers at the same height and no z step.
	/// </summary>
	public GameObject createItemEffBG(GameObject bObj, int[] idxs, MainFarmBase parentFarm) {
		AppGameData gd = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Rect[] btn0UVs = new Rect[1];
		Vector3 guiPos = new Vector3(0f, 0f, -3f);
		GameObject btnDefault;
		btn0UVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, idxs);
		btnDefault = GUI3DTextureBase.Instantiate( 0, guiPos, btn0UVs, parentFarm.textureImagePaths[idxs[0]], parentFarm.baseMaterial, gd.m_ScaleGUI, Dlg, GUIDefine.GUIAnchor.MiddleCenter, false );
		btnDefault.transform.position = bObj.transform.position;
		float pA = (bObj.transform.localScale.x/2) + btnDefault.transform.localScale.x/2;
		float pB = 0;
		btnDefault.transform.Translate(pA, pB, 0);
		btnDefault.transform.parent = parentFarm.GUIBtn.transform;
		btnDefault.layer = 10;
		
		(btnDefault.GetComponent<MeshCollider>() as MeshCollider).enabled = false;
		
		return btnDefault;
	}
	
	/// <summary>
	/// Places the panel below bObj with left edges aligned: x moves by half its own width minus
	/// half of bObj's, and y moves down by half of each height, so its top edge meets bObj's bottom
	/// edge.
	/// </summary>
	public GameObject createFieldLevelBG(GameObject bObj, int[] idxs, MainFarmBase parentFarm) {
		AppGameData gd = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> Dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Rect[] btn0UVs = new Rect[1];
		Vector3 guiPos = new Vector3(0f, 0f, -3f);
		GameObject btnDefault;
		btn0UVs = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs, idxs);
		btnDefault = GUI3DTextureBase.Instantiate( 0, guiPos, btn0UVs, parentFarm.textureImagePaths[idxs[0]], parentFarm.baseMaterial, gd.m_ScaleGUI, Dlg, GUIDefine.GUIAnchor.MiddleCenter, false );
		btnDefault.transform.position = bObj.transform.position;
		float pA = -(bObj.transform.localScale.x/2) + btnDefault.transform.localScale.x/2;
		float pB = -(bObj.transform.localScale.y/2) - btnDefault.transform.localScale.y/2;
		btnDefault.transform.Translate(pA, pB, 0);
		btnDefault.transform.parent = parentFarm.GUIBtn.transform;
		btnDefault.layer = 10;
		
		(btnDefault.GetComponent<MeshCollider>() as MeshCollider).enabled = false;
		
		return btnDefault;
	}
	/// <summary>
	/// Shows parentFarm.troutLevelGauge with the level and experience values of the user field
	/// matching fieldId, and places it directly under bObj with left edges aligned. When no entry
	/// matches, a new UserField supplies the values.
	/// </summary>
	public void createTroutGauge(GameObject bObj,  int fieldId, MainFarmBase parentFarm) {
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		
		//userFieldIdにマッチさせる
		UserField userFieldInfo = new UserField();
		foreach(var data in ud.m_field) {
			if(fieldId != data.fieldId) {
				continue;
			}
			userFieldInfo = data;
			break;
		}
		
		
		// Activated and given its values before getScale is read, so the placement uses whatever
		// size the gauge reports after setInfo.
		parentFarm.troutLevelGauge.setActive(true);
		//経験値ゲージセット
		parentFarm.troutLevelGauge.setInfo( userFieldInfo.level, userFieldInfo.nowExp, userFieldInfo.baseExp, userFieldInfo.nextExp );
		
		//座標＋ゲージサイズを生成後にした方が良い
		Vector3 mySize = parentFarm.troutLevelGauge.getScale();
		
		//この場合childとして生成しているのでactiveが見えていたりする。
		parentFarm.troutLevelGauge.gameObject.transform.position= bObj.transform.position;
		float p1 = -bObj.transform.localScale.x/2 + mySize.x/2;
		float p2 = -bObj.transform.localScale.y/2 - mySize.y/2;
		parentFarm.troutLevelGauge.gameObject.transform.Translate(p1, p2, 0f);
	}
	
	/// <summary>
	/// Re-enables every existing btn0 to btn4, then greys out and disables the one numbered id; an
	/// id outside 0 to 4 leaves all enabled. Null fields are skipped, so it works after a menu that
	/// filled only some of them.
	/// </summary>
	public void selectBtnIsActive( int id ) {
		if(btn0 != null) {
			btnIsActive(btn0, true);
		}
		if(btn1 != null) {
			btnIsActive(btn1, true);
		}
		if(btn2 != null) {
			btnIsActive(btn2, true);
		}
		if(btn3 != null) {
			btnIsActive(btn3, true);
		}
		if(btn4 != null) {
			btnIsActive(btn4, true);
		}
		
		switch(id) {
		case 0:
			if(btn0 != null) {
				btnIsActive(btn0, false);
			}
			break;
		case 1:
			if(btn1 != null) {
				btnIsActive(btn1, false);
			}
			break;
		case 2:
			if(btn2 != null) {
				btnIsActive(btn2, false);
			}
			break;
		case 3:
			if(btn3 != null) {
				btnIsActive(btn3, false);
			}
			break;
		case 4:
			if(btn4 != null) {
				btnIsActive(btn4, false);
			}
			break;
		}
	}
	
	/// <summary>
	/// Inactive shows texture state 1 and disables the MeshCollider, so the button looks pressed
	/// and takes no hits; active restores state 0 and the collider. The object needs both
	/// components.
	/// </summary>
	public void btnIsActive( GameObject obj, bool isActive) {
		if(isActive) {
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			( obj.GetComponent<MeshCollider>() as MeshCollider ).enabled = true;
		} else {
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			( obj.GetComponent<MeshCollider>() as MeshCollider ).enabled = false;
		}
	}
	
	//GUIコールバック
	public void OnDown(GUI3DTextureBase gui) {
		// Pressed look while held; OnUp and OnExit restore state 0, so dragging off the button
		// also resets it.
		gui.ChangeTexture (1);
	}
	
	public void OnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture (0);
	}
	
	public void OnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture (0);
	}
	
	/// <summary>
	/// Turns farm touch off while a mode button is held so the press does not reach the farm;
	/// OnObjUp and OnObjExit turn it back on.
	/// </summary>
	public void OnObjDown(GUI3DTextureBase gui) {
		parentFarm.SetTouchEnable( false );
		gui.ChangeTexture(1);
	}
	
	public void OnObjUp(GUI3DTextureBase gui) {
		parentFarm.SetTouchEnable( true );
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("onUp");
	}
	public void OnObjExit(GUI3DTextureBase gui) {
		parentFarm.SetTouchEnable( true );
		gui.ChangeTexture(0);
	}
	/// <summary>
	/// Switches to setup mode: sets objectActionKind and action number 20, redraws the mode
	/// buttons, shows the setup hint, then resets the selection. selectBtnObjectInfoInit runs last
	/// and ends by disabling farm touch, so the SetTouchEnable(true) at the top does not stay in
	/// effect.
	/// </summary>
	public void OnSetupBtn(GUI3DTextureBase gui) {
		parentFarm.SetTouchEnable( true );
		gui.ChangeTexture(0);

		parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Setup;


		parentFarm.SetIsAction( MainFarmBase.FarmObjClass.OBJECT );

		parentFarm.SetActionNo( 20 );
		setSelectObjectActionBtn( parentFarm );
		string txt = string.Empty;
		parentFarm.infoBar.ChangeExplain ( infoExplainObjectSetupBase + txt );
		
		selectBtnObjectInfoInit();
	}
	/// <summary>
	/// Move mode with action number 10 and the select-an-object hint, in the same sequence as
	/// OnSetupBtn.
	/// </summary>
	public void OnMoveBtn(GUI3DTextureBase gui) {
		parentFarm.SetTouchEnable( true );
		gui.ChangeTexture(0);
			

		parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Move;


		parentFarm.SetIsAction( MainFarmBase.FarmObjClass.OBJECT );
			
		parentFarm.SetActionNo( 10 );
		setSelectObjectActionBtn( parentFarm );
		string txt = string.Empty;
		parentFarm.infoBar.ChangeExplain ( infoExplainObjectMoveSelect + txt );
		
		selectBtnObjectInfoInit();
		CommonFunc.Instance().debugLog("onUpas");
	}
	/// <summary>
	/// Remove mode with action number 15, in the same sequence as OnSetupBtn.
	/// </summary>
	public void OnRemoveBtn(GUI3DTextureBase gui) {

		parentFarm.SetTouchEnable( true );
		gui.ChangeTexture(0);
		
		parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Remove;
		
		parentFarm.SetIsAction( MainFarmBase.FarmObjClass.OBJECT );
		
		parentFarm.SetActionNo( 15 );
		setSelectObjectActionBtn( parentFarm );
		string txt = string.Empty;
		parentFarm.infoBar.ChangeExplain ( infoExplainObjectRemoveBase + txt );
		
		selectBtnObjectInfoInit();
	}
	/// <summary>
	/// Reverse mode with action number 25, in the same sequence as OnSetupBtn.
	/// </summary>
	public void OnReverseBtn(GUI3DTextureBase gui) {
		parentFarm.SetTouchEnable( true );
		gui.ChangeTexture(0);
		
		parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Reverse;
		
		parentFarm.SetIsAction( MainFarmBase.FarmObjClass.OBJECT );
		
		parentFarm.SetActionNo( 25 );
		setSelectObjectActionBtn( parentFarm ); 
		
		string txt = string.Empty;
		parentFarm.infoBar.ChangeExplain ( infoExplainObjectReverseBase + txt );
		
		selectBtnObjectInfoInit();
	}
	
	//MainFarmの変数をまとめて初期化
	public void selectBtnObjectInfoInit() {
		// Sets the base and temporary object field id and number, and the selected action object
		// id, to -1; hides the cursor; clears the object grid; and clears the error grid only when
		// errorFieldId is not -1. It then sets the scene to ObjInit and disables farm touch. It
		// reads the parentFarm field, so Init must have run.
		parentFarm.baseObjFieldId = -1;
		parentFarm.baseObjFieldNo = -1;
		
		parentFarm.tempObjFieldId = -1;
		parentFarm.tempObjFieldNo = -1;
		
		parentFarm.SetSelectActionObjectId( -1 );
		
		
		parentFarm.cursor.SetActive( false );
		parentFarm.clearObjectGrid();
		if( parentFarm.errorFieldId != -1 ) {
			CommonFunc.Instance().setObjectErrorGridView( parentFarm.errorFieldId, false, parentFarm );
		}
		
		parentFarm.scene = MainFarmBase.Scene.ObjInit;
		
		parentFarm.SetTouchEnable( false );
	}
	//以下から汎用Instantiate用処理
	public static FarmActionView Instantiate( MainFarmBase parent ) {
		
		//Create New Object
		GameObject go = new GameObject("FarmActionView");
		
		//Set FarmActionView Component
		go.AddComponent<FarmActionView>();
		
		//Initialize
		go.GetComponent<FarmActionView>().Init( parent );
		
		// AddComponent alone would leave parentFarm null; this path runs Init first, so the
		// callbacks and setBtnRectTexture have a farm to work on.
		return go.GetComponent<FarmActionView>();
		
	}
	
	
	/// <summary>
	/// Only stores the farm; the menu methods still take the farm as a parameter.
	/// </summary>
	private void Init( MainFarmBase parent ) {
		parentFarm = parent;
	}
	
	// Use this for initialization
	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update () 
	{
	}
}
