/*
 * Runs the friend screen: Start builds every panel and popup, hands most of them this component,
 * and prepares shared filter lists and a hidden full-screen curtain. On the first frame, Update
 * reads the current friend kind from the shared game data, opens the matching panel, and then
 * waits. ResetKindScene reopens that same panel when returning from another page. The remaining
 * helpers turn server times into display text and decide whether an event-status marker is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// フレンド画面
/// </summary>
public class FriendBase : MonoBehaviour {

	/// <summary>
	/// シーン
	/// </summary>
	public enum Scene
	{
		/// <summary>
		/// 更新用
		/// </summary>
		Update,
		/// <summary>
		/// WAIT
		/// </summary>
		Wait
	}
	/// <summary>
	/// Start sets this to Update. Update dispatches once and then sets it to Wait, after which
	/// Update does nothing until something sets it back to Update.
	/// </summary>
	public FriendBase.Scene scene;

	/// <summary>
	/// フレンド一覧
	/// </summary>
	public FriendList friendList;
	/// <summary>
	/// フレンド検索
	/// </summary>
	public FriendSearch friendSearch;
	/// <summary>
	/// フレンド申請返答
	/// </summary>
	public FriendApplyReply friendApplyReply;
	/// <summary>
	/// プレゼント
	/// </summary>
	public FriendPresent friendPresent;
	/// <summary>
	/// プロポーズ一覧
	/// </summary>
	public FriendProposeList friendProposeList;
	/// <summary>
	/// フレンド申請
	/// </summary>
	public FriendApply friendApply;
	/// <summary>
	/// フレンド一覧ポップアップ
	/// </summary>
	public FriendListPopup friendListPopup;
	/// <summary>
	/// フレンド検索項目
	/// </summary>
	public FriendSearchEntry friendSearchEntry;
	/// <summary>
	/// フレンド分類
	/// </summary>
	public FriendSort friendSort;
	/// <summary>
	/// フレンド申請回答
	/// </summary>
	public FriendApplyConfirm friendApplyConfirm;
	/// <summary>
	/// フレンド申請依頼
	/// </summary>
	public FriendApplyRequest friendApplyRequest;
	/// <summary>
	/// フレンドプレゼント
	/// </summary>
	public FriendPresentConfirm friendPresentConfirm;
	/// <summary>
	/// プロポーズ招待
	/// </summary>
	public ProposeInvite proposeInvite;
	/// <summary>
	/// プロポーズ招待回答
	/// </summary>
	public ProposeInviteConfirm proposeInviteConfirm;
	/// <summary>
	/// プロポーズ申請
	/// </summary>
	public ProposeRequest proposeRequest;
	/// <summary>
	/// フレンド番号追加
	/// </summary>
	public FriendNumAddPopup friendNumAddPopup;
	/// <summary>
	/// 離婚申請
	/// </summary>
	public DivorceApply divorceApply;
	/// <summary>
	/// 離婚依頼回答
	/// </summary>
	public DivorceApplyConfirm divorceApplyConfirm;
	/// <summary>
	/// 離婚招待依頼
	/// </summary>
	public DivorceInviteRequest divorceInviteRequest;
	/// <summary>
	/// 相方離婚成立
	/// </summary>
	public DivorceEnacted divorceEnacted;
	/// <summary>
	/// 離婚時結婚指輪紛失
	/// </summary>
	public DivorceNeglect divorceNeglect;
	/// <summary>
	/// 婚約指輪成立演出
	/// </summary>
	public EngageShow engageShow;
	/// <summary>
	/// プロポーズ成立演出
	/// </summary>
	public ProposeShow proposeShow;
	/// <summary>
	/// プロポーズ結果
	/// </summary>
	public ProposeResult proposeResult;
	/// <summary>
	/// 確認ポップアップ
	/// </summary>
	public CheckFriendPopup checkPopup;
	/// <summary>
	/// カーテン
	/// </summary>
	public GameObject CurtainDefault3D;

	/// <summary>
	/// 画像や文字のレイヤー
	/// </summary>
	public GameObject GUI { get; private set; }

	// データ反映ポップアップ
	public EventStatusEffectPop eventStatusEffectPop { get; private set; }
	// ショートメニュー
	public ShortMenuMain shortMenu { get; private set; }

	/// <summary>
	/// 縮小表示名
	/// </summary>
	public Vector3 vecName = new Vector3(0.102f, 0.804f, -0.0001f);
	/// <summary>
	/// ほのぼの農園レベル
	/// </summary>
	public Vector3 vecFarmLevel = new Vector3(0.8934f, 0.8154f, -0.0001f);
	/// <summary>
	/// 夫婦レベル
	/// </summary>
	public Vector3 vecMarriageLevel = new Vector3(0.709f, 0.8154f, -0.0001f);
	/// <summary>
	/// 仲良し度
	/// </summary>
	public Vector3 vecFriendShip = new Vector3(0.79f, 0.51f, -0.0001f);
	/// <summary>
	/// 申請依頼時間
	/// </summary>
	public Vector3 vecRequestTime = new Vector3(0.4676f, 0.2296f, -0.0001f);
	/// <summary>
	/// 情報取得時間
	/// </summary>
	public Vector3 vecTime = new Vector3(0.79f, 0.2192f, -0.0001f);
	/// <summary>
	/// フレンド背景
	/// </summary>
	public Vector3 vecFaceBG = new Vector3(0.1536f, 0.365f, -0.00008f);
	/// <summary>
	/// フレンドアバター
	/// </summary>
	public Vector3 vecFace = new Vector3(0.1536f, 0.365f, -0.00004f);
	/// <summary>
	/// 婚約指輪有無（相方）
	/// </summary>
	public Vector3 vecCoupleMark = new Vector3(0.0567f, 0.6031f, -0.00012f);
	/// <summary>
	/// 婚約指輪有無（自分）
	/// </summary>
	public Vector3 vecMyMark = new Vector3(0.0567f, 0.8112f, -0.0001f);
	/// <summary>
	/// プロポーズチケット枠
	/// </summary>
	public Vector3 vecProposeFrame = new Vector3(0.1969f, 0.1021f, -0.00012f);
	/// <summary>
	/// プロポーズチケット枚数
	/// </summary>
	public Vector3 vecProposeNum = new Vector3(0.2269f, 0.0981f, -0.0002f);
	/// <summary>
	/// A+相方有無
	/// </summary>
	public Vector3 vecDivorceMark = new Vector3(0.9f, 0.5454f, -0.0001f);
	/// <summary>
	/// 申請依頼者表示
	/// </summary>
	public Vector3 vecRequestResult = new Vector3(0.79f, 0.2302f, -0.00012f);

	/// <summary>
	/// 結婚している時用広場エフェクト
	/// </summary>
	public FarmPopUp farmPopup;

	/// <summary>
	/// 結婚してる時用広場エフェクト配置ポップアップ
	/// </summary>
	public List<FarmPopUpData> popUpList;

	/// <summary>
	/// 結婚レベルアップ
	/// </summary>
	public MarriageLevelUpPop marriageLevelUpPop;

	/// <summary>
	/// 助言祝福
	/// </summary>
	public FriendBless friendBless;

	/// <summary>
	/// 助言連呼
	/// </summary>
	public FriendAdvicePopup friendAdvicePopup;

	// Use this for initialization
	void Start ()
	{
		// Set first, so the first Update call opens the panel for the current friend kind.
		scene = Scene.Update;

		AppGameData appGameData = AppFunc.Instance().getGameData();

		CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);

		SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
		
		// Four false flags are appended to the sort category list in the shared game data, one
		// flag per category slot.
		for (int i=0; i<4; i++) {
			appGameData.m_friendSortCateAKind.Add(false);
		}
		// The search category A list gets the same four false flags.
		for (int i=0; i<4; i++) {
			appGameData.m_friendSearchCateAKind.Add(false);
		}
		// Search category B holds five text slots instead of flags, each starting empty.
		for (int i=0; i<5; i++) {
			appGameData.m_friendSearchCateBKind.Add(string.Empty);
		}

		// GUI is created before any panel is built, so it already exists when the panels that take
		// this component are instantiated.
		GUI = new GameObject("GUI");

		//フレンド一覧（一覧画面）
		friendList = FriendList.Instantiate(this);
		//フレンド検索（検索画面）
		friendSearch = FriendSearch.Instantiate(this);
		//フレンド申請返答（申請依頼画面）
		friendApplyReply = FriendApplyReply.Instantiate(this);
		//プレゼント画面
		friendPresent = FriendPresent.Instantiate(this);
		//プロポーズ申請（申請画面
		friendProposeList = FriendProposeList.Instantiate(this);

		// フレンド申請
		friendApply = FriendApply.Instantiate(this);
		// フレンド一覧ポップアップ
		friendListPopup = FriendListPopup.Instantiate(this);
		// フレンド検索項目
		friendSearchEntry = FriendSearchEntry.Instantiate(this);
		// フレンド分類
		friendSort = FriendSort.Instantiate(this);
		// フレンド申請回答
		friendApplyConfirm = FriendApplyConfirm.Instantiate(this);
		// フレンド申請依頼
		friendApplyRequest = FriendApplyRequest.Instantiate(this);
		// フレンドプレゼント
		friendPresentConfirm = FriendPresentConfirm.Instantiate(this);
		// プロポーズ招待
		proposeInvite = ProposeInvite.Instantiate(this);
		// プロポーズ招待回答
		proposeInviteConfirm = ProposeInviteConfirm.Instantiate(this);
		// プロポーズ申請
		proposeRequest = ProposeRequest.Instantiate(this);
		// フレンドネーム追加
		friendNumAddPopup = FriendNumAddPopup.Instantiate(this);
		// 離婚申請
		divorceApply = DivorceApply.Instantiate(this);
		// 離婚依頼回答
		divorceApplyConfirm = DivorceApplyConfirm.Instantiate();
		// 離婚招待依頼
		divorceInviteRequest = DivorceInviteRequest.Instantiate();
		// 相方離婚成立
		divorceEnacted = DivorceEnacted.Instantiate();
		// 離婚時結婚指輪紛失
		divorceNeglect = DivorceNeglect.Instantiate();
		// プロポーズ参加演出
		proposeShow = ProposeShow.Instantiate(this);
		// プロポーズ結果
		proposeResult = ProposeResult.Instantiate(this);
		// 婚約指輪成立演出
		engageShow = EngageShow.Instantiate();
		// データ反映ポップアップ
		eventStatusEffectPop = EventStatusEffectPop.Instantiate(this);
		// ショートメニュー
		shortMenu = ShortMenuMain.Instantiate();
		// The short menu is the only object here that is switched on as soon as it is built. The
		// other panels stay as built until Update or later calls activate them.
		shortMenu.setActive(true);
		// 確認ポップアップ
		checkPopup = CheckFriendPopup.Instantiate(this);

		// The curtain is a 3D object loaded from the Resources folder, so the prefab and texture
		// paths must exist there at runtime.
		CurtainDefault3D = (GameObject)Instantiate (Resources.Load ("Prefab/3DObj"));
		CurtainDefault3D.name = "CurtainDefault3D";
		CurtainDefault3D.renderer.material.shader = Shader.Find ("Custom/DiffuseZ");
		CurtainDefault3D.renderer.material.mainTexture = Instantiate(Resources.Load("Image/black_alpha")) as Texture;
		// Only z is changed, to -2.0, which keeps the prefab's x and y.
		CurtainDefault3D.transform.position = new Vector3 (CurtainDefault3D.transform.position.x, CurtainDefault3D.transform.position.y, -2.0f);
		// Scaled to the size that CommonFunc gives for a screen curtain, so it covers the view.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.transform.parent = transform;
		// Black with alpha 0, so it is fully transparent until a caller changes the colour.
		CurtainDefault3D.renderer.material.color = new Color(0.0f,0.0f,0.0f,0.0f);
		// Hidden after setup. Callers activate it when they need it.
		CurtainDefault3D.SetActive(false); 

		//結婚してる時用広場エフェクト
		farmPopup = FarmPopUp.Instantiate();

		//結婚してる時用広場エフェクト配置ポップアップ
		popUpList = new List<FarmPopUpData>();

		//結婚レベルアップ
		marriageLevelUpPop = MarriageLevelUpPop.Instantiate();

		//助言祝福
		friendBless = FriendBless.Instantiate(this);

		//助言連呼
		friendAdvicePopup = FriendAdvicePopup.Instantiate(this);

		// ロード画面削除
		CommonFunc.Instance ().destroyLoadingView ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only the Update state does work. In Wait, each frame is a no-op.
		switch (scene) {
		case Scene.Update:

			AppGameData appGameData = AppFunc.Instance().getGameData();

			// Each list-type kind activates its panel and starts that panel at its Circle state
			// (SetCircle for Present). A kind with no case opens nothing, but the scene still
			// moves to Wait below.
			switch (appGameData.m_friendKind) {
			case FriendKind.FriendList://フレンド一覧（一覧画面）
				friendList.setActive(true);
				friendList.scene = FriendList.Scene.Circle;
				break;
			case FriendKind.Search://フレンド検索（検索画面）
				friendSearch.setActive(true);
				friendSearch.scene = FriendSearch.Scene.Circle;
				break;
			case FriendKind.ApplyConfirm://フレンド申請返答（申請依頼画面）
				friendApplyReply.setActive(true);
				friendApplyReply.scene = FriendApplyReply.Scene.Circle;
				break;
			case FriendKind.Present://プレゼント画面
				friendPresent.setActive(true);
				friendPresent.scene = FriendPresent.Scene.SetCircle;
				break;
			case FriendKind.ProposeList://プロポーズ一覧（申請画面）
				friendProposeList.setActive(true);
				friendProposeList.scene = FriendProposeList.Scene.Circle;
				break;
			case FriendKind.ProposeShow://プロポーズ成立画面
				CommonFunc.Instance().debugLog("show");
				AppUserData appData = AppFunc.Instance().getUserData();
				// The first avatar set is the player's own worn avatar and sex. The second call
				// below sets the partner.
				proposeShow.setAvatar(appData.m_wearAvatar, appData.m_user.sex);
				SexEnum propSex = SexEnum.Man;
				// An id of -1 marks the user status as absent, so the partner's sex comes from the
				// member status instead. The Man default is overwritten in both branches.
				if(appGameData.m_propUserStatus.id != -1)
				{
					propSex = appGameData.m_propUserStatus.sex;
				}
				else
				{
					propSex = appGameData.m_propMemberStatus.sex;
				}
				CommonFunc.Instance().debugLog("uid:" + appData.m_user.id + "usex:" + appData.m_user.sex);
				CommonFunc.Instance().debugLog("id:" + appGameData.m_propUserStatus.id + "sex:" + appGameData.m_propUserStatus.sex);
				proposeShow.setAvatar(appGameData.m_propUserAvatar, propSex);
				proposeShow.setActive(true);
				break;
			}
			// Reached for every friend kind, so the dispatch never repeats on later frames.
			scene = Scene.Wait;
			break;
		}
	}

	public void OnDestroy()
	{
		// Destroys the curtain created in Start when this component is destroyed.
		Destroy(CurtainDefault3D);
	}

	/// <summary>
	/// ページ戻りで呼ばれる
	/// カーテンのようなオブジェクトは最近の破棄
	/// 出現させてフェードさせるものなどは出す
	/// </summary>
	public void ResetKindScene()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// Mirrors the first dispatch in Update, but deactivates each panel before reactivating it.
		// ProposeShow has no case here, so nothing is reopened for that kind.
		switch (appGameData.m_friendKind) {
		case FriendKind.FriendList:
			friendList.setActive(false);
			friendList.setActive(true);
			friendList.scene = FriendList.Scene.Circle;
			break;
		case FriendKind.Search:
			friendSearch.setActive(false);
			friendSearch.setActive(true);
			friendSearch.scene = FriendSearch.Scene.Circle;
			break;
		case FriendKind.ApplyConfirm:
			friendApplyReply.setActive(false);
			friendApplyReply.setActive(true);
			friendApplyReply.scene = FriendApplyReply.Scene.Circle;
			break;
		case FriendKind.Present:
			friendPresent.setActive(false);
			friendPresent.setActive(true);
			friendPresent.scene = FriendPresent.Scene.SetCircle;
			break;
		case FriendKind.ProposeList:
			// Returning to the propose list also resets the propose kind to Request before the
			// panel reopens.
			appGameData.setFriendPropKind(FriendPropKind.Request);
			friendProposeList.setActive(false);
			friendProposeList.setActive(true);
			friendProposeList.scene = FriendProposeList.Scene.Circle;
			break;
		}
	}

	/// <summary>
	/// フレンドのログイン時間
	/// </summary>
	/// <returns>時間表示用文字列</returns>
	/// <param name="last_login_dttm">Last_login_dttm.</param>
	public string GetLastLoginTime(string last_login_dttm)
	{
		string text = string.Empty;

		// DateTime.Parse throws a FormatException if the login string is not a recognisable date.
		DateTime dttm = DateTime.Parse(last_login_dttm);
		DateTime cTime = CommonFunc.Instance().getServerRequestTime();
		TimeSpan diff = (cTime - dttm);

		// Only the largest unit is shown. For example, 3 days 5 hours gives "3日前", 2 hours 30
		// minutes gives "2時間前", and 45 minutes gives "45分前".
		if(int.Parse(diff.Days.ToString()) < 1)
		{
			if(int.Parse(diff.Hours.ToString()) < 1)
			{
				text = diff.Minutes.ToString() + "分前";
			}
			else
			{
				text = diff.Hours.ToString() + "時間前";
			}
		}
		else
		{
			text = diff.Days.ToString() + "日前";
		}

		return text;
	}

	/// <summary>
	/// 申請依頼時間
	/// </summary>
	/// <returns>時間表示用文字列</returns>
	/// <param name="limitTime">Limit time.</param>
	public string GetRequestTime(string limitTime)
	{
		string text = string.Empty;

		// An empty limit skips all parsing and shows zero time left.
		if(limitTime != string.Empty)
		{
			DateTime nowDateTime = CommonFunc.Instance().getServerRequestTime();
			// Both times are turned into Unix-style second counts, so the remaining time is a
			// plain subtraction.
			int nowTime = CommonFunc.Instance().getUnixTime(nowDateTime.Year,nowDateTime.Month,nowDateTime.Day,nowDateTime.Hour,nowDateTime.Minute,nowDateTime.Second);
			// The first six entries of the split array are passed as year, month, day, hour,
			// minute and second, in the same order as the call above.
			int[] timeNum = CommonFunc.Instance().splitDateTime(limitTime,false);
			int limitResultTime = CommonFunc.Instance().getUnixTime(timeNum[0],timeNum[1],timeNum[2],timeNum[3],timeNum[4],timeNum[5]);
			// A limit equal to now still takes this branch and yields "00時間00分".
			if(nowTime <= limitResultTime)
			{
				int checkTime = limitResultTime - nowTime;
				// Whole hours remaining, truncated. For 5400 seconds this gives 1, shown as "01".
				// The "d2" format pads to at least two digits, so 100 or more hours prints in
				// full.
				int checkHour = (int)(checkTime / 3600.0f);
				text += checkHour.ToString("d2") + "時間";
				// The whole hours are removed, leaving seconds under an hour. For 5400 seconds,
				// 1800 remain, which divide down to 30 minutes, so the text is "01時間30分".
				checkTime = checkTime - checkHour * 3600;
				checkTime = (int)(checkTime / 60);
				text += checkTime.ToString("d2") + "分";
			}
			else
			{
				// An expired limit shows the same zero text as a missing one.
				text += "00時間00分";
			}
		}
		else
		{
			text += "00時間00分";
		}

		return text;
	}

	/// <summary>
	/// 引数で渡されたゲームオブジェクトにイベントステータスがかかっていたら表示を出す
	/// </summary>
	public void setEventStastus(GameObject gObj)
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		// Becomes true on the first condition that holds, and each later check is guarded by !ret.
		// Once one condition matches, the later expiry strings are never parsed.
		bool ret = false;

		DateTime nowTime = CommonFunc.Instance().getServerRequestTime();
		int harvestUpRate 			= appUserData.m_MYharvestUpRate;
		int eventHarvestUpRate 		= appUserData.m_MYeventHarvestUpRate;
		string eventHarvestUpExpiry 	= appUserData.m_MYeventHarvestUpExpiry;
		int eventCostDownRate 		= appUserData.m_MYeventCostDownRate;
		string eventCostDownExpiry 	= appUserData.m_MYeventCostDownExpiry;
		string divorceBonusExpiry		= appUserData.m_MYdivorceBonusExpiry;

		foreach(EventInfo eventInfo in appGameData.m_eventInfo)
		{
			// Events of the ObjectHarvest and ObjectFAH kinds never turn the marker on here, even
			// if they are running.
			if(eventInfo.kind == EventKind.ObjectHarvest || eventInfo.kind == EventKind.ObjectFAH)
			{
				continue;
			}

			DateTime stDttm = CommonFunc.Instance().setDateTime(eventInfo.stDttm, false);
			DateTime edDttm = CommonFunc.Instance().setDateTime(eventInfo.edDttm, false);
			
			// The window includes its start and excludes its end. For an event from 10:00 to
			// 12:00, 10:00 counts as running and 12:00 does not.
			if(stDttm <= nowTime && nowTime < edDttm)
			{
				ret = true;
				break;
			}
		}

		// Any positive standing harvest rate shows the marker, with no expiry check.
		if(!ret && harvestUpRate > 0)
		{
			ret = true;
		}

		if(!ret)
		{
			DateTime stDttm = CommonFunc.Instance().setDateTime(eventHarvestUpExpiry, false);
			// The event harvest bonus counts only while its rate is positive and now is before its
			// expiry.
			if(eventHarvestUpRate > 0 && nowTime < stDttm)
			{
				ret = true;
			}
		}

		if(!ret)
		{
			DateTime stDttm = CommonFunc.Instance().setDateTime(eventCostDownExpiry, false);
			// The cost-down bonus follows the same rule: a positive rate and an expiry still in
			// the future.
			if(eventCostDownRate > 0 && nowTime < stDttm)
			{
				ret = true;
			}
		}

		if(!ret)
		{
			DateTime stDttm = CommonFunc.Instance().setDateTime(divorceBonusExpiry, false);
			// The divorce bonus has no rate, so only its expiry time decides.
			if(nowTime < stDttm)
			{
				ret = true;
			}
		}
		// The marker is shown when any condition held and hidden otherwise, so a marker left on
		// earlier is switched off again.
		gObj.SetActive(ret);
	}
}
