using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// ガチャ売却確認画面管理クラス.
/// </summary>
public class GachaSaleConfirm : MonoBehaviour {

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

	//ガチャ情報
	/// <summary>
	/// The index of the gift.
	/// </summary>
	public int giftIdx;					//Index

	/// <summary>
	/// The item identifier.
	/// </summary>
	public int itemId;

	//ガチャ製品情報
	/// <summary>
	/// The category.
	/// </summary>
	public ItemKind category;

	/// <summary>
	/// The rank.
	/// </summary>
	public CropRankEnum rank;

	//作物情報
	/// <summary>
	/// The item number.
	/// </summary>
	public int itemNum;

	/// <summary>
	/// The sale number.
	/// </summary>
	public int saleNum;

	/// <summary>
	/// The price.
	/// </summary>
	public int price;

	/// <summary>
	/// The name of the item.
	/// </summary>
	public string itemName;					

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
	/// The kind.
	/// </summary>
	public int kind;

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
	/// Gets a value indicating whether this <see cref="GachaSaleConfirm"/> is anime.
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
	public static GachaSaleConfirm Instantiate(GachaBase parent)
	{
		// Creates the host object under the parent so it is destroyed with it. Init leaves it
		// inactive until setActive(true) builds the view.
		GameObject saleConfirm 		= new GameObject("GachaSaleConfirm");
		saleConfirm.transform.parent 	= parent.transform;
		saleConfirm.AddComponent<GachaSaleConfirm>();
		saleConfirm.GetComponent<GachaSaleConfirm>().Init(parent);
		return saleConfirm.GetComponent<GachaSaleConfirm>();
	}

	/// <summary>
	/// Init the specified parent.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void Init(GachaBase parent)
	{
		// 親の設定
		parentBase = parent;
		// Speed of the slide animation per frame, in the same units as transform positions. Rise
		// and Update also use it to refill moveY.
		consMoveY = 100.0f;
		
		//ポップアップのサイズを変更
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		//ポップアップの背景の配列を初期化
		popBGs = new List<GameObject>();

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
		
		// setActive(false) destroys the same three objects again and also the GUI tree. This means
		// teardown on destroy and on hide follow one path.
		setActive(false);
	}

	/// <summary>
	/// すべてのオブジェクトをアクティブにする
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void setActive(bool isActive) {
		// Deactivating first stops Update from moving the popup while its children are being
		// destroyed.
		gameObject.SetActive(isActive);
		if (!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);

			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);


			// Both branches hide the short menu. The result popup re-shows it on close, but the
			// confirm popup does not, because the result popup follows it.
			parentBase.shortMenu.shortMenuActive(false,false);
			
		} else {
			// Builds a fresh GUI tree on every activation, since the inactive branch destroys the
			// previous one.
			InitView();
			
			// Frees the source textures loaded and then released inside InitView, now that only
			// the packed atlas refers to them.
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
		
		// Index positions here are the contract for every getGUI3DRectArray call below. Entry 0 is
		// the null backdrop, entry 1 is the curtain, entries 3 and 4 are the OK up/down pair, and
		// entries 5 and 6 are the cancel up/down pair. Reordering this list breaks those picks.
		textureImagePaths = new string[]{
			"Image/null",                       //0x0
			"Image/black_alpha",                //1x1
			"Image/null",                       //1x1
			"Image/GUI/Button/button_022_0",    //1x1
			"Image/GUI/Button/button_022_1",    //1x1
			"Image/GUI/Button/button_023_0",    //1x1
			"Image/GUI/Button/button_023_1",    //1x1
			"Image/GUI/Parts/parts_002",        //1x1
			"Image/GUI/Parts/parts_003"         //1x1
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0, 0);
		// Packs all sources into one atlas of at most 4096 with 1 px padding. rectUVs[i] matches
		// textureImagePaths[i], so every quad can share baseMaterial.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// 合成されたテクスチャを共通使用するTexture2D
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1, 1, 1, 1);
		
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		// The per-image textures are dropped once packed. The later UnloadUnusedAssets call can
		// then release them.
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
		// A zero-filled array selects atlas entry 0 for the invisible backdrop quad.
		int[] npNum   = new int[1];
		npRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, npNum);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 5), npRect, textureImagePaths[npNum[0]], baseMaterial, appData.m_ScaleGUI, OnTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial is the renderer's shared instance, so later quads and teardown
		// use the same material object.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		//カーテン（default）を設定（使用しない場合でもない場合もなんらかで必要）
		Rect[] curtainRect = new Rect[1];
		int[] curtainNum   = { 1 };
		curtainRect        = CommonFunc.Instance().getGUI3DRectArray(rectUVs, curtainNum);
		CurtainDefault3D   = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), curtainRect, textureImagePaths[curtainNum[0]], baseMaterial, appData.m_ScaleGUI, OnTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// The curtain sits just behind the popup depth, with a 0.00001 offset, so it covers the
		// scene without hiding the window.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		
		int fontsizeTitle   = 60;

		//タイトルメッセージ
		pos = new Vector3(0, 0, 0);
		string displayText;
		displayText = "−売却確認−";
		title= GUI3DTextBase.Instantiate(0, displayText, pos, TextAnchor.MiddleCenter, 
		                                 TextAlignment.Center, fontsizeTitle, 
		                                 Color.black, OnText);
		title.transform.position = parentPopBG.transform.position;
		// Moves the origin from the window centre to its lower-left corner. The following
		// Translate then places the element by fractions of the window size, for example 0.5 and
		// 0.9 means centred near the top.
		title.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float titlePosX = popBGWidth * 0.5f;
		float titlePosY = popBGHeight * 0.9f;
		title.transform.Translate(new Vector3(titlePosX, titlePosY, 0));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so the label does not take taps meant
		// for the buttons.
		title.layer = 2;
		title.transform.parent = GUI.transform;
		baseTextMaterial  = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		int fontsize = 56;
		//説明メッセージ
		pos = new Vector3(0, 0, 0);
		// Placeholder text. setInfo replaces it with the real count before the popup is shown.
		displayText = "○○個のアイテムを\nすべて売りますか？";
		explainObj = GUI3DTextBase.Instantiate(0, displayText, pos, TextAnchor.UpperCenter, 
		                                 TextAlignment.Center, fontsize, 
		                                 Color.black, OnText);
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float explainPosX = popBGWidth * 0.5f;
		float explainPosY = popBGHeight * 0.55f;
		explainObj.transform.Translate(new Vector3(explainPosX, explainPosY, 0));
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;

		// OnTex is a single delegate object shared by every quad. onUpAsButton is reassigned
		// before each button is created, so each button must be instantiated right after its own
		// handler is set.
		OnTex.onDown		= OnBtnDown;
		OnTex.onUp         = OnBtnUp;
		OnTex.onExit        = OnBtnExit;

		//キャンセルボタン
		OnTex.onUpAsButton = OnNo;
		Rect[] cancelRect    = new Rect[2];
		int[] cancelNum      = { 5 , 6 };
		cancelRect           = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cancelNum);
		noBtn              = GUI3DTextureBase.Instantiate(0, pos, cancelRect, textureImagePaths[cancelNum[0]], baseMaterial, appData.m_ScaleGUI, OnTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float rejectPosX = popBGWidth * 0.25f;
		float rejectPosY = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(rejectPosX, rejectPosY, 0));
		noBtn.transform.parent = GUI.transform;

		//ＯＫボタン
		OnTex.onUpAsButton = OnYes;
		Rect[] okRect    = new Rect[2];
		int[] okNum      = { 3 , 4 };
		okRect           = CommonFunc.Instance().getGUI3DRectArray(rectUVs, okNum);
		yesBtn           = GUI3DTextureBase.Instantiate(0, pos, okRect, textureImagePaths[okNum[0]], baseMaterial, appData.m_ScaleGUI, OnTex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float yesPosX = popBGWidth * 0.75f;
		float yesPosY = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(yesPosX, yesPosY, 0));
		yesBtn.transform.parent = GUI.transform;
		
		// Starting Y for the slide-in: half the popup plus half the screen below centre, which
		// puts it just off the bottom edge.
		initPosY = -(popBGHeight + appData.m_screen_height)/2 ;
		
	}

	/// <summary>
	/// Sets the info.
	/// </summary>
	/// <param name="num">Number.</param>
	public void setInfo(int num, int kind)
	{
		// Stored kind is sent as the "sell" parameter when the player confirms.
		this.kind = kind;
		

		string str = string.Empty;
		

		str = num + "個のアイテムを\n売りますか？";

		// Shows the word "all" only for more than one item. A count of 0 or 1 gets the singular
		// wording.
		if (num > 1) {
			str = num + "個のアイテムを\nすべて売りますか？";
		}
		explainObj.GetComponent<GUI3DTextBase>().ChangeText(str);

	}

	/// <summary>
	/// Ons the yes.
	/// </summary>
	/// <param name="gui">GU.</param>
	public void OnYes(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		// The indicator stays on until the popup closes or another screen turns it off. The commit
		// callback belongs to gachaResult, not to this popup.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// Resets the pressed texture, because onUp may not fire once the handler starts the
		// request.
		gui.ChangeTexture(0);

		AppGameData appData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("OnYes");
		CommonFunc.Instance().debugLog("OnSale");
		Hashtable hashtable = new Hashtable();
		hashtable.Add("sell",kind.ToString());
		
		// The callback given is the result screen's handler, so the server reply is processed
		// there rather than here.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("gacha.commit", hashtable, parentBase.gachaResult.getRequestGachaCommit, false);

	}

	/// <summary>
	/// Ons the no.
	/// </summary>
	/// <param name="gui">GU.</param>
	public void OnNo(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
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
		// The position is set before activation so the first visible frame is already off-screen
		// below.
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// Rise resets moveY to a positive speed, because the previous show or hide leaves it at
		// another value.
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}


	//一連の流れの中で使用
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide() {
		// Hide turns a still positive moveY downward. After the slide-in finishes, moveY is the
		// negative value set in Update, so the popup slides down.
		moveY = -Mathf.Abs(moveY);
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
				if(moveY > 0) {
					// Stops at the first frame above 0 and snaps to exactly 0, so any overshoot
					// from the last step is removed.
					if (gameObject.transform.position.y > 0) {
						gameObject.transform.position = new Vector3(0,0,0);
						// Readies a fast downward speed, five times the rise rate scaled by the
						// GUI height, for the next Hide.
						moveY = -consMoveY * appData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
				
				//アニメーションの内容　ENDエリア
			case -1:
				// Compares in world space. This works because the slide-in started from initPosY
				// with the popup at the origin.
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * appData.m_screenGUIRect.height;
					isAnime = false;

					// setActive(false) destroys the GUI, including the curtain. The later curtain
					// and gameObject calls act on an object already scheduled for destruction in
					// the same frame.
					setActive(false);

					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);
					// Moves back to the origin so the next Rise offsets from 0 again, not from
					// initPosY.
					gameObject.transform.position = new Vector3(0,0,0);
				}
				break;
			}
		}
	}
}
