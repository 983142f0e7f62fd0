/*
 * Builds and runs the rule page of the ranking screen as one of RankingBase's child views.
 * Instantiate makes a hidden component, setActive(true) builds the whole 3D GUI through InitView,
 * and setActive(false) destroys that GUI again. Once a caller sets scene to Ranking, Update asks
 * the server for the ranking list and then for the rule of the ranking selected in AppGameData
 * (m_rankingId and m_rankingRSKind), waiting on ApiRequest.server_request between the two. The
 * rule response stores the name and text and calls setList, which fills and stacks the text rows
 * under listParent and works out the scroll limits. The drag callbacks and the Update state then
 * scroll listParent inside those limits, carry inertia after release and move the scroll bar and
 * arrows, while the button callbacks hand control to sibling views or other scenes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using GUIDefine;

/// <summary>
/// RankingRuleクラス.
/// </summary>
public class RankingRule : MonoBehaviour
{

	// ステート
	public enum Scene
	{
		/// <summary>
		/// Update walks these states in order: Ranking, RankingWait, SetList, SetListWait,
		/// UpdateMsk and then Update. The two Wait states hold until ApiRequest.server_request
		/// turns true. Update is also the state Init sets, so no request is sent until some caller
		/// sets scene to Ranking.
		/// </summary>
		Ranking,
		RankingWait,
		SetList,
		SetListWait,
		UpdateMsk,
		Update
	};

	//スクロール背景
	public List<GameObject> scrollBGs;
	/// <summary>
	/// Parent of the scroll window pieces that setOnePlanePopWindow puts into scrollBGs. Its world
	/// position is the centre from which the arrows, the scroll bar, the first text row and
	/// dragLmtTop and dragLmtBottom are measured.
	/// </summary>
	public GameObject parentScrollBG;
	/// <summary>
	/// Created in Init and handed to setOnePlanePopWindow as the scroll window's material, apart
	/// from the atlas material the other pieces share.
	/// </summary>
	public Material matScrollBG;
	public bool maskFlag;

	// 現在のステート
	public Scene scene;

	// テキストマテリアル取得用
	public GameObject nullObj;

	// ドラッグ・慣性
	public float initTouchPos;
	/// <summary>
	/// True from touch-down until the pointer has moved 10 pixels or more from initTouchPos. While
	/// it is set, OnListDrag keeps isDraged false, so a small wobble still counts as a tap.
	/// </summary>
	public bool isInitTap;
	/// <summary>
	/// Vertical pointer movement of the last drag event, in pixels. After release, Update keeps
	/// adding it to the list position and steps it toward zero each frame.
	/// </summary>
	public float impact;
	/// <summary>
	/// Set by OnListUp to start inertia. It is cleared by OnListDown and by Update once impact
	/// reaches or crosses zero.
	/// </summary>
	public bool isImpact;
	/// <summary>
	/// Local y that listParent takes when the list is scrolled fully down. setList sets it to
	/// content height minus window height, clamped at 0, and the drag and inertia clamps snap to it
	/// at the bottom end.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// World position of the scroll bar at the top of its track, captured in InitView. Update
	/// places the bar at this y minus the scrolled share of the window height.
	/// </summary>
	public Vector3 scrollBarInitPos;

	// テクスチャとマテリアル
	public string[] textureImagePaths;
	/// <summary>
	/// Holds the loaded source textures only until PackTextures has copied them into texMain.
	/// InitView then nulls every entry.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rects returned by PackTextures, in the same order as textureImagePaths, so entry i is the
	/// atlas region of path i.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	// ランキング情報
	public List<RankingRegularInfo> rankRegularInfoList;
	public List<RankingSpecialInfo> rankSpecialInfoList;
	/// <summary>
	/// Filled from the "name" field of the ranking.rule response. setList shows it with the rule
	/// suffix as the first text row, and rankingExplain supplies the body.
	/// </summary>
	public string rankingName;
	public string rankingExplain;

	/// <summary>
	/// Both sizes start as fractions of the screen rect. Init multiplies them in place by its width
	/// and height, so afterwards they hold the scroll window size in the same units as the screen
	/// rect. For example, a width of 1000 gives scrollBGWidth = 610.99.
	/// </summary>
	public float scrollBGWidth = 0.61099f;
	public float scrollBGHeight = 0.6905f;
	public bool initCreateFlag = true;
	public int columnCnt = 1;

	/// <summary>
	/// Gets the parent base.
	/// </summary>
	/// <value>The parent base.</value>
	public RankingBase parentBase{ get; private set; }

	/// <summary>
	/// Gets the GUI.
	/// </summary>
	/// <value>The GU.</value>
	public GameObject GUI { get; private set; }

	/// <summary>
	/// Gets the background.
	/// </summary>
	/// <value>The background.</value>
	public GameObject background { get; private set; }

	/// <summary>
	/// Gets the banner.
	/// </summary>
	/// <value>The banner.</value>
	public GameObject banner { get; private set; }

	/// <summary>
	/// Gets the title.
	/// </summary>
	/// <value>The title.</value>
	public GameObject title { get; private set; }

	/// <summary>
	/// Gets the period.
	/// </summary>
	/// <value>The period.</value>
	public GameObject period { get; private set; }

	/// <summary>
	/// Gets the explanation text.
	/// </summary>
	/// <value>The explanation text.</value>
	public GameObject explainText { get; private set; }

	/// <summary>
	/// Gets the back button.
	/// </summary>
	/// <value>The back button.</value>
	public GameObject backBtn { get; private set; }

	/// <summary>
	/// Gets the rank button.
	/// </summary>
	/// <value>The rank button.</value>
	public GameObject rankBtn { get; private set; }

	/// <summary>
	/// Gets the rule button.
	/// </summary>
	/// <value>The rule button.</value>
	public GameObject ruleBtn { get; private set; }

	/// <summary>
	/// Gets the prize button.
	/// </summary>
	/// <value>The prize button.</value>
	public GameObject prizeBtn { get; private set; }

	/// <summary>
	/// Gets the result button.
	/// </summary>
	/// <value>The result button.</value>
	public GameObject resultBtn { get; private set; }

	/// <summary>
	/// Gets the event popup button.
	/// </summary>
	/// <value>The event popup button.</value>
	public GameObject eventPopBtn { get; private set; }

	/// <summary>
	/// Gets the entry button.
	/// </summary>
	/// <value>The entry button.</value>
	public GameObject entryBtn { get; private set; }

	/// <summary>
	/// Gets the vote button.
	/// </summary>
	/// <value>The vote button.</value>
	public GameObject voteBtn { get; private set; }

	/// <summary>
	/// Gets the shop button.
	/// </summary>
	/// <value>The shop button.</value>
	public GameObject shopBtn { get; private set; }

	/// <summary>
	/// Gets the gacha button.
	/// </summary>
	/// <value>The gacha button.</value>
	public GameObject gachaBtn { get; private set; }

	/// <summary>
	/// Gets the tab list.
	/// </summary>
	/// <value>The tab list.</value>
	public List<GameObject> tabList{ get; private set; }

	/// <summary>
	/// Gets the scroll bar list.
	/// </summary>
	/// <value>The scroll bar list.</value>
	public GameObject scrollBarList { get; private set; }

	/// <summary>
	/// Gets the scroll up mark.
	/// </summary>
	/// <value>The scroll up mark.</value>
	public GameObject scrollUpMark { get; private set; }

	/// <summary>
	/// Gets the scroll down mark.
	/// </summary>
	/// <value>The scroll down mark.</value>
	public GameObject scrollDownMark { get; private set; }

	/// <summary>
	/// Gets the list parent.
	/// </summary>
	/// <value>The list parent.</value>
	public GameObject listParent { get; private set; }

	/// <summary>
	/// Gets the tab parent.
	/// </summary>
	/// <value>The tab parent.</value>
	public GameObject tabParent { get; private set; }

	/// <summary>
	/// Gets the name text.
	/// </summary>
	/// <value>The name text.</value>
	public GameObject nameText{ get; private set; }

	/// <summary>
	/// Gets the limit time.
	/// </summary>
	/// <value>The limit time.</value>
	public GameObject limitTime{ get; private set; }

	/// <summary>
	/// Gets the explanation.
	/// </summary>
	/// <value>The explanation.</value>
	public GameObject explain{ get; private set; }

	/// <summary>
	/// Gets the name text object.
	/// </summary>
	/// <value>The name text object.</value>
	public GameObject nameTextObj{ get; private set; }

	/// <summary>
	/// Gets the limit time object.
	/// </summary>
	/// <value>The limit time object.</value>
	public GameObject limitTimeObj{ get; private set; }

	/// <summary>
	/// Gets the explain object.
	/// </summary>
	/// <value>The explain object.</value>
	public GameObject explainObj{ get; private set; }

	/// <summary>
	/// Gets the object of the last .
	/// </summary>
	/// <value>The last object.</value>
	public GameObject lastObj{ get; private set; }

	/// <summary>
	/// Gets a value indicating whether this <see cref="RankingRule"/> is dragged.
	/// </summary>
	/// <value><c>true</c> if is dragged; otherwise, <c>false</c>.</value>
	public bool isDraged { get; private set; }

	/// <summary>
	/// Gets the move y.
	/// </summary>
	/// <value>The move y.</value>
	public float moveY{ get; private set; }

	/// <summary>
	/// Gets the init position y.
	/// </summary>
	/// <value>The init position y.</value>
	public float initPosY{ get; private set; }

	/// <summary>
	/// Gets the past y.
	/// </summary>
	/// <value>The past y.</value>
	public float pastY{ get; private set; }

	/// <summary>
	/// スクロールの上限
	/// </summary>
	/// <value>The drag lmt top.</value>
	public float dragLmtTop{ get; private set; }

	/// <summary>
	/// スクロールの下限
	/// </summary>
	/// <value>The drag lmt bottom.</value>
	public float dragLmtBottom{ get; private set; }

	/// <summary>
	/// Gets the now y.
	/// </summary>
	/// <value>The now y.</value>
	public float nowY{ get; private set; }

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="parent">Parent.</param>
	public static RankingRule Instantiate(RankingBase parent)
	{
		// The component is added and Init runs before the caller gets it back. The returned view
		// is therefore already hidden and has its lists and scaled scroll size, but no GUI yet;
		// the GUI is built only when setActive(true) is called.
		GameObject obj = new GameObject("RankingRule");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<RankingRule>();
		obj.GetComponent<RankingRule>().Init(parent);
		return obj.GetComponent<RankingRule>();
	}

	//初期化
	public void Init(RankingBase parent)
	{
		//----------------
		// 変数初期化
		//----------------
		//スクロールスケール取得
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		// The height is scaled in place like the width above it. Every layout step and scroll
		// limit later in the class reads these scaled values.
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);

		// Update is the resting state, in which Update only runs the inertia and scroll bar code;
		// the server fetch starts only once a caller sets scene to Ranking.
		this.scene = RankingRule.Scene.Update;
		this.parentBase = parent;												//親設定
		this.tabList = new List<GameObject>();
		this.rankRegularInfoList = new List<RankingRegularInfo>();              // ランキング二次情報
		this.rankSpecialInfoList = new List<RankingSpecialInfo>();              // ランキング二次情報

		// The view stays inactive until setActive(true) builds its GUI.
		gameObject.SetActive(false);
	}

	//---------------------------------
	// 終了処理
	//---------------------------------
	public void OnDestroy()
	{
		//ファイル読込み解放
		UnityEngine.Object.Destroy(texMain);
		// Releases the atlas texture and the two materials. setActive(false) then destroys the
		// generated GUI roots and shows the short menu again.
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void setActive(bool isActive)
	{
		// The same call shows and hides the view. Hiding destroys everything InitView made (the
		// atlas, the materials and the GUI, List and Tab roots), so each show builds a fresh GUI
		// through InitView.
		gameObject.SetActive(isActive);
		if (isActive == false)
		{
			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);
			UnityEngine.Object.Destroy(tabParent);
			UnityEngine.Object.Destroy(listParent);
			UnityEngine.Object.Destroy(GUI);
			// The short menu is shown with the same arguments in both branches.
			this.parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			// InitView runs after the object is activated. The UnloadUnusedAssets that follows can
			// free the source textures InitView loaded, because InitView drops its references to
			// them once they are packed.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			this.parentBase.shortMenu.shortMenuActive(true, false);
		}
	}

	/// <summary>
	/// Builds the view from scratch. It loads every path in texturePath, packs them into one atlas
	/// with one material, and then creates the background, title, scroll window, arrows, scroll
	/// bar, banner, buttons and the hidden text rows that setList fills later. Most pieces are
	/// placed relative to a piece made earlier, by copying its position and translating by half
	/// sizes, so the order of creation matters.
	/// </summary>
	public void InitView()
	{
		//ナビ情報
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Ranking;

		AppGameData	gameData = AppFunc.Instance().getGameData();
		AppUserData	 userData = AppFunc.Instance().getUserData();

		//各コールバックデリゲートのインスタンスを初期化
		OnMouseDelegate<GUI3DTextBase>		onMouseText			= new OnMouseDelegate<GUI3DTextBase>();
		OnMouseDelegate<GUI3DTextureBase>	onMouseTexture		= new OnMouseDelegate<GUI3DTextureBase>();

		//変数初期化
		Vector3			tmpPosition	  =	 new Vector3(0, 0, 0);											//3D座席

		//親設定
		GUI = new GameObject("GUI");
		// Everything built here hangs under GUI, which setActive(false) destroys as one tree.
		GUI.transform.parent =	transform;
		listParent = new GameObject("List");
		listParent.transform.parent	= GUI.transform;			//親設定
		tabParent =	new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;				//親設定
        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;

        initCreateFlag = false;

		// The position in this array is the index that every tex1 below uses. For example, tex1
		// {8,9} picks the ninth and tenth paths. For buttons, the first entry of a pair is the
		// normal frame, ChangeTexture(0), and the second is the pressed frame, ChangeTexture(1).
		string[] texturePath = {
								"Image/GUI/Window/window_041" ,                 //背景
								"Image/null" ,                                  //null
                                "Image/GUI/Item/banner_null",					//バナー
								"Image/GUI/Parts/parts_020" ,                   //スクロール上部
								"Image/GUI/Parts/parts_021" ,                   //スクロール下部
								"Image/GUI/Item/scrollMark" ,                   //スクロールバー
								"Image/GUI/Button/button_213_0" ,              //戻るボタン
								"Image/GUI/Button/button_213_1" ,              //戻るボタン
                                "Image/GUI/Button/button_209_0" ,              //ランキングボタン
                                "Image/GUI/Button/button_209_1" ,              //ランキングボタン
                                "Image/GUI/Button/button_210_0" ,              //ルールボタン
								"Image/GUI/Button/button_210_1" ,              //ルールボタン
								"Image/GUI/Button/button_211_0" ,              //報酬ボタン
								"Image/GUI/Button/button_211_1" ,              //報酬ボタン
								"Image/GUI/Button/button_204_0" ,              //結果ボタン
								"Image/GUI/Button/button_204_1" ,              //結果ボタン
								"Image/GUI/Button/button_212_0" ,              //イベントポップアップボタン
								"Image/GUI/Button/button_212_1" ,              //イベントポップアップボタン
								"Image/GUI/Button/button_214_0" ,              //投稿ボタン
								"Image/GUI/Button/button_214_1" ,              //投稿ボタン
								"Image/GUI/Button/button_215_0" ,              //投票ボタン
								"Image/GUI/Button/button_215_1" ,              //投票ボタン
								"Image/GUI/Button/button_138_0" ,              //ガチャボタン
								"Image/GUI/Button/button_138_1" ,              //ガチャボタン
								"Image/GUI/Button/button_184_0" ,              //ショップボタン
								"Image/GUI/Button/button_184_1" ,              //ショップボタン
								"Image/GUI/Button/button_106_0" ,              //タブ
								"Image/GUI/Button/button_106_1" ,              //タブ
								"Image/GUI/Parts/parts_097_0" ,                //名前		
								"Image/GUI/Parts/parts_097_0" ,                //期限		
								"Image/GUI/Parts/parts_097_3"                  //説明文	
                                };
		textureImagePaths = texturePath;
		texBase = new Texture2D[texturePath.Length];
		for(int i = 0; i < texturePath.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(texturePath[i]);
		}

		//パックテクスチャ
		texMain = new Texture2D(0, 0);
		// Unity packs all sources into texMain with 1 pixel of padding and a size limit of 4096,
		// and returns one normalized UV rect per source in input order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		//マテリアル
		baseMaterial  = new Material(Shader.Find("Custom/DiffuseZ"));
		// Every texture piece below draws from this one atlas and material. Which region a piece
		// shows comes only from the uv rects passed to it.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);

		//読込みテクスチャ解放
		for(int i = 0; i < texturePath.Length; i++)
		{
			// Dropping these references leaves texMain as the only holder of the pixels, so the
			// later UnloadUnusedAssets may free the loaded sources.
			texBase[i] = null;
		}
		System.GC.Collect();

		//------------------
		// 背景
		//------------------
		Rect[] uv1 =  new Rect[1];
		// getGUI3DRectArray turns the indices in tex1 into their rects from rectUVs. Its return
		// value replaces the array allocated just before each call.
		int[] tex1 = new int[1];
		uv1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		background = GUI3DTextureBase.Instantiate(0, 
												  new Vector3(0, 0, 10), 
												  uv1, 
												  texturePath[tex1[0]], 
												  baseMaterial, 
												  gameData.m_ScaleGUI, 
												  onMouseTexture, 
												  GUIDefine.GUIAnchor.MiddleCenter, 
												  false,
												  -1
												 );
		// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts with the default mask pass
		// through the background.
		background.layer = 2;
		background.transform.parent =	GUI.transform;
		// From here on, baseMaterial refers to the material the background's renderer holds. That
		// is the material later pieces receive and the one setActive(false) destroys.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		nullObj = GUI3DTextBase.Instantiate(0,
		                string.Empty,
		                tmpPosition,
		                TextAnchor.MiddleCenter,
		                TextAlignment.Center,
		                10,
		                Color.black,
		                onMouseText,
		                null
		        );
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;
		// The empty text object exists only to supply this text material, which the later text
		// rows receive so they all share it.
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		int fontSize = 54;
		string titleText = "ルール説明";
		title = GUI3DTextBase.Instantiate(0,
		                titleText,
		                tmpPosition,
		                TextAnchor.MiddleCenter,
		                TextAlignment.Center,
		                fontSize,
		                Color.black,
		                onMouseText,
		                null
		        );
		title.transform.position = background.transform.position;
		// The title is moved from the background centre to its bottom-left corner and then by a
		// fraction of its size. For example, with a 1000 by 800 background, the net offset from
		// the centre is (-500 + 510.1, -400 + 658.32), which is (10.1, 258.32).
		title.transform.Translate(-background.transform.localScale.x/2f, -background.transform.localScale.y/2f, -0.0001f);
		float xTrans = background.transform.localScale.x * 0.5101f;
		float yTrans = background.transform.localScale.y * 0.8229f;
		title.transform.Translate(xTrans, yTrans, 0f);
		title.layer = 2;
		title.transform.parent = GUI.transform;

		fontSize = 38;
		string periodText = "期間\n　2014/05/30 00:00\n〜2015/05/30 23:59";
		period = GUI3DTextBase.Instantiate(0,
		                periodText,
		                tmpPosition,
		                TextAnchor.UpperLeft,
		                TextAlignment.Left,
		                fontSize,
		                Color.black,
		                onMouseText,
		                null
		        );
		period.transform.position = background.transform.position;
		period.transform.Translate(-background.transform.localScale.x/2f, -background.transform.localScale.y/2f, -0.0001f);
		xTrans = background.transform.localScale.x * 0.8392f;
		yTrans = background.transform.localScale.y * 0.5862f;
		period.transform.Translate(xTrans, yTrans, 0f);
		period.layer = 2;
		period.transform.parent = GUI.transform;
		// The period text is laid out but kept hidden. The period that setList shows goes into
		// limitTime instead.
		period.SetActive(false);

		//------------------
		// スクロールバー
		//------------------
		//上にドラッグ
		onMouseTexture.onDown = OnListDown;
		onMouseTexture.onDrag = OnListDrag;
		onMouseTexture.onUp	  = OnListUp;

		AppTextureData texData = AppFunc.Instance().getTextureData();         //背景テクスチャは圧縮されているので取得する	
		CommonFunc.Instance().setOnePlanePopWindow(texData.scrollPath["parts_090"], texData.scrollTexture["parts_090"], scrollBGWidth , scrollBGHeight, 0, scrollBGs, parentScrollBG, gameData.m_ScaleGUI, matScrollBG,FilterMode.Point, true, onMouseTexture);
        // The window's centre is set by setGUI3DPosition; the banner at (0,1) and back button at
        // (1,1) are offset as top-left and top-right corners, which implies that x and y are
        // fractions of the screen.
        parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5101f, 0.4445f, 15f));        //高さを調整

        //コールバック無効化
        onMouseTexture.onDown = null;
		onMouseTexture.onDrag = null;
		onMouseTexture.onUp	  = null;

		//スクロール上下ボタン
		uv1 =  new Rect[1];
		tex1 = new int[] {3}; 
		uv1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		scrollUpMark = GUI3DTextureBase.Instantiate(0,
		                tmpPosition,
		                uv1,
		                texturePath[tex1[0]],
		                baseMaterial,
		                gameData.m_ScaleGUI,
		                onMouseTexture,
		                GUIDefine.GUIAnchor.MiddleCenter,
		                false,
						-1
		        );
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The up arrow is put at the top inner edge of the scroll window. For example, with a
		// window height of 600 and an arrow height of 40, it moves up 300 - 20 = 280 from the
		// window centre.
		scrollUpMark.transform.Translate(0, (scrollBGHeight/2f-scrollUpMark.transform.localScale.y/2f), -0.0001f); 
		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		scrollUpMark.SetActive(false);
		
		uv1		=  new Rect[1];
		tex1	=  new int[] {4}; 
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		scrollDownMark = GUI3DTextureBase.Instantiate(0,
		                tmpPosition,
		                uv1,
		                texturePath[tex1[0]],
		                baseMaterial,
		                gameData.m_ScaleGUI,
		                onMouseTexture,
		                GUIDefine.GUIAnchor.MiddleCenter,
		                false,
						-1
		        );
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The down arrow mirrors the up arrow at the bottom inner edge, moving down by half the
		// window height less half its own height.
		scrollDownMark.transform.Translate(0, (-scrollBGHeight/2f+scrollDownMark.transform.localScale.y/2f), -0.0001f); 
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive(false);


		//スクロールバー
		uv1		=  new Rect[1];
		tex1	=  new int[] {5}; 
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		scrollBarList = GUI3DTextureBase.Instantiate(0,
		                tmpPosition,
		                uv1,
		                texturePath[tex1[0]],
		                baseMaterial,
		                gameData.m_ScaleGUI,
		                onMouseTexture,
		                GUIDefine.GUIAnchor.MiddleCenter,
		                false,
						-1
		        );
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The bar starts at the window's top-right corner. Update later moves only its y along the
		// track.
		scrollBarList.transform.Translate((scrollBGWidth/2f), (scrollBGHeight/2f), -0.0001f); 
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);
		//スクロールバーの初期位置取得
		scrollBarInitPos = scrollBarList.transform.position;


		//------------------
		// イベントバナー
		//------------------
		uv1		= new Rect[1];
		tex1	= new int[] {2};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		banner	 = GUI3DTextureBase.Instantiate(0,
													tmpPosition,
													uv1,
													texturePath[tex1[0]],
													baseMaterial,
													gameData.m_ScaleGUI,
													onMouseTexture,
													GUIDefine.GUIAnchor.MiddleCenter,
													false,
													-1
											   );
		banner.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 1.0f, background.transform.position.z));
		banner.transform.localScale = new Vector3(banner.transform.localScale.x*0.8f, banner.transform.localScale.y*0.8f, banner.transform.localScale.z);
		// The banner is scaled to 80% before the shift, so the half-size offset uses the shrunk
		// size and puts the banner's top-left corner at the screen's top-left point.
		banner.transform.Translate((banner.transform.localScale.x*1f/2f), (-banner.transform.localScale.y*1f/2f), -0.0001f);
		banner.layer = 2;
		banner.transform.parent =	GUI.transform ;
		//-----------------
		// 戻るボタン
		//-----------------
		onMouseTexture.onDown			= OnBtnDown;
		onMouseTexture.onUp				= OnBtnUp;
		onMouseTexture.onExit			= OnBtnExit;
		// Releasing the back button runs OnList, which closes this view and opens the ranking rank
		// view.
		onMouseTexture.onUpAsButton		= OnList;

		uv1		= new Rect[2];
		tex1	= new int[] {8,9};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		backBtn = GUI3DTextureBase.Instantiate(0, 
											   tmpPosition,
											   uv1,
											   texturePath[tex1[0]],
											   baseMaterial, 
											   gameData.m_ScaleGUI, 
											   onMouseTexture, 
											   GUIDefine.GUIAnchor.MiddleCenter, 
											   false,
											   -1
											   );
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		// The button is pulled in by half its size so that its top-right corner meets the screen's
		// top-right point.
		backBtn.transform.Translate(-backBtn.transform.localScale.x/2f, -backBtn.transform.localScale.y/2f, -0.0001f);	//右上配置
		backBtn.transform.parent = GUI.transform;


		//------------------
		// 結果ボタン
		//------------------
		onMouseTexture.onUpAsButton =  OnResult;
		uv1		= new Rect[2];
		tex1	= new int[] {14,15};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		resultBtn = GUI3DTextureBase.Instantiate(0,
												 tmpPosition, 
												 uv1,
												 texturePath[tex1[0]],
												 baseMaterial, 
												 gameData.m_ScaleGUI, 
												 onMouseTexture, 
												 GUIDefine.GUIAnchor.MiddleCenter, 
												 false,
												 -1
												);
		resultBtn.transform.position = backBtn.transform.position;
		// Each button in this row sits flush to the left of the previous one. For example, with a
		// back button 100 wide and a result button 120 wide, the result button moves left by 50 +
		// 60 = 110.
		resultBtn.transform.Translate(-backBtn.transform.localScale.x/2f-resultBtn.transform.localScale.x/2f, 0, 0);	//左隣配置
		resultBtn.transform.parent = GUI.transform;
		// For regular rankings, the result button swaps to the texture pair at 16 and 17 and shows
		// that pair's first frame.
		if(gameData.m_rankingRSKind == RankingRSKind.Regular)
		{	//テクチャ差し替え
			tex1	= new int[] {16,17};
			uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
			resultBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(uv1);
			resultBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		// Of the buttons built in this method, backBtn is the one left visible; every other button
		// is deactivated right after it is created.
		resultBtn.SetActive(false);		// 非アクティブ


		//------------------
		// 報酬ボタン
		//------------------
		onMouseTexture.onUpAsButton =  OnPrize;
		uv1		= new Rect[2];
		tex1	= new int[] {12,13};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		prizeBtn = GUI3DTextureBase.Instantiate(0,
											   tmpPosition, 
											   uv1,
											   texturePath[tex1[0]],
											   baseMaterial, 
											   gameData.m_ScaleGUI, 
											   onMouseTexture, 
											   GUIDefine.GUIAnchor.MiddleCenter, 
											   false,
											   -1
											   );
		prizeBtn.transform.position = resultBtn.transform.position;
		prizeBtn.transform.Translate(-resultBtn.transform.localScale.x/2f-prizeBtn.transform.localScale.x/2f, 0, 0);	//左隣配置
		prizeBtn.transform.parent = GUI.transform;
		prizeBtn.SetActive(false);

		//------------------
		// ランキングボタン
		//------------------
		onMouseTexture.onUpAsButton =  OnRank;
		uv1		= new Rect[2];
		tex1	= new int[] {8,9};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		rankBtn = GUI3DTextureBase.Instantiate(0, 
											   tmpPosition,
											   uv1,
											   texturePath[tex1[0]],
											   baseMaterial, 
											   gameData.m_ScaleGUI, 
											   onMouseTexture, 
											   GUIDefine.GUIAnchor.MiddleCenter, 
											   false,
											   -1
											   );
		rankBtn.transform.position = prizeBtn.transform.position;
		rankBtn.transform.Translate(-prizeBtn.transform.localScale.x/2f-rankBtn.transform.localScale.x/2f, 0, 0);	//左隣配置
		rankBtn.transform.parent = GUI.transform;
		rankBtn.SetActive(false);


		//------------------
		// イベントポップボタン
		//------------------
		onMouseTexture.onUpAsButton =  OnPopup;
		uv1		= new Rect[2];
		tex1	= new int[] {26,27};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		eventPopBtn = GUI3DTextureBase.Instantiate(0,
												   tmpPosition, 
												   uv1,
												   texturePath[tex1[0]],
												   baseMaterial, 
												   gameData.m_ScaleGUI, 
												   onMouseTexture, 
												   GUIDefine.GUIAnchor.MiddleCenter, 
												   false,
												   -1
												  );
		eventPopBtn.transform.position = banner.transform.position;
		// The popup button sits to the right of the banner with its top aligned. x is half the
		// banner's width plus half the button's width, and y is half the banner's height less half
		// the button's height.
		xTrans = banner.transform.localScale.x/2f + eventPopBtn.transform.localScale.x/2f;
		yTrans = banner.transform.localScale.y/2f - eventPopBtn.transform.localScale.y/2f;
		eventPopBtn.transform.Translate(xTrans, yTrans, 0);					//右上配置
		eventPopBtn.transform.parent = GUI.transform;
		eventPopBtn.SetActive(false);

		//------------------
		// ガチャボタン
		//------------------
		onMouseTexture.onUpAsButton =  OnGacha;
		uv1		= new Rect[2];
		tex1	= new int[] {24,25};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		gachaBtn = GUI3DTextureBase.Instantiate(0,
												   tmpPosition, 
												   uv1,
												   texturePath[tex1[0]],
												   baseMaterial, 
												   gameData.m_ScaleGUI, 
												   onMouseTexture, 
												   GUIDefine.GUIAnchor.MiddleCenter, 
												   false,
												   -1
												  );
		gachaBtn.transform.position = backBtn.transform.position;
		// The gacha button sits just below the back button with the right edges aligned. The shop
		// button is placed below the gacha button the same way.
		xTrans = backBtn.transform.localScale.x/2f-gachaBtn.transform.localScale.x/2f;
		yTrans = -backBtn.transform.localScale.y/2f-gachaBtn.transform.localScale.y/2f;
		gachaBtn.transform.Translate(xTrans, yTrans, 0);					//下配置
		gachaBtn.transform.parent = GUI.transform;
		gachaBtn.SetActive(false);
		
		//------------------
		// ショップボタン
		//------------------
		onMouseTexture.onUpAsButton =  OnShop;
		uv1		= new Rect[2];
		tex1	= new int[] {22,23};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		shopBtn = GUI3DTextureBase.Instantiate(0,
												   tmpPosition, 
												   uv1,
												   texturePath[tex1[0]],
												   baseMaterial, 
												   gameData.m_ScaleGUI, 
												   onMouseTexture, 
												   GUIDefine.GUIAnchor.MiddleCenter, 
												   false,
												   -1
												  );
		shopBtn.transform.position = gachaBtn.transform.position;
		xTrans = gachaBtn.transform.localScale.x/2f-shopBtn.transform.localScale.x/2f;
		yTrans = -gachaBtn.transform.localScale.y/2f-shopBtn.transform.localScale.y/2f;
		shopBtn.transform.Translate(xTrans, yTrans, 0);					//下配置
		shopBtn.transform.parent = GUI.transform;
		shopBtn.SetActive(false);

		//------------------
		// 投稿ボタン
		//------------------
		onMouseTexture.onUpAsButton =  OnVoteEntry;
		uv1		= new Rect[2];
		tex1	= new int[] {18,19};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		entryBtn = GUI3DTextureBase.Instantiate(0, 
											   tmpPosition,
											   uv1,
											   texturePath[tex1[0]],
											   baseMaterial, 
											   gameData.m_ScaleGUI, 
											   onMouseTexture, 
											   GUIDefine.GUIAnchor.MiddleCenter, 
											   false,
											   -1
											   );
		entryBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 0.2f, background.transform.position.z));
		// The entry button touches the right screen edge at 20% of the screen height. The vote
		// button is stacked above it with the right edges aligned.
		entryBtn.transform.Translate(-entryBtn.transform.localScale.x/2f, 0, -0.0001f);									//右配置
		entryBtn.transform.parent = GUI.transform;
		entryBtn.SetActive(false);


		//------------------
		// 投票ボタン
		//------------------
		onMouseTexture.onUpAsButton =  OnVote;
		uv1		= new Rect[2];
		tex1	= new int[] {20,21};
		uv1		= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1);
		voteBtn = GUI3DTextureBase.Instantiate(0, 
											   tmpPosition,
											   uv1,
											   texturePath[tex1[0]],
											   baseMaterial, 
											   gameData.m_ScaleGUI, 
											   onMouseTexture, 
											   GUIDefine.GUIAnchor.MiddleCenter, 
											   false,
											   -1
											   );
		voteBtn.transform.position = entryBtn.transform.position;
		xTrans = entryBtn.transform.localScale.x/2f-voteBtn.transform.localScale.x/2f;
		yTrans = entryBtn.transform.localScale.y/2f+voteBtn.transform.localScale.y/2f;
		voteBtn.transform.Translate(xTrans, yTrans, 0);					//上配置
		voteBtn.transform.parent = GUI.transform;
		voteBtn.SetActive(false);

		//------------------
		// コールバック無効化
		//------------------
		onMouseTexture.onDown			= null;
		onMouseTexture.onUp				= null; 
		onMouseTexture.onExit			= null;
		onMouseTexture.onUpAsButton		= null;
		
		uv1		= new Rect[1];
		//バナー名前テキスト　テクスチャをロードしておく
		tex1 =  new int[] {28};
		uv1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1); 
		nameTextObj = GUI3DTextureBase.Instantiate(0,
		                tmpPosition,
		                uv1,
		                texturePath[tex1[0]],
		                baseMaterial,
		                gameData.m_ScaleGUI,
		                onMouseTexture,
		                GUIDefine.GUIAnchor.MiddleCenter,
		                false,
						-1
						);
		nameTextObj.transform.position = parentScrollBG.transform.position;
		// The header is placed at the top inner edge of the scroll window and parented to
		// listParent, so it moves with the scroll.
		nameTextObj.transform.Translate(0, (scrollBGHeight/2f-nameTextObj.transform.localScale.y/2f), -0.0001f); 
		nameTextObj.transform.parent = listParent.transform;
		// The row's collider is disabled, as for every row below, so touches reach the scroll
		// window behind it.
		nameTextObj.GetComponent<MeshCollider>().enabled = false;
		nameTextObj.layer = 2;
		nameTextObj.SetActive(false);

		//バナー名前テキスト
		fontSize = 52;
		tmpPosition = new Vector3(0, 0, 0);
		string nameTextText = "クエストタイトル";		
		nameText = GUI3DTextBase.Instantiate(0,
		                nameTextText,
		                tmpPosition,
		                TextAnchor.UpperCenter,
		                TextAlignment.Center,
		                fontSize,
		                Color.black,
		                onMouseText,
						baseTextMaterial
		        );
		nameText.transform.position = nameTextObj.transform.position;
		// Each text sits one header height below its header image, and the next header is placed
		// below the text's rendered height.
		nameText.transform.Translate(0, -nameTextObj.transform.localScale.y, 0); 
		nameText.transform.parent = listParent.transform;
		nameText.GetComponent<MeshCollider>().enabled = false;
		nameText.layer = 2;
		nameText.SetActive(false);

		//バナー期間テキスト　テクスチャをロードしておく
		uv1		= new Rect[1];
		tex1 =  new int[] {29};
		uv1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1); 
		limitTimeObj = GUI3DTextureBase.Instantiate(0,
		                tmpPosition,
		                uv1,
		                texturePath[tex1[0]],
		                baseMaterial,
		                gameData.m_ScaleGUI,
		                onMouseTexture,
		                GUIDefine.GUIAnchor.MiddleCenter,
		                false,
						-1
		                );
		// This first placement under the title is temporary; setList moves limitTimeObj under
		// nameText.
		limitTimeObj.transform.position = title.transform.position;
		// renderer.bounds.size.y is the world-space height of the rendered text, so multi-line
		// text pushes the next row further down.
		limitTimeObj.transform.Translate(0, -title.renderer.bounds.size.y-limitTimeObj.transform.localScale.y, -0.0001f); 
		limitTimeObj.transform.parent = listParent.transform;
		limitTimeObj.GetComponent<MeshCollider>().enabled = false;
		limitTimeObj.layer = 2;
		limitTimeObj.SetActive(false);
		
		//バナー期間テキスト
		fontSize = 52;
		tmpPosition = new Vector3(0, 0, 0);
		string limitTimeText = "期限 2014/04/22 18:27";
		limitTime = GUI3DTextBase.Instantiate(0,
												   limitTimeText,
												   tmpPosition,
												   TextAnchor.UpperCenter,
												   TextAlignment.Left,
												   fontSize,
												   Color.black,
												   onMouseText,
												   baseTextMaterial
												   );
		limitTime.transform.position = limitTimeObj.transform.position;
		limitTime.transform.Translate(0, -limitTimeObj.transform.localScale.y, 0); 
		limitTime.transform.parent = listParent.transform;
		limitTime.GetComponent<MeshCollider>().enabled = false;
		limitTime.layer = 2;
		limitTime.SetActive(false);




		//バナー説明テキスト　テクスチャをロードしておく
		uv1		= new Rect[1];
		tex1 =  new int[] {30};
		uv1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tex1); 
		explainObj = GUI3DTextureBase.Instantiate(0,
		                tmpPosition,
		                uv1,
		                texturePath[tex1[0]],
		                baseMaterial,
		                gameData.m_ScaleGUI,
		                onMouseTexture,
		                GUIDefine.GUIAnchor.MiddleCenter,
		                false,
						-1
						);
		explainObj.transform.position = limitTime.transform.position;
		explainObj.transform.Translate(0, -limitTime.renderer.bounds.size.y-explainObj.transform.localScale.y, -0.0001f); 
		explainObj.transform.parent = listParent.transform;
		explainObj.GetComponent<MeshCollider>().enabled = false;
		explainObj.layer = 2;
		explainObj.SetActive(false);

		//バナー説明テキスト
		//改行
		fontSize = 52;
		tmpPosition = new Vector3(0, 0, 0);
		string explainText = "クエスト条件0 0/1\nクエスト条件1 0/1\nクエスト条件2 0/1\nクエスト条件3 0/1";
		// The text is wrapped to 92.4% of the scroll window width, truncated to an int. For
		// example, a scrollBGWidth of 610.99 gives a limit of 564.
		explainText = CommonFunc.Instance().setAutomaticCarrierReturn3D(explainText, fontSize, (int)(scrollBGWidth*0.924f));
		explain = GUI3DTextBase.Instantiate(0,
								explainText,
								tmpPosition,
								TextAnchor.UpperCenter,
								TextAlignment.Left,
								fontSize,
								Color.black,
								onMouseText,
								baseTextMaterial
								);
		explain.transform.position = explainObj.transform.position;
		explain.transform.Translate(0, -explainObj.transform.localScale.y, 0); 
		explain.transform.parent = listParent.transform;
		explain.GetComponent<MeshCollider>().enabled = false;
		explain.layer = 2;
		explain.SetActive(false);

		//バナーボタン　テクスチャをロードしておく
		Rect[] uvLast =  new Rect[1];
		// The lastObj row reuses the index 30 image but stays hidden. It serves only as the bottom
		// marker from which setList, OnListDrag and Update take the end of the content.
		int[] texLast = new int[] {30};
		uvLast = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texLast);
		lastObj = GUI3DTextureBase.Instantiate(0,
		                tmpPosition,
		                uvLast,
		                texturePath[texLast[0]],
		                baseMaterial,
		                gameData.m_ScaleGUI,
		                onMouseTexture,
		                GUIDefine.GUIAnchor.MiddleCenter,
		                false,
						-1
						);
		lastObj.transform.position = explain.transform.position;
		lastObj.transform.Translate(0, -explain.renderer.bounds.size.y-lastObj.transform.localScale.y, -0.0001f); 
		lastObj.transform.parent = listParent.transform;
		lastObj.GetComponent<MeshCollider>().enabled = false;
		lastObj.layer = 2;
		lastObj.SetActive(false);

	}

	//処理
	public void setList()
	{
		// Called from the ranking.rule response. It fills the prepared rows from rankingName,
		// rankingExplain and the matching ranking entry, stacks them top to bottom, and then works
		// out the scroll limits and whether the arrows and scroll bar are visible. The loading
		// indicator covers the work and is hidden at the end, together with the load mask.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		AppGameData	gameData = AppFunc.Instance().getGameData();
		AppUserData	userData = AppFunc.Instance().getUserData();
		
		//各コールバックデリゲートのインスタンスを初期化
		OnMouseDelegate<GUI3DTextBase>		onMouseText			= new OnMouseDelegate<GUI3DTextBase>();
		OnMouseDelegate<GUI3DTextureBase>	onMouseTexture		= new OnMouseDelegate<GUI3DTextureBase>();
		
		//変数初期化
		Vector3	 tmpPosition   = new Vector3(0, 0, 0);													        //3D座席
		string		stringTemp = string.Empty;                                                      //文字列

		int fontSize;
		// Only a matching regular entry overwrites this, with its interval. The period row is
		// drawn whenever the value is not 0, so special rankings and unmatched ids keep -1 and
		// still show the period.
		int addGetItemCnt = -1;                                                                     // 追加報酬数

		//スクロール位置初期化
		impact = 0f;
		// The local origin is the top-of-list position. OnListDrag and Update snap moveY back to 0
		// at the top end.
		listParent.transform.position = new Vector3(0, 0, 0);
		listParent.transform.localPosition = new Vector3(0, 0, 0);


		if (gameData.m_rankingRSKind == RankingRSKind.Regular)
		{
			foreach (RankingRegularInfo data in rankRegularInfoList)
			{
				// The first entry whose id equals m_rankingId wins, and the break ignores any
				// later duplicates. If nothing matches, the banner keeps its placeholder texture.
				if (gameData.m_rankingId != data.id)
					continue;
				banner.GetComponent<GUI3DTextureBase>().setDlBannerTexture(data.imagePath);
				addGetItemCnt = data.interval;
				break;
			}
		}
		else if (gameData.m_rankingRSKind == RankingRSKind.Special)
		{
			foreach (RankingSpecialInfo data in rankSpecialInfoList)
			{
				if (gameData.m_rankingId != data.id)
					continue;
				banner.GetComponent<GUI3DTextureBase>().setDlBannerTexture(data.imagePath);
				break;
			}
		}

        // The header image stays hidden, but its position still defines the top of the content for
        // every scroll limit.
        nameTextObj.SetActive(false);
        //ルールテキスト
        fontSize = 52;
        stringTemp = rankingName + "のルール" + "\n";
        stringTemp = CommonFunc.Instance().setAutomaticCarrierReturn3D(stringTemp, fontSize, (int)(scrollBGWidth * 0.924f));
        nameText.GetComponent<GUI3DTextBase>().ChangeText(stringTemp);
        nameText.SetActive(true);
        // tmpPosition and posLegth track the lowest row placed so far, so the explanation lands
        // under the period row when that row is drawn and under the name otherwise.
        tmpPosition = nameText.transform.position;
        float posLegth = nameText.renderer.bounds.size.y;

        if (addGetItemCnt != 0)
        {
            //期間テキスト
            limitTimeObj.SetActive(true);
            limitTimeObj.transform.position = nameText.transform.position;
            limitTimeObj.transform.Translate(0, -nameText.renderer.bounds.size.y - limitTimeObj.transform.localScale.y, -0.0001f);

            // If no entry matches, both arrays stay all zeros and that is what gets formatted.
            int[] stDttm = new int[6];
            int[] edDttm = new int[6];
            if (gameData.m_rankingRSKind == RankingRSKind.Regular)
            {
                foreach (RankingRegularInfo data in rankRegularInfoList)
                {
                    if (gameData.m_rankingId != data.id)
                        continue;

                    stDttm = CommonFunc.Instance().splitDateTime(data.stDttm, false);
                    edDttm = CommonFunc.Instance().splitDateTime(data.edDttm, false);
                    break;
                }
            }
            else if (gameData.m_rankingRSKind == RankingRSKind.Special)
            {
                foreach (RankingSpecialInfo data in rankSpecialInfoList)
                {
                    if (gameData.m_rankingId != data.id)
                        continue;

                    stDttm = CommonFunc.Instance().splitDateTime(data.stDttm, false);
                    edDttm = CommonFunc.Instance().splitDateTime(data.edDttm, false);
                    break;
                }
            }

            limitTime.transform.position = limitTimeObj.transform.position;
            limitTime.transform.Translate(0, -limitTimeObj.transform.localScale.y, 0);
            fontSize = 56;
            stringTemp = string.Empty;
            // d4 pads the first field to four digits and d2 pads the rest to two, so 5 becomes 05.
            // The sixth field, index 5, is never shown.
            stringTemp += stDttm[0].ToString("d4") + "/";
            stringTemp += stDttm[1].ToString("d2") + "/";
            stringTemp += stDttm[2].ToString("d2") + " ";
            stringTemp += stDttm[3].ToString("d2") + ":";
            stringTemp += stDttm[4].ToString("d2") + " 〜 ";

            stringTemp += edDttm[0].ToString("d4") + "/";
            stringTemp += edDttm[1].ToString("d2") + "/";
            stringTemp += edDttm[2].ToString("d2") + " ";
            stringTemp += edDttm[3].ToString("d2") + ":";
            stringTemp += edDttm[4].ToString("d2");
            limitTime.GetComponent<GUI3DTextBase>().ChangeText(stringTemp);
            limitTime.SetActive(true);
            tmpPosition = limitTime.transform.position;
            posLegth = limitTime.renderer.bounds.size.y;
        }

        //説明テキスト
        explainObj.SetActive(true);
        explainObj.transform.position = tmpPosition;
        // The explanation header goes under the tracked row, by that row's height plus its own
        // height.
        explainObj.transform.Translate(0, -posLegth - explainObj.transform.localScale.y, -0.0001f);

        explain.transform.position = explainObj.transform.position;
        explain.transform.Translate(0, -explainObj.transform.localScale.y, 0);
        fontSize = 52;
        stringTemp = rankingExplain;
        stringTemp = CommonFunc.Instance().setAutomaticCarrierReturn3D(stringTemp, fontSize, (int)(scrollBGWidth * 0.924f));
        explain.GetComponent<GUI3DTextBase>().ChangeText(stringTemp);
        explain.SetActive(true);

        lastObj.SetActive(false);
        lastObj.transform.position = explain.transform.position;
        // Placing the hidden lastObj one image height below the explanation text makes its bottom
        // edge the end of the scrollable content.
        lastObj.transform.Translate(0, -explain.renderer.bounds.size.y - lastObj.transform.localScale.y, -0.0001f); //下配置

        //----------------
        // スクロールバー
        //----------------
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2f;
		// These are the scroll window's top and bottom edges in world y, which the content edges
		// are compared against while dragging.
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2f;
		scrollBtmTrans = 0;
		//限界を自動取得
		float contentPosTop = nameTextObj.transform.position.y + (nameTextObj.transform.localScale.y/2f);
        float contentPosBottom = lastObj.transform.position.y - (lastObj.transform.localScale.y / 2f);

        // This is how far the list can travel. For example, content from 300 down to -700 is 1000
        // tall, so in a window 600 tall scrollBtmTrans is 400. Content shorter than the window
        // gives a negative result, which the next step clamps to 0.
        scrollBtmTrans = contentPosTop - contentPosBottom - scrollBGHeight;
		//-があったら0に
		if(scrollBtmTrans < 0)
		{
			scrollBtmTrans = 0;
		}
		
		//矢印
		scrollUpMark.SetActive(false);
		// The down arrow is shown only when the content ends more than 10% of the window height
		// below the window's bottom. For example, with a bottom edge of -300, a content bottom of
		// -700 and a 10% margin of 60, -300 <= -640 is false, so the arrow is shown.
		if(dragLmtBottom <= contentPosBottom + (scrollBGHeight*0.1f))
		{
			scrollDownMark.SetActive(false);
		}
		else
		{
			scrollDownMark.SetActive(true);
		}
		//スクロールバー
		if(dragLmtBottom <= contentPosBottom)
		{	
			scrollBarList.SetActive(false);
		}
		else
		{
			scrollBarList.SetActive(true);
		}

		// Unloads what the layout no longer references, then removes the loading indicator and the
		// mask that covered the fetch.
		Resources.UnloadUnusedAssets();    // アセットの解放
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);//ロード画面ウィンドウ非表示
		AppManager.GetAppManager().loadMaskActive(false);    // マスクを無効に
	}

	//コールバック
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// The pressed frame is index 1 of the button's rect pair; releasing or leaving the button
		// restores frame 0.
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
	/// The same sequence as OnRank. It stops inertia, resets the frame, hides this view (which
	/// destroys its GUI), sets the rank tab to Own and then activates the rank view and sets its
	/// scene to Ranking.
	/// </summary>
	public void OnList(GUI3DTextureBase gui)
	{
		//ランキング
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "rank");
		setActive(false);
		// The tab kind is stored before the rank view is activated.
		gameData.setRankingRankTabKind(RankingRankTabKind.Own);
		parentBase.rankRank.setActive(true);
		parentBase.rankRank.scene = RankingRank.Scene.Ranking;
		
	}
	/// <summary>
	/// Swaps this view for the result view in the same way, without setting a tab kind.
	/// </summary>
	public void OnResult(GUI3DTextureBase gui)
	{
		//結果ボタン
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "result");
		setActive(false);
		parentBase.rankResult.setActive(true);
		parentBase.rankResult.scene = RankingResult.Scene.Ranking;
	}
	/// <summary>
	/// Swaps this view for the prize view in the same way.
	/// </summary>
	public void OnPrize(GUI3DTextureBase gui)
	{
		//報酬　
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "prize");
		setActive(false);
		parentBase.rankPrize.setActive(true);
		parentBase.rankPrize.scene = RankingPrize.Scene.Ranking;
	}
	/// <summary>
	/// OnRule, OnPopup, OnVote and OnVoteEntry each only play the tap sound, show the loading
	/// indicator, reset the frame and log. None of them changes the view or the scene.
	/// </summary>
	public void OnRule(GUI3DTextureBase gui)
	{
		//ルール
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "rule");
	}
	public void OnRank(GUI3DTextureBase gui)
	{
		//ランキング
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "rank");
		setActive(false);
		gameData.setRankingRankTabKind(RankingRankTabKind.Own);
		parentBase.rankRank.setActive(true);
		parentBase.rankRank.scene = RankingRank.Scene.Ranking;
	}
	public void OnPopup(GUI3DTextureBase gui)
	{
		//イベント説明ポップアップ
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "popup");
	}
	public void OnGacha(GUI3DTextureBase gui)
	{
		//ガチャ　
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "gacha");

		// The gacha kind is stored before the scene change so that the Gacha scene can read it.
		gameData.setGachaKind( -1 );
		CommonFunc.Instance().changeScene("Gacha", true, true);
	}
	public void OnShop(GUI3DTextureBase gui)
	{
		//ショップ
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "shop");


		// The shop kind and tab are set before changeScene, so the Shop scene opens on the gold
		// item tab.
		gameData.setShopKind( ShopKind.Gold );
		gameData.setShopTabKind( ShopTabKind.Item );
		CommonFunc.Instance().changeScene( "Shop", true, true );
	}
	public void OnVote(GUI3DTextureBase gui)
	{
		//投票
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "vote");
	}
	public void OnVoteEntry(GUI3DTextureBase gui)
	{
		//エントリー
		impact = 0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);          	// ロード画面ウィンドウ表示
		gui.ChangeTexture(0);
		AppGameData	gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog( "voteEntry");
	}
	//--------------------
	// ドラッグ
	//--------------------
	public void OnListDown(GUI3DTextureBase gui)			//押したとき
	{
		// Records where the touch began, both as the reference for the next drag delta and as the
		// origin for the 10-pixel tap threshold, and stops any inertia still running.
		AppGameData	gameData = AppFunc.Instance().getGameData();
		pastY = Input.mousePosition.y;

		isDraged = false;
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;

		impact = 0f;
		isImpact = false;
	
	}
	public void OnListUp(GUI3DTextureBase gui)				//離したとき
	{
	// Releasing hands the last drag delta, kept in impact, to Update's inertia branch.
	isImpact = true;
	}
	public void OnListTap(GUI3DTextureBase gui)				//タップしたとき
	{
	}
	/// <summary>
	/// Ons the list drag.
	/// </summary>
	/// <param name="gui">Gui.</param>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		// Moves listParent by the pointer's vertical change since the last event, clamps at either
		// end, decides between drag and tap, stores the delta for inertia and updates the arrows.
		// pastY is set to nowY only at the end, because every test above it uses this event's
		// delta. Pointer pixels are added directly to world positions and limits.
		AppGameData	gameData = AppFunc.Instance().getGameData();
		nowY = Input.mousePosition.y; 

		float contentPosTop = nameTextObj.transform.position.y + (nameTextObj.transform.localScale.y/2f);
        float contentPosBottom = lastObj.transform.position.y - (lastObj.transform.localScale.y / 2f);
		
		// The move is tested before it is applied. If it would drop the content top below the
		// window top, or lift the content bottom above the window bottom, the list snaps to the
		// matching end. For example, with the list at the top, dragLmtTop 300, content top 300 and
		// a delta of -5, the test 300 > 295 holds and moveY becomes 0.
		if((dragLmtTop > contentPosTop + (nowY - pastY))||(dragLmtBottom < contentPosBottom + (nowY - pastY)))
		{
            if (dragLmtTop > contentPosTop + (nowY - pastY))
			{//上
				moveY = 0;
			}
			else
			{//底
				// Snapping to scrollBtmTrans puts the content bottom exactly on the window bottom.
				// For example, a content bottom of -700 raised by 400 lands on -300.
				moveY = scrollBtmTrans;
			}
		}
		else
		{
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		
		
		// This overrides the value set in the branch above. Any pointer movement counts as a drag,
		// subject to the tap threshold below.
		isDraged = !(pastY == nowY);
		
		
		if(isInitTap)
		{
			float distance;
			// For example, a finger that is 6 pixels from where it went down is still a tap. Once
			// it reaches 10 pixels, isInitTap is cleared and later small moves count as drags.
			if(initTouchPos > nowY)	distance = initTouchPos - nowY;
			else					distance = nowY - initTouchPos;
			
			if(distance < 10) isDraged = false;
			else			  isInitTap = false;
		}

		//慣性用	
		impact = nowY - pastY;
		//---------
		//矢印の処理
		//---------
		//スクロールの上下限値取得
		contentPosTop = nameTextObj.transform.position.y + (nameTextObj.transform.localScale.y/2f) - (scrollBGHeight*0.1f);
		// The content edges are pulled in by 10% of the window height, so an arrow is shown only
		// while more than that margin of content lies beyond the window.
		contentPosBottom = lastObj.transform.position.y - (lastObj.transform.localScale.y / 2f) + (scrollBGHeight * 0.1f);

		// The arrows change only while the shrunk content reaches past either window edge. The up
		// arrow is hidden when the top edge is inside the window, and the down arrow is hidden
		// when the bottom edge is inside it.
		if((dragLmtTop < contentPosTop)||(dragLmtBottom > contentPosBottom))
		{
			//矢印
			if(dragLmtTop > contentPosTop + (nowY - pastY))
			{//上
				scrollUpMark.SetActive(false);
			}
			else
			{//底
				scrollUpMark.SetActive(true);
			}
			if(dragLmtBottom <= contentPosBottom + (nowY - pastY))
			{//10%
				scrollDownMark.SetActive(false);
			}
			else
			{//80%
				scrollDownMark.SetActive(true);
			}
		}
		
		//今回用意した情報
		pastY = nowY;

	}




	private void Update()
	{
		float scrollPosRateY;
		float effectCnt;
		// Drives the server fetch one step per frame. In the Update state it applies inertia and
		// keeps the scroll bar in step with listParent every frame.
		switch(scene)
		{
			// ランキングリスト一次情報取得
		case Scene.Ranking:
			getServerRankingList();
			this.scene = Scene.RankingWait;
			break;

		case Scene.RankingWait:
			// ランキングリスト一次情報取得応答待機
			if( SingletonMonoBehaviour<ApiRequest>.Instance.server_request )
			{
				CommonFunc.Instance().debugLog("scene RankingWait");
				// The flag is cleared here so that SetListWait waits for the rule response and not
				// for this list response.
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);				// 一時情報取得応答待機終了
				this.scene = Scene.SetList;
			}
			break;

		case Scene.SetList:
			// ランキングリスト二次情報生成
			getServerRankingRule();
			this.scene = Scene.SetListWait;
			break;

		case Scene.SetListWait:
			// ランキングリスト二次情報取得応答待機
			if( SingletonMonoBehaviour<ApiRequest>.Instance.server_request )
			{
				CommonFunc.Instance().debugLog("scene SetListWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);				// 一時情報取得応答待機終了
				this.scene = Scene.UpdateMsk;
				// When the rule response succeeds it has already run setList, so by this point the
				// page is laid out.
				AppManager.GetAppManager().loadAndServerObjActive(false);	// ロード中待機ウィンドウ非表示
			}
			break;

		case Scene.UpdateMsk:
			// The mask is switched off one frame after the wait ends, and the view then settles in
			// Update.
			AppManager.GetAppManager().loadMaskActive(false);	// マスクを無効に
			this.scene = Scene.Update;
			break;

		case Scene.Update:
			// 慣性
			if(isImpact)
			{
				AppGameData	gameData = AppFunc.Instance().getGameData();
				// Inertia repeats the drag clamp with impact in place of the pointer delta, so a
				// fling also snaps to 0 or scrollBtmTrans at the ends.
				float	contentPosTop	  = nameTextObj.transform.position.y + (nameTextObj.transform.localScale.y/2f);
                float contentPosBottom = lastObj.transform.position.y - (lastObj.transform.localScale.y / 2f);
				if((dragLmtTop > contentPosTop + impact) || (dragLmtBottom < contentPosBottom + impact))
				{
					if(dragLmtTop > contentPosTop + impact)
					{//上
						moveY = 0;
					}
					else
					{//底
						moveY = scrollBtmTrans;
					}
				}
				else
				{
					moveY = listParent.transform.localPosition.y + impact;
							isDraged = true;
				}
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
								
				isDraged = !(pastY == nowY);
				
				
				//---------
				//矢印の処理
				//---------
				//スクロールの上下限値取得
				contentPosTop = nameTextObj.transform.position.y + (nameTextObj.transform.localScale.y/2f) - (scrollBGHeight*0.1f);
                contentPosBottom = lastObj.transform.position.y - (lastObj.transform.localScale.y / 2f) + (scrollBGHeight * 0.1f);
				
                if ((dragLmtTop < contentPosTop) || (dragLmtBottom > contentPosBottom))
				{
					//矢印
					if(dragLmtTop > contentPosTop + (nowY - pastY))
					{//上
						scrollUpMark.SetActive(false);
					}
					else
					{//底
						scrollUpMark.SetActive(true);
					}
                    if (dragLmtBottom <= contentPosBottom + (nowY - pastY))
					{//10%
						scrollDownMark.SetActive(false);
					}
					else
					{//80%
						scrollDownMark.SetActive(true);
					}
				}
				
				// 慣性
				if(impact > 0)
				{
					// impact moves toward zero by m_ScaleGUI each frame. For example, with 5 and a
					// step of 1, the list moves 5, 4, 3, 2 and 1 and then stops. A release with no
					// drag leaves impact at 0, which takes the else branch, becomes positive and
					// stops after a zero move. With steps that are not whole numbers, the last
					// step can cross zero, for example 2.5, 1.5, 0.5 and then -0.5.
					impact -= 1f*gameData.m_ScaleGUI;
					
					if(impact <= 0)
					{//終了
						isImpact = false;
					}
				}
				else
				{
					impact += 1f*gameData.m_ScaleGUI;
					
					if(impact >= 0)
					{//終了
						isImpact = false;
					}
				}
			}
			
			// スクロールバー
			{
				// Both edges belong to rows under listParent, so their distance, and with it
				// effectCnt, stays the same while scrolling.
				scrollPosRateY = 0f;
                //限界を自動取得
				float contentPosTop = nameTextObj.transform.position.y + (nameTextObj.transform.localScale.y/2f);
				float contentPosBottom = lastObj.transform.position.y - (lastObj.transform.localScale.y / 2f);
				float contentLength	   = contentPosTop - contentPosBottom;				//表示領域のサイズ
				effectCnt			   = contentLength - scrollBGHeight;				//付加
				if(effectCnt > 0)
				{
					//カーソルの移動量を算出
					float addRate = listParent.transform.position.y;			//局所スクロールの移動量
					// Maps scroll distance onto the bar track. For example, with a window 600
					// tall, 400 of extra content and a listParent world y of 200, the rate is 600
					// × 200 / 400 = 300, so the bar sits halfway down. When the content fits the
					// window, the rate stays 0 and the bar stays at its start.
					scrollPosRateY = scrollBGHeight*addRate/effectCnt;			//全体のどこにいるのかを割合で算出
				}
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollPosRateY, scrollBarList.transform.position.z);
			}
			break;
		}
	}

	//---------------------------------
	// サーバー通信
	//---------------------------------
	// ランキングリスト一次情報取得要求
	public void getServerRankingList()
	{
		// The list request carries no parameters. getRequestRankingList handles the response.
		Hashtable obj = new Hashtable();
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "ranking.list", obj, getRequestRankingList, false );
	}
	// ランキングリスト一次情報取得応答
	public void getRequestRankingList( ApiRequest.Result result )
	{
		// If serverRequestState rejects the result, the handler returns at once and leaves both
		// lists as they were.
		AppGameData	gameData = AppFunc.Instance().getGameData();
		AppUserData	userData = AppFunc.Instance().getUserData();	// ユーザー情報

		CommonFunc.Instance().debugLog("RequestCircleData");

		// サーバ状態
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false )
		{
			return;
		}

		//--- サーバ成功 ---
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);		// ロード中と通信中ウィンドウ非表示
			CommonFunc.Instance().debugLog("RequestCircleData ok");
			// MiniJSON returns the root object as an IDictionary, so fields are read by key.
			IDictionary root = (IDictionary)MiniJSON.Json.Deserialize(result.text);

			// レギュラー情報
			this.rankRegularInfoList.Clear();
			// Each list is cleared before it is refilled. A missing or null key leaves that list
			// empty, and setList then finds no matching entry.
			if( root.Contains("regular") && (root["regular"] != null) )
			{				
				IList regularLists = (IList)root["regular"];
				gameData.setRankingRegularInfo( ref this.rankRegularInfoList, regularLists );
			}

			// 特別情報
			this.rankSpecialInfoList.Clear();
			if( root.Contains("special") && (root["special"] != null) )
			{				
				IList specialLists = (IList)root["special"];
				gameData.setRankingSpecialInfo( ref this.rankSpecialInfoList, specialLists );
			}
		}
		else
		{
			// On a server error code, the flag is set to false and an error window opens. There is
			// only the default case, so every nonzero code gets the same message.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			OnMouseDelegate<GUI3DTextureBase>	onMouse = new OnMouseDelegate<GUI3DTextureBase>();
			//--- サーバエラー ---
			{
				string errMsg = string.Empty;
				switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
				{
				default:
					errMsg = "ランキングリスト取得エラーが発生しました";
					break;
				}
				AppManager.GetAppManager().errorWnd.ChangeExplain( errMsg );
			}
			// Confirming the error hides the window, selects the list kind and reloads the Ranking
			// scene.
			onMouse.onUpAsButton = (gui)=>
			{
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );		// 戻る音
				AppManager.GetAppManager().errorWnd.Hide();
				AppFunc.Instance().getGameData().setRankingKind( RankingKind.List );
				CommonFunc.Instance().changeScene( "Ranking", true, true );
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouse );
			AppManager.GetAppManager().errorWnd.Rise( 10 );
		}

	}

	// ランキングリスト二次情報取得要求
	public void getServerRankingRule()
	{
		AppGameData	gameData = AppFunc.Instance().getGameData();
		Hashtable obj = new Hashtable();
		// The ranking id is sent as "rid" for regular rankings and "sid" for special ones. Any
		// other kind sends no id.
		if( gameData.m_rankingRSKind == RankingRSKind.Regular )
		{	// レギュラー
			obj.Add( "rid", gameData.m_rankingId.ToString() );
		}
		else if( gameData.m_rankingRSKind == RankingRSKind.Special )
		{	// 特別
			obj.Add( "sid", gameData.m_rankingId.ToString() );
		}
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "ranking.rule", obj, getRequestRankingRule, false );
	}
	// ランキングリスト二次情報取得応答
	public void getRequestRankingRule( ApiRequest.Result result )
	{
		// On success, the response handler stores the rule name and text and builds the page at
		// once with setList. On failure, it opens an error window that leads back to the ranking
		// list.
		CommonFunc.Instance().debugLog("RequestRankingRule");

		// サーバ状態
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false )
		{
			return;
		}
		AppGameData	gameData = AppFunc.Instance().getGameData();

		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );//ロード画面ウィンドウ非表示

		// Both strings are emptied before the response code is checked, so an error leaves them
		// empty rather than holding the previous ranking's rule.
		rankingExplain = string.Empty;
		rankingName = string.Empty;
		//--- サーバ成功 ---
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			CommonFunc.Instance().debugLog("RequestRankingRule ok");
			IDictionary root = (IDictionary)MiniJSON.Json.Deserialize(result.text);

			// 名前の取得
			rankingName = string.Empty;
			if( root.Contains("name") && (root["name"] != null) )
			{
				rankingName = root["name"].ToString();
			}
			// テキストの取得
			rankingExplain = string.Empty;
			if( root.Contains("text") && (root["text"] != null) )
			{
				rankingExplain = root["text"].ToString();
			}

			// setList lays out the page inside this callback, before Update sees the finished
			// request and leaves SetListWait.
			setList();
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			OnMouseDelegate<GUI3DTextureBase>	onMouse = new OnMouseDelegate<GUI3DTextureBase>();
			//--- サーバエラー ---
			{
				string errMsg = string.Empty;
				switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
				{
				// Code 1 gets its own message. Every other nonzero code shares the generic one.
				case 1:// ランキング不正
					errMsg = "ランキング情報がありません";
					break;
				default:
					errMsg = "ランキング順位取得エラーが発生しました";
					break;
				}
				AppManager.GetAppManager().errorWnd.ChangeExplain( errMsg );
			}
			onMouse.onUpAsButton = (gui)=>
			{
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );		// 戻る音
				AppManager.GetAppManager().errorWnd.Hide();
				// The yes handler hides this view and activates the list view before reloading the
				// Ranking scene with the list kind.
				setActive(false);
				parentBase.rankList.setActive(true);
				AppFunc.Instance().getGameData().setRankingKind( RankingKind.List );
				CommonFunc.Instance().changeScene( "Ranking", true, true );
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouse );
			AppManager.GetAppManager().errorWnd.Rise( 10 );
		}
		
	}

}
