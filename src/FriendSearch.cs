/*
 * Runs the friend search screen: it builds a list of matching users, sends the search to the
 * server, lays out the results as a scrollable two-column grid and hands taps on a row to a popup.
 * Init prepares empty lists and leaves the object inactive. setActive(true) calls InitView, which
 * packs every texture into one atlas and creates the fixed widgets. Update drives a small state
 * machine: Circle turns the search conditions held in AppGameData plus the current page into a
 * "friend.search" request, and CircleWait waits for the reply. getRequestFriendSearch parses the
 * reply into userList, the page totals and friendStatus, then setList rebuilds the rows. After
 * that the Update state applies drag inertia and moves the scroll bar, while the paging buttons
 * change page and return the machine to Circle to fetch again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FriendSearch : MonoBehaviour {
	/// <summary>
	/// The scroll background planes are created under this object by setOnePlanePopWindow in
	/// InitView, and later the row grid and scroll marks are positioned from its position.
	/// </summary>
	public GameObject parentScrollBG;				// 背景親ゲームオブジェクト
	public List<GameObject> scrollBGs;				// 背景ゲームオブジェクト
	public Material matScrollBG;					// マテリアル
	/// <summary>
	/// Init multiplies this and scrollBGHeight in place by the screen rect size. Before Init they
	/// are fractions of the screen; after it they are in the same units as the GUI transforms, and
	/// every layout and scroll limit uses those scaled values.
	/// </summary>
	public float scrollBGWidth = 0.75182f;			// スクロールバーの幅
	public float scrollBGHeight = 0.66925f;			// スクロールバーの高さ

	public bool maskFlag;

	/// <summary>
	/// Steps of the Update state machine. Circle sends the request, CircleWait polls for the reply,
	/// SetList and UpdateMsk each advance after one frame, and Update handles inertia and the
	/// scroll bar until something sets Circle again.
	/// </summary>
	public enum Scene{
		Circle,
		CircleWait,
		SetList,
		UpdateMsk,
		Update,
	}
	/// <summary>
	/// The default is Circle, the first enum member, so once the object is active its first Update
	/// sends a search unless another state has been set.
	/// </summary>
	public Scene scene;
	public FriendBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }
	public GameObject listParent { get; private set; }
	public GameObject background { get; private set; }
	public GameObject backBtn{ get; private set; }
	public GameObject entryBtn{ get; private set; }
	public GameObject applyReplyBtn{ get; private set; }
	public GameObject nullText;
	public GameObject listBelt{ get; private set; }
	public GameObject listTitle{ get; private set; }
	public GameObject leftBtn{ get; private set; }
	public GameObject rightBtn{ get; private set; }
	public GameObject confirmIcon { get; private set; }
	public GameObject yellowFrame;
	/// <summary>
	/// Holds one row background per user, in userList order. The id given to each row equals its
	/// index, so the parallel lists below (listName, listLevel and so on) and userList are all read
	/// with the same index when a row is tapped.
	/// </summary>
	public List<GameObject> listBase{ get; private set; }
	public GameObject scrollBarList{ get; private set; }
	public GameObject scrollUpMarkList {get; private set;}
	public GameObject scrollDownMarkList {get; private set;}
	/// <summary>
	/// Tells a tap from a drag. OnListDrag and the inertia step set it, and OnListTapUser ignores
	/// the tap while it is true.
	/// </summary>
	public bool isDraged{ get; private set; }
	/// <summary>
	/// moveY is the scroll offset last written to listParent's local y. pastY and nowY are the
	/// pointer y values in pixels from the previous and current drag event.
	/// </summary>
	public float moveY{ get; private set; }
	public float pastY{ get; private set; }
	public float nowY{ get; private set; }
	/// <summary>
	/// World y of the top and bottom edges of the visible scroll area, set in setList; rows are
	/// clamped and the scroll marks switched against them.
	/// </summary>
	public float dragLmtTop{ get; private set; }
	public float dragLmtBottom{ get; private set; }

	public float initTouchPos;						// タップ時のタッチした座標
	public bool isInitTap;							// タップの最初の状態
	public float impact;							// タッチを離した時のドラッグ座標
	public bool isImpact;							// タッチを離した時の判定

	/// <summary>
	/// Set by setList to the grid's total height minus the viewport height, never below 0. This is
	/// the local y that listParent is snapped to when a drag or fling tries to go past the last
	/// row.
	/// </summary>
	public float scrollBtmTrans;					// スクロールバーの最大範囲

	/// <summary>
	/// The index order matters: in Update, flags 0 and 1 become "sex" with values 0 and 1, and
	/// flags 2 and 3 become "married" with values 0 and 1.
	/// </summary>
	public string[] searchCateANames = new string[]{
		"男性",
		"女性",
		"未婚",
		"既婚"};
	/// <summary>
	/// Index order matches the keys in Update: 0 "level", 1 "total_assets", 2 "klevel", 3
	/// "divorce", 4 "name".
	/// </summary>
	public string[] searchCateBNames = new string[]{
		"農園ﾚﾍﾞﾙ",
		"総資産",
		"婚活ﾚﾍﾞﾙ",
		"離婚回数",
		"名前検索"};
	public string searchCateCName = "ID検索";
	public GameObject pageNumText{ get; private set; }
	public GameObject pageNumFrame{ get; private set; }
	public GameObject searchResultText;
	public GameObject explainText{ get; private set; }
	public GameObject explainListText{ get; private set; }
	/// <summary>
	/// Rows fill the grid left to right: user i goes to column i % columnCnt and grid row i /
	/// columnCnt. The scroll limits divide the row count by this value and round up.
	/// </summary>
	public int columnCnt = 2;

	#region variable for new Initialize
	public string[] textureImagePaths;				// 作成条件用テクスチャ配列
	public Texture2D[] texBase;						// テクスチャ情報格納
	public Texture2D texMain = null;				// メインのテクスチャ
	public Rect[] rectUVs;							// テクスチャ配列情報
	public Material baseMaterial = null;			// マテリアル
	public Material baseTextMaterial = null;		// テキスト用マテリアルマテリアル
	public List<Texture2D> listTexMain;				// テクスチャリスト
	public List<Material> listBaseMaterial;			// マテリアルリスト
	#endregion variable for new Initialize

	#region variable for search list
	public List<GameObject> listName{ get; private set; }
	public List<GameObject> listLevel{ get; private set; }
	public List<GameObject> listKLevel{ get; private set; }
	public List<GameObject> listFace{ get; private set; }
	public List<GameObject> listFaceBG{ get; private set; }
	public List<GameObject> listMarriage{ get; private set; }
	public List<GameObject> listWishType{ get; private set; }
	public List<GameObject> listLastLogin { get; private set; }
	/// <summary>
	/// page is 0-based because it is sent as "p" unchanged; setList shows it plus one. The server
	/// reply can overwrite all three values.
	/// </summary>
	public int total_results{ get; private set; }
	public int total_pages{ get; private set; }
	public int page{ get; private set; }
	public CircleData circleData;
	public List<CircleUserData> circleUserData;
	public List<CircleMemberUsers> circleMemberUsers;
	public List<SimpleUserData> simpleUsers;
	public List<CircleSimpleCircle> simpleCircles;
	public List<SimpleUserData> userList;
	public List<SimpleUserData> tempUserList;
	public FriendStatus friendStatus;
	#endregion variable for search list
	#region initialize
	/// <summary>
	/// Creates a GameObject under the parent's GUI, adds this component and calls Init, which
	/// leaves the object inactive. Nothing appears until setActive(true) builds the view.
	/// </summary>
	public static FriendSearch Instantiate(FriendBase parent){
		GameObject instance = new GameObject("FriendSearch");
		instance.transform.parent = parent.GUI.transform;
		instance.AddComponent<FriendSearch>();
		instance.GetComponent<FriendSearch>().Init(parent);
		return instance.GetComponent<FriendSearch>();
	}

	/// <summary>
	/// Must run before setActive or InitView, because they use parentBase and the lists created
	/// here. The screen-size scaling below happens on each call.
	/// </summary>
	public void Init(FriendBase parent){
		parentBase = parent;

		scrollBGWidth = scrollBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight = scrollBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;

		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1f);
		// Replaced by the scroll bar's real start position in InitView; Update measures the bar's
		// movement from it.
		scrollBarInitPos = new Vector3();
		listBase = new List<GameObject>();
		circleMemberUsers = new List<CircleMemberUsers>();
		circleUserData = new List<CircleUserData>();
		simpleCircles = new List<CircleSimpleCircle>();
		simpleUsers = new List<SimpleUserData>();
		userList = new List<SimpleUserData>();
		listName = new List<GameObject>();
		listLevel = new List<GameObject>();
		listKLevel = new List<GameObject>();
		listFace = new List<GameObject>();
		listFaceBG = new List<GameObject>();
		listMarriage = new List<GameObject>();
		listWishType = new List<GameObject>();
		listLastLogin = new List<GameObject>();
		total_results = 0;
		total_pages = 0;
		// Replaced by the server's "status" object in getRequestFriendSearch; the confirm icon
		// logic reads it, including after a no-result reply.
		friendStatus = new FriendStatus();
		// Keeps Update from running, and so keeps a request from being sent, before the view
		// exists.
		gameObject.SetActive(false);
	}
	#endregion initialize

	/// <summary>
	/// Releases the atlas texture and materials, then runs the same teardown as deactivation, which
	/// also destroys the GUI tree and calls parentBase.shortMenu.
	/// </summary>
	public void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Deactivating destroys the atlas, materials and the whole GUI tree, and activating builds a
	/// new one through InitView. Each activation therefore pays for texture loading and packing
	/// again, and any widget reference kept from a previous activation points to a destroyed
	/// object.
	/// </summary>
	public void setActive(bool isActive){
		gameObject.SetActive(isActive);

		if(isActive == false){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			// listParent is a child of GUI, but both are destroyed explicitly.
			Destroy(listParent);
			Destroy(GUI);

			parentBase.shortMenu.shortMenuActive(true, false);
		} else {
			tempUserList = null;
			// InitView has to run before page is reset and before the next Update, because the
			// Circle and Update states and the server callback all use widgets it creates.
			InitView();
			// Frees the assets that are no longer referenced after the per-texture references were
			// dropped in InitView.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(true, false);
			// Set after InitView, so the first request after opening the screen always asks for
			// page 0.
			page = 0;
		}
	}

	#region InitView
	/// <summary>
	/// Creates every widget that does not depend on the search result. The order matters:
	/// background comes first because the others take their z from it, the text materials are taken
	/// from the first text objects and reused later, and parentScrollBG is placed before the scroll
	/// marks and bar that copy its position.
	/// </summary>
	public void InitView(){
		AppGameData gData = AppFunc.Instance().getGameData();
		gData.m_naviKind = NaviKind.FriendSearch;
		#region init gameObject

		AppGameData appGameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseTextDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseTextureDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 zeroPos = new Vector3(0f, 0f, 0f); 

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;

		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// Each index in the trailing comments is the number used in the cnt and imageCnt arrays
		// here and in setList to pick a UV rect from the atlas. Reordering this array changes
		// which image every widget shows.
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_044",	// 0:背景
			"Image/null",					// 1:背景NULLテキスト表示領域
			"Image/GUI/Button/button_295_0",// 2:戻るボタン
			"Image/GUI/Button/button_295_1",// 3:戻るボタン
			"Image/GUI/Button/button_305_0",// 4:参加、新規作成ボタン
			"Image/GUI/Button/button_305_1",// 5:参加、新規作成ボタン
			"Image/GUI/Button/button_263_0",// 6:作成ボタン
			"Image/GUI/Button/button_263_1",// 7:作成ボタン
			"Image/GUI/Button/button_258_0",// 8:申請ボタン
			"Image/GUI/Button/button_258_1",// 9:申請ボタン
			"Image/GUI/Parts/parts_020",	// 10:スクロールバー最上
			"Image/GUI/Parts/parts_021",	// 11:スクロールバー最下
			"Image/GUI/Item/scrollMark",	// 12:スクロールバー
			"Image/GUI/Parts/parts_130",	// 13:リスト背景黄色
			"Image/GUI/Parts/parts_017",	// 14:リスト顔背景色
			"Image/GUI/Icon/icon_010",		// 15:リスト結婚アイコンナシ
			"Image/GUI/Icon/icon_011",		// 16:リスト結婚アイコンアリ
			"Image/GUI/Icon/icon_020",		// 17:ハートアイコン
			"Image/GUI/Parts/parts_128_1",	// 18:項目枠
			"Image/GUI/Parts/parts_129_1",	// 19:項目枠タイトル
			"Image/GUI/Button/button_259_0",// 20:左ボタン
			"Image/GUI/Button/button_259_1",// 21:左ボタン
			"Image/GUI/Button/button_260_0",// 22:右ボタン
			"Image/GUI/Button/button_260_1",// 23:右ボタン
			"Image/GUI/Parts/parts_127_0",	// 24:ページ数枠
			"Image/GUI/Icon/icon_015",		// 25:確認待ち探すアイコン
			"Image/GUI/Parts/parts_136_1",	// 26:リスト選択枠
		};
		// Loads every image with Resources.Load, keeping the array order so that rectUVs[i]
		// matches textureImagePaths[i].
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		// Unity packs all the images into texMain and returns one UV rect per input texture, in
		// input order. If they do not fit into 4096 pixels, Unity scales them down to fit.
		rectUVs = texMain.PackTextures(texBase, 1, 4096);	// padding = 1, maximumAtlasSize = 4096
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		// Drops the references to the source textures so they can be freed;
		// Resources.UnloadUnusedAssets in setActive does that after InitView.
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		System.GC.Collect();

		Rect[] rectUV = new Rect[1];
		int[] cnt = new int[1];
		// getGUI3DRectArray selects the atlas rects named by the indices in cnt. Here cnt is a
		// fresh one-element array holding 0, so the background window image is used.
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), rectUV,
											          textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
												      mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
												      false, -1);
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// マテリアル取得用
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		string explainTexStr = string.Empty;
		// NULLのときのテキスト
		nullText = GUI3DTextBase.Instantiate(
			0,
			explainTexStr,
			zeroPos,
			TextAnchor.MiddleLeft,
			TextAlignment.Left,
			40,
			Color.black,
			mouseTextDelegate,
			null);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);

		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		explainTexStr = string.Empty;
		// 説明文の表示
		explainText = GUI3DTextBase.Instantiate(
			0,
			explainTexStr,
			zeroPos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			40,
			Color.black,
			mouseTextDelegate,
			null);
		explainText.transform.position = background.transform.position;
		// The first translate moves the text from the background's centre to its bottom-left
		// corner, and the second moves it 62.5% across and 82.5% up. For a background scaled 600
		// by 900 that is (-300, -450) plus (375, 742.5), which ends 75 right of and 292.5 above
		// the centre.
		explainText.transform.Translate(-background.transform.localScale.x / 2f, -background.transform.localScale.y / 2f, 0f);
		float adjustX = background.transform.localScale.x * 0.625f;
		float adjustY = background.transform.localScale.y * 0.825f;
		// The small negative z step puts the text just in front of the background. Every widget
		// placed over another uses the same -0.0001 step.
		explainText.transform.Translate(adjustX, adjustY, -0.0001f);
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// These press, release and leave handlers swap between texture 0 (normal) and texture 1
		// (pressed) for each two-image button created below. Before each Instantiate, onUpAsButton
		// is set to the handler of that button.
		mouseTextureDelegate.onDown 	= OnBtnDown;
		mouseTextureDelegate.onUp		= OnBtnUp;
		mouseTextureDelegate.onExit	 	= OnBtnExit;

		// 戻るボタン
		mouseTextureDelegate.onUpAsButton = OnBack;
		rectUV = new Rect[2];
		// Image pairs are listed as normal then pressed, which matches ChangeTexture(0) and
		// ChangeTexture(1) in the button handlers.
		cnt = new int[]{2,3};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		backBtn = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
											 textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
											 mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
											 false, -1);
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(
			1f, 1f, background.transform.position.z));
		// Shifts left and down by half the button's own size, so its corner rather than its centre
		// lies at the point returned by setGUI3DPosition.
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2f, -backBtn.transform.localScale.y / 2f, -0.0001f);
		backBtn.transform.parent = GUI.transform;

		// 申請状況ボタン
		mouseTextureDelegate.onUpAsButton = OnApplyReply;
		rectUV = new Rect[2];
		cnt = new int[]{6,7};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		applyReplyBtn = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
												   textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
												   mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
												   false, -1);
		applyReplyBtn.transform.position = backBtn.transform.position;
		// Sits one button width to the left of the back button, at the same height. The entry
		// button below is placed one more width to the left in the same way.
		applyReplyBtn.transform.Translate(-applyReplyBtn.transform.localScale.x, 0f, 0f);
		applyReplyBtn.transform.parent = GUI.transform;

		// 新規作成/参加ボタン
		mouseTextureDelegate.onUpAsButton = OnEntry;
		rectUV = new Rect[2];
		cnt = new int[]{4,5};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		entryBtn = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
											  textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
											  mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
											  false, -1);
		// 位置指定
		entryBtn.transform.position = applyReplyBtn.transform.position;
		entryBtn.transform.Translate(-entryBtn.transform.localScale.x, 0f, 0f);
		entryBtn.transform.parent = GUI.transform;

		// ページネータボタン
		mouseTextureDelegate.onUpAsButton = OnPageBtn;
		// 左ボタン
		rectUV = new Rect[2];
		cnt = new int[]{20,21};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		leftBtn = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
											 textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
											 mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
											 false, -1);
		// 位置指定
		leftBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(
			0.076f, 0.46f, background.transform.position.z));
		leftBtn.transform.Translate(0f, 0f, -0.0001f);
		leftBtn.transform.parent = GUI.transform;
		leftBtn.SetActive(false);
		// 右ボタン
		rectUV = new Rect[2];
		cnt = new int[]{22,23};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		// The right button gets id 1 and the left button id 0, and OnPageBtn uses the id to choose
		// the direction. Both stay hidden until a reply reports at least two pages.
		rightBtn = GUI3DTextureBase.Instantiate(1, zeroPos, rectUV,
											  textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
											  mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
											  false, -1);
		// 位置指定
		rightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(
			0.924f, 0.46f, background.transform.position.z));
		rightBtn.transform.Translate(0f, 0f, -0.0001f);
		rightBtn.transform.parent = GUI.transform;
		rightBtn.SetActive(false);

		// 確認待ちアイコン
		// 申請を確認して下さい！を探すアイテム用
		rectUV = new Rect[2];
		cnt = new int[]{25};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		// Overlaps the lower-left part of the apply-reply button. It starts hidden, and only
		// getRequestFriendSearch turns it on, when the status reports pending friend requests.
		confirmIcon = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
												 textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
												 mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
												 false, -1);
		confirmIcon.transform.position = applyReplyBtn.transform.position;
		confirmIcon.transform.Translate(-confirmIcon.transform.localScale.x * 0.5f,
										-confirmIcon.transform.localScale.y * 0.6f,
										-0.0001f);
		confirmIcon.layer = 2;
		confirmIcon.transform.parent = GUI.transform;
		confirmIcon.SetActive(false);

		// Cleared so the widgets created next do not react to presses or act as buttons.
		mouseTextureDelegate.onDown = null;
		mouseTextureDelegate.onUp = null;
		mouseTextureDelegate.onExit = null;
		mouseTextureDelegate.onUpAsButton = null;

		// スクロール背景
		mouseTextureDelegate.onDown = OnListDown;
		mouseTextureDelegate.onDrag = OnListDrag;
		mouseTextureDelegate.onUp = OnListUp;
		AppTextureData texData = AppFunc.Instance().getTextureData();
		CommonFunc.Instance().setOnePlanePopWindow(texData.scrollPath["parts_009_0"], texData.scrollTexture["parts_009_0"],
												   scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG,
												   appGameData.m_ScaleGUI, matScrollBG, FilterMode.Point, true,
												   mouseTextureDelegate);
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(
			0.5f, 0.433f, background.transform.position.z));
		// Pushes the scroll background 10 units behind the background's z so that the rows, placed
		// in front of it, draw on top.
		parentScrollBG.transform.Translate(0f, 0f, 10f);
		mouseTextureDelegate.onDown = null;
		mouseTextureDelegate.onDrag = null;
		mouseTextureDelegate.onUp = null;

		// 項目枠
		rectUV = new Rect[2];
		cnt = new int[]{18};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		listBelt = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
											  textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
											  mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
											  false, -1);
		listBelt.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(
			0.5f, 0.8145f, background.transform.position.z));
		listBelt.transform.Translate(0f, 0f, -0.0001f);
		listBelt.transform.parent = GUI.transform;

		// ページ数表示（1/2など）
		rectUV = new Rect[2];
		cnt = new int[]{24};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		pageNumFrame = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
													     textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
													     mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
													     false, -1);
		pageNumFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(
			0.9225f, 0.81f, background.transform.position.z));
		pageNumFrame.transform.Translate(0f, 0f, -0.0001f);
		// Shrinks the page-number frame to 70% of its width and 80% of its height after it is
		// positioned; the page text in setList is placed at its centre.
		pageNumFrame.transform.localScale = new Vector3(pageNumFrame.transform.localScale.x*0.7f,
														pageNumFrame.transform.localScale.y*0.8f,
														pageNumFrame.transform.localScale.z);
		pageNumFrame.transform.parent = GUI.transform;

		// 黄色枠（先頭表示用）
		rectUV = new Rect[2];
		cnt = new int[]{26};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		yellowFrame = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
													     textureImagePaths[cnt[0]], baseMaterial, appGameData.m_ScaleGUI,
													     mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
													     false, -1);
		yellowFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(
			0.5f, 0.44f, background.transform.position.z));
		yellowFrame.transform.Translate(0f, 0f, -0.0001f);
		yellowFrame.transform.parent = GUI.transform;
		yellowFrame.layer = 2;

		// リスト以外ここまで

		// スクロールアイコン
		rectUV = new Rect[1];
		cnt = new int[]{10};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		scrollUpMarkList = GUI3DTextureBase.Instantiate(0,								// id
														zeroPos,						// 座標
														rectUV,							// テクスチャパス
														textureImagePaths[cnt[0]],		// マテリアル
														baseMaterial,					// 
														appGameData.m_ScaleGUI,			// スケール
														mouseTextureDelegate,			// マウスデリゲート
														GUIDefine.GUIAnchor.MiddleCenter,	// アンカー
														false,							// スタティック設定
														-1);							// レイヤー
		scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x,
														  parentScrollBG.transform.position.y,
														  background.transform.position.z);
		// Moves from the scroll area's centre up to its top edge and then down by half the mark's
		// height, so the mark sits just inside the top edge. The down mark below mirrors this at
		// the bottom edge.
		scrollUpMarkList.transform.Translate(0f, scrollBGHeight / 2f, -0.0001f);
		float addX = 0f;
		float addY = (-scrollUpMarkList.transform.localScale.y / 2f);
		scrollUpMarkList.transform.Translate(addX, addY, 0f);
		scrollUpMarkList.transform.parent = GUI.transform;
		scrollUpMarkList.layer = 2;
		scrollUpMarkList.SetActive(false);

		rectUV = new Rect[1];
		cnt = new int[]{11};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		scrollDownMarkList = GUI3DTextureBase.Instantiate(0,							// id
														  zeroPos,						// 座標
														  rectUV,						// テクスチャパス
														  textureImagePaths[cnt[0]],	// マテリアル
														  baseMaterial,					// 
														  appGameData.m_ScaleGUI,		// スケール
														  mouseTextureDelegate,			// マウスデリゲート
														  GUIDefine.GUIAnchor.MiddleCenter,	// アンカー
														  false,						// スタティック設定
														  -1);							// レイヤー
		scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x,
															parentScrollBG.transform.position.y,
															background.transform.position.z);
		scrollDownMarkList.transform.Translate(0f, -scrollBGHeight / 2f, -0.0001f);
		addX = 0f;
		addY = (scrollDownMarkList.transform.localScale.y / 2f);
		scrollDownMarkList.transform.Translate(addX, addY, 0f);
		scrollDownMarkList.transform.parent = GUI.transform;
		scrollDownMarkList.layer = 2;
		scrollDownMarkList.SetActive(false);

		// スクロールバー
		rectUV = new Rect[1];
		cnt = new int[]{12};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cnt);
		scrollBarList = GUI3DTextureBase.Instantiate(0,								// id
													 zeroPos,						// 座標
													 rectUV,						// テクスチャ 
													 textureImagePaths[cnt[0]],		// マテリアル
													 baseMaterial,					// 
													 appGameData.m_ScaleGUI,		// スケール
													 mouseTextureDelegate,			// マウスデリゲート
													 GUIDefine.GUIAnchor.MiddleCenter,	// アンカー
													 false,						// スタティック設定
													 -1);							// レイヤー
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x,
													   parentScrollBG.transform.position.y,
													   background.transform.position.z);
		// Puts the bar at the top-right corner of the scroll area; the position is saved below as
		// scrollBarInitPos.
		scrollBarList.transform.Translate(scrollBGWidth / 2f, scrollBGHeight/2f, -0.0001f);
		addX = 0f;
		addY = 0f;
		scrollBarList.transform.Translate(addX, addY, 0f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);
		scrollBarInitPos = scrollBarList.transform.position;

		// NULLのときの表示メッセージ
		explainTexStr = string.Empty;
		explainListText = GUI3DTextBase.Instantiate(
			0,
			explainTexStr,
			zeroPos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			52,
			Color.black,
			mouseTextDelegate,
			baseTextMaterial);

		// Placed at the centre of the scroll area; setList puts the no-result message here or
		// clears it.
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0f, 0f, -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;

		#endregion init gameObject
	}
	#endregion InitView

	#region listScroll
	/// <summary>
	/// Rebuilds everything that depends on the current result: the page label, the list title, one
	/// row per userList entry with its texts and icons, the empty-list message, the scroll limits
	/// and the scroll marks. getRequestFriendSearch calls it after it has filled userList and the
	/// page totals, so both must be up to date first.
	/// </summary>
	public void setList(){

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseTextDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseTextureDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 zeroPos = new Vector3(0f, 0f, 0f); 
		impact = 0f;
		int addX = 0;
		Rect[] rectUV = new Rect[1];
		GameObject rtnObj;
		int[] imageCnt;


		string texStr = string.Empty;
		// After these calls the row loop adds to the same lists and reads listBase[addX] and
		// listFaceBG[addX] counting from 0, and taps index them by row id. The lists must
		// therefore hold only the new rows once the loop has run.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listLevel);
		CommonFunc.Instance().parenrCancelArray(listKLevel);
		CommonFunc.Instance().parenrCancelArray(listFace);
		CommonFunc.Instance().parenrCancelArray(listFaceBG);
		CommonFunc.Instance().parenrCancelArray(listMarriage);
		CommonFunc.Instance().parenrCancelArray(listWishType);
		CommonFunc.Instance().parenrCancelArray(listLastLogin);

		Destroy(pageNumText);
		Destroy(searchResultText);
		Destroy(listTitle);

		// Resetting listParent puts the grid back at its top position, because the rows are laid
		// out relative to the scroll area with no offset.
		listParent.transform.position = new Vector3(0f, 0f, 0f);
		listParent.transform.localPosition = new Vector3(0f, 0f, 0f);

		// Shows a 1-based page: page 2 of total_pages 5 reads "3 / 5". With no pages (total_pages
		// 0) it reads "0 / 0".
		int nowPage = page;
		if(total_pages < 1)
		{
			nowPage = 0;
		} else {
			nowPage++;
		}
		texStr = nowPage + " / " + total_pages;

		pageNumText = GUI3DTextBase.Instantiate(
			0,
			texStr,
			zeroPos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			44,
			Color.black,
			mouseTextDelegate,
			baseTextMaterial);
		pageNumText.transform.position = pageNumFrame.transform.position;
		pageNumText.transform.Translate(0f, -pageNumFrame.transform.localScale.y*0.02f, -0.0001f);
		pageNumText.layer = 2;
		pageNumText.transform.parent = GUI.transform;

		// リスト部分
		rectUV = new Rect[2];
		imageCnt = new int[]{19};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageCnt);
		listTitle = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
											    textureImagePaths[imageCnt[0]], baseMaterial, appGameData.m_ScaleGUI,
											    mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
											    false, -1);
		listTitle.transform.position = listBelt.transform.position;
		listTitle.transform.Translate(0f, 0f, -0.0001f);
		listTitle.transform.parent = GUI.transform;

		// addX counts the rows created so far and always equals i. It gives the grid cell and is
		// the index used to read the row back from listBase.
		for(int i = 0; i < userList.Count; i++){

			SimpleUserData simpleData = userList[i];

			mouseTextureDelegate.onDown = OnListDown;
			mouseTextureDelegate.onDrag = OnListDrag;
			mouseTextureDelegate.onUp = OnListUp;
			// A tap that ends as a button press calls OnListTapUser. The row's id i is how that
			// handler finds userList[i].
			mouseTextureDelegate.onUpAsButton = OnListTapUser;

			rectUV = new Rect[1];
			imageCnt = new int[]{13};
			rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageCnt);
			rtnObj = GUI3DTextureBase.Instantiate(i, zeroPos, rectUV,
											    textureImagePaths[imageCnt[0]], baseMaterial, appGameData.m_ScaleGUI,
											    mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
											    false, -1);
			// 初めの位置を設定
			// システム的な座標に変換
			rtnObj.transform.position = parentScrollBG.transform.position;
			// 最初の位置
			float addX_ = -scrollBGWidth/2f + rtnObj.transform.localScale.x/2f;
			float addY_ = scrollBGHeight/2f - rtnObj.transform.localScale.y/2f;
			rtnObj.transform.Translate(addX_, addY_, 0f);
			// 各行の座標
			addX_ = rtnObj.transform.localScale.x * (addX % columnCnt);
			// With two columns, the fourth user (addX 3) goes one cell right and one cell down,
			// and the fifth (addX 4) goes back to the left column two cells down. The integer
			// division gives the grid row.
			addY_ = -rtnObj.transform.localScale.y * (addX / columnCnt);
			rtnObj.transform.Translate(addX_, addY_, -0.0001f);
			rtnObj.transform.parent = listParent.transform;
			listBase.Add(rtnObj);

			// Cleared so the text and icons laid over the row do not take the row's drag and tap
			// handlers.
			mouseTextureDelegate.onDown = null;
			mouseTextureDelegate.onDrag = null;
			mouseTextureDelegate.onUpAsButton = null;
			mouseTextureDelegate.onUp = null;


			// 名前
			texStr = simpleData.name;
			rtnObj =  GUI3DTextBase.Instantiate(
				0,
				texStr,
				zeroPos,
				TextAnchor.MiddleLeft,
				TextAlignment.Left,
				48,
				Color.black,
				mouseTextDelegate,
				baseTextMaterial);
			// 位置調整
			rtnObj.transform.position = listBase[addX].transform.position;
			rtnObj.transform.Translate(-listBase[addX].transform.localScale.x/2f,
									   -listBase[addX].transform.localScale.y/2f,
									   0f);
			addX_ = listBase[addX].transform.localScale.x * parentBase.vecName.x;
			addY_ = listBase[addX].transform.localScale.y * parentBase.vecName.y;
			rtnObj.transform.Translate(addX_, addY_ , parentBase.vecName.z);
			rtnObj.layer = 2;
			rtnObj.transform.parent = listParent.transform;
			listName.Add(rtnObj);

			// 農園のレベル
			texStr = simpleData.level.ToString();
			rtnObj =  GUI3DTextBase.Instantiate(
				0,
				texStr,
				zeroPos,
				TextAnchor.MiddleCenter,
				TextAlignment.Left,
				44,
				Color.black,
				mouseTextDelegate,
				baseTextMaterial);
			// 位置調整
			rtnObj.transform.position = listBase[addX].transform.position;
			rtnObj.transform.Translate(-listBase[addX].transform.localScale.x/2f,
									   -listBase[addX].transform.localScale.y/2f,
									   0f);
			addX_ = listBase[addX].transform.localScale.x * parentBase.vecFarmLevel.x;
			addY_ = listBase[addX].transform.localScale.y * parentBase.vecFarmLevel.y;
			rtnObj.transform.Translate(addX_, addY_ , parentBase.vecFarmLevel.z);
			rtnObj.layer = 2;
			rtnObj.transform.parent = listParent.transform;
			listLevel.Add(rtnObj);

			// 婚活のレベル
			texStr = simpleData.marriageLevel.ToString();
			rtnObj =  GUI3DTextBase.Instantiate(
				0,
				texStr,
				zeroPos,
				TextAnchor.MiddleCenter,
				TextAlignment.Left,
				44,
				Color.black,
				mouseTextDelegate,
				baseTextMaterial);
			// 位置調整
			rtnObj.transform.position = listBase[addX].transform.position;
			rtnObj.transform.Translate(-listBase[addX].transform.localScale.x/2f,
									   -listBase[addX].transform.localScale.y/2f,
									   0f);
			addX_ = listBase[addX].transform.localScale.x * parentBase.vecMarriageLevel.x;
			addY_ = listBase[addX].transform.localScale.y * parentBase.vecMarriageLevel.y;
			rtnObj.transform.Translate(addX_, addY_ , parentBase.vecMarriageLevel.z);
			rtnObj.layer = 2;
			rtnObj.transform.parent = listParent.transform;
			listKLevel.Add(rtnObj);

			// セットされているコメント
			texStr = "--";
			rtnObj =  GUI3DTextBase.Instantiate(
				0,
				texStr,
				zeroPos,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				44,
				Color.black,
				mouseTextDelegate,
				baseTextMaterial);
			// 位置調整
			rtnObj.transform.position = listBase[addX].transform.position;
			rtnObj.transform.Translate(-listBase[addX].transform.localScale.x/2f,
									   -listBase[addX].transform.localScale.y/2f,
									   0f);
			addX_ = listBase[addX].transform.localScale.x * parentBase.vecFriendShip.x;
			addY_ = listBase[addX].transform.localScale.y * parentBase.vecFriendShip.y;
			rtnObj.transform.Translate(addX_, addY_ , parentBase.vecFriendShip.z);
			rtnObj.layer = 2;
			rtnObj.transform.parent = listParent.transform;
			listWishType.Add(rtnObj);

			// 最終ログイン時間
			texStr = parentBase.GetLastLoginTime(simpleData.last_login_dttm);
			rtnObj =  GUI3DTextBase.Instantiate(
				0,
				texStr,
				zeroPos,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				44,
				Color.black,
				mouseTextDelegate,
				baseTextMaterial);
			// 位置調整
			rtnObj.transform.position = listBase[addX].transform.position;
			rtnObj.transform.Translate(-listBase[addX].transform.localScale.x/2f,
									   -listBase[addX].transform.localScale.y/2f,
									   0f);
			addX_ = listBase[addX].transform.localScale.x * parentBase.vecTime.x;
			addY_ = listBase[addX].transform.localScale.y * parentBase.vecTime.y;
			// 正確に設置するためにここでもZ座標を設定する必要があります。
			rtnObj.transform.Translate(addX_, addY_ , parentBase.vecTime.z);
			rtnObj.layer = 2;
			rtnObj.transform.parent = listParent.transform;
			listLastLogin.Add(rtnObj);

			// 顔背景色
			rectUV = new Rect[1];
			imageCnt = new int[]{14};
			rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageCnt);
			rtnObj = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
												textureImagePaths[imageCnt[0]], baseMaterial, appGameData.m_ScaleGUI,
												mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
												false, -1);
			// 位置調整
			rtnObj.transform.position = listBase[addX].transform.position;
			rtnObj.transform.Translate(-listBase[addX].transform.localScale.x/2f,
									   -listBase[addX].transform.localScale.y/2f,
									   0f);
			addX_ = listBase[addX].transform.localScale.x * parentBase.vecFaceBG.x;
			addY_ = listBase[addX].transform.localScale.y * parentBase.vecFaceBG.y;
			rtnObj.transform.Translate(addX_, addY_ , parentBase.vecFaceBG.z);
			rtnObj.transform.parent = listParent.transform;
			rtnObj.layer = 2;
			// ユーザの性別に合わせて顔背景色を変更する
			rtnObj.GetComponent<Renderer>().material.color = CommonFunc.Instance().getSexBGColor(simpleData.sex);
			listFaceBG.Add(rtnObj);

			// 顔の取得条件
			rectUV = new Rect[1];
			imageCnt = new int[]{14};
			rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageCnt);
			rtnObj = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
												textureImagePaths[imageCnt[0]], baseMaterial, appGameData.m_ScaleGUI,
												mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
												false, -1);
			// Downloads the small-size avatar picture for this user, keyed by user id and the worn
			// avatar's hash.
			rtnObj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(
				simpleData.userId, simpleData.wearAvatar.hash, TextureSizeKind.S);
			// ここから常に設定
			rtnObj.transform.localScale = new Vector3(listFaceBG[addX].transform.localScale.x, listFaceBG[addX].transform.localScale.y, 1f);
			rtnObj.transform.position = listFaceBG[addX].transform.position;
			rtnObj.transform.Translate(0f, 0f, parentBase.vecFace.z);

			rtnObj.layer = 2;
			rtnObj.isStatic = true;
			rtnObj.transform.parent = listParent.transform;

			listFace.Add(rtnObj);

			// 結婚のマーク（既婚、未婚）
			rectUV = new Rect[2];
			// The rect order is 16 then 15, so the icon starts on image 16. Users whose coupleIdx
			// is -1 have the icon hidden.
			imageCnt = new int[]{16, 15};
			rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageCnt);
			rtnObj = GUI3DTextureBase.Instantiate(0, zeroPos, rectUV,
												textureImagePaths[imageCnt[0]], baseMaterial, appGameData.m_ScaleGUI,
												mouseTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter,
												false, -1);
			// ここから常に設定
			rtnObj.transform.position = listBase[addX].transform.position;
			rtnObj.transform.Translate(-listBase[addX].transform.localScale.x/2f,
									   -listBase[addX].transform.localScale.y/2f,
									   0f);
			addX_ = listBase[addX].transform.localScale.x * parentBase.vecCoupleMark.x;
			addY_ = listBase[addX].transform.localScale.y * parentBase.vecCoupleMark.y;
			rtnObj.transform.Translate(addX_, addY_ , parentBase.vecCoupleMark.z);
			rtnObj.transform.localScale = new Vector3(rtnObj.transform.localScale.x * 0.98f, rtnObj.transform.localScale.y * 0.9f, rtnObj.transform.localScale.z);

			rtnObj.layer = 2;
			rtnObj.transform.parent = listParent.transform;
			// coupleIdxが-1の際には結婚アイコンを非表示にする
			if(simpleData.coupleIdx == -1){
				rtnObj.SetActive(false);
			}

			listMarriage.Add(rtnObj);

			addX++;
		}

		// リストが空の時の表示メッセージ
		texStr = string.Empty;
		if(appGameData.m_appPlaza.Count <= 0){
			texStr = string.Empty;
		}
		// With no rows, the message tells the user that nothing matched and that other conditions
		// can be chosen from the condition button. With rows it is cleared.
		if(userList.Count <= 0){
			texStr = "検索条件に当てはまるユーザーがいませんでした。" +
				"\n" + "「検索条件ボタン」から別の条件を選ぶ事ができます。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(texStr);

		// スクロールの上限下限
		scrollBtmTrans = 0f;
		if(listBase.Count > 0){
			// Grid height minus viewport height: seven users in two columns make Ceiling(3.5) = 4
			// grid rows, and with a row height of 100 and a viewport of 300 this gives 100. A grid
			// shorter than the viewport gives a negative value, which is clamped to 0.
			scrollBtmTrans = listBase[0].transform.localScale.y *
				(float)System.Math.Ceiling((float)listBase.Count / columnCnt) - scrollBGHeight; // listBase数を列数で割る
			if(scrollBtmTrans < 0f) {
				scrollBtmTrans = 0f;
			}
		}
		dragLmtTop = parentScrollBG.transform.position.y + (scrollBGHeight/2f);
		dragLmtBottom = parentScrollBG.transform.position.y - (scrollBGHeight/2f);
		scrollUpMarkList.SetActive(false);
		if(listBase.Count > 0){
			// The down mark is shown only when the last row's bottom edge plus 30% of a row height
			// is still below the viewport bottom, that is, when more than 30% of the last row is
			// out of view.
			if(dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y
			   -listBase[listBase.Count - 1].transform.localScale.y/2f
			   +listBase[listBase.Count - 1].transform.localScale.y*0.3f){
				scrollDownMarkList.SetActive(false);
			} else {
				scrollDownMarkList.SetActive(true);
			}
		} else {
			scrollDownMarkList.SetActive(false);
		}

		scrollBarList.SetActive(false);
		if(listBase.Count > 0){
			// The scroll bar appears only when the last row's bottom edge is below the viewport
			// bottom, so the grid is taller than the area.
			if(dragLmtBottom > (listBase[listBase.Count - 1].transform.position.y -
			   listBase[listBase.Count - 1].transform.localScale.y/2f)){
				scrollBarList.SetActive (true);
			}
		}

		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Stores the given list in tempUserList; setActive(true) sets it back to null.
	/// </summary>
	public void SetUserList(List<SimpleUserData> temp){
		tempUserList = temp;
	}

	#endregion listScroll

	#region onMouseEvent
	/// <summary>
	/// Texture 0 is the normal image and texture 1 the pressed one, following the order of each
	/// button's cnt pair.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui){
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Tears this screen down, records FriendList as the current friend kind, then activates the
	/// friend list and sets its scene to Circle.
	/// </summary>
	public void OnBack(GUI3DTextureBase gui){

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		setActive(false);
		AppGameData appGameData = AppFunc.Instance().getGameData();
		appGameData.setFriendKind(FriendKind.FriendList);
		parentBase.friendList.setActive(true);
		parentBase.friendList.scene = FriendList.Scene.Circle;
	}

	/// <summary>
	/// Opens the search entry overlay on top of this screen; this screen stays active.
	/// </summary>
	public void OnEntry(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture (0);
		CommonFunc.Instance().debugLog("OnEntry");
		parentBase.friendSearchEntry.setActive(true);
		parentBase.friendSearchEntry.Rise();
	}

	/// <summary>
	/// Leaves this screen for the apply and reply screen. Here the target's scene is set before it
	/// is activated, which is the reverse of the order in OnBack.
	/// </summary>
	public void OnApplyReply(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture (0);
		setActive (false);
		AppGameData appGameData = AppFunc.Instance().getGameData();
		appGameData.setFriendKind(FriendKind.ApplyConfirm);
		parentBase.friendApplyReply.scene = FriendApplyReply.Scene.Circle;
		parentBase.friendApplyReply.setActive(true);
	}

	/// <summary>
	/// Opens the user popup for the tapped row, but only for a real tap. A drag, a release outside
	/// the scroll area or a finger that moved too far since the press is ignored.
	/// </summary>
	public void OnListTapUser(GUI3DTextureBase gui){
		if(isDraged == false){
			AppGameData appGameData = AppFunc.Instance().getGameData();
			AppUserData appUserData = AppFunc.Instance().getUserData();
			// Input.mousePosition.y counts up from the bottom of the screen, so subtracting half
			// the screen height gives a y relative to the centre, which can be compared with the
			// scroll area edges. A release above or below the visible area, where rows can be
			// scrolled out of view, is ignored.
			if((parentScrollBG.transform.position.y - (scrollBGHeight / 2f)) > Input.mousePosition.y - appGameData.m_screen_height / 2f ||
			   (parentScrollBG.transform.position.y + (scrollBGHeight / 2f)) < Input.mousePosition.y - appGameData.m_screen_height / 2f){
				return;
			}
			// Rejects a release more than a tenth of the screen height from the press point; on a
			// 1136-pixel-high screen that is 113.6 pixels.
			if(System.Math.Abs(initTouchPos - Input.mousePosition.y) > appGameData.m_screen_height / 10f)
			{
				return;
			}
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			gui.ChangeTexture(0);

			CommonFunc.Instance().debugLog("OnListTapUser");

			UserStatus friendStatus = new UserStatus();
			// gui.id is the row index given in setList, so it selects the same user in userList
			// and the same row objects in the parallel lists below.
			friendStatus.setId(userList[gui.id].userId);
			friendStatus.setName(userList[gui.id].name);
			friendStatus.setSex(userList[gui.id].sex);

			parentBase.friendListPopup.SetUserStatus(friendStatus);
			parentBase.friendListPopup.SetState(FriendListPopup.State.Search);
			parentBase.friendListPopup.setActive(true);
			parentBase.friendListPopup.Rise();
			// The row and each overlay are passed with the same layout fractions used in setList,
			// so the popup can show them arranged the same way.
			parentBase.friendListPopup.SetObject(listBase[gui.id], 0.5f, 0.8f, listBase[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listName[gui.id], parentBase.vecName.x, parentBase.vecName.y, listName[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listLevel[gui.id], parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, listLevel[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listKLevel[gui.id], parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y, listKLevel[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listWishType[gui.id], parentBase.vecFriendShip.x, parentBase.vecFriendShip.y, listWishType[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listLastLogin[gui.id], parentBase.vecTime.x, parentBase.vecTime.y, listLastLogin[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listFaceBG[gui.id], parentBase.vecFaceBG.x, parentBase.vecFaceBG.y, listFaceBG[gui.id].transform.position.z);
			parentBase.friendListPopup.SetAvatar(userList[gui.id].wearAvatar, listFace[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listMarriage[gui.id], parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y,listMarriage[gui.id].transform.position.z);
		}
	}

	/// <summary>
	/// Id 0 (left) goes back one page and any other id goes forward, wrapping at both ends. With
	/// three pages, left from page 0 gives 2 and right from page 2 gives 0. Setting Circle makes
	/// the next Update request the new page.
	/// </summary>
	public void OnPageBtn(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		if(gui.id == 0){
			CommonFunc.Instance().debugLog("OnPageLeft");
			page--;
			if(page < 0){
				page = total_pages - 1;
				}
		} else {
			CommonFunc.Instance().debugLog("OnPageRight");
			page++;
			if(page > (total_pages - 1)){
				page = 0;
			}
		}
		scene = Scene.Circle;
	}

	public void InitPageNum(){
		page = 0;
	}
	#endregion onMouseEvent

	#region onListScrool
	/// <summary>
	/// Records the press point for both the drag delta and the tap-distance check, and stops any
	/// inertia still running from a previous fling.
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui){
		pastY = Input.mousePosition.y;
		isDraged = false;
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		impact = 0f;
		isImpact = false;
	}

	/// <summary>
	/// Starts inertia: the Update state keeps scrolling by the last drag delta and slows it each
	/// frame.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui){
		isImpact = true;
	}

	/// <summary>
	/// Uses the same tap checks as OnListTapUser, but after them only shows the load indicator and
	/// plays the tap sound.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui){
		if(isDraged == false){
			AppGameData appGameData = AppFunc.Instance().getGameData();
			if((parentScrollBG.transform.position.y - (scrollBGHeight / 2f)) > Input.mousePosition.y - appGameData.m_screen_height / 2f ||
			   (parentScrollBG.transform.position.y + (scrollBGHeight / 2f)) < Input.mousePosition.y - appGameData.m_screen_height / 2f){
				return;
			}
			if(System.Math.Abs(initTouchPos - Input.mousePosition.y) > appGameData.m_screen_height / 10f)
			{
				return;
			}
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
		}
	}

	/// <summary>
	/// Moves the grid by the pointer's y change since the last event. The move is clamped so the
	/// first row cannot come down past the top of the area and the last row cannot rise past its
	/// bottom; when a clamp applies, listParent snaps to 0 or scrollBtmTrans. The method then
	/// updates the drag and tap state and the scroll marks.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui){
		nowY = Input.mousePosition.y;
		float topLim;
		if(listBase.Count > 0){
			// The top edge of the first row and the bottom edge of the last row in world y; with
			// no rows the area's own edges are used.
			topLim = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2f;
		} else {
			topLim = dragLmtTop;
		}
		float bottomLim;
		if(listBase.Count > 0){
			bottomLim = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y/2f;
		} else {
			bottomLim = dragLmtBottom;
		}

		// The first test would bring the first row's top below the area top, so the grid snaps to
		// its start (0). The second would lift the last row's bottom above the area bottom, so it
		// snaps to scrollBtmTrans.
		if(dragLmtTop > topLim + (nowY - pastY) ||
		   dragLmtBottom < bottomLim + (nowY - pastY)){
			if(dragLmtTop > topLim + (nowY - pastY)){
				moveY = 0f;
			} else {
				moveY = scrollBtmTrans;
			}
		} else {
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY,
		                                                 listParent.transform.localPosition.z);
		if(pastY == nowY){
			isDraged = false;
		} else {
			isDraged = true;
		}
		float topDis;
		// Until the pointer has moved 10 pixels from the press point, the gesture still counts as
		// a tap even if it moved. Past that distance isInitTap is cleared and the normal moved or
		// not-moved rule applies.
		if(isInitTap){
			if(initTouchPos > nowY){
				topDis = initTouchPos - nowY;
			} else {
				topDis = nowY - initTouchPos;
			}
			if(topDis < 10f){
				isDraged = false;
			} else {
				isInitTap = false;
			}
		}
		// The last per-event delta becomes the starting speed of the inertia in Update.
		impact = nowY - pastY;

		if(listBase.Count > 0){
			// The same edges moved inward by 30% of a row. The up and down marks are toggled only
			// while part of the first or last row beyond that margin is out of view.
			topLim = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2f - listBase[0].transform.localScale.y*0.3f;
		} else {
			topLim = dragLmtTop;
		}
		if(listBase.Count > 0){
			bottomLim = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y/2f + listBase[listBase.Count - 1].transform.localScale.y*0.3f;

		} else {
			bottomLim = dragLmtBottom;
		}
		if(listBase.Count > 0){
			if(dragLmtTop < topLim ||
			   dragLmtBottom > bottomLim){
				if(dragLmtTop > topLim + (nowY - pastY)){
					scrollUpMarkList.SetActive(false);
				} else {
					scrollUpMarkList.SetActive(true);
				}
				if(dragLmtBottom <= bottomLim + (nowY - pastY)){
					scrollDownMarkList.SetActive(false);
				} else {
					scrollDownMarkList.SetActive(true);
				}
			}
		}
		// Must come last, because every test above uses the difference from the previous pointer
		// y.
		pastY = nowY;
	}

	#endregion onListScrool

	#region mainprocess

	public bool initCreateFlag = true;

	public Vector3 scrollBarInitPos;

	#region Scene Process
	void Update(){
		AppGameData appGameData = AppFunc.Instance().getGameData();

		switch(scene){
		case Scene.Circle:
			Hashtable ht_circle = new Hashtable();
			// An ID search sends only "code" and the page. It is used when an ID is set and the ID
			// flag is on. If the flag is on but the ID is empty, neither branch runs and only "p"
			// is sent.
			if(appGameData.m_friendSearchCateCKind != string.Empty &&
			   appGameData.m_friendSearchCateCKind != null &&
			   appGameData.m_friendSearchIDFlag == true){
				ht_circle.Add("code",appGameData.m_friendSearchCateCKind);
				CommonFunc.Instance().debugLog("code:" + appGameData.m_friendSearchCateCKind);
			} else if(appGameData.m_friendSearchIDFlag == false){ // 名前検索以外（ID検索以外）
				string strSend = string.Empty;
				int param = 0;
				for(int i = 0; i < appGameData.m_friendSearchCateAKind.Count; i++){
					if(appGameData.m_friendSearchCateAKind[i] == true){
						// Flags 0 and 1 both map to "sex", and flags 2 and 3 to "married", with
						// the value 0 for even indices and 1 for odd ones. Only flags that are
						// true add a key.
						if(i == 0 || i == 1){
							strSend = "sex";
						} else {
							strSend = "married";
						}
						if(i % 2 == 0){
							param = 0;
						} else {
							param = 1;
						}
						ht_circle.Add(strSend, param.ToString());
						CommonFunc.Instance().debugLog(strSend + ":" + param.ToString());
					}
				}
				for(int i = 0; i < appGameData.m_friendSearchCateBKind.Count; i++){
					// Each non-empty condition string is sent unchanged under the key for its
					// index; empty or null entries are left out.
					if(appGameData.m_friendSearchCateBKind[i] != string.Empty &&
					   appGameData.m_friendSearchCateBKind[i] != null) {
						if(i == 0){
							strSend = "level";
						} else if(i == 2){
							strSend = "klevel";
						} else if(i == 1){
							strSend = "total_assets";
						} else if(i == 3){
							strSend = "divorce";
						} else if(i == 4){
							strSend = "name";
						}
						ht_circle.Add(strSend, appGameData.m_friendSearchCateBKind[i]);
						CommonFunc.Instance().debugLog(strSend + ":" + appGameData.m_friendSearchCateBKind[i]);
					}
				}
			}
			ht_circle.Add("p", page.ToString());
			CommonFunc.Instance().debugLog("page" + page);
			// The reply arrives through getRequestFriendSearch. The state moves on at once so the
			// request is sent only once.
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.search", ht_circle, getRequestFriendSearch, false);
			scene = Scene.CircleWait;
			break;
		case Scene.CircleWait:
			// Advances only when ApiRequest reports its server_request flag and clears it for the
			// next request. The row list is rebuilt by the callback itself, not in these states.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request == true){
				CommonFunc.Instance().debugLog("scene SetCircleWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.SetList;
			}
			break;
		case Scene.SetList:
			scene = Scene.UpdateMsk;
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			// The fling after release uses the same clamps as OnListDrag, but moves by impact each
			// frame instead of the pointer delta.
			if(isImpact){
				float topLim;
				if(listBase.Count > 0){
					topLim = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2f;
				} else {
					topLim = dragLmtTop;
				}
				float bottomLim;
				if(listBase.Count > 0){
					bottomLim = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y/2f;
				} else {
					bottomLim = dragLmtBottom;
				}
				if(dragLmtTop > topLim + impact ||
				   dragLmtBottom < bottomLim + impact){
					if(dragLmtTop > topLim + impact){
						moveY = 0f;
					} else {
						moveY = scrollBtmTrans;
					}
				} else {
					moveY = listParent.transform.localPosition.y + impact;
					isDraged = true;
				}

				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x,
				                                                 moveY,
				                                                 listParent.transform.localPosition.z);

				if(listBase.Count > 0){
					topLim = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2f - listBase[0].transform.localScale.y*0.3f;
				} else {
					topLim = dragLmtTop;
				}
				if(listBase.Count > 0){
					bottomLim = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y/2f + listBase[listBase.Count - 1].transform.localScale.y*0.3f;
				} else {
					bottomLim = dragLmtBottom;
				}
				if(listBase.Count > 0){
					if(dragLmtTop < topLim ||
					   dragLmtBottom > bottomLim){
						if(dragLmtTop > topLim + impact) {
							scrollUpMarkList.SetActive(false);
						} else {
							scrollUpMarkList.SetActive(true);
						}
						if(dragLmtBottom < bottomLim + impact) {
							scrollDownMarkList.SetActive(false);
						} else {
							scrollDownMarkList.SetActive(true);
						}
					}
				}

				if(pastY == nowY){
					isDraged = false;
				} else {
					isDraged = true;
				}
				// Moves impact toward zero by m_ScaleGUI per frame and stops once it reaches or
				// crosses zero. With impact 5 and a scale of 1, the grid moves 5, 4, 3, 2 and 1 on
				// successive frames (15 in total), and then the fling ends.
				if(impact > 0){
					impact -= 1 * appGameData.m_ScaleGUI;
					if(impact <= 0){
						isImpact = false;
					}
				} else {
					impact += 1 * appGameData.m_ScaleGUI;
					if(impact >= 0){
						isImpact = false;
					}
				}
			}
			// Runs every frame in this state, not only during a fling, so the scroll bar also
			// follows manual drags.
			float moveRate = 0f;
			if(listBase.Count > 0){
				// スクロールバーの移動可能量
				float scrollBarLimt = (listBase[0].transform.localScale.y *
					(float)System.Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight); // listBase数を列数で割る
				if(scrollBarLimt > 0f){
					// 移動量
					float nowPos = listParent.transform.position.y;
					// スクロールバーの移動可能量分移動可能な座標にする
					moveRate = scrollBGHeight * nowPos / scrollBarLimt;
				}
				scrollBarList.transform.position = new Vector3(
					scrollBarList.transform.position.x,
					scrollBarInitPos.y - moveRate,
					scrollBarList.transform.position.z);
			}
			break;
		}
	}
	#endregion

	#region Server Response Callback
	/// <summary>
	/// Handles the friend.search reply. Result code 0 loads users, totals, page and status, then
	/// rebuilds the list. Code 1 means no match: the list and totals are cleared and the empty
	/// message is shown. Any other code shows an error window and clears all stored search
	/// conditions. If serverRequestState rejects the result, nothing here runs.
	/// </summary>
	public void getRequestFriendSearch(ApiRequest.Result result){
		CommonFunc.Instance().debugLog("RequestFriendSearch");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
			return;

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			// 通信マスク表示消去
			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestFriendSearch ok res_code0");

			IDictionary ht_res = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			// Cleared before filling so that a reply without "result" leaves an empty list rather
			// than the previous page's users.
			userList.Clear ();
			if(ht_res.Contains("result")){
				CommonFunc.Instance().debugLog("result");
				IList array = (IList)ht_res["result"];
				// setSimpleUserData fills userList through the ref parameter from the "result"
				// array.
				gData.setSimpleUserData(ref userList, array, null, -1);
			}
			if(ht_res.Contains("status")){
				CommonFunc.Instance().debugLog("status");
				IDictionary ht_status = (IDictionary)ht_res["status"];
				gData.setFriendStatus(ref friendStatus, ht_status);
				// The divorce details from the status are copied onto the player's own user data.
				userData.m_user.setDivorceDttm(friendStatus.divorce_dttm);
				userData.m_user.setDivorceUserId(friendStatus.divorce_user_id);
				userData.m_user.setDivorceNum(friendStatus.divorce_num);
			}
			// Each total is updated only when the key is present and not null; otherwise the value
			// from the previous reply is kept. int.Parse throws if the text is not an integer.
			if(ht_res.Contains("total_results") &&
			   ht_res["total_results"] != null){
				total_results = int.Parse(ht_res["total_results"].ToString());
			}
			CommonFunc.Instance().debugLog("totalResult:" + total_results);
			if(ht_res.Contains("total_pages") && 
			   ht_res["total_pages"] != null){
				total_pages = int.Parse(ht_res["total_pages"].ToString());
			}
			CommonFunc.Instance().debugLog("totalPage:" + total_pages);
			if(ht_res.Contains("page") &&
			   ht_res["page"] != null){
				page = int.Parse(ht_res["page"].ToString());
			}
			CommonFunc.Instance().debugLog("nowPage:" + page);
			if(ht_res.Contains("total_assets") &&
			   ht_res["total_assets"] != null){
				userData.m_user.setTotalAsset(int.Parse(ht_res["total_assets"].ToString()));
			}
			CommonFunc.Instance().debugLog("totalAssets:" + userData.m_user.totalAsset);
			// The paging buttons appear only when there are at least two pages, so OnPageBtn
			// always has another page to move to.
			if(total_pages < 2){
				leftBtn.SetActive(false);
				rightBtn.SetActive(false);
			} else {
				leftBtn.SetActive(true);
				rightBtn.SetActive(true);
			}
			// The confirm icon is only switched on here, never off; it goes back to hidden when
			// InitView creates a new one.
			if(friendStatus != null){
				if(friendStatus.recv_friend_request > 0){
					// 確認中の人がいるので、確認依頼メッセージ
					confirmIcon.SetActive(true);
				}
			}
			setList();
		}  else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1){
			// 通信マスク表示消去
			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestFriendSearch ok res_code1");
			// 該当なしはまだ表示しない
			userList.Clear();
			total_results = 0;
			CommonFunc.Instance().debugLog("totalResult:" + total_results);
			total_pages = 0;
			CommonFunc.Instance().debugLog("totalPage:" + total_pages);
			page = 0;
			CommonFunc.Instance().debugLog("nowPage:" + page);
			CommonFunc.Instance().debugLog("totalAssets:" + userData.m_user.totalAsset);
			// total_pages was just set to 0, so this always hides both paging buttons.
			if(total_pages < 2){
				leftBtn.SetActive(false);
				rightBtn.SetActive(false);
			} else {
				leftBtn.SetActive(true);
				rightBtn.SetActive(true);
			}
			// Uses the friendStatus kept from an earlier reply, because this branch does not read
			// a status object. Either a sent or a received pending request shows the icon.
			if(friendStatus != null){
				if(friendStatus.send_friend_request > 0 ||
				   friendStatus.recv_friend_request > 0){
					// 完了という状態ではないのでこのまま進むのであれば確認が入る。
					// 確認中の人がいるので、確認依頼メッセージ
					confirmIcon.SetActive(true);
				}
			}
			// Rebuilds with the empty userList, so setList shows the no-result message and "0 /
			// 0".
			setList();
		} else {

			// 共通ネットワークエラーハンドリング処理
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseTextureDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string mStr = string.Empty;
			CommonFunc.Instance().debugLog("here");
			mStr = "検索リスト取得エラーが発生しました";

			AppManager.GetAppManager().errorWnd.ChangeExplain(mStr);
			// Clears every stored search condition, whether it is a flag, a value or an ID, and
			// turns the ID flag off, before the error window offers to reload the Friend scene at
			// the friend list.
			for(int i = 0; i < gData.m_friendSearchCateAKind.Count; i++){
				gData.m_friendSearchCateAKind[i] = false;
			}
			for(int i = 0; i < gData.m_friendSearchCateBKind.Count; i++){
				gData.m_friendSearchCateBKind[i] = string.Empty;
			}
			gData.m_friendSearchCateCKind = string.Empty;
			gData.m_friendSearchIDFlag = false;
			mouseTextureDelegate.onUpAsButton = delegate(GUI3DTextureBase g){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setFriendKind(FriendKind.FriendList);
				CommonFunc.Instance().changeScene("Friend", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseTextureDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}

	#endregion
	#endregion
}
