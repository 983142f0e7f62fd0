/*
 * Builds, fills and slides a login bonus popup made of textured quads and 3D text, then stamps the
 * current reward. Instantiate creates the host object and runs Init. setActive(true) builds every
 * widget through InitView, setinfo loads a LoginBonusInfo and rebuilds the item row through
 * setList, and Rise starts the slide-in. Hide, or a destroy, ends in setActive(false), which
 * destroys the generated GUI, atlas and materials. Update moves the whole object by moveY each
 * frame, plays the stamp animation once the rise ends, and holds that animation on its end frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmLoginBonusTotal : MonoBehaviour {
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	/// <summary>
	/// Screen fractions until Init multiplies them by the screen rect size; afterwards they are
	/// popup size in world units, so Init must run only once.
	/// </summary>
	public float popBGWidth=0.82394f;
	public float popBGHeight=0.92291f;
	
	public Material matPopBG;
	public GameObject listParent {get; private set;}

	/// <summary>
	/// Serves twice: as the atlas padding passed to PackTextures and as the number of reward
	/// entries setinfo copies and setList draws.
	/// </summary>
	public const int picUpCount=1;
	
	public GameObject GUI {get; private set;}
	public GameObject yesBtn {get; private set;}
	public GameObject hideBtn {get; private set;}
	public GameObject title {get; private set;}
	public GameObject explain0 {get; private set;}
	public GameObject explain1 {get; private set;}
	public GameObject numDaysBG {get; private set;}
	public NumberFontTexture seriesDay;
	public GameObject nullText {get; private set;}
	public GameObject CurtainDefault3D {get; private set;}
	
	public List<GameObject> listBase {get; private set;}
	public List<GameObject> listBG {get; private set;}
	public List<GameObject> listStamp {get; private set;}
	public List<GameObject> listNum {get; private set;}
	public List<GameObject> imgObjEffHavList {get; private set;}
	public List<GameObject> imgObjEffHpList {get; private set;}
	
	public bool initCreateFlag=true;
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	public LoginBonusInfo login;
	public List<LoginBonusItemInfo> itemInfos;
	public int nowStepIdx;
	
	/// <summary>
	/// Despite the name, setList uses entry 0 as the horizontal fraction of popup width for the
	/// item icon.
	/// </summary>
	public float[] listsPosY=new float[]{
		0.50f,
	};

	public float consMoveY;

	/// <summary>
	/// Only prepares sizes and empty lists and leaves the object inactive; no widgets exist until
	/// setActive(true) calls InitView.
	/// </summary>
	public void Init() {
		consMoveY=100;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		
		gameObject.SetActive(false);
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		listBase = new List<GameObject>();
		listBG = new List<GameObject>();
		listStamp = new List<GameObject>();
		listNum = new List<GameObject>();
		imgObjEffHavList=new List<GameObject>();
		imgObjEffHpList=new List<GameObject>();
		itemInfos=new List<LoginBonusItemInfo>();
	}

	/// <summary>
	/// Adds the component, then runs Init on it before returning, so callers get an inactive, sized
	/// but empty popup.
	/// </summary>
	public static FarmLoginBonusTotal Instantiate() {
		GameObject tObject = new GameObject("FarmLoginBonusTotal");
		tObject.AddComponent<FarmLoginBonusTotal>();
		tObject.GetComponent<FarmLoginBonusTotal>().Init();
		
		return tObject.GetComponent<FarmLoginBonusTotal>();
	}
	
	/// <summary>
	/// Destroys the atlas and materials here, then setActive(false) destroys them again together
	/// with the generated GUI.
	/// </summary>
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// Both branches ask ShortMenuMain, when it is in the scene, to hide its short menu; only the
	/// true branch builds the view.
	/// </summary>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		if(isActive == false){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(listParent);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			
			GameObject ShortMenuMain = GameObject.Find("ShortMenuMain");
			if (ShortMenuMain != null) {
				ShortMenuMain.GetComponent<ShortMenuMain>().shortMenuActive(false);
			}
		}else{
			// Activation comes first, so InitView builds its children under an active object.
			InitView();
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false);
			
			GameObject ShortMenuMain = GameObject.Find("ShortMenuMain");
			if (ShortMenuMain != null) {
				ShortMenuMain.GetComponent<ShortMenuMain>().shortMenuActive(false);
			}
		}
	}
	
	/// <summary>
	/// Builds every widget of the popup once. Most widgets are placed by the same steps: move to
	/// the popup centre, move back by half the popup size to its lower-left corner, then move
	/// forward by fractions of width and height. For example, with popBGWidth 800, the title goes
	/// to the centre, left by 400, then right by 0.5 × 800 = 400, so it sits at the centre
	/// horizontally at 95% of the height.
	/// </summary>
	public void InitView() {
		AppGameData gameData=AppFunc.Instance().getGameData();
		AppUserData userData=AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse=new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseBtn=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Rect[] rects;
		Vector3 pos = new Vector3(0, 0, 0);
		int[] useIdxs;
		int fontSize;
		string str=string.Empty;
		GameObject obj;
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		listParent = new GameObject("List");
		listParent.transform.parent=GUI.transform;
		parentPopBG= new GameObject("parentPopBG");
		parentPopBG.transform.parent=GUI.transform;
		initCreateFlag=false;

		// テキスチャの読みこみ
		textureImagePaths = new string[]{
			"Image/null",//0
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",					
			"Image/GUI/Parts/parts_117",
			"Image/GUI/Item/item_m",
			"Image/GUI/Item/stamp",
			"Image/GUI/Font/num_001_11",
			"Image/GUI/Parts/parts_119",
			"Image/GUI/Button/button_up_001_0",//11
			"Image/GUI/Button/button_stat_000_0",//12

		};
		
		// All textures are packed into one atlas; PackTextures returns rectUVs in the same order
		// as textureImagePaths, so an index in useIdxs names both a path and its UV rect.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i=0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, picUpCount, 4096, false);
		baseMaterial = new Material (Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1.0f, 1.0f, 1.0f,1.0f);
		// The source textures are dropped right after packing so that only texMain keeps the
		// pixels; the collect that follows reclaims them.
		for(int i=0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();

		AppTextureData textureData=AppFunc.Instance().getTextureData();
		
		matPopBG=CommonFunc.Instance().createMaterial();
		CommonFunc.Instance().setOnePlanePopWindow(textureData.popPath["window_043"],textureData.popTexture["window_043"],popBGWidth,popBGHeight,10, popBGs,parentPopBG,gameData.m_ScaleGUI,matPopBG, FilterMode.Bilinear, false, onMouseBtn);
		parentPopBG.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.5f, 0.5f, -5.0f));
		
		rects = new Rect[1];
		// Left at its default of zero, so this quad uses atlas entry 0.
		useIdxs = new int[1];
		
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, useIdxs);
		
		nullpopBG = GUI3DTextureBase.Instantiate(
			0, 
			new Vector3(0.0f, 0.0f, -5.0f), 
			rects, 
			textureImagePaths[useIdxs[0]], 
			baseMaterial, 
			gameData.m_ScaleGUI, 
			onMouseBtn, 
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		nullpopBG.transform.parent = GUI.transform;
		// The material reported by the renderer is read back, and every later quad gets that
		// material instead of the one just created.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		rects = new Rect[1];
		useIdxs = new int[]{1};
		
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, useIdxs);
		
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
			0, 
			new Vector3(0.0f, 0.0f, 0.0f), 
			rects, 
			textureImagePaths[useIdxs[0]], 
			baseMaterial, 
			gameData.m_ScaleGUI, 
			onMouseBtn, 
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Moves the curtain to just past the popup's depth so the two do not share the same z.
		CurtainDefault3D.transform.Translate( 0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f );
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 10;
		
		fontSize=52;
		pos = new Vector3(0, 0, 0);
		str=string.Empty;

		nullText = GUI3DTextBase.Instantiate(
			0, // Depth
			str, // 本文
			pos, //座標
			TextAnchor.MiddleCenter, // Pivot
			TextAlignment.Center, //Align
			fontSize, // フォントサイズ
			Color.black, // 色 
			onMouse,
			null
		);
		nullText.transform.parent=GUI.transform;
		// The hidden empty text exists only so its renderer's material can be taken and passed to
		// explain0, explain1 and the item counts.
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);
		
		rects = new Rect[1];
		useIdxs = new int[]{6};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,useIdxs);
		pos = new Vector3(0, 0, 0);
		title=GUI3DTextureBase.Instantiate(
			0,
			pos,
			rects,
			textureImagePaths[useIdxs[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			onMouseBtn
		);
		title.transform.position=parentPopBG.transform.position;
		title.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		
		float posX = popBGWidth * 0.500f;
		float posY = popBGHeight * 0.95f;
		
		title.transform.Translate(new Vector3(posX, posY, 0f));
		title.transform.parent=GUI.transform;
		title.layer = 10;
		title.GetComponent<MeshCollider>().enabled = false;

		
		rects = new Rect[1];
		useIdxs = new int[]{9};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,useIdxs);
		pos = new Vector3(0, 0, 0);
		numDaysBG=GUI3DTextureBase.Instantiate(
			0,
			pos,
			rects,
			textureImagePaths[useIdxs[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			onMouseBtn
		);
		numDaysBG.transform.position=parentPopBG.transform.position;
		numDaysBG.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		// Shifted left by half its own width; setinfo later realigns it together with the day
		// number.
		posX = popBGWidth * 0.500f - numDaysBG.transform.localScale.x/2;
		posY = popBGHeight * 0.45f;
		
		numDaysBG.transform.Translate(new Vector3(posX, posY, 0f));
		numDaysBG.transform.parent=GUI.transform;
		numDaysBG.layer = 10;
		numDaysBG.GetComponent<MeshCollider>().enabled = false;
		
		string [] texFonts=new string[]{
			"Image/GUI/Font/num_001_00",
			"Image/GUI/Font/num_001_01",
			"Image/GUI/Font/num_001_02",
			"Image/GUI/Font/num_001_03",
			"Image/GUI/Font/num_001_04",
			"Image/GUI/Font/num_001_05",
			"Image/GUI/Font/num_001_06",
			"Image/GUI/Font/num_001_07",
			"Image/GUI/Font/num_001_08",
			"Image/GUI/Font/num_001_09",
		};
		seriesDay=NumberFontTexture.Instantiate(texFonts);
		seriesDay.transform.parent=GUI.transform;
		seriesDay.setActive(true);
		
		fontSize=54;
		pos = new Vector3(0, 0, 0);
		str="内容0";
		explain0 = GUI3DTextBase.Instantiate(
			0,
			str,
			pos,
			TextAnchor.UpperCenter,
			TextAlignment.Center,
			fontSize,
			Color.black,
			onMouse,
			baseTextMaterial
		);
		explain0.transform.position=parentPopBG.transform.position;
		explain0.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		
		posX = popBGWidth * 0.500f;
		posY = popBGHeight * 0.35f;
		
		explain0.transform.Translate(new Vector3(posX, posY, 0f));
		explain0.layer = 10;
		explain0.GetComponent<MeshCollider>().enabled = false;
		explain0.transform.parent=GUI.transform;
		
		fontSize=54;
		pos = new Vector3(0, 0, 0);
		str="内容1";
		explain1 = GUI3DTextBase.Instantiate(
			0,
			str,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fontSize,
			Color.black,
			onMouse,
			baseTextMaterial
		);
		
		explain1.transform.position=parentPopBG.transform.position;
		explain1.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		
		posX = popBGWidth * 0.500f;
		posY = popBGHeight * 0.25f;
		
		explain1.transform.Translate(new Vector3(posX, posY, 0f));
		explain1.layer = 10;
		explain1.GetComponent<MeshCollider>().enabled = false;
		explain1.transform.parent=GUI.transform;
		
		stampEffect = (GameObject)Instantiate( Resources.Load("Prefab/AvatarObject")) ;
		stampEffect.transform.position=parentPopBG.transform.position;
		stampEffect.transform.localScale = new  Vector3(stampEffect.transform.localScale.x * gameData.m_ScaleGUI,stampEffect.transform.localScale.y * gameData.m_ScaleGUI,stampEffect.transform.localScale.z);
		// The effect is scaled by the GUI scale first, then by the same 0.8 factor used for the
		// item icons, so it matches the icon size.
		stampEffect.transform.localScale = new  Vector3(stampEffect.transform.localScale.x * stampScaleVal,stampEffect.transform.localScale.y * stampScaleVal,stampEffect.transform.localScale.z);
		stampEffect.layer = 10;
		stampEffect.transform.parent=GUI.transform;
		stampEffect.SetActive (false);

		
		// Press shows frame 1 and release or exit returns to frame 0, matching the two-rect
		// buttons built below.
		onMouseBtn.onDown=OnBtnDown;
		onMouseBtn.onUp=OnBtnUp;
		onMouseBtn.onExit=OnBtnExit;
		// Both buttons are created with no click action; ChangeYesBtnFunc and ChangeHideBtnFunc
		// install one afterwards.
		onMouseBtn.onUpAsButton=null;
		
		rects = new Rect[2];
		useIdxs = new int[]{4,5};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,useIdxs);
		pos = new Vector3(0, 0, 0);
		yesBtn=GUI3DTextureBase.Instantiate(
			0,
			pos,
			rects,
			textureImagePaths[useIdxs[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			onMouseBtn
		);
		yesBtn.transform.position=parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		
		posX = popBGWidth * 0.500f;
		posY = popBGHeight * 0.12f;
		
		yesBtn.transform.Translate(new Vector3(posX, posY, 0f));
		yesBtn.transform.parent=GUI.transform;
		yesBtn.layer = 10;
		
		// ON_UP時のみ
		onMouseBtn.onUpAsButton=null;
		
		rects = new Rect[2];
		useIdxs = new int[]{2,3};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,useIdxs);
		pos = new Vector3(0, 0, 0);
		hideBtn=GUI3DTextureBase.Instantiate(
			0,
			pos,
			rects,
			textureImagePaths[useIdxs[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			onMouseBtn
		);	
		hideBtn.transform.position=parentPopBG.transform.position;
		hideBtn.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		
		posX = popBGWidth * 0.250f;
		posY = popBGHeight * 0.12f;
		
		hideBtn.transform.Translate(new Vector3(posX, posY, 0f));
		hideBtn.transform.parent=GUI.transform;
		hideBtn.layer = 10;
		// The hide button gets no collider and zero scale, so it is never seen or clicked; Update
		// calls its OnMouseUpAsButton when the slide-out finishes.
		hideBtn.GetComponent<MeshCollider>().enabled = false;
		hideBtn.transform.localScale = new Vector3(0,0,0);

		// Start offset for Rise. For example, with a popup height of 900 and a screen height of
		// 1000 it is -950, which leaves the popup's top edge at -500, half a screen below the
		// origin.
		initPosY = -(popBGHeight+gameData.m_screen_height)/2;
	}
	
	/// <summary>
	/// Shared by the item icons and the stamp effect so both come out at 80% size.
	/// </summary>
	private const float stampScaleVal = 0.8f;
	public GameObject stampEffect {get; private set;}
	
	/// <summary>
	/// Rebuilds the reward row from itemInfos under a loading indicator. It draws an icon, a frame,
	/// a count, a stamp and two effect icons per entry, and stops after picUpCount entries.
	/// </summary>
	public void setList() {
		CommonFunc.Instance().loadScreenIndicator(true);
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		AppUserData userData=AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse=new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseBtn=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 pos = new Vector3(0, 0, 0);
		string str;
		int i=0;
		
		float x;
		float y;
				
		Rect[] rects;
		int[] useIdxs;
		GameObject obj;

		// Each list from the previous build is handed to parenrCancelArray before new widgets are
		// appended.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listBG);
		CommonFunc.Instance().parenrCancelArray(listStamp);
		CommonFunc.Instance().parenrCancelArray(listNum);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHavList);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHpList);
		
		listParent.transform.position=new Vector3(0,0,0);
		listParent.transform.localPosition=new Vector3(0,0,0);
		
		i=0;
		foreach(LoginBonusItemInfo itemInfo in itemInfos) {
			rects = new Rect[1];
			useIdxs = new int[]{7};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, useIdxs);
			obj=GUI3DTextureBase.Instantiate(
				0,
				pos,
				rects,
				textureImagePaths[useIdxs[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseBtn
			);
			obj.transform.position=parentPopBG.transform.position;
			obj.transform.localScale = new Vector3(
				obj.transform.localScale.x * stampScaleVal,	obj.transform.localScale.y * stampScaleVal, obj.transform.localScale.z);
			
			obj.transform.Translate(
				-popBGWidth/2,-popBGHeight/2,-0.0001f
				);
			
			// This gives the icon's position in the popup: half the width across and 73% of the
			// height up from the lower-left corner.
			x = popBGWidth * listsPosY[0];
			y = popBGHeight * 0.73f;
			
			obj.transform.Translate(x, y, 0);
			
			obj.layer = 10;
			obj.GetComponent<MeshCollider>().enabled = false;
			
			obj.transform.parent=listParent.transform;
			obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(
				string.Empty,
				itemInfo.kind,
				itemInfo.id,
				TextureSizeKind.S,
				0
			);
			listBase.Add(obj);
			
			// 枠
			rects = new Rect[1];
			useIdxs = new int[]{10};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, useIdxs);
			obj=GUI3DTextureBase.Instantiate(
				0,
				pos,
				rects,
				textureImagePaths[useIdxs[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseBtn
			);
			obj.transform.position=listBase[i].transform.position;
			// The frame goes half the icon height lower and slightly behind it on z.
			obj.transform.Translate(
				0,-listBase[i].transform.localScale.y/2,0.00005f
				);

			obj.layer = 10;
			obj.GetComponent<MeshCollider>().enabled = false;
			obj.transform.parent=listParent.transform;
			listBG.Add(obj);
			
			str=CommonFunc.Instance().getHaveItemNumTexture(itemInfo.kind,itemInfo.num);
			obj = GUI3DTextBase.Instantiate(
				0,
				str,
				pos,
				TextAnchor.MiddleRight,
				TextAlignment.Right,
				46, // フォントサイズ
				Color.black, // 色
				onMouse,
				baseTextMaterial
			);
			obj.transform.position=listBase[i].transform.position;
			obj.transform.Translate(
				-listBase[i].transform.localScale.x/2,
				-listBase[i].transform.localScale.y/2,
				0.0f
				);
			// The count is moved from the icon's lower-left corner to 88.91% of the icon width and
			// 15.81% of its height, using listBase[0]'s size, then pulled slightly forward.
			x = listBase[0].transform.localScale.x*0.8891f;
			y = listBase[0].transform.localScale.y*0.1581f;
			obj.transform.Translate(x,y,-0.00005f);
			obj.layer = 10;
			obj.transform.parent=listParent.transform;
			listNum.Add(obj);
	
			rects = new Rect[1];
			useIdxs = new int[]{8};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, useIdxs);
			obj=GUI3DTextureBase.Instantiate(
				0,
				pos,
				rects,
				textureImagePaths[useIdxs[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseBtn
			);
			obj.transform.position=listBase[i].transform.position;
			obj.transform.Translate(0,0,-0.0001f);
			obj.layer = 10;
			obj.GetComponent<MeshCollider>().enabled = false;
			obj.transform.parent=listParent.transform;
			
			// Stamps are shown only on entries before nowStepIdx. With picUpCount at 1, i is 0 and
			// setinfo can only set nowStepIdx to 0, so this stamp starts hidden and the animated
			// stamp effect is what marks it.
			if(i < nowStepIdx) {
				obj.SetActive(true);
			}else{
				obj.SetActive(false);
			}
			listStamp.Add(obj);
			
			// The two effect icons use atlas entries 11 and 12 at different depths, -0.0001 and
			// -0.0002, so they do not overlap on z, and each has its own list.
			CommonFunc.Instance().setObjectEffectImageIcon(
				itemInfo.id,
				EventKind.ObjectHarvest,
				itemInfo.kind,
				obj,
				listBase[i],
				imgObjEffHavList,
				11,
				-0.0001f,
				rectUVs,
				textureImagePaths,
				baseMaterial,
				onMouseBtn,
				listParent,
				10
			);
			
			CommonFunc.Instance().setObjectEffectImageIcon(
				itemInfo.id,
				EventKind.ObjectFAH,
				itemInfo.kind,
				obj,
				listBase[i],
				imgObjEffHpList,
				12,
				-0.0002f,
				rectUVs,
				textureImagePaths,
				baseMaterial,
				onMouseBtn,
				listParent,
				10
			);
			
			i++;
			if(i >= picUpCount)
				break;
		}
		Resources.UnloadUnusedAssets();
		
		
		CommonFunc.Instance().loadScreenIndicator(false);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Fills the texts and the day counter from login, chooses which reward entries to show, then
	/// calls setList. InitView must have run first.
	/// </summary>
	public void setinfo(LoginBonusInfo login) {
		string itemKind = string.Empty;
		string itemSt = string.Empty;
		string itemType = string.Empty;
		
		nowStepIdx=0;
		
		this.login=login;
		animeFrameNow = 0;

		Vector3 posSeries=new Vector3(
			numDaysBG.transform.position.x - (numDaysBG.transform.localScale.x)/2,
			numDaysBG.transform.position.y,
			numDaysBG.transform.position.z
		);

		// The step goes through its string form to int. The digits are right-anchored at
		// numDaysBG's left edge.
		seriesDay.setInfo(int.Parse(login.step.ToString()), posSeries, 1.0f,TextAnchor.MiddleRight);
		
		// Both the number and its background move right by half the gap between the number's left
		// edge and the background's right edge. For example, with the background spanning -50 to
		// 50 and the number spanning -110 to -50, the gap is 160, so both move 80.
		float lineLeft=seriesDay.GetComponent<NumberFontTexture>().getRenderPosLeftX();
		float targetLeft=numDaysBG.transform.position.x+numDaysBG.transform.localScale.x/2;
		float diff=System.Math.Abs(lineLeft-targetLeft);
		
		seriesDay.transform.Translate(diff/2, 0, 0);
		numDaysBG.transform.Translate(diff/2, 0, 0);

		itemKind = string.Empty;
		explain0.GetComponent<GUI3DTextBase>().ChangeText(login.text);
		
		itemKind = string.Empty;
		explain1.GetComponent<GUI3DTextBase>().ChangeText(itemKind);
		
		int useMax = 0;
		// Finds the first entry whose cond equals the current step, searching up to the
		// second-to-last entry. For example, with 5 entries and none matching, useMax ends at 4,
		// the last entry. With an empty list, useMax stays 0 and lists[0] throws
		// ArgumentOutOfRangeException.
		int beginIdx=login.lists.Count-1;
		for(useMax=0;useMax<beginIdx;useMax++){
			if(login.lists[useMax].cond==(int)login.step){
				break;
			}
		}
		
		itemInfos.Clear();
		// Copies picUpCount entries from useMax; each copied index must exist in login.lists.
		for(int i=0; i< picUpCount; i++){
			itemInfos.Add(login.lists[useMax+i]);
			
			if(login.lists[useMax+i].cond==(int)login.step){
				nowStepIdx=i;
			}
		}
		

		setList();
	}
	
	/// <summary>
	/// Plays the sound and resets the button image, then calls the onUpAsButton handler that
	/// yesBtn's GUI3DTextureBase holds at that moment.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton(gui);
	}
	
	public void ChangeHideBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		hideBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	/// <summary>
	/// Sets the home, warehouse and profile kinds that the next scene reads, then switches to the
	/// myHome scene with the loading indicator shown.
	/// </summary>
	public void OnPresent(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		
		gameData.setHomeKind(HomeKind.Warehouse);
		gameData.setWarehouseKind(WarehouseKind.Gift);
		gameData.setProfileKind(ProfileKind.None);
		
		CommonFunc.Instance().changeScene("myHome",true,true);
	}

	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	public float initPosY {get; private set;}
	
	/// <summary>
	/// SetInitPosition moves by initPosY relative to the current position, so the object must be at
	/// the origin; the end of the hide animation resets it there. The rise speed is consMoveY, 100
	/// units per frame.
	/// </summary>
	public void Rise() {
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}
	public void Hide() {
		// A positive moveY means the rise has not finished, so the downward speed the rise would
		// have set is set here instead.
		if(moveY > 0) {
			moveY=-consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	/// <summary>
	/// This is a relative Translate, not an absolute placement, so calling it twice without a reset
	/// moves the popup twice.
	/// </summary>
	public void SetInitPosition() {
		gameObject.transform.Translate(0,initPosY,0);
	}
	
	public bool isAnime {get; private set;}
	public int dirAnime {get; private set;}
	public float moveY {get; private set;}
	public float animeFrameNow;

	void Update () {
		if(isAnime) {
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// The move happens before the end checks, so the frame that crosses the limit also
			// runs the finishing step. For example, from -950 at 100 per frame, y reaches 50 on
			// the tenth frame and snaps to 0.
			gameObject.transform.Translate(0, moveY ,0);
			switch(dirAnime) {
			case 1:
				if(moveY > 0) {
					if(gameObject.transform.position.y > 0) {
						
						gameObject.transform.position = new Vector3(0, 0, 0);
						// Stores the slide-out speed ahead of time so that Hide can start without
						// changing it.
						moveY=-consMoveY * gameData.m_screenGUIRect.height * 5;
						isAnime = false;
						stampEffect.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/stamp/assets/stamp_1_ssa");
						stampEffect.SetActive (true);
						// The stamp animation is placed over the stamp of the current step,
						// slightly in front of it.
						stampEffect.transform.position = listStamp[nowStepIdx].transform.position;
						stampEffect.transform.Translate(0,0,-0.0001f);
					}
				}
				break;
			case -1:
				// Hide moves by the negative moveY set when the rise finished (Hide sets the same
				// step when the rise is cut short), so it ends once the popup is back at or below
				// the start offset from Rise.
				if(gameObject.transform.position.y <= initPosY) {
					
					CommonFunc.Instance().loadScreenIndicator(false);
					hideBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
				// Restores a positive speed so that a later Hide still reads this as a finished
				// rise; Rise sets its own speed anyway.
				moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					
					// setActive(false) destroys the generated GUI and curtain. The position is
					// then reset to the origin so the next Rise's relative offset starts from
					// zero.
					setActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
		// animeFrameNow tracks the highest frame seen. When the sprite's frame falls below it, the
		// animation has wrapped around, so the sprite is set to EndFrame and paused. For example,
		// after frame 30 a return to 0 freezes it on the end frame. setinfo resets the tracker to
		// 0.
		if(stampEffect.activeSelf){
			if (animeFrameNow > stampEffect.GetComponent<SsSprite> ()._animeFrame ) {
				stampEffect.GetComponent<SsSprite> ().AnimFrame = stampEffect.GetComponent<SsSprite> ().EndFrame;
				stampEffect.GetComponent<SsSprite> ().Pause (); 
			} else {
				animeFrameNow = stampEffect.GetComponent<SsSprite> ()._animeFrame;
			}		
		}
	}
	
}
