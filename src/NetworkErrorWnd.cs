using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Window the network layer shows when a request fails: a message and one button that sends the
/// failed request again. AppManager owns the one instance (networkErrorWnd). ChangeYesBtnFunc
/// gives the button the handler that hides the window and re-sends the request, Rise shows it.
/// </summary>
public class NetworkErrorWnd : MonoBehaviour {
	
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Size of the panel as fractions of the screen; Init turns them into screen units.
	/// </summary>
	public float popBGWidth = 0.40375f;
	public float popBGHeight = 0.6f;
	
	public GameObject GUI { get; private set; }
	public GameObject explain { get; private set; }
	public GameObject retryBtn { get; private set; }
	public GameObject CurtainDefault3D { get; private set; }
	
	public const string kDefaultExplain = "通信エラーが\n発生しました\n電波の良い所で\n再度通信しますか？";
	
	public bool isAnime { get; private set; }
	public float consMoveY;
	public float moveY { get; private set; }
	public float initPosY { get; private set; }
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	/// <summary>
	/// Builds an empty window object and runs Init. The window comes back inactive and has no view
	/// until setActive(true) builds one.
	/// </summary>
	public static NetworkErrorWnd Instantiate() {
		GameObject obj = new GameObject("NetworkErrorWnd");
		obj.AddComponent<NetworkErrorWnd>();
		obj.GetComponent<NetworkErrorWnd>().Init();
		return obj.GetComponent<NetworkErrorWnd>();
	}
	
	public void Init() {
		consMoveY = 100;
		// Runs once: a second call would scale the size again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		gameObject.SetActive(false);
	}
	
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// true builds the view, false throws it away (every later true builds it again).
	/// </summary>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		
		if (isActive == false) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(CurtainDefault3D);
			Destroy(GUI);
		} else {
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Hides the window but keeps the built view, so Rise can show it again.
	/// </summary>
	public void setVisible() {
		gameObject.SetActive(false);
	}
	
	public void InitView() {
		AppGameData appgdata = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> del0 = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> del1 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		// Index order matters: 0 blank, 1 curtain, 2-3 retry button up/down.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1"
		};
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		for (int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = null;
		}
		System.GC.Collect();
		
		AppTextureData texData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial();
		CommonFunc.Instance().setNinePlanePopWindow(
			texData.popPath["window_009"],
			texData.popTexture["window_009"],
			popBGWidth,
			popBGHeight,
			20,
			1.0f,
			popBGs,
			texData.popRcUvs["window_009"],
			parentPopBG, appgdata.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, del1);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 6.0f));
		
		int[] imageNums = new int[]{0};
		Rect[] rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 6.0f), rects, textureImagePaths[imageNums[0]], baseMaterial, appgdata.m_ScaleGUI, del1, GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		// The curtain covers the whole screen just behind the panel and takes the taps meant for
		// the screen under it. It stays put while the panel rises.
		imageNums = new int[]{1};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[imageNums[0]], baseMaterial, appgdata.m_ScaleGUI, del1, GUIDefine.GUIAnchor.MiddleCenter);
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 20;
		CurtainDefault3D.transform.parent = transform;
		
		// Texts and the button sit 0.0001 in front of the panel, placed by fractions of its size
		// from its lower-left corner.
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		explain = GUI3DTextBase.Instantiate(0, kDefaultExplain, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, del0);
		explain.transform.position = parentPopBG.transform.position;
		explain.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		explain.transform.Translate(popBGWidth * 0.5f, popBGHeight * 0.62f, 0.0f);
		explain.GetComponent<MeshCollider>().enabled = false;
		explain.layer = 20;
		explain.transform.parent = GUI.transform;
		baseTextMaterial = explain.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		del1.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		del1.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		del1.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		// Until ChangeYesBtnFunc gives it the retry, the button only closes the window.
		del1.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnYes);
		
		imageNums = new int[]{2, 3};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);
		retryBtn = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[imageNums[0]], baseMaterial, appgdata.m_ScaleGUI, del1, GUIDefine.GUIAnchor.MiddleCenter);
		retryBtn.transform.position = parentPopBG.transform.position;
		retryBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		retryBtn.transform.Translate(popBGWidth * 0.5f, popBGHeight * 0.2f, 0.0f);
		retryBtn.layer = 20;
		retryBtn.transform.parent = GUI.transform;
		
		// Start height: the panel fully below the screen.
		initPosY = -(popBGHeight + appgdata.m_screen_height) / 2.0f;
	}
	
	/// <summary>
	/// Replaces the button's handlers (e.g. with one that hides the window and re-sends the
	/// request).
	/// </summary>
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
		retryBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	/// <summary>
	/// Shows the window rising from below the screen. The loading objects are hidden so the
	/// button can be tapped.
	/// </summary>
	public void Rise() {
		GUI.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		GUI.transform.Translate(0.0f, initPosY, 0.0f);
		
		gameObject.SetActive(true);
		GUI.SetActive(true);
		CurtainDefault3D.SetActive(true);
		
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().loadAndServerObjActive(false);
	}
	
	/// <summary>
	/// Hides at once, keeping the view.
	/// </summary>
	public void Hide() {
		isAnime = false;
		CurtainDefault3D.SetActive(false);
		GUI.SetActive(false);
		GUI.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		gameObject.SetActive(false);
	}
	
	public void OnYes(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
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
	
	void Update() {
		if (isAnime) {
			GUI.transform.Translate(0.0f, moveY, 0.0f);
			if (GUI.transform.position.y > 0.0f) {
				GUI.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				isAnime = false;
			}
		}
	}
}
