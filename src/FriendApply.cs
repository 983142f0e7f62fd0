/*
 * Shows a popup that asks the player to confirm a friend request to the user given by SetInfo,
 * under either a FriendBase or a myHomeBase parent. Instantiate creates the component hidden,
 * setActive(true) builds the view (texture atlas, nine-plane window, texts, yes/no buttons,
 * curtain), and Rise starts Update sliding it up from below the screen. The yes button posts a
 * friend.request call. Its callback either shows a confirmation and reopens the parent's search or
 * profile screen, or shows an error window whose button reloads the scene. Hide slides the popup
 * down, and once it passes its start position Update calls setActive(false), which destroys what
 * InitView built and restores the parent's short menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FriendApply : MonoBehaviour {

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;

	/// <summary>
	/// Fractions of the screen rect until Init multiplies them by its width and height. On a 1000
	/// by 1000 rect they become 485.35 by 872.91. A second Init call would multiply again.
	/// </summary>
	public float popBGWidth = 0.48535f;
	public float popBGHeight = 0.87291f;

	public Material matPopBG;

	/// <summary>
	/// Per-frame upward step used by Rise; Init sets it to 100.
	/// </summary>
	public float consMoveY;

	public bool initCreateFlag = true;
	/// <summary>
	/// The atlas state: textureImagePaths lists sources, texBase holds them while packing, texMain
	/// is the packed atlas and rectUVs holds one UV rect per path, in the same order.
	/// </summary>
	public string[] textureImagePaths = null;
	public Texture2D[] texBase = null;
	public Texture2D texMain = null;
	public Rect[] rectUVs = null;
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;

	/// <summary>
	/// Exactly one of these two is set, depending on which Instantiate overload was used. Later
	/// code branches on whichever is non-null to pick the parent's menus and screens.
	/// </summary>
	public FriendBase parentBase{get;private set;}
	public myHomeBase myHomeParentBase{get;private set;}

	/// <summary>
	/// Read when InitView builds the body text and when OnYes builds the request, so SetInfo must
	/// run before setActive(true) for the name to appear.
	/// </summary>
	public UserStatus userStatus;

	public GameObject GUI{get;private set;}
	public GameObject title{get;private set;}
	public GameObject explain1{get;private set;}
	public GameObject explain2{get;private set;}
	public GameObject explain3{get;private set;}
	public GameObject nameBG{get;private set;}
	public GameObject yesBtn{get;private set;}
	public GameObject noBtn{get;private set;}
	public GameObject explainObj{get;private set;}

	/// <summary>
	/// Slide animation state: dirAnime 1 rises, -1 falls, moveY is the per-frame step and initPosY
	/// the off-screen start height.
	/// </summary>
	public bool isAnime{get;private set;}
	public int dirAnime{get;private set;}
	public float moveY{get;private set;}
	public float initPosY{get;private set;}

	public GameObject CurtainDefault3D{get;private set;}

	/// <summary>
	/// AddComponent is followed by Init, which leaves the new object inactive until setActive(true)
	/// is called.
	/// </summary>
	public static FriendApply Instantiate(FriendBase parent)
	{
		var obj = new GameObject("FriendApply");
		obj.transform.parent = parent.transform;
		obj.AddComponent<FriendApply>();
		obj.GetComponent<FriendApply>().Init(parent);
		return obj.GetComponent<FriendApply>();
	}

	public static FriendApply Instantiate(myHomeBase parent)
	{
		var obj = new GameObject("FriendApply");
		obj.transform.parent = parent.transform;
		obj.AddComponent<FriendApply>();
		obj.GetComponent<FriendApply>().Init(parent);
		return obj.GetComponent<FriendApply>();
	}


	/// <summary>
	/// Besides storing the parent, scales the popup size to the screen and deactivates the object.
	/// The view itself is only built later by InitView.
	/// </summary>
	public void Init(FriendBase parent)
	{
		parentBase = parent;
		consMoveY = 100.0f;

		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		userStatus = new UserStatus();

		gameObject.SetActive(false);
	}

	public void Init(myHomeBase parent)
	{
		myHomeParentBase = parent;
		consMoveY = 100.0f;

		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		userStatus = new UserStatus();

		gameObject.SetActive(false);
	}


	/// <summary>
	/// Releases the atlas and materials, then runs the setActive(false) teardown so the parent's
	/// short menu is re-enabled.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);

		setActive(false);
	}
	
	
	/// <summary>
	/// False tears down every object and material InitView created and re-enables the parent's
	/// short menu. True rebuilds the view from scratch, unloads unused assets, hides the loading
	/// indicator and disables the short menu. Each show therefore rebuilds the view, and each hide
	/// destroys it.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);
			Destroy(matPopBG);
			
			Destroy(GUI);
			Destroy(CurtainDefault3D);

			if(parentBase){
				parentBase.shortMenu.shortMenuActive(true, false);
			}else if(myHomeParentBase){
				myHomeParentBase.shortMenu.shortMenuActive(true, false);
			}
		}
		else{
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			if(parentBase){
				parentBase.shortMenu.shortMenuActive(false, false);
			}else if(myHomeParentBase){
				myHomeParentBase.shortMenu.shortMenuActive(false, false);
			}
		}
	}

	/// <summary>
	/// Builds the popup under a new GUI object. The window is centered on screen, and every text
	/// and button is placed relative to its lower-left corner at a fraction of the window size,
	/// slightly in front of it.
	/// </summary>
	public void InitView()
	{
		var tempGameData = AppFunc.Instance().getGameData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseListenerText =
			new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseListenerGUI3DTexture =
			new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 basObjScale = new Vector3(0.0f, 0.0f, 0.0f);

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		// Order matters: indices into this array are also indices into rectUVs. 0 is the hidden
		// placeholder, 1 is the curtain, 2/3 are the yes button's normal/pressed images and 4/5
		// are the no button's.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0", "Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0", "Image/GUI/Button/button_023_1",
			"Image/GUI/Parts/parts_024"
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0 ; i < textureImagePaths.Length ; ++i){
			texBase[i] = Resources.Load(textureImagePaths[i]) as Texture2D;
		}
		
		//テクスチャをアトラスに登録して、アトラスを作成
		texMain = new Texture2D(0, 0);
		// Packs all loaded textures into texMain with 1 pixel of padding and a maximum size of
		// 4096, returning each one's UV rect.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		//テクスチャを破棄
		for(int i = 0 ; i < textureImagePaths.Length ; ++i){
			// Dropping the references after packing lets the source textures be reclaimed by the
			// collection below; only the atlas is kept.
			texBase[i] = null;
		}

		System.GC.Collect();


		var appTextureData = AppFunc.Instance().getTextureData();

		//----------------------------
		// ポップアップBG9PLANE
        //----------------------------
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(
			appTextureData.popPath["window_008"],
			appTextureData.popTexture["window_008"],
			popBGWidth, popBGHeight, 
			12, 
			1.0f,
			popBGs, 
			appTextureData.popRcUvs["window_008"],
			parentPopBG, 
			tempGameData.m_ScaleGUI, 
			matPopBG, 
			FilterMode.Bilinear, 
			false,
			mouseListenerGUI3DTexture);
		// Viewport point (0.5, 0.5) centers the window on screen at depth 5.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f, 5.0f));

		Rect[] rc = new Rect[1];
		int[] numArray = new int[1];

		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		nullpopBG =  GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f,0.0f, 5.0f), rc,
			textureImagePaths[numArray[0]],
			baseMaterial,
			tempGameData.m_ScaleGUI,
			mouseListenerGUI3DTexture,
			GUIDefine.GUIAnchor.MiddleCenter,false);
		nullpopBG.transform.parent = GUI.transform;
		// Later widgets reuse the material the placeholder's renderer holds, so they all draw from
		// the same atlas material.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rc = new Rect[1];
		numArray = new int[]{1};
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		CurtainDefault3D =  GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f,0.0f, 0.0f), rc,
			textureImagePaths[numArray[0]],
			baseMaterial,
			tempGameData.m_ScaleGUI,
			mouseListenerGUI3DTexture,
			GUIDefine.GUIAnchor.MiddleCenter,false);
		
		// Moves the curtain just behind the window in depth, so it covers the screen without
		// hiding the popup.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, 
		                                  parentPopBG.transform.position.z + 0.00001f);
		
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);


		// タイトル
		int fontSize = 60;
		
		basObjScale = new Vector3(0.0f, 0.0f, 0.0f);
		
		
		string textStr;
		
		textStr = "−友達申請確認−";
		
		title = GUI3DTextBase.Instantiate(0, textStr, 
		                                  basObjScale, TextAnchor.MiddleCenter, 
		                                  TextAlignment.Center, fontSize, 
		                                  Color.black, mouseListenerText, null);
		
		// Start at the window center, step back by half its size to its lower-left corner and
		// 0.0001 toward the camera, then move to the given fraction. Here that is 50% across and
		// 92% up.
		title.transform.position = parentPopBG.transform.position;
		title.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		var posX = popBGWidth * 0.5f;
		var posY = popBGHeight * 0.92f;
		title.transform.Translate(new Vector3(posX, posY, 0.0f));
		title.layer = 12;
		title.GetComponent<MeshCollider>().enabled = false;
		
		title.transform.parent = GUI.transform;

		// The title's text material is passed to the other texts so they share it.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		
		// 説明文
		fontSize = 54;
		
		basObjScale = new Vector3(0.0f, 0.0f, 0.0f);
		
		textStr = string.Empty;
		
		explain1 = GUI3DTextBase.Instantiate(0, textStr, 
		                                     basObjScale, TextAnchor.MiddleCenter, 
		                                     TextAlignment.Center, fontSize, 
		                                     Color.red, mouseListenerText, baseTextMaterial);
		
		explain1.transform.position = parentPopBG.transform.position;
		explain1.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.82f;
		explain1.transform.Translate(new Vector3(posX, posY, 0.0f));
		explain1.transform.parent = GUI.transform;
		explain1.layer = 12;
		explain1.GetComponent<MeshCollider>().enabled = false;

		
		fontSize = 54;
		
		basObjScale = new Vector3(0.0f, 0.0f, 0.0f);
		
		// The name is read from userStatus at build time. A later SetInfo does not change the text
		// until the view is rebuilt.
		textStr = "友達申請をしますか？"+
		"\n相手からOKがもらえれば" + 
		"\nあなたの友達リストに" + 
		"\n" + userStatus.name + "さんが加わります。\n";
		
		explain2 = GUI3DTextBase.Instantiate(0, textStr, 
		                                     basObjScale, TextAnchor.UpperCenter, 
		                                     TextAlignment.Center, fontSize, 
		                                     Color.black, mouseListenerText, baseTextMaterial);
		
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.80f;
		explain2.transform.Translate(new Vector3(posX, posY, 0.0f));
		explain2.layer = 12;
		explain2.GetComponent<MeshCollider>().enabled = false;
		explain2.transform.parent = GUI.transform;
		
		
		fontSize = 54;
		
		basObjScale = new Vector3(0.0f, 0.0f, 0.0f);
		
		textStr = "友達リストにいる人とは" +
		"\n農園を手伝ったり、" +
		"\nプレゼントを贈りあったりできます。\n";
		
		explain3 = GUI3DTextBase.Instantiate(0, textStr, 
		                                     basObjScale, TextAnchor.UpperCenter, 
		                                     TextAlignment.Center, fontSize, 
		                                     Color.black, mouseListenerText, baseTextMaterial);
		
		explain3.transform.position = parentPopBG.transform.position;
		explain3.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.48f;
		explain3.transform.Translate(new Vector3(posX, posY, 0.0f));
		explain3.layer = 12;
		explain3.GetComponent<MeshCollider>().enabled = false;
		explain3.transform.parent = GUI.transform;
		
		
		//友達申請ボタン
        //----------------------------
		mouseListenerGUI3DTexture.onDown = OnBtnDown;
		// The same listener object is set to OnYes before the yes button is created and switched
		// to OnNo just before the no button is created.
		mouseListenerGUI3DTexture.onUp = OnBtnUp;
		mouseListenerGUI3DTexture.onExit = OnBtnExit;
		mouseListenerGUI3DTexture.onUpAsButton = OnYes;
		
		// Two UV rects give the button its normal and pressed images, which ChangeTexture(0) and
		// ChangeTexture(1) switch between.
		rc = new Rect[2];
		numArray = new int[]{2, 3};
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		yesBtn = GUI3DTextureBase.Instantiate(0,
		                                      basObjScale, rc,
		                                      textureImagePaths[numArray[0]],
		                                      baseMaterial,
		                                      tempGameData.m_ScaleGUI,
		                                      mouseListenerGUI3DTexture,
		                                      GUIDefine.GUIAnchor.MiddleCenter,false);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		posX = popBGWidth * 0.75f;
		posY = popBGHeight * 0.15f;
		yesBtn.layer = 12;
		yesBtn.transform.Translate(new Vector3(posX, posY, 0.0f));
		yesBtn.transform.parent = GUI.transform;
		
		//戻るボタン
        //----------------------------
		mouseListenerGUI3DTexture.onUpAsButton = OnNo;
		
		rc = new Rect[2];
		numArray = new int[]{4, 5};
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		noBtn = GUI3DTextureBase.Instantiate(0,
		                                     basObjScale, rc,
		                                     textureImagePaths[numArray[0]],
		                                     baseMaterial,
		                                     tempGameData.m_ScaleGUI,
		                                     mouseListenerGUI3DTexture,
		                                     GUIDefine.GUIAnchor.MiddleCenter,false);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		posX = popBGWidth * 0.25f;
		posY = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(posX, posY, 0.0f));
		noBtn.layer = 12;
		noBtn.transform.parent = GUI.transform;


		// Start height places the window fully below the screen. With a window 500 high on a
		// 1000-high screen, initPosY = -(500 + 1000) / 2 = -750.
		initPosY = -(popBGHeight + tempGameData.m_screen_height)/2.0f;
	}

	public void SetInfo(UserStatus temp)
	{
		userStatus = temp;
	}

	/// <summary>
	/// Resets the button to its normal image and sends friend.request with the target id as "tuid".
	/// The popup stays up until getRequestCircleJoinRequest handles the reply.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnYes");

		Hashtable postData = new Hashtable();
		postData.Add("tuid", userStatus.id.ToString());

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.request", postData, getRequestCircleJoinRequest, false);
	}

	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnNo");

		Hide();
	}

	/// <summary>
	/// The press handlers swap between image 1 while held and image 0 on release or when the
	/// pointer leaves.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}


	/// <summary>
	/// Must run after setActive(true), since the curtain is created in InitView. It shifts the
	/// popup down by initPosY and starts the upward slide.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);

		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
		
		return;
	}

	/// <summary>
	/// The downward step is the rise step scaled by the GUI rect height and by 5, so closing is
	/// faster than opening.
	/// </summary>
	public void Hide()
	{
		dirAnime = -1;
		isAnime = true;
		moveY = -consMoveY*AppFunc.Instance().getGameData().m_screenGUIRect.height*5.0f;
	}

	public void SetInitPosition()
	{
		gameObject.transform.Translate(0.0f, initPosY, 0.0f);
	}

	/// <summary>
	/// Moves by moveY once per frame, so the slide speed depends on frame rate.
	/// </summary>
	void Update ()
	{
		if(isAnime){
			var gameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0.0f, moveY, 0.0f);
			switch(dirAnime){
				case 1:
					// Overshooting above 0 snaps the popup back to the origin and ends the rise.
					if(moveY > 0.0f){
						if(gameObject.transform.position.y > 0.0f){
							gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
							// Stored for the next phase; Rise and Hide overwrite it anyway.
							moveY = -consMoveY*gameData.m_screenGUIRect.height*5.0f;
							isAnime = false;
						}
					}
					break;
				case -1:
					// The fall ends once the popup reaches or passes its off-screen start height.
					if(gameObject.transform.position.y <= initPosY){
						CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
						moveY = consMoveY*gameData.m_screenGUIRect.height;
						isAnime = false;
						
						// Unity defers Destroy to the end of the frame, so the curtain destroyed
						// inside setActive(false) can still be deactivated on the next line.
						setActive(false);
						CurtainDefault3D.SetActive(false);
						gameObject.SetActive(false);
						// Resetting to the origin lets the next Rise translate from a known
						// position.
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
					}
					break;
			}
		}
	}


	/// <summary>
	/// Handles the friend.request reply. A failed transport state returns at once, code 0 is
	/// success and any other code shows an error window.
	/// </summary>
	public void getRequestCircleJoinRequest(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestFriendUserRequest");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		// On success, close this popup and the parent's current screen, show the indicator and a
		// short confirmation message, then reopen the parent's screen in the mode that follows an
		// application.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			var jsonResult = MiniJSON.Json.Deserialize(result.text) as IDictionary;

			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestFriendUserRequest ok");

			Hide();
			if(parentBase){
				parentBase.friendSearch.setActive(false);
			}else if(myHomeParentBase){
				myHomeParentBase.myProfile.setActive(false);
			}
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("友達申請しました。OKをもらえると友達リストに追加されます");
			AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);

			var gameData = AppFunc.Instance().getGameData();
			var userData = AppFunc.Instance().getUserData();

			// The FriendBase path reopens the friend search in Circle mode. The myHome path flags
			// the profile as applied and reopens it in SetUser mode.
			if(parentBase){
				parentBase.friendSearch.setActive(false);
				parentBase.friendSearch.scene = FriendSearch.Scene.Circle;
				parentBase.friendSearch.setActive(true);
			}else if(myHomeParentBase){
				gameData.setFriendUserProfileKind(FriendUserProfileKind.Apply);
				myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
				myHomeParentBase.myProfile.setActive(true);
			}
		}
		else{
			// Clears the in-progress request flag before the error window is shown.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseYesBtnExcute =
				new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;

			// Codes 1 to 7, 10 and 11 map to specific messages, and every other code falls back to
			// a generic error.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
				case 1:
					str = "自分に申請はできません";
					break;
				case 2:
					str = "相手からブラックリストに登録されています";
					break;
				case 3:
					str = "相手とすでに友達です";
					break;
				case 4:
					str = "すでに相手に申請しています";
					break;
				case 5:
					str = "すでに相手から申請されています";
					break;
				case 6:
					str = "自分の友達数が上限に達しています";
					break;
				case 7:
					str = "相手の友達数が上限に達しています";
					break;
				case 10:
					str = "まだチュートリアルが終わっていないため申請できません";
					break;
				case 11:
					str = "相手がまだチュートリアルを終わらせていないため申請できません";
					break;
				default:
					str = "エラーが発生しました";
					break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(str);

			// Confirming the error closes the error window and this popup, then reloads the scene
			// matching the parent type.
			mouseYesBtnExcute.onUpAsButton = (GUI3DTextureBase g) =>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();

				Hide();
				if(parentBase != null){
					CommonFunc.Instance().changeScene("Friend", true, true);
				}else if(myHomeParentBase != null){
					CommonFunc.Instance().changeScene("myHome", true, true);
				}

				return;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseYesBtnExcute);

			// Shows the error window at depth 10.
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
