/*
 * Shows the "warehouse full, cannot buy" popup on top of the shop, with one button that opens the
 * warehouse at home and one that returns to the goods list. Instantiate and Init create the
 * inactive object; setActive(true) builds every GUI piece through InitView, and setActive(false)
 * destroys them again. Rise and Hide only set the slide direction and speed; Update moves the
 * object each frame and, once it is fully hidden, calls setActive(false). So setActive(true) must
 * run before Rise, because Rise uses the curtain that InitView creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopGoodsBuyError : MonoBehaviour {

	public GameObject GUI		{ get; private set; }
	public ShopBase parentBase	{ get; private set; }
	public GameObject nullpopBG;
	public List<GameObject> popBGs;

	public GameObject moveBtn0 { get; private set; }
	public GameObject moveBtn1 { get; private set; }

	/// <summary>
	/// Starts as a fraction of the screen; Init multiplies it by the screen width, e.g. 0.47535 ×
	/// 1080 = 513.4 units.
	/// </summary>
	public float popBGWidth = 475.35f / 1000.0f;
	public float popBGHeight = 872.91f / 1000.0f;

	public GameObject explainText0 { get; private set; }
	public GameObject explainText1 { get; private set; }

	public GameObject parentPopBG;
	
	public bool initCreateFlag = true;
	public Material matPopBG;

	public bool isAnime        { get; private set; }
	public int  dirAnime       { get; private set; }
	public float moveY         { get; private set; }
	/// <summary>
	/// Speed used when rising; hiding uses a negative multiple of it.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Y offset at which the popup sits fully below the screen; computed at the end of InitView.
	/// </summary>
	public float initPosY       { get; private set; }
	public GameObject CurtainDefault3D { get; private set; }

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public int shopId;

	/// <summary>
	/// Attaches the new object under the shop, so it moves with the shop's transform and is
	/// destroyed with it.
	/// </summary>
	public static ShopGoodsBuyError Instantiate(ShopBase parent){
		GameObject obj = new GameObject("ShopGoodsBuyError");

		obj.transform.parent = parent.transform;
		obj.AddComponent<ShopGoodsBuyError> ();
		obj.GetComponent<ShopGoodsBuyError> ().Init (parent);
		return obj.GetComponent<ShopGoodsBuyError> ();
	}

	/// <summary>
	/// Call only once: a second call would multiply popBGWidth and popBGHeight by the screen size
	/// again.
	/// </summary>
	public void Init(ShopBase parent){
		parentBase = parent;
		consMoveY = 100.0f;
		popBGWidth  = popBGWidth  * AppFunc.Instance ().getGameData ().m_screenRect.width; 
		popBGHeight = popBGHeight * AppFunc.Instance ().getGameData ().m_screenRect.height; 
		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// The object stays inactive, and Update does not run, until setActive(true).
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Frees the same GPU objects as setActive(false), which is also called and frees the rest and
	/// restores the short menu.
	/// </summary>
	public void OnDestroy() {
		//textureはDestroyしてUnloadする必要あってもcacheが残っているらしい…
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);

		setActive (false);
	}
	//==============================================
	//表示・非表示
	//==============================================
	public void setActive(bool isActive){
		this.gameObject.SetActive(isActive);

		if(!isActive){
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy (parentPopBG);
			Destroy (matPopBG);
			Destroy (GUI);
			Destroy(CurtainDefault3D);
			// short menu
			parentBase.shortMenu.shortMenuActive(true, false);
		}else{
			// Rebuilds from scratch; calling true twice in a row would create a second GUI tree
			// and lose the references to the first.
			InitView();
			// Runs after InitView has dropped its references to the source textures, so those
			// loaded images can be unloaded.
			Resources.UnloadUnusedAssets ();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			// short menu
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}

	/// <summary>
	/// Creates the popup background, a hidden dummy sprite, a full-screen curtain, two text labels
	/// and two buttons, all under GUI. Positions are measured from the popup's lower-left corner.
	/// </summary>
	public void InitView(){
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> labelOnMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnOnClick = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 explainPos = new Vector3(0.0f, 0.0f, 0.0f);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		//==============================================
		//ポップアップ生成
		//==============================================
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;


		//==============================================
		//テクスチャパック
		//==============================================
		initCreateFlag = false;
		
		// The index of each path is its key in rectUVs: 0 dummy, 1 curtain, 2–3 first button, 4–5
		// second button.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			
			"Image/GUI/Button/button_092_0",
			"Image/GUI/Button/button_092_1",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i=0;i<textureImagePaths.Length;i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// Zero-size placeholder; PackTextures resizes it to fit all six images.
		texMain = new Texture2D(0,0);
		
		// Packs with 1 pixel of padding into at most 4096×4096; the returned UV rects follow the
		// order of texBase.
		rectUVs = texMain.PackTextures(texBase,1,4096, false);
		
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ") );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Clears the references to the loaded images so the UnloadUnusedAssets call in setActive
		// can free them.
		for (int i=0;i<textureImagePaths.Length;i++) {
			texBase[i] = null;
		}
		System.GC.Collect();
		//==============================================
		//テクスチャパック＞＞＞ここまで
		//==============================================
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// popbackgroundを生成
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// At this point btnOnClick has no handlers yet; they are assigned further down on the same
		// object.
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 0,
		                                            1.0f, popBGs, textureData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG,
		                                            FilterMode.Bilinear, false, btnOnClick);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

		//==============================================
		//DUMMYボタン
		//==============================================
		Rect[] gui3DRectArray = new Rect[1];
		int[] rectUVKeys = new int[1];
		
		rectUVKeys[0] = 0;
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rectUVKeys);
		
		// The dummy is created and kept inactive; its renderer's material replaces baseMaterial
		// for the rest of the method.
		this.nullpopBG = GUI3DTextureBase.Instantiate( 
		                                              0,
		                                              new Vector3(0.0f, 0.0f, 5.0f),
		                                              gui3DRectArray, //ボタンのtexRcUVを作っておく
		                                              textureImagePaths[rectUVKeys[0]],
		                                              this.baseMaterial, gameData.m_ScaleGUI, btnOnClick,
		                                              GUIDefine.GUIAnchor.MiddleCenter, false, -1
		                                              );
		
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		nullpopBG.SetActive(false);
		//==============================================
		//DUMMYボタン＞ここまで
		//==============================================
		//==============================================
		//カーテン
		//==============================================
		gui3DRectArray = new Rect[1];
		rectUVKeys = new int[]{1};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rectUVKeys);
		
		
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
		                                                    0,
		                                                    new Vector3(0.0f, 0.0f, 0.0f),
		                                                    gui3DRectArray, //ボタンのtexRcUVを作っておく
		                                                    textureImagePaths[rectUVKeys[0]],
		                                                    this.baseMaterial, gameData.m_ScaleGUI, btnOnClick,
		                                                    GUIDefine.GUIAnchor.MiddleCenter, false, -1
		                                                    );

		// Sets the curtain's z a hair larger than the popup background's, and the text's z below
		// is a hair smaller, so they do not share a depth.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		
		// Stretched to the size given by getScreenCurtain; it stays hidden until Rise.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		
		CurtainDefault3D.SetActive(false);
		//==============================================
		//カーテン＞＞＞ここまで
		//==============================================

		explainPos = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		
		string strText = "倉庫がいっぱいで\n購入できません!";
		this.explainText0 = GUI3DTextBase.Instantiate(0, strText, explainPos,
		                                              TextAnchor.MiddleCenter, TextAlignment.Center, //anchor, alignment
		                                              56, Color.black, labelOnMouse, null); //textSize,color
		
		// Moves the label to the lower-left corner, then by (0.5w, 0.8h), for a net offset of (0,
		// +0.3h) from the centre.
		this.explainText0.transform.Translate (new Vector3 (-popBGWidth / 2, -popBGHeight / 2, 0));
		float exPosX = (float)popBGWidth * 0.5f;
		float exPosY = (float)popBGHeight * 0.8f;
		this.explainText0.transform.Translate(exPosX, exPosY, 0);
		// Layer 2 is Unity's Ignore Raycast layer, so the labels do not take touches meant for the
		// buttons.
		this.explainText0.layer = 2;		
		this.explainText0.transform.parent = GUI.transform;
		
		// Reused by the second label and destroyed in setActive(false).
		baseTextMaterial = explainText0.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		strText = "購入したい場合は、\n倉庫にいって持ち物を\n売却するか\n倉庫拡張をしてください";
		// Passes 90% of the popup width as the line-width limit for size 56 text.
		strText = CommonFunc.Instance().setAutomaticCarrierReturn3D(strText, 56, (int)((float)popBGWidth * 0.9f));
		this.explainText1 = GUI3DTextBase.Instantiate(0, strText, explainPos,
		                                              TextAnchor.MiddleCenter, TextAlignment.Center, //anchor, alignment
		                                              56, Color.black, labelOnMouse, baseTextMaterial); //textSize,color
		
		// Net offset is (0, 0), so this label is centred on the popup.
		this.explainText1.transform.Translate (new Vector3 (-popBGWidth / 2, -popBGHeight / 2, 0));
		exPosX = (float)popBGWidth * 0.5f;
		exPosY = (float)popBGHeight * 0.5f;
		this.explainText1.transform.Translate(exPosX, exPosY, 0);
		this.explainText1.layer = 2;		
		this.explainText1.transform.parent = GUI.transform;
		//==============================================
		//ロジックボタン
		//==============================================
		//ボタンにもハンドラを設定
		btnOnClick.onDown = OnBtnDown;
		btnOnClick.onUp = OnBtnUp;
		btnOnClick.onExit = OnBtnExit;
		
		//はい
		btnOnClick.onUpAsButton = OnHome;
		gui3DRectArray = new Rect[2];
		rectUVKeys = new int[2];
		// Two rects per button: ChangeTexture(1) is used while it is pressed and ChangeTexture(0)
		// otherwise.
		rectUVKeys[0] = 2;
		rectUVKeys[1] = 3;
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rectUVKeys);
		
		this.moveBtn0 = GUI3DTextureBase.Instantiate( 
		                                              0,
		                                              explainPos,
		                                              gui3DRectArray, //ボタンのtexRcUVを作っておく
		                                              textureImagePaths[rectUVKeys[0]],
		                                              this.baseMaterial, gameData.m_ScaleGUI, btnOnClick,
		                                              GUIDefine.GUIAnchor.MiddleCenter, false, -1
		                                              );
		
		// Net offset (-0.25w, -0.35h): lower left of the popup.
		this.moveBtn0.transform.Translate (new Vector3 (-popBGWidth / 2, -popBGHeight / 2, 0));
		
		exPosX = (float)(popBGWidth) * 0.25f;
		exPosY = (float)(popBGHeight) * 0.15f;
		this.moveBtn0.transform.Translate (exPosX, exPosY, 0);
		moveBtn0.transform.parent = GUI.transform;
		
		//いいえ
		btnOnClick.onUpAsButton = OnShop;
		gui3DRectArray = new Rect[2];
		rectUVKeys = new int[2];
		rectUVKeys[0] = 4;
		rectUVKeys[1] = 5;
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rectUVKeys);
		
		this.moveBtn1 = GUI3DTextureBase.Instantiate( 
		                                              0,
		                                              explainPos,
		                                              gui3DRectArray, //ボタンのtexRcUVを作っておく
		                                              textureImagePaths[rectUVKeys[0]],
		                                              this.baseMaterial, gameData.m_ScaleGUI, btnOnClick,
		                                              GUIDefine.GUIAnchor.MiddleCenter, false, -1
		                                              );
		
		// Net offset (+0.25w, -0.35h): lower right, mirroring moveBtn0.
		this.moveBtn1.transform.Translate (new Vector3 (-popBGWidth / 2, -popBGHeight / 2, 0));
		
		exPosX = (float)(popBGWidth) * 0.75f;
		exPosY = (float)(popBGHeight) * 0.15f;
		this.moveBtn1.transform.Translate (exPosX, exPosY, 0);
		moveBtn1.transform.parent = GUI.transform;
		//==============================================
		//ロジックボタン＞＞＞ここまで
		//==============================================

		//インフォポップのポジションの初期化
		initPosY = -1.0f * ((float)popBGHeight + (float)gameData.m_screen_height) / 2.0f;
	}

	/// <summary>
	/// Index into shopGoodsList.shopItemSort, which OnHome uses to pick the warehouse tab.
	/// </summary>
	public void setInfo(int idx) {
		shopId = idx;
	}

	//==============================================
	//ボタン OnClick
	//==============================================
	public void OnShop(GUI3DTextureBase gui) {
		// Starts the slide down and returns the goods list to its SetList scene. The second Hide
		// finds moveY already negative, so it leaves the speed unchanged.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		Hide ();
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnYes");
		//MenuへOBJを取り除いて遷移
		Hide();

		parentBase.shopGoodsList.scene = ShopGoodsList.Scene.SetList;
	}

	/// <summary>
	/// Leaves the shop for the home scene's warehouse. It does not hide the popup, because the
	/// scene changes.
	/// </summary>
	public void OnHome(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnYes");

		AppGameData gameData = AppFunc.Instance().getGameData();
		ShopProduct g = parentBase.shopGoodsList.shopItemSort[shopId];

		// Item kinds not listed here leave the previously set warehouse kind unchanged.
		switch (g.itemKind) {
		case ItemKind.Crop:
		case ItemKind.CropB:
		case ItemKind.CropA:
		case ItemKind.CropS:
			gameData.setWarehouseKind(WarehouseKind.Crop);
			break;
		case ItemKind.Object:
			gameData.setWarehouseKind(WarehouseKind.Object);
			break;
		case ItemKind.Avatar:
			gameData.setWarehouseKind(WarehouseKind.Avatar);
			break;
		case ItemKind.Item:
			gameData.setWarehouseKind(WarehouseKind.Item);
			break;
		}

		gameData.setHomeKind(HomeKind.Warehouse);
		gameData.setProfileKind(ProfileKind.None);
		CommonFunc.Instance().changeScene("myHome", true, true);
	}
	
	public void OnNo(GUI3DTextureBase gui) {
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
	
	
	//==============================================
	//上に表示されたり下に隠れたりするやつ
	//==============================================
	public void Rise(){
		// Requires InitView to have run; CurtainDefault3D is null before that.
		CurtainDefault3D.SetActive(true);

		// Translation is relative, so this depends on the object being at the origin, which the
		// end of the hide animation in Update restores.
		SetInitPosition ();
		this.gameObject.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// If it is called while rising (moveY still positive), it switches to the fast downward speed;
	/// otherwise it keeps the negative speed set when rising finished.
	/// </summary>
	public void Hide(){
		dirAnime = -1;
		isAnime = true;
		if (moveY > 0.0f) {
			// With m_screenGUIRect.height = 2, this is -100 × 2 × 5 = -1000 units per frame.
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
	}
	
	public void SetInitPosition(){
		// initPosY is -(popBGHeight + screen height)/2, e.g. -(800 + 1920)/2 = -1360, placing the
		// popup just below the screen.
		this.gameObject.transform.Translate (0.0f, initPosY, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		//ポップが表示中
		if (isAnime) {
			AppGameData gameData = AppFunc.Instance().getGameData();
			// The step is per frame, not scaled by frame time, so the slide speed depends on frame
			// rate.
			this.gameObject.transform.Translate (0.0f, moveY, 0.0f);
			switch (dirAnime) {
			//表示
			case 1:
				// Rising stops at the first frame above y = 0, then snaps to the origin (z
				// included). moveY is preset negative, ready for Hide.
				if (moveY > 0.0f) {
					if (this.gameObject.transform.position.y > 0.0f) {
						this.gameObject.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
						//表示したので、アニメフラグを消す
						isAnime = false;
					}
				}
				break;
				//非表示
			case -1:
				// Hiding ends once the popup reaches its start offset. setActive(false) queues the
				// curtain for destruction; Destroy takes effect at the end of the frame, so the
				// SetActive call just after it is still valid.
				if (this.gameObject.transform.position.y <= initPosY) {
					//消えたので、マスク解除
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// The speed is reset to positive, though Rise sets consMoveY again anyway.
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					//消えたので、アニメフラグを消す
					isAnime = false;
					setActive (false);
					// curtain
					CurtainDefault3D.SetActive(false);
					//ポップを隠す
					this.gameObject.SetActive (false);
					//ポップのポジションを初期化
					this.gameObject.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
				}
				break;
			}
		}
	}
}
