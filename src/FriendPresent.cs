/*
 * Shows a paged, scrollable grid of the current user's givable crops, objects, avatar items or
 * support items so one can be picked as a present for another user, and passes the pick to a
 * confirmation window. One of two Instantiate overloads attaches it under either a FriendBase or a
 * myHomeBase host, and that host decides where the back button, the confirmation and the error
 * path lead. setActive(true) builds the whole view through InitView, setTab and SetList, and
 * setActive(false) destroys it again. SetList rebuilds itemInfos for the selected tab and lays out
 * one page of cells, while the drag handlers and Update share the drag fields to scroll the list
 * with inertia. An owned-item request to the server refreshes the user data and calls SetList
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class FriendPresent : MonoBehaviour {
	//変数
	public enum Scene {
		/// <summary>
		/// States stepped through by Update. SetCircle and SetCircleWait each advance after one
		/// frame, SetItem sends the item request, SetItemWait waits for the server flag, UpdateMsk
		/// hides the load mask, and Update handles list scrolling. Init starts in Update, and
		/// nothing in this class sets the earlier states.
		/// </summary>
		SetCircle,
		SetCircleWait,
		SetItem,
		SetItemWait,
		UpdateMsk,
		Update
	}
	/// <summary>
	/// Cells per page. SetList stops creating cells after this many, and the page count is
	/// ceil(itemInfos.Count / listMax). It is also used as the second atlas index of the sense
	/// frame.
	/// </summary>
	public const int listMax = 20;
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	public bool maskFlag;
	public Scene scene;
	/// <summary>
	/// Pointer y in pixels at the moment of the press. OnListDrag and OnListTap compare later
	/// pointer positions with it to tell a tap from a drag.
	/// </summary>
	public float initTouchPos;
	/// <summary>
	/// True from the press until the pointer first moves 10 pixels or more from initTouchPos. While
	/// it is true, OnListDrag keeps isDraged false.
	/// </summary>
	public bool isInitTap;
	/// <summary>
	/// Vertical pointer change of the last drag frame. After release, Update keeps moving the list
	/// by this amount each frame and shrinks it toward zero.
	/// </summary>
	public float impact;
	/// <summary>
	/// Set on release and cleared on press or when impact reaches zero. It gates the inertia step
	/// in Update.
	/// </summary>
	public bool isImpact;
	/// <summary>
	/// Largest local y of listParent, reached when the last row sits at the window bottom. SetList
	/// computes it, and it is 0 when every row fits in the window.
	/// </summary>
	public float scrollBtmTrans;

	public int presentPageNum;									// 現在ページ番号
	public int presentMaxPage;									// 最大ページ数
	/// <summary>
	/// Index into itemInfos of the last tapped cell, or -1 when none is chosen. The cell is
	/// highlighted only while cursorTab matches the shown tab.
	/// </summary>
	public int cursorId;										// カーソル位置
	public WarehouseKind cursorTab;								// カーソルのタブ
	/// <summary>
	/// Filled by InitView. rectUVs[i] is the atlas area of textureImagePaths[i], so every
	/// textureOrder index in this class refers to this array.
	/// </summary>
	public string[] textureImagePaths;							// テクスチャパス
	public Texture2D[] texBase;									// テクスチャ
	public Texture2D texMain;									// 結合テクスチャ
	public Rect[] rectUVs;										// UV
	public Material baseMaterial;								// マテリアル
	public Material baseTextMaterial;							// テキスト用マテリアル
	public int ouid;											// 相手ユーザーID
	public UserWearAvatar wearAvatar;
	public UserStatus targetUser;								// 贈り先ユーザー
	/// <summary>
	/// Both sizes start as fractions of the screen, and Init multiplies them in place by the screen
	/// rect. They therefore hold screen units only after exactly one Init call.
	/// </summary>
	public float scrollBGWidth = 0.65675f;
	public float scrollBGHeight = 0.68425f;
	public bool initCreateFlag = true;
	/// <summary>
	/// Cells per row. SetList fixes each cell's width at 20% of the scroll width, so a row fills
	/// the window only while this stays 5.
	/// </summary>
	public int columnCnt = 5;									// 列数

	/// <summary>
	/// Init sets only one of parentBase and myHomeParentBase, depending on the Instantiate overload
	/// used, and the other stays null. Every host-dependent branch tests parentBase first.
	/// </summary>
	public FriendBase parentBase { get; private set; }			// フレンド基底
	public myHomeBase myHomeParentBase { get; private set; }	// 自分のHome
	public GameObject GUI {get; private set;}					// 2D描画テキスト用
	public GameObject listParent {get; private set;}			// 一覧表示親
	public GameObject tabParent {get; private set;}				// タブ台板
	public GameObject friendBtn {get; private set;}				// < バック
	public GameObject farmBtn {get; private set;}				// < バック
	public GameObject subjectName {get; private set;}			// タイトル
	public GameObject explainPresent {get; private set;}		// タイトル用ウィンドウ
	public GameObject background {get; private set;}			// 背景フレーム
	public List<GameObject> listTab {get; private set;}			// タブ
	public List<GameObject> listBase {get; private set;}		// 素材ボタン
	public List<GameObject> listNum {get; private set;}			// 素材総数
	public List<GameObject> listCursor {get; private set;}		// 素材カーソル
	public List<GameObject> listSenseBG {get; private set;}		// センス枠
	public List<GameObject> listSense {get; private set;}		// センスアップ
	/// <summary>
	/// Captured once in InitView. Update positions the bar relative to this y each frame.
	/// </summary>
	public Vector3 scrollBarInitPos;							// スクロールバー初期位置
	public List<GameObject> imgObjEffHavList {get; private set;}	// オブジェ効果アイコン1
	public List<GameObject> imgObjEffHpList {get; private set;}	// オブジェ効果アイコン2

	public GameObject scrollBarList {get; private set;}			// 素材スクロールバー
	public GameObject scrollUpMark {get; private set;}			// 素材スクロールマークアップ
	public GameObject scrollDownMark {get; private set;}		// 素材スクロールマークダウン

	public GameObject prevBtn {get; private set;}				// 戻る
	public GameObject nextBtn {get; private set;}				// 進む
	public GameObject pageObj {get; private set;}				// 現在ページ
	public GameObject explainListText {get; private set;}		// 素材説明

	public bool isDraged {get; private set;}					// リストドラッグフラグ
	public float moveY {get; private set;}						// リストドラッグ位置保持用
	/// <summary>
	/// Pointer y of the previous drag frame. The per-frame movement is nowY - pastY.
	/// </summary>
	public float pastY {get; private set;}						// リストドラッグ1F前位置保持用
	/// <summary>
	/// World y of the scroll window's top edge, and below it the bottom edge. SetList sets both,
	/// and the drag and inertia code clamps the list against them.
	/// </summary>
	public float dragLmtTop {get; private set;}					// リストドラッグ時の上限値記録用
	public float dragLmtBottom {get; private set;}				// リストドラッグ時の下限値記録用
	public float nowY {get; private set;}						// リストドラッグ現在位置保持用
	/// <summary>
	/// Rebuilt by setItemInfo for the selected tab. The id of each cell and cursor is an index into
	/// this list.
	/// </summary>
	public List<ItemInfo> itemInfos {get; private set;}			// 素材情報

	/// <summary>
	/// One selectable cell. rank is filled only for crops, and sense only for objects and avatar
	/// items; the other fields keep the default of zero.
	/// </summary>
	public struct ItemInfo {
		public int itemId;
		public CropRankEnum rank;
		public int num;
		public int sense;
	}

	//プログラム

	public static FriendPresent Instantiate(FriendBase parent) {
		// Creates the host object under the parent's GUI node and runs Init. Init leaves the
		// object inactive until setActive(true) is called.
		GameObject o = new GameObject("FriendPresent");
		o.transform.parent = parent.GUI.transform;
		o.AddComponent<FriendPresent>();
		o.GetComponent<FriendPresent>().Init(parent);
		return o.GetComponent<FriendPresent>();
	}
	/// <summary>
	/// Same as the FriendBase overload but binds to a myHomeBase. This changes where back, confirm
	/// and error handling lead.
	/// </summary>
	public static FriendPresent Instantiate(myHomeBase parent) {
		GameObject o = new GameObject("FriendPresent");
		o.transform.parent = parent.GUI.transform;
		o.AddComponent<FriendPresent>();
		o.GetComponent<FriendPresent>().Init(parent);
		return o.GetComponent<FriendPresent>();
	}

	/// <summary>
	/// Prepares fields and empty widget lists for a FriendBase host, then deactivates the object.
	/// No widgets exist until setActive(true) calls InitView.
	/// </summary>
	public void Init(FriendBase parent)
	{
		// スクロールバーの大きさをゲーム起動時のスクリーンサイズから決定
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		scrollBGs = new List<GameObject>();

		// Material for the scroll window frame, passed to setOnePlanePopWindow in InitView.
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);

		// Starting in Update means no item request is sent from here. Scrolling and scroll bar
		// tracking run as soon as the object is active.
		scene = Scene.Update;

		AppGameData a = AppFunc.Instance().getGameData();
		AppUserData u = AppFunc.Instance().getUserData();

		parentBase = parent;
		// -1 never equals a cell id, since cell ids start at 0.
		cursorId = -1;
		presentPageNum = 0;
		itemInfos = new List<ItemInfo>();
		listTab = new List<GameObject>();
		listBase = new List<GameObject>();
		listNum = new List<GameObject>();
		listCursor = new List<GameObject>();
		scrollBarInitPos = new Vector3();
		listSense = new List<GameObject>();
		listSenseBG = new List<GameObject>();
		imgObjEffHavList = new List<GameObject>();
		imgObjEffHpList = new List<GameObject>();

		// Unity does not call Update on an inactive object, so nothing runs until setActive(true).
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Mirror of the FriendBase Init for a myHomeBase host; only the stored parent differs.
	/// </summary>
	public void Init(myHomeBase parent) {
		// スクロールバーの大きさをゲーム起動時のスクリーンサイズから決定
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<GameObject>();
		
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		
		scene = Scene.Update;
		
		AppGameData a = AppFunc.Instance().getGameData();
		AppUserData u = AppFunc.Instance().getUserData();
		
		myHomeParentBase = parent;
		cursorId = -1;
		presentPageNum = 0;
		itemInfos = new List<ItemInfo>();
		listTab = new List<GameObject>();
		listBase = new List<GameObject>();
		listNum = new List<GameObject>();
		listCursor = new List<GameObject>();
		scrollBarInitPos = new Vector3();
		listSense = new List<GameObject>();
		listSenseBG = new List<GameObject>();
		imgObjEffHavList = new List<GameObject>();
		imgObjEffHpList = new List<GameObject>();
		
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 終了時の処理
	/// </summary>
	public void OnDestroy() {
		// Releases the atlas and the two shared materials. setActive(false) then destroys the
		// widget roots and turns the host's short menu back on.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		this.setActive(false);
	}


	/// <summary>
	/// Deactivating destroys the atlas, the materials and the widget roots, so the next activation
	/// rebuilds everything through InitView. Both branches call shortMenuActive(true,false) on
	/// whichever host is set.
	/// </summary>
	public void setActive(bool isActive) {
		this.gameObject.SetActive(isActive);
		
		if(!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(tabParent);
			Destroy (GUI);
			if(parentBase) {
				parentBase.shortMenu.shortMenuActive(true,false);
			} else if(myHomeParentBase) {
				myHomeParentBase.shortMenu.shortMenuActive(true,false);
			}
		} else {
			// Rebuilds every widget and the tabs. Assets released by the previous teardown are
			// unloaded afterwards.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			if(parentBase) {
				parentBase.shortMenu.shortMenuActive(true,false);
			} else if(myHomeParentBase) {
				myHomeParentBase.shortMenu.shortMenuActive(true,false);
			}
		}
	}

	/// <summary>
	/// Loads the GUI textures and packs them into one atlas shared through a single material. It
	/// then creates the frame, scroll window, back buttons, scroll marks, scroll bar, page counter,
	/// page buttons, title window and empty-list text, and finally the tabs. Every call creates new
	/// root objects, and setActive(false) is what destroys them.
	/// </summary>
	public void InitView()
	{
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Present;

		AppGameData a = AppFunc.Instance().getGameData();
		AppUserData u = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> GUITextOnMouseDelegate;
		GUITextOnMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> GUItextureOnMouseDelegate;
		GUItextureOnMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 position = new Vector3(0.0f,0.0f,0.0f);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;

		tabParent = new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;
		
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		// Clears the selection so no cursor is highlighted after a rebuild.
		cursorId = -1;

		initCreateFlag = false;

		// テクスチャの配列宣言
		textureImagePaths = new string[] {
			"Image/GUI/Window/window_018",					// 00:背景
			"Image/null",									// 01:カーソル
			"Image/GUI/Button/button_295_0",				// 02:もどるボタン0
			"Image/GUI/Button/button_295_1",				// 03:もどるボタン1
			"Image/GUI/Parts/parts_020",					// 04:上マーク
			"Image/GUI/Parts/parts_021",					// 05:下マーク
			"Image/GUI/Button/button_141_0",				// 06:前ページボタン0
			"Image/GUI/Button/button_142_0",				// 07:次ページボタン0
			"Image/GUI/Tab/tab_034_0",						// 08:うさぎボタン0
			"Image/GUI/Tab/tab_034_1",						// 09:うさぎボタン1
			"Image/GUI/Tab/tab_036_0",						// 10:社ボタン0
			"Image/GUI/Tab/tab_036_1",						// 11:社ボタン1
			"Image/GUI/Tab/tab_037_0",						// 12:馬ボタン0
			"Image/GUI/Tab/tab_037_1",						// 13:馬ボタン1
			"Image/GUI/Tab/tab_035_0",						// 14:きのこボタン0
			"Image/GUI/Tab/tab_035_1",						// 15:きのこボタン1
			"Image/GUI/Item/item_s",						// 16:リスト
			"Image/GUI/Parts/parts_023",					// 17:カーソル
			"Image/GUI/Item/scrollMark",					// 18:スクロールバー
			"Image/GUI/Icon/icon_021",						// 19:ランク耐性
			"Image/GUI/Icon/icon_023",						// 20:ランク耐性
			"Image/GUI/Button/button_091_0",				// 21:もどるボタン0
			"Image/GUI/Button/button_091_1",				// 22:もどるボタン1
			"Image/GUI/Parts/parts_124_2",					// 23:表示用ウィンドウ
			"Image/GUI/Button/button_up_001_0",				// 24:eff_icon1
			"Image/GUI/Button/button_stat_000_0"			// 25:eff_icon2
		};

		// Textureの読み込み
		texBase = new Texture2D[textureImagePaths.Length];
		// Each index here is the index that textureOrder uses below. Reordering the path array
		// changes which image every widget gets.
		for (int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		// テクスチャ結合
		texMain = new Texture2D(0, 0);
		// PackTextures, with 1 pixel of padding and at most 4096 pixels per side, returns one UV
		// rect per input in input order. getGUI3DRectArray relies on that order when it looks
		// rects up by index.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		//マテリアル(板ポリの元)の作成
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		//Textureの破棄
		for (int i = 0; i < textureImagePaths.Length; ++i) {
			// The atlas now holds the pixels, so the source references are dropped before the
			// collection.
			texBase[i] = null;
		}
		
		// リビルド
		System.GC.Collect();

		Rect[] rects = new Rect[1];
		int[] textureOrder;
		rects = new Rect[1];
		textureOrder = new int[] { 0 };
		// textureOrder lists atlas indices, one per visual state of a widget. getGUI3DRectArray
		// turns them into rects, here a single rect for the frame.
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		
		// フレームTexture
		background = GUI3DTextureBase.Instantiate(
			(int)0,			// ID
			new Vector3(0.0f,0.0f,10.0f),
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// baseMaterial is replaced by the frame renderer's shared material. All later widgets use
		// that material, and OnDestroy destroys it.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// The frame and the scroll window get the list drag handlers, so dragging anywhere on them
		// scrolls the list, not only on cells.
		GUItextureOnMouseDelegate.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
		GUItextureOnMouseDelegate.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
		GUItextureOnMouseDelegate.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
		
		// スクロールフレームTexture
		AppTextureData t = AppFunc.Instance().getTextureData();
		CommonFunc.Instance().setOnePlanePopWindow(t.scrollPath["parts_043"],
		                                           t.scrollTexture["parts_043"],
		                                           this.scrollBGWidth,
		                                           this.scrollBGHeight,
		                                           0,
		                                           this.scrollBGs,
		                                           this.parentScrollBG,
		                                           a.m_ScaleGUI,
		                                           this.matScrollBG,
		                                           FilterMode.Point,
		                                           true,
		                                           GUItextureOnMouseDelegate);
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3705f, 0.4359f, background.transform.position.z));
		parentScrollBG.transform.Translate(0, 0, 10.0f);

		// The shared delegate object is cleared and refilled before each widget group, so each
		// group is created with only the callbacks assigned just before its Instantiate calls.
		GUItextureOnMouseDelegate.onDown = null;
		GUItextureOnMouseDelegate.onDrag = null;
		GUItextureOnMouseDelegate.onUp = null;

		// Back buttons switch to frame 1 on press and to frame 0 on release or exit; a full tap
		// runs OnBack.
		GUItextureOnMouseDelegate.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		GUItextureOnMouseDelegate.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		GUItextureOnMouseDelegate.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		GUItextureOnMouseDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBack);


		// 戻る > ボタン
		rects = new Rect[2];
		textureOrder = new int[] { 2, 3 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		friendBtn = GUI3DTextureBase.Instantiate(
			(int)0,			// ID
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);

		// Placed from the point (1,1) passed to setGUI3DPosition, then shifted left and down by
		// half its own size with a tiny negative z.
		friendBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f,1.0f,background.transform.position.z));
		friendBtn.transform.Translate(-friendBtn.transform.localScale.x/2, -friendBtn.transform.localScale.y/2, -0.0001f);
		friendBtn.transform.parent = GUI.transform;
		// Hidden until SetInfo shows the button that matches the host.
		friendBtn.SetActive(false);

		// 戻る > ボタン
		rects = new Rect[2];
		textureOrder = new int[] { 21, 22 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		farmBtn = GUI3DTextureBase.Instantiate(
			(int)0,			// ID
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		
		// Shares the friend button's spot, and SetInfo shows only one of the two.
		farmBtn.transform.position = friendBtn.transform.position;
		farmBtn.transform.parent = GUI.transform;
		farmBtn.SetActive(false);


		GUItextureOnMouseDelegate.onDown = null;
		GUItextureOnMouseDelegate.onUp = null;
		GUItextureOnMouseDelegate.onExit = null;
		GUItextureOnMouseDelegate.onUpAsButton = null;

		// 上マーク
		rects = new Rect[1];
		textureOrder = new int[] { 4 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		
		scrollUpMark = GUI3DTextureBase.Instantiate(
			(int)0,			// ID
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		float x = 0;
		// Moves up from the window center by half the window height minus half the mark height,
		// which puts the mark's top edge on the window's top edge.
		float y = ((float)scrollBGHeight/2) - (scrollUpMark.transform.localScale.y/2);
		scrollUpMark.transform.Translate(x, y, -0.0001f);
		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		scrollUpMark.SetActive(false);
		
		// 下マーク
		rects = new Rect[1];
		textureOrder = new int[] { 5 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		
		scrollDownMark = GUI3DTextureBase.Instantiate(
			(int)0,			// ID
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		x = 0;
		// Mirror of the up mark, so its bottom edge lies on the window's bottom edge.
		y = -((float)scrollBGHeight/2) + (scrollDownMark.transform.localScale.y/2);
		scrollDownMark.transform.Translate(x, y, -0.0001f);
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive(false);
		
		// リストスクロールバー
		rects = new Rect[1];
		textureOrder = new int[] { 18 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		scrollBarList = GUI3DTextureBase.Instantiate(
			(int)0,
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The bar's center starts at the window's top-right corner; Update only changes its y
		// afterwards.
		scrollBarList.transform.Translate(this.scrollBGWidth / 2, this.scrollBGHeight / 2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);

		scrollBarInitPos = scrollBarList.transform.position;

		string s;

		// ページ数表示
		s = string.Empty;
		pageObj = GUI3DTextBase.Instantiate(
			(int)0,
			s,
			position,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			58,
			Color.black,
			GUITextOnMouseDelegate,
			null);
		pageObj.transform.position = background.transform.position;
		// Moved to the frame's bottom-left corner, then to 37.05% across and 83.43% up the frame.
		pageObj.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0.0f);
		x = background.transform.localScale.x * 0.3705f;
		y = background.transform.localScale.y * 0.8343f;
		pageObj.transform.Translate(x, y, -0.0001f);
		pageObj.layer = 2;
		pageObj.transform.parent = GUI.transform;
		// Text material captured from the page counter and reused by the text widgets created
		// later.
		baseTextMaterial = pageObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// Both page buttons call OnPage, which tells them apart by id: 0 for previous and 1 for
		// next.
		GUItextureOnMouseDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPage);
		
		// 前ページ
		rects = new Rect[1];
		textureOrder = new int[] { 6 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		prevBtn = GUI3DTextureBase.Instantiate(
			(int)0,			// ID
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		prevBtn.transform.position = pageObj.transform.position;
		// Previous sits 20% of the scroll width left of the counter, and next sits the same
		// distance to the right.
		x = -this.scrollBGWidth * 0.2f;
		y = 0;
		prevBtn.transform.Translate(x, y, 0.0f);
		prevBtn.transform.parent = GUI.transform;
		prevBtn.SetActive(false);
		
		// 次ページ
		rects = new Rect[1];
		textureOrder = new int[] {7 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		nextBtn = GUI3DTextureBase.Instantiate(
			(int)1,			// ID
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		nextBtn.transform.position = pageObj.transform.position;
		x = this.scrollBGWidth * 0.2f;
		y = 0;
		nextBtn.transform.Translate(x, y, 0.0f);
		nextBtn.transform.parent = GUI.transform;
		nextBtn.SetActive(false);

		GUItextureOnMouseDelegate.onUpAsButton = null;

		rects = new Rect[1];
		textureOrder = new int[] { 23 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		
		explainPresent = GUI3DTextureBase.Instantiate(
			(int)0,			// ID
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		explainPresent.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.86f,0.7f,background.transform.position.z));
		
		x = 0;
		y = 0;
		
		explainPresent.transform.Translate(x, y, -0.0001f);
		explainPresent.transform.parent = GUI.transform;
		
		// Placeholder title; SetInfo replaces it with one that starts with the recipient's name.
		s = "さんに\n何を贈りますか？";
		
		subjectName = GUI3DTextBase.Instantiate(
			(int)0,
			s,
			position,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			48,
			Color.black,
			GUITextOnMouseDelegate,
			null);
		subjectName.transform.position = explainPresent.transform.position;
		subjectName.transform.Translate(-explainPresent.transform.localScale.x/2, -explainPresent.transform.localScale.y/2, 0.0f);
		x = explainPresent.transform.localScale.x * 0.5f;
		y = explainPresent.transform.localScale.y * 0.4f;
		subjectName.transform.Translate(x, y, -0.0001f);
		subjectName.layer = 2;
		subjectName.transform.parent = GUI.transform;

		s = string.Empty;
		explainListText = GUI3DTextBase.Instantiate(
			(int)0,
			s,
			position,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			52,
			Color.black,
			GUITextOnMouseDelegate,
			baseTextMaterial);
		// The empty-list message is centered on the scroll window and stays blank while cells
		// exist.
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0, 0, -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;
		
		// Tabs come last because tabCreate needs rectUVs, baseMaterial, background and tabParent
		// from above.
		setTab();
	}

	/// <summary>
	/// Recreates the four tabs after making sure the stored warehouse kind is one of them.
	/// </summary>
	public void setTab() {
		AppGameData a = AppFunc.Instance().getGameData();

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		CommonFunc.Instance().parenrCancelArray(listTab);
		
		// タブ検証
		if( a.m_warehouseKind != WarehouseKind.Crop &&
		   a.m_warehouseKind != WarehouseKind.Object &&
		   a.m_warehouseKind != WarehouseKind.Avatar &&
		   a.m_warehouseKind != WarehouseKind.Item ) {
			// Any other stored kind falls back to Crop, so one tab is always selected.
			a.setWarehouseKind(WarehouseKind.Crop);
		}
		// タブ作成
		tabCreate(0,  8, WarehouseKind.Crop);
		tabCreate(1, 10, WarehouseKind.Object);
		tabCreate(2, 12, WarehouseKind.Avatar);
		tabCreate(3, 14, WarehouseKind.Item);
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// Creates one tab whose id is the numeric WarehouseKind, so OnTab can cast it back. Tabs sit
	/// in a row starting at the point (0.0316, 0.8875): id 2 moves right by 2.5 tab widths, so its
	/// left edge lies two widths from that point.
	/// </summary>
	public void tabCreate(int id, int imgIdx, WarehouseKind kind) {
		AppGameData a = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> GUItextureOnMouseDelegate;
		GUItextureOnMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position = new Vector3(0.0f,0.0f,0.0f);
		
		GUItextureOnMouseDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnTab);
		
		Rect[] rects = new Rect[2];
		int[] textureOrder = new int[] { imgIdx, (imgIdx + 1) };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
		GameObject g = GUI3DTextureBase.Instantiate(
			(int)kind,			// ID
			position,
			rects,
			textureImagePaths[textureOrder[0]], // テクスチャ名
			baseMaterial,		// マテリアル
			a.m_ScaleGUI,		// 大きさ
			GUItextureOnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		g.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0316f,0.8875f,background.transform.position.z));
		
		float x, y;
		
		x = (g.transform.localScale.x/2) + (g.transform.localScale.x * id);
		y = (g.transform.localScale.y/2);
		g.transform.Translate(x, y, -0.0001f);
		g.transform.parent = tabParent.transform;

		// Frame 0 marks the selected tab and frame 1 the others. OnTab uses the same mapping.
		if(a.m_warehouseKind == kind) {
			g.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		} else {
			g.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		
		this.listTab.Add(g);
	}

	/// <summary>
	/// Stores the recipient, puts the name into the title, and shows the back button for the
	/// current host. It uses subjectName and the back buttons, so InitView must have run first.
	/// </summary>
	public void SetInfo(UserStatus data) {
		string s = string.Empty;

		this.targetUser = data;
		
		s = targetUser.name + "さんに\n何を贈りますか？";
		
		subjectName.GetComponent<GUI3DTextBase>().ChangeText(s);

		if(parentBase != null) {
			friendBtn.SetActive(true);
		} else if(myHomeParentBase != null) {
			farmBtn.SetActive(true);
		}
	}

	public void setOUID(int id) {
		this.ouid = id;
	}

	/// <summary>
	/// Refills itemInfos from the user data for the selected tab, leaving out anything marked
	/// ungivable == 1. Entries follow the order of the user data lists, and SetList pages through
	/// the result.
	/// </summary>
	public void setItemInfo() {
		AppGameData a = AppFunc.Instance().getGameData();
		AppUserData u = AppFunc.Instance().getUserData();
		
		itemInfos.Clear();
		
		// info is a struct, so each Add stores a copy. Reusing the variable for the next rank does
		// not change entries already added.
		ItemInfo info;
		switch(a.m_warehouseKind) {
		case WarehouseKind.Crop:
			foreach(UserHaveCrop c in u.m_haveCrop) {
				AppCrop d = a.getCropData(c.cropId);
				
				if(d.ungivable == 1) {
					continue;
				} else {
					info = new ItemInfo();
					info.itemId = c.cropId;
					
					// Each rank with a positive count becomes its own entry, in Seed, B, A, S
					// order. For example, 3 seeds and 2 rank A of one crop give two entries with
					// the same itemId.
					if(c.seedNum > 0) {
						info.num = c.seedNum;
						info.rank = CropRankEnum.Seed;
						itemInfos.Add(info);
					}
					if(c.rankBNum > 0) {
						info.num = c.rankBNum;
						info.rank = CropRankEnum.B;
						itemInfos.Add(info);
					}
					if(c.rankANum > 0) {
						info.num = c.rankANum;
						info.rank = CropRankEnum.A;
						itemInfos.Add(info);
					}
					if(c.rankSNum > 0) {
						info.num = c.rankSNum;
						info.rank = CropRankEnum.S;
						itemInfos.Add(info);
					}
				}
			}
			break;
		case WarehouseKind.Object:
			foreach(UserHaveObject o in u.m_haveObject) {
				AppObject d = a.getObjectData(o.objectId);

				if(d.ungivable == 1) {
					continue;
				} else {
					info = new ItemInfo();
					info.itemId = o.objectId;
					info.num = o.num;
					// For objects the sense value is the object's addAtr; for avatar items it is
					// atr.
					info.sense = a.getObjectData(o.objectId).addAtr;
					itemInfos.Add(info);
				}
			}
			break;
		case WarehouseKind.Avatar:
			foreach(UserHaveAvatar av in u.m_haveAvatar) {
				AppAvatar d = a.getAvatarData(av.avatarId);
				
				if(d.ungivable == 1) {
					continue;
				} else {
					// A single owned copy that is currently worn is left out. With two or more
					// copies, the avatar item stays listed with its full count.
					if(av.num == 1) {
						bool wearingAvatarFlag = false;
						foreach(int wearAvatarId in u.m_wearAvatar.itemIds) {
							if( wearAvatarId == av.avatarId) {
								wearingAvatarFlag = true;
								break;
							}
						}
						if(wearingAvatarFlag) {
							continue;
						}
					}

					info = new ItemInfo();
					info.itemId = av.avatarId;
					info.num = av.num;
					info.sense = a.getAvatarData(av.avatarId).atr;
					itemInfos.Add(info);
				}
			}
			break;
		case WarehouseKind.Item:
			foreach(UserItem i in u.m_item) {
				AppItem d = a.getItemData(i.itemId);
				
				if(d.ungivable == 1) {
					continue;
				} else {

					info = new ItemInfo();
					info.itemId = i.itemId;
					info.num = i.num;
					itemInfos.Add(info);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Rebuilds one page of cells for the selected tab. It refreshes itemInfos, clamps the page,
	/// and updates the counter and page buttons. For each cell it creates a base tile, count text,
	/// sense frame and text, a cursor and two effect icons. Afterwards it derives the scroll limits
	/// and shows the down mark and scroll bar when the last row goes below the window.
	/// </summary>
	public void SetList() {
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData a = AppFunc.Instance().getGameData();
		AppUserData u = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> GUITextOnMouseDelegate;
		GUITextOnMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> GUItextureOnMouseDelegate;
		GUItextureOnMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position = new Vector3(0.0f,0.0f,0.0f);

		string sText;
		float x, y;
		Rect[] rects;
		int[] textureOrder;
		GameObject o;

		int cnt = 0;
		
		// Stops any inertia left over from the previous list.
		impact = 0;

		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listNum);
		CommonFunc.Instance().parenrCancelArray(listCursor);
		CommonFunc.Instance().parenrCancelArray(listSense);
		CommonFunc.Instance().parenrCancelArray(listSenseBG);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHavList);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHpList);
		// Returns the list to its unscrolled position. scrollBtmTrans and the drag checks measure
		// from local y 0.
		listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		// All new widgets start slightly in front of the scroll window before being moved.
		position = new Vector3(0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f);
		
		setItemInfo();
		
		// For example, 45 entries give ceil(45/20) = 3 pages, and 0 entries give 0 pages.
		presentMaxPage = (int)System.Math.Ceiling(itemInfos.Count/(float)listMax);
		// A page past the end falls back to the last page, or to 0 when there are no pages.
		if(presentPageNum > presentMaxPage - 1) {
			presentPageNum = System.Math.Max(presentMaxPage - 1, 0);
		}
		
		// The counter reads page/max, for example 2/3, and with no entries it reads 0/0.
		sText = (presentPageNum+1) +"";
		if(itemInfos.Count <= 0) {
			sText = "0";
		}
		sText = sText +"/"+ presentMaxPage;
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(sText);
		
		// Previous shows only when there are several pages and this is not the first; next shows
		// only when there are several pages and this is not the last.
		if(presentMaxPage > 1) {
			if(presentPageNum <= 0) {
				prevBtn.SetActive(false);
			} else {
				prevBtn.SetActive(true);
			}
		}else{
			prevBtn.SetActive(false);
		}
		
		if(presentMaxPage > 1) {
			if(presentMaxPage - (presentPageNum+1) <= 0) {
				nextBtn.SetActive(false);
			} else {
				nextBtn.SetActive(true);
			}
		}else{
			nextBtn.SetActive(false);
		}
		
		if(presentMaxPage <= 0) {
			pageObj.SetActive(false);
		}else{
			pageObj.SetActive(true);
		}
		
		// i is the index into itemInfos and becomes the cell and cursor id, while cnt counts the
		// cells on this page. Page 1 starts at i = 20 with cnt = 0.
		for(int i = (presentPageNum * listMax); i < itemInfos.Count; i++) {
			
			GUItextureOnMouseDelegate.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
			GUItextureOnMouseDelegate.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
			GUItextureOnMouseDelegate.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
			GUItextureOnMouseDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnListTap);
			
			rects = new Rect[1];
			textureOrder = new int[] { 16 };				// リスト枠テクスチャ番号を指定
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);

			GameObject gBase = GUI3DTextureBase.Instantiate(
				(int)i,			// ID
				position,
				rects,
				textureImagePaths[textureOrder[0]], // テクスチャ名
				baseMaterial,		// マテリアル
				a.m_ScaleGUI,		// 大きさ
				GUItextureOnMouseDelegate,
				GUIDefine.GUIAnchor.MiddleCenter,
				false,
				-1);
			
			gBase.transform.position = parentScrollBG.transform.position;
			// Each cell is scaled so its width is 20% of the scroll window. It is then placed from
			// the window's top-left corner by column cnt % columnCnt and row cnt / columnCnt, so
			// cnt 7 lands in column 2, row 1.
			float tScale = (this.scrollBGWidth * 0.2f)/ gBase.transform.localScale.x;
			gBase.transform.localScale = new Vector3(gBase.transform.localScale.x * tScale,gBase.transform.localScale.y * tScale,1);
			x = -(scrollBGWidth/2) + (gBase.transform.localScale.x/2);
			y = (scrollBGHeight/2) - (gBase.transform.localScale.y/2);
			gBase.transform.Translate(x, y, 0);
			x = gBase.transform.localScale.x * (cnt % this.columnCnt);
			y = -gBase.transform.localScale.y * (cnt / this.columnCnt);
			gBase.transform.Translate(x, y, -0.0001f);
			gBase.transform.parent = listParent.transform;
			
			// The tile image depends on the tab; crops also pass the rank, so each rank entry
			// shows its own image.
			switch(a.m_warehouseKind) {
			case WarehouseKind.Crop:
				gBase.GetComponent<GUI3DTextureBase>().setDlCropTexture(itemInfos[i].itemId, TextureSizeKind.S, itemInfos[i].rank);
				break;
			case WarehouseKind.Object:
				gBase.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, itemInfos[i].itemId, TextureSizeKind.S, 0);
				break;
			case WarehouseKind.Avatar:
				gBase.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(itemInfos[i].itemId, TextureSizeKind.S, 0);
				break;
			case WarehouseKind.Item:
				gBase.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, itemInfos[i].itemId, TextureSizeKind.S, 0);
				break;
			}
			
			listBase.Add(gBase);

			GUItextureOnMouseDelegate.onDown = null;
			GUItextureOnMouseDelegate.onDrag = null;
			GUItextureOnMouseDelegate.onUp = null;
			GUItextureOnMouseDelegate.onUpAsButton = null;
			
			//素材数の設定
			ItemInfo info = itemInfos[i];
			sText = info.num.ToString();
			
			GameObject gNum = GUI3DTextBase.Instantiate(
				(int)0,
				sText,
				position,
				TextAnchor.MiddleRight,
				TextAlignment.Right,
				38,
				Color.black,
				GUITextOnMouseDelegate,
				baseTextMaterial);
			
			// Placed at 88.91% across and 15.81% up from the cell's bottom-left corner, and
			// right-aligned.
			gNum.transform.position = listBase[cnt].transform.position;
			gNum.transform.Translate(-listBase[cnt].transform.localScale.x/2, -listBase[cnt].transform.localScale.y/2, 0.0f);
			x = listBase[cnt].transform.localScale.x * 0.8891f;
			y = listBase[cnt].transform.localScale.y * 0.1581f;

			gNum.transform.Translate(x, y, -0.0001f);
			gNum.layer = 2;
			gNum.transform.parent = listParent.transform;
			listNum.Add(gNum);

			// センス枠の作成	
			rects = new Rect[2];
			// Two frames, atlas index 19 and index listMax, which is 20. ChangeTexture picks frame
			// 0 for avatar items and frame 1 for objects.
			textureOrder = new int[] { 19, FriendPresent.listMax };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
			GameObject gSenseBG = GUI3DTextureBase.Instantiate(
				(int)0,			// ID
				position,
				rects,
				textureImagePaths[textureOrder[0]], // テクスチャ名
				baseMaterial,		// マテリアル
				a.m_ScaleGUI,		// 大きさ
				GUItextureOnMouseDelegate,
				GUIDefine.GUIAnchor.MiddleCenter,
				false,
				-1);
			
			gSenseBG.transform.position = listBase[cnt].transform.position;
			gSenseBG.transform.Translate(-listBase[cnt].transform.localScale.x/2, -listBase[cnt].transform.localScale.y/2, -0.0001f);
			x = gSenseBG.transform.localScale.x * 0.5f;
			y = listBase[cnt].transform.localScale.y * 0.9f;
			gSenseBG.transform.Translate(x, y, 0);
			gSenseBG.layer = 2;
			gSenseBG.transform.parent = listParent.transform;
			
			if(a.m_warehouseKind == WarehouseKind.Avatar) {
				gSenseBG.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			} else if(a.m_warehouseKind == WarehouseKind.Object) {
				gSenseBG.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			} else {
				gSenseBG.SetActive(false);
			}
			
			// The frame ends up hidden on every tab, and so does the sense text below.
			gSenseBG.SetActive(false);
			listSenseBG.Add(gSenseBG);
			
			// センスアップ数値
			int addSense = itemInfos[i].sense;
			
			//センスの設定
			if(a.m_warehouseKind == WarehouseKind.Avatar ||
			   a.m_warehouseKind == WarehouseKind.Object) {
				// For example, a sense of 3 gives センス+3; crops and items get empty text.
				sText = "センス+" + addSense;
			} else {
				sText = string.Empty;
			}
			
			GameObject gSense = GUI3DTextBase.Instantiate(
				(int)0,
				sText,
				position,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				30,
				Color.black,
				GUITextOnMouseDelegate,
				baseTextMaterial);
			gSense.transform.position = listSenseBG[cnt].transform.position;
			gSense.transform.Translate(0, 0, -0.0001f);
			gSense.layer = 2;
			gSense.transform.parent = listParent.transform;
			
			gSense.SetActive(false);
			
			listSense.Add(gSense);
			// カーソルの作成	
			rects = new Rect[1];
			textureOrder = new int[] { 17 };				// カーソルテクスチャ番号を指定
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureOrder);
			// The cursor id equals the cell id, so OnListTap finds the cursor to show by comparing
			// ids with cursorId.
			GameObject gCursor = GUI3DTextureBase.Instantiate(
				(int)i,			// ID
				position,
				rects,
				textureImagePaths[textureOrder[0]], // テクスチャ名
				baseMaterial,		// マテリアル
				a.m_ScaleGUI,		// 大きさ
				GUItextureOnMouseDelegate,
				GUIDefine.GUIAnchor.MiddleCenter,
				false,
				-1);
			gCursor.transform.position = listBase[cnt].transform.position;
			// Scaled so the cursor is exactly as wide as its cell.
			tScale = listBase[cnt].transform.localScale.x / gCursor.transform.localScale.x;
			gCursor.transform.localScale = new Vector3(gCursor.transform.localScale.x * tScale,gCursor.transform.localScale.y * tScale,1);
			
			gCursor.transform.Translate(0, 0, -0.0001f);
			gCursor.layer = 2;
			gCursor.transform.parent = listParent.transform;
			gCursor.SetActive(false);
			
			// A highlight reappears after a rebuild only on the tab where the cell was chosen.
			if(this.cursorTab == a.m_warehouseKind) {
				if(this.cursorId == i) {
					gCursor.SetActive(true);
				}
			}
			
			listCursor.Add(gCursor);
			
			// 下付の作成
			// アイテムのImageを作成
			bool isActiveEvent = false;
			if(a.m_warehouseKind == WarehouseKind.Crop &&
			   a.getEventActive(EventKind.RankHarvest) ) {
				int i1 = a.getEventInfo(EventKind.RankHarvest).id;
				if(i1 != -1) {
					isActiveEvent = a.getEventCropInfoActive(i1, itemInfos[i].itemId);
				}
			}
			
			CommonFunc.Instance().debugLog(isActiveEvent);
			
			// Every tab except Object passes Crop as the item kind.
			ItemKind itemKind = ItemKind.Crop;
			if(a.m_warehouseKind == WarehouseKind.Object) {
				itemKind = ItemKind.Object;
			}
			
			// Two effect icons, with atlas indices 24 and 25 and z offsets of -0.0001 and -0.0002,
			// are added to their own lists under listParent.
			CommonFunc.Instance().setObjectEffectImageIcon(itemInfos[i].itemId,
			                                               EventKind.ObjectHarvest,
			                                               itemKind,
			                                               gCursor,
			                                               listBase[cnt],
			                                               imgObjEffHavList,
			                                               24,
			                                               -0.0001f,
			                                               this.rectUVs,
			                                               this.textureImagePaths,
			                                               this.baseMaterial,
			                                               GUItextureOnMouseDelegate,
			                                               listParent,
			                                               0);

			CommonFunc.Instance().setObjectEffectImageIcon(itemInfos[i].itemId,
			                                               EventKind.ObjectFAH,
			                                               itemKind,
			                                               gCursor,
			                                               listBase[cnt],
			                                               imgObjEffHpList,
			                                               25,
			                                               -0.0002f,
			                                               this.rectUVs,
			                                               this.textureImagePaths,
			                                               this.baseMaterial,
			                                               GUItextureOnMouseDelegate,
			                                               listParent,
			                                               0);

			cnt++;
			
			// At most listMax cells are created per page, even when more entries follow.
			if(cnt >= FriendPresent.listMax) {
				break;
			}
		}
		
		sText = string.Empty;

		// With no cells, the message names the current tab's category.
		if(listBase.Count <= 0) {
			string sTab = string.Empty;
			switch(a.m_warehouseKind) {
			case WarehouseKind.Crop:
				sTab = "作物";
				break;
			case WarehouseKind.Object:
				sTab = "オブジェ";
				break;
			case WarehouseKind.Avatar:
				sTab = "アバターアイテム";
				break;
			case WarehouseKind.Item:
				sTab = "アイテム";
				break;
			}
			sText = "ここにはプレゼントできる" + sTab + "が並びます。\n現在プレゼントできる" + sTab + "はありません。\n";
		}

		explainListText.GetComponent<GUI3DTextBase>().ChangeText(sText);
		
		scrollBtmTrans = 0;
		if(listBase.Count > 0) {
			// For example, 12 cells in 5 columns make 3 rows. With a cell height of 100 and a
			// window height of 250, scrollBtmTrans = 300 - 250 = 50. A list shorter than the
			// window gives 0.
			scrollBtmTrans = (listBase[0].transform.localScale.y * (float)System.Math.Ceiling(((float)listBase.Count/(float)this.columnCnt))) - (float)scrollBGHeight;
			if(scrollBtmTrans < 0) {
				scrollBtmTrans = 0;
			}
		}
		
		// Window edges in world y, used by every later clamp.
		dragLmtTop = this.parentScrollBG.transform.position.y + ((float)scrollBGHeight/2);
		dragLmtBottom = this.parentScrollBG.transform.position.y - ((float)scrollBGHeight/2);
		
		scrollUpMark.SetActive(false);
		
		if(listBase.Count > 0) {
			// The down mark shows when the last cell's bottom edge, raised by 30% of its height,
			// is still below the window bottom. An overflow under 30% of a cell keeps it hidden.
			if(dragLmtBottom <= listBase[listBase.Count-1].transform.position.y - (listBase[listBase.Count-1].transform.localScale.y/2) + listBase[listBase.Count-1].transform.localScale.y*0.3f) {
				scrollDownMark.SetActive(false);
			} else {
				scrollDownMark.SetActive(true);
			}
		} else {
			scrollDownMark.SetActive(false);
		}

		scrollBarList.SetActive(false);
		
		if(listBase.Count > 0) {
			// The scroll bar shows as soon as the last cell's bottom edge is below the window
			// bottom at all.
			if(dragLmtBottom > listBase[listBase.Count-1].transform.position.y - (listBase[listBase.Count-1].transform.localScale.y/2)) {
				scrollBarList.SetActive(true);
			}
		}

		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Button feedback: frame 1 while pressed, frame 0 on release or when the pointer leaves.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Tears this view down first, then reopens the friend list or the home profile depending on
	/// the host.
	/// </summary>
	public void OnBack(GUI3DTextureBase gui) {
		impact = 0;

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		
		AppGameData a = AppFunc.Instance().getGameData();

		this.setActive(false);
		if(parentBase) {
			a.setFriendKind(FriendKind.FriendList);
			
			parentBase.friendList.setActive(true);
			parentBase.friendList.scene = FriendList.Scene.Circle;
		} else if(myHomeParentBase) {
			a.setHomeKind(HomeKind.Profile);
			myHomeParentBase.myProfile.setActive(true);
			myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
		}
	}

	/// <summary>
	/// Ignores taps on the tab that is already selected. Otherwise it stores the kind from the tab
	/// id, updates the tab frames, returns to page 0 and rebuilds the list.
	/// </summary>
	public void OnTab(GUI3DTextureBase gui) {
		AppGameData a = AppFunc.Instance().getGameData();
		AppUserData u = AppFunc.Instance().getUserData();

		if(gui.id == (int)a.m_warehouseKind) {
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		a.setWarehouseKind((WarehouseKind)gui.id);
		
		for(int i = 0; i < listTab.Count; i++) {
			if((int)(a.m_warehouseKind) == listTab[i].GetComponent<GUI3DTextureBase>().id) {
				listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);

				CommonFunc.Instance().debugLog("true:"+i);
			} else {
				listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);

				CommonFunc.Instance().debugLog("false:"+i);
			}
		}
		
		presentPageNum = 0;

		impact = 0;

		SetList();

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// For example, on page 2 of 3 (presentPageNum 1), next gives 2, and another next stays at 2
	/// through the clamp.
	/// </summary>
	public void OnPage(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		AppGameData a = AppFunc.Instance().getGameData();
		
		switch(gui.id) {
		case 0:
			presentPageNum--;
			if(presentPageNum < 0) {
				presentPageNum = 0;
			}
			break;
		case 1:
			presentPageNum++;
			if(presentPageNum+1 > presentMaxPage) {
				presentPageNum = presentMaxPage-1;
			}
			break;
		}

		impact = 0;
		
		SetList();
	}
	
	/// <summary>
	/// Starts a gesture by recording the press point and stopping any running inertia.
	/// </summary>
	public void OnListDown (GUI3DTextureBase gui) {
		AppGameData a = AppFunc.Instance().getGameData();
		
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;

		impact = 0;
		
		isImpact = false;
	}
	
	/// <summary>
	/// Release starts inertia in Update with the last drag delta stored in impact.
	/// </summary>
	public void OnListUp (GUI3DTextureBase gui) {
		isImpact = true;
	}

	/// <summary>
	/// Opens the confirm window for the tapped cell unless the touch was a drag, landed outside the
	/// scroll window vertically, or ended more than a tenth of the screen height from where it
	/// began (113.6 pixels on a 1136 pixel tall screen). The cursor loop at the end runs in every
	/// case and shows only the cursor whose id equals cursorId.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui) {
		AppGameData a = AppFunc.Instance().getGameData();
		AppUserData u = AppFunc.Instance().getUserData();
		
		if (!isDraged) {
			// Mouse y is shifted down by half the screen height before it is compared with the
			// window's world edges. Taps above or below the window return here.
			if( this.parentScrollBG.transform.position.y - (scrollBGHeight/2) > Input.mousePosition.y - a.m_screen_height/2 ||
			   this.parentScrollBG.transform.position.y + (scrollBGHeight/2) < Input.mousePosition.y - a.m_screen_height/2 ) {
				return;
			}
			
			if(System.Math.Abs(this.initTouchPos - Input.mousePosition.y) > (a.m_screen_height/10f) ) {
				return;
			}
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			CommonFunc.Instance().debugLog(gui.id);
			
			impact = 0;
			
			cursorId = gui.id;
			cursorTab = a.m_warehouseKind;
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			// The recipient id is taken from targetUser, so SetInfo must have run before a tap.
			ouid = targetUser.id;
			
			if(parentBase != null) {
				parentBase.friendPresentConfirm.setActive(true);
				
				// gui.id is the global index into itemInfos set in SetList, so it picks the right
				// entry on any page.
				parentBase.friendPresentConfirm.setItem(ouid,
				                                        targetUser,
				                                        itemInfos[gui.id].itemId,
				                                        a.m_warehouseKind,
				                                        itemInfos[gui.id].num,
				                                        itemInfos[gui.id].rank);
				parentBase.friendPresentConfirm.Rise();
			} else if(myHomeParentBase != null) {
				myHomeParentBase.friendPresentConfirm.setActive(true);
				
				myHomeParentBase.friendPresentConfirm.setItem(ouid,
				                                        targetUser,
				                                        itemInfos[gui.id].itemId,
				                                        a.m_warehouseKind,
				                                        itemInfos[gui.id].num,
				                                        itemInfos[gui.id].rank);
				myHomeParentBase.friendPresentConfirm.Rise();
			}
		}
		
		foreach(GameObject g in listCursor) {
			if(cursorId == g.GetComponent<GUI3DTextureBase>().id) {
				g.SetActive(true);
				} else {
				g.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Moves the list by the pointer's change in y since the last frame. It snaps to the top (0) or
	/// the bottom (scrollBtmTrans) when the move would pull the first cell's top below the window
	/// top or the last cell's bottom above the window bottom. It also decides whether the gesture
	/// counts as a drag and records impact for inertia after release.
	/// </summary>
	private void OnListDrag (GUI3DTextureBase gui) {
		AppGameData a = AppFunc.Instance().getGameData();
		
		nowY = Input.mousePosition.y;
		
		// 一番下、一番上のアイテムの位置でのリストドラッグ位置の算出
		float fTop;
		if(this.listBase.Count > 0) {
			fTop = this.listBase[0].transform.position.y + (this.listBase[0].transform.localScale.y /2);
		} else {
			fTop = this.dragLmtTop;
		}
		
		float fBottom;
		if(this.listBase.Count > 0) {
			fBottom = this.listBase[this.listBase.Count - 1].transform.position.y - (this.listBase[this.listBase.Count - 1].transform.localScale.y /2);
		} else {
			fBottom = this.dragLmtBottom;
		}
		
		// For example, with the window top at 200, the first cell's top at 205 and the pointer
		// moving down 10, 200 > 195, so the list snaps to local y 0.
		if(this.dragLmtTop > (fTop + (nowY - pastY)) ||
		   this.dragLmtBottom < (fBottom + (nowY - pastY)) ) {
			if(this.dragLmtTop > (fTop + (nowY - pastY)) ) {
				moveY = 0;
			} else {
				moveY = scrollBtmTrans;
			}
		} else {
			moveY = this.listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		
		this.listParent.transform.localPosition = new Vector3(this.listParent.transform.localPosition.x,moveY,this.listParent.transform.localPosition.z);
		
		// Any frame with movement counts as a drag, unless isInitTap holds and the pointer is
		// still within 10 pixels of the press point. Once the pointer leaves that radius,
		// isInitTap stays false until the next press.
		isDraged = (pastY == nowY)? false: true;
		
		if(isInitTap) {
			float f;
			if(initTouchPos > nowY) {
				f = initTouchPos-nowY;
			} else {
				f = nowY-initTouchPos;
			}
			
			if(f < 10.0f) {
				isDraged = false;
			} else {
				isInitTap = false;
			}
		}
		
		// Kept for Update, which continues the motion after release.
		impact = nowY - pastY;
		
		
		// 一番下、一番上のアイテムの位置でのリストドラッグ位置の算出
		if(this.listBase.Count > 0) {
			// The mark checks use edges pulled 30% of a cell height inward. The marks change only
			// while some cell extends past those inset edges.
			fTop = this.listBase[0].transform.position.y + (this.listBase[0].transform.localScale.y /2) - (this.listBase[0].transform.localScale.y * 0.3f);
		} else {
			fTop = this.dragLmtTop;
		}
		
		if(this.listBase.Count > 0) {
			fBottom = this.listBase[this.listBase.Count - 1].transform.position.y - (this.listBase[this.listBase.Count - 1].transform.localScale.y /2) + (this.listBase[this.listBase.Count - 1].transform.localScale.y * 0.3f);
		} else {
			fBottom = this.dragLmtBottom;
		}
		
		if(this.listBase.Count > 0) {
			if(this.dragLmtTop < fTop ||
			   this.dragLmtBottom > fBottom) {
				if(this.dragLmtTop > (fTop + (nowY - pastY)) ) {
					scrollUpMark.SetActive(false);
				} else {
					scrollUpMark.SetActive(true);
				}
				
				if(this.dragLmtBottom <= (fBottom + (nowY - pastY)) ) {
					scrollDownMark.SetActive(false);
				} else {
					scrollDownMark.SetActive(true);
				}
			}
		}
		
		// Stored last, because every check above needs the previous frame's y.
		pastY = nowY;
	}
	
	//更新処理
	private void Update() {
		// Runs once per frame while the object is active. In the Update state it applies release
		// inertia, then moves the scroll bar to match the list on every frame.
		switch(scene) {
		case Scene.SetCircle:
			scene = Scene.SetCircleWait;
			break;
		case Scene.SetCircleWait:
			CommonFunc.Instance().debugLog("scene SetCircleWait");
			scene = Scene.SetItem;
			break;
		case Scene.SetItem:
			// Sends the request; getRequestAvatarItem handles the response.
			getServerAvatarItem();
			scene = Scene.SetItemWait;
			break;
		case Scene.SetItemWait:
			// Waits for ApiRequest's server_request flag and clears it before advancing.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {
				CommonFunc.Instance().debugLog("scene SetItemWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				
				scene = Scene.UpdateMsk;

				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			// Uses the same bounds and snapping as OnListDrag, but moves by the decaying impact
			// instead of the pointer change.
			if( isImpact ) {
				AppGameData a = AppFunc.Instance().getGameData();

				// 一番下、一番上のアイテムの位置でのリストドラッグ位置の算出
				float fTop;
				if(this.listBase.Count > 0) {
					fTop = this.listBase[0].transform.position.y + (this.listBase[0].transform.localScale.y /2);
				} else {
					fTop = this.dragLmtTop;
				}

				float fBottom;
				if(this.listBase.Count > 0) {
					fBottom = this.listBase[this.listBase.Count - 1].transform.position.y - (this.listBase[this.listBase.Count - 1].transform.localScale.y /2);
				} else {
					fBottom = this.dragLmtBottom;
				}

				if(this.dragLmtTop > (fTop + impact) ||
				   this.dragLmtBottom < (fBottom + impact) ) {
					if(this.dragLmtTop > (fTop + impact) ) {
						moveY = 0;
					} else {
						moveY = scrollBtmTrans;
					}
				} else {
					moveY = this.listParent.transform.localPosition.y + impact;
					isDraged = true;
				}
				
				this.listParent.transform.localPosition = new Vector3(this.listParent.transform.localPosition.x,moveY,this.listParent.transform.localPosition.z);

				// 一番下、一番上のアイテムの位置でのリストドラッグ位置の算出
				if(this.listBase.Count > 0) {
					fTop = this.listBase[0].transform.position.y + (this.listBase[0].transform.localScale.y /2) - (this.listBase[0].transform.localScale.y * 0.3f);
				} else {
					fTop = this.dragLmtTop;
				}
				
				if(this.listBase.Count > 0) {
					fBottom = this.listBase[this.listBase.Count - 1].transform.position.y - (this.listBase[this.listBase.Count - 1].transform.localScale.y /2) + (this.listBase[this.listBase.Count - 1].transform.localScale.y * 0.3f);
				} else {
					fBottom = this.dragLmtBottom;
				}
				
				if(this.listBase.Count > 0) {
					if(this.dragLmtTop < fTop ||
					   this.dragLmtBottom > fBottom) {
						if(this.dragLmtTop > (fTop + impact) ) {
							scrollUpMark.SetActive(false);
						} else {
							scrollUpMark.SetActive(true);
						}
						
						if(this.dragLmtBottom < (fBottom + impact) ) {
							scrollDownMark.SetActive(false);
						} else {
							scrollDownMark.SetActive(true);
						}
					}
				}
				isDraged = (pastY == nowY)? false: true;

				// impact moves one m_ScaleGUI step toward zero each frame. With impact 5 and
				// m_ScaleGUI 1, the list moves 5, 4, 3, 2, 1 and stops. A release with impact 0
				// moves nothing and ends after one frame through the else branch.
				if(impact > 0) {
					impact -= 1 * a.m_ScaleGUI;
					if(impact <= 0) {
						isImpact = false;
					}
				} else {
					impact += 1 * a.m_ScaleGUI;
					if(impact >= 0) {
						isImpact = false;
					}
				}
				
			}
			
			// The bar's offset is the list's world y scaled by the window height over the
			// scrollable range. For example, a window of 250, a range of 50 and a list y of 20 put
			// the bar 100 below its start.
			float scrollMoveY = 0;
			if(this.listBase.Count > 0) {
				float trans = (this.listBase[0].transform.localScale.y * (float)System.Math.Ceiling(((float)this.listBase.Count/(float)this.columnCnt))) - this.scrollBGHeight;
				if(trans > 0) {
					// 一番下、一番上のアイテムの位置でのリストドラッグ位置の算出
					float listParentY = this.listParent.transform.position.y;
					scrollMoveY = (this.scrollBGHeight * listParentY)/trans;
				}
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollMoveY, scrollBarList.transform.position.z);
			}
			break;
		}
	}

	// 所持アイテムの取得要求
	public void getServerAvatarItem() {
		// Asks the server for owned items through ApiRequest; getRequestAvatarItem receives the
		// answer.
		Hashtable parameters = new Hashtable();
		parameters.Add("id", "15");	// 所持アイテム取得
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.get_item", parameters, getRequestAvatarItem, false);
	}
	// 所持アイテムの取得要求結果
	public void getRequestAvatarItem(ApiRequest.Result result) {
		// On code 0, each present, non-null section (user, crop, object, avatar_item,
		// support_item) is passed to the matching AppUserData setter, and the list is rebuilt. Any
		// other code raises the error window.
		CommonFunc.Instance().debugLog("RequestAvatarItem");
		
		//サーバーリクエストの結果を確認（エラーが無いか確認）
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) ) {
			// Returns without touching user data or the list when serverRequestState rejects the
			// result.
			return;
		}
		
		// サーバーレスポンスコード
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			AppUserData u = AppFunc.Instance().getUserData();
			
			//処理正常
			CommonFunc.Instance().debugLog("RequestPossData ok");
			
			var db = (IDictionary)Json.Deserialize(result.text);
			
			if (db.Contains("user") && db["user"] != null) {
				var dbUser = (IDictionary)db["user"];
				
				u.setUserWarehouse(dbUser, null);
			}
			if (db.Contains("crop") && db["crop"] != null) {
				var dbCrop = (IList)db["crop"];
				
				u.setHaveCrop(dbCrop);
			}
			if (db.Contains("object") && db["object"] != null) {
				var dbObject = (IList)db["object"];
				
				u.setHaveObject(dbObject);
			}
			if (db.Contains("avatar_item") && db["avatar_item"] != null) {
				var dbAvatarItem = (IList)db["avatar_item"];
				
				u.setHaveAvatar(dbAvatarItem);
			}
			if (db.Contains("support_item") && db["support_item"] != null) {
				var dbSupportItem = (IList)db["support_item"];
				
				u.setItem(dbSupportItem);
			}
			
			// Rebuilds the cells from the refreshed data, which also hides the load mask.
			this.SetList();
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> GUItextureOnMouseDelegate;
			GUItextureOnMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string sText = string.Empty;
			
			sText = "所持アイテム取得エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(sText);
			// Error button: a friend host reloads the Friend scene, and a home host closes this
			// view and returns to the profile.
			GUItextureOnMouseDelegate.onUpAsButton = (gui) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
				if(parentBase != null) {
					CommonFunc.Instance().changeScene("Friend", true, true);
				} else if(myHomeParentBase != null) {
					AppFunc.Instance().getGameData().setHomeKind(HomeKind.Profile);
					myHomeParentBase.friendPresent.setActive(false);
					myHomeParentBase.myProfile.setActive(true);
					myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
				}
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(GUItextureOnMouseDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
