/*
 * Builds and runs a scrolling two-column list of ranking banners. Instantiate creates the
 * component inactive, and setActive(true) builds the static frame through InitView. Update's scene
 * state machine then requests the ranking list from the server, waits for the request flag and
 * keeps the list scrolling. getRequestRankingList parses the JSON into the special and regular
 * info lists and calls setList, which builds one banner, caption and hit frame per entry, special
 * entries first. The drag callbacks and Update share pastY, nowY, impact and isDraged to move
 * listParent between dragLmtTop and dragLmtBottom. A tap stores the chosen ranking in game data
 * and hands over to parentBase.rankRank.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;


//! ランキングランキングリストのGUI関連
public class RankingList : MonoBehaviour {
    /// <summary>
    /// Steps of Update's state machine. Ranking sends the request, and RankingWait polls
    /// ApiRequest.server_request. UpdateMsk hides the load mask, and Update runs inertia and the
    /// scroll bar every frame. Ranking is the first member, so a new component starts by sending
    /// the request.
    /// </summary>
    public enum Scene
    {
        //状態
        Ranking,
        RankingWait,
        UpdateMsk,
        Update,
    }


    public const float bannerPosX0 = 0.3529f;        //!< 背景画像位置 
    public const float bannerPosX1 = 0.6434f;        //!< 背景画像位置 
    public const float bannerPosY0 = 0.7375f;        //!< 背景画像位置 
    public const float bannerPosY1 = 0.5859f;        //!< 背景画像位置 
    public const float bannerPosY2 = 0.3234f;        //!< 背景画像位置 
    public const float bannerPosY3 = 0.1671f;        //!< 背景画像位置 

    /// <summary>
    /// Set in Init. It supplies the short menu that setActive toggles and the rankRank screen that
    /// the tap handlers open.
    /// </summary>
    public RankingBase parentBase { get; private set; }
    public GameObject GUI { get; private set; }
    /// <summary>
    /// Parent of every per-entry object made by setList. Its localPosition.y is the scroll offset,
    /// and setActive(false) destroys it along with GUI.
    /// </summary>
    public GameObject listParent { get; private set; }

    public GameObject background { get; private set; }
    public GameObject nullText { get; private set; }
    public GameObject eventBar { get; private set; }
    public GameObject standardbar { get; private set; }

    public GameObject backBtn { get; private set; }
    /// <summary>
    /// One banner per entry, special entries first and then regular ones. An entry's index here
    /// decides its grid cell (index % 2 is the column, index / 2 is the row).
    /// </summary>
    public List<GameObject> listBase { get; private set; }
    /// <summary>
    /// End markers, added for special entries only, so indexes here do not line up with listBase
    /// once regular entries follow.
    /// </summary>
    public List<GameObject> listEnd { get; private set; }
    public List<GameObject> listFontBG { get; private set; }
    public List<GameObject> listFont { get; private set; }
    /// <summary>
    /// Invisible frames that cover a banner plus its caption. The scroll limits, scroll marks and
    /// scroll bar all measure the list through these.
    /// </summary>
    public List<GameObject> listBaseBG { get; private set; }
    /// <summary>
    /// Starts as a fraction of the screen size and is turned into absolute size by Init. Init must
    /// therefore run only once per instance, or the value is multiplied again.
    /// </summary>
    public float scrollBGWidth = 0.75182f;		 //!< 背景の幅
    public float scrollBGHeight = 0.79258f;		 //!< 背景の高さ
    public GameObject scrollBarList { get; private set; }
    public GameObject scrollUpMark { get; private set; }
    public GameObject scrollDownMark { get; private set; }
    public List<GameObject> scrollBGs;            //!< スクロールの背景画像達
    public GameObject parentScrollBG;                  //!< スクロールの背景画像達の親
    public Material matScrollBG;                    //!< スクロールの背景画像達のマテリアル

    public bool maskFlag = false;
    public bool initCreateFlag = true;
    public Scene scene;                     //!< シーン状態 

    /// <summary>
    /// True once the current press has actually moved the list. The tap handlers ignore a tap while
    /// it is set, so a drag that ends on a banner does not open it.
    /// </summary>
    public bool isDraged { get; private set; }
    public float moveY { get; private set; }
    public float initPosY { get; private set; }
    public float pastY { get; private set; }
    /// <summary>
    /// World y of the scroll window's top and bottom edges, set in setList. Drag and inertia clamp
    /// the list against them.
    /// </summary>
    public float dragLmtTop { get; private set; }
    public float dragLmtBottom { get; private set; }

    /// <summary>
    /// Pointer y at press. A tap is rejected if the pointer has moved more than a tenth of the
    /// screen height since then. OnListDrag does not count moves under 10 units from it as a drag
    /// while isInitTap is set.
    /// </summary>
    public float initTouchPos = 0;
    public bool isInitTap = false;
    public float nowY { get; private set; }
    /// <summary>
    /// Last per-event drag delta. After release, Update keeps moving the list by it and shrinks it
    /// toward zero, which gives the inertia.
    /// </summary>
    public float impact = 0.0f;
    public bool isImpact = false;

    /// <summary>
    /// Turns entry counts into row counts for the scroll extent and the scroll bar. setList's
    /// banner placement uses its own literal 2 per row.
    /// </summary>
    public int columnCnt = 2;               //!< 列数

    public GameObject explainListText { get; private set; }

    /// <summary>
    /// Caption background height as a fraction of banner height. For example, a 100-unit banner
    /// gets a 40-unit caption strip below it.
    /// </summary>
    public float listFontScaleY = 0.4f; // 文字サイズ[補正値]

    /// <summary>
    /// Largest listParent local y the scroll is clamped to: total row height minus window height,
    /// never below 0.
    /// </summary>
    public float scrollBtmTrans;

    /// <summary>
    /// Creates the object under the parent's GUI, adds this component and runs Init. Init leaves it
    /// inactive, so nothing draws or updates until setActive(true).
    /// </summary>
    public static RankingList Instantiate(RankingBase parent)
    {
        GameObject gObj = new GameObject("RankingList");
        gObj.transform.parent = parent.GUI.transform;
        gObj.AddComponent<RankingList>();
        gObj.GetComponent<RankingList>().Init(parent);

        return gObj.GetComponent<RankingList>();
    }

    // Use this for initialization
    public void Init(RankingBase parent)
    {
        // Converts the fractional width and height into screen units using the game data's screen
        // rect.
        this.scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        this.scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        scrollBGs = new List<GameObject>();
        matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
        this.parentBase = parent;
        this.listBase = new List<GameObject>();
        this.listEnd = new List<GameObject>();
        this.listFont = new List<GameObject>();
        this.listFontBG = new List<GameObject>();
        this.listBaseBG = new List<GameObject>();

        // Emptied and refilled by getRequestRankingList. setList builds from them, and the tap
        // handlers index them by banner id.
        this.rankRegularInfoList = new List<RankingRegularInfo>();
        this.rankSpecialInfoList = new List<RankingSpecialInfo>();

        // Stays inactive so Update's request cycle does not start until setActive(true).
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Releases the atlas and shared materials, then runs the same teardown as deactivation.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }
    // GUI描画、更新
    public void setActive(bool isActive)
    {
        // Activated before InitView so the component's Update can run while the frame is built.
        gameObject.SetActive(isActive);
        if (isActive == false)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(listParent);
            Destroy(GUI);

            parentBase.shortMenu.shortMenuActive(true, false);
        }
        else
        {
            InitView();

            // Frees the source textures that InitView dropped after packing them into the atlas.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            parentBase.shortMenu.shortMenuActive(true, false);
        }
    }

    /// <summary>
    /// Loads the textures listed in textureImagePaths, packs them into one atlas, and builds the
    /// background, back button, scroll window, scroll marks, scroll bar and centre text. Every
    /// textured element uses baseMaterial and picks its picture by an index into rectUVs, which
    /// follows the order of textureImagePaths.
    /// </summary>
    public void InitView()
    {
        AppGameData gData = AppFunc.Instance().getGameData();

        gData.m_naviKind = NaviKind.Ranking;

        // Handler holders passed to each Instantiate call. Handlers are set just before the
        // elements that need them are created and cleared right after.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> gui3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DListTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 gui3DPos = new Vector3(0.0F, 0.0F, 0.0F);

        // Every object below hangs under GUI, so destroying GUI in setActive(false) removes the
        // whole view.
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;

        listParent = new GameObject("List");
        listParent.transform.parent = GUI.transform;

        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;
        initCreateFlag = false;

        // 表示するGUIのテクスチャのパス
        this.textureImagePaths = new string[]{ 
			"Image/GUI/Window/window_040",
			"Image/GUI/Button/button_097_0",
			"Image/GUI/Button/button_097_1",
			"Image/GUI/Parts/parts_088",
			"Image/GUI/Parts/parts_089",
			"Image/GUI/Item/banner_null",
			"Image/GUI/Item/banner_null",
			"Image/GUI/Icon/icon_015",
			"Image/null",
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			"Image/GUI/Item/scrollMark",
		};

        // テクスチャ読込み
        this.texBase = new Texture2D[this.textureImagePaths.Length];
        // Index order matters. Index 0 is the background, 1 and 2 are the back button's two
        // states, 5 and 6 are the banner placeholders, 7 is the end marker, 9 and 10 are the up
        // and down marks, and 11 is the scroll bar.
        for (int i = 0; i < this.textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(this.textureImagePaths[i]);
        }
        texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        // PackTextures uses 1 pixel of padding and a 4096 maximum size. It returns one UV rect per
        // input in input order, so rectsNo values below select textures by their path index.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // テクスチャ削除
        for (int i = 0; i < this.textureImagePaths.Length; i++)
        {
            // The atlas now holds the pixels, so the source references are dropped so the
            // collection here and UnloadUnusedAssets in setActive can release them.
            texBase[i] = null;
        }
        // メモリ削除
        System.GC.Collect();

        // GUI表示
        // 描画するUV位置を設定
        Rect[] rects = new Rect[1];
        int[] rectsNo = new int[1];
        rectsNo[0] = 0;
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);

        // 一番下地
        background = GUI3DTextureBase.Instantiate(0, new Vector3(0.0F, 0.0F, 10.0F), rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
        background.layer = 2;
        background.transform.parent = GUI.transform;
        // From here on baseMaterial is the material on the background's renderer. Later elements
        // share it, and teardown destroys it.
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        // ヌルテキスト
        nullText = GUI3DTextBase.Instantiate(0, string.Empty, gui3DPos, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.black, gui3DText, null);
        nullText.layer = 2;
        nullText.transform.parent = GUI.transform;
        baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullText.SetActive(false);
        // リスト
        // 必要なイベント
        gui3DListTexture.onDown = OnBtnDown;
        gui3DListTexture.onUp = OnBtnUp;
        gui3DListTexture.onExit = OnBtnExit;
        gui3DListTexture.onUpAsButton = OnBack;
        //戻るボタン
        rects = new Rect[2];
        // Two UV rects give the back button frame 0 (normal) and frame 1 (pressed), which
        // ChangeTexture switches between.
        rectsNo = new int[] { 1, 2 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
        backBtn = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
        // Placed at normalized (1, 1), then shifted in by half its own size. With the
        // middle-centre anchor, this puts the button's corner rather than its centre on that
        // point.
        backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
        backBtn.transform.Translate((-backBtn.transform.localScale.x / 2), -backBtn.transform.localScale.y / 2, -0.0001f);
        backBtn.transform.parent = GUI.transform;

        // イベントの整理
        gui3DListTexture.onDown = null;
        gui3DListTexture.onUp = null;
        gui3DListTexture.onExit = null;
        gui3DListTexture.onUpAsButton = null;

        //スクロールバー
        // 必要なイベント
        gui3DListTexture.onDown = OnListDown;
        gui3DListTexture.onDrag = OnListDrag;
        gui3DListTexture.onUp = OnListUp;
 
        //スクロール
        AppTextureData tData = AppFunc.Instance().getTextureData();
        CommonFunc.Instance().setOnePlanePopWindow(tData.scrollPath["parts_100"], tData.scrollTexture["parts_100"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, gData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, gui3DListTexture);
        // Centre of the scroll window. dragLmtTop, dragLmtBottom and the tap bounds are all
        // derived from this position and scrollBGHeight.
        this.parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.50F, 0.4729F, 15.0F));
        gui3DListTexture.onDown = null;
        gui3DListTexture.onDrag = null;
        gui3DListTexture.onUp = null;

        //スクロールマーク上
        rects = new Rect[1];
        rectsNo = new int[] { 9 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
        scrollUpMark = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
        // Starts at the window centre and is moved up by half the window height minus half its own
        // height, so it sits inside the window's top edge.
        scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
        scrollUpMark.transform.Translate(0, scrollBGHeight / 2 - scrollUpMark.transform.localScale.y / 2, -0.0001f);
        scrollUpMark.layer = 2;
        scrollUpMark.transform.parent = GUI.transform;
        scrollUpMark.SetActive(false);

        //スクロールマーク下
        rects = new Rect[1];
        rectsNo = new int[] { 10 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
        scrollDownMark = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
        scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
        // Mirror of the up mark: moved down so it sits inside the window's bottom edge.
        scrollDownMark.transform.Translate(0, -scrollBGHeight / 2 + scrollDownMark.transform.localScale.y / 2, -0.0001f);
        scrollDownMark.layer = 2;
        scrollDownMark.transform.parent = GUI.transform;
        scrollDownMark.SetActive(false);

        //スクロールマーク左
        rects = new Rect[1];
        rectsNo = new int[] { 11 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
        scrollBarList = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
        scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
        // Moved to the window's top-right corner. scrollBarInitPos records this spot as the bar
        // position when the list is not scrolled.
        scrollBarList.transform.Translate(scrollBGWidth / 2, scrollBGHeight / 2, -0.0001f);
        scrollBarList.transform.parent = GUI.transform;
        scrollBarList.layer = 2;
        scrollBarList.SetActive(false);
        scrollBarInitPos = scrollBarList.transform.position;
        CommonFunc.Instance().debugLog(scrollBarInitPos);

        //リスト文言
        string st = string.Empty;
        // Centred text over the scroll window, with its text supplied by setList.
        explainListText = GUI3DTextBase.Instantiate(0, st, gui3DPos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, gui3DText, baseTextMaterial);
        explainListText.transform.position = parentScrollBG.transform.position;
        explainListText.transform.Translate(0, 0, -0.0001f);
        explainListText.layer = 2;
        explainListText.transform.parent = GUI.transform;

    }

    // ランキング状態の文字を取得
    public string setText(RankingRSKind kind, string stDttm, string edDttm, string resDttm = "", int status = 0, int interval = -1)
    {
        AppGameData gData = AppFunc.Instance().getGameData();
        string st = string.Empty;
        DateTime nowTime = CommonFunc.Instance().getServerRequestTime();
        DateTime startDate = CommonFunc.Instance().setDateTime(stDttm, false);
        DateTime endDate = CommonFunc.Instance().setDateTime(edDttm, false);

        // End time equal to the server time still counts as open. Every field is formatted with
        // "d2", so 9 becomes "09".
        if (endDate >= nowTime)
        {
            st = "┗開催中 ";
            st += endDate.Month.ToString("d2") + "/";
            st += endDate.Day.ToString("d2") + " ";
            st += endDate.Hour.ToString("d2") + ":";
            st += endDate.Minute.ToString("d2") + "まで┛";
        }
        else if (kind == RankingRSKind.Special)
        {
            if (status != 2)
            {
                st = "┗現在集計中┛";
            }
            else
            {
                DateTime resDate = CommonFunc.Instance().setDateTime(resDttm, false);
                st = "┗報酬配布中 ";
                st += resDate.Month.ToString("d2") + "/";
                st += resDate.Day.ToString("d2") + " ";
                st += resDate.Hour.ToString("d2") + ":";
                st += resDate.Minute.ToString("d2") + "まで┛";
            }
        }
        // Checked last, so it blanks even an open ranking. The default of -1 never triggers it.
        if (interval == 0)
        {
            st = string.Empty;
        }
        return st;
    }

    // ランキングリストの生成
    public void setList()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        AppGameData gData = AppFunc.Instance().getGameData();


        GUIDefine.OnMouseDelegate<GUI3DTextBase> gui3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DListTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 gui3DPos = new Vector3(0.0F, 0.0F, 0.0F);
        float posX;
        float posY;
        Rect[] rects;
        int[] rectsNo;
        GameObject gObj;

        // リスト
        int no = 0;
        // Earlier entries go through parenrCancelArray. The layout below positions each new entry
        // from listBase.Count, so it relies on these lists holding no old entries at this point.
        CommonFunc.Instance().parenrCancelArray(listBase);
        CommonFunc.Instance().parenrCancelArray(listEnd);
        CommonFunc.Instance().parenrCancelArray(listFont);
        CommonFunc.Instance().parenrCancelArray(listFontBG);
        CommonFunc.Instance().parenrCancelArray(listBaseBG);
        // Resets the scroll to zero so new entries are placed relative to the unscrolled window
        // and the list starts at the top.
        this.listParent.transform.position = new Vector3(0, 0, 0);
        this.listParent.transform.localPosition = new Vector3(0, 0, 0);
        DateTime nowTime = CommonFunc.Instance().getServerRequestTime();
        //// スペシャルランキング
        for (int i = 0; i < rankSpecialInfoList.Count; i++)
        {
            var rankInfo = rankSpecialInfoList[i];

            // Banner handlers: press, drag and release scroll the list, and a completed tap goes
            // to OnEventTap.
            gui3DListTexture.onDown = OnListDown;
            gui3DListTexture.onDrag = OnListDrag;
            gui3DListTexture.onUp = OnListUp;
            gui3DListTexture.onUpAsButton = OnEventTap;

            //バナー

            rects = new Rect[1];
            rectsNo = new int[] { 5 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
            // The loop index i becomes the banner's id. OnEventTap uses it to index
            // rankSpecialInfoList.
            gObj = GUI3DTextureBase.Instantiate(i, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
            gObj.transform.position = parentScrollBG.transform.position;
            // Scales the banner to half the window width, keeping its aspect ratio. For example, a
            // window 600 wide and a banner 400 wide give a factor of 0.75, so the banner becomes
            // 300 wide.
            float calcScale = scrollBGWidth * 0.5f / gObj.transform.localScale.x;
            gObj.transform.localScale = new Vector3(gObj.transform.localScale.x * calcScale, gObj.transform.localScale.y * calcScale, gObj.transform.localScale.z);
            // Moves the banner from the window centre to the top-left cell.
            gObj.transform.Translate(-scrollBGWidth / 2 + gObj.transform.localScale.x / 2, scrollBGHeight / 2 - gObj.transform.localScale.y / 2, -0.0001f);
            // Column is count % 2 and row is count / 2. Each row steps down by the banner height
            // plus the caption height. For example, with 3 entries already placed, the new one
            // goes one banner width right and one banner-plus-caption height down.
            posX = gObj.transform.localScale.x * (listBase.Count % 2);
            posY = -gObj.transform.localScale.y * (listBase.Count / 2);
            if (listBase.Count / 2 > 0)
            {
                posY -= listFontBG[listFontBG.Count - 1].transform.localScale.y * (listBase.Count / 2);
            }
            gObj.transform.Translate(posX, posY, -0.0001f);

            CommonFunc.Instance().debugLog(rankInfo.imagePath);
            // Replaces the placeholder picture with the banner image named by the entry.
            gObj.GetComponent<GUI3DTextureBase>().setDlBannerTexture(rankInfo.imagePath);
            gObj.transform.parent = this.listParent.transform;
            listBase.Add(gObj);

            //スクロール制御
            gui3DListTexture.onDown = null;
            gui3DListTexture.onDrag = null;
            gui3DListTexture.onUp = null;
            gui3DListTexture.onUpAsButton = null;

            //終了ランキング
            rects = new Rect[1];
            // End marker, aligned to the banner's right edge. It is shown only when the entry's
            // end time is at or before the server time read above.
            rectsNo = new int[] { 7 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
            gObj = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
            gObj.transform.position = this.listBase[listBase.Count - 1].transform.position;
            posX = this.listBase[listBase.Count - 1].transform.localScale.x / 2 - gObj.transform.localScale.x / 2;
            posY = 0;
            gObj.transform.Translate(posX, posY, -0.0001f);
            gObj.transform.parent = this.listParent.transform;
            gObj.layer = 2;
            DateTime edTime = CommonFunc.Instance().setDateTime(rankInfo.edDttm, false);
            if (edTime <= nowTime)
            {
                gObj.SetActive(true);
            }
            else
            {
                gObj.SetActive(false);
            }
            this.listEnd.Add(gObj);

            //文字背景 
            rects = new Rect[1];
            rectsNo = new int[] { 5 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
            gObj = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
            gObj.transform.position = this.listBase[listBase.Count - 1].transform.position;
            gObj.transform.localScale = this.listBase[listBase.Count - 1].transform.localScale;
            gObj.transform.localScale = new Vector3(gObj.transform.localScale.x, gObj.transform.localScale.y * listFontScaleY, gObj.transform.localScale.z);
            posX = 0;
            posY = -listBase[listBase.Count - 1].transform.localScale.y / 2 - gObj.transform.localScale.y / 2;
            gObj.transform.Translate(posX, posY, 0);
            gObj.transform.parent = this.listParent.transform;
            gObj.layer = 2;
            gObj.SetActive(false);
            this.listFontBG.Add(gObj);


            //文字
            int fSize = 50; //フォントサイズ
            gui3DPos = new Vector3(0.0F, 0, 0.0F);

            // The status argument lets a finished special ranking show "tallying" or the reward
            // period. interval is left at its default, so this caption is never blanked.
            string stateText = setText(RankingRSKind.Special, rankInfo.stDttm, rankInfo.edDttm, rankInfo.resDttm, rankInfo.status);

            gObj = GUI3DTextBase.Instantiate(0, stateText, gui3DPos, TextAnchor.UpperCenter, TextAlignment.Center, fSize, Color.black, gui3DText, baseTextMaterial);
            // The text is anchored UpperCenter, so moving it to the top of the caption strip makes
            // it hang down inside the strip.
            gObj.transform.position = this.listFontBG[listFontBG.Count - 1].transform.position;
            gObj.transform.Translate(new Vector3(0, listFontBG[listFontBG.Count - 1].transform.localScale.y / 2, -0.0001f));
            gObj.layer = 2;
            gObj.transform.parent = this.listParent.transform;
            this.listFont.Add(gObj);

            //スクロール枠
            rects = new Rect[1];
            rectsNo = new int[] { 5 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
            gObj = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
            gObj.transform.position = listBase[listBase.Count - 1].transform.position;
            // Moved to the banner's top-left corner, resized to banner width by
            // banner-plus-caption height, then shifted by half that size so its top-left stays on
            // that corner.
            gObj.transform.Translate(-listBase[listBase.Count - 1].transform.localScale.x / 2, listBase[listBase.Count - 1].transform.localScale.y / 2, -0.0001f);

            posX = listBase[listBase.Count - 1].transform.localScale.x;
            posY = listBase[listBase.Count - 1].transform.localScale.y + listFontBG[listFontBG.Count - 1].transform.localScale.y;
            gObj.transform.localScale = new Vector3(posX, posY, gObj.transform.localScale.z);
            posX = gObj.transform.localScale.x / 2;
            posY = -gObj.transform.localScale.y / 2;
            gObj.transform.Translate(posX, posY, 0);

            gObj.transform.parent = this.listParent.transform;
            gObj.renderer.enabled = false;

            gObj.layer = 2;
            this.listBaseBG.Add(gObj);

            no++;

        }

        //// レギュラーランキング
        for (int i = 0; i < rankRegularInfoList.Count; i++)
        {
            var rankInfo = rankRegularInfoList[i];

            gui3DListTexture.onDown = OnListDown;
            gui3DListTexture.onDrag = OnListDrag;
            gui3DListTexture.onUp = OnListUp;
            gui3DListTexture.onUpAsButton = OnStandTap;

            // バナー
            rects = new Rect[1];
            rectsNo = new int[] { 6 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
            // Ids restart at 0 here, because OnStandTap indexes rankRegularInfoList rather than
            // the combined list.
            gObj = GUI3DTextureBase.Instantiate(i, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
            gObj.transform.position = parentScrollBG.transform.position;
            float calcScale = scrollBGWidth * 0.5f / gObj.transform.localScale.x;
            gObj.transform.localScale = new Vector3(gObj.transform.localScale.x * calcScale, gObj.transform.localScale.y * calcScale, gObj.transform.localScale.z);
            gObj.transform.Translate(-scrollBGWidth / 2 + gObj.transform.localScale.x / 2, scrollBGHeight / 2 - gObj.transform.localScale.y / 2, -0.0001f);
            posX = gObj.transform.localScale.x * (listBase.Count % 2);
            posY = -gObj.transform.localScale.y * (listBase.Count / 2);
            if (listBase.Count / 2 > 0)
            {
                posY -= listFontBG[listFontBG.Count - 1].transform.localScale.y * (listBase.Count / 2);
            }
            gObj.transform.Translate(posX, posY, -0.0001f);
            gObj.GetComponent<GUI3DTextureBase>().setDlBannerTexture(rankInfo.imagePath);

            gObj.transform.parent = this.listParent.transform;
            listBase.Add(gObj);

            //スクロール制御
            gui3DListTexture.onDown = null;
            gui3DListTexture.onDrag = null;
            gui3DListTexture.onUp = null;
            gui3DListTexture.onUpAsButton = null;

            //文字背景 
            rects = new Rect[1];
            rectsNo = new int[] { 5 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
            gObj = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
            gObj.transform.position = this.listBase[listBase.Count - 1].transform.position;
            gObj.transform.localScale = this.listBase[listBase.Count - 1].transform.localScale;
            gObj.transform.localScale = new Vector3(gObj.transform.localScale.x, gObj.transform.localScale.y * listFontScaleY, gObj.transform.localScale.z);
            posX = 0;
            posY = -listBase[listBase.Count - 1].transform.localScale.y / 2 - gObj.transform.localScale.y / 2;
            gObj.transform.Translate(posX, posY, 0);
            gObj.transform.parent = this.listParent.transform;
            gObj.layer = 2;
            gObj.SetActive(false);
            this.listFontBG.Add(gObj);

            //文字
            int fSize = 50; //フォントサイズ
            gui3DPos = new Vector3(0.0F, 0, 0.0F);

            // Passes the entry's interval, so an interval of 0 leaves this banner without a
            // caption.
            string stateText = setText(RankingRSKind.Regular, rankInfo.stDttm, rankInfo.edDttm, string.Empty, 0, rankInfo.interval);

            gObj = GUI3DTextBase.Instantiate(0, stateText, gui3DPos, TextAnchor.UpperCenter, TextAlignment.Center, fSize, Color.black, gui3DText, baseTextMaterial);
            gObj.transform.position = this.listFontBG[listFontBG.Count - 1].transform.position;
            gObj.transform.Translate(new Vector3(0, listFontBG[listFontBG.Count - 1].transform.localScale.y / 2, -0.0001f));
            gObj.layer = 2;
            gObj.transform.parent = this.listParent.transform;
            this.listFont.Add(gObj);

            //スクロール枠
            rects = new Rect[1];
            rectsNo = new int[] { 5 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectsNo);
            gObj = GUI3DTextureBase.Instantiate(0, gui3DPos, rects, textureImagePaths[rectsNo[0]], baseMaterial, gData.m_ScaleGUI, gui3DListTexture, GUIDefine.GUIAnchor.MiddleCenter);
            gObj.transform.position = listBase[listBase.Count - 1].transform.position;
            gObj.transform.Translate(-listBase[listBase.Count - 1].transform.localScale.x / 2, listBase[listBase.Count - 1].transform.localScale.y / 2, -0.0001f);

            posX = listBase[listBase.Count - 1].transform.localScale.x;
            posY = listBase[listBase.Count - 1].transform.localScale.y + listFontBG[listFontBG.Count - 1].transform.localScale.y;
            gObj.transform.localScale = new Vector3(posX, posY, gObj.transform.localScale.z);
            posX = gObj.transform.localScale.x / 2;
            posY = -gObj.transform.localScale.y / 2;
            gObj.transform.Translate(posX, posY, 0);

            gObj.transform.parent = this.listParent.transform;
            gObj.renderer.enabled = false;
            gObj.layer = 2;
            this.listBaseBG.Add(gObj);

            no++;
        }


        ////終了文言
        string st = string.Empty;
        if (listBase.Count <= 0)
        {
            st = string.Empty;
        }
        explainListText.GetComponent<GUI3DTextBase>().ChangeText(st);

        if (listBase.Count > 0)
        {
            // Banners shrink to 95% after all positions are set, leaving visible gaps. The frames
            // in listBaseBG keep full size, so scroll maths still uses the unshrunk cells.
            for (int i = 0; i < listBase.Count; i++)
            {
                Vector3 tempScale = listBase[i].transform.localScale;
                listBase[i].transform.localScale = new Vector3(tempScale.x * 0.95f, tempScale.y * 0.95f, tempScale.z);
            }
        }


        //リストの境界線の取得
        this.dragLmtTop = this.parentScrollBG.transform.position.y + scrollBGHeight / 2;
        this.dragLmtBottom = this.parentScrollBG.transform.position.y - scrollBGHeight / 2;

        scrollBtmTrans = 0;
        if (listBaseBG.Count > 0)
        {
            // For example, 5 entries, frame height 200 and window height 500 give ceil(5 / 2) = 3
            // rows, so 600 − 500 = 100 units of scroll. A list that fits gets 0.
            scrollBtmTrans = listBaseBG[0].transform.localScale.y * (float)Math.Ceiling(((float)listBase.Count / (float)columnCnt)) - scrollBGHeight;
            if (scrollBtmTrans < 0)
            {
                scrollBtmTrans = 0;
            }
        }
        //スクロールマークの制御

        scrollUpMark.SetActive(false);
        if (this.listBaseBG.Count > 0)
        {
            // Uses the last frame, which is the bottom row. The down mark stays hidden while that
            // frame's bottom plus 30% of its height is still at or above the window bottom.
            if (this.dragLmtBottom <= listBaseBG[listBaseBG.Count - 1].transform.position.y - listBaseBG[listBaseBG.Count - 1].transform.localScale.y / 2 + listBaseBG[listBaseBG.Count - 1].transform.localScale.y * 0.3f)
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
        if (this.listBaseBG.Count > 0)
        {
            // The scroll bar appears only when the last frame reaches below the window.
            if (this.dragLmtBottom > listBaseBG[listBaseBG.Count - 1].transform.position.y - listBaseBG[listBaseBG.Count - 1].transform.localScale.y / 2)
            {
                scrollBarList.SetActive(true);
            }
        }
        // Frees what the replaced list objects no longer use, then hides the indicator and the
        // load mask shown during the request.
        Resources.UnloadUnusedAssets();
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// World position of the scroll bar at zero scroll. Update moves the bar down from here.
    /// </summary>
    public Vector3 scrollBarInitPos;

    public string[] textureImagePaths; //!< 表示するGUIのテクスチャのパス
    public Texture2D[] texBase = null; //!< 読込んだテクスチャ郡
    public Texture2D texMain = null; //!< 事前読込したテクスチャ
    /// <summary>
    /// One UV rect per entry of textureImagePaths, in the same order.
    /// </summary>
    public Rect[] rectUVs = null; //!< 切り出す画像の先頭位置
    public Material baseMaterial;
    public Material baseTextMaterial;
    // GUIのハンドル部分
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
    // 戻る
    public void OnBack(GUI3DTextureBase gui)
    {
        AppGameData gData = AppFunc.Instance().getGameData();

        AppUserData uData = AppFunc.Instance().getUserData();
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        gui.ChangeTexture(0);

        gData.setHomeKind(HomeKind.None);					// ホームを基本状態
        gData.setSelectUserId(uData.m_user.id);
        gData.setProfileKind(ProfileKind.None);
        CommonFunc.Instance().changeScene("myHome", true, true);
    }

    public List<RankingRegularInfo> rankRegularInfoList;
    public List<RankingSpecialInfo> rankSpecialInfoList;

    /// <summary>
    /// Starts a fresh press: records the pointer y as both the previous y and the press point, and
    /// stops any running inertia.
    /// </summary>
    public void OnListDown(GUI3DTextureBase gui)
    {
        AppGameData gData = AppFunc.Instance().getGameData();

        this.pastY = Input.mousePosition.y;
        this.isDraged = false;

        this.initTouchPos = Input.mousePosition.y;
        this.isInitTap = true;
        this.impact = 0;
        this.isImpact = false;
    }

    /// <summary>
    /// Hands the last drag delta in impact to Update, which keeps scrolling with it.
    /// </summary>
    public void OnListUp(GUI3DTextureBase gui)
    {
        this.isImpact = true;
    }

    /// <summary>
    /// Opens the tapped special ranking. The tap is ignored when the list moved, when the pointer
    /// is outside the window vertically, or when the pointer moved too far since the press.
    /// </summary>
    public void OnEventTap(GUI3DTextureBase gui)
    {
        if (!this.isDraged)
        {
            AppGameData gData = AppFunc.Instance().getGameData();

            // Pointer y is shifted by half the screen height so it is measured from the screen
            // centre before comparing with the window. For example, with a 1280 screen, pointer y
            // 700 becomes 60.
            if (parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gData.m_screen_height / 2 ||
                parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gData.m_screen_height / 2)
            {
                return;
            }

            // Rejects a press that travelled more than a tenth of the screen height, which is 128
            // on a 1280 screen.
            if (Math.Abs(initTouchPos - Input.mousePosition.y) > gData.m_screen_height / 10)
            {
                return;
            }
            this.impact = 0;

            AppUserData uData = AppFunc.Instance().getUserData();
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            // gui.id is the loop index given in setList's special loop.
            gData.setRankingId(rankSpecialInfoList[gui.id].id);
            gData.setRankingRSKind(RankingRSKind.Special);
            gData.setRankingRankTabKind(RankingRankTabKind.Own); // ランキングランクの次のページの状態を所属ぶるページに

            // Tears down this list's GUI before opening the ranking detail screen and setting that
            // screen's scene to Ranking.
            this.setActive(false);
            parentBase.rankRank.setActive(true);
            parentBase.rankRank.scene = RankingRank.Scene.Ranking;
            CommonFunc.Instance().debugLog("event");
        }
    }
    /// <summary>
    /// Same checks as OnEventTap, but for a regular banner. Its id indexes rankRegularInfoList.
    /// </summary>
    public void OnStandTap(GUI3DTextureBase gui)
    {
        if (!this.isDraged)
        {
            AppGameData gData = AppFunc.Instance().getGameData();

            if (parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gData.m_screen_height / 2 ||
                parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gData.m_screen_height / 2)
            {
                return;
            }

            if (Math.Abs(initTouchPos - Input.mousePosition.y) > gData.m_screen_height / 10)
            {
                return;
            }
            this.impact = 0;

            AppUserData uData = AppFunc.Instance().getUserData();
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            gData.setRankingId(rankRegularInfoList[gui.id].id);
            gData.setRankingRSKind(RankingRSKind.Regular);
            gData.setRankingRankTabKind(RankingRankTabKind.Own); // ランキングランクの次のページの状態を所属ぶるページに

            this.setActive(false);
            parentBase.rankRank.setActive(true);
            parentBase.rankRank.scene = RankingRank.Scene.Ranking;
            CommonFunc.Instance().debugLog("stand");
        }
    }

    /// <summary>
    /// Moves the list by the pointer delta since the last event. It measures the first frame's top
    /// and the last frame's bottom, and if the move would pull the top below the window top or the
    /// bottom above the window bottom, moveY is clamped instead. For example, with window top 400
    /// and first frame top 400, a delta of −20 gives 380 &lt; 400, so moveY becomes 0.
    /// </summary>
    private void OnListDrag(GUI3DTextureBase gui)
    {
        AppGameData gData = AppFunc.Instance().getGameData();

        this.nowY = Input.mousePosition.y;

        float scrollBGTopPosY;
        if (listBaseBG.Count > 0)
        {
            scrollBGTopPosY = this.listBaseBG[0].transform.position.y + this.listBaseBG[0].transform.localScale.y / 2;
        }
        else
        {
            scrollBGTopPosY = this.dragLmtTop;
        }

        float scrollBGBottomPosY;
        if (listBaseBG.Count > 0)
        {
            scrollBGBottomPosY = this.listBaseBG[listBaseBG.Count - 1].transform.position.y - this.listBaseBG[listBaseBG.Count - 1].transform.localScale.y / 2;
        }
        else
        {
            scrollBGBottomPosY = this.dragLmtBottom;
        }
        if (this.dragLmtTop > scrollBGTopPosY + (this.nowY - this.pastY) ||
            this.dragLmtBottom < scrollBGBottomPosY + (this.nowY - this.pastY))
        {
            // The top check wins. A list shorter than the window fails both checks, so it is
            // pinned at 0.
            if (this.dragLmtTop > scrollBGTopPosY + (this.nowY - this.pastY))
            {
                this.moveY = 0; // 動いていい限界値
            }
            else
            {
                this.moveY = scrollBtmTrans;
            }
        }
        else
        {
            this.moveY = this.listParent.transform.localPosition.y + (this.nowY - this.pastY);
            this.isDraged = true;
        }

        this.listParent.transform.localPosition = new Vector3(this.listParent.transform.localPosition.x, this.moveY, this.listParent.transform.localPosition.z);

        // Overrides the flag set above: only a non-zero pointer move in this event counts as
        // dragging.
        if (this.pastY != this.nowY)
        {
            this.isDraged = true;
        }
        else
        {
            this.isDraged = false;
        }

        // Until the pointer first gets 10 units from the press point, movement is not a drag.
        // After that, isInitTap is cleared so smaller moves count.
        if (this.isInitTap)
        {
            float sa;
            if (this.initTouchPos > this.nowY) { sa = this.initTouchPos - this.nowY; }
            else { sa = this.nowY - this.initTouchPos; }

            if (sa < 10)
            {
                this.isDraged = false;
            }
            else
            {
                this.isInitTap = false;
            }
        }
        // Kept for inertia. OnListUp hands this last delta to Update.
        this.impact = this.nowY - this.pastY;

        if (listBaseBG.Count > 0)
        {
            // Mark thresholds: the first frame's top less 30% of its height, and the last frame's
            // bottom plus a full height (its top). Marks are updated only while one of these lies
            // outside the window.
            scrollBGTopPosY = this.listBaseBG[0].transform.position.y + this.listBaseBG[0].transform.localScale.y / 2 - this.listBaseBG[0].transform.localScale.y * 0.3f;
        }
        else
        {
            scrollBGTopPosY = this.dragLmtTop;
        }

        if (listBaseBG.Count > 0)
        {
            scrollBGBottomPosY = this.listBaseBG[listBaseBG.Count - 1].transform.position.y - this.listBaseBG[listBaseBG.Count - 1].transform.localScale.y / 2 + this.listBaseBG[listBaseBG.Count - 1].transform.localScale.y;
        }
        else
        {
            scrollBGBottomPosY = this.dragLmtBottom;
        }
        if (listBase.Count > 0)
        {
            if (this.dragLmtTop < scrollBGTopPosY || this.dragLmtBottom > scrollBGBottomPosY)
            {
                if (this.dragLmtTop > scrollBGTopPosY + (this.nowY - this.pastY))
                {
                    scrollUpMark.SetActive(false);
                }
                else { scrollUpMark.SetActive(true); }

                if (this.dragLmtBottom <= scrollBGBottomPosY + (this.nowY - this.pastY))
                {
                    scrollDownMark.SetActive(false);
                }
                else { scrollDownMark.SetActive(true); }
            }
        }
        // The next drag event measures its delta from here.
        this.pastY = this.nowY;
    }
    private void Update()
    {
        switch (this.scene)
        {
            case Scene.Ranking:
                {
                    // Sends the request once and moves straight to waiting, so the request is not
                    // repeated every frame.
                    getServerRankingList();
                    this.scene = Scene.RankingWait;
                    break;
                }
            case Scene.RankingWait:
                {
                    // Waits for ApiRequest.server_request and clears it so the flag is ready for
                    // the next request.
                    if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
                    {
                        CommonFunc.Instance().debugLog("scene RankingWait");
                        SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
                        this.scene = Scene.UpdateMsk;
                    }
                    break;
                }
            case Scene.UpdateMsk:
                {
                    AppManager.GetAppManager().loadMaskActive(false);

                    this.scene = Scene.Update;
                    break;
                }
            case Scene.Update:
                {
                    //ドラッグで移動
                    if (this.isImpact)
                    {
                        AppGameData gData = AppFunc.Instance().getGameData();
                        float scrollBGTopPosY;
                        if (listBaseBG.Count > 0)
                        {
                            scrollBGTopPosY = this.listBaseBG[0].transform.position.y + this.listBaseBG[0].transform.localScale.y / 2;
                        }
                        else
                        {
                            scrollBGTopPosY = this.dragLmtTop;
                        }

                        float scrollBGBottomPosY;
                        if (listBaseBG.Count > 0)
                        {
                            scrollBGBottomPosY = this.listBaseBG[listBaseBG.Count - 1].transform.position.y - this.listBaseBG[listBaseBG.Count - 1].transform.localScale.y / 2;
                        }
                        else
                        {
                            scrollBGBottomPosY = this.dragLmtBottom;
                        }

                        if (this.dragLmtTop > scrollBGTopPosY + this.impact ||
                            this.dragLmtBottom < scrollBGBottomPosY + this.impact)
                        {
                            if (this.dragLmtTop > scrollBGTopPosY + this.impact)
                            {
                                this.moveY = 0; // 動いていい限界値
                            }
                            else
                            {
                                this.moveY = scrollBtmTrans;
                            }
                        }
                        else
                        {
                            this.moveY = this.listParent.transform.localPosition.y + this.impact;
                            this.isDraged = true;
                        }

                        this.listParent.transform.localPosition = new Vector3(this.listParent.transform.localPosition.x, this.moveY, this.listParent.transform.localPosition.z);


                        if (listBaseBG.Count > 0)
                        {
                            scrollBGTopPosY = this.listBaseBG[0].transform.position.y + this.listBaseBG[0].transform.localScale.y / 2 - this.listBaseBG[0].transform.localScale.y * 0.3f;
                        }
                        else
                        {
                            scrollBGTopPosY = this.dragLmtTop;
                        }

                        if (listBaseBG.Count > 0)
                        {
                            scrollBGBottomPosY = this.listBaseBG[listBaseBG.Count - 1].transform.position.y - this.listBaseBG[listBaseBG.Count - 1].transform.localScale.y / 2 + this.listBaseBG[listBaseBG.Count - 1].transform.localScale.y;
                        }
                        else
                        {
                            scrollBGBottomPosY = this.dragLmtBottom;
                        }
                        if (listBaseBG.Count > 0)
                        {
                            if (this.dragLmtTop < scrollBGTopPosY || this.dragLmtBottom > scrollBGBottomPosY)
                            {
                                if (this.dragLmtTop > scrollBGTopPosY + this.impact)
                                {
                                    scrollUpMark.SetActive(false);
                                }
                                else { scrollUpMark.SetActive(true); }

                                if (this.dragLmtBottom < scrollBGBottomPosY + this.impact)
                                {
                                    scrollDownMark.SetActive(false);
                                }
                                else { scrollDownMark.SetActive(true); }
                            }
                        }
                        // During inertia, pastY equals nowY as OnListDrag left it, so this ends
                        // each inertia frame with isDraged false.
                        if (this.pastY != this.nowY)
                        {
                            this.isDraged = true;
                        }
                        else
                        {
                            this.isDraged = false;
                        }

                        // impact moves toward zero by m_ScaleGUI per frame. For example, 5 with a
                        // scale of 1 moves the list 5, 4, 3, 2, 1 and then stops. An impact of 0
                        // at release takes the else branch and stops after one frame without
                        // moving.
                        if (this.impact > 0)
                        {
                            this.impact -= 1 * gData.m_ScaleGUI;
                            if (this.impact <= 0)
                            {
                                this.isImpact = false;
                            }
                        }
                        else
                        {
                            this.impact += 1 * gData.m_ScaleGUI;
                            if (this.impact >= 0)
                            {
                                this.isImpact = false;
                            }
                        }
                    }

                    //スクロールバー制御

                    float dis = 0;
                    // Overflow is total row height minus window height. The bar moves down by
                    // windowHeight × listParent y ÷ overflow. For example, 3 rows of 200, a window
                    // of 500 and a list y of 50 give 500 × 50 ÷ 100 = 250. A list that fits keeps
                    // the bar at its starting position.
                    if (this.listBaseBG.Count > 0)
                    {
                        var height = listBaseBG[0].transform.localScale.y * (float)Math.Ceiling(((float)listBaseBG.Count / (float)columnCnt));
                        var diff = height - scrollBGHeight;
                        if (diff > 0)
                        {
                            var now = listParent.transform.position.y;
                            dis = scrollBGHeight * now / diff;
                        }
                        scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - dis, scrollBarList.transform.position.z);
                    }

                    break;
                }
        }
    }

    //ランキングリスト取得
    public void getServerRankingList()
    {
        Hashtable ht = new Hashtable();

        SingletonMonoBehaviour<ApiRequest>.Instance.Request("ranking.list", ht, getRequestRankingList, false);
    }

    // ランキングリスト取得のアクション
    public void getRequestRankingList(ApiRequest.Result result)
    {
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
        CommonFunc.Instance().debugLog("RequestRankingList");
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            //サーバーエラー
            return;
        }

        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestRankingList ok");

            IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);

            // レギュラーランキング
            rankRegularInfoList.Clear();
            if (dic.Contains("regular") && dic["regular"] != null)
            {
                IList listValue = (IList)dic["regular"];
                gData.setRankingRegularInfo(ref rankRegularInfoList, listValue);
            }
            // スペシャルランキング
            rankSpecialInfoList.Clear();
            if (dic.Contains("special") && dic["special"] != null)
            {
                IList listValue = (IList)dic["special"];
                gData.setRankingSpecialInfo(ref rankSpecialInfoList, listValue);
            }

            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            // setList reads the lists just filled and hides the indicator again when it finishes.
            setList();
        }
        else
        {
            // With the flag cleared, Update stays in RankingWait while the error window is up.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            // サーバタイムエラー
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DTextureEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string message = "ランキングリスト取得エラーが発生しました";
            AppManager.GetAppManager().errorWnd.ChangeExplain(message);
            gui3DTextureEvent.onUpAsButton = delegate(GUI3DTextureBase g)
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                gData.setSelectUserId(uData.m_user.id);
                gData.setSelectFarmType(FarmType.Own);
                gData.setProfileKind(ProfileKind.None);
                CommonFunc.Instance().changeScene("myHome", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(gui3DTextureEvent);
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
    }
}
