/*
 * A slide-in pop-up that shows one item's details in the farm scene. Instantiate attaches the
 * component under the parent's GUI, and Init scales the background size to the screen and leaves
 * the object inactive. setActive(true) builds the whole view through InitView: a texture atlas, a
 * nine-plane background, a curtain, buttons, text labels and effect icons. setActive(false)
 * destroys that view again. The expected order is Instantiate, setActive(true), setInfo, Rise and
 * then Hide, with Update moving the window each frame until the slide finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailWindow : MonoBehaviour
{
	/// <summary>
	/// Hidden object built from atlas index 0; its renderer's sharedMaterial becomes the
	/// baseMaterial that every later textured object is given.
	/// </summary>
	public GameObject nullpopBG;
	
	/// <summary>
	/// Passed with parentPopBG to setNinePlanePopWindow when the background is built.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	/// <summary>
	/// Starts as a fraction of the screen size; Init multiplies it in place into a size in screen
	/// units, so Init must run only once per instance.
	/// </summary>
	public float popBGWidth = 0.40375f;
	public float popBGHeight = 0.87291f;

	public MainFarmBase parentBase { get; private set; }

	public Material matPopBG = null;
	
	public GameObject GUI { get; private set; }
	public GameObject yesBtn{ get; private set; }
	public GameObject noBtn{ get; private set; }
	public GameObject endBtn{ get; private set; }
	public GameObject itemImg{ get; private set; }
	public GameObject itemName{ get; private set; }
	public GameObject itemExplain{ get; private set; }
	public GameObject wndExplain{ get; private set; }
	public GameObject wndCaution{ get; private set; }
	public GameObject imgObjEffHav{ get; private set; }
	public GameObject imgObjEffHp { get; private set; }
	/// <summary>
	/// Set to false by InitView.
	/// </summary>
	public bool initCreateFlag = true;

	/// <summary>
	/// Per-frame step for the slide animation; Init sets it to 100.
	/// </summary>
	public float consMoveY;
	public bool isAnime { get; private set; }
	/// <summary>
	/// 1 while rising into view and -1 while sliding away; Update branches on it.
	/// </summary>
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }
	/// <summary>
	/// Off-screen start height, set at the end of InitView as -(popBGHeight + screen height)/2.
	/// </summary>
	public float initPosY { get; private set; }
	
	//画像パス
	public string[] textureImagePaths;
	public Texture2D[] texBase;		// 再構成前の素材テクスチャ
	public Texture2D texMain;		// 再構成後のアトラス画像
	/// <summary>
	/// One UV rectangle per entry of textureImagePaths, in the same order, locating that image
	/// inside texMain.
	/// </summary>
	public Rect[] rectUVs;
	
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;

	public GameObject CurtainDefault3D { get; private set; }

	//-----------------------------------------------
	// ウィンドウ生成
	//-----------------------------------------------
	public static DetailWindow Instantiate(MainFarmBase parent)
	{
        GameObject obj = new GameObject("DetailWindow");

		// Parenting under the owner's GUI makes the window move and get destroyed with it.
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<DetailWindow>();
		obj.GetComponent<DetailWindow>().Init(parent);
		
		return obj.GetComponent<DetailWindow>();
	}
	
	//-----------------------------------------------
	// 初期化
	//-----------------------------------------------
	public void Init(MainFarmBase parent)
	{
		// 親オブジェクトを代入する
		parentBase = parent;
		
		// 初期移動量
		consMoveY = 100.0f;
		// Example: with a screen width of 1280, 0.40375 becomes 516.8.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// The window stays hidden and unbuilt until setActive(true) runs InitView.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Frees the atlas and materials, and then lets setActive(false) tear down the GUI tree and the
	/// curtain.
	/// </summary>
	public void OnDestroy()
	{
		//画像を解放
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		setActive(false);
	}

	/// <summary>
	/// Each true call builds a new GUI tree from scratch, so calls should alternate with false,
	/// which destroys everything InitView created.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(!isActive)
		{
			//画像を解放
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
		}
		else
		{
			//Initの内容
			InitView();
			
			//ロードの回収
			Resources.UnloadUnusedAssets();

			// Hides the loading indicator once the view is fully built.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		// OnTouchT is shared by all text labels. OnTouchAct has no handlers set while yesBtn and
		// noBtn are created, has the press handlers set before endBtn is created, and has them
		// cleared again before the labels and icons are made.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> OnTouchT = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnTouchAct = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 init_pos = new Vector3(0,0,0);
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		
		// Positions in this array are the indices used by every textureIndex below. 0 is the
		// hidden placeholder, 1 the curtain, 2 the item image, 3–4, 5–6 and 7–8 the normal/pressed
		// pairs of the three buttons, and 9 and 10 the effect icons. Reordering it changes every
		// object.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",									// 1		幕
			"Image/GUI/Item/item_m",								// 2
			"Image/GUI/Button/button_022_0",						// 3
			"Image/GUI/Button/button_022_1",						// 4
			"Image/GUI/Button/button_023_0",						// 5
			"Image/GUI/Button/button_023_1",						// 6
			"Image/GUI/Button/button_193_0",						// 7
			"Image/GUI/Button/button_193_1",						// 8
			"Image/GUI/Button/button_up_001_0",						// 9
			"Image/GUI/Button/button_stat_000_0",						// 10
		};

		texBase = new Texture2D[textureImagePaths.Length];
		for(int count = 0; count < textureImagePaths.Length; ++count){
			texBase[count] = (Texture2D)Resources.Load(textureImagePaths[count]);
		}

		// テクスチャ連結
		texMain = new Texture2D (0,0);
		// PackTextures resizes the empty texture into one atlas with 1 pixel of padding and at
		// most 4096 pixels per side. It returns rectangles in texBase order.
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);
		
		// マテリアル生成
		baseMaterial = new Material (Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		
		//参照を外す
		for(int count = 0; count < textureImagePaths.Length; ++count){
			// Dropping these references lets Resources.UnloadUnusedAssets in setActive free the
			// source textures, since only the packed atlas is used after this.
			texBase[count] = null;
		}
		
		//使用していないメモリの回収
		System.GC.Collect();

		// ポップの背景
		AppTextureData gameTextureData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Builds the background from nine pieces stretched to the scaled popBGWidth × popBGHeight.
		CommonFunc.Instance().setNinePlanePopWindow(gameTextureData.popPath["window_002_0"], gameTextureData.popTexture["window_002_0"],
			popBGWidth, popBGHeight, 10, 1.0f, popBGs, gameTextureData.popRcUvs["window_002_0"], parentPopBG, 
			gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, OnTouchAct);
		// Centres the background on the screen at z -5.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));

		Rect[] UVsActive;
		// The default array holds 0, so the placeholder below uses atlas index 0.
		int[] textureIndex = new int[1];

		UVsActive = new Rect[1];
		textureIndex = new int[1];
		UVsActive = CommonFunc.Instance().getGUI3DRectArray (rectUVs, textureIndex);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, -5.0f), UVsActive, textureImagePaths[textureIndex[0]], baseMaterial, gameData.m_ScaleGUI, OnTouchAct, GUIDefine.GUIAnchor.MiddleCenter, false);
		nullpopBG.transform.parent = GUI.transform;
		// Swaps baseMaterial for the material the placeholder's renderer actually uses, and
		// everything created afterwards receives that one.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		//カーテン
		UVsActive = new Rect[1];
		textureIndex = new int[1]{ 1 };
		UVsActive = CommonFunc.Instance().getGUI3DRectArray (rectUVs, textureIndex);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), UVsActive, textureImagePaths[textureIndex[0]], baseMaterial, gameData.m_ScaleGUI, OnTouchAct, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Offsets the curtain by a tiny amount from the background's depth so the two never share
		// a z value.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 10;
		
		// Buttons, image and labels sit 0.0001 on the other side of the background's depth from
		// the curtain.
		init_pos = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		
		UVsActive = new Rect[2];
		textureIndex = new int[2]{ 3, 4 };
		UVsActive = CommonFunc.Instance().getGUI3DRectArray (rectUVs, textureIndex);
		yesBtn = GUI3DTextureBase.Instantiate(0, init_pos, UVsActive, textureImagePaths[textureIndex[0]], baseMaterial, gameData.m_ScaleGUI, OnTouchAct, GUIDefine.GUIAnchor.MiddleCenter);
		// The first move goes from the centre to the background's bottom-left corner, and the
		// second goes to 75% of the width and 12% of the height. Example: for 516.8 × 628.5, x =
		// -258.4 + 387.6 = 129.2 and y = -314.25 + 75.42 = -238.83.
		yesBtn.transform.Translate (new Vector3 (-popBGWidth/2.0f, -popBGHeight/2.0f, 0.0f));
		yesBtn.transform.Translate (new Vector3 (popBGWidth * 0.75f, popBGHeight * 0.12f, 0.0f));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;
		
		UVsActive = new Rect[2];
		textureIndex = new int[2]{ 5, 6 };
		UVsActive = CommonFunc.Instance().getGUI3DRectArray (rectUVs, textureIndex);
		noBtn = GUI3DTextureBase.Instantiate(0, init_pos, UVsActive, textureImagePaths[textureIndex[0]], baseMaterial, gameData.m_ScaleGUI, OnTouchAct, GUIDefine.GUIAnchor.MiddleCenter);
		noBtn.transform.Translate (new Vector3 (-popBGWidth/2.0f, -popBGHeight/2.0f, 0.0f));
		// At 25% of the width the no button lands mirrored at x = -129.2 for the example size.
		noBtn.transform.Translate (new Vector3 (popBGWidth * 0.25f, popBGHeight * 0.12f, 0.0f));
		noBtn.transform.parent = GUI.transform;
		noBtn.layer = 10;
		OnTouchAct.onDown = OnBtnDown;
		OnTouchAct.onExit = OnBtnExit;
		OnTouchAct.onUp = OnBtnUp;
		// Press, release and leave swap between the two frames; onUpAsButton is routed to OnEnd.
		OnTouchAct.onUpAsButton = OnEnd;
		
		UVsActive = new Rect[2];
		textureIndex = new int[2]{ 7, 8 };
		UVsActive = CommonFunc.Instance().getGUI3DRectArray (rectUVs, textureIndex);
		endBtn = GUI3DTextureBase.Instantiate(0, init_pos, UVsActive, textureImagePaths[textureIndex[0]], baseMaterial, gameData.m_ScaleGUI, OnTouchAct, GUIDefine.GUIAnchor.MiddleCenter);
		endBtn.transform.Translate (new Vector3 (-popBGWidth/2.0f, -popBGHeight/2.0f, 0.0f));
		endBtn.transform.Translate (new Vector3 (popBGWidth * 0.5f, popBGHeight * 0.12f, 0.0f));
		endBtn.transform.parent = GUI.transform;
		// The end button is centred (50%) but starts hidden; when shown it behaves as the no
		// button through OnEnd.
		endBtn.SetActive(false);
		endBtn.layer = 10;

		OnTouchAct.onDown = null;
		OnTouchAct.onExit = null;
		OnTouchAct.onUp = null;
		OnTouchAct.onUpAsButton = null;

		string str = "アイテム名";
		itemName = GUI3DTextBase.Instantiate(0, str, init_pos, TextAnchor.UpperCenter, TextAlignment.Left, 46, Color.black, OnTouchT, null);
		// Labels start from the background's position, while the buttons start from init_pos.
		itemName.transform.position = parentPopBG.transform.position;
		itemName.transform.Translate (-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		itemName.transform.Translate (popBGWidth * 0.5f, popBGHeight * 0.96f, 0.0f);
		itemName.transform.parent = GUI.transform;
		itemName.layer = 10;
		// Labels and the image have their colliders turned off so touches pass through to the
		// buttons.
		itemName.GetComponent<MeshCollider>().enabled = false;

		// This text material is reused by itemExplain and wndExplain; wndCaution passes null
		// instead.
		baseTextMaterial = itemName.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		UVsActive = new Rect[1];
		textureIndex = new int[]{ 2 };
		UVsActive = CommonFunc.Instance().getGUI3DRectArray (rectUVs, textureIndex);
		itemImg = GUI3DTextureBase.Instantiate(0, init_pos, UVsActive, textureImagePaths[textureIndex[0]], baseMaterial, gameData.m_ScaleGUI, OnTouchAct, GUIDefine.GUIAnchor.MiddleCenter);
		itemImg.transform.position = parentPopBG.transform.position;
		itemImg.transform.Translate (-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		itemImg.transform.Translate (popBGWidth * 0.5f, popBGHeight * 0.7f, 0.0f);
		itemImg.transform.parent = GUI.transform;
		itemImg.layer = 10;
		itemImg.GetComponent<MeshCollider>().enabled = false;

		int tex_size = 44;
		str = "アイテム説明";
		// Wraps the text at 85% of the background width at the given text size.
		str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, tex_size, (int)(popBGWidth*0.85f));
		itemExplain = GUI3DTextBase.Instantiate(0, str, init_pos, TextAnchor.UpperCenter, TextAlignment.Left, tex_size, Color.black, OnTouchT, baseTextMaterial);
		itemExplain.transform.position = parentPopBG.transform.position;
		itemExplain.transform.Translate (-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		itemExplain.transform.Translate (popBGWidth * 0.5f, popBGHeight * 0.5f, 0.0f);
		itemExplain.transform.parent = GUI.transform;
		itemExplain.layer = 10;
		itemExplain.GetComponent<MeshCollider>().enabled = false;

		tex_size = 42;
		str = "この行動を行うと\nこれが必要になります";
		str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, tex_size, (int)(popBGWidth * 0.85f));
		wndExplain = GUI3DTextBase.Instantiate(0, str, init_pos, TextAnchor.UpperCenter, TextAlignment.Center, tex_size, Color.black, OnTouchT, baseTextMaterial);
		wndExplain.transform.position = parentPopBG.transform.position;
		wndExplain.transform.Translate (-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		wndExplain.transform.Translate (popBGWidth * 0.5f, popBGHeight * 0.35f, 0.0f);
		wndExplain.transform.parent = GUI.transform;
		wndExplain.layer = 10;
		wndExplain.GetComponent<MeshCollider>().enabled = false;

		tex_size = 42;
		str = string.Empty;
		str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, tex_size, (int)(popBGWidth * 0.85f));
		// The caution text starts empty and is drawn in red.
		wndCaution = GUI3DTextBase.Instantiate(0, str, init_pos, TextAnchor.UpperCenter, TextAlignment.Center, tex_size, Color.red, OnTouchT, null);
		wndCaution.transform.position = parentPopBG.transform.position;
		wndCaution.transform.Translate (-popBGWidth/2.0f, -popBGHeight/2.0f, -0.0001f);
		wndCaution.transform.Translate (popBGWidth * 0.5f, popBGHeight * 0.25f, 0.0f);
		wndCaution.transform.parent = GUI.transform;
		wndCaution.layer = 10;
		wndCaution.GetComponent<MeshCollider>().enabled = false;
		
		// The two effect icons are attached relative to itemImg using atlas indices 9 and 10. They
		// are placed 0.0001 and 0.0002 apart so they do not overlap in depth.
		imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectHarvest, ItemKind.Object, imgObjEffHav, 
		                                                    itemImg, null, 9, -0.0001f, rectUVs, textureImagePaths,
		                                                    baseMaterial, OnTouchAct, GUI, 10);
		imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectFAH, ItemKind.Object, imgObjEffHp, 
		                                                itemImg, null, 10, -0.0002f, rectUVs, textureImagePaths,
		                                                baseMaterial, OnTouchAct, GUI, 10);

		// Example: with popBGHeight 628.5 and a screen height of 720, the start height is -674.25,
		// which is below the visible area.
		initPosY = -(popBGHeight+gameData.m_screen_height)/2.0f;
	}

	/// <summary>
	/// Fills the labels, the image and the effect icons for one item. A kind other than Crop,
	/// Object or Item leaves the name empty and the image unchanged.
	/// </summary>
	public void setInfo(ItemKind kind, int id, string itmExplain, string explain)
	{
		string str = string.Empty;
		int tex_size = 0;
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		TextureSizeKind texSizeKind = TextureSizeKind.S;
		int textureIndex = 0;
		
		switch((int)kind)
		{
		case(int)ItemKind.Crop:
			AppCrop crop = gameData.getCropData(id);
			// Crops show their seed-rank picture and get a seed suffix on the crop name.
			itemImg.GetComponent<GUI3DTextureBase>().setDlCropTexture(id, texSizeKind, CropRankEnum.Seed);
			
			str = crop.name+"のタネ";
			
			break;
		case (int)ItemKind.Object:
			AppObject tileObj = gameData.getObjectData(id);
			itemImg.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, id, texSizeKind, textureIndex);
			str = tileObj.name;
			
			break;
		case (int)ItemKind.Item:
			AppItem item = gameData.getItemData(id);
			itemImg.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, id, texSizeKind, textureIndex);
			str = item.name;
			
			break;
		}
		
		itemName.GetComponent<GUI3DTextBase>().ChangeText(str);

		tex_size = 44;
		str = itmExplain;
		// Wrapped with the same size and width as in InitView so the layout matches the first
		// build.
		str = str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, tex_size, (int)(popBGWidth*0.85f));
		itemExplain.GetComponent<GUI3DTextBase>().ChangeText(str);
		
		tex_size = 42;
		str = explain;
		str = str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, tex_size, (int)(popBGWidth * 0.85f));
		wndExplain.GetComponent<GUI3DTextBase>().ChangeText(str);
		
		bool active_flg = false;
		
		if(kind == ItemKind.Crop)//作物以外ならfalse
		{
 			if(gameData.getEventActive(EventKind.RankHarvest))//イベントがアクティブである
			{
				int event_id = gameData.getEventInfo(EventKind.RankHarvest).id;
				// An id of -1 means there is no event info, so the crop check is skipped.
				if(event_id != -1)
				{
					active_flg = gameData.getEventCropInfoActive(event_id, id);
				}
			}
		}

		// The crop event result only reaches debugLog; active_flg is reset right after.
		CommonFunc.Instance().debugLog(active_flg);
		
		active_flg = false;
		if(kind == ItemKind.Object)//オブジェ以外ならfalse
		{
			active_flg = CommonFunc.Instance().checkObjectEffect(id, EventKind.ObjectHarvest);
		}
		// The harvest-effect icon is shown only for objects for which checkObjectEffect reports
		// that effect.
		imgObjEffHav.SetActive(active_flg);
		
		
		
		active_flg = false;
		if(kind == ItemKind.Object)//オブジェ以外ならfalse
		{
			active_flg = CommonFunc.Instance().checkObjectEffect(id, EventKind.ObjectFAH);
		}
		imgObjEffHp.SetActive(active_flg);		
		
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// Replaces the yes button's handlers with the caller's, since the button was created without
	/// any.
	/// </summary>
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Frame 1 is the pressed image of the button's pair and frame 0 the normal image.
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

	public void OnEnd(GUI3DTextureBase gui)
	{
		// Forwards to the no button's release handler, so the end button does whatever
		// ChangeNoBtnFunc installed.
		noBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
	}
	
	/// <summary>
	/// Rise needs the view built by setActive(true), because it uses CurtainDefault3D. It moves the
	/// window down to initPosY and starts it rising by consMoveY per frame.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		SetInitPosition ();
		this.gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		// Clears the app's load mask now that the window is on its way in.
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	public void Hide()
	{
		// A positive step means the window is still rising, so it is replaced by a downward step.
		// After a finished rise, Update has already stored that downward step.
		if(moveY > 0.0f)
		{
			moveY = -consMoveY*AppFunc.Instance().getGameData().m_screenGUIRect.height*5.0f;
		}
		dirAnime = -1;
		isAnime = true;
	}

	public void SetInitPosition()
	{
		// The move is relative, so it only lands at initPosY when the window starts at the origin,
		// where both ends of the animation leave it.
		gameObject.transform.Translate (0.0f, initPosY, 0.0f);
	}
	
	void Update()
	{
		//開始時のスクロール処理（バウンド処理）
		if(isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// The step is applied once per frame, with no scaling by frame time.
			gameObject.transform.Translate (0.0f, moveY, 0.0f);
			
			switch(dirAnime)
			{
				case(1):
					if(moveY > 0.0f)
					{
						// On overshooting the top, the window snaps to the origin, stores the
						// downward step for a later Hide, and stops.
						if(gameObject.transform.position.y > 0.0f)
						{
							gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
							moveY = -consMoveY*gameData.m_screenGUIRect.height*5.0f;
							isAnime = false;
						}
					}
					break;
				case(-1):
					// Once the window is back at or below the start height, the indicator is
					// hidden and the step reset. setActive(false) then destroys the view, which
					// Unity carries out at the end of the frame, so the curtain can still be
					// deactivated here. Position returns to the origin for the next Rise, which
					// needs another setActive(true) first.
					if(gameObject.transform.position.y <= initPosY)
					{
						CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
						moveY = consMoveY*gameData.m_screenGUIRect.height;
						isAnime = false;
						setActive (false);
					    gameObject.SetActive (false);
						CurtainDefault3D.SetActive(false);
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
					}
					break;
			}
		}
	}
}
