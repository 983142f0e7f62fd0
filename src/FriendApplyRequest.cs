/*
 * Shows a popup for answering a friend request, slides it up from below the screen and sends the
 * player's choice to the server. Instantiate attaches the component to a friend-screen or
 * home-screen parent, and Init sizes the window. setActive(true) builds every GUI object from a
 * freshly packed texture atlas, and setActive(false) destroys them. Rise and Hide set the slide
 * direction and speed, and Update moves the object each frame, tearing the view down once it is
 * back below the screen. Button presses post "friend.reply_request", and the reply handler either
 * refreshes the parent screen or opens the error window. The needed order is Instantiate, SetInfo,
 * setActive(true), Rise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 友達申請対応画面
/// </summary>
public class FriendApplyRequest : MonoBehaviour {
	/// <summary>
	/// Holds a fraction of screen width until Init multiplies it in place by m_screenRect.width,
	/// after which it holds pixels; a second Init call would scale it again (popBGHeight works the
	/// same way).
	/// </summary>
	public float popBGWidth = 0.48535f;	//280pixel ( for iPhone3/4)
	public float popBGHeight = 0.87291f;	//504pixel ( for iPhone3/4)
	public GameObject nullpopBG;
	/// <summary>
	/// Replaced with an empty list in Init and handed to setNinePlanePopWindow each time the window
	/// is built.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Upward slide step per frame, set to 100 by Init; Hide and Update derive the fast downward
	/// step from it.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// The position of each path is the index that arrayIndex uses to pick that image's UV rect out
	/// of rectUVs.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool initCreateFlag = true;

	public FriendBase parentBase {
		get;
		private set;
	}

	public myHomeBase myHomeParentBase {
		get;
		private set;
	}

	public UserStatus userStatus;
	/// <summary>
	/// Id of the button behind the last reply sent; getRequestReplyRequest reads it, and 0 selects
	/// the cancel message.
	/// </summary>
	public int selectId;

	//GUIパーツ
	public GameObject GUI { get; private set; }			//基盤となるGUI
	public GameObject title { get; private set; }			//タイトル
	public GameObject explain1 { get; private set; }		//案内メッセージ
	public GameObject explain2 { get; private set; }		//案内メッセージ
	public GameObject explain3 { get; private set; }		//案内メッセージ
	public GameObject nameBG { get; private set; }		//説明用文字BG
	public GameObject yesBtn { get; private set; }		//YESボタン
	public GameObject noBtn { get; private set; }	//NOボタン
	public GameObject cancelBtn { get; private set; }	//キャンセルボタン
	//全体
	public GameObject explainObj { get; private set; }		//説明オブジェクト

	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }				//アニメ方向 1（上がる）-1（下がる）
	public float moveY { get; private set; }			//移動量
	public float initPosY { get; private set; }			//初期Y位置

	public GameObject CurtainDefault3D{ get; private set;}

	/// <summary>
	/// Both overloads differ only in the parent type, so exactly one of parentBase or
	/// myHomeParentBase is set, and later branches test parentBase first.
	/// </summary>
	public static FriendApplyRequest Instantiate(FriendBase parent){
		GameObject obj = new GameObject("FriendApplyRequest");
		obj.transform.parent = parent.transform;
		
		obj.AddComponent<FriendApplyRequest>();
		obj.GetComponent<FriendApplyRequest>().Init(parent);
		return obj.GetComponent<FriendApplyRequest>();
	}

	public static FriendApplyRequest Instantiate(myHomeBase parent){
		GameObject obj = new GameObject("FriendApplyRequest");
		obj.transform.parent = parent.transform;
		
		obj.AddComponent<FriendApplyRequest>();
		obj.GetComponent<FriendApplyRequest>().Init(parent);
		return obj.GetComponent<FriendApplyRequest>();
	}

	/// <summary>
	/// Must run once before setActive(true), because InitView uses the pixel sizes computed here.
	/// </summary>
	public void Init(FriendBase parent){
		parentBase = parent;

		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();
		userStatus = new UserStatus();
		//非アクティブに設定
		gameObject.SetActive(false);
	}

	public void Init(myHomeBase parent){
		myHomeParentBase = parent;
		
		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		userStatus = new UserStatus();
		//非アクティブに設定
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The second destroy pass inside setActive(false) also removes the window, the curtain and the
	/// GUI root, and gives the short menu back to the parent.
	/// </summary>
	public void OnDestroy(){
		Destroy (texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);

		setActive(false);
	}

	public void setActive(bool isActive){
		gameObject.SetActive(isActive);

		// Closing destroys everything InitView created, so each open builds a new set and repeated
		// open and close cycles do not pile up objects.
		if(isActive == false){
			Destroy (texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);

			if(parentBase){
				parentBase.shortMenu.shortMenuActive(true,false);
				
			}else if(myHomeParentBase){
				myHomeParentBase.shortMenu.shortMenuActive(true,false);
				
			}
		}else{
			// The view is rebuilt on every activation, so SetInfo must come before this call for
			// the new name to appear.
			InitView();

			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);

			if(parentBase){
				parentBase.shortMenu.shortMenuActive(false,false);
				
			}else if(myHomeParentBase){
				myHomeParentBase.shortMenu.shortMenuActive(false,false);
				
			}
		}
	}

	public void InitView(){
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> guiLabelDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiTextureDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
		Vector3 pos = new Vector3 (0, 0, 0);
		
		GUI = new GameObject ("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		//GUIの作成
		initCreateFlag = false;

		// Indices 2/3, 4/5 and 6/7 are the normal and pressed frames of one button each; index 0
		// backs the hidden anchor and index 1 the curtain.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			
			"Image/GUI/Button/button_030_0",				//4.NO
			"Image/GUI/Button/button_030_1",
			
			"Image/GUI/Button/button_031_0",				//6.X
			"Image/GUI/Button/button_031_1",
			
			"Image/GUI/Parts/parts_024"				//8.初期位置合わせ
		};
		
		
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load (textureImagePaths[i]);
		}
		
		texMain = new Texture2D (0, 0);
		// PackTextures uses 1 pixel of padding and a 4096 limit, and returns one UV rect per
		// source texture in the same order as textureImagePaths.
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);
		
		//共通色
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1, 1, 1, 1);
		
		// The atlas now holds its own copy of the pixels, so the loaded textures are released
		// before the forced collection.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		
		
		//WINDOW
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"],textureData.popTexture["window_008"],
		                                            popBGWidth,popBGHeight,0,1.0f,popBGs,
		                                            textureData.popRcUvs["window_008"],parentPopBG,gameData.m_ScaleGUI,
		                                            matPopBG,FilterMode.Bilinear,false,guiTextureDelegate);	
		
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(
			new Vector3(0.5f, 0.5f, 5));
		
		//親レイヤー
		Rect[] arrayRect = new Rect[1];
		int[] arrayIndex=new int[1];
		arrayRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs,arrayIndex);
		nullpopBG = GUI3DTextureBase.Instantiate(0,new Vector3(0,0,5),
		                                         arrayRect,textureImagePaths[arrayIndex[0]],baseMaterial,
		                                         gameData.m_ScaleGUI,guiTextureDelegate,
		                                         GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, baseMaterial is the material the anchor's renderer actually uses; the
		// curtain and the buttons share it, and teardown destroys this one.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		//CurtainDefault3Dこの下に生成する
		arrayRect = new Rect[1];
		arrayIndex=new int[]{1};
		
		arrayRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs,arrayIndex);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,0f),arrayRect,
		                                                textureImagePaths[arrayIndex[0]],
		                                                baseMaterial,gameData.m_ScaleGUI,
		                                                guiTextureDelegate,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		
		// Moves the curtain a tiny step in z from the window depth, so the two never sit at
		// exactly the same depth.
		CurtainDefault3D.transform.Translate(0f,0f,parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		
		//Fontサイズ
		int fontSize = 60;
		pos = new Vector3 (0,0,0);
		string str = "−友達申請承認確認−";
		title = GUI3DTextBase.Instantiate(0,str,pos,TextAnchor.MiddleCenter,TextAlignment.Center,fontSize,Color.black,guiLabelDelegate,null);
		title.transform.position = parentPopBG.transform.position;
		// Every element is placed the same way: start at the window centre, shift by half the size
		// to the lower-left corner, then add fractions of the size. For example, with a
		// 640-pixel-wide screen the window is about 310.6 wide, and the title lands 155.3 from its
		// left edge.
		title.transform.Translate(-popBGWidth / 2,-popBGHeight/2,-0.0001f);
		float offx = popBGWidth * 0.5f;
		float offy = popBGHeight * 0.92f;
		
		title.transform.Translate(new Vector3(offx, offy, 0));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so the labels do not take clicks away
		// from the buttons.
		title.layer = 2;
		title.transform.parent = GUI.transform;
		//テキストマテリアルの取得
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		fontSize = 54;
		pos = new Vector3 (0,0,0);
		// userStatus.name is read now, when the view is built; a later SetInfo call does not
		// change this text.
		str = "この人からの\n友達申請をOKしますか？\nOKすると\nあなたの友達リストに\n" + userStatus.name + "さんが加わります。\n";
		explain2 = GUI3DTextBase.Instantiate(0,str,pos,TextAnchor.UpperCenter,TextAlignment.Center,fontSize,Color.black,guiLabelDelegate,baseTextMaterial);
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate(-popBGWidth /2 ,-popBGHeight/2,-0.0001f);
		offx = popBGWidth * 0.5f;
		offy = popBGHeight * 0.82f;
		
		explain2.transform.Translate(new Vector3(offx, offy, 0));
		explain2.layer = 2;
		explain2.transform.parent = GUI.transform;
		
		fontSize = 54;
		pos = new Vector3 (0,0,0);
		str = "友達リストにいる人とは\n農園を手伝ったり、\nプレゼントを贈りあったりできます。\n";
		explain3 = GUI3DTextBase.Instantiate(0,str,pos,TextAnchor.UpperCenter,TextAlignment.Center,fontSize,Color.black,guiLabelDelegate,baseTextMaterial);
		explain3.transform.position = parentPopBG.transform.position;
		explain3.transform.Translate(-popBGWidth / 2,-popBGHeight/2,-0.0001f);
		offx = popBGWidth * 0.5f;
		offy = popBGHeight * 0.46f;
		
		explain3.transform.Translate(new Vector3(offx, offy, 0));
		explain3.layer = 2;
		explain3.transform.parent = GUI.transform;
		
		guiTextureDelegate.onDown = OnBtnDown;
		guiTextureDelegate.onUp = OnBtnUp;
		guiTextureDelegate.onExit = OnBtnExit;
		// Press, release and exit handlers swap between the two frames of the button that raised
		// the event.
		guiTextureDelegate.onUpAsButton = OnYes;
		
		arrayRect = new Rect[2];
		arrayIndex=new int[]{2,3};
		arrayRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs,arrayIndex);
		
		// The yes button gets id 1, which OnYes sends as the reply and uses to choose the "ok"
		// sound.
		yesBtn = GUI3DTextureBase.Instantiate(1,pos,arrayRect,textureImagePaths[arrayIndex[0]],baseMaterial,gameData.m_ScaleGUI,guiTextureDelegate,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2,-popBGHeight/2,-0.0001f);
		offx = popBGWidth * 0.8f;
		offy = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(offx, offy, 0));
		yesBtn.transform.parent = GUI.transform;


		
		guiTextureDelegate.onUpAsButton = OnYes;
		
		arrayRect = new Rect[2];
		arrayIndex=new int[]{6,7};
		
		arrayRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs,arrayIndex);
		// The cancel button gets id 0, so a reply sent from it carries "0" and plays the cancel
		// sound.
		cancelBtn = GUI3DTextureBase.Instantiate(0,pos,
		                                         arrayRect,textureImagePaths[arrayIndex[0]],
		                                         baseMaterial,gameData.m_ScaleGUI,
		                                         guiTextureDelegate,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		cancelBtn.transform.position = parentPopBG.transform.position;
		cancelBtn.transform.Translate(-popBGWidth / 2,-popBGHeight/2,-0.0001f);
		offx = popBGWidth * 0.2f;
		offy = popBGHeight * 0.15f;
		cancelBtn.transform.Translate(new Vector3(offx, offy, 0));
		cancelBtn.transform.parent = GUI.transform;
		
		
		guiTextureDelegate.onUpAsButton = OnNo;
		
		arrayRect = new Rect[2];
		arrayIndex=new int[]{4,5};
		arrayRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs,arrayIndex);
		noBtn = GUI3DTextureBase.Instantiate(0,pos,
		                                     arrayRect,textureImagePaths[arrayIndex[0]],
		                                     baseMaterial,gameData.m_ScaleGUI,
		                                     guiTextureDelegate,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth / 2,-popBGHeight/2,-0.0001f);
		offx = popBGWidth * 0.5f;
		offy = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(offx, offy, 0));
		noBtn.transform.parent = GUI.transform;
		
		// Start offset that puts the popup's top edge at minus half the screen height. For
		// example, a 960-pixel screen gives popBGHeight ≈ 838 and initPosY ≈ -899.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
		return;
	}

	/// <summary>
	/// Info the specified temp.
	/// </summary>
	/// <param name="temp">Temp.</param>
	public void SetInfo(UserStatus temp){
		userStatus = temp;
	}

	/// <summary>
	/// Raises the yes event.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnYes(GUI3DTextureBase gui){

		// The id of the button decides both the sound and the reply value sent below.
		if(gui.id == 0){
			SingletonAudio<SoundPlayer>.instance.playSE("cancel");
		}else{
			SingletonAudio<SoundPlayer>.instance.playSE("ok");
		}

		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnYes" + userStatus.id);

		Hashtable data = new Hashtable ();
		// The target user's id and the button id both go as strings.
		data.Add("tuid",userStatus.id.ToString());
		data.Add("reply", gui.id.ToString());

		// The id is kept because the reply arrives later through getRequestReplyRequest.
		selectId = gui.id;
		SingletonMonoBehaviour<ApiRequest>.Instance.Request(
			"friend.reply_request",
			data,
			getRequestReplyRequest, false);
	}

	/// <summary>
	/// Raises the no event.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnNo(GUI3DTextureBase  gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		// Closes the popup without any server request.
		Hide();
	}

	/// <summary>
	/// Raises the button down event.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnBtnDown(GUI3DTextureBase gui){
		// Frame 1 is the second rect of the button's two-element arrayIndex, its pressed image.
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// Raises the button up event.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Raises the button exit event.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Rise this instance.
	/// </summary>
	public void Rise(){
		// Uses objects built by InitView, so setActive(true) has to come first.
		CurtainDefault3D.SetActive (true);

		// The move is relative, so the object must start at the origin, which Update restores
		// after each hide.
		SetInitPosition();

		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// The step is per frame, so the rise takes about |initPosY| / 100 frames.
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide(){
		// The fast downward speed is set here too, so a hide during the rise also moves down.
		dirAnime = -1;
		isAnime = true;
		moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
	}

	/// <summary>
	/// Sets the init position.
	/// </summary>
	public void SetInitPosition(){
		this.gameObject.transform.Translate(0,initPosY,0);
	}

	// Update is called once per frame
	void Update () {
		if(isAnime){
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// Both directions use the same step: positive while rising, negative while hiding.
			gameObject.transform.Translate(0,moveY,0);
			
			switch(dirAnime){
			case 1:
				if(moveY > 0){
					// From -899 with steps of 100, the ninth frame reaches y = 1, which snaps to
					// 0; the step is then preset to the fast downward value.
					if(gameObject.transform.position.y > 0){
						gameObject.transform.position = new Vector3(0,0,0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height*5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// Reaching or passing the start offset ends the hide and triggers the full
				// teardown.
				if(gameObject.transform.position.y <= initPosY){
					CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
					// Resets the step to a positive value, although Rise sets its own step anyway.
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					
					setActive(false);
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);

					// Puts the object back at the origin so that the next Rise's relative offset
					// starts from zero.
					gameObject.transform.position = new Vector3(0,0,0);
				}
				break;
			default:
				break;
			}
			
		}

	}


	/// <summary>
	/// Gets the request reply request.
	/// </summary>
	/// <param name="result">Result.</param>
	public void getRequestReplyRequest(ApiRequest.Result result){

		CommonFunc.Instance().debugLog("RequestReplyRequest");
		
		// A transport or state failure stops here, leaving the popup open as it was.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		int serverResCode = SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code;
		
		if(serverResCode == 0){
			
			IDictionary ht  = (IDictionary)MiniJSON.Json.Deserialize(result.text);

			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestReplyRequest ok");

			Hide();
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

			string strMes = "友達リストに追加されました";
			// selectId 0 means the request was declined, so a different confirmation text is
			// shown.
			if (selectId == 0) {
				strMes = "友達申請をキャンセルしました";
			}

			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(strMes);
			// The message window is raised at the yes button's depth.
			AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);

			// Turning the parent's list or profile off and then on again below makes it rebuild
			// and show the updated friend state.
			if(parentBase){
				parentBase.friendApplyReply.setActive(false);

			}else if(myHomeParentBase){
				myHomeParentBase.myProfile.setActive(false);
			}

			AppGameData gameData = AppFunc.Instance().getGameData ();
			AppUserData userData = AppFunc.Instance().getUserData ();

			if (parentBase) {
				parentBase.friendApplyReply.scene = FriendApplyReply.Scene.Circle;
				parentBase.friendApplyReply.setActive(true);
			}else if(myHomeParentBase){
				// The home path clears the friend profile kind and reopens the profile in the
				// SetUser scene.
				gameData.setFriendUserProfileKind(FriendUserProfileKind.None);
				myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
				myHomeParentBase.myProfile.setActive(true);
			}

		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiOkTextureDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

			string mesStr = string.Empty;

			// Each known nonzero code maps to its own message, and any other code gets a generic
			// reply error message.
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 1:
				mesStr = "相手とすでに友達です";
				break;
			case 2:
				mesStr = "相手から友達申請をされていません";
				break;
			case 3:
				mesStr = "自分の友達数が上限に達しています";
				break;
			case 4:
				mesStr = "相手の友達数が上限に達しています";
				break;
			case 10:
				mesStr = "まだチュートリアルが終わっていないため返答できません";
				break;
			case 11:
				mesStr = "相手がまだチュートリアルを終わらせていないため返答できません";
				break;
			default:
				mesStr = "友達申請返答エラーが発生しました";
				break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(mesStr);

			// Confirming the error closes both windows and reloads whichever scene owns this
			// popup.
			guiOkTextureDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				if (parentBase != null) {
					CommonFunc.Instance().changeScene("Friend", true, true);
				} else if (myHomeParentBase != null) {
					CommonFunc.Instance().changeScene("myHome", true, true);
				}

			};

			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(guiOkTextureDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
