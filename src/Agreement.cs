/*
 * Builds and tears down a popup that shows a title and a web page inside a nine-slice window, with
 * an end button that closes it. Instantiate runs Init once. Init turns the size fractions into
 * screen sizes and leaves the object inactive. setActive(true) builds every quad, the texture
 * atlas and the web view through InitView, and setActive(false) destroys them again, so each
 * showing rebuilds the whole view. setInfo fills in the title and loads the page, and it must
 * follow setActive(true) because it uses objects InitView creates. Rise shows the popup with its
 * curtain, and Update slides it along Y while isAnime is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GUIDefine;

/**
 * @class Agreement
 */
public class Agreement : MonoBehaviour{

	private GameObject _GUI;
	public GameObject GUI{
		get{ return(_GUI);}
		private set{ _GUI = value;}
	}
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// These four sizes start as fractions of the screen, and Init multiplies them by m_screenRect.
	/// For example, 0.59859 of a 1000-wide screen gives about 598.6. A second Init call would scale
	/// them again.
	/// </summary>
	public float popBGWidth = 0.59859f;
	public float popBGHeight = 1.00000f;
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	public float scrollBGWidth = 0.57576f;
	public float scrollBGHeight = 0.69258f;
	public GameObject webViewHtmlText;
	/// <summary>
	/// This is the base per-frame step for the slide in Update. It is set to 100 in Init, and
	/// Update multiplies it by m_screenGUIRect.height.
	/// </summary>
	public float consMoveY;
	public bool initCreateFlag = true;

	/// <summary>
	/// Order matters here, because InitView picks atlas regions by index into this array: 0 for the
	/// hidden base quad, 1 for the curtain, 4 and 5 for the end button's normal and pressed images,
	/// 6 for the title back, and 7 for both title decorations.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Holds one UV rectangle per entry of textureImagePaths, in the same order, as returned by
	/// PackTextures.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	private GameObject _endBtn;
	public GameObject endBtn{
		get{ return(_endBtn);}
		private set{ _endBtn = value;}
	}

	private GameObject _titleBG;
	public GameObject titleBG{
		get{ return(_titleBG);}
		private set{ _titleBG = value;}
	}

	private GameObject _titleText;
	public GameObject titleText{
		get{ return( _titleText);}
		private set { _titleText = value;}
	}
	
	private GameObject _titleDeco0;
	public GameObject titleDeco0{
		get{ return( _titleDeco0);}
		private set { _titleDeco0 = value;}
	}

	private GameObject _titleDeco1;
	public GameObject titleDeco1{
		get{ return( _titleDeco1);}
		private set { _titleDeco1 = value;}
	}

	private bool _isAnime;
	public bool isAnime{
		get{ return( _isAnime);}
		private set { _isAnime = value;}
	}

	private int _dirAnime;
	public int dirAnime{
		get{ return( _dirAnime);}
		private set { _dirAnime = value;}
	}

	private float _moveY;
	public float moveY{
		get{ return( _moveY);}
		private set { _moveY = value;}
	}

	/// <summary>
	/// This Y offset is used by SetInitPosition and as the end point of the downward slide in
	/// Update. It is set at the end of InitView.
	/// </summary>
	private float _initPosY;
	public float initPosY{
		get{ return( _initPosY);}
		private set { _initPosY = value;}
	}

	private GameObject _CurtainDefault3D;
	public GameObject CurtainDefault3D{
		get{ return( _CurtainDefault3D);}
		private set { _CurtainDefault3D = value;}
	}

	// オブジェクト生成（デフォルトリソースで）
	public static Agreement Instantiate(){
		GameObject gameObj = new GameObject("Agreement");
		gameObj.AddComponent<Agreement>();
		// Init leaves the new object inactive, so the popup stays hidden until setActive(true) or
		// Rise is called.
		gameObj.GetComponent<Agreement>().Init();
		return gameObj.GetComponent<Agreement>();
	}

	public void Init(){
	
		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject> ();
		scrollBGWidth *= AppFunc.Instance ().getGameData ().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance ().getGameData ().m_screenRect.height;
		scrollBGs = new List<GameObject> ();
		// matScrollBG is created here only once. setActive(false) does not destroy it, so every
		// rebuild in InitView reuses it.
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);

		AppGameData gameData = AppFunc.Instance().getGameData();

		// The object starts inactive, so nothing draws or updates until it is shown.
		gameObject.SetActive(false);
	}

	void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		// This call also frees the GUI tree, the popup material and the curtain, which the three
		// lines above do not cover.
		setActive(false);
	}

	public void setActive(bool isActive){

		gameObject.SetActive(isActive);

		// GUI holds every object InitView builds except the curtain, which is parented to this
		// transform, so the curtain is destroyed on its own. matScrollBG is kept for the next
		// build.
		if(!isActive){
			// テクスチャやマテリアルの破棄
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy (parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy (CurtainDefault3D);

		}else{
			// テクスチャやマテリアルの生成
			Resources.UnloadUnusedAssets();
			InitView ();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}

	}

	public void InitView(){

		// 変数用意
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		OnMouseDelegate<GUI3DTextBase> onInitBtnFunc = new OnMouseDelegate<GUI3DTextBase>();
		OnMouseDelegate<GUI3DTextureBase> onInitBtn = new OnMouseDelegate<GUI3DTextureBase>();
		Vector3 tmpVec3 = new Vector3(0f,0f,0f);
		
		// GUI is the root for the view built here, so destroying it in setActive(false) removes
		// that whole view at once.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		// アトラス用意
		// テクスチャパスを配列で持つ
		initCreateFlag = false;
		textureImagePaths = new string[] {
			"Image/null", 
			"Image/black_alpha", 
			"Image/null",		// プロフィールに置き換えの場合は指定
			"Image/null",		// プロフィールに置き換えの場合は指定
			"Image/GUI/Button/button_118_0", 
			"Image/GUI/Button/button_118_1",
			"Image/GUI/Parts/parts_096_4",
			"Image/GUI/Parts/parts_115",
		};
		texBase = new Texture2D[textureImagePaths.Length];
		
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = (Texture2D)Resources.Load (textureImagePaths [i]);
		}
		
		// テクスチャデータ用意
		texMain = new Texture2D (0, 0);
		// PackTextures resizes texMain to hold every image with 1 pixel of padding and at most
		// 4096 pixels a side. It returns each image's UV rectangle in input order.
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);
		baseMaterial = new Material (Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// The source textures are only needed for packing, so their references are dropped and a
		// collection is forced.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		System.GC.Collect();
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		
		// ポップアップの背景
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);

		string imageName = "window_023";
		CommonFunc.Instance().setNinePlanePopWindow (textureData.popPath [imageName],
		                                             textureData.popTexture [imageName],
		                                             popBGWidth,
		                                             popBGHeight, 
		                                             15, 
		                                             1.0f, 
		                                             popBGs, 
		                                             textureData.popRcUvs [imageName], 
		                                             parentPopBG, 
		                                             gameData.m_ScaleGUI, 
		                                             matPopBG, 
		                                             FilterMode.Bilinear, 
		                                             false, 
		                                             onInitBtn);
		
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition (new Vector3 (0.5f, 0.5f, 5.0f));
		
		// 渡されたデータ配列から最終的に設置するデータ配列作成
		Rect[] gui3DRectArray = new Rect[1];
		int[] iArray = new int[1];
		// A one-element int array is zero-filled, so this selects atlas entry 0.
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iArray);
		
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f,0.0f, 5.0f), 
			gui3DRectArray, 
			textureImagePaths[iArray[0]], 
			baseMaterial,
			gameData.m_ScaleGUI, 
			onInitBtn, 
			GUIAnchor.MiddleCenter,
			false);
		nullpopBG.transform.parent = GUI.transform;

		// From here on, every quad is built with the material nullpopBG's renderer actually uses.
		// This reference is what setActive(false) later destroys as baseMaterial.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// The base quad exists only to obtain that material, so it stays hidden.
		nullpopBG.SetActive(false);
		
		//暗幕(画面タッチでポップアップを閉じるように、GUI-3Dで生成すること)
		gui3DRectArray = new Rect[1];
		iArray = new int[]{1};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iArray);
		
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
			-1,
			new Vector3(0.0f, 0.0f, 0.0f), 
			gui3DRectArray, 
			textureImagePaths[iArray[0]], 
			baseMaterial,
			gameData.m_ScaleGUI, 
			onInitBtn, 
			GUIAnchor.MiddleCenter,
			false);

		// The curtain moves 9.5 units along negative Z, the same direction used below to stack
		// parts in front of one another.
		CurtainDefault3D.transform.Translate(0f, 0f, -9.5f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 0;
		// The curtain is parented to this transform rather than GUI, which is why setActive(false)
		// destroys it separately.
		CurtainDefault3D.transform.parent = this.transform;
		CurtainDefault3D.SetActive(false);

		//スクロール生成
		imageName = "parts_052";
		CommonFunc.Instance().setOnePlanePopWindow (
			textureData.scrollPath[imageName], 
			textureData.scrollTexture[imageName], 
			scrollBGWidth, 
			scrollBGHeight, 
			15, 
			scrollBGs, 
			parentScrollBG, 
			gameData.m_ScaleGUI, 
			matScrollBG, 
			FilterMode.Point, 
			true, 
			onInitBtn);
		
		// Only Z comes from the popup root. X and Y start at the bottom-left corner of a
		// popup-sized area centred on the origin, and the Translate then moves to 50% of the width
		// and 54.68% of the height, nudged 0.0001 along Z.
		parentScrollBG.transform.position = new Vector3 (-popBGWidth/2.0f, -popBGHeight/2.0f, parentPopBG.transform.position.z);
		float tmpX = popBGWidth * (0.50000f);
		float tmpY = popBGHeight * (0.54680f);
		parentScrollBG.transform.Translate(tmpX, tmpY, 0.0001f);

		// This is the shared start position for the title parts and the end button, 0.0001 in
		// front of the popup in Z. Each part is moved into place after it is created.
		tmpVec3 = new Vector3(0f, 0f, parentPopBG.transform.position.z - 0.0001f);

		// タイトル生成
		gui3DRectArray = new Rect[1];
		iArray = new int[]{6};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iArray);

		titleBG = GUI3DTextureBase.Instantiate(
			0,
			tmpVec3,
			gui3DRectArray, 
			textureImagePaths[iArray[0]], 
			baseMaterial,
			gameData.m_ScaleGUI, 
			onInitBtn, 
			GUIAnchor.MiddleCenter,
			false);

		titleBG.transform.position = parentPopBG.transform.position;
		// Moves from the popup centre back to its bottom-left corner, then up to 94.31% of its
		// height and across to its middle. For example, a 1000-high popup puts the title 943.1
		// above its bottom edge.
		titleBG.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		tmpX = popBGWidth * (0.50000f);
		tmpY = popBGHeight * (0.94310f);
		titleBG.transform.Translate(new Vector3(tmpX, tmpY, 0f));
		titleBG.transform.parent = GUI.transform;
		// Decorative parts get their collider disabled and are put on layer 15, so they do not
		// take touches.
		titleBG.GetComponent<MeshCollider>().enabled = false;
		titleBG.layer = 15;

		// タイトル生成
		int fontSize = 52;
		string tmpStr = "タイトルですタイトルですタイトルですタイトルですタイトルですタイ";
		// Wraps the text to 95% of the popup width at size 52. setInfo repeats this step with the
		// real title.
		tmpStr = CommonFunc.Instance().setAutomaticCarrierReturn3D(tmpStr, fontSize, (int)(popBGWidth * 0.95f));

		titleText = GUI3DTextBase.Instantiate(
			0,
			tmpStr,
			tmpVec3,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fontSize,
			Color.black,
			onInitBtnFunc, 
			null);
		
		titleText.transform.position = titleBG.transform.position;
		titleText.transform.Translate(0f, 0f, -0.0001f);
		titleText.transform.parent = GUI.transform;
		titleText.GetComponent<MeshCollider>().enabled = false;
		titleText.layer = 15;
		
		// Kept so that setActive(false) can destroy the text material along with the others.
		baseTextMaterial = titleText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// タイトルのデコレーション
		gui3DRectArray = new Rect[1];
		iArray = new int[]{7};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iArray);

		titleDeco0 = GUI3DTextureBase.Instantiate(
			0,
			tmpVec3,
			gui3DRectArray, 
			textureImagePaths[iArray[0]], 
			baseMaterial,
			gameData.m_ScaleGUI, 
			onInitBtn, 
			GUIAnchor.MiddleCenter,
			false);
		// Both decorations start on the title text, and setInfo later moves them to the text's
		// edges.
		titleDeco0.transform.position = titleText.transform.position;
		titleDeco0.transform.Translate(0f, 0f, -0.0001f);
		titleDeco0.transform.parent = GUI.transform;
		titleDeco0.GetComponent<MeshCollider>().enabled = false;
		titleDeco0.layer = 15;

		gui3DRectArray = new Rect[1];
		iArray = new int[]{7};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iArray);

		titleDeco1 = GUI3DTextureBase.Instantiate(
			0,
			tmpVec3,
			gui3DRectArray, 
			textureImagePaths[iArray[0]], 
			baseMaterial,
			gameData.m_ScaleGUI, 
			onInitBtn, 
			GUIAnchor.MiddleCenter,
			false);
		titleDeco1.transform.position = titleText.transform.position;
		titleDeco1.transform.Translate(0f, 0f, -0.0001f);
		// Negating the X scale mirrors the second decoration. setInfo relies on this negative
		// scale when it places the decoration at the text's right edge.
		titleDeco1.transform.localScale = new Vector3(-titleDeco1.transform.localScale.x, titleDeco1.transform.localScale.y, titleDeco1.transform.localScale.z);
		titleDeco1.transform.parent = GUI.transform;
		titleDeco1.GetComponent<MeshCollider>().enabled = false;
		titleDeco1.layer = 15;


		// WebViewテキスト生成
		string htmlData  = "<!DOCTYPE html><html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\">";
		htmlData += "<meta name=\"format-detection\" content=\"telephone=no\" /><meta name=\"viewport\" content=\"initial-scale=1, user-scalable=no\" />";
		htmlData += "<style type=\"text/css\">* { -webkit-touch-callout: none; -webkit-user-select: none; } body{ font-size: small; background-color:#FFF9D1; } .outer{ border: 4px #FFcc99 dotted; padding: 8px; }</style>";
		htmlData += "<title>NouKon</title></head><body><div class=\"outer\">";
		htmlData += "</div></body></html>"; // html文をセットする
		CommonFunc.Instance().debugLog(string.Empty);
		// This page shell holds only styling and an empty container; setInfo replaces it by
		// loading a page from the server.
		webViewHtmlText = WebViewBase.Instantiate(0, new Rect(0.209f, 0.198f, 0.581f, 0.6945f), htmlData, false, null);
		webViewHtmlText.transform.parent = GUI.transform;
		
		// 終了ボタン生成
		onInitBtn.onDown = new OnMouseDelegate<GUI3DTextureBase>.OnDown (OnBtnDown);
		onInitBtn.onUp = new OnMouseDelegate<GUI3DTextureBase>.OnUp (OnBtnUp);
		onInitBtn.onExit = new OnMouseDelegate<GUI3DTextureBase>.OnExit (OnBtnExit);
		onInitBtn.onUpAsButton = new OnMouseDelegate<GUI3DTextureBase>.OnUpButton (OnNo);
		
		gui3DRectArray = new Rect[2];
		iArray = new int[]{4, 5};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iArray);
		
		endBtn = GUI3DTextureBase.Instantiate(
			0,
			tmpVec3,
			gui3DRectArray, 
			textureImagePaths[iArray[0]], 
			baseMaterial,
			gameData.m_ScaleGUI, 
			onInitBtn, 
			GUIAnchor.MiddleCenter,
			false);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		tmpX = popBGWidth * (0.50000f);
		tmpY = popBGHeight * (0.13000f);
		endBtn.transform.Translate(new Vector3(tmpX, tmpY, 0f));
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 15;
		
		// Sits half the popup height plus half the screen height below the origin. For example, a
		// popup 1000 high on a screen 1000 high gives -1000.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
		
	}

	/// <summary>
	/// Closes the popup. The button image is reset first because Hide destroys the button. Unity
	/// defers Destroy to the end of the frame, so the web view component can still be reached
	/// afterwards.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");

		gui.ChangeTexture(0);
		Hide();
		webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
	}

	public void setInfo(string title, string url){

		// Requires InitView to have run, because this method uses titleText, the decorations and
		// the web view.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		string txtStr = string.Empty;
		int fontSize = 0;
	
		// テキストを生成
		fontSize = 52;
		txtStr = title;
		txtStr = CommonFunc.Instance().setAutomaticCarrierReturn3D(txtStr, fontSize, (int)(popBGWidth * 0.95f));
		titleText.GetComponent<GUI3DTextBase>().ChangeText(txtStr);

		// WebViewの中身を更新
		string serverPath = "http://game-server.example/app/";
		serverPath += "html/";
		// The time fields are joined without zero padding, so month 1 day 12 and month 11 day 2
		// both give 112. The value changes only when m_StartTime changes.
		string now = gameData.m_StartTime.Year.ToString() + gameData.m_StartTime.Month.ToString() + gameData.m_StartTime.Day.ToString() + gameData.m_StartTime.Hour.ToString() + gameData.m_StartTime.Minute.ToString() + gameData.m_StartTime.Second.ToString();
		txtStr = serverPath + url + "?tm=" + now.ToString ();
		CommonFunc.Instance().debugLog(txtStr);
		webViewHtmlText.GetComponent<WebViewBase>().Load(txtStr, true, string.Empty);
		webViewHtmlText.GetComponent<WebViewBase>().setActive(true);

		float tmpMinPosX = 0.0f;
		float tmpMaxPosX = 0.0f;

		// タイトルのデコレーションをテキストの長さに合わせる
		tmpMinPosX = titleText.GetComponent<Renderer>().bounds.min.x - titleDeco0.transform.localScale.x / 2.0f;
		titleDeco0.transform.position = new Vector3(tmpMinPosX, titleDeco0.transform.position.y, titleDeco0.transform.position.z);

		tmpMaxPosX = titleText.GetComponent<Renderer>().bounds.max.x - titleDeco1.transform.localScale.x / 2.0f;
		titleDeco1.transform.position = new Vector3(tmpMaxPosX, titleDeco1.transform.position.y, titleDeco1.transform.position.z);

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	// 終了ボタンの関数を変更
	public void ChangeEndBtnFunc(OnMouseDelegate<GUI3DTextureBase> func){
		// Replaces the handlers set in InitView. Every rebuild creates a new end button with OnNo,
		// so this must be called again after each setActive(true).
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	// ボタンが押されたとき
	public void OnBtnDown(GUI3DTextureBase gui){
		gui.ChangeTexture(1);
	}

	// ボタンが離されたとき
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}

	// ボタンの外で離されたとき
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}

	// アニメーションなしのPopUp
	public void Rise(){

		// ２Dレイヤーを非表示に
		gameObject.SetActive(true);
		// Only turns the object and curtain on. The curtain exists only after setActive(true) has
		// run InitView.
		AppManager.GetAppManager().loadMaskActive(false);

		//暗幕N表示
		CurtainDefault3D.SetActive(true);

	}
	
	public void Hide(){
		// This destroys the built view, so showing the popup again needs setActive(true) and then
		// setInfo.
		setActive(false);
		gameObject.SetActive(false);
	}

	public void SetInitPosition(){
		// The move is relative, so calling this twice moves the popup down twice.
		gameObject.transform.Translate(0f, initPosY, 0f);
	}

	void Update (){
		// While isAnime is set, the object moves by moveY every frame. dirAnime 1 ends the rise
		// once Y passes 0, and -1 ends the fall at or below initPosY.
		if(isAnime){
			AppGameData gameData = AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0f, moveY, 0f);

			switch(dirAnime){
			case 1:
				if(moveY > 0f){
					if(gameObject.transform.position.y > 0f){
						gameObject.transform.position = new Vector3(0f, 0f, 0f);
						// At the top, the object snaps to the origin and a downward step five
						// times the base speed is set for the later fall.
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
			case -1:
				if(gameObject.transform.position.y <= initPosY){
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// At the bottom, the upward step is set for the next rise, the view is torn
					// down, and the object returns to the origin.
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					setActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0f, 0f, 0f);
				}
				break;
			}
		}
	}
}
