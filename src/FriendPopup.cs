/*
 * Builds and animates a friend popup window: a nine-sliced background, two full-screen curtain
 * quads, one text label and three buttons, all drawn from one texture atlas packed at runtime. The
 * expected order is Instantiate (creates the object inactive), setActive(true) (builds the view
 * through InitView), Rise (slides the window up), then Hide (slides it down). Update drives the
 * slide each frame from the shared isAnime, dirAnime and moveY state, and when the hide ends it
 * signals tempBtn and tears everything down through setActive(false). Button behaviour comes from
 * callers through the Change*BtnFunc methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FriendPopup : MonoBehaviour
{
	// property

	public GameObject GUI { get; private set; }

	/// <summary>
	/// Hidden quad made from atlas entry 0; its renderer's shared material replaces baseMaterial,
	/// and every later quad is built with that material.
	/// </summary>
	public GameObject nullpopBG;
	public  List<GameObject> popBGs;
	public GameObject parentPopBG;
	/// <summary>
	/// Fractions of the screen rect until Init multiplies them into absolute sizes, so each extra
	/// Init call would scale them again.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;

	public GameObject yesBtn{ get; private set; }
	public GameObject linkBtn{ get; private set; }
	public GameObject tempBtn{ get; private set; }

	public GameObject explainObj { get; private set; }

	public Material matPopBG;

	/// <summary>
	/// Cleared by InitView once the view has been built.
	/// </summary>
	public bool initCreateFlag = true;

	public bool isAnime{ get; private set; }
	public int dirAnime{ get; private set; }
	public float moveY{ get; private set; }
	/// <summary>
	/// Upward step per frame while rising; Init sets it to 100.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// Vertical offset that Rise applies to put the window off screen, and the limit at which the
	/// hide animation stops.
	/// </summary>
	public float initPosY{ get; private set; }

	/// <summary>
	/// Two full-screen curtains using the black_alpha image, on layers 10 and 0, shown only between
	/// Rise and the end of Hide.
	/// </summary>
	public GameObject CurtainDefault3D{ get; private set; }
	public GameObject CurtainDefault0{ get; private set; }

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Atlas rects, in the same order as textureImagePaths, so rectUVs[i] belongs to image i.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;


	// function

	/**
	 * インスタンス生成
	 */
	public static FriendPopup Instantiate()
	{
		GameObject obj = new GameObject ("FriendPopup");
		obj.AddComponent<FriendPopup> ();
		// Init deactivates the object, so the popup stays hidden until setActive(true) is called.
		obj.GetComponent<FriendPopup> ().Init ();

		return obj.GetComponent<FriendPopup>();
	}

	public void Init()
	{
		consMoveY = 100f;

		// Example: 0.47535 times a screen width of 640 gives a background about 304 units wide.
		popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance ().getGameData ();
		this.gameObject.SetActive (false);
	}

	public void OnDestroy()
	{
		GameObject.Destroy(texMain);
		GameObject.Destroy(baseMaterial);
		GameObject.Destroy(baseTextMaterial);

		setActive(false);
	}

	/// <summary>
	/// false destroys the textures, materials and GUI hierarchy and re-enables the short menu; true
	/// rebuilds everything through InitView and disables the short menu, so each show cycle starts
	/// from fresh objects.
	/// </summary>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		if (isActive == false) {
			GameObject.Destroy(texMain);
			GameObject.Destroy(baseMaterial);
			GameObject.Destroy(baseTextMaterial);

			GameObject.Destroy(parentPopBG);
			GameObject.Destroy(matPopBG);

			GameObject.Destroy(GUI);
			GameObject.Destroy (CurtainDefault3D);
			GameObject.Destroy (CurtainDefault0);

			GameObject shortMenu = GameObject.Find("ShortMenuMain");
			if(shortMenu != null)
			{
				shortMenu.GetComponent<ShortMenuMain>().shortMenuActive(true);
			}
		}else
		{
			InitView();
			// Runs after InitView so that source textures whose references were cleared during
			// atlas packing can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			GameObject shortMenu = GameObject.Find("ShortMenuMain");
			if(shortMenu != null)
			{
				shortMenu.GetComponent<ShortMenuMain>().shortMenuActive(false);
			}
		}
	}

	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		AppUserData userData = AppFunc.Instance ().getUserData ();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> gui3d_text;
		gui3d_text = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3dtex;
		gui3dtex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

		Vector3 pos = new Vector3(0,0,0);
		string text = string.Empty;

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		this.initCreateFlag = false;

		this.textureImagePaths = new string[]{
			// 0
			"Image/null",
			// 1
			"Image/black_alpha",
			// 2
			"Image/GUI/Button/button_080_0",
			"Image/GUI/Button/button_080_1",
			"Image/GUI/Button/button_118_0",
			"Image/GUI/Button/button_118_1",
			"Image/GUI/Button/button_241_0",
			"Image/GUI/Button/button_241_1"};

		this.texBase = new Texture2D[this.textureImagePaths.Length];
		for (int i = 0; i < this.textureImagePaths.Length; ++i) {
			texBase [i] = (Texture2D)Resources.Load (this.textureImagePaths [i]);
		}

		this.texMain = new Texture2D (0,0);

		// PackTextures resizes the empty texture into an atlas with 1 pixel of padding and returns
		// one UV rect per input, in input order.
		this.rectUVs = this.texMain.PackTextures (texBase, 1);

		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = this.texMain;
		baseMaterial.color = new Color (1, 1, 1, 1);

		// The atlas now holds the pixels, so the source references are dropped for the following
		// GC.Collect and the UnloadUnusedAssets in setActive.
		for (int i = 0; i < this.textureImagePaths.Length; ++i) {
			texBase [i] = null;
		}

		GC.Collect();

		AppTextureData texData = AppFunc.Instance ().getTextureData ();

		this.matPopBG = CommonFunc.Instance ().createMaterial (1f);
		CommonFunc.Instance ().setNinePlanePopWindow (texData.popPath["window_008"], texData.popTexture["window_008"], 
			popBGWidth, popBGHeight, 10, 1f, popBGs, 
			texData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, this.matPopBG, FilterMode.Bilinear, false, gui3dtex);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));

		Rect[] rectArray = new Rect[1];
		int[] uv_change = new int[1];
		// uv_change is new int[1], so it holds 0 and this selects the "Image/null" rect.
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (this.rectUVs, uv_change);

		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, -5.0f), 
			rectArray, this.textureImagePaths[uv_change[0]], this.baseMaterial, gameData.m_ScaleGUI, 
			gui3dtex, GUIDefine.GUIAnchor.MiddleCenter, false);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, curtains and buttons share the renderer material of nullpopBG instead of
		// the Material created above.
		this.baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive (false);

		rectArray = new Rect[1];
		uv_change = new int[]{1};
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (this.rectUVs, uv_change);

		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), 
			rectArray, this.textureImagePaths[uv_change[0]], this.baseMaterial, gameData.m_ScaleGUI, 
			gui3dtex, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Moves the curtain 0.00001 units in z from the popup's depth so the two do not sit at the
		// same depth.
		CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f );
		CurtainDefault3D.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		CurtainDefault3D.layer = 10;

		rectArray = new Rect[1];
		uv_change = new int[]{1};
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (this.rectUVs, uv_change);

		CurtainDefault0 = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), 
			rectArray, this.textureImagePaths[uv_change[0]], this.baseMaterial, gameData.m_ScaleGUI, 
			gui3dtex, GUIDefine.GUIAnchor.MiddleCenter, false);
		CurtainDefault0.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f );
		CurtainDefault0.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		CurtainDefault0.layer = 0;

		int fontSize = 52;

		pos = new Vector3(0, 0, 0);
		text = "○○○○○○○○";
		explainObj= GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, gui3d_text);
		explainObj.transform.position = parentPopBG.transform.position;
		// Moves from the popup centre to its lower-left corner; the next Translate then adds
		// fractions of the size. Example: width 300, height 500 gives -150,-250 then +150,+275, so
		// the text ends 25 units above the centre.
		explainObj.transform.Translate(-this.popBGWidth / 2, -this.popBGHeight / 2, -0.0001f);
		float xxx = 0;
		xxx = popBGWidth * 0.5f;
		float yyy = 0;
		yyy = popBGHeight * 0.55f;
		explainObj.transform.Translate(new Vector3(xxx, yyy, 0));
		explainObj.layer = 10;
		explainObj.GetComponent<MeshCollider>().enabled = false;
		explainObj.transform.parent = GUI.transform;
		this.baseTextMaterial = explainObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// One delegate object is passed to every button, so all of them use these press, release
		// and exit handlers.
		gui3dtex.onDown = OnBtnDown;
		gui3dtex.onUp = OnBtnUp;
		gui3dtex.onExit = OnBtnExit;

		gui3dtex.onUpAsButton = null;
		// Each button gets two atlas rects; the handlers call ChangeTexture(1) on press and
		// ChangeTexture(0) on release or exit.
		rectArray = new Rect[2];
		uv_change = new int[]{2, 3};
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (this.rectUVs, uv_change);
		linkBtn = GUI3DTextureBase.Instantiate(0, pos, 
			rectArray, this.textureImagePaths[uv_change[0]], this.baseMaterial, gameData.m_ScaleGUI, 
			gui3dtex, GUIDefine.GUIAnchor.MiddleCenter, false);
		linkBtn.transform.position = parentPopBG.transform.position;
		linkBtn.transform.Translate(-this.popBGWidth / 2, -this.popBGHeight / 2, -0.0001f);
		xxx = popBGWidth * 0.25f;
		yyy = popBGHeight * 0.15f;
		linkBtn.transform.Translate(new Vector3(xxx, yyy, 0));
		linkBtn.transform.parent = GUI.transform;
		linkBtn.layer = 10;

		// Click actions are left empty here and supplied later through ChangeYesBtnFunc and
		// ChangeLiskBtnFunc.
		gui3dtex.onUpAsButton = null;
		rectArray = new Rect[2];
		uv_change = new int[]{4, 5};
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (this.rectUVs, uv_change);
		yesBtn = GUI3DTextureBase.Instantiate(0, pos, 
			rectArray, this.textureImagePaths[uv_change[0]], this.baseMaterial, gameData.m_ScaleGUI, 
			gui3dtex, GUIDefine.GUIAnchor.MiddleCenter, false);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-this.popBGWidth / 2, -this.popBGHeight / 2, -0.0001f);
		xxx = popBGWidth * 0.75f;
		yyy = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(xxx, yyy, 0));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;

		// ダミーボタン
		rectArray = new Rect[2];
		// Invisible and unclickable, placed a quarter width and 0.15 height beyond the lower-left
		// corner; Update calls it directly when the hide animation finishes.
		uv_change = new int[]{2, 3};
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (this.rectUVs, uv_change);
		tempBtn = GUI3DTextureBase.Instantiate(0, pos, 
			rectArray, this.textureImagePaths[uv_change[0]], this.baseMaterial, gameData.m_ScaleGUI, 
			gui3dtex, GUIDefine.GUIAnchor.MiddleCenter, false);
		tempBtn.transform.position = parentPopBG.transform.position;
		tempBtn.transform.Translate(-this.popBGWidth / 2, -this.popBGHeight / 2, -0.0001f);
		xxx = -popBGWidth * 0.25f;
		yyy = -popBGHeight * 0.15f;
		tempBtn.transform.Translate(new Vector3(xxx, yyy, 0));
		tempBtn.transform.parent = GUI.transform;
		tempBtn.GetComponent<MeshCollider> ().enabled = false;
		tempBtn.renderer.enabled = false;
		tempBtn.layer = 10;

		// Drops the window by half its height plus half the screen height. Example: popup 300 high
		// on a 640 screen gives -470.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2;
	}

	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		GUI3DTextureBase gui3dTexBase = yesBtn.GetComponent<GUI3DTextureBase>();

		// Runs whatever up-as-button handler is currently registered on yesBtn.
		gui3dTexBase.onMouse.onUpAsButton (gui);
	}

	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		GUI3DTextureBase gui3dTexBase = yesBtn.GetComponent<GUI3DTextureBase>();
		gui3dTexBase.SetOnMouseFunc(func);
	}

	public void ChangeLiskBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		GUI3DTextureBase gui3dTexBase = linkBtn.GetComponent<GUI3DTextureBase>();
		gui3dTexBase.SetOnMouseFunc(func);
	}

	public void ChangeTempBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		GUI3DTextureBase gui3dTexBase = tempBtn.GetComponent<GUI3DTextureBase>();
		gui3dTexBase.SetOnMouseFunc(func);
	}

	/// <summary>
	/// Shows the loading indicator, sets the home, warehouse and profile kinds that select the gift
	/// warehouse view, then switches to the "myHome" scene.
	/// </summary>
	public void OnPresent(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setHomeKind(HomeKind.Warehouse);
		gameData.setWarehouseKind(WarehouseKind.Gift);
		gameData.setProfileKind(ProfileKind.None);
		CommonFunc.Instance ().changeScene ("myHome", true, true);
	}

	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
		CommonFunc.Instance ().debugLog ("OnBtnDown");
	}

	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		CommonFunc.Instance ().debugLog ("OnBtnUp");
	}

	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		CommonFunc.Instance ().debugLog ("OnBtnExit");
	}

	/*
	 * PopWindowの立ち上げ
	 */
	public void Rise()
	{
		// The curtains are created in InitView, so setActive(true) must have run before this.
		CurtainDefault3D.SetActive (true);
		CurtainDefault0.SetActive (true);

		SetInitPosition ();
		this.gameObject.SetActive(true);

		this.dirAnime = 1;
		this.isAnime = true;
		// The rise starts at consMoveY units per frame, whatever speed the previous hide left in
		// moveY.
		this.moveY = this.consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/*
	 *  PopWindowを隠す
	 */
	public void Hide()
	{
		// Keeps the current moveY, which is the downward speed set when the rise finished.
		this.dirAnime = -1;
		this.isAnime = true;
	}

	/*
	 * PopWindowを画面外の初期位置に設定
	 */
	public void SetInitPosition()
	{
		this.gameObject.transform.Translate(0f, initPosY, 0f);
	}

	/// <summary>
	/// Movement is a fixed step per frame, not scaled by frame time.
	/// </summary>
	void Update ()
	{	
		if (this.isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();

			this.gameObject.transform.Translate(0, this.moveY, 0);
			switch (this.dirAnime)
			{
			case 1:
				if (this.moveY > 0f)
				{
					// Snaps the window to the origin once it passes y 0, then sets the speed for
					// the later hide. Example: with screenGUIRect height 2, each hide step is
					// -100*2*5 = -1000.
					if(this.gameObject.transform.position.y > 0f)
					{
						this.gameObject.transform.position = new Vector3(0, 0f, 0);
						this.moveY = - this.consMoveY * gameData.m_screenGUIRect.height * 5;
						this.isAnime = false;
					}
				}
				break;
			case -1:
				// Stops at or below initPosY, resets moveY to a positive value, hides the
				// curtains, and then signals tempBtn before setActive(false) destroys the GUI that
				// holds it.
				if (this.gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					this.moveY = this.consMoveY * gameData.m_screenGUIRect.height;
					this.isAnime = false;
					CurtainDefault3D.SetActive (false);
					CurtainDefault0.SetActive (false);

					tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
					setActive(false);
					this.gameObject.SetActive(false);
					// Puts the object back at the origin so that the next Rise's relative
					// Translate by initPosY starts from the same place.
					this.gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}
}
