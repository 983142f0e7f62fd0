/*
 * Builds and animates a modal popup: a nine-slice window with one line of text, a link button, a
 * yes button and an invisible dummy button, all drawn from one texture atlas packed at runtime.
 * Instantiate creates the object and runs Init, which scales the window size to the screen.
 * setActive(true) then builds every GUI object through InitView, and after that setinfo fills in
 * the text. Rise slides the popup up from below, Hide slides it back down, and Update steps the
 * motion each frame. When the slide-down ends, Update fires the dummy button's callback and
 * setActive(false) destroys the GUI, atlas and materials, so the next showing rebuilds them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmPopupMachicom : MonoBehaviour {
	public MainFarmBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	/// <summary>
	/// Starts as a fraction of the screen width and Init multiplies it in place, so a 1080-wide
	/// screen gives about 513.4; a second Init call would scale it again.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	public Material matPopBG;
	public GameObject yesBtn { get; private set; }
	public GameObject linkBtn { get; private set; }
	public GameObject tempBtn { get; private set; }
	public GameObject explainObj { get; private set; }
	/// <summary>
	/// Rise step per frame in world units, set to 100 by Init; Hide and Update derive the downward
	/// step from it.
	/// </summary>
	public float consMoveY;
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; } // 1:せり出し　-1:仕舞う
	public float moveY { get; private set; }
	/// <summary>
	/// Set by InitView; SetInitPosition adds it before a rise, and a hide ends once the popup is at
	/// or below it.
	/// </summary>
	public float initPosY { get; private set; }
	public bool initCreateFlag = true;
    public GameObject CurtainDefault3D { get; private set; }

	/// <summary>
	/// The new object starts inactive, with no GUI built until setActive(true).
	/// </summary>
	public static FarmPopupMachicom Instantiate() {
		GameObject obj = new GameObject("FarmPopupMachicom");
		obj.AddComponent<FarmPopupMachicom>();
		obj.GetComponent<FarmPopupMachicom>().Init();
		return obj.GetComponent<FarmPopupMachicom>();
	}
	public void Init() {
		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		this.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    public void setActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        // Deactivating tears down everything InitView created, so explainObj, the buttons and the
        // curtain are unusable until the next activation.
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);

            Destroy(CurtainDefault3D);

			// The short menu is switched off both when hiding and when showing.
			GameObject obj = GameObject.Find("ShortMenuMain");
			if (obj != null) {
				obj.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}
        }
        else
        {
			// Activating rebuilds the whole view from scratch; setinfo and Rise depend on the
			// objects it creates.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			
			GameObject obj = GameObject.Find("ShortMenuMain");
			if (obj != null) {
				obj.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}
		}
	}

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

	public void InitView() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textOnmouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texBaseOnmouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		// explain欄
		Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
		string text = "";
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		// Index 1 is the curtain image; 2 and 3 are the normal and pressed faces of the link and
		// dummy buttons, 4 and 5 those of the yes button, and 6 and 7 the faces setinfo can swap
		// onto the link button.
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_080_0",
			"Image/GUI/Button/button_080_1",
			"Image/GUI/Button/button_118_0",
			"Image/GUI/Button/button_118_1",
			"Image/GUI/Button/button_241_0",
			"Image/GUI/Button/button_241_1",
		};
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i=0; i<textureImagePaths.Length; ++i) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		// Packs the eight images into one atlas with 1 pixel of padding and at most 4096 pixels a
		// side; rectUVs keeps the order of textureImagePaths, so each index in the numbers arrays
		// below names both an image path and its UV rect.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// b_texture_dataの解放
		for(int i=0; i<textureImagePaths.Length; ++i) {
			// The atlas now holds the pixels, so the array drops its references to the loaded
			// sources before the collection.
			texBase[i] = null;
		}
		System.GC.Collect();
		
		AppTextureData tData = AppFunc.Instance().getTextureData();
		
#region wall用正方形ボタン：None
		{
			float scale = 1.0f;
			matPopBG = CommonFunc.Instance().createMaterial(scale);			
			// Builds the window from the window_008 pieces of the shared texture data, sized
			// popBGWidth by popBGHeight under parentPopBG, which is then placed at the screen
			// middle at z -5.
			CommonFunc.Instance().setNinePlanePopWindow(tData.popPath["window_008"], tData.popTexture["window_008"], popBGWidth, popBGHeight, 10, 1.0f, popBGs, tData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, texBaseOnmouse);
			parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));
		}
#endregion
		
		// nullUI確保用
		Rect[] rects = new Rect[1];
		int[] numbers = new int[1];
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, -5.0f),
			rects, textureImagePaths[numbers[0]],
			baseMaterial, 
			gameData.m_ScaleGUI, texBaseOnmouse,
			GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;
		// The curtain and buttons below are built with the material the null UI actually renders
		// with, and that material is what setActive(false) destroys.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

        {
            rects = new Rect[1];
            numbers = new int[] { 1 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);

            CurtainDefault3D = GUI3DTextureBase.Instantiate(
                0,
                new Vector3(0.0f, 0.0f, 0.0f),
                rects,
                textureImagePaths[numbers[0]],
                baseMaterial,
                gameData.m_ScaleGUI,
                texBaseOnmouse,
                GUIDefine.GUIAnchor.MiddleCenter,
                false,
                -1
            );
            // Puts the curtain 0.00001 off the window's z, for example at -4.99999 when the window
            // sits at -5.
            CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);

            CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
            CurtainDefault3D.layer = 10;
        }
		
		int fontSize = 52;
		position = new Vector3(0.0f, 0.0f, 0.0f);
		text = "○○○○○○○○";
		explainObj = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, textOnmouse);
		explainObj.transform.position = parentPopBG.transform.position;
		// Each element is placed from the window's lower-left corner: first move from its center
		// by half its size, then add fractions of it; 0.5 and 0.55 center the text across and put
		// it just above the middle.
		explainObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		float x = popBGWidth * 0.5f;
		float y = popBGHeight * 0.55f;
		explainObj.transform.Translate(new Vector3(x, y, 0.0f));
		explainObj.layer = 10;
		explainObj.GetComponent<MeshCollider>().enabled = false;
		explainObj.transform.parent = GUI.transform;
		baseTextMaterial = explainObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// linkボタン
		texBaseOnmouse.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnBtnDown);
		texBaseOnmouse.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnBtnUp);
		texBaseOnmouse.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(this.OnBtnExit);
		texBaseOnmouse.onUpAsButton = null;
		rects = new Rect[2];
		numbers = new int[2] { 2, 3 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		linkBtn = GUI3DTextureBase.Instantiate(
			0,
			position,
			rects,
			textureImagePaths[numbers[0]],
			baseMaterial, 
			gameData.m_ScaleGUI,
			texBaseOnmouse,
			GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		linkBtn.transform.position = parentPopBG.transform.position;
		linkBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		// The link button sits a quarter of the way across and 15 percent up; the yes button
		// mirrors it at three quarters.
		x = popBGWidth * 0.25f;
		y = popBGHeight * 0.15f;
		linkBtn.transform.Translate(new Vector3(x, y, 0.0f));
		linkBtn.transform.parent = GUI.transform;
		linkBtn.layer = 10;
		
		// yesボタン
		texBaseOnmouse.onUpAsButton = null;
		rects = new Rect[2];
		numbers = new int[2] { 4, 5 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		yesBtn = GUI3DTextureBase.Instantiate(
			0,
			position,
			rects,
			textureImagePaths[numbers[0]],
			baseMaterial, 
			gameData.m_ScaleGUI,
			texBaseOnmouse,
			GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		x = popBGWidth * 0.75f;
		y = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(x, y, 0.0f));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;
		
		//return許可用ダミーボタン	
		rects = new Rect[2];
		numbers = new int[2] { 2, 3 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		tempBtn= GUI3DTextureBase.Instantiate(
			0,
			position,
			rects,
			textureImagePaths[numbers[0]],
			baseMaterial, 
			gameData.m_ScaleGUI,
			texBaseOnmouse,
			GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		tempBtn.transform.position = parentPopBG.transform.position;
		tempBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		// The dummy button lies outside the window with its collider and renderer off, so it
		// cannot be tapped; Update calls its up-as-button handler when a hide finishes.
		x = -popBGWidth * 0.25f;
		y = -popBGHeight * 0.15f;
		tempBtn.transform.Translate(new Vector3(x, y, 0.0f));
		tempBtn.transform.parent = GUI.transform;
		tempBtn.GetComponent<MeshCollider>().enabled = false;
		tempBtn.renderer.enabled = false;
		tempBtn.layer = 10;
		

		
		// スライド距離を出す
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
		
	}
	
	public void setinfo(FarmPopUpData data) {
		string name = string.Empty;
		name = data.text;
		explainObj.GetComponent<GUI3DTextBase>().ChangeText(name);
		// Only link id 10 changes the link button, to images 6 and 7 shown in the normal face;
		// other ids keep images 2 and 3.
		if(data.linkId == 10)
		{
			Rect[] rects;
			int[] numbers = new int[2] { 6, 7 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
			linkBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
			linkBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
	}
	
	#region OnClickメソッド
	/// <summary>
	/// Forwards to whatever up-as-button handler ChangeYesBtnFunc installed on the yes button.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton(gui);
	}
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	public void ChangeLiskBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
		linkBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	public void ChangeTempBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	public void OnPresent(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		// Shows the loading indicator, records the warehouse gift view as the home destination,
		// then loads the myHome scene.
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);	
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setHomeKind(HomeKind.Warehouse);
		gameData.setWarehouseKind(WarehouseKind.Gift);
		gameData.setProfileKind(ProfileKind.None);
		
		CommonFunc.Instance().changeScene("myHome", true, true);
	}
	
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
		CommonFunc.Instance().debugLog("OnBtnDown");
	}
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnBtnUp");
	}
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnBtnExit");
	}
	#endregion
	
	// ポップアップをせり出させる
	public void Rise()
	{
        // Requires a view built by setActive(true); the curtain is shown before the slide starts.
        CurtainDefault3D.SetActive(true);
		// The move is relative to the current position, which Update resets to the origin after
		// each hide.
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// At 100 units a frame, a popup starting at -1798 passes y 0 after 18 frames, and Update
		// then snaps it to 0.
		moveY = consMoveY;



		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	// ポップアップを仕舞う
	public void Hide()
	{
		// A positive step means the rise never finished; a finished rise has already left a
		// negative step.
		if(moveY > 0.0f)
		{
			// The downward step scales with the GUI rect height: a height of 1 gives -500 a frame.
			moveY = - consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0.0f, initPosY, 0.0f);
	}
	
	/// <summary>
	/// Moves the popup by moveY every frame while animating. A rise moves it up by consMoveY (100)
	/// per frame. A hide reuses the negative step left behind when the rise finished, and Hide sets
	/// that step itself when the rise is cut short.
	/// </summary>
	void Update () {
		if(isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0.0f, moveY, 0.0f);
		
			switch(dirAnime)
			{
			case 1: // せり出し
				// The snap happens only while the step is still positive, once the popup crosses y
				// 0; the negative step set here is then used by the next hide.
				if(moveY > 0.0f)
				if(gameObject.transform.position.y > 0.0f)
				{
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
					moveY = - consMoveY * gameData.m_screenGUIRect.height * 5.0f;
					isAnime = false;
				}
				break;
			case -1: // しまい
				// At the start depth the step turns positive again, the curtain hides, the dummy
				// button's handler runs, and setActive(false) destroys the view.
				if(gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
                    CurtainDefault3D.SetActive(false);
                    tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
					setActive(false);
					gameObject.SetActive(false);

					// Resetting to the origin keeps the next SetInitPosition offset correct.
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			default:
				break;
			}
		}
	}
}
