/*
 * Shows a scrolling screen of proposal entries with two tabs: one for received proposals, paged by
 * the server, and one for the single sent proposal. Init only prepares empty collections and hides
 * the object. setActive(true) calls InitView, which packs every texture into one atlas and builds
 * the fixed window parts. Update runs a small state machine. Circle sends a list request and
 * CircleWait waits for the server flag. The response callback getRequestProposeList parses the
 * JSON into userList and friendStatus, then calls setList to rebuild one row of objects per user.
 * The drag handlers and the Update state share pastY, nowY, impact and the drag limits to scroll
 * listParent with inertia. The tab, page and close-proposal actions set scene back to Circle to
 * reload.
 */
using UnityEngine;
using System.Collections;
using System;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Owns every GameObject of the screen. The GameObject properties are reassigned on each InitView
/// or setList, and after setActive(false) destroys GUI they refer to destroyed objects until the
/// next activation.
/// </summary>
public class FriendProposeList : MonoBehaviour
{
	/// <summary>
	/// Filled by setOnePlanePopWindow with the pieces of the scroll viewport background, parented
	/// under parentScrollBG.
	/// </summary>
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	public bool maskFlag;
	/// <summary>
	/// Starts as a fraction of the screen and is turned into units by Init, so Init must run only
	/// once. For example, 0.75182 on a 1080-wide screen becomes about 812, and a second Init would
	/// scale that again.
	/// </summary>
	public float scrollBGWidth = 0.75182f;
	public float scrollBGHeight = 0.66925f;

	/// <summary>
	/// States walked by Update. Circle issues the request and CircleWait polls for the reply.
	/// SetList and UpdateMsk each pass through in one frame. Update handles inertia and the scroll
	/// bar every frame.
	/// </summary>
	public enum Scene
	{
		Circle = 0,
		CircleWait,
		SetList,
		UpdateMsk,
		Update
	}

	/// <summary>
	/// Starts at Circle (0), so the first Update after the object is activated sends a list
	/// request.
	/// </summary>
	public Scene scene;

	public bool initCreateFlag = true;

	//パーツのGameObject
	public GameObject nullText;
	public FriendBase parentBase { get; private set; }  
	public GameObject GUI { get; private set; }  
	public GameObject listParent { get; private set; }
	public GameObject pinkFrame;
	public GameObject background { get; private set; }
	public GameObject backBtn { get; private set; }
	public GameObject requestBtn { get; private set; }
	public GameObject applyBtn { get; private set; }
	public GameObject listBelt { get; private set; }
	public GameObject listTitle { get; private set; }
	public GameObject leftBtn{ get; private set; }
	public GameObject rightBtn{ get; private set; }

	/// <summary>
	/// Number of rows side by side in the grid. Entry count sits at column count % columnCnt and
	/// grid row count / columnCnt. With 2, the fifth entry (count 4) lands in column 0 of the third
	/// row.
	/// </summary>
	public int columnCnt = 2;
	/// <summary>
	/// One row background per user, in userList order. Its GUI3DTextureBase id equals that index,
	/// and OnListTapUser uses the id to look up every parallel list.
	/// </summary>
	public List<GameObject> listBase { get; private set; }
	public GameObject scrollBarList { get; private set; }	// スクロールバー.
	public GameObject scrollUpMarkList { get; private set; } // スクロールするとの上の三角.
	public GameObject scrollDownMarkList { get; private set; }// スクロールするとの下の三角.
	/// <summary>
	/// Set while the pointer is really moving. OnListTapUser ignores taps while it is true.
	/// </summary>
	public bool isDraged { get; private set; }	// ドラック中.
	/// <summary>
	/// New localPosition.y for listParent, chosen by OnListDrag or the inertia step.
	/// </summary>
	public float moveY { get; private set; }	// 移動量.
	/// <summary>
	/// Pointer y from the previous drag callback; it is compared with nowY to get the per-frame
	/// delta.
	/// </summary>
	public float pastY { get; private set; }	// タッチ座標.
	public float nowY { get; private set; }		// タッチ座標.
	/// <summary>
	/// World y of the viewport's top edge, computed in setList.
	/// </summary>
	public float dragLmtTop { get; private set; }		// 表示リスト座標.
	/// <summary>
	/// World y of the viewport's bottom edge, computed in setList.
	/// </summary>
	public float dragLmtBottom { get; private set; }	// 表示リスト座標.
	/// <summary>
	/// Pointer y at press time. Taps that end more than a tenth of the screen height away from it
	/// are ignored.
	/// </summary>
	public float initTouchPos;
	/// <summary>
	/// True from press until the pointer first moves 10 pixels or more. Until then, OnListDrag
	/// keeps isDraged false.
	/// </summary>
	public bool isInitTap;
	/// <summary>
	/// Last per-frame drag delta in pixels. After release, Update keeps adding it to the scroll and
	/// shrinks it toward zero by m_ScaleGUI per frame.
	/// </summary>
	public float impact;
	public bool isImpact;
	/// <summary>
	/// Largest localPosition.y that listParent may reach: the content height minus the viewport
	/// height, floored at 0.
	/// </summary>
	public float scrollBtmTrans;

	/// <summary>
	/// The lists from here to listRequestTime run parallel to listBase, one entry per user in the
	/// same order. listWishType holds the friendship text and listLastLogin holds the proposal
	/// expiry text.
	/// </summary>
	public List<GameObject> listName { get; private set; }
	public List<GameObject> listLevel { get; private set; }
	public List<GameObject> listKLevel { get; private set; }
	public List<GameObject> listFace { get; private set; }
	public List<GameObject> listFaceBG { get; private set; }
	public List<GameObject> listMarriage { get; private set; }
	public List<GameObject> listWishType { get; private set; }
	public List<GameObject> listLastLogin { get; private set; }
	public List<GameObject> listPropFrame { get; private set; }
	public List<GameObject> listPropNum { get; private set; }
	public List<GameObject> listRequestTime { get; private set; }

	/// <summary>
	/// Holds the result badge created in setList; setList destroys it before each rebuild.
	/// </summary>
	public GameObject requestResult{ get; private set; }
	public GameObject explainText{ get; private set; }
	public GameObject explainListText{ get; private set; }
	public GameObject tabParent { get; private set; }
	public List<GameObject> tabList { get; private set; }

	public GameObject pageNumFrame{ get; private set; }
	public GameObject pageNumText{ get; private set; }
	/// <summary>
	/// The three paging values are copied from the server reply when present; page is zero-based.
	/// </summary>
	public int total_results { get; private set; }
	public int total_pages{ get; private set; }
	public int page{ get; private set; }

	/// <summary>
	/// World position of the scroll bar at the viewport's top-right corner. Update offsets the
	/// bar's y from it.
	/// </summary>
	public Vector3 scrollBarInitPos;
	public GameObject totalResultText{ get; private set; }

	/// <summary>
	/// Creates the host GameObject under parent.GUI and attaches and initialises the component.
	/// Nothing is drawn until setActive(true) is called.
	/// </summary>
	public static FriendProposeList Instantiate(FriendBase parent)
	{
		GameObject gameObject = new GameObject("FriendProposeList");
		gameObject.transform.parent = parent.GUI.transform;
		gameObject.AddComponent<FriendProposeList>();
		gameObject.GetComponent<FriendProposeList>().Init(parent);
		return gameObject.GetComponent<FriendProposeList>();
	}

	/// <summary>
	/// Must run before any other call, because every list used later is allocated here.
	/// </summary>
	public void Init(FriendBase parent)
	{
		parentBase = parent;

		// Converts the fractional viewport size into screen units using the current screen rect.
		scrollBGWidth *= AppFunc.Instance ().getGameData ().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance ().getGameData ().m_screenRect.height;
		scrollBGs = new List<GameObject> ();
		// The material for the scroll background pieces, handed to setOnePlanePopWindow in
		// InitView.
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		scrollBarInitPos = new Vector3();
		listBase = new List<GameObject> ();
		circleMemberUsers = new List<CircleMemberUsers> ();
		circleUserData = new List<CircleUserData> ();
		simpleCircles = new List<CircleSimpleCircle> ();
		simpleUsers = new List<SimpleUserData> ();

		listName = new List<GameObject> ();
		listLevel = new List<GameObject> ();
		listKLevel = new List<GameObject> ();
		listFace = new List<GameObject> ();
		listFaceBG = new List<GameObject> ();
		listMarriage = new List<GameObject> ();
		listWishType = new List<GameObject> ();
		listLastLogin = new List<GameObject> ();
		listPropFrame = new List<GameObject> ();
		listPropNum = new List<GameObject> ();
		listRequestTime = new List<GameObject> ();
		total_results = 0;
		total_pages = 0;

		userList = new List<FriendUser>();
		friendStatus = new FriendStatus();
		prop_code = 0;

		// Hiding the object keeps Update from running, so no request is sent until
		// setActive(true).
		gameObject.SetActive (false);
		tabList = new List<GameObject>();


	}

	/// <summary>
	/// Frees the atlas texture and the materials built at runtime, which Unity does not release
	/// together with the GameObject.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		Destroy(subTextMaterial);

		setActive(false);
	}
		
	/// <summary>
	/// false destroys the atlas, the materials, listParent and GUI, so the next true rebuilds
	/// everything through InitView. scene is left as it is, so a load only starts once scene is
	/// Circle.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);

		if (!isActive) {
			//解放
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(subTextMaterial);
			// listParent is a child of GUI; it is destroyed here by its own reference as well.
			Destroy(listParent);
			Destroy(GUI);

			parentBase.shortMenu.shortMenuActive( true,false );
		}
		else {
			InitView();
			// Lets Unity drop the source textures released inside InitView.
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			parentBase.shortMenu.shortMenuActive( true,false );

			// Runs after InitView, so the first request asks for page 0.
			page = 0;
		}
	}

	/// <summary>
	/// Builds the hierarchy GUI &gt; List, Tab and parentScrollBG. It also builds the texture atlas
	/// and the fixed widgets: background, texts, back and page buttons, tabs, viewport, arrows,
	/// scroll bar and count text.
	/// </summary>
	public void InitView()
	{
		// InitView runs on every activation. Without clearing, the tab entries from the previous,
		// destroyed GUI would stay in the list.
		tabList.Clear ();

		AppFunc.Instance().getGameData().m_naviKind = NaviKind.FriendPropose;

		AppGameData gData = AppFunc.Instance().getGameData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegateGUI3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGUI3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 adjVec = new Vector3(0, 0, 0);

		//パーツの生成
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		tabParent = new GameObject ("Tab");
		tabParent.transform.parent = GUI.transform;
		parentScrollBG = new GameObject ("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// The numbers in the trailing comments are the indices used by every indexTbl below.
		// Reordering or inserting a path shifts which image each widget gets.
		this.textureImagePaths = new string[] {
			"Image/GUI/Window/window_044",													//0
			"Image/null",																	//1
			"Image/GUI/Button/button_295_0",												//2
			"Image/GUI/Button/button_295_1",												//3
			"Image/GUI/Tab/tab_067_0",														//4
			"Image/GUI/Tab/tab_067_1",														//5
			"Image/GUI/Button/button_262_0",												//6
			"Image/GUI/Button/button_262_1",												//7
			"Image/GUI/Button/button_258_0",												//8
			"Image/GUI/Button/button_258_1",												//9
			"Image/GUI/Parts/parts_020",													//10
			"Image/GUI/Parts/parts_021",													//11
			"Image/GUI/Item/scrollMark",													//12
			"Image/GUI/Parts/parts_130",													//13
			"Image/GUI/Parts/parts_017",													//14
			"Image/GUI/Icon/icon_010",														//15
			"Image/GUI/Icon/icon_011",														//16
			"Image/GUI/Icon/icon_020",														//17
			"Image/GUI/Tab/tab_068_0",														//18
			"Image/GUI/Tab/tab_068_1",														//19
			"Image/GUI/Parts/parts_128_0",													//20
			"Image/GUI/Parts/parts_129_0",													//21
			"Image/GUI/Button/button_259_0",												//22
			"Image/GUI/Button/button_259_1",												//23
			"Image/GUI/Button/button_260_0",												//24
			"Image/GUI/Button/button_260_1",												//25
			"Image/GUI/Parts/parts_127_0",													//26
			"Image/GUI/Parts/parts_126",													//27
			"Image/GUI/Icon/icon_031",														//28
			"Image/GUI/Icon/icon_032",														//29
			"Image/GUI/Parts/parts_140",													//30
			"Image/GUI/Parts/parts_136_2"													//31
		};
		// Each path is loaded into texBase. PackTextures merges them into one atlas with 1 pixel
		// of padding and a maximum size of 4096, so all widgets can share one material. rectUVs[i]
		// is the atlas rectangle of path i.
		this.texBase = new Texture2D[this.textureImagePaths.Length];
		for (int i = 0; i < this.textureImagePaths.Length; i++)
		{
			this.texBase[i] = (Texture2D)Resources.Load(this.textureImagePaths[i]);
		}
		this.texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096);
		this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		this.baseMaterial.mainTexture = this.texMain;
		this.baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		// Drops the references to the source textures so the collector and UnloadUnusedAssets can
		// free them; only the atlas remains in use.
		for (int i = 0; i < this.textureImagePaths.Length; i++)
		{
			this.texBase[i] = null;
		}
		GC.Collect();
		Rect[] uv;
		int[] indexTbl;
		float x; float y;

		//背景
		uv = new Rect[1];
		// getGUI3DRectArray maps each indexTbl entry to its rectUVs rectangle. Its result replaces
		// the array allocated just above, and the same pattern is used for every widget.
		indexTbl = new[] { 0 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 10), uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// Later widgets are given the material used by the background's renderer instead of the
		// one created above.
		this.baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//テキスト
		string tmpStr = string.Empty;
		// Hidden right after creation. Its renderer's material becomes subTextMaterial, which the
		// proposal count text uses.
		nullText = GUI3DTextBase.Instantiate(0, tmpStr, adjVec, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.red, delegateGUI3DText);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		subTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.renderer.material.color = new Color(0.0f,0.3f,1.0f);

		nullText.SetActive(false);


		tmpStr = string.Empty;
		explainText = GUI3DTextBase.Instantiate(0, tmpStr, adjVec, TextAnchor.MiddleCenter, TextAlignment.Center, 40, Color.black, delegateGUI3DText);
		explainText.transform.position = background.transform.position;
		// Moves to the background's bottom-left corner, then by 62.5% of its width and 82.5% of
		// its height. A 1000×600 background ends at (+125, +195) from its centre.
		explainText.transform.Translate(-background.transform.localScale.x /2,-background.transform.localScale.y /2,0);
		x = background.transform.localScale.x * 0.625f;
		y = background.transform.localScale.y * 0.825f;
		explainText.transform.Translate(x, y, -0.0001f);
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;



		// Press, release and exit swap between textures 1 and 0. These handlers are attached only
		// to the back and page buttons; they are cleared before the tabs are made.
		delegateGUI3DTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnBtnDown);
		delegateGUI3DTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnBtnUp);
		delegateGUI3DTexture.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(this.OnBtnExit);

		//戻るボタン
		delegateGUI3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnBack);
		uv = new Rect[2];
		indexTbl = new[] { 2, 3 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		// Anchored at normalized (1, 1), then shifted by half its own size so the button sits
		// fully inside that corner.
		backBtn = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		backBtn.transform.Translate(-(backBtn.transform.localScale.x/2), -(backBtn.transform.localScale.y/2), -0.0001f);
		backBtn.transform.parent = GUI.transform;


		//前ページ
		delegateGUI3DTexture.onUpAsButton = this.OnPageBtn;
		uv = new Rect[2];
		indexTbl = new[] { 22, 23 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		leftBtn = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		leftBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.076f, 0.46f, background.transform.position.z));
		leftBtn.transform.Translate(0,0, -0.0001f);
		leftBtn.transform.parent = GUI.transform;
		// Stays hidden until a reply for the received tab reports at least two pages.
		leftBtn.SetActive (false);

		//次ページ
		delegateGUI3DTexture.onUpAsButton = this.OnPageBtn;
		uv = new Rect[2];
		indexTbl = new[] { 24, 25 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		rightBtn = GUI3DTextureBase.Instantiate(1, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		rightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.924f, 0.46f, background.transform.position.z));
		rightBtn.transform.Translate(0,0, -0.0001f);
		rightBtn.transform.parent = GUI.transform;
		rightBtn.SetActive (false);


		delegateGUI3DTexture.onDown = null;
		delegateGUI3DTexture.onUp = null;
		delegateGUI3DTexture.onExit = null;


		// setList highlights the tab whose id equals (int)m_friendPropKind, and OnTab sets the
		// kind from the id. So these ids stand for the enum values.
		delegateGUI3DTexture.onUpAsButton = this.OnTab;
		uv = new Rect[2];
		indexTbl = new[] { 4, 5};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		requestBtn = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		requestBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3118f, 0.815f, background.transform.position.z));
		requestBtn.transform.Translate(0, 0, -0.0001f);
		requestBtn.transform.parent = GUI.transform;
		tabList.Add (requestBtn);

		delegateGUI3DTexture.onUpAsButton = this.OnTab;
		uv = new Rect[2];
		indexTbl = new[] { 18,19};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		applyBtn = GUI3DTextureBase.Instantiate(1, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		applyBtn.transform.position = requestBtn.transform.position;
		// Placed one own width to the right of requestBtn, at the same height.
		applyBtn.transform.Translate(applyBtn.transform.localScale.x, 0f, 0f);
		applyBtn.transform.parent = GUI.transform;
		applyBtn.GetComponent<GUI3DTextureBase> ().ChangeTexture (1);
		tabList.Add (applyBtn);

		// Initial highlight: texture 0 marks the active tab and 1 the inactive one.
		if (gData.m_friendPropKind == FriendPropKind.Apply) {
			applyBtn.GetComponent<GUI3DTextureBase> ().ChangeTexture (0);
			requestBtn.GetComponent<GUI3DTextureBase> ().ChangeTexture (1);
		}

		//リスト
		delegateGUI3DTexture.onUpAsButton = null;
		delegateGUI3DTexture.onDown = this.OnListDown;
		delegateGUI3DTexture.onDrag = this.OnListDrag;
		delegateGUI3DTexture.onUp = this.OnListUp;
		
		AppTextureData tData = AppFunc.Instance().getTextureData();
		// Builds the viewport background of scrollBGWidth × scrollBGHeight into scrollBGs under
		// parentScrollBG, using matScrollBG with point filtering.
		CommonFunc.Instance().setOnePlanePopWindow(tData.scrollPath["parts_009_0"],
		                                           tData.scrollTexture["parts_009_0"],
		                                           scrollBGWidth,
		                                           scrollBGHeight,
		                                           0, scrollBGs, parentScrollBG, gData.m_ScaleGUI,matScrollBG,FilterMode.Point,true,
		                                           delegateGUI3DTexture);

		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.433f, background.transform.position.z));
		parentScrollBG.transform.Translate(0.0f, 0.0f, 10f);

		delegateGUI3DTexture.onDown = null;
		delegateGUI3DTexture.onDrag = null;
		delegateGUI3DTexture.onUp = null;


		//ページ数フレーム
		uv = new Rect[2];
		indexTbl = new[] { 26 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		pageNumFrame = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		pageNumFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.81f, background.transform.position.z));
		pageNumFrame.transform.Translate(0, 0, -0.0001f);
		// Shrunk to 70% of its width and 80% of its height after placement, around its centre.
		pageNumFrame.transform.localScale = new Vector3 (pageNumFrame.transform.localScale.x * 0.7f, pageNumFrame.transform.localScale.y * 0.8f, pageNumFrame.transform.localScale.z);
		pageNumFrame.transform.parent = GUI.transform;

		////一覧背景
		uv = new Rect[2];
		indexTbl = new[] { 31 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		pinkFrame = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		pinkFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.438f, background.transform.position.z));
		pinkFrame.transform.Translate(0, 0, -0.0001f);
		pinkFrame.transform.parent = GUI.transform;
		pinkFrame.layer = 2;

		// スクロールの矢印
		uv = new Rect[1];
		indexTbl = new[] { 10 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		scrollUpMarkList = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		// Starts at the viewport centre, moves to its top edge, then down by half its own height
		// so the arrow sits just inside.
		scrollUpMarkList.transform.position = new Vector3 (parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		scrollUpMarkList.transform.Translate(0, scrollBGHeight / 2f, -0.0001f);
		x = 0;
		y = -scrollUpMarkList.transform.localScale.y / 2f;
		scrollUpMarkList.transform.Translate(x, y, 0f);
		scrollUpMarkList.transform.parent = GUI.transform;
		scrollUpMarkList.layer = 2;
		scrollUpMarkList.SetActive (false);
		// スクロールの矢印
		uv = new Rect[1];
		indexTbl = new[] { 11 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		scrollDownMarkList = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		scrollDownMarkList.transform.position = new Vector3 (parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Mirror of the up arrow: moves to the bottom edge, then up by half its own height.
		scrollDownMarkList.transform.Translate(0, -scrollBGHeight / 2f, -0.0001f);
		x = 0;
		y = scrollDownMarkList.transform.localScale.y / 2f;
		scrollDownMarkList.transform.Translate(x, y, 0f);
		scrollDownMarkList.transform.parent = GUI.transform;
		scrollDownMarkList.layer = 2;
		scrollDownMarkList.SetActive (false);
		// スクロールバー.
		uv = new Rect[1];
		indexTbl = new[] { 12 };
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
		scrollBarList = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		scrollBarList.transform.position = new Vector3 (parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Placed at the viewport's top-right corner. scrollBarInitPos records this spot as the
		// zero point for Update.
		scrollBarList.transform.Translate(scrollBGWidth / 2f, scrollBGHeight / 2f, -0.0001f);
		x = 0;
		y = 0;
		scrollBarList.transform.Translate(x, y, 0f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive (false);
		scrollBarInitPos = scrollBarList.transform.position;

		tmpStr = string.Empty;
		// Centred on the viewport; setList uses it for the empty-list message.
		explainListText = GUI3DTextBase.Instantiate(0, tmpStr, adjVec, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, delegateGUI3DText, baseTextMaterial);
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0,0,-0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;

		//総件数
		tmpStr = string.Empty;
		// Parked at the background's bottom-left corner. setList resets it there before each
		// relative Translate, so the shifts do not add up.
		totalResultText = GUI3DTextBase.Instantiate (0, tmpStr, adjVec, TextAnchor.MiddleCenter, TextAlignment.Center, 40, Color.white, delegateGUI3DText, baseTextMaterial);
		totalResultText.transform.position = new Vector3 (background.transform.position.x, background.transform.position.y, requestBtn.transform.position.z);
		totalResultText.transform.Translate (-background.transform.localScale.x * 0.5f, -background.transform.localScale.y * 0.5f, -0.0001f);
		totalResultText.layer = 2;
		totalResultText.transform.parent = GUI.transform;
	}

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public Material subTextMaterial;
	public List<Texture2D> listTexMain;
	public List<Material> listBaseMaterial;
	public CircleData circleData;

	public List<CircleUserData> circleUserData;
	public List<CircleMemberUsers> circleMemberUsers;
	public List<SimpleUserData> simpleUsers;
	public List<CircleSimpleCircle> simpleCircles;

	public List<FriendUser> userList;
	public FriendStatus friendStatus;
	public int prop_code;

	//表示リストセット
	public void setList()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegateGUI3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateGUI3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		//座標調整用
		Vector3 adjVec = new Vector3(0, 0, 0);

		Rect[] uv;		//UV
		int[] indexTbl;	//元テクスチャ参照場所

		float x;
		float y;

		GameObject tmpObj;

		string text = string.Empty;
		int count = 0;

		//インパクトの初期化
		impact = 0;

		//リストを消す
		CommonFunc.Instance().parenrCancelArray(listBase);

		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listLevel);
		CommonFunc.Instance().parenrCancelArray(listKLevel);
		CommonFunc.Instance().parenrCancelArray(listFace);
		CommonFunc.Instance().parenrCancelArray(listFaceBG);
		CommonFunc.Instance().parenrCancelArray(listMarriage);
		CommonFunc.Instance().parenrCancelArray(listWishType);
		CommonFunc.Instance().parenrCancelArray(listLastLogin);
		CommonFunc.Instance().parenrCancelArray(listPropNum);
		CommonFunc.Instance().parenrCancelArray(listPropFrame);
		CommonFunc.Instance().parenrCancelArray(listRequestTime);

		if(pageNumText != null)		Destroy(pageNumText);
		if(requestResult != null)	Destroy(requestResult);

		//初期座標に戻す
		listParent.transform.position = new Vector3(0f, 0f, 0f);
		listParent.transform.localPosition = new Vector3(0f,0f,0f);

		// page is zero-based, so one is added for display, and "0 / total" is shown when
		// total_pages is below 1. For example, page 2 of 5 reads "3 / 5".
		int showPageNum = page;
		if(total_pages < 1)
		{
			showPageNum = 0;
		}
		else{
			showPageNum ++;
		}
		
		text = showPageNum+" / "+total_pages;
		pageNumText = GUI3DTextBase.Instantiate(0, text, adjVec, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, delegateGUI3DText, baseTextMaterial);
		pageNumText.transform.position = pageNumFrame.transform.position;
		pageNumText.transform.Translate(0f, -pageNumFrame.transform.localScale.y * 0.02f, -0.0001f);
		pageNumText.layer = 2;
		pageNumText.transform.parent = GUI.transform;

		totalResultText.transform.position = new Vector3 (background.transform.position.x, background.transform.position.y, requestBtn.transform.position.z);
		totalResultText.transform.Translate (-background.transform.localScale.x * 0.5f, -background.transform.localScale.y * 0.5f, -0.0001f);

		//申請タブの時総数表示
		if (gData.m_friendPropKind == FriendPropKind.Request) {
			totalResultText.SetActive (true);
			totalResultText.GetComponent<GUI3DTextBase> ().ChangeText (friendStatus.recv_proposal + "人からプロポーズされています。");
			totalResultText.GetComponent<GUI3DTextBase> ().ChangeFontSize (40);
			// Moves the text from the corner by fixed fractions of the background size. The
			// sent-tab text uses a different x fraction.
			totalResultText.transform.Translate (background.transform.localScale.x * 0.3799f, background.transform.localScale.y * 0.805f, 0);

		} else if (gData.m_friendPropKind == FriendPropKind.Apply) {
			if (friendStatus.send_proposal > 0) {
				totalResultText.SetActive (true);
				totalResultText.GetComponent<GUI3DTextBase> ().ChangeText (friendStatus.send_proposal + "件のプロポーズ中です。");
				totalResultText.GetComponent<GUI3DTextBase> ().ChangeFontSize (40);
				totalResultText.transform.Translate (background.transform.localScale.x * 0.7271f, background.transform.localScale.y * 0.805f, 0);
			} else {
				totalResultText.SetActive (false);
			}

		}
		
		
		// Texture 0 on the tab whose id matches the current kind, texture 1 on the rest.
		for (int i=0; i<tabList.Count; i++) {
			if((int)gData.m_friendPropKind == tabList[i].GetComponent<GUI3DTextureBase>().id){
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:"+i);
			}else
			{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:"+i);
			}
		}

		//リストオブジェクト作成
		for (int i=0;i<userList.Count;i++) {
			FriendUser friend = userList[i];


			// Only the row background gets handlers. They are set before it is created and cleared
			// right after, so the child widgets stay inert.
			delegateGUI3DTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnListDown);
			delegateGUI3DTexture.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(this.OnListDrag);
			delegateGUI3DTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnListUp);
			delegateGUI3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnListTapUser);

			uv = new Rect[1];
			indexTbl = new[] { 13 };
			uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
			// The row id i is what OnListTapUser later uses to index userList and the lists.
			tmpObj = GUI3DTextureBase.Instantiate(i, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
			tmpObj.transform.position = parentScrollBG.transform.position;
			// Places the first cell at the viewport's top-left, then offsets it by column and grid
			// row. With an 800×600 viewport and 400×150 rows, the first move is (−200, +225), and
			// count 3 adds (+400, −150).
			x = -scrollBGWidth / 2f + tmpObj.transform.localScale.x / 2f;
			y = scrollBGHeight / 2f - tmpObj.transform.localScale.y / 2f;
			tmpObj.transform.Translate(x, y, 0);
			x = tmpObj.transform.localScale.x * (count % this.columnCnt);
			y = -tmpObj.transform.localScale.y * (count / this.columnCnt);
			tmpObj.transform.Translate(x, y, -0.0001f);
			tmpObj.transform.parent = listParent.transform;
			listBase.Add(tmpObj);

			delegateGUI3DTexture.onDown = null;
			delegateGUI3DTexture.onDrag = null;
			delegateGUI3DTexture.onUpAsButton = null;
			delegateGUI3DTexture.onUp = null;

			//ユーザーネーム
			text = friend.name;
			tmpObj = GUI3DTextBase.Instantiate(0, text, adjVec, TextAnchor.MiddleLeft, TextAlignment.Left, 48, Color.black, delegateGUI3DText, baseTextMaterial);
			// Every child widget follows this scheme: start at the row's bottom-left corner, add
			// the parentBase.vecXxx x and y fractions of the row size, and take z from that
			// vector. OnListTapUser passes the same fractions to the popup.
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecName.x;
			y = listBase[count].transform.localScale.y * parentBase.vecName.y;
			tmpObj.transform.Translate(x, y, parentBase.vecName.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;
			listName.Add(tmpObj);


			//ファームレベル表示
			text = friend.level.ToString();
			tmpObj = GUI3DTextBase.Instantiate(0, text, adjVec, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, delegateGUI3DText, baseTextMaterial);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecFarmLevel.x;
			y = listBase[count].transform.localScale.y * parentBase.vecFarmLevel.y;
			tmpObj.transform.Translate(x, y, parentBase.vecFarmLevel.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;
			listLevel.Add(tmpObj);

			
			//結婚ランク
			text = friend.klevel.ToString();
			tmpObj = GUI3DTextBase.Instantiate(0, text, adjVec, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, delegateGUI3DText, baseTextMaterial);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecMarriageLevel.x;
			y = listBase[count].transform.localScale.y * parentBase.vecMarriageLevel.y;
			tmpObj.transform.Translate(x, y, parentBase.vecMarriageLevel.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;
			listKLevel.Add(tmpObj);

			//GoodCount
			text = friend.friendship.ToString();
			tmpObj = GUI3DTextBase.Instantiate(0, text, adjVec, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, delegateGUI3DText, baseTextMaterial);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecFriendShip.x;
			y = listBase[count].transform.localScale.y * parentBase.vecFriendShip.y;
			tmpObj.transform.Translate(x, y, parentBase.vecFriendShip.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;
			listWishType.Add(tmpObj);

			

			//プロポーズ期限
			if(gData.m_friendPropKind == FriendPropKind.Apply){
				// The expiry shown depends on the tab: the sent proposal's expiry or the received
				// one's.
				text = parentBase.GetRequestTime(friend.send_proposal_expiry);
			}else{
				text = parentBase.GetRequestTime(friend.recv_proposal_expiry);
			}
			tmpObj = GUI3DTextBase.Instantiate(0, text, adjVec, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, delegateGUI3DText, baseTextMaterial);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecTime.x;
			y = listBase[count].transform.localScale.y * parentBase.vecTime.y;
			tmpObj.transform.Translate(x, y, parentBase.vecTime.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;
			listLastLogin.Add(tmpObj);


			//顔フレーム
			uv = new Rect[1];
			indexTbl = new[] { 14 };
			uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
			tmpObj = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecFaceBG.x;
			y = listBase[count].transform.localScale.y * parentBase.vecFaceBG.y;
			tmpObj.transform.Translate(x, y, parentBase.vecFaceBG.z);
			tmpObj.transform.parent = listParent.transform;
			tmpObj.layer = 2;
			// The face frame is tinted by the friend's sex value.
			tmpObj.renderer.material.color = CommonFunc.Instance().getSexBGColor((SexEnum)friend.sex);
			listFaceBG.Add(tmpObj);
			
			//フレンド顔
			uv = new Rect[1];
			indexTbl = new[] { 14 };
			uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
			tmpObj = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
			// The avatar image is requested by user id and hash. It copies the face frame's size
			// and position and moves only by vecFace.z.
			tmpObj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(friend.user_id, friend.avatar.hash, TextureSizeKind.S);
			tmpObj.transform.localScale = new Vector3(listFaceBG[count].transform.localScale.x,listFaceBG[count].transform.localScale.y, 1);
			tmpObj.transform.position = listFaceBG[count].transform.position;
			tmpObj.transform.Translate(0,0, parentBase.vecFace.z);
			tmpObj.layer = 2;
			tmpObj.isStatic = true;
			tmpObj.transform.parent = listParent.transform;
			listFace.Add(tmpObj);

			//配偶者チェック
			uv = new Rect[2];
			// Texture 0 is path 16 and texture 1 is path 15, so ChangeTexture(1) below switches to
			// path 15.
			indexTbl = new[] { 16,15 };
			uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
			tmpObj = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecCoupleMark.x;
			y = listBase[count].transform.localScale.y * parentBase.vecCoupleMark.y;
			tmpObj.transform.Translate(x, y, parentBase.vecCoupleMark.z);
			tmpObj.transform.localScale = new Vector3(tmpObj.transform.localScale.x * 0.8f,tmpObj.transform.localScale.y * 0.8f, tmpObj.transform.localScale.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;

			// couple_idx −1 hides the mark. Otherwise texture 1 is shown when the friend is the
			// current user's partner, the user themself, or shares the user's couple index.
			if (friend.couple_idx != -1) {
				//フレンドが配偶者or自分が配偶者or同じ人と結婚してる
				if (friend.user_id== uData.m_user.partnerUserId || friend.user_id== uData.m_user.id || uData.m_user.coupleIdx == friend.couple_idx) {
					tmpObj.GetComponent<GUI3DTextureBase> ().ChangeTexture (1);
				}
			}else{
				tmpObj.SetActive(false);
			}
			
			listMarriage.Add (tmpObj);

			//プロポーズフレーム
			uv = new Rect[2];
			indexTbl = new[] { 27 };
			uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
			tmpObj = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecProposeFrame.x;
			y = listBase[count].transform.localScale.y * parentBase.vecProposeFrame.y;
			tmpObj.transform.Translate(x, y, parentBase.vecProposeFrame.z);
			tmpObj.transform.localScale = new Vector3(tmpObj.transform.localScale.x * 0.98f,tmpObj.transform.localScale.y * 0.9f, tmpObj.transform.localScale.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;
			// The proposal frame and count stay hidden when the friend has no proposals or already
			// belongs to a couple. OnListTapUser uses the same test.
			if(friend.proposal_cnt<1 || friend.couple_idx != -1){
				tmpObj.SetActive(false);
			}
			
			listPropFrame.Add (tmpObj);


			//プロポーズ
			int showMark = friend.proposal_cnt;
			if(showMark>999)
			{
				showMark = 999;
			}
			text = showMark.ToString();
			tmpObj = GUI3DTextBase.Instantiate(0, text, adjVec, TextAnchor.MiddleCenter, TextAlignment.Center, 36, Color.red, delegateGUI3DText, subTextMaterial);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecProposeNum.x;
			y = listBase[count].transform.localScale.y * parentBase.vecProposeNum.y;
			tmpObj.transform.Translate(x, y, parentBase.vecProposeNum.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;

			if(friend.proposal_cnt<1 || friend.couple_idx != -1){
				tmpObj.SetActive(false);
			}
			listPropNum.Add (tmpObj);

			// Only on the sent tab: status 3 shows image 28 and status 4 shows image 29. Other
			// statuses get no badge.
			if (gData.m_friendPropKind == FriendPropKind.Apply) {
				if(friend.send_proposal_status == 3 || friend.send_proposal_status == 4){
					uv = new Rect[2];
					if(friend.send_proposal_status == 3){
						indexTbl = new[] { 28 };
					}else if(friend.send_proposal_status == 4){
						indexTbl = new[]{29};
					}
					uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
					requestResult = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
					requestResult.transform.position = listBase[count].transform.position;
					requestResult.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
					x = listBase[count].transform.localScale.x * parentBase.vecRequestResult.x;
					y = listBase[count].transform.localScale.y * parentBase.vecRequestResult.y;
					requestResult.transform.Translate(x, y, parentBase.vecRequestResult.z);
					requestResult.layer = 2;
					requestResult.transform.parent = listParent.transform;
				}
			}

			//プロポーズ申請時間
			uv = new Rect[2];
			indexTbl = new[] { 30 };
			uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexTbl);
			tmpObj = GUI3DTextureBase.Instantiate(0, adjVec, uv, this.textureImagePaths[indexTbl[0]], this.baseMaterial, gData.m_ScaleGUI, delegateGUI3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
			tmpObj.transform.position = listBase[count].transform.position;
			tmpObj.transform.Translate(-listBase[count].transform.localScale.x /2, -listBase[count].transform.localScale.y /2, 0f);
			x = listBase[count].transform.localScale.x * parentBase.vecRequestTime.x;
			y = listBase[count].transform.localScale.y * parentBase.vecRequestTime.y;
			tmpObj.transform.Translate(x, y, parentBase.vecRequestTime.z);
			tmpObj.layer = 2;
			tmpObj.transform.parent = listParent.transform;

			listRequestTime.Add (tmpObj);

			count++;
		}

		text = string.Empty;
		if(gData.m_appPlaza.Count <= 0)
		{
			
			text = string.Empty;
		}
		// With no users, the empty message depends on the tab. Otherwise text stays empty and
		// clears the old message.
		if (userList.Count <= 0) {
			if(gData.m_friendPropKind == FriendPropKind.Request){
				text = "プロポーズの申請がありません。\nまずは友達と仲良くなろう！";
			}else if(gData.m_friendPropKind == FriendPropKind.Apply){
				text = "プロポーズの申請を送っていません。\nまずは友達と仲良くなろう！";
			}
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(text);

		scrollBtmTrans = 0;
		if(listBase.Count > 0)
		{
			// Overflow of the grid beyond the viewport. Seven users in 2 columns make ceil(3.5) =
			// 4 rows; with 150-high rows and a 500-high viewport that gives 100. A 700-high
			// viewport gives a negative value, which is floored to 0.
			scrollBtmTrans =listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count/(float)this.columnCnt) - this.scrollBGHeight;
			if(scrollBtmTrans < 0) scrollBtmTrans = 0;
		}

		
		this.dragLmtTop = parentScrollBG.transform.position.y + (this.scrollBGHeight / 2f);
		this.dragLmtBottom = parentScrollBG.transform.position.y - (this.scrollBGHeight / 2f);
		scrollUpMarkList.SetActive(false);
		// The down arrow appears only when more than 30% of a row height of the last row hangs
		// below the viewport's bottom edge.
		if (listBase.Count > 0) {
			if (this.dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y -(listBase[listBase.Count - 1].transform.localScale.y / 2f) + (listBase[listBase.Count - 1].transform.localScale.y * 0.3f)) {
				scrollDownMarkList.SetActive (false);
			} else {
				scrollDownMarkList.SetActive (true);
			}
		} else {
			scrollDownMarkList.SetActive(false);
		}
		scrollBarList.SetActive(false);
		// The scroll bar appears only when the last row's bottom lies below the viewport's bottom
		// edge.
		if (listBase.Count > 0) {
			if(this.dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2f))
			{
				scrollBarList.SetActive (true);
			}
		}

		Resources.UnloadUnusedAssets();

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		// Also hides the loading mask, since the rebuild is complete.
		AppManager.GetAppManager().loadMaskActive(false);
	}

	#region ListObj

	public void OnBtnDown(GUI3DTextureBase gui)
	{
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
	/// Tears down this screen and resets the friend kind and proposal kind. It then opens the
	/// friend list and sets its scene to Circle so that screen reloads.
	/// </summary>
	public void OnBack(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		setActive(false);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		//フレンドページ
		gData.setFriendKind(FriendKind.FriendList);

		gData.setFriendPropKind(FriendPropKind.Request);
		parentBase.friendList.setActive(true);
		parentBase.friendList.scene = FriendList.Scene.Circle;
	}

	#region List 
	/// <summary>
	/// Tapping the active tab does nothing. Any other tab changes the kind, stops inertia and sets
	/// scene to Circle, so Update requests the list for the new tab.
	/// </summary>
	public void OnTab(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().debugLog ("OnTab");

		AppGameData gData = AppFunc.Instance().getGameData();

		if ((int)gData.m_friendPropKind == gui.id) {
			return;
		}
		
		//申請タブが押されたら
		gData.setFriendPropKind((FriendPropKind)gui.id);

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		impact = 0;
		scene = Scene.Circle;
	}
	#endregion

	/// <summary>
	/// Ignores the tap if a drag is in progress, if the pointer y (shifted by half the screen
	/// height) lies outside the viewport's vertical range, or if it moved more than a tenth of the
	/// screen height since the press (192 pixels on a 1920-high screen).
	/// </summary>
	public void OnListTapUser(GUI3DTextureBase gui)
	{
		if (isDraged)
		{
			return;
		}
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		if (parentScrollBG.transform.position.y - (scrollBGHeight / 2f) >
			UnityEngine.Input.mousePosition.y - gData.m_screen_height/2f ||
			parentScrollBG.transform.position.y + (scrollBGHeight / 2f) <
			UnityEngine.Input.mousePosition.y - gData.m_screen_height/2f)
			return;

		//スクロールさせてからタップをしたのをふせぐ
		if (Math.Abs(this.initTouchPos - Input.mousePosition.y) > gData.m_screen_height / 10f)
			return;

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

		gui.ChangeTexture(0);

		CommonFunc.Instance().debugLog ("OnListTapUser");

		// On the sent tab, status 3 or 4 closes the proposal through friend.close_proposal instead
		// of opening the popup. prop_code remembers which case applied (3 → 0, 4 → 1) for the
		// message in getRequestPropClose.
		if (gData.m_friendPropKind == FriendPropKind.Apply) {
			if((userList[gui.id].send_proposal_status == 3 || userList[gui.id].send_proposal_status == 4)){
				if(userList[gui.id].send_proposal_status == 3){
					prop_code = 0;
				}else if(userList[gui.id].send_proposal_status == 4){
					prop_code = 1;
				}
				Hashtable request = new Hashtable();
				request.Add("tuid",userList[gui.id].user_id.ToString());
				SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.close_proposal", request, this.getRequestPropClose);
				return;
			}
		}

		// Otherwise a popup opens for the user, and copies of the row's widgets are laid out with
		// the same fractions used in setList.
		gData.setSelectUserId(userList[gui.id].user_id);
		
		parentBase.friendListPopup.SetFriendUserData(userList[gui.id]);
		parentBase.friendListPopup.SetState(FriendListPopup.State.Friend);
		parentBase.friendListPopup.setActive(true);
		parentBase.friendListPopup.Rise();

		//名前
		parentBase.friendListPopup.SetObject( this.listBase[gui.id],0.5f,0.8f,this.listBase[gui.id].transform.position.z);
		//名前
		parentBase.friendListPopup.SetSubObject(this.listName[gui.id], parentBase.vecName.x, parentBase.vecName.y, this.listName[gui.id].transform.position.z);
		//ファームレベル
		parentBase.friendListPopup.SetSubObject(this.listLevel[gui.id], parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, this.listLevel[gui.id].transform.position.z);
		//結婚ランク
		parentBase.friendListPopup.SetSubObject(this.listKLevel[gui.id], parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y, this.listKLevel[gui.id].transform.position.z);
		//GoodCount
		parentBase.friendListPopup.SetSubObject(this.listWishType[gui.id], parentBase.vecFriendShip.x, parentBase.vecFriendShip.y, this.listWishType[gui.id].transform.position.z);
		//最終ログイン
		parentBase.friendListPopup.SetSubObject(this.listLastLogin[gui.id], parentBase.vecTime.x, parentBase.vecTime.y, this.listLastLogin[gui.id].transform.position.z);


		//背景
		parentBase.friendListPopup.SetSubObject(this.listFaceBG[gui.id], parentBase.vecFaceBG.x, parentBase.vecFaceBG.y, this.listFaceBG[gui.id].transform.position.z);
		//アバター
		parentBase.friendListPopup.SetAvatar(userList[gui.id].avatar, this.listFace[gui.id].transform.position.z);

		//婚約マーク
		parentBase.friendListPopup.SetSubObject(this.listMarriage[gui.id], parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y, this.listMarriage[gui.id].transform.position.z);
		//プロポーズ申請日時
		parentBase.friendListPopup.SetSubObject(this.listRequestTime[gui.id], parentBase.vecRequestTime.x, parentBase.vecRequestTime.y, this.listRequestTime[gui.id].transform.position.z);
		

		// Adds the proposal frame and count only in the case where setList left them visible.
		if (userList[gui.id].proposal_cnt > 0 && userList [gui.id].couple_idx == -1) {
	
			//プロポーズフレーム
			parentBase.friendListPopup.SetSubObject(this.listPropFrame[gui.id], parentBase.vecProposeFrame.x,parentBase.vecProposeFrame.y,this.listPropFrame[gui.id].transform.position.z);
			//プロポーズ
			parentBase.friendListPopup.SetSubObject(this.listPropNum[gui.id], parentBase.vecProposeNum.x,parentBase.vecProposeNum.y,this.listPropNum [gui.id].transform.position.z);

		}

	}

	/// <summary>
	/// Steps the zero-based page with wrap-around, then sets scene to Circle to fetch that page.
	/// With 5 pages, left from 0 goes to 4 and right from 4 goes back to 0.
	/// </summary>
	public void OnPageBtn(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		if (gui.id == 0) {
			CommonFunc.Instance().debugLog("OnPageLeft");
			page--;
			if(page<0)
			{
				page = total_pages -1;
			}
		}else{
			CommonFunc.Instance().debugLog("OnPageRight");
			page++;
			if(page> total_pages -1)
			{
				page = 0;
			}
		}
		scene = Scene.Circle;

	}


	///*******************
	// * 以下メンバー用　*
	// *******************/
	#region ListUpdates	
	//drag用-----------------
	public void OnListDown(GUI3DTextureBase gui)
	{
		this.pastY = Input.mousePosition.y;
		this.isDraged = false;
		this.initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		impact = 0;
		isImpact = false;
	}
	/// <summary>
	/// Release starts inertia, using the last per-frame delta left in impact by OnListDrag.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui)
	{
		isImpact = true;
	}
	/// <summary>
	/// Uses the same outside-viewport and moved-too-far guards as OnListTapUser, then only shows
	/// the indicator and plays the sound.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui)
	{	
		if (this.isDraged)
		{
			return;
		}
		AppGameData gData = AppFunc.Instance().getGameData();

		if (this.parentScrollBG.transform.position.y - (this.scrollBGHeight / 2f) >
			UnityEngine.Input.mousePosition.y - gData.m_screen_height/2f ||
			this.parentScrollBG.transform.position.y + (this.scrollBGHeight / 2f) <
			UnityEngine.Input.mousePosition.y - gData.m_screen_height/2f)
			return;

		//スクロールさせてからタップをしたのをふせぐ
		if (Math.Abs(this.initTouchPos - Input.mousePosition.y) > gData.m_screen_height / 10f)
			return;

		
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		

	}

	/// <summary>
	/// Scrolls listParent by the pointer delta since the previous call. If the first row's top
	/// would drop below the viewport's top, it snaps to 0. If the last row's bottom would rise
	/// above the viewport's bottom, it snaps to scrollBtmTrans. Otherwise it adds the delta, so a
	/// delta of 20 raises localPosition.y by 20.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui)
	{


		this.nowY = Input.mousePosition.y;
		float limitTop;
		float limitBottom;
		

		if(listBase.Count>0)
		{
			limitTop = listBase[0].transform.position.y + (listBase[0].transform.localScale.y/ 2f);
		}else
		{
			limitTop = this.dragLmtTop;
		}
		if(listBase.Count>0)
		{
			limitBottom = listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2f);
		}else
		{
			limitBottom = this.dragLmtBottom;
		}
		if (this.dragLmtTop > limitTop + (this.nowY - this.pastY) ||
		    this.dragLmtBottom < limitBottom + (this.nowY - this.pastY) )
		{
			//上下限を超えていたら上限or下限値に格納
			if (this.dragLmtTop > limitTop + (this.nowY - this.pastY))
			{
				this.moveY = 0f;
			}
			else
			{
				this.moveY = this.scrollBtmTrans;
			}
		}
		else
		{
			//上限or下限値を超えていない場合ここに入る
			this.moveY = listParent.transform.localPosition.y + (this.nowY - this.pastY);

			this.isDraged = true;
		}

		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, this.moveY, listParent.transform.localPosition.z);
		// Any movement this frame counts as dragging. While isInitTap holds, moves under 10 pixels
		// from the press position reset it to false; the first larger move ends that grace period
		// for the rest of the gesture.
		isDraged = (this.pastY == this.nowY) ? false : true;

		//タップ判定用
		if (this.isInitTap) {
			float difference;
			if(this.initTouchPos > this.nowY)
			{
				difference = this.initTouchPos - this.nowY;
			}else
			{
				difference = this.nowY - this.initTouchPos;
			}
			if (difference < 10f) {
				this.isDraged = false;
			} else {
				this.isInitTap = false;
			}
		}
		// Keeps this frame's delta so OnListUp can hand it to the inertia step.
		impact = (this.nowY - this.pastY) ;
		
		if(listBase.Count>0)
		{
			// The arrow limits include 30% of a row height as tolerance. An arrow shows only when
			// content beyond that margin lies past its edge and the list is not already against
			// that edge.
			limitTop = listBase[0].transform.position.y + (listBase[0].transform.localScale.y/ 2f) - (listBase[0].transform.localScale.y* 0.3f);
		}else
		{
			limitTop = this.dragLmtTop;
		}
		if(listBase.Count>0)
		{
			limitBottom = listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y / 2f) + (listBase[listBase.Count - 1].transform.localScale.y * 0.3f);
		}else
		{
			limitBottom = this.dragLmtBottom;
		}
		if(listBase.Count>0)
		{
			if (this.dragLmtTop < limitTop || this.dragLmtBottom > limitBottom) {
				if (this.dragLmtTop > limitTop + (this.nowY - this.pastY)) {
					this.scrollUpMarkList.SetActive (false);
				} else {
					this.scrollUpMarkList.SetActive (true);
				}
				if (this.dragLmtBottom <= limitBottom + (this.nowY - this.pastY)) {
					this.scrollDownMarkList.SetActive (false);
				} else {
					this.scrollDownMarkList.SetActive (true);
				}
			}
		}

		// Stored so the next callback measures only the new movement.
		pastY = nowY;
	}

	#endregion

	/// <summary>
	/// Advances the state machine by one step per frame; the Update state also applies inertia and
	/// moves the scroll bar.
	/// </summary>
	private void Update(){
		switch (scene) {
		case Scene.Circle:
			Hashtable req0 = new Hashtable();
			// The request carries the zero-based page as "p".
			req0.Add("p",page.ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.proposal_list", req0, getRequestProposeList );
			scene = Scene.CircleWait;
			break;
			
		case Scene.CircleWait:
			// Waits until ApiRequest reports server_request, then clears the flag so the next
			// request starts fresh.
			if( SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {
				CommonFunc.Instance().debugLog("scene SetCircleWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.SetList;
			}
			break;
		// Only advances, because setList has already been called from the response callback.
		case Scene.SetList:
			
			scene = Scene.UpdateMsk;
			break;
			
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive( false ); 
			
			scene = Scene.Update;
			break;


		case Scene.Update:

			//インパクト値分を加算させる
			if (isImpact) {

				AppGameData gData = AppFunc.Instance ().getGameData ();
				
				float limitTop;
				float limitBottom;
				if (listBase.Count > 0) {
					limitTop = listBase [0].transform.position.y + (listBase [0].transform.localScale.y / 2f);
				} else {
					limitTop = this.dragLmtTop;
				}
				if (listBase.Count > 0) {
					limitBottom = listBase [listBase.Count - 1].transform.position.y - (listBase [listBase.Count - 1].transform.localScale.y / 2f);
				} else {
					limitBottom = this.dragLmtBottom;
				}

				if (this.dragLmtTop > limitTop + impact || this.dragLmtBottom < limitBottom + impact) {
					//上下限を超えていたら上限or下限値に格納
					if (this.dragLmtTop > limitTop + impact) {
						this.moveY = 0f;
					}
					else {
						this.moveY = this.scrollBtmTrans;
					}
				} else {
					//上限or下限値を超えていない場合ここに入る
					this.moveY = listParent.transform.localPosition.y + (impact);
					
					this.isDraged = true;
				}

				listParent.transform.localPosition = new Vector3(
					listParent.transform.localPosition.x,
					this.moveY,
					listParent.transform.localPosition.z);
				if (listBase.Count > 0) {
					limitTop = listBase [0].transform.position.y + (listBase [0].transform.localScale.y / 2f) - (listBase [0].transform.localScale.y * 0.3f);
				} else {
					limitTop = this.dragLmtTop;
				}
				if (listBase.Count > 0) {
					limitBottom = listBase [listBase.Count - 1].transform.position.y - (listBase [listBase.Count - 1].transform.localScale.y / 2f) + (listBase [listBase.Count - 1].transform.localScale.y * 0.3f);
				} else {
					limitBottom = this.dragLmtBottom;
				}
				if (listBase.Count > 0) {
					if (this.dragLmtTop < limitTop || this.dragLmtBottom > limitBottom) {
						if (this.dragLmtTop > limitTop + impact) {
							this.scrollUpMarkList.SetActive (false);
						} else {
							this.scrollUpMarkList.SetActive (true);
						}
						if (this.dragLmtBottom < limitBottom + impact) {
							this.scrollDownMarkList.SetActive (false);
						} else {
							this.scrollDownMarkList.SetActive (true);
						}
					}
				}
					

				isDraged = (this.pastY == this.nowY) ? false : true;
			
				//少しづつインパクト値を落としていく
				if (impact > 0) {
					impact -= 1 * gData.m_ScaleGUI;
					//0以下になったらインパクトはやめる
					if (impact <= 0) {
						isImpact = false;
					}
				} else {
					impact += 1 * gData.m_ScaleGUI;
					//0以上になったらインパクトはやめる
					if (impact >= 0) {
						isImpact = false;
					}
				}
			}
			//スクロールバーの位置調整
			float rate = 0f;
			if(listBase.Count>0)
			{
				// Maps the list offset onto the bar. With a 100 overflow, a 500-high viewport and
				// listParent at y 50, rate is 250, so the bar sits 250 below its start. Without
				// overflow, rate stays 0.
				float dragLmtLow =listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count/(float)this.columnCnt) - this.scrollBGHeight;
				
				if(dragLmtLow>0)
				{
					//縦幅が表示領域より大きいならスクロールバーを移動
					float nowPos = listParent.transform.position.y;
					rate = this.scrollBGHeight * nowPos / dragLmtLow;
				}
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x,scrollBarInitPos.y-rate, scrollBarList.transform.position.z);
			}

			break;
		}

	}
	
	/// <summary>
	/// Returns at once when serverRequestState rejects the result. On code 0 it parses the JSON,
	/// keeping the previous value for any missing paging key, fills userList for the current tab,
	/// updates the status and rebuilds the rows.
	/// </summary>
	public void getRequestProposeList(ApiRequest.Result result){
		CommonFunc.Instance().debugLog("RequestProposeList");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();

		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			AppManager.GetAppManager().loadAndServerObjActive( false ); 
			
			CommonFunc.Instance().debugLog("RequestProposeList ok");

			IDictionary dic = (IDictionary)Json.Deserialize(result.text);

			if(dic.Contains("total_results") && dic["total_results"] != null){
				this.total_results = int.Parse(dic["total_results"].ToString());
			}
			CommonFunc.Instance().debugLog("総件数:"+this.total_results);
			if(dic.Contains("total_pages") && dic["total_pages"] != null){
				this.total_pages = int.Parse(dic["total_pages"].ToString());
			}
			CommonFunc.Instance().debugLog("ページ総数:"+this.total_pages);
			if(dic.Contains("page") && dic["page"] != null){
				this.page = int.Parse(dic["page"].ToString());
			}
			CommonFunc.Instance().debugLog("今のページ:"+this.page);

			// The sent tab reads a single "send" object, so it has at most one user and never
			// shows page buttons. The received tab reads the "recv" list and shows the buttons
			// only with two or more pages.
			userList.Clear();
			if(gData.m_friendPropKind == FriendPropKind.Apply){
				if(dic.Contains("send") && dic["send"] != null){
					CommonFunc.Instance().debugLog("send");
					IDictionary tmpDic = (IDictionary)dic ["send"];
					FriendUser user = new FriendUser();
					gData.setFriendUser(ref user, tmpDic);
					userList.Add (user);
				}
				leftBtn.SetActive(false);
				rightBtn.SetActive(false);
			}else if(gData.m_friendPropKind == FriendPropKind.Request){
				if(dic.Contains("recv")){
					CommonFunc.Instance().debugLog("recv");
					IList friendsTmp = (IList)dic ["recv"];
					gData.setFriendUsers(ref userList,friendsTmp);
				}
				if (total_pages < 2) {
					leftBtn.SetActive(false);
					rightBtn.SetActive(false);
				}else{
					leftBtn.SetActive(true);
					rightBtn.SetActive(true);
				}
			}

			// Fills friendStatus from "status", then copies the couple and divorce fields from
			// uData.m_friendStatus onto the current user.
			if(dic.Contains("status")){
				CommonFunc.Instance().debugLog("status");
				IDictionary statusTmp = (IDictionary)dic ["status"];
				gData.setFriendStatus(ref friendStatus,statusTmp);
				uData.m_user.setCoupleIdx(uData.m_friendStatus.couple_idx);
				uData.m_user.setDivorceDttm(uData.m_friendStatus.divorce_dttm);
				uData.m_user.setDivorceUserId(uData.m_friendStatus.divorce_user_id);
				uData.m_user.setDivorceNum(uData.m_friendStatus.divorce_num);
			}
			if(gData.m_friendPropKind == FriendPropKind.Apply){
				// On the sent tab, total_pages becomes the user count, 0 or 1, so the page text
				// reads "0 / 0" or "1 / 1" for page 0.
				total_pages = userList.Count;
			}

			setList();
			
		} 
		else {
			// Clearing the flag keeps CircleWait waiting. The error window's button plays a sound
			// and reloads the Friend scene with the friend-list kind.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegate3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string message = string.Empty;
			int serverResultCode = SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code;
		
			message = "プロポーズリスト取得エラーが発生しました";
		
			AppManager.GetAppManager().errorWnd.ChangeExplain(message);
			
			delegate3DTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				gData.setFriendKind(FriendKind.FriendList);
				CommonFunc.Instance().changeScene("Friend", true, true );
			}; 
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(delegate3DTexture);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}

	/// <summary>
	/// Handles the close-proposal reply. On success it shows a message chosen by prop_code (0 for
	/// status 3, otherwise the other message) and reloads through Circle. On failure, codes 1 and 2
	/// get their own messages and other codes a general one, and closing the window reloads the
	/// list.
	/// </summary>
	public void getRequestPropClose(ApiRequest.Result result){
		CommonFunc.Instance().debugLog("RequestPropRequest");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			AppManager.GetAppManager().loadAndServerObjActive( false ); 
			
			CommonFunc.Instance().debugLog("RequestPropRequest ok");
			
			string text = string.Empty;
			if(prop_code == 0){
				text = "プロポーズが断られました……";
			}else{
				text = "プロポーズが期限切れになりました……";
			}
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(text);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10f);
			scene = Scene.Circle;
		}
		else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegate3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string message = string.Empty;
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
			case 1:
				message = "まだプロポーズしていない";
				break;
			case 2:
				message = "まだ返答されていません";
				break;
			default:
				message = "プロポーズ終了エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(message);
			
			delegate3DTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				scene = Scene.Circle;
			}; 
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(delegate3DTexture);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}

	#endregion


}
