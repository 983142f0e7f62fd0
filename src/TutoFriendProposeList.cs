/*
 * Builds and runs a tutorial version of a two-tab proposal list screen made of Unity 3D GUI
 * widgets. One tab lists received proposals and the other sent ones, each as a two-column grid of
 * rows inside a scrolling window. Instantiate creates the component and runs Init. setActive(true)
 * then builds the whole widget tree through InitView and btnCurtain, and setActive(false) destroys
 * it, so setList and the tutorial steps may only run between those two calls. setList turns
 * userList into rows whose widgets sit in parallel lists indexed by row number. The drag handlers
 * and Update scroll those rows by moving listParent, and Update also steps a small Scene state
 * machine. The setTutoPropose methods inject tutorial data, place an arrow cursor and replace
 * button handlers so that taps advance the parent tutorial instead of acting normally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutoFriendProposeList : MonoBehaviour
{
    /// <summary>
    /// Tutorial owner of this screen. It supplies the GUI root in Instantiate, the shortMenu
    /// toggled in setActive, the vec offsets used to lay out row widgets, GetRequestTime, and the
    /// tutorialPropose and tutoFriendListPopup objects driven by the tutorial steps. Init sets it,
    /// and it must be set before setActive is called.
    /// </summary>
    TutorialBase _parentBase;
    public TutorialBase parentBase
    {
        get { return _parentBase; }
        private set { _parentBase = value; }
    }

    /// <summary>
    /// Root created by InitView. The widgets that InitView, btnCurtain and setList create are
    /// parented under it, the rows through listParent, so destroying it in setActive(false) removes
    /// the screen in one step.
    /// </summary>
    GameObject _GUI;
    public GameObject GUI
    {
        get { return _GUI; }
        private set { _GUI = value; }
    }

    /// <summary>
    /// Container for all row widgets. Scrolling moves its local y (moveY) rather than the rows, and
    /// setList resets it to the origin before building rows.
    /// </summary>
    GameObject _listParent;
    public GameObject listParent
    {
        get { return _listParent; }
        private set { _listParent = value; }
    }

    GameObject _background;
    public GameObject background
    {
        get { return _background; }
        private set { _background = value; }
    }

    GameObject _backBtn;
    public GameObject backBtn
    {
        get { return _backBtn; }
        private set { _backBtn = value; }
    }

    GameObject _requestBtn;
    public GameObject requestBtn
    {
        get { return _requestBtn; }
        private set { _requestBtn = value; }
    }
    
    GameObject _applyBtn;
    public GameObject applyBtn
    {
        get { return _applyBtn; }
        private set { _applyBtn = value; }
    }

    /// <summary>
    /// Curtain overlays built in btnCurtain over the back, request and apply buttons.
    /// setTutoPropose110 hides only the back one, which uncovers that button for the tutorial tap.
    /// </summary>
    GameObject _backBtnCur;
    public GameObject backBtnCur
    {
        get { return _backBtnCur; }
        private set { _backBtnCur = value; }
    }
    
    GameObject _requestBtnCur;
    public GameObject requestBtnCur
    {
        get { return _requestBtnCur; }
        private set { _requestBtnCur = value; }
    }
    
    GameObject _applyBtnCur;
    public GameObject applyBtnCur
    {
        get { return _applyBtnCur; }
        private set { _applyBtnCur = value; }
    }

    GameObject _listBelt;
    public GameObject listBelt
    {
        get { return _listBelt; }
        private set { _listBelt = value; }
    }

    GameObject _listTitle;
    public GameObject listTitle
    {
        get { return _listTitle; }
        private set { _listTitle = value; }
    }

    GameObject _leftBtn;
    public GameObject leftBtn
    {
        get { return _leftBtn; }
        private set { _leftBtn = value; }
    }

    GameObject _rightBtn;
    public GameObject rightBtn
    {
        get { return _rightBtn; }
        private set { _rightBtn = value; }
    }

    /// <summary>
    /// One cell background per user, in userList order. Each cell's GUI3DTextureBase id is its
    /// index, and the tap handler uses that id to look up userList. The first and last cells give
    /// the list's top and bottom edges for scrolling.
    /// </summary>
    List<GameObject> _listBase;
    public List<GameObject> listBase
    {
        get { return _listBase; }
        private set { _listBase = value; }
    }

    GameObject _scrollBarList;
    public GameObject scrollBarList
    {
        get { return _scrollBarList; }
        private set { _scrollBarList = value; }
    }

    GameObject _scrollUpMarkList;
    public GameObject scrollUpMarkList
    {
        get { return _scrollUpMarkList; }
        private set { _scrollUpMarkList = value; }
    }

    GameObject _scrollDownMarkList;
    public GameObject scrollDownMarkList
    {
        get { return _scrollDownMarkList; }
        private set { _scrollDownMarkList = value; }
    }

    /// <summary>
    /// True once the current touch counts as a drag; the tap handlers ignore the touch while it is
    /// set. OnListDown clears it, and OnListDrag and Update recompute it.
    /// </summary>
    bool _isDraged = false;
    public bool isDraged
    {
        get { return _isDraged; }
        private set { _isDraged = value; }
    }

    /// <summary>
    /// Local y that OnListDrag and Update assign to listParent: 0 is the top rest position and
    /// scrollBtmTrans the lowest one.
    /// </summary>
    float _moveY = 0.0f;
    public float moveY
    {
        get { return _moveY; }
        private set { _moveY = value; }
    }

    /// <summary>
    /// Pointer y at the previous and at the current drag event. Their difference is the per-event
    /// scroll delta, and pastY is updated at the end of each OnListDrag so the deltas do not add
    /// up.
    /// </summary>
    float _pastY = 0.0f;
    public float pastY
    {
        get { return _pastY; }
        private set { _pastY = value; }
    }

    float _nowY = 0.0f;
    public float nowY
    {
        get { return _nowY; }
        private set { _nowY = value; }
    }

    /// <summary>
    /// World y of the scroll window's top and bottom edges, computed in setList from parentScrollBG
    /// and scrollBGHeight. Content edges are compared against them to clamp scrolling and to toggle
    /// the scroll marks.
    /// </summary>
    float _dragLmtTop = 0.0f;
    public float dragLmtTop
    {
        get { return _dragLmtTop; }
        private set { _dragLmtTop = value; }
    }
    
    float _dragLmtBottom = 0.0f;
    public float dragLmtBottom
    {
        get { return _dragLmtBottom; }
        private set { _dragLmtBottom = value; }
    }

    /// <summary>
    /// Parallel row lists filled by setList in the same order as listBase, so index i of every list
    /// belongs to userList[i]. setTutoPropose070 relies on index 0 of each one.
    /// </summary>
    List<GameObject> _listName;
    public List<GameObject> listName
    {
        get { return _listName; }
        private set { _listName = value; }
    }

    List<GameObject> _listLevel;
    public List<GameObject> listLevel
    {
        get { return _listLevel; }
        private set { _listLevel = value; }
    }

    List<GameObject> _listKLevel;
    public List<GameObject> listKLevel
    {
        get { return _listKLevel; }
        private set { _listKLevel = value; }
    }

    List<GameObject> _listFace;
    public List<GameObject> listFace
    {
        get { return _listFace; }
        private set { _listFace = value; }
    }

    List<GameObject> _listFaceBG;
    public List<GameObject> listFaceBG
    {
        get { return _listFaceBG; }
        private set { _listFaceBG = value; }
    }

    List<GameObject> _listMarriage;
    public List<GameObject> listMarriage
    {
        get { return _listMarriage; }
        private set { _listMarriage = value; }
    }
    
    List<GameObject> _listWishType;
    public List<GameObject> listWishType
    {
        get { return _listWishType; }
        private set { _listWishType = value; }
    }

    List<GameObject> _listLastLogin;
    public List<GameObject> listLastLogin
    {
        get { return _listLastLogin; }
        private set { _listLastLogin = value; }
    }

    List<GameObject> _listPropFrame;
    public List<GameObject> listPropFrame
    {
        get { return _listPropFrame; }
        private set { _listPropFrame = value; }
    }

    List<GameObject> _listPropNum;
    public List<GameObject> listPropNum
    {
        get { return _listPropNum; }
        private set { _listPropNum = value; }
    }

    List<GameObject> _listRequestTime;
    public List<GameObject> listRequestTime
    {
        get { return _listRequestTime; }
        private set { _listRequestTime = value; }
    }

    /// <summary>
    /// Holds the most recently created result badge from setList, parented to listParent; setList
    /// destroys the held badge before rebuilding.
    /// </summary>
    GameObject _requestResult;
    public GameObject requestResult
    {
        get { return _requestResult; }
        private set { _requestResult = value; }
    }
    
    GameObject _explainText;
    public GameObject explainText
    {
        get { return _explainText; }
        private set { _explainText = value; }
    }

    GameObject _explainListText;
    public GameObject explainListText
    {
        get { return _explainListText; }
        private set { _explainListText = value; }
    }

    GameObject _tabParent;
    public GameObject tabParent
    {
        get { return _tabParent; }
        private set { _tabParent = value; }
    }
    
    /// <summary>
    /// Tabs in creation order, request then apply. setList highlights the tab whose
    /// GUI3DTextureBase id equals (int)type.
    /// </summary>
    List<GameObject> _tabList;
    public List<GameObject> tabList
    {
        get { return _tabList; }
        private set { _tabList = value; }
    }
    
    GameObject _pageNumFrame;
    public GameObject pageNumFrame
    {
        get { return _pageNumFrame; }
        private set { _pageNumFrame = value; }
    }
    
    GameObject _pageNumText;
    public GameObject pageNumText
    {
        get { return _pageNumText; }
        private set { _pageNumText = value; }
    }

    int _total_results;
    public int total_results
    {
        get { return _total_results; }
        private set { _total_results = value; }
    }

    /// <summary>
    /// Set by setList to userList.Count. It is the denominator of the page label and the upper
    /// bound OnPageBtn clamps page to.
    /// </summary>
    int _total_pages;
    public int total_pages
    {
        get { return _total_pages; }
        private set { _total_pages = value; }
    }
    
    /// <summary>
    /// Zero-based page index, shown as page+1 when there is at least one entry.
    /// </summary>
    int _page;
    public int page
    {
        get { return _page; }
        private set { _page = value; }
    }

    GameObject _totalResultText;
    public GameObject totalResultText
    {
        get { return _totalResultText; }
        private set { _totalResultText = value; }
    }

    /// <summary>
    /// Animated arrow built from the AvatarObject prefab. The tutorial steps move it onto the
    /// element the player should tap and hide it after the tap.
    /// </summary>
    GameObject _tutoCursor;
    public GameObject tutoCursor
    {
        get { return _tutoCursor; }
        private set { _tutoCursor = value; }
    }

    /// <summary>
    /// Fractions of the screen size until Init multiplies them by m_screenRect; after that they
    /// hold the scroll window's size in the units of its Translate offsets. Init must therefore run
    /// only once per instance.
    /// </summary>
    public float scrollBGWidth = 0.75182f;
    public float scrollBGHeight = 0.66925f;
    public bool initCreateFlag = true;

    /// <summary>
    /// Which tab is shown. The values 0 and 1 equal the ids given to requestBtn and applyBtn, and
    /// OnTab casts gui.id straight to this enum, so the order must stay matched with those tab ids.
    /// </summary>
    public enum Type
    {
        Request,

        Apply,
    }

    public Type type = Type.Request;

    public List<GameObject> scrollBGs;
    public GameObject parentScrollBG;
    public Material matScrollBG;
    public bool maskFlag = false;

    /// <summary>
    /// States stepped by Update, one per frame, except CircleWait, which waits for
    /// ApiRequest.server_request. OnTab and OnPageBtn restart at Circle, and inertia and scroll bar
    /// movement run only in the Update state.
    /// </summary>
    public enum Scene
    {
        Circle,
        CircleWait,
        SetList,
        UpdateMsk,
        Update,
    }
    
    public Scene scene = Scene.Circle;
    
    /// <summary>
    /// Cells per grid row. setList places cell cnt at column cnt % columnCnt and row cnt /
    /// columnCnt, and the scroll height formulas divide the row count by it, so it must be at least
    /// 1.
    /// </summary>
    public int columnCnt = 2;
    public GameObject nullText, pinkFrame;

    /// <summary>
    /// Pointer y at touch-down. The tap handlers reject touches that end more than a tenth of the
    /// screen height away from it, and OnListDrag uses it for the 10-unit dead zone while isInitTap
    /// is set.
    /// </summary>
    public float initTouchPos;
    public bool isInitTap;
    /// <summary>
    /// Latest per-event drag delta. Update replays it after release while isImpact is set and
    /// decays it toward 0 each frame.
    /// </summary>
    public float impact;
    public bool isImpact;
    /// <summary>
    /// listParent y at which the last grid row's bottom meets the window bottom; it is 0 when the
    /// content fits the window.
    /// </summary>
    public float scrollBtmTrans;
    /// <summary>
    /// Top position of the scroll bar, recorded in InitView. Update places the bar below this point
    /// in proportion to the scroll offset.
    /// </summary>
    public Vector3 scrollBarInitPos;

    /// <summary>
    /// Resource paths that InitView packs into one atlas. The integer ids passed to
    /// getGUI3DRectArray throughout the file index this array and rectUVs, so inserting or
    /// reordering entries shifts every id.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// Atlas UV rects returned by PackTextures, one per path and in the same order.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    public Material subTextMaterial;
    public List<Texture2D> listTexMain;
    public List<Material> listBaseMaterial;

    public CircleData circleData;
    public List<CircleUserData> circleUserData;
    public List<CircleMemberUsers> circleMemberUsers;
    public List<SimpleUserData> simpleUsers;
    public List<CircleSimpleCircle> simpleCircles;
    /// <summary>
    /// Users currently shown. setList builds one row per entry, and the tap handler indexes this
    /// list by the row's id. setTutoPropose060 replaces it with tutorial data, and
    /// setTutoPropose110 clears it.
    /// </summary>
    public List<FriendUser> userList;
    /// <summary>
    /// Its send_proposal count is shown as the sent tab's header total. Init creates it empty.
    /// </summary>
    public FriendStatus friendStatus;
    /// <summary>
    /// Set by OnListTapUser to 0 or 1 from the tapped sent proposal's status, 3 or 4.
    /// </summary>
    public int prop_code;

    /// <summary>
    /// Creates a GameObject under the parent's GUI, adds this component and runs Init. The screen
    /// stays inactive until setActive(true).
    /// </summary>
    public static TutoFriendProposeList Instantiate(TutorialBase parent)
    {
        GameObject tutoFriendProposeList = new GameObject("TutoFriendProposeList");
        tutoFriendProposeList.transform.parent = parent.GUI.transform;
        tutoFriendProposeList.AddComponent<TutoFriendProposeList>();
        tutoFriendProposeList.GetComponent<TutoFriendProposeList>().Init(parent);
        return tutoFriendProposeList.GetComponent<TutoFriendProposeList>();
    }

    /// <summary>
    /// Prepares empty collections, scales the scroll window size to the screen and deactivates the
    /// object. It builds no widgets; InitView does that when setActive(true) is called.
    /// </summary>
    public void Init(TutorialBase parent)
    {
        parentBase = parent;

        // Converts the fractions into sizes; e.g. a 640×960 screen gives about 481.2 × 642.5.
        scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        
        scrollBGs = new List<GameObject>();
        // Separate material for the scroll window backdrop; it is passed to setOnePlanePopWindow
        // in InitView.
        matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
        
        scrollBarInitPos = new Vector3(0.0f, 0.0f, 0.0f);

        listBase = new List<GameObject>();

        circleMemberUsers = new List<CircleMemberUsers>();
        circleUserData = new List<CircleUserData>();
        simpleCircles = new List<CircleSimpleCircle>();
        simpleUsers = new List<SimpleUserData>();
        userList = new List<FriendUser>();

        listName = new List<GameObject>();
        listLevel = new List<GameObject>();
        listKLevel = new List<GameObject>();
        listFace = new List<GameObject>();
        listFaceBG = new List<GameObject>();
        listMarriage = new List<GameObject>();
        listWishType = new List<GameObject>();
        listLastLogin = new List<GameObject>();
        listPropFrame = new List<GameObject>();
        listPropNum = new List<GameObject>();
        listRequestTime = new List<GameObject>();
        
        total_results = 0;
        total_pages = 0;

        friendStatus = new FriendStatus();
        prop_code = 0;

        // Keeps the screen hidden until setActive(true). Unity does not call Update on an inactive
        // GameObject, so the state machine is idle until then.
        gameObject.SetActive(false);
        
        tabList = new List<GameObject>();
    }

    /// <summary>
    /// Releases the atlas texture and the materials this screen created, then runs the hide path.
    /// That path also destroys listParent and GUI and turns the parent's short menu off.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        Destroy(subTextMaterial);
        
        setActive(false);
    }

    /// <summary>
    /// Shows or hides the screen. Hiding destroys the atlas, the materials and the whole widget
    /// tree, so showing it again rebuilds everything through InitView instead of reusing old
    /// widgets.
    /// </summary>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);

        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(subTextMaterial);
            Destroy(listParent);

            Destroy(GUI);

            parentBase.shortMenu.shortMenuActive(false, false);
        }
        else
        {
            // Each activation starts on the received tab. setList later reads type to choose its
            // texts and the expiry field it shows.
            type = Type.Request;
            InitView();

            // Frees loaded assets that nothing references any more, such as the source images
            // whose references InitView drops after packing.
            Resources.UnloadUnusedAssets();
            
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            parentBase.shortMenu.shortMenuActive(false, false);
            // page is reset after the widgets exist; setList resets it again when it builds rows.
            page = 0;
        }
    }

    /// <summary>
    /// Creates the static layout: the packed atlas and shared material, the background, the texts,
    /// the back, page and tab buttons, the scroll window with its marks and bar, and the tutorial
    /// cursor, then calls btnCurtain. It must run before setList, which reuses rectUVs,
    /// baseMaterial, pageNumFrame, parentScrollBG and other widgets created here. tabList is
    /// cleared first because every call adds a new pair of tabs.
    /// </summary>
    public void InitView()
    {
        /// Tab格納リスト初期化
        tabList.Clear();

        var appData = AppFunc.Instance().getGameData();

        /// 無名関数群
        // GUI3DTextBaseにOnMouse関数を設定
        GUIDefine.OnMouseDelegate<GUI3DTextBase> guiS;
        guiS = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        // GUI3DTextureBaseにOnMouse関数を設定
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiT;
        guiT = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 v3_ini = new Vector3(0.0f, 0.0f, 0.0f);

        // GUI
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;

        listParent = new GameObject("List");
        listParent.transform.parent = GUI.transform;

        tabParent = new GameObject("Tab");
        tabParent.transform.parent = GUI.transform;

        // Anchor of the scroll window. Its position is the reference for the window edges, the
        // marks, the scroll bar, the list text and the first cell.
        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        /// 一括用画像データ配列の生成
        textureImagePaths = new string[] {
            "Image/GUI/Window/window_044",
            "Image/null",
            
            "Image/GUI/Button/button_295_0",
            "Image/GUI/Button/button_295_1",
            
            "Image/GUI/Tab/tab_067_0",
            "Image/GUI/Tab/tab_067_1",
            
            "Image/GUI/Button/button_262_0",
            "Image/GUI/Button/button_262_1",
            
            "Image/GUI/Button/button_258_0",
            "Image/GUI/Button/button_258_1",
            
            "Image/GUI/Parts/parts_020",
            "Image/GUI/Parts/parts_021",
            
            "Image/GUI/Item/scrollMark",
            
            "Image/GUI/Parts/parts_130",
            "Image/GUI/Parts/parts_017",
            
            "Image/GUI/Icon/icon_010",
            "Image/GUI/Icon/icon_011",
            
            "Image/GUI/Icon/icon_020",
            "Image/GUI/Tab/tab_068_0",
            "Image/GUI/Tab/tab_068_1",

            "Image/GUI/Parts/parts_128_0",
            "Image/GUI/Parts/parts_129_0",
            
            "Image/GUI/Button/button_259_0",
            "Image/GUI/Button/button_259_1",
            
            "Image/GUI/Button/button_260_0",
            "Image/GUI/Button/button_260_1",
            
            "Image/GUI/Parts/parts_127_0",
            "Image/GUI/Parts/parts_126",

            "Image/GUI/Icon/icon_031",
            "Image/GUI/Icon/icon_032",

            "Image/GUI/Parts/parts_140",
            "Image/GUI/Parts/parts_136_2",

            "Image/GUI/Item/button_curtain",
        };

        /// 一括用Texture2D配列の生成
        texBase = new Texture2D[textureImagePaths.Length];

        // Loads each source image in path order, so texBase[i] lines up with textureImagePaths[i]
        // for packing.
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        /// 一括用Texture2Dの生成
        texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);

        /// 一括用Texture2Dの格納、一括用UV配列の取得
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        /// baseMaterialの生成、適用
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        // The material uses the atlas built just above. PackTextures copied every source into
        // texMain with 1 pixel of padding and at most 4096 pixels per side, and returned one UV
        // rect per source, in order, into rectUVs.
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Once packed, the atlas holds the pixels, so the references to the source textures are
        // dropped and a collection is forced.
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            texBase[i] = null;
        }
        System.GC.Collect();

        string str;

        Rect[] rectUV;
        int[] ids;

        // 規定用
        rectUV = new Rect[1];
        ids = new int[1];

        // ids is a fresh int[1] whose only element defaults to 0, so the background uses the first
        // path's rect.
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        background = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 10.0f),
                                                  rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Layer 2 is Unity's built-in Ignore Raycast layer. This file puts display-only widgets on
        // it but does not set it on buttons or cells.
        background.layer = 2;
        background.transform.parent = GUI.transform;

        // From here on baseMaterial is the material the background's renderer shares, and every
        // later atlas widget is created with that same instance.
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        str = "";

        nullText = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.black, guiS, null);
        nullText.layer = 2;
        nullText.transform.parent = GUI.transform;

        // The text widget was given a null material; the material it ends up with is kept as
        // subTextMaterial so that OnDestroy and setActive(false) can destroy it.
        subTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        nullText.renderer.material.color = new Color(0.0f, 0.3f, 1.00f);
        nullText.SetActive(false);

        str = "";

        explainText = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Center, 40, Color.black, guiS, null);

        explainText.transform.position = background.transform.position;
        // Moves the text from the background's center to its bottom-left corner. The next
        // Translate adds fractions of the background size; e.g. a 600×900 background puts the text
        // 375 right and 742.5 up from that corner.
        explainText.transform.Translate(-background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, 0.0f);
        float x = background.transform.localScale.x * 0.625f;
        float y = background.transform.localScale.y * 0.825f;
        explainText.transform.Translate(x, y, -0.0001f);
        explainText.layer = 2;
        explainText.transform.parent = GUI.transform;

        // 3D用、キャラ用
        guiT.onDown = OnBtnDown;
        // Press, release and exit only switch the texture state: 1 while pressed, 0 otherwise.
        // onUpAsButton is set separately for each button before the Instantiate call that receives
        // guiT.
        guiT.onUp = OnBtnUp;
        guiT.onExit = OnBtnExit;
        guiT.onUpAsButton = OnBack;

        // 規定用
        rectUV = new Rect[2];
        ids = new int[]{
            2,
            3,
        };

        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        // Ids 2 and 3 give the back button two atlas rects, the two states that OnBtnDown and
        // OnBtnUp switch between.
        backBtn = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Starts at the point setGUI3DPosition returns for (1, 1), then moves left and down by
        // half the button's size, so the button's corner sits at that point instead of its center.
        // The small negative z offset, used for the foreground widgets here, separates it from the
        // background plane.
        backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
        backBtn.transform.Translate(-backBtn.transform.localScale.x / 2.0f, -backBtn.transform.localScale.y / 2.0f, -0.0001f);
        backBtn.transform.parent = GUI.transform;
        
        // 3D用、キャラ用
        guiT.onUpAsButton = OnPageBtn;

        // 規定用
        rectUV = new Rect[2];
        ids = new int[] {
            22,
            23,
        };

        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        // id 0 marks the left page button: OnPageBtn lowers page for id 0 and raises it for any
        // other id. Both page buttons start hidden.
        leftBtn = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                               guiT,
                                               GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        leftBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.076f, 0.46f, background.transform.position.z));
        leftBtn.transform.Translate(0.0f, 0.0f, -0.0001f);
        leftBtn.transform.parent = GUI.transform;
        leftBtn.SetActive(false);

        // 3D用、キャラ用
        guiT.onUpAsButton = OnPageBtn;

        // 規定用
        rectUV = new Rect[2];
        ids = new int[] {
            24,
            25,
        };
        
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        // id 1 makes this the button that raises page in OnPageBtn.
        rightBtn = GUI3DTextureBase.Instantiate(1, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                guiT,
                                                GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        rightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.924f, 0.46f, background.transform.position.z));
        rightBtn.transform.Translate(0.0f, 0.0f, -0.0001f);
        rightBtn.transform.parent = GUI.transform;
        rightBtn.SetActive(false);

        // Tabs get no press or exit handlers, so only setList's highlighting changes their texture
        // state.
        guiT.onDown = null;
        guiT.onUp = null;
        guiT.onExit = null;

        // 3D用、キャラ用
        guiT.onUpAsButton = OnTab;

        // 規定用
        rectUV = new Rect[2];
        ids = new int[]{
            4,
            5,
        };

        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        // id 0 equals (int)Type.Request. OnTab and the highlight loop in setList compare this id
        // against type.
        requestBtn = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        requestBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3118f, 0.815f, background.transform.position.z));
        requestBtn.transform.Translate(0.0f, 0.0f, -0.0001f);
        requestBtn.transform.parent = GUI.transform;
        tabList.Add(requestBtn);

        // 3D用、キャラ用
        guiT.onUpAsButton = OnTab;

        // 規定用
        rectUV = new Rect[2];
        ids = new int[] {
            18,
            19,
        };

        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        // id 1 equals (int)Type.Apply.
        applyBtn = GUI3DTextureBase.Instantiate(1, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                guiT,
                                                GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        applyBtn.transform.position = requestBtn.transform.position;
        // Placed one own width to the right of the request tab, and set to state 1, the unselected
        // look that setList also uses.
        applyBtn.transform.Translate(applyBtn.transform.localScale.x, 0.0f, 0.0f);
        applyBtn.transform.parent = GUI.transform;
        applyBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
        tabList.Add(applyBtn);

        // 3D用、キャラ用
        guiT.onUpAsButton = null;
        // The scroll window's backdrop gets the list touch handlers, so presses and drags on it
        // reach OnListDown, OnListDrag and OnListUp. The rows are created later with none of these
        // handlers.
        guiT.onDown = OnListDown;
        guiT.onDrag = OnListDrag;
        guiT.onUp = OnListUp;

        AppTextureData textureData = AppFunc.Instance().getTextureData();
        // Builds the window backdrop from the shared scroll texture, sized scrollBGWidth ×
        // scrollBGHeight, under parentScrollBG, using matScrollBG.
        CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_009_0"], textureData.scrollTexture["parts_009_0"], scrollBGWidth,
                                                   scrollBGHeight, 0, scrollBGs, parentScrollBG,
                                                   appData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, guiT);
        parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.433f, background.transform.position.z));
        // Moves the window's anchor 10 units along z from the background. The rows copy this
        // position and then step 0.0001 toward the front.
        parentScrollBG.transform.Translate(0.0f, 0.0f, 10.0f);

        // 3D用、キャラ用
        guiT.onDown = null;
        guiT.onDrag = null;
        guiT.onUp = null;

        // 規定用
        rectUV = new Rect[2];
        ids = new int[] {
            26,
        };

        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        pageNumFrame = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                    guiT,
                                                    GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        pageNumFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.81f, background.transform.position.z));
        pageNumFrame.transform.Translate(0.0f, 0.0f, -0.0001f);
        // Shrinks the frame to 70% of its atlas width and 80% of its atlas height.
        pageNumFrame.transform.localScale = new Vector3(pageNumFrame.transform.localScale.x * 0.7f, 
                                                        pageNumFrame.transform.localScale.y * 0.8f,
                                                        pageNumFrame.transform.localScale.z);
        pageNumFrame.transform.parent = GUI.transform;

        // 規定用
        rectUV = new Rect[2];
        ids = new int[] {
            31,
        };
        
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        pinkFrame = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        pinkFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.438f, background.transform.position.z));
        pinkFrame.transform.Translate(0.0f, 0.0f, -0.0001f);
        pinkFrame.transform.parent = GUI.transform;
        pinkFrame.layer = 2;
        
        // 規定用
        rectUV = new Rect[1];
        ids = new int[] {
            10,
        };
        
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        scrollUpMarkList = GUI3DTextureBase.Instantiate(0,
                                                       v3_ini,
                                                       rectUV,
                                                       textureImagePaths[ids[0]],
                                                       baseMaterial,
                                                       appData.m_ScaleGUI,
                                                       guiT,
                                                       GUIDefine.GUIAnchor.MiddleCenter, false,
                                                       -1);
        scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x,
                                                         parentScrollBG.transform.position.y,
                                                         background.transform.position.z);
        // Placed at the window center, moved up half the window height, then down half its own
        // height, so the mark's top edge meets the window's top edge. It stays hidden until a drag
        // finds content above the window.
        scrollUpMarkList.transform.Translate(0, scrollBGHeight / 2.0f, -0.0001f);
        x = 0.0f;
        y = -scrollUpMarkList.transform.localScale.y / 2.0f;
        scrollUpMarkList.transform.Translate(x, y, 0.0f);
        scrollUpMarkList.transform.parent = GUI.transform;
        scrollUpMarkList.layer = 2;
        scrollUpMarkList.SetActive(false);
        
        // 規定用
        rectUV = new Rect[1];
        ids = new int[] {
            11,
        };
        
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        scrollDownMarkList = GUI3DTextureBase.Instantiate(0,
                                                       v3_ini,
                                                       rectUV,
                                                       textureImagePaths[ids[0]],
                                                       baseMaterial,
                                                       appData.m_ScaleGUI,
                                                        guiT,
                                                       GUIDefine.GUIAnchor.MiddleCenter, false,
                                                       -1);
        scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x,
                                                            parentScrollBG.transform.position.y,
                                                            background.transform.position.z);
        // Mirror of the up mark at the window's bottom edge; setList shows it when content extends
        // below the window.
        scrollDownMarkList.transform.Translate(0, -scrollBGHeight / 2.0f, -0.0001f);
        x = 0.0f;
        y = scrollDownMarkList.transform.localScale.y / 2.0f;
        scrollDownMarkList.transform.Translate(x, y, 0.0f);
        scrollDownMarkList.transform.parent = GUI.transform;
        scrollDownMarkList.layer = 2;
        scrollDownMarkList.SetActive(false);
        
        // 規定用
        rectUV = new Rect[1];
        ids = new int[] {
            12,
        };
        
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
        scrollBarList = GUI3DTextureBase.Instantiate(0,
                                                       v3_ini,
                                                       rectUV,
                                                       textureImagePaths[ids[0]],
                                                       baseMaterial,
                                                       appData.m_ScaleGUI,
                                                       guiT,
                                                       GUIDefine.GUIAnchor.MiddleCenter, false,
                                                       -1);
        scrollBarList.transform.position  = new Vector3(parentScrollBG.transform.position.x,
                                                         parentScrollBG.transform.position.y,
                                                         background.transform.position.z);
        // Starts at the window's top-right corner, half the width right and half the height up. x
        // and y are zero, so the following Translate leaves it there, and scrollBarInitPos records
        // this as the top of the bar's travel.
        scrollBarList.transform.Translate(scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, -0.0001f);
        x = 0.0f;
        y = 0.0f;
        scrollBarList.transform.Translate(x, y, 0.0f);
        scrollBarList.transform.parent = GUI.transform;
        scrollBarList.layer = 2;
        scrollBarList.SetActive(false);
        
        scrollBarInitPos = scrollBarList.transform.position;
        
        str = "";

        explainListText = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, guiS, baseTextMaterial);

        // Centered in the scroll window; setList writes the empty-list message into it.
        explainListText.transform.position  = parentScrollBG.transform.position;
        explainListText.transform.Translate(0, 0, -0.0001f);
        explainListText.layer = 2;
        explainListText.transform.parent = GUI.transform;
        
        str = "";
        
        totalResultText = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Center, 46, Color.white, guiS, baseTextMaterial);
        // Parked at the background's bottom-left corner. setList repeats these two steps before
        // adding a tab-specific offset, so the offset does not accumulate across rebuilds.
        totalResultText.transform.position = new Vector3(background.transform.position.x, background.transform.position.y, requestBtn.transform.position.z);
        totalResultText.transform.Translate(-background.transform.localScale.x * 0.5f, -background.transform.localScale.y * 0.5f, -0.0001f);
        totalResultText.layer = 2;
        totalResultText.transform.parent = GUI.transform;
        
        tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
        tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
        // Cursor size is the prefab's scale × m_ScaleGUI × 0.75; e.g. a scale of 1 with m_ScaleGUI
        // 2 gives 1.5.
        tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * appData.m_ScaleGUI * 0.75f,
                                                          tutoCursor.transform.localScale.y * appData.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.z);
        tutoCursor.transform.position = v3_ini;
        tutoCursor.transform.Translate(0.0f, 0.0f, -0.0001f);
        tutoCursor.layer = 2;
        tutoCursor.transform.parent = GUI.transform;

        // The curtains copy the back, request and apply buttons' positions and scales, so this
        // call must stay after those buttons are created.
        btnCurtain();
    }
    
    /// <summary>
    /// Covers the back, apply and request buttons with overlays from atlas id 32. Each overlay
    /// copies its button's position and scale and steps 0.0001 further along −z. No handlers are
    /// assigned on guiT, and rectUV is shared by all three overlays.
    /// </summary>
    public void btnCurtain()
    {
        var appData = AppFunc.Instance().getGameData();
        var userData = AppFunc.Instance().getUserData();
        
        /// 無名関数群

        // GUI3DTextureBaseにOnMouse関数を設定
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiT;
        guiT = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        // 規定用
        Vector3 v3_ini = new Vector3(0.0f, 0.0f, 0.0f);
        Rect[] rectUV;

        // 3D用
        int[] ids_3D;
        
        rectUV = new Rect[1];
        ids_3D = new int[] {
            32,
        };
        
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids_3D);
        backBtnCur = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids_3D[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        backBtnCur.transform.position = backBtn.transform.position;
        backBtnCur.transform.localScale = backBtn.transform.localScale;
        backBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
        backBtnCur.transform.parent = GUI.transform;
        
        applyBtnCur = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids_3D[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        applyBtnCur.transform.position = applyBtn.transform.position;
        applyBtnCur.transform.localScale = applyBtn.transform.localScale;
        applyBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
        applyBtnCur.transform.parent = GUI.transform;
        
        requestBtnCur = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids_3D[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        requestBtnCur.transform.position = requestBtn.transform.position;
        requestBtnCur.transform.localScale = requestBtn.transform.localScale;
        requestBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
        requestBtnCur.transform.parent = GUI.transform;
    }

    /// <summary>
    /// Rebuilds the header texts, the tab highlight and one grid cell per userList entry, then sets
    /// the scroll limits, marks and scroll bar. It reads type to choose texts and fields, so type
    /// must be set first. It shows the loading indicator at the start and hides it, together with
    /// the load mask, at the end.
    /// </summary>
    public void setList()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        var appData = AppFunc.Instance().getGameData();
        var userData = AppFunc.Instance().getUserData();

        /// 無名関数群
        // GUI3DTextBaseにOnMouse関数を設定
        GUIDefine.OnMouseDelegate<GUI3DTextBase> guiS;
        guiS = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        // GUI3DTextureBaseにOnMouse関数を設定
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiT;
        guiT = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        // 規定用
        Vector3 v3_ini = new Vector3(0.0f, 0.0f, 0.0f);
        float x, y;

        // 2D用
        string str;
        GameObject forVar; 

        // 規定用
        Rect[] rectUV;
        int[] ids;
        int cnt = 0;

        impact = 0.0f;

        str = "";

        /// --インスタンス生成--
        CommonFunc.Instance().parenrCancelArray(listBase);

        // Previous rows are passed to parenrCancelArray before new ones are appended. The loop
        // below addresses rows as listBase[cnt], with cnt counting from 0, so the lists must be
        // empty here for index cnt to be the row just added.
        CommonFunc.Instance().parenrCancelArray(listName);
        CommonFunc.Instance().parenrCancelArray(listLevel);
        CommonFunc.Instance().parenrCancelArray(listKLevel);
        CommonFunc.Instance().parenrCancelArray(listFace);
        CommonFunc.Instance().parenrCancelArray(listFaceBG);
        CommonFunc.Instance().parenrCancelArray(listMarriage);
        CommonFunc.Instance().parenrCancelArray(listWishType);
        CommonFunc.Instance().parenrCancelArray(listLastLogin);
        CommonFunc.Instance().parenrCancelArray(listPropNum);
        CommonFunc.Instance().parenrCancelArray(listPropFrame);
        CommonFunc.Instance().parenrCancelArray(listRequestTime);
        
        // Both widgets are recreated below; destroying the old ones first keeps a single page
        // label on screen.
        Destroy(pageNumText);
        Destroy(requestResult);

        // Resets the scroll offset, so the first cell starts at the window's top edge.
        listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        page = 0;

        total_pages = userList.Count;
        
        int dispPage = this.page;
        
        // One page per user. With 3 users and page 0 the label reads 1 / 3; with no users dispPage
        // is forced to 0 and it reads 0 / 0.
        if (total_pages < 1) {
            dispPage = 0;
        } else {
            dispPage++;
        }
        str = dispPage + " / " + total_pages;
        
        pageNumText = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, guiS, baseTextMaterial);
        pageNumText.transform.position = pageNumFrame.transform.position;
        pageNumText.transform.Translate(0.0f, -pageNumFrame.transform.localScale.y * 0.02f, -0.0001f);
        pageNumText.layer = 2;
        pageNumText.transform.parent = GUI.transform;

        // Returns the header text to the background's bottom-left corner before the tab-specific
        // offset is added.
        totalResultText.transform.position = new Vector3(background.transform.position.x, background.transform.position.y, requestBtn.transform.position.z);
        totalResultText.transform.Translate(-background.transform.localScale.x * 0.5f, -background.transform.localScale.y * 0.5f, -0.0001f);

        if (type == Type.Request)
        {
            // Received tab: the text says there are N proposals, N being userList.Count. It sits
            // at 37.99% of the background width and 80.5% of its height from the corner.
            totalResultText.GetComponent<GUI3DTextBase>().ChangeText(userList.Count.ToString() + "件のプロポーズがあります。");
            totalResultText.transform.Translate(background.transform.localScale.x * 0.3799f, background.transform.localScale.y * 0.805f, 0.0f);
        }
        else if (type == Type.Apply)
        {
            // Sent tab: the text says N proposals are in progress, with N taken from
            // friendStatus.send_proposal rather than from the list. It sits further right, at
            // 72.71% of the width.
            totalResultText.GetComponent<GUI3DTextBase>().ChangeText(friendStatus.send_proposal.ToString() + "件のプロポーズ中です。");
            totalResultText.transform.Translate(background.transform.localScale.x * 0.7271f, background.transform.localScale.y * 0.805f, 0.0f);
        }
        
        // The tab whose id equals (int)type gets state 0 and the other gets state 1. With type
        // Apply, applyBtn (id 1) shows state 0 and requestBtn state 1.
        for (int i = 0; i < tabList.Count; i++)
        {
            if ((int)type == tabList[i].GetComponent<GUI3DTextureBase>().id)
            {
                tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
                CommonFunc.Instance().debugLog("true:" + i);
            } else {
                tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
                CommonFunc.Instance().debugLog("false:" + i);
            }
        }

        for (int j = 0; j < userList.Count; j++)
        {
            FriendUser user = userList[j];

            // The four handlers are cleared, so cells and row widgets are created without touch
            // handlers; setTutoPropose070 attaches handlers to the first cell later.
            guiT.onDown = null;
            guiT.onDrag = null;
            guiT.onUp = null;
            guiT.onUpAsButton = null;
            
            rectUV = new Rect[1];
            ids = new int[] {
                13,
            };
            
            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
            // The cell's id is j, which equals cnt here, so handlers can index userList with
            // gui.id.
            forVar = GUI3DTextureBase.Instantiate(j, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            forVar.transform.position = parentScrollBG.transform.position;
            // First moves the cell from the window center so its top-left corner meets the
            // window's top-left corner. It then steps by whole cells: cnt % columnCnt columns
            // right and cnt / columnCnt rows down. With columnCnt 2, cnt 3 ends one cell right and
            // one cell down, and cnt 4 starts the third row.
            x = -scrollBGWidth / 2.0f + forVar.transform.localScale.x / 2.0f;
            y = scrollBGHeight / 2.0f - forVar.transform.localScale.y / 2.0f;
            forVar.transform.Translate(x, y, 0.0f);
            x = forVar.transform.localScale.x * (cnt % columnCnt);
            y = -forVar.transform.localScale.y * (cnt / columnCnt);
            forVar.transform.Translate(x, y, -0.0001f);
            forVar.transform.parent = listParent.transform;
            
            listBase.Add(forVar);

            str = user.name;
            
            forVar = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleLeft, TextAlignment.Left, 48, Color.black, guiS, baseTextMaterial);
            forVar.transform.position = listBase[cnt].transform.position;
            // Each row widget starts at its cell's bottom-left corner and then moves by fractions
            // of the cell size taken from a parentBase vector, whose z serves as the depth offset.
            // E.g. an x, y of 0.3, 0.7 on a 400×200 cell gives 120 right and 140 up.
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecName.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecName.y;
            forVar.transform.Translate(x, y, parentBase.vecName.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;

            listName.Add(forVar);

            str = user.level.ToString();

            forVar = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, guiS, baseTextMaterial);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecFarmLevel.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecFarmLevel.y;
            forVar.transform.Translate(x, y, parentBase.vecFarmLevel.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;

            listLevel.Add(forVar);
            
            str = user.klevel.ToString();

            forVar = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, guiS, baseTextMaterial);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecMarriageLevel.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecMarriageLevel.y;
            forVar.transform.Translate(x, y, parentBase.vecMarriageLevel.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;

            listKLevel.Add(forVar);
            
            // The friendship value goes into listWishType, and setTutoPropose070 passes that list
            // together with vecFriendShip, so the two must stay paired.
            str = user.friendship.ToString();

            forVar = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, guiS, baseTextMaterial);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecFriendShip.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecFriendShip.y;
            forVar.transform.Translate(x, y, parentBase.vecFriendShip.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;

            listWishType.Add(forVar);
            
            // The sent tab shows the expiry of the proposal sent to this user, and the received
            // tab the expiry of the one received. GetRequestTime formats it, and the text is
            // stored in listLastLogin.
            if (type == Type.Apply)
            {
                str = parentBase.GetRequestTime(user.send_proposal_expiry);
            }
            else
            {
                str = parentBase.GetRequestTime(user.recv_proposal_expiry);
            }

            forVar = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, guiS, baseTextMaterial);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecTime.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecTime.y;
            forVar.transform.Translate(x, y, parentBase.vecTime.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;

            listLastLogin.Add(forVar);
            
            rectUV = new Rect[1];
            ids = new int[]{
                14,
            };

            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
            forVar = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecFaceBG.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecFaceBG.y;
            forVar.transform.Translate(x, y, parentBase.vecFaceBG.z);
            forVar.transform.parent = listParent.transform;
            forVar.layer = 2;
            // Tints the face backdrop from the user's sex value through getSexBGColor.
            forVar.renderer.material.color = CommonFunc.Instance().getSexBGColor((SexEnum)user.sex);

            listFaceBG.Add(forVar);
            
            // Other users get a fixed tutorial avatar chosen by sex: 1 selects tuto_S_1 and any
            // other value tuto_S_0. Only the player's own entry downloads the real avatar by user
            // id and hash.
            if (user.user_id != userData.m_user.id)
            {
                string from = "Image/avatar/ava/tuto_S_0";
                if (user.sex == 1)
                {
                    from = "Image/avatar/ava/tuto_S_1";
                }

                rectUV = new Rect[1];
                ids = new int[]{
                    14,
                };
                
                rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
                forVar = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                      guiT,
                                                      GUIDefine.GUIAnchor.MiddleCenter, false, -1);
                forVar.GetComponent<GUI3DTextureBase>().ChangeMaterialTexture((Texture2D)Resources.Load(from), null);
            }
            else
            {
                rectUV = new Rect[1];
                ids = new int[]{
                    14,
                };
                
                rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
                forVar = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                      guiT,
                                                      GUIDefine.GUIAnchor.MiddleCenter, false, -1);
                forVar.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(user.user_id, user.avatar.hash, TextureSizeKind.S);
            }
            // The face copies the backdrop's size and position and then steps by vecFace.z, so it
            // must be created after its listFaceBG entry at the same index.
            forVar.transform.localScale = new Vector3(listFaceBG[cnt].transform.localScale.x, listFaceBG[cnt].transform.localScale.y, 1.0f);
            forVar.transform.position = listFaceBG[cnt].transform.position;
            forVar.transform.Translate(0.0f, 0.0f, parentBase.vecFace.z);
            forVar.layer = 2;
            forVar.isStatic = true;
            forVar.transform.parent = listParent.transform;

            listFace.Add(forVar);
            
            rectUV = new Rect[2];
            // Ids 16 then 15: state 0 shows the first and state 1 the second, which the check
            // below selects for the player's own couple.
            ids = new int[]{
                16,
                15,
            };

            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
            forVar = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecCoupleMark.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecCoupleMark.y;
            forVar.transform.Translate(x, y, parentBase.vecCoupleMark.z);
            forVar.transform.localScale = new Vector3(forVar.transform.localScale.x * 0.8f,
                                                      forVar.transform.localScale.y * 0.8f,
                                                      forVar.transform.localScale.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;
            
            // The mark is hidden for users with no couple (couple_idx −1). It switches to state 1
            // when the user is the player, the player's partner, or in the player's couple.
            if (user.couple_idx != -1)
            {
                if (user.user_id == userData.m_user.partnerUserId || user.user_id == userData.m_user.id || userData.m_user.coupleIdx == user.couple_idx)
                {
                    forVar.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
                }
            }
            else
            {
                forVar.SetActive(false);
            }

            listMarriage.Add(forVar);
            
            rectUV = new Rect[2];
            ids = new int[]{
                27,
            };

            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
            forVar = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecProposeFrame.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecProposeFrame.y;
            forVar.transform.Translate(x, y, parentBase.vecProposeFrame.z);
            forVar.transform.localScale = new Vector3(forVar.transform.localScale.x * 0.98f,
                                                      forVar.transform.localScale.y * 0.9f,
                                                      forVar.transform.localScale.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;

            // The proposal count frame and number show only for uncoupled users with at least one
            // proposal.
            if (user.proposal_cnt < 1 || user.couple_idx != -1)
            {
                forVar.SetActive(false);
            }
            
            listPropFrame.Add(forVar);


            // Capped at 999 for display; e.g. 1500 shows as 999.
            int view_cnt = user.proposal_cnt;
            if (view_cnt > 999)
            {
                view_cnt = 999;
            }

            str = view_cnt.ToString();

            forVar = GUI3DTextBase.Instantiate(0, str, v3_ini, TextAnchor.MiddleCenter, TextAlignment.Center, 38, Color.red, guiS, baseTextMaterial);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecProposeNum.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecProposeNum.y;
            forVar.transform.Translate(x, y, parentBase.vecProposeNum.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;

            if (user.proposal_cnt < 1 || user.couple_idx != -1)
            {
                forVar.SetActive(false);
            }

            listPropNum.Add(forVar);
            
            // リクエスト返信状態用スプライト
            if (type == Type.Apply)
            {
                // Only sent proposals with status 3 or 4 get a result badge: id 28 for 3 and id 29
                // for 4. The badge goes into requestResult, not into a per-row list.
                if (user.send_proposal_status == 3 || user.send_proposal_status == 4)
                {
                    rectUV = new Rect[2];
                    if (user.send_proposal_status == 3)
                    {
                        ids = new int[]{
                            28,
                        };
                    }
                    else if (user.send_proposal_status == 4)
                    {
                        ids = new int[]{
                            29,
                        };
                    }

                    rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
                    requestResult = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                                 guiT,
                                                                 GUIDefine.GUIAnchor.MiddleCenter, false, -1);
                    requestResult.transform.position = listBase[cnt].transform.position;
                    requestResult.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
                    x = listBase[cnt].transform.localScale.x * parentBase.vecRequestResult.x;
                    y = listBase[cnt].transform.localScale.y * parentBase.vecRequestResult.y;
                    requestResult.transform.Translate(x, y, parentBase.vecRequestResult.z);
                    requestResult.layer = 2;
                    requestResult.transform.parent = listParent.transform;
                }
            }

            // 残り時間表示用スプライト

            rectUV = new Rect[2];
            // Every row gets the time badge, id 30, stored in listRequestTime and positioned by
            // vecRequestTime.
            ids = new int[]
                {
                    30,
                };

            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
            forVar = GUI3DTextureBase.Instantiate(0, v3_ini, rectUV, textureImagePaths[ids[0]], baseMaterial, appData.m_ScaleGUI,
                                                  guiT,
                                                  GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            forVar.transform.position = listBase[cnt].transform.position;
            forVar.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
            x = listBase[cnt].transform.localScale.x * parentBase.vecRequestTime.x;
            y = listBase[cnt].transform.localScale.y * parentBase.vecRequestTime.y;
            forVar.transform.Translate(x, y, parentBase.vecRequestTime.z);
            forVar.layer = 2;
            forVar.transform.parent = listParent.transform;

            listRequestTime.Add(forVar);
            
            // cnt advances once per user, in step with j.
            cnt++;
        }

        str = "";

        if (appData.m_appPlaza.Count <= 0)
        {
            str = "";
        }
        
        // 空時のテキスト格納
        if (userList.Count <= 0)
        {
            // Empty-list messages. The received tab says no proposal requests have arrived, and
            // the sent tab says none were sent; both suggest getting closer to friends first. When
            // there are entries, the text stays empty.
            if (type == Type.Request)
            {
                str = "プロポーズの申請がありません。\nまずは友達と仲良くなろう！";
            }
            else if (type == Type.Apply)
            {
                str = "プロポーズの申請を送っていません。\nまずは友達と仲良くなろう！";
            }
        }

        explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);

        // スクロール座標より判定
        scrollBtmTrans = 0.0f;
        // How far the list can scroll: grid height minus window height, floored at 0. With cell
        // height 200, a 642.5 window and 9 users in 2 columns, ceil(4.5) = 5 rows give 1000 −
        // 642.5 = 357.5. With 5 users, 3 rows give 600 − 642.5, so the result is 0.
        if (listBase.Count > 0)
        {
            scrollBtmTrans = listBase[0].transform.localScale.y * (float)System.Math.Ceiling(listBase.Count / (float)columnCnt) - scrollBGHeight;
            if (scrollBtmTrans < 0.0f)
            {
                scrollBtmTrans = 0.0f;
            }
        }

        // Window edges in world y; the drag and inertia code keep the content edges inside them.
        dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2.0f;
        dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2.0f;
        
        scrollUpMarkList.SetActive(false);
        if (listBase.Count > 0)
        {
            // The down mark appears only if the last cell's bottom lies more than 30% of a cell
            // height below the window bottom. E.g. with cell height 200 and the bottom 100 below
            // the window, 100 > 60, so it shows.
            if (dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + listBase[listBase.Count - 1].transform.localScale.y * 0.3f)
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
        
        scrollBarList.SetActive(false);
        if (listBase.Count > 0)
        {
            // The bar appears as soon as the last cell's bottom is below the window bottom at all,
            // so it can show while the down mark is still hidden.
            if (dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f)
            {
                scrollBarList.SetActive(true);
            }
        }
        
        Resources.UnloadUnusedAssets();

        /// --ローディング表示--
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// Press feedback: state 1 while pressed. OnBtnUp and OnBtnExit return to state 0, so dragging
    /// off the button does not leave it looking pressed.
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
    /// Leaves the screen: resets the button look, tears down the widget tree through
    /// setActive(false), then switches the game data's friend kind to the friend list. gui's
    /// texture is reset before the teardown, and Unity carries out Destroy at the end of the frame.
    /// </summary>
    public void OnBack(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        gui.ChangeTexture(0);

        setActive(false);

        AppGameData appData = AppFunc.Instance().getGameData();
        appData.setFriendKind(FriendKind.FriendList);
    }
    
    /// <summary>
    /// Switches tabs using the tapped tab's id, which matches a Type value. On a real switch,
    /// inertia is cleared and Update's state sequence restarts at Circle.
    /// </summary>
    public void OnTab(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().debugLog("OnTab");
        
        var appData = AppFunc.Instance().getGameData();

        // 状態が同じなら何もしない
        if ((int)type == gui.id)
        {
            return;
        }
        
        type = (Type)gui.id;

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        impact = 0.0f;

        scene = Scene.Circle;
    }

    /// <summary>
    /// Handles a tap on a user's row unless the touch was a drag. It selects the user by gui.id,
    /// which setList sets to the row's userList index.
    /// </summary>
    public void OnListTapUser(GUI3DTextureBase gui)
    {
        if (!isDraged)
        {
            var appData = AppFunc.Instance().getGameData();
            AppUserData userData = AppFunc.Instance().getUserData();
            
            // Rejects taps whose y lies outside the window. Input.mousePosition.y minus half the
            // screen height is compared in the same space as the window's world y; e.g. on a
            // 960-pixel screen, a pointer at 100 maps to −380.
            if (parentScrollBG.transform.position.y - scrollBGHeight / 2.0f > Input.mousePosition.y - appData.m_screen_height/2.0f ||
                parentScrollBG.transform.position.y + scrollBGHeight / 2.0f < Input.mousePosition.y - appData.m_screen_height/2.0f)
            {
                return;
            }

            // 全体の1/10以上動いた場合は、スクロールと判断する。
            if (System.Math.Abs(initTouchPos - Input.mousePosition.y) > appData.m_screen_height / 10.0f)
            {
                // E.g. on a 960-pixel-high screen, more than 96 pixels of movement since
                // touch-down rejects the tap.
                return;
            }

            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            gui.ChangeTexture(0);
            
            CommonFunc.Instance().debugLog("OnListTapUser");
            
            if (type == Type.Apply)
            {
                // On the sent tab, entries with status 3 or 4 record prop_code (0 for 3, 1 for 4)
                // and return without setting the selected user. All other accepted taps store the
                // user id through setSelectUserId.
                if (userList[gui.id].send_proposal_status == 3 ||
                    userList[gui.id].send_proposal_status == 4)
                {
                    if (userList[gui.id].send_proposal_status == 3)
                    {
                        prop_code = 0;
                    } else {
                        prop_code = 1;
                    }
                    Hashtable ht = new Hashtable();
                    ht.Add("tuid", userList[gui.id].user_id.ToString());
                    return;
                }
            }

            appData.setSelectUserId(userList[gui.id].user_id);
        }
    }
    
    /// <summary>
    /// The left button (id 0) lowers page, floored at 0; any other id raises it, capped at
    /// total_pages, so with total_pages 3 a page of 3 stays 3. Update's state sequence then
    /// restarts at Circle.
    /// </summary>
    public void OnPageBtn(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        
        gui.ChangeTexture(0);

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        if (gui.id == 0)
        {
            CommonFunc.Instance().debugLog("OnPageLeft");
            page--;
            if (page <= 0) {
                page = 0;
            }
        }
        else
        {
            CommonFunc.Instance().debugLog("OnPageRight");
            page++;
            if (page >= total_pages) {
                page = total_pages;
            }
        }
        
        scene = Scene.Circle;
    }
    
    /// <summary>
    /// Starts a touch: records the start y for both the drag delta and the tap distance check,
    /// marks the touch as not dragged yet, and stops any inertia still running.
    /// </summary>
    public void OnListDown(GUI3DTextureBase gui)
    {
        pastY = Input.mousePosition.y;
        isDraged = false;
        initTouchPos = Input.mousePosition.y;
        isInitTap = true;
        impact = 0.0f;
        isImpact = false;
    }

    /// <summary>
    /// Release hands the last drag delta, held in impact, to Update, which keeps scrolling with it
    /// while it decays.
    /// </summary>
    public void OnListUp(GUI3DTextureBase gui)
    {
        isImpact = true;
    }

    /// <summary>
    /// Runs the same drag, window and distance checks as OnListTapUser, but an accepted tap only
    /// hides the indicator and plays the tap sound.
    /// </summary>
    public void OnListTap(GUI3DTextureBase gui)
    {
        if (!isDraged)
        {
            var appData = AppFunc.Instance().getGameData();
            
            if (parentScrollBG.transform.position.y - scrollBGHeight / 2.0f > Input.mousePosition.y - appData.m_screen_height/2.0f ||
                parentScrollBG.transform.position.y + scrollBGHeight / 2.0f < Input.mousePosition.y - appData.m_screen_height/2.0f)
            {
                return;
            }

            // 全体の1/10以上動いた場合は、スクロールと判断する。
            if (System.Math.Abs(initTouchPos - Input.mousePosition.y) > appData.m_screen_height / 10.0f)
            {
                return;
            }

            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
        }
    }

    /// <summary>
    /// Scrolls listParent by the pointer's y change since the previous event, clamped so the
    /// content cannot be pulled past the window edges. It then updates the scroll marks and stores
    /// the delta for release inertia.
    /// </summary>
    void OnListDrag(GUI3DTextureBase gui)
    {
        nowY = Input.mousePosition.y;

        float usedDragLmtTop;
        if (listBase.Count > 0)
        {
            // The content's top edge is the first cell's top and its bottom edge the last cell's
            // bottom; with no rows, the window edges stand in.
            usedDragLmtTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
        }
        else
        {
            usedDragLmtTop = dragLmtTop;
        }

        float usedDragLmtBottom;
        if (listBase.Count > 0)
        {
            usedDragLmtBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
        }
        else
        {
            usedDragLmtBottom = dragLmtBottom;
        }
        
        // If moving by the delta would bring the content top below the window top, the list snaps
        // to 0. Otherwise, if the content bottom would rise above the window bottom, it snaps to
        // scrollBtmTrans. E.g. at rest, with both tops at 321, a delta of −20 gives 321 > 301, so
        // it stays at 0.
        if (dragLmtTop > usedDragLmtTop + (nowY - pastY) ||
            dragLmtBottom < usedDragLmtBottom + (nowY - pastY))
        {
            if (dragLmtTop > usedDragLmtTop + (nowY - pastY))
            {
                moveY = 0.0f;
            }
            else
            {
                moveY = scrollBtmTrans;
            }
        }
        else
        {
            moveY = listParent.transform.localPosition.y + (nowY - pastY);
            isDraged = true;
        }
        
        listParent.transform.localPosition =  new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

        // For this event the drag flag ends up as whether the pointer moved since the previous
        // event, replacing the value set in the branch above; the dead-zone check below may still
        // clear it.
        isDraged = !(pastY == nowY);
        
        // 初回起動時スライド動作
        if (isInitTap)
        {
            float dis;
            if (initTouchPos > nowY)
            {
                dis = initTouchPos - nowY;
            }
            else
            {
                dis = nowY - initTouchPos;
            }
            
            // Within 10 units of the touch-down point the touch may still be a tap; e.g. a start
            // of 500 and a current 506 give 6. Once the distance reaches 10, isInitTap is cleared
            // and the dead zone no longer applies to this touch.
            if (dis < 10)
            {
                isDraged = false;
            }
            else
            {
                isInitTap = false;
            }
        }

        impact = nowY - pastY;

        if (listBase.Count > 0)
        {
            // For the marks, the edges are pulled inward by 30% of a cell height, so a mark
            // appears only when more than that is hidden.
            usedDragLmtTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
        }
        else
        {
            usedDragLmtTop = dragLmtTop;
        }
        
        if (listBase.Count > 0)
        {
            usedDragLmtBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
        }
        else
        {
            usedDragLmtBottom = dragLmtBottom;
        }
        
        if (listBase.Count > 0)
        {
            // The marks change only while content lies outside the window by more than that
            // margin. The up mark shows when the content top would be at or above the window top
            // after this delta, and the down mark when the content bottom would be below the
            // window bottom.
            if (dragLmtTop < usedDragLmtTop || dragLmtBottom > usedDragLmtBottom)
            {
                if (dragLmtTop > usedDragLmtTop + (nowY - pastY))
                {
                    scrollUpMarkList.SetActive(false);
                }
                else
                {
                    scrollUpMarkList.SetActive(true);
                }
                
                if (dragLmtBottom <= usedDragLmtBottom + (nowY - pastY))
                {
                    scrollDownMarkList.SetActive(false);
                }
                else
                {
                    scrollDownMarkList.SetActive(true);
                }
            }
        }
        
        // Makes the next event's delta relative to this one.
        pastY = nowY;
    }
    
    /// <summary>
    /// Steps the Scene state machine once per frame; in the Update state it also applies release
    /// inertia and moves the scroll bar.
    /// </summary>
    void Update()
    {
        switch (scene)
        {
        case Scene.Circle:
            // Circle only waits one frame before moving to CircleWait.
            scene = Scene.CircleWait;
            return;
            
        case Scene.CircleWait:
            // CircleWait stays until the ApiRequest singleton's server_request flag is set, then
            // clears the flag and moves on, so each set flag is used up by one pass.
            if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
            {
                CommonFunc.Instance().debugLog("scene SetCircleWait");
                SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
                
                scene = Scene.SetList;
            }
            return;
             
        case Scene.SetList:
            // SetList moves on to UpdateMsk in the next frame, and UpdateMsk hides the load mask
            // before entering the Update state.
            scene = Scene.UpdateMsk;
            return;
            
        case Scene.UpdateMsk:
            AppManager.GetAppManager().loadMaskActive(false);
            scene = Scene.Update;
            return;
            
        case Scene.Update:
            // Inertia applies the same clamp as OnListDrag, using the stored impact in place of
            // the pointer delta, each frame until impact decays to 0.
            if (isImpact)
            {
                var appData = AppFunc.Instance().getGameData();

                float usedDragLmtTop;
                if (listBase.Count > 0)
                {
                    usedDragLmtTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
                }
                else
                {
                    usedDragLmtTop = dragLmtTop;
                }
                
                float usedDragLmtBottom;
                if (listBase.Count > 0)
                {
                    usedDragLmtBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
                }
                else
                {
                    usedDragLmtBottom = dragLmtBottom;
                }

                
                if (dragLmtTop > usedDragLmtTop + impact ||
                    dragLmtBottom < usedDragLmtBottom + impact)
                {
                    if (dragLmtTop > usedDragLmtTop + impact)
                    {
                        moveY = 0.0f;
                    }
                    else
                    {
                        moveY = scrollBtmTrans;
                    }
                }
                else
                {
                    moveY = listParent.transform.localPosition.y + impact;
                    isDraged = true;
                }

                listParent.transform.localPosition =  new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

                if (listBase.Count > 0)
                {
                    usedDragLmtTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
                }
                else
                {
                    usedDragLmtTop = dragLmtTop;
                }
                
                if (listBase.Count > 0)
                {
                    usedDragLmtBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
                }
                else
                {
                    usedDragLmtBottom = dragLmtBottom;
                }
                
                if (listBase.Count > 0)
                {
                    if (dragLmtTop < usedDragLmtTop || dragLmtBottom > usedDragLmtBottom)
                    {
                        if (dragLmtTop > usedDragLmtTop + impact)
                        {
                            scrollUpMarkList.SetActive(false);
                        }
                        else
                        {
                            scrollUpMarkList.SetActive(true);
                        }
                        
                        if (dragLmtBottom < usedDragLmtBottom + impact)
                        {
                            scrollDownMarkList.SetActive(false);
                        }
                        else
                        {
                            scrollDownMarkList.SetActive(true);
                        }
                    }
                }

                // As in OnListDrag, the drag flag reflects whether the last two pointer samples
                // differ.
                isDraged = !(pastY == nowY);
                
                // impact moves toward 0 by m_ScaleGUI per frame, and inertia stops once it reaches
                // or crosses 0. E.g. 5 with scale 1 scrolls for five frames by 5, 4, 3, 2 and 1. A
                // value of exactly 0 takes the else branch and stops at once.
                if (impact > 0.0f)
                {
                    impact -= 1.0f * appData.m_ScaleGUI;
                    if (impact <= 0.0f)
                    {
                        isImpact = false;
                    }
                } else {
                    impact += 1.0f * appData.m_ScaleGUI;
                    if (impact >= 0.0f)
                    {
                        isImpact = false;
                    }
                }
            }
            float barDis = 0;

            // スクロールバーの座標移動
            if (listBase.Count > 0)
            {
                // The bar's offset is the scroll offset scaled from the scrollable range onto the
                // window height. With a range of 357.5, a window of 642.5 and listParent at y
                // 178.75, the bar moves 321.25 below its start. When the content fits, barDis
                // stays 0 and the bar stays at its start.
                float allHeight = listBase[0].transform.localScale.y * (float)System.Math.Ceiling(listBase.Count / (float)columnCnt) - scrollBGHeight;
                if (allHeight > 0)
                {
                    
                    float nowHeight = listParent.transform.position.y;

                    barDis = scrollBGHeight * nowHeight / allHeight;
                }
                
                scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - barDis, scrollBarList.transform.position.z);
            }
            
            return;
        }
    }

    /// <summary>
    /// Tutorial step that shows the supplied users, keeping the list object itself. It gives the
    /// first user a received-proposal expiry 23 h 59 min 59 s from now with status 1, hides the
    /// cursor and rebuilds the list. listData must have at least one entry.
    /// </summary>
    public void setTutoPropose060(List<FriendUser> listData)
    {
        userList = listData;

        /// 有効期限
        System.DateTime expiryDate = System.DateTime.Now.AddHours(23.0).AddMinutes(59.0).AddSeconds(59.0);
        // The date parts are joined without zero padding, so a time of 09:05:03 prints as 9:5:3.
        userList[0].recv_proposal_expiry = expiryDate.Year + "-" + expiryDate.Month + "-" + expiryDate.Day + " " + expiryDate.Hour + ":" + expiryDate.Minute + ":" + expiryDate.Second;
        /// リクエスト状態
        userList[0].recv_proposal_status = 1;
        
        tutoCursor.SetActive(false);
        
        setList();
    }

    /// <summary>
    /// Points the cursor at the first row and replaces that cell's handlers with press visuals plus
    /// a tap action. The tap advances the tutorial to nextTutoScene and opens the friend popup for
    /// userList[0]. It requires setList to have built at least one row.
    /// </summary>
    public void setTutoPropose070(TutorialPropose.Scene nextTutoScene)
    {
        // The cursor goes to the first cell's lower-right corner.
        tutoCursor.transform.position = listBase[0].transform.position;
        tutoCursor.transform.Translate(listBase[0].transform.localScale.x / 2.0f, -listBase[0].transform.localScale.y / 2.0f, -0.0002f);
        tutoCursor.SetActive(true);
        
        var guiT = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        guiT.onDown = OnBtnDown;
        guiT.onUp = OnBtnUp;
        guiT.onExit = OnBtnExit;
        guiT.onUpAsButton = (g) => {
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            parentBase.tutorialPropose.scene = nextTutoScene;
            var friendListPopup = parentBase.tutoFriendListPopup;
            friendListPopup.proposeFlag = true;
            friendListPopup.SetFriendUserData(userList[0]);
            friendListPopup.SetState(TutoFriendListPopup.State.Friend);
            friendListPopup.setActive(true);
            friendListPopup.Rise();
            // The popup receives the first row's widgets with the same parentBase offset fractions
            // that setList used to lay each one out; the cell itself is passed with 0.5 and 0.8.
            friendListPopup.SetObject(listBase[0],                 0.5f,                  0.8f, listBase[0].transform.position.z);
            friendListPopup.SetSubObject(listName[0],                      parentBase.vecName.x,             parentBase.vecName.y,             listName[0].transform.position.z);
            friendListPopup.SetSubObject(listLevel[0],                     parentBase.vecFarmLevel.x,        parentBase.vecFarmLevel.y,        listLevel[0].transform.position.z);
            friendListPopup.SetSubObject(listKLevel[0],                    parentBase.vecMarriageLevel.x,    parentBase.vecMarriageLevel.y,    listKLevel[0].transform.position.z);
            friendListPopup.SetSubObject(listWishType[0],                  parentBase.vecFriendShip.x,       parentBase.vecFriendShip.y,       listWishType[0].transform.position.z);
            friendListPopup.SetSubObject(listLastLogin[0],                 parentBase.vecTime.x,             parentBase.vecTime.y,             listLastLogin[0].transform.position.z);
            friendListPopup.SetSubObject(listFaceBG[0],                    parentBase.vecFaceBG.x,           parentBase.vecFaceBG.y,           listFaceBG[0].transform.position.z);
            friendListPopup.SetSubObject(listFace[0],                      parentBase.vecFace.x,             parentBase.vecFace.y,             listFace[0].transform.position.z);
            friendListPopup.SetSubObject(listMarriage[0],                  parentBase.vecCoupleMark.x,       parentBase.vecCoupleMark.y,       listMarriage[0].transform.position.z);
            friendListPopup.SetSubObject(listRequestTime[0],               parentBase.vecRequestTime.x,      parentBase.vecRequestTime.y,      listRequestTime[0].transform.position.z);

            tutoCursor.SetActive(false);
        };

        listBase[0].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(guiT);
    }
    
    /// <summary>
    /// Empties the list and rebuilds it, so the empty-list message and zero counts appear, then
    /// points the flipped cursor at the back button and uncovers that button. The back button's
    /// handlers are replaced, so its tap advances the tutorial to nextTutoScene and restores the
    /// curtain instead of running OnBack.
    /// </summary>
    public void setTutoPropose110(TutorialPropose.Scene nextTutoScene)
    {
        userList.Clear();
        setList();
        tutoCursor.GetComponent<SsSprite>().hFlip = true;
        // The cursor sits at the back button's lower-left corner, with hFlip mirroring the arrow
        // for this side.
        tutoCursor.transform.position = backBtn.transform.position;
        tutoCursor.transform.Translate(-backBtn.transform.localScale.x / 2.0f, -backBtn.transform.localScale.y / 2.0f, -0.0002f);
        tutoCursor.SetActive(true);
        backBtnCur.SetActive(false);

        var guiT = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        guiT.onDown = OnBtnDown;
        guiT.onUp = OnBtnUp;
        guiT.onExit = OnBtnExit;
        guiT.onUpAsButton = (g) => {
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            
            parentBase.tutorialPropose.scene = nextTutoScene;

            tutoCursor.SetActive(false);
            backBtnCur.SetActive(true);
        };
        
        backBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(guiT);
    }
}
