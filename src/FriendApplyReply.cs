/*
 * Shows one page of pending friend requests, received or sent depending on the game data's
 * m_friendApplyKind, as a two-column scrolling list. Instantiate and Init create the component
 * hidden, and setActive(true) builds the fixed widgets through InitView. While scene is Circle,
 * the next Update asks the "friend.request_list" API for the current page, and the callback
 * getRequestFreeUser parses the counts and users, then calls setList to rebuild the rows. The tab,
 * page, back and search buttons change the shared kind, page and scene fields. The drag handlers
 * and Update scroll listParent within limits, carry on inertia and move the scroll bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

public class FriendApplyReply : MonoBehaviour {

	/// <summary>
	/// Handed to setOnePlanePopWindow in InitView together with parentScrollBG and matScrollBG to
	/// build the scroll area's background.
	/// </summary>
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	
	public bool maskFlag = false;
	
	/// <summary>
	/// Fetch cycle run by Update. Circle sends the request and moves to CircleWait. CircleWait
	/// polls the ApiRequest server_request flag. SetList and UpdateMsk each last one frame, and
	/// UpdateMsk hides the load mask. Update then runs inertia and the scroll bar on every frame.
	/// Any handler that sets Circle causes a refetch on the next frame.
	/// </summary>
	public enum Scene{
		
		Circle,
		CircleWait,
		SetList,
		UpdateMsk,
		Update,
	};
	
	public Scene scene = Scene.Circle;
	
	/// <summary>
	/// Given as fractions of the screen; Init multiplies them by m_screenRect, so a 640-wide screen
	/// gives a width of 0.75182 * 640 ≈ 481.2. Calling Init again would multiply them a second
	/// time.
	/// </summary>
	public float scrollBGWidth = 0.75182f;
	public float scrollBGHeight = 0.66925f;

	public GameObject nullText;
	
	
	/// <summary>
	/// Pointer y at press time, set by OnListDown. The tap handlers reject a tap that ends more
	/// than a tenth of the screen height away from it, and OnListDrag uses it for a 10-pixel dead
	/// zone while isInitTap is set.
	/// </summary>
	public float initTouchPos;
	public bool isInitTap;

	/// <summary>
	/// Last per-frame drag delta in pointer pixels. After release (isImpact), Update keeps applying
	/// it and moves it toward zero by m_ScaleGUI each frame.
	/// </summary>
	public float impact;
	public bool isImpact;

	/// <summary>
	/// Largest upward offset listParent may take. setList computes it as rows * row height - view
	/// height, clamped at 0.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// Scroll bar position for a list at the top, recorded in InitView; Update subtracts the scroll
	/// bar offset from its y.
	/// </summary>
	public Vector3 scrollBarInitPos = new Vector3();
	
	/// <summary>
	/// The order of these paths matters: rectUVs holds the same order after packing, so every
	/// rectId number used below is an index into both arrays.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;

	public Material baseMaterial;
	public Material baseTextMaterial;
	
	public List<Texture2D> listTexMain;
	public List<Material> listBaseMaterial;

	
	/// <summary>
	/// Owner screen. It supplies the short menu, the other friend screens, the popup and the
	/// fractional layout vectors used to place each row's parts.
	/// </summary>
	public FriendBase parentBase{get; private set;}
	
	public GameObject GUI{get; private set;}
	public GameObject listParent{get; private set;}

	public GameObject background{get; private set;}
	public GameObject backBtn{get; private set;}

	public GameObject requestBtn{get; private set;}
	public GameObject applyBtn{get; private set;}
	public GameObject sortBtn{get; private set;}
	public GameObject searchBtn{get; private set;}
	public GameObject listBelt{get; private set;}
	public GameObject listTitle{get; private set;}
	public GameObject leftBtn{get; private set;}
	public GameObject rightBtn{get; private set;}
	
	public List<GameObject> listBase{get; private set;}
	public GameObject scrollBarList{get; private set;}
	public GameObject scrollUpMarkList{get; private set;}
	public GameObject scrollDownMarkList{get; private set;}
	
	/// <summary>
	/// True once the pointer has moved between drag frames beyond the initial dead zone; both tap
	/// handlers do nothing while it is set.
	/// </summary>
	public bool isDraged{get; private set;}
	public float moveY{get; private set;}
	public float pastY{get; private set;}
	public float nowY{get; private set;}
	/// <summary>
	/// World y of the scroll view's top and bottom edges, set in setList from parentScrollBG and
	/// scrollBGHeight.
	/// </summary>
	public float dragLmtTop{get; private set;}
	public float dragLmtBottom{get; private set;}
	
	public CircleData circleData;
	
	/// <summary>
	/// Per-row parts. setList adds exactly one entry to each of these lists per user, so index i in
	/// any of them, in listBase and in userList refers to the same user.
	/// </summary>
	public List<GameObject> listName{get; private set;}
	public List<GameObject> listLevel{get; private set;}
	public List<GameObject> listKLevel{get; private set;}
	public List<GameObject> listFace{get; private set;}
	public List<GameObject> listFaceBG{get; private set;}
	public List<GameObject> listMarriage{get; private set;}
	public List<GameObject> listWishType{get; private set;}
	public List<GameObject> listLastLogin{get; private set;}
	
	public List<CircleUserData> circleUserData;
	public List<CircleMemberUsers> circleMemberUsers;
	public List<SimpleUserData> simpleUsers;
	public List<CircleSimpleCircle> simpleCircles;
	/// <summary>
	/// Users on the current page, cleared and refilled by getRequestFreeUser before each setList.
	/// </summary>
	public List<SimpleUserData> userList;

	public GameObject explainText{get; private set;}
	public GameObject explainListText{get; private set;}
	
	public bool initCreateFlag = true;
	
	public GameObject tabParent{get;private set;}
	/// <summary>
	/// The request and apply tabs. Their GUI3DTextureBase ids (0 and 1) are cast to
	/// FriendApplyKind, so a tab's id must equal the enum value it selects.
	/// </summary>
	public List<GameObject> tabList{get;private set;}

	public GameObject pageNumFrame{get; private set;}
	public GameObject pageNumText{get; private set;}
	/// <summary>
	/// Counts and zero-based page index as last reported by the server; setList shows page + 1.
	/// </summary>
	public int total_results{get; private set;}
	public int total_pages{get; private set;}
	public int page{get; private set;}
	public FriendStatus friendStatus;
	public GameObject totalResultText{get; private set;}

	/// <summary>
	/// Rows are laid out left to right in this many columns; the layout and scroll maths in setList
	/// and Update divide by it.
	/// </summary>
	public int columnCnt = 2;
	
	
	
	/// <summary>
	/// Parents the new object under the owner's GUI and runs Init, which leaves the object
	/// inactive, so Update does not run until setActive(true).
	/// </summary>
	public static FriendApplyReply Instantiate(FriendBase parent){
		
		GameObject inst = new GameObject("FriendApplyReply");
		inst.transform.parent = parent.GUI.transform;
		inst.AddComponent<FriendApplyReply>();
		
		inst.GetComponent<FriendApplyReply>().Init(parent);
		return inst.GetComponent<FriendApplyReply>();
	}
	
	/// <summary>
	/// Stores the owner, scales the scroll view size to the screen and allocates the lists and
	/// status object; it creates no widgets.
	/// </summary>
	public void Init(FriendBase parent){
		
		parentBase = parent;
		
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		scrollBarInitPos = new Vector3();
		
		listBase = new List<GameObject>();
		
		circleMemberUsers = new List<CircleMemberUsers>();
		circleUserData = new List<CircleUserData>();
		simpleCircles = new List<CircleSimpleCircle>();
		simpleUsers = new List<SimpleUserData>();
		userList = new List<SimpleUserData>();
		listName = new List<GameObject>();
		listLevel = new List<GameObject>();
		listKLevel = new List<GameObject>();
		listFace = new List<GameObject>();
		listFaceBG = new List<GameObject>();
		listMarriage = new List<GameObject>();
		listWishType = new List<GameObject>();
		listLastLogin = new List<GameObject>();
		
		friendStatus = new FriendStatus();
		
		total_results = 0;
		total_pages = 0;
		
		// Kept hidden until setActive(true). Because scene starts as Circle, the first active
		// frame sends the list request.
		this.gameObject.SetActive(false);
		
		tabList = new List<GameObject>();
		
	}
	
	/// <summary>
	/// setActive(false) repeats these Destroy calls, and it also removes the GUI tree and turns the
	/// owner's short menu back on.
	/// </summary>
	public void OnDestroy(){
		
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// With false, the atlas texture, materials and the whole generated widget tree are destroyed.
	/// With true, the widgets are rebuilt through InitView and page restarts at 0. scene is left
	/// unchanged here, so a fetch happens only if scene is Circle.
	/// </summary>
	public void setActive(bool isActive){
		
		this.gameObject.SetActive(isActive);
		
		if(!isActive){
			

			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(listParent);
			
			Destroy(GUI);
			
			parentBase.shortMenu.shortMenuActive(true,false);

		}
		else{
			
			AppGameData gData = AppFunc.Instance().getGameData();
			
			// InitView creates a fresh GUI root each time, so it relies on the false branch having
			// destroyed the previous one.
			InitView ();
			// The source textures were dropped by InitView after packing, so they can be unloaded
			// here.
			Resources.UnloadUnusedAssets ();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			parentBase.shortMenu.shortMenuActive(true,false);
			
			page = 0;

		}
		
	}
	
	/// <summary>
	/// Packs every image into one atlas texture and creates the fixed widgets: background, buttons,
	/// tabs, scroll frame, scroll marks, scroll bar and the text objects. Rows are added later by
	/// setList.
	/// </summary>
	public void InitView ()
	{
		tabList.Clear();
		
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.FriendReply;
		
		AppGameData gData = AppFunc.Instance().getGameData();

		// Handlers are switched on this one delegate object between widget creations below, so a
		// new widget must be created after the handlers it needs are set and before they are
		// cleared.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 vecText = new Vector3(0.0f,0.0f,0.0f);
		
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		
		tabParent = new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;
		
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		
		
#region ImageTexturesLoad
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_044",
			"Image/null",
			"Image/GUI/Button/button_295_0",
			"Image/GUI/Button/button_295_1",
			"Image/GUI/Tab/tab_065_0",
			"Image/GUI/Tab/tab_065_1",
			"Image/GUI/Button/button_262_0",
			"Image/GUI/Button/button_262_1",
			"Image/GUI/Button/button_258_0",
			"Image/GUI/Button/button_258_1",
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Parts/parts_130",
			"Image/GUI/Parts/parts_017",
			"Image/GUI/Icon/icon_010",
			"Image/GUI/Icon/icon_011",
			"Image/GUI/Icon/icon_020",
			"Image/GUI/Tab/tab_066_0",
			"Image/GUI/Tab/tab_066_1",
			"Image/GUI/Parts/parts_128_0",
			"Image/GUI/Parts/parts_129_0",
			"Image/GUI/Button/button_259_0",
			"Image/GUI/Button/button_259_1",
			"Image/GUI/Button/button_260_0",
			"Image/GUI/Button/button_260_1",
			"Image/GUI/Parts/parts_127_0",
			"Image/GUI/Parts/parts_126"
			
		};
		
		
		// Loads each path, then packs all of them into texMain with 1 pixel of padding and a 4096
		// size limit; rectUVs[i] is where textureImagePaths[i] ended up in the atlas.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i=0; i<textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		
		// Drops the references to the source textures so that the GC and the later
		// UnloadUnusedAssets can free them.
		for(int i=0; i<textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		
		System.GC.Collect();
#endregion
		
#region ImageTexturesSet
		
		Rect[] rect = new Rect[1];
		int[] rectId = new int[1];
		// rectId holds the single value 0, so the background uses the first path's region.
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
		
		background = GUI3DTextureBase.Instantiate( 0, new Vector3(0.0f, 0.0f, 10.0f), rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		background.layer = 2;		
		background.transform.parent = GUI.transform;
		
		// Later widgets are built with the background renderer's shared material, which carries
		// the atlas.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;


		string str = string.Empty;
		nullText = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.white , onMouseTextBase, null);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		nullText.SetActive(false);
		
#region Background
		
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		str = string.Empty;
		explainText = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleCenter, TextAlignment.Center, 40, Color.black , onMouseTextBase, null);		
		explainText.transform.position = background.transform.position;
		// Moves the text to the background's bottom-left corner, then 62.5% across and 82.5% up; a
		// background scaled 1000 x 600 puts it at (125, 195) from the centre.
		explainText.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, 0);
		float xTrans = background.transform.localScale.x * 0.625f;
		float yTrans = background.transform.localScale.y * 0.825f;
		explainText.transform.Translate(xTrans,yTrans, -0.0001f);
		explainText.layer = 2;			
		explainText.transform.parent = GUI.transform;

		
		
		// Press, release and exit swap the button's texture between its second and first rect,
		// giving a pressed look on the back, search and page buttons.
		onMouseTextureBase.onDown = OnBtnDown;
		onMouseTextureBase.onUp = OnBtnUp;
		onMouseTextureBase.onExit = OnBtnExit;
		
		
		onMouseTextureBase.onUpAsButton = OnBack;
		rect = new Rect[2];
		rectId = new int[]{2, 3};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
		backBtn = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f,1.00f, background.transform.position.z));
		// Moves the button left and down by half its own size from the point given to
		// setGUI3DPosition.
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2,-backBtn.transform.localScale.y / 2, -0.0001f);
		
		backBtn.transform.parent = GUI.transform;
		
		onMouseTextureBase.onUpAsButton = OnSearch;
		rect = new Rect[2];
		rectId = new int[]{6,7};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
		searchBtn = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		searchBtn.transform.position = backBtn.transform.position;
		// Placed exactly one button width to the left of the back button.
		searchBtn.transform.Translate(-searchBtn.transform.localScale.x, 0, 0);

		searchBtn.transform.parent = GUI.transform;
		
		
		// Both page buttons share OnPageBtn; the id passed to Instantiate (0 for left, 1 for
		// right) decides the direction. Both stay hidden until the server reports at least two
		// pages.
		onMouseTextureBase.onUpAsButton = OnPageBtn;
		rect = new Rect[2];
		rectId = new int[]{22,23};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
		leftBtn = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		leftBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.076f,0.46f, background.transform.position.z));
		leftBtn.transform.Translate(0.0f,0.0f, -0.0001f);
		
		leftBtn.transform.parent = GUI.transform;
		leftBtn.SetActive(false);
		
		
		onMouseTextureBase.onUpAsButton = OnPageBtn;
		rect = new Rect[2];
		rectId = new int[]{24,25};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
		rightBtn = GUI3DTextureBase.Instantiate( 1, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		rightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.924f,0.46f, background.transform.position.z));
		rightBtn.transform.Translate(0.0f,0.0f, -0.0001f);
		
		rightBtn.transform.parent = GUI.transform;
		rightBtn.SetActive(false);
		
		
		// Tabs get no press, release or exit texture swap; setList sets their textures from the
		// current kind instead.
		onMouseTextureBase.onDown = null;
		onMouseTextureBase.onUp = null;
		onMouseTextureBase.onExit = null;
		
		onMouseTextureBase.onUpAsButton = OnTab;
		rect = new Rect[2];
		rectId = new int[]{4,5};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
		// Gets id 0 and the apply tab gets id 1; OnTab and setList cast these ids to
		// FriendApplyKind.
		requestBtn = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		requestBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3118f,0.815f, background.transform.position.z));
		requestBtn.transform.Translate(0.0f,0.0f, -0.0001f);
		
		requestBtn.transform.parent = GUI.transform;
		tabList.Add(requestBtn);	
		
		
		onMouseTextureBase.onUpAsButton = OnTab;
		rect = new Rect[2];
		rectId = new int[]{18,19};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
		applyBtn = GUI3DTextureBase.Instantiate( 1, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		applyBtn.transform.position = requestBtn.transform.position;
		applyBtn.transform.Translate(applyBtn.transform.localScale.x, 0, 0);

		applyBtn.transform.parent = GUI.transform;
		// Texture 0 marks the selected tab. The apply tab starts unselected, and the two are
		// swapped when the current kind is Apply.
		applyBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		tabList.Add(applyBtn);
		
		if(gData.m_friendApplyKind == FriendApplyKind.Apply){
			applyBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			requestBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}	
		
		
		// The scroll background gets the list drag handlers, so a drag over empty space in the
		// view still scrolls.
		onMouseTextureBase.onDown = OnListDown;
		onMouseTextureBase.onDrag = OnListDrag;
		onMouseTextureBase.onUp = OnListUp;
		onMouseTextureBase.onUpAsButton = null;

		AppTextureData appTexData = AppFunc.Instance().getTextureData();

		CommonFunc.Instance().setOnePlanePopWindow( appTexData.scrollPath[ "parts_009_0" ], appTexData.scrollTexture[ "parts_009_0" ], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, gData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, onMouseTextureBase);
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.433f, background.transform.position.z));
		// Pushes the scroll background 10 units further along z than the other widgets.
		parentScrollBG.transform.Translate(0.0f, 0.0f, 10.0f);
		
		onMouseTextureBase.onDown = null;
		onMouseTextureBase.onDrag = null;
		onMouseTextureBase.onUp = null;
		
		rect = new Rect[2];
		rectId = new int[]{26};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
		pageNumFrame = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		pageNumFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f,0.81f, background.transform.position.z));
		pageNumFrame.transform.Translate(0.0f,0.0f, -0.0001f);
		// Shrinks the page number frame to 70% width and 80% height.
		pageNumFrame.transform.localScale = new Vector3(pageNumFrame.transform.localScale.x * 0.7f, pageNumFrame.transform.localScale.y * 0.8f, pageNumFrame.transform.localScale.z);

		pageNumFrame.transform.parent = GUI.transform;
		
		rect = new Rect[1];
		rectId = new int[]{10};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);

		scrollUpMarkList = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);	
		// Placed at the top edge of the scroll view, then moved down by half its own height so it
		// sits inside the view. The down mark below mirrors this at the bottom edge.
		scrollUpMarkList.transform.Translate(0.0f, scrollBGHeight / 2, -0.0001f);
		xTrans = 0.0f;
		yTrans = -scrollUpMarkList.transform.localScale.y / 2;
		scrollUpMarkList.transform.Translate(xTrans,yTrans, 0);
		scrollUpMarkList.transform.parent = GUI.transform;
		scrollUpMarkList.layer = 2;
		scrollUpMarkList.SetActive (false);
		
		rect = new Rect[1];
		rectId = new int[]{11};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);

		scrollDownMarkList = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y , background.transform.position.z);
		scrollDownMarkList.transform.Translate(0.0f, -scrollBGHeight / 2, -0.0001f);	
		xTrans = 0.0f;
		yTrans = scrollDownMarkList.transform.localScale.y / 2;
		scrollDownMarkList.transform.Translate(xTrans,yTrans, 0);
		scrollDownMarkList.transform.parent = GUI.transform;
		scrollDownMarkList.layer = 2;
		scrollDownMarkList.SetActive (false);


		rect = new Rect[1];
		rectId = new int[]{12};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);

		scrollBarList = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Starts at the view's top-right corner, and that position is recorded as
		// scrollBarInitPos, the bar's top.
		scrollBarList.transform.Translate(scrollBGWidth / 2, scrollBGHeight / 2, -0.0001f);	
		xTrans = 0.0f;
		yTrans = 0.0f;
		scrollBarList.transform.Translate(xTrans,yTrans, 0);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive (false);
		scrollBarInitPos = scrollBarList.transform.position;

		str = string.Empty;
		explainListText = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black , onMouseTextBase, baseTextMaterial);	
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0.0f, 0.0f, -0.0001f);
		explainListText.layer = 2;	
		explainListText.transform.parent = GUI.transform;
		
		str = string.Empty;
		totalResultText = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleCenter, TextAlignment.Center, 50, Color.white , onMouseTextBase, baseTextMaterial);	
		totalResultText.transform.position = new Vector3(background.transform.position.x, background.transform.position.y, requestBtn.transform.position.z);
		// Starts at the background's bottom-left corner; setList moves it back here on every call
		// before adding the offset for the current kind.
		totalResultText.transform.Translate(-background.transform.localScale.x * 0.5f, -background.transform.localScale.y * 0.5f, -0.0001f);
		totalResultText.layer = 2;	
		totalResultText.transform.parent = GUI.transform;
		
#endregion
#endregion
	}
	
	/// <summary>
	/// Rebuilds the page view from userList and friendStatus: page label, count text, tab states,
	/// one row per user, the empty-list message, scroll limits, scroll marks and scroll bar.
	/// getRequestFreeUser calls it after each successful fetch.
	/// </summary>
	public void setList(){
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 vecText = new Vector3(0.0f,0.0f,0.0f);
		
		
		float width;
		float height;
		Rect[] rect;
		int[] rectId;
		GameObject tempObj;
		int cnt = 0;
		impact = 0.0f;
		
		string str = string.Empty;
		
		// Rows are looked up below as listBase[cnt] with cnt counting from 0, so the row lists
		// must hold no entries from the previous page when the loop starts.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listLevel);
		CommonFunc.Instance().parenrCancelArray(listKLevel);
		CommonFunc.Instance().parenrCancelArray(listFace);
		CommonFunc.Instance().parenrCancelArray(listFaceBG);
		CommonFunc.Instance().parenrCancelArray(listMarriage);
		CommonFunc.Instance().parenrCancelArray(listWishType);
		CommonFunc.Instance().parenrCancelArray(listLastLogin);
		
		
		Destroy(pageNumText);
		
		// A new page always starts scrolled to the top.
		listParent.transform.position = new Vector3(0.0f,0.0f,0.0f);
		listParent.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		
		// Zero-based page 0 of 3 prints "1 / 3"; with no pages the label is "0 / 0".
		int printPage = page;
		if(total_pages <= 0){
			printPage = 0;
		}
		else{
			printPage++;
		}
		str = printPage.ToString() + " / " + total_pages.ToString();
		pageNumText = GUI3DTextBase.Instantiate( 0, str, vecText, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black , onMouseTextBase, baseTextMaterial);
		pageNumText.transform.position = pageNumFrame.transform.position;
		pageNumText.transform.Translate(0.0f, -pageNumFrame.transform.localScale.y * 0.02f, -0.0001f);
		pageNumText.layer = 2;	
		pageNumText.transform.parent = GUI.transform;
		
		// Translate is relative, so the text is moved back to the background corner before each
		// kind-specific offset. Without this the offsets would add up on every call.
		totalResultText.transform.position = new Vector3(background.transform.position.x, background.transform.position.y, requestBtn.transform.position.z);
		totalResultText.transform.Translate(-background.transform.localScale.x * 0.5f, -background.transform.localScale.y * 0.5f, -0.0001f);
		if(gData.m_friendApplyKind == FriendApplyKind.Reply){
			// Reply shows the received-request count from friendStatus, while Apply shows the
			// sent-request count, each with its own horizontal offset.
			totalResultText.GetComponent<GUI3DTextBase>().ChangeText(friendStatus.recv_friend_request.ToString() + "件の友達申請があります。");
			totalResultText.transform.Translate(background.transform.localScale.x * 0.3809f, background.transform.localScale.y * 0.805f, 0);
		}
		else if(gData.m_friendApplyKind == FriendApplyKind.Apply){
			totalResultText.GetComponent<GUI3DTextBase>().ChangeText(friendStatus.send_friend_request.ToString() + "件の友達申請中です。");
			totalResultText.transform.Translate(background.transform.localScale.x * 0.7271f,  background.transform.localScale.y * 0.805f, 0);
		}
		
		// Selects the tab whose id equals the current kind, with texture 0, and deselects the
		// others.
		for(int i=0; i<tabList.Count; i++){
			if(gData.m_friendApplyKind == (FriendApplyKind)tabList[i].GetComponent<GUI3DTextureBase>().id){
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:" + i);
			}
			else{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:" + i);
			}
		}
		

		// Each user gets a base plate with id i, so taps can find the user, plus name, level,
		// couple level, a fixed "--" friendship text, last login, face background, avatar and
		// couple mark.
		for(int i=0; i<userList.Count; i++ ){
			
			SimpleUserData member = userList[i];
			
#region Each
			onMouseTextureBase.onDown = OnListDown;
			onMouseTextureBase.onDrag = OnListDrag;
			onMouseTextureBase.onUp = OnListUp;
			onMouseTextureBase.onUpAsButton = OnListTapUser;
			
			rect = new Rect[1];
			rectId = new int[]{13};
			rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
			
			tempObj = GUI3DTextureBase.Instantiate(i, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			tempObj.transform.position = parentScrollBG.transform.position;
			// Moves the plate to the view's top-left corner, then by column and row. With a 200 x
			// 100 plate in a 480 x 400 view, the start is (-140, 150); cnt 3 is column 1 and row
			// 1, giving (60, 50).
			width = -scrollBGWidth / 2 + tempObj.transform.localScale.x / 2;
			height = scrollBGHeight / 2 - tempObj.transform.localScale.y / 2;
			tempObj.transform.Translate(width, height, 0);
			width = tempObj.transform.localScale.x * (cnt % columnCnt );
			height = -tempObj.transform.localScale.y * (cnt / columnCnt );				
			tempObj.transform.Translate(width, height, -0.0001f);
			tempObj.transform.parent = listParent.transform;
			this.listBase.Add(tempObj);
			
			// Only the plate gets the list drag and tap handlers; the row's parts are created with
			// none.
			onMouseTextureBase.onDown = null;
			onMouseTextureBase.onDrag = null;
			onMouseTextureBase.onUpAsButton = null;
			onMouseTextureBase.onUp = null;
			
			str = member.name;
			//ユーザー名
			tempObj = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleLeft, TextAlignment.Left, 48, Color.black , onMouseTextBase, baseTextMaterial);	
			tempObj.transform.position = listBase[cnt].transform.position;		
			// Each part starts from the plate's bottom-left corner and moves by the owner's
			// vector, scaled by the plate's size. OnListTapUser hands the same vectors to the
			// popup.
			tempObj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);
			width = listBase[cnt].transform.localScale.x * parentBase.vecName.x;
			height = listBase[cnt].transform.localScale.y * parentBase.vecName.y;
			tempObj.transform.Translate(width,height, parentBase.vecName.z);
			tempObj.layer = 2;	
			tempObj.transform.parent = listParent.transform;
			listName.Add(tempObj);
			
			str = member.level.ToString();
			//Lv
			tempObj = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black  , onMouseTextBase, baseTextMaterial);	
			tempObj.transform.position = listBase[cnt].transform.position;			
			tempObj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);
			width = listBase[cnt].transform.localScale.x * parentBase.vecFarmLevel.x;
			height = listBase[cnt].transform.localScale.y * parentBase.vecFarmLevel.y;
			tempObj.transform.Translate(width,height, parentBase.vecFarmLevel.z);
			tempObj.layer = 2;	
			tempObj.transform.parent = listParent.transform;
			listLevel.Add(tempObj);
			
			//カップルLv
			str = member.marriageLevel.ToString();
			tempObj = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black , onMouseTextBase, baseTextMaterial);	
			tempObj.transform.position = listBase[cnt].transform.position;					
			tempObj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);
			width = listBase[cnt].transform.localScale.x * parentBase.vecMarriageLevel.x;
			height = listBase[cnt].transform.localScale.y * parentBase.vecMarriageLevel.y;
			tempObj.transform.Translate(width,height, parentBase.vecMarriageLevel.z);
			tempObj.layer = 2;	
			tempObj.transform.parent = listParent.transform;
			listKLevel.Add(tempObj);
			
			//友好度
			
			str = "--";
			tempObj = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black , onMouseTextBase, baseTextMaterial);	
			tempObj.transform.position = listBase[cnt].transform.position;					
			tempObj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);
			width = listBase[cnt].transform.localScale.x * parentBase.vecFriendShip.x;
			height = listBase[cnt].transform.localScale.y * parentBase.vecFriendShip.y;
			tempObj.transform.Translate(width,height, parentBase.vecFriendShip.z);
			tempObj.layer = 2;	
			tempObj.transform.parent = listParent.transform;
			listWishType.Add(tempObj);
			
			//lastLogin
			str = parentBase.GetLastLoginTime(member.last_login_dttm);
			tempObj = GUI3DTextBase.Instantiate( 0, str, vecText , TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black , onMouseTextBase, baseTextMaterial);	
			tempObj.transform.position = listBase[cnt].transform.position;					
			tempObj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);
			width = listBase[cnt].transform.localScale.x * parentBase.vecTime.x;
			height = listBase[cnt].transform.localScale.y * parentBase.vecTime.y;
			tempObj.transform.Translate(width,height, parentBase.vecTime.z);
			tempObj.layer = 2;	
			tempObj.transform.parent = listParent.transform;
			listLastLogin.Add(tempObj);
			
			//顔
			
			rect = new Rect[1];
			rectId = new int[]{14};
			rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
			
			tempObj = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			tempObj.transform.position = listBase[cnt].transform.position;
			
			tempObj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);
			width = listBase[cnt].transform.localScale.x * parentBase.vecFaceBG.x;
			height = listBase[cnt].transform.localScale.y * parentBase.vecFaceBG.y;
			tempObj.transform.Translate(width,height, parentBase.vecFaceBG.z);
			tempObj.transform.parent = listParent.transform;
			tempObj.layer = 2;		
			// Reading renderer.material gives this tile its own material instance, so the
			// sex-based tint does not change the shared atlas material.
			tempObj.renderer.material.color = CommonFunc.Instance().getSexBGColor(member.sex);
			listFaceBG.Add(tempObj);
			

			rect = new Rect[1];
			rectId = new int[]{14};
			rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
			
			tempObj = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			// The avatar image is fetched by user id and outfit hash, then sized and placed to
			// cover the face background.
			tempObj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(member.userId, member.wearAvatar.hash, TextureSizeKind.S);
			tempObj.transform.localScale = new Vector3(listFaceBG[cnt].transform.localScale.x, listFaceBG[cnt].transform.localScale.y, 1.0f);
			tempObj.transform.position = listFaceBG[cnt].transform.position;
			
			tempObj.transform.Translate(0, 0, parentBase.vecFace.z);
			tempObj.layer = 2;		
			tempObj.isStatic = true;
			
			tempObj.transform.parent = listParent.transform;
			listFace.Add(tempObj);
			
			
			rect = new Rect[2];
			
			// Two regions are passed, rects 16 then 15. The mark is hidden when coupleIdx is -1
			// but is still added, so the row indices stay aligned.
			rectId = new int[]{16, 15};
			rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectId);
			
			tempObj = GUI3DTextureBase.Instantiate( 0, vecText, rect, textureImagePaths[rectId[0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false,  -1);
			
			tempObj.transform.position = listBase[cnt].transform.position;
			tempObj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);
			width = listBase[cnt].transform.localScale.x * parentBase.vecCoupleMark.x;
			height = listBase[cnt].transform.localScale.y * parentBase.vecCoupleMark.y;
			tempObj.transform.Translate(width,height, parentBase.vecCoupleMark.z);
			tempObj.transform.localScale = new Vector3(tempObj.transform.localScale.x * 0.8f, tempObj.transform.localScale.y * 0.8f, tempObj.transform.localScale.z);
			tempObj.layer = 2;	
			tempObj.transform.parent = listParent.transform;
			
			if(member.coupleIdx == -1){
				tempObj.SetActive(false);
			}
			
			listMarriage.Add(tempObj);
			
#endregion
			
			cnt++;
		}

		
		str = string.Empty;
		
		if(gData.m_appPlaza.Count <= 0){
			str = string.Empty;
		}
		// An empty page shows a hint that depends on the kind; otherwise the text is cleared.
		if(userList.Count <= 0){
			if(gData.m_friendApplyKind == FriendApplyKind.Reply){
				str = "他のユーザーの掲示板に書き込んだり\n農園を手伝うと友達申請が届くかもしれません。";
				}
			else if(gData.m_friendApplyKind == FriendApplyKind.Apply){
				str = "気に入ったユーザーがいたら\n積極的に友達申請を送ってみましょう。";
			}
		}
		
		
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);
		
		
		scrollBtmTrans = 0.0f;
		
		
		if(listBase.Count > 0){
			
			// Rows = ceil(count / columnCnt). 11 users make 6 rows, so with a row height of 100
			// and a view of 400 the value is 200. 5 users make 3 rows, giving -100, which is
			// clamped to 0 and allows no scrolling.
			scrollBtmTrans = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
			
			if(scrollBtmTrans < 0.0f){
				scrollBtmTrans = 0.0f;		
			}
		}

		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;

		scrollUpMarkList.SetActive(false);
		if(listBase.Count > 0){
			//3分の1より下
			if(dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f){
				scrollDownMarkList.SetActive(false);
			}
			else{
				scrollDownMarkList.SetActive(true);
			}
		}
		else{
			scrollDownMarkList.SetActive(false);
		}
		
		scrollBarList.SetActive(false);
		if(listBase.Count > 0){
			// The scroll bar appears only when the last row reaches below the view bottom.
			if(dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2){
				scrollBarList.SetActive(true);
			}
		}
		
		Resources.UnloadUnusedAssets ();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Used with OnBtnUp and OnBtnExit, so a press always ends on the first rect whether it is
	/// released on or off the button.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui){
		
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui){
		
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui){
		
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Tears this screen down first, then sets the friend kind back to the list and the apply kind
	/// to Reply, and reopens the owner's friend list with its fetch cycle restarted.
	/// </summary>
	public void OnBack(GUI3DTextureBase gui){
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);

		setActive (false);
		AppGameData gData = AppFunc.Instance().getGameData();

		gData.setFriendKind(FriendKind.FriendList);
		gData.setFriendApplyKind(FriendApplyKind.Reply);
		parentBase.friendList.setActive(true);
		parentBase.friendList.scene = FriendList.Scene.Circle;

	}
	
	
	
	/// <summary>
	/// A tap on the selected tab is ignored. Otherwise the kind changes, page and inertia reset and
	/// scene returns to Circle; the widgets stay, and the rows are rebuilt when the new page
	/// arrives.
	/// </summary>
	public void OnTab(GUI3DTextureBase gui){
		AppGameData gData = AppFunc.Instance().getGameData();
		
		if(gData.m_friendApplyKind == (FriendApplyKind)gui.id){
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().debugLog("OnTab");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gData.setFriendApplyKind((FriendApplyKind)gui.id);
		page = 0;
		impact = 0.0f;
		scene = FriendApplyReply.Scene.Circle;
	}

	/// <summary>
	/// Leaves for user search, resetting the apply kind to Reply. The search screen's scene is set
	/// to Circle before it is activated.
	/// </summary>
	public void OnSearch(GUI3DTextureBase gui){
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);

		setActive (false);
		AppGameData gData = AppFunc.Instance().getGameData();
		gData.setFriendKind(FriendKind.Search);
		gData.setFriendApplyKind(FriendApplyKind.Reply);
		//ユーザー検索へ飛ぶ
		parentBase.friendSearch.scene = FriendSearch.Scene.Circle;
		parentBase.friendSearch.setActive(true);
		
	}

	/// <summary>
	/// Opens the popup for row gui.id. Taps during a drag do nothing. Nothing happens when the
	/// pointer's y, shifted by half the screen height, is outside the view's vertical span, or when
	/// it moved more than a tenth of the screen height since the press (96 pixels on a 960-high
	/// screen).
	/// </summary>
	public void OnListTapUser(GUI3DTextureBase gui){
		
		if(isDraged){
			return ;
		}
		
		AppGameData gData = AppFunc.Instance().getGameData();

		AppUserData userData = AppFunc.Instance().getUserData();
		
		if(parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gData.m_screen_height / 2 ||
		   parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gData.m_screen_height / 2){
		}
		else{

			if(Math.Abs(initTouchPos - Input.mousePosition.y ) > gData.m_screen_height / 10){
				return ;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			gui.ChangeTexture(0);
			
			CommonFunc.Instance().debugLog("OnListTapUser");
			
			if(gData.m_friendApplyKind == FriendApplyKind.Apply){		
				parentBase.friendListPopup.SetState(FriendListPopup.State.FriendApply);
			}
			else{
				parentBase.friendListPopup.SetState(FriendListPopup.State.FriendRequest);
			}
			
			UserStatus userStatus = new UserStatus();
			// gui.id is the row index from setList, so it indexes userList and every per-row list.
			userStatus.setId(userList[gui.id].userId);
			userStatus.setName(userList[gui.id].name);
			userStatus.setSex(userList[gui.id].sex);
			parentBase.friendListPopup.SetUserStatus(userStatus);
			
			parentBase.friendListPopup.setActive(true);

			parentBase.friendListPopup.Rise();
			
			// The popup gets the plate and each part together with the same fractional offsets
			// setList used to place them.
			parentBase.friendListPopup.SetObject(listBase[gui.id], 0.5f, 0.8f, listBase[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listName[gui.id], parentBase.vecName.x, parentBase.vecName.y, listName[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listLevel[gui.id], parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, listLevel[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listKLevel[gui.id], parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y, listKLevel[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listWishType[gui.id], parentBase.vecFriendShip.x, parentBase.vecFriendShip.y, listWishType[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listLastLogin[gui.id], parentBase.vecTime.x, parentBase.vecTime.y, listLastLogin[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listFaceBG[gui.id], parentBase.vecFaceBG.x, parentBase.vecFaceBG.y, listFaceBG[gui.id].transform.position.z);
			parentBase.friendListPopup.SetAvatar(userList[gui.id].wearAvatar, listFace[gui.id].transform.position.z);
			parentBase.friendListPopup.SetSubObject(listMarriage[gui.id], parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y, listMarriage[gui.id].transform.position.z);
			
		}

	}

	/// <summary>
	/// Id 0 steps back and any other id steps forward, both wrapping: with 4 pages, back from page
	/// 0 gives 3 and forward from 3 gives 0. Setting scene to Circle fetches the new page.
	/// </summary>
	public void OnPageBtn(GUI3DTextureBase gui){
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		gui.ChangeTexture(0);
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		if(gui.id == 0){
			CommonFunc.Instance().debugLog("OnPageLeft");	
			page--;
			if(page < 0){
				page = total_pages - 1;
			}
		}
		else{
			CommonFunc.Instance().debugLog("OnPageRight");
			
			page++;
			
			if(page > total_pages - 1){
				page = 0;
			}
		}
		scene = FriendApplyReply.Scene.Circle;
	}
	
	/// <summary>
	/// Starts a gesture: records the press position for the tap and dead-zone tests, and stops any
	/// inertia still running.
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui){
	
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;

		impact = 0.0f;
		isImpact = false;
	}
	
	/// <summary>
	/// Releasing hands the last drag delta in impact to the inertia step in Update.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui){
		isImpact = true;
	}

	/// <summary>
	/// Runs the same drag, view-bounds and distance checks as OnListTapUser, but only shows the
	/// indicator and plays the tap sound.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui){
		
		if(isDraged){
			return ;
		}
		AppGameData gData = AppFunc.Instance().getGameData();
		
		if(parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gData.m_screen_height / 2 ||
		   parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gData.m_screen_height / 2){
		}
		else{

			if(Math.Abs(initTouchPos - Input.mousePosition.y ) > gData.m_screen_height / 10){
				return ;
			}
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		}
	}
	
	/// <summary>
	/// Moves listParent by this frame's pointer delta only if, after the move, the first row's top
	/// is still at or above the view top and the last row's bottom is still at or below the view
	/// bottom. Otherwise it snaps to 0 (top) when the top would drop into the view, or to
	/// scrollBtmTrans. A list shorter than the view therefore stays at 0.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui){
		
		nowY = Input.mousePosition.y;
		float top;
		if(listBase.Count > 0){
			top = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
		}
		else{
			top = dragLmtTop;
		}
		
		float bottom;
		if(listBase.Count > 0){
			bottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
		}
		else{
			bottom = dragLmtBottom;
		}
		
		if(dragLmtTop <= top + (nowY - pastY) && dragLmtBottom >= bottom + (nowY - pastY)){
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		else{
			if(dragLmtTop > top + (nowY - pastY)){
				moveY = 0.0f;
			}
			else{
				moveY = scrollBtmTrans;
			}
		}
		
		listParent.transform.localPosition =  new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		
		// Any movement this frame counts as a drag, except during the initial dead zone. From a
		// press at 500, y 506 is 6 pixels away, under 10, so it is still a tap. Once 10 pixels are
		// reached isInitTap clears, and later small moves count as drags.
		isDraged = pastY == nowY ? false : true;
		
		if(isInitTap){
			
			float dis;
			
			if(initTouchPos > nowY){
				dis = initTouchPos - nowY;
			}
			else{
				dis = nowY - initTouchPos;
			}
			
			if(dis < 10.0f){
				isDraged = false;
			}
			else{
				isInitTap = false;
			}
		}
		
		impact = nowY - pastY;
		
		
		// The marks use edges pulled 30% of a row inward. When both pulled edges lie within the
		// view, the marks keep their state. Otherwise each mark shows while content reaches past
		// its edge by more than that margin.
		if(listBase.Count > 0){
			top = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
		}
		else{
			top = dragLmtTop;
		}
		
		if(listBase.Count > 0){
			bottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
		}
		else{
			bottom = dragLmtBottom;
		}
		
		if(listBase.Count > 0){
			if(dragLmtTop >= top && dragLmtBottom <= bottom){
			}
			else{
				if(dragLmtTop > top + (nowY - pastY)){
					scrollUpMarkList.SetActive(false);
				}
				else{
					scrollUpMarkList.SetActive(true);
				}
				
				if(dragLmtBottom <= bottom + (nowY - pastY)){
					scrollDownMarkList.SetActive(false);
				}
				else{
					scrollDownMarkList.SetActive(true);
				}
			}
		}

		// Keeps the previous y for the next frame's delta; isDraged in Update also compares these
		// two values.
		pastY = nowY;
	}
	
	private void Update(){
		
		switch(scene){
			
			
		// Sends the current kind as "type" and the zero-based page as "p"; the response goes to
		// getRequestFreeUser.
		case Scene.Circle:
			AppGameData gData = AppFunc.Instance().getGameData();
			System.Collections.Hashtable args = new System.Collections.Hashtable();
			
			args.Add("type",((int)gData.m_friendApplyKind).ToString());
			args.Add("p",page.ToString());
			
			SingletonMonoBehaviour<ApiRequest>.Instance.Request( "friend.request_list", args, getRequestFreeUser, false );
			scene = Scene.CircleWait;
			break;
			
		case Scene.CircleWait:
			// The flag is cleared on reading, so each response moves the cycle on only once.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request){
				CommonFunc.Instance().debugLog("scene SetCircleWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.SetList;
			}
			break;
			
		case Scene.SetList:
			scene = Scene.UpdateMsk;
			break;
			
		// The load mask is hidden one frame after SetList is reached.
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
			
			
		case Scene.Update:
			
			//*慣性
			if(isImpact){
				AppGameData gameData = AppFunc.Instance().getGameData();
				
				float top;
				if(listBase.Count > 0){
					top = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
				}
				else{
					top = dragLmtTop;
				}
				
				float bottom;
				if(listBase.Count > 0){
					bottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
				}
				else{
					bottom = dragLmtBottom;
				}
				
				if(dragLmtTop <= top + impact && dragLmtBottom >= bottom + impact){
					moveY = listParent.transform.localPosition.y + impact;
					isDraged = true;
				}
				else{
					if(dragLmtTop > top + impact){
						moveY = 0.0f;
					}
					else{
						moveY = scrollBtmTrans;
					}
				}
				
				listParent.transform.localPosition =  new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
				
				if(listBase.Count > 0){
					top = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
				}
				else{
					top = dragLmtTop;
				}
				
				if(listBase.Count > 0){
					bottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
				}
				else{
					bottom = dragLmtBottom;
				}
				
				if(listBase.Count > 0){
					if(dragLmtTop >= top && dragLmtBottom <= bottom){
					}
					else{
						if(dragLmtTop > top + impact){
							scrollUpMarkList.SetActive(false);
						}
						else{
							scrollUpMarkList.SetActive(true);
						}
						
						if(dragLmtBottom < bottom + impact){
							scrollDownMarkList.SetActive(false);
						}
						else{
							scrollDownMarkList.SetActive(true);
						}
					}
				}
				
				
				isDraged = pastY == nowY ? false : true;
				
				// impact moves toward zero by m_ScaleGUI per frame. With impact 5 and scale 1 it
				// goes 4, 3, 2, 1, 0, and inertia stops after five frames.
				if(impact > 0){
					impact -= 1.0f * gameData.m_ScaleGUI;
					
					if(impact <= 0){
						isImpact = false;
					}
				}
				else{
					impact += 1.0f * gameData.m_ScaleGUI;
					
					if(impact >= 0){
						isImpact = false;
					}
				}
			}
			
			
			// Bar offset = view height * listParent world y / scrollable height. With a 400 view,
			// 200 scrollable and the list at y 100, the bar sits 200 below its top position. No
			// offset is applied when the rows fit in the view.
			float scrollBarTrans = 0.0f;
			if(listBase.Count > 0){
				float scrollBottom = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
				if(scrollBottom > 0.0f){
					
					float listPosY = listParent.transform.position.y;
					scrollBarTrans = scrollBGHeight * listPosY / scrollBottom;
				}
				
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollBarTrans, scrollBarList.transform.position.z);
			}
			
			break;
		}
	}	
	
	
	
	/// <summary>
	/// Ignores a result that serverRequestState rejects. On code 0 it loads the status, users,
	/// counts and page from the JSON reply, sets the page buttons and calls setList. On any other
	/// code it shows an error window whose yes button reloads the Friend scene on the friend list.
	/// </summary>
	public void getRequestFreeUser(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestApplyList");
		
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return ;
		}
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			
			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestApplyList ok");
			
			IDictionary argument = (IDictionary)MiniJSON.Json.Deserialize(result.text);

			if (argument.Contains ("status")) {
				CommonFunc.Instance().debugLog("status");
				
				IDictionary statusPHash = (IDictionary)argument["status"];
				
				// Fills friendStatus, whose received and sent request counts setList shows in the
				// count text.
				gData.setFriendStatus(ref friendStatus, statusPHash);
				
				
				CommonFunc.Instance().debugLog("cap:" + friendStatus.friend_cap);
				CommonFunc.Instance().debugLog("space_grade" + friendStatus.friend_space_grade);
				
				
				
			}
			
			// Cleared even when "request_users" is missing, so such a reply shows an empty page.
			userList.Clear();
			
			if (argument.Contains ("request_users")) {
				CommonFunc.Instance().debugLog("request_users");
				
				IList circleUsers = (IList)argument["request_users"];
				
				gData.setSimpleUserData(ref userList, circleUsers, null, -1);
				
			}

			// A key that is missing or null leaves the previous value in place. int.Parse throws
			// if the value is not an integer.
			if (argument.Contains ("total_results")) {
				if(argument["total_results"] != null){
					total_results = int.Parse(argument["total_results"].ToString());
				}
			}
			CommonFunc.Instance().debugLog("総件数:" + total_results);
			
			if (argument.Contains ("total_pages")) {
				if(argument["total_pages"] != null){
					total_pages = int.Parse(argument["total_pages"].ToString());
				}
			}
			CommonFunc.Instance().debugLog("ページ総数:" + total_pages);
			
			if (argument.Contains ("page")) {
				if(argument["page"] != null){
					// The server's page replaces the one that was requested and becomes the base
					// for the next page button press.
					page = int.Parse(argument["page"].ToString());
				}
			}
			CommonFunc.Instance().debugLog("今のページ:" + page);
			
			// The page buttons are shown only when there are at least two pages, so their
			// wrap-around never runs over an empty range.
			if(total_pages < 2){
				leftBtn.SetActive(false);
				rightBtn.SetActive(false);
			}
			else{
				leftBtn.SetActive(true);
				rightBtn.SetActive(true);
			}
			setList();
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			
			int errorCode = SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code;
			str = "友達申請リスト取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			
			// The yes button plays the back sound, hides the window, sets the friend kind to the
			// list and reloads the "Friend" scene.
			onMouseTextureBase.onUpAsButton =
				delegate(GUI3DTextureBase g)
			{
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
				
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setFriendKind(FriendKind.FriendList);
				CommonFunc.Instance().changeScene("Friend", true, true);
				
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
