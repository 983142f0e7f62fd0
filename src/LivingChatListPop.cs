/*
 * A Unity popup that shows one couple-chat log entry (poster name, update time, text, avatar and
 * good count) with buttons to report, delete, list or send a "good", and to close. The static
 * Instantiate creates the object under the parent's GUI and calls Init, which scales the popup
 * size and leaves the object inactive. setActive(true) builds every visual through InitView,
 * packing all images into one atlas and material that every textured element shares. setInfo then
 * fills the content and chooses the buttons, Rise slides the popup up, and Hide slides it down
 * until Update calls setActive(false), which destroys what InitView built. setInfo must run after
 * setActive(true), because it writes into objects that InitView creates, and the button handlers
 * read the log and user data that setInfo stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class LivingChatListPop : MonoBehaviour {
	/// <summary>
	/// Both sizes start as ratios of the screen; Init multiplies them once by the screen rect, so
	/// afterwards they are in screen units (width 1000 gives 725.35), and a second Init would scale
	/// them again.
	/// </summary>
	public float popBGWidth = 0.72535f;
	public float popBGHeight = 0.85291f;
	public GameObject	nullpopBG;
	/// <summary>
	/// Filled by setNinePlanePopWindow in InitView with the pieces of the window background.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material 	matPopBG;

	public LivingBase 	parentBase;					// 親Scene
	public GameObject	GUI { get; private set; }		// GUIメニュー
	public GameObject	endBtn { get; private set; }				// 閉じるボタン
	public GameObject	tempBtn { get; private set; }				// 文字なしボタン
	public GameObject	profileBtn { get; private set; }			// プロフィールボタン
	public GameObject	reportBtn { get; private set; }				// 通報ボタン
	public GameObject	deleteBtn { get; private set; }				// 削除ボタン
	public GameObject	goodOwnBtn { get; private set; }				// グッドボタン
	public GameObject	goodOtherBtn { get; private set; }
	public GameObject 	explain { get; private set; }

	public GameObject	nullText { get; private set; }						// 文字なしテキスト
	public GameObject 	listBase { get; private set; }						// 一覧ベース
	public GameObject	listFace { get; private set; }						// 顔
	public GameObject	listFaceBG { get; private set; }					// 顔背景
	public GameObject	listName { get; private set; }						// 名前
	public GameObject 	listTime { get; private set; }						// 更新時間
	public GameObject	listText { get; private set; }						// テキスト
	public GameObject	goodObjList { get; private set; }					// グッドオブジェ
	public GameObject	goodNumList { get; private set; }					// グッド数
	public bool 		isAnime { get; private set; }						// is Anime.
	public int			dirAnime { get; private set; }						// direction of an a nime
	public float 		moveY { get; private set; }							// movement
	/// <summary>
	/// Init overwrites any inspector value with 100, which is the per-frame step Rise uses.
	/// </summary>
	public float		consMoveY;											// constance of movement
	/// <summary>
	/// Set at the end of InitView to the offset that starts the popup below its resting place at
	/// the origin.
	/// </summary>
	public float		initPosY { get; private set; }						// init position

	/*popUp*/
	public GameObject		CurtainDefault3D		{ get; private set; }
	/// <summary>
	/// The array position of each path is the pattern number that InitView passes to
	/// getGUI3DRectArray, so reordering paths changes which image every element shows.
	/// </summary>
	public string[]			textureImagePaths;
	public Texture2D[]		texBase;
	public Texture2D		texMain;
	/// <summary>
	/// One UV rect per packed texture, in the same order as textureImagePaths.
	/// </summary>
	public Rect[]			rectUVs;
	public Material			baseMaterial;
	public Material			baseTextMaterial;
	public bool				initCreateFlag	= true;
	/// <summary>
	/// Init gives these empty placeholders; setInfo replaces them and the report, delete and good
	/// handlers read them.
	/// </summary>
	private CoupleChatLog	chatLog;
	private CoupleChatUserData userData;
	private List<CoupleChatUserData> userDataList;

	/*pos*/
	public Vector3 initBtnPos;		// 位置確保

	public float posX0 = 0.3f;		// position A
	public float posX1 = 0.7f;		// position B
	public float posY0 = 0.55f;		// position A
	public float posY1 = 0.3f;		// position B

	/*create*/
	public static LivingChatListPop Instantiate(LivingBase parent)
	{
		// parent.GUI must already exist, because the new object is parented to its transform.
		GameObject childObj		= new GameObject("LivingChatListPop");
		childObj.transform.parent	= parent.GUI.transform;
		childObj.AddComponent<LivingChatListPop>();

		// Init ends by deactivating the object, so the returned component is inactive and has no
		// visuals until setActive(true).
		childObj.GetComponent<LivingChatListPop>().Init(parent);
		return	childObj.GetComponent<LivingChatListPop>();
	}

	public void Init(LivingBase parent)
	{
		// consMoveY is fixed here rather than taken from the inspector, so the rise speed is the
		// same for every instance.
		parentBase	= parent;
		consMoveY = 100.0f;

		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

		AppGameData gData	= (AppGameData)AppFunc.Instance().getGameData();

		this.chatLog = new CoupleChatLog();
		this.initBtnPos = new Vector3();
		this.userData = new CoupleChatUserData();
		this.userDataList = new List<CoupleChatUserData>();

		// Visuals are built only on setActive(true), so nothing is loaded while the popup is
		// closed.
		this.gameObject.SetActive(false);
	}
	public void OnDestroy()
	{
		// Frees the atlas and materials, then setActive(false) also destroys the GUI tree and
		// shows the short menu again.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Each true call rebuilds every visual and a new atlas through InitView; each false call
	/// destroys them along with both materials and the curtain, so opening and closing must
	/// alternate.
	/// </summary>
	public void	setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		if(isActive == false) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			// While the popup is open the short menu is hidden (shortMenuActive false); closing
			// shows it again when it is found.
			GameObject smmain = GameObject.Find("ShortMenuMain");
			if(smmain != null) {
				smmain.GetComponent<ShortMenuMain>().shortMenuActive(true, false);
			}
		} else {
			InitView();
			// Runs after InitView has dropped its references to the source textures, so those
			// textures can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			GameObject smmain = GameObject.Find("ShortMenuMain");
			if(smmain != null) {
				smmain.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}

		}
	}

	/// <summary>
	/// Every element is created at the origin and then moved, and each is either parented under GUI
	/// or placed under parentPopBG, so destroying GUI removes all of them.
	/// </summary>
	public void InitView()
	{
		AppGameData		gData				= AppFunc.Instance().getGameData();
		AppUserData 	uData				= AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> 		onMouseText		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>	onMouse			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0, 0, 0);

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		this.initCreateFlag = false;

		textureImagePaths = new string[]{
			"Image/null",				//  0
			"Image/black_alpha",		//  1
			"Image/GUI/Button/button_193_0",		//	2
			"Image/GUI/Button/button_193_1",		//	3
			"Image/GUI/Button/button_271_0",		//	4
			"Image/GUI/Button/button_271_1",		//  5
			"Image/GUI/Button/button_311_0",		//  6
			"Image/GUI/Button/button_311_1",		//  7
			"Image/GUI/Button/button_311_2",		//  8
			"Image/GUI/Button/button_310_0",		//  9
			"Image/GUI/Button/button_310_1",		// 10
			"Image/GUI/Button/button_310_2",		// 11
			"Image/GUI/Button/button_309_0",		// 12
			"Image/GUI/Button/button_309_1",		// 13
			"Image/GUI/Button/button_309_2",		// 14
			"Image/GUI/Button/button_308_0",		// 15
			"Image/GUI/Button/button_308_1",		// 16
			"Image/GUI/Button/button_308_2",		// 17
			"Image/GUI/Parts/parts_015_0",		// 18
			"Image/GUI/Parts/parts_017",		// 19
			"Image/GUI/Icon/icon_030_1",		// 20
			"Image/GUI/Icon/icon_030_0",		// 21
		};
		texBase	= new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// PackTextures fills texMain with every image at 1 pixel padding, up to 4096 pixels
		// square, and returns each image's UV rect in input order.
		texMain		= new Texture2D(0, 0);
		rectUVs		= texMain.PackTextures(texBase, 1, 4096, false);

		baseMaterial	= new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		// Dropping the references lets Resources.UnloadUnusedAssets in setActive free the source
		// textures, since only the atlas is used from here on.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		System.GC.Collect ();

		//popBG
		AppTextureData tData = AppFunc.Instance().getTextureData();
		// The nine-slice window is sized popBGWidth by popBGHeight and then centered on the screen
		// at depth 5.
		matPopBG				= CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(tData.popPath["window_008"], tData.popTexture["window_008"], popBGWidth, popBGHeight, 0, 1.0f, popBGs, tData.popRcUvs["window_008"],
		                                            parentPopBG, gData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onMouse);
		this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

		int arrayindex;
		Rect[] temprectUVs			= new Rect[1];
		// A new int[1] holds 0, so this element uses pattern 0 (the null image).
		int[] tempPatternnumber	= new int[1];
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		this.nullpopBG				= GUI3DTextureBase.Instantiate(
			arrayindex					= 0,
			new Vector3(0, 0, 5),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		this.nullpopBG.transform.parent = this.GUI.transform;
		// From here on, every later element and the Destroy calls use the renderer's shared
		// material instead of the one created above.
		this.baseMaterial	= this.nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		this.nullpopBG.SetActive(false);

		//CurtainDefault3D
		temprectUVs			= new Rect[1];
		tempPatternnumber	= new int[]{ 1 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		CurtainDefault3D			= GUI3DTextureBase.Instantiate(
			arrayindex					= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		// Offsets the curtain by 0.00001 from the window's depth so the two never share a z value,
		// then scales it with getScreenCurtain.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z+0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();

		this.CurtainDefault3D.SetActive(false);

		pos = new Vector3(0, 0, 0);
		string	temptext1 = string.Empty;
		this.nullText		= GUI3DTextBase.Instantiate(
			arrayindex			= 0,
			temptext1, 
			pos, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			62, 
			Color.black,
			onMouseText,
			null
			);
		this.nullText.transform.position = parentPopBG.transform.position;
		// Common layout pattern: start at the popup center, move by half its width and height to
		// the lower-left corner, then translate by a ratio of the size.
		this.nullText.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		// Layer 2 is Unity's built-in Ignore Raycast layer, so text objects do not take mouse
		// events meant for buttons.
		this.nullText.layer				= 2;
		this.nullText.transform.parent	= this.GUI.transform;
		// Later text elements reuse this text material instead of creating their own.
		this.baseTextMaterial			= nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		this.initBtnPos					= this.nullText.transform.position;

		this.nullText.SetActive(false);

		//一覧
		temprectUVs			= new Rect[1];
		tempPatternnumber	= new int[]{ 18 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		listBase				= GUI3DTextureBase.Instantiate(
			arrayindex				= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		this.listBase.transform.position = parentPopBG.transform.position;
		this.listBase.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		// Centers the list box horizontally at 80% of the popup height; with height 850 it sits
		// 680 above the bottom edge.
		this.listBase.transform.Translate(popBGWidth * 0.5f, popBGHeight * 0.8f, 0);
		this.listBase.layer					= 2;
		this.listBase.transform.parent		= this.GUI.transform;

		//名前
		temptext1 = "名前 ";
		listName		= GUI3DTextBase.Instantiate(
			arrayindex		= 0,
			temptext1, 
			pos, 
			TextAnchor.MiddleLeft, 
			TextAlignment.Left, 
			56, 
			Color.black,
			onMouseText,
			this.baseTextMaterial
			);
		listName.transform.position = listBase.transform.position;
		// The list rows use listBase's localScale as its size and lay out from its lower-left
		// corner: the name starts at 20.83% of the width and 76.29% of the height.
		listName.transform.Translate(-listBase.transform.localScale.x / 2, -listBase.transform.localScale.y / 2, 0);
		float tempX = listBase.transform.localScale.x * 0.2083f;
		float tempY = listBase.transform.localScale.y * 0.7629f;
		listName.transform.Translate(tempX, tempY, -0.0001f);
		listName.layer				= 2;
		listName.transform.parent	= this.GUI.transform;

		//時間
		temptext1 = "更新時間";
		listTime		= GUI3DTextBase.Instantiate(
			arrayindex		= 0,
			temptext1, 
			pos, 
			TextAnchor.MiddleRight, 
			TextAlignment.Right, 
			56, 
			Color.black,
			onMouseText,
			this.baseTextMaterial
			);
		listTime.transform.position = listBase.transform.position;
		listTime.transform.Translate(-listBase.transform.localScale.x / 2, -listBase.transform.localScale.y / 2, 0);
		// The time is anchored MiddleRight, so it ends at 94.3% of the list width on the same row
		// as the name.
		tempX = listBase.transform.localScale.x * 0.943f;
		tempY = listBase.transform.localScale.y * 0.7629f;
		listTime.transform.Translate(tempX, tempY, -0.0001f);
		listTime.layer				= 2;
		listTime.transform.parent	= this.GUI.transform;

		//本文
		temptext1 = "コメント";
		// Matches the font size that setInfo uses when wrapping the comment text.
		int textFontSize = 46;
		listText		= GUI3DTextBase.Instantiate(
			arrayindex		= 0,
			temptext1, 
			pos, 
			TextAnchor.UpperLeft, 
			TextAlignment.Left, 
			textFontSize, 
			Color.black,
			onMouseText,
			baseTextMaterial
			);
		listText.transform.position = listBase.transform.position;
		listText.transform.Translate(-listBase.transform.localScale.x / 2, -listBase.transform.localScale.y / 2, 0);
		tempX = listBase.transform.localScale.x * 0.2083f;
		tempY = listBase.transform.localScale.y * 0.58f;
		listText.transform.Translate(tempX, tempY, -0.0001f);
		listText.layer				= 2;
		listText.transform.parent	= this.GUI.transform;
		
		// 背景
		temprectUVs			= new Rect[1];
		tempPatternnumber	= new int[]{ 19 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		listFaceBG				= GUI3DTextureBase.Instantiate(
			arrayindex				= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		this.listFaceBG.transform.position = listBase.transform.position;
		this.listFaceBG.transform.Translate(-listBase.transform.localScale.x / 2, -listBase.transform.localScale.y / 2, 0);
		// Half of the background's own scale is added because it is anchored at its center, which
		// puts its lower-left edge 3.53% and 11.57% in from the list corner before the 5%
		// enlargement below.
		tempX = listBase.transform.localScale.x * 0.0353f + listFaceBG.transform.localScale.x / 2;
		tempY = listBase.transform.localScale.y * 0.1157f + listFaceBG.transform.localScale.y / 2;
		listFaceBG.transform.Translate(tempX, tempY, -0.00005f);
		this.listFaceBG.transform.localScale = new Vector3 (listFaceBG.transform.localScale.x * 1.05f, listFaceBG.transform.localScale.y * 1.05f, listFaceBG.transform.localScale.z);
		this.listFaceBG.layer					= 2;
		this.listFaceBG.transform.parent		= this.GUI.transform;

		// 顔
		temprectUVs			= new Rect[1];
		tempPatternnumber	= new int[]{ 19 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		listFace				= GUI3DTextureBase.Instantiate(
			arrayindex				= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		// The face copies the background's scale after the 1.05 enlargement and sits 0.00001 in
		// front of it.
		this.listFace.transform.localScale = new Vector3 (listFaceBG.transform.localScale.x, listFaceBG.transform.localScale.y, 1.0f);
		this.listFace.transform.position = listFaceBG.transform.position;
		this.listFace.transform.Translate(0, 0, -0.00001f);

		this.listFace.layer				= 2;
		this.listFace.transform.parent	= this.GUI.transform;

		// グッドオブジェ
		temprectUVs			= new Rect[2];
		// The good icon gets two UV rects; it shows the first (pattern 20) until its texture is
		// changed.
		tempPatternnumber	= new int[]{ 20, 21 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		this.goodObjList		= GUI3DTextureBase.Instantiate(
			arrayindex				= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		this.goodObjList.transform.position = listBase.transform.position;
		this.goodObjList.transform.Translate(-listBase.transform.localScale.x / 2, -listBase.transform.localScale.y / 2, 0);
		tempX = listBase.transform.localScale.x * 0.8699f;
		tempY = listBase.transform.localScale.y * 0.1846f;
		this.goodObjList.transform.Translate(tempX, tempY, -0.0001f);
		this.goodObjList.transform.parent			= GUI.transform;
		this.goodObjList.layer						= 2;

		temptext1 = string.Empty;
		goodNumList		= GUI3DTextBase.Instantiate(
			arrayindex		= 0,
			temptext1, 
			pos, 
			TextAnchor.MiddleLeft, 
			TextAlignment.Left, 
			52, 
			Color.black,
			onMouseText,
			this.baseTextMaterial
			);
		goodNumList.transform.position = listBase.transform.position;
		goodNumList.transform.Translate(-listBase.transform.localScale.x / 2, -listBase.transform.localScale.y / 2, 0);
		tempX = listBase.transform.localScale.x * 0.902f;
		tempY = listBase.transform.localScale.y * 0.1846f;
		goodNumList.transform.Translate(tempX, tempY, -0.0001f);
		goodNumList.layer				= 2;
		goodNumList.transform.parent	= GUI.transform;

		// 通報ボタン
		onMouse.onDown	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		onMouse.onUp	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		onMouse.onExit	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		onMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnReport);
		temprectUVs			= new Rect[3];
		// Buttons take three rects: 0 normal, 1 pressed (OnBtnDown), and 2, which
		// setTextureCollider requests when it disables a button.
		tempPatternnumber	= new int[]{ 6, 7, 8 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		this.reportBtn				= GUI3DTextureBase.Instantiate(
			arrayindex					= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		this.reportBtn.transform.position = parentPopBG.transform.position;	
		this.reportBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		tempX = popBGWidth * 0.30f;
		tempY = popBGHeight * 0.30f;
		this.reportBtn.transform.Translate(tempX, tempY, 0.0f);
		this.reportBtn.transform.parent	= GUI.transform;
		// Report, delete and both good buttons start inactive; only setOwnBtn or setOtherBtn can
		// show them.
		this.reportBtn.SetActive(false);

		// 削除ボタン
		onMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnDelete);
		temprectUVs			= new Rect[3];
		tempPatternnumber	= new int[]{ 9, 10, 11 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		this.deleteBtn				= GUI3DTextureBase.Instantiate(
			arrayindex					= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		this.deleteBtn.transform.position = parentPopBG.transform.position;	
		this.deleteBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		tempX = popBGWidth * 0.70f;
		tempY = popBGHeight * 0.30f;
		this.deleteBtn.transform.Translate(tempX, tempY, 0.0f);
		this.deleteBtn.transform.parent	= GUI.transform;
		this.deleteBtn.SetActive(false);

		// グッド自分ボタン
		onMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnGoodOwn);
		temprectUVs			= new Rect[3];
		tempPatternnumber	= new int[]{ 12, 13, 14 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		this.goodOwnBtn				= GUI3DTextureBase.Instantiate(
			arrayindex					= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		this.goodOwnBtn.transform.position = parentPopBG.transform.position;	
		this.goodOwnBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		tempX = popBGWidth * 0.50f;
		tempY = popBGHeight * 0.50f;
		// Both good buttons share the popup center; setOwnBtn shows only goodOwnBtn and
		// setOtherBtn shows only goodOtherBtn, so they don't overlap on screen.
		this.goodOwnBtn.transform.Translate(tempX, tempY, 0.0f);
		this.goodOwnBtn.transform.parent	= GUI.transform;
		this.goodOwnBtn.SetActive(false);

		// グッド他人ボタン
		onMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnGoodOther);
		temprectUVs			= new Rect[3];
		tempPatternnumber	= new int[]{ 15, 16, 17 };
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		this.goodOtherBtn				= GUI3DTextureBase.Instantiate(
			arrayindex					= 0,
			new Vector3(0, 0, 0),
			temprectUVs,
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial,
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		this.goodOtherBtn.transform.position = parentPopBG.transform.position;	
		this.goodOtherBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		tempX = popBGWidth * 0.50f;
		tempY = popBGHeight * 0.50f;
		this.goodOtherBtn.transform.Translate(tempX, tempY, 0.0f);
		this.goodOtherBtn.transform.parent	= GUI.transform;
		this.goodOtherBtn.SetActive(false);

		// 戻るボタン
		onMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);
		temprectUVs			= new Rect[2];
		// The close button has only two rects and is never passed to setTextureCollider, so it
		// never needs texture 2.
		tempPatternnumber	= new int[]{2, 3};
		temprectUVs			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempPatternnumber);
		endBtn				= GUI3DTextureBase.Instantiate(
			arrayindex			= 0,
			new Vector3(0, 0, 0),
			temprectUVs, 
			textureImagePaths[tempPatternnumber[0]],
			this.baseMaterial, 
			gData.m_ScaleGUI,
			onMouse,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
			);
		endBtn.transform.position	= parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, 0.0f);
		tempX = popBGWidth * 0.50f;
		tempY = popBGHeight * 0.12f;
		endBtn.transform.Translate(new Vector3(tempX, tempY, -0.0001f));
		endBtn.transform.parent		= GUI.transform;

		// The shared handler object is cleared once every button is built.
		onMouse.onDown		= null;
		onMouse.onUp		= null;
		onMouse.onExit		= null;
		onMouse.onUpAsButton = null;
		
		pos = new Vector3(0, 0, 0);
		temptext1 = string.Empty;
		this.explain		= GUI3DTextBase.Instantiate(
			arrayindex			= 0,
			temptext1, 
			pos, 
			TextAnchor.MiddleCenter, 
			TextAlignment.Center, 
			62, 
			Color.black,
			onMouseText,
			null
			);
		this.explain.transform.position = parentPopBG.transform.position;
		this.explain.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		tempX = popBGWidth * 0.50f;
		tempY = popBGHeight * 0.50f;
		this.explain.transform.Translate(new Vector3(tempX, tempY, 0.0f));
		this.explain.layer				= 2;
		this.explain.transform.parent	= this.GUI.transform;

		float boxWidth = AppFunc.Instance().getGameData().m_screen_height;
		// boxWidth is actually the screen height. With a screen height of 1136 and a popup height
		// of 969, initPosY is -(969+1136)/2 = -1052.5.
		this.initPosY = -(popBGHeight + boxWidth) / 2;
	}

	/*set param*/
	public void setInfo(CoupleChatLog cLog, CoupleChatUserData userData, List<CoupleChatUserData> userDataList, int kind)
	{
		// Both buttons and text depend on kind and cLog.status, and the log and user data are kept
		// for the button handlers.
		string temp = string.Empty;
		int fontSize = 10;
		this.chatLog = cLog;
		this.userData = userData;
		this.userDataList = userDataList;

		temp = "名前 " + userData.name;
		listName.GetComponent<GUI3DTextBase>().ChangeText(temp);

		temp = cLog.createDttm;
		listTime.GetComponent<GUI3DTextBase>().ChangeText(temp);

		// text
		fontSize = 46;

		// Each deleted status (manager, board owner, author) replaces the text with a fixed
		// notice; any other status shows cLog.text.
		if(cLog.status == BBSStateKind.Manager) {
			temp = "このコメントは運営により削除されました。";
		} else if(cLog.status == BBSStateKind.Owner) {
			temp = "このコメントは掲示板所有者により削除されました。";
		} else if(cLog.status == BBSStateKind.Author) {
			temp = "このコメントは書き込んだユーザにより削除されました。";
		} else {
			temp = cLog.text;
		}

		// Wraps the text for font size 46 to 75% of the list box width.
		temp = CommonFunc.Instance().setAutomaticCarrierReturn3D(temp, fontSize, (int)(listBase.transform.localScale.x * 0.75f));
		listText.GetComponent<GUI3DTextBase>().ChangeText(temp);

		// text color
		if(cLog.status == BBSStateKind.Manager || cLog.status == BBSStateKind.Owner || cLog.status == BBSStateKind.Author) {
			// Only deleted entries switch the text to red.
			listText.renderer.material.color = Color.red;
		}

		// face
		listFace.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(userData.userId, userData.avatar.hash, TextureSizeKind.S);
		// face bg
		this.listFaceBG.renderer.material.color	= CommonFunc.Instance().getSexBGColor(userData.sex);

		// Good
		temp = cLog.good.ToString();
		goodNumList.GetComponent<GUI3DTextBase>().ChangeText(temp);
		// A zero or negative count hides both the icon and the number.
		if(cLog.good <= 0) {
			goodObjList.SetActive(false);
			goodNumList.SetActive(false);
		}


		// btn
		bool isGood = false;
		// kind 0 uses setOwnBtn: delete only while the status is None, and the good button only
		// when the count is above 0. kind 1 uses setOtherBtn with delete off, good only at a count
		// of exactly 0, and report while the status is None. kind 2 matches kind 1 but leaves good
		// off. For example, kind 1 with good 0 and status None shows good and report. Any other
		// kind changes no buttons, so all four stay hidden.
		if(kind == 0) {
			isGood = false;

			if(cLog.good > 0) {
				isGood = true;
			}
			if(cLog.status == BBSStateKind.None) {
				setOwnBtn(true, isGood, false);
			}else {
				setOwnBtn(false, isGood, false);
			}
		} else if(kind == 1) {
			isGood = false;
			if(cLog.good == 0) {
				isGood = true;
			}
			// report
			if(cLog.status == BBSStateKind.None) {
				setOtherBtn(false, isGood, true);
			}else {
				setOtherBtn(false, isGood, false);
			}
		}else if(kind == 2) {
			// report
			if(cLog.status == BBSStateKind.None) {
				setOtherBtn(false, isGood, true);
			}else {
				setOtherBtn(false, isGood, false);
			}
		}
	}

	/*set btn*/
	public void	setOwnBtn(bool isDelete, bool isGood, bool isReport)
	{
		this.setTextureCollider(deleteBtn, isDelete);
		this.setTextureCollider(goodOwnBtn, isGood);
		this.setTextureCollider(reportBtn, isReport);
	}
	
	public void	setOtherBtn(bool isDelete, bool isGood, bool isReport)
	{
		this.setTextureCollider(deleteBtn, isDelete);
		this.setTextureCollider(goodOtherBtn, isGood);
		this.setTextureCollider(reportBtn, isReport);
	}

	/// <summary>Changes the position.</summary>
	/// <param name="obj">The object to move.</param>
	/// <param name="x">Horizontal offset as a ratio of the popup width.</param>
	/// <param name="y">Vertical offset as a ratio of the popup height.</param>
	/// <param name="isActive">Whether the object stays active.</param>
	public void setPosition(GameObject obj, float x, float y, bool isActive)
	{
		// Translate is relative to the current position, so each call adds to any earlier offset.
		float tempX = popBGWidth * x;
		float tempY = popBGHeight * y;
		obj.transform.Translate(tempX, tempY, 0.0f);
		obj.SetActive(isActive);
	}

	public void setTextureCollider(GameObject obj, bool isCollider)
	{
		// The object is activated first so its texture can be changed even if it was hidden.
		obj.SetActive(true);
		if(isCollider) {
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);// normal
		} else {
			// When isCollider is false, the object ends inactive whatever ChangeTexture(2)
			// returns.
			if(!obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2)) {
				obj.SetActive(false);
			}
			obj.SetActive(false);
		}
		// The collider, and so the click, is on only for enabled buttons.
		obj.GetComponent<MeshCollider>().enabled = isCollider;
	}


	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("back");
		// Returns the button to its normal texture before the slide-out starts.
		gui.ChangeTexture(0);
		this.Hide();
	}

	public void OnReport(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnReport"); 
		Hide();
		// This popup slides out while the parent's report popup opens with the log id, poster
		// name, time, text and status, tagged with the Living scene.
		this.parentBase.chatReport.setActive(true);
		this.parentBase.chatReport.setInfo(this.chatLog.idx, this.userData.name, this.chatLog.createDttm,
		                                   this.chatLog.text, this.chatLog.status, BBSScene.Living);
		this.parentBase.chatReport.Rise();
	}

	public void OnDelete(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnDelete"); 
		Hide();
		this.parentBase.chatDelete.setActive(true);
		// The delete popup receives the whole log and the poster's user data.
		this.parentBase.chatDelete.setInfo(this.chatLog, this.userData);
		this.parentBase.chatDelete.Rise();
	}

	public void OnGoodOwn(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnGoodOwn"); 
		// Unlike Hide, this deactivates at once without sliding or calling setActive(false), so
		// the built GUI stays and the short menu stays hidden while the good list opens with
		// userDataList.
		this.gameObject.SetActive(false);
		this.parentBase.chatGood.setActive(true);
		this.parentBase.chatGood.setInfo(this.userDataList);
		this.parentBase.chatGood.Rise();
	}
	
	public void OnGoodOther(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnGoodOther");

		// Sends the log id under the "good" key to "couple.chat"; the popup stays open until
		// getRequestChatGood handles the reply.
		Hashtable data = new Hashtable();
		data.Add ("good",this.chatLog.idx.ToString());

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("couple.chat", data, getRequestChatGood, false);
	}

	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Texture 1 is the pressed look; releasing or leaving the button restores texture 0.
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

	public void Rise()
	{
		// The curtain shows at once while the popup moves down by initPosY (a relative move, so
		// the popup must start at the origin) and then rises moveY per frame.
		CurtainDefault3D.SetActive(true);
		this.SetInitPosition();
		this.gameObject.SetActive(true);
		this.dirAnime	= 1;
		this.isAnime	= true;
		moveY = consMoveY;

		
		// AppManageのローディング中はオペレーションマスクがかかっている
		AppManager.GetAppManager().loadMaskActive(false);
	}

	public void Hide()
	{
		if(moveY > 0)
		{
			// Only a rising speed is replaced, with -consMoveY times screenGUIRect height times 5
			// per frame (-500 for a height of 1). After a finished rise, moveY already holds this
			// value from Update.
			moveY	= -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime	= -1;
		isAnime		= true;
	}

	public void SetInitPosition()
	{
		// This is a relative move, which is why Update puts the object back at the origin after
		// each slide-out.
		this.gameObject.transform.Translate(0, initPosY, 0);
	}
	
	private void Update()
	{
		if(isAnime)
		{
			AppGameData		gData				= AppFunc.Instance().getGameData();
			// The move is a fixed amount per frame and is not scaled by frame time.
			this.gameObject.transform.Translate (0, moveY, 0);
			switch (dirAnime) {
			case 1:
				// Rising stops at the first frame above 0 and snaps to the origin. From -1052.5 at
				// 100 per frame, frame 10 reaches -52.5 and frame 11 reaches 47.5, which snaps to
				// 0.
				if(moveY > 0)
				{
					if(this.gameObject.transform.position.y > 0.0f)
					{
						this.gameObject.transform.position	= new Vector3 (0, 0, 0);
						moveY								= -consMoveY * gData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break; 
			case -1:
				// Once the popup is back at or below its start, it destroys its built visuals
				// through setActive(false), hides the curtain and returns to the origin for the
				// next Rise.
				if(this.gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					
					// Rise sets moveY again, so this value only matters to code that reads moveY
					// before the next Rise.
					moveY				= consMoveY * gData.m_screenGUIRect.height;
					isAnime = false;

					setActive(false);
					this.CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive(false);
					this.gameObject.transform.position	= new Vector3 (0, 0, 0);
				}
				break;
			default :
				break;
			}
		}
	}

	public void getRequestChatGood(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBBWrite");
		
		// If serverRequestState returns false, none of the response codes below are handled.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) 
		{
			return;
		}

		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			IDictionary dic = (IDictionary)Json.Deserialize(result.text);
			AppGameData gData = AppFunc.Instance().getGameData();

			// KExp
			gData.m_kExp = 0;
			if(dic.Contains("kexp") && dic["kexp"] != null){ gData.m_kExp = int.Parse(dic["kexp"].ToString()); }
			
			//kexp_level  Hashtable
			gData.m_klevelInfo.clear();
			IDictionary dic2;
			if(dic.Contains("klevelup") && dic["klevelup"] != null){ 
				dic2 = (IDictionary)dic["klevelup"];
				gData.setKLevelUpInfo(ref gData.m_klevelInfo, dic2);
			}
			
			// friendship
			gData.m_friendshipUpNum = 0;
			if(dic.Contains("friendship") && dic["friendship"] != null){ gData.m_friendshipUpNum = int.Parse(dic["friendship"].ToString()); }
			
			this.Hide();
			this.parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
			// The newline, the "、" separator and "UP！" are added only when there is a gain; kexp 5
			// with friendship 0 gives "グッドを押しました\n婚活ポイント 5UP！".
			string tempSt ="グッドを押しました";
			if(gData.m_kExp > 0 || gData.m_friendshipUpNum > 0)
			{
				tempSt += "\n";
			}
			if(gData.m_kExp > 0)
			{
				tempSt += "婚活ポイント "+gData.m_kExp;
			}
			if(gData.m_kExp > 0 && gData.m_friendshipUpNum > 0)
			{
				tempSt +="、";
			}
			if(gData.m_friendshipUpNum > 0)
			{
				tempSt +="好感度 "+gData.m_friendshipUpNum;
			}
			if(gData.m_kExp > 0 || gData.m_friendshipUpNum > 0)
			{
				tempSt +="UP！";
			}
			// A level-up shows the level-up popup instead of the message window, then clears
			// klevel so the same level-up is not shown again.
			if(gData.m_klevelInfo.klevel > 0)
			{

				SingletonAudio<SoundPlayer>.instance.playSE ("present");

				this.parentBase.marriageLevelUpPop.setActive(true);
				this.parentBase.marriageLevelUpPop.setInfo();
				this.parentBase.marriageLevelUpPop.Rise();

				// The level-up popup's temp button is given a handler with onUpAsButton set to
				// null.
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				onMouse.onUpAsButton =  null;
				this.parentBase.marriageLevelUpPop.ChangeTempBtnFunc(onMouse);

				gData.m_klevelInfo.klevel = 0;

			}else
			{
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(tempSt);
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
			}
			
		}else if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
		{
			AppGameData gData		= AppFunc.Instance().getGameData();
			AppUserData uData		= AppFunc.Instance().getUserData();
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tempText = string.Empty;
			tempText = "カップルではありません";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tempText);
			// After a code 1 response, pressing OK selects the player's own user id and farm type
			// and changes to the MainFarm scene.
			onMouse.onUpAsButton = delegate(GUI3DTextureBase g) { 
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				gData.setSelectUserId(uData.m_user.id);
				gData.setSelectFarmType(FarmType.Own);
				
				CommonFunc.Instance().changeScene("MainFarm", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);			
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string tempText = "カップルチャットエラーが発生しました";
			// Codes 3 to 7 each have a specific message; any other code keeps the generic chat
			// error text. Pressing OK reloads the Living scene.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
				// 1 user is none
			case 3: 
				tempText = "対象のログが見つかりません";
				break;
			case 4: 
				tempText = "すでに削除されています";
				break;
			case 5: 
				tempText = "違うカップルです";
				break;
			case 6: 
				tempText = "自分のログです";
				break;
			case 7: 
				tempText = "すでにグッドしています";
				break;
			default:
				tempText = "カップルチャットエラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(tempText);
			onMouse.onUpAsButton = delegate(GUI3DTextureBase g) { 
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Living", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);			
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		
	}
}
