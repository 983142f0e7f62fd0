/*
 * Builds and animates a modal pop-up window. The window has a nine-slice background, one line of
 * text, several buttons and two full-screen curtains, all textured from one atlas packed when the
 * view is built. Instantiate returns a hidden object. setActive(true) builds everything through
 * InitView and hides the short menu, and setActive(false) destroys what was built and restores the
 * short menu from lastShowMenu. After building, callers fill the text with setinfo, wire the
 * buttons with the Change*Func methods and call Rise to slide the window up. Hide slides it back
 * down, and Update then fires tempBtn's handler and tears the view down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FarmPopUp : MonoBehaviour {
	/// <summary>
	/// Root of every object InitView builds; destroying it in setActive(false) removes them all at
	/// once.
	/// </summary>
	public GameObject GUI{ get; private set;}
	public GameObject yesBtn{ get; private set;}
	public GameObject linkBtn{ get; private set;}
	public GameObject endBtn{ get; private set;}
	public GameObject tempBtn{ get; private set;}
	public GameObject explainObj{ get; private set; }
	
	/// <summary>
	/// Built from atlas slot 0 and kept hidden; its renderer's material becomes baseMaterial.
	/// </summary>
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	
	public Material matPopBG;

	/// <summary>
	/// Per-frame slide state: isAnime gates Update, dirAnime is 1 for rising and -1 for sinking,
	/// and moveY is the distance added to y each frame.
	/// </summary>
	public bool isAnime{ get; private set;}
	public int dirAnime{ get; private set;}
	public float moveY{ get; private set;}
	public float consMoveY;
	
	/// <summary>
	/// Off-screen start height: -(popBGHeight + screen height) / 2, so the window's top edge sits
	/// just below the screen.
	/// </summary>
	public float initPosY{ get; private set;}

	/// <summary>
	/// Starts as a fraction of the screen and is turned into world units by Init; each further Init
	/// call would multiply it again.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.57291f;

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	
	/// <summary>
	/// One UV rect per entry of textureImagePaths, in the same order, so an index into the path
	/// array is also an atlas "piece".
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	
	public Material baseTextMaterial;

	public GameObject CurtainDefault3D{ get; private set;}
	public GameObject CurtainDefault0{ get; private set;}

	public bool initCreateFlag = true;
	/// <summary>
	/// Passed to shortMenuActive on close. setActive(true) resets it to false, so SetLastShowMenu
	/// must be called after showing.
	/// </summary>
	public bool lastShowMenu = false;


	public static FarmPopUp Instantiate()
	{
		// The new object is left inactive by Init; nothing is built until setActive(true).
		GameObject obj = new GameObject("FarmPopUp");
		obj.AddComponent<FarmPopUp>();
		obj.GetComponent< FarmPopUp >().Init();
		
		return obj.GetComponent< FarmPopUp >();
    }
    //--------------------------------------------------
    // 初期化
    //--------------------------------------------------
    public void Init()
	{
		// Speed base for the slide: 100 per frame on the way up.
		consMoveY = 100F;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// InitView
		gameObject.SetActive(false);
    }

    //--------------------------------------------------
    public void OnDestroy()
    {
		// Releases the packed atlas and materials, then runs the full teardown, which also
		// restores the short menu.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
        setActive(false);
    }

    /*--------------------------------------------------
	// 表示・非表示
	--------------------------------------------------*/
    public void setActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);

        // Teardown path: frees the atlas, materials, background, GUI tree and curtains, then
        // re-shows the short menu in the state saved in lastShowMenu.
        if (!isActive)
        {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			
			Destroy(CurtainDefault3D);
			Destroy(CurtainDefault0);


			//ショートメニュー表示
			GameObject menuObj = GameObject.Find("ShortMenuMain");
			if(menuObj != null){
				menuObj.GetComponent<ShortMenuMain>().shortMenuActive(this.lastShowMenu,false);
			}
			return;
        }

        // InitView
		
		InitView();
        // Runs after InitView has cleared texBase, so the source textures loaded for packing can
        // be released.
        Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false);

		//ショートメニュー非表示
		GameObject baseObj = GameObject.Find("ShortMenuMain");
		if(baseObj != null){
			baseObj.GetComponent<ShortMenuMain>().shortMenuActive(false,false);
		}
		// Callers wanting the short menu back on close must set this after the window is shown.
		this.lastShowMenu = false;
    }
    
    //--------------------------------------------------
    // 初期化
    //--------------------------------------------------
    public void InitView()
    {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> ontext = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> ontex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position = new Vector3(0f, 0f, 0f);
		
		string text = string.Empty;
		
		// GUI
		GUI = new GameObject ("GUI");
		GUI.transform.parent = transform;
		
		this.parentPopBG = new GameObject("parentPopBG");
		this.parentPopBG.transform.parent = GUI.transform;

		this.initCreateFlag = false;

		//----------------------------------------------------------------
		// Sprite Array
		this.textureImagePaths = new string[]
		{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_080_0",
			"Image/GUI/Button/button_080_1",
			"Image/GUI/Button/button_118_0",
			"Image/GUI/Button/button_118_1",
			"Image/GUI/Button/button_241_0",
			"Image/GUI/Button/button_241_1",
			"Image/GUI/Button/button_340_0", "Image/GUI/Button/button_340_1"
		};
		// The order of this array fixes the atlas indices used below: 0 and 1 are the null and
		// curtain images, 2–9 are button images in pairs.
		this.texBase = new Texture2D[this.textureImagePaths.Length];
		for(int i=0; i<textureImagePaths.Length; i++)
		{
			this.texBase[i] = (Texture2D)Resources.Load(this.textureImagePaths[i]);
		}
		
		// UV Split
		this.texMain = new Texture2D(0, 0);
		// Packs every loaded texture into texMain with 1 pixel padding and a 4096 size cap; the
		// returned rects follow input order.
		this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096, false);
		this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		this.baseMaterial.mainTexture = this.texMain;
		this.baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		for(int i=0; i<textureImagePaths.Length; i++)
		{
			// Drops the references to the source textures so UnloadUnusedAssets can free them once
			// the atlas holds the pixels.
			this.texBase[i] = null;
		}
		
		GC.Collect();
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();

		this.matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		
		// Builds a nine-plane window from the popup atlas entry "window_008", sized popBGWidth by
		// popBGHeight, adding its pieces to popBGs under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], this.popBGWidth, this.popBGHeight, 10, 1.0f, this.popBGs, textureData.popRcUvs["window_008"], this.parentPopBG, gameData.m_ScaleGUI, this.matPopBG, FilterMode.Bilinear, false, ontex);
		// Centres the window on screen at z -5; every later element is positioned relative to
		// this.
		this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));
		
		// Null
		Rect[] rects = new Rect[1];
		int[] pieces = new int[1];
		pieces[0] = 0;
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, pieces);
		this.nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, -5.0f), rects, textureImagePaths[pieces[0]], baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		this.nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial is the material the new renderer actually uses; later objects
		// share it, and teardown destroys it.
		this.baseMaterial = this.nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		this.nullpopBG.SetActive(false);


		// Curtain
		rects = new Rect[1];
		pieces = new int[1];
		pieces[0] = 1;
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, pieces);
		this.CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, this.textureImagePaths[pieces[0]], this.baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// Places the curtain 0.00001 beyond the window's z, so it sits just behind the window
		// along z.
		this.CurtainDefault3D.transform.Translate(0.0f, 0.0f, this.parentPopBG.transform.position.z+0.00001f);
		this.CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		// Two identical curtains differ only in layer (10 and 0), so the dimming shows on either
		// layer.
		this.CurtainDefault3D.layer = 10;

		rects = new Rect[1];
		pieces = new int[1];
		pieces[0] = 1;
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, pieces);
		this.CurtainDefault0 = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, this.textureImagePaths[pieces[0]], this.baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		this.CurtainDefault0.transform.Translate(0.0f, 0.0f, this.parentPopBG.transform.position.z+0.00001f);
		this.CurtainDefault0.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		this.CurtainDefault0.layer = 0;
		
		// テキスト
		int textSize = 52;
		position = new Vector3(0.0f, 0.0f, 0f);
		// Placeholder, replaced by setinfo.
		text = "○○○○○○○○";

		explainObj = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center, textSize, Color.black, ontext, null);
		explainObj.transform.position = this.parentPopBG.transform.position;
		// Same placement pattern as the buttons: move to the window's bottom-left corner, then
		// offset by fractions of its size. Here that is 50% across and 55% up, pulled 0.0001
		// forward in z.
		explainObj.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f,  -0.0001f);
		float posX = popBGWidth*0.5f;
		float posY = popBGHeight*0.55f;
		explainObj.transform.Translate(new Vector3(posX, posY , 0.0f));
		explainObj.layer = 10;
		explainObj.GetComponent<MeshCollider>().enabled = false;
		explainObj.transform.parent = GUI.transform;
		this.baseTextMaterial = explainObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		
		// ONマウス代入
		ontex.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		ontex.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		ontex.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
	
		
		// 閉じるボタン
		ontex.onUpAsButton = null;
		rects = new Rect[2];
		pieces = new int[]{2,3};
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, pieces);
		// linkBtn sits at 75% of the width and 20% of the height of the window; yesBtn mirrors it
		// at 25%.
		linkBtn = GUI3DTextureBase.Instantiate(0, position, rects, textureImagePaths[pieces[0]], baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		linkBtn.transform.position = this.parentPopBG.transform.position;
		linkBtn.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f,  -0.0001f);
		posX = popBGWidth*0.75f;
		posY = popBGHeight*0.2f;
		linkBtn.transform.Translate(new Vector3(posX, posY , 0.0f));
		linkBtn.transform.parent = GUI.transform;
		linkBtn.layer = 10;

		// 閉じるボタン
		ontex.onUpAsButton = null;
		rects = new Rect[2];
		pieces = new int[]{4,5};
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, pieces);
		yesBtn = GUI3DTextureBase.Instantiate(0, position, rects, textureImagePaths[pieces[0]], baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		yesBtn.transform.position = this.parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f,  -0.0001f);
		posX = popBGWidth*0.25f;
		posY = popBGHeight*0.2f;
		yesBtn.transform.Translate(new Vector3(posX, posY , 0.0f));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;

		// END表記ボタン
		ontex.onUpAsButton = null;
		rects = new Rect[2];
		pieces = new int[]{8,9};
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, pieces);
		// endBtn occupies the same spot as yesBtn and stays hidden until setinfo swaps the two.
		endBtn = GUI3DTextureBase.Instantiate(0, position, rects, textureImagePaths[pieces[0]], baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		endBtn.transform.position = this.parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f,  -0.0001f);
		posX = popBGWidth*0.25f;
		posY = popBGHeight*0.2f;
		endBtn.transform.Translate(new Vector3(posX, posY , 0.0f));
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;
		endBtn.SetActive(false);		

		// 閉じるボタン
		rects = new Rect[2];
		pieces = new int[]{2,3};
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, pieces);
		// tempBtn is never seen or clicked (renderer and collider off); its handler is only
		// invoked from Update when the closing slide ends.
		tempBtn = GUI3DTextureBase.Instantiate(0, position, rects, textureImagePaths[pieces[0]], baseMaterial, gameData.m_ScaleGUI, ontex, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		tempBtn.transform.position = this.parentPopBG.transform.position;
		tempBtn.transform.Translate(-popBGWidth/2.0f, -popBGHeight/2.0f,  -0.0001f);
		posX = -popBGWidth*0.25f;
		posY = -popBGHeight*0.2f;
		tempBtn.transform.Translate(new Vector3(posX, posY , 0.0f));
		tempBtn.transform.parent = GUI.transform;
		tempBtn.GetComponent<MeshCollider>().enabled = false;
		tempBtn.renderer.enabled = false;
		tempBtn.layer = 10;
		// Example: a popBGHeight of 300 and a screen height of 960 give initPosY = -630.
		this.initPosY = -(popBGHeight + gameData.m_screen_height)/2.0f;
    }

    public void setinfo(FarmPopUpData data)
    {
		string text = string.Empty;
		text = data.text;
		explainObj.GetComponent<GUI3DTextBase>().ChangeText(text);
		
		// linkId 10 retextures linkBtn to slots 6/7 and shows endBtn in place of yesBtn; other ids
		// leave the buttons as built.
		if(data.linkId == 10){
			Rect[] rects;
			int[] pieces = new int[]{6,7};
			rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, pieces);
			linkBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects ( rects ); 
			linkBtn.GetComponent<GUI3DTextureBase>().ChangeTexture (0);
			endBtn.SetActive(true);
			yesBtn.SetActive(false);
		}
    }
	public void SetLastShowMenu(bool flag){
		this.lastShowMenu = flag;
	}
	/// <summary>
	/// Forwards the press to whatever onUpAsButton handler yesBtn currently holds, passing the
	/// pressed control.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		
		yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton(gui);
    }
	/// <summary>
	/// yesBtn and endBtn share one handler because only one of them is visible at a time.
	/// </summary>
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
	
	public void ChangeLiskBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		linkBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
	public void ChangeTempBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
	/// <summary>
	/// Leaves the pop-up by switching to the "myHome" scene with the warehouse gift view
	/// preselected.
	/// </summary>
	public void OnPresent(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true,(int)IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setHomeKind (HomeKind.Warehouse);
		gameData.setWarehouseKind(WarehouseKind.Gift);
		gameData.setProfileKind(ProfileKind.None);
		CommonFunc.Instance().changeScene("myHome", true, true);
	}

	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
		CommonFunc.Instance().debugLog("OnBtnDown");
	}
	
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnBtnUp");
	}
	
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnBtnExit");
	}
	
	/// <summary>
	/// Needs InitView to have run. It shifts the object down by initPosY relative to its current
	/// position, so the object must be at the origin, as Update leaves it after each close.
	/// </summary>
	public void Rise()
	{
		this.CurtainDefault3D.SetActive(true);
		this.CurtainDefault0.SetActive(true);

		this.SetInitPosition();
		gameObject.SetActive(true);
		this.dirAnime = 1;
		this.isAnime = true;
		this.moveY = this.consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	public void Hide()
	{
		// If the rise has not finished, moveY is still positive and is flipped to the faster
		// downward speed. Otherwise the downward value set when the rise ended is kept. Example: a
		// GUI rect height of 1 gives -500 per frame.
		if(this.moveY > 0)
		{
			this.moveY = -this.consMoveY*AppFunc.Instance().getGameData().m_screenGUIRect.height*5;
		}
		this.dirAnime = -1;
		this.isAnime = true;
	}
		
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0, this.initPosY, 0);
	}
		
	void Update () {
		// 動いていたら
		if(this.isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// Moves by a fixed amount per frame with no frame-time scaling, so slide speed follows
			// the frame rate.
			gameObject.transform.Translate (0, this.moveY, 0);
			
			switch(this.dirAnime)
			{
			// 上へ
			case 1:
				// Rising ends once y passes 0. The object snaps to the origin, and the downward
				// speed is preloaded for Hide.
				if(this.moveY > 0 && (gameObject.transform.position.y > 0))
				{
					gameObject.transform.position = new Vector3(0, 0, 0);
					this.moveY = -this.consMoveY*gameData.m_screenGUIRect.height*5;
					this.isAnime = false;
				}
				break;
			
			// 下へ
			case -1:
				// Sinking ends at initPosY. The curtains are hidden and tempBtn's handler fires as
				// the close callback. The view is torn down, and the position is reset to the
				// origin for the next Rise.
				if(gameObject.transform.position.y <= this.initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false);
					this.moveY = consMoveY*gameData.m_screenGUIRect.height;
					this.isAnime = false;
					this.CurtainDefault3D.SetActive(false);
					this.CurtainDefault0.SetActive(false);
					tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
					setActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}
	
}
