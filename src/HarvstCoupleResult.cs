/*
 * Builds and drives a pop-up panel that lists harvested crops three per page, with a headline for
 * the couple's income, page buttons, an end button and a hidden side panel, and handles two server
 * replies (crop sale and warehouse expansion). Instantiate adds the component and Init sizes the
 * backgrounds and creates the empty row lists, leaving the object inactive. setActive(true) runs
 * InitView to pack the textures and create every widget, and setActive(false) destroys them again.
 * setInfo and OnPage set the page state and call setList, which rebuilds the rows from
 * parentBase.cropHarvstInfoList. Rise and Hide only set the slide state, and Update moves the
 * object each frame and tears the view down once it has slid away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Widget references are public read-only properties, so callers such as parentBase can read them
/// while only this class reassigns them.
/// </summary>
public class HarvstCoupleResult : MonoBehaviour {

	public MainFarmBase parentBase { get; private set; }

	public GameObject GUI { get; private set; }
	public GameObject listParent { get; private set; }
	public GameObject endBtn{ get; private set; }
	public GameObject prevBtn{ get; private set; }
	public GameObject nextBtn{ get; private set; }
	public GameObject title{ get; private set; }
	public GameObject explainText{ get; private set; }
	public GameObject cautionText{ get; private set; }
	public GameObject pageText{ get; private set; }
	public GameObject explainText00{ get; private set; }

	public GameObject eventHarvestIcon{ get; private set; }
	public GameObject eventHarvesttext{ get; private set; }

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// These are fractions of the screen size, and Init multiplies them by m_screenRect in place.
	/// On a 1080-wide screen 0.45962 becomes about 496.4 units, so a second Init call would scale
	/// the values again.
	/// </summary>
	public float popBGWidth = 0.45962f;
	public float popBGHeight = 0.79791f;

	public List<GameObject> popBGsSUB;
	public GameObject parentPopBGSUB;
	public Material matPopBGSUB;
	/// <summary>
	/// The side panel uses the same scheme, and InitView places it against the main panel's right
	/// edge.
	/// </summary>
	public float popBGWidthSUB = 0.29962f;
	public float popBGHeightSUB = 0.25791f;

	/// <summary>
	/// This is the number of rows per page: setList stops after this many, and setInfo divides the
	/// crop count by it to get maxPageNum.
	/// </summary>
	public const int listMax = 3;

	public bool		initCreateFlag = true;
	public List<GameObject>	listBase { get; private set; }
	public List<GameObject>	listName { get; private set; }
	public List<GameObject>	listNum { get; private set; }
	public List<GameObject>	listRank { get; private set; }
	public List<GameObject>	listInfo { get; private set; }

	/// <summary>
	/// This is the slide state read by Update. isAnime gates movement, dirAnime is 1 for rising and
	/// -1 for hiding, and moveY is the step added to y each frame.
	/// </summary>
	public bool isAnime      { get; private set; }
	public int dirAnime        { get; private set; }
	public float moveY { get; private set; }
	/// <summary>
	/// This y offset puts the panel below the view: -(popBGHeight + m_screen_height) / 2, so 800
	/// and 1920 give -1360. SetInitPosition moves by it, and Update ends the hide slide when y
	/// reaches it.
	/// </summary>
	public float initPosY { get; private set; }
	public float consMoveY;

	public GameObject CurtainDefault3D { get; private set; }

	// テクスチャ
	public string[] textureImagePaths;
	
	// テクスチャ
	public Texture2D[] texBase;
	/// <summary>
	/// InitView packs texBase into this atlas, and rectUVs[i] is the region of textureImagePaths[i]
	/// inside it, so the path indices double as UV indices.
	/// </summary>
	public Texture2D texMain;
	public Rect[] rectUVs;
	
	// マテリアル
	public Material baseMaterial;
	public Material baseTextMaterial;

	/// <summary>
	/// nowPageNum is zero-based and maxPageNum is the page count from setInfo, so valid pages run
	/// from 0 to maxPageNum - 1.
	/// </summary>
	public int nowPageNum;
	public int maxPageNum;

	/// <summary>
	/// Creates a GameObject under parent.GUI, adds this component and runs Init. The returned
	/// component stays inactive and has no widgets until setActive(true) is called.
	/// </summary>
	public static HarvstCoupleResult Instantiate(MainFarmBase parent)
	{
		GameObject obj = new GameObject ("HarvstCoupleResult");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<HarvstCoupleResult> ();
		obj.GetComponent<HarvstCoupleResult> ().Init (parent);
		return obj.GetComponent<HarvstCoupleResult> ();
	}

	/// <summary>
	/// Must run once before anything else, because it scales the background sizes and allocates the
	/// row lists that setList clears and fills.
	/// </summary>
	public void Init(MainFarmBase parent)
	{
		parentBase = parent;

		// 移動量定数
		consMoveY = 100f;

		// 白背景作成
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

		popBGWidthSUB *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeightSUB *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGsSUB = new List<GameObject>();

		AppGameData appGameData = AppFunc.Instance().getGameData();

		// 単一のリスト
		listBase = new List<GameObject>();
		listName = new List<GameObject> ();
		listNum = new List<GameObject>();
		listRank = new List<GameObject>();
		listInfo = new List<GameObject>();

		// The object stays hidden here because no widgets exist yet; InitView creates them later.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Unity calls this when the object is destroyed. It frees the atlas and materials, then reuses
	/// setActive(false) to destroy the widget hierarchy as well.
	/// </summary>
	public void OnDestroy () {
		UnityEngine.Object.Destroy(texMain);
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// Activating builds the whole view through InitView. Deactivating destroys the atlas, the
	/// materials and the root objects made there, so every later activation rebuilds everything
	/// from scratch.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(!isActive)
		{
			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);

			// Destroying these root objects also removes their children, which is how the rows,
			// buttons and texts disappear without being destroyed one by one.
			UnityEngine.Object.Destroy(listParent);
			UnityEngine.Object.Destroy(parentPopBG);
			UnityEngine.Object.Destroy(matPopBG);
			UnityEngine.Object.Destroy(parentPopBGSUB);
			UnityEngine.Object.Destroy(matPopBGSUB);
			UnityEngine.Object.Destroy(GUI);
			UnityEngine.Object.Destroy(CurtainDefault3D);
		}else
		{
			InitView();

			// Unloads assets left unreferenced after InitView cleared texBase, then hides the
			// loading indicator.
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Called from setActive(true). Resets paging, creates the root objects and packs the textures
	/// into one atlas. Each widget is then placed by moving it to the panel's lower-left corner and
	/// offsetting it by fractions of the panel size.
	/// </summary>
	public void InitView()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseDelegateText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegateTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 pos = new Vector3(0.0f,0.0f,0.0f);
		
		// 初期化
		nowPageNum = 0;
		
		// Every widget ends up under GUI, either directly or through listParent, parentPopBG or
		// parentPopBGSUB, so destroying GUI in setActive(false) clears the view.
		GUI = new GameObject ("GUI");
		GUI.transform.parent = base.transform;
		
		listParent = new GameObject ("List");
		listParent.transform.parent = GUI.transform;
		
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		parentPopBGSUB = new GameObject ("parentPopBGSUB");
		parentPopBGSUB.transform.parent = GUI.transform;
		
		
		initCreateFlag = false;
		
		// パスに基づいたテクスチャの読み込み
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			
			"Image/GUI/Button/button_183_0",
			"Image/GUI/Button/button_183_1",	
			"Image/GUI/Button/button_199_0",
			"Image/GUI/Button/button_199_1",
			"Image/GUI/Button/button_203_0",
			"Image/GUI/Button/button_203_1",	
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_141_0",	
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_142_0",		
			
			"Image/GUI/Parts/parts_069",				// 12:リストのベース
			"Image/GUI/Parts/parts_070",				// 13:タイトルのベース
			"Image/GUI/Icon/icon_034",				// 14:ハーベストイベアイコン
		};
		
		// Each path is loaded from Resources into the same index, so index n means the same image
		// in texBase, textureImagePaths and later rectUVs.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// テクスチャの結合
		// テクスチャを格納するインスタンスを作成
		texMain = new Texture2D(0, 0);
		// テクスチャの結合
		// PackTextures メソッドの戻り値は結合したテクスチャの占有領域・座標を表す矩形 (Rect) の配列となる
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);
		
		// マテリアルを作る（シェーダを選んで結合済みのテクスチャを指定する）
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		// The atlas was packed above with 1 pixel of padding and a 4096 maximum size, and the
		// material gets a white, fully opaque colour.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1f, 1f, 1f, 1f);
		
		// The source textures are only needed to build the atlas. Their references are dropped and
		// GC.Collect is forced so that Resources.UnloadUnusedAssets in setActive can release them.
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = null;
		}
		System.GC.Collect ();
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		
		// The main panel is a nine-slice window made from the "window_029" pop texture at
		// popBGWidth × popBGHeight. It is then positioned through setGUI3DPosition with 0.5, 0.5
		// and z -5.
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_029"], textureData.popTexture["window_029"] , popBGWidth, popBGHeight, 10, 1.0f
		                                            , popBGs, textureData.popRcUvs["window_029"], parentPopBG, appGameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, mouseDelegateTexture);
		// y=0.125fくらい開けたほうがいい
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f
		                                                                      , -5.0f));
		
		matPopBGSUB = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_029"], textureData.popTexture["window_029"] , popBGWidthSUB, popBGHeightSUB, 10, 1.0f
		                                            , popBGsSUB, textureData.popRcUvs["window_029"], parentPopBGSUB, appGameData.m_ScaleGUI, matPopBGSUB, FilterMode.Bilinear, false, mouseDelegateTexture);
		// y=0.125fくらい開けたほうがいい
		parentPopBGSUB.transform.position = parentPopBG.transform.position;
		
		// These offsets put the side panel beside the main one with their top edges aligned,
		// taking both as centred on their positions. Widths 500 and 300 give ox = 250 + 150 = 400,
		// and heights 800 and 260 give oy = 400 - 130 = 270.
		float ox = (popBGWidth / 2.0f) + (popBGWidthSUB / 2.0f);
		float oy = (popBGHeight / 2.0f) - (popBGHeightSUB / 2.0f);
		parentPopBGSUB.transform.Translate(ox,oy, 0.0f);
		// The side panel starts hidden, and setInfo hides it again together with the event icon
		// and its text.
		parentPopBGSUB.SetActive(false);
		
		Rect[] rects2 = new Rect[1];
		int[] numbers2 = new int[1];
		numbers2 = new int[]{0};
		rects2 = CommonFunc.Instance().getGUI3DRectArray (rectUVs, numbers2);
		// Built from atlas slot 0 and then deactivated. Its renderer's shared material is read
		// back into baseMaterial below, so later widgets are created with that same material.
		nullpopBG = GUI3DTextureBase.Instantiate (0, new Vector3 (0.0f, 0.0f, 0.0f), rects2, textureImagePaths[numbers2[0]],
		                                          baseMaterial,appGameData.m_ScaleGUI,
		                                          mouseDelegateTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		nullpopBG.SetActive (false);
		
		// 背景の暗幕
		numbers2 = new int[]{1};
		// Slot 1 is the dark curtain behind the panel. getScreenCurtain supplies its scale, and it
		// is shifted 0.00001 along z from the panel's z, while the panel's content uses -0.0001.
		rects2 = CommonFunc.Instance().getGUI3DRectArray (rectUVs, numbers2);
		CurtainDefault3D = GUI3DTextureBase.Instantiate (0, new Vector3 (0.0f, 0.0f, 0.0f), rects2, textureImagePaths[numbers2[0]],
		                                                 baseMaterial,appGameData.m_ScaleGUI,
		                                                 mouseDelegateTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		CurtainDefault3D.layer = 10;
		
		// Shared starting position for the widgets below: z is 0.0001 less than the panel's, and
		// each widget's x and y are set by its own Translate calls.
		pos = new Vector3(0.0f,0.0f , parentPopBG.transform.position.z - 0.0001f);
		
		numbers2 = new int[]{13};
		rects2 = CommonFunc.Instance().getGUI3DRectArray (rectUVs, numbers2);
		title = GUI3DTextureBase.Instantiate (0, pos, rects2, textureImagePaths[numbers2[0]],
		                                            baseMaterial,appGameData.m_ScaleGUI,
		                                            mouseDelegateTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// The title first moves back by half the panel size, then forward by fractions of it. With
		// H = 800 the net vertical offset is -400 + 760 = 360 from its start, near the top. The
		// same two-step pattern places the other widgets.
		title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f , 0.0f);
		float ax = popBGWidth  * 0.5f;
		float ay = popBGHeight  * 0.95f;
		title.transform.Translate(ax, ay , 0.0f);
		title.transform.parent = GUI.transform;
		title.layer = 10;
		((MeshCollider)title.GetComponent("MeshCollider")).enabled = false;
		
		// 説明文
		string str = "カップル農園での収入は夫婦で折半です\n"
			+ "999999999マリーを獲得しました";
		// The number here is placeholder text, and setInfo replaces it with the real sale amount
		// through ChangeText.
		explainText00 = GUI3DTextBase.Instantiate(0, str , pos, TextAnchor.UpperCenter, TextAlignment.Center, 42, Color.black, mouseDelegateText, baseTextMaterial);
		explainText00.transform.position = parentPopBG.transform.position;
		explainText00.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f , -0.0001f);
		ax = popBGWidth * 0.5f;
		ay = popBGHeight * 0.88f;
		explainText00.transform.Translate(ax, ay , 0.0f);
		explainText00.transform.parent = GUI.transform;
		explainText00.layer = 10;
		((MeshCollider)explainText00.GetComponent("MeshCollider")).enabled = false;
		// The material held by this first text's renderer is captured here and given to every
		// later text. setActive(false) destroys whatever baseTextMaterial refers to.
		baseTextMaterial = explainText00.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		
		
		// ボタン系
		mouseDelegateTexture.onDown = this.OnBtnDown;
		mouseDelegateTexture.onUp = this.OnBtnUp;
		mouseDelegateTexture.onExit = this.OnBtnExit;
		
		numbers2 = new int[]{2, 3};
		rects2 = CommonFunc.Instance().getGUI3DRectArray (rectUVs, numbers2);
		// Slots 2 and 3 give the end button two images: OnBtnDown shows texture 1, and OnBtnUp and
		// OnBtnExit show texture 0. What a click does is supplied later through ChangeEndBtnFunc.
		endBtn = GUI3DTextureBase.Instantiate (0, pos, rects2, textureImagePaths[numbers2[0]],
		                                           baseMaterial,appGameData.m_ScaleGUI,
		                                           mouseDelegateTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		endBtn.transform.Translate(new Vector3( -popBGWidth / 2.0f, -popBGHeight / 2.0f , 0.0f ) );
		ax = popBGWidth * 0.5f;
		ay = popBGHeight * 0.12f;
		endBtn.transform.Translate( new Vector3( ax , ay , 0.0f ) );
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;
		
		// ページ遷移
		mouseDelegateTexture.onUpAsButton = this.OnPage;
		numbers2 = new int[]{8, 9};
		rects2 = CommonFunc.Instance().getGUI3DRectArray (rectUVs, numbers2);
		// prevBtn is created with id 0 and nextBtn with id 1, and OnPage uses gui.id to choose the
		// direction, so these ids must stay as they are.
		prevBtn = GUI3DTextureBase.Instantiate (0, pos, rects2, textureImagePaths[numbers2[0]],
		                                            baseMaterial,appGameData.m_ScaleGUI,
		                                            mouseDelegateTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		prevBtn.transform.Translate(new Vector3( -popBGWidth / 2.0f, -popBGHeight / 2.0f , 0.0f ) );
		// The page buttons sit at 30% of the height, at 30% and 70% of the width, on either side
		// of pageText at 50%.
		ax = popBGWidth * 0.3f;
		ay = popBGHeight * 0.3f;
		prevBtn.transform.Translate( new Vector3( ax , ay , 0.0f ) );
		prevBtn.transform.parent = GUI.transform;
		prevBtn.layer = 10;
		
		numbers2 = new int[]{10, 11};
		rects2 = CommonFunc.Instance().getGUI3DRectArray (rectUVs, numbers2);
		nextBtn = GUI3DTextureBase.Instantiate (1, pos, rects2, textureImagePaths[numbers2[0]],
		                                            baseMaterial,appGameData.m_ScaleGUI,
		                                            mouseDelegateTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nextBtn.transform.Translate(new Vector3( -popBGWidth / 2.0f, -popBGHeight / 2.0f , 0.0f ) );
		ax = popBGWidth * 0.7f;
		ay = popBGHeight * 0.3f;
		nextBtn.transform.Translate( new Vector3( ax , ay , 0.0f ) );
		nextBtn.transform.parent = GUI.transform;
		nextBtn.layer = 10;
		mouseDelegateTexture.onUpAsButton = null;
		
		// ページ表記
		str = nowPageNum.ToString() + "/" + maxPageNum.ToString();
		// The initial label uses the zero-based nowPageNum, and setList overwrites it with the
		// one-based form.
		pageText = GUI3DTextBase.Instantiate(0, str , pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, mouseDelegateText, baseTextMaterial);
		pageText.transform.position = parentPopBG.transform.position;
		pageText.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f , -0.0001f);
		ax = popBGWidth * 0.5f;
		ay = popBGHeight * 0.3f;
		pageText.transform.Translate(ax, ay , 0.0f);
		pageText.transform.parent = GUI.transform;
		pageText.layer = 10;
		
		// 説明文
		str = "作物を全て売却しました";
		// getRequestCropSale calls SetActive(true) on this red line after a successful sale.
		explainText = GUI3DTextBase.Instantiate(0, str , pos, TextAnchor.UpperCenter, TextAlignment.Center, 44, Color.red, mouseDelegateText, baseTextMaterial);
		explainText.transform.position = parentPopBG.transform.position;
		explainText.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f , -0.0001f);
		ax = popBGWidth * 0.5f;
		ay = popBGHeight * 0.25f;
		explainText.transform.Translate(ax, ay , 0.0f);
		explainText.transform.parent = GUI.transform;
		explainText.layer = 10;
		((MeshCollider)explainText.GetComponent("MeshCollider")).enabled = false;
		
		mouseDelegateTexture.onDown = null;
		mouseDelegateTexture.onUp = null;
		mouseDelegateTexture.onExit = null;
		mouseDelegateTexture.onUpAsButton = null;
		
		numbers2 = new int[]{14};
		rects2 = CommonFunc.Instance().getGUI3DRectArray (rectUVs, numbers2);
		// Slot 14 is the event icon. It is placed inside the side panel and starts hidden, like
		// its text.
		eventHarvestIcon = GUI3DTextureBase.Instantiate (0, pos, rects2, textureImagePaths[numbers2[0]],
		                                               baseMaterial,appGameData.m_ScaleGUI,
		                                               mouseDelegateTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		eventHarvestIcon.transform.position = parentPopBGSUB.transform.position;
		eventHarvestIcon.transform.Translate(-popBGWidthSUB / 2.0f, -popBGHeightSUB / 2.0f , -0.0001f);
		ay = popBGHeightSUB * 0.3f;
		ax = popBGHeightSUB * 0.5f;
		eventHarvestIcon.transform.Translate(ay, ax , 0.0f);
		eventHarvestIcon.transform.parent = GUI.transform;
		eventHarvestIcon.layer = 10;
		((MeshCollider)eventHarvestIcon.GetComponent("MeshCollider")).enabled = false;
		
		eventHarvestIcon.SetActive (false);
		

		str = string.Empty;
		eventHarvesttext = GUI3DTextBase.Instantiate(0, str , pos, TextAnchor.MiddleLeft, TextAlignment.Left, 44, Color.black, mouseDelegateText, baseTextMaterial);
		eventHarvesttext.transform.position = eventHarvestIcon.transform.position;
		// The text starts half the icon's x scale to the right of the icon's position and is
		// anchored MiddleLeft, so it begins beside the icon.
		ax = eventHarvestIcon.transform.localScale.x * 0.5f;
		ay = 0.0f;
		eventHarvesttext.transform.Translate(ax, ay , 0.0f);
		eventHarvesttext.transform.parent = GUI.transform;
		eventHarvesttext.layer = 10;
		((MeshCollider)eventHarvesttext.GetComponent("MeshCollider")).enabled = false;
		
		eventHarvesttext.SetActive (false);
		
		// 表示位置
		initPosY = -(popBGHeight + appGameData.m_screen_height) / 2.0f;
		

	}

	/// <summary>
	/// Rebuilds the rows of the current page. The old rows are released, the page label and buttons
	/// are updated from nowPageNum and maxPageNum, and up to listMax entries starting at nowPageNum
	/// × listMax are created. InitView must have run first.
	/// </summary>
	public void setList()
	{
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseDelegateText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegateTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 pos = new Vector3(0.0f,0.0f,0.0f);

		string str;
		float x,y;
		Rect[] rects2 = new Rect[1];
		int[] numbers2;
		GameObject obj;

		int cnt = 0;

		// The text placement below reads listBase[cnt] with cnt counting from 0. It therefore
		// relies on listBase holding only this page's rows once these calls return.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listNum);
		CommonFunc.Instance ().parenrCancelArray (listRank);
		CommonFunc.Instance ().parenrCancelArray (listInfo);
		
		listParent.transform.position = new Vector3(0.0f, 0.0f , 0.0f);
		listParent.transform.localPosition = new Vector3(0.0f, 0.0f , 0.0f);

		pos = new Vector3(0.0f,0.0f , parentPopBG.transform.position.z - 0.0001f);

		// The label is one-based, so nowPageNum 1 with 3 pages shows "2/3". An empty crop list
		// shows "0/0", and that label is hidden below because maxPageNum is 0.
		str = (nowPageNum + 1).ToString();
		if(parentBase.cropHarvstInfoList.Count <= 0)
		{
			str = "0";
		}
		str += "/"+ maxPageNum.ToString();
		pageText.GetComponent<GUI3DTextBase>().ChangeText( str );

		// prevBtn appears only when there are several pages and the current page is not the first.
		if(maxPageNum > 1)
		{
			if(nowPageNum > 0)
			{
				prevBtn.SetActive (true);
			}else
			{
				prevBtn.SetActive (false);
			}
		}else
		{
			prevBtn.SetActive (false);
		}

		if(maxPageNum > 1)
		{
			// Next is hidden on the last page: with maxPageNum 3 and nowPageNum 2, 3 - (2 + 1) =
			// 0.
			if(maxPageNum - (nowPageNum + 1) <= 0)
			{
				nextBtn.SetActive (false);
			}else
			{
				nextBtn.SetActive (true);
			}
		}else
		{
			nextBtn.SetActive (false);
		}

		if(maxPageNum <= 0)
		{
			pageText.SetActive (false);
		}else
		{
			pageText.SetActive (true);
		}

		// The loop starts at the first entry of the current page. Page 1 starts at index 3, and
		// the break after listMax rows stops it after index 5.
		for(int i = (nowPageNum * listMax);i < parentBase.cropHarvstInfoList.Count ;i++ )
		{
			AppCrop crop = appGameData.getCropData(parentBase.cropHarvstInfoList[i].id);

			// 0xc is index 12 of textureImagePaths, the row background.
			numbers2 = new int[]{0xc};
			rects2 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers2);
			
			// Each row base uses the crop index i as its id and gets a fresh delegate, and its
			// collider is disabled further down.
			obj = GUI3DTextureBase.Instantiate(i, pos, rects2, textureImagePaths [numbers2 [0]], baseMaterial,appGameData.m_ScaleGUI,new GUIDefine.OnMouseDelegate<GUI3DTextureBase>(), GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			obj.transform.position = parentPopBG.transform.position;
			obj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			x = popBGWidth * 0.5f;
			y = popBGHeight * 0.7f;
			obj.transform.Translate(x, y , 0.0f);
			// Each row's height is cut to 80%. The row then moves down by that reduced height
			// times its position on the page, so rows stack without gaps: row 2 sits two
			// row-heights below row 0.
			obj.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y * 0.8f, obj.transform.localScale.z);
			x = 0.0f;
			y = -obj.transform.localScale.y * cnt;
			obj.transform.Translate(x, y , 0.0f);
			obj.layer = 10;
			((MeshCollider)obj.GetComponent("MeshCollider")).enabled = false;
			
			obj.transform.parent = listParent.transform;
			
			listBase.Add(obj);
			
			// 作物名
			str = crop.name;
			
			// Row texts are placed from the row's lower-left corner. Left-aligned texts sit at 5%
			// and right-aligned at 95% of the row's width, on an upper line at 75% or a lower line
			// at 25% of its height.
			obj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 42, Color.black, mouseDelegateText, baseTextMaterial);
			obj.transform.position = listBase[cnt].transform.position;
			obj.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
			x = listBase[cnt].transform.localScale.x * 0.05f;
			y = listBase[cnt].transform.localScale.y * 0.75f;
			obj.transform.Translate(x, y , -0.0001f);
			obj.layer = 10;
			((MeshCollider)obj.GetComponent("MeshCollider")).enabled = false;
			
			obj.transform.parent = listParent.transform;
			listNum.Add(obj);
			
			str = "ランク "+parentBase.cropHarvstInfoList[i].rank.ToString();
			obj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleRight, TextAlignment.Right, 42, Color.black, mouseDelegateText, baseTextMaterial);
			obj.transform.position = listBase[cnt].transform.position;
			obj.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
			x = listBase[cnt].transform.localScale.x * 0.95f;
			y = listBase[cnt].transform.localScale.y * 0.75f;
			obj.transform.Translate(x, y , -0.0001f);
			obj.layer = 10;
			((MeshCollider)obj.GetComponent("MeshCollider")).enabled = false;
			
			obj.transform.parent = listParent.transform;
			listName.Add(obj);
			
			str = parentBase.cropHarvstInfoList[i].num.ToString() +"個";;
			obj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 42, Color.black, mouseDelegateText, baseTextMaterial);
			obj.transform.position = listBase[cnt].transform.position;
			obj.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
			x = listBase[cnt].transform.localScale.x * 0.05f;
			y = listBase[cnt].transform.localScale.y * 0.25f;
			obj.transform.Translate(x, y , -0.0001f);
			obj.layer = 10;
			((MeshCollider)obj.GetComponent("MeshCollider")).enabled = false;
			
			obj.transform.parent = listParent.transform;
			listNum.Add(obj);
			
			
			str = string.Empty;
			// A count of 0 or less takes priority over any sold value, -1 in sold means the crops
			// went to the warehouse, and any other value is shown as the sale price.
			if(parentBase.cropHarvstInfoList[i].num <= 0)
			{
				str += "収穫なし";
			}else
			if(parentBase.cropHarvstInfoList[i].sold == -1)
			{
				str += "倉庫へ運ばれました";
			}else
			{
				str += parentBase.cropHarvstInfoList[i].sold.ToString() + "マリーで売却";
			}
			obj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleRight, TextAlignment.Right, 42, Color.black, mouseDelegateText, baseTextMaterial);
			obj.transform.position = listBase[cnt].transform.position;
			obj.transform.Translate(-listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f);
			x = listBase[cnt].transform.localScale.x * 0.95f;
			y = listBase[cnt].transform.localScale.y * 0.25f;
			obj.transform.Translate(x, y , -0.0001f);
			obj.layer = 10;
			((MeshCollider)obj.GetComponent("MeshCollider")).enabled = false;
			
			obj.transform.parent = listParent.transform;
			listInfo.Add(obj);

			cnt ++;
			
			if(cnt >= listMax)
			{
				break;
			}
		}
		
		// Ends by hiding the loading indicator and the load mask; the indicator was shown at the
		// start of the method.
		Resources.UnloadUnusedAssets();

		CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
		AppManager.GetAppManager ().loadMaskActive (false);
	}

	// 文章等、設定
	public void setInfo(int sale)
	{
		// Must run after InitView. It resets to page 0, computes maxPageNum, writes the headline
		// with sale, rebuilds the list, and then builds the bonus lines from server time.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		string str = string.Empty;

		CommonFunc.Instance ().debugLog (sale);
		
		//ページ数の計算
		nowPageNum = 0;
		// maxPageNum is the ceiling of count / listMax: 7 crops give ceil(7 / 3) = 3 pages, 6 give
		// 2, and 0 give 0.
		maxPageNum = (int)System.Math.Ceiling((double)parentBase.cropHarvstInfoList.Count/(double)listMax);

		str = "カップル農園での収入は夫婦で折半です\n"
			+ sale.ToString() + "マリーを獲得しました";

		explainText00.GetComponent<GUI3DTextBase>().ChangeText(str);

		setList ();

		// The bonus checks below compare against the server request time, not the device clock.
		System.DateTime serverTime = CommonFunc.Instance ().getServerRequestTime ();

		str = string.Empty;

		System.DateTime setTime, endTime;
		
		int bonusNum = 0;
		int totalRate = 0;

		// Rates are summed in thousandths. A rate of 300 plus an active event rate of 200 gives
		// 500, written as 500 / 1000 + 1 = 1.5 times.
		if (appUserData.m_harvestUpRate > 0) 
		{
			totalRate += appUserData.m_harvestUpRate;
		}

		endTime = CommonFunc.Instance ().setDateTime (appUserData.m_eventHarvestUpExpiry, false);
		// The event rate counts only while server time is strictly before its expiry.
		if (appUserData.m_eventHarvestUpRate > 0) 
		{
			if(serverTime < endTime)
			{
				totalRate += appUserData.m_eventHarvestUpRate;
			}
		}

		if (totalRate > 0)
		{
			if(bonusNum > 0)
			{
				str += "\n";
			}
			str += "収穫量" + ((float)((float)(totalRate) / 1000.0f) + 1.0f).ToString() + "倍";
			bonusNum ++;
		}

		// Each AEHarvest event in effect, with both stDttm and edDttm inclusive, adds a multiplier
		// line of param0 / 100, so 150 gives 1.5.
		foreach(EventInfo info in appGameData.m_eventInfo)
		{
			if(info.kind == EventKind.AEHarvest)
			{
				setTime = CommonFunc.Instance ().setDateTime (info.stDttm, false);
				endTime = CommonFunc.Instance ().setDateTime (info.edDttm, false);
				
				if(setTime <= serverTime)
				{
					if(endTime >= serverTime)
					{
						// bonusNum counts the lines already added, so each later line is preceded
						// by a newline.
						if(bonusNum > 0)
						{
							str += "\n";
						}
						str += "経験値" + ((float)((float)(info.param0) / 100.0f)).ToString() + "倍";
						bonusNum ++;
					}
				}
			}
		}

		// Adds a fixed "+1" line while server time is before m_divorceBonusExpiry.
		endTime = CommonFunc.Instance ().setDateTime (appUserData.m_divorceBonusExpiry, false);
		if (serverTime < endTime)
		{
			if(bonusNum > 0)
			{
				str += "\n";
			}
			str += "収穫量＋1";
			bonusNum ++;
		}

		parentPopBGSUB.SetActive (false);
		eventHarvestIcon.SetActive (false);
		eventHarvesttext.SetActive (false);
	}
	
	/// <summary>
	/// Handles both page buttons. Id 0 steps back and id 1 steps forward, clamped to
	/// 0..maxPageNum-1, then the rows are rebuilt. Pressing next on the last of 3 pages gives 3,
	/// which is clamped back to 2.
	/// </summary>
	public void OnPage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		// Resets the pressed button to texture 0, the same image OnBtnUp uses.
		gui.ChangeTexture(0);
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		
		
		switch(gui.id)
		{
		case 0:
			nowPageNum --;
			if(nowPageNum < 0)
			{
				nowPageNum = 0;
			}
			break;
		case 1:
			nowPageNum ++;
			if(nowPageNum + 1 > maxPageNum)
			{
				nowPageNum = maxPageNum - 1;
			}
			break;
		}
		
		
		
		setList();
	}

	/// <summary>
	/// Callers supply the end button's action here, since InitView gives it only the press, release
	/// and exit texture handlers.
	/// </summary>
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	/// <summary>
	/// Gives press feedback: texture 1 is shown while the button is held, and OnBtnUp and OnBtnExit
	/// switch back to texture 0.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture (1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
	}

	// スライドアニメ
	public void Rise()
	{
		// Shows the curtain, moves the object by initPosY and activates it. It then starts an
		// upward slide of consMoveY (100) units per frame, which Update stops once y passes 0.
		CurtainDefault3D.SetActive (true);

		// 初期座標位置
		SetInitPosition ();
		
		// 表示
		gameObject.SetActive (true);
		
		// いずれかが押された
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;

		AppManager.GetAppManager ().loadMaskActive (false);


	}
	
	// スライドアニメ
	public void Hide()
	{
		// Starts the downward slide. If the rise is still running (moveY positive), the step
		// becomes -100 × m_screenGUIRect.height × 5 per frame. After a finished rise, Update has
		// already set that value.
		parentBase.shortMenu.shortMenuActive (true, false);

		if(moveY > 0.0f)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		// いずれかが押された
		dirAnime = -1;
		isAnime = true;

	}

	public void SetInitPosition()
	{
		// Translate is relative, so this expects the object at y 0. Update resets the position to
		// 0 at the end of both slides.
		gameObject.transform.Translate (0f,initPosY,0.0f);
	}

	// アニメーション.Updateで行ったほうがなめらかに表示される
	void Update()
	{
		// Moves the object by moveY each frame while isAnime is set. On a rise, once y passes 0 it
		// snaps to 0 and sets moveY for hiding. On a hide, once y reaches initPosY it tears the
		// view down and resets the position.
		if(isAnime)
		{
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0f, moveY, 0f);
			
			switch(dirAnime)
			{
				// 表示
			case 1:
				if(moveY > 0.0f)
				{
					// Starting from 0 with initPosY -1360 and steps of 100, y reaches -60 after 13
					// frames and 40 on the 14th, which triggers the snap.
					if(gameObject.transform.position.y > 0.0f)
					{
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
				// 非表示
			case -1:
				if(gameObject.transform.position.y <= initPosY)
				{
					// インジケータの終了
					CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
					
					
					moveY = consMoveY * appGameData.m_screenGUIRect.height;
					isAnime = false;
					
					// The view is destroyed here, so showing the panel again requires
					// setActive(true) and setInfo before Rise.
					setActive (false);
					gameObject.SetActive (false);
					CurtainDefault3D.SetActive (false);
					
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			}
			
		}
	}

	/// <summary>
	/// Callback for the crop sale request. On code 0 it copies each sold price onto the matching
	/// harvest entry and redraws the list. Any other code opens the error window, whose button
	/// reloads the MainFarm scene.
	/// </summary>
	public void getRequestCropSale(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog ("RequestCropSale");
		
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {

			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			AppGameData appGameData = AppFunc.Instance().getGameData();
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			CommonFunc.Instance().debugLog ("RequestCropSale ok");
			
			IDictionary res = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			int sum = 0;
			if(res.Contains("sum") && res["sum"] != null)
			{
				// int.Parse throws on text that is not an integer, so a malformed "sum" stops the
				// handler here.
				sum = int.Parse(res["sum"].ToString());
			}

			List<CropSellInfo> sold = new List<CropSellInfo>();
			if(res.Contains("sold") && res["sold"] != null)
			{
				IList soldList = (IList)res["sold"];
				appGameData.setCropSellInfo(ref sold, soldList);
			}

			nowPageNum = 0;
			// Each sold entry is matched on both id and rank, and only the first matching harvest
			// entry takes the price. nowPageNum was reset above so the redrawn list starts at page
			// 0.
			foreach (CropSellInfo info in sold) 
			{
				for(int i = 0; i < parentBase.cropHarvstInfoList.Count ;i ++)
				{
					if(info.id != parentBase.cropHarvstInfoList[i].id)
					{
						continue;
					}

					if(info.rank != parentBase.cropHarvstInfoList[i].rank)
					{
						continue;
					}

					parentBase.cropHarvstInfoList[i].sold = info.price;
					break;
				}
			}
			setList ();

			explainText.SetActive (true);

		}else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegateTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			string str = string.Empty;
			// Codes 1 to 3 get specific messages, and any other non-zero code gets the generic
			// sale error text.
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) 
			{
				case 1:
					str = "売れる作物がありません";
					break;
				case 2:
					str = "所持数以上の数が指定されています";
					break;
				case 3:
					str = "売れたものがありませんでした";
					break;
				default:
					str = "作物売却エラーが発生しました";
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			
			// Dismissing the error also leaves this screen by reloading MainFarm.
			mouseDelegateTexture.onUpAsButton = (GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("MainFarm", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseDelegateTexture);
			
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}

	/// <summary>
	/// Callback for the warehouse expansion request. On code 0 it stores ex_cap_step, closes the
	/// expansion window, returns parentBase to baseScene and shows a short white message. Otherwise
	/// it shows an error whose button closes the same window and reloads MainFarm.
	/// </summary>
	public void getRequestAddWarehouse(ApiRequest.Result result)
	{
		CommonFunc.Instance ().debugLog ("RequestAddWarehouse");
		
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}

		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			CommonFunc.Instance ().debugLog ("RequestAddWarehouse ok");
			
			IDictionary res = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			if(res.Contains("ex_cap_step") && res["ex_cap_step"] != null)
			{
				AppFunc.Instance().getUserData().m_house.setWarehouseCapStep(int.Parse(res["ex_cap_step"].ToString()));
			}
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
			parentBase.shortMenu.shortMenuActive(true, false);
			parentBase.addWarehouseWnd.Hide();
			parentBase.SetTouchEnable(false);
			
			parentBase.scene = parentBase.baseScene;
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("倉庫を拡張しました");
			AppManager.GetAppManager().miniMesWnd.Rise(10f);
			
			
		}else
		{
			
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegateTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string str = string.Empty;
			// Codes 2 and 3 have specific messages, while code 1 and all others fall through to
			// the generic expansion error.
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) 
			{
			case 2:
				str = "農園レベルが足りません";
				break;
			case 3:
				str = "ダイヤが足りません";
				break;
			default:
				str = "倉庫拡張エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			
			mouseDelegateTexture.onUpAsButton = (GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				parentBase.shortMenu.shortMenuActive(true, false);
				parentBase.addWarehouseWnd.Hide();
				parentBase.SetTouchEnable(false);
				
				CommonFunc.Instance().changeScene("MainFarm", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseDelegateTexture);
			
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
		
		
		
	}
}
