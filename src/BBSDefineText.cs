/// <summary>
/// Builds and runs a fixed-phrase posting screen for the board. It has a scrolling column of
/// category tabs on the left and a scrolling list of subcategory headers and phrases on the right,
/// all cut from one packed texture atlas. Instantiate and Init prepare the component inactive;
/// setActive(true) builds the view through InitView, setTab and setList, and setActive(false) tears
/// it down. Pointer handlers drag the two content parents, and Update continues the motion with
/// decaying inertia and moves the scroll bars. Tapping a phrase selects it, tapping its write
/// button posts it as a topic or a reply, and the two result callbacks return to the board or reply
/// view.
/// </summary>
public class BBSDefineText : UnityEngine.MonoBehaviour
{
    public const int columnCnt = 2; //横にデータを配置する数
	/// <summary>
	/// Stored as a fraction of screen width until Init multiplies it in place by the screen rect
	/// width, e.g. 0.21309 × 1080 ≈ 230.1 units, so Init must run only once per component.
	/// </summary>
	public float scrollBGTabWidth = 213.09f / 1000;//タブスクロール背景の幅
	/// <summary>
	/// Fraction of screen height until Init scales it, e.g. 0.73425 × 1920 ≈ 1409.8; after that it
	/// is the visible tab window height used for clamping, arrows and the scroll bar.
	/// </summary>
	public float scrollBGTabHeight = 734.25f / 1000;//タブスクロール背景の高さ
	/// <summary>
	/// Same scheme for the list window; after Init it is also the width that setList stretches
	/// every list row to.
	/// </summary>
	public float scrollBGListWidth = 669.66f / 1000;//リストスクロール背景の幅
	/// <summary>
	/// List window height after Init, e.g. 0.71966 × 1920 ≈ 1381.7; it is subtracted from the
	/// content height to get the maximum list scroll.
	/// </summary>
	public float scrollBGListHeight = 719.66f / 1000;//リストスクロール背景の高さ

    /// <summary>
    /// Owner passed to Init; used for the short menu, the level-up popup and to reactivate the
    /// board or reply views.
    /// </summary>
    public BBSBase parentBase { get; private set; }

    /// <summary>
    /// Root of everything InitView builds; setActive(false) destroys it and InitView creates a
    /// fresh one on each activation.
    /// </summary>
    public UnityEngine.GameObject GUI { get; private set; }

    /// <summary>
    /// tabParent holds the tab images and names and ListParent the rows, labels and write buttons;
    /// scrolling moves only these parents' local y, never the children.
    /// </summary>
    public UnityEngine.GameObject tabParent { get; private set; }
    public UnityEngine.GameObject ListParent { get; private set; }

    public UnityEngine.GameObject backBtn { get; private set; }
    public UnityEngine.GameObject textView { get; private set; }
    public UnityEngine.GameObject textViewTxt { get; private set; }

    public UnityEngine.GameObject background { get; private set; }

    /// <summary>
    /// Plane pieces that setOnePlanePopWindow fills for the tab window background, with the parent
    /// they hang under and their material.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> scrollBGsTab;
    public UnityEngine.GameObject parentScrollBGTab;
    public UnityEngine.Material matScrollBGTab;
    public bool initCreateFlag = true;


    public System.Collections.Generic.List<UnityEngine.GameObject> scrollBGsList;
    public UnityEngine.GameObject parentScrollBGList;
    public UnityEngine.Material matScrollBGList;

    /// <summary>
    /// Update does its per-frame work only in Scene.Update, which Init sets.
    /// </summary>
    public BBSDefineText.Scene scene;

    /// <summary>
    /// Tab images in category order; element i sits i tab heights below the first, so element 0
    /// gives the content's top edge and the last element its bottom edge.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> listTab { get; private set; }
    public System.Collections.Generic.List<UnityEngine.GameObject> listTabName { get; private set; }

    /// <summary>
    /// One write button per shown phrase row; only the one whose id equals selectId is active.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> listWriteBtn { get; private set; }

    /// <summary>
    /// Rows in top-to-bottom order, mixing subcategory header rows and phrase rows; each new row is
    /// stacked under the last element, and the first and last elements give the list content's top
    /// and bottom edges.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> listBase { get; private set; }
    /// <summary>
    /// Header and phrase text objects, kept so setList can clear them before a rebuild.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> listName { get; private set; }

    /// <summary>
    /// Scroll bar thumbs; Update moves them down from their recorded start positions in proportion
    /// to how far each pane is scrolled.
    /// </summary>
    public UnityEngine.GameObject scrollBarList { get; private set; }
    public UnityEngine.GameObject scrollBarTab { get; private set; }

    /// <summary>
    /// Arrow marks at the top and bottom edges of the tab window, shown when more than 30% of a tab
    /// lies beyond that edge.
    /// </summary>
    public UnityEngine.GameObject scrollUpMarkTab { get; private set; }
    public UnityEngine.GameObject scrollDownMarkTab { get; private set; }

    public UnityEngine.GameObject scrollUpMarkList { get; private set; }
    public UnityEngine.GameObject scrollDownMarkList { get; private set; }

    /// <summary>
    /// Tells OnTabTap whether the current press turned into a drag; it stays false until the
    /// pointer has moved at least 10 pixels from the press point.
    /// </summary>
    public bool isDragedTab { get; private set; }
    /// <summary>
    /// Local y last written to tabParent: 0 is scrolled to the start and scrollBtmTransTab to the
    /// end.
    /// </summary>
    public float moveYTab { get; private set; }
    public float initPosYTab { get; private set; }
    /// <summary>
    /// pastYTab is the pointer y at the previous drag event and nowYTab the current one; their
    /// difference is the scroll step for that event.
    /// </summary>
    public float pastYTab { get; private set; }
    /// <summary>
    /// World y of the tab window's top and bottom edges, set in setTab; the content's edges are
    /// kept from crossing these.
    /// </summary>
    public float dragLmtTopTab { get; private set; }
    public float dragLmtBottomTab { get; private set; }
    public float nowYTab { get; private set; }

    public float initTouchPosTab;               //スクロールバー初期タッチ位置
    /// <summary>
    /// True from a press until the pointer first moves 10 or more pixels from initTouchPosTab;
    /// while it holds, small jitter does not count as a drag.
    /// </summary>
    public bool isInitTapTab;
    public float impactTab;                     //移動速度
    /// <summary>
    /// Set on release; while true, Update keeps scrolling the tabs by impactTab and decays it
    /// toward 0.
    /// </summary>
    public bool isImpactTab;
    public float scrollBtmTransTab;             //スクロールバー最大スクロール量
    /// <summary>
    /// Start positions of the two scroll bars, recorded in InitView at each window's top-right
    /// corner; Update changes only their y from here.
    /// </summary>
    public UnityEngine.Vector3 scrollBarInitPosList;
    public UnityEngine.Vector3 scrollBarInitPosTab;

    /// <summary>
    /// List counterparts of the tab drag state; they work on ListParent and listBase in the same
    /// way.
    /// </summary>
    public bool isDragedList { get; private set; }
    public float moveYList { get; private set; }
    public float initPosYList { get; private set; }
    public float pastYList { get; private set; }
    public float dragLmtTopList { get; private set; }
    public float dragLmtBottomList { get; private set; }
    public float nowYList { get; private set; }

    public float initTouchPosList;               //スクロールバー初期タッチ位置
    public bool isInitTapList;
    public float impactList;                     //移動速度
    public bool isImpactList;
    public float scrollBtmTransList;             //スクロールバー最大スクロール量

    /// <summary>
    /// Resource paths in atlas order; each index here is the index into rectUVs used by every
    /// idxBase below, so reordering the array changes every widget's image.
    /// </summary>
    public string[] textureImagePaths;
    public UnityEngine.Texture2D[] texBase;
    public UnityEngine.Texture2D texMain;
    /// <summary>
    /// UV rectangles returned by PackTextures, one per path, in the same order as
    /// textureImagePaths.
    /// </summary>
    public UnityEngine.Rect[] rectUVs;
    /// <summary>
    /// Material on the atlas texture; InitView replaces it with the background's shared material so
    /// all later images use that instance.
    /// </summary>
    public UnityEngine.Material baseMaterial;
    public UnityEngine.Material baseTextMaterial;

    /// <summary>
    /// Text of the selected phrase; OnListTap and OnListWriteTap fill it from the phrase data, and
    /// an empty value blocks posting.
    /// </summary>
    public string tempText;
    /// <summary>
    /// Id of the selected phrase, -1 after setTab; setList and OnListTap highlight the row and show
    /// the write button carrying this id.
    /// </summary>
    public int selectId;

    /// <summary>
    /// Set through setInfo: sceneView picks topic or reply posting and the view to return to, ouid
    /// is the board owner sent with a topic, and topic is the thread sent with a reply.
    /// </summary>
    public BBSScene sceneView;
    public int ouid;
    public int topic;

    /// <summary>
    /// Creates a GameObject under the parent's GUI, attaches this component and runs Init on it, so
    /// the caller gets a prepared but inactive screen; setInfo and setActive(true) come next.
    /// </summary>
    public static BBSDefineText Instantiate(BBSBase parent)
    {
        UnityEngine.GameObject gameObject = new UnityEngine.GameObject("BBSDefineText");
        gameObject.transform.parent = parent.GUI.transform;
        gameObject.AddComponent<BBSDefineText>();
        gameObject.GetComponent<BBSDefineText>().Init(parent);
        return gameObject.GetComponent<BBSDefineText>();
    }

    /// <summary>
    /// Scales the window sizes to the screen, creates the empty lists and scroll materials, and
    /// sets the scene state. It ends by deactivating the object, so nothing is built and Update
    /// does not run until setActive(true).
    /// </summary>
    public void Init(BBSBase parent)
    {
		scrollBGTabWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGTabHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsTab = new System.Collections.Generic.List<UnityEngine.GameObject>();
		matScrollBGTab = CommonFunc.Instance().createMaterial();

		scrollBGListWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGListHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsList = new System.Collections.Generic.List<UnityEngine.GameObject>();
		matScrollBGList = CommonFunc.Instance().createMaterial();
        
		// Update's switch handles only this state, so it is set before the object can ever be
		// activated.
		this.scene = BBSDefineText.Scene.Update;
        this.parentBase = parent;

        this.listTab = new System.Collections.Generic.List<UnityEngine.GameObject>();
        this.listTabName = new System.Collections.Generic.List<UnityEngine.GameObject>();
        this.listBase = new System.Collections.Generic.List<UnityEngine.GameObject>();
        this.listName = new System.Collections.Generic.List<UnityEngine.GameObject>();

        this.listWriteBtn = new System.Collections.Generic.List<UnityEngine.GameObject>();

        this.scrollBarInitPosList = new global::UnityEngine.Vector3();
        this.scrollBarInitPosTab = new global::UnityEngine.Vector3();

        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Frees the atlas texture and both materials, then runs setActive(false), which also destroys
    /// the view roots and shows the short menu.
    /// </summary>
    public void OnDestroy()
    {
        UnityEngine.Object.Destroy(this.texMain);
        UnityEngine.Object.Destroy(this.baseMaterial);
        UnityEngine.Object.Destroy(this.baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// Shows or tears down the screen. Deactivating destroys the atlas, both materials and the GUI
    /// root with its tab and list parents, so each activation rebuilds everything in InitView; both
    /// paths call shortMenuActive(true, false).
    /// </summary>
    public void setActive(bool isActive)
    {
        base.gameObject.SetActive(isActive);

        if (!isActive)
        {
            UnityEngine.Object.Destroy(this.texMain);
            UnityEngine.Object.Destroy(this.baseMaterial);
            UnityEngine.Object.Destroy(this.baseTextMaterial);

            UnityEngine.Object.Destroy(this.tabParent);
            UnityEngine.Object.Destroy(this.ListParent);
            UnityEngine.Object.Destroy(this.GUI);
            parentBase.shortMenu.shortMenuActive(true,false);
        }
        else
        {
            // InitView drops its references to the source textures after packing, so the unload
            // that follows can free them; the loading indicator left by setTab and setList is then
            // hidden.
            InitView();
            UnityEngine.Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            parentBase.shortMenu.shortMenuActive(true,false);
        }
    }

    /// <summary>
    /// Creates the GUI roots, packs all images into one atlas, then places the background, the
    /// hidden description box and text, the two scroll windows with their arrows and scroll bars,
    /// and the Back button, and finally builds the tabs and the list. The order matters: later
    /// positions use the background's z and the scroll windows' positions, so those must exist
    /// first.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseGUIText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseGUITexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        UnityEngine.Vector3 vec = new UnityEngine.Vector3(0, 0, 0);
        UnityEngine.Rect[] rect;
        int[] idxBase;
        float posX;
        float posY;

		string text = string.Empty;
		int textSize = 0;
		// tempText is cleared here, so the description text built below always starts empty.
		this.tempText = string.Empty;

		// GUI hangs under this component's object and the tab, list and window parents hang under
		// GUI, so destroying GUI removes the whole tree.
		this.GUI = new UnityEngine.GameObject ("GUI");
		this.GUI.transform.parent = transform;

		this.tabParent = new UnityEngine.GameObject ("Tab");
		this.tabParent.transform.parent = GUI.transform;

		this.ListParent = new UnityEngine.GameObject ("List");
		this.ListParent.transform.parent = GUI.transform;
		
		this.parentScrollBGTab = new UnityEngine.GameObject ("parentScrollBGTab");
		this.parentScrollBGTab.transform.parent = GUI.transform;

		this.parentScrollBGList = new UnityEngine.GameObject ("parentScrollBGList");
		this.parentScrollBGList.transform.parent = GUI.transform;

		initCreateFlag = false;

		// The position in this array is the index used by each idxBase below: 0 background, 3 and
		// 4 the arrow marks, 5 and 6 the Back button, 9 and 10 the tabs, 11 the description box,
		// 12 and 13 the write button, 14 the scroll bars, 15 header rows, 16 and 17 phrase rows.
		this.textureImagePaths = new string[]{
			//背景
			"Image/GUI/Window/window_027",
			"Image/null",
			"Image/null",
			//スクロールバー
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			//Backボタン
			"Image/GUI/Button/button_332_0", "Image/GUI/Button/button_332_1",
			//テキスト表示
			"Image/null", "Image/null",
			//タブ共通
			"Image/GUI/Tab/tab_054_0", "Image/GUI/Tab/tab_054_1",
			//タブ背景
			"Image/GUI/Parts/parts_067",
			//入力ボタン共通
			"Image/GUI/Button/button_056_0", "Image/GUI/Button/button_056_1",
			//スクロールバーマーク
			"Image/GUI/Item/scrollMark",
			//InfoBox
			"Image/GUI/Parts/parts_071",
			//リスト共通
			"Image/GUI/Parts/parts_072_0",
			"Image/GUI/Parts/parts_072_2",
		};

		// Textures are loaded into texBase only to be packed; PackTextures below returns one UV
		// rect per entry in the same order.
		this.texBase = new UnityEngine.Texture2D[this.textureImagePaths.Length];

		for (int i = 0; i < this.textureImagePaths.Length; i++)
		{
			this.texBase[i] = (UnityEngine.Texture2D)UnityEngine.Resources.Load(this.textureImagePaths[i]);
		}

		// PackTextures resizes this empty texture into an atlas with 1 pixel of padding and a
		// maximum size of 4096, returning normalized UV rects.
		this.texMain = new UnityEngine.Texture2D(0,0);
		this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096, false);

		this.baseMaterial = new UnityEngine.Material(UnityEngine.Shader.Find("Custom/DiffuseZ"));
		this.baseMaterial.mainTexture = this.texMain;
		this.baseMaterial.color = new UnityEngine.Color(1, 1, 1, 1);

		// The source references are dropped after packing, so the forced collection and the later
		// UnloadUnusedAssets can release them.
		for (int i = 0; i < this.textureImagePaths.Length; i++)
		{
			this.texBase[i] = null;
		}

		System.GC.Collect();

		//背景
		rect = new UnityEngine.Rect[1];
		// idxBase lists the atlas entries a widget uses and getGUI3DRectArray picks those rects
		// from rectUVs; two entries, as for buttons and tabs, give the two states that
		// ChangeTexture(0) and ChangeTexture(1) switch between.
		idxBase = new int[]{0};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		// The background sits at z 10; later widgets take this z and step slightly toward the
		// front with -0.0001 translations.
		this.background = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 10), rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through this object.
		this.background.layer = 2;
		this.background.transform.parent = this.GUI.transform;
		// From here on baseMaterial is the background's shared material, so every image created
		// later is given that one instance.
		this.baseMaterial = this.background.GetComponentInChildren<UnityEngine.MeshRenderer>().sharedMaterial;

		//説明枠
		rect = new UnityEngine.Rect[1];
		idxBase = new int[]{ 11 };
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		this.textView = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		// setGUI3DPosition takes normalized screen coordinates; (0.5, 1) is the top centre, and
		// the translate moves the box down by half its height so its top edge meets the screen's
		// top edge.
		this.textView.transform.position = CommonFunc.Instance().setGUI3DPosition(new UnityEngine.Vector3(0.5f, 1, this.background.transform.position.z));
		this.textView.transform.Translate(0, -this.textView.transform.localScale.y / 2, -0.0001f);
		this.textView.transform.parent = GUI.transform;
		this.textView.layer = 2;
		this.textView.SetActive(false);

		//説明文
		textSize = 40;
		text = this.tempText;
		// Wraps the text for size 40 at 97% of the box width, e.g. a box 1000 units wide wraps at
		// 970; since tempText was just cleared, the text is empty at this point.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, textSize, (int)(this.textView.transform.localScale.x * 0.97f));
		this.textViewTxt = GUI3DTextBase.Instantiate(0, text, vec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Left, textSize, UnityEngine.Color.black, onMouseGUIText, this.baseTextMaterial);
		this.textViewTxt.transform.position = this.textView.transform.position;
		this.textViewTxt.transform.Translate(0, 0, -0.0001f);
		this.textViewTxt.layer = 2;
		this.textViewTxt.transform.parent = GUI.transform;
		// The text object was created with the current baseTextMaterial; the field now takes that
		// object's shared material so later labels share it.
		this.baseTextMaterial = this.textViewTxt.GetComponentInChildren<UnityEngine.MeshRenderer>().sharedMaterial;
		this.textViewTxt.SetActive(false);
		
		AppTextureData textureData = AppFunc.Instance ().getTextureData ();
		// Builds the tab window background from the "parts_060" pieces at the scaled tab size,
		// filling scrollBGsTab under parentScrollBGTab.
		CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_060"], textureData.scrollTexture["parts_060"], scrollBGTabWidth, scrollBGTabHeight, 0, scrollBGsTab, parentScrollBGTab, gameData.m_ScaleGUI, matScrollBGTab, onMouseGUITexture: onMouseGUITexture);
		// Centres the tab window at 15.93% of screen width and 47.34% of screen height, then
		// pushes it 10 units further along z than the background.
		this.parentScrollBGTab.transform.position = CommonFunc.Instance().setGUI3DPosition(new UnityEngine.Vector3(159.3f / 1000, 473.4f / 1000, this.background.transform.position.z));
		this.parentScrollBGTab.transform.Translate(0,0,10);
		
		CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_066"], textureData.scrollTexture["parts_066"], scrollBGListWidth, scrollBGListHeight, 0, scrollBGsList, parentScrollBGList, gameData.m_ScaleGUI, matScrollBGList, onMouseGUITexture: onMouseGUITexture);
		// The list window sits at 60.16% of width at the same height as the tab window; both panes
		// derive their drag limits from these positions.
		this.parentScrollBGList.transform.position = CommonFunc.Instance().setGUI3DPosition(new UnityEngine.Vector3(601.6f / 1000, 473.4f / 1000, this.background.transform.position.z));
		this.parentScrollBGList.transform.Translate(0,0,10);

		//Up矢印マーク
		rect = new UnityEngine.Rect[1];
		// Up arrow: placed at the tab window centre, then raised by half the window height less
		// half its own height so its top meets the window's top edge, e.g. window 1400 and arrow
		// 60 give +670.
		idxBase = new int[]{ 3 };
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		this.scrollUpMarkTab = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		this.scrollUpMarkTab.transform.position = new UnityEngine.Vector3(this.parentScrollBGTab.transform.position.x, this.parentScrollBGTab.transform.position.y, this.background.transform.position.z);
		
		posX = 0;
		posY = this.scrollBGTabHeight * 0.5f - this.scrollUpMarkTab.transform.localScale.y / 2;
		this.scrollUpMarkTab.transform.Translate(posX, posY, -0.0001f);
		this.scrollUpMarkTab.transform.parent = GUI.transform;
		this.scrollUpMarkTab.SetActive(false);
		
		//Down矢印マーク
		rect = new UnityEngine.Rect[1];
		// The down arrow mirrors the up arrow against the window's bottom edge.
		idxBase = new int[]{ 4 };
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		this.scrollDownMarkTab = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		this.scrollDownMarkTab.transform.position = new UnityEngine.Vector3(this.parentScrollBGTab.transform.position.x, this.parentScrollBGTab.transform.position.y, this.background.transform.position.z);
		
		posX = 0;
		posY = -this.scrollBGTabHeight * 0.5f + this.scrollDownMarkTab.transform.localScale.y / 2;
		this.scrollDownMarkTab.transform.Translate(posX, posY, -0.0001f);
		this.scrollDownMarkTab.transform.parent = GUI.transform;
		this.scrollDownMarkTab.SetActive(false);
		
		//ListスクロールバーMark
		rect = new UnityEngine.Rect[1];
		idxBase = new int[]{ 14 };
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		this.scrollBarList = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		this.scrollBarList.transform.position = new UnityEngine.Vector3(this.parentScrollBGList.transform.position.x, this.parentScrollBGList.transform.position.y, this.background.transform.position.z);
		
		// Moves the bar to the list window's top-right corner, e.g. a 670 × 1380 window shifts it
		// by (335, 690).
		this.scrollBarList.transform.Translate(this.scrollBGListWidth / 2 , this.scrollBGListHeight / 2, -0.0001f);
		this.scrollBarList.transform.parent = GUI.transform;
		this.scrollBarList.layer = 2;
		this.scrollBarList.SetActive(false);

		// Recorded after the move; Update sets the bar's y to this value minus the scroll offset,
		// so this corner is the top of the bar's track.
		this.scrollBarInitPosList = this.scrollBarList.transform.position;
		
		//Up矢印マーク
		rect = new UnityEngine.Rect[1];
		// The list arrows are built like the tab arrows, against the list window's height.
		idxBase = new int[]{ 3 };
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		this.scrollUpMarkList = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		this.scrollUpMarkList.transform.position = new UnityEngine.Vector3(this.parentScrollBGList.transform.position.x, this.parentScrollBGList.transform.position.y, this.background.transform.position.z);
		
		posX = 0;
		posY = this.scrollBGListHeight * 0.5f - this.scrollUpMarkList.transform.localScale.y / 2 ;
		this.scrollUpMarkList.transform.Translate(posX, posY, -0.0001f);
		this.scrollUpMarkList.transform.parent = GUI.transform;
		this.scrollUpMarkList.SetActive(false);
		
		//Down矢印マーク
		rect = new UnityEngine.Rect[1];
		idxBase = new int[]{ 4 };
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		this.scrollDownMarkList = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		this.scrollDownMarkList.transform.position = new UnityEngine.Vector3(this.parentScrollBGList.transform.position.x, this.parentScrollBGList.transform.position.y, this.background.transform.position.z);
		
		posX = 0;
		posY = -this.scrollBGListHeight * 0.5f + this.scrollDownMarkList.transform.localScale.y / 2;
		this.scrollDownMarkList.transform.Translate(posX, posY, -0.0001f);
		this.scrollDownMarkList.transform.parent = GUI.transform;
		this.scrollDownMarkList.SetActive(false);
		
		//TabスクロールバーMark
		rect = new UnityEngine.Rect[1];
		idxBase = new int[]{ 14 };
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		this.scrollBarTab = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		this.scrollBarTab.transform.position = new UnityEngine.Vector3(this.parentScrollBGTab.transform.position.x, this.parentScrollBGTab.transform.position.y, this.background.transform.position.z);
		
		this.scrollBarTab.transform.Translate(this.scrollBGTabWidth / 2 , this.scrollBGTabHeight / 2 , -0.0001f);
		this.scrollBarTab.transform.parent = GUI.transform;
		this.scrollBarTab.layer = 2;
		this.scrollBarTab.SetActive(false);

		// Start position of the tab scroll bar, used by Update in the same way as
		// scrollBarInitPosList.
		this.scrollBarInitPosTab = this.scrollBarTab.transform.position;

		//Back
		onMouseGUITexture.onDown = OnBtnDown;
		// The handlers are set on the shared delegate just for the Back button's Instantiate call
		// and cleared right after it.
		onMouseGUITexture.onUp = OnBtnUp;
		onMouseGUITexture.onExit = OnBtnExit;
		onMouseGUITexture.onUpAsButton = OnBBS;
		

		rect = new UnityEngine.Rect[2];
		idxBase = new int[]{ 5,6};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
		this.backBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
		// Top-right corner of the screen, then moved in by half the button size on each axis so
		// the whole button is on screen.
		this.backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new UnityEngine.Vector3(1,1,this.background.transform.position.z));
		this.backBtn.transform.Translate(-this.backBtn.transform.localScale.x / 2,-this.backBtn.transform.localScale.y / 2,-0.0001f);
		this.backBtn.transform.parent = GUI.transform;
		
		onMouseGUITexture.onDown = null;
		onMouseGUITexture.onUp = null;
		onMouseGUITexture.onExit = null;
		onMouseGUITexture.onUpAsButton = null;

		//初期動作
		setTab();
		// setTab runs first because it sets the selected category that setList filters by.
		setList();
    }

    /// <summary>
    /// Rebuilds the tab column from m_appFixedPhraseCategory, selects the first category and clears
    /// the phrase selection, then computes the tab window limits, the maximum scroll and the first
    /// arrow and scroll bar state. It needs at least one category, since element 0 is read before
    /// the loop.
    /// </summary>
    public void setTab()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseGUIText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        
        string text = string.Empty;
		UnityEngine.GameObject obj;
		int textSize = 0;

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        //初期化
        CommonFunc.Instance().parenrCancelArray(this.listTab);
        // Runs on both tab lists before new tabs are added, and the parent is then put back at the
        // origin so the rebuilt column starts unscrolled.
        CommonFunc.Instance().parenrCancelArray(this.listTabName);
        
        this.tabParent.transform.position = new UnityEngine.Vector3(0, 0, 0);
        this.tabParent.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);

        //初回メニュー
        gameData.setFixTextKind(gameData.m_appFixedPhraseCategory[0].id);
        // The first category becomes the selected kind, and selectId -1 matches no phrase, so no
        // row is highlighted and no write button shows.
        selectId = -1;
        
        foreach (AppFixedPhraseCategory category in gameData.m_appFixedPhraseCategory)
        {
            // A tab's index in the category list sets its slot, atlas entries 9 and 10 are its two
            // states, and the category id becomes the tab's id that OnTabTap compares with
            // m_fixTextKind.
            tabCreate(gameData.m_appFixedPhraseCategory.IndexOf(category), 9, category.id);

            textSize = 56;
            text = category.name;
            obj = GUI3DTextBase.Instantiate(0, text, new UnityEngine.Vector3(0, 0, 0), UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, textSize, UnityEngine.Color.black, onMouseGUIText, this.baseTextMaterial);
            // The label goes on the tab just added at the same index and is put on layer 2 so
            // raycasts reach the tab under it.
            obj.transform.position = this.listTab[gameData.m_appFixedPhraseCategory.IndexOf(category)].transform.position;
            
            float posX = 0;
            float posY = -0;
            obj.transform.Translate(posX, posY, -0.0001f);
            obj.layer = 2;
            
            obj.transform.parent = this.tabParent.transform;
            
            this.listTabName.Add(obj);
        }
		
		// Limits are the window's top and bottom edges in world y, e.g. a window centred at y 0
		// with height 1400 gives +700 and -700.
		dragLmtTopTab = parentScrollBGTab.transform.position.y + scrollBGTabHeight/2;
		dragLmtBottomTab = parentScrollBGTab.transform.position.y - scrollBGTabHeight/2;
		
		scrollBtmTransTab = 0;
		if (listTab.Count > 0)
		{
			// Maximum scroll is content height minus window height: 10 tabs of height 160 in a
			// 1400 window give 200, while 8 tabs give -120, clamped to 0, so a short column cannot
			// move.
			scrollBtmTransTab = listTab[0].transform.localScale.y * listTab.Count - scrollBGTabHeight;
			if (scrollBtmTransTab < 0)
			{
				scrollBtmTransTab = 0;
			}
		}
		
		// The column starts at the top, so the up arrow is hidden; the down arrow shows only when
		// the last tab's bottom edge, raised by 30% of a tab height, is still below the window's
		// bottom edge.
		scrollUpMarkTab.SetActive(false);
		if (listTab.Count > 0)
		{
			if (dragLmtBottomTab <= listTab[listTab.Count - 1].transform.position.y - listTab[listTab.Count - 1].transform.localScale.y/2 + listTab[listTab.Count - 1].transform.localScale.y*0.3f)
			{
				scrollDownMarkTab.SetActive(false);
			}
			else
			{
				scrollDownMarkTab.SetActive(true);
			}
		}
		else
		{
			scrollDownMarkTab.SetActive(false);
		}
		
		// The scroll bar shows only when the last tab's bottom edge lies below the window, i.e.
		// when the column overflows.
		scrollBarTab.SetActive(false);
		if (listTab.Count > 0)
		{
			if (dragLmtBottomTab > listTab[listTab.Count - 1].transform.position.y - listTab[listTab.Count - 1].transform.localScale.y/2)
			{
				scrollBarTab.SetActive(true);
			}
		}

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
    }

    /// <summary>
    /// Creates one tab image for slot id and category kind from atlas entries imgIdx and imgIdx+1,
    /// with the tab drag and tap handlers. It is aligned to the window's top-right corner and then
    /// moved down id tab heights, e.g. id 2 with tab height 160 lands 320 below the first tab.
    /// </summary>
    public void tabCreate(int id, int imgIdx, int kind)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseGUITexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		float posX;
		float posY;
		UnityEngine.Vector3 vec = new UnityEngine.Vector3(0, 0, 0);

        onMouseGUITexture.onDown = OnTabDown;
        onMouseGUITexture.onDrag = OnTabDrag;
        onMouseGUITexture.onUp = OnTabUp;
        onMouseGUITexture.onUpAsButton = OnTabTap;

        UnityEngine.Rect[] rect = new UnityEngine.Rect[2];
        int[] idxBase = new int[] { imgIdx, imgIdx + 1 };
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
        UnityEngine.GameObject obj = GUI3DTextureBase.Instantiate(kind, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
        obj.transform.position = this.parentScrollBGTab.transform.position;

        // Aligns the tab's top-right corner with the window's top-right corner.
        posX = this.scrollBGTabWidth / 2 - obj.transform.localScale.x / 2;
        posY = this.scrollBGTabHeight / 2 - obj.transform.localScale.y / 2;
        obj.transform.Translate(posX, posY, -0.0001f);
        posX = (float)(0);
        posY = -obj.transform.localScale.y * id;
        obj.transform.Translate(posX, posY, -0.0001f);
        obj.transform.parent = this.tabParent.transform;

        // The selected category shows state 0 and the others state 1, the same rule OnTabTap
        // applies on change.
        if (gameData.m_fixTextKind == kind)
        {
            obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
        }
        else
        {
            obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
        }

        this.listTab.Add(obj);
    }

    /// <summary>
    /// Rebuilds the list for the selected category m_fixTextKind: each matching subcategory gets a
    /// header row, and each of its phrases that passes the scene filter gets a row, a label and a
    /// write button. Rows stack downward from the window top, so listBase order is visual order. It
    /// then computes the list limits, maximum scroll and first arrow and scroll bar state, and
    /// clears the inertia of both panes.
    /// </summary>
    public void setList()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        AppGameData gameData = AppFunc.Instance().getGameData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseGUIText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseGUITexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        UnityEngine.Vector3 vec = new UnityEngine.Vector3(0, 0, 0);
        int textSize = 0;
        float posX;
        float posY;

        // Inertia is cleared so a fling in progress does not carry over into the rebuilt content.
        impactTab = 0;
        impactList = 0;

        string text;
        UnityEngine.GameObject obj;
        UnityEngine.Rect[] rect;
        int[] idxBase;
        

        
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        CommonFunc.Instance().parenrCancelArray(this.listBase);
        CommonFunc.Instance().parenrCancelArray(this.listName);
        CommonFunc.Instance().parenrCancelArray(this.listWriteBtn);

        // The parent returns to the origin so the rebuilt list starts scrolled to the top.
        this.ListParent.transform.position = new UnityEngine.Vector3(0, 0, 0);
        this.ListParent.transform.localPosition = new UnityEngine.Vector3(0,0, 0);
        // New objects start just in front of the list window in z; their final positions come from
        // the rows they follow.
        vec = new UnityEngine.Vector3(0, 0, this.parentScrollBGList.transform.position.z - 0.0001f);
		
		foreach (AppFixedPhraseSubCategory subCategory in gameData.m_appFixedPhraseSubCategory)
		{
			// Only subcategories whose cid equals the selected category are shown; the header row
			// takes the subcategory id as its id.
			if (gameData.m_fixTextKind != subCategory.cid)
            {
                continue;
            }
			
			// Header rows carry down, drag and up handlers so they can start a scroll, but no tap
			// handler.
			onMouseGUITexture.onDown = OnListDown;
			onMouseGUITexture.onDrag = OnListDrag;
			onMouseGUITexture.onUp = OnListUp;
			rect = new UnityEngine.Rect[1];
			idxBase = new int[] { 15 };
			rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
			obj = GUI3DTextureBase.Instantiate(subCategory.id, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
			
			// The first row's top edge meets the window's top edge; each later row goes half its
			// own height plus half the previous row's height below the previous row, so rows
			// touch, e.g. rows of height 100 sit 100 apart.
			if (this.listBase.Count <= 0)
			{
				obj.transform.position = this.parentScrollBGList.transform.position;
				posX = 0;
				posY = (float)(this.scrollBGListHeight / 2 - obj.transform.localScale.y / 2);
				obj.transform.Translate(posX, posY, -0.0001f);
				// Rows are stretched to the window width after placement, keeping their height.
				obj.transform.localScale = new UnityEngine.Vector3(this.scrollBGListWidth, obj.transform.localScale.y, obj.transform.localScale.z);
			}
			else
			{
				obj.transform.position = this.listBase[listBase.Count-1].transform.position;
				posX = 0;
				posY = (float)(-this.listBase[listBase.Count-1].transform.localScale.y / 2 - obj.transform.localScale.y / 2);
				obj.transform.Translate(posX, posY, -0.0001f);
				obj.transform.localScale = new UnityEngine.Vector3(this.scrollBGListWidth, obj.transform.localScale.y, obj.transform.localScale.z);
			}
			
			obj.transform.parent = ListParent.transform;
			this.listBase.Add(obj);
			
			textSize = 56;
			text = subCategory.name;
			obj = GUI3DTextBase.Instantiate(0, text, vec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, textSize, UnityEngine.Color.black, onMouseGUIText, this.baseTextMaterial);
			obj.transform.position = this.listBase[listBase.Count-1].transform.position;
			
			obj.transform.Translate(0, 0, -0.0001f);
			obj.transform.parent = ListParent.transform;
			
			this.listName.Add(obj);
			
			// Phrases are matched to the current header by scid, so each group appears under its
			// header in the order of m_appFixedPhrase.
			foreach (AppFixedPhrase data in gameData.m_appFixedPhrase)
			{
				if (subCategory.id != data.scid)
				{
					continue;
				}

				//絞込み
				if (data.scene != 0)
				{
					// A scene value of 0 always passes; any other value must have bit 2 set, e.g.
					// 6 (binary 110) passes and 5 (binary 101) is skipped.
					int check = 0;
					check = 2 & data.scene;
					
					if (check != 2)
					{
						continue;
					}
				}

				// At this row's Instantiate the delegate carries tap, down, drag and up handlers;
				// the row's id is the phrase id, which OnListTap stores in selectId.
				onMouseGUITexture.onUpAsButton = OnListTap;
				onMouseGUITexture.onDown = OnListDown;
				onMouseGUITexture.onDrag = OnListDrag;
				onMouseGUITexture.onUp = OnListUp;

				rect = new UnityEngine.Rect[2];
				idxBase = new int[] { 16, 17 };
				rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
				obj = GUI3DTextureBase.Instantiate(data.id, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
				obj.transform.position = this.listBase[listBase.Count - 1].transform.position;
				posX = 0;
				posY = (float)(-this.listBase[listBase.Count-1].transform.localScale.y / 2 - obj.transform.localScale.y / 2);
				obj.transform.Translate(posX, posY, -0.0001f);
				obj.transform.parent = ListParent.transform;
				obj.transform.localScale = new UnityEngine.Vector3(this.scrollBGListWidth, obj.transform.localScale.y, obj.transform.localScale.z);
				// State 1 marks the selected phrase and state 0 the rest, matching OnListTap, so a
				// selection stays visible after a rebuild.
				if (selectId == data.id)
				{
					obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				}
				else
				{
					obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				}
				this.listBase.Add(obj);
				
				// These three are cleared before the label is created, while onDrag still holds
				// OnListDrag.
				onMouseGUITexture.onUpAsButton = null;
				onMouseGUITexture.onDown = null;
				onMouseGUITexture.onUp = null;
				
				textSize = 52;
				text = data.text;
				// Phrase text is left-anchored: it is moved to the row's bottom-left corner, then
				// right by 9% of the row width and up by half the row height, e.g. a 670 × 100 row
				// puts it 60.3 in from the left and centred vertically.
				obj = GUI3DTextBase.Instantiate(0, text, vec, UnityEngine.TextAnchor.MiddleLeft, UnityEngine.TextAlignment.Left, textSize, UnityEngine.Color.black, onMouseGUIText, this.baseTextMaterial);
				obj.transform.position = this.listBase[listBase.Count - 1].transform.position;
				obj.transform.Translate(-listBase[listBase.Count - 1].transform.localScale.x / 2, -listBase[listBase.Count - 1].transform.localScale.y / 2, 0);
				posX = listBase[listBase.Count - 1].transform.localScale.x * 0.09f;
				posY = listBase[listBase.Count - 1].transform.localScale.y * 0.5f;
				obj.transform.Translate(posX, posY, -0.0001f);
				
				// Layer 2 lets raycasts reach the row under the label.
				obj.layer = 2;
				obj.transform.parent = ListParent.transform;
				
				this.listName.Add(obj);
				
				// At the write button's Instantiate the delegate carries down, up and tap handlers
				// plus OnListDrag, still left in onDrag from the phrase row.
				onMouseGUITexture.onDown = OnListWriteDown;
				onMouseGUITexture.onUp = OnListWriteUp;
				onMouseGUITexture.onUpAsButton = OnListWriteTap;
				
				rect = new UnityEngine.Rect[2];
				idxBase = new int[] { 12, 13 };
				rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idxBase);
				obj = GUI3DTextureBase.Instantiate(data.id, vec, rect, this.textureImagePaths[idxBase[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseGUITexture);
				obj.transform.position = this.listBase[listBase.Count-1].transform.position;
				// Right-aligns the button inside its row, e.g. a 670-wide row and a 120-wide
				// button shift it 275 from the row centre.
				posX = this.listBase[listBase.Count-1].transform.localScale.x / 2 - obj.transform.localScale.x / 2;
				posY = 0;
				obj.transform.Translate(posX, posY, -0.0001f);
				obj.transform.parent = ListParent.transform;
				// Only the selected phrase's write button is active.
				if (selectId == data.id)
				{
					obj.SetActive(true);
				}
				else
				{
					obj.SetActive(false);
				}
				this.listWriteBtn.Add(obj);
				
				onMouseGUITexture.onUpAsButton = null;
				onMouseGUITexture.onDown = null;
				onMouseGUITexture.onUp = null;
			}
			
			onMouseGUITexture.onUpAsButton = null;
		}

		// List window edges in world y, set the same way as for the tabs.
		dragLmtTopList = parentScrollBGList.transform.position.y + scrollBGListHeight/2;
		dragLmtBottomList = parentScrollBGList.transform.position.y - scrollBGListHeight/2;
		
		scrollBtmTransList = 0;
		if (listBase.Count > 0)
		{
			float topY;
			float bottomY;
			
			// The list mixes header and phrase rows, so content height is measured from the first
			// row's top edge to the last row's bottom edge, e.g. top 700 and bottom -1100 in a
			// 1380 window give 1800 - 1380 = 420 of scroll.
			topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
			bottomY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
			scrollBtmTransList = System.Math.Abs(topY - bottomY) - scrollBGListHeight;
			if (scrollBtmTransList < 0)
			{
				scrollBtmTransList = 0;
			}
		}
		
		// The first arrow state follows the same 30% rule as in setTab.
		scrollUpMarkList.SetActive(false);
		if (listBase.Count > 0)
		{
			if (dragLmtBottomList <= listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2 + listBase[listBase.Count - 1].transform.localScale.y*0.3f)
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

		// The bar shows only when the last row reaches below the window.
		scrollBarList.SetActive(false);
		if (listBase.Count > 0)
		{
			if (dragLmtBottomList > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y/2)
			{
				scrollBarList.SetActive(true);
			}
		}

		// Unused assets are unloaded after the old rows were cleared, and the load mask is turned
		// off once the list is ready.
		UnityEngine.Resources.UnloadUnusedAssets();
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
    }
    
    
    /// <summary>
    /// Stores the posting context; sceneView, ouid and topic are read only in OnBBS, OnListWriteTap
    /// and the result callbacks, so this must be called before the user taps.
    /// </summary>
    public void setInfo(BBSScene sceneView, int ouid = -1, int topic = -1)
    {
        this.sceneView = sceneView;
        this.ouid = ouid;
        this.topic = topic;
    }

    /// <summary>
    /// Pressed state of the Back button; OnBtnUp and OnBtnExit restore state 0 on release or when
    /// the pointer leaves.
    /// </summary>
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Back button tap: stops inertia, tears the view down through setActive(false) and reactivates
    /// the board view or the reply view depending on sceneView.
    /// </summary>
    public void OnBBS(GUI3DTextureBase gui)
    {
        impactTab = 0;
        impactList = 0;
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        gui.ChangeTexture(0);
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        this.setActive(false);

        if (this.sceneView == BBSScene.BBS)
        {
            this.parentBase.bbsMain.gameObject.SetActive(true);
        }
        else
        {
            this.parentBase.bbsReply.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Starts a possible tap or drag on the tabs: records the press y as both the previous and the
	/// initial pointer y, clears the drag flag and stops the inertia of both panes, so a new press
	/// halts any fling.
	/// </summary>
	public void OnTabDown(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		//前回値格納
		pastYTab = UnityEngine.Input.mousePosition.y;
		isDragedTab = false;
		
		//スクロールバータッチ初期位置取得
		initTouchPosTab = UnityEngine.Input.mousePosition.y;
		isInitTapTab = true;
		
		impactTab = 0;
		impactList = 0;
		isImpactTab = false;
	}
	
	/// <summary>
	/// The same start-of-press bookkeeping for the list.
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		pastYList = UnityEngine.Input.mousePosition.y;
		isDragedList = false;
		
		initTouchPosList = UnityEngine.Input.mousePosition.y;
		isInitTapList = true;
		
		impactList = 0;
		impactTab = 0;
		isImpactList = false;
	}
	
	/// <summary>
	/// A press on a write button also shows its pressed image and starts the list drag bookkeeping,
	/// since the button can drag the list too.
	/// </summary>
	public void OnListWriteDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		pastYList = UnityEngine.Input.mousePosition.y;
		isDragedList = false;
		
		initTouchPosList = UnityEngine.Input.mousePosition.y;
		isInitTapList = true;
		
		impactList = 0;
		impactTab = 0;
		isImpactList = false;
	}
	
	/// <summary>
	/// Switches category on a tap that did not become a drag. The tap is ignored when the pointer y
	/// lies outside the tab window, when it moved more than a tenth of the screen height since the
	/// press (192 pixels on a 1920 screen), or when the tab is already selected.
	/// </summary>
	public void OnTabTap(GUI3DTextureBase gui)
	{
		if (!isDragedTab)
		{
			AppGameData gameData = AppFunc.Instance ().getGameData();
			// The pointer y is shifted down by half the screen height before comparing it with the
			// window's world y extent, e.g. on a 1920 screen y 1500 becomes 540.
			if (parentScrollBGTab.transform.position.y - scrollBGTabHeight / 2 > UnityEngine.Input.mousePosition.y - gameData.m_screen_height/2 ||
				parentScrollBGTab.transform.position.y + scrollBGTabHeight / 2 < UnityEngine.Input.mousePosition.y - gameData.m_screen_height/2)
			{
				return;
			}
			
			if (System.Math.Abs(initTouchPosTab - UnityEngine.Input.mousePosition.y) > gameData.m_screen_height / 10)
			{
				return;
			}
			
			if (gui.id == gameData.m_fixTextKind)
			{
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			AppUserData userData = AppFunc.Instance().getUserData();
			impactTab = 0;
			impactList = 0;
			// Stores the new kind, restyles every tab by comparing its id, and rebuilds the list;
			// selectId is not reset here, so a selection shows highlighted again if its phrase
			// reappears.
			gameData.setFixTextKind(gui.id);
			for (int i = 0; i < listTab.Count; i++)
			{
				if (gameData.m_fixTextKind == listTab[i].GetComponent<GUI3DTextureBase>().id)
				{
					listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				}
				else
				{
					listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				}
			}
			setList();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Selects a phrase on a tap, under the same window and distance checks as OnTabTap. It copies
	/// the text of the first phrase with the tapped id into tempText, highlights listBase rows
	/// whose id equals selectId and shows only the matching write buttons.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui)
	{
		if (!isDragedList)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			if (parentScrollBGList.transform.position.y - scrollBGListHeight / 2 > UnityEngine.Input.mousePosition.y - gameData.m_screen_height/2 ||
				parentScrollBGList.transform.position.y + scrollBGListHeight / 2 < UnityEngine.Input.mousePosition.y - gameData.m_screen_height/2)
			{
				return;
			}
			
			if (System.Math.Abs(initTouchPosList - UnityEngine.Input.mousePosition.y) > gameData.m_screen_height / 10)
			{
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			AppUserData userData = AppFunc.Instance().getUserData();
			impactTab = 0;
			impactList = 0;
			this.selectId = gui.id;
			this.tempText = string.Empty;
			// If no phrase has this id, tempText stays empty and OnListWriteTap will not post.
			foreach (AppFixedPhrase data in gameData.m_appFixedPhrase)
			{
				if (data.id != gui.id)
				{
					continue;
				}
				this.tempText = data.text;
				break;
			}
			
			for (int i = 0; i < this.listBase.Count; i++)
			{
				if (this.listBase[i].GetComponent<GUI3DTextureBase>().id == selectId)
				{
					this.listBase[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				}
				else
				{
					this.listBase[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				}
			}
			
			for (int i = 0; i < this.listWriteBtn.Count; i++)
			{
				if (this.listWriteBtn[i].GetComponent<GUI3DTextureBase>().id == selectId)
				{
					this.listWriteBtn[i].SetActive(true);
				}
				else
				{
					this.listWriteBtn[i].SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Posts the chosen phrase after the same tap checks. The text is looked up again by the
	/// button's id, which is the phrase id; found text is sent as a new topic or a reply depending
	/// on sceneView, and empty text plays an error sound and shows the error window.
	/// </summary>
	public void OnListWriteTap(GUI3DTextureBase gui)
	{
		if (!isDragedList)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			if (parentScrollBGList.transform.position.y - scrollBGListHeight / 2 > UnityEngine.Input.mousePosition.y - gameData.m_screen_height/2 ||
				parentScrollBGList.transform.position.y + scrollBGListHeight / 2 < UnityEngine.Input.mousePosition.y - gameData.m_screen_height/2)
			{
				return;
			}
			
			if (System.Math.Abs(initTouchPosList - UnityEngine.Input.mousePosition.y) > gameData.m_screen_height / 10)
			{
				return;
			}
			
			gui.ChangeTexture(0);
			AppUserData userData = AppFunc.Instance().getUserData();
			impactTab = 0;
			impactList = 0;
			
			tempText = string.Empty;
			foreach (AppFixedPhrase data in gameData.m_appFixedPhrase)
			{
				if (data.id != gui.id)
				{
					continue;
				}
				tempText = data.text;
				break;
			}
			
			if (tempText != string.Empty)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("ok");
				System.Collections.Hashtable param = new System.Collections.Hashtable();
				
				if (sceneView == BBSScene.BBS)
				{
					// For a topic, an ouid equal to the user's own id or 0 is replaced by the
					// user's id, e.g. ouid 0 with user 123 posts to 123; any other value posts to
					// that owner's board.
					if (userData.m_user.id == ouid
						|| ouid == 0)
					{
						ouid = userData.m_user.id;
					}
					param.Add ("ouid",ouid.ToString());
					param.Add ("text",tempText);
					CommonFunc.Instance().debugLog(ouid);
					CommonFunc.Instance().debugLog(tempText);
					// The response arrives in getRequestBBWrite; the reply request below is
					// answered in getRequestReplyWrite.
					SingletonMonoBehaviour<ApiRequest>.Instance.Request ("board.post_topic", param, getRequestBBWrite, false);
				}
				else
				{
					param.Add ("topic",topic.ToString());
					param.Add ("text",tempText);
					SingletonMonoBehaviour<ApiRequest>.Instance.Request ("board.post_reply", param, getRequestReplyWrite, false);
				}
			}
			else
			{
				SingletonAudio<SoundPlayer>.instance.playSE("error");
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				string text = string.Empty;
				text = "何も入力されていません";

				AppManager.GetAppManager().errorWnd.ChangeExplain(text);
				// Tapping the error window's button only closes it; the picker stays open for
				// another choice.
				btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
					
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					
				};
				AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
				AppManager.GetAppManager().errorWnd.Rise(10);
			}
		}
	}
	
	/// <summary>
	/// Release starts the inertia phase; Update keeps scrolling by the last drag step stored in
	/// impactTab.
	/// </summary>
	public void OnTabUp(GUI3DTextureBase gui)
	{
		isImpactTab = true;
	}
	
	public void OnListUp(GUI3DTextureBase gui)
	{
		isImpactList = true;
	}
	
	/// <summary>
	/// Restores the write button's image and starts list inertia.
	/// </summary>
	public void OnListWriteUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		isImpactList = true;
	}
	
	/// <summary>
	/// Moves the tab column by the pointer's y change since the last event, clamped so the
	/// content's top edge never drops below the window top and its bottom edge never rises above
	/// the window bottom. It also updates the drag flag, the fling step and the arrows, and stores
	/// the current y for the next event.
	/// </summary>
	public void OnTabDrag(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		nowYTab = UnityEngine.Input.mousePosition.y;
		
		float topY;
		// Current world edges of the content: top of the first tab and bottom of the last, or the
		// window edges when there are no tabs.
		if (listTab.Count > 0)
		{
			topY = listTab[0].transform.position.y + listTab[0].transform.localScale.y/2;
		}
		else
		{
			topY = dragLmtTopTab;
		}
		
		float bottomY;
		if (listTab.Count > 0)
		{
			bottomY =  listTab[listTab.Count - 1].transform.position.y - listTab[listTab.Count-1].transform.localScale.y/2;
		}
		else
		{
			bottomY =  dragLmtBottomTab;
		}
		
		// If the step would pull the top edge below the window top, the column snaps to 0 (start);
		// otherwise, if it would lift the bottom edge above the window bottom, it snaps to
		// scrollBtmTransTab (end). With content shorter than the window that value is 0, so either
		// snap leaves the column at the start.
		if (dragLmtTopTab > topY + (nowYTab - pastYTab) ||
		    dragLmtBottomTab < bottomY + (nowYTab - pastYTab))
		{
			if (dragLmtTopTab > topY + (nowYTab - pastYTab))
			{
				moveYTab = 0;
			}
			else
			{
				moveYTab = scrollBtmTransTab;
			}
		}
		else
		{
			moveYTab = tabParent.transform.localPosition.y + (nowYTab - pastYTab);
			isDragedTab = true;
		}
		tabParent.transform.localPosition = new UnityEngine.Vector3(tabParent.transform.localPosition.x, moveYTab, tabParent.transform.localPosition.z);
		
		// An event counts as a drag only if the pointer moved, and while isInitTapTab holds only
		// once it is 10 or more pixels from the press, e.g. a press at 500 moved to 506 is still a
		// tap, while 512 becomes a drag and clears isInitTapTab for the rest of the press.
		isDragedTab = pastYTab != nowYTab;
		if (isInitTapTab)
		{
			float touch;
			if (initTouchPosTab > nowYTab)
			{
				touch = initTouchPosTab - nowYTab;
			}
			else
			{
				touch = nowYTab - initTouchPosTab;
			}
			
			if (touch < 10)
			{
				isDragedTab = false;
			}
			else
			{
				isInitTapTab = false;
			}
		}
		
		// The last step is kept as the fling speed for Update after release, e.g. moving from 480
		// to 500 in one event gives 20.
		impactTab = nowYTab - pastYTab;
		
		// Arrows use edges pulled 30% of a tab height inward. When either edge overflows, the up
		// arrow hides if the step would bring the top inside the window, and the down arrow hides
		// if the bottom stays at or above the window bottom.
		if (listTab.Count > 0)
		{
			topY = listTab[0].transform.position.y + listTab[0].transform.localScale.y/2 - listTab[0].transform.localScale.y*0.3f;
		}
		else
		{
			topY = dragLmtTopTab;
		}
		if (listTab.Count > 0)
		{
			bottomY =  listTab[listTab.Count - 1].transform.position.y - listTab[listTab.Count-1].transform.localScale.y/2 + listTab[listTab.Count - 1].transform.localScale.y*0.3f;
		}
		else
		{
			bottomY = dragLmtBottomTab;
		}
		
		if (listTab.Count > 0)
		{
			if (dragLmtTopTab < topY || dragLmtBottomTab > bottomY)
			{
				//Up矢印の表示処理
				if (dragLmtTopTab > topY + (nowYTab - pastYTab))
				{
					scrollUpMarkTab.SetActive(false);
				}
				else
				{
					scrollUpMarkTab.SetActive(true);
				}
				
				//Down矢印の表示処理
				if (dragLmtBottomTab <= bottomY + (nowYTab - pastYTab))
				{
					scrollDownMarkTab.SetActive(false);
				}
				else
				{
					scrollDownMarkTab.SetActive(true);
				}
			}
		}
		pastYTab = nowYTab;
	}

	/// <summary>
	/// List version of OnTabDrag on ListParent and listBase. Here bottomY holds the first row's top
	/// edge and topY the last row's bottom edge; the clamp, drag, fling and arrow rules are
	/// otherwise the same, with scrollBtmTransList as the end position.
	/// </summary>
	public void OnListDrag(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		nowYList = UnityEngine.Input.mousePosition.y;
		
		float moveY;
		float topY;
		float bottomY;
		if (listBase.Count > 0)
		{
			bottomY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
		}
		else
		{
			bottomY = dragLmtBottomList;
		}
		
		if (listBase.Count > 0)
		{
			topY =  listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
		}
		else
		{
			topY =  dragLmtBottomList;
		}
		
		
		// Snaps to 0 when the first row's top would drop below the window top, otherwise to
		// scrollBtmTransList when the last row's bottom would rise above the window bottom.
		if (dragLmtTopList > bottomY + (nowYList - pastYList) ||
		    dragLmtBottomList < topY + (nowYList - pastYList))
		{
			if (dragLmtTopList > bottomY + (nowYList - pastYList))
			{
				moveY = 0;
			}
			else
			{
				moveY = scrollBtmTransList;
			}
		}
		else
		{
			moveY = ListParent.transform.localPosition.y + (nowYList - pastYList);
			isDragedList = true;
		}
		ListParent.transform.localPosition = new UnityEngine.Vector3(ListParent.transform.localPosition.x, moveY, ListParent.transform.localPosition.z);
		
		isDragedList = pastYList != nowYList;
		if (isInitTapList)
		{
			float touch;
			if (initTouchPosList > nowYList)
			{
				touch = initTouchPosList - nowYList;
			}
			else
			{
				touch = nowYList - initTouchPosList;
			}
			
			if (touch < 10)
			{
				isDragedList = false;
			}
			else
			{
				isInitTapList = false;
			}
		}
		
		// Kept as the list fling speed for Update after release.
		impactList = nowYList - pastYList;
		
		if (listBase.Count > 0)
		{
			bottomY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2 - listBase[0].transform.localScale.y*0.3f;
		}
		else
		{
			bottomY = dragLmtTopList;
		}
		if (listBase.Count > 0)
		{
			topY =  listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2 + listBase[listBase.Count - 1].transform.localScale.y*0.3f;
		}
		else
		{
			topY = dragLmtBottomList;
		}
		
		if (listBase.Count > 0)
		{
			if (dragLmtTopList < bottomY || dragLmtBottomList > topY)
			{
				//Up矢印の表示処理
				if (dragLmtTopList > bottomY + (nowYList - pastYList))
				{
					scrollUpMarkList.SetActive(false);
				}
				else
				{
					scrollUpMarkList.SetActive(true);
				}
				
				//Down矢印の表示処理
				if (dragLmtBottomList <= topY + (nowYList - pastYList))
				{
					scrollDownMarkList.SetActive(false);
				}
				else
				{
					scrollDownMarkList.SetActive(true);
				}
			}
		}
		pastYList = nowYList;
	}

	/// <summary>
	/// Single state; Update runs its per-frame work only in it.
	/// </summary>
	public enum Scene
	{
		Update
	}

	/// <summary>
	/// Each frame, while a pane's impact flag is set, scrolls it by its impact value with the drag
	/// handlers' clamp and arrow rules, then moves the value one m_ScaleGUI step toward 0 and stops
	/// once it reaches or crosses 0, e.g. impact 5 with scale 1 moves 5, 4, 3, 2, 1 and stops. Both
	/// scroll bars are then placed.
	/// </summary>
	private void Update()
	{
		switch (scene)
		{
		case Scene.Update:
			AppGameData gameData;
			float topY;
			float bottomY;
			if (isImpactTab)
			{
				gameData = AppFunc.Instance().getGameData();
				if (listTab.Count > 0)
				{
					topY = listTab[0].transform.position.y + listTab[0].transform.localScale.y/2;
				}
				else
				{
					topY = dragLmtTopTab;
				}
				
				if (listTab.Count > 0)
				{
					bottomY =  listTab[listTab.Count - 1].transform.position.y - listTab[listTab.Count-1].transform.localScale.y/2;
				}
				else
				{
					bottomY =  dragLmtBottomTab;
				}
				
				// Same snap rule as OnTabDrag with impactTab as the step, so a fling that hits
				// either end stays pinned at 0 or scrollBtmTransTab.
				if (dragLmtTopTab > topY + impactTab ||
				    dragLmtBottomTab < bottomY + impactTab)
				{
					if (dragLmtTopTab > topY + impactTab)
					{
						moveYTab = 0;
					}
					else
					{
						moveYTab = scrollBtmTransTab;
					}
				}
				else
				{
					moveYTab = tabParent.transform.localPosition.y + impactTab;
					isDragedTab = true;
				}
				tabParent.transform.localPosition = new UnityEngine.Vector3(tabParent.transform.localPosition.x, moveYTab, tabParent.transform.localPosition.z);
				
				if (listTab.Count > 0)
				{
					topY = listTab[0].transform.position.y + listTab[0].transform.localScale.y/2 - listTab[0].transform.localScale.y*0.3f;
				}
				else
				{
					topY = dragLmtTopTab;
				}
				if (listTab.Count > 0)
				{
					bottomY =  listTab[listTab.Count - 1].transform.position.y - listTab[listTab.Count-1].transform.localScale.y/2 + listTab[listTab.Count - 1].transform.localScale.y*0.3f;
				}
				else
				{
					bottomY = dragLmtBottomTab;
				}
				
				if (dragLmtTopTab < topY || dragLmtBottomTab > bottomY )
				{
					//Up矢印の表示処理
					if (dragLmtTopTab > topY + impactTab)
					{
						scrollUpMarkTab.SetActive(false);
					}
					else
					{
						scrollUpMarkTab.SetActive(true);
					}
					
					//Down矢印の表示処理
					if (dragLmtBottomTab < bottomY + impactTab)
					{
						scrollDownMarkTab.SetActive(false);
					}
					else
					{
						scrollDownMarkTab.SetActive(true);
					}
				}
				
				isDragedTab = pastYTab != nowYTab;
				
				// A release without dragging leaves impact 0: the else branch adds one step and
				// ends the inertia after a frame that moved by 0.
				if (impactTab > 0)
				{
					impactTab -= 1 * gameData.m_ScaleGUI;
					if (impactTab <= 0)
					{
						isImpactTab = false;
					}
				}
				else
				{
					impactTab += 1 * gameData.m_ScaleGUI;
					if (impactTab >= 0)
					{
						isImpactTab = false;
					}
				}
			}
			// The list fling follows the same steps on ListParent with impactList.
			if (isImpactList)
			{
				gameData = AppFunc.Instance().getGameData();
				if (listBase.Count > 0)
				{
					topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
				}
				else
				{
					topY = dragLmtTopList;
				}
				
				if (listBase.Count > 0)
				{
					bottomY =  listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
				}
				else
				{
					bottomY =  dragLmtBottomList;
				}
				
				if (dragLmtTopList > topY + impactList ||
				    dragLmtBottomList < bottomY + impactList)
				{
					if (dragLmtTopList > topY + impactList)
					{
						moveYList = 0;
					}
					else
					{
						moveYList = scrollBtmTransList;
					}
				}
				else
				{
					moveYList = ListParent.transform.localPosition.y + impactList;
					isDragedList = true;
				}
				ListParent.transform.localPosition = new UnityEngine.Vector3(ListParent.transform.localPosition.x, moveYList, ListParent.transform.localPosition.z);
				
				if (listBase.Count > 0)
				{
					topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2 - listBase[0].transform.localScale.y*0.3f;
				}
				else
				{
					topY = dragLmtTopList;
				}
				if (listBase.Count > 0)
				{
					bottomY =  listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2 + listBase[listBase.Count - 1].transform.localScale.y*0.3f;
				}
				else
				{
					bottomY = dragLmtBottomList;
				}
				
				if (dragLmtTopList < topY || dragLmtBottomList > bottomY )
				{
					//Up矢印の表示処理
					if (dragLmtTopList > topY + impactList)
					{
						scrollUpMarkList.SetActive(false);
					}
					else
					{
						scrollUpMarkList.SetActive(true);
					}
					
					//Down矢印の表示処理
					if (dragLmtBottomList < bottomY + impactList)
					{
						scrollDownMarkList.SetActive(false);
					}
					else
					{
						scrollDownMarkList.SetActive(true);
					}
				}
				
				isDragedList = pastYList != nowYList;
				if (impactList > 0)
				{
					impactList -= 1 * gameData.m_ScaleGUI;
					if (impactList <= 0)
					{
						isImpactList = false;
					}
				}
				else
				{
					impactList += 1 * gameData.m_ScaleGUI;
					if (impactList >= 0)
					{
						isImpactList = false;
					}
				}
			}
			
			//ListのスクロールBar処理
			float maxScroll = 0;
			// List bar offset = window height × ListParent world y / (content height - window
			// height), e.g. window 1380 and content 2100 give 720; at y 360 the bar moves down
			// 690, half the window, and at 720 it reaches the bottom edge. Content that fits gives
			// no offset.
			if (listBase.Count > 0)
			{
				if (listBase.Count > 0)
				{
					topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
					bottomY = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
					float maxScreenY = System.Math.Abs(topY - bottomY) - scrollBGListHeight;
					
					if (maxScreenY > 0)
					{
						float Y = ListParent.transform.position.y;
						maxScroll = scrollBGListHeight * Y / maxScreenY;
					}
					
					scrollBarList.transform.position = new UnityEngine.Vector3(scrollBarList.transform.position.x,scrollBarInitPosList.y - maxScroll, scrollBarList.transform.position.z);
				}
			}
			
			
			//TabのスクロールBar処理
			maxScroll = 0;
			if (listTab.Count > 0)
			{
				// The tab bar uses the same ratio, with content height taken as tab height times
				// tab count.
				float topScreenY = listTab[0].transform.localScale.y * listTab.Count - scrollBGTabHeight;
				
				if (topScreenY > 0)
				{
					float angle = tabParent.transform.position.y;
					maxScroll = scrollBGTabHeight * angle / topScreenY;
				}
				scrollBarTab.transform.position = new UnityEngine.Vector3(scrollBarTab.transform.position.x,scrollBarInitPosTab.y - maxScroll, scrollBarTab.transform.position.z);
			}
			
			break;
		}
	}

	/// <summary>
	/// Handles the topic post response. When serverRequestState rejects the result it returns
	/// before anything else. Code 0 is success; codes 3, 4, 5 and any other code show an error
	/// window whose button closes the picker and reopens the board view, for code 3 only when
	/// sceneView is BBS.
	/// </summary>
	public void getRequestBBWrite(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBBWrite");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
			return;
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){

			// On success the picker is closed first, then rewards are read: kexp and friendship
			// stay 0 when missing or null, and the level-up info is cleared and refilled only when
			// klevelup is present.
			var json = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			this.setActive(false);
			
			AppGameData appGameData = AppFunc.Instance().getGameData();
			AppUserData appUserData = AppFunc.Instance().getUserData();
			appGameData.m_kExp = 0;
			//アプリエックス取得
			if (json.Contains ("kexp") && json["kexp"] != null)
			{
				appGameData.m_kExp = int.Parse(json ["kexp"].ToString());
			}
			appGameData.m_friendshipUpNum = 0;
			//好感度取得
			if (json.Contains ("friendship") && json["friendship"] != null)
			{
				appGameData.m_friendshipUpNum = int.Parse(json ["friendship"].ToString());
			}
			//ksレベルアップ情報取得
			appGameData.m_klevelInfo.clear();
			if (json.Contains ("klevelup") && json["klevelup"] != null)
			{
				System.Collections.IDictionary arrDic = (System.Collections.IDictionary)json ["klevelup"];
				appGameData.setKLevelUpInfo(ref appGameData.m_klevelInfo, arrDic);
			}
			
			int num = 100;
			num = appGameData.getEventInfoParam0(EventKind.FSBBSWrite, num);
			string text = string.Empty;
			
			// Builds the reward message, e.g. kexp 5 and friendship 2 give the points label with
			// 5, the separator, the second label with 2 and the UP suffix, while both 0 leave it
			// empty.
			if (appGameData.m_kExp > 0)
			{
				text += "婚活ポイント " + appGameData.m_kExp.ToString();
			}
			if (appGameData.m_kExp > 0 &&
			    appGameData.m_friendshipUpNum > 0)
			{
				text += "、";
			}
			
			if (appGameData.m_friendshipUpNum > 0)
			{
				text += "好感度 " + appGameData.m_friendshipUpNum.ToString();
			}
			if (appGameData.m_kExp > 0 ||
			    appGameData.m_friendshipUpNum > 0)
			{
				text += "UP！";
			}
			
			//ksレベルアップ通知表示
			if (appGameData.m_klevelInfo.klevel > 0)
			{
				// A level-up takes precedence: the popup is shown with an empty tap handler and
				// klevel is reset to 0; the reward message shows only when there is no level-up.
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateMouseObject = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				delegateMouseObject.onUpAsButton = null;
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc(delegateMouseObject);
				appGameData.m_klevelInfo.klevel = 0;
			}
			else if (text != string.Empty)
			{
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(text);
				AppManager.GetAppManager().miniMesWnd.changeColor(UnityEngine.Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10);
			}
			
			// Reactivates the board view with its draft comment cleared and its scene set to
			// rebuild the list.
			this.parentBase.bbsMain.gameObject.SetActive(true);
			this.parentBase.bbsMain.tempComment = string.Empty;
			this.parentBase.bbsMain.scene = BBSMain.Scene.SetList;
		}
		//投稿先のユーザと友達でない
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3){
			// Each failure path calls setServerRequest(false) before showing the error window; the
			// window's button closes the picker.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "投稿先のユーザと友達ではないため、投稿できません";

			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				if (this.sceneView == BBSScene.BBS)
				{
					this.parentBase.bbsMain.gameObject.SetActive(true);
					this.parentBase.bbsMain.tempComment = string.Empty;
					this.parentBase.bbsMain.scene = BBSMain.Scene.SetList;
				}
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		//ブラックリスト中
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "ブラックリストに登録されているため、投稿できません";

			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsMain.gameObject.SetActive(true);
				this.parentBase.bbsMain.tempComment = string.Empty;
				this.parentBase.bbsMain.scene = BBSMain.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		//エラー系
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 5){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			var json = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			// text_error 1 to 3 pick one of three messages and any other value leaves the message
			// empty; the key's value is parsed directly, so it must be present.
			switch(int.Parse(json ["text_error"].ToString()))
			{
			case 1:
				text = "コメントが入力されていません";
				break;
			case 2:
				text = "入力文字数がオーバーしています";
				break;
			case 3:
				text = "NGワードが含まれています";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsMain.gameObject.SetActive(true);
				this.parentBase.bbsMain.tempComment = string.Empty;
				this.parentBase.bbsMain.scene = BBSMain.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "書き込みエラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsMain.gameObject.SetActive(true);
				this.parentBase.bbsMain.tempComment = string.Empty;
				this.parentBase.bbsMain.scene = BBSMain.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}

	/// <summary>
	/// Reply counterpart of getRequestBBWrite, returning to the reply view. Success handling
	/// matches except the picker is closed after reading the rewards. Codes 1 to 6 each show a
	/// fixed message, code 7 maps text_error like code 5 in the topic handler, and any other code
	/// shows a generic write error; every error button closes the picker and reopens the reply
	/// view.
	/// </summary>
	public void getRequestReplyWrite(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("getRequestReplyWrite");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
			return;
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){

			var json = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			AppGameData appGameData = AppFunc.Instance().getGameData();
			AppUserData appUserData = AppFunc.Instance().getUserData();
			appGameData.m_kExp = 0;
			//アプリエックス取得
			if (json.Contains ("kexp") && json["kexp"] != null)
			{
				appGameData.m_kExp = int.Parse(json ["kexp"].ToString());
			}
			//ksレベルアップ情報取得
			appGameData.m_klevelInfo.clear();
			if (json.Contains ("klevelup") && json["klevelup"] != null)
			{
				System.Collections.IDictionary arrDic = (System.Collections.IDictionary)json ["klevelup"];
				appGameData.setKLevelUpInfo(ref appGameData.m_klevelInfo, arrDic);
			}
			appGameData.m_friendshipUpNum = 0;
			//好感度取得
			if (json.Contains ("friendship") && json["friendship"] != null)
			{
				appGameData.m_friendshipUpNum = int.Parse(json ["friendship"].ToString());
			}
			int num = 100;
			num = appGameData.getEventInfoParam0(EventKind.FSBBSWrite, num);
			this.setActive(false);
			string text = string.Empty;
			
			if (appGameData.m_kExp > 0)
			{
				text += "婚活ポイント " + appGameData.m_kExp.ToString();
			}
			if (appGameData.m_kExp > 0 &&
			    appGameData.m_friendshipUpNum > 0)
			{
				text += "、";
			}
			
			if (appGameData.m_friendshipUpNum > 0)
			{
				text += "好感度 " + appGameData.m_friendshipUpNum.ToString();
			}
			if (appGameData.m_kExp > 0 ||
			    appGameData.m_friendshipUpNum > 0)
			{
				text += "UP！";
			}
			
			//ksレベルアップ通知表示
			if (appGameData.m_klevelInfo.klevel > 0)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateMouseObject = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				delegateMouseObject.onUpAsButton = null;
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc(delegateMouseObject);
				appGameData.m_klevelInfo.klevel = 0;
			}
			else if (text != string.Empty)
			{
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(text);
				AppManager.GetAppManager().miniMesWnd.changeColor(UnityEngine.Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10);
			}
			
			// Reactivates the reply view with its draft comment cleared and its scene set to
			// rebuild the list.
			this.parentBase.bbsReply.gameObject.SetActive(true);
			this.parentBase.bbsReply.tempComment = string.Empty;
			this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;
		}
		//書き込み先が存在しない
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1){
			// Each error code below follows one pattern: clear the request state, set the message,
			// and on the button close the picker and reopen the reply view.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "投稿元が存在しないため書き込みできません";

			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsReply.gameObject.SetActive(true);
				this.parentBase.bbsReply.tempComment = string.Empty;
				this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;

			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		//すでに削除されている
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 2){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "投稿元がすでに削除されています";

			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsReply.gameObject.SetActive(true);
				this.parentBase.bbsReply.tempComment = string.Empty;
				this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		//掲示板先のユーザと友達でない
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "掲示板のユーザと友達でないため、投稿できません";

			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsReply.gameObject.SetActive(true);
				this.parentBase.bbsReply.tempComment = string.Empty;
				this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		//ブラックリスト中（返信作成側）
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "ブラックリストに登録されているため、投稿できません";

			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsReply.gameObject.SetActive(true);
				this.parentBase.bbsReply.tempComment = string.Empty;
				this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		//投稿元のユーザと友達でない
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 5){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "投稿元のユーザと友達でないため、投稿できません";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsReply.gameObject.SetActive(true);
				this.parentBase.bbsReply.tempComment = string.Empty;
				this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		//ブラックリスト中（返信クリエイター側）
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 6){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "ブラックリストに登録されているため、投稿できません";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsReply.gameObject.SetActive(true);
				this.parentBase.bbsReply.tempComment = string.Empty;
				this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		//エラー系
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 7){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			var json = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			// Same text_error mapping as in the topic handler; values other than 1 to 3 leave the
			// message empty.
			switch(int.Parse(json ["text_error"].ToString()))
			{
			case 1:
				text = "コメントが入力されていません";
				break;
			case 2:
				text = "入力文字数がオーバーしています";
				break;
			case 3:
				text = "NGワードが含まれています";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsReply.gameObject.SetActive(true);
				this.parentBase.bbsReply.tempComment = string.Empty;
				this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "書き込みエラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			btnDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.setActive(false);
				this.parentBase.bbsReply.gameObject.SetActive(true);
				this.parentBase.bbsReply.tempComment = string.Empty;
				this.parentBase.bbsReply.scene = BBSReply.Scene.SetList;
				
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
}
