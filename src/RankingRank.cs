/*
 * Builds and runs a ranking detail screen: a scrollable list of ranked players or pairs with tabs,
 * a period label and buttons to other screens. Instantiate creates the component inactive.
 * setActive(true) runs InitView, which packs the GUI images into one atlas and creates the fixed
 * widgets; setActive(false) destroys them. While active, Update walks scene through a ranking.list
 * request and then a ranking.ranking request, whose callback fills the data and result fields and
 * calls setList to rebuild the rows. OnListDrag, setMove and the inertia step in Update share
 * pastY, nowY, impact and scrollBtmTrans to move and clamp listParent.
 */
using UnityEngine;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System;

public class RankingRank : MonoBehaviour
{
	#region variable

	/// <summary>
	/// Steps of the Update state machine, in the order Update walks them. Ranking sends
	/// ranking.list and RankingWait polls the request flag. SetList sends ranking.ranking and
	/// SetListWait polls again. UpdateMsk hides the load mask for one frame, and Update then runs
	/// inertia and the scroll bar every frame. OnTabTap jumps back to SetList, so a tab change
	/// refetches only the ranking rows.
	/// </summary>
	public enum Scene {
		Ranking,
		RankingWait,
		SetList,
		SetListWait,
		UpdateMsk,
		Update
	}
	
	public bool maskFlag;										//!< マスクフラグ
	/// <summary>
	/// Init sets this to Ranking, and OnRank sets it to Ranking again right after reopening the
	/// screen, so an opening starts with both server requests in Update.
	/// </summary>
	public Scene scene;											//!< シーン判定用.

	/// <summary>
	/// Starts as a fraction of the screen width and is turned into screen units by Init; for
	/// example 0.61099 on a 1000-unit wide screen gives 610.99. Row widths are scaled to this
	/// value, so running Init twice would scale the whole list again.
	/// </summary>
	public float scrollBGWidth = 0.61099f;						//!< 子カテゴリスクロールエリアの大きさ.
	/// <summary>
	/// Visible height of the scroll window after Init scales it, for example 0.6905 × 1000 = 690.5.
	/// setList, the drag code and the scroll bar all use it as the window height when they clamp
	/// and measure the list.
	/// </summary>
	public float scrollBGHeight = 0.6905f;						//!< 子カテゴリスクロールエリアの大きさ.
	/// <summary>
	/// Pieces of the scroll window background, passed with parentScrollBG and matScrollBG to
	/// setOnePlanePopWindow when InitView builds the scroll area.
	/// </summary>
	public List<GameObject> scrollBGs;							//!< スクロール背景のパーツオブジェクト管理用配列
	public GameObject	parentScrollBG;							//!< スクロール背景のルートオブジェクト
	public Material		matScrollBG;
	/// <summary>
	/// Display rows built by setRankingList from userResultList or coupleResultList. Row i here
	/// matches entry i of listBase, listOwn, listRankIcon, listRankNum, listName0, listScore and
	/// listNameLink0, which the row builders append to once per row.
	/// </summary>
	private List<RankingRanking> rankRankingList;				// ランキングリスト.

	#endregion

	// GUI用
	#region use for GUI

	public RankingBase				parentBase	{ get; private set; }	//!< 親クラス
	public GameObject				GUI			{ get; private set; }	//!< GUI表示用
	public GameObject				background	{ get; private set; }	//!< 背景
	public GameObject				banner		{ get; private set; }	//!< バナー
	public GameObject				title		{ get; private set; }	//!< 現在の順位表示
	public GameObject				period		{ get; private set; }	//!< 集計期間
	public GameObject				periodBG	{ get; private set; }	//!< 集計期間背景
	public GameObject				explainText { get; private set; }	//!< 説明文
	public GameObject				windowTextObj { get; private set; }	//!< リスト中央テキスト
	
	public GameObject				backBtn		{ get; private set; }	//!< 戻るボタン
	public GameObject				rankBtn		{ get; private set; }	//!< ランキングボタン
	public GameObject				ruleBtn		{ get; private set; }	//!< ルールボタン
	public GameObject				prizeBtn	{ get; private set; }	//!< 景品ボタン
	public GameObject				resultBtn	{ get; private set; }	//!< 結果ボタン
	public GameObject				eventPopBtn { get; private set; }	//!< イベントポップボタン
	public GameObject				rewardIcon	{ get; private set; }	//!< 報酬アイコン
	public GameObject				entryBtn	{ get; private set; }	//!< エントリーリストボタン
	public GameObject				voteBtn		{ get; private set; }	//!< 投票ボタン
	public GameObject				voteEntryBtn{ get; private set; }	//!< 投票はエントリー下
	public GameObject				shopBtn		{ get; private set; }	//!< ショップボタン
	public GameObject				gachaBtn	{ get; private set; }	//!< ガチャボタン
	
	public GameObject				listTitle	{ get; private set; }	//!< リストタイトル表示
	public GameObject				updateTime	{ get; private set; }	//!< 更新日時
	public List<GameObject>			tabList		{ get; private set; }	//!< タブリスト
	public GameObject				scrollBarList{ get; private set; }	//!< リストスクロールバー
	public GameObject				scrollUpMark{ get; private set; }	//!< 上スクロールマーク
	public GameObject				scrollDownMark{ get; private set; }	//!< 下スクロールマーク
	public GameObject				listParent	{ get; private set; }	//!< リスト表示用
	public GameObject				tabParent	{ get; private set; }	//!< リスト表示用
	public GameObject				listNumberParent { get; private set; }	//!< リスト順位フォント表示用
	/// <summary>
	/// Empty text created once in InitView; its job here is to supply baseTextMaterial, which the
	/// later text objects share.
	/// </summary>
	public GameObject				nullObj;							//!< 空文字列オブジェクト
	public List<GameObject>			listBase	{ get; private set; }	//!< リストベース
	public List<GameObject>			listRank	{ get; private set; }	//!< リスト順位
	public List<GameObject>			listName0	{ get; private set; }	//!< リストユーザーネーム0
	public List<GameObject>			listName1	{ get; private set; }	//!< リストユーザーネーム1
	public List<GameObject>			listScore	{ get; private set; }	//!< リスト獲得点
	public List<GameObject>			listNameLink0	{ get; private set; }	//!< 名前リンク0
	public List<GameObject>			listNameLink1	{ get; private set; }	//!< 名前リンク1
	public List<GameObject>			listRankIcon	{ get; private set; }	//!< 順位アイコン
	public List<GameObject>			listOwn	{ get; private set; }	//!< 自分のいる段アイコン
	public List<GameObject>			listFaceBG0	{ get; private set; }	//!< アバターの背景0
	public List<GameObject>			listFaceBG1	{ get; private set; }	//!< アバターの背景1
	public List<GameObject>			listFace0	{ get; private set; }	//!< 自分のアバター0
	public List<GameObject>			listFace1	{ get; private set; }	//!< 自分のアバター1
	/// <summary>
	/// Rank digit objects, one per row. setList clears this list, while the objects themselves live
	/// under listNumberParent, which setList destroys and recreates.
	/// </summary>
	public List<NumberFontTexture>	listRankNum	{ get; private set; }	//!< リスト順位

	public GameObject	explainListText	{ get; private set; }	//!< 説明文.

	/// <summary>
	/// Set by OnListDrag once the finger has really moved the list. OnListTap reads it so the
	/// release that ends a scroll does not also open a profile.
	/// </summary>
	public bool isDraged { get; private set; }	//!< ドラッグしているかのフラグ
	/// <summary>
	/// Local y that the drag, setMove and inertia steps write into listParent. 0 leaves the first
	/// row at the top of the window, and scrollBtmTrans leaves the last row at the bottom.
	/// </summary>
	public float moveY { get; private set; }	//!< 移動距離
	public float initPosY { get; private set; } //!< リスト初期位置

	/// <summary>
	/// Mouse y from the previous drag event. Each OnListDrag moves the list by nowY - pastY and
	/// then stores nowY here, so OnListDown resets it at the start of every touch.
	/// </summary>
	public float pastY { get; private set; }	//!< 保持位置
	/// <summary>
	/// World y of the window's top edge, set in setList as the scroll area centre plus half of
	/// scrollBGHeight; dragLmtBottom is the same centre minus half.
	/// </summary>
	public float dragLmtTop { get; private set; }	//!< ドラッグ制限の上の線のy座標
	public float dragLmtBottom { get; private set; }//!< ドラッグ制限の下の線のy座標

	public float nowY { get; private set; }		//!< 現座標
	/// <summary>
	/// Mouse y at OnListDown, used to tell a tap from a drag. OnListDrag keeps isDraged false
	/// within 10 pixels of it while isInitTap holds, and OnListTap rejects releases more than a
	/// tenth of the screen height away.
	/// </summary>
	public float initTouchPos;						//!< 初めてタッチしたスクロール内のリストの場所
	public bool isInitTap;							//!< 初回タップ判定.
	
	/// <summary>
	/// Last per-event drag delta in pixels. After OnListUp sets isImpact, Update adds it to the
	/// list position each frame and moves it one m_ScaleGUI step toward zero until it reaches or
	/// passes zero.
	/// </summary>
	public float impact;							//!< 衝撃値(慣性)
	public bool isImpact;							//!< 慣性フラグ.

	/// <summary>
	/// Largest allowed local y of listParent: total row height minus window height, floored at 0.
	/// With 10 rows of 100 units in a 600-unit window it is 1000 - 600 = 400. With 4 such rows it
	/// would be -200 and becomes 0, so the list cannot scroll.
	/// </summary>
	public float scrollBtmTrans;					//!< マスク可能最下部までのスクロール値.
	/// <summary>
	/// World position of the scroll bar at the top-right corner of the window, captured in
	/// InitView. Update moves the bar down from this point as the list scrolls.
	/// </summary>
	public Vector3 scrollBarInitPos;				//!< スクロールのバーの初期位置.

	/// <summary>
	/// Resource paths packed into the atlas. A path's position in this array is the index that the
	/// returnArray values in this file refer to; for example 34 is the long underline, and 40 and
	/// 41 are the two single-row frames.
	/// </summary>
	public string[] textureImagePaths;				//!< テクスチャまとめられていない画像パス
	public Texture2D[] texBase;						//!< テクスチャ
	public Texture2D texMain;						//!< 背景画像群
	/// <summary>
	/// UV rects returned by PackTextures, one per entry of textureImagePaths and in the same order,
	/// so rectUVs[i] locates image i inside texMain.
	/// </summary>
	public Rect[] rectUVs;							//!< パーツ単位のUVのRect配列
	public Material baseMaterial;					//!< ベースマテリアル
	public Material baseTextMaterial;				//!< テキストマテリアル

	/// <summary>
	/// Info lists filled from ranking.list. setList uses them to find the banner image whose id
	/// equals m_rankingId.
	/// </summary>
	public List<RankingRegularInfo> rankRegularInfoList;	//!< 通常ランキングのお知らせリスト
	public List<RankingSpecialInfo> rankSpecialInfoList;	//!< 特別ランキングのお知らせリスト
	/// <summary>
	/// Filled from the ranking block of ranking.ranking. m_rankingRSKind decides which of the two
	/// is read for unit, times, status and interval.
	/// </summary>
	public RankingRegularData rankRegularData;				//!< 通常ランキングのデータ
	public RankingSpecialData rankSpecialData;				//!< 特別ランキングのデータ
	/// <summary>
	/// Result lists from ranking.ranking. Only the one matching the unit is filled; both are
	/// cleared at the start of every response.
	/// </summary>
	public List<RankingUserResult> userResultList;			//!< 個人ランキングの結果リスト
	public List<RankingCoupleResult> coupleResultList;		//!< コンビランキングの結果リスト
	/// <summary>
	/// Users from the users field. The row builders match entries by userId to draw avatars, and
	/// rows with no match get none.
	/// </summary>
	public List<OtherUserData> userList;					// 他ユーザー.
	public string windowText;				//!< リスト中央に表示するテキスト
	/// <summary>
	/// Reset to 0 by each successful ranking.ranking response and then set from its error field.
	/// setWindowText maps 1, 2 and 3 to messages and treats any other value as success.
	/// </summary>
	public int errorCode;					//!< エラーコード
	/// <summary>
	/// Written only when a response has a reward field, so a response without one keeps the
	/// previous value. setReward shows the reward icon only when this flag and the result button
	/// are both on.
	/// </summary>
	public bool rewardFlag;					//!< 報酬フラグ

	/// <summary>
	/// Index of the row holding the current user, or -1 when setList found none; setMove returns
	/// early on -1.
	/// </summary>
	public int ownIdx;						//!< 自分のいるワッケ
	
	public int columnCnt = 1;				//!< 可変の列数
	public int fontSize = 60;						//!< 文字一文字のサイズ
	public int fontSizeCouple = 60;						//!< 文字一文字のサイズ

	public bool initCreateFlag = true;		//!< 初回表示用.

	#endregion

	#region instance

	/// <summary>
	/// Creates a RankingRank object under the parent's GUI and runs Init, which switches it off.
	/// Nothing is drawn or fetched until setActive(true).
	/// </summary>
	public static RankingRank Instantiate(RankingBase parent)
	{
		GameObject tObject = new GameObject("RankingRank");
		tObject.transform.parent = parent.GUI.transform;
		tObject.AddComponent<RankingRank>();

		tObject.GetComponent<RankingRank>().Init(parent);

		return tObject.GetComponent<RankingRank>();
	}

	/// <summary>
	/// Prepares empty collections and data holders so later code can Clear and Add without null
	/// checks. It leaves the object inactive, with scene at Ranking, so its first active Update
	/// sends ranking.list.
	/// </summary>
	public void Init(RankingBase parent)
	{
		// Converts the fractional sizes to screen units in place; this is the only place they are
		// converted.
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1f);
		scene = Scene.Ranking;
		parentBase = parent;
		tabList = new List<GameObject> ();
		listBase = new List<GameObject>();
		listRank = new List<GameObject>();
		listName0 = new List<GameObject>();
		listName1 = new List<GameObject>();
		listScore = new List<GameObject>();
		listNameLink0 = new List<GameObject>();
		listNameLink1 = new List<GameObject>();
		listRankIcon = new List<GameObject>();
		listOwn = new List<GameObject>();
		listFaceBG0 = new List<GameObject>();
		listFaceBG1 = new List<GameObject>();
		listFace0 = new List<GameObject>();
		listFace1 = new List<GameObject>();
		listRankNum = new List<NumberFontTexture>();
		rankRankingList = new List<RankingRanking>();
		rankRegularData = new RankingRegularData();
		rankSpecialData = new RankingSpecialData();
		rankRegularInfoList = new List<RankingRegularInfo>();
		rankSpecialInfoList = new List<RankingSpecialInfo>();
		userResultList = new List<RankingUserResult>();
		coupleResultList = new List<RankingCoupleResult>();
		userList = new List<OtherUserData> ();
		gameObject.SetActive( false );
	}

	/// <summary>オブジェクト削除.</summary>
	public void OnDestroy()
	{
		// Material, Textureの明示的削除
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		setActive( false );
	}

	/// <summary>
	/// Deactivating tears down everything InitView built: the atlas texture, both materials, the
	/// tab and list parents and the GUI root. Activating rebuilds all of it through InitView, so
	/// each opening starts from fresh objects. Both branches re-enable the short menu.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive( isActive );
	
		if( !isActive )
		{
			// Material, Textureの明示的削除
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );

			// Destroying the Tab and List parents also removes every tab and row object under
			// them.
			Destroy ( tabParent );
			Destroy( listParent );
			Destroy( GUI );
			parentBase.shortMenu.shortMenuActive( true, false );
		}
		else
		{
			InitView();
			
			// Lets Unity free assets that nothing references any more, such as textures left from
			// the previous build.
			Resources.UnloadUnusedAssets();

			// Hides the loading indicator that opening handlers such as OnRank switch on before
			// they call this.
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

			parentBase.shortMenu.shortMenuActive( true, false );
		}
	}

	#endregion

	#region editor

	/// <summary>
	/// Builds the fixed screen parts in a set order: parents, texture atlas and material,
	/// background, texts, scroll area, scroll marks, banner, buttons, period and reward parts, then
	/// the tabs. Many placements read the position or scale of an earlier object, so a part must be
	/// created after the parts it aligns to.
	/// </summary>
	public void InitView()
	{
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Ranking;
		AppGameData	gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase>		listText	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		listTex		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3							position	= new Vector3( 0.0f, 0.0f, 0.0f );
		
		// GUI is the root that setActive(false) destroys. List and Tab have their own parents, so
		// setList can move or rebuild the rows and setTab can rebuild the tabs without touching
		// the rest.
		GUI									= new GameObject( "GUI" );
		GUI.transform.parent				= transform;

		listParent							= new GameObject( "List" );
		listParent.transform.parent			= GUI.transform;

		tabParent						= new GameObject( "Tab" );
		tabParent.transform.parent			= GUI.transform;

		parentScrollBG = new GameObject("parentScrollBG");		//!< スクロール背景のルートオブジェクト
		parentScrollBG.transform.parent = GUI.transform;

		
		listNumberParent							= new GameObject( "Number" );
		listNumberParent.transform.parent			= listParent.transform;
		
		initCreateFlag = false;


		//テクスチャリスト作成
		textureImagePaths = new string[]
		{
			#region テクスチャパス文

			"Image/GUI/Window/window_041",		//窓
			"Image/null",										//リスト背景
			"Image/GUI/Item/banner_null",						//ランキング用バナー
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			
			"Image/GUI/Item/scrollMark",			//スクロールマーク
			
			"Image/GUI/Button/button_213_0",		//戻る
			"Image/GUI/Button/button_213_1",
			"Image/GUI/Button/button_209_0",		//ランキング
			"Image/GUI/Button/button_209_1",
			"Image/GUI/Button/button_210_0",		//ルール
			"Image/GUI/Button/button_210_1",
			"Image/GUI/Button/button_211_0",		//景品
			"Image/GUI/Button/button_211_1",
			"Image/GUI/Button/button_204_0",		//結果
			"Image/GUI/Button/button_204_1",
			"Image/GUI/Button/button_212_0",
			"Image/GUI/Button/button_212_1",
			"Image/GUI/Button/button_214_0",
			"Image/GUI/Button/button_214_1",
			"Image/GUI/Button/button_335_0",
			"Image/GUI/Button/button_335_1",
			"Image/GUI/Button/button_138_0",
			"Image/GUI/Button/button_138_1",
			"Image/GUI/Button/button_184_0",
			"Image/GUI/Button/button_184_1",
			"Image/GUI/Button/button_106_0",
			"Image/GUI/Button/button_106_1",

			"Image/GUI/Tab/tab_062_0",
			"Image/GUI/Tab/tab_062_1",
			"Image/GUI/Tab/tab_063_0",
			"Image/GUI/Tab/tab_063_1",
			"Image/GUI/Tab/tab_064_0",
			"Image/GUI/Tab/tab_064_1",

			"Image/GUI/Parts/parts_091",		//長い下線 リストタイトル下
			"Image/GUI/Parts/parts_099",		//期間背景
			
			"Image/GUI/Icon/icon_015",			//報酬アイコン

			"Image/null",			// 空テキスト

			"Image/GUI/Button/button_218_0",
			"Image/GUI/Button/button_218_1",

			"Image/GUI/Parts/parts_ranking_frame1",	//ノーマルリスト1
			"Image/GUI/Parts/parts_ranking_frame2",	//ノーマルリスト2
			"Image/GUI/Parts/parts_ranking_frame3",	//自分のいる段の画像
			
			"Image/GUI/Icon/icon_ranking_1",			//1位のアイコン
			"Image/GUI/Icon/icon_ranking_2",			//2位のアイコン
			"Image/GUI/Icon/icon_ranking_3",			//3位のアイコン

			"Image/GUI/Parts/parts_017",			// アバター背景
			
			"Image/GUI/Parts/parts_ranking_frame4",	//ペアリスト1
			"Image/GUI/Parts/parts_ranking_frame5",	//ペアリスト2
			"Image/GUI/Parts/parts_ranking_frame6",	//自分のいるペアリスト1
			"Image/GUI/Parts/parts_ranking_frame7",	//自分のいるペアリスト2
			"Image/GUI/Parts/parts_ranking_frame8",

			#endregion
		};
		
		// 画像パス文字列から画像を取得して配列に格納する
		texBase = new Texture2D[ textureImagePaths.Length ];
		// Loads each path in order, so texBase[i] lines up with textureImagePaths[i]. That order
		// carries through to the atlas rects.
		for( int i = 0; i < textureImagePaths.Length; i++ ) {
			texBase[ i ] = (Texture2D)Resources.Load( textureImagePaths[ i ] );
		}
		
		// テクスチャに含まれていないテクスチャがある場合、テクスチャ化する
		texMain	= new Texture2D( 0, 0 );
		// Packs every loaded texture into texMain with 1 pixel of padding and a 4096 maximum size.
		// The returned rects are in 0..1 UV space, one per input texture.
		rectUVs	= texMain.PackTextures( texBase, 1, 4096, false );
		
		// テクスチャからマテリアルを生成
		baseMaterial	= new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture	= texMain;
		baseMaterial.color			= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		
		// 読み込んだテクスチャを削除
		for( int i = 0; i < textureImagePaths.Length; i++ ) {
			// Dropping the references after packing lets the source textures be collected, because
			// texMain already holds their pixels.
			texBase[ i ] = null;
		}
		System.GC.Collect();
		
		// returnArray starts as a single zero, so the first lookup below picks index 0, the
		// window_041 path, for the background.
		Rect[]	returnUV	= new Rect[1];
		int[]	returnArray	= new int[1];
		
		// 背景
		returnUV	= CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
		background	= GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 10.0f ),
			returnUV,
			textureImagePaths[ returnArray[0] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Layer 2 is Unity's built-in Ignore Raycast layer. Backgrounds, texts and decorations go
		// there, while buttons, tabs and rows keep the default layer.
		background.layer				= 2;
		background.transform.parent		= GUI.transform;
		// From here on, baseMaterial names the material that the background's renderer uses, so
		// the later widgets and the Destroy calls in setActive and OnDestroy work on that one.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// 空文字列リスト
		nullObj = GUI3DTextBase.Instantiate(
			0, string.Empty, position, TextAnchor.MiddleCenter, TextAlignment.Center,
			10, Color.black, listText, null
			);
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;
		// Same step for text: baseTextMaterial becomes the material of the empty text's renderer
		// and is handed to later texts.
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;


		int textSize = 58;
		string text = "現在の順位";

		// 現在の順位のテキスト
		title = GUI3DTextBase.Instantiate(
			0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center,
			textSize, Color.black, listText, null
			);
		title.transform.position = background.transform.position;
		// Moves the title to the background's bottom-left corner, then up and right by fractions
		// of its size. With a 1000 × 800 background it ends 510.1 right and 658.32 up from that
		// corner.
		title.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, -0.0001f);
		float transX = background.transform.localScale.x * 0.5101f;
		float transY = background.transform.localScale.y * 0.8229f;
		title.transform.Translate(transX, transY, 0);
		title.layer = 2;
		title.transform.parent = GUI.transform;

		textSize = 38;
		text = "集計(2014/05/30 00:00)";

		// 更新 Day の テキスト
		updateTime = GUI3DTextBase.Instantiate(
			0, text, position, TextAnchor.MiddleRight, TextAlignment.Right,
			textSize, Color.black, listText, null
			);
		updateTime.transform.position = background.transform.position;
		updateTime.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, -0.0001f);
		transX = background.transform.localScale.x * 0.8133f;
		transY = background.transform.localScale.y * 0.8229f;
		updateTime.transform.Translate(transX, transY, 0);
		updateTime.layer = 2;
		updateTime.transform.parent = GUI.transform;
		updateTime.SetActive ( false );

		// リストスクロール
		listTex.onDown = OnListDown;
		listTex.onDrag = OnListDrag;
		listTex.onUp = OnListUp;
		
		AppTextureData t_textureData = AppFunc.Instance().getTextureData();
		// Builds the scroll window background from the parts_090 image at scrollBGWidth ×
		// scrollBGHeight under parentScrollBG, using matScrollBG and point filtering.
		CommonFunc.Instance().setOnePlanePopWindow(
			t_textureData.scrollPath["parts_090"],
			t_textureData.scrollTexture["parts_090"],
			scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, gameData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, listTex );
		
		// Places the scroll window. The rows, tabs, marks, period parts and centre texts below are
		// positioned relative to this point.
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition
			( new Vector3( 0.5101f, 0.4445f, 15.0f ) );


		// Clears the scroll handlers so the decorations created next do not scroll the list.
		listTex.onDown = null;
		listTex.onDrag = null;
		listTex.onUp = null;

		// リストタイトル( 長い下線 )
		returnUV = new Rect[1];
		// Index 34 is parts_091, the long underline under the list title.
		returnArray = new int[] {34};
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		listTitle = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[returnArray[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		listTitle.transform.position = new Vector3( parentScrollBG.transform.position.x,
		                                    parentScrollBG.transform.position.y, background.transform.position.z );
		// Moves up by half the window height minus half the title's own height, so its top edge
		// sits on the window's top edge. For example, with a 690.5 window and a 20-high part the
		// move is 335.25.
		listTitle.transform.Translate( 0, scrollBGHeight / 2 - listTitle.transform.localScale.y / 2, -0.0001f);
		listTitle.layer				= 2;
		listTitle.transform.parent	= GUI.transform;
		listTitle.SetActive ( false );

		// スクロール上
		returnUV = new Rect[1];
		returnArray = new int[] {3};
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		scrollUpMark = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[returnArray[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		scrollUpMark.transform.position = new Vector3( parentScrollBG.transform.position.x,
		                                            parentScrollBG.transform.position.y, background.transform.position.z );
		// The up mark uses image 3 and sits with its top edge on the window's top edge, like the
		// list title.
		scrollUpMark.transform.Translate( 0, scrollBGHeight / 2 - scrollUpMark.transform.localScale.y / 2, -0.0001f);
		scrollUpMark.layer				= 2;
		scrollUpMark.transform.parent	= GUI.transform;
		scrollUpMark.SetActive ( false );

		// スクロール下
		returnUV = new Rect[1];
		returnArray = new int[] {4};
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		scrollDownMark = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[returnArray[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		scrollDownMark.transform.position = new Vector3( parentScrollBG.transform.position.x,
		                                              parentScrollBG.transform.position.y, background.transform.position.z );
		// The down mark uses image 4 and sits with its bottom edge on the window's bottom edge.
		scrollDownMark.transform.Translate( 0, -scrollBGHeight / 2 + scrollDownMark.transform.localScale.y / 2, -0.0001f);
		scrollDownMark.layer				= 2;
		scrollDownMark.transform.parent	= GUI.transform;
		scrollDownMark.SetActive ( false );

		// スクロールバー
		returnUV = new Rect[1];
		returnArray = new int[] {5};
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		scrollBarList	= GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[returnArray[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
                                                            false
			);
		scrollBarList.transform.position = new Vector3( parentScrollBG.transform.position.x,
		                                            parentScrollBG.transform.position.y, background.transform.position.z );
		// Centres the scroll bar on the window's top-right corner; Update then slides it down
		// along the right edge.
		scrollBarList.transform.Translate( scrollBGWidth / 2, scrollBGHeight / 2, -0.0001f);

		scrollBarList.transform.parent	= GUI.transform;
		scrollBarList.layer				= 2;
		scrollBarList.SetActive ( false );
		// This start position is the reference for every later scroll bar move in Update.
		scrollBarInitPos = scrollBarList.transform.position;

		// バナー
		returnArray = new int[] { 2 };
		returnUV = new Rect[1];
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		banner	= GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[0] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Scales the banner to 80%, then shifts it right and down by half its size, so its
		// top-left corner lands on the point setGUI3DPosition gives for (0, 1).
		banner.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3(0.0f, 1.0f, background.transform.position.z) );
		banner.transform.localScale = new Vector3(banner.transform.localScale.x * 0.8f, banner.transform.localScale.y * 0.8f, banner.transform.localScale.z);

		banner.transform.Translate( banner.transform.localScale.x / 2 , -banner.transform.localScale.y / 2, -0.0001f );
		banner.layer				= 2;
		banner.transform.parent		= GUI.transform;
		
		// 戻るボタン
		listTex.onDown		= OnBtnDown;
		listTex.onUp		= OnBtnUp;
		listTex.onExit		= OnBtnExit;
		listTex.onUpAsButton = OnList;	// ランキングリストへ戻る
		
		returnUV = new Rect[2];
		returnArray = new int[] { 6, 7 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		this.backBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Moves the back button left and down by half its size from the (1, 1) point, so its
		// top-right corner is on that point.
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 1.0f, 1.0f, background.transform.position.z ) );
		backBtn.transform.Translate( -backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f );
		backBtn.transform.parent = GUI.transform;

		
		// 結果ボタン
		listTex.onUpAsButton = OnResult;
		
		returnUV = new Rect[2];
		returnArray = new int[] { 14, 15 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		this.resultBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Places the result button directly left of the back button with their edges touching. For
		// example, widths of 100 and 120 put its centre 110 to the left.
		resultBtn.transform.position = backBtn.transform.position;
		resultBtn.transform.Translate (-backBtn.transform.localScale.x / 2 - resultBtn.transform.localScale.x / 2, 0, 0);
		resultBtn.transform.parent = GUI.transform;

		// 通常ランキングなら
		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			returnArray = new int[] {16,17};
			returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
			resultBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects (returnUV);
			resultBtn.GetComponent<GUI3DTextureBase>().ChangeTexture (0);
		}
		
		// 景品ボタン
		listTex.onUpAsButton = OnPrize;
		
		returnUV = new Rect[2];
		returnArray = new int[] { 12, 13 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		this.prizeBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// The prize button sits left of the result button, and the rule button left of the prize
		// button. Positions are chained even while a button is hidden, so hiding one leaves a gap
		// instead of shifting the others.
		prizeBtn.transform.position = resultBtn.transform.position;
		prizeBtn.transform.Translate (-resultBtn.transform.localScale.x / 2 - prizeBtn.transform.localScale.x / 2, 0, 0);
		prizeBtn.transform.parent = GUI.transform;
		prizeBtn.SetActive ( false );


		// ルールボタン
		listTex.onUpAsButton = OnRule;
		
		returnUV = new Rect[2];
		returnArray = new int[] { 10, 11 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		this.ruleBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		ruleBtn.transform.position = prizeBtn.transform.position;
		ruleBtn.transform.Translate (-prizeBtn.transform.localScale.x / 2 - ruleBtn.transform.localScale.x / 2, 0, 0);
		ruleBtn.transform.parent = GUI.transform;

		// イベントポップボタン
		listTex.onUpAsButton = OnPopup;
		returnArray = new int[] { 26, 27 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		this.eventPopBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		// Puts the event button just right of the banner, with their top edges aligned.
		eventPopBtn.transform.position = banner.transform.position;
		transX = banner.transform.localScale.x / 2 + eventPopBtn.transform.localScale.x / 2;
		transY = banner.transform.localScale.y / 2 - eventPopBtn.transform.localScale.y / 2;

		eventPopBtn.transform.Translate ( transX, transY, 0 );
		eventPopBtn.transform.parent = GUI.transform;
		eventPopBtn.SetActive ( false );

		// ガチャボタン
		listTex.onUpAsButton = OnGacha ;
		returnArray = new int[] { 24, 25 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		gachaBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		// Puts the gacha button under the back button, right edges aligned; the shop button goes
		// under the gacha button the same way.
		gachaBtn.transform.position = backBtn.transform.position;
		transX = backBtn.transform.localScale.x / 2 - gachaBtn.transform.localScale.x / 2;
		transY = -backBtn.transform.localScale.y / 2 - gachaBtn.transform.localScale.y / 2;
		gachaBtn.transform.Translate ( transX, transY, 0 );
		gachaBtn.transform.parent = GUI.transform;
		gachaBtn.SetActive ( false );

		// ショップボタン
		listTex.onUpAsButton = OnShop;
		returnArray = new int[] { 22, 23 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		shopBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		shopBtn.transform.position = gachaBtn.transform.position;
		transX = gachaBtn.transform.localScale.x / 2 - shopBtn.transform.localScale.x / 2;
		transY = -gachaBtn.transform.localScale.y / 2 - shopBtn.transform.localScale.y / 2;
		shopBtn.transform.Translate ( transX, transY, 0 );
		shopBtn.transform.parent = GUI.transform;
		shopBtn.SetActive ( false );


		// 投票・応募一覧ボタン
		listTex.onUpAsButton = OnVote;

		
		returnUV = new Rect[2];
		returnArray = new int[] { 20, 21 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		this.voteBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Puts the vote button's right edge on the right screen edge at the height given for 0.2;
		// setVote decides whether it is shown.
		voteBtn.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3(1.0f, 0.2f, background.transform.position.z) );
		voteBtn.transform.Translate (-voteBtn.transform.localScale.x / 2, 0, -0.0001f);
		voteBtn.transform.parent = GUI.transform;
		voteBtn.SetActive ( false );
		
		returnUV = new Rect[2];
		returnArray = new int[] { 18, 19 };
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		voteEntryBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[ returnArray[ 0 ] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		// The button with images 18 and 19 sits right-aligned directly above the vote button.
		voteEntryBtn.transform.position = voteBtn.transform.position;
		transX = voteBtn.transform.localScale.x / 2 - voteEntryBtn.transform.localScale.x / 2; 
		transY = voteBtn.transform.localScale.y / 2 + voteEntryBtn.transform.localScale.y / 2;
		voteEntryBtn.transform.Translate (transX, transY, 0);
		voteEntryBtn.transform.parent = GUI.transform;
		voteEntryBtn.SetActive ( false );

		// Clears all button handlers so the texts and period parts created next do not react to
		// touches through listTex.
		listTex.onDown			= null;
		listTex.onUp			= null;
		listTex.onExit			= null;
		listTex.onUpAsButton = null;
		
		// リストの中央に表示するテキスト
		textSize = 56;
		text = string.Empty;
		
		this.windowTextObj = GUI3DTextBase.Instantiate( 0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center,
		                                               textSize, Color.black, listText );
		// The centre message sits at the middle of the scroll window, slightly in front of it;
		// setWindowText fills it.
		windowTextObj.transform.position = parentScrollBG.transform.position;
		windowTextObj.transform.Translate( 0, 0, -0.00005f);
		windowTextObj.layer = 2;
		windowTextObj.transform.parent	= GUI.transform;
		
		// 期間背景
		returnUV = new Rect[1];
		returnArray = new int[] {35};
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		periodBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[returnArray[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		periodBG.transform.position = new Vector3( parentScrollBG.transform.position.x,
		                                                  parentScrollBG.transform.position.y, background.transform.position.z );
		// Places the period background just outside the window's left edge, top-aligned with it.
		// The tabs use the same column and stack up from the bottom.
		transX = -scrollBGWidth / 2 - periodBG.transform.localScale.x / 2;
		transY = scrollBGHeight / 2 - periodBG.transform.localScale.y / 2;
		periodBG.transform.Translate( transX, transY, -0.0001f);
		periodBG.layer				= 2;
		periodBG.transform.parent	= GUI.transform;
		periodBG.SetActive ( false );
		
		// 期間テキスト
		textSize = 42;
		text = string.Empty;
		
		this.period = GUI3DTextBase.Instantiate( 0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center,
		                                                   textSize, Color.black, listText );
		// Positions the period text from the background's bottom-left corner at 50% of its width
		// and 40.38% of its height.
		period.transform.position = periodBG.transform.position;
		period.transform.Translate( -periodBG.transform.localScale.x / 2, -periodBG.transform.localScale.y / 2, -0.0001f);

		transX = periodBG.transform.localScale.x * 0.5f;
		transY = periodBG.transform.localScale.y * 0.4038f;
		period.transform.Translate(transX, transY, 0);



		period.layer = 2;
		period.transform.parent	= GUI.transform;
		period.SetActive ( false );
		
		// 報酬アイコン
		returnUV = new Rect[1];
		returnArray = new int[] {36};
		returnUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, returnArray);
		rewardIcon = GUI3DTextureBase.Instantiate(
			0,
			new Vector3( 0.0f, 0.0f, 0.0f ),
			returnUV,
			textureImagePaths[returnArray[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			listTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		// Scales the reward icon to 80% and moves it so its bottom-left corner matches the result
		// button's bottom-left corner.
		rewardIcon.transform.position = resultBtn.transform.position;
		rewardIcon.transform.localScale = new Vector3(rewardIcon.transform.localScale.x * 0.8f, rewardIcon.transform.localScale.y * 0.8f, rewardIcon.transform.localScale.z);
		transX = -resultBtn.transform.localScale.x / 2 + rewardIcon.transform.localScale.x / 2;
		transY = -resultBtn.transform.localScale.y / 2 + rewardIcon.transform.localScale.y / 2;
		// The result button starts hidden; setResultBtn decides whether it shows once data
		// arrives. The buttons and icon placed relative to it have already read its position.
		resultBtn.SetActive ( false );
		rewardIcon.transform.Translate( transX, transY, -0.0001f);
		rewardIcon.layer				= 2;
		rewardIcon.transform.parent	= GUI.transform;
		rewardIcon.SetActive (false);

		// 募集説明文テキスト
		text = string.Empty;
		this.explainListText = GUI3DTextBase.Instantiate( 0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center,
		                                           56, Color.black, listText, baseTextMaterial );
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0, 0, -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;


		// Tabs come last because tabCreate reads parentScrollBG, background and the scroll sizes
		// set up above.
		setTab();
	}

#region tab

	/// <summary>
	/// タブ.
	/// </summary>
	public void setTab()
	{
		// Rebuilds the three tabs between indicator calls. Ids 0 to 2 choose the stacking slot
		// from the bottom, and the image pairs are 32/33 for Circle, 30/31 for High and 28/29 for
		// Own.
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		CommonFunc.Instance().parenrCancelArray( tabList );
		
		tabCreate ( 0, 32, RankingRankTabKind.Circle );
		tabCreate ( 1, 30, RankingRankTabKind.High );
		tabCreate ( 2, 28, RankingRankTabKind.Own );

		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
	}

	/// <summary>
	/// タブ作成.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="imgIdx">Image index.</param>
	/// <param name="kind">Kind.</param>
	public void tabCreate ( int id, int imgIdx, RankingRankTabKind kind )
	{
		// Creates one tab whose id is its tab kind. The tab gets its own delegate holding only
		// OnTabTap, so tapping it neither scrolls the list nor swaps press textures.
		AppGameData gameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> tabBtnTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		float transX, transY;
		
		Vector3 position = new Vector3( 0.0f, 0.0f, 0.0f );
		
		tabBtnTex.onUpAsButton = OnTabTap;

		Rect[] returnUV = new Rect[2];
		// imgIdx is the selected image and imgIdx + 1 the unselected one; ChangeTexture(0) and
		// ChangeTexture(1) below choose between them.
		int[] returnArray = new int[] { imgIdx, imgIdx + 1 };
		
		returnUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
		
		// (int)kind is the id that OnTabTap later compares with m_rankingRankTabKind.
		GameObject newTab = GUI3DTextureBase.Instantiate(
			(int)kind,
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tabBtnTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		
		newTab.transform.position = new Vector3( parentScrollBG.transform.position.x,
		                                                   parentScrollBG.transform.position.y, background.transform.position.z );

		// Puts the tab just left of the window, starting at the bottom edge and one tab height
		// higher per id. With a 690.5 window and 80-high tabs, ids 0, 1 and 2 end up 305.25,
		// 225.25 and 145.25 below the window centre.
		transX = -scrollBGWidth / 2 - newTab.transform.localScale.x / 2;
		transY = -scrollBGHeight / 2 + newTab.transform.localScale.y / 2 + newTab.transform.localScale.y * id;
		newTab.transform.Translate( transX, transY, -0.0001f);
		newTab.transform.parent = tabParent.transform;


		if ( gameData.m_rankingRankTabKind == kind ) {
			newTab.GetComponent<GUI3DTextureBase>().ChangeTexture (0);

		} else {
			newTab.GetComponent<GUI3DTextureBase>().ChangeTexture (1);
		}

		tabList.Add ( newTab );
	}

#endregion

	/// <summary>
	/// メッセージの作成.
	/// </summary>
	public void setWindowText()
	{
		// Chooses the message shown in the middle of the list and always writes it, so an empty
		// string clears any message left from the previous tab.
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		windowText = string.Empty;
		
		// Error 1 always shows the not-tallied message. Error 2 shows the not-participating
		// message only on the Circle tab, and error 3 shows it only on the Circle tab of a pair
		// ranking (unit 1). In every other case these errors give no text.
		if (errorCode == 1) {
			windowText = "ランキングが集計されていません";
		} else if (errorCode == 2) {
			if (gameData.m_rankingRankTabKind == RankingRankTabKind.Circle) {
				windowText = "ランキングに参加していません";
			}
		} else if (errorCode == 3) {
			int unit = 0;
			if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
				unit = rankRegularData.unit;
			} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
				unit = rankSpecialData.unit;
			}
			if (gameData.m_rankingRankTabKind == RankingRankTabKind.Circle && unit == 1) {
				windowText = "ランキングに参加していません";
			}
		} else {
			// Any other error value, including 0, counts as success. The no-participants message
			// appears only when the result list for the unit is empty, and units other than 0 and
			// 1 get no text.
			int unit = 0;
			if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
				unit = rankRegularData.unit;
			} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
				unit = rankSpecialData.unit;
			}
			if (unit == 0) {
				if (userResultList.Count == 0) {
					windowText = "参加者がいません";
				}
			} else if (unit == 1) {
				if (coupleResultList.Count == 0) {
					windowText = "参加者がいません";
				}
			}
		}

		windowTextObj.GetComponent<GUI3DTextBase>().ChangeText ( windowText );
	}

	/// <summary>
	/// ランキングリスト作成.
	/// </summary>
	public void setRankingList()
	{
		// Turns the raw results into display rows. unit comes from the regular or special data
		// according to m_rankingRSKind, and stays 0 when neither kind matches. Unit 0 reads
		// userResultList, unit 1 reads coupleResultList, and any other unit leaves the list empty.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		rankRankingList.Clear();
		
		int unit = 0;
		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			unit = rankRegularData.unit;
		} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			unit = rankSpecialData.unit;
		}
		if (unit == 0) {
			foreach (RankingUserResult result in userResultList) {
				RankingRanking addData = new RankingRanking();
				addData.rank = result.rank;
				addData.name0 = result.name;
				// A single row has one id and one name size; name1 is left empty.
				addData.name1 = string.Empty;
				addData.score = result.score;
				addData.userIds = new List<int>();
				addData.userIds.Add(result.userId);
				addData.nameSizes = new List<Vector3>();
				addData.nameSizes.Add(CommonFunc.Instance().getFontBoundSize(result.name, fontSize));
				rankRankingList.Add ( addData );
			}
		} else if (unit == 1) {
			foreach(RankingCoupleResult result in coupleResultList) {
				RankingRanking addData = new RankingRanking();
				addData.rank = result.rank;
				string tempName = string.Empty;
				// Pairs list result.name1 first unless result.name0 equals the current user's
				// name, in which case the order is kept. So the user comes first whenever their
				// name appears. For example, with name0 P and name1 Q, user P gives P then Q, and
				// user R gives Q then P.
				addData.name0 = result.name1;
				addData.name1 = result.name0;
				if (result.name0 == userData.m_user.name) {
					addData.name0 = result.name0;
					addData.name1 = result.name1;
				}
				addData.score = result.score;
				addData.userIds = new List<int>();
				addData.nameSizes = new List<Vector3>();
				// userIds and nameSizes follow the same order as the names, because setCoupleList
				// uses index 0 for the upper name line and index 1 for the lower one.
				if(result.name0 == userData.m_user.name) {
					addData.userIds.Add(result.userId0);
					addData.userIds.Add(result.userId1);
					addData.nameSizes.Add(CommonFunc.Instance().getFontBoundSize(result.name0, fontSize));
					addData.nameSizes.Add(CommonFunc.Instance().getFontBoundSize(result.name1, fontSize));
				} else {
					addData.userIds.Add(result.userId1);
					addData.userIds.Add(result.userId0);
					addData.nameSizes.Add(CommonFunc.Instance().getFontBoundSize(result.name1, fontSize));
					addData.nameSizes.Add(CommonFunc.Instance().getFontBoundSize(result.name0, fontSize));
				}
				rankRankingList.Add ( addData );
			}
		}
	}
	
	/// <summary>
	/// 期間の設定.
	/// </summary>
	public void setPeriod( int interval = -1 )
	{
		// Builds the period label from the ranking's start and end times. While the end is after
		// getServerRequestTime, it shows start and end as yyyy/MM/dd HH:mm on two lines joined by
		// 〜. Otherwise it shows the ended message when status is 2 and the tallying message for
		// any other status.
		AppGameData gameData = AppFunc.Instance().getGameData();

		string text = string.Empty;
		DateTime nowDttm = CommonFunc.Instance().getServerRequestTime();
		string dttm = string.Empty;
		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			dttm = rankRegularData.stDttm;
		} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			dttm = rankSpecialData.stDttm;
		}
		DateTime stDttm = CommonFunc.Instance().setDateTime( dttm, false );
		dttm = string.Empty;
		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			dttm = rankRegularData.edDttm;
		} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			dttm = rankSpecialData.edDttm;
		}
		DateTime edDttm = CommonFunc.Instance().setDateTime( dttm, false );

		if (edDttm > nowDttm) {
			// The d4 and d2 formats pad with zeros, so month 3 and minute 5 print as 03 and 05.
			text = stDttm.Year.ToString("d4") + "/";
			text += stDttm.Month.ToString("d2") + "/";
			text += stDttm.Day.ToString("d2") + " ";
			text += stDttm.Hour.ToString("d2") + ":";
			text += stDttm.Minute.ToString("d2");
			text += "\n〜";
			
			text += edDttm.Year.ToString("d4") + "/";
			text += edDttm.Month.ToString("d2") + "/";
			text += edDttm.Day.ToString("d2") + " ";
			text += edDttm.Hour.ToString("d2") + ":";
			text += edDttm.Minute.ToString("d2");
		} else {
			int status = 0;
			if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
				status = rankRegularData.status;
			} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
				status = rankSpecialData.status;
			}
			if (status != 2) {
				text = "集計中！";
			} else {
				text = "ランキング終了！";
			}
		}
		period.GetComponent<GUI3DTextBase>().ChangeText( text );
		period.SetActive ( true );
		periodBG.SetActive ( true );
		prizeBtn.SetActive ( true );

		// Regular rankings pass their interval, and 0 hides the label, its background and the
		// prize button again. Special rankings use the default -1, so all three stay shown.
		if (interval == 0) {
			period.SetActive ( false );
			periodBG.SetActive ( false );
			prizeBtn.SetActive ( false );
		}
	}
	
	/// <summary>
	/// ミニゲーム投票タブ
	/// </summary>
	public void setVote()
	{
		// Shows the vote button only for a special ranking whose kind is 0 and whose end time is
		// still after the server time; regular rankings always hide it.
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		bool flag = false;
		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			flag = false;
		} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			DateTime nowDttm = CommonFunc.Instance().getServerRequestTime();
			
			DateTime edDttm = CommonFunc.Instance().setDateTime( rankSpecialData.edDttm, false );

			
			if (rankSpecialData.kind == 0 && edDttm > nowDttm) {
				flag = true;
			} else {
				flag = false;
			}
		}

		voteBtn.SetActive( flag );
	}
	/// <summary>
	/// 結果ボタン
	/// </summary>
	public void setResultBtn()
	{
		// Special rankings show the result button only when status is 2. Regular rankings hide it
		// unless prevStatus is 2, and even then hide it while the current period has ended but its
		// status is not yet 2.
		AppGameData gameData = AppFunc.Instance().getGameData();

		if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			if(rankSpecialData.status == 2) {
				resultBtn.SetActive(true);
			} else {
				resultBtn.SetActive(false);
			}
		} else {
			if(rankRegularData.prevStatus == 2) {
				DateTime nowDttm = CommonFunc.Instance().getServerRequestTime();
				DateTime edDttm = CommonFunc.Instance().setDateTime( rankRegularData.edDttm, false );
				// For example, prevStatus 2 with the end already past and status 1 hides the
				// button; the same with status 2, or with the end still ahead, shows it.
				if(edDttm < nowDttm && rankRegularData.status != 2) {
					resultBtn.SetActive(false);
				} else {
					resultBtn.SetActive(true);
				}
			} else {
				resultBtn.SetActive(false);
			}
		}
		
	}
	
	/// <summary>
	/// 報酬アイコン
	/// </summary>
	public void setReward()
	{
		// Reads resultBtn.activeSelf, so setResultBtn must run first; setList calls them in that
		// order.
		if (resultBtn.activeSelf) {
			if (rewardFlag) {
				rewardIcon.SetActive(true);
			} else {
				rewardIcon.SetActive(false);
			}
		} else {
			rewardIcon.SetActive(false);
		}
	}
	
//------------リスト------------
	/// <summary>
	/// ランキング.
	/// </summary>
	public void setList()
	{
		// Rebuilds the list from the current results. It resets scroll and inertia, clears the old
		// rows and refreshes the banner, centre text, period, vote, result and reward parts. Then
		// it creates one row per entry and sets the scroll limits, marks and bar. The loading
		// indicator stays on until the end.
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase>		text		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		tex			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position = new Vector3( 0.0f, 0.0f, 0.0f );

		// 慣性をリセットする
		impact = 0.0f;

		// Stays -1 until a row builder finds the current user; setMove then skips the jump.
		ownIdx = -1;

		Destroy ( listNumberParent );
		listNumberParent							= new GameObject( "Number" );
		listNumberParent.transform.parent			= listParent.transform;
		
		CommonFunc.Instance().parenrCancelArray( listBase );
		CommonFunc.Instance().parenrCancelArray( listRank );
		CommonFunc.Instance().parenrCancelArray( listName0 );
		CommonFunc.Instance().parenrCancelArray( listName1 );
		CommonFunc.Instance().parenrCancelArray( listScore );
		CommonFunc.Instance().parenrCancelArray( listNameLink0 );
		CommonFunc.Instance().parenrCancelArray( listNameLink1 );
		CommonFunc.Instance().parenrCancelArray( listRankIcon );
		CommonFunc.Instance().parenrCancelArray( listFaceBG0 );
		CommonFunc.Instance().parenrCancelArray( listFaceBG1 );
		CommonFunc.Instance().parenrCancelArray( listFace0 );
		CommonFunc.Instance().parenrCancelArray( listFace1 );
		CommonFunc.Instance().parenrCancelArray( listOwn );
		listRankNum.Clear();
		// Puts the list back at local y 0, so a rebuilt list starts with its first row at the top
		// and the clamps measure from there.
		listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		Destroy ( listNumberParent );
		listNumberParent							= new GameObject( "Number" );
		listNumberParent.transform.parent			= listParent.transform;
		
		listNumberParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		listNumberParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		// バナー設定
		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			// Uses the banner of the first info entry whose id equals m_rankingId; with no match
			// the banner keeps its current texture.
			foreach(RankingRegularInfo info in rankRegularInfoList) {
				if (gameData.m_rankingId != info.id) {
					continue;
				}
				banner.GetComponent<GUI3DTextureBase>().setDlBannerTexture( info.imagePath );
				break;
			}
		} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			foreach(RankingSpecialInfo info in rankSpecialInfoList) {
				if (gameData.m_rankingId != info.id) {
					continue;
				}
				banner.GetComponent<GUI3DTextureBase>().setDlBannerTexture( info.imagePath );
				break;
			}
		}
		
		// リストの中央に表示するテキスト
		setWindowText();
		
		// ランキング設定
		setRankingList ();
		
		// 集計設定
		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			setPeriod(rankRegularData.interval);
		} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			setPeriod();
		}
		
		// 投票
		setVote ();
		
		// 結果
		setResultBtn ();
		
		// 報酬
		setReward ();
		
		int unit = 0;
		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			unit = rankRegularData.unit;
		} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			unit = rankSpecialData.unit;
		}

		position = new Vector3( 0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f );
		
		// リスト作成.
		for (int i = 0; i < rankRankingList.Count; i++) {
			RankingRanking data = rankRankingList[i];
			if (unit == 0) {
				setSingleList (i);
			} else if (unit == 1) {
				setCoupleList (i);
			}
		}

		// Window edges in world y, used by every scroll clamp and mark check after this.
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;
		
		scrollBtmTrans = 0.0f;
		if (listBase.Count > 0) {
			// Total list height is the first row's height times the row count, since all rows
			// share one scale. For example, 12 rows of 80 in a 690.5 window give 269.5.
			scrollBtmTrans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
			if (scrollBtmTrans < 0) {
				scrollBtmTrans = 0.0f;
			}
		}
		
		scrollUpMark.SetActive ( false );
		if (listBase.Count > 0) {
			// Shows the down mark only when the last row's bottom, raised by 30% of a row, is
			// still below the window bottom. A list that overflows by less than 30% of a row
			// therefore shows no mark.
			if(dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f) {
				scrollDownMark.SetActive ( false );
			} else {
				scrollDownMark.SetActive ( true );
			}
		} else {
			scrollDownMark.SetActive ( false );
		}
		
		scrollBarList.SetActive ( false );
		if (listBase.Count > 0) {
			// The scroll bar appears as soon as any part of the last row lies below the window.
			if( dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 ) {
				scrollBarList.SetActive ( true );
			}
		}
		
		// On the Circle tab the list jumps straight to the user's own row.
		if (gameData.m_rankingRankTabKind == RankingRankTabKind.Circle) {
			setMove();
		}
		
		Resources.UnloadUnusedAssets();

		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

		AppManager.GetAppManager().loadMaskActive( false );
	}

	/// <summary>
	/// 個人でのリスト作成.
	/// </summary>
	public void setSingleList ( int idx ) {
		// Creates the objects of one single-player row at index idx: base frame, own-row overlay,
		// rank icon and digits, name and score texts, an invisible name link and, when the user is
		// in userList, an avatar with its background. Each object is appended to its list, so idx
		// must equal the current listBase count.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase>		text		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		tex			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position = new Vector3( 0.0f, 0.0f, 0.0f );
		
		string result;
		float transX, transY;
		Rect[] returnUV = new Rect[1];
		int[] returnArray;
		GameObject newObj;
		int strSize;
		float ratioScale;

		Vector3 nameBoundSize = new Vector3 ( 0.0f, 0.0f, 0.0f );
		Vector3 tmpPos = new Vector3 ( 0.0f, 0.0f, 0.0f );

		
		RankingRanking rank = rankRankingList [ idx ];
		// Base
		tex.onDown = OnListDown;
		tex.onDrag = OnListDrag;
		tex.onUp   = OnListUp;
		returnUV    = new Rect[2];
		returnArray = new int[] { 40, 41 };
		returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
		newObj      = GUI3DTextureBase.Instantiate(
			idx,
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		newObj.transform.position = parentScrollBG.transform.position;
		// Scales the frame so its width equals scrollBGWidth; the rank icon and digits use the
		// same ratio. For example, a 300-wide frame in a 610.99 window gives a ratio of about
		// 2.04, and a 50-high frame becomes about 102 high.
		ratioScale = scrollBGWidth / newObj.transform.localScale.x;
		newObj.transform.localScale = new Vector3(newObj.transform.localScale.x * ratioScale, newObj.transform.localScale.y * ratioScale, 1.0f);
		newObj.transform.Translate( 0, scrollBGHeight / 2 - newObj.transform.localScale.y / 2, 0 );
		transX = 0;
		// Starts at the top of the window and moves down one row height per index, so row 3 sits
		// three heights below row 0.
		transY = -newObj.transform.localScale.y * idx;
		newObj.transform.Translate( transX, transY, -0.0001f );
		newObj.transform.parent = listParent.transform;
		
		// Odd rows switch to the second frame image, giving alternating row backgrounds.
		if ( idx % 2 == 1 ) {
			// 背景をグレーに
			newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 1 );
		}
		
		listBase.Add ( newObj );
		
		tex.onDown = null;
		tex.onDrag = null;
		tex.onUp = null;
		tex.onUpAsButton = null;
		
		// Dummy
		returnUV    = new Rect[1];
		// Index 42 is the own-row frame. It is laid over the base at the same size and hidden
		// unless this row belongs to the current user.
		returnArray = new int[] { 42 };
		returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
		newObj      = GUI3DTextureBase.Instantiate(
			0,
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		newObj.transform.position = listBase[idx].transform.position;
		newObj.transform.localScale = listBase[idx].transform.localScale;
		newObj.transform.Translate (new Vector3(0, 0, -0.0001f));
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		newObj.SetActive ( false );
		
		// 自分がいるかどうか
		if (rank.userIds[0] == userData.m_user.id) {
			newObj.SetActive ( true );
			ownIdx = idx;
		}
		
		listOwn.Add ( newObj );
		
		
		// Rank
		returnUV    = new Rect[3];
		returnArray = new int[] { 43, 44, 45 };
		returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
		newObj      = GUI3DTextureBase.Instantiate(
			0,
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		newObj.transform.position = listBase[idx].transform.position;
		newObj.transform.localScale = new Vector3(newObj.transform.localScale.x * ratioScale, newObj.transform.localScale.y * ratioScale, 1.0f);

		// Moves the icon to the row's bottom-left corner, then to 10.57% of the row width and half
		// the row height. The icon is scaled by the frame's ratio so it keeps its size relative to
		// the row.
		newObj.transform.Translate ( new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0.0f) );
		transX = listBase[idx].transform.localScale.x * 0.1057f;
		transY = listBase[idx].transform.localScale.y * 0.5f;
		newObj.transform.Translate( new Vector3(transX, transY, -0.0001f));
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		
		// Ranks 1 to 3 choose the first, second and third icon images, and any other rank hides
		// the icon. The hidden icon still marks where the digits go.
		if ( rank.rank == 1 ) {
			newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 0 );
		} else if  ( rank.rank == 2 ) {
			newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 1 );
		} else if  ( rank.rank == 3 ) {
			newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 2 );
		} else {
			newObj.SetActive ( false );
		}
		
		listRankIcon.Add ( newObj );
		
		// 順位表示
		string[] numberTex = new string[] {
			"Image/GUI/Font/num_002_00",
			"Image/GUI/Font/num_002_01",
			"Image/GUI/Font/num_002_02",
			"Image/GUI/Font/num_002_03",
			"Image/GUI/Font/num_002_04",
			"Image/GUI/Font/num_002_05",
			"Image/GUI/Font/num_002_06",
			"Image/GUI/Font/num_002_07",
			"Image/GUI/Font/num_002_08",
			"Image/GUI/Font/num_002_09"
		};
		NumberFontTexture createNum = NumberFontTexture.Instantiate( numberTex );
		createNum.transform.parent = listNumberParent.transform;
		createNum.setActive( true );
		transY = 0.0f;
		// For ranks 1 to 3 the digits move down by 15% of the icon height; other ranks are centred
		// on the icon position.
		if ( 1 <= rank.rank && rank.rank <= 3) {
			transY = listRankIcon[listRankIcon.Count-1].transform.localScale.y * 0.15f;
		}
		Vector3 rankPos = new Vector3(
			listRankIcon[listRankIcon.Count-1].transform.position.x,
			listRankIcon[listRankIcon.Count-1].transform.position.y - transY,
			listRankIcon[listRankIcon.Count-1].transform.position.z - 0.0001f );

		float fontScale = ratioScale;
		// Ranks above 9999 have five or more digits and are drawn at 80% of the row scale.
		if (rank.rank > 9999) {
			fontScale = ratioScale * 0.8f;
		}
		createNum.setInfo(
			rank.rank,
			rankPos,
			fontScale,
			TextAnchor.MiddleCenter, 2, -1, false
			);
		listRankNum.Add( createNum );
		

		// name0
		strSize = fontSize;
		position = new Vector3 (0, 0, 0);
		result = rank.name0;
		newObj = GUI3DTextBase.Instantiate (
			0, result, position, TextAnchor.MiddleLeft, TextAlignment.Left,
			strSize, Color.black, text, baseTextMaterial
			);
		newObj.transform.position = listBase[idx].transform.position;
		
		newObj.transform.Translate(new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0));
		// Name and score are left-anchored at 55.17% of the row width: the name at 68.3% and the
		// score at 30.43% of the row height from the bottom.
		transX = listBase[idx].transform.localScale.x * 0.5517f;
		transY = listBase[idx].transform.localScale.y * 0.683f;
		newObj.transform.Translate( new Vector3(transX, transY, -0.0001f) );
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		
		listName0.Add ( newObj );

		// score
		strSize = fontSize;
		position = new Vector3 (0, 0, 0);
		result = rank.score.ToString();
		newObj = GUI3DTextBase.Instantiate (
			0, result, position, TextAnchor.MiddleLeft, TextAlignment.Left,
			strSize, Color.black, text, baseTextMaterial
			);
		newObj.transform.position = listBase[idx].transform.position;
		newObj.transform.Translate(new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0));
		
		transX = listBase[idx].transform.localScale.x * 0.5517f;
		transY = listBase[idx].transform.localScale.y * 0.3043f;
		newObj.transform.Translate( new Vector3( transX, transY, -0.0001f ) );
		
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		
		listScore.Add ( newObj );
		
		// テキストリンク
		// this tap link

		tex.onDown = OnListDown;
		tex.onDrag = OnListDrag;
		tex.onUp = OnListUp;
		// The link forwards taps to OnListTap with the row's user id as its id, so a tap opens
		// that user's profile.
		tex.onUpAsButton = OnListTap;
		newObj      = GUI3DTextureBase.Instantiate(
			rank.userIds[0],
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		
		// The name text is left-anchored, so the link starts at the name's position and moves
		// right by half its own width. That covers the text bounds measured by getFontBoundSize in
		// setRankingList.
		tmpPos = listName0[listName0.Count-1].transform.position;
		newObj.transform.position = new Vector3(tmpPos.x, tmpPos.y, tmpPos.z);
		nameBoundSize = rank.nameSizes[0];
		newObj.transform.localScale = nameBoundSize;
		newObj.transform.Translate( newObj.transform.localScale.x / 2, 0, -0.0001f );
		// this name
		newObj.transform.parent = listParent.transform;
		// The link draws nothing; it serves only as a tap target over the name.
		newObj.renderer.enabled = false;
		
		// An id of -1 turns the link off, so that name cannot be tapped.
		if (rank.userIds[0] == -1) {
			newObj.SetActive ( false );
		}
		
		listNameLink0.Add ( newObj );

		// Looks for the row's user in userList and stops at the first match. A user missing from
		// the list gets no avatar, so listFaceBG0 and listFace0 can be shorter than listBase.
		foreach(OtherUserData user in userList) {
			if (user.userId != rank.userIds[0]) {
				continue;
			}
			// avatar bg
			returnUV    = new Rect[1];
			returnArray = new int[] { 46 };
			returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
			newObj      = GUI3DTextureBase.Instantiate(
				idx,
				position,
				returnUV,
				textureImagePaths[returnArray[ 0 ]],
				baseMaterial,
				gameData.m_ScaleGUI,
				tex,
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);
			newObj.transform.position = listBase[idx].transform.position;
			newObj.transform.Translate(new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0));
			// The avatar background is a square 80% of the row height, centred 28.34% of the row
			// width from the left edge.
			float avatarSize = listBase[listBase.Count-1].transform.localScale.y * 0.8f;
			newObj.transform.localScale = new Vector3( avatarSize, avatarSize, newObj.transform.localScale.z );
			transX = listBase[idx].transform.localScale.x * 0.2834f;
			transY = listBase[idx].transform.localScale.y * 0.5f;
			newObj.transform.Translate( new Vector3(transX, transY, -0.0001f) );
			
			newObj.layer				= 2;
			newObj.transform.parent	= listParent.transform;
			
			// The background tint comes from the user's sex through getSexBGColor.
			newObj.renderer.material.color = CommonFunc.Instance().getSexBGColor(user.sex);
			listFaceBG0.Add ( newObj );
			
			// face
			returnUV    = new Rect[1];
			returnArray = new int[] { 46 };
			returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
			newObj      = GUI3DTextureBase.Instantiate(
				user.userId,
				position,
				returnUV,
				textureImagePaths[returnArray[ 0 ]],
				baseMaterial,
				gameData.m_ScaleGUI,
				tex,
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);
			// The face reuses the background's position and size, one step in front, and loads the
			// user's avatar image at size S.
			newObj.transform.position = listFaceBG0[listFaceBG0.Count-1].transform.position;
			newObj.transform.localScale = listFaceBG0[listFaceBG0.Count-1].transform.localScale;
			newObj.transform.Translate (new Vector3(0, 0, -0.0001f));
			newObj.transform.parent	= listParent.transform;
			
			newObj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture( user.userId, user.avatar.hash, TextureSizeKind.S );
			listFace0.Add ( newObj );

			break;
		}
		tex.onDown = null;
		tex.onDrag = null;
		tex.onUp = null;
		tex.onUpAsButton = null;
	}
	
	/// <summary>
	/// コンビでのリスト作成.
	/// </summary>
	public void setCoupleList ( int idx ) {
		// Builds one pair row the way setSingleList builds a single row, but with a four-image
		// frame, two name lines, two links and up to two avatars. The row counts as the current
		// user's own when either id matches.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase>		text		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		tex			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position = new Vector3( 0.0f, 0.0f, 0.0f );
		
		string result;
		float transX, transY;
		Rect[] returnUV = new Rect[1];
		int[] returnArray;
		GameObject newObj;
		int strSize;
		float ratioScale;

		Vector3 nameBoundSize = new Vector3 ( 0.0f, 0.0f, 0.0f );
		Vector3 tmpPos = new Vector3 ( 0.0f, 0.0f, 0.0f );
		
		RankingRanking rank = rankRankingList [ idx ];
		// Base
		tex.onDown = OnListDown;
		tex.onDrag = OnListDrag;
		tex.onUp   = OnListUp;
		returnUV    = new Rect[4];
		// Images 47 to 50 give the normal, alternate, own and own-alternate frames, chosen below
		// with ChangeTexture 0 to 3.
		returnArray = new int[] { 47, 48, 49, 50 };
		returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
		newObj      = GUI3DTextureBase.Instantiate(
			idx,
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		newObj.transform.position = parentScrollBG.transform.position;
		ratioScale = scrollBGWidth / newObj.transform.localScale.x;
		newObj.transform.localScale = new Vector3(newObj.transform.localScale.x * ratioScale, newObj.transform.localScale.y * ratioScale, 1.0f);
		newObj.transform.Translate( 0, scrollBGHeight / 2 - newObj.transform.localScale.y / 2, 0 );
		transX = 0;
		transY = -newObj.transform.localScale.y * idx;
		newObj.transform.Translate( transX, transY, -0.0001f );
		newObj.transform.parent = listParent.transform;
		
		if ( idx % 2 == 1 ) {
			// 背景をグレーに
			newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 1 );
		}

		// If either member is the current user, the frame becomes image 2, or image 3 on odd rows,
		// overriding the alternate choice made above.
		foreach(int id in rank.userIds) {
			if (id == userData.m_user.id) {
				newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 2 );
				if ( idx % 2 == 1 ) {
					// 背景をグレーに
					newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 3 );
				}
			}
		}
		
		listBase.Add ( newObj );
		
		tex.onDown = null;
		tex.onDrag = null;
		tex.onUp = null;
		tex.onUpAsButton = null;
		
		// Dummy
		returnUV    = new Rect[1];
		returnArray = new int[] { 42 };
		returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
		newObj      = GUI3DTextureBase.Instantiate(
			0,
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		newObj.transform.position = listBase[idx].transform.position;
		newObj.transform.localScale = listBase[idx].transform.localScale;
		newObj.transform.Translate (new Vector3(0, 0, -0.0001f));
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		newObj.SetActive ( false );
		
		// 自分がいるかどうか
		foreach(int id in rank.userIds) {
			if (id == userData.m_user.id) {
				newObj.SetActive ( true );
				ownIdx = idx;
			}
		}
		
		listOwn.Add ( newObj );
		
		
		// Rank
		returnUV    = new Rect[3];
		returnArray = new int[] { 43, 44, 45 };
		returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
		newObj      = GUI3DTextureBase.Instantiate(
			0,
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		newObj.transform.position = listBase[idx].transform.position;
		newObj.transform.localScale = new Vector3(newObj.transform.localScale.x * ratioScale, newObj.transform.localScale.y * ratioScale, 1.0f);
		newObj.transform.Translate ( new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0.0f) );
		transX = listBase[idx].transform.localScale.x * 0.1057f;
		transY = listBase[idx].transform.localScale.y * 0.5f;
		newObj.transform.Translate( new Vector3(transX, transY, -0.0001f));
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		
		if ( rank.rank == 1 ) {
			newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 0 );
		} else if  ( rank.rank == 2 ) {
			newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 1 );
		} else if  ( rank.rank == 3 ) {
			newObj.GetComponent<GUI3DTextureBase>().ChangeTexture ( 2 );
		} else {
			newObj.SetActive ( false );
		}
		
		listRankIcon.Add ( newObj );
		
		// 順位表示
		string[] numberTex = new string[] {
			"Image/GUI/Font/num_002_00",
			"Image/GUI/Font/num_002_01",
			"Image/GUI/Font/num_002_02",
			"Image/GUI/Font/num_002_03",
			"Image/GUI/Font/num_002_04",
			"Image/GUI/Font/num_002_05",
			"Image/GUI/Font/num_002_06",
			"Image/GUI/Font/num_002_07",
			"Image/GUI/Font/num_002_08",
			"Image/GUI/Font/num_002_09"
		};
		NumberFontTexture createNum = NumberFontTexture.Instantiate( numberTex );
		createNum.transform.parent = listNumberParent.transform;
		createNum.setActive( true );
		transY = 0.0f;
		if ( 1 <= rank.rank && rank.rank <= 3) {
			transY = listRankIcon[listRankIcon.Count-1].transform.localScale.y * 0.15f;
		}
		Vector3 rankPos = new Vector3(
			listRankIcon[listRankIcon.Count-1].transform.position.x,
			listRankIcon[listRankIcon.Count-1].transform.position.y - transY,
			listRankIcon[listRankIcon.Count-1].transform.position.z - 0.0001f );
		 
		float fontScale = ratioScale;
		if (rank.rank > 9999) {
			fontScale = ratioScale * 0.8f;
		}
		createNum.setInfo(
			rank.rank,
			rankPos,
			fontScale,
			TextAnchor.MiddleCenter, 2, -1, false
			);
		listRankNum.Add( createNum );
		
		
		// name0
		strSize = fontSize;
		position = new Vector3 (0, 0, 0);
		result = rank.name0;
		newObj = GUI3DTextBase.Instantiate (
			0, result, position, TextAnchor.MiddleLeft, TextAlignment.Left,
			strSize, Color.black, text, baseTextMaterial
			);
		newObj.transform.position = listBase[idx].transform.position;
		newObj.transform.Translate(new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0));
		transX = listBase[idx].transform.localScale.x * 0.5517f;
		// The three text lines share the left anchor at 55.17% of the width: first name at 78.1%,
		// second name at 48.17% and score at 18.24% of the row height.
		transY = listBase[idx].transform.localScale.y * 0.781f;
		newObj.transform.Translate( new Vector3(transX, transY, -0.0001f) );
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		
		listName0.Add ( newObj );
		
		// name1
		result = rank.name1;
		newObj = GUI3DTextBase.Instantiate (
			0, result, position, TextAnchor.MiddleLeft, TextAlignment.Left,
			strSize, Color.black, text, baseTextMaterial
			);
		newObj.transform.position = listBase[idx].transform.position;
		newObj.transform.Translate(new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0));
		transX = listBase[idx].transform.localScale.x * 0.5517f;
		transY = listBase[idx].transform.localScale.y * 0.4817f;
		newObj.transform.Translate( new Vector3(transX, transY, -0.0001f) );
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		
		listName1.Add ( newObj );
		
		// score
		strSize = fontSize;
		position = new Vector3 (0, 0, 0);
		result = rank.score.ToString();
		newObj = GUI3DTextBase.Instantiate (
			0, result, position, TextAnchor.MiddleLeft, TextAlignment.Left,
			strSize, Color.black, text, baseTextMaterial
			);
		newObj.transform.position = listBase[idx].transform.position;
		newObj.transform.Translate(new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0));
		
		transX = listBase[idx].transform.localScale.x * 0.5517f;
		transY = listBase[idx].transform.localScale.y * 0.1824f;
		newObj.transform.Translate( new Vector3( transX, transY, -0.0001f ) );
		
		newObj.layer				= 2;
		newObj.transform.parent		= listParent.transform;
		
		listScore.Add ( newObj );
		
		// テキストリンク
		// this tap link
		tex.onDown = OnListDown;
		tex.onDrag = OnListDrag;
		tex.onUp = OnListUp;
		tex.onUpAsButton = OnListTap;
		newObj      = GUI3DTextureBase.Instantiate(
			rank.userIds[0],
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		
		tmpPos = listName0[listName0.Count-1].transform.position;
		newObj.transform.position = new Vector3(tmpPos.x, tmpPos.y, tmpPos.z);
		nameBoundSize = rank.nameSizes[0];
		newObj.transform.localScale = nameBoundSize;
		newObj.transform.Translate( newObj.transform.localScale.x / 2, 0, -0.0001f );
		// this name
		newObj.transform.parent = listParent.transform;
		newObj.renderer.enabled = false;
		
		if (rank.userIds[0] == -1) {
			newObj.SetActive ( false );
		}
		
		listNameLink0.Add ( newObj );
		
		// name1 link
		tmpPos = listName1[listName1.Count-1].transform.position;
		// The second link covers the second name line and carries userIds[1], so each member of
		// the pair can be tapped separately.
		newObj = GUI3DTextureBase.Instantiate(
			rank.userIds[1],
			position,
			returnUV,
			textureImagePaths[returnArray[ 0 ]],
			baseMaterial,
			gameData.m_ScaleGUI,
			tex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		newObj.transform.position = new Vector3(tmpPos.x, tmpPos.y, tmpPos.z);
		nameBoundSize = rank.nameSizes[1];
		newObj.transform.localScale = nameBoundSize;
		newObj.transform.Translate( newObj.transform.localScale.x / 2, 0, -0.0001f );
		newObj.transform.parent = listParent.transform;
		newObj.renderer.enabled = false;
		
		if (rank.userIds[1] == -1) {
			newObj.SetActive ( false );
		}
		
		listNameLink1.Add ( newObj );

		// face
		foreach(OtherUserData user in userList) {
			// Checks each user in userList against both ids. j tells which member matched: it
			// places the avatar on the left for the first member and to the right for the second,
			// and chooses the lists ending in 0 or 1.
			for (int j = 0; j < rank.userIds.Count; j++) {
				if (user.userId != rank.userIds[j]) {
					continue;
				}
				
				// avatar bg
				returnUV    = new Rect[1];
				returnArray = new int[] { 46 };
				returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
				newObj      = GUI3DTextureBase.Instantiate(
					idx,
					position,
					returnUV,
					textureImagePaths[returnArray[ 0 ]],
					baseMaterial,
					gameData.m_ScaleGUI,
					tex,
					GUIDefine.GUIAnchor.MiddleCenter,
					false
					);
				newObj.transform.position = listBase[idx].transform.position;
				newObj.transform.Translate(new Vector3(-listBase[idx].transform.localScale.x / 2, -listBase[idx].transform.localScale.y / 2, 0));
				// Pair avatars are squares 40% of the row height, centred at 23.34% of the row
				// width for the first member and 32.34% for the second.
				float avatarSize = listBase[listBase.Count-1].transform.localScale.y * 0.4f;
				newObj.transform.localScale = new Vector3( avatarSize, avatarSize, newObj.transform.localScale.z );
				transX = listBase[idx].transform.localScale.x * 0.2334f;
				if ( j == 1 ) {
					transX = listBase[idx].transform.localScale.x * 0.3234f;
				}
				transY = listBase[idx].transform.localScale.y * 0.5f;
				newObj.transform.Translate( new Vector3(transX, transY, -0.0001f) );
				
				newObj.layer				= 2;
				newObj.transform.parent	= listParent.transform;
				
				newObj.renderer.material.color = CommonFunc.Instance().getSexBGColor(user.sex);
				if (j == 0) {
					listFaceBG0.Add ( newObj );
				} else {
					listFaceBG1.Add ( newObj );
				}
				
				// face
				returnUV    = new Rect[1];
				returnArray = new int[] { 46 };
				returnUV    = CommonFunc.Instance().getGUI3DRectArray( rectUVs, returnArray );
				newObj      = GUI3DTextureBase.Instantiate(
					user.userId,
					position,
					returnUV,
					textureImagePaths[returnArray[ 0 ]],
					baseMaterial,
					gameData.m_ScaleGUI,
					tex,
					GUIDefine.GUIAnchor.MiddleCenter,
					false
					);
				if (j == 0) {
					newObj.transform.position = listFaceBG0[listFaceBG0.Count-1].transform.position;
					newObj.transform.localScale = listFaceBG0[listFaceBG0.Count-1].transform.localScale;
				} else {
					newObj.transform.position = listFaceBG1[listFaceBG1.Count-1].transform.position;
					newObj.transform.localScale = listFaceBG1[listFaceBG1.Count-1].transform.localScale;
				}
				newObj.transform.Translate (new Vector3(0, 0, -0.0001f));
				newObj.transform.parent	= listParent.transform;
				
				newObj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture( user.userId, user.avatar.hash, TextureSizeKind.S );
				if (j == 0) {
					listFace0.Add ( newObj );
				} else {
					listFace1.Add ( newObj );
				}
			}
		}
		tex.onDown = null;
		tex.onDrag = null;
		tex.onUp = null;
		tex.onUpAsButton = null;
	}

#endregion

#region on

	/// <summary>戻るボタン- OnDown.</summary>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Image 1 is the pressed look for buttons built with these three handlers; lifting the
		// finger or leaving the button restores image 0.
		gui.ChangeTexture(1);
	}

	/// <summary>戻るボタン- OnUp.</summary>
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}

	/// <summary>戻るボタン- OnExit.</summary>
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Back button. It stops inertia, closes this screen, which destroys its GUI, and opens the
	/// ranking list screen with its scene at Ranking.
	/// </summary>
	public void OnList(GUI3DTextureBase gui) {
		impact = 0.0f;

		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );

		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		setActive ( false );
		parentBase.rankList.setActive ( true );
		parentBase.rankList.scene = RankingList.Scene.Ranking;
	}

	/// <summary>
	/// Opens the result screen. Like OnPrize, OnRule, OnRank and OnVote, it closes this screen
	/// first, then activates the next screen and sets that screen's scene.
	/// </summary>
	public void OnResult(GUI3DTextureBase gui) {
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
	
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog("result");
		setActive (false);
		parentBase.rankResult.setActive ( true );
		parentBase.rankResult.scene = RankingResult.Scene.Ranking;
	}

	public void OnPrize(GUI3DTextureBase gui) {
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog("prize");
		setActive (false);
		parentBase.rankPrize.setActive ( true );
		parentBase.rankPrize.scene = RankingPrize.Scene.Ranking;
	}

	public void OnRule(GUI3DTextureBase gui) {
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog("rule");
		setActive (false);
		parentBase.rankRule.setActive ( true );
		parentBase.rankRule.scene = RankingRule.Scene.Ranking;
	}

	// 自分のいる所へいくボタン
	public void OnRank(GUI3DTextureBase gui) {
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();

		CommonFunc.Instance().debugLog("rank");
		
		setActive (false);
		gameData.setRankingRankTabKind (RankingRankTabKind.Own);
		parentBase.rankRank.setActive ( true );
		parentBase.rankRank.scene = RankingRank.Scene.Ranking;
	}

	public void OnPopup(GUI3DTextureBase gui) {
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
	}

	/// <summary>
	/// Switches to the Gacha scene with gacha kind -1, without closing this screen first.
	/// </summary>
	public void OnGacha(GUI3DTextureBase gui) {
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog ( "gacha" );
		gameData.setGachaKind ( -1 );
		CommonFunc.Instance().changeScene("Gacha", true, true);
	}
	
	/// <summary>
	/// Switches to the Shop scene on the gold shop and its item tab.
	/// </summary>
	public void OnShop(GUI3DTextureBase gui) {
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );

		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog ( "shop" );
		gameData.setShopKind ( ShopKind.Gold );
		gameData.setShopTabKind ( ShopTabKind.Item );
		CommonFunc.Instance().changeScene("Shop", true, true);
	}

	/// <summary>
	/// Opens the vote screen with m_voteKind set to Entry.
	/// </summary>
	public void OnVote(GUI3DTextureBase gui) {
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog("vote");
		setActive (false);
		parentBase.rankVote.setActive ( true );
		AppFunc.Instance().getGameData().m_voteKind = VoteKind.Entry;
		parentBase.rankVote.scene = RankingVote.Scene.Ranking;
	}
	/// <summary>
	/// ランキングタブのイベント.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnTabTap( GUI3DTextureBase gui )
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// Tapping the tab that is already selected does nothing, not even the sound.
		if ( gui.id == (int)gameData.m_rankingRankTabKind ) {
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		gameData.setRankingRankTabKind( (RankingRankTabKind)gui.id );
		
		// Refreshes every tab image from the new kind: the matching tab gets image 0 and the
		// others image 1.
		for( int i = 0; i < tabList.Count; i++ ) {
			if ( (int)gameData.m_rankingRankTabKind == tabList[i].GetComponent<GUI3DTextureBase>().id ) {
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
				CommonFunc.Instance().debugLog("true:" + i);
			} else {
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
				CommonFunc.Instance().debugLog("false:" + i);
			}
		}
		impact = 0.0f;
		// SetList makes Update send ranking.ranking with the new disp value; ranking.list is not
		// requested again.
		scene = Scene.SetList;

		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

	}
	
	/// <summary>
	/// リストを掴んだときのイベント.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnListDown( GUI3DTextureBase gui )
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		// Start of a touch on a row or the window. It records the start y for drag deltas and the
		// tap check, and stops any running inertia so the list halts under the finger.
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		
		impact = 0.0f;
		isImpact = false;
	}

	public void OnListUp(GUI3DTextureBase gui)
	{
		// Release starts inertia with the last drag delta left in impact; Update applies it from
		// the next frame on.
		isImpact = true; 
	}

	/// <summary>mouseUpAsButton.</summary>
	public void OnListTap(GUI3DTextureBase gui) {

		// Ignores the release that ends a real drag.
		if (isDraged) {
			return;
		}

		AppGameData gameData = AppFunc.Instance().getGameData();

		// Converts mouse y to coordinates centred on the screen by subtracting half the screen
		// height, then ignores taps above or below the scroll window. For example, a screen height
		// of 1136 and a mouse y of 900 give 332, which is compared with the window edges.
		if ( parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gameData.m_screen_height / 2
		    || parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gameData.m_screen_height / 2) {
			return;
		}

		// Also ignores a touch that ended more than a tenth of the screen height from where it
		// began, for example more than 113.6 pixels on a 1136-pixel screen.
		if (Math.Abs(initTouchPos - Input.mousePosition.y) > gameData.m_screen_height / 10f) {
			return;
		}

		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		impact = 0.0f;

		CommonFunc.Instance().debugLog("tap");
		// リンクのユーザー
		CommonFunc.Instance().debugLog(gui.id);
		// gui.id is the user id given to the link when it was built; the myHome scene then opens
		// on that user's profile.
		gameData.setSelectUserId ( gui.id );
		
		gameData.setHomeKind ( HomeKind.Profile );

		gameData.setProfileKind ( ProfileKind.None );

		CommonFunc.Instance().changeScene("myHome", true, true);
	}
	
	/// <summary>
	/// リストスクロール時、メニューアイテムはスワイプ感覚で止まるようにし、メニュー説明部分は動かさない.
	/// </summary>
	/// <param name="gui">Gui.</param>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		// Moves listParent by the mouse delta since the last event, clamped to the range 0 to
		// scrollBtmTrans. It then updates the drag flags, the inertia value and the scroll marks.
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		nowY = Input.mousePosition.y;
		// paddingをとる.
		float tempMaxY;
		// Top of the first row and bottom of the last row in world y. With no rows the window
		// edges stand in, so any delta keeps the list at 0.
		if (listBase.Count > 0) {
			tempMaxY = (listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2);
		} else {
			tempMaxY = dragLmtTop;
		}
		float tempMinY;
		if (listBase.Count > 0) {
			tempMinY = (listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2);
		} else {
			tempMinY = dragLmtBottom;
		}
		
		// If the move would pull the first row's top below the window top, the list snaps to 0. If
		// it would lift the last row's bottom above the window bottom, it snaps to scrollBtmTrans.
		// Otherwise it moves by the delta. For example, with 10 rows of 100 in a 600 window, the
		// list at 350 and a delta of +80 would lift the last row 30 too high, so it goes to 400.
		if(dragLmtTop > tempMaxY + (nowY - pastY)
		   || dragLmtBottom < tempMinY + (nowY - pastY)) {
			if(dragLmtTop > tempMaxY + (nowY - pastY)) {
				moveY = 0;
			} else {
				moveY = scrollBtmTrans;
			}
		} else {
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		listParent.transform.localPosition =
			new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		
		// isDraged ends up true for any event with a nonzero delta, replacing the value set above.
		isDraged = !(pastY == nowY);

		// During the first moves of a touch, anything within 10 pixels of the start still counts
		// as a tap. Once the finger passes 10 pixels, isInitTap ends and later events judge
		// isDraged by the delta alone.
		if (isInitTap) {
			float toucPointCheckAbs = 0.0f;
			if (initTouchPos > nowY) {
				toucPointCheckAbs = (initTouchPos - nowY);
			} else {
				toucPointCheckAbs = (nowY - initTouchPos);
			}

			// どれくらい動いたらをサーチする
			if (toucPointCheckAbs < 10.0f) {
				isDraged = false;
			} else {
				isInitTap = false;
			}
		}


		// 慣性を測るため.
		impact = nowY - pastY;

		// For the marks, the row edges are pulled in by 30% of a row, so the up or down mark hides
		// once less than 30% of a row is out of view.
		if (listBase.Count > 0) {
			tempMaxY = (listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2 - listBase [0].transform.localScale.y * 0.3f);
		} else {
			tempMaxY = dragLmtTop;
		}
		if (listBase.Count > 0) {
			tempMinY = (listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2 + listBase [listBase.Count - 1].transform.localScale.y * 0.3f);
		} else {
			tempMinY = dragLmtBottom;
		}
		// The marks change only while part of the list, beyond that 30% margin, lies outside the
		// window.
		if (listBase.Count > 0) {
			if(dragLmtTop < tempMaxY
			   || dragLmtBottom > tempMinY) {
				if(dragLmtTop > tempMaxY + (nowY - pastY)) {
					scrollUpMark.SetActive ( false );
				} else {
					scrollUpMark.SetActive ( true );
				}
				if(dragLmtBottom <= tempMinY + (nowY - pastY)) {
					scrollDownMark.SetActive ( false );
				} else {
					scrollDownMark.SetActive ( true );
				}
			}
		}

		pastY = nowY;
	}

	/// <summary>
	/// 自分のいる位置にリストを移動させる.
	/// </summary>
	public void setMove() {
		// Scrolls so the user's row comes to the top of the window. It feeds a synthetic drag
		// through the same clamp as OnListDrag, and does nothing when there is no own row.
		if (ownIdx == -1) {
			return;
		}
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		pastY = 0.0f;
		// The synthetic delta is the distance from row 0 to the own row. For example, rows of 100
		// and ownIdx 5 give 500; with 10 rows in a 600 window the last row would rise 100 too
		// high, so the list stops at scrollBtmTrans, 400.
		nowY = listBase[0].transform.position.y - listBase[ownIdx].transform.position.y;
		float tempMaxY, tempMinY;
		// paddingをとる.
		if (listBase.Count > 0) {
			tempMaxY = (listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2);
		} else {
			tempMaxY = dragLmtTop;
		}
		if (listBase.Count > 0) {
			tempMinY = (listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2);
		} else {
			tempMinY = dragLmtBottom;
		}
		
		if(dragLmtTop > tempMaxY + (nowY - pastY)
		   || dragLmtBottom < tempMinY + (nowY - pastY)) {
			if(dragLmtTop > tempMaxY + (nowY - pastY)) {
				moveY = 0;
			} else {
				moveY = scrollBtmTrans;
			}
		} else {
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		listParent.transform.localPosition =
			new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		
		isDraged = !(pastY == nowY);
		if (listBase.Count > 0) {
			tempMaxY = (listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2 - listBase [0].transform.localScale.y * 0.3f);
		} else {
			tempMaxY = dragLmtTop;
		}
		if (listBase.Count > 0) {
			tempMinY = (listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2 + listBase [listBase.Count - 1].transform.localScale.y * 0.3f);
		} else {
			tempMinY = dragLmtBottom;
		}
		if (listBase.Count > 0) {
			if(dragLmtTop < tempMaxY
			   || dragLmtBottom > tempMinY) {
				if(dragLmtTop > tempMaxY + (nowY - pastY)) {
					scrollUpMark.SetActive ( false );
				} else {
					scrollUpMark.SetActive ( true );
				}
				if(dragLmtBottom <= tempMinY + (nowY - pastY)) {
					scrollDownMark.SetActive ( false );
				} else {
					scrollDownMark.SetActive ( true );
				}
			}
		}
		pastY = nowY;
	}

#endregion

	/// <summary>
	/// 真更新処理.
	/// </summary>
	private void Update() {
		// Runs one step of the scene machine per frame, in the order listed on Scene.
		switch(scene) {
		case Scene.Ranking:
			// サーバデータ取得
			getServerRankingList ();
			scene = Scene.RankingWait;
			break;
		case Scene.RankingWait:
			// Waits until ApiRequest's server_request flag is set, then clears it before moving
			// on, so the next wait starts from false.
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {
				CommonFunc.Instance().debugLog("scene RankingWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.SetList;
			}
			break;
		case Scene.SetList:

			// サーバデータ取得
			getServerRankingRanking();
			scene = Scene.SetListWait;
			break;
		case Scene.SetListWait:
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {
				CommonFunc.Instance().debugLog("scene SetListWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.UpdateMsk;


				// Hides the load and server objects once the ranking.ranking round trip is done;
				// the load mask goes off on the next frame in UpdateMsk.
				AppManager.GetAppManager().loadAndServerObjActive( false );
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive( false );
			scene = Scene.Update;
			break;
		case Scene.Update:
			// リストスクロールの制限.
			
			// paddingをとる.
			float tempMaxY;
			// Inertia after release uses the same clamp as OnListDrag, with impact as the delta.
			// After each move, impact steps one m_ScaleGUI toward zero.
			if(isImpact) {
				AppGameData gameData = AppFunc.Instance().getGameData();

				if (listBase.Count > 0) {
					tempMaxY = (listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2);
				} else {
					tempMaxY = dragLmtTop;
				}
				float tempMinY;
				if (listBase.Count > 0) {
					tempMinY = (listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2);
				} else {
					tempMinY = dragLmtBottom;
				}
				
				if(dragLmtTop > tempMaxY + impact
				   || dragLmtBottom < tempMinY + impact) {
					if(dragLmtTop > tempMaxY + impact) {
						moveY = 0;		//!< 移動距離
					} else {
						moveY = scrollBtmTrans;
					}
				} else {
					moveY = listParent.transform.localPosition.y + impact;
					isDraged = true;
				}
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
				if (listBase.Count > 0) {
					tempMaxY = (listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2 - listBase [0].transform.localScale.y * 0.3f);
				} else {
					tempMaxY = dragLmtTop;
				}
				if (listBase.Count > 0) {
					tempMinY = (listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2 + listBase [listBase.Count - 1].transform.localScale.y * 0.3f);
				} else {
					tempMinY = dragLmtBottom;
				}
				if (listBase.Count > 0) {
					if(dragLmtTop < tempMaxY
					   || dragLmtBottom > tempMinY) {
						if(dragLmtTop > tempMaxY + impact) {
							scrollUpMark.SetActive ( false );
						} else {
							scrollUpMark.SetActive ( true );
						}
						if(dragLmtBottom < tempMinY + impact) {
							scrollDownMark.SetActive ( false );
						} else {
							scrollDownMark.SetActive ( true );
						}
					}
				}
				
				isDraged = !(pastY == nowY);
				// Example with m_ScaleGUI 1 and impact 5: the list moves 5, 4, 3, 2 and 1 units
				// over five frames, then impact reaches 0 and inertia stops. A negative impact
				// counts up toward zero the same way.
				if(impact > 0) {
					impact -= 1 * gameData.m_ScaleGUI;
					if(impact <= 0) {
						isImpact = false;
					}
				} else {
					impact += 1 * gameData.m_ScaleGUI;
					if(impact >= 0) {
						isImpact = false;
					}
				}
			}
			// Moves the scroll bar down from its start in proportion to how far the list has
			// scrolled: yPer = window height × list y / overflow. For example, a 600 window, 400
			// of overflow and a list y of 200 give 300. With no overflow yPer stays 0 and the bar
			// stays at its start.
			float yPer = 0.0f;
			if (listBase.Count > 0) {
				float dragBarHeight = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
				if (dragBarHeight > 0) {
					float moveDis = listParent.transform.position.y;
					yPer = scrollBGHeight * moveDis / dragBarHeight;
				}
				scrollBarList.transform.position = new Vector3 (scrollBarList.transform.position.x, scrollBarInitPos.y - yPer, scrollBarList.transform.position.z);
			}

			break;
		}
	}
	
#region リクエスト用

	#region コールバック

	/// <summary>
	/// ランキングリストリクエスト.
	/// </summary>
	public void getServerRankingList()
	{
		// Requests ranking.list with no parameters; getRequestRankingList handles the reply.
		Hashtable parameter = new Hashtable();

		SingletonMonoBehaviour<ApiRequest>.Instance.Request ("ranking.list", parameter, getRequestRankingList, false);
	}
	
	/// <summary>
	/// ランキングリストrequestの内容をアプリに反映.
	/// </summary>
	/// <param name="result">Result.</param>
	public void getRequestRankingList(ApiRequest.Result result) {
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("RequestCircleData");

		// サーバ応答状態チェック
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) ) {
			return;
		}

		if ( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ) {

			AppManager.GetAppManager().loadAndServerObjActive( false );

			CommonFunc.Instance().debugLog("RequestCircleData ok");

			// Parses the body with MiniJSON. Both info lists are cleared first, so a missing or
			// null key leaves that list empty.
			IDictionary dic = Json.Deserialize( result.text ) as IDictionary;

			rankRegularInfoList.Clear ();
			if (dic.Contains ( "regular" ) && dic ["regular"] != null) {
				IList list = (IList)dic[ "regular" ];
				gameData.setRankingRegularInfo ( ref rankRegularInfoList, list);
			}
			rankSpecialInfoList.Clear ();
			if (dic.Contains ( "special" ) && dic ["special"] != null) {
				IList list = (IList)dic[ "special" ];
				gameData.setRankingSpecialInfo ( ref rankSpecialInfoList, list);
			}
		} else {
			// On a nonzero code, this clears the request flag that the wait states poll and raises
			// an error window. Its button plays the back sound, hides the window and reloads the
			// Ranking scene on the list view.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture_mouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tempStr = "ランキングリスト取得エラーが発生しました";
				
				AppManager.GetAppManager().errorWnd.ChangeExplain ( tempStr );
			// messageWindow
					texture_mouse.onUpAsButton = (GUI3DTextureBase g)=> {
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
						AppManager.GetAppManager().errorWnd.Hide();
						gameData.setRankingKind ( RankingKind.List );
						CommonFunc.Instance().changeScene("Ranking", true, true);
					};
					AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc ( texture_mouse );
					AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
	}

	/// <summary>
	/// ランキング概要取得.
	/// </summary>
	public void getServerRankingRanking()
	{
		// Requests the ranking rows for m_rankingId. The id goes in rid for regular rankings or
		// sid for special ones. disp is 0 for the Circle tab, 1 for High and 2 for any other tab,
		// such as Own.
		AppGameData gameData = AppFunc.Instance().getGameData();
		Hashtable parameter = new Hashtable();

		if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
			parameter.Add( "rid", gameData.m_rankingId.ToString() );
		} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
			parameter.Add( "sid", gameData.m_rankingId.ToString() );
		}
		
		int kind = 0;
		if (gameData.m_rankingRankTabKind == RankingRankTabKind.Circle) {
			kind = 0;
		} else if (gameData.m_rankingRankTabKind == RankingRankTabKind.High) {
			kind = 1;
		} else {
			kind = 2;
		}
		parameter.Add( "disp", kind.ToString() );
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request ("ranking.ranking", parameter, getRequestRankingRanking, false);
	}
	
	/// <summary>
	/// ランキング概要取得の結果をアプリに反映.
	/// </summary>
	/// <param name="result">Result.</param>
	public void getRequestRankingRanking(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestRankingRanking");

		// サーバ応答状態チェック
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) ) {
			return;
		}

		AppGameData gameData = AppFunc.Instance().getGameData();

		// Both result lists are cleared before the code is checked, so after a failed response no
		// results remain.
		userResultList.Clear();
		coupleResultList.Clear ();
		
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		if ( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ) {

			CommonFunc.Instance().debugLog("RequestRankingRanking ok");

			IDictionary dic = Json.Deserialize(result.text) as IDictionary;

			// The ranking block is read first because unit below comes from the data it fills.
			if (dic.Contains ( "ranking" ) && dic ["ranking"] != null) {
				IDictionary dic2 = (IDictionary)dic[ "ranking" ];
				if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
					gameData.setRankingRegularData( ref rankRegularData, dic2 );
				} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
					gameData.setRankingSpecialData( ref rankSpecialData, dic2 );
				}
			}
			int unit = 0;
			if (gameData.m_rankingRSKind == RankingRSKind.Regular) {
				unit = rankRegularData.unit;
			} else if (gameData.m_rankingRSKind == RankingRSKind.Special) {
				unit = rankSpecialData.unit;
			}
			// The result array is parsed as single results for unit 0 or as pairs for unit 1;
			// other units leave both lists empty.
			if (unit == 0) {
				if (dic.Contains ( "result" ) && dic ["result"] != null) {
					IList list = (IList)dic[ "result" ];
					gameData.setRankingUserResult ( ref userResultList, list );
				}
			} else if (unit == 1) {
				if (dic.Contains ( "result" ) && dic ["result"] != null) {
					IList list = (IList)dic[ "result" ];
					gameData.setRankingCoupleResult ( ref coupleResultList, list );
				}
			}
			
			errorCode = 0;
			if (dic.Contains ( "error" ) && dic ["error"] != null) {
				// Parses the text form of the value, so a value that is not an integer makes
				// int.Parse throw; the reward field is read the same way with bool.Parse.
				errorCode = int.Parse( dic[ "error" ].ToString() );
			}
			
			if (dic.Contains ( "reward" ) && dic ["reward"] != null) {
				rewardFlag = bool.Parse( dic[ "reward" ].ToString() );
			}

			// Users are cleared and refilled for the avatar lookups in the row builders.
			userList.Clear();
			if (dic.Contains ( "users" ) && dic ["users"] != null) {
				IList users = (IList)dic[ "users" ];
				gameData.setOtherUserData( ref userList, users );
			}

			// Rebuilds the screen with the new data; setList also hides the load mask.
			setList ();
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture_mouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tempStr = string.Empty;

			// Code 1 shows the no-ranking-information message, and any other code a generic error.
			// The window's button closes this screen, activates the list screen and reloads the
			// Ranking scene on the list view.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
			{
			case 1:
				tempStr = "ランキング情報がありません";
				break;
			default:
				tempStr = "ランキング順位取得エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain ( tempStr );
			// messageWindow
			texture_mouse.onUpAsButton = (GUI3DTextureBase g)=> {
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
				AppManager.GetAppManager().errorWnd.Hide();
				setActive (false);
				parentBase.rankList.setActive ( true );
				gameData.setRankingKind ( RankingKind.List );
				CommonFunc.Instance().changeScene("Ranking", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc ( texture_mouse );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );

		}
	}
	
#endregion
#endregion


	#region variable

	/// <summary>ランキングのランキング.</summary>
	public class RankingRanking {
		/// <summary>
		/// Compared with 1 to 3 to choose the medal icon and with 9999 for the smaller digit scale.
		/// </summary>
		public int rank;							//!< 順位
		public string name0;						//!< ユーザーネーム
		public string name1;						//!< ユーザーネーム
		/// <summary>
		/// One id for single rows and two for pair rows, in display order; -1 turns off the link
		/// for that name.
		/// </summary>
		public List<int> userIds;					//!< ユーザーID
		public int score;							//!< 獲得点
		/// <summary>
		/// Text bounds of each name at fontSize, parallel to userIds; used as the size of the
		/// invisible link over that name.
		/// </summary>
		public List<Vector3> nameSizes;						// 名前の長さ
	}

	#endregion
}
