/*
 * Drives the friend-list screen, a MonoBehaviour that Instantiate builds under the parent screen's
 * GUI and that stays inactive until setActive(true) rebuilds every widget in InitView from one
 * packed texture atlas. Update runs a small state machine whose Circle state sends a "friend.list"
 * request carrying the sort filters and the page number. The getRequestFriendList callback parses
 * the reply into userList and the paging fields, then calls setActiveBtns and setList, which lay
 * out one grid cell per user. Row widgets sit in parallel lists indexed like userList, all
 * parented to listParent, whose local y the drag handlers and the inertia step in Update move.
 * setActive(false) destroys the generated GUI, atlas and materials, so each show starts from a
 * fresh build.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the widgets, paging state and scroll state of the friend-list screen; parentBase supplies
/// the sibling screens this one opens and the layout vectors (vecName, vecTime and so on) that
/// place text and icons inside a row.
/// </summary>
public class FriendList : MonoBehaviour
{
	// ページ遷移AIステータス
	public enum Scene
	{
		/// <summary>
		/// Update advances these states: Circle sends the request and moves to CircleWait;
		/// CircleWait waits for the server flag and moves to PopupInit; PopupInit repeats its popup
		/// check every frame until another object changes scene; PopupWait returns to PopupInit
		/// once popupHide is set; SetList and UpdateMsk each last one frame before Update, the
		/// resting state that runs inertia and the scroll bar.
		/// </summary>
		Circle			= 0,	// ソートがサーバーに保存されてあった場合
		CircleWait		= 1,	// ↑の結果待ち
		PopupInit		= 2,
		PopupWait		= 3,
		SetList			= 4,
		UpdateMsk		= 5,
		Update			= 6,
	}

	// 親画面GUI
	public FriendBase parentBase
	{ get; private set; }

	// GUI親
	public GameObject GUI
	{ get; private set; }
	
	// GameObject
	public GameObject background
	{ get; private set; }
	public GameObject backBtn
	{ get; private set; }
	public GameObject myRoomBtn
	{ get; private set; }
	public GameObject confirmBtn
	{ get; private set; }
	public GameObject proposeBtn
	{ get; private set; }
	public GameObject maxaddBtn
	{ get; private set; }
	public GameObject searchBtn
	{ get; private set; }
	public GameObject sortBtn
	{ get; private set; }
	public GameObject leftBtn
	{ get; private set; }
	public GameObject rightBtn
	{ get; private set; }
	public GameObject confirmIcon
	{ get; private set; }
	public GameObject proposeIcon
	{ get; private set; }
	public GameObject eventStatusBtn
	{ get; private set; }
	
	/// <summary>
	/// Filled by setOnePlanePopWindow in InitView with the pieces of the scroll-area window, which
	/// are parented to parentScrollBG.
	/// </summary>
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	/// <summary>
	/// Starts as a fraction of the screen; Init multiplies it by the screen rect width, so
	/// afterwards it is in the same units as transforms (e.g. 0.75182 on a 640-wide rect becomes
	/// about 481.2). Calling Init a second time would scale it again.
	/// </summary>
	public float scrollBGWidth = 0.75182f; // 縦横比有効（サイズ変更時調節）！
	public float scrollBGHeight = 0.66925f;
	/// <summary>
	/// Replaced in Init by CommonFunc.createMaterial(1) and handed to the scroll-area window
	/// builder in InitView.
	/// </summary>
	public Material matScrollBG; // マテリアル（基本RGBに付属したマテリアルを使用する。変更する必要がある場合は、カスタムシェーダを組み直すこと！）
	public bool maskFlag;
	/// <summary>
	/// Read by Update every frame; setting it to Circle from any handler triggers a fresh list
	/// request for the current page.
	/// </summary>
	public Scene scene;
	/// <summary>
	/// Cleared in InitView before the atlas is built; nothing in this class reads it back.
	/// </summary>
	public bool initCreateFlag = true;

    /// <summary>
    /// Parent of every row object; scrolling works by changing its localPosition.y between 0 (first
    /// row at the top) and scrollBtmTrans. setActive(false) destroys it along with all rows.
    /// </summary>
    public GameObject listParent = null;
    public GameObject scrollBarList
	{ get; private set; }
    public GameObject scrollUpMarkList
	{ get; private set; }
    public GameObject scrollDownMarkList
	{ get; private set; }
    public GameObject listBelt
	{ get; private set; }
    public GameObject listTitle
	{ get; private set; }
    public GameObject pageNumFrame
	{ get; private set; }
	/// <summary>
	/// Set by the drag handlers and the inertia step; OnListTapUser opens a profile only while it
	/// is false, so a drag that ends over a row does not count as a tap.
	/// </summary>
	public bool isDraged
	{ get; private set; }
	/// <summary>
	/// The clamped local y most recently written to listParent by a drag or an inertia frame.
	/// </summary>
	public float moveY
	{ get; private set; }
	/// <summary>
	/// Mouse y of the previous drag event; OnListDrag computes its per-event delta as nowY minus
	/// pastY and stores nowY here at the end.
	/// </summary>
	public float pastY
	{ get; private set; }
	public float nowY
	{ get; private set; }
	/// <summary>
	/// World y of the scroll area's top and bottom edges, computed in setList from parentScrollBG
	/// and scrollBGHeight; the drag and inertia code clamp the list against them.
	/// </summary>
	public float dragLmtTop
	{ get; private set; }
	public float dragLmtBottom
	{ get; private set; }
    
	public GameObject explainText
	{ get; private set; }
	public GameObject explainListText
	{ get; private set; }
	public GameObject explainListText2
	{ get; private set; }
	public GameObject pageNumText
	{ get; private set; }
	public GameObject sortText
	{ get; private set; }
	public GameObject userNumText
	{ get; private set; }
	
	/// <summary>
	/// Created empty and hidden in InitView; its shared material becomes subTextMaterial, which the
	/// red proposal-count text in each row uses.
	/// </summary>
	public GameObject nullText;
	public GameObject divorceApplyBtn;
	public GameObject divorceConfirmBtn;
	public GameObject divorceCancelBtn;
	/// <summary>
	/// Number of grid columns for row cells; cell i goes to column i % columnCnt and row i /
	/// columnCnt, so with 2 columns cell 5 lands in column 1, row 2.
	/// </summary>
	public int columnCnt = 2;
	public List<GameObject> listBase = null;
	/// <summary>
	/// Mouse y at the moment of pressing the list; a tap is ignored when the release point is more
	/// than a tenth of the screen height away from it.
	/// </summary>
	public float initTouchPos = 0;
	public bool isInitTap = false;
	/// <summary>
	/// Last per-event drag delta in y; after release Update keeps adding it to the list position
	/// and shrinks it toward zero each frame.
	/// </summary>
	public float impact = 0;
	public bool isImpact = false;
	/// <summary>
	/// Largest local y listParent may reach, equal to the total row-grid height minus the
	/// scroll-area height and never below 0; setList computes it.
	/// </summary>
	public float scrollBtmTrans = 0;
	/// <summary>
	/// World position of the scroll bar at the top-right corner of the scroll area, saved in
	/// InitView; Update places the bar below this by a value proportional to the scroll offset.
	/// </summary>
	public Vector3 scrollBarInitPos = new Vector3();
	
	/// <summary>
	/// Every widget names its image by an index into this array, and rectUVs uses the same order,
	/// so inserting or removing an entry shifts every later index used in InitView and setList.
	/// </summary>
	public string[] textureImagePaths;
	/// <summary>
	/// Holds the loaded source textures only until they are packed into texMain, after which
	/// InitView clears every slot.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Atlas rectangles returned by PackTextures, one per entry of textureImagePaths in the same
	/// order; getGUI3DRectArray picks from it by the paths indices.
	/// </summary>
	public Rect[] rectUVs;
	/// <summary>
	/// Created in InitView with texMain as its texture, then replaced by the background renderer's
	/// shared material, and that material is what every later widget receives.
	/// </summary>
	public Material baseMaterial;
	public Material baseTextMaterial;
	public Material subTextMaterial;
	
	public List<Texture2D> listTexMain;
	public List<Material> listBaseMaterial;
	
	/// <summary>
	/// Users of the current page as parsed from the last response; listBase and the other list*
	/// collections hold one object per entry at the same index, which is how tap handling maps
	/// gui.id back to a user.
	/// </summary>
	public List<FriendUser> userList = null;
	public List<GameObject> listName = null;
	public List<GameObject> listLevel = null;
	public List<GameObject> listKLevel = null;
	public List<GameObject> listFace = null;
	public List<GameObject> listFaceBG = null;
	public List<GameObject> listMarriage = null;
	public List<GameObject> listWishType = null;
	public List<GameObject> listLastLogin = null;
	public List<GameObject> listMyIcon = null;
	public List<GameObject> listPropFrame = null;
	public List<GameObject> listPropNum = null;
	/// <summary>
	/// Single reference to a divorce request-time marker; setList reassigns it for each matching
	/// row and destroys it before the next rebuild, and OnListTapUser hands it to the popup.
	/// </summary>
	public GameObject requestTime;
	
	/// <summary>
	/// Parsed from the response's total_results; paging for the buttons uses all_pages instead.
	/// </summary>
	public int total_results
	{ get; private set; }	// 総データ数
	public int total_pages
	{ get; private set; }  	// 総ページ数
	/// <summary>
	/// Zero-based page index sent as "p", overwritten by the server's "page" value when present,
	/// and shown as page + 1 in the page counter.
	/// </summary>
	public int page
	{ get; private set; }	// 現在の表示ページ
	public int sort
	{ get; private set; }	// ソート条件
	
	/// <summary>
	/// Page count used for the counter and the left/right wrap, derived in getRequestFriendList
	/// from the friend capacity rather than from total_pages.
	/// </summary>
	public int all_pages = 0;
	/// <summary>
	/// Filled from the response's "wedding" entry; its couple_idx decides whether the own wedding
	/// flow starts.
	/// </summary>
	public FriendWedding weddingData;	// サーバーから取得した結婚情報
	/// <summary>
	/// Added in Init, destroyed when the screen is hidden and added again when shown;
	/// SetTouchEnable writes its enable flag, so it is null between a hide and the next show.
	/// </summary>
	public TouchChecker touchChecker = null;	// boardへのタッチイベント受付exeキー
	/// <summary>
	/// Polled in the PopupWait state; once set it is cleared and the state returns to PopupInit.
	/// </summary>
	public bool popupHide;
	/// <summary>
	/// Set when the response carries a wedding of some other couple; setActive(true) resets it.
	/// </summary>
	public bool friendMarriage = false;
	public FriendAdvice advice;
	/// <summary>
	/// Non-null only when the response offered a next friend-space upgrade; OnMaxadd shows the
	/// purchase popup in that case and an error message otherwise.
	/// </summary>
	public FriendSpace friendSpace;
	/// <summary>
	/// Its proposalStatus is reset to 0 on each list response and refilled from "send_proposal";
	/// OnPropose opens the Apply tab when it is 3 or 4.
	/// </summary>
	public ProposeInfo proposeInfo;
	/// <summary>
	/// Label for each index of m_friendSortCateAKind, joined into the sort caption; Update sends
	/// indices 0 and 1 as "sex" and 2 and 3 as "married".
	/// </summary>
	public string[] sortCateANames =
		new string[]{"男性", "女性", "未婚", "既婚"};
	/// <summary>
	/// Label for each value of m_friendSortCateBKind, appended to the sort caption after the
	/// category A labels.
	/// </summary>
	public string[] sortCateBNames =
		new string[]{"最終ログイン順", "好感度が高い順", "友達ﾘｽﾄ登録順", "農園ﾚﾍﾞﾙ高い順", "婚活ﾚﾍﾞﾙ高い順"};
	
	// 生成------------------------------------------------------------
    public static FriendList Instantiate(FriendBase parent)
    {
        // FriendListクラスを生成（Instantiate禁止）
        GameObject gameObj = new GameObject("FriendList");
        // The component is added with AddComponent rather than by instantiating a prefab, and Init
        // runs before the reference is returned so the caller gets an initialised, inactive
        // object.
        gameObj.transform.parent = parent.GUI.transform;
        gameObj.AddComponent<FriendList>();
        gameObj.GetComponent<FriendList>().Init(parent);
        return gameObj.GetComponent<FriendList>();
    }
    /// <summary>
    /// One-time setup: scales the scroll-area size to the screen, creates the empty lists and the
    /// touch checker, then deactivates the object; the widgets themselves come later from InitView.
    /// </summary>
    public void Init(FriendBase parent)
    {
		parentBase = parent;
	
		// 縦横比有効可
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		// Both scroll-area dimensions become screen-relative here, so later layout math in
		// InitView and setList works in transform units.
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<GameObject>();
		
		matScrollBG = CommonFunc.Instance().createMaterial(1);
	
		scrollBarInitPos = new Vector3();
	
		listBase = new List<GameObject>();
		userList = new List<FriendUser>();
		listName = new List<GameObject>();
		listLevel = new List<GameObject>();
		listKLevel = new List<GameObject>();
		listFace = new List<GameObject>();
		listFaceBG = new List<GameObject>();
		listMarriage = new List<GameObject>();
		listWishType = new List<GameObject>();
		listLastLogin = new List<GameObject>();
		listMyIcon = new List<GameObject>();
		listPropFrame = new List<GameObject>();
		listPropNum = new List<GameObject>();
		
		proposeInfo = new ProposeInfo();
	
		total_results = 0;	// 総データ数
		total_pages = 0;  	// 総ページ数
		sort = 0;	// ソート条件
	
		all_pages = 0;
		
		// タッチイベント管理機能スクリプトコンポーネント追加
		touchChecker = gameObject.AddComponent<TouchChecker>();
		
		// 非アクティブ
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Frees the runtime atlas and materials, then runs the same teardown as hiding, which also
	/// destroys the GUI tree and touch checker and updates the short menu.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		Destroy(subTextMaterial);
		// Calls into parentBase.shortMenu during destruction, so the parent screen must still
		// exist at this point.
		setActive(false);
	}
	
	// 設定------------------------------------------------------
	public void setActive(bool isActive)
	{
		// Activating or deactivating the object also switches Update and the callbacks' visible
		// results on or off; the branch below then tears down or rebuilds the GUI.
		gameObject.SetActive(isActive);
		// Hiding destroys the atlas, the materials and the whole GUI tree (buttons, rows and texts
		// are all under GUI or listParent), so nothing from this show survives into the next.
		if(isActive == false)
		{	// 消されるとき（不要そうなやつ消しとく）
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(subTextMaterial);
			// listParent is destroyed explicitly as well as through GUI, since it is a child of
			// GUI.
			Destroy(listParent);
			Destroy(GUI);
		
			Destroy(touchChecker);
			touchChecker = null;
			
			// The short menu is shown again in both branches.
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{	// 表示されるとき
			// The checker was destroyed on the last hide, so it is re-added before the GUI is
			// rebuilt.
			if(touchChecker == null)
			{
				touchChecker = gameObject.AddComponent<TouchChecker>();
			}
			// Rebuilds every button, text and the atlas from scratch, then unloads assets no
			// longer referenced after the previous teardown.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			// ショートメニュー表示
			parentBase.shortMenu.shortMenuActive(true, false);
			// Per-response data is cleared and page reset to 0; scene is left unchanged, so the
			// list request only starts when a caller sets scene to Circle.
			weddingData = null;
			friendMarriage = false;
			advice = null;
			friendSpace = null;
			// 表示ページ
			page = 0;
		}
	}

	// GUI初期化
	public void InitView()
	{
		// Marks the navigation kind and sends an analytics app view each time the screen is built.
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.FriendList;
		AppManager.GetAppManager().GA.analytics.TrackAppview("婚活画面");
	
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
	
		// These two delegate holders are shared by the widgets created below; the handler fields
		// are reassigned before each button and cleared before the non-interactive widgets.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> text3dEvents = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture3dEvents = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
	
		Vector3 vec	= new Vector3(0, 0, 0);
		
		// GUI is the root that setActive(false) destroys; listParent and parentScrollBG are
		// created under it so they go with it.
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		
		// 使用テクスチャのパスを設定する
		initCreateFlag = false;
		
		// The trailing index comments mark where each button pair or part group starts; each
		// button uses two consecutive entries, the released image first and the pressed image
		// second.
		textureImagePaths = new string[]
		{
			"Image/GUI/Window/window_044",	//0
			
			"Image/null",
			
			"Image/GUI/Button/button_096_0",	//2
			"Image/GUI/Button/button_096_1",
			
			"Image/GUI/Button/button_263_0",	//4
			"Image/GUI/Button/button_263_1",
			
			"Image/GUI/Button/button_261_0",	//6
			"Image/GUI/Button/button_261_1",
			
			"Image/GUI/Button/button_262_0",	//8
			"Image/GUI/Button/button_262_1",
			
			"Image/GUI/Button/button_258_0",	//10
			"Image/GUI/Button/button_258_1",
			
			"Image/GUI/Parts/parts_020",	//12
			"Image/GUI/Parts/parts_021",
			"Image/GUI/Item/scrollMark",
			
			"Image/GUI/Parts/parts_130",	//15
			"Image/GUI/Parts/parts_017",
			
			"Image/GUI/Icon/icon_010",	//17
			"Image/GUI/Icon/icon_011",
			"Image/GUI/Icon/icon_020",
			
			"Image/GUI/Parts/parts_128_0",	//20
			"Image/GUI/Parts/parts_129_0",
			
			"Image/GUI/Button/button_259_0",	//22
			"Image/GUI/Button/button_259_1",
			
			"Image/GUI/Button/button_260_0",	//24
			"Image/GUI/Button/button_260_1",
			
			"Image/GUI/Parts/parts_127_0",	//26
			
			"Image/GUI/Button/button_097_0",	//27
			"Image/GUI/Button/button_097_1",
			
			"Image/GUI/Button/button_289_0",	//29
			"Image/GUI/Button/button_289_1",
			
			"Image/GUI/Parts/parts_126",	//31
			
			"Image/GUI/Icon/icon_034",	//32
			"Image/GUI/Icon/icon_015",	//33
			
			"Image/GUI/Button/button_298_0",	//34
			"Image/GUI/Button/button_298_1",
			
			"Image/GUI/Button/button_303_0",	//36
			"Image/GUI/Button/button_303_1",
			
			"Image/GUI/Button/button_304_0",	//38
			"Image/GUI/Button/button_304_1",
			
			"Image/GUI/Parts/parts_140",	//40
			"Image/GUI/Parts/parts_130_1",
			
			
			"Image/GUI/Button/button_up_000_0",	//42
			"Image/GUI/Button/button_up_000_1"
		};
		// Each path is loaded from Resources into a parallel slot; the cast assumes every resource
		// is a Texture2D.
		texBase = new Texture2D[textureImagePaths.Length];
		for (int loop = 0; loop < textureImagePaths.Length; loop++)
		{
			texBase[loop] = (Texture2D)Resources.Load(textureImagePaths[loop]);
		}
		
		texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		// PackTextures combines all loaded images into texMain with 1 pixel of padding and a
		// maximum size of 4096, returning one UV rectangle per input in input order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		// マテリアルを定義
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		// The packed atlas becomes the texture of the shared material, so every widget using
		// baseMaterial draws from the same texture.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// The source textures are no longer needed once packed, so the references are dropped
		// before a forced garbage collection.
		for (int loop = 0; loop < textureImagePaths.Length; loop++)
		{
			texBase[loop] = null;
		}
		System.GC.Collect();
	
		// GUI各種表示
		{	//背景
			// Pattern used for every textured widget below: paths lists atlas indices,
			// getGUI3DRectArray turns them into rectangles, and the first path string is passed
			// along with them.
			Rect[] rects = new Rect[1];
            int[] paths = new int[]{ 0 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			background = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 10), rects, textureImagePaths[paths[0]],
			                                          baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			// Unity's layer 2 is the built-in Ignore Raycast layer, applied here to the background
			// and later to texts, marks and row decorations that should not receive touches.
			background.layer = 2;
			background.transform.parent = GUI.transform;
			// From here on baseMaterial refers to the background renderer's shared material, so
			// the remaining widgets share that instance and OnDestroy frees it.
			baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		}
		
		{	// [NULL]テキスト
			string texMes = string.Empty;
			nullText = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.red, text3dEvents, null);
			nullText.layer = 2;
			nullText.transform.parent = GUI.transform;
			// subTextMaterial takes the shared text material; the next line uses
			// renderer.material, which in Unity gives this text its own material copy, so the
			// colour change stays local to it.
			subTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			// Colours only the hidden placeholder text.
			nullText.renderer.material.color = new Color(0, 0.3f, 1f);
			nullText.SetActive(false);
		}
		
		{	// [NULL]テキスト
			string texMes = string.Empty;
			explainText = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleCenter, TextAlignment.Center, 40, Color.black, text3dEvents, null);
			explainText.transform.position = background.transform.position;
			// The text is moved to the background's lower-left corner (half its scale negative in
			// x and y), then 62.5% of its width right and 82.5% of its height up.
			explainText.transform.Translate(background.transform.localScale.x * -0.5f, background.transform.localScale.y * -0.5f, 0.0f);
		    float addPosX = background.transform.localScale.x * 0.625f;
		    float addPosY = background.transform.localScale.y * 0.825f;
			explainText.transform.Translate(addPosX, addPosY, -0.0001f);
			explainText.layer = 2;
			explainText.transform.parent = GUI.transform;
			baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		}
		
		// 各ボタンのイベント登録
		texture3dEvents.onDown = OnBtnDown;
		// Down shows texture 1 and up or exit restores texture 0, giving every button below the
		// pressed look; these three stay assigned until the event reset further down.
		texture3dEvents.onUp = OnBtnUp;
		texture3dEvents.onExit = OnBtnExit;
		
		// 戻るボタン
		texture3dEvents.onUpAsButton = OnBack;
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 2, 3 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			backBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                       (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			// The back button is placed at GUI position (1, 1) and then shifted half its own size
			// in negative x and y; the buttons that follow are placed relative to it.
			backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
			backBtn.transform.Translate(backBtn.transform.localScale.x * -0.5f, backBtn.transform.localScale.y * -0.5f, -0.0001f);
			backBtn.transform.parent = GUI.transform;
			backBtn.SetActive(false);
		}
		
		// マイルームボタン
		texture3dEvents.onUpAsButton = OnMyRoom;
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 27, 28 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			myRoomBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                         (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			myRoomBtn.transform.position = backBtn.transform.position;
			// Each following top-row button starts at its neighbour's position and moves one own
			// width in negative x, giving the order back, my room, confirm, propose, then friend
			// slots and search.
			myRoomBtn.transform.Translate(-myRoomBtn.transform.localScale.x, 0.0f, -0.0001f);
			myRoomBtn.transform.parent = GUI.transform;
			myRoomBtn.SetActive(false);
		}
		
		// 婚活申請確認ボタン
		texture3dEvents.onUpAsButton = OnConfirm;
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 4, 5 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			confirmBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                          (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			confirmBtn.transform.position = myRoomBtn.transform.position;
			confirmBtn.transform.Translate(-confirmBtn.transform.localScale.x, 0.0f, -0.0001f);
			confirmBtn.transform.parent = GUI.transform;
			confirmBtn.SetActive(false);
		}
		
		// 婚活提案一覧ボタン
		texture3dEvents.onUpAsButton = OnPropose;
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 29, 30 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			proposeBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                          (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			proposeBtn.transform.position = confirmBtn.transform.position;
			proposeBtn.transform.Translate(-proposeBtn.transform.localScale.x, 0.0f, -0.0001f);
			proposeBtn.transform.parent = GUI.transform;
			proposeBtn.SetActive(false);
		}
		
		// 離婚申請ボタン
		texture3dEvents.onUpAsButton = OnDivorce;
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 34, 35 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			divorceApplyBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                          (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			// All three divorce buttons share the propose button's slot without offset;
			// setActiveBtns turns on at most one of propose or a divorce button, so they do not
			// show together.
			divorceApplyBtn.transform.position = proposeBtn.transform.position;
			divorceApplyBtn.transform.parent = GUI.transform;
			divorceApplyBtn.SetActive(false);
		}
		
		// 離婚チェックボタン
		{
			// onUpAsButton is not reassigned here, so the confirm and cancel divorce buttons also
			// call OnDivorce, which picks the dialog from the user's divorce data.
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 36, 37 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			divorceConfirmBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                          (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			divorceConfirmBtn.transform.position = proposeBtn.transform.position;
			divorceConfirmBtn.transform.parent = GUI.transform;
			divorceConfirmBtn.SetActive(false);
		}
		
		// 離婚キャンセルボタン
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 38, 39 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			divorceCancelBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                          (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			divorceCancelBtn.transform.position = proposeBtn.transform.position;
			divorceCancelBtn.transform.parent = GUI.transform;
			divorceCancelBtn.SetActive(false);
		}
	
		// 友達枠追加ボタン
		texture3dEvents.onUpAsButton = OnMaxadd;
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 6, 7 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			maxaddBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                         (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			maxaddBtn.transform.position = proposeBtn.transform.position;
			// The friend-slot button sits one width further left of the propose slot, and search
			// one width further left of it.
			maxaddBtn.transform.Translate(-maxaddBtn.transform.localScale.x, 0.0f, -0.0001f);
			maxaddBtn.transform.parent = GUI.transform;
			maxaddBtn.SetActive(false);
		}
		
		// 婚活申請ボタン
		texture3dEvents.onUpAsButton = OnSearch;
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 8, 9 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			searchBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                         (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			searchBtn.transform.position = maxaddBtn.transform.position;
			// These top-row buttons start hidden; setActiveBtns turns them on after the first
			// successful list response.
			searchBtn.transform.Translate(-searchBtn.transform.localScale.x, 0.0f, -0.0001f);
			searchBtn.transform.parent = GUI.transform;
			searchBtn.SetActive(false);
		}
	
		// ソートボタン
		texture3dEvents.onUpAsButton = OnSort;
		{
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 10, 11 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			sortBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                       GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			// Unlike the top-row buttons, the sort button stays visible from the start, and
			// sortText is later placed on it.
			sortBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.26f, 0.81f, background.transform.position.z) );
			sortBtn.transform.Translate(0, 0.0f, -0.2001f);
			sortBtn.transform.parent = GUI.transform;
		}
	
		// ページ遷移ボタン
		texture3dEvents.onUpAsButton = OnPageBtn;
		{	// 左
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 22, 23 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			leftBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                       GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			leftBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.076f, 0.46f, background.transform.position.z) );
			leftBtn.transform.Translate(0, 0.0f, -0.1001f);
			leftBtn.transform.parent = GUI.transform;
			leftBtn.SetActive(false);
		}
		{	// 右
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 24, 25 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			// The first argument is 1 here and 0 for the left button; OnPageBtn reads gui.id to
			// tell the two apart, so these ids must stay distinct.
			rightBtn = GUI3DTextureBase.Instantiate(1, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                        GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			rightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.924f, 0.46f, background.transform.position.z) );
			rightBtn.transform.Translate(0, 0.0f, -0.1001f);
			rightBtn.transform.parent = GUI.transform;
			rightBtn.SetActive(false);
		}
		
		// 補助袋ボタン
		texture3dEvents.onUpAsButton = OnEventStatusBtn;
		{	// 補助袋
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 42, 43 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			eventStatusBtn = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                              GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			eventStatusBtn.transform.position = background.transform.position;
			// The button is shrunk to 75%, moved to the background's lower-left corner, then
			// shifted half its own width right and one fifth of the background height up, before
			// parentBase.setEventStastus receives it.
			eventStatusBtn.transform.localScale = new Vector3(eventStatusBtn.transform.localScale.x * 0.75f, eventStatusBtn.transform.localScale.y * 0.75f, eventStatusBtn.transform.localScale.z);
			eventStatusBtn.transform.Translate(background.transform.localScale.x * -0.5f, background.transform.localScale.y * -0.5f, 0.0f);
		    float addPosX = eventStatusBtn.transform.localScale.x * (1.0f / 2.0f);
		    float addPosY = background.transform.localScale.y * (1.0f / 5.0f);
			eventStatusBtn.transform.Translate(addPosX, addPosY, -0.0001f);
			eventStatusBtn.transform.parent = GUI.transform;
			eventStatusBtn.SetActive(false);
			parentBase.setEventStastus(eventStatusBtn);
		}
	
		// イベントリセット
		texture3dEvents.onDown		= null;
		// Clearing all handlers here keeps the frames and marks created next from reacting like
		// buttons.
		texture3dEvents.onUp		= null;
		texture3dEvents.onExit		= null;
		texture3dEvents.onUpAsButton= null;
		
		// リスト
		texture3dEvents.onDown 		= OnListDown;
		// The scroll-area window receives the list handlers, so dragging on empty space scrolls
		// the rows too.
		texture3dEvents.onDrag 		= OnListDrag;
		texture3dEvents.onUp		= OnListUp;
	
		{	// リスト背景
			AppTextureData textureData = AppFunc.Instance().getTextureData();
			// 正方形
			CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_009_0"],
			                                    textureData.scrollTexture["parts_009_0"],
			                                    scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, (float)gData.m_ScaleGUI, matScrollBG,
			                                    FilterMode.Point, true, texture3dEvents);
			// The scroll area is centred at GUI position (0.5, 0.433); the following +10 z step
			// puts it behind the rows and the other widgets.
			parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.433f, background.transform.position.z));
			// Rows are later placed at this object's position, so its final x and y define the
			// grid's origin.
			parentScrollBG.transform.Translate(0, 0.0f, 10.0f);
		}

		// リストイベント破棄
		texture3dEvents.onDown 		= null;	
		texture3dEvents.onDrag 		= null;
		texture3dEvents.onUp		= null;
		texture3dEvents.onUpAsButton = null;
		
		{	// ページ数フレーム
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 26 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			pageNumFrame = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                            GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			pageNumFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.81f, background.transform.position.z) );
			pageNumFrame.transform.Translate(0, 0.0f, -0.0001f);
			// The page frame is scaled to 70% width and 80% height after placement; pageNumText is
			// centred on it in setList.
			pageNumFrame.transform.localScale = new Vector3(pageNumFrame.transform.localScale.x * 0.7f, pageNumFrame.transform.localScale.y * 0.8f, pageNumFrame.transform.localScale.z);
			pageNumFrame.transform.parent = GUI.transform;
		}
		{	// リストベルト
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 20 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			listBelt = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                        GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			listBelt.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.8145f, background.transform.position.z) );
			listBelt.transform.Translate(0, 0.0f, -0.0001f);
			listBelt.transform.parent = GUI.transform;
		}
		{	// リストの項目部分
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 21 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			listTitle = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                         GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			listTitle.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.815f, background.transform.position.z) );
			listTitle.transform.Translate(0, 0.0f, -0.0101f);
			listTitle.transform.parent = GUI.transform;
		}
		
		{	// スクロールマークUP
			Rect[] rects = new Rect[1];
            int[] paths = new int[]{ 12 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			scrollUpMarkList = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI,
			                                                texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x,
			                                                  parentScrollBG.transform.position.y,
			                                                  background.transform.position.z);
			// The up mark is moved to the top edge of the scroll area and then down by half its
			// own height so it sits just inside that edge.
			scrollUpMarkList.transform.Translate(0.0f, (scrollBGHeight / 2), -0.0001f);
		    float addPosX = 0.0f;
		    float addPosY = -scrollUpMarkList.transform.localScale.y / 2;
			scrollUpMarkList.transform.Translate(addPosX, addPosY, 0);
			scrollUpMarkList.transform.parent = GUI.transform;
			scrollUpMarkList.layer = 2;
			scrollUpMarkList.SetActive(false);
		}
		{	// スクロールマークDOWN
			Rect[] rects = new Rect[1];
            int[] paths = new int[]{ 13 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			scrollDownMarkList = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI,
			                                                texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x,
			                                                    parentScrollBG.transform.position.y,
			                                                    background.transform.position.z);
			// The down mark mirrors the up mark: bottom edge of the scroll area, then up by half
			// its own height.
			scrollDownMarkList.transform.Translate(0.0f, -(scrollBGHeight / 2), -0.0001f);
		    float addPosX = 0.0f;
			float addPosY = scrollDownMarkList.transform.localScale.y / 2;
			scrollDownMarkList.transform.Translate(addPosX, addPosY, 0);
			scrollDownMarkList.transform.parent = GUI.transform;
			scrollDownMarkList.layer = 2;
			scrollDownMarkList.SetActive(false);
		}
		{	// スクロールマーク
			Rect[] rects = new Rect[1];
            int[] paths = new int[]{ 14 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			scrollBarList = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI,
			                                                texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x,
			                                               parentScrollBG.transform.position.y,
			                                               background.transform.position.z);
			// The scroll bar is placed at the scroll area's top-right corner; the extra
			// translation of zero is kept as a hook for offsets.
			scrollBarList.transform.Translate((scrollBGWidth / 2), (scrollBGHeight / 2), -0.0001f);
		    float addPosX = 0.0f;
			float addPosY = 0.0f;
			scrollBarList.transform.Translate(addPosX, addPosY, 0);
			scrollBarList.transform.parent = GUI.transform;
			scrollBarList.layer = 2;
			scrollBarList.SetActive(false);
			// The position saved here is the bar's top position; Update lowers the bar from it as
			// the list scrolls.
			scrollBarInitPos = scrollBarList.transform.position;
		}
		
		string finText = string.Empty;
		explainListText = GUI3DTextBase.Instantiate(0, finText, vec, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, text3dEvents, baseTextMaterial);
		explainListText.transform.position = parentScrollBG.transform.position;
		// The first explanation text sits below the scroll-area centre by 14% of the background
		// height; the second one stays at the centre.
		explainListText.transform.Translate(0.0f, -background.transform.localScale.y * 0.14f, -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;
		
		finText = string.Empty;
		explainListText2 = GUI3DTextBase.Instantiate(0, finText, vec, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, text3dEvents, baseTextMaterial);
		explainListText2.transform.position = parentScrollBG.transform.position;
		explainListText2.transform.Translate(0.0f, 0.0f, -0.0001f);
		explainListText2.layer = 2;
		explainListText2.transform.parent = GUI.transform;
		
		{	// 確定ボタンアイコン
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 33 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			confirmIcon = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                                GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			confirmIcon.transform.position = confirmBtn.transform.position;
			// The badge is offset from its button by half its width in negative x and 60% of its
			// height down; the propose badge below uses the same image and offset.
			confirmIcon.transform.Translate(confirmIcon.transform.localScale.x * -0.5f, confirmIcon.transform.localScale.y * -0.6f, -0.0001f);
			confirmIcon.layer = 2;
			confirmIcon.transform.parent = GUI.transform;
			confirmIcon.SetActive(false);
		}
		
		{	// 婚活提案一覧ボタンアイコン
			Rect[] rects = new Rect[2];
            int[] paths = new int[]{ 33 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			proposeIcon = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial, (float)gData.m_ScaleGUI, texture3dEvents,
			                                                GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			proposeIcon.transform.position = proposeBtn.transform.position;
			proposeIcon.transform.Translate(proposeIcon.transform.localScale.x * -0.5f, proposeIcon.transform.localScale.y * -0.6f, -0.0001f);
			proposeIcon.layer = 2;
			proposeIcon.transform.parent = GUI.transform;
			proposeIcon.SetActive(false);
		}
	}
	
	/// <summary>
	/// Resets only the page index; the next Circle request then asks for the first page.
	/// </summary>
	public void InitPageNum()
	{
		page = 0;
	}
	
	/// <summary>
	/// Turns on the buttons and badges that fit the user's status; it only ever activates objects,
	/// relying on InitView having created them hidden.
	/// </summary>
	public void setActiveBtns()
	{
		AppUserData uData = AppFunc.Instance().getUserData();
		AppGameData gData = AppFunc.Instance().getGameData();
		
		// The confirm badge appears while there is at least one received friend request.
		if(uData.m_friendStatus.recv_friend_request > 0)
		{
			confirmIcon.SetActive(true);
		}
		
		// coupleIdx -1 means the user is not in a couple: the propose button shows, with a badge
		// if a proposal was received or any listed friend has send_proposal_status 3 or 4.
		if(uData.m_user.coupleIdx == -1)
		{
			proposeBtn.SetActive(true);
			if (uData.m_friendStatus.recv_proposal > 0)
			{
				proposeIcon.SetActive(true);
			}
			foreach(FriendUser userData in userList)
			{
				if(userData.send_proposal_status == 3 ||
					userData.send_proposal_status == 4)
				{
					proposeIcon.SetActive(true);
					break;
				}
			}
		}
		else if((uData.m_user.divorceDttm != string.Empty && uData.m_user.divorceDttm != null)){
			// With a pending divorce, the user who filed it gets the cancel button, and the other
			// partner gets the confirm button plus the propose badge; without one the apply button
			// shows.
			if(uData.m_friendStatus.divorce_user_id == uData.m_user.id)
			{
				divorceCancelBtn.SetActive(true);
			}
			else
			{
				divorceConfirmBtn.SetActive(true);
				proposeIcon.SetActive(true);
			}
		}
		else
		{
			divorceApplyBtn.SetActive(true);
		}
		
		// These five buttons are shown whatever the couple state.
		backBtn.SetActive(true);
		myRoomBtn.SetActive(true);
		confirmBtn.SetActive(true);
		maxaddBtn.SetActive(true);
		searchBtn.SetActive(true);
	}

	// リスト表示
	public void setList()
	{
        // Rebuilds the page counter, captions and every row from userList; it runs after each
        // successful list response and turns the loading indicator and load mask off when
        // finished.
        CommonFunc.Instance().debugLog("setList");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> text3dEvents = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture3dEvents = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
	
		Vector3 vec	= new Vector3(0, 0, 0);

		// Zeroing impact stops any inertia still applied to the previous rows.
		impact = 0;
		string texMes = string.Empty;

		// 既に表示されてあるリストが存在する場合、消去する
        CommonFunc.Instance().parenrCancelArray(listBase);
        // The row loop reads listBase[i] and listFaceBG[i] right after adding, so these lists must
        // be empty when it starts for indices to match userList.
        CommonFunc.Instance().parenrCancelArray(listName);
        CommonFunc.Instance().parenrCancelArray(listLevel);
        CommonFunc.Instance().parenrCancelArray(listKLevel);
        CommonFunc.Instance().parenrCancelArray(listFace);
        CommonFunc.Instance().parenrCancelArray(listFaceBG);
        CommonFunc.Instance().parenrCancelArray(listMarriage);
        CommonFunc.Instance().parenrCancelArray(listWishType);
        CommonFunc.Instance().parenrCancelArray(listLastLogin);
        CommonFunc.Instance().parenrCancelArray(listMyIcon);
        CommonFunc.Instance().parenrCancelArray(listPropNum);
        CommonFunc.Instance().parenrCancelArray(listPropFrame);
		
		// Texts and the request-time marker are recreated below, so the old ones are destroyed
		// first.
		Destroy(pageNumText);
		Destroy(sortText);
		Destroy(userNumText);
		Destroy(requestTime);
		
		// Resetting listParent to the origin shows the new page from its first row, matching moveY
		// 0.
		listParent.transform.position = new Vector3(0,0,0);
		listParent.transform.localPosition = new Vector3(0,0,0);
		
		//テキスト表示
		CommonFunc.Instance().debugLog(page);
		// 表示ページ
		int stPageDsp = page;
		// With no pages the counter reads "0 / 0"; otherwise it shows page + 1, so page 0 of 3
		// reads "1 / 3".
		if(all_pages < 1)
		{
			stPageDsp = 0;
		}
		else
		{
			stPageDsp ++;
		}
		texMes = stPageDsp + " / " + all_pages;
		pageNumText = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, text3dEvents, baseTextMaterial);
		pageNumText.transform.position = pageNumFrame.transform.position;
		pageNumText.transform.Translate(0.0f, -pageNumFrame.transform.localScale.y * 0.02f, -0.0001f);
		pageNumText.layer = 2;
		pageNumText.transform.parent = GUI.transform;
		
		int i = 0;
		// sortのテキスト表示
		texMes = string.Empty;
		// Selected category A labels are joined with "•"; for example indices 1 and 2 selected
		// with category B 0 give "女性•未婚•最終ログイン順". A category B value of -1 adds nothing.
		for(i = 0; i < gData.m_friendSortCateAKind.Count; i++)
		{
			if(gData.m_friendSortCateAKind[i] == true)
			{
				if(texMes != string.Empty)
				{
					texMes += "•";
				}
				texMes += sortCateANames[i];
			}
		}
		// m_friendSortCateBKind indexes sortCateBNames directly, so it must be -1 or between 0 and
		// 4.
		if(gData.m_friendSortCateBKind != -1)
		{
			if(texMes != string.Empty)
			{
				texMes += "•";
			}
			texMes += sortCateBNames[gData.m_friendSortCateBKind];
		}
		// テキスト生成
		sortText = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleLeft, TextAlignment.Center, 38, Color.black, text3dEvents, baseTextMaterial);
		sortText.transform.position = sortBtn.transform.position;
		sortText.transform.Translate(-sortBtn.transform.localScale.x * 0.45f, 0.0f, -0.0001f);
		sortText.layer = 2;
		sortText.transform.parent = GUI.transform;
		
		// sortのテキスト表示
		texMes =  "(" + uData.m_friendStatus.friend_num.ToString()
			+ " / " + (uData.m_friendStatus.friend_pow + uData.m_friendStatus.friend_cap).ToString() + "人)";
		// テキスト生成
		userNumText = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleLeft, TextAlignment.Center, 42, Color.black, text3dEvents, baseTextMaterial);
		// The count text created above reads "(friend_num / friend_pow + friend_cap人)", e.g. 12
		// friends with 20 + 5 slots gives "(12 / 25人)".
		userNumText.transform.position = listTitle.transform.position;
		userNumText.transform.Translate(listTitle.transform.localScale.x * 0.1f, -listTitle.transform.localScale.y * 0.07f, -0.0001f);
		userNumText.layer = 2;
		userNumText.transform.parent = GUI.transform;
		
		// listBase配置
		for(i = 0; i < userList.Count; i++)
		{	// 項目
			// Each user gets a row base plus its name, levels, friendship, time, face, marks and
			// proposal badge; all are parented to listParent rather than to the base, so they
			// scroll together.
			FriendUser userData = userList[i];
			
			//　リストイベント
			texture3dEvents.onDown 		= OnListDown;
			// Only the row base gets the list handlers, including OnListTapUser, which indexes
			// userList and the parallel lists by gui.id; i is passed as the first argument for
			// that.
			texture3dEvents.onDrag 		= OnListDrag;
			texture3dEvents.onUpAsButton= OnListTapUser;
			texture3dEvents.onUp		= OnListUp;
			
			Rect[] rects = new Rect[1];
            int[] paths;
			// The user's own row uses a different background image (index 41) from other users'
			// rows (index 15).
			if(uData.m_user.id != userData.user_id)
            {
                paths = new int[]{ 15 };
            }
            else
            {
                paths = new int[]{ 41 };
            }
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			GameObject listBaseObj = GUI3DTextureBase.Instantiate(i, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                                    (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			// 親親の座標に置く
			listBaseObj.transform.position = parentScrollBG.transform.position;
			// 子供を親親の左上に置くための座標計算
			float addPosX = -scrollBGWidth / 2 + listBaseObj.transform.localScale.x / 2;
			float addPosY = scrollBGHeight / 2 - listBaseObj.transform.localScale.y / 2;
			listBaseObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 配置オブジェクトのサイズ分だけずらしながら配置する(それぞれの個数分毎にオブジェクトの高さだけずらす)
			addPosX = listBaseObj.transform.localScale.x * (i % columnCnt);
			// Cells start at the scroll area's top-left cell position and step one cell width
			// right per column and one height down per row; with 2 columns cell 3 moves (1 width,
			// -1 height).
			addPosY = -listBaseObj.transform.localScale.y * ((int)(i / columnCnt));
			listBaseObj.transform.Translate(addPosX, addPosY, -0.0001f);
			listBaseObj.transform.parent = listParent.transform;
			listBase.Add(listBaseObj);
			
			// リストイベント破棄
			texture3dEvents.onDown 		= null;
			// Handlers are cleared so the texts and icons of the row do not react to touches.
			texture3dEvents.onDrag 		= null;
			texture3dEvents.onUpAsButton= null;
			texture3dEvents.onUp		= null;
			
			// 名前
			texMes = userData.name;
			// テキスト生成
			GameObject nameObj = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleLeft, TextAlignment.Left, 48, Color.black, text3dEvents, baseTextMaterial);
			// リストの座標に置く
			nameObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			// Every row part is placed the same way: moved to the row centre, then to its
			// lower-left corner, then right and up by the vec fractions of the row size; vecName
			// (0.3, 0.7) on a 200×100 row gives 60 right and 70 up.
			addPosY = -listBase[i].transform.localScale.y / 2;
			nameObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecName.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecName.y;
			nameObj.transform.Translate(addPosX, addPosY, parentBase.vecName.z);
			nameObj.layer = 2;
			nameObj.transform.parent = listParent.transform;
			listName.Add(nameObj);
			
			// 農園レベル
			texMes = userData.level.ToString();
			// テキスト生成
			GameObject levelObj = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, text3dEvents, baseTextMaterial);
			// リストの座標に置く
			levelObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			levelObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecFarmLevel.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecFarmLevel.y;
			levelObj.transform.Translate(addPosX, addPosY, parentBase.vecFarmLevel.z);
			levelObj.layer = 2;
			levelObj.transform.parent = listParent.transform;
			listLevel.Add(levelObj);
			
			// 婚活レベル
			texMes = userData.klevel.ToString();
			// テキスト生成
			GameObject klevelObj = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, text3dEvents, baseTextMaterial);
			// リストの座標に置く
			klevelObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			klevelObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecMarriageLevel.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecMarriageLevel.y;
			klevelObj.transform.Translate(addPosX, addPosY, parentBase.vecMarriageLevel.z);
			klevelObj.layer = 2;
			klevelObj.transform.parent = listParent.transform;
			listKLevel.Add(klevelObj);
			
			// 結婚希望
			if(userData.user_id != uData.m_user.id)
			{
				// Other users show their friendship value; the own row shows "--".
				texMes = userData.friendship.ToString();
			}
			else
			{
				texMes = "--";
			}
			
			// テキスト生成
			GameObject wishTypeObj = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, text3dEvents, baseTextMaterial);
			// リストの座標に置く
			wishTypeObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			wishTypeObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecFriendShip.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecFriendShip.y;
			wishTypeObj.transform.Translate(addPosX, addPosY, parentBase.vecFriendShip.z);
			wishTypeObj.layer = 2;
			wishTypeObj.transform.parent = listParent.transform;
			listWishType.Add(wishTypeObj);
			
			// 離婚申請待ち
			if(userData.couple_idx == uData.m_user.coupleIdx
				&& (uData.m_user.divorceDttm != string.Empty && uData.m_user.divorceDttm != null)
				&& uData.m_user.id != userData.user_id)
			{
				rects = new Rect[2];
				paths = new int[]{ 40 };
				rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
				
				requestTime = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
				                                                    (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
				
				// リストの座標に置く
				requestTime.transform.position = listBase[i].transform.position;
				// 子供をリストの左上に置くための座標計算
				addPosX = -listBase[i].transform.localScale.x / 2;
				addPosY = -listBase[i].transform.localScale.y / 2;
				requestTime.transform.Translate(addPosX, addPosY, 0.0f);
				// 親への配置
				addPosX = listBase[i].transform.localScale.x * parentBase.vecRequestTime.x;
				addPosY = listBase[i].transform.localScale.y * parentBase.vecRequestTime.y;
				requestTime.transform.Translate(addPosX, addPosY, parentBase.vecRequestTime.z);
				requestTime.layer = 2;
				requestTime.transform.parent = listParent.transform;
			}
			
			// ログイン時間
			if(userData.couple_idx == uData.m_user.coupleIdx
				&& (uData.m_user.divorceDttm != string.Empty && uData.m_user.divorceDttm != null)
				&& uData.m_user.id != userData.user_id)
			{
				// Partner rows with a pending divorce show time from the divorce request; all
				// other rows show time from the last login.
				texMes = parentBase.GetRequestTime(uData.m_user.divorceDttm);
			}
			else
			{
				texMes = parentBase.GetLastLoginTime(userData.last_login_dttm);
			}
			
			// テキスト生成
			GameObject lastLoginObj = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, text3dEvents, baseTextMaterial);
			// リストの座標に置く
			lastLoginObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			lastLoginObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecTime.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecTime.y;
			lastLoginObj.transform.Translate(addPosX, addPosY, parentBase.vecTime.z);
			lastLoginObj.layer = 2;
			lastLoginObj.transform.parent = listParent.transform;
			listLastLogin.Add(lastLoginObj);
			
			// 顔Frame
			rects = new Rect[1];
            paths = new int[]{ 16 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			GameObject faceBGObj = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                                    (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			// リストの座標に置く
			faceBGObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			faceBGObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecFaceBG.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecFaceBG.y;
			faceBGObj.transform.Translate(addPosX, addPosY, parentBase.vecFaceBG.z);
			faceBGObj.transform.parent = listParent.transform;
			faceBGObj.layer = 2;
			// The face frame gets its own material copy through renderer.material, tinted by the
			// user's sex.
			faceBGObj.renderer.material.color = CommonFunc.Instance().getSexBGColor((SexEnum)userData.sex);
			listFaceBG.Add(faceBGObj);
			
			// 顔
			rects = new Rect[1];
            paths = new int[]{ 16 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			GameObject faceObj = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                                    (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			faceObj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(userData.user_id, userData.avatar.hash, TextureSizeKind.S);
			// The face takes the frame's size and position and only moves by vecFace.z, so it
			// lines up with the frame drawn behind it.
			faceObj.transform.localScale = new Vector3(listFaceBG[i].transform.localScale.x, listFaceBG[i].transform.localScale.y, 1);
			
			// リストの座標に置く
			faceObj.transform.position = listFaceBG[i].transform.position;
			faceObj.transform.Translate(0f, 0f, parentBase.vecFace.z);
			faceObj.layer = 2;
			faceObj.isStatic = true;
			faceObj.transform.parent = listParent.transform;
			listFace.Add(faceObj);
			
			// 婚姻
			rects = new Rect[2];
            // Texture 18 is the default and 17 the alternate; the own row, the partner's row and
            // rows of the same couple switch to 17, other married users keep 18, and users with
            // couple_idx -1 have the mark hidden.
            paths = new int[]{ 18, 17 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			GameObject marriageObj = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                                    (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			// リストの座標に置く
			marriageObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			marriageObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecCoupleMark.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecCoupleMark.y;
			marriageObj.transform.Translate(addPosX, addPosY, parentBase.vecCoupleMark.z);
			// サイズ調節
			marriageObj.transform.localScale = new Vector3(marriageObj.transform.localScale.x * 0.8f, marriageObj.transform.localScale.y * 0.8f, marriageObj.transform.localScale.z);
			marriageObj.layer = 2;
			marriageObj.transform.parent = listParent.transform;
			if(userData.couple_idx != - 1)
			{
				if(userData.user_id == uData.m_user.partnerUserId
                   || userData.user_id == uData.m_user.id
                   || uData.m_user.coupleIdx == userData.couple_idx)
				{
					marriageObj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				}
			}
			else
			{
				marriageObj.SetActive(false);
			}
			listMarriage.Add(marriageObj);
			
			// マイアイコン
			rects = new Rect[2];
            paths = new int[]{ 19 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			GameObject myIconObj = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                                    (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);

			// リストの座標に置く
			myIconObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			myIconObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecMyMark.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecMyMark.y;
			myIconObj.transform.Translate(addPosX, addPosY, parentBase.vecMyMark.z);
			myIconObj.transform.localScale = new Vector3(myIconObj.transform.localScale.x * 0.8f, myIconObj.transform.localScale.y * 0.8f, myIconObj.transform.localScale.z);
			myIconObj.layer = 2;
			myIconObj.transform.parent = listParent.transform;
			// The "my" icon is kept active only on the user's own row.
			if(userData.user_id != uData.m_user.id)
			{
				myIconObj.SetActive(false);
			}
			listMyIcon.Add(myIconObj);
			
			// 婚活申請進行中アイコン
			rects = new Rect[2];
            paths = new int[]{ 31 };
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, paths );
			
			GameObject propFrameObj = GUI3DTextureBase.Instantiate(0, vec, rects, textureImagePaths[paths[0]], baseMaterial,
			                                                    (float)gData.m_ScaleGUI, texture3dEvents, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			
			// リストの座標に置く
			propFrameObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			propFrameObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecProposeFrame.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecProposeFrame.y;
			propFrameObj.transform.Translate(addPosX, addPosY, parentBase.vecProposeFrame.z);
			propFrameObj.transform.localScale = new Vector3(propFrameObj.transform.localScale.x * 0.98f, propFrameObj.transform.localScale.y * 0.9f, propFrameObj.transform.localScale.z);
			propFrameObj.layer = 2;
			propFrameObj.transform.parent = listParent.transform;
			// Frame and number appear only for single users with at least one proposal;
			// OnListTapUser applies the same test before copying them into the popup.
			if(userData.proposal_cnt < 1 || userData.couple_idx != -1)
			{
				propFrameObj.SetActive(false);
			}
			listPropFrame.Add(propFrameObj);
			
			// 申請数
			int propNum = userData.proposal_cnt;
			// Counts above 999 are shown as 999, so 1500 reads "999".
			if(propNum > 999)
			{
				propNum = 999;
			}
			texMes = propNum.ToString();
			GameObject propNumObj = GUI3DTextBase.Instantiate(0, texMes, vec, TextAnchor.MiddleCenter, TextAlignment.Center, 38, Color.red, text3dEvents, subTextMaterial);
			// リストの座標に置く
			propNumObj.transform.position = listBase[i].transform.position;
			// 子供をリストの左上に置くための座標計算
			addPosX = -listBase[i].transform.localScale.x / 2;
			addPosY = -listBase[i].transform.localScale.y / 2;
			propNumObj.transform.Translate(addPosX, addPosY, 0.0f);
			// 親への配置
			addPosX = listBase[i].transform.localScale.x * parentBase.vecProposeNum.x;
			addPosY = listBase[i].transform.localScale.y * parentBase.vecProposeNum.y;
			propNumObj.transform.Translate(addPosX, addPosY, parentBase.vecProposeNum.z);
			propNumObj.layer = 2;
			propNumObj.transform.parent = listParent.transform;
			if(userData.proposal_cnt < 1 || userData.couple_idx != -1)
			{
				propNumObj.SetActive(false);
			}
			listPropNum.Add(propNumObj);
		}

		// 説明テキスト表示
		texMes = string.Empty;
		if(gData.m_appPlaza.Count <= 0)
		{
			texMes = string.Empty;
		}
		
		CommonFunc.Instance().debugLog(userList.Count);
		CommonFunc.Instance().debugLog(uData.m_friendStatus.friend_num);
		CommonFunc.Instance().debugLog(page);
		// userList.Count of 1 on the first page gets a hint: with no friends an introduction to
		// adding friends, with friends a note that nobody matches the sort settings.
		if(userList.Count == 1 && uData.m_friendStatus.friend_num < 1 && page == 0)
		{
			texMes = "他のユーザーを友達登録すると、\nお互いの農園を手伝い合うことができます。\nまた異性のユーザーと特別気が合い、\n好感度があがって結婚できれば、\n新たにカップル農園もゲットできます。\n「友達候補ボタン」を押して他のユーザーを探しましょう。";
		}
		else if(userList.Count == 1 && uData.m_friendStatus.friend_num > 0 && page == 0)
		{	// こっちの表示
			texMes = "ソート条件に当てはまるユーザーがいません、\n「ソートボタン」にて別のソート条件をお試しください。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(texMes);
		
		// ページ無しでも
		string texMes2 = string.Empty;
		// The second text shows the introduction on later pages when the page is empty and the
		// first text is blank.
		if(page >= 1 && userList.Count <= 0 && texMes == string.Empty)
		{
			texMes2 = "他のユーザーを友達登録すると、\nお互いの農園を手伝い合うことができます。\nまた異性のユーザーと特別気が合い、\n好感度があがって結婚できれば、\n新たにカップル農園もゲットできます。\n「友達候補ボタン」を押して他のユーザーを探しましょう。";
		}
		explainListText2.GetComponent<GUI3DTextBase>().ChangeText(texMes2);
		
		// リストを動かせる最下部を設定（リストオブジェクトの最下部 - スクロール背景の高さ）
		scrollBtmTrans = 0;
		if (listBase.Count > 0)
		{
			// The scroll range is the grid height minus the scroll-area height: 7 cells in 2
			// columns make 4 rows, so with rows 100 high and an area 300 high the limit is 100;
			// shorter lists give 0.
			scrollBtmTrans = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
			if(scrollBtmTrans < 0)
			{
				scrollBtmTrans = 0;
			}
		}
		
		//　リストを動かせる最上部を設定（スクロール背景  最上部）
		dragLmtTop = (parentScrollBG.transform.position.y + scrollBGHeight	/ 2);
		//　リストを動かせる最下部を設定（スクロール背景  最下部）
		dragLmtBottom = (parentScrollBG.transform.position.y - scrollBGHeight / 2);
		
		//　上に表示できないという記号を一旦消す
		scrollUpMarkList.SetActive(false);
		// The down mark is hidden when the last row, with 30% of its height as slack, already ends
		// at or above the area's bottom edge.
		if(listBase.Count > 0)
		{	//　リストオブジェクトの最下部がスクロール背景  最下部にめり込んでいたら、下に表示できるという記号を一旦消す
			if(dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f)
			{
				scrollDownMarkList.SetActive(false);
			}
			else
			{
				scrollDownMarkList.SetActive(true);
			}
		}
		else
		{
			scrollDownMarkList.SetActive(false);
		}
		
		//　スクロールマークを一旦消す
		scrollBarList.SetActive(false);
		// 表示をそろえる
		if(listBase.Count > 0)
		{	//　リストオブジェクトの最下部がスクロール背景  最下部にめり込んでいたら、スクロールマークを表示する
			// The scroll bar appears only when the last row extends below the area's bottom edge,
			// i.e. when there is something to scroll.
			if(dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2)
			{
				scrollBarList.SetActive(true);
			}
		}
		// Unused assets are released after the old rows are dropped, then the loading indicator
		// and load mask are turned off.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	// ここからGUI処理------------------------------------------
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// テクスチャ設定（ダウン）
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// Release and exit both restore texture 0, so sliding a finger off a button clears its pressed
	/// look.
	/// </summary>
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		// テクスチャ設定（アップ）
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		// テクスチャ設定（アップ）
		gui.ChangeTexture(0);
	}
	
	// ページ別ボタンイベント設定
	public void OnBack(GUI3DTextureBase gui)
	{
		// Returns to the main farm showing the user's own farm by selecting the own user id and
		// FarmType.Own before the scene change.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		gData.setSelectUserId(uData.m_user.id);
		
		gData.setSelectFarmType(FarmType.Own);

		CommonFunc.Instance().changeScene("MainFarm");
	}
	
	public void OnMyRoom(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData gData = AppFunc.Instance().getGameData();
		
		// The scene change is requested first; profile and home kinds are then set to None for the
		// my-home scene.
		CommonFunc.Instance().changeScene("myHome");
		// マイルーム選択時はプロフィールにもホームにも行かないようにする
		gData.setProfileKind(ProfileKind.None);
		gData.setHomeKind(HomeKind.None);
	}
	
	/// <summary>
	/// Hides this screen, tearing down its GUI, before activating the friend-request confirmation
	/// screen and starting its request state.
	/// </summary>
	public void OnConfirm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		// 画面offとページ移動有効
		setActive(false);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		
		// 婚活フォロー状態
		gData.setFriendKind(FriendKind.ApplyConfirm);
		// 婚活申請確認
		parentBase.friendApplyReply.setActive(true);
		// The target screen's scene is set after its setActive(true), matching how setActive on
		// this class leaves scene untouched.
		parentBase.friendApplyReply.scene = FriendApplyReply.Scene.Circle;
	}
	
	public void OnPropose(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		// 画面offとページ移動有効
		setActive(false);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		
		// 婚活フォロー状態
		gData.setFriendKind(FriendKind.ProposeList);
		// 婚活申請リスト
		gData.setFriendPropKind(FriendPropKind.Request);
		// The proposal list opens on the Request tab unless the last list response reported a sent
		// proposal with status 3 or 4, which opens the Apply tab instead.
		if(proposeInfo.proposalStatus == 3
			|| proposeInfo.proposalStatus == 4)
		{
			gData.setFriendPropKind(FriendPropKind.Apply);
		}
		parentBase.friendProposeList.setActive(true);
		parentBase.friendProposeList.scene = FriendProposeList.Scene.Circle;
	}
	
	// 友達枠ボタン
	public void OnMaxadd(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		CommonFunc.Instance().debugLog("OnMaxadd");
		AppUserData uData = AppFunc.Instance().getUserData();
		AppGameData gData = AppFunc.Instance().getGameData();
		
		// friendSpace is non-null only when the last response offered an upgrade, so a null value
		// means no more slots can be bought.
		if(friendSpace != null)
		{
			parentBase.friendNumAddPopup.setActive(true);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture3dEventsSub;
			texture3dEventsSub = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			texture3dEventsSub.onDown =	parentBase.friendNumAddPopup.OnBtnDown;
			texture3dEventsSub.onExit =	parentBase.friendNumAddPopup.OnBtnExit;
			texture3dEventsSub.onUp =	parentBase.friendNumAddPopup.OnBtnUp;
			
			string explain = "友達リストには、友達枠の数だけ\n友達を登録することができます。\n\n友達枠は婚活レベルが一定以上\nになったとき追加されます。\n\nまた、ダイヤを払うことで\n友達枠をすぐに追加することができます。";
			
			// Slots offered are the offered capacity minus the current one; cap 30 against
			// friend_cap 25 gives 5.
			int addCnt = friendSpace.cap - uData.m_friendStatus.friend_cap;
			string price = addCnt.ToString() + "名分の枠をダイヤ" + friendSpace.price.ToString() + "個で購入する事ができます。";
			string question = "友達リストの" + addCnt.ToString() + "枠を購入しますか?";
			int yesbtnNum = -1;
			int nobtnNum = -1;
			bool cursorPres = false;
			
			  // いいえボタンイベント
			texture3dEventsSub.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				parentBase.shortMenu.shortMenuActive(true, false);
				parentBase.friendNumAddPopup.Hide();
				AppManager.GetAppManager().miniMesWnd.Hide();
			} ;
			// The delegate holder is filled with the "no" handler and given to ChangeEndBtnFunc;
			// its onUpAsButton is then replaced by the "yes" handler before ChangeYesBtnFunc.
			parentBase.friendNumAddPopup.ChangeEndBtnFunc(texture3dEventsSub);

			// When the price exceeds the user's gold, the yes button leads to the gold shop
			// (button image 8); otherwise it sends the upgrade request (button image 2).
			if(friendSpace.price > uData.m_user.gold)
			{
				CommonFunc.Instance().debugLog("gold");
				question = "ダイヤが足りません、\nダイヤを購入しますか？";
				yesbtnNum = 8;
				nobtnNum = 4;
				
				// ショップへボタンイベント
				texture3dEventsSub.onUpAsButton = (GUI3DTextureBase g) => {
					SingletonAudio<SoundPlayer>.instance.playSE("tap");
					gData.setShopKind(ShopKind.Gold);
					gData.setShopTabKind(ShopTabKind.New);
					CommonFunc.Instance().changeScene("Shop");	// ショップへ
				} ;
			}
			else
			{
				CommonFunc.Instance().debugLog("ok");
				yesbtnNum = 2;
				nobtnNum = 4;
				
				// はいボタンイベント
				texture3dEventsSub.onUpAsButton = (GUI3DTextureBase g) => {
					SingletonAudio<SoundPlayer>.instance.playSE("ok");
					Hashtable sendData = new Hashtable();
					// The upgrade request has an empty payload;
					// friendNumAddPopup.getRequestAddFriendSpace handles its reply.
					SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.upgrade_space", sendData, parentBase.friendNumAddPopup.getRequestAddFriendSpace);
					parentBase.friendNumAddPopup.Hide();
				} ;
				parentBase.friendNumAddPopup.ChangeYesBtnFunc(texture3dEventsSub);
				
			}
            parentBase.friendNumAddPopup.setInfo(explain, price, question, yesbtnNum, nobtnNum, cursorPres, addCnt);
		
			parentBase.friendNumAddPopup.ChangeYesBtnFunc(texture3dEventsSub);
			// onUpAsButton is cleared after both popup setters have received the holder.
			texture3dEventsSub.onUpAsButton = null;
			
            parentBase.friendNumAddPopup.Rise();
		}
		else
		{	// 現在の環境さんでは無理っす
			// Without an offer, an error sound plays and a red mini message rises at the
			// friend-slot button's depth.
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
		    string error = "これ以上友達枠を追加できません";
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(error);
			AppManager.GetAppManager().miniMesWnd.Rise(maxaddBtn.transform.position.z);
		
		}
	}
	
	// 友達検索ボタン
	public void OnSearch(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		// 画面offとページ移動有効
		setActive(false);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		
		// 婚活フォロー状態
		gData.setFriendKind(FriendKind.Search);
		// 婚活申請リスト
		parentBase.friendSearch.setActive(true);
		parentBase.friendSearch.scene = FriendSearch.Scene.Circle;
	}
	
	// ソートボタン
	public void OnSort(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		CommonFunc.Instance().debugLog("OnSort");
		
		// 画面offとページ移動有効
		parentBase.friendSort.setActive(true);
		parentBase.friendSort.Rise();
	}
	
	// ページ遷移
	public void OnPageBtn(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// Left decrements and right increments page, wrapping at the ends: with 3 pages, left from
		// 0 goes to 2 and right from 2 goes to 0; the buttons are hidden below 2 pages.
		if(gui.id == 0)
		{	// 左
			CommonFunc.Instance().debugLog("OnPageLeft");
			page --;
			if(page < 0)
			{
				page = all_pages - 1;
			}
		}
		else
		{	// 右
			CommonFunc.Instance().debugLog("OnPageRight");
			page ++;
			if(page > all_pages - 1)
			{
				page = 0;
			}
		}
		// Switching to Circle makes Update request the new page, and the response rebuilds the
		// rows.
		scene = Scene.Circle;
	}
	
	// 離婚ボタン
	public void OnDivorce(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture3dEventsSub;
		texture3dEventsSub = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("Divorce");
		// A non-empty divorceDttm means a divorce is pending; the filer (divorceUserId equal to
		// own id) sees the apply confirmation, the partner sees the invite request, and otherwise
		// the apply dialog opens.
		if(uData.m_user.divorceDttm != string.Empty && uData.m_user.divorceDttm != null)
		{
			if(uData.m_user.divorceUserId == uData.m_user.id)
			{
				// 申請者
				CommonFunc.Instance().debugLog("DivorceApply");
				
				parentBase.divorceApplyConfirm.setActive(true);
				parentBase.divorceApplyConfirm.setInfo(uData.m_user.divorceDttm);
				
				// テクスチャイベント
				texture3dEventsSub.onDown =	parentBase.divorceApplyConfirm.OnBtnDown;
				texture3dEventsSub.onExit =	parentBase.divorceApplyConfirm.OnBtnExit;
				texture3dEventsSub.onUp =	parentBase.divorceApplyConfirm.OnBtnUp;
			
		        texture3dEventsSub.onUpAsButton = (GUI3DTextureBase g) => {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					parentBase.divorceApplyConfirm.Hide();
					// Closing either pending-divorce dialog sets scene to Circle so the list and
					// the divorce buttons reload; closing the apply dialog below does not.
					scene = Scene.Circle;
					parentBase.shortMenu.shortMenuActive(true, false);
				} ;
		
				// テクスチャ変更
		        parentBase.divorceApplyConfirm.ChangeNoBtnFunc(texture3dEventsSub);
				parentBase.divorceApplyConfirm.Rise();
			}
			else
			{
				// 返信者
				CommonFunc.Instance().debugLog("DivorceInvite");
				
				parentBase.divorceInviteRequest.setActive(true);
				parentBase.divorceInviteRequest.setInfo(uData.m_user.divorceDttm);
				
				// テクスチャイベント
				texture3dEventsSub.onDown =	parentBase.divorceInviteRequest.OnBtnDown;
				texture3dEventsSub.onExit =	parentBase.divorceInviteRequest.OnBtnExit;
				texture3dEventsSub.onUp =	parentBase.divorceInviteRequest.OnBtnUp;
			
		        texture3dEventsSub.onUpAsButton = (GUI3DTextureBase g) => {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					parentBase.divorceInviteRequest.Hide();
					scene = Scene.Circle;
					parentBase.shortMenu.shortMenuActive(true, false);
				} ;
		
				// テクスチャ変更
		        parentBase.divorceInviteRequest.ChangeNoBtnFunc(texture3dEventsSub);
				parentBase.divorceInviteRequest.Rise();
			}
		}
		else
		{
			// No divorce is pending, so the plain apply dialog opens.
			parentBase.divorceApply.setActive(true);
			parentBase.divorceApply.setInfo();
			
			// テクスチャイベント
			texture3dEventsSub.onDown =	parentBase.divorceApply.OnBtnDown;
			texture3dEventsSub.onExit =	parentBase.divorceApply.OnBtnExit;
			texture3dEventsSub.onUp =	parentBase.divorceApply.OnBtnUp;
			
	        texture3dEventsSub.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				parentBase.divorceApply.Hide();
				parentBase.shortMenu.shortMenuActive(true, false);
			} ;
			
			// テクスチャ変更
	        parentBase.divorceApply.ChangeNoBtnFunc(texture3dEventsSub);
			parentBase.divorceApply.Rise();
		}
	}
	
	// 補助袋ボタン
	public void OnEventStatusBtn(GUI3DTextureBase gui)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// Current bonus rates and expiry strings are copied from user data into the status popup
		// before it rises.
		int farmup = uData.m_MYharvestUpRate;
		int eventHarUp = uData.m_MYeventHarvestUpRate;
		string eventHarUpExpriy = uData.m_MYeventHarvestUpExpiry;
		int eventCostDown = uData.m_MYeventCostDownRate;
		string expiry = uData.m_MYeventCostDownExpiry;
		string divorceBonus = uData.m_MYdivorceBonusExpiry;
		parentBase.eventStatusEffectPop.setActive(true);
		parentBase.eventStatusEffectPop.setInfo(farmup, eventHarUp, eventHarUpExpriy, eventCostDown, expiry, divorceBonus);
		parentBase.eventStatusEffectPop.Rise();
	}
	
	// プロフィールへ
	public void OnListTapUser(GUI3DTextureBase gui)
	{
		// Opens the profile popup for the tapped row, built from copies of the row's widgets,
		// unless the touch was a drag.
		if(isDraged == false)
		{
			// Two guards follow: mouse y minus half the screen height must lie within the scroll
			// area's y range (on a 960-high screen, 600 becomes 120), and the release must be
			// within a tenth of the screen height of the press.
			AppGameData gData = AppFunc.Instance().getGameData();
			AppUserData uData = AppFunc.Instance().getUserData();
			
			// listが表示されていないとき
			if(parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gData.m_screen_height / 2
				|| parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gData.m_screen_height / 2)
			{
				return;	// 処理終了
			}

			// 始点と終点が近くないとき
			if(Math.Abs(initTouchPos - Input.mousePosition.y) > gData.m_screen_height / 10)
			{
				// With a 960-pixel screen height the tap tolerance is 96 pixels from initTouchPos.
				return;	// 処理終了
			}
		
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			gui.ChangeTexture(0);
			CommonFunc.Instance().debugLog("OnListTapUser");

			// gui.id is the row index given when the row base was created, so it indexes userList
			// and the parallel lists alike.
			gData.setSelectUserId(userList[gui.id].user_id);
			
			parentBase.friendListPopup.SetFriendUserData(userList[gui.id]);
			parentBase.friendListPopup.SetState(FriendListPopup.State.Friend);
			parentBase.friendListPopup.setActive(true);
			parentBase.friendListPopup.Rise();
			
			
			// The row base and each part are passed with the same layout fractions used in
			// setList, so the popup can rebuild the row in its own frame.
			parentBase.friendListPopup.SetObject(listBase[gui.id], 0.5f, 0.8f, listBase[gui.id].transform.position.z);
		
			parentBase.friendListPopup.SetSubObject(listName[gui.id],
		                                            parentBase.vecName.x, parentBase.vecName.y, listName[gui.id].transform.position.z);
		    parentBase.friendListPopup.SetSubObject(listLevel[gui.id],
		                                            parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, listLevel[gui.id].transform.position.z);
		    parentBase.friendListPopup.SetSubObject(listKLevel[gui.id],
		                                            parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y,  listKLevel[gui.id].transform.position.z);
		    parentBase.friendListPopup.SetSubObject(listWishType[gui.id],
		                                            parentBase.vecFriendShip.x, parentBase.vecFriendShip.y,  listWishType[gui.id].transform.position.z);
		    parentBase.friendListPopup.SetSubObject(listLastLogin[gui.id],
		                                            parentBase.vecTime.x, parentBase.vecTime.y,  listLastLogin[gui.id].transform.position.z);
		    parentBase.friendListPopup.SetSubObject(listFaceBG[gui.id],
		                                            parentBase.vecFaceBG.x, parentBase.vecFaceBG.y,  listFaceBG[gui.id].transform.position.z);
		    parentBase.friendListPopup.SetAvatar(userList[gui.id].avatar, listFace[gui.id].transform.position.z);
		    parentBase.friendListPopup.SetSubObject(listMarriage[gui.id],
		                                            parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y, listMarriage[gui.id].transform.position.z);
		    parentBase.friendListPopup.SetSubObject(listMyIcon[gui.id],
		                                            parentBase.vecMyMark.x, parentBase.vecMyMark.y, listMyIcon[gui.id].transform.position.z);
			if(userList[gui.id].proposal_cnt > 0 && userList[gui.id].couple_idx == -1)
			{
				parentBase.friendListPopup.SetSubObject(listPropFrame[gui.id],
		                                                parentBase.vecProposeFrame.x, parentBase.vecProposeFrame.y, listPropFrame[gui.id].transform.position.z);
		   		parentBase.friendListPopup.SetSubObject(listPropNum[gui.id],
		                                                parentBase.vecProposeNum.x, parentBase.vecProposeNum.y, listPropNum[gui.id].transform.position.z);
			}
			if(userList[gui.id].couple_idx == uData.m_user.coupleIdx
				&& (uData.m_user.divorceDttm != string.Empty && uData.m_user.divorceDttm != null)
				&& uData.m_user.id != userList[gui.id].user_id)
			{
				// Matches the request-time marker condition in setList; requestTime is the marker
				// created for the last matching row.
				parentBase.friendListPopup.SetSubObject(requestTime,
		                                                parentBase.vecRequestTime.x, parentBase.vecRequestTime.y, requestTime.transform.position.z);
			}
		}
	}
	
	// 以下リストドラッグイベント用
	public void OnListDown(GUI3DTextureBase gui)
	{
		// Pressing starts a new gesture: the drag flags reset, the press position is stored for
		// the tap test, and zeroing impact with isImpact false stops any running inertia.
		pastY = Input.mousePosition.y;
		isDraged = false;
		// 慣性移動の始点を取得
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		// 慣性移動の速度を初期化
		impact = 0;
		isImpact = false;
	}
	// スライド終了
	public void OnListUp(GUI3DTextureBase gui)
	{
		// Releasing lets Update apply inertia using the last impact value from OnListDrag.
		isImpact = true;
	}
	
	public void OnListTap(GUI3DTextureBase gui)
	{
		// Applies the same position and tolerance guards as OnListTapUser, then only shows the
		// loading indicator and plays the tap sound.
		if(isDraged == false)
		{
			AppGameData gData = AppFunc.Instance().getGameData();
			
			// listが表示されていないとき
			if(parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gData.m_screen_height / 2
				|| parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gData.m_screen_height / 2)
			{
				return;	// 処理終了
			}

			// 始点と終点が近くないとき
			if(Math.Abs(initTouchPos - Input.mousePosition.y) > gData.m_screen_height / 10)
			{
				return;	// 処理終了
			}
		
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
		}
	}
	
	private void OnListDrag(GUI3DTextureBase gui)
	{
		// Each drag event moves the list by nowY minus pastY, unless that would move the first
		// row's top below the area top or the last row's bottom above the area bottom.
		nowY = Input.mousePosition.y;
		
		float dragTop;
		if(listBase.Count > 0)
		{
			// dragTop and dragBottom are the world y of the first row's top edge and the last
			// row's bottom edge; with no rows the area limits stand in so the list does not move.
			dragTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
		}
		else
		{
			dragTop = dragLmtTop;
		}
		float dragBottom;
		if(listBase.Count > 0)
		{
			dragBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
		}
		else
		{
			dragBottom = dragLmtBottom;
		}
		
		// Hitting a limit snaps instead of moving: past the top moveY becomes 0, past the bottom
		// it becomes scrollBtmTrans; with area top 300, first row top 310 and delta -20, 290 is
		// below 300 so moveY is 0.
		if(dragLmtTop > dragTop + (nowY - pastY)
			|| dragLmtBottom < dragBottom + (nowY - pastY))
		{
			if(dragLmtTop > dragTop + (nowY - pastY))
			{
				// 上端はみ出し補正
				moveY = 0;
			}
			else
			{
				// 下端はみ出し補正
				moveY = scrollBtmTrans;
			}
		}
		else
		{
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

		// Any change in y marks the gesture as a drag, overriding the value set in the move
		// branch.
		if(pastY != nowY)
		{
			isDraged = true;
		}
		else
		{
			isDraged = false;
		}

		// ドラッグ開始した時の始点から終点までの長さ
		if(isInitTap == true)
		{
			// While isInitTap is set, a distance under 10 from the press point keeps the gesture a
			// tap; once it reaches 10, isInitTap clears and later small moves no longer reset
			// isDraged.
			float distance;
			if(initTouchPos > nowY)
			{
				distance = initTouchPos - nowY;
			}
			else
			{
				distance = nowY - initTouchPos;
			}
			// The 10-unit threshold is in raw mouse units, unlike the tenth-of-screen tolerance
			// used by the tap handlers.
			if(distance < 10)
			{	// 近いならドラッグしていないモード
				isDraged = false;
			}
			else
			{	// 長いならドラッグしているモード
				// ドラッグベロシティ起動
				isInitTap = false;
			}
		}
		
		// 慣性移動用に速度を取得（毎フレーム初期化を推奨）
		impact = nowY - pastY;
		
		// 以下スクロールマーク
		// 上端,下端のself.listParentの情報を取得する
		if(listBase.Count > 0)
		{
			// Marks use limits pulled in by 30% of a row's height, so a mark disappears slightly
			// before the list reaches an edge.
			dragTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
		}
		else
		{
			dragTop = dragLmtTop;
		}
		if(listBase.Count > 0)
		{
			dragBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
		}
		else
		{
			dragBottom = dragLmtBottom;
		}

		// Marks are updated only while the list overflows the area at the adjusted limits;
		// otherwise they keep their last state.
		if(listBase.Count > 0)
		{
			// はみ出しているか
			if(dragLmtTop < dragTop || dragLmtBottom > dragBottom)
			{
				if(dragLmtTop > dragTop + (nowY - pastY))
				{
					scrollUpMarkList.SetActive(false);
				}
				else
				{
					scrollUpMarkList.SetActive(true);
				}
				
				if(dragLmtBottom <= dragBottom + (nowY - pastY))
				{
					scrollDownMarkList.SetActive(false);
				}
				else
				{
					scrollDownMarkList.SetActive(true);
				}
			}
		}
		// pastY must be updated last because every delta above is measured from the previous
		// event's y.
		pastY = nowY;
	}
	
	public void SetTouchEnable(bool enable)
	{
		// touchChecker is null between setActive(false) and the next setActive(true), so this must
		// be called only while the screen is shown.
		touchChecker.enable = enable;
	}
	
    // 状態によりループ関数内の処理を変更する
	void Update()
	{
		// コントローラー状態による分岐
		switch (scene)
		{
		// Builds the request parameters from the sort settings and the page, sends "friend.list"
		// with getRequestFriendList as its callback, then waits in CircleWait.
		case Scene.Circle:
			AppGameData gData = AppFunc.Instance().getGameData();
		
			// プロフィールの送信データ作成
			Hashtable sendData = new Hashtable();
			// The local string named sort below is a parameter key, not the sort property.
			if(gData.m_friendSortCateBKind != -1)
			{
				// 交友関係B
				sendData.Add("sort", gData.m_friendSortCateBKind.ToString());
			}
			// 交友関係A
			string sort = string.Empty;
			int num = 0;
			// The loop reads four entries, so m_friendSortCateAKind needs at least four; indices 0
			// and 1 send "sex" and 2 and 3 send "married", with the value i % 2.
			for(int i = 0; i < 4; i ++)
			{
				if(gData.m_friendSortCateAKind[i] == true)
				{
					if(i == 0 || i == 1)
					{
						sort = "sex";
					}
					else
					{
						sort = "married";
					}
					if(i % 2 == 0)
					{	// 偶数
						num = 0;
					}
					else
					{	// 奇数
						num = 1;
					}
					// Selecting indices 1 and 2 sends sex=1 and married=0; selecting both entries
					// of one pair would Add the same key twice, which Hashtable rejects with an
					// exception.
					sendData.Add(sort, num.ToString());
					CommonFunc.Instance().debugLog(sort + num.ToString());
				}
			}
		
			// ページ表示
			sendData.Add("p", page.ToString());
		
			// getRequestFriendList may rebuild the list before CircleWait sees the finished flag.
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.list", sendData, getRequestFriendList);

			scene = Scene.CircleWait;
			break;
		// The state waits for the ApiRequest completion flag and clears it, so the next request
		// starts from a cleared flag.
		case Scene.CircleWait:
			// ソート済み情報取得待ち
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request == true)
			{	// サーバー通信が完了しているとき
				CommonFunc.Instance().debugLog("scene SetCircleWait");
				// On an error reply the callback clears the flag itself, so this state never sees
				// it and stays in CircleWait.
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.PopupInit;
			}
			break;
		// Touch stays disabled and checkMyPagePopup runs each frame while scene remains PopupInit;
		// leaving it depends on another object changing scene.
		case Scene.PopupInit:
			SetTouchEnable(false);
			parentBase.checkPopup.checkMyPagePopup();
			CommonFunc.Instance().debugLog("checkPopup");
			break;
		// After a marriage popup reports it is hidden, the state returns to PopupInit to check for
		// further popups.
		case Scene.PopupWait:
			// 結婚ポップアップ画面待ち
			if (popupHide == true)
			{
				SetTouchEnable(false);
				popupHide = false;
				scene = Scene.PopupInit;
			}
			break;
		// SetList and UpdateMsk each take one frame, then the load mask is turned off before
		// entering the resting Update state.
		case Scene.SetList:	// リスト表示
			scene = Scene.UpdateMsk;
			break;
		case Scene.UpdateMsk:	// リスト表示
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		// Inertia reuses the drag clamp with impact in place of the mouse delta, then lowers
		// impact by m_ScaleGUI per frame toward zero: 5 with scale 1 gives 4, 3, 2, 1, 0 and
		// stops.
		case Scene.Update:
			// 振り子慣性移動開始
			if(isImpact == true)
			{
				AppGameData impactGameData = AppFunc.Instance().getGameData();
				// 上端,下端のself.listParentの情報を取得する
				float dragTop;
				
				if(listBase.Count > 0)
				{
					dragTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
				}
				else
				{
					dragTop = dragLmtTop;
				}
				float dragBottom;	
				if(listBase.Count > 0)
				{
					dragBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
				}
				else
				{
					dragBottom = dragLmtBottom;
				}

				// Overshooting either limit snaps to 0 or scrollBtmTrans, the same as in
				// OnListDrag.
				if(dragLmtTop > dragTop + impact
					|| dragLmtBottom < dragBottom + impact)
				{
					if(dragLmtTop > dragTop + impact)
					{
						// 上端はみ出し補正
						moveY = 0;
					}
					else
					{
						// 下端はみ出し補正
						moveY = scrollBtmTrans;
					}
				}
				else
				{
					moveY = listParent.transform.localPosition.y + impact;
					isDraged = true;
				}
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

				// 以下スクロールマーク
				// 上端,下端のself.listParentの情報を取得する
				if(listBase.Count > 0)
				{
					dragTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
				}
				else
				{
					dragTop = dragLmtTop;
				}
				if(listBase.Count > 0)
				{
					dragBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
				}
				else
				{
					dragBottom = dragLmtBottom;
				}

				if(listBase.Count > 0)
				{
					// はみ出しているか
					if(dragLmtTop < dragTop || dragLmtBottom > dragBottom)
					{
						if(dragLmtTop > dragTop + impact)
						{
							scrollUpMarkList.SetActive(false);
						}
						else
						{
							scrollUpMarkList.SetActive(true);
						}
						
						if(dragLmtBottom < dragBottom + impact)
						{
							scrollDownMarkList.SetActive(false);
						}
						else
						{
							scrollDownMarkList.SetActive(true);
						}
					}
				}
				
				if(pastY != nowY)
				{	// 動く
					isDraged = true;
				}
				else
				{	// 止まる
					isDraged = false;
				}
				// 速度減算
				if(impact > 0)
				{
					// Positive impact decreases and negative impact increases until it crosses
					// zero, which ends inertia; a release with impact 0 ends after one frame.
					impact -= 1 * impactGameData.m_ScaleGUI;
					// 終了
					if(impact <= 0)
					{
						isImpact = false;
					}
				}
				else
				{
					impact += 1 * impactGameData.m_ScaleGUI;
					// 終了
					if(impact >= 0)
					{
						isImpact = false;
					}
				}
			}
			// 以下スクロールマーク
			if(listBase != null)
			{
				// The bar moves by the scroll fraction times the area height: with an area of 300,
				// an overflow of 100 and listParent at world y 50 the bar sits 150 below its
				// start.
				float scrollMark = 0;
				if(listBase.Count > 0)
				{
					// リストオブジェクトの高さ総合 - スクロールする高さ
					float scrollEnd = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
					
					// Without overflow scrollMark stays 0, keeping the bar at its start position.
					if(scrollEnd > 0)
					{	// 上端 / リストの初めの座標
						float listTop = listParent.transform.position.y;
						// スクロールマーク用に移動量を比率計算する
						scrollMark = (scrollBGHeight * listTop) / scrollEnd;
					}
					// スクロールマーク初期位置 - 移動量
					scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x,
					                                             scrollBarInitPos.y - scrollMark,
					                                             scrollBarList.transform.position.z);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Handles the "friend.list" reply: on code 0 it updates status, users and paging and rebuilds
	/// the screen, or starts the own wedding flow; other codes show an error window.
	/// </summary>
	public void getRequestFriendList(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestFriendList");
		// serverRequestState decides whether the reply is usable; when it returns false, nothing
		// is changed here.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            return;
        }
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		// Each section below is applied only when its key is present, and most also require a
		// non-null value.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestFriendList ok");
			IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			if(jsonDict.Contains("status"))
			{
				CommonFunc.Instance().debugLog("status");
				IDictionary item = (IDictionary)jsonDict["status"];
				// Couple and divorce fields from the status block are copied into m_user, which
				// setActiveBtns, setList and OnDivorce read.
				gData.setFriendStatus(ref uData.m_friendStatus, item);
				uData.m_user.setCoupleIdx(uData.m_friendStatus.couple_idx);
				uData.m_user.setDivorceDttm(uData.m_friendStatus.divorce_dttm);
				uData.m_user.setDivorceUserId(uData.m_friendStatus.divorce_user_id);
				uData.m_user.setDivorceNum(uData.m_friendStatus.divorce_num);	// 離婚申請回数追加
				
				CommonFunc.Instance().debugLog("friend_cap:" + uData.m_friendStatus.friend_cap);
				CommonFunc.Instance().debugLog("friend_space_grade:" + uData.m_friendStatus.friend_space_grade);
				CommonFunc.Instance().debugLog("friend_pow:" + uData.m_friendStatus.friend_pow);
			}
			if(jsonDict.Contains("user_param"))
			{
				CommonFunc.Instance().debugLog("user_param");
				IDictionary item = (IDictionary)jsonDict["user_param"];
				uData.setUserParam(item);
			}
			// The previous page's users are removed before parsing, so a reply without "friends"
			// leaves the list empty.
			userList.Clear();
			if(jsonDict.Contains("friends"))
			{
				CommonFunc.Instance().debugLog("friends");
				IList item = (IList)jsonDict["friends"];
				gData.setFriendUsers(ref userList, item);
			}
			if(jsonDict.Contains("wedding"))
			{
				if(jsonDict["wedding"] != null)
				{
					IDictionary item = (IDictionary)jsonDict["wedding"];
					gData.setFriendWedding(ref weddingData, item);
					
					// When the wedding belongs to the user's own couple, attendance is requested
					// and the method returns without building rows or buttons;
					// getRequestFriendAttendWedding then changes scene.
					if(weddingData.couple_idx == uData.m_user.coupleIdx) // 結婚式前処理
					{
						CommonFunc.Instance().debugLog("my wedding");
			
						Hashtable sendData = new Hashtable();
						sendData.Add("couple", weddingData.couple_idx.ToString());
						
						// listBase is cleared here although its row objects stay under listParent
						// until the scene changes.
						listBase.Clear();
						SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.attend_wedding", sendData, getRequestFriendAttendWedding);
						
						return;
					}
					else
					{
						// A wedding of another couple only sets friendMarriage and may swap the
						// two names in weddingData.
						friendMarriage = true;
						
						CommonFunc.Instance().debugLog("friend weddin");
						foreach(FriendUser userData in userList)
						{
							if(userData.couple_idx == weddingData.couple_idx
								&& weddingData.name_0 == userData.name
								&& userData.sex == 0
								)
							{	// 友達&名前一致&男性の時の入れ替え処理（ナレーションの際に男性の名前になるため）
								string nameTemp = weddingData.name_1;
								weddingData.name_1 = weddingData.name_0;
								weddingData.name_0 = nameTemp;
								break;
							}
						}
					}
				}
			}
			// friendSpace is reset to null by setActive(true) and is set here only when an upgrade
			// is offered, which OnMaxadd relies on.
			if(jsonDict.Contains("next_friend_space"))
			{
				if(jsonDict["next_friend_space"] != null)
				{
					CommonFunc.Instance().debugLog("next_friend_space");
					IDictionary item = (IDictionary)jsonDict["next_friend_space"];
					gData.setFriendSpace(ref friendSpace, item);
				}
			}
			if(jsonDict.Contains("advice"))
			{
				// Advice is parsed only while the user is not in a couple (couple_idx -1).
				if(jsonDict["advice"] != null
					&& uData.m_friendStatus.couple_idx == -1)
				{
					CommonFunc.Instance().debugLog("advice");
					IDictionary item = (IDictionary)jsonDict["advice"];
					gData.setFriendAdvice(ref advice, item);
				}
			}
			// Divorce info is cleared first so a reply without "divorce" leaves none from a
			// previous load.
			uData.m_divorce.clear();
			if(jsonDict.Contains("divorce"))
			{
				if(jsonDict["divorce"] != null)
				{
					IDictionary item = (IDictionary)jsonDict["divorce"];
					uData.setDivorceInfo(ref uData.m_divorce, item);
				}
			}
			if(jsonDict.Contains("present"))
			{
				if(jsonDict["present"] != null)
				{
					uData.m_user.setLastPresentDttm(jsonDict["present"].ToString());
				}
			}
			CommonFunc.Instance().debugLog("present:" + uData.m_user.lastPresentDttm);

			if(jsonDict.Contains("total_results"))
			{
				if(jsonDict["total_results"] != null)
				{
					// The paging fields are parsed with int.Parse, which throws on a value that is
					// not an integer string.
					total_results = int.Parse(jsonDict["total_results"].ToString());
				}
			}
			CommonFunc.Instance().debugLog("total_results:" + total_results);

			if(jsonDict.Contains("total_pages"))
			{
				if(jsonDict["total_pages"] != null)
				{
					total_pages = int.Parse(jsonDict["total_pages"].ToString());
				}
			}
			CommonFunc.Instance().debugLog("total_pages:" + total_pages);

			if(jsonDict.Contains("page"))
			{
				if(jsonDict["page"] != null)
				{
					page = int.Parse(jsonDict["page"].ToString());
				}
			}
			CommonFunc.Instance().debugLog("nowPage:" + page);

			if(jsonDict.Contains("sort"))
			{
				if(jsonDict["sort"] != null)
				{
					sort = int.Parse(jsonDict["sort"].ToString());
				}
			}
			CommonFunc.Instance().debugLog(sort);
			
			// The status is reset so that a reply without "send_proposal" makes OnPropose open the
			// Request tab.
			proposeInfo.proposalStatus = 0;
			if(jsonDict.Contains("send_proposal"))
			{
				if(jsonDict["send_proposal"] != null)
				{
					IDictionary item = (IDictionary)jsonDict["send_proposal"];
					gData.setProposeInfo(ref proposeInfo, item);
				}
			}
			CommonFunc.Instance().debugLog(proposeInfo.proposalStatus);
			CommonFunc.Instance().debugLog(proposeInfo.proposalExpiry);
            
			int maxNum = 0;
			// Page count comes from total friend capacity at 10 users per page, not from
			// total_pages.
			maxNum = uData.m_friendStatus.friend_cap + uData.m_friendStatus.friend_pow;
			
			CommonFunc.Instance().debugLog("new add");
			// maxNum 25 gives 2 and then 3 because of the remainder; 10 gives 1; 8 gives 0, raised
			// to 1 only when more than one user is listed, otherwise the counter shows "0 / 0".
			all_pages = maxNum / 10;
			CommonFunc.Instance().debugLog("ap" + all_pages);
			if(all_pages == 0 && userList.Count > 1)
			{
				all_pages = 1;
			}
			else if(maxNum > 10 && maxNum % 10 != 0)
			{
				all_pages ++;
			}
			CommonFunc.Instance().debugLog("ap" + all_pages);
			
			// 遷移ボタン非表示
			if(all_pages < 2)
			{
				leftBtn.SetActive(false);
				rightBtn.SetActive(false);
			}
			else
			{
				leftBtn.SetActive(true);
				rightBtn.SetActive(true);
			}
			
			// Buttons are chosen from the freshly parsed status and userList before setList lays
			// out the rows.
			setActiveBtns();
			setList();
		}
		else
		{
			// The completion flag is cleared so CircleWait does not advance after the failure.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// はいボタンイベント設定
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture3dEvent  = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			texture3dEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
		    string error = string.Empty;
			int errCode = SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code;
			error = "友達リストの取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(error);
			
			// ページ別設定
       	    texture3dEvent.onUpAsButton = (GUI3DTextureBase gui) =>
		            {
						SingletonAudio<SoundPlayer>.instance.playSE("back");
						AppManager.GetAppManager().errorWnd.Hide();
						// The error window's yes button hides and re-shows this screen, then moves
						// to the Title scene.
						parentBase.friendList.setActive(false);	// 自分を無効
						parentBase.friendList.setActive(true); // 自分を有効化して情報を更新させる
						CommonFunc.Instance().changeScene("Title");
					};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(texture3dEvent);
			// はい表示
			AppManager.GetAppManager().errorWnd.Rise(Math.Min(10, 10));
		}
	}

	/// <summary>
	/// Handles the attend-wedding reply: it stores the items, the partner found in the users list
	/// and any level-up info, then switches to the Friend scene in ProposeShow mode.
	/// </summary>
	public void getRequestFriendAttendWedding(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestFriendAttendWedding");
		// On a reply serverRequestState rejects, nothing is stored and no scene change happens.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            return;
        }
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestFriendAttendWedding ok");
			AppGameData gData = AppFunc.Instance().getGameData();
			AppUserData uData = AppFunc.Instance().getUserData();
		
			IDictionary jsonDict = (IDictionary)MiniJSON.Json.Deserialize(result.text);
		
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			// Item and level-up data are cleared before parsing, so a missing key leaves them
			// empty.
			gData.m_proposeItems.Clear();
			if(jsonDict.Contains("items"))
			{
				if(jsonDict["items"] != null)
				{
					IList item = (IList)jsonDict["items"];
					gData.setItemInfo(ref gData.m_proposeItems, item);
				}
			}

			// tempUser is filled from the first listed user whose id differs from the own id; if
			// none differs it stays as constructed.
			UserStatus tempUser = new UserStatus();
			List<SimpleUserData> tempSimpleUserData = new List<SimpleUserData>();
			if(jsonDict.Contains("users"))
			{
				if(jsonDict["users"] != null)
				{
					IList item = (IList)jsonDict["users"];
					gData.setSimpleUserData(ref tempSimpleUserData, item);
				}
			}
			
			gData.m_klevelInfo.clear();
			if(jsonDict.Contains("klevelup"))
			{
				if(jsonDict["klevelup"] != null)
				{
					IDictionary item = (IDictionary)jsonDict["klevelup"];
					gData.setKLevelUpInfo(ref gData.m_klevelInfo, item);
				}
			}

			int eventId = 100;
			eventId = gData.getEventInfoParam0(EventKind.FSWedding, eventId);

			// thisSelfPos ends up as that partner's index, or 0 when no partner is found, and
			// selects the avatar passed on.
			int thisSelfPos = 0;
			for(int i = 0; i < tempSimpleUserData.Count; i ++)
			{
				if(tempSimpleUserData[i].userId != uData.m_user.id)
				{
					tempUser.setId(tempSimpleUserData[i].userId);
					tempUser.setName(tempSimpleUserData[i].name);
					tempUser.setSex(tempSimpleUserData[i].sex);
					thisSelfPos = i;
					break;
				}
			}

			// Ids of -1 reset the stored proposal user and member before the partner data is set.
			gData.m_propUserStatus.setId(-1);
			gData.m_propMemberStatus.setUserId(-1);
			// The partner found above becomes the user's partner id and the proposal user, with
			// their worn avatar.
			uData.m_user.setPartnerUserId(tempUser.id);
			gData.setpropUserStatus(tempUser);
			gData.setpropUserAvatar(tempSimpleUserData[thisSelfPos].wearAvatar);
			gData.setFriendKind(FriendKind.ProposeShow);
			
			// "users" must contain at least one entry, since the avatar lookup above indexes it
			// even when no partner was found.
			CommonFunc.Instance().changeScene("Friend");
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// はいボタンイベント設定
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture3dEvent  = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			texture3dEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
		    string error = string.Empty;
			int errCode = SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code;
			// Codes 1 and 2 get specific messages (not friends with the target, not a friend
			// before the wedding); any other code gets a generic error.
			switch(errCode)
			{
			case 1:
				error = "対象者と友達ではありません";
				break;
			case 2:
				error = "結婚式前の友達ではありません";
				break;
			default:
				error = "エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(error);
			
			// ページ別設定
       	    texture3dEvent.onUpAsButton = (GUI3DTextureBase gui) =>
		            {
						SingletonAudio<SoundPlayer>.instance.playSE("back");
						AppManager.GetAppManager().errorWnd.Hide();
						parentBase.friendList.setActive(false);	// 自分を無効
						parentBase.friendList.setActive(true); // 自分を有効化して情報を更新させる
						CommonFunc.Instance().changeScene("Title");
					};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(texture3dEvent);
			// はい表示
			AppManager.GetAppManager().errorWnd.Rise(Math.Min(10, 10));
		}
	}
}
