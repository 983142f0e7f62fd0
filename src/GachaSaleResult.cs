using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ガチャ売却結果管理クラス.
/// </summary>
public class GachaSaleResult : MonoBehaviour {

	/// <summary>
	/// ポップアップの背景ナルオブジェクト.
	/// </summary>
	public GameObject nullpopBG;

	/// <summary>
	/// ポップアップの背景のオブジェクト格納用リスト
	/// </summary>
	public List<GameObject> popBGs;

	/// <summary>
	/// ポップアップ背景.
	/// </summary>
	public GameObject parentPopBG;

	/// <summary>
	/// ポップアップの背景に貼る画像のマテリアル.
	/// </summary>
	public Material matPopBG;

	/// <summary>
	/// ポップアップ背景の横サイズ
	/// </summary>
	public float popBGWidth = 0.47535f;

	/// <summary>
	/// ポップアップ背景の縦サイズ
	/// </summary>
	public float popBGHeight = 0.87291f;

	/// <summary>
	/// 初回のみメモリを確保するフラグ.
	/// </summary>
	public bool initCreateFlag = true;


	//ガチャ実施後情報
	//抽選情報(ガチャの内容（mテーブル）/ガチャのステップ回数/OFF)
	/// <summary>
	/// The gacha info.
	/// </summary>
	public GachaInfo gachaInfo;

	//獲得アイテム情報
	/// <summary>
	/// The product info.
	/// </summary>
	public GachaProductInfo productInfo;		//獲得アイテム情報

	//ステップ情報
	/// <summary>
	/// The step data.
	/// </summary>
	public GachaStepData stepData;				//ステップ情報　再開時に使用

	//出荷券利用の可否
	/// <summary>
	/// The ticket flag.
	/// </summary>
	public bool ticketFlag;		//出荷券利用の可否

	/// <summary>
	/// The result info list.
	/// </summary>
	public List<GachaResultInfo> resultInfoList;			//ガチャ結果リスト

	/// <summary>
	/// The cons move y.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// The texture image paths.
	/// </summary>
	public string[] textureImagePaths;

	/// <summary>
	/// The tex base.
	/// </summary>
	public Texture2D[] texBase;

	/// <summary>
	/// The tex main.
	/// </summary>
	public Texture2D texMain;
	
	/// <summary>
	/// The rect Us.
	/// </summary>
	public Rect[] rectUVs;
	
	/// <summary>
	/// The base material.
	/// </summary>
	public Material baseMaterial;       // Base Material

	/// <summary>
	/// The base text material.
	/// </summary>
	public Material baseTextMaterial;       // Base Text Material

	/// <summary>
	/// Gets the parent base.
	/// </summary>
	/// <value>The parent base.</value>
	public GachaBase parentBase {
		get;
		private set;
	}

	/// <summary>
	/// Gets the GUI.
	/// </summary>
	/// <value>The GU.</value>
	public GameObject GUI {
		get;
		private set;
	}

	/// <summary>
	/// Gets the yes button.
	/// </summary>
	/// <value>The yes button.</value>
	public GameObject yesBtn {
		get;
		private set;
	}

	/// <summary>
	/// Gets the no button.
	/// </summary>
	/// <value>The no button.</value>
	public GameObject noBtn {
		get;
		private set;
	}

	/// <summary>
	/// Gets the explain object.
	/// </summary>
	/// <value>The explain object.</value>
	public GameObject explainObj {
		get;
		private set;
	}

	/// <summary>
	/// Gets the title.
	/// </summary>
	/// <value>The title.</value>
	public GameObject title {
		get;
		private set;
	}

	/// <summary>
	/// Gets the sum object.
	/// </summary>
	/// <value>The sum object.</value>
	public GameObject sumObj {
		get;
		private set;
	}

	/// <summary>
	/// Gets the name of the sold.
	/// </summary>
	/// <value>The name of the sold.</value>
	public GameObject soldName {
		get;
		private set;
	}

	/// <summary>
	/// Gets the name of the unsold.
	/// </summary>
	/// <value>The name of the unsold.</value>
	public GameObject unsoldName {
		get;
		private set;
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GachaSaleResult"/> is anime.
	/// </summary>
	/// <value><c>true</c> if is anime; otherwise, <c>false</c>.</value>
	public bool isAnime {
		get;
		private set;
	}

	/// <summary>
	/// Gets the dir anim.
	/// </summary>
	/// <value>The dir anim.</value>
	public int dirAnime {
		get;
		private set;
	}

	/// <summary>
	/// Gets the move y.
	/// </summary>
	/// <value>The move y.</value>
	public float moveY {
		get;
		private set;
	}

	/// <summary>
	/// Gets the init position y.
	/// </summary>
	/// <value>The init position y.</value>
	public float initPosY {
		get;
		private set;
	}

	/// <summary>
	/// Gets the curtain default3 d.
	/// </summary>
	/// <value>The curtain default3 d.</value>
	public GameObject CurtainDefault3D {
		get;
		private set;
	}

	/// <summary>
	/// Instantiate the specified parent.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public static GachaSaleResult Instantiate(GachaBase parent)
	{
		// Creates the host object under the parent so it is destroyed with it. Init leaves it
		// inactive until setActive(true).
		GameObject saleResult 		= new GameObject("GachaSaleResult");
		saleResult.transform.parent 	= parent.transform;
		saleResult.AddComponent<GachaSaleResult>();
		saleResult.GetComponent<GachaSaleResult>().Init(parent);
		return saleResult.GetComponent<GachaSaleResult>();
	}

	/// <summary>
	/// Init the specified parent.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void Init(GachaBase parent)
	{
		// 親の設定
		parentBase = parent;
		consMoveY = 100.0f;
		
		//ポップアップのサイズを変更
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		// The fraction defaults are scaled by the screen rect only here. Calling Init twice would
		// compound them.
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		//ポップアップの背景の配列を初期化
		popBGs = new List<GameObject>();

		//結果情報を初期化
		resultInfoList = new List<GachaResultInfo>();

		AppGameData		appData 	= AppFunc.Instance().getGameData();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		setActive(false);
	}


	/// <summary>
	/// すべてのオブジェクトをアクティブにする
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		if (!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);

			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);


			// Unlike the confirm popup, closing this one turns the short menu back on, because it
			// is the last step before returning to the draw list.
			parentBase.shortMenu.shortMenuActive(true,false);

		} else {
			InitView();
			
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false,false);
		}
	}

	/// <summary>
	/// Inits the view.
	/// </summary>
	public void InitView()
	{
		AppGameData 	appData 	= AppFunc.Instance().getGameData();
		AppUserData 	userData 	= AppFunc.Instance().getUserData();

		//ガチャ
		GUIDefine.OnMouseDelegate<GUI3DTextBase> OnText      	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnTex       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 pos;

		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		
		// Index contract for the picks below. Entry 0 is the null backdrop, entry 1 is the
		// curtain, entries 2 and 3 are the hidden yes pair, and entries 4 and 5 are the close
		// button pair. Reordering this list breaks those picks.
		textureImagePaths = new string[]{
			"Image/null",                               //0x0
			"Image/black_alpha",                        //1x1
			"Image/GUI/Button/button_022_0",            //1x1
			"Image/GUI/Button/button_022_1",            //1x1
			"Image/GUI/Button/button_193_0",            //1x1
			"Image/GUI/Button/button_193_1"             //1x1
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0, 0);
		// One atlas of at most 4096 with 1 px padding. rectUVs[i] matches textureImagePaths[i].
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// 合成されたテクスチャを共通使用するTexture2D
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1, 1, 1, 1);
		
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();

		AppTextureData texData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(
			texData.popPath["window_008"], 
			texData.popTexture["window_008"],
			popBGWidth,popBGHeight, 
			0,1,
			popBGs,
			texData.popRcUvs["window_008"],
			parentPopBG, appData.m_ScaleGUI,
			matPopBG, FilterMode.Bilinear, false,
			OnTex
			);
		
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5));
		
		//ナルオブジェクトをボタンとして配置
		Rect[] npRect = new Rect[1];
		int[] npNum   = new int[1];
		npRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, npNum);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 5), npRect, textureImagePaths[npNum[0]], baseMaterial, appData.m_ScaleGUI, OnTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;
		// baseMaterial now points at the renderer's shared material, so later quads and teardown
		// use that object.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		//カーテン（default）を設定（使用しない場合でもない場合もなんらかで必要）
		Rect[] curtainRect = new Rect[1];
		int[] curtainNum   = { 1 };
		curtainRect        = CommonFunc.Instance().getGUI3DRectArray(rectUVs, curtainNum);
		CurtainDefault3D   = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), curtainRect, textureImagePaths[curtainNum[0]], baseMaterial, appData.m_ScaleGUI, OnTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// The curtain sits just behind the window depth, so it covers the scene but stays under
		// the popup.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		
		int fontsizeTitle   = 60;

		//タイトルメッセージ
		pos = new Vector3(0, 0, 0);
		string displayText;
		displayText = "−売却結果−";
		title= GUI3DTextBase.Instantiate(0, displayText, pos, TextAnchor.MiddleCenter, 
		                                 TextAlignment.Center, fontsizeTitle, 
		                                 Color.black, OnText);
		title.transform.position = parentPopBG.transform.position;
		// Shifts to the window's lower-left corner so the next Translate can use fractions of its
		// size. This title sits at 0.92 of the height.
		title.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float titlePosX = popBGWidth * 0.5f;
		float titlePosY = popBGHeight * 0.92f;
		title.transform.Translate(new Vector3(titlePosX, titlePosY, 0));
		// Layer 2 is Ignore Raycast, so text labels never catch taps meant for the buttons.
		title.layer = 2;
		title.transform.parent = GUI.transform;
		baseTextMaterial  = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		
		int fontsize = 52;
		//説明メッセージ
		pos = new Vector3(0, 0, 0);
		displayText = "売却個数";
		sumObj = GUI3DTextBase.Instantiate(0, displayText, pos, TextAnchor.MiddleCenter, 
		                                   TextAlignment.Center, fontsize, 
		                                   Color.black, OnText, baseTextMaterial);
		sumObj.transform.position = parentPopBG.transform.position;
		sumObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float pos1X = popBGWidth * 0.5f;
		float pos1Y = popBGHeight * 0.8f;
		sumObj.transform.Translate(new Vector3(pos1X, pos1Y, 0));
		sumObj.layer = 2;
		sumObj.transform.parent = GUI.transform;


		fontsize = 52;
		//売却価格
		pos = new Vector3(0, 0, 0);
		displayText = "売却価格";
		soldName = GUI3DTextBase.Instantiate(0, displayText, pos, TextAnchor.MiddleCenter, 
		                                     TextAlignment.Center, fontsize, 
		                                     Color.black, OnText, baseTextMaterial);
		soldName.transform.position = parentPopBG.transform.position;
		soldName.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float pos2X = popBGWidth * 0.5f;
		float pos2Y = popBGHeight * 0.65f;
		soldName.transform.Translate(new Vector3(pos2X, pos2Y, 0));
		soldName.layer = 2;
		soldName.transform.parent = GUI.transform;


		fontsize = 52;
		//売却できなかった個数
		pos = new Vector3(0, 0, 0);
		displayText = "売れなかった個数";
		unsoldName = GUI3DTextBase.Instantiate(0, displayText, pos, TextAnchor.MiddleCenter, 
		                                       TextAlignment.Center, fontsize, 
		                                       Color.black, OnText, baseTextMaterial);
		unsoldName.transform.position = parentPopBG.transform.position;
		unsoldName.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float pos3X = popBGWidth * 0.5f;
		float pos3Y = popBGHeight * 0.5f;
		unsoldName.transform.Translate(new Vector3(pos3X, pos3Y, 0));
		unsoldName.layer = 2;
		unsoldName.transform.parent = GUI.transform;
		
		
		fontsize = 48;
		pos = new Vector3(0, 0, 0);
		displayText = "以上の結果となりました";
		explainObj = GUI3DTextBase.Instantiate(0, displayText, pos, TextAnchor.MiddleCenter, 
		                                       TextAlignment.Center, fontsize, 
		                                       Color.black, OnText, baseTextMaterial);
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float explainPosX = popBGWidth * 0.5f;
		float explainPosY = popBGHeight * 0.3f;
		explainObj.transform.Translate(new Vector3(explainPosX, explainPosY, 0));
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;
		
		// One delegate object is shared by all quads. onUpAsButton must be set right before each
		// button is instantiated.
		OnTex.onDown		= OnBtnDown;
		OnTex.onUp         = OnBtnUp;
		OnTex.onExit        = OnBtnExit;
		

		//決定確認yes の場合
		OnTex.onUpAsButton = OnYes;
		Rect[] yesRect    = new Rect[2];
		int[] yesNum      = { 2 , 3 };
		yesRect          = CommonFunc.Instance().getGUI3DRectArray(rectUVs, yesNum);
		yesBtn           = GUI3DTextureBase.Instantiate(0, pos, yesRect, textureImagePaths[yesNum[0]], baseMaterial, appData.m_ScaleGUI, OnTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float yesPosX = popBGWidth * 0.75f;
		float yesPosY = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(yesPosX, yesPosY, 0));
		yesBtn.transform.parent = GUI.transform;
		// The yes button is built but kept hidden. Only the single close button, placed at the
		// centre, is shown.
		yesBtn.SetActive(false);


		//決定or決定確認no
		OnTex.onUpAsButton = OnNo;
		Rect[] rejectRect    = new Rect[2];
		int[] rejectNum      = { 4 , 5 };
		rejectRect           = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rejectNum);
		noBtn              = GUI3DTextureBase.Instantiate(0, pos, rejectRect, textureImagePaths[rejectNum[0]], baseMaterial, appData.m_ScaleGUI, OnTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float rejectPosX = popBGWidth * 0.5f;
		float rejectPosY = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(rejectPosX, rejectPosY, 0));
		noBtn.transform.parent = GUI.transform;
		
		// Slide-in start: half the popup plus half the screen below centre, just off-screen.
		initPosY = -(popBGHeight + appData.m_screen_height)/2 ;
		
	}

	/// <summary>
	/// Ons the yes.
	/// </summary>
	/// <param name="gui">GU.</param>
	public void OnYes(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		// The yes button is hidden in InitView, so this handler has no effect beyond the sound and
		// texture reset unless the button is shown.
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Ons the no.
	/// </summary>
	/// <param name="gui">GU.</param>
	public void OnNo(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
		// Hide only starts the slide-out animation. The result screen and the main draw list
		// switch at once, while this popup keeps sliding away on top.
		parentBase.gachaResult.setActive(false);
		// ガチャメイン画面に設定する
		parentBase.gachaMain.setActive(true);
		// The scene is set after activation, because setActive(true) may rebuild the main screen
		// and reset its state.
		parentBase.gachaMain.scene = GachaMain.Scene.SetList;
	}


	/// <summary>
	/// Sets the info.
	/// </summary>
	/// <param name="sum">Sum.</param>
	/// <param name="sold">Sold.</param>
	/// <param name="unsold">Unsold.</param>
	public void setInfo(int sum, int sold,int unsold)
	{
		string str = string.Empty;
		

		// 売却個数
		str = "売却個数" + " : " + sold + "個";
		sumObj.GetComponent<GUI3DTextBase>().ChangeText(str);


		// 売却金額
		str = "売却価格" + " : " + sum + "マリー";
		soldName.GetComponent<GUI3DTextBase>().ChangeText(str);


		// 売れなかった個数
		str = "売れなかった個数" + " : " + unsold + "個";
		unsoldName.GetComponent<GUI3DTextBase>().ChangeText(str);

	}

	/// <summary>
	/// 共通のGUIのクリックのdown
	/// </summary>
	/// <param name="gui">GU.</param>
	public void OnBtnDown(GUI3DTextureBase gui) { 
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// 共通クリックのup
	/// </summary>
	/// <param name="gui">GU.</param>
	public void OnBtnUp(GUI3DTextureBase gui) { 
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// 共通クリックのexit
	/// </summary>
	/// <param name="gui">GU.</param>
	public void OnBtnExit(GUI3DTextureBase gui) { 
		gui.ChangeTexture(0);
	}


	//一連の流れの中で使用
	/// <summary>
	/// Rise this instance.
	/// </summary>
	public void Rise() {
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
		// Unlike the confirm popup, this one also hides the server indicator object, because it
		// opens after the server reply.
		AppManager.GetAppManager().loadAndServerObjActive(false);
	}


	//一連の流れの中で使用
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide() {
		if(moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}

	/// <summary>
	/// Sets the initial position.
	/// </summary>
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0, initPosY, 0);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		//画面遷移アニメーション
		if (isAnime) {
			AppGameData		appData 	= AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0, moveY, 0);
			
			switch (dirAnime) {
				//アニメーションの内容　STARTエリア
			case 1:
				// moveY can be positive only on the slide-in, because Rise sets it. This guard
				// stops the stop check from firing while moving the other way.
				if(moveY > 0) {
					if (gameObject.transform.position.y > 0) {
						gameObject.transform.position = new Vector3(0,0,0);
						// Readies a fast downward speed, five times the rise rate scaled by the
						// GUI height, for the OnNo slide-out.
						moveY = -consMoveY * appData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
				
				//アニメーションの内容　ENDエリア
			case -1:
				// initPosY is the off-screen bottom, so the popup is torn down once it has fully
				// left view.
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * appData.m_screenGUIRect.height;
					isAnime = false;

					// Here the curtain is hidden before setActive(false) destroys it, which is the
					// reverse of the confirm popup.
					CurtainDefault3D.SetActive(false);
					setActive(false);
					gameObject.SetActive(false);
					// Moves back to the origin so the next SetInitPosition offsets from 0.
					gameObject.transform.position = new Vector3(0,0,0);
				}
				break;
			}
		}
	}
}
