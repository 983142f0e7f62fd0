/*
 * Builds and runs a popup that lists the seeds the user holds in one crop category, so that one
 * can be chosen for planting in a field. Instantiate attaches the component and Init scales its
 * sizes to the screen. setActive(true) builds every GUI object through InitView and setTab, and
 * setActive(false) destroys them again. setList fills one page of up to listMax seed buttons from
 * GetHaveCropSeed, laid out in two rows that scroll sideways under listParent. OnListDown,
 * OnListDrag and OnListUp share the pointer fields that Update reads for momentum, scroll marks
 * and the scroll bar, while Rise and Hide drive a vertical slide that Update animates.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class ActionMenuCrop : MonoBehaviour {

	// 定数
	public const int listMax = 12;	//一度に表示する種の数
	public const int cateNum = 5;		//カテゴリの数

	/// <summary>
	/// Supplies the detail window, the field colliders and the selected object id used when a seed
	/// is tapped.
	/// </summary>
	public MainFarmBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }				// GUI全体
	public GameObject listParent { get; private set; }					// リストボタンの親
	public GameObject tabParent { get; private set; }					// タブボタンの親
	public GameObject nullpopBG;							// 背景黒
	public System.Collections.Generic.List<GameObject> popBGs;				// ポップウィンドウ背景
	public GameObject parentPopBG;						// 親
	public Material matPopBG;							// マテリアル情報
	public float popBGWidth = 1f;						// 横幅
	public float popBGHeight = 1f;						// 縦幅
	public GameObject endBtn { get; private set; }		// 決定・終了ボタン
	public System.Collections.Generic.List<GameObject> scrollBGs;				// スクロール背景
	public GameObject parentScrollBG;						// 親
	public Material matScrollBG;							// マテリアル情報
	public float scrollBGWidth = 0.98891f;						// 横幅
	public float scrollBGHeight = 0.67175f;						// 縦幅
	public GameObject scrollBarList { get; private set; }			// リストのバー
	public GameObject scrollUpMark { get; private set; }			// リストのバーの上マーク
	public GameObject scrollDownMark { get; private set; }		// リストのバーの下マーク
	public GameObject nullObj;							// 何も表示しないけど割り当てておかなければならないので空きオブジェクトを入れる
	public GameObject explainListText { get; private set; }		// リストが0件だった場合の説明テキスト
	public System.Collections.Generic.List<GameObject> tabList { get; private set; }					// タブオブジェクト
	public System.Collections.Generic.List<GameObject> listBase { get; private set; }					// リストボタン
	public System.Collections.Generic.List<GameObject> numlist { get; private set; }					// リスト表示用の番号
	public GameObject prevBtn { get; private set; }			// ページ数表示テキストにかぶさる前ボタン
	public GameObject nextBtn { get; private set; }			// ページ数表示テキストにかぶさる次ボタン
	public GameObject pageObj { get; private set; }			// ページ数表示テキスト
	public bool isAnime { get; private set; }					// アニメーションを再生しているかどうか
	/// <summary>
	/// 1 while sliding in and -1 while sliding out; Update reads it only while isAnime is true.
	/// </summary>
	public int dirAnime { get; private set; }					// アニメーションをどの方向に動かすか
	public float moveY { get; private set; }					// Y方向への移動量
	/// <summary>
	/// Set to 100 in Init; this is the per-frame upward step used by Rise.
	/// </summary>
	public float consMoveY;						// Y方向への固定移動量
	/// <summary>
	/// Set to -scrollBGHeight at the end of InitView. SetInitPosition lowers the popup by this
	/// amount, and the hide slide ends once y reaches it.
	/// </summary>
	public float initPosY { get; private set; }						// ポップ初期描画位置
	/// <summary>
	/// How far left listParent may shift, computed in setList; at the right end, drag and momentum
	/// snap the list to -scrollBtmTrans.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// The scroll bar position at zero scroll, recorded in InitView; Update offsets the bar from
	/// it.
	/// </summary>
	public Vector3 scrollBarInitPos;
	public bool isDraged { get; private set; }							// 掴んだかどうか
	public float pastX { get; private set; }								// 一つ前の座標
	public float dragLmtLeft { get; private set; }						// 掴める範囲左
	public float dragLmtRight { get; private set; }						// 掴める範囲右
	public float nowX { get; private set; }								// 現在の座標
	public float moveX { get; private set; }								// X方向への移動量
	/// <summary>
	/// Pointer x at OnListDown. OnListTap and the under-10-pixel tap guard in OnListDrag measure
	/// from it.
	/// </summary>
	public float initTouchPos;
	public bool isInitTap;
	/// <summary>
	/// Horizontal speed left by the last drag frame; Update keeps applying it after release and
	/// decays it toward zero.
	/// </summary>
	public float impact;
	public bool isImpact;
	public GameObject CurtainDefault3D { get; private set; }			// 背景部分(アニメ用)
	/// <summary>
	/// Index into parentBase.farmColliders; the planting confirmation calls OnPlantYes on that
	/// field.
	/// </summary>
	public int selectField { get; private set; }
	public CropCategoryEnum selectTab { get; private set; }
	public int pageMax;
	public int pageNow;
	/// <summary>
	/// Each index is used both as an atlas index into rectUVs and as the texture name handed to the
	/// control it builds.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One UV rect per textureImagePaths entry, in the same order, as returned by PackTextures.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	/// <summary>
	/// Keys into the texture data's scrollTexture; OnTab indexes this array with the tab id.
	/// </summary>
	public string[] textureAry;
	/// <summary>
	/// The seeds of selectTab with a positive count, rebuilt by GetHaveCropSeed on every setList.
	/// </summary>
	public System.Collections.Generic.List<UserHaveCrop> itemList;
	public bool initCreateFlag = true;
	/// <summary>
	/// Rows per column. Buttons fill top then bottom before moving one column right.
	/// </summary>
	public int columnCnt = 2;
	
	/// <summary>
	/// Creates a GameObject under the parent's GUI, adds this component and runs Init on it. The
	/// returned popup starts inactive, because Init deactivates it.
	/// </summary>
	public static ActionMenuCrop Instantiate(MainFarmBase parent)
	{		
		// コンポーネントを持った空ゲームオブジェクトを作る
		GameObject go = new GameObject("ActionMenuCrop");
		go.transform.parent = parent.GUI.transform;		
		go.AddComponent< ActionMenuCrop >();
		
		// 初期化
		go.GetComponent< ActionMenuCrop >().Init(parent);
		
		return go.GetComponent<ActionMenuCrop>();
	}
	
	// デストラクタ
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	// 初期化
	public void Init( MainFarmBase parent )
	{
		// Runs once from Instantiate. The size fields hold fractions of the screen and are
		// multiplied in place below, so a second call would scale them again.
		parentBase = parent;

		consMoveY = 100f;

		// オブジェクト生成	
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new System.Collections.Generic.List<GameObject>();

		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new System.Collections.Generic.List<GameObject>();
		
		matScrollBG = CommonFunc.Instance().createMaterial(1f);
		AppGameData gd = AppFunc.Instance().getGameData();
		
		itemList = new System.Collections.Generic.List<UserHaveCrop>();
		tabList = new System.Collections.Generic.List<GameObject>();
		listBase = new System.Collections.Generic.List<GameObject>();
		numlist = new System.Collections.Generic.List<GameObject>();

		scrollBarInitPos = new Vector3();
		
		// Nothing is shown until setActive(true) builds the GUI.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows or hides the popup and owns the lifetime of its GUI. false destroys the atlas, the
	/// materials and every object under listParent, tabParent, parentPopBG and GUI; true rebuilds
	/// them all through InitView and then frees unused assets. InitView sets selectTab to
	/// Vegetable, so setInfo must run after setActive(true) for its category to count. The list
	/// stays empty until setList runs.
	/// </summary>
	public void setActive( bool isActive )
	{
		this.gameObject.SetActive( isActive );

		// OFFにして使っていないデータを削除
		if( !isActive )
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(tabParent);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
		}
		// ONにして表示に必要なデータを生成
		else
		{
			InitView();
			Resources.UnloadUnusedAssets();
			
			CommonFunc.Instance().loadScreenIndicator( false );
		}
	}
	// ポップビューの初期値設定
	public void InitView()
	{
		// Builds every control once per activation. Each control is positioned from the pop
		// background or the scroll background, so all parts follow those two.
		AppGameData  gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		string saveTempStr;
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textF = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> funcTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 spos = new Vector3(0,0,0);		
		
		// 最初に選択されているタブ
		selectTab = CropCategoryEnum.Vegetable;
		
		// Every activation opens on the first page.
		pageNow = 0;
		
		// GUI holds the backgrounds, buttons and texts. listParent and tabParent sit beside it
		// under this transform, so the list alone can be shifted by scrolling.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		listParent = new GameObject("listParent");
		listParent.transform.parent = this.transform;
		
		tabParent = new GameObject("tabParent");
		tabParent.transform.parent = this.transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		
		// Atlas indices in use: 1 and 2 for the end button, 3 for a seed button, 4 and 5 for the
		// scroll marks, 11 to 20 for the five tab pairs, 21 for the scroll bar, and 22 and 23 for
		// the page buttons.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/GUI/Button/button_011_0",
			"Image/GUI/Button/button_011_1",
			"Image/GUI/Item/item_m",
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
			"Image/null",
			"Image/null",
			"Image/null",
			"Image/null",
			"Image/null",
			"Image/GUI/Tab/tab_000_0",
			"Image/GUI/Tab/tab_000_1",
			"Image/GUI/Tab/tab_001_0",
			"Image/GUI/Tab/tab_001_1",
			"Image/GUI/Tab/tab_002_0",
			"Image/GUI/Tab/tab_002_1",
			"Image/GUI/Tab/tab_055_0",
			"Image/GUI/Tab/tab_055_1",
			"Image/GUI/Tab/tab_056_0",
			"Image/GUI/Tab/tab_056_1",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0"
		};

		textureAry = new string[] {
			"parts_000_0",
			"parts_000_1",
			"parts_000_2",
			"parts_000_4",
			"parts_000_5"
		};

		// Each source texture is loaded only so it can be packed into one atlas below.
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		// Texture2D.PackTextures grows texMain to fit every input, with 1 pixel of padding and at
		// most 4096 pixels per side. It returns UV rects in input order, so rectUVs[i] belongs to
		// textureImagePaths[i].
		texMain = new Texture2D(0, 0); // サイズは適当でよい
		// テクスチャ一纏めメソッドを実行
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f,1f,1f,1f);

		// After packing, only the atlas is needed, so the references to the sources are dropped
		// before collecting.
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = null;
		}
		System.GC.Collect();

		int[] num;
		
		AppTextureData td = AppFunc.Instance().getTextureData();
		
		//----------背景--------------------------
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		// Builds the nine-part window from window_000 at the scaled pop size into popBGs under
		// parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(
			td.popPath["window_000"],
			td.popTexture["window_000"],
			popBGWidth,
			popBGHeight,
			10,
			1f,
			popBGs,
			td.popRcUvs["window_000"],
			parentPopBG,
			gd.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear,
			false,
			funcTexture);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0, -4.0f));
		
		// After placement the window is raised by half its height. Example: height 960 moves it up
		// 480.
		float tmpy = popBGHeight/2;
		parentPopBG.transform.Translate(0f, tmpy, 0f);
		
		// The hidden nullpopBG is created from atlas entry 0, and its renderer's sharedMaterial
		// then replaces baseMaterial for all later controls.
		Rect[] tmpUV = new Rect[1];
		num = new int[1];
		tmpUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, -4.0f),
			tmpUV,
			textureImagePaths[num[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			funcTexture,
			GUIDefine.GUIAnchor.MiddleCenter,
			false);
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		//----------文字--------------------------
		saveTempStr = string.Empty;
		// An empty text whose material becomes baseTextMaterial, which every later text reuses.
		nullObj = GUI3DTextBase.Instantiate(
			0,
			saveTempStr,
			spos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			10,
			Color.black,
			textF);
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// 掴み位置、掴み判定生成
		funcTexture.onDown = OnListDown;
		funcTexture.onDrag = OnListDrag;
		funcTexture.onUp = OnListUp;
		CommonFunc.Instance().setOnePlanePopWindow(
			td.scrollPath["parts_000_0"],
			td.scrollTexture["parts_000_0"],
			scrollBGWidth,
			scrollBGHeight,
			10,
			scrollBGs,
			parentScrollBG,
			gd.m_ScaleGUI,
			matScrollBG,
			FilterMode.Point,
			true,
			funcTexture
			);
		// Placement runs from the pop center to its bottom-left corner, then to its horizontal
		// center and 0.4109 of its height. Example: height 960 gives -480 + 394.5, about 85.5
		// below the pop center.
		this.parentScrollBG.transform.position = new Vector3(parentPopBG.transform.position.x, parentPopBG.transform.position.y, -3.5f);
		this.parentScrollBG.transform.Translate(-popBGWidth/2, -popBGHeight/2, 0);
		float offsetX = popBGWidth/2;
		float offsetY = popBGHeight*0.4109f;
		this.parentScrollBG.transform.Translate(offsetX, offsetY, 0);
		
		// funcTexture is reused for the controls below, so the drag handlers are cleared before
		// them.
		funcTexture.onDown = null;
		funcTexture.onDrag = null;
		funcTexture.onUp = null;
		
		//----------終了ボタン--------------------
		funcTexture.onDown = null;
		funcTexture.onUp = null;
		funcTexture.onExit = null;
		funcTexture.onUpAsButton = null;
		// The end button uses atlas entries 1 and 2. From the pop's bottom-left corner it moves
		// 0.9559 of the width and 0.9218 of the height, which puts it near the top-right corner.
		tmpUV = new Rect[2];
		num = new int[2] {1,2};
		tmpUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, num );
		endBtn = GUI3DTextureBase.Instantiate(
			0,
			spos,
			tmpUV,
			textureImagePaths[num[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			funcTexture,
			GUIDefine.GUIAnchor.MiddleCenter,
			false);
		endBtn.transform.position = this.parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		offsetX = popBGWidth*0.9559f;
		offsetY = popBGHeight*0.9218f;
		endBtn.transform.Translate(offsetX, offsetY, 0);
		endBtn.transform.parent = this.GUI.transform;
		endBtn.layer = 10;
		
		//----------スクロールバーの上限--------------------
		funcTexture.onDown = null;
		funcTexture.onUp = null;
		funcTexture.onExit = null;
		funcTexture.onUpAsButton = null;
		tmpUV = new Rect[1];
		num = new int[1] {4};
		tmpUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, num );
		// The up mark sits at the left edge of the scroll background, inset by half its own width.
		// Its collider is off so it never takes touches, and it stays hidden until scrolling shows
		// it.
		scrollUpMark = GUI3DTextureBase.Instantiate(
			0,
			spos,
			tmpUV,
			textureImagePaths[num[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			funcTexture,
			GUIDefine.GUIAnchor.MiddleCenter,
			false);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		offsetX = -scrollBGWidth/2 + scrollUpMark.transform.localScale.x/2;
		offsetY = 0;
		scrollUpMark.transform.Translate(offsetX, offsetY, -0.0001f);
		scrollUpMark.transform.parent = this.GUI.transform;
		scrollUpMark.layer = 10;
		scrollUpMark.GetComponent<MeshCollider>().enabled = false;
		scrollUpMark.SetActive(false);
		
		//----------スクロールバーの下限--------------------
		tmpUV = new Rect[1];
		num = new int[1] {5};
		tmpUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, num );
		scrollDownMark = GUI3DTextureBase.Instantiate(
			0,
			spos,
			tmpUV,
			textureImagePaths[num[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			funcTexture,
			GUIDefine.GUIAnchor.MiddleCenter,
			false);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		// Mirrors the up mark at the right edge, measured with the up mark's width.
		offsetX = scrollBGWidth/2 - scrollUpMark.transform.localScale.x/2;
		offsetY = 0;
		scrollDownMark.transform.Translate(offsetX, offsetY, -0.0001f);
		scrollDownMark.transform.parent = this.GUI.transform;
		scrollDownMark.layer = 10;
		scrollDownMark.GetComponent<MeshCollider>().enabled = false;
		scrollDownMark.SetActive(false);
		
		//----------スクロールバー--------------------
		tmpUV = new Rect[1];
		num = new int[1] {21};
		tmpUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, num );
		// The bar starts at the scroll background's bottom-left corner at double scale. Its
		// position is stored as scrollBarInitPos, which Update treats as zero scroll.
		scrollBarList = GUI3DTextureBase.Instantiate(
			0,
			spos,
			tmpUV,
			textureImagePaths[num[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			funcTexture,
			GUIDefine.GUIAnchor.MiddleCenter,
			false);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);			
		scrollBarList.transform.Translate(-scrollBGWidth/2, -scrollBGHeight/2, -0.0001f);
		scrollBarList.transform.localScale = new Vector3(scrollBarList.transform.localScale.x*2, scrollBarList.transform.localScale.y*2, scrollBarList.transform.localScale.z);
		scrollBarList.transform.parent = this.GUI.transform;
		scrollBarList.layer = 10;
		scrollBarList.SetActive(false);
		scrollBarInitPos = scrollBarList.transform.position;

		//----------説明のテキスト--------------------
		saveTempStr = string.Empty;
		// Centered on the scroll background with its collider off; setList fills it only when the
		// category has no seeds.
		explainListText = GUI3DTextBase.Instantiate(
			0,
			saveTempStr,
			spos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			52,
			Color.black,
			textF,
			baseTextMaterial);
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0, 0, -0.0001f);
		explainListText.GetComponent<MeshCollider>().enabled = false;
		explainListText.layer = 10;
		explainListText.transform.parent = this.GUI.transform;

		//----------ページ数の数テキスト--------------------
		saveTempStr = string.Empty;
		// Placed from the pop's bottom-left corner at 0.1292 of its width and 0.9425 of its
		// height. The page buttons are then offset from it.
		pageObj = GUI3DTextBase.Instantiate(
			0,
			saveTempStr,
			spos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			58,
			Color.black,
			textF,
			baseTextMaterial);
		pageObj.transform.position = parentPopBG.transform.position;
		pageObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		offsetX = popBGWidth*0.1292f;
		offsetY = popBGHeight*0.9425f;
		pageObj.transform.Translate(offsetX, offsetY, 0);
		pageObj.layer = 10;
		pageObj.transform.parent = GUI.transform;
		
		//----------ページ戻るボタン--------------------
		funcTexture.onUpAsButton = OnPage;
		tmpUV = new Rect[1];
		num = new int[1] {22};
		tmpUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, num );
		prevBtn = GUI3DTextureBase.Instantiate(
			0,
			spos,
			tmpUV,
			textureImagePaths[num[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			funcTexture,
			GUIDefine.GUIAnchor.MiddleCenter,
			false);
		prevBtn.transform.position = pageObj.transform.position;
		offsetX = -popBGWidth*0.07f;
		offsetY = 0f;
		prevBtn.transform.Translate(offsetX, offsetY, 0);
		prevBtn.layer = 10;
		prevBtn.transform.parent = this.GUI.transform;
		prevBtn.SetActive(false);
		
		//----------ページ進むボタン--------------------
		tmpUV = new Rect[1];
		num = new int[1] {23};
		tmpUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, num );
		nextBtn = GUI3DTextureBase.Instantiate(
			1,
			spos,
			tmpUV,
			textureImagePaths[num[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			funcTexture,
			GUIDefine.GUIAnchor.MiddleCenter,
			false);
		nextBtn.transform.position = pageObj.transform.position;
		offsetX = popBGWidth*0.07f;
		offsetY = 0f;
		nextBtn.transform.Translate(offsetX, offsetY, 0);
		nextBtn.layer = 10;
		nextBtn.transform.parent = this.GUI.transform;
		nextBtn.SetActive(false);
		// Cleared so that no later use of funcTexture inherits OnPage.
		funcTexture.onUpAsButton = null;

		//----------タブ生成--------------------
		setTab();

		// 初期描画位置
		initPosY = -scrollBGHeight;
	}

	/// <summary>
	/// Clears tabList through parenrCancelArray and then recreates the five category tabs. Each
	/// call passes the tab's slot, the first of its two atlas indices and its category, with the
	/// screen indicator shown while they are built.
	/// </summary>
	public void setTab()
	{
		CommonFunc.Instance().loadScreenIndicator( true );
		CommonFunc.Instance().parenrCancelArray( tabList );

		//----------野菜----------------------------
		tabCreate(0, 11, CropCategoryEnum.Vegetable);
		
		//----------果物----------------------------
		tabCreate(1, 13, CropCategoryEnum.Fruit);
		
		//----------花----------------------------
		tabCreate(2, 15, CropCategoryEnum.Flower);
		
		//----------プリティ作物----------------------------
		tabCreate(3, 17, CropCategoryEnum.Couple);

		//----------特殊----------------------------
		tabCreate(4, 19, CropCategoryEnum.Special);

		CommonFunc.Instance().loadScreenIndicator( false );
	}

	/// <summary>
	/// Creates one tab from the textures at imgIdx and imgIdx+1, with the category's integer value
	/// as its id so OnTab can read the category back. It sits just above the scroll background's
	/// top edge, id tab widths in from its left edge: for id 2 and width 100, x is the left edge +
	/// 50 + 200. Texture 0 marks the selected tab and texture 1 the others.
	/// </summary>
	public void tabCreate(int id, int imgIdx, CropCategoryEnum kind)
	{
		AppGameData gd = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> funcTextureTabYasai = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 spos = new Vector3(0, 0, 0);

		funcTextureTabYasai.onUpAsButton = OnTab;

		Rect[] tmpUV = new Rect[2];
		int[] num = new int[2] {imgIdx,imgIdx+1};
		tmpUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, num );


		GameObject temp = GUI3DTextureBase.Instantiate( 
			(int)kind,
			spos,
			tmpUV,
			textureImagePaths[num[0]],
			baseMaterial,
			gd.m_ScaleGUI,
			funcTextureTabYasai,
			GUIDefine.GUIAnchor.MiddleCenter,
			false);
		temp.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);			
		temp.transform.Translate(-scrollBGWidth/2, scrollBGHeight/2, 0);
		float offsetX = temp.transform.localScale.x/2 + temp.transform.localScale.x*id;
		float offsetY = temp.transform.localScale.y/2;
		temp.transform.Translate(offsetX, offsetY, -0.0001f);
		temp.transform.parent = this.tabParent.transform;
		if(this.selectTab == kind)
		{
			temp.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		else
		{
			temp.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		temp.layer = 10;
		tabList.Add(temp);
	}

	/// <summary>
	/// Rebuilds the current page. It clears the old buttons and labels, resets the scroll, reloads
	/// itemList for selectTab, and updates the page text and buttons. It then creates up to listMax
	/// seed buttons with count labels and sets the empty-list text, the drag limits,
	/// scrollBtmTrans, the scroll marks and the bar. Callers set pageNow or selectTab before
	/// calling.
	/// </summary>
	public void setList()
	{
		CommonFunc.Instance().loadScreenIndicator( true );
		AppGameData  gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textF = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> funcTextureList = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 spos = new Vector3(0, 0, 0);
		string saveTempStr;
		float offsetX;
		float offsetY;
		Rect[] tmpUV;
		int[] num;
		GameObject temp;
		int count = 0;

		// Clears leftover momentum so the new page does not start moving.
		impact = 0;
		CommonFunc.Instance().parenrCancelArray( listBase );
		CommonFunc.Instance().parenrCancelArray( numlist );
		// New buttons are laid out from an unscrolled list.
		listParent.transform.position = new Vector3(0, 0, 0);
		listParent.transform.localPosition = new Vector3(0, 0, 0);

		// 所持している種を取得
		GetHaveCropSeed(selectTab);

		// ページ数表示
		pageMax = (int)Math.Ceiling(itemList.Count / 12f);
		saveTempStr = (pageNow + 1).ToString();
		if(itemList.Count <= 0)
		{
			saveTempStr = "0";
		}
		saveTempStr = saveTempStr + "/" + pageMax.ToString();
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(saveTempStr);

		// prevBtn shows only when there are several pages and this is not the first; nextBtn shows
		// only when a later page exists. Example: pageMax 3 and pageNow 2 give 3-3=0, so next is
		// hidden.
		if(pageMax > 1)
		{
			if(pageNow <= 0)
			{
				prevBtn.SetActive(false);
			}
			else
			{
				prevBtn.SetActive(true);
			}
		}
		else
		{
			prevBtn.SetActive(false);
		}

		if(pageMax > 1)
		{
			if(pageMax - (pageNow + 1) <= 0)
			{
				nextBtn.SetActive(false);
			}
			else
			{
				nextBtn.SetActive(true);
			}
		}
		else
		{
			nextBtn.SetActive(false);
		}

		// With no seeds the page text is hidden entirely.
		if(pageMax <= 0)
		{
			pageObj.SetActive(false);
		}
		else
		{
			pageObj.SetActive(true);
		}

		//----------リスト生成--------------------
		for(int i = pageNow * listMax; i < itemList.Count; i++)
		{
			AppCrop crop = gd.getCropData(itemList[i].cropId);

			// onUp is cleared after each button is created, so all four handlers are set again on
			// every pass.
			funcTextureList.onDown = OnListDown;
			funcTextureList.onDrag = OnListDrag;
			funcTextureList.onUp = OnListUp;
			funcTextureList.onUpAsButton = OnListTap;
			tmpUV = new Rect[1];
			num = new int[1] {3};
			tmpUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, num );
			temp = GUI3DTextureBase.Instantiate(
				itemList[i].cropId,
				spos,
				tmpUV,
				textureImagePaths[num[0]],
				baseMaterial,
				gd.m_ScaleGUI,
				funcTextureList,
				GUIDefine.GUIAnchor.MiddleCenter,
				false);
			temp.transform.position = parentScrollBG.transform.position;
			// Column is count/columnCnt and row comes from count%columnCnt: even counts sit half a
			// height above center, odd counts half a height below. Example: count 3 is column 1,
			// lower row, at left edge + 0.5 + 1 button widths.
			offsetX = -scrollBGWidth/2 + temp.transform.localScale.x/2 + temp.transform.localScale.x*(count/columnCnt);
			offsetY = temp.transform.localScale.y/2 * (count % columnCnt == 0 ? 1 : -1);
			temp.transform.Translate(offsetX, offsetY, -0.0001f);
			temp.transform.parent = listParent.transform;
			temp.layer = 10;
			// The button takes the crop's small seed-rank texture by crop id; its own id is the
			// crop id that OnListTap reads.
			temp.GetComponent<GUI3DTextureBase>().setDlCropTexture(crop.id, TextureSizeKind.S, CropRankEnum.Seed);
			listBase.Add(temp);
			funcTextureList.onUp = null;

			// 種の所持数
			saveTempStr = itemList[i].seedNum.ToString();
			temp = GUI3DTextBase.Instantiate(
				0,
				saveTempStr,
				spos,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				42,
				Color.black,
				textF,
				baseTextMaterial);
			// The seed count is placed from the button's lower-left corner at 0.7852 of its width
			// and 0.085 of its height. Its collider is off, so taps reach the button.
			temp.transform.position = listBase[count].transform.position;
			temp.transform.Translate(-listBase[count].transform.localScale.x/2, -listBase[count].transform.localScale.x/2, 0);
			offsetX = listBase[count].transform.localScale.x*0.7852f;
			offsetY = listBase[count].transform.localScale.y*0.085f;
			temp.transform.Translate(offsetX, offsetY, -0.0001f);
			temp.transform.parent = listParent.transform;
			temp.layer = 10;
			temp.GetComponent<MeshCollider>().enabled = false;
			numlist.Add(temp);

			// イベント対象の作物かどうか
			bool isEventCrop = false;
			if(gd.getEventActive(EventKind.RankHarvest))
			{
				int eventId = gd.getEventInfo(EventKind.RankHarvest).id;
				if(eventId != -1)
				{
					isEventCrop = gd.getEventCropInfoActive(eventId, crop.id);
				}
			}
			CommonFunc.Instance().debugLog(isEventCrop);

			count++;
			// Stops at listMax even when more items follow; those belong to the next page.
			if(count >= listMax)
			{
				break;
			}
		}

		// リストが0件の場合の説明
		saveTempStr = string.Empty;
		// The empty-list message names the current category.
		if(listBase.Count <= 0)
		{
			string explainStr = "この農園で植えられる";
			switch(selectTab)
			{
			case CropCategoryEnum.Vegetable:
				explainStr += "野菜の";
				break;
			case CropCategoryEnum.Fruit:
				explainStr += "果物の";
				break;
			case CropCategoryEnum.Flower:
				explainStr += "花の";
				break;
			case CropCategoryEnum.Couple:
				explainStr += "プリティ作物の";
				break;
			case CropCategoryEnum.Special:
				explainStr += "特殊な";
				break;
			}
			saveTempStr = explainStr + "タネを所持していません。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(saveTempStr);

		// 掴める範囲
		dragLmtLeft = parentScrollBG.transform.position.x - scrollBGWidth/2;
		dragLmtRight = parentScrollBG.transform.position.x + scrollBGWidth/2;

		// Example: 12 seeds make 6 columns; at width 150 with scrollBGWidth 700 this is
		// 900-700=200. With 3 seeds, 2 columns give 300-700, which is clamped to 0.
		scrollBtmTrans = 0f;
		if(listBase.Count > 0)
		{
			scrollBtmTrans = listBase[0].transform.localScale.x * (float)Math.Ceiling((float)listBase.Count/(float)columnCnt) - scrollBGWidth;
			if(scrollBtmTrans < 0)
			{
				scrollBtmTrans = 0f;
			}
		}

		// The list starts at its left end, so the up mark is hidden. The down mark shows when the
		// last button, less 30% of its width, still reaches past the right limit.
		scrollUpMark.SetActive(false);
		if(listBase.Count > 0)
		{
			if(dragLmtRight > listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x/2 - listBase[listBase.Count-1].transform.localScale.x*0.3f)
			{
				scrollDownMark.SetActive(false);
			}
			else
			{
				scrollDownMark.SetActive(true);
			}
		}
		else
		{
			scrollDownMark.SetActive(false);
		}

		// The bar shows only when the last button's right edge lies past dragLmtRight, that is,
		// when there is something to scroll.
		scrollBarList.SetActive(false);
		if(listBase.Count > 0)
		{
			if(dragLmtRight < listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x/2)
			{
				scrollBarList.SetActive(true);
			}
		}

		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator( false );
		AppManager.GetAppManager().loadMaskActive( false );
	}

	/// <summary>
	/// Stores the category and the field index used later by OnListTap; nothing is redrawn here.
	/// </summary>
	public void setInfo(CropCategoryEnum cateNo, int fieldNo)
	{
		selectTab = cateNo;
		selectField = fieldNo;
	}

	/// <summary>
	/// Ignores a tap on the tab that is already selected. Otherwise it highlights the tab whose id
	/// matches, sets the scroll background texture from textureAry using the tab id as index, and
	/// rebuilds page 0 through setList.
	/// </summary>
	public void OnTab(GUI3DTextureBase gui)
	{
		AppGameData  	gd = AppFunc.Instance().getGameData();
		AppUserData 	ud = AppFunc.Instance().getUserData();

		if(gui.id == (int)selectTab)
		{
			return;
		}

		SingletonAudio<SoundPlayer>.instance.playSE( "tap");
		CommonFunc.Instance().loadScreenIndicator( true );
		AppTextureData 	td 	= AppFunc.Instance().getTextureData();

		selectTab = (CropCategoryEnum)gui.id;

		for(int i=0; i<tabList.Count; i++)
		{
			if((int)selectTab == tabList[i].GetComponent<GUI3DTextureBase>().id)
			{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:" + i);
			}
			else
			{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:" + i);
			}
		}
		
		scrollBGs[0].renderer.material.mainTexture = td.scrollTexture[textureAry[gui.id]];
		
		impact = 0;
		pageNow = 0;
		setList();
		
		CommonFunc.Instance().loadScreenIndicator( false );
	}

	/// <summary>
	/// Handles the page buttons by id, 0 stepping back and 1 forward, clamped to 0 and pageMax-1.
	/// It then rebuilds the page with momentum cleared. Example: pageMax 3 and pageNow 2, then next
	/// gives 3, which is clamped back to 2.
	/// </summary>
	public void OnPage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE( "tap");
		AppGameData gd = AppFunc.Instance().getGameData();
		
		switch(gui.id)
		{
		case 0://前
			this.pageNow--;
			if(pageNow < 0)
			{
				this.pageNow = 0;
			}
			break;
		case 1://次
			this.pageNow++;
			if(pageNow+1 > pageMax)
			{
				this.pageNow = pageMax-1;
			}
			break;
		}

		impact = 0f;
		setList();
	}
	
	//表示アニメーションを開始する
	public void Rise()
	{		
		// Starts the slide-in. The popup is lowered by initPosY and activated, and Update then
		// raises it by consMoveY each frame until y passes 0.
		SetInitPosition();
		
		this.gameObject.SetActive(true);
		
		this.dirAnime = 1;
		this.isAnime = true;
		this.moveY = this.consMoveY;

		AppManager.GetAppManager().loadMaskActive( false );
	}
	
	//非表示アニメーションを開始する
	public void Hide()
	{
		// A positive moveY means a rise is still under way, so it is replaced by the downward step
		// consMoveY × m_screenGUIRect.height × 5. After a finished rise, Update has already set
		// this step.
		if (this.moveY > 0) {
			this.moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		this.dirAnime = -1;
		this.isAnime = true;
	}
	
	//初期位置をセットする
	public void SetInitPosition()
	{
		// Moves relative to the current position, so each call lowers the popup by another
		// initPosY.
		this.gameObject.transform.Translate(0, initPosY, 0);
	}
	
	//毎フレーム処理----------------------------------------------------
	//表示アニメーション再生中----------------------------
	void Update()
	{
		// アニメーション再生中なら
		if (this.isAnime) {
			// One step per frame. The rise ends by snapping to the origin, and the hide ends at
			// initPosY.
			AppGameData gd = AppFunc.Instance().getGameData();

			this.gameObject.transform.Translate(0, moveY, 0);
			
			switch (this.dirAnime) {
			case 1:		//表示アニメーションを再生中,limitに達したら元に戻すアニメに移る
				if (moveY > 0) {
					if (this.gameObject.transform.position.y > 0) {
						this.gameObject.transform.position = new Vector3(0, 0, 0);
						// Stores the downward step for a later Hide.
						moveY = -consMoveY * gd.m_screenGUIRect.height * 5;
						this.isAnime = false;
					}
				}
				break;
			case -1:	//非表示アニメーションを再生中,元に戻したら一連のアニメーション終了
				// Ending the hide runs setActive(false), which destroys the GUI. The position is
				// reset to the origin so the next Rise starts from the same place.
				if (this.gameObject.transform.position.y <= this.initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false);
					moveY = consMoveY * gd.m_screenGUIRect.height;
					this.isAnime = false;					
					this.setActive( false );
					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
		
		// Momentum after release: impact acts as this frame's drag delta, using the same clamp as
		// OnListDrag.
		if (this.isImpact)
		{
			AppGameData gd = AppFunc.Instance().getGameData();
			
			float tempLimitL;
			// The list's real edges come from its first and last buttons; the drag limits stand in
			// when the list is empty.
			if(listBase.Count > 0)
			{
				tempLimitL = listBase[0].transform.position.x - listBase[0].transform.localScale.x/2;	
			}
			else
			{
				tempLimitL = dragLmtLeft;
			}
			float tempLimitR;
			if(listBase.Count > 0)
			{
				tempLimitR = listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x/2;
			}
			else
			{
				tempLimitR = dragLmtRight;
			}

			// The move is applied only if both list edges still cover the window after it.
			// Otherwise the list snaps to 0 when the left edge would come inside, or to
			// -scrollBtmTrans when the right edge would.
			if(this.dragLmtLeft >= tempLimitL + this.impact && this.dragLmtRight <= tempLimitR + this.impact)
			{
				moveX = this.listParent.transform.localPosition.x + this.impact;
				this.isDraged = true;
			}
			else
			{
				if(this.dragLmtLeft < tempLimitL + this.impact)
				{
					this.moveX = 0;
				}
				else
				{
					this.moveX = -this.scrollBtmTrans;
				}
			}

			this.listParent.transform.localPosition = new Vector3(moveX, this.listParent.transform.localPosition.y, this.listParent.transform.localPosition.z);
			
			// The marks use edges inset by 30% of a button width, so they switch only once a
			// button is mostly hidden.
			if(listBase.Count > 0)
			{
				tempLimitL = listBase[0].transform.position.x - listBase[0].transform.localScale.x/2 + listBase[0].transform.localScale.x*0.3f;	
			}
			else
			{
				tempLimitL = dragLmtLeft;
			}
			if(listBase.Count > 0)
			{
				tempLimitR = listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x/2 - listBase[listBase.Count-1].transform.localScale.x*0.3f;
			}
			else
			{
				tempLimitR = dragLmtRight;
			}

			if(listBase.Count > 0)
			{
				if(this.dragLmtLeft >= tempLimitL || this.dragLmtRight <= tempLimitR)
				{
					if(this.dragLmtLeft < tempLimitL + this.impact)
					{
						this.scrollUpMark.SetActive(false);
					}
					else
					{
						this.scrollUpMark.SetActive(true);
					}
					
					if(this.dragLmtRight > tempLimitR + this.impact)
					{
						this.scrollDownMark.SetActive(false);
					}
					else
					{
						this.scrollDownMark.SetActive(true);
					}
				}
			}
			this.isDraged = (pastX != nowX);
			
			// impact shrinks by m_ScaleGUI each frame until its sign would flip. Example: impact 5
			// at scale 1 applies 5, 4, 3, 2, 1 and then stops.
			if(this.impact > 0)
			{
				this.impact -= 1f*gd.m_ScaleGUI;
				if(this.impact <= 0)
				{
					isImpact = false;
				}
			}
			else
			{
				this.impact += 1f*gd.m_ScaleGUI;
				if(this.impact >= 0)
				{
					isImpact = false;
				}
			}
		}

		// スクロールの割合をスクロールバーに表示
		float tempBarMovePos = 0f;
		if(listBase.Count > 0)
		{
			float tempLmt = listBase[0].transform.localScale.x * (float)Math.Ceiling((float)listBase.Count/(float)this.columnCnt) - scrollBGWidth;
			if(tempLmt > 0)
			{
				float tempMod = listParent.transform.position.x;
				tempBarMovePos = scrollBGWidth * tempMod/tempLmt;
			}
			scrollBarList.transform.position = new Vector3(scrollBarInitPos.x-tempBarMovePos, scrollBarList.transform.position.y, scrollBarList.transform.position.z);
		}
	}
	
	/// <summary>
	/// Refills itemList with new UserHaveCrop entries for each held crop whose category equals
	/// ctgryNo and whose seed count is above zero, in the order of ud.m_haveCrop.
	/// </summary>
	private void GetHaveCropSeed(CropCategoryEnum ctgryNo)
	{
		AppGameData  	gd = AppFunc.Instance().getGameData();
		AppUserData 	ud = AppFunc.Instance().getUserData();

		itemList.Clear();
		for(int i=0; i<ud.m_haveCrop.Count; i++)
		{
			AppCrop crop = gd.getCropData(ud.m_haveCrop[i].cropId);

			// ページに表示しなIDならスルー
			if(ctgryNo != crop.category)
			{
				continue;
			}

			// 種0個ならスルー
			if(ud.m_haveCrop[i].seedNum <= 0)
			{
				continue;
			}

			// 見つかった情報を格納
			UserHaveCrop info = new UserHaveCrop();
			info.setCropId(ud.m_haveCrop[i].cropId);
			info.setSeedNum(ud.m_haveCrop[i].seedNum);
			itemList.Add(info);
		}
	}
	
	//-------------------------------説明ボタン------------------------
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// InitView creates the end button with no handlers, so the owner supplies them here.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	//-------------------------------購入ボタン(はい)------------------------
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Texture 1 shows the pressed state.
		gui.ChangeTexture(1);
	}
	/// <summary>
	/// Restores texture 0 on release.
	/// </summary>
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	/// <summary>
	/// Restores texture 0 when the pointer leaves.
	/// </summary>
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	//-------------------------------リストタップ------------------------
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gd = AppFunc.Instance().getGameData();
		
		// Each touch starts a new gesture: pointer history and the tap guard are reset, and any
		// running momentum stops.
		pastX = Input.mousePosition.x;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.x;
		isInitTap = true;
		
		impact = 0;
		isImpact = false;
	}
	
	/// <summary>
	/// Release starts momentum in Update, using the impact left by the last drag frame.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui)
	{
		isImpact = true;

	}

	/// <summary>
	/// Opens the planting confirmation for the tapped seed. gui.id is the crop id set in setList.
	/// The tap is ignored after a drag, outside the scroll background, or when the pointer moved
	/// more than two tenths of the screen width since OnListDown.
	/// </summary>
	public void OnListTap (GUI3DTextureBase gui)
	{
		if(isDraged == false)
		{
			AppGameData gd = AppFunc.Instance().getGameData();
			AppUserData ud = AppFunc.Instance().getUserData();

			// リスト枠の外側ならタップしない
			if(this.parentScrollBG.transform.position.x - this.scrollBGWidth/2 >  Input.mousePosition.x - gd.m_screen_width/2 ||
			   this.parentScrollBG.transform.position.x + this.scrollBGWidth/2 <  Input.mousePosition.x - gd.m_screen_width/2)
			{
				return;
			}

			// タップ遅延対策
			if(Math.Abs(initTouchPos - Input.mousePosition.x) > gd.m_screen_width/10 * 2)
			{
				return;
			}

			SingletonAudio<SoundPlayer>.instance.playSE( "tap");
			CommonFunc.Instance().loadScreenIndicator( true );
			impact = 0;
			CommonFunc.Instance().debugLog (gui.id);
			
			parentBase.detailWnd.setActive(true);
			parentBase.SetSelectObjectId(gui.id);
			
			string tempStr = ("この作物を植えますか？\n" + "必要栽培スキル : " + AppFunc.Instance().getGameData().getCropData(gui.id).needStr);
			
			parentBase.detailWnd.setInfo(ItemKind.Crop, gui.id, gd.getCropData(gui.id).explanation, tempStr);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> buttonFuncYes;
			buttonFuncYes = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			buttonFuncYes.onDown = parentBase.detailWnd.OnBtnDown;
			buttonFuncYes.onExit = parentBase.detailWnd.OnBtnExit;
			buttonFuncYes.onUp = parentBase.detailWnd.OnBtnUp;
			// Yes plants through the Field of the field index stored by setInfo.
			buttonFuncYes.onUpAsButton = parentBase.farmColliders[selectField].GetComponent<Field>().OnPlantYes;
			parentBase.detailWnd.ChangeYesBtnFunc(buttonFuncYes);
			
			// The No handler plays the back sound and hides the detail window and miniMesWnd.
			buttonFuncYes.onUpAsButton = delegate (GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE( "back");
				parentBase.detailWnd.Hide();
				AppManager.GetAppManager().miniMesWnd.Hide();
			};
			parentBase.detailWnd.ChangeNoBtnFunc(buttonFuncYes);
			
			tempStr = string.Empty;
			bool flag = true;
			// Checks run in order, and the first failure sets the message. A couple-only crop on
			// an own farm, or a needStr above the user's str, hides yes and no and shows only the
			// end button.
			if(gd.m_selectFarmType == FarmType.Own && gd.getCropData(gui.id).coupleFarmOnlyFlag)
			{
				tempStr = ("カップル農園にしか植えられません");
				flag = false;
			}
			if(flag && gd.getCropData(gui.id).needStr > ud.m_user.str)
			{
				tempStr = ("栽培スキルが足りません");
				flag = false;
			}
			
			if(flag)
			{
				parentBase.detailWnd.wndCaution.GetComponent<GUI3DTextBase>().ChangeText(string.Empty);
				parentBase.detailWnd.yesBtn.SetActive(true);
				parentBase.detailWnd.noBtn.SetActive(true);
				parentBase.detailWnd.endBtn.SetActive(false);
			}
			else
			{
				parentBase.detailWnd.wndCaution.GetComponent<GUI3DTextBase>().ChangeText(tempStr);
				parentBase.detailWnd.yesBtn.SetActive(false);
				parentBase.detailWnd.noBtn.SetActive(false);
				parentBase.detailWnd.endBtn.SetActive(true);
			}
			parentBase.detailWnd.Rise();
		}
	}
	
	/// <summary>
	/// Scrolls listParent by the pointer's x change since the last frame, clamped so the list
	/// always covers the scroll window. It also updates the scroll marks and leaves this frame's
	/// delta in impact for momentum after release.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		AppGameData gd = AppFunc.Instance().getGameData();
		
		nowX = Input.mousePosition.x;

		float tempLimitL;
		if(listBase.Count > 0)
		{
			tempLimitL = listBase[0].transform.position.x - listBase[0].transform.localScale.x/2;	
		}
		else
		{
			tempLimitL = dragLmtLeft;
		}
		float tempLimitR;
		if(listBase.Count > 0)
		{
			tempLimitR = listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x/2;
		}
		else
		{
			tempLimitR = dragLmtRight;
		}
		
		// Example: dragLmtLeft -350, list left edge -350 and delta +20 give -350 >= -330 as false.
		// Because -350 < -330, moveX becomes 0 and the list stays at its left end.
		if(this.dragLmtLeft >= tempLimitL + (nowX-pastX) && this.dragLmtRight <= tempLimitR + (nowX-pastX))
		{
			moveX = this.listParent.transform.localPosition.x + (nowX-pastX);
			this.isDraged = true;
		}
		else
		{
			if(this.dragLmtLeft < tempLimitL + (nowX-pastX))
			{
				this.moveX = 0;
			}
			else
			{
				this.moveX = -this.scrollBtmTrans;
			}
		}

		this.listParent.transform.localPosition = new Vector3(moveX, this.listParent.transform.localPosition.y, this.listParent.transform.localPosition.z);

		// Any movement this frame counts as a drag, which blocks OnListTap.
		this.isDraged = (pastX != nowX);
		
		// 誤認タップ防止
		if(this.isInitTap)
		{
			float tempMoveDis;
			if(this.initTouchPos > nowX)
			{
				tempMoveDis = this.initTouchPos - nowX;
			}
			else
			{
				tempMoveDis = nowX - this.initTouchPos;
			}

			if(tempMoveDis < 10f)
			{
				this.isDraged = false;
			}
			else
			{
				this.isInitTap = false;
			}
		}
		
		this.impact = (nowX-pastX);
		
		// The same 30% insets as in Update decide when the scroll marks appear.
		if(listBase.Count > 0)
		{
			tempLimitL = listBase[0].transform.position.x - listBase[0].transform.localScale.x/2 + listBase[0].transform.localScale.x*0.3f;	
		}
		else
		{
			tempLimitL = dragLmtLeft;
		}
		if(listBase.Count > 0)
		{
			tempLimitR = listBase[listBase.Count-1].transform.position.x + listBase[listBase.Count-1].transform.localScale.x/2 - listBase[listBase.Count-1].transform.localScale.x*0.3f;
		}
		else
		{
			tempLimitR = dragLmtRight;
		}
		if(listBase.Count > 0)
		{
			if(this.dragLmtLeft >= tempLimitL || this.dragLmtRight <= tempLimitR)
			{
				if(this.dragLmtLeft < tempLimitL + (nowX-pastX))
				{
					this.scrollUpMark.SetActive(false);
				}
				else
				{
					this.scrollUpMark.SetActive(true);
				}
				
				if(this.dragLmtRight > tempLimitR + (nowX-pastX))
				{
					this.scrollDownMark.SetActive(false);
				}
				else
				{
					this.scrollDownMark.SetActive(true);
				}
			}
		}

		// The next drag frame measures its delta from here.
		pastX = nowX;
	}

}
