/*
 * Shows a scrollable list of ranking prizes. The list comes from two server calls: a ranking list
 * for the banner, then the reward tiers that become the rows. Init only prepares empty lists and
 * hides the object. setActive(true) builds the static GUI through InitView, which packs all images
 * into one atlas and creates hidden navigation buttons. Update then runs a state machine that
 * sends ranking.list, waits, sends ranking.reward, and waits again; the reward callback calls
 * setList to lay out one row per item, grouped by tier with a rank label. Drag callbacks and
 * Update share drag state, and Update applies an inertial scroll after release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class RankingPrize : MonoBehaviour
{
	#region Default
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	/// <summary>
	/// Starts as a fraction of the screen and is turned into an absolute size by Init. For example,
	/// with a screen width of 1000, 0.61099 becomes 610.99. This width is used for every horizontal
	/// placement inside the scroll area.
	/// </summary>
	public float scrollBGWidth = 0.61099f;							
	public float scrollBGHeight = 0.6905f;							
	public bool maskFlag;											

	/// <summary>
	/// Update moves through these states in declared order: Ranking and RankingWait fetch the
	/// ranking list, SetList and SetListWait fetch the rewards, UpdateMsk clears the load mask
	/// once, and Update then stays active to run inertia and move the scroll bar.
	/// </summary>
	public enum Scene
	{
		Ranking,
		RankingWait,
		SetList,
		SetListWait,
		UpdateMsk,
		Update,
	}

	public Scene scene;

	public RankingBase parentBase { get; private set; }

	public GameObject GUI { get; private set; }

	public GameObject background { get; private set; }
	public GameObject banner { get; private set; }
	public GameObject title { get; private set; }
	public GameObject period { get; private set; }
	public GameObject explainText { get; private set; }

	public GameObject backBtn { get; private set; }
	public GameObject rankBtn { get; private set; }
	public GameObject ruleBtn { get; private set; }
	public GameObject prizeBtn { get; private set; }
	public GameObject resultBtn { get; private set; }

	public GameObject eventPopBtn { get; private set; }
	public GameObject entryBtn { get; private set; }
	public GameObject voteBtn { get; private set; }
	public GameObject shopBtn { get; private set; }
	public GameObject gachaBtn { get; private set; }

	public GameObject nullObj;

	public GameObject scrollBarList { get; private set; }
	public GameObject scrollUpMark{ get; private set; }
	public GameObject scrollDownMark{ get; private set; }
	public GameObject listParent { get; private set; }
	public GameObject tabParent { get; private set; }
	public List<GameObject> listRank { get; private set; }
	public List<GameObject> listRankBG { get; private set; }
	public List<GameObject> listBase { get; private set; }
	public List<GameObject> listImg { get; private set; }
	public List<GameObject> listName { get; private set; }
	public List<GameObject> listNum { get; private set; }
	public List<GameObject> listExplain { get; private set; }
	public List<GameObject> imgObjEffHavList { get; private set; }
	public List<GameObject> imgObjEffHpList { get; private set; }

	public bool isDraged { get; private set; }
	public float moveY { get; private set; }
	public float initPosY { get; private set; }
	public float pastY { get; private set; }
	/// <summary>
	/// These drag limits are the world y of the scroll viewport's top and bottom edges. setList
	/// sets them, and the drag and inertia code reads them to decide when to snap the list.
	/// </summary>
	public float dragLmtTop { get; private set; }
	public float dragLmtBottom { get; private set; }
	public float nowY { get; private set; }

	/// <summary>
	/// These hold the pointer y at touch-down and whether the touch still counts as a possible tap.
	/// OnListDrag clears isInitTap once the pointer has moved 10 pixels from this position.
	/// </summary>
	public float initTouchPos;
	public bool isInitTap;
	/// <summary>
	/// Holds the pointer's y change over the most recent drag frame. After release, Update adds it
	/// to the list position each frame and shrinks it toward zero while isImpact is true.
	/// </summary>
	public float impact;
	public bool isImpact;
	/// <summary>
	/// This is the largest local y the list parent may take, which is the total row height minus
	/// the viewport height, clamped at 0. The drag code snaps to it when the list's bottom edge
	/// would rise above the viewport bottom.
	/// </summary>
	public float scrollBtmTrans;
	public Vector3 scrollBarInitPos;

	/// <summary>
	/// textureImagePaths and rectUVs are parallel arrays: texture i in the path list is packed into
	/// the atlas at rectUVs[i]. Every texKind index in this class points into both arrays.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public List<RankPrizeInfo> prizeList;
	public List<RankingRegularInfo> rankRegularInfoList;
	public List<RankingSpecialInfo> rankSpecialInfoList;
	public string rankingName;
	public List<RankingReward> rankRewardList;

	public bool initCreateFlag = true;
	public int columnCnt = 1;

	/// <summary>
	/// Creates the component on a new GameObject under the parent's GUI and runs Init, which leaves
	/// it inactive. Nothing is built until setActive(true) is called.
	/// </summary>
	public static RankingPrize Instantiate( RankingBase parent )
	{
		GameObject obj = new GameObject( "RankingPrize" );
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<RankingPrize>();
		obj.GetComponent<RankingPrize>().Init( parent );
		return obj.GetComponent<RankingPrize>();
	}

	/// <summary>
	/// Turns the scroll-area fractions into absolute sizes, creates the empty object and data
	/// lists, and sets the state machine to its first state. The sizes are scaled in place, so this
	/// expects to run only once per component.
	/// </summary>
	public void Init( RankingBase parent )
	{
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial( 1.0f );
		scene = Scene.Ranking;
		parentBase = parent;
		
		listBase = new List<GameObject> ();
		listRank = new List<GameObject> ();
		listRankBG = new List<GameObject> ();
		listName = new List<GameObject> ();
		listNum = new List<GameObject> ();
		listExplain = new List<GameObject> ();
		listImg = new List<GameObject> ();
		imgObjEffHavList = new List<GameObject>();
		imgObjEffHpList = new List<GameObject>();

		prizeList = new List<RankPrizeInfo> ();		
		rankRegularInfoList = new List<RankingRegularInfo> ();
		rankSpecialInfoList = new List<RankingSpecialInfo> ();
		rankRewardList = new List<RankingReward>();

		// The component stays inactive, so Update does not run, until a caller calls
		// setActive(true).
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Frees the atlas texture and both materials, then goes through setActive(false), which tears
	/// down the GUI hierarchy and re-enables the short menu.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Every show rebuilds the view from scratch through InitView, and every hide destroys the
	/// atlas, the materials, and the GUI, Tab and List hierarchies. No GUI object survives between
	/// visits.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive (isActive);

		if( !isActive )
		{			
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);

			Destroy (tabParent);
			Destroy (listParent);

			Destroy(GUI);
			parentBase.shortMenu.shortMenuActive (true,false);
		}
		else
		{
			// InitView has to run before the unload so that the freshly loaded source textures,
			// already packed into the atlas and dropped, can be reclaimed.
			InitView();

			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			parentBase.shortMenu.shortMenuActive (true,false);
		}
	}
	#endregion

	#region Ranking
	/// <summary>
	/// Builds everything that does not depend on server data: the atlas and material, the
	/// background, title and period text, the scroll background with its drag callbacks, the scroll
	/// marks and scroll bar, the banner, and the navigation buttons. Of the buttons, only the back
	/// button is left visible.
	/// </summary>
	public void InitView()
	{
		// Navigation
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Ranking;

		// Common Data.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// Mouse Delegate
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegate3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegate3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position = new Vector3(0f, 0f, 0f);
		
		// Create the base.
		GUI = new GameObject("GUI");

		GUI.transform.parent = transform;
		
		listParent = new GameObject ("List");

		listParent.transform.parent = GUI.transform;

		tabParent = new GameObject ("Tab");
		
		tabParent.transform.parent = GUI.transform;

		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		
		// Create the image.

		textureImagePaths = new string[]
		{
			"Image/GUI/Window/window_041",
				"Image/null",
				"Image/GUI/Item/banner_null",

				"Image/GUI/Parts/parts_020",
				"Image/GUI/Parts/parts_021",

				"Image/GUI/Item/scrollMark",

				"Image/GUI/Button/button_213_0",
				"Image/GUI/Button/button_213_1",

				"Image/GUI/Button/button_209_0",
				"Image/GUI/Button/button_209_1",

				"Image/GUI/Button/button_210_0",
				"Image/GUI/Button/button_210_1",

				"Image/GUI/Button/button_211_0",
				"Image/GUI/Button/button_211_1",

				"Image/GUI/Button/button_204_0",
				"Image/GUI/Button/button_204_1",

				"Image/GUI/Button/button_212_0",
				"Image/GUI/Button/button_212_1",

				"Image/GUI/Button/button_214_0",
				"Image/GUI/Button/button_214_1",

				"Image/GUI/Button/button_215_0",
				"Image/GUI/Button/button_215_1",

				"Image/GUI/Button/button_138_0",
				"Image/GUI/Button/button_138_1",

				"Image/GUI/Button/button_184_0",
				"Image/GUI/Button/button_184_1",

				"Image/GUI/Button/button_106_0",
				"Image/GUI/Button/button_106_1",

				"Image/GUI/Parts/parts_044",

				"Image/GUI/Item/item_s",
				"Image/GUI/Parts/parts_094",

				"Image/GUI/Button/button_up_001_0",
				"Image/GUI/Button/button_stat_000_0",
		};
		
		// Each path is loaded with Resources.Load and cast to Texture2D, one entry per path, in
		// the same order as textureImagePaths.
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(int i=0;i<textureImagePaths.Length;i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0,0);
		// Texture2D.PackTextures packs every loaded image into texMain with 1 pixel of padding and
		// a maximum size of 4096. It returns one UV rect per input, in input order, which keeps
		// the indices shared with textureImagePaths valid.
		rectUVs= texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1, 1, 1, 1);
		
		// Once the atlas exists, the source textures are no longer needed. Dropping the references
		// and forcing a collection lets setActive's UnloadUnusedAssets release them.
		for(int i=0;i<textureImagePaths.Length;i++)
		{
			texBase[i] = null;
		}
		
		System.GC.Collect();

		#region Back
		Rect[] rect = null;
		int[] texKind = null;
		
		rect = new Rect[1];
		texKind = new int[1];

		// texKind is left as a new int[1], whose single entry defaults to 0, so the background
		// uses the first atlas entry.
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);

		background = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		// Layer 2 is Unity's built-in Ignore Raycast layer. Static pieces are moved there, while
		// the buttons below keep their default layer.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here on, later objects and OnDestroy use the material that the background's
		// renderer actually holds, not the one created above.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		
		nullObj = GUI3DTextBase.Instantiate(0, string.Empty, position, TextAnchor.MiddleCenter,
		                               TextAlignment.Center, 10, Color.black, delegate3DText, null);
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;
		// The empty text object exists only to obtain a shared text material. setList passes
		// baseTextMaterial to every label it creates.
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		#endregion

		int fontSize;
		string message;

		fontSize = 58;
		message = "賞品一覧";

		title = GUI3DTextBase.Instantiate (0, message, position, TextAnchor.MiddleCenter,
		                               TextAlignment.Center, fontSize, Color.black, delegate3DText, null);
	
		// The title starts at the background's center and is moved to its bottom-left corner. It
		// is then offset by 51.01% of the background's width and 82.29% of its height, so it
		// follows the background's size.
		title.transform.position = background.transform.position;
		title.transform.Translate (-background.transform.localScale.x / 2, -background.transform.localScale.y / 2,-0.0001f);
		
		float posX = background.transform.localScale.x * 0.5101f;
		float posY = background.transform.localScale.y * 0.8229f;

		title.transform.Translate (posX, posY, 0f);


		title.layer = 2;
		title.transform.parent = GUI.transform;

		fontSize = 40;
		message = "期間\n　2014/05/30 00:00\n〜2015/05/30 23:59";

		period = GUI3DTextBase.Instantiate (0, message, position, TextAnchor.UpperLeft,
		                               TextAlignment.Left, fontSize, Color.black, delegate3DText, null);
		
		period.transform.position = background.transform.position;
		period.transform.Translate (-background.transform.localScale.x  / 2, -background.transform.localScale.y / 2,-0.0001f);
		
		posX = background.transform.localScale.x * 0.8392f;
		posY = background.transform.localScale.y * 0.5862f;
	
		period.transform.Translate (posX, posY, 0f);
		
		
		period.layer = 2;
		period.transform.parent = GUI.transform;
		// The period text is placed in the same way as the title but is hidden right away.
		period.SetActive(false);

		#region ScrollList
		// These drag handlers are set only while the scroll background is created and are cleared
		// right after, so only that background is wired to scrolling.
		delegate3DTexture.onDown = OnListDown;
		delegate3DTexture.onDrag = OnListDrag;
		delegate3DTexture.onUp = OnListUp;
				
		AppTextureData textureData = AppFunc.Instance().getTextureData ();
		
		CommonFunc.Instance().setOnePlanePopWindow( textureData.scrollPath["parts_090"], textureData.scrollTexture["parts_090"],
		                                           scrollBGWidth,scrollBGHeight, 0,
		                                           scrollBGs, parentScrollBG,gameData.m_ScaleGUI, matScrollBG,
		                                           FilterMode.Point,
		                                           true, delegate3DTexture);

		
		// The scroll area is placed at 51.01% and 44.45% of the screen, at depth 15. setList and
		// the drag code take every list coordinate from this transform.
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5101f, 0.4445f,
		                                                                                15.0f));

		delegate3DTexture.onDown = null;
		delegate3DTexture.onDrag = null;
		delegate3DTexture.onUp = null;

		rect = new Rect[1];
		texKind = new int[1] {3};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		
		scrollUpMark = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The up mark is centered horizontally on the scroll area and moved up so that its top
		// edge meets the viewport's top edge. The down mark below mirrors this at the bottom edge.
		scrollUpMark.transform.Translate (0f, scrollBGHeight / 2 - scrollUpMark.transform.localScale.y / 2,-0.0001f);

		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		scrollUpMark.SetActive (false);

		rect = new Rect[1];
		texKind = new int[1] {4};
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		
		scrollDownMark = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		scrollDownMark.transform.Translate (0f, -scrollBGHeight / 2 + scrollDownMark.transform.localScale.y / 2,-0.0001f);
		
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive (false);

		rect = new Rect[1];
		texKind = new int[1] {5};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		// Create the scrollBar.
		scrollBarList = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);

		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The scroll bar starts at the scroll area's top-right corner. scrollBarInitPos saves that
		// spot, and Update moves the bar down from it in proportion to the scroll offset.
		scrollBarList.transform.Translate(scrollBGWidth / 2,scrollBGHeight / 2,-0.0001f);

		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;

		scrollBarList.SetActive (false);

		scrollBarInitPos = scrollBarList.transform.position;

		#endregion

		#region ItemExtend
		
		rect = new Rect[1];
		texKind = new int[1] {2};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		banner = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		// The banner is anchored at the screen's top-left, shrunk to 80%, and then shifted by half
		// its new size so that its own top-left corner sits on that anchor.
		banner.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, 
		                                                                               1f, background.transform.position.z));
		
		banner.transform.localScale = new Vector3(banner.transform.localScale.x * 0.8f,
		                                          banner.transform.localScale.y * 0.8f,
		                                          banner.transform.localScale.z);
		
		banner.transform.Translate (banner.transform.localScale.x / 2, -banner.transform.localScale.y / 2,
		                           -0.0001f);
		
		banner.layer = 2;
		banner.transform.parent = GUI.transform;
		
		#endregion
		
		#region AllBtn
		// Shared by every button below: pressing shows rect 1 of the button's pair (its second
		// texKind), and releasing or leaving shows rect 0 again.
		delegate3DTexture.onDown = OnBtnDown;
		delegate3DTexture.onUp = OnBtnUp;
		delegate3DTexture.onExit = OnBtnExit;
		#endregion

		#region BackBtn
		delegate3DTexture.onUpAsButton = OnList;
		
		rect = new Rect[2];		
		texKind = new int[2] { 8, 9};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		// The back button is the only navigation button left active. It uses OnList, which opens
		// the ranking screen. Its top-right corner is pinned to the screen's top-right.
		backBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 
		                                                                                1f, background.transform.position.z));
		
		backBtn.transform.Translate (-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2,
		                             -0.0001f);
		
		backBtn.transform.parent = GUI.transform;
		#endregion

		#region ResultBtn
		delegate3DTexture.onUpAsButton = OnResult;
		
		rect = new Rect[2];		
		texKind = new int[2] { 14, 15};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		resultBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		resultBtn.transform.position = backBtn.transform.position;			
		// The result button sits directly to the left of the back button. The rule and rank
		// buttons below chain further left, each placed against the one before it.
		resultBtn.transform.Translate (-backBtn.transform.localScale.x / 2 - resultBtn.transform.localScale.x/2 * 1f, 0f,
		                             0f);

		resultBtn.transform.parent = GUI.transform;

		// For regular rankings, the result button swaps to the texture pair at indices 16 and 17
		// and shows the first one.
		if( gameData.m_rankingRSKind == RankingRSKind.Regular )
		{
			texKind = new int[2] { 16, 17};
			
			rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
			resultBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects( rect );
			resultBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}

		resultBtn.SetActive (false);
		#endregion

		
		#region RuleBtn
		delegate3DTexture.onUpAsButton = OnRule;
		
		rect = new Rect[2];		
		texKind = new int[2] { 10, 11};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		ruleBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		ruleBtn.transform.position = resultBtn.transform.position;		
		
		ruleBtn.transform.Translate ( -resultBtn.transform.localScale.x / 2 - ruleBtn.transform.localScale.x / 2, 0f,
		                                 0f);

		ruleBtn.transform.parent = GUI.transform;

		ruleBtn.SetActive (false);
		#endregion

		#region RankBtn
		delegate3DTexture.onUpAsButton = OnRank;
		
		rect = new Rect[2];		
		texKind = new int[2] { 8, 9};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		rankBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		rankBtn.transform.position = ruleBtn.transform.position;		
		rankBtn.transform.Translate ( -ruleBtn.transform.localScale.x / 2 - rankBtn.transform.localScale.x / 2, 0f,
		                             0f);
		
		
		rankBtn.transform.parent = GUI.transform;

		rankBtn.SetActive (false);
		#endregion

		#region EventPopBtn
		delegate3DTexture.onUpAsButton = OnPopup;
		
		rect = new Rect[2];		
		texKind = new int[2] { 26, 27};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		eventPopBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);

		// The event popup button is placed to the right of the banner with its top edge aligned to
		// the banner's top.
		eventPopBtn.transform.position = banner.transform.position;
		
		posX = banner.transform.localScale.x / 2 + eventPopBtn.transform.localScale.x / 2;
		posY = banner.transform.localScale.y / 2 - eventPopBtn.transform.localScale.y / 2;

		eventPopBtn.transform.Translate ( posX, posY, 0f);
		
		eventPopBtn.transform.parent = GUI.transform;
		eventPopBtn.SetActive (false);
		#endregion

		#region GachaBtn
		delegate3DTexture.onUpAsButton = OnGacha;
		
		rect = new Rect[2];		
		texKind = new int[2] { 24, 25};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		gachaBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		// The gacha button sits under the back button with their right edges aligned. The shop
		// button is stacked the same way under the gacha button.
		gachaBtn.transform.position = backBtn.transform.position;		
		
		posX = backBtn.transform.localScale.x / 2 - gachaBtn.transform.localScale.x / 2;
		posY = -backBtn.transform.localScale.y / 2 - gachaBtn.transform.localScale.y / 2;
		
		gachaBtn.transform.Translate ( posX, posY, 0f);
		
		gachaBtn.transform.parent = GUI.transform;
		gachaBtn.SetActive (false);
		#endregion

		#region ShopBtn
		delegate3DTexture.onUpAsButton = OnShop;
		
		rect = new Rect[2];		
		texKind = new int[2] { 22, 23};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		shopBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		shopBtn.transform.position = gachaBtn.transform.position;		
		
		posX = gachaBtn.transform.localScale.x / 2 - shopBtn.transform.localScale.x / 2;
		posY = -gachaBtn.transform.localScale.y / 2 - shopBtn.transform.localScale.y / 2;
		
		shopBtn.transform.Translate ( posX, posY, 0f);
		
		shopBtn.transform.parent = GUI.transform;
		shopBtn.SetActive (false);
		#endregion

		#region VoteEntryBtn
		delegate3DTexture.onUpAsButton = OnVoteEntry;
		
		rect = new Rect[2];		
		texKind = new int[2] { 18, 19};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		entryBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		// The entry button is anchored to the screen's right edge at 20% of the screen height. The
		// vote button is stacked directly above it with their right edges aligned.
		entryBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 
		                                                                                0.2f, background.transform.position.z));
		
		entryBtn.transform.Translate (-entryBtn.transform.localScale.x / 2, 0f,
		                            -0.0001f);


		entryBtn.transform.parent = GUI.transform;
		entryBtn.SetActive (false);
		#endregion

		#region VoteBtn
		delegate3DTexture.onUpAsButton = OnVote;
		
		rect = new Rect[2];		
		texKind = new int[2] { 20, 21};

		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
		

		voteBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		
		voteBtn.transform.position = entryBtn.transform.position;
		
		posX = entryBtn.transform.localScale.x / 2 - voteBtn.transform.localScale.x / 2;
		posY = entryBtn.transform.localScale.y / 2 + voteBtn.transform.localScale.y / 2;
		
		voteBtn.transform.Translate ( posX, posY, 0f);
		
		voteBtn.transform.parent = GUI.transform;
		voteBtn.SetActive (false);
		#endregion
		
		// Clear the delegate.
		delegate3DTexture.onDown = null;
		delegate3DTexture.onUp = null;
		delegate3DTexture.onExit = null;
		delegate3DTexture.onUpAsButton = null;
	}

	// List
	public void setList()
	{
		// Lays out the prize list from rankRewardList. It first sets the banner from the matching
		// ranking info. Then, for each tier, it adds one row per item (a background, an icon, a
		// name, a count and optional effect icons) and one rank background with its label. Finally
		// it computes the drag limits and the initial scroll mark and scroll bar visibility.
		// getRequestRankingPrize calls it after a successful reward fetch.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		// Mouse Delegate
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegate3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegate3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 position = new Vector3(0f, 0f, 0f);

		impact = 0f;

		// Each list of row objects is passed to parenrCancelArray before the rebuild, and new
		// objects are appended to these same lists afterwards.
		CommonFunc.Instance().parenrCancelArray( listBase );
		CommonFunc.Instance().parenrCancelArray( listRank );
		CommonFunc.Instance().parenrCancelArray( listRankBG );
		CommonFunc.Instance().parenrCancelArray( listName );
		CommonFunc.Instance().parenrCancelArray( listNum );
		CommonFunc.Instance().parenrCancelArray( listExplain );
		CommonFunc.Instance().parenrCancelArray( listImg );
		CommonFunc.Instance().parenrCancelArray( imgObjEffHavList );
		CommonFunc.Instance().parenrCancelArray( imgObjEffHpList );

		// Resetting the list parent to the origin puts the scroll offset back at 0, which the row
		// layout and scrollBtmTrans both assume.
		listParent.transform.position = new Vector3(0f, 0f, 0f);
		listParent.transform.localPosition = new Vector3(0f, 0f, 0f);
		string message;
		float xx;
		float yy;

		Rect[] rect;
		int[] texKind;


		GameObject rankObj;

		int fontSize;

		// The banner uses the first entry from the ranking list whose id equals m_rankingId. If
		// none matches, setDlBannerTexture is not called.
		if( gameData.m_rankingRSKind == RankingRSKind.Regular )
		{
			foreach( var info in rankRegularInfoList )
			{
				if( gameData.m_rankingId != info.id )	continue;

				banner.GetComponent<GUI3DTextureBase>().setDlBannerTexture(info.imagePath);
				break;
			}
		}
		else if( gameData.m_rankingRSKind == RankingRSKind.Special )
		{
			foreach( RankingSpecialInfo info in rankSpecialInfoList )
			{
				if( gameData.m_rankingId != info.id )	continue;
				
				banner.GetComponent<GUI3DTextureBase>().setDlBannerTexture(info.imagePath);
				break;
			}
		}

		position = new Vector3(0f, 0f, parentScrollBG.transform.position.z - 0.0001f);

		// The tiers are read in server order. The rank labels assume that each tier's rank is
		// higher than the one before it, because the label range starts at the previous rank plus
		// one.
		for( int i = 0; i < rankRewardList.Count; ++i )
		{
			RankingReward reward = rankRewardList[i];
			
			foreach( ItemInfo item in reward.items )
			{
				rect = new Rect[1];
				texKind = new int[1] {28};
				
				rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
				
				rankObj = GUI3DTextureBase.Instantiate(i, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
				
				// The first row is moved to the scroll area's right edge and scaled to 60% of the
				// area's width, then shifted back by half its width and up so that it is flush
				// right and top-aligned. For example, with a width of 610.99 the row becomes about
				// 366.6 wide.
				if( listBase.Count == 0 )		// 最初なら左端から
				{
					rankObj.transform.position = parentScrollBG.transform.position;
					rankObj.transform.Translate (scrollBGWidth / 2, 0,0);
					float scalePer = (float)scrollBGWidth * 0.6f / rankObj.transform.localScale.x;		// 幅調整
					
					rankObj.transform.localScale = new Vector3(rankObj.transform.localScale.x * scalePer,
					                                           rankObj.transform.localScale.y * scalePer,
					                                           rankObj.transform.localScale.z);
					
					// 座標を上詰めともとに戻す
					rankObj.transform.Translate (-rankObj.transform.localScale.x / 2, scrollBGHeight / 2 - rankObj.transform.localScale.y / 2,
					                             -0.0001f);
				}
				else
				{
					// Every later row copies the previous row's position and scale and moves down
					// by one row height, so all rows share the first row's size and the list has
					// no gaps, even across tiers.
					rankObj.transform.position = listBase[listBase.Count - 1].transform.position;
					rankObj.transform.localScale = listBase[listBase.Count - 1].transform.localScale;
					
					rankObj.transform.Translate (0f, -listBase[listBase.Count - 1].transform.localScale.y,0f);
				}
				
				rankObj.transform.parent = listParent.transform;
				rankObj.layer = 2;
				
				listBase.Add(rankObj);
				
				// アイテムアイコン
				rect = new Rect[1];
				texKind = new int[] {29};
				
				rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
				
				rankObj = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
				rankObj.transform.position = listBase[listBase.Count - 1].transform.position;
				
				// The icon is scaled so that its width is 85% of the row height, then moved left
				// by half the row width minus half its own width, so it sits flush against the
				// row's left edge.
				float iconScalePer = (listBase[listBase.Count - 1].transform.localScale.y * 0.85f) / rankObj.transform.localScale.x;
				
				rankObj.transform.localScale = new Vector3(rankObj.transform.localScale.x * iconScalePer,
				                                           rankObj.transform.localScale.y * iconScalePer, 
				                                           1f);
				
				xx = -listBase[listBase.Count - 1].transform.localScale.x /2 
					+ rankObj.transform.localScale.x/2;
				yy = 0f;
				
				rankObj.transform.Translate (xx
				                             ,yy
				                             ,-0.0001f);
				
				
				
				rankObj.layer = 2;
				rankObj.transform.parent = listParent.transform;
				
				listImg.Add(rankObj);
				
				// アイテム名称
				fontSize = 38;
				position = new Vector3(0f, 0f, 0f);

				message = string.Empty;

				rankObj = GUI3DTextBase.Instantiate (0, message, position, TextAnchor.MiddleLeft,
				                                     TextAlignment.Left, fontSize, Color.black, delegate3DText, baseTextMaterial);
				
				// The name and count labels are first moved to the row's bottom-left corner. They
				// are then moved right by 1.1 icon widths, and up to 85% of the row height for the
				// name or 60% for the count.
				rankObj.transform.position = listBase[listBase.Count - 1].transform.position;
				
				rankObj.transform.Translate (-listBase[listBase.Count - 1].transform.localScale.x / 2,
				                             -listBase[listBase.Count - 1].transform.localScale.y / 2, 0f);
				
				xx = listImg[listImg.Count - 1].transform.localScale.x * 1.1f;
				yy = listBase[listBase.Count - 1].transform.localScale.y * 0.85f ;
				
				rankObj.transform.Translate (xx
				                             ,yy
				                             ,-0.0001f);
				
				rankObj.layer = 2;
				rankObj.transform.parent = listParent.transform;
				
				listName.Add(rankObj);
				
				// アイテム個数
				fontSize = 38;
				position = new Vector3(0f, 0f, 0f);
				message = string.Empty;
				
				rankObj = GUI3DTextBase.Instantiate (0, message, position, TextAnchor.MiddleLeft,
				                                     TextAlignment.Left, fontSize, Color.black, delegate3DText, baseTextMaterial);
				
				rankObj.transform.position = listBase[listBase.Count - 1].transform.position;
				
				rankObj.transform.Translate (-listBase[listBase.Count - 1].transform.localScale.x / 2,
				                             -listBase[listBase.Count - 1].transform.localScale.y / 2, 0f);
				
				xx = listImg[listImg.Count - 1].transform.localScale.x * 1.1f;
				yy = listBase[listBase.Count - 1].transform.localScale.y * 0.6f;
				
				rankObj.transform.Translate (xx
				                             ,yy
				                             ,-0.0001f);
				
				rankObj.layer = 2;
				rankObj.transform.parent = listParent.transform;
				
				listNum.Add(rankObj);
				
				// テキスト作成
				string text = CommonFunc.Instance().getItemName(item.kind, item.id);

				switch( item.kind )
				{
				case ItemKind.Crop:
					text += "のタネ";
					break;

				case ItemKind.CropB:
					text += " B";
					break;

				case ItemKind.CropA:
					text += " A";
					break;

				case ItemKind.CropS:
					text += " S";
					break;
				}

				listImg[listImg.Count - 1].GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, 
				                                                                                item.kind,item.id,
				                                                                                TextureSizeKind.S, 0);

				string num = CommonFunc.Instance().getItemNum(item.kind, item.num);
				
				listName[listName.Count - 1].GetComponent<GUI3DTextBase>().ChangeText(text);
				listNum[listNum.Count - 1].GetComponent<GUI3DTextBase>().ChangeText(num);
				
				// At this point rankObj is the count label just created. The two calls pass atlas
				// indices 31 and 32 and depths of -0.0001 and -0.0002, and add any icons they
				// create under listParent.
				CommonFunc.Instance().setObjectEffectImageIcon(item.id, EventKind.ObjectHarvest, item.kind,
				                                               rankObj, listImg[listImg.Count - 1],
				                                               imgObjEffHavList,
				                                               31, -0.0001f, rectUVs, textureImagePaths, 
				                                               baseMaterial, delegate3DTexture,
				                                               listParent);
				
				CommonFunc.Instance().setObjectEffectImageIcon(item.id, EventKind.ObjectFAH, item.kind,
				                                               rankObj, listImg[listImg.Count - 1],
				                                               imgObjEffHpList,
				                                               32, -0.0002f, rectUVs, textureImagePaths,
				                                               baseMaterial, delegate3DTexture,
				                                               listParent);
			}

			// This checks this tier's item count, so a tier with no items gets no background.
			// The label below reads the background just added for this tier.
			if (0 < reward.items.Count)
			{
				rect = new Rect[1];
				texKind = new int[1] {30};
				
				rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texKind);
				
				rankObj = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[texKind[0]], baseMaterial, gameData.m_ScaleGUI, delegate3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
				
				// The rank background starts at the scroll area's center x and the tier's last
				// row. It is moved to the area's left edge and sized to fill the width the rows
				// leave, which is the area width minus the row width (about 610.99 - 366.6 =
				// 244.4).
				rankObj.transform.position = new Vector3(parentScrollBG.transform.position.x, listBase[listBase.Count - 1].transform.position.y, listBase[listBase.Count - 1].transform.position.z);
				
				rankObj.transform.Translate (-scrollBGWidth / 2, -rankObj.transform.localScale.y / 2, 0f);
				
				float scalePer = (float)scrollBGWidth - listBase[0].transform.localScale.x;			// スコルバー分ひく
				
				rankObj.transform.localScale = new Vector3( scalePer,
				                                           rankObj.transform.localScale.y,
				                                           rankObj.transform.localScale.z);
				
				xx = rankObj.transform.localScale.x / 2;
				// Moving up by (items - 1) row heights plus half a row, after the earlier
				// half-height move down, aligns the background's top edge with the tier's first
				// row. With 3 items, the move is 2.5 row heights.
				yy = listBase[listBase.Count - 1].transform.localScale.y * (rankRewardList[i].items.Count - 1) + listBase[listBase.Count - 1].transform.localScale.y / 2;
				
				rankObj.transform.Translate (new Vector3(xx, yy, 0f));
				
				rankObj.layer = 2;
				rankObj.transform.parent = listParent.transform;
				
				listRankBG.Add (rankObj);
				
				// ランク表示作成
				fontSize = 48;
				position = new Vector3(0f, 0f, 0f);
				message = string.Empty;
				
				// The label gives the tier's rank range. If the previous tier ended at 3 and this
				// one ends at 10, it reads from 4 to 10. If this one ends at 4, it shows only 4.
				// The first tier starts its range at 1, and a first tier of rank 1 shows only 1.
				if( i >= 1 )
				{
					if( rankRewardList[i-1].rank + 1 == reward.rank )
					{
						message = reward.rank.ToString() + "位";
					}
					else
					{
						message = (rankRewardList[i-1].rank + 1).ToString() + "位" + " 〜 " + 
							reward.rank.ToString() + "位";
					}
				}
				else
				{
					if( reward.rank == 1 )
					{
						message = reward.rank.ToString() + "位";
					}
					else
					{
						message = "1位" + " 〜 " + reward.rank.ToString() + "位";
					}
				}

				rankObj = GUI3DTextBase.Instantiate (0, message, position, TextAnchor.MiddleCenter,
				                                     TextAlignment.Center, fontSize, Color.black, delegate3DText, baseTextMaterial);
				
				rankObj.transform.position = listRankBG[listRankBG.Count - 1].transform.position;
				
				rankObj.transform.Translate (0, 0, -0.0001f);
				
				rankObj.layer = 2;
				rankObj.transform.parent = listParent.transform;
				
				listRank.Add (rankObj);
			}

		}
		
		// ドラッグ限界
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		// The drag limits are the world y of the viewport's top and bottom edges, half the scroll
		// area's height above and below its center.
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;
		
		// リスト下部の移動量
		scrollBtmTrans = 0f;
		
		if( listBase.Count > 0 )
		{
			// For example, 10 rows of height 100 in a 690.5-high viewport give 1000 - 690.5 =
			// 309.5. A list shorter than the viewport gives a negative value, which is clamped to
			// 0 so that snapping never moves the list up.
			scrollBtmTrans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
			
			if( scrollBtmTrans < 0f )
				scrollBtmTrans = 0;
		}

		scrollUpMark.SetActive(false);

		if( listBase.Count > 0 )
		{
			// The down mark is hidden when the last row's bottom edge, raised by 30% of a row, is
			// at or above the viewport bottom. That is, it shows only when more than 30% of a row
			// is hidden below.
			if (dragLmtBottom <= (listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2) + listBase[listBase.Count - 1].transform.localScale.y * 0.3f)
			{
				scrollDownMark.SetActive(false);
			}
			else
			{
				scrollDownMark.SetActive(true);
			}
		}
		else
		{			
			scrollDownMark.SetActive(false);
		}
		
		// スクロールバー表示
		scrollBarList.SetActive(false);
		
		if( listBase.Count > 0 )
		{
			// The scroll bar appears whenever any part of the last row lies below the viewport
			// bottom.
			if( dragLmtBottom > (listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2) )
			{
				scrollBarList.SetActive(true);
			}
		}

		// The list can only be built after the reward request succeeds, so this is also where the
		// load mask and indicator are cleared.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}

	// Button
	public void OnBtnDown( GUI3DTextureBase gui )
	{
		// Rect 1 is the pressed image of the two-rect button built in InitView.
		gui.ChangeTexture(1);
	}

	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit( GUI3DTextureBase gui )
	{	
		gui.ChangeTexture(0);
	}


	// List to Ranking
	public void OnList( GUI3DTextureBase gui )
	{
		// Opens the ranking screen on the viewer's own tab: it hides and tears down this view,
		// then activates rankRank and restarts its state machine. OnRank below does the same.
		impact = 0f;

		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("rank");
		
		// Hiding comes first so that this view's GUI and atlas are freed before the next screen
		// builds its own.
		setActive (false);
		gameData.setRankingRankTabKind (RankingRankTabKind.Own);		// 自分
		parentBase.rankRank.setActive (true);
		parentBase.rankRank.scene = RankingRank.Scene.Ranking;
	}

	// List to result
	public void OnResult( GUI3DTextureBase gui )
	{
		// Hands over to the result screen and restarts its state machine in the same way that
		// OnList does for the ranking screen.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("result");
		
		setActive (false);
		parentBase.rankResult.setActive (true);
		parentBase.rankResult.scene = RankingResult.Scene.Ranking;
	}
	
	// List to Prize
	public void OnPrize( GUI3DTextureBase gui )
	{
		// Plays the tap sound, shows the indicator and resets the button image, but changes no
		// screen or state.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("prize");
	}
	
	// List to Rule
	public void OnRule( GUI3DTextureBase gui )
	{
		// Hands over to the rule screen in the same hide-then-show order that OnList uses.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("rule");
		
		setActive (false);
		parentBase.rankRule.setActive (true);
		parentBase.rankRule.scene = RankingRule.Scene.Ranking;
	}
	
	// List to Rank
	public void OnRank( GUI3DTextureBase gui )
	{
		// Behaves exactly like OnList: it selects the viewer's own tab and opens the ranking
		// screen.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("rank");
		
		setActive (false);
		gameData.setRankingRankTabKind (RankingRankTabKind.Own);		// 自分
		parentBase.rankRank.setActive (true);
		parentBase.rankRank.scene = RankingRank.Scene.Ranking;
	}

	// ListPopup
	public void OnPopup( GUI3DTextureBase gui )
	{
		// Like OnPrize, this only plays the sound, shows the indicator and resets the button
		// image.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("popup");
	}
	
	// Listガチャ
	public void OnGacha( GUI3DTextureBase gui )
	{
		// A gacha kind of -1 is set before changeScene loads the Gacha scene.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("gacha");
		
		gameData.setGachaKind(-1);
		CommonFunc.Instance().changeScene("Gacha", true, true);
	}
	
	// Listショップ
	public void OnShop( GUI3DTextureBase gui )
	{
		// Selects the gold shop on its item tab, then loads the Shop scene.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("shop");
		
		gameData.setShopKind (ShopKind.Gold);
		gameData.setShopTabKind (ShopTabKind.Item);

		CommonFunc.Instance().changeScene("Shop", true, true);
	}

	// List投票
	public void OnVote( GUI3DTextureBase gui )
	{
		// Only gives tap feedback. It does not switch screens.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("vote");
	}
	
	// ListエントリーP
	public void OnVoteEntry( GUI3DTextureBase gui )
	{
		// Gives the same tap-only feedback as OnVote.
		impact = 0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("voteEntry");
	}

	// ListDown
	public void OnListDown( GUI3DTextureBase gui )
	{
		// A new touch stops any running inertia and records the start y twice: pastY for the
		// per-frame deltas, and initTouchPos for the 10-pixel tap threshold.
		AppGameData gameData = AppFunc.Instance().getGameData();

		pastY = Input.mousePosition.y;

		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		
		impact = 0f;
		isImpact = false;
	}
	
	public void OnListUp( GUI3DTextureBase gui )
	{
		// Releasing hands the last drag delta in impact to Update, which keeps scrolling by it and
		// decays it.
		isImpact = true;
	}
	
	// Tap
	public void OnListTap( GUI3DTextureBase gui )
	{
	}
	
	/// <summary>
	/// Scrolls the list by the pointer's y change since the last call. If the move would pull the
	/// list's top edge below the viewport top, the list snaps to offset 0. If it would lift the
	/// bottom edge above the viewport bottom, it snaps to scrollBtmTrans. It then updates the tap
	/// state, the inertia and the scroll marks.
	/// </summary>
	private void OnListDrag( GUI3DTextureBase gui )
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		nowY = Input.mousePosition.y;

		float posY;
		
		// リストの上端が上限より下なら
		// リストの下端が下限より上
		
		if( listBase.Count > 0 )
		{
			// When the list is empty, the edges fall back to the drag limits themselves. Both
			// limit tests are then false for a zero delta, and the list moves freely by the delta.
			posY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
		}
		else
		{
			posY = dragLmtTop;
		}
		
		float posBottom;
		
		if( listBase.Count > 0 )
		{
			posBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
		}
		else
		{
			posBottom = dragLmtBottom;
		}

		// The top check wins when both are true. For example, for a list shorter than the
		// viewport, dragging down snaps to 0, and dragging up snaps to scrollBtmTrans, which is
		// also 0.
		if( dragLmtTop > posY + (nowY - pastY) || dragLmtBottom < posBottom + (nowY - pastY) )
		{
			if( dragLmtTop > posY + (nowY - pastY) )
				moveY = 0;
			else
				moveY = scrollBtmTrans;
		}
		else
		{
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, 
		                                               listParent.transform.localPosition.z);
		
		// This is recomputed after the move: the pointer counts as dragged whenever it moved this
		// frame, unless the touch is still within the tap threshold below.
		isDraged = pastY != nowY;

		// Until the pointer has strayed 10 pixels from where it touched down, movement does not
		// count as a drag. Once it passes that distance, the check is skipped for the rest of the
		// touch.
		if( isInitTap == true )
		{
			float e = 0;
						
			if( initTouchPos > nowY )
				e = (initTouchPos - nowY);
			else
				e = (nowY - initTouchPos);
			
			if( e < 10f )
			{
				isDraged = false;
			}
			else
			{
				isInitTap = false;
			}
		}
		
		// Only the latest frame's delta is kept, so a release uses the speed of the final drag
		// frame.
		impact = nowY - pastY;
		
		// スクロールアイコン
		if( listBase.Count > 0 )
		{
			// These edges are pulled in by 30% of a row, so a mark shows only when more than 30%
			// of a row is cut off on its side. The marks are updated only while some of the list
			// extends past a limit.
			posY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
		}
		else
		{
			posY = dragLmtTop;
		}
		
		if( listBase.Count > 0 )
		{
			posBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
		}
		else
		{
			posBottom = dragLmtBottom;
		}

		if( listBase.Count > 0 )
		{
			if( dragLmtTop < posY || dragLmtBottom > posBottom )
			{
				if( dragLmtTop > posY + (nowY - pastY) )
				{
					scrollUpMark.SetActive(false);
				}
				else
				{
					scrollUpMark.SetActive(true);
				}
				
				if( dragLmtBottom <= posBottom + (nowY - pastY) )
				{
					scrollDownMark.SetActive(false);
				}
				else
				{
					scrollDownMark.SetActive(true);
				}
			}
		}
		
		// Saving nowY makes the next call's delta relative to this frame.
		pastY = nowY;
	}
	#endregion
	/// <summary>
	/// Runs the fetch sequence once per activation and then stays in Update, where it applies
	/// release inertia and keeps the scroll bar in step with the list offset.
	/// </summary>
	private void Update()
	{
		switch( scene )
		{
		case Scene.Ranking:
			// The request is sent once, and the state moves on at once, so each state sends at
			// most one call.
			getServerRankingList();
			scene = Scene.RankingWait;
			break;
			
		case Scene.RankingWait:
			// Waits until ApiRequest's server_request flag is set, then clears the flag before the
			// next request so that the following wait state does not see a stale value.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
			{
				CommonFunc.Instance().debugLog("scene RankingWait");
				
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.SetList;
			}
			break;
			
		case Scene.SetList:
			// This runs only after the ranking list has arrived, so the banner lookup in setList
			// has rankRegularInfoList or rankSpecialInfoList to search.
			getServerRankingPrize();
			scene = Scene.SetListWait;
			break;
			
		case Scene.SetListWait:
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
			{
				CommonFunc.Instance().debugLog("scene SetListWait");
				
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				
				// UpdateMsk runs for one frame to turn off the load mask before the state stays at
				// Update.
				scene = Scene.UpdateMsk;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;

		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;

		case Scene.Update:
			// Runs the same clamp-or-move logic as OnListDrag, with impact in place of the pointer
			// delta, until the decay below clears isImpact.
			if( isImpact )
			{
				AppGameData gameData = AppFunc.Instance().getGameData();
				
				float posY;
				
				if( listBase.Count > 0 )
				{
					posY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
				}
				else
				{
					posY = dragLmtTop;
				}
				
				float posBottom;
				
				if( listBase.Count > 0 )
				{
					posBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
				}
				else
				{
					posBottom = dragLmtBottom;
				}
				
				if( dragLmtTop > posY + impact || dragLmtBottom < posBottom + impact )
				{
					if( dragLmtTop > posY + impact )
						moveY = 0;
					else
						moveY = scrollBtmTrans;
				}
				else
				{
					moveY = listParent.transform.localPosition.y + impact;
					isDraged = true;
				}
				
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, 
				                                               listParent.transform.localPosition.z);
				
				// スクロールアイコン
				
				if( listBase.Count > 0 )
				{
					posY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
				}
				else
				{
					posY = dragLmtTop;
				}
				
				
				if( listBase.Count > 0 )
				{
					posBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
				}
				else
				{
					posBottom = dragLmtBottom;
				}
				
				
				if( listBase.Count > 0 )
				{
					if( dragLmtTop < posY || dragLmtBottom > posBottom )
					{
						if( dragLmtTop > posY + impact )
						{
							scrollUpMark.SetActive(false);
						}
						else
						{
							scrollUpMark.SetActive(true);
						}
						
						if( dragLmtBottom < posBottom + impact )
						{
							scrollDownMark.SetActive(false);
						}
						else
						{
							scrollDownMark.SetActive(true);
						}
					}
				}
				
				isDraged = pastY != nowY;

				// Each frame moves impact one m_ScaleGUI step toward zero. For example, with a
				// scale of 1, an impact of 5 moves the list by 5, 4, 3, 2 and 1, and then stops.
				// An impact of exactly 0 ends after one frame.
				if( impact > 0 )
				{
					impact -= 1 * gameData.m_ScaleGUI;
					
					if( impact <= 0 )
					{
						isImpact = false;
					}
				}
				else
				{
					impact += 1 * gameData.m_ScaleGUI;
					
					if( impact >= 0 )
					{
						isImpact = false;
					}
				}
			}
			
			// The bar's downward offset is the list offset times the viewport height divided by
			// the overflow. With a viewport of 690.5 and an overflow of 309.5, a list at 309.5
			// moves the bar down a full 690.5 from its starting point.
			float per = 0;
			
			if( listBase.Count > 0 )
			{
				float adjListHeight = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
				
				if( adjListHeight > 0 )
				{
					float nowListPosY = listParent.transform.position.y;
					
					per = (scrollBGHeight * (nowListPosY)) / adjListHeight;
				}
				
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - per, scrollBarList.transform.position.z);
			}
			
			break;
		}
	}

	/// <summary>
	/// Sends ranking.list with no parameters. getRequestRankingList receives the response.
	/// </summary>
	public void getServerRankingList()
	{
		Hashtable data = new Hashtable();
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("ranking.list",data, getRequestRankingList);
	}

	/// <summary>
	/// On success, fills rankRegularInfoList and rankSpecialInfoList from the response's regular
	/// and special arrays. On a failure code, shows an error window whose button reloads the
	/// Ranking scene in list mode.
	/// </summary>
	public void getRequestRankingList( ApiRequest.Result result)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog( "RequestCircleData" );
		
		// If serverRequestState rejects the result, the callback returns without changing either
		// info list.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))	return;
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)AppDefine.code.NETWORK_RESULT_CODE_SUCCESS)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			CommonFunc.Instance().debugLog( "RequestCircleData ok" );

			// MiniJSON parses the body into an IDictionary, and the values under regular and
			// special are read as ILists.
			var resultData = Json.Deserialize(result.text) as IDictionary;
			
			// リージョナル
			rankRegularInfoList.Clear();
			
			// Each list is cleared first, so a missing or null key leaves it empty instead of
			// holding the previous fetch.
			if( resultData.Contains( "regular" ) && resultData[ "regular" ] != null)
			{
				IList collection = resultData["regular"] as IList;
				
				gameData.setRankingRegularInfo( ref rankRegularInfoList,  collection );
			}
			
			// スペシャル
			rankSpecialInfoList.Clear();
			if( resultData.Contains( "special" ) && resultData[ "special" ] != null)
			{
				IList collection = resultData["special"] as IList;
				
				gameData.setRankingSpecialInfo( ref rankSpecialInfoList,  collection );
			}
		}
		else
		{
			// The flag is cleared here so that the waiting state does not pick up this failed
			// request.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string message = "ランキングリスト取得エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(message);
			delegateFunc.onUpAsButton = (GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
				CommonFunc.Instance().changeScene("Ranking", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(delegateFunc);
			
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
	
	/// <summary>
	/// Requests the reward tiers for the current ranking. The id is sent as rid for a regular
	/// ranking or sid for a special one. If the kind is neither, no id is sent.
	/// </summary>
	public void getServerRankingPrize()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		Hashtable data = new Hashtable();
		
		if( gameData.m_rankingRSKind == RankingRSKind.Regular )
		{
			data.Add("rid", gameData.m_rankingId.ToString());
		}
		else if( gameData.m_rankingRSKind == RankingRSKind.Special )
		{
			data.Add("sid", gameData.m_rankingId.ToString());			
		}

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("ranking.reward",data, getRequestRankingPrize);
	}
	
	/// <summary>
	/// On success, stores the ranking name and the reward tiers, then calls setList to build the
	/// rows. On failure, shows an error window whose button returns to the ranking list.
	/// </summary>
	public void getRequestRankingPrize( ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog( "RequestRankingPrize" );
		
		CommonFunc.Instance().debugLog( "RequestRankingRule" );
		
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))	return;
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		rankingName = string.Empty;

		// The reward list is emptied before the result code is checked, so a failed fetch leaves
		// no tiers behind.
		rankRewardList.Clear();

		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)AppDefine.code.NETWORK_RESULT_CODE_SUCCESS)
		{
			var resultData = Json.Deserialize(result.text) as IDictionary;

			rankingName = string.Empty;

			if( resultData.Contains( "ranking_name" ) && resultData[ "ranking_name" ] != null)
			{
				rankingName = resultData[ "ranking_name" ].ToString();
			}

			if( resultData.Contains( "reward_list" ) && resultData[ "reward_list" ] != null)
			{
				IList list = resultData["reward_list"] as IList;
				
				gameData.setRankingReward(ref rankRewardList, list);
			}
			
			// The rows are built directly in this callback, while Update's SetListWait state still
			// waits for the server_request flag before moving on.
			setList();
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string message = string.Empty;
			
			// A no-match result gets its own message, and every other failure code gets a general
			// error message.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case (int)AppDefine.code.NETWORK_RESULT_CODE_NO_MATCHED:

				message = "ランキング情報がありません";
				break;
				
			default:
				message = "ランキング賞品取得エラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(message);
			delegateFunc.onUpAsButton = (GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				setActive (false);
				parentBase.rankList.setActive (true);
				AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
				CommonFunc.Instance().changeScene("Ranking", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(delegateFunc);
			
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
}
