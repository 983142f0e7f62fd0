/*
 * A Unity window component that shows the player's couple history as a paged, drag-scrolled list,
 * with a status panel, a tab, page buttons and a button that opens the couple farm. Instantiate
 * attaches it under the parent's GUI and Init prepares its lists and hides it. setActive(true)
 * rebuilds every GUI object through InitView, and all images share one packed atlas texture and
 * one material. getServerNoticeList sends a page request, and getRequestCoupleHistory parses the
 * reply into coupleHistoryList and the page fields, then calls setList to rebuild the rows. Update
 * runs a small state machine whose Update state applies release inertia to the list and moves the
 * scrollbar to match the list offset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;

public class CoupleLog : MonoBehaviour {

	/// <summary>
	/// States for the switch in Update. Init starts in Update, so the SetList, SetListWait and
	/// UpdateMsk steps run only once scene is set to SetList.
	/// </summary>
	public enum Scene{
		SetList,
		SetListWait,
		UpdateMsk,
		Update,
		
	}
	/// <summary>
	/// Owner passed to Init; setActive shows its shortMenu both when this window opens and when it
	/// closes.
	/// </summary>
	public LivingBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	/// <summary>
	/// Width and height start as fractions of the screen rect and Init turns them into world units
	/// by multiplying, so Init must run only once per component or the sizes compound.
	/// </summary>
	public float scrollBGWidth=0.74243f;
	public float scrollBGHeight=0.73841f;
	public bool maskFlag;
	public bool initCreateFlag=true;
	public int columnCnt=1;
	public GameObject background { get; private set; }
	public GameObject explainText { get; private set; }
	public GameObject farmBtn { get; private set; }
	public List<GameObject> tabList { get; private set; }
	public GameObject scrollBarList { get; private set; }
	public GameObject scrollUpMark { get; private set; }
	public GameObject scrollDownMark { get; private set; }
	public GameObject listParent { get; private set; }
	public GameObject tabParent { get; private set; }
	/// <summary>
	/// One row background per entry of coupleHistoryList, in the same order. nameList and timeList
	/// hold that row's text objects at the same index.
	/// </summary>
	public List<GameObject> listBase { get; private set; }
	public List<GameObject> nameList { get; private set; }
	public List<GameObject> timeList { get; private set; }

	public GameObject explainListText { get; private set; }
	public GameObject statusBG { get; private set; }
	public GameObject coupleLevelText { get; private set; }

	public GameObject expText { get; private set; }
	public GameObject expNextText { get; private set; }
	public GameObject farmAddText { get; private set; }

	/// <summary>
	/// Set while the pointer is moving the list; OnListTap ignores a release when it is true.
	/// </summary>
	public bool isDraged { get; private set; }

	/// <summary>
	/// Local y offset that OnListDrag and the inertia step in Update write to listParent. It is 0
	/// at the top and scrollBtmTrans at the bottom.
	/// </summary>
	public float moveY { get; private set; }

	public float initPosY { get; private set; }
	
	/// <summary>
	/// Pointer y from the previous drag event, used to compute the per-event delta.
	/// </summary>
	public float pastY { get; private set; }
	
	/// <summary>
	/// World-space y of the scroll area's top and bottom edges, computed in setList.
	/// </summary>
	public float dragLmtTop { get; private set; }
	
	public float dragLmtBottom { get; private set; }
	
	/// <summary>
	/// Pointer y of the current drag event.
	/// </summary>
	public float nowY { get; private set; }
	public GameObject prevBtn { get; private set; }
	public GameObject nextBtn { get; private set; }
	public GameObject pageObj { get; private set; }
	public GameObject pageBG { get; private set; }
	public Scene scene;
	/// <summary>
	/// Pointer y at press time, used for the 10-pixel drag threshold and the tap-distance check.
	/// </summary>
	public float initTouchPos;
	public bool isInitTap;
	/// <summary>
	/// Last drag delta in pixels. After release, Update keeps moving the list by it and shrinks it
	/// toward zero while isImpact is set.
	/// </summary>
	public float impact;
	public bool isImpact;
	/// <summary>
	/// Largest list offset, equal to total row height minus the viewport height and clamped at 0.
	/// Drag and inertia snap to it at the bottom end.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// Scrollbar position captured at the viewport's top-right corner; Update places the bar at
	/// this y minus a rate derived from the list offset.
	/// </summary>
	public Vector3 scrollBarInitPos;
	/// <summary>
	/// Image paths packed into the atlas. The index comments inside InitView match the
	/// selectedRectIndexs values used to pick UV rects.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	
	/// <summary>
	/// Atlas UV rects returned by PackTextures, one per path, in the same order as
	/// textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;
	
	public Material baseMaterial;
	public Material baseTextMaterial;
		
	/// <summary>
	/// Zero-based current page; setList shows it plus one. getRequestCoupleHistory overwrites it
	/// with the server's "page" value on each reply.
	/// </summary>
	public int pageNum;
	public int pageMax;
	public int resultMax;
	
	public List<CoupleHistory> coupleHistoryList;

	/// <summary>
	/// Creates a new GameObject under the parent's GUI, adds this component and runs Init. The
	/// returned component is inactive until setActive(true).
	/// </summary>
	public static CoupleLog Instantiate(LivingBase parent){
		GameObject coupleLog = new GameObject ("CoupleLog");
		coupleLog.transform.parent=parent.GUI.transform;
		coupleLog.AddComponent<CoupleLog>();
		coupleLog.GetComponent<CoupleLog>().Init(parent);
		return coupleLog.GetComponent<CoupleLog>();
	}
	/// <summary>
	/// Converts the scroll size to world units, creates the empty lists and the scroll material,
	/// and hides the object. No GUI objects are built here.
	/// </summary>
	public void Init(LivingBase parent){
		// Example: with a screen rect 640 wide, 0.74243 becomes about 475.2 units.
		scrollBGWidth*=AppFunc.Instance().getGameData().m_screenRect.width ;
		scrollBGHeight*=AppFunc.Instance().getGameData().m_screenRect.height ;
		scrollBGs=new List<GameObject>();
		matScrollBG=CommonFunc.Instance().createMaterial(1);
		scene=Scene.Update;
		parentBase = parent;
		tabList = new List<GameObject>();
		listBase = new List<GameObject>();
		
		nameList = new List<GameObject>();
		timeList = new List<GameObject>();

		coupleHistoryList=new List<CoupleHistory>();
		scrollBarInitPos= new Vector3(0f,0f,0f);
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Destroys the atlas texture and both materials, then calls setActive(false), which destroys
	/// them again along with the GUI roots and restores the short menu.
	/// </summary>
	public void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
	
		setActive(false);
			
	
	}
	// ウィンドウ表示設定
	public void setActive(bool isActive){
		 gameObject.SetActive(isActive);
		
		if (!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(tabParent);
			Destroy(listParent);
			Destroy(GUI);
			parentBase.shortMenu.shortMenuActive(true,false);
		} else {
			InitView();
			// Runs after InitView has dropped its references to the source textures, so they can
			// be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(true,false);
		}
	}
	/// <summary>
	/// Builds the whole window once per opening. It loads and packs the images, creates the
	/// background, status texts, scroll area, marks, scrollbar, page controls, farm button and
	/// empty-list text, then adds the tab. Most objects are placed from another object's
	/// bottom-left corner using fractions of that object's scale.
	/// </summary>
	public void InitView(){
		AppFunc.Instance().getGameData().m_naviKind=NaviKind.CoupleLog;
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextDelegate;
		onMouseTextDelegate=new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate;
		onMouseDelegate=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0f,0f,0f);
		GUI = new GameObject("GUI");
		GUI.transform.parent=transform;
		listParent = new GameObject ("List");
		listParent.transform.parent = GUI.transform;
		tabParent = new GameObject("Tab");
		tabParent.transform.parent=GUI.transform;

		parentScrollBG=new GameObject("parentScrollBG");
		parentScrollBG.transform.parent=GUI.transform;
		initCreateFlag=false;
		textureImagePaths = new string[]{

			DataPath.kImageWindow+"window_022", 					//0
			"Image/null",
			DataPath.kImageParts+"parts_051_0",					//2
			DataPath.kImageParts+"parts_051_1",					//3
			DataPath.kImageButton+"button_137_0",					//4
			DataPath.kImageButton+"button_137_1",					//5


			DataPath.kImageParts+"parts_020",					//6
			DataPath.kImageParts+"parts_021",					//7
			DataPath.kImageItem+"scrollMark",					//8
			
			"Image/null",				//9
			"Image/null",				//10
			DataPath.kImageParts+"parts_127_0",				//11
				
			DataPath.kImageTab+"tab_071_0",				//12
			DataPath.kImageTab+"tab_071_1",				//13
			DataPath.kImageParts+"parts_051_2",				//14
			DataPath.kImageButton+"button_259_0",				//15
			DataPath.kImageButton+"button_259_1",				//16
			
			DataPath.kImageButton+"button_260_0",				//17
			DataPath.kImageButton+"button_260_1",				//18

			DataPath.kImageParts+"parts_151",					//19

		};

		// Each path is loaded from Resources and all are packed into texMain with 1 pixel padding
		// and a 4096 maximum size; rectUVs keeps the same index order.
		texBase = new Texture2D[textureImagePaths.Length];

		for(int iImgResource=0; iImgResource<textureImagePaths.Length; iImgResource++)
		{
			texBase[iImgResource] = (Texture2D)Resources.Load(textureImagePaths[iImgResource]);
		}
		
		texMain = new Texture2D(0, 0);

		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1f, 1f, 1f, 1f );
		
		// References to the source textures are cleared once the atlas exists, so the collection
		// and UnloadUnusedAssets calls that follow can free them.
		for(int iImgResource=0; iImgResource<textureImagePaths.Length; iImgResource++)
		{
			texBase[iImgResource] = null;
		}
		
		System.GC.Collect();

		// The default selectedRectIndexs value of 0 selects the window image for the background.
		Rect[] uvs = new Rect[1];
		int[] selectedRectIndexs = new int[1];
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		background = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0f,0f,10f),
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		background.layer=2;
		background.transform.parent=GUI.transform;
		// From here baseMaterial refers to the material on the background's renderer, and every
		// later texture element uses that instance.
		baseMaterial= background.GetComponentInChildren<MeshRenderer>().sharedMaterial ;
	
		
		// Each overlay sits 0.0001 lower in z than the object beneath it; the same step is used
		// throughout to order depth.
		pos=new Vector3(0f,0f,background.transform.position.z-0.0001f);
		string txt=string.Empty;
		txt=CommonFunc.Instance().setAutomaticCarrierReturn3D(txt,
		                                                      62,
		                                                      (int)(background.renderer.bounds.size.x*0.45f));
		explainText = GUI3DTextBase.Instantiate(
			0,
			txt,
			pos,
			TextAnchor.UpperLeft,
			TextAlignment.Left,
			62,
			Color.black,
			onMouseTextDelegate,
			null
			);
		Vector3 textPos=CommonFunc.Instance().setGUI3DPosition(new Vector3(0.19f,0.975f,0));
		explainText.transform.Translate(textPos);
		explainText.layer=2;
		explainText.transform.parent=GUI.transform;
		// Text material from the first text object, shared by the later text objects.
		baseTextMaterial= explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial ;
		// Drag handlers are set on the shared delegate before the scroll background and status
		// panel are created, so those receive list drag input. They are cleared again after the
		// status texts.
		onMouseDelegate.onDown=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown (OnListDown);
		
		onMouseDelegate.onDrag=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag (OnListDrag);
		
		onMouseDelegate.onUp=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp (OnListUp);
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		CommonFunc.Instance().setOnePlanePopWindow(
			textureData.scrollPath["parts_050"],
			textureData.scrollTexture["parts_050"],
			scrollBGWidth,
			scrollBGHeight,
			0,
			scrollBGs,
			parentScrollBG,
			appGameData.m_ScaleGUI,
			matScrollBG,
			FilterMode.Point,
			true,
			onMouseDelegate
			);
		// The scroll area's centre is placed through setGUI3DPosition at (0.5616, 0.471) with z
		// 15. The marks, scrollbar, tab, rows and page buttons are all positioned relative to it.
		parentScrollBG.transform.position=CommonFunc.Instance().setGUI3DPosition( new Vector3(0.5616f,0.471f,15));
		uvs = new Rect[1];
		selectedRectIndexs = new int[1]{19};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		statusBG = GUI3DTextureBase.Instantiate(
			0,
			pos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		// Moves to the background's bottom-left corner, then right by 33.09% of the background
		// width plus half the panel's own width and up by 93.12% of its height.
		statusBG.transform.position=background.transform.position;
		statusBG.transform.Translate(- background.transform.localScale.x / 2,- background.transform.localScale.y / 2,
		                             - 0.0001f);
		
		float statusTextX =  background.transform.localScale.x*0.3309f+statusBG.transform.localScale.x/2;
		
		float statusTextY =  background.transform.localScale.y * (0.9312f);
		statusBG.transform.Translate(statusTextX,statusTextY,0);
		
		statusBG.layer=2;
		statusBG.transform.parent=GUI.transform;
		
		txt=string.Empty;
		txt="";
		coupleLevelText = GUI3DTextBase.Instantiate(
			0,
			txt,
			pos,
			TextAnchor.MiddleLeft,
			TextAlignment.Left,
			46,
			Color.black,
			onMouseTextDelegate,
			baseTextMaterial
			);
		// Text anchors are measured from statusBG's bottom-left corner; this one sits at 33.63% of
		// its width and 71.18% of its height.
		coupleLevelText.transform.position=statusBG.transform.position;
		coupleLevelText.transform.Translate(- statusBG.transform.localScale.x / 2,- statusBG.transform.localScale.y / 2,
		                                    - 0.0001f);
		statusTextX =  statusBG.transform.localScale.x *0.3363f ;
		statusTextY =  statusBG.transform.localScale.y * 0.7118f;
		coupleLevelText.transform.Translate(statusTextX,statusTextY,0);
		coupleLevelText.layer=2;
		coupleLevelText.transform.parent=GUI.transform;
		
		txt=string.Empty;
		txt="";
		farmAddText = GUI3DTextBase.Instantiate(
			0,
			txt,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			46,
			Color.black,
			onMouseTextDelegate,
			baseTextMaterial
			);
		// Same row as the level text but centred at 91.44% of the panel width; setInfo fills in
		// the farm field level plus one.
		farmAddText.transform.position=statusBG.transform.position;
		farmAddText.transform.Translate(- statusBG.transform.localScale.x / 2,- statusBG.transform.localScale.y / 2,
		                                - 0.0001f);
		statusTextX =  statusBG.transform.localScale.x *0.9144f ;
		statusTextY =  statusBG.transform.localScale.y * 0.7118f ;
		farmAddText.transform.Translate(statusTextX,statusTextY,0);
		farmAddText.layer=2;
		farmAddText.transform.parent=GUI.transform;
		
		txt=string.Empty;
		txt="";
		expText = GUI3DTextBase.Instantiate(
			0,
			txt,
			pos,
			TextAnchor.MiddleLeft,
			TextAlignment.Left,
			46,
			Color.black,
			onMouseTextDelegate,
			baseTextMaterial
			);
		// Lower row of the status panel at 25.42% height; expText sits at 28.37% of the width and
		// expNextText at 78.03%.
		expText.transform.position=statusBG.transform.position;
		expText.transform.Translate(- statusBG.transform.localScale.x / 2,- statusBG.transform.localScale.y / 2,
		                            - 0.0001f);
		statusTextX =  statusBG.transform.localScale.x * 0.2837f ;
		statusTextY =  statusBG.transform.localScale.y * 0.2542f;
		expText.transform.Translate(statusTextX,statusTextY,0);
		expText.layer=2;
		expText.transform.parent=GUI.transform;
		
		txt=string.Empty;
		txt="";
		expNextText = GUI3DTextBase.Instantiate(
			0,
			txt,
			pos,
			TextAnchor.MiddleLeft,
			TextAlignment.Left,
			46,
			Color.black,
			onMouseTextDelegate,
			baseTextMaterial
			);
		expNextText.transform.position=statusBG.transform.position;
		expNextText.transform.Translate(- statusBG.transform.localScale.x / 2,- statusBG.transform.localScale.y / 2,
		                                - 0.0001f);
		statusTextX =  statusBG.transform.localScale.x *0.7803f;
		statusTextY =  statusBG.transform.localScale.y * 0.2542f;
		expNextText.transform.Translate(statusTextX,statusTextY,0);
		expNextText.layer=2;
		expNextText.transform.parent=GUI.transform;

		
		// Handlers are cleared so the marks, scrollbar and page background created next react to
		// no input.
		onMouseDelegate.onDown=null;
		onMouseDelegate.onDrag=null;
		onMouseDelegate.onUp=null;
		
		//ScrollMark
		uvs = new Rect[1];
		selectedRectIndexs = new int[1]{6};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		scrollUpMark = GUI3DTextureBase.Instantiate(
			0,
			pos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x,parentScrollBG.transform.position.y,background.transform.position.z);
		// The up mark is aligned inside the top edge of the scroll area: the centre plus half the
		// area height minus half the mark's own height.
		scrollUpMark.transform.Translate( 0f,scrollBGHeight /2          - scrollUpMark.transform.localScale.y / 2, - 0.0001f);
		scrollUpMark.layer=2;
		scrollUpMark.transform.parent=GUI.transform;
		scrollUpMark.SetActive(false);
		uvs = new Rect[1];
		selectedRectIndexs = new int[1]{7};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		scrollDownMark = GUI3DTextureBase.Instantiate(
			0,
			pos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x,parentScrollBG.transform.position.y,background.transform.position.z);
		// The down mark is aligned inside the bottom edge in the same way.
		scrollDownMark.transform.Translate( 0f, -scrollBGHeight /2 + scrollDownMark.transform.localScale.y / 2, - 0.0001f);
		scrollDownMark.layer=2;
		scrollDownMark.transform.parent=GUI.transform;
		scrollDownMark.SetActive(false);
		uvs = new Rect[1];
		selectedRectIndexs = new int[1]{8};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		scrollBarList = GUI3DTextureBase.Instantiate(
			0,
			pos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x,parentScrollBG.transform.position.y,background.transform.position.z);
		// The scrollbar starts at the scroll area's top-right corner. That position is saved as
		// scrollBarInitPos, and Update later moves the bar down from it.
		scrollBarList.transform.Translate( scrollBGWidth/2, scrollBGHeight/2   , - 0.0001f);
		scrollBarList.transform.parent=GUI.transform;
		scrollBarList.layer=2;
		scrollBarList.SetActive(false);
		scrollBarInitPos = scrollBarList.transform.position;
		
		
		uvs = new Rect[1];
		selectedRectIndexs = new int[1]{11};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		pageBG = GUI3DTextureBase.Instantiate(
			0,
			pos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		pageBG.transform.position=background.transform.position;
		pageBG.transform.Translate(- background.transform.localScale.x / 2,- background.transform.localScale.y / 2,0 );
		float pageX =  background.transform.localScale.x * 0.1173f;
		// The page background is placed from the background's bottom-left corner at 11.73% of its
		// width and 10.2% of its height, plus half its own height.
		float pageY =  background.transform.localScale.y * 0.102f + pageBG.transform.localScale.y/2;
		pageBG.transform.Translate(pageX,pageY,- 0.0001f);
		pageBG.layer=2;
		pageBG.transform.parent=GUI.transform;
		pageBG.SetActive(false);
		txt=string.Empty;
		txt="";
		pageObj = GUI3DTextBase.Instantiate(
			0,
			txt,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			58,
			Color.black,
			onMouseTextDelegate,
			baseTextMaterial
			);
		pageObj.transform.position=pageBG.transform.position;
		pageObj.transform.Translate(0,0,- 0.0001f);
		pageObj.layer=2;
		pageObj.transform.parent=GUI.transform;
		pageObj.SetActive(false);
		
		
		
		// Buttons use texture 1 while pressed and 0 when released or exited. A release over the
		// button calls OnPage, which tells previous from next by the id passed to Instantiate: 0
		// here and 1 for nextBtn.
		onMouseDelegate.onDown=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown (OnBtnDown);
		onMouseDelegate.onUp=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp (OnBtnUp);
		onMouseDelegate.onExit=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit (OnBtnExit);
		onMouseDelegate.onUpAsButton=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton (OnPage);

		uvs = new Rect[2];
		selectedRectIndexs = new int[2]{15,16};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		prevBtn = GUI3DTextureBase.Instantiate(
			0,
			pos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		prevBtn.transform.position = new Vector3(
			parentScrollBG.transform.position.x,parentScrollBG.transform.position.y,pageBG.transform.position.z);
		// Shrinks the button to 75%, then puts it just outside the scroll area's left edge by
		// moving half the area width and half its own new width.
		prevBtn.transform.localScale = new Vector3(prevBtn.transform.localScale.x *0.75f, prevBtn.transform.localScale.y*0.75f, prevBtn.transform.localScale.z);
		prevBtn.transform.Translate(-scrollBGWidth /2,0,0);
		
		float nbtnX = -prevBtn.transform.localScale.x/2;
		float nbtnY = 0;
		prevBtn.transform.Translate(nbtnX,nbtnY,0);
		prevBtn.transform.parent=GUI.transform;
		prevBtn.SetActive(false);
		uvs = new Rect[2];
		selectedRectIndexs = new int[2]{17,18};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		nextBtn = GUI3DTextureBase.Instantiate(
			1,
			pos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);

		nextBtn.transform.position = new Vector3(
			parentScrollBG.transform.position.x,parentScrollBG.transform.position.y,pageBG.transform.position.z);
		// Mirror of prevBtn, placed just outside the scroll area's right edge.
		nextBtn.transform.localScale = new Vector3(nextBtn.transform.localScale.x *0.75f, nextBtn.transform.localScale.y*0.75f, nextBtn.transform.localScale.z);
		nextBtn.transform.Translate(scrollBGWidth /2,0,0);
		
		 nbtnX = nextBtn.transform.localScale.x/2;
		 nbtnY = 0;
		nextBtn.transform.Translate(nbtnX,nbtnY,0);
		nextBtn.transform.parent=GUI.transform;
		nextBtn.SetActive(false);
		
		onMouseDelegate.onUpAsButton=null;
		// Only the tap handler is swapped for the farm button; the press, release and exit texture
		// handlers stay set.
		onMouseDelegate.onUpAsButton=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton (OnFarm);
		uvs = new Rect[2];
		selectedRectIndexs = new int[2]{4,5};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		farmBtn = GUI3DTextureBase.Instantiate(
			0,
			pos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		// Anchored at the screen's top-right corner through setGUI3DPosition, then moved inward by
		// half its size so it fits fully on screen.
		farmBtn.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(1f,1f, background.transform.position.z ));
		farmBtn.transform.Translate(-farmBtn.transform.localScale.x / 2,-farmBtn.transform.localScale.y / 2,-0.0001f);
		farmBtn.transform.parent=GUI.transform;
		onMouseDelegate.onDown=null;
		onMouseDelegate.onUp=null;
		onMouseDelegate.onExit=null;
		onMouseDelegate.onUpAsButton=null;
		
		
		txt=string.Empty;
		txt="";
		// Centred in the scroll area; setList puts the empty-list message here, or clears it when
		// rows exist.
		explainListText = GUI3DTextBase.Instantiate(
			0,
			txt,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			56,
			Color.black,
			onMouseTextDelegate,
			baseTextMaterial
			);
		explainListText.transform.position=parentScrollBG.transform.position;
		explainListText.transform.Translate(0,0,-0.0001f);
		explainListText.layer=2;
		explainListText.transform.parent=GUI.transform;
		setTab();
	}
	
	/// <summary>
	/// Clears tabList through parenrCancelArray and creates a single tab with id 0 from images 12
	/// and 13, while the loading indicator is shown.
	/// </summary>
	public void setTab(){
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		CommonFunc.Instance().parenrCancelArray(tabList);
		tabCreate(0,12);
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
	}
	/// <summary>
	/// Places a tab outside the scroll area's left edge, top-aligned with it and moved down one tab
	/// height per id. Example: id 0 sits flush with the top and id 1 sits one tab height lower. Its
	/// delegate has no handlers, so the tab does not react to input.
	/// </summary>
	public void tabCreate(int id, int imgIdx){
		AppGameData appGameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate;
		onMouseDelegate=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 innerPos = new Vector3(0f,0f,0f);
		
		Rect[] uvs = new Rect[2];
		int[] selectedRectIndexs = new int[2]{imgIdx,imgIdx+1};
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
		GameObject tab = GUI3DTextureBase.Instantiate(
			0,
			innerPos,
			uvs,
			// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
			textureImagePaths[selectedRectIndexs[0]],
			baseMaterial,
			appGameData.m_ScaleGUI ,
			onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
			);
		tab.transform.position = new Vector3(parentScrollBG.transform.position.x,parentScrollBG.transform.position.y,background.transform.position.z);
		float tabX =  -scrollBGWidth/2-tab.transform.localScale.x/2;
		
		float tabY =  scrollBGHeight/2 - tab.transform.localScale.y/2 - tab.transform.localScale.y * id;
		tab.transform.Translate(tabX,tabY,- 0.0001f);
		tab.transform.parent=tabParent.transform;
		
		tab.layer=2;
		
		tabList.Add(tab);
	}
	/// <summary>
	/// Writes the couple level, the farm field level plus one, and the current and next experience
	/// into the status texts. An experience value of -1 is shown as a maximum-reached message
	/// instead of a number.
	/// </summary>
	public void setInfo(){
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData= AppFunc.Instance().getUserData();

		string setText = string.Empty;
		
		setText=appUserData.m_farmCouple.level.ToString() ;
		coupleLevelText.GetComponent<GUI3DTextBase>().ChangeText(setText);

		setText=(appUserData.m_farmFieldLevel+1).ToString() ;
		farmAddText.GetComponent<GUI3DTextBase>().ChangeText(setText);

		setText=appUserData.m_farmCouple.expNow.ToString() ;
		if(appUserData.m_farmCouple.expNow==-1){
			setText="最大値です";
		}
		expText.GetComponent<GUI3DTextBase>().ChangeText(setText);

		setText=appUserData.m_farmCouple.expNext.ToString() ;
		if(appUserData.m_farmCouple.expNext==-1){
			setText="最大値です";
		}
		expNextText.GetComponent<GUI3DTextBase>().ChangeText(setText);

	}

	/// <summary>
	/// Rebuilds the visible page from coupleHistoryList. It clears the old rows, resets the scroll
	/// offset and inertia, refreshes status and page controls, creates a background and two texts
	/// per entry, then derives drag limits, scrollBtmTrans, the scroll marks and scrollbar
	/// visibility. It is called after every successful history reply.
	/// </summary>
	public void setList(){
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		AppGameData appGameData = AppFunc.Instance().getGameData() ;
		AppUserData appUserData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextDelegate;
		onMouseTextDelegate=new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate;
		onMouseDelegate=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 innerPos = new Vector3(0f,0f,0f);
		
		impact=0f;
		
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(nameList);
		CommonFunc.Instance().parenrCancelArray(timeList);
		
		// The list root goes back to the origin, so each new page starts scrolled to the top and
		// moveY 0 matches it.
		listParent.transform.position = new Vector3(0f,0,0);
		listParent.transform.localPosition = new Vector3(0f,0,0);
		innerPos = new Vector3(0f,0f,parentScrollBG.transform.position.z-0.0001f);
		
		setInfo();
		CommonFunc.Instance().debugLog(pageNum);
		CommonFunc.Instance().debugLog(pageMax);
		CommonFunc.Instance().debugLog(resultMax);


		// Example: pageNum 0 with pageMax 3 shows "1/3". An empty list shows "0/" followed by
		// pageMax.
		string setText = (pageNum+1).ToString();
		if(coupleHistoryList.Count<=0){
			setText="0";
		}

		setText=setText+"/"+pageMax.ToString();
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(setText);
		// prevBtn
		if(pageMax>1){
			if(pageNum<=0){
				prevBtn.SetActive(false);
			}else{
				prevBtn.SetActive(true);
			}
		}else{
			prevBtn.SetActive(false);
		}
		
		// nextBtn
		if(pageMax>1){
			// Hidden on the last page. Example: pageMax 3 and pageNum 2 give 3 - 3 = 0, so the
			// button hides.
			if(pageMax-(pageNum+1)<=0){
				nextBtn.SetActive(false);
			}else{
				nextBtn.SetActive(true);
			}
		}else{
			nextBtn.SetActive(false);
		}
		
		if(pageMax<=0){
			pageObj.SetActive(false);
			pageBG.SetActive(false);
		}else{
			pageObj.SetActive(true);
			pageBG.SetActive(true);
		}

		// The row handlers are set before each row is created and cleared after it, so the text
		// objects created in the same iteration get none.
		for(int cntId=0;cntId<coupleHistoryList.Count;cntId++){
			onMouseDelegate.onDown=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown (OnListDown);
			onMouseDelegate.onDrag=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag (OnListDrag);
			onMouseDelegate.onUp=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp (OnListUp);
			onMouseDelegate.onUpAsButton=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton (OnListTap);
			Rect[] uvs = new Rect[3];
			int[] selectedRectIndexs = new int[3]{2,3,14};
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,selectedRectIndexs);
			// The row's id is its index, which OnListTap logs. UV rects 2, 3 and 14 become the
			// row's texture choices 0, 1 and 2.
			GameObject scrollbg = GUI3DTextureBase.Instantiate(
				cntId,
				innerPos,
				uvs,
				// ↑重要！画像が入っているルートフォルダ(Resouces)からの相対パスにしてくれ！
				textureImagePaths[selectedRectIndexs[0]],
				baseMaterial,
				appGameData.m_ScaleGUI ,
				onMouseDelegate,GUIDefine.GUIAnchor.MiddleCenter
				);

			scrollbg.transform.position = parentScrollBG.transform.position;
			// Rows stack down from the scroll area's top edge, each stretched to the area's width.
			// Example: with row height h, row 2 is centred at top - h/2 - 2h.
			scrollbg.transform.Translate(0, scrollBGHeight / 2 - scrollbg.transform.localScale.y / 2 , 0);
			scrollbg.transform.localScale=new Vector3(scrollBGWidth,scrollbg.transform.localScale.y,scrollbg.transform.localScale.z);

			float posX = 0f;
			float posY =  -scrollbg.transform.localScale.y * cntId;
			scrollbg.transform.Translate(posX, posY,- 0.0001f);
			scrollbg.transform.parent=listParent.transform;
			// Chooses the row image by the user's sex field and the entry's userId. With sex 0,
			// the user's own entries and userId -1 use choice 2 and others use choice 0; any other
			// sex value reverses this.
			if(appUserData.m_user.sex==0){
				if(coupleHistoryList[cntId].userId==appUserData.m_user.id){
					scrollbg.GetComponent<GUI3DTextureBase>().ChangeTexture(2);				
				}else if(coupleHistoryList[cntId].userId==-1){
					scrollbg.GetComponent<GUI3DTextureBase>().ChangeTexture(2);				
				}else{
					scrollbg.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				}
			}else{
				if(coupleHistoryList[cntId].userId==appUserData.m_user.id){
					scrollbg.GetComponent<GUI3DTextureBase>().ChangeTexture(0);				
				}else if(coupleHistoryList[cntId].userId==-1){
					scrollbg.GetComponent<GUI3DTextureBase>().ChangeTexture(0);				
				}else{
					scrollbg.GetComponent<GUI3DTextureBase>().ChangeTexture(2);
				}
			}
			
			listBase.Add(scrollbg);

			onMouseDelegate.onDown=null;
			onMouseDelegate.onDrag=null;
			onMouseDelegate.onUp=null;
			onMouseDelegate.onUpAsButton=null;




			//cardName
			{
				int size=48;
				innerPos = new Vector3(0f,0f,0f);
				
				setText=coupleHistoryList[cntId].text;
				// Text wraps at 65% of the row width at size 48, then is placed 5% in from the
				// row's left edge and centred vertically.
				setText=CommonFunc.Instance().setAutomaticCarrierReturn3D(setText,
				                                                          size,
				                                                          (int)((listBase[cntId].transform.localScale.x*0.65f)));
				
				
				GameObject cardName = GUI3DTextBase.Instantiate(
					0,
					setText,
					innerPos,
					TextAnchor.MiddleLeft,
					TextAlignment.Left,
					size,
					Color.black,
					onMouseTextDelegate,
					baseTextMaterial
					);
				cardName.transform.position = listBase[cntId].transform.position;
				cardName.transform.Translate(new Vector3(- listBase[cntId].transform.localScale.x / 2,- listBase[cntId].transform.localScale.y / 2, 0));
				 posX = listBase[cntId].transform.localScale.x * 0.05f ;
				 posY= listBase[cntId].transform.localScale.y * 0.5f;
				cardName.transform.Translate(new Vector3(posX,posY,- 0.0001f));
				cardName.layer=2;
				cardName.transform.parent=listParent.transform;
				nameList.Add(cardName);
			}


			
			//dttm
			{
				int size=48;
				innerPos = new Vector3(0f,0f,0f);
				
				// The time text is right-aligned at 99% of the row width, on the same line as the
				// entry text.
				setText=coupleHistoryList[cntId].dttm;

				GameObject cardName = GUI3DTextBase.Instantiate(
					0,
					setText,
					innerPos,
					TextAnchor.MiddleRight,
					TextAlignment.Right,
					size,
					Color.black,
					onMouseTextDelegate,
					baseTextMaterial
					);
				cardName.transform.position = listBase[cntId].transform.position;
				cardName.transform.Translate(new Vector3(- listBase[cntId].transform.localScale.x / 2,- listBase[cntId].transform.localScale.y / 2, 0));
				 posX = listBase[cntId].transform.localScale.x * 0.99f ;
				 posY= listBase[cntId].transform.localScale.y * 0.5f;
				cardName.transform.Translate(new Vector3(posX,posY,- 0.0001f));
				cardName.layer=2;
				cardName.transform.parent=listParent.transform;
				timeList.Add(cardName);
			}
		}
		
		setText=string.Empty;
		if(listBase.Count <=0){
			setText="カップル農園のプレー状況が\n履歴として確認できます。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(setText);

		
		// The viewport's world-space top and bottom edges, used as limits by drag, inertia and the
		// scroll marks.
		dragLmtTop =parentScrollBG.transform.position.y +scrollBGHeight /2 ;
		dragLmtBottom  =  parentScrollBG.transform.position.y -scrollBGHeight /2 ;
		scrollBtmTrans=0;
		if(listBase.Count>0){
			// Assumes every row has the first row's height. Example: 10 rows of 60 in a 475
			// viewport give 600 - 475 = 125, and a shorter list clamps to 0.
			scrollBtmTrans= listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
			if(scrollBtmTrans<0){
				scrollBtmTrans=0;
			}
		}
		
		// The list starts at the top, so the up mark is hidden. The down mark shows only when more
		// than 30% of the last row's height lies below the viewport's bottom edge.
		scrollUpMark.SetActive(false);
		if(listBase.Count<=0){
			scrollDownMark.SetActive(false);
		}else{
			if(dragLmtBottom <=
			   listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2 +
			   listBase[listBase.Count-1].transform.localScale.y * 0.3f){
				scrollDownMark.SetActive(false);
			}else{
				scrollDownMark.SetActive(true);
			}
		}
		// The scrollbar appears only when the last row's bottom extends below the viewport.
		scrollBarList.SetActive(false);
		if(listBase.Count>0){
			if(dragLmtBottom>
			   listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2){
				scrollBarList.SetActive(true);
			}
		}

		
		Resources.UnloadUnusedAssets();
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}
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
	/// Marks the couple farm as the farm type to open and switches to the MainFarm scene, with the
	/// loading indicator shown.
	/// </summary>
	public void OnFarm(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData= AppFunc.Instance().getUserData();
		AppFunc.Instance().getGameData().setSelectFarmType(FarmType.Couple);
		CommonFunc.Instance().changeScene("MainFarm",true,true);
	}

	//ボタン　ページ遷移
	public void OnPage(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		AppGameData gameData = AppFunc.Instance().getGameData();
		switch(gui.id){
		case 0:
			pageNum--;
			if(pageNum<0){
				pageNum=0;
			}
			break;
		case 1:
			pageNum++;
			if(pageNum+1>pageMax){
				pageNum=pageMax-1;
			}
			break;
			
		}
		impact=0f;
		getServerNoticeList(pageNum);
	}
	/// <summary>
	/// Starts a gesture by recording the press y for both the drag delta and the tap threshold, and
	/// stops any running inertia.
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui){
		AppGameData gameData = AppFunc.Instance().getGameData() ;
		pastY = Input.mousePosition.y;
		isDraged=false;
		initTouchPos=Input.mousePosition.y;
		isInitTap=true;
		impact=0;
		isImpact=false;
	}
	/// <summary>
	/// Release hands the last drag delta in impact over to Update's inertia step.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui){
		
		isImpact=true;
	}
	
	/// <summary>
	/// Acts only when the gesture was not a drag. The pointer y, shifted down by half the screen
	/// height, must lie within the scroll area's vertical span, and the pointer must have moved no
	/// more than a tenth of the screen height since the press (96 pixels on a 960-pixel screen).
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui){

		if(!isDraged){
			AppGameData gameData = AppFunc.Instance().getGameData() ;
			if(parentScrollBG.transform.position.y-scrollBGHeight/2>
			   Input.mousePosition.y-gameData.m_screen_height /2 ||
			   parentScrollBG.transform.position.y+scrollBGHeight/2<
			   Input.mousePosition.y-gameData.m_screen_height /2 
			   
			   ){
				return;
			}
			
			if(Mathf.Abs(initTouchPos-Input.mousePosition.y)>gameData.m_screen_height/10){
				return;
			}
			impact=0;
			CommonFunc.Instance().debugLog("tap");
			
			CommonFunc.Instance().debugLog(gui.id);
		}
	}
	
	/// <summary>
	/// Moves the list by the pointer delta unless that would pull the first row's top below the
	/// viewport top, which snaps to 0, or lift the last row's bottom above the viewport bottom,
	/// which snaps to scrollBtmTrans. Example: when all rows fit, the bottom check always holds and
	/// moveY stays scrollBtmTrans, which is 0. It then updates the drag state, the inertia delta
	/// and the scroll marks.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui){
		AppGameData gameData = AppFunc.Instance().getGameData() ;
		nowY = Input.mousePosition.y;
		float topParh ;
		if(listBase.Count>0){
			topParh =listBase[0].transform.position.y +
				listBase[0].transform.localScale.y / 2 ;
		}else{
			topParh=dragLmtTop ;
		}

		float btmParh;
		if(listBase.Count>0){
			btmParh = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 ;
		}else{
			btmParh=dragLmtBottom;
		}
		if(dragLmtTop>topParh + (nowY - pastY)||
		   dragLmtBottom < btmParh +(nowY - pastY)){
			if(dragLmtTop>topParh + (nowY - pastY)){
				moveY = 0;
				
			}else{
				moveY = scrollBtmTrans;
				
			}
		}else{
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged=true;
		}
		
		
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x,moveY,listParent.transform.localPosition.z);
		// Overrides the flag set in the else branch: any frame where the pointer y changed counts
		// as dragging.
		isDraged =pastY==nowY?false:true;
		
		// Until the pointer has moved 10 pixels from the press point, the gesture is not treated
		// as a drag. Past that distance isInitTap is cleared and the threshold no longer applies.
		if(isInitTap){
			float moveAbs;
			if(initTouchPos>nowY){
				moveAbs = initTouchPos-nowY;
			}else{
				moveAbs = nowY-initTouchPos;
			}
			
			if(moveAbs<10){
				isDraged=false;
			}else{
				isInitTap=false;
			}
		}
		// Stores this event's delta so release can continue the motion at this speed.
		impact=nowY - pastY;
		// The row edges are taken 30% of a row inside their actual edges. The marks are updated
		// only when the list extends past either viewport edge by more than that margin.
		if(listBase.Count>0){
			topParh =listBase[0].transform.position.y +
				listBase[0].transform.localScale.y / 2 -
				listBase[0].transform.localScale.y * 0.3f ;
		}else{
			topParh=dragLmtTop;;
		}
		if(listBase.Count>0){
			btmParh  =listBase[listBase.Count - 1].transform.position.y -
				listBase[listBase.Count - 1].transform.localScale.y / 2 +
				listBase[listBase.Count - 1].transform.localScale.y * 0.3f ;
		}else{
			btmParh=dragLmtBottom;
		}
		
		if(listBase.Count>0){
			if(dragLmtTop < topParh ||
			   dragLmtBottom > btmParh){
				if(dragLmtTop>topParh + impact){
					scrollUpMark.SetActive(false);
				}else{
					scrollUpMark.SetActive(true);
				}
				if(dragLmtBottom <= btmParh +impact){
					scrollDownMark.SetActive(false);
				}else{
					scrollDownMark.SetActive(true);
				}
			}

		}
		// Saves this event's y so the next drag event measures only its own movement.
		pastY = nowY;
	}
	
	
	// Update is called once per frame
	void Update () {
		switch (scene) {
		case Scene.SetList:
			// Requests page 0 and waits in SetListWait until the request flag is raised, then
			// clears it and hides the loading and mask objects over the next frames.
			getServerNoticeList(0);
			scene=Scene.SetListWait;
			break;
		case Scene.SetListWait:
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request){

				CommonFunc.Instance().debugLog("scene SetListWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene=Scene.UpdateMsk;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene=Scene.Update;
			break;
		case Scene.Update:
			// Inertia repeats the drag clamp and mark logic with impact as the delta, then shrinks
			// impact toward zero by m_ScaleGUI each frame. Example: impact 12 with scale 2 gives
			// 10, 8, 6, 4, 2, 0, and stops after six frames.
			if(isImpact){
				AppGameData gameData = AppFunc.Instance().getGameData() ;
				float topParh ;
				if(listBase.Count>0){
					topParh =listBase[0].transform.position.y +
						listBase[0].transform.localScale.y / 2 ;
				}else{
					topParh=dragLmtTop;
				}
				float btmParh;
				if(listBase.Count>0){
					btmParh = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 ;
				}else{
					btmParh=dragLmtBottom;
				}
				if(dragLmtTop>topParh + impact||
				   dragLmtBottom < btmParh +impact){
					if(dragLmtTop>topParh + impact){
						moveY = 0;
						
					}else{
						moveY = scrollBtmTrans;
						
					}
				}else{
					moveY = listParent.transform.localPosition.y + impact;
					isDraged=true;
				}
				
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x,moveY,listParent.transform.localPosition.z);
				if(listBase.Count>0){
					topParh =listBase[0].transform.position.y +
						listBase[0].transform.localScale.y / 2 -
						listBase[0].transform.localScale.y * 0.3f    ;
				}else{
					topParh=dragLmtTop;;
				}
				if(listBase.Count>0){
					btmParh  =listBase[listBase.Count - 1].transform.position.y -
						listBase[listBase.Count - 1].transform.localScale.y / 2 +
						listBase[listBase.Count - 1].transform.localScale.y * 0.3f  ;
				}else{
					btmParh=dragLmtBottom;
				}

				if(listBase.Count>0){
					if(dragLmtTop < topParh ||
					   dragLmtBottom > btmParh){
						if(dragLmtTop>topParh + impact){
							scrollUpMark.SetActive(false);
						}else{
							scrollUpMark.SetActive(true);
						}
						if(dragLmtBottom < btmParh +impact){
							scrollDownMark.SetActive(false);
						}else{
							scrollDownMark.SetActive(true);
						}
					}
				}
				isDraged=pastY==nowY?false:true;
				
				if(impact>0){
					impact-=1*gameData.m_ScaleGUI;
					if(impact<=0){
						isImpact=false;
					}
				}else{
					impact+=1*gameData.m_ScaleGUI;
					if(impact>=0){
						isImpact=false;
					}
				}
				
				
				
			}
			
			// Runs every frame in this state and maps the list offset onto the scrollbar. Example:
			// with 125 units of overflow, a 475 viewport and the list moved 62.5, rate is 475 ×
			// 62.5 / 125 = 237.5, so the bar sits half the viewport below its start. With no
			// overflow the bar stays at its start.
			float rate = 0f;
			if(listBase.Count>0){
				float btmParh = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
				if(btmParh >0){
					float toparage = listParent.transform.position.y;
					rate = scrollBGHeight * toparage / btmParh;
				}
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x,scrollBarInitPos.y -rate,scrollBarList.transform.position.z);
			}
			break;
		}
	}
	


	
	
	/// <summary>
	/// Sends the couple.history request with the page as "p"; the reply arrives in
	/// getRequestCoupleHistory.
	/// </summary>
	public void getServerNoticeList(int pageNext){

		Hashtable hash = new Hashtable();
		hash.Add("p",pageNext.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "couple.history",hash, getRequestCoupleHistory ,false );
	}
	/// <summary>
	/// If serverRequestState rejects the result, it returns with nothing changed. Otherwise the
	/// list and page counters are reset before the response code is checked, so the error paths
	/// leave them empty and zero.
	/// </summary>
	public void getRequestCoupleHistory(ApiRequest.Result result){
		CommonFunc.Instance().debugLog("RequestCoupleHistory");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		
		AppGameData gameData = AppFunc.Instance().getGameData();

		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		
		// 配列クリアは通信状況に変わらず行う。ここでしてるのは通信作り直しタイミングでクリアする意図がある。
		coupleHistoryList.Clear();
		pageNum=0;
		pageMax=0;
		resultMax=0;

		// Code 0 parses the JSON reply. A missing or null key leaves its value at the reset state,
		// and int.Parse throws on a non-numeric count. setList then rebuilds the page.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code==0){
			// 通信成功のため、読み込み終了
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			CommonFunc.Instance().debugLog("RequestCoupleHistory ok");
			IDictionary dict = (IDictionary)Json.Deserialize( result.text );
			if(dict.Contains("history")){
				if(dict["history"]!=null){
					CommonFunc.Instance().debugLog("history");
					IList itemList = (IList)dict["history"];
					gameData.setCoupleHistory(ref coupleHistoryList,itemList);
				}
			}
			if(dict.Contains("total_results")){
				if(dict["total_results"]!=null){
					resultMax = int.Parse(dict["total_results"].ToString());
				}
			}
			if(dict.Contains("total_pages")){
				if(dict["total_pages"]!=null){
					pageMax = int.Parse(dict["total_pages"].ToString());
				}
			}
			if(dict.Contains("page")){
				if(dict["page"]!=null){
					pageNum = int.Parse(dict["page"].ToString());
				}
			}

			setList();
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code==1){
			// 失敗時の処理
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMousePopUpYesDelegate;
			onMousePopUpYesDelegate=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string explainText = string.Empty;
			explainText="結婚をしていません";
			AppManager.GetAppManager().errorWnd.ChangeExplain(explainText);
			// For response code 1 the dialog's yes button selects the user's own id and the own
			// farm type before loading MainFarm.
			onMousePopUpYesDelegate.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();

				AppFunc.Instance().getGameData().setSelectUserId(AppFunc.Instance().getUserData().m_user.id);
				AppFunc.Instance().getGameData().setSelectFarmType(FarmType.Own);
				CommonFunc.Instance().changeScene("MainFarm",true,true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMousePopUpYesDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		else {
			// 失敗時の処理
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMousePopUpYesDelegate;
			onMousePopUpYesDelegate=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string explainText = string.Empty;
			explainText="カップル履歴取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(explainText);
			// For any other response code the yes button loads MainFarm without changing the
			// selected user or farm type.
			onMousePopUpYesDelegate.onUpAsButton = (GUI3DTextureBase g) => {
			SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("MainFarm",true,true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMousePopUpYesDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}

	
}
