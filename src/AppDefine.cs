/// <summary>
/// Gathers the game's settings into one static class with no methods: server result codes,
/// timeouts, farm grid and depth values, game limits, season months, history codes, resource keys
/// and display text. Members declared const are fixed into the code that reads them when that code
/// is compiled. The public static fields are ordinary variables that any code can overwrite at
/// runtime, so only those can change while the game runs. Several values are built from others in
/// this class, such as the season months and the day lengths in seconds, so editing a base value
/// moves every member defined from it.
/// </summary>
public static class AppDefine {

	public const	string	APP_VERSION					= "15";
	public const	string	APP_INVIT_VERSION			= "7";
	public const	string	APP_AD_VERSION				= "7";
	public const	string	APP_IOS_VERSION_SHORT		= "1.0.7";
	public const	string	APP_ANDROID_VERSION_SHORT	= "1.1.0";
	public const	string	APP_STORE_ID				= "YOUR_APP_STORE_ID";
	public const 	string	GOOGLE_PLAY_ID		 		= "YOUR_GOOGLE_PLAY_ID";

	public const int FRAME_PAR_SECOND = 30;

	public const	bool	DEBUG_MASTERDATASAVE_FLAG	= false;

	// 確認用ブラウザ
	public const string base_url = "://game.example/nkon/";
		
	// 実URL
	public const string base_url_data = "://203.0.113.10/nkon/";

	/// <summary>
	/// A static double rather than a const, so it can be reassigned while running; it holds the
	/// same 1800 that PRESENT_INTERVAL_TIME builds as 30 * 60, but the two are separate fields.
	/// </summary>
	public	static  double		SESSION_TIME_OUT				= 1800;

	public const int	server_id								= -1;

//プロジェクトID
	public const string	GoogleAnalyticsProfileId_IOS			= "YOUR_GA_PROFILE_ID_IOS";
	public const string	GoogleAnalyticsProfileId_Android		= "YOUR_GA_PROFILE_ID_ANDROID";

//全体の統括
	public const bool	DEBUG_FLAG								= false;
	public const int	DEVELOP_FLAG							= 0;
	public const string	AndroidPushNoticationProjectId			= "YOUR_PUSH_PROJECT_ID";
	public const string	server_name								= "";

	public const string	IOS_URLSCHEME							= "jp.co.fentaro.nouenkonkatsu";
	public const string	AND_URLSCHEME							= "fentaro.game.nouenkonkatsu";
	public const string	TAPJOY_OFFER_WALL_PLACEMENT_NAME		= "Nouen Currency";
	public const bool	TAPJOY_DEBUG_FLAG						= false;
	public const bool	ADMOB_DEBUG_FLAG						= false;
	public const string	SupportURL								= "https://support.example/noukon/";
	public const string	CopyRightStr							= "(C) 2014-2015 FENTARO CO.,LTD. All Rights Reserved.";

	/// <summary>
	/// 1136 / 640 gives a width-to-height ratio of 1.775.
	/// </summary>
	public const float	DISPLAY_ASP_WIDTH						= 1136.0f;
	public const float	DISPLAY_ASP_HEIGHT						= 640.0f;

	/// <summary>
	/// A float const, while SESSION_TIME_OUT is a reassignable double; changing one leaves the
	/// other alone.
	/// </summary>
	public const float	SERVER_TIMEOUT_TIME						= 30.0f;
	/// <summary>
	/// Zero marks success, and every failure code in this group is negative, from -1 down to -512,
	/// so a sign test separates success from all of them.
	/// </summary>
	public const int	SERVER_REQ_SUCCESS						= 0;
	public const int	SERVER_REQ_ERROR						= -1;
	public const int	SERVER_REQ_MAINTENANCE					= -17;
	public const int	SERVER_REQ_UUID_ERR						= -33;
	public const int	SERVER_REQ_UDATA_EMPTY					= -34;
	public const int	SERVER_REQ_TAKE_OVER					= -35;
	public const int	SERVER_REQ_SESSION_OVER					= -36;
	public const int	SERVER_REQ_ACCOUNT_STOP					= -65;
	public const int	SERVER_REQ_APP_UPDATE					= -66;
	public const int	SERVER_REQ_APP_DATA						= -67;
	public const int	SERVER_REQ_SERVICE_END					= -256;
	public const int	SERVER_JSON_ERROR						= -512;
	/// <summary>
	/// NETWORK_RESULT_CODE_SUCCESS takes its value from SERVER_REQ_SUCCESS, so both stay 0
	/// together; NO_MATCHED is 1, a positive value that none of the negative server codes can
	/// collide with.
	/// </summary>
	public enum code { NETWORK_RESULT_CODE_SUCCESS = SERVER_REQ_SUCCESS, NETWORK_RESULT_CODE_NO_MATCHED = 1 }

	public const float	POPUP_WND_SPEED							= 100.0f;
	public const float	POPUP_WND_SPEED_HIDE					= 5.0f;
	/// <summary>
	/// Same 0.0001 as FARM_DEPTH_SIDE and WARM_EFFECT_DEPTH, but each is its own constant, so
	/// changing one does not move the others.
	/// </summary>
	public const float	DIFF_ZBUFFER							= 0.0001f;
	public const float	MAINT_TEXT_TIME							= 8000.0f;

	/// <summary>
	/// Read against FRAME_PAR_SECOND of 30, a count of 15 frames spans half a second and a count of
	/// 30 frames spans one second.
	/// </summary>
	public const int	KEEP_BTN_DOWN_FRAME						= 15;
	public const int	KEEP_BTN_DOWN_UP_COUNT					= 3;
	public const int	KEEP_BTN_DOWN_UP_FRAME					= 30;
	public const int	KEEP_BTN_DOWN_UP_FRAME_COUNT			= 1;

	/// <summary>
	/// These caps are static fields, so they can be reassigned at runtime; they share the value 999
	/// with the const AP_MAX but are not tied to it.
	/// </summary>
	public	static  int			STR_MAX						= 999;
	public	static  int			INTE_MAX					= 999;
	public	static  int			STATUS_LEVEL_MAX			= 999;

	// 農園関連
	public	static  int			FARM_OWN_FIELD_LEVEL_MAX		= 16;
	public	static  int			FARM_COUPLE_FIELD_LEVEL_MAX		= 16;
	public	static  int			FARM_FIELD_FROM_FLAT_AP			= 4;
	public	static  int			FARM_SOW_THE_SEED_AP			= 4;
	public	static  int			FARM_SPRINKLE_WATER_AP 			= 4;
	public	static  int			FARM_TAKE_WARM_AP 				= 4;
	public	static  int			FARM_TAKE_BIRD_AP 				= 4;
	public	static  int			FARM_HARVST_AP 					= 4;
	public	static  float		FARM_SNOW_ADD_AP				= 1.5f;

	/// <summary>
	/// Each of the four scroll arrays holds 17 values, one more than the level maximums of 16;
	/// raising a maximum without lengthening its arrays would let an index at the new top run past
	/// the end. The own-field X values rise from 0.3 to 1.0 and the own-field Y values go from 0.9
	/// to 1.0, while both couple arrays are 1.0 throughout. Being static arrays, their elements can
	/// be overwritten at runtime.
	/// </summary>
	public	static	float[]		OwnFieldScrollSizeXs			= {	0.3f, 0.3f, 0.4f, 0.4f,
																	0.5f, 0.6f, 0.6f, 0.7f, 0.7f,
																	0.8f, 0.8f, 0.8f, 0.9f, 0.9f,
																	1.0f, 1.0f, 1.0f };//広さ対応
	public	static	float[]		OwnFieldScrollSizeYs			= {	0.9f, 0.9f, 0.9f, 0.9f,
																	1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
																	1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
																	1.0f, 1.0f, 1.0f };//広さ対応

	public	static	float[]		CoupleFieldScrollSizeXs			= {	1.0f, 1.0f, 1.0f, 1.0f,
																	1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
																	1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
																	1.0f, 1.0f, 1.0f };//広さ対応
	public	static	float[]		CoupleFieldScrollSizeYs			= {	1.0f, 1.0f, 1.0f, 1.0f,
																	1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
																	1.0f, 1.0f, 1.0f, 1.0f, 1.0f,
																	1.0f, 1.0f, 1.0f };//広さ対応


	///////////////////////////////////
	public const int	WAREHOUSE_MAX							= 9999;
	/// <summary>
	/// Prices and step sizes here are static fields, not consts, so runtime code can replace them;
	/// note ADD_WAREHOUSE_NUM is 10 while ADD_FIELD_NUM is 1.
	/// </summary>
	public	static  int			AP_RECOVER_PRICE			= 10;
	public	static  int			ADD_WAREHOUSE_GOLD			= 10;
	public	static  int			ADD_FIELD_GOLD				= 10;
	public	static  int			ADD_WAREHOUSE_NUM			= 10;
	public	static  int			ADD_FIELD_NUM				= 1;
	public	static  int			ADD_WAREHOUSE_LEVEL_INTERVAL= 10;
	public	static  int			ADD_FIELD_LEVEL_INTERVAL	= 10;
	public	static  int			ADD_FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE = 0;
	public	static  int			HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP	= 30;
	public	static  int			PLAYER_MAX_FIELD			= 100;
	public	static  int			FILED_WATER_RECOVERY		= 3600;
	public	static  int			FIELD_WATER_MAX				= 3600;
	public	static  int			PLAYER_BEGINNER_LEVEL		= 10;
	public const int	NAME_MAX								= 12;
	public const int	EXPLANATION_MAX							= 32;
	public const int	USER_WRITER_CHAT_TOPIC_MAX				= 32;
	public const int	USER_GREETING_COMMENT_MAX				= 150;
	/// <summary>
	/// Both view limits, 45 and 70, are shorter than USER_GREETING_COMMENT_MAX of 150, so a
	/// full-length comment can exceed what either screen shows.
	/// </summary>
	public const int	USER_GREETING_COMMENT_MAX_VIEW_BBS		= 45;	//掲示板では4行表示
	public const int	USER_GREETING_COMMENT_MAX_VIEW_PROFILE	= 70;	//プロフィールでは7行表示
	public const int	AP_MAX									= 999;
	public const int	ECONOMIC_MAX							= 99999;
	public const int	SENSE_MAX								= 99999;
	public const int	STATUS_NAME_MAX							= 8;
	public const int	STATUS_ID_MAX							= 12;
	public const int	CIRCLE_NAME_MAX							= 12;
	public const int	WAREHOUSE_ITEM_COUNT_MAX				= 99;

	/// <summary>
	/// 900 matches RESTAURANT_CHAT_FRIENDSHIP_MARK4 and MARRIAGE_BIRD_RECOMMENDATION_PROP, but as a
	/// static field it can change at runtime while those consts cannot.
	/// </summary>
	public	static  int			PROPOSE_FRIENDSHIP_NEED		= 900;
	public	static  int			PROPOSE_MARRIAGE_LEVEL_NEED	= 10;

	public const float	FARM_BG_SCALE_RATE			= 4.4f;			//背景広がり率
	public const float	FARM_BG_TRANS_X_RATE		= -0.16263f;	//背景左右位置調整
	public const float	FARM_BG_TRANS_Y_RATE		= 0.0687f;	//背景上下位置調整
	/// <summary>
	/// 440 / 247 is about 1.781, close to the 1.775 ratio of the 1136 by 640 display size.
	/// </summary>
	public const float	FARM_BG_ASP_WIDTH	= 440.0f;
	public const float	FARM_BG_ASP_HEIGHT	= 247.0f;

	public const int	FARM_MY_X_MAX		= 28;
	public const int	FARM_MY_Y_MAX		= 30;
	public const int	FARM_COUPLE_X_MAX	= 28;
	public const int	FARM_COUPLE_Y_MAX	= 30;

	public const float	FARM_MY_WIDTH_RATIO		= 0.05070994f;
	public const float	FARM_COUPLE_WIDTH_RATIO	= 0.05070994f;

	public const float	FARM_MY_X_OFFSET		= -0.428f;
	public const float	FARM_MY_Y_OFFSET		= 18.95f;
	public const float	FARM_COUPLE_X_OFFSET	= -0.428f;
	public const float	FARM_COUPLE_Y_OFFSET	= 18.96f;

	/// <summary>
	/// Own and couple settings differ only in zoom maximum, 5.0 against 4.0; their multipliers
	/// match, with the default multiplier equal to the maximum of 1.00 and the minimum at 0.1915.
	/// </summary>
	public const float	FARM_MY_ZOOM_MAX		= 5.0f;
	public const float	FARM_COUPLE_ZOOM_MAX	= 4.0f;

	public const float	FARM_MY_ZOOM_MIN_MUL	= 0.1915f;
	public const float	FARM_MY_ZOOM_MAX_MUL	= 1.00f;
	public const float	FARM_MY_ZOOM_DEF_MUL	= 1.00f;
	public const float	FARM_COUPLE_ZOOM_MIN_MUL	= 0.1915f;
	public const float	FARM_COUPLE_ZOOM_MAX_MUL	= 1.00f;
	public const float	FARM_COUPLE_ZOOM_DEF_MUL	= 1.00f;
	public const float	FARM_MY_ZOOM_SPD		= 20.0f;
	public const float	FARM_COUPLE_ZOOM_SPD	= 20.0f;

	/// <summary>
	/// Sky and land sit at 510 and 500, above the 300 base, and FARM_DEPTH_TROUT_LEVEL is the only
	/// negative value in this group.
	/// </summary>
	public const float	FARM_DEPTH_BACK_LAND	= 500.0f;
	public const float	FARM_DEPTH_BACK_SKY		= 510.0f;
	public const float	FARM_DEPTH_WEATHER_EFFECT= 50.0f;
	public const float	FARM_DEPTH_BASE			= 300.0f;
	public const float	FARM_DEPTH_COLLIDER		= 100.0f;
	public const float	FARM_DEPTH_OBJECT_GRID	= 10.0f;
	public const float	FARM_DEPTH_CURSOR		= 20.0f;
	public const float	FARM_DEPTH_EFFECT		= 40.0f;
	public const float	FARM_DEPTH_TROUT_GRID	= 50.0f;
	public const float	FARM_DEPTH_TROUT_LEVEL	= -10.0f;
	/// <summary>
	/// The fine depth steps shrink tenfold: 0.1, 0.01, 0.001, 0.0001, 0.00001. Ten steps of
	/// FARM_DEPTH_CROP add up to one FARM_DEPTH, and each smaller offset stays below a single step
	/// of the next larger one.
	/// </summary>
	public const float	FARM_DEPTH				= 0.1f;	// 農園のdepth 0.01f×10x3y
	public const float	FARM_DEPTH_CROP			= 0.01f;
	public const float	FARM_EFFECT_DEPTH		= 0.001f;	// エフェクト
	public const float	FARM_DEPTH_SIDE			= 0.0001f;	// 同上で、手前を優先するためのズレ
	public const float	WARM_EFFECT_DEPTH		= 0.0001f;	// 農園に居るミミズの動き系エフェクト
	public const float	GLINT_EFFECT_DEPTH		= 0.00001f;	// カーソルの明滅
	public const int	FARM_ACTION_MAX			= 100;
	public const int	FARM_MAX				= 219;

	public const int	FARM_PUT_OBJECT_AP		= 4;
	public const int	FARM_ACT_OWN_MIN_AP 	= 1;
	public const float	FARM_CROP_ICON_SCALE	= 1.3f;

	public const int	HOUSE_COLLIDER_XY		= 3;
	public const int	FIELD_DRY_SPEED			= 1;
	/// <summary>
	/// 86400 equals 24 * 60 * 60, the same value that the one-day limits below spell out.
	/// </summary>
	public const int	FIELD_DRY_LEAVE_MAX		= 86400;
	public const float	FIELD_DRY_EFFECT		= 0.0f; //ドライエフェクトを使わない
	/// <summary>
	/// The caps rise 0.3, 0.6, 1.0, so the last stage is the full 1.0 and the earlier ones are
	/// fractions of it.
	/// </summary>
	public const float	CROP_GROWTH_FIRST		= 0.3f;	//畑に植えた時　→　一回目の鳥までが苗木サイズの上限　//苗2つに変更
	public const float	CROP_GROWTH_SECOND		= 0.6f;	//一回目の鳥以後→　一回目の収穫までのサイズ上限　//苗3つに変更
	public const float	CROP_GROWTH_THIRD		= 1.0f;	//一回目の収穫以降 →　サイズ上限

	/// <summary>
	/// Evaluates to 86400; PROPOSE_TIME_LIMIT, DIVORCE_TIME_LIMIT and DATE_TIME_LIMIT below reach
	/// the same 86400, the divorce one through extra parentheses that do not change the product.
	/// </summary>
	public const int	ITEM_FARM_SCARECROW_ADD_TIME		= 1 * 24 * 60 * 60;	//見た目がカカシ状態になるまでの時間(秒)
	public const int	ITEM_FARM_SCARECROW_ICON_TIME		= 1 * 24 * 60 * 60;	//アイコンでカカシが出てる時間(秒)

	public	static  float		CROP_RANK_SEED			= 0.5f;	//タネ
	public	static  float		CROP_RANK_B				= 0.4f;	//ランクB
	public	static  float		CROP_RANK_A				= 1.0f;	//ランクA
	public	static	float		CROP_RANK_S				= 1.5f;	//ランクS

	/// <summary>
	/// Each season spans its start month and the two after it: spring 4 to 6, summer 7 to 9, autumn
	/// 10 to 12, winter 1 to 3. Together the four cover months 1 through 12 with no gap or overlap.
	/// Moving an _ST value shifts its _ED and its _0 to _2 members with it.
	/// </summary>
	public const int	FARM_SEASON_SPRING_ST		= 4;
	public const int	FARM_SEASON_SPRING_ED		= FARM_SEASON_SPRING_ST + 2;
	public const int	FARM_SEASON_SUMMER_ST		= 7;
	public const int	FARM_SEASON_SUMMER_ED		= FARM_SEASON_SUMMER_ST + 2;
	public const int	FARM_SEASON_AUTUMN_ST		= 10;
	public const int	FARM_SEASON_AUTUMN_ED		= FARM_SEASON_AUTUMN_ST + 2;
	public const int	FARM_SEASON_WINTER_ST		= 1;
	public const int	FARM_SEASON_WINTER_ED		= FARM_SEASON_WINTER_ST + 2;
	public const int	FARM_SEASON_MONTH_HALF		= 15;

	/// <summary>
	/// _0, _1 and _2 name the three months of each season in order, for example SPRING_0 = 4,
	/// SPRING_1 = 5, SPRING_2 = 6, and each _2 always equals the matching _ED.
	/// </summary>
	public const int	FARM_SEASON_SPRING_0		= FARM_SEASON_SPRING_ST;
	public const int	FARM_SEASON_SPRING_1		= FARM_SEASON_SPRING_0 + 1;
	public const int	FARM_SEASON_SPRING_2		= FARM_SEASON_SPRING_0 + 2;

	public const int	FARM_SEASON_SUMMER_0		= FARM_SEASON_SUMMER_ST;
	public const int	FARM_SEASON_SUMMER_1		= FARM_SEASON_SUMMER_0 + 1;
	public const int	FARM_SEASON_SUMMER_2		= FARM_SEASON_SUMMER_0 + 2;

	public const int	FARM_SEASON_AUTUMN_0		= FARM_SEASON_AUTUMN_ST;
	public const int	FARM_SEASON_AUTUMN_1		= FARM_SEASON_AUTUMN_0 + 1;
	public const int	FARM_SEASON_AUTUMN_2		= FARM_SEASON_AUTUMN_0 + 2;

	public const int	FARM_SEASON_WINTER_0		= FARM_SEASON_WINTER_ST;
	public const int	FARM_SEASON_WINTER_1		= FARM_SEASON_WINTER_0 + 1;
	public const int	FARM_SEASON_WINTER_2		= FARM_SEASON_WINTER_0 + 2;

	//インビテーション
	public const int	SEARCH_NAME_STR_MAX			= 8;
	public const int	SEARCH_TOTALASSETS_STR_MAX	= 9;
	public const int	SEARCH_DIVORCENUM_STR_MAX	= 3;
	public const int	SEARCH_FARMLEVEL_STR_MAX	= 3;
	public const int	SEARCH_MARRIAGELEVEL_STR_MAX= 3;
	public const int	SEARCH_ID_STR_MAX			= 9;

	public const int		FRIEND_PROP_NUM_MAX		= 999;
	public const int		PROPOSE_TIME_LIMIT		= 1 * 24 * 60 * 60;	//時間制限
	/// <summary>
	/// 30 * 60 = 1800; static, so unlike the limits around it this one can be reassigned at
	/// runtime.
	/// </summary>
	public	static int		PRESENT_INTERVAL_TIME	= 30 * 60;			//プレゼント可能な時間
	public const int		CIRCLE_ID_MAX 			= 9;

	public const int		RESTAURANT_CHAT_GOOD_MAX			= 8;
	/// <summary>
	/// Five marks rising by 200, from 100 to 900.
	/// </summary>
	public const int		RESTAURANT_CHAT_FRIENDSHIP_MARK0	= 100;
	public const int		RESTAURANT_CHAT_FRIENDSHIP_MARK1	= 300;
	public const int		RESTAURANT_CHAT_FRIENDSHIP_MARK2	= 500;
	public const int		RESTAURANT_CHAT_FRIENDSHIP_MARK3	= 700;
	public const int		RESTAURANT_CHAT_FRIENDSHIP_MARK4	= 900;

	public const int		MARRIAGE_BIRD_RECOMMENDATION_PROP			= 900;	//デート鳥の相性の推奨プロパティ
	public const int		MARRIAGE_BIRD_RECOMMENDATION_DATE			= 300;	//デート鳥の相性の推奨日数

	public const int		DIVORCE_TIME_LIMIT	= ((1 * 24 * 60) * 60);	//離婚鳥が来てから、結果が決まるまでの時間(秒)
	public const int		DATE_TIME_LIMIT		= 1 * 24 * 60 * 60;	//時間制限

	public const int		BBOARD_LIST_MAX 	= 100;

	public const float		initTapInterval		= 10.0f;
	public const float		tapScrollIntarval	= 10.0f;
	public const float		listSubImpact		= 1.0f;

	/// <summary>
	/// 5.0 * 60 is a double expression, giving 300.0.
	/// </summary>
	public const double		LIVING_AVATAR_VIEW_TIME	= 5.0 * 60;

	//アイテム
	public const int		ITEM_HAVE_MAX				= 99;
	public const int		GOLD_AGE_BUY_MONTH_0		= 5000;
	public const int		GOLD_AGE_BUY_MONTH_1		= 20000;


	//ヒストリー
	public const int		HISTORY_USER_PRESENT_REC		= 10;
	public const int		HISTORY_USER_FRIEND_ENTRY		= 20;
	public const int		HISTORY_USER_FRIEND_REMOVE		= 21;
	public const int		HISTORY_USER_CIRCLE_OUT			= 30;
	public const int		HISTORY_USER_CIRCLE_BREAK		= 31;
	public const int		HISTORY_USER_DATE_INVITED		= 40;
	public const int		HISTORY_USER_DATE_OK			= 41;
	public const int		HISTORY_USER_DATE_CANCEL		= 42;
	public const int		HISTORY_USER_DATE_INVITED_CANCEL= 43;
	public const int		HISTORY_USER_DATE_AUTO_OK		= 44;
	public const int		HISTORY_USER_PROP_INVITED		= 50;
	public const int		HISTORY_USER_PROP_OK			= 51;
	public const int		HISTORY_USER_PROP_CANCEL		= 52;
	public const int		HISTORY_USER_PROP_INVITED_CANCEL= 53;
	public const int		HISTORY_USER_PROP_AUTO_OK		= 54;

	public const int		HISTORY_CIRCLE_JOIN				= 10;
	public const int		HISTORY_CIRCLE_OUT				= 11;
	public const int		HISTORY_CIRCLE_LEADER			= 20;
	public const int		HISTORY_CIRCLE_MARRIAGE			= 30;

	//ポップアップ
	public const int		POPUP_FARM_LINK_PRESENT			= 10;

//キーボード
	public const int		KEYBOARD_DEFAULT_FIRST_NUM0			= 5;
	public const int		KEYBOARD_DEFAULT_FIRST_NUM1			= 23;
	public const int		KEYBOARD_DEFAULT_SECOND_NUM0		= 10;
	public const int		KEYBOARD_DEFAULT_THIRD_NUM0			= 18;

//ガチャ
	public const int		GACHA_RESULT_RARE_SENSE				= 200;

//トラウトカラー
	public const int		TROUT_COLOR_LEVEL_000				=   1;
	public const int		TROUT_COLOR_LEVEL_001				=  10;
	public const int		TROUT_COLOR_LEVEL_002				=  20;
	public const int		TROUT_COLOR_LEVEL_003				=  30;
	public const int		TROUT_COLOR_LEVEL_004				=  40;
	public const int		TROUT_COLOR_LEVEL_005				=  50;
	public const int		TROUT_COLOR_LEVEL_006				=  60;
	public const int		TROUT_COLOR_LEVEL_007				=  70;
	public const int		TROUT_COLOR_LEVEL_008				=  80;
	public const int		TROUT_COLOR_LEVEL_009				=  90;
	public const int		TROUT_COLOR_LEVEL_010				= 100;

	//プレイヤー情報
	public const int		BIRTH_YEAR_MIX				= 1900;
	public const int		BIRTH_YEAR_MAX				= 2100;

	/// <summary>
	/// Thirteen rows of two ints: the first column runs 0 to 11 and then returns to 0 in the last
	/// row, while the second column rises strictly from 119 to 1231. The array is static and not
	/// readonly, so any code can change its elements.
	/// </summary>
	public static int[,]	CONSTELLATION_DATAS			= { { 0, 119 }, { 1, 218 }, { 2, 320 }, { 3, 419 }, { 4, 520 }, { 5, 621 }, { 6, 722 }, { 7, 822 }, { 8, 922 }, { 9, 1023 }, { 10, 1122 }, { 11, 1223 }, { 0, 1231 } };
	/// <summary>
	/// Twelve entries, with 29 at index 1, so a day count taken from this table allows day 29 there
	/// every year; like the table above, its elements can be overwritten at runtime.
	/// </summary>
	public static int[]		MONTHDAY_DATAS				= { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

	/// <summary>
	/// IMAGE_NULL repeats IMAGE_PATH's text instead of being built from it, so renaming the folder
	/// means editing both. ASSETBUNDLE_PATH and TEXTURE_PATH begin and end with a slash, while
	/// IMAGE_PATH and the HTTP paths only end with one, so they need joining differently.
	/// </summary>
	public const string		IMAGE_PATH						= "Image/";
	public const string		IMAGE_NULL						= "Image/null";
	public const string		ASSETBUNDLE_PATH				= "/AssetBundle/";

	public const string		TEXTURE_PATH					= "/Texture/";

	public const string		HTTP_HTML_PATH					= "html/";
	public const string		HTTP_IMAGE_PATH					= "image/";

	/// <summary>
	/// The header opens html, head, body and a div of class outer; the footer closes the div, body
	/// and html. Content must go between the two to form a complete page, and the header alone
	/// leaves three elements open.
	/// </summary>
	public const string		WEBVIEW_HEADER					= "<!DOCTYPE html><html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"><meta name=\"format-detection\" content=\"telephone=no\" /><meta name=\"viewport\" content=\"initial-scale=1, user-scalable=no\" /><style type=\"text/css\">* { -webkit-touch-callout: none; -webkit-user-select: none; } body{ font-size: small; background-color:#FFF9D1; } .outer{ border: 4px #FFcc99 dotted; padding: 8px; }</style><title>NouKon</title></head><body><div class=\"outer\">";
	public const string		WEBVIEW_FOODER					= "</div></body></html>";

	/// <summary>
	/// MONEY_UNIT and MONEY_NAME hold the same text, as do GOLD_UNIT and GOLD_NAME, but they are
	/// separate constants and can drift apart if only one is edited.
	/// </summary>
	public const string		MONEY_UNIT						= "マリー";
	public const string		GOLD_UNIT						= "ダイヤ";
	public const string		DATE_TICKET_NAME				= "デートチケット";
	public const string		LEVEL_TOTAL_NAME				= "総合レベル";
	public const string		LEVEL_FARM_NAME					= "農園レベル";
	public const string		LEVEL_MARRIAGE_NAME				= "婚活レベル";
	public const string		POSSESS_NAME					= "所持数";
	public const string		LEVEL_FARM_FIELD_LEVEL_NAME		= "農園拡張";
	public const string		LEVEL_FARM_COUPLR_LEVEL_NAME	= "カップルレベル";
	public const string		FRIENDSHIP_NAME					= "好感度";
	public const string		COUPLE_LOVE_NAME				= "カップル度";
	public const string		AP_NAME							= "HP";
	public const string		APMAX_NAME						= "最大HP";
	public const string		STR_NAME						= "栽培スキル";
	public const string		INTE_NAME						= "オブジェスキル";
	public const string		ATR_NAME						= "魅力";
	public const string		EXP_FARM_NAME					= "農園経験値";
	public const string		EXP_MARRIAGE_NAME				= "婚活ポイント";
	public const string		SEX_NAME						= "性別";
	public const string		ISMARRIED_NAME					= "独身／既婚";
	public const string		MONEY_NAME						= "マリー";
	public const string		GOLD_NAME						= "ダイヤ";
	public const string		FRIEND_NAME						= "仲間";
	public const string		FRIEND_ID_NAME					= "友達ID";
	public const string		SENSE_NAME						= "センス";
	/// <summary>
	/// Ends with a space, unlike the other names here, so text appended after it is already
	/// separated.
	/// </summary>
	public const string		GOLD_CHIP_NAME					= "ダイヤのカケラ ";
	public const string		AVATAR_NAME						= "アバター";
	public const string		AVATAR_ITEM__NAME				= "アバターアイテム";
	public const string		FLAT_NAME						= "平地マス";
	public const string		FIELD_NAME						= "畑マス";
	public const string		OUTBREAK_NAME					= "配合種マス";

	public const string		ICON_NAME						= "アイコン";
	public const string		WINDOW_NAME						= "ウィンドウ";
	public const string		GIFT_NAME						= "ギフト";
	public const string		PRESENT_NAME					= "プレゼント";

	public const string		FARM_CROP_GUARD_ITEM_NAME		= "虫除けスプレー";

	public const string		DEFAULT_BBSALLTATION			= "ようこそいらっしゃいました。お気軽にメッセージを残していってね。";
	public const string		DEFAULT_CIRCLE_COMMENT			= "サークルメンバー募集しています。よろしく！";
	public const string		DEFAULT_USER_PRESENT_COMMENT	= "素敵なプレゼントをありがとう！";

	public const string		WISHTYPE_ECONOMIC				= "経済力";
	public const string		WISHTYPE_LABOR					= "労働力";
	public const string		WISHTYPE_SENSE					= "";

	public const string		KEYBOARD_DEFAULT_FIRST			= "おはようございます";
	public const string		KEYBOARD_DEFAULT_SECOND			= "こんにちは";
	public const string		KEYBOARD_DEFAULT_THIRD			= "こんばんは";
	public const string		KEYBOARD_DEFAULT_JAN_ONE		= "明けましておめでとう";
	public const string		KEYBOARD_DEFAULT_DEC_TWE_FOU	= "メリークリスマス";

	/// <summary>
	/// The seed suffix attaches directly to a name, while B, A and S each begin with a space.
	/// </summary>
	public const string		CROP_RANK_SEED_UNIT				= "のタネ";
	public const string		CROP_RANK_B_UNIT				= " B";
	public const string		CROP_RANK_A_UNIT				= " A";
	public const string		CROP_RANK_S_UNIT				= " S";
	public const string		CROP_KIND_VEGETABLE				= "野菜";
	public const string		CROP_KIND_FRUIT					= "果物";
	public const string		CROP_KIND_FLOWER				= "花";
	public const string		CROP_KIND_COUPLE				= "カップル";
	public const string		CROP_KIND_SPECIAL				= "特殊";
	
	public const string		OBJECT_KIND_1					= "1マス";
	public const string		OBJECT_KIND_2					= "2マス";
	public const string		OBJECT_KIND_4					= "4マス";
	public const string		OBJECT_KIND_6					= "6マス";
	public const string		OBJECT_KIND_9					= "9マス";

	public const string		AVATER_KIND_FACE				= "顔";
	public const string		AVATER_KIND_EYE					= "目";
	public const string		AVATER_KIND_NOSE				= "鼻";
	public const string		AVATER_KIND_MOUTH				= "口";
	public const string		AVATER_KIND_HAIR				= "髪型";
	public const string		AVATER_KIND_TOP					= "トップス";
	public const string		AVATER_KIND_BOTTOM				= "ボトムス";
	public const string		AVATER_KIND_SOCKS				= "靴下";
	public const string		AVATER_KIND_SHOES				= "靴";
	public const string		AVATER_KIND_HAIR_ORN			= "髪飾り";
	public const string		AVATER_KIND_NECK_ORN			= "ネックレス";
	public const string		AVATER_KIND_RHAND_ORN			= "右手アイテム";
	public const string		AVATER_KIND_LHAND_ORN			= "左手アイテム";
	public const string		AVATER_KIND_FACE_ORN			= "顔アクセ";
	public const string		AVATER_KIND_WING				= "背中アイテム";
	public const string		AVATER_KIND_FRONT				= "オブジェクト";
	public const string		AVATER_KIND_BACK				= "背景";

//サウンド
	public const string		SE_TAP							= "tap";
	public const string		SE_OK							= "ok";
	public const string		SE_ERROR						= "error";
	public const string		SE_BACK							= "back";
	public const string		SE_PLOW							= "plow";
	public const string		SE_PLANT						= "plant";
	public const string		SE_WATER						= "water";
	public const string		SE_RID							= "rid";
	public const string		SE_BIRD							= "bird";
	public const string		SE_HARVEST						= "harvest";
	public const string		SE_OBJECT						= "object";
	public const string		SE_PRESENT						= "present";
	public const string		SE_CANCEL						= "cancel";
	public const string		SE_BUY							= "buy";
	public const string		SE_SALE							= "sale";
	public const string		SE_RECOVER						= "recover";
	public const string		SE_MANURE						= "manure";
	public const string		SE_GUARD						= "guard";
	public const string		SE_MIDORI						= "midori";
	public const string		SE_GACHARESULT_N				= "gachaNormal";
	public const string		SE_GACHARESULT_S				= "gachaRareS";
	public const string		SE_GACHARESULT_SS				= "gachaRareSS";
	public const string		SE_NOTICE						= "notice";
	public const string		SE_LEVELUP						= "levelup";
	public const string		SE_CLEAR						= "clear";
	public const string		SE_GACHASHOW					= "gachaShow";
	public const string		SE_GACHASHOW_CHARGE				= "gachaShowCharge";
	public const string		SE_WEDDING						= "wedding";


	public const string		BGM_FARM_ONE					= "nouenOne";
	public const string		BGM_MARRIAGE					= "marriage";
	public const string		BGM_FARM_COUPLE					= "nouenCouple";

	/// <summary>
	/// Static strings that start empty; any code may set them at runtime, and readers see
	/// string.Empty until it does.
	/// </summary>
	public static string	FARM_BIRD_ST_DTTM				= string.Empty;
	public static string	FARM_BIRD_ED_DTTM				= string.Empty;

	public const bool		StressTestFlag					= false;
	public const string		StressTestFileName				= "StressTest.txt";

	///////////////////////////////////
}
