/*
 * Builds and runs an in-scene quick-menu overlay. It has a status strip with level, currency and
 * stamina, two corner buttons that open a grid menu or a log window, and modal panels for
 * agreements, settings and stamina recovery. Instantiate creates the host object, and Init scales
 * the window sizes to the screen, creates the sub-panels and leaves the object inactive.
 * setActive(true) builds every GUI object through InitView and setActive(false) destroys them
 * again, so the view exists only while shown. While active, Update regenerates stamina and
 * rewrites the status texts every frame. Presses reach the On...As handlers through delegates
 * attached in InitView; each handler switches on the button's id, toggles the BTN, MENU and NAVI
 * groups and the two curtains, blocks or restores touch in the MainFarm or myHome scene, and then
 * opens a panel or calls changeScene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System;

/// <summary>
/// Component that owns every object of the overlay. Instantiate names its GameObject
/// "ShortMenuMain", and setActive looks the object up by that exact name, so the two strings must
/// stay in step.
/// </summary>
public class ShortMenuMain : MonoBehaviour
{
    //	UI画像.
    public GameObject nullpopBG;
    /// <summary>
    /// Passed to setNinePlanePopWindow in InitView together with parentPopBG, matPopBG and the
    /// popup size. Only parentPopBG is positioned and destroyed afterwards; the list itself is
    /// never cleared in this class.
    /// </summary>
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    /// <summary>
    /// Created anew in every InitView and destroyed by setActive(false). matScrollBG and
    /// matCommentBG differ: Init creates each of them once and every later InitView reuses them.
    /// </summary>
    public Material matPopBG;
    //	粒上の画像.
    public List<GameObject> scrollBGs;
    public GameObject parentScrollBG;
    public Material matScrollBG;
    //	粒上の画像.
    public List<GameObject> commentBGs;
    /// <summary>
    /// InitView places it directly below parentScrollBG. Both are children of NAVI, so destroying
    /// NAVI removes them as well.
    /// </summary>
    public GameObject parentCommentBG;
    public Material matCommentBG;
    //	シーンマスク.
    public bool maskFlag;

    public bool initCreateFlag = true;

    /// <summary>
    /// OnMenuAs and OnNaviAs cast gui.id to this enum, so each id number that InitView gives a
    /// button must equal the member the button is meant to trigger. For example, warehouseBtn is
    /// created with 22, which is Warehouse. Renumbering a member without changing the matching
    /// Instantiate call sends that button to a different case.
    /// </summary>
    public enum MoveScene
    {
        Close = 0,		//		閉じる.

        MainFarm = 1,	//		畑へ移動.
        MyHome = 2,		//		自宅へ移動.
        Restaurant = 3,	//		よそのレストランへ移動.

        ShopNoCharge = 4,	//		無課金ショップへ移動.
        ShopCharge = 5,	//		有課金ショップへ移動.
        ShopGold = 6,		//		魔法石ショップへ移動.		
        Gacha = 7,		//		ガチャへ移動.
        Quest = 8,		//		依頼へ移動.
        Help = 9,		//		ヘルプへ移動.

        Debug = 10,		//		デバッグへ移動.
        UserAgreement = 11,	//		利用規約へ移動.
        Copyright = 12,	//		コピーライトへ移動.
        ActOnSettlementOfFunds = 13,	//		資金決済法へ移動.
        Support = 14,		//		サポートへ移動.
        ActOnSpecifiedCommercialTransactions = 15,	//		特定商取引法の表記へ移動.
        AudioSetting = 16,								//		音設定.
        TakeOver = 17,									//		引き継ぎ.
        AnimationSetting = 18,							//		エフェクト設定へ移動.

        Setting = 19,		//		設定へ移動.
        Shop = 20,			//		ショップへ移動.
        Circle = 21,		//		サークルへ移動.
        Warehouse = 22,		//		倉庫へ移動.
        Credit = 23,		//		クレジットへ移動.
        PushNotification = 24,					//		プッシュ通知へ移動.
        Prev = 25,		//		前へ.
        Next = 26,		//		次へ.
    }
    /// <summary>
    /// Update has cases only for UpdateMsk and Update. While scene holds SetInit or Wait, Update
    /// does nothing at all.
    /// </summary>
    public enum Scene
    {
        SetInit = 0,
        UpdateMsk = 1,
        Update = 2,
        Wait = 3,
    }
    /// <summary>
    /// Init sets UpdateMsk. The first frame the object is active moves it to Update, and from then
    /// on stamina and the status texts are refreshed every frame.
    /// </summary>
    public Scene scene;
    MoveScene moveScene;

    //	UserInfo.
    public GameObject gGUI;

    public GameObject nullObj;
    public GameObject titleObj;
    /// <summary>
    /// Seconds counted since the last stamina point was granted. Update compares its truncated
    /// value with apInterval and resets it to 0 on each grant. Nothing here resets it on hide or
    /// show, and Update does not run while the object is inactive, so time counted before hiding
    /// carries over once the overlay is shown again.
    /// </summary>
    public float apTempTime;
    /// <summary>
    /// Rebuilt in every InitView. An index into this array is also an index into rectUVs, because
    /// PackTextures returns one rect per input texture in input order. Inserting or removing a path
    /// therefore shifts every testRectNum number used below it.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// Atlas UV rects returned by PackTextures. getGUI3DRectArray picks entries from it by the
    /// indices in each testRectNum array.
    /// </summary>
    public UnityEngine.Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    public Material nullMaterial;
    /// <summary>
    /// A single rect covering the whole texture. It is used with nullMaterial for the invisible hit
    /// areas and the base planes.
    /// </summary>
    public UnityEngine.Rect[] nullUVs;
    /// <summary>
    /// These are fractions of the screen until Init multiplies them by m_screenRect; after that
    /// they hold GUI units. On a screen 640 wide, popBGWidth becomes 0.82981 × 640 ≈ 531.08. A
    /// second call to Init would multiply the already-scaled values again.
    /// </summary>
    public float popBGWidth = 0.82981f;
    public float popBGHeight = 0.95208f;
    public float scrollBGWidth = 0.75f;
    public float scrollBGHeight = 0.74791f;
    public float commentBGWidth = 1f;
    public float commentBGHeight = 0.17916f;
    /// <summary>
    /// Column and row positions of the menu grid, as fractions of the popup size. They are measured
    /// from the corner reached by moving half the width and half the height in the negative
    /// direction. The grid has four columns and three rows, and row 0 (0.75) lies farthest from
    /// that corner in y.
    /// </summary>
    public float[] listsPosX = new float[] { 0.2f, 0.4f, 0.6f, 0.8f };
    public float[] listsPosY = new float[] { 0.75f, 0.5f, 0.25f };

    //		ボタン類.
    public GameObject BTN { get; private set; }
    /// <summary>
    /// InitView creates BTN, STATUS, MENU and NAVI as children of gGUI, so shortMenuViewActive
    /// toggles all four at once. setActive(false) destroys them, and these properties then hold
    /// destroyed objects until the next InitView.
    /// </summary>
    public GameObject STATUS { get; private set; } //		ステータス類.
    public GameObject MENU { get; private set; }	//		メニュー類.
    public GameObject NAVI { get; private set; }	//		航海日誌.

    //	BTN.
    public GameObject closeBtn { get; private set; }
    /// <summary>
    /// Text object inside the log window. setNavi writes the first comment of the current navi kind
    /// into it.
    /// </summary>
    public GameObject naviComment { get; private set; }
    public GameObject naviCloseBtn { get; private set; }
    public GameObject mainFarmBtn { get; private set; }
    public GameObject myHomeBtn { get; private set; }
    public GameObject marriageBtn { get; private set; }
    public GameObject noChargeShopBtn { get; private set; }
    public GameObject chargeShopBtn { get; private set; }
    public GameObject goldShopBtn { get; private set; }
    public GameObject gachaBtn { get; private set; }
    public GameObject questBtn { get; private set; }
    public GameObject helpBtn { get; private set; }
    public GameObject userAgreementBtn { get; private set; }
    public GameObject copyrightBtn { get; private set; }
    public GameObject actOnSettlementOfFundsBtn { get; private set; }
    public GameObject supportBtn { get; private set; }
    public GameObject actOnSpecifiedCommercialTransactionsBtn { get; private set; }
    public GameObject audioSettingBtn { get; private set; }
    public GameObject takeOverBtn { get; private set; }
    public GameObject animationSettingBtn { get; private set; }
    public GameObject settingBtn { get; private set; }
    public GameObject creditBtn { get; private set; }
    public GameObject shopBtn { get; private set; }
    public GameObject circleBtn { get; private set; }
    public GameObject warehouseBtn { get; private set; }
    public GameObject pushNotificationBtn { get; private set; }
    public GameObject debugBtn { get; private set; }

    //	STATUS.
    public GameObject statusBG { get; private set; }
    public GameObject apText { get; private set; }
    public GameObject lvText { get; private set; }
    public GameObject marriageLvText { get; private set; }
    public GameObject farmLvText { get; private set; }
    public GameObject moneyNoChargeText { get; private set; }
    public GameObject moneyChargeText { get; private set; }
    /// <summary>
    /// Invisible hit areas over the stamina text and the paid-currency text. Their ids, 0 and 1,
    /// select the branches of OnStatusAs. The handlers hide both whenever a curtain goes up and
    /// show them again when it comes down.
    /// </summary>
    public GameObject apBtn { get; private set; }
    public GameObject moneyChargeBtn { get; private set; }
    /// <summary>
    /// Invisible plane with the status frame's size, pushed 9.5 units back on layer 0.
    /// detailBtnbase and menuBtnbase are built the same way behind the two corner buttons.
    /// </summary>
    public GameObject starusBgBase { get; private set; }
    public GameObject menuBtn { get; private set; }
    public GameObject detailBtn { get; private set; }
    public GameObject menuBtnbase { get; private set; }
    public GameObject detailBtnbase { get; private set; }
    /// <summary>
    /// Two planes made from the same atlas image (index 21), one on layer 0 and one on layer 10.
    /// Every handler here shows or hides the two together.
    /// </summary>
    public GameObject CurtainDefault3D { get; private set; }			//		カーテン.
    public GameObject CurtainDefault3DGUI { get; private set; }			//		カーテン.

    //	スタミナ回復.
    public ShortMenuApRecover shortMenuApRecover { get; private set; }
    /// <summary>
    /// Stamina recovery panels. Unlike the panels created in Init, these three are created again in
    /// every InitView.
    /// </summary>
    public ShortMenuApRecItemList shortMenuApRecItemList { get; private set; }
    public ShortMenuApRecItemDetail shortMenuApRecItemDetail { get; private set; }

    //	利用規約の表示用.
    public Agreement agreement { get; private set; }

    //	SE設定用.
    public AudioSetting audioSetting { get; private set; }

    //	設定用.
    public ShortMenuSetting shortMenuSetting { get; private set; }

    //	引継ぎ用.
    public TakeOverMenu takeOverMenu { get; private set; }
    /// <summary>
    /// Takeover panels receive this instance when Init creates them, and they live as long as the
    /// host object.
    /// </summary>
    public TakeOverIssueConfirm takeOverIssueConfirm { get; private set; }
    public TakeOverConfirm takeOverConfirm { get; private set; }
    public TakeOverInput takeOverInput { get; private set; }
    public TakeOverSuccess takeOverSuccess { get; private set; }

    public DataReDownloadConfirm dataReDownloadConfirm { get; private set; }

    //	エフェクト設定用.
    public AnimationSetting animationSetting { get; private set; }

    //	クレジット画面用.
    public CreditTitle creditTitle { get; private set; }

    //	プッシュ通知設定画面.
    public PushNotificationPopup pushNotificationPopup { get; private set; }

    //	ユーザー名変更確認ダイアログ提示開始.
    public ChangeConfirmName changeConfirmName { get; private set; }
    #region インスタンス化(Instantiate)

    /// <summary>
    /// Creates the host GameObject with this component, runs Init once and returns the component.
    /// Init leaves the object inactive, so a caller must call setActive(true) to build and show the
    /// view.
    /// </summary>
    public static ShortMenuMain Instantiate()
    {
        GameObject gm = new GameObject("ShortMenuMain");
        gm.AddComponent(typeof(ShortMenuMain));
        gm.GetComponent<ShortMenuMain>().Init();
        return gm.GetComponent<ShortMenuMain>();
    }

    /// <summary>
    /// One-time setup. It scales the window sizes to the screen, creates the scroll and comment
    /// materials, and creates the panels that must outlive show and hide cycles. The GUI objects
    /// themselves are not built here; InitView builds them later.
    /// </summary>
    public void Init()
    {
        //	UI画像.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        // Each size field is scaled in place, so its value changes meaning here from a fraction to
        // GUI units.
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        //		プレハブを扱う配列を初期化.		
        popBGs = new List<GameObject>();

        scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        scrollBGs = new List<GameObject>();
        // Created once here and reused by every InitView. setActive(false) destroys matPopBG but
        // not these two, so they persist across hide and show.
        matScrollBG = CommonFunc.Instance().createMaterial(1.0f);

        commentBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        commentBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        commentBGs = new List<GameObject>();
        matCommentBG = CommonFunc.Instance().createMaterial(1.0f);
        // These panels are created before any view exists. The handlers in OnMenuAs can use
        // agreement and shortMenuSetting on every show without recreating them.
        agreement = Agreement.Instantiate();

        audioSetting = AudioSetting.Instantiate();

        takeOverMenu = TakeOverMenu.Instantiate(this);
        takeOverIssueConfirm = TakeOverIssueConfirm.Instantiate(this);
        takeOverConfirm = TakeOverConfirm.Instantiate(this);
        takeOverInput = TakeOverInput.Instantiate(this);
        takeOverSuccess = TakeOverSuccess.Instantiate(this);

        animationSetting = AnimationSetting.Instantiate();

        shortMenuSetting = ShortMenuSetting.Instantiate(this);

        dataReDownloadConfirm = DataReDownloadConfirm.Instantiate(this);

        creditTitle = CreditTitle.Instantiate(this);

        pushNotificationPopup = PushNotificationPopup.Instantiate(this);

        changeConfirmName = ChangeConfirmName.Instantiate(this);
        // Deactivating here stops Update from running before InitView has created lvText and the
        // other texts that the Update case dereferences.
        scene = Scene.UpdateMsk;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys the atlas and both GUI materials, then runs the hide path. That path destroys the
    /// same three objects again along with the group roots, parentPopBG, matPopBG and the curtains.
    /// </summary>
    public void OnDestroy()
    {
        UnityEngine.Object.Destroy(texMain);
        UnityEngine.Object.Destroy(baseMaterial);
        UnityEngine.Object.Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// Showing builds the entire view through InitView, and hiding destroys its objects. Every show
    /// therefore loads, packs and creates everything again rather than reusing the last view.
    /// </summary>
    public void setActive(bool isActive)
    {
        if (isActive == false)
        {
            // GameObject.Find returns only active objects. If the host is already inactive,
            // nothing is deactivated here, but the destruction below still runs.
            GameObject gameObject1 = GameObject.Find("ShortMenuMain");
            if (gameObject1 != null)
            {
                gameObject1.SetActive(isActive);
                gameObject.SetActive(isActive);
            }

        }
        else
        {
            gameObject.SetActive(isActive);
        }
        if (isActive == false)
        {
            UnityEngine.Object.Destroy(texMain);
            UnityEngine.Object.Destroy(baseMaterial);
            UnityEngine.Object.Destroy(baseTextMaterial);
            // Destroying a group root removes all its children. parentScrollBG, parentCommentBG
            // and naviComment go with NAVI, and the grid buttons and the title go with MENU.
            UnityEngine.Object.Destroy(BTN);
            UnityEngine.Object.Destroy(STATUS);
            UnityEngine.Object.Destroy(MENU);
            UnityEngine.Object.Destroy(NAVI);
            UnityEngine.Object.Destroy(parentPopBG);
            UnityEngine.Object.Destroy(matPopBG);
            UnityEngine.Object.Destroy(CurtainDefault3D);
            UnityEngine.Object.Destroy(CurtainDefault3DGUI);
        }
        else
        {
            // InitView runs first, and unused assets are unloaded afterwards. By then texBase no
            // longer references the source textures, so only the packed atlas still holds their
            // images.
            InitView();
            UnityEngine.Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

    /// <summary>
    /// Builds the whole view in a fixed order. It packs the atlas, creates the menu popup and its
    /// grid, the status strip, the two corner buttons, the log window, the curtains and finally the
    /// recovery panels. Later steps read positions and scales of earlier objects, for example
    /// parentPopBG's position and statusBG's scale, so the order cannot be rearranged freely.
    /// </summary>
    public void InitView()
    {
        AppGameData g_data = AppFunc.Instance().getGameData();
        AppUserData u_data = AppFunc.Instance().getUserData();
        // One delegate object of each kind serves every object created below. Its fields are
        // assigned before a group of buttons and set back to null after it, so each group is
        // handed only the handlers meant for it.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> gTextBaseDelegateDefine = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> gTextureBaseDelegateDefine = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 nullVec = new Vector3(0.0f, 0.0f, 0.0f);

        //	GUIからの座標の影響を受けなくする.
        gGUI = new GameObject("gGUI");
        // Every group root hangs under gGUI, so one SetActive on gGUI shows or hides all of them.
        // The curtains are parented elsewhere.
        gGUI.transform.parent = this.transform;
        BTN = new GameObject("BTN");
        BTN.transform.parent = gGUI.transform;
        STATUS = new GameObject("STATUS");
        STATUS.transform.parent = gGUI.transform;
        MENU = new GameObject("MENU");
        MENU.transform.parent = gGUI.transform;
        NAVI = new GameObject("NAVI");
        NAVI.transform.parent = gGUI.transform;

        //	UI関連の生成.
        parentPopBG = new GameObject("parentPopBG");
        // The popup sits under MENU, so hiding MENU also hides the popup background.
        parentPopBG.transform.parent = MENU.transform;
        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = NAVI.transform;
        parentCommentBG = new GameObject("parentCommentBG");
        parentCommentBG.transform.parent = NAVI.transform;
        initCreateFlag = false;

        #region	パスの取得.
        //		テクスチャパスの取得.
        textureImagePaths = new string[] {													//		テクスチャのパスを取得(beまだ使われていない画像を含む).
        "Image/null",						//		連番指定するパス.
		"Image/GUI/Button/button_011_0",						//		011	ボタン	戻る	閉じる.
        "Image/GUI/Button/button_011_1",						//		011	ボタン	戻る	閉じる.
		"Image/GUI/Button/button_143_0",						//		143	ボタン	畑に行くボタン	畑へ移動.
        "Image/GUI/Button/button_143_1",						//		143	ボタン	畑に行くボタン	畑へ移動.自宅.
        "Image/GUI/Button/button_144_0",						//		144	ボタン	自宅に行くボタン	自宅へ移動.
        "Image/GUI/Button/button_144_1",						//		144	ボタン	自宅に行くボタン	自宅へ移動.
        "Image/GUI/Button/button_145_0",						//		145	ボタン	レストランに行くボタン	よそのレストランへ移動.
        "Image/GUI/Button/button_145_1",						//		145	ボタン	レストランに行くボタン	よそのレストランへ移動.	
        "Image/null",						//		146	ボタン	無課金を始めるボタン	無課金ショップへ移動.
        "Image/null",						//		147	ボタン	課金を始めるボタン	有課金ショップへ移動.
        "Image/null",						//		148	ボタン	魔法石を使うボタン	魔法石ショップへ移動.
        "Image/null",						//		未使用.
        "Image/null",						//		未使用.
        "Image/null",						//		未使用.
        "Image/GUI/Button/button_149_0",						//		149	ボタン	ガチャボタン	ガチャへ移動.
        "Image/GUI/Button/button_149_1",						//		149	ボタン	ガチャボタン	ガチャへ移動.
		"Image/GUI/Button/button_150_0",						//		150	ボタン	冒険の依頼ボタン	依頼へ移動.
        "Image/GUI/Button/button_150_1",						//		150	ボタン	冒険の依頼ボタン	依頼へ移動.
        "Image/GUI/Button/button_151_0",						//		151	ボタン	依頼の受注ボタン	休憩.
        "Image/GUI/Button/button_151_1",						//		151	ボタン	依頼の受注ボタン	休憩.
        "Image/black_alpha",						//		黒画像	黒の半透明の四角画像.
		"Image/GUI/Parts/parts_041",						//		041	枠	フレンドステータス枠	ステータスウィンドウ.
		"Image/GUI/Button/button_085_0",						//		085	ボタン	ダーイズ回復ボタン	ダーイズ回復ボタン.
        "Image/GUI/Button/button_085_1",						//		085	ボタン	ダーイズ回復ボタン	ダーイズ回復ボタン.
        "Image/GUI/Button/button_086_0",						//		086	ボタン	ジュエル回復ボタン	ジュエル回復ボタン.
        "Image/GUI/Button/button_086_1",						//		086	ボタン	ジュエル回復ボタン	ジュエル回復ボタン.
        "Image/null",						//		049	枠	装飾枠	ゲームのメインメニュー.
		"Image/GUI/Button/button_090_0",						//		090	ボタン	花火画像 右下部分メニューオープンボタン. 1
        "Image/GUI/Button/button_090_0",						//		090	ボタン	花火画像 右下部分メニューオープンボタン. 2
        "Image/GUI/Button/button_185_0",						//		185	ボタン	サークルボタン	サークルへ移動.
        "Image/GUI/Button/button_185_1",						//		185	ボタン	サークルボタン	サークルへ移動.
        "Image/GUI/Button/button_186_0",						//		186	ボタン	マイゲームボタン	倉庫へ移動.
        "Image/GUI/Button/button_186_1",						//		186	ボタン	マイゲームボタン	倉庫へ移動.
        "Image/GUI/Button/button_187_0",						//		187	ボタン	マルチゲームボタン	コンテンツ画像.
        "Image/GUI/Button/button_187_1",						//		187	ボタン	マルチゲームボタン	未使用.
        "Image/GUI/Button/button_188_0",						//		188	ボタン	ディスカバーボタン	プッシュ通知.
        "Image/GUI/Button/button_188_1",						//		188	ボタン	ディスカバーボタン	未使用.
        "Image/GUI/Button/button_189_0",						//		189	ボタン	お知らせボタン	お知らせ.
        "Image/GUI/Button/button_189_1",						//		189	ボタン	お知らせボタン	お知らせ.
        "Image/GUI/Button/button_190_0",						//		190	ボタン	ファームへ移動するボタン.
        "Image/GUI/Button/button_190_1",						//		190	ボタン	ファームへ移動するボタン.	利用規約.
		"Image/GUI/Button/button_191_0",						//		191	ボタン	ファームの中へ移動するボタン.
        "Image/GUI/Button/button_191_1",						//		191	ボタン	ファームの中へ移動するボタン.	運営会社概要.
		"Image/GUI/Button/button_192_0",						//		192	ボタン	リセットボタン	リセットボタン.
        "Image/GUI/Button/button_192_1",						//		192	ボタン	リセットボタン	サポート.
        "Image/null",						//		193	枠	丸枠	アイコン枠.
		"Image/null",						//		194	枠	適正表示	適正表示.
		"Image/GUI/Button/button_247_0",						//		247	ボタン	友達ボタン	友達ボタン.
        "Image/GUI/Button/button_247_1",						//		247	ボタン	友達ボタン	友達ボタン.
        "Image/GUI/Button/button_248_0",						//		248	ボタン	注意書き	注意書き.
        "Image/GUI/Button/button_248_1",						//		248	ボタン	注意書き	注意書き.
        "Image/GUI/Button/button_249_0",						//		249	ボタン	設定メニュー	ゲーム設定.
        "Image/GUI/Button/button_249_1",						//		249	ボタン	設定メニュー	ゲーム設定.
        "Image/GUI/Button/button_250_0",						//		250	ボタン	豆知識	豆知識.
        "Image/GUI/Button/button_250_1",						//		250	ボタン	豆知識	豆知識.
        "Image/GUI/Button/button_265_0",						//		261	ボタン	冒険の依頼ボタン	依頼へ移動.
        "Image/GUI/Button/button_265_1",						//		261	ボタン	冒険の依頼ボタン	依頼へ移動.
         "Image/GUI/Parts/parts_134",						//		102	ボタン	簡易航海日誌	簡易航海日誌.
         "Image/GUI/Button/button_090_0",						//		090	ボタン	花火画像 右下部分メニューオープンボタン. 1
         "Image/GUI/Button/button_090_0"						//		090	ボタン	花火画像 右下部分メニューオープンボタン. 2
        };

        #endregion	パスの取得.
        // Each path is loaded in array order, so texBase[i] belongs to textureImagePaths[i].
        // PackTextures keeps that order, and so does rectUVs[i].
        texBase = new Texture2D[textureImagePaths.Length];
        for (int v = 0; v < textureImagePaths.Length; v++)
        {
            texBase[v] = (Texture2D)Resources.Load(textureImagePaths[v]);
        }
        //		画像を連番に張り付ける.
        texMain = new Texture2D(0, 0);
        // Packs with 1 pixel of padding, a maximum atlas size of 4096, and the atlas left
        // readable.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);//		連番画像を張り付ける.

        //		上は指定された画像をメガテクスチャ化し、メガテクスチャのUVを返している.
        //		texMainは生成したメガテクスチャ、rectUVsが画像にアクセスするためのUV座標.

        //		GUIマテリアルの割り当て.
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        // The atlas becomes the main texture of a white, fully opaque material. A UV rect from
        // rectUVs then selects one image on it.
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        // Drops the per-image references once they are packed. Afterwards only the atlas holds the
        // image data.
        for (int v = 0; v < textureImagePaths.Length; v++)
        {
            texBase[v] = null;
        }

        //		ウィンドウの生成.
        AppTextureData t_data = AppFunc.Instance().getTextureData();

        //		マテリアル.
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        // Builds the menu popup from the "window_016" entries of the texture data at popBGWidth ×
        // popBGHeight, on layer 15, under parentPopBG. parentPopBG is then moved to GUI position
        // (0.5, 0.5), the same style of argument that later puts closeBtn at (1, 1).
        CommonFunc.Instance().setNinePlanePopWindow(t_data.popPath["window_016"], t_data.popTexture["window_016"], popBGWidth, popBGHeight, 15/*対象のレイヤー*/, 1.0f, popBGs, t_data.popRcUvs["window_016"], parentPopBG, g_data.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, gTextureBaseDelegateDefine);
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 0f));


        // Loaded material for invisible planes. Together with nullUVs it is used for apBtn,
        // moneyChargeBtn and the three base planes.
        nullMaterial = (Material)Resources.Load("Image/Materials/3DMaterialNull");
        nullUVs = new UnityEngine.Rect[1];
        nullUVs[0] = new UnityEngine.Rect(0.0f, 0.0f, 1.0f, 1.0f);
        //		マテリアルにテクスチャ画像をアタッチ.
        UnityEngine.Rect[] testUvRects = new UnityEngine.Rect[1];
        int[] testRectNum = new int[1];
        // The freshly allocated int[1] holds 0, so nullpopBG uses rect 0, the "Image/null" entry.
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);

        nullpopBG = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        nullpopBG.transform.parent = MENU.transform;
        // From here on, baseMaterial is the shared material of the first created renderer, and all
        // later atlas buttons receive that material. setActive(false) destroys this reassigned
        // material, not the one built on the lines above.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        //		テキスト用プレハブの生成.
        nullObj = GUI3DTextBase.Instantiate(0, "", nullVec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, 10, Color.black, gTextBaseDelegateDefine);
        nullObj.layer = 2;			//		Ignore Raycastに.
        nullObj.transform.parent = MENU.transform;
        // The shared material of the text template is reused for every status text and for
        // naviComment.
        baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        testUvRects = new UnityEngine.Rect[1];
        // Index 58 in textureImagePaths and rectUVs. Changing the path list changes which image
        // this picks.
        testRectNum = new int[] {
        58//	タイトル「メニュー」.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        titleObj = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        titleObj.transform.position = parentPopBG.transform.position;
        // The first move goes from the popup centre to its top-left corner. The next moves right
        // by the title's full width and down by half its height. For a title 100 wide and 40 high,
        // its centre ends 100 in and 20 down from that corner, and 0.0001 in front of the popup.
        titleObj.transform.Translate(-popBGWidth / 2.0f, popBGHeight / 2.0f, 0.0f);
        float tX = titleObj.transform.localScale.x;
        float tY = -titleObj.transform.localScale.y / 2.0f;
        titleObj.transform.Translate(tX, tY, -0.0001f);
        titleObj.layer = 15;								//		15レイヤーに割り当て.
        // With its collider off, the title takes no touches even though it lies over the popup on
        // the same layer.
        titleObj.GetComponent<MeshCollider>().enabled = false;
        titleObj.transform.parent = MENU.transform;

        //		メニューボタンの生成.
        gTextureBaseDelegateDefine.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        // Until these handlers are cleared, each created button gets OnBtnDown, OnBtnUp and
        // OnBtnExit for the pressed look and OnMenuAs for its action.
        gTextureBaseDelegateDefine.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        gTextureBaseDelegateDefine.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        gTextureBaseDelegateDefine.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnMenuAs);

        #region メニューボタン.
        testUvRects = new UnityEngine.Rect[2];
        // Each button takes two atlas entries. OnBtnDown switches to the second with
        // ChangeTexture(1), and OnBtnUp and OnBtnExit switch back with ChangeTexture(0).
        testRectNum = new int[] {
        1,
        2,//	閉じるボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 0 is MoveScene.Close. OnMenuAs then just shows BTN again after hiding the menu.
        closeBtn = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        closeBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, parentPopBG.transform.position.z));
        // Moves the button half its own width and height inward from GUI position (1, 1), so its
        // corner meets that corner rather than its centre.
        closeBtn.transform.Translate(-(closeBtn.transform.localScale.x / 2.0f), -(closeBtn.transform.localScale.y / 2.0f), 0.0f);
        closeBtn.layer = 15;
        closeBtn.transform.parent = MENU.transform;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        3,//	畑に行くボタン.
        4,//	畑に行くボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 1 is MoveScene.Main Farm. The button sits in column 0, row 0 of the grid.
        mainFarmBtn = GUI3DTextureBase.Instantiate(1, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        mainFarmBtn.transform.position = parentPopBG.transform.position;
        mainFarmBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[0];
        tY = popBGHeight * listsPosY[0];
        // Offset from the popup's corner. With popBGWidth 531 and popBGHeight 457, column 0 is 531
        // × 0.2 = 106.2 across and row 0 is 457 × 0.75 = 342.75 up. The z step of -0.0001 puts the
        // button in front of the popup.
        mainFarmBtn.transform.Translate(tX, tY, -0.0001f);
        mainFarmBtn.transform.parent = MENU.transform;
        mainFarmBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        7,//		レストランボタン.
        8,//	レストランボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 3 is MoveScene.Restaurant, so this button loads the "Friend" scene. It sits in column
        // 1, row 0.
        marriageBtn = GUI3DTextureBase.Instantiate(3, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        marriageBtn.transform.position = parentPopBG.transform.position;
        marriageBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[1];
        tY = popBGHeight * listsPosY[0];
        marriageBtn.transform.Translate(tX, tY, -0.0001f);
        marriageBtn.transform.parent = MENU.transform;
        marriageBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        5,//	自室ボタン.
        6,//	自室ボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 2 is MoveScene.MyHome. It sits in column 2, row 0.
        myHomeBtn = GUI3DTextureBase.Instantiate(2, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        myHomeBtn.transform.position = parentPopBG.transform.position;
        myHomeBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[2];
        tY = popBGHeight * listsPosY[0];
        myHomeBtn.transform.Translate(tX, tY, -0.0001f);
        myHomeBtn.transform.parent = MENU.transform;
        myHomeBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        54,//		倉庫ボタン.
        55,//	倉庫ボタン.
		};

        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 22 is MoveScene.Warehouse. It sits in column 3, the last column of row 0.
        warehouseBtn = GUI3DTextureBase.Instantiate(22, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        warehouseBtn.transform.position = parentPopBG.transform.position;
        warehouseBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[3];
        tY = popBGHeight * listsPosY[0];
        warehouseBtn.transform.Translate(tX, tY, -0.0001f);
        warehouseBtn.transform.parent = MENU.transform;
        warehouseBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        17,//		依頼ボタン.
        18,//	依頼ボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 8 is MoveScene.Quest. It sits in column 0, row 1.
        questBtn = GUI3DTextureBase.Instantiate(8, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        questBtn.transform.position = parentPopBG.transform.position;
        questBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[0];
        tY = popBGHeight * listsPosY[1];
        questBtn.transform.Translate(tX, tY, -0.0001f);
        questBtn.transform.parent = MENU.transform;
        questBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        52,//		サークルボタン.
        53,//	サークルボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 21 is MoveScene.Circle. Its slot, column 1 of row 1, is the same one gachaBtn uses.
        circleBtn = GUI3DTextureBase.Instantiate(21, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        circleBtn.transform.position = parentPopBG.transform.position;
        circleBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[1];
        tY = popBGHeight * listsPosY[1];
        circleBtn.transform.Translate(tX, tY, -0.0001f);
        circleBtn.transform.parent = MENU.transform;
        circleBtn.layer = 15;
        // circleBtn starts hidden, so only gachaBtn is visible and touchable in the shared slot.
        circleBtn.SetActive(false);

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        15,//		ガチャボタン.
        16,//	ガチャボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 7 is MoveScene.Gacha. It sits in column 1, row 1, together with the hidden circleBtn.
        gachaBtn = GUI3DTextureBase.Instantiate(7, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        gachaBtn.transform.position = parentPopBG.transform.position;
        gachaBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[1];
        tY = popBGHeight * listsPosY[1];
        gachaBtn.transform.Translate(tX, tY, -0.0001f);
        gachaBtn.transform.parent = MENU.transform;
        gachaBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        50,//		ショップボタン.
        51,//	ショップボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 20 is MoveScene.Shop. It sits in column 2, row 1.
        shopBtn = GUI3DTextureBase.Instantiate(20, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        shopBtn.transform.position = parentPopBG.transform.position;
        shopBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[2];
        tY = popBGHeight * listsPosY[1];
        shopBtn.transform.Translate(tX, tY, -0.0001f);
        shopBtn.transform.parent = MENU.transform;
        shopBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        19,//		ヘルプボタン.
        20,//	ヘルプボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 9 is MoveScene.Help. It sits in column 3, row 1.
        helpBtn = GUI3DTextureBase.Instantiate(9, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        helpBtn.transform.position = parentPopBG.transform.position;
        helpBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[3];
        tY = popBGHeight * listsPosY[1];
        helpBtn.transform.Translate(tX, tY, -0.0001f);
        helpBtn.transform.parent = MENU.transform;
        helpBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        48,//		設定ボタン.
        49,//		設定ボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 19 is MoveScene.Setting, which opens shortMenuSetting rather than changing scene. It
        // sits in column 0, row 2.
        settingBtn = GUI3DTextureBase.Instantiate(19, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        settingBtn.transform.position = parentPopBG.transform.position;
        settingBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[0];
        tY = popBGHeight * listsPosY[2];
        settingBtn.transform.Translate(tX, tY, -0.0001f);
        settingBtn.transform.parent = MENU.transform;
        settingBtn.layer = 15;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        30,//		ファームへ移動するボタン.
        31,//	ファームへ移動するボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 11 is MoveScene.UserAgreement, which opens the agreement panel. It sits in column 2,
        // row 2. No button is created for columns 1 and 3 of that row.
        userAgreementBtn = GUI3DTextureBase.Instantiate(11, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        userAgreementBtn.transform.position = parentPopBG.transform.position;
        userAgreementBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
        tX = popBGWidth * listsPosX[2];
        tY = popBGHeight * listsPosY[2];
        userAgreementBtn.transform.Translate(tX, tY, -0.0001f);
        userAgreementBtn.transform.parent = MENU.transform;
        userAgreementBtn.layer = 15;




        // Clearing the handlers means the status strip built next gets no press-look handlers and
        // no menu action.
        gTextureBaseDelegateDefine.onDown = null;
        gTextureBaseDelegateDefine.onUp = null;
        gTextureBaseDelegateDefine.onExit = null;
        gTextureBaseDelegateDefine.onUpAsButton = null;

        // The menu starts hidden. OnBtnAs case 1 shows it.
        MENU.SetActive(false);
        #endregion メニューボタン.

        #region ステータス画面.
        // Font size shared by all six status texts.
        int paramFontSize = 50;
        testUvRects = new UnityEngine.Rect[1];
        testRectNum = new int[] {
        22,//		ステータスBG.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Built while every delegate field is null, so the frame reacts to no touch handler.
        statusBG = GUI3DTextureBase.Instantiate(6, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        statusBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0, 0, parentPopBG.transform.position.z));
        Vector3 trans = new UnityEngine.Vector3(statusBG.transform.localScale.x / 2.0f, statusBG.transform.localScale.y / 2.0f, 0);
        // Moves from GUI position (0, 0) by half the frame's size, so the frame's corner rather
        // than its centre sits at that origin.
        statusBG.transform.Translate(trans.x, trans.y, 0);
        statusBG.transform.parent = STATUS.transform;
        statusBG.layer = 15;

        // The collider is disabled so the frame does not catch touches meant for apBtn and
        // moneyChargeBtn in front of it.
        statusBG.GetComponent<MeshCollider>().enabled = false;

        // Starts as the level. The first Update replaces it with the integer average of
        // marriyLevel and level.
        string text = u_data.m_user.level.ToString();
        lvText = GUI3DTextBase.Instantiate(0, text, nullVec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, paramFontSize, Color.black, gTextBaseDelegateDefine, baseTextMaterial);
        lvText.transform.position = statusBG.transform.position;
        // Each text is placed at a fraction of the frame width measured from its left edge. For a
        // frame 600 wide, 0.1126 gives -300 + 67.56 = -232.44 from the frame centre. The fractions
        // 0.1126 to 0.9015 place the six texts left to right.
        float posX = -statusBG.transform.localScale.x / 2.0f + statusBG.transform.localScale.x * 0.1126f;
        lvText.transform.Translate(posX, 0.0f, -0.0001f);
        lvText.layer = 15;
        lvText.transform.parent = STATUS.transform;

        text = u_data.m_user.marriyLevel.ToString();
        marriageLvText = GUI3DTextBase.Instantiate(0, text, nullVec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, paramFontSize, Color.black, gTextBaseDelegateDefine, baseTextMaterial);
        marriageLvText.transform.position = statusBG.transform.position;
        posX = -statusBG.transform.localScale.x / 2.0f + statusBG.transform.localScale.x * 0.2425f;
        marriageLvText.transform.Translate(posX, 0.0f, -0.0001f);
        marriageLvText.layer = 15;
        marriageLvText.transform.parent = STATUS.transform;

        text = u_data.m_user.level.ToString();
        farmLvText = GUI3DTextBase.Instantiate(0, text, nullVec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, paramFontSize, Color.black, gTextBaseDelegateDefine, baseTextMaterial);
        farmLvText.transform.position = statusBG.transform.position;
        posX = -statusBG.transform.localScale.x / 2.0f + statusBG.transform.localScale.x * 0.3637f;
        farmLvText.transform.Translate(posX, 0.0f, -0.0001f);
        farmLvText.layer = 15;
        farmLvText.transform.parent = STATUS.transform;

        // Holds only "/" until the first Update writes "ap/apMax".
        text = "/";
        apText = GUI3DTextBase.Instantiate(0, text, nullVec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, paramFontSize, Color.black, gTextBaseDelegateDefine, baseTextMaterial);
        apText.transform.position = statusBG.transform.position;
        posX = -statusBG.transform.localScale.x / 2.0f + statusBG.transform.localScale.x * 0.5092f;
        apText.transform.Translate(posX, 0.0f, -0.0001f);
        apText.layer = 15;
        apText.transform.parent = STATUS.transform;

        text = u_data.m_user.money.ToString();
        moneyNoChargeText = GUI3DTextBase.Instantiate(0, text, nullVec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, paramFontSize, Color.black, gTextBaseDelegateDefine, baseTextMaterial);
        moneyNoChargeText.transform.position = statusBG.transform.position;
        posX = -statusBG.transform.localScale.x / 2.0f + statusBG.transform.localScale.x * 0.7032f;
        moneyNoChargeText.transform.Translate(posX, 0.0f, -0.0001f);
        moneyNoChargeText.layer = 15;
        moneyNoChargeText.transform.parent = STATUS.transform;

        text = u_data.m_user.gold.ToString();
        moneyChargeText = GUI3DTextBase.Instantiate(0, text, nullVec, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, paramFontSize, Color.black, gTextBaseDelegateDefine, baseTextMaterial);
        moneyChargeText.transform.position = statusBG.transform.position;
        posX = -statusBG.transform.localScale.x / 2.0f + statusBG.transform.localScale.x * 0.9015f;
        moneyChargeText.transform.Translate(posX, 0.0f, -0.0001f);
        moneyChargeText.layer = 15;
        moneyChargeText.transform.parent = STATUS.transform;

        // Only the action handler is set here, so the two status hit areas change no texture on
        // press; OnStatusAs does all of their work.
        gTextureBaseDelegateDefine.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnStatusAs);

        testUvRects = new UnityEngine.Rect[1];
        testRectNum = new int[] {
        0,
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(nullUVs, testRectNum);
        // Id 0 sends a release to OnStatusAs case 0, which opens stamina recovery.
        apBtn = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, "Image/null", nullMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        apBtn.transform.position = apText.transform.position;
        // The text was placed 0.0001 in front of the frame, so this +0.0002 leaves the hit area
        // 0.0001 behind the frame plane.
        apBtn.transform.Translate(0.0f, 0.0f, 0.0002f);
        // Sized to 14.97% of the frame width and 58.33% of its height, around the stamina text.
        // moneyChargeBtn below uses 14.75% of the width.
        apBtn.transform.localScale = new Vector3(statusBG.transform.localScale.x * 0.1497f, statusBG.transform.localScale.y * 0.5833f, 1.0f);
        apBtn.layer = 15;
        apBtn.transform.parent = STATUS.transform;

        testUvRects = new UnityEngine.Rect[1];
        testRectNum = new int[] {
        0,
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(nullUVs, testRectNum);
        // Id 1 sends a release to OnStatusAs case 1, which opens the paid-currency shop tab.
        moneyChargeBtn = GUI3DTextureBase.Instantiate(1, new UnityEngine.Vector3(0, 0, 0), testUvRects, "Image/null", nullMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        moneyChargeBtn.transform.position = moneyChargeText.transform.position;
        moneyChargeBtn.transform.Translate(0.0f, 0.0f, 0.0002f);
        moneyChargeBtn.transform.localScale = new Vector3(statusBG.transform.localScale.x * 0.1475f, statusBG.transform.localScale.y * 0.5833f, 1.0f);
        moneyChargeBtn.layer = 15;
        moneyChargeBtn.transform.parent = STATUS.transform;

        // Cleared so the base plane below is created without the status action.
        gTextureBaseDelegateDefine.onUpAsButton = null;

        testUvRects = new UnityEngine.Rect[1];
        testRectNum = new int[] {
        0,
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(nullUVs, testRectNum);
        starusBgBase = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, "Image/null", nullMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        starusBgBase.transform.position = statusBG.transform.position;
        starusBgBase.transform.localScale = statusBG.transform.localScale;
        // Pushed 9.5 units behind the frame, on layer 0 instead of the touch layer 15.
        starusBgBase.transform.Translate(0.0f, 0.0f, 9.5f);
        starusBgBase.layer = 0;
        starusBgBase.transform.parent = STATUS.transform;

        #endregion ステータス画面.

        #region	ボタン画像.
        //		タッチ方法は、ボタンにアタッチされたスクリプト(GUI3DTextureBase)に記述された関数で取り扱います.
        gTextureBaseDelegateDefine.onUpAsButton = null;
        // The corner buttons get the press look and OnBtnAs, which opens the log window (id 0) or
        // the grid menu (id 1).
        gTextureBaseDelegateDefine.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        gTextureBaseDelegateDefine.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        gTextureBaseDelegateDefine.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        gTextureBaseDelegateDefine.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBtnAs);

        testUvRects = new UnityEngine.Rect[2];
        // Indices 25 and 26 of the path list, used as the normal and pressed images of detailBtn.
        testRectNum = new int[] {
        25,//	花火画像 新着メニューオープンボタン.
		26,//	花火画像 新着メニューオープンボタン.
		};

        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 0 is OnBtnAs case 0, which opens NAVI and calls setNavi.
        detailBtn = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        detailBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 0f, parentPopBG.transform.position.z));
        tX = -(detailBtn.transform.localScale.x / 2.0f);
        tY = (detailBtn.transform.localScale.y / 4.0f);
        // Moves left by half its width from GUI position (1, 0) and up by a quarter of its height.
        // The button therefore hangs partly past that edge.
        detailBtn.transform.Translate(tX, tY, 0);
        detailBtn.layer = 15;
        detailBtn.transform.parent = BTN.transform;

        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        23,//	花火画像 右下部分メニューオープンボタン.
		24,//	花火画像 右下部分メニューオープンボタン.
		};

        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 1 is OnBtnAs case 1, which opens MENU.
        menuBtn = GUI3DTextureBase.Instantiate(1, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        menuBtn.transform.position = detailBtn.transform.position;
        tX = -(menuBtn.transform.localScale.x);
        tY = 0f;
        // Shifted left by one full width of its own, so it sits beside detailBtn at the same
        // height.
        menuBtn.transform.Translate(tX, tY, 0);
        menuBtn.layer = 15;
        menuBtn.transform.parent = BTN.transform;

        //		タッチ方法は、ボタンにアタッチされたスクリプト(GUI3DTextureBase)に記述された関数で取り扱います.
        gTextureBaseDelegateDefine.onDown = null;
        // Cleared so the base planes and the log window panels are created without handlers.
        gTextureBaseDelegateDefine.onUp = null;
        gTextureBaseDelegateDefine.onExit = null;
        gTextureBaseDelegateDefine.onUpAsButton = null;

        testUvRects = new UnityEngine.Rect[1];
        testRectNum = new int[] {
        0
		};

        testUvRects = CommonFunc.Instance().getGUI3DRectArray(nullUVs, testRectNum);
        // Copies detailBtn's position and scale and is pushed 9.5 back on layer 0, like
        // starusBgBase.
        detailBtnbase = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, "Image/null", nullMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        detailBtnbase.transform.position = detailBtn.transform.position;
        detailBtnbase.transform.localScale = detailBtn.transform.localScale;
        detailBtnbase.transform.Translate(0.0f, 0.0f, 9.5f);
        detailBtnbase.layer = 0;
        detailBtnbase.transform.parent = BTN.transform;

        testUvRects = new UnityEngine.Rect[1];
        testRectNum = new int[] {
        0
		};

        testUvRects = CommonFunc.Instance().getGUI3DRectArray(nullUVs, testRectNum);
        menuBtnbase = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, "Image/null", nullMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        menuBtnbase.transform.position = menuBtn.transform.position;
        menuBtnbase.transform.localScale = menuBtn.transform.localScale;
        menuBtnbase.transform.Translate(0.0f, 0.0f, 9.5f);
        menuBtnbase.layer = 0;
        menuBtnbase.transform.parent = BTN.transform;

        #endregion	ボタン画像.


        #region 航海日誌.

        // Builds the log window from the "window_038" scroll entries at scrollBGWidth ×
        // scrollBGHeight, on layer 15, under parentScrollBG.
        CommonFunc.Instance().setOnePlanePopWindow(t_data.scrollPath["window_038"], t_data.scrollTexture["window_038"], scrollBGWidth, scrollBGHeight, 15/*対象のレイヤー*/, this.scrollBGs, this.parentScrollBG, g_data.m_ScaleGUI, matScrollBG, FilterMode.Point, true, gTextureBaseDelegateDefine);
        parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 1f, parentPopBG.transform.position.z));
        // Starting at GUI position (0.5, 1), moves down by half its height so the window's top
        // edge meets that position.
        parentScrollBG.transform.Translate(0.0f, -(scrollBGHeight / 2), 0);
        // The comment box uses the "window_037" entries at the full commentBGWidth.
        CommonFunc.Instance().setOnePlanePopWindow(t_data.scrollPath["window_037"], t_data.scrollTexture["window_037"], commentBGWidth, commentBGHeight, 15/*対象のレイヤー*/, this.commentBGs, this.parentCommentBG, g_data.m_ScaleGUI, matCommentBG, FilterMode.Point, true, gTextureBaseDelegateDefine);
        parentCommentBG.transform.position = parentScrollBG.transform.position;
        // Moving down by half the scroll height plus half the comment height stacks the box right
        // under the window. With heights of 0.74791H and 0.17916H, the two together span 0.92707H
        // from the top.
        parentCommentBG.transform.Translate(0.0f, -(scrollBGHeight / 2) - commentBGHeight / 2, 0);


        // Anchored upper-left and left-aligned, so the text grows right and down from where it is
        // placed.
        naviComment = GUI3DTextBase.Instantiate(0, "", nullVec, UnityEngine.TextAnchor.UpperLeft, TextAlignment.Left, 52, Color.black, gTextBaseDelegateDefine, baseTextMaterial);
        naviComment.transform.position = parentCommentBG.transform.position;
        naviComment.transform.Translate(-commentBGWidth / 2f, commentBGHeight / 2f, -0.0001f);
        tX = commentBGWidth * 0.005f;
        tY = -commentBGHeight * 0.05f;
        // After moving to the box's top-left corner, the text is inset by 0.5% of the box width
        // and 5% of its height. For a box 640 × 86, that inset is 3.2 across and 4.3 down.
        naviComment.transform.Translate(tX, tY, 0);
        naviComment.layer = 15;
        naviComment.transform.parent = NAVI.transform;

        // The log window's close button gets the press look and OnNaviAs.
        gTextureBaseDelegateDefine.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        gTextureBaseDelegateDefine.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        gTextureBaseDelegateDefine.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        gTextureBaseDelegateDefine.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNaviAs);
        testUvRects = new UnityEngine.Rect[2];
        testRectNum = new int[] {
        1,
        2,//	閉じるボタン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Id 0 is MoveScene.Close, the only case OnNaviAs handles. It goes in the same top-right
        // corner position as closeBtn.
        naviCloseBtn = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        naviCloseBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, parentPopBG.transform.position.z));
        naviCloseBtn.transform.Translate(-(naviCloseBtn.transform.localScale.x / 2.0f), -(naviCloseBtn.transform.localScale.y / 2.0f), 0.0f);
        naviCloseBtn.layer = 15;
        naviCloseBtn.transform.parent = NAVI.transform;

        // Cleared so the curtains below are created without handlers.
        gTextureBaseDelegateDefine.onDown = null;
        gTextureBaseDelegateDefine.onUp = null;
        gTextureBaseDelegateDefine.onExit = null;
        gTextureBaseDelegateDefine.onUpAsButton = null;
        // The log window starts hidden. OnBtnAs case 0 shows it.
        NAVI.SetActive(false);
        #endregion

        testUvRects = new UnityEngine.Rect[1];
        testRectNum = new int[] {
        21,//		カーテン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Parented to this.transform rather than gGUI, so shortMenuViewActive leaves the curtains
        // alone. It is scaled by getScreenCurtain and moved 9.5 toward the viewer.
        CurtainDefault3D = GUI3DTextureBase.Instantiate(-1, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, -9.5f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 0;
        CurtainDefault3D.transform.parent = this.transform;
        CurtainDefault3D.SetActive(false);

        testUvRects = new UnityEngine.Rect[1];
        testRectNum = new int[] {
        21,//		カーテン.
		};
        testUvRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, testRectNum);
        // Same image and placement as CurtainDefault3D, but on layer 10.
        CurtainDefault3DGUI = GUI3DTextureBase.Instantiate(-1, new UnityEngine.Vector3(0, 0, 0), testUvRects, textureImagePaths[testRectNum[0]], baseMaterial, g_data.m_ScaleGUI, gTextureBaseDelegateDefine, GUIDefine.GUIAnchor.MiddleCenter, false);
        CurtainDefault3DGUI.transform.Translate(0.0f, 0.0f, -9.5f);
        CurtainDefault3DGUI.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3DGUI.layer = 10;
        CurtainDefault3DGUI.transform.parent = this.transform;
        CurtainDefault3DGUI.SetActive(false);

        // Created last, after the group roots and buttons they may use exist. They are recreated
        // on every show.
        shortMenuApRecover = ShortMenuApRecover.Instantiate(this);
        shortMenuApRecItemList = ShortMenuApRecItemList.Instantiate(this);
        shortMenuApRecItemDetail = ShortMenuApRecItemDetail.Instantiate(this);
    }
    #endregion インスタンス化(Instantiate)

    /// <summary>
    /// A one-frame UpdateMsk step comes first. After it, each Update frame adds elapsed time to the
    /// stamina timer, grants points, and rewrites every status text from the current user data.
    /// </summary>
    private void Update()
    {
        switch (scene)
        {
            case Scene.UpdateMsk:
                // Spends the first active frame doing nothing but moving to Update.
                scene = Scene.Update;
                break;

            case Scene.Update:

                #region	表示切替.
                AppUserData u_data = AppFunc.Instance().getUserData();
                apTempTime += Time.deltaTime;
                // Both sides add apUpdateDttm, so the test is (int)apTempTime >= apInterval. With
                // apInterval 300, a point is granted in the first frame after 300 whole seconds
                // have been counted. At most one point is granted per frame.
                if (u_data.m_user.apUpdateDttm + (int)apTempTime >= u_data.m_user.apUpdateDttm + u_data.m_user.apInterval)
                {
                    apTempTime = 0.0f;
                    // The increment is capped at apMax. At 50 of 50, setAp still runs with 50, and
                    // the timestamp still advances.
                    int aptemp = u_data.m_user.ap + 1;
                    if (aptemp > u_data.m_user.apMax)
                    {
                        aptemp = u_data.m_user.apMax;
                    }
                    u_data.m_user.setAp(aptemp);
                    // Advances the stored timestamp by exactly one interval rather than to the
                    // current time. Time beyond the interval within that frame is dropped because
                    // apTempTime goes back to 0.
                    u_data.m_user.setApUpdateDttm(u_data.m_user.apUpdateDttm + u_data.m_user.apInterval);
                }

                // Shows the truncated average of the two levels. With marriyLevel 5 and level 8,
                // (5 + 8) / 2.0 = 6.5 gives "6".
                lvText.GetComponent<GUI3DTextBase>().ChangeText(((int)((u_data.m_user.marriyLevel + u_data.m_user.level) / 2.0f)).ToString());
                marriageLvText.GetComponent<GUI3DTextBase>().ChangeText(u_data.m_user.marriyLevel.ToString());
                farmLvText.GetComponent<GUI3DTextBase>().ChangeText(u_data.m_user.level.ToString());
                moneyNoChargeText.GetComponent<GUI3DTextBase>().ChangeText(u_data.m_user.money.ToString());
                moneyChargeText.GetComponent<GUI3DTextBase>().ChangeText(u_data.m_user.gold.ToString());
                // Produces text such as "37/50".
                apText.GetComponent<GUI3DTextBase>().ChangeText(u_data.m_user.ap.ToString() + "/" + u_data.m_user.apMax.ToString());
                #endregion	表示切替.
                break;
        }
    }

    //	イベント系.
    #region	ボタン・メニュー.
    public void OnBtnDown(GUI3DTextureBase gui)
    {			//		押した瞬間に動く.
        // Shows the pressed image, the second of the two entries given at creation.
        gui.ChangeTexture(1);
    }

    /// <summary>
    /// OnBtnUp and OnBtnExit both restore the first image, so dragging off a held button also ends
    /// the pressed look.
    /// </summary>
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Handles a release on a grid button or the menu's close button. It first undoes what OnBtnAs
    /// case 1 did: it restores touch in the current scene, shows the status hit areas, and hides
    /// MENU and both curtains. Then it dispatches on the id. Scene cases show the loading
    /// indicator, set selections in the game data and call changeScene. Panel cases block touch
    /// again and raise a panel.
    /// </summary>
    public void OnMenuAs(GUI3DTextureBase gui)
    {		//		クリックした時に.
        gui.ChangeTexture(0);
        AppGameData g_data = AppFunc.Instance().getGameData();
        AppUserData u_data = AppFunc.Instance().getUserData();
        // Touch is restored only for MainFarm, through the object named "Base", and for myHome,
        // through "myHomeRoom". In other scenes this step does nothing.
        if ("MainFarm" == Application.loadedLevelName)
        {
            GameObject gameobj = GameObject.Find("Base");
            if (gameobj)
            {
                gameobj.GetComponent<MainFarmBase>().SetTouchEnable(true);
                gameobj.GetComponent<MainFarmBase>().SetGUIActive(true);
            }
        }
        else if ("myHome" == Application.loadedLevelName)
        {
            GameObject gameobj = GameObject.Find("myHomeRoom");
            if (gameobj)
            {
                gameobj.GetComponent<myHomeRoom>().touchChecker.enable = true;
            }
        }
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        apBtn.SetActive(true);
        moneyChargeBtn.SetActive(true);

        MENU.SetActive(false);
        CurtainDefault3D.SetActive(false);
        CurtainDefault3DGUI.SetActive(false);
        // The id cast to MoveScene picks the branch. An id with no case, such as 0 only after this
        // step or Prev and Next, leaves the menu closed with BTN still hidden.
        switch ((MoveScene)gui.id)
        {
            // Brings the corner buttons back, which OnBtnAs had hidden.
            case MoveScene.Close:
                BTN.SetActive(true);
                break;

            case MoveScene.MainFarm:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                // Selects the user's own farm before loading MainFarm.
                g_data.setSelectFarmType(FarmType.Own);
                g_data.setSelectUserId(u_data.m_user.id);
                BTN.SetActive(false);
                CommonFunc.Instance().changeScene("MainFarm", true, true);
                break;
            case MoveScene.Restaurant:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                // The Restaurant id sets the friend list kind and loads the "Friend" scene.
                AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
                BTN.SetActive(false);
                CommonFunc.Instance().changeScene("Friend", true, true);
                break;

            case MoveScene.MyHome:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                // Clears the home and profile kinds so myHome opens in its default state.
                g_data.setHomeKind(HomeKind.None);
                g_data.setProfileKind(ProfileKind.None);
                BTN.SetActive(false);
                CommonFunc.Instance().changeScene("myHome", true, true);
                break;

            // 倉庫.
            case MoveScene.Warehouse:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                // Warehouse reuses the myHome scene. It sets the home kind to Warehouse and the
                // warehouse tab to Crop.
                g_data.setHomeKind(HomeKind.Warehouse);
                g_data.setProfileKind(ProfileKind.None);
                g_data.setWarehouseKind(WarehouseKind.Crop);
                BTN.SetActive(false);
                // Only when myHomeRoom is already present, the main camera's setUpdate is called
                // before the scene reloads.
                GameObject gmRoom = GameObject.Find("myHomeRoom");
                if (gmRoom)
                {
                    ((Component)MainCamera.GetMainCamera()).GetComponent<MainCamera>().setUpdate();
                }
                CommonFunc.Instance().changeScene("myHome", true, true);
                break;

            case MoveScene.Quest:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                g_data.setQuestKind(QuestKind.Own);
                // Unlike the other scene changes, Quest, Gacha, Help and Debug leave BTN shown.
                BTN.SetActive(true);
                CommonFunc.Instance().changeScene("Quest", true, true);
                break;

            // サークル.
            case MoveScene.Circle:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                // Opens the circle category view for the user's own circle index and id.
                g_data.setCircleKind(CircleKind.Category);
                g_data.setSelectCircleIdx(u_data.m_user.circleIdx);
                g_data.setSelectUserId(u_data.m_user.id);
                BTN.SetActive(false);
                CommonFunc.Instance().changeScene("Circle", true, true);
                break;

            case MoveScene.Gacha:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                BTN.SetActive(true);
                // Sets the gacha kind to -1 before loading Gacha.
                g_data.setGachaKind(-1);
                CommonFunc.Instance().changeScene("Gacha", true, true);
                break;
            case MoveScene.Shop:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                // The general shop opens with no shop kind selected, on the New tab.
                g_data.setShopKind(ShopKind.None);
                g_data.setShopTabKind(ShopTabKind.New);
                BTN.SetActive(false);
                CommonFunc.Instance().changeScene("Shop", true, true);
                break;

            case MoveScene.Help:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                CommonFunc.Instance().changeScene("Help", true, true);
                BTN.SetActive(true);
                break;
            // All five document ids share one path. They block scene touch again, raise the
            // curtains, hide MENU, and then show the agreement panel with the title and page
            // chosen by the inner switch.
            case MoveScene.UserAgreement:
            case MoveScene.Copyright:
            case MoveScene.ActOnSettlementOfFunds:
            case MoveScene.Support:
            case MoveScene.ActOnSpecifiedCommercialTransactions:
                // OnMenuAs re-enabled touch at its top, so this disables it again while the panel
                // is open.
                if ("MainFarm" == Application.loadedLevelName)
                {
                    GameObject gameobj = GameObject.Find("Base");
                    if (gameobj)
                    {
                        gameobj.GetComponent<MainFarmBase>().SetTouchEnable(false);
                        gameobj.GetComponent<MainFarmBase>().SetGUIActive(false);
                    }
                }
                else if ("myHome" == Application.loadedLevelName)
                {
                    GameObject gameobj = GameObject.Find("myHomeRoom");
                    if (gameobj)
                    {
                        gameobj.GetComponent<myHomeRoom>().touchChecker.enable = false;
                    }
                }

                apBtn.SetActive(false);
                moneyChargeBtn.SetActive(false);

                // MENU is shown and hidden again in the same call, so the net result is MENU
                // hidden and both curtains shown.
                MENU.SetActive(true);
                CurtainDefault3D.SetActive(true);
                CurtainDefault3DGUI.SetActive(true);
                MENU.SetActive(false);
                agreement.setActive(true);

                // Each id maps to a title and an HTML page name passed to agreement.setInfo.
                switch ((MoveScene)gui.id)
                {
                    case MoveScene.UserAgreement:
                        {
                            agreement.setInfo("利用規約", "userAgreement.html");
                            break;
                        }

                    case MoveScene.Copyright:
                        {
                            agreement.setInfo("コピーライト", "copyright.html");
                            break;
                        }

                    case MoveScene.ActOnSettlementOfFunds:
                        {
                            agreement.setInfo("資金決済法に基づく表示", "actOnSettlementOfFunds.html");
                            break;
                        }
                    case MoveScene.Support:
                        {
                            agreement.setInfo("サポート", "support.html");
                            break;
                        }

                    case MoveScene.ActOnSpecifiedCommercialTransactions:
                        {
                            agreement.setInfo("特定商取引法の表記", "actOnSpecifiedCommercialTransactions.html");
                            break;
                        }
                }

                // A fresh delegate object is built on every open, giving the panel's end button
                // its own press-look handlers and a close action.
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> gTextureBaseDelegateDefine = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                gTextureBaseDelegateDefine.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(agreement.OnBtnDown);
                gTextureBaseDelegateDefine.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(agreement.OnBtnExit);
                gTextureBaseDelegateDefine.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(agreement.OnBtnUp);
                // Closing hides the panel and shows MENU again, with the curtains still up. The
                // user then returns through the menu's close button, which runs OnMenuAs with id
                // 0.
                gTextureBaseDelegateDefine.onUpAsButton = (GUI3DTextureBase g) =>
                {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    agreement.Hide();
                    MENU.SetActive(true);
                };

                agreement.ChangeEndBtnFunc(gTextureBaseDelegateDefine);
                agreement.Rise();

                break;
            // Follows the same blocking steps as the document case, then opens shortMenuSetting
            // with its current values loaded through setInfo.
            case MoveScene.Setting:
                if ("MainFarm" == Application.loadedLevelName)
                {
                    GameObject gameobj = GameObject.Find("Base");
                    if (gameobj)
                    {
                        gameobj.GetComponent<MainFarmBase>().SetTouchEnable(false);
                        gameobj.GetComponent<MainFarmBase>().SetGUIActive(false);
                    }
                }
                else if ("myHome" == Application.loadedLevelName)
                {
                    GameObject gameobj = GameObject.Find("myHomeRoom");
                    if (gameobj)
                    {
                        gameobj.GetComponent<myHomeRoom>().touchChecker.enable = false;
                    }
                }

                apBtn.SetActive(false);
                moneyChargeBtn.SetActive(false);

                MENU.SetActive(true);
                CurtainDefault3D.SetActive(true);
                CurtainDefault3DGUI.SetActive(true);
                MENU.SetActive(false);
                shortMenuSetting.setActive(true);
                shortMenuSetting.setInfo();
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> gTextureBaseDelegateDefine2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                gTextureBaseDelegateDefine2.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(shortMenuSetting.OnBtnDown);
                gTextureBaseDelegateDefine2.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(shortMenuSetting.OnBtnExit);
                gTextureBaseDelegateDefine2.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(shortMenuSetting.OnBtnUp);
                // On close, the animation flag is compared with its value at open time. A change
                // is saved and makes the game restart at the Title scene. With no change, the
                // panel hides and MENU returns.
                gTextureBaseDelegateDefine2.onUpAsButton = (GUI3DTextureBase g) =>
                {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    bool isMoveScene = false;
                    if (shortMenuSetting.initAnimaFlag != shortMenuSetting.animaFlag)
                    {
                        isMoveScene = true;

                        if ("MainFarm" == Application.loadedLevelName)
                        {
                            GameObject gameobj = GameObject.Find("Base");
                            if (gameobj)
                            {
                                // In MainFarm, clears isActiveUpdateFlag on the Base object before
                                // leaving the scene.
                                gameobj.GetComponent<MainFarmBase>().isActiveUpdateFlag = false;
                            }
                        }

                        // The new flag goes into the in-memory setting first, so the saved file
                        // and the game data agree.
                        g_data.m_animationSetting.animationFlag = shortMenuSetting.animaFlag;
                        string dir = Application.persistentDataPath;
                        XmlSerializer serializer = new XmlSerializer(typeof(FarmAnimationSetting));
                        // Overwrites a file named "farmAnimationSetting" in persistentDataPath
                        // (append is false), written as UTF-8 XML by XmlSerializer.
                        StreamWriter sw = new StreamWriter(dir + "/farmAnimationSetting", false, System.Text.Encoding.UTF8);		//		設定ファイルを書き出す.
                        serializer.Serialize(sw, g_data.m_animationSetting);
                        sw.Close();

                        CommonFunc.Instance().changeScene("Title", true, true);
                    }
                    // Hiding the panel happens only when no restart was started.
                    if (isMoveScene == false)
                    {
                        shortMenuSetting.Hide();
                        MENU.SetActive(true);
                    }
                };

                shortMenuSetting.ChangeEndBtnFunc(gTextureBaseDelegateDefine2);
                shortMenuSetting.Rise();
                break;
            // Blocks scene touch, hides the status hit areas and MENU, and raises the curtains,
            // but raises no panel in this method.
            case MoveScene.Credit:
                if ("MainFarm" == Application.loadedLevelName)
                {
                    GameObject gameobj = GameObject.Find("Base");
                    if (gameobj)
                    {
                        gameobj.GetComponent<MainFarmBase>().SetTouchEnable(false);
                        gameobj.GetComponent<MainFarmBase>().SetGUIActive(false);
                    }
                }
                else if ("myHome" == Application.loadedLevelName)
                {
                    GameObject gameobj = GameObject.Find("myHomeRoom");
                    if (gameobj)
                    {
                        gameobj.GetComponent<myHomeRoom>().touchChecker.enable = false;
                    }
                }

                apBtn.SetActive(false);
                moneyChargeBtn.SetActive(false);

                MENU.SetActive(true);
                CurtainDefault3D.SetActive(true);
                CurtainDefault3DGUI.SetActive(true);
                MENU.SetActive(false);
                break;
            // Shows the loading indicator and loads the "Debug" scene, leaving BTN shown.
            case MoveScene.Debug:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                CommonFunc.Instance().changeScene("Debug", true, true);
                BTN.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Handles a release on one of the two corner buttons. It blocks touch in the current scene,
    /// hides the corner buttons and status hit areas, raises both curtains, and then opens the log
    /// window (id 0) or the grid menu (id 1).
    /// </summary>
    public void OnBtnAs(GUI3DTextureBase gui)
    {
        CommonFunc.Instance().debugLog(gui.id);
        gui.ChangeTexture(0);
        AppGameData g_data = AppFunc.Instance().getGameData();
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        // Touch is blocked here and restored by OnNaviAs or OnMenuAs when the window or menu
        // closes.
        if ("MainFarm" == Application.loadedLevelName)
        {
            GameObject gameobj = GameObject.Find("Base");
            if (gameobj)
            {
                gameobj.GetComponent<MainFarmBase>().SetTouchEnable(false);
                gameobj.GetComponent<MainFarmBase>().SetGUIActive(false);
            }
        }
        else if ("myHome" == Application.loadedLevelName)
        {
            GameObject gameobj = GameObject.Find("myHomeRoom");
            if (gameobj)
            {
                gameobj.GetComponent<myHomeRoom>().touchChecker.enable = false;
            }
        }
        switch (gui.id)
        {
            case 0:
                // The loading indicator is turned off rather than on, since no scene change
                // follows.
                CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                BTN.SetActive(false);
                NAVI.SetActive(true);
                CurtainDefault3D.SetActive(true);
                CurtainDefault3DGUI.SetActive(true);
                apBtn.SetActive(false);
                moneyChargeBtn.SetActive(false);
                // NAVI is made active before setNavi fills its texture and comment text.
                setNavi();
                break;

            case 1:
                CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                BTN.SetActive(false);
                MENU.SetActive(true);
                CurtainDefault3D.SetActive(true);
                CurtainDefault3DGUI.SetActive(true);
                apBtn.SetActive(false);
                moneyChargeBtn.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Handles a release on the two invisible status hit areas. These were created with no
    /// press-look handlers, so no ChangeTexture happens here, and the tap sound plays only in case
    /// 1 or through apRecoverBtnActive.
    /// </summary>
    public void OnStatusAs(GUI3DTextureBase gui)
    {
        CommonFunc.Instance().debugLog(gui.id);
        AppGameData g_data = AppFunc.Instance().getGameData();

        switch (gui.id)
        {
            case 0:
                // Shows the loading indicator, then opens the recovery window, which also blocks
                // touch and raises the curtains.
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                setApRecoverWindow();
                break;
            case 1:
                // Opens the shop on the Gold kind and the New tab after blocking touch in the
                // current scene.
                SingletonAudio<SoundPlayer>.instance.playSE("tap");
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                if ("MainFarm" == Application.loadedLevelName)
                {
                    GameObject gameobj = GameObject.Find("Base");
                    if (gameobj)
                    {
                        gameobj.GetComponent<MainFarmBase>().SetTouchEnable(false);
                        gameobj.GetComponent<MainFarmBase>().SetGUIActive(false);
                    }
                }
                else if ("myHome" == Application.loadedLevelName)
                {
                    GameObject gameobj = GameObject.Find("myHomeRoom");
                    if (gameobj)
                    {
                        gameobj.GetComponent<myHomeRoom>().touchChecker.enable = false;
                    }
                }
                g_data.setShopKind(ShopKind.Gold);
                g_data.setShopTabKind(ShopTabKind.New);
                CommonFunc.Instance().changeScene("Shop", true, true);
                break;
        }
    }

    /// <summary>
    /// Closes the log window. It restores scene touch, shows the status hit areas, hides NAVI and
    /// both curtains, and on id 0 shows the corner buttons again.
    /// </summary>
    public void OnNaviAs(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        AppGameData g_data = AppFunc.Instance().getGameData();
        if ("MainFarm" == Application.loadedLevelName)
        {
            GameObject gameobj = GameObject.Find("Base");
            if (gameobj)
            {
                gameobj.GetComponent<MainFarmBase>().SetTouchEnable(true);
                gameobj.GetComponent<MainFarmBase>().SetGUIActive(true);
            }
        }
        else if ("myHome" == Application.loadedLevelName)
        {
            GameObject gameobj = GameObject.Find("myHomeRoom");
            if (gameobj)
            {
                gameobj.GetComponent<myHomeRoom>().touchChecker.enable = true;
            }
        }
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        apBtn.SetActive(true);
        moneyChargeBtn.SetActive(true);
        NAVI.SetActive(false);
        CurtainDefault3D.SetActive(false);
        CurtainDefault3DGUI.SetActive(false);
        // Only Close has a case, so BTN returns only for id 0. naviCloseBtn is created with id 0.
        switch ((MoveScene)gui.id)
        {
            case MoveScene.Close:
                BTN.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Raises the curtain state first and then the panel, so touch is already blocked when
    /// shortMenuApRecover appears.
    /// </summary>
    public void setApRecoverWindow()
    {
        apRecoverBtnActive(true);
        shortMenuApRecover.setActive(true);

        shortMenuApRecover.Rise();
    }

    /// <summary>
    /// true opens the modal state and false closes it: scene touch, the status hit areas and BTN
    /// are set to the opposite of isActive, and the curtains to isActive. The tap sound plays only
    /// when opening.
    /// </summary>
    public void apRecoverBtnActive(bool isActive)
    {
        if (isActive)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
        }
        if ("MainFarm" == Application.loadedLevelName)
        {
            GameObject gameobj = GameObject.Find("Base");
            if (gameobj)
            {
                gameobj.GetComponent<MainFarmBase>().SetTouchEnable(!isActive);
                gameobj.GetComponent<MainFarmBase>().SetGUIActive(!isActive);
            }
        }
        else if ("myHome" == Application.loadedLevelName)
        {
            GameObject gameobj = GameObject.Find("myHomeRoom");
            if (gameobj)
            {
                // Logs the value written to touchChecker.enable.
                CommonFunc.Instance().debugLog(!isActive);
                gameobj.GetComponent<myHomeRoom>().touchChecker.enable = !isActive;
            }
        }

        apBtn.SetActive(!isActive);
        moneyChargeBtn.SetActive(!isActive);
        BTN.SetActive(!isActive);
        CurtainDefault3D.SetActive(isActive);
        CurtainDefault3DGUI.SetActive(isActive);
    }

    /// <summary>
    /// Shows or hides the corner buttons and status hit areas. In MainFarm it acts only when
    /// farmGUIRiseFlg is true, so a plain call there changes nothing. In every other scene it
    /// always applies.
    /// </summary>
    public void shortMenuActive(bool isActive, bool farmGUIRiseFlg = false)
    {
        if ("MainFarm" == Application.loadedLevelName)
        {
            if (farmGUIRiseFlg == true)
            {
                // Unity's overloaded equality treats a destroyed object as null, so these checks
                // skip the objects setActive(false) has destroyed.
                if (this.apBtn != null)
                {
                    this.apBtn.SetActive(isActive);
                }
                if (this.moneyChargeBtn)
                {
                    this.moneyChargeBtn.SetActive(isActive);
                }
                if (this.BTN != null)
                {
                    this.BTN.SetActive(isActive);
                }
                if (this.detailBtn)
                {
                    // detailBtn is a child of BTN, so its own flag is set here as well as through
                    // BTN.
                    this.detailBtn.SetActive(isActive);
                }
            }
        }
        else
        {
            if (this.apBtn != null)
            {
                this.apBtn.SetActive(isActive);
            }
            if (this.moneyChargeBtn)
            {
                this.moneyChargeBtn.SetActive(isActive);
            }
            if (this.BTN != null)
            {
                this.BTN.SetActive(isActive);
            }
            if (this.detailBtn)
            {
                this.detailBtn.SetActive(isActive);
            }
        }
    }

    /// <summary>
    /// Fills the log window for the current navi kind. It resets the scroll texture to
    /// "window_038", applies the detail texture for m_naviKind, and shows the first comment in that
    /// kind's list. An empty list makes naviComments[0] throw ArgumentOutOfRangeException.
    /// </summary>
    public void setNavi()
    {
        AppGameData g_data = AppFunc.Instance().getGameData();
        AppTextureData t_data = AppFunc.Instance().getTextureData();
        CommonFunc.Instance().debugLog(g_data.m_naviKind);
        List<string> naviComments = new List<string>();
        scrollBGs[0].GetComponent<GUI3DTextureBase>().ChangeMaterialTexture(t_data.scrollTexture["window_038"], null);
        // The navi kind is passed as its integer value.
        scrollBGs[0].GetComponent<GUI3DTextureBase>().setDlNaviDetailTexture((int)g_data.m_naviKind);
        naviComments = g_data.m_appNavi[g_data.m_naviKind];
        // Only element 0 is shown; the list may hold more comments than that.
        naviComment.GetComponent<GUI3DTextBase>().ChangeText(naviComments[0]);
    }


    //	表示切り替え.
    public void shortMenuViewActive(bool isActive)
    {
        // A destroyed component compares equal to null under Unity's overloaded operator, so the
        // toggle is skipped after destruction. Only gGUI is affected; the curtains sit outside it.
        if (this != null)
        {
            gGUI.SetActive(isActive);
        }
    }
    #endregion
}
