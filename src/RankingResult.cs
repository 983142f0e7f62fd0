/*
 * Builds and runs a ranking result screen. It fetches the ranking list and then one ranking's
 * result from the server, lays the result out as a vertically scrollable column, and sends button
 * taps to other screens. Showing the screen with setActive(true) runs InitView, which packs every
 * texture into one atlas and creates all GUI objects, most of them hidden or holding placeholder
 * text. setActive(false) destroys that atlas, its materials and the object tree again. Update
 * steps a small state machine: setting scene to Ranking requests the list, then the result, and
 * the result callback stores the parsed data in the shared fields and calls setList to fill in and
 * position the rows. In the Update state, the drag callbacks and Update share moveY, impact, pastY
 * and the drag limits to move the list, coast it after release and place the scroll bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

/// <summary>
/// MonoBehaviour for one screen among the parent's screens. It is created through the static
/// Instantiate, and it reaches the other screens (rankRank, rankPrize, rankRule, rankList) and the
/// short menu through parentBase.
/// </summary>
public class RankingResult : MonoBehaviour {
	/// <summary>
	/// States that Update steps through. Each request state sends one server call and moves
	/// straight to its wait state. A wait state advances only once the API's server_request flag is
	/// set, and it resets the flag. Update is the resting state in which scrolling and inertia run.
	/// </summary>
	public enum Scene {
		Ranking,			// ﾗﾝｷﾝｸﾞ要求
		RankingWait,		// ﾗﾝｷﾝｸﾞ待ち
		SetList,			// ﾗﾝｷﾝｸﾞﾘｽﾄ要求
		SetListWait,		// ﾗﾝｷﾝｸﾞﾘｽﾄ要求待ち

		SetPrize,			// 受け取り要求
		SetProzeWait,		// 受け取り待ち

		UpdateMsk,			// マスク外し
		Update				// 描画
	}

	/// <summary>
	/// Plane pieces of the scroll window, filled by setOnePlanePopWindow in InitView. scrollBGWidth
	/// and scrollBGHeight give the window's size.
	/// </summary>
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	/// <summary>
	/// Material created in Init and handed to setOnePlanePopWindow for the scroll window planes.
	/// </summary>
	public Material matScrollBG;
	public bool maskFlag;
	public Scene scene;
	/// <summary>
	/// Text object with empty text. InitView creates it only so that its renderer's material can be
	/// taken as baseTextMaterial, which the later text objects then share.
	/// </summary>
	public GameObject nullObj;
	/// <summary>
	/// Screen y of the touch that started the current drag. OnListDrag treats the list as not
	/// dragged until the finger is 10 pixels away from it.
	/// </summary>
	public float initTouchPos;
	/// <summary>
	/// Set on touch down and cleared once the finger has moved at least 10 pixels from
	/// initTouchPos.
	/// </summary>
	public bool isInitTap;
	/// <summary>
	/// Inertia step in screen pixels per frame. OnListDrag sets it to the last drag delta, and
	/// Update moves it one m_ScaleGUI step toward zero each frame while isImpact is set.
	/// </summary>
	public float impact;
	/// <summary>
	/// Set when the finger lifts. It is cleared by the next touch down or once impact reaches or
	/// crosses zero.
	/// </summary>
	public bool isImpact;
	/// <summary>
	/// Greatest local y that listParent takes at the bottom limit: content height minus window
	/// height, clamped to zero when the content fits in the window.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// World position of the scroll bar with the list at rest. Update moves the bar down from this
	/// point in proportion to the list's y.
	/// </summary>
	public Vector3 scrollBarInitPos;
	/// <summary>
	/// Resource paths packed into the atlas. An entry's index is also its index in rectUVs and in
	/// the texNum arrays used to pick each object's atlas rectangles.
	/// </summary>
	public string[] textureImagePaths;
	/// <summary>
	/// Source textures, held only while the atlas is packed. The entries are set to null right
	/// afterwards.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rectangle of each packed texture inside texMain, in the same order as textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	/// <summary>
	/// Filled from the ranking.list response. setList and OnSNS take the first entry whose id
	/// equals m_rankingId, and they use this list only for Regular rankings.
	/// </summary>
	public List<RankingRegularInfo> rankRegularInfoList;
	/// <summary>
	/// Special counterpart of rankRegularInfoList, used when m_rankingRSKind is Special.
	/// </summary>
	public List<RankingSpecialInfo> rankSpecialInfoList;
	public RankingSimpleData rankSimpleData;
	public RankingResultInfo rankResultInfo;
	/// <summary>
	/// Reward items from the ranking.result response. setList creates one text row per item.
	/// </summary>
	public List<ItemInfo> itemInfos;
	/// <summary>
	/// Score of the top entry from top_score. It is 0 when the field is absent.
	/// </summary>
	public int topHighScore;
	/// <summary>
	/// Receipt state from the response. setExplain shows its own message for each of 0, 1 and 2,
	/// and shows the SNS button only for 1.
	/// </summary>
	public int receive;
	/// <summary>
	/// reward_number from the response, left at -1 when the field is absent.
	/// </summary>
	public int rewardNumber;
	/// <summary>
	/// Starts as a fraction of the screen width. Init multiplies it in place by m_screenRect.width,
	/// so it holds a screen-sized value after one Init; for example, 0.61099 on a screen 1000 wide
	/// becomes 610.99.
	/// </summary>
	public float scrollBGWidth = 0.61099f;
	/// <summary>
	/// Same as scrollBGWidth, but scaled by the screen height in Init.
	/// </summary>
	public float scrollBGHeight = 0.6905f;
	public bool initCreateFlag = true;
	public int columnCnt = 1;

	/// <summary>
	/// Owner screen set by Init. It gives access to the sibling screens and to the short menu.
	/// </summary>
	public RankingBase parentBase{ get; private set; }
		
	/// <summary>
	/// Root of every object that InitView creates. Destroying it in setActive(false) removes them
	/// all together.
	/// </summary>
	public GameObject GUI{ get; private set; }
	public GameObject background{ get; private set; }
	public GameObject banner{ get; private set; }
	public GameObject title{ get; private set; }
	public GameObject period{ get; private set; }
	public GameObject explainTextBG{ get; private set; }
	public GameObject explainText{ get; private set; }
	public GameObject backBtn{ get; private set; }
	public GameObject rankBtn{ get; private set; }
	public GameObject ruleBtn{ get; private set; }
	public GameObject prizeBtn{ get; private set; }
	public GameObject resultBtn{ get; private set; }
	public GameObject eventPopBtn{ get; private set; }
	public GameObject entryBtn{ get; private set; }
	public GameObject voteBtn{ get; private set; }
	public GameObject shopBtn{ get; private set; }
	public GameObject gachaBtn{ get; private set; }
	public GameObject SNSBtn{ get; private set; }
	public List<GameObject> tabList{ get; private set; }
	public GameObject scrollBarList{ get; private set; }
	public GameObject scrollUpMark{ get; private set; }
	public GameObject scrollDownMark{ get; private set; }
	/// <summary>
	/// Parent of every scrolling row. Scrolling changes only its local y, so all rows move as one.
	/// </summary>
	public GameObject listParent{ get; private set; }
	public GameObject tabParent{ get; private set; }
	public GameObject nameTextObj{ get; private set; }
	public GameObject limitTimeObj{ get; private set; }
	public GameObject myRankObj{ get; private set; }
	public GameObject myScoreObj{ get; private set; }
	public GameObject myRewardsObj{ get; private set; }
	public GameObject highScoreObj{ get; private set; }
	/// <summary>
	/// Row that stays hidden under the high score. Its lower edge marks the bottom of the content
	/// in every bound calculation in setList, OnListDrag and Update.
	/// </summary>
	public GameObject lastObj{ get; private set; }
	public GameObject nameText{ get; private set; }
	public GameObject limitTime{ get; private set; }
	public GameObject myRank{ get; private set; }
	public GameObject myScore{ get; private set; }
	/// <summary>
	/// Text rows created by setList, one per reward item, or a single placeholder row when there
	/// are none.
	/// </summary>
	public List<GameObject> myRewards{ get; private set; }
	public GameObject highScore{ get; private set; }
	/// <summary>
	/// Medal image sets, each with the gold, silver and bronze rectangles. setList only positions
	/// and shows myRankImg.
	/// </summary>
	public GameObject myRankImgL{ get; private set; }
	public GameObject myRankImgR{ get; private set; }
	public GameObject myRankImg{ get; private set; }
	public GameObject listReceiptBtn{ get; private set; }
	
	public bool isDraged{ get; private set; }		//リストをスクロールできるか
	/// <summary>
	/// Local y last given to listParent: 0 at the top limit, scrollBtmTrans at the bottom limit,
	/// otherwise the current offset plus the drag or inertia step.
	/// </summary>
	public float moveY{ get; private set; }
	public float initPosY{ get; private set; }
	/// <summary>
	/// Screen y of the previous drag sample. Each drag step moves the list by nowY - pastY.
	/// </summary>
	public float pastY{ get; private set; }
	/// <summary>
	/// World y of the scroll window's top edge, computed in setList. The list may not move so that
	/// its top drops below this edge.
	/// </summary>
	public float dragLmtTop{ get; private set; }
	/// <summary>
	/// World y of the scroll window's bottom edge. The list may not move so that its bottom rises
	/// above this edge.
	/// </summary>
	public float dragLmtBottom{ get; private set; }
	public float nowY{ get; private set; }
	
	
	/// <summary>
	/// Creates the host object under the parent's GUI, adds this component and runs Init before
	/// returning it. The view itself is not built until setActive(true).
	/// </summary>
	public static RankingResult Instantiate(RankingBase parent) {
		GameObject obj = new GameObject("RankingResult");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<RankingResult>();
		obj.GetComponent<RankingResult>().Init(parent);
		return obj.GetComponent<RankingResult>();
	}
	
	public void Init(RankingBase parent) {
		// Turns the fractional window size into screen-based values. A second Init on the same
		// component would scale the values again.
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		scrollBGs = new List<GameObject>();
		// Scroll window material. InitView later passes it to setOnePlanePopWindow.
		matScrollBG = CommonFunc.Instance().createMaterial();
		

		
		// Starts at rest. No request is sent until something sets scene to Ranking.
		scene = Scene.Update;
		
		//親初期化
		parentBase = parent;
		
		
		//初期化
		tabList = new List<GameObject>();
		// The collections are created once here. The response handlers clear and refill them in
		// place.
		myRewards = new List<GameObject>();
		rankRegularInfoList = new List<RankingRegularInfo>();
		rankSpecialInfoList = new List<RankingSpecialInfo>();
		rankSimpleData = new RankingSimpleData();
		rankResultInfo = new RankingResultInfo();
		itemInfos = new List<ItemInfo>();
		
		//非表示
		gameObject.SetActive(false);
		
	}  
	
	/// <summary>
	/// Frees the atlas and both materials, then runs the hide path of setActive, which also
	/// destroys the object tree and calls the short menu.
	/// </summary>
	public void OnDestroy() {
		//テクスチャの開放
		UnityEngine.Object.Destroy(texMain);
		

		//マテリアルの開放
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		
		
		setActive(false);
	}
	
	//描画設定
	public void setActive(bool isActive) {
		// On show, the object is activated before InitView builds its children. On hide, it is
		// deactivated before its contents are destroyed.
		gameObject.SetActive(isActive);
		// The hide path frees everything InitView created, so a later show rebuilds it all from
		// scratch.
		if(isActive == false) {
			
			//テクスチャの開放
			UnityEngine.Object.Destroy(texMain);
			
			//マテリアルの開放
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);
			
			//オブジェクトの削除
			UnityEngine.Object.Destroy(tabParent);
			UnityEngine.Object.Destroy(listParent);
			// Destroying GUI takes along every child that InitView created, including the scroll
			// window, marks, buttons and rows.
			UnityEngine.Object.Destroy(GUI);
			
			//ショートメニュー
			parentBase.shortMenu.shortMenuActive(true, false);
		} else { 
			// Builds the whole view again, which includes loading and packing all textures, on
			// every show.
			InitView();

			//不要なメモリの開放
			Resources.UnloadUnusedAssets();	//メモリの開放

			// Turns off the loading indicator and calls the short menu the same way as the hide
			// path.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			//ショートメニュー
			parentBase.shortMenu.shortMenuActive(true, false); 
		}
	}
	
	/// <summary>
	/// Builds the complete screen: loads and packs the textures, then creates the background,
	/// title, scroll window, marks, buttons and result rows. The rows start hidden with placeholder
	/// text, so setList only changes text, positions and visibility.
	/// </summary>
	public void InitView() {
		//表示開始時に必要な処理をまとめて記載
		
		
		//画面描画状態を記録する
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Ranking;
		
		// appUserData is fetched here but not read in this method.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		// delegateGui is one container reused for all objects. Its handlers are set just before
		// the objects that should react to them are created, and set back to null afterwards.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegateText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGui = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		// Object tree: GUI holds the fixed parts, List holds the scrolling rows, Tab holds the tab
		// objects, and parentScrollBG holds the scroll window planes.
		GUI = new GameObject("GUI");
		GUI.transform.parent = gameObject.transform;
		
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		
		tabParent = new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;

		//スクロールバー作成
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		
		// Cleared on each build. No reader of this flag appears in this class.
		initCreateFlag = false; 
		
		
		//==テクスチャ====================================================================
		
		
		
		//ﾃｸｽﾁｬの読み込み
		textureImagePaths = new string[] {
			// 0:背景
			"Image/GUI/Window/window_041",
			
			// 1:nullPath
			"Image/null",
			
			// 2:バナー
			"Image/GUI/Item/banner_null",
			
			// 3:スクロールバー
			"Image/GUI/Parts/parts_020",
			
			// 4:スクロールバー
			"Image/GUI/Parts/parts_021",
			
			// 5:アイテムマーク
			"Image/GUI/Item/scrollMark",
			
			// 6:再読込0
			"Image/GUI/Button/button_213_0",
			
			// 7:再読込1
			"Image/GUI/Button/button_213_1",
			
			// 8:表示切替0
			"Image/GUI/Button/button_209_0",
			
			// 9:表示切替1
			"Image/GUI/Button/button_209_1",
			
			// 10:表示切替0
			"Image/GUI/Button/button_210_0",
			
			// 11:表示切替1
			"Image/GUI/Button/button_210_1",
			
			// 12:表示切替0
			"Image/GUI/Button/button_211_0",
			
			// 13:表示切替1
			"Image/GUI/Button/button_211_1",
			
			// 14:表示切替0
			"Image/GUI/Button/button_204_0",
			
			// 15:表示切替1
			"Image/GUI/Button/button_204_1",
			
			// 16:表示切替0
			"Image/GUI/Button/button_212_0",
			
			// 17:表示切替1
			"Image/GUI/Button/button_212_1",
			
			// 18:表示切替0
			"Image/GUI/Button/button_214_0",
			
			// 19:表示切替1
			"Image/GUI/Button/button_214_1",
			
			// 20:表示切替0
			"Image/GUI/Button/button_215_0",
			
			// 21:表示切替1
			"Image/GUI/Button/button_215_1",
			
			// 22:再読込0
			"Image/GUI/Button/button_138_0",
			
			// 23:再読込1
			"Image/GUI/Button/button_138_1",
			
			// 24:表示切替0
			"Image/GUI/Button/button_184_0",
			
			// 25:表示切替1
			"Image/GUI/Button/button_184_1",
			
			// 26:表示切替0
			"Image/GUI/Button/button_106_0",
			
			// 27:表示切替1
			"Image/GUI/Button/button_106_1",
			
			// 28:見出し
			"Image/GUI/Tab/tab_062_0",
			
			// 29:見出し
			"Image/GUI/Tab/tab_062_1",
			
			// 30:見出し
			"Image/GUI/Tab/tab_063_0",
			
			// 31:見出し
			"Image/GUI/Tab/tab_063_1",
			
			// 32:見出し
			"Image/GUI/Tab/tab_064_0",
			
			// 33:見出し
			"Image/GUI/Tab/tab_064_1",
			
			// 34:日付枠
			"Image/GUI/Parts/parts_091",
			
			// 35:ﾎﾞﾀﾝ
			"Image/GUI/Button/button_204_0",
			
			// 36:ﾎﾞﾀﾝ
			"Image/GUI/Button/button_204_1",
			
			// 37:ﾘｽﾄ
			"Image/GUI/Parts/parts_097_4",
			
			// 38:1位.2位.3位背景
			"Image/GUI/Parts/parts_105_0",
			
			// 39:1位.2位.3位背景
			"Image/GUI/Parts/parts_105_1",
			
			// 40:1位.2位.3位背景
			"Image/GUI/Parts/parts_105_2",
			
			// 41:1位.2位.3位背景
			"Image/GUI/Parts/parts_105_3",
			
			// 42:説明ウィンドウ
			"Image/GUI/Parts/parts_078",
			
			// 43:Xファクター0
			"Image/GUI/Button/button_251_0",
			
			// 44:Xファクター1
			"Image/GUI/Button/button_251_1",
			
			// 45:金メダル
			"Image/GUI/Parts/parts_153_0",
			
			// 46:銀メダル
			"Image/GUI/Parts/parts_153_1",
			
			// 47:銅メダル
			"Image/GUI/Parts/parts_153_2"
			
		};
		
		
		
		
		// One slot per path, so an index into textureImagePaths also indexes texBase and, after
		// packing, rectUVs.
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(int i = 0; i < textureImagePaths.Length; i++) {
			// Resources.Load returns null when a path does not exist, and that null slot is then
			// passed on to PackTextures.
			texBase[i] = (Texture2D) Resources.Load(textureImagePaths[i]);		
		}
		
		// Empty target texture. PackTextures resizes it to hold all the inputs.
		texMain = new Texture2D(0, 0);
		
		// Packs all textures with 1 pixel of padding into an atlas of at most 4096 pixels per side
		// and keeps it readable. The returned rectangles are UV rects in input order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// A single material over the atlas serves every texture object, so each object shows its
		// part of the atlas through its own UV rectangles.
		baseMaterial = new Material(Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);		

		
		// Drops the references to the source textures once their pixels are in the atlas, then
		// forces a collection. This leaves them free for the Resources.UnloadUnusedAssets call
		// made after InitView returns.
		for(int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		
		System.GC.Collect();
		
		
		
		
		
		// texNum keeps its default value 0 here, which selects the background entry.
		// getGUI3DRectArray returns the atlas rectangles for the indices in texNum, in the same
		// order.
		Rect[] rect = new Rect[1];
		int[] texNum = new int[1];
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		// rect holds one rectangle per visual state. ChangeTexture is later given an index into
		// this set: 0 or 1 for buttons, 0 to 2 for the medals.
		background = GUI3DTextureBase.Instantiate(0, 
										   new Vector3(0.0f, 0.0f, 10.0f), 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Layer 2 is Unity's built-in Ignore Raycast layer. Non-interactive pieces are put there,
		// while the buttons keep their default layer.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		
		
		
		// From here on, later objects receive the material that the background's renderer actually
		// uses, and that is the material OnDestroy and setActive(false) destroy.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// A null material lets GUI3DTextBase supply its own. That material is then read back as
		// baseTextMaterial for the later text objects.
		nullObj = GUI3DTextBase.Instantiate(0, 
											string.Empty, 
											zeroVec, 
											TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black,
											delegateText, null);
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;
		
		
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		
		
		
		
		
		
		
		
		//タイトル
		int fontSize = 58;
		
		string text = "結果発表";
		// Title text. Positions on this screen are given as fractions of the background size,
		// measured from its lower-left corner.
		title = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black,
										delegateText, null);
		title.transform.position = background.transform.position;
		// Moves to the background's lower-left corner. The small negative z puts the text just in
		// front of the background.
		title.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, -0.0001f);
		
		float posX = background.transform.localScale.x * 0.5101f;
		float posY = background.transform.localScale.y * 0.8229f;
		// Example: a background 10 wide and 20 high places the title 5.101 right and 16.458 up
		// from that corner.
		title.transform.Translate(posX, posY, 0.0f);
		
		title.layer = 2;
		title.transform.parent = GUI.transform;
		
		

		
		

		//コンテンツ説明
		fontSize = 40;
		
		// Placeholder text for a panel that stays hidden in this class.
		text = "期間\n　2014/05/30 00:00\n〜2015/05/30 23:59";
		period = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black,
										delegateText, null);
		period.transform.position = background.transform.position;
		period.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, -0.0001f);
		
		posX = background.transform.localScale.x * 0.8392f;
		posY = background.transform.localScale.y * 0.5862f;
		period.transform.Translate(posX, posY, 0.0f);
		
		period.layer = 2;
		period.transform.parent = GUI.transform;
		
		period.SetActive(false);

		
		
		
		
		
		//リスト
		delegateGui.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
		// The scroll window planes are the drag surface: down starts a drag, drag moves the list,
		// and up starts inertia.
		delegateGui.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
		delegateGui.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
		
		//スクロールバー作成
		AppTextureData texData = AppFunc.Instance().getTextureData();
		// Builds the scroll window from the parts_090 texture at the scaled window size, and adds
		// its planes to scrollBGs under parentScrollBG.
		CommonFunc.Instance().setOnePlanePopWindow(texData.scrollPath["parts_090"], texData.scrollTexture["parts_090"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, appGameData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, delegateGui);
		// Centers the window at (0.5101, 0.4445) with depth 15, as passed to setGUI3DPosition. The
		// drag limits in setList are measured from this position.
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5101f, 0.4445f, 15f));		
		// The list handlers are removed so that the marks and bar created next get none.
		delegateGui.onDown = null;
		delegateGui.onDrag = null;
		delegateGui.onUp = null;
		
		
		
		rect = new Rect[1];
		texNum = new int[1]{3};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		scrollUpMark = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The up mark sits just inside the top edge of the scroll window, at the background's
		// depth.
		scrollUpMark.transform.Translate(0.0f, scrollBGHeight / 2 - scrollUpMark.transform.localScale.y / 2, -0.0001f);
		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		
		scrollUpMark.SetActive(false);
		
		
		
		rect = new Rect[1];
		texNum = new int[1]{4};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		scrollDownMark = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The down mark sits just inside the bottom edge of the window.
		scrollDownMark.transform.Translate(0.0f, -scrollBGHeight / 2 + scrollDownMark.transform.localScale.y / 2, -0.0001f);
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		
		scrollDownMark.SetActive(false);
		
		
		
		rect = new Rect[1];
		texNum = new int[1]{5};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		scrollBarList = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The scroll bar starts at the window's top-right corner. Update only changes its y from
		// here.
		scrollBarList.transform.Translate(scrollBGWidth / 2, scrollBGHeight / 2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);
		
		scrollBarInitPos = scrollBarList.transform.position;
		
		
		
		rect = new Rect[1];
		texNum = new int[1]{2};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		banner = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		banner.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 1.0f, background.transform.position.z));
		// The banner is shrunk to 80 percent, then moved by half its size so that its top-left
		// corner sits at the screen point (0, 1).
		banner.transform.localScale = new Vector3(banner.transform.localScale.x * 0.8f, banner.transform.localScale.y * 0.8f, banner.transform.localScale.z);
		banner.transform.Translate(banner.transform.localScale.x / 2, -banner.transform.localScale.y / 2, -0.0001f);
		banner.layer = 2;
		banner.transform.parent = GUI.transform;
		
		
		// Pressed and released states shared by all buttons built below, which use texture 1 while
		// pressed and texture 0 otherwise.
		delegateGui.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		delegateGui.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		delegateGui.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		// The back button's tap runs OnList, which opens the ranking screen on the player's own
		// tab.
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnList);
		
		rect = new Rect[2];
		texNum = new int[2]{8, 9};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		backBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		// The back button's top-right corner sits at the screen point (1, 1).
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
		backBtn.transform.parent = GUI.transform;
		
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPrize);
		
		rect = new Rect[2];
		texNum = new int[2]{12, 13};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		prizeBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		prizeBtn.transform.position = backBtn.transform.position;
		// The prize, rule and rank buttons follow leftward from the back button, each placed so
		// that it touches the previous one's left edge.
		prizeBtn.transform.Translate(-backBtn.transform.localScale.x / 2 - prizeBtn.transform.localScale.x / 2, 0.0f, 0.0f);
		prizeBtn.transform.parent = GUI.transform;
		
		prizeBtn.SetActive(false);
		
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnRule);
		
		rect = new Rect[2];
		texNum = new int[2]{10, 11};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		ruleBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Placed to the left of prizeBtn in the same way.
		ruleBtn.transform.position = prizeBtn.transform.position;
		ruleBtn.transform.Translate(-prizeBtn.transform.localScale.x / 2 - ruleBtn.transform.localScale.x / 2, 0.0f, 0.0f);
		ruleBtn.transform.parent = GUI.transform;
		
		ruleBtn.SetActive(false);
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnRank);
		
		rect = new Rect[2];
		texNum = new int[2]{8, 9};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		rankBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Placed to the left of ruleBtn in the same way.
		rankBtn.transform.position = ruleBtn.transform.position;
		rankBtn.transform.Translate(-ruleBtn.transform.localScale.x / 2 - rankBtn.transform.localScale.x / 2, 0.0f, 0.0f);
		rankBtn.transform.parent = GUI.transform;
		
		rankBtn.SetActive(false);
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPopup);
		
		rect = new Rect[2];
		texNum = new int[2]{26, 27};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		eventPopBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		eventPopBtn.transform.position = banner.transform.position;
		// The event button's top-left corner meets the banner's top-right corner.
		posX = banner.transform.localScale.x / 2 + eventPopBtn.transform.localScale.x / 2;
		posY = banner.transform.localScale.y / 2 - eventPopBtn.transform.localScale.y / 2;
		eventPopBtn.transform.Translate(posX, posY, 0.0f);
		eventPopBtn.transform.parent = GUI.transform;
		
		eventPopBtn.SetActive(false);
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnGacha);
		
		rect = new Rect[2];
		texNum = new int[2]{24, 25};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		gachaBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		gachaBtn.transform.position = backBtn.transform.position;
		// The gacha button sits right-aligned directly below the back button, and the shop button
		// sits right-aligned directly below the gacha button.
		posX = backBtn.transform.localScale.x / 2 - gachaBtn.transform.localScale.x / 2;
		posY = -backBtn.transform.localScale.y / 2 - gachaBtn.transform.localScale.y / 2;
		gachaBtn.transform.Translate(posX, posY, 0.0f);
		gachaBtn.transform.parent = GUI.transform;
		
		gachaBtn.SetActive(false);
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnShop);
		
		rect = new Rect[2];
		texNum = new int[2]{22, 23};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		shopBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		shopBtn.transform.position = gachaBtn.transform.position;
		posX = gachaBtn.transform.localScale.x / 2 - shopBtn.transform.localScale.x / 2;
		posY = -gachaBtn.transform.localScale.y / 2 - shopBtn.transform.localScale.y / 2;
		shopBtn.transform.Translate(posX, posY, 0.0f);
		shopBtn.transform.parent = GUI.transform;
		
		shopBtn.SetActive(false);
		
		
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnVoteEntry);
		
		rect = new Rect[2];
		texNum = new int[2]{18, 19};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		entryBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		// The entry, receipt and SNS buttons share the same right-edge anchor at screen height
		// 0.2. Within this class, only SNSBtn is ever shown, by setExplain.
		entryBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 0.2f, background.transform.position.z));		
		entryBtn.transform.Translate(-entryBtn.transform.localScale.x / 2, 0.0f, -0.0001f);
		entryBtn.transform.parent = GUI.transform;
		
		entryBtn.SetActive(false);
		
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnVote);
		
		rect = new Rect[2];
		texNum = new int[2]{20, 21};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		voteBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		voteBtn.transform.position = entryBtn.transform.position;
		posX = entryBtn.transform.localScale.x / 2 - voteBtn.transform.localScale.x / 2;
		// The vote button sits right-aligned directly above the entry button.
		posY = entryBtn.transform.localScale.y / 2 + voteBtn.transform.localScale.y / 2;
		voteBtn.transform.Translate(posX, posY, 0.0f);
		voteBtn.transform.parent = GUI.transform;
		
		voteBtn.SetActive(false);
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPrizeReceipt);
		
		rect = new Rect[2];
		texNum = new int[2]{35, 36};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		listReceiptBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		listReceiptBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 0.2f, background.transform.position.z));		
		listReceiptBtn.transform.Translate(-listReceiptBtn.transform.localScale.x / 2, 0.0f, -0.0001f);
		listReceiptBtn.transform.parent = GUI.transform;
		
		listReceiptBtn.SetActive(false);
		
		
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnSNS);
		
		rect = new Rect[2];
		texNum = new int[2]{43, 44};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		SNSBtn = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui, GUIDefine.GUIAnchor.MiddleCenter, false);
		SNSBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 0.2f, background.transform.position.z));		
		SNSBtn.transform.Translate(-SNSBtn.transform.localScale.x / 2, 0.0f, -0.0001f);
		SNSBtn.transform.parent = GUI.transform;
		
		SNSBtn.SetActive(false);

		
		
		
		// All button handlers are cleared, so the rows built next react to no touch.
		delegateGui.onDown = null;
		delegateGui.onUp = null;
		delegateGui.onExit = null;
		delegateGui.onUpAsButton = null;
		
		
		
		
		
		
		
		// The result rows below are children of listParent so that they scroll together. Their
		// colliders are disabled and they sit on layer 2, so they catch no touches meant for the
		// scroll window behind them.
		rect = new Rect[1];
		texNum = new int[1]{37};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		nameTextObj = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		nameTextObj.transform.position = parentScrollBG.transform.position;
		// The name header starts flush with the top of the scroll window. Its top edge is the top
		// of the scrollable content.
		nameTextObj.transform.Translate(0.0f, scrollBGHeight / 2 - nameTextObj.transform.localScale.y / 2, -0.0001f);
		nameTextObj.transform.parent = listParent.transform;
		nameTextObj.GetComponent<MeshCollider>().enabled = false;
		nameTextObj.layer = 2;
		
		nameTextObj.SetActive(false);
		
		
		
		fontSize = 56;
		
		zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		text = "クエストタイトル";
		
		nameText = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black,
										delegateText, baseTextMaterial);
		nameText.transform.position = nameTextObj.transform.position;
		// Each text goes one header height below its header image, and each next header goes one
		// text height plus its own height below the previous text. setList repeats this layout
		// with the real text.
		nameText.transform.Translate(0.0f, -nameTextObj.transform.localScale.y, 0.0f);
		nameText.transform.parent = listParent.transform;
		nameText.GetComponent<MeshCollider>().enabled = false;
		nameText.layer = 2;
		
		nameText.SetActive(false);

		
		
		
		rect = new Rect[1];
		texNum = new int[1]{37};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		limitTimeObj = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		limitTimeObj.transform.position = nameText.transform.position;
		// For text, the rendered bounds height is used as the size, because the text grows with
		// its line count.
		limitTimeObj.transform.Translate(0.0f, -nameText.renderer.bounds.size.y - limitTimeObj.transform.localScale.y, -0.0001f);
		limitTimeObj.transform.parent = listParent.transform;
		limitTimeObj.GetComponent<MeshCollider>().enabled = false;
		limitTimeObj.layer = 2;
		
		limitTimeObj.SetActive(false);
		
		
		
		fontSize = 56;
		
		zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		text = "期限 2014/04/22 18:27";
		
		limitTime = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black,
										delegateText, baseTextMaterial);
		limitTime.transform.position = limitTimeObj.transform.position;
		limitTime.transform.Translate(0.0f, -limitTimeObj.transform.localScale.y, 0.0f);
		limitTime.transform.parent = listParent.transform;
		limitTime.GetComponent<MeshCollider>().enabled = false;
		limitTime.layer = 2;
		
		limitTime.SetActive(false);

		
		
		
		rect = new Rect[1];
		texNum = new int[1]{38};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		myRankObj = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		myRankObj.transform.position = limitTime.transform.position;
		myRankObj.transform.Translate(0.0f, -limitTime.renderer.bounds.size.y - myRankObj.transform.localScale.y, -0.0001f);
		myRankObj.transform.parent = listParent.transform;
		myRankObj.GetComponent<MeshCollider>().enabled = false;
		myRankObj.layer = 2;
		
		myRankObj.SetActive(false);
		
		
		
		fontSize = 56;
		
		zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		text = "自分の順位";
		
		myRank = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black,
										delegateText, baseTextMaterial);
		myRank.transform.position = myRankObj.transform.position;
		myRank.transform.Translate(0.0f, -myRankObj.transform.localScale.y, 0.0f);
		myRank.transform.parent = listParent.transform;
		myRank.GetComponent<MeshCollider>().enabled = false;
		myRank.layer = 2;
		
		myRank.SetActive(false);

		
		
		
		rect = new Rect[3];
		// Gold, silver and bronze in that order, so ChangeTexture(rank - 1) picks the medal for
		// ranks 1 to 3.
		texNum = new int[3]{45, 46, 47};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		myRankImg = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		myRankImg.transform.position = myRankObj.transform.position;
		myRankImg.transform.Translate(0.0f, -myRankObj.transform.localScale.y, 0.0f);
		myRankImg.transform.parent = listParent.transform;
		myRankImg.GetComponent<MeshCollider>().enabled = false;
		myRankImg.layer = 2;
		
		myRankImg.SetActive(false);
		

		
		
		rect = new Rect[3];
		texNum = new int[3]{45, 46, 47};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		myRankImgL = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		myRankImgL.transform.position = myRankObj.transform.position;
		myRankImgL.transform.Translate(0.0f, -myRankObj.transform.localScale.y, 0.0f);
		myRankImgL.transform.parent = listParent.transform;
		myRankImgL.GetComponent<MeshCollider>().enabled = false;
		myRankImgL.layer = 2;
		
		myRankImgL.SetActive(false);
		
		
		
		
		rect = new Rect[3];
		texNum = new int[3]{45, 46, 47};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		myRankImgR = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		myRankImgR.transform.position = myRankObj.transform.position;
		myRankImgR.transform.Translate(0.0f, -myRankObj.transform.localScale.y, 0.0f);
		myRankImgR.transform.parent = listParent.transform;
		myRankImgR.GetComponent<MeshCollider>().enabled = false;
		myRankImgR.layer = 2;
		
		myRankImgR.SetActive(false);
		
		
		rect = new Rect[1];
		texNum = new int[1]{39};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		myScoreObj = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		myScoreObj.transform.position = myRank.transform.position;
		myScoreObj.transform.Translate(0.0f, -myRank.renderer.bounds.size.y - myScoreObj.transform.localScale.y, -0.0001f);
		myScoreObj.transform.parent = listParent.transform;
		myScoreObj.GetComponent<MeshCollider>().enabled = false;
		myScoreObj.layer = 2;
		
		myScoreObj.SetActive(false);
		
		
		
		fontSize = 56;
		
		zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		text = "ポイント";
		// Wraps the text to 92.4 percent of the window width after the int cast; for example, a
		// window 610.99 wide gives a limit of 564.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(scrollBGWidth * 0.9240f));
		
		myScore = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.UpperCenter, TextAlignment.Left, fontSize, Color.black,
										delegateText, baseTextMaterial);
		myScore.transform.position = myScoreObj.transform.position;
		myScore.transform.Translate(0.0f, -myScoreObj.transform.localScale.y, 0.0f);
		myScore.transform.parent = listParent.transform;
		myScore.GetComponent<MeshCollider>().enabled = false;
		myScore.layer = 2;
		
		myScore.SetActive(false);

		
		
		
		rect = new Rect[1];
		texNum = new int[1]{40};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		myRewardsObj = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		myRewardsObj.transform.position = myScore.transform.position;
		myRewardsObj.transform.Translate(0.0f, -myScore.renderer.bounds.size.y - myRewardsObj.transform.localScale.y, -0.0001f);
		myRewardsObj.transform.parent = listParent.transform;
		myRewardsObj.GetComponent<MeshCollider>().enabled = false;
		myRewardsObj.layer = 2;
		
		myRewardsObj.SetActive(false);
		
		
		
		rect = new Rect[1];
		texNum = new int[1]{41};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		highScoreObj = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		highScoreObj.transform.position = myRewardsObj.transform.position;
		highScoreObj.transform.Translate(0.0f, -myRewardsObj.renderer.bounds.size.y - highScoreObj.transform.localScale.y, -0.0001f);
		highScoreObj.transform.parent = listParent.transform;
		highScoreObj.GetComponent<MeshCollider>().enabled = false;
		highScoreObj.layer = 2;
		
		highScoreObj.SetActive(false);
		
		
		
		fontSize = 56;
		
		zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		text = "1位のポイント";
		
		highScore = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.UpperCenter, TextAlignment.Left, fontSize, Color.black,
										delegateText, baseTextMaterial);
		highScore.transform.position = highScore.transform.position;
		highScore.transform.Translate(0.0f, -highScore.transform.localScale.y, 0.0f);
		highScore.transform.parent = listParent.transform;
		highScore.GetComponent<MeshCollider>().enabled = false;
		highScore.layer = 2;
		
		highScore.SetActive(false);
		
		
		
		
		
		rect = new Rect[1];
		texNum = new int[1]{41};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		// Uses the same atlas entry as highScoreObj. It is never shown, and serves only as the end
		// marker of the content.
		lastObj = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		lastObj.transform.position = highScore.transform.position;
		lastObj.transform.Translate(0.0f, -highScore.renderer.bounds.size.y - lastObj.transform.localScale.y, -0.0001f);
		lastObj.transform.parent = listParent.transform;
		lastObj.GetComponent<MeshCollider>().enabled = false;
		lastObj.layer = 2;
		
		lastObj.SetActive(false);
		
		
		
		
		
		
		rect = new Rect[1];
		texNum = new int[1]{42};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNum);
		
		explainTextBG = GUI3DTextureBase.Instantiate(0, 
										   zeroVec, 
										   rect,  
										   textureImagePaths[texNum[0]],
										   baseMaterial,
										   appGameData.m_ScaleGUI,
										   delegateGui);
		explainTextBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 0.0f, background.transform.position.z));
		
		posX = background.transform.localScale.x * 0.5821f;
		posY = background.transform.localScale.y * 0.9312f;
		// The explanation panel is placed by background fractions from the point that
		// setGUI3DPosition gives for the screen origin.
		explainTextBG.transform.Translate(posX, posY, -0.0001f);
		
		explainTextBG.layer = 2;
		explainTextBG.transform.parent = GUI.transform;
		
		
		
		fontSize = 46;
		
		zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		text = string.Empty;
		
		// Starts empty. setExplain fills it once the result has arrived.
		explainText = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black,
										delegateText, baseTextMaterial);
		explainText.transform.position = explainTextBG.transform.position;
		explainText.transform.Translate(0.0f, 0.0f, -0.0001f);
		explainText.transform.parent = GUI.transform;
		explainText.layer = 2;
		
		
		
		
	}
	
	/// <summary>
	/// Chooses the explanation text from receive and the player's rank, and shows the SNS share
	/// button only after a successful receipt.
	/// </summary>
	public void setExplain() {
		SNSBtn.SetActive(false);
		
		string text = string.Empty;
		if(receive == 0) {
			// A rank of -1 means the result had no entry for the player, which is the default set
			// in getRequestRankingResult.
			if(rankResultInfo.rank == -1) {
				text = "未参加なので報酬を受け取ることができません";
			} else {
				text = "ランク圏外なので報酬を受け取れません";
			}
		} else if(receive == 1) {
			// Only here is sharing offered, since the reward was just received.
			text = "報酬を受け取りました";
			SNSBtn.SetActive(true);
		} else if(receive == 2) {
			text = "報酬をすでに受け取っています";
		}
		// A receive value other than 0, 1 or 2 leaves the text empty.
		explainText.GetComponent<GUI3DTextBase>().ChangeText(text);
	}
	
	// 一覧作成
	public void setList() {
		//インジケータON
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		
		// Called by the ranking.result handler after the fields have been filled. It writes the
		// real text into the rows built by InitView and lays them out top to bottom, then computes
		// the scroll limits and turns off the indicator and load mask.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegateText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGui = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		int fontSize = 0;
		string text = string.Empty;
		
		
		//スクロール量
		impact = 0.0f;
		
		
		//初期化
		CommonFunc.Instance().parenrCancelArray(myRewards);
		
		
		//一覧の親を最上部に持っていく
		listParent.transform.position = new Vector3(0, 0, 0);
		// The list goes back to its unscrolled position, so the stored limits and scrollBtmTrans
		// match local y 0.
		listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);	//念の為
		
		
		GameObject obj;
		
		
		//タイトル
		if(appGameData.m_rankingRSKind == RankingRSKind.Regular) {
			// The first entry with a matching id sets the banner image. If no entry matches, or
			// the kind is neither Regular nor Special, the banner keeps its earlier texture.
			foreach(RankingRegularInfo info in rankRegularInfoList) {
				if(appGameData.m_rankingId != info.id) {
				} else {
					banner.GetComponent<GUI3DTextureBase>().setDlBannerTexture(info.imagePath);
					break;
				}
			}
		} else if(appGameData.m_rankingRSKind == RankingRSKind.Special) {
			foreach(RankingSpecialInfo info in rankSpecialInfoList) {
				if(appGameData.m_rankingId != info.id) {
				} else {
					banner.GetComponent<GUI3DTextureBase>().setDlBannerTexture(info.imagePath);
					break;
				}
			}
		}
		
		
		//説明
		setExplain();
		
		
		//名前
		nameTextObj.SetActive(false);
		
		
		// The name header image stays hidden, but its position still gives the top of the content.
		fontSize = 56;
		
		zeroVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		//タイトル
		text = rankSimpleData.name + "結果発表\n";
		// The name gets a result suffix and a trailing newline before wrapping, so the rendered
		// height used for the next row includes that empty line.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(scrollBGWidth * 0.9240f));
	
		nameText.GetComponent<GUI3DTextBase>().ChangeText(text);
		nameText.SetActive(true);
		
		
		
		limitTimeObj.SetActive(true);
		
		limitTimeObj.transform.position = nameText.transform.position;
		// The period row is placed again because the new name text can change nameText's height.
		limitTimeObj.transform.Translate(0.0f, -nameText.renderer.bounds.size.y - limitTimeObj.transform.localScale.y, -0.0001f);
		
		
		//期限
		int[] stTimes = new int[6];
		int[] edTimes = new int[6];
		
		// splitDateTime returns the parts as year, month, day, hour and minute in slots 0 to 4.
		// The sixth slot is not shown.
		stTimes = CommonFunc.Instance().splitDateTime(rankSimpleData.stDttm);
		edTimes = CommonFunc.Instance().splitDateTime(rankSimpleData.edDttm);
		
		
		limitTime.transform.position = limitTimeObj.transform.position;
		limitTime.transform.Translate(0.0f, -limitTimeObj.transform.localScale.y, 0.0f);
		
		fontSize = 56;
		text = string.Empty;
		
		// d4 pads the year to four digits and d2 pads the rest to two, so a month of 5 prints as
		// 05.
		text += stTimes[0].ToString("d4") 	+ "/";
		text += stTimes[1].ToString("d2") 	+ "/";
		text += stTimes[2].ToString("d2") 	+ " ";
		text += stTimes[3].ToString("d2") 	+ ":";
		text += stTimes[4].ToString("d2") 	+ " " + "〜" + " ";
		text += edTimes[0].ToString("d4") 	+ "/";
		text += edTimes[1].ToString("d2") 	+ "/";
		text += edTimes[2].ToString("d2") 	+ " ";
		text += edTimes[3].ToString("d2") 	+ ":";
		text += edTimes[4].ToString("d2");
		
		limitTime.GetComponent<GUI3DTextBase>().ChangeText(text);
		limitTime.SetActive(true);
		
		
		
		myRankObj.SetActive(true);
		
		myRankObj.transform.position = limitTime.transform.position;
		myRankObj.transform.Translate(0.0f, -limitTime.renderer.bounds.size.y - myRankObj.transform.localScale.y, -0.0001f);
		
		
		//自分の順位
		myRankImg.transform.position = myRankObj.transform.position;
		// The medal sits directly below the rank header, half of each height apart.
		float height = -myRankObj.transform.localScale.y / 2 - myRankImg.transform.localScale.y / 2;
		myRankImg.transform.Translate(0.0f, height, 0.0f);
		myRankImg.SetActive(false);
		
		
		
		// The rank text takes the medal's position, so whichever of the two is shown appears in
		// the same place.
		myRank.transform.position = myRankImg.transform.position;
		
		fontSize = 56;
		text = "未参加";
		// Shows the rank followed by the place suffix when the player took part, otherwise the
		// not-participated text.
		if(rankResultInfo.rank != -1) {
			text = rankResultInfo.rank + "位";
		}
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(scrollBGWidth * 0.9240f));
		
		myRank.GetComponent<GUI3DTextBase>().ChangeText(text);
		myRank.GetComponent<GUI3DTextBase>().ChangeFontSize(fontSize);
		myRank.renderer.material.color = Color.black;
		
		// Half the medal height is used as the gap below the rank row, whether the medal or the
		// text is shown.
		height = myRankImg.transform.localScale.y / 2;
		
		myRank.SetActive(false);
		
		// Example: rank 2 shows the silver medal via ChangeTexture(1). Rank 15 shows blue text at
		// size 70. Rank 25 or -1 shows plain black text at size 56.
		if(1 <= rankResultInfo.rank && rankResultInfo.rank <= 3) {
			myRankImg.SetActive(true);
			myRankImg.GetComponent<GUI3DTextureBase>().ChangeTexture(rankResultInfo.rank - 1);
		} else if(4 <= rankResultInfo.rank && rankResultInfo.rank <= 20) {
			myRank.SetActive(true);
			myRank.GetComponent<GUI3DTextBase>().ChangeFontSize(70);
			// RGB 0, 80 and 212 out of 255.
			myRank.renderer.material.color = new Color(0.0f, 80.0f/255.0f, 212.0f/255.0f);
		} else {
			// Covers ranks above 20 and any rank below 1, including -1.
			myRank.SetActive(true);
		}
		
		
		
		
		
		myScoreObj.SetActive(true);
		
		myScoreObj.transform.position = myRank.transform.position;
		// The score header sits below the rank row by the medal half-height plus half its own
		// height.
		myScoreObj.transform.Translate(0.0f, -height - myScoreObj.transform.localScale.y / 2, -0.0001f);
		
		
		
		//ポイント
		myScore.transform.position = myScoreObj.transform.position;
		myScore.transform.Translate(0.0f, -myScoreObj.transform.localScale.y, 0.0f);
		
		fontSize = 56;
		text = "ポイントなし";
		// A player without a rank gets the no-points text instead of a score.
		if(rankResultInfo.rank != -1) {
			text = rankResultInfo.score + string.Empty;
		}
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(scrollBGWidth * 0.9240f));
		
		myScore.GetComponent<GUI3DTextBase>().ChangeText(text);
		myScore.SetActive(true);
		
		
		
		
		myRewardsObj.SetActive(true);
		
		myRewardsObj.transform.position = myScore.transform.position;
		myRewardsObj.transform.Translate(0.0f, -myScore.renderer.bounds.size.y - myRewardsObj.transform.localScale.y, -0.0001f);
		
		
		zeroVec = new Vector3(0.0f, 0.0f, 0.0f);

		
		
		
		//商品
		for(int i = 0; i < itemInfos.Count; i++) {
			// fontSize still holds 56 from the score row, so every reward row uses that size.
			ItemInfo itemInfo = itemInfos[i];
			text = string.Empty;
			text = CommonFunc.Instance().getItemName((ItemKind)itemInfo.kind, itemInfo.id);
			// Crop items get the seed suffix, while the graded crop kinds get their grade letter.
			// Other kinds keep the plain item name.
			switch((ItemKind)itemInfo.kind) {
				case ItemKind.Crop:
					text += "のタネ";
					break;
				case ItemKind.CropB:
					text += " B";
					break;
				case ItemKind.CropA:
					text += " A";
					break;
				case ItemKind.CropS:
					text += " S";
					break;
				default:
					break;
			}
			
			
			//個数
			string num = CommonFunc.Instance().getItemNum((ItemKind)itemInfo.kind, itemInfo.num);
			
			
			// The name and the count text from getItemNum are joined with a space.
			text = text + " " + num;
			
			
			obj = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black,
										delegateText, null);
			obj.transform.position = myRewardsObj.transform.position;
			
			// The first row sits one header height below the rewards header. Each later row sits
			// one rendered text height below the row before it.
			if(i == 0) {
				obj.transform.Translate(0.0f, -myRewardsObj.transform.localScale.y, -0.0001f);
			} else {
				obj.transform.position = myRewards[myRewards.Count - 1].transform.position;
				obj.transform.Translate(0.0f, -myRewards[myRewards.Count - 1].renderer.bounds.size.y, 0.0f);
			}
			
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			
			// Rows are kept in order, so the last element is always the lowest row.
			myRewards.Add(obj);
		}
		
		//雰囲気用
		if(myRewards.Count <= 0) {
			// The placeholder row keeps myRewards non-empty, which the high-score layout below
			// needs because it indexes the last element.
			text = "なし";
			
			obj = GUI3DTextBase.Instantiate(0,
										text,
										zeroVec,
										TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black,
										delegateText, null);
			obj.transform.position = myRewardsObj.transform.position;
			obj.transform.Translate(0.0f, -myRewardsObj.transform.localScale.y, -0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			
			myRewards.Add(obj);
		}
		
		
		
		highScoreObj.SetActive(true);
		
		// The high-score header follows the lowest reward row.
		highScoreObj.transform.position = myRewards[myRewards.Count - 1].transform.position;
		highScoreObj.transform.Translate(0.0f, -myRewards[myRewards.Count - 1].renderer.bounds.size.y - highScoreObj.transform.localScale.y, -0.0001f);
		

		//1位のポイント
		highScore.transform.position = highScoreObj.transform.position;
		highScore.transform.Translate(0.0f, -highScoreObj.transform.localScale.y, 0.0f);
		
		fontSize = 56;
		text = topHighScore.ToString();
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(scrollBGWidth * 0.9240f));
		
		highScore.GetComponent<GUI3DTextBase>().ChangeText(text);
		highScore.SetActive(true);
		
		
		
		// The end marker is hidden but still placed below the high score, so its lower edge gives
		// the content bottom for scrolling.
		lastObj.SetActive(false);
		
		lastObj.transform.position = highScore.transform.position;
		lastObj.transform.Translate(0.0f, -highScore.renderer.bounds.size.y - lastObj.transform.localScale.y, -0.0001f);

		
		
		
		//スクロールバー
		//スクロールバー可動幅
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		// The drag limits are the window's top and bottom edges in world y.
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;
		
		scrollBtmTrans = 0.0f;
		
		float top = nameTextObj.transform.position.y + nameTextObj.transform.localScale.y / 2;
		float btm = lastObj.transform.position.y - lastObj.transform.localScale.y / 2;
		
		// Example: a content top at 5, a content bottom at -3 and a window height of 6 give 5 + 3
		// - 6 = 2, so the list may rise by 2. If the content is shorter than the window, the value
		// is clamped to 0.
		scrollBtmTrans = top - btm - scrollBGHeight;
		if(scrollBtmTrans < 0.0f) {
			scrollBtmTrans = 0.0f;
		}
		
		// The list starts at the top, so there is never anything above it to scroll to.
		scrollUpMark.SetActive(false);
		
		// The down mark stays hidden when the content bottom ends at most 10 percent of the window
		// height below the window's bottom edge.
		if(dragLmtBottom <= btm + scrollBGHeight * 0.1f) {
			scrollDownMark.SetActive(false);
		} else {
			scrollDownMark.SetActive(true);
		}
		
		// The scroll bar shows only when the content extends below the window.
		if(dragLmtBottom <= btm) {
			scrollBarList.SetActive(false);
		} else {
			scrollBarList.SetActive(true);
		}
		
				
		
		
		//不要なメモリの開放
		Resources.UnloadUnusedAssets();	//メモリの開放
		
		// Turns off the indicator that was turned on at the start of this method, then drops the
		// load mask.
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		
		
		//マスクOFF
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	
	
	//タブ
	public void OnBtnDown(GUI3DTextureBase gui) {			//タップ時
		// Texture 1 is the pressed state of the button's two rectangles.
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui) {			//タップ終了時
		// Releasing the finger or sliding off the button both restore texture 0.
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui) {			//ボタンから指が離れた時
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Opens the ranking screen on the player's own tab. This is the action given to the back
	/// button.
	/// </summary>
	public void OnList(GUI3DTextureBase gui) {				//ボタンが押された時
		// Stops any inertia left over from scrolling.
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		
		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		//ランキング一覧へ移動
		CommonFunc.Instance().debugLog("rank");
		
		// Hides this screen first, which destroys its atlas and objects, then shows the ranking
		// screen and sets its scene to Ranking, which starts that screen's requests.
		setActive(false);
		
		appGameData.setRankingRankTabKind(RankingRankTabKind.Own);
		parentBase.rankRank.setActive(true);
		parentBase.rankRank.scene = RankingRank.Scene.Ranking;
	}
	
	/// <summary>
	/// Handler with the standard tap feedback and a debug log. It shows the indicator and leaves
	/// this screen as it is.
	/// </summary>
	public void OnResult(GUI3DTextureBase gui) {			//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		
		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		CommonFunc.Instance().debugLog("result");
	}
	
	/// <summary>
	/// Opens the prize screen. This handler is attached to prizeBtn.
	/// </summary>
	public void OnPrize(GUI3DTextureBase gui) {			//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		
		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		//賞品一覧へ移動
		CommonFunc.Instance().debugLog("prize");
		
		// Same hand-over order as OnList: hide this screen, show the next one, then set its scene
		// to start its fetch.
		setActive(false);
		
		parentBase.rankPrize.setActive(true);
		parentBase.rankPrize.scene = RankingPrize.Scene.Ranking;
	}
	
	/// <summary>
	/// Opens the rule screen in the same way as OnPrize.
	/// </summary>
	public void OnRule(GUI3DTextureBase gui) {			//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		
		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		//ルール画面へ移動
		CommonFunc.Instance().debugLog("rule");
		
		setActive(false);
		
		parentBase.rankRule.setActive(true);
		parentBase.rankRule.scene = RankingRule.Scene.Ranking;
	}
	
	/// <summary>
	/// Same path as OnList, and attached to rankBtn.
	/// </summary>
	public void OnRank(GUI3DTextureBase gui) {			//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		
		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		//自分の順位のランキングへ移動
		CommonFunc.Instance().debugLog("rank");
		
		setActive(false);
		
		appGameData.setRankingRankTabKind(RankingRankTabKind.Own);
		parentBase.rankRank.setActive(true);
		parentBase.rankRank.scene = RankingRank.Scene.Ranking;
	}
	
	/// <summary>
	/// Gives only the tap feedback and a debug log, with no screen change.
	/// </summary>
	public void OnPopup(GUI3DTextureBase gui) {			//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);


		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		CommonFunc.Instance().debugLog("popup");
	}
	
	public void OnGacha(GUI3DTextureBase gui) {			//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);


		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		//ガチャ画面へ移動
		CommonFunc.Instance().debugLog("gacha");
		
		// Sets the gacha kind to -1 before the Gacha scene loads.
		appGameData.setGachaKind(-1);
		CommonFunc.Instance().changeScene("Gacha", true, true);
	}
	
	public void OnShop(GUI3DTextureBase gui) {			//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);


		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		//ショップ画面へ移動
		CommonFunc.Instance().debugLog("shop");
		
		// The shop opens on the Gold kind with the Item tab selected.
		appGameData.setShopKind(ShopKind.Gold);
		appGameData.setShopTabKind(ShopTabKind.Item);
		CommonFunc.Instance().changeScene("Shop", true, true);
	}
	
	/// <summary>
	/// Gives only the tap feedback and a debug log.
	/// </summary>
	public void OnVote(GUI3DTextureBase gui) {			//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);


		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		//投票
		CommonFunc.Instance().debugLog("vote");
	}
	
	/// <summary>
	/// Gives only the tap feedback and a debug log.
	/// </summary>
	public void OnVoteEntry(GUI3DTextureBase gui) {		//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);


		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		CommonFunc.Instance().debugLog("voteEntry");
	}
	
	/// <summary>
	/// Gives only the tap feedback and a debug log.
	/// </summary>
	public void OnPrizeReceipt(GUI3DTextureBase gui) {		//ボタンが押された時
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);


		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		CommonFunc.Instance().debugLog("prizeReceipt");
	}
	
	/// <summary>
	/// Opens the share popup with a message that names the current ranking. This handler is
	/// attached to SNSBtn, which setExplain shows only after a successful receipt.
	/// </summary>
	public void OnSNS(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
	
		AppGameData appGameData = AppFunc.Instance().getGameData();

		gui.ChangeTexture(0);
		
		string text1 = string.Empty;
		// Uses the same first-matching-id lookup as the banner in setList. When nothing matches,
		// the ranking name stays empty.
		if(appGameData.m_rankingRSKind == RankingRSKind.Regular) {
			foreach(RankingRegularInfo info in rankRegularInfoList) {
				if(appGameData.m_rankingId != info.id) {
				} else {
					text1 = info.name;
					break;
				}
			}
		} else if(appGameData.m_rankingRSKind == RankingRSKind.Special) {
			foreach(RankingSpecialInfo info in rankSpecialInfoList) {
				if(appGameData.m_rankingId != info.id) {
				} else {
					text1 = info.name;
					break;
				}
			}
		}
		
		string tmp1 = text1 + "で\n賞品ゲットしました！\nみんなに自慢しよう！";
		string tmp2 = text1 + "で賞品もらっちゃった♪";
		// Hands the popup two prepared texts, a multi-line one and a one-line one.
		AppManager.GetAppManager().snsPop.setInfo(tmp1, tmp2);
		
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGui = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		// The popup's own handlers give its end button pressed feedback. The OK action plays the
		// back sound and hides the popup.
		delegateGui.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(AppManager.GetAppManager().snsPop.OnBtnDown);
		delegateGui.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(AppManager.GetAppManager().snsPop.OnBtnExit);
		delegateGui.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(AppManager.GetAppManager().snsPop.OnBtnUp);
		delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(delegate(GUI3DTextureBase g) {
				// ===[OK]が押された時===
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().snsPop.Hide();
		});
		
		// Replaces the popup's end-button actions before it is raised.
		AppManager.GetAppManager().snsPop.ChangeEndBtnFunc(delegateGui);
		
		AppManager.GetAppManager().snsPop.Rise();
	}
	
	//リスト
	
	public void OnListDown(GUI3DTextureBase gui) {
		// Start of a drag on the scroll window.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// The drag baseline starts at the touch point, so the first drag step measures from here.
		pastY = Input.mousePosition.y;	//初期位置保持
		
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		
		impact = 0.0f;
		// A new touch stops any coasting from an earlier flick.
		isImpact = false;
	}
	
	public void OnListUp(GUI3DTextureBase gui) {
		// Starts coasting with the last drag delta left in impact. Update decays it frame by
		// frame.
		isImpact = true;
	}

	public void OnListTap(GUI3DTextureBase gui) {
	}
	
	/// <summary>
	/// Moves the list by the finger's vertical movement since the last sample and clamps it at both
	/// ends. It also records the step for inertia and updates the scroll marks.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// Mouse input y in screen pixels. The step nowY - pastY is added directly to the list's
		// local y.
		nowY = Input.mousePosition.y;
		
		float top = nameTextObj.transform.position.y + nameTextObj.transform.localScale.y / 2;
		float btm = lastObj.transform.position.y - lastObj.transform.localScale.y / 2;
		
		// Example: with dragLmtTop at 3, the content top at 3.5 and a step of -1, the new top 2.5
		// would fall below the window top, so moveY snaps to 0. Crossing the bottom limit snaps it
		// to scrollBtmTrans instead.
		if(dragLmtTop > top + (nowY - pastY) || dragLmtBottom < btm + (nowY - pastY)) {
			if(dragLmtTop > top + (nowY - pastY)) {
				moveY = 0.0f;
			} else {
				moveY = scrollBtmTrans;
			}
		} else {
			// Within the limits, the list moves by the full step from its current local y.
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

		
		

		// A zero step counts as not dragged, overriding the value set above.
		if((nowY - pastY) == 0.0f) {		//リストのスクロール量がなかった場合
			isDraged = false;
		} else {
			isDraged = true;
		}
		
		
		//上からドラッグした時に動くのを防止
		if(isInitTap) {
			// Distance from the touch start, taken as an absolute value.
			float dis = 0.0f;
			if(initTouchPos > nowY) {
				dis = initTouchPos - nowY;
			} else {
				dis = nowY - initTouchPos;
			}
			// Under 10 pixels the move counts as not dragged, although the list has still moved.
			// After the first step of 10 pixels or more, the threshold no longer applies to this
			// touch.
			if(dis < 10.0f) {
				isDraged = false;
			} else {
				isInitTap = false;
			}
		}
		
		
		//慣性計算
		impact = nowY - pastY;
		
		
		//スクロールマーク
		top = nameTextObj.transform.position.y + nameTextObj.transform.localScale.y / 2 - scrollBGHeight * 0.1f;
		// The scroll mark checks shrink both content ends by 10 percent of the window height, so
		// that small overhangs show no mark.
		btm = lastObj.transform.position.y - lastObj.transform.localScale.y / 2 + scrollBGHeight * 0.1f;
		
		// The marks are updated only when the content still extends beyond that margin at either
		// end. Otherwise they keep their previous state.
		if(dragLmtTop < top || dragLmtBottom > btm) {
			if(dragLmtTop > top + (nowY - pastY)) {
				scrollUpMark.SetActive(false);
			} else {
				scrollUpMark.SetActive(true);
			}
			
			if(dragLmtBottom <= btm + (nowY - pastY)) {
				scrollDownMark.SetActive(false);
			} else {
				scrollDownMark.SetActive(true);
			}
		}
		
	
		// The current sample becomes the baseline for the next drag step.
		pastY = nowY;
	}
    
	/// <summary>
	/// Drives the fetch sequence and, in the resting state, the inertia scrolling and the scroll
	/// bar position.
	/// </summary>
	private void Update() {
		switch(scene) {
			case Scene.Ranking:
				// The request is sent once, then the state moves on at once, so the call is not
				// repeated every frame.
				getServerRankingList();
				
				scene = Scene.RankingWait;
				
				break;
				
			case Scene.RankingWait:
				// Polls the shared request flag that the API sets, and resets it before starting
				// the next request.
				if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {
					CommonFunc.Instance().debugLog("scene RankingWait");
					SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
					scene = Scene.SetList;
				}
				break;
				
			case Scene.SetList:
				// Requests the result for the ranking chosen in the game data.
				getServerRankingResult();
				
				scene = Scene.SetListWait;
				
				break;
				
			case Scene.SetListWait:
				if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {
					CommonFunc.Instance().debugLog("scene SetListWait");
					SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
					
					//オーバーレイマスク
					AppManager.GetAppManager().loadAndServerObjActive(false);
					
					// The load mask is turned off in the next frame, in UpdateMsk.
					scene = Scene.UpdateMsk;
				}
				break;
				
			// After one frame in this state, the machine rests in Update.
			case Scene.UpdateMsk:
				//マスクOFF
				AppManager.GetAppManager().loadMaskActive(false);
				
				scene = Scene.Update;
				break;
			
			case Scene.Update:
				// Continues the released scroll with the same clamping as OnListDrag, using impact
				// as the step.
				if(isImpact)	{	//慣性
					AppGameData appGameData = AppFunc.Instance().getGameData();
					
					float top = nameTextObj.transform.position.y + nameTextObj.transform.localScale.y / 2;
					float btm = lastObj.transform.position.y - lastObj.transform.localScale.y / 2;
					
					// Example: when the top limit is hit, moveY snaps to 0, but isImpact stays set
					// until impact decays to zero.
					if(dragLmtTop > top + impact || dragLmtBottom < btm + impact) {
						if(dragLmtTop > top + impact) {
							moveY = 0.0f;
						} else {
							moveY = scrollBtmTrans;
						}
					} else {
						moveY = listParent.transform.localPosition.y + impact;
						isDraged = true;
					}
					
					listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

					
					
					if((nowY - pastY) == 0.0f) {		//リストのスクロール量がなかった場合
						isDraged = false;
					} else {
						isDraged = true;
					}
					
					
					//スクロールマーク
					top = nameTextObj.transform.position.y + nameTextObj.transform.localScale.y / 2 - scrollBGHeight * 0.1f;
					btm = lastObj.transform.position.y - lastObj.transform.localScale.y / 2 + scrollBGHeight * 0.1f;
					
					if(dragLmtTop < top || dragLmtBottom > btm) {
						if(dragLmtTop > top + (nowY - pastY)) {
							scrollUpMark.SetActive(false);
						} else {
							scrollUpMark.SetActive(true);
						}
						
						if(dragLmtBottom <= btm + (nowY - pastY)) {
							scrollDownMark.SetActive(false);
						} else {
							scrollDownMark.SetActive(true);
						}
					}
					
					
					
					// Moves impact one m_ScaleGUI step toward zero each frame. Example: 5 with a
					// scale of 2 gives 3, 1, then -1, which ends the coasting.
					if(impact > 0.0f) {
						impact = impact - 1.0f * appGameData.m_ScaleGUI;
						
						if(impact <= 0.0f) {
							isImpact = false;
						}
					} else {
						// A zero impact also comes here, and ends coasting at once.
						impact = impact + 1.0f * appGameData.m_ScaleGUI;
						
						if(impact >= 0.0f) {
							isImpact = false;
						}
					}
				}
				
				//スクロールバー
				float posY = 0.0f;
				
				// The scroll bar is placed every frame, whether or not the list is moving.
				float listTop = nameTextObj.transform.position.y + nameTextObj.transform.localScale.y / 2;
				float listBtm = lastObj.transform.position.y - lastObj.transform.localScale.y / 2;
				
				// How far the content can travel, which equals scrollBtmTrans before clamping.
				float scrollLen = listTop - listBtm - scrollBGHeight;
				
				if(scrollLen > 0.0f) {
					float dragLen = listParent.transform.position.y;
					// Maps list travel onto the window height. Example: with a window height of 6,
					// a travel of 2 and the list's world y at 1, the bar moves 3 below its start.
					// Content that fits in the window leaves the bar at its start.
					posY = scrollBGHeight * dragLen / scrollLen;
				}
				// Only y changes. x and z keep the values set in InitView.
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - posY, scrollBarList.transform.position.z);
				
				break;
				
			default:
				break;
		}
	}
	
	/// <summary>
	/// Requests the list of rankings without any parameters. The answer arrives in
	/// getRequestRankingList.
	/// </summary>
	public void getServerRankingList() {
		Hashtable param = new Hashtable();
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("ranking.list", param, getRequestRankingList, false);
	}
	
	/// <summary>
	/// Handles the ranking.list answer: it refills both info lists on success, or shows an error
	/// window that returns to the ranking list scene.
	/// </summary>
	public void getRequestRankingList(ApiRequest.Result result) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("RequestCircleData");
		
		// When serverRequestState reports failure, the handler stops here and the fields stay
		// unchanged.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false) {
			return;
		}
		
		// Result code 0 is success. Any other code takes the error path.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			CommonFunc.Instance().debugLog("RequestCircleData ok");
			// Parses the response with MiniJSON. Each list is cleared first and filled only when
			// its key is present and not null.
			IDictionary dic = (IDictionary) Json.Deserialize(result.text);
			
			//ランキングリスト情報
			rankRegularInfoList.Clear();
			if(dic.Contains("regular") && dic["regular"] != null) {
				IList items = (IList) dic["regular"];
				appGameData.setRankingRegularInfo(ref rankRegularInfoList, items);
			}
			
			rankSpecialInfoList.Clear();
			if(dic.Contains("special") && dic["special"] != null) {
				IList items = (IList) dic["special"];
				appGameData.setRankingSpecialInfo(ref rankSpecialInfoList, items);
			}
		} else {
			// The error path resets the request flag.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGui = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string tmpWord = "ランキングリスト取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpWord);
			
			// The OK action hides the window and reloads the Ranking scene in List mode.
			delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(delegate(GUI3DTextureBase g) {
					// ===[OK]が押された時===
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					
					AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
					CommonFunc.Instance().changeScene("Ranking", true, true);
			});
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(delegateGui);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	
	/// <summary>
	/// Requests the result for m_rankingId. A Regular ranking sends its id as rid, a Special one as
	/// sid, and any other kind sends no id.
	/// </summary>
	public void getServerRankingResult() {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		Hashtable param = new Hashtable();
		switch(appGameData.m_rankingRSKind) {
			case RankingRSKind.Regular:
				param.Add("rid", appGameData.m_rankingId.ToString());
				break;
				
			case RankingRSKind.Special:
				param.Add("sid", appGameData.m_rankingId.ToString());
				break;
			default:
				break;
		}
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("ranking.result", param, getRequestRankingResult, false);
	}
	
	/// <summary>
	/// Handles the ranking.result answer. On success it stores the values in the shared fields and
	/// calls setList; otherwise it shows an error message chosen by the result code.
	/// </summary>
	public void getRequestRankingResult(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestRankingResult");
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false) {
			return;
		}
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// The values are reset before parsing, so a failed or partial answer leaves zero, no
		// rewards and the default messages.
		topHighScore = 0;
		receive = 0;
		itemInfos.Clear();
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			CommonFunc.Instance().debugLog("RequestRankingResult ok");
			IDictionary dic = (IDictionary) Json.Deserialize(result.text);
			
			// Unlike the other fields, receive is read without a presence check, so the answer
			// must contain it.
			receive = int.Parse(dic["receive"].ToString());
			
			topHighScore = 0;
			// The other fields are optional: each is read only when present and not null.
			if(dic.Contains("top_score") && dic["top_score"] != null) {
				topHighScore = int.Parse(dic["top_score"].ToString());
			}
			
			//ランキング情報
			if(dic.Contains("ranking") && dic["ranking"] != null) {
				IDictionary info = (IDictionary) dic["ranking"];
				appGameData.setRankingSimpleData(ref rankSimpleData, info);
			}
			
			
			//結果
			rankResultInfo.rank = -1;
			// rank is set to -1 just before this, so a missing result shows the player as not
			// participating.
			if(dic.Contains("result") && dic["result"] != null) {
				IDictionary info = (IDictionary) dic["result"];
				appGameData.setRankingResultInfo(ref rankResultInfo, info);
			}
			
			//報酬
			if(dic.Contains("reward") && dic["reward"] != null) {
				IList items = (IList) dic["reward"];
				appGameData.setItemInfo(ref itemInfos, items);
			}
			
			// Left at -1 when the answer has no reward_number.
			rewardNumber = -1;
			if(dic.Contains("reward_number") && dic["reward_number"] != null) {
				rewardNumber = int.Parse(dic["reward_number"].ToString());
			}
			
			
			
			
			// Fills the rows only after all the fields above are set.
			setList();
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGui = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string tmpWord = string.Empty;
			// Code 1 means no ranking data, code 2 means the tally is not finished, and any other
			// code gets the generic error text.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
				case 1:
					tmpWord = "ランキング情報がありません";
					break;
				case 2:
					tmpWord = "まだ集計が終わっていません";
					break;
				default:
					tmpWord = "ランキング順位取得エラーが発生しました";
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpWord);
			
			delegateGui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(delegate(GUI3DTextureBase g) {
					// ===[OK]が押された時===
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					
					// The OK action hides this screen and shows the ranking list before it reloads
					// the Ranking scene in List mode.
					setActive(false);
					parentBase.rankList.setActive(true);
					
					AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
					CommonFunc.Instance().changeScene("Ranking", true, true);
			});
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(delegateGui);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
