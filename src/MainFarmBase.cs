/*
 * Drives the main farm screen. Start builds parent objects, per-cell arrays for each kind of farm
 * visual, camera limits and the window components; Update then steps a scene state machine that
 * requests farm data, waits on ApiRequest.server_request, shows popups and settles in Wait.
 * setData rebuilds colliders, then images, by diffing the user's fields, crops, placed objects and
 * owners against snapshots from the previous pass, then orders draw depth; cells are indexed x + y
 * * width_max_count. Touch callbacks pan and zoom the camera within the background or ray-cast
 * through stacked colliders. farmActionStart and createFarmDataClones snapshot the farm,
 * OnActionEnd sends one server request and OnActionCancel rolls back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//
// メイン農園画面（スマフォ版を元に）
//

public class MainFarmBase : MonoBehaviour
{
    /// <summary>
    /// Collider object per grid cell, indexed by fieldNo = x + y * width_max_count, so a cell at x
    /// 3, y 2 with width_max_count 28 lands at index 59. Start sizes the array to width_max_count *
    /// height_max_count (28 * 30 = 840). Cells without an active field stay null, and
    /// SetTouchEnable switches the layer of every non-null entry.
    /// </summary>
    public GameObject[] farmColliders { get; private set; }
    /// <summary>
    /// Field sprite per cell. SetFarmObjects recreates an entry only when a field's id or state
    /// differs from the previous snapshot, and calcFarmObjectSort later rewrites its z.
    /// </summary>
    public GameObject[] farmFieldImages { get; private set; }
    /// <summary>
    /// Shared by crops, placed objects and owner houses; each occupies the index of its anchor
    /// cell, so a house and a crop cannot both be held at the same fieldNo.
    /// </summary>
    public GameObject[] farmObjImages { get; private set; }
    /// <summary>
    /// Placement grid images per cell; clearObjectGrid destroys every entry and nulls it so later
    /// null checks see an empty cell.
    /// </summary>
    public GameObject[] farmObjGridImages { get; private set; }
    /// <summary>
    /// Error grid images per cell, emptied by clearObjectErrorGrid and by clearCropObject.
    /// </summary>
    public GameObject[] farmObjErrorGridImages { get; private set; }
    /// <summary>
    /// One status icon per crop cell (bird, insect, harvest, guard, manure or dry). SetFarmObjects
    /// keeps at most one icon per cell, and cropEffectsIsActive only toggles their renderers.
    /// </summary>
    public GameObject[] farmObjEffImages { get; private set; }
    /// <summary>
    /// Trout gauge object per master field cell, created at the end of Start; SetFarmObjects and
    /// setTroutLevelUp look these entries up by fieldNo and call into their TroutObject component.
    /// </summary>
    public GameObject[] farmTroutGridImages { get; private set; }
    /// <summary>
    /// Per-cell action effect objects, destroyed and nulled by clearCropObject and on OnDestroy.
    /// </summary>
    public GameObject[] farmActionEffects { get; private set; }
    /// <summary>
    /// Per-cell action effect icons; OnActionCancel clears them through clearFarmActionEffectIcons
    /// before restoring the farm.
    /// </summary>
    public GameObject[] farmActionEffectIcons { get; private set; }

    /// <summary>
    /// Temp arrays hold copies of farmColliders, farmFieldImages and farmObjImages made by
    /// farmActionStart. They sit under deactivated parentTemp* objects so they are neither drawn
    /// nor hit by raycasts, and OnActionCancel copies them back through returnFarmObjectClones.
    /// </summary>
    public GameObject[] tempColliders { get; private set; }
    public GameObject[] tempFieldImages { get; private set; }
    public GameObject[] tempObjImages { get; private set; }

    public bool maskFlag = false;
    /// <summary>
    /// Set in Start as scrWidth * widthRatio / fieldWidth; with a 640-pixel-wide screen that is 640
    /// * 50 / 986 / 296, about 0.1097.
    /// </summary>
    public float fieldAdjustRatio { get; private set; }
    /// <summary>
    /// Fixed in Start at 296 by 148 and used only as the divisor of fieldAdjustRatio in this class.
    /// </summary>
    public int fieldWidth { get; private set; }
    public int fieldHeight { get; private set; }

    /// <summary>
    /// Starts true and is cleared by setInit.
    /// </summary>
    public bool initCreateFlag = true;
    public bool initCameraSizeFlag = false;      // 始めのカメラ倍率初期化済みフラグ

    public FarmUpGUI upGUI { get; private set; }
    public FarmRightGUI rightGUI { get; private set; }
    public FarmLeftGUI leftGUI { get; private set; }
    public FarmDownGUI downGUI { get; private set; }

    public GameObject cursor { get; private set; }

    /// <summary>
    /// Selects the branch of OnActionEnd: None sends a crop, field or soil action, and any other
    /// value sends the object placement diff.
    /// </summary>
    public FarmObjectActionKind objectActionKind = FarmObjectActionKind.None;
    /// <summary>
    /// Current state of the Update state machine. baseScene keeps the scene chosen in Start, and
    /// OnActionEnd puts it back when an object edit ends without changes.
    /// </summary>
    public Scene scene;
    public Scene baseScene;
    public BackLand backLand { get; private set; }
    public BackSky backSky { get; private set; }

    /// <summary>
    /// Empty parent created under this object in Start.
    /// </summary>
    public GameObject baseTrout { get; private set; }

    // テクスチャ・マテリアル
    public string[] textureImagePaths;
    /// <summary>
    /// Loaded one per path in setInit, packed into texMain, then each slot is set to null so only
    /// the atlas keeps the pixels.
    /// </summary>
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rectangles returned by PackTextures, in the same order as textureImagePaths, so
    /// rectUVs[i] locates the image loaded from textureImagePaths[i] inside texMain.
    /// </summary>
    public Rect[] rectUVs;
    /// <summary>
    /// setInit first builds this material on texMain, then replaces it with the shared material of
    /// the nullObj renderer; OnDestroy destroys whichever one is held at that point.
    /// </summary>
    public Material baseMaterial;
    public Material baseTextMaterial;
    /// <summary>
    /// Hidden template objects built in setInit; only their shared materials are kept in
    /// baseMaterial and baseTextMaterial.
    /// </summary>
    public GameObject nullObj;
    public GameObject nullText;

    // 座標・ズーム
    public float widthRatio;
    /// <summary>
    /// Camera orthographic size limits, set in Start from MainCamera.cameraSize: zoomMin is 0.1915
    /// of it and zoomMax equals it, so a cameraSize of 5 gives a range of 0.9575 to 5.
    /// </summary>
    public float zoomMax;
    /// <summary>
    /// Zoom step in screen pixels; the pinch handlers divide it by mag to get world units per pinch
    /// event.
    /// </summary>
    public float zoomSpd;
    public float zoomMin;
    /// <summary>
    /// Position offsets passed to every FarmObjectImage call that converts a fieldNo to a world
    /// position.
    /// </summary>
    public float offsetX;
    public float offsetY;

    /// <summary>
    /// Added in Start, with its tap, swipe and pinch delegates pointing at the four handlers below;
    /// its enable flag is what SetTouchEnable switches.
    /// </summary>
    public TouchChecker touchChecker;
    public FarmActionView farmActionView;
    /// <summary>
    /// Full-screen curtain created in Start, fully transparent and inactive; UpdateMsk deactivates
    /// it again.
    /// </summary>
    public GameObject CurtainDefault3D;

    // キャラ置く親オブジェクト
    public GameObject GUI { get; private set; }
    /// <summary>
    /// Child of GUI that parents the nullObj and nullText templates built in setInit.
    /// </summary>
    public GameObject GUIBtn { get; private set; }
    /// <summary>
    /// Parents grouping the live per-cell objects; returnFarmObjectClones re-attaches restored
    /// copies to them by kind.
    /// </summary>
    public GameObject parentColliders { get; private set; }
    public GameObject parentField { get; private set; }
    public GameObject parentObject { get; private set; }

    /// <summary>
    /// Parents grouping the clones made by createFarmObjectClones; they are kept inactive except
    /// while OnActionCancel copies the clones back.
    /// </summary>
    public GameObject parentTempColliders { get; private set; }
    public GameObject parentTempField { get; private set; }
    public GameObject parentTempObject { get; private set; }

    public ActionMenuCrop actMenuCrop { get; private set; }
    public FarmServer farmServer { get; private set; }
    public ActionMenuObj actMenuObj { get; private set; }
    public ActionMenuItem actMenuItem { get; private set; }
    public ActionMenuItemScarecrow actMenuItemScare { get; private set; }
    public DetailWindow detailWnd { get; private set; }
    public InfomationBar infoBar { get; private set; }
    public FarmCropAction farmCropAction { get; private set; }
    public FarmObjectAction farmObjectAction { get; private set; }
    public AddHouseWnd addHouseWnd { get; private set; }
    public AddWarehouseWnd addWarehouseWnd { get; private set; }
    public AddFieldWnd addFieldWnd { get; private set; }
    public AddFieldLevelWnd addFieldLevelWnd { get; private set; }
    public LevelUpShow levelUpShow { get; private set; }
    public CoupleLevelUpShow coupleLevelUpShow { get; private set; }
    public StatusDivide statusDivide { get; private set; }
    public HarvstResult harvstResult { get; private set; }
    public HarvstCoupleResult harvstCoupleResult { get; private set; }
    public BirdResult birdResult { get; private set; }
    public WeatherForecast weatherForecast { get; private set; }
    public QuestDetail questDetail { get; private set; }
    public NoticeDetail noticeDetail { get; private set; }
    public HelpDetail helpDetail { get; private set; }
    public SpouseHarvestResult spouseHarvestResult { get; private set; }
    public FieldLevelShow fieldLevelShow { get; private set; }
    public MarriageLevelUpPop marriageLevelUpPop { get; private set; }


    // 農園見る系のクラス
    public CheckFarmPopup checkPopup { get; private set; }
    /// <summary>
    /// Created in Start; when animationFlag is 0 it provides the packed effect images used instead
    /// of animated sprites.
    /// </summary>
    public FarmNoneAnimation farmNoneAnimation { get; private set; }
    public CheckFarmShow checkShow { get; private set; }
    public TroutLevelGauge troutLevelGauge { get; private set; }

    // インスタンス
    public FarmObjClass inActionClass { get; private set; }
    /// <summary>
    /// Cast in OnActionEnd to Soil, Field or Crop ActionNo depending on inActionClass, and compared
    /// by getActionFieldId with the number each request branch passes.
    /// </summary>
    public int actionNo { get; private set; }
    /// <summary>
    /// Per-cell flags: isAction marks cells chosen for the current action and isActFinish marks
    /// cells whose action has finished. While any cell has the two values unequal, OnActionEnd and
    /// OnActionCancel return at once.
    /// </summary>
    public bool[] isAction { get; private set; }
    public bool[] isActFinish { get; private set; }

    /// <summary>
    /// Reset to 0 in Start and on entering SetFarm.
    /// </summary>
    public int actionCount = 0;
    /// <summary>
    /// Sent as the crop parameter of farm.seed and as the item parameter of farm.use_item.
    /// </summary>
    public int selectObjectId { get; private set; }
    public int selectActionObjectId = 0;

    // オブジェクト配置用
    public bool reversFlag;
    public bool initReversFlag;
    public Color objBaseColor;
    public int tempObjFieldNo;
    public int tempObjFieldId;
    public int baseObjFieldNo;
    public int baseObjFieldId;
    /// <summary>
    /// Grey at 70 percent alpha.
    /// </summary>
    public Color OBJECT_COLOR_SELECT = new Color(0.5f, 0.5f, 0.5f, 0.7f);

    // 農園の持ち主
    public bool isFriend;
    public bool isSpouse;
    public List<FarmOwnerUser> farmOwnerList;
    public int rewardExperience;
    public int proposeRevNum;
    public FarmOwnerCouple farmOwnerCouple;
    public int friendWeddingIdx;
    public int friendProposalNum;

    /// <summary>
    /// Scratch values for the camera handlers. mag is screen pixels per world unit, scrHeight / 2 /
    /// orthographicSize; scrHeight / 2 is integer division, so an odd height drops its half pixel
    /// first.
    /// </summary>
    private float camSize;
    private int scrWidth;
    private int scrHeight;
    private float mag;
    /// <summary>
    /// Created empty in Start.
    /// </summary>
    private List<GameObject> errObjList;

    /// <summary>
    /// Row stride of the grid: every fieldNo in this class is x + y * width_max_count. Set to 28
    /// and 30 in Start before any per-cell array is allocated.
    /// </summary>
    public int width_max_count;
    public int height_max_count;

    // 期間限定農園
    public SaleState saleState;
    public List<int> saleItemList;

    public bool popupHide;
    public bool showHide;
    public List<LoginBonusInfo> loginBonusList;
    public bool isActiveUpdateFlag;

    // 収穫系
    public List<CropHarvstInfo> cropHarvstInfoList;
    public List<CropBirdInfo> cropBirdInfoList;

    // 天気予報
    public bool weatherChangeFlag;
    /// <summary>
    /// Day of the month recorded on entering SetFarm and compared on each frame in Wait.
    /// </summary>
    public int weatherNowDay;
    public List<WeatherForecastInfo> weatherInfoList;

    public string shopNewProduct;
    public QuestInfo questInfo;
    public int noticeId;
    public int noticeYet;
    public List<MachicomInfo> machicomList;
    public TyphoonInfo typhoonInfo;
    public List<TelopInfo> telopList;
    public int telopIndex;

    /// <summary>
    /// Copies of the fields, crops, placed objects and owners as they were at the end of the last
    /// SetFarmObjects; the next call diffs against them, and the object setup and removal strings
    /// are built from prevPutObject.
    /// </summary>
    public List<UserField> prevField;
    public List<UserPutCrop> prevPutCrop;
    public List<UserPutObject> prevPutObject;
    public List<FarmOwnerUser> prevHouse;

    /// <summary>
    /// farmSortList holds one entry per drawn cell ordered by position, and farmSortLink is the
    /// final draw order calcFarmObjectSort derives from it.
    /// </summary>
    public List<farmSort> farmSortList;
    public LinkedList<farmSort> farmSortLink;

    public bool tutorialFlag;
    public int farmFieldLevelPrice;
    public string maintText;
    public Vector3 actionTapPosition;
    /// <summary>
    /// Seconds accumulated while in Wait; once above gc_time it resets and a full collection plus
    /// unloading of unused assets runs.
    /// </summary>
    private float deltatimeGC;
    /// <summary>
    /// Server request time as text; Wait parses it with splitDateTime to compute elapsedUnixTime.
    /// Start sets it to an empty string.
    /// </summary>
    public string farmRequestTime;

    // トラウトレベル用
    public List<int> troutLevelIdxs;
    public bool troutLevelFlag;
    /// <summary>
    /// Seconds since farmRequestTime, recomputed every Wait frame and never below 0.
    /// </summary>
    public int elapsedUnixTime;
    public bool isTroutViewFlag;
    public bool coupleLevelUpFlag;

    public AppObject selectMastObject;

    // error用
    public int errorObjectId;
    public int errorFieldId;
    public int errorFieldNo;

    /// <summary>
    /// Stops the raycast loops in Tapped and Swiped. It is set when the touch falls outside the
    /// reference-aspect area, when nothing more is hit, or by a collider's message handler, and is
    /// reset to false after each loop.
    /// </summary>
    public bool onceProcessFlag;

    // アクション用
    public int tempAp;
    /// <summary>
    /// Copies of the user's data lists made by createFarmDataClones and written back by
    /// returnFarmDataClones when an action is cancelled.
    /// </summary>
    public List<UserField> tempUserFields;
    public List<UserHaveCrop> tempUserHaveCrops;
    public List<UserPutCrop> tempUserPutCrops;
    public List<UserHaveObject> tempUserHaveObjects;
    public List<UserPutObject> tempUserPutObjects;
    public List<UserItem> tempUserItems;

    /// <summary>
    /// All six are set to the same percentage by calcFarmHpParcent.
    /// </summary>
    public int hpParPlow;
    public int hpParSeed;
    public int hpParWater;
    public int hpParWorm;
    public int hpParBird;
    public int hpParHarvest;

    // ランクfix用
    public CropRankEnum itemFixRankVal;

    /// <summary>
    /// Per-cell flags, reset to false for every cell at the end of OnActionEnd and OnActionCancel.
    /// </summary>
    public bool[] isWarmDelete { get; private set; }
    /// <summary>
    /// A UserStatus created in Start. The methods below declare a local AppUserData also named
    /// userData, which hides this property inside them.
    /// </summary>
    public UserStatus userData { get; private set; }
    public UserWearAvatar ouWearAvatar { get; private set; }

    // 農園に影響を及ぼす処理系
    public DivorceApplyConfirm divorceApplyConfirm { get; private set; }
    public DivorceInviteRequest divorceInviteRequest { get; private set; }
    public DivorceEnacted divorceEnacted { get; private set; }
    public DivorceNeglect divorceNeglect { get; private set; }

    public FarmPopUp farmPopUp { get; private set; }
    public FarmLoginBonus farmLoginBonus { get; private set; }
    public FarmLoginBonusSeries farmLoginBonusSeries { get; private set; }
    public FarmLoginBonusTotal farmLoginBonusTotal { get; private set; }
    public TyphoonPopup typhoonPopup { get; private set; }

    public FarmPopupMachicom farmPopUpMachicom { get; private set; }
    public EventStatusEffectPop eventStatusEffectPop { get; private set; }

    /// <summary>
    /// Created empty in Start.
    /// </summary>
    public List<FarmPopUpData> popUpList { get; private set; }

    public ShortMenuMain shortMenu { get; private set; }

    /// <summary>
    /// Seconds of Wait time between forced garbage collections.
    /// </summary>
    private const float gc_time = 30.0f;


    private void Start()
    {
        // Start sets up state in a fixed order: scene choice, parents, per-cell arrays, camera
        // limits, setInit, components, GUI, background, camera position, touch wiring, curtain and
        // trout gauges. Later steps read what earlier ones create, for example camera placement
        // reads backLand.
        troutLevelIdxs = new List<int>();
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);
        inActionClass = FarmObjClass.NONE;
        objectActionKind = FarmObjectActionKind.None;
        // Viewing one's own id with type Friend is switched to an Own farm before the scene is
        // chosen.
        if (userData.m_user.id == gameData.m_selectUserId && gameData.m_selectFarmType == FarmType.Friend)
        {
            gameData.setSelectFarmType(FarmType.Own);
        }
        actionCount = 0;

        // MypageData is used only when the selected id is the player's or 0 and the type is Own;
        // any other user or type starts at FarmDataInit. For example a selected id of 0 with type
        // Couple starts at FarmDataInit.
        scene = Scene.MypageData;
        if (userData.m_user.id != gameData.m_selectUserId && gameData.m_selectUserId != 0)
        {
            scene = Scene.FarmDataInit;
        }
        else
        {
            if (gameData.m_selectFarmType != FarmType.Own)
            {
                scene = Scene.FarmDataInit;
            }
        }

        // Couple farms play one BGM track and all other types another.
        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            SingletonAudio<SoundPlayer>.instance.playBGM("nouenOne");
        }
        else
        {
            SingletonAudio<SoundPlayer>.instance.playBGM("nouenCouple");
        }

        // ゲーム側における発動条件用
        if(gameData.m_selectFarmType != FarmType.Couple)
        {
            AppFunc.Instance().getGameData().m_naviKind = NaviKind.FarmOne;
        }
        else
        {
            AppFunc.Instance().getGameData().m_naviKind = NaviKind.FarmCoupleOwn;
        }

        //GA
        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                if (gameData.m_selectFarmType == FarmType.Own)
                {
                    AppManager.GetAppManager().GA.analytics.TrackAppview("農園画面");
                }
            }
        }
        else
        {
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                AppManager.GetAppManager().GA.analytics.TrackAppview("カップル農園");
            }
        }

        // 画面に置くキャラオブジェクト

        GUI = new GameObject("GUI");
        // GUIBtn must exist before setInit, which parents its template objects under it.
        GUIBtn = new GameObject("GUIBtn");
        GUIBtn.transform.parent = GUI.transform;

        // These parents are children of this object, so destroying the farm screen takes
        // everything under them along.
        parentColliders = new GameObject("parentColliders");
        parentColliders.transform.parent = transform;
        parentField = new GameObject("parentField");
        parentField.transform.parent = transform;
        parentObject = new GameObject("parentObject");
        parentObject.transform.parent = transform;

        parentTempColliders = new GameObject("parentTempColliders");
        parentTempColliders.transform.parent = transform;
        parentTempField = new GameObject("parentTempField");
        parentTempField.transform.parent = transform;
        parentTempObject = new GameObject("parentTempObject");
        parentTempObject.transform.parent = transform;

        baseTrout = new GameObject("baseTrout");
        baseTrout.transform.parent = transform;

        farmOwnerCouple = new FarmOwnerCouple();
        farmRequestTime = string.Empty;
        baseScene = scene;

        deltatimeGC = 0;

        // error用
        errorObjectId = -1;
        errorFieldId = -1;
        errorFieldNo = -1;

        // トラウトレベル用
        isTroutViewFlag = false;

        // 配偶者レベルアップ表示用
        coupleLevelUpFlag = false;

        // ランクfix用
        itemFixRankVal = CropRankEnum.Seed;

        // 期間限定農園
        prevField = new List<UserField>();
        saleState = new SaleState();
        saleItemList = new List<int>();

        // 収穫系
        cropHarvstInfoList = new List<CropHarvstInfo>();
        cropBirdInfoList = new List<CropBirdInfo>();

        //天気予報
        weatherInfoList = new List<WeatherForecastInfo>();

        farmOwnerList = new List<FarmOwnerUser>();
        questInfo = new QuestInfo();

        prevField = new List<UserField>();
        prevPutCrop = new List<UserPutCrop>();
        prevPutObject = new List<UserPutObject>();
        prevHouse = new List<FarmOwnerUser>();

        typhoonInfo = new TyphoonInfo();
        machicomList = new List<MachicomInfo>();

        telopList = new List<TelopInfo>();
        telopIndex = 0;

        actionTapPosition = new Vector3();

        shopNewProduct = "1970-01-01 00:00:00";

        maintText = string.Empty;

        farmSortList = new List<farmSort>();
        farmSortLink = new LinkedList<farmSort>();

        tutorialFlag = false;

        farmFieldLevelPrice = 0;

        initCameraSizeFlag = false;

        // アクション用
        tempAp = 0;
        tempUserFields = new List<UserField>();
        tempUserHaveCrops = new List<UserHaveCrop>();
        tempUserPutCrops = new List<UserPutCrop>();
        tempUserHaveObjects = new List<UserHaveObject>();
        tempUserPutObjects = new List<UserPutObject>();
        tempUserItems = new List<UserItem>();

        // 農園内オブジェクト生成
        this.userData = new UserStatus();

        // Grid of 28 by 30 = 840 cells for both farm types; every per-cell array below uses this
        // product as its length.
        width_max_count = 28;           // 縦最大値
        height_max_count = 30;          // 横最大値
        if (gameData.m_selectFarmType == FarmType.Couple)
        {
            width_max_count = 28;       // 縦最大値
            height_max_count = 30;      // 横最大値
        }

        // All per-cell arrays share the same length, so a fieldNo computed from master data must
        // be below 840 to be valid in any of them.
        farmColliders = new GameObject[width_max_count * height_max_count];       // 縦*横
        farmObjImages = new GameObject[width_max_count * height_max_count];
        farmFieldImages = new GameObject[width_max_count * height_max_count];
        farmObjEffImages = new GameObject[width_max_count * height_max_count];
        farmObjGridImages = new GameObject[width_max_count * height_max_count];
        farmObjErrorGridImages = new GameObject[width_max_count * height_max_count];
        farmTroutGridImages = new GameObject[width_max_count * height_max_count];
        farmActionEffects = new GameObject[width_max_count * height_max_count];
        farmActionEffectIcons = new GameObject[width_max_count * height_max_count];

        tempColliders = new GameObject[width_max_count * height_max_count];       // 縦*横
        tempFieldImages = new GameObject[width_max_count * height_max_count];
        tempObjImages = new GameObject[width_max_count * height_max_count];

        isAction = new bool[width_max_count * height_max_count];
        isActFinish = new bool[width_max_count * height_max_count];

        isWarmDelete = new bool[width_max_count * height_max_count];
        
        // サイズを適合

        scrWidth = (int)gameData.m_screenRect.width;
        scrHeight = (int)gameData.m_screenRect.height;

        // Fraction of the screen width used with fieldWidth to compute fieldAdjustRatio; it is the
        // same for both farm types.
        widthRatio = 50.0f / 986.0f;
        if (gameData.m_selectFarmType == FarmType.Couple)
        {
            widthRatio = 50.0f / 986.0f;
        }

        CommonFunc.Instance().destroyLoadingView();
        MainCamera.GetMainCamera().GetComponent<MainCamera>().setUpdate();
        
        // カメラ設定  平面上でのサイズ　+　ズーム時の数値を出すための計算
        GameObject mainCamera = GameObject.Find("Main Camera");
        float camSize = mainCamera.GetComponent<MainCamera>().cameraSize;
        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            zoomMin = camSize * 0.1915f;
            zoomMax = camSize * 1;
            mainCamera.camera.orthographicSize = camSize * 1.0f;
            // Returning to one's own single farm restores the orthographic size saved in
            // AppManager, unless that value is still -1.
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                if (gameData.m_selectFarmType == FarmType.Own)
                {
                    if (AppManager.GetAppManager().myFarmCameraSize != -1)
                    {
                        mainCamera.camera.orthographicSize = AppManager.GetAppManager().myFarmCameraSize;
                    }
                }
            }
        }
        else
        {
            zoomMin = camSize * 0.1915f;
            zoomMax = camSize * 1;
            mainCamera.camera.orthographicSize = camSize * 1.0f;
        }

        // Twenty pixels per pinch event; at mag 113.6 that is about 0.176 world units.
        zoomSpd = 20;
        if (gameData.m_selectFarmType == FarmType.Couple)
        {
            zoomSpd = 20;
        }

        // 座標調整用
        offsetX = -0.428f;
        offsetY = 18.95f;       // 実機
        if (gameData.m_selectFarmType == FarmType.Couple)
        {
            offsetX = -0.428f;
            offsetY = 18.96f;       // 実機
        }

        // Example: scrWidth 640 gives 640 * 50 / 986 / 296, about 0.1097, for fieldAdjustRatio.
        fieldWidth = 296;
        fieldHeight = 148;
        fieldAdjustRatio = scrWidth * widthRatio / fieldWidth;

        // setInit must follow the creation of GUIBtn above, because it parents nullObj and
        // nullText under it.
        setInit();

        // サーバAPI呼び出し用
        farmServer = FarmServer.Instantiate(this);
        farmCropAction = new FarmCropAction();
        farmObjectAction = new FarmObjectAction();
        farmActionView = FarmActionView.Instantiate(this);

        upGUI = FarmUpGUI.Instantiate(this);
        rightGUI = FarmRightGUI.Instantiate(this);
        leftGUI = FarmLeftGUI.Instantiate(this);
        downGUI = FarmDownGUI.Instantiate(this);


        // 農園見る系呼び出し用
        checkPopup = CheckFarmPopup.Instantiate(this);
        checkShow = CheckFarmShow.Instantiate(this);
        troutLevelGauge = TroutLevelGauge.Instantiate(this);
        farmNoneAnimation = FarmNoneAnimation.Instantiate(this);

        // animationFlag 0 selects static images instead of animated sprites, so effect and house
        // names are prepared now; SetFarmObjects tests the same flag.
        if (gameData.m_animationSetting.animationFlag == 0)
        {
            farmNoneAnimation.setEffectName();
            farmNoneAnimation.setInitHouseName();
        }

        
        // インスタンス生成
        SetGUI();
        SetBackLand();
        SetBackSky();

        // 農園生成
        // カメラ位置調整
        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            AppFarmHouse appHouse = new AppFarmHouse();
            for (int j = 0; j < gameData.m_appFarmHouse.Count; j++)
            {
                if (gameData.m_appFarmHouse[j].type != HouseTypeEnum.Myself)
                {
                    continue;
                }
                appHouse = gameData.m_appFarmHouse[j];
                break;
            }
            int fieldNo = appHouse.x + appHouse.y * width_max_count;

            Vector3 pos = FarmObjectImage.ConvertFieldNoToPosition(fieldNo, offsetX, offsetY, this, appHouse, 0, 0);
            GameObject camera = MainCamera.GetMainCamera().gameObject;
            float bgBottom = backLand.GetComponent<BackLand>().bgSize.transform.position.y;
            camera.transform.position = new Vector3(pos.x, bgBottom, camera.transform.position.z);

            // Returning to one's own single farm puts back the saved camera position, provided a
            // size was saved earlier.
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                if (gameData.m_selectFarmType == FarmType.Own)
                {
                    if (AppManager.GetAppManager().myFarmCameraSize != -1)
                    {
                        camera.transform.position = AppManager.GetAppManager().myFarmCameraPos;
                    }
                }
            }

            // The clamp by setBGCamera is skipped only when a saved view was restored on one's own
            // Own farm.
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                if (gameData.m_selectFarmType == FarmType.Own)
                {
                    if (AppManager.GetAppManager().myFarmCameraSize == -1)
                    {
                        setBGCamera();
                    }
                }
                else
                {
                    setBGCamera();
                }
            }
            else
            {
                setBGCamera();
            }
            
            // カメラのポジションとサイズを保存
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                if (gameData.m_selectFarmType == FarmType.Own)
                {
                    if (AppManager.GetAppManager().myFarmCameraSize == -1)
                    {
                        AppManager.GetAppManager().myFarmCameraSize = camera.camera.orthographicSize;
                        AppManager.GetAppManager().myFarmCameraPos = camera.transform.position;
                    }
                }
            }
        }
        else
        {
            // Couple farm: the camera is centred between the Wife and Husband houses. If no
            // Husband house exists, the husband reference stays the wife's house and the midpoint
            // is the wife's house itself.
            AppFarmHouse appHouseWife = new AppFarmHouse();
            for (int j = 0; j < gameData.m_appFarmHouse.Count; j++)
            {
                if (gameData.m_appFarmHouse[j].type != HouseTypeEnum.Wife)
                {
                    continue;
                }
                appHouseWife = gameData.m_appFarmHouse[j];
                break;
            }
            int fieldNo = appHouseWife.x + appHouseWife.y * width_max_count;
            Vector3 posWife = FarmObjectImage.ConvertFieldNoToPosition(fieldNo, offsetX, offsetY, this, appHouseWife, 0, 0);

            AppFarmHouse appHouseHusband = appHouseWife;
            for (int j = 0; j < gameData.m_appFarmHouse.Count; j++)
            {
                if (gameData.m_appFarmHouse[j].type != HouseTypeEnum.Husband)
                {
                    continue;
                }
                appHouseHusband = gameData.m_appFarmHouse[j];
                break;
            }
            fieldNo = appHouseHusband.x + appHouseHusband.y * width_max_count;
            Vector3 posHusband = FarmObjectImage.ConvertFieldNoToPosition(fieldNo, offsetX, offsetY, this, appHouseHusband, 0, 0);

            GameObject camera = MainCamera.GetMainCamera().gameObject;
            camera.transform.position = new Vector3((posWife.x + posHusband.x) / 2, (posWife.y + posHusband.y) / 2, camera.transform.position.z);
            setBGCamera();
        }

        // タッチ判定用
        touchChecker = gameObject.AddComponent<TouchChecker>();
        touchChecker.onTapped = Tapped;
        touchChecker.onSwiped = Swiped;
        touchChecker.onPinchedIn = PinchedIn;
        touchChecker.onPinchedOut = PinchedOut;


        // The short menu is created active, then set inactive until Update shows it.
        shortMenu = ShortMenuMain.Instantiate();
        shortMenu.setActive(true);
        shortMenu.shortMenuActive(false);

        // エラー対象リスト
        errObjList = new List<GameObject>();

        // 幕画像
        CurtainDefault3D = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/3DObj"));
        CurtainDefault3D.name = "CurtainDefault3D";
        CurtainDefault3D.renderer.material.shader = Shader.Find("Custom/DiffuseZ");
        CurtainDefault3D.renderer.material.mainTexture = GameObject.Instantiate(Resources.Load("Image/black_alpha")) as Texture;
        CurtainDefault3D.transform.position = new Vector3(CurtainDefault3D.transform.position.x, CurtainDefault3D.transform.position.y, -2.0f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.transform.parent = transform;
        CurtainDefault3D.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        CurtainDefault3D.SetActive(false);

        // ポップアップ
        popUpList = new List<FarmPopUpData>();
        loginBonusList = new List<LoginBonusInfo>();

        // トラウト
        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            foreach (AppField appField in gameData.m_appMyFarm)
            {
                int fieldNo = appField.x + appField.y * width_max_count;
                farmTroutGridImages[fieldNo] = TroutObject.Instantiate(this);
                farmTroutGridImages[fieldNo].GetComponent<TroutObject>().InitView();
            }
        }
        else
        {
            foreach (AppField appField in gameData.m_appCoupleFarm)
            {
                int fieldNo = appField.x + appField.y * width_max_count;
                farmTroutGridImages[fieldNo] = TroutObject.Instantiate(this);
                farmTroutGridImages[fieldNo].GetComponent<TroutObject>().InitView();
            }
        }
    }

    public void setInit()
    {
        // setInit packs the shared GUI images into one atlas and creates hidden template objects
        // whose materials the rest of the screen can share.
        AppGameData gameData = AppFunc.Instance().getGameData();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiDelegateTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> guiDelegateTxt = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        // Clears the flag that starts true.
        initCreateFlag = false;

        // 画像パーツパス配列生成
        textureImagePaths = new string[]{
            "Image/null",
            "Image/GUI/Button/button_010_0", "Image/GUI/Button/button_010_1",
            "Image/GUI/Button/button_000_0", "Image/GUI/Button/button_000_1",
            "Image/GUI/Button/button_008_0", "Image/GUI/Button/button_008_1",
            "Image/GUI/Parts/parts_001",
            "Image/GUI/Button/button_007_0", "Image/GUI/Button/button_007_1",
            "Image/GUI/Button/button_009_0", "Image/GUI/Button/button_009_1",
            "Image/GUI/Button/button_083_0", "Image/GUI/Button/button_083_1",
            "Image/GUI/Button/button_006_0", "Image/GUI/Button/button_006_1",
            "Image/GUI/Button/button_158_0", "Image/GUI/Button/button_158_1",
            "Image/GUI/Button/button_157_0", "Image/GUI/Button/button_157_1",
            "Image/GUI/Button/button_156_0", "Image/GUI/Button/button_156_1",
            "Image/GUI/Button/button_001_0", "Image/GUI/Button/button_001_1",
            "Image/GUI/Button/button_005_0", "Image/GUI/Button/button_005_1",
            "Image/GUI/Button/button_003_0", "Image/GUI/Button/button_003_1",
            "Image/GUI/Button/button_004_0", "Image/GUI/Button/button_004_1",
            "Image/GUI/Button/button_002_0", "Image/GUI/Button/button_002_1",
            "Image/GUI/Button/button_330_0", "Image/GUI/Button/button_330_1",
            "Image/GUI/Button/button_155_0", "Image/GUI/Button/button_155_1",
            "Image/GUI/Button/button_154_0", "Image/GUI/Button/button_154_1",
            "Image/GUI/Window/window_001",
            "Image/GUI/Parts/parts_149_1", "Image/GUI/Parts/parts_149_0",
            "Image/GUI/Button/button_018_0", "Image/GUI/Button/button_018_1",
            "Image/GUI/Button/button_302_0", "Image/GUI/Button/button_302_1",
            "Image/GUI/Font/num_000_12",
            "Image/GUI/Font/num_000_00", "Image/GUI/Font/num_000_01", "Image/GUI/Font/num_000_02", "Image/GUI/Font/num_000_03", "Image/GUI/Font/num_000_04", "Image/GUI/Font/num_000_05", "Image/GUI/Font/num_000_06", "Image/GUI/Font/num_000_07", "Image/GUI/Font/num_000_08", "Image/GUI/Font/num_000_09",
            "Image/GUI/Font/num_001_00", "Image/GUI/Font/num_001_01", "Image/GUI/Font/num_001_02", "Image/GUI/Font/num_001_03", "Image/GUI/Font/num_001_04", "Image/GUI/Font/num_001_05", "Image/GUI/Font/num_001_06", "Image/GUI/Font/num_001_07", "Image/GUI/Font/num_001_08", "Image/GUI/Font/num_001_09",
            "Image/GUI/Parts/parts_148_0", "Image/GUI/Parts/parts_148_1", "Image/GUI/Parts/parts_147",
            "Image/GUI/Button/button_stat_000_0",
            };

        // Texture2D生成･Packing
        texBase = new Texture2D[textureImagePaths.Length];
        // Resources.Load gives the texture asset at each path; the order of loading matches the
        // path array.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        // PackTextures fills texMain with all images, 1 pixel of padding and at most 4096 pixels
        // per side, returning one UV rectangle per input in input order.
        texMain = new Texture2D(0, 0);
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        // GC負荷軽減
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        System.GC.Collect();

        // Rect取得･オブジェクト生成･material参照のちDestroy
        Rect[] rectUV = new Rect[1];
        int[] index = new int[1];
        rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
        nullObj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, guiDelegateTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        nullObj.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 0.0f, nullObj.transform.position.z));
        nullObj.transform.parent = GUIBtn.transform;

        // From here on baseMaterial is the material the template's renderer actually shares, not
        // the one created above.
        baseMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullObj.SetActive(false);

        // 文字列オブジェクト生成
        nullText = GUI3DTextBase.Instantiate(0, string.Empty, new Vector3(0.0f, 0.0f, 0.0f), TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, guiDelegateTxt, null);
        nullText.transform.parent = GUIBtn.transform;
        baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullText.SetActive(false);
    }

    public void OnDestroy()
    {
        // Releases the atlas and materials built in setInit, then every per-cell object in both
        // the live and temp arrays.
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            Destroy(farmColliders[i]);
            Destroy(farmFieldImages[i]);
            Destroy(farmObjImages[i]);
            Destroy(farmObjEffImages[i]);
            Destroy(farmObjGridImages[i]);
            Destroy(farmObjErrorGridImages[i]);
            Destroy(farmTroutGridImages[i]);
            Destroy(farmActionEffects[i]);
            Destroy(farmActionEffectIcons[i]);

            Destroy(tempColliders[i]);
            Destroy(tempFieldImages[i]);
            Destroy(tempObjImages[i]);
        }

        // GUI has no parent under this object, so it must be destroyed here; the curtain is
        // destroyed too.
        Destroy(GUI);
        Destroy(GUIBtn);
        Destroy(CurtainDefault3D);
    }

    private void SetGUI()
    {
        // SetGUI creates the information bar with its end and cancel button handlers, then every
        // menu, window and popup the screen uses.
        AppGameData gameData = AppFunc.Instance().getGameData();

        // The named handlers assigned first are replaced by the anonymous ones below, which are
        // the ones in effect: down shows texture 1 and disables touch, up re-enables touch, exit
        // shows texture 0.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiDelegateTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        guiDelegateTex.onDown = OnDown;
        guiDelegateTex.onUp = OnUp;
        guiDelegateTex.onExit = OnExit;

        // The bar is activated through its own setActive, then its GameObject is hidden until an
        // action shows it.
        infoBar = InfomationBar.Instantiate(this);
        infoBar.setActive(true);
        infoBar.gameObject.SetActive(false);

        // GUIDelegate
        guiDelegateTex.onDown = delegate(GUI3DTextureBase gui)
        {
            gui.ChangeTexture(1);
            SetTouchEnable(false);
        };

        guiDelegateTex.onUp = delegate(GUI3DTextureBase gui)
        {
            SetTouchEnable(true);
        };

        guiDelegateTex.onExit = delegate(GUI3DTextureBase gui)
        {
            gui.ChangeTexture(0);
        };

        // onUpAsButton is set to OnActionEnd before the delegate set goes to the end button, then
        // to OnActionCancel before it goes to the cancel button.
        guiDelegateTex.onUpAsButton = OnActionEnd;
        infoBar.ChangeEndBtnFunc(guiDelegateTex);

        guiDelegateTex.onUpAsButton = OnActionCancel;
        infoBar.ChangeCancelBtnFunc(guiDelegateTex);

        // アクションメニュー
        actMenuCrop = ActionMenuCrop.Instantiate(this);
        actMenuObj = ActionMenuObj.Instantiate(this);
        actMenuItem = ActionMenuItem.Instantiate(this);
        actMenuItemScare = ActionMenuItemScarecrow.Instantiate(this);
        detailWnd = DetailWindow.Instantiate(this);

        cursor = Cursor.Instantiate(this);

        // 増築用
        addHouseWnd = AddHouseWnd.Instantiate(this);
        addWarehouseWnd = AddWarehouseWnd.Instantiate(this);
        addFieldWnd = AddFieldWnd.Instantiate(this);
        addFieldLevelWnd = AddFieldLevelWnd.Instantiate(this);
        levelUpShow = LevelUpShow.Instantiate(this);
        coupleLevelUpShow = CoupleLevelUpShow.Instantiate(this);
        statusDivide = StatusDivide.Instantiate(this);
        fieldLevelShow = FieldLevelShow.Instantiate(this);
        harvstResult = HarvstResult.Instantiate(this);
        harvstCoupleResult = HarvstCoupleResult.Instantiate(this);
        spouseHarvestResult = SpouseHarvestResult.Instantiate(this);
        birdResult = BirdResult.Instantiate(this);
        weatherForecast = WeatherForecast.Instantiate(this);

        // プロフィール配偶者回り
        divorceApplyConfirm = DivorceApplyConfirm.Instantiate();
        divorceInviteRequest = DivorceInviteRequest.Instantiate();
        divorceEnacted = DivorceEnacted.Instantiate();
        divorceNeglect = DivorceNeglect.Instantiate();

        farmPopUp = FarmPopUp.Instantiate();
        farmLoginBonus = FarmLoginBonus.Instantiate();
        farmLoginBonusSeries = FarmLoginBonusSeries.Instantiate();
        farmLoginBonusTotal = FarmLoginBonusTotal.Instantiate();

        // 各呼び出し画面
        questDetail = QuestDetail.Instantiate(this);
        noticeDetail = NoticeDetail.Instantiate(this);
        typhoonPopup = TyphoonPopup.Instantiate(this);

        helpDetail = HelpDetail.Instantiate();

        farmPopUpMachicom = FarmPopupMachicom.Instantiate();

        marriageLevelUpPop = MarriageLevelUpPop.Instantiate();

        eventStatusEffectPop = EventStatusEffectPop.Instantiate(this);
    }

    // グリッドの破棄
    public void clearObjectGrid()
    {
        // Destroys each grid image and nulls the slot so later null checks treat the cell as
        // empty.
        for (int i = 0; i < farmObjGridImages.Length; i++)
        {
            Destroy(farmObjGridImages[i]);
            farmObjGridImages[i] = null;
        }
    }

    // エラーグリッドの破棄
    public void clearObjectErrorGrid()
    {
        for (int i = 0; i < farmObjErrorGridImages.Length; i++)
        {
            Destroy(farmObjErrorGridImages[i]);
            farmObjErrorGridImages[i] = null;
        }
    }

    // トラウトグリッドの破棄
    public void clearTroutGrid()
    {
        for (int i = 0; i < farmTroutGridImages.Length; i++)
        {
            Destroy(farmTroutGridImages[i]);
            farmTroutGridImages[i] = null;
        }
    }

    // 作物の破棄
    public void clearCropObject()
    {
        // Destroys and nulls every per-cell object except field images, object images and trout
        // gauges, and all temp clones.
        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            Destroy(farmColliders[i]);
            Destroy(farmObjEffImages[i]);
            Destroy(farmObjGridImages[i]);
            Destroy(farmObjErrorGridImages[i]);
            Destroy(farmActionEffects[i]);
            Destroy(farmActionEffectIcons[i]);

            Destroy(tempColliders[i]);
            Destroy(tempFieldImages[i]);
            Destroy(tempObjImages[i]);
            farmColliders[i] = null;
            farmObjEffImages[i] = null;
            farmObjGridImages[i] = null;
            farmObjErrorGridImages[i] = null;
            farmActionEffects[i] = null;
            farmActionEffectIcons[i] = null;

            tempColliders[i] = null;
            tempFieldImages[i] = null;
            tempObjImages[i] = null;
        }
    }
    // アクションエフェクトアイコンの破棄用
    public void clearFarmActionEffectIcons()
    {
        // Destroys and nulls the action effect icons in every cell.
        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            Destroy(farmActionEffectIcons[i]);
            farmActionEffectIcons[i] = null;
        }
    }

    public void setData()
    {
        // Colliders must be built first: SetFarmObjects attaches effect icons to
        // farmColliders[fieldNo], and calcFarmObjectSort reads collider positions for ordering.
        setFarmCollider();
        SetFarmObjects();
    }

    private void SetBackSky()
    {
        // Background sky, created and activated; SetFarm and Wait call its changeWeather.
        backSky = BackSky.Instantiate(this);
        backSky.setActive(true);
    }

    private void SetBackLand()
    {
        // Background land; its bgSize and bgScrollSize objects define where the camera starts and
        // how far it can move.
        backLand = BackLand.Instantiate(this);
        backLand.setActive(true);
    }

    public void Tapped()
    {
        // Tapped sends OnTapped to every collider under the first touch, front to back, until one
        // handler stops it or nothing more is hit.
        Touch touch = Input.GetTouch(0);
        RaycastHit hit = new RaycastHit();

        Camera camera = MainCamera.GetMainCamera();
        AppGameData gameData = AppFunc.Instance().getGameData();
        Ray ray = camera.ScreenPointToRay(touch.position);

        if (camera != null)
        {
            List<GameObject> cacheObjList = new List<GameObject>();

            onceProcessFlag = false;
            GameObject mainCamera = MainCamera.GetMainCamera().gameObject;
            // World-space corners of the view. camX and camY are world units per reference screen
            // pixel on each axis, used to find the band matching the reference aspect.
            Vector2 bottomLeft = mainCamera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(0, 0));      // 左下
            Vector2 topRight = mainCamera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(1, 1));         // 右上
            float clientWidth = Math.Abs(topRight.x - bottomLeft.x);    // 左辺〜右辺
            float clientHeight = Math.Abs(topRight.y - bottomLeft.y);   // 上底〜底辺
            float camX = clientWidth / gameData.m_screenRect.width;     // スマフォ対比
            float camY = clientHeight / gameData.m_screenRect.height;   // スマフォ対比

            Vector3 worldTouchPos = new Vector3();
            worldTouchPos = MainCamera.GetMainCamera().ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y));
            // Wider than the reference: the usable band is screen width * camY wide, centred.
            // Example: reference 640 x 1136, view 10 x 15 units gives camX 0.0156 and camY 0.0132,
            // a band 8.45 units wide, so touches over 4.23 units from centre are ignored.
            if (camX > camY)
            {
                float camDiv = camY;
                float workSideWidth = gameData.m_screenRect.width * camDiv;
                float areaCenterX = (topRight.x + bottomLeft.x) / 2;       //  画面の中心
                if (worldTouchPos.x > areaCenterX + workSideWidth / 2 || worldTouchPos.x < areaCenterX - workSideWidth / 2)
                {
                    onceProcessFlag = true;
                }
            }
            else if (camX < camY)
            {
                float camDiv = camX;
                float workSideWidth = gameData.m_screenRect.height * camDiv;
                float areaCenterY = (topRight.y + bottomLeft.y) / 2;       //  画面の中心
                if (worldTouchPos.y > areaCenterY + workSideWidth / 2 || worldTouchPos.y < areaCenterY - workSideWidth / 2)
                {
                    onceProcessFlag = true;
                }
            }
            
            // Each hit collider gets OnTapped, then its MeshCollider is disabled so the next
            // raycast along the same ray reaches the collider behind it. Every collider hit here
            // needs a MeshCollider component.
            while (!onceProcessFlag)
            {
                if (Physics.Raycast(ray, out hit))
                {
                    actionTapPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
                    hit.collider.SendMessage("OnTapped");

                    // A handler that set onceProcessFlag ends the loop; that collider is left
                    // enabled and not cached.
                    if (onceProcessFlag == false)
                    {
                        hit.collider.gameObject.GetComponent<MeshCollider>().enabled = false;
                        cacheObjList.Add(hit.collider.gameObject);
                    }
                }
                else
                {
                    onceProcessFlag = true;
                }
            }
            
            onceProcessFlag = false;//判定用リセット

            //無効にしたコライダーの復元
            if (cacheObjList.Count > 0)
            {
                foreach (GameObject obj in cacheObjList)
                {
                    obj.GetComponent<MeshCollider>().enabled = true;
                }
            }
            cacheObjList.Clear();
        }

        // A tap with no action running and touch enabled brings the GUI panels back.
        if (inActionClass == FarmObjClass.NONE && touchChecker.enable)
        {
            SetGUIActive(true);
        }

    }

    public void Swiped()
    {
        // Swiped pans the camera while no action or an object action runs, otherwise it forwards
        // OnSwiped to the colliders under the finger.
        CommonFunc.Instance().debugLog("Swiped");
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        if (inActionClass == FarmObjClass.NONE || inActionClass == FarmObjClass.OBJECT)
        {
            GameObject bgObj = backLand.GetComponent<BackLand>().bgScrollSize;
            // Background bounds: a rectangle centred on bgScrollSize's position with its scale as
            // width and height.
            Rect bgRange = new Rect(bgObj.transform.position.x - bgObj.transform.localScale.x / 2, bgObj.transform.position.y - bgObj.transform.localScale.y / 2, bgObj.transform.localScale.x, bgObj.transform.localScale.y);
            float w = bgObj.transform.localScale.x;
            float h = bgObj.transform.localScale.y;

            // カメラ自体が表示するサイズ指定
            float objCameraScale = bgObj.transform.localScale.x / 1136.0f * 640.0f / 2;       // カメラのサイズは世界の1/2

            // mag converts finger movement in pixels to world units. Example: scrHeight 1136 and
            // orthographicSize 5 give mag 113.6, so a 227-pixel drag moves the camera about 2
            // units the opposite way.
            camSize = Camera.main.camera.orthographicSize;
            mag = scrHeight / 2 / camSize;

            Touch touch = Input.GetTouch(0);

            // 各ピクセル算出
            float wx, wy, dz;

            GameObject camera = MainCamera.GetMainCamera().gameObject;

            // Previous touch position comes from the TouchChecker; the difference from the current
            // touch is this frame's drag in pixels.
            Vector2 prevVec = touchChecker.GetComponent<TouchChecker>().prevTouchPos;
            Vector2 velocity = new Vector2(touch.position.x - prevVec.x, touch.position.y - prevVec.y);
            wx = camera.transform.position.x - velocity.x / mag;
            wy = camera.transform.position.y - velocity.y / mag;
            dz = camera.transform.position.z;
            camera.transform.position = new Vector3(wx, wy, dz);

            // 以下当たり判定
            Vector2 bottomLeft = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(0, 0));      // 左下
            Vector2 topRight = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(1, 1));         // 右上
            float clientWidth = Math.Abs(topRight.x - bottomLeft.x);    // 左辺〜右辺
            float clientHeight = Math.Abs(topRight.y - bottomLeft.y);   // 上底〜底辺
            float camX = clientWidth / gameData.m_screenRect.width;     // スマフォ対比
            float camY = clientHeight / gameData.m_screenRect.height;   // スマフォ対比

            // The visible rectangle is trimmed to the reference-aspect band, so clamping keeps
            // that band, not the whole viewport, inside the background.
            if (camX > camY)
            {
                float camDiv = camY;
                clientWidth = gameData.m_screenRect.width * camDiv;
                float diff = (topRight.x - bottomLeft.x) - clientWidth;
                bottomLeft = new Vector2(bottomLeft.x + diff / 2, bottomLeft.y);    // 左下
                topRight = new Vector2(topRight.x - diff / 2, topRight.y);          // 右上
            }

            else if (camX < camY)
            {
                float camDiv = camX;
                clientHeight = gameData.m_screenRect.height * camDiv;
                float diff = (topRight.y - bottomLeft.y) - clientHeight;
                bottomLeft = new Vector2(bottomLeft.x, bottomLeft.y + diff / 2);    // 左下
                topRight = new Vector2(topRight.x, topRight.y - diff / 2);          // 右上
            }

            // If the band crosses the left edge, the camera is moved so the band starts there; the
            // right-edge test runs afterwards and wins when the band is wider than the background.
            // The vertical tests work the same way.
            if (bgRange.x > bottomLeft.x)      // 基底から細い場合、底が見えなくなる
                wx = bgRange.x + clientWidth / 2;
            if (bgRange.x + bgRange.width < topRight.x)     // 基底から太い場合、天が見えなくなる
                wx = bgRange.x + bgRange.width - clientWidth / 2;

            if (bgRange.y > bottomLeft.y)      // 基底から細い場合、底が見えなくなる
                wy = bgRange.y + clientHeight / 2;
            if (bgRange.y + bgRange.height < topRight.y)     // 基底から太い場合、天が見えなくなる
                wy = bgRange.y + bgRange.height - clientHeight / 2;

            camera.transform.position = new Vector3(wx, wy, dz);

            //　カメラのポジションとサイズを保存
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                if (gameData.m_selectFarmType == FarmType.Own)
                {
                    AppManager.GetAppManager().myFarmCameraPos = camera.transform.position;
                    AppManager.GetAppManager().myFarmCameraSize = camera.camera.orthographicSize;
                }
            }
        }
        else
        {
            // During crop, field or soil actions, a swipe sends OnSwiped through stacked colliders
            // with the same band test and collider disabling as Tapped.
            Touch touch = Input.GetTouch(0);
            RaycastHit hit = new RaycastHit();

            Camera camera = MainCamera.GetMainCamera();
            Ray ray = camera.ScreenPointToRay(touch.position);

            if (camera != null)
            {

                List<GameObject> cacheObjList = new List<GameObject>();

                onceProcessFlag = false;
                GameObject mainCamera = MainCamera.GetMainCamera().gameObject;

                Vector2 bottomLeft = mainCamera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(0, 0));      // 左下
                Vector2 topRight = mainCamera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(1, 1));         // 右上
                float clientWidth = Math.Abs(topRight.x - bottomLeft.x);    // 左辺〜右辺
                float clientHeight = Math.Abs(topRight.y - bottomLeft.y);   // 上底〜底辺
                float camX = clientWidth / gameData.m_screenRect.width;     // スマフォ対比
                float camY = clientHeight / gameData.m_screenRect.height;   // スマフォ対比
                Vector3 worldTouchPos = new Vector3();
                worldTouchPos = MainCamera.GetMainCamera().ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y));
                if (camX > camY)
                {
                    float camDiv = camY;
                    float workSideWidth = gameData.m_screenRect.width * camDiv;
                    float areaCenterX = (topRight.x + bottomLeft.x) / 2;       //  画面の中心
                    if (worldTouchPos.x > areaCenterX + workSideWidth / 2 || worldTouchPos.x < areaCenterX - workSideWidth / 2) 
                    {
                        onceProcessFlag = true;
                    }
                }

                else if (camX < camY)
                {
                    float camDiv = camX;
                    float workSideWidth = gameData.m_screenRect.height * camDiv;
                    float areaCenterY = (topRight.y + bottomLeft.y) / 2;       //  画面の中心
                    if (worldTouchPos.y > areaCenterY + workSideWidth / 2 || worldTouchPos.y < areaCenterY - workSideWidth / 2) 
                    {
                        onceProcessFlag = true;

                    }
                }
                while (!onceProcessFlag)
                {
                    if (Physics.Raycast(ray, out hit))
                    {
                        actionTapPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
                        hit.collider.SendMessage("OnSwiped");
                        
                        if (onceProcessFlag == false)
                        {
                            hit.collider.gameObject.GetComponent<MeshCollider>().enabled = false;
                            cacheObjList.Add(hit.collider.gameObject);
                        }
                    }
                    else
                    {
                        onceProcessFlag = true;
                    }
                }

                onceProcessFlag = false;//判定用リセット

                //無効にしたコライダーの復元
                if (cacheObjList.Count > 0)
                {
                    foreach (GameObject obj in cacheObjList)
                    {
                        obj.GetComponent<MeshCollider>().enabled = true;
                    }
                }
                cacheObjList.Clear();
            }
        }
    }

    public void PinchedIn()
    {
        // カメラ拡大
        if (inActionClass == FarmObjClass.NONE || inActionClass == FarmObjClass.OBJECT)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            AppUserData userData = AppFunc.Instance().getUserData();

            GameObject objBackLand = backLand.GetComponent<BackLand>().bgScrollSize;
            Rect bgRange = new Rect(objBackLand.transform.position.x - objBackLand.transform.localScale.x / 2, objBackLand.transform.position.y - objBackLand.transform.localScale.y / 2, objBackLand.transform.localScale.x, objBackLand.transform.localScale.y);
            float w = objBackLand.transform.localScale.x;
            float h = objBackLand.transform.localScale.y;

            camSize = Camera.main.orthographicSize;

            mag = scrHeight / 2 / camSize;

            // カメラ自体が表示するサイズ指定
            float objCameraScale = objBackLand.transform.localScale.x / gameData.m_screen_width;
            float objCameraScaleH = objCameraScale * gameData.m_screen_height / 2;

            float camSize2 = camSize + zoomSpd / mag;
            if (zoomMax <= camSize2) camSize2 = zoomMax;
            if (objCameraScaleH <= camSize2) camSize2 = objCameraScaleH;
            Camera.main.orthographicSize = camSize2;


            // 以下当たり判定
            float wx, wy, dz;
            GameObject camera = MainCamera.GetMainCamera().gameObject;

            // The position is written back unchanged; after the size change the clamp below pulls
            // the view inside the background.
            wx = camera.transform.position.x;
            wy = camera.transform.position.y;
            dz = camera.transform.position.z;

            camera.transform.position = new Vector3(wx, wy, dz);

            
            Vector2 bottomLeft = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(0, 0));      // 左下
            Vector2 topRight = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(1, 1));         // 右上
            float clientWidth2 = Math.Abs(topRight.x - bottomLeft.x);    // 左辺〜右辺
            float clientHeight = Math.Abs(topRight.y - bottomLeft.y);   // 上底〜底辺
            float camX = clientWidth2 / gameData.m_screenRect.width;     // スマフォ対比
            float camY = clientHeight / gameData.m_screenRect.height;   // スマフォ対比

            // The same band trimming and edge clamping as Swiped, applied to the new size.
            if (camX > camY)
            {
                float camDiv = camY;
                clientWidth2 = gameData.m_screenRect.width * camDiv;
                float diff = (topRight.x - bottomLeft.x) - clientWidth2;
                bottomLeft = new Vector2(bottomLeft.x + diff / 2, bottomLeft.y);    // 左下
                topRight = new Vector2(topRight.x - diff / 2, topRight.y);          // 右上
            }

            else if (camX < camY)
            {
                float camDiv = camX;
                clientHeight = gameData.m_screenRect.height * camDiv;
                float diff = (topRight.y - bottomLeft.y) - clientHeight;
                bottomLeft = new Vector2(bottomLeft.x, bottomLeft.y + diff / 2);    // 左下
                topRight = new Vector2(topRight.x, topRight.y - diff / 2);          // 右上
            }

            if (bgRange.x > bottomLeft.x)      // 基底から細い場合、底が見えなくなる
                wx = bgRange.x + clientWidth2 / 2;
            if (bgRange.x + bgRange.width < topRight.x)     // 基底から太い場合、天が見えなくなる
                wx = bgRange.x + bgRange.width - clientWidth2 / 2;

            if (bgRange.y > bottomLeft.y)      // 基底から細い場合、底が見えなくなる
                wy = bgRange.y + clientHeight / 2;
            if (bgRange.y + bgRange.height < topRight.y)     // 基底から太い場合、天が見えなくなる
                wy = bgRange.y + bgRange.height - clientHeight / 2;

            camera.transform.position = new Vector3(wx, wy, dz);

            //　カメラのポジションとサイズを保存
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                if (gameData.m_selectFarmType == FarmType.Own)
                {
                    AppManager.GetAppManager().myFarmCameraPos = camera.transform.position;
                    AppManager.GetAppManager().myFarmCameraSize = camera.camera.orthographicSize;
                }
            }
        }
    }

    public void PinchedOut()
    {
        // カメラ縮小
        if (inActionClass == FarmObjClass.NONE || inActionClass == FarmObjClass.OBJECT)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            AppUserData userData = AppFunc.Instance().getUserData();

            GameObject objBackLand = backLand.GetComponent<BackLand>().bgScrollSize;
            Rect bgRange = new Rect(objBackLand.transform.position.x - objBackLand.transform.localScale.x / 2, objBackLand.transform.position.y - objBackLand.transform.localScale.y / 2, objBackLand.transform.localScale.x, objBackLand.transform.localScale.y);
            float w = objBackLand.transform.localScale.x;
            float h = objBackLand.transform.localScale.y;

            // カメラ自体が表示するサイズ指定
            float objCameraScale = objBackLand.transform.localScale.x / 1136.0f * 640.0f / 2;

            camSize = Camera.main.orthographicSize;
            mag = scrHeight / 2 / camSize;

            float camSize2 = camSize - zoomSpd / mag;

            if (zoomMin > camSize2) camSize2 = zoomMin;
            Camera.main.orthographicSize = camSize2;

            // 以下当たり判定
            float wx, wy, dz;

            GameObject camera = MainCamera.GetMainCamera().gameObject;                         // 変化するのはカメラの持つ座標のみ

            wx = camera.transform.position.x;
            wy = camera.transform.position.y;
            dz = camera.transform.position.z;

            camera.transform.position = new Vector3(wx, wy, dz);

            Vector2 bottomLeft = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(0, 0));      // 左下
            Vector2 topRight = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(1, 1));         // 右上
            float clientWidth2 = Math.Abs(topRight.x - bottomLeft.x);    // 左辺〜右辺
            float clientHeight = Math.Abs(topRight.y - bottomLeft.y);   // 上底〜底辺
            float camX = clientWidth2 / gameData.m_screenRect.width;     // スマフォ対比
            float camY = clientHeight / gameData.m_screenRect.height;   // スマフォ対比

            // Band trimming and edge clamping after the size change, as in PinchedIn.
            if (camX > camY)
            {
                float camDiv = camY;
                clientWidth2 = gameData.m_screenRect.width * camDiv;
                float diff = (topRight.x - bottomLeft.x) - clientWidth2;
                bottomLeft = new Vector2(bottomLeft.x + diff / 2, bottomLeft.y);    // 左下
                topRight = new Vector2(topRight.x - diff / 2, topRight.y);          // 右上
            }

            else if (camX < camY)
            {
                float camDiv = camX;
                clientHeight = gameData.m_screenRect.height * camDiv;
                float diff = (topRight.y - bottomLeft.y) - clientHeight;
                bottomLeft = new Vector2(bottomLeft.x, bottomLeft.y + diff / 2);    // 左下
                topRight = new Vector2(topRight.x, topRight.y - diff / 2);          // 右上
            }

            if (bgRange.x > bottomLeft.x)      // 基底から細い場合、底が見えなくなる
                wx = bgRange.x + clientWidth2 / 2;
            if (bgRange.x + bgRange.width < topRight.x)     // 基底から太い場合、天が見えなくなる
                wx = bgRange.x + bgRange.width - clientWidth2 / 2;

            if (bgRange.y > bottomLeft.y)      // 基底から細い場合、底が見えなくなる
                wy = bgRange.y + clientHeight / 2;
            if (bgRange.y + bgRange.height < topRight.y)     // 基底から太い場合、天が見えなくなる
                wy = bgRange.y + bgRange.height - clientHeight / 2;

            camera.transform.position = new Vector3(wx, wy, dz);

            //　カメラのポジションとサイズを保存
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                if (gameData.m_selectFarmType == FarmType.Own)
                {
                    AppManager.GetAppManager().myFarmCameraPos = camera.transform.position;
                    AppManager.GetAppManager().myFarmCameraSize = camera.camera.orthographicSize;
                }
            }
        }
    }

    public void setBGCamera()
    {
        // setBGCamera applies PinchedIn's caps without a zoom step and then clamps the position;
        // Start calls it after placing the camera.
        AppGameData gameData = AppFunc.Instance().getGameData();

        GameObject objBackLand = backLand.GetComponent<BackLand>().bgScrollSize;
        Rect bgRange = new Rect(objBackLand.transform.position.x - objBackLand.transform.localScale.x / 2, objBackLand.transform.position.y - objBackLand.transform.localScale.y / 2, objBackLand.transform.localScale.x, objBackLand.transform.localScale.y);
        float w = objBackLand.transform.localScale.x;
        float h = objBackLand.transform.localScale.y;

        float objCameraScale = objBackLand.transform.localScale.x / gameData.m_screen_width;
        float objCameraScaleH = objCameraScale * gameData.m_screen_height / 2;

        // カメラ自体が表示するサイズ指定
        camSize = Camera.main.orthographicSize;

        float camSize2 = camSize;
        // zoomMax caps the size first, then objCameraScaleH caps it again, so the smaller of the
        // two wins.
        if (zoomMax <= camSize2) camSize2 = zoomMax;
        if (objCameraScaleH <= camSize2) camSize2 = objCameraScaleH;
        Camera.main.orthographicSize = camSize2;

        // 以下当たり判定
        GameObject camera = MainCamera.GetMainCamera().gameObject;                         // 変化するのはカメラの持つ座標のみ

        float wx = camera.transform.position.x;
        float wy = camera.transform.position.y;
        float dz = camera.transform.position.z;

        camera.transform.position = new Vector3(wx, wy, dz);

        Vector2 bottomLeft = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(0, 0));      // 左下
        Vector2 topRight = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(1, 1));         // 右上
        float clientWidth2 = Math.Abs(topRight.x - bottomLeft.x);    // 左辺〜右辺
        float clientHeight = Math.Abs(topRight.y - bottomLeft.y);   // 上底〜底辺
        float camX = clientWidth2 / gameData.m_screenRect.width;     // スマフォ対比
        float camY = clientHeight / gameData.m_screenRect.height;   // スマフォ対比

        // Band trimming and clamping as in the touch handlers, so the starting view fits the
        // background.
        if (camX > camY)
        {
            float camDiv = camY;
            clientWidth2 = gameData.m_screenRect.width * camDiv;
            float diff = (topRight.x - bottomLeft.x) - clientWidth2;
            bottomLeft = new Vector2(bottomLeft.x + diff / 2, bottomLeft.y);    // 左下
            topRight = new Vector2(topRight.x - diff / 2, topRight.y);          // 右上
        }

        else if (camX < camY)
        {
            float camDiv = camX;
            clientHeight = gameData.m_screenRect.height * camDiv;
            float diff = (topRight.y - bottomLeft.y) - clientHeight;
            bottomLeft = new Vector2(bottomLeft.x, bottomLeft.y + diff / 2);    // 左下
            topRight = new Vector2(topRight.x, topRight.y - diff / 2);          // 右上
        }

        if (bgRange.x > bottomLeft.x)      // 基底から細い場合、底が見えなくなる
            wx = bgRange.x + clientWidth2 / 2;
        if (bgRange.x + bgRange.width < topRight.x)     // 基底から太い場合、天が見えなくなる
            wx = bgRange.x + bgRange.width - clientWidth2 / 2;

        if (bgRange.y > bottomLeft.y)      // 基底から細い場合、底が見えなくなる
            wy = bgRange.y + clientHeight / 2;
        if (bgRange.y + bgRange.height < topRight.y)     // 基底から太い場合、天が見えなくなる
            wy = bgRange.y + bgRange.height - clientHeight / 2;

        camera.transform.position = new Vector3(wx, wy, dz);
    }

    public void SetTouchEnable(bool enable)
    {
        // Layer 2 is Unity's Ignore Raycast layer, so disabled cells are skipped by
        // Physics.Raycast in Tapped and Swiped; layer 0 restores them. Only farmColliders are
        // switched.
        touchChecker.enable = enable;
        foreach (GameObject obj in farmColliders)
        {
            if (obj != null)
            {
                obj.layer = enable ? 0 : 2;
            }
        }
    }

    private void setFarmCollider()
    {
        // setFarmCollider fills farmColliders in layers: plain collider per owned cell, then
        // field, crop, object and house colliders replacing it where they apply.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // One entry per cell, 1 where a master field of this farm type matches one of the user's
        // fields.
        int[] activeFieldIds = GetActiveField();        // 契約済みフィールド取得
        for (int i = 0; i < activeFieldIds.Length; i++)
        {
            // Cells without a user field are left null, so later code must null-check them.
            if (activeFieldIds[i] == 1)                  // フィールドコライダー
            {
                farmColliders[i] = FarmCollider.Instantiate(i, false, this, farmColliders);
                farmColliders[i].transform.parent = parentColliders.transform;
            }
            else
            {
                farmColliders[i] = null;
            }
        }

        // Non-flat fields replace the plain collider with one built with the flag true.
        foreach (UserField field in userData.m_field)
        {
            if (field.state == FieldEnum.Flat)
            {
                continue;
            }
            AppField appField;
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(field.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(field.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;
            Destroy(farmColliders[fieldNo]);
            farmColliders[fieldNo] = FarmCollider.Instantiate(fieldNo, true, this, farmColliders);     // フィールドコライダー
            farmColliders[fieldNo].transform.parent = parentColliders.transform;
        }

        // A crop replaces the field collider at its cell and gets its status copied at creation.
        foreach (UserPutCrop crop in userData.m_putCrop)            // 作物コライダー
        {
            AppField appField;
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(crop.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(crop.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;
            Destroy(farmColliders[fieldNo]);
            farmColliders[fieldNo] = FarmCollider.Instantiate(crop, this, farmColliders);
            farmColliders[fieldNo].GetComponent<Crop>().SetStatus(crop);                                // ステータスを生成時に持たせる
            farmColliders[fieldNo].transform.parent = parentColliders.transform;
        }

        // Placed objects are handed to setObjectCollider with the cell of their anchor field.
        foreach (UserPutObject sett in userData.m_putObject)            // 設置物コライダー
        {
            AppField appField;
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(sett.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(sett.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;
            FarmObjectImage.setObjectCollider(fieldNo, sett, this, true);
        }

        // Single farm: every owner uses the first Myself house. Couple farm: a Man takes the first
        // Husband house and a Woman the first Wife house, skipping entries with id 0. With no
        // match a fresh AppFarmHouse is used.
        foreach (FarmOwnerUser user in farmOwnerList)                    // 農園おーなー
        {
            AppFarmHouse appHouse = new AppFarmHouse();
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                for (int i = 0; i < gameData.m_appFarmHouse.Count; i++)
                {
                    if (gameData.m_appFarmHouse[i].type != HouseTypeEnum.Myself)
                    {
                        continue;
                    }
                    appHouse = gameData.m_appFarmHouse[i];
                    break;
                }
            }
            else
            {
                for (int i = 0; i < gameData.m_appFarmHouse.Count; i++)
                {
                    if (gameData.m_appFarmHouse[i].id == 0)
                    {
                        continue;
                    }
                    if (user.sex == SexEnum.Man && gameData.m_appFarmHouse[i].type != HouseTypeEnum.Husband)
                    {
                        continue;
                    }
                    if (user.sex == SexEnum.Woman && gameData.m_appFarmHouse[i].type != HouseTypeEnum.Wife)
                    {
                        continue;
                    }
                    appHouse = gameData.m_appFarmHouse[i];
                    break;
                }
            }

            int fieldNo = appHouse.x + appHouse.y * width_max_count;
            // The same UserHouse from the user data is passed for each owner.
            UserHouse house = userData.m_house;

            FarmObjectImage.setHouseCollider(fieldNo, house, appHouse, this);
        }
    }

    private void SetFarmObjects()
    {
        // SetFarmObjects rebuilds only visuals that differ from the previous snapshot (except in
        // static mode), sets each crop's status icon, updates trout gauges, reorders depth and
        // stores a new snapshot.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // Cached animations, textures and materials no longer referenced are released before new
        // images are made.
        deleteFarmAnimation();
        deleteFarmMateTexture();

        // 画像削除
        foreach (UserField prev in prevField)
        {
            if (prev.state == FieldEnum.Flat)
            {
                continue;
            }
            bool flag = false;
            foreach (UserField field in userData.m_field)
            {
                if (prev.fieldId != field.fieldId)
                {
                    continue;
                }
                if (prev.state != field.state)
                {
                    continue;
                }
                flag = true;
                break;
            }
            if (!flag)
            {
                AppField appField;
                if (gameData.m_selectFarmType != FarmType.Couple)
                {
                    appField = gameData.getMyFarmData(prev.fieldId);
                }
                else
                {
                    appField = gameData.getCoupleFarmData(prev.fieldId);
                }
                int fieldNo = appField.x + appField.y * width_max_count;
                Destroy(farmFieldImages[fieldNo]);
            }
        }

        // フィールド生成
        foreach (UserField field in userData.m_field)
        {
            if (field.state == FieldEnum.Flat)
            {
                continue;
            }
            bool flag = false;
            foreach (UserField prev in prevField)
            {
                if (field.fieldId != prev.fieldId)
                {
                    continue;
                }
                if (field.state != prev.state)
                {
                    continue;
                }
                flag = true;
                break;
            }
            AppField appField;
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(field.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(field.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;
            if (!flag)
            {
                Destroy(farmFieldImages[fieldNo]);
                GameObject cropObject;
                if (field.state == FieldEnum.Arable)
                {
                    cropObject = FarmObjectImage.Instantiate(fieldNo, field, offsetX, offsetY, this, farmFieldImages, FarmType.Own);
                }
                else
                {
                    cropObject = FarmObjectImage.Instantiate(fieldNo, field, offsetX, offsetY, this, farmFieldImages, FarmType.Couple);
                }
                cropObject.transform.parent = parentField.transform;

                if (gameData.m_animationSetting.animationFlag == 1)
                {
                    SsSprite fieldAnime = cropObject.GetComponent<SsSprite>();
                    fieldAnime.PlayCount = 1;
                    fieldAnime.Speed = 0.0f;
                }
            }
        }

        // 作物オブジェクト削除
        foreach (UserPutCrop prev in prevPutCrop)
        {
            bool flag = false;
            foreach (UserPutCrop crop in userData.m_putCrop)
            {
                if (prev.fieldId != crop.fieldId)
                {
                    continue;
                }
                flag = true;
                break;
            }
            if (!flag)
            {
                AppField appField;
                if (gameData.m_selectFarmType != FarmType.Couple)
                {
                    appField = gameData.getMyFarmData(prev.fieldId);
                }
                else
                {
                    appField = gameData.getCoupleFarmData(prev.fieldId);
                }
                int fieldNo = appField.x + appField.y * width_max_count;
                Destroy(farmObjImages[fieldNo]);
                Destroy(farmObjEffImages[fieldNo]);
                farmObjEffImages[fieldNo] = null;
            }
        }

        // 作物オブジェクト生成
        foreach (UserPutCrop crop in userData.m_putCrop)
        {
            bool flag = false;
            foreach (UserPutCrop prev in prevPutCrop)
            {
                if (crop.fieldId != prev.fieldId)
                {
                    continue;
                }
                if (crop.cropId != prev.cropId)
                {
                    continue;
                }
                flag = true;
                break;
            }
            AppField appField;
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(crop.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(crop.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;
            AppCrop appCrop = gameData.getCropData(crop.cropId);
            if (!flag)
            {
                Destroy(farmObjImages[fieldNo]);
                farmObjImages[fieldNo] = FarmObjectImage.Instantiate(fieldNo, crop, offsetX, offsetY, this, farmObjImages);
                farmObjImages[fieldNo].transform.parent = parentObject.transform;
                farmObjImages[fieldNo].transform.Translate(0, 0, -0.001f);
            }
            else if (gameData.m_animationSetting.animationFlag == 0)
            {
                Destroy(farmObjImages[fieldNo]);
                farmObjImages[fieldNo] = FarmObjectImage.Instantiate(fieldNo, crop, offsetX, offsetY, this, farmObjImages);
                farmObjImages[fieldNo].transform.parent = parentObject.transform;
                farmObjImages[fieldNo].transform.Translate(0, 0, -0.001f);
            }
            // The field under a crop switches to the special variant when the crop's category is
            // Special, otherwise to the normal variant. farmFieldImages must hold an object at
            // that cell.
            if (gameData.m_animationSetting.animationFlag == 1)
            {
                if (appCrop.category == CropCategoryEnum.Special)
                {
                    farmFieldImages[fieldNo].GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Image/effect/ani/assets/field_2_anime_1_ssa");
                }
                else
                {
                    farmFieldImages[fieldNo].GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Image/effect/ani/assets/field_anime_1_ssa");
                }
            }
            else
            {
                if (appCrop.category == CropCategoryEnum.Special)
                {
                    int effIdx = farmNoneAnimation.getEffectIdx("field_2_0");
                    Rect[] rects = new Rect[1];
                    int[] idx = { effIdx };
                    rects = CommonFunc.Instance().getGUI3DRectArray(farmNoneAnimation.rectUVsEffects, idx);
                    farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
                    farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
                }
                else
                {
                    int effIdx = farmNoneAnimation.getEffectIdx("field_0");
                    Rect[] rects = new Rect[1];
                    int[] idx = { effIdx };
                    rects = CommonFunc.Instance().getGUI3DRectArray(farmNoneAnimation.rectUVsEffects, idx);
                    farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
                    farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
                }
            }

            // エフェクトオブジェクト削除生成
            // 鳥エフェクト
            if (crop.birdStatus == BirdStateEnum.Existing)
            {
                // Both branches give the same rule: the bird icon is shown only when the selected
                // user is the player.
                bool createFlag = true;
                if (gameData.m_selectFarmType != FarmType.Couple)
                {
                    if (gameData.m_selectUserId != userData.m_user.id)
                    {
                        createFlag = false;
                    }
                }
                else
                {
                    if (gameData.m_selectUserId != userData.m_user.id)
                    {
                        createFlag = false;
                    }
                }
                if (createFlag)
                {
                    if (gameData.m_animationSetting.animationFlag == 1)
                    {
                        // Animated mode: an empty slot gets the icon, and an existing effect whose
                        // animation name lacks bird_icon is replaced; an existing bird animation
                        // is kept.
                        if (farmObjEffImages[fieldNo] == null)
                        {
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "bird_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                        else if (!farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("bird_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "bird_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                    }
                    else
                    {
                        // Static mode: the icon is rebuilt when the slot is empty or holds an
                        // image of another kind.
                        if (farmObjEffImages[fieldNo] == null || !farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("bird_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("bird_icon", farmColliders[fieldNo].gameObject, this, farmNoneAnimation.imagePathEffects, farmNoneAnimation.rectUVsEffects, farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                }
            }
            // 虫エフェクト
            else if (crop.warmFlag)
            {
                bool createFlag = true;
                // 友達・配偶者以外の農園では表示しない
                if (gameData.m_selectFarmType == FarmType.Friend && !isFriend && !isSpouse)
                {
                    createFlag = false;
                }
                // 配偶者の農園の表示では親の作物には表示しない
                if (gameData.m_selectFarmType == FarmType.Couple && gameData.m_selectUserId != userData.m_user.id)
                {
                    createFlag = false;
                }
                if (createFlag)
                {
                    if (gameData.m_animationSetting.animationFlag == 1)
                    {
                        if (farmObjEffImages[fieldNo] == null)
                        {
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "insect_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                        else if (!farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("bird_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "insect_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                    }
                    else
                    {
                        if (farmObjEffImages[fieldNo] == null || !farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("insect_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("insect_icon", farmColliders[fieldNo].gameObject, this, farmNoneAnimation.imagePathEffects, farmNoneAnimation.rectUVsEffects, farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                }
            }
            // 収穫
            else if (crop.growth / crop.maxGrowth >= 1.0f)
            {
                // Harvest icons appear only when the selected user is the player and the farm is
                // not a Friend farm.
                bool createFlag = true;
                if (gameData.m_selectUserId != userData.m_user.id)
                {
                    createFlag = false;
                }
                if (gameData.m_selectFarmType == FarmType.Friend)
                {
                    createFlag = false;
                }
                if (gameData.m_selectFarmType == FarmType.Couple)
                {
                    if (gameData.m_selectUserId != userData.m_user.id)
                    {
                        createFlag = false;
                    }
                }
                if (createFlag)
                {
                    if (gameData.m_animationSetting.animationFlag == 1)
                    {
                        if (farmObjEffImages[fieldNo] == null)
                        {
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "harvest_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                        else if (!farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("bird_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "harvest_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                    }
                    else
                    {
                        if (farmObjEffImages[fieldNo] == null || !farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("harvest_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("harvest_icon", farmColliders[fieldNo].gameObject, this, farmNoneAnimation.imagePathEffects, farmNoneAnimation.rectUVsEffects, farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                }
            }
            // ガード
            else if (crop.careTime > 0)
            {
                bool createFlag = true;
                if (gameData.m_selectUserId != userData.m_user.id)
                {
                    createFlag = false;
                }
                if (gameData.m_selectFarmType == FarmType.Friend)
                {
                    createFlag = false;
                }
                if (gameData.m_selectFarmType == FarmType.Couple)
                {
                    if (gameData.m_selectUserId != userData.m_user.id)
                    {
                        createFlag = false;
                    }
                }
                if (createFlag)
                {
                    if (gameData.m_animationSetting.animationFlag == 1)
                    {
                        if (farmObjEffImages[fieldNo] == null)
                        {
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "guard_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                        else if (!farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("bird_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "guard_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                    }
                    else
                    {
                        if (farmObjEffImages[fieldNo] == null || !farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("guard_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("guard_icon", farmColliders[fieldNo].gameObject, this, farmNoneAnimation.imagePathEffects, farmNoneAnimation.rectUVsEffects, farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                }
            }
            // ランク修正
            else if (crop.fixRank != CropRankEnum.Seed)
            {
                bool createFlag = true;
                if (gameData.m_selectUserId != userData.m_user.id)
                {
                    createFlag = false;
                }
                if (gameData.m_selectFarmType == FarmType.Friend)
                {
                    createFlag = false;
                }
                if (gameData.m_selectFarmType == FarmType.Couple)
                {
                    if (gameData.m_selectUserId != userData.m_user.id)
                    {
                        createFlag = false;
                    }
                }
                if (createFlag)
                {
                    if (gameData.m_animationSetting.animationFlag == 1)
                    {
                        if (farmObjEffImages[fieldNo] == null)
                        {
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "manure1_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                        else if (!farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("bird_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "manure1_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                    }
                    else
                    {
                        if (farmObjEffImages[fieldNo] == null || !farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("manure1_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("manure1_icon", farmColliders[fieldNo].gameObject, this, farmNoneAnimation.imagePathEffects, farmNoneAnimation.rectUVsEffects, farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                }
            }
            // 水
            else if (crop.water <= 0)
            {
                bool createFlag = true;
                if (gameData.m_selectFarmType == FarmType.Friend && !isFriend && !isSpouse)
                {
                    createFlag = false;
                }
                // 配偶者の農園の表示では親の作物には表示しない
                if (gameData.m_selectFarmType == FarmType.Couple && gameData.m_selectUserId != userData.m_user.id)
                {
                    createFlag = false;
                }
                if (createFlag)
                {
                    if (gameData.m_animationSetting.animationFlag == 1)
                    {
                        if (farmObjEffImages[fieldNo] == null)
                        {
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "dry_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                        else if (!farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("bird_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = EffFarm.Instantiate("FarmEffect", "dry_icon_anime_1_ssa", "EffFarm", farmColliders[fieldNo].gameObject, this);
                        }
                    }
                    else
                    {
                        if (farmObjEffImages[fieldNo] == null || !farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("dry_icon"))
                        {
                            Destroy(farmObjEffImages[fieldNo]);
                            farmObjEffImages[fieldNo] = FarmNoneAnimation.Instantiate("dry_icon", farmColliders[fieldNo].gameObject, this, farmNoneAnimation.imagePathEffects, farmNoneAnimation.rectUVsEffects, farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                }
            }
        }

        // Static mode: object names are set after all crops are handled.
        if (gameData.m_animationSetting.animationFlag == 0)
        {
            farmNoneAnimation.setInitObjName();
        }

        // 設置物削除
        foreach (UserPutObject prev in prevPutObject)
        {
            bool flag = false;
            foreach (UserPutObject sett in userData.m_putObject)
            {
                if (prev.fieldId != sett.fieldId)
                {
                    continue;
                }
                flag = true;
                break;
            }
            if (!flag)
            {
                AppField appField;
                if (gameData.m_selectFarmType != FarmType.Couple)
                {
                    appField = gameData.getMyFarmData(prev.fieldId);
                }
                else
                {
                    appField = gameData.getCoupleFarmData(prev.fieldId);
                }
                int fieldNo = appField.x + appField.y * width_max_count;
                Destroy(farmObjImages[fieldNo]);
            }
        }
        // 設置物生成
        foreach (UserPutObject sett in userData.m_putObject)
        {
            bool flag = false;
            bool flag2 = false;
            foreach (UserPutObject prev in prevPutObject)
            {
                if (sett.fieldId != prev.fieldId)
                {
                    continue;
                }
                if (sett.objectId != prev.objectId)
                {
                    continue;
                }
                flag = true;
                break;
            }
            flag2 = false;
            foreach (UserPutObject prev in prevPutObject)
            {
                if (sett.fieldId != prev.fieldId)
                {
                    continue;
                }
                if (sett.ReversalFlag == prev.ReversalFlag)
                {
                    continue;
                }
                flag2 = true;
                break;
            }
            AppField appField;
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(sett.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(sett.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;
            if (!flag || flag2)
            {
                Destroy(farmObjImages[fieldNo]);
                farmObjImages[fieldNo] = FarmObjectImage.Instantiate(fieldNo, sett, offsetX, offsetY, this, farmObjImages, true);
                farmObjImages[fieldNo].transform.parent = parentObject.transform;
            }
            else
            {
                CommonFunc.Instance().debugLog(gameData.m_animationSetting.animationFlag);
                if (gameData.m_animationSetting.animationFlag == 0)
                {
                    Destroy(farmObjImages[fieldNo]);
                    farmObjImages[fieldNo] = FarmObjectImage.Instantiate(fieldNo, sett, offsetX, offsetY, this, farmObjImages, true);
                    farmObjImages[fieldNo].transform.parent = parentObject.transform;
                }
            }
        }
        // 農園おーなー削除
        foreach (FarmOwnerUser prev in prevHouse)
        {
            bool flag = false;
            foreach (FarmOwnerUser user in farmOwnerList)
            {
                if (prev.userId != user.userId)
                {
                    continue;
                }
                flag = true;
                break;
            }
            if (!flag)
            {
                AppFarmHouse appHouse = new AppFarmHouse();
                if (gameData.m_selectFarmType != FarmType.Couple)
                {
                    for (int i = 0; i < gameData.m_appFarmHouse.Count; i++)
                    {
                        if (gameData.m_appFarmHouse[i].type != HouseTypeEnum.Myself)
                        {
                            continue;
                        }
                        appHouse = gameData.m_appFarmHouse[i];
                        break;
                    }
                }
                else
                {
                    for (int i = 0; i < gameData.m_appFarmHouse.Count; i++)
                    {
                        if (gameData.m_appFarmHouse[i].id == 0)
                        {
                            continue;
                        }
                        if (prev.sex == SexEnum.Man && gameData.m_appFarmHouse[i].type != HouseTypeEnum.Husband)
                        {
                            continue;
                        }
                        if (prev.sex == SexEnum.Woman && gameData.m_appFarmHouse[i].type != HouseTypeEnum.Wife)
                        {
                            continue;
                        }

                        appHouse = gameData.m_appFarmHouse[i];
                        break;
                    }
                }
                int fieldNo = appHouse.x + appHouse.y * width_max_count;
                Destroy(farmObjImages[fieldNo]);
            }
        }

        // 農園おーなー生成
        foreach (FarmOwnerUser user in farmOwnerList)
        {
            bool flag = false;
            foreach (FarmOwnerUser prev in prevHouse)
            {
                if (user.userId != prev.userId)
                {
                    continue;
                }
                if (user.houseGrade != prev.houseGrade)
                {
                    continue;
                }
                flag = true;
                break;
            }
            AppFarmHouse appHouse = new AppFarmHouse();
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                for (int i = 0; i < gameData.m_appFarmHouse.Count; i++)
                {
                    if (gameData.m_appFarmHouse[i].type != HouseTypeEnum.Myself)
                    {
                        continue;
                    }
                    appHouse = gameData.m_appFarmHouse[i];
                    break;
                }
            }
            else
            {
                for (int i = 0; i < gameData.m_appFarmHouse.Count; i++)
                {
                    if (gameData.m_appFarmHouse[i].id == 0)
                    {
                        continue;
                    }
                    if (user.sex == SexEnum.Man && gameData.m_appFarmHouse[i].type != HouseTypeEnum.Husband)
                    {
                        continue;
                    }
                    if (user.sex == SexEnum.Woman && gameData.m_appFarmHouse[i].type != HouseTypeEnum.Wife)
                    {
                        continue;
                    }
                    appHouse = gameData.m_appFarmHouse[i];
                    break;
                }
            }

            int fieldNo = appHouse.x + appHouse.y * width_max_count;
            UserHouse house = userData.m_house;
            if (!flag)
            {
                Destroy(farmObjImages[fieldNo]);
                farmObjImages[fieldNo] = FarmObjectImage.Instantiate(fieldNo, house, appHouse, user, offsetX, offsetY, this, farmObjImages);
                farmObjImages[fieldNo].transform.parent = parentObject.transform;
            }
        }

        // トラウト
        foreach (UserField field in userData.m_field)
        {
            AppField appField;
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(field.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(field.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;

            farmTroutGridImages[fieldNo].GetComponent<TroutObject>().setInit(fieldNo, field.fieldId, field.level, field.nowExp, field.baseExp, field.nextExp);
        }

        // Gauge visibility follows isTroutViewFlag.
        CommonFunc.Instance().setTroutAnimatioIsActive(this, isTroutViewFlag);

        // Depth is ordered after all images exist, because it moves the images it finds in the
        // arrays.
        calcFarmObjectSort();        // オブジェクトのソート

        // New snapshot made from clones, so later edits to the user data leave the comparison base
        // unchanged for the next call.
        prevField.Clear();
        prevPutCrop.Clear();
        prevPutObject.Clear();
        prevHouse.Clear();

        foreach (UserField field in userData.m_field)
        {
            prevField.Add(field.clone());
        }
        foreach (UserPutCrop crop in userData.m_putCrop)
        {
            prevPutCrop.Add(crop.clone());
        }
        foreach (UserPutObject sett in userData.m_putObject)
        {
            prevPutObject.Add(sett.clone());
        }
        foreach (FarmOwnerUser user in farmOwnerList)
        {
            prevHouse.Add(user.clone());
        }
    }

    public void deleteFarmAnimation()
    {
        // deleteFarmAnimation releases cached animations that no current crop or object uses,
        // walking backwards so RemoveAt does not skip entries.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        for (int i = gameData.m_recAnimeList.Count - 1; i >= 0; i--)
        {
            bool returnFlag = false;
            foreach (UserPutCrop do_crop in userData.m_putCrop)
            {
                AppCrop appCrop = gameData.getCropData(do_crop.cropId);
                int lenId = 0;
                // Growth stage: ratio below 0.3 is 0, below 0.6 is 1, below 1 is 2, otherwise 3.
                // Example: 0.45 gives stage 1, whose animation id must match the cached name.
                float growth = do_crop.growth / do_crop.maxGrowth;
                if (growth < 0.3f)
                {
                    lenId = 0;
                }
                else if (growth < 0.6f)
                {
                    lenId = 1;
                }
                else if (growth < 1f)
                {
                    lenId = 2;
                }
                else
                {
                    lenId = 3;
                }
                string relName = CommonFunc.getCropAnimationId(do_crop.cropId, lenId);

                if (gameData.m_recAnimeList[i].itemName != relName) continue;
                returnFlag = true;
                break;
            }

            if (!returnFlag)
            {
                foreach (UserPutObject sett in userData.m_putObject)
                {
                    // Object names use a seven-digit id, so object 42 becomes object_0000042.
                    string relName = "object_" + sett.objectId.ToString("d7");

                    if (gameData.m_recAnimeList[i].itemName != relName) continue;
                    returnFlag = true;
                    break;
                }
            }

            // 水やり用
            if (!returnFlag)
            {
                string relName = "object_17";   
                if (!gameData.m_recAnimeList[i].itemName.Contains(relName))
                {
                    relName = "object_18";      
                    if (!gameData.m_recAnimeList[i].itemName.Contains(relName))
                    {
                        returnFlag = true;
                    }
                }
            }

            if (!returnFlag)
            {
                CommonFunc.Instance().debugLog(gameData.m_recAnimeList[i].itemName);
                // The name is cleared, the asset destroyed with allowDestroyingAssets true, then
                // the entry removed.
                gameData.m_recAnimeList[i].itemName = string.Empty;
                DestroyImmediate(gameData.m_recAnimeList[i].anime, true);
                gameData.m_recAnimeList.RemoveAt(i);
            }
        }
    }

    public void deleteFarmMateTexture()
    {
        // deleteFarmMateTexture applies deleteFarmAnimation's matching rules to the cached texture
        // and material pairs.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        for (int i = gameData.m_recMatTex.Count - 1; i >= 0; i--)
        {
            bool returnFlag = false;
            foreach (UserPutCrop do_crop in userData.m_putCrop)
            {
                AppCrop appCrop = gameData.getCropData(do_crop.cropId);
                int lenId = 0;
                float growth = do_crop.growth / do_crop.maxGrowth;
                if (growth < 0.3f)
                {
                    lenId = 0;
                }
                else if (growth < 0.6f)
                {
                    lenId = 1;
                }
                else if (growth < 1f)
                {
                    lenId = 2;
                }
                else
                {
                    lenId = 3;
                }
                string relName = CommonFunc.getCropAnimationId(do_crop.cropId, lenId);

                if (gameData.m_recMatTex[i].itemName != relName) continue;
                returnFlag = true;
                break;
            }


            if (!returnFlag)
            {
                foreach (UserPutObject sett in userData.m_putObject)
                {
                    string relName = "object_" + sett.objectId.ToString("d7");

                    if (gameData.m_recMatTex[i].itemName != relName) continue;
                    returnFlag = true;
                    break;
                }
            }

            // 水やり用
            if (!returnFlag)
            {
                // As in deleteFarmAnimation, unmatched entries are kept unless their name contains
                // object_17 or object_18.
                string relName = "object_17";
                if (!gameData.m_recMatTex[i].itemName.Contains(relName))
                {
                    relName = "object_18";
                    if (!gameData.m_recMatTex[i].itemName.Contains(relName))
                    {
                        returnFlag = true;
                    }
                }
            }

            if (!returnFlag)
            {
                // Name and path are cleared, texture and material destroyed as assets, then the
                // entry removed.
                gameData.m_recMatTex[i].itemName = string.Empty;
                gameData.m_recMatTex[i].path = string.Empty;
                DestroyImmediate(gameData.m_recMatTex[i].tex, true);
                DestroyImmediate(gameData.m_recMatTex[i].mate, true);
                gameData.m_recMatTex.RemoveAt(i);
            }
        }
    }

    // GUIの表示切替
    public void SetGUIActive(bool active)
    {
        // Raises or hides all four panels together, then passes the same state to the short menu.
        if (active)
        {
            upGUI.Rise();
        }
        else
        {
            upGUI.Hide();
        }
        if (active)
        {
            rightGUI.Rise();
        }
        else
        {
            rightGUI.Hide();
        }
        if (active)
        {
            leftGUI.Rise();
        }
        else
        {
            leftGUI.Hide();
        }
        if (active)
        {
            downGUI.Rise();
        }
        else
        {
            downGUI.Hide();
        }
        shortMenu.shortMenuActive(active, true);
    }

    // 現在の天気
    public WeatherEnum getWeatherEnum()
    {
        // Sunny when there is no forecast; otherwise entry 0, or entry 1 after the day changed if
        // it exists. Example: Rain then Cloudy with weatherChangeFlag set gives Cloudy.
        WeatherEnum weather = WeatherEnum.Sunny;
        if (weatherInfoList.Count > 0)
        {
            weather = weatherInfoList[0].forecast;
            if (weatherChangeFlag && weatherInfoList.Count > 1)
            {
                weather = weatherInfoList[1].forecast;
            }
        }
        return weather;
    }

    public void OnDown(GUI3DTextureBase gui)
    {
        // Pressed look, and farm touches disabled while a button is held.
        gui.ChangeTexture(1);
        SetTouchEnable(false);
    }

    public void OnUp(GUI3DTextureBase gui)
    {
        // Released look, and farm touches enabled again.
        gui.ChangeTexture(0);
        SetTouchEnable(true);
    }

    public void OnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    // アクション決定
    public void OnActionEnd(GUI3DTextureBase gui)
    {
        // OnActionEnd commits the current action: crop, field and soil actions become one server
        // request, object edits are sent as remove and add lists.
        gui.ChangeTexture(0);
        AppGameData gameData = AppFunc.Instance().getGameData();
        bool requestSent = false;
        bool guiActive = true;

        CommonFunc.Instance().debugLog(objectActionKind);
        if (objectActionKind == FarmObjectActionKind.None)
        {
            // アクション途中のものがあれば何もしない
            for (int i = 0; i < isAction.Length; i++)
            {
                if (isAction[i] != isActFinish[i])
                {
                    CommonFunc.Instance().debugLog("here");
                    return;
                }
            }
            SingletonAudio<SoundPlayer>.instance.playSE("ok");

            bool actionDone = false;
            string fieldIds = string.Empty;
            Hashtable param = new Hashtable();
            // Couple farms send cp 1, others cp 0. friendFarm is true only for a Friend farm with
            // a selected id, and adds ouid to watering, worm and bird requests.
            string couple = gameData.m_selectFarmType != FarmType.Couple ? "0" : "1";
            bool friendFarm = gameData.m_selectFarmType == FarmType.Friend && gameData.m_selectUserId != 0;

            for (int i = 0; i < isAction.Length; i++)
            {
                if (isAction[i])
                {
                    CommonFunc.Instance().debugLog("isact" + i);
                }
            }

            // The first flagged cell decides the request; getActionFieldId then collects every
            // flagged cell into it, so one request covers them all and the loop stops.
            for (int i = 0; i < isAction.Length; i++)
            {
                if (isAction[i])
                {
                    CommonFunc.Instance().debugLog(i);
                    // The collider of the first flagged cell is activated before the request is
                    // sent.
                    farmColliders[i].SetActive(true);
                    switch (inActionClass)
                    {
                        case FarmObjClass.SOIL:
                            switch ((Soil.ActionNo)actionNo)
                            {
                                case Soil.ActionNo.PLOW:
                                    actionDone = true;
                                    // The second argument must equal actionNo for cells to be
                                    // collected; here 0 is passed for plowing.
                                    fieldIds = getActionFieldId(FarmObjClass.SOIL, 0);
                                    param.Add("cp", couple);
                                    param.Add("field", fieldIds);
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.plow_field", param, farmServer.getRequestPlowSoil, false);
                                    requestSent = true;
                                    break;
                                // OBJE ends the loop without sending a request.
                                case Soil.ActionNo.OBJE:
                                    actionDone = true;
                                    break;
                            }
                            break;

                        case FarmObjClass.FIELD:
                            switch ((Field.ActionNo)actionNo)
                            {
                                case Field.ActionNo.PLANT:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.FIELD, 0);
                                    param.Add("cp", couple);
                                    param.Add("field", fieldIds);
                                    param.Add("crop", selectObjectId.ToString());
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.seed", param, farmServer.getRequestPlantField, false);
                                    requestSent = true;
                                    break;
                                case Field.ActionNo.TREAD:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.FIELD, 1);
                                    param.Add("cp", couple);
                                    param.Add("field", fieldIds);
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.restore_field", param, farmServer.getRequestTreadField, false);
                                    requestSent = true;
                                    break;
                            }
                            break;

                        case FarmObjClass.CROP:
                            CommonFunc.Instance().debugLog((Crop.ActionNo)actionNo);
                            switch ((Crop.ActionNo)actionNo)
                            {
                                case Crop.ActionNo.WATERING:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.CROP, 0);
                                    param.Add("cp", couple);
                                    if (friendFarm)
                                    {
                                        param.Add("ouid", gameData.m_selectUserId.ToString());
                                    }
                                    param.Add("field", fieldIds);
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.water", param, farmServer.getRequestWaterCrop, false);
                                    requestSent = true;
                                    break;
                                case Crop.ActionNo.RID:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.CROP, 1);
                                    param.Add("cp", couple);
                                    if (friendFarm)
                                    {
                                        param.Add("ouid", gameData.m_selectUserId.ToString());
                                    }
                                    param.Add("field", fieldIds);
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.rid_worm", param, farmServer.getRequestRidCrop, false);
                                    requestSent = true;
                                    break;
                                case Crop.ActionNo.BIRD:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.CROP, 4);
                                    param.Add("cp", couple);
                                    if (friendFarm)
                                    {
                                        param.Add("ouid", gameData.m_selectUserId.ToString());
                                    }
                                    param.Add("field", fieldIds);
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.repel_bird", param, farmServer.getRequestBirdCrop, false);
                                    requestSent = true;
                                    break;
                                case Crop.ActionNo.HARVST:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.CROP, 2);
                                    param.Add("cp", couple);
                                    param.Add("field", fieldIds);
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.harvest", param, farmServer.getRequestHarvstCrop, false);
                                    requestSent = true;
                                    // Harvest keeps the GUI hidden after sending.
                                    guiActive = false;
                                    break;
                                case Crop.ActionNo.REMOVE:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.CROP, 3);
                                    param.Add("cp", couple);
                                    param.Add("field", fieldIds);
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.remove_crop", param, farmServer.getRequestRemoveCrop, false);
                                    requestSent = true;
                                    break;
                                // Fertilizer, guard and rank fix all send farm.use_item with
                                // selectObjectId as the item.
                                case Crop.ActionNo.FERTILIZER:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.CROP, 6);
                                    param.Add("cp", couple);
                                    param.Add("field", fieldIds);
                                    param.Add("item", selectObjectId.ToString());
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.use_item", param, farmServer.getRequestItemCrop, false);
                                    requestSent = true;
                                    break;
                                case Crop.ActionNo.GUARD:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.CROP, 7);
                                    param.Add("cp", couple);
                                    param.Add("field", fieldIds);
                                    param.Add("item", selectObjectId.ToString());
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.use_item", param, farmServer.getRequestItemCrop, false);
                                    requestSent = true;
                                    break;
                                case Crop.ActionNo.FIXRANK:
                                    actionDone = true;
                                    fieldIds = getActionFieldId(FarmObjClass.CROP, 8);
                                    param.Add("cp", couple);
                                    param.Add("field", fieldIds);
                                    param.Add("item", selectObjectId.ToString());
                                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.use_item", param, farmServer.getRequestItemCrop, false);
                                    requestSent = true;
                                    break;
                            }
                            break;
                    }
                }
                // Each cell visited is cleared; the loop below clears every cell anyway.
                isAction[i] = false;
                isActFinish[i] = false;
                if (actionDone)
                {
                    break;
                }
            }
        }
        else
        {
            // 設置できていないオブジェクトがあればエラー
            if (errorObjectId != -1 || errorFieldId != -1 || errorFieldNo != -1)
            {
                SingletonAudio<SoundPlayer>.instance.playSE("error");
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("設置されていないオブジェクトがあります");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
                return;
            }

            string paramStr = string.Empty;
            Hashtable param = new Hashtable();
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                param.Add("cp", "0");
            }
            else
            {
                param.Add("cp", "1");
            }
            // calcObjActionRemove and calcObjActionSetup return empty strings when nothing
            // changed, so their keys are added only when non-empty.
            paramStr = calcObjActionRemove();
            if (paramStr != string.Empty)
            {
                param.Add("remove", paramStr);
            }
            paramStr = calcObjActionSetup();
            if (paramStr != string.Empty)
            {
                param.Add("add", paramStr);
            }

            // More than the cp key means at least one change to send.
            if (param.Count > 1)
            {
                SingletonAudio<SoundPlayer>.instance.playSE("ok");
                SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.set_object", param, farmServer.getRequestSetObject, false);
                requestSent = true;
            }
            else
            {
                // 変更なし
                OnActionCancel(gui);
                scene = baseScene;
                return;
            }
        }

        // Every per-cell flag is reset and the action view, info bar and message window closed.
        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            isAction[i] = false;
            isActFinish[i] = false;
            isWarmDelete[i] = false;
        }
        farmActionView.close(this);
        SetIsAction(FarmObjClass.NONE);
        infoBar.Hide();
        AppManager.GetAppManager().miniMesWnd.Hide();
        if (guiActive)
        {
            SetGUIActive(true);
        }
        else
        {
            SetGUIActive(false);
        }
        // Touch stays disabled after a request is sent, and is enabled when nothing was sent.
        if (requestSent)
        {
            SetTouchEnable(false);
        }
        else
        {
            SetTouchEnable(true);
        }
        cursor.SetActive(false);
    }

    // アクションキャンセル
    public void OnActionCancel(GUI3DTextureBase gui)
    {
        // OnActionCancel rolls the farm back to the state saved when the action started.
        gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog(gui.id);
        // Cancelling is refused while any cell is still animating.
        for (int i = 0; i < isAction.Length; i++)
        {
            if (isAction[i] != isActFinish[i])
            {
                CommonFunc.Instance().debugLog("here");
                return;
            }
        }
        // gui.id 0 plays the back sound and at the end moves the scene to Update; other ids skip
        // both.
        if (gui.id == 0)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("back");
        }
        AppUserData userData = AppFunc.Instance().getUserData();

        farmActionView.close(this);
        // Restores the action points saved by tempApStart.
        userData.m_user.setAp(tempAp);
        errorObjectId = -1;
        errorFieldId = -1;
        errorFieldNo = -1;

        // Temp parents are activated while the clones are copied back and deactivated again after
        // each kind.
        parentTempColliders.SetActive(true);
        parentTempField.SetActive(true);
        parentTempObject.SetActive(true);

        // Order matters: icons cleared, user data restored from the temp lists, live objects
        // destroyed, then clones copied into the emptied arrays.
        clearFarmActionEffectIcons();
        returnFarmDataClones();
        deleteActionObjList();

        returnFarmObjectClones(farmColliders, tempColliders, 0);
        parentTempColliders.SetActive(false);
        returnFarmObjectClones(farmFieldImages, tempFieldImages, 1);
        parentTempField.SetActive(false);
        returnFarmObjectClones(farmObjImages, tempObjImages, 2);
        parentTempObject.SetActive(false);

        // Crop icon renderers are turned back on.
        cropEffectsIsActive(true);
        // The snapshots are discarded once restored.
        clearActionTempDataList();
        clearActionTempObjectList();

        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            isAction[i] = false;
            isActFinish[i] = false;
            isWarmDelete[i] = false;
        }
        SetIsAction(FarmObjClass.NONE);
        infoBar.Hide();
        AppManager.GetAppManager().miniMesWnd.Hide();
        SetGUIActive(true);
        // Touch is left disabled; with gui.id 0 the Update and UpdateMsk scenes enable it again.
        SetTouchEnable(false);
        CommonFunc.Instance().debugLog("cancelBtn");
        cursor.SetActive(false);
        clearObjectGrid();
        isActiveUpdateFlag = true;
        if (gui.id == 0)
        {
            scene = Scene.Update;
        }
    }

    public void clearActionTempDataList()
    {
        // Empties the six data snapshot lists.
        tempUserFields.Clear();
        tempUserHaveCrops.Clear();
        tempUserPutCrops.Clear();
        tempUserHaveObjects.Clear();
        tempUserPutObjects.Clear();
        tempUserItems.Clear();
    }

    public void clearActionTempObjectList()
    {
        // Destroys and nulls every temp clone.
        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            Destroy(tempColliders[i]);
            Destroy(tempFieldImages[i]);
            Destroy(tempObjImages[i]);
            tempColliders[i] = null;
            tempFieldImages[i] = null;
            tempObjImages[i] = null;
        }
    }

    public void deleteActionObjList()
    {
        // Destroys and nulls the live colliders, field images and object images, so
        // returnFarmObjectClones can refill the slots.
        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            Destroy(farmColliders[i]);
            Destroy(farmFieldImages[i]);
            Destroy(farmObjImages[i]);
            farmColliders[i] = null;
            farmFieldImages[i] = null;
            farmObjImages[i] = null;
        }
    }

    // 退避したオブジェクトを戻す (kind 0:コライダー 1:フィールド 2:オブジェクト)
    public void returnFarmObjectClones(GameObject[] originals, GameObject[] temps, int kind)
    {
        // Each non-null clone is copied back into the live array; slots without a clone are left
        // as they are.
        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            if (temps[i] == null)
            {
                continue;
            }
            originals[i] = Instantiate(temps[i]) as GameObject;
            // Replace removes every "(Clone)", so a name like Crop(Clone)(Clone) returns to Crop.
            originals[i].name = originals[i].name.Replace("(Clone)", string.Empty);
            // kind 0 re-attaches to parentColliders and copies the state of whichever of Soil,
            // Field, Crop, InstallObject and HouseObject exist; kinds 1 and 2 copy FarmObjectImage
            // state under parentField or parentObject.
            switch (kind)
            {
                case 0:
                    originals[i].transform.parent = parentColliders.transform;
                    if (originals[i].GetComponent<Soil>() != null)
                    {
                        originals[i].GetComponent<Soil>().clone(temps[i].GetComponent<Soil>().clone());
                    }
                    if (originals[i].GetComponent<Field>() != null)
                    {
                        originals[i].GetComponent<Field>().clone(temps[i].GetComponent<Field>().clone());
                    }
                    if (originals[i].GetComponent<Crop>() != null)
                    {
                        originals[i].GetComponent<Crop>().clone(temps[i].GetComponent<Crop>().clone());
                    }
                    if (originals[i].GetComponent<InstallObject>() != null)
                    {
                        originals[i].GetComponent<InstallObject>().clone(temps[i].GetComponent<InstallObject>().clone());
                    }
                    if (originals[i].GetComponent<HouseObject>() != null)
                    {
                        originals[i].GetComponent<HouseObject>().clone(temps[i].GetComponent<HouseObject>().clone());
                    }
                    break;
                case 1:
                    originals[i].transform.parent = parentField.transform;
                    originals[i].GetComponent<FarmObjectImage>().clone(temps[i].GetComponent<FarmObjectImage>().clone());
                    break;
                case 2:
                    originals[i].transform.parent = parentObject.transform;
                    originals[i].GetComponent<FarmObjectImage>().clone(temps[i].GetComponent<FarmObjectImage>().clone());
                    break;
            }
        }
    }

    // オブジェクトを退避する (kind 0:コライダー 1:フィールド 2:オブジェクト)
    public void createFarmObjectClones(GameObject[] originals, GameObject[] temps, int kind)
    {
        // Mirror of returnFarmObjectClones: each non-null live object is copied into the temp
        // array under its temp parent.
        for (int i = 0; i < width_max_count * height_max_count; ++i)
        {
            if (originals[i] == null)
            {
                continue;
            }
            temps[i] = Instantiate(originals[i]) as GameObject;
            // Component state is copied by clone() after Instantiate, with the same component
            // checks by kind as the restore.
            switch (kind)
            {
                case 0:
                    temps[i].transform.parent = parentTempColliders.transform;
                    if (temps[i].GetComponent<Soil>() != null)
                    {
                        temps[i].GetComponent<Soil>().clone(originals[i].GetComponent<Soil>().clone());
                    }
                    if (temps[i].GetComponent<Field>() != null)
                    {
                        temps[i].GetComponent<Field>().clone(originals[i].GetComponent<Field>().clone());
                    }
                    if (temps[i].GetComponent<Crop>() != null)
                    {
                        temps[i].GetComponent<Crop>().clone(originals[i].GetComponent<Crop>().clone());
                    }
                    if (temps[i].GetComponent<InstallObject>() != null)
                    {
                        temps[i].GetComponent<InstallObject>().clone(originals[i].GetComponent<InstallObject>().clone());
                    }
                    if (temps[i].GetComponent<HouseObject>() != null)
                    {
                        temps[i].GetComponent<HouseObject>().clone(originals[i].GetComponent<HouseObject>().clone());
                    }
                    break;
                case 1:
                    temps[i].transform.parent = parentTempField.transform;
                    temps[i].GetComponent<FarmObjectImage>().clone(originals[i].GetComponent<FarmObjectImage>().clone());
                    break;
                case 2:
                    temps[i].transform.parent = parentTempObject.transform;
                    temps[i].GetComponent<FarmObjectImage>().clone(originals[i].GetComponent<FarmObjectImage>().clone());
                    break;
            }
        }
    }

    // フィールドアクション用
    public void createFarmDataClones()
    {
        // Copies each of the user's data lists into the temp lists, clearing them first so
        // repeated calls do not add duplicates.
        AppUserData userData = AppFunc.Instance().getUserData();

        clearActionTempDataList();

        for (int i = 0; i < userData.m_field.Count; ++i)
        {
            UserField tempField = new UserField();
            tempField = userData.m_field[i].clone();
            tempUserFields.Add(tempField);
        }

        for (int i = 0; i < userData.m_haveCrop.Count; ++i)
        {
            UserHaveCrop tempHaveCrop = new UserHaveCrop();
            tempHaveCrop = userData.m_haveCrop[i].clone();
            tempUserHaveCrops.Add(tempHaveCrop);
        }

        for (int i = 0; i < userData.m_putCrop.Count; ++i)
        {
            UserPutCrop tempPutCrop = new UserPutCrop();
            tempPutCrop = userData.m_putCrop[i].clone();
            tempUserPutCrops.Add(tempPutCrop);
        }

        for (int i = 0; i < userData.m_haveObject.Count; ++i)
        {
            UserHaveObject tempHaveObject = new UserHaveObject();
            tempHaveObject = userData.m_haveObject[i].clone();
            tempUserHaveObjects.Add(tempHaveObject);
        }

        for (int i = 0; i < userData.m_putObject.Count; ++i)
        {
            UserPutObject tempPutObject = new UserPutObject();
            tempPutObject = userData.m_putObject[i].clone();
            tempUserPutObjects.Add(tempPutObject);
        }

        for (int i = 0; i < userData.m_item.Count; ++i)
        {
            UserItem tempItem = new UserItem();
            tempItem = userData.m_item[i].clone();
            tempUserItems.Add(tempItem);
        }
    }

    public void returnFarmDataClones()
    {
        // Replaces each user list with clones of the temp lists, leaving the temps usable for
        // another restore.
        AppUserData userData = AppFunc.Instance().getUserData();

        userData.m_field.Clear();

        for (int i = 0; i < tempUserFields.Count; ++i)
        {
            UserField tempField = new UserField();
            tempField = tempUserFields[i].clone();
            userData.m_field.Add(tempField);
        }

        userData.m_haveCrop.Clear();

        for (int i = 0; i < tempUserHaveCrops.Count; ++i)
        {
            UserHaveCrop tempHaveCrop = new UserHaveCrop();
            tempHaveCrop = tempUserHaveCrops[i].clone();
            userData.m_haveCrop.Add(tempHaveCrop);
        }

        userData.m_putCrop.Clear();

        for (int i = 0; i < tempUserPutCrops.Count; ++i)
        {
            UserPutCrop tempPutCrop = new UserPutCrop();
            tempPutCrop = tempUserPutCrops[i].clone();
            userData.m_putCrop.Add(tempPutCrop);
        }

        userData.m_haveObject.Clear();

        for (int i = 0; i < tempUserHaveObjects.Count; ++i)
        {
            UserHaveObject tempHaveObject = new UserHaveObject();
            tempHaveObject = tempUserHaveObjects[i].clone();
            userData.m_haveObject.Add(tempHaveObject);
        }

        userData.m_putObject.Clear();

        for (int i = 0; i < tempUserPutObjects.Count; ++i)
        {
            UserPutObject tempPutObject = new UserPutObject();
            tempPutObject = tempUserPutObjects[i].clone();
            userData.m_putObject.Add(tempPutObject);
        }

        userData.m_item.Clear();

        for (int i = 0; i < tempUserItems.Count; ++i)
        {
            UserItem tempItem = new UserItem();
            tempItem = tempUserItems[i].clone();
            userData.m_item.Add(tempItem);
        }
    }

    public void cropEffectsIsActive(bool isActive)
    {
        // Only renderers are toggled; the icon objects stay, and empty cells are skipped.
        for (int i = 0; i < farmObjEffImages.Length; i++)
        {
            if (farmObjEffImages[i] == null)
            {
                continue;
            }
            farmObjEffImages[i].renderer.enabled = isActive;
        }
    }

    public void tempApStart()
    {
        AppUserData userData = AppFunc.Instance().getUserData();
        // Saves current action points for OnActionCancel.
        tempAp = userData.m_user.ap;
    }

    // アクション開始
    public void farmActionStart(FarmObjClass actionClass, int action)
    {
        // Earlier clones are destroyed, error values reset to -1, then the three live arrays are
        // copied into the temps with each temp parent hidden right after.
        clearActionTempObjectList();
        errorObjectId = -1;
        errorFieldId = -1;
        errorFieldNo = -1;

        createFarmObjectClones(farmColliders, tempColliders, 0);
        parentTempColliders.SetActive(false);
        createFarmObjectClones(farmFieldImages, tempFieldImages, 1);
        parentTempField.SetActive(false);
        createFarmObjectClones(farmObjImages, tempObjImages, 2);
        parentTempObject.SetActive(false);
    }


    public void SetIsAction(FarmObjClass inAct)
    {
        // Setting NONE lets pan and zoom run and Tapped raise the GUI again.
        this.inActionClass = inAct;
    }
    public void SetActionNo(int actNo)
    {
        this.actionNo = actNo;
    }

    public void SetSelectObjectId(int objId)
    {
        this.selectObjectId = objId;
    }

    public void SetSelectActionObjectId(int objId)
    {
        this.selectActionObjectId = objId;
    }

    private int[] GetActiveField()
    {
        // Cell flags: 1 where a master field of this farm type has a matching user field, 0
        // elsewhere.
        int[] fieldIds = new int[width_max_count * height_max_count];               // 縦*横
        for (int i = 0; i < fieldIds.Length; i++)
        {
            fieldIds[i] = 0;
        }
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            for (int i = 0; i < gameData.m_appMyFarm.Count; i++)
            {
                foreach (UserField field in userData.m_field)
                {
                    if (gameData.m_appMyFarm[i].id != field.fieldId)
                    {
                        continue;
                    }
                    // Example: master field at x 3, y 2 marks cell 3 + 2 * 28 = 59.
                    int fieldNo = gameData.m_appMyFarm[i].x + gameData.m_appMyFarm[i].y * width_max_count;
                    fieldIds[fieldNo] = 1;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < gameData.m_appCoupleFarm.Count; i++)
            {
                foreach (UserField field in userData.m_field)
                {
                    if (gameData.m_appCoupleFarm[i].id != field.fieldId)
                    {
                        continue;
                    }
                    int fieldNo = gameData.m_appCoupleFarm[i].x + gameData.m_appCoupleFarm[i].y * width_max_count;
                    fieldIds[fieldNo] = 1;
                    break;
                }
            }
        }

        return fieldIds;
    }

    private string getActionFieldId(FarmObjClass farmObjClass, int actNo)
    {
        // Builds a comma list of positions in the master field list, not field ids, for every
        // flagged cell. Example: flagged cells 59 and 60 found at list positions 4 and 5 give
        // "4,5".
        AppGameData gameData = AppFunc.Instance().getGameData();
        string actFieldIdStr = string.Empty;
        int actFieldId = 0;
        for (int i = 0; i < isAction.Length; i++)
        {
            if (!isAction[i])
            {
                continue;
            }
            // Cells are collected only while inActionClass and actionNo match the requested class
            // and number.
            if (inActionClass != farmObjClass)
            {
                continue;
            }
            if (actionNo != actNo)
            {
                continue;
            }
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                for (int j = 0; j < gameData.m_appMyFarm.Count; j++)
                {
                    int fieldNo = gameData.m_appMyFarm[j].x + gameData.m_appMyFarm[j].y * width_max_count;
                    if (i != fieldNo)
                    {
                        continue;
                    }
                    // When no master entry matches a cell, actFieldId keeps the value from the
                    // previous cell, starting at 0.
                    actFieldId = j;
                    break;
                }
            }
            else
            {
                for (int j = 0; j < gameData.m_appCoupleFarm.Count; j++)
                {
                    int fieldNo = gameData.m_appCoupleFarm[j].x + gameData.m_appCoupleFarm[j].y * width_max_count;
                    if (i != fieldNo)
                    {
                        continue;
                    }
                    actFieldId = j;
                    break;
                }
            }
            actFieldIdStr += actFieldId.ToString() + ",";
        }
        // The trailing comma is dropped.
        actFieldIdStr = actFieldIdStr.Remove(actFieldIdStr.Length - 1, 1);
        return actFieldIdStr;
    }

    public string calcObjActionRemove()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // Lists previous objects with no exact match in the current objects by field, object id
        // and reversal. Example: objects gone from fields 12 and 15 give "[[12],[15]]"; nothing
        // removed gives an empty string.
        string paramStr = string.Empty;

        bool flag = false;
        List<UserPutObject> removeActiveObjects = new List<UserPutObject>();
        removeActiveObjects.Clear();

        foreach (UserPutObject prev in prevPutObject)
        {
            flag = false;
            foreach (UserPutObject active in userData.m_putObject)
            {
                if (prev.fieldId != active.fieldId)
                {
                    continue;
                }
                if (prev.objectId != active.objectId)
                {
                    continue;
                }
                if (prev.ReversalFlag != active.ReversalFlag)
                {
                    continue;
                }
                flag = true;
                break;
            }
            if (!flag)
            {
                // A flipped object has no exact match, so it is removed here and set up again by
                // calcObjActionSetup.
                removeActiveObjects.Add(prev.clone());
            }
        }
        if (removeActiveObjects.Count > 0)
        {
            paramStr = "[";
            foreach (UserPutObject active in removeActiveObjects)
            {
                paramStr += "[" + active.fieldId.ToString() + "],";
            }
            paramStr = paramStr.Remove(paramStr.Length - 1, 1);
            paramStr += "]";
        }
        return paramStr;
    }

    public void calcFarmHpParcent()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 本作業
        int parcent = 100;
        parcent = gameData.getEventInfoParam0(EventKind.FarmActHp, parcent);
        Debug.Log(parcent);

        hpParPlow   = parcent;
        hpParSeed   = parcent;
        hpParWater  = parcent;
        hpParWorm   = parcent;
        hpParBird   = parcent;
        hpParHarvest= parcent;
    }

    public string calcObjActionSetup()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // Lists current objects with no exact previous match as [field,object,reversal]. Example:
        // object 305 at field 12, reversed, gives "[[12,305,1]]".
        string paramStr = string.Empty;

        bool flag = false;
        List<UserPutObject> setupActiveObjects = new List<UserPutObject>();
        setupActiveObjects.Clear();

        foreach (UserPutObject active in userData.m_putObject)
        {
            flag = false;
            foreach (UserPutObject prev in prevPutObject)
            {
                if (prev.fieldId != active.fieldId)
                {
                    continue;
                }
                if (prev.objectId != active.objectId)
                {
                    continue;
                }
                if (prev.ReversalFlag != active.ReversalFlag)
                {
                    continue;
                }
                flag = true;
                break;
            }
            if (!flag)
            {
                setupActiveObjects.Add(active.clone());
            }
        }
        if (setupActiveObjects.Count > 0)
        {
            paramStr = "[";
            foreach (UserPutObject active in setupActiveObjects)
            {
                paramStr += "[";
                paramStr += active.fieldId.ToString() + ",";
                paramStr += active.objectId.ToString() + ",";
                // Convert.ToInt32 of a bool gives 1 for true and 0 for false.
                paramStr += Convert.ToInt32(active.ReversalFlag).ToString();
                paramStr += "],";
            }
            paramStr = paramStr.Remove(paramStr.Length - 1, 1);
            paramStr += "]";
        }
        return paramStr;
    }
    public void calcFarmObjectSort()
    {
        // calcFarmObjectSort gives arable fields, placed objects and houses a draw depth from
        // their positions, moving larger items ahead of smaller neighbours they overlap.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        farmSortList.Clear();
        farmSortLink.Clear();

        // Arable fields become type 0 entries of one cell.
        foreach (UserField field in userData.m_field)
        {
            if (field.state != FieldEnum.Arable)
            {
                continue;
            }
            AppField appField;
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(field.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(field.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;
            farmSort fieldSort = new farmSort();
            fieldSort.type = 0;
            fieldSort.fieldNo = fieldNo;
            fieldSort.sizeX = 1;
            fieldSort.sizeY = 1;
            // Position comes from the cell's collider; without one the entry keeps its default
            // coordinates.
            if (farmColliders[fieldNo] != null)
            {
                fieldSort.x = farmColliders[fieldNo].transform.position.x;
                fieldSort.y = farmColliders[fieldNo].transform.position.y;
                fieldSort.z = farmColliders[fieldNo].transform.position.z;
            }
            farmSortList.Add(fieldSort);
        }

        // Placed objects become type 1 entries with their master size, width and height swapped
        // when reversed.
        foreach (UserPutObject sett in userData.m_putObject)
        {
            AppField appField;
            AppObject appObject = gameData.getObjectData(sett.objectId);
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                appField = gameData.getMyFarmData(sett.fieldId);
            }
            else
            {
                appField = gameData.getCoupleFarmData(sett.fieldId);
            }
            int fieldNo = appField.x + appField.y * width_max_count;
            farmSort objectSort = new farmSort();
            objectSort.type = 1;
            objectSort.fieldNo = fieldNo;
            if (sett.ReversalFlag == false)
            {
                objectSort.sizeX = appObject.sizeX;
                objectSort.sizeY = appObject.sizeY;
            }
            else
            {
                objectSort.sizeX = appObject.sizeY;
                objectSort.sizeY = appObject.sizeX;
            }
            if (farmColliders[fieldNo] != null)
            {
                objectSort.x = farmColliders[fieldNo].transform.position.x;
                objectSort.y = farmColliders[fieldNo].transform.position.y;
                objectSort.z = farmColliders[fieldNo].transform.position.z;
            }
            farmSortList.Add(objectSort);
        }

        // 農園おーなー
        foreach (FarmOwnerUser user in farmOwnerList)
        {
            // 該当する家が見つからない場合は登録しない
            bool flag = false;
            AppFarmHouse appHouse = new AppFarmHouse();
            if (gameData.m_selectFarmType != FarmType.Couple)
            {
                for (int i = 0; i < gameData.m_appFarmHouse.Count; i++)
                {
                    if (gameData.m_appFarmHouse[i].type != HouseTypeEnum.Myself)
                    {
                        continue;
                    }
                    appHouse = gameData.m_appFarmHouse[i];
                    flag = true;
                    break;
                }
            }
            else
            {
                for (int i = 0; i < gameData.m_appFarmHouse.Count; i++)
                {
                    if (gameData.m_appFarmHouse[i].id == 0)
                    {
                        continue;
                    }
                    if (user.sex == SexEnum.Man && gameData.m_appFarmHouse[i].type != HouseTypeEnum.Husband)
                    {
                        continue;
                    }
                    if (user.sex == SexEnum.Woman && gameData.m_appFarmHouse[i].type != HouseTypeEnum.Wife)
                    {
                        continue;
                    }
                    appHouse = gameData.m_appFarmHouse[i];
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                int fieldNo = appHouse.x + appHouse.y * width_max_count;
                UserHouse house = userData.m_house;
                farmSort objectSort = new farmSort();
                objectSort.type = 1;
                objectSort.fieldNo = fieldNo;
                objectSort.sizeX = 2;
                objectSort.sizeY = 2;
                if (farmColliders[fieldNo] != null)
                {
                    objectSort.x = farmColliders[fieldNo].transform.position.x;
                    objectSort.y = farmColliders[fieldNo].transform.position.y;
                    objectSort.z = farmColliders[fieldNo].transform.position.z;
                }
                farmSortList.Add(objectSort);
            }
        }

        // 基本バブルソートでのY座標下がり順リスト
        for (int i = 0; i < farmSortList.Count - 1; ++i)
        {
            for (int j = farmSortList.Count - 1; j > i; --j)
            {
                if (farmSortList[j - 1].y >= farmSortList[j].y) continue;
                farmSort workSort = farmSortList[j - 1];
                farmSortList[j - 1] = farmSortList[j];
                farmSortList[j] = workSort;
            }
        }

        // 基本バブルソートでのX座標上がり順リスト
        for (int i = 0; i < farmSortList.Count - 1; ++i)
        {
            for (int j = farmSortList.Count - 1; j > i; --j)
            {
                if (farmSortList[j - 1].y != farmSortList[j].y) continue;
                if (farmSortList[j - 1].x >= farmSortList[j].x) continue;
                farmSort workSort = farmSortList[j - 1];
                farmSortList[j - 1] = farmSortList[j];
                farmSortList[j] = workSort;
            }
        }

        // Ids are positions after sorting; the overlap pass below compares them to tell which
        // entry comes earlier.
        for (int i = 0; i < farmSortList.Count; ++i)
        {
            farmSort workSort = farmSortList[i];
            workSort.id = i;
            farmSortList[i] = workSort;
        }

        // 双リンクリスト
        // 生成
        foreach (farmSort swork in farmSortList)
        {
            farmSort sort = swork;
            farmSortLink.AddLast(sort);
        }

        // Each multi-cell entry scans cells left of each of its rows and above each of its columns
        // for earlier entries covering them.
        List<int> disableIds = new List<int>();
        int fieldNo1 = 0;
        foreach (farmSort sort1 in farmSortList)
        {
            if (sort1.sizeX == 1 && sort1.sizeY == 1)
            {
                continue;
            }
            int loopNum = (sort1.sizeX > sort1.sizeY ? sort1.sizeX : sort1.sizeY);
            for (int i = 0; i < loopNum; ++i)
            {
                fieldNo1 = sort1.fieldNo;
                disableIds.Clear();
                // Row scan: walks from the cell left of row i back to the row's first cell,
                // comparing with cells in each earlier entry's column run.
                if (i <= sort1.sizeY)
                {
                    fieldNo1 += i * width_max_count;

                    int indexLowest = (fieldNo1 / width_max_count) * width_max_count;

                    // 後ろに配置（自身が後に座標配置したブロックと被るのを判別、あればスワップインデックスへ入れる）
                    for (int j = (fieldNo1 - 1); j >= indexLowest; j--)
                    {
                        foreach (farmSort sort2 in farmSortList)
                        {
                            if (sort1.id <= sort2.id) continue;
                            bool loop = false;
                            for (int l = 0; l < sort2.sizeY; l++)
                            {
                                int index2 = sort2.fieldNo + l * width_max_count;
                                if (j != index2) continue;
                                loop = true;
                                break;
                            }
                            if (!loop) continue;

                            loop = false;
                            // The check admits sort2 only while disableIds is empty or holds just
                            // sort2's id, so each scan collects at most one distinct id.
                            foreach (int usedId in disableIds)
                            {
                                if (usedId == sort2.id) continue;
                                loop = true;
                                break;
                            }
                            if (loop) continue;

                            disableIds.Add(sort2.id);
                        }
                    }

                    // 登録したスワップインデックスの実施
                    if (disableIds.Count > 0)
                    {
                        for (LinkedListNode<farmSort> lastSort = farmSortLink.First; lastSort != null; lastSort = lastSort.Next)
                        {
                            bool loop = false;
                            foreach (int usedId in disableIds)
                            {
                                if (usedId != lastSort.Value.id) continue;
                                loop = true;
                                break;
                            }
                            if (!loop) continue;

                            farmSortLink.AddBefore(lastSort, sort1);
                            break;
                        }


                        for (LinkedListNode<farmSort> lastSort = farmSortLink.Last; lastSort != null; lastSort = lastSort.Previous)
                        {
                            if (sort1.id != lastSort.Value.id) continue;
                            farmSortLink.Remove(lastSort);
                            break;
                        }
                    }
                }
                fieldNo1 = sort1.fieldNo;
                disableIds.Clear();
                // Column scan: walks upward from the cell above column i in steps of
                // width_max_count, comparing with horizontal runs of earlier entries.
                if (i <= sort1.sizeX)
                {
                    fieldNo1 += i;
                    int indexLowest = fieldNo1 - width_max_count;

                    // 後ろに配置（自身が後に座標配置したブロックと被るのを判別、あればスワップインデックスへ入れる）
                    while (indexLowest >= 0)
                    {
                        foreach (farmSort sort2 in farmSortList)
                        {
                            if (sort1.id <= sort2.id) continue;
                            bool loop = false;
                            for (int l = 0; l < sort2.sizeY; l++)
                            {
                                int index2 = sort2.fieldNo + l;
                                if (indexLowest != index2) continue;
                                loop = true;
                                break;
                            }
                            if (!loop) continue;

                            loop = false;
                            foreach (int usedId in disableIds)
                            {
                                if (usedId == sort2.id) continue;
                                loop = true;
                                break;
                            }
                            if (loop) continue;

                            disableIds.Add(sort2.id);
                        }
                        indexLowest -= width_max_count;
                    }

                    // 登録したスワップインデックスの実施
                    if (disableIds.Count > 0)
                    {
                        for (LinkedListNode<farmSort> lastSort = farmSortLink.First; lastSort != null; lastSort = lastSort.Next)
                        {
                            bool loop = false;
                            foreach (int usedId in disableIds)
                            {
                                if (usedId != lastSort.Value.id) continue;
                                loop = true;
                                break;
                            }
                            if (!loop) continue;

                            farmSortLink.AddBefore(lastSort, sort1);
                            break;
                        }

                        for (LinkedListNode<farmSort> lastSort = farmSortLink.Last; lastSort != null; lastSort = lastSort.Previous)
                        {
                            if (sort1.id != lastSort.Value.id) continue;
                            farmSortLink.Remove(lastSort);
                            break;
                        }
                    }


                }
            }
        }

        // Depth follows linked-list order: z = 300 - index * 0.1, so the third node gets 299.8 and
        // earlier nodes get larger z.
        int loop2 = 0;
        foreach (farmSort sort in farmSortLink)
        {
            float setZ = 300.0f - (float)loop2 * 0.1f;

            // この手法でないとGUIが反応しない
            float workZ = setZ;
            GameObject objFarm;
            if (sort.type == 0)
            {
                if (farmFieldImages[sort.fieldNo] != null)
                {
                    objFarm = farmFieldImages[sort.fieldNo];

                    // position and then localPosition are written, so the final local z is workZ;
                    // workZ is then read back in world space for the next image.
                    farmFieldImages[sort.fieldNo].transform.position = new Vector3(objFarm.transform.position.x, objFarm.transform.position.y, workZ);
                    farmFieldImages[sort.fieldNo].transform.localPosition = new Vector3(objFarm.transform.localPosition.x, objFarm.transform.localPosition.y, workZ);
                    workZ = farmFieldImages[sort.fieldNo].transform.position.z;
                }
                if (farmObjImages[sort.fieldNo] != null)
                {
                    objFarm = farmObjImages[sort.fieldNo];

                    // The crop image sits 0.01 below the field's z.
                    farmObjImages[sort.fieldNo].transform.position = new Vector3(objFarm.transform.position.x, objFarm.transform.position.y, workZ - 0.01f);
                    farmObjImages[sort.fieldNo].transform.localPosition = new Vector3(objFarm.transform.localPosition.x, objFarm.transform.localPosition.y, workZ - 0.01f);
                    workZ = farmObjImages[sort.fieldNo].transform.position.z;

                }

                // 鳥エフェクトは作物オブジェクトを伴わないので、エフェクトは別の深度に並べる
                if (farmObjEffImages[sort.fieldNo] != null)
                {
                    objFarm = farmObjEffImages[sort.fieldNo];

                    // Icons use their own scale, 100 - index * 0.001, independent of field and
                    // crop depth.
                    farmObjEffImages[sort.fieldNo].transform.position = new Vector3(objFarm.transform.position.x, objFarm.transform.position.y, 100 - loop2 * 0.001f);
                    farmObjEffImages[sort.fieldNo].transform.localPosition = new Vector3(objFarm.transform.localPosition.x, objFarm.transform.localPosition.y, 100 - loop2 * 0.001f);
                    workZ = farmObjEffImages[sort.fieldNo].transform.position.z;
                }
            }
            // Placed objects and houses get the node's depth directly.
            if (sort.type == 1)
            {
                if (farmObjImages[sort.fieldNo] != null)
                {
                    objFarm = farmObjImages[sort.fieldNo];

                    farmObjImages[sort.fieldNo].transform.position = new Vector3(objFarm.transform.position.x, objFarm.transform.position.y, workZ);
                    farmObjImages[sort.fieldNo].transform.localPosition = new Vector3(objFarm.transform.localPosition.x, objFarm.transform.localPosition.y, workZ);
                }
            }

            loop2++;
        }
    }

    public void setTroutLevelUp()
    {
        // Runs once per set flag: clears it, starts the level-up show on the gauge of each listed
        // field, then empties the list.
        if (troutLevelFlag)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            AppUserData userData = AppFunc.Instance().getUserData();

            troutLevelFlag = false;
            foreach (int fieldId in troutLevelIdxs)
            {
                UserField field = new UserField();
                foreach (UserField workField in userData.m_field)
                {
                    if (fieldId != workField.fieldId)
                    {
                        continue;
                    }
                    field = workField;
                    break;
                }
                AppField appField;
                if (gameData.m_selectFarmType != FarmType.Couple)
                {
                    appField = gameData.getMyFarmData(fieldId);
                }
                else
                {
                    appField = gameData.getCoupleFarmData(fieldId);
                }
                // The gauge is found by the field's cell, so Start must have created a trout
                // object there.
                int fieldNo = appField.x + appField.y * width_max_count;

                farmTroutGridImages[fieldNo].GetComponent<TroutObject>().levelUpShowStart();
            }
            troutLevelIdxs.Clear();
        }
    }

    private void Update()
    {
        // Usual flow: MypageData or FarmDataInit, their Wait state, PossDataInit, PossDataWait,
        // PopupInit; then SetFarm, Update, UpdateMsk and Wait.
        switch (scene)
        {
            // 大本のシーン処理
            case Scene.AllWait:
                break;

            // 自分の農園データを要求するサーバ通信（マイページ開始時のみ）
            case Scene.MypageData:
                // Touch, short menu and activity flag are turned off and the loading view shown
                // before the request.
                SetTouchEnable(false);
                shortMenu.shortMenuActive(false, false);
                AppManager.GetAppManager().loadAndServerObjActive(true);
                isActiveUpdateFlag = false;
                {
                    Hashtable param = new Hashtable();
                    // Requests user.mypage with no parameters; the reply goes to farmServer, and
                    // the scene moves to waiting right away.
                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.mypage" , param,
                        (result) =>
                        {
                            farmServer.getRequestMyPage(result);
                        },
                        false);
                    scene = Scene.MypageDataWait;
                    break;
                }
            case Scene.MypageDataWait:
                // server_request marks a finished reply; it is reset before moving on so the next
                // wait starts clean.
                if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
                {
                    SetTouchEnable(false);
                    CommonFunc.Instance().debugLog("scene MypageDataWait");
                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

                    scene = Scene.PossDataInit;
                    break;
                }
                break;

            // 他の農園データを要求するサーバ通信
            case Scene.FarmDataInit:
                SetTouchEnable(false);
                shortMenu.shortMenuActive(false, false);
                AppManager.GetAppManager().loadAndServerObjActive(true);
                isActiveUpdateFlag = false;
                // farmServer sends the other-farm request; the scene then waits.
                farmServer.getServerFarmData();
                scene = Scene.FarmDataWait;
                break;

            // 他の農園データを要求するサーバ通信待機
            case Scene.FarmDataWait:
                if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
                {
                    SetTouchEnable(false);
                    CommonFunc.Instance().debugLog("scene FarmDataWait");
                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
                    scene = Scene.PossDataInit;
                    break;
                }
                break;

            // 一時的に増減させた可能性があるデータを要求するサーバ通信
            case Scene.PossDataInit:
                SetTouchEnable(false);
                AppManager.GetAppManager().loadAndServerObjActive(true);
                isActiveUpdateFlag = false;
                // Requests data that may have changed temporarily, then waits.
                farmServer.getServerPossData();
                scene = Scene.PossDataWait;

                break;

            // 一時的に増減させた可能性があるデータを要求するサーバ通信待機
            case Scene.PossDataWait:
                if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
                {
                    SetTouchEnable(false);
                    CommonFunc.Instance().debugLog("scene PossDataWait");
                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

                    scene = Scene.PopupInit;                // ポップアップ表示に移行
                }
                break;

            // 自分、相手の農園データを見終わった後のポップアップ初期化
            case Scene.PopupInit:
                SetTouchEnable(false);
                // Runs every frame while the scene remains PopupInit.
                checkPopup.checkMyPagePopup();
                break;

            // 自分、相手の農園データを見終わった後のポップアップ待機
            case Scene.PopupWait:
                // When a popup closes, the next frame returns to PopupInit to check for the next
                // one.
                if (popupHide)
                {
                    SetTouchEnable(false);
                    popupHide = false;
                    scene = Scene.PopupInit;
                }
                break;

            // 農園を生成
            case Scene.SetFarm:
                SetTouchEnable(false);
                AppManager.GetAppManager().loadAndServerObjActive(true);
                shortMenu.shortMenuActive(true, false);
                isActiveUpdateFlag = false;
                // Resets elapsed time and action count and records today's day for the weather
                // change check in Wait.
                elapsedUnixTime = 0;
                actionCount = 0; // アクションの累計
                // 天気予報の初期化
                weatherNowDay = System.DateTime.Now.Day;
                int[] stime = CommonFunc.Instance().splitDateTime(AppFunc.Instance().getGameData().m_serverRequestDttm, false);
                WeatherEnum farmKind = AppFunc.Instance().getGameData().m_farmWeatherKind;
                if (weatherInfoList.Count > 0)
                {
                    farmKind = weatherInfoList[0].forecast;

                    if (weatherChangeFlag && weatherInfoList.Count > 1)
                    {
                        farmKind = weatherInfoList[1].forecast;
                    }
                }
                // The sky gets the whole forecast list and the change flag.
                backSky.changeWeather(weatherInfoList, weatherChangeFlag);

                AppManager.GetAppManager().isActiveFarmMask(false);

                scene = Scene.Update;
                break;

            // 農園アップデート
            case Scene.Update:
                // Loading views are hidden, GUI and short menu shown; the next frame moves on to
                // UpdateMsk.
                SetTouchEnable(false);
                AppManager.GetAppManager().loadAndServerObjActive(false);
                CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                isActiveUpdateFlag = true;
                SetGUIActive(true);
                shortMenu.shortMenuActive(true,false);
                shortMenu.shortMenuViewActive(true);

                scene = Scene.UpdateMsk;
                break;

            case Scene.UpdateMsk:
                // Removes the load mask, hides the curtain, enables touch and plays any pending
                // trout level-ups once.
                AppManager.GetAppManager().loadMaskActive(false);
                scene = Scene.Wait;
                CurtainDefault3D.SetActive(false);
                SetTouchEnable(true);
                // トラウトレベルに動きをいれる
                troutLevelFlag = false;
                if (troutLevelIdxs.Count > 0) troutLevelFlag = true;
                setTroutLevelUp();
                break;

            case Scene.CancelInit:
                // Moves to UpdateMsk with touch disabled; UpdateMsk enables it on the next frame.
                AppManager.GetAppManager().loadMaskActive(false);
                scene = Scene.UpdateMsk;
                SetTouchEnable(false);
                CommonFunc.Instance().debugLog("CancelInit");
                scene = Scene.UpdateMsk;
                break;

            // 経過時間の計算と天気の日付変更
            case Scene.Wait:
                // サーバ取得時刻からの経過時間
                int[] reqTime = CommonFunc.Instance().splitDateTime(farmRequestTime, false);
                // Elapsed seconds since the farm request. Example: request at 12:00:00 and now
                // 12:01:30 gives 90; a negative result is set to 0.
                int farmRequestUnixTime = CommonFunc.Instance().getUnixTime(reqTime[0], reqTime[1], reqTime[2], reqTime[3], reqTime[4], reqTime[5]);
                DateTime dTime = System.DateTime.Now;
                int nowUnixTime = CommonFunc.Instance().getUnixTime(dTime.Year, dTime.Month, dTime.Day, dTime.Hour, dTime.Minute, dTime.Second);
                elapsedUnixTime = nowUnixTime - farmRequestUnixTime;
                if (elapsedUnixTime < 0)
                {
                    elapsedUnixTime = 0;
                }

                // The first day change after SetFarm sets weatherChangeFlag, which stays set, so
                // this runs once. The weather icon shows forecast entry 1, or Sunny with fewer
                // than two entries.
                if (!weatherChangeFlag)
                {
                    if (weatherNowDay != System.DateTime.Now.Day)
                    {
                        // 天気予報の当日消化
                        weatherChangeFlag = true;
                        weatherNowDay = System.DateTime.Now.Day;
                        WeatherEnum nextWeather = WeatherEnum.Sunny;
                        if (weatherInfoList.Count > 1)
                        {
                            nextWeather = weatherInfoList[1].forecast;
                        }
                        rightGUI.changeWeatherIcon(nextWeather);
                        int[] time = CommonFunc.Instance().splitDateTime(AppFunc.Instance().getGameData().m_serverRequestDttm, false);
                        backSky.changeWeather(weatherInfoList, weatherChangeFlag);
                    }
                }

                // Every gc_time seconds spent in Wait, garbage is collected and unused assets
                // unloaded.
                deltatimeGC += Time.deltaTime;
                if (deltatimeGC > gc_time)
                {
                    deltatimeGC = 0.0f;

                    GC.Collect();
                    Resources.UnloadUnusedAssets();
                }
                break;

            case Scene.ShowInit:
                SetTouchEnable(false);
                // Runs every frame while the scene remains ShowInit; ShowWait returns here when
                // showHide is set.
                checkShow.checkFarmShow();
                break;

            case Scene.ShowWait:
                if (showHide)
                {
                    SetTouchEnable(false);
                    showHide = false;
                    scene = Scene.ShowInit;
                }
                break;

            case Scene.ObjInit:
                // ObjInit passes through ObjWait to Wait in two frames, enabling touch on the
                // second.
                scene = Scene.ObjWait;
                SetTouchEnable(false);
                break;

            case Scene.ObjWait:
                SetTouchEnable(true);
                scene = Scene.Wait;
                break;
        }
    }


    /// <summary>
    /// Kind of action in progress, stored in inActionClass.
    /// </summary>
    public enum FarmObjClass
    {
        NONE = 0,      // なにもしない
        SOIL = 1,      // 土台アクション
        FIELD = 2,     // フィールドアクション
        CROP = 3,      // 作物アクション
        OBJECT = 4,    // オブジェクトアクション
    }
    /// <summary>
    /// Object edit mode read by OnActionEnd; None selects the non-object action path.
    /// </summary>
    public enum FarmObjectActionKind
    {
        None = 0,
        Setup = 1,
        Reverse = 2,
        Move = 3,
        Remove = 4,
    }
    /// <summary>
    /// States of Update's switch, stored in scene and baseScene.
    /// </summary>
    public enum Scene
    {
        Init = 0,
        AllWait = 1,
        MypageData = 2,
        MypageDataWait = 3,
        FarmDataInit = 4,
        FarmDataWait = 5,
        PossDataInit = 6,
        PossDataWait = 7,
        SetFarm = 8,          // 農園とサーバから得た情報を整合
        SaleSt = 9,
        SaleStWait = 10,
        PopupInit = 11,       // ポップアップ表示開始
        PopupWait = 12,       // ポップアップ表示終了待ち
        UpdateMsk = 13,       // 配置戻りなどで農園を更新
        Update = 14,          // 配置戻りなどで農園を更新
        CancelInit = 15,
        ShowInit = 16,
        ShowWait = 17,
        ObjInit = 18,
        ObjWait = 19,
        Wait = 20,            // TouchandRelease待機
        ServerWait = 21,
    }

}
