/*
 * Shows a pop-up picker of the user's items for one farm field and lets the player choose one to
 * use. Instantiate builds a hidden object. setActive(true) runs InitView, which packs the images
 * into one atlas, builds the window, buttons, scroll marks and category tabs, and hangs them under
 * GUI, listParent and tabParent. setList fills a horizontally scrolling two-row grid with up to
 * listMax items of selectTab. OnListDown, OnListDrag and OnListUp move listParent by finger
 * deltas, and Update carries on that motion with fading inertia and slides the window for Rise and
 * Hide. setActive(false) destroys what InitView made, so InitView must run before setList, OnTab
 * or OnPage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionMenuItem : MonoBehaviour {
	// インスタンス
	public MainFarmBase parentBase{get; private set;}
	// アイテムリストの最大数
	public const int listMax = 12;
	// アイテムカテゴリの数
	public const int cateNum = 2;
	// ベースとなるGUIのゲームオブジェクト
	public GameObject GUI{get; private set;}
	// 背景で使用するGUI_ゲームオブジェクト
	public GameObject nullpopBG;
	// 背景（ポップアップウィンドウ）のリスト
	public List<GameObject> popBGs;
	// 背景（ポップアップウィンドウ）の親の3Dオブジェクト
	public GameObject parentPopBG;
	// 背景（ポップアップウィンドウ）の幅
	public float popBGWidth = 1;
	// 背景（ポップアップウィンドウ）の高さ
	public float popBGHeight = 1;
	// 背景（ポップアップウィンドウ）で使用するマテリアル
	public Material matPopBG;
	// 背景（スクロールウィンドウ）のリスト
	public List<GameObject> scrollBGs;
	// 背景（スクロールウィンドウ）の親の3Dオブジェクト
	public GameObject parentScrollBG;
	// 背景（スクロールウィンドウ）の幅
	public float scrollBGWidth = 0.98891f;
	// 背景（スクロールウィンドウ）の高さ
	public float scrollBGHeight = 0.67175f;
	// 背景（スクロールウィンドウ）で使用するマテリアル
	public Material matScrollBG;
	// アイテムリストの表示用リスト
	public GameObject listParent{get; private set;}
	// タブ-の表示用リスト
	public GameObject tabParent{get; private set;}
	// 終了ボタン
	public GameObject endBtn{get; private set;}
	// テキストマテリアル取得用
	public GameObject nullObj;
	// 選択したカテゴリ
	public ItemCategoryEnum selectTab{get; private set;}
	// ページの数
	public int pageMax;
	// ページ番号
	public int pageNow;
	/// <summary>
	/// Scroll position indicator; Update slides it sideways in proportion to how far listParent has
	/// scrolled.
	/// </summary>
	public GameObject scrollBarList{get; private set;}
	public GameObject scrollUpMark{get; private set;}
	public GameObject scrollDownMark{get; private set;}
	public GameObject prevBtn{get; private set;}
	public GameObject nextBtn{get; private set;}
	public GameObject pageObj{get; private set;}
	/// <summary>
	/// Per-frame rise speed for Rise; Init sets it to 100.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// How far left listParent may scroll: the grid width minus the window width, never below 0.
	/// setList computes it, and the drag clamps snap to its negative.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// Scroll bar position with the list at its start; Update offsets the bar from this x.
	/// </summary>
	public Vector3 scrollBarInitPos;
	/// <summary>
	/// Pointer x at press time, used to tell a tap from a sideways swipe.
	/// </summary>
	public float initTouchPos;
	/// <summary>
	/// True from a press until the finger has moved 10 pixels away from initTouchPos.
	/// </summary>
	public bool isInitTap;
	// タブのリスト
	public List<GameObject> tabList{get; private set;}
	/// <summary>
	/// Pointer delta of the last drag event. After release, Update keeps scrolling by it and
	/// shrinks it by m_ScaleGUI every frame.
	/// </summary>
	public float impact;
	/// <summary>
	/// Set on release to start inertia. Cleared when impact crosses zero or a new press arrives.
	/// </summary>
	public bool isImpact;
	/// <summary>
	/// Item icon objects of the current page, in creation order, so the first is the leftmost and
	/// the last the rightmost column.
	/// </summary>
	public List<GameObject> listBase{get; private set;}
	/// <summary>
	/// Count labels, one per entry of listBase at the same index.
	/// </summary>
	public List<GameObject> numlist{get; private set;}
	public bool isAnime {get; private set;}
	/// <summary>
	/// 1 while rising into view, -1 while sliding out.
	/// </summary>
	public int dirAnime {get; private set;}
	/// <summary>
	/// Vertical step applied every frame by Update while isAnime is true.
	/// </summary>
	public float moveY {get; private set;}
	/// <summary>
	/// Off-screen y the window starts from and returns to. It is set to -scrollBGHeight at the end
	/// of InitView.
	/// </summary>
	public float initPosY {get; private set;}
	/// <summary>
	/// Message shown in the scroll window when the selected category has no items.
	/// </summary>
	public GameObject explainListText{get; private set;}
	/// <summary>
	/// True once the current touch has moved the list; OnListTap ignores taps while it is set.
	/// </summary>
	public bool isDraged {get; private set;}
	/// <summary>
	/// Pointer x at the previous drag event; the difference to nowX is the scroll step.
	/// </summary>
	public float pastX{get; private set;}
	/// <summary>
	/// World x of the scroll window's left edge, set in setList and used as a scroll bound.
	/// </summary>
	public float dragLmtLeft{get; private set;}
	/// <summary>
	/// World x of the scroll window's right edge.
	/// </summary>
	public float dragLmtRight{get; private set;}
	public float nowX{get; private set;}
	public float moveX{get; private set;}
	public GameObject CurtainDefault3D{get; private set;}
	/// <summary>
	/// Order matters: image i lands in rectUVs[i], and every hard-coded index below picks images by
	/// this position.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	/// <summary>
	/// Atlas built from all images in textureImagePaths; destroyed in setActive(false) and
	/// OnDestroy.
	/// </summary>
	public Texture2D texMain;
	/// <summary>
	/// Atlas UV rectangle of each entry of textureImagePaths, at the same index.
	/// </summary>
	public Rect[] rectUVs;
	/// <summary>
	/// Material that all textured parts share; after nullpopBG is built it points to that
	/// renderer's shared material.
	/// </summary>
	public Material baseMaterial;
	/// <summary>
	/// Text material taken from the hidden nullObj and passed to every later text object.
	/// </summary>
	public Material baseTextMaterial;

	// 初期化で使用
	public bool initCreateFlag = true;
	/// <summary>
	/// Items stacked per column in setList: cnt % columnCnt picks the row and cnt / columnCnt the
	/// column. With 2, items 0 and 1 fill column 0 and item 2 starts column 1.
	/// </summary>
	public int columnCnt = 2;
	/// <summary>
	/// Index into parentBase.farmColliders whose Crop receives the chosen item.
	/// </summary>
	public int selectField {get; private set;}
	/// <summary>
	/// Keys into texData.scrollTexture, one per tab, in the order OnTab checks the categories.
	/// </summary>
	public string[] textureAry;

	/// <summary>
	/// Filtered copy of the user's items for selectTab, rebuilt by GetItem on each setList.
	/// </summary>
	public List<UserItem> itemList;

	// 起動
	public static ActionMenuItem Instantiate(
		MainFarmBase parent
	){
		// The object is parented under the farm's GUI, so it moves and is destroyed with it.
		GameObject obj = new GameObject("ActionMenuItem");
		
		obj.transform.parent = parent.GUI.transform;
		
		// コンポーネント追加
		obj.AddComponent<ActionMenuItem>();
		// Init deactivates the object, so the caller gets a hidden, empty picker until
		// setActive(true).
		obj.GetComponent<ActionMenuItem>().Init(parent);
		
		return (obj.GetComponent<ActionMenuItem>());
	}
	
	//	初期化外部化用ルーチン
	public void Init(MainFarmBase parent)
	{
		// Keep the farm reference; OnListTap uses its detail window and field colliders.
		parentBase = parent;
		
		consMoveY = 100;
		
		// The sizes are screen fractions turned into pixels in place. Init must run only once,
		// because a second call would multiply them again. A screen width of 640 turns
		// scrollBGWidth 0.98891 into about 632.9.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		// ポップアップウィンドウ
		
		popBGs = new List<GameObject>();
		
		// スクロールウィンドウ
		
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<GameObject>();
		
		// Created once here and reused by every InitView for the scroll background.
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// These lists are created only here; InitView and setList refill them rather than replace
		// them.
		itemList = new List<UserItem>();
		
		tabList = new List<GameObject>();
		
		listBase = new List<GameObject>();
		
		numlist = new List<GameObject>();
		
		// 座標保存
		
		scrollBarInitPos = new Vector3();
		
		// オブジェクトを非アクティブにする
		gameObject.SetActive(false);
	}
	
	// 終了時
	public void OnDestroy(){
		// テクスチャの解放
		Destroy(texMain);
		
		// マテリアルの解放
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		// 解放処理
		setActive(false);
	}
	
	public void setActive(bool isActive){
		// Activate first so InitView builds children on an active object.
		gameObject.SetActive(isActive);
		
		// 有効
		if(isActive){
			// 初期化
			InitView();
		}
		// 無効
		else{
			// Tear down everything InitView made. Children parented under GUI (backgrounds,
			// buttons, marks, texts) go with it; listParent and tabParent hang directly under this
			// object, so they are destroyed separately.
			Destroy(texMain);
			
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(tabParent);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
		}
		
		// Only on activation: drop assets no longer referenced and hide the loading indicator.
		if(isActive != false)
		{
			Resources.UnloadUnusedAssets();
			
			// インジケータ
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	// ビュー初期化
	public void InitView(){
		// Builds the whole window from scratch. It runs each time the picker is activated, after
		// the previous build was destroyed.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> funcTxt = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> funcTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 tempT = new Vector3(0,0,0);
		
		// The tab and page are reset here, so a category given to setInfo before activation is
		// replaced by CropAddGrowth.
		selectTab = ItemCategoryEnum.CropAddGrowth;
		pageNow = 0;
		
		
		
		// GUI
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		listParent = new GameObject("listParent");
		listParent.transform.parent = this.transform;
		
		tabParent = new GameObject("tabParent");
		tabParent.transform.parent = this.transform;
		
		// ポップアップウィンドウ
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		// *****
		
		textureImagePaths = new string[17]
		{
			"Image/null",
			"Image/GUI/Button/button_011_0",
			"Image/GUI/Button/button_011_1",
			"Image/GUI/Item/item_m",
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
			"Image/null",
			"Image/null",
			"Image/GUI/Tab/tab_057_0",
			"Image/GUI/Tab/tab_057_1",
			"Image/GUI/Tab/tab_058_0",
			"Image/GUI/Tab/tab_058_1",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Tab/tab_072_0",
			"Image/GUI/Tab/tab_072_1",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0"
		};
		
		textureAry = new string[]{
			"parts_000_1",
			"parts_000_0",
			"parts_000_2"
		};
		
		// *****
		
		// リソースを読み込む
		texBase = new Texture2D[textureImagePaths.Length];
		
		// Resources.Load returns null for a missing path and the cast passes the null on.
		for(int i = 0, cnt = textureImagePaths.Length;i < cnt;i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// 画像の結合
		texMain = new Texture2D(0, 0);
		// PackTextures copies the images into one atlas of at most 4096 pixels with 1 pixel of
		// padding. It returns each image's UV rectangle in the same order as the input.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// メインのテクスチャから座標を指定して切り取る
		// マテリアルを作成する
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1, 1, 1, 1);
		
		// ローカルのテクスチャの参照をnullに差し替える
		for(int i = 0, cnt = textureImagePaths.Length;i < cnt;i++){
			// Drop the source references so the loaded images can be reclaimed; only the packed
			// copy is used from here on.
			texBase[i] = null;
		}
		// ガベージコレクタを回す
		System.GC.Collect();
		
		
		
		AppTextureData texData = AppFunc.Instance().getTextureData();
		
		// *****
		
		// ポップアップウィンドウの背景
		
		// 材質新規作成
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		
		// Nine-piece pop-up background sized to popBGWidth by popBGHeight, with its pieces stored
		// in popBGs.
		CommonFunc.Instance().setNinePlanePopWindow(
			texData.popPath["window_000"], texData.popTexture["window_000"], popBGWidth, popBGHeight, 10, 1,
			popBGs, texData.popRcUvs["window_000"],
			parentPopBG, gameData.m_ScaleGUI, matPopBG,
			FilterMode.Bilinear, false, funcTex
		);
		
		// 位置を設定する
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(
			new Vector3(0.5f, 0, -4)
		);
		
		// 座標変更
		float tempY = popBGHeight / 2;
		// Move up by half the height after placing it from GUI coordinates.
		parentPopBG.transform.Translate(0, tempY, 0);
		
		Rect[] rectUV = new Rect[1];
		int[] idx = new int[1];
		// Atlas rectangle for image 0, used only to build the hidden nullpopBG.
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, -4),
			rectUV,
			textureImagePaths[idx[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			funcTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		nullpopBG.transform.parent = GUI.transform;
		
		// From here baseMaterial is the material this renderer uses, so every later part shares
		// one material.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		nullpopBG.SetActive(false);
		
		// テキスト用マテリアルの取得
		string text = string.Empty;
		// Hidden empty text object built only to obtain a text material; layer 2 is Unity's Ignore
		// Raycast layer.
		nullObj = GUI3DTextBase.Instantiate(
			0,
			text,
			tempT,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			10,
			Color.black,
			funcTxt,
			null
		);
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;
		
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// スクロールウィンドウの背景
		
		// リストのタッチ操作
		funcTex.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
		funcTex.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
		funcTex.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
		
		// Single-piece scroll background; scrollBGs[0] is the piece whose texture OnTab swaps.
		CommonFunc.Instance().setOnePlanePopWindow(
			texData.scrollPath["parts_000_1"], texData.scrollTexture["parts_000_1"], scrollBGWidth, scrollBGHeight, 10,
			scrollBGs,
			parentScrollBG, gameData.m_ScaleGUI, matScrollBG,
			FilterMode.Point, true, funcTex
		);
		
		// 位置を設定する
		parentScrollBG.transform.position = new Vector3(parentPopBG.transform.position.x, parentPopBG.transform.position.y, -3.5f);
		
		// 座標変更
		parentScrollBG.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0);
		float tempX = popBGWidth / 2;
		tempY = popBGHeight * (0.4109f);
		parentScrollBG.transform.Translate(tempX, tempY, 0);
		
		// none
		funcTex.onDown = null;
		funcTex.onDrag = null;
		funcTex.onUp = null;
		
		funcTex.onDown = null;
		funcTex.onUp = null;
		funcTex.onExit = null;
		funcTex.onUpAsButton = null;
		
		rectUV = new Rect[2];
		idx = new int[2]{1,2};
		// Images 1 and 2 become the end button's two texture states. It gets no handlers here;
		// ChangeEndBtnFunc supplies them.
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		
		endBtn = GUI3DTextureBase.Instantiate(
			0,
			tempT,
			rectUV,
			textureImagePaths[idx[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			funcTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		endBtn.transform.position = parentPopBG.transform.position;
		// ウィンドウに合わせる
		endBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		// ウィンドウの右上へ移動
		tempX = popBGWidth * (1 - 0.0441f);
		tempY = popBGHeight * (1 - 0.0782f);
		endBtn.transform.Translate(tempX, tempY, 0);
		
		endBtn.transform.parent = GUI.transform;
		
		// All interactive parts use layer 10; the layer 2 assignments below are overwritten the
		// same way.
		endBtn.layer = 10;
		
		// none
		funcTex.onDown = null;
		funcTex.onUp = null;
		funcTex.onExit = null;
		funcTex.onUpAsButton = null;
		
		// * * *
		
		rectUV = new Rect[1];
		idx = new int[1]{4};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		
		scrollUpMark = GUI3DTextureBase.Instantiate(
			0,
			tempT,
			rectUV,
			textureImagePaths[idx[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			funcTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		// ウィンドウに合わせる
		// ウィンドウの左へ移動
		tempX = -scrollBGWidth / 2 + (scrollUpMark.transform.localScale.x / 2);
		tempY = 0;
		scrollUpMark.transform.Translate(tempX, tempY, -0.0001f);
		
		scrollUpMark.layer = 2;
		
		scrollUpMark.transform.parent = GUI.transform;
		
		// オブジェクトを非アクティブにする
		scrollUpMark.SetActive(false);
		
		scrollUpMark.layer = 10;
		
		// The marks only indicate direction; the collider is off so they do not take touches.
		scrollUpMark.GetComponent<MeshCollider>().enabled = false;
		
		
		
		rectUV = new Rect[1];
		idx = new int[1]{5};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		
		scrollDownMark = GUI3DTextureBase.Instantiate(
			0,
			tempT,
			rectUV,
			textureImagePaths[idx[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			funcTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		// ウィンドウに合わせる
		tempX = scrollBGWidth / 2 - (scrollUpMark.transform.localScale.x / 2);
		tempY = 0;
		scrollDownMark.transform.Translate(tempX, tempY, -0.0001f);
		
		scrollDownMark.layer = 2;
		
		scrollDownMark.transform.parent = GUI.transform;
		
		// オブジェクトを非アクティブにする
		scrollDownMark.SetActive(false);
		
		scrollDownMark.layer = 10;
		
		scrollDownMark.GetComponent<MeshCollider>().enabled = false;
		
		
		
		rectUV = new Rect[1];
		// The scroll bar uses image index 12, which equals listMax; changing listMax changes which
		// image is picked.
		idx = new int[1]{listMax};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		
		scrollBarList = GUI3DTextureBase.Instantiate(
			0,
			tempT,
			rectUV,
			textureImagePaths[idx[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			funcTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		// 座標補正
		tempX = -scrollBGWidth / 2;
		tempY = -scrollBGHeight / 2;
		// ウィンドウに合わせる
		scrollBarList.transform.Translate(tempX, tempY, -0.0001f);
		
		// Drawn at twice the size it was built with.
		scrollBarList.transform.localScale = new Vector3(scrollBarList.transform.localScale.x * 2, scrollBarList.transform.localScale.y * 2, scrollBarList.transform.localScale.z);
		
		scrollBarList.transform.parent = GUI.transform;
		
		scrollBarList.layer = 10;
		
		// オブジェクトを非アクティブにする
		scrollBarList.SetActive(false);
		
		// 座標保存
		scrollBarInitPos = scrollBarList.transform.position;
		
		text = string.Empty;
		// Starts empty; setList fills it only when the category has no items.
		explainListText = GUI3DTextBase.Instantiate(
			0,
			text,
			tempT,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			52,
			Color.black,
			funcTxt,
			baseTextMaterial
		);
		
		explainListText.transform.position = parentScrollBG.transform.position;
		// 座標補正
		explainListText.transform.Translate(0, 0, -0.0001f);
		// コライダー設定
		explainListText.GetComponent<MeshCollider>().enabled = false;
		explainListText.layer = 10;
		
		explainListText.transform.parent = GUI.transform;
		
		// *****
		
		text = string.Empty;
		pageObj = GUI3DTextBase.Instantiate(
			0,
			text,
			tempT,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			58,
			Color.black,
			funcTxt,
			baseTextMaterial
		);
		
		pageObj.transform.position = parentPopBG.transform.position;
		// ウィンドウに合わせる
		pageObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		// ウィンドウの左上へ移動
		tempX = popBGWidth * (0.1292f);
		tempY = popBGHeight * (0.9425f);
		pageObj.transform.Translate(tempX, tempY, 0);
		
		// OnPage is attached before prevBtn and nextBtn are built; their ids 0 and 1 select the
		// branch in OnPage.
		funcTex.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPage);
		
		pageObj.layer = 10;
		
		pageObj.transform.parent = GUI.transform;
		
		// * * *
		
		rectUV = new Rect[1];
		idx = new int[1]{15};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		
		prevBtn = GUI3DTextureBase.Instantiate(
			0,
			tempT,
			rectUV,
			textureImagePaths[idx[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			funcTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		prevBtn.transform.position = pageObj.transform.position;
		
		// The two page buttons sit 7% of the popup width to either side of the page text.
		tempX = -popBGWidth * (0.07f);
		tempY = 0;
		
		prevBtn.transform.Translate(tempX, tempY, 0);
		
		prevBtn.layer = 10;
		
		prevBtn.transform.parent = GUI.transform;
		
		// オブジェクトを非アクティブにする
		prevBtn.SetActive(false);
		
		// * * *
		
		rectUV = new Rect[1];
		idx = new int[1]{16};
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		
		// Id 1 marks this as the next button for OnPage.
		nextBtn = GUI3DTextureBase.Instantiate(
			1,
			tempT,
			rectUV,
			textureImagePaths[idx[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			funcTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		nextBtn.transform.position = pageObj.transform.position;
		
		tempX = popBGWidth * (0.07f);
		tempY = 0;
		
		nextBtn.transform.Translate(tempX, tempY, 0);
		
		nextBtn.layer = 10;
		
		nextBtn.transform.parent = GUI.transform;
		
		// オブジェクトを非アクティブにする
		nextBtn.SetActive(false);

		funcTex.onUpAsButton = null;
		
		// タブ設定
		setTab();
		
		
		
		// The start and end point of the slide animation: one scroll-window height below the
		// resting position.
		initPosY = -scrollBGHeight;
	}
	
	// タブ設定
	public void setTab(){
		// インジケータ
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		// Removes the previous tabs before the three are rebuilt.
		CommonFunc.Instance().parenrCancelArray(tabList);
		
		// Tab slots 0, 1 and 2 use atlas image pairs 8/9, 10/11 and 13/14. The category doubles as
		// the tab's GUI id, which OnTab reads back.
		tabCreate(0, 8, ItemCategoryEnum.CropAddGrowth);
		
		tabCreate(1, 10, ItemCategoryEnum.CropGuard);
		
		tabCreate(2, 13, ItemCategoryEnum.FixRank);
		
		// インジケータ
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// タブ生成
	public void tabCreate(int id, int imgIdx, ItemCategoryEnum kind){
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		Vector3 tempT = new Vector3(0, 0, 0);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> funcTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		funcTex.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnTab);
		
		Rect[] recUV = new Rect[2];
		int[] imgIdxAry = new int[2]{imgIdx, imgIdx+1};
		recUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdxAry);
		
		GameObject go = GUI3DTextureBase.Instantiate(
			(int)kind,
			tempT,
			recUV,
			textureImagePaths[imgIdxAry[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			funcTex,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		go.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		
		// ウィンドウに合わせる
		float tempX = -scrollBGWidth / 2;
		float tempY = scrollBGHeight / 2;
		go.transform.Translate(tempX, tempY, 0);
		
		// From the scroll window's top-left corner the tab moves right by half its width plus one
		// width per slot and up by half its height. Slot 2 sits 2.5 tab widths in, just above the
		// window.
		tempX = (go.transform.localScale.x / 2) + (go.transform.localScale.x * id);
		tempY = (go.transform.localScale.y / 2);
		go.transform.Translate(tempX, tempY, -0.0001f);
		
		go.transform.parent = tabParent.transform;
		
		// Texture 0 marks the selected tab and texture 1 the others; OnTab and tabSelect use the
		// same mapping.
		if(selectTab==kind){
			go.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		else{
			go.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		
		go.layer = 10;
		
		tabList.Add(go);
	}
	
	// リスト設定
	public void setList(){
		// インジケータ
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> funcTxt = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> funcTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 tempT = new Vector3(0,0,0);
		Rect[] rectUV;
		int[] idx;
		GameObject go;
		string text;
		
		// アイテムリストをクリア
		// アイテムリストを破棄
		// リストオブジェクトのリストをクリア
		// 数オブジェクトのリストをクリア
		int cnt = 0;
		
		// Stop any inertia left from the previous page or tab.
		impact = 0;
		
		CommonFunc.Instance().parenrCancelArray(listBase);
		
		CommonFunc.Instance().parenrCancelArray(numlist);
		
		// Return the grid to its unscrolled position before new icons are placed relative to it.
		listParent.transform.position = new Vector3(0, 0, 0);
		listParent.transform.localPosition = new Vector3(0, 0, 0);
		
		GetItem(selectTab);
		
		// 最大ページ数を計算
		pageMax = (int)Math.Ceiling((float)itemList.Count / (float)listMax);
		// ページ
		text = (pageNow + 1).ToString();
		// An empty category shows "0/0" rather than "1/0".
		if(itemList.Count <= 0){
			// ページ
			text = (0).ToString();
		}
		text = text + "/" + pageMax.ToString();
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(text);
		
		// Previous is shown only with more than one page and not on the first page.
		if(pageMax > 1){
			// 前へボタン
			if(pageNow <= 0){
				prevBtn.SetActive(false);
			}
			else{
				prevBtn.SetActive(true);
			}
		}
		else{
			// 前へボタン
			prevBtn.SetActive(false);
		}
		
		if(pageMax > 1){
			// 次へボタン
			if(pageMax - (pageNow + 1) <= 0){
				nextBtn.SetActive(false);
			}
			else{
				nextBtn.SetActive(true);
			}
		}
		else{
			// 次へボタン
			nextBtn.SetActive(false);
		}
		
		if(pageMax <= 0){
			// ページ
			pageObj.SetActive(false);
		}
		else{
			// ページ
			pageObj.SetActive(true);
		}
		
		// pageNowで計算
		for(int i = (pageNow * listMax); i < itemList.Count; i++){
			// アイテムリスト
			AppItem appParam = gameData.getItemData(itemList[i].itemId);
			
			funcTex.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
			funcTex.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
			funcTex.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
			funcTex.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnListTap);
			
			// * * *
			
			rectUV = new Rect[1];
			idx = new int[1]{3};
			rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
			
			// The item id becomes the GUI id, so OnListTap can read back which item was tapped.
			go = GUI3DTextureBase.Instantiate(
				(int)itemList[i].itemId,
				tempT,
				rectUV,
				textureImagePaths[idx[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				funcTex,
				GUIDefine.GUIAnchor.MiddleCenter,
				false
			);
			
			go.transform.position = parentScrollBG.transform.position;
			
			// Column cnt / columnCnt, row by parity: cnt 0 is top of column 0, cnt 1 bottom of
			// column 0, cnt 5 bottom of column 2. Each icon is offset by half its height above or
			// below the window's centre line.
			float tempX = -scrollBGWidth / 2 + (go.transform.localScale.x / 2) + (go.transform.localScale.x * (cnt / columnCnt));
			float tempY = (go.transform.localScale.y / 2) * (cnt % columnCnt == 0 ? 1 : -1);
			go.transform.Translate(tempX, tempY, -0.0001f);
			
			go.transform.parent = listParent.transform;
			
			go.layer = 10;
			
			// アイテムアイコン画像貼り付け
			go.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, appParam.id, TextureSizeKind.S, 0);
			
			// リストベースのリストに追加
			listBase.Add(go);
			
			// none
			funcTex.onUp = null;

			// * * *
			
			// 数
			text = itemList[i].num.ToString();
			
			go = GUI3DTextBase.Instantiate(
				0,
				text,
				tempT,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				42,
				Color.black,
				funcTxt,
				baseTextMaterial
			);
			
			// listBase[cnt] is the icon just added, because listBase was emptied above and cnt
			// counts this page's icons.
			go.transform.position = listBase[cnt].transform.position;
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.x / 2, 0);
			// 座標補正
			tempX = listBase[cnt].transform.localScale.x * (0.7752f);
			tempY = listBase[cnt].transform.localScale.y * (0.1207f);
			go.transform.Translate(tempX, tempY, -0.0001f);
			
			go.transform.parent = listParent.transform;
			
			// コライダー設定
			go.GetComponent<MeshCollider>().enabled = false;
			
			go.layer = 10;
			
			// リストオブジェクトのリストに追加
			numlist.Add(go);
			
			cnt++;
			if(cnt >= listMax){
				break;
			}
		}
		
		// 説明文表示
		if(listBase.Count <= 0){
			text = string.Empty;
			switch(selectTab){
			case ItemCategoryEnum.CropAddGrowth:
				text = "肥料";
				break;
			case ItemCategoryEnum.CropGuard:
				text = "虫除けスプレー";
				break;
			case ItemCategoryEnum.FixRank:
				text = "緑のSパワー";
				break;
			}
			text = text + "は所持していません。";
		}
		else{
			text = string.Empty;
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(text);
		
		// The window edges are the scroll bounds used by OnListDrag and Update.
		dragLmtLeft = parentScrollBG.transform.position.x - scrollBGWidth / 2;
		dragLmtRight = parentScrollBG.transform.position.x + scrollBGWidth / 2;
		
		scrollBtmTrans = 0;
		if(listBase.Count > 0){
			// Grid width minus window width. With 100-wide icons, 12 items make 6 columns (600
			// wide); a 500-wide window gives 100. A grid narrower than the window gives 0.
			scrollBtmTrans = listBase[0].transform.localScale.x 
				* (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGWidth;
			if(scrollBtmTrans < 0){
				scrollBtmTrans = 0;
			}
		}
		
		scrollUpMark.SetActive(false);
		if(listBase.Count > 0){
			// dragLmtRightを判定
			if(dragLmtRight > (listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x / 2) - listBase[listBase.Count-1].transform.localScale.x *
			   (0.3f)){
				scrollDownMark.SetActive(false);
			}
			else{
				scrollDownMark.SetActive(true);
			}
		}
		else{
			scrollDownMark.SetActive(false);
		}
		
		scrollBarList.SetActive(false);
		if(listBase.Count > 0){
			// dragLmtRightを判定
			if(dragLmtRight < (listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x / 2)){
				scrollBarList.SetActive(true);
			}
		}
		
		
		
		Resources.UnloadUnusedAssets();
		
		// インジケータ
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	// インスタンスのデータ設定
	public void setInfo(ItemCategoryEnum cateNo, int fieldNo){
		// Stores the category and the field. InitView later resets selectTab, so the field index
		// is what survives activation.
		selectTab = cateNo;
		selectField = fieldNo;
	}
	
	// タブ
	public void OnTab(GUI3DTextureBase gui){
		// カテゴリ一緒なら処理しない
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// Tapping the tab that is already selected does nothing, not even the sound.
		if(gui.id == (int)selectTab){
			return;
		}
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppTextureData texData = AppFunc.Instance().getTextureData();
		
		// *****
		
		// タブ操作
		
		selectTab = (ItemCategoryEnum)gui.id;
		CommonFunc.Instance().debugLog(selectTab);
		CommonFunc.Instance().debugLog(gui.id);
		
		// Recolour every tab so only the newly selected one uses texture 0.
		for(int i = 0;i < tabList.Count; i++){
			if((int)selectTab == tabList[i].GetComponent<GUI3DTextureBase>().id){
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			}
			else{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
		}
		
		// *****
		
		// 状態
		if(selectTab == ItemCategoryEnum.CropAddGrowth){
			// Background
			// スクリーン
			scrollBGs[0].renderer.material.mainTexture = texData.scrollTexture[textureAry[0]];
		}
		else if(selectTab == ItemCategoryEnum.CropGuard){
			scrollBGs[0].renderer.material.mainTexture = texData.scrollTexture[textureAry[1]];
		}
		else if(selectTab == ItemCategoryEnum.FixRank){
			scrollBGs[0].renderer.material.mainTexture = texData.scrollTexture[textureAry[2]];
		}
		
		impact = 0;
		
		// A new category always opens on its first page.
		pageNow = 0;
		setList();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	// タブ選択
	public void tabSelect(){
		// Recolours the tabs to match selectTab without rebuilding the list.
		for(int i = 0;i < tabList.Count; i++){
			if((int)selectTab == tabList[i].GetComponent<GUI3DTextureBase>().id){
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:"+i);
			}
			else{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:"+i);
			}
		}
	}
	
	// ページ
	public void OnPage(GUI3DTextureBase gui){
		AppGameData gameData = AppFunc.Instance().getGameData();

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		// Id 0 is prevBtn and id 1 is nextBtn, as set in InitView.
		switch(gui.id){
		// 前へ
		case 0:
			pageNow--;
			
			if(pageNow < 0){
				pageNow = 0;
			}
			break;
		// 次へ
		case 1:
			pageNow++;
			
			// Clamp to the last page: pageMax 3 and pageNow moving to 3 gives 2. With pageMax 0
			// the clamp would give -1, but setList hides nextBtn whenever pageMax is 1 or less.
			if((pageNow + 1) > pageMax){
				pageNow = pageMax - 1;
			}
			break;
		}
		
		impact = 0;
		
		setList();
	}
	
	public void Rise()
	{
		// Move down to the off-screen start, then animate upward by consMoveY per frame until
		// Update snaps the window to y = 0.
		SetInitPosition();
		gameObject.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	public void Hide()
	{
		// If the rise never finished, moveY is still positive; switch to a fast downward step.
		if (moveY > 0.0f){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	public void SetInitPosition()
	{
		// A relative move, so it assumes the window starts at y = 0; the hide branch of Update
		// resets the position to 0 for this reason.
		gameObject.transform.Translate(0, initPosY, 0);
	}
	
	//--------------------------------------------------------------
	//	更新
	//--------------------------------------------------------------
	void Update()
	{
		if(isAnime)
		{
			// get AppData
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			// モーダル窓
			
			gameObject.transform.Translate(0, moveY, 0);
			
			switch (dirAnime){
				case 1:
					if (moveY > 0.0f){
						// Stop once past the resting line, snap to the origin and preset a
						// downward step for a later Hide.
						if (gameObject.transform.position.y > 0){
							gameObject.transform.position = new Vector3(0, 0, 0);
							moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5;
							isAnime = false;
						}
					}
				break;
				
				case -1:
					// At the off-screen line the window destroys its contents via setActive(false)
					// and returns to the origin, ready for the next Rise.
					if (gameObject.transform.position.y <= initPosY){
						CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
						moveY = consMoveY * appGameData.m_screenGUIRect.height;
						isAnime = false;
						setActive(false);
						gameObject.SetActive(false);
						gameObject.transform.position = new Vector3(0, 0, 0);
					}
				break;
			}
		}
		
		// inertialscrolling;
		if(isImpact){
			AppGameData gData = AppFunc.Instance().getGameData();
			
			float listTempLeft;
			if(listBase.Count > 0){
				listTempLeft = listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2;
			}
			else{
				listTempLeft = dragLmtLeft;
			}
			float listTempRight;
			if(listBase.Count > 0){
				listTempRight = listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x / 2;
			}
			else{
				listTempRight = dragLmtRight;
			}
			// The same clamp as OnListDrag, using the inertia step instead of the finger delta.
			if(
			   dragLmtLeft < (listTempLeft + impact) ||
			   dragLmtRight > (listTempRight + impact)
			){
				if(dragLmtLeft < (listTempLeft + impact)){
					moveX = 0;
				}
				else{
					moveX = -scrollBtmTrans;
				}
			}
			else{
				moveX = listParent.transform.localPosition.x + impact;
				isDraged = true;
			}
			
			listParent.transform.localPosition = new Vector3(moveX, listParent.transform.localPosition.y, listParent.transform.localPosition.z);
			
			// Limits

			if(listBase.Count > 0){
				listTempLeft = listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2 + listBase[0].transform.localScale.x *
					(0.3f);
			}
			else{
				listTempLeft = dragLmtLeft;
			}
			if(listBase.Count > 0){
				listTempRight = listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x / 2
					- listBase[listBase.Count-1].transform.localScale.x *
					(0.3f);
			}
			else{
				listTempRight = dragLmtRight;
			}
			
			// The scroll marks use bounds inset by 30% of an icon width, so a mark hides before
			// the edge icon is fully in view.
			if(listBase.Count > 0){
				if(
				   (dragLmtLeft >= listTempLeft) || 
				   (dragLmtRight <= listTempRight)
				){
					if(dragLmtLeft < (listTempLeft + impact)){
						scrollUpMark.SetActive(false);
					}
					else{
						scrollUpMark.SetActive(true);
					}
					
					if(dragLmtRight > (listTempRight + impact)){
						scrollDownMark.SetActive(false);
					}
					else{
						scrollDownMark.SetActive(true);
					}
				}
			}
			
			if(pastX == nowX){
				isDraged = false;
			}
			else{
				isDraged = true;
			}
			
			// Decay toward zero by m_ScaleGUI per frame: impact 12 with scale 1 stops after 12
			// frames. A release with impact 0 takes the else branch and stops after one frame.
			if(impact > 0){
				impact -= 1 * gData.m_ScaleGUI;
				if(impact <= 0){
					isImpact = false;
				}
			}else{
				impact += 1 * gData.m_ScaleGUI;
				if(impact >= 0){
					isImpact = false;
				}
		    }
		}
		
		float tempX2 = 0;
		if(listBase.Count > 0){
			// Horizontal overflow of the grid beyond the window, as in setList.
			float dragLmtL = listBase[0].transform.localScale.x 
				* (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGWidth;

			if(dragLmtL > 0){
				float dragPosX = listParent.transform.position.x;
				// The bar moves across the window width in proportion to scroll progress. With an
				// overflow of 100, a window of 500 and the list at -50, tempX2 is -250, so the bar
				// moves 250 right of its start.
				tempX2 = scrollBGWidth * (float)(dragPosX) / dragLmtL;
			}

			scrollBarList.transform.position = new Vector3(scrollBarInitPos.x - tempX2, scrollBarList.transform.position.y, scrollBarList.transform.position.z);
		}
	}
	
	//	アイテム情報取得（ユーザデータON）
	private void GetItem(ItemCategoryEnum ctgryNo){
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// アイテムリストの初期化
		itemList.Clear();
		
		// Keeps only items of the given category with a positive count that pass
		// checkAppItemInterval. Each one is copied into a new UserItem.
		for(int i = 0;i < userData.m_item.Count;i++){
			AppItem appParam = gameData.getItemData(userData.m_item[i].itemId);
			
			// 対象オブジェクト以外はスルー
			if(ctgryNo != appParam.category){
				continue;
			}
			
			// 0であれば
			if(userData.m_item[i].num <= 0){
				continue;
			}

			// クールタイム情報
			if (!gameData.checkAppItemInterval(appParam.id)) {
				continue;
			}

			UserItem temp = new UserItem();
			
			// IDを設定
			temp.setItemId(userData.m_item[i].itemId);
			// 個数を設定
			temp.setNum(userData.m_item[i].num);
			
			// アイテムリストに追加
			itemList.Add(temp);
		}
	}
	
	// EndBtn関数変更
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		// Lets the owner decide what the end button does; InitView builds it with no handlers.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	//	ボタン押下
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Texture 1 is the pressed state and texture 0 the normal one.
		gui.ChangeTexture(1);
	}
	
	//	離した
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	//	指が離れた
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	
	
	//	リストのタッチDown
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// A new press resets the drag reference, the tap start point and any running inertia.
		pastX = Input.mousePosition.x;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.x;
		isInitTap = true;
		
		impact = 0;
		isImpact = false;
	}
	
	//	リストのタッチUp
	public void OnListUp(GUI3DTextureBase gui)
	{
		// Release hands the last drag delta in impact to Update as inertia.
		isImpact = true;
	}
	
	//	リストのタッチUpで有効
	public void OnListTap(GUI3DTextureBase gui){
		// drag与えられなかったら、押すことで反応
		if(!isDraged){
			
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// 範囲外
			if(parentScrollBG.transform.position.x - scrollBGWidth / 2 > Input.mousePosition.x - gameData.m_screen_width / 2 || parentScrollBG.transform.position.x + scrollBGWidth / 2 < Input.mousePosition.x - gameData.m_screen_width / 2){
				return;
			}
			// 指を離した位置が横に離れているのを判定
			if(Math.Abs(initTouchPos - Input.mousePosition.x) > (gameData.m_screen_width / 10) * 2){
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			// インジケータ
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			AppUserData userData = AppFunc.Instance().getUserData();
			
			
		
			// 背景の移動をストップ
			impact = 0;
			
			CommonFunc.Instance().debugLog(gui.id);
			
			// 詳細表示
			parentBase.detailWnd.setActive(true);

			// The tapped icon's GUI id is the item id set in setList.
			parentBase.SetSelectObjectId(gui.id);
			
			// アイテム利用判定
			AppItem appParam = gameData.getItemData(gui.id);
			// The item's effect value is stored as a crop rank for whatever the yes button does
			// next.
			parentBase.itemFixRankVal = (CropRankEnum)appParam.effect;
			CommonFunc.Instance().debugLog(parentBase.itemFixRankVal);
			
			UserItem Param = new UserItem();
			foreach(UserItem itm in itemList){
				if(gui.id != itm.itemId){
					continue;
				}
				Param = itm;
				break;
			}
			
			// 使用確認
			string s2 = "このアイテムを使いますか？";
			
			// 説明文
			parentBase.detailWnd.setInfo(ItemKind.Item, gui.id, gameData.getItemData(gui.id).explanation, s2);
			
			// はいボタンの関数を変更
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> funcTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			funcTex.onDown = parentBase.detailWnd.OnBtnDown;
			funcTex.onExit = parentBase.detailWnd.OnBtnExit;
			funcTex.onUp = parentBase.detailWnd.OnBtnUp;
			// Yes goes to the Crop on the field chosen with setInfo, so selectField must index an
			// existing farmColliders entry.
			funcTex.onUpAsButton = parentBase.farmColliders[selectField].GetComponent<Crop>().OnItemYes;
			parentBase.detailWnd.ChangeYesBtnFunc(funcTex);

			// no
			funcTex.onUpAsButton = (g)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				parentBase.detailWnd.Hide();
				AppManager.GetAppManager().miniMesWnd.Hide();
			};
			
			parentBase.detailWnd.ChangeNoBtnFunc(funcTex);
			
			// 表示
			parentBase.detailWnd.Rise();
		}
	}
	
	//	リストのドラッグ時
	private void OnListDrag(GUI3DTextureBase gui){
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// The scroll step is the pointer's x change since the previous event.
		nowX = Input.mousePosition.x;
		
		float listTempLeft;
		if(listBase.Count > 0){
			listTempLeft = listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2;
		}
		else{
			listTempLeft = dragLmtLeft;
		}
		float listTempRight;
		if(listBase.Count > 0){
			listTempRight = listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x / 2;
		}
		else{
			listTempRight = dragLmtRight;
		}
		// If the step would pull the first icon's left edge inside the window, snap to 0. If it
		// would pull the last icon's right edge inside, snap to -scrollBtmTrans. When both apply,
		// as with a grid narrower than the window, 0 wins.
		if(
		   dragLmtLeft < (listTempLeft + (nowX - pastX)) ||
		   dragLmtRight > (listTempRight + (nowX - pastX))
		){
			if(dragLmtLeft < (listTempLeft + (nowX - pastX))){
				moveX = 0;
			}
			else{
				moveX = -scrollBtmTrans;
			}
		}
		else{
			moveX = listParent.transform.localPosition.x + (nowX - pastX);
			isDraged = true;
		}
		
		listParent.transform.localPosition = new Vector3(moveX, listParent.transform.localPosition.y, listParent.transform.localPosition.z);
		
		if(pastX == nowX){
			isDraged = false;
		}
		else{
			isDraged = true;
		}
		
		// Until the finger leaves a 10 pixel radius of the press point, the touch still counts as
		// a tap.
		if(isInitTap){
			float subX;
			if(initTouchPos > nowX){
				subX = initTouchPos - nowX;
			}
			else{
				subX = nowX - initTouchPos;
			}
			
			if(subX < 10){
				isDraged = false;
			}
			else{
				isInitTap = false;
			}
		}
		
		// 慣性
		impact = nowX - pastX;
		
		// 判定の幅を指定
		// 上の方
		if(listBase.Count > 0){
			listTempLeft = listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2 + listBase[0].transform.localScale.x *
				(0.3f);
		}
		else{
			listTempLeft = dragLmtLeft;
		}
		if(listBase.Count > 0){
			listTempRight = listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x / 2
				- listBase[listBase.Count-1].transform.localScale.x *
				(0.3f);
		}
		else{
			listTempRight = dragLmtRight;
		}

		if(listBase.Count > 0){
			if(
			   (dragLmtLeft >= listTempLeft) ||
			   (dragLmtRight <= listTempRight)
			  ){
				if(dragLmtLeft < (listTempLeft + (nowX - pastX))){
					scrollUpMark.SetActive(false);
				}
				else{
					scrollUpMark.SetActive(true);
				}
				
				if(dragLmtRight > (listTempRight + (nowX - pastX))){
					scrollDownMark.SetActive(false);
				}
				else{
					scrollDownMark.SetActive(true);
				}
			}
		}
		
		// The next event measures its step from here.
		pastX = nowX;
	}
}
