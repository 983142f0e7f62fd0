/*
 * Builds, fills, slides in and tears down a pop-up that shows one bulletin-board reply: the
 * writer's name, avatar, post time, text and good count, with buttons for the writer's profile,
 * report, delete, good and close. Instantiate attaches the component under the parent's GUI, and
 * Init sizes the window once. setActive(true) then builds the widgets through InitView, setInfo
 * fills them and chooses which buttons are live, and Rise starts the slide-up that Update
 * animates. Hide starts the slide-down, and its end calls setActive(false), which destroys the
 * built GUI, textures and materials and brings back the short menu. Button handlers pass the reply
 * to sibling pop-ups on parentBase, switch scene, or send a reply_good request whose answer
 * getRequestReplyGood shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBSReplyListPop : MonoBehaviour
{
	public GameObject GUI{get;private set;}
	
	public GameObject endBtn{get;private set;}
	public GameObject tempBtn{get;private set;}
	public GameObject profileBtn{get;private set;}
	public GameObject reportBtn{get;private set;}
	public GameObject deleteBtn{get;private set;}
	public GameObject goodOwnBtn{get;private set;}
	public GameObject goodOtherBtn{get;private set;}
	
	public GameObject explain{get;private set;}
	public GameObject nullText{get;private set;}
	public GameObject listBase{get;private set;}
	public GameObject listFace{get;private set;}
	public GameObject listFaceBG{get;private set;}
	public GameObject listName{get;private set;}
	public GameObject listTime{get;private set;}
	public GameObject listText{get;private set;}
	public GameObject goodObjList{get;private set;}
	public GameObject goodNumList{get;private set;}
	
	
	
	/// <summary>
	/// Hidden quad built from packed image 0; InitView keeps it mainly to take the renderer
	/// material that later textured widgets are given.
	/// </summary>
	public GameObject nullpopBG;
	
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	public BBSBase parentBase;
	/// <summary>
	/// Both start as fractions and become sizes in m_screenRect units once Init multiplies them, so
	/// Init must run only once per instance or the sizes compound.
	/// </summary>
	public float popBGWidth = 0.72535f;
	public float popBGHeight = 0.85291f;
	
	/// <summary>
	/// isAnime gates Update; dirAnime is 1 while rising and -1 while falling.
	/// </summary>
	public bool isAnime{get;private set;} 
	public int dirAnime{get;private set;}
	/// <summary>
	/// Per-frame vertical step used by Update: positive while rising, negative while falling.
	/// </summary>
	public float moveY{get;private set;}
	public float consMoveY;
	/// <summary>
	/// Vertical offset that places the pop below the screen; InitView computes it and
	/// SetInitPosition moves by it.
	/// </summary>
	public float initPosY{get;private set;}
	
	public bool initCreateFlag = true;

	public float posX0 = 0.3f;
	public float posX1 = 0.7f;
	public float posY0 = 0.55f;
	public float posY1 = 0.3f;
	
	
	// ダブルキャストを防止するため
	public UnityEngine.GameObject CurtainDefault3D{get;private set;}
	
	
	/// <summary>
	/// These arrays run in parallel: rectUVs[i] is where image textureImagePaths[i] landed inside
	/// texMain, so one rectNums index selects both the UV rect and the path for a widget.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	/// <summary>
	/// Reply and writer currently shown; setInfo stores them and the button handlers read BBSInfo
	/// when they act.
	/// </summary>
	private BoardTopicReplyInfo BBSInfo;
	private OtherUserData userData;
	
	/// <summary>
	/// Records the pop window's bottom-left corner, taken from nullText's position in InitView.
	/// </summary>
	public Vector3 initBtnPos;
	
	/// <summary>
	/// The component is added before Init runs, so Init can use gameObject and deactivate it; the
	/// caller receives an inactive pop with nothing built yet.
	/// </summary>
	public static BBSReplyListPop Instantiate(BBSBase parent)
	{
		GameObject ins = new GameObject ("BBSReplyListPop");
		ins.transform.parent = parent.GUI.transform;
		
		ins.AddComponent<BBSReplyListPop>();
		ins.GetComponent<BBSReplyListPop>().Init(parent);
		
		return ins.GetComponent<BBSReplyListPop>();
	}
	
	/// <summary>
	/// Runs once per instance; it sets sizes and the rise speed but builds no widgets, which
	/// InitView does on each setActive(true).
	/// </summary>
	public void Init (BBSBase parent)
	{
		parentBase = parent;
		consMoveY = 100f;
		// Example: with a screen rect 1000 wide and 1000 high, the pop becomes 725.35 by 852.91.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		
		// Gives BBSInfo a non-null value until setInfo supplies the real reply.
		BBSInfo = new BoardTopicReplyInfo();

		initBtnPos = new Vector3();
		
		// Starts hidden; showing goes through setActive(true).
		gameObject.SetActive(false);

	}
	/// <summary>
	/// Showing builds a fresh GUI every time, and hiding destroys it, so the widget properties are
	/// only valid between setActive(true) and setActive(false).
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(!isActive)
		{
			// Teardown frees the packed texture, both shared materials, the window frame, the
			// widget root and the curtain, which is created outside GUI and so needs its own
			// Destroy.
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy (parentPopBG);
			Destroy (matPopBG);
			Destroy (GUI);
			Destroy (CurtainDefault3D);

			GameObject go = GameObject.Find ("ShortMenuMain");
			if(go != null)
			{
				// Re-enables the short menu, which is disabled while the pop is shown.
				go.GetComponent<ShortMenuMain>().shortMenuActive(true, false);
			}
		}else
		{
			// Widgets must exist before setInfo or Rise is called, so this build comes first.
			InitView ();
			
			
			// Frees the source images whose texBase references InitView cleared after packing.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);		
			
			GameObject go = GameObject.Find ("ShortMenuMain");
			if(go != null)
			{
				go.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}
			
		}
	}
	
	/// <summary>
	/// Runs the same teardown as hiding, which also restores the short menu.
	/// </summary>
	public void OnDestroy()
	{
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// Packs every image into one texture, builds the window frame, curtain, reply card, good
	/// counter, buttons and message text, and places each relative to the window or to the card.
	/// Optional buttons start inactive, and setInfo chooses which to show.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		

		
		// Text widgets get a handler set that is never filled, so they react to no input.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textMouse;
		textMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		// on~してかつtextMeshが呼ばれてないとnullが発生する（先にボタンを生成することでOKだが。。）
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texMouse;
		texMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 addPos = new Vector3 (0f, 0f, 0f);
		// Every widget is parented to this root, so destroying GUI in setActive(false) removes
		// them together.
		GUI = new GameObject ("GUI");
		GUI.transform.parent = this.transform;

		
		// --------------

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		// 画像をテクスチャパック
		textureImagePaths = new string[]{	"Image/null",
										"Image/black_alpha",
										"Image/GUI/Button/button_193_0",
										"Image/GUI/Button/button_193_1",
										"Image/GUI/Button/button_271_0",
										"Image/GUI/Button/button_271_1",
										"Image/GUI/Button/button_311_0",
										"Image/GUI/Button/button_311_1",
										"Image/GUI/Button/button_311_2",
										"Image/GUI/Button/button_310_0",
										"Image/GUI/Button/button_310_1",
										"Image/GUI/Button/button_310_2",
										"Image/GUI/Button/button_309_0",
										"Image/GUI/Button/button_309_1",
										"Image/GUI/Button/button_309_2",
										"Image/GUI/Button/button_308_0",
										"Image/GUI/Button/button_308_1",
										"Image/GUI/Button/button_308_2",
										"Image/GUI/Parts/parts_015_0",
										"Image/GUI/Parts/parts_017",
										"Image/GUI/Icon/icon_030_1",
										"Image/GUI/Icon/icon_030_0"
										
		};
		
		// Loads each listed image; its position in textureImagePaths is the index that the
		// rectNums arrays below use.
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(int i=0;i<textureImagePaths.Length;i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		// Unity's PackTextures packs with 1 pixel of padding into at most 4096 pixels and returns
		// one UV rect per input, in input order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// baseTextTextureを参照しているため、Destroyしない。
		for(int i=0; i<textureImagePaths.Length; i++)
		{
			// Only the references are dropped, not the textures, so GC.Collect and
			// UnloadUnusedAssets can reclaim them.
			texBase[i] = null;
		}
		System.GC.Collect();
		// ---------------
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		
		
		// Builds the nine-slice window frame from the shared window_008 atlas at the scaled width
		// and height, storing its pieces in popBGs under parentPopBG.
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"],			// パス
													textureData.popTexture["window_008"],		// アトラス
													popBGWidth, 
													popBGHeight, 
													0, // 奥行き
													1f, // 透明度
													popBGs,  										// 格納
													textureData.popRcUvs["window_008"],			// 切り出し
													parentPopBG,
													gameData.m_ScaleGUI,						// 大きさ				
													matPopBG, 										// マテリアル、テクスチャのfilter
													FilterMode.Bilinear,							// ぼかし
													false,											// minFilterの有無		
													texMouse);										// mouseイベント追加する場合	
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3 (0.5f, 0.5f, 5f));
		
		Rect[] tempRects;
	 	int[] rectNums;
		tempRects = new Rect[1];
		rectNums = new int[1]{0};
		// getGUI3DRectArray picks the UV rects for the listed indices; a widget with several rects
		// can switch frames with ChangeTexture.
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		nullpopBG = GUI3DTextureBase.Instantiate(0, 
												new Vector3(0f, 0f, 5f),
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1
												);
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial is the material this quad's renderer reports as shared, and
		// the later textured widgets are given it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		
		
		// --------------


		tempRects = new Rect[1];
		// Index 1 is the darkening curtain image, stretched to the screen and shown only while the
		// pop is up.
		rectNums = new int[1]{1};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, 
														new Vector3(0f, 0f, 0f),
														tempRects, 
														textureImagePaths[rectNums[0]],
														baseMaterial,
														gameData.m_ScaleGUI,
														texMouse,
														GUIDefine.GUIAnchor.MiddleCenter,
														false, 
														-1
														);
		
		// Moves the curtain to the frame's depth plus a tiny offset so it sits just behind the
		// window.
		CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		
		string strMes = "";
		addPos = new Vector3 (0f, 0f, 0f);
		strMes = string.Empty;
		nullText = GUI3DTextBase.Instantiate(0, 
												strMes,
												addPos,
												TextAnchor.UpperCenter,
												TextAlignment.Center,
												62,
												Color.black,
												textMouse,
												null);
		
		// The text starts at the window centre and moves half a window left and down, landing on
		// the window's bottom-left corner, the origin the other placements copy.
		nullText.transform.position = parentPopBG.transform.position;
		nullText.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		// Unity's built-in layer 2 is Ignore Raycast, so widgets on it do not catch clicks; the
		// buttons keep their own layer.
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		
		// Later text widgets receive this material, so they share nullText's font material.
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		initBtnPos = nullText.transform.position;

		
		nullText.SetActive(false);

		tempRects = new Rect[1];
		// Index 18 is the reply card background.
		rectNums = new int[1]{18};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		listBase = GUI3DTextureBase.Instantiate(0, 
												addPos,
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1);
		listBase.transform.position = parentPopBG.transform.position;
		listBase.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		// Moves from the window's corner to half its width and 80 percent of its height, so the
		// card is centred horizontally and sits high in the window.
		listBase.transform.Translate(popBGWidth * 0.5f, popBGHeight * 0.8f, 0f);
		listBase.layer = 2;
		listBase.transform.parent = GUI.transform;


		
		strMes = "名前 ";
		listName = GUI3DTextBase.Instantiate(0, 
											 strMes,
											 addPos,
											 TextAnchor.MiddleLeft,
											 TextAlignment.Left,
											 56,
											 Color.black,
											 textMouse,
											 baseTextMaterial);
		listName.transform.position = listBase.transform.position;
		listName.transform.Translate(-listBase.transform.localScale.x/2f, -listBase.transform.localScale.y/2f, 0f);
		// Card children are placed from the card's bottom-left corner in fractions of its scale;
		// the name starts at 20.83 percent of its width and 76.29 percent of its height.
		float tempX = listBase.transform.localScale.x * (0.2083f);
		float tempY = listBase.transform.localScale.y * (0.7629f);
		listName.transform.Translate(tempX, tempY, -0.0001f);
		listName.layer = 2;
		listName.transform.parent = GUI.transform;
		
		strMes = "更新時間";
		listTime = GUI3DTextBase.Instantiate(0, 
											 strMes,
											 addPos,
											 TextAnchor.MiddleRight,
											 TextAlignment.Right,
											 56,
											 Color.black,
											 textMouse,
											 baseTextMaterial);
		listTime.transform.position = listBase.transform.position;
		listTime.transform.Translate(-listBase.transform.localScale.x/2f, -listBase.transform.localScale.y/2f, 0f);
		tempX = listBase.transform.localScale.x * (0.9430f);
		tempY = listBase.transform.localScale.y * (0.7629f);
		listTime.transform.Translate(tempX, tempY, -0.0001f);
		listTime.layer = 2;
		listTime.transform.parent = GUI.transform;
		
		strMes = "コメント";
		// Same font size as the line wrap in setInfo, so wrapped lines fit the card width.
		int fontsize = 46;
		listText = GUI3DTextBase.Instantiate(0, 
											 strMes,
											 addPos,
											 TextAnchor.UpperLeft,
											 TextAlignment.Left,
											 fontsize,
											 Color.black,
											 textMouse,
											 baseTextMaterial);
		
		listText.transform.position = listBase.transform.position;
		listText.transform.Translate(-listBase.transform.localScale.x/2f, -listBase.transform.localScale.y/2f, 0f);
		tempX = listBase.transform.localScale.x * (0.2083f);
		tempY = listBase.transform.localScale.y * (0.58f);
		listText.transform.Translate(tempX, tempY, -0.0001f);
		listText.layer = 2;
		listText.transform.parent = GUI.transform;
		
		
		tempRects = new Rect[1];
		rectNums = new int[1]{19};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		listFaceBG = GUI3DTextureBase.Instantiate(0, 
												addPos,
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1);
		listFaceBG.transform.position = listBase.transform.position;
		listFaceBG.transform.Translate(-listBase.transform.localScale.x/2f, -listBase.transform.localScale.y/2f, 0f);
		// Adding half the face's own size puts its left and bottom edges at 3.53 and 11.57 percent
		// of the card rather than its centre.
		tempX = listBase.transform.localScale.x * (0.0353f) + listFaceBG.transform.localScale.x/2f;
		tempY = listBase.transform.localScale.y * (0.1157f) + listFaceBG.transform.localScale.y/2f;		
		listFaceBG.transform.Translate(tempX, tempY, -0.00005f);
		// Scaling after placement grows the frame by 5 percent around its centre, so it shows a
		// thin border behind the avatar.
		listFaceBG.transform.localScale = new Vector3(listFaceBG.transform.localScale.x * 1.05f,
													  listFaceBG.transform.localScale.y * 1.05f,
													  listFaceBG.transform.localScale.z);
		listFaceBG.layer = 2;
		listFaceBG.transform.parent = GUI.transform;

		tempRects = new Rect[1];
		rectNums = new int[1]{19};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		listFace = GUI3DTextureBase.Instantiate(0, 
												addPos,
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1);
		// The avatar takes the enlarged frame size and a depth scale of 1, then sits slightly in
		// front of the frame; setInfo replaces its texture with the downloaded avatar.
		listFace.transform.localScale = new Vector3(listFaceBG.transform.localScale.x,
													  listFaceBG.transform.localScale.y,
													  1f);
		listFace.transform.position = listFaceBG.transform.position;
		listFace.transform.Translate(0f, 0f, -0.00001f);
		listFace.layer = 2;
		listFace.transform.parent = GUI.transform;


		tempRects = new Rect[2];
		// Two frames, images 20 and 21, for the good icon next to the count.
		rectNums = new int[2]{20, 21};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		goodObjList = GUI3DTextureBase.Instantiate(0, 
													addPos,
													tempRects, 
													textureImagePaths[rectNums[0]],
													baseMaterial,
													gameData.m_ScaleGUI,
													texMouse,
													GUIDefine.GUIAnchor.MiddleCenter,
													false, 
													-1);
		goodObjList.transform.position = listBase.transform.position;
		goodObjList.transform.Translate(-listBase.transform.localScale.x/2f, -listBase.transform.localScale.y/2f, 0f);
		tempX = listBase.transform.localScale.x * (0.8699f);
		tempY = listBase.transform.localScale.y * (0.1846f);
		goodObjList.transform.Translate(tempX, tempY, -0.0001f);
		goodObjList.transform.parent = GUI.transform;
		goodObjList.layer = 2;

		strMes = "";
		goodNumList = GUI3DTextBase.Instantiate(0, 
												strMes,
												addPos,
												TextAnchor.MiddleLeft,
												TextAlignment.Left,
												52,
												Color.black,
												textMouse,
												baseTextMaterial);
		goodNumList.transform.position = listBase.transform.position;
		goodNumList.transform.Translate(-listBase.transform.localScale.x/2f, -listBase.transform.localScale.y/2f, 0f);
		tempX = listBase.transform.localScale.x * (0.9020f);
		tempY = listBase.transform.localScale.y * (0.1846f);
		goodNumList.transform.Translate(tempX, tempY, -0.0001f);
		goodNumList.layer = 2;
		goodNumList.transform.parent = GUI.transform;
		
		
	// ----------------
		
		texMouse.onDown = OnBtnDown;
		// texMouse is one shared handler object; onDown, onUp and onExit stay the same for every
		// button below, while onUpAsButton is reassigned just before each button is created, so
		// keep each assignment directly above its button.
		texMouse.onUp = OnBtnUp;
		texMouse.onExit = OnBtnExit;
		texMouse.onUpAsButton = OnProfile;
		tempRects = new Rect[2];
		rectNums = new int[2]{4,5};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		profileBtn = GUI3DTextureBase.Instantiate(0, 
												addPos,
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1);
		profileBtn.transform.position = listBase.transform.position;
		profileBtn.transform.Translate(-listBase.transform.localScale.x/2f, -listBase.transform.localScale.y/2f, -0.0001f);
		// Shifting right by half its width and down by half its height puts the button's top-left
		// corner on the card's bottom-left corner.
		profileBtn.transform.Translate(profileBtn.transform.localScale.x/2f, -profileBtn.transform.localScale.y/2f, 0f);
		profileBtn.transform.parent = GUI.transform;
		profileBtn.SetActive(false);
		
		
		
		texMouse.onUpAsButton = OnReport;
		tempRects = new Rect[3];
		rectNums = new int[3]{6,7,8};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		reportBtn = GUI3DTextureBase.Instantiate(0, 
												addPos,
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1);
		
		// Report sits at 30 percent of the window width and height, and delete at 70 percent and
		// 30 percent.
		reportBtn.transform.position = parentPopBG.transform.position;
		reportBtn.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);			
		tempX = popBGWidth * 0.3f;
		tempY = popBGHeight * 0.3f;		
		reportBtn.transform.Translate(tempX, tempY, 0f);
			
		reportBtn.transform.parent = GUI.transform;
		reportBtn.SetActive(false);
		
		
		texMouse.onUpAsButton = OnDelete;
		tempRects = new Rect[3];
		rectNums = new int[3]{9,10,11};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		deleteBtn = GUI3DTextureBase.Instantiate(0, 
												addPos,
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1);
		deleteBtn.transform.position = parentPopBG.transform.position;
		deleteBtn.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);	
		tempX = popBGWidth * 0.7f;
		tempY = popBGHeight * 0.3f;		
		deleteBtn.transform.Translate(tempX, tempY, 0f);
			
		deleteBtn.transform.parent = GUI.transform;
		deleteBtn.SetActive(false);

		
		
		// Both good buttons share the window centre; setOwnBtn reveals only goodOwnBtn and
		// setOtherBtn only goodOtherBtn, so at most one shows.
		texMouse.onUpAsButton = OnGoodOwn;
		tempRects = new Rect[3];
		rectNums = new int[3]{12,13,14};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		goodOwnBtn = GUI3DTextureBase.Instantiate(0, 
												addPos,
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1);
		goodOwnBtn.transform.position = parentPopBG.transform.position;
		goodOwnBtn.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);	
		tempX = popBGWidth * 0.5f;
		tempY = popBGHeight * 0.5f;		
		goodOwnBtn.transform.Translate(tempX, tempY, 0f);
			
		goodOwnBtn.transform.parent = GUI.transform;
		goodOwnBtn.SetActive(false);
		
		
		
		texMouse.onUpAsButton = OnGoodOther;
		tempRects = new Rect[3];
		rectNums = new int[3]{15,16,17};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		goodOtherBtn = GUI3DTextureBase.Instantiate(0, 
												addPos,
												tempRects, 
												textureImagePaths[rectNums[0]],
												baseMaterial,
												gameData.m_ScaleGUI,
												texMouse,
												GUIDefine.GUIAnchor.MiddleCenter,
												false, 
												-1);
		goodOtherBtn.transform.position = parentPopBG.transform.position;
		goodOtherBtn.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		tempX = popBGWidth * 0.5f;
		tempY = popBGHeight * 0.5f;			
		goodOtherBtn.transform.Translate(tempX, tempY, 0f);			
		
		goodOtherBtn.transform.parent = GUI.transform;
		goodOtherBtn.SetActive(false);

		
		
		// --------------
		
		texMouse.onUpAsButton = OnNo;
		tempRects = new Rect[2];
		rectNums = new int[2]{2,3};
		tempRects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, rectNums);
		endBtn = GUI3DTextureBase.Instantiate(0, 
											  addPos,
											  tempRects, 
											  textureImagePaths[rectNums[0]],
											  baseMaterial,
											  gameData.m_ScaleGUI,
											  texMouse,
											  GUIDefine.GUIAnchor.MiddleCenter,
											  false, 
											  -1);

		// The close button stays active, so every reply can be dismissed whatever setInfo decides.
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, 0f);	
		tempX = popBGWidth * 0.5f;
		tempY = popBGHeight * 0.12f;		
		endBtn.transform.Translate(new Vector3 (tempX, tempY, -0.0001f));

		endBtn.transform.parent = GUI.transform;
		
		
		
		// ボタンの設定反映漏れ回避
		texMouse.onDown = null;
		// Clears the shared handlers once the last button is created, so widgets made after this
		// get no callbacks from it.
		texMouse.onUp = null;
		texMouse.onExit = null;
		texMouse.onUpAsButton = null;
		
				
		addPos = new Vector3 (0f, 0f, 0f);
		strMes = string.Empty;
		// Empty centred message text with its own material.
		explain = GUI3DTextBase.Instantiate(0, 
											 strMes,
											 addPos,
											 TextAnchor.MiddleCenter,
											 TextAlignment.Center,
											 62,
											 Color.black,
											 textMouse,
											 null);		
		explain.transform.position = parentPopBG.transform.position;
		explain.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);	
		tempX = popBGWidth * 0.5f;
		tempY = popBGHeight * 0.5f;		
		explain.transform.Translate(new Vector3 (tempX, tempY, 0f));
		explain.layer = 2;
		explain.transform.parent = GUI.transform;
		

		
		// Example: with popBGHeight 852.91 and m_screen_height 1000, initPosY is -926.455, which
		// puts the window's top edge half a screen below the centre.
		initPosY = -(popBGHeight + gameData.m_screen_height)/2f;		
	}
	
	/// <summary>
	/// Requires InitView to have run. It writes the reply into the widgets, then uses kind and the
	/// reply state to choose which buttons are live.
	/// </summary>
	public void setInfo(BoardTopicReplyInfo BBSInfo, OtherUserData userData, int kind)
	{
		string setStr = string.Empty;
		int fontsize = 10;

		
		// ---------------------------
		
		
		this.BBSInfo = BBSInfo;
		// Kept for the button handlers, which use BBSInfo's id, writer, text and state.
		this.userData = userData;
		
		setStr = "名前 " + userData.name;
		listName.GetComponent<GUI3DTextBase>().ChangeText(setStr);
		setStr = BBSInfo.time;
		listTime.GetComponent<GUI3DTextBase>().ChangeText(setStr);		
		
		
		fontsize = 46;
		// A deleted reply shows a notice naming who deleted it instead of its text, and the notice
		// is drawn in red below.
		if(BBSInfo.state == BBSStateKind.Manager)
		{
			setStr = "このコメントは運営により削除されました。";
		}else if(BBSInfo.state == BBSStateKind.Owner)
		{
			setStr = "このコメントは掲示板所有者により削除されました。";
		}else if(BBSInfo.state == BBSStateKind.Author)
		{
			setStr = "このコメントは書き込んだユーザにより削除されました。";
		}else
		{
			setStr = BBSInfo.text;
		}
		// Wraps the text at font size 46 to 75 percent of the card's width in the same units.
		setStr = CommonFunc.Instance().setAutomaticCarrierReturn3D(setStr,
																		fontsize, 
																		(int)(listBase.transform.localScale.x * 0.75f)
																		);
		listText.GetComponent<GUI3DTextBase>().ChangeText(setStr);
		if(BBSInfo.state == BBSStateKind.Manager || 
		    BBSInfo.state == BBSStateKind.Owner ||
		    BBSInfo.state == BBSStateKind.Author)
		{
			// Unity's renderer.material gives this renderer its own material instance, so the red
			// does not spread to the other text widgets sharing baseTextMaterial.
			listText.renderer.material.color = Color.red;
		}
		
		// -----------
		
		listFace.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(userData.userId, 
																userData.avatar.hash, 
																TextureSizeKind.S);		
		// The frame behind the avatar is coloured by the writer's sex, again through a
		// per-renderer material.
		listFaceBG.renderer.material.color = CommonFunc.Instance().getSexBGColor(userData.sex);		
		
		setStr = BBSInfo.goodNum.ToString();
		goodNumList.GetComponent<GUI3DTextBase>().ChangeText(setStr);
		// The count text is set first, but with zero or fewer goods the icon and count are hidden.
		if(BBSInfo.goodNum <= 0)
		{
			goodObjList.SetActive(false);
			goodNumList.SetActive(false);
		}
		
		// --------------
		
		bool isGood = false;
		
		// Every third kind from 0 to 24 uses the own variant: good live when the reply has any
		// goods, delete live only for an undeleted reply, report and profile off. The other kinds
		// use the other-user variant, which always shows profile and allows report only for an
		// undeleted reply. There, delete is allowed for an undeleted reply only in kinds 1 to 8,
		// and good can be live only in kinds 1, 4, 10 and 13. A kind outside 0 to 26 changes no
		// button.
		if(kind == 0)
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}			
		}else if(kind == 1)
		{
			// Good is live when good is 0, that is when the current user has not given a good yet.
			if(BBSInfo.good == 0) // 取得のGoodは0：まだ、1：もうGood済（他人は常には取れない）
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(true, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}else if(kind == 2)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(true, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}			
		}else if(kind == 3)
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}
			// Logs the raw good flag for this kind only.
			CommonFunc.Instance().debugLog(BBSInfo.good);
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}			
		}else if(kind == 4)
		{
			if(BBSInfo.good == 0) // 取得のGoodは0：まだ、1：もうGood済（他人は常には取れない）
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(true, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}else if(kind == 5)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(true, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}else if(kind == 6)
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}			
		}else if(kind == 7)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(true, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}			
		}else if(kind == 8)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(true, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}			
		}else if(kind == 9)
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}			
		}else if(kind == 10)
		{
			if(BBSInfo.good == 0) // 取得のGoodは0：まだ、1：もうGood済（他人は常には取れない）
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				// From kind 10 onward the other-user variant never enables delete, even for an
				// undeleted reply.
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}else if(kind == 11)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}else if(kind == 12)
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}			
		}else if(kind == 13)
		{
			if(BBSInfo.good == 0) // 取得のGoodは0：まだ、1：もうGood済（他人は常には取れない）
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}else if(kind == 14)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}else if(kind == 15)
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}			
		}else if(kind == 16)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}			
		}else if(kind == 17)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}			
		}else if(kind == 18)
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}			
		}else if(kind == 19)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}			
		}else if(kind == 20)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}			
		}else if(kind == 21)
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}
		}else if(kind == 22)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}			
		}else if(kind == 23)
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}

		}else if(kind == 24)		// 以下取得ユーザなし
		{
			if(BBSInfo.goodNum > 0)
			{
				isGood = true;
			}

			if(BBSInfo.state == BBSStateKind.None)
			{
				setOwnBtn(true, isGood, false, false);
			}else
			{
				setOwnBtn(false, isGood, false, false);
			}
		}else if(kind == 25)		// 以下取得ユーザなし
		{

			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}else if(kind == 26)		// 以下取得ユーザなし
		{
			if(BBSInfo.state == BBSStateKind.None)
			{
				setOtherBtn(false, isGood, true, true);
			}else
			{
				setOtherBtn(false, isGood, false, true);
			}
		}
	}
	
	/// <summary>
	/// Leaves goodOtherBtn untouched, so it stays inactive from InitView.
	/// </summary>
	public void setOwnBtn(bool isDelete, bool isGood, bool isReport, bool isProfile)
	{
		setTextureCollider(deleteBtn, isDelete);
		setTextureCollider(goodOwnBtn, isGood);
		setTextureCollider(reportBtn, isReport);
		setTextureCollider(profileBtn, isProfile);
	}
	
	/// <summary>
	/// Mirror of setOwnBtn that drives goodOtherBtn and leaves goodOwnBtn inactive.
	/// </summary>
	public void setOtherBtn(bool isDelete, bool isGood, bool isReport, bool isProfile)
	{
		setTextureCollider(deleteBtn, isDelete);
		setTextureCollider(goodOtherBtn, isGood);
		setTextureCollider(reportBtn, isReport);
		setTextureCollider(profileBtn, isProfile);		
	}
			
	/// <summary>
	/// Moves by fractions of the window size relative to the object's current position, so repeated
	/// calls add up; it then sets the object's active state.
	/// </summary>
	public void setPosition(GameObject obj, float x, float y, bool isActive)
	{

		float tempX = popBGWidth * x;
		float tempY = popBGHeight * y;				
		obj.transform.Translate(tempX, tempY, 0f);
		
		
		obj.SetActive(isActive);
		
	}
	/// <summary>
	/// A live button shows frame 0 with its collider on. A disabled button first tries frame 2, but
	/// it ends up inactive and collider-less either way.
	/// </summary>
	public void setTextureCollider(GameObject obj, bool isCollider)
	{
		obj.SetActive(true);
		if(isCollider)
		{
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}else
		{
			if(!obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2))
			{
				obj.SetActive(false);
			}
			obj.SetActive(false);
		}
		obj.GetComponent<MeshCollider>().enabled = isCollider;
	}
	
	// ---
	public void OnNo(GUI3DTextureBase gui)
	{
		// Resets the pressed frame before sliding the pop away.
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
	}
	

	/// <summary>
	/// Opens the writer's profile by storing the writer id and profile mode in the game data before
	/// loading the myHome scene.
	/// </summary>
	public void OnProfile(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnProfile");
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setSelectUserId(BBSInfo.writeUserId);
		gameData.setHomeKind(HomeKind.Profile);
		gameData.setProfileKind(ProfileKind.None);
		CommonFunc.Instance().changeScene("myHome", true, true);
	}
	
	/// <summary>
	/// Slides this pop away, then opens the report pop with the reply's id, name, time, text and
	/// state, in the order setActive, setInfo, Rise that the sibling pops follow.
	/// </summary>
	public void OnReport(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnReport");
		Hide();
		parentBase.bbsReport.setActive(true);
		parentBase.bbsReport.setInfo(BBSInfo.idx, BBSInfo.name, BBSInfo.time, BBSInfo.text, BBSInfo.state, BBSScene.Reply);
		parentBase.bbsReport.Rise();
	}
	
	/// <summary>
	/// Same hand-off as OnReport, but it passes the whole reply to the delete pop.
	/// </summary>
	public void OnDelete(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnDelete");
		Hide();
		parentBase.bbsDelete.setActive(true);
		parentBase.bbsDelete.setInfo(BBSInfo, BBSScene.Reply);
		parentBase.bbsDelete.Rise();
	}
	
	/// <summary>
	/// Turns the object off at once instead of calling Hide, so there is no slide-down and none of
	/// setActive(false)'s teardown; with the object inactive, Update stops running.
	/// </summary>
	public void OnGoodOwn(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnGoodOwn");
		base.gameObject.SetActive(false);
		parentBase.bbsGoodPop.setActive(true);
		parentBase.bbsGoodPop.setInfo(BBSInfo.idx, BBSScene.Reply, 0);
		parentBase.bbsGoodPop.Rise();
	}
	
	/// <summary>
	/// Sends the good request for this reply; the result is handled by getRequestReplyGood, and the
	/// pop stays up until then.
	/// </summary>
	public void OnGoodOther(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnGoodOther");
		Hashtable htParam = new Hashtable();
		htParam.Add("reply", BBSInfo.idx.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.reply_good", htParam, getRequestReplyGood, false);	
	}
	
	// ------ 

	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Frame 1 is the pressed look; OnBtnUp and OnBtnExit restore frame 0.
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

	
	// --------
	
	public void Rise()
	{
		// Turns the curtain on, drops the pop below the screen, then starts the rise at consMoveY
		// units per frame.
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// Resets the step each time, since the last slide-down or Hide left it at another value.
		moveY = consMoveY;
		
		// アニメ時にロードマスク外す
		AppManager.GetAppManager().loadMaskActive(false);						
	}
	
	public void Hide()
	{
		// The slide-down uses the downward speed that Update stored when the rise finished; a rise
		// cut short still has a positive step, so it is set here.
		if (moveY > 0f) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	/// <summary>
	/// The move is relative, so this relies on the pop resting at the origin, where the end of each
	/// slide-down and each finished rise leave it.
	/// </summary>
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0f, initPosY, 0f);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Each frame moves by moveY first and then checks whether the target has been passed, so
		// the last step can overshoot before the snap.
		if(isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0f, moveY, 0f);
			
			switch(dirAnime)
			{
			case 1:	// 上昇
				if(moveY > 0)
				{
					// Example: from -926.455 in steps of 100, the tenth frame reaches 73.545,
					// which is above 0, so the pop snaps to the origin.
					if(gameObject.transform.position.y > 0f)
					{
						gameObject.transform.position = new Vector3(0, 0, 0);
						// Stores the downward step for the next Hide: consMoveY times the GUI rect
						// height times 5, negative.
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
				
			case -1: //下降
				// Once at or below the start offset, the pop stops and tears itself down.
				if(gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// Leaves a positive step so the check in Hide replaces it with the downward
					// speed on the next slide-down.
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					
					setActive(false);
					
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);
					// Puts the object back at the origin so the relative move in the next
					// SetInitPosition starts from zero.
					gameObject.transform.position = new Vector3(0, 0, 0);
				}

				break;
			}
		}
	}
	
	// --------
	public void getRequestReplyGood(ApiRequest.Result result)
	{
		// Callback for the board.reply_good request; if serverRequestState rejects the result it
		// returns without changing anything.
		CommonFunc.Instance().debugLog("RequestReplyGood");
		
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}
		
		// A result code of 0 means success; any other code goes to the error window below.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
					
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();

			// Each reward value is reset before reading, so a field missing from the response
			// shows as zero rather than as the previous value.
			gameData.m_kExp = 0;
			if(dic.Contains("kexp") && dic["kexp"] != null)
			{
				gameData.m_kExp = int.Parse(dic["kexp"].ToString());
			}

			
			gameData.m_klevelInfo.clear();
			if(dic.Contains("klevelup") && dic["klevelup"] != null)
			{
				IDictionary dicKLevelInfo = (IDictionary)dic["klevelup"];
				gameData.setKLevelUpInfo(ref gameData.m_klevelInfo, dicKLevelInfo);
				
			}
			
			gameData.m_friendshipUpNum = 0;
			if(dic.Contains("friendship") && dic["friendship"] != null)
			{
				gameData.m_friendshipUpNum = int.Parse(dic["friendship"].ToString());
			}
			
			int EventFSBBSGoodParam0 = 100;
			EventFSBBSGoodParam0 = gameData.getEventInfoParam0(EventKind.FSBBSGood, EventFSBBSGoodParam0);

			// Slides the pop away and sets the reply list scene to SetList.
			Hide();
			
			parentBase.bbsReply.scene = BBSReply.Scene.SetList;
			
			// Example: kExp 5 and friendship 0 give the base message, a line break, the marriage
			// points 5 part and UP！; with both above zero the two parts are joined by a comma.
			string setStr = "グッドを押しました";
			if(gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0)
			{
				setStr += "\n";
			}
			if(gameData.m_kExp > 0)
			{
				setStr += "婚活ポイント " + gameData.m_kExp;
			}
			if(gameData.m_kExp > 0 && gameData.m_friendshipUpNum > 0)
			{
				setStr += "、";
			}
			if(gameData.m_friendshipUpNum > 0)
			{
				setStr += "好感度 " + gameData.m_friendshipUpNum;
			}
			if(gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0)
			{
				setStr += "UP！";
			}			
			
			// A level-up shows the level-up pop instead of the message, with a handler set whose
			// onUpAsButton is empty, and then clears klevel so the next good does not show it
			// again.
			if(gameData.m_klevelInfo.klevel > 0)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("present");

				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();
				
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> tempMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				tempMouse.onUpAsButton = null;
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc(tempMouse);
				
				
				gameData.m_klevelInfo.klevel = 0;
			}else
			{
				// With no level-up, the reward message shows in the mini message window, with 10
				// passed to its Rise.
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(setStr);
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10f);					
			}
		}else
		{
			// Failure branch: codes 1 to 8 each choose their own message and any other code gets a
			// generic good error.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			string explain = string.Empty;
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 1:
				explain = "返信が存在しません";
				break;
				
			case 2:
				explain = "すでにグッドしています";
				break;
				
			case 3:
				explain = "トピックが存在しません";
				break;
				
			case 4:
				explain = "自分の投稿にグッドはできません";
				break;
				
			case 5:
				explain = "すでに返信が削除されています";
				break;
				
			case 6:
				explain = "掲示板ユーザと友達でないためグッドできません";
				break;
				
			case 7:
				explain = "トピック投稿ユーザと友達でないためグッドできません";
				break;
				
			case 8:
				explain = "返信投稿ユーザと友達でないためグッドできません";
				break;
				
			default:
				explain = "グッドエラー";
				break;
			}
			
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesTempMouse;
			yesTempMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			// The error's confirm button closes the error window and this pop and sets the reply
			// list scene to SetList, as the success path does.
			yesTempMouse.onUpAsButton = (g) => 
										{
										SingletonAudio<SoundPlayer>.instance.playSE("back");
										AppManager.GetAppManager().errorWnd.Hide();
										Hide();
										parentBase.bbsReply.scene = BBSReply.Scene.SetList;
										};	
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(yesTempMouse);			
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
}
