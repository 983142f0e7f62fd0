/*
 * Runs the tutorial scene. Start creates every tutorial screen and helper popup, and Update, on
 * its first pass in Scene.Update, starts the first startable tutorial listed in the game data's
 * m_tutoKinds and then stays in Scene.Wait. When a tutorial ends, gerServerTutoEnd reports
 * tutoKind to the server with quest.report. getRequestTutoEnd then rebuilds m_tutoKinds from the
 * response's task list and switches to MainFarm; if the server reports an error, the error
 * window's button also leads there. GetRequestTime is a shared helper that formats the time left
 * until a deadline as hours and minutes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TutorialBase : MonoBehaviour {

	//---------------
	//	Prop[s] 
	//---------------
	public GameObject	GUI { get; private set; }	// 全GUIインスタンス親

    // 各チュートリアルInstance群
    public TutorialFriendEntry  tutorialFriendEntry { get; private set; }   // 1.姫宣言チュートリアル
    public TutorialPresent      tutorialPresent     { get; private set; }   // 2.PRESENT宣言チュートリアル
    public TutorialPropose      tutorialPropose     { get; private set; }   // 3.プロポーズ合図チュートリアル
    public TutoPresent          tutoPresent         { get; private set; }   // 4.プレゼント選択
    public TutoPresentConfirm   tutoPresentConfirm  { get; private set; }   // 5.プレゼント結果
    public TutoProposeApply     tutoProposeApply    { get; private set; }   // 6.プロポーズ結果
    public EngageShow           engageShow          { get; private set; }   // 婚約演出
    public TutoFriendList       tutoFriendList      { get; private set; }   // 7.姫宣言　一覧
    public TutoFriendSearch     tutoFriendSearch    { get; private set; }   // 8.姫宣言　検索
    public TutoFriendSearchEntry    tutoFriendSearchEntry   { get; private set; }     // 9.姫宣言　検索結果
    public TutoFriendListPopup      tutoFriendListPopup     { get; private set; }     //10.姫宣言　一覧結果ポップアップ
    public TutoFriendApply          tutoFriendApply         { get; private set; }     //11.姫宣言　申請結果
    public TutoFriendApplyReply     tutoFriendApplyReply    { get; private set; }     //12.姫宣言　一覧　受信タブ
    public TutoFriendApplyRequest   tutoFriendApplyRequest  { get; private set; }     // 姫宣言　一覧　送信タブ
	public TutorialWriteComment		tutorialWriteComment	{get;private set;}
    public TutoBBS              tutoBBS             { get; private set; }   //13.婚姻届　コメント

    public TutoFriendPresent        tutoFriendPresent   { get; private set; } // 7. プレゼント一覧
    public TutoFriendPresentConfirm tutoFriendPresentConfirm { get; private set; } // 8. プレゼント結果

    public TutoFriendProposeList    tutoFriendProposeList   { get; private set; } // 9.プロポーズ一覧

    public TutoProposeRequest       tutoProposeRequest      { get; private set; } // 10. プロポーズ一覧

    public TutoCommonPopup          tutoPopup               { get; private set; }     // ポップアップ

    public TutoSkipPop tutoSkipPop { get; private set; }              // スキップポップ

    public ShortMenuMain shortMenu { get; private set; }            // ショートメニュー

	// 待機シーン
	public enum Scene
	{
		Update,
        Wait,
	};
	/// <summary>
	/// The tutorial selection runs only while this is Update. Start sets it to Update, and the
	/// selection sets it to Wait.
	/// </summary>
	public Scene scene;

    // チュートリアル種類
    public TutorialKind tutoKind;

    // 表示座標
    public Vector3 vecName           = new Vector3(0.102f, 0.804f, -0.0001f);
    public Vector3 vecFarmLevel      = new Vector3(0.8934f, 0.8154f, -0.0001f);
    public Vector3 vecMarriageLevel  = new Vector3(0.709f, 0.8154f, -0.0001f);
    public Vector3 vecFriendShip     = new Vector3(0.79f, 0.51f, -0.0001f);
    public Vector3 vecRequestTime    = new Vector3(0.4676f, 0.2296f, -0.0001f);
    public Vector3 vecTime           = new Vector3(0.79f, 0.2192f, -0.0001f);
    public Vector3 vecFaceBG         = new Vector3(0.1536f, 0.365f, -0.00008f);
    public Vector3 vecFace           = new Vector3(0.1536f, 0.365f, -0.00004f);
    public Vector3 vecCoupleMark     = new Vector3(0.0567f, 0.6031f, -0.00012f);
    public Vector3 vecMyMark         = new Vector3(0.0567f, 0.8112f, -0.0001f);
    public Vector3 vecProposeFrame   = new Vector3(0.1969f, 0.1021f, -0.00012f);
    public Vector3 vecProposeNum     = new Vector3(0.2269f, 0.0981f, -0.0002f);
    public Vector3 vecDivorceMark    = new Vector3(0.9f, 0.5454f, -0.0001f);
    public Vector3 vecRequestResult  = new Vector3(0.79f, 0.2302f, -0.00012f);

	
	// Use this for initialization
	void Start () {
        CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager().changeSceneFarmBGIsActive( Application.loadedLevelName );
		//---------------
		//	Prop[s] 初期化
		//---------------
		scene = Scene.Update;

        // チュートリアルなしで初期化
        tutoKind = TutorialKind.Tuto_None;

        // BGM
        SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);

		// create GUI
		GUI = new GameObject("GUI");
        
        // チュートリアルInstance格納
        tutorialFriendEntry = TutorialFriendEntry.Instantiate(this);
        // Tutorial screens are created with this object as their parent; TutoSkipPop, for example,
        // later reaches tutorialPresent and the other tutorials through it.
        tutorialPresent = TutorialPresent.Instantiate(this);
        tutorialPropose = TutorialPropose.Instantiate(this);
        tutoPresent = TutoPresent.Instantiate(this);
        tutoPresentConfirm = TutoPresentConfirm.Instantiate(this);
        tutoProposeApply = TutoProposeApply.Instantiate(this);
        // Unlike the tutorial screens, EngageShow and ShortMenuMain are created without this
        // object as an argument.
        engageShow = EngageShow.Instantiate();
        tutoFriendList = TutoFriendList.Instantiate(this);
        tutoFriendSearch = TutoFriendSearch.Instantiate(this);
        tutoFriendSearchEntry = TutoFriendSearchEntry.Instantiate(this);
        tutoFriendListPopup = TutoFriendListPopup.Instantiate(this);
        tutoFriendApply = TutoFriendApply.Instantiate(this);
        tutoFriendApplyReply = TutoFriendApplyReply.Instantiate(this);
        tutoFriendApplyRequest = TutoFriendApplyRequest.Instantiate(this);
		tutorialWriteComment = TutorialWriteComment.Instantiate(this);
        tutoBBS = TutoBBS.Instantiate(this);

        tutoFriendPresent = TutoFriendPresent.Instantiate(this);
        tutoFriendPresentConfirm = TutoFriendPresentConfirm.Instantiate(this);


        tutoFriendProposeList = TutoFriendProposeList.Instantiate(this);

        tutoProposeRequest = TutoProposeRequest.Instantiate(this);

        // ポップアップ
        tutoPopup = TutoCommonPopup.Instantiate(this);
        //スキップポップアップ
        tutoSkipPop = TutoSkipPop.Instantiate(this);
        shortMenu = ShortMenuMain.Instantiate();
        shortMenu.setActive(true);
        shortMenu.shortMenuActive(false, false);
        
        // Removes the loading view only after every screen exists.
        CommonFunc.Instance().destroyLoadingView();
    }

	// Update is called once per frame
    void Update() {
        // シーン共通　処理部
        switch (scene) {
            case Scene.Update:
                
                // Only the first startable kind in the list begins; later entries are ignored.
                bool startFlag = false;
                // Tuto_None, which getRequestTutoEnd always puts first, falls to default and is
                // skipped.
                foreach( TutorialKind type in AppFunc.Instance().getGameData().m_tutoKinds)
                {
                    switch( type )
                    {
                        // 姫宣言
                        case TutorialKind.Tuto_Friend_Entry:
                            // Each case records tutoKind for gerServerTutoEnd to report, activates
                            // that tutorial and sets it to its first scene.
                            startFlag = true;
                            tutoKind = TutorialKind.Tuto_Friend_Entry;
                            tutorialFriendEntry.setActive(true);
                            tutorialFriendEntry.scene = TutorialFriendEntry.Scene.Scene_000;
                            break;

                        // bbsコメント
                        case TutorialKind.Tuto_BBS_Comment:
                            startFlag = true;
                            tutoKind = TutorialKind.Tuto_BBS_Comment;
                            tutorialWriteComment.setActive(true);
                            tutorialWriteComment.scene = TutorialWriteComment.Scene.Scene_000;
                            break;

                        // プレゼント
                        case TutorialKind.Tuto_Present:
                            startFlag = true;
                            tutoKind = TutorialKind.Tuto_Present;
                            tutorialPresent.setActive(true);
                            tutorialPresent.scene = TutorialPresent.Scene.Scene_000;
                            break;
                        case TutorialKind.Tuto_Propose:
                            startFlag = true;
                            tutoKind = TutorialKind.Tuto_Propose;
                            tutorialPropose.setActive(true);
                            tutorialPropose.scene = TutorialPropose.Scene.Scene_000;
                            break;
                        default:
                            break;
                    }
                    // Leaves the foreach, not only the switch, once a tutorial has started.
                    if (startFlag)
                        break;
                }
                    
	
                // Reached whether or not a tutorial started, so the list is scanned only once; if
                // no kind in it is startable, nothing begins.
                scene = Scene.Wait;
                break;
            case Scene.Wait:
                break;
        }
    }

	// チュートリアル完了通知
	public void gerServerTutoEnd()
	{
		//------------------
		//	Global変数
		//------------------
		AppGameData		gameData = AppFunc.Instance().getGameData();
		AppUserData		UserData = AppFunc.Instance().getUserData();

        // The enum value is sent as the id; it is still Tuto_None's value if Update started no
        // tutorial.
        int tutoNum = (int)tutoKind;
        CommonFunc.Instance().debugLog(tutoNum);

		
		//---------------
		//	パラメータ
		//---------------
		Hashtable ht = new Hashtable();
        ht.Add("id", tutoNum.ToString());
		// The response is handled later by getRequestTutoEnd, not inside this call.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("quest.report", ht, getRequestTutoEnd, false);
	}
	
	// サーバー通知受信（戻り値）
	public void getRequestTutoEnd(ApiRequest.Result result)
	{
		//------------------
		//	Global変数
		//------------------
		AppGameData		gameData = AppFunc.Instance().getGameData();
		AppUserData		UserData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("RequestTutoEnd");

		// When serverRequestState rejects the result, this method does nothing further.
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) == false ){
			return;
		}
		
		// A response code of 0 takes the success path; any other code shows the error window.
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			// レスポンスデータを取得
			IDictionary parameters	= (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			// The list is rebuilt from scratch with Tuto_None first, followed by the server's
			// tasks.
			gameData.m_tutoKinds.Clear();
			gameData.m_tutoKinds.Add(TutorialKind.Tuto_None);
			if (parameters.Contains("task") && parameters["task"] != null) {
				int i = 0;
				IList array = (IList)parameters["task"];
				foreach (var value in array)
				{
					// Each task is parsed as an integer from its string form, and int.Parse throws
					// if it is not one. Only the four kinds that Update can start are kept, in
					// server order and including duplicates.
					switch( (TutorialKind)(int.Parse(value.ToString())) )
					{
						case TutorialKind.Tuto_Friend_Entry:
						case TutorialKind.Tuto_BBS_Comment:
						case TutorialKind.Tuto_Present:
						case TutorialKind.Tuto_Propose:
							gameData.m_tutoKinds.Add( (TutorialKind)(int.Parse(value.ToString())));
							break;
						default:
							break;
					}
				}																				
			}

			// Points the selection at the player's own farm before the scene change.
			gameData.setSelectUserId(UserData.m_user.id);
			gameData.setSelectFarmType(FarmType.Own);
			
			// マイ畑へ
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}else{
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> ndelete;
            ndelete = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string str = "チュートリアル終了エラー";
            AppManager.GetAppManager().errorWnd.ChangeExplain(str);

            // Closing the error window also goes to MainFarm, without updating m_tutoKinds.
            ndelete.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("MainFarm", true, true);
            };

            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( ndelete );
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
	}
	

	//=============================
	//
	//	共通化関数
	//
	//=============================

	// サーバーリクエスト時間取得
	public string GetRequestTime(string limitTime)
	{
		// Returns the time remaining until limitTime as two-digit hours and minutes. An empty
		// limit, or a deadline already past, gives 00時間00分.
		string	ret = string.Empty;
		if (limitTime != string.Empty)
		{
			// 時間、分計算
			DateTime t = CommonFunc.Instance().getServerRequestTime();
			// Both times are converted to Unix seconds, so their difference is in seconds.
			int timeUnix = CommonFunc.Instance().getUnixTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
			// Six parts of the split limit are read as year, month, day, hour, minute and second.
			int[] dateArr = CommonFunc.Instance().splitDateTime(limitTime, false);
			int timeUnixL = CommonFunc.Instance().getUnixTime(dateArr[0], dateArr[1], dateArr[2], dateArr[3], dateArr[4], dateArr[5]);
			// Equal times count as not past, and the arithmetic still yields 00時間00分.
			if (timeUnix <= timeUnixL) {
				int passage = timeUnixL - timeUnix;
				// Example: 12340 seconds left gives 3 hours after truncation, then (12340 - 10800)
				// / 60 = 25 minutes, so 03時間25分; the leftover seconds are dropped.
				int time = (int)(passage / 3600f);
				// d2 pads to at least two digits, so 100 or more hours print three digits.
				ret += time.ToString("d2") + "時間";
				int minute = passage - (time * 3600);
				minute /= 60;
				ret += minute.ToString("d2") + "分";
			} else {
				ret += "00時間00分";
			}
		}else{
			ret += "00時間00分";
		}
		
		return ret;
	}
}
