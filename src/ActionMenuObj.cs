/*
 * Builds and runs a slide-up menu that lists the objects the user owns in one size category, so
 * one can be picked for a farm field. Instantiate attaches the component and Init sizes it;
 * setActive(true) makes InitView build an atlas-textured window with five category tabs, page
 * buttons and a horizontally scrolling list, and setActive(false) destroys that GUI again. setList
 * fills the current page from GetHaveObject, and OnTab and OnPage rebuild it. Rise and Hide start
 * a vertical slide that Update plays out, and Update also applies the drag inertia and moves the
 * scroll bar. Dragging runs OnListDown, OnListDrag and OnListUp; a tap that did not drag runs
 * OnListTap, which opens the parent's detail window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class ActionMenuObj : MonoBehaviour {
	/// <summary>
	/// Number of list entries shown on one page; setList stops its loop after this many icons and
	/// pageMax is derived from it.
	/// </summary>
	public const int listMax = 12;
	public const int cateNum = 5;		//カテゴリの数
	/// <summary>
	/// Starts as a fraction of the screen size; Init multiplies it by the screen rect in place, so
	/// Init must run only once per component or the size would be scaled twice.
	/// </summary>
	public float popBGWidth = 1.0f;
	public float popBGHeight = 1.0f;
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	
	/// <summary>
	/// Also a screen fraction until Init scales it: with a 1000-wide screen the scroll area becomes
	/// 988.91 wide.
	/// </summary>
	public float scrollBGWidth = 0.98891f;
	public float scrollBGHeight = 0.67175f;
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;

	public GameObject nullObj;
	
	/// <summary>
	/// pageNow is zero-based, while the page label shows pageNow+1 over pageMax.
	/// </summary>
	public int pageMax;
	public int pageNow;

	public MainFarmBase parentBase{get;private set;}
	
	public bool initCreateFlag = true;
	/// <summary>
	/// setList alternates items between two rows (even index on top, odd below), so this is the
	/// number of items placed per column before moving right.
	/// </summary>
	public int columnCnt = 2;
	
	public GameObject GUI{ get; private set;}
	public GameObject listParent{ get; private set;}
	public GameObject tabParent{ get; private set;}
	public GameObject endBtn{ get; private set;}
	public GameObject scrollBarList{ get; private set;}
	public GameObject scrollUpMark{ get; private set;}
	public GameObject scrollDownMark{ get; private set;}
	public GameObject prevBtn{ get; private set;}
	public GameObject nextBtn{ get; private set;}
	public GameObject pageObj{ get; private set;}
	public List<GameObject> tabList{ get; private set;}
	public List<GameObject> listBase{ get; private set;}
	public List<GameObject> numlist{ get; private set;}
	public List<GameObject> imgObjEffHavList{ get; private set;}
	public List<GameObject> imgObjEffHpList{ get; private set;}
	
	/// <summary>
	/// Slide state read by Update: dirAnime 1 means rising, -1 means hiding, and moveY is the
	/// vertical step applied each frame.
	/// </summary>
	public bool isAnime{ get; private set;}
	public int dirAnime{ get; private set;}
	public float moveY{ get; private set;}
	public float consMoveY;//スライド速度
	public float initPosY{ get; private set;}
	public GameObject explainListText{ get; private set;}
	public bool isDraged{ get; private set;}
	public float pastX{ get; private set;}
	/// <summary>
	/// How far left listParent may be shifted so the last column reaches the right edge of the
	/// scroll area; zero when all icons fit.
	/// </summary>
	public float scrollBtmTrans = 0;
	public float dragLmtLeft{ get; private set;}
	public float dragLmtRight{ get; private set;}
	/// <summary>
	/// World position of the scroll bar when the list is unshifted; Update offsets the bar from
	/// this point.
	/// </summary>
	public Vector3 scrollBarInitPos = new Vector3();
	/// <summary>
	/// Mouse x when the press began, used to tell a tap from a drag both while dragging and on
	/// release.
	/// </summary>
	public float initTouchPos = 0;
	public bool isInitTap = false;
	public float nowX{ get; private set;}
	public float moveX{ get; private set;}
	/// <summary>
	/// Last horizontal drag delta; after release Update keeps moving the list by it and shrinks it
	/// toward zero.
	/// </summary>
	public float impact = 0;
	public bool isImpact = false;
	
	public GameObject CurtainDefault3D{ get; private set;}				//カーテン
	
	/// <summary>
	/// Creates the menu under the parent's GUI object, adds this component and runs Init before
	/// returning it, so the returned menu starts inactive.
	/// </summary>
	public static ActionMenuObj Instantiate(MainFarmBase parent)
	{
		GameObject gameObject = new GameObject("ActionMenuObj");
		gameObject.transform.parent = parent.GUI.transform;
		gameObject.AddComponent(typeof(ActionMenuObj));
		gameObject.GetComponent<ActionMenuObj>().Init(parent);
		
		return gameObject.GetComponent<ActionMenuObj>();
	}

	/// <summary>
	/// Stores the parent and prepares empty lists and sizes only; no GUI objects exist until
	/// setActive(true) runs InitView.
	/// </summary>
	public void Init(MainFarmBase parent)
	{
		parentBase = parent;
		consMoveY = 100.0f;
		
		// Turns the fractional sizes into absolute GUI units using the current screen rect.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();

		matScrollBG = CommonFunc.Instance().createMaterial((float)1.0);

		AppGameData gameData = AppFunc.Instance().getGameData();
		itemList = new List<UserHaveObject>();
		
		tabList = new List<GameObject>();
		listBase = new List<GameObject>();
		numlist = new List<GameObject>();
		scrollBarInitPos = new Vector3((float)0,(float)0,(float)0);
		imgObjEffHavList = new List<GameObject>();
		imgObjEffHpList = new List<GameObject>();
		// Keeps the menu hidden until setActive(true) builds its contents.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Releases the atlas texture and shared materials and then runs the same teardown as
	/// setActive(false).
	/// </summary>
	public void OnDestroy()
	{
		UnityEngine.Object.Destroy(texMain);
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// Activating builds the whole GUI fresh through InitView; deactivating destroys the atlas,
	/// materials and the roots of the built hierarchy, so each show and hide cycle rebuilds
	/// everything.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(isActive){
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		} else {
			// parentScrollBG and the buttons are children of GUI, so destroying GUI removes them
			// as well.
			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);
			UnityEngine.Object.Destroy(listParent);
			UnityEngine.Object.Destroy(tabParent);
			UnityEngine.Object.Destroy(parentPopBG);
			UnityEngine.Object.Destroy(matPopBG);
			UnityEngine.Object.Destroy(GUI);
		}
	}
	
	
	/// <summary>
	/// Atlas sources: the index in this array is the index into rectUVs, and the numbers passed as
	/// tmpIndex below select entries from it.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public string[] textureAry;
	
	public int selectFieldId;
	
	/// <summary>
	/// Builds the menu in a fixed order: atlas and materials first, then the pop window, scroll
	/// area, buttons, marks, texts and tabs, because later elements are placed relative to the
	/// positions of earlier ones.
	/// </summary>
	public void InitView(){
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegater = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegater2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPos = new Vector3(0, 0, 0);
		// Resets the category to Size1_1 and the page to zero, so a category given to setInfo
		// before this call is overwritten.
		selectTab = ObjectCategoryEnum.Size1_1;
		pageNow = 0;
		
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
		
		textureImagePaths = new string[] {
			"Image/null",										//0
			"Image/GUI/Button/button_011_0",					//1 スクロール方式(下部
			"Image/GUI/Button/button_011_1",					//2 スクロール方式(下部(ボタン押下)
			"Image/GUI/Item/item_m",							//3 F種
			"Image/GUI/Parts/parts_002",						//4 スクロール方式(下部
			"Image/GUI/Parts/parts_003",						//5 スクロール方式(上部
			"Image/null",										//6 scroll：
			"Image/null",										//7 scroll：
			"Image/null",										//8 scroll：
			"Image/null",										//9 scroll：
			"Image/null",										//10 scroll：
			"Image/GUI/Tab/tab_029_0",							//11 タブ((オレンジ形
			"Image/GUI/Tab/tab_029_1",							//12 タブ((オレンジ形(ボタン押下)
			"Image/GUI/Tab/tab_030_0",							//13 畑タブ(1*2
			"Image/GUI/Tab/tab_030_1",							//14 畑タブ(1*2(ボタン押下)
			"Image/GUI/Tab/tab_031_0",							//15 畑タブ(2*2
			"Image/GUI/Tab/tab_031_1",							//16 畑タブ(2*2(ボタン押下)
			"Image/GUI/Tab/tab_032_0",							//17 畑タブ(2*3
			"Image/GUI/Tab/tab_032_1",							//18 畑タブ(2*3(ボタン押下)
			"Image/GUI/Tab/tab_033_0",							//19 畑タブ(3*3
			"Image/GUI/Tab/tab_033_1",							//20 畑タブ(3*3(ボタン押下)
			"Image/GUI/Item/scrollMark",						//21
			"Image/GUI/Button/button_up_001_0",					//22 listUp
			"Image/GUI/Button/button_stat_000_0",				//23 listDown
			"Image/GUI/Button/button_141_0",					//24 prevButton
			"Image/GUI/Button/button_142_0",					//25 nextButton
		};
		
		textureAry = new string[] {
			"parts_000_4",					
			"parts_000_5",					
			"parts_000_6",					
			"parts_000_7",					
			"parts_000_8",					
		};

		// Loads each path as a texture so they can be packed into one atlas.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0, 0);
		// Packs all loaded textures into texMain with one pixel of padding and at most 4096 pixels
		// per side; the returned UV rects keep the order of textureImagePaths.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1,1,1,1);
		
		// The atlas now holds the pixels, so the per-image references are dropped before
		// collecting garbage.
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		System.GC.Collect();
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();

matPopBG = CommonFunc.Instance().createMaterial ((float)1.0);
CommonFunc.Instance().setNinePlanePopWindow(
	textureData.popPath["window_000"],
	textureData.popTexture["window_000"],
	popBGWidth, 
	popBGHeight, 
	10,
	1.0f, 
	popBGs, 
	textureData.popRcUvs["window_000"],
	parentPopBG,
	AppFunc.Instance().getGameData().m_ScaleGUI, 
	matPopBG,
	FilterMode.Bilinear,
	false,//カリングあるなし
	delegater2);
// Places the pop window root at the GUI position for (0.5, 0, -4) and then raises it by half its
// height.
parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.0f, -4));
float posX;
float posY = popBGHeight/2;
parentPopBG.transform.Translate(0.0f, posY, 0.0f);

Rect[] tmpRectUVs = new Rect[1];
int[] tmpIndex = new int[1];
tmpRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpIndex);

// A hidden quad built from atlas entry 0; its renderer's shared material becomes baseMaterial, so
// every later textured element is built with the same material instance.
nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, -4), tmpRectUVs, textureImagePaths[tmpIndex[0]], baseMaterial,
	gameData.m_ScaleGUI, delegater2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
nullpopBG.transform.parent = GUI.transform;
baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
nullpopBG.SetActive(false);

nullObj = GUI3DTextBase.Instantiate(0, "", new Vector3(0.0f, 0.0f, 0.0f), TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, delegater, null);
nullObj.layer = 2;
nullObj.transform.parent = GUI.transform;
// An empty text object whose shared material is reused as baseTextMaterial for every text created
// afterwards.
baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;



// The list drag handlers are set only while the scroll background is created, so that the scroll
// area takes drags like the item icons do.
delegater2.onDown = OnListDown;
delegater2.onDrag = OnListDrag;
delegater2.onUp = OnListUp;

	CommonFunc.Instance().setOnePlanePopWindow(
		textureData.scrollPath["parts_000_4"],
		textureData.scrollTexture["parts_000_4"],
		scrollBGWidth, 
		scrollBGHeight, 
		10, 
		scrollBGs, 
		parentScrollBG,
		gameData.m_ScaleGUI, 
		matScrollBG,
		FilterMode.Point,
		true,//カリングあるなし
		delegater2);
// Sets the scroll area in front of the pop window at z -3.5, moves it to the window's bottom-left
// corner, then centers it horizontally and lifts it to 41.09 percent of the window height.
parentScrollBG.transform.position = new Vector3(parentPopBG.transform.position.x, parentPopBG.transform.position.y, -3.5f);
parentScrollBG.transform.Translate(-popBGWidth/2, -popBGHeight/2, 0);
posY = popBGHeight*0.4109f;
posX = popBGWidth/2;
parentScrollBG.transform.Translate(posX, posY, 0.0f);



// Clears every handler before the close button and scroll marks are created, so they are built
// with no list callbacks.
delegater2.onDown = null;
delegater2.onDrag = null;
delegater2.onUp = null;
delegater2.onDown = null;
delegater2.onUp = null;
delegater2.onExit = null;
delegater2.onUpAsButton = null;
tmpRectUVs = new Rect[2];
tmpIndex = new int[] { 1, 2 };
tmpRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpIndex);
// Close button using atlas entries 1 and 2 as its two textures; its handlers are supplied later
// through ChangeEndBtnFunc.
endBtn = GUI3DTextureBase.Instantiate(0, initPos, tmpRectUVs, textureImagePaths[tmpIndex[0]], baseMaterial,
	gameData.m_ScaleGUI,
	delegater2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);

// From the window's bottom-left corner it moves to 95.59 percent of the width and 92.18 percent of
// the height, near the top-right corner, and 0.0001 closer to the camera so it draws in front.
endBtn.transform.position = parentPopBG.transform.position;
endBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
posX = popBGWidth*0.9559f;
posY = popBGHeight*0.9218f;
endBtn.transform.Translate(posX, posY, 0.0f);

endBtn.transform.parent = GUI.transform;
endBtn.layer = 10;

delegater2.onDown = null;
delegater2.onUp = null;
delegater2.onExit = null;
delegater2.onUpAsButton = null;
tmpRectUVs = new Rect[1];
tmpIndex = new int[] {4};
tmpRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpIndex);
scrollUpMark = GUI3DTextureBase.Instantiate(0, initPos, tmpRectUVs, textureImagePaths[tmpIndex[0]], baseMaterial,
	gameData.m_ScaleGUI,
	delegater2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
// The up mark sits inside the left edge of the scroll area, offset by half its own width; it
// starts hidden with its collider disabled so it never takes input.
posX = -scrollBGWidth/2 + scrollUpMark.transform.localScale.x/2;
posY = 0;
scrollUpMark.transform.Translate(posX, posY, -0.0001f);
scrollUpMark.layer = 2;
scrollUpMark.transform.parent = GUI.transform;
scrollUpMark.SetActive(false);
scrollUpMark.layer = 10;
scrollUpMark.GetComponent<MeshCollider>().enabled = false;

tmpRectUVs = new Rect[1];
tmpIndex = new int[] {5};
tmpRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpIndex);
scrollDownMark = GUI3DTextureBase.Instantiate(0, initPos, tmpRectUVs, textureImagePaths[tmpIndex[0]], baseMaterial,
	gameData.m_ScaleGUI,
	delegater2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
// The down mark mirrors the up mark at the right edge, using the up mark's width for the inset.
posX = scrollBGWidth/2 - scrollUpMark.transform.localScale.x/2;
posY = 0;
scrollDownMark.transform.Translate(posX, posY, -0.0001f);
scrollDownMark.layer = 2;
scrollDownMark.transform.parent = GUI.transform;
scrollDownMark.SetActive(false);
scrollDownMark.layer = 10;
scrollDownMark.GetComponent<MeshCollider>().enabled = false;

tmpRectUVs = new Rect[1];
tmpIndex = new int[] {21};
tmpRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpIndex);
scrollBarList = GUI3DTextureBase.Instantiate(0, initPos, tmpRectUVs, textureImagePaths[tmpIndex[0]], baseMaterial,
	gameData.m_ScaleGUI, 
	delegater2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);

scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
scrollBarList.transform.Translate(-scrollBGWidth/2, -scrollBGHeight/2, -0.0001f);
// The bar starts at the bottom-left corner of the scroll area and is drawn at twice its atlas
// size.
scrollBarList.transform.localScale = new Vector3 (scrollBarList.transform.localScale.x * 2, scrollBarList.transform.localScale.y * 2, scrollBarList.transform.localScale.z);
scrollBarList.transform.parent = GUI.transform;
scrollBarList.layer = 10;
scrollBarList.SetActive(false);
// Recorded after placement; Update shifts the bar along x from this point as the list scrolls.
scrollBarInitPos = scrollBarList.transform.position;


string message = string.Empty;
explainListText = GUI3DTextBase.Instantiate(0, message, initPos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,delegater, baseTextMaterial);
explainListText.transform.position = parentScrollBG.transform.position;
explainListText.transform.Translate(0.0f, 0.0f, -0.0001f);
explainListText.GetComponent<MeshCollider>().enabled = false;
explainListText.layer = 10;
explainListText.transform.parent = GUI.transform;

message = string.Empty;
// Page label placed at 12.92 percent of the window width and 94.25 percent of its height from the
// bottom-left corner.
pageObj = GUI3DTextBase.Instantiate(0, message, initPos, TextAnchor.MiddleCenter, TextAlignment.Center, 58, Color.black,delegater, baseTextMaterial);
pageObj.transform.position = parentPopBG.transform.position;
pageObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
posX = popBGWidth*0.1292f;
posY = popBGHeight*0.9425f;
pageObj.transform.Translate(posX, posY, 0.0f);
pageObj.layer = 10;
pageObj.transform.parent = GUI.transform;

// OnPage is set only while the two page buttons are built, and it tells them apart by id.
delegater2.onUpAsButton = OnPage;

tmpRectUVs = new Rect[1];
tmpIndex = new int[] {24};
tmpRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpIndex);
// Previous button has id 0, which OnPage treats as going back a page.
prevBtn = GUI3DTextureBase.Instantiate(0, initPos, tmpRectUVs, textureImagePaths[tmpIndex[0]],baseMaterial,
	gameData.m_ScaleGUI,
	delegater2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
prevBtn.transform.position = pageObj.transform.position;
posX = -popBGWidth*0.07f;
posY = 0;
prevBtn.transform.Translate(posX, posY, 0.0f);
prevBtn.layer = 10;
prevBtn.transform.parent = GUI.transform;
prevBtn.SetActive(false);

tmpRectUVs = new Rect[1];
tmpIndex = new int[] {25};
tmpRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpIndex);
// Next button has id 1, which OnPage treats as going forward a page.
nextBtn = GUI3DTextureBase.Instantiate(1, initPos, tmpRectUVs, textureImagePaths[tmpIndex[0]],baseMaterial,
	gameData.m_ScaleGUI,
	delegater2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
nextBtn.transform.position = pageObj.transform.position;
posX = popBGWidth*0.07f;
posY = 0;
nextBtn.transform.Translate(posX, posY, 0.0f);
nextBtn.layer = 10;
nextBtn.transform.parent = GUI.transform;
nextBtn.SetActive(false);

delegater2.onUpAsButton = null;

setTab();

// Rise first moves the menu down by this amount, and Hide slides it until its y reaches this
// value.
initPosY = -scrollBGHeight;
}

	public ObjectCategoryEnum selectTab{ get; private set;}
	public int selectField{ get; private set;}
	
	/// <summary>
	/// Builds the five category tabs left to right; each uses a pair of atlas entries starting at
	/// the given index.
	/// </summary>
	public void setTab(){
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		CommonFunc.Instance ().parenrCancelArray (tabList);
		tabCreate(0, 11, ObjectCategoryEnum.Size1_1);
		tabCreate(1, 13, ObjectCategoryEnum.Size1_2);
		tabCreate(2, 15, ObjectCategoryEnum.Size2_2);
		tabCreate(3, 17, ObjectCategoryEnum.Size2_3);
		tabCreate(4, 19, ObjectCategoryEnum.Size3_3);
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// Creates one tab whose GUI id is the category value, which OnTab later reads back to switch
	/// categories.
	/// </summary>
	public void tabCreate (int id, int imgIdx, ObjectCategoryEnum kind)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegater;		// 3Dボタンクリック処理
		delegater = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		Vector3 initPos = new Vector3 (0, 0, 0);
		float posX;
		float posY;
		
		delegater.onUpAsButton = OnTab;
		
		Rect[] tmpRectUVs = new Rect[2];
		int[] tmpIndex = new int[] {imgIdx, imgIdx+1};
		tmpRectUVs = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, tmpIndex);
		GameObject tmpTabUP = GUI3DTextureBase.Instantiate ((int)kind, initPos, tmpRectUVs, textureImagePaths [tmpIndex [0]], 
		                                                    baseMaterial, gameData.m_ScaleGUI, delegater,GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		tmpTabUP.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		tmpTabUP.transform.Translate(-scrollBGWidth/2, scrollBGHeight/2, 0);
		// Tabs sit side by side above the scroll area: tab id n has its center at (n + 0.5) tab
		// widths from the left edge and half a tab height above the top edge.
		posX = tmpTabUP.transform.localScale.x/2 + tmpTabUP.transform.localScale.x*id;
		posY = tmpTabUP.transform.localScale.y/2;
		tmpTabUP.transform.Translate(posX, posY, -0.0001f);
		tmpTabUP.transform.parent = tabParent.transform;
		// The selected tab shows its first texture and the others their second, matching what
		// OnTab sets when the selection changes.
		if(selectTab == kind)
		{
			tmpTabUP.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		else
		{
			tmpTabUP.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		
		tmpTabUP.layer = 10;
		
		tabList.Add(tmpTabUP);
		}

	/// <summary>
	/// Rebuilds the current page: removes the old icons, reloads the owned items of the selected
	/// category, updates the page label and buttons, creates up to listMax icons with counts and
	/// effect icons, and recomputes scroll limits and marks.
	/// </summary>
	public void setList()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegater;
		delegater = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegater2;			// 3Dボタンクリック処理
		delegater2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPos = new Vector3(0 ,0, 0);
		string num = string.Empty;
		float posX;
		float posY;
		impact = 0;
		CommonFunc.Instance().parenrCancelArray (listBase);
		CommonFunc.Instance().parenrCancelArray (numlist);
		CommonFunc.Instance().parenrCancelArray (imgObjEffHavList);
		CommonFunc.Instance().parenrCancelArray (imgObjEffHpList);
		// The list offset is reset so new icons are placed relative to the unscrolled scroll area.
		listParent.transform.position = new Vector3(0,0,0);
		listParent.transform.localPosition = new Vector3(0,0,0);
		
		GetHaveObject(selectTab);
		
		// For example 25 matching items give ceil(25 / 12) = 3 pages, and no items give 0 pages.
		pageMax = (int)Math.Ceiling((float)(itemList.Count/(float)listMax));
		num = (pageNow+1).ToString();
		// With no items the label reads 0/0 and, because pageMax is 0, the label is hidden below.
		if(itemList.Count <= 0)
		{
			num = "0";
		}
		num += "/" + pageMax;
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(num);
		// The previous button shows only when there is more than one page and the current page is
		// not the first.
		if(1 < pageMax)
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
		// The next button shows only when there is more than one page and pageNow+1 is below
		// pageMax: with 3 pages it hides on pageNow 2.
		if(1 < pageMax)
		{
			if(pageMax - (pageNow+1) <= 0)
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
		if(pageMax <= 0)
		{
			pageObj.SetActive(false);
		}
		else
		{
			pageObj.SetActive(true);
		}
		
		int num2 = 0;
		// Starts at the first item of the current page, so page 1 begins at item 12, and stops
		// after listMax icons or at the end of itemList.
		for(int i = pageNow*listMax; i < itemList.Count; i++)
		{
			AppObject itemCount = gameData.getObjectData(itemList[i].objectId);
			delegater2.onDown = OnListDown;
			delegater2.onDrag = OnListDrag;
			delegater2.onUp = OnListUp;
			delegater2.onUpAsButton = OnListTap;
			
			Rect[] tmpRectUVs = new Rect[1];
			int[] tmpIndex = new int[] {3};;
			tmpRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpIndex);
			
			GameObject tmpTex = GUI3DTextureBase.Instantiate(itemList[i].objectId, initPos, tmpRectUVs,textureImagePaths[tmpIndex[0]], 
			                                                 baseMaterial, gameData.m_ScaleGUI, delegater2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			tmpTex.transform.position = parentScrollBG.transform.position;
			// Column is num2 / columnCnt and the row follows num2 parity: item 0 goes top-left,
			// item 1 under it, item 2 top of the second column, so 12 items fill six columns.
			posX = -scrollBGWidth/2 + tmpTex.transform.localScale.x/2 + tmpTex.transform.localScale.x*(num2/columnCnt);
			posY = tmpTex.transform.localScale.y/2*(num2 % columnCnt == 0 ? 1 : -1);
			tmpTex.transform.Translate(posX,posY, -0.0001f);
			tmpTex.transform.parent = listParent.transform;
			tmpTex.layer = 10;
			
			tmpTex.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, itemCount.id, TextureSizeKind.S, 0);
			listBase.Add(tmpTex);
			
			// onUp is cleared for the objects created after the icon and set again at the top of
			// the next iteration.
			delegater2.onUp = null;
			
			num = itemList[i].num.ToString();
			
			GameObject textObject = GUI3DTextBase.Instantiate(0, num, initPos, TextAnchor.MiddleCenter, TextAlignment.Center, 42, Color.black,delegater, baseTextMaterial);

			// The count text goes near the icon's bottom-right corner, 80.52 percent across and 9
			// percent up from its lower-left corner.
			textObject.transform.position = listBase[num2].transform.position;
			textObject.transform.Translate(-listBase[num2].transform.localScale.x/2, -listBase[num2].transform.localScale.x/2, 0.0f);
			posX = listBase[num2].transform.localScale.x*0.8052f;
			posY = listBase[num2].transform.localScale.y*0.09f;
			textObject.transform.Translate(posX, posY, -0.0001f);
			textObject.transform.parent = listParent.transform;
			textObject.layer = 10;
			textObject.GetComponent<MeshCollider>().enabled = false;
			numlist.Add(textObject);


			
			// Adds the harvest effect icon (atlas entry 22) and the second effect icon (entry 23)
			// for the item, each at its own depth so the two do not overlap in z.
			CommonFunc.Instance ().setObjectEffectImageIcon (
				itemCount.id, 
				EventKind.ObjectHarvest, 
				ItemKind.Object,
				textObject, 
				listBase[num2], 
				imgObjEffHavList, 
				22, 
				-0.0001f, 
				rectUVs,
				textureImagePaths,
				baseMaterial,
				delegater2, 
				listParent, 
				10
				);
			CommonFunc.Instance ().setObjectEffectImageIcon (
				itemList[i].objectId, 
				EventKind.ObjectFAH, 
				ItemKind.Object,
				textObject, 
				listBase[num2], 
				imgObjEffHpList, 
				23, 
				-0.0002f, 
				rectUVs,
				textureImagePaths,
				baseMaterial,
				delegater2, 
				listParent, 
				10
				);
			
			num2++;
			if(num2 >= listMax)
			{
				break;
			}
		}
		
		
		
		num = string.Empty;
		// When the page has no icons the explanation text names the cell count of the category,
		// the product of its size (1, 2, 4, 6 or 9); otherwise the text is emptied.
		if(listBase.Count <= 0)
		{
			string num5 = "この農園に置ける";
			switch(selectTab){
			case ObjectCategoryEnum.Size1_1:
				num5 += "1";
				break;
			case ObjectCategoryEnum.Size1_2:
				num5 += "2";
				break;
			case ObjectCategoryEnum.Size2_2:
				num5 += "4";
				break;
			case ObjectCategoryEnum.Size2_3:
				num5 += "6";
				break;
			case ObjectCategoryEnum.Size3_3:
				num5 += "9";
				break;
			}
			
			num = num5 + "マスオブジェを所持していません。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(num);
		
		// Horizontal edges of the scroll area in world x; drags and inertia keep the icons from
		// leaving them.
		dragLmtLeft = parentScrollBG.transform.position.x - scrollBGWidth/2;
		dragLmtRight = parentScrollBG.transform.position.x + scrollBGWidth/2;
		scrollBtmTrans = 0;
		
		if(listBase.Count > 0)
		{
			// Content width is icon width times the number of columns; for 200-wide icons in six
			// columns and a 988.91-wide area this is 1200 - 988.91 = 211.09.
			scrollBtmTrans = listBase[0].transform.localScale.x*(float)Math.Ceiling((((float)listBase.Count)/(float)columnCnt)) - scrollBGWidth;
			if(scrollBtmTrans < 0)
			{
				scrollBtmTrans = 0;
			}
		}
		
		scrollUpMark.SetActive(false);
		if(listBase.Count > 0){
			// The down mark shows when the last icon's right edge, less 30 percent of its width,
			// lies past the right edge of the scroll area.
			if(dragLmtRight > listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x/2 
			   - listBase[listBase.Count - 1].transform.localScale.x*0.3f)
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
		
		scrollBarList.SetActive(false);
		if(listBase.Count > 0){
			// The scroll bar shows only when the last icon's right edge passes the right edge of
			// the area, that is when the list can scroll.
			if(dragLmtRight < listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x/2) 
			{
				scrollBarList.SetActive(true);
			}
		}
		
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Stores the category, the index into the parent's farmColliders used when an object is
	/// confirmed, and the field id.
	/// </summary>
	public void setInfo(ObjectCategoryEnum cateNo, int fieldNo, int fieldId)
	{
		selectTab = cateNo;
		selectField = fieldNo;
		selectFieldId = fieldId;
	}
	
	/// <summary>
	/// Switches category: a tap on the already selected tab does nothing, otherwise the tabs are
	/// redrawn, the scroll background texture changes and the list is rebuilt from page 0.
	/// </summary>
	public void OnTab(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		if(gui.id == (int)selectTab) {
			return;
		}
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppTextureData textureData = AppFunc.Instance().getTextureData();


		selectTab = (ObjectCategoryEnum)gui.id;
		for(int i = 0; i < tabList.Count; i++){
			if((int)selectTab == tabList[i].GetComponent<GUI3DTextureBase>().id)
			{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:"+i);
			}
			else
			{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:"+i);
			}
		}
		// The category value indexes the five-entry textureAry, so the category values used for
		// tabs must lie from 0 to 4.
		scrollBGs[0].renderer.material.mainTexture = textureData.scrollTexture[textureAry[gui.id]];
		impact = 0;
		pageNow = 0;
		setList();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// Moves one page back for id 0 or forward for id 1, clamped to the valid range, and rebuilds
	/// the list.
	/// </summary>
	public void OnPage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		AppGameData gameData = AppFunc.Instance().getGameData();
		switch(gui.id)
		{
		case 0:
			pageNow--;
			if(pageNow < 0)
			{
				pageNow = 0;
			}
			break;
		case 1:
			pageNow++;
			// With pageMax 3 and pageNow 2, the increment gives 3, which fails pageNow+1 <= 3, so
			// it is set back to 2.
			if(pageNow+1 > pageMax)
			{
				pageNow = pageMax-1;
			}
			break;
		}
		impact = 0;
		setList();
	}
	
	/// <summary>
	/// Moves the menu down by the scroll height, shows it and starts the upward slide at consMoveY
	/// per frame.
	/// </summary>
	public void Rise()
	{
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Starts the downward slide; a positive step is replaced by a speed scaled by five times the
	/// GUI height, and a negative one is kept.
	/// </summary>
	public void Hide()
	{
		if(moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height*5;
		}
		dirAnime = -1;
		isAnime = true;
	}

	/// <summary>
	/// Moves relative to the current position, so it assumes the menu starts at the origin where
	/// Update leaves it.
	/// </summary>
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0,initPosY, 0);
	}

	/// <summary>
	/// Each frame plays the slide, applies drag inertia, and places the scroll bar to match the
	/// list offset.
	/// </summary>
	void Update(){
		if(isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0, moveY, 0);
			
			switch(dirAnime){
			//出現
			case 1:
				// 上へスライド
				if(moveY > 0) {
					// 0でストップ
					if(gameObject.transform.position.y > 0) {
						// Once the rise passes y 0 the menu snaps to the origin and the step is
						// preset to the negative hide speed.
						gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height*5;
						isAnime = false;
					}
				}
				break;
				//消滅
			case -1:
				// 下へスライド
				if(gameObject.transform.position.y <= initPosY) {
					// When the slide reaches initPosY the GUI is destroyed with setActive(false)
					// and the menu returns to the origin, ready for the next Rise.
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					
					setActive(false);

					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
		
		// Inertia after release: the list keeps moving by impact with the same edge clamping as
		// dragging.
		if(isImpact)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			float checkLeft;
			if(listBase.Count > 0)
			{
				checkLeft = listBase[0].transform.position.x - listBase[0].transform.localScale.x/2;
			}
			else
			{
				checkLeft = dragLmtLeft;
			}
			float checkRight;
			if(listBase.Count > 0)
			{
				checkRight = listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x/2;
			}
			else
			{
				checkRight = dragLmtRight;
			}
			
			// If the shift would bring the first icon's left edge inside the left limit, the list
			// snaps to its start (0); if it would bring the last icon's right edge inside the
			// right limit, it snaps to its end (-scrollBtmTrans); otherwise the shift is applied.
			if(dragLmtLeft < checkLeft + impact || dragLmtRight > checkRight + impact) 
			{
				if(dragLmtLeft < checkLeft + impact )
				{
					moveX = 0;
				}
				else
				{
					moveX = -scrollBtmTrans;
				}
			}
			else
			{
				moveX = listParent.transform.localPosition.x + impact;
				isDraged = true;
			}
			listParent.transform.localPosition = new Vector3(moveX, listParent.transform.localPosition.y, listParent.transform.localPosition.z);
			
			// The marks use edges inset by 30 percent of an icon and are updated only when the
			// list overflows at least one side of the area by that much.
			if(listBase.Count > 0){
				checkLeft = listBase[0].transform.position.x - listBase[0].transform.localScale.x/2 + listBase[0].transform.localScale.x*0.3f;
			}
			else
			{
				checkLeft = dragLmtLeft;
			}
			if(listBase.Count > 0){
				checkRight = listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x/2 
					- listBase[listBase.Count - 1].transform.localScale.x*0.3f;
			}
			else
			{
				checkRight = dragLmtRight;
			}
			
			if(listBase.Count > 0)
			{
				if(dragLmtLeft >= checkLeft || dragLmtRight <= checkRight) 
				{
					if(dragLmtLeft < checkLeft + impact )
					{
						scrollUpMark.SetActive(false);
					}
					else
					{
						scrollUpMark.SetActive(true);
					}
					if(dragLmtRight > checkRight + impact) 
					{
						scrollDownMark.SetActive(false);
					}
					else
					{
						scrollDownMark.SetActive(true);
					}
				}
			}
			
			// This overwrites the value set above by comparing the last two samples recorded by
			// OnListDown and OnListDrag.
			isDraged = !(pastX == nowX);
			
			// Shrinks impact by the GUI scale each frame until it crosses zero: with impact 5 and
			// scale 1 the list moves 5, 4, 3, 2 and 1 units and then stops.
			if(impact > 0)
			{
				impact -= (float)1.0 * gameData.m_ScaleGUI;
				if(impact <= 0)
				{
					isImpact = false;
				}
			}
			else
			{
				impact += (float)1.0 * gameData.m_ScaleGUI;
				if(impact >= 0)
				{
					isImpact = false;
				}
			}
		}
		// Runs every frame while the page has icons, even without a drag.
		float sendPos = 0;
		if(listBase.Count > 0)
		{
			float the_distance = listBase[0].transform.localScale.x*(float)Math.Ceiling(((float)listBase.Count/(float)columnCnt)) - scrollBGWidth;
			if(the_distance > 0)
			{
				float listX = listParent.transform.position.x;
				// Maps the list offset to bar travel across the scroll width: with a 211.09
				// overflow, an offset of -211.09 moves the bar the full 988.91 to the right of its
				// start.
				sendPos = scrollBGWidth * listX/the_distance;
			}
			scrollBarList.transform.position = new Vector3(scrollBarInitPos.x - sendPos, scrollBarList.transform.position.y, scrollBarList.transform.position.z);
		}
	}
	public List<UserHaveObject> itemList;
	
	/// <summary>
	/// Refills itemList with new entries for every owned object of the given category whose count
	/// is above zero, keeping the order of the user's data.
	/// </summary>
	private void GetHaveObject(ObjectCategoryEnum ctgryNo)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		itemList.Clear();

		for(int i = 0; i < userData.m_haveObject.Count; i++)
		{
			AppObject objectData = gameData.getObjectData( userData.m_haveObject[i].objectId);
			if (ctgryNo != objectData.category) {
				continue;
			}
			if(userData.m_haveObject[i].num <= 0) {
				continue;
			}

			UserHaveObject work = new UserHaveObject ();
			work.setObjectId(userData.m_haveObject[i].objectId);
			work.setNum (userData.m_haveObject[i].num);
			itemList.Add (work);
		}
	}
	
	/// <summary>
	/// Hands the caller's handlers to the close button.
	/// </summary>
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	/// <summary>
	/// Pressed look uses the second texture; release and exit restore the first.
	/// </summary>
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
	/// Records where the press began and stops any running inertia so the list follows the finger
	/// from rest.
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		pastX = Input.mousePosition.x;
		isDraged = false;
		initTouchPos = Input.mousePosition.x;
		isInitTap = true;
		impact = 0;
		isImpact = false;
	}
	
	/// <summary>
	/// Starts inertia using the delta left in impact by the last drag event.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui)
	{
		isImpact = true;
	}
	
	/// <summary>
	/// Opens the detail window for the tapped object, whose GUI id is the object id set in setList,
	/// but only for a tap that did not drag.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui)
	{
		if(!isDraged)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();
			// Mouse x is taken relative to the screen center; a tap outside the horizontal span of
			// the scroll area is ignored.
			if(parentScrollBG.transform.position.x - scrollBGWidth/2 > Input.mousePosition.x - gameData.m_screen_width/2 || 
			   parentScrollBG.transform.position.x + scrollBGWidth/2 < Input.mousePosition.x - gameData.m_screen_width/2)
			{
				return;
			}
			// A tap that ended more than about a fifth of the screen width from where it started
			// is treated as a swipe and ignored.
			if(Math.Abs(initTouchPos - Input.mousePosition.x) > gameData.m_screen_width/10*2)
			{
				return;
			}
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			impact = 0;
			CommonFunc.Instance().debugLog(gui.id);
			parentBase.detailWnd.setActive(true);
			parentBase.SetSelectObjectId(gui.id);
			parentBase.SetSelectActionObjectId(gui.id);
			string message = "このオブジェを置きますか？\n必要オブジェスキル : " + gameData.getObjectData(gui.id).needInte;

			parentBase.detailWnd.setInfo(ItemKind.Object, gui.id, gameData.getObjectData(gui.id).explanation, message);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegater;
			delegater = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			delegater.onDown = parentBase.detailWnd.OnBtnDown;
			delegater.onExit = parentBase.detailWnd.OnBtnExit;
			delegater.onUp = parentBase.detailWnd.OnBtnUp;
			// Confirming the placement is handled by the Soil component of the farm collider
			// chosen through selectField from setInfo.
			delegater.onUpAsButton = parentBase.farmColliders[selectField].GetComponent<Soil>().OnObjectYes;
			parentBase.detailWnd.ChangeYesBtnFunc(delegater);
			// The no button plays the back sound and hides the detail window and the mini message
			// window.
			delegater.onUpAsButton = (GUI3DTextureBase g)=>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				parentBase.detailWnd.Hide();
				AppManager.GetAppManager().miniMesWnd.Hide();
			};
			parentBase.detailWnd.ChangeNoBtnFunc(delegater);
			
			// isError stays true only when both checks pass: the object is not limited to couple
			// farms on farm type 0 and the user's skill meets the requirement; the first failing
			// check sets the caution text.
			bool isError = true;
			message = string.Empty;
			if((int)gameData.m_selectFarmType == 0  && 
			   gameData.getObjectData(gui.id).coupleFarmOnlyFlag)
			{
				message = "カップル農園にしか置けません";
				isError = false;
			}
			if(isError && gameData.getObjectData(gui.id).needInte > userData.m_user.inte)
			{
				message = "オブジェスキルが足りません";
				isError = false;
			}
			// When both checks pass, yes and no are offered and the caution is cleared; otherwise
			// only the close button shows, with the caution text.
			if(isError)
			{
				parentBase.detailWnd.wndCaution.GetComponent<GUI3DTextBase>().ChangeText(string.Empty);
				parentBase.detailWnd.yesBtn.SetActive(true);
				parentBase.detailWnd.noBtn.SetActive(true);
				parentBase.detailWnd.endBtn.SetActive(false);
			}
			else
			{
				parentBase.detailWnd.wndCaution.GetComponent<GUI3DTextBase>().ChangeText(message);
				parentBase.detailWnd.yesBtn.SetActive(false);
				parentBase.detailWnd.noBtn.SetActive(false);
				parentBase.detailWnd.endBtn.SetActive(true);
			}
			parentBase.detailWnd.Rise();
		}
	}
	
	/// <summary>
	/// Moves the list with the finger by the change in mouse x since the last sample, clamped to
	/// the list's ends, and updates the marks, the tap state and the inertia delta.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		nowX = Input.mousePosition.x;
		float checkLeft;
		if(listBase.Count > 0)
		{
			checkLeft = listBase[0].transform.position.x - listBase[0].transform.localScale.x/2;
		}
		else
		{
			checkLeft = dragLmtLeft;
		}
		float checkRight;
		if(listBase.Count > 0)
		{
			checkRight = listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x/2;
		}
		else
		{
			checkRight = dragLmtRight;
		}
		
		// Same clamping as the inertia step in Update, using this event's delta instead of impact.
		if(dragLmtLeft < checkLeft + (nowX - pastX) || dragLmtRight > checkRight + (nowX - pastX)) 
		{
			if(dragLmtLeft < checkLeft + (nowX - pastX) )
			{
				moveX = 0;
			}
			else
			{
				moveX = -scrollBtmTrans;
			}
		}
		else
		{
			moveX = listParent.transform.localPosition.x + (nowX - pastX);
			isDraged = true;
		}
		
		listParent.transform.localPosition = new Vector3(moveX, listParent.transform.localPosition.y, listParent.transform.localPosition.z);
		
		// Any movement since the last sample counts as a drag, unless the check below still treats
		// it as a tap.
		isDraged = !(pastX == nowX);
		
		// While the finger stays within 10 units of the starting point the gesture still counts as
		// a tap; once it leaves, isInitTap is cleared and later small moves count as drags.
		if(isInitTap)
		{
			float checkTapPos;
			if(initTouchPos > nowX)
			{
				checkTapPos = initTouchPos - nowX;
			}
			else
			{
				checkTapPos = nowX - initTouchPos;
			}
			if(checkTapPos < 10)
			{
				isDraged = false;
			}
			else
			{
				isInitTap = false;
			}
		}
		
		// Kept so that OnListUp and Update can continue the motion at the last drag speed.
		impact = nowX - pastX;
		
		if(listBase.Count > 0){
			checkLeft = listBase[0].transform.position.x - listBase[0].transform.localScale.x/2 + listBase[0].transform.localScale.x*0.3f;
		}
		else
		{
			checkLeft = dragLmtLeft;
		}
		if(listBase.Count > 0){
			checkRight = listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x/2 
				- listBase[listBase.Count - 1].transform.localScale.x*0.3f;
		}
		else
		{
			checkRight = dragLmtRight;
		}
		if(listBase.Count > 0)
		{
			// The marks update only when the list overflows at least one side by more than 30
			// percent of an icon; each shows while content would remain hidden on its side after
			// this delta.
			if(dragLmtLeft >= checkLeft || dragLmtRight <= checkRight) 
			{
				if(dragLmtLeft < checkLeft + (nowX - pastX) )
				{
					scrollUpMark.SetActive(false);
				}
				else
				{
					scrollUpMark.SetActive(true);
				}
				if(dragLmtRight > checkRight + (nowX - pastX)) 
				{
					scrollDownMark.SetActive(false);
				}
				else
				{
					scrollDownMark.SetActive(true);
				}
			}
		}
		// Must come last so the next drag event and Update measure their delta from this sample.
		pastX = nowX;
	}
}
