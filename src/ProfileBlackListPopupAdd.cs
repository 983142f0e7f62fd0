/*
 * Builds and runs a pop-up that asks whether to put another user on the blacklist and sends the
 * request when confirmed. The expected order is Instantiate, then setActive(true) to build the
 * widgets with InitView, then setInfo to fill in the user, then Rise to slide the pop-up in.
 * Update drives the slide in both directions, using the shared moveY, dirAnime and isAnime fields.
 * OnYes calls the blacklist.register API, and getRequestBlackListRegister shows a message or error
 * window depending on the server code. Closing calls Hide, and when Update sees the slide-out
 * finish it calls setActive(false), which destroys the widgets and textures again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Widgets, packed atlas and materials exist only between setActive(true) and setActive(false), so
/// any member that touches them needs InitView to have run first.
/// </summary>
public class ProfileBlackListPopupAdd : MonoBehaviour {
	public myHomeBase parentBase {get; private set;}

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// These start as fractions of the screen size and become sizes in screen units once Init
	/// multiplies them.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;

	public GameObject GUI {get; private set;}

	public GameObject explain0 {get; private set;}
	public GameObject explain1 {get; private set;}
	public GameObject yesBtn {get; private set;}
	public GameObject noBtn {get; private set;}

	//テクスチャー関連-------------------
	public bool initCreateFlag = true;//最初のみTextTextureにする
	/// <summary>
	/// Distance moved per frame while rising. Hide and Update derive the falling step from it.
	/// </summary>
	public float consMoveY;

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool isAnime {get; private set;}
	//1が上昇、-1が降下
	public int dirAnime {get; private set;}
	public float moveY {get; private set;}

	public GameObject CurtainDefault3D {get; private set;}
	public float initPosY {get; private set;}

	/// <summary>
	/// Id of the user to blacklist. setInfo sets it, and OnYes sends it as the "ouid" request
	/// parameter.
	/// </summary>
	public int ouid = 0;
	public string oname = string.Empty;

	//-----------------------
	public static ProfileBlackListPopupAdd Instantiate (myHomeBase parent) {
		GameObject obj = new GameObject("ProfileBlackListPopupAdd");
		obj.transform.parent = parent.transform;

		obj.AddComponent<ProfileBlackListPopupAdd>();
		obj.GetComponent<ProfileBlackListPopupAdd>().Init(parent);

		return obj.GetComponent<ProfileBlackListPopupAdd>();
	}

	public void Init(myHomeBase parent) {
		parentBase = parent;

		//モジュールが浮けば裏の画面が見えない様に歯止めをかける
		consMoveY = 100.0f;

		//screen座標をGUIの拡大率を掛けた値に変更
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();

		// Stays hidden until setActive(true) builds the view.
		gameObject.SetActive(false);
	}

	public void OnDestroy() {
		//texture系破棄
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);

		setActive(false);
	}
	
	/// <summary>
	/// Switching on builds every widget with InitView and hides the home short menu. Switching off
	/// destroys the atlas, materials, window, GUI tree and curtain and shows the short menu again.
	/// </summary>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);

		if (!isActive) {
			//texture系破棄
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			//homeのmini画面を表示させる
			parentBase.shortMenu.shortMenuActive(true);
		} else {
			InitView();
			
			// Runs after InitView so the source textures, whose references were dropped after
			// packing, can be released.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false);
		}
	}
	
	//-----------------------
	public void InitView() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>		mouseDelegate3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>	mouseDelegate3D = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 pos3DTemp = new Vector3(0.0f, 0.0f, 0.0f);

		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		//最初のみTextTextureにする
		initCreateFlag = false;

		//TextureImagePaths
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1"
		};

		//cache
		texBase = new Texture2D[textureImagePaths.Length];
		// Loads each image in textureImagePaths order, so index i of rectUVs later matches
		// textureImagePaths[i].
		for (int i = 0; i < textureImagePaths.Length; i++) {
			//	テクスチャ描画開始-------------------
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		//テクスチャをパッキングする	
		texMain = new Texture2D(0, 0);
		// Packs all six images into one atlas of at most 4096 pixels with 1 pixel of padding.
		// rectUVs receives one UV rect per source image, in the same order.
		rectUVs = texMain.PackTextures(
			texBase,		//pack texture
			1,				//padding
			/* NTGUI */
			// 4096 is max texture size that takes at NTGUI(2013/9)
			4096
		);

		//パッキングした際にテクスチャのマテリアルを生成する
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		//make null texture.temp
		for (int i = 0; i < textureImagePaths.Length; i++) {
			// The atlas now holds the pixels, so the source references are dropped to let the
			// GC.Collect below and UnloadUnusedAssets free them.
			texBase[i] = null;
		}
		
		System.GC.Collect();

		AppTextureData textureData = AppFunc.Instance().getTextureData();

		//windowの生成
		matPopBG = CommonFunc.Instance().createMaterial();
		CommonFunc.Instance().setNinePlanePopWindow(
			textureData.popPath["window_008"], 
			textureData.popTexture["window_008"],
			popBGWidth,							// popBGWidt
			popBGHeight, 							// popBGHeight
			0,									// layerKind
			1.0f,
			popBGs,								// list
			textureData.popRcUvs["window_008"],
			parentPopBG,			// parent
			gameData.m_ScaleGUI,				// (int)pointScale
			matPopBG									// material
			/* NTGUI */
			,FilterMode.Point
			,false	// isSceneOut?
			, mouseDelegate3D	
		);
		// Centres the nine-patch window on screen at depth 5.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

		//3Dtext用にcalc
		Rect[] rectTemp = new Rect[1];
		int[] imagePathNum = new int[1];

		rectTemp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imagePathNum);
		/* NTGUI */
		nullpopBG = GUI3DTextureBase.Instantiate(
			0, 
			new Vector3(0.0f, 0.0f, 5.0f), 
			rectTemp,
			textureImagePaths[imagePathNum[0]],		//image path
			baseMaterial,	//material
			gameData.m_ScaleGUI,		//int pointScale 
			mouseDelegate3D,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1									//int sceneOutFrame
			);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, widgets use the material that the invisible placeholder ended up with.
		// setActive(false) destroys it through baseMaterial.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		//curtain
		rectTemp = new Rect[1];
		// Index 1 selects the black_alpha image for the curtain that dims the screen behind the
		// window.
		imagePathNum = new int[1] {1};

		rectTemp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imagePathNum);
		/* NTGUI */
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
			0, 
			new Vector3(0.0f, 0.0f, 0.0f), 
			rectTemp,
			textureImagePaths[imagePathNum[0]],		//image path
			baseMaterial,	//material
			gameData.m_ScaleGUI,		//int pointScale 
			mouseDelegate3D,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1									//int sceneOutFrame
			);
		// Pushes the curtain just behind the window in z, so the window draws over it.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);

		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		
		CurtainDefault3D.SetActive(false);

		// Text and buttons sit slightly in front of the window in z.
		pos3DTemp = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		//null(メンテ時間とかのテキスト)
		string nullString = "nameさんを\nブラックリストに載せますか？";
		// Wraps the prompt to 95% of the window width at font size 52. "name" is a placeholder
		// that setInfo replaces.
		nullString = CommonFunc.Instance().setAutomaticCarrierReturn3D(nullString, 52, (int)(popBGWidth*0.95f));
		//3Dメニュー選択用テキスト
		explain0 = GUI3DTextBase.Instantiate(0, nullString, pos3DTemp, 
			TextAnchor.MiddleCenter, TextAlignment.Center,
			52, Color.black, mouseDelegate3DText, null);
		// Moves the origin to the window's lower-left corner, so the next Translate can use
		// fractions of width and height. Here 0.5 and 0.9 place the text centred near the top.
		explain0.transform.Translate(new Vector3(-popBGWidth/2.0f, -popBGHeight / 2.0f, 0.0f));

		float setPosWidthNull = popBGWidth * 0.5f;
		float setPosHeightNull = popBGHeight * 0.9f;

		explain0.transform.Translate(setPosWidthNull, setPosHeightNull, 0.0f);
		// Layer 2 is Unity's Ignore Raycast layer, so the text does not catch clicks meant for the
		// buttons.
		explain0.layer = 2;
		
		explain0.transform.parent = GUI.transform;

		// Kept so that setActive(false) can destroy the text material.
		baseTextMaterial = explain0.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//null(メンテ時間とかのテキスト)
		string n = "ブラックリストに載った人は\n\n\u3000・登録主に友達申請をする\n\u3000・登録主の掲示板に投稿する\n\u3000・登録主に対して返信をする\n\u3000・登録主にプロポーズをする\n\n以上のことができなくなります";
		n = CommonFunc.Instance().setAutomaticCarrierReturn3D(n, 46, (int)(popBGWidth*0.95f));
		//3Dメニュー選択用テキスト
		explain1 = GUI3DTextBase.Instantiate(0, n, pos3DTemp, 
			TextAnchor.MiddleCenter, TextAlignment.Left,
			46, Color.black, mouseDelegate3DText, null);
		explain1.transform.Translate(new Vector3(-popBGWidth/2.0f, -popBGHeight / 2.0f, 0.0f));
		
		setPosWidthNull = popBGWidth * 0.5f;
		// At 0.7 of the height, the explanation text sits below the prompt.
		setPosHeightNull = popBGHeight * 0.7f;
		
		explain1.transform.Translate(setPosWidthNull, setPosHeightNull, 0.0f);
		explain1.layer = 2;

		explain1.transform.parent = GUI.transform;

		//ボタン関連
		mouseDelegate3D.onDown += OnBtnDown;
		mouseDelegate3D.onUp += OnBtnUp;
		mouseDelegate3D.onExit += OnBtnExit;

		// The same delegate object serves both buttons. OnYes is attached only while the yes
		// button is created and is swapped for OnNo before the no button.
		mouseDelegate3D.onUpAsButton += OnYes;
		//recttranceform生成
		Rect[] recttf = new Rect[2];
		// Indices 2 and 3 are the normal and pressed images of the yes button. ChangeTexture(0)
		// and ChangeTexture(1) in the handlers switch between them.
		int[] num = new int[] {2, 3};
		recttf = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);

		yesBtn = GUI3DTextureBase.Instantiate(0, pos3DTemp, recttf,
			textureImagePaths[num[0]],
			baseMaterial,							//default
			gameData.m_ScaleGUI,										//int pointScale
			mouseDelegate3D,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1					//int sceneOutFrame
		);
		//左下(0, 0)にする
		yesBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
		// Places the yes button at 3/4 of the width and 13% of the height, mirrored by the no
		// button at 1/4.
		setPosWidthNull = popBGWidth * 0.75f;
		setPosHeightNull = popBGHeight * 0.13f;
		yesBtn.transform.Translate(new Vector3(setPosWidthNull, setPosHeightNull, 0.0f));
		yesBtn.transform.parent = GUI.transform;

		mouseDelegate3D.onUpAsButton -= OnYes;	
		mouseDelegate3D.onUpAsButton += OnNo;
		//recttranceform生成
		recttf = new Rect[2];
		num = new int[] {4, 5};
		recttf = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
		
		noBtn = GUI3DTextureBase.Instantiate(0, pos3DTemp, recttf,
			textureImagePaths[num[0]],
			baseMaterial,							//default
			gameData.m_ScaleGUI,										//int pointScale
			mouseDelegate3D,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1					//int sceneOutFrame
			);
		//左下(0, 0)にする
		noBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
		setPosWidthNull = popBGWidth * 0.25f;
		setPosHeightNull = popBGHeight * 0.13f;
		noBtn.transform.Translate(new Vector3(setPosWidthNull, setPosHeightNull, 0.0f));
		noBtn.transform.parent = GUI.transform;

		mouseDelegate3D.onDown = null;
		mouseDelegate3D.onUp = null;
		mouseDelegate3D.onExit = null;

		//画面外へ移動,カーテンをm画面外に移動させ終えているので多分カーテンと同じ大きさで十分(バナーの時に変わる気がする)
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
	}

	/// <summary>
	/// Must be called after InitView, because explain0 exists only then. It replaces the
	/// placeholder prompt with the real name.
	/// </summary>
	public void setInfo(int ouid, string oname) {
		this.ouid = ouid;
		this.oname = oname;

		string nullString = oname + "さんを\nブラックリストに載せますか？";
		explain0.GetComponent<GUI3DTextBase>().ChangeText(nullString);
	}

	public void OnYes(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		// The indicator stays up until the response handler hides it.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		//api
		CommonFunc.Instance().debugLog("OnYes");
		Hashtable parameters = new Hashtable();
		
		parameters.Add("ouid", ouid.ToString());
		// The response arrives at getRequestBlackListRegister.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("blacklist.register", parameters, getRequestBlackListRegister, false);
	}
	
	public void OnNo(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		// OnNo only closes the pop-up and sends no request.
		Hide();
	}

	//-----------------------
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	//---------------------	
	public void Rise() {
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		
		this.gameObject.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		
		// Example: moveY of 100 moves the pop-up up 100 units per frame until Update sees y above
		// 0.
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	public void Hide() {
		// A positive step is left over from a rise still in progress. It is replaced by a downward
		// step of −consMoveY × GUI height × 5, for example −500 with a GUI height of 1.
		if(moveY > 0.0f) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	public void SetInitPosition() {
		// Translate is relative, so this only lands at initPosY when the object starts at the
		// origin. Update resets the position to the origin after each slide-out.
		gameObject.transform.Translate(0.0f, initPosY, 0.0f);
	}

	void Update() {
		if(isAnime == true) {
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// The step is applied first and then checked, so the final frame can overshoot, which
			// the snap below corrects.
			gameObject.transform.Translate(0.0f, moveY, 0.0f);
			
			switch(dirAnime) {
			case	1:
				if(moveY > 0.0f) {
					if(gameObject.transform.position.y > 0.0f) {
						// Snaps to the exact centre and prepares a downward step for the next
						// Hide.
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
						
						isAnime = false;
					}
				}
				break;
				
			case	-1:
				// The slide-out ends once the pop-up reaches or passes its start offset.
				if(gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					
					// Restores a positive step so that Hide's moveY check behaves on the next
					// cycle.
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					
					isAnime = false;

					//破壊?
					setActive(false);
					CurtainDefault3D.SetActive(false);

					gameObject.SetActive(false);
					//座標の初期化が必要
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Handles the blacklist.register response. It returns early unless serverRequestState accepts
	/// the result, and then branches on server_res_code.
	/// </summary>
	public void getRequestBlackListRegister(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestBlackListRegister");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;
		
		//settings
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Code 0 means success: close the pop-up, set the profile scene to SetUser and show a
		// white mini message. The 10.0f passed to Rise is handed on unchanged.
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			IDictionary dicRet = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			//pass
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			AppUserData userData = AppFunc.Instance().getUserData();
			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestBlackListRegister ok");
			Hide();
			//homeのmini画面を表示させる,会話ルームの不具合が直ればここは不要な気がする.
			parentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
			
			//warning
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			//解説を入れる
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("ブラックリスト登録に登録しました");
			//送りますよってメッセージを表示
			AppManager.GetAppManager().miniMesWnd.Rise (10.0f);
		}else if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1){
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesMD = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string explain = "対象ユーザを見つけることはできませんでした";
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			
			// Answers OK on the error window by reloading myHome on the current user's own
			// profile.
			yesMD.onUpAsButton = (g) => { 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				AppGameData sceneGameData = AppFunc.Instance().getGameData();
				AppUserData sceneUserData = AppFunc.Instance().getUserData();
				
				sceneGameData.setSelectUserId(sceneUserData.m_user.id);
				sceneGameData.setHomeKind(HomeKind.Profile);
				
				CommonFunc.Instance().changeScene("myHome", true, true);
			};
			
			//windowの破棄はYesBtnで行うのでココで行う
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(yesMD);
			//送りますよってメッセージを表示
			AppManager.GetAppManager().errorWnd.Rise (10.0f);
			return;
		}else{	//その他エラー
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesMD = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string explain = string.Empty;
			// Code 2 is an already-registered user and code 3 is the user themselves. Any other
			// code gets a generic error text.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 2:
				explain = "このユーザはすでに登録しています";
				break;
			case 3:
				explain = "自分を登録することはできません";
				break;
			default:
				explain = "ブラックリスト登録エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			
			yesMD.onUpAsButton = (g) => { 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				// Unlike the code 1 branch, this one also slides the pop-up out before reloading
				// myHome.
				Hide ();
				
				AppGameData sceneGameData = AppFunc.Instance().getGameData();
				AppUserData sceneUserData = AppFunc.Instance().getUserData();
				
				CommonFunc.Instance().changeScene("myHome", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(yesMD);
			AppManager.GetAppManager().errorWnd.Rise (10.0f);
		}
	}
}
