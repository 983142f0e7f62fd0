/*
 * Shows a three-day weather forecast popup over the farm screen that slides up from below and back
 * down. setActive(true) builds the view through InitView, which packs every image listed in
 * textureImagePaths into one atlas. It then builds a nine-slice window, a screen curtain, day
 * labels, weather icons and text, and a back button, each placed relative to the popup's
 * bottom-left corner. setInfo swaps the icons and text for up to three forecast entries. Rise and
 * Hide set a direction and speed that Update applies each frame; when the slide-down ends the view
 * is destroyed, so setActive(true) must run again before the next Rise.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeatherForecast : MonoBehaviour {
	
	public MainFarmBase parentBase{ get; private set; }
	
	public GameObject nullpopBG;
	
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	
	public Material matPopBG;
	
	public GameObject GUI { get; private set;}
	public GameObject endBtn { get; private set; }
	public GameObject tutor { get; private set; }
	public GameObject serifBG { get; private set; }
	public GameObject title { get; private set; }
	
	public GameObject day0 { get; private set; }
	public GameObject day1 { get; private set; }
	public GameObject day2 { get; private set; }
	
	public GameObject image0 { get; private set; }
	public GameObject image1 { get; private set; }
	public GameObject image2 { get; private set; }
	
	public GameObject weather0 { get; private set; }
	public GameObject weather1 { get; private set; }
	public GameObject weather2 { get; private set; }
	
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveY{ get; private set; }
	public float initPosY{ get; private set; }
	public float consMoveY;
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	
	public GameObject CurtainDefault3D{ get; private set; }
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	public bool initCreateFlag = true;
	public bool tutoFlag = false;
	
	/// <summary>
	/// Creates the component under the parent's GUI object and initialises it; the popup stays
	/// inactive until setActive(true) is called.
	/// </summary>
	public static WeatherForecast Instantiate(MainFarmBase parent) {
		GameObject obj_new = new GameObject("WeatherForecast");
		obj_new.transform.parent = parent.GUI.transform;
		obj_new.AddComponent<WeatherForecast>();
		obj_new.GetComponent<WeatherForecast>().Init(parent);
		return obj_new.GetComponent<WeatherForecast>();
	}
	
	/// <summary>
	/// Turns the width and height fractions into screen units; a screen 1000 wide gives popBGWidth
	/// 475.35. Each call multiplies again, so Init runs once per component.
	/// </summary>
	public void Init (MainFarmBase parent){
		parentBase = parent;
		
		// Per-frame upward slide step used by Rise; Hide and Update derive the downward step from
		// it.
		consMoveY = 100f;
		popBGWidth *= AppFunc.Instance ().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance ().getGameData().m_screenRect.height;
		popBGs = new List<GameObject> ();
		
		AppGameData gameData = AppFunc.Instance ().getGameData();
		
		// Starts hidden; nothing is built until setActive(true).
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void OnDestroy () {
		// Frees the atlas and the two materials, then setActive(false) destroys the rest of the
		// built view.
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// アクティブの設定
	/// </summary>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		
		// Turning off destroys everything InitView created, so the view cannot be shown again
		// until setActive(true) rebuilds it from scratch.
		if (!isActive){
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			
			Destroy (parentPopBG);
			Destroy (matPopBG);
			
			Destroy (GUI);
			
			Destroy (CurtainDefault3D);
		}else{
			InitView();
			
			// Runs after InitView has dropped its references to the separate source textures, so
			// they can be unloaded now that only the packed atlas uses them.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	
	/// <summary>
	/// Viewの初期化
	/// </summary>
	public void InitView() {
		// Every image and label is built with these delegate holders; only the back button gets
		// handlers, which are assigned just before it is built.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onTextMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTexMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0f, 0f, 0f);
		
		// ゲームデータへの参照
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		AppUserData userData = AppFunc.Instance ().getUserData ();
		
		
		tutoFlag = false;
		
		GUI = new GameObject ("GUI");
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		initCreateFlag = false;
		
		// The order of this list is the atlas index used below and in setInfo: 2 and 3 are the
		// back button's two frames and 4 to 8 the weather icons. Inserting or moving an entry
		// shifts every rectNums value.
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			
			"Image/GUI/Button/button_193_0", // 戻る
			"Image/GUI/Button/button_193_1", // 戻る
			
			"Image/GUI/Icon/icon_012_0", // 晴れ
			"Image/GUI/Icon/icon_012_1", // 雨
			"Image/GUI/Icon/icon_012_2", // 曇り
			"Image/GUI/Icon/icon_012_3", // 雪
			"Image/GUI/Icon/icon_012_4", // 台風
			
			"Image/GUI/Parts/parts_086", // 天気予報案内
			
			"Image/GUI/Parts/parts_108", // hukidashi
			"Image/GUI/Parts/parts_109" // maru
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		// PackTextures grows the empty texture into an atlas of at most 4096 pixels with 1 pixel
		// padding and returns one UV rect per input, in list order.
		texMain = new Texture2D (0,0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1f, 1f, 1f, 1f);
		
		// Drops the per-image references once they are in the atlas, so the collection and the
		// later UnloadUnusedAssets can release them.
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		System.GC.Collect();
		
		AppTextureData texData = AppFunc.Instance().getTextureData();
		
		
		// テクスチャの用意
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		// Builds the nine-slice window pieces into popBGs under parentPopBG at the scaled popup
		// size, then centres the window on screen at depth -5.
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"], texData.popTexture["window_008"], popBGWidth, popBGHeight, 10, 1f, popBGs, texData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onTexMouse);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5f));
		
		Rect[] rects = new Rect[1];
		int[] rectNums = new int[1];
		// rectNums holds its default {0}, so this picks the atlas rect for the first list entry.
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		
		nullpopBG = GUI3DTextureBase.Instantiate(0,
			new Vector3(0, 0, -5f),
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);
		nullpopBG.transform.parent = GUI.transform;
		
		// Later elements are created with the material this element's renderer actually uses, so
		// they all share it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		rects = new Rect[1];
		rectNums = new int[1] {1};  
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
			new Vector3(0, 0, 0),
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);
		// Puts the curtain 0.00001 from the popup on z, on the opposite side from the content,
		// which uses zValue 0.0001 the other way.
		CurtainDefault3D.transform.Translate ((float)0, (float)0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 10; // ハードコーディング
		
		float zValue = parentPopBG.transform.position.z - 0.0001f;
		
		pos = new Vector3 (0, 0, zValue);
		rects = new Rect[1];
		rectNums = new int[1] {10};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		title = GUI3DTextureBase.Instantiate(0,
			pos,
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);
		// Elements start at the popup centre. Moving by half the size puts them at its bottom-left
		// corner, and the next Translate adds fractions of the size from there. With popBGHeight
		// 873, the title ends at 0.3 * 873 ≈ 262 above centre.
		title.transform.Translate (new Vector3 (-popBGWidth / 2f, -popBGHeight / 2f, 0f)); // これで中心に
		
		var addX = popBGWidth * 0.5f;
		var addY = popBGHeight * 0.8f;
		
		title.transform.Translate (new Vector3 (addX, addY, 0f));
		title.transform.parent = GUI.transform;
		title.layer = 10; // ハードコーディング
		// With the collider off this element receives no touch events; only endBtn keeps its
		// collider.
		title.GetComponent<MeshCollider>().enabled = false; 
		
		rects = new Rect[1];
		rectNums = new int[1] {11};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		serifBG = GUI3DTextureBase.Instantiate(0,
			pos,
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);
		serifBG.transform.Translate (new Vector3 (-popBGWidth / 2f, -popBGHeight / 2f, 0.00005f)); // これで中心に
		
		addX = popBGWidth * 0.5f;
		addY = popBGHeight * 0.55f;
		
		serifBG.transform.Translate (new Vector3 (addX, addY, 0f));
		serifBG.transform.parent = GUI.transform;
		serifBG.layer = 10; // ハードコーディング
		serifBG.GetComponent<MeshCollider>().enabled = false; 
		
		rects = new Rect[1];
		rectNums = new int[1] {9};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		tutor = GUI3DTextureBase.Instantiate(0,
			pos,
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);
		tutor.transform.Translate (new Vector3 (-popBGWidth / 2f, -popBGHeight / 2f, 0f)); // これで中心に
		// Shrinks the tutor image to 70% before it is offset.
		tutor.transform.localScale = new Vector3 (tutor.transform.localScale.x * 0.7f, tutor.transform.localScale.y * 0.7f, tutor.transform.localScale.z);
		
		addX = popBGWidth * 0.2f;
		addY = popBGHeight * 0.3f;
		
		tutor.transform.Translate (new Vector3 (addX, addY, 0f));
		tutor.transform.parent = GUI.transform;
		tutor.layer = 10; // ハードコーディング
		tutor.GetComponent<MeshCollider>().enabled = false;  
		
		string str = "今日";
		day0 = GUI3DTextBase.Instantiate(
			0,
			str,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			56,
			Color.black,
			onTextMouse, baseTextMaterial);
		
		// Text objects are placed at the popup position itself, moved 0.0001 along z away from the
		// window, and then offset like the images.
		day0.transform.position = parentPopBG.transform.position;
		day0.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f); // これで中心に
		
		// Three columns sit at 0.25, 0.5 and 0.75 of the width; day labels sit at 0.67 of the
		// height, icons at 0.57 and weather text at 0.47.
		addX = popBGWidth * 0.25f;
		addY = popBGHeight * 0.67f;
		
		day0.transform.Translate (addX, addY, 0f);
		day0.transform.parent = GUI.transform;
		day0.layer = 10; // ハードコーディング
		day0.GetComponent<MeshCollider>().enabled = false; 
		
		// Later labels reuse day0's actual text material, shared in the same way as baseMaterial.
		baseTextMaterial = day0.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		rects = new Rect[1];
		rectNums = new int[1] {4};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		image0 = GUI3DTextureBase.Instantiate(0,
			pos,
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);
		image0.transform.Translate (new Vector3 (-popBGWidth / 2f, -popBGHeight / 2f, 0f)); // これで中心に
		
		addX = popBGWidth * 0.25f;
		addY = popBGHeight * 0.57f;
		
		image0.transform.Translate (new Vector3 (addX, addY, 0f));
		image0.transform.parent = GUI.transform;
		image0.layer = 10; // ハードコーディング
		image0.GetComponent<MeshCollider>().enabled = false; 
		
		// Initial text; setInfo replaces it for each forecast entry.
		str = "晴れ";
		weather0 = GUI3DTextBase.Instantiate(
			0,
			str,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			56,
			Color.black,
			onTextMouse, baseTextMaterial);
		
		weather0.transform.position = parentPopBG.transform.position;
		weather0.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f); // これで中心に
		
		addX = popBGWidth * 0.25f;
		addY = popBGHeight * 0.47f;
		
		weather0.transform.Translate (addX, addY, 0f);
		weather0.transform.parent = GUI.transform;
		weather0.layer = 10; // ハードコーディング
		weather0.GetComponent<MeshCollider>().enabled = false; 
		
		str = "明日";
		day1 = GUI3DTextBase.Instantiate(
			0,
			str,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			56,
			Color.black,
			onTextMouse, baseTextMaterial);
		
		day1.transform.position = parentPopBG.transform.position;
		day1.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f); // これで中心に
		
		addX = popBGWidth * 0.5f;
		addY = popBGHeight * 0.67f;
		
		day1.transform.Translate (addX, addY, 0f);
		day1.transform.parent = GUI.transform;
		day1.layer = 10; // ハードコーディング
		day1.GetComponent<MeshCollider>().enabled = false; 
		
		rects = new Rect[1];
		rectNums = new int[1] {5};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		image1 = GUI3DTextureBase.Instantiate(0,
			pos,
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);
		image1.transform.Translate (new Vector3 (-popBGWidth / 2f, -popBGHeight / 2f, 0f)); // これで中心に
		
		addX = popBGWidth * 0.5f;
		addY = popBGHeight * 0.57f;
		
		image1.transform.Translate (new Vector3 (addX, addY, 0f));
		image1.transform.parent = GUI.transform;
		image1.layer = 10; // ハードコーディング
		image1.GetComponent<MeshCollider>().enabled = false; 
		
		str = "曇り";
		weather1 = GUI3DTextBase.Instantiate(
			0,
			str,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			56,
			Color.black,
			onTextMouse, baseTextMaterial);
		
		weather1.transform.position = parentPopBG.transform.position;
		weather1.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f); // これで中心に
		
		addX = popBGWidth * 0.5f;
		addY = popBGHeight * 0.47f;
		
		weather1.transform.Translate (addX, addY, 0f);
		weather1.transform.parent = GUI.transform;
		weather1.layer = 10; // ハードコーディング
		weather1.GetComponent<MeshCollider>().enabled = false; 
		
		
		str = "明後日";
		day2 = GUI3DTextBase.Instantiate(
			0,
			str,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			56,
			Color.black,
			onTextMouse, baseTextMaterial);
		
		day2.transform.position = parentPopBG.transform.position;
		day2.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f); // これで中心に
		
		addX = popBGWidth * 0.75f;
		addY = popBGHeight * 0.67f;
		
		day2.transform.Translate (addX, addY, 0f);
		day2.transform.parent = GUI.transform;
		day2.layer = 10; // ハードコーディング
		day2.GetComponent<MeshCollider>().enabled = false; 
		
		rects = new Rect[1];
		rectNums = new int[1] {6};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		image2 = GUI3DTextureBase.Instantiate(0,
			pos,
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);
		image2.transform.Translate (new Vector3 (-popBGWidth / 2f, -popBGHeight / 2f, 0f)); // これで中心に
		
		addX = popBGWidth * 0.75f;
		addY = popBGHeight * 0.57f;
		
		image2.transform.Translate (new Vector3 (addX, addY, 0f));
		image2.transform.parent = GUI.transform;
		image2.layer = 10; // ハードコーディング
		image2.GetComponent<MeshCollider>().enabled = false; 
		
		str = "雨";
		weather2 = GUI3DTextBase.Instantiate(
			0,
			str,
			pos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			56,
			Color.black,
			onTextMouse, baseTextMaterial);
		
		weather2.transform.position = parentPopBG.transform.position;
		weather2.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f); // これで中心に
		
		addX = popBGWidth * 0.75f;
		addY = popBGHeight * 0.47f;
		
		weather2.transform.Translate (addX, addY, 0f);
		weather2.transform.parent = GUI.transform;
		weather2.layer = 10; // ハードコーディング
		weather2.GetComponent<MeshCollider>().enabled = false; 
		

		
		// Handlers are set right before endBtn is built, so it alone gets the pressed and released
		// frames and the OnNo action.
		onTexMouse.onDown = OnBtnDown;
		onTexMouse.onUp = OnBtnUp;
		onTexMouse.onExit = OnBtnExit;
		onTexMouse.onUpAsButton = OnNo;

		
		rects = new Rect[2];
		// Frame 0 is the normal button image and frame 1 the pressed one, matching ChangeTexture
		// in the handlers.
		rectNums = new int[2] {2, 3};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNums);
		
		endBtn = GUI3DTextureBase.Instantiate(0,
			pos,
			rects, textureImagePaths[rectNums[0]],
			baseMaterial, gameData.m_ScaleGUI,
			onTexMouse, GUIDefine.GUIAnchor.MiddleCenter,
			false, -1);

	
		
		endBtn.transform.Translate (new Vector3 (-popBGWidth / 2f, -popBGHeight / 2f, 0f)); // これで中心に

		addX = popBGWidth * 0.5f;
		addY = popBGHeight * 0.15f;
		
		endBtn.transform.Translate (new Vector3 (addX, addY, 0f));
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10; // ハードコーディング
		
		onTexMouse.onDown = null;
		onTexMouse.onUp = null;
		onTexMouse.onExit = null;
		onTexMouse.onUpAsButton = null;
		
		// Offset that moves the popup from the centre to fully below the screen; a screen 1000
		// high with popBGHeight 873 gives -936.5.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2f;
	}
	
	
	/// <summary>
	/// Maps each entry's forecast to text and an atlas index, from 4 for sunny to 8 for typhoon;
	/// Event and unknown values show sunny. Only the first three entries are shown, and an empty
	/// list leaves the current display.
	/// </summary>
	public void setInfo(List<WeatherForecastInfo> weartherList, bool tutoFlag = false){
		
		this.tutoFlag = tutoFlag;
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		string work = string.Empty;
		
		int image = 0;
		
		
		Rect[] rect = new Rect[2];
		int[] rectNum = new int[2];
		
		for (int i = 0 ; i < weartherList.Count ; i++){
			
			switch (weartherList[i].forecast)
			{
			case WeatherEnum.Sunny :
				work = "晴れ";
				image = 4;
				break;
				
			case WeatherEnum.Cloudy :
				work = "曇り";
				image = 5;
				break;
				
			case WeatherEnum.Rain :
				work = "雨";
				image = 6;
				break;
				
			case WeatherEnum.Snow :
				work = "雪";
				image = 7;
				break;
			
			case WeatherEnum.Typhoon :
				work = "台風";
				image = 8;
				break;
			
				
			case WeatherEnum.Event:
				work = "晴れ";
				image = 4;
				break;
				
			default :
				work = "晴れ";
				image = 4;
				break;
			}
				
			// Each slot gets a one-rect texture list and is switched to its frame 0.
			if (i == 0) {
				weather0.GetComponent<GUI3DTextBase>().ChangeText(work);
				
				rectNum = new int[1] {image};
				rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
				image0.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rect);
				image0.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				

			}else if (i == 1) {
				weather1.GetComponent<GUI3DTextBase>().ChangeText(work);
				
				rectNum = new int[1] {image};
				rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
				image1.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rect);
				image1.GetComponent<GUI3DTextureBase>().ChangeTexture(0);


			}else if (i == 2) {
				weather2.GetComponent<GUI3DTextBase>().ChangeText(work);
				
				rectNum = new int[1] {image};
				rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
				image2.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rect);
				image2.GetComponent<GUI3DTextureBase>().ChangeTexture(0);


			}
			
		}
		
	}
	

	
	// Noボタン
	public void OnNo(GUI3DTextureBase gui){
		// Back action: resets the button frame and starts the slide down. It then hands control
		// back to the parent screen by re-enabling touch, hiding the parent's curtain and showing
		// its GUI.
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();

		parentBase.SetTouchEnable (true);
		parentBase.CurtainDefault3D.SetActive (false);
		parentBase.SetGUIActive (true);
		
	}
	
	//戻るボタンの関数を変更
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		// Replaces every endBtn handler, including the pressed-frame ones, with func.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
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
	
	public void Rise() {
		// Needs the view built by setActive(true), since it uses the curtain. SetInitPosition
		// moves the popup down by initPosY from where it is, so it must start at the origin;
		// Update then moves it up consMoveY per frame.
		CurtainDefault3D.SetActive (true);
		SetInitPosition ();
		gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager ().loadMaskActive (false);
	}
	
	public void Hide() {
		dirAnime = -1;
		isAnime = true;
		// A Hide during a rise switches to the fast downward speed; otherwise moveY already holds
		// that value from the end of the rise.
		if (moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance ().getGameData ().m_screenGUIRect.height * 5;
		}
		
		// Returns control either to the parent's tutorial scene or to the short menu.
		if (tutoFlag == true) {
			// チュートリアル案内へ帰る
			parentBase.scene = parentBase.baseScene;
			
		} else {
			// にちまさへ帰る
			parentBase.shortMenu.shortMenuActive(true, false); 
		}
		
	}
	
	public void SetInitPosition() {
		// A relative move, so the result depends on the current position; Update resets to the
		// origin at the end of each hide.
		gameObject.transform.Translate(0f, initPosY, 0f);
	}
	
	void Update (){
		if (isAnime) {
			AppGameData gameData = AppFunc.Instance ().getGameData ();
			gameObject.transform.Translate(0f, moveY, 0f);
			switch (dirAnime) {
			case 1:
				if (moveY > 0) {
					// Once past y 0 the popup snaps to the origin, and moveY is set for the later
					// slide down, -100 * GUI height * 5.
					if (gameObject.transform.position.y > 0) {
						gameObject.transform.position =	new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// At the start position the view is destroyed and the object is reset to the
				// origin with an upward moveY, ready for setActive(true) and Rise.
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					setActive (false);
					gameObject.SetActive (false);
					CurtainDefault3D.SetActive (false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}
}
