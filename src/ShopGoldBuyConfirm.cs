/*
 * Shows a pop-up dialog that confirms buying the in-game currency labelled ダイヤ, slides it up and
 * down over a dimming curtain, and sends the store receipt to the server for verification.
 * Instantiate creates the component inactive; setActive(true) builds every widget through
 * InitView, setInfo fills in the product, and Rise starts the slide-in that Update animates frame
 * by frame. The yes button hands the product to the parent shop, while the no and end buttons call
 * Hide, whose slide-out ends in setActive(false) tearing the GUI down. setGoldBuy and
 * setGoldBuyAndroid post the receipt to billing.verify, and their callbacks switch on the server
 * result code: they either show the completed state or open the shared error window, whose button
 * retries, returns to the Shop scene or goes to the Title scene. The pending-purchase file
 * "_InAppPurchase" is deleted on success and on every path that sends the player back to the Shop
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GUIDefine;

public class ShopGoldBuyConfirm : MonoBehaviour {

	/// <summary>
	/// Hidden quad built from atlas entry 0; InitView reads baseMaterial back from its renderer and
	/// shares it with the later widgets.
	/// </summary>
	public GameObject nullpopBG = null;
	/// <summary>
	/// Passed to setNinePlanePopWindow when the window background is built; Init creates the list.
	/// </summary>
	public  List<GameObject> popBGs = null;
	public GameObject parentPopBG = null;
	public Material matPopBG = null;
	/// <summary>
	/// These start as fractions of the screen rect and Init multiplies them into screen units, e.g.
	/// a 640-wide rect turns 0.47535 into about 304.2. All widget offsets in InitView are fractions
	/// of these two values.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;

	/// <summary>
	/// Per-frame slide step; Init sets it to 100, overriding any inspector value.
	/// </summary>
	public float consMoveY = 0f;
	/// <summary>
	/// Resource paths packed into one atlas; a path's index is also its index into rectUVs, which
	/// InitView uses to pick each widget's image.
	/// </summary>
	public string[] textureImagePaths = null;
	/// <summary>
	/// Holds the loaded textures only while they are packed; the entries are cleared right after.
	/// </summary>
	public Texture2D[] texBase = null;
	public Texture2D texMain = null;
	/// <summary>
	/// UV rectangle of each atlas entry, in the same order as textureImagePaths.
	/// </summary>
	public Rect[] rectUVs = null;
	/// <summary>
	/// baseMaterial is first created on the atlas, then replaced by the material on nullpopBG's
	/// renderer; baseTextMaterial is taken from nameText's renderer and handed to every later text.
	/// </summary>
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;

	public GameObject GUI {get; private set;}

	public ShopBase parentBase {get; private set;}
	public GameObject yesBtn {get; private set;}
	public GameObject noBtn {get; private set;}
	public GameObject endBtn {get; private set;}
	public GameObject itemImg {get; private set;}
	public GameObject nameTitle {get; private set;}
	public GameObject priceTitle {get; private set;}
	public GameObject nameText {get; private set;}
	public GameObject priceText {get; private set;}
	public GameObject goldText {get; private set;}
	public GameObject explainText {get; private set;}
	public GameObject explainText1 {get; private set;}

	/// <summary>
	/// Last purchase event passed to setGoldBuy or setGoldBuyAndroid, kept so the error window's
	/// retry button can verify the same receipt again.
	/// </summary>
	private EventArg _evetArg;

	//GUIアニメーション用変数
	public bool isAnime {get; private set;}
	/// <summary>
	/// 1 while sliding in, -1 while sliding out; Update ignores any other value.
	/// </summary>
	public int dirAnime {get; private set;}
	public bool initCreateFlag = true;
	/// <summary>
	/// Distance moved per frame while isAnime is set; positive moves up, negative down.
	/// </summary>
	public float moveY { get; private set; }
	/// <summary>
	/// Y offset of the hidden position, computed at the end of InitView; Rise translates by it and
	/// the slide-out stops once y reaches it.
	/// </summary>
	public float initPosY { get; private set; }
	public GameObject CurtainDefault3D{ get; private set; }
	/// <summary>
	/// Store product id given to setInfo and passed on by OnYes.
	/// </summary>
	public string productIdentifier = null;

	/// <summary>
	/// Creates a child GameObject of the shop, adds this component and runs Init, which leaves the
	/// object inactive until setActive(true) is called.
	/// </summary>
	public static ShopGoldBuyConfirm Instantiate(ShopBase parent)
	{
		GameObject obj = new GameObject("ShopGoldBuyConfirm");
		obj.transform.parent = parent.transform;
		obj.AddComponent<ShopGoldBuyConfirm>();
		obj.GetComponent<ShopGoldBuyConfirm>().Init(parent);
		return obj.GetComponent<ShopGoldBuyConfirm>();
	}
	/// <summary>
	/// Stores the owning shop and converts the pop-up size from screen fractions to screen units.
	/// The multiplication is done in place on the fields, so running Init a second time on the same
	/// component would scale them again.
	/// </summary>
	public void Init(ShopBase parent)
	{
		parentBase = parent;
		consMoveY = 100f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		
		AppGameData appGameData = AppFunc.Instance ().getGameData ();
		// No widgets exist yet; they are created only when setActive(true) runs InitView.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Releases the atlas and materials, then runs the same teardown as hiding, which destroys them
	/// again along with the rest of the GUI and re-enables the shop's short menu.
	/// </summary>
	public void OnDestroy()
	{
		Object.Destroy(texMain);
		Object.Destroy(baseMaterial);
		Object.Destroy(baseTextMaterial);
		setActive(false);
	}
	/// <summary>
	/// Activating rebuilds the whole GUI from scratch and hides the parent's short menu;
	/// deactivating destroys every object and asset InitView made and shows the short menu again.
	/// Calls should alternate, since each true creates a new set of objects and only false,
	/// directly or through OnDestroy, releases them.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(isActive == false)
		{
			Object.Destroy(texMain);
			Object.Destroy(baseMaterial);
			Object.Destroy(baseTextMaterial);
			Object.Destroy(parentPopBG);
			Destroy(matPopBG);
			Object.Destroy(GUI);
			Object.Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			InitView();
			// Runs after InitView has cleared texBase, so the loaded source textures are no longer
			// held by this component when unused assets are unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}
	
	/// <summary>
	/// Builds the dialog: packs the source images into one atlas, creates the window background,
	/// curtain, texts, item image and three buttons, and places each at a fraction of the pop-up
	/// size. It must run before setInfo or Rise, which use the objects it creates.
	/// </summary>
	public void InitView()
	{
		AppGameData appGameData = AppFunc.Instance ().getGameData ();
		AppUserData appUserData = AppFunc.Instance().getUserData ();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> tmpGUI3DTextBase 
				= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3 (0.0f, 0.0f, 0.0f);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;		
		//============================================================
		//画像読み込み・GUITextureの作成
		initCreateFlag = false;
		
		// Index order matters: 0 is used for nullpopBG, 1 for the curtain, 2 and 3 for the yes
		// button's normal and pressed images, 4 and 5 for the no button, 6 and 7 for the end
		// button, and 8 for the item image.
		textureImagePaths = new string[]
		{"Image/null", "Image/black_alpha", "Image/GUI/Button/button_022_0", "Image/GUI/Button/button_022_1", "Image/GUI/Button/button_023_0", "Image/GUI/Button/button_023_1", "Image/GUI/Button/button_193_0", "Image/GUI/Button/button_193_1", "Image/GUI/Item/item_s"};
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);			
		}
		texMain = new Texture2D (0, 0);
		// Packs with 1 pixel of padding into an atlas of at most 4096 pixels per side and returns
		// one UV rectangle per input, in input order; the false argument keeps the atlas readable.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);	
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new UnityEngine.Color (1.0f, 1.0f, 1.0f, 1.0f);
		
		// The source textures are dropped once packed; only the atlas is kept.
		for(int i = 0; i < textureImagePaths.Length; i ++)
		{
			texBase[i] = null;
		}
		System.GC.Collect();

		AppTextureData textureData = AppFunc.Instance().getTextureData();

		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 
		                                            0, 1.0f, popBGs,
		                                            textureData.popRcUvs["window_008"],
		                                            parentPopBG, appGameData.m_ScaleGUI, matPopBG, 
		                                            FilterMode.Bilinear, false, tmpGUI3DTextureBase);
		// The window is placed at GUI coordinates (0.5, 0.5, 5), and every widget below is
		// positioned relative to this point.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));

		Rect[] rects = new Rect[1];
		// A new int[1] holds a single 0, so nullpopBG takes atlas entry 0.
		int[] indices = new int[1];
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);

		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 5f), rects, textureImagePaths[indices[0]], baseMaterial, appGameData.m_ScaleGUI, tmpGUI3DTextureBase, GUIAnchor.MiddleCenter, false);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, every widget is given the material read back from nullpopBG's renderer
		// instead of the one created above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;		
		nullpopBG.SetActive(false);
		
		//===Curtainオブジェクト===
		rects = new Rect[1] { rectUVs[1]};
		indices = new int[1] { 1};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
			0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[indices[0]], baseMaterial, 
				appGameData.m_ScaleGUI, tmpGUI3DTextureBase, GUIAnchor.MiddleCenter, false);
		// Starting from z 0, the curtain moves to the window's z plus 0.00001, so it lies just
		// beyond the window in depth, then is stretched to the screen-curtain scale.
		CurtainDefault3D.transform.Translate (0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive (false);
		
		//===GUIText作成===
		int utas = 52;
		pos = new Vector3 (0.0f, 0.0f, 0.0f);
		string text = "名前";
		nameText = GUI3DTextBase.Instantiate(0, text, pos,
		                                     TextAnchor.UpperCenter, TextAlignment.Center, 48, Color.black, tmpGUI3DTextBase, null);		
		nameText.transform.position = parentPopBG.transform.position;
		// Each widget is first moved onto the window position, then shifted back by half the
		// window size and slightly forward in z, and finally moved by fractions of the window
		// size. With fractions (0.5, 0.92) the net shift is (0, 0.42 × popBGHeight), so the name
		// sits horizontally on the window position and near its top.
		nameText.transform.Translate ( new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));
		float objBGWidth = popBGWidth * 0.5f;
		// Rows from top to bottom, as fractions of window height from the shifted origin: name
		// 0.92, item 0.68, price 0.5, gold 0.4, message 0.3, buttons 0.15; the price row therefore
		// lands exactly at the window position's height.
		float objBGHeight = popBGHeight * 0.92f;
		nameText.transform.Translate ( new Vector3(objBGWidth, objBGHeight, 0f));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so the labels and item image are
		// skipped by physics raycasts; the buttons are not moved onto it.
		nameText.layer = 2;
		nameText.transform.parent = GUI.transform;

		// The name text is created with no material; its resulting material is taken here and
		// passed to every later text so they share it.
		baseTextMaterial = nameText.GetComponentInChildren<MeshRenderer>().sharedMaterial;	

		//===GUITextureの作成===
		rects = new Rect[1];
		// Atlas entry 8 is shown as the item image; setInfo later calls setShopTexture on it with
		// the product's URL.
		indices = new int[1] { 8};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);

		itemImg = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[indices[0]], baseMaterial, appGameData.m_ScaleGUI, tmpGUI3DTextureBase, GUIAnchor.MiddleCenter, false);		
		itemImg.transform.position = parentPopBG.transform.position;
		itemImg.transform.Translate ( new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));

		objBGWidth = popBGWidth * 0.5f;
		objBGHeight = popBGHeight * 0.68f;
		itemImg.transform.Translate ( objBGWidth, objBGHeight, 0f);
		itemImg.layer = 2;
		itemImg.transform.parent = GUI.transform;
		
		//===GUIText作成===
		utas = 52;
		pos = new Vector3 (0.0f, 0.0f, 0.0f);
		text = "価格:";
		priceText = GUI3DTextBase.Instantiate(0, text, pos,
			TextAnchor.UpperCenter, TextAlignment.Center, utas, Color.black, tmpGUI3DTextBase, baseTextMaterial);		
		priceText.transform.position = parentPopBG.transform.position;
		priceText.transform.Translate ( new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));
		
		objBGWidth = popBGWidth * 0.5f;
		objBGHeight = popBGHeight * 0.5f;
		priceText.transform.Translate ( new Vector3(objBGWidth, objBGHeight, 0f));
		priceText.layer = 2;
		priceText.transform.parent = GUI.transform;
		
		//===GUIText作成===
		utas = 52;
		pos = new Vector3 (0.0f, 0.0f, 0.0f);
		text = "ダイヤ 0 → 0";
		goldText = GUI3DTextBase.Instantiate(0, text, pos,
		                                      TextAnchor.UpperCenter, TextAlignment.Center, utas, Color.black, tmpGUI3DTextBase, baseTextMaterial);		
		goldText.transform.position = parentPopBG.transform.position;
		goldText.transform.Translate ( new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));
		
		objBGWidth = popBGWidth * 0.5f;
		objBGHeight = popBGHeight * 0.4f;
		goldText.transform.Translate ( new Vector3(objBGWidth, objBGHeight, 0f));
		goldText.layer = 2;
		goldText.transform.parent = GUI.transform;
		
		//===GUIText作成===
		utas = 52;
		text = "購入しますか？";
		explainText = GUI3DTextBase.Instantiate(0, text, pos,
		                                 TextAnchor.UpperCenter, TextAlignment.Center, utas, Color.black, tmpGUI3DTextBase, baseTextMaterial);		
		explainText.transform.position = parentPopBG.transform.position;
		explainText.transform.Translate ( new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));
		
		objBGWidth = popBGWidth * 0.5f;
		objBGHeight = popBGHeight * 0.3f;
		explainText.transform.Translate ( new Vector3(objBGWidth, objBGHeight, 0f));
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;

		// explainText1 takes the same spot as explainText and starts hidden; the success callbacks
		// swap the two.
		text = "購入完了しました。";
		explainText1 = GUI3DTextBase.Instantiate(0, text, pos,
		                                         TextAnchor.UpperCenter, TextAlignment.Center, utas, Color.black, tmpGUI3DTextBase, baseTextMaterial);		
		explainText1.transform.position = parentPopBG.transform.position;
		explainText1.transform.Translate ( new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));
		
		objBGWidth = popBGWidth * 0.5f;
		objBGHeight = popBGHeight * 0.3f;
		explainText1.transform.Translate ( new Vector3(objBGWidth, objBGHeight, 0f));
		explainText1.layer = 2;
		explainText1.transform.parent = GUI.transform;
		explainText1.SetActive (false);
			
		//===購入ボタン作成===
		tmpGUI3DTextureBase.onDown = OnBtnDown;
		tmpGUI3DTextureBase.onUp =  OnBtnUp;
		tmpGUI3DTextureBase.onExit =  OnBtnExit;	

		// onUpAsButton is reassigned before each button is created: yes calls OnYes, and both no
		// and end call OnNo.
		tmpGUI3DTextureBase.onUpAsButton = OnYes;
		rects = new Rect[2];
		indices = new int[2] { 2, 3};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);
		
		yesBtn = (GUI3DTextureBase.Instantiate(
			0, pos, rects, textureImagePaths[indices[0]], baseMaterial, 
			appGameData.m_ScaleGUI, tmpGUI3DTextureBase, GUIAnchor.MiddleCenter, false));		
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate (new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));

		// Yes sits at three quarters of the width and no at one quarter, both at 0.15 of the
		// height; end takes the middle and stays hidden until a purchase completes.
		objBGWidth = popBGWidth * 0.75f;
		objBGHeight = popBGHeight * 0.15f;
		yesBtn.transform.Translate (new Vector3(objBGWidth, objBGHeight, 0f));
		yesBtn.transform.parent = GUI.transform;
		

		//===キャンセルボタン作成===
		tmpGUI3DTextureBase.onUpAsButton = OnNo;
		rects = new Rect[2];
		indices = new int[] { 4, 5};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);
		
		noBtn = (GUI3DTextureBase.Instantiate(
			0, pos, rects, textureImagePaths[indices[0]], baseMaterial, 
			appGameData.m_ScaleGUI, tmpGUI3DTextureBase, GUIAnchor.MiddleCenter, false));		
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate (new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));
		
		objBGWidth = popBGWidth * 0.25f;
		objBGHeight = popBGHeight * 0.15f;
		noBtn.transform.Translate (new Vector3(objBGWidth, objBGHeight, 0f));
		noBtn.transform.parent = GUI.transform;

		//===終了ボタン作成===
		tmpGUI3DTextureBase.onUpAsButton = OnNo;
		rects = new Rect[2];
		indices = new int[] { 6, 7};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);
		
		endBtn = (GUI3DTextureBase.Instantiate(
			0, pos, rects, textureImagePaths[indices[0]], baseMaterial, 
			appGameData.m_ScaleGUI, tmpGUI3DTextureBase, GUIAnchor.MiddleCenter, false));		
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate (new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, - 0.0001f));
		
		objBGWidth = popBGWidth * 0.5f;
		objBGHeight = popBGHeight * 0.15f;
		endBtn.transform.Translate (new Vector3(objBGWidth, objBGHeight, 0f));
		endBtn.transform.parent = GUI.transform;
		endBtn.SetActive(false);
		//GUIアニメーション用の初期Y座標
		initPosY = - (popBGHeight + appGameData.m_screen_height) / 2.0f;
	}
	/// <summary>
	/// Fills the dialog for one product and must run after InitView. The gold line shows the
	/// current balance and the balance plus addGold, e.g. gold 100 and addGold 50 give 100 → 150;
	/// iprice is shown exactly as given.
	/// </summary>
	public void setInfo(string productIdentifier, string iname, string iprice, int addGold, string urlStr)
	{
		AppGameData appGameData = AppFunc.Instance ().getGameData ();
		AppUserData appUserData = AppFunc.Instance ().getUserData ();
		string tmpStr = string.Empty;

		this.productIdentifier = productIdentifier;
		nameText.GetComponent<GUI3DTextBase>().ChangeText(iname);
		priceText.GetComponent<GUI3DTextBase>().ChangeText(iprice);
		itemImg.GetComponent<GUI3DTextureBase>().setShopTexture(urlStr, ItemKind.Gold, 0, TextureSizeKind.S, 0);
		tmpStr = "ダイヤ " + appUserData.m_user.gold.ToString() + " → " + (appUserData.m_user.gold + addGold).ToString();
		goldText.GetComponent<GUI3DTextBase>().ChangeText(tmpStr);
	}

	/// <summary>
	/// Plays the confirm sound, hands the stored product id to the parent shop's gold purchase and
	/// shows the loading and server objects; the dialog is not hidden here.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnYes");
		CommonFunc.Instance().debugLog("productIdentifier : " + productIdentifier);

		parentBase.shopGold.setProduct(productIdentifier);

		AppManager.GetAppManager().loadAndServerObjActive(true);
	}
	/// <summary>
	/// Starts the slide-out and returns the gold shop to its SetList scene; the GUI itself is
	/// destroyed only when Update finishes the slide-out.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);	
		Hide();
		parentBase.shopGold.scene = ShopGold.Scene.SetList;	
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

	//GUI表示
	public void Rise()
	{
		// Moves the dialog down to the hidden offset and starts sliding it up by consMoveY per
		// frame. SetInitPosition translates relative to the current position, so Rise expects the
		// object at the origin, where a new object starts and where each finished slide-out puts
		// it back.
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}
	//GUI格納
	public void Hide()
	{
		// Reverses the slide from wherever it is. If the slide-in was still running, moveY is
		// still positive and is replaced by the downward speed; otherwise the downward speed set
		// when the slide-in finished is already in place.
		dirAnime = -1;
		isAnime = true;
		if (moveY > 0.0f) {
			// The downward step is 5 × consMoveY × GUI screen height, e.g. 500 per frame for a GUI
			// height of 1.
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
	}
	public void SetInitPosition()
	{
		gameObject.transform.Translate (0.0f, initPosY, 0.0f);		
	}
	
	//============================================================
	void Update () 
	{
		// Moves the dialog by moveY every frame with no time scaling, so the slide speed follows
		// the frame rate. The move happens before the checks, so the step that crosses the limit
		// is the one that gets snapped or ends the slide.
		if (isAnime)
		{
			AppGameData appGameData = AppFunc.Instance ().getGameData ();			
			
			gameObject.transform.Translate (new Vector3 (0.0f, moveY, 0.0f));
			switch (dirAnime) {
			case 1:
				//GUIを浮かび上がらせる処理
				if (moveY > 0.0f) {
					// With initPosY −899 and a step of 100, the ninth frame reaches y 1, which is
					// above 0, so the dialog snaps to the origin.
					if (gameObject.transform.position.y > 0.0f) {
						gameObject.transform.position = new Vector3 (0f, 0f, 0f);
						// Preloads the downward speed so a later Hide can use it directly.
						moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
			case -1:
				//GUIを格納する処理
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
					// Resets moveY to a positive value; Rise sets it again to consMoveY before the
					// next slide-in.
					moveY = consMoveY * appGameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					// Tears down the GUI, curtain included, and re-enables the short menu; the
					// position reset after it leaves the object ready for the next Rise.
					setActive(false);
					gameObject.SetActive (false);
					gameObject.transform.position = new Vector3 (0f, 0f, 0f);
				}
				break;
			default:
				break;
			}
		}
	}
	/// <summary>
	/// Sends a receipt for server verification, keeping the event so a retry can resend it.
	/// arg.data must not be null since ToString is called on it; an empty string skips the request,
	/// deletes the pending-purchase file and reloads the Shop scene.
	/// </summary>
	public void setGoldBuy(EventArg arg)
	{
		_evetArg = arg;
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		CommonFunc.Instance().debugLog("setGoldBuy : " + arg.data.ToString());
		if (arg.data.ToString () != string.Empty) {
			Hashtable hashtable = new Hashtable();
			hashtable.Add ("receipt", arg.data.ToString ());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request(
				"billing.verify",
				hashtable,		  	    
				getRequestBillingVerify, true);
		}
		else
		{
			//処理に失敗しました。
			CommonFunc.Instance().fileDelete("_InAppPurchase", 0, false);
			CommonFunc.Instance().changeScene("Shop", true, true);
		}
	}
	/// <summary>
	/// When serverRequestState returns false the method returns at once, before the loading
	/// indicator is cleared. Otherwise server_res_code picks the outcome: 0 is success; 1 and 3
	/// offer a retry with the same receipt; 2 and 4 delete the pending-purchase file and return to
	/// the Shop scene; any other code returns to the Title scene and keeps the file.
	/// </summary>
	public void getRequestBillingVerify(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBillingVerify");
		AppManager.GetAppManager().loadAndServerObjActive(false);
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppGameData appGameData = AppFunc.Instance ().getGameData ();
		AppUserData appUserData = AppFunc.Instance ().getUserData ();
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("buy");
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			int price = -1;
			// price stays -1 when the response has no price or a null one; int.Parse throws if the
			// value's text is not a whole number, such as a value that prints as 120.5.
			if(dic.Contains("price") && dic["price"] != null)
			{
				price = int.Parse(dic["price"].ToString());
			}
			// The pending-purchase record is removed, then the dialog switches to its completed
			// state, where only the end button and the completion message remain.
			CommonFunc.Instance ().fileDelete("_InAppPurchase", 0, false);
			yesBtn.SetActive(false);
			noBtn.SetActive(false);
			endBtn.SetActive(true);
			explainText.SetActive(false);
			explainText1.SetActive(true);
			string tmpStr = string.Empty;
			// Shows the user's gold as stored at this moment; nothing in this method adds the
			// purchased amount.
			tmpStr = "ダイヤが " + AppFunc.Instance().getUserData().m_user.gold.ToString() + " になりました";
			goldText.GetComponent<GUI3DTextBase>().ChangeText(tmpStr);
			AppManager.GetAppManager().loadMaskActive(false);
			// Reports the billing to the measurement manager with the user's current and previous
			// levels and the parsed price, which is -1 when none was given.
			AppManager.GetAppManager().eeLineManagerObj.GetComponent<eeLineManager>().CPA(eeLineManager.eeLineMeasureKind.Billing, appUserData.m_user.level, appUserData.m_user.beforeLevel, appUserData.m_user.marriyLevel,  appUserData.m_user.beforeMarriyLevel, -1, price);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "AppStoreへの接続を失敗しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			// Retry path: the pending file is kept and the stored event is verified again through
			// setGoldBuy.
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				AppManager.GetAppManager().loadMaskActive(false);
				setGoldBuy(_evetArg);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 2)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "レシートが不正です";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			// This receipt is not retried, so its pending record is deleted before the player is
			// sent back to the Shop scene.
			CommonFunc.Instance().fileDelete("_InAppPurchase", 0, false);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Shop", true, true);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "レシートサーバは現在利用できない状態です";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				AppManager.GetAppManager().loadMaskActive(false);
				setGoldBuy(_evetArg);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "すでに購入した情報です";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			CommonFunc.Instance().fileDelete("_InAppPurchase", 0, false);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Shop", true, true);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "ダイヤ購入エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			// Unknown codes keep the pending file and send the player to the Title scene.
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, true);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	/// <summary>
	/// arg.data holds the purchase data and its signature joined by ';'. For "abc;xyz" the request
	/// sends data "abc" and signature "xyz"; parts after the second are ignored, and a string with
	/// no ';' makes tmpStr[1] throw IndexOutOfRangeException. Empty data is handled as in
	/// setGoldBuy.
	/// </summary>
	public void setGoldBuyAndroid(EventArg arg)
	{		
		_evetArg = arg;
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		CommonFunc.Instance().debugLog("setGoldBuy : " + arg.data.ToString());
		if (arg.data.ToString () != string.Empty) {
			string[] tmpStr = arg.data.ToString ().Split(';');

			Hashtable hashtable = new Hashtable();
			hashtable.Add("data", tmpStr[0]);
			hashtable.Add("signature", tmpStr[1]);
			SingletonMonoBehaviour<ApiRequest>.Instance.Request(
				"billing.verify",
				hashtable,		  	    
				getRequestBillingVerifyAndroid, true);
		}
		else
		{
			//処理に失敗しました。
			CommonFunc.Instance().fileDelete("_InAppPurchase", 0, false);
			CommonFunc.Instance().changeScene("Shop", true, true);
		}
	}
	/// <summary>
	/// Same flow as getRequestBillingVerify with its own code table: 0 succeeds; 3, 5, 6 and 10
	/// retry through setGoldBuyAndroid; 2, 4, 11 and 12 delete the pending file and return to the
	/// Shop scene; every other code returns to the Title scene.
	/// </summary>
	public void getRequestBillingVerifyAndroid(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBillingVerify");
		AppManager.GetAppManager().loadAndServerObjActive(false);
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppGameData appGameData = AppFunc.Instance ().getGameData ();
		AppUserData appUserData = AppFunc.Instance ().getUserData ();
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("buy");
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			int price = -1;
			if(dic.Contains("price") && dic["price"] != null)
			{
				price = int.Parse(dic["price"].ToString());
			}
			CommonFunc.Instance ().fileDelete("_InAppPurchase", 0, false);
			yesBtn.SetActive(false);
			noBtn.SetActive(false);
			endBtn.SetActive(true);
			explainText.SetActive(false);
			explainText1.SetActive(true);
			string tmpStr = string.Empty;
			tmpStr = "ダイヤが " + AppFunc.Instance().getUserData().m_user.gold.ToString() + " になりました";
			goldText.GetComponent<GUI3DTextBase>().ChangeText(tmpStr);
			AppManager.GetAppManager().loadMaskActive(false);
			AppManager.GetAppManager().eeLineManagerObj.GetComponent<eeLineManager>().CPA(eeLineManager.eeLineMeasureKind.Billing, appUserData.m_user.level, appUserData.m_user.beforeLevel, appUserData.m_user.marriyLevel,  appUserData.m_user.beforeMarriyLevel, -1, price);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 2)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "データが不正もしくは欠落しています";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			CommonFunc.Instance().fileDelete("_InAppPurchase", 0, false);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Shop", true, true);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "レシートを認証できませんでした";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				AppManager.GetAppManager().loadMaskActive(false);
				// Resends the same data and signature pair from the stored event.
				setGoldBuyAndroid(_evetArg);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "検証済みのレシートです";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			CommonFunc.Instance().fileDelete("_InAppPurchase", 0, false);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Shop", true, true);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 5)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "レシートサーバは現在利用できない状態です";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				AppManager.GetAppManager().loadMaskActive(false);
				setGoldBuyAndroid(_evetArg);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 6)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "検証エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				AppManager.GetAppManager().loadMaskActive(false);
				setGoldBuyAndroid(_evetArg);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 10)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "署名検証エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				AppManager.GetAppManager().loadMaskActive(false);
				setGoldBuyAndroid(_evetArg);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 11)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "キャンセルされているか払い戻されています";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			CommonFunc.Instance().fileDelete("_InAppPurchase", 0, false);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Shop", true, true);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 12)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "すでに購入した情報です";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			CommonFunc.Instance().fileDelete("_InAppPurchase", 0, false);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Shop", true, true);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else
		{
			// Code 1, which the other callback treats as a retry, falls through to this
			// Title-scene path here.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpGUI3DTextureBase
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tmpStr = string.Empty;
			tmpStr = "ダイヤ購入エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);
			tmpGUI3DTextureBase.onUpAsButton = ((GUI3DTextureBase gui) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, true);
			});
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpGUI3DTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}

	}
}
