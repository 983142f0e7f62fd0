/*
 * Builds and runs the gacha screen, a 3D-GUI view with a scrollable column of gacha tabs, a
 * scrollable detail pane with the selected gacha's banner, prices and recent big-win history, a
 * row of draw buttons, and side buttons for shops, back and tapjoy offers. Instantiate attaches
 * the component and Init scales the layout sizes to the screen and allocates the lists, leaving
 * the object hidden. setActive(true) then calls InitView, which packs every image into one atlas
 * and builds the fixed widgets. Once active, Update steps through server requests for the gacha
 * list and the user's items, and after that applies drag inertia and moves the scroll bars every
 * frame. When the list arrives, setSelectTab, setTab, setDetail and setBtn rebuild filters, tabs,
 * detail and buttons in that order. All of them read the selected gacha kind, sex and category
 * from the shared AppGameData, and tab, filter and history taps rerun parts of that chain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GachaMain : MonoBehaviour
{
	public const int moneyProductNum = 2;							// 購入種別分
	
	// scrollBGs
	public List<GameObject> scrollBGsTab;							// タブのギャチャリスト表示部
	public GameObject parentScrollBGTab;							// タブのギャチャリスト表示部親
	public Material matScrollBGTab;									// タブのギャチャリスト表示部素材
	/// <summary>
	/// Holds a fraction of the screen width until Init multiplies it by m_screenRect.width, and a
	/// size in world units after that. With a 960-wide screen it becomes 0.24295 × 960 ≈ 233.2.
	/// Running Init a second time on the same component would scale it again.
	/// </summary>
	public float scrollBGTabWidth = 0.24295f; 						// コンテンツ幅
	/// <summary>
	/// Fraction of the screen height until Init, then the tab viewport height. setTab and the drag
	/// handlers use it to find the viewport's top and bottom edges.
	/// </summary>
	public float scrollBGTabHeight = 0.65f;							// コンテンツ高さ
	public List<GameObject> scrollBGsDetail;						// 詳細のコンテンツ表示部
	public GameObject parentScrollBGDetail;							// 詳細のコンテンツ表示部
	public Material matScrollBGDetail;								// 詳細のコンテンツ表示部素材
	/// <summary>
	/// Detail viewport width, scaled in Init like the tab sizes. setDetail uses it to align the top
	/// frame and background to the viewport's left edge.
	/// </summary>
	public float scrollBGDetailWidth = 0.59272f; 					// コンテンツ幅
	/// <summary>
	/// Detail viewport height after Init scaling. It bounds the detail drag limits and is
	/// subtracted from DetailBGHeight to get the detail scroll range.
	/// </summary>
	public float scrollBGDetailHeight = 0.70208f;					// コンテンツ高さ
	public List<GameObject> scrollBGsBtn;							// ギャチャのボタン表示部
	public GameObject parentScrollBGBtn;							// ギャチャのボタン表示部親
	public Material matScrollBGBtn;									// ギャチャのボタン表示部素材
	/// <summary>
	/// Width of the draw-button strip after Init scaling. setCreateGachaBtn places buttons at 2.5
	/// %, 50 % or 97.5 % of it.
	/// </summary>
	public float scrollBGBtnWidth = 0.59272f; 						// コンテンツ幅
	public float scrollBGBtnHeight = 0.21666f;						// コンテンツ高さ
	
	// detailの固定部
	public List<GameObject> DetailTops;								// 詳細の固定部上
	public GameObject parentDetailTop;								// 詳細の固定部上親
	public Material matDetailTop;									// 詳細の固定部上素材
	/// <summary>
	/// Size of the fixed banner frame at the top of the detail pane, scaled in Init. The prize
	/// button, price box, big-hit arrow and history header are all placed relative to its edges.
	/// </summary>
	public float DetailTopWidth = 0.59272f; 						// コンテンツ幅
	public float DetailTopHeight = 0.70208f;						// コンテンツ高さ
	
	public List<GameObject> DetailBGs;								// 詳細の固定部背景
	public GameObject parentDetailBG;								// 詳細の固定部背景親
	public Material matDetailBG;									// 詳細の固定部背景素材
	/// <summary>
	/// Width of the detail background. The left and right side ornaments of each history row are
	/// placed half this width from the row centre.
	/// </summary>
	public float DetailBGWidth = 0.59272f; 							// コンテンツ幅
	/// <summary>
	/// Starts as a fraction of the screen height, but setDetail overwrites it with the measured
	/// height from the banner top to the history footer bottom whenever history rows exist. Update
	/// and setDetail subtract the viewport height from it to get the detail scroll range, so its
	/// value always follows the last setDetail.
	/// </summary>
	public float DetailBGHeight = 0.70208f;							// コンテンツ高さ
	
	// メニュー共通項目
	public bool maskFlag;
	/// <summary>
	/// Current step of the Update state machine. Init sets SetList, so the first frame after the
	/// object is shown sends the gacha list request.
	/// </summary>
	public GachaMain.Scene scene;									// シーン
	/// <summary>
	/// An empty text object created in InitView. It serves only as the source of baseTextMaterial,
	/// which every later text widget reuses.
	/// </summary>
	public GameObject nullObj;										// ヌルオブジェ
	/// <summary>
	/// Screen y of the press that began the current tab gesture. OnTabTap rejects a release more
	/// than a tenth of the screen height away from it, and OnTabDrag measures the 10-pixel tap
	/// threshold from it.
	/// </summary>
	public float initTouchPosTab;									// 初回接触位置
	/// <summary>
	/// True from the press until the pointer has moved 10 pixels from initTouchPosTab. While it is
	/// true, OnTabDrag does not count small movements as a drag, so a slightly shaky tap still
	/// selects a tab.
	/// </summary>
	public bool isInitTapTab;										// 初期タップ動作確認
	/// <summary>
	/// Pointer delta of the last tab drag event, in pixels. After release Update keeps moving the
	/// list by it each frame and shrinks it toward zero by m_ScaleGUI per frame. Presses, taps and
	/// filter changes reset it to 0.
	/// </summary>
	public float impactTab;											// 慣性値
	/// <summary>
	/// Set by OnTabUp to start inertia. Update clears it when impactTab crosses zero, and OnTabDown
	/// or OnDetailDown clear it on the next press.
	/// </summary>
	public bool isImpactTab;										// 慣性中かどうか
	/// <summary>
	/// Local y that tabParent takes when scrolled to the end: total tab height minus viewport
	/// height, clamped to 0. Drags and inertia snap to it when the list bottom would rise above the
	/// viewport bottom.
	/// </summary>
	public float scrollBtmTransTab;									// 下固定分
	/// <summary>
	/// World position of the tab scroll bar when it is built, at the viewport's top-right corner.
	/// Update moves the bar down from this saved y in proportion to the scroll offset.
	/// </summary>
	public Vector3 scrollBarInitPosTab;								// ぎゃちゃスクロールバー初期位置
	/// <summary>
	/// Screen y of the press that began the current detail gesture. The tap filters in the OnDetail
	/// handlers compare the release point against it.
	/// </summary>
	public float initTouchPosDetail;								// 初回接触位置
	public bool isInitTapDetail;									// 初期タップ動作確認
	/// <summary>
	/// Pointer delta of the last detail drag, replayed and decayed by Update after release, exactly
	/// like impactTab.
	/// </summary>
	public float impactDetail;										// 慣性値
	public bool isImpactDetail;										// 慣性中かどうか
	/// <summary>
	/// Local y of detailParent at the end of the detail scroll: DetailBGHeight minus the viewport
	/// height, clamped to 0. It stays 0 when there is no history.
	/// </summary>
	public float scrollBtmTransDetail;								// 下固定分
	/// <summary>
	/// World position of the detail scroll bar when built. Update offsets its y from this value.
	/// </summary>
	public Vector3 scrollBarInitPosDetail;							// ギャチャテンプレートスクロールバー初期位置
	
	// ボタン共通項目
	public float initTouchPosBtn;									// 初回接触位置
	public bool isInitTapBtn;										// 初期タップ動作確認
	/// <summary>
	/// Reset to 0 together with the tab and detail impact values on presses and taps.
	/// </summary>
	public float impactBtn;											// 慣性値
	public bool isImpactBtn;										// 慣性中かどうか
	public float scrollBtmTransBtn;									// 下固定分
	
	// テクスチャ
	public string[] textureImagePaths; 								// ファイルパス
	/// <summary>
	/// Source textures loaded with Resources.Load, one per path. They are dropped again right after
	/// packing into texMain.
	/// </summary>
	public Texture2D[] texBase; 									// 画像
	/// <summary>
	/// Single atlas texture built by PackTextures. setActive(false) and OnDestroy destroy it.
	/// </summary>
	public Texture2D texMain; 										// 32bitメインテクスチャ
	/// <summary>
	/// Normalized UV rectangles into texMain, in textureImagePaths order. getGUI3DRectArray picks
	/// entries from it by index.
	/// </summary>
	public Rect[] rectUVs; 											// UV値
	/// <summary>
	/// Replaced in InitView by the background renderer's shared material. Every later texture
	/// widget is created with that material.
	/// </summary>
	public Material baseMaterial;									// 規定マテリアル
	/// <summary>
	/// Taken from nullObj's renderer in InitView and passed to every later text widget.
	/// </summary>
	public Material baseTextMaterial;								// 規定テキストマテリアル
	
	// 親
	public GachaBase parentBase { get; private set; }
	
	// オブジェクト
	public GameObject GUI { get; private set; }
	/// <summary>
	/// Parent of every tab object. Scrolling changes only its local y, so all tabs move together.
	/// </summary>
	public GameObject tabParent { get; private set; }			// タブ親
	/// <summary>
	/// Parent of every widget setDetail builds. Its local y is the detail scroll offset, and
	/// setDetail resets it to the origin before rebuilding.
	/// </summary>
	public GameObject detailParent { get; private set; }		// デテール親
	/// <summary>
	/// Parent of the draw buttons and of listNumberParent. setBtn resets it to the origin before
	/// rebuilding.
	/// </summary>
	public GameObject btnParent { get; private set; }			// ボタン親
	/// <summary>
	/// Overlay holding the enlarged item image and a full-screen touch plane. It is hidden except
	/// between OnDetailImage and OnDetailImageTap.
	/// </summary>
	public GameObject detailImgParent { get; private set; }			// スクロール表示部（上）
	/// <summary>
	/// Parent of the digit sprites on multi-draw buttons. setBtn destroys and recreates it, which
	/// removes the old digits along with it.
	/// </summary>
	public GameObject listNumberParent { get; private set; }	// 数字親
	public GameObject backBtn { get; private set; }					// もどるボタン
	public GameObject goldBtn { get; private set; }					// マリー購入ボタン
	public GameObject chargeBtn { get; private set; }				// 有料ダイヤモンド購入ボタン
	public GameObject noChargeBtn { get; private set; }				// 無料ダイヤモンド購入ボタン
	public GameObject goldChipBG { get; private set; }				// ダイヤモンドの外枠
	public GameObject goldChipText { get; private set; }			// ダイヤモンドの個数
	/// <summary>
	/// Hidden by InitView. setDetail shows it and its effect unless m_ad_version equals "7".
	/// </summary>
	public GameObject tapjoyBtn { get; private set; }				// tapjoyボタン
	public GameObject tapjoyBtnEffect { get; private set; }			// tapjoyボタンエフェクト
	public GameObject gachaPrizeBtn { get; private set; }			// 排出リスト確認ボタン
	public GameObject background { get; private set; }				// ウィンドウ
	public GameObject scrollBGBtn { get; private set; }				// スクロール表示部（下）
	public GameObject actOnSettlementOfFundsBtn { get; private set; }	// とりひきに関する表記
	public GameObject actOnSpecifiedCommercialTransactionsBtn { get; private set; }	// とりひきに関する表記
	
	/// <summary>
	/// One entry per gacha in gachaViewList, at the same index in all three tab lists. The On and
	/// Off objects share a position, and only one of the two renders, depending on whether that
	/// gacha is selected.
	/// </summary>
	public List<GameObject> listTabOn { get; private set; }		// タブリストON
	/// <summary>
	/// Counterpart of listTabOn. OnTabTap toggles its renderers by matching index.
	/// </summary>
	public List<GameObject> listTabOff { get; private set; }	// タブリストOFF
	/// <summary>
	/// Overlay per tab built from atlas index 29. It is created with its renderer disabled.
	/// </summary>
	public List<GameObject> listTabSelect { get; private set; }	// タブリスト選択中
	/// <summary>
	/// Sex filter buttons. Each one's GUI3DTextureBase id is an AvatarSexEnum value, which
	/// OnSelectSex compares with m_gachaSex.
	/// </summary>
	public List<GameObject> listSex { get; private set; }		// 性別タブ
	/// <summary>
	/// Category filter buttons. Each id is a GachaSpecialKind value, which OnSelectSpecial compares
	/// with m_gachaSpecial.
	/// </summary>
	public List<GameObject> listSpecial { get; private set; }	// ガチャ区分タブ
	
	public GameObject gachaName { get; private set; } 						// ガチャ名
	public GameObject gachaExplain { get; private set; } 					// ガチャ説明
	public GameObject gachaDttm { get; private set; } 						// ガチャ期間
	public GameObject gachaLoop { get; private set; }						// ガチャ回数制限
	public GameObject gachaStep { get; private set; }						// ガチャステップアップ情報
	
	/// <summary>
	/// Released by setBtn through parenrCancelArray together with listName and listPrice.
	/// </summary>
	public List<GameObject> listBase { get; private set; }					// 画像
	public List<GameObject> listName { get; private set; }					// 名前
	public List<GameObject> listPrice { get; private set; }					// 値段
	/// <summary>
	/// Draw buttons built by setCreateGachaBtn. Each id tells OnGacha what to buy: 0 and 1 are
	/// productList entries, 2 is a ticket draw, 10 is a step-up draw.
	/// </summary>
	public List<GameObject> listBtn { get; private set; }					// ギャチャ回すボタン
	/// <summary>
	/// Digit sprites on multi-draw buttons, one per call to setCreateGachaNum. setBtn clears the
	/// list.
	/// </summary>
	public List<NumberFontTexture> listGachaNum { get; private set; }		// ギャチャ当たる残り数
	public GameObject gachaBigHitArrow { get; private set; }				// ギャチャ当たる最新情報矢印
	public GameObject gachaTicketBG { get; private set; } 					// ガチャチケット背景
	public GameObject gachaTicketNum { get; private set; } 					// ガチャチケット枚数
	public GameObject gachaLogTop { get; private set; } 					// 当たり履歴表示上部
	public GameObject gachaLogBottom { get; private set; }					// 当たり履歴表示下部
	public GameObject gachaNumBG { get; private set; } 						// 当たる数量BG
	public GameObject gachaNumText { get; private set; } 					// 当たる数量表示
	
	/// <summary>
	/// The history row lists hold one entry per gachaLogInfoList element, in the same order.
	/// setDetail positions each row's parts from listLogBG[num].
	/// </summary>
	public List<GameObject> listLogBG { get; private set; } 				// 当たり履歴表示背景
	public List<GameObject> listFaceBG { get; private set; }				// 当たり履歴表示アバターBG
	public List<GameObject> listFace { get; private set; }					// 当たり履歴表示アバター
	public List<GameObject> listImg { get; private set; }					// 当たり履歴表示物
	public List<GameObject> listLogBtn { get; private set; }				// 当たり履歴表示ギャチャボタン
	public List<GameObject> listLogName { get; private set; }				// 当たり履歴表示名前
	public List<GameObject> listLogDttm { get; private set; }				// 当たり履歴表示日付
	public List<GameObject> listSideLeft { get; private set; } 				// 当たり履歴表示左飾り
	public List<GameObject> listSideRight { get; private set; } 			// 当たり履歴表示右飾り
	
	/// <summary>
	/// The tab scroll bar is shown only when the last tab reaches below the viewport bottom. Update
	/// moves it.
	/// </summary>
	public GameObject scrollBarTab { get; private set; } 					// スクロールバー
	/// <summary>
	/// The up and down marks are shown by setTab, setMove, OnTabDrag and Update when more tabs lie
	/// beyond that edge.
	/// </summary>
	public GameObject scrollUpMarkTab { get; private set; } 				// スクロールマーク上
	public GameObject scrollDownMarkTab { get; private set; } 				// スクロールマーク下
	
	/// <summary>
	/// The detail bar and marks follow the same rules, measured against the history rows.
	/// </summary>
	public GameObject scrollBarDetail { get; private set; } 				// スクロールバー
	public GameObject scrollUpMarkDetail { get; private set; } 				// スクロールマーク上
	public GameObject scrollDownMarkDetail { get; private set; } 			// スクロールマーク下
	
	/// <summary>
	/// Built in InitView at the edges of scrollBGBtn and kept hidden.
	/// </summary>
	public GameObject scrollUpMarkBtn { get; private set; } 				// スクロールマーク上
	public GameObject scrollDownMarkBtn { get; private set; } 				// スクロールマーク下
	
	// その他
	public GameObject detailImg { get; private set; }						// 詳細用画像
	/// <summary>
	/// Full-screen plane behind detailImg. Its tap handler closes the enlarged-image overlay.
	/// </summary>
	public GameObject detailTouchObj { get; private set; }					// 詳細用画像オブジェ
	
	// ギャチャ
	public List<GachaInfo> gachaInfoList;									// ギャチャ情報保存リスト
	/// <summary>
	/// Subset of gachaInfoList whose sex and special match the current filters, in gachaInfoList
	/// order. setTab makes one tab per entry, and setDetail and setBtn build nothing when it is
	/// empty.
	/// </summary>
	public List<GachaInfo> gachaViewList;									// ギャチャ表示リスト
	/// <summary>
	/// Recent big wins parsed from the list response. setDetail makes one history row per entry,
	/// and OnDetailImage indexes it by the image widget's id.
	/// </summary>
	public List<GachaLogInfo> gachaLogInfoList;								// ギャチャ当たる履歴情報保存リスト
	/// <summary>
	/// Users named in the history. setDetail looks up each log's userId here for name, sex and
	/// avatar hash.
	/// </summary>
	public List<OtherUserData> userList;									// ユーザーリスト
	
	// タブ
	public bool isDragedTab { get; private set; }							// ドラック中か
	/// <summary>
	/// Local y chosen for tabParent by the latest drag, inertia or setMove step, after clamping to
	/// 0 or scrollBtmTransTab.
	/// </summary>
	public float moveYTab { get; private set; }								// 移動
	public float initPosYTab { get; private set; }							// 初期位置
	/// <summary>
	/// Pointer y at the previous tab drag event. nowYTab minus it is the distance moved in this
	/// event.
	/// </summary>
	public float pastYTab { get; private set; }								// 前回ドラッグ位置
	/// <summary>
	/// World y of the tab viewport's top edge, set by setTab. dragLmtBottomTab is the bottom edge.
	/// </summary>
	public float dragLmtTopTab { get; private set; }						// ドラッグ上限位置
	public float dragLmtBottomTab { get; private set; }						// ドラッグ下限位置
	/// <summary>
	/// Pointer y at the current tab drag event. setMove instead uses it as a synthetic offset.
	/// </summary>
	public float nowYTab { get; private set; }								// 今回ドラッグ位置
	
	// デテール
	public bool isDragedDetail { get; private set; }						// ドラック中か
	/// <summary>
	/// The detail drag fields mirror the tab ones and are used by OnDetailDrag and the detail
	/// inertia in Update.
	/// </summary>
	public float moveYDetail { get; private set; }							// 移動
	public float initPosYDetail { get; private set; }						// 初期位置
	public float pastYDetail { get; private set; }							// 前回ドラッグ位置
	/// <summary>
	/// World y of the detail viewport's top edge, set by setDetail.
	/// </summary>
	public float dragLmtTopDetail { get; private set; }						// ドラッグ上限位置
	public float dragLmtBottomDetail { get; private set; }					// ドラッグ下限位置
	public float nowYDetail { get; private set; }							// 今回ドラッグ位置
	
	// ボタン
	public bool isDragedBtn { get; private set; }							// ドラック中か
	public float moveYBtn { get; private set; }								// 移動
	public float initPosYBtn { get; private set; }							// 初期位置
	public float pastYBtn { get; private set; }								// 前回ドラッグ位置
	public float dragLmtTopBtn { get; private set; }						// ドラッグ上限位置
	public float dragLmtBottomBtn { get; private set; }						// ドラッグ下限位置
	public float nowYBtn { get; private set; }								// 今回ドラッグ位置
	
	public bool initCreateFlag = true;										// 読み込み初回フラグ
	
	// 初期化
	public static GachaMain Instantiate (GachaBase parent)
	{
		// Creates the object under the parent's GUI, adds the component and runs Init before
		// returning it. Callers get a hidden, initialized screen whose widgets do not exist until
		// setActive(true).
		GameObject g = new GameObject("GachaMain");
		g.transform.parent = parent.GUI.transform;
		g.AddComponent<GachaMain>();
		g.GetComponent<GachaMain>().Init(parent);
		
		return g.GetComponent<GachaMain>();
	}
	
	/// <summary>
	/// Prepares sizes, materials and empty lists but creates no visuals. InitView builds the
	/// widgets when setActive(true) is called.
	/// </summary>
	public void Init (GachaBase parent)
	{
		scene = GachaMain.Scene.SetList;							// シーン初期化
		parentBase = parent;
		
		// テンプレートスクロール背景
		scrollBGTabWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGTabHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsTab = new List<GameObject>();
		// Each scroll area gets its own material, which setOnePlanePopWindow later uses to draw
		// that area's frame.
		matScrollBGTab = CommonFunc.Instance().createMaterial(1.0f);
		
		// 上スクロール背景
		scrollBGDetailWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGDetailHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsDetail = new List<GameObject>();
		matScrollBGDetail = CommonFunc.Instance().createMaterial(1.0f);
		
		// 下スクロール
		scrollBGBtnWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGBtnHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsBtn = new List<GameObject>();
		matScrollBGBtn = CommonFunc.Instance().createMaterial(1.0f);
		
		// 上背景
		DetailTopWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		DetailTopHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		DetailTops = new List<GameObject>();
		matDetailTop = CommonFunc.Instance().createMaterial(1.0f);
		
		// 背景
		DetailBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		DetailBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		DetailBGs = new List<GameObject>();
		matDetailBG = CommonFunc.Instance().createMaterial(1.0f);
		
		listTabOn = new List<GameObject>();
		listTabOff = new List<GameObject>();
		listSex = new List<GameObject>();
		listSpecial = new List<GameObject>();
		listTabSelect = new List<GameObject>();
		listBase = new List<GameObject>();
		listName = new List<GameObject>();
		listPrice = new List<GameObject>();
		listBtn = new List<GameObject>();
		listLogBG = new List<GameObject>();
		listFace = new List<GameObject>();
		listFaceBG = new List<GameObject>();
		listImg = new List<GameObject>();
		listLogBtn = new List<GameObject>();
		listLogName = new List<GameObject>();
		listLogDttm = new List<GameObject>();
		listSideLeft = new List<GameObject>();
		listSideRight = new List<GameObject>();
		gachaInfoList = new List<GachaInfo>();
		gachaViewList = new List<GachaInfo>();
		gachaLogInfoList = new List<GachaLogInfo>();
		scrollBarInitPosTab = new Vector3();
		scrollBarInitPosDetail = new Vector3();
		listGachaNum = new List<NumberFontTexture>();
		userList = new List<OtherUserData>();
		
		// Keeps the object hidden until setActive(true). Unity calls Update only on active
		// objects, so the server-request state machine does not start before then.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Destroys the atlas and both materials, then runs the hide path of setActive. That tears down
	/// the GUI tree, disables the tapjoy manager and re-enables the short menu.
	/// </summary>
	public void OnDestroy ()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		setActive (false);
	}
	
	// UIの表示、非表示の切り替え
	public void setActive (bool isActive)
	{
		// Turns the whole screen object on or off first, so hiding also stops Update.
		gameObject.SetActive(isActive);
		
		// Hiding destroys everything InitView created, including the atlas and the materials. A
		// later setActive(true) rebuilds the view from scratch.
		if (!isActive) {
			AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().disable();
			
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(tabParent);
			Destroy(detailParent);
			Destroy(btnParent);
			
			Destroy(GUI);
			
			// Restores the short menu in both branches with the same arguments.
			parentBase.shortMenu.shortMenuActive(true, false);
		} else {
			// Builds all fixed widgets. This must run before anything reads fields such as
			// background, parentScrollBGTab or rectUVs.
			InitView();
			
			// Runs after InitView has dropped its references to the source textures, so Unity can
			// unload them now that only the packed atlas is needed.
			Resources.UnloadUnusedAssets();
			
			// ローディング
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}
	
	// 画面の初期化
	public void InitView ()
	{
		// Builds every fixed widget once: the object hierarchy, the texture atlas, the three
		// scroll frames with their marks and bars, the side buttons, the diamond counter and the
		// enlarged-image overlay. Per-gacha content is added later by setSelectTab, setTab,
		// setDetail and setBtn.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		// One text delegate and one button delegate are shared by all widgets below. The button
		// delegate's handler fields are set and cleared around each group of Instantiate calls, so
		// each group is created with whatever handlers are assigned at that moment.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> text3DDlg;
		text3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
		button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPosVec = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 posVec;
		string tempStr;
		int tempI = 0;
		Rect[] rect;
		int[] imgIdx;
		float per, tempF, tempF2;
		
		// Records in AppGameData that the gacha screen is the current navigation target.
		appGameData.m_naviKind = NaviKind.Gacha;
		
		// Root of every object built here. setActive(false) destroys it, and the children go with
		// it.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		tabParent = new GameObject("Tab");							// タブ
		tabParent.transform.parent = GUI.transform;
		detailParent = new GameObject("Detail");					// デテール
		detailParent.transform.parent = GUI.transform;
		btnParent = new GameObject("Btn");							// ボタン
		btnParent.transform.parent = GUI.transform;
		parentScrollBGTab = new GameObject("parentScrollBGTab");	// テンプレートスクロールバー背景
		parentScrollBGTab.transform.parent = GUI.transform;
		parentScrollBGDetail = new GameObject("parentScrollBGDetail");	// スクロールバー背景
		parentScrollBGDetail.transform.parent = GUI.transform;
		parentScrollBGBtn = new GameObject("parentScrollBGBtn");		// スクロールバー背景
		parentScrollBGBtn.transform.parent = GUI.transform;
		// Both detail parents are destroyed and recreated under detailParent by setDetail. The
		// instances made here only exist until the first setDetail.
		parentDetailTop = new GameObject("parentDetailBG");	// スクロールバー背景
		parentDetailTop.transform.parent = GUI.transform;
		parentDetailBG = new GameObject("parentDetailBG");	// スクロールバー背景
		parentDetailBG.transform.parent = GUI.transform;
		listNumberParent = new GameObject("Number");				// 数字親
		listNumberParent.transform.parent = btnParent.transform;
		
		detailImgParent = new GameObject("detailImg");				// 画像表示親
		detailImgParent.transform.parent = GUI.transform;
		
		// Default filters are the user's own sex, mapped from SexEnum to AvatarSexEnum, and the
		// Special category. setGachaFilter applies the same default when no gacha is selected.
		AvatarSexEnum appSexType = AvatarSexEnum.Woman;
		if (appUserData.m_user.sex == SexEnum.Man) {
			appSexType = AvatarSexEnum.Man;
		}
		appGameData.setGachaSex(appSexType);
		appGameData.setGachaSpecial(GachaSpecialKind.Special);
		
		// Asks the tapjoy manager to prepare its offers before the tapjoy button can be shown.
		AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().initOffers();
		
		// Cleared as soon as the view has been built.
		initCreateFlag = false;
		
		// ファイルパス
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_gacha",						// 0
			"Image/null", 											// 1
			"Image/null", 											// 2
			"Image/null", 											// 3
			"Image/GUI/Parts/parts_020", 							// 4
			"Image/GUI/Parts/parts_021", 							// 5
			"Image/GUI/Button/button_096_0", 						// 6
			"Image/GUI/Button/button_096_1", 						// 7
			"Image/GUI/Button/button_168_0", 						// 8
			"Image/GUI/Button/button_168_1", 						// 9
			"Image/GUI/Tab/tab_070_0", 								// 10
			"Image/GUI/Tab/tab_070_1", 								// 11
			"Image/GUI/Button/button_131_0", 						// 12
			"Image/GUI/Button/button_131_1", 						// 13
			"Image/GUI/Item/scrollMark", 							// 14
			"Image/GUI/Button/button_169_0", 						// 15
			"Image/GUI/Button/button_169_1", 						// 16
			"Image/GUI/Button/btn_look_0", 							// 17
			"Image/GUI/Button/btn_look_1", 							// 18
			"Image/GUI/Button/button_187_0", 						// 19
			"Image/GUI/Button/button_187_1", 						// 20
			"Image/GUI/Button/button_189_0", 						// 21
			"Image/GUI/Button/button_189_1", 						// 22
			"Image/GUI/Tab/tab_069_0", 								// 23
			"Image/GUI/Tab/tab_069_1", 								// 24
			"Image/GUI/Parts/parts_141_0", 							// 25
			"Image/GUI/Parts/parts_141_1", 							// 26
			"Image/GUI/Parts/parts_141_2", 							// 27
			"Image/GUI/Button/button_131_2", 						// 28
			"Image/GUI/Tab/gacha_tab",		 						// 29
			"Image/GUI/Icon/icon_021", 								// 30
			"Image/GUI/Button/button_up_000_0", 					// 31
			"Image/GUI/Button/button_up_000_1", 					// 32
			"Image/GUI/Button/button_cmd_001_0", 					// 33
			"Image/GUI/Button/button_cmd_001_1", 					// 34
			"Image/GUI/Button/button_cmd_002_0", 					// 35
			"Image/GUI/Button/button_cmd_002_1", 					// 36
			"Image/GUI/Button/button_cmd_003_0", 					// 37
			"Image/GUI/Button/button_cmd_003_1", 					// 38
			"Image/GUI/Button/button_cmd_004_0", 					// 39
			"Image/GUI/Button/button_cmd_004_1", 					// 40
			"Image/GUI/Button/button_cmd_005_0", 					// 41
			"Image/GUI/Button/button_cmd_005_1", 					// 42
			"Image/GUI/Window/wnd_dia_001", 						// 43
			"Image/GUI/Button/btn_woman_1", 						// 44
			"Image/GUI/Button/btn_woman_0", 						// 45
			"Image/GUI/Button/btn_man_1", 							// 46
			"Image/GUI/Button/btn_man_0", 							// 47
			"Image/GUI/Button/btn_limited_time_1", 					// 48
			"Image/GUI/Button/btn_limited_time_0", 					// 49
			"Image/GUI/Button/btn_standard_1", 						// 50
			"Image/GUI/Button/btn_standard_0", 						// 51
			"Image/GUI/Button/btn_gacha_tab", 						// 52
			"Image/GUI/Button/btn_1gacha_m_0", 						// 53
			"Image/GUI/Button/btn_1gacha_m_1", 						// 54
			"Image/GUI/Button/btn_1gacha_0", 						// 55
			"Image/GUI/Button/btn_1gacha_1", 						// 56
			"Image/GUI/Button/btn_11gacha_m_0", 					// 57
			"Image/GUI/Button/btn_11gacha_m_1", 					// 58
			"Image/GUI/Button/btn_11gacha_0", 						// 59
			"Image/GUI/Button/btn_11gacha_1", 						// 60
			"Image/GUI/Button/btn_gacha_ticket_0", 					// 61
			"Image/GUI/Button/btn_gacha_ticket_1", 					// 62
			"Image/GUI/Parts/parts_bighit", 						// 63
			"Image/GUI/Parts/parts_ticket_frame", 					// 64
			"Image/GUI/Parts/parts_cloud_top", 						// 65
			"Image/GUI/Parts/parts_cloud_under", 					// 66
			"Image/GUI/Window/window_bighit", 						// 67
			"Image/GUI/Parts/parts_017", 							// 68
			"Image/GUI/Item/item_s", 								// 69
			"Image/black_alpha", 									// 70
			"Image/GUI/Parts/parts_gacha_frame", 					// 71
			"Image/GUI/Parts/parts_bighit_side", 					// 72
		};

		texBase = new Texture2D[textureImagePaths.Length]; 			// 読み込み
		for (int i = 0; i < textureImagePaths.Length; i++) {
			// Loads each path as a Texture2D in array order, so texBase[i] matches
			// textureImagePaths[i].
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		// The zero-sized texture is only a target. PackTextures resizes it to hold all inputs with
		// 1 pixel of padding, at most 4096 pixels per side, and returns one UV rect per input in
		// the same order. Unity scales the images down if they do not fit.
		texMain = new Texture2D(0, 0); 								// 一枚のメインテクスチャ
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// Drops the source references and forces a collection. After this texMain holds the only
		// copy of the pixels.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect(); 										// 更地化しようか
		
		// The new int[1] has a single element of 0, so this lookup returns the UV rect of the
		// window background image.
		rect = new Rect[1];
		imgIdx = new int[1];
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		// The background sits at z 10 and its z becomes the reference depth: most widgets are
		// placed at this z and then nudged forward by small negative offsets.
		background = GUI3DTextureBase.Instantiate (0, new Vector3(0.0f, 0.0f, 10.0f), rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// Layer 2 is Unity's built-in Ignore Raycast layer, so physics raycasts skip this object.
		background.layer = 2;	// Layer
		background.transform.parent = GUI.transform;				// ウィンドウの背景		
		
		// From here on widgets are created with the background renderer's shared material rather
		// than the one built above.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// An empty text with a null material. Its renderer's material is captured next and reused
		// for all later text.
		nullObj = GUI3DTextBase.Instantiate (0, string.Empty, initPosVec, TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, text3DDlg, null);
		nullObj.layer = 2;	// Layer
		nullObj.transform.parent = GUI.transform;					// ロード用
		
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		AppTextureData appTextureData = AppFunc.Instance().getTextureData();
		// Builds the tab viewport frame. setGUI3DPosition turns the screen point into a world
		// position, and the half-size Translate moves the frame's centre so that point becomes its
		// lower-left corner. The final +10 z pushes the frame behind the background's depth.
		CommonFunc.Instance().setOnePlanePopWindow(appTextureData.scrollPath["parts_060"], appTextureData.scrollTexture["parts_060"], scrollBGTabWidth, scrollBGTabHeight, 0, scrollBGsTab, parentScrollBGTab, appGameData.m_ScaleGUI, matScrollBGTab, FilterMode.Point, true, button3DDlg);
		parentScrollBGTab.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 0.2166f, background.transform.position.z));
		parentScrollBGTab.transform.Translate(scrollBGTabWidth / 2, scrollBGTabHeight / 2, 0);
		parentScrollBGTab.transform.Translate(0.0f, 0.0f, 10.0f);
		
		// The detail frame receives the detail drag handlers, so dragging over an empty part of
		// the pane still scrolls it.
		button3DDlg.onDown = OnDetailDown;
		button3DDlg.onDrag = OnDetailDrag;
		button3DDlg.onUp = OnDetailUp;
		CommonFunc.Instance().setOnePlanePopWindow(appTextureData.scrollPath["gacha_null"], appTextureData.scrollTexture["gacha_null"], scrollBGDetailWidth, scrollBGDetailHeight, 0, scrollBGsDetail, parentScrollBGDetail, appGameData.m_ScaleGUI, matScrollBGDetail, FilterMode.Point, true, button3DDlg);
		parentScrollBGDetail.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2417f, 0.2979f, background.transform.position.z));
		parentScrollBGDetail.transform.Translate(scrollBGDetailWidth / 2, scrollBGDetailHeight / 2, 0);
		parentScrollBGDetail.transform.Translate(0.0f, 0.0f, 10.0f);
		
		// The button-area frame is created with no handlers.
		button3DDlg.onDown = null;
		button3DDlg.onDrag = null;
		button3DDlg.onUp = null;
		CommonFunc.Instance().setOnePlanePopWindow(appTextureData.scrollPath["null"], appTextureData.scrollTexture["null"], scrollBGBtnWidth, scrollBGBtnHeight, 0, scrollBGsBtn, parentScrollBGBtn, appGameData.m_ScaleGUI, matScrollBGBtn, FilterMode.Point, true, button3DDlg);
		parentScrollBGBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2417f, 0.2979f, background.transform.position.z));
		// Unlike the other two frames, the y offset here is negative, so the screen point becomes
		// this frame's upper-left corner.
		parentScrollBGBtn.transform.Translate(scrollBGBtnWidth / 2, -scrollBGBtnHeight / 2, 0);

		
		// 下スクロール
		rect = new Rect[1];
		// Atlas index 3 becomes the right-side strip. Shifting it left by half its width makes the
		// given screen point its right edge.
		imgIdx = new int[]{3};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollBGBtn = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollBGBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.935f, 0.4734f, background.transform.position.z));
		tempF = -scrollBGBtn.transform.localScale.x / 2;
		scrollBGBtn.transform.Translate (tempF, 0.0f, 10.0f);
		scrollBGBtn.transform.parent = GUI.transform;

		
		rect = new Rect[1];
		imgIdx = new int[]{4};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollUpMarkTab = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollUpMarkTab.transform.position = new Vector3(parentScrollBGTab.transform.position.x, parentScrollBGTab.transform.position.y, background.transform.position.z);
		tempF = 0.0f;
		// Puts the mark's top edge on the viewport's top edge. With a viewport 416 high and a mark
		// 20 high, the offset is 208 − 10 = 198 above centre.
		tempF2 = scrollBGTabHeight * 0.5f - scrollUpMarkTab.transform.localScale.y / 2;
		scrollUpMarkTab.transform.Translate (tempF, tempF2, -0.0001f);
		scrollUpMarkTab.transform.parent = GUI.transform;
		scrollUpMarkTab.layer = 2;	// Layer
		// The marks stay hidden until setTab or a drag finds content beyond that edge.
		scrollUpMarkTab.SetActive(false);
		
		rect = new Rect[1];
		imgIdx = new int[]{5};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollDownMarkTab = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollDownMarkTab.transform.position = new Vector3(parentScrollBGTab.transform.position.x, parentScrollBGTab.transform.position.y, background.transform.position.z);
		tempF = 0.0f;
		// Mirror of the up mark: its bottom edge sits on the viewport's bottom edge.
		tempF2 = -scrollBGTabHeight * 0.5f + scrollDownMarkTab.transform.localScale.y / 2;
		scrollDownMarkTab.transform.Translate (tempF, tempF2, -0.0001f);
		scrollDownMarkTab.transform.parent = GUI.transform;
		scrollDownMarkTab.layer = 2;	// Layer
		scrollDownMarkTab.SetActive(false);
		
		rect = new Rect[1];
		imgIdx = new int[]{14};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollBarTab = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollBarTab.transform.position = new Vector3(parentScrollBGTab.transform.position.x, parentScrollBGTab.transform.position.y, background.transform.position.z);
		// The bar starts at the viewport's top-right corner. Its position is saved below, and
		// Update offsets its y from the saved value.
		scrollBarTab.transform.Translate (scrollBGTabWidth / 2, scrollBGTabHeight / 2, -0.0001f);
		tempF = 0.0f;
		tempF2 = 0.0f;
		scrollBarTab.transform.Translate (tempF, tempF2, 0.0f);
		scrollBarTab.transform.parent = GUI.transform;
		scrollBarTab.layer = 2;	// Layer
		scrollBarTab.SetActive(false);
		// Saved after positioning so that Update can recompute the bar from a fixed origin each
		// frame.
		scrollBarInitPosTab = scrollBarTab.transform.position;
		
		rect = new Rect[1];
		imgIdx = new int[]{4};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollUpMarkDetail = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollUpMarkDetail.transform.position = new Vector3(parentScrollBGDetail.transform.position.x, parentScrollBGDetail.transform.position.y, background.transform.position.z);
		tempF = 0.0f;
		// Same edge alignment as the tab marks, using the detail viewport height.
		tempF2 = scrollBGDetailHeight * 0.5f - scrollUpMarkDetail.transform.localScale.y / 2;
		scrollUpMarkDetail.transform.Translate (tempF, tempF2, -0.0001f);
		scrollUpMarkDetail.transform.parent = GUI.transform;
		scrollUpMarkDetail.layer = 2;	// Layer
		scrollUpMarkDetail.SetActive(false);
		
		rect = new Rect[1];
		imgIdx = new int[]{5};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollDownMarkDetail = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollDownMarkDetail.transform.position = new Vector3(parentScrollBGDetail.transform.position.x, parentScrollBGDetail.transform.position.y, background.transform.position.z);
		tempF = 0.0f;
		tempF2 = -scrollBGDetailHeight * 0.5f + scrollDownMarkDetail.transform.localScale.y / 2;
		scrollDownMarkDetail.transform.Translate (tempF, tempF2, -0.0001f);
		scrollDownMarkDetail.transform.parent = GUI.transform;
		scrollDownMarkDetail.layer = 2;	// Layer
		scrollDownMarkDetail.SetActive(false);
		
		rect = new Rect[1];
		imgIdx = new int[]{14};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollBarDetail = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollBarDetail.transform.position = new Vector3(parentScrollBGDetail.transform.position.x, parentScrollBGDetail.transform.position.y, background.transform.position.z);
		// The detail bar also starts at its viewport's top-right corner.
		scrollBarDetail.transform.Translate (scrollBGDetailWidth / 2, scrollBGDetailHeight / 2, -0.0001f);
		tempF = 0.0f;
		tempF2 = 0.0f;
		scrollBarDetail.transform.Translate (tempF, tempF2, 0.0f);
		scrollBarDetail.transform.parent = GUI.transform;
		scrollBarDetail.layer = 2;	// Layer
		scrollBarDetail.SetActive(false);
		scrollBarInitPosDetail = scrollBarDetail.transform.position;
		
		rect = new Rect[1];
		imgIdx = new int[]{4};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollUpMarkBtn = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollUpMarkBtn.transform.position = new Vector3(scrollBGBtn.transform.position.x, scrollBGBtn.transform.position.y, background.transform.position.z);
		tempF = 0.0f;
		// scrollBGBtn's localScale is used as its size, so these marks align to that strip's top
		// and bottom edges.
		tempF2 = scrollBGBtn.transform.localScale.y * 0.5f - scrollUpMarkBtn.transform.localScale.y / 2;
		scrollUpMarkBtn.transform.Translate (tempF, tempF2, -0.0001f);
		scrollUpMarkBtn.transform.parent = GUI.transform;
		scrollUpMarkBtn.layer = 2;	// Layer
		scrollUpMarkBtn.SetActive(false);
		
		rect = new Rect[1];
		imgIdx = new int[]{5};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollDownMarkBtn = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollDownMarkBtn.transform.position = new Vector3(scrollBGBtn.transform.position.x, scrollBGBtn.transform.position.y, background.transform.position.z);
		tempF = 0.0f;
		tempF2 = -scrollBGBtn.transform.localScale.y * 0.5f + scrollDownMarkBtn.transform.localScale.y / 2;
		scrollDownMarkBtn.transform.Translate (tempF, tempF2, -0.0001f);
		scrollDownMarkBtn.transform.parent = GUI.transform;
		scrollDownMarkBtn.layer = 2;	// Layer
		scrollDownMarkBtn.SetActive(false);
		
		// These press, release and exit handlers stay assigned for the back, shop and tapjoy
		// buttons below. Only onUpAsButton changes between them.
		button3DDlg.onDown = OnBtnDown;
		button3DDlg.onUp = OnBtnUp;
		button3DDlg.onExit = OnBtnExit;
		button3DDlg.onUpAsButton = OnFarm;

		// Two-frame buttons: index 6 is the normal image and index 7 the pressed one. OnBtnDown
		// switches to frame 1 and OnBtnUp or OnBtnExit back to frame 0.
		rect = new Rect[2];
		imgIdx = new int[]{6, 7};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		backBtn = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9322f, 0.9243f, background.transform.position.z));
		backBtn.transform.Translate(0.0f, 0.0f, -0.0001f);	// z軸
		backBtn.transform.parent = GUI.transform;
		
		// The gold shop button keeps the press feedback from above and only gets its own tap
		// handler.
		button3DDlg.onUpAsButton = OnGoldShop;
		rect = new Rect[2];
		imgIdx = new int[]{41, 42};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		goldBtn = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		goldBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.4245f, background.transform.position.z));
		goldBtn.transform.Translate(0.0f, 0.0f, -0.0001f);	// z軸
		goldBtn.transform.parent = GUI.transform;

		button3DDlg.onUpAsButton = OnChargeShop;
		rect = new Rect[2];
		imgIdx = new int[]{39, 40};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		chargeBtn = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		chargeBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.5531f, background.transform.position.z));
		chargeBtn.transform.Translate(0.0f, 0.0f, -0.0001f);	// z軸
		chargeBtn.transform.parent = GUI.transform;

		button3DDlg.onUpAsButton = OnNoChargeShop;
		rect = new Rect[2];
		imgIdx = new int[]{37, 38};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		noChargeBtn = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		noChargeBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.6765f, background.transform.position.z));
		noChargeBtn.transform.Translate(0.0f, 0.0f, -0.0001f);	// z軸
		noChargeBtn.transform.parent = GUI.transform;
			
		button3DDlg.onUpAsButton = OnTapjoy;
		rect = new Rect[2];
		imgIdx = new int[]{33, 34};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		tapjoyBtn = GUI3DTextureBase.Instantiate (0, new Vector3(0.0f, 0.0f, 0.0f), rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		tapjoyBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.8031f, background.transform.position.z));
		tapjoyBtn.transform.Translate(0.0f, 0.0f, -0.0001f);	// z軸
		tapjoyBtn.transform.parent = GUI.transform;
		// Starts hidden with its renderer off. setDetail re-activates it depending on
		// m_ad_version.
		tapjoyBtn.renderer.enabled = false;
		tapjoyBtn.SetActive(false);
		
		// ボタンエフェクト
		per = 1.05f;
		tapjoyBtnEffect = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		tapjoyBtnEffect.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/dia_chip_btn/assets/A_button_cmd_2_ssa");
		tapjoyBtnEffect.transform.localScale = new Vector3(tapjoyBtnEffect.transform.localScale.x * appGameData.m_ScaleGUI * per, tapjoyBtnEffect.transform.localScale.y * appGameData.m_ScaleGUI * per, tapjoyBtnEffect.transform.localScale.z);
		tapjoyBtnEffect.transform.position = tapjoyBtn.transform.position;
		tapjoyBtnEffect.transform.Translate(0.0f, 0.0f, -0.0001f);	// z軸
		tapjoyBtnEffect.layer = 2;	// Layer
		tapjoyBtnEffect.transform.parent = GUI.transform;
		tapjoyBtnEffect.SetActive(false);
		
		// Clears all handlers so the diamond frame and the enlarged image that follow do not
		// respond to touches.
		button3DDlg.onDown = null;
		button3DDlg.onUp = null;
		button3DDlg.onExit = null;
		button3DDlg.onUpAsButton = null;
		rect = new Rect[1];
		imgIdx = new int[]{43};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		goldChipBG = GUI3DTextureBase.Instantiate (0, new Vector3(0.0f, 0.0f, 0.0f), rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		goldChipBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.2734f, background.transform.position.z));
		goldChipBG.transform.Translate(0.0f, 0.0f, -0.0001f);	// z軸
		goldChipBG.transform.parent = GUI.transform;
		
		// Font size 58 with a right anchor. Half the frame width minus 5 % of it puts the text's
		// right end just inside the frame: a 200-wide frame gives 100 − 10 = 90.
		tempI = 58;
		tempStr = string.Empty;
		goldChipText = GUI3DTextBase.Instantiate (0, tempStr, initPosVec, TextAnchor.MiddleRight, TextAlignment.Right, tempI, Color.black, text3DDlg, baseTextMaterial);
		goldChipText.transform.position = goldChipBG.transform.position;
		tempF = goldChipBG.transform.localScale.x / 2 - (goldChipBG.transform.localScale.x * 0.05f);		// 横
		goldChipText.transform.Translate(tempF, 0, -0.0001f);	// z軸
		goldChipText.layer = 2;	// Layer
		goldChipText.transform.parent = GUI.transform;
		
		rect = new Rect[1];
		imgIdx = new int[]{69};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		detailImg = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		detailImg.transform.position = background.transform.position;
		detailImg.transform.Translate(0.0f, 0.0f, -0.001f);	// z軸
		// The enlarged item image is placed at the background's centre, slightly in front, and at
		// 2.5 times its atlas size.
		detailImg.transform.localScale = new Vector3(detailImg.transform.localScale.x * 2.5f, detailImg.transform.localScale.y * 2.5f, detailImg.transform.localScale.z);
		detailImg.layer = 2;	// Layer
		detailImg.transform.parent = detailImgParent.transform;
		
		button3DDlg.onUpAsButton = OnDetailImageTap;
		rect = new Rect[1];
		imgIdx = new int[]{70};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		detailTouchObj = GUI3DTextureBase.Instantiate (0, initPosVec, rect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		detailTouchObj.transform.position = detailImg.transform.position;
		// The touch plane covers 105 % of the screen and sits just behind detailImg, so a tap
		// anywhere on the overlay reaches OnDetailImageTap.
		detailTouchObj.transform.localScale = new Vector3(appGameData.m_screenRect.width * 1.05f, appGameData.m_screenRect.height * 1.05f, 0.0f);
		detailTouchObj.transform.Translate(0.0f, 0.0f, 0.0001f);	// z軸
		detailTouchObj.transform.parent = detailImgParent.transform;
		
		button3DDlg.onUpAsButton = null;
		
		// The overlay starts hidden and is shown only by OnDetailImage.
		detailImgParent.SetActive(false);
	}
	
	// タブ初期選択
	public void setSelectTab ()
	{
		// Rebuilds the sex and category filter buttons. It releases the old ones, runs
		// setGachaFilter in init mode to settle the selection, then creates two buttons per row.
		impactTab = 0.0f;
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().parenrCancelArray(listSex);
		CommonFunc.Instance().parenrCancelArray(listSpecial);
		
		// Must run before the buttons are created, because tabSelectCreate reads m_gachaSex and
		// m_gachaSpecial to decide which button looks selected.
		setGachaFilter(true);
		
		// The arguments are slot, id (the enum value), the first of two atlas indices, and the row
		// (0 for sex, 1 for category). The sex row gets id 2 then id 1; the category row gets id 1
		// then id 0.
		tabSelectCreate(0, 2, 44, 0);
		tabSelectCreate(1, 1, 46, 0);
		tabSelectCreate(0, 1, 48, 1);
		tabSelectCreate(1, 0, 50, 1);
		
		// Releases assets no longer referenced after the old filter buttons are removed.
		Resources.UnloadUnusedAssets();
		
		// ローディング
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// ガチャ表示リスト
	private void setGachaFilter (bool initFlag = false, bool selectFlag = false)
	{
		// Chooses the sex and category filters and fills gachaViewList. In init mode the currently
		// selected gacha keeps its own sex and category. Otherwise the selection is ignored, and
		// when selectFlag is false the filters reset to the defaults.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		gachaViewList.Clear();
		
		GachaInfo nowStateGacha = getGachaInfo(appGameData.m_gachaKind);
		// getGachaInfo(-1) returns the placeholder with id -1 unless a gacha actually has id -1,
		// so outside init mode the current selection is discarded.
		if (!initFlag) {
			nowStateGacha = getGachaInfo(-1);
		}

		if (nowStateGacha.id != -1) {
			appGameData.setGachaSex(nowStateGacha.sex);
			appGameData.setGachaSpecial(nowStateGacha.special);
		} else if (!selectFlag) {
			AvatarSexEnum appSexType = AvatarSexEnum.Woman;
			if (appUserData.m_user.sex == SexEnum.Man) {
				appSexType = AvatarSexEnum.Man;
			}
		
			appGameData.setGachaSex(appSexType);
			appGameData.setGachaSpecial(GachaSpecialKind.Special);
		}
		
		// setGachaViewList clears the list before filling it, so after this loop it holds each
		// matching gacha once.
		if (gachaInfoList.Count > 0) {
			for (int i = 0; i < gachaInfoList.Count; i++) {
				setGachaViewList();
			}

			// When nothing is selected, the first visible gacha becomes the selection. If no gacha
			// matches the filters, the first gacha overall is selected and its sex and category
			// are adopted, so the view list is never empty while gachaInfoList has entries.
			if (nowStateGacha.id == -1) {
				if (gachaViewList.Count > 0) {
					appGameData.setGachaKind(gachaViewList[0].id);
				} else {
					appGameData.setGachaKind(gachaInfoList[0].id);
					appGameData.setGachaSex(gachaInfoList[0].sex);
					appGameData.setGachaSpecial(gachaInfoList[0].special);
					setGachaViewList();
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds gachaViewList from gachaInfoList, keeping only entries whose sex and special both
	/// equal the current AppGameData filters, in list order. An empty gachaInfoList gives an empty
	/// view.
	/// </summary>
	private void setGachaViewList ()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		gachaViewList.Clear();
		
		for (int i = 0; i < gachaInfoList.Count; i++) {
			GachaInfo gachaTmp = gachaInfoList[i];
			// 性別違い
			if (gachaTmp.sex != appGameData.m_gachaSex) {
				continue;
			}
			
			// 表示の条件
			if (gachaTmp.special != appGameData.m_gachaSpecial) {
				continue;
			}

			
			gachaViewList.Add(gachaTmp);
		}
	}
	
	// タブ初期選択生成
	// kind... 0 : sex 1 : special
	public void tabSelectCreate (int idx, int id, int imgIdx, int kind)
	{
		// Creates one filter button in slot idx of row kind, sized to half the tab column and
		// placed just outside the viewport. kind 0 puts it above the viewport and wires it to
		// OnSelectSex; any other kind puts it below and wires it to OnSelectSpecial.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
		button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		float tempF, tempF2;
		Vector3 initPosVec = new Vector3(0.0f, 0.0f, 0.0f);
		Rect[] rect;
		int[] imgIdxs;
		GameObject tabSelectBtnTmp;
		float scaleX;
		Vector3 tempVec;
		
		tempVec = new Vector3();
		
		if (kind == 0) {
			button3DDlg.onUpAsButton = OnSelectSex;
		} else {
			button3DDlg.onUpAsButton = OnSelectSpecial;
		}
		
		rect = new Rect[2];
		// Both images of the pair are taken from the atlas: frame 0 for the selected look, frame 1
		// for the unselected one.
		imgIdxs = new int[]{imgIdx, imgIdx+1};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdxs);
		// The button's id is the enum value passed in, and the select handlers compare it with the
		// current filter.
		tabSelectBtnTmp = GUI3DTextureBase.Instantiate (id, initPosVec, rect, textureImagePaths[imgIdxs[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		tabSelectBtnTmp.transform.position = new Vector3(parentScrollBGTab.transform.position.x, parentScrollBGTab.transform.position.y, background.transform.position.z);
		// A uniform scale that makes the button exactly half the column wide while keeping its
		// aspect ratio. With a 233.2 column and a 150-wide image, scaleX is 0.777 and the result
		// is 116.6 wide.
		scaleX = scrollBGTabWidth / 2 / tabSelectBtnTmp.transform.localScale.x;
		tempVec = tabSelectBtnTmp.transform.localScale;
		tabSelectBtnTmp.transform.localScale = new Vector3(tempVec.x * scaleX, tempVec.y * scaleX, tempVec.z);
		if (kind == 0) {
			// 第一
			tempF = -scrollBGTabWidth / 2 + tabSelectBtnTmp.transform.localScale.x / 2;
			tempF2 = scrollBGTabHeight / 2 + tabSelectBtnTmp.transform.localScale.y / 2;
			tabSelectBtnTmp.transform.Translate (tempF, tempF2, -0.0001f);
			
			// Each slot moves right by one button width, so slots 0 and 1 together fill the
			// column.
			tempF = tabSelectBtnTmp.transform.localScale.x * idx;
			tempF2 = 0;
			tabSelectBtnTmp.transform.Translate (tempF, tempF2, 0);
			
			tabSelectBtnTmp.transform.parent = GUI.transform;
			
			// The button matching the current sex shows frame 0 and the other shows frame 1.
			if (appGameData.m_gachaSex == (AvatarSexEnum)id) {
				tabSelectBtnTmp.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			} else {
				tabSelectBtnTmp.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
			
			listSex.Add(tabSelectBtnTmp);
		} else {
			// 第二
			tempF = -scrollBGTabWidth / 2 + tabSelectBtnTmp.transform.localScale.x / 2;
			// The category row sits just under the viewport: its top edge is on the viewport's
			// bottom edge.
			tempF2 = -scrollBGTabHeight / 2 - tabSelectBtnTmp.transform.localScale.y / 2;
			tabSelectBtnTmp.transform.Translate (tempF, tempF2, -0.0001f);
			
			tempF = tabSelectBtnTmp.transform.localScale.x * idx;
			tempF2 = 0;
			tabSelectBtnTmp.transform.Translate (tempF, tempF2, 0);
			
			tabSelectBtnTmp.transform.parent = GUI.transform;
			
			// Same selection look as the sex row, compared against m_gachaSpecial.
			if ((int)appGameData.m_gachaSpecial == id) {
				tabSelectBtnTmp.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			} else {
				tabSelectBtnTmp.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
			
			listSpecial.Add(tabSelectBtnTmp);
		}	
	}
	
	// タブ表示作成
	public void setTab ()
	{
		// Rebuilds the tab list from gachaViewList. It resets tabParent, creates three stacked
		// objects per gacha, computes the viewport limits and the end-of-scroll offset, sets the
		// marks and bar, then calls setMove to bring the selected tab to the top.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> text3DDlg;
		text3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		string tempStr = string.Empty;
		int idx = 0;
		
		impactTab = 0.0f;
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().parenrCancelArray(listTabOn);
		CommonFunc.Instance().parenrCancelArray(listTabOff);
		CommonFunc.Instance().parenrCancelArray(listTabSelect);
		
		// Returns the list to its unscrolled origin, so tabCreate's positions assume no scroll
		// offset.
		tabParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		tabParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		// 初回ガチャ生成
		for (int i = 0; i < gachaViewList.Count; i++) {
			GachaInfo gachaTmp = gachaViewList[i];
			// Every tab uses atlas index 52 as its placeholder image; the real tab art comes from
			// setDlGachaTabTexture inside tabCreate.
			tabCreate(i,  idx, 52, gachaTmp.id);
			idx++;
		}
		
		// Viewport edges in world y. All drag and inertia clamps compare against these two values.
		dragLmtTopTab = parentScrollBGTab.transform.position.y + scrollBGTabHeight / 2;
		dragLmtBottomTab = parentScrollBGTab.transform.position.y - scrollBGTabHeight / 2;
		
		scrollBtmTransTab = 0.0f;
		if (listTabOn.Count > 0) {
			// Total tab height minus viewport height. Six 80-high tabs in a 400-high viewport give
			// 80; four tabs give −80, which is clamped to 0.
			scrollBtmTransTab = (listTabOn[0].transform.localScale.y * listTabOn.Count) - scrollBGTabHeight;
			if (scrollBtmTransTab < 0.0f) {
				scrollBtmTransTab = 0.0f;
			}
		}
		
		scrollUpMarkTab.SetActive(false);
		if (listTabOn.Count > 0) {
			// The down mark shows only when the last tab's bottom, raised by 30 % of a tab height,
			// is still below the viewport bottom. A list that just barely overflows shows no mark.
			if (dragLmtBottomTab <= listTabOn[listTabOn.Count - 1].transform.position.y - listTabOn[listTabOn.Count - 1].transform.localScale.y / 2 + listTabOn[listTabOn.Count - 1].transform.localScale.y * 0.3f) {
				scrollDownMarkTab.SetActive(false);
			} else {
				scrollBarTab.SetActive(true);	
				scrollDownMarkTab.SetActive(true);
			}
		} else {
			scrollDownMarkTab.SetActive(false);
		}
		
		// The bar is shown only when the last tab's bottom edge lies below the viewport bottom,
		// which decides its final visibility.
		scrollBarTab.SetActive(false);
		if (listTabOn.Count > 0) {
			if (dragLmtBottomTab > listTabOn[listTabOn.Count - 1].transform.position.y - listTabOn[listTabOn.Count - 1].transform.localScale.y / 2) {
				scrollBarTab.SetActive(true);	
			}
		}
		
		// Must come after scrollBtmTransTab and the drag limits are set, since setMove clamps with
		// them.
		setMove();
		
		Resources.UnloadUnusedAssets();
		
		// ローディング
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// タブ生成
	public void tabCreate (int id, int idx, int imgIdx, int gachaId)
	{
		// Creates one gacha's tab in three layers at the same spot: an On and an Off copy, which
		// get variants 0 and 1 from setDlGachaTabTexture, and a hidden select overlay. All three
		// carry gachaId as their id and share the tab drag and tap handlers.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
		button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		float tempF, tempF2;
		Vector3 initPosVec = new Vector3(0.0f, 0.0f, 0.0f);
		Rect[] rect;
		int[] imgIdxs;
		GameObject tabTmp;
		float scaleX;
		Vector3 tempVec;
		
		tempVec = new Vector3();
		
		button3DDlg.onDown = OnTabDown;
		button3DDlg.onDrag = OnTabDrag;
		button3DDlg.onUp = OnTabUp;
		button3DDlg.onUpAsButton = OnTabTap;
		
		// ContentsON
		rect = new Rect[1];
		imgIdxs = new int[]{imgIdx};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdxs);
		tabTmp = GUI3DTextureBase.Instantiate (gachaId, initPosVec, rect, textureImagePaths[imgIdxs[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		tabTmp.transform.position = parentScrollBGTab.transform.position;
		// Scales the tab to exactly the column width, keeping its aspect ratio.
		scaleX = scrollBGTabWidth / tabTmp.transform.localScale.x;
		tempVec = tabTmp.transform.localScale;
		tabTmp.transform.localScale = new Vector3(tempVec.x * scaleX, tempVec.y * scaleX, tempVec.z);
		
		// With the tab as wide as the column, tempF is 0. tempF2 puts the tab's top edge on the
		// viewport's top edge.
		tempF = scrollBGTabWidth / 2 - tabTmp.transform.localScale.x / 2;
		tempF2 = scrollBGTabHeight / 2 - tabTmp.transform.localScale.y / 2;
		tabTmp.transform.Translate(tempF, tempF2, -0.0001f);
		
		tempF = 0;
		// Stacks tabs downward by whole tab heights: with 80-high tabs, idx 2 lands 160 below the
		// first.
		tempF2 = -tabTmp.transform.localScale.y * idx;
		tabTmp.transform.Translate(tempF, tempF2, -0.0001f);
		
		tabTmp.transform.parent = tabParent.transform;
		
		// Only the selected gacha's On copy renders. The Off copy below gets the opposite setting,
		// so exactly one of the pair is visible.
		if (appGameData.m_gachaKind == gachaId) {
			tabTmp.renderer.enabled = true;
		} else {
			tabTmp.renderer.enabled = false;
		}
		tabTmp.GetComponent<GUI3DTextureBase>().setDlGachaTabTexture(gachaId, 0);
		listTabOn.Add(tabTmp);
		
		// ContentsOFF
		tabTmp = GUI3DTextureBase.Instantiate (gachaId, initPosVec, rect, textureImagePaths[imgIdxs[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// The Off copy takes the On copy's final position and scale rather than repeating the
		// layout math.
		tabTmp.transform.position = listTabOn[listTabOn.Count - 1].transform.position;
		tabTmp.transform.localScale = listTabOn[listTabOn.Count - 1].transform.localScale;
		tabTmp.transform.parent = tabParent.transform;
		if (appGameData.m_gachaKind == gachaId) {
			tabTmp.renderer.enabled = false;
		} else {
			tabTmp.renderer.enabled = true;
		}
		tabTmp.GetComponent<GUI3DTextureBase>().setDlGachaTabTexture(gachaId, 1);
		listTabOff.Add(tabTmp);
		
		
		// Select
		rect = new Rect[1];
		imgIdxs = new int[]{29};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdxs);
		tabTmp = GUI3DTextureBase.Instantiate (gachaId, initPosVec, rect, textureImagePaths[imgIdxs[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		tabTmp.transform.position = listTabOn[listTabOn.Count - 1].transform.position;
		tabTmp.transform.localScale = listTabOn[listTabOn.Count - 1].transform.localScale;
		// The select overlay sits slightly in front of the pair.
		tabTmp.transform.Translate(0.0f, 0.0f, -0.0001f);
		tabTmp.transform.parent = tabParent.transform;
		tabTmp.layer = 2;	// Layer
		tabTmp.renderer.enabled = false;
		listTabSelect.Add(tabTmp);
	}
	
	// tab移動
	public void setMove ()
	{
		// Scrolls tabParent so the selected tab comes to the top, reusing the drag clamp with a
		// synthetic delta. If the selected id is not found, index 0 is used.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		int selectNum = 0;
		for (int i = 0; i < listTabOn.Count; i++) {
			if (appGameData.m_gachaKind == listTabOn[i].GetComponent<GUI3DTextureBase>().id) {
				selectNum = i;
				break;
			}
		}
		
		pastYTab = 0;
		nowYTab = 0;
		if (listTabOn.Count > 0) {
			// Synthetic delta: the distance from the first tab to the selected one. With 80-high
			// tabs and the selected tab at index 3, nowYTab is 240, so the list is asked to move
			// up 240.
			nowYTab = listTabOn[0].transform.position.y - listTabOn[selectNum].transform.position.y;
		}
		
		float scrollTopTmp;
		if (listTabOn.Count > 0) {
			scrollTopTmp = listTabOn[0].transform.position.y + listTabOn[0].transform.localScale.y / 2;
		} else {
			scrollTopTmp = dragLmtTopTab;
		}
		
		float scrollBtmTmp;
		if (listTabOn.Count > 0) {
			scrollBtmTmp =  listTabOn[listTabOn.Count - 1].transform.position.y - listTabOn[listTabOn.Count - 1].transform.localScale.y / 2;
		} else {
			scrollBtmTmp = dragLmtBottomTab;
		}
		
		// 範囲内かどうか
		if (dragLmtTopTab > scrollTopTmp + (nowYTab - pastYTab) || dragLmtBottomTab < (scrollBtmTmp + (nowYTab - pastYTab))) {
			if (dragLmtTopTab > scrollTopTmp + (nowYTab - pastYTab)) {
				moveYTab = 0;
			} else {
				moveYTab = scrollBtmTransTab;
			}
		} else {
			moveYTab = tabParent.transform.localPosition.y + (nowYTab - pastYTab);
			// A free move counts as a drag here, just as in OnTabDrag.
			isDragedTab = true;
		}

		
		tabParent.transform.localPosition = new Vector3 (tabParent.transform.localPosition.x, moveYTab, tabParent.transform.localPosition.z);
		
		if (listTabOn.Count > 0) {
			// The mark checks use edges pulled 30 % of a tab height inward, so a barely hidden tab
			// does not light up a mark.
			scrollTopTmp = listTabOn[0].transform.position.y + listTabOn[0].transform.localScale.y / 2 - (listTabOn[0].transform.localScale.y * 0.3f);
		} else {
			scrollTopTmp = dragLmtTopTab;
		}
		
		if (listTabOn.Count > 0) {
			scrollBtmTmp =  listTabOn[listTabOn.Count - 1].transform.position.y - listTabOn[listTabOn.Count - 1].transform.localScale.y / 2 + (listTabOn[listTabOn.Count - 1].transform.localScale.y * 0.3f);
		} else {
			scrollBtmTmp = dragLmtBottomTab;
		}
		if (listTabOn.Count > 0) {
			if (dragLmtTopTab < scrollTopTmp || dragLmtBottomTab > scrollBtmTmp) {
				if (dragLmtTopTab > scrollTopTmp + (nowYTab - pastYTab)) {
					scrollUpMarkTab.SetActive(false);
				} else {
					scrollUpMarkTab.SetActive(true);
				}
				
				if (dragLmtBottomTab <= scrollBtmTmp + (nowYTab - pastYTab)) {
					scrollDownMarkTab.SetActive(false);
				} else {
					scrollDownMarkTab.SetActive(true);	
				}
			}
		}
	}
	
	// 詳細表示作成
	public void setDetail ()
	{
		// Rebuilds the detail pane for the selected gacha. It releases the previous widgets and
		// recreates the banner and background frames. If any gacha is visible it adds the
		// prize-list button, the price box, the ticket count and the win-history column, then
		// resets the detail scroll limits, marks and bar.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		AppTextureData appTextureData = AppFunc.Instance().getTextureData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> text3DDlg;
		text3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
		button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPosVec = new Vector3(0.0f, 0.0f, 0.0f);
		string tempStr;
		float tempF, tempF2;
		int tempI = 0;
		
		Rect[] rectTmp;
		int[] idxTmp;
		GameObject goTmp;
		int num = 0;
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		// Each single detail widget from the previous build is released here. On the first call
		// these fields are still null.
		CommonFunc.Instance().parentCancelAndDelete(gachaName);
		CommonFunc.Instance().parentCancelAndDelete(gachaDttm);
		CommonFunc.Instance().parentCancelAndDelete(gachaExplain);
		CommonFunc.Instance().parentCancelAndDelete(gachaLoop);
		CommonFunc.Instance().parentCancelAndDelete(gachaPrizeBtn);
		CommonFunc.Instance().parentCancelAndDelete(gachaBigHitArrow);
		CommonFunc.Instance().parentCancelAndDelete(gachaTicketBG);
		CommonFunc.Instance().parentCancelAndDelete(gachaTicketNum);
		CommonFunc.Instance().parentCancelAndDelete(gachaLogTop);
		CommonFunc.Instance().parentCancelAndDelete(gachaLogBottom);
		CommonFunc.Instance().parentCancelAndDelete(gachaNumBG);
		CommonFunc.Instance().parentCancelAndDelete(gachaNumText);
		CommonFunc.Instance().parenrCancelArray(listLogBG);
		CommonFunc.Instance().parenrCancelArray(listFaceBG);
		CommonFunc.Instance().parenrCancelArray(listFace);
		CommonFunc.Instance().parenrCancelArray(listImg);
		CommonFunc.Instance().parenrCancelArray(listLogBtn);
		CommonFunc.Instance().parenrCancelArray(listLogName);
		CommonFunc.Instance().parenrCancelArray(listLogDttm);
		CommonFunc.Instance().parenrCancelArray(listSideLeft);
		CommonFunc.Instance().parenrCancelArray(listSideRight);
		
		// Returns the pane to its unscrolled origin before new widgets are positioned relative to
		// it.
		detailParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		detailParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				
		// Unity's Destroy takes effect at the end of the frame. The new parent is a separate
		// object, so the two do not clash.
		Destroy(parentDetailTop);
		parentDetailTop = new GameObject("parentDetailTop");	// スクロールバー背景
		parentDetailTop.transform.parent = detailParent.transform;
		
		Destroy(parentDetailBG);
		parentDetailBG = new GameObject("parentDetailBG");	// スクロールバー背景
		parentDetailBG.transform.parent = detailParent.transform;
		
		// New widgets start just in front of the detail viewport frame.
		initPosVec = new Vector3(0.0f, 0.0f, parentScrollBGDetail.transform.position.z - 0.0001f);
		
		// May be the placeholder with id -1 if the selection is not in gachaInfoList. Its fields
		// are read only inside the gachaViewList check below.
		GachaInfo gachaInfoTmp = getGachaInfo(appGameData.m_gachaKind);
		
		// Refreshes the diamond count each time the detail pane is rebuilt.
		goldChipText.GetComponent<GUI3DTextBase>().ChangeText(appUserData.m_user.goldChip.ToString() + "個");
		
		// tapjoyの表示ボタン
		tapjoyBtn.SetActive(false);
		tapjoyBtnEffect.SetActive(false);
		// The tapjoy button and its effect are shown for every m_ad_version value other than "7".
		if (!appGameData.m_ad_version.Equals("7")) {
			tapjoyBtn.SetActive(true);	
			tapjoyBtnEffect.SetActive(true);	
		}
		
		// 固定部上背景
		CommonFunc.Instance().setOnePlanePopWindow(appTextureData.scrollPath["gacha_null"], appTextureData.scrollTexture["gacha_null"], DetailTopWidth, DetailTopHeight, 0, DetailTops, parentDetailTop, appGameData.m_ScaleGUI, matDetailTop, FilterMode.Point, false, button3DDlg);
		parentDetailTop.transform.position = parentScrollBGDetail.transform.position;
		parentDetailTop.transform.Translate(-scrollBGDetailWidth / 2, (scrollBGDetailHeight / 2), 0.0f);
		parentDetailTop.transform.Translate(DetailTopWidth / 2, -(DetailTopHeight / 2), -0.0001f);
		parentDetailTop.transform.parent = detailParent.transform;

		// 背景
		CommonFunc.Instance().setOnePlanePopWindow(appTextureData.scrollPath["parts_bighit_pink"], appTextureData.scrollTexture["parts_bighit_pink"], DetailBGWidth, DetailBGHeight, 0, DetailBGs, parentDetailBG, appGameData.m_ScaleGUI, matDetailBG, FilterMode.Point, false, button3DDlg);
		parentDetailBG.transform.position = parentScrollBGDetail.transform.position;
		parentDetailBG.transform.Translate(-scrollBGDetailWidth / 2, (scrollBGDetailHeight / 2), 0.0f);
		parentDetailBG.transform.Translate(DetailBGWidth / 2, -(DetailBGHeight / 2), -0.00005f);
		parentDetailBG.transform.parent = detailParent.transform;
		
		// ギャチャ
		if (gachaViewList.Count > 0) {
			// Loads the selected gacha's banner into the first plane of the top frame.
			DetailTops[0].GetComponent<GUI3DTextureBase>().setDlGachaDetailTopTexture(gachaInfoTmp.id);
			button3DDlg.onDown = OnDetailDown;
			button3DDlg.onDrag = OnDetailDrag;
			button3DDlg.onUp = OnDetailUp;
			button3DDlg.onUpAsButton = OnDetailPrizeTap;
			
			rectTmp = new Rect[2];
			idxTmp = new int[]{17, 18};
			rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
			// The prize-list button is placed with its bottom-left corner at the banner's
			// bottom-left corner. It also scrolls the pane when dragged.
			gachaPrizeBtn = GUI3DTextureBase.Instantiate (0, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			gachaPrizeBtn.transform.position = parentDetailTop.transform.position;
			gachaPrizeBtn.transform.Translate(-DetailTopWidth / 2, -(DetailTopHeight / 2), 0.0f);
			tempF = gachaPrizeBtn.transform.localScale.x / 2;
			tempF2 = gachaPrizeBtn.transform.localScale.y / 2;
			gachaPrizeBtn.transform.Translate(tempF, tempF2, -0.0001f);
			gachaPrizeBtn.transform.parent = detailParent.transform;
			
			button3DDlg.onDown = null;
			button3DDlg.onDrag = null;
			button3DDlg.onUp = null;
			button3DDlg.onUpAsButton = null;
			
			// ボタン
			if (gachaInfoTmp.type == 0) {			// 通常ガチャ
				if (gachaInfoTmp.productList.Count > 0) {
					rectTmp = new Rect[1];
					idxTmp = new int[]{71};
					rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
					gachaNumBG = GUI3DTextureBase.Instantiate (0, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);					
					// Scales the price box to 43 % of the banner width. A 569-wide banner gives a
					// box about 244.7 wide.
					tempF = (DetailTopWidth * 0.43f) / gachaNumBG.transform.localScale.x;
					gachaNumBG.transform.localScale = new Vector3(gachaNumBG.transform.localScale.x * tempF, gachaNumBG.transform.localScale.y * tempF, gachaNumBG.transform.localScale.z);
					gachaNumBG.transform.position = parentDetailTop.transform.position;
					// Puts the box's bottom-right corner on the banner's bottom-right corner.
					gachaNumBG.transform.Translate(DetailTopWidth / 2, -(DetailTopHeight / 2), 0.0f);
					tempF = -gachaNumBG.transform.localScale.x / 2;
					tempF2 = gachaNumBG.transform.localScale.y / 2;
					gachaNumBG.transform.Translate(tempF, tempF2, -0.0001f);
					gachaNumBG.transform.parent = detailParent.transform;
					tempStr = string.Empty;
					// Builds up to two lines, each "name + price + currency", where paymentType 0
					// appends マリー and anything else ダイヤ. A product named "1回" at price 300 with
					// paymentType 1 gives "1回300ダイヤ". A third product is not shown.
					if (gachaInfoTmp.productList.Count >= 1) {
						tempStr = gachaInfoTmp.productList[0].name + gachaInfoTmp.productList[0].price;
						if(gachaInfoTmp.productList[0].paymentType == 0) {
							tempStr += "マリー";
						} else {
							tempStr += "ダイヤ";
						}
						if (gachaInfoTmp.productList.Count >= 2) {
							tempStr += "\n";
							tempStr += gachaInfoTmp.productList[1].name + gachaInfoTmp.productList[1].price;
							if(gachaInfoTmp.productList[1].paymentType == 0) {
								tempStr += "マリー";
							} else {
								tempStr += "ダイヤ";
							}
						}
					}
					tempI = 46;
					gachaNumText = GUI3DTextBase.Instantiate (0, tempStr, initPosVec, TextAnchor.MiddleLeft, TextAlignment.Left, tempI, Color.black, text3DDlg, baseTextMaterial);

					gachaNumText.transform.position = gachaNumBG.transform.position;
					// The text starts at the box's left edge plus 5 % of its width and is centred
					// vertically.
					gachaNumText.transform.Translate(-gachaNumBG.transform.localScale.x / 2, -gachaNumBG.transform.localScale.y / 2, 0.0f);					
					tempF = gachaNumBG.transform.localScale.x * 0.05f;
					tempF2 = gachaNumBG.transform.localScale.y * 0.5f;
					gachaNumText.transform.Translate(tempF, tempF2, -0.0001f);
					gachaNumText.layer = 2;	// Layer
					gachaNumText.transform.parent = detailParent.transform;	
				}
			} else if (gachaInfoTmp.type == 1) {			// ステップアップガチャ
				rectTmp = new Rect[1];
				idxTmp = new int[]{71};
				rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
				gachaNumBG = GUI3DTextureBase.Instantiate (0, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);					
				tempF = (DetailTopWidth * 0.43f) / gachaNumBG.transform.localScale.x;
				gachaNumBG.transform.localScale = new Vector3(gachaNumBG.transform.localScale.x * tempF, gachaNumBG.transform.localScale.y * tempF, gachaNumBG.transform.localScale.z);
				gachaNumBG.transform.position = parentDetailTop.transform.position;
				gachaNumBG.transform.Translate(DetailTopWidth / 2, -(DetailTopHeight / 2), 0.0f);
				tempF = -gachaNumBG.transform.localScale.x / 2;
				tempF2 = gachaNumBG.transform.localScale.y / 2;
				gachaNumBG.transform.Translate(tempF, tempF2, -0.0001f);
				gachaNumBG.transform.parent = detailParent.transform;
				tempStr = string.Empty;
				// A step-up line is "name price currency". If the purchase limit is reached, the
				// whole line is replaced: loopLimitType 1 shows もうできません and 2 shows 今日はもうできません.
				// With loopLimitNum 3 and loopCnt 3, the line is replaced.
				tempStr += gachaInfoTmp.stepData.name + " ";
				tempStr += gachaInfoTmp.stepData.price;
				if(gachaInfoTmp.stepData.paymentType == 0) {
					tempStr += "マリー";
				} else {
					tempStr += "ダイヤ";
				}
				
				// 購入制限
				if (gachaInfoTmp.loopLimitType == 1) {
					if (gachaInfoTmp.loopLimitNum <= gachaInfoTmp.loopCnt) {
						tempStr = "もうできません";
					}
				} else if (gachaInfoTmp.loopLimitType == 2) {
					if (gachaInfoTmp.loopLimitNum <= gachaInfoTmp.loopCnt) {
						tempStr = "今日はもうできません";
					}
				}
				
				tempI = 46;
				gachaNumText = GUI3DTextBase.Instantiate (0, tempStr, initPosVec, TextAnchor.MiddleLeft, TextAlignment.Left, tempI, Color.black, text3DDlg, baseTextMaterial);
				
				gachaNumText.transform.position = gachaNumBG.transform.position;
				gachaNumText.transform.Translate(-gachaNumBG.transform.localScale.x / 2, -gachaNumBG.transform.localScale.y / 2, 0.0f);					
				tempF = gachaNumBG.transform.localScale.x * 0.05f;
				tempF2 = gachaNumBG.transform.localScale.y * 0.5f;
				gachaNumText.transform.Translate(tempF, tempF2, -0.0001f);
				gachaNumText.layer = 2;	// Layer
				gachaNumText.transform.parent = detailParent.transform;	
			}
			
			
			// ボタン
			if (gachaInfoTmp.type == 0 && gachaInfoTmp.ticketNum > 0) {
				rectTmp = new Rect[1];
				idxTmp = new int[]{64};
				rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
				gachaTicketBG = GUI3DTextureBase.Instantiate (0, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
				gachaTicketBG.transform.position = gachaPrizeBtn.transform.position;
				
				gachaTicketBG.transform.Translate(-gachaPrizeBtn.transform.localScale.x / 2, gachaPrizeBtn.transform.localScale.y / 2, 0.0f);
				tempF = gachaTicketBG.transform.localScale.x / 2;
				tempF2 = gachaTicketBG.transform.localScale.y / 2;
				gachaTicketBG.transform.Translate(tempF, tempF2, 0.0f);
				gachaTicketBG.transform.parent = detailParent.transform;	
				gachaTicketBG.layer = 2;	// Layer
				
				tempI = 50;
				tempStr = gachaInfoTmp.ticketNum.ToString();
				gachaTicketNum = GUI3DTextBase.Instantiate (0, tempStr, initPosVec, TextAnchor.MiddleCenter, TextAlignment.Center, tempI, Color.black, text3DDlg, baseTextMaterial);

				gachaTicketNum.transform.position = gachaTicketBG.transform.position;
				gachaTicketNum.transform.Translate(-gachaTicketBG.transform.localScale.x / 2, -gachaTicketBG.transform.localScale.y / 2, 0.0f);					
				// The count is centred at fixed fractions of the frame's width and height.
				tempF = gachaTicketBG.transform.localScale.x * 0.671f;
				tempF2 = gachaTicketBG.transform.localScale.y * 0.3921f;
				gachaTicketNum.transform.Translate(tempF, tempF2, -0.0001f);
				gachaTicketNum.layer = 2;	// Layer
				gachaTicketNum.transform.parent = detailParent.transform;	
			}
			
			
			// The arrow, history header, rows and footer exist only when the server returned logs.
			// Code elsewhere tests listLogBG.Count before touching gachaLogBottom.
			if (gachaLogInfoList.Count > 0) {
				// 大当たり矢印
				rectTmp = new Rect[1];
				idxTmp = new int[]{63};
				rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
				gachaBigHitArrow = GUI3DTextureBase.Instantiate (0, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);	
				gachaBigHitArrow.transform.position = parentDetailTop.transform.position;
				// The arrow's bottom edge sits on the banner's bottom edge and the header's top
				// edge sits just below it, so the history column starts directly under the banner.
				gachaBigHitArrow.transform.Translate(0, -DetailTopHeight / 2, 0.0f);
				tempF = 0;
				tempF2 = gachaBigHitArrow.transform.localScale.y / 2;
				gachaBigHitArrow.transform.Translate(tempF, tempF2, -0.0001f);
				gachaBigHitArrow.transform.parent = detailParent.transform;	
				gachaBigHitArrow.layer = 2;	// Layer
				
				// 大当たり履歴上部
				rectTmp = new Rect[1];
				idxTmp = new int[]{65};
				rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
				gachaLogTop = GUI3DTextureBase.Instantiate (0, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);	
				gachaLogTop.transform.position = parentDetailTop.transform.position;
				gachaLogTop.transform.Translate(0, -DetailTopHeight / 2, 0.0f);
				tempF = 0;
				tempF2 = -gachaLogTop.transform.localScale.y / 2;
				gachaLogTop.transform.Translate(tempF, tempF2, -0.0001f);
				gachaLogTop.transform.parent = detailParent.transform;	
				gachaLogTop.layer = 2;	// Layer
	
				// スクロール
				button3DDlg.onDown = OnDetailDown;
				button3DDlg.onDrag = OnDetailDrag;
				button3DDlg.onUp = OnDetailUp;
		
				// 共通部
				for (int i = 0; i < gachaLogInfoList.Count; i++) {
					GachaLogInfo gachaLogTmp = gachaLogInfoList[i];
					// 大当たり背景
					rectTmp = new Rect[1];
					idxTmp = new int[]{67};
					rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
					goTmp = GUI3DTextureBase.Instantiate (0, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);	
					goTmp.transform.position = gachaLogTop.transform.position;
					tempF = 0;
					tempF2 = -(gachaLogTop.transform.localScale.y / 2) - goTmp.transform.localScale.y / 2;
					goTmp.transform.Translate(tempF, tempF2, 0);
					tempF2 = -goTmp.transform.localScale.y * num;
					goTmp.transform.Translate(0, tempF2, 0);
					
					goTmp.transform.parent = detailParent.transform;	
					goTmp.layer = 2;	// Layer
					listLogBG.Add(goTmp);
					
					// 顔
					SexEnum sexType = SexEnum.Man;
					string hash = string.Empty;
					string name = string.Empty;
					// Looks up the winner in userList. If not found, the face frame uses Man
					// colouring and the name and avatar hash stay empty.
					foreach (OtherUserData userTmp in userList) {
						if (gachaLogTmp.userId == userTmp.userId) {
							sexType = userTmp.sex;
							hash = userTmp.avatar.hash;
							name = userTmp.name;
							break;
						}
					}
					
					// 顔背景
					rectTmp = new Rect[1];
					idxTmp = new int[]{68};
					rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
					// The face frame is a square 37 % of the row height, centred at fixed
					// fractions of the row's width and height from its bottom-left corner.
					goTmp = GUI3DTextureBase.Instantiate (gachaLogTmp.userId, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
					
					goTmp.transform.position = listLogBG[num].transform.position;
					goTmp.transform.Translate(new Vector3(-listLogBG[num].transform.localScale.x / 2, -listLogBG[num].transform.localScale.y / 2, 0.0f));
					tempF = listLogBG[num].transform.localScale.y * 0.37f;
					goTmp.transform.localScale = new Vector3(tempF, tempF, goTmp.transform.localScale.z);
					tempF = listLogBG[num].transform.localScale.x * 0.1873f;
					tempF2 = listLogBG[num].transform.localScale.y * 0.7368f;
					goTmp.transform.Translate(new Vector3(tempF, tempF2, -0.0001f));
					goTmp.layer = 2;	// Layer
					goTmp.transform.parent = detailParent.transform;
					goTmp.renderer.material.color = CommonFunc.Instance().getSexBGColor(sexType);
					listFaceBG.Add(goTmp);
					
					// The face copies the frame's position and scale. Its id is the winner's user
					// id, which OnDetailUser opens.
					button3DDlg.onUpAsButton = OnDetailUser;
					// 顔
					rectTmp = new Rect[1];
					idxTmp = new int[]{68};
					rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
					goTmp = GUI3DTextureBase.Instantiate (gachaLogTmp.userId, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);						
					goTmp.transform.position = listFaceBG[listFaceBG.Count - 1].transform.position;
					goTmp.transform.localScale = listFaceBG[listFaceBG.Count - 1].transform.localScale;
					goTmp.transform.Translate(new Vector3(0, 0, -0.0001f));
					goTmp.transform.parent = detailParent.transform;
					goTmp.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(gachaLogTmp.userId, hash, TextureSizeKind.S);
					listFace.Add(goTmp);
					
					// The item image's id is the log index i, which OnDetailImage uses to read
					// back itemKind and itemId.
					button3DDlg.onUpAsButton = OnDetailImage;
					// 背景
					rectTmp = new Rect[1];
					idxTmp = new int[]{69};
					goTmp = GUI3DTextureBase.Instantiate (i, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
					goTmp.transform.position = listLogBG[num].transform.position;
					goTmp.transform.Translate(new Vector3(-listLogBG[num].transform.localScale.x / 2, -listLogBG[num].transform.localScale.y / 2, 0.0f));
					tempF = (listLogBG[num].transform.localScale.y * 0.45f) / goTmp.transform.localScale.y;
					goTmp.transform.localScale = new Vector3(goTmp.transform.localScale.x * tempF, goTmp.transform.localScale.y * tempF, goTmp.transform.localScale.z);
					tempF = listLogBG[num].transform.localScale.x * 0.1873f;
					tempF2 = listLogBG[num].transform.localScale.y * 0.3045f;
					goTmp.transform.Translate(new Vector3(tempF, tempF2, -0.0001f));
					goTmp.transform.parent = detailParent.transform;	
					goTmp.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, gachaLogTmp.itemKind, gachaLogTmp.itemId, TextureSizeKind.S, 0);
					listImg.Add(goTmp);
					
					// ギャチャボタン
					bool tempBool = false;
					foreach (GachaInfo gachaTmp in gachaInfoList) {
						if (gachaTmp.id == gachaLogTmp.gachaId) {
							tempBool = true;
							break;
						}
					}
					
					// The gacha button's id is the log's gachaId. OnDetailBtn checks that this id
					// exists in gachaInfoList before switching to it.
					button3DDlg.onUpAsButton = OnDetailBtn;
					rectTmp = new Rect[1];
					idxTmp = new int[]{52};
					goTmp = GUI3DTextureBase.Instantiate (gachaLogTmp.gachaId, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
					goTmp.transform.position = listLogBG[num].transform.position;
					goTmp.transform.Translate(new Vector3(-listLogBG[num].transform.localScale.x / 2, -listLogBG[num].transform.localScale.y / 2, 0.0f));
					tempF = (listLogBG[num].transform.localScale.y * 0.42f) / goTmp.transform.localScale.y;
					goTmp.transform.localScale = new Vector3(goTmp.transform.localScale.x * tempF, goTmp.transform.localScale.y * tempF, goTmp.transform.localScale.z);
					tempF = listLogBG[num].transform.localScale.x * 0.6128f;
					tempF2 = listLogBG[num].transform.localScale.y * 0.3045f;
					goTmp.transform.Translate(new Vector3(tempF, tempF2, -0.0001f));
					goTmp.transform.parent = detailParent.transform;
					goTmp.GetComponent<GUI3DTextureBase>().setDlGachaTabTexture(gachaLogTmp.gachaId, 0);
					listLogBtn.Add(goTmp);
					
					tempI = 60;
					tempStr = name;
					goTmp = GUI3DTextBase.Instantiate (0, tempStr, initPosVec, TextAnchor.MiddleLeft, TextAlignment.Left, tempI, Color.black, text3DDlg, baseTextMaterial);
					goTmp.transform.position = listLogBG[num].transform.position;
					goTmp.transform.Translate(new Vector3(-listLogBG[num].transform.localScale.x / 2, -listLogBG[num].transform.localScale.y / 2, 0.0f));
					tempF = listLogBG[num].transform.localScale.x * 0.3611f;
					tempF2 = listLogBG[num].transform.localScale.y * 0.7929f;
					goTmp.transform.Translate(new Vector3(tempF, tempF2, -0.0001f));
					goTmp.layer = 2;	// Layer
					goTmp.transform.parent = detailParent.transform;	
					listLogName.Add(goTmp);
					
					tempI = 60;
					// The win time is shown with the same formatter used for last-login times.
					tempStr = CommonFunc.Instance().getLastLoginTimeText(gachaLogTmp.createDttm);
					goTmp = GUI3DTextBase.Instantiate (0, tempStr, initPosVec, TextAnchor.MiddleLeft, TextAlignment.Left, tempI, Color.black, text3DDlg, baseTextMaterial);
					goTmp.transform.position = listLogBG[num].transform.position;
					goTmp.transform.Translate(new Vector3(-listLogBG[num].transform.localScale.x / 2, -listLogBG[num].transform.localScale.y / 2, 0.0f));
					tempF = listLogBG[num].transform.localScale.x * 0.3611f;
					tempF2 = listLogBG[num].transform.localScale.y * 0.6515f;
					goTmp.transform.Translate(new Vector3(tempF, tempF2, -0.0001f));
					goTmp.layer = 2;	// Layer
					goTmp.transform.parent = detailParent.transform;	
					listLogDttm.Add(goTmp);
					
					
					// 左部
					rectTmp = new Rect[1];
					idxTmp = new int[]{72};
					rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
					goTmp = GUI3DTextureBase.Instantiate (0, new Vector3(0.0f, 0.0f, 0.0f), rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
					goTmp.transform.position = listLogBG[num].transform.position;
					// The left ornament is scaled to the row height and placed with its left edge
					// on the background's left edge.
					goTmp.transform.Translate(new Vector3(-DetailBGWidth / 2, 0, 0.0f));
					tempF = (listLogBG[num].transform.localScale.y) / goTmp.transform.localScale.y;
					goTmp.transform.localScale = new Vector3(goTmp.transform.localScale.x * tempF, goTmp.transform.localScale.y * tempF, goTmp.transform.localScale.z);
					tempF = goTmp.transform.localScale.x / 2;
					goTmp.transform.Translate(tempF, 0, -0.0001f);
					goTmp.transform.parent = detailParent.transform;	
					listSideLeft.Add(goTmp);
					
					// 右部
					rectTmp = new Rect[1];
					idxTmp = new int[]{72};
					rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
					goTmp = GUI3DTextureBase.Instantiate (0, new Vector3(0.0f, 0.0f, 0.0f), rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
					goTmp.transform.position = listLogBG[num].transform.position;
					// The right ornament is placed at the right edge and then mirrored by negating
					// its x scale.
					goTmp.transform.Translate(new Vector3(DetailBGWidth / 2, 0, 0.0f));
					tempF = (listLogBG[num].transform.localScale.y) / goTmp.transform.localScale.y;
					goTmp.transform.localScale = new Vector3(goTmp.transform.localScale.x * tempF, goTmp.transform.localScale.y * tempF, goTmp.transform.localScale.z);
					tempF = -goTmp.transform.localScale.x / 2;
					goTmp.transform.Translate(tempF, 0, -0.0001f);
					goTmp.transform.localScale = new Vector3(goTmp.transform.localScale.x * -1, goTmp.transform.localScale.y, goTmp.transform.localScale.z);
					goTmp.transform.parent = detailParent.transform;	
					listSideRight.Add(goTmp);
					
					num++;
				}
				
				// The footer is created with no handlers.
				button3DDlg.onDown = null;
				button3DDlg.onDrag = null;
				button3DDlg.onUp = null;
				button3DDlg.onUpAsButton = null;
				
				// 大当たり履歴下部
				rectTmp = new Rect[1];
				idxTmp = new int[]{66};
				rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxTmp);
				// The footer's top edge touches the last row's bottom edge.
				gachaLogBottom = GUI3DTextureBase.Instantiate (0, initPosVec, rectTmp, textureImagePaths[idxTmp[0]], baseMaterial, appGameData.m_ScaleGUI, button3DDlg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);	
				gachaLogBottom.transform.position = listLogBG[listLogBG.Count - 1].transform.position;
				tempF = 0;
				tempF2 = -listLogBG[listLogBG.Count - 1].transform.localScale.y / 2 - gachaLogBottom.transform.localScale.y / 2;
				gachaLogBottom.transform.Translate(tempF, tempF2, -0.0001f);
				gachaLogBottom.transform.parent = detailParent.transform;	
				gachaLogBottom.layer = 2;	// Layer
				
				// Measured height of the whole pane from the banner top to the footer bottom. With
				// the banner top at 300 and the footer bottom at −700, DetailBGHeight becomes
				// 1000.
				tempF = (parentDetailTop.transform.position.y + DetailTopHeight / 2) - (gachaLogBottom.transform.position.y - (gachaLogBottom.transform.localScale.y / 2));
				DetailBGHeight = tempF;
				
				// Stretches the background to the measured height and re-anchors it so its top
				// stays at the viewport top.
				DetailBGs[0].transform.localScale = new Vector3(DetailBGs[0].transform.localScale.x, DetailBGHeight, DetailBGs[0].transform.localScale.z);
				parentDetailBG.transform.position = parentScrollBGDetail.transform.position;
				parentDetailBG.transform.Translate(-scrollBGDetailWidth / 2, (scrollBGDetailHeight / 2), 0.0f);
				parentDetailBG.transform.Translate(DetailBGWidth / 2, -(DetailBGHeight / 2), -0.00005f);
			}
			
		}

		// Detail viewport edges in world y, used by every detail clamp.
		dragLmtTopDetail = parentScrollBGDetail.transform.position.y + scrollBGDetailHeight / 2;
		dragLmtBottomDetail = parentScrollBGDetail.transform.position.y - scrollBGDetailHeight / 2;
		
		scrollBtmTransDetail = 0.0f;
		
		if (listLogBG.Count > 0) {
			// Scroll range of the pane: a measured height of 1000 with a 505-high viewport gives
			// 495. Without history it stays 0.
			scrollBtmTransDetail = DetailBGHeight - scrollBGDetailHeight;
			if (scrollBtmTransDetail < 0.0f) {
				scrollBtmTransDetail = 0.0f;
			}
		}
		
		scrollUpMarkDetail.SetActive(false);
		if (listLogBG.Count > 0) {
			// Like the tab marks, but with a 20 % tolerance of a row height.
			if (dragLmtBottomDetail <= listLogBG[listLogBG.Count - 1].transform.position.y - listLogBG[listLogBG.Count - 1].transform.localScale.y / 2 + listLogBG[listLogBG.Count - 1].transform.localScale.y * 0.2f) {
				scrollDownMarkDetail.SetActive(false);
			} else {
				scrollBarDetail.SetActive(true);	
				scrollDownMarkDetail.SetActive(true);
			}
		} else {
			scrollDownMarkDetail.SetActive(false);
		}
		
		scrollBarDetail.SetActive(false);
		if (listLogBG.Count > 0) {
			if (dragLmtBottomDetail > listLogBG[listLogBG.Count - 1].transform.position.y - listLogBG[listLogBG.Count - 1].transform.localScale.y / 2) {
				scrollBarDetail.SetActive(true);	
			}
		}

		Resources.UnloadUnusedAssets();
		
		// ローディング
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// ボタン表示作成
	public void setBtn ()
	{
		// Rebuilds the draw buttons for the selected gacha. For normal gachas: product 0 on the
		// left (id 0), product 1 in the centre (id 1) with its prize count, and a ticket button on
		// the right (id 2). For step-up gachas: one button with id 10 on the left, unless the
		// purchase limit is reached.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> text3DDlg;
		text3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
		button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPosVec = new Vector3(0.0f, 0.0f, 0.0f);
		string tempStr;
		float tempF, tempF2;
		int num = 0;
		
		impactBtn = 0.0f;
		
		// Destroying the old number parent also removes its digit sprites, because Unity destroys
		// children with their parent.
		Destroy(listNumberParent);
		listNumberParent = new GameObject("Number");				// 数字親
		listNumberParent.transform.parent = btnParent.transform;
		
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listPrice);
		CommonFunc.Instance().parenrCancelArray(listBtn);
		// The digit objects were children of the destroyed parent, so only the references need
		// clearing.
		listGachaNum.Clear();
		
		btnParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		btnParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		listNumberParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		listNumberParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		// This value is not used afterwards; setCreateGachaBtn computes its own start position.
		initPosVec = new Vector3(0.0f, 0.0f, background.transform.position.z - 0.0001f);
		
		// 左のギャチャ関係
		// ギャチャ当たるボタン
		GameObject goTmp;
		Rect[] rectTmp;
		int[] idxTmp;
		GachaInfo gachaInfoTmp = getGachaInfo(appGameData.m_gachaKind);
		// No buttons are built when the selection is the placeholder or no gacha passes the
		// filters.
		if (gachaInfoTmp.id != -1) {
			if (gachaViewList.Count > 0) {
				if (gachaInfoTmp.type == 0) {			// 通常ガチャ	
					List<GachaProductInfo> productList = gachaInfoTmp.productList;
					if (productList.Count > 0) {
						// Images 53/54 are used when paying with paymentType 0 and 55/56
						// otherwise; the same rule picks 57/58 or 59/60 for the second product.
						idxTmp = new int[]{53, 54};
						if (productList[0].paymentType != 0) {
							idxTmp = new int[]{55, 56};
						}
						setCreateGachaBtn(0, idxTmp, 0, button3DDlg);
					}
					
					if (productList.Count > 1) {
						idxTmp = new int[]{57, 58};
						if (productList[1].paymentType != 0) {
							idxTmp = new int[]{59, 60};
						}
						setCreateGachaBtn(1, idxTmp, 1, button3DDlg);
						// The prize count goes on the button just added, the last entry of
						// listBtn.
						setCreateGachaNum(productList[1].prizeNum, listBtn[listBtn.Count - 1]);
					}
				
					if (gachaInfoTmp.ticketNum > 0) {
						idxTmp = new int[]{61, 62};
						setCreateGachaBtn(2, idxTmp, 2, button3DDlg);
					}
				} else {    		    		// ステップアップガチャ 
					GachaStepData stepDataTmp = gachaInfoTmp.stepData;
					bool useBool = true;
					
					// Any non-zero limit type blocks the button once loopCnt reaches loopLimitNum.
					// With a limit of 5 and a count of 5, no button is made.
					if (gachaInfoTmp.loopLimitType != 0 && gachaInfoTmp.loopLimitNum <= gachaInfoTmp.loopCnt) {
						useBool = false;
					}

					if (useBool) {
						// A prizeNum of 1 uses the single-draw images with no count. Any other
						// prizeNum uses the multi-draw images and shows the count.
						if (stepDataTmp.prizeNum == 1) {
							idxTmp = new int[]{53, 54};
							if (stepDataTmp.paymentType != 0) {
								idxTmp = new int[]{55, 56};
							}
							setCreateGachaBtn(10, idxTmp, 0, button3DDlg);
						} else {
							idxTmp = new int[]{57, 58};
							if (stepDataTmp.paymentType != 0) {
								idxTmp = new int[]{59, 60};
							}
							setCreateGachaBtn(10, idxTmp, 0, button3DDlg);
							setCreateGachaNum(stepDataTmp.prizeNum, listBtn[listBtn.Count - 1]);
						}
					}
					
					
				}
			}
		}
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// ギャチャボタン作成
	private void setCreateGachaBtn (int id, int[] idxs, int px, GUIDefine.OnMouseDelegate<GUI3DTextureBase> dlg3DTexture)
	{
		// Creates one draw button in the strip, wired to OnGacha with press feedback, and appends
		// it to listBtn. px picks the horizontal slot. All four handlers on the caller's delegate
		// are cleared before returning.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		GameObject goTmp;
		Rect[] rectTmp;
		Vector3 initPosVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		initPosVec = new Vector3(0.0f, 0.0f, background.transform.position.z - 0.0001f);
		
		float tempF, tempF2;
		
		// Horizontal margin as a fraction of the strip width.
		float num = 0.025f;
		
		dlg3DTexture.onDown = OnBtnDown;
		dlg3DTexture.onUp = OnBtnUp;
		dlg3DTexture.onExit = OnBtnExit;
		dlg3DTexture.onUpAsButton = OnGacha;
		
		rectTmp = new Rect[idxs.Length];
		rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
		goTmp = GUI3DTextureBase.Instantiate (id, initPosVec, rectTmp, textureImagePaths[idxs[0]], baseMaterial, appGameData.m_ScaleGUI, dlg3DTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		goTmp.transform.position = parentScrollBGBtn.transform.position;
		// Starts from the strip's bottom-left corner, slightly in front.
		goTmp.transform.Translate(-scrollBGBtnWidth / 2, -scrollBGBtnHeight / 2, -0.0001f);
		// px 0 puts the left edge at 2.5 % of the width, px 1 puts the centre at 50 %, and px 2
		// puts the right edge at 97.5 %; any other value acts like 0. A 569-wide strip with a
		// 200-wide button gives 14.2 + 100 = 114.2 for px 0.
		switch (px) {
		case 0:
			tempF = scrollBGBtnWidth * (0.0f + num) + goTmp.transform.localScale.x / 2;
			break;
		case 1:
			tempF = scrollBGBtnWidth * 0.5f;
			break;
		case 2:
			tempF = scrollBGBtnWidth * (1.0f - num) - goTmp.transform.localScale.x / 2;
			break;
		default:
			tempF = scrollBGBtnWidth * (0.0f + num) + goTmp.transform.localScale.x / 2;
			break;
		}
		
		// Centres the button vertically in the strip.
		tempF2 = scrollBGBtnHeight * 0.5f;
		
		goTmp.transform.Translate(tempF, tempF2, 0.0f);
		goTmp.transform.parent = btnParent.transform;
		
		listBtn.Add(goTmp);
		
		dlg3DTexture.onDown = null;
		dlg3DTexture.onUp = null;
		dlg3DTexture.onExit = null;
		dlg3DTexture.onUpAsButton = null;
	}
	
	// ギャチャ当たる数作成
	private void setCreateGachaNum (int num, GameObject bObj)
	{
		// Adds a digit sprite showing num on top of button bObj. It uses one font image per digit
		// 0 to 9 and is parented to listNumberParent, so the next setBtn removes it.
		NumberFontTexture numFontTmp;
		string[] fontPathTmp = new string[]{"Image/GUI/Font/num_003_00", "Image/GUI/Font/num_003_01", "Image/GUI/Font/num_003_02", "Image/GUI/Font/num_003_03", "Image/GUI/Font/num_003_04", "Image/GUI/Font/num_003_05", "Image/GUI/Font/num_003_06", "Image/GUI/Font/num_003_07", "Image/GUI/Font/num_003_08", "Image/GUI/Font/num_003_09"};
		numFontTmp = NumberFontTexture.Instantiate(fontPathTmp);
		numFontTmp.transform.parent = listNumberParent.transform;	// 親設定
		numFontTmp.setActive(true);
				
		Vector3 tempVec = bObj.transform.position;
		tempVec = new Vector3(tempVec.x - bObj.transform.localScale.x / 2, tempVec.y - bObj.transform.localScale.y / 2, tempVec.z);
		// From the button's bottom-left corner, moves one third across and 77.77 % up, slightly in
		// front.
		tempVec = new Vector3(tempVec.x + bObj.transform.localScale.x * 0.33333f, tempVec.y + bObj.transform.localScale.y * 0.7777f, tempVec.z - 0.0001f);
		numFontTmp.setInfo(num, tempVec, 0.75f, TextAnchor.MiddleRight, 2, -1);
		
		listGachaNum.Add(numFontTmp);
	}
	
	//----------- 3Dテクスチャボタン（3Dテクスチャ） -----------
	public void OnBtnDown (GUI3DTextureBase gui) {
		// Frame 1 is the pressed image of a two-frame button.
		gui.ChangeTexture (1);
	}
	//マウスを離したとき
	public void OnBtnUp (GUI3DTextureBase gui) {
		// Back to frame 0, the normal image.
		gui.ChangeTexture (0);
	}
	//ボタンから離れた時
	public void OnBtnExit (GUI3DTextureBase gui) {
		gui.ChangeTexture (0);
	}
	
	// 戻る
	public void OnFarm (GUI3DTextureBase gui)
	{
		// Back button: selects the user's own farm with no couple transfer and loads MainFarm. The
		// loading indicator is turned on and left on across the scene change.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		appGameData.setSelectFarmType(FarmType.Own);
		appGameData.setSelectUserId(appUserData.m_user.id);
		appGameData.setCoupleTrans(false);
		
		// 配置場へ
		CommonFunc.Instance().changeScene("MainFarm");
	}
	
	// ゴールドショップ
	public void OnGoldShop (GUI3DTextureBase gui)
	{
		// Sets the shop kind and loads the Shop scene. The charge and no-charge handlers below
		// differ only in the ShopKind they set.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		appGameData.setShopKind(ShopKind.Gold);
		
		CommonFunc.Instance().changeScene("Shop");
	}
	
	// チャージショップ
	public void OnChargeShop (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		appGameData.setShopKind(ShopKind.Charge);
		
		CommonFunc.Instance().changeScene("Shop");
	}
	
	// ノーチャージショップ
	public void OnNoChargeShop (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		appGameData.setShopKind(ShopKind.NoCharge);
		
		CommonFunc.Instance().changeScene("Shop");
	}
	
	// ガチャ
	public void OnGacha (GUI3DTextureBase gui)
	{
		// Maps the pressed button's id to what is being bought and opens the confirm dialog. Ids 0
		// and 1 pick a productList entry, 2 marks a ticket draw, 10 takes stepData, and any other
		// id passes empty objects.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		impactTab = 0.0f;
		impactDetail = 0.0f;
	 	impactBtn = 0.0f;
		
		gui.ChangeTexture (0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog(gui.id);
		
		GachaInfo gachaInfoTmp = getGachaInfo(appGameData.m_gachaKind);
		GachaProductInfo gachaProTmp = new GachaProductInfo();
		GachaStepData stepTmp = new GachaStepData();
		bool ticketFlag = false;
		switch (gui.id) {
		case 0 :
			// Indexing is safe only for buttons setBtn created, which makes id 1 only when
			// productList has at least two entries.
			gachaProTmp = gachaInfoTmp.productList[0];
			break;
		case 1 :
			gachaProTmp = gachaInfoTmp.productList[1];
			break;
		case 2 :
			ticketFlag = true;
			break;
		case 10 :
			stepTmp = gachaInfoTmp.stepData;
			break;
		}
		
		// The dialog is activated before setInfo and only then raised.
		parentBase.gachaConfirm.setActive(true);
		parentBase.gachaConfirm.setInfo(gachaInfoTmp, gachaProTmp, stepTmp, ticketFlag);
		parentBase.gachaConfirm.Rise();
	}
	
	// ガチャ排出リスト
	public void OnGachaPrize (GUI3DTextureBase gui)
	{
		// Asks the server for the selected gacha's prize list. getRequestGachaPrizeList opens the
		// prize window when the response arrives.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		Hashtable requestParam = new Hashtable();
		requestParam.Add("id", appGameData.m_gachaKind.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("gacha.prize_list", requestParam, this.getRequestGachaPrizeList, false);
	}
	
	// 資金決済法に基づく表示 または とりひきに関する表記
	public void OnAgreement (GUI3DTextureBase gui)
	{
		// Opens the legal-notice window: id 0 loads the settlement-of-funds page, id 1 the
		// specified-commercial-transactions page, and any other id sets no page. The short menu is
		// hidden while the window is up.
		impactTab = 0.0f;
		impactDetail = 0.0f;
	 	impactBtn = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		
		parentBase.shortMenu.shortMenuActive(false, false);
		parentBase.agreement.setActive(true);
		
		switch (gui.id) {
		case 0:
			parentBase.agreement.setInfo("資金決済法に基づく表示", "actOnSettlementOfFunds.html");
			break;
		case 1:
			parentBase.agreement.setInfo("特定商取引法の表記", "actOnSpecifiedCommercialTransactions.html");
			break;
		}
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
		button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		// 戻る
		button3DDlg.onDown = parentBase.agreement.OnBtnDown;
		button3DDlg.onExit = parentBase.agreement.OnBtnExit;
		button3DDlg.onUp = parentBase.agreement.OnBtnUp;
		// The close handler hides the window and brings back the short menu that was hidden above.
		button3DDlg.onUpAsButton = delegate(GUI3DTextureBase g) {
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			parentBase.agreement.Hide ();
			parentBase.shortMenu.shortMenuActive(true, false);
		};
		parentBase.agreement.ChangeEndBtnFunc(button3DDlg);

		parentBase.agreement.Rise();
	}
	
	// tapjoy
	public void OnTapjoy (GUI3DTextureBase gui)
	{
		// Stops all scroll inertia, then opens the tapjoy placement view and its offer wall.
		impactTab = 0.0f;
		impactDetail = 0.0f;
	 	impactBtn = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture (0);
		
		AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().TJPlacementView();
		AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().ShowOffers();
	}
	
	// 性別選択
	public void OnSelectSex (GUI3DTextureBase gui)
	{
		// Switches the sex filter. A tap on the already-selected sex does nothing.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		if (gui.id == (int)appGameData.m_gachaSex) {
			return;
		}

		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		impactTab = 0.0f;
		impactDetail = 0.0f;
	 	impactBtn = 0.0f;
	 	
	 	CommonFunc.Instance().debugLog("tapSex");
		
		// Updates the filter first, so the loop after it can give frame 0 to the button whose id
		// matches and frame 1 to the others.
		appGameData.setGachaSex((AvatarSexEnum)gui.id);
		for (int i = 0; i < listSex.Count; i++) {
			if ((int)appGameData.m_gachaSex == listSex[i].GetComponent<GUI3DTextureBase>().id) {
				listSex[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			} else {
				listSex[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
		}
		
		// Clears the selection so setGachaFilter picks the first visible gacha of the new sex.
		appGameData.setGachaKind(-1);
		
		// selectFlag true keeps the sex just chosen instead of resetting to the user's own.
		setGachaFilter(false, true);
		
		// Tabs, then detail, then buttons: each step reads the selection that setGachaFilter has
		// just settled.
		setTab();
	
		setDetail();
	
		setBtn();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// ギャチャ区分選択
	public void OnSelectSpecial (GUI3DTextureBase gui)
	{
		// Switches the category filter in the same way as OnSelectSex: ignore a repeat tap, update
		// the button looks, clear the selection, refilter and rebuild.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		if (gui.id == (int)appGameData.m_gachaSpecial) {
			return;
		}
				
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		impactTab = 0.0f;
		impactDetail = 0.0f;
	 	impactBtn = 0.0f;
	 	
	 	CommonFunc.Instance().debugLog("tapSpecial");
		
		appGameData.setGachaSpecial((GachaSpecialKind)gui.id);
		for (int i = 0; i < listSex.Count; i++) {
			if ((int)appGameData.m_gachaSpecial == listSpecial[i].GetComponent<GUI3DTextureBase>().id) {
				listSpecial[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			} else {
				listSpecial[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
		}
		
		appGameData.setGachaKind(-1);
		
		setGachaFilter(false, true);
		
		setTab();
	
		setDetail();
	
		setBtn();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// ドラッグ開始
	public void OnTabDown (GUI3DTextureBase gui)
	{
		// Starts a tab gesture: records the press point as both the drag origin and the tap
		// origin, marks the gesture as a possible tap, and stops any running inertia in both
		// panes.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		pastYTab = Input.mousePosition.y;
		
		isDragedTab = false;
		
		initTouchPosTab = Input.mousePosition.y;
		isInitTapTab = true;
		
		impactTab = 0.0f;
		isImpactTab = false;
		impactDetail = 0.0f;
		isImpactDetail = false;
		
		impactBtn = 0.0f;
	}
	
	// タップ検知
	public void OnTabTap (GUI3DTextureBase gui)
	{
		// Treats a release as a tab selection only if OnTabDrag registered no drag, the pointer is
		// inside the viewport's vertical band, and the release is within a tenth of the screen
		// height of the press.
		if (isDragedTab == false) {
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			// Mouse y minus half the screen height gives a centred coordinate to compare with
			// world y. On a 640-high screen, mouse y 500 becomes 180. This rejects taps on tabs
			// scrolled outside the viewport.
			if (parentScrollBGTab.transform.position.y - scrollBGTabHeight / 2 > Input.mousePosition.y - appGameData.m_screen_height / 2 ||
				parentScrollBGTab.transform.position.y + scrollBGTabHeight / 2 < Input.mousePosition.y - appGameData.m_screen_height / 2) {
				return;
			}
			
			// On a 640-high screen the release must be within 64 pixels of the press.
			if (Math.Abs(initTouchPosTab - Input.mousePosition.y) > (appGameData.m_screen_height / 10)) {
				return;
			}
			
			// A tap on the already-selected tab does nothing.
			if (gui.id == appGameData.m_gachaKind) {
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			impactTab = 0.0f;
			impactDetail = 0.0f;
	 		impactBtn = 0.0f;
	 		
	 		CommonFunc.Instance().debugLog("tapTab");
			
			appGameData.setGachaKind(gui.id);
			// Shows the On copy only for the newly selected id. This relies on listTabOn and
			// listTabOff sharing indices.
			for (int i = 0; i < listTabOn.Count; i++) {
				if (appGameData.m_gachaKind == listTabOn[i].GetComponent<GUI3DTextureBase>().id) {
					listTabOn[i].renderer.enabled = true;
					listTabOff[i].renderer.enabled = false;
				} else {
					listTabOn[i].renderer.enabled = false;
					listTabOff[i].renderer.enabled = true;
				}
			}
				
			// The tab list keeps its objects and scroll position; only the detail pane and the
			// buttons are rebuilt.
			setDetail();
		
			setBtn();
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	// ドラッグ終了
	public void OnTabUp (GUI3DTextureBase gui)
	{
		// Starts inertia using the delta of the last OnTabDrag.
		isImpactTab = true;
	}
	
	// 移動中
	public void OnTabDrag (GUI3DTextureBase gui)
	{
		// Moves the tab list by the pointer delta since the previous event, with the same clamping
		// as setMove. It then decides whether the gesture is a drag, stores the delta for inertia
		// and updates the marks.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		nowYTab = Input.mousePosition.y;
		
		float scrollTopTmp;
		if (listTabOn.Count > 0) {
			scrollTopTmp = listTabOn[0].transform.position.y + listTabOn[0].transform.localScale.y / 2;
		} else {
			scrollTopTmp = dragLmtTopTab;
		}
		
		float scrollBtmTmp;
		if (listTabOn.Count > 0) {
			scrollBtmTmp =  listTabOn[listTabOn.Count - 1].transform.position.y - listTabOn[listTabOn.Count - 1].transform.localScale.y / 2;
		} else {
			scrollBtmTmp = dragLmtBottomTab;
		}
		
		// 範囲内かどうか
		if (dragLmtTopTab > scrollTopTmp + (nowYTab - pastYTab) || dragLmtBottomTab < (scrollBtmTmp + (nowYTab - pastYTab))) {
			if (dragLmtTopTab > scrollTopTmp + (nowYTab - pastYTab)) {
				moveYTab = 0;
			} else {
				moveYTab = scrollBtmTransTab;
			}
		} else {
			moveYTab = tabParent.transform.localPosition.y + (nowYTab - pastYTab);
			isDragedTab = true;
		}
		
		tabParent.transform.localPosition = new Vector3 (tabParent.transform.localPosition.x, moveYTab, tabParent.transform.localPosition.z);
		
		// Any movement marks a drag, but while isInitTapTab is set, moves under 10 pixels from the
		// press are forgiven. With a press at 300, pointer y 306 still counts as a tap; at 312 it
		// becomes a drag, and after that small moves count too.
		isDragedTab = (pastYTab == nowYTab) ? false : true;
		if (isInitTapTab) {
			float downPosSpTmp;
			if (initTouchPosTab > nowYTab) {
				downPosSpTmp = initTouchPosTab - nowYTab;	
			} else { 
				downPosSpTmp = nowYTab - initTouchPosTab;
			}
			if (downPosSpTmp < 10.0f) {
				isDragedTab = false;
			} else {
				isInitTapTab = false;
			}
		}
		
		// The last event's delta becomes the inertia speed used after release.
		impactTab = (nowYTab - pastYTab);
		
		if (listTabOn.Count > 0) {
			scrollTopTmp = listTabOn[0].transform.position.y + listTabOn[0].transform.localScale.y / 2 - (listTabOn[0].transform.localScale.y * 0.3f);
		} else {
			scrollTopTmp = dragLmtTopTab;
		}
		
		if (listTabOn.Count > 0) {
			scrollBtmTmp =  listTabOn[listTabOn.Count - 1].transform.position.y - listTabOn[listTabOn.Count - 1].transform.localScale.y / 2 + (listTabOn[listTabOn.Count - 1].transform.localScale.y * 0.3f);
		} else {
			scrollBtmTmp = dragLmtBottomTab;
		}
		if (listTabOn.Count > 0) {
			if (dragLmtTopTab < scrollTopTmp || dragLmtBottomTab > scrollBtmTmp) {
				if (dragLmtTopTab > scrollTopTmp + (nowYTab - pastYTab)) {
					scrollUpMarkTab.SetActive(false);
				} else {
					scrollUpMarkTab.SetActive(true);
				}
				
				if (dragLmtBottomTab <= scrollBtmTmp + (nowYTab - pastYTab)) {
					scrollDownMarkTab.SetActive(false);
				} else {
					scrollDownMarkTab.SetActive(true);	
				}
			}
		}
		
		// Must be the last step, so the next event's delta is measured from this one.
		pastYTab = nowYTab;
	}
	
	// ドラッグ開始
	public void OnDetailDown (GUI3DTextureBase gui)
	{
		// Starts a detail gesture like OnTabDown and also shows the touched widget's pressed
		// frame.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		pastYDetail = Input.mousePosition.y;
		
		isDragedDetail = false;
		
		initTouchPosDetail = Input.mousePosition.y;
		isInitTapDetail = true;
		
		impactTab = 0.0f;
		isImpactTab = false;
		impactDetail = 0.0f;
		isImpactDetail = false;
		
		impactBtn = 0.0f;
		
		gui.ChangeTexture(1);
	}
	
	// ドラッグ終了
	public void OnDetailUp (GUI3DTextureBase gui)
	{
		// Starts detail inertia and restores the widget's normal frame.
		isImpactDetail = true;
		
		gui.ChangeTexture(0);
	}
	
	// ギャチャ排出リスト
	public void OnDetailPrizeTap (GUI3DTextureBase gui)
	{
		// Prize button tap, filtered the same way as OnTabTap but against the detail viewport. It
		// requests the prize list for the selected gacha.
		if (isDragedDetail == false) {
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			if (parentScrollBGDetail.transform.position.y - scrollBGDetailHeight / 2 > Input.mousePosition.y - appGameData.m_screen_height / 2 ||
				parentScrollBGDetail.transform.position.y + scrollBGDetailHeight / 2 < Input.mousePosition.y - appGameData.m_screen_height / 2) {
				return;
			}
			
			if (Math.Abs(initTouchPosDetail - Input.mousePosition.y) > (appGameData.m_screen_height / 10)) {
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			gui.ChangeTexture (0);
			
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			impactTab = 0.0f;
			impactDetail = 0.0f;
	 		impactBtn = 0.0f;
	 		
	 		CommonFunc.Instance().debugLog("tapPrize");
				
			Hashtable requestParam = new Hashtable();
			requestParam.Add("id", appGameData.m_gachaKind.ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("gacha.prize_list", requestParam, this.getRequestGachaPrizeList, false);
		}
	}
	
	// ユーザー情報へ移動
	public void OnDetailUser (GUI3DTextureBase gui)
	{
		// Face tap in a history row: after the same tap filter, it opens the profile of the user
		// whose id the face carries, in the myHome scene.
		if (isDragedDetail == false) {
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			if (parentScrollBGDetail.transform.position.y - scrollBGDetailHeight / 2 > Input.mousePosition.y - appGameData.m_screen_height / 2 ||
				parentScrollBGDetail.transform.position.y + scrollBGDetailHeight / 2 < Input.mousePosition.y - appGameData.m_screen_height / 2) {
				return;
			}
			
			if (Math.Abs(initTouchPosDetail - Input.mousePosition.y) > (appGameData.m_screen_height / 10)) {
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			gui.ChangeTexture (0);
			
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			impactTab = 0.0f;
			impactDetail = 0.0f;
	 		impactBtn = 0.0f;
	 		
	 		CommonFunc.Instance().debugLog("tapUser");
	 		
	 		appGameData.setSelectUserId(gui.id);
	 		appGameData.setHomeKind(HomeKind.Profile);
			appGameData.setProfileKind(ProfileKind.None);
			
			CommonFunc.Instance().changeScene("myHome");
		}
	}
	
	// おすすめギャチャへ移動
	public void OnDetailBtn (GUI3DTextureBase gui)
	{
		// Gacha button tap in a history row: switches to that gacha if it differs from the current
		// one and still exists in gachaInfoList.
		if (isDragedDetail == false) {
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			if (parentScrollBGDetail.transform.position.y - scrollBGDetailHeight / 2 > Input.mousePosition.y - appGameData.m_screen_height / 2 ||
				parentScrollBGDetail.transform.position.y + scrollBGDetailHeight / 2 < Input.mousePosition.y - appGameData.m_screen_height / 2) {
				return;
			}
			
			if (Math.Abs(initTouchPosDetail - Input.mousePosition.y) > (appGameData.m_screen_height / 10)) {
				return;
			}
			
			if (appGameData.m_gachaKind == gui.id) {
				return;
			}
			
			bool tempBool = false;
			foreach (GachaInfo gachaTmp in gachaInfoList) {
				if (gachaTmp.id == gui.id) {
					tempBool = true;
					break;
				}
			}
			
			if (!tempBool) {
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			gui.ChangeTexture (0);
			
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			impactTab = 0.0f;
			impactDetail = 0.0f;
	 		impactBtn = 0.0f;
	 		
	 		CommonFunc.Instance().debugLog("tapBtn");
	 		
			appGameData.setGachaKind(gui.id);
			
			// Unlike a tab tap, this rebuilds the filter buttons too. setSelectTab runs
			// setGachaFilter in init mode, which adopts the target gacha's sex and category so its
			// tab is in the new list.
			setSelectTab();
		
			setTab();
			
			setDetail();
		
			setBtn();
		}
	}
	
	// 当たったイベント/装備品の画像拡大表示
	public void OnDetailImage (GUI3DTextureBase gui)
	{
		// Item tap in a history row: shows the enlarged-image overlay for gachaLogInfoList[gui.id]
		// and hides the short menu's view while it is open.
		if (isDragedDetail == false) {
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			if (parentScrollBGDetail.transform.position.y - scrollBGDetailHeight / 2 > Input.mousePosition.y - appGameData.m_screen_height / 2 ||
				parentScrollBGDetail.transform.position.y + scrollBGDetailHeight / 2 < Input.mousePosition.y - appGameData.m_screen_height / 2) {
				return;
			}
			
			if (Math.Abs(initTouchPosDetail - Input.mousePosition.y) > (appGameData.m_screen_height / 10)) {
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			gui.ChangeTexture (0);
			
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			impactTab = 0.0f;
			impactDetail = 0.0f;
	 		impactBtn = 0.0f;
	 		
	 		CommonFunc.Instance().debugLog("tapBtn");
	 		
			GachaLogInfo gachaLogTmp = gachaLogInfoList[gui.id];
			
			detailImgParent.SetActive(true);
			
			// Resets the image to the atlas placeholder before loading the item texture, so the
			// previous item is not shown while the new one loads.
			detailImg.GetComponent<GUI3DTextureBase>().ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/item_s"));
			detailImg.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, gachaLogTmp.itemKind, gachaLogTmp.itemId, TextureSizeKind.S, 0);
			
			parentBase.shortMenu.shortMenuViewActive(false);
		}
	}
	
	// 当たったイベント/装備品の画像拡大表示
	public void OnDetailImageTap (GUI3DTextureBase gui)
	{
		// Closes the enlarged-image overlay and shows the short menu's view again.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture (0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		detailImgParent.SetActive(false);
		
		parentBase.shortMenu.shortMenuViewActive(true);
	}
	
	// ドラッグ
	public void OnDetailDrag (GUI3DTextureBase gui)
	{
		// Detail counterpart of OnTabDrag. The content top is the banner top and the content
		// bottom is the footer bottom. When there is no history both fall back to the viewport
		// limits, so the pane stays at 0.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		nowYDetail = Input.mousePosition.y;
		
		float scrollTopTmp;
		if (listLogBG.Count > 0) {
			scrollTopTmp = parentDetailTop.transform.position.y + DetailTopHeight / 2;
		} else {
			scrollTopTmp = dragLmtTopDetail;
		}
		
		float scrollBtmTmp;
		if (listLogBG.Count > 0) {
			// gachaLogBottom exists only when history rows were built, which this count check
			// guarantees.
			scrollBtmTmp =  gachaLogBottom.transform.position.y - gachaLogBottom.transform.localScale.y / 2;
		} else {
			scrollBtmTmp = dragLmtBottomDetail;
		}
		
		// 範囲内かどうか
		if (dragLmtTopDetail > scrollTopTmp + (nowYDetail - pastYDetail) || dragLmtBottomDetail < (scrollBtmTmp + (nowYDetail - pastYDetail))) {
			if (dragLmtTopDetail > scrollTopTmp + (nowYDetail - pastYDetail)) {
				moveYDetail = 0;
			} else {
				moveYDetail = scrollBtmTransDetail;
			}
		} else {
			moveYDetail = detailParent.transform.localPosition.y + (nowYDetail - pastYDetail);
			isDragedDetail = true;
		}
		
		detailParent.transform.localPosition = new Vector3 (detailParent.transform.localPosition.x, moveYDetail, detailParent.transform.localPosition.z);
		
		isDragedDetail = (pastYDetail == nowYDetail) ? false : true;
		if (isInitTapDetail) {
			float downPosSpTmp;
			if (initTouchPosDetail > nowYDetail) {
				downPosSpTmp = initTouchPosDetail - nowYDetail;	
			} else { 
				downPosSpTmp = nowYDetail - initTouchPosDetail;
			}
			if (downPosSpTmp < 10.0f) {
				isDragedDetail = false;
			} else {
				isInitTapDetail = false;
			}
		}
		
		impactDetail = (nowYDetail - pastYDetail);
		
		if (listLogBG.Count > 0) {
			// Mark checks pull the edges in by 20 % of the banner height and 20 % of the footer
			// height.
			scrollTopTmp = parentDetailTop.transform.position.y + DetailTopHeight / 2 - (DetailTopHeight * 0.2f);
		} else {
			scrollTopTmp = dragLmtTopDetail;
		}
		
		if (listLogBG.Count > 0) {
			scrollBtmTmp =  gachaLogBottom.transform.position.y - gachaLogBottom.transform.localScale.y / 2 + (gachaLogBottom.transform.localScale.y * 0.2f);
		} else {
			scrollBtmTmp = dragLmtBottomDetail;
		}
		
		if (listLogBG.Count > 0) {
			if (dragLmtTopDetail < scrollTopTmp || dragLmtBottomDetail > scrollBtmTmp) {
				if (dragLmtTopDetail > scrollTopTmp + (nowYDetail - pastYDetail)) {
					scrollUpMarkDetail.SetActive(false);
				} else {
					scrollUpMarkDetail.SetActive(true);
				}
				
				if (dragLmtBottomDetail <= scrollBtmTmp + (nowYDetail - pastYDetail)) {
					scrollDownMarkDetail.SetActive(false);
				} else {
					scrollDownMarkDetail.SetActive(true);	
				}
			}
		}
		
		pastYDetail = nowYDetail;
	}
	
	// Update
	private void Update ()
	{
		// Steps through SetList, SetListWait, SetItem, SetItemWait, UpdateMsk and then Update,
		// where it stays. Each wait step moves on once ApiRequest reports the request finished and
		// the flag has been reset.
		switch (scene) {
		case GachaMain.Scene.SetList:												 // ギャチャリスト取得
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			Hashtable requestParam = new Hashtable();
			// The response goes to getRequestGachaList, which builds the gacha content. The state
			// machine itself only waits.
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("gacha.get_gacha", requestParam, this.getRequestGachaList, false);
			scene = Scene.SetListWait;
			
			break;
		case GachaMain.Scene.SetListWait:											// ギャチャリスト取得待ち
			
			// server_request is cleared right after it is seen, so the following item request can
			// raise it again.
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {		// サーバと通信が済んでいる場合
				CommonFunc.Instance().debugLog("scene SetListWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.SetItem;
			}
			
			break;
		case GachaMain.Scene.SetAvatar:											// アバターステータス
			
			// Requests the avatar status and then enters SetItemWait.
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			getServerAvatarStatus ();
			scene = Scene.SetItemWait;
				
			break;
		case GachaMain.Scene.SetAvatarWait:										// アバターステータス待ち
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {		// サーバと通信が済んでいる場合
				CommonFunc.Instance().debugLog("scene SetItemWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.SetItem;
				CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			}
			
			break;
		case GachaMain.Scene.SetItem:									// 倉庫取得
			
			// Requests the user's items. getRequestUserItem stores them in AppUserData.
			getServerUserItem();
			scene = Scene.SetItemWait;
		  	
		  	break;
		  case GachaMain.Scene.SetItemWait:							// 倉庫取得待ち
		  	
		  	if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {		// サーバと通信が済んでいる場合
		  		CommonFunc.Instance().debugLog("scene SetItemWait");
		  		SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
		  		scene = Scene.UpdateMsk;
		  		// Switches off the loading and server objects once the item data is in.
		  		AppManager.GetAppManager().loadAndServerObjActive(false);
		  	}
		  	
			break;
		case GachaMain.Scene.UpdateMsk:											// ロード終了
			
			// Removes the load mask on the frame after the last request, then hands over to the
			// per-frame Update step.
			AppManager.GetAppManager().loadMaskActive(false);
		  	scene = Scene.Update;
		  	
		  	break;
		// Each frame applies tab inertia, places the tab bar, applies detail inertia, then places
		// the detail bar.
		case GachaMain.Scene.Update:											// 更新
		  	
		  	// まずは慣性処理
		  	if (isImpactTab) {
			 	AppGameData appGameData = AppFunc.Instance().getGameData();
				
				float scrollTopTmp;
				if (listTabOn.Count > 0) {
					scrollTopTmp = listTabOn[0].transform.position.y + listTabOn[0].transform.localScale.y / 2;
				} else {
					scrollTopTmp = dragLmtTopTab;
				}
				
				float scrollBtmTmp;
				if (listTabOn.Count > 0) {
					scrollBtmTmp =  listTabOn[listTabOn.Count - 1].transform.position.y - listTabOn[listTabOn.Count - 1].transform.localScale.y / 2;
				} else {
					scrollBtmTmp = dragLmtBottomTab;
				}
				
				// 範囲内かどうか
				if (dragLmtTopTab > scrollTopTmp + impactTab || dragLmtBottomTab < (scrollBtmTmp + impactTab)) {
					if (dragLmtTopTab > scrollTopTmp + impactTab) {
						moveYTab = 0;
					} else {
						moveYTab = scrollBtmTransTab;
					}
				} else {
					moveYTab = tabParent.transform.localPosition.y + impactTab;
					isDragedTab = true;
				}
				
				tabParent.transform.localPosition = new Vector3 (tabParent.transform.localPosition.x, moveYTab, tabParent.transform.localPosition.z);
				
				if (listTabOn.Count > 0) {
					scrollTopTmp = listTabOn[0].transform.position.y + listTabOn[0].transform.localScale.y / 2 - (listTabOn[0].transform.localScale.y * 0.3f);
				} else {
					scrollTopTmp = dragLmtTopTab;
				}
				if (listTabOn.Count > 0) {
					scrollBtmTmp =  listTabOn[listTabOn.Count - 1].transform.position.y - listTabOn[listTabOn.Count - 1].transform.localScale.y / 2 + (listTabOn[listTabOn.Count - 1].transform.localScale.y * 0.3f);
				} else {
					scrollBtmTmp = dragLmtBottomTab;
				}
				if (listTabOn.Count > 0) {			
					if (dragLmtTopTab < scrollTopTmp || dragLmtBottomTab > scrollBtmTmp) {
						if (dragLmtTopTab > scrollTopTmp + impactTab) {
							scrollUpMarkTab.SetActive(false);
						} else {
							scrollUpMarkTab.SetActive(true);
						}
						
						if (dragLmtBottomTab < scrollBtmTmp + impactTab) {
							scrollDownMarkTab.SetActive(false);
						} else {
							scrollDownMarkTab.SetActive(true);
						}
					}
				}
				
				isDragedTab = (pastYTab == nowYTab) ? false : true;
				
				// Moves impactTab toward zero by m_ScaleGUI per frame and stops when it reaches or
				// crosses zero. With a scale of 1 and an impact of 5, it moves 5, 4, 3, 2 and 1
				// and stops on the fifth frame; an impact of 0 stops at once.
				if (impactTab > 0) {
					impactTab -= (1.0f * appGameData.m_ScaleGUI);
					if (impactTab <= 0) {
						isImpactTab = false;
					}
				} else {
					impactTab += (1.0f * appGameData.m_ScaleGUI);
					if (impactTab >= 0) {
						isImpactTab = false;
					}
				}
		  	}
		  	
		  	// スクロールバー移動
		  	float barYTab = 0.0f;
		  	if (listTabOn.Count > 0) {
		  		// The bar drops from its start in proportion to the scroll: viewport height ×
		  		// scroll offset ÷ scroll range. With a range of 80, an offset of 40 and a 400-high
		  		// viewport, it sits 200 below its start. When the tabs fit, the bar stays at its
		  		// start.
		  		float scrollTmp = (listTabOn[0].transform.localScale.y * listTabOn.Count) - scrollBGTabHeight;
		  		if (scrollTmp > 0) {
	  				float mvYTab = tabParent.transform.position.y;
					barYTab = (scrollBGTabHeight * mvYTab) / scrollTmp;
				}
			
				scrollBarTab.transform.position = new Vector3(scrollBarTab.transform.position.x, scrollBarInitPosTab.y - barYTab, scrollBarTab.transform.position.z);
		  	}
		  	
		  	// まずは慣性処理
		  	if (isImpactDetail) {
			 	AppGameData appGameData = AppFunc.Instance().getGameData();
				
				// Refreshed here only for the isDragedDetail comparison below.
				nowYDetail = Input.mousePosition.y;
				
				float scrollTopTmp;
				if (listLogBG.Count > 0) {
					scrollTopTmp = parentDetailTop.transform.position.y + DetailTopHeight / 2;
				} else {
					scrollTopTmp = dragLmtTopDetail;
				}
				
				float scrollBtmTmp;
				if (listLogBG.Count > 0) {
					scrollBtmTmp =  gachaLogBottom.transform.position.y - gachaLogBottom.transform.localScale.y / 2;
				} else {
					scrollBtmTmp = dragLmtBottomDetail;
				}
				
				// 範囲内かどうか
				if (dragLmtTopDetail > scrollTopTmp + impactDetail || dragLmtBottomDetail < (scrollBtmTmp + impactDetail)) {
					if (dragLmtTopDetail > scrollTopTmp + impactDetail) {
						moveYDetail = 0;
					} else {
						moveYDetail = scrollBtmTransDetail;
					}
				} else {
					moveYDetail = detailParent.transform.localPosition.y + impactDetail;
					isDragedDetail = true;
				}
				
				detailParent.transform.localPosition = new Vector3 (detailParent.transform.localPosition.x, moveYDetail, detailParent.transform.localPosition.z);
				
				if (listLogBG.Count > 0) {
					scrollTopTmp = parentDetailTop.transform.position.y + DetailTopHeight / 2 - (DetailTopHeight * 0.2f);
				} else {
					scrollTopTmp = dragLmtTopDetail;
				}
				if (listLogBG.Count > 0) {
					scrollBtmTmp =  gachaLogBottom.transform.position.y - gachaLogBottom.transform.localScale.y / 2 + (gachaLogBottom.transform.localScale.y * 0.2f);
				} else {
					scrollBtmTmp = dragLmtBottomDetail;
				}
				if (listLogBG.Count > 0) {			
					if (dragLmtTopDetail < scrollTopTmp || dragLmtBottomDetail > scrollBtmTmp) {
						if (dragLmtTopDetail > scrollTopTmp + impactDetail) {
							scrollUpMarkDetail.SetActive(false);
						} else {
							scrollUpMarkDetail.SetActive(true);
						}
						
						if (dragLmtBottomDetail <= scrollBtmTmp + impactDetail) {
							scrollDownMarkDetail.SetActive(false);
						} else {
							scrollDownMarkDetail.SetActive(true);
						}
					}
				}
				
				isDragedDetail = (pastYDetail == nowYDetail) ? false : true;
				
				// Same decay rule as the tab inertia.
				if (impactDetail > 0) {
					impactDetail -= (1.0f * appGameData.m_ScaleGUI);
					if (impactDetail <= 0) {
						isImpactDetail = false;
					}
				} else {
					impactDetail += (1.0f * appGameData.m_ScaleGUI);
					if (impactDetail >= 0) {
						isImpactDetail = false;
					}
				}
		  	}
		  	
		  	// スクロールバー移動
		  	float barYDetail = 0.0f;
		  	if (listLogBG.Count > 0) {
		  		// Uses the DetailBGHeight measured by the last setDetail, so the bar range follows
		  		// the current history length.
		  		float scrollTmp = DetailBGHeight - scrollBGDetailHeight;
		  		if (scrollTmp > 0) {
	  				float mvYDetail = detailParent.transform.position.y;
					barYDetail = (scrollBGDetailHeight * mvYDetail) / scrollTmp;
				}
			
				scrollBarDetail.transform.position = new Vector3(scrollBarDetail.transform.position.x, scrollBarInitPosDetail.y - barYDetail, scrollBarDetail.transform.position.z);
		  	}
		  	
		  	break;
		}
	}
	
	#region ギャチャ処理
	// ギャチャデータ取得
	public GachaInfo getGachaInfo (int id)
	{
		// Linear search by id that returns the first match, or a new GachaInfo with id -1 when
		// nothing matches. Callers test id != -1 instead of null.
		GachaInfo tmpInfo = new GachaInfo();
		tmpInfo.id = -1;
		
		foreach (GachaInfo gachaTmp in gachaInfoList) {
			if (gachaTmp.id == id) {
				tmpInfo = gachaTmp;
				break;
			}
		}
		
		return tmpInfo;
	}
	
	// サーバに問い合わせ
	public void getRequestGachaList (ApiRequest.Result result)
	{
		// Callback for gacha.get_gacha. On a transport failure it returns early. On result code 0
		// it replaces gachas, logs and users from the JSON and rebuilds the whole view. Any other
		// code shows an error window whose button reloads the Gacha scene.
		CommonFunc.Instance().debugLog("RequestGachaList");
		
		// サーバとの通信が成功したかどうか
	    if (SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false) {
			return; 
	    }
	    
	    if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {				// サーバーからうまく返ってきたら
			CommonFunc.Instance().debugLog("RequestGachaList ok");
			
			AppGameData appGameData = AppFunc.Instance().getGameData();
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			// MiniJSON returns the object as a dictionary. A missing or null key below leaves the
			// matching list empty after its Clear.
			IDictionary dicTmp =  (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			gachaInfoList.Clear();
			
			if (dicTmp.Contains("gachas")) {
				if (dicTmp["gachas"] != null) {
					IList gachasList = (IList)dicTmp["gachas"];
					appGameData.setGachaInfo(ref gachaInfoList, gachasList);
				}
			}
			
			gachaLogInfoList.Clear();
			
			if (dicTmp.Contains("logs")) {
				if (dicTmp["logs"] != null) {
					IList logList = (IList)dicTmp["logs"];
					appGameData.setGachaLogInfo(ref gachaLogInfoList, logList);
				}
			}
			
			userList.Clear();
			
			if (dicTmp.Contains("users")) {
				if (dicTmp["users"] != null) {
					IList userTmp = (IList)dicTmp["users"];
					appGameData.setOtherUserData(ref userList, userTmp);
				}
			}
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			// Filters first, because setTab reads gachaViewList and setDetail and setBtn read the
			// selection that the filters settle.
			setSelectTab();
		
			setTab();
			
			setDetail();
		
			setBtn();
		}
		else {																								// なんらかのエラーが出たら
			
			// サーバの通信をおわらせる
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);	 //念のためリクエストは切る
			
			// Error path: the window's yes button reloads the Gacha scene, which starts the
			// requests again.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
			button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tempStr = string.Empty;
			
			tempStr = "リスト取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tempStr);
			button3DDlg.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide ();
		        CommonFunc.Instance().changeScene("Gacha");
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(button3DDlg);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	
	// サーバに問い合わせ
	public void getRequestGachaPrizeList (ApiRequest.Result result)
	{
		// Callback for gacha.prize_list. On success it parses items and rarities, either of which
		// may come back empty, and opens the prize window with them. Errors show the same reload
		// window as the list request.
		CommonFunc.Instance().debugLog("RequestGachaPrizeList");
		
		// サーバとの通信が成功したかどうか
	    if (SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false) {
			return; 
	    }
	    
	    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	    
	    if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {				// サーバーからうまく返ってきたら
			CommonFunc.Instance().debugLog("RequestGachaPrizeList ok");
			
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			IDictionary dicTmp =  (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			List<GachaPrizeInfo> prizeList = new List<GachaPrizeInfo>();
			prizeList.Clear();
			
			if (dicTmp.Contains("items")) {
				if (dicTmp["items"] != null) {
					IList itemsList = (IList)dicTmp["items"];
					appGameData.setGachaPrizeInfo(ref prizeList, itemsList);
				}
			}
			
			List<GachaRarityInfo> rarityList = new List<GachaRarityInfo>();
			rarityList.Clear();
			
			if (dicTmp.Contains("rarities")) {
				if (dicTmp["rarities"] != null) {
					IList rarityTmp = (IList)dicTmp["rarities"];
					appGameData.setGachaRarityInfo(ref rarityList, rarityTmp);
				}
			}
			
			// The window is activated, filled and then raised, in the same order as the confirm
			// dialog.
			parentBase.gachaPrize.setActive(true);
			parentBase.gachaPrize.setInfo(prizeList, rarityList);
			parentBase.gachaPrize.Rise();
		}
		else {																								// なんらかのエラーが出たら
			
			// サーバの通信をおわらせる
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);	 //念のためリクエストは切る
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
			button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tempStr = string.Empty;
			
			tempStr = "リスト取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tempStr);
			button3DDlg.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide ();
		        CommonFunc.Instance().changeScene("Gacha");
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(button3DDlg);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}	
	}	
	#endregion
	
	#region Server API
	public void getServerAvatarStatus () 
	{
		// Requests avatar.get_status; the response is handled by getRequestAvatarStatus.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		Hashtable requestParam = new Hashtable();
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("avatar.get_status", requestParam, this.getRequestAvatarStatus, false);
	}
	
	public void getRequestAvatarStatus (ApiRequest.Result result) 
	{
		// On success it updates the user's attributes, sets the selected user to the player, and
		// stores worn and owned avatars when those keys are present.
		CommonFunc.Instance().debugLog("RequestAvatarStatus");
		
		// サーバとの通信が成功したかどうか
	    if (SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false) {
			return; 
	    }
	    
	    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	    
	    if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {				// サーバーからうまく返ってきたら
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			CommonFunc.Instance().debugLog("RequestAvatarStatus ok");
			
			IDictionary dicTmp =  (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			if (dicTmp.Contains("user")) {
				if (dicTmp["user"] != null) {
					IDictionary userTmp = (IDictionary)dicTmp["user"];
					appUserData.setUserAtr(userTmp);
				}
			}
			
			// Runs even when the user key is missing; it then uses whatever user id is already
			// stored.
			appGameData.setSelectUserId(appUserData.m_user.id);
			
			if (dicTmp.Contains("avatar")) {
				if (dicTmp["avatar"] != null) {
					IDictionary avatarTmp = (IDictionary)dicTmp["avatar"];
					appUserData.setWearAvatar(avatarTmp);
				}
			}
			
			if (dicTmp.Contains("item")) {
				if (dicTmp["item"] != null) {
					IList avatarList = (IList)dicTmp["item"];
					appUserData.setHaveAvatar(avatarList);
				}
			}
		}
		else {																								// なんらかのエラーが出たら
			
			// サーバの通信をおわらせる
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
			button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tempStr = string.Empty;
			
			tempStr = "所持アイテム取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tempStr);
			button3DDlg.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide ();
		        CommonFunc.Instance().changeScene("Gacha");
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(button3DDlg);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		
		// The loading indicator is switched off on every path that gets past the transport check.
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// サーバにデータを送信
	public void getServerUserItem() {
		// Requests user.get_item with a fixed id parameter; the response goes to
		// getRequestUserItem.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		Hashtable requestParam = new Hashtable();
		int page_no = 0;
		
		requestParam.Add("id", "11");
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.get_item", requestParam, this.getRequestUserItem, false);
	}
	
	// サーバに問い合わせ
	public void getRequestUserItem (ApiRequest.Result result)
	{
		// On success it stores the warehouse, crops, objects and support items that are present in
		// the response. On a server error the dialog's button clears the home kind and loads
		// myHome instead of reloading this screen.
		CommonFunc.Instance().debugLog("RequestAvatarItem");
		
		// サーバとの通信が成功したかどうか
	    if (SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false) {
			return; 
	    }
	    
	    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	    
	    if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {				// サーバーからうまく返ってきたら
			
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			CommonFunc.Instance().debugLog("RequestPossData ok");
			
			IDictionary dicTmp =  (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			if (dicTmp.Contains("user")) {
				if (dicTmp["user"] != null) {
					IDictionary userTmp = (IDictionary)dicTmp["user"];
					appUserData.setUserWarehouse(userTmp);
				}
			}
			
			if (dicTmp.Contains("crop")) {
				if (dicTmp["crop"] != null) {
					IList cropList = (IList)dicTmp["crop"];
					appUserData.setHaveCrop(cropList);
				}
			}
			
			if (dicTmp.Contains("object")) {
				if (dicTmp["object"] != null) {
					IList objectList = (IList)dicTmp["object"];
					appUserData.setHaveObject(objectList);
				}
			}
			
			if (dicTmp.Contains("support_item")) {
				if (dicTmp["support_item"] != null) {
					IList supportItemList = (IList)dicTmp["support_item"];
					appUserData.setItem(supportItemList);
				}
			}
		}
		else {																								// なんらかのエラーが出たら
			
			// サーバの通信をおわらせる
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> button3DDlg;
			button3DDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tempStr = string.Empty;
			
			tempStr = "所持アイテム取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tempStr);
			button3DDlg.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide ();
				AppFunc.Instance().getGameData().setHomeKind(HomeKind.None);
		        CommonFunc.Instance().changeScene("myHome");
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(button3DDlg);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	#endregion
	
	/// <summary>
	/// Steps of the Update state machine, listed in the order the screen runs through them from
	/// SetList to Update.
	/// </summary>
	public enum Scene
	{
		SetList,
		SetListWait,
		SetAvatar,
		SetAvatarWait,
		SetItem,
		SetItemWait,
		UpdateMsk,
  		Update
	}
}
