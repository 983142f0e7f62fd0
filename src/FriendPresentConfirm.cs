/*
 * Shows a confirmation window for sending one item as a present to another user, slides it up from
 * below the screen and back down, and sends the request to the server's present.send endpoint.
 * Instantiate creates it hidden under either a FriendBase or a myHomeBase parent, and each Init
 * overload records only its own parent. setActive(true) builds the whole GUI through InitView,
 * setItem then fills it for one item and target, and Rise starts the slide-in that Update drives
 * frame by frame. The yes button calls OnYes, whose reply is handled in getRequestPresentItem. The
 * no button and the reply paths call Hide, whose slide-out ends in setActive(false), which
 * destroys the built GUI and the packed texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


public class FriendPresentConfirm : MonoBehaviour
{
	/// <summary>
	/// Set by Init(FriendBase); when non-null it wins over myHomeParentBase in every parent check
	/// below, and the success path uses it to reload the Friend scene at the friend list.
	/// </summary>
	public FriendBase parentBase { get; private set; }
	/// <summary>
	/// Set by Init(myHomeBase); used only when parentBase is unset, for the short menu and for
	/// returning to the profile view through its friendPresent and myProfile members.
	/// </summary>
	public myHomeBase myHomeParentBase { get; private set; }

	/// <summary>
	/// Starts as a fraction of the screen width and is replaced in Init by its product with
	/// m_screenRect.width, so later code treats it as a size; Init must run once per instance or
	/// the fraction is applied twice.
	/// </summary>
	public float popBGWidth = 0.47535f; /**< ウィンドウの横幅 */
	/// <summary>
	/// Same conversion as popBGWidth, using the screen height; every child position in InitView is
	/// a fraction of this height measured up from the window's bottom edge.
	/// </summary>
	public float popBGHeight = 0.87291f; /**< ウィンドウの高さ */
	
	/**< NULLテクスチャのゲームオブジェクト */
	public GameObject nullpopBG;
	/**< ウィンドウ用テクスチャのゲームオブジェクト */
	public List<GameObject> popBGs;


	/// <summary>
	/// Root that InitView creates under this object; parentPopBG with the frame pieces and every
	/// widget end up under it, and setActive(false) destroys it, so setActive(true) must rebuild it
	/// before setItem writes to the widgets again.
	/// </summary>
	public GameObject GUI
	{
		private set;
		get;
	}

	/**< 親オブジェクト */
	public GameObject parentPopBG;
	public GameObject yesBtn /**< はいボタンを格納する */
	{
		private set;
		get;
	}
	public GameObject noBtn /**< いいえボタンを格納する */
	{
		private set;
		get;
	}
	public GameObject endBtn /**<OKボタンを格納する */
	{
		private set;
		get;
	}
	public GameObject explainObj { private set; get; }
	public GameObject imgObj { private set; get; }
	public GameObject nameObj { private set; get; }
	public GameObject numObj { private set; get; }
	public GameObject explaObj { private set; get; }
	public GameObject friName { private set; get; }
	public GameObject friValue { private set; get; }
	/// <summary>
	/// Frame material made in InitView and destroyed in setActive(false).
	/// </summary>
	public Material matPopBG;

	/// <summary>
	/// Effect icon placed on the item image for the ObjectHarvest event; setItem shows it only for
	/// objects that have that effect.
	/// </summary>
	public GameObject imgObjEffHav { private set; get; }
	/// <summary>
	/// Effect icon for the ObjectFAH event, placed slightly in front of imgObjEffHav and toggled
	/// the same way.
	/// </summary>
	public GameObject imgObjEffHp { private set; get; }

	/// <summary>
	/// Update moves the window only while this is true; Rise and Hide set it, and Update clears it
	/// when a slide reaches its end.
	/// </summary>
	public bool isAnime /**< アニメ中か */
	{
		private set;
		get;
	}
	
	/// <summary>
	/// 1 while sliding up (set by Rise), -1 while sliding down (set by Hide); Update switches on it
	/// and does nothing for other values.
	/// </summary>
	public int dirAnime /**< アニメの方向 */
	{
		private set;
		get;
	}

	/// <summary>
	/// Per-frame vertical translation applied by Update: positive while rising, negative while
	/// falling.
	/// </summary>
	public float moveY /**< Y座標の移動量 */
	{
		private set;
		get;
	}
	/// <summary>
	/// Init overwrites this with 100 whatever the inspector holds; Rise uses it as the upward step
	/// and Hide scales it for the downward step.
	/// </summary>
	public float consMoveY; /**< 移動量のデフォルト値 */
	/// <summary>
	/// Off-screen start height computed at the end of InitView; Rise moves down by it, and the
	/// slide-out ends once the y position reaches it.
	/// </summary>
	public float initPosY /** 初期位置 */
	{
		private set;
		get;
	}
	
	public bool initCreateFlag = true;

	/// <summary>
	/// Full-screen dimming quad that Rise shows behind the window and that is hidden when the
	/// slide-out ends.
	/// </summary>
	public GameObject CurtainDefault3D /**< 暗幕用ゲームオブジェクト */
	{
		private set;
		get;
	}

	//unityに保持するテクスチャ（取得先のパスが入れてある）
	public string[] textureImagePaths;
	//登録するテクスチャを格納
	public Texture2D[] texBase;
	//テクスチャをまとめたもの
	public Texture2D texMain;
	/// <summary>
	/// UV rectangles of the packed atlas, one per entry of textureImagePaths and in the same order,
	/// so an index into that array also selects the matching rectangle here.
	/// </summary>
	public Rect[] rectUVs;
	/// <summary>
	/// Atlas material; InitView later replaces the reference with the renderer material of the null
	/// object, and the texture widgets built after that share it.
	/// </summary>
	public Material baseMaterial;
	/// <summary>
	/// Text material taken from nameObj's renderer and passed to every later text widget.
	/// </summary>
	public Material baseTextMaterial;

	/// <summary>
	/// Target user id, sent as the tuid field of present.send; set by setItem.
	/// </summary>
	public int tuid = 0;
	public UserStatus targetUser;
	/// <summary>
	/// Item id passed to setItem and sent as the id field.
	/// </summary>
	public int itemId = 0;
	/// <summary>
	/// Warehouse category chosen in setItem; OnYes turns it, together with rank, into the kind
	/// field of the request.
	/// </summary>
	public WarehouseKind kind = WarehouseKind.Crop;
	public CropRankEnum rank = CropRankEnum.Seed;
	public int itemNum = 0;//持っている数
	public int saleNum = 0;//売るときの数
	public int price = 0;
	public string itemName = "";
	/// <summary>
	/// Resolved in OnYes from kind and rank; the error handler reads it to pick the farm level
	/// shown for server code 5.
	/// </summary>
	public ItemKind itemKind;

	/// <summary>
	/// Creates a new GameObject under the parent, adds this component and runs Init, which leaves
	/// the object inactive; the caller must call setActive(true) before setItem, because the
	/// widgets exist only after InitView.
	/// </summary>
	public static FriendPresentConfirm Instantiate(FriendBase parent)
	{
		GameObject obj = new GameObject("FriendPresentConfirm");
		obj.transform.parent = parent.transform;
		obj.AddComponent<FriendPresentConfirm>();
		obj.GetComponent<FriendPresentConfirm>().Init(parent);
		return obj.GetComponent<FriendPresentConfirm>();
	}

	/// <summary>
	/// Same as the FriendBase overload, for the home screen parent.
	/// </summary>
	public static FriendPresentConfirm Instantiate(myHomeBase parent)
	{
		GameObject obj = new GameObject("FriendPresentConfirm");
		obj.transform.parent = parent.transform;
		obj.AddComponent<FriendPresentConfirm>();
		obj.GetComponent<FriendPresentConfirm>().Init(parent);
		return obj.GetComponent<FriendPresentConfirm>();
	}
	
	/// <summary>
	/// Records the parent, fixes the slide step at 100, converts the window fractions into sizes
	/// and hides the object. Example: on a 640-wide screen popBGWidth 0.47535 becomes about 304.2.
	/// </summary>
	public void Init(FriendBase parent)
	{	
		parentBase = parent;
		consMoveY = 100.0f;
		
		popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;

		
		popBGs = new List<GameObject>();
		
		AppGameData appdata = AppFunc.Instance().getGameData();
		
		// While inactive no Update runs and nothing is built until setActive(true).
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Home screen counterpart of the other Init; the two differ only in which parent field they
	/// set.
	/// </summary>
	public void Init(myHomeBase parent)
	{	
		myHomeParentBase = parent;
		consMoveY = 100.0f;
		
		popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;

		
		popBGs = new List<GameObject>();
		
		AppGameData appdata = AppFunc.Instance().getGameData();
		
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Destroys the atlas texture and both materials, then runs the teardown path of setActive,
	/// which also shows the parent's short menu again.
	/// </summary>
	public void OnDestroy()
	{
		UnityEngine.Object.Destroy(texMain);
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		
		setActive(false);
	}

	/**
		@brief アクティブを設定する
		@param trueならアクティブ、falseなら非アクティブ
	*/
	public void setActive(bool isActive)
	{
		// false destroys what InitView made (atlas, materials, frame, GUI root, curtain) and shows
		// the parent's short menu again; true rebuilds the whole view from resources, frees unused
		// assets, turns off the loading indicator and hides the short menu. Each true call builds
		// a new GUI root, so true and false calls are expected to alternate.
		gameObject.SetActive(isActive);
		
		if(!isActive)
		{
			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);

			UnityEngine.Object.Destroy(parentPopBG);
			UnityEngine.Object.Destroy(matPopBG);
			UnityEngine.Object.Destroy(GUI);
			UnityEngine.Object.Destroy(CurtainDefault3D);

			// parentBase is checked first, so a FriendBase parent takes precedence when both are
			// set.
			if(parentBase)
				parentBase.shortMenu.shortMenuActive(true, false);
			else if(myHomeParentBase)
				myHomeParentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			InitView();
			// Runs after InitView has dropped its texBase references, so the separately loaded
			// source textures can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false); // ローディングインジケータ
			
			if(parentBase)
				parentBase.shortMenu.shortMenuActive(false, false);
			else if(myHomeParentBase)
				myHomeParentBase.shortMenu.shortMenuActive(false, false);
		}
	}
	
	/// <summary>
	/// Builds the window: packs the listed textures into one atlas, creates the frame, curtain,
	/// texts, item image, buttons and effect icons, and computes initPosY. Each widget is moved to
	/// the window centre, shifted by half the width and height to the bottom-left corner and 0.0001
	/// lower in z, then moved up and right by fractions of the window size.
	/// </summary>
	public void InitView()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 offsetPos = new Vector3(0.0f, 0.0f, 0.0f); 
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		//テクスチャのがっちゃんこ
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Item/item_s",

			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			
			"Image/GUI/Button/button_up_001_0",
			"Image/GUI/Button/button_stat_000_0",
		};
		
		//リソースフォルダからテクスチャを読み込み
		texBase = new Texture2D[ textureImagePaths.Length ];
		// The order of textureImagePaths fixes the index used by every texNoTable below and by the
		// effect icons (11 and 12), so new paths must be appended or all those indices shift.
		for( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[ i ] = (Texture2D)Resources.Load( textureImagePaths[ i ] );
		}
		
		
		texMain = new Texture2D( 0, 0 );
		// Packs with 1 pixel of padding and a 4096 maximum size; the returned rectangles follow
		// the input order.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		// After packing, the source references are dropped and a collection is forced, so this
		// component no longer holds the separate textures.
		for( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[ i ] = null;
		}
		System.GC.Collect();
		
		
		AppTextureData appTexData = AppFunc.Instance().getTextureData();
		//フレーム生成
		matPopBG = CommonFunc.Instance().createMaterial( 1.0f );	// ウィンドウマテリアル生成
		// Builds the nine-plane frame from the window_008 atlas entries, sized popBGWidth by
		// popBGHeight, under parentPopBG, adding its pieces to popBGs.
		CommonFunc.Instance().setNinePlanePopWindow(appTexData.popPath["window_008"], appTexData.popTexture["window_008"],
	                                                popBGWidth, popBGHeight, 0, 1.0f,
	                                                popBGs, appTexData.popRcUvs["window_008"],
	                                                parentPopBG, appGameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onMouseDelegate);
		
		// Centres the frame on the screen at depth 5; every later placement starts from this
		// position.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

		Rect[] rectTable = new Rect[1];
		int[] texNoTable = new int[ 1 ];
		// texNoTable starts as {0}, so this selects the rectangle of the first path.
		rectTable = CommonFunc.Instance().getGUI3DRectArray( rectUVs, texNoTable);
		
		// ヌルオブジェクト
		nullpopBG = GUI3DTextureBase.Instantiate(0,
	                                             new Vector3(0.0f, 0.0f, 5.0f),
	                                             rectTable,
	                                             textureImagePaths[texNoTable[0]],
	                                             baseMaterial,
	                                             appGameData.m_ScaleGUI,
	                                             onMouseDelegate,
	                                             GUIDefine.GUIAnchor.MiddleCenter,
	                                             false);
		nullpopBG.transform.parent = GUI.transform;

		// From here on baseMaterial is the material on the null object's renderer, and the later
		// texture widgets are built with it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		nullpopBG.SetActive(false);

		rectTable = new Rect[1];
		texNoTable = new int[ 1 ]{1};
		rectTable = CommonFunc.Instance().getGUI3DRectArray( rectUVs, texNoTable);
		
		// 暗幕用ゲームオブジェクト
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
	                                             new Vector3(0.0f, 0.0f, 0.0f),
	                                             rectTable,
	                                             textureImagePaths[texNoTable[0]],
	                                             baseMaterial,
	                                             appGameData.m_ScaleGUI,
	                                             onMouseDelegate,
	                                             GUIDefine.GUIAnchor.MiddleCenter,
	                                             false);
		// Moves the curtain in z by the frame's depth plus 0.00001 and scales it with
		// getScreenCurtain to cover the screen.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);


		//表示文章
		int fontSize = 46;
		offsetPos = new Vector3(0.0f, 0.0f, 0.0f); 
		// This local shadows the itemName field, so the field is not touched here; the text is a
		// placeholder that setItem replaces.
		string itemName = "アイテム名";
		nameObj = GUI3DTextBase.Instantiate(0,
	                                            itemName,
	                                            offsetPos,
	                                            TextAnchor.UpperCenter,
	                                            TextAlignment.Center,
	                                            fontSize,
	                                            Color.black, 
	                                            onMouseTextDelegate,
	                                            null);
		
		nameObj.transform.position = parentPopBG.transform.position;
		// Example with a 400 by 700 window: the corner shift is (-200, -350) and the next shift
		// (200, 665), leaving the name centred 315 above the window centre.
		nameObj.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		float offsetX = popBGWidth * 0.50f;
		float offsetY = popBGHeight * 0.95f;
		nameObj.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		nameObj.layer = 2;//GUI_layer
		
		nameObj.transform.parent = GUI.transform;

		// The material this first text ends up with is reused for every later text widget, which
		// receives it as its last argument.
		baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		rectTable = new Rect[1];
		texNoTable = new int[ 1 ]{ 2 };
		rectTable = CommonFunc.Instance().getGUI3DRectArray( rectUVs, texNoTable);
		imgObj = GUI3DTextureBase.Instantiate(0,
	                                              offsetPos,
	                                              rectTable,
	                                              textureImagePaths[texNoTable[0]],
	                                              baseMaterial,
	                                              appGameData.m_ScaleGUI,
	                                              onMouseDelegate,
	                                              GUIDefine.GUIAnchor.MiddleCenter,
	                                              false);
		imgObj.transform.position = parentPopBG.transform.position;
		
		imgObj.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		// The item image sits at a quarter of the width and 72% of the height, left of the count
		// and description, which start at 45% of the width.
		offsetX = popBGWidth * 0.25f;
		offsetY = popBGHeight * 0.72f;
		
		imgObj.transform.Translate(offsetX, offsetY, 0.0f);
		imgObj.layer = 2;//GUI_layer
		
		imgObj.transform.parent = GUI.transform;
		
		//個数
		fontSize = 42;
		offsetPos = new Vector3(0.0f, 0.0f, 0.0f); 
		itemName = "個数";
		numObj = GUI3DTextBase.Instantiate(0,
	                                           itemName,
	                                           offsetPos,
	                                           TextAnchor.UpperLeft,
	                                           TextAlignment.Left,
	                                           fontSize,
	                                           Color.black, 
	                                           onMouseTextDelegate,
	                                           baseTextMaterial);
		
		numObj.transform.position = parentPopBG.transform.position;
		numObj.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		offsetX = popBGWidth * 0.45f;
		offsetY = popBGHeight * 0.85f;
		numObj.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		numObj.layer = 2;//GUI_layer
		
		numObj.transform.parent = GUI.transform;
		
		//説明
		fontSize = 42;
		offsetPos = new Vector3(0.0f, 0.0f, 0.0f); 
		itemName = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// Wraps at 45% of the window width, the same width setItem uses when it replaces this
		// placeholder.
		itemName = CommonFunc.Instance().setAutomaticCarrierReturn3D(itemName, fontSize, (int)(popBGWidth * 0.45f));
		explaObj = GUI3DTextBase.Instantiate(0,
	                                           itemName,
	                                           offsetPos,
	                                           TextAnchor.UpperLeft,
	                                           TextAlignment.Left,
	                                           fontSize,
	                                           Color.black, 
	                                           onMouseTextDelegate,
	                                           baseTextMaterial);
		
		explaObj.transform.position = parentPopBG.transform.position;
		explaObj.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		offsetX = popBGWidth * 0.45f;
		offsetY = popBGHeight * 0.77f;

		explaObj.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		explaObj.layer = 2;//GUI_layer
		
		explaObj.transform.parent = GUI.transform;

		//好感度　内容
		itemName = "○○さんとの好感度";
		// This text and friValue reuse offsetPos and sit at 50% and 40% of the height; setItem
		// fills in the target's name and the friendship gain.
		friName = GUI3DTextBase.Instantiate(0,
	                                         itemName,
	                                         offsetPos,
	                                         TextAnchor.UpperCenter,
	                                         TextAlignment.Center,
	                                         44,
	                                         Color.black, 
	                                         onMouseTextDelegate,
	                                         baseTextMaterial);
		
		friName.transform.position = parentPopBG.transform.position;
		friName.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		offsetX = popBGWidth * 0.50f;
		offsetY = popBGHeight * 0.50f;
		friName.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		friName.layer = 2;//GUI_layer
		
		friName.transform.parent = GUI.transform;

		//好感度２
		itemName = "好感度 ○○ → ○○ ";
		friValue = GUI3DTextBase.Instantiate(0,
	                                         itemName,
	                                         offsetPos,
	                                         TextAnchor.UpperCenter,
	                                         TextAlignment.Center,
	                                         44,
	                                         Color.black, 
	                                         onMouseTextDelegate,
	                                         baseTextMaterial);
		
		friValue.transform.position = parentPopBG.transform.position;
		friValue.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		offsetX = popBGWidth * 0.50f;
		offsetY = popBGHeight * 0.40f;
		friValue.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		friValue.layer = 2;//GUI_layer
		
		friValue.transform.parent = GUI.transform;

		//確認メッセージ
		itemName = "プレゼントを贈りますか？";
		explainObj = GUI3DTextBase.Instantiate(0,
	                                          itemName,
	                                          offsetPos,
	                                          TextAnchor.UpperCenter,
	                                          TextAlignment.Center,
	                                          52,
	                                          Color.black, 
	                                          onMouseTextDelegate,
	                                          baseTextMaterial);
		
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		offsetX = popBGWidth * 0.50f;
		offsetY = popBGHeight * 0.30f;

		explainObj.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		explainObj.layer = 2;//GUI_layer
		
		explainObj.transform.parent = GUI.transform;

		//ボタン
		onMouseDelegate.onDown = (GUI3DTextureBase gui)=>
		{
			OnBtnDown(gui);
		};
		onMouseDelegate.onUp = (GUI3DTextureBase gui)=>
		{
			OnBtnUp(gui);
		};
		onMouseDelegate.onExit = (GUI3DTextureBase gui)=>
		{
			OnBtnExit(gui);
		};
		onMouseDelegate.onUpAsButton = (GUI3DTextureBase gui)=>
		{
			OnYes(gui);
		};

		rectTable = new Rect[2];
		texNoTable = new int[ 2 ]{3,4};
		rectTable = CommonFunc.Instance().getGUI3DRectArray( rectUVs, texNoTable);
		// The two rectangles are the normal and pressed textures; OnBtnDown switches to index 1
		// and the up and exit handlers return to 0.
		yesBtn = GUI3DTextureBase.Instantiate(0,
	                                              offsetPos,
	                                              rectTable,
	                                              textureImagePaths[texNoTable[0]],
	                                              baseMaterial,
	                                              appGameData.m_ScaleGUI,
	                                              onMouseDelegate,
	                                              GUIDefine.GUIAnchor.MiddleCenter,
	                                              false);
		yesBtn.transform.position = parentPopBG.transform.position;
		
		yesBtn.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		// Yes sits at 75% of the width and no at 25%, both at 15% of the height; the end button
		// sits between them at 50% and starts hidden.
		offsetX = popBGWidth * 0.75f;
		offsetY = popBGHeight * 0.15f;
		
		yesBtn.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		
		yesBtn.transform.parent = GUI.transform;

		onMouseDelegate.onUpAsButton = (GUI3DTextureBase gui)=>
		{
			OnNo(gui);
		};
		
		rectTable = new Rect[2];
		texNoTable = new int[ 2 ]{5,6};
		rectTable = CommonFunc.Instance().getGUI3DRectArray( rectUVs, texNoTable);
		noBtn = GUI3DTextureBase.Instantiate(0,
	                                             offsetPos,
	                                             rectTable,
	                                             textureImagePaths[texNoTable[0]],
	                                             baseMaterial,
	                                             appGameData.m_ScaleGUI,
	                                             onMouseDelegate,
	                                             GUIDefine.GUIAnchor.MiddleCenter,
	                                             false);
		noBtn.transform.position = parentPopBG.transform.position;
		
		noBtn.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		offsetX = popBGWidth * 0.25f;
		offsetY = popBGHeight * 0.15f;
		
		noBtn.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		
		noBtn.transform.parent = GUI.transform;
		
		onMouseDelegate.onUpAsButton = (GUI3DTextureBase gui)=>
		{
			OnNo(gui);
		};
		
		//endボタン
		rectTable = new Rect[2];
		texNoTable = new int[ 2 ]{9,10};
		rectTable = CommonFunc.Instance().getGUI3DRectArray( rectUVs, texNoTable);
		endBtn = GUI3DTextureBase.Instantiate(0,
	                                             offsetPos,
	                                             rectTable,
	                                             textureImagePaths[texNoTable[0]],
	                                             baseMaterial,
	                                             appGameData.m_ScaleGUI,
	                                             onMouseDelegate,
	                                             GUIDefine.GUIAnchor.MiddleCenter,
	                                             false);
		endBtn.transform.position = parentPopBG.transform.position;
		
		endBtn.transform.Translate(-1.0f * popBGWidth / 2.0f, -1.0f * popBGHeight / 2.0f, -0.0001f);
		offsetX = popBGWidth * 0.5f;
		offsetY = popBGHeight * 0.15f;
		
		endBtn.transform.Translate(new Vector3(offsetX, offsetY, 0.0f));
		
		endBtn.transform.parent = GUI.transform;

		endBtn.SetActive(false);


		//トッピングアイコン（現在実行中のイベント）
		imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectHarvest, ItemKind.Object, imgObjEffHav, imgObj, null, 11, -0.0001f, rectUVs,
		                                                              textureImagePaths, baseMaterial, onMouseDelegate, GUI, 0);
		imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectFAH, ItemKind.Object, imgObjEffHp, imgObj, null, 12, -0.0002f, rectUVs,
		                                                              textureImagePaths, baseMaterial, onMouseDelegate, GUI, 0);

		// Puts the window centre half a window plus half a screen below zero, so the whole window
		// starts under the screen. Example: a 700-high window on a 1136-high screen gives (-700 -
		// 1136) / 2 = -918.
		initPosY = (-1.0f * popBGHeight - appGameData.m_screen_height) / 2.0f;
	}

	/// <summary>
	/// Sends present.send with tuid, id and kind as strings and routes the reply to
	/// getRequestPresentItem. setItem must run first, because the fields sent here and the
	/// targetUser read in the reply come from it.
	/// </summary>
	public void OnYes( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog("OnYes");
		
		Hashtable hashData = new Hashtable();

		hashData.Add("tuid", tuid.ToString());
		hashData.Add("id", itemId.ToString());
		// Non-crop kinds are sent as their WarehouseKind integer and cast to ItemKind; crops are
		// mapped by rank instead, so a rank A crop is sent as the integer of ItemKind.CropA, and a
		// crop rank outside the four cases keeps the WarehouseKind integer.
		int itemKindInt = (int)kind;
		if((int)kind == (int)WarehouseKind.Crop)
		{
			switch(rank)
			{
				case CropRankEnum.Seed:
					itemKindInt = (int)ItemKind.Crop;
					break;
				case CropRankEnum.B:
					itemKindInt = (int)ItemKind.CropB;
					break;
				case CropRankEnum.A:
					itemKindInt = (int)ItemKind.CropA;
					break;
				case CropRankEnum.S:
					itemKindInt = (int)ItemKind.CropS;
					break;
			}
		}

		// Saved so the error handler can pick the matching farm level requirement for server code
		// 5.
		itemKind = (ItemKind)itemKindInt;
		
		hashData.Add("kind", itemKindInt.ToString());
		CommonFunc.Instance().debugLog(itemKindInt.ToString());
		
		CommonFunc.Instance().debugLog(itemId.ToString());
		
		CommonFunc.Instance().debugLog(tuid.ToString());
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("present.send", hashData,
		                                         getRequestPresentItem);
	}
	/// <summary>
	/// Plays the back sound, resets the button texture and starts the slide-out without contacting
	/// the server.
	/// </summary>
	public void OnNo( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		
		Hide();
	}

	/// <summary>
	/// Fills the window for one item: stores the send parameters, loads the image, and sets the
	/// name, description, owned count, target name and friendship gain. Call it after
	/// setActive(true), which creates the widgets it writes to.
	/// </summary>
	public void setItem(int tuid, UserStatus targetUser, int id, WarehouseKind kind, int num, CropRankEnum rnk = CropRankEnum.Seed)
	{
		this.tuid = tuid;
		this.targetUser = targetUser;
		string explanation = string.Empty;
		itemId = id;
		itemNum = num;
		this.kind = kind;
		this.rank = rnk;

		int friendship = 0;

		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		//画像
		switch(kind)
		{
			case WarehouseKind.Crop:
				// Each kind loads its small image through its own loader; a kind outside the four
				// cases leaves the previous image in place.
				imgObj.GetComponent<GUI3DTextureBase>().setDlCropTexture(id, TextureSizeKind.S, rnk);
				break;
			case WarehouseKind.Object:
				imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, id, TextureSizeKind.S);
				break;
			case WarehouseKind.Avatar:
				imgObj.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(id, TextureSizeKind.S, 0);
				break;
			case WarehouseKind.Item:
				imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, id, TextureSizeKind.S);
				break;
		}


		switch(kind)
		{
			case WarehouseKind.Crop:
				itemName = appGameData.getCropData(id).name;
				explanation = appGameData.getCropData(id).explanation;

				// If the user has no entry for this crop, the counts come from a freshly
				// constructed UserHaveCrop, so for crops the num argument is replaced either way.
				UserHaveCrop crop = new UserHaveCrop();
				foreach(UserHaveCrop haveCrop in appUserData.m_haveCrop)
				{
					if(haveCrop.cropId != id)
						continue;

					crop = haveCrop;
					break;
				}

				switch(rank)
				{
					case CropRankEnum.Seed:
						itemNum = crop.seedNum;
						itemName += "のタネ";
						// The crop's friendly value is scaled by a per-rank multiplier and
						// truncated to an int.
						friendship = (int)(appGameData.getCropData(id).friendly * AppDefine.CROP_RANK_SEED);
						break;
					case CropRankEnum.B:
						itemNum = crop.rankBNum;
						// Appending the enum adds its name, so a rank B crop shows the crop name
						// followed by B.
						itemName += CropRankEnum.B;
						friendship = (int)(appGameData.getCropData(id).friendly * AppDefine.CROP_RANK_B);
						break;
					case CropRankEnum.A:
						itemNum = crop.rankANum;
						itemName += CropRankEnum.A;
						friendship = (int)(appGameData.getCropData(id).friendly * AppDefine.CROP_RANK_A);
						break;
					case CropRankEnum.S:
						itemNum = crop.rankSNum;
						itemName += CropRankEnum.S;
						friendship = (int)(appGameData.getCropData(id).friendly * AppDefine.CROP_RANK_S);
						break;
				}
				nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
				break;

			case WarehouseKind.Object:
				itemName = appGameData.getObjectData(id).name;
				nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
				explanation = appGameData.getObjectData(id).explanation;
				friendship = appGameData.getObjectData(id).friendly;
				// For objects, avatars and items the first matching owned entry supplies the
				// count; with no match the num argument stays.
				foreach(UserHaveObject obj in appUserData.m_haveObject)
				{
					if(obj.objectId != id)
						continue;

					itemNum = obj.num;
					break;
				}
				break;

			case WarehouseKind.Avatar:
				itemName = appGameData.getAvatarData(id).name;
				nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
				explanation = appGameData.getAvatarData(id).explanation;
				friendship = appGameData.getAvatarData(id).friendly;
				foreach(UserHaveAvatar avatar in appUserData.m_haveAvatar)
				{
					if(avatar.avatarId != id)
						continue;
					
					itemNum = avatar.num;
					break;
				}
				break;

			case WarehouseKind.Item:
				itemName = appGameData.getItemData(id).name;
				nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
				explanation = appGameData.getItemData(id).explanation;
				friendship = appGameData.getItemData(id).addFriendly;
				foreach(UserItem item in appUserData.m_item)
				{
					if(item.itemId != id)
						continue;
					
					itemNum = item.num;
					break;
				}
				break;
		}

		int addFriendPercent = 100;
		// The FSPresent event parameter, with 100 passed as the default, is applied as a
		// percentage, and integer division truncates: a base of 25 at 150 gives 25 * 150 / 100 =
		// 37.
		addFriendPercent = appGameData.getEventInfoParam0(EventKind.FSPresent, addFriendPercent);
		friendship = friendship * addFriendPercent / 100;

		//作物以外はレア作物かどうかのイベントは関係無しとして扱う。作物はレア作物かどうかのイベントと、対象がレア作物かどうかをチェック
		bool isRareCrop = false;
		if(kind == WarehouseKind.Crop && appGameData.getEventActive(EventKind.RankHarvest))
		{
			int rareCropGroupId = appGameData.getEventInfo(EventKind.RankHarvest).id;
			if(rareCropGroupId != -1)
				isRareCrop = appGameData.getEventCropInfoActive(rareCropGroupId, itemId);
		}
		CommonFunc.Instance().debugLog(isRareCrop);

		// Wrapped with the same font size 42 and 45% width as the placeholder in InitView.
		explanation = CommonFunc.Instance().setAutomaticCarrierReturn3D(explanation, 42, (int)(popBGWidth * 0.45f));
		explaObj.GetComponent<GUI3DTextBase>().ChangeText(explanation);

		// The explanation variable is reused for each remaining text in turn.
		explanation = "所持数 " + itemNum.ToString();
		numObj.GetComponent<GUI3DTextBase>().ChangeText(explanation);
		explanation = targetUser.name + "さんとの";
		friName.GetComponent<GUI3DTextBase>().ChangeText(explanation);
		explanation = "好感度が " + friendship.ToString() + " あがります";
		friValue.GetComponent<GUI3DTextBase>().ChangeText(explanation);

		// Both icons apply only to objects, so any other kind hides them.
		bool isToppingEffect = false;
		if(kind == WarehouseKind.Object)
			isToppingEffect = CommonFunc.Instance().checkObjectEffect(id, EventKind.ObjectHarvest);	//作物成長時間短縮
		imgObjEffHav.SetActive(isToppingEffect);

		isToppingEffect = false;
		if(kind == WarehouseKind.Object)
			isToppingEffect = CommonFunc.Instance().checkObjectEffect(id, EventKind.ObjectFAH);	//作物収穫拠点時効果量増加
		imgObjEffHp.SetActive(isToppingEffect);
	}

	/**
		@brief ボタンを押した時の処理
		@param gui 自身のGUI
	*/
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Index 1 is the pressed texture of the two-rectangle buttons.
		gui.ChangeTexture(1);
	}
	
	/**
		@brief ボタンを離した時の処理
		@param gui 自身のGUI
	*/
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
	
	/**
		@brief ボタンから指を離した時の処理
		@param gui 自身のGUI
	*/
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
	
	/**
		@brief ウィンドウを表示し位置を初期化する
	*/
	public void Rise()
	{
		// Starts the slide-in: the screen is dimmed, the window is moved down by initPosY from
		// where it is, and Update raises it 100 units per frame. SetInitPosition moves relatively,
		// so the window must be at y 0 here, which the end of the previous slide-out ensures.
		CurtainDefault3D.SetActive(true);		//暗幕用ゲームオブジェクトのアクティブを設定
		
		SetInitPosition();	//初期位置に設定する
		gameObject.SetActive(true);	//本ウィンドウ全体のアクティブを設定
		dirAnime = 1;		//演出方向を上にする
		isAnime = true;		//アニメ中にする
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/**
		@brief ウィンドウを隠し消す
	*/
	public void Hide()
	{
		// The short menu comes back at once, before the window has left the screen.
		if(parentBase)
			parentBase.shortMenu.shortMenuActive(true, false);
		else if(myHomeParentBase)
			myHomeParentBase.shortMenu.shortMenuActive(true, false);

		dirAnime = -1;		//演出方向を下にする
		isAnime = true;		//アニメ中にする
		// A large downward step: with consMoveY 100 and an m_screenGUIRect height of 1, each frame
		// moves 500 down.
		moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
	}

	public void SetInitPosition()
	{
		// A relative move, not an assignment; see Rise for the precondition.
		gameObject.transform.Translate(0.0f, initPosY, 0.0f);
	}
	
	void Update()
	{
		// Each frame moves the window by moveY, then checks whether the current slide has reached
		// its end.
		if(isAnime)
		{
			AppGameData appGameData = AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0.0f, moveY, 0.0f);
			
			switch(dirAnime)
			{
			case 1:
				if(moveY > 0.0f)	//下から上に上がる演出
				{
					// Once the window passes y 0 it snaps back to exactly the origin, so it ends
					// centred whatever the overshoot.
					if(gameObject.transform.position.y > 0.0f)
					{
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						// This stores a downward step for later use; Hide sets the same value.
						moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5.0f;	//移動量を値から下方向にする
						isAnime = false;
					}
				}
				break;
			case -1:
				// On reaching or passing initPosY the upward step is restored, setActive(false)
				// destroys the built view and restores the short menu, and the position is reset
				// to the origin for the next Rise.
				if(gameObject.transform.position.y <= initPosY)	//上から下に下がる演出
				{
					CommonFunc.Instance().loadScreenIndicator(false); // ローディングインジケータ
					moveY = consMoveY * appGameData.m_screenGUIRect.height;	//移動量を値から上方向にする
					isAnime = false;
					
					setActive(false);
					
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);
					
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			}
		}
	}

	//アイテムを送るリクエストのコールバック
	public void getRequestPresentItem(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("getRequestPresentItem");

		// When serverRequestState reports that this result cannot be handled, nothing else in this
		// callback runs.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) )
			return;
		
		// Code 0 is success; any other code shows the error window with a message chosen below.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{	
			IDictionary resultTable = (IDictionary)(Json.Deserialize (result.text));
			
			AppManager.GetAppManager().loadAndServerObjActive(false);

			// OK処理
			CommonFunc.Instance().debugLog("getRequestPresentItem ok");
			
			Hide();
			
			AppGameData appData = AppFunc.Instance().getGameData();
			AppUserData appUserData = AppFunc.Instance().getUserData();

			appData.m_kExp = 0;
			// kexp, klevelup and friendship are each reset first and filled only when the key is
			// present and non-null, so a reply without them leaves zero or a cleared level info.
			if(resultTable.Contains("kexp") && resultTable["kexp"] != null)
				appData.m_kExp = int.Parse(resultTable["kexp"].ToString());
		
			appData.m_klevelInfo.clear();
			if(resultTable.Contains("klevelup") && resultTable["klevelup"] != null)
			{
				IDictionary temp = (IDictionary)resultTable["klevelup"];
				appData.setKLevelUpInfo(ref appData.m_klevelInfo, temp);
			}
			appData.m_friendshipUpNum = 0;
			if(resultTable.Contains("friendship") && resultTable["friendship"] != null)
				appData.m_friendshipUpNum = int.Parse(resultTable["friendship"].ToString());
			
			// The second line is added only when something rose: kexp 5 with friendship 3 adds a
			// line break, the point text with 5, the separator, the friendship text with 3 and the
			// closing UP mark; kexp 0 with friendship 3 skips the point text and the separator.
			string explain = targetUser.name + "さんにプレゼントを贈りました";
			if(appData.m_kExp > 0 || appData.m_friendshipUpNum > 0)
				explain += "\n";
			if(appData.m_kExp > 0)
				explain += "婚活ポイント " + appData.m_kExp.ToString();
			if(appData.m_kExp > 0 && appData.m_friendshipUpNum > 0)
				explain += "、";
			if(appData.m_friendshipUpNum > 0)
				explain += "好感度 " + appData.m_friendshipUpNum.ToString();
			if(appData.m_kExp > 0 || appData.m_friendshipUpNum > 0)
				explain += "UP！";

			//完了メッセ
			if(parentBase != null)
			{
				// Friend screen: the message is shown, then the Friend scene reloads at the friend
				// list.
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(explain);
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
				
				appData.setFriendKind(FriendKind.FriendList);

				CommonFunc.Instance().changeScene("Friend", true, true);
			}
			else if(appData.m_klevelInfo.klevel > 0)
			{
				// Home screen with a marriage level-up: the level-up popup replaces the message,
				// and its button closes it, tears down this window and returns to the profile.
				// klevel is zeroed afterwards, so a later reply starts from zero.
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				myHomeParentBase.marriageLevelUpPop.setActive(true);
				myHomeParentBase.marriageLevelUpPop.setInfo();
				myHomeParentBase.marriageLevelUpPop.Rise();
				
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				onMouseDelegate.onUpAsButton = (GUI3DTextureBase gui)=>
				{
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					myHomeParentBase.marriageLevelUpPop.Hide();
					myHomeParentBase.friendPresent.setActive(false);
					myHomeParentBase.myProfile.setActive(true);
					myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
				};
				myHomeParentBase.marriageLevelUpPop.ChangeTempBtnFunc(onMouseDelegate);
				
				appData.m_klevelInfo.klevel = 0;
			}
			else
			{
				// Home screen without a level-up: the message is shown and the view returns
				// straight to the profile.
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(explain);
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
				
				myHomeParentBase.friendPresent.setActive(false);
				myHomeParentBase.myProfile.setActive(true);
				myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
			}
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);	//サーバーと通信状態を切る

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> errOkFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string errText = string.Empty;

			// Codes 1 to 4 map to fixed messages, 5 to a farm level requirement, and any other
			// code to a general error message.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
				case 1:
					errText = "これは送れないアイテムです";
					break;
				case 2:
					errText = "相手が友達ではありません";
					break;
				case 3:
					errText = "プレゼントは1ユーザ30分につき1回までしかできません";
					break;
				case 4:
					errText = "アイテムを所持していません";
					break;
				// itemKind from OnYes chooses which of the four farm levels appears in the
				// message; any other kind shows 0.
				case 5:
					int farmLevel = 0;
					switch(itemKind)
					{
						case ItemKind.Crop:
						case ItemKind.CropB:
						case ItemKind.CropA:
						case ItemKind.CropS:
							farmLevel = AppFunc.Instance().getGameData().m_presentSendFarmLevel.crop;
							break;
						case ItemKind.Object:
							farmLevel = AppFunc.Instance().getGameData().m_presentSendFarmLevel.obj;
							break;
						case ItemKind.Avatar:
							farmLevel = AppFunc.Instance().getGameData().m_presentSendFarmLevel.avatar;
							break;
						case ItemKind.Item:
							farmLevel = AppFunc.Instance().getGameData().m_presentSendFarmLevel.support_item;
							break;
					}
					errText = "作物以外をプレゼントするには、\n農園レベル" + farmLevel + "以上必要です。";
					break;
				default:
					errText = "プレゼントエラーが発生しました";
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(errText);
			// The OK button closes the error window, starts this window's slide-out and returns to
			// the friend list or the profile, depending on which parent is set.
			errOkFunc.onUpAsButton = (GUI3DTextureBase gui)=>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				if(parentBase != null)
				{
					AppGameData appData = AppFunc.Instance().getGameData();
					
					appData.setFriendKind(FriendKind.FriendList);
					
					CommonFunc.Instance().changeScene("Friend", true, true);
				}
				else if(myHomeParentBase != null)
				{
					myHomeParentBase.friendPresent.setActive(false);
					myHomeParentBase.myProfile.setActive(true);
					myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
				}
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(errOkFunc);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	
}
