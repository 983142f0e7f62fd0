/*
 * Builds and runs a slide-in yes/no popup that asks the server for a transfer code. A static
 * Instantiate attaches the component under a ShortMenuMain or a TitleBase, and Init records which
 * parent it has and scales the popup size to the screen. setActive(true) builds every textured and
 * text object under one GUI root, and setActive(false) destroys them, so the view lives only while
 * shown. Rise and Hide start a per-frame slide in Update; pressing yes sends the request, and its
 * callback either fills a TakeOverConfirm or shows the shared error window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// Yes/no popup that asks the server for a transfer code and hands the result to a
/// TakeOverConfirm, the short menu's or one made under the title. Its view is built on
/// setActive(true) and torn down on setActive(false).
/// </summary>
public class TakeOverIssueConfirm : MonoBehaviour {

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	public TitleBase parentTitle;
	public float consMoveY;
	public string[] textureImagePaths;	
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;

	public bool initCreateFlag = true;
	
	public ShortMenuMain parentShort{get;private set;}
	public GameObject GUI {get; private set;}
	public GameObject title{get;private set;}
	public GameObject explain{get;private set;}
	public GameObject yesBtn{ get; private set;}
	public GameObject noBtn{get;private set;}
	public bool isAnime{get;private set;}
	public int dirAnime{ get; private set;}
	public float moveY{ get; private set;}
	public float initPosY{ get; private set;}
	
	//ShortMenuMainから呼ばれる場合
	public static TakeOverIssueConfirm Instantiate(ShortMenuMain parent)
	{
		// The new object is parented to the caller's transform, so destroying the caller also
		// destroys this popup.
		var obj = new GameObject("TakeOverIssueConfirm");   
		obj.transform.parent = parent.transform;
		obj.AddComponent<TakeOverIssueConfirm>();
		//初期化処理.
		obj.GetComponent<TakeOverIssueConfirm>().Init(parent);	
		return obj.GetComponent<TakeOverIssueConfirm>();
	}
	public void Init(ShortMenuMain parent)
	{
		parentShort = parent;
		parentTitle = null;

		// Only one of parentShort and parentTitle is non-null after Init, and later code branches
		// on parentShort.
		setInit();
	}
	//TitleBaseから呼ばれる場合
	public static TakeOverIssueConfirm Instantiate(TitleBase parent)
	{
		var obj = new GameObject("TakeOverIssueConfirm");   
		obj.transform.parent = parent.transform;
		obj.AddComponent<TakeOverIssueConfirm>();
		//初期化処理.
		obj.GetComponent<TakeOverIssueConfirm>().Init(parent);	
		return obj.GetComponent<TakeOverIssueConfirm>();
	}

	public void Init(TitleBase parent)
	{
		parentShort = null;
		parentTitle = parent;
		
		setInit();
	}

	public void setInit()
	{
		consMoveY = 100.0F;
	
		// The stored fractions are multiplied in place, turning them into absolute sizes. A second
		// setInit call would scale them again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject> ();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// The object starts inactive, so Update does not run until Rise or setActive(true) turns
		// it on.
		this.gameObject.SetActive (false);
	}
	
	public void OnDestroy()
	{
		Object.Destroy(texMain);
		//リソース解放
		Object.Destroy(baseMaterial);
		Object.Destroy(baseTextMaterial);
		
		// setActive(false) destroys the view objects and materials. Destroying texMain and the two
		// materials here as well makes no difference if they are already gone.
		setActive(false);
	}
	
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		if(isActive == false){
			Object.Destroy(texMain);
			//リソース解放
			Object.Destroy(baseMaterial);
			Object.Destroy(baseTextMaterial);
			Object.Destroy(parentPopBG);
			Object.Destroy(matPopBG);
			Object.Destroy(GUI);
		}
		
		else
		{
			InitView();	//新しくオブジェクト生成
			// This runs after InitView nulls its texBase references, so the separately loaded
			// textures are no longer held here once packing is done.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);

		}
	}

	public void InitView()
	{		
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		AppUserData userData = AppFunc.Instance ().getUserData ();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>onMouseFuncText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>onMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		
		Vector3 guipos = new Vector3(0, 0, 0);
		
		GUI = new GameObject ("GUI"); 
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		int font_size = 60;
		
		// The order of textureImagePaths sets the indices used below. Index 0 is for the hidden
		// background, indices 2 and 3 are the yes button's normal and pressed images, and indices
		// 4 and 5 are the no button's.
		initCreateFlag = false;
		
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_195_0",		
		    "Image/GUI/Button/button_195_1",		
	        "Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
		};
		
		texBase = new Texture2D[ textureImagePaths.Length ];
		for(int i=0; i<textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)(Resources.Load (textureImagePaths [i]));
		}
		
		texMain = new Texture2D(0,0);
		
		// The textures are packed into one atlas with 1 pixel of padding and a maximum of 4096.
		// The returned UV rects follow the same order as texBase.
		rectUVs = texMain.PackTextures( texBase, 1, 4096,false );
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1,1,1,1);
		
		for(int i=0; i<textureImagePaths.Length; i++){
			// The source textures are dropped once the atlas holds their pixels. Only texMain and
			// rectUVs are used after this.
			texBase[i] = null;
		}
		
		System.GC.Collect();
		
		
		string[] useCodeKinds = {"window_008"}; 
		foreach (string useCode in useCodeKinds) {
			AppTextureData textureData = AppFunc.Instance().getTextureData();
			
			matPopBG = CommonFunc.Instance().createMaterial(1.0F);
			// The nine-plane window is drawn at popBGWidth by popBGHeight with its pieces in
			// popBGs under parentPopBG. The window is then placed at the centre of the screen, at
			// depth 7.
			CommonFunc.Instance().setNinePlanePopWindow( textureData.popPath[useCode], textureData.popTexture[useCode], popBGWidth, popBGHeight,15,1.0F,popBGs, textureData.popRcUvs[useCode],parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onMouseFunc );
			parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3(0.5F, 0.5F, 7.0F) );
		}			
		
		Rect[] rectArray = new Rect[1];
		// A new int[1] holds {0}, so the background below takes the first atlas rect.
		int[] rectIndex = new int[1];
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray( rectUVs, rectIndex );
	
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0F, 0.0F, 7.0F), rectArray, textureImagePaths[rectIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter,false);
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial refers to the renderer's shared material, and both buttons are
		// built with it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		

		guipos = new Vector3(0.0F,0.0F, parentPopBG.transform.position.z - 0.0001F);
		
		font_size = 60;
		guipos = new Vector3(0.0F, 0.0F, 0.0F);
		string message = "−引き継ぎコード発行確認−" ;
			
		title = GUI3DTextBase.Instantiate(0,message,guipos,TextAnchor.MiddleCenter,TextAlignment.Center,font_size, Color.black, onMouseFuncText,null);
		title.transform.position = parentPopBG.transform.position;
		// Moving by minus half the size puts the text at the popup's bottom-left corner. The next
		// Translate then measures from there. For example, with a popup of 500 by 800 and offsets
		// of 0.5 and 0.92, the text ends up at (250, 736) from the corner, which is (0, 336) from
		// the centre.
		title.transform.Translate(new Vector3(-popBGWidth/2.0F , -popBGHeight/2.0F, -0.0001F));
		
		float width = popBGWidth * 0.5F;
		float height = popBGHeight * 0.92F;
		title.transform.Translate(new Vector3(width, height, 0.0F));
		title.layer = 15;
		title.transform.parent = GUI.transform;
		// The title's text material is kept and passed to explain, so both labels share one
		// material that setActive(false) destroys.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		font_size = 48;
		guipos = new Vector3(0.0F, 0.0F, 0.0F);
		message = "引き継ぎに必要な\n引き継ぎコードを発行します\n使用したコードは破棄されます"	;
		
		explain = GUI3DTextBase.Instantiate(0,message,guipos,TextAnchor.UpperCenter,TextAlignment.Center,font_size,Color.black, onMouseFuncText, baseTextMaterial);
		explain.transform.position = parentPopBG.transform.position;
		explain.transform.Translate(new Vector3(-popBGWidth/2.0F , -popBGHeight/2.0F, -0.0001F));
		width = popBGWidth * 0.5F;
		height = popBGHeight * 0.65F;
		explain.transform.Translate(new Vector3(width, height, 0.0F));
		explain.layer = 15;
		explain.transform.parent = GUI.transform;
		
		// Press and release handlers switch a button between image 1 (pressed) and image 0
		// (normal) of its own two rects.
		onMouseFunc.onDown = OnBtnDown;
		onMouseFunc.onUp = OnBtnUp;
		onMouseFunc.onExit = OnBtnExit;
		//ボタン追加
		//yes
		onMouseFunc.onUpAsButton = OnYes;
		rectArray = new Rect[2];
		rectIndex = new int[2]{2,3};
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray( rectUVs, rectIndex );
		
		// Unlike the labels, the buttons start at guipos (0,0,0) rather than at the popup's
		// position before the same corner-relative offsets are applied. The yes button sits at 75%
		// of the width and the no button at 25%, both at 15% of the height.
		yesBtn = GUI3DTextureBase.Instantiate(0, guipos, rectArray, textureImagePaths[rectIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter,false);
		yesBtn.transform.Translate(new Vector3(-popBGWidth/2.0F , -popBGHeight/2.0F, 0.0f));
		width = popBGWidth * 0.75F;
		height = popBGHeight * 0.15F;
		yesBtn.transform.Translate(new Vector3(width, height, 0.0F));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 15;
		//no
		onMouseFunc.onUpAsButton = OnNo;
		rectArray = new Rect[2];
		rectIndex = new int[2]{4,5};
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray( rectUVs, rectIndex );
		
		noBtn = GUI3DTextureBase.Instantiate(0, guipos, rectArray, textureImagePaths[rectIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter,false);
		noBtn.transform.Translate(new Vector3(-popBGWidth/2.0F , -popBGHeight/2.0F, 0.0f));
		width = popBGWidth * 0.25F;
		height = popBGHeight * 0.15F;
		noBtn.transform.Translate(new Vector3(width, height, 0.0F));
		noBtn.transform.parent = GUI.transform;
		noBtn.layer = 15;
		
		onMouseFunc.onDown = null;
		onMouseFunc.onUp = null;
		onMouseFunc.onExit = null;
		onMouseFunc.onUpAsButton = null;
		
		// This start position is half the popup height plus half the screen height below the
		// centre, so the popup is fully off screen. For example, a popup height of 800 on a 1920
		// screen gives -1360.
		initPosY = - (popBGHeight + gameData.m_screen_height) / 2.0F;
	}

	//はい
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		CommonFunc.Instance ().debugLog ("OnIssue");
		gui.ChangeTexture(0);
		
		Hashtable parameters = new Hashtable();

		//通信開始
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.issue_transfer_code", parameters, getRequestIssueTransferCode, false);

	}
	
	//いいえ
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		CommonFunc.Instance ().debugLog ("OnConfirm");

		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		Hide();
		// Only the ShortMenuMain path has a settings menu to restore. Init(TitleBase) leaves parentShort null.
		if (parentShort != null) {
			parentShort.shortMenuSetting.gameObject.SetActive (true);
		}
	}
	
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// InitView must have run first, because yesBtn is only assigned when the view is built.
		yesBtn.GetComponent<GUI3DTextureBase> ().SetOnMouseFunc (func);
	}

	public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		noBtn.GetComponent<GUI3DTextureBase> ().SetOnMouseFunc (func);
	}

	//ボタン押下
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
	}
	//ボタン解除
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}


	public void Rise()
	{
		// Translate moves relative to the current position, so this expects the object to start at
		// the origin, where the hide path in Update leaves it.
		SetInitPosition ();
		gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);

	}
	
	public void Hide()
	{
		dirAnime = -1;
		isAnime = true;
		// If Hide is called while the popup is still rising, this reverses the positive step into
		// a fast downward one. After a finished rise, Update has already set a negative step.
		if (moveY > 0.0F) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0F;
		}
	}
	public void SetInitPosition()
	{
		gameObject.transform.Translate (0F, initPosY, 0F);
	}
	
	// Update is called once per frame
	void Update () {
	
		if (isAnime) {
			AppGameData gameData = AppFunc.Instance ().getGameData ();
			// The step is applied once per frame, with no scaling by frame time.
			gameObject.transform.Translate (0F, moveY, 0F);
			switch (dirAnime) {

			case 1:
				if (moveY > 0.0F) {
					// Once the popup moves past y = 0, it snaps to the origin. The downward step
					// for a later Hide is stored in advance.
					if (gameObject.transform.position.y > 0.0F) {
						gameObject.transform.position = new Vector3 (0F, 0F, 0F);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0F;
						isAnime = false;
					}
				}
				break;

			case -1:
				// When the popup reaches the off-screen start position, its view is destroyed, it
				// is deactivated, and it is reset to the origin so the next Rise can translate
				// from there.
				if (gameObject.transform.position.y <= initPosY) {

					CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					setActive (false);
					gameObject.SetActive (false);
					gameObject.transform.position = new Vector3 (0F, 0F, 0F);
				}
				break;
			}
		}
	}

	public void getRequestIssueTransferCode (ApiRequest.Result result)
	{
		CommonFunc.Instance ().debugLog ("RequestIssueTransferCode");

		//通信状態チェック
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			// If the communication state check fails, this callback returns without changing the
			// popup.
			return;
		}
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			//通信成功
			AppManager.GetAppManager().loadAndServerObjActive(false);
			IDictionary responseDict = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			// int.Parse throws if the "id" value is not an integer string.
			int transfer_id = int.Parse(responseDict["id"].ToString());
			string transfer_code = responseDict["code"].ToString();
			string transfer_expiry_dttm = responseDict["expiry_dttm"].ToString();

			// ローディングインジケータ表示
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

			// This popup slides away while the confirm window is built, filled and raised.
			Hide();

			// The view must be built before setInfo fills it and Rise animates it. The title has no
			// confirm window of its own, so one is made under it.
			TakeOverConfirm takeOverConfirm = (parentShort != null) ? parentShort.takeOverConfirm : TakeOverConfirm.Instantiate(parentTitle);
			takeOverConfirm.setActive (true);
			takeOverConfirm.setInfo(transfer_id, transfer_code, transfer_expiry_dttm);
			takeOverConfirm.Rise ();
		} else {
			//通信失敗
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);	//サーバリクエストフラグOFF
			
			// The error window's yes button closes both the error window and this popup. On the
			// short-menu path it also brings the settings menu back.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>onMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			onMouseFunc.onUpAsButton = delegate(GUI3DTextureBase g){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager ().errorWnd.Hide ();
				Hide();
				if (parentShort != null) {
					parentShort.shortMenuSetting.gameObject.SetActive (true);
				}
			};
			AppGameData gameData = AppFunc.Instance ().getGameData ();
			string message = string.Empty;
			message = "コード発行エラーが発生しました";
			AppManager.GetAppManager ().errorWnd.ChangeExplain (message);
			AppManager.GetAppManager ().errorWnd.ChangeYesBtnFunc (onMouseFunc);
			AppManager.GetAppManager ().errorWnd.Rise (10.0f);
		}
	}
}
