/*
 * Runs the voting screen of a ranking event. It packs every GUI image into one runtime atlas,
 * builds a horizontal strip of entrant cards, and lets the user scroll it, filter it, switch
 * between the entry view and the already-voted view, and send votes. A scene state machine in
 * Update drives the network flow: ranking.list, then avacon.get_entrant. The entrant callback
 * fills the shared data fields and calls setList, which rebuilds the parallel card lists. Touch
 * handlers attached at creation time write drag state (pastY, nowY, impact, isImpact) that Update
 * reads to keep the strip coasting and clamped. The order is Instantiate, then setActive(true),
 * which builds the GUI through InitView, and then setting scene to Ranking; calling setList before
 * InitView would reach GUI objects that do not exist yet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using MiniJSON;
using ICSharpCode.SharpZipLib.GZip;

/*
 * ユーザ投票シーン
 */
public class RankingVote : MonoBehaviour
{
    //==========================================================================
    // クラス変数

    // シーン
    public enum Scene
    {
        /// <summary>
        /// Update walks these states in numeric order: Ranking, RankingWait, SetList, SetListWait,
        /// UpdateMsk, then Update, where it stays. Setting scene back to Ranking, as OnUpdate,
        /// OnChange, OnEntryList and the vote error dialog do, runs the whole request chain again
        /// and rebuilds the list.
        /// </summary>
        Ranking = 0,		// ランキング初期化
        RankingWait = 1,	// ランキング初期化完了待ち

        SetList = 2,		// 初期化
        SetListWait = 3,	// 初期化完了待ち

        UpdateMsk = 4,		// 画面リセット
        Update = 5,			// 表示
    };
    
    // リスト用テクスチャ
    public List<GameObject> scrollBGs = new List<GameObject>();
    /// <summary>
    /// Init resets the scrollBGs list and creates matScrollBG; InitView creates this container
    /// under GUI on each activation.
    /// </summary>
    public GameObject parentScrollBG = null;
    public Material matScrollBG = null;
    /// <summary>
    /// Init multiplies these values by m_ScaleGUI in place. InitView and setList derive the card
    /// size from them with the factor background height × 0.6218 / scrollBGHeight. The result is a
    /// card 0.6218 of the background height that keeps the 156:175 ratio. For example, a background
    /// 1000 high gives a card 621.8 high and about 554.3 wide.
    /// </summary>
    public float scrollBGWidth = 156.0f;
    public float scrollBGHeight = 175.0f;

    public List<GameObject> scrollBGsScroll = new List<GameObject>();
    public GameObject parentScrollBGScroll = null;
    public Material matScrollBGScroll = null;
    /// <summary>
    /// Init multiplies these in place by the screen rect width and height, not by the GUI scale
    /// used for scrollBGWidth.
    /// </summary>
    public float scrollBGScrollWidth = 156.0f;
    public float scrollBGScrollHeight = 175.0f;

    // 初期作成フラグ
    public bool initCreateFlag = true;
    
    // マスクフラグ
    public bool maskFlag = false;
    
    // シーン
    public Scene scene = Scene.Update;

	//何もないオブジェクト
	public GameObject nullObj = null;

    // 親
    public RankingBase parentBase { get; private set; }

    // タッチ
    public float initTouchPos = 0.0f;	// タッチ座標
	/// <summary>
	/// Set by OnListDown. While the pointer stays under 10 units from initTouchPos, OnListDrag
	/// forces isDraged to false; the first larger move clears this flag.
	/// </summary>
	public bool isInitTap = false;

	/// <summary>
	/// Holds the pointer x delta of the latest drag frame. After release, Update keeps adding it to
	/// the strip position and moves it toward zero by m_ScaleGUI each frame. With impact 5 and
	/// scale 1, the strip coasts 5+4+3+2+1 = 15 units and then stops.
	/// </summary>
	public float impact = 0;
	/// <summary>
	/// OnListUp sets this to true, and Update applies coasting only while it stays true; OnListDown
	/// clears it so a new touch stops any coast.
	/// </summary>
	public bool isImpact = false;

    /// <summary>
    /// The largest leftward offset of listParent, computed in setList as total card span minus
    /// viewport width and clamped at zero. Drag and coast clamp moveY to -scrollBtmTrans at the end
    /// of the strip.
    /// </summary>
    public float scrollBtmTrans = 0.0f;

    /// <summary>
    /// Captured in InitView once the scroll bar is placed; Update moves the bar horizontally
    /// relative to this point.
    /// </summary>
    public Vector3 scrollBarInitPos;

    /// <summary>
    /// The index in this array is the atlas index. Each _nos array names images by these indices,
    /// and rectUVs keeps the same order because PackTextures returns one rect per input texture.
    /// </summary>
    public string[] textureImagePaths= null;
    /// <summary>
    /// Filled from Resources only long enough to pack the atlas, then every slot is set to null.
    /// </summary>
    public Texture2D[] texBase = null;
    /// <summary>
    /// The packed atlas. This component owns it and destroys it in setActive(false) and in
    /// OnDestroy.
    /// </summary>
    public Texture2D texMain = null;
    /// <summary>
    /// UV rects into texMain, one per textureImagePaths entry, in the same order.
    /// </summary>
    public Rect[] rectUVs = null;
    /// <summary>
    /// InitView replaces this with the background renderer's sharedMaterial, and later widgets are
    /// built with that material.
    /// </summary>
    public Material baseMaterial = null;
	/// <summary>
	/// Taken from the renderer of the empty nullObj text, then handed to every later text object.
	/// </summary>
	public Material baseTextMaterial=null;
	
	// GUI
	public GameObject GUI { get; private set;}
    /// <summary>
    /// Each of these objects is a child of GUI. setActive(false) destroys GUI, so they are rebuilt
    /// by InitView on every activation.
    /// </summary>
    public GameObject background { get; private set; }
	public GameObject scrollBG { get; private set;}
	public GameObject scrollBGScroll { get; private set;}
    public GameObject banner { get; private set; }
    public GameObject title { get; private set; }
    public GameObject period { get; private set; }
    public GameObject explainBG { get; private set; }
    public GameObject explainText0 { get; private set; }
    public GameObject explainText1 { get; private set; }
	public GameObject backBtn { get; private set;}
	public GameObject updateBtn { get; private set;}
	public GameObject searchBtn { get; private set;}
	public GameObject voteBtn { get; private set;}
    public GameObject entryBtn { get; private set; }
	/// <summary>
	/// votedChangeBtn is created with id 1 and entryChangeBtn with id 0. OnChange casts the pressed
	/// button's id straight to VoteKind.
	/// </summary>
	public GameObject votedChangeBtn { get; private set;}
	public GameObject entryChangeBtn { get; private set;}
	/// <summary>
	/// allEntryBtn has id 0, upperEntryBtn id 1 and friendEntryBtn id 2. OnEntryList casts the id
	/// straight to VoteEntryFilterKind.
	/// </summary>
	public GameObject allEntryBtn { get; private set;}
	public GameObject friendEntryBtn { get; private set;}
	public GameObject upperEntryBtn { get; private set;}
	public GameObject voteNumBG { get; private set;}
    public GameObject voteNumText0 { get; private set; }
    public GameObject voteNumText1 { get; private set; }
    /// <summary>
    /// Each curtain holds four texture rects. Texture 0 is used for the All filter, 1 for the Voted
    /// view, 2 for the Upper filter, and 3 for any other filter.
    /// </summary>
    public GameObject curtainUp { get; private set; }
    public GameObject curtainLeft { get; private set; }
    public GameObject curtainRight { get; private set; }

    // エントリーリスト
	public List<GameObject> listBase { get; private set;}
	/// <summary>
	/// These lists and listBase are appended in lockstep by setList, one element per entrant. Index
	/// i in any of them belongs to rankVoteEntryUserInfoList[i].
	/// </summary>
	public List<GameObject> listAvatar { get; private set;}
    public List<GameObject> listAvaBG { get; private set; }
    public List<GameObject> listAvaFT { get; private set; }
	public List<GameObject> listName { get; private set; }
	public List<GameObject> listNameBG { get; private set; }
	public List<GameObject> listSense { get; private set; }
	public List<GameObject> listSenseBG { get; private set; }
    public List<GameObject> listSenseTitle { get; private set; }
    /// <summary>
    /// Each vote button is created with its entrant index as id, which OnVote uses to pick the
    /// entrant.
    /// </summary>
    public List<GameObject> listVoteBtn { get; private set; }
    public List<GameObject> listVotedBtn { get; private set; }
    public List<GameObject> listAvaFrame { get; private set; }

    // リスト用
    public GameObject leftBtn { get; private set; }
    public GameObject rightBtn { get; private set; }
    public GameObject scrollBarList { get; private set; }
    public GameObject scrollUpMark { get; private set; }
    public GameObject scrollDownMark { get; private set; }
	/// <summary>
	/// Parent of every card object and of the invisible drag surface. Scrolling only changes its
	/// localPosition.x.
	/// </summary>
	public GameObject listParent { get; private set;}
    public GameObject explainListText { get; private set; }
    /// <summary>
    /// Set by the drag code. OnListTap ignores a tap while it is true.
    /// </summary>
    public bool isDraged { get; private set; }
    /// <summary>
    /// Holds the horizontal offset written to listParent.localPosition.x, always between
    /// -scrollBtmTrans and the start position 0 when clamped.
    /// </summary>
    public float moveY { get; private set; }
    public float initPosY { get; private set; }
    /// <summary>
    /// Pointer x from the previous drag event; each OnListDrag ends by copying nowY into it.
    /// </summary>
    public float pastY { get; private set; }
    /// <summary>
    /// dragLmtTop and dragLmtBottom are the left and right world x edges of the scrollBG viewport,
    /// set in setList.
    /// </summary>
    public float dragLmtTop { get; private set; }
    public float dragLmtBottom { get; private set; }
    public float nowY { get; private set; }
    /// <summary>
    /// setList resets this to 0 on every rebuild.
    /// </summary>
    public int selectIdx = 0;						// 選択インデックス(ランキングでのインデックス)
    /// <summary>
    /// Written by OnVote from the button id and read by getRequestVoteUser to find the entrant the
    /// vote went to.
    /// </summary>
    public int selectListIdx = 0;					// 選択インデックス(リストでのインデックス)

    // 表示リスト
    public List<RankingRegularInfo> rankRegularInfoList = null;
    /// <summary>
    /// Both ranking lists are cleared and refilled by getRequestRankingList from the regular and
    /// special arrays of the response.
    /// </summary>
    public List<RankingSpecialInfo> rankSpecialInfoList = null;
    /// <summary>
    /// Filled from the avacon object of a get_entrant response. Its entry and vote date ranges
    /// control the entry button and vote buttons, and entryItemId names the avatar shown in entry
    /// and vote results.
    /// </summary>
    public RankingVoteEntrant rankVoteEntrant = null;
    /// <summary>
    /// Entrants to display, in server order; setList builds one card per element.
    /// </summary>
    public List<RankingVoteEntryUserInfo> rankVoteEntryUserInfoList = null;

    // データ
	public int ticketNum = 0;
    /// <summary>
    /// Chooses the entry button texture in setVoteEntryBtn, and whether that button has any touch
    /// handlers.
    /// </summary>
    public bool isEntry = false;
    /// <summary>
    /// Parsed from atr in the entrant response and passed to the entry popup.
    /// </summary>
    public int atrNum = 0;

	public string searchName = null;
	/// <summary>
	/// getServerVoteUserSearch sends searchName when it is not empty and searchId only otherwise;
	/// InitView resets both to empty.
	/// </summary>
	public string searchId = null;

	/// <summary>
	/// Sent as the ouid parameter of avacon.vote.
	/// </summary>
	public int voteUserId = 0;

    /// <summary>
    /// Sent as the filter parameter of get_entrant. InitView resets it to All on each activation,
    /// and OnEntryList changes it.
    /// </summary>
    public VoteEntryFilterKind entryFilterKind = VoteEntryFilterKind.All;
    /// <summary>
    /// These are the two row heights captured from the initial all and upper buttons.
    /// setVoteEntryFilterBtn puts whichever two filter buttons are visible onto these rows.
    /// </summary>
    public float entryFilterBtnPosY0 = 0.0f;	// 0:全体
    public float entryFilterBtnPosY1 = 0.0f;	// 1:上位、またはフレンド

    //==========================================================================
    // インスタンス生成

    #region インスタンス生成
	public static RankingVote Instantiate(RankingBase parent)
	{
		// Builds the host object under the parent's GUI and runs Init, which leaves it inactive.
		// The caller must call setActive(true) to build the view.
		GameObject g = new GameObject("RankingVote");
		g.transform.parent = parent.GUI.transform;
		g.AddComponent<RankingVote>();
		g.GetComponent<RankingVote>().Init(parent);
		return g.GetComponent<RankingVote>();
	}
    #endregion

    //==========================================================================
    // クラスメソッド

    //-------------------------------------
    // 初期化
    //-------------------------------------

    #region 初期化
	public void Init(RankingBase parent)
	{
        // The sizes are scaled in place, so a second Init on the same component would scale them
        // again.
        scrollBGWidth *= AppFunc.Instance().getGameData().m_ScaleGUI;
        scrollBGHeight *= AppFunc.Instance().getGameData().m_ScaleGUI;
        scrollBGs = new List<GameObject>();
        matScrollBG = CommonFunc.Instance().createMaterial(1.0f);

        scrollBGScrollWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGScrollHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        scrollBGsScroll = new List<GameObject>();
        matScrollBGScroll = CommonFunc.Instance().createMaterial(1.0f);

		// Update is the idle state here; no request is sent until something sets scene to Ranking.
		scene = Scene.Update;
		// 親
		parentBase = parent;
		
		// エントリーリスト
		listBase = new List<GameObject>();
		listAvatar = new List<GameObject>();
        listAvaBG = new List<GameObject>();
        listAvaFT = new List<GameObject>();
		listName = new List<GameObject>();
		listNameBG = new List<GameObject>();
		listSense = new List<GameObject>();
		listSenseBG = new List<GameObject>();
        listSenseTitle = new List<GameObject>();
        listVoteBtn = new List<GameObject>();
        listVotedBtn = new List<GameObject>();
        listAvaFrame = new List<GameObject>();

        // 表示リスト
        rankRegularInfoList = new List<RankingRegularInfo>();
        rankSpecialInfoList = new List<RankingSpecialInfo>();
        rankVoteEntrant = new RankingVoteEntrant();
        rankVoteEntryUserInfoList = new List<RankingVoteEntryUserInfo>();

        // 非表示
        gameObject.SetActive(false);
	}
	
	#endregion
	
    //-------------------------------------
    // クリア
    //-------------------------------------

    #region クリア
	public void OnDestroy()
	{
		// Releases the atlas and materials, then runs the hide path of setActive, which also
		// destroys the GUI tree and shows the short menu.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	#endregion

    //-------------------------------------
    // 表示周り
    //-------------------------------------

    #region 表示設定
	public void setActive(bool isActive)
	{
		// Hiding destroys the atlas, materials and the whole GUI tree, so every show rebuilds
		// everything through InitView. Both paths call shortMenuActive(true, false).
		gameObject.SetActive(isActive);
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(listParent);
			
			Destroy(GUI);
			parentBase.shortMenu.shortMenuActive(true, false);
		}else{
			InitView();

			// Runs after InitView has dropped its texBase references, so the source textures
			// loaded for packing can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}
    #endregion

    #region 初期化
	/// <summary>
	/// Builds the whole static GUI. It loads and packs every image into one atlas, then creates
	/// each widget from atlas rects with the shared material and positions it relative to the
	/// screen or to an earlier widget. One texBtn delegate object is reconfigured before each group
	/// of Instantiate calls, which decides which handlers a widget gets. Nearly all widgets start
	/// hidden; setList later decides what to show.
	/// </summary>
	public void InitView()
	{
        AppFunc.Instance().getGameData().m_naviKind = NaviKind.Vote;

        // ゲームデータの取得
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        // 押下イベント
        GUIDefine.OnMouseDelegate<GUI3DTextBase>   textBtn = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 scale = new Vector3(0.0f, 0.0f, 0.0f);
		
		// Each activation starts from the All filter, so the first get_entrant request sends that
		// filter.
		entryFilterKind = VoteEntryFilterKind.All;
        
		//
		// ジェネレーション
		//=============================
		GUI = new GameObject("GUI");
		// Everything below hangs under GUI, so destroying GUI in setActive(false) removes the
		// whole screen at once.
		GUI.transform.parent=this.transform;

		// listParent is a child of GUI and holds every card; scrolling moves only this object.
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;

        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;

        parentScrollBGScroll = new GameObject("parentScrollBGScroll");
        parentScrollBGScroll.transform.parent = GUI.transform;

		// Clears any earlier search so the next get_entrant request is not narrowed.
		searchName = string.Empty;
		searchId = string.Empty;
        voteUserId = 0;

        initCreateFlag = false;

        //-------------------------------------
        // パッキング
        //-------------------------------------
        textureImagePaths = new string[]{
            "Image/GUI/Window/window_042",		// 0
			"Image/null",                       // 1

            "Image/GUI/Item/banner_null",		// 2
            "Image/GUI/Parts/parts_002",		// 3
            "Image/GUI/Parts/parts_003",		// 4
            "Image/GUI/Item/scrollMark",        // 5

            "Image/GUI/Button/button_213_0",    // 6
            "Image/GUI/Button/button_213_1",    // 7
            "Image/GUI/Button/button_209_0",    // 8
            "Image/GUI/Button/button_209_1",    // 9
            "Image/GUI/Button/button_055_0",    // 10
            "Image/GUI/Button/button_055_1",    // 11
            "Image/GUI/Button/button_219_0",    // 12
            "Image/GUI/Button/button_219_1",    // 13
            "Image/GUI/Button/button_216_0",    // 14
            "Image/GUI/Button/button_216_1",    // 15

            "Image/GUI/Parts/parts_092",        // 16
            "Image/GUI/Parts/parts_093",        // 17
            "Image/GUI/Parts/parts_024",        // 18
            "Image/GUI/Parts/parts_095",        // 19

            "Image/avatar/ava_white",           // 20
			"Image/null",						// 21
			"Image/GUI/Parts/parts_154",		// 22

            "Image/GUI/Button/button_214_0",    // 23
            "Image/GUI/Button/button_214_1",    // 24
            "Image/GUI/Button/button_218_0",    // 25
            "Image/GUI/Button/button_218_1",    // 26
            "Image/GUI/Button/button_217_0",    // 27
            "Image/GUI/Button/button_217_1",    // 28

            "Image/GUI/Parts/parts_101",        // 29
            "Image/GUI/Parts/parts_069",        // 30

            "Image/GUI/Button/button_336_0",    // 31
            "Image/GUI/Button/button_336_1",    // 32
            "Image/GUI/Button/button_337_0",    // 33
            "Image/GUI/Button/button_337_1",    // 34
            "Image/GUI/Parts/parts_069",        // 35

            "Image/GUI/Parts/parts_092_1",	    // 36
            "Image/GUI/Parts/parts_093_1",	    // 37
            "Image/GUI/Parts/parts_155",	    // 38

            "Image/GUI/Button/button_cnt_001",      // 39
            "Image/GUI/Button/button_cnt_001_1",    // 40
            
            "Image/GUI/Button/button_cnt_003",      // 41
            "Image/GUI/Button/button_cnt_003_1",    // 42

            "Image/GUI/Button/button_cnt_002",      // 43
            "Image/GUI/Button/button_cnt_002_1",    // 44

            "Image/GUI/Parts/parts_cnt_002",    // 45
            "Image/GUI/Parts/parts_cnt_004",    // 46
            "Image/GUI/Parts/parts_cnt_001",    // 47
            "Image/GUI/Parts/parts_cnt_003",    // 48
        };

        // テクスチャをパッキングする
        texBase = new Texture2D[textureImagePaths.Length];
        // Index 1 and index 21 both load the same path.
        for (int i = 0; i < textureImagePaths.Length; i++) {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i] );
        }

        // テクスチャインポータのReadable / Write Enabled項目が
        // OFFだとパックに失敗するが、メモリが4倍必要になる
        texMain = new Texture2D(0, 0);
        // Padding is 1 pixel and the atlas is at most 4096 pixels on a side. With false as the
        // last argument, the packed texture stays readable.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        // 指定したテクスチャーリストをアトラス化して、Rectの配列にして返す
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //メモリ開放(マテリアルにコンバートした後はメモリを開放して良い)
        for (int i = 0; i < textureImagePaths.Length; i++) {
            texBase[i] = null;
        }
        // The source textures are no longer referenced from texBase, and they are collected here
        // before widget creation adds more allocations.
        System.GC.Collect();
        
        //=============================
        // 各画像格納
        //=============================
        // 共通
        Rect[] _rectsInfo = new Rect[1];
        int[] _nos = new int[1];
        // _nos keeps its default single 0, so the background uses atlas index 0; the Rect[1]
        // created above is replaced by the returned array.
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        background = GUI3DTextureBase.Instantiate(
            0, 
            new Vector3(0.0f, 0.0f, 10.0f),
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI, 
            texBtn,
            GUIDefine.GUIAnchor.MiddleCenter,
            false
        );
        // Layer 2 is Unity's built-in Ignore Raycast layer; the buttons created below are not
        // moved onto it.
        background.layer = 2;
        background.transform.parent = GUI.transform;
        // Later widgets are built from the same material instance the background renders with.
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // 汎用ボタン
        nullObj = GUI3DTextBase.Instantiate(
            0,
            string.Empty,
            scale,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            10,
            Color.black,
            textBtn,
            null
        );
        nullObj.layer = 2;
        nullObj.transform.parent = GUI.transform;
		baseTextMaterial=nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // 帯
        _rectsInfo = new Rect[4];
        // Four rects per curtain let setListChangeInfo and setVoteEntryFilterBtn switch among
        // textures 0 to 3 without rebuilding the object.
        _nos = new int[] { 16, 36, 45, 47};
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        curtainUp = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        curtainUp.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(0.5f, 1.0f, background.transform.position.z - 2));
        // Moves the curtain down by half its height so its top edge sits at the point
        // setGUI3DPosition returned; the small negative z draws it in front of the background.
        curtainUp.transform.Translate(
            0.0f,
            -curtainUp.transform.localScale.y / 2,
            -0.0001f);
        curtainUp.layer = 2;
        curtainUp.transform.parent = GUI.transform;

        _rectsInfo = new Rect[4];
        _nos = new int[] { 17, 37, 46, 48};
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        curtainLeft = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        curtainLeft.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(0.0f, 1.0f, curtainUp.transform.position.z));
        curtainLeft.transform.Translate(
            curtainLeft.transform.localScale.x / 2,
            -curtainLeft.transform.localScale.y / 2,
            0.0001f);
        curtainLeft.layer = 2;
        curtainLeft.transform.parent = GUI.transform;

        _rectsInfo = new Rect[4];
        _nos = new int[] { 17, 37, 46, 48 };
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        curtainRight = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        curtainRight.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(1.0f, 1.0f, curtainUp.transform.position.z));
        curtainRight.transform.Translate(
            -curtainRight.transform.localScale.x / 2,
            -curtainRight.transform.localScale.y / 2,
            0.0001f);
        // Negating the x scale mirrors the right curtain, so it reuses the left curtain's
        // textures.
        curtainRight.transform.localScale = new Vector3(-curtainRight.transform.localScale.x, curtainRight.transform.localScale.y, curtainRight.transform.localScale.z);
        curtainRight.layer = 2;
        curtainRight.transform.parent = GUI.transform;

        _rectsInfo = new Rect[1];
	   _nos = new int[] { 2 };
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        banner = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        banner.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(0.0f, 1.0f, curtainUp.transform.position.z));
        // The banner is shrunk to 80% before the corner translate, so the half-size offsets match
        // the reduced size.
        banner.transform.localScale = new Vector3(banner.transform.localScale.x * 0.8f, banner.transform.localScale.y * 0.8f, banner.transform.localScale.z);
        banner.transform.Translate(
            banner.transform.localScale.x / 2,
            -banner.transform.localScale.y / 2, 
            -0.0001f);
        banner.layer = 2;
        banner.transform.parent = GUI.transform;
        banner.SetActive(false);

        //リスト用
		_rectsInfo = new Rect[1];
		_nos = new int[] {20};
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        scrollBG = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        scrollBG.transform.position = background.transform.position;
		// For example, a background 1000 high gives a factor of 621.8 / scrollBGHeight, which
		// makes the viewport 621.8 high with the 156:175 ratio kept.
		float _scale = (background.transform.localScale.y * 0.6218f / this.scrollBGHeight);
		scrollBG.transform.localScale = new Vector3(this.scrollBGWidth * _scale, this.scrollBGHeight * _scale, scrollBG.transform.localScale.z);
		scrollBG.transform.Translate(
			0.0f,
            0.0f,
			-0.0001f);
		scrollBG.transform.parent = GUI.transform;
        scrollBG.layer = 2;
        scrollBG.SetActive(false);

        //ドラッグビュー
		texBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
		texBtn.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
		texBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);

        //リスト用
		_rectsInfo = new Rect[1];
		_nos = new int[] {20};
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        scrollBGScroll = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        // An invisible copy of the viewport placed inside listParent. setList stretches it across
        // all cards so a drag that starts in a gap between cards still reaches OnListDown,
        // OnListDrag and OnListUp.
        scrollBGScroll.transform.position = scrollBG.transform.position;
        scrollBGScroll.transform.localScale = scrollBG.transform.localScale;
        scrollBGScroll.transform.parent = listParent.transform;
		scrollBGScroll.renderer.enabled=false;	//表示ない

        //ドラッグビュー
		texBtn.onDown = null;
		texBtn.onDrag = null;
		texBtn.onUp = null;

        // マーク
        _rectsInfo = new Rect[1];
        _nos = new int[] { 3 };
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        scrollUpMark = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        scrollUpMark.transform.position = new Vector3(background.transform.position.x, background.transform.position.y, curtainUp.transform.position.z);
        scrollUpMark.transform.localScale = new Vector3(scrollUpMark.transform.localScale.x * 2.0f, scrollUpMark.transform.localScale.y * 2.0f, scrollUpMark.transform.localScale.z);
        // Puts the mark just inside the left edge of the background. For example, a background
        // 1000 wide and a mark 40 wide give -500 + 20 = -480.
        float transX = -background.transform.localScale.x * 0.5f + scrollUpMark.transform.localScale.x / 2;
        float transY = 0.0f;
        scrollUpMark.transform.Translate(transX, transY, -0.00049999997f);
        scrollUpMark.transform.parent = GUI.transform;
        scrollUpMark.layer = 2;
        scrollUpMark.SetActive(false);

        _rectsInfo = new Rect[1];
        _nos = new int[] { 4 };
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        scrollDownMark = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        scrollDownMark.transform.position = new Vector3(background.transform.position.x, background.transform.position.y, curtainUp.transform.position.z);
        scrollDownMark.transform.localScale = new Vector3(scrollDownMark.transform.localScale.x * 2.0f, scrollDownMark.transform.localScale.y * 2.0f, scrollDownMark.transform.localScale.z);
        // The mirror of the up mark's offset: +500 - 20 = 480 for the same sizes, just inside the
        // right edge.
        transX = +background.transform.localScale.x * 0.5f - scrollDownMark.transform.localScale.x / 2;
        transY = 0.0f;
        scrollDownMark.transform.Translate(transX, transY, -0.00049999997f);
        scrollDownMark.transform.parent = GUI.transform;
        scrollDownMark.layer = 2;
        scrollDownMark.SetActive(false);

        _rectsInfo = new Rect[1];
        _nos = new int[] { 5 };
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        scrollBarList = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        // The bar starts at the viewport's bottom edge and the background's left edge; Update then
        // moves it sideways from scrollBarInitPos.
        scrollBarList.transform.position = new Vector3(background.transform.position.x, scrollBG.transform.position.y, curtainUp.transform.position.z);
        scrollBarList.transform.Translate(
            -background.transform.localScale.x / 2,
            -scrollBG.transform.localScale.y / 2,
            -0.0001f);
        scrollBarList.transform.parent = GUI.transform;
        scrollBarList.layer = 2;
        scrollBarList.SetActive(false);
        scrollBarInitPos = scrollBarList.transform.position;

        // 汎用ボタン
        texBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);           // タッチダウン
		texBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);                 // タッチアップ
		texBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);           // タッチエクジット
		// Every button built until the next reassignment gets these down, up and exit handlers.
		// The back button's release action is OnRank.
		texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnRank);    // ランキング

        // 戻るボタン
        _rectsInfo = new Rect[2];
        _nos = new int[] { 8, 9 };
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        backBtn = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(1.0f, 1.0f, curtainUp.transform.position.z));
        backBtn.transform.Translate(
            -backBtn.transform.localScale.x / 2,
            -backBtn.transform.localScale.y / 2,
            -0.0001f);
        backBtn.transform.parent = GUI.transform;
        backBtn.SetActive(false);

		// Release handler for entryChangeBtn (id 0); OnChange switches the vote kind from the
		// button id.
		texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnChange); // 投票
		_rectsInfo = new Rect[2];
		_nos = new int[] { 33, 34 };
		_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
		entryChangeBtn = GUI3DTextureBase.Instantiate(
			0,
			scale,
			_rectsInfo,
			textureImagePaths[_nos[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			texBtn
		);
		entryChangeBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(
			new Vector3(1.0f, 1.0f, curtainUp.transform.position.z));
		entryChangeBtn.transform.Translate(
			-entryChangeBtn.transform.localScale.x / 2,
			-entryChangeBtn.transform.localScale.y / 2,
			-0.0001f);
		entryChangeBtn.transform.parent =GUI.transform;
		entryChangeBtn.SetActive(false);

		texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnSearch); // 検索
		_rectsInfo = new Rect[2];
		_nos = new int[] { 12, 13};
		_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
		searchBtn = GUI3DTextureBase.Instantiate(
			0,
			scale,
			_rectsInfo,
			textureImagePaths[_nos[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			texBtn
		);
		// Places the search button directly left of the back button, edges touching and tops
		// aligned, by moving half of each width left and the height difference up.
		searchBtn.transform.position = backBtn.transform.position;
		transX = -backBtn.transform.localScale.x / 2 - searchBtn.transform.localScale.x / 2;
		transY = backBtn.transform.localScale.y / 2 - searchBtn.transform.localScale.y / 2;
		searchBtn.transform.Translate(
			transX,
			transY,
			0.0f);
		searchBtn.transform.parent =GUI.transform;
        searchBtn.SetActive(false);
		
		texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnUpdate); // 更新
		_rectsInfo = new Rect[2];
		_nos = new int[] { 10, 11 };
		_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
		updateBtn = GUI3DTextureBase.Instantiate(
			0,
			scale,
			_rectsInfo,
			textureImagePaths[_nos[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			texBtn
		);
		updateBtn.transform.position = searchBtn.transform.position;
		transX = -searchBtn.transform.localScale.x / 2 - updateBtn.transform.localScale.x / 2;
		transY = searchBtn.transform.localScale.y / 2 - updateBtn.transform.localScale.y / 2;
		updateBtn.transform.Translate(
			transX,
			transY,
			0.0f);
		updateBtn.transform.parent =GUI.transform;
        updateBtn.SetActive(false);

        texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnVoteEntry); // 投票
        _rectsInfo = new Rect[2];
        _nos = new int[] { 23, 24};
		_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        entryBtn = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );
        entryBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(0.0f, 1.0f, curtainUp.transform.position.z));
        entryBtn.transform.Translate(
			entryBtn.transform.localScale.x / 2,
			-entryBtn.transform.localScale.y / 2,
			-0.0001f);
        entryBtn.transform.parent =GUI.transform;
        entryBtn.SetActive(false);

        texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnChange); // 投票済み
		_rectsInfo = new Rect[2];
		_nos = new int[] { 31, 32 };
		_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
		votedChangeBtn = GUI3DTextureBase.Instantiate(
			1,
			scale,
			_rectsInfo,
			textureImagePaths[_nos[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			texBtn
		);
		votedChangeBtn.transform.position = entryBtn.transform.position;
		// Left-aligns the button with the entry button and puts its top half an entry height below
		// the entry button's bottom. For example, an entry height 100 and a button height 60 give
		// a move of -100 - 30 = -130 from the entry centre.
		transX = -entryBtn.transform.localScale.x / 2 + votedChangeBtn.transform.localScale.x / 2;
		transY = -entryBtn.transform.localScale.y - votedChangeBtn.transform.localScale.y / 2;
		votedChangeBtn.transform.Translate(
			transX,
			transY,
			0.0f);
		votedChangeBtn.transform.parent =GUI.transform;
		votedChangeBtn.SetActive(false);
		
		texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEntryList); // エントリーリスト
		_rectsInfo = new Rect[2];
		_nos = new int[] { 39, 40 };
		_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
		allEntryBtn = GUI3DTextureBase.Instantiate(
			0,
			scale,
			_rectsInfo,
			textureImagePaths[_nos[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			texBtn
		);
        // The filter buttons hug the right edge. allEntryBtn starts on the 0.75 row and
        // upperEntryBtn on the 0.6 row, and friendEntryBtn shares the upper row until
        // setVoteEntryFilterBtn rearranges them.
        allEntryBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(1.0f, 0.75f, curtainUp.transform.position.z));
        allEntryBtn.transform.Translate(
			-allEntryBtn.transform.localScale.x / 2,
			0.0f,
			-0.0001f);
		allEntryBtn.transform.parent =GUI.transform;
		allEntryBtn.SetActive(false);

		_rectsInfo = new Rect[2];
		_nos = new int[] { 41, 42 };
		_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
		upperEntryBtn = GUI3DTextureBase.Instantiate(
			1,
			scale,
			_rectsInfo,
			textureImagePaths[_nos[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			texBtn
		);
		upperEntryBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(
			new Vector3(1.0f, 0.6f, curtainUp.transform.position.z));
		upperEntryBtn.transform.Translate(
			-upperEntryBtn.transform.localScale.x / 2,
			0.0f,
			-0.0001f);
		upperEntryBtn.transform.parent =GUI.transform;
		upperEntryBtn.SetActive(false);

		_rectsInfo = new Rect[2];
		_nos = new int[] { 43, 44 };
		_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
		friendEntryBtn = GUI3DTextureBase.Instantiate(
			2,
			scale,
			_rectsInfo,
			textureImagePaths[_nos[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			texBtn
		);
		friendEntryBtn.transform.position = upperEntryBtn.transform.position;
		friendEntryBtn.transform.parent =GUI.transform;
		friendEntryBtn.SetActive(false);


		// Records the two rows so the two visible filter buttons can be moved onto them whichever
		// filter is active.
		entryFilterBtnPosY0 = allEntryBtn.transform.position.y;
		entryFilterBtnPosY1 = upperEntryBtn.transform.position.y;

        // 汎用ボタン
        texBtn.onDown = null;
        texBtn.onUp = null;
        texBtn.onExit = null;
        texBtn.onUpAsButton = null;

        // 名前化欄
        _rectsInfo = new Rect[1];
        _nos = new int[] { 30 };
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        voteNumBG = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );

        voteNumBG.transform.position = entryBtn.transform.position;
		// Puts the count box directly right of the entry button with tops aligned.
		transX =entryBtn.transform.localScale.x / 2 + voteNumBG.transform.localScale.x / 2;
		transY =entryBtn.transform.localScale.y / 2 - voteNumBG.transform.localScale.y / 2;
		voteNumBG.transform.Translate(
			transX,
			transY,
			0.0f);
        voteNumBG.layer = 2;
        voteNumBG.transform.parent = GUI.transform;
        voteNumBG.SetActive(false);

        // テキスト:
        string str = string.Empty;
        voteNumText0 = GUI3DTextBase.Instantiate(
            0,
            str,
            scale,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            50,
            Color.black,
            textBtn,
            baseTextMaterial
        );
        voteNumText0.transform.position = voteNumBG.transform.position;
        // The two translates put the line's centre 72.88% of the box height up from its bottom
        // edge; voteNumText1 uses 27.11%, giving two text rows.
        voteNumText0.transform.Translate(
            0.0f,
            -voteNumBG.transform.localScale.y / 2,
            -0.0001f
        );
        voteNumText0.transform.Translate(
            0.0f,
            voteNumBG.transform.localScale.y * 0.7288f,
            0.0f
        );
        voteNumText0.layer = 2;
        voteNumText0.transform.parent = GUI.transform;
        voteNumText0.SetActive(false);

        str = string.Empty;
        voteNumText1 = GUI3DTextBase.Instantiate(
            0,
            str,
            scale,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            50,
            Color.black,
            textBtn,
            baseTextMaterial
        );
        voteNumText1.transform.position = voteNumBG.transform.position;
        voteNumText1.transform.Translate(
            0.0f,
            -voteNumBG.transform.localScale.y / 2,
            -0.0001f
        );
        voteNumText1.transform.Translate(
            0.0f,
            voteNumBG.transform.localScale.y * 0.2711f,
            0.0f
        );
        voteNumText1.layer = 2;
        voteNumText1.transform.parent = GUI.transform;
        voteNumText1.SetActive(false);

        // 名前化欄
        _rectsInfo = new Rect[1];
        _nos = new int[] { 22 };
        _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
        explainBG = GUI3DTextureBase.Instantiate(
            0,
            scale,
            _rectsInfo,
            textureImagePaths[_nos[0]],
            baseMaterial,
            gd.m_ScaleGUI,
            texBtn
        );

        explainBG.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(0.5f, 1.0f, curtainUp.transform.position.z));
        explainBG.transform.Translate(
			0.0f,
			-explainBG.transform.localScale.y / 2,
			-0.0001f);
        explainBG.layer = 2;
        explainBG.transform.parent = GUI.transform;
        explainBG.SetActive(false);
		int _size = 50;

        // テキスト:
        str = string.Empty;
        explainText0 = GUI3DTextBase.Instantiate(
            0,
            str,
            scale,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
            _size,
            Color.black,
            textBtn,
            baseTextMaterial
        );
        explainText0.transform.position =explainBG.transform.position;
        explainText0.transform.Translate(
            0.0f,
            -voteNumBG.transform.localScale.y / 2,
            -0.0001f
        );
        explainText0.transform.Translate(
            0.0f,
            voteNumBG.transform.localScale.y * 0.7288f,
            0.0f
        );
        explainText0.layer = 2;
        explainText0.transform.parent = GUI.transform;
        explainText0.SetActive(false);

        str = string.Empty;
        explainText1 = GUI3DTextBase.Instantiate(
            0,
            str,
            scale,
		    TextAnchor.MiddleCenter,
		    TextAlignment.Center,
            _size,
            Color.black,
            textBtn,
            baseTextMaterial
        );
        explainText1.transform.position = explainBG.transform.position;
        explainText1.transform.Translate(
            0.0f,
            -explainBG.transform.localScale.y / 2,
            -0.0001f
        );
        explainText1.transform.Translate(
            0.0f,
			explainBG.transform.localScale.y * 0.2711f,
            0.0f
        );
        explainText1.layer = 2;
        explainText1.transform.parent = GUI.transform;
        explainText1.SetActive(false);

        // リスト用
        str = string.Empty;
        explainListText = GUI3DTextBase.Instantiate(
            0,
            str,
            scale,
		    TextAnchor.MiddleCenter,
		    TextAlignment.Center,
            56,
            Color.black,
            textBtn,
            baseTextMaterial
        );
        // Centred on the viewport. setList fills it only when there are no entrants, so the empty
        // list shows a message.
        explainListText.transform.position = scrollBG.transform.position;
        explainListText.transform.Translate(
            0.0f,
            0.0f,
            -0.0001f
        );
        explainListText.layer = 2;
        explainListText.transform.parent = GUI.transform;
    }
	
	#endregion
    
    #region リスト関連
    /// <summary>
    /// Hides every top-bar control and then shows one set per m_voteKind. Entry shows back, search,
    /// update, the voted-view switch, the entry button and the ticket count. Voted shows the
    /// entry-view switch and the explanation, and sets all three curtains to texture 1. Any other
    /// kind leaves them all hidden.
    /// </summary>
    public void setListChangeInfo(){
		AppGameData gd = AppFunc.Instance().getGameData();
		
		backBtn.SetActive(false);
		searchBtn.SetActive(false);
		updateBtn.SetActive(false);
		votedChangeBtn.SetActive(false);
		entryChangeBtn.SetActive(false);

		entryBtn.SetActive(false);
		voteNumBG.SetActive(false);
		voteNumText0.SetActive(false);
		voteNumText1.SetActive(false);
		explainBG.SetActive(false);
		explainText0.SetActive(false);
		explainText1.SetActive(false);
		allEntryBtn.SetActive(false);
		upperEntryBtn.SetActive(false);
		friendEntryBtn.SetActive(false);

		switch(gd.m_voteKind){
			case VoteKind.Entry:
				{
					backBtn.SetActive(true);
					searchBtn.SetActive(true);
					updateBtn.SetActive(true);
					votedChangeBtn.SetActive(true);

					entryBtn.SetActive(true);
					voteNumBG.SetActive(true);
					voteNumText0.SetActive(true);
					voteNumText1.SetActive(true);
				}
				break;
			case VoteKind.Voted:
				{
					entryChangeBtn.SetActive(true);

					explainBG.SetActive(true);
					explainText0.SetActive(true);
					explainText1.SetActive(true);

					GUI3DTextureBase _gui;
					_gui = curtainUp.GetComponent<GUI3DTextureBase>();
					_gui.ChangeTexture(1);

					_gui = curtainLeft.GetComponent<GUI3DTextureBase>();
					_gui.ChangeTexture(1);

					_gui = curtainRight.GetComponent<GUI3DTextureBase>();
					_gui.ChangeTexture(1);
				}
				break;
		}
	}

	/// <summary>
	/// Sets up the entry button from isEntry. When false, it uses atlas 23/24 with pressed-state
	/// and OnVoteEntry handlers. When true, it uses 25/26 and no handlers at all, so tapping does
	/// nothing. Only the Entry view touches the button, and it is hidden again when the current
	/// time is outside rankVoteEntrant's entry period.
	/// </summary>
	public void setVoteEntryBtn(){
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> texBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        
        AppGameData gd = AppFunc.Instance().getGameData();
		
        Rect[] _rectsInfo = new Rect[2];

        int[] _nos;

		if(isEntry == false){
			_nos = new int[] { 23, 24};
            texBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);           // タッチダウン
            texBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);                 // タッチアップ
            texBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);           // タッチエクジット
            texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnVoteEntry);
        }else{
			_nos = new int[] { 25, 26};

            // 汎用ボタン
            texBtn.onDown = null;
            texBtn.onUp = null;
            texBtn.onExit = null;
            texBtn.onUpAsButton = null;
        }

		if(gd.m_voteKind == VoteKind.Entry){
			entryBtn.SetActive(true);
			_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
			entryBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(_rectsInfo);
			entryBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			
			entryBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(texBtn);
			
			if(CommonFunc.Instance().checkPeriodDttmStEd(rankVoteEntrant.entryStDttm, rankVoteEntrant.entryEdDttm) == false){
				entryBtn.SetActive(false);
			}
		}

	}
	
	public void setVoteTicketNumZero(){
        AppGameData gd = AppFunc.Instance().getGameData();
	}
	
	/// <summary>
	/// Fills both text pairs from ticketNum. The count box shows the remaining number plus a level
	/// note, or a no-more-today line when ticketNum is 0 or less. The explanation box shows a fixed
	/// header and the same remaining or none line. With ticketNum 3, both remaining lines embed 3.
	/// </summary>
	public void setVoteTicketNumText(){
		string _str0 = string.Empty;
		string _str1 = string.Empty;
		
		if(ticketNum > 0){
			_str0 = "あと"+ticketNum+"回エールを送れます。";
			_str1 = "（農園レベル"+AppDefine.PLAYER_BEGINNER_LEVEL+"以上の方のみ）";
		}else{
			_str0 = "今日はもう送れません。";
			_str1 = string.Empty;
		}
		voteNumText0.GetComponent<GUI3DTextBase>().ChangeText(_str0);
		voteNumText1.GetComponent<GUI3DTextBase>().ChangeText(_str1);
		
		
		_str0 = string.Empty;
		_str1 = string.Empty;
        _str0 = "今日、あなたがエールを送った人です。";
		if(ticketNum > 0){
			_str1 = "あと"+ticketNum+"回エールを送れます。";
		}else{
			_str1 = "今日はもう送れません。";
		}
		explainText0.GetComponent<GUI3DTextBase>().ChangeText(_str0);
		explainText1.GetComponent<GUI3DTextBase>().ChangeText(_str1);
	}

	/// <summary>
	/// In the Entry view it shows the two filter buttons other than the active one, moves them onto
	/// the rows saved in entryFilterBtnPosY0/1, and switches the curtains to texture 0 (All), 2
	/// (Upper) or 3 (any other filter). Outside the Entry view, all three stay hidden.
	/// </summary>
	public void setVoteEntryFilterBtn(){
		AppGameData gd = AppFunc.Instance().getGameData();

		Vector3 pos = new Vector3();
		allEntryBtn.SetActive(false);
		upperEntryBtn.SetActive(false);
		friendEntryBtn.SetActive(false);
		if(gd.m_voteKind == VoteKind.Entry){
			if(entryFilterKind == VoteEntryFilterKind.All){
				upperEntryBtn.SetActive(true);
				friendEntryBtn.SetActive(true);

				pos = upperEntryBtn.transform.position;
				upperEntryBtn.transform.position = new Vector3(pos.x, entryFilterBtnPosY0, pos.z);
				pos = friendEntryBtn.transform.position;
				friendEntryBtn.transform.position = new Vector3(pos.x, entryFilterBtnPosY1, pos.z);


				GUI3DTextureBase _gui;
				_gui = curtainUp.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(0);

				_gui = curtainLeft.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(0);

				_gui = curtainRight.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(0);

			}else if(entryFilterKind == VoteEntryFilterKind.Upper){
				allEntryBtn.SetActive(true);
				friendEntryBtn.SetActive(true);

				pos = allEntryBtn.transform.position;
				allEntryBtn.transform.position = new Vector3(pos.x, entryFilterBtnPosY0, pos.z);
				pos = friendEntryBtn.transform.position;
				friendEntryBtn.transform.position = new Vector3(pos.x, entryFilterBtnPosY1, pos.z);


				GUI3DTextureBase _gui;
				_gui = curtainUp.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(2);

				_gui = curtainLeft.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(2);

				_gui = curtainRight.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(2);

			}else{
				// This branch handles every filter other than All and Upper.
				allEntryBtn.SetActive(true);
				upperEntryBtn.SetActive(true);

				pos = allEntryBtn.transform.position;
				allEntryBtn.transform.position = new Vector3(pos.x, entryFilterBtnPosY0, pos.z);
				pos = upperEntryBtn.transform.position;
				upperEntryBtn.transform.position = new Vector3(pos.x, entryFilterBtnPosY1, pos.z);

				GUI3DTextureBase _gui;
				_gui = curtainUp.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(3);

				_gui = curtainLeft.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(3);

				_gui = curtainRight.GetComponent<GUI3DTextureBase>();
				_gui.ChangeTexture(3);
			}
		}
	}

    // リスト表示
    public void setList()
    {
		// Rebuilds the entrant strip from rankVoteEntryUserInfoList and the state set by the
		// entrant callback. It refreshes the top-bar controls, creates the same object set for
		// each entrant, and appends each object to its parallel list so index i stays aligned. It
		// then sizes the drag surface, computes the scroll limits, and sets the marks and the bar.
		// It ends by hiding the indicator and the load mask.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
        // ゲームデータの取得
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> textBtn = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> texBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 scale = new Vector3(0.0f, 0.0f, 0.0f);
        
        string str;
        float posX, posY;
        Rect[] _rectsInfo;
        int[] _nos;
		GameObject _g;
		int _size;
		float _scale, _scaleX, _scaleY;
		Color _color;
		bool entryTermFlag = true;

        // Stops any coasting from the previous list before the strip is rebuilt.
        impact = 0;
        this.selectIdx = 0;
        
        //親キャンセル
        CommonFunc.Instance().parenrCancelArray(listBase);
        // Each entrant object list goes through parenrCancelArray before new objects are appended,
        // so index i must line up with the new rankVoteEntryUserInfoList.
        CommonFunc.Instance().parenrCancelArray(listAvatar);
        CommonFunc.Instance().parenrCancelArray(listAvaBG);
        CommonFunc.Instance().parenrCancelArray(listAvaFT);
        CommonFunc.Instance().parenrCancelArray(listName);
        CommonFunc.Instance().parenrCancelArray(listNameBG);
        CommonFunc.Instance().parenrCancelArray(listSense);
        CommonFunc.Instance().parenrCancelArray(listSenseTitle);
        CommonFunc.Instance().parenrCancelArray(listSenseBG);
        CommonFunc.Instance().parenrCancelArray(listVoteBtn);
        CommonFunc.Instance().parenrCancelArray(listVotedBtn);
        CommonFunc.Instance().parenrCancelArray(listAvaFrame);

		// Returns the strip to offset 0, so a rebuilt list always starts at its first card.
		listParent.transform.position = new Vector3(0.0f, 0, 0);
		listParent.transform.localPosition = new Vector3(0.0f, 0, 0);

		// =================================================
		//
        setListChangeInfo();
		
		//得票ボタン変化
		setVoteEntryBtn();
	
		//得票回数
		setVoteTicketNumZero();
		setVoteTicketNumText();
		//
		setVoteEntryFilterBtn();
		
		// Vote buttons are hidden for every card when the current time is outside
		// rankVoteEntrant's vote period.
		entryTermFlag = true;
		if(CommonFunc.Instance().checkPeriodDttmStEd(rankVoteEntrant.voteStDttm, rankVoteEntrant.voteEdDttm) == false){
			entryTermFlag = false;
		}

        // アバターの事前リスト生成
        scale = new Vector3(0.0f, 0.0f, 0.0f);
		for(int i=0; i<rankVoteEntryUserInfoList.Count; i++)
        {
			RankingVoteEntryUserInfo inf = rankVoteEntryUserInfoList[i];
			
            // 背景
			_nos = new int[] { 20 };
			_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
            _g = GUI3DTextureBase.Instantiate(
                0,
                scale,
                _rectsInfo,
                textureImagePaths[_nos[0]],
                baseMaterial,
                gd.m_ScaleGUI,
                texBtn
			);
            _g.transform.position = background.transform.position;
			// The same factor as for scrollBG, so every card is exactly the size of the viewport.
			_scale = (background.transform.localScale.y * 0.6218f / this.scrollBGHeight);
			_g.transform.localScale = new Vector3(this.scrollBGWidth * _scale, this.scrollBGHeight * _scale, _g.transform.localScale.z);
			// Cards are spaced 1.2 card widths apart, leaving a gap of 0.2 width. For example,
			// with a width of 500, card 0 sits at the background centre, card 1 at +600 and card 2
			// at +1200.
			posX = ((_g.transform.localScale.x + _g.transform.localScale.x * 0.2f) * i);
			posY = 0.0f;
			_g.transform.Translate(
				posX,
				posY,
				-0.0001f);
			_color = _g.renderer.material.color;
			// The card background is tinted from the entrant's sex through getSexBGColor.
			_g.renderer.material.color = CommonFunc.Instance().getSexBGColor(inf.sex);
            _g.transform.parent = listParent.transform;
            _g.layer = 2;
            listBase.Add(_g);

			// アバター画像
			_nos = new int[] { 20 };
			_rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
            _g = GUI3DTextureBase.Instantiate(
                0,
                scale,
                _rectsInfo,
                textureImagePaths[_nos[0]],
                baseMaterial,
                gd.m_ScaleGUI,
                texBtn
			);
            _g.transform.localScale = listBase[listBase.Count - 1].transform.localScale;
			_g.transform.position = listBase[listBase.Count - 1].transform.position;
            _g.transform.Translate(0.0f, 0.0f, -0.0001f);
            _g.layer = 2;
            _g.isStatic = true;
            _g.transform.parent = listParent.transform;
			// The avatar image fills the card and its texture is requested by userId and the worn
			// avatar hash at size M.
			_g.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(inf.userId, inf.wearAvatar.hash, TextureSizeKind.M);
			listAvatar.Add(_g);

            // アバター描画
            _g = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/AvatarObject"));
            SsSprite _ss = _g.GetComponent<SsSprite>();
            _ss.Animation = null;
			_g.transform.localScale = new Vector3(gd.m_ScaleGUI * 0.425f, gd.m_ScaleGUI * 0.425f, 1.0f);
			_g.transform.position = listAvatar[i].transform.position;
            // The back part sits +0.00005 in z and the front part -0.00005, on either side of the
            // avatar image's depth, so the image is layered between them.
            _g.transform.Translate(0.0f, 0.0f, 0.00005f);
            _g.layer = 2;
            _g.transform.parent = listParent.transform;
			CommonFunc.Instance().setAvatarObject(_g, inf.wearAvatar.itemIds, AvatarCategoryEnum.Back);
            listAvaBG.Add(_g);

            // アバター描画
            _g = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/AvatarObject"));
            _ss = _g.GetComponent<SsSprite>();
            _ss.Animation = null;
			_g.transform.localScale = new Vector3(gd.m_ScaleGUI * 0.425f, gd.m_ScaleGUI * 0.425f, 1.0f);
			_g.transform.position = listAvatar[i].transform.position;
            _g.transform.Translate(0.0f, 0.0f, -0.00005f);
            _g.layer = 2;
            _g.transform.parent = listParent.transform;
			CommonFunc.Instance().setAvatarObject(_g, inf.wearAvatar.itemIds, AvatarCategoryEnum.Front);
            listAvaFT.Add(_g);

            // アバターフレーム:
            _nos = new int[] { 38 };
            _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
            _g = GUI3DTextureBase.Instantiate(
                0,
                scale,
                _rectsInfo,
                textureImagePaths[_nos[0]],
                baseMaterial,
                gd.m_ScaleGUI,
                texBtn
            );
            _g.transform.position = new Vector3(
				listAvatar[i].transform.position.x, 
				listAvatar[i].transform.position.y, 
				listAvaFT[i].transform.position.z);
			_g.transform.localScale = listAvatar[i].transform.localScale;
			// The frame is 13% wider and 11% taller than the avatar image so it surrounds it.
			_scaleX = 1.13f;
			_scaleY = 1.11f;
			_g.transform.localScale = new Vector3(
				_g.transform.localScale.x * _scaleX, 
				_g.transform.localScale.y * _scaleY, 
				_g.transform.localScale.z);

            _g.transform.Translate(0.0f, 0.0f, -0.00001f);
            _g.layer = 2;
            _g.transform.parent = listParent.transform;
            listAvaFrame.Add(_g);

            // 名前化欄
            _nos = new int[] { 18 };
            _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
            _g = GUI3DTextureBase.Instantiate(
                0,
                scale,
                _rectsInfo,
                textureImagePaths[_nos[0]],
                baseMaterial,
                gd.m_ScaleGUI,
                texBtn
            );
            _g.transform.position = new Vector3(
				listBase[i].transform.position.x, 
				listBase[i].transform.position.y, 
				listAvaFT[i].transform.position.z);
			// Scales the name strip to 90% of the card width. For example, a card 500 wide and a
			// strip 300 wide give 1.5, so the strip becomes 450 wide; the translate below centres
			// it on the card's top edge.
			_scale=listBase[i].transform.localScale.x*0.9f/_g.transform.localScale.x;
			_g.transform.localScale = new Vector3(
				_g.transform.localScale.x * _scale, 
				_g.transform.localScale.y * _scale, 
				_g.transform.localScale.z);

            _g.transform.Translate(0.0f, listBase[i].transform.localScale.y / 2, -0.0001f);
            _g.layer = 2;
            _g.transform.parent = listParent.transform;
            listNameBG.Add(_g);

            // テキスト:
            _size = 54;
            str = inf.name;
            _g = GUI3DTextBase.Instantiate(
                0,
                str,
                scale,
                TextAnchor.MiddleCenter,
                TextAlignment.Center,
                _size,
                Color.black,
				textBtn,
				baseTextMaterial
            );
            _g.transform.position = listNameBG[i].transform.position;
            _g.transform.Translate(0.0f, 0.0f, -0.0001f);
            _g.layer = 2;
            _g.transform.parent = listParent.transform;
            listName.Add(_g);

            // 名前化欄
            _nos = new int[] { 19 };
            _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
            _g = GUI3DTextureBase.Instantiate(
                0,
                scale,
                _rectsInfo,
                textureImagePaths[_nos[0]],
                baseMaterial,
                gd.m_ScaleGUI,
                texBtn
            );
            _g.transform.position = new Vector3(
				listBase[i].transform.position.x, 
				listBase[i].transform.position.y, 
				listAvaFT[i].transform.position.z); ;
            // Moves the value box into the card's bottom-right corner. The box, its title and its
            // value are all created hidden.
            posX = listBase[i].transform.localScale.x / 2 - _g.transform.localScale.x / 2;
            posY = -listBase[i].transform.localScale.y / 2 + _g.transform.localScale.y / 2;
			_g.transform.Translate(posX, posY, -0.0001f);
            _g.layer = 2;
            _g.transform.parent = listParent.transform;
			_g.SetActive(false);
            listSenseBG.Add(_g);

            // テキスト:
            _size = 38;
            str = "センス値";
            _g = GUI3DTextBase.Instantiate(
                0,
                str,
                scale,
				TextAnchor.MiddleLeft,
				TextAlignment.Left,
                _size,
                Color.black,
				textBtn,
				baseTextMaterial
            );
            _g.transform.position = listSenseBG[i].transform.position;
            _g.transform.Translate(
                -listSenseBG[i].transform.localScale.x / 2,
                -listSenseBG[i].transform.localScale.y / 2,
                -0.0001f
			);
			// The title starts 6.1% in from the box's left edge, vertically centred; the value
			// below is right-anchored at 90.9%.
			posX = listSenseBG[i].transform.localScale.x * 0.061f;
			posY = listSenseBG[i].transform.localScale.y * 0.5f;
			_g.transform.Translate(
                posX, 
                posY, 
                0.0f);
            _g.layer = 2;
            _g.transform.parent = listParent.transform;
			_g.SetActive(false);
            listSenseTitle.Add(_g);

            // テキスト:
            _size = 46;
            str = inf.atr.ToString();
            _g = GUI3DTextBase.Instantiate(
                0,
                str,
                scale,
				TextAnchor.MiddleRight,
				TextAlignment.Right,
                _size,
                Color.black,
				textBtn,
				baseTextMaterial
            );
            _g.transform.position = listSenseBG[i].transform.position;
            _g.transform.Translate(
                -listSenseBG[i].transform.localScale.x / 2,
                -listSenseBG[i].transform.localScale.y / 2,
                -0.0001f
            );
			posX = listSenseBG[i].transform.localScale.x * 0.909f;
			posY = listSenseBG[i].transform.localScale.y * 0.5f;
			_g.transform.Translate(
                posX, 
                posY, 
                0.0f);
            _g.layer = 2;
            _g.transform.parent = listParent.transform;
			_g.SetActive(false);
            listSense.Add(_g);

            //ドラッグビュー
			texBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
			texBtn.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
			texBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);

            // 投票
            texBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnVote);
            _nos = new int[] { 14, 15 };
            _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
            // The id is the entrant index i, which OnVote uses to pick the entrant.
            _g = GUI3DTextureBase.Instantiate(
                i,
                scale,
                _rectsInfo,
                textureImagePaths[_nos[0]],
                baseMaterial,
                gd.m_ScaleGUI,
                texBtn
            );
            _g.transform.position = new Vector3(
				listBase[i].transform.position.x, 
				listBase[i].transform.position.y, 
				listAvaFrame[i].transform.position.z); ;
            posX = 0.0f;
            // Hangs the button just below the card's bottom edge.
            posY = -listBase[i].transform.localScale.y / 2 - _g.transform.localScale.y / 2;
            _g.transform.Translate(posX, posY, -0.0001f);
            _g.transform.parent = listParent.transform;
			// Any one of these conditions hides the button: no tickets left, user level below
			// AppDefine.PLAYER_BEGINNER_LEVEL, the Voted view, or outside the vote period.
			if(ticketNum <= 0){
				_g.SetActive(false);
			}
			if(ud.m_user.level < AppDefine.PLAYER_BEGINNER_LEVEL){
				_g.SetActive(false);
			}
			if(gd.m_voteKind == VoteKind.Voted){
				_g.SetActive(false);
			}
			if(entryTermFlag == false){
				_g.SetActive(false);
			}
            listVoteBtn.Add(_g);

            // 汎用ボタン
            texBtn.onDown = null;
            texBtn.onDrag = null;
            texBtn.onUp = null;
            texBtn.onUpAsButton = null;

            // 投票
            _nos = new int[] { 29 };
            _rectsInfo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _nos);
            _g = GUI3DTextureBase.Instantiate(
                i,
                scale,
                _rectsInfo,
                textureImagePaths[_nos[0]],
                baseMaterial,
                gd.m_ScaleGUI,
                texBtn
            );
            _g.transform.position = listVoteBtn[i].transform.position;
            _g.transform.parent = listParent.transform;
			if(listVoteBtn[i].activeSelf == true){
				_g.SetActive(false);
			}

			// After the check above, every voted marker is left hidden when created.
			_g.SetActive(false);
            listVotedBtn.Add(_g);
		}

		// 説明有無
		str = string.Empty;
		// The message appears only for an empty list, with one text for Entry and one for Voted;
		// any other kind gets an empty string.
		if(listBase.Count <= 0){
			switch(gd.m_voteKind){
				case VoteKind.Entry:
					{
						str = "エントリーしている人がいません";
					}
					break;
				case VoteKind.Voted:
					{
						str = "今日エールを送った人はいません";
					}
					break;
			}
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);

		//--------------
		// ドラッグ用横背景
		//--------------
		if(listBase.Count>0)
		{
			// Sums the absolute x of the first card's left edge and the last card's right edge.
			// For example, a first card centred at 0 and 500 wide with a last right edge at 3050
			// gives 250 + 3050 = 3300.
			float left  = Math.Abs(listBase[0].transform.position.x-listBase[0].transform.localScale.x/2);
			float right = Math.Abs(listBase[listBase.Count-1].transform.position.x+listBase[listBase.Count-1].transform.localScale.x/2);
			float width = left+right;
			
			// Moves the surface to the first card's left edge, sets its width, then shifts it
			// right by half that width so it spans from that edge across the strip.
			scrollBGScroll.transform.position = listBase[0].transform.position;
			scrollBGScroll.transform.Translate(-listBase[0].transform.localScale.x / 2, 0.0f, 0.0f);
			scrollBGScroll.transform.localScale=new Vector3(width,scrollBGScroll.transform.localScale.y,scrollBGScroll.transform.localScale.z);
			scrollBGScroll.transform.Translate(scrollBGScroll.transform.localScale.x / 2, 0.0f, 0.0f);
		}
		
        //--------------
        // リストスクロール
        //--------------
        dragLmtTop = scrollBG.transform.position.x - scrollBG.transform.localScale.x / 2;
        // With the cards matching the viewport size, these are also the edges of card 0 at offset
        // 0.
        dragLmtBottom = scrollBG.transform.position.x + scrollBG.transform.localScale.x / 2;

		scrollBtmTrans = 0;
		if(listBase.Count>0) 
		{
			// Total span minus viewport width. With 3 cards 500 wide and a 500 viewport: 1500 +
			// 0.2·500·2 - 500 = 1200, the distance between the first and last card centres, so at
			// -1200 the last card fills the viewport.
			scrollBtmTrans = listBase[0].transform.localScale.x * listBase.Count  + listBase[0].transform.localScale.x * 0.2f * (listBase.Count-1) - scrollBG.transform.localScale.x;
			if(scrollBtmTrans < 0) scrollBtmTrans = 0;
		}

        // 下スクロールバー
        scrollUpMark.SetActive(false);
        if(listBase.Count>0)
        {
            // The down mark appears only if the last card's right edge, pulled in by 30% of a card
            // width, still lies beyond the viewport's right edge.
            if (dragLmtBottom > listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x / 2 - listBase[listBase.Count-1].transform.localScale.x*0.3f)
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
		    scrollDownMark.SetActive(false);
		}

        // スクロール
        scrollBarList.SetActive(false);
        if(listBase.Count>0)
        {
            // The bar appears only when the strip extends past the viewport's right edge, meaning
            // there is something to scroll to.
            if (dragLmtBottom < listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x / 2)
            {
			    scrollBarList.SetActive(true);
            }
        }

		//
        Resources.UnloadUnusedAssets();

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Clears the loading mask set for the request chain; setList is the last step of a
		// successful entrant load.
		AppManager.GetAppManager().loadMaskActive(false);
    }
    #endregion
    
    #region ボタン押下
    /// <summary>
    /// Texture 0 is the normal look and 1 the pressed look; up and exit both return to 0.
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
    /// Hides this screen, which destroys its GUI, then shows the parent's ranking list in its
    /// Ranking scene so that screen loads its own data.
    /// </summary>
    public void OnList(GUI3DTextureBase gui)
    {
		impact = 0;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gd = AppFunc.Instance().getGameData();

		setActive(false);
		parentBase.rankList.setActive(true);
		parentBase.rankList.scene = RankingList.Scene.Ranking;
    }

    /// <summary>
    /// Wired as the back button's release. It hides this screen, selects the Own tab, and starts
    /// the rank screen's Ranking scene.
    /// </summary>
    public void OnRank(GUI3DTextureBase gui)
    {
		impact = 0;

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);

		// ゲームデータの取得
		AppGameData gd = AppFunc.Instance().getGameData();

        CommonFunc.Instance().debugLog("rank");
        setActive(false);
		
		gd.setRankingRankTabKind(RankingRankTabKind.Own);
        parentBase.rankRank.setActive(true);
        parentBase.rankRank.scene = RankingRank.Scene.Ranking;
    }

    /// <summary>
    /// Restarts the state machine at Ranking, which refetches the ranking list and the entrants and
    /// rebuilds the strip with the current vote kind and filter.
    /// </summary>
    public void OnUpdate(GUI3DTextureBase gui)
    {
		impact = 0;

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);
		
		// ゲームデータの取得
		AppGameData gd = AppFunc.Instance().getGameData();

        CommonFunc.Instance().debugLog("update");
		this.scene = RankingVote.Scene.Ranking;
    }

    /// <summary>
    /// Opens the search popup over this screen without hiding it.
    /// </summary>
    public void OnSearch(GUI3DTextureBase gui)
    {
		impact = 0;

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        
        gui.ChangeTexture(0);
        
		// ゲームデータの取得
		AppGameData gd = AppFunc.Instance().getGameData();

        CommonFunc.Instance().debugLog("search");
        
		parentBase.rankVoteSearchUser.setActive(true);
		parentBase.rankVoteSearchUser.Rise();
    }

    /// <summary>
    /// gui.id is the entrant index given at creation. It is saved in selectListIdx because the vote
    /// response later looks the entrant up again by that index.
    /// </summary>
    public void OnVote(GUI3DTextureBase gui)
    {
        // ゲームデータの取得
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

		impact = 0;

		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		this.selectListIdx = gui.id;
		parentBase.rankVoteConfirm.setActive(true);
		parentBase.rankVoteConfirm.setInfo(rankVoteEntryUserInfoList[gui.id], ticketNum);
		parentBase.rankVoteConfirm.Rise();
    }

    /// <summary>
    /// Opens the entry popup with the entrant data, the event avatar from entryItemId, and the name
    /// of the highest-atr series the user wears. Because the comparison is &lt;=, a later series
    /// wins a tie: atr values 5, 8, 8 pick the third. Two or more series add a suffix to the name,
    /// and none leaves it empty.
    /// </summary>
    public void OnVoteEntry(GUI3DTextureBase gui)
    {
		impact = 0;

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
        
        // ゲームデータの取得
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("voteEntry");
		
		AppAvatar avatar = gd.getAvatarData(rankVoteEntrant.entryItemId);

		// シリーズ:
		string setName = string.Empty;
		if(ud.m_wearAvatar.seriesIds.Count > 0)
		{
			int _sn = 0, _sv = 0;
			for(int a = 0; a < ud.m_wearAvatar.seriesIds.Count; a++){
				AppAvatarSeries series = gd.getAvatarSeriesData(ud.m_wearAvatar.seriesIds[a]);
				if(_sv <= series.atr){
					_sv = series.atr;
					_sn = series.id;
				}
			}
			setName = gd.getAvatarSeriesData(_sn).name;
			if(ud.m_wearAvatar.seriesIds.Count >= 2){
				setName += "など";
			}
		}

		parentBase.rankVoteEntry.setActive(true);
		parentBase.rankVoteEntry.setInfo(rankVoteEntrant.id, rankVoteEntrant.name, rankVoteEntrant.entryAtr, atrNum, avatar.name, setName);
		parentBase.rankVoteEntry.Rise();
		
    }

	/// <summary>
	/// The button id becomes the vote kind, and the Ranking scene reloads with it as the disp
	/// parameter.
	/// </summary>
	public void OnChange(GUI3DTextureBase gui){
		// ゲームデータの取得
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();
		
		impact = 0;
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gd.m_voteKind=(VoteKind)gui.id;
		scene=RankingVote.Scene.Ranking;
	}
	
	/// <summary>
	/// The filter button's id becomes the filter, and the Ranking scene reloads so get_entrant
	/// sends the new value.
	/// </summary>
	public void OnEntryList(GUI3DTextureBase gui){
		// ゲームデータの取得
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();
		
		impact = 0;
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		entryFilterKind = (VoteEntryFilterKind)gui.id;
		scene = RankingVote.Scene.Ranking;
	}

    /// <summary>
    /// Starts a drag gesture. Both the previous and the initial pointer x are recorded, isDraged
    /// resets, and any coasting stops.
    /// </summary>
    public void OnListDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);

        AppGameData gd = AppFunc.Instance().getGameData();

        pastY = Input.mousePosition.x;
        isDraged = false;
		
		initTouchPos = Input.mousePosition.x;
		isInitTap = true;
		
		impact = 0.0f;
		isImpact = false;
    }

    /// <summary>
    /// Accepts a tap only when no drag happened and the pointer moved at most 20% of the screen
    /// width from the touch-down x. With a screen 640 wide the limit is 128.
    /// </summary>
    public void OnListTap(GUI3DTextureBase gui)
    {
        if (isDraged == false)
        {
            // ゲームデータの取得
            AppGameData gd = AppFunc.Instance().getGameData();
			if( scrollBG.transform.position.x-scrollBG.transform.localScale.x/2 > Input.mousePosition.x - gd.m_screen_width / 2f || scrollBG.transform.position.x+scrollBG.transform.localScale.x/2 < Input.mousePosition.x - gd.m_screen_height / 2f ){
				return;
			}
			float width = gd.m_screen_width / 10f * 2f;
			float fx = Math.Abs(initTouchPos - Input.mousePosition.x);
			if(fx > width){
				return;
			}

            gui.ChangeTexture(0);

            AppUserData ud = AppFunc.Instance().getUserData();

		    this.impact = 0;

            CommonFunc.Instance().debugLog("tap");
        }
    }

    /// <summary>
    /// Release hands the last impact to Update for coasting.
    /// </summary>
    public void OnListUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
		isImpact = true;
    }

    /// <summary>
    /// Moves the strip by the pointer's x change since the last event. If the move would pull the
    /// first card's left edge right of the viewport's left edge, the strip snaps to offset 0. If
    /// the last card's right edge would fall left of the viewport's right edge, it snaps to
    /// -scrollBtmTrans. Otherwise the offset moves by the full delta. The same delta becomes
    /// impact, and the scroll marks are updated with 30% inset edges.
    /// </summary>
    public void OnListDrag(GUI3DTextureBase gui)
    {
        // ゲームデータの取得
        AppGameData gd = AppFunc.Instance().getGameData();
		
		nowY = Input.mousePosition.x;
		
		
        // 表示制限
		float setDragLmtTop;
		float setDragLmtBottom;
		

		// The limits use the cards' current world edges; with no cards they fall back to the
		// viewport edges, so the clamp never moves anything.
		if(listBase.Count > 0)
		{
			setDragLmtTop = listBase[0].transform.position.x -listBase[0].transform.localScale.x / 2;
		}
		else
		{
			setDragLmtTop = this.dragLmtTop;
		}
		if(listBase.Count > 0)
		{
			setDragLmtBottom = listBase[listBase.Count-1].transform.position.x +listBase[listBase.Count-1].transform.localScale.x / 2;
		}
		else
		{
			setDragLmtBottom = this.dragLmtBottom;
		}
		
		if( this.dragLmtTop < setDragLmtTop + (nowY - pastY) || this.dragLmtBottom >  setDragLmtBottom  + (nowY - pastY))
		{
		    // 規定値を超えている
			if(this.dragLmtTop < setDragLmtTop + (nowY - pastY)){
				this.moveY = 0;
			}else{
				this.moveY = -this.scrollBtmTrans;
			}
		}
		else
		{
		    // 規定値内なので移動
            this.moveY = listParent.transform.localPosition.x + (nowY - pastY);
            // Inside the limits the move counts as a drag; the dead-zone check below can still
            // undo this.
            this.isDraged = true;
		}

		listParent.transform.localPosition = new Vector3(moveY, listParent.transform.localPosition.y, listParent.transform.localPosition.z);

		// Any pointer movement this frame marks a drag, overriding the assignment made during
		// clamping.
		this.isDraged = (pastY == nowY) ? false:true;

		if(isInitTap){
			float fDif;
			if(initTouchPos>nowY)
			{
				fDif=initTouchPos-nowY;
			} else {
				fDif=nowY-initTouchPos;
			}
			// Movement under 10 units from the touch-down x is ignored as a drag. The first move
			// of 10 or more ends the dead zone for the rest of the gesture.
			if(fDif<10)
			{
				this.isDraged=false;
			}else{
				isInitTap=false;
			}
		}
		
		// The last frame's delta is what Update coasts with after release.
		impact = nowY - pastY;

        //--------------
        // 下スクロールバー
        //--------------
		if(listBase.Count > 0)
		{
			setDragLmtTop = listBase[0].transform.position.x -listBase[0].transform.localScale.x / 2 + listBase[0].transform.localScale.x * 0.3f;
		}
		else
		{
			setDragLmtTop = this.dragLmtTop;
		}
		if(listBase.Count > 0)
		{
			setDragLmtBottom = listBase[listBase.Count-1].transform.position.x +listBase[listBase.Count-1].transform.localScale.x / 2 - listBase[listBase.Count-1].transform.localScale.x*0.3f;
		}
		else
		{
			setDragLmtBottom = this.dragLmtBottom;
		}
        if(listBase.Count>0)
        {
            // The marks are only updated when at least one end of the strip, inset by 30% of a
            // card, lies outside the viewport.
            if (this.dragLmtTop >= setDragLmtTop || this.dragLmtBottom <= setDragLmtBottom)
            {
		        if(this.dragLmtTop < setDragLmtTop + (nowY - pastY)){
			        scrollUpMark.SetActive(false);
		        }else{
			        scrollUpMark.SetActive(true);
		        }

		        if(this.dragLmtBottom > setDragLmtBottom  + (nowY - pastY))
		        {
			        scrollDownMark.SetActive(false);
		        }
		        else
		        {
			        scrollDownMark.SetActive(true);
		        }
            }
        }
        // The next drag event measures its delta from here.
        pastY = nowY;
    }
    #endregion

	/// <summary>
	/// Drives the screen's request flow and, in the resting Update state, inertial scrolling and
	/// the scroll bar position.
	/// </summary>
	private void Update() {
		switch( scene ) {

		// Sends ranking.list and waits in the next state for the response.
		case Scene.Ranking:     // ランキング開始要求
			getServerRankingList();
			scene = Scene.RankingWait;
			break;
			
		// Polls the shared ApiRequest flag; once it is true the flag is cleared so the next
		// request can use it, and the entrant request follows.
		case Scene.RankingWait: // ランキング開始要求完了待ち
			if( ( SingletonMonoBehaviour<ApiRequest>.Instance.server_request ) ) {
				CommonFunc.Instance().debugLog("scene RankingWait");
				
				// 通信中状態解除
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false);
				
				scene = Scene.SetList;
			}
			break;
			
		// getServerVoteEntrant's callback builds the list through setList on success.
		case Scene.SetList:     // ランキング初期化
			getServerVoteEntrant();
			scene = Scene.SetListWait;
			break;
			
		// After the entrant response is in, the server object and then the loading mask are turned
		// off before returning to the Update state.
		case Scene.SetListWait: // ランキング初期化完了待ち
			if( ( SingletonMonoBehaviour<ApiRequest>.Instance.server_request ) ) {
				CommonFunc.Instance().debugLog("scene SetListWait");
				
				// 通信中状態解除
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false);
				
				scene = Scene.UpdateMsk;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;
			
		// Spends one frame in this state before scrolling resumes.
		case Scene.UpdateMsk: // マスク格納
			AppManager.GetAppManager().loadMaskActive(false);   // ローディングを消す
			scene = Scene.Update;
			break;
			
		// Each frame the strip may coast, and the scroll bar follows the strip even when it is not
		// moving.
		case Scene.Update: // スクロール

		//--------------
		// ドラッグビュー
		//--------------
            if (isImpact)
            {
                // ゲームデータの取得
                AppGameData gd = AppFunc.Instance().getGameData();
				
				// The same edge clamp as OnListDrag, with impact in place of the pointer delta:
				// crossing the first-card limit snaps to 0 and crossing the last-card limit snaps
				// to -scrollBtmTrans.
				float setDragLmtTop;
				float setDragLmtBottom;
				
				if(listBase.Count > 0)
				{
					setDragLmtTop = listBase[0].transform.position.x -listBase[0].transform.localScale.x / 2;
				}
				else
				{
					setDragLmtTop = this.dragLmtTop;
				}
				if(listBase.Count > 0)
				{
					setDragLmtBottom = listBase[listBase.Count-1].transform.position.x +listBase[listBase.Count-1].transform.localScale.x / 2;
				}
				else
				{
					setDragLmtBottom = this.dragLmtBottom;
				}
				
				if( this.dragLmtTop < setDragLmtTop + impact || this.dragLmtBottom >  setDragLmtBottom  + impact)
				{
					// 規定値を超えている
					if(this.dragLmtTop < setDragLmtTop + impact){
						this.moveY = 0;
					}else{
						this.moveY = -this.scrollBtmTrans;
					}
				}
				else
				{
					// 規定値内なので移動
					this.moveY = listParent.transform.localPosition.x + impact;
					this.isDraged = true;
				}
				listParent.transform.localPosition = new Vector3(moveY, listParent.transform.localPosition.y, listParent.transform.localPosition.z);


				//--------------
				// 下スクロールバー
				//--------------
				
				
				if(listBase.Count > 0)
				{
					setDragLmtTop = listBase[0].transform.position.x -listBase[0].transform.localScale.x / 2 + listBase[0].transform.localScale.x * 0.3f;
				}
				else
				{
					setDragLmtTop = this.dragLmtTop;
				}
				if(listBase.Count > 0)
				{
					setDragLmtBottom = listBase[listBase.Count-1].transform.position.x +listBase[listBase.Count-1].transform.localScale.x / 2 - listBase[listBase.Count-1].transform.localScale.x*0.3f;
				}
				else
				{
					setDragLmtBottom = this.dragLmtBottom;
				}
				
				if(listBase.Count>0)
				{
					if (this.dragLmtTop >= setDragLmtTop|| this.dragLmtBottom <= setDragLmtBottom)
					{
						if(this.dragLmtTop < setDragLmtTop + impact){
							scrollUpMark.SetActive(false);
						}else{
							scrollUpMark.SetActive(true);
						}

						if(this.dragLmtBottom > setDragLmtBottom + impact)
						{
							scrollDownMark.SetActive(false);
						}
						else
						{
							scrollDownMark.SetActive(true);
						}
					}
				}



				this.isDraged = (pastY == nowY) ? false:true;
				
				// Moves impact toward zero by m_ScaleGUI per frame and ends coasting when it
				// reaches or crosses zero. With impact -3 and scale 1, the strip moves -3, -2, -1
				// over three frames and stops.
				if(impact>0)
				{
					impact-=1*gd.m_ScaleGUI;
					if(impact <=0)
					{
						isImpact = false;
					}
				}
				else
				{
					impact+=1*gd.m_ScaleGUI;
					if(impact >=0)
					{
						isImpact = false;
					}
				}

			}
			
        //--------------
        // スクロールバー
        //--------------
			float now = 0;
			if(listBase.Count>0)
			{
				// With 3 cards 500 wide, a 500 viewport and a 0.1 gap factor, width is 1500 + 100
				// - 500 = 1100. When it is not positive, the bar stays at its start.
				float width=listBase[0].transform.localScale.x*listBase.Count + listBase[0].transform.localScale.x * 0.1f*(listBase.Count-1)-scrollBG.transform.localScale.x;
				if(width > 0){
					float slide = listParent.transform.position.x;
					// Maps the strip's world x onto the background width. With a background 1000
					// wide, width 1100 and the strip at -550, now is -500 and the bar moves 500 to
					// the right of its start.
					now=background.transform.localScale.x*slide/width;
				}
				scrollBarList.transform.position = new Vector3(scrollBarInitPos.x - now, scrollBarList.transform.position.y, scrollBarList.transform.position.z);
			}
			break;

		}
	}

	//==========================================================================
	// 通信系


	//-------------------------------------
	// ランキングリスト
	//-------------------------------------

	#region ランキングリスト
	public void getServerRankingList()
	{
		// ranking.list takes no parameters; getRequestRankingList receives the response.
		Hashtable parm = new Hashtable();

		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "ranking.list", parm, this.getRequestRankingList, false );
	}
	
	/// <summary>
	/// Parses the ranking list response. Both lists are cleared before the refill, so a missing or
	/// null key leaves that list empty. A failing result code opens an error dialog whose button
	/// returns to the Ranking scene in List mode. When serverRequestState rejects the result,
	/// nothing here changes.
	/// </summary>
	public void getRequestRankingList(ApiRequest.Result result)
	{
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
	
		CommonFunc.Instance().debugLog("RequestCircleData");
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result) == false ){
			return;
		}

		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_OK)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
		
			CommonFunc.Instance().debugLog("RequestCircleData ok");
			
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			//通常ランキング
			this.rankRegularInfoList.Clear();
			if(dic.Contains("regular") == true && dic["regular"] != null)
			{
				IList regularData = (IList) dic[ "regular" ];
				gd.setRankingRegularInfo( ref this.rankRegularInfoList, regularData );
			}

			//期間ランキング
			this.rankSpecialInfoList.Clear();
			if(dic.Contains("special") == true && dic["special"] != null)
			{
				IList specialData = (IList) dic[ "special" ];
				gd.setRankingSpecialInfo( ref this.rankSpecialInfoList, specialData );
			}
		}
		else {
			// エラー
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false);
			
			// 通信エラーダイアログ表示
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>   btnFunc;
			btnFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			// The error dialog's button plays a sound, closes it and reloads the Ranking scene
			// showing the list.
			string errStr = "ランキングリスト取得エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(errStr);
			
			btnFunc.onUpAsButton = delegate(GUI3DTextureBase gui){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
				CommonFunc.Instance().changeScene("Ranking", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnFunc);
			AppManager.GetAppManager().errorWnd.Rise();
		}
	}
	#endregion

	//-------------------------------------
	// エントリー取得
	//-------------------------------------
	#region エントリー取得
	public void getServerVoteEntrant()
	{
		// Requests entrants with the event id, the vote kind as disp and the current filter, each
		// sent as its integer string.
		AppGameData gd = AppFunc.Instance().getGameData();
		
		Hashtable parm = new Hashtable();
		parm.Add("id", gd.m_rankingId.ToString() );
		parm.Add("disp", ((int)(gd.m_voteKind)).ToString() );
		parm.Add("filter", ((int)(entryFilterKind)).ToString() );
		

		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "avacon.get_entrant", parm, this.getRequestVoteEntrant, false );
	}
	
	/// <summary>
	/// Parses the entrant response. ticketNum, isEntry and atrNum reset before parsing, so any
	/// absent key leaves 0 or false. Success ends in setList; a failure code maps to a message and
	/// a dialog that leaves for the ranking list. int.Parse and Boolean.Parse throw on values that
	/// are not plain integer or true/false strings.
	/// </summary>
	public void getRequestVoteEntrant(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestVoteEntrant");
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result) == false ){
			return;
		}

		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// Cleared before parsing, so a response without users shows the empty-list message.
		this.rankVoteEntryUserInfoList.Clear();
		this.ticketNum = 0;
		this.isEntry=false;
        this.atrNum = 0;
		
		IDictionary dic;
		IDictionary cdic;
		IList list;
		
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_OK)
		{
			CommonFunc.Instance().debugLog("RequestVoteEntrant ok");
			
			dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			if(dic.Contains("avacon") == true && dic["avacon"] != null)
			{
				cdic= (IDictionary)dic["avacon"];
				gd.setRankingVoteEntrant(ref this.rankVoteEntrant,cdic);
				
			}

			if(dic.Contains("users") == true && dic["users"] != null)
			{
                list = (IList)dic["users"];
                gd.setRankingVoteEntryUserInfo(ref this.rankVoteEntryUserInfoList, list);
			}
			
			if(dic.Contains("ticket") == true && dic["ticket"] != null)
			{
				//スクリプトの都合上、文字列で来ています。
				this.ticketNum = int.Parse(dic["ticket"].ToString());
			}
			
			if(dic.Contains("entry") == true && dic["entry"] != null)
			{
				//スクリプトの都合上、文字列で来ています。
				this.isEntry = Boolean.Parse(dic["entry"].ToString());
			}
			
			if(dic.Contains("avatar") == true && dic["avatar"] != null)
			{
				// This passes null as the second argument; getRequestVoteUser passes a new
				// UserWearAvatar instead.
				cdic= (IDictionary)dic["avatar"];

				//着ているアバターを取得
				ud.setWearAvatar(cdic, null);
			}

            if (dic.Contains("atr") == true && dic["atr"] != null) {
                this.atrNum = int.Parse(dic["atr"].ToString());
            }
			
			// Rebuilt only after every field above is set, because setList reads ticketNum,
			// isEntry, rankVoteEntrant and the entrant list.
			setList();
		}
		else {
			// エラー
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// 通信エラーダイアログ表示
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>   btnFunc;
			btnFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string errStr = string.Empty;
			

			// Codes 1, 2, 3 and 4 get their own messages and any other code a generic one; all of
			// them leave for the ranking list.
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
				case ApiDefine.RESULT_AVACON_NONE:	//	1 アバコンイベントが存在しません
					errStr = "アバコン情報がありません";
					break;
				case ApiDefine.RESULT_AVACON_NO_USER:	//	2 アバコンイベントのユーザが存在しません
					errStr = "ユーザ情報がありません";
					break;
				case ApiDefine.RESULT_AVACON_NO_ENTRANT:	//	3 アバコンイベントのエントラントが存在しません
					errStr = "エントリーしていないユーザです";
					break;
				case 4:	//	4 自分自身を検索しました
					errStr = "自分を検索することはできません";
					break;
				default:
					{
						errStr = "アバコン情報取得エラーが発生しました";
						break;
					}
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(errStr);
			
			btnFunc.onUpAsButton = delegate(GUI3DTextureBase gui){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				// 単に失敗した、データがないと言われても何もできないので一覧へ戻す
				setActive(false);
				parentBase.rankList.setActive(true);
				AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
				CommonFunc.Instance().changeScene("Ranking", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnFunc);
			AppManager.GetAppManager().errorWnd.Rise();
		}
	}
	
	#endregion

	//-------------------------------------
	//　投稿者検索
	//-------------------------------------
	#region u投稿者検索
	public void getServerVoteUserSearch()
	{
		// Sends get_entrant narrowed by name, or by code when the name is empty, with the current
		// vote kind. No filter parameter is sent. With both values empty, only id and disp go out.
		AppGameData gd = AppFunc.Instance().getGameData();
		
		Hashtable parm = new Hashtable();
		parm.Add("id", gd.m_rankingId.ToString() );

		CommonFunc.Instance().debugLog(searchName);
		CommonFunc.Instance().debugLog(searchId);

		if(searchName == null){
			searchName = string.Empty;
		}
		if(searchId == null){
			searchId = string.Empty;
		}
		if(searchName != string.Empty)
		{
			parm.Add("name", searchName.ToString());
		}
		else if(searchId != string.Empty){
			parm.Add("code", searchId.ToString());
		}
		parm.Add("disp", ((int)gd.m_voteKind).ToString() );
		
		

		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "avacon.get_entrant", parm, this.getRequestVoteUserSearch, false );
	}
	
	/// <summary>
	/// On success it resets the list, ticketNum and isEntry (atrNum keeps its value), parses the
	/// same keys as the entrant response, closes the search popup and rebuilds the list. Codes for
	/// no user, not entered and code 4 show a dialog that only closes, so the user stays on this
	/// screen. Any other failure leaves for the ranking list.
	/// </summary>
	public void getRequestVoteUserSearch(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestVoteUserSearch");
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result) == false ){
			return;
		}

		AppGameData gd = AppFunc.Instance().getGameData();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_OK)
		{
			this.rankVoteEntryUserInfoList.Clear();
			this.ticketNum = 0;
			this.isEntry=false;
			
			CommonFunc.Instance().debugLog("RequestVoteUserSearch ok");
			
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			if(dic.Contains("avacon") == true && dic["avacon"] != null)
			{
				IDictionary cdic= (IDictionary)dic["avacon"];
				gd.setRankingVoteEntrant(ref this.rankVoteEntrant,cdic);
				
			}
			
			if(dic.Contains("users") == true && dic["users"] != null)
			{
                IList list = (IList)dic["users"];
                gd.setRankingVoteEntryUserInfo(ref this.rankVoteEntryUserInfoList, list);
			}

			
			if(dic.Contains("ticket") == true && dic["ticket"] != null)
			{
				//スクリプトの都合上、文字列で来ています。
				this.ticketNum = int.Parse(dic["ticket"].ToString());
			}
			
			if(dic.Contains("entry") == true && dic["entry"] != null)
			{
				//スクリプトの都合上、文字列で来ています。
				this.isEntry = Boolean.Parse(dic["entry"].ToString());
			}

			parentBase.rankVoteSearchUser.Hide();
			setList();
		}
		else if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_AVACON_NO_USER ||
		         SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_AVACON_NO_ENTRANT ||
		         SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4)
		{
			// 検索結果エラー
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			// 通信エラーダイアログ表示
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>   btnFunc;
			btnFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errStr = string.Empty;
			
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
				case ApiDefine.RESULT_AVACON_NO_USER:	//	2 アバコンイベントのユーザが存在しません
					errStr = "ユーザ情報がありません";
					break;
				case ApiDefine.RESULT_AVACON_NO_ENTRANT:	//	3 アバコンイベントのエントラントが存在しません
					errStr = "エントリーしていないユーザです";
					break;
				case 4:	//	4 自分自身を検索しました
					errStr = "自分を検索することはできません";
					break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(errStr);
			// Closing this dialog keeps the current list and the search popup as they are.
			btnFunc.onUpAsButton = delegate(GUI3DTextureBase gui){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnFunc);
			AppManager.GetAppManager().errorWnd.Rise();
		}
		else {
			// エラー
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			// 通信エラーダイアログ表示
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>   btnFunc;
			btnFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errStr = string.Empty;

			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
				case ApiDefine.RESULT_AVACON_NONE:	//	1 アバコンイベントが存在しません
					errStr = "アバコン情報がありません";
					break;
				default:
					errStr = "アバコン情報取得エラーが発生しました";
					break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(errStr);
			btnFunc.onUpAsButton = delegate(GUI3DTextureBase gui){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();

				// 一覧へ戻す
				setActive(false);
				parentBase.rankList.setActive(true);
				AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
				CommonFunc.Instance().changeScene("Ranking", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnFunc);
			AppManager.GetAppManager().errorWnd.Rise();
		}
	}
	#endregion

	//-------------------------------------
	//　投稿者に投稿する
	//-------------------------------------
	#region 投稿者に投稿する
	public void getServerVoteUser()
	{
		// Sends the vote with the event id and voteUserId as ouid; getRequestVoteUser handles the
		// reply.
		AppGameData gd = AppFunc.Instance().getGameData();
		
		Hashtable parm = new Hashtable();
		parm.Add("id", gd.m_rankingId.ToString() );

		CommonFunc.Instance().debugLog(voteUserId);
		parm.Add("ouid", voteUserId.ToString() );

		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "avacon.vote", parm, this.getRequestVoteUser, false );
	}
	
	/// <summary>
	/// Handles the vote reply. On success it closes the confirm popup and reads the score, thanks
	/// text, rewards and a fresh worn-avatar snapshot. It then takes the entrant at selectListIdx,
	/// picks the series name by the same highest-atr rule as OnVoteEntry, and shows the result
	/// popup. Known vote errors show a message and reload the list; any other failure leaves for
	/// the ranking list.
	/// </summary>
	public void getRequestVoteUser(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("getRequestVoteUser");
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result) == false ){
			return;
		}

        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadAndServerObjActive(false);
        
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_OK)
		{
			CommonFunc.Instance().debugLog("getRequestVoteUser ok");
			
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);

			parentBase.rankVoteConfirm.Hide();

			int score=0;
			if(dic.Contains("score") == true && dic["score"] != null)
			{
				//! スクリプトの都合上、文字列で来ています。
				score = int.Parse(dic["score"].ToString());
			}

			string thanks = string.Empty;
			if(dic.Contains("thanks") == true && dic["thanks"] != null)
			{
				//! スクリプトの都合上、文字列で来ています。
				thanks = dic["thanks"].ToString();
			}

			List<ItemInfo> items = new List<ItemInfo>();
			if(dic.Contains("reward") == true && dic["reward"] != null)
			{
				IList itemDatas = (IList)dic["reward"];
				gd.setItemInfo(ref items, itemDatas);
			}
			
			UserWearAvatar wear = new UserWearAvatar();
			wear.itemIds = new List<int>();
			wear.seriesIds = new List<int>();
			if(dic.Contains("avatar") == true && dic["avatar"] != null)
			{
				IDictionary aDic = (IDictionary)dic["avatar"];
				ud.setWearAvatar(aDic, wear);
			}
			
			// selectListIdx must still index the list the vote was made from; a rebuild between
			// OnVote and this reply would change the entrant at that index.
			RankingVoteEntryUserInfo user = rankVoteEntryUserInfoList[this.selectListIdx];
            AppAvatar data = gd.getAvatarData(this.rankVoteEntrant.entryItemId);

			// シリーズ:
			string setName = string.Empty;
            if (wear.seriesIds.Count > 0) {
				int _sn = 0, _sv = 0;
				for(int a = 0; a < wear.seriesIds.Count; a++){
					AppAvatarSeries series = gd.getAvatarSeriesData(wear.seriesIds[a]);
                    if (_sv <= series.atr) {
						_sv = series.atr;
						_sn = series.id;
					}
				}
                setName = gd.getAvatarSeriesData(_sn).name;
                if (wear.seriesIds.Count >= 2) {
					setName += "など";
				}
			}
            
			// kExp, the klevelup info and the friendship value are stored in the shared game data,
			// and each is reset first so a missing key yields zero or cleared info.
			gd.m_kExp = 0;
			if(dic.Contains("kexp") == true && dic["kexp"] != null)
			{
				//! スクリプトの都合上、文字列で来ています。
				gd.m_kExp = int.Parse(dic["kexp"].ToString());
			}

			gd.m_klevelInfo.clear();
			if(dic.Contains("klevelup") == true && dic["klevelup"] != null)
			{
				IDictionary klevelDic = (IDictionary)dic["klevelup"];
				gd.setKLevelUpInfo(ref gd.m_klevelInfo, klevelDic);
			}
			gd.m_friendshipUpNum = 0;
			if(dic.Contains("friendship") == true && dic["friendship"] != null)
			{
				//! スクリプトの都合上、文字列で来ています。
				gd.m_friendshipUpNum = int.Parse(dic["friendship"].ToString());
			}

			// 文言
			string _str = string.Empty;
			// Builds the bonus line. With kExp 10 and friendship 0 the text is the point label,
			// 10, then the UP suffix. With both positive, a separator joins the two parts. With
			// neither, it stays empty and no message window opens.
			if( gd.m_kExp > 0 || gd.m_friendshipUpNum > 0 ){
				_str += string.Empty;
			}
			if(gd.m_kExp > 0){
				_str += "婚活ポイント "+gd.m_kExp.ToString();
			}
			if(gd.m_kExp > 0 && gd.m_friendshipUpNum > 0){
				_str += "、";
			}
			if(gd.m_friendshipUpNum > 0){
				_str += "好感度 "+gd.m_friendshipUpNum.ToString();
			}
			if(gd.m_kExp > 0 || gd.m_friendshipUpNum > 0){
				_str += "UP！";
			}

			int vl = 100;
			vl = gd.getEventInfoParam0(EventKind.FSRakingVote, vl);
			// On a level-up the level-up popup shows first, and its button opens the result popup.
			// klevel is cleared right away so a later reply does not show the popup again.
			if( gd.m_klevelInfo.klevel > 0 ){
				// 効果音
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				
				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();

				GUIDefine.OnMouseDelegate<GUI3DTextureBase>   btnFunc;
				btnFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

				btnFunc.onUpAsButton = delegate(GUI3DTextureBase gui){
					parentBase.rankVoteResult.setActive(true);
					// ticketNum is not refreshed from this reply, so the result shows one less
					// than the count loaded with the list.
					parentBase.rankVoteResult.setInfo(user, data.name, setName, score, items, thanks, wear, this.ticketNum-1);
					parentBase.rankVoteResult.Rise();
				};
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc(btnFunc);
				//結婚LV上昇フラグクリア
				gd.m_klevelInfo.klevel = 0;
			}else{
				if(_str != string.Empty){
					AppManager.GetAppManager().miniMesWnd.ChangeExplain(_str);
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
					AppManager.GetAppManager().miniMesWnd.Rise();
				}

				parentBase.rankVoteResult.setActive(true);
				parentBase.rankVoteResult.setInfo(user, data.name, setName, score, items, thanks, wear, this.ticketNum-1);
				parentBase.rankVoteResult.Rise();
			}
		}
		else if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_AVACON_ERR_PERIOD ||
		         SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3 ||
		         SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_AVACON_NO_VOTED_USER ||
		         SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_AVACON_ERR_SELF_VOTE ||
		         SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == ApiDefine.RESULT_AVACON_ERR_LEVEL)
		{
			// エールエラー
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// 通信エラーダイアログ表示
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>   btnFunc;
			// Each of the five listed vote error codes maps to its own message.
			btnFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string errStr = string.Empty;
			
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
				case ApiDefine.RESULT_AVACON_ERR_PERIOD:	//	2 エール期間外です
					errStr = "エール期間外です";
					break;
				case 3:	//	3 エール回数の上限です
					{
						errStr = "これ以上エールすることはできません";
					}
					break;
				case ApiDefine.RESULT_AVACON_NO_VOTED_USER:	//	4 指定されたユーザが存在しません
					{
						errStr = "エール対象がいません";
					}
					break;
				case ApiDefine.RESULT_AVACON_ERR_SELF_VOTE:	//	5 自分にエールすることはできません
					{
						errStr = "自分にエールすることはできません";
					}
					break;
                // 収穫LV制限
			    case ApiDefine.RESULT_AVACON_ERR_LEVEL:	//	6 指定されたプレイヤーレベルに達していません
					{
						errStr = "農園レベル"+AppDefine.PLAYER_BEGINNER_LEVEL+"未満はエールできません";
					}
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(errStr);
			
			btnFunc.onUpAsButton = delegate(GUI3DTextureBase gui){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();

				// ボタン押下可能
				parentBase.rankVoteConfirm.Hide();
				// The confirm popup closes and the Ranking scene reloads, refreshing the tickets
				// and buttons.
				scene = Scene.Ranking;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnFunc);
			AppManager.GetAppManager().errorWnd.Rise();
		}
		else {
			// エラー
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// 通信エラーダイアログ表示
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>   btnFunc;
			btnFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string errStr = string.Empty;
			
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
				case ApiDefine.RESULT_AVACON_NONE:	//	1 アバコンイベントが存在しません
					errStr = "アバコン情報がありません";
					break;
				default:
					{
						errStr = "アバコンエール取得エラーが発生しました";
					}
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(errStr);
			
			// Any other failure closes this screen and reloads the Ranking scene showing the list.
			btnFunc.onUpAsButton = delegate(GUI3DTextureBase gui){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();

				// 一覧へ戻す
				setActive(false);
				parentBase.rankList.setActive(true);
				AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
				CommonFunc.Instance().changeScene("Ranking", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btnFunc);
			AppManager.GetAppManager().errorWnd.Rise();
		}
	}
	#endregion
}
