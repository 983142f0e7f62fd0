/*
 * Builds and keeps the app-wide layer that sits above every scene. Awake marks the object to
 * survive scene loads, and Start resets the counters and creates the aspect curtain list. Init
 * must run before the other builders. It measures a letterboxed 1136×640 area and packs four
 * textures into one atlas. It then builds the loading overlay, the message and pop-up windows, the
 * SDK helper objects and the hidden farm backgrounds. After that, Update frees memory when the
 * async counter returns to zero and steps the farm curtain fade. Other code reaches the shared
 * instance through GetAppManager, which looks it up by the object name "AppManager".
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class AppManager : MonoBehaviour {

	//GUIのトップオブジェクト
	public GameObject GUI {get; private set;}

	//各データクラスのインスタンス
	public AppGameData appGameData;
	public AppUserData appUserData;
	public AppTextureData appTextureData;
	public ErrorWnd errorWnd;
	public NetworkErrorWnd networkErrorWnd;
	public MiniMessageWindow miniMesWnd;

	//プッシュ
	public PushNotification pushNotification;
	public GameObject FarmBackGround;

	public GameObject FarmEventBackGround;
	public GameObject FarmSkyBg;
	public GameObject FarmSkyEffect;
	public GameObject FarmEventSkyBg;
	public GameObject FarmEventSkyEffect;
	public bool eventFarmBgFlag = false;
	/// <summary>
	/// Stays empty until setDeviceToken stores the value passed in from the native side.
	/// </summary>
	public string m_deviceToken;

	//webView幅一時保存変数
	public float m_webviewWidth;
	
	//WebViewPop
	public WebViewPop webViewPop;
	public SNSPop snsPop {
		get;
		private set;
	}

	public SNSInfo snsInfo;

	public GameObject pushNotificationObject;

	public GameObject tapjoyManagerObject;
	public GameObject carewardSDKBase;
	public AppTizerManager appTizerManager;

	public GameObject eeLineManagerObj;
	public GameObject adMobManagerObj;

	//GUIパーツ
	private GameObject loadAndServerObj;
	private GameObject objBG3D;
	private GameObject objBG3DShort;
	private GameObject indicatorObj;
	private GameObject txtObj;
	private GameObject farmLoadCurtain;

	//アスペクト比調整
	private GameObject aspCurtainBase;
	private List<GameObject> aspCurtainList;

	//NULLオブジェクト
	private GameObject nullaspObj;
	private GameObject nullObj;
	public GameObject loadMaskObj;

	//アスペクト比調整
	public List<GameObject> aspcetCurtains;

	//追加画像
	public string[] textureImagePaths;
	public Texture2D[] texBase;  
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public string[] textureImagePathsASP;
	public Texture2D[] texBaseASP;  
	public Texture2D texMainASP;
	public Rect[] rectUVsASP;
	public Material baseMaterialASP;

	public bool farmLoadMskFeedInFlag = false;
	public bool farmLoadMskFeedOutFlag = false;

	public CGoogleAnalytics GA;

	//非同期通信中カウント(matatabi)
	public int m_asynCount = 0;
	/// <summary>
	/// Holds the value m_asynCount had on the previous frame, so Update can detect the frame on
	/// which the count falls back to zero.
	/// </summary>
	public int m_asynPrevCount = 0;

	//ホームで保持するカメラの位置
	public Vector3 myFarmCameraPos = new Vector3();
	/// <summary>
	/// Start sets this to -1 before anything else stores a value.
	/// </summary>
	public float myFarmCameraSize;
	public bool fpsCountFlag = true;
	public string sceneName;

	/// <summary>
	/// The 30 fps target also sets the speed of farmMaskFeed, which changes alpha by a fixed amount
	/// each frame. A 0.1 step per frame takes about ten frames, or one third of a second.
	/// </summary>
	void Start() {
		Application.targetFrameRate = 30;
		m_deviceToken = string.Empty;
		m_webviewWidth = 1f;

		m_asynCount = 0;
		m_asynPrevCount = 0;

		myFarmCameraPos = new Vector3();
		myFarmCameraSize = -1f;
		sceneName = string.Empty;

		// initAspect clears and fills this list, so it must exist before initAspect is called.
		aspCurtainList = new List<GameObject>();
	}

	//GameObjectの生成
	public void Init() {
		// Reads the screen size and then creates every GUI child under one "GUI" object parented
		// to this manager. The later steps depend on the atlas and on the material taken from
		// nullObj, so the order of the calls below matters.
		CommonFunc.Instance().debugLog("appmanager");
		appGameData = new AppGameData();
		appUserData = new AppUserData();
		appTextureData = new AppTextureData();
		float scrW = Screen.width;
		float scrH = Screen.height;
		// Swapping the values makes scrW always the longer side, so the layout is treated as
		// landscape whatever the device orientation.
		if(scrW < scrH) {
			scrW = Screen.height;
			scrH = Screen.width;
		}
		appGameData.m_screen_width = scrW;
		appGameData.m_screen_height = scrH;

		//バー付き
		float w = scrW / 1136.0f;
		float h = scrH / 640.0f;
		float x = 0f;
		float y = 0f;
		float ww = scrW;
		float hh = scrH;
		// The axis with the larger ratio gets bars. For 1024×768, w≈0.901 and h=1.2, so the else
		// branch runs: hh≈576.9 and y≈95.6 pixels. The normalized GUI rect is then y≈0.124 and
		// height≈0.751. For a wider screen the first branch keeps the full height and centres a
		// 1136/640-proportioned width instead.
		if(w > h) {
			ww = h * 1136;
			x = (scrW - ww)*0.5f;
			appGameData.setScreenRect(new Rect(x, y, ww, hh));
			ww = ww / scrW;
			x = (1.0f - ww) * 0.5f;
			appGameData.setScreenGUIRect(new Rect(x, 0, ww, 1));
		} else {
			hh = w * 640;
			y = (scrH - hh)*0.5f;
			appGameData.setScreenRect(new Rect(x, y, ww, hh));
			hh = hh / scrH;
			y = (1.0f - hh) * 0.5f;
			appGameData.setScreenGUIRect(new Rect(0, y, 1, hh));
		}
		// The GUI scale is the letterboxed width divided by the pixel width of the base image, so
		// every GUI3D object below is sized relative to that image.
		appGameData.setScaleGUI(appGameData.m_screenRect.width / CommonFunc.GetPictureWidth("Image/image_base"));
		CommonFunc.Instance().debugLog(appGameData.m_ScaleGUI);

		AppGameData data = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textDel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		aspcetCurtains = new List<GameObject>();
		
		// Every overlay, curtain and mask below is parented under this object, and hideWindow and
		// the fade code reach them through these fields.
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		//16/10対応
		textureImagePaths = new string[4];
		// The order of this array matters. The atlas rects come back in the same order, and the
		// objects below choose a texture by index: 0 for the curtains, 1 for the backdrops, 2 for
		// the corner icon and 3 for the load mask.
		textureImagePaths[0] = "Image/black_margin";
		textureImagePaths[1] = "Image/null";
		textureImagePaths[2] = "Image/GUI/Icon/icon_022";
		textureImagePaths[3] = "Image/black_alpha";

		
		// configure a Pack Texture request
		texBase = new Texture2D[textureImagePaths.Length];
		
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// pack the textures
		texMain = new Texture2D(0,0);
		// PackTextures copies the loaded images into texMain, using 1 pixel of padding and a 4096
		// limit. It returns one normalized UV rect per input, in input order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(0, 0, 0, 1.0f);
		
		// release textures
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			// Only the array slots are cleared. The pixels already live in texMain, which the
			// material keeps using.
			texBase[i] = null;
		}

		Rect[] putRect = new Rect[1];
		int[] textureNo = new int[1];
		// textureNo starts as {0}, and the same index chooses the path handed to Instantiate, so
		// this object uses the first atlas entry.
		putRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureNo);
		nullObj = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), putRect,
			textureImagePaths[textureNo[0]], baseMaterial, data.m_ScaleGUI,
			texDel, GUIDefine.GUIAnchor.MiddleCenter);
		nullObj.layer = 31;
		nullObj.transform.parent = GUI.transform;
		nullObj.GetComponent<MeshCollider>().enabled = false;
		// From here on, baseMaterial is the material actually on nullObj's renderer.
		// initLoadAndServerObj passes this one material to every loading overlay object it
		// creates.
		baseMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullObj.SetActive(false);

		// This must come after the atlas and material above are ready, because
		// initLoadAndServerObj reads rectUVs, textureImagePaths and baseMaterial.
		initLoadAndServerObj();
		errorWnd = ErrorWnd.Instantiate();
		errorWnd.transform.parent = transform;
		errorWnd.setActive(true);
		errorWnd.setVisible();

		networkErrorWnd = NetworkErrorWnd.Instantiate();
		networkErrorWnd.transform.parent = transform;
		networkErrorWnd.setActive(true);
		networkErrorWnd.setVisible();

		miniMesWnd = MiniMessageWindow.Instantiate();
		miniMesWnd.transform.parent = transform;
		miniMesWnd.setActive(true);
		miniMesWnd.Hide();

		webViewPop = WebViewPop.Instantiate();
		webViewPop.transform.parent = transform;
		webViewPop.setActive(true);
		webViewPop.Hide();

		snsPop = SNSPop.Instantiate();
		snsPop.transform.parent = transform;
		snsPop.setActive(true);
		snsPop.setVisible();

		snsInfo = new SNSInfo();

		farmLoadMskFeedInFlag = false;
		farmLoadMskFeedOutFlag = false;
		pushNotification = new PushNotification();
		pushNotification.clearPushNotification();
		initTapjoy();
		initCarewardSDK();

		//アピタイザー初期化
		appTizerManager = new AppTizerManager();
		appTizerManager.Init();

		initEeLineSDK();
		
		initAdMobSDK();

		// All six background objects are created inactive here. changeSceneFarmBGIsActive switches
		// them on only for the MainFarm scene.
		setFarmBg();
		eventFarmBgFlag = false;

		//Analytics
		GameObject googleAnalyticsManager = GameObject.Find ("GoogleAnalyticsManager");
		// Analytics set-up runs only when a GoogleAnalyticsManager object exists in the loaded
		// scene. Otherwise the field stays unassigned.
		if (googleAnalyticsManager != null) {
			CommonFunc.Instance().debugLog("google");
			GA = googleAnalyticsManager.GetComponent<CGoogleAnalytics> ();
			GA.analytics.TrackSession(true);
			GA.setAppVersion("15");
			GA.analytics.TrackSession(false);
		}

		CommonFunc.Instance().debugLog("mana end");
	}

	public void hideWindow() {
		webViewPop.Hide();
		snsPop.Hide();
	}

	//PushNotification初期化処理
	public void initPushNotification() {
		// Builds a child object and then calls the component's set-up methods in order: Init, the
		// sender setting, the GCM service, then the local notice service.
		pushNotificationObject = new GameObject("pushNotificationObject");
		pushNotificationObject.transform.parent = gameObject.transform;
		pushNotificationObject.AddComponent<PushNotificationObject>();
		pushNotificationObject.GetComponent<PushNotificationObject>().Init();
		pushNotificationObject.GetComponent<PushNotificationObject>().setGcmManager("YOUR_GCM_SENDER_ID");
		pushNotificationObject.GetComponent<PushNotificationObject>().setGcmService();
		pushNotificationObject.GetComponent<PushNotificationObject>().setLocalNoticeService();
	}
	
	//Tapjoy初期化処理
	public void initTapjoy() {
		tapjoyManagerObject = new GameObject("TapjoyManager");
		tapjoyManagerObject.transform.parent = gameObject.transform;
		tapjoyManagerObject.AddComponent<TapjoyManager>();
	}

	public void initCarewardSDK() {
		carewardSDKBase = new GameObject("carewardSDKBase");
		carewardSDKBase.transform.parent = gameObject.transform;
		carewardSDKBase.AddComponent<CARewardSDKBase>();
		carewardSDKBase.GetComponent<CARewardSDKBase>().Init();
	}

	public void initEeLineSDK() {
		eeLineManagerObj = new GameObject("eeLineManager");
		eeLineManagerObj.transform.parent = gameObject.transform;
		eeLineManagerObj.AddComponent<eeLineManager>();
		eeLineManagerObj.GetComponent<eeLineManager>().Init();
		//初回起動
		eeLineManagerObj.GetComponent<eeLineManager>().CPI();
	}

	public void initAdMobSDK() {
		adMobManagerObj = new GameObject("adMobManager");
		adMobManagerObj.transform.parent = gameObject.transform;
		adMobManagerObj.AddComponent<AdMobManager>();
		// A Title banner is requested straight away, but the manager component is left inactive
		// until other code turns it on.
		adMobManagerObj.GetComponent<AdMobManager>().bannerRequest(AdMobManager.sceneKind.Title);
		adMobManagerObj.GetComponent<AdMobManager>().setActive(false);
	}

	/// <summary>
	/// Builds four black curtains around pos. Each is scaled to the letterboxed screen size and
	/// offset by one full height or width, so it covers the bar area outside the 1136×640 region.
	/// It uses its own one-texture atlas and material, separate from Init's.
	/// </summary>
	public void initAspect(Vector3 pos, Vector2 min, Vector2 max, float sclX, float sclY) {
		AppGameData data = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textDel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		//アスペクト比調整用カーテンの生成
		//上下左右の上部に生成させる必要がある
		//追加画像の登録
		float magX = 0f;
		float magY = 0f;
		float posX = 0f;
		float posY = 0f;
		Vector3 magPos = new Vector3();

		// The curtains are children of this object under GUI. A new base is created on each call.
		aspCurtainBase = new GameObject();
		aspCurtainBase.name = "aspCurtainBase";
		aspCurtainBase.transform.parent = GUI.transform;

		textureImagePathsASP = new string[1];
		textureImagePathsASP[0] = "Image/black_margin";
		
		// configure a Pack Texture request
		texBaseASP = new Texture2D[textureImagePathsASP.Length];
		
		for (int i = 0; i < textureImagePathsASP.Length; i++)
		{
			texBaseASP[i] = (Texture2D)Resources.Load(textureImagePathsASP[i]);
		}
		
		// pack the textures
		texMainASP = new Texture2D(0,0);
		rectUVsASP = texMainASP.PackTextures(texBaseASP, 1, 4096, false);
		
		baseMaterialASP = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterialASP.mainTexture = texMainASP;
		baseMaterialASP.color = new Color(0, 0, 0, 1.0f);
		// release textures
		for (int i = 0; i < textureImagePathsASP.Length; i++)
		{
			texBaseASP[i] = null;
		}

		// For a 1997×1125 screen rect, every curtain is scaled to 1997×1125 before it is moved.
		magX = data.m_screenRect.width;
		magY = data.m_screenRect.height;

		Rect[] putRect = new Rect[1];
		int[] textureNo = new int[1];
		putRect = CommonFunc.Instance().getGUI3DRectArray(rectUVsASP, textureNo);
		nullaspObj = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -9.0f), putRect,
			textureImagePathsASP[textureNo[0]], baseMaterialASP, data.m_ScaleGUI,
			texDel, GUIDefine.GUIAnchor.MiddleCenter);
		nullaspObj.renderer.material.mainTexture.filterMode = FilterMode.Point;
		// As in Init, the curtains below take the shared material from the hidden template object,
		// not the freshly built one.
		baseMaterialASP = nullaspObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullaspObj.SetActive(false);

		// Clearing first means the list holds only the four curtains from the latest call.
		aspCurtainList.Clear();
		// Index order 0 to 3 gives offsets of +height, -height, +width and -width from pos.
		for(int i = 0; i < 4; i++) {
			posX = 0f;
			posY = 0f;
			putRect = new Rect[1];
			textureNo = new int[1];
			putRect = CommonFunc.Instance().getGUI3DRectArray(rectUVsASP, textureNo);
			GameObject g = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -9.0f), putRect,
				textureImagePathsASP[textureNo[0]], baseMaterialASP, data.m_ScaleGUI,
				texDel, GUIDefine.GUIAnchor.MiddleCenter);

			//pos指定
			g.transform.position = new Vector3(pos.x, pos.y, g.transform.position.z);
			//スケールのセット
			magPos = new Vector3(magX, magY, 1f);
			g.transform.localScale = magPos;
			//位置指定
			switch(i) {
			case 0:
				//上
				posY = magPos.y;
				break;
			case 1:
				//下
				posY = -magPos.y;
				break;
			case 2:
				//左
				posX = magPos.x;
				break;
			case 3:
				//右
				posX = -magPos.x;
				break;
			}
			// Translate works in the object's own axes, and the offset equals one full scaled
			// size. A curtain of height H therefore sits exactly one screen height away from pos
			// along Y.
			g.transform.Translate(posX, posY, 0);

			// Each curtain is stretched by 0.1% along the side it runs parallel to. A 1997-wide
			// curtain becomes about 1999 wide, so neighbouring curtains overlap slightly.
			switch(i) {
			case 0:
				g.transform.localScale = new Vector3(g.transform.localScale.x * 1.001f, g.transform.localScale.y, g.transform.localScale.z);
				break;
			case 1:
				g.transform.localScale = new Vector3(g.transform.localScale.x * 1.001f, g.transform.localScale.y, g.transform.localScale.z);
				break;
			case 2:
				g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y * 1.001f, g.transform.localScale.z);
				break;
			case 3:
				g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y * 1.001f, g.transform.localScale.z);
				break;
			}

			// Parenting happens after the world position and scale are set.
			g.transform.parent = aspCurtainBase.transform;
			
			g.layer = 31;
			g.renderer.material.color = new Color(1, 1, 1, 1.0f);
			g.renderer.material.mainTexture.filterMode = FilterMode.Point;
			
			aspCurtainList.Add(g);
		}
	}

	//その他(matatabi)
	void Update() {
		// This block runs only while async work is counted or the previous frame had some. When
		// the count goes 2→1→0, the frame that sees 0 collects garbage and unloads unused assets
		// once. On the next frame both values are 0 and the block is skipped.
		if(m_asynCount != 0 || m_asynPrevCount != 0) {
			m_asynPrevCount = m_asynCount;
			if(m_asynPrevCount == 0) {
				GC.Collect();
				Resources.UnloadUnusedAssets();
			}
		}
		// Runs every frame so that a fade started by isActiveFarmMask advances one step per frame.
		farmMaskFeed();
	}
	
	void Awake() {
		// Keeps this object and all its children, including the GUI, windows and SDK objects,
		// alive across scene loads.
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Looks up the instance by the GameObject name "AppManager". When no such object is found, the
	/// instance created on the first line is returned instead.
	/// </summary>
	public static AppManager GetAppManager() {
		AppManager appMana = new AppManager();
		GameObject manaObj = GameObject.Find("AppManager");
		if(manaObj != null) {
			appMana = manaObj.GetComponent<AppManager>();
		}
		return appMana;
	}
	
	void aspectCurtainCreate() {

	}

	//ロード・サーバ通信用のオブジェクト作成処理
	private void initLoadAndServerObj() {
		// Builds the loading and server-call overlay: two transparent black backdrops, a corner
		// icon, the load mask and the farm curtain. Each covers 110% of the letterboxed screen
		// rect except the icon, and all start hidden.
		AppGameData data = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textDel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		// Hiding this parent hides everything still parented to it at once.
		loadAndServerObj = new GameObject();
		loadAndServerObj.name = "loadAndServerObj";
		loadAndServerObj.transform.parent = GUI.transform;

		//バック
		Rect[] putRect = new Rect[1];
		// Index 1 selects the second atlas entry for both backdrops. Alpha 0 makes them invisible,
		// but they still occupy screen space.
		int[] textureNo = new int[] { 1};
		putRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureNo);
		objBG3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -9.0f), putRect,
			textureImagePaths[textureNo[0]], baseMaterial, data.m_ScaleGUI,
			texDel, GUIDefine.GUIAnchor.MiddleCenter);
		objBG3D.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, objBG3D.transform.position.z));
		objBG3D.transform.localScale = new Vector3(appGameData.m_screenRect.width*1.1f, appGameData.m_screenRect.height*1.1f, 1);
		objBG3D.transform.parent = loadAndServerObj.transform;
		objBG3D.renderer.material.color = new Color(0, 0, 0, 0);

		objBG3DShort = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -9.0f), putRect,
			textureImagePaths[textureNo[0]], baseMaterial, data.m_ScaleGUI,
			texDel, GUIDefine.GUIAnchor.MiddleCenter);
		objBG3DShort.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, objBG3DShort.transform.position.z));
		objBG3DShort.transform.localScale = new Vector3(appGameData.m_screenRect.width*1.1f, appGameData.m_screenRect.height*1.1f, 1);
		objBG3DShort.transform.parent = loadAndServerObj.transform;
		// The two backdrops differ only in this layer setting.
		objBG3DShort.layer = 15;
		objBG3DShort.renderer.material.color = new Color(0, 0, 0, 0);

		//テキスト
		putRect = new Rect[1];
		// Index 2 selects the icon texture used as the loading text marker.
		textureNo = new int[]{2};
		putRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureNo);
		txtObj = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), putRect,
			textureImagePaths[textureNo[0]], baseMaterial, data.m_ScaleGUI,
			texDel, GUIDefine.GUIAnchor.MiddleCenter);
		txtObj.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 0f, txtObj.transform.position.z));
		// The icon is first placed at GUI position (1, 0), then moved left and up by half its own
		// scale. This puts its corner, not its centre, at that point.
		txtObj.transform.Translate(-(txtObj.transform.localScale.x / 2), (txtObj.transform.localScale.y / 2), 0);
		txtObj.transform.parent = loadAndServerObj.transform;
		txtObj.layer = 28;
		txtObj.renderer.material.color = new Color(1, 1, 1, 1.0f);

		//ロードマスク
		putRect = new Rect[1];
		textureNo = new int[]{ 3};
		putRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureNo);
		loadMaskObj = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -9.0f), putRect,
			textureImagePaths[textureNo[0]], baseMaterial, data.m_ScaleGUI,
			texDel, GUIDefine.GUIAnchor.MiddleCenter);
		loadMaskObj.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, loadMaskObj.transform.position.z));
		loadMaskObj.transform.localScale = new Vector3(appGameData.m_screenRect.width*1.1f, appGameData.m_screenRect.height*1.1f, 1);
		// The mask is parented to GUI rather than the overlay parent, so it can stay active after
		// loadAndServerObjActive(false).
		loadMaskObj.transform.parent = GUI.transform;
		loadMaskObj.layer = 20;
		loadMaskObj.GetComponent<MeshCollider>().enabled = false;

		putRect = new Rect[1];
		textureNo = new int[1];
		putRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureNo);
		// Index 0 gives the curtain the first atlas texture, shown in opaque white.
		farmLoadCurtain = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -9.0f), putRect,
			textureImagePaths[textureNo[0]], baseMaterial, data.m_ScaleGUI,
			texDel, GUIDefine.GUIAnchor.MiddleCenter);
		farmLoadCurtain.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, farmLoadCurtain.transform.position.z));
		farmLoadCurtain.transform.localScale = new Vector3(appGameData.m_screenRect.width*1.1f, appGameData.m_screenRect.height*1.1f, 1);
		farmLoadCurtain.transform.parent = loadAndServerObj.transform;
		farmLoadCurtain.renderer.material.color = new Color(1, 1, 1, 1);
		// The final parent is GUI, so hiding the loading overlay does not hide this curtain.
		farmLoadCurtain.transform.parent = GUI.transform;
		farmLoadCurtain.layer = 15;
		farmLoadCurtain.SetActive(false);

		// Both calls need the fields set above, so they must come last.
		loadAndServerObjActive(false);
		loadMaskActive(false);
	}

	//ロード・サーバ通信用オブジェクトのアクティブ設定
	public void loadAndServerObjActive(bool flag) {
		// Also toggles the shared screen indicator with the white colour.
		loadAndServerObj.SetActive(flag);
		CommonFunc.Instance().loadScreenIndicator(flag, IndicatorColorKind.White);
		// Turning the overlay on also shows the load mask. Turning it off leaves the mask as it
		// was, so callers hide the mask separately with loadMaskActive(false).
		if(flag) {
			loadMaskActive(flag);
		}
	}

	//ロードマスク用オブジェクトのアクティブ設定
	public void loadMaskActive(bool flag) {
		loadMaskObj.SetActive(flag);
	}

	//ロードマスクのGetter
	public bool isActiveLoadMask(){
		return loadMaskObj.activeSelf;
	}

	/// <summary>
	/// Flips the flag and enables or disables the AllocMem component to match. That component must
	/// be on the same GameObject.
	/// </summary>
	public void changeFpsCount() {
		if(fpsCountFlag == false) {
			fpsCountFlag = true;
			gameObject.GetComponent<AllocMem>().enabled = true;
		} else {
			fpsCountFlag = false;
			gameObject.GetComponent<AllocMem>().enabled = false;
		}
	}

	/// <summary>
	/// Passing true shows the curtain at once, at whatever alpha it holds. Passing false starts a
	/// fade only if the curtain is visible, resetting alpha to 1 first. farmMaskFeed then hides the
	/// curtain when the fade ends.
	/// </summary>
	public void isActiveFarmMask(bool isActive) {
		if(isActive == false) {
			if(farmLoadCurtain.activeSelf == true) {
				farmLoadMskFeedInFlag = true;
				Color col = farmLoadCurtain.renderer.material.color;
				farmLoadCurtain.renderer.material.color = new Color(col.r, col.g, col.b, 1);
			}
		} else {
			farmLoadCurtain.SetActive(true);
		}
	}

	public void farmMaskFeed() {
		//フェードイン
		if(farmLoadMskFeedInFlag == true) {
			// Each frame lowers alpha by 0.1, so starting from 1 it reaches 0 in about ten frames.
			float alpha = farmLoadCurtain.renderer.material.color.a;
			alpha -= 0.1f;
			if(alpha <= 0) {
				farmLoadMskFeedInFlag = false;
				alpha = 0;
			}
			Color col = farmLoadCurtain.renderer.material.color;
			farmLoadCurtain.renderer.material.color = new Color(col.r, col.g, col.b, alpha);
			// When the fade ends, alpha is put back to 1 before the curtain is deactivated, so the
			// next activation starts fully opaque.
			if(farmLoadMskFeedInFlag == false) {
				farmLoadCurtain.renderer.material.color = new Color(col.r, col.g, col.b, 1);
				farmLoadCurtain.SetActive(false);
			}
		}
		//フェードアウト
		if(farmLoadMskFeedOutFlag == true) {
			// This fade raises alpha by 0.2 per frame, so from 0 it reaches 1 in five frames, then
			// leaves the curtain active and opaque.
			float alpha = farmLoadCurtain.renderer.material.color.a;
			alpha += 0.2f;
			if(alpha >= 1) {
				farmLoadMskFeedOutFlag = false;
				alpha = 1;
			}
			Color col = farmLoadCurtain.renderer.material.color;
			farmLoadCurtain.renderer.material.color = new Color(col.r, col.g, col.b, alpha);
			if(farmLoadMskFeedOutFlag == false) {
				farmLoadCurtain.renderer.material.color = new Color(col.r, col.g, col.b, 1);
				farmLoadCurtain.SetActive(true);
			}
		}
	}

	//デバイストークン取得時にJAVA側より実行
	public void setDeviceToken(string token) {
		m_deviceToken = token;
		CommonFunc.Instance().debugLog("unity setDeviceToken:" + m_deviceToken);
	}

	public string getDeviceToken() {
		return m_deviceToken;
	}

	/// <summary>
	/// The width arrives as text. float.Parse throws on text that is not a number.
	/// </summary>
	public void setWebViewWidth(string width) {
		m_webviewWidth = float.Parse(width);
		CommonFunc.Instance().debugLog(m_webviewWidth);
	}

	/// <summary>
	/// On resume (pauseStatus false), the session age is checked, which can send the player back to
	/// the title scene.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) {
			CommonFunc.Instance().debugLog("スリープ中");
		} else {
			CommonFunc.Instance().debugLog("アクティブ");
			checkSessionTimeOut();
			if(pushNotification != null) {
			}
		}
	}

	/// <summary>
	/// Cuts from one character before the first '+' to the end of the string, so " +0900" is
	/// removed. If the string has no '+', IndexOf gives -1 and Remove(-2) throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void RemovePushNotification(string dateTime) {
		int plusIndex = dateTime.IndexOf("+");
		dateTime = dateTime.Remove(plusIndex - 1);
		int[] splitDate = CommonFunc.Instance().splitDateTime(dateTime, false);

		PushNotification.RemovePushNotification(splitDate);
	}

	/// <summary>
	/// Builds a normal and an event copy of the land, sky and weather effect objects, all sunny and
	/// all inactive. The event copies are renamed so they can be told apart.
	/// </summary>
	public void setFarmBg() {
		FarmBackGround = BackLand.createFarmBG();
		FarmBackGround.SetActive(false);
		FarmEventBackGround = BackLand.createFarmBG();
		FarmEventBackGround.SetActive(false);
		FarmEventBackGround.name = "EventFarmBG";

		FarmSkyBg = BackSky.createSkyBG(WeatherEnum.Sunny);
		FarmSkyBg.SetActive(false);
		FarmSkyEffect = BackSky.createSkyEffect(WeatherEnum.Sunny);
		FarmSkyEffect.SetActive(false);

		FarmEventSkyBg = BackSky.createSkyBG(WeatherEnum.Sunny);
		FarmEventSkyBg.name = "EventSky";
		FarmEventSkyBg.SetActive(false);
		FarmEventSkyEffect = BackSky.createSkyEffect(WeatherEnum.Sunny);
		FarmEventSkyEffect.name = "EventWeather";
		FarmEventSkyEffect.SetActive(false);
	}

	/// <summary>
	/// Only the exact name "MainFarm" turns the curtain and all six backgrounds on. Any other name
	/// hides them and starts a curtain fade if the curtain is showing.
	/// </summary>
	public void changeSceneFarmBGIsActive(string scenename) {
		if(scenename == "MainFarm") {
			AppManager.GetAppManager().isActiveFarmMask(true);
			AppManager.GetAppManager().FarmBackGround.SetActive(true);
			AppManager.GetAppManager().FarmEventBackGround.SetActive(true);

			AppManager.GetAppManager().FarmSkyBg.SetActive(true);
			AppManager.GetAppManager().FarmSkyEffect.SetActive(true);

			AppManager.GetAppManager().FarmEventSkyBg.SetActive(true);
			AppManager.GetAppManager().FarmEventSkyEffect.SetActive(true);
		} else {
			AppManager.GetAppManager().isActiveFarmMask(false);
			AppManager.GetAppManager().FarmBackGround.SetActive(false);
			AppManager.GetAppManager().FarmEventBackGround.SetActive(false);

			AppManager.GetAppManager().FarmSkyBg.SetActive(false);
			AppManager.GetAppManager().FarmSkyEffect.SetActive(false);

			AppManager.GetAppManager().FarmEventSkyBg.SetActive(false);
			AppManager.GetAppManager().FarmEventSkyEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Goes back to the title when the last server request time plus AppDefine.SESSION_TIME_OUT
	/// seconds is at or before the local time now.
	/// </summary>
	public void checkSessionTimeOut() {
		AppGameData g = AppFunc.Instance().getGameData();
		// A null or empty request time means no request has been recorded yet, so the check is
		// skipped.
		if(g != null && g.m_serverRequestDttm != null && g.m_serverRequestDttm != string.Empty) {
			// The title scene itself is excluded, because sending it to the title again would
			// repeat the same scene.
			if(Application.loadedLevelName != "Title") {
				DateTime recDateTime = CommonFunc.Instance().setDateTime(g.m_serverRequestDttm, false);
				recDateTime = recDateTime.AddSeconds(AppDefine.SESSION_TIME_OUT);
				if(recDateTime <= DateTime.Now) {
					AppManager.GetAppManager().loadAndServerObjActive(false);
					CommonFunc.Instance().debugLog("res_code : session out");
					// Hides the loading overlay, shows the message "returning to the title because
					// there was no connection for a while" in white with a Rise value of 10, and
					// then changes scene.
					AppManager.GetAppManager().miniMesWnd.ChangeExplain("しばらく接続がなかったため\nタイトルに戻します");
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
					AppManager.GetAppManager().miniMesWnd.Rise(10f);
					CommonFunc.Instance().changeScene("Title", true, true);
				}
			}
		}
	}
	
}
