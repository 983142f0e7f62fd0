/*
 * Builds and runs a tutorial screen where the player picks an item to give to another user, from a
 * paged five-by-four grid with one tab per warehouse kind. Instantiate creates the component and
 * Init resets its state while keeping the object hidden, and setActive(true) then builds every
 * widget from one packed texture through InitView. setItemInfo fills itemInfos for the current
 * kind, and SetList lays out one page of it. Drag callbacks and Update share the scroll fields to
 * move listParent with inertia and keep the arrows and scroll bar in step. setTutoPresent040 then
 * wires the third cell to open the confirm step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutoFriendPresent : MonoBehaviour
{

	// 背景・区切り線描画用変数
	public List<GameObject> scrollBGs;
	/// <summary>
	/// Parent of the window background and divider pieces that setOnePlanePopWindow creates; grid
	/// cells and the page-switch controls are positioned from its position.
	/// </summary>
	public GameObject parentScrollBG;
	/// <summary>
	/// Material for the window background pieces, created in Init with the value 1.000f.
	/// </summary>
	public Material matScrollBG;
	public bool maskFlag;
	// 表示シーン
	public Scene scene;

    // 表示最大数(5 * 4)
	public const int listMax = 20;
		
	#region プロパティ
	
	/// <summary>
	/// The owning TutorialBase; its GUI is this object's parent, and its shortMenu, tutorialPresent
	/// and tutoFriendPresentConfirm are driven from here.
	/// </summary>
	public TutorialBase parentBase { get; private set; }
	/// <summary>
	/// Root of everything InitView builds; setActive(false) destroys it, so each activation
	/// rebuilds the view from scratch.
	/// </summary>
	public GameObject GUI {get; private set;}
	/// <summary>
	/// Parent of every per-item widget; scrolling moves this object's local y, and SetList resets
	/// it to zero on each rebuild.
	/// </summary>
	public GameObject listParent {get; private set;}
	/// <summary>
	/// Parent of the four tabs that setTab creates.
	/// </summary>
	public GameObject tabParent {get; private set;}
	public GameObject friendBtn{get; private set;}
	public GameObject farmBtn{get; private set;}
	public GameObject subjectName { get; private set;}
	public GameObject explainPresent{ get; private set;}
	public GameObject backBtnCur { get; private set; }
    
    public GameObject background { get; private set; }
    /// <summary>
    /// Tab objects in creation order (Crop, Object, Avatar, Item); each carries its WarehouseKind
    /// as its GUI3DTextureBase id.
    /// </summary>
    public List<GameObject> listTab { get; private set; }
	/// <summary>
	/// Cell backgrounds for the current page, at most listMax of them. Index 0 is the top-left cell
	/// and the last index is the lowest one, and the scroll limits are read from these two.
	/// </summary>
	public List<GameObject> listBase { get; private set; }
	/// <summary>
	/// Count labels, one per cell, in the same order as listBase.
	/// </summary>
	public List<GameObject> listNum { get; private set; }
	/// <summary>
	/// Selection frames, one per cell, in the same order as listBase; each has the item's overall
	/// index as its id so it can be matched against cursorId.
	/// </summary>
	public List<GameObject> listCursor { get; private set; }
	public List<GameObject> listSenseBG {get; private set;}
	public List<GameObject> listSense {get; private set;}
    public GameObject scrollBarList {get; private set;}
    public GameObject scrollUpMark {get; private set;}
    public GameObject scrollDownMark {get; private set;}
    public GameObject prevBtn { get; private set; }
    public GameObject nextBtn { get; private set; }
    public GameObject pageObj { get; private set; }
	public GameObject explainListText { get; private set;}
   
    /// <summary>
    /// True once the list has really moved; OnListTap uses it to tell a tap from a drag.
    /// </summary>
    public bool isDraged {get; private set;}
	/// <summary>
	/// Target local y for listParent, worked out on each drag or inertia step.
	/// </summary>
	public float moveY {get; private set;}
	/// <summary>
	/// Mouse y from the previous drag step; the gap nowY - pastY is the distance moved in one
	/// frame.
	/// </summary>
	public float pastY {get; private set;}
	/// <summary>
	/// World y of the window's top edge; the list top may not move below it.
	/// </summary>
	public float dragLmtTop {get; private set;}
	/// <summary>
	/// World y of the window's bottom edge; the list bottom may not move above it.
	/// </summary>
	public float dragLmtBottom {get; private set;}
	public float nowY {get; private set;}
	
	/// <summary>
	/// Entries for the selected warehouse kind, rebuilt by setItemInfo each time SetList runs; page
	/// p shows entries p*listMax up to p*listMax+19.
	/// </summary>
	public List<ItemInfo> itemInfos {get; private set;}

    	
    #endregion
    
    
    #region フィールド
    // 横幅
    public float scrollBGWidth = 0.65675f;
    // 高さ
    public float scrollBGHeight = 0.68425f;
    /// <summary>
    /// Starts true and is set to false when InitView builds the widgets.
    /// </summary>
    public bool initCreateFlag = true;
    // スクロールバーの下限のtransform
	public float scrollBtmTrans;
	// スクロールバーの初期位置
	public Vector3 scrollBarInitPos = new Vector3();
	// 表示列数
	public int columnCnt = 5;
    /// <summary>
    /// Zero-based page shown; OnPage keeps it within 0 to presentMaxPage - 1.
    /// </summary>
    public int presentPageNum;
    /// <summary>
    /// Number of pages, ceil(itemInfos.Count / listMax); 0 when nothing can be given.
    /// </summary>
    public int presentMaxPage;
    //タップ相殺用
	public float initTouchPos;
	/// <summary>
	/// True from press until the pointer first moves 10 or more pixels from initTouchPos, and while
	/// it is set small movement does not count as a drag.
	/// </summary>
	public bool isInitTap;
    
    /// <summary>
    /// Last per-frame drag distance. After release, Update keeps scrolling by this amount and
    /// shrinks it toward zero by m_ScaleGUI each frame.
    /// </summary>
    public float impact;
    /// <summary>
    /// Set on release to start the inertia in Update; cleared on press and when impact crosses
    /// zero.
    /// </summary>
    public bool isImpact;
    
    	/// <summary>
    	/// Animated arrow pointing at the cell the tutorial expects; hidden until setTutoPresent040
    	/// places it.
    	/// </summary>
    	public GameObject tutoCursor{get; private set;}
    		
    //選択中判定
	public int cursorId;
	/// <summary>
	/// Warehouse kind that was active when cursorId was picked, so the frame only shows again under
	/// that same tab.
	/// </summary>
	public WarehouseKind cursorTab;
	
	//TexturePack
	public string[] textureImagePaths;
    /// <summary>
    /// Source textures for packing, indexed like textureImagePaths; emptied right after packing.
    /// </summary>
    public Texture2D[] texBase;
    /// <summary>
    /// Atlas that PackTextures fills; destroyed when the view is closed.
    /// </summary>
    public Texture2D texMain;
    /// <summary>
    /// Atlas rectangle for each packed texture. The index of a path in textureImagePaths is its
    /// index here, and every rectNum array selects frames by that shared index.
    /// </summary>
    public Rect[] rectUVs;
    /// <summary>
    /// Material shared by the textured widgets; after the background is built it refers to the
    /// background renderer's shared material.
    /// </summary>
    public Material baseMaterial;
    /// <summary>
    /// Text material taken from the page label and passed to later text widgets.
    /// </summary>
    public Material baseTextMaterial;

    /// <summary>
    /// Set to targetUser.id when an item is picked and passed to the confirm step.
    /// </summary>
    public int ouid;
	
	/// <summary>
	/// Avatar outfit field of this component.
	/// </summary>
	public UserWearAvatar wearAvatar;
	/// <summary>
	/// User receiving the present, stored by SetInfo; its name fills the heading, and its id is
	/// copied to ouid when a pick is made.
	/// </summary>
	public UserStatus targetUser;
	
	/// <summary>
	/// Crop holdings that setItemInfo lists for the Crop tab; getServerAvatarItem appends to it.
	/// </summary>
	public List<UserHaveCrop> testCrops;
	
    #endregion
    
    #region MonoBehaviour

    /// <summary>
    /// プレハブからInstance
    /// parent用の親オブジェクトに必ずアタッチされる
    /// </summary>
    public static TutoFriendPresent Instantiate(TutorialBase parent)
	{
		// 親の生成
		GameObject obj= new GameObject("TutoFriendPresent");
		// Parenting under the tutorial's GUI keeps this screen inside that hierarchy; Init then
		// hides it until setActive(true) builds the view.
		obj.transform.parent = parent.GUI.transform;
		
		// コンポーネントの追加
		obj.AddComponent<TutoFriendPresent>();
		
		// コンポーネントの初期化処理
		obj.GetComponent<TutoFriendPresent>().Init(parent);
		// Returns the component just added and initialised, in its hidden state.
		return obj.GetComponent<TutoFriendPresent>();
	}
	
	/// <summary>
	/// 初回アクティベートの一度きり
	/// コンポーネントの生成と親子関係の設定後に呼ばれる
	/// </summary>
	/// <param name="parent">親TutorialBase</param>
	public void Init(TutorialBase parent)
	{
        // GUIサイズの再算出
		scrollBGWidth = scrollBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		// Turns the stored fractions into screen units by multiplying in place, so the sizes are
		// right only after exactly one Init; for example 0.65675 on a 640-wide screen gives
		// 420.32.
		scrollBGHeight = scrollBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
		// Filled by setOnePlanePopWindow when InitView builds the window background.
		scrollBGs = new List<GameObject>();
		// Created once here; InitView passes it to every window background piece.
		matScrollBG = CommonFunc.Instance().createMaterial(1.000f);
        // 表示シーン
        scene = Scene.Update;
        // Starts in the Update state, so Update only handles scrolling until scene is set to an
        // earlier state.
        AppGameData gameData = AppFunc.Instance().getGameData ();
        AppUserData userData = AppFunc.Instance().getUserData ();
     // 親のコンポーネント取得
		this.parentBase = parent;
		// -1 means nothing is selected; listed items get ids from 0 up, so no cursor frame matches
		// it.
		cursorId = -1;
		// Starts on the first page.
		this.presentPageNum = 0;
		// All lists are created here so SetList and the callbacks can clear and fill them before
		// any view exists.
		this.itemInfos = new List<ItemInfo>();
        
		// TabList
		this.listTab = new List< GameObject >();
		this.listBase = new List< GameObject >();
		this.listNum = new List< GameObject >();
		this.listCursor = new List<GameObject>();
        // ListParentスクロールバーの初期位置
		scrollBarInitPos = new Vector3();
		this.listSense = new List< GameObject > ();
		this.listSenseBG = new List< GameObject > ();
		this.testCrops = new List<UserHaveCrop>();
        
		// 最初はfalseにしておく
		this.gameObject.SetActive(false);
    }	


	/// <summary>
	/// Releases the atlas and materials, then runs the deactivate path, which destroys them again
	/// along with the GUI roots.
	/// </summary>
	public void OnDestroy () {
		// アンロード
		UnityEngine.Object.Destroy (this.texMain);
		UnityEngine.Object.Destroy (this.baseMaterial);
		UnityEngine.Object.Destroy (this.baseTextMaterial);
		setActive (false);
		}

	/// <summary>
	/// アクティブのセット
	/// </summary>
	/// <param name="isActive">アクティブ状態のセット</param>
	public void setActive(bool isActive)
	{
		// The game object is switched first; when opening, InitView then builds all widgets under
		// it.
		this.gameObject.SetActive(isActive);
		
		// Closing tears down everything InitView made, so the next activation must rebuild it.
		if (isActive == false)
		{
			// Frees the packed atlas and both materials that InitView created or took.
			UnityEngine.Object.Destroy(this.texMain);
			UnityEngine.Object.Destroy(this.baseMaterial);
			UnityEngine.Object.Destroy(this.baseTextMaterial);
			
			// Destroying GUI also removes every widget parented under it, including the tabs and
			// list cells.
			UnityEngine.Object.Destroy(this.listParent);
			UnityEngine.Object.Destroy(this.tabParent);
			UnityEngine.Object.Destroy(this.GUI);
			
			// Both branches hide the short menu through the parent.
			this.parentBase.shortMenu.shortMenuActive(false, false);
		}
		
		else
		{
			// Builds the whole view; SetList is not called here, so the grid stays empty until
			// SetList runs.
			InitView();
			// アセットのアンロード
			Resources.UnloadUnusedAssets();
			// ローディング画面の破棄
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			// The short menu stays hidden while this screen is open as well.
			this.parentBase.shortMenu.shortMenuActive(false, false);
		}
	}
	
	/// <summary>
	/// Inits the view.
	/// </summary>
	public void InitView()
	{
		// ゲームデータの取得
		AppGameData gameData = AppFunc.Instance().getGameData ();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// Common Delegate Template
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegateGUI3DTextBaseCommon
		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGUI3DTextureBaseCommon
		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		// Every widget is made at the origin and then moved, so only its final transform matters.
		Vector3 pos;
		pos = new Vector3(0f, 0f, 0f);	
		
		// GUI Parent
		GUI = new GameObject("GUI");
		// All roots below hang from GUI so that one Destroy in setActive(false) removes them all.
		GUI.transform.parent = this.transform;
		
		// List Parent
		listParent = new GameObject("List");
		// List cells go under their own parent so scrolling can move them without moving the frame
		// or buttons.
		listParent.transform.parent = GUI.transform;
		
		// Tab Parent
		tabParent = new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;

		// 背景・仕切り線親オブジェ
		parentScrollBG = new GameObject("parentScrollBG");
		// The window background goes under GUI; its world position is set later, after it has been
		// built.
		parentScrollBG.transform.parent = this.GUI.transform;
		
		// Marks the one-time creation step as done.
		initCreateFlag = false;
		
		// テクスチャパック
		// パック対象テクスチャパス
		textureImagePaths = new string[]
		{
			"Image/GUI/Window/window_018",
			"Image/null",
			"Image/GUI/Button/button_295_0",
			"Image/GUI/Button/button_295_1",
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Tab/tab_034_0",
			"Image/GUI/Tab/tab_034_1",
			"Image/GUI/Tab/tab_036_0",
			"Image/GUI/Tab/tab_036_1",
			"Image/GUI/Tab/tab_037_0",
			"Image/GUI/Tab/tab_037_1",
			"Image/GUI/Tab/tab_035_0",
			"Image/GUI/Tab/tab_035_1",
			"Image/GUI/Item/item_s",
			"Image/GUI/Parts/parts_023",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Icon/icon_021",
			"Image/GUI/Icon/icon_023",
			"Image/GUI/Button/button_091_0",
			"Image/GUI/Button/button_091_1",
			"Image/GUI/Parts/parts_124_2",
			"Image/GUI/Item/button_curtain",
			
		};
		// パック前
		texBase = new Texture2D[textureImagePaths.Length];
        // Loads each listed path in order; entry i here becomes atlas rectangle i, which the
        // rectNum arrays below depend on.
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            // Each entry is cast to Texture2D as it loads.
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
		// パック後
        texMain = new Texture2D(0, 0);
        // Packs all sources into texMain with 1 pixel of padding and at most 4096 pixels per side,
        // returning one UV rectangle per source in the same order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096);
        // Material for the atlas; it is untinted because the colour is opaque white.
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1f, 1f, 1f, 1f);
        // パックに使用した画像をメモリから削除
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            // Only the references are dropped here; the packed copy in texMain is what the widgets
            // draw.
            texBase[i] = null;
        }
        // Asks for a collection straight away so the memory of the dropped sources can be freed.
        System.GC.Collect();
		
		// 背景
		Rect[] baseUVs = new Rect[1];
		// Frame 0 of the atlas is the window image used as the full-screen background.
		int[] rectNum = new int[]
		{
			0
		};
		// Turns the chosen indices into the rectangles that GUI3DTextureBase.Instantiate takes as
		// its frames.
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		// Placed at depth 10 with no handlers set yet; its material becomes the shared one below.
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), baseUVs,
		textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI,
		delegateGUI3DTextureBaseCommon, GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		// Puts the background on layer 2, the same layer most widgets here use.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here on every widget uses the background renderer's shared material, and that is
		// what setActive(false) later destroys.
		this.baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        // The list drag handlers go on the common delegate before the window background is built
        // from it, so presses on the window start a scroll.
        delegateGUI3DTextureBaseCommon.onDown =
		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
		delegateGUI3DTextureBaseCommon.onDrag =
		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
		delegateGUI3DTextureBaseCommon.onUp =
		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
		// 背景・区切り線
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// Builds the window background for the list area at scrollBGWidth by scrollBGHeight from
		// the parts_043 texture, with point filtering, using the drag delegate.
		CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_043"], 
		                                           textureData.scrollTexture["parts_043"],
		                                           scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, gameData.m_ScaleGUI, matScrollBG,
													FilterMode.Point , true, delegateGUI3DTextureBaseCommon);
		// Places the window from screen fractions 0.3705 and 0.4359 at the background's depth,
		// then moves it 10 units further along z.
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3705f, 0.4359f, this.background.transform.position.z));
		parentScrollBG.transform.Translate(0, 0, 10f);
        
		// The drag handlers are cleared so the button widgets that follow do not get them.
		delegateGUI3DTextureBaseCommon.onDown = null;
		delegateGUI3DTextureBaseCommon.onDrag = null;
		delegateGUI3DTextureBaseCommon.onUp = null;
        
         // Handlers shared by the two return buttons: pressed frame on down, normal frame on up or
         // exit, and OnBack on release.
         delegateGUI3DTextureBaseCommon.onDown =
		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		delegateGUI3DTextureBaseCommon.onUp =
		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		delegateGUI3DTextureBaseCommon.onExit =
		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		delegateGUI3DTextureBaseCommon.onUpAsButton =
		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBack);
		
		// 「友達ファーム前に戻る」ボタン
		rectNum = new int[]
		{
			2,
			3
		};
		// Frames 2 and 3 give the normal and pressed images that OnBtnDown and OnBtnUp switch
		// between.
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		friendBtn = GUI3DTextureBase.Instantiate(0, pos, baseUVs, textureImagePaths[rectNum[0]],
		baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		// Starts at the top-right point (1.0, 1.0) and moves left and down by half its own size,
		// so its corner rests on that point.
		friendBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, this.background.transform.position.z));
		friendBtn.transform.Translate(
		-friendBtn.transform.localScale.x / 2,
		-friendBtn.transform.localScale.y / 2,
		-0.0001f);

        friendBtn.transform.parent = GUI.transform;
		// Hidden until SetInfo receives a target user.
		friendBtn.SetActive(false);
		
		// Frames 21 and 22 are the normal and pressed images for the second return button.
		rectNum = new int[]
		{
			21,
			22
		};
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		farmBtn = GUI3DTextureBase.Instantiate(0, pos, baseUVs, textureImagePaths[rectNum[0]],
		baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		// Shares friendBtn's spot; btnCurtain later lays the cover over this one.
		farmBtn.transform.position = friendBtn.transform.position;
		farmBtn.transform.parent = GUI.transform;
		farmBtn.SetActive(false);
		
		// Clears the button handlers so the arrows, scroll bar and labels built next get none.
		delegateGUI3DTextureBaseCommon.onDown = null;
		delegateGUI3DTextureBaseCommon.onUp = null;
		delegateGUI3DTextureBaseCommon.onExit = null;
		delegateGUI3DTextureBaseCommon.onUpAsButton = null;
		
		// 矢印位置（上）
		rectNum = new int[]
		{
			4
		};
		// Frame 4 is the up arrow shown when content lies above the window.
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		scrollUpMark = GUI3DTextureBase.Instantiate(0, pos, baseUVs, textureImagePaths[rectNum[0]],
		baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		// Begins at the window centre at the background's depth.
		scrollUpMark.transform.position = new Vector3( parentScrollBG.transform.position.x ,  parentScrollBG.transform.position.y , this.background.transform.position.z);
		float y1;
		float x1;
		
		x1 = 0;
		
		// Moves up by half the window height less half the arrow height, so the arrow's top edge
		// meets the window's top edge.
		y1 = scrollBGHeight / 2 - scrollUpMark.transform.localScale.y / 2;
		scrollUpMark.transform.Translate(x1, y1, -0.0001f);
		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		// Hidden until a drag or SetList finds hidden content above.
		scrollUpMark.SetActive(false);

		// 矢印位置（下）
		rectNum = new int[]
		{
			5
		};
		// Frame 5 is the down arrow.
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		scrollDownMark = GUI3DTextureBase.Instantiate(0, pos, baseUVs, textureImagePaths[rectNum[0]],
		baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		scrollDownMark.transform.position = new Vector3( parentScrollBG.transform.position.x , parentScrollBG.transform.position.y, this.background.transform.position.z);
		float y2;
		float x2;

		x2 = 0;
		
		// Mirror of the up arrow: its bottom edge meets the window's bottom edge.
		y2 = -scrollBGHeight / 2 + scrollDownMark.transform.localScale.y / 2;
		scrollDownMark.transform.Translate(x2, y2, -0.0001f);
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		// SetList shows it when the last row reaches below the window.
		scrollDownMark.SetActive(false);
		
		// scrollバー
		rectNum = new int[]
		{
			18
		};
		// Frame 18 is the scroll bar knob.
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		scrollBarList = GUI3DTextureBase.Instantiate(0, pos, baseUVs, textureImagePaths[rectNum[0]],
		baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		scrollBarList.transform.position = new Vector3( parentScrollBG.transform.position.x, 
		                                               parentScrollBG.transform.position.y, 
		                                               this.background.transform.position.z);
		// Moves the knob to the window's top-right corner; Update moves it down from there as the
		// list scrolls.
		scrollBarList.transform.Translate(
		scrollBGWidth / 2,
		scrollBGHeight / 2,
		-0.0001f);
		
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		// Hidden until SetList finds the list taller than the window.
		scrollBarList.SetActive(false);
		// Starting position saved, because Update works the knob's y out afresh from this value on
		// every frame.
		scrollBarInitPos = scrollBarList.transform.position;

		// ページ
		string str = string.Empty;
		// Text label that shows "current/total" pages; SetList writes it.
		pageObj = GUI3DTextBase.Instantiate(0, str, pos , TextAnchor.MiddleCenter, TextAlignment.Center,
		                                    58, Color.black, delegateGUI3DTextBaseCommon, null);
		pageObj.transform.position = background.transform.position; 
		// Goes from the background centre to its lower-left corner before the fractional offset
		// below.
		pageObj.transform.Translate(
		-background.transform.localScale.x / 2 ,
		-background.transform.localScale.y / 2 ,
		0);
        
		float y3;
		float x3;
		// Places the label 37.05% across and 83.43% up the background.
		x3 = background.transform.localScale.x * 0.3705f;
		y3 = background.transform.localScale.y * 0.8343f;
		pageObj.transform.Translate(x3, y3, -0.0001f);
		
        pageObj.layer = 2;
        pageObj.transform.parent = GUI.transform;
		// Its material is reused by the later text widgets, so all labels share one material.
		baseTextMaterial = pageObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        
        // ページ切り替えボタン
		delegateGUI3DTextureBaseCommon.onUpAsButton =
		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPage);
		// OnPage is assigned before the two page buttons are built; the ids 0 and 1 passed to
		// Instantiate tell OnPage which button was pressed.
		rectNum = new int[]
		{
			6
		};
		// Frame 6 is the previous-page arrow.
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		// 前ページボタン
		prevBtn = GUI3DTextureBase.Instantiate(0, pos, baseUVs, textureImagePaths[rectNum[0]],
		                                       baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		                                       GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		prevBtn.transform.position = pageObj.transform.position;
		float x4;
		float y4;
		// Sits to the left of the page label by 20% of the window width.
		x4 = - scrollBGWidth * 0.2f;
		y4 = 0;
		prevBtn.transform.Translate(x4, y4, 0);
		prevBtn.transform.parent = GUI.transform;
		// SetList shows it only when there are several pages and the current page is after the
		// first.
		prevBtn.SetActive(false);
		rectNum = new int[]
		{
			7
		};
		// Frame 7 is the next-page arrow.
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		// 次ページボタン
		nextBtn = GUI3DTextureBase.Instantiate(1, pos, baseUVs, textureImagePaths[rectNum[0]],
		                                       baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		                                       GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		nextBtn.transform.position = pageObj.transform.position;
		// Mirrors the previous button on the right side of the label.
		x4 = scrollBGWidth * 0.2f;
		y4 = 0;
		nextBtn.transform.Translate(x4, y4, 0);
		nextBtn.transform.parent = GUI.transform;
		nextBtn.SetActive(false);
		// Cleared so the widgets built after this get no click handler.
		delegateGUI3DTextureBaseCommon.onUpAsButton = null;
		
		
		
		// 説明
		rectNum = new int[]
		{
			23
		};
		// Frame 23 is the panel behind the heading that asks what to give.
		baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		explainPresent = GUI3DTextureBase.Instantiate(0, pos, baseUVs, textureImagePaths[rectNum[0]],
		baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		// Placed at screen fractions 0.86 and 0.7; the zero move below only sets its depth.
		explainPresent.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.86f, 0.7f, this.background.transform.position.z));
		float y;
		float x;
		x = 0;
		y = 0;
		// テキストと同じ深度
		explainPresent.transform.Translate(x, y, -0.0001f);
		explainPresent.transform.parent = GUI.transform;
		
		// 被プレゼント者のユーザー名
		string subjectNameStr = "さんに\n何を贈りますか？";
		// Heading without a name; SetInfo puts the target user's name in front of the same text.
		subjectName = GUI3DTextBase.Instantiate(0, subjectNameStr, pos ,
		TextAnchor.MiddleCenter, TextAlignment.Center,
		48, Color.black,delegateGUI3DTextBaseCommon, null);
		subjectName.transform.position = 
		explainPresent.transform.position;
		// Goes from the panel centre to its lower-left corner, then 50% across and 40% up.
		subjectName.transform.Translate(
		-explainPresent.transform.localScale.x / 2,
		-explainPresent.transform.localScale.y / 2,
		0);
		float y5;
		float x5;
		x5 = explainPresent.transform.localScale.x * 0.5f;
		y5 = explainPresent.transform.localScale.y * 0.4f;
		subjectName.transform.Translate(x5, y5 , -0.0001f);
		subjectName.layer = 2;
		subjectName.transform.parent = GUI.transform;

		str = string.Empty;
		// Empty at first; SetList writes the empty-kind message here when nothing can be listed.
		explainListText = GUI3DTextBase.Instantiate(0, str, pos , TextAnchor.MiddleCenter, TextAlignment.Center,
		                                           52, Color.black, delegateGUI3DTextBaseCommon, baseTextMaterial);

		// Centred in the list window, in front of its background.
		explainListText.transform.position = 
		parentScrollBG.transform.position;
		
		explainListText.transform.Translate(0, 0 , -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;
		
		// Loads the AvatarObject prefab and sets its SsSprite animation to the arrow animation
		// loaded beside it.
		tutoCursor = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		// Shrinks the arrow's x and y to 75% of the GUI scale and leaves z as it was.
		tutoCursor.transform.localScale = new Vector3(
			tutoCursor.transform.localScale.x * gameData.m_ScaleGUI * 0.75f,
			tutoCursor.transform.localScale.y * gameData.m_ScaleGUI * 0.75f,
			tutoCursor.transform.localScale.z);
		tutoCursor.transform.position = pos;
		tutoCursor.transform.Translate(0f, 0f, -0.0001f);
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = GUI.transform;
		// Stays hidden until setTutoPresent040 places it over the third cell.
		tutoCursor.SetActive(false);
		
		//前画面復帰ボタンカーテン
		btnCurtain();
		
		//タブ
		setTab();
	}

    /// <summary>
	/// 上にかぶせるカーテンボタン
	/// </summary>
	public void btnCurtain()
	{
		// Lays a cover widget over the farm return button, using a delegate that has no handlers
		// assigned.
		AppGameData gameData = AppFunc.Instance().getGameData ();
		AppUserData userData = AppFunc.Instance().getUserData ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGUI3DTextureBaseCommon
		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Rect[] rectUVs;
		int[] rectNum;
		Vector3 pos = new Vector3(0f,0f,0f);
		// 前画面復帰用ボタンを上にかぶせる用ボタン
		rectUVs = new Rect[1];
		// Frame 24 is the cover image.
		rectNum = new int[] {24};
		rectUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		backBtnCur = GUI3DTextureBase.Instantiate(0, pos, rectUVs, textureImagePaths[rectNum[0]],
		                                          baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		                                          GUIDefine.GUIAnchor.MiddleCenter,false, -1);
		// Copies farmBtn's position and scale so the cover matches it exactly, then shifts it a
		// small step on z.
		backBtnCur.transform.position = farmBtn.transform.position;
		backBtnCur.transform.localScale = farmBtn.transform.localScale;
		backBtnCur.transform.Translate(0f, 0f, -0.0001f);
		backBtnCur.transform.parent = GUI.transform;
	}
	
	// 各タブのセット
	public void setTab()
	{
		// Clears the parents of any existing tabs before four new ones are made.
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// listTab is not cleared here, so new tabs are appended after any tabs already in it.
		CommonFunc.Instance().parenrCancelArray(this.listTab);
		
		// 作物タブ
		tabCreate(0, 8, WarehouseKind.Crop);
		// オブジェクトタブ
		tabCreate(1, 10, WarehouseKind.Object);
		// アバターアイテムタブ
		tabCreate(2, 12, WarehouseKind.Avatar);
		// アイテムタブ
		tabCreate(3, 14, WarehouseKind.Item);

		// Each tab gets a pair of atlas frames starting at the index given: 8, 10, 12 and 14.
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// タブ作成
	public void tabCreate(int id, int imgIdx, WarehouseKind kind)
	{
		// Builds one tab. id gives its slot from the left, imgIdx its two frames and kind its
		// identity.
		AppGameData gameData = AppFunc.Instance().getGameData ();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase>
		delegateGUI3DTextureBaseCommon = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		float x, y;
		Vector3 pos = new Vector3(0f,0f,0f);
		// The tab's delegate has no handlers set here.
		delegateGUI3DTextureBaseCommon.onUpAsButton = null;
		// Create
		Rect[] rectUVs = new Rect[2];
		// imgIdx is the selected frame and imgIdx + 1 the unselected one.
		int[] rectNum = new int[]
		{
			imgIdx,
			imgIdx + 1
		};
		// Produces the two rectangles in that order.
		rectUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
		// The id is the WarehouseKind value, which OnTab casts back to pick the warehouse.
		GameObject tabObj = GUI3DTextureBase.Instantiate((int)kind, pos, rectUVs, textureImagePaths[rectNum[0]],
		                                            baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		            GUIDefine.GUIAnchor.MiddleCenter, false, -1);

		// タイトルの位置合わせ
		tabObj.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0316f, 0.8875f, this.background.transform.position.z));

		// Tabs sit side by side with no gap; for example id 2 with width w lands at w/2 + 2w, so
		// its left edge is 2w from the anchor.
		x =  tabObj.transform.localScale.x / 2 + (tabObj.transform.localScale.x ) * (float)id;
		// Half its height up, so its bottom edge rests on the anchor point.
		y =  tabObj.transform.localScale.y / 2;
		tabObj.transform.Translate(x, y, -0.0001f);
		tabObj.transform.parent = tabParent.transform;
		// Frame 0 marks the kind currently open in gameData, and frame 1 the others.
		if (gameData.m_warehouseKind == kind)
		{
			tabObj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		else
		{
			tabObj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		
		listTab.Add(tabObj);
	}
	
	/// <summary>
	/// プレゼント相手の情報のセット
	/// </summary>
	/// <param name="data">相手のユーザー情報</param>
	public void SetInfo(UserStatus data)
	{
		// ユーザー名の設定
		string subjectStr = string.Empty;
		// 相手の名前のセット
		targetUser = data;

		// Builds the heading from the target's name and the fixed question text.
		subjectStr = targetUser.name + "さんに\n何を贈りますか？";
		// Needs the view to exist, so setActive(true) must have run before this.
		subjectName.GetComponent<GUI3DTextBase>().ChangeText(subjectStr);
		
		// The friend return button only shows once a target is known.
		friendBtn.SetActive(true);
	}
	
	/// <summary>
	/// Stores the given id as ouid.
	/// </summary>
	public void setOUID(int id)
	{
		ouid = id;
	}
	
	/// <summary>
	/// Rebuilds itemInfos from the source for the kind open in gameData, leaving out anything whose
	/// data has ungivable set to 1.
	/// </summary>
	public void setItemInfo()
	{
       
        AppGameData gameData = AppFunc.Instance().getGameData ();
        
        AppUserData userData = AppFunc.Instance().getUserData ();
        
		// Cleared first so switching kinds never mixes entries.
		this.itemInfos.Clear();
        switch(gameData.m_warehouseKind)
        {
            // Crops come from testCrops, not from the user data.
            case WarehouseKind.Crop:
				// One entry for each rank that has stock, in the order Seed, B, A, S.
				foreach(UserHaveCrop haveItem in testCrops)
				{
                    // Each crop's data is looked up by id before the ungivable check.
                    AppCrop app_crop = gameData.getCropData(haveItem.cropId);
                    if (app_crop.ungivable == 1)    // プレゼント不可能フラグ
                    {
                        continue;
                    }
                    CommonFunc.Instance().debugLog("cid" + haveItem.cropId);
					// ItemInfo is a struct, so each Add stores a copy; reusing item for the next
					// rank does not change entries already added.
					ItemInfo item;
					item = new ItemInfo();
					item.itemId = haveItem.cropId;
					// For example seedNum 29 with every rank at 0 gives one entry: count 29, rank
					// Seed.
					if(haveItem.seedNum > 0)
					{
						item.num = haveItem.seedNum;
						item.rank = CropRankEnum.Seed;
						itemInfos.Add(item);
					}
					if(haveItem.rankBNum > 0)
					{
						item.num = haveItem.rankBNum;
						item.rank = CropRankEnum.B;
						itemInfos.Add(item);
					}
					if(haveItem.rankANum > 0)
					{
						item.num = haveItem.rankANum;
						item.rank = CropRankEnum.A;
						itemInfos.Add(item);
					}
					if(haveItem.rankSNum > 0)
					{
						item.num = haveItem.rankSNum;
						item.rank = CropRankEnum.S;
						itemInfos.Add(item);
					}

				}
				break;
				// Objects list their count and take their sense value from the object's addAtr.
				case WarehouseKind.Object:
				foreach(UserHaveObject haveItem in userData.m_haveObject)
				{
				
					// Each object's data is looked up by id before the ungivable check.
					AppObject app_object = gameData.getObjectData(haveItem.objectId);
                    if (app_object.ungivable == 1)    // プレゼント不可能フラグ
                    {
                        continue;
                    }
					ItemInfo item;
					item = new ItemInfo();
					item.itemId = haveItem.objectId;
					item.num = haveItem.num;
					// Stored as sense, which SetList shows as the "センス+" label for objects.
					item.sense = gameData.getObjectData(haveItem.objectId).addAtr;
					itemInfos.Add(item);
				}
				break;
				// Avatar items list their count and take their sense value from the avatar's atr.
				case WarehouseKind.Avatar:
				// Avatar holdings are looked up by avatarId the same way.
				foreach(UserHaveAvatar haveItem in userData.m_haveAvatar)
				{
					
					AppAvatar app_avatar = gameData.getAvatarData(haveItem.avatarId);
                    if (app_avatar.ungivable == 1)    // プレゼント不可能フラグ
                    {
                        continue;
                    }
					// A single copy that is being worn is left out; with two or more the full
					// count is listed, worn copy included.
					if(haveItem.num == 1)
					{
						bool wearFlag = false;
						// Looks for this avatar id among the ids the user is wearing.
						foreach(int itemIds in userData.m_wearAvatar.itemIds)
						{
							if(itemIds != haveItem.avatarId)
							{
								continue;
							}
							wearFlag = true;
							break;
						}
						// Skips the entry when the single copy is worn.
						if(wearFlag)
						{
							continue;
						}
					}
					ItemInfo item;
					item = new ItemInfo();
					item.itemId = haveItem.avatarId;
					item.num = haveItem.num;
					// Stored as sense for the avatar's "センス+" label.
					item.sense = gameData.getAvatarData(haveItem.avatarId).atr;
					itemInfos.Add(item);
				}
				break;
				// General items have no sense value, so it stays at the struct default of 0.
				case WarehouseKind.Item:
				foreach(UserItem haveItem in userData.m_item)
				{
					AppItem app_item = gameData.getItemData(haveItem.itemId);
                    if (app_item.ungivable == 1)    // プレゼント不可能フラグ
                    {
                        continue;
                    }
					ItemInfo item;
					item = new ItemInfo();
					item.itemId = haveItem.itemId;
					item.num = haveItem.num;
					// Each remaining item is listed with its id and count.
					itemInfos.Add(item);
				}
				break;
		}
	}
	
    	// リストの整列
	public void SetList()
	{
		// Rebuilds the page: refreshes itemInfos, sets the page controls, builds up to listMax
		// cells with their labels and frames, then works out the scroll limits and which arrows
		// and bar to show.
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppGameData gameData = AppFunc.Instance().getGameData ();
		AppUserData userData = AppFunc.Instance().getUserData ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegateGUI3DTextBaseCommon
		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGUI3DTextureBaseCommon
		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 pos = new Vector3(0f,0f,0f);
		
		string str;
		float x;
		float y;
		Rect[] baseUVs;
		int[] rectNum;
		GameObject obj;
		// Cell number on this page, 0 to listMax - 1, which sets the grid slot; i is the overall
		// index in itemInfos.
		int cnt = 0;

		// Stops any inertia left from before the rebuild.
		impact = 0;
		
		// Clears the parents of the previous page's widgets.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listNum);
		CommonFunc.Instance().parenrCancelArray(listCursor);
		CommonFunc.Instance().parenrCancelArray(listSense);
		CommonFunc.Instance().parenrCancelArray(listSenseBG);
        		// リストの親の位置を初期化する
		listParent.transform.position = new Vector3(0f,0f,0f);
		// Scrolling moves listParent, so it is put back to zero; the rebuilt page always starts at
		// the top.
		listParent.transform.localPosition = new Vector3(0f,0f,0f);
		// 背景の位置
		pos = new Vector3(0f, 0f, (this.parentScrollBG.transform.position.z - 0.0001f));
		// リストの取得
		setItemInfo();
		// 最大ページ数の取得
		presentMaxPage = (int)Math.Ceiling(itemInfos.Count/(float)listMax);
		// ページオブジェの設定
		str = (presentPageNum + 1).ToString();
		// With no items the label reads "0/0" rather than "1/0".
		if (itemInfos.Count <= 0)
		{
			str = "0";
		}
		// For example 23 items gives ceil(23/20) = 2 pages, and the second page reads "2/2".
		str = str + "/" + presentMaxPage.ToString();
		// Writes the finished page text to the label.
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(str);
        // 前ページボタンの有効（0のとき）
		if (presentMaxPage > 1)
		{
			// The previous button shows only when there are two or more pages and this is not the
			// first.
			if (presentPageNum <= 0)
			{
				prevBtn.SetActive(false);
			}
			else
			{
				prevBtn.SetActive(true);
			}
		}
		else
		{
			// With one page or none, both page buttons stay hidden.
			prevBtn.SetActive(false);
		}
		// 次ページボタンの有効
		if (presentMaxPage > 1)
		{
			// 最終ページに達したら
			if (presentMaxPage - (presentPageNum + 1) <= 0)
			{
				// On the last page, where presentMaxPage - (presentPageNum + 1) is 0, the next
				// button hides.
				nextBtn.SetActive(false);
			}
			else
			{
				nextBtn.SetActive(true);
			}
		}
		else
		{
			// A single page never needs a next button.
			nextBtn.SetActive(false);
		}
		// 0ページの時
		if (presentMaxPage <= 0)
		{
			// The page label is hidden when there are no pages.
			pageObj.SetActive(false);
		}
		else
		{
			// Otherwise the label shows.
			pageObj.SetActive(true);
		}
		
		
		
		// Starts at the first entry of the current page; the break at the end of the loop stops it
		// after listMax cells, so page 1 of 23 items shows entries 20 to 22.
		for (int i = (presentPageNum * listMax); i < itemInfos.Count; i++)
		{
			// ボックスサイズのベースUV
			delegateGUI3DTextureBaseCommon.onDown = null;
			delegateGUI3DTextureBaseCommon.onDrag = null;
			delegateGUI3DTextureBaseCommon.onUp = null;
			delegateGUI3DTextureBaseCommon.onUpAsButton = null;
			
			baseUVs = new Rect[1];
			// Frame 16 is the cell background.
			rectNum = new int[]
			{
				16
			};
			baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
			// The overall index i becomes the cell's id.
			obj = GUI3DTextureBase.Instantiate(i, pos, baseUVs, textureImagePaths[rectNum[0]],
			                                   baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		                                       GUIDefine.GUIAnchor.MiddleCenter,false, -1);
			// 背景イメージの位置
			obj.transform.position = parentScrollBG.transform.position;
			// Scales the cell so that its width is one fifth of the window, letting columnCnt
			// cells fill a row.
			float scaleRate = (scrollBGWidth * 0.2f) / obj.transform.localScale.x;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * scaleRate, obj.transform.localScale.y * scaleRate, 1);
			// Places cell 0 with its top-left corner on the window's top-left corner.
			x = - scrollBGWidth / 2 + obj.transform.localScale.x / 2;
			y = scrollBGHeight / 2 - obj.transform.localScale.y / 2;
			obj.transform.Translate(x, y, 0);
			// Moves across by column (cnt % columnCnt) and down by row (cnt / columnCnt); for
			// example cnt 7 gives column 2, row 1.
			x = obj.transform.localScale.x * (cnt % columnCnt);
			y = - obj.transform.localScale.y * (cnt / columnCnt);
			// リストの深度
			obj.transform.Translate(x, y, -0.0001f);
			// Parented to listParent so a scroll moves the whole grid.
			obj.transform.parent = listParent.transform;
			// 作物
			switch(gameData.m_warehouseKind)
			{
			case WarehouseKind.Crop:
				// Loads the image for the entry's kind; crops also pass the rank so the image
				// matches it.
				obj.GetComponent<GUI3DTextureBase>().setDlCropTexture(itemInfos[i].itemId, TextureSizeKind.S, itemInfos[i].rank);
                    break;
                // オブジェクト
			case WarehouseKind.Object:
				// Objects and items use the general item image loader with their ItemKind.
				obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, itemInfos[i].itemId, TextureSizeKind.S,0);
				break;
                // アバタ
			case WarehouseKind.Avatar:
				// Avatar items load their avatar texture at size S.
				obj.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(itemInfos[i].itemId, TextureSizeKind.S, 0);
				break;
                // アイテム
			case WarehouseKind.Item:
				// General items use the same loader as objects, with ItemKind.Item.
				obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, itemInfos[i].itemId, TextureSizeKind.S,0);
				break;
            }
			
			// リストの要素を追加
			listBase.Add(obj);

            // The text widgets made in this loop get no handlers either.
            delegateGUI3DTextBaseCommon.onDown = null;
			delegateGUI3DTextBaseCommon.onDrag = null;
			delegateGUI3DTextBaseCommon.onUp = null;
			delegateGUI3DTextBaseCommon.onUpAsButton = null;
			// Copy of the entry that the labels for this cell read from.
			ItemInfo info = this.itemInfos[i];
			// 所持数の表示
			str = info.num.ToString();
			// Right-aligned count label for this cell.
			obj = GUI3DTextBase.Instantiate(0, str, pos,
			TextAnchor.MiddleRight, TextAlignment.Right,
			38, Color.black, delegateGUI3DTextBaseCommon,
		    baseTextMaterial);
			// Placed from the cell's lower-left corner, 88.91% across and 15.81% up, near its
			// bottom-right.
			obj.transform.position = listBase[cnt].transform.position;
			obj.transform.Translate(
			-listBase[cnt].transform.localScale.x / 2,
			-listBase[cnt].transform.localScale.y / 2,
			0);
			float move_y2;
			float move_x2;
			move_x2 = listBase[cnt].transform.localScale.x * 0.8891f;
			move_y2 = listBase[cnt].transform.localScale.y * 0.1581f;
			obj.transform.Translate(move_x2, move_y2, -0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			// listNum keeps the same index as listBase.
			listNum.Add(obj);
			
			// センス表示の背景

			baseUVs = new Rect[2];
			// The second frame index is listMax itself, so changing listMax also changes which
			// atlas frame this widget gets.
			rectNum = new int[]
			{
				19,
				listMax
			};
			// Produces the rectangles for frames 19 and 20.
			baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
			// Backing plate for the sense label.
			obj = GUI3DTextureBase.Instantiate(0, pos, baseUVs, textureImagePaths[rectNum[0]],
			baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
		    GUIDefine.GUIAnchor.MiddleCenter,false, -1);
			obj.transform.position = 
			 listBase[cnt].transform.position;
			// Placed from the cell's lower-left corner, half its own width across and 90% of the
			// cell height up, near the cell top.
			obj.transform.Translate(
				-listBase[cnt].transform.localScale.x / 2,
				-listBase[cnt].transform.localScale.y / 2,
				-0.0001f);
			float move_y3;
			float move_x3;
			move_x3 = obj.transform.localScale.x * 0.5f;
			move_y3 = listBase[cnt].transform.localScale.y * 0.9f;
			obj.transform.Translate(move_x3, move_y3, 0);
			obj.layer = 2;
            obj.transform.parent = listParent.transform;
			// Frame 0 for avatar items, frame 1 for objects; other kinds have no sense.
			if (gameData.m_warehouseKind == WarehouseKind.Avatar)
			{
				obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			}
			else if (gameData.m_warehouseKind == WarehouseKind.Object)
			{
				obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
			else
			{
				obj.SetActive(false);
			}
			
			// Whatever branch ran above, the plate ends up hidden here.
			obj.SetActive(false);
			// Kept at the same index as listBase so its label can find it.
			listSenseBG.Add(obj);
			// Avatar and object entries carry a sense value; crops and items keep 0.
			int sense = info.sense;
			if(gameData.m_warehouseKind == WarehouseKind.Avatar ||
			   gameData.m_warehouseKind == WarehouseKind.Object)
			{
				// Only objects and avatars get "センス+" text, others an empty string.
				str = "センス+" + sense.ToString();
			}
			else
			{
				str = string.Empty;
			}
			// Sense label placed on its plate and hidden like it.
			obj = GUI3DTextBase.Instantiate(0, str, pos,
			                          TextAnchor.MiddleCenter, TextAlignment.Center,
							30, Color.black, delegateGUI3DTextBaseCommon,
			                          baseTextMaterial);
			obj.transform.position = 
				listSenseBG[cnt].transform.position;
			obj.transform.Translate(0, 0, -0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.SetActive(false);
			// listSense follows the same index as listBase.
			listSense.Add(obj);
			
			baseUVs = new Rect[1];
			// Frame 17 is the selection frame.
			rectNum = new int[]
			{
				17
			};
			baseUVs = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNum);
			// Its id is the overall index i, the same value OnListTap compares with cursorId.
			obj = GUI3DTextureBase.Instantiate(i, pos, baseUVs, textureImagePaths[rectNum[0]],
			                                   baseMaterial, gameData.m_ScaleGUI, delegateGUI3DTextureBaseCommon,
                                               GUIDefine.GUIAnchor.MiddleCenter,false, -1);
			// カーソルの位置
			obj.transform.position = 
			 listBase[cnt].transform.position;
			// Scaled to the cell's width so the frame covers the cell.
			float scaleRate_cursor = listBase[cnt].transform.localScale.x / obj.transform.localScale.x;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * scaleRate_cursor, obj.transform.localScale.y * scaleRate_cursor, 1);
			// A small z step puts it in front of the cell.
			obj.transform.Translate(0, 0, -0.0001f);
			obj.layer = 2;
            obj.transform.parent = listParent.transform;
			// アクティブ状態の設定
			obj.SetActive(false);
			// The frame only reappears when both the tab and the overall index match the last
			// pick.
			if(this.cursorTab == gameData.m_warehouseKind &&
			   this.cursorId == i)
			{
				obj.SetActive(true);
			}
			// リストの要素を追加
			listCursor.Add(obj);
			cnt++;
			// Stops after one full page, five columns by four rows.
			if (cnt >= listMax) break;
	   	}
		// Stays empty when the page has cells, which clears any earlier message.
		str = string.Empty;
		// リストの整列完了
		if(listBase.Count <= 0)
		{
			string naiyo = string.Empty;
			// Puts the kind's display word into the message that replaces the empty grid.
			switch(gameData.m_warehouseKind)
			{
				case WarehouseKind.Crop:
					naiyo = "作物";
				break;
				case WarehouseKind.Object:
					naiyo = "オブジェ";
				break;
				case WarehouseKind.Avatar:
					naiyo = "アバターアイテム";
				break;
				case WarehouseKind.Item:
					naiyo = "アイテム";
				break;
				
			}
			str = "ここにはプレゼントできる" + naiyo + "が並びます。\n現在プレゼントできる" + naiyo +"はありません。\n";
		}
		// Shows the message, or clears it when there are cells.
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);
		//スクロールの下限を出す
		scrollBtmTrans = 0f;
		if (listBase.Count > 0)
		{
			// Lowest scroll offset is total grid height minus window height; for example 4 rows of
			// height 100 in a 300-high window gives 100, and a grid that fits gives 0.
			scrollBtmTrans = listBase[0].transform.localScale.y * (float)Math.Ceiling(listBase.Count / (float)columnCnt)- scrollBGHeight;
			// A grid shorter than the window cannot scroll, so the limit is clamped to 0.
			if (scrollBtmTrans < 0)
			{
				scrollBtmTrans = 0f;
			}
		}
		// スクロールできるリストの移動制限
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		// The window edges become the scroll limits that the drag and inertia code test against.
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight  / 2;
		// 上のスクロールマークの有効化
		scrollUpMark.SetActive(false);
		// 下のスクロールマークの有効化
		if (listBase.Count > 0)
		{
			// The down arrow hides when the last cell's bottom, raised by 30% of its height, is at
			// or above the window bottom, so a sliver under 30% does not trigger it.
			if (dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y -
			    listBase[listBase.Count - 1].transform.localScale.y / 2 +
			    listBase[listBase.Count - 1].transform.localScale.y * 0.3f)
			{
				scrollDownMark.SetActive(false);
			}
			else
			{
				scrollDownMark.SetActive(true);
			}
		}
		else
		{
			// With no cells the down arrow stays hidden.
			scrollDownMark.SetActive(false);
		}
		// スクロールバーのアクティブ有効化(作成時アクティブ)
		scrollBarList.SetActive(false);
		// The bar shows only when the last cell reaches below the window bottom.
		if (listBase.Count > 0)
		{
			if (dragLmtBottom > listBase[listBase.Count - 1].transform.position.y -
		     		listBase[listBase.Count - 1].transform.localScale.y / 2)
			{
				scrollBarList.SetActive(true);
			}
		}

		// Frees assets the old widgets no longer use and clears the loading mask.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
        
	}

	/// <summary>
	/// Shows the pressed frame (1) of a two-frame button.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// Returns a button to its normal frame (0) on release.
	/// </summary>
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Returns a button to its normal frame (0) when the pointer leaves it.
	/// </summary>
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	// 戻る
	public void OnBack(GUI3DTextureBase gui)
	{
		// Stops inertia before the screen closes.
		impact = 0;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData ();
        setActive(false);
	}
	
	// タブ
	public void OnTab(GUI3DTextureBase gui)
	{
		// Switches the warehouse kind to the one stored in the tab's id, then rebuilds the list.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppGameData gameData = AppFunc.Instance().getGameData ();
		AppUserData userData = AppFunc.Instance().getUserData();
		// The tab's id holds the WarehouseKind value given in tabCreate.
		gameData.setWarehouseKind((WarehouseKind)gui.id);
		
		// Gives the selected tab frame 0 and the others frame 1, the same rule as tabCreate.
		for (int j = 0; j < listTab.Count; j++)
		{
			if ((int)gameData.m_warehouseKind == listTab[j].GetComponent<GUI3DTextureBase>().id)
			{
				listTab[j].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:"+ j);
			}
			else
			{
				listTab[j].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:"+ j);
			}
		}
		// Inertia is stopped so the old scroll does not carry into the new list.
		impact = 0;
		// Runs the kind-specific filtering in setItemInfo for the new tab.
		SetList();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
	}
	
	// ページ切り替え
	public void OnPage(GUI3DTextureBase gui)
	{
		// Id 0 is the previous button and id 1 the next button, as set when they were made.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		AppGameData gameData = AppFunc.Instance().getGameData ();
		// Any other id changes no page but still rebuilds the list.
		switch (gui.id)
		{
			// 前ページ
		case 0:
			// Going back from page 0 stays on page 0.
			presentPageNum--;
			if (presentPageNum < 0)
			{
				presentPageNum = 0;
			}
			break;
			// 次ページ
		case 1:
			// Clamped so the page never passes the last one; with 2 pages it stops at index 1.
			presentPageNum++;
			// 最終ページ以降の表示にならないよう制限
			if (presentPageNum + 1 > presentMaxPage)
			{
				// With presentMaxPage 0 this gives -1, but the next button is hidden in that case.
				presentPageNum = presentMaxPage - 1;
			}
			break;
		}
		// スクロールの慣性の初期化
		impact = 0;
		// リストの整列
		SetList();
	}
	
	// リストのドラッグ判定
	public void OnListDown(GUI3DTextureBase gui)
	{
		// Start of a press on the list window.
		AppGameData gameData = AppFunc.Instance().getGameData ();

		// マウス座標取得
		pastY = Input.mousePosition.y;
		// A new press starts as a tap until the pointer moves.
		isDraged = false;
		//スクロール初期化
		this.initTouchPos = Input.mousePosition.y;
		this.isInitTap = true;
		// Pressing stops any scroll still coasting.
		impact = 0;
		isImpact = false;
	}
	
	
	/// <summary>
	/// Starts the inertia scroll that Update then runs with the last impact.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui)
	{
		isImpact = true;
	}
	
    /// <summary>
    /// Selects the tapped cell if the press was a tap inside the window, then sets each frame on or
    /// off to match cursorId.
    /// </summary>
    public void OnListTap(GUI3DTextureBase gui)
	{
        AppGameData gameData = AppFunc.Instance().getGameData ();
        AppUserData userData = AppFunc.Instance().getUserData ();
        
		// 判定範囲外にいっていたら
		if (!isDraged)
		{
            // リスト領域外のタップは無視
            if (parentScrollBG.transform.position.y - scrollBGHeight / 2 >
                Input.mousePosition.y - gameData.m_screen_height / 2
                ||
                parentScrollBG.transform.position.y + scrollBGHeight / 2 <
                Input.mousePosition.y - gameData.m_screen_height / 2)
            {
                // Mouse y is shifted down by half the screen height before the test, and taps
                // above or below the window are ignored.
                return;
            }
			// A press that moved more than a tenth of the screen height counts as a swipe; for
			// example 113.6 pixels on a 1136-high screen.
			if(Math.Abs(this.initTouchPos - Input.mousePosition.y) > gameData.m_screen_height / 10)
			{
				return;
			}
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			CommonFunc.Instance().debugLog(gui.id);
			impact = 0;
			// The cell's id is its overall index in itemInfos.
			cursorId = gui.id;
			cursorTab = gameData.m_warehouseKind;
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			// The pick is tied to the user set by SetInfo, so SetInfo must have run first.
			ouid = targetUser.id;
		}
		// Runs even after a drag, so the frames always reflect cursorId.
		foreach(GameObject obj in listCursor)
		{
			// The frame whose id matches cursorId shows and all others hide.
			if(cursorId == obj.GetComponent<GUI3DTextureBase>().id)
			{
				obj.SetActive(true);
			}
			else
			{
				obj.SetActive(false);
			}
			// Logs the current cursorId on each pass.
			CommonFunc.Instance().debugLog("cursorid" + cursorId);
		}
	}
	
	/// <summary>
	/// リストのドラッグ動作
	/// </summary>
	/// <param name="gui">Gui.</param>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		// Each drag step moves the list by the pointer's change in y since the last step, clamped
		// at both ends.
		AppGameData gameData = AppFunc.Instance().getGameData ();
       
        // Screen y of the pointer this frame.
        nowY = Input.mousePosition.y;
        
        // メニューの有効・無効
		float listTopPosY;
		// Top of the first cell, or the window top when the page has no cells.
		if(listBase.Count > 0)
		{
			// 上にくる要素
			listTopPosY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
		}
		else
		{
			listTopPosY = dragLmtTop;
		}
		// Bottom of the last cell, or the window bottom when empty.
		float listBtmPosY;
		if(listBase.Count > 0)
		{
			// 下にくる要素
			listBtmPosY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y /2 ;
		}
		else
		{
			listBtmPosY = dragLmtBottom;
		}
		//スクロールサイズを限界値にしてもリストが表示限界に達していない時
		if(this.dragLmtTop > listTopPosY +  (this.nowY - this.pastY) ||
		   this.dragLmtBottom < listBtmPosY +  (this.nowY - this.pastY))
		{
			//定位置超えた判定
			if (this.dragLmtTop > listTopPosY + (this.nowY - this.pastY))
			{
				// Moving down would pull the top cell below the window top, so the list snaps back
				// to its start.
				this.moveY = 0 ;
			}
			else
			{
				// Moving up would lift the last cell above the window bottom, so the list stops at
				// its lowest offset.
				this.moveY = this.scrollBtmTrans;
			}
		}
		else
		{
			// Inside the limits the list follows the pointer's change since the last step.
			this.moveY = this.listParent.transform.localPosition.y +  (this.nowY - this.pastY);
			isDraged = true;
		}
		// 位置の設定
		this.listParent.transform.localPosition = new Vector3(
			this.listParent.transform.localPosition.x,
			this.moveY,
			this.listParent.transform.localPosition.z);
		// マウス押下時の座標が同じ時ドラッグの判定を無効にする
		isDraged = (this.pastY == this.nowY)? false: true;
		// 移動縛りの上下をみて特定の距離より小さい時、移動しないよう縛る
		if (this.isInitTap)
		{
			// Until the pointer has moved 10 pixels from the press point, movement does not count
			// as a drag, so small jitter still counts as a tap.
			if (initTouchPos > nowY)
			{
				if (initTouchPos - nowY < 10)
				{
					isDraged = false;
				}
				else
				{
					// After the first move of 10 pixels or more the dead zone is turned off for
					// the rest of the press.
					this.isInitTap = false;
				}
			}
			else
			{
				if ((nowY - initTouchPos) < 10)
				{
					isDraged = false;
				}
				else
				{
					this.isInitTap = false;
				}
			}
		}
		// 慣性の付与(常にマウスの移動間距離を保存しておく)
		this.impact = this.nowY - this.pastY;
		
		
		// 矢印の表示

		if(listBase.Count > 0)
		{
			// 上にくる要素
			listTopPosY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2 - listBase[0].transform.localScale.y * 0.3f;
		}
		else
		{
			// For the arrow test the cell top is lowered by 30% of a cell height, so a sliver
			// under 30% hidden above does not show the arrow.
			listTopPosY = dragLmtTop;
		}
		if(listBase.Count > 0)
		{
			// 下にくる要素
			listBtmPosY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y /2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
		}
		else
		{
			// With no cells both test edges fall back to the window edges.
			listBtmPosY = dragLmtBottom;
		}
		if ( listBase.Count > 0)
		{
			// The arrows are only updated when part of a cell sits past a window edge by more than
			// the 30% margin.
			if (this.dragLmtTop < listTopPosY ||
			    this.dragLmtBottom > listBtmPosY)
			{
				// The up arrow hides when this step's move brings the top within the margin of the
				// window top.
				if(this.dragLmtTop >
				   listTopPosY + (this.nowY - this.pastY))
				{
					this.scrollUpMark.SetActive(false);
				}
				else
				{
					this.scrollUpMark.SetActive(true);
				}
				// The down arrow hides when the bottom, with the margin, stays at or above the
				// window bottom.
				if(this.dragLmtBottom <=
				   listBtmPosY + (this.nowY - this.pastY))
				{
					this.scrollDownMark.SetActive(false);
				}
				else
				{
					this.scrollDownMark.SetActive(true);
				}
			}
		}
		// 移動距離の再計算
		this.pastY = this.nowY;
	}
	
	/// <summary>
	/// ユーザーが作ったリストのスクロール
	/// </summary>
	private void Update()
	{
		// Runs the loading steps one per frame, then the scroll and bar updates in the Update
		// state.
		switch(scene)
		{
			// Each of these states moves on after a single frame.
			case Scene.SetCircle:
				//処理待ち
				scene = Scene.SetCircleWait;
				break;
			case Scene.SetCircleWait:
				CommonFunc.Instance().debugLog("scene SetCircleWait");
				scene = Scene.SetItem;
				break;
			case Scene.SetItem:
				// Adds the crop entries and builds the list, then waits for the server flag.
				getServerAvatarItem();
				scene = Scene.SetItemWait;
				break;
			case Scene.SetItemWait:
				// Moves on only after ApiRequest reports a finished request, and resets that flag
				// for the next one.
				if (ApiRequest.Instance.server_request)
				{
					CommonFunc.Instance().debugLog("scene SetItemWait");
					ApiRequest.Instance.setServerRequest(false);
					scene = Scene.UpdateMsk;
					AppManager.GetAppManager().loadAndServerObjActive(false);
				}
				break;
			// Clears the loading mask and then stays in the Update state.
			case Scene.UpdateMsk:
				//　通信用マスク
				AppManager.GetAppManager().loadMaskActive(false);

				scene = Scene.Update;
				break;
			// Update state: inertia scroll while isImpact is set, then the scroll bar on every
			// frame.
			case Scene.Update:
			// 慣性がある時
			if (this.isImpact)
			{
		 	    // Inertia repeats the drag step with impact in place of the pointer's change.
		 	    AppGameData gameData = AppFunc.Instance().getGameData ();
                // リストの表示制限
				float listTopPosY;
				if(listBase.Count > 0)
				{
					// 上にくる要素
					listTopPosY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
				}
				else
				{
					// With no cells the window edges stand in for the cell edges.
					listTopPosY = dragLmtTop;
				}
				float listBtmPosY;
				if(listBase.Count > 0)
				{
					// 下にくる要素
					listBtmPosY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y /2 ;
				}
				else
				{
					listBtmPosY = dragLmtBottom;
				}
				//スクロールサイズを限界値にしてもリストが表示限界に達していない時
				if(this.dragLmtTop > listTopPosY +  this.impact ||
				   this.dragLmtBottom < listBtmPosY +  this.impact)
				{
					//定位置超えた判定
					if (this.dragLmtTop > listTopPosY + this.impact )
					{
						// Same clamp as in OnListDrag: too far down snaps to 0.
						this.moveY = 0 ;
					}
					else
					{
						// Too far up stops at the lowest offset.
						this.moveY = this.scrollBtmTrans;
					}
				}
				else
				{
					// Inside the limits the list moves by the current impact.
					this.moveY = this.listParent.transform.localPosition.y + this.impact;
					isDraged = true;
				}
				// 位置の設定
				this.listParent.transform.localPosition = new Vector3(
					this.listParent.transform.localPosition.x,
					this.moveY,
					this.listParent.transform.localPosition.z);
				// 矢印の表示
        		if (listBase.Count > 0)
				{
					// 上にくる要素
					listTopPosY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2 - listBase[0].transform.localScale.y * 0.3f;
				}
				else
				{
					// Same 30% margin for the arrows as in OnListDrag.
					listTopPosY = dragLmtTop;
				}
				if (listBase.Count > 0)
				{
					// 下にくる要素
					listBtmPosY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y /2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
				}
				else
				{
					listBtmPosY = dragLmtBottom;
				}
				if (listBase.Count > 0)
				{
					// Arrows are updated only when a cell passes an edge by more than the margin.
					if (this.dragLmtTop < listTopPosY ||
				    	this.dragLmtBottom > listBtmPosY)
					{
						if(this.dragLmtTop >
					   		listTopPosY + this.impact)
						{
							this.scrollUpMark.SetActive(false);
						}
						else
						{
							this.scrollUpMark.SetActive(true);
						}
						// Unlike the drag code, equality here leaves the down arrow showing.
						if(this.dragLmtBottom <
					   		listBtmPosY + this.impact)
						{
							this.scrollDownMark.SetActive(false);
						}
						else
						{
							this.scrollDownMark.SetActive(true);
						}
					}
				}
				// マウス押下時の座標が同じ時ドラッグの判定を無効にする
				isDraged = (this.pastY == this.nowY)? false: true;
				// 慣性の制御
				// 正の場合
				if (this.impact > 0)
				{
					// Decay toward zero by the GUI scale per frame; for example impact 5 with
					// scale 2 applies 5, 3, 1, then turns -1 and stops.
					this.impact -= gameData.m_ScaleGUI;
					if (this.impact <= 0)
					{
						this.isImpact = false;
					}
				}
				// 負の場合
				else
				{
					// Negative inertia rises toward zero the same way; an impact of exactly 0
					// lands here and stops after one frame.
					this.impact += gameData.m_ScaleGUI;
					if (this.impact >= 0)
					{
						this.isImpact = false;
					}
				}
			}
				//スクロールバーの設置
				float baly = 0;
				// The scroll bar is placed on every frame in the Update state, with or without
				// inertia.
				if (this.listBase.Count > 0)
				{
					// Same scroll range as scrollBtmTrans, worked out again from the current
					// cells.
					float scrollBtmPos = this.listBase[0].transform.localScale.y *
						(float)Math.Ceiling(listBase.Count / (float)this.columnCnt) - this.scrollBGHeight;
					// A range of 0 or less means the grid fits, so the knob stays at its start.
					if (scrollBtmPos > 0)//0がスクロール下限)
					{
						// The knob moves in proportion to the list's y within its range; halfway
						// through the range moves it down by half the window height.
						float nowTransStep = this.listParent.transform.position.y; 
						baly = this.scrollBGHeight  * nowTransStep / 
							scrollBtmPos;
					}
					// Only y changes, measured from the saved start position.
					this.scrollBarList.transform.position = new Vector3(this.scrollBarList.transform.position.x,this.scrollBarInitPos.y - baly,this.scrollBarList.transform.position.z);
				}
				break;
		}
		
	}
	/// <summary>
	/// リストの取得
	/// </summary>
	public void getServerAvatarItem()
	{
		// Appends four fixed crop holdings to testCrops and rebuilds the list from them.
		AppGameData gameData = AppFunc.Instance().getGameData ();
		AppUserData userData = AppFunc.Instance().getUserData ();
		
		// Each holding has only seeds, so setItemInfo makes one Seed entry for each crop whose
		// data allows giving.
		UserHaveCrop haveCrop = new UserHaveCrop();
		haveCrop.setCropId(1000001);
		haveCrop.setSeedNum(29);
		haveCrop.setRankBNum(0);
		haveCrop.setRankANum(0);
		haveCrop.setRankSNum(0);
		// Each call appends again, so the entries from earlier calls stay in testCrops.
		testCrops.Add(haveCrop);
		UserHaveCrop haveCrop2 = new UserHaveCrop();
		haveCrop2.setCropId(1000000);
		haveCrop2.setSeedNum(8);
		haveCrop2.setRankBNum(0);
		haveCrop2.setRankANum(0);
		haveCrop2.setRankSNum(0);
		testCrops.Add(haveCrop2);
		UserHaveCrop haveCrop3 = new UserHaveCrop();
		haveCrop3.setCropId(4040002);
		haveCrop3.setSeedNum(5);
		haveCrop3.setRankBNum(0);
		haveCrop3.setRankANum(0);
		haveCrop3.setRankSNum(0);
		testCrops.Add(haveCrop3);
		UserHaveCrop haveCrop4 = new UserHaveCrop();
		haveCrop4.setCropId(0);
		haveCrop4.setSeedNum(10);
		haveCrop4.setRankBNum(0);
		haveCrop4.setRankANum(0);
		haveCrop4.setRankSNum(0);
		testCrops.Add(haveCrop4);

		// Builds the grid at once with the new holdings.
		SetList();
	}

	/// <summary>
	/// Tutorial step that points at the third cell and makes it the only way on; it needs at least
	/// three listed entries, since it reads listBase[2] and itemInfos[2].
	/// </summary>
	public void setTutoPresent040(TutorialPresent.Scene nextTutoScene){
		
		// The arrow is placed at the third cell's bottom-right corner and slightly in front of it.
		tutoCursor.transform.position = listBase[2].transform.position;
		tutoCursor.transform.Translate(
			listBase[2].transform.localScale.x /2,
			- listBase[2].transform.localScale.y /2,
			-0.0002f);
		tutoCursor.SetActive(true);
		
		if (listCursor.Count > 0)
		{
			// Moves the first selection frame onto the third cell so it can mark that cell when
			// the tap lands.
			listCursor[0].transform.position = listBase[2].transform.position;
		}
		
		
		// 獲得作物アイコン
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>
		delegateGUI3DTextureBaseCommon = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		// New handlers just for the third cell: pressed and normal frames, plus the step that
		// follows.
		delegateGUI3DTextureBaseCommon.onDown =
			new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		delegateGUI3DTextureBaseCommon.onUp =
			new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		delegateGUI3DTextureBaseCommon.onExit =
			new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		// 作物
		delegateGUI3DTextureBaseCommon.onUpAsButton =
			new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton((GUI3DTextureBase g) => {
				// On release the tutorial moves to the given scene and the confirm screen opens
				// for this item.
				CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
				SingletonAudio<SoundPlayer>.instance.playSE("tap");
				// Moves the parent's present tutorial to the step the caller passed in.
				parentBase.tutorialPresent.scene = nextTutoScene;
				
				// Shows the frame moved onto the third cell earlier.
				listCursor[0].SetActive(true);
				ouid = targetUser.id;
				// The confirm screen is opened before it gets the item details.
				parentBase.tutoFriendPresentConfirm.setActive(true);
				// Passes the third entry as a crop with its count and rank to the confirm screen.
				parentBase.tutoFriendPresentConfirm.setItem(ouid,targetUser,itemInfos[2].itemId,WarehouseKind.Crop,itemInfos[2].num,itemInfos[2].rank);
				parentBase.tutoFriendPresentConfirm.Rise();
				// The guide arrow is no longer needed once the step moves on.
				tutoCursor.SetActive(false);
			});
		// Replaces the third cell's handlers, which SetList left empty.
		listBase[2].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(delegateGUI3DTextureBaseCommon);
		
	}
    #endregion
    /// <summary>
    /// One giftable entry: item id, crop rank (crops only), count and sense value (objects and
    /// avatars only).
    /// </summary>
    public struct ItemInfo
	{
		/// <summary>
		/// Crop, object, avatar or item id, depending on the tab.
		/// </summary>
		public int itemId;
		/// <summary>
		/// Set only for crop entries.
		/// </summary>
		public CropRankEnum rank;
		/// <summary>
		/// Count shown in the cell's number label.
		/// </summary>
		public int num;
		/// <summary>
		/// Shown as "センス+" for objects and avatar items; 0 for others.
		/// </summary>
		public int sense;
	}
	/// <summary>
	/// States Update steps through in order, one step per frame, ending in Update.
	/// </summary>
	public enum Scene
	{
		/// <summary>
		/// First of the loading states.
		/// </summary>
		SetCircle,
		SetCircleWait,
		SetItem,
		/// <summary>
		/// Waits for ApiRequest's server_request flag.
		/// </summary>
		SetItemWait,
		UpdateMsk,
		/// <summary>
		/// Steady state that handles inertia and the scroll bar.
		/// </summary>
		Update,

	}
}
