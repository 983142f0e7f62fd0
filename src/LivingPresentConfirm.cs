/*
 * Shows a confirmation popup for sending a present item to another user, sends the present to the
 * server, and reports the result. The popup is created hidden. Then setActive(true) builds the
 * whole 3D GUI through InitView, setItem fills in the texts and images, and Rise slides it up from
 * below the screen. OnYes posts the present.send request and getRequestPresentItem handles the
 * response. Hide slides the popup down, and when it reaches the bottom, Update calls
 * setActive(false), which destroys the GUI, so each showing rebuilds it. setItem stores the item
 * fields, which OnYes later reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Component that owns one confirmation popup. Its child GameObjects exist only between
/// setActive(true) and setActive(false), so any member that touches widgets must be called in that
/// window.
/// </summary>
public class LivingPresentConfirm : MonoBehaviour {
	public LivingBase parentBase{get; private set;}
	public GameObject GUI{ get; private set; }
	public GameObject yesBtn{get; private set;}
	public GameObject noBtn{get; private set;}
	public GameObject endBtn{get; private set;}
	/// <summary>
	/// Fraction of the screen width; Init multiplies it by m_screenRect.width (0.47535 × 1280 gives
	/// about 608.4), and later layout uses the scaled value.
	/// </summary>
	public float popBGWidth = 0.47535f;
	/// <summary>
	/// Fraction of the screen height, scaled in Init like popBGWidth.
	/// </summary>
	public float popBGHeight = 0.87291f;
	public GameObject nullpopBG;
	/// <summary>
	/// Pieces of the nine-plane window, filled by setNinePlanePopWindow in InitView.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	public GameObject explainObj{get; private set;}
	public GameObject imgObj{get; private set;}
	public GameObject nameObj{get; private set;}
	public GameObject numObj{get; private set;}
	public GameObject explaObj{get; private set;}
	public GameObject friName{get; private set;}
	public GameObject friValue{get; private set;}
	public GameObject imgObjEffHav{get; private set;}
	public GameObject imgObjEffHp{get; private set;}
	
	/// <summary>
	/// Id of the user who receives the present; sent as "tuid" by OnYes.
	/// </summary>
	public int ouId;
	public string uName;
	public int itemId;
	public WarehouseKind kind;
	public CropRankEnum rank;
	public int itemNum;
	public int saleNum;
	public int price;
	public string itemName;
	/// <summary>
	/// Item kind that OnYes sent to the server; the code-5 error branch of getRequestPresentItem
	/// reads it to pick the required farm level.
	/// </summary>
	public ItemKind itemKind;
	
	public bool isAnime{get; private set;}
	/// <summary>
	/// Slide direction: 1 while rising, -1 while hiding; Update branches on it.
	/// </summary>
	public int dirAnime{get; private set;}
	/// <summary>
	/// Per-frame vertical step; Init sets it to 100 and Rise and Hide derive moveY from it.
	/// </summary>
	public float consMoveY;
	public float moveY{get; private set;}	
	/// <summary>
	/// Off-screen start and end height of the slide, computed at the end of InitView.
	/// </summary>
	public float initPosY{get; private set;}
	
	public GameObject CurtainDefault3D{get; private set;}
	
	/// <summary>
	/// Atlas source paths; an index into this array is the sprite number used in every dspNum array
	/// in InitView.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rectangle of each packed texture in texMain, in the same order as textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	public bool initCreateFlag = true;
	
	/// <summary>
	/// Creates a child GameObject under parent, adds this component and runs Init. The returned
	/// component is inactive, because Init deactivates its GameObject.
	/// </summary>
	public static LivingPresentConfirm Instantiate(LivingBase parent)
	{
		GameObject obj = new GameObject("LivingPresentConfirm");
		obj.transform.parent = parent.transform;
		obj.AddComponent<LivingPresentConfirm>();
		obj.GetComponent<LivingPresentConfirm>().Init(parent);
		return obj.GetComponent<LivingPresentConfirm>();
	}
	
	/// <summary>
	/// One-time setup. It must run only once per instance, because each call multiplies popBGWidth
	/// and popBGHeight by the screen size again.
	/// </summary>
	public void Init(LivingBase parent)
	{
		parentBase = parent;
		
		consMoveY = 100.0f;
		
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// Keeps Update from running until the popup is shown.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Releases the generated texture and materials, then runs the hide path of setActive, which
	/// destroys the GUI objects and restores the short menu.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// Shows or tears down the popup. With false it destroys everything InitView created and
	/// re-enables the parent's short menu. With true it rebuilds the view, unloads unused assets,
	/// hides the loading indicator and disables the short menu.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(isActive == false)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);

			Destroy(parentPopBG);
			Destroy(matPopBG);
			
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(true);
		}
		else
		{
			InitView();
			// Runs after InitView has dropped its texBase references, so the individually loaded
			// source textures can be freed once they are packed into texMain.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false);
		}
	}
	
	/// <summary>
	/// Builds the popup hierarchy under a new "GUI" root. It loads the sprites into one atlas and
	/// creates the nine-plane window at screen center. It then places the text, image and button
	/// widgets relative to the window's bottom-left corner and computes the off-screen start
	/// height.
	/// </summary>
	public void InitView()
	{
		string text;
		AppGameData appGameData		= AppFunc.Instance().getGameData();
		AppUserData appUserData		= AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textOnMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureOnMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 offsetPos = new Vector3(0.0f,0.0f,0.0f);
		
		GUI = new GameObject ("GUI");
		GUI.transform.parent = transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		// Init textureImagePath
		textureImagePaths = new string[] 	{
			"Image/null",												// 0 : null 							[ create ]
			"Image/black_alpha",										// 1 : spacer 							[ create ]
			"Image/GUI/Item/item_s",									// 2 : item イメージ
			"Image/GUI/Button/button_022_0",						// 3 : button_022_0						[ create ]
			"Image/GUI/Button/button_022_1",						// 4 : button_022_1						[ create ]
			"Image/GUI/Button/button_023_0",						// 5 : button_023_0						[ create ]
			"Image/GUI/Button/button_023_1",						// 6 : button_023_1						[ create ]
			"Image/GUI/Parts/parts_002",							// 7 : parts_002
			"Image/GUI/Parts/parts_003",							// 8 : parts_003
			"Image/GUI/Button/button_193_0",						// 9 : ok_0
			"Image/GUI/Button/button_193_1",						// 10 : ok_1
			"Image/GUI/Button/button_up_001_0",						// 11 : object effect 効果上昇			[ create ]
			"Image/GUI/Button/button_stat_000_0",						// 12 : object effect HP 激減			[ create ]
		};														
		
		// initialize texBase
		texBase = new Texture2D[textureImagePaths.Length];
		
		// Each texBase entry lines up with its path, so PackTextures can return rects in the same
		// index order.
		for( int i = 0; i < textureImagePaths.Length; i++ ){
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );		
		}
		
		// Combine to texMain
		texMain = new Texture2D(0,0);
		// Packs with 1 pixel of padding into an atlas of at most 4096 pixels; rectUVs[i] is where
		// texBase[i] landed.
		rectUVs = texMain.PackTextures(texBase, 1 , 4096, false);	// fixed max
		
		// create baseMaterial
		baseMaterial = new Material(Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		
		// unload Resouces
		for( int i = 0; i < textureImagePaths.Length; i++ ){
			// Drops the references to the source textures now that they are packed, so they can be
			// unloaded later.
			texBase[i] = null;
		}
		System.GC.Collect();
		
		AppTextureData texData = AppFunc.Instance().getTextureData();
		
		// ****************************************************
		// PopWindowBase
		// ****************************************************
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Builds the window from the "window_008" nine-plane texture at the scaled popBGWidth ×
		// popBGHeight size, parented to parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"], 
													texData.popTexture["window_008"],	
													popBGWidth, 
													popBGHeight, 
													0, 
													1.0f, 
													popBGs, 
													texData.popRcUvs["window_008"], 
													parentPopBG, 
													appGameData.m_ScaleGUI, 
													matPopBG, 
													FilterMode.Bilinear, 
													false,
													textureOnMouse
													);
		
		// Puts the window at the center of the screen (0.5, 0.5) at depth 5; every widget below
		// takes its position from this.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5.0f));
		
		Rect[] tRects = new Rect[1];
		int[] dspNum  = new int[1];
		// dspNum holds the atlas indices to show; here it still holds 0, so the null sprite is
		// used.
		tRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, dspNum);
		
		// mainShader one
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, 5.0f), 
			tRects,
			textureImagePaths[dspNum[0]],	// pass original sprite number
			baseMaterial,
			appGameData.m_ScaleGUI,
			textureOnMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1 // depth is ScreenCurtain Fixed
			);
		nullpopBG.transform.parent = GUI.transform;		
		// From here on, widgets share the renderer's material instead of the one created above,
		// and the hide path destroys this shared one.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		tRects = new Rect[1];
		dspNum  = new int[]{1};
		tRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, dspNum);
		CurtainDefault3D	= GUI3DTextureBase.Instantiate( 0,
											new Vector3( 0.0f, 0.0f, 0.0f ),
											tRects,
											textureImagePaths[dspNum[0]],	// pass original sprite number
											baseMaterial,
											appGameData.m_ScaleGUI,
											textureOnMouse,
											GUIDefine.GUIAnchor.MiddleCenter,
											false,
											-1 // depth is ScreenCurtain Fixed
											);
		// Moves the curtain to the window's depth plus a tiny offset, so the two do not sit on
		// exactly the same depth.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		// Stretches the semi-transparent spacer sprite to cover the whole screen behind the
		// window.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		
		
		// Size value passed to the text widgets: 48 for the name, 42 for the count and the
		// explanation.
		int		lwidth		= 48;
		offsetPos	= new Vector3( 0.0f, 0.0f, 0.0f );
		
		
		//アイテム名前
		text		= "アイテム名";
		nameObj = GUI3DTextBase.Instantiate(0, text, offsetPos, TextAnchor.UpperCenter, TextAlignment.Center, lwidth, Color.black, textOnMouse );
		nameObj.transform.position = parentPopBG.transform.position;
		// Layout pattern used by every widget: start at the window center, move by half the window
		// size to its bottom-left corner (and slightly toward the camera), then move by fractions
		// of the window size. Here (0.5, 0.95) centers the name near the top: with a window about
		// 608 × 628, that is 282.6 above center.
		nameObj.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		float screenPosX 	= popBGWidth*0.5f;
		float screenPosY	= popBGHeight*0.95f;
		nameObj.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		// Layer 2 is Unity's built-in Ignore Raycast layer, so labels and images do not take
		// pointer hits.
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		// Later text widgets reuse this material rather than each creating their own.
		baseTextMaterial	= nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//アイテム画像
		tRects = new Rect[1];
		dspNum = new int[]{2};
		tRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, dspNum);
		// Placeholder item image at sprite 2; setItem swaps in the real item texture.
		imgObj = GUI3DTextureBase.Instantiate(0, offsetPos, tRects, textureImagePaths[dspNum[0]], baseMaterial, appGameData.m_ScaleGUI, textureOnMouse);
		imgObj.transform.position = parentPopBG.transform.position;
		imgObj.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.25f;
		screenPosY	= popBGHeight*0.72f;
		imgObj.transform.Translate( screenPosX, screenPosY, 0.0f );
		imgObj.layer = 2;
		imgObj.transform.parent = GUI.transform;
		
		//素材所持数
		lwidth		= 42;
		offsetPos	= new Vector3( 0.0f, 0.0f, 0.0f );
		text		= string.Empty;
		numObj = GUI3DTextBase.Instantiate(0, text, offsetPos, TextAnchor.UpperLeft, TextAlignment.Left, lwidth, Color.black, textOnMouse, baseTextMaterial );
		numObj.transform.position = parentPopBG.transform.position;
		numObj.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.45f;
		screenPosY	= popBGHeight*0.85f;
		numObj.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		numObj.layer = 2;
		numObj.transform.parent = GUI.transform;
		
		//アイテム説明
		lwidth		= 42;
		offsetPos	= new Vector3( 0.0f, 0.0f, 0.0f );
		text		= "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// Wraps the placeholder text to 45% of the window width; setItem wraps the real
		// explanation the same way.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, lwidth, (int)(popBGWidth * 0.45f));
		explaObj = GUI3DTextBase.Instantiate(0, text, offsetPos, TextAnchor.UpperLeft, TextAlignment.Left, lwidth, Color.black, textOnMouse, baseTextMaterial );
		explaObj.transform.position = parentPopBG.transform.position;
		explaObj.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.45f;
		screenPosY	= popBGHeight*0.77f;
		explaObj.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		explaObj.layer = 2;
		explaObj.transform.parent = GUI.transform;
		
		//好感度イベント名
		text		= "○○さんとの好感度";
		friName = GUI3DTextBase.Instantiate(0, text, offsetPos, TextAnchor.UpperCenter, TextAlignment.Center, 44, Color.black, textOnMouse, baseTextMaterial );
		friName.transform.position = parentPopBG.transform.position;
		friName.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.5f;
		screenPosY	= popBGHeight*0.5f;
		friName.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		friName.layer = 2;
		friName.transform.parent = GUI.transform;
		
		
		//好感度値
		text		= "好感度 ○○ → ○○ ";
		friValue = GUI3DTextBase.Instantiate(0, text, offsetPos, TextAnchor.UpperCenter, TextAlignment.Center, 44, Color.black, textOnMouse, baseTextMaterial );
		friValue.transform.position = parentPopBG.transform.position;
		friValue.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.5f;
		screenPosY	= popBGHeight*0.40f;
		friValue.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		friValue.layer = 2;
		friValue.transform.parent = GUI.transform;
		
		//確認メッセージ
		text		= "プレゼントを贈りますか？";
		explainObj = GUI3DTextBase.Instantiate(0, text, offsetPos, TextAnchor.UpperCenter, TextAlignment.Center, 44, Color.black, textOnMouse, baseTextMaterial );
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.5f;
		screenPosY	= popBGHeight*0.30f;
		explainObj.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;
		
		
		
		// Press feedback for all buttons: down shows sprite 1 (pressed), and up or exit return to
		// sprite 0.
		textureOnMouse.onDown = OnBtnDown;
		textureOnMouse.onUp = OnBtnUp;
		textureOnMouse.onExit = OnBtnExit;
		// OK
		textureOnMouse.onUpAsButton = this.OnYes;
		tRects = new Rect[2];
		// Each button uses a pair of atlas sprites, normal then pressed, matching the indices used
		// by ChangeTexture.
		dspNum = new int[]{3, 4};
		tRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, dspNum);
		yesBtn = GUI3DTextureBase.Instantiate(0, offsetPos, tRects, textureImagePaths[dspNum[0]], baseMaterial, appGameData.m_ScaleGUI, textureOnMouse);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.75f;
		screenPosY	= popBGHeight*0.15f;
		yesBtn.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		yesBtn.transform.parent = GUI.transform;
		// NO
		textureOnMouse.onUpAsButton = this.OnNo;
		tRects = new Rect[2];
		dspNum = new int[]{5, 6};
		tRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, dspNum);
		noBtn = GUI3DTextureBase.Instantiate(0, offsetPos, tRects, textureImagePaths[dspNum[0]], baseMaterial, appGameData.m_ScaleGUI, textureOnMouse);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.25f;
		screenPosY	= popBGHeight*0.15f;
		noBtn.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		noBtn.transform.parent = GUI.transform;
		// OK(along btn)
		textureOnMouse.onUpAsButton = this.OnNo;
		tRects = new Rect[2];
		dspNum = new int[]{9, 10};
		tRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, dspNum);
		endBtn = GUI3DTextureBase.Instantiate(0, offsetPos, tRects, textureImagePaths[dspNum[0]], baseMaterial, appGameData.m_ScaleGUI, textureOnMouse);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		screenPosX 	= popBGWidth*0.5f;
		screenPosY	= popBGHeight*0.15f;
		endBtn.transform.Translate( new Vector3( screenPosX, screenPosY, 0.0f ) );
		endBtn.transform.parent = GUI.transform;
		// The single centered OK button is created hidden.
		endBtn.SetActive(false);
		
		// Effect badges on the item image, using atlas sprites 11 and 12 with slightly different
		// depth offsets. setItem decides whether they show.
		imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectHarvest, ItemKind.Object, imgObjEffHav, imgObj, null, 11, -0.0001f, rectUVs, textureImagePaths, baseMaterial, textureOnMouse, GUI);
		
		imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectFAH, ItemKind.Object, imgObjEffHp, imgObj, null, 12, -0.0002f, rectUVs, textureImagePaths, baseMaterial, textureOnMouse, GUI);
		
		// Start and end height of the slide: a full half window plus half a screen below center.
		// For example, a height of 628 and a screen of 1136 give -882.
		initPosY	= -(popBGHeight + appGameData.m_screen_height) / 2.0f;
	}
	
	/// <summary>
	/// Sends the present request. id and tuid come from setItem. For warehouse kinds other than 0
	/// (crop), the kind's int value is sent as the ItemKind directly. For crops, the rank chooses
	/// the ItemKind, so rank A sends (int)ItemKind.CropA.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		AppGameData appGameData 	= AppFunc.Instance().getGameData();
		AppUserData appUserData		= AppFunc.Instance().getUserData();
		CommonFunc.Instance().debugLog("OnYes");
		
		Hashtable parameter			= new Hashtable();
		
		parameter.Add("id", itemId.ToString());
		parameter.Add("tuid", ouId.ToString());
		int intKind					= (int)kind;
		if( (int)kind == 0 )	// Cropなら
		{
			switch( rank )
			{
			case CropRankEnum.Seed:
				intKind		= (int)ItemKind.Crop;
				break;
			case CropRankEnum.B:
				intKind		= (int)ItemKind.CropB;
				break;
			case CropRankEnum.A:
				intKind		= (int)ItemKind.CropA;
				break;
			case CropRankEnum.S:
				intKind		= (int)ItemKind.CropS;
				break;
			}
		}
		// Stored so the farm-level error message in getRequestPresentItem can tell which kind was
		// sent.
		itemKind = (ItemKind)intKind;
		parameter.Add("kind", intKind.ToString());
		CommonFunc.Instance().debugLog(((int)kind).ToString());
		CommonFunc.Instance().debugLog(itemId.ToString());
		CommonFunc.Instance().debugLog(ouId.ToString());
		
		// The server reply is handled asynchronously by getRequestPresentItem.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("present.send", parameter, getRequestPresentItem);		
	}
	
	/// <summary>
	/// Cancel: plays the back sound, resets the button sprite and slides the popup away.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
	}
	
	/// <summary>
	/// Fills the popup for one item. It must be called after setActive(true), because it writes
	/// into widgets that InitView creates. It looks up the name, explanation, owned count and
	/// friendliness gain for the given warehouse kind, then updates the labels and the effect
	/// badges.
	/// </summary>
	public void setItem(int ouid, string uName, int id, WarehouseKind kind, int num, CropRankEnum rnk = CropRankEnum.Seed)
	{
		ouId = ouid;
		this.uName = uName;
		string setString = string.Empty;
		itemId = id;
		itemNum = num;
		this.kind = kind;
		this.rank = rnk;
		int friend = 0;
		AppGameData appGameData 	= AppFunc.Instance().getGameData();
		AppUserData appUserData		= AppFunc.Instance().getUserData();
		
		switch(kind)
		{
		case WarehouseKind.Crop:
			imgObj.GetComponent<GUI3DTextureBase>().setDlCropTexture(id, TextureSizeKind.S, rnk);
			break;
		case WarehouseKind.Object:
			imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, id, TextureSizeKind.S, 0);
			break;
		case WarehouseKind.Avatar:
			imgObj.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(id, TextureSizeKind.S);
			break;
		case WarehouseKind.Item:
			imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, id, TextureSizeKind.S, 0);
			break;
		}

		//アイテム名前
		switch(kind)
		{
		case WarehouseKind.Crop:
			itemName = appGameData.getCropData(id).name;
			setString = appGameData.getCropData(id).explanation;
			friend = appGameData.getCropData(id).friendly;
			// Starts from a new default record, so a crop the user does not own still yields the
			// counts of an empty instance instead of failing.
			UserHaveCrop haveCrop = new UserHaveCrop();
			foreach(UserHaveCrop data in appUserData.m_haveCrop)
			{
				if(data.cropId == id)
				{
					haveCrop = data;
					break;
				}
			}
			switch( rank )
			{
			case CropRankEnum.Seed:
				itemNum = haveCrop.seedNum;
				itemName += "のタネ";
				// For crops, the base friendliness is scaled by the rank factor and truncated to
				// int, replacing the value set above.
				friend = (int)(appGameData.getCropData(id).friendly * AppDefine.CROP_RANK_SEED);
				break;
			case CropRankEnum.B:
				itemNum = haveCrop.rankBNum;
				itemName += CropRankEnum.B;
				friend = (int)(appGameData.getCropData(id).friendly * AppDefine.CROP_RANK_B);
				break;
			case CropRankEnum.A:
				itemNum = haveCrop.rankANum;
				itemName += CropRankEnum.A;
				friend = (int)(appGameData.getCropData(id).friendly * AppDefine.CROP_RANK_A);
				break;
			case CropRankEnum.S:
				itemNum = haveCrop.rankSNum;
				itemName += CropRankEnum.S;
				friend = (int)(appGameData.getCropData(id).friendly * AppDefine.CROP_RANK_S);
				break;
			}
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			break;
		case WarehouseKind.Object:
			itemName = appGameData.getObjectData(id).name;
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			setString = appGameData.getObjectData(id).explanation;
			friend = appGameData.getObjectData(id).friendly;
			// If the user has no record for this id, itemNum keeps the num passed in.
			foreach(UserHaveObject haveObject in appUserData.m_haveObject)
			{
				if(haveObject.objectId != id)
					continue;
				itemNum = haveObject.num;
				break;
			}
			break;
		case WarehouseKind.Avatar:
			itemName = appGameData.getAvatarData(id).name;
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			setString = appGameData.getAvatarData(id).explanation;
			friend = appGameData.getAvatarData(id).friendly;
			foreach(UserHaveAvatar haveAvatar in appUserData.m_haveAvatar)
			{
				if(haveAvatar.avatarId != id)
					continue;
				itemNum = haveAvatar.num;
				break;
			}
			break;
		case WarehouseKind.Item:
			itemName = appGameData.getItemData(id).name;
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			setString = appGameData.getItemData(id).explanation;
			friend = appGameData.getItemData(id).addFriendly;
			foreach(UserItem item in appUserData.m_item)
			{
				if(item.itemId != id)
					continue;
				itemNum = item.num;
				break;
			}
			break;
		}
		
		int friRate = 100;	// 等倍固定
		// Applies the present event's rate as a percentage, with 100 as the default. Integer math
		// truncates: a gain of 7 at rate 150 gives 1050 / 100 = 10.
		friRate = appGameData.getEventInfoParam0(EventKind.FSPresent, friRate);
		friend = friend * friRate / 100;
		
		bool viewRankHavestIconf = false;
		if(kind == WarehouseKind.Crop
		&& appGameData.getEventActive(EventKind.RankHarvest))
		{
			int id_tmp = appGameData.getEventInfo(EventKind.RankHarvest).id;
			if(id_tmp != -1)
			{
				viewRankHavestIconf = appGameData.getEventCropInfoActive(id_tmp, itemId);
			}
		}
		CommonFunc.Instance().debugLog(viewRankHavestIconf);
		
		// 説明
		setString = CommonFunc.Instance().setAutomaticCarrierReturn3D(setString, 42, (int)(popBGWidth * 0.45f));
		explaObj.GetComponent<GUI3DTextBase>().ChangeText(setString);
		
		setString = "所持数 "+itemNum.ToString();
		numObj.GetComponent<GUI3DTextBase>().ChangeText(setString);
		
		setString = uName+"さんとの";
		friName.GetComponent<GUI3DTextBase>().ChangeText(setString);
		
		setString = "好感度が "+friend.ToString()+" あがります";
		friValue.GetComponent<GUI3DTextBase>().ChangeText(setString);
		
		// EventInfo ... ハートを上昇させます
		bool setParam = false;
		// Effect badges apply only to objects; every other kind hides both.
		if(kind == WarehouseKind.Object)
		{
			setParam = CommonFunc.Instance().checkObjectEffect(id, EventKind.ObjectHarvest);
		}
		imgObjEffHav.SetActive(setParam);
		
		// EventInfo ... ハートを激減させます
		setParam = false;
		if(kind == WarehouseKind.Object)
		{
			setParam = CommonFunc.Instance().checkObjectEffect(id, EventKind.ObjectFAH);
		}
		imgObjEffHp.SetActive(setParam);
	}
	
	/// <summary>
	/// Shows the pressed sprite while the pointer is held down.
	/// </summary>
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
	/// Starts the slide-in. SetInitPosition moves relative to the current position, so the popup
	/// must be at the origin, as Update leaves it after a hide. With initPosY -882 and a step of
	/// 100, the ninth frame reaches 18 and snaps to 0.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime			= 1;
		isAnime				= true;
		moveY				= consMoveY;
		// Turns off the loading mask now that the popup is taking over.
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Starts the slide-out. If moveY is still positive (hidden during the rise), it is flipped to
	/// a large downward step; after a finished rise, Update has already set this value.
	/// </summary>
	public void Hide()
	{
		if(moveY > 0.0f)
		{
			moveY			= -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime			= -1;
		isAnime				= true;
	}
	
	/// <summary>
	/// Relative move, so calling it twice moves the popup twice as far.
	/// </summary>
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0.0f, initPosY ,0.0f);
	}
	
	/// <summary>
	/// Drives the slide animation one moveY step per frame while isAnime is set.
	/// </summary>
	void Update()
	{
		if(isAnime == true)
		{
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0.0f, moveY, 0.0f);
			switch(dirAnime)
			{
			case 1://elevate
				if(moveY > 0.0f)
				{
					// Once the popup passes the origin it snaps there and prepares the downward
					// step that Hide uses.
					if(gameObject.transform.position.y > 0.0f)
					{
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						moveY = -consMoveY  * appGameData.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
			case -1://hide
				// Reaching initPosY ends the hide. It restores the step, tears down the GUI
				// through setActive(false), and resets the position to the origin so the next Rise
				// starts from a known place.
				if(gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY			= consMoveY * appGameData.m_screenGUIRect.height;
					isAnime			= false;
					
					setActive(false);
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Handles the present.send response. If serverRequestState rejects the result, it returns at
	/// once. Code 0 closes the present screens, opens the chat log and shows a summary. Codes 2 to
	/// 5 show an error whose OK button also returns to the chat log. Code 1 and any other code
	/// return the present screen to the item selection scene instead.
	/// </summary>
	public void getRequestPresentItem(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestChatMenuBuy");
		
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;		// 通信制御要求のある時は抜ける
		}
		
		AppGameData appGameData 	= AppFunc.Instance().getGameData();
		AppUserData appUserData		= AppFunc.Instance().getUserData();
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			// Success payload; "kexp", "klevelup" and "friendship" are optional, and a missing or
			// null key leaves the reset values.
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog( "RequestChatMenuBuy ok" );
			Hide();
			parentBase.livingPresent.setActive(false);
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			parentBase.livingChat.setActive(true);
			parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
			appGameData.m_kExp = 0;
			if(dic.Contains("kexp") && dic["kexp"] != null)
			{
				appGameData.m_kExp = int.Parse(dic["kexp"].ToString());
			}
			
			// Cleared first so a response without "klevelup" does not leave level-up info from an
			// earlier request.
			appGameData.m_klevelInfo.clear();
			if(dic.Contains("klevelup") && dic["klevelup"] != null)
			{
				IDictionary dicLevel = (IDictionary)dic["klevelup"];
				appGameData.setKLevelUpInfo(ref appGameData.m_klevelInfo, dicLevel);
			}
			
			appGameData.m_friendshipUpNum = 0;
			if(dic.Contains("friendship") && dic["friendship"] != null)
			{
				appGameData.m_friendshipUpNum = int.Parse(dic["friendship"].ToString());
			}
			
			// The message gains a second line only when something rose. For example, kexp 5 and
			// friendship 3 give "…贈りました\n婚活ポイント 5、好感度 3UP！", while kexp 5 alone omits the comma
			// part.
			string text = uName+"さんにプレゼントを贈りました";
			
			if(appGameData.m_kExp > 0 || appGameData.m_friendshipUpNum > 0)
				text += "\n";
			
			if(appGameData.m_kExp > 0)
				text += "婚活ポイント "+ appGameData.m_kExp.ToString();
			
			if(appGameData.m_kExp > 0 && appGameData.m_friendshipUpNum > 0)
				text += "、";
			
			if(appGameData.m_friendshipUpNum > 0)
				text += "好感度 "+ appGameData.m_friendshipUpNum.ToString();
			
			if(appGameData.m_kExp > 0 || appGameData.m_friendshipUpNum > 0)
				text += "UP！";
			
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(text);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		
			AppManager.GetAppManager().miniMesWnd.Rise();
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 2)
		{
			// サーバリクエスト状態を解除する
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);	
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> toYesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string text = string.Empty;
			
			text = "プレゼントできないユーザです";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			
			// The error OK button closes the error window, hides this popup and sends the user
			// back to the chat log.
			toYesFunc.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();	
				parentBase.livingPresent.setActive(false);
				parentBase.livingChat.setActive(true);
				parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(toYesFunc);
			
			AppManager.GetAppManager().errorWnd.Rise();
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3)
		{
			// サーバリクエスト状態を解除する
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);	
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> toYesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string text = string.Empty;
			
			text = "プレゼントは1ユーザ30分につき1回までしかできません";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			
			toYesFunc.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();	
				parentBase.livingPresent.setActive(false);
				parentBase.livingChat.setActive(true);
				parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(toYesFunc);
			
			AppManager.GetAppManager().errorWnd.Rise();
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4)
		{
			// サーバリクエスト状態を解除する
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);	
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> toYesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string text = string.Empty;
			
			text = "アイテムを所持していません";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			
			toYesFunc.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();	
				parentBase.livingPresent.setActive(false);
				parentBase.livingChat.setActive(true);
				parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(toYesFunc);
			
			AppManager.GetAppManager().errorWnd.Rise();
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 5)
		{
			// サーバリクエスト状態を解除する
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);	
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> toYesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string text = string.Empty;
			int level = 0;
			// Picks the required farm level for the item kind that OnYes sent; unknown kinds leave
			// level at 0.
			switch(itemKind)
			{
			case ItemKind.Crop:
			case ItemKind.CropB:
			case ItemKind.CropA:
			case ItemKind.CropS:
				level = AppFunc.Instance().getGameData().m_presentSendFarmLevel.crop;
				break;
			case ItemKind.Object:
				level = AppFunc.Instance().getGameData().m_presentSendFarmLevel.obj;
				break;
			case ItemKind.Avatar:
				level = AppFunc.Instance().getGameData().m_presentSendFarmLevel.avatar;
				break;
			case ItemKind.Item:
				level = AppFunc.Instance().getGameData().m_presentSendFarmLevel.support_item;
				break;
			default:
				break;
			}
			text = "作物以外をプレゼントするには、\n農園レベル"+level.ToString()+"以上必要です。";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			
			toYesFunc.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();	
				parentBase.livingPresent.setActive(false);
				parentBase.livingChat.setActive(true);
				parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(toYesFunc);
			
			AppManager.GetAppManager().errorWnd.Rise();
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);	
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> toYesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string text = string.Empty;
			
			// Code 1 gets its own message; every other code gets the generic present error.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 1:
				text = "これは送れないアイテムです";
				break;
			default:
				text = "プレゼントエラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			
			// Unlike the other errors, OK here keeps the present screen open and returns it to
			// item selection.
			toYesFunc.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();	
				parentBase.livingPresent.scene = LivingPresent.Scene.SetItem;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(toYesFunc);
			
			AppManager.GetAppManager().errorWnd.Rise();
		}
	}
}
