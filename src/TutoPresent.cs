/*
 * Builds a tutorial screen that shows a tabbed, paged grid of the crops held in userCrops, along
 * with a back button, page buttons, scroll marks and an animated cursor sprite. The static
 * Instantiate creates the host object under the tutorial's GUI and calls Init, which converts the
 * scroll area size to screen units, resets the lists and hides the object. setActive(true) then
 * runs InitView, which loads every image and packs it into one atlas material that the widgets
 * share. InitView then builds the fixed widgets, the four tabs through setTab, and the back-button
 * cover and cursor through btnCurtain. The tutorial step setTutoPresent040 calls SetList, which
 * turns userCrops into ItemInfo rows, lays out one page of cells, and sets up the first cell so
 * that tapping it advances the tutorial. setActive(false) destroys the atlas, the materials and
 * the widget roots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class TutoPresent : MonoBehaviour
{
	/* 解説用プレファブ */

	public TutorialBase parentBase { get; private set; }
	/// <summary>
	/// The root created in InitView. Every widget built there is parented under it, and
	/// setActive(false) destroys it together with listParent and tabParent.
	/// </summary>
	public GameObject GUI { get; private set; }
	/// <summary>
	/// The parent of every per-cell object that SetList creates. SetList resets its position to the
	/// origin before laying out cells.
	/// </summary>
	public GameObject listParent { get; private set; }
	public GameObject tabParent { get; private set; }
	public GameObject backBtn { get; private set; }
	public GameObject background { get; private set; }
	/// <summary>
	/// listBase, listNum, listSenseBG, listSense and listCursor each gain one entry per visible
	/// cell in the same pass, so index count in SetList refers to the same cell in all five lists.
	/// listTab holds the tabs in creation order.
	/// </summary>
	public List<GameObject> listTab { get; private set; }
	public List<GameObject> listBase { get; private set; }
	public List<GameObject> listNum { get; private set; }
	public List<GameObject> listCursor { get; private set; }
	public List<GameObject> listSenseBG { get; private set; }
	public List<GameObject> listSense { get; private set; }
	public GameObject scrollBarList { get; private set; }
	public GameObject scrollUpMark { get; private set; }
	public GameObject scrollDownMark { get; private set; }
	public GameObject prevBtn { get; private set; }
	public GameObject nextBtn { get; private set; }
	public GameObject pageObj { get; private set; }

	public GameObject backBtnCur { get; private set; }
	public GameObject tutoCursor { get; private set; }

	public bool isDraged {get;private set;}
	public float moveY {get;private set;}
	public float pastY {get;private set;}
	public float dragLmtTop {get;private set;}
	public float dragLmtBottom {get;private set;}
	public float nowY {get;private set;}
	/// <summary>
	/// The flattened rows built by setItemInfo: one entry per crop per rank with a positive count,
	/// in the order seed, B, A, S.
	/// </summary>
	public List<ItemInfo> itemInfos {get;private set;}

	/// <summary>
	/// Filled with the panel objects built by setOnePlanePopWindow in InitView, which parents them
	/// under parentScrollBG.
	/// </summary>
	public List<GameObject> scrollBGs = new List<GameObject>();
	public GameObject parentScrollBG;
	public Material matScrollBG;
	public enum Scene {
		SetCircle,
		SetCircleWait,
		SetItem,
		SetItemWait,
		Update,
	}
	public Scene scene = Scene.Update;
	/// <summary>
	/// Given as fractions of the screen. Init multiplies both in place by the m_screenRect width
	/// and height, after which they are world sizes used to size cells and place the scroll
	/// widgets. For example, a screen rect 2.0 wide turns the width into 1.3135.
	/// </summary>
	public float scrollBGWidth = 0.65675f;
	public float scrollBGHeight  = 0.68425f;

	public float initTouchPos = 0;
	public bool isInitTap = false;
	public float impact = 0;
	public bool isImpact = false;
	public float scrollBtmTrans = 0;
	public Vector3 scrollBarInitPos;

	/// <summary>
	/// Zero-based page index. SetList shows rows from presentPageNum * listMax onward, at most
	/// listMax of them.
	/// </summary>
	public int presentPageNum;
	/// <summary>
	/// Cells per page. With columnCnt at 5, a full page fills four rows.
	/// </summary>
	public const int listMax = 20;
	public int presentMaxPage;
	/// <summary>
	/// The itemInfos index of the selected row; Init sets it to -1, which matches no row. SetList
	/// shows the selection frame only on the cell with this index, and only while cursorTab equals
	/// the current warehouse kind.
	/// </summary>
	public int cursorId;
	public WarehouseKind cursorTab;

	/// <summary>
	/// Filled by InitView. Positions in this array are the indices passed to getGUI3DRectArray, so
	/// rectUVs[i] is the atlas rect of textureImagePaths[i].
	/// </summary>
	public string[]			textureImagePaths;
	public Texture2D[]		texBase;
	public Texture2D 		texMain;
	public Rect[] 			rectUVs;
	public Material			baseMaterial;
	public Material 		baseTextMaterial;
	public bool initCreateFlag = true;

	/// <summary>
	/// Grid columns. Slot n of a page sits at column n % columnCnt and row n / columnCnt.
	/// </summary>
	public int columnCnt = 5;
	// -----------------------------------
	// SETUP
	// -----------------------------------
	public static TutoPresent Instantiate(TutorialBase parent)
	{
		// Parenting the new object under the tutorial's GUI means it moves with that hierarchy and
		// is destroyed with it.
		GameObject gameObject = new GameObject("TutoPresent");
		gameObject.transform.parent = parent.GUI.transform;
		gameObject.AddComponent<TutoPresent>();
		TutoPresent tutoPresent = gameObject.GetComponent<TutoPresent>();
		// Init ends by deactivating the object, so nothing appears until setActive(true) builds
		// the view.
		tutoPresent.Init(parent);
		return tutoPresent;
	}

	public void Init (TutorialBase parent) {
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		scene = Scene.Update;
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		scene = Scene.Update;
		parentBase = parent;
		cursorId = -1;
		presentPageNum = 0;
		circleData = new CircleData();
		circleMemberUsers = new List<CircleMemberUsers>();
		itemInfos = new List<ItemInfo>();
		listTab = new List<GameObject>();
		listBase = new List<GameObject>();
		listNum = new List<GameObject>();
		listCursor = new List<GameObject>();
		scrollBarInitPos = new Vector3();
		listSense = new List<GameObject>();
		listSenseBG = new List<GameObject>();
		userCrops = new List<UserHaveCrop>();
		this.gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);

		// Going through setActive(false) also destroys the widget roots GUI, listParent and
		// tabParent, not only the atlas and materials.
		setActive(false);
	}

	public void setActive(bool isActive)
	{
		// Deactivating tears down everything InitView built, so each later activation rebuilds the
		// atlas and all widgets from scratch.
		this.gameObject.SetActive(isActive);
		if(!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(tabParent);
			Destroy(GUI);
		}
		else
		{
			InitView();
			// Runs after InitView has dropped its references to the individual source textures, so
			// Unity can release the ones nothing else holds.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	public void InitView()
	{
		AppGameData			appGameData = AppFunc.Instance().getGameData ();
		AppUserData			appUserData = AppFunc.Instance().getUserData ();
		// The same func is passed to every texture widget built in this method, and its handlers
		// are reassigned between the Instantiate calls, so moving a widget's creation changes
		// which handlers are set when it is built.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> funcText = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		Vector3		ofs = new Vector3(0.0f, 0.0f, 0.0f);
		
		GUI = new GameObject ("GUI");
		GUI.transform.parent = this.transform;
		
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;

		tabParent = new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;

		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		initCreateFlag = false;


		// このシーンで使用する画像のパス
		textureImagePaths = new string[] 
		{
			  "Image/GUI/Window/window_018"		// 0
			, "Image/null"						// 1
			, "Image/null"						// 2
			, "Image/null"						// 3
			, "Image/GUI/Parts/parts_020"		// 4
			, "Image/GUI/Parts/parts_021"		// 5
			, "Image/GUI/Button/button_141_0"	// 6
			, "Image/GUI/Button/button_142_0"	// 7
			, "Image/GUI/Tab/tab_034_0"			// 8
			, "Image/GUI/Tab/tab_034_1"			// 9
			, "Image/GUI/Tab/tab_036_0"			// 10
			, "Image/GUI/Tab/tab_036_1"			// 11
			, "Image/GUI/Tab/tab_037_0"			// 12
			, "Image/GUI/Tab/tab_037_1"			// 13
			, "Image/GUI/Tab/tab_035_0"			// 14
			, "Image/GUI/Tab/tab_035_1"			// 15
			, "Image/GUI/Item/item_s"			// 16
			, "Image/GUI/Parts/parts_023"		// 17
			, "Image/GUI/Item/scrollMark"		// 18
			, "Image/GUI/Icon/icon_021"			// 19
			, "Image/GUI/Icon/icon_023"			// 20
			, "Image/GUI/Item/button_curtain"	// 21
		};
		// テクスチャの読み込み
		texBase = new Texture2D[textureImagePaths.Length];
		// Loads every listed image by position. These positions must stay aligned with the index
		// numbers used below and in tabCreate, SetList and btnCurtain.
		for (int i = 0 ; i < textureImagePaths.Length ; ++i)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		// テクスチャのパッキング
		texMain = new Texture2D(0, 0);
		// Packs all loaded images into one atlas so every widget can share baseMaterial. The
		// returned rects keep the input order, so rectUVs[i] belongs to textureImagePaths[i].
		rectUVs = texMain.PackTextures(
			texBase,// パッキングするテクスチャ配列
			1,		// パディング
			4096	// 最大テクスチャサイズ
			);

		// ベースマテリアルの作成
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		// テクスチャ配列の削除
		for (int i = 0 ; i < textureImagePaths.Length ; ++i)
		{
			// Drops the references to the source textures once they are packed, so the GC.Collect
			// call here and the UnloadUnusedAssets call in setActive can reclaim them.
			texBase[i] = null;
		}
		System.GC.Collect ();

		Rect[] rectUV;
		int[] texIdx;
		// texIdx is a fresh one-element int array holding 0, so the background uses atlas entry 0.
		rectUV = new Rect[1];
		texIdx = new int[1];
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		background = GUI3DTextureBase.Instantiate(
			0,						// オブジェクト識別番号
			new Vector3(0, 0, 10),				// 配置する座標
			rectUV,					// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,			// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,					// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,					// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);					// マウスで使う識別フラグ

		// Layer 2 is Unity's built-in Ignore Raycast layer; the same layer is set on many of the
		// widgets below.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// Replaces baseMaterial with the shared material on the background's renderer. Every
		// widget built later uses that material, and it is what OnDestroy and setActive(false)
		// destroy.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		AppTextureData textureData = AppFunc.Instance().getTextureData();

		// Builds the scroll panel, scrollBGWidth by scrollBGHeight, into scrollBGs under
		// parentScrollBG. It uses matScrollBG rather than the atlas material.
		CommonFunc.Instance().setOnePlanePopWindow(
			textureData.scrollPath["parts_043"],	// ファイルパス
			textureData.scrollTexture["parts_043"],// ファイルパス
			scrollBGWidth,							// 横幅（スケール200％の画像を指定でもピクセル数で指定）
			scrollBGHeight,							// 高さ
			0,										// リストに格納する識別番号
			scrollBGs,								// 格納リスト
			parentScrollBG,								// 親オブジェクト
			appGameData.m_ScaleGUI, 				// 縮尺
			matScrollBG,							// 画像に指定するマテリアル
			FilterMode.Point,						// 画像に指定するフィルタ
			true,									// マウス操作あり
			func);									// アタッチする処理


		// Positions the panel through setGUI3DPosition at 0.3705, 0.4359 and the background's
		// depth. It then moves 10 units along local z, well beyond the 0.0001 steps the other
		// widgets use for layering.
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3705f, 0.4359f, background.transform.position.z));
		parentScrollBG.transform.Translate(0, 0, 10);

		func.onDown = null;
		func.onDrag = null;
		func.onUp = null;
		// The down, up and exit handlers switch a widget between frames 1 and 0. Only backBtn is
		// created while these handlers are set, because they are cleared right after it.
		func.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown); //ボタンの処理を登録
		func.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		func.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

		// 戻るボタン
		rectUV = new Rect[2];
		// Two atlas rects are passed, one for each of the ChangeTexture indices 0 and 1 that the
		// press handlers use.
		texIdx = new int[] { 2, 3 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		backBtn = GUI3DTextureBase.Instantiate(
			0,					// オブジェクト識別番号
			ofs,				// 配置する座標
			rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,		// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,				// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);				// マウスで使う識別フラグ

		// Anchors at the point 1,1, then shifts left and down by half the button's scale, so the
		// button's corner rather than its centre meets that point.
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1, 1, background.transform.position.z));
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
		backBtn.transform.parent = GUI.transform;

		// Clears the handlers before the remaining fixed widgets are created with the same func.
		func.onDown = null;
		func.onUp = null;
		func.onExit = null;
		func.onUpAsButton = null;

		// スクロールバー上部（上に何か表示されてるマーク）
		rectUV = new Rect[1];
		texIdx = new int[] { 4 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		scrollUpMark = GUI3DTextureBase.Instantiate(
			0,					// オブジェクト識別番号
			ofs,				// 配置する座標
			rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,		// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,				// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);				// マウスで使う識別フラグ
		
		// Starts at the panel centre, then moves up by half the panel height minus half the mark's
		// height, so the mark's top edge lines up with the panel's top edge. The down mark mirrors
		// this at the bottom edge.
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		float moveX = 0.00f;
		float moveY = (scrollBGHeight / 2) - (scrollUpMark.transform.localScale.y / 2);
		scrollUpMark.transform.Translate(moveX, moveY, -0.0001f);
		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		scrollUpMark.SetActive(false);

		// スクロールバー下部（下に何か表示されてるマーク）
		rectUV = new Rect[1];
		texIdx = new int[] { 5 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		scrollDownMark = GUI3DTextureBase.Instantiate(
			0,					// オブジェクト識別番号
			ofs,				// 配置する座標
			rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,		// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,				// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);				// マウスで使う識別フラグ
		
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		moveX = 0.00f;
		moveY = -(scrollBGHeight / 2) + (scrollDownMark.transform.localScale.y / 2);
		scrollDownMark.transform.Translate(moveX, moveY, -0.0001f);
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive(false);

		// スクロールバー
		rectUV = new Rect[1];
		texIdx = new int[] { 18 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		scrollBarList = GUI3DTextureBase.Instantiate(
			0,					// オブジェクト識別番号
			ofs,				// 配置する座標
			rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,		// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,				// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);				// マウスで使う識別フラグ

		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Moves from the panel centre to its top-right corner.
		scrollBarList.transform.Translate(scrollBGWidth/2, scrollBGHeight/2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);
		// Records the bar's world position after placement and parenting.
		scrollBarInitPos = scrollBarList.transform.position;

		string text = string.Empty;

		// ページ表示
		pageObj = GUI3DTextBase.Instantiate(
			0,
			text,						// 表示する文字
			ofs,						// 配置する座標
			TextAnchor.MiddleCenter,	// 文字列の基準位置(UnityCommunity参照)
			TextAlignment.Center,		// 複数行になった行のそろえる位置(UnityCommunity参照)
			56,							// フォントサイズ
			Color.black,				// フォントカラー
			funcText,					// 文字をタップで処理する場合の処理を書いたFuncクラス
			null);						// フォントのマテリアル(nullの場合は新規作成)

		// Starts at the background's bottom-left corner, then moves by fractions of its size. For
		// example, a background 10 wide and 8 tall puts the label 3.705 right of and 6.6744 above
		// that corner.
		pageObj.transform.position = background.transform.position;
		pageObj.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, 0);
		moveX = background.transform.localScale.x * 0.3705f; // 57/154
		moveY = background.transform.localScale.y * 0.8343f; // 86/103
		pageObj.transform.Translate(moveX, moveY, -0.0001f);
		pageObj.layer = 2;
		pageObj.transform.parent = GUI.transform;

		// The page label's text material. SetList reuses it for every count and sense label, and
		// teardown destroys it with the other materials.
		baseTextMaterial = pageObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// 前ボタン
		rectUV = new Rect[1];
		texIdx = new int[] { 6 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		prevBtn = GUI3DTextureBase.Instantiate(
			0,					// オブジェクト識別番号
			ofs,				// 配置する座標
			rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,		// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,				// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);				// マウスで使う識別フラグ

		// The previous and next buttons sit on either side of the page label, offset by a fifth of
		// the scroll width. Both start hidden, and SetList decides whether they show.
		prevBtn.transform.position = pageObj.transform.position;
		moveX = -scrollBGWidth * 0.2f;
		moveY = 0;
		prevBtn.transform.Translate(moveX, moveY, 0);
		prevBtn.transform.parent = GUI.transform;
		prevBtn.SetActive (false);

		// 次ボタン
		rectUV = new Rect[1];
		texIdx = new int[] { 7 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		nextBtn = GUI3DTextureBase.Instantiate(
			1,					// オブジェクト識別番号
			ofs,				// 配置する座標
			rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,		// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,				// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);				// マウスで使う識別フラグ

		nextBtn.transform.position = pageObj.transform.position;
		moveX = scrollBGWidth * 0.2f;
		moveY = 0;
		nextBtn.transform.Translate(moveX, moveY, 0);
		nextBtn.transform.parent = GUI.transform;
		nextBtn.SetActive (false);

		func.onUpAsButton = null;
		// setTab and btnCurtain rely on rectUVs, baseMaterial, background and backBtn from above,
		// so they must run last.
		setTab();

		btnCurtain();
	}

	public void setTab()
	{
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Passes the existing tabs to parenrCancelArray before four new tabs are built. tabCreate
		// appends each new tab to listTab.
		CommonFunc.Instance().parenrCancelArray(listTab);
		// Each tab uses two consecutive atlas entries starting at the given index, so imgIdx 8
		// gives entries 8 and 9. The id argument picks the horizontal slot.
		tabCreate(0, 8, WarehouseKind.Crop);  // 作物タブ
		tabCreate(1, 10, WarehouseKind.Object);  // オブジェクトタブ
		tabCreate(2, 12, WarehouseKind.Avatar);  // アバタータブ
		tabCreate(3, 14, WarehouseKind.Item);  // アイテムタブ
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	// 倉庫タブ作成
	public void tabCreate(int id, int imgIdx, WarehouseKind kind)
	{
		AppGameData appGameData = AppFunc.Instance().getGameData ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

		float moveX = 0;
		float moveY = 0;
		Vector3		ofs = new Vector3(0.0f, 0.0f, 0.0f);
		Rect[] rectUV = new Rect[2];
		int[] texIdx = new int[] { imgIdx, imgIdx+1 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		GameObject tabObj = GUI3DTextureBase.Instantiate(
			(int)kind,			// オブジェクト識別番号
			ofs,				// 配置する座標
			rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,		// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,				// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);				// マウスで使う識別フラグ
		
		// From the anchor point 0.0316, 0.8875, the tab moves right by half a tab plus id tab
		// widths and up by half a tab. With tabs 0.5 wide, slot 2 lands 1.25 to the right of the
		// anchor.
		tabObj.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0316f, 0.8875f, background.transform.position.z));
		moveX = (tabObj.transform.localScale.x/2) + (tabObj.transform.localScale.x*id);
		moveY = tabObj.transform.localScale.y/2;
		tabObj.transform.Translate(moveX, tabObj.transform.localScale.y/2, -0.0001f);
		tabObj.transform.parent = tabParent.transform;
		// The tab for the current warehouse kind gets frame 0, and every other tab gets frame 1.
		if( appGameData.m_warehouseKind == kind )
		{
			tabObj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		else
		{
			tabObj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}


		listTab.Add(tabObj);

	}

	public int ouid;
	public UserStatus o_user;
	public UserWearAvatar wearAvatar;
	public CircleData circleData;
	public List<CircleMemberUsers> circleMemberUsers;
	public void setOUID(int id)
	{
		ouid = id;
	}
	/// <summary>
	/// One displayable row: an item id with a single rank and its count. SetList reads sense for
	/// the sense label, but setItemInfo does not assign it, so it keeps the struct default of 0.
	/// </summary>
	public struct ItemInfo
	{
		public int itemId;
		public CropRankEnum rank;
		public int num;
		public int sense;
	}
	/// <summary>
	/// Rebuilds itemInfos from userCrops for the current warehouse kind. Only the Crop case adds
	/// rows, so any other kind leaves the list empty.
	/// </summary>
	public void setItemInfo()
	{
		AppGameData			appGameData = AppFunc.Instance().getGameData ();
		AppUserData			appUserData = AppFunc.Instance().getUserData ();

		AppCrop appCrop;
		itemInfos.Clear();
		ItemInfo itemInfo;

		switch(appGameData.m_warehouseKind)
		{
			case WarehouseKind.Crop:
				foreach(UserHaveCrop uhc in userCrops)
				{
					appCrop = appGameData.getCropData(uhc.cropId);
					//自分・自サークルメンバーしか蟲を付与できないのでそれ以外は弾く
					if(appCrop.ungivable == 1) continue;

					// One struct value is reused across the ranks. Because ItemInfo is a struct,
					// each Add stores a copy, so setting the next rank does not change rows
					// already added. A crop with 3 seeds, 0 B, 2 A and 1 S yields three rows: Seed
					// 3, A 2 and S 1.
					itemInfo = new ItemInfo();
					itemInfo.itemId = uhc.cropId;
					if(uhc.seedNum > 0)
					{
						itemInfo.num = uhc.seedNum;
						itemInfo.rank = CropRankEnum.Seed;
						itemInfos.Add(itemInfo);
					}
					if(uhc.rankBNum > 0)
					{
						itemInfo.num = uhc.rankBNum;
						itemInfo.rank = CropRankEnum.B;
						itemInfos.Add(itemInfo);
					}
					if(uhc.rankANum > 0)
					{
						itemInfo.num = uhc.rankANum;
						itemInfo.rank = CropRankEnum.A;
						itemInfos.Add(itemInfo);
					}
					if(uhc.rankSNum > 0)
					{
						itemInfo.num = uhc.rankSNum;
						itemInfo.rank = CropRankEnum.S;
						itemInfos.Add(itemInfo);
					}
				}
				break;
		}
	}
	
	public List<UserHaveCrop> userCrops;
	/// <summary>
	/// Rebuilds one page of the grid from itemInfos and refreshes the page label and page buttons.
	/// It must run after InitView, because it uses the atlas, the materials and the widgets created
	/// there.
	/// </summary>
	public void SetList()
	{
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		AppGameData appGameData = AppFunc.Instance ().getGameData ();
		AppUserData appUserData = AppFunc.Instance().getUserData ();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> funcText = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		Vector3		ofs = new Vector3(0.0f, 0.0f, 0.0f);
		
		GameObject parent = listParent;
		string myLocalImagePathKey;
		float moveX;
		float moveY;
		Rect[] rectUV;
		int[] texIdx;
		GameObject item;


		int count = 0;
		impact = 0.0f;
		// リスト以下を削除しリストを更新
		CommonFunc.Instance().parenrCancelArray(listBase);
		// All five per-cell lists are passed to parenrCancelArray before the new page's cells are
		// created.
		CommonFunc.Instance().parenrCancelArray(listNum);
		CommonFunc.Instance().parenrCancelArray(listCursor);
		CommonFunc.Instance().parenrCancelArray(listSense);
		CommonFunc.Instance().parenrCancelArray(listSenseBG);
		// 表示位置初期化
		listParent.transform.position = new Vector3(0,0,0);
		// Resets listParent so the new cells are laid out from the origin.
		listParent.transform.localPosition = new Vector3(0,0,0);
		// New cells are created 0.0001 below the scroll panel's z.
		ofs = new Vector3(0.0f, 0.0f, parentScrollBG.transform.position.z-0.0001f);

		setItemInfo();
		// Page count rounded up. For example, 41 rows with listMax 20 gives 2.05, so 3 pages; an
		// empty list gives 0 pages.
		presentMaxPage = (int)System.Math.Ceiling((double)(itemInfos.Count/ (float)listMax));
		
		// ページテキストを表示
		string pageText = (presentPageNum +1).ToString();
		// With no rows the label reads 0/0 rather than 1/0, and the label is hidden further down
		// in that case.
		if(itemInfos.Count <= 0)
		{
			pageText = "0";
		}
		pageText = pageText + "/" + presentMaxPage.ToString();
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(pageText);

		// 表示は一ページ目なし、最終ページなし
		if(presentMaxPage > 1) {
			// Previous shows only when there is more than one page and this is not the first page.
			// Next shows only while pages remain after this one: with 3 pages on page index 2, 3 -
			// 3 = 0, so next is hidden.
			if( presentPageNum <= 0 ) {
				prevBtn.SetActive (false);
			}
			else {
				prevBtn.SetActive (true);
			}
		}
		else {
			prevBtn.SetActive (false);
		}
		if( presentMaxPage > 1) {
			if( presentMaxPage - (presentPageNum + 1) <= 0 ) {
				nextBtn.SetActive (false);
			}
			else {
				nextBtn.SetActive (true);
			}
		}
		else {
			nextBtn.SetActive (false);
		}

		// ページが無い場合はページ表示を隠す
		if( presentMaxPage <= 0 ) {
			// A page count of zero means an empty list, so the label is hidden.
			pageObj.SetActive (false);
		}
		else {
			pageObj.SetActive (true);
		}

		// 実際にリストを表示する
		for(int i = presentPageNum * listMax; i < itemInfos.Count; i++)
		{

			// アイテム区割り正方形
			rectUV = new Rect[1];
			// i indexes itemInfos and starts at the current page's first row. count is the cell's
			// slot on the page, and it indexes the five parallel lists. The loop stops after
			// listMax cells or at the end of itemInfos, whichever comes first.
			texIdx = new int[] { 16 };
			rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
			item = GUI3DTextureBase.Instantiate(
				i,					// アイテムID
				ofs,				// 座標
				rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
				textureImagePaths[texIdx[0]],	// 画像のパス
				baseMaterial,		// マテリアルの指定
				appGameData.m_ScaleGUI,	// GUIのスケール
				func,				// ボタン処理を登録する場合
				GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
				false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
				-1);				// マウスで使う識別フラグ
			
			item.transform.position = parentScrollBG.transform.position;
			//　スケールの調整
			float scaleRateDT = scrollBGWidth*0.2f/item.transform.localScale.x;
			item.transform.localScale = new Vector3(item.transform.localScale.x*scaleRateDT, item.transform.localScale.y*scaleRateDT, 1);
			//　左上の位置調整
			moveX = -scrollBGWidth/2 + item.transform.localScale.x/2;
			moveY = scrollBGHeight/2 - item.transform.localScale.y/2;
			item.transform.Translate(moveX, moveY, 0);
			// 座標調整
			moveX = item.transform.localScale.x * (count%columnCnt);
			moveY = -item.transform.localScale.y * (count/columnCnt);
			item.transform.Translate(moveX, moveY, -0.0001f);
			item.transform.parent = listParent.transform; // 親を合わせる


			// アイテム画像
			switch(appGameData.m_warehouseKind)
			{
				// The image loader is chosen by warehouse kind, and only the crop loader receives
				// the row's rank.
				case WarehouseKind.Crop:
					item.GetComponent<GUI3DTextureBase>().setDlCropTexture(itemInfos[i].itemId, TextureSizeKind.S, itemInfos[i].rank);
					break;
				case WarehouseKind.Object:
					item.GetComponent<GUI3DTextureBase>().setItemImageTexture (string.Empty, ItemKind.Object, itemInfos[i].itemId, TextureSizeKind.S);
					break;
				case WarehouseKind.Avatar:
					item.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(itemInfos[i].itemId, TextureSizeKind.S, 0);
					break;
				case WarehouseKind.Item:
					item.GetComponent<GUI3DTextureBase>().setItemImageTexture (string.Empty, ItemKind.Item, itemInfos[i].itemId, TextureSizeKind.S);
					break;
			}
			listBase.Add(item);

			func.onDown = null;
			func.onDrag = null;
			func.onUp = null;
			func.onUpAsButton = null;

			int num = itemInfos[i].num; 
			// アイテム数テキスト

			myLocalImagePathKey = num.ToString();
			item = GUI3DTextBase.Instantiate(
			0,
			myLocalImagePathKey,						// 表示する文字
			ofs,						// 配置する座標
			TextAnchor.MiddleRight,						// 文字列の基準位置(UnityCommunity参照)
			TextAlignment.Right,						// 複数行になった行のそろえる位置(UnityCommunity参照)
			38,											// フォントサイズ
			Color.black,								// フォントカラー
			funcText,									// 文字をタップで処理する場合の処理を書いたFuncクラス
			baseTextMaterial);									// フォントのマテリアル(nullの場合は新規作成)
			
			// The count label starts at the cell's bottom-left corner, then moves 88.91% across
			// and 15.81% up, which puts it near the bottom-right.
			item.transform.position = listBase[count].transform.position;
			item.transform.Translate(-listBase[count].transform.localScale.x/2, -listBase[count].transform.localScale.y/2, 0);
			moveX = listBase[count].transform.localScale.x * 0.8891f; //32-3上部枠の横幅/38-3左右枠の横幅
			moveY = listBase[count].transform.localScale.y * 0.1581f; //26-3上部枠の高さ/39下部枠の縦幅
			item.transform.Translate(moveX, moveY, -0.0001f);
			item.layer = 2;
			item.transform.parent = listParent.transform; // 親を合わせる
			listNum.Add(item);

			// 表示テクスチャを切り替え
			rectUV = new Rect[2];
			// The second index is listMax, which is 20, so the two frames are atlas entries 19 and
			// 20.
			texIdx = new int[] { 19, listMax};
			rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
			item = GUI3DTextureBase.Instantiate(
				0,					// 配置オブジェクト
				ofs,				// 座標
				rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
				textureImagePaths[texIdx[0]],	// 画像のパス
				baseMaterial,		// マテリアルの指定
				appGameData.m_ScaleGUI,	// GUIのスケール
				func,				// ボタン処理を登録する場合
				GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
				false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
				-1);				// マウスで使う識別フラグ
			
			item.transform.position = listBase[count].transform.position;
			item.transform.Translate(-listBase[count].transform.localScale.x/2, -listBase[count].transform.localScale.y/2, -0.0001f);
			moveX = item.transform.localScale.x * 0.5f;
			moveY = listBase[count].transform.localScale.y * 0.9f;
			item.transform.Translate(moveX, moveY, 0);
			item.layer = 2;
			item.transform.parent = listParent.transform; // 親を合わせる
			if( appGameData.m_warehouseKind == WarehouseKind.Avatar )
			{
				item.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			}
			else if( appGameData.m_warehouseKind == WarehouseKind.Object )
			{
				item.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
			else
			{
				item.SetActive(false);
			}
			item.SetActive(false);
			// The object is added to the list even though it is hidden, so the parallel lists stay
			// aligned by count.
			listSenseBG.Add(item);

			int sense = itemInfos[i].sense;
			// センステキスト
			if(appGameData.m_warehouseKind == WarehouseKind.Avatar || appGameData.m_warehouseKind == WarehouseKind.Object)
			{
				// Avatar and Object rows get sense text. Other kinds get an empty label, which is
				// still created so the lists stay aligned.
				myLocalImagePathKey = "センス+" + sense.ToString();
			}
			else
			{
				myLocalImagePathKey = string.Empty;
			}
			item = GUI3DTextBase.Instantiate(
				0,
				myLocalImagePathKey,						// 表示する文字
				ofs,										// 配置する座標
				TextAnchor.MiddleCenter,					// 文字列の基準位置(UnityCommunity参照)
				TextAlignment.Center,						// 複数行になった行のそろえる位置(UnityCommunity参照)
				30,											// フォントサイズ
				Color.black,								// フォントカラー
				funcText,									// 文字をタップで処理する場合の処理を書いたFuncクラス
				baseTextMaterial);								// フォントのマテリアル(nullの場合は新規作成)
			
			// Placed on the sense background of the same slot.
			item.transform.position = listSenseBG[count].transform.position;
			item.transform.Translate(0, 0, -0.0001f);
			item.layer = 2;
			item.transform.parent = listParent.transform; // 親を合わせる
			item.SetActive(false);
			listSense.Add(item);

			// 選択ボタン表示
			rectUV = new Rect[1];
			texIdx = new int[] { 17};
			rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
			item = GUI3DTextureBase.Instantiate(
				i,					// 配置オブジェクト
				ofs,				// 座標
				rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
				textureImagePaths[texIdx[0]],	// 画像のパス
				baseMaterial,		// マテリアルの指定
				appGameData.m_ScaleGUI,	// GUIのスケール
				func,				// ボタン処理を登録する場合
				GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
				false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
				-1);				// マウスで使う識別フラグ
			
			item.transform.position = listBase[count].transform.position;
			// Scales the selection frame so its width matches the cell's width, keeping its aspect
			// ratio.
			float scaleRateSC = listBase[count].transform.localScale.x / item.transform.localScale.x;

			item.transform.localScale = new Vector3(item.transform.localScale.x * scaleRateSC, item.transform.localScale.y * scaleRateSC, 1);
			item.transform.Translate(0, 0, -0.0001f);
			item.layer = 2;
			item.transform.parent = listParent.transform; // 親を合わせる
			item.SetActive(false);

			// The frame shows only if the selection was made on the tab now shown and its
			// itemInfos index matches this row, so on other tabs it stays hidden.
			if(cursorTab == appGameData.m_warehouseKind && cursorId == i)
			{
				item.SetActive(true);																	
			}

			listCursor.Add(item);

			count++;
			if(count >= listMax)
			{
				break;
			}
		}
		
		// Unloads unreferenced assets, then turns off the screen indicator and the app's load
		// mask.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	/// <summary>
	/// Builds a cover placed and sized exactly over backBtn, plus an animated cursor sprite. Both
	/// are parented under GUI.
	/// </summary>
	public void btnCurtain()
	{
		AppGameData appGameData = AppFunc.Instance ().getGameData ();
		AppUserData appUserData = AppFunc.Instance().getUserData ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

		Rect[] rectUV = new Rect[1];
		int[] texIdx = new int[] { 21 };
		Vector3		ofs = new Vector3(0.0f, 0.0f, 0.0f);
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		backBtnCur = GUI3DTextureBase.Instantiate(
			0,					// オブジェクト識別番号
			ofs,				// 配置する座標
			rectUV,				// 指定の画像をスライスして作成する場合はここに配置。全表示なら「new Rect(0, 0, 1, 1)」で。それ以外はスライス判定のピクセルからはみ出さない位置にする。
			textureImagePaths[texIdx[0]],	// 画像のパス
			baseMaterial,		// マテリアルの指定
			appGameData.m_ScaleGUI,	// GUIのスケール
			func,				// ボタン処理を登録する場合
			GUIDefine.GUIAnchor.MiddleCenter, // アンカー、デフォルトはMiddleCenter
			false,				// クリック判定をピクセル単位で行うか(trueでピクセル単位で判定)
			-1);				// マウスで使う識別フラグ

		// Copies the back button's position and scale, then applies the same 0.0001 negative z
		// step used to layer the other widgets.
		backBtnCur.transform.position = backBtn.transform.position;
		backBtnCur.transform.localScale = backBtn.transform.localScale;
		backBtnCur.transform.Translate(0, 0, -0.0001f);
		backBtnCur.transform.parent = GUI.transform;



		// Instantiates the prefab, then replaces its sprite animation with one loaded from
		// Resources.
		tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		// Scales x and y by the GUI scale times 0.75. For example, a prefab 1.0 wide at m_ScaleGUI
		// 2 becomes 1.5 wide.
		tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * appGameData.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.y * appGameData.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.z);
		// Starts on the back-button cover; setTutoPresent040 later moves it to the first cell.
		tutoCursor.transform.position = backBtnCur.transform.position;
		tutoCursor.transform.Translate(0, 0, -0.0001f);
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = GUI.transform;
	}

	
	// -----------------------------------
	// EVENT
	// -----------------------------------
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Pressing shows frame 1. Release and exit both restore frame 0, so dragging off a pressed
		// button resets it.
		gui.ChangeTexture(1);
		return;
	}
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		return;
	}
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		return;
	}

	// -----------------------------------
	// UPDATE
	// -----------------------------------
	void Update () {
		switch (scene)
		{
		case Scene.Update:
			return;
		}
		return;
	}
	
	/// <summary>
	/// Shows the cursor, builds the list, moves the cursor to the first cell and sets up that
	/// cell's tap handler. listBase[0] must exist, so the current page needs at least one row in
	/// itemInfos.
	/// </summary>
	public void setTutoPresent040(TutorialPresent.Scene nextTutoScene)
	{
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func;

		tutoCursor.SetActive(true);
		SetList();
		tutoCursor.transform.position = listBase[0].transform.position;
		// Moves half a cell right and down from the cell's centre to its bottom-right corner. It
		// also takes five z steps, more than the single step each cell overlay uses.
		tutoCursor.transform.Translate(listBase[0].transform.localScale.x / 2.0f, -listBase[0].transform.localScale.y / 2.0f, -0.0001f * 5.0f);
		func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		func.onDown = null;
		func.onUp = null;
		func.onExit = null;
		// On tap, restores frame 0 and plays the tap sound. It then clears every handler on this
		// same func and assigns it back to the cell, and finally gives the tutorial its next
		// scene.
		func.onUpAsButton = (GUI3DTextureBase g) =>
		{
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap", -1.0f, -1.0f);

			func.onDown = null;
			func.onUp = null;
			func.onExit = null;
			func.onUpAsButton = null;
			// Assigning the now-empty handler set back to the cell means later taps on it no
			// longer run this lambda.
			listBase[0].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
			parentBase.tutorialPresent.scene = nextTutoScene;
			return;
		};

		listBase[0].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	public void setTutoPresent050()
	{
		// Only hides the cursor; the list and the back-button cover stay as they are.
		tutoCursor.SetActive(false);
	}
}
