/*
 * Shows a popup with the farm's harvest results: a paged list of three rows per page, drawn from
 * parentBase.cropHarvstInfoList, with buttons to sell every stored crop, open the
 * warehouse-expansion window, close the popup, and page through. The expected order of calls is
 * Instantiate, which attaches the component inactive; setActive(true), which builds every GUI
 * object through InitView; setInfo, which sets up the pages and buttons and builds the first page;
 * then Rise. Rise and Hide only set the slide direction and step, and Update moves the popup each
 * frame until it stops. When Update finishes sliding out, it calls setActive(false), which
 * destroys everything InitView built. A successful sale writes prices back into the shared harvest
 * list and rebuilds the rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class HarvstResult : MonoBehaviour {

	/// <summary>
	/// Supplies the harvest list that this popup reads and that getRequestCropSale writes to, along
	/// with the short menu and the warehouse-expansion window this popup drives.
	/// </summary>
	public MainFarmBase parentBase { get; private set; }
	
	/// <summary>
	/// Root of everything InitView builds except the curtain. It is destroyed and rebuilt with each
	/// setActive cycle.
	/// </summary>
	public GameObject GUI { get; private set; }

	public GameObject listParent { get; private set; }
	public GameObject endBtn { get; private set; }
	public GameObject saleBtn { get; private set; }
	public GameObject warehouseBtn { get; private set; }
	public GameObject prevBtn { get; private set; }
	public GameObject nextBtn { get; private set; }
	public GameObject title { get; private set; }
	public GameObject explainText { get; private set; }
	public GameObject cautionText { get; private set; }
	public GameObject pageText { get; private set; }
	public GameObject explainText00 { get; private set; }
	public GameObject eventHarvestIcon { get; private set; }
	public GameObject eventHarvesttext { get; private set; }
	/// <summary>
	/// Per-row objects for the current page. listNum receives both the crop-name label and the
	/// count label, and listName receives the rank label.
	/// </summary>
	public List<GameObject> listBase { get; private set; }
	public List<GameObject> listName { get; private set; }
	public List<GameObject> listNum { get; private set; }
	public List<GameObject> listRank { get; private set; }
	public List<GameObject> listInfo { get; private set; }
	/// <summary>
	/// isAnime turns the Update slide on and off. dirAnime is 1 while rising and -1 while sinking.
	/// moveY is the per-frame vertical step, and initPosY is the off-screen start height.
	/// </summary>
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }
	public float initPosY { get; private set; }
	public GameObject CurtainDefault3D { get; private set; }

	public GameObject nullpopBG;
	/// <summary>
	/// setList starts each page at nowPageNum times the literal 3 and stops after listMax rows, so
	/// this value and that literal go together.
	/// </summary>
	public const int listMax = 3;

	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Given as fractions of the screen size; Init multiplies them in place into screen units, so
	/// Init must run only once per component.
	/// </summary>
	public float popBGWidth = 0.40962f;
	public float popBGHeight = 0.79791f;
	public List<GameObject> popBGsSUB;
	public GameObject parentPopBGSUB;
	public Material matPopBGSUB;
	public float popBGWidthSUB = 0.29962f;
	public float popBGHeightSUB = 0.25791f;
	
	/// <summary>
	/// Set to 100 in Init. Rise uses it as-is for the upward step, and the downward steps scale it
	/// by the GUI rect height.
	/// </summary>
	public float consMoveY;
	public bool initCreateFlag = true;
	/// <summary>
	/// Index positions in this array double as the ids passed to getGUI3DRectArray, because
	/// PackTextures returns rectUVs in the same order as texBase.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[]  rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	/// <summary>
	/// nowPageNum is zero-based. maxPageNum is the page count, for example 3 for 7 crops, and 0
	/// when the list is empty.
	/// </summary>
	public int nowPageNum;
	public int maxPageNum;
	
	/// <summary>
	/// Creates a GameObject under the parent's GUI, adds this component, and runs Init on it. The
	/// returned component is inactive until setActive(true).
	/// </summary>
	public static HarvstResult Instantiate (MainFarmBase parent) {
		GameObject obj = new GameObject("HarvstResult");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<HarvstResult>();
		obj.GetComponent<HarvstResult>().Init(parent);
		
		return obj.GetComponent<HarvstResult>();
	}

	/// <summary>
	/// Keeps the parent and converts the window sizes to screen units. For example, on a 1080-wide
	/// screen popBGWidth becomes about 442.4 and popBGWidthSUB about 323.6. No GUI objects exist
	/// yet after Init.
	/// </summary>
	public void Init (MainFarmBase parent) {
		parentBase = parent;

		consMoveY = 100;
		
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List <GameObject> ();
		popBGWidthSUB *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeightSUB *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGsSUB = new List <GameObject> ();

		AppGameData gData = AppFunc.Instance().getGameData();

		listBase = new List<GameObject>();
		listName = new List<GameObject>();
		listNum = new List<GameObject>();
		listRank = new List<GameObject>();
		listInfo = new List<GameObject>();

		// 最後に実行
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Destroys the atlas texture and the two shared materials, then runs the same teardown that
	/// setActive(false) performs for the rest of the built objects.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		this.setActive(false);
	}

	/// <summary>
	/// Passing false destroys everything InitView created. Passing true builds it all again from
	/// scratch, so each true should follow a false or the first activation; otherwise a second GUI
	/// tree replaces the references to the first.
	/// </summary>
	public void setActive(bool isActive){
		gameObject.SetActive(isActive);
		
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(parentPopBGSUB);
			Destroy(matPopBGSUB);
			Destroy(GUI);
			// The curtain is never placed under GUI, so it has to be destroyed on its own.
			Destroy(CurtainDefault3D);
		}else{
			// 各オブジェクトの初期化
			this.InitView();
			// Frees loaded assets that nothing references any more, such as the source textures
			// that InitView released after packing.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false);
		}
	}

	/// <summary>
	/// Builds the popup from scratch: the GUI/List/background hierarchy, a single atlas packed from
	/// the 15 textures, the main and sub nine-slice windows, the curtain, the buttons, and the
	/// texts. Every placed element follows the same pattern: shift by minus half the window size,
	/// then move forward by fractions of it. The net offset for fractions fx and fy is therefore
	/// ((fx - 0.5)·width, (fy - 0.5)·height).
	/// </summary>
	public void InitView () {
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate <GUI3DTextBase> text;
		text = new GUIDefine.OnMouseDelegate <GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate <GUI3DTextureBase> func;
		func = new GUIDefine.OnMouseDelegate <GUI3DTextureBase> ();
		Vector3 guiBasePos = new Vector3 (0, 0, 0);
		nowPageNum = 0;

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;

		// 背景
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		// サブ背景
		parentPopBGSUB = new GameObject ("parentPopBGSUB");
		parentPopBGSUB.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		// Ids used below by position: 0 for the empty background, 1 for the curtain, 2/3 for end,
		// 4/5 for sale, 6/7 for warehouse, 8/9 for prev, 10/11 for next, 12 for the row base, 13
		// for the title, and 14 for the event icon. Entries 8 and 9 name the same path, as do 10
		// and 11.
		textureImagePaths = new string[]{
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
			"Image/GUI/Parts/parts_069",
			"Image/GUI/Parts/parts_070",
			"Image/GUI/Icon/icon_034",
		};
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain  = new Texture2D(0, 0);
		// Packs all loaded textures into texMain with 1 pixel of padding and a maximum size of
		// 4096, keeping the atlas readable. The returned rects are UV rectangles in input order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f,1f,1f,1f);

		// Drops the references to the source textures once their pixels are in the atlas, so the
		// collection here and the later UnloadUnusedAssets can release them.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();

		AppTextureData tData = AppFunc.Instance().getTextureData();

		// 背景
		matPopBG = CommonFunc.Instance().createMaterial();
		// Builds the main nine-slice window into popBGs under parentPopBG, then places it at the
		// normalized point (0.5, 0.5) with z -5. Every other element takes its depth from this
		// window's z.
		CommonFunc.Instance().setNinePlanePopWindow(	tData.popPath["window_029"], tData.popTexture["window_029"],
		                                            popBGWidth, popBGHeight, 10, 1.0f, popBGs, tData.popRcUvs["window_029"],
		                                            parentPopBG, gData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, func);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5f));

		matPopBGSUB = CommonFunc.Instance().createMaterial();
		CommonFunc.Instance().setNinePlanePopWindow(	tData.popPath["window_029"], tData.popTexture["window_029"],
		                                            popBGWidthSUB, popBGHeightSUB, 10, 1.0f, popBGsSUB, tData.popRcUvs["window_029"],
		                                            parentPopBGSUB, gData.m_ScaleGUI, matPopBGSUB, FilterMode.Bilinear, false, func);
		parentPopBGSUB.transform.position = parentPopBG.transform.position;

		// The offset is the sum of the half widths and the difference of the half heights. On a
		// 1080×1920 screen that gives about 383.0 and 518.4. The sub window stays hidden here and
		// in setInfo.
		float getX = popBGWidth / 2 + popBGWidthSUB / 2;
		float getY = popBGHeight / 2 -  popBGHeightSUB / 2;
		parentPopBGSUB.transform.Translate(getX, getY, 0f);

		parentPopBGSUB.SetActive(false);

		Rect[] rects = new Rect[1];
		int[] ids = new int[1];

		rects = new Rect[1];
		ids = new int[1];
		// ids still holds its default {0}, so this selects the "Image/null" entry.
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		
		// 背景
		nullpopBG = GUI3DTextureBase.Instantiate(0, guiBasePos,
		                                	rects, textureImagePaths[ids[0]],
		                                    baseMaterial, gData.m_ScaleGUI,
		                                    func, GUIDefine.GUIAnchor.MiddleCenter, false);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, elements are created with this renderer's shared material rather than the
		// one built above, and that is the material the teardown later destroys.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		// 背景(カーテン)
		rects = new Rect[1];
		ids = new int[1]{1};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f),
		                                 rects, textureImagePaths[ids[0]],
		                                 baseMaterial, gData.m_ScaleGUI,
		                                 func, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Offsets the curtain's depth by +0.00001 from the window, while the buttons and texts use
		// -0.0001. This keeps the three on separate depth planes.
		CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		// Layer 10 is given to every popup part, including each list row.
		CurtainDefault3D.layer = 10;
		
		guiBasePos = new Vector3 (0, 0, parentPopBG.transform.position.z - 0.0001f);

		// 「倉庫いっぱい」
		rects = new Rect[1];
		ids = new int[]{13};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		title = GUI3DTextureBase.Instantiate(0, guiBasePos,
		                                       rects, textureImagePaths[ids[0]],
		                                       baseMaterial, gData.m_ScaleGUI,
		                                       func, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Title net offset with fractions 0.5 and 0.95 is (0, 0.45·height): horizontally centered
		// and near the top of the window.
		title.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));

		float getPopWidth, getPopHeight;

		getPopWidth = popBGWidth * 0.5f;
		getPopHeight = popBGHeight * 0.95f;

		title.transform.Translate(getPopWidth, getPopHeight, 0f);
		title.transform.parent = GUI.transform;
		title.layer = 10;
		title.GetComponent<MeshCollider>().enabled = false;

		// Stays hidden unless setInfo receives a sale value above 0.
		string pass = "倉庫がいっぱいで\n収穫できないものがありました";
		explainText00 = GUI3DTextBase.Instantiate(0, pass, guiBasePos, TextAnchor.UpperCenter, TextAlignment.Center, 40, Color.black, text, baseTextMaterial);
		explainText00.transform.position = parentPopBG.transform.position;
		explainText00.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, -0.0001f));

		getPopWidth = popBGWidth * 0.5f;
		getPopHeight = popBGHeight * 0.88f;
		explainText00.transform.Translate(getPopWidth, getPopHeight, 0f);
		explainText00.transform.parent = GUI.transform;
		explainText00.layer = 10;
		explainText00.GetComponent<MeshCollider>().enabled = false;

		// お知らせ用に入れておく
		baseTextMaterial = explainText00.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		explainText00.SetActive(false);

		//TextureButton
		func.onDown = new GUIDefine.OnMouseDelegate <GUI3DTextureBase>.OnDown (this.OnBtnDown);
		func.onUp = new GUIDefine.OnMouseDelegate <GUI3DTextureBase>.OnUp (this.OnBtnUp);
		func.onExit = new GUIDefine.OnMouseDelegate <GUI3DTextureBase>.OnExit (this.OnBtnExit);
		
		rects = new Rect[2];
		ids   = new int[]{2, 3};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		// endBtn is created before any onUpAsButton is assigned. Its net offset is (0.3·width,
		// -0.38·height).
		endBtn = GUI3DTextureBase.Instantiate(0, guiBasePos,
		                                       rects, textureImagePaths[ids[0]],
		                                       baseMaterial, gData.m_ScaleGUI,
		                                       func, GUIDefine.GUIAnchor.MiddleCenter, false);
		endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));

		getPopWidth = popBGWidth * 0.8f;
		getPopHeight = popBGHeight * 0.12f;
		endBtn.transform.Translate(new Vector3(getPopWidth, getPopHeight, 0f));
		
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;
		
		// onUpAsButton is reassigned before each button is built: OnWarehouse for warehouseBtn,
		// OnSale for saleBtn, and OnPage for prevBtn and nextBtn.
		func.onUpAsButton = OnWarehouse;

		rects = new Rect[2];
		ids   = new int[]{6, 7};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		warehouseBtn = GUI3DTextureBase.Instantiate(0, guiBasePos,
		                                       rects, textureImagePaths[ids[0]],
		                                       baseMaterial, gData.m_ScaleGUI,
		                                       func, GUIDefine.GUIAnchor.MiddleCenter, false);
		warehouseBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));

		getPopWidth = popBGWidth * 0.5f;
		getPopHeight = popBGHeight * 0.12f;
		warehouseBtn.transform.Translate(new Vector3(getPopWidth, getPopHeight, 0f));
		
		warehouseBtn.transform.parent = GUI.transform;
		warehouseBtn.layer = 10;

		func.onUpAsButton = OnSale;

		rects = new Rect[2];
		ids   = new int[]{4, 5};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		saleBtn = GUI3DTextureBase.Instantiate(0, guiBasePos,
		                                       rects, textureImagePaths[ids[0]],
		                                       baseMaterial, gData.m_ScaleGUI,
		                                       func, GUIDefine.GUIAnchor.MiddleCenter, false);
		saleBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
		
		getPopWidth = popBGWidth * 0.2f;
		getPopHeight = popBGHeight * 0.12f;
		saleBtn.transform.Translate(new Vector3(getPopWidth, getPopHeight, 0f));
		
		saleBtn.transform.parent = GUI.transform;
		saleBtn.layer = 10;
		
		func.onUpAsButton = OnPage;
		
		rects = new Rect[2];
		ids   = new int[]{8, 9};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		prevBtn = GUI3DTextureBase.Instantiate(0, guiBasePos,
		                                        rects, textureImagePaths[ids[0]],
		                                        baseMaterial, gData.m_ScaleGUI,
		                                        func, GUIDefine.GUIAnchor.MiddleCenter, false);
		prevBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
		getPopWidth = popBGWidth * 0.3f;
		getPopHeight = popBGHeight * 0.3f;
		prevBtn.transform.Translate(new Vector3(getPopWidth, getPopHeight, 0f));
		prevBtn.transform.parent = GUI.transform;
		prevBtn.layer = 10;
		
		rects = new Rect[2];
		ids   = new int[]{10, 11};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		// Given id 1, while prevBtn has id 0; OnPage tells the two apart by this id.
		nextBtn = GUI3DTextureBase.Instantiate(1, guiBasePos,
		                                        rects, textureImagePaths[ids[0]],
		                                        baseMaterial, gData.m_ScaleGUI,
		                                        func, GUIDefine.GUIAnchor.MiddleCenter, false);
		nextBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
		getPopWidth = popBGWidth * 0.7f;
		getPopHeight = popBGHeight * 0.3f;
		nextBtn.transform.Translate(new Vector3(getPopWidth, getPopHeight, 0f));
		nextBtn.transform.parent = GUI.transform;
		nextBtn.layer = 10;
		
		func.onUpAsButton = null;
		
		// Placeholder only; setList rewrites the page text each time it runs.
		pass = nowPageNum.ToString() + "/" +maxPageNum.ToString() ;
		pageText = GUI3DTextBase.Instantiate(0, pass, guiBasePos, TextAnchor.MiddleCenter, TextAlignment.Center, (int)(54f), Color.black, text, baseTextMaterial);
		pageText.transform.position = parentPopBG.transform.position;
		pageText.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, -0.0001f));


		getPopWidth = popBGWidth * 0.5f;
		getPopHeight = popBGHeight * 0.3f;
		pageText.transform.Translate(getPopWidth, getPopHeight, 0f);
		pageText.transform.parent = GUI.transform;
		pageText.layer = 10;

		// Stays hidden until a sale request succeeds.
		pass = "作物を全て売却しました";
				explainText = GUI3DTextBase.Instantiate(0, pass, guiBasePos, TextAnchor.UpperCenter, TextAlignment.Center, (int)(44f), Color.red, text, baseTextMaterial);
		explainText.transform.position = parentPopBG.transform.position;
		explainText.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, -0.0001f));
		
		getPopWidth = popBGWidth * 0.5f;
		getPopHeight = popBGHeight * 0.25f;
		explainText.transform.Translate(getPopWidth, getPopHeight, 0f);
		explainText.transform.parent = GUI.transform;
		explainText.layer = 10;
		explainText.GetComponent<MeshCollider>().enabled = false;
		explainText.SetActive(false);

		// Clears every handler on the shared delegate object before the event icon is built with
		// it.
		func.onDown = null;
		func.onUp = null;
		func.onExit = null;
		func.onUpAsButton = null;


		//イベント回収ボーナス
		rects = new Rect[1];
		ids   = new int[]{14};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		eventHarvestIcon = GUI3DTextureBase.Instantiate(0, guiBasePos,
		                                      rects, textureImagePaths[ids[0]],
		                                      baseMaterial, gData.m_ScaleGUI,
		                                      func, GUIDefine.GUIAnchor.MiddleCenter, false);
		eventHarvestIcon.transform.position = parentPopBGSUB.transform.position;
		eventHarvestIcon.transform.Translate(new Vector3(-popBGWidthSUB / 2, -popBGHeightSUB / 2, -0.0001f));
		
		// The horizontal step uses 0.3 of the sub window's height, and the vertical step uses 0.5
		// of it.
		getPopWidth = popBGHeightSUB * 0.3f;
		getPopHeight = popBGHeightSUB * 0.5f;
		eventHarvestIcon.transform.Translate(getPopWidth, getPopHeight, 0f);
		eventHarvestIcon.transform.parent = GUI.transform;
		eventHarvestIcon.layer = 10;
		eventHarvestIcon.GetComponent<MeshCollider>().enabled = false;
		eventHarvestIcon.SetActive(false);

		pass = string.Empty;
		eventHarvesttext = GUI3DTextBase.Instantiate(0, pass, guiBasePos, TextAnchor.MiddleLeft, TextAlignment.Left, (int)(44f), Color.black, text, baseTextMaterial);
		eventHarvesttext.transform.position = eventHarvestIcon.transform.position;
		
		// Moves the label right by half the icon's local x scale, starting from the icon's
		// position.
		getPopWidth = eventHarvestIcon.transform.localScale.x * 0.5f;
		getPopHeight = 0f;
		eventHarvesttext.transform.Translate(getPopWidth, getPopHeight, 0f);
		eventHarvesttext.transform.parent = GUI.transform;
		eventHarvesttext.layer = 10;
		eventHarvesttext.GetComponent<MeshCollider>().enabled = false;
		eventHarvesttext.SetActive(false);

		// 初期表示位置
		initPosY = -(popBGHeight + gData.m_screen_height) / 2; // 初期位置
	}

	/// <summary>
	/// Rebuilds the rows for nowPageNum and updates the page text and the prev/next buttons. Each
	/// page starts at index nowPageNum·3 and builds at most listMax rows. The labels for row k are
	/// positioned from listBase[listPosY], so the base for row k is expected at index k of
	/// listBase.
	/// </summary>
	public void setList(){
		CommonFunc.Instance().loadScreenIndicator(true);

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate <GUI3DTextBase> text;
		text = new GUIDefine.OnMouseDelegate <GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate <GUI3DTextureBase> func;
		func = new GUIDefine.OnMouseDelegate <GUI3DTextureBase> ();
		Vector3 guiBasePos = new Vector3 (0, 0, 0);

		string wName;
		string pass;
		
		float getPopWidth, getPopHeight;
		Rect[] rects;
		int[] ids;
		GameObject handle;
		int listPosY = 0;

		// List
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listNum);
		CommonFunc.Instance().parenrCancelArray(listRank);
		CommonFunc.Instance().parenrCancelArray(listInfo);

		listParent.transform.position = new Vector3(0f, 0f, 0f);
		listParent.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		guiBasePos = new Vector3 (0, 0, parentPopBG.transform.position.z - 0.0001f);

		// Shows "(page+1)/max", for example "3/3" on the last of three pages, and "0/0" when there
		// are no crops.
		pass = (nowPageNum + 1).ToString();
		if(parentBase.cropHarvstInfoList.Count <= 0){
			pass = "0";
		}
		pass = pass + "/" + maxPageNum.ToString();
		pageText.GetComponent<GUI3DTextBase>().ChangeText(pass);
		// Prev is visible only on pages after the first of a multi-page list. Next is visible only
		// while at least one later page remains; for example, with max 3, it shows on pages 0 and
		// 1.
		if(maxPageNum > 1){
			if(nowPageNum <= 0){
				prevBtn.SetActive(false);
			}else{
				prevBtn.SetActive(true);
			}
		}else{
			prevBtn.SetActive(false);
		}
		
		if(maxPageNum > 1){
			if(maxPageNum - (nowPageNum + 1) <= 0){
				nextBtn.SetActive(false);
			}else{
				nextBtn.SetActive(true);
			}
		}else{
			nextBtn.SetActive(false);
		}

		if(maxPageNum <= 0){
			pageText.SetActive(false);
		}else{
			pageText.SetActive(true);
		}

		// For i, the loop begins at the page's first index and breaks once listMax rows are built,
		// so with 7 crops page 2 shows only index 6.
		for(int i = nowPageNum * ((int)(3)); i < parentBase.cropHarvstInfoList.Count; i++){
			// 苗
			AppCrop crop = gData.getCropData(parentBase.cropHarvstInfoList[i].id);

			rects = new Rect[1];
			ids   = new int[]{12};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
			handle = GUI3DTextureBase.Instantiate(i, guiBasePos,
			                                      rects, textureImagePaths[ids[0]],
			                                      baseMaterial, gData.m_ScaleGUI,
			                                      func, GUIDefine.GUIAnchor.MiddleCenter, false);
			handle.transform.position = parentPopBG.transform.position;
			handle.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, -0.0001f));
			getPopWidth = popBGWidth * 0.5f;
			getPopHeight = popBGHeight * 0.7f;
			handle.transform.Translate(getPopWidth, getPopHeight, 0f);
			
			// Each row base is squashed to 80% height. Row k is then moved down by k times that
			// scaled height from the first row, which sits at 0.7 of the window height.
			handle.transform.localScale = new Vector3(handle.transform.localScale.x, handle.transform.localScale.y * 0.8f, handle.transform.localScale.z);
			getPopWidth = 0f;
			getPopHeight = - handle.transform.localScale.y * listPosY;
			handle.transform.Translate(getPopWidth, getPopHeight, 0f);
			
			handle.layer = 10;
			handle.GetComponent<MeshCollider>().enabled = false;
			handle.transform.parent = listParent.transform;
			listBase.Add(handle);


			// 作物名
			wName = crop.name;
			
			handle = GUI3DTextBase.Instantiate(0, wName, guiBasePos, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.black, text, baseTextMaterial);
			handle.transform.position = listBase[listPosY].transform.position;
			// Labels start from the row base's lower-left corner, with localScale used as its
			// size. The name goes at (5%, 75%), the rank at (95%, 75%), the count at (5%, 25%),
			// and the status at (95%, 25%).
			handle.transform.Translate(-listBase[listPosY].transform.localScale.x / 2f, -listBase[listPosY].transform.localScale.y / 2f, 0);
			getPopWidth = listBase[listPosY].transform.localScale.x * 0.05f;
			getPopHeight = listBase[listPosY].transform.localScale.y * 0.75f;
			handle.transform.Translate(getPopWidth, getPopHeight, -0.0001f);
			handle.layer = 10;
			handle.GetComponent<MeshCollider>().enabled = false;
			handle.transform.parent = listParent.transform;
			listNum.Add(handle);


			// 作物のランク
			pass = "ランク " + parentBase.cropHarvstInfoList[i].rank.ToString();
			
			handle = GUI3DTextBase.Instantiate(0, pass, guiBasePos, TextAnchor.MiddleRight, TextAlignment.Right, 40, Color.black, text, baseTextMaterial);
			handle.transform.position = listBase[listPosY].transform.position;
			handle.transform.Translate(-listBase[listPosY].transform.localScale.x / 2f, -listBase[listPosY].transform.localScale.y / 2f, 0);
			
			getPopWidth = listBase[listPosY].transform.localScale.x * 0.95f;
			getPopHeight = listBase[listPosY].transform.localScale.y * 0.75f;
			handle.transform.Translate(getPopWidth, getPopHeight, -0.0001f);
			handle.layer = 10;
			handle.GetComponent<MeshCollider>().enabled = false;
			handle.transform.parent = listParent.transform;
			listName.Add(handle);

			// 作物数
			pass = parentBase.cropHarvstInfoList[i].num.ToString() + "個";
			
			handle = GUI3DTextBase.Instantiate(0, pass, guiBasePos, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.black, text, baseTextMaterial);
			handle.transform.position = listBase[listPosY].transform.position;
			handle.transform.Translate(-listBase[listPosY].transform.localScale.x / 2f, -listBase[listPosY].transform.localScale.y / 2f, 0);
			getPopWidth = listBase[listPosY].transform.localScale.x * 0.05f;
			getPopHeight = listBase[listPosY].transform.localScale.y * 0.25f;
			handle.transform.Translate(getPopWidth, getPopHeight, -0.0001f);
			handle.layer = 10;
			handle.GetComponent<MeshCollider>().enabled = false;
			handle.transform.parent = listParent.transform;
			listNum.Add(handle);

			// 納品状況
			pass = string.Empty;
			// sold encodes the status: -1 means the crop was sent to the warehouse, and any other
			// value is the sale price. A count of 0 or less is reported as no harvest before sold
			// is checked.
			if(parentBase.cropHarvstInfoList[i].num <= 0){
				pass += "収穫なし";
			}else if(parentBase.cropHarvstInfoList[i].sold == -1){
				pass += "倉庫へ運ばれました";
			}else{
				pass = pass + parentBase.cropHarvstInfoList[i].sold.ToString() + "マリーで売却";
			}
			
			handle = GUI3DTextBase.Instantiate(0, pass, guiBasePos, TextAnchor.MiddleRight, TextAlignment.Right, 40, Color.black, text, baseTextMaterial);
			handle.transform.position = listBase[listPosY].transform.position;
			handle.transform.Translate(-listBase[listPosY].transform.localScale.x / 2f, -listBase[listPosY].transform.localScale.y / 2f, 0);

			getPopWidth = listBase[listPosY].transform.localScale.x * 0.95f;
			getPopHeight = listBase[listPosY].transform.localScale.y * 0.25f;
			handle.transform.Translate(getPopWidth, getPopHeight, -0.0001f);
			handle.layer = 10;
			handle.GetComponent<MeshCollider>().enabled = false;
			handle.transform.parent = listParent.transform;
			listInfo.Add(handle);
			
			listPosY ++;
			
			if(listPosY >= listMax){
				break;
			}
		}
		
		// Ends with the load indicator and the load mask off, so callers that turned them on rely
		// on this.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false);
		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Resets paging and decides whether the sale button shows, then builds the first page and
	/// works out the harvest bonus text. This must follow setActive(true), because it uses the
	/// buttons and texts InitView created.
	/// </summary>
	public void setInfo(int sale){
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog(sale);

		nowPageNum = 0;
		// The page count is the count divided by 3, rounded up: 7 gives 3, 3 gives 1, and 0 gives
		// 0.
		maxPageNum = (int)(System.Math.Ceiling((double)((float)parentBase.cropHarvstInfoList.Count / (float)listMax)));

		if(parentBase.cropHarvstInfoList.Count > 0){
			bool isAll = false;
			// 売却フラグ
			foreach(CropHarvstInfo harvst in parentBase.cropHarvstInfoList){
				CommonFunc.Instance().debugLog(harvst.sold);
				CommonFunc.Instance().debugLog(harvst.num);
				
				if(harvst.sold == -1 && harvst.num > 0){
					isAll = true;
					break;
				}
			}
			CommonFunc.Instance().debugLog(isAll);
			if(!isAll){
				saleBtn.SetActive(false);
			}
		}else{
			saleBtn.SetActive(false);
		}

		if (sale > 0)
		{
			explainText00.SetActive(true);
		}

		this.setList();

		System.DateTime nowTime = CommonFunc.Instance().getServerRequestTime();
		System.DateTime endTime;
		System.DateTime startTime;

		string voiceText = string.Empty;
		int addExplainNum = 0;

		int calRate = 0;
		// Adds the user's standing harvest rate to the event rate, counting the event rate only
		// while its expiry is still in the future.
		if(uData.m_harvestUpRate > 0){
			calRate += uData.m_harvestUpRate;
		}
		endTime = CommonFunc.Instance().setDateTime(uData.m_eventHarvestUpExpiry);
		if(uData.m_eventHarvestUpRate > 0 && (nowTime < endTime)){
			calRate += uData.m_eventHarvestUpRate;
		}
		
		if(calRate > 0){
			if(addExplainNum > 0){
				voiceText += "\n";
			}
			// The rate is in thousandths on top of a base of 1, so a combined rate of 500 reads
			// "1.5".
			voiceText += "収穫量" + ((float)((float)calRate / 1000f) + 1f).ToString() + "倍";
			addExplainNum ++;
		}

		// Here continue moves on to the next event, while break at the end leaves only the switch.
		// As a result, every AEHarvest event active within its start and end times adds its own
		// line.
		foreach(EventInfo info in gData.m_eventInfo){
			switch(info.kind){
				case EventKind.AEHarvest:
					startTime = CommonFunc.Instance().setDateTime(info.stDttm);
					endTime = CommonFunc.Instance().setDateTime(info.edDttm);
					
					if(startTime > nowTime || nowTime > endTime){
						continue;
					}
					
					if(addExplainNum > 0){
						voiceText += "\n";
					}
					// param0 is in hundredths, so 150 reads "1.5".
					voiceText += "経験値" + ((float)((float)info.param0 / 100f)).ToString() + "倍";
					addExplainNum ++;
					break;
			}
		}
		endTime = CommonFunc.Instance().setDateTime(uData.m_divorceBonusExpiry);
		if(nowTime < endTime){
			if(addExplainNum > 0){
				voiceText += "\n";
			}
			voiceText += "収穫量＋1";
			addExplainNum ++;
		}

		parentPopBGSUB.SetActive(false);
		eventHarvestIcon.SetActive(false);
		eventHarvesttext.SetActive(false);
	}//setInfo

	/// <summary>
	/// id 0 steps back and id 1 steps forward, clamped to the range 0 to maxPageNum-1. For example,
	/// with 3 pages at page 2, Next gives 3, which is clamped back to 2. The rows are then rebuilt.
	/// </summary>
	public void OnPage(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		AppGameData gData = AppFunc.Instance().getGameData();

		switch(gui.id){
			case 0:// Prev
				nowPageNum--;
				if (nowPageNum < 0) {
					nowPageNum = 0;
				}
				break;
			case 1:// Next
				nowPageNum++;
				if (nowPageNum + 1 > maxPageNum) {
					nowPageNum = maxPageNum - 1;
				}
				break;
		}
		this.setList();
	}//OnPage

	//売却
	public void OnSale(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true);

		Hashtable reqData = new Hashtable();
		string sendText = "[";
		int now = 0;
		for(int j = 0; j < parentBase.cropHarvstInfoList.Count; j++){
			
			CropHarvstInfo info = parentBase.cropHarvstInfoList[j];
			if(info.sold != -1)continue;
			
			now = j;
			
			sendText = sendText + "[" + info.id.ToString() + "," + ((int)(info.rank)).ToString() + "," + info.num.ToString() + "]";
			break;
		}
		
		for(int j = now + 1; j < parentBase.cropHarvstInfoList.Count; j++){
			CropHarvstInfo info = parentBase.cropHarvstInfoList[j];
			
			if(info.sold != -1)continue;
			
			sendText = sendText + ",[" + info.id.ToString() + "," + ((int)(info.rank)).ToString() + "," + info.num.ToString() + "]";
		}
		sendText += "]";
		CommonFunc.Instance().debugLog(sendText);
		reqData.Add("crop", sendText);
		
		// The response arrives in getRequestCropSale.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.sell_crop", reqData, this.getRequestCropSale);
	}//OnSale

	//倉庫へ
	public void OnWarehouse(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true);
		gui.ChangeTexture(0);
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
			
		this.Hide();

		parentBase.addWarehouseWnd.setActive(true);
		GUIDefine.OnMouseDelegate <GUI3DTextureBase> func;
		func = new GUIDefine.OnMouseDelegate <GUI3DTextureBase>();
				
		func.onDown = parentBase.addWarehouseWnd.OnBtnDown;
		func.onExit = parentBase.addWarehouseWnd.OnBtnExit;
		func.onUp = parentBase.addWarehouseWnd.OnBtnUp;
		func.onUpAsButton = null;

		string exp00 = "拡張するには\n" + AppDefine.ADD_WAREHOUSE_GOLD.ToString() + "ダイヤ 必要です";
		string exp01 = "倉庫を拡張しますか？";

		int yesId = -1;
		int noId = -1;
		bool addMax = false;
		// The required level is (step + 1) times the interval; for example, step 1 with an
		// interval of 10 needs level 20.
		if((uData.m_house.warehouseCapStep + 1) * AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL > uData.m_user.level){
			CommonFunc.Instance().debugLog("level");

			int level = (uData.m_house.warehouseCapStep + 1) * AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL;

			exp01 = "拡張するには\n農園レベルが" + level.ToString() + "以上必要です";
			noId = 6;
		}

		if(uData.m_house.warehouseCapStep >= AppDefine.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP){
			CommonFunc.Instance().debugLog("AddMax");

			exp00 = "拡張回数が最大のため\nこれ以上拡張することは\nできません";
			exp01 = string.Empty;
			addMax = true;
			noId = 6;
		}else if(AppDefine.ADD_WAREHOUSE_GOLD > uData.m_user.gold){
			CommonFunc.Instance().debugLog("gold");

			exp01 = "ダイヤが足りません\nダイヤを購入しますか？";
			yesId = 8;
			noId = 4;

			// With too few diamonds, the yes button opens the gold tab of the shop scene.
			func.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("tap");
				gData.setShopKind(ShopKind.Gold);
				gData.setShopTabKind(ShopTabKind.New);
				CommonFunc.Instance().changeScene("Shop", true, true);
			};
		}else{
			CommonFunc.Instance().debugLog("ok");
			yesId = 2;
			noId = 4;

			// When the expansion is allowed, yes plays a sound and sends the expansion request,
			// whose answer arrives in getRequestAddWarehouse.
			func.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("ok");
				Hashtable reqData = new Hashtable();
				SingletonMonoBehaviour<ApiRequest>.Instance.Request("house.extend_item_capacity", reqData, this.getRequestAddWarehouse);
			};
			parentBase.addWarehouseWnd.ChangeYesBtnFunc(func);
		}
		parentBase.addWarehouseWnd.setInfo(exp00, exp01, yesId, noId, false);
		// The same delegate object is passed for the yes button here and for the end button below,
		// with onUpAsButton replaced between the two calls.
		parentBase.addWarehouseWnd.ChangeYesBtnFunc(func);
		
		// Closing restores the short menu, hides the expansion window, and returns the parent's
		// scene to its base scene.
		func.onUpAsButton = (GUI3DTextureBase g) => {
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			parentBase.shortMenu.shortMenuActive(true);
			parentBase.addWarehouseWnd.Hide();
			parentBase.SetTouchEnable(false);
			parentBase.scene = parentBase.baseScene;
		};
		
		parentBase.addWarehouseWnd.ChangeEndBtnFunc(func);

		parentBase.addWarehouseWnd.Rise();
	}

	/// <summary>
	/// These three replace a button's handler set. They only work after InitView has created the
	/// buttons.
	/// </summary>
	public void ChangeEndBtnFunc (GUIDefine.OnMouseDelegate <GUI3DTextureBase> func) {
		endBtn.GetComponent <GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	public void ChangeSaleBtnFunc (GUIDefine.OnMouseDelegate <GUI3DTextureBase> func) {
		saleBtn.GetComponent <GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	public void ChangeWarehouseBtnFunc (GUIDefine.OnMouseDelegate <GUI3DTextureBase> func) {
		warehouseBtn.GetComponent <GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	/// <summary>
	/// Texture index 1 is the pressed image and index 0 the normal one, matching the id pairs
	/// packed in InitView.
	/// </summary>
	public void OnBtnDown (GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp (GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit (GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Moves the popup down by initPosY and starts the upward slide at 100 per frame. The move is
	/// relative, so the popup must start at the origin, which Update restores after each slide-out.
	/// This needs the curtain from InitView to exist.
	/// </summary>
	public void Rise () {

		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Only the direction is set here, plus the downward step when the rise is cut short. The
	/// actual teardown happens in Update once the popup has slid below initPosY.
	/// </summary>
	public void Hide () {
		// Shows the short menu again as soon as the slide-out starts.
		parentBase.shortMenu.shortMenuActive(true);

		if (moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}
	public void SetInitPosition () {
		// A relative move, so calling this twice without resetting the position doubles the
		// offset.
		gameObject.transform.Translate(0f, initPosY, 0f);
	}
	
	/// <summary>
	/// Moves the popup by moveY each frame while isAnime is set. Rising stops once y passes 0, then
	/// snaps to the origin and presets the downward step for a later Hide. Sinking stops at
	/// initPosY and tears everything down.
	/// </summary>
	private void Update () {
		
		if (isAnime) {
			AppGameData gData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0f, moveY, 0f);
			
			switch (dirAnime) {
				
			case 1: // Up
				if (moveY > 0) {
					if (gameObject.transform.position.y > 0f) {
						// The popup is snapped to the origin because the last step usually
						// overshoots 0.
						gameObject.transform.position = new Vector3(0f, 0f, 0f);
						moveY = -consMoveY * gData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
				
			case -1: // Down
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false);

					moveY = consMoveY * gData.m_screenGUIRect.height;
					isAnime = false;
					
					// Destroy runs at the end of the frame, so the curtain destroyed in this call
					// can still be deactivated two lines below.
					this.setActive(false);
					
					gameObject.SetActive(false);
					CurtainDefault3D.SetActive(false);
					// 初期化
					gameObject.transform.position = new Vector3(0f, 0f, 0f);
				}
				break;
			}
		}
	}

	//作物売却
	public void getRequestCropSale (ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestCropSale");
		//Serverとの通信が可能か判定
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(false);
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			//ok
			CommonFunc.Instance().loadScreenIndicator(true);
			
			AppManager.GetAppManager().loadAndServerObjActive(false);
			AppGameData gData = AppFunc.Instance().getGameData();
			AppUserData uData = AppFunc.Instance().getUserData();
			CommonFunc.Instance().debugLog("RequestCropSale ok");
			IDictionary resultJson = (IDictionary)Json.Deserialize(result.text);
			
			CommonFunc.Instance().loadScreenIndicator(true);

			//収穫したマリー
			int sum = 0;
			if(resultJson.Contains("sum") && resultJson["sum"] != null){
				sum = int.Parse(resultJson["sum"].ToString());
			}

			List<CropSellInfo> cropSellInfoList = new List<CropSellInfo>();
			if(resultJson.Contains("sold") && resultJson["sold"] != null){
				IList sold = (IList)resultJson["sold"];
				// 格納
				gData.setCropSellInfo(ref cropSellInfoList, sold);
			}
			nowPageNum = 0;
			// A sold entry is matched by both id and rank, and the first stored match not yet priced
			// receives the price. That turns the row from "stored" into "sold" when the list is rebuilt.
			foreach(CropSellInfo sellInfo in cropSellInfoList){
				for(int i = 0; i < parentBase.cropHarvstInfoList.Count; i++){
					if(parentBase.cropHarvstInfoList[i].sold != -1)continue;
					if(sellInfo.id != parentBase.cropHarvstInfoList[i].id)continue;
					if(sellInfo.rank != parentBase.cropHarvstInfoList[i].rank)continue;
					parentBase.cropHarvstInfoList[i].sold = sellInfo.price;
					break;
				}
			}
			
			// The harvest count is unchanged, so maxPageNum still holds; only the page resets to
			// the first.
			this.setList();
			explainText.SetActive(true);
			saleBtn.SetActive(false);
		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate <GUI3DTextureBase> func;
			func = new GUIDefine.OnMouseDelegate <GUI3DTextureBase>();
			
			string exp = string.Empty;
			// Codes 1 to 3 each get a specific message, and any other non-zero code gets the
			// generic error. Dismissing the message reloads the MainFarm scene.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
				case 1://not sale
					exp = "売れる作物がありません";
					break;
				case 2://up sale val
					exp = "所持数以上の数が指定されています";
					break;
				case 3://not sold
					exp = "売れたものがありませんでした";
					break;
				default://err
					exp = "作物売却エラーが発生しました";
					break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(exp);
			
			func.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("MainFarm", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
			
			AppManager.GetAppManager().errorWnd.Rise(10f);

		}
		
	}//getRequestCropSale


	//倉庫拡張 
	public void getRequestAddWarehouse (ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestAddWarehouse");
		//Serverとの通信が可能か判定
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		AppManager.GetAppManager().loadAndServerObjActive(false);

		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			//ok
			CommonFunc.Instance().debugLog("RequestAddWarehouse ok");
			IDictionary resultJson = (IDictionary)Json.Deserialize(result.text);

			// Stores the new expansion step from the response, if the response has one; otherwise
			// the step stays as it was.
			if(resultJson.Contains("ex_cap_step") && resultJson["ex_cap_step"] != null){
				AppFunc.Instance().getUserData().m_house.setWarehouseCapStep(int.Parse(resultJson["ex_cap_step"].ToString()));
			}
			
			CommonFunc.Instance().loadScreenIndicator(true);
			
			// Closes the expansion window and returns the parent to its base scene before showing
			// the confirmation for 10 seconds.
			parentBase.shortMenu.shortMenuActive(true);
			parentBase.addWarehouseWnd.Hide();
			parentBase.SetTouchEnable(false);
			parentBase.scene = parentBase.baseScene;

			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("倉庫を拡張しました");
			AppManager.GetAppManager().miniMesWnd.Rise(10f);
		}else{

			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			//err
			GUIDefine.OnMouseDelegate <GUI3DTextureBase> func;
			func = new GUIDefine.OnMouseDelegate <GUI3DTextureBase>();
			string errorText = string.Empty;

			// Codes 1 to 3 map to the max-step, level, and diamond messages, and any other code
			// gets the generic one. Dismissing the error closes both windows and reloads the
			// MainFarm scene.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
			case 1://倉庫拡張回数最大
				errorText = "これ以上、倉庫拡張することはできません";
				break;
			case 2://農園レベルが足りません
				errorText = "農園レベルが足りません";
				break;
			case 3://ダイヤが足りません
				errorText = "ダイヤが足りません";
				break;
			default://err
				errorText = "倉庫拡張エラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(errorText);
			
			func.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				parentBase.shortMenu.shortMenuActive(true);
				parentBase.addWarehouseWnd.Hide();
				parentBase.SetTouchEnable(false);
				CommonFunc.Instance().changeScene("MainFarm", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
			
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
		
	}//getRequestAddWarehouse

}
