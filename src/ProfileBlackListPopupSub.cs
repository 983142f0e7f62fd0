/*
 * Shows a confirmation popup that slides in and asks whether to take one user off the blacklist;
 * on Yes it sends a blacklist.unregister request and acts on the response code. Instantiate
 * creates the component inactive. setActive(true) builds the whole view (texture atlas, window,
 * curtain, texts, buttons), and setActive(false) destroys it again, so every showing rebuilds the
 * view. Callers must call setActive(true) before setInfo and Rise, because those use objects and
 * initPosY that InitView creates. Rise and Hide only set a direction and a step; Update moves the
 * object each frame, and when a hide finishes it tears the view down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class ProfileBlackListPopupSub : MonoBehaviour {
	public GameObject nullpopBG;				/**< ネガポジ反転用画像 */
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material	matPopBG;
	/// <summary>
	/// Fractions of the screen size; Init multiplies them by m_screenRect in place, so after Init
	/// they hold pixel sizes (0.47535 of a 1000-wide screen gives 475.35).
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	public bool initCreateFlag = true;
	
	public myHomeBase parentBase { get; private set;}
	public GameObject GUI {get; private set;}
	
	public GameObject explain0 {get; private set;}
	
	public GameObject explain1 {get; private set;}

	public GameObject yesBtn { get; private set; } 

	public GameObject noBtn { get; private set; }

	public bool isAnime {get; private set;}						/**< アニメーション中フラグ */
	/// <summary>
	/// 1 while rising, -1 while hiding; Update's switch handles only these two values.
	/// </summary>
	public int dirAnime {get; private set;}						/**< アニメーション方向 */

	public float moveY { get; private set; }					/**< Y軸アニメーション間隔 */
	/// <summary>
	/// Base step per frame; Init sets it to 100, replacing any inspector value.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// Start and end Y of the slide, computed at the end of InitView; it is negative, so a rise
	/// starts below the resting position.
	/// </summary>
	public float initPosY { get; private set; }
	
	
	/// <summary>
	/// Creates the holder under the parent and runs Init, which leaves it inactive until
	/// setActive(true).
	/// </summary>
	public static ProfileBlackListPopupSub Instantiate(myHomeBase parent)
	{
		GameObject obj = new GameObject("ProfileBlackListPopupSub");
		obj.transform.parent = parent.transform;
		obj.AddComponent<ProfileBlackListPopupSub>();
		obj.GetComponent<ProfileBlackListPopupSub>().Init(parent);
		
		return obj.GetComponent<ProfileBlackListPopupSub>();	
	}
	
	
	public void Init(myHomeBase parent)
	{
		parentBase = parent;
		
		consMoveY = 100.0f;
		// Scaled in place, so Init must run only once per component or the sizes are multiplied
		// again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		AppGameData gdata = AppFunc.Instance().getGameData();
		
		this.gameObject.SetActive(false);

	}
	
	public GameObject CurtainDefault3D { get; private set; }
	
	/// <summary>
	/// Releases the atlas and materials, then runs the same teardown as a finished hide, which also
	/// re-enables the parent's short menu.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// true builds a fresh view and disables the parent's short menu; false destroys every object
	/// and material the view created and enables the menu again.
	/// </summary>
	public void setActive(bool isActive){
		this.gameObject.SetActive(isActive);
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			
			Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(true,false);

			
		}else{
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false,false);
			
		}
	}
	
	public void InitView(){
		AppGameData gdata = AppFunc.Instance().getGameData();
		AppUserData udata = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseTextMove = new GUIDefine.OnMouseDelegate<GUI3DTextBase>(); //文字ボタン用の入力だよ
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseTexMove = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();//画像ボタン用の入力だよ

		//各項目の距離感の設定だよ
		Vector3 position = new Vector3 (0f, 0f, 0f);

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		//ベースの作成
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// Index order matters: rectUVs from PackTextures follows this array, and the targetNum
		// arrays below pick entries by these indexes (0 blank, 1 curtain, 2/3 and 4/5 the two
		// faces of each button).
		textureImagePaths  = new string[] {
			"Image/null",												//0
			"Image/black_alpha",								//1
			"Image/GUI/Button/button_022_0",				//2
			"Image/GUI/Button/button_022_1",			//3
			"Image/GUI/Button/button_023_0",				//4
			"Image/GUI/Button/button_023_1",			//5
		};

		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = (Texture2D)Resources.Load (textureImagePaths [i]);
		}
		texMain = new Texture2D (0, 0);
		// Packs all six images into one atlas with 1-pixel padding and a 4096 limit; every texture
		// piece below uses baseMaterial and picks its region from rectUVs.
		rectUVs = texMain.PackTextures (texBase, 1, 4096,false);
				
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1f, 1f, 1f, 1f);

		// The source textures are dropped once packed so the collector and UnloadUnusedAssets can
		// free them; texMain keeps the atlas.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		System.GC.Collect ();


		AppTextureData tdata = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Builds the nine-slice window from popBGs under parentPopBG, at the pixel size computed
		// in Init.
		CommonFunc.Instance().setNinePlanePopWindow(tdata.popPath["window_008"],tdata.popTexture["window_008"],popBGWidth,popBGHeight,0,1.0f,popBGs,tdata.popRcUvs["window_008"],parentPopBG,gdata.m_ScaleGUI,matPopBG,FilterMode.Bilinear,initCreateFlag,mouseTexMove);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5.0f));
		
		//ヌルの準備だよ
		{
			Rect[] tmpRect;
			int[] targetNum;
			//アイドルは0だよ
			tmpRect = new Rect[1];
			targetNum = new int[1];
			targetNum[0] = 0;
			tmpRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs,targetNum);
			nullpopBG = GUI3DTextureBase.Instantiate(0,new Vector3(0,0,5.0f),tmpRect ,textureImagePaths[targetNum[0]],baseMaterial,gdata.m_ScaleGUI,mouseTexMove,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
			nullpopBG.transform.parent = GUI.transform;
			// Later pieces are created with the material this renderer actually uses, and that is
			// the material the teardown destroys.
			baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial; //取得
			
			nullpopBG.SetActive(false);
		}
		
		//カーテン
		{
			Rect[] tmpRect;
			int[] targetNum;
			tmpRect = new Rect[1];
			targetNum = new int[]{1};
			tmpRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs,targetNum);
			CurtainDefault3D = GUI3DTextureBase.Instantiate(0,new Vector3(0,0,0),tmpRect ,textureImagePaths[targetNum[0]],baseMaterial,gdata.m_ScaleGUI,mouseTexMove,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
			//@0.001だとボタンが反応しないだよ
			CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
			CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();	//カーテンの大きさを設定
			CurtainDefault3D.SetActive(false);
		}
		 
		// Texts and buttons get 0.0001 less z than the window background.
		position = new Vector3(0f,0f,parentPopBG.transform.position.z - 0.0001f);

		//文字の設定
		
		string tmp = "";
		tmp = "nameさんを\nブラックリストから外しますか？";
		// Wraps the placeholder text at 95% of the window width; setInfo later replaces it with
		// the real name.
		tmp = CommonFunc.Instance().setAutomaticCarrierReturn3D(tmp,54,(int)(popBGWidth*0.95f));
		
		explain0 = GUI3DTextBase.Instantiate(0, tmp, 
		                                     position,TextAnchor.UpperCenter,TextAlignment.Center,54,Color.black,mouseTextMove,null);
		
		
		// Moves back by half the window size, so the next Translate places the text by fractions
		// of the window measured from its lower-left corner: with a 873-high window, -436.5 +
		// 0.90×873 = 349.2 above the origin.
		explain0.transform.Translate(new Vector3(-popBGWidth/2.0f,-popBGHeight/2.0f,0.0f));
		float tmpX,tmpY;
		tmpX = popBGWidth * 0.5f;
		tmpY = popBGHeight * 0.90f;
		
		explain0.transform.Translate(tmpX,tmpY,0.0f);
		// Layer 2 is Unity's Ignore Raycast layer, so physics raycasts skip the text.
		explain0.layer = 2;
		explain0.transform.parent = GUI.transform;		
		// Kept so the text material can be destroyed on teardown.
		baseTextMaterial = explain0.GetComponentInChildren<MeshRenderer>().sharedMaterial; //取得		
		
		
		
		tmp = "ブラックリストに載った人は\n\n　・登録主に友達申請をする\n　・登録主の掲示板に投稿する\n　・登録主に対して返信をする\n　・登録主にプロポーズをする\n\n以上のことができなくなります";
		tmp = CommonFunc.Instance().setAutomaticCarrierReturn3D(tmp,46,(int)(popBGWidth*0.95f));//改行入力
		
		explain1 = GUI3DTextBase.Instantiate(0, tmp, 
		                                     position,TextAnchor.UpperCenter,TextAlignment.Left,46,Color.black,mouseTextMove,null);
		
		
		explain1.transform.Translate(new Vector3(-popBGWidth/2.0f,-popBGHeight/2.0f,0.0f));
		tmpX = popBGWidth * 0.5f;
		tmpY = popBGHeight * 0.7f;

		
		explain1.transform.Translate(tmpX,tmpY,0.0f);
		explain1.layer = 2;
		explain1.transform.parent = GUI.transform;

		
		// Press, release and exit switch a button between face 1 and face 0 of its rect pair;
		// onUpAsButton points to OnYes while the Yes button is created and to OnNo while the No
		// button is created.
		mouseTexMove.onDown = OnBtnDown;
		mouseTexMove.onUp = OnBtnUp;
		mouseTexMove.onExit = OnBtnExit;
		mouseTexMove.onUpAsButton = OnYes;
		
		Rect[] tmpRect1;
		int[] targetNum1;

		tmpRect1 = new Rect[2];
		targetNum1 = new int[]{2,3};
		tmpRect1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs,targetNum1);
		
		yesBtn = GUI3DTextureBase.Instantiate(0,position,tmpRect1,textureImagePaths[targetNum1[0]],baseMaterial,gdata.m_ScaleGUI,mouseTexMove,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		yesBtn.transform.Translate(new Vector3(-popBGWidth/2.0f,-popBGHeight/2.0f,0.0f));
		// Yes sits at 75% of the width and 13% of the height from the window's lower-left corner;
		// No uses 25% of the width.
		tmpX = popBGWidth * 0.75f;
		tmpY = popBGHeight * 0.13f;
		
		yesBtn.transform.Translate(new Vector3(tmpX, tmpY, 0.0f));
		yesBtn.transform.parent = GUI.transform;		
		
		mouseTexMove.onUpAsButton = OnNo;
		
		tmpRect1 = new Rect[2];
		targetNum1 = new int[]{4,5};
		tmpRect1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs,targetNum1);	
		
		noBtn = GUI3DTextureBase.Instantiate(0,position,tmpRect1,textureImagePaths[targetNum1[0]],baseMaterial,gdata.m_ScaleGUI,mouseTexMove,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		noBtn.transform.Translate(new Vector3(-popBGWidth/2.0f,-popBGHeight/2.0f,0.0f));
		tmpX = popBGWidth * 0.25f;
		tmpY = popBGHeight * 0.13f;
		
		noBtn.transform.Translate(new Vector3(tmpX, tmpY, 0.0f));
		noBtn.transform.parent = GUI.transform;

		mouseTexMove.onDown = null;
		mouseTexMove.onUp = null;
		mouseTexMove.onExit = null;
		
		//移動
		initPosY = - (popBGHeight + gdata.m_screen_height)/2;
	}
	
	/// <summary>
	/// Needs InitView to have run, since it writes into explain0; ouid is kept for the request that
	/// OnYes sends.
	/// </summary>
	public void setInfo(int ouid, string oname) {
		this.ouid = ouid;
		this.oname = oname;
		
		string text = this.oname + "さんを\nブラックリストから外しますか？";
		explain0.GetComponent<GUI3DTextBase> ().ChangeText(text);
	}
	
	public int ouid;
	public string oname;
	
	/// <summary>
	/// Shows the loading indicator, resets the button face and sends ouid as a string; the reply
	/// arrives in getRequestBlackListUnRegister.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gdata = AppFunc.Instance().getGameData();
		AppUserData udata = AppFunc.Instance().getUserData();

		
		CommonFunc.Instance().debugLog("OnYes");

		Hashtable par = new Hashtable();
		par.Add("ouid",ouid.ToString() );
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("blacklist.unregister",par,getRequestBlackListUnRegister,false);
	}
	
	/// <summary>
	/// Plays the back sound, resets the face and starts the hide animation without contacting the
	/// server.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		gui.ChangeTexture(0);

		Hide();
		
		return;
	}
	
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
	/// Translate is relative, so the popup starts initPosY below its current position; Update
	/// resets that position to zero at the end of each hide.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);

		SetInitPosition();
		
		this.gameObject.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		
		// Rising moves 100 per frame: from -936.5, the tenth step reaches 63.5, which is above 0,
		// and Update then snaps the popup to rest.
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);

	}
	
	public void Hide()
	{		
		// Sets the same negative step that the end of the rise primes in moveY.
		AppGameData gdata = AppFunc.Instance().getGameData();
		// With m_screenGUIRect.height 1 the step is -500 per frame.
		moveY = -consMoveY*gdata.m_screenGUIRect.height* 5.0f;
		dirAnime = -1;
		isAnime = true;
	}
	
	public void SetInitPosition()
	{
		this.gameObject.transform.Translate(0,initPosY,0);
	}
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	/// <summary>
	/// Moves by moveY each frame while animating; direction 1 stops once y passes 0, and direction
	/// -1 stops once y reaches initPosY.
	/// </summary>
	void Update()
	{
		if(isAnime == true)
		{
			AppGameData gdata = AppFunc.Instance().getGameData();
			this.gameObject.transform.Translate(0,moveY,0);
			
			switch(dirAnime)
			{
			case 1:
				if(moveY > 0)
				{
					if(this.gameObject.transform.position.y > 0)
					{
						this.gameObject.transform.position = new Vector3(0,0,0);
						moveY = -consMoveY*gdata.m_screenGUIRect.height* 5.0f;
						isAnime = false;
					}
				}
				break;
				
			case -1:
				if(this.gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
					
					// Stores a positive step scaled by the GUI height; Rise overwrites it with
					// consMoveY before the next rise.
					moveY = consMoveY*gdata.m_screenGUIRect.height;
					
					isAnime = false;
					// Destroys the whole view, so the popup must be set active again before the
					// next Rise.
					setActive(false);
					CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive(false);
					
					// Resets the position so the next Rise translation starts from zero.
					this.gameObject.transform.position = new Vector3(0,0,0);
				}
				break;
			}
		}
	}
	
	public void getRequestBlackListUnRegister(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestBlackListUnRegister");
		
		// Returns here when serverRequestState rejects the result, leaving the loading indicator
		// as it is.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);

		// RESPONSECODE
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			IDictionary obj = (IDictionary)MiniJSON.Json.Deserialize (result.text);
			
			// Shows the indicator again; Update clears it when the hide animation reaches
			// initPosY.
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

			AppUserData udata = AppFunc.Instance().getUserData();

			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestBlackListUnRegister ok");
			
			Hide();
			
			// Returns the profile screen to its user-setting scene and shows a short white message
			// for 10.
			parentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
			
			AppManager.GetAppManager ().miniMesWnd.changeColor (Color.white);
			AppManager.GetAppManager ().miniMesWnd.ChangeExplain ("ブラックリスト登録を解除しました");
			AppManager.GetAppManager ().miniMesWnd.Rise (10);
		} else if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1) {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseButtonUpFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			
			//ユーザーを見つけることができないとき
			string str = "対象ユーザを見つけることはできませんでした";
			AppManager.GetAppManager().errorWnd.ChangeExplain (str);
			
			mouseButtonUpFunc.onUpAsButton = (GUI3DTextureBase gui)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				AppGameData gdata = AppFunc.Instance().getGameData();
				AppUserData udata = AppFunc.Instance().getUserData();
				
				CommonFunc.Instance ().changeScene("myHome", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseButtonUpFunc);
			
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
			
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseButtonUpFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string str = string.Empty;
			// Code 2 reports that the user is not registered, and any other code reports a general
			// unregister error; this button also hides the popup before changing scene.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 2:
				str = "このユーザは登録されいません";
				break;
			default:
				str = "ブラックリスト登録解除エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain (str);
			
			mouseButtonUpFunc.onUpAsButton = (GUI3DTextureBase gui)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide ();
				
				AppGameData gdata = AppFunc.Instance().getGameData();
				AppUserData udata = AppFunc.Instance().getUserData();
				
				CommonFunc.Instance ().changeScene("myHome", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseButtonUpFunc);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
