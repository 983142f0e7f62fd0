/*
 * Builds and runs a scrollable notice screen that lives under a NoticeBase parent. Instantiate
 * creates the component and Init allocates its lists, leaving it inactive; setActive(true) then
 * builds the GUI and the two tabs through InitView and setTab. Update runs a small state machine:
 * SetList sends a "notice.list" request, SetListWait waits for the server flag, UpdateMsk hides
 * the load mask, and Update applies inertial scrolling and moves the scroll bar.
 * getRequestNoticeList fills noticeInfoList, userHistoryList and userList from the JSON reply, and
 * setList turns them (through setInfo) into infoDateList and one row of GUI objects per entry.
 * Drag handlers and Update share pastY, impact, isImpact and isDraged, and a tap on a Manage row
 * requests "notice.text", which getRequestNoticeInfo shows in the parent's detail view.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Attached to a GameObject made at runtime by Instantiate, which runs Init before anything else;
/// setActive relies on parentBase and the lists that Init sets up.
/// </summary>
public class NoticeMain : MonoBehaviour
{
    /// <summary>
    /// States for the switch in Update. The path runs SetList, SetListWait, UpdateMsk, then Update.
    /// In this class only OnTabTap moves the state back to SetList, and Init starts in Update.
    /// </summary>
    public enum Scene
    {
        SetList,
        SetListWait,
        UpdateMsk,
        Update,
    }

    /// <summary>
    /// One display row, built by setInfo either from a NoticeList (Manage tab) or from a
    /// UserHistory (Play tab), so setList can lay out both kinds with the same code.
    /// </summary>
    public struct InfoData
    {
        /// <summary>
        /// Set only for Manage entries (the notice id); Play entries leave it at 0.
        /// </summary>
        public int idx;
        public int userId;
        public string title;
        public int kind;
        /// <summary>
        /// Date as zero-padded year/month/day. For example, split parts {5, 3, 9} become
        /// "0005/03/09". It is empty for a Manage notice whose stDttm is empty, and setList then
        /// centres the title vertically.
        /// </summary>
        public string dttm; 
        /// <summary>
        /// When true, the row's "new" mark is hidden. Play entries always set it; Manage entries
        /// set it only when checke is 1.
        /// </summary>
        public bool alreadyFlag;
    }

    /// <summary>
    /// Owner screen. This class uses its GUI transform as parent, its shortMenu, and its
    /// noticeDetail view.
    /// </summary>
    public NoticeBase parentBase { get; private set; }
    public GameObject GUI { get; private set; }			//!< GUI3Dの親オブジェクト

    public GameObject background { get; private set; }	        //!< GUI背景オブジェクト
    public GameObject explainText { get; private set; }         //!< 説明文オブジェクト
    public GameObject backBtn { get; private set; }	            //!< 戻るボタンオブジェクト

    /// <summary>
    /// Tab objects. Each one's GUI3DTextureBase id is (int)NoticeKind, which OnTabTap compares with
    /// the current kind.
    /// </summary>
    public List<GameObject> tabList { get; private set; }

    public GameObject scrollBarList { get; private set; }		//!< 一覧場オブジェクト
    public GameObject scrollUpMark { get; private set; }		//!< 広場スクロール矢印開始
    public GameObject scrollDownMark { get; private set; }		//!< 広場スクロール矢印終端

    public GameObject listParent { get; private set; }
    public GameObject tabParent { get; private set; }

    /// <summary>
    /// listBase, listText, timeList, newList, listIconBase and listIcon are parallel. setList adds
    /// exactly one object to each list per infoDateList entry, so index i in every list belongs to
    /// row i, and later code reads listBase[i], listIconBase[i] and listIcon[i] on that basis.
    /// </summary>
    public List<GameObject> listBase { get; private set; }
    public List<GameObject> listText { get; private set; }
    public List<GameObject> timeList { get; private set; }
    public List<GameObject> newList { get; private set; }

    public List<GameObject> listIconBase { get; private set; }
    public List<GameObject> listIcon { get; private set; }

    /// <summary>
    /// Pieces of the scroll-area background, filled by setOnePlanePopWindow and placed under
    /// parentScrollBG.
    /// </summary>
    public List<GameObject> scrollBGs;

    public GameObject explainListText { get; private set; }
    public GameObject parentScrollBG = null;

    public Material matScrollBG;
    /// <summary>
    /// Given as fractions of the screen. Init multiplies them in place by the screen rect, so
    /// afterwards they hold the scroll area's size in the same units as positions; calling Init a
    /// second time would scale them again.
    /// </summary>
    public float scrollBGWidth = 0.74243f;
    public float scrollBGHeight = 0.73841f;

    public int columnCnt = 1;
    public const int listMax = 100;
    public bool maskFlag = false;

    public bool initCreateFlag = true;
    public Scene scene;             //!<mainシーンの管理コード

    /// <summary>
    /// True when the most recent drag frame moved the list. OnListTap ignores a tap while it is
    /// set.
    /// </summary>
    public bool isDraged { get; private set; }
    /// <summary>
    /// Local y given to listParent. 0 is the top-aligned position, and scrollBtmTrans is the
    /// position that shows the last row at the bottom edge.
    /// </summary>
    public float moveY { get; private set; }
    public float initPosY { get; private set; }
    public float pastY { get; private set; }
    /// <summary>
    /// World y of the scroll area's top and bottom edges (centre ± half the height), set in setList
    /// and used to clamp dragging and inertia.
    /// </summary>
    public float dragLmtTop { get; private set; }
    public float dragLmtBottom { get; private set; }

    public float nowY { get; private set; }				//!< タッチ位置Y(x)
    /// <summary>
    /// Mouse y at press time. Together with isInitTap it keeps the first 10 pixels of movement
    /// after a press from counting as a drag, so a slightly moving tap still works.
    /// </summary>
    public float initTouchPos = 0.0f;							//!< 初期タッチ位置Y(x)
    public bool isInitTap = false;								//!< 判定フラグ

    /// <summary>
    /// The last per-frame drag movement in mouse pixels. After release, Update keeps adding it to
    /// the list position and moves it toward zero by m_ScaleGUI each frame, which gives inertial
    /// scrolling.
    /// </summary>
    public float impact = 0f;
    /// <summary>
    /// Set by OnListUp to start inertia; cleared by OnListDown, OnTabTap, or by Update once impact
    /// crosses zero.
    /// </summary>
    public bool isImpact = false;

    /// <summary>
    /// How far listParent may move up: row height × row count − area height, clamped to 0. For
    /// example, 10 rows of 0.1 in a 0.7 area give 0.3; 5 rows give a negative value that becomes 0,
    /// so a short list cannot scroll.
    /// </summary>
    public float scrollBtmTrans = 0f;
    /// <summary>
    /// Scroll bar position at the top of its travel. Update places the bar at this y minus the
    /// current scroll offset.
    /// </summary>
    public Vector3 scrollBarInitPos;

    /// <summary>
    /// The order of this array is used as an index scheme: every rectIdx value elsewhere picks an
    /// entry here and the matching UV rect in rectUVs, so inserting or reordering paths shifts what
    /// every object shows.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rects returned by PackTextures, in the same order as textureImagePaths.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    /// <summary>
    /// Creates a GameObject under the parent's GUI, adds this component and runs Init on it. The
    /// object comes back inactive because Init deactivates it, so the caller must call
    /// setActive(true) to build the view.
    /// </summary>
    public static NoticeMain Instantiate(NoticeBase parent)
    {
        GameObject obj = new GameObject("NoticeMain");

        obj.transform.parent = parent.GUI.transform;
        obj.AddComponent<NoticeMain>();
        obj.GetComponent<NoticeMain>().Init(parent);
        return (obj.GetComponent<NoticeMain>());
    }

    //--------------------------------------------------------------------------
    // Initialization.
    //--------------------------------------------------------------------------
    public void Init(NoticeBase parent)
    {
        // After these lines, scrollBGWidth and scrollBGHeight are in screen units, and every
        // layout calculation below uses them in that form.
        scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        scrollBGs = new List<GameObject>();
        matScrollBG = CommonFunc.Instance().createMaterial();

        // Starting in Update means no list request is sent until the state is set to SetList
        // (OnTabTap does this), and inertia handling can run at once.
        scene = Scene.Update;

        parentBase = parent;

        tabList = new List<GameObject>();
        listBase = new List<GameObject>();
        listText = new List<GameObject>();
        timeList = new List<GameObject>();
        newList = new List<GameObject>();
        listIcon = new List<GameObject>();
        listIconBase = new List<GameObject>();

        // The data lists must exist before any server reply arrives, because getRequestNoticeList
        // clears them and setInfo iterates over them.
        noticeInfoList = new List<NoticeList>();
        userHistoryList = new List<UserHistory>();
        userList = new List<OtherUserData>();
        infoDateList = new List<InfoData>();

        noticeInfo = new NoticeInfo();
        scrollBarInitPos = new Vector3();

        // The GUI is not built here. The component stays inactive, and Unity does not call Update
        // on it, until setActive(true) runs InitView.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Releases the atlas and materials made by InitView, then calls setActive(false), which also
    /// destroys the GUI hierarchy and re-enables the short menu.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        setActive(false);
    }

    /// <summary>
    /// Each activation builds the whole view again (atlas, materials, GUI objects and tabs), and
    /// each deactivation destroys it, so nothing built by InitView survives a hide and show.
    /// </summary>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);

        // Destroying tabParent, listParent and GUI removes every generated object, because
        // InitView parents all of them under GUI.
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(tabParent);
            Destroy(listParent);
            Destroy(GUI);

            parentBase.shortMenu.shortMenuActive(true, false);
        }
        else
        {
            // InitView runs before UnloadUnusedAssets because InitView drops its references to the
            // loaded source textures after packing them, which lets the unload free them.
            InitView();
            Resources.UnloadUnusedAssets();

            CommonFunc.Instance().loadScreenIndicator(false);
            parentBase.shortMenu.shortMenuActive(true, false);
        }
    }

    /// <summary>
    /// Builds the static part of the screen. The order matters: the atlas must exist before any
    /// GUI3DTextureBase is made, the background must exist before anything that reads its z, and
    /// parentScrollBG must be positioned before the marks, bar and tabs copy its position. The list
    /// rows are not built here; setList creates them after the server replies.
    /// </summary>
    public void InitView()
    {
        AppFunc.Instance().getGameData().m_naviKind = NaviKind.Notice;

        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseT = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Rect[] rectUV;
        int[] rectIdx;
        string path;
        Vector3 pos = new Vector3(0f, 0f, 0f);

        // 親オブジェクトの生成
        // ================================================
        GUI = new GameObject("GUI");
        // Everything below is parented (directly or through List, Tab and parentScrollBG) to GUI,
        // so one Destroy(GUI) in setActive(false) removes it all.
        GUI.transform.parent = this.transform;

        listParent = new GameObject("List");
        listParent.transform.parent = GUI.transform;

        tabParent = new GameObject("Tab");
        tabParent.transform.parent = GUI.transform;


        // スクロール背景の親
        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;

        // テクスチャ作成
        // ================================================
        initCreateFlag = false;
        // Indices used below: 0 background, 2 list row frame, 4 and 5 back button states, 6 and 7
        // up and down scroll marks, 10/11 and 14/15 the two tab image pairs, 18 new mark, 19
        // scroll bar, 20 icon background, 21 icon.
        textureImagePaths = new string[]
        {
            "Image/GUI/Window/window_022",
            "Image/null",
            "Image/GUI/Parts/parts_news_frame",
            "Image/null",
            "Image/GUI/Button/button_096_0",
            "Image/GUI/Button/button_096_1",
            "Image/GUI/Parts/parts_020",
            "Image/GUI/Parts/parts_021",
            "Image/GUI/Tab/tab_044_0",
            "Image/GUI/Tab/tab_044_1",
            "Image/GUI/Tab/tab_045_0",
            "Image/GUI/Tab/tab_045_1",
            "Image/GUI/Tab/tab_046_0",
            "Image/GUI/Tab/tab_046_1",
            "Image/GUI/Tab/tab_047_0",
            "Image/GUI/Tab/tab_047_1",
            "Image/GUI/Tab/tab_048_0",
            "Image/GUI/Tab/tab_048_1",
            "Image/GUI/Icon/icon_014",
            "Image/GUI/Item/scrollMark",
            "Image/GUI/Icon/icon_notice",
            "Image/null",
        };

        // Loads every path with Resources.Load into a slot in the same order, so texBase[i]
        // matches textureImagePaths[i].
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        // PackTextures resizes texMain into a single atlas (1 pixel padding, at most 4096 pixels
        // per side) and returns one normalized UV rect per input texture, in input order. All GUI
        // objects then share one material.
        texMain = new Texture2D(0, 0);
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1f, 1f, 1f, 1f);

        // Clearing the references to the source textures, and the GC.Collect, let the
        // Resources.UnloadUnusedAssets call in setActive release them now that their pixels live
        // in texMain.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        System.GC.Collect();
        // ================================================


        // 背景
        rectUV = new Rect[1];
        rectIdx = new int[] { 0 };
        // rectIdx holds indices into textureImagePaths and rectUVs; the first index also picks the
        // path passed to Instantiate.
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
        background = GUI3DTextureBase.Instantiate((int)0, new Vector3(0f, 0f, 10f), rectUV, textureImagePaths[rectIdx[0]], baseMaterial,
            appGameData.m_ScaleGUI, onMouseT, GUIDefine.GUIAnchor.MiddleCenter, false);

        // Layer 2 is Unity's built-in Ignore Raycast layer.
        background.layer = 2;
        background.transform.parent = GUI.transform;
        // From here on, baseMaterial refers to the background renderer's shared material, and
        // every later texture object is created with that material.
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // Each layer above another is moved 0.0001 along z from what it sits on; this offset is
        // the base for the explanation text and the scroll marks.
        pos = new Vector3(0f, 0f, background.transform.position.z - 0.0001f);

        // 説明文
        path = string.Empty;
        // Wraps the text for font size 58 at 45% of the background's width. With an empty input
        // the text object starts blank.
        path = CommonFunc.Instance().setAutomaticCarrierReturn3D(path, 58, (int)(background.renderer.bounds.size.x * 0.45f));

        explainText = GUI3DTextBase.Instantiate(
                (int)0,
                path,
                pos,
                TextAnchor.UpperLeft,
                TextAlignment.Left,
                58,
                Color.black,
                onMouse
            );

        Vector3 titleTextPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.19f, 0.975f, 0f));
        explainText.transform.Translate(titleTextPos);
        explainText.layer = 2;
        explainText.transform.parent = GUI.transform;

        // Later text objects are given this material, so all list and message text share the
        // explanation text's material.
        baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // These drag handlers are set only while the scroll-area background is built, so dragging
        // on empty parts of the area also scrolls the list. They are reset right after, before the
        // same delegate object is passed to the next objects.
        onMouseT.onDown = this.OnListDown;
        onMouseT.onDrag = this.OnListDrag;
        onMouseT.onUp = this.OnListUp;

        AppTextureData textureData = AppFunc.Instance().getTextureData();

        CommonFunc.Instance().setOnePlanePopWindow(
                textureData.scrollPath["parts_050"],
                textureData.scrollTexture["parts_050"],
                scrollBGWidth,
                scrollBGHeight,
                (int)0,
                scrollBGs,
                parentScrollBG,
                appGameData.m_ScaleGUI,
                matScrollBG,
                FilterMode.Point,
                true,
                onMouseT
            );

        // Centre of the scroll area. The tabs, scroll marks, scroll bar, message text and list
        // rows all take their positions from this point.
        parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5616f, 0.471f, 15f));

        // Clearing the handlers here means the scroll marks and scroll bar below are created with
        // no drag handlers.
        onMouseT.onDown = null;
        onMouseT.onDrag = null;
        onMouseT.onUp = null;
        //#region 広場スクロール矢印

        // 広場スクロール矢印開始 -------------------------
        rectUV = new Rect[1];
        rectIdx = new int[] { 6 };
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
        scrollUpMark = GUI3DTextureBase.Instantiate(0, pos, rectUV, textureImagePaths[rectIdx[0]], baseMaterial,
            appGameData.m_ScaleGUI, onMouseT, GUIDefine.GUIAnchor.MiddleCenter, false);

        scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
        // Moves the mark up by half the area height minus half its own height, so its top edge
        // sits on the area's top edge. For example, a 0.7 area and a 0.05 mark give +0.325.
        scrollUpMark.transform.Translate(0f, scrollBGHeight / 2f - scrollUpMark.transform.localScale.y / 2f, -0.0001f);
        scrollUpMark.layer = 2;
        scrollUpMark.transform.parent = GUI.transform;
        // Hidden at creation; setList, OnListDrag and Update show it once the list has been
        // scrolled down from its top.
        scrollUpMark.SetActive(false);

        // 広場スクロール矢印終端 -------------------------
        rectUV = new Rect[1];
        rectIdx = new int[] { 7 };
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
        scrollDownMark = GUI3DTextureBase.Instantiate(0, pos, rectUV, textureImagePaths[rectIdx[0]], baseMaterial,
            appGameData.m_ScaleGUI, onMouseT, GUIDefine.GUIAnchor.MiddleCenter, false);

        scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
        // Mirror of the up mark: its bottom edge sits on the area's bottom edge.
        scrollDownMark.transform.Translate(0f, -scrollBGHeight / 2f + scrollDownMark.transform.localScale.y / 2f, -0.0001f);
        scrollDownMark.layer = 2;
        scrollDownMark.transform.parent = GUI.transform;
        scrollDownMark.SetActive(false);

        //#endregion

        //#region 一覧場

        // 一覧バー -------------------------
        rectUV = new Rect[1];
        rectIdx = new int[] { 19 };
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
        scrollBarList = GUI3DTextureBase.Instantiate(0, pos, rectUV, textureImagePaths[rectIdx[0]], baseMaterial,
            appGameData.m_ScaleGUI, onMouseT, GUIDefine.GUIAnchor.MiddleCenter, false);

        scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
        // Starts at the top-right corner of the scroll area. Update then only changes its y, by
        // subtracting the scroll offset from scrollBarInitPos.
        scrollBarList.transform.Translate(scrollBGWidth / 2f, scrollBGHeight / 2f, -0.0001f);
        scrollBarList.transform.parent = GUI.transform;
        scrollBarList.layer = 2;
        scrollBarList.SetActive(false);

        // Recorded after the translate, so this is the bar position when the list is at its top.
        scrollBarInitPos = scrollBarList.transform.position;

        // Handlers for the back button only: pressing shows texture 1, release or leaving shows
        // texture 0, and a completed click runs OnFarm. They are cleared again right after the
        // button is created.
        onMouseT.onDown = this.OnBtnDown;
        onMouseT.onUp = this.OnBtnUp;
        onMouseT.onExit = this.OnBtnExit;
        onMouseT.onUpAsButton = this.OnFarm;
        // -------------------------

        // 戻るボタン
        rectUV = new Rect[2];
        rectIdx = new int[] { 4, 5 };
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
        backBtn = GUI3DTextureBase.Instantiate((int)0, pos, rectUV, textureImagePaths[rectIdx[0]], baseMaterial,
                            appGameData.m_ScaleGUI, onMouseT, GUIDefine.GUIAnchor.MiddleCenter, false);

        // Puts the button's centre on the top-right corner, then moves it left and down by half
        // its size so it sits fully inside that corner.
        backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, background.transform.position.z));
        backBtn.transform.Translate(-backBtn.transform.localScale.x / 2f, -backBtn.transform.localScale.y / 2f, -0.0001f);
        backBtn.transform.parent = GUI.transform;

        onMouseT.onDown = null;
        onMouseT.onUp = null;
        onMouseT.onExit = null;
        onMouseT.onUpAsButton = null;




        // 開始メッセージ
        path = string.Empty;
        // Centred on the scroll area. setList writes the empty-list message here, or an empty
        // string when there are rows.
        explainListText = GUI3DTextBase.Instantiate(
                (int)0,
                path,
                pos,
                TextAnchor.MiddleCenter,
                TextAlignment.Center,
                56,
                Color.black,
                onMouse,
                baseTextMaterial
            );

        explainListText.transform.position = parentScrollBG.transform.position;
        explainListText.transform.Translate(0f, 0f, -0.0001f);
        explainListText.layer = 2;
        explainListText.transform.parent = GUI.transform;

        // The tabs are built last because tabCreate reads parentScrollBG, background and rectUVs,
        // which are set above.
        setTab();
    }

    // タブ生成
    public void setTab()
    {
        // Clears the previous tab objects and builds two tabs. Each tab's id is its NoticeKind,
        // the image pairs start at 10 and 14, and the first argument gives each tab's vertical
        // slot (0 and 1).
        CommonFunc.Instance().loadScreenIndicator(true);

        // お知らせ
        CommonFunc.Instance().parenrCancelArray(tabList);
        tabCreate(0, 10, NoticeKind.Manage);
        tabCreate(1, 14, NoticeKind.Play);


        CommonFunc.Instance().loadScreenIndicator(false);
    }


    /// <summary>
    /// Creates one tab as a two-state button whose id is (int)kind and whose textures are imgIdx
    /// and imgIdx+1. A tap runs OnTabTap.
    /// </summary>
    public void tabCreate(int id, int imgIdx, NoticeKind kind)
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Rect[] rectUV;
        int[] rectIdx;
        float px, py;
        Vector3 pos = new Vector3(0f, 0f, 0f);

        onMouse.onUpAsButton = this.OnTabTap;
        rectUV = new Rect[2];
        // The pair gives the tab its two textures: ChangeTexture(0) shows imgIdx and
        // ChangeTexture(1) shows imgIdx+1.
        rectIdx = new int[] { imgIdx, imgIdx + 1 };
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);

        GameObject sub = GUI3DTextureBase.Instantiate(
                (int)kind,
                pos, rectUV,
                textureImagePaths[rectIdx[0]],
                baseMaterial,
                appGameData.m_ScaleGUI,
                onMouse,
                GUIDefine.GUIAnchor.MiddleCenter
            );

        sub.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);

        // The tab's right edge touches the scroll area's left edge. Tabs stack downward from the
        // area's top by id. For example, with area height 0.7 and tab height 0.1, id 0 gets py
        // 0.30 and id 1 gets 0.20.
        px = -scrollBGWidth / 2f - sub.transform.localScale.x / 2f;
        py = scrollBGHeight / 2f - sub.transform.localScale.y / 2f - sub.transform.localScale.y * id;
        sub.transform.Translate(px, py, -0.0001f);
        sub.transform.parent = tabParent.transform;

        // The tab of the current m_noticeKind shows texture 0; every other tab shows texture 1.
        // OnTabTap applies the same rule when the selection changes.
        if (appGameData.m_noticeKind == kind)
        {
            sub.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
        }
        else
        {
            sub.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
        }
        tabList.Add(sub);
    }

    // お知らせ一覧取得関数
    public void setInfo()
    {
        // Rebuilds infoDateList only from the list that matches the current m_noticeKind. Any
        // other kind leaves it empty, so setList then shows no rows.
        AppGameData appGameData = AppFunc.Instance().getGameData();

        infoDateList.Clear();
        switch (appGameData.m_noticeKind)
        {
            case NoticeKind.Manage:
                foreach (NoticeList info in noticeInfoList)
                {
                    InfoData infoData = new InfoData();
                    infoData.idx = info.id;
                    infoData.title = info.title;
                    infoData.kind = info.kind;
                    infoData.userId = 0;
                    string dttm = string.Empty;

                    // An empty start date gives an empty dttm. setList detects that through the
                    // date text and centres the title instead.
                    if (info.stDttm != string.Empty)
                    {
                        int[] dateTime = CommonFunc.Instance().splitDateTime(info.stDttm, false);
                        // d4 and d2 pad with zeros, so parts {5, 3, 9} become "0005/03/09". The
                        // false argument is passed to splitDateTime unchanged.
                        dttm += dateTime[0].ToString("d4") + "/";
                        dttm += dateTime[1].ToString("d2") + "/";
                        dttm += dateTime[2].ToString("d2");
                    }
                    infoData.dttm = dttm;
                    
                    infoData.alreadyFlag = false;
                    // Only checke equal to 1 counts as read. Any other value leaves the row's new
                    // mark visible.
                    if (info.checke == 1)
                    {
                        infoData.alreadyFlag = true;
                    }

                    infoDateList.Add(infoData);
                }
                break;
            case NoticeKind.Play:
                foreach (UserHistory history in userHistoryList)
                {
                    InfoData infoData = new InfoData();
                    // Play rows carry the sender's userId. setList uses it to find a matching
                    // entry in userList and show that user's avatar.
                    infoData.title = history.text;
                    infoData.userId = history.sendUserId;

                    infoData.kind = 0;

                    // Unlike the Manage case, the date is always split here, without a check for
                    // an empty value.
                    int[] dateTime = CommonFunc.Instance().splitDateTime(history.dttm.ToString(), false);
                    string dttm = string.Empty;
                    dttm += dateTime[0].ToString("d4") + "/";
                    dttm += dateTime[1].ToString("d2") + "/";
                    dttm += dateTime[2].ToString("d2");
                    infoData.dttm = dttm;

                    // History rows never show the new mark.
                    infoData.alreadyFlag = true;

                    infoDateList.Add(infoData);
                }
                break;
        }
    }

    // 一覧セット
    public void setList()
    {
        // Rebuilds every row from the current data. It resets inertia, destroys the previous row
        // objects, puts listParent back at the top, runs setInfo, creates six objects per entry,
        // and then recomputes the empty message, drag limits, scroll range, down mark and scroll
        // bar. getRequestNoticeList calls it after each list reply.
        CommonFunc.Instance().loadScreenIndicator(true);

        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseT = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        string text;
        float px, py;
        Rect[] rectUV;
        int[] rectIdx;
        Vector3 pos = new Vector3(0f, 0f, 0f);
        GameObject sub;
        int fontSize;

        // Time digits joined without separators or padding. The result is passed to
        // setDlUserAvatarTexture for each avatar in this rebuild.
        System.DateTime dttm = System.DateTime.Now;
        string now = dttm.Year.ToString() + dttm.Month.ToString() + dttm.Day.ToString() + dttm.Hour.ToString() + dttm.Minute.ToString() + dttm.Second.ToString();

        // 慣性値
        impact = 0.0f;

        // 一覧オブジェクトの解放
        CommonFunc.Instance().parenrCancelArray(listBase);
        CommonFunc.Instance().parenrCancelArray(listText);
        CommonFunc.Instance().parenrCancelArray(timeList);
        CommonFunc.Instance().parenrCancelArray(newList);
        CommonFunc.Instance().parenrCancelArray(listIcon);
        CommonFunc.Instance().parenrCancelArray(listIconBase);

        // オブジェクトを初期位置に戻す
        listParent.transform.position = new Vector3(0f, 0f, 0f);
        listParent.transform.localPosition = new Vector3(0f, 0f, 0f);

        // 基準点
        pos = new Vector3(0f, 0f, parentScrollBG.transform.position.z - 0.0001f);



        // setInfo must run first, because infoDateList decides how many rows are built and what
        // they show.
        setInfo();

        // For each entry the objects are created in a fixed order: row frame, icon background,
        // icon, new mark, date text, title text. Each one goes into its own list, so all lists end
        // up with infoDateList.Count items.
        for (int i = 0; i < infoDateList.Count; i++)
        {
            // 一覧
            onMouseT.onDown = this.OnListDown;
            onMouseT.onDrag = this.OnListDrag;
            onMouseT.onUp = this.OnListUp;
            onMouseT.onUpAsButton = this.OnListTap;
            rectUV = new Rect[1];
            rectIdx = new int[] { 2 };
            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
            sub = GUI3DTextureBase.Instantiate(
                    (int)i,
                    pos,
                    rectUV,
                    textureImagePaths[rectIdx[0]],
                    baseMaterial,
                    appGameData.m_ScaleGUI,
                    onMouseT,
                    GUIDefine.GUIAnchor.MiddleCenter
                );

            sub.transform.position = parentScrollBG.transform.position;
            // Puts row 0's top edge on the scroll area's top edge and stretches the frame to the
            // area's width.
            sub.transform.Translate(0f, scrollBGHeight / 2 - sub.transform.localScale.y / 2, 0f);
            sub.transform.localScale = new Vector3(scrollBGWidth, sub.transform.localScale.y, sub.transform.localScale.z);

            px = 0f;
            // Each following row moves down by one row height. For example, with area height 0.7
            // and row height 0.1, row 0's centre is at +0.30 and row 3's at 0.00 relative to the
            // area centre.
            py = -sub.transform.localScale.y * i;
            sub.transform.Translate(px, py, -0.0001f);
            sub.transform.parent = listParent.transform;
            listBase.Add(sub);


            onMouseT.onDown = null;
            onMouseT.onDrag = null;
            onMouseT.onUp = null;
            onMouseT.onUpAsButton = null;



            // アイコン背景
            rectUV = new Rect[1];
            rectIdx = new int[] { 20 };
            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
            sub = GUI3DTextureBase.Instantiate(
                    (int)i,
                    pos,
                    rectUV,
                    textureImagePaths[rectIdx[0]],
                    baseMaterial,
                    appGameData.m_ScaleGUI,
                    onMouseT,
                    GUIDefine.GUIAnchor.MiddleCenter
                );

            // Starts from the row frame's bottom-left corner, then moves right by 8.09% of the row
            // width and up by half the row height, so the icon background is centred vertically
            // near the left end.
            sub.transform.position = listBase[i].transform.position;
            sub.transform.Translate(new Vector3(
                            -listBase[i].transform.localScale.x / 2f,
                            -listBase[i].transform.localScale.y / 2f,
                            0f
                    )
            );

            // These fractions of the row frame's scale are the layout used for this element; the
            // date and title use 17.18% horizontally so they start to the right of the icon.
            px = listBase[i].transform.localScale.x * 0.0809f;
            py = listBase[i].transform.localScale.y * 0.5f;
            sub.transform.Translate(new Vector3(
                            px,
                            py,
                            -0.0001f
                    )
            );
            sub.layer = 2;
            sub.transform.parent = listParent.transform;

            if (appGameData.m_noticeKind == NoticeKind.Manage)
            {
                // Only Manage rows set the icon background from the entry's kind; Play rows set it
                // from user data further down.
                sub.GetComponent<GUI3DTextureBase>().setDlNoticeIconTexture(infoDateList[i].kind);
            }

            listIconBase.Add(sub);



            // アイコン
            rectUV = new Rect[1];
            rectIdx = new int[] { 21 };
            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
            sub = GUI3DTextureBase.Instantiate(
                    (int)i,
                    pos,
                    rectUV,
                    textureImagePaths[rectIdx[0]],
                    baseMaterial,
                    appGameData.m_ScaleGUI,
                    onMouseT,
                    GUIDefine.GUIAnchor.MiddleCenter
                );

            sub.transform.position = listIconBase[i].transform.position;
            // The icon copies the icon background's position and scale, and sits 0.0001 in front
            // of it.
            sub.transform.localScale = listIconBase[i].transform.localScale;
            sub.transform.Translate(new Vector3(
                            0f,
                            0f,
                            -0.0001f
                    )
            );
            sub.layer = 2;
            sub.transform.parent = listParent.transform;
            // Hidden until a Play row's userId matches an entry in userList.
            sub.SetActive(false);
            listIcon.Add(sub);



            // new
            rectUV = new Rect[1];
            rectIdx = new int[] { 18 };
            rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectIdx);
            sub = GUI3DTextureBase.Instantiate(
                    (int)i,
                    pos,
                    rectUV,
                    textureImagePaths[rectIdx[0]],
                    baseMaterial,
                    appGameData.m_ScaleGUI,
                    onMouseT,
                    GUIDefine.GUIAnchor.MiddleCenter
                );

            sub.transform.position = listBase[i].transform.position;
            sub.transform.Translate(new Vector3(
                            -listBase[i].transform.localScale.x / 2f,
                            -listBase[i].transform.localScale.y / 2f,
                            0f
                    )
            );

            // Moves right by half the mark's own width, so its left edge lines up with the row's
            // left edge. The larger z step (0.0003) puts it in front of both the icon background
            // and the icon.
            px = sub.transform.localScale.x / 2f;
            py = listBase[i].transform.localScale.y * 0.5f;
            sub.transform.Translate(new Vector3(
                            px,
                            py,
                            -0.00029999999f
                    )
            );
            sub.layer = 2;
            sub.transform.parent = listParent.transform;

            // The new mark stays visible only for a Manage entry whose alreadyFlag is false; every
            // Play row hides it.
            if (infoDateList[i].alreadyFlag)
            {
                sub.SetActive(false);
            }
            else
            {
                if (appGameData.m_noticeKind != NoticeKind.Manage)
                {
                    sub.SetActive(false);
                }                
            }
            
            newList.Add(sub);



            // 日付
            fontSize = 58;
            pos = new Vector3(0f, 0f, 0f);
            text = infoDateList[i].dttm;

            sub = GUI3DTextBase.Instantiate(
                    (int)0,
                    text,
                    pos,
                    TextAnchor.LowerLeft,
                    TextAlignment.Left,
                    fontSize,
                    Color.black,
                    onMouse,
                    baseTextMaterial
                );

            sub.transform.position = listBase[i].transform.position;
            sub.transform.Translate(new Vector3(
                            -listBase[i].transform.localScale.x / 2f,
                            -listBase[i].transform.localScale.y / 2f,
                            0f
                    )
            );
            
            // Date text is anchored at its lower-left, 17.18% across and 69.11% up the row.
            px = listBase[i].transform.localScale.x * 0.1718f;
            py = listBase[i].transform.localScale.y * 0.6911f;
            sub.transform.Translate(new Vector3(
                            px,
                            py,
                            -0.0001f
                    )
            );

            sub.layer = 2;
            sub.transform.parent = listParent.transform;

            timeList.Add(sub);



            // テキスト
            fontSize = 58;
            pos = new Vector3(0f, 0f, 0f);
            text = infoDateList[i].title;
            // Wraps the title at 80% of the row width for font size 58.
            text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(listBase[i].transform.localScale.x * 0.8f));

            sub = GUI3DTextBase.Instantiate(
                    (int)0,
                    text,
                    pos,
                    TextAnchor.LowerLeft,
                    TextAlignment.Left,
                    fontSize,
                    Color.black,
                    onMouse,
                    baseTextMaterial
                );

            sub.transform.position = listBase[i].transform.position;
            sub.transform.Translate(new Vector3(
                            -listBase[i].transform.localScale.x / 2f,
                            -listBase[i].transform.localScale.y / 2f,
                            0f
                    )
            );

            px = listBase[i].transform.localScale.x * 0.1718f;
            // The title sits 33.82% up the row, below the date. It moves to 50% when the date
            // object just added (the last one in timeList, which is timeList[i]) has empty text.
            py = listBase[i].transform.localScale.y * 0.3382f;

            // 日付が空の場合中央に配置
            if(timeList[timeList.Count - 1].GetComponent<GUI3DTextBase>().text == string.Empty)
            {
                py = listBase[i].transform.localScale.y * 0.5f;
            }
           

            sub.transform.Translate(new Vector3(
                            px,
                            py,
                            -0.0001f
                    )
            );
            sub.layer = 2;
            sub.transform.parent = listParent.transform;

            listText.Add(sub);

            // For Play rows, searches userList for the sender. On the first match it shows the
            // icon background tinted with getSexBGColor(sex) and loads the avatar, then stops. If
            // no entry matches, the last pass leaves both hidden. With an empty userList the loop
            // does nothing: the icon background stays visible and the icon stays hidden.
            if (appGameData.m_noticeKind != NoticeKind.Manage)
            {
                foreach (OtherUserData userfriend in userList)
                {
                    if (infoDateList[i].userId == userfriend.userId)
                    {
                        listIconBase[i].SetActive(true);
                        listIcon[i].SetActive(true);
                        listIconBase[i].renderer.material.color = CommonFunc.Instance().getSexBGColor(userfriend.sex);
                        listIcon[i].GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture((int)infoDateList[i].userId, now);
                        break;
                    }
                    else
                    {
                        // Runs for every non-matching user before a match is found, so the final
                        // state depends only on whether a match exists.
                        listIconBase[i].SetActive(false);
                        listIcon[i].SetActive(false);
                    }
                }
            }
        }

        text = string.Empty;

        // Only the Play tab has a message for an empty list. The Manage tab and any non-empty list
        // set an empty string, which clears the previous message.
        if (listBase.Count <= 0)
        {
            switch (appGameData.m_noticeKind)
            {
                case NoticeKind.Manage:
                    break;
                case NoticeKind.Play:
                    text = "プレー状況が履歴として確認できます。";
                    break;
            }
        }

        explainListText.GetComponent<GUI3DTextBase>().ChangeText(text);        

        // ドラッグ可能範囲
        dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
        dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;

        scrollBtmTrans = 0f;
        if (listBase.Count > 0)
        {
            // Total list height minus area height is the furthest listParent may move up. The row
            // height comes from row 0, so this assumes all rows are the same height, which holds
            // because every row uses the same frame texture.
            scrollBtmTrans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
            if (scrollBtmTrans < 0f)
            {
                scrollBtmTrans = 0f;
            }
        }

        scrollUpMark.SetActive(false);
        if (listBase.Count > 0)
        {
            // The down mark stays hidden when the last row's bottom edge, raised by 30% of a row,
            // is at or above the area's bottom edge; that is, when the list roughly fits.
            // Otherwise it shows that more rows lie below.
            if (dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2) + (listBase[listBase.Count - 1].transform.localScale.y * 0.3f))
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

        scrollBarList.SetActive(false);
        if (listBase.Count > 0)
        {
            // The scroll bar is shown only when the last row's bottom edge lies below the area's
            // bottom edge, meaning the list can scroll.
            if (dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2))
            {
                scrollBarList.SetActive(true);
            }
        }

        Resources.UnloadUnusedAssets();

        CommonFunc.Instance().loadScreenIndicator(false);
        // Hides the load mask after a rebuild; UpdateMsk in Update hides it as well.
        AppManager.GetAppManager().loadMaskActive(false);
    }

    //--------------------------------------------------------------------------
    // Button.
    //--------------------------------------------------------------------------
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // Shows the pressed texture of the back button. OnBtnUp and OnBtnExit restore texture 0.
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
    /// Back button action. It selects the player's own farm (FarmType.Own, own user id, couple
    /// transition off) and changes to the "MainFarm" scene.
    /// </summary>
    public void OnFarm(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true);

        gui.ChangeTexture(0);

        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // These settings are stored in the shared game data before the scene change, for the next
        // scene to read.
        appGameData.setSelectFarmType(FarmType.Own);
        appGameData.setSelectUserId(userData.m_user.id);
        appGameData.setCoupleTrans(false);
        CommonFunc.Instance().changeScene("MainFarm", true);
    }

    // ---------------------------
    
    // タブ
    public void OnTabTap(GUI3DTextureBase gui)
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // Tapping the tab that is already selected does nothing, so no sound plays and no reload
        // starts.
        if(gui.id == (int)appGameData.m_noticeKind)
        {
            return;
        }

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        // Stops any drag state and inertia from the old list, so Update does not keep scrolling
        // the rows being replaced.
        isDraged = false;
        impact = 0.0f;
        isImpact = false;
        

        CommonFunc.Instance().loadScreenIndicator(true);
        appGameData.setnNoticeKind((NoticeKind)gui.id);

        // タブのテクスチャを変える
        for (int i = 0; i < tabList.Count; i++)
        {
            if ((int)appGameData.m_noticeKind == tabList[i].GetComponent<GUI3DTextureBase>().id)
            {
                tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            }
            else
            {
                tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
            }
        }

        // シーン変更
        scene = Scene.SetList;
        // Setting SetList makes the next Update send the "notice.list" request; the rows are
        // rebuilt only when the reply reaches getRequestNoticeList.
        impact = 0;

        CommonFunc.Instance().loadScreenIndicator(false);
    }




    //#region 一覧

    // 当たり判定
    public void OnListDown(GUI3DTextureBase gui)
    {
        // Starts a new touch: it records the press y as both the drag reference (pastY) and the
        // tap origin (initTouchPos), re-arms the 10-pixel threshold, and stops inertia.
        pastY = Input.mousePosition.y;
        isDraged = false;
        initTouchPos = Input.mousePosition.y;
        isInitTap = true;
        impact = 0.0f;
        isImpact = false;
    }
    /// <summary>
    /// Release starts inertia using the last per-frame movement stored in impact by OnListDrag.
    /// </summary>
    public void OnListUp(GUI3DTextureBase gui)
    {
        isImpact = true;
    }


    /// <summary>
    /// Treats a completed click on a row as a tap only if no drag was recorded, the mouse y is
    /// inside the scroll area's vertical range, and the finger moved less than a tenth of the
    /// screen height since the press.
    /// </summary>
    public void OnListTap(GUI3DTextureBase gui)
    {
        if (!isDraged)
        {
            AppGameData appGameData = AppFunc.Instance().getGameData();
            // Mouse y is shifted by half the screen height so it is measured from the screen
            // centre, then compared with the area's top and bottom edges; a release outside that
            // band is ignored.
            if (
                    parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - appGameData.m_screen_height / 2 ||
                    parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - appGameData.m_screen_height / 2
                ) return;

            // For example, on a screen 1000 pixels tall, moving more than 100 pixels between press
            // and release cancels the tap.
            if (Math.Abs(initTouchPos - Input.mousePosition.y) > appGameData.m_screen_height / 10f) return;

            
            impact = 0f;
            CommonFunc.Instance().debugLog("tap");
            CommonFunc.Instance().debugLog(gui.id);


            // Only Manage rows open a detail view; tapping a Play row does nothing beyond this
            // point.
            if (appGameData.m_noticeKind == NoticeKind.Manage)
            {
                SingletonAudio<SoundPlayer>.instance.playSE("tap");
                // Hides the new mark at once, before the server has answered.
                newList[gui.id].SetActive(false);


                // gui.id is the row index. It matches noticeInfoList because setInfo builds Manage
                // rows from that list one-to-one and in order.
                NoticeList noticeInfo = noticeInfoList[gui.id];
                Hashtable parameter = new Hashtable();
                parameter.Add("id", noticeInfo.id.ToString());
                SingletonMonoBehaviour<ApiRequest>.Instance.Request("notice.text", parameter, this.getRequestNoticeInfo);
            }
        }
    }


    /// <summary>
    /// Moves the list by the mouse movement since the last frame and clamps it, then decides
    /// whether this counts as a drag, stores the movement as impact for inertia, and updates the
    /// scroll marks.
    /// </summary>
    private void OnListDrag(GUI3DTextureBase gui)
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        nowY = Input.mousePosition.y;

        // The list's current top and bottom edges in world y, taken from the first and last row
        // frames. With no rows the area edges are used instead, so clamping falls back to the area
        // itself.
        float listTop;
        if (listBase.Count > 0)
        {
            listTop = listBase[0].transform.position.y + (listBase[0].transform.localScale.y / 2);
        }
        else
        {
            listTop = dragLmtTop;
        }

        float listBottom;
        if (listBase.Count > 0)
        {
            listBottom = listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2);
        }
        else
        {
            listBottom = dragLmtBottom;
        }

        // If the movement would pull the top edge below the area's top, the list snaps to 0 (top).
        // If it would lift the bottom edge above the area's bottom, it snaps to scrollBtmTrans.
        // When the list is shorter than the area, both snaps give 0, so it stays put.
        if (dragLmtTop > (listTop + (nowY - pastY)) || (dragLmtBottom) < (listBottom + (nowY - pastY)))
        {
            if (dragLmtTop > (listTop + (nowY - pastY)))
            {
                moveY = 0;
            }
            else
            {
                moveY = scrollBtmTrans;
            }
        }
        else
        {
            // Movement in mouse pixels is added directly to the local y.
            moveY = listParent.transform.localPosition.y + (nowY - pastY);
            isDraged = true;
        }

        listParent.transform.localPosition = new Vector3(
                                        listParent.transform.localPosition.x,
                                        moveY,
                                        listParent.transform.localPosition.z
                                    );

        // Overrides the flag set above: any movement at all counts as a drag, and the initial-tap
        // check below can still cancel that.
        isDraged = pastY == nowY ? false : true;

        // Until the finger has moved 10 pixels from the press point, the motion does not count as
        // a drag. Once that is passed, isInitTap is cleared and stays cleared until the next
        // press.
        if (isInitTap)
        {
            float initMove;
            if (initTouchPos > nowY)
            {
                initMove = initTouchPos - nowY;
            }
            else
            {
                initMove = nowY - initTouchPos;
            }

            if (initMove < 10f)
            {
                isDraged = false;
            }
            else
            {
                isInitTap = false;
            }
        }


        // Stored so that OnListUp can hand the last frame's speed to Update as inertia.
        impact = nowY - pastY;

        // For the arrows, each end is pulled in by 30% of a row, so an arrow hides once its end
        // row is mostly visible rather than exactly aligned.
        if (listBase.Count > 0)
        {
            listTop = listBase[0].transform.position.y + (listBase[0].transform.localScale.y / 2) - (listBase[0].transform.localScale.y * 0.3f);
        }
        else
        {
            listTop = dragLmtTop;
        }

        if (listBase.Count > 0)
        {
            listBottom = listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2) + (listBase[listBase.Count - 1].transform.localScale.y * 0.3f);
        }
        else
        {
            listBottom = dragLmtBottom;
        }

        if (listBase.Count > 0)
        {
            // The marks are updated only when at least one end lies outside the area; otherwise
            // they keep their previous state.
            if (dragLmtTop < listTop || dragLmtBottom > listBottom)
            {
                if (dragLmtTop > (listTop + (nowY - pastY)))
                {
                    scrollUpMark.SetActive(false);
                }
                else
                {
                    scrollUpMark.SetActive(true);
                }

                if (dragLmtBottom <= (listBottom + (nowY - pastY)))
                {
                    scrollDownMark.SetActive(false);
                }
                else
                {
                    scrollDownMark.SetActive(true);
                }
            }
        }

        // Saved last, so the next drag frame measures its movement from this frame's y.
        pastY = nowY;
    }


    /// <summary>
    /// Runs the request states once per frame, and in the Update state applies inertia and
    /// positions the scroll bar.
    /// </summary>
    private void Update()
    {

        // mainシーン管理
        switch (scene)
        {
            // Sends the list request once and moves on at once, so the request is not sent again
            // next frame.
            case Scene.SetList:

                Hashtable parameter = new Hashtable();
                // The request has no parameters; the reply goes to getRequestNoticeList.
                SingletonMonoBehaviour<ApiRequest>.Instance.Request("notice.list", parameter, this.getRequestNoticeList);
                scene = Scene.SetListWait;
                break;

            case Scene.SetListWait:
                // Waits until ApiRequest reports a finished request, then clears that flag so
                // later requests can signal again.
                if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
                {
                    CommonFunc.Instance().debugLog("scene SetListWait");
                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
                    scene = Scene.UpdateMsk;

                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
                break;

            // Spends one frame to hide the load mask before going back to normal scrolling.
            case Scene.UpdateMsk:
                AppManager.GetAppManager().loadMaskActive(false);
                scene = Scene.Update;
                break;

            case Scene.Update:
                // Inertia uses the same clamping as OnListDrag, with impact in place of the live
                // mouse movement.
                if (isImpact)
                {
                    AppGameData appGameData = AppFunc.Instance().getGameData();

                    float listTop;
                    if (listBase.Count > 0)
                    {
                        listTop = listBase[0].transform.position.y + (listBase[0].transform.localScale.y / 2);
                    }
                    else
                    {
                        listTop = dragLmtTop;
                    }

                    float listBottom;
                    if (listBase.Count > 0)
                    {
                        listBottom = listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2);
                    }
                    else
                    {
                        listBottom = dragLmtBottom;
                    }

                    // Clamping to an end snaps the list to 0 or scrollBtmTrans, and impact keeps
                    // decaying, so a fling into an end stops there.
                    if (dragLmtTop > (listTop + impact) || (dragLmtBottom) < (listBottom + impact))
                    {
                        if (dragLmtTop > (listTop + impact))
                        {
                            moveY = 0;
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


                    listParent.transform.localPosition = new Vector3(
                                                    listParent.transform.localPosition.x,
                                                    moveY,
                                                    listParent.transform.localPosition.z
                                                );


                    // The same 30% pull-in as in OnListDrag decides the up and down scroll marks
                    // while the list drifts.
                    if (listBase.Count > 0)
                    {
                        listTop = listBase[0].transform.position.y + (listBase[0].transform.localScale.y / 2) - (listBase[0].transform.localScale.y * 0.3f);
                    }
                    else
                    {
                        listTop = dragLmtTop;
                    }

                    if (listBase.Count > 0)
                    {
                        listBottom = listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2) + (listBase[listBase.Count - 1].transform.localScale.y * 0.3f);
                    }
                    else
                    {
                        listBottom = dragLmtBottom;
                    }

                    if (listBase.Count > 0)
                    {
                        if (dragLmtTop < listTop || dragLmtBottom > listBottom)
                        {
                            if (dragLmtTop > (listTop + impact))
                            {
                                scrollUpMark.SetActive(false);
                            }
                            else
                            {
                                scrollUpMark.SetActive(true);
                            }

                            if (dragLmtBottom < (listBottom + impact))
                            {
                                scrollDownMark.SetActive(false);
                            }
                            else
                            {
                                scrollDownMark.SetActive(true);
                            }
                        }
                    }

                    // Uses the pastY and nowY left by the last drag frame, since neither changes
                    // here.
                    isDraged = pastY == nowY ? false : true;


                    // Moves impact toward zero by m_ScaleGUI per frame and stops once it reaches
                    // or crosses zero. For example, impact 5 with scale 1 moves the list by 5, 4,
                    // 3, 2 and 1 (15 in all) and then stops. An impact of exactly 0 goes through
                    // the else branch and stops after one frame.
                    if (impact > 0)
                    {
                        impact -= 1f * appGameData.m_ScaleGUI;
                        if (impact <= 0)
                        {
                            isImpact = false;
                        }
                    }
                    else
                    {
                        impact += 1f * appGameData.m_ScaleGUI;
                        if (impact >= 0)
                        {
                            isImpact = false;
                        }
                    }
                }





                // Runs every frame in this state, even without inertia, so the bar follows both
                // dragging and inertia.
                float scrollVal = 0f;
                if (listBase.Count > 0)
                {
                    float trans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;

                    if (trans > 0f)
                    {
                        float pos = listParent.transform.position.y;
                        // Maps the list offset onto the area height. For example, with area height
                        // 0.7 and scroll range 0.3, a list at y 0.3 moves the bar down 0.7, the
                        // full height. It uses listParent's world y, which setList sets to 0 at
                        // the top.
                        scrollVal = (scrollBGHeight * pos) / trans;
                    }

                    scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollVal, scrollBarList.transform.position.z);
                }
                break;
        }
    }
    //#endregion
    public List<NoticeList> noticeInfoList;
    /// <summary>
    /// History entries from the last list reply, used by setInfo for the Play tab.
    /// </summary>
    public List<UserHistory> userHistoryList;

    /// <summary>
    /// Reused for each detail reply; setNoticeInfo writes into it, and it is then passed to the
    /// detail view.
    /// </summary>
    public NoticeInfo noticeInfo;
    /// <summary>
    /// Users from the last list reply, searched by setList to find avatars for Play rows.
    /// </summary>
    public List<OtherUserData> userList;

    /// <summary>
    /// Rows for the current tab. They are rebuilt on every setList call, and the row objects' ids
    /// index into this list.
    /// </summary>
    public List<InfoData> infoDateList;
    /// <summary>
    /// Handles the "notice.list" reply. On success it refills all three source lists, opens a
    /// preselected notice if one was requested, and clears that selection. On an error code it
    /// shows an error window whose button returns to "Title". In both cases setList then rebuilds
    /// the rows.
    /// </summary>
    public void getRequestNoticeList(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestNoticeList");
        // When serverRequestState rejects the result, the method returns before setList, so the
        // rows from the previous build stay on screen.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;

        AppGameData appGameData = AppFunc.Instance().getGameData();
        CommonFunc.Instance().loadScreenIndicator(false);

        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            AppManager.GetAppManager().loadAndServerObjActive(false);

            CommonFunc.Instance().debugLog("RequestNoticeList ok");
            // Each list is cleared first, so a key missing from the reply leaves that list empty
            // rather than stale.
            IDictionary body = (IDictionary)Json.Deserialize(result.text);

            noticeInfoList.Clear();
            // The lists are filled by AppGameData setters that take the list by ref together with
            // the matching JSON array.
            if (body.Contains("notice"))
            {
                CommonFunc.Instance().debugLog("notice");
                IList work = (IList)body["notice"];
                appGameData.setNoticeList(ref noticeInfoList, work);
            }

            userHistoryList.Clear();
            if (body.Contains("user_history"))
            {
                CommonFunc.Instance().debugLog("user_history");
                IList work = (IList)body["user_history"];
                appGameData.setUserHistory(ref userHistoryList, work);
            }

            userList.Clear();
            // "users" is also checked for null, so a reply with an explicit null leaves userList
            // empty instead of being cast.
            if (body.Contains("users") && body["users"] != null)
            {
                IList work = (IList)body["users"];
                appGameData.setOtherUserData(ref userList, work);
            }


            // お知らせ一覧からのページ遷移
            if (appGameData.m_noticeSelectId != -1 && appGameData.m_noticeKind == NoticeKind.Manage)
            {
                // When a notice id was selected before entering this screen and the Manage tab is
                // current, the matching notice's text is requested as if its row had been tapped.
                // If no notice matches, nothing is requested.
                foreach (NoticeList noticeInfo in noticeInfoList)
                {
                    if (noticeInfo.id != appGameData.m_noticeSelectId) continue;


                    if (appGameData.m_noticeKind == NoticeKind.Manage)
                    {
                        Hashtable parameter = new Hashtable();
                        parameter.Add("id", noticeInfo.id.ToString());
                        SingletonMonoBehaviour<ApiRequest>.Instance.Request("notice.text", parameter, this.getRequestNoticeInfo);
                        break;
                    }
                }
            }

            // Reset after each successful reply, so the preselection is used at most once.
            appGameData.setNoticeSelectId(-1);

        }
        else
        {
            // Clears the server flag here, since the SetListWait step may not have consumed it.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
            onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string explain = string.Empty;
            explain = "お知らせ履歴取得エラーが発生しました";

            AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
            // The error button leaves this screen for the "Title" scene.
            onMouse.onUpAsButton = (GUI3DTextureBase g) =>
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("Title", true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }

        // Also runs after an error reply, rebuilding the rows from whatever the lists held before
        // this request.
        setList();
    }

    /// <summary>
    /// Handles the "notice.text" reply. On success it fills noticeInfo, shows the parent's detail
    /// view with it, and wires the detail's end button to close it. On an error code it shows a
    /// message and its button reloads the "Notice" scene.
    /// </summary>
    public void getRequestNoticeInfo(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestNoticeInfo");
        // When serverRequestState rejects the result, nothing is shown; the row's new mark has
        // already been hidden by OnListTap.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;

        AppGameData appGameData = AppFunc.Instance().getGameData();
        CommonFunc.Instance().loadScreenIndicator(false);

        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            AppManager.GetAppManager().loadAndServerObjActive(false);

            CommonFunc.Instance().debugLog("RequestNoticeInfo ok");
            IDictionary body = (IDictionary)Json.Deserialize(result.text);

            // Without a "notice" key, noticeInfo keeps the values from the previous detail reply
            // and those are shown.
            if (body.Contains("notice"))
            {
                CommonFunc.Instance().debugLog("notice");
                IDictionary work = (IDictionary)body["notice"];
                appGameData.setNoticeInfo(ref noticeInfo, work);
            }

            CommonFunc.Instance().loadScreenIndicator(true);
            // The detail view is activated before setInfo receives the data, and it is raised only
            // after its end button has been wired.
            parentBase.noticeDetail.setActive(true);
            parentBase.noticeDetail.setInfo(noticeInfo);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
            onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            onMouse.onDown = parentBase.noticeDetail.OnBtnDown;
            onMouse.onExit = parentBase.noticeDetail.OnBtnExit;
            onMouse.onUp = parentBase.noticeDetail.OnBtnUp;

            // Closing the detail also deactivates the web view object, in addition to hiding the
            // detail.
            onMouse.onUpAsButton = (GUI3DTextureBase g) =>
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                g.ChangeTexture(0);
                parentBase.noticeDetail.Hide();
                parentBase.noticeDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
            };

            parentBase.noticeDetail.ChangeEndBtnFunc(onMouse);
            parentBase.noticeDetail.Rise();
        }
        else
        {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
            onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string explain = string.Empty;
            // Code 1 gets its own message; every other non-zero code gets the general error
            // message.
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
            {
                case 1:
                    explain = "お知らせが見つかりませんでした";
                    break;
                default:
                    explain = "お知らせ本文取得エラーが発生しました";
                    break;
            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
            // Unlike a list error, this error button reloads the "Notice" scene rather than going
            // to the title.
            onMouse.onUpAsButton = (GUI3DTextureBase g) =>
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("Notice", true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
    }
}
