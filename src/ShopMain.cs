/*
 * Builds and tears down the main shop menu: a background window, an explanation text, five buttons
 * and three explanation panels. The buttons open the own-farm scene, the Friend scene or one of
 * three shop views, and each panel opens the same shop as the button in its column. Instantiate
 * attaches the component under the parent's GUI object and leaves it inactive. setActive(true)
 * then loads fourteen images, packs them into one atlas texture and builds every GUI object under
 * a fresh GUI root, while setActive(false) destroys the atlas, the materials and that root. Shop
 * callbacks hide this menu and activate a sibling view held by parentBase.
 */
using UnityEngine;
using System;
using System.IO;

//===============================================================
// Make Shop Main
//===============================================================
public class ShopMain : MonoBehaviour
{
	//***********************************************************
	// Enum
	//***********************************************************
	// Screen
	public enum Scene
	{
		/// <summary>
		/// Set by Init. Update spends one frame here clearing the loading mask, then moves to
		/// Update, which does nothing.
		/// </summary>
		UpdateMsk,
		Update,
	}
	//***********************************************************
	// Main
	//***********************************************************
	public Scene scene;
	//***********************************************************
	// Parent GameObject
	//***********************************************************
	public ShopBase parentBase { get; private set; }
	//***********************************************************
	// GUI GameObject
	//***********************************************************
	public GameObject GUI { get; private set; }
	public GameObject background { get; private set; }
	public GameObject explainText { get; private set; }
	public GameObject backBtn { get; private set; }			// Back to farm
	public GameObject nochargeBtn { get; private set; }		// Free item shop
	public GameObject chargeBtn { get; private set; }		// Charge item shop
	public GameObject goldBtn { get; private set; }			// Gold item shop
	public GameObject marriageBtn { get; private set; }		// Marriage shop
	public GameObject nochargeExplain { get; private set; }
	public GameObject chargeExplain { get; private set; }
	public GameObject goldExplain { get; private set; }
	//***********************************************************
	// Image
	//***********************************************************
	// Path
	public string[] textureImagePaths;
	// Texture
	public Texture2D[] texBase;
	/// <summary>
	/// Atlas built in InitView; it is destroyed both by setActive(false) and by OnDestroy.
	/// </summary>
	public Texture2D texMain;
	/// <summary>
	/// UV rects returned by PackTextures, in the same order as textureImagePaths, so one index
	/// addresses the same image in both arrays.
	/// </summary>
	public Rect[] rectUVs;
	// Material
	public Material baseMaterial;
	/// <summary>
	/// Taken from the explanation text's renderer so it can be destroyed together with the view.
	/// </summary>
	public Material baseTextMaterial;
	//***********************************************************
	// Flag
	//***********************************************************
	public bool initCreateFlag = true;
	//***********************************************************
	// Function
	//***********************************************************
	// Init
	//***********************************************************
	public static ShopMain Instantiate(ShopBase parent)
	{
		// The holder is created under the parent's GUI object, and Init leaves it inactive, so
		// nothing is loaded or drawn until setActive(true).
		GameObject go = new GameObject("ShopMain");
		go.transform.parent = parent.GUI.transform;
		go.AddComponent<ShopMain>();
		go.GetComponent<ShopMain>().Init(parent);
		return go.GetComponent<ShopMain>();
	}
//-----------------------------------------------------------
	public void Init(ShopBase parent)
	{
		// Because Init deactivates the object, Update first runs in this state on the frame after
		// activation.
		scene = Scene.UpdateMsk;
		parentBase = parent;
		gameObject.SetActive(false);
	}
//-----------------------------------------------------------
	public void OnDestroy()
	{
		// Releases the runtime-created atlas and materials, then runs the hide path of setActive.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
//-----------------------------------------------------------
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		// Hide path: every object InitView creates is parented to the GUI root, so destroying the
		// root removes the whole menu. The atlas and materials are assets created at runtime, so
		// they are destroyed separately.
		if (isActive == false)
		{
			// Unload
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(GUI);
			//-------------------------------------------
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			// Init
			InitView();
			// Unload
			Resources.UnloadUnusedAssets();
			// Show path: InitView runs before UnloadUnusedAssets, so the source images it releases
			// are already unreferenced when the unload happens. The loading indicator is then
			// hidden.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}
//-----------------------------------------------------------
	public void InitView()
	{
		// Records this screen as the current navigation target before anything is built.
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.ShopMain;

		// Cache
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		// guiBase2 is one delegate holder passed to every textured object below. Its handlers are
		// reassigned just before each Instantiate call, so each object is created while the holder
		// carries that object's handler.
		var guiBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		var guiBase2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 zeroVector=new Vector3(0f,0f,0f);
		// Fresh root for this build; setActive(false) destroys it, taking every child with it.
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		//-------------------------------------------
		initCreateFlag = false;
		// Path
		textureImagePaths = new string[]
		{
			"Image/GUI/Window/window_025",
			"Image/GUI/Button/button_096_0",
			"Image/GUI/Button/button_096_1",
			"Image/GUI/Button/button_129_0",
			"Image/GUI/Button/button_129_1",
			"Image/GUI/Button/button_128_0",
			"Image/GUI/Button/button_128_1",
			"Image/GUI/Button/button_130_0",
			"Image/GUI/Button/button_130_1",
			"Image/GUI/Parts/parts_120_1",
			"Image/GUI/Parts/parts_120_0",
			"Image/GUI/Parts/parts_120_2",
			"Image/GUI/Button/button_295_0",
			"Image/GUI/Button/button_295_1",
		};
		// Index order matters, because the later numbers arrays pick images by position. For
		// example, 1 and 2 are the back button's two images and 12 and 13 are the marriage
		// button's.
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// Create texture and rect
		texMain = new Texture2D(0, 0);
		// PackTextures fills texMain with 1 pixel of padding and a 4096 maximum size, and returns
		// one UV rect per input in input order. The false argument keeps the atlas readable.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		// Material
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1, 1, 1, 1.0f);
		// Release
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			// Dropping these references, followed by GC.Collect here and UnloadUnusedAssets in
			// setActive, lets the separately loaded images be freed now that the atlas holds their
			// pixels.
			texBase[i] = null;
		}
		System.GC.Collect();
		
		// UV for GUI
		Rect[] rects = new Rect[1];
		int[] numbers = new int[1];
		// A new int[1] holds 0, selecting the first image, window_025, for the background.
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// Background
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Layer 2 is Unity's built-in Ignore Raycast layer. The background and the explanation
		// text are put there, while the buttons' layer is left as Instantiate sets it.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// Every later object is given this renderer's material instead of the one created above,
		// and this is also the material that is destroyed later.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// Front of background
		zeroVector = new Vector3(0f, 0f, background.transform.position.z - 0.0001f);
		// Text
		string strLabel = string.Empty;
		// The label is passed through this helper with size 62 and a width of 45% of the
		// background's rendered width; the text is then created at that same size 62.
		strLabel = CommonFunc.Instance().setAutomaticCarrierReturn3D(strLabel, 62, (int)(background.GetComponent<Renderer>().bounds.size.x * 0.45f));
		explainText = GUI3DTextBase.Instantiate(0, strLabel, zeroVector, TextAnchor.UpperLeft, TextAlignment.Left, 62, Color.black, guiBase);
		Vector3 pos = new Vector3(0.19f, 0.975f, 0f);
		pos = CommonFunc.Instance().setGUI3DPosition(pos);
		explainText.transform.Translate(pos);
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// Callbacks
		guiBase2.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		guiBase2.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		guiBase2.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		// Callback for Btn
		guiBase2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFarm);
		// Rect
		rects = new Rect[2];
		numbers = new int[2] { 1, 2 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// Back button
		backBtn = GUI3DTextureBase.Instantiate(0, zeroVector, rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Position
		backBtn.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		// Shifts the button left and down by half its own scale, and slightly toward the front, so
		// it is offset inward from the point computed for (1, 1).
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2f, -backBtn.transform.localScale.y / 2f, -0.0001f);
		backBtn.transform.parent = GUI.transform;
		// Callback
		guiBase2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnMarriage);
		// Rect
		rects = new Rect[2];
		numbers = new int[2] { 12, 13 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// Marriage button
		marriageBtn = GUI3DTextureBase.Instantiate(0, zeroVector, rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Position
		marriageBtn.transform.position = backBtn.transform.position;
		// Places the marriage button directly left of the back button with their top edges level.
		// Example: back 2 x 1 and marriage 3 x 2 give btnX = -1 - 1.5 = -2.5 and btnY = 0.5 - 1 =
		// -0.5.
		float btnX = -backBtn.transform.localScale.x / 2f - marriageBtn.transform.localScale.x / 2f;
		float btnY = backBtn.transform.localScale.y / 2f - marriageBtn.transform.localScale.y / 2f;
		marriageBtn.transform.Translate(btnX, btnY, 0f);
		marriageBtn.transform.parent = GUI.transform;
		
		//-------------------------------------------
		// Callback
		guiBase2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnChargeShop);
		// Rect
		rects = new Rect[2];
		numbers = new int[2] { 5, 6 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// Charge button
		chargeBtn = GUI3DTextureBase.Instantiate(2, zeroVector, rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Position
		chargeBtn.transform.position = background.transform.position;
		// Moves from the background's centre to its lower-left corner by subtracting half its
		// scale. It then moves across to a column at 20% of the width, and up to 26% of the height
		// plus half the button height, so the button's lower edge sits on that 26% line. For a 10
		// x 6 background and a 1-high button: a corner offset of (-5, -3), then a move of (2, 1.56
		// + 0.5 = 2.06).
		chargeBtn.transform.Translate(-background.transform.localScale.x / 2f, -background.transform.localScale.y / 2f, 0f);
		btnX = background.transform.localScale.x * 0.2f;
		btnY = background.transform.localScale.y * 0.26f + chargeBtn.transform.localScale.y / 2f;
		chargeBtn.transform.Translate(btnX, btnY, -0.0001f);
		chargeBtn.transform.parent = GUI.transform;
		//-------------------------------------------
		// Callback
		guiBase2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNoChargeShop);
		// Rect
		rects = new Rect[2];
		numbers = new int[2] { 3, 4 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// No charge button
		nochargeBtn = GUI3DTextureBase.Instantiate(1, zeroVector, rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Position
		nochargeBtn.transform.position = background.transform.position;
		nochargeBtn.transform.Translate(-background.transform.localScale.x / 2f, -background.transform.localScale.y / 2f, 0f);
		// Same layout as the charge button, in the middle column at 50% of the width.
		btnX = background.transform.localScale.x * 0.5f;
		btnY = background.transform.localScale.y * 0.26f + nochargeBtn.transform.localScale.y / 2f;
		nochargeBtn.transform.Translate(btnX, btnY, -0.0001f);
		nochargeBtn.transform.parent = GUI.transform;
		//-------------------------------------------
		// Callback
		guiBase2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnGoldShop);
		// Rect
		rects = new Rect[2];
		numbers = new int[2] { 7, 8 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// Gold button
		goldBtn = GUI3DTextureBase.Instantiate(3, zeroVector, rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Position
		goldBtn.transform.position = background.transform.position;
		goldBtn.transform.Translate(-background.transform.localScale.x / 2f, -background.transform.localScale.y / 2f, 0f);
		// Same layout again, in the right column at 85% of the width.
		btnX = background.transform.localScale.x * 0.85f;
		btnY = background.transform.localScale.y * 0.26f + goldBtn.transform.localScale.y / 2f;
		goldBtn.transform.Translate(btnX, btnY, -0.0001f);
		goldBtn.transform.parent = GUI.transform;
		
		//-------------------------------------------
		// no callback
		guiBase2.onDown = null;
		guiBase2.onUp = null;
		guiBase2.onExit = null;
		guiBase2.onUpAsButton = null;
		//-------------------------------------------
		// Callback
		guiBase2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnChargeShop);
		// Rect
		rects = new Rect[1];
		numbers = new int[1] { 10 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// Charge
		chargeExplain = GUI3DTextureBase.Instantiate(0, zeroVector, rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Position
		chargeExplain.transform.position = background.transform.position;
		chargeExplain.transform.Translate(-background.transform.localScale.x / 2f, -background.transform.localScale.y / 2f, 0f);
		btnX = background.transform.localScale.x * 0.2f;
		// Panels use the buttons' columns but a fixed 20% of the background height with no
		// half-height term. For a 6-high background this is y = 1.2, below the buttons' 26% line.
		btnY = background.transform.localScale.y * 0.2f;
		chargeExplain.transform.Translate(btnX, btnY, -0.0001f);
		chargeExplain.transform.parent = GUI.transform;
		//-------------------------------------------
		// Callback
		guiBase2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNoChargeShop);
		// Rect
		rects = new Rect[1];
		numbers = new int[1] { 9 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// No charge
		nochargeExplain = GUI3DTextureBase.Instantiate(0, zeroVector, rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Position
		nochargeExplain.transform.position = background.transform.position;
		nochargeExplain.transform.Translate(-background.transform.localScale.x / 2f, -background.transform.localScale.y / 2f, 0f);
		btnX = background.transform.localScale.x * 0.5f;
		btnY = background.transform.localScale.y * 0.2f;
		nochargeExplain.transform.Translate(btnX, btnY, -0.0001f);
		nochargeExplain.transform.parent = GUI.transform;
		//-------------------------------------------
		// Callback
		guiBase2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnGoldShop);
		// Rect
		rects = new Rect[1];
		numbers = new int[1] { 11 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numbers);
		// Gold
		goldExplain = GUI3DTextureBase.Instantiate(0, zeroVector, rects, textureImagePaths[numbers[0]], baseMaterial, gameData.m_ScaleGUI, guiBase2, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Position
		goldExplain.transform.position = background.transform.position;
		goldExplain.transform.Translate(-background.transform.localScale.x / 2f, -background.transform.localScale.y / 2f, 0f);
		btnX = background.transform.localScale.x * 0.85f;
		btnY = background.transform.localScale.y * 0.2f;
		goldExplain.transform.Translate(btnX, btnY, -0.0001f);
		goldExplain.transform.parent = GUI.transform;
		//-------------------------------------------
		// no callbacks
		guiBase2.onUpAsButton = null;
		// Hides the loading mask once the whole view exists; Update does the same on its first
		// frame.
		AppManager.GetAppManager().loadMaskActive(false);
	}
//-----------------------------------------------------------
	// CallBack
//-----------------------------------------------------------
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Index 1 selects the second of the rects the button was created with, the image whose
		// path ends in _1. OnBtnUp and OnBtnExit both return to index 0.
		gui.ChangeTexture(1);
	}
//-----------------------------------------------------------
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
//-----------------------------------------------------------
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
//-----------------------------------------------------------
	public void OnFarm(GUI3DTextureBase gui)
	{
		// Each click handler plays the tap sound, raises the loading indicator and resets the
		// button image before acting.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		// Cache
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		//-------------------------------------------
		// Farm
		//-------------------------------------------
		gameData.setSelectFarmType(FarmType.Own);
		gameData.setSelectUserId(userData.m_user.id);
		gameData.setCoupleTrans(false);
		CommonFunc.Instance().changeScene("MainFarm", true, true);
	}
//-----------------------------------------------------------
	public void OnMarriage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		// Cache
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		//-------------------------------------------
		// Marriage
		//-------------------------------------------
		gameData.setFriendKind(FriendKind.FriendList);
		CommonFunc.Instance().changeScene("Friend", true, true);
	}
//-----------------------------------------------------------
	public void OnNoChargeShop(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		// Cache
		AppGameData gameData = AppFunc.Instance().getGameData();
		//-------------------------------------------
		// Shop
		//-------------------------------------------
		setActive(false);
		// setActive(false) above has already torn this menu down and re-shown the short menu. The
		// shop kind and the New tab are stored before the goods list is activated, and its scene
		// is set to SetList after activation.
		gameData.setShopKind(ShopKind.NoCharge);
		gameData.setShopTabKind(ShopTabKind.New);
		parentBase.shopGoodsList.setActive(true);
		parentBase.shopGoodsList.scene = ShopGoodsList.Scene.SetList;
	}
//-----------------------------------------------------------
	public void OnChargeShop(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		// Cache
		AppGameData gameData = AppFunc.Instance().getGameData();
		//-------------------------------------------
		// Shop
		//-------------------------------------------
		setActive(false);
		// Same flow as OnNoChargeShop with ShopKind.Charge; the free and paid shops share one
		// goods-list view.
		gameData.setShopKind(ShopKind.Charge);
		gameData.setShopTabKind(ShopTabKind.New);
		parentBase.shopGoodsList.setActive(true);
		parentBase.shopGoodsList.scene = ShopGoodsList.Scene.SetList;
	}
//-----------------------------------------------------------
	public void OnGoldShop(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		// Cache
		AppGameData gameData = AppFunc.Instance().getGameData();
		//-------------------------------------------
		// Shop
		//-------------------------------------------
		setActive(false);
		// The gold shop uses its own shopGold view and sets no tab kind.
		gameData.setShopKind(ShopKind.Gold);
		parentBase.shopGold.setActive(true);
		parentBase.shopGold.scene=ShopGold.Scene.SetList;
	}
//-----------------------------------------------------------
	// Update
//-----------------------------------------------------------
	void Update()
	{
		// Runs only while the object is active. scene is public, and Init resets it to UpdateMsk.
		switch (scene)
		{
			//-------------------------------------------
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			break;
			//-------------------------------------------
		}//*** switch ***
	}
}
