/*
 * Drives the user entry scene: it holds the values gathered by the entry screens and creates each
 * screen component under one GUI root. Start resets all entry values and builds the screens.
 * Update then steps once per frame through showing the intro, requesting the initial avatars from
 * the server, waiting for the reply and clearing the load mask, and then stays in Wait.
 * getRequestInitAvatar fills the man and woman avatar and equipment lists from the reply, or shows
 * an error window that leads back to the title scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class UserEntryBase : MonoBehaviour {
	/// <summary>
	/// 何かのコメントのデフォルトのコメント内容
	/// </summary>
	public const string commentDefault = "";

	/// <summary>
	/// Current step of Update; Wait has no case, so the machine stops there.
	/// </summary>
	public Scene scene;
	
	public UserEntryIntro userEntryIntro{get;private set;}
	public UserEntryInputName userEntryInputName{get;private set;}
	public UserEntryInputNameConfirm userEntryInputNameConfirm;
	public UserEntrySexSelect userEntrySexSelect;
	public UserEntryClothes userEntryClothes{get;private set;}
	public UserEntryWishType userEntryWishType{get;private set;}
	public UserEntryAutoApproval userEntryAutoApproval{get;private set;}
	public UserEntryBirthday userEntryBirthday{get;private set;}
	public UserEntryConfirm userEntryConfirm{get;private set;}
	//引き継ぎ実行
	public UserEntryTakeOver userEntryTakeOver{get;private set;}
	//引き継ぎ成功
	public TakeOverSuccess takeOverSuccess{get;private set;}
	
	public UserEntryAgreement userEntryAgreement{get;private set;}
	//エンドロール
	public UserEntryEndIntro userEntryEndIntro{get;private set;}
	
	//名前を入れなおしたか
	public bool onceAgainInputNameFlag;

	public GameObject GUI{get;private set;}//3Dで使っているやつ[解像度対応を自動で行うところ]
	
	public string userName;
	public SexEnum userSex;
	
	//選んだ服
	public UserWearAvatar userWear;
	//デートの希望
	public WishTypeEnum userWishType;
	//true→デートオートアップ
	public bool dateAutoAppFlag;
	//true-プロポーズオートアップ
	public bool proposeAutoAppFlag;
	//誕生日
	public DateTime birthDay;
	//true→西暦表示
	public bool westernCalendarFlag;
	//true→同意した
	public bool agreementConsentFlag;
	
	public List<UserHaveAvatar> uHAvaManList;
	public List<UserHaveAvatar> uHAvaWomList;
	public UserWearAvatar userWearMan;
	public UserWearAvatar userWearWom;

	private static GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton ur;

	public enum Scene {
		Init,
		InitAvatar,
		InitAvatarWait,
		UpdateMsk,
		Update,
		Wait,
	}
	
	/// <summary>
	/// GUI is created before any screen's Instantiate, because screens such as
	/// UserEntryAutoApproval parent themselves to GUI.transform.
	/// </summary>
	private void Start () {
		AppGameData gd = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);
		SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
		
		
		userName = string.Empty;
		userSex = SexEnum.Man;
		onceAgainInputNameFlag = false;
		dateAutoAppFlag = false;
		proposeAutoAppFlag = false;
		// The birthday defaults to the current local date and time.
		birthDay = DateTime.Now;
		westernCalendarFlag = true;
		agreementConsentFlag = false;


		scene = Scene.Init;
		
		uHAvaManList = new List<UserHaveAvatar>();
		uHAvaWomList = new List<UserHaveAvatar>();
		
		// The equipment lists start empty so getRequestInitAvatar can append to them.
		userWearMan = new UserWearAvatar();
		userWearMan.itemIds = new List<int>();
		userWearMan.seriesIds = new List<int>();
		userWearWom = new UserWearAvatar();
		userWearWom.itemIds = new List<int>();
		userWearWom.seriesIds = new List<int>();
		
		GUI = new GameObject("GUI");

		
//仮データ
		userWear = new UserWearAvatar();
		// userWear gets seven fixed item ids, separate from userWearMan and userWearWom, which are
		// filled from the server reply.
		userWear.itemIds = new List<int>();
		userWear.itemIds.Add(0);
		userWear.itemIds.Add(4);
		userWear.itemIds.Add(8);
		userWear.itemIds.Add(10);
		userWear.itemIds.Add(12);
		userWear.itemIds.Add(16);
		userWear.itemIds.Add(20);
		
		
		userEntryIntro = UserEntryIntro.Instantiate(this);
		userEntryInputName=UserEntryInputName.Instantiate(this);
		userEntryInputNameConfirm = UserEntryInputNameConfirm.Instantiate(this);
		userEntrySexSelect = UserEntrySexSelect.Instantiate(this);
		userEntryClothes = UserEntryClothes.Instantiate(this);
		userEntryConfirm = UserEntryConfirm.Instantiate(this);
		userEntryWishType=UserEntryWishType.Instantiate(this);
		userEntryBirthday=UserEntryBirthday.Instantiate(this);
		userEntryAutoApproval=UserEntryAutoApproval.Instantiate(this);
		
		userEntryEndIntro = UserEntryEndIntro.Instantiate(this);
		
		userEntryTakeOver = UserEntryTakeOver.Instantiate(this);
		takeOverSuccess = TakeOverSuccess.Instantiate(this);
		
		userEntryAgreement = UserEntryAgreement.Instantiate(this);
		
		CommonFunc.Instance().destroyLoadingView();
	}

	/// <summary>
	/// One transition per frame: Init shows the intro, InitAvatar sends the request, InitAvatarWait
	/// polls ApiRequest.Instance.server_request and clears it, UpdateMsk hides the load mask, and
	/// Update moves to Wait.
	/// </summary>
	private void Update () {
		switch(scene){
		case Scene.Init:
			userEntryIntro.setActive(true);
			scene = Scene.InitAvatar;
			break;
		case Scene.InitAvatar:
			getServerInitAvatar();
			scene = Scene.InitAvatarWait;
			break;
		case Scene.InitAvatarWait:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene InitAvatarWait");
				ApiRequest.Instance.setServerRequest(false);
				scene = Scene.UpdateMsk;
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			
			scene = Scene.Wait;
			break;
		}
	}
	
	/// <summary>
	/// サーバーから初期状態のアバターを取得する
	/// </summary>
	private void getServerInitAvatar(){
		Hashtable param = new Hashtable();
		
		// The reply is handled by getRequestInitAvatar.
		ApiRequest.Instance.Request("get_initial_avatar", param, getRequestInitAvatar, false);
	}

	
	/// <summary>
	/// 初期アバター取得サーバーレスポンス
	/// </summary>
	/// <param name="result">Result.</param>
	public void getRequestInitAvatar(ApiRequest.Result result){
		CommonFunc.Instance().debugLog("RequestInitAvatar");
		
		// Stops here when serverRequestState returns false, leaving the lists unchanged.
		if(!ApiRequest.Instance.serverRequestState(result)){
			return;
		}
		
		if(ApiRequest.Instance.server_res_code == 0){
			
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestInitAvatar ok");
			// The reply holds "items" and "equip", each a list of lists: inner list 0 goes to the
			// man side and any later one to the woman side. For items [[1,2],[5]], the man list
			// gets avatars 1 and 2 and the woman list gets avatar 5, each with count 1.
			IDictionary _IDictionary = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			IList _IList = (IList)_IDictionary["items"];
			for ( int i = 0; i < _IList.Count; i++) {
				IList ilItems = (IList)_IList[i];
				foreach (object item in ilItems) {
					UserHaveAvatar uHA = new UserHaveAvatar();
					// Each value goes through ToString and int.Parse, which throws on a value that
					// is not an integer string.
					uHA.setAvatarId(int.Parse(item.ToString()));
					uHA.setNum(1);
					if(i==0){
						uHAvaManList.Add(uHA);
					}else{
						uHAvaWomList.Add(uHA);
					}
				}
			}

			// Equip ids are appended to the itemIds of userWearMan or userWearWom by the same
			// index rule.
			_IList = (IList)_IDictionary["equip"];
			for ( int i = 0; i < _IList.Count; i++) {
				IList ilEquip = (IList)_IList[i];
				foreach (object rqequip in ilEquip) {
					CommonFunc.Instance().debugLog(rqequip);
					if(i==0){
						userWearMan.itemIds.Add(int.Parse(rqequip.ToString()));
					}else{
						userWearWom.itemIds.Add(int.Parse(rqequip.ToString()));
					}
				}
			}
			
			AppManager.GetAppManager().loadMaskActive(false);

		}else{
			//アバターを取得できなかったら・・・のエラーウィンドウ
			
			ApiRequest.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string exp = string.Empty;
			
			exp="初期状態エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(exp);
			
			// The yes button hides the window and changes to the Title scene.
			yesEvent.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, true);
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(yesEvent);
			
			AppManager.GetAppManager().errorWnd.Rise(5);
			
		}
	}
}
