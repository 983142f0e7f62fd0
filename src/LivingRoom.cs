/*
 * Builds and runs the couple "living room" screen. setActive(true) calls InitView, which packs the
 * screen's images into one atlas and builds the background, the farm, chat and divorce buttons,
 * the two avatar icons and a name board under a fresh GUI object. While the component is active,
 * Update steps through Scene: it sends one "couple.chat" request, waits for the shared ApiRequest
 * flag, then hides the load mask. getRequestCoupleChat fills coupleUserList from the response and
 * then calls setAvatar and setInfo, which need the widgets built by InitView. setActive(false)
 * destroys the GUI tree and the atlas resources, so each reactivation rebuilds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class LivingRoom : MonoBehaviour
{
	/// <summary>
	/// Update advances through these states in declaration order. Update is the idle state, and
	/// nothing in this class moves the scene back from it.
	/// </summary>
	public enum Scene
	{
		CoupleInfo = 0,
		CoupleInfoWait,
		UpdateMsk,
		Update
	}

	public LivingBase		parentBase { get; private set; }

	public List<GameObject>	avatarBGs;
	public GameObject		parentAvatarBG;
	/// <summary>
	/// Given as a fraction of the screen size; Init turns it into screen units.
	/// </summary>
	public float 			avatarBGWidth = 0.183f;
	public float 			avatarBGHeight = 0.3645f;
	public Material			matAvatarBG;

	public GameObject		GUI { get; private set; }
	public GameObject		background { get; private set; }

	public GameObject		farmBtn { get; private set; }
	public GameObject		chatBtn { get; private set; }
	public GameObject		divorceApplyBtn { get; private set; }

	public GameObject		profileBoard { get; private set; }
	public GameObject		profileBoardName { get; private set; }

	public bool 			initCreateFlag = true;
	public bool				maskFlag = false;
	public Scene			scene = Scene.CoupleInfo;

	// ボタンに使用するイメージリスト
	public string[]			textureImagePaths;

	/// <summary>
	/// Holds the loaded source images only until they are packed into texMain; the entries are then
	/// set to null.
	/// </summary>
	public Texture2D[]		texBase;
	public Texture2D		texMain;
	/// <summary>
	/// Holds the atlas UV rect for each image, at the same index as textureImagePaths.
	/// </summary>
	public Rect[]			rectUVs;

	// 本体
	public Material 		baseMaterial;
	public Material			baseTextMaterial;

	public GameObject		avatarMan;
	public GameObject		avatarWmn;

	/// <summary>
	/// Holds "1970-01-01 00:00:00" when the response has no present_dttm.
	/// </summary>
	public string			presentDttm;
	public List<CoupleChatUserData>	coupleUserList;
	public List<CoupleChatLog>		coupleChatList;
	public bool				logMore = false;


	///初期化
	public static LivingRoom Instantiate( LivingBase parent )
	{
		// The object is parented under the LivingBase GUI so it lives and dies with that
		// hierarchy.
		GameObject go = new GameObject("LivingRoom");
		go.transform.parent = parent.GUI.transform;
		go.AddComponent<LivingRoom>();
		go.GetComponent<LivingRoom>().Init(parent);
		return go.GetComponent<LivingRoom>();
	}

	public void	Init( LivingBase parent )
	{
		// The scaling is done in place, so every call of Init multiplies the fractions again.
		// Example: 0.183 at a width of 1080 becomes 197.64.
		avatarBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		avatarBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		avatarBGs = new List<GameObject>();
		matAvatarBG = CommonFunc.Instance().createMaterial(1.0f);

		parentBase = parent;

		coupleUserList = new List<CoupleChatUserData>();
		coupleChatList = new List<CoupleChatLog>();

		// Unity skips Update on inactive objects, so the couple.chat request is not sent until
		// setActive(true).
		this.gameObject.SetActive(false);
	}

	///開放
	public void	OnDestroy()
	{
		// Releases the atlas and materials, then setActive(false) also destroys the GUI tree and
		// restores the short menu.
		Object.Destroy((Object)this.texMain);
		Object.Destroy((Object)this.baseMaterial);
		Object.Destroy((Object)this.baseTextMaterial);

		this.setActive(false);
	}

	///起動状態設定
	public void	setActive( bool isActive )
	{
		this.gameObject.SetActive(isActive);
		// Deactivation destroys the whole GUI tree. The next setActive(true) therefore builds
		// every widget again through InitView.
		if( isActive == false )
		{
			Object.Destroy((Object)this.texMain);
			Object.Destroy((Object)this.baseMaterial);
			Object.Destroy((Object)this.baseTextMaterial);
			Object.Destroy((Object)this.GUI);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			//表示初期化
			this.InitView();

			// Runs after InitView has dropped its references to the source textures, so those can
			// be unloaded and only the atlas remains.
			Resources.UnloadUnusedAssets();

			// Hides the screen indicator that the other screens' button handlers show before they
			// switch here.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}

	///初期表示
	public void InitView()
	{
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.LivingOwn;

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> textDelegate;
		textDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		// This one delegate object is passed to every texture widget. Its handlers are reassigned
		// between widgets, so each widget is built while it holds that widget's callbacks.
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDelegate;
		texDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();


		// GUIベース作成
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;


		// avatarBGオブジェクト
		parentAvatarBG = new GameObject("parentAvatarBG");
		parentAvatarBG.transform.parent = GUI.transform;

		// 初期化生成
		initCreateFlag = false;

		// ボタンオブジェクト作成
		// 画像格納場所
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_031",
			"Image/GUI/Button/button_137_0",
			"Image/GUI/Button/button_137_1",
			"Image/GUI/Button/button_114_0",
			"Image/GUI/Button/button_114_1",
			"Image/GUI/Parts/parts_143_0",
			"Image/null",
			"Image/GUI/Button/button_298_0",
			"Image/GUI/Button/button_298_1"
		};


		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths [i]);
		}
		texMain = new Texture2D (0, 0);
		// The textures are packed with 1 pixel padding into at most 4096 pixels, and the returned
		// rects keep the input order. Passing false keeps the atlas readable.
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);

		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		// Dropping the references lets the later UnloadUnusedAssets in setActive free the source
		// images.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect ();

		// リビングベース画像作成
		Rect[] rects = new Rect[1];
		// A new int[1] holds 0, so the background takes atlas entry 0 and the image path at index
		// 0.
		int[] nums = new int[1];
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nums);
		background = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, 10),
			rects,
			textureImagePaths[nums[0]],
			baseMaterial,
			gData.m_ScaleGUI,
			texDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		// Built-in layer 2 is Unity's Ignore Raycast layer, so the background gets no pointer
		// hits.
		background.layer = 2;
		background.transform.parent = GUI.transform;

		// materialコピペ
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial; 


		// Pressing shows texture 1, the pressed image; release or leaving shows texture 0 again.
		texDelegate.onDown = OnBtnDown;
		texDelegate.onUp = OnBtnUp;
		texDelegate.onExit = OnBtnExit;

		texDelegate.onUpAsButton = OnFarm;

		// Farmボタン作成
		rects = new Rect[2];
		nums = new int[] { 1, 2 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nums);
		farmBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, 0),
			rects,
			textureImagePaths[nums[0]],
			baseMaterial,
			gData.m_ScaleGUI,
			texDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		farmBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(
			new Vector3(1, 1, background.transform.position.z - 0.0001f));
		// Shifts the center-anchored button left and down by half its size, so its corner sits on
		// the computed point. Example: a 200×100 button moves by (-100, -50).
		farmBtn.transform.Translate(-farmBtn.transform.localScale.x / 2, -farmBtn.transform.localScale.y / 2, 0);
		farmBtn.transform.parent = GUI.transform;

		texDelegate.onUpAsButton = OnChat;

		// Chatボタン作成
		rects = new Rect[2];
		nums = new int[] { 3, 4 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nums);
		chatBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, 0),
			rects,
			textureImagePaths[nums[0]],
			baseMaterial,
			gData.m_ScaleGUI,
			texDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		chatBtn.transform.position = farmBtn.transform.position;
		// Puts the chat button's right edge against the farm button's left edge and aligns their
		// top edges. Example: farm 200×100 and chat 160×80 give an offset of (-180, 10).
		float tmp_x = -farmBtn.transform.localScale.x / 2 - chatBtn.transform.localScale.x / 2;
		float tmp_y = farmBtn.transform.localScale.y / 2 - chatBtn.transform.localScale.y / 2;
		chatBtn.transform.Translate(tmp_x, tmp_y, 0);
		chatBtn.transform.parent = GUI.transform;

		texDelegate.onUpAsButton = OnDivorce;

		// Divorceボタン作成
		rects = new Rect[2];
		nums = new int[] { 7, 8 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nums);
		divorceApplyBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, 0),
			rects,
			textureImagePaths[nums[0]],
			baseMaterial,
			gData.m_ScaleGUI,
			texDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		divorceApplyBtn.transform.position = chatBtn.transform.position;
		// Applies the same edge and top alignment, one step further left of the chat button.
		tmp_x = -chatBtn.transform.localScale.x / 2 - divorceApplyBtn.transform.localScale.x / 2;
		tmp_y = chatBtn.transform.localScale.y / 2 - divorceApplyBtn.transform.localScale.y / 2;
		divorceApplyBtn.transform.Translate(tmp_x, tmp_y, 0);
		divorceApplyBtn.transform.parent = GUI.transform;



		// Clears the handlers so that widgets created after this point get no button callbacks.
		texDelegate.onDown = null;
		texDelegate.onUp = null;
		texDelegate.onExit = null;
		texDelegate.onUpAsButton = null;


		AppTextureData tData = AppFunc.Instance ().getTextureData ();
		// avatar背景
		CommonFunc.Instance().setOnePlanePopWindow(
			tData.scrollPath["parts_014"],
			tData.scrollTexture["parts_014"],
			avatarBGWidth, avatarBGHeight,
			0,
			avatarBGs,
			parentAvatarBG,
			gData.m_ScaleGUI,
			matAvatarBG,
			FilterMode.Point,
			false,
			texDelegate);

		parentAvatarBG.transform.position = background.transform.position;
		// Moves the avatar background group to the bottom edge of the background, slightly in
		// front of it.
		parentAvatarBG.transform.Translate(0, -background.transform.localScale.y / 2, -0.0001f);

		avatarBGs[0].transform.localScale = new Vector3 (
			avatarBGs[0].transform.localScale.x * 2.5f,
			avatarBGs[0].transform.localScale.y * 2.5f,
			avatarBGs[0].transform.localScale.z);
		// After the 2.5× enlargement, dividing by 2.5 moves the group up by the plane's original
		// height. Example: a height of 100 becomes 250, and the group moves up 100.
		parentAvatarBG.transform.Translate(0, avatarBGs[0].transform.localScale.y / 2.5f, 0);

		parentAvatarBG.SetActive (false);


		// avatar男アイコン作成
		rects = new Rect[1];
		nums = new int[] { 6 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nums);
		avatarMan = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, 0),
			rects,
			textureImagePaths[nums[0]],
			baseMaterial,
			gData.m_ScaleGUI,
			texDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		// Matches the enlarged backdrop and sits in its left half; the woman icon uses the right
		// half. Both stay hidden until setAvatar.
		avatarMan.transform.localScale = avatarBGs [0].transform.localScale;
		avatarMan.transform.position = parentAvatarBG.transform.position;
		avatarMan.transform.Translate(-avatarBGs[0].transform.localScale.x / 2, 0, -0.0001f);
		avatarMan.layer = 2;
		avatarMan.transform.parent = GUI.transform;
		avatarMan.SetActive (false);

		// avatar女アイコン作成
		rects = new Rect[1];
		nums = new int[] { 6 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nums);
		avatarWmn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, 0),
			rects,
			textureImagePaths[nums[0]],
			baseMaterial,
			gData.m_ScaleGUI,
			texDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		avatarWmn.transform.localScale = avatarBGs [0].transform.localScale;
		avatarWmn.transform.position = parentAvatarBG.transform.position;
		avatarWmn.transform.Translate(avatarBGs[0].transform.localScale.x / 2, 0, -0.0001f);
		avatarWmn.layer = 2;
		avatarWmn.transform.parent = GUI.transform;
		avatarWmn.SetActive (false);


		// プロフィールボード作成
		rects = new Rect[1];
		nums = new int[] { 5 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nums);
		profileBoard = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, 0),
			rects,
			textureImagePaths[nums[0]],
			baseMaterial,
			gData.m_ScaleGUI,
			texDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		profileBoard.transform.localScale = new Vector3 (
			profileBoard.transform.localScale.x * 1.2f,
			profileBoard.transform.localScale.y * 1.2f,
			profileBoard.transform.localScale.z);
		profileBoard.transform.position = CommonFunc.Instance ().setGUI3DPosition (
			new Vector3 (0, 1, background.transform.position.z-0.0001f));
		// Shifts right and down by half the board's size, so it hangs from the opposite corner to
		// the farm button.
		profileBoard.transform.Translate (profileBoard.transform.localScale.x / 2, -profileBoard.transform.localScale.y / 2, -0.0001f);
		profileBoard.transform.parent = GUI.transform;
		profileBoard.layer = 2;

		// 名前
		string textNaviInfo;
		// Stays empty until setInfo writes the couple's names.
		textNaviInfo = string.Empty;
		profileBoardName = GUI3DTextBase.Instantiate(
			0,
			textNaviInfo,
			new Vector3(0, 0, 0),
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			42,
			Color.black,
			textDelegate,
			baseTextMaterial);
		profileBoardName.transform.position = profileBoard.transform.position;
		profileBoardName.transform.Translate(0, 0, -0.0001f);
		profileBoardName.layer = 2;
		profileBoardName.transform.parent = GUI.transform;

	}


	public void setInfo()
	{
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();

		string ret = string.Empty;
		// Index 0 and index 1 are read directly, so the list must hold at least two users. The
		// viewer's own name comes first; otherwise the woman's name comes first.
		if (uData.m_user.id == coupleUserList [0].userId) {
			ret = coupleUserList [0].name + "と\n";
			ret += coupleUserList [1].name + "のリビング";
		}
		else if (uData.m_user.id == coupleUserList [1].userId) {
			ret = coupleUserList [1].name + "と\n";
			ret += coupleUserList [0].name + "のリビング";
		}
		else{
			// Example: if neither user is the viewer and list[1] is the woman, the text is
			// list[1].name, then list[0].name.
			if (coupleUserList [0].sex == SexEnum.Woman) {
				ret = coupleUserList [0].name + "と\n";
				ret += coupleUserList [1].name + "のリビング";
			} else {
				ret = coupleUserList [1].name + "と\n";
				ret += coupleUserList [0].name + "のリビング";
			}
		}
		profileBoardName.GetComponent<GUI3DTextBase> ().ChangeText (ret);
	}

	public void setAvatar()
	{
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();

		// There is one icon per sex, so with two users of the same sex the later one decides that
		// icon. Any sex other than Man uses the woman icon.
		foreach (CoupleChatUserData coupleUser in coupleUserList) {
			System.DateTime stayDttm = CommonFunc.Instance ().setDateTime (coupleUser.stayDttm);
			// A user counts as present if stayDttm lies within the last 300 seconds. Example: at
			// 12:00:00 the cutoff is 11:55:00, so a stay time of 11:56 shows the icon.
			System.DateTime nowTime = System.DateTime.Now.AddSeconds (-300);
			if (stayDttm >= nowTime) {
				if (coupleUser.sex == SexEnum.Man) {
					avatarMan.SetActive (true);
					avatarMan.GetComponent<GUI3DTextureBase> ().setDlUserAvatarTexture (coupleUser.userId, coupleUser.avatar.hash, TextureSizeKind.M);
				} else {
					avatarWmn.SetActive (true);
					avatarWmn.GetComponent<GUI3DTextureBase> ().setDlUserAvatarTexture (coupleUser.userId, coupleUser.avatar.hash, TextureSizeKind.M);
				}
			} else {
				if (coupleUser.sex == SexEnum.Man) {
					avatarMan.SetActive (false);
				} else {
					avatarWmn.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// farmボタン
	/// </summary>
	/// <param name="gui">Gui.</param>
	private void OnFarm( GUI3DTextureBase gui )
	{
		//SEの追加
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// Resets to the normal image because the scene change happens before any release callback.
		gui.ChangeTexture(0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		// Marks the farm to open as the couple farm before MainFarm loads.
		gData.setSelectFarmType (FarmType.Couple);

		CommonFunc.Instance ().changeScene ("MainFarm", true, true);
	}

	/// <summary>
	/// Chatボタン
	/// </summary>
	/// <param name="gui">Gui.</param>
	private void OnChat( GUI3DTextureBase gui )
	{
		//SEの追加
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();

		// Tears down this screen's GUI first and only then activates the chat view and sets it to
		// the chat log state.
		this.setActive (false);
		parentBase.livingChat.setActive (true);
		parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
	}

	/// <summary>
	/// Divorceボタン
	/// </summary>
	/// <param name="gui">Gui.</param>
	private void OnDivorce( GUI3DTextureBase gui )
	{
		//SEの追加
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDelegate;
		// A fresh delegate keeps the divorce dialog's NO button apart from this screen's shared
		// button delegate.
		texDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		parentBase.divorceApply.setActive (true);
		parentBase.divorceApply.setInfo ();

		texDelegate.onDown = parentBase.divorceApply.OnBtnDown;
		texDelegate.onExit = parentBase.divorceApply.OnBtnExit;
		texDelegate.onUp = parentBase.divorceApply.OnBtnUp;

		// NOボタン付加情報
		texDelegate.onUpAsButton = delegate( GUI3DTextureBase g )
		{
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			parentBase.divorceApply.Hide();
			parentBase.shortMenu.shortMenuActive(true, false);
		};
		parentBase.divorceApply.ChangeNoBtnFunc(texDelegate);
		parentBase.divorceApply.Rise();
	}

	/// <summary>
	/// ボタンProcess.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnBtnDown( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(1);
	}
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}

	private void Update()
	{
		switch( scene )
		{
		case Scene.CoupleInfo:
			{
				AppGameData gData = AppFunc.Instance ().getGameData ();
				AppUserData uData = AppFunc.Instance ().getUserData ();

				Hashtable ht = new Hashtable ();
				// The request is sent with no parameters. The result arrives through
				// getRequestCoupleChat.
				SingletonMonoBehaviour<ApiRequest>.Instance.Request ("couple.chat", ht, getRequestCoupleChat);
				this.scene = Scene.CoupleInfoWait;
			}
			break;
		case Scene.CoupleInfoWait:
			if( SingletonMonoBehaviour<ApiRequest>.Instance.server_request == true )
			{
				CommonFunc.Instance().debugLog("scene CoupleInfoWait");
				// Clearing the shared flag makes the next request wait for its own completion.
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				this.scene = Scene.UpdateMsk;
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			this.scene = Scene.Update;
			break;
		case Scene.Update:
			break;
		}
	}

	public void getRequestCoupleChat(ApiRequest.Result result)
	{
		CommonFunc.Instance ().debugLog ("RequestCoupleChat");

		// Returns at once when serverRequestState rejects the result, so none of the branches
		// below run.
		if (false == SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState (result))
		{
			return;
		}
		AppManager.GetAppManager ().loadAndServerObjActive (false);

		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			CommonFunc.Instance ().debugLog ("RequestCoupleChat ok");

			AppGameData gData = AppFunc.Instance ().getGameData ();
			AppUserData uData = AppFunc.Instance ().getUserData ();
			IDictionary dicVal = (IDictionary)MiniJSON.Json.Deserialize (result.text);

			presentDttm = "1970-01-01 00:00:00";
			if (dicVal.Contains ("present_dttm") && dicVal ["present_dttm"] != null) {
				presentDttm = dicVal ["present_dttm"].ToString ();
			}

			// Clearing before the refill means a repeated response replaces the users and never
			// adds to them.
			coupleUserList.Clear();
			if (dicVal.Contains("users") && dicVal["users"] != null) {
				IList  userList = (IList)dicVal ["users"];
				gData.setCoupleChatUserData (ref coupleUserList, userList);
			}

			// setInfo must run after the list is filled, since it indexes two users.
			this.setAvatar ();
			this.setInfo ();

		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1){
			AppGameData gData = AppFunc.Instance ().getGameData ();
			AppUserData uData = AppFunc.Instance ().getUserData ();

			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDelegate;
			texDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string textError = string.Empty;
			textError = "カップルではありません";
			AppManager.GetAppManager().errorWnd.ChangeExplain(textError);
			texDelegate.onUpAsButton = delegate( GUI3DTextureBase g )
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setSelectUserId(uData.m_user.id);                      // 選択unituseridを更新
				gData.setSelectFarmType(FarmType.Own);

				CommonFunc.Instance().changeScene("MainFarm", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(texDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);

		}
		else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDelegate;
			texDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string textError = "カップルチャットエラーが発生しました";
			// The default text covers any code not listed here.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ){
			case 3:
				textError = "対象のログが見つかりません";
				break;
			case 4:
				textError = "すでに削除されています";
				break;
			case 5:
				textError = "違うカップルです";
				break;
			case 6:
				textError = "自分のログです";
				break;
			case 7:
				textError = "すでにグッドしています";
				break;
			// For code 2 the detail comes from the response's text_error field. int.Parse expects
			// a number, and an unlisted value keeps the default text.
			case 2:
				IDictionary dicVal = (IDictionary)MiniJSON.Json.Deserialize (result.text);
				switch( int.Parse(dicVal["text_error"].ToString()) ){
				case 1:
					textError = "入力されていません";
					break;
				case 2:
					textError = "入力文字数がオーバーしています";
					break;
				case 3:
					textError = "NGワードが含まれてます";
					break;
				}
				break;
			default:
				textError = "カップルチャットエラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(textError);
			texDelegate.onUpAsButton = delegate( GUI3DTextureBase g )
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				// For these errors the OK button goes to MainFarm without changing the selected
				// farm type.
				CommonFunc.Instance().changeScene("MainFarm", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(texDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
