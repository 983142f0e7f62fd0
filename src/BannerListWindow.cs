/*
 * Builds a popup that lists banners on a 3D GUI, lets the user scroll the list by dragging and by
 * a flick that slows down, and turns a tap on a banner into a scene change, an in-app web view or
 * a notice request. Instantiate creates a hidden instance, setActive(true) builds the frame
 * through InitView from one packed texture atlas, setInfo stores the banner data and lays out one
 * row per banner in setList, and Rise shows the curtain and opens a preselected banner.
 * OnListDown, OnListDrag, OnListUp and Update share the drag state (pastY, nowY, impact, isImpact,
 * isDraged), and Update also moves the scroll bar. setActive(false) destroys the generated
 * objects, so the next setActive(true) builds them again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using MiniJSON;
using ICSharpCode.SharpZipLib.GZip;

public class BannerListWindow : MonoBehaviour {
	public GameObject GUI{ get; private set; }
	public GameObject endBtn{ get; private set; }
	public GameObject listParent{ get; private set; }
	public GameObject nullText{ get; private set; }
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Starts as a fraction of the screen width and height and is turned into screen units by Init;
	/// with a screen width of 1000 the width becomes 598.59.
	/// </summary>
	public float popBGWidth = 0.59859f;
	public float popBGHeight = 1f;
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	/// <summary>
	/// Size of the visible list viewport, scaled by Init in the same way as the pop size.
	/// </summary>
	public float scrollBGWidth = 0.57576f;
	public float scrollBGHeight = 0.69258f;
	public GameObject title{ get; private set; }
	public GameObject scrollBarList{ get; private set; }
	public GameObject scrollUpMark{ get; private set; }
	public GameObject scrollDownMark{ get; private set; }
	/// <summary>
	/// Pointer y at the press, and whether the pointer has stayed within 10 pixels of it since the
	/// press; OnListDrag uses this as a dead zone before counting movement as a drag.
	/// </summary>
	public float initTouchPos;
	public bool isInitTap;
	/// <summary>
	/// Vertical pointer movement of the last drag frame; after release Update keeps applying it as
	/// a flick speed and shrinks it to zero, while isImpact is true.
	/// </summary>
	public float impact;
	public bool isImpact;
	/// <summary>
	/// One row object per banner, in bannerInfoList order; each row's GUI id is its index, which
	/// OnListTap uses to find its banner.
	/// </summary>
	public List<GameObject> listBase{ get; private set; }
	public bool isDraged{ get; private set; }
	public float moveY{ get; private set; }
	public float initPosY{ get; private set; }
	/// <summary>
	/// Pointer y of the previous drag frame; each drag delta is nowY minus this.
	/// </summary>
	public float pastY{ get; private set; }
	/// <summary>
	/// World y of the viewport's top and bottom edges, set in setList and used to clamp scrolling
	/// and to decide which marks to show.
	/// </summary>
	public float dragLmtTop{ get; private set; }
	public float dragLmtBottom{ get; private set; }
	public float nowY{ get; private set; }
	/// <summary>
	/// Local y of the list parent at which the last row's bottom meets the viewport bottom; 0 when
	/// all rows fit.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// Scroll bar position at build time; Update moves the bar down from here in proportion to the
	/// scroll.
	/// </summary>
	public Vector3 scrollBarInitPos;
	public GameObject CurtainDefault3D{ get; private set; }
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One UV rectangle per entry of textureImagePaths, in the same order, inside the packed atlas
	/// texMain.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public bool initCreateFlag = true;
	public NoticeInfo noticeInfo;
	private List<bannerInfo> bannerInfoList;
	public int pageView;
	/// <summary>
	/// Banner id to open when Rise is called; -1 means none.
	/// </summary>
	public int openBannerId;


	//インスタンスの作成////////////////////////////////
	public static BannerListWindow Instantiate(){
		GameObject obj = new GameObject ("BannerListWindow");
		
		obj.AddComponent<BannerListWindow> ();
		obj.GetComponent<BannerListWindow> ().Init ();
		
		return obj.GetComponent<BannerListWindow> ();
	}
	//初期設定
	public void Init(){
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		
		// The size fields are multiplied in place, so Init runs only once per instance; a second
		// call would scale them again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject> ();
		
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject> ();
		matScrollBG = CommonFunc.Instance ().createMaterial (1.0f);
		
		bannerInfoList = new List<bannerInfo> ();
		
		listBase = new List<GameObject> ();
		
		noticeInfo = new NoticeInfo ();
		
		// Starts hidden so InitView only runs when the window is first shown.
		this.gameObject.SetActive (false);
	}
	/// <summary>
	/// Frees the atlas and materials, and setActive(false) also destroys the built pieces and turns
	/// the short menu back on.
	/// </summary>
	public void OnDestroy(){
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		setActive (false);
	}
	public void setActive(bool isActive){
		this.gameObject.SetActive (isActive);
		
		//非表示の場合
		if (isActive == false) {
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy (listParent);
			Destroy (parentPopBG);
			Destroy (matPopBG);
			Destroy (GUI);
			Destroy (CurtainDefault3D);
			
			// The short menu is enabled while this window is hidden and disabled while it is
			// shown.
			GameObject mainShortObj = GameObject.Find ("ShortMenuMain");
			if (mainShortObj != null) {
				mainShortObj.GetComponent<ShortMenuMain> ().shortMenuActive (true);
			}
		} else {
			// The frame is built before unloading, so the source textures that InitView has
			// stopped referencing after packing can be released.
			InitView();
			
			//どうでもいいアセットの崩壊
			Resources.UnloadUnusedAssets ();		
			
			CommonFunc.Instance ().loadScreenIndicator (false);
			
			GameObject mainShortObj = GameObject.Find ("ShortMenuMain");
			if (mainShortObj != null) {
				mainShortObj.GetComponent<ShortMenuMain> ().shortMenuActive (false);
			}
		}
	}
	//表示の設定
	public void InitView(){
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		AppUserData userData = AppFunc.Instance ().getUserData ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse;
		onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> tex_onMouse;
		tex_onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
		Vector3 initPos = new Vector3 (0, 0, 0);
		
		GUI = new GameObject ("GUI");
		GUI.transform.parent = transform;
		
		listParent = new GameObject ("List");
		listParent.transform.parent = transform;
		
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		parentScrollBG = new GameObject ("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		//イメージの貼り付け
		textureImagePaths = new string [] {
			"Image/null",
			"Image/black_alpha",
			"Image/null",
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Item/banner_null",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Parts/parts_096_4",
			"Image/GUI/Parts/parts_096_6"
		};
		texBase = new Texture2D[textureImagePaths.Length];
		
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = (Texture2D)Resources.Load (textureImagePaths [i]);
		}
		
		texMain = new Texture2D (0, 0);
		
		// PackTextures with 1 pixel of padding resizes texMain into an atlas and returns the UV
		// rectangle of each input in input order.
		rectUVs = texMain.PackTextures (texBase, 1);
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		
		// Clearing the references lets the loaded source textures be unloaded once they are
		// packed.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		
		System.GC.Collect ();
		
		//UV値の取り出し
		Rect[] inputuv		= new Rect[0];
		int[] indexArray	= new int[0];
		
		AppTextureData textureData = AppFunc.Instance ().getTextureData ();
		
		matPopBG = CommonFunc.Instance().createMaterial (1.0f);
		CommonFunc.Instance().setNinePlanePopWindow (textureData.popPath ["window_023"],	textureData.popTexture ["window_023"],	popBGWidth,		popBGHeight,	10, 1.0f, popBGs, textureData.popRcUvs["window_023"],	parentPopBG,  gameData.m_ScaleGUI,	matPopBG, FilterMode.Bilinear, false, tex_onMouse);
		parentPopBG.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.5f, 0.5f, -5f));
		
		// The new int array is zero-filled, so this piece uses index 0 of the atlas.
		inputuv 		= new Rect[1];
		indexArray 		= new int[1];
		inputuv 		= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, indexArray);
		
		nullpopBG 					= GUI3DTextureBase.Instantiate (0, 			new Vector3 (0, 0, -5),	inputuv, 		textureImagePaths [indexArray [0]], 			baseMaterial ,	gameData.m_ScaleGUI, tex_onMouse);
		nullpopBG.transform.parent 		= GUI.transform;
		// Later pieces are built with the material actually on this piece's renderer instead of
		// the one created above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		
		
		nullpopBG.SetActive(false);
		
		// The list handlers are set before the scroll background is built and reset to null right
		// after, before the other pieces are created.
		tex_onMouse.onDown = OnListDown;
		tex_onMouse.onDrag = OnListDrag;
		tex_onMouse.onUp = OnListUp;
		
		CommonFunc.Instance().setOnePlanePopWindow (textureData.scrollPath ["parts_052"],	textureData.scrollTexture ["parts_052"],	scrollBGWidth,		scrollBGHeight,	10, scrollBGs, parentScrollBG,  gameData.m_ScaleGUI,	matScrollBG, FilterMode.Point, true, tex_onMouse);
		// Moves to (-width/2, -height/2) of the pop and then to half its width and 54.68% of its
		// height; with a pop height of 800 the scroll center ends at y = -400 + 437.44 = 37.44.
		parentScrollBG.transform.position		= new Vector3 (-popBGWidth  / 2, -popBGHeight  / 2, -4.9f);
		parentScrollBG.transform.Translate ((popBGWidth) * 0.5f, (popBGHeight) * (0.5468f), 0);
		
		tex_onMouse.onDown = null;
		tex_onMouse.onDrag = null;
		tex_onMouse.onUp = null;
		
		inputuv 		= new Rect[1];
		indexArray 		= new int[1]{1};
		inputuv 		= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, indexArray);

		CurtainDefault3D 	= GUI3DTextureBase.Instantiate(0,			new Vector3(0, 0, 0),	inputuv, textureImagePaths[indexArray[0]], baseMaterial , 	gameData.m_ScaleGUI,	tex_onMouse);

		// The curtain sits 0.01 along z from the scroll background, is scaled to the screen and
		// stays hidden until Rise.
		CurtainDefault3D.transform.Translate (0, 0, parentScrollBG.transform.position.z + 0.01f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		
		CurtainDefault3D.SetActive (false);
		
		CurtainDefault3D.layer = 10;
		
		
		//タイトル
		inputuv 		= new Rect[1];
		indexArray 		= new int[1]{10};
		inputuv 		= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, indexArray);
		
		title					= GUI3DTextureBase.Instantiate (0,				initPos,	inputuv,	textureImagePaths[indexArray[0]],	baseMaterial,	gameData.m_ScaleGUI, tex_onMouse);
		title.transform.position = parentPopBG.transform.position;
		// Same placement as the scroll background but at 94.31% of the pop height, just in front
		// of the pop in z.
		title.transform.Translate (-popBGWidth  / 2, -popBGHeight  / 2, -0.0001f);
		title.transform.Translate (new Vector3 (popBGWidth * 0.5f, popBGHeight * 0.9431f,	0f ));
		title.transform.parent	= GUI.transform;
		title.GetComponent<MeshCollider> ().enabled = false;
		title.layer				= 10;
		
		
		inputuv 		= new Rect[1];
		indexArray 		= new int[1]{3};
		inputuv 		= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, indexArray);
		
		scrollUpMark				= GUI3DTextureBase.Instantiate (0,				initPos,	inputuv,	textureImagePaths[indexArray[0]],	baseMaterial,	gameData.m_ScaleGUI, tex_onMouse);
		scrollUpMark.transform.position = new Vector3 (parentScrollBG.transform.position.x,	parentScrollBG.transform.position.y,parentPopBG.transform.position.z);
		// The up mark sits inside the viewport's top edge and the down mark inside its bottom
		// edge; both stay hidden until setList or a drag turns them on.
		scrollUpMark.transform.Translate (0, scrollBGHeight  / 2 - scrollUpMark.transform.localScale.y / 2, -0.0001f);
		scrollUpMark.layer				= 10;
		scrollUpMark.GetComponent<MeshCollider>().enabled = false;
		scrollUpMark.transform.parent		= GUI.transform;
		
		scrollUpMark.SetActive (false);
		
		inputuv 		= new Rect[1];
		indexArray 		= new int[1]{4};
		inputuv 		= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, indexArray);
		
		scrollDownMark				= GUI3DTextureBase.Instantiate (0,				initPos,	inputuv,	textureImagePaths[indexArray[0]],	baseMaterial,	gameData.m_ScaleGUI, tex_onMouse);
		scrollDownMark.transform.position = new Vector3 		(parentScrollBG.transform.position.x,	parentScrollBG.transform.position.y,	parentPopBG.transform.position.z);
		scrollDownMark.transform.Translate (0, -scrollBGHeight  / 2 + scrollDownMark.transform.localScale.y / 2, -0.0001f);
		scrollDownMark.layer				= 10;
		scrollDownMark.GetComponent<MeshCollider>().enabled = false;
		scrollDownMark.transform.parent		= GUI.transform;
		
		scrollDownMark.SetActive (false);

		inputuv 		= new Rect[1];
		indexArray 		= new int[1]{5};
		inputuv 		= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, indexArray);
		scrollBarList					= GUI3DTextureBase.Instantiate (0,				initPos,	inputuv,	textureImagePaths[indexArray[0]],	baseMaterial,	gameData.m_ScaleGUI, tex_onMouse);

		scrollBarList.transform.position = new Vector3 		(parentScrollBG.transform.position.x,	parentScrollBG.transform.position.y,	parentPopBG.transform.position.z);
		// The bar starts at the viewport's top-right corner and is shown by setList only when the
		// list overflows.
		scrollBarList.transform.Translate (scrollBGWidth  / 2, scrollBGHeight  / 2, -0.0001f);
		scrollBarList.transform.parent		= GUI.transform;
		
		scrollBarList.SetActive (false);
		scrollBarList.GetComponent<MeshCollider>().enabled = false;
		scrollBarList.layer				= 10;
		
		scrollBarInitPos = scrollBarList.transform.position;

		int fontSize							= 60;
		
		initPos = new Vector3 (0, 0, 0);

		string nullMessage = string.Empty;
		
		// The empty text object provides the text material kept in baseTextMaterial so OnDestroy
		// and setActive(false) can destroy it.
		nullText							= GUI3DTextBase.Instantiate (0,				nullMessage,	initPos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize,		Color.black, onMouse, null );
		nullText.transform.position	= parentPopBG.transform.position;
		nullText.transform.Translate (-popBGWidth  / 2, -popBGHeight / 2, -0.0001f);
		nullText.transform.Translate (new Vector3 (popBGWidth * 0.5f, popBGHeight * 0.9531f,	0f ));
		nullText.transform.parent							= GUI.transform;
		nullText.GetComponent<MeshCollider>().enabled = false;
		nullText.layer							= 10;
		baseTextMaterial	= nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial; 
		
		nullText.SetActive( false );


		// These handlers switch the end button between its two atlas images (indexes 7 and 8)
		// through ChangeTexture 1 on press and 0 on release or exit.
		tex_onMouse.onDown = OnBtnDown;
		tex_onMouse.onUp = OnBtnUp;
		tex_onMouse.onExit = OnBtnExit;
		
		//イメージ
		inputuv 		= new Rect[2];
		indexArray 		= new int[2]{7,8};
		inputuv 		= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, indexArray);
		
		endBtn					= GUI3DTextureBase.Instantiate (0,				initPos,	inputuv,	textureImagePaths[indexArray[0]],	baseMaterial,	gameData.m_ScaleGUI, tex_onMouse);
		endBtn.transform.position	= parentPopBG.transform.position;
		endBtn.transform.Translate (-popBGWidth  / 2, -popBGHeight  / 2, -0.0001f);

		// The end button is placed at half the pop width and 13% of its height from the pop's
		// lower-left corner.
		endBtn.transform.Translate (new Vector3 (popBGWidth * 0.5f, popBGHeight * 0.13f, 0f ));
		endBtn.transform.parent	= GUI.transform;
		endBtn.layer				= 10;
		
		tex_onMouse.onDown = null;
		tex_onMouse.onUp = null;
		tex_onMouse.onExit = null;
		
		// Offset used by SetInitPosition: with a pop height of 800 and a screen height of 1000,
		// the window moves down by 900.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2;
	}
	
	/// <summary>
	/// Needs InitView to have run, since it uses listParent, the scroll background and the marks.
	/// Rows are added to listBase in bannerInfoList order.
	/// </summary>
	public void setList(){
		
		CommonFunc.Instance ().loadScreenIndicator (true);
		
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		AppUserData userData = AppFunc.Instance ().getUserData ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse;
		onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> tex_onMouse;
		tex_onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
		// 画像のインスタン化用初期化
		Vector3 initPos 							= new Vector3 (0, 0, 0);
		
		impact = 0;
		
		CommonFunc.Instance ().parenrCancelArray (listBase);
		
		// Resetting the list parent to the origin lays the new rows out unscrolled, which is the
		// position moveY = 0 means in the drag clamps.
		listParent.transform.position = new Vector3 (0, 0, 0);
		listParent.transform.localPosition = new Vector3 (0, 0, 0);
		
		// Rows sit 0.0001 in front of the scroll background.
		initPos = new Vector3 (0, 0, parentScrollBG.transform.position.z - 0.0001f);

		for (int i = 0; i < bannerInfoList.Count; i++) {
			bannerInfo tempBannerInfo = bannerInfoList [i];
			
			// Each row gets the drag and tap handlers, and they are cleared after it is built.
			tex_onMouse.onDown = OnListDown;
			tex_onMouse.onDrag = OnListDrag;
			tex_onMouse.onUp = OnListUp;
			tex_onMouse.onUpAsButton = OnListTap;
			
			// 表示させるUV座標配列、サイズ、パスを取得。
			Rect[] inputuv 		= new Rect[1];
			int[] indexArray 	= new int[1]{6};
			inputuv 			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, indexArray);
			
			GameObject listBaseObj;
			// The id i links this row to bannerInfoList[i] when it is tapped.
			listBaseObj 				= GUI3DTextureBase.Instantiate (i,					initPos,	inputuv,	textureImagePaths[indexArray[0]],	baseMaterial,	gameData.m_ScaleGUI, tex_onMouse);
			
			// Scales the row evenly so its width equals the viewport width; with a viewport 576
			// wide and a row 288 wide the ratio is 2, and the row's height doubles as well.
			float scrllRatio = scrollBGWidth / listBaseObj.transform.localScale.x;
			listBaseObj.transform.localScale = new Vector3 (listBaseObj.transform.localScale.x * scrllRatio,listBaseObj.transform.localScale.y * scrllRatio, listBaseObj.transform.localScale.z);
			
			float posX;
			float posY;
			
			// The first row is placed with its top at the viewport's top edge; every later row
			// starts at the previous row's position and moves down one row height.
			if (listBase.Count <= 0) {
				listBaseObj.transform.position = parentScrollBG.transform.position;
				listBaseObj.transform.Translate ( 0,scrollBGHeight / 2 - listBaseObj.transform.localScale.y / 2, 0 );
				posY = 0;
			} else {
				listBaseObj.transform.position = listBase [listBase.Count - 1].transform.position;
				posY = -listBaseObj.transform.localScale.y;
				
			}
			posX = 0;
			
			listBaseObj.transform.Translate ( posX,posY,-0.0001f );
			listBaseObj.transform.parent			= listParent.transform;
			listBaseObj.layer						= 10;
			// Replaces the placeholder image with the banner's image from imagePath.
			listBaseObj.GetComponent<GUI3DTextureBase>().setDlBannerTexture(tempBannerInfo.imagePath);
			
			listBase.Add (listBaseObj);
			
			tex_onMouse.onDown = null;
			tex_onMouse.onDrag = null;
			tex_onMouse.onUp = null;
			tex_onMouse.onUpAsButton = null;
		}
		
		// Top and bottom edges of the viewport: with a center of 37.44 and a height of 690 they
		// are 382.44 and -307.56.
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;
		
		CommonFunc.Instance().debugLog( dragLmtTop );
		CommonFunc.Instance().debugLog( dragLmtBottom );
		
		scrollBtmTrans = 0;
		
		if (listBase.Count > 0) {
			// Total row height minus viewport height: 5 rows 200 high in a 690 viewport give 310;
			// a negative result means the rows fit and is clamped to 0.
			scrollBtmTrans = listBase [0].transform.localScale.y * listBase.Count - scrollBGHeight;
			CommonFunc.Instance().debugLog( scrollBtmTrans );
			if (scrollBtmTrans < 0) {
				scrollBtmTrans = 0;
			}
		}
		CommonFunc.Instance().debugLog( scrollBtmTrans );
		
		//一番上のリストが下にずらした時に画面に入ったら
		scrollUpMark.SetActive (false);
		
		if (listBase.Count > 0) {
			// The down mark appears only when more than 30% of the last row's height hangs below
			// the viewport bottom.
			if (dragLmtBottom <= listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2 + listBase [listBase.Count - 1].transform.localScale.y*0.3f) {
				scrollDownMark.SetActive (false);
			} else {
				scrollDownMark.SetActive (true);
			}
		} else {
			scrollDownMark.SetActive (false);
		}
		
		scrollBarList.SetActive (false);
		
		if (listBase.Count > 0) {
			// The scroll bar appears when any part of the last row is below the viewport bottom.
			if (dragLmtBottom > listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2) {
				scrollBarList.SetActive (true);
			}
		}
		
		Resources.UnloadUnusedAssets ();
		CommonFunc.Instance ().loadScreenIndicator (false);

		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	
	/// <summary>
	/// Replaces the end button's handlers, so the caller decides what closing the window does.
	/// </summary>
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	/// <summary>
	/// openBannerId defaults to -1, so Rise opens nothing. The rows are rebuilt at once, so the
	/// window must already be built.
	/// </summary>
	public void setInfo(List<bannerInfo> data, int pageView, int openBannerId = -1 ){
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		AppUserData userData = AppFunc.Instance ().getUserData ();
		
		bannerInfoList = data;
		this.pageView = pageView;
		this.openBannerId = openBannerId;
		
		setList();
	}
	public void setOpenEventPop(){
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> tex_onMouse;
		tex_onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
		// Finds the first banner whose id matches openBannerId; selectIndex stays -1 when none
		// does.
		int selectIndex = -1;
		for (int i = 0; i < bannerInfoList.Count; i++) {
			if( openBannerId != bannerInfoList[i].id ) {
				continue;
			}
			
			selectIndex = i;
			break;
		}
		
		// The id is cleared before the result is checked, so a pending banner is opened at most
		// once, even when no banner matches.
		openBannerId = -1;
		
		if( selectIndex == -1 ) {
			return;
		}
		
		bannerInfo info = bannerInfoList [selectIndex];
		
		switch (info.link) {
		case LinkKind.None:
			break;
		// The window hides while the web view is open; the web view's button shows it again and
		// reapplies the banner images.
		case LinkKind.WebView:
			this.gameObject.SetActive (false);
			
			AppManager.GetAppManager().webViewPop.setInfo ( info.linkParamStr , info.link );
			AppManager.GetAppManager().webViewPop.Rise ();
			tex_onMouse.onUpAsButton = delegate(GUI3DTextureBase g) {
				g.ChangeTexture( 0 );
				SoundPlayer.instance.playSE("back");
				this.gameObject.SetActive(true);
				setBannerImage();
				return;
			};
			AppManager.GetAppManager().webViewPop.ChangeTempBtnFunc ( tex_onMouse );
			break;
		case LinkKind.WebViewSns:
			this.gameObject.SetActive (false);
			
			AppManager.GetAppManager().webViewPop.setInfo ( info.linkParamStr , info.link );
			AppManager.GetAppManager().webViewPop.Rise ();
			tex_onMouse.onUpAsButton = delegate(GUI3DTextureBase g) {
				g.ChangeTexture( 0 );
				SoundPlayer.instance.playSE("back");
				this.gameObject.SetActive(true);
				setBannerImage();
				return;
			};
			AppManager.GetAppManager().webViewPop.ChangeTempBtnFunc ( tex_onMouse );
			break;
		case LinkKind.Notice:
			// A notice id other than -1 fetches that notice's text, and getRequestNoticeInfo shows
			// it; -1 goes to the Notice scene with -1 selected.
			if( info.linkParam != -1 ) {
				Hashtable postData = new Hashtable();
				postData.Add( "id" , info.linkParam.ToString() );
				ApiRequest.Instance.Request ("notice.text"		, postData		, getRequestNoticeInfo);
			} else {
				gameData.setnNoticeKind( NoticeKind.Manage );
				gameData.setNoticeSelectId( info.linkParam );
				CommonFunc.Instance().changeScene("Notice", true, true);
			}
			
			break;
		}
	}
	/// <summary>
	/// Pairs rows and banners by index, so listBase must hold at least as many rows as
	/// bannerInfoList has entries.
	/// </summary>
	public void setBannerImage(){
		for (int i = 0; i < bannerInfoList.Count; i++) {
			bannerInfo tempBannerInfo = bannerInfoList [i];
			listBase[i].GetComponent<GUI3DTextureBase>().setDlBannerTexture(tempBannerInfo.imagePath);
		}
	}
	/// <summary>
	/// ChangeTexture 1 shows the pressed image; OnBtnUp and OnBtnExit go back to image 0.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui){
		gui.ChangeTexture( 1 );
	}
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture( 0 );
	}
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture( 0 );
	}
	
	/// <summary>
	/// Shows the curtain and window, then opens the banner set by setInfo's openBannerId if it is
	/// in the list.
	/// </summary>
	public void Rise(){
		CurtainDefault3D.SetActive(true);
		this.gameObject.SetActive(true);
		AppManager.GetAppManager().loadMaskActive(false);
		setOpenEventPop();
	}
	/// <summary>
	/// setActive(false) already deactivates the object and destroys the built pieces; the second
	/// call only sets it inactive again.
	/// </summary>
	public void Hide(){
		setActive (false);
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Moves the window relative to where it is, so each call moves it down by initPosY again.
	/// </summary>
	public void SetInitPosition(){
		gameObject.transform.Translate(0, initPosY, 0);
	}
	/// <summary>
	/// A new press stops any running flick and starts both the drag delta and the tap dead zone
	/// from the current pointer y.
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui){
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		
		impact = 0;
		isImpact = false;
	}
	
	/// <summary>
	/// Release starts the flick that Update runs with the last drag delta.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui){
		isImpact = true;
	}
	
	public void OnListTap(GUI3DTextureBase gui){
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		
		// Converts the pointer y to coordinates centered on the screen by subtracting half the
		// screen height and ignores taps outside the viewport; with a screen height of 1000 and
		// edges at 382.44 and -307.56, pixel y from 192.44 to 882.44 is accepted.
		if( parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gameData.m_screen_height / 2 || parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gameData.m_screen_height / 2 ) {		  
			return;
		}

		// A release more than a tenth of the screen height from the press (100 pixels on a
		// 1000-pixel screen) counts as a scroll, not a tap.
		if (Math.Abs ((initTouchPos - Input.mousePosition.y)) > gameData.m_screen_height / 10) {
			return;
		}

		if (!isDraged) {
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tex_onMouse;
			tex_onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
			impact = 0;
			
			AppUserData	userData	= AppFunc.Instance().getUserData ();
			
			// The row's id is its index in the list, so it selects the matching banner.
			bannerInfo info = bannerInfoList [gui.id];
			
			// The own user and circle are selected for every link kind, including None.
			gameData.setSelectUserId (userData.m_user.id);
			gameData.setSelectCircleIdx (userData.m_user.circleIdx);

			SoundPlayer.instance.playSE("tap");
			switch (info.link) {
			case LinkKind.None:
				break;
			// Each scene link shows the loading indicator, stores what the target scene should
			// open in the game data, and changes scene.
			case LinkKind.Farm:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setSelectUserId (userData.m_user.id);
				gameData.setSelectFarmType (FarmType.Own);
				CommonFunc.Instance().changeScene("MainFarm", true, true);
				break;
			case LinkKind.ShopNoCharge:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setShopKind (ShopKind.NoCharge);
				gameData.setShopTabKind(ShopTabKind.New);
				CommonFunc.Instance().changeScene("Shop", true, true);
				break;
			case LinkKind.ShopCharge:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setShopKind (ShopKind.Charge);
				gameData.setShopTabKind(ShopTabKind.New);
				CommonFunc.Instance().changeScene("Shop", true, true);
				break;
			case LinkKind.ShopGold:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setShopKind (ShopKind.Gold);
				gameData.setShopTabKind(ShopTabKind.New);
				CommonFunc.Instance().changeScene("Shop", true, true);
				break;
			case LinkKind.Quest:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setQuestKind (QuestKind.Own);
				CommonFunc.Instance().changeScene("Quest", true, true);
				break;
			case LinkKind.Gift:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setHomeKind (HomeKind.Warehouse);
				gameData.setWarehouseKind (WarehouseKind.Gift);
				gameData.setProfileKind (ProfileKind.None);
				CommonFunc.Instance().changeScene("myHome", true, true);
				break;
			case LinkKind.Circle:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setCircleKind(CircleKind.OwnCircle);
				gameData.setFriendKind (FriendKind.FriendList);
				CommonFunc.Instance().changeScene("Friend", true, true);
				break;
			case LinkKind.Date:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setDateKind (DateKind.Member);
				gameData.setFriendKind (FriendKind.FriendList);
				CommonFunc.Instance().changeScene("Friend", true, true);
				break;
			case LinkKind.Gacha:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				// The banner's link parameter is passed on as the gacha kind.
				gameData.setGachaKind (info.linkParam);
				CommonFunc.Instance().changeScene("Gacha", true, true);
				break;
			case LinkKind.Marriage:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				AppFunc.Instance().getGameData().setFriendKind( FriendKind.FriendList );
				CommonFunc.Instance().changeScene("Friend", true, true);
				break;
			// Same web view flow as in setOpenEventPop, with the return button showing this window
			// again.
			case LinkKind.WebView:
				this.gameObject.SetActive (false);
				AppManager.GetAppManager().webViewPop.setInfo (info.linkParamStr , info.link);
				AppManager.GetAppManager().webViewPop.Rise ();
				tex_onMouse.onUpAsButton = delegate(GUI3DTextureBase g) {
					g.ChangeTexture( 0 );
					SoundPlayer.instance.playSE("back");
					this.gameObject.SetActive(true);
					setBannerImage();
					return;
				};
				AppManager.GetAppManager().webViewPop.ChangeTempBtnFunc ( tex_onMouse );
				break;
			case LinkKind.WebViewSns:
				this.gameObject.SetActive (false);
				AppManager.GetAppManager().webViewPop.setInfo (info.linkParamStr , info.link);
				AppManager.GetAppManager().webViewPop.Rise ();
				tex_onMouse.onUpAsButton = delegate(GUI3DTextureBase g) {
					g.ChangeTexture( 0 );
					SoundPlayer.instance.playSE("back");
					this.gameObject.SetActive(true);
					setBannerImage();
					return;
				};
				AppManager.GetAppManager().webViewPop.ChangeTempBtnFunc ( tex_onMouse );
				break;

			// Same notice handling as in setOpenEventPop, except the loading indicator is shown
			// first.
			case LinkKind.Notice:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				if( info.linkParam != -1 ) {
					Hashtable postData = new Hashtable();
					postData.Add( "id" , info.linkParam.ToString() );
					ApiRequest.Instance.Request ("notice.text"		, postData		, getRequestNoticeInfo);
				} else {
					gameData.setnNoticeKind( NoticeKind.Manage );
					gameData.setNoticeSelectId( info.linkParam );
					CommonFunc.Instance().changeScene("Notice", true, true);
				}
				
				break;
			case LinkKind.MyRoom:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				gameData.setHomeKind( HomeKind.None );
				gameData.setProfileKind( ProfileKind.None );
				CommonFunc.Instance().changeScene("myHome", true, true);
				break;
			case LinkKind.RankingRegular:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				// Both ranking links and the vote link pass the banner's link parameter as the
				// ranking id; they differ in the regular or special kind and in rank or vote.
				gameData.setRankingId( info.linkParam );
				gameData.setRankingRSKind(RankingRSKind.Regular);
				gameData.setRankingKind( RankingKind.Rank );
				gameData.setRankingRankTabKind(RankingRankTabKind.Own);
				CommonFunc.Instance().changeScene("Ranking", true, true);
				break;
			case LinkKind.RankingSpecial:
				CommonFunc.Instance ().loadScreenIndicator (true);				
				gameData.setRankingId( info.linkParam );
				gameData.setRankingRSKind (RankingRSKind.Special);
				gameData.setRankingKind( RankingKind.Rank );
				gameData.setRankingRankTabKind(RankingRankTabKind.Own);
				CommonFunc.Instance().changeScene("Ranking", true, true);
				break;
				
			case LinkKind.Help:
				CommonFunc.Instance ().loadScreenIndicator (true);
				
				CommonFunc.Instance().changeScene("Help", true, true);
				break;
			case LinkKind.RankingVote:
				CommonFunc.Instance ().loadScreenIndicator(true);
				
				gameData.setRankingId (info.linkParam);
				gameData.setRankingRSKind (RankingRSKind.Special);
				gameData.setRankingKind (RankingKind.Vote);
				gameData.setRankingRankTabKind(RankingRankTabKind.Own);
				CommonFunc.Instance().changeScene ("Ranking",true,true);
				break;

			case LinkKind.BBS:
				CommonFunc.Instance ().loadScreenIndicator (true);
				gameData.setSelectUserId (userData.m_user.id);
				CommonFunc.Instance().changeScene("BBS", true, true);
				break;
			default:
				break;
			}
		}
	}
	/// <summary>
	/// Called on every drag frame; moves the list by the pointer's change since the previous frame,
	/// held within the viewport.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui){
		
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		
		nowY = Input.mousePosition.y;
		float top;
		
		if (listBase.Count > 0) {
			// World y of the first row's top edge, or the viewport top when there are no rows.
			top = listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2;
		} else {
			top = dragLmtTop;
		}
		
		float bottom;
		
		if (listBase.Count > 0) {
			bottom = listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2;
		} else {
			bottom = dragLmtBottom;
		}
		
		// If the move would bring the first row's top below the viewport top, the list snaps to
		// its start (0); otherwise if it would lift the last row's bottom above the viewport
		// bottom, it snaps to its end (scrollBtmTrans). The start check is tested first.
		if (dragLmtTop > top + (nowY - pastY) || dragLmtBottom < bottom + (nowY - pastY)) {
			if (dragLmtTop > top + (nowY - pastY)) {
				moveY = 0;
			} else {
				moveY = scrollBtmTrans;
			}
			
		} else {
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		
		listParent.transform.localPosition = new Vector3 (listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		
		// Any movement since the last frame counts as a drag, but within the first 10 pixels from
		// the press it is reset to false, and after that the dead zone no longer applies.
		isDraged = !(pastY == nowY);
		
		if (isInitTap) {
			float diff;
			
			if (initTouchPos > nowY) {
				diff = initTouchPos - nowY;
			} else {
				diff = nowY - initTouchPos;
			}
			
			if (diff < 10) {
				isDraged = false;
			} else {
				isInitTap = false;
			}
		}
		
		// Stored so a release right after this frame starts a flick at this speed.
		impact = nowY - pastY;
		
		if (listBase.Count > 0) {
			// Edges pulled 30% of a row height inward, so a mark appears only when more than 30%
			// of an end row is out of view.
			top = listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2 - listBase [0].transform.localScale.y * 0.3f;
		} else {
			top = dragLmtTop;
		}
		
		if (listBase.Count > 0) {
			bottom = listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2 + listBase [listBase.Count - 1].transform.localScale.y*0.3f;
		} else {
			bottom = dragLmtBottom;
		}
		
		if (listBase.Count > 0) {
			// The marks change only when one of these inner edges has passed a viewport edge.
			if (dragLmtTop < top || dragLmtBottom > bottom) {
				if (dragLmtTop > top + (nowY - pastY)) {
					scrollUpMark.SetActive (false);
				} else {
					scrollUpMark.SetActive (true);
				}
				
				if (dragLmtBottom <= bottom + (nowY - pastY)) {
					scrollDownMark.SetActive (false);
				} else {
					scrollDownMark.SetActive (true);
				}
			}
		}
		
		// Updated last, because the clamp, dead zone and impact above all use the previous frame's
		// value.
		pastY = nowY;
	}
	
	/// <summary>
	/// While a flick runs, moves the list by impact each frame with the same clamps and mark rules
	/// as OnListDrag; every frame it also places the scroll bar.
	/// </summary>
	void Update () {
		if (isImpact) {
			AppGameData gameData = AppFunc.Instance ().getGameData ();
			
			float top;
			
			if (listBase.Count > 0) {
				top = listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2;
			} else {
				top = dragLmtTop;
			}
			
			float bottom;
			
			if (listBase.Count > 0) {
				bottom = listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2;
			} else {
				bottom = dragLmtBottom;
			}
			
			
			// A flick that reaches either end snaps to that end, like a drag.
			if (dragLmtTop > top + impact || dragLmtBottom < bottom + impact) {
				if (dragLmtTop > top + impact) {
					moveY = 0;
				} else {
					moveY = scrollBtmTrans;
				}
			} else {
				moveY = listParent.transform.localPosition.y + impact;
				isDraged = true;
			}
			
			listParent.transform.localPosition = new Vector3 (listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
			
			if (listBase.Count > 0) {
				top = listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2 - listBase [0].transform.localScale.y * 0.3f;
			} else {
				top = dragLmtTop;
			}
			
			if (listBase.Count > 0) {
				bottom = listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2 + listBase [listBase.Count - 1].transform.localScale.y*0.3f;
			} else {
				bottom = dragLmtBottom;
			}
			
			if (listBase.Count > 0) {
				if (dragLmtTop < top || dragLmtBottom > bottom) {
					if (dragLmtTop > top + impact) {
						scrollUpMark.SetActive (false);
					} else {
						scrollUpMark.SetActive (true);
					}
					
					if (dragLmtBottom < bottom + impact) {
						scrollDownMark.SetActive (false);
					} else {
						scrollDownMark.SetActive (true);
					}
				}
			}
			
			
			isDraged = !(pastY == nowY);
			
			// Impact moves one step of m_ScaleGUI toward zero each frame: with impact 5 and a
			// scale of 1 the list moves 5, 4, 3, 2 and 1, 15 in all, and the flick stops. A zero
			// impact moves nothing for one frame and then stops.
			if (impact > 0) {
				impact -= (1f * gameData.m_ScaleGUI);
				if (impact <= 0) {
					isImpact = false;
				}
			} else {
				impact += (1f * gameData.m_ScaleGUI);
				if (impact >= 0) {
					isImpact = false;
				}
			}
		}
		
		// Maps the scroll to the bar's travel: with a 690 viewport, 310 of overflow and the list
		// raised 155, the bar moves down 345, half the viewport.
		float listTransY = 0;
		
		if (listBase.Count > 0) {
			
			float listMaxY = listBase [0].transform.localScale.y * listBase.Count - scrollBGHeight;
			
			if (listMaxY > 0) {
				float listPosY = listParent.transform.position.y;
				listTransY = scrollBGHeight * listPosY / listMaxY;
			}
			
			scrollBarList.transform.position = new Vector3 (scrollBarList.transform.position.x, 
			                                                scrollBarInitPos.y - listTransY, 
			                                                scrollBarList.transform.position.z);
		}
	}
	
	// お知らせ詳細を取得///
	public void getRequestNoticeInfo(ApiRequest.Result result) {
		// Handles the reply to the notice.text request from a banner: on success it shows the
		// notice inside the myHome scene; on an error it shows the error window, which leads to
		// the Notice scene.
		CommonFunc.Instance().debugLog("RequestNoticeInfo");
		if( !ApiRequest.Instance.serverRequestState(result) ) {
			return;
		}
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance ().loadScreenIndicator (false);
		
		GameObject myHomeRoom = GameObject.Find( "myHomeRoom" );
		// A result code of 0 is the success path; any other code shows the error window.
		if( ApiRequest.Instance.server_res_code == 0 ){
			AppManager.GetAppManager().loadAndServerObjActive (false);
			
			CommonFunc.Instance().debugLog("RequestNoticeInfo ok");
			
			// Only a reply that contains a notice entry fills noticeInfo; otherwise the values
			// already in noticeInfo are shown.
			IDictionary json_data = (IDictionary)Json.Deserialize(result.text);
			if( json_data.Contains( "notice" ) ) {
				CommonFunc.Instance().debugLog("notice");
				IDictionary notice_data = (IDictionary)json_data[ "notice" ];
				gameData.setNoticeInfo( ref noticeInfo , notice_data );
			}
			
			CommonFunc.Instance ().loadScreenIndicator (true);
			
			// The notice detail is shown only in the myHome scene when the myHomeRoom object
			// exists; otherwise the banner window comes back.
			if( Application.loadedLevelName == "myHome" ) {
				if( myHomeRoom != null ) {
					myHomeBase myHomeRoomBase =	myHomeRoom.GetComponent<myHomeRoom>().parentBase;
					
					myHomeRoomBase.noticeDetail.setActive( true );
					myHomeRoomBase.noticeDetail.setInfo( noticeInfo );
					
					GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
					onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
					onMouse.onDown = myHomeRoomBase.noticeDetail.OnBtnDown;
					onMouse.onExit = myHomeRoomBase.noticeDetail.OnBtnExit;
					onMouse.onUp = myHomeRoomBase.noticeDetail.OnBtnUp;
					
					// The detail's end button hides the detail and its web view, then brings back
					// the curtain and this window with the banner images reapplied.
					onMouse.onUpAsButton = delegate(GUI3DTextureBase g) {
						SoundPlayer.instance.playSE("back");
						g.ChangeTexture( 0 );
						myHomeRoomBase.noticeDetail.Hide ();
						myHomeRoomBase.noticeDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive ( false );
						CurtainDefault3D.SetActive (true);
						this.gameObject.SetActive(true);
						setBannerImage();
						return;
					};
					
					myHomeRoomBase.noticeDetail.ChangeEndBtnFunc( onMouse );
					
					myHomeRoomBase.noticeDetail.Rise();
					// The curtain and this window are hidden while the notice detail is open.
					CurtainDefault3D.SetActive (false);
					this.gameObject.SetActive(false);
				} else {
					CommonFunc.Instance ().loadScreenIndicator (false);
					CurtainDefault3D.SetActive (true);
					this.gameObject.SetActive(true);
					setBannerImage();
				}
			} else {
				CommonFunc.Instance ().loadScreenIndicator (false);
				CurtainDefault3D.SetActive (true);
				this.gameObject.SetActive(true);
				setBannerImage();
			}
		} else {
			ApiRequest.Instance.setServerRequest (false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
			onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
			
			string textState = string.Empty;
			// A result code of 1 and every other code get different error texts.
			switch( ApiRequest.Instance.server_res_code ){
			case 1:
				textState = "お知らせが見つかりませんでした";
				break;
			default:
				textState = "お知らせ本文取得エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(textState );
			// Confirming the error brings back the window and then changes to the Notice scene.
			onMouse.onUpAsButton = delegate(GUI3DTextureBase g) {
				SoundPlayer.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CurtainDefault3D.SetActive (true);
				this.gameObject.SetActive(true);
				setBannerImage();
				
				CommonFunc.Instance().changeScene("Notice", true, true);
				return;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
}
