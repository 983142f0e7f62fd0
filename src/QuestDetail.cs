/*
 * Builds and runs a quest-detail popup that opens either from a quest list (QuestBase) or from a
 * farm screen (MainFarmBase). A static Instantiate creates a hidden GameObject and calls Init,
 * which scales the window sizes to the screen. setActive(true) then builds every GUI object
 * through InitView, packing all listed textures into one atlas that the sprites draw from by UV
 * rect. setInfo fills the popup for one QuestInfo: it loads the quest page into a web view, picks
 * the panel, icon, state and button textures, and installs the end and link button handlers. Those
 * handlers call questStart or questFinish, whose server callbacks hide the popup, refresh the
 * parent's quest data, and then change scene or queue level-up screens. setActive(false), and so
 * Hide, destroys the built objects, so InitView must run again before setInfo is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Linq;

/// <summary>
/// Popup component that owns its GUI objects, the texture atlas and materials, and the quest
/// currently shown; one instance serves either a quest list or a farm screen.
/// </summary>
public class QuestDetail : MonoBehaviour
{
	// GUI
	public GameObject GUI { get; private set; }		//!< QuestDetailGUI

	// 親のクエストクラスのGameObject
	public QuestBase parentQuest { get; private set; }	//!< parent questmain
	/// <summary>
	/// Init sets exactly one of parentQuest and parentFarm and clears the other. questStart and
	/// questFinish send list=1 only when parentQuest is set, and every server callback branches on
	/// which parent exists.
	/// </summary>
	public MainFarmBase parentFarm { get; private set; }	//!< parent farm

	// フォントとするテクスチャ
	public string[] textureImagePaths;	//!< Material Texture Paths
	/// <summary>
	/// Source textures loaded in InitView, indexed like textureImagePaths; each entry is set to
	/// null once packed so the originals can be unloaded.
	/// </summary>
	public Texture2D[] texBase; //!< 元テクスチャ
	/// <summary>
	/// Atlas texture that PackTextures fills from texBase; it is destroyed on hide and on destroy.
	/// </summary>
	public Texture2D texMain;	//!< 元テクスチャ（追加用）
	/// <summary>
	/// UV rect of each packed texture inside texMain, in the same order as textureImagePaths, so
	/// index 47 is the rect of slot 47.
	/// </summary>
	public Rect[] rectUVs;		//!< 元テクスチャに合わせたUV座標
	public Material baseMaterial; 		//!< 使用マテリアル
	public Material baseTextMaterial; 			//!< 使用マテリアル

	/// <summary>
	/// Hidden sprite that uses atlas slot 0. InitView creates it first, and every later sprite
	/// takes its renderer's shared material.
	/// </summary>
	public GameObject nullpopBG;
	/// <summary>
	/// Frame pieces that setNinePlanePopWindow creates under parentPopBG.
	/// </summary>
	public List<GameObject> popBGs;
	/// <summary>
	/// Starts as a fraction of the screen and becomes an absolute size once setinit multiplies it
	/// in place, so setinit must run only once per instance. For example, 0.89859 on a screen rect
	/// 640 wide gives about 575.1.
	/// </summary>
	public float popBGWidth = 0.89859f; // 0 %の幅
	public float popBGHeight = 1f; // 0 %の高さ
	public GameObject parentPopBG;
	/// <summary>
	/// Material of the popup frame. setInfo swaps its mainTexture to restyle the whole frame for
	/// the quest's kind.
	/// </summary>
	public Material matPopBG;

	/// <summary>
	/// Scaled in place by setinit in the same way as popBGWidth; for example, 0.69258 of a height
	/// of 960 gives about 664.9.
	/// </summary>
	public float scrollBGWidth = 0.87576f; // 0 %の幅
	public float scrollBGHeight = 0.69258f; // 0 %の高さ
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;

	/// <summary>
	/// Main action button. setInfo replaces its textures, its handler and sometimes its X position
	/// for each quest.
	/// </summary>
	public GameObject endBtn { get; private set; }
	public GameObject linkBtn { get; private set; }
	public GameObject helpBtn { get; private set; }

	/// <summary>
	/// Hidden button on layer 2 (Unity's Ignore Raycast layer), so it never receives taps. It only
	/// carries a handler that the owner sets with ChangeTempBtnFunc and that OnTemp calls after a
	/// farm-side start or finish.
	/// </summary>
	public GameObject tempBtn { get; private set; }

	/// <summary>
	/// Banner at the top of the popup; setInfo switches it between atlas slots 47 and 48.
	/// </summary>
	public GameObject questStateObj { get; private set; }
	/// <summary>
	/// Icon on the left part of the banner; setInfo picks slot 49, 50, 51 or 0 from the quest's
	/// status and kind.
	/// </summary>
	public GameObject questKindObj { get; private set; }
	/// <summary>
	/// Overlay drawn with the banner that setInfo shows only when data.status is 2.
	/// </summary>
	public GameObject questStateBG { get; private set; }

	// 単体説明文
	public GameObject explainText { get; private set; }

	// スクロールするオブジェクトの親
	public GameObject listParent { get; private set; }

	// スクロールするオブジェクトの各々
	public GameObject title{ get; private set; }
	public GameObject limitTime{ get; private set; }
	public GameObject condition{ get; private set; }
	public GameObject reward{ get; private set; }
	public GameObject explain{ get; private set; }

	/// <summary>
	/// OnListDrag reads the top edge of titleObj and the bottom edge of lastObj to limit list
	/// scrolling, so both must exist before any drag.
	/// </summary>
	public GameObject titleObj{ get; private set; }
	public GameObject lineCut{ get; private set; }
	public GameObject limitTimeObj{ get; private set; }
	public GameObject conditionObj{ get; private set; }
	public GameObject rewardObj{ get; private set; }
	public GameObject explainObj{ get; private set; }
	public GameObject lastObj{ get; private set; }

	
	/// <summary>
	/// Screen Y at touch start. While isInitTap is true, OnListDrag treats movement within 10
	/// pixels of this point as a tap, not a drag.
	/// </summary>
	public float initTouchPos = 0f;
	public bool isInitTap = false;
	
	/// <summary>
	/// Latest per-call drag delta in screen pixels. It is reset on touch down and in setInfo;
	/// isImpact is raised when the touch is released.
	/// </summary>
	public float impact = 0;
	public bool isImpact = false;
	
	/// <summary>
	/// Local Y that OnListDrag snaps the list to when a drag would pull the last item past the
	/// bottom limit.
	/// </summary>
	public float scrollBtmTrans = 0;
	// スクロールに関する各変数
	public GameObject scrollBarList { get; private set; }
	public Vector3 scrollBarInitPos;
	
	public GameObject scrollUpMark{ get; private set; }
	public GameObject scrollDownMark{ get; private set; }

	/// <summary>
	/// Written by OnListDrag: true when the pointer moved since the previous call and the 10-pixel
	/// start threshold has been passed.
	/// </summary>
	public bool isDraged{ get; private set; }	//!< ドラッグされたかどうか
	
	public float moveY{ get; private set; }		//!< 移動した距離
	/// <summary>
	/// Set at the end of InitView; SetInitPosition moves the popup by this amount.
	/// </summary>
	public float initPosY{ get; private set; }	//!< スクロール時の初期座標
	public float pastY{ get; private set; }		//!< スクロール時の過去座標
	/// <summary>
	/// Top and bottom screen limits that the list edges are checked against in OnListDrag.
	/// </summary>
	public float dragLmtTop{ get; private set; }	//!< スクロール時の上限
	public float dragLmtBottom{ get; private set; }//!< スクロール時の下限
	public float nowY{ get; private set; }			//!< スクロール時の現在座標

	/// <summary>
	/// Cleared by InitView whenever the GUI is built.
	/// </summary>
	public bool initCreateFlag = true;//!< 初回生成であるか


	/// <summary>
	/// Quest shown by the last setInfo call. The finish callback reads its id for the clear report,
	/// and the start callback reads its linkParam.
	/// </summary>
	public QuestInfo data;
	/// <summary>
	/// Link kind of the shown quest. When the link button started the quest, getRequestQuestStart
	/// uses it to choose the next scene.
	/// </summary>
	public LinkKind actId;

	/// <summary>
	/// Copied from the quest. Start opens the review URL for Both or Start, and finish opens it for
	/// Both or Finish.
	/// </summary>
	public QuestReviewKind review;


	/// <summary>
	/// 0 when the end button made the request, 1 when the link button did. getRequestQuestStart
	/// branches on it.
	/// </summary>
	public int selectBtn;

	/// <summary>
	/// Web view under GUI that shows the quest page; it is destroyed with GUI when the popup hides.
	/// </summary>
	public GameObject webViewHtmlText;

	/// <summary>
	/// Experience from the finish response, or 0 when the response has no "exp".
	/// </summary>
	public int rewardExperience;

	// カーテン
	public GameObject CurtainDefault3D { get; private set; }

	//! インスタンス作成
	public static QuestDetail Instantiate(QuestBase parent)
	{
		// The popup object becomes a child of the quest screen, and Init hides it straight away.
		GameObject m = new GameObject("QuestDetail");

		m.transform.parent = parent.transform;
		m.AddComponent<QuestDetail>();
		// Init runs here rather than from Awake or Start, so the parent is known before setinit
		// scales the sizes.
		m.GetComponent<QuestDetail>().Init(parent);

		return m.GetComponent<QuestDetail>();
	}

	//! 初期化
	public void Init(QuestBase parent)
	{
		// Marks the popup as opened from the quest list for all later server requests.
		parentQuest = parent;
		parentFarm = null;

		setinit();
	}

	//! インスタンス作成
	public static QuestDetail Instantiate(MainFarmBase parent)
	{
		GameObject m = new GameObject("QuestDetail");

		// The farm variant parents the popup under the farm's GUI object, not under the farm
		// itself.
		m.transform.parent = parent.GUI.transform;
		m.AddComponent<QuestDetail>();
		m.GetComponent<QuestDetail>().Init(parent);

		return m.GetComponent<QuestDetail>();
	}
	
	//! 初期化
	public void Init(MainFarmBase parent)
	{
		parentQuest = null;
		parentFarm = parent;
		
		setinit();
	}



	/// <summary>
	/// Turns the size fractions into screen units, prepares the background lists and the scroll
	/// material, then deactivates the object so nothing shows until setActive(true) builds the GUI.
	/// </summary>
	public void setinit()
	{
		// 0 %のウィンドウサイズの調整
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();


		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();

		// The scroll background material is made once here and reused on every rebuild; matPopBG,
		// in contrast, is recreated by each InitView.
		matScrollBG = CommonFunc.Instance().createMaterial(1f);

		AppGameData gData = AppFunc.Instance().getGameData();

		// 自オブジェクトの非表示
		this.gameObject.SetActive(false);
	}

	//!< デストラクタ
	public void OnDestroy()
	{
		// Releases the atlas and materials; setActive(false) then destroys the remaining GUI
		// objects.
		GameObject.Destroy(texMain);			//テクスチャ
		GameObject.Destroy(baseMaterial);		//マテリアル
		GameObject.Destroy(baseTextMaterial);	//テキストマテリアル

		setActive(false);
	}

	/**
	 * @brief QuestDetail
	 * @param bool isActive
	 * @return void
	 */
	public void setActive(bool isActive)
	{
		// Showing calls InitView, so every show rebuilds the atlas and all GUI objects. Hiding
		// destroys them, so setInfo and the Change*BtnFunc methods need a show first.
		this.gameObject.SetActive(isActive);

		// オブジェクトが非表示になる場合
		if(isActive == false)
		{
			GameObject.Destroy(this.texMain);
			GameObject.Destroy(baseMaterial);
			GameObject.Destroy(baseTextMaterial);


			// listParent, parentPopBG (with its frame pieces), matPopBG and GUI (with its buttons,
			// sprites and web view) are destroyed. The curtain is not under GUI, so it is
			// destroyed separately.
			GameObject.Destroy(this.listParent);
			GameObject.Destroy(this.parentPopBG);
			GameObject.Destroy(this.matPopBG);
			GameObject.Destroy(this.GUI);
			GameObject.Destroy(CurtainDefault3D);

			// The short menu is looked up by name and shown again when the popup closes; if no
			// object has that name, this step is skipped.
			GameObject shortMenu = GameObject.Find("ShortMenuMain");
			if(shortMenu != null)
			{
				shortMenu.GetComponent<ShortMenuMain>().shortMenuActive(true, false);
			}
		}
		// オブジェクトが表示される場合
		else
		{
			// The GUI is built first, so the asset unload that follows can drop the source
			// textures whose references InitView has cleared.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);

			// The short menu is hidden while the popup is open, the opposite of the hide path
			// above.
			GameObject shortMenu = GameObject.Find("ShortMenuMain");
			if(shortMenu != null)
			{
				shortMenu.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}
		}


	}

	/** 
	 * @brief 表示の初期化
	 * @return void
	 */
	public void InitView()
	{
		// Builds the whole popup: an atlas from textureImagePaths, the frame, the state banner and
		// icon, the scroll background, the curtain, the web view and four buttons. All positions
		// are derived from popBGWidth and popBGHeight.
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		// The same texture delegate is passed to every sprite created here. Its press handlers are
		// filled only while the four buttons are created and are cleared before InitView ends.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> m_txtDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> m_texDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 setPos = new Vector3(0f, 0f, 0f);

		// GUI生成
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;


		// Parent of the scrolling list items; it sits beside GUI under the popup, not inside GUI.
		listParent = new GameObject("List");
		listParent.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		// 初回生成してないとき
		this.initCreateFlag = false;
		
		// 使用テクスチャのパスを配列に格納
		this.textureImagePaths = new string[]{"Image/null",	//0
											"Image/black_alpha",//1
											"Image/null",//2
											"Image/GUI/Parts/parts_020",//3
											"Image/GUI/Parts/parts_021",//4
											"Image/GUI/Item/scrollMark",//5
											"Image/GUI/Button/button_118_0",//6
											"Image/GUI/Button/button_118_1",//7
											"Image/GUI/Button/button_118_0",//8
											"Image/GUI/Button/button_118_1",//9
											"Image/GUI/Button/button_118_0",//10
											"Image/GUI/Button/button_118_1",//11
											"Image/GUI/Button/button_170_0",//12
											"Image/GUI/Button/button_170_1",//13
											"Image/GUI/Button/button_171_0",//14
											"Image/GUI/Button/button_171_1",//15
											"Image/GUI/Button/button_172_0",//16
											"Image/GUI/Button/button_172_1",//17
											"Image/GUI/Button/button_245_0",//18
											"Image/GUI/Button/button_245_1",//19
											"Image/GUI/Button/button_175_0",//20
											"Image/GUI/Button/button_175_1",//21
											"Image/GUI/Button/button_176_0",//22
											"Image/GUI/Button/button_176_1",//23
											"Image/GUI/Parts/parts_096_0",//24
											"Image/GUI/Parts/parts_096_1",//25
											"Image/GUI/Parts/parts_096_2",//26
											"Image/GUI/Parts/parts_097_0",//27
											"Image/GUI/Parts/parts_097_0",//28
											"Image/GUI/Parts/parts_097_2",//29
											"Image/GUI/Parts/parts_097_1",//30
											"Image/GUI/Parts/parts_097_3",//31
											"Image/GUI/Button/button_221_0",//32
											"Image/GUI/Button/button_221_1",//33
											"Image/GUI/Button/button_220_0",//34
											"Image/GUI/Button/button_220_1",//35
											"Image/GUI/Button/button_245_0",//36
											"Image/GUI/Button/button_245_1",//37
											"Image/GUI/Button/button_245_0",//38
											"Image/GUI/Button/button_245_1",//39
											"Image/GUI/Parts/parts_113",//40
											"Image/GUI/Button/button_341_0",//41
											"Image/GUI/Button/button_341_1",//42
											"Image/GUI/Button/button_342_0",//43
											"Image/GUI/Button/button_342_1",//44
											"Image/GUI/Button/button_cmd_006_0",//45
											"Image/GUI/Button/button_cmd_006_1",//46
											"Image/GUI/Parts/parts_quest_001",//47	初回表示
											"Image/GUI/Parts/parts_quest_002",//48	通常表示
											"Image/GUI/Icon/icon_quest_001",//49	通常クエスト
											"Image/GUI/Icon/icon_quest_002",//50	カップルクエスト
											"Image/GUI/Icon/icon_quest_003",//51	期間限定クエスト
											"Image/GUI/Parts/parts_quest_003"//52　「完了」
			                                };
		
		// 各テクスチャの読み込み
		texBase = new Texture2D[textureImagePaths.Length];
		// Every getInt index in this class refers to a slot in textureImagePaths, so inserting or
		// reordering paths shifts every sprite. A repeated path still takes its own slot, which
		// keeps the indices fixed.
		for(int i = 0;i < textureImagePaths.Length;i ++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// テクスチャの作成
		texMain = new Texture2D(0,0);
		// Packs every loaded texture into texMain with 1 pixel of padding and at most 4096 pixels
		// per side, leaving it readable. The returned rects keep the input order.
		rectUVs = texMain.PackTextures(texBase,1,4096,false);
		// One material over the whole atlas lets every sprite share a single texture.
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// Clearing the array references lets the GC and Resources.UnloadUnusedAssets release the
		// source textures, which now live only inside the atlas.
		for(int i = 0;i < textureImagePaths.Length;i ++)
		{
			texBase[i] = null;
		}
		System.GC.Collect();

		AppTextureData texData = AppFunc.Instance().getTextureData();


		// コントロールされるパネル
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		// Builds the nine-piece frame from the shared "wnd_quest_001" pop texture data into
		// popBGs, using matPopBG. Changing matPopBG's texture later restyles every piece at once.
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["wnd_quest_001"],
		                                            texData.popTexture["wnd_quest_001"],
		                                            popBGWidth,
		                                            popBGHeight,
		                                            10,
		                                            1,
		                                            popBGs,
		                                            texData.popRcUvs["wnd_quest_001"],
		                                            parentPopBG,
		                                            gData.m_ScaleGUI,
		                                            matPopBG,
		                                            FilterMode.Bilinear,
		                                            false,
		                                            m_texDelegate);
		// Places the frame at normalized point (0.5, 0.5) with z 5; the buttons below take this
		// position as their reference.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));
		
		// getInt starts as one zero, so the hidden sprite created next uses slot 0.
		Rect[] getRect = new Rect[1];
		int[] getInt = new int[1];
		
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		// After this sprite is created, baseMaterial is replaced by its renderer's shared
		// material, and every later sprite is created with that material.
		nullpopBG=GUI3DTextureBase.Instantiate(0, new Vector3(0,0,5), getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		nullpopBG.transform.parent = GUI.transform;
		
		// マテリアルを差し込む
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// デフォルトで非表示にしておく
		nullpopBG.SetActive(false);
		

		
		// ステート表
		getRect = new Rect[1];
		// Slot 47 is the default banner; setInfo may switch it to 48.
		getInt = new int[] { 47 };
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		questStateObj = GUI3DTextureBase.Instantiate(0, setPos, getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		// Centered at the top of the screen (normalized y 1), 0.0001 nearer on z than the frame so
		// it draws in front.
		questStateObj.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 1f, parentPopBG.transform.position.z - 0.0001f));
		// Moves down by half its own height so the top edge, not the center, lies on the screen's
		// top. For example, a height of 80 moves the center down 40.
		questStateObj.transform.Translate(new Vector3(0f,-questStateObj.transform.localScale.y / 2f, 0f));
		// Decoration only: with no collider it cannot catch taps, and it is put on layer 10 like
		// the rest of the GUI.
		questStateObj.GetComponent<MeshCollider>().enabled = false;
		questStateObj.layer = 10;
		
		questStateObj.transform.parent = GUI.transform;
		
		// ステート下テクスチャ
		getRect = new Rect[1];
		// Slot 52 is the overlay used for completed quests.
		getInt = new int[] { 52 };
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		questStateBG = GUI3DTextureBase.Instantiate(0, setPos, getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		// The overlay takes the banner's position, moves 0.00005 on z so the two planes do not
		// share a depth, and is widened to 98% of the popup width (575.1 gives about 563.6) while
		// keeping the banner's height.
		questStateBG.transform.position = questStateObj.transform.position;
		questStateBG.transform.Translate(new Vector3(0f, 0f, 0.00005f));
		
		// 横の長さ調整
		var questRatio = popBGWidth * 0.98f;
		
		// 基本はX軸調整
		questStateBG.transform.localScale
			= new Vector3(questRatio, questStateBG.transform.localScale.y, questStateBG.transform.localScale.z);
		
		questStateBG.GetComponent<MeshCollider>().enabled = false;
		questStateBG.layer = 10;
		
		questStateBG.transform.parent = GUI.transform;
		
		// デフォルトで非表示にしておく
		questStateBG.SetActive(false);
		
		// クエスト種別
		getRect = new Rect[1];
		// Slot 49 is the default icon; setInfo replaces its rect for each quest.
		getInt = new int[] { 49 };
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		questKindObj = GUI3DTextureBase.Instantiate(0, setPos, getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		questKindObj.transform.position = questStateObj.transform.position;
		// Places the icon 23% of the banner's width from its left edge: -w/2 + 0.23w = -0.27w. For
		// example, a banner 500 wide gives a shift of -135.
		var moveX = -questStateObj.transform.localScale.x / 2 + questStateObj.transform.localScale.x * 0.23f;
		// This local hides the moveY property for the rest of InitView; only OnListDrag writes the
		// property.
		var moveY = 0f;
		// The -0.0001 z moves the icon in front of the banner.
		questKindObj.transform.Translate(moveX, moveY, -0.0001f);
		questKindObj.GetComponent<MeshCollider>().enabled = false;
		questKindObj.layer = 10;
		
		questKindObj.transform.parent = GUI.transform;
		
		//スクロールバーの背景
		CommonFunc.Instance().setOnePlanePopWindow(texData.scrollPath["parts_052"],
		                                           texData.scrollTexture["parts_052"],
		                                           scrollBGWidth,
		                                           scrollBGHeight,
		                                           10,
		                                           scrollBGs,
		                                           parentScrollBG,
		                                           gData.m_ScaleGUI,
		                                           matScrollBG,
		                                           FilterMode.Point,
		                                           true,
		                                           m_texDelegate);
		
		// Builds the one-plane scroll background from "parts_052" data, then positions it from the
		// world origin rather than from parentPopBG: first at the popup's bottom-left corner at z
		// 6.
		parentScrollBG.transform.position = new Vector3(
			-popBGWidth / 2f,
			-popBGHeight / 2f,
			6f);
		
		// Shifts half a width right and 54.68% of the height up, so the net position is x 0 and y
		// 0.0468 × height. For example, a height of 960 gives y of about 44.9.
		moveX = popBGWidth * 0.5f;
		moveY = popBGHeight * 0.5468f;
		
		parentScrollBG.transform.Translate(moveX, moveY, 0f);
		
		getRect = new Rect[1];
		getInt = new int[] { 1 };
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		// Slot 1 gives the full-screen curtain sprite. It is not parented to GUI, so
		// setActive(false) destroys it on its own.
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		// Starting from z 0, this puts the curtain 0.01 past the scroll background's depth, at
		// about 6.01.
		CurtainDefault3D.transform.Translate(new Vector3(0f, 0f, this.parentScrollBG.transform.position.z + 0.01f));
		// Scaled to cover the screen, then kept hidden until Rise shows it.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		CurtainDefault3D.layer = 10;

		// Placeholder page with an empty styled box that the web view shows until setInfo loads
		// the quest page.
		string html;
		html = @"<!DOCTYPE html>"
			+ "<html>"
				+ "<head>"
					+ "<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\">"
					+ "<meta name=\"format-detection\" content=\"telephone=no\" />"
					+ "<meta name=\"viewport\" content=\"initial-scale=1, user-scalable=no\" />"
					+ "<style type=\"text/css\">"
						+ "* { -webkit-touch-callout: none; -webkit-user-select: none; } "
						+ "body"
						+ "{ "
							+ "font-size: small; "
							+ "background-color:#FFF9D1; "
						+ "} "
						+ ".outer"
						+ "{ "
							+ "border: 4px #FFcc99 dotted; "
							+ "padding: 8px; "
						+ "}"
					+ "</style>"
					+ "<title>NouKon</title>"
				+ "</head>"
				+ "<body>"
					+ "<div class=\"outer\"></div>"
				+ "</body>"
			+ "</html>";
		
		// Created with this placeholder HTML and the given rect, then parented to GUI so it is
		// destroyed with the rest of the popup.
		webViewHtmlText = WebViewBase.Instantiate(0,
		                                          new Rect(0.06f, 0.198f, 0.879f, 0.6245f),
		                                          html,
		                                          false,
		                                          null);
		webViewHtmlText.transform.parent = GUI.transform;
		
		
		// 作成時ボタンの割り当て決定
		m_texDelegate.onDown = OnBtnDown;
		m_texDelegate.onUp = OnBtnUp;
		m_texDelegate.onExit = OnBtnExit;
		/////////////////////	Endボタン	///////////////////
		// 使用テクスチャの各パラメータ
		getRect = new Rect[2];
		// Each button takes a pair of slots: the first rect is the normal look (texture 0), the
		// second the pressed look (texture 1).
		getInt = new int[] { 6, 7 };
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		
		// メニューボタン(始める、後で)
		endBtn = GUI3DTextureBase.Instantiate(0, setPos, getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		// Button positions start from the frame's center, move to its bottom-left corner, and then
		// move by fractions of the popup size.
		endBtn.transform.position = parentPopBG.transform.position;

		endBtn.transform.Translate(new Vector3(-popBGWidth/2f,
		                                          -popBGHeight/2f,
		                                          -0.0001f));

		// 75% of the width and 13% of the height from the corner. For a 575 × 960 popup, the end
		// button sits about 143.8 right of center and 355.2 below it.
		moveX = popBGWidth * 0.75f;
		moveY = popBGHeight * 0.13f;
		
		endBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
		
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;
		
		/////////////////////	linkボタン	///////////////////
		// 使用テクスチャの各パラメータ
		getRect = new Rect[2];
		getInt = new int[] { 32, 33 };
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		
		// メニューボタン(始める、後で)
		linkBtn = GUI3DTextureBase.Instantiate(0, setPos, getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		linkBtn.transform.position = parentPopBG.transform.position;
		
		linkBtn.transform.Translate(new Vector3(-popBGWidth/2f,
		                                           -popBGHeight/2f,
		                                           -0.0001f));

		// The mirror offset, 25% of the width, puts the link button about 143.8 left of center for
		// the same 575 × 960 popup.
		moveX = popBGWidth * 0.25f;
		moveY = popBGHeight * 0.13f;
		
		linkBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
		
		linkBtn.transform.parent = GUI.transform;
		linkBtn.layer = 10;
		/////////////////////	tempボタン	///////////////////
		// 使用テクスチャの各パラメータ
		getRect = new Rect[2];
		// tempBtn stays at the frame's center and is never shown; only its handler matters.
		getInt = new int[] { 32, 33 };
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		
		// メニューボタン(始める、後で)
		tempBtn = GUI3DTextureBase.Instantiate(0, setPos, getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		tempBtn.transform.position = parentPopBG.transform.position;
		tempBtn.transform.parent = GUI.transform;
		tempBtn.layer=2;
		tempBtn.SetActive(false);

		/////////////////////	helpボタン	///////////////////
		// 使用テクスチャの各パラメータ
		getRect = new Rect[2];
		getInt = new int[] { 34, 35 };
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		
		// メニューボタン(始める、後で)
		helpBtn = GUI3DTextureBase.Instantiate(0, setPos, getRect, textureImagePaths[getInt[0]], baseMaterial, gData.m_ScaleGUI, m_texDelegate, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		// The help button takes exactly the link button's spot and starts hidden; setInfo shows it
		// in place of the link button only for LinkKind.Help.
		helpBtn.transform.position = parentPopBG.transform.position;
		
		helpBtn.transform.Translate(new Vector3(-popBGWidth/2f,
		                                        -popBGHeight/2f,
		                                        -0.0001f));
		
		moveX = popBGWidth * 0.25f;
		moveY = popBGHeight * 0.13f;
		
		helpBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
		
		helpBtn.transform.parent = GUI.transform;
		helpBtn.layer = 10;
		helpBtn.SetActive(false);

		// 決定しないボタンの初期化
		m_texDelegate.onDown = null;
		m_texDelegate.onUp = null;
		m_texDelegate.onExit = null;
		

		// Distance that moves the popup fully below the screen. For example, a popup height of 960
		// on a 960-high screen gives -(960 + 960) / 2 = -960.
		initPosY = -(popBGHeight + gData.m_screen_height) / 2;
	}

	/// <summary>
	/// Each Change*BtnFunc replaces the button's whole mouse delegate and needs InitView to have
	/// created the button.
	/// </summary>
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	public void ChangeLinkBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		linkBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	public void ChangeHelpBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		helpBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	
	public void ChangeTempBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	/// <summary>
	/// Calls the onUpAsButton handler stored on tempBtn and passes gui on, so the farm owner can
	/// react after a start or finish.
	/// </summary>
	public void OnTemp(GUI3DTextureBase gui) 
	{
		tempBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton(gui);

	}
	
	
	public void setInfo(QuestInfo data)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		AppTextureData texData = AppFunc.Instance().getTextureData();
		
		// Clears scroll inertia and resets the list to its origin so each quest starts unscrolled.
		this.impact = 0;
		listParent.transform.position = new Vector3 (0, 0, 0);
		listParent.transform.localPosition = new Vector3 (0, 0, 0);

		// Stores the quest, and the handlers installed below capture the data parameter for their
		// branch tests.
		this.data = data;
		review = this.data.review;


		// Quest表示
		string urlString = string.Empty;

		int muTex = 0;
		Rect[] getRect = new Rect[2];
		int[] getInt = new int[2];
		int[] getInt2 = new int[1];

		// Builds the quest page request from the API base, the "quest.view" action and the quest
		// id; the session id goes with the load.
		string requestUrlBase = "https://api.nkon.example/nkon/";
		requestUrlBase = requestUrlBase + "?api=";
		urlString = requestUrlBase + "quest.view";
		urlString += "&qid=" + data.id.ToString();

		webViewHtmlText.GetComponent<WebViewBase>().Load(urlString,true,SingletonMonoBehaviour<ApiRequest>.Instance.sessionId);
		webViewHtmlText.GetComponent<WebViewBase>().setActive(true);

		// テクスチャの差し替え
		string questPanel = "wnd_quest_001";

		// The completed overlay is hidden first, so it shows only when the status-2 branch turns
		// it back on.
		questStateBG.SetActive(false);
		// Order of precedence: a completed quest (status 2) uses panel 004 and icon slot 0
		// whatever its kind; otherwise couple beats limited-time. For example, a couple quest with
		// an expiry date gets panel 002 and icon 50.
		if (data.status == 2)
		{
			questPanel = "wnd_quest_004"; // 「完了」 Spriteシートに追加
			
			getInt2 = new int[] { 0 };
			questStateBG.SetActive(true);
		}
		else
		{
			if (data.type == QuestKind.Couple)
			{
				questPanel = "wnd_quest_002";// "パネル"テクスチャ
				
				getInt2 = new int[] { 50 };// "アイコン"テクスチャ カップルクエスト
			}
			else if (data.expiDttm != string.Empty)
			{
				questPanel = "wnd_quest_003";// "パネル"テクスチャ
				
				getInt2 = new int[] { 51 };	// "アイコン"テクスチャ 期間限定アイコン
			}
			else
			{
				// 初期化
				questPanel = "wnd_quest_001";// "パネル"テクスチャ
				
				getInt2 = new int[] { 49 };// "アイコン"テクスチャ カップル以外
			}
		}
		// One texture swap on the shared frame material restyles all nine frame pieces.
		matPopBG.mainTexture = texData.popTexture[questPanel];
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt2);

		// The icon gets a one-rect array, so ChangeTexture(0) shows that rect.
		questKindObj.GetComponent<GUI3DTextureBase>().ChangeTextureRects(getRect);
		questKindObj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);

		// ステートとボタンの切り替え
		var openFlag = false;
		// started == 0 is tested before status, so a quest that has not started always gets the
		// start look and buttons 6/7, whatever its status.
		if(data.started == 0)
		{
			getInt = new int[]{ 6, 7 };
			
			urlString = "クエスト発生";
			getInt2 = new int[] { 47 };
			
			// Limited-time quests play "notice" on opening, other unstarted quests play "present".
			if (data.expiDttm != string.Empty)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("notice");
			}
			else
			{
				SingletonAudio<SoundPlayer>.instance.playSE("present");
			}
		}
		else if(data.status == 2)
		{
			// A completed quest gets buttons 10/11 and banner 48, and raises openFlag so the popup
			// ends with only a centered end button.
			getInt = new int[]{ 10, 11 };
			urlString = "クエストクリア";
			openFlag = true;

			getInt2 = new int[] { 48 };

			SingletonAudio<SoundPlayer>.instance.playSE("clear");
		}
		else if(data.status == 1)
		{
			// Quest in progress: buttons 8/9 and banner 47, with no sound.
			getInt = new int[]{ 8, 9};
			
			urlString = "クエスト発生中";
			getInt2 = new int[] { 47 };
		}
		else
		{
			// Any other status falls back to the unstarted look and sound.
			getInt = new int[]{ 6, 7 };
			
			urlString = "クエスト発生";
			getInt2 = new int[] { 47 };
			
			SingletonAudio<SoundPlayer>.instance.playSE("present");
		}

		// The banner's and the end button's textures are applied only after the branches above
		// have chosen them.
		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt2);
		questStateObj.GetComponent<GUI3DTextureBase>().ChangeTextureRects(getRect);
		questStateObj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);

		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		endBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(getRect);
		endBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);

		// ↑の切り替え

		// ↓のメニュー見えない・表示決定
		this.actId = data.link;
		// Chooses the link button's texture pair from the link kind. Kinds with no destination
		// hide the link button and move the end button to the center.
		switch((LinkKind)data.link)
		{
		case LinkKind.None:
			getInt = new int[] {  12, 13 };
			linkBtn.SetActive(false);
			// The end button's x becomes the scroll background's x (0 with the layout above), so
			// it sits centered alone. This move and the hidden link button last until InitView
			// builds new buttons.
			endBtn.transform.position = new Vector3(
				parentScrollBG.transform.position.x,
				endBtn.transform.position.y,
				endBtn.transform.position.z);
			break;
		case LinkKind.Farm:
			getInt = new int[] { 32, 33 }; 
			break;
		case LinkKind.ShopNoCharge:
			getInt = new int[] { 12, 13 };
			break;
		case LinkKind.ShopCharge:
			getInt = new int[] { 12, 13 };
			break;
		case LinkKind.ShopGold:
			getInt = new int[] { 12, 13};
			break;
		case LinkKind.Quest:
			getInt = new int[] { 14, 15 }; 
			break;
		case LinkKind.Gift:
			getInt = new int[] { 16, 17 }; 
			break;
		case LinkKind.Circle:
			// A circleIdx of -1 selects the other texture pair (38/39) instead of 18/19.
			if(uData.m_user.circleIdx != -1)
			{
				getInt = new int[] { 18, 19 };
			}
			else
			{
				getInt = new int[] { 38, 39 }; 
			}
			break;
		case LinkKind.Date:
			getInt = new int[] { 36, 37 }; 
			break;
		case LinkKind.Gacha:
			getInt = new int[] { 20, 21 }; 
			break;
		case LinkKind.Marriage:
			getInt = new int[] { 36, 37 }; 
			break;
		case LinkKind.WebView:
			getInt = new int[] {  12, 13 };
			linkBtn.SetActive(false);
			endBtn.transform.position = new Vector3(
				parentScrollBG.transform.position.x,
				endBtn.transform.position.y,
				endBtn.transform.position.z);
			break;
		case LinkKind.WebViewSns:
			getInt = new int[] {  12, 13 };
			linkBtn.SetActive(false);
			endBtn.transform.position = new Vector3(
				parentScrollBG.transform.position.x,
				endBtn.transform.position.y,
				endBtn.transform.position.z);
			break;
		case LinkKind.Notice:
			getInt = new int[] { 43, 44 }; 
			break;
		case LinkKind.MyRoom:
			getInt = new int[] { 41, 42 }; 
			break;
		case LinkKind.RankingRegular:
			getInt = new int[] { 22, 23 }; 
			break;
		case LinkKind.RankingSpecial:
			getInt = new int[] { 22, 23 }; 
			break;
		// Help keeps the texture pair chosen in the state branch for the now hidden link button,
		// and shows the help button in its spot.
		case LinkKind.Help:
			linkBtn.SetActive(false);
			helpBtn.SetActive(true);
			break;
		case LinkKind.RankingVote:
			getInt = new int[] { 22, 23 };
			break;
		case LinkKind.BBS:
			getInt = new int[] { 45, 46 }; 
			break;
		default:
			getInt = new int[] {  12, 13 }; 
			linkBtn.SetActive(false);
			endBtn.transform.position = new Vector3(
				parentScrollBG.transform.position.x,
				endBtn.transform.position.y,
				endBtn.transform.position.z);
			break;
		}

		getRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, getInt);
		linkBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(getRect);
		linkBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		//↑のメニュー見えない・表示決定

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> CollisionDelegate;
		// Every button keeps the press-feedback handlers; only onUpAsButton differs between the
		// end and link buttons.
		CollisionDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		CollisionDelegate.onDown = OnBtnDown;
		CollisionDelegate.onExit = OnBtnExit;
		CollisionDelegate.onUp = OnBtnUp;
		
		// End button: an unstarted quest is started and a completed one is finished (both with
		// selectBtn 0), a quest in progress just closes the popup, and any other status starts it.
		CollisionDelegate.onUpAsButton = (GUI3DTextureBase g) => 
		{
			SingletonAudio<SoundPlayer>.instance.playSE("ok");

			if(data.started == 0)
			{
				// 決定シーンへ
				questStart(data.id, 0);
			}
			else if(data.status == 2)
			{
				questFinish(data.id, 0);
			}
			else if(data.status == 1)
			{
				Hide();
			}
			else
			{
				questStart(data.id, 0);
			}
		};
		
		ChangeEndBtnFunc(CollisionDelegate);

		// Link button: the same start and finish calls with selectBtn 1, so a successful start
		// jumps to the linked scene. A quest in progress skips the server and jumps straight
		// there.
		CollisionDelegate.onUpAsButton = (GUI3DTextureBase g) => 
		{
			SingletonAudio<SoundPlayer>.instance.playSE("tap");

			if(data.started == 0)
			{
				// 決定シーンへ
				questStart(data.id, 1);
			}
			else if(data.status == 2)
			{
				questFinish(data.id, 1);
			}
			else
			{
				
				if(data.status == 1)
				{
					// Each case sets the global game data the target scene reads, names the scene,
					// and hides the web view, which would otherwise stay above the next scene.
					switch(data.link)
					{
					case LinkKind.None:
						urlString = "Quest";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Farm:
						gData.setSelectUserId(uData.m_user.id);
						gData.setSelectFarmType(FarmType.Own);
						urlString = "MainFarm";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.ShopNoCharge:
						gData.setShopKind(ShopKind.NoCharge);
						gData.setShopTabKind(ShopTabKind.New);
						urlString = "Shop";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.ShopCharge:
						gData.setShopKind(ShopKind.Charge);
						gData.setShopTabKind(ShopTabKind.New);
						urlString = "Shop";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.ShopGold:
						gData.setShopKind(ShopKind.Gold);
						gData.setShopTabKind(ShopTabKind.New);
						urlString = "Shop";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Quest:
						gData.setQuestKind(QuestKind.Own);
						urlString = "Quest";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Gift:
						gData.setHomeKind(HomeKind.Warehouse);
						gData.setWarehouseKind(WarehouseKind.Gift);
						gData.setProfileKind(ProfileKind.None);
						urlString = "myHome";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Circle:
						urlString = "Friend";
						gData.setFriendKind(FriendKind.FriendList);
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Date:
						urlString = "Friend";
						gData.setFriendKind(FriendKind.FriendList);
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Gacha:
						gData.setGachaKind(data.linkParam);
						urlString = "Gacha";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Marriage:
						AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
						urlString = "Friend";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					// In this direct jump, WebView and WebViewSns lead to "Title", while
					// getRequestQuestStart sends the same kinds to "Quest".
					case LinkKind.WebView:
						urlString = "Title";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.WebViewSns:
						urlString = "Title";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Notice:
						gData.setnNoticeKind(NoticeKind.Manage);
						gData.setNoticeSelectId(data.linkParam);
						urlString = "Notice";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.MyRoom:
						gData.setHomeKind(HomeKind.None);
						gData.setProfileKind(ProfileKind.None);
						gData.setRoomBannerId(data.linkParam);
						urlString = "myHome";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.RankingRegular:
						gData.setRankingId(data.linkParam);
						gData.setRankingRSKind(RankingRSKind.Regular);
						gData.setRankingKind(RankingKind.Rank);
						gData.setRankingRankTabKind(RankingRankTabKind.Own);
						urlString = "Ranking";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.RankingSpecial:
						gData.setRankingId(data.linkParam);
						gData.setRankingRSKind(RankingRSKind.Special);
						gData.setRankingKind(RankingKind.Rank);
						gData.setRankingRankTabKind(RankingRankTabKind.Own);
						urlString = "Ranking";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.Help:
						break;
					case LinkKind.RankingVote:
						gData.setRankingId(data.linkParam);
						gData.setRankingRSKind(RankingRSKind.Special);
						gData.setRankingKind(RankingKind.Vote);
						gData.setRankingRankTabKind(RankingRankTabKind.Own);
						urlString = "Ranking";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					case LinkKind.BBS:
						gData.setSelectUserId(uData.m_user.id);
						urlString = "BBS";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					
					default:
						urlString = "Quest";
						webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
						break;
					}

					// Shows the loading indicator before the scene change; the scene name comes
					// from urlString, which the switch above rewrites.
					CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
					CommonFunc.Instance().changeScene(urlString,true,true);
				}
				else
				{
					questStart(data.id, 1);
				}
			}
		};

		ChangeLinkBtnFunc(CollisionDelegate);

		// ヘルプ処理
		if(openFlag == true)
		{
			// For completed quests the link and help buttons are hidden as well and the end button
			// is centered, overriding the link-kind choice above.
			getInt = new int[] {  12, 13 }; 
			linkBtn.SetActive(false);
			helpBtn.SetActive(false);
			endBtn.transform.position = new Vector3(
				parentScrollBG.transform.position.x,
				endBtn.transform.position.y,
				endBtn.transform.position.z);
		}
	}
	
	//! ボタンを押したときの処理
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Texture 1 is the second rect of the button's pair, its pressed look.
		gui.ChangeTexture(1);
		return;
	}
	//! ボタンを離したときの処理
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		// Up and exit both return to texture 0, so dragging off a pressed button does not leave it
		// pressed.
		gui.ChangeTexture(0);
		return;
	}
	//! ボタンの外へ移動したときの処理
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		return;
	}
	
	public void Rise()
	{
		// Rise only activates objects that already exist; it does not call InitView, so
		// setActive(true) must have built the GUI first.
		this.CurtainDefault3D.SetActive(true);

		this.gameObject.SetActive(true);

		// Turns off the app-wide load mask once the popup is visible.
		AppManager.GetAppManager().loadMaskActive(false);

	}
	
	public void Hide()
	{
		// The web view is hidden before the GUI that contains it is destroyed.
		webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
		
		// 他の処理
		this.setActive(false);

		// setActive(false) has already deactivated the object; this repeats that final state.
		this.gameObject.SetActive(false);
	}

	public void SetInitPosition()
	{
		// Moves the popup by initPosY in its local space; each call moves it again, it does not
		// set an absolute position.
		this.gameObject.transform.Translate(0f, initPosY, 0f);
	}

	//! スクロール
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gData = AppFunc.Instance().getGameData();

		// Sets the reference points for the drag: pastY for per-call deltas and initTouchPos for
		// the 10-pixel tap threshold.
		pastY = Input.mousePosition.y;
		
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		
		impact = 0.0f;
		isImpact = false;
	}
	//! スクロール
	public void OnListUp(GUI3DTextureBase gui)
	{
		// Marks release; impact keeps the last drag delta.
		isImpact = true;
	}
	//! スクロール
	void OnListDrag( GUI3DTextureBase gui )
	{
		AppGameData gData = AppFunc.Instance().getGameData();

		// Reads the raw pointer Y; the difference from pastY is the movement since the last call.
		nowY = Input.mousePosition.y;

		// 位置の上限・下限調整
		float topChk = titleObj.transform.position.y + titleObj.transform.localScale.y / 2f;
		// The edges are tested as they would be after applying this call's delta.
		float btmChk = lastObj.transform.position.y - lastObj.transform.localScale.y / 2f;		
		// If the move would push the top edge below dragLmtTop or the bottom edge above
		// dragLmtBottom, the list snaps instead of moving. For example, top edge 310, limit 300,
		// delta -20 gives 290 < 300, so it snaps to 0.
		if(dragLmtTop > topChk + (nowY - pastY) || dragLmtBottom < btmChk + (nowY - pastY) )
		{
			if(dragLmtTop > topChk + (nowY - pastY) )
			{
				// A top-limit hit restores the list's starting local Y of 0.
				moveY = 0;
			}
			else
			{
				// A bottom-limit hit pins the list at scrollBtmTrans.
				moveY = scrollBtmTrans;
			}
		}
		else
		{
			// Within limits, the list follows the pointer one-to-one in screen units.
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			
			isDraged = true;
		}

		listParent.transform.localPosition = new Vector3(
			listParent.transform.localPosition.x,
			moveY,
			listParent.transform.localPosition.z);

		// ドラッグされたかどうかをチェック！
		
		// 前回の位置と今回の位置が同じでない場合はドラッグされていることにする
		isDraged = !(pastY == nowY);
		
		// 初めてドラッグされていない場合は未確定0ピクセル分は動いていないものとして判定を取る
		if(isInitTap)
		{
			// Absolute distance from the touch start. For example, a start at 500 and a current Y
			// of 494 give 6, which is still a tap.
			var delta = 0f;
			
			// このようなパターン分けが必要（領域確保）
			if(initTouchPos > nowY)
			{
				delta = initTouchPos - nowY;
			}
			else
			{
				delta = nowY - initTouchPos;
			}
			
			// Below 10 pixels isDraged is forced false. Once the threshold is passed, isInitTap
			// clears and later small moves count as drags.
			if(delta < (10) )
			{
				isDraged = false;
			}
			else
			{
				isInitTap = false;
			}
		}
		
		// 慣性の計算
		this.impact = (nowY - pastY);
		
		// 矢印の管理
		topChk = titleObj.transform.position.y + titleObj.transform.localScale.y / 2f - scrollBGHeight * 0.1f;
		// Arrow checks use edges moved inward by 10% of the scroll background height. The impact
		// stored just above is this call's delta, kept for inertia after release.
		btmChk = lastObj.transform.position.y - lastObj.transform.localScale.y / 2f + scrollBGHeight * 0.1f; 
		
		// The arrows change only while some content extends past a limit. The up arrow hides when
		// the top edge would sit below the top limit, and the down arrow hides once the bottom
		// edge is at or above the bottom limit.
		if(dragLmtTop < topChk || dragLmtBottom > btmChk )
		{
			if(dragLmtTop > topChk + (nowY - pastY) )
			{
				scrollUpMark.SetActive(false);
			}
			else
			{
				scrollUpMark.SetActive(true);
			}
			
			if(dragLmtBottom <= btmChk + (nowY - pastY) )
			{
				scrollDownMark.SetActive(false);
			}
			else
			{
				scrollDownMark.SetActive(true);
			}
		}

		// Saved last so the next call measures only its own movement.
		pastY = nowY;
	}

	/// <summary>
	/// Empty per-frame hook; scrolling is driven only by the list callbacks.
	/// </summary>
	void Update()
	{
	}

	// start
	public void questStart(int qid, int selectBtn)
	{
		// Saved for getRequestQuestStart, which runs later when the response arrives.
		this.selectBtn = selectBtn;

		Hashtable postData = new Hashtable();
		postData.Add("qid", qid.ToString());

		// リストから情報を取得しているかどうか
		if(parentQuest != null)
		{
			// list=1 tells the server the request comes from the quest list, and the response is
			// then read from "quests" rather than "quest".
			postData.Add("list", "1");
		}
		else
		{
			postData.Add("list", "0");
		}

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("quest.start", postData,this.getRequestQuestStart);
	}
	/// <summary>
	/// Runs when "quest.start" answers. serverRequestState decides whether to go on; result code 0
	/// applies the response, and any other code shows the error window.
	/// </summary>
	public void getRequestQuestStart(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestQuestStart");

		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		// Code 0 means success; the data is parsed from result.text as a MiniJSON dictionary.
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			var dic = (IDictionary)Json.Deserialize(result.text);
				
			// The tutorial queue is rebuilt from scratch and always starts with Tuto_None.
			gData.m_tutoKinds.Clear();
			gData.m_tutoKinds.Add(TutorialKind.Tuto_None);
			if(dic.Contains("task")&&dic["task"]!=null)
			{
				IList tutoIdList = (IList)dic["task"];
				// Each task entry must be an integer string, or int.Parse throws. Only the four
				// listed kinds are queued; every other id is dropped.
				foreach(var p in tutoIdList)
				{
					CommonFunc.Instance().debugLog((TutorialKind)(int.Parse(p.ToString())));
					switch((TutorialKind)(int.Parse(p.ToString())))
					{
						case TutorialKind.Tuto_Friend_Entry:
						case TutorialKind.Tuto_BBS_Comment:
						case TutorialKind.Tuto_Present:
						case TutorialKind.Tuto_Propose:
						CommonFunc.Instance().debugLog((TutorialKind)(int.Parse(p.ToString())));
							gData.m_tutoKinds.Add((TutorialKind)(int.Parse(p.ToString())));
							break;
							
						default:
							break;
					}
				}
			}
			if(dic.Contains("present")&&dic["present"]!=null)
			{
				IDictionary presentInfoList = (IDictionary)dic["present"];
				uData.setPresentStatus(presentInfoList);
			}
			
			// The popup is hidden before the follow-up work. Unity destroys objects only at the
			// end of the frame, so tempBtn can still be used by OnTemp below.
			Hide();
			
			// End button (0): stay here and refresh the parent. Link button (1): go to the scene
			// the quest links to.
			if(selectBtn == 0)
			{
				// 一覧から来ている場合
				if(parentQuest != null)
				{
					// The list is cleared first, so an answer without "quests" leaves an empty
					// list when setList runs.
					parentQuest.questMain.questList.Clear();

					// 情報取得
					if(dic.Contains("quests")&&dic["quests"]!=null)
					{
						var questInfoList = (IList)dic["quests"];
						gData.setQuestInfo(ref parentQuest.questMain.questList,questInfoList);
					}

					// 一覧リセット
					
					parentQuest.questMain.setList();

					// 他の処理
					if(this.review == QuestReviewKind.Both || this.review == QuestReviewKind.Start)
					{
						Application.OpenURL(getReviewUrl());
					}
				}
				else
				{
					// 情報取得
					parentFarm.questInfo.id = -1;
					// The farm's quest id is first set to -1, so it stays -1 when the response
					// holds no "quest".
					if(dic.Contains("quest")&&dic["quest"]!=null)
					{
						var questInfo = (IDictionary)dic["quest"];
						gData.setQuestInfo(ref parentFarm.questInfo,questInfo);
					}
					// 他の処理
					OnTemp(tempBtn.GetComponent<GUI3DTextureBase>());
					
					// The review URL opens only after the parent has been updated.
					if(this.review == QuestReviewKind.Both || this.review == QuestReviewKind.Start)
					{
						Application.OpenURL(getReviewUrl());
					}
				}
			}
			else
			{
				var urlString = string.Empty;
				
				// Same scene mapping as the link button's direct jump, except that WebView and
				// WebViewSns go to "Quest" and Help goes to "Help".
				switch(actId)
				{
				case LinkKind.None:
					urlString = "Quest";
					break;
				case LinkKind.Farm:
					gData.setSelectUserId(uData.m_user.id);
					gData.setSelectFarmType(FarmType.Own);
					urlString = "MainFarm";
					break;
				case LinkKind.ShopNoCharge:
					gData.setShopKind(ShopKind.NoCharge);
					gData.setShopTabKind(ShopTabKind.New);
					urlString = "Shop";
					break;
				case LinkKind.ShopCharge:
					gData.setShopKind(ShopKind.Charge);
					gData.setShopTabKind(ShopTabKind.New);
					urlString = "Shop";
					break;
				case LinkKind.ShopGold:
					gData.setShopKind(ShopKind.Gold);
					gData.setShopTabKind(ShopTabKind.New);
					urlString = "Shop";
					break;
				case LinkKind.Quest:
					gData.setQuestKind(QuestKind.Own);
					urlString = "Quest";
					break;
				case LinkKind.Gift:
					gData.setHomeKind(HomeKind.Warehouse);
					gData.setWarehouseKind(WarehouseKind.Gift);
					gData.setProfileKind(ProfileKind.None);
					urlString = "myHome";
					break;
				case LinkKind.Circle:
					urlString = "Friend";
					gData.setFriendKind(FriendKind.FriendList);
					break;
				case LinkKind.Date:
					urlString = "Friend";
					gData.setFriendKind(FriendKind.FriendList);
					break;
				case LinkKind.Gacha:
					gData.setGachaKind(data.linkParam);
					urlString = "Gacha";
					break;
				case LinkKind.Marriage:
					//結婚情報なし
					AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
					urlString = "Friend";
					break;
				case LinkKind.WebView:
						urlString = "Quest";
						break;
				case LinkKind.WebViewSns:
					urlString = "Quest";
					break;
				case LinkKind.Notice:
					gData.setnNoticeKind(NoticeKind.Manage);
					gData.setNoticeSelectId(data.linkParam);
					urlString = "Notice";
					break;
				case LinkKind.MyRoom:
					gData.setHomeKind(HomeKind.None);
					gData.setProfileKind(ProfileKind.None);
					gData.setRoomBannerId(data.linkParam);
					urlString = "myHome";
					break;
				case LinkKind.RankingRegular:
					urlString = "Ranking";
					gData.setRankingId(data.linkParam);
					gData.setRankingRSKind(RankingRSKind.Regular);
					gData.setRankingKind(RankingKind.Rank);
					gData.setRankingRankTabKind(RankingRankTabKind.Own);
					break;
				case LinkKind.RankingSpecial:
					urlString = "Ranking";
					gData.setRankingId(data.linkParam);
					gData.setRankingRSKind(RankingRSKind.Special);
					gData.setRankingKind(RankingKind.Rank);
					gData.setRankingRankTabKind(RankingRankTabKind.Own);
					break;
				case LinkKind.Help:
					urlString = "Help";
					break;
				case LinkKind.RankingVote:
					urlString = "Ranking";
					gData.setRankingId(data.linkParam);
					gData.setRankingRSKind(RankingRSKind.Special);
					gData.setRankingKind(RankingKind.Vote);
					gData.setRankingRankTabKind(RankingRankTabKind.Own);
					break;
				case LinkKind.BBS:
					gData.setSelectUserId(uData.m_user.id);
					urlString = "BBS";
					break;

				default:
					urlString = "Quest";
					break;
				}
				
				// 処理
				CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
				CommonFunc.Instance().changeScene(urlString,true,true);
				
				// 他の処理
				if(this.review == QuestReviewKind.Both || this.review == QuestReviewKind.Start)
				{
					Application.OpenURL(getReviewUrl());
				}
			}
		}
		else
		{
			// On failure the request state is released, and the error window explains codes 1 and
			// 3, with a generic message for any other code.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> YesDelegate;
			YesDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			// ボタン押したら消しましょう
			
			string explain = string.Empty;
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 1:
				explain = "クエストがありません";
				break;
			case 3:
				explain = "すでに開始しています";
				break;
			default:
				explain = "クエスト開始エラーが発生しました";
				break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			
			// Confirming closes the error window and the popup, then returns the quest list to
			// SetList or the farm to its base scene.
			YesDelegate.onUpAsButton = (GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				
				if(parentQuest != null)
				{
					parentQuest.questMain.scene = QuestMain.Scene.SetList;
				}
				else
				{
					parentFarm.scene = parentFarm.baseScene;
				}
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(YesDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}

	// finish
	public void questFinish(int qid, int selectBtn)
	{
		// Mirrors questStart but calls "quest.finish"; selectBtn is stored even though the finish
		// callback does not branch on it.
		this.selectBtn = selectBtn;
		
		Hashtable postData = new Hashtable();
		postData.Add("qid", qid.ToString());
		
		// リストから情報を取得しているかどうか
		if(parentQuest != null)
		{
			postData.Add("list", "1");
		}
		else
		{
			postData.Add("list", "0");
		}
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("quest.finish", postData,this.getRequestQuestFinish);
	}
	/// <summary>
	/// Handles the "quest.finish" answer like the start callback, and also applies user, exp,
	/// level-up and couple level-up data before choosing a follow-up.
	/// </summary>
	public void getRequestQuestFinish(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestQuestFinish");
		
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();


		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			var dic = (IDictionary)Json.Deserialize(result.text);
			
			gData.m_tutoKinds.Clear();
			gData.m_tutoKinds.Add(TutorialKind.Tuto_None);
			if(dic.Contains("task")&&dic["task"]!=null)
			{
				IList tutoIdList = (IList)dic["task"];
				foreach(var p in tutoIdList)
				{
					CommonFunc.Instance().debugLog((TutorialKind)(int.Parse(p.ToString())));
					switch((TutorialKind)(int.Parse(p.ToString())))
					{
						case TutorialKind.Tuto_Friend_Entry:
						case TutorialKind.Tuto_BBS_Comment:
						case TutorialKind.Tuto_Present:
						case TutorialKind.Tuto_Propose:
						CommonFunc.Instance().debugLog((TutorialKind)(int.Parse(p.ToString())));
							gData.m_tutoKinds.Add((TutorialKind)(int.Parse(p.ToString())));
							break;
							
						default:
							break;
					}
				}
			}
			if(dic.Contains("present")&&dic["present"]!=null)
			{
				IDictionary presentInfoList = (IDictionary)dic["present"];
				uData.setPresentStatus(presentInfoList);
			}
			
			// Both "user" and "levelup" go through setUserLevelUp; only "levelup" raises the farm
			// level-up flag.
			if(dic.Contains("user")&&dic["user"]!=null)
			{
				var userInfo = (IDictionary)dic["user"];
				uData.setUserLevelUp(userInfo);
			}
			
			// Reset before parsing so a response without "exp" leaves 0.
			rewardExperience = 0;
			if(dic.Contains("exp")&&dic["exp"]!=null)
			{
				rewardExperience = int.Parse(dic["exp"].ToString());
			}
			
			var farmLevelUpExistFlag = false;
			if(dic.Contains("levelup")&&dic["levelup"]!=null)
			{
				var levelUpInfo = (IDictionary)dic["levelup"];
				uData.setUserLevelUp(levelUpInfo);
				farmLevelUpExistFlag = true;
				
			}
			// Reports the quest clear with the user's current and previous levels, current and
			// previous couple levels, and the shown quest's id.
			AppManager.GetAppManager().eeLineManagerObj.GetComponent<eeLineManager>().CPA(eeLineManager.eeLineMeasureKind.QuestClear,
			                                                                              AppFunc.Instance().getUserData().m_user.level,
			                                                                              AppFunc.Instance().getUserData().m_user.beforeLevel,
			                                                                              AppFunc.Instance().getUserData().m_user.marriyLevel,
			                                                                              AppFunc.Instance().getUserData().m_user.beforeMarriyLevel,
			                                                                              this.data.id);
			
			
			var coupleLevelUpExistFlag = false;
			// A couple level-up updates the stored farm couple data and raises its own flag.
			if(dic.Contains("couple_levelup")&&dic["couple_levelup"]!=null)
			{
				coupleLevelUpExistFlag = true;
				var coupleLevelUpInfo = (IDictionary)dic["couple_levelup"];
				uData.setFarmCoupleLevelUp(ref uData.m_farmCouple,coupleLevelUpInfo);
			}
			
			// As in the start callback, the popup is hidden before the parent is updated, and
			// tempBtn stays usable until the end of the frame.
			Hide();
			
			// 情報取得
			// 一覧から来ている場合
			if(parentQuest != null)
			{
				// The quest list is cleared before it is refilled; the farm path below resets its
				// quest id to -1 first.
				parentQuest.questMain.questList.Clear();
				
				// 情報取得
				if(dic.Contains("quests")&&dic["quests"]!=null)
				{
					var questInfoList = (IList)dic["quests"];
					gData.setQuestInfo(ref parentQuest.questMain.questList,questInfoList);
				}
			}
			else
			{
				// 情報取得
				parentFarm.questInfo.id = -1;
				if(dic.Contains("quest")&&dic["quest"]!=null)
				{
					var questInfo = (IDictionary)dic["quest"];
					gData.setQuestInfo(ref parentFarm.questInfo, questInfo);
				}
			}
			
			// 他の処理
			// レベルアップを取得して居たら、もしくはカップルレベルアップを取得していたら
			if(farmLevelUpExistFlag || coupleLevelUpExistFlag)
			{
				// 一覧から来ている場合
				if(parentQuest != null)
				{
					// 画像ロードをしてオブジェクト非表示にする処理
					parentQuest.checkShow.setClear();
					
					// 点滅処理を開始
					parentQuest.questMain.scene = QuestMain.Scene.ShowInit;
					// With any level-up, the parent enters ShowInit with a queued next scene, and
					// the level-up screens are given tap handlers that move on through checkShow.
					// The list refresh and OnTemp used in the no-level-up path do not run here.
					parentQuest.checkShow.setNextScene(QuestMain.Scene.SetList);
					
					// レベルアップしいたら
					if(farmLevelUpExistFlag)
					{
						// show
						parentQuest.checkShow.farmLevelUpShowInfo.Level = uData.m_user.level;
						parentQuest.checkShow.farmLevelUpShowInfo.exp = this.rewardExperience;
						
						var elseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
						
						elseFunc.onUpAsButton = (GUI3DTextureBase g) =>
						{
							parentQuest.checkShow.setFarmLevelUpShow();
						};
						
						
						parentQuest.checkShow.FarmLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(elseFunc);
					}
					
					// カップルレベルアップしていたら
					if(coupleLevelUpExistFlag)
					{
						// 数値を書き換え
						parentQuest.checkShow.coupleLevelUpShowInfo.Level = uData.m_user.level;
						// Couple level-up screens always show 0 experience.
						parentQuest.checkShow.coupleLevelUpShowInfo.exp = 0;
						
						var elseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
						
						elseFunc.onUpAsButton = (GUI3DTextureBase g) =>
						{
							parentQuest.checkShow.setCoupleLevelUpShow();
						};
						
						
						parentQuest.checkShow.CoupleLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(elseFunc);
					}
				}
				else
				{
					// 画像ロードをしてオブジェクト非表示にする処理
					parentFarm.checkShow.setClear();
					
					// 点滅処理を開始
					parentFarm.scene = MainFarmBase.Scene.ShowInit;
					// The farm returns to its base scene once the level-up screens finish.
					parentFarm.checkShow.setNextScene(parentFarm.baseScene);
					
					// レベルアップしいたら
					if(farmLevelUpExistFlag)
					{
						// show
						parentFarm.checkShow.farmLevelUpShowInfo.Level = uData.m_user.level;
						parentFarm.checkShow.farmLevelUpShowInfo.exp = this.parentFarm.rewardExperience;
						
						var elseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
						
						elseFunc.onUpAsButton = (GUI3DTextureBase g) =>
						{
							parentFarm.checkShow.setFarmLevelUpShow();
						};
						
						
						parentFarm.checkShow.FarmLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(elseFunc);					
					}
					
					// カップルレベルアップしていたら
					if(coupleLevelUpExistFlag)
					{
						// show
						parentFarm.checkShow.coupleLevelUpShowInfo.Level = uData.m_user.level;
						parentFarm.checkShow.coupleLevelUpShowInfo.exp = 0;
						
						var elseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
						
						elseFunc.onUpAsButton = (GUI3DTextureBase g) =>
						{
							parentFarm.checkShow.setCoupleLevelUpShow();
						};
						
						parentFarm.checkShow.CoupleLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(elseFunc);	
					}
				}
			}
			else
			{
				// 一覧から来ている場合
				if(parentQuest != null)
				{
					// 一覧リセット
					parentQuest.questMain.setList();
				}
				else
				{
					// 他の処理
					OnTemp(tempBtn.GetComponent<GUI3DTextureBase>());
				}
			}
			
			// 他の処理
			if(this.review == QuestReviewKind.Both || this.review == QuestReviewKind.Finish)
			{
				// Review opens for Both or Finish; Start alone applies only to questStart.
				Application.OpenURL(getReviewUrl());
			}
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> YesDelegate;
			YesDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			// ボタン押したら消しましょう
			
			string explain = string.Empty;
			// Finish adds code 2 to the error texts; codes 1 and 3 and the default get their own
			// messages.
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 1:
				explain = "クエストがありません";
				break;
			case 2:
				explain = "条件が満たされていません";
				break;
			case 3:
				explain = "すでに完了しています";
				break;
			default:
				explain = "クエスト開始エラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			
			YesDelegate.onUpAsButton = (GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				
				if(parentQuest != null)
				{
					parentQuest.questMain.scene = QuestMain.Scene.SetList;
				}
				else
				{
					parentFarm.scene = parentFarm.baseScene;
				}
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(YesDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}

	/// <summary>
	/// Returns a fixed market-scheme store URL that the callbacks open with Application.OpenURL.
	/// </summary>
	public string getReviewUrl()
	{
		string urlString = string.Empty;
		urlString = @"market://details?id=YOUR_APP_PACKAGE_ID";
		
		return urlString;
	}
	
}
