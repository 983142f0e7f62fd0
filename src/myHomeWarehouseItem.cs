/*
 * Shows one warehouse item in a popup, asks whether to use it, and sends a use request to the
 * server. Instantiate makes a hidden object and Init turns the window size from screen fractions
 * into units. setActive(true) builds the whole GUI through InitView, so it must run before
 * setItem, which fills the built widgets for one item id and count. Rise slides the popup up from
 * below the screen and Hide slides it back down, with Update moving it each frame. When the slide
 * down ends, Update calls setActive(false), which destroys the GUI, texture and materials. OnYes
 * sends "user.use_item", and getRequestUserItem shows either a message window or an error window
 * for the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GUIDefine;

public class myHomeWarehouseItem : MonoBehaviour {

	/// <summary>
	/// Set once by Init; used later to toggle the short menu and to switch the warehouse scene
	/// after the popup closes.
	/// </summary>
	public myHomeBase parentBase {get;private set;}
	public GameObject nullpopBG;

	public GameObject GUI {get;private set;}
	public GameObject yesBtn {get;private set;}
	public GameObject noBtn {get;private set;}
	public GameObject explainObj {get;private set;}
	public GameObject explainObj00 {get;private set;}
	public GameObject imgObj {get;private set;}
	public GameObject nameObj {get;private set;}
	public GameObject saleTitle {get;private set;}
	public GameObject saleObj {get;private set;}
	public GameObject explaObj {get;private set;}
	public GameObject saleNumObj {get;private set;}
	public GameObject totalPriceObj {get;private set;}
	public GameObject leftBtn {get;private set;}
	public GameObject rightBtn {get;private set;}
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Fractions of the screen size; Init multiplies both in place by the screen rect, so they hold
	/// units afterwards.
	/// </summary>
	public float popBGWidth = (0.40375f);
	public float popBGHeight = (0.87291f);
	public bool initCreateFlag = true;
	/// <summary>
	/// Animation state: isAnime turns per-frame movement on, dirAnime is 1 while rising and -1
	/// while hiding, moveY is the step per frame, and initPosY is the off-screen start height set
	/// at the end of InitView.
	/// </summary>
	public bool isAnime {get; private set;}
	public int dirAnime {get; private set;}
	public float moveY {get; private set;}
	public float initPosY {get; private set;}
	/// <summary>
	/// Base step per frame, set to 100 in Init; Rise and the movement speeds are derived from it.
	/// </summary>
	public float consMoveY;
	
	/// <summary>
	/// Item data written by setItem (id, count, name); saleNum and price are read only by OnArrow.
	/// </summary>
	public int itemId;
	public WarehouseKind kind;
	public CropRankEnum rank;
	public int itemNum;
	public int saleNum;
	public int price;
	public string itemName;

	public GameObject CurtainDefault3D {get;private set;}

	/// <summary>
	/// Atlas data: rectUVs[i] is the UV rect of textureImagePaths[i] inside texMain, and every ids
	/// array below indexes both.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	/// <summary>
	/// Returns the new component already initialized and inactive, because Init deactivates its
	/// GameObject; nothing shows until setActive(true) and Rise.
	/// </summary>
	public static myHomeWarehouseItem Instantiate(myHomeBase parent)
	{
		GameObject obj = new GameObject("myHomeWarehouseItem");
		obj.transform.parent = parent.transform;
		obj.AddComponent<myHomeWarehouseItem>();
		obj.GetComponent<myHomeWarehouseItem>().Init(parent);
		return obj.GetComponent<myHomeWarehouseItem>();
	}

	public void Init(myHomeBase parent)
	{
		parentBase = parent;
		consMoveY = 100.0f;

		// Example: with a 1080 x 1920 screen rect the window is 0.40375*1080 ≈ 436 wide and
		// 0.87291*1920 ≈ 1676 high.
		popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Frees the atlas and materials, then runs the setActive(false) teardown, which also destroys
	/// the GUI tree and shows the short menu again.
	/// </summary>
	public  void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// The GUI is rebuilt from scratch on each show. false destroys everything InitView created and
	/// gives the short menu back; true rebuilds the GUI and hides the short menu while the popup is
	/// open.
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
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else{
			InitView();
			// Runs after InitView has dropped its references to the source textures, so those
			// unused assets can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}

	/// <summary>
	/// Builds every widget under a new "GUI" object. Widgets are placed relative to parentPopBG, so
	/// the window must be positioned before anything else is laid out.
	/// </summary>
	public void InitView ()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		OnMouseDelegate<GUI3DTextBase> OnMouseTextHandler = new OnMouseDelegate<GUI3DTextBase>();
		OnMouseDelegate<GUI3DTextureBase> OnMouseHandler = new OnMouseDelegate<GUI3DTextureBase>();

		int i;
		Vector3 fitPosition = new Vector3(0.0f,0.0f,0.0f);
		string text = string.Empty;
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// Index order matters: 0 blank, 1 curtain, 2 item image, 3–4 yes normal/pressed, 5–6 no,
		// 7–10 minus/plus, 11–12 ok.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Item/item_s",

			"Image/GUI/Button/button_022_0",				//yes
			"Image/GUI/Button/button_022_1",

			"Image/GUI/Button/button_023_0",				//no
			"Image/GUI/Button/button_023_1",

			"Image/GUI/Button/button_141_0",				//-
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0",				//+
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_118_0",				//ok
			"Image/GUI/Button/button_118_1",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0, 0);
		// Packs all loaded textures into one atlas with 1 pixel of padding and a 4096 maximum
		// size; the returned rects follow the order of texBase.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		
		// The source textures are released after packing because the atlas already holds their
		// pixels.
		for(i = 0; i < textureImagePaths.Length; i++){
			texBase[i]  = null;
		}
		System.GC.Collect();

		AppTextureData man = AppFunc.Instance().getTextureData();
		// The window gets its own material, separate from the atlas material used by the other
		// widgets.
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(man.popPath["window_002_0"],
		                                            man.popTexture["window_002_0"],
		                                            popBGWidth,
		                                            popBGHeight,
		                                            0,
		                                            1.0f,
		                                            popBGs,
		                                            man.popRcUvs["window_002_0"],
		                                            parentPopBG,
		                                            gameData.m_ScaleGUI,
		                                            matPopBG,
		                                            FilterMode.Bilinear,
		                                            false,
		                                            OnMouseHandler);
		
		// Centers the window in the middle of the screen at depth 5.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5.0f));

		Rect[] rects = new Rect[1];
		int[] ids = new int[1];
		// ids[0] is still 0, so this widget uses the blank texture at index 0.
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,ids);
		nullpopBG = GUI3DTextureBase.Instantiate(0,
		                                         new Vector3(0,0,5.0f),
		                                         rects,
		                                         textureImagePaths[ids[0]],
		                                         baseMaterial,
		                                         gameData.m_ScaleGUI,
		                                         OnMouseHandler,
		                                         GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent = GUI.transform;
		// Later widgets are built with the material the renderer actually uses, and
		// setActive(false) destroys that same material.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rects = new Rect[1];
		ids = new int[]{ 1 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,ids);

		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
		                                                new Vector3(0,0,0.0f),
		                                                rects,
		                                                textureImagePaths[ids[0]],
		                                                baseMaterial,
		                                                gameData.m_ScaleGUI,
		                                                OnMouseHandler,
		                                                GUIAnchor.MiddleCenter);
		// Moves the curtain just past the window's z so the two do not sit at the same depth.
		CurtainDefault3D.transform.Translate(0,0,parentPopBG.transform.position.z + 0.00001f);
		// Scales the curtain to cover the screen; Rise shows it and the end of the hide animation
		// hides it again.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		int fontSize;

		fontSize = 46;
		fitPosition = new Vector3(0.0f,0.0f,0.0f);
		text = "アイテム名";
		nameObj = GUI3DTextBase.Instantiate(0,
		                                    text,
		                                    fitPosition,
		                                    TextAnchor.UpperCenter,
		                                    TextAlignment.Center,
		                                    fontSize,
		                                    Color.black,
		                                    OnMouseTextHandler
		                                    );
		nameObj.transform.position = parentPopBG.transform.position;
		// Every widget below is placed the same way: first at the window center, then shifted to
		// the window's bottom-left corner and 0.0001 toward the camera, then moved by fractions of
		// the window size. Here (0.5, 0.95) is top center, which is about (218, 1592) from the
		// corner for a 436 x 1676 window.
		nameObj.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
		float textPosX = popBGWidth * 0.5f;
		float textPosY = popBGHeight * 0.95f;
		nameObj.transform.Translate(new Vector3(textPosX,textPosY,0.0f));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so labels and the image do not take
		// mouse hits.
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		
		// The first text's material is captured and passed to every later text, so all labels
		// share one material.
		baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		rects = new Rect[1];
		ids = new int[]{ 2 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,ids);
		imgObj = GUI3DTextureBase.Instantiate(0,
		                                      fitPosition,
		                                      rects,
		                                      textureImagePaths[ids[0]],
		                                      baseMaterial,
		                                      gameData.m_ScaleGUI,
		                                      OnMouseHandler,
		                                      GUIAnchor.MiddleCenter);
		imgObj.transform.position = parentPopBG.transform.position;
		imgObj.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
		textPosX = popBGWidth * 0.25f;
		textPosY = popBGHeight * 0.72f;
		imgObj.transform.Translate(textPosX,textPosY,0.0f);
		imgObj.layer = 2;
		imgObj.transform.parent = GUI.transform;

		fontSize = 42;
		fitPosition = new Vector3(0.0f,0.0f,0.0f);
		text = string.Empty;
		saleObj = GUI3DTextBase.Instantiate(0,
		                                    text,
		                                    fitPosition,
		                                    TextAnchor.UpperLeft,
		                                    TextAlignment.Left,
		                                    fontSize,
		                                    Color.black,
		                                    OnMouseTextHandler,
		                                    baseTextMaterial
		                                    );
		saleObj.transform.position = parentPopBG.transform.position;
		saleObj.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
		textPosX = popBGWidth * 0.45f;
		textPosY = popBGHeight * 0.85f;
		saleObj.transform.Translate(new Vector3(textPosX,textPosY,0.0f));
		saleObj.layer = 2;
		saleObj.transform.parent = GUI.transform;

		
		fontSize = 42;
		fitPosition = new Vector3(0.0f,0.0f,0.0f);
		text = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// Wraps the text at 42 px font to 45% of the window width, the same width setItem uses for
		// the real description.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text,fontSize,(int)(popBGWidth * 0.45f));
		explaObj = GUI3DTextBase.Instantiate(0,
		                                     text,
		                                     fitPosition,
		                                     TextAnchor.UpperLeft,
		                                     TextAlignment.Left,
		                                     fontSize,
		                                     Color.black,
		                                     OnMouseTextHandler,
		                                     baseTextMaterial
		                                     );
		explaObj.transform.position = parentPopBG.transform.position;
		explaObj.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
		textPosX = popBGWidth * 0.45f;
		textPosY = popBGHeight * 0.77f;
		explaObj.transform.Translate(new Vector3(textPosX,textPosY,0.0f));
		explaObj.layer = 2;
		explaObj.transform.parent = GUI.transform;
		
		fontSize = 40;
		fitPosition = new Vector3(0.0f,0.0f,0.0f);
		text = "所持数 999";
		saleNumObj = GUI3DTextBase.Instantiate(0,
		                                       text,
		                                       fitPosition,
		                                       TextAnchor.MiddleCenter,
		                                       TextAlignment.Center,
		                                       fontSize,
		                                       Color.black,
		                                       OnMouseTextHandler,
		                                       baseTextMaterial
		                                       );
		saleNumObj.transform.position = parentPopBG.transform.position;
		saleNumObj.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
		textPosX = popBGWidth * 0.5f;
		textPosY = popBGHeight * 0.5f;
		saleNumObj.transform.Translate(new Vector3(textPosX,textPosY,0.0f));
		saleNumObj.layer = 2;
		saleNumObj.transform.parent = GUI.transform;

		fontSize = 42;
		fitPosition = new Vector3(0.0f,0.0f,0.0f);
		text = "アイテムを使用しますか？";
		explainObj00 = GUI3DTextBase.Instantiate(0,
		                                         text,
		                                         fitPosition,
		                                         TextAnchor.UpperCenter,
		                                         TextAlignment.Center,
		                                         fontSize,
		                                         Color.black,
		                                         OnMouseTextHandler,
		                                         baseTextMaterial
		                               );
		explainObj00.transform.position = parentPopBG.transform.position;
		explainObj00.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
		textPosX = popBGWidth * 0.5f;
		textPosY = popBGHeight * 0.4f;
		explainObj00.transform.Translate(new Vector3(textPosX,textPosY,0.0f));
		explainObj00.layer = 2;
		explainObj00.transform.parent = GUI.transform;
		
		// One handler object is used for both buttons. onUpAsButton is switched from OnNo to OnYes
		// between the two Instantiate calls, and the down/up/exit callbacks are cleared
		// afterwards.
		OnMouseHandler.onDown = OnBtnDown;
		OnMouseHandler.onUp = OnBtnUp;
		OnMouseHandler.onExit = OnBtnExit;

		OnMouseHandler.onUpAsButton = OnNo;
		rects = new Rect[2];
		// Frame 0 is the normal image and frame 1 the pressed one; OnBtnDown and OnBtnUp switch
		// between them.
		ids = new int[]{ 5,6 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,ids);
		noBtn = GUI3DTextureBase.Instantiate(0,
		                                                fitPosition,
		                                                rects,
		                                                textureImagePaths[ids[0]],
		                                                baseMaterial,
		                                                gameData.m_ScaleGUI,
		                                                OnMouseHandler,
		                                                GUIAnchor.MiddleCenter);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
		textPosX = popBGWidth * 0.25f;
		textPosY = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(textPosX,textPosY,0.0f));
		noBtn.transform.parent = GUI.transform;

		OnMouseHandler.onUpAsButton = OnYes;
		rects = new Rect[2];
		ids = new int[]{ 3,4 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,ids);
		yesBtn = GUI3DTextureBase.Instantiate(0,
		                                                fitPosition,
		                                                rects,
		                                                textureImagePaths[ids[0]],
		                                                baseMaterial,
		                                                gameData.m_ScaleGUI,
		                                                OnMouseHandler,
		                                                GUIAnchor.MiddleCenter);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
		textPosX = popBGWidth * 0.75f;
		textPosY = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(textPosX,textPosY,0.0f));
		yesBtn.transform.parent = GUI.transform;

		OnMouseHandler.onDown = null;
		OnMouseHandler.onUp = null;
		OnMouseHandler.onExit = null;
		
		// Start height puts the window fully below the screen. Example: -(1676 + 1920)/2 = -1798.
		initPosY = - (popBGHeight + gameData.m_screen_height)/ 2.0f;
	}

	/// <summary>
	/// Shows the loading indicator and posts the item id as a string; the reply is handled in
	/// getRequestUserItem.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog("OnYes");
		System.Collections.Hashtable args = new System.Collections.Hashtable();
		args.Add("item",itemId.ToString());
		CommonFunc.Instance().debugLog(itemId);

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.use_item",args, getRequestUserItem);
	}

	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		gui.ChangeTexture(0);

		Hide();
	}

	/// <summary>
	/// Requires InitView to have run, because it writes into imgObj, nameObj, explaObj, saleNumObj,
	/// explainObj00 and the buttons.
	/// </summary>
	public void setItem(int id,int num)
	{
		//GUI
		string text = string.Empty;
		
		itemId = id;
		itemNum = num;
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// cTable supplies the name, explanation and category shown below.
		AppItem cTable = gameData.getItemData(id);
		
		imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty,ItemKind.Item,id,TextureSizeKind.S,0);
		
		text = cTable.name;
		itemName = text;
		nameObj.GetComponent<GUI3DTextBase>().ChangeText(text);
		
		text = "説明 " + cTable.explanation;
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text,42,(int)(popBGWidth * 0.45f));
		explaObj.GetComponent<GUI3DTextBase>().ChangeText(text);
		text = "所持数 "+ itemNum.ToString();
		saleNumObj.GetComponent<GUI3DTextBase>().ChangeText(text);

		bool sw = false;
		// Only ApRecover items can be used here. Any other category gets a red note instead of the
		// question, and the category decides the extra line.
		if(cTable.category != ItemCategoryEnum.ApRecover){
			sw = true;
			text = "このアイテムはここでは使えません";
			switch(cTable.category){
			case ItemCategoryEnum.CropGuard:
			case ItemCategoryEnum.CropAddGrowth:
			case ItemCategoryEnum.Scarecrow:
			case ItemCategoryEnum.FixRank:
				text += "\n農園で使う事ができます";
				break;
			case ItemCategoryEnum.Amulet:
				text += "\n台風が来たときに自動で使用します";
				break;
			}

			explainObj00.GetComponent<GUI3DTextBase>().ChangeText(text);
			explainObj00.GetComponent<GUI3DTextBase>().ChangeColor(Color.red);
		}

		// For an item that cannot be used here, the count and yes button are hidden and the no
		// button becomes an ok button (atlas 11–12), moved to the horizontal center: corner x +
		// 0.5 * width is the window center, at 15% of the height.
		if(sw){
			saleNumObj.SetActive(false);
			yesBtn.SetActive(false);
			
			Rect[] rects = new Rect[2];
			int[] ids = new int[2];
			ids = new int[]{ 11,12 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,ids);
			noBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
			noBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			noBtn.transform.position = new Vector3(parentPopBG.transform.position.x - popBGWidth / 2.0f,
			                             parentPopBG.transform.position.y - popBGHeight / 2.0f,
			                             noBtn.transform.position.z);
			noBtn.transform.Translate(popBGWidth*0.5f,popBGHeight*0.15f,0.0f);
		}
	}
	
	/// <summary>
	/// Button id 0 lowers saleNum to no less than 1, and id 1 raises it to no more than itemNum.
	/// Example: itemNum 3, saleNum 2, press id 1 → 3, so the right arrow hides and the left arrow
	/// shows. With itemNum 1 both arrows hide. The total is price * saleNum, so price 50 with
	/// saleNum 3 shows 150.
	/// </summary>
	public void OnArrow(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		gui.ChangeTexture(0);
		
		int id = gui.id;
		switch(id){
		case 0:
			saleNum--;
			if(saleNum < 1){
				saleNum = 1;
			}
			break;
		case 1:
			saleNum++;
			if(saleNum > itemNum){
				saleNum = itemNum;
			}
			break;
		}
		
		if(itemNum > 1){
			if(saleNum <= 1){
				leftBtn.SetActive(false);
			}else{
				leftBtn.SetActive(true);
			}
		}else{
			leftBtn.SetActive(false);
		}


		if(itemNum > 1){	
			if(itemNum - saleNum <= 0){
				rightBtn.SetActive(false);
			}else{
				rightBtn.SetActive(true);
			}
		}else{
			rightBtn.SetActive(false);
		}
		
		string text = price.ToString() + "マリー × " + saleNum.ToString();
		saleNumObj.GetComponent<GUI3DTextBase>().ChangeText(text);
		text = "合計 "+ (price * saleNum).ToString() + "マリー";
		totalPriceObj.GetComponent<GUI3DTextBase>().ChangeText(text);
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
	/// Moves the object down by initPosY (a relative move from the origin where the last hide left
	/// it) and then slides it up by consMoveY per frame. Example: from -1798, eighteen steps of 100
	/// reach y = 2, which is above 0, so Update snaps it to the origin.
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
	}
	
	/// <summary>
	/// If the popup is still rising or resting with a positive step, the step is switched to a fast
	/// downward one; in either case the -1 branch of Update takes over.
	/// </summary>
	public void Hide()
	{
		dirAnime = - 1;
		if(moveY > 0){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		isAnime = true;
	}
	
	public void SetInitPosition()
	{
		// Translate is relative, so the starting height is right only when the object is at the
		// origin; Update resets it there at the end of each hide.
		this.gameObject.transform.Translate(0,initPosY,0);
	}

	void Update()
	{
		if(isAnime){
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0,moveY,0);
			
			switch(dirAnime){
			case 1:
				if(moveY > 0){
					// Overshoot past 0 is snapped back to the origin, and the downward step for
					// the next Hide is set in advance.
					if(gameObject.transform.position.y > 0){
						gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// When the window is back at its start height, the loading indicator turned on by
				// a successful use is cleared, the curtain is hidden and the GUI is torn down
				// through setActive(false). The position is then reset to the origin for the next
				// Rise.
				if(gameObject.transform.position.y <= initPosY){
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					
					setActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
				}
				break;
			}
		}
	}

	/// <summary>
	/// If serverRequestState rejects the result, the method returns at once with the indicator
	/// still showing. Code 0 hides the popup, returns the warehouse to its SetItem scene and
	/// reports the use in the mini message window. Other codes show an error window.
	/// </summary>
	public void getRequestUserItem(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestChatMenuBuy");
		if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false){
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			var i = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestChatMenuBuy ok");
			// The indicator is turned on again for the slide down; Update clears it when the hide
			// finishes.
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("recover");
			Hide();
			parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem;
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(itemName + "を使用しました");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			// The message window is raised at the yes button's depth so it draws relative to this
			// popup.
			AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);
		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
		
			OnMouseDelegate<GUI3DTextureBase> OnMouseHandler = new OnMouseDelegate<GUI3DTextureBase>();
			
			string error = string.Empty;
			// Codes 1 and 2 have specific messages, and every other nonzero code gets the generic
			// one.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
			case 1:
				error = "アイテムを持っていません";
				break;
			case 2:
				error = "HPを回復する必要はありません";
				break;
			default:
				error = "エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(error);
			// Closing the error window also slides this popup away and returns the warehouse to
			// its SetItem scene.
			OnMouseHandler.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem;
				return;
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(OnMouseHandler);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
}
