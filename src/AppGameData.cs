/*
 * Holds one shared set of client-side game state: which screen, tab or mode each area of the app
 * is showing, the current selections, user settings, and master data tables parsed into typed
 * lists. Most screen state is a property with a private setter, so other code changes it only
 * through the paired set method. The constructor seeds most fields with a starting value, often -1
 * or a None member to mark "not set yet". The setApp methods take rows as an IList of IDictionary,
 * empty a target list that defaults to the matching field, and refill it row by row, giving each
 * absent or null key a default before parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//個人的に共有なデータを保存
public partial class AppGameData
{
    //計測用
    public float m_OnceProcessTimeMillsec;
    /// <summary>
    /// The constructor does not set the four timing fields, so the floats start at 0 and the
    /// strings start as empty.
    /// </summary>
    public float m_AllProcessTimeMillsec;
    public string m_OnceProcessTime = string.Empty;
    public string m_AllProcessTime = string.Empty;

    //全体共通情報
    public bool m_loadingFlag;                  //ローディング暗転の強制表示チェック

    /// <summary>
    /// The constructor sets both version strings to "0", not null or empty.
    /// </summary>
    public string m_invit_version;//フレ招待バージョン
    public string m_ad_version;       //Tapjoy広告バージョン

    /// <summary>
    /// The constructor sets rev and revDl to -1 and lastDlPath to empty, so a real revision of 0
    /// can be told apart from the unset state.
    /// </summary>
    public AppRevision m_appRevision;       //アプリデータリビジョン
    public bool m_maintenanceFlag;             //メンテナンスフラグ
    public string m_maintenanceText;    //メンテナンス文

    /// <summary>
    /// The constructor does not set this, so it holds default(DateTime) until something assigns it.
    /// </summary>
    public DateTime m_maintenanceEDdttm;//メンテナンス終了時刻

    public bool m_appUpdateFlag;             //App更新促進フラグ

    /// <summary>
    /// Starts as a one-element list holding TutorialKind.Tuto_None, not as an empty list.
    /// </summary>
    public List<TutorialKind> m_tutoKinds;

    /// <summary>
    /// The constructor creates this with constVer set to -1.
    /// </summary>
    public ConstVersion m_constVersion;       //アプリデータリビジョン

    /// <summary>
    /// The constructor sets it to new DateTime(), which equals DateTime.MinValue, until a real
    /// start time is stored.
    /// </summary>
    public DateTime m_StartTime;        //話クラウドした時間 チュートリアル終了までの時間用

    public float m_screen_width;        //画面横解像度
    public float m_screen_height;       //画面縦解像度
    /// <summary>
    /// setInitRect stores the caller's array reference itself, so later edits the caller makes to
    /// that array also show up here.
    /// </summary>
    public Rect[] m_initUV;               //UVチェック用


    /// <summary>
    /// Rect is a struct, so setScreenRect and setScreenGUIRect store a copy; changing the caller's
    /// Rect afterwards has no effect here.
    /// </summary>
    public Rect m_screenRect { get; private set; }//画面自身のRect
    public Rect m_screenGUIRect { get; private set; }//画面自身のRect
    public void setScreenRect( Rect rc ) { this.m_screenRect = rc; }
    public void setScreenGUIRect( Rect rc ) { this.m_screenGUIRect = rc; }
    public void setInitRect( Rect[] rc ) { this.m_initUV = rc; }

    /// <summary>
    /// Kept exactly as the string the caller passes; nothing here parses it into a DateTime.
    /// </summary>
    public string m_serverRequestDttm;  //サーバにリクエストしたDataTimeを保存
    public void setServerRequestDttm( string m_serverRequestDttm ) { this.m_serverRequestDttm = m_serverRequestDttm; }

    /// <summary>
    /// The constructor does not set this, so it stays 0 until setScaleGUI or a direct assignment
    /// gives it a value.
    /// </summary>
    public float m_ScaleGUI;                      //GUI描画のサイズを調整するための値 iPhone5,5s以下を基準にしている
    public void setScaleGUI( float m_ScaleGUI ) { this.m_ScaleGUI = m_ScaleGUI; }

    /// <summary>
    /// Starts as WeatherEnum.Sunny.
    /// </summary>
    public WeatherEnum m_farmWeatherKind;//農場の天気

    /// <summary>
    /// The constructor creates both recycle lists empty.
    /// </summary>
    public List<RecycleAnime> m_recAnimeList;   //アニメーター リサイクル

    public List<RecycleMateTex> m_recMatTex;    //Material + Texture

    /// <summary>
    /// Both previous levels start at -1 rather than 0, so a real level 0 differs from "not
    /// recorded".
    /// </summary>
    public int m_prevFarmLevel;
    public int m_prevMarriageLevel;

    /// <summary>
    /// The constructor creates this empty; nothing in this class adds to it or clears it.
    /// </summary>
    public List<ItemInfo> m_proposeItems;       //プロポーズ期間中に取得したアイテムを一時保持しておく

    /// <summary>
    /// The constructor starts both bool lists and the string list empty, the B sort kind at 0, the
    /// C search kind at an empty string, and the ID-search flag at false.
    /// </summary>
    public List<bool> m_friendSortCateAKind;    //フレンド ソート 申請シリアル、相思、片思
    public int m_friendSortCateBKind;              //           レベル、経験値、リビングポイント
    public List<bool> m_friendSearchCateAKind;  //           最近ログインしたフレンド、誕生日が近いフレンド、興味の多いフレンド、
    public List<string> m_friendSearchCateBKind; //           性別、職業、住んでいる地域
    public string m_friendSearchCateCKind;         //           自分のフレンド、アシストのフレンド 目本、英語
    public bool m_friendSearchIDFlag;				//	ID検索が押されたらtrue



    public BirdRecommendation m_birdRecommendation;//おめかし通知用クラス

    public BgmSeSetting m_bgmSeSetting;         //BGMSE設定
    public FarmAnimationSetting m_animationSetting; //アニメーション設定
    public List<PushNotificationSetting> m_pushNotificationSettings;//PUSH通知
    public List<TelopSetting> m_telopSettings;//テロップ通知

    public PopUpData m_popupData;               //PopUpまとめクラス


    /// <summary>
    /// Filled by setAppCoupleFarm, which keeps only rows whose farm_id equals FarmType.Couple.
    /// </summary>
    public List<AppField> m_appCoupleFarm;     //coupleFarm

    /// <summary>
    /// The constructor creates each master list below empty; setAppCrop, setAppObject and
    /// setAppAvatar clear and refill their lists from row data.
    /// </summary>
    public List<AppCrop> m_appCrop;            //クロップ
    public List<AppObject> m_appObject;        //オブジェクト
    public List<AppAvatar> m_appAvatar;        //アバター
    public List<AppItem> m_appItem;            //売れるアイテム
    public List<AppChatMenu> m_appChatMenu;    //チャットメニュー（定型文）
    public List<AppPlaza> m_appPlaza;          //プラザ
    public List<AppDateSpot> m_appDateSpot;    //デートスポット
    public List<AppFarmHouse> m_appFarmHouse;  //ハウス
    public List<AppHouse> m_appHouse;  //ハウス
    public List<AppGacha> m_appGacha;            //ガチャ
    public List<AppHelp> m_appHelp;            //お問い合わせ
    public List<AppHelpChapter> m_appHelpChapter;//Help章
    public List<AppFixedPhraseCategory> m_appFixedPhraseCategory;//定型文 大項目
    public List<AppFixedPhraseSubCategory> m_appFixedPhraseSubCategory;//定型文 小項目
    public List<AppFixedPhrase> m_appFixedPhrase;//定型文 詳細
    public List<AppAvatarSeries> m_appAvatarSeries;  //アバターシリーズ
    public List<AppFarmBG> m_appFarmBG;		//農場BG情報

    /// <summary>
    /// Starts as NaviKind.FarmOne.
    /// </summary>
    public NaviKind m_naviKind;
    /// <summary>
    /// Both counters start at 0; the constructor creates m_klevelInfo and then calls its clear
    /// method.
    /// </summary>
    public int m_kExp;                              //受け取ったK経験値
    public int m_friendshipUpNum;                   //受け取った大人度の値
    public KLevelUpInfo m_klevelInfo;               //レベルアップ情報をバックナンバーしておく

    /// <summary>
    /// All three event lists start empty.
    /// </summary>
    public List<EventInfo> m_eventInfo;             //LIST
    public List<EventCropInfo> m_eventCropInfo;             //LIST
    public List<EventObjectInfo> m_eventObjectInfo;             //LIST
    /// <summary>
    /// Starts as VoteKind.Entry.
    /// </summary>
    public VoteKind m_voteKind;
    /// <summary>
    /// From here on, screen and selection state uses public getters with private setters, so
    /// outside code changes each value only through its set method; this one starts as
    /// FarmType.Own.
    /// </summary>
    public FarmType m_selectFarmType { get; private set; }//HEADERのボタンを押した時にそこを基準として戻るフラグ

    public void setSelectFarmType( FarmType type )
    {
        m_selectFarmType = type;
    }
    /// <summary>
    /// Starts as HomeKind.None.
    /// </summary>
    public HomeKind m_homeKind { get; private set; }        //表示しているページがどこなのか

    public void setHomeKind( HomeKind homeKind )
    {
        m_homeKind = homeKind;
    }

    /// <summary>
    /// The constructor sets this to -1 through setRoomBannerId; the notice and help selection ids
    /// get -1 the same way.
    /// </summary>
    public int m_roomBannerId { get; private set; }
    public void setRoomBannerId( int m_roomBannerId )
    {
        this.m_roomBannerId = m_roomBannerId;
    }

    //タイトル画面
    public ProfileKind m_profileKind { get; private set; }//プロフィールの入力状態

    /// <summary>
    /// The constructor starts the profile kind at ProfileKind.None.
    /// </summary>
    public void setProfileKind( ProfileKind m_profileKind ) { this.m_profileKind = m_profileKind; }

    //倉庫画面
    public WarehouseKind m_warehouseKind { get; private set; }//倉庫出したモノ

    /// <summary>
    /// Starts as WarehouseKind.Crop.
    /// </summary>
    public void setWarehouseKind( WarehouseKind wareKind )
    {
        m_warehouseKind = wareKind;
    }

    /// <summary>
    /// The constructor does not set this, so it keeps the enum's zero value until setClothesKind is
    /// called.
    /// </summary>
    public AvatarCategoryEnum m_clothesKind { get; private set; }//アバター着せ替えの部位

    public void setClothesKind( AvatarCategoryEnum clothesKind ) { this.m_clothesKind = clothesKind; }

    //ショップ関係
    public ShopKind m_shopKind { get; private set; }

    /// <summary>
    /// Starts as ShopKind.None; the tab kind below starts as ShopTabKind.New.
    /// </summary>
    public void setShopKind( ShopKind shopKind )
    {
        m_shopKind = shopKind;
    }

    public ShopTabKind m_shopTabKind { get; private set; }

    public void setShopTabKind( ShopTabKind shopTabKind )
    {
        m_shopTabKind = shopTabKind;
    }

    //ガチャ関係
    public int m_gachaKind { get; private set; }

    /// <summary>
    /// The constructor sets none of the gacha kind, sex or special kind, so they hold 0 or the
    /// enums' zero value until their set methods run.
    /// </summary>
    public void setGachaKind( int m_gachaKind ) { this.m_gachaKind = m_gachaKind; }

    public AvatarSexEnum m_gachaSex { get; private set; }

    public void setGachaSex( AvatarSexEnum m_gachaSex ) { this.m_gachaSex = m_gachaSex; }//アバター性別設定 No.65

    public GachaSpecialKind m_gachaSpecial { get; private set; }//結婚専用ガチャの種類　No.66

    public void setGachaSpecial( GachaSpecialKind m_gachaSpecial ) { this.m_gachaSpecial = m_gachaSpecial; }


    //レストラン
    public RestaurantKind m_restaurantKind { get; private set; }

    /// <summary>
    /// The constructor does not set this, so it keeps the enum's zero value until setRestaurantKind
    /// runs.
    /// </summary>
    public void setRestaurantKind( RestaurantKind restaurantKind )
    {
        m_restaurantKind = restaurantKind;
    }

    //デート
    public DateKind m_dateKind { get; private set; }

    /// <summary>
    /// Starts as DateKind.Member.
    /// </summary>
    public void setDateKind( DateKind m_dateKind ) { this.m_dateKind = m_dateKind; }


    //プロポーズ
    public ProposeKind m_propKind { get; private set; }

    /// <summary>
    /// Starts as ProposeKind.Member.
    /// </summary>
    public void setProposeKind( ProposeKind m_propKind ) { this.m_propKind = m_propKind; }

    /// <summary>
    /// The constructor gives this a new UserStatus, while the member status, avatar and limit-time
    /// string below stay null until their set methods run.
    /// </summary>
    public UserStatus m_propUserStatus { get; private set; }

    public void setpropUserStatus( UserStatus m_propUserStatus ) { this.m_propUserStatus = m_propUserStatus; }

    public CircleMemberUsers m_propMemberStatus { get; private set; }
    public void setpropMemberStatus( CircleMemberUsers m_propMemberStatus ) { this.m_propMemberStatus = m_propMemberStatus; }

    public UserWearAvatar m_propUserAvatar { get; private set; }

    public void setpropUserAvatar( UserWearAvatar m_propUserAvatar ) { this.m_propUserAvatar = m_propUserAvatar; }

    public string m_propRimitTime { get; private set; }

    public void setPropRimitTime( string m_propRimitTime ) { this.m_propRimitTime = m_propRimitTime; }

    //サークル
    public CircleKind m_circleKind { get; private set; }

    /// <summary>
    /// Circle state starts as CircleKind.Category, CirclePlazaKind.Apply, CircleOwnKind.Member,
    /// CircleOtherKind.None and CircleSearchKind.Circle.
    /// </summary>
    public void setCircleKind( CircleKind m_circleKind ) { this.m_circleKind = m_circleKind; }

    public CirclePlazaKind m_circlePlazaKind { get; private set; }

    public void setCirclePlazaKind( CirclePlazaKind m_circlePlazaKind ) { this.m_circlePlazaKind = m_circlePlazaKind; }

    public CircleOwnKind m_circleOwnKind { get; private set; }

    public void setCircleOwnKind( CircleOwnKind m_circleOwnKind ) { this.m_circleOwnKind = m_circleOwnKind; }

    public CircleOtherKind m_circleOtherKind { get; private set; }

    public void setCircleOtherKind( CircleOtherKind m_circleOtherKind ) { this.m_circleOtherKind = m_circleOtherKind; }

    public CircleSearchKind m_circleSearchKind { get; private set; }

    public void setCircleSearchKind( CircleSearchKind m_circleSearchKind ) { this.m_circleSearchKind = m_circleSearchKind; }

    /// <summary>
    /// Starts at -1, while m_selectUserId below starts at 0.
    /// </summary>
    public int m_selectCircleIdx { get; private set; }

    public void setSelectCircleIdx( int m_selectCircleIdx ) { this.m_selectCircleIdx = m_selectCircleIdx; }

    public int m_selectUserId { get; private set; }

    public void setSelectUserId( int m_selectUserId ) { this.m_selectUserId = m_selectUserId; }

    /// <summary>
    /// Stays null until setSelectCircleData is called.
    /// </summary>
    public CircleData m_selectCircleData { get; private set; }

    public void setSelectCircleData( CircleData m_selectCircleData ) { this.m_selectCircleData = m_selectCircleData; }

    //フレンド
    public FriendKind m_friendKind { get; private set; }

    /// <summary>
    /// Starts as FriendKind.FriendList; the apply kind starts as Reply and the profile kind as
    /// None.
    /// </summary>
    public void setFriendKind( FriendKind m_friendKind ) { this.m_friendKind = m_friendKind; }

    public FriendApplyKind m_friendApplyKind { get; private set; }

    public void setFriendApplyKind( FriendApplyKind m_friendApplyKind ) { this.m_friendApplyKind = m_friendApplyKind; }

    public FriendUserProfileKind m_friendUserProfileKind { get; private set; }

    public void setFriendUserProfileKind( FriendUserProfileKind m_friendUserProfileKind ) { this.m_friendUserProfileKind = m_friendUserProfileKind; }

    /// <summary>
    /// Starts as FriendPropKind.Request.
    /// </summary>
    public FriendPropKind m_friendPropKind { get; private set; }

    public void setFriendPropKind( FriendPropKind friendPropKind )
    {
        m_friendPropKind = friendPropKind;
    }

    public FriendStatus m_friendStatus { get; private set; }

    /// <summary>
    /// The constructor sets neither wedding value, so they start at 0 and false.
    /// </summary>
    public int m_wedding_coupleIdx { get; private set; }
    public bool m_wedding_isOwn_flag { get; private set; }

    public void setWeddingCoupleIdx( int m_wedding_coupleIdx ) { this.m_wedding_coupleIdx = m_wedding_coupleIdx; }
    public void setWeddingIsOwnFlag( bool m_wedding_isOwn_flag ) { this.m_wedding_isOwn_flag = m_wedding_isOwn_flag; }

    /// <summary>
    /// Starts false.
    /// </summary>
    public bool m_couple_trans { get; private set; }

    public void setCoupleTrans( bool isFlg ) { m_couple_trans = isFlg; }

    //クエスト
    public QuestKind m_questKind { get; private set; }

    /// <summary>
    /// Starts as QuestKind.Own.
    /// </summary>
    public void setQuestKind( QuestKind questKind )
    {
        m_questKind = questKind;
    }

    //おしらせ
    public NoticeKind m_noticeKind { get; private set; }

    /// <summary>
    /// The constructor does not set this, so it keeps the enum's zero value until setnNoticeKind
    /// runs.
    /// </summary>
    public void setnNoticeKind( NoticeKind noticeKind )
    {
        m_noticeKind = noticeKind;
    }

    public int m_noticeSelectId { get; private set; }

    public void setNoticeSelectId( int m_noticeSelectId ) { this.m_noticeSelectId = m_noticeSelectId; }

    //お問い合わせ
    public int m_helpSelectId { get; private set; }

    public void setHelpSelectId( int m_helpSelectId ) { this.m_helpSelectId = m_helpSelectId; }

    //暮らし
    public LivingKind m_livingKind { get; private set; }

    public void setLivingKind( LivingKind m_livingKind ) { this.m_livingKind = m_livingKind; }

    //ランキング
    public int m_rankingId { get; private set; }

    /// <summary>
    /// The constructor sets none of the ranking values, so they keep their zero defaults until
    /// their set methods run.
    /// </summary>
    public void setRankingId( int m_rankingId ) { this.m_rankingId = m_rankingId; }

    public RankingRSKind m_rankingRSKind { get; private set; }

    public void setRankingRSKind( RankingRSKind m_rankingRSKind ) { this.m_rankingRSKind = m_rankingRSKind; }

    public RankingKind m_rankingKind { get; private set; }

    public void setRankingKind( RankingKind m_rankingKind )
    {
        this.m_rankingKind = m_rankingKind;
    }

    public RankingRankTabKind m_rankingRankTabKind { get; private set; }

    public void setRankingRankTabKind( RankingRankTabKind m_rankingRankTabKind ) { this.m_rankingRankTabKind = m_rankingRankTabKind; }

    public int m_fixTextKind { get; private set; }

    public void setFixTextKind( int m_fixTextKind ) { this.m_fixTextKind = m_fixTextKind; }

    /// <summary>
    /// Both start at 0 and false.
    /// </summary>
    public int m_keepDownCount;
    public bool m_keepDownFlag;

    //no.92
    public PresentSendFarmLevelInfo m_presentSendFarmLevel;

    /// <summary>
    /// Gives most fields a starting value; any field not named here keeps the C# default for its
    /// type, such as 0, false, null or default(DateTime).
    /// </summary>
    public AppGameData()
    {
        m_appRevision = new AppRevision();
        m_appRevision.rev = -1;
        m_appRevision.revDl = -1;
        m_appRevision.lastDlPath = string.Empty;
        m_invit_version = "0";
        m_ad_version = "0";
        m_maintenanceFlag = false;
        m_maintenanceText = string.Empty;
        m_appUpdateFlag= false;

        m_constVersion = new ConstVersion();
        m_constVersion.constVer = -1;
        m_constData = new ConstData();

        m_tutoKinds = new List<TutorialKind>();
        m_tutoKinds.Add( TutorialKind.Tuto_None );
        m_StartTime = new DateTime();

        m_loadingFlag = false;
        m_selectFarmType = FarmType.Own;
        m_recAnimeList = new List<RecycleAnime>();
        m_recMatTex = new List<RecycleMateTex>();
        m_farmWeatherKind = WeatherEnum.Sunny;
        m_profileKind = ProfileKind.None;
        // Calling the set methods here has the same effect as assigning the properties directly
        // inside the class.
        setRoomBannerId( -1 );
        setNoticeSelectId( -1 );
        setHelpSelectId( -1 );
        m_prevFarmLevel = -1;
        m_prevMarriageLevel = -1;
        m_homeKind = HomeKind.None;
        m_warehouseKind = WarehouseKind.Crop;
        m_shopKind = ShopKind.None;
        m_shopTabKind = ShopTabKind.New;
        m_couple_trans = false;
        m_questKind = QuestKind.Own;
        m_birdRecommendation = new BirdRecommendation();
        m_popupData = new PopUpData();
        m_bgmSeSetting = new BgmSeSetting();
        m_animationSetting = new FarmAnimationSetting();
        m_pushNotificationSettings = new List<PushNotificationSetting>();
        m_telopSettings = new List<TelopSetting>();

        m_dateKind = DateKind.Member;
        m_propKind = ProposeKind.Member;
        m_propUserStatus = new UserStatus();
        m_proposeItems = new List<ItemInfo>();
        m_circleKind = CircleKind.Category;
        m_circlePlazaKind = CirclePlazaKind.Apply;
        m_circleOwnKind = CircleOwnKind.Member;
        m_circleOtherKind = CircleOtherKind.None;
        m_circleSearchKind = CircleSearchKind.Circle;
        m_selectCircleIdx = -1;
        m_selectUserId = 0;
        m_friendKind = FriendKind.FriendList;
        m_friendApplyKind = FriendApplyKind.Reply;
        m_friendUserProfileKind = FriendUserProfileKind.None;
        m_friendSortCateAKind = new List<bool>();
        m_friendSortCateBKind = 0;
        m_friendSearchCateAKind = new List<bool>();
        m_friendSearchCateBKind = new List<string>();
        m_friendSearchCateCKind = string.Empty;
        m_friendSearchIDFlag = false;
        m_friendPropKind = FriendPropKind.Request;

        //Dbからリストで取得するマスターテーブル
        m_appMyFarm = new List<AppField>();
        m_appCoupleFarm = new List<AppField>();
        m_appCrop = new List<AppCrop>();
        m_appObject = new List<AppObject>();
        m_appAvatar = new List<AppAvatar>();
        m_appItem = new List<AppItem>();
        m_appChatMenu = new List<AppChatMenu>();
        m_appPlaza = new List<AppPlaza>();
        m_appDateSpot = new List<AppDateSpot>();
        m_appFarmHouse = new List<AppFarmHouse>();
        m_appHouse = new List<AppHouse>();
        m_appGacha = new List<AppGacha>();
        m_appHelp = new List<AppHelp>();
        m_appHelpChapter = new List<AppHelpChapter>();
        m_appFixedPhraseCategory = new List<AppFixedPhraseCategory>();
        m_appFixedPhraseSubCategory = new List<AppFixedPhraseSubCategory>();
        m_appFixedPhrase = new List<AppFixedPhrase>();
        m_appAvatarSeries = new List<AppAvatarSeries>();
        m_appFarmBG = new List<AppFarmBG>();
        m_naviKind = NaviKind.FarmOne;
        //Dbからリストで取得しないもの
        m_appNavi = new Dictionary<NaviKind, List<string>>();
        // m_appNavi is created on the line before InitNaviInfo is called.
        InitNaviInfo();

        m_kExp = 0;
        m_friendshipUpNum = 0;
        m_klevelInfo = new KLevelUpInfo();
        // m_klevelInfo is created on the line above, so the clear call has an object to run on.
        m_klevelInfo.clear();

        m_eventInfo = new List<EventInfo>();
        m_eventCropInfo = new List<EventCropInfo>();
        m_eventObjectInfo = new List<EventObjectInfo>();

        m_voteKind = VoteKind.Entry;

        m_keepDownCount = 0;
        m_keepDownFlag = false;

        //no.92
        m_presentSendFarmLevel = new PresentSendFarmLevelInfo();

    }

    //初期化
    public bool Init()
    {
        // Does no work and always returns true; all setup happens in the constructor.
        return true;
    }

    //マイファーム
    private void InitAppMyFarm()
    {
    }

    /// <summary>
    /// Rebuilds a farm list from rows in an IList whose items must be IDictionary. When myf is null
    /// the target is m_appMyFarm; otherwise the caller's list is filled and m_appMyFarm is left
    /// untouched.
    /// </summary>
    public void setAppMyFarm( System.Collections.IList lists, List<AppField> myf = null )
    {
        if( myf == null ) myf = m_appMyFarm;
        // The list is cleared before parsing starts, so if a row throws partway through, the list
        // keeps only the rows added before that row.
        myf.Clear();
        // An item that is not an IDictionary throws InvalidCastException at the foreach cast.
        foreach( IDictionary t in lists )
        {
            // Unlike the other keys, farm_id is read without a Contains or null check. A null
            // value makes ToString throw, and a value that int.Parse cannot read throws
            // FormatException.
            int num2 = int.Parse( t["farm_id"].ToString() );

            // Only Own-farm rows are kept. For rows with farm_id Own, Couple, Own, two AppField
            // entries are added. Couple rows are skipped here and picked up by setAppCoupleFarm,
            // so the same row list can be passed to both methods.
            if( num2 == (int)FarmType.Own )
            {
                AppField data = new AppField();

                // Each field is first set to 0 and then overwritten only when its key exists with
                // a non-null value. A row holding just farm_id and x therefore gives id 0, y 0 and
                // level 0. A value that is present but is not an integer string still throws.
                data.setId( 0 );
                if( t.Contains( "id" ) && t["id"] != null )
                {
                    data.setId( int.Parse( t["id"].ToString() ) );
                }
                data.setX( 0 );
                if( t.Contains( "x" ) && t["x"] != null )
                {
                    data.setX( int.Parse( t["x"].ToString() ) );
                }
                data.setY( 0 );
                if( t.Contains( "y" ) && t["y"] != null )
                {
                    data.setY( int.Parse( t["y"].ToString() ) );
                }
                data.setLevel( 0 );
                if( t.Contains( "level" ) && t["level"] != null )
                {
                    data.setLevel( int.Parse( t["level"].ToString() ) );
                }

                myf.Add( data );
            }
        }
    }

    //カップルファーム
    public void setAppCoupleFarm( System.Collections.IList lists, List<AppField> couf = null )
    {
        // Works the same way as setAppMyFarm but keeps only rows whose farm_id equals
        // FarmType.Couple, filling m_appCoupleFarm when couf is null.
        if( couf == null ) couf = m_appCoupleFarm;

        couf.Clear();

        foreach( IDictionary t in lists )
        {
            // The same farm_id rule applies: it is read with no presence check, so a null or
            // non-integer value throws.
            int num2 = int.Parse( t["farm_id"].ToString() );

            if( num2 == (int)FarmType.Couple )
            {
                AppField data = new AppField();

                data.setId( 0 );
                if( t.Contains( "id" ) && t["id"] != null )
                {
                    data.setId( int.Parse( t["id"].ToString() ) );
                }
                data.setX( 0 );
                if( t.Contains( "x" ) && t["x"] != null )
                {
                    data.setX( int.Parse( t["x"].ToString() ) );
                }
                data.setY( 0 );
                if( t.Contains( "y" ) && t["y"] != null )
                {
                    data.setY( int.Parse( t["y"].ToString() ) );
                }
                data.setLevel( 0 );
                if( t.Contains( "level" ) && t["level"] != null )
                {
                    data.setLevel( int.Parse( t["level"].ToString() ) );
                }

                couf.Add( data );
            }
        }
    }

    //クロップ
    private void InitAppCrop()
    {
    }

    /// <summary>
    /// Rebuilds the crop list with no filtering, one AppCrop per row. Numbers default to 0, strings
    /// to empty, the category to Vegetable and the couple-only flag to false.
    /// </summary>
    public void setAppCrop( System.Collections.IList lists, List<AppCrop> cro = null )
    {
        if( cro == null ) cro = m_appCrop;

        cro.Clear();

        foreach( IDictionary t in lists )
        {
            AppCrop data = new AppCrop();

            data.setId( 0 );
            if( t.Contains( "id" ) && t["id"] != null )
            {
                data.setId( int.Parse( t["id"].ToString() ) );
            }
            data.setName( string.Empty );
            if( t.Contains( "name" ) && t["name"] != null )
            {
                data.setName( t["name"].ToString() );
            }
            data.setValue( 0 );
            if( t.Contains( "value" ) && t["value"] != null )
            {
                data.setValue( int.Parse( t["value"].ToString() ) );
            }
            data.setUnsalable( 0 );
            if( t.Contains( "unsalable" ) && t["unsalable"] != null )
            {
                data.setUnsalable( int.Parse( t["unsalable"].ToString() ) );
            }
            data.setUngivable( 0 );
            if( t.Contains( "ungivable" ) && t["ungivable"] != null )
            {
                data.setUngivable( int.Parse( t["ungivable"].ToString() ) );
            }
            data.setGrowthMax( 0 );
            if( t.Contains( "growth_max" ) && t["growth_max"] != null )
            {
                data.setGrowthMax( int.Parse( t["growth_max"].ToString() ) );
            }
            data.setSeason( 0 );
            if( t.Contains( "season" ) && t["season"] != null )
            {
                data.setSeason( int.Parse( t["season"].ToString() ) );
            }
            data.setCategory( CropCategoryEnum.Vegetable );
            if( t.Contains( "category" ) && t["category"] != null )
            {
                // The integer is cast to the enum with no range check, so a number that matches no
                // defined member is stored as it is.
                data.setCategory( (CropCategoryEnum)( int.Parse( t["category"].ToString() ) ) );
            }
            data.setNeedStr( 0 );
            if( t.Contains( "need_str" ) && t["need_str"] != null )
            {
                data.setNeedStr( int.Parse( t["need_str"].ToString() ) );
            }
            data.setExplanation( string.Empty );
            if( t.Contains( "text" ) && t["text"] != null )
            {
                // The description comes from the "text" key and the friendly value from
                // "friendship", not from keys named after the setters.
                data.setExplanation( t["text"].ToString() );
            }
            data.setFriendly( 0 );
            if( t.Contains( "friendship" ) && t["friendship"] != null )
            {
                data.setFriendly( int.Parse( t["friendship"].ToString() ) );
            }
            data.setCoupleFarmOnlyFlag( false );
            if( t.Contains( "couple_only" ) && t["couple_only"] != null )
            {
                // Any nonzero value counts as true: "0" gives false, while "1" or "2" both give
                // true.
                data.setCoupleFarmOnlyFlag( int.Parse( t["couple_only"].ToString() ) == 0 ? false : true );
            }

            cro.Add( data );
        }
    }

    //オブジェクト
    private void InitAppObject()
    {
    }

    /// <summary>
    /// Rebuilds the object list one AppObject per row. Sizes default to 1 instead of 0, so a row
    /// without size keys is treated as a 1x1 object.
    /// </summary>
    public void setAppObject( System.Collections.IList lists, List<AppObject> objec = null )
    {
        if( objec == null ) objec = m_appObject;

        objec.Clear();

        foreach( IDictionary t in lists )
        {
            AppObject data = new AppObject();

            data.setId( 0 );
            if( t.Contains( "id" ) && t["id"] != null )
            {
                data.setId( int.Parse( t["id"].ToString() ) );
            }
            data.setName( string.Empty );
            if( t.Contains( "name" ) && t["name"] != null )
            {
                data.setName( t["name"].ToString() );
            }
            data.setValue( 0 );
            if( t.Contains( "value" ) && t["value"] != null )
            {
                data.setValue( int.Parse( t["value"].ToString() ) );
            }
            data.setUnsalable( 0 );
            if( t.Contains( "unsalable" ) && t["unsalable"] != null )
            {
                data.setUnsalable( int.Parse( t["unsalable"].ToString() ) );
            }
            data.setUngivable( 0 );
            if( t.Contains( "ungivable" ) && t["ungivable"] != null )
            {
                data.setUngivable( int.Parse( t["ungivable"].ToString() ) );
            }
            data.setCoupleFarmOnlyFlag( false );
            if( t.Contains( "couple_only" ) && t["couple_only"] != null )
            {
                data.setCoupleFarmOnlyFlag( int.Parse( t["couple_only"].ToString() ) == 0 ? false : true );
            }
            data.setSizeX( 1 );
            if( t.Contains( "size_x" ) && t["size_x"] != null )
            {
                data.setSizeX( int.Parse( t["size_x"].ToString() ) );
            }
            data.setSizeY( 1 );
            if( t.Contains( "size_y" ) && t["size_y"] != null )
            {
                data.setSizeY( int.Parse( t["size_y"].ToString() ) );
            }
            data.setNeedInte( 0 );
            if( t.Contains( "need_int" ) && t["need_int"] != null )
            {
                data.setNeedInte( int.Parse( t["need_int"].ToString() ) );
            }
            data.setExplanation( string.Empty );
            if( t.Contains( "text" ) && t["text"] != null )
            {
                data.setExplanation( t["text"].ToString() );
            }
            data.setFriendly( 0 );
            if( t.Contains( "friendship" ) && t["friendship"] != null )
            {
                data.setFriendly( int.Parse( t["friendship"].ToString() ) );
            }
            data.setAddAtr( 0 );
            if( t.Contains( "add_atr" ) && t["add_atr"] != null )
            {
                data.setAddAtr( int.Parse( t["add_atr"].ToString() ) );
            }
            data.setHarvestUp( 0 );
            if( t.Contains( "harvest_up" ) && t["harvest_up"] != null )
            {
                data.setHarvestUp( int.Parse( t["harvest_up"].ToString() ) );
            }

            //オブジェクトのサイズまではサーバから飛んでこないので応急修正
            if( data.sizeX == 1 && data.sizeY == 2 )
            {
                // The category is derived from the sizes after they are parsed, so this block must
                // stay after the size reads. Five size pairs map to their own member; for example,
                // size_x 2 and size_y 3 give Size2_3.
                data.setCategory( ObjectCategoryEnum.Size1_2 );
            }
            else if( data.sizeX == 2 && data.sizeY == 2 )
            {
                data.setCategory( ObjectCategoryEnum.Size2_2 );
            }
            else if( data.sizeX == 2 && data.sizeY == 3 )
            {
                data.setCategory( ObjectCategoryEnum.Size2_3 );
            }
            else if( data.sizeX == 3 && data.sizeY == 3 )
            {
                data.setCategory( ObjectCategoryEnum.Size3_3 );
            }
            else if( data.sizeX == 1 && data.sizeY == 1 )
            {
                data.setCategory( ObjectCategoryEnum.Size1_1 );
            }
            else
            {
                // Any other pair, such as 3x2 or 1x3, falls back to Size1_1, the same as a true
                // 1x1.
                data.setCategory( ObjectCategoryEnum.Size1_1 );
            }

            objec.Add( data );
        }
    }

    //アバター
    private void InitAppAvatar()
    {
    }

    /// <summary>
    /// Rebuilds the avatar list one AppAvatar per row. Enum fields default to Top, Face type, Face
    /// layer, AvatarSexEnum.None and MarriedEnum.None, and the numeric stats default to 0.
    /// </summary>
    public void setAppAvatar( System.Collections.IList lists, List<AppAvatar> avls = null )
    {
        if( avls == null ) avls = m_appAvatar;

        avls.Clear();

        foreach( IDictionary t in lists )
        {
            AppAvatar data = new AppAvatar();

            data.setId( 0 );
            if( t.Contains( "id" ) && t["id"] != null )
            {
                data.setId( int.Parse( t["id"].ToString() ) );
            }
            data.setName( string.Empty );
            if( t.Contains( "name" ) && t["name"] != null )
            {
                data.setName( t["name"].ToString() );
            }
            data.setValue( 0 );
            if( t.Contains( "value" ) && t["value"] != null )
            {
                data.setValue( int.Parse( t["value"].ToString() ) );
            }
            data.setUnsalable( 0 );
            if( t.Contains( "unsalable" ) && t["unsalable"] != null )
            {
                data.setUnsalable( int.Parse( t["unsalable"].ToString() ) );
            }
            data.setUngivable( 0 );
            if( t.Contains( "ungivable" ) && t["ungivable"] != null )
            {
                data.setUngivable( int.Parse( t["ungivable"].ToString() ) );
            }
            data.setCategory( AvatarCategoryEnum.Top );
            if( t.Contains( "category" ) && t["category"] != null )
            {
                // As with crops, category, type, layer, sex and married are cast from integers
                // without checking that the value is a defined member.
                data.setCategory( (AvatarCategoryEnum)( int.Parse( t["category"].ToString() ) ) );
            }
            data.setType( AvatarTypeEnum.Face );
            if( t.Contains( "type" ) && t["type"] != null )
            {
                data.setType( (AvatarTypeEnum)( int.Parse( t["type"].ToString() ) ) );
            }
            data.setOccupy( 0 );
            if( t.Contains( "occupy" ) && t["occupy"] != null )
            {
                data.setOccupy( int.Parse( t["occupy"].ToString() ) );
            }
            data.setLayer( AvatarLayerEnum.Face );
            if( t.Contains( "layer" ) && t["layer"] != null )
            {
                data.setLayer( (AvatarLayerEnum)( int.Parse( t["layer"].ToString() ) ) );
            }
            data.setSex( AvatarSexEnum.None );
            if( t.Contains( "sex" ) && t["sex"] != null )
            {
                data.setSex( (AvatarSexEnum)( int.Parse( t["sex"].ToString() ) ) );
            }
            data.setIsMarried( MarriedEnum.None );
            if( t.Contains( "married" ) && t["married"] != null )
            {
                data.setIsMarried( (MarriedEnum)int.Parse( t["married"].ToString() ) );
            }
            data.setApMax( 0 );
            if( t.Contains( "add_ap" ) && t["add_ap"] != null )
            {
                // The stat keys carry an add_ prefix: add_ap fills ApMax, add_str fills Str,
                // add_int fills Inte and add_atr fills Atr.
                data.setApMax( int.Parse( t["add_ap"].ToString() ) );
            }
            data.setStr( 0 );
            if( t.Contains( "add_str" ) && t["add_str"] != null )
            {
                data.setStr( int.Parse( t["add_str"].ToString() ) );
            }
            data.setInte( 0 );
            if( t.Contains( "add_int" ) && t["add_int"] != null )
            {
                data.setInte( int.Parse( t["add_int"].ToString() ) );
            }
            data.setAtr( 0 );
            if( t.Contains( "add_atr" ) && t["add_atr"] != null )
            {
                data.setAtr( int.Parse( t["add_atr"].ToString() ) );
            }
            data.setExplanation( string.Empty );
            if( t.Contains( "text" ) && t["text"] != null )
            {
                data.setExplanation( t["text"].ToString() );
            }
            data.setColor( 0 );
            if( t.Contains( "color" ) && t["color"] != null )
            {
                data.setColor( int.Parse( t["color"].ToString() ) );
            }
            data.setFriendly( 0 );
            if( t.Contains( "friendship" ) && t["friendship"] != null )
            {
                data.setFriendly( int.Parse( t["friendship"].ToString() ) );
            }
            data.exLayer = 0;
            if( t.Contains( "ex_layer" ) && t["ex_layer"] != null )
            {
                // exLayer is assigned as a member directly rather than through a set method; like
                // the other numbers, it defaults to 0 when the key is absent or null.
                data.exLayer = int.Parse( t["ex_layer"].ToString() );
            }

            avls.Add( data );
        }
    }

    //お買い物
    private void InitAppItem()
    {
    }

}//public class AppGameData
