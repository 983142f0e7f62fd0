/*
 * Builds and runs the friend-search screen that a tutorial shows, with a scrolling two-column list
 * of users and a pointing cursor that walks the player through each step. Instantiate creates the
 * component under the tutorial's GUI, and Init leaves it hidden until setActive(true) runs
 * InitView. InitView packs every texture into one atlas, places the buttons, scroll area, marks
 * and cursor, then adds the button curtains. setList fills the grid from userList, and the
 * setTutoFriendEntry steps each aim the cursor at one target. Each step gives that target a tap
 * action that advances parentBase.tutorialFriendEntry.scene, so InitView must run before setList,
 * and setList before steps 070 and 105 that read listBase[0].
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour that owns every object of the tutorial's friend-search view; its step methods are
/// called by the tutorial flow with the next scene value to set on tap.
/// </summary>
public class TutoFriendSearch : MonoBehaviour
{
	/// <summary>
	/// Owning tutorial; supplies the short menu, the per-cell layout fractions (vecName,
	/// vecFarmLevel and so on), the tutorialFriendEntry scene that taps advance, and
	/// tutoFriendListPopup.
	/// </summary>
	public TutorialBase parentBase { get; private set;}

	/// <summary>
	/// GUI is the root of everything InitView builds and listParent holds the list cells;
	/// setActive(false) destroys both, so their children go with them.
	/// </summary>
	public GameObject GUI { get; private set; }
	public GameObject listParent { get; private set; }

	public GameObject background { get; private set; }	// 背景
	public GameObject backBtn { get; private set; }	// 戻る
	public GameObject entryBtn { get; private set; }	// 検索
	public GameObject applyReplyBtn { get; private set; }	// 申請・返信ボタン
	/// <summary>
	/// The three "Cur" objects are curtains from atlas entry 27, laid just in front of their
	/// buttons; a tutorial step hides one to expose its button and the button's tap shows it again.
	/// </summary>
	public GameObject backBtnCur { get; private set; }	// 戻る
	public GameObject entryBtnCur { get; private set; }	// 検索
	public GameObject applyReplyBtnCur { get; private set; }	// 申請・返信ボタン
	public GameObject listBelt { get; private set; }
	public GameObject listTitle { get; private set; }
	public GameObject leftBtn { get; private set; }	// リスト左
	public GameObject rightBtn { get; private set; }	// リスト右
	public GameObject confirmIcon { get; private set; }
	/// <summary>
	/// One row cell per user, in userList order, rebuilt by each setList call.
	/// </summary>
	public List<GameObject> listBase { get; private set; }
	public GameObject scrollBarList { get; private set; }
	public GameObject scrollUpMarkList { get; private set; }
	public GameObject scrollDownMarkList { get; private set; }
	public bool isDraged { get; private set; }
	public float moveY { get; private set; }
	public float pastY { get; private set; }
	public float nowY { get; private set; }
	/// <summary>
	/// World y of the scroll area's top and bottom edges, recomputed by setList and used to decide
	/// whether the down mark and scroll bar appear.
	/// </summary>
	public float dragLmtTop { get; private set; }
	public float dragLmtBottom { get; private set; }

	/// <summary>
	/// These lists gain one entry per user in the same loop as listBase, so index i in every one of
	/// them belongs to userList[i]; step 070 passes index 0 of each to the popup.
	/// </summary>
	public List<GameObject> listName{ get; private set; }	// リスト名前
	public List<GameObject> listLevel{ get; private set; }	// リスト農園LV
	public List<GameObject> listKLevel{ get; private set; }	// リスト婚活LV
	public List<GameObject> listFace{ get; private set; }	// リスト顔
	public List<GameObject> listFaceBG{ get; private set; }	// リスト顔背景
	public List<GameObject> listMarriage{ get; private set; }	// リスト夫婦馬
	public List<GameObject> listWishType{ get; private set; }	// リスト交際状況
	public List<GameObject> listLastLogin{ get; private set; }	// リスト最終ログイン
	public GameObject pageNumText { get; private set; } // 1/3とか表示
	public GameObject pageNumFrame { get; private set; } // 1/3のフレーム

	// 各文面
	public GameObject explainText { get; private set; }	// 説明文
	public GameObject explainListText { get; private set; }	// リストに文章を表示する
	/// <summary>
	/// Empty text object kept hidden; InitView reads its renderer's material into baseTextMaterial.
	/// </summary>
	public GameObject nullText;	// nullText

	// チュートリアルカーソル
	public GameObject tutoCursor { get; private set; }	// チュートリアルカーソル

	/// <summary>
	/// scrollBGs receives the pieces that setOnePlanePopWindow builds under parentScrollBG, drawn
	/// with matScrollBG.
	/// </summary>
	public List<GameObject>		scrollBGs;
	public GameObject			parentScrollBG;
	public Material				matScrollBG;

	public bool						maskFlag;
	/// <summary>
	/// Set as fractions of the screen; Init multiplies them once by m_screenRect width and height,
	/// e.g. a width of 2.0 turns 0.75182 into 1.50364, and all list and mark placement uses the
	/// scaled values.
	/// </summary>
	public float					scrollBGWidth = 0.75182f;	// 裏に表示するスクロールの横幅
	public float					scrollBGHeight = 0.66925f;   // 裏に表示するスクロールの縦幅
	public GameObject		yellowFrame;

	// エントリーリスト
	public bool						initCreateFlag = true;
	/// <summary>
	/// setList puts entry cnt in column cnt % columnCnt and row cnt / columnCnt, so with 2 columns
	/// entry 5 lands in column 1, row 2.
	/// </summary>
	public int						columnCnt = 2;	// カラムの数
	public float					initTouchPos;	// TouchPhaseを図るのに使う
	public bool						isInitTap = false;
	/// <summary>
	/// setList zeroes impact each time it rebuilds the list.
	/// </summary>
	public float					impact;	// スクロールの慣性
	public bool						isImpact = false;
	/// <summary>
	/// How far the list's total height exceeds the scroll area, clamped to 0 when everything fits;
	/// set in setList.
	/// </summary>
	public float					scrollBtmTrans;	// スクロールバーの確認
	public Vector3					scrollBarInitPos;

	/// <summary>
	/// The order of textureImagePaths fixes the index of every rect in rectUVs, and the numArray
	/// values below select entries by that index, so reordering the paths shifts what every object
	/// shows.
	/// </summary>
	public string[]					textureImagePaths;
	public Texture2D[]				texBase;
	public Texture2D				texMain;
	/// <summary>
	/// rectUVs[i] is the UV rect of textureImagePaths[i] inside texMain, returned by PackTextures
	/// in input order.
	/// </summary>
	public Rect[]					rectUVs;
	public Material					baseMaterial;	// 基本マテリアル
	public Material					baseTextMaterial;   // 説明文に使うマテリアル
	public List<Texture2D>			listTexMain;
	public List<Material>			listBaseMaterial;
	public CircleData				circleData;

	public List<CircleUserData>		circleUserData;
	public List<CircleMemberUsers>	circleMemberUsers;
	public List<SimpleUserData>		simpleUsers;
	public List<CircleSimpleCircle>	simpleCircles;
	/// <summary>
	/// userList is the list the current page is drawn from; the step methods assign the caller's
	/// list here directly.
	/// </summary>
	public List<SimpleUserData>		userList;
	public List<SimpleUserData>		tempUserList;
	public FriendStatus				friendStatus;
	public GameObject				searchResultText;
	/// <summary>
	/// Five flags, all false after Init; step 060 sets index 2 and step 105 clears it.
	/// </summary>
	public List<bool>				searchAKinds;
	/// <summary>
	/// Frame countdown read by Update; step 105 sets it to 2 before the flipped cursor is shown
	/// again.
	/// </summary>
	private int temp = 0;

	public string					searchCateCName   = "ID検索";
	public string[]                 searchCateANames = new string[]{"男性","女性","未婚","既婚"};
	public string[]                 searchCateBNames = new string[]{"農園ﾚﾍﾞﾙ","総資産","婚活ﾚﾍﾞﾙ","離婚回数","名前検索"};


	// インスタンス生成
	public static TutoFriendSearch Instantiate(TutorialBase parent)
	{
		// The new object is parented to the tutorial's GUI, so it moves and is destroyed with it.
		GameObject go = new GameObject("TutoFriendSearch");
		go.transform.parent = parent.GUI.transform;
		
		// Init runs right after AddComponent and ends by deactivating the object, so the returned
		// instance stays hidden until setActive(true).
		go.AddComponent<TutoFriendSearch>();
		go.GetComponent<TutoFriendSearch>().Init(parent);

		return go.GetComponent<TutoFriendSearch>();
	}
	
	/// <summary>
	/// Allocates every list once and scales the scroll sizes; the view itself is built later by
	/// InitView on each activation.
	/// </summary>
	public void Init(TutorialBase parent)
	{
		parentBase = parent;

		// Turns the screen fractions into sizes in the screen rect's units; running Init a second
		// time would multiply them again.
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		scrollBGs = new List<GameObject>();
		matScrollBG		= CommonFunc.Instance().createMaterial(1f);
		scrollBarInitPos = new Vector3();
		listBase = new List<GameObject>();
		circleMemberUsers = new List<CircleMemberUsers>();
		circleUserData = new List<CircleUserData>();
		simpleCircles = new List<CircleSimpleCircle>();
		simpleUsers = new List<SimpleUserData>();
		userList = new List<SimpleUserData>();
		listName = new List<GameObject>();
		listLevel = new List<GameObject>();
		listKLevel = new List<GameObject>();
		listFace = new List<GameObject>();
		listFaceBG = new List<GameObject>();
		listMarriage = new List<GameObject>();
		listWishType = new List<GameObject>();
		listLastLogin = new List<GameObject>();
		friendStatus = new FriendStatus();
		searchAKinds = new List<bool>();
		// Exactly five flags, so indexes 0 to 4 are valid.
		for (int i=0; i<5; i++)
		{
			searchAKinds.Add(false);
		}
		gameObject.SetActive(false);
	}

	// 削除
	public void OnDestroy()
	{
		// Releases the atlas and both materials, then goes through setActive(false), which also
		// destroys listParent and GUI and closes the short menu.
		Object.Destroy(texMain);
		Object.Destroy(baseMaterial);
		Object.Destroy(baseTextMaterial);
		setActive(false);
	}

	// アクティブ状態の切替
	public void setActive(bool isActive)
	{
		// Deactivating tears down everything InitView built and closes the short menu; activating
		// rebuilds the whole view from scratch, so each open starts from a new GUI tree.
		gameObject.SetActive(isActive);

		if (isActive == false)
		{
			Object.Destroy(texMain);
			Object.Destroy(baseMaterial);
			Object.Destroy(baseTextMaterial);
			Object.Destroy(listParent);
			Object.Destroy(GUI);
			parentBase.shortMenu.shortMenuActive(false, false);
		}
		else
		{
			// Each open starts with no tempUserList.
			tempUserList = null;
			InitView();
			// Lets Unity unload the source textures that InitView loaded and then dropped after
			// packing them into texMain.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false);
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}

	// 初期化表示
	public void InitView()
	{
		// Builds the static view in one pass; the order matters because later objects take their
		// positions from the background, the buttons and parentScrollBG placed before them.
		AppGameData appdata = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> funcText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 size = new Vector3(0,0,0);

		// GUI hangs under this component, and listParent and parentScrollBG hang under GUI, so
		// destroying GUI removes the whole view.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;

		parentScrollBG	= new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		// 読み込み開始処理
		initCreateFlag = false;

		// テクスチャ名
		textureImagePaths = new string[]
		{
			"Image/GUI/Window/window_044",		// 背景
			"Image/null",
			"Image/GUI/Button/button_295_0",	// 戻る　[2]
			"Image/GUI/Button/button_295_1",	// 戻る
			"Image/GUI/Button/button_305_0",	// 検索　[4]
			"Image/GUI/Button/button_305_1",	// 検索
			"Image/GUI/Button/button_263_0",	// 申請ボタン　[6]
			"Image/GUI/Button/button_263_1",	// 申請ボタン
			"Image/GUI/Button/button_258_0",	// 返信ボタン　[8]
			"Image/GUI/Button/button_258_1",	// 返信ボタン
			"Image/GUI/Parts/parts_020",		// スクロールのふち　[10]
			"Image/GUI/Parts/parts_021",		// スクロールの咥え　[11]
			"Image/GUI/Item/scrollMark",		// [12]
			"Image/GUI/Parts/parts_130",		// 名前のフレーム　[13]
			"Image/GUI/Parts/parts_017",		// 顔背景　[14]
			"Image/GUI/Icon/icon_010",			// 顔　[15]
			"Image/GUI/Icon/icon_011",			// 顔テンプレ　[16]
			"Image/GUI/Icon/icon_020",			// ハートマークの　[17]
			"Image/GUI/Parts/parts_128_1",		// 説明文のフレーム　[18]
			"Image/GUI/Parts/parts_129_1",		// タイトル用フレーム　[19]
			"Image/GUI/Button/button_259_0",	// 左　[20]
			"Image/GUI/Button/button_259_1",	//	21	
			"Image/GUI/Button/button_260_0",	// 右　[22]
			"Image/GUI/Button/button_260_1",	//	23
			"Image/GUI/Parts/parts_127_0",           // ページ番号フレーム [24]
			"Image/GUI/Icon/icon_015",               // チェックアイコン
			"Image/GUI/Parts/parts_136_1",           // 黄色い　フレーム
			"Image/GUI/Item/button_curtain",         // ボタンカーテン
		};

		// テクスチャ読み込み
		texBase = new Texture2D[ textureImagePaths.Length ];
		// Each path is loaded into the slot with the same index, keeping texBase aligned with
		// textureImagePaths.
		for ( int i = 0; i < textureImagePaths.Length; ++i )
		{
			texBase[ i ] = ( Texture2D )Resources.Load( textureImagePaths[ i ] );
		}

		// テクスチャをパック
		texMain = new Texture2D( 0, 0, TextureFormat.ARGB32, false );
		// Packs all loaded textures into one atlas with 1 pixel padding and at most 4096 pixels
		// per side, so every object can share one material and pick its image by UV rect.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );

		// マテリアルの作成
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

		// テクスチャを削除
		for ( int i = 0; i < textureImagePaths.Length; ++i ) texBase[ i ] = null;

		// ガベコレ
		System.GC.Collect();
				
		// ダミーデータ
		Rect[ ] rectUV = new Rect[1];
		// numArray starts as {0}, so the background uses atlas entry 0.
		int[ ] numArray = new int[ 1 ];

		// 背景
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		background = GUI3DTextureBase.Instantiate( 0, new Vector3( 0.0f, 0.0f, 10.0f ), rectUV, textureImagePaths[ numArray[ 0 ] ], baseMaterial, appdata.m_ScaleGUI, func, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through the
		// background and the other objects put on it.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here on, baseMaterial refers to the material the background's renderer actually
		// uses, and later objects are given that one.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;


		string text = string.Empty;
		// Size 40, left-aligned, black; its text stays empty.
		nullText = GUI3DTextBase.Instantiate(0, text, size, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.black, funcText);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// 基本非表示
		nullText.SetActive(false);

		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		text = string.Empty;
		explainText = GUI3DTextBase.Instantiate(0, text, size, TextAnchor.MiddleCenter, TextAlignment.Center, 40, Color.black, funcText);
		explainText.transform.position = background.transform.position;
		// Moves the text from the background's center to its lower-left corner, then 62.5% across
		// and 82.5% up; for a 10 by 6 background that is a net offset of (1.25, 1.95) from the
		// center, pulled slightly toward the camera.
		explainText.transform.Translate( -background.transform.localScale.x / 2, -background.transform.localScale.y / 2, 0.0f);
		float x = background.transform.localScale.x * 0.625f;
		float y = background.transform.localScale.y * 0.825f;
		explainText.transform.Translate(x, y, -0.0001f);
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;


				
		// 戻るボタン
		func.onDown = OnBtnDown;
		func.onUp = OnBtnUp;
		func.onExit = OnBtnExit;
		func.onUpAsButton = null;
		rectUV = new Rect[ 2 ];
		// Each button gets a pair of atlas entries, index 0 normal and index 1 pressed, matching
		// ChangeTexture(1) in OnBtnDown and ChangeTexture(0) in OnBtnUp and OnBtnExit.
		numArray = new int[ 2 ] { 2, 3 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );

		backBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func, GUIDefine.GUIAnchor.MiddleCenter, false);
		// After placing at the given point, the button is shifted left and down by half its size,
		// so its corner lands on that point instead of its center.
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		backBtn.transform.Translate( -backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
		backBtn.transform.parent = GUI.transform;

		
		// 申請・返信ボタン
		func.onUpAsButton = null;
		rectUV = new Rect[ 2 ];
		numArray = new int[ 2 ] { 6, 7 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		applyReplyBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func, GUIDefine.GUIAnchor.MiddleCenter, false);
		applyReplyBtn.transform.position = backBtn.transform.position;
		// Placed one of its own widths to the left of the back button; the search button is then
		// placed one width left of this, giving the row back, apply/reply and search from right to
		// left.
		applyReplyBtn.transform.Translate(-applyReplyBtn.transform.localScale.x, 0, 0.0f);
		applyReplyBtn.transform.parent = GUI.transform;

		
		// 検索ボタン
		func.onUpAsButton = null;
		rectUV = new Rect[ 2 ];
		numArray = new int[ 2 ] { 4, 5 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		entryBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func, GUIDefine.GUIAnchor.MiddleCenter, false);
		entryBtn.transform.position = applyReplyBtn.transform.position;
		entryBtn.transform.Translate(-entryBtn.transform.localScale.x, 0, 0.0f);
		entryBtn.transform.parent = GUI.transform;
		
		// リストの移動ボタン
		// 左
		func.onUpAsButton = null;
		rectUV = new Rect[ 2 ];
		numArray = new int[ 2 ] { 20, 21 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		// Page arrows are built hidden; leftBtn is created with id 0 and rightBtn with id 1.
		leftBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func, GUIDefine.GUIAnchor.MiddleCenter, false);
		leftBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.076f, 0.46f, background.transform.position.z));
		leftBtn.transform.Translate(0.0f, 0.0f, -0.0001f);
		leftBtn.transform.parent = GUI.transform;
		leftBtn.SetActive(false);
		// 右
		func.onUpAsButton = null;
		rectUV = new Rect[ 2 ];
		numArray = new int[ 2 ] { 22, 23 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		rightBtn = GUI3DTextureBase.Instantiate(1, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func, GUIDefine.GUIAnchor.MiddleCenter, false);
		rightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.924f , 0.46f,background.transform.position.z));
		rightBtn.transform.Translate( 0.0f, 0.0f , -0.0001f);
		rightBtn.transform.parent = GUI.transform;
		rightBtn.SetActive(false);

		// 申請中？アイコン
		rectUV = new Rect[ 2 ];
		// Check icon from atlas entry 25, offset from the apply/reply button and kept hidden.
		numArray = new int[ 1 ] { 25 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		confirmIcon = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func, GUIDefine.GUIAnchor.MiddleCenter, false);
		confirmIcon.transform.position = applyReplyBtn.transform.position;
		confirmIcon.transform.Translate( -confirmIcon.transform.localScale.x * 0.5f, -confirmIcon.transform.localScale.y * 0.6f, -0.0001f);
		confirmIcon.layer = 2;
		confirmIcon.transform.parent = GUI.transform;
		confirmIcon.SetActive(false);


		// Clears the handlers so nothing built after this point reacts to presses.
		func.onDown = null;
		func.onUp = null;
		func.onExit = null;
		func.onUpAsButton = null;


		func.onDown = null;
		func.onDrag = null;
		func.onUp = null;

		// 裏に表示するスクロールの作成
		AppTextureData appTexData = AppFunc.Instance().getTextureData(); 
		// Builds the scroll background panel from the shared texture data entry "parts_009_0" at
		// the scaled scroll size, adding its pieces to scrollBGs under parentScrollBG.
		CommonFunc.Instance().setOnePlanePopWindow(appTexData.scrollPath["parts_009_0"], appTexData.scrollTexture["parts_009_0"], scrollBGWidth, scrollBGHeight ,0, scrollBGs, parentScrollBG, appdata.m_ScaleGUI, matScrollBG, FilterMode.Point, true, func);
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.433f, background.transform.position.z));
		// Pushes the scroll panel 10 units further in z, behind the background's depth.
		parentScrollBG.transform.Translate(0.0f, 0.0f, 10.0f);
		
		func.onDown = null;
		func.onDrag = null;
		func.onUp = null;

		// リストの帯
		rectUV = new Rect[ 2 ];
		numArray = new int[ 1 ] { 18 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		listBelt = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func);
		// The belt sits across the top of the list area; setList lays the list title over it.
		listBelt.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.8145f, background.transform.position.z ));
		listBelt.transform.Translate( 0.0f, 0.0f, -0.0001f);
		listBelt.transform.parent = GUI.transform;


		// ページ番号データのフレーム情報
		rectUV = new Rect[ 2 ];
		numArray = new int[ 1 ] { 24};
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		pageNumFrame = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func);
		pageNumFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.81f, background.transform.position.z));
		pageNumFrame.transform.Translate(0.0f, 0.0f, -0.0001f);
		// The page number frame is shrunk to 70% width and 80% height after placement.
		pageNumFrame.transform.localScale = new Vector3(pageNumFrame.transform.localScale.x * 0.7f,pageNumFrame.transform.localScale.y * 0.8f,pageNumFrame.transform.localScale.z);
		pageNumFrame.transform.parent = GUI.transform;

		// 黄色い枠フレーム部分
		rectUV = new Rect[ 2 ];
		numArray = new int[ 1 ] { 26 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		yellowFrame = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func);
		yellowFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.44f, background.transform.position.z));
		yellowFrame.transform.Translate(0.0f, 0.0f, -0.0001f);
		yellowFrame.transform.parent = GUI.transform;
		yellowFrame.layer = 2;

		// スクロールバー上下マーク情報
		rectUV = new Rect[ 1 ];
		numArray = new int[ 1 ] { 10 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		// Up mark starts at the scroll area's top edge and moves down by half its height, so its
		// top edge lines up with the area's top.
		scrollUpMarkList = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func);
		scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		scrollUpMarkList.transform.Translate( 0.0f, scrollBGHeight / 2, -0.0001f);
		x = 0.0f;
		y = -scrollUpMarkList.transform.localScale.y / 2;
		scrollUpMarkList.transform.Translate(x, y, 0.0f);
		scrollUpMarkList.transform.parent = GUI.transform;
		scrollUpMarkList.layer = 2;
		scrollUpMarkList.SetActive(false);

		rectUV = new Rect[ 1 ];
		numArray = new int[ 1 ] { 11 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		scrollDownMarkList = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func);
		scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Down mark mirrors the up mark: from the area's bottom edge, moved up by half its height.
		scrollDownMarkList.transform.Translate( 0.0f, -scrollBGHeight / 2, -0.0001f);
		x = 0.0f;
		y = scrollDownMarkList.transform.localScale.y / 2;
		scrollDownMarkList.transform.Translate(x, y, 0.0f);
		scrollDownMarkList.transform.parent = GUI.transform;
		scrollDownMarkList.layer = 2;
		scrollDownMarkList.SetActive(false);


		// スクロールバー情報
		rectUV = new Rect[ 1 ];
		numArray = new int[ 1 ] { 12 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		scrollBarList = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUV, textureImagePaths[numArray[0]], baseMaterial, appdata.m_ScaleGUI, func);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The scroll bar starts at the scroll area's top-right corner; scrollBarInitPos records
		// that world position.
		scrollBarList.transform.Translate(scrollBGWidth / 2 , scrollBGHeight / 2, -0.0001f);
		x = 0.0f;
		y = 0.0f;
		scrollBarList.transform.Translate(x, y, 0.0f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);
		scrollBarInitPos = scrollBarList.transform.position;



		// 1:2で製作すること
		// ここから文章関係
		text = string.Empty;
		// Centered in the scroll area at font size 52; setList fills it only when no users are
		// listed.
		explainListText = GUI3DTextBase.Instantiate(0, text, size, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, funcText, baseTextMaterial);
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0.0f, 0.0f, -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;

		// The cursor is an animated sprite prefab given the arrow animation, scaled to 75% of the
		// GUI scale and placed over the search button; it starts active.
		tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * appdata.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.y * appdata.m_ScaleGUI * 0.75f,tutoCursor.transform.localScale.z);
		tutoCursor.transform.position = entryBtn.transform.position;
		tutoCursor.transform.Translate(0f, 0f, -0.0001f);
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = GUI.transform;

		// 各ボタンをカーテン
		btnCurtain();
	}

	// ボタンカーテン
	public void btnCurtain()
	{
		// Creates one curtain per bottom button; all three share the atlas rect of entry 27 and an
		// empty handler set.
		AppGameData appdata = AppFunc.Instance().getGameData();
		AppUserData userdata = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Rect[ ] rectUV = new Rect[ 1 ];
		int[ ] numArray = null;

		Vector3 size = new Vector3(0,0,0);

		rectUV = new Rect[ 1 ];
		numArray = new int[ 1 ] { 27 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		backBtnCur	= GUI3DTextureBase.Instantiate(0, size, rectUV, textureImagePaths[ numArray[ 0 ] ], baseMaterial, appdata.m_ScaleGUI,	func);
		backBtnCur.transform.position	= backBtn.transform.position;
		backBtnCur.transform.localScale	= backBtn.transform.localScale;
		// Moving 0.0001 toward the camera keeps each curtain in front of the button it covers.
		backBtnCur.transform.Translate( 0, 0, -0.0001f );
		backBtnCur.transform.parent =   GUI.transform;
		
		entryBtnCur	= GUI3DTextureBase.Instantiate(0, size, rectUV, textureImagePaths[ numArray[ 0 ] ], baseMaterial, appdata.m_ScaleGUI,	func);
		entryBtnCur.transform.position	= entryBtn.transform.position;
		entryBtnCur.transform.localScale	= entryBtn.transform.localScale;
		entryBtnCur.transform.Translate( 0, 0, -0.0001f );
		entryBtnCur.transform.parent =   GUI.transform;
		
		applyReplyBtnCur	= GUI3DTextureBase.Instantiate(0, size, rectUV, textureImagePaths[ numArray[ 0 ] ], baseMaterial, appdata.m_ScaleGUI,	func);
		applyReplyBtnCur.transform.position	= applyReplyBtn.transform.position;
		applyReplyBtnCur.transform.localScale	= applyReplyBtn.transform.localScale;
		applyReplyBtnCur.transform.Translate( 0, 0, -0.0001f );
		applyReplyBtnCur.transform.parent =   GUI.transform;
	}

	// リストを展開
	public void setList()
	{
		// Rebuilds the visible page from userList; the loading indicator shown here is turned off
		// again at the end.
		CommonFunc.Instance().loadScreenIndicator(true);
		AppGameData appdata = AppFunc.Instance().getGameData();
		AppUserData userdata = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> funcText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 size = new Vector3(0,0,0);
		float x; float y;

		// 一覧
		Rect[ ] rectUV;
		int[ ] numArray = new int[ 1 ];
		GameObject clone;
		int cnt = 0;

		impact = 0.0f; // 初期化しないと次のページ遷移した際に慣性が働いてしまう

		// 初期化
		string test = string.Empty;							// ページ番号
		// Every per-row list goes through parenrCancelArray before the loop refills it, so indexes
		// start again from 0 and match userList.
		CommonFunc.Instance().parenrCancelArray(listBase);	// リストのベースを初期化
		CommonFunc.Instance().parenrCancelArray(listName);	// リスト名前
		CommonFunc.Instance().parenrCancelArray(listLevel);	// リストレベル
		CommonFunc.Instance().parenrCancelArray(listKLevel);	// リスト婚活Lv
		CommonFunc.Instance().parenrCancelArray(listFace);	// リスト顔写真
		CommonFunc.Instance().parenrCancelArray(listFaceBG);	// リスト顔背景
		CommonFunc.Instance().parenrCancelArray(listMarriage);	// リスト夫婦マーク
		CommonFunc.Instance().parenrCancelArray(listWishType);	// リスト交際状況
		CommonFunc.Instance().parenrCancelArray(listLastLogin);	// リスト最終ログイン
		// The page text, search result text and list title are destroyed here and the page text
		// and title are recreated below on every call.
		Object.Destroy(pageNumText);						// ページ番号データ
		Object.Destroy(searchResultText);

		Object.Destroy(listTitle);

		// リストをゼロに戻す
		listParent.transform.position = new Vector3(0,0,0);
		listParent.transform.localPosition = new Vector3(0,0,0);

		// ページ番号データ
		test = "1" + " / " + 1;
		pageNumText = GUI3DTextBase.Instantiate(0, test, new Vector3(0,0,0), TextAnchor.MiddleCenter, TextAlignment.Center, 46, Color.black, funcText, baseTextMaterial);
		pageNumText.transform.position = pageNumFrame.transform.position;
		pageNumText.transform.Translate(0.0f, -pageNumFrame.transform.localScale.y * 0.02f, -0.0001f);
		pageNumText.layer = 2;
		pageNumText.transform.parent = GUI.transform;

		string sample = string.Empty;
		float n = 0.0f;
		if (n == 0.0f)
		{
			n = -listBelt.transform.localScale.x * 0.08f;
		}

		rectUV = new Rect[ 2 ];
		// The title frame uses atlas entry 19 and is laid directly over the list belt.
		numArray = new int[ 1 ] { 19 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
		listTitle = GUI3DTextureBase.Instantiate(0, size, rectUV, textureImagePaths[ numArray[ 0 ]], baseMaterial, appdata.m_ScaleGUI, func);
		listTitle.transform.position = listBelt.transform.position;
		listTitle.transform.Translate(0.0f, 0.0f, -0.0001f);
		listTitle.transform.parent = GUI.transform;


		// 今回の表示状態をリスト化する
		for (int i = 0; i<userList.Count; i++) 
		{
			SimpleUserData data = userList[i];

			func.onDown = null;
			func.onDrag = null;
			func.onUp = null;
			func.onUpAsButton = null;
			rectUV = new Rect[ 1 ];
			numArray = new int[ 1 ] { 13 };
			rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
			// The cell's id is its index i, which equals cnt throughout the loop.
			clone = GUI3DTextureBase.Instantiate(i, size, rectUV, textureImagePaths[ numArray[ 0 ]], baseMaterial, appdata.m_ScaleGUI, func);
			clone.transform.position = parentScrollBG.transform.position;
			// First moves the cell from the scroll area's center to the top-left slot, so its
			// corner meets the area's corner.
			x = -scrollBGWidth / 2 + clone.transform.localScale.x / 2;
			y = scrollBGHeight / 2 - clone.transform.localScale.y / 2;
			clone.transform.Translate(x, y, 0.0f);
			// Then shifts by column and row; with 2 columns, entry 3 moves one cell width right
			// and one cell height down.
			x = clone.transform.localScale.x * (cnt % columnCnt);
			y = -clone.transform.localScale.y * (cnt / columnCnt);
			clone.transform.Translate(x, y, -0.0001f);
			clone.transform.parent = listParent.transform;
			listBase.Add(clone);


			// ここから文字入力
			// 1:2で製作すること
			func.onDown = null;
			func.onDrag = null;
			func.onUpAsButton = null;
			func.onUp = null;

			sample = data.name;
			clone = GUI3DTextBase.Instantiate(0, sample, size, TextAnchor.MiddleLeft, TextAlignment.Left, 48, Color.black, funcText, baseTextMaterial);
			clone.transform.position = listBase[ cnt ].transform.position;
			// Every field starts at the cell's lower-left corner and is then offset by its layout
			// fractions of the cell size; a vecName.x of 0.3 on a cell 4 wide puts the text 1.2
			// right of the left edge, with z taken straight from vecName.z.
			clone.transform.Translate( -listBase[ cnt ].transform.localScale.x / 2, -listBase[ cnt ].transform.localScale.y / 2, 0.0f);
			x = listBase[ cnt ].transform.localScale.x * parentBase.vecName.x;
			y = listBase[ cnt ].transform.localScale.y * parentBase.vecName.y;
			clone.transform.Translate(x, y, parentBase.vecName.z);
			clone.layer = 2;
			clone.transform.parent = listParent.transform;
			listName.Add(clone);
		
			// Levels are shown as plain numbers converted with ToString.
			sample = data.level.ToString();
			clone = GUI3DTextBase.Instantiate(0, sample, size, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, funcText, baseTextMaterial);
			clone.transform.position = listBase[ cnt ].transform.position;
			clone.transform.Translate( -listBase[ cnt ].transform.localScale.x / 2, -listBase[ cnt ].transform.localScale.y / 2, 0.0f);
			x = listBase[ cnt ].transform.localScale.x * parentBase.vecFarmLevel.x;
			y = listBase[ cnt ].transform.localScale.y * parentBase.vecFarmLevel.y;
			clone.transform.Translate(x, y, parentBase.vecFarmLevel.z);
			clone.layer = 2;
			clone.transform.parent = listParent.transform;
			listLevel.Add(clone);

			sample = data.marriageLevel.ToString();
			clone = GUI3DTextBase.Instantiate(0, sample, size, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, funcText, baseTextMaterial);
			clone.transform.position = listBase[ cnt ].transform.position;
			clone.transform.Translate( -listBase[ cnt ].transform.localScale.x / 2, -listBase[ cnt ].transform.localScale.y / 2, 0.0f);
			x = listBase[ cnt ].transform.localScale.x * parentBase.vecMarriageLevel.x;
			y = listBase[ cnt ].transform.localScale.y * parentBase.vecMarriageLevel.y;
			clone.transform.Translate(x, y, parentBase.vecMarriageLevel.z);
			clone.layer = 2;
			clone.transform.parent = listParent.transform;
			listKLevel.Add(clone);

			// The relationship and last-login fields show fixed text here, not values from the
			// user data.
			sample = "--";
			clone = GUI3DTextBase.Instantiate(0, sample, size, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black , funcText, baseTextMaterial);
			clone.transform.position = listBase[ cnt ].transform.position;
			clone.transform.Translate( -listBase[ cnt ].transform.localScale.x / 2, -listBase[ cnt ].transform.localScale.y / 2, 0.0f);
			x = listBase[ cnt ].transform.localScale.x * parentBase.vecFriendShip.x;
			y = listBase[ cnt ].transform.localScale.y * parentBase.vecFriendShip.y;
			clone.transform.Translate(x, y, parentBase.vecFriendShip.z);
			clone.layer = 2;
			clone.transform.parent = listParent.transform;
			listWishType.Add(clone);

			sample = "0分前";
			clone = GUI3DTextBase.Instantiate(0, sample, size, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, funcText, baseTextMaterial);
			clone.transform.position = listBase[ cnt ].transform.position;
			clone.transform.Translate( -listBase[ cnt ].transform.localScale.x / 2, -listBase[ cnt ].transform.localScale.y / 2, 0.0f);
			x = listBase[ cnt ].transform.localScale.x * parentBase.vecTime.x;
			y = listBase[ cnt ].transform.localScale.y * parentBase.vecTime.y;
			clone.transform.Translate(x, y, parentBase.vecTime.z);
			clone.layer = 2;
			clone.transform.parent = listParent.transform;
			listLastLogin.Add(clone);


			// ここから顔写真
			// 1:2で製作すること
			rectUV = new Rect[ 1 ];
			numArray = new int[ 1 ] { 14 };
			rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
			// Face background from atlas entry 14, tinted by the user's sex; renderer.material
			// gives this object its own material copy, so the tint does not spread to the shared
			// baseMaterial.
			clone = GUI3DTextureBase.Instantiate(0, size, rectUV, textureImagePaths[ numArray[ 0 ]], baseMaterial, appdata.m_ScaleGUI, func);
			clone.transform.position = listBase[ cnt ].transform.position;
			clone.transform.Translate( -listBase[ cnt ].transform.localScale.x / 2, -listBase[ cnt ].transform.localScale.y / 2, 0.0f);
			x = listBase[ cnt ].transform.localScale.x * parentBase.vecFaceBG.x;
			y = listBase[ cnt ].transform.localScale.y * parentBase.vecFaceBG.y;
			clone.transform.Translate(x, y, parentBase.vecFaceBG.z);
			clone.transform.parent = listParent.transform;
			clone.layer = 2;
			clone.renderer.material.color = CommonFunc.Instance().getSexBGColor(data.sex);
			listFaceBG.Add(clone);

			// 他のユーザーの顔写真はテンプレを使う
			if (data.userId != userdata.m_user.id)
			{
				string template = "Image/avatar/ava/tuto_S_0";
				if (data.sex == SexEnum.Woman)
					template = "Image/avatar/ava/tuto_S_1";
				
				rectUV = new Rect[ 1 ];
				numArray = new int[ 1 ] { 14 };
				rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
				clone = GUI3DTextureBase.Instantiate(0, size, rectUV, textureImagePaths[ numArray[ 0 ]], baseMaterial, appdata.m_ScaleGUI, func);
				clone.GetComponent<GUI3DTextureBase>().ChangeMaterialTexture((Texture2D)Resources.Load(template));
			}
			else
			{

				rectUV = new Rect[ 1 ];
				numArray = new int[ 1 ] { 14 };
				rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
				clone = GUI3DTextureBase.Instantiate(0, size, rectUV, textureImagePaths[ numArray[ 0 ]], baseMaterial, appdata.m_ScaleGUI, func);
				
				clone.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(data.userId, data.wearAvatar.hash, TextureSizeKind.S);
			}
			// The face copies the size and position of the face background at the same index,
			// taking only its z offset from vecFace.
			clone.transform.localScale = new Vector3(listFaceBG[ cnt ].transform.localScale.x, listFaceBG[ cnt ].transform.localScale.y, 1.0f);		// 顔のサイズ調整
			clone.transform.position = listFaceBG[ cnt ].transform.position;
			clone.transform.Translate(0.0f, 0.0f, parentBase.vecFace.z);								// ひとまず同じ座標へ
			clone.layer = 2;
			clone.isStatic = true;
			clone.transform.parent = listParent.transform;
			listFace.Add(clone);


			// 夫婦マーク
			rectUV = new Rect[ 2 ];
			// The mark has two frames, entries 16 then 15; it is hidden when coupleIdx is -1 but
			// still added, so listMarriage stays aligned with the other lists.
			numArray = new int[ 2 ] { 16, 15 };
			rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, numArray );
			clone = GUI3DTextureBase.Instantiate(0, size, rectUV, textureImagePaths[ numArray[ 0 ]], baseMaterial, appdata.m_ScaleGUI, func);
			clone.transform.position = listBase[ cnt ].transform.position;
			clone.transform.Translate( -listBase[ cnt ].transform.localScale.x / 2, -listBase[ cnt ].transform.localScale.y / 2, 0.0f);
			x = listBase[ cnt ].transform.localScale.x * parentBase.vecCoupleMark.x;
			y = listBase[ cnt ].transform.localScale.y * parentBase.vecCoupleMark.y;
			clone.transform.Translate(x, y, parentBase.vecCoupleMark.z);
			clone.transform.localScale = new Vector3(clone.transform.localScale.x * 0.8f,clone.transform.localScale.y * 0.8f,clone.transform.localScale.z);
			clone.layer = 2;
			clone.transform.parent = listParent.transform;
			if (data.coupleIdx == -1)
				clone.SetActive(false);
			listMarriage.Add(clone);


			cnt++;
		}
		
		// 文章関係
		sample = string.Empty;
		if (appdata.m_appPlaza.Count <= 0)
			sample = string.Empty;
		// An empty userList shows the no-match message in the scroll area; otherwise the text is
		// cleared.
		if (userList.Count <= 0)
		{
			sample = "検索条件に当てはまるユーザーがいませんでした。\n「検索条件ボタン」から別の条件を選ぶ事ができます。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(sample);
		// ここまで文章関係

		// ここからスクロール作業
		// スクロールバー下にいなかったらスクロールバーを消す
		scrollBtmTrans = 0.0f;
		if (listBase.Count > 0)
		{
			// Overflow height is rows times cell height minus the area height; 5 users in 2
			// columns make ceil(2.5) = 3 rows, and with a 0.2 cell and a 0.5 area that gives 0.1.
			scrollBtmTrans = listBase[ 0 ].transform.localScale.y * (float)System.Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
			if (scrollBtmTrans < 0.0f)
				scrollBtmTrans = 0.0f;
		}
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;
			
		// スクロールのボーダーマーク
		scrollUpMarkList.SetActive(false);
		
		if (listBase.Count > 0)
		{
			// The down mark hides while the last cell's bottom edge, raised by 30% of a cell
			// height, is still at or above the area's bottom; with a bottom at -1.0 and cells 0.2
			// tall, it hides until that edge drops below -1.06.
			if (dragLmtBottom <= listBase[ listBase.Count - 1 ].transform.position.y - listBase[ listBase.Count - 1 ].transform.localScale.y / 2 + listBase[ listBase.Count - 1 ].transform.localScale.y * 0.3f)
			{
				scrollDownMarkList.SetActive(false);
			}
			else
			{
				scrollDownMarkList.SetActive(true);
			}
		}
		else
		{
			scrollDownMarkList.SetActive(false);
		}

		scrollBarList.SetActive(false);
		if (listBase.Count > 0)
		{
			// The scroll bar appears as soon as the last cell's bottom edge reaches below the
			// area's bottom at all; the up mark is always hidden after a rebuild.
			if (dragLmtBottom > listBase[ listBase.Count - 1 ].transform.position.y - listBase[ listBase.Count - 1 ].transform.localScale.y / 2)
			{
				scrollBarList.SetActive(true);
			}
		}

		// Also turns off the app-wide load mask, then lets Unity unload assets that are no longer
		// referenced.
		CommonFunc.Instance().loadScreenIndicator(false);
		AppManager.GetAppManager().loadMaskActive(false);

		Resources.UnloadUnusedAssets();
	}
	
	
	// ボタン押し込み系
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Shows the second rect of the button's pair, the pressed frame.
		gui.ChangeTexture(1);
	}

	public void OnBtnUp(GUI3DTextureBase gui)
	{
		// Release and pointer exit both return the button to its first, normal frame.
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}

	void Update()
	{
		// Only runs while the cursor exists and is flipped, which step 105 sets; temp counts down
		// once per frame and, once it is 0, every such frame sets the cursor active.
		if(tutoCursor && tutoCursor.GetComponent<SsSprite>().hFlip)
		{
			if(temp > 0)
			{
				temp--;
			}
			if(temp == 0)
			{
				tutoCursor.SetActive(true);
			}
		}
	}
	
	//リストを検索結果で表示する(ゴールドでの検索を終了し、リストを表示したところのチュートリアルを実行する)
	public void setTutoFriendEntry010(List<SimpleUserData> listData)
	{
		// Takes the caller's list as the page data, rebuilds the page, then hides the cursor that
		// InitView had shown.
		userList = listData;
		setList();
		tutoCursor.SetActive(false);
	}
	
	//検索ボタンがターゲットになる
	public void setTutoFriendEntry020(TutorialFriendEntry.Scene nextTutoScene)
	{
		// Points at the search button's lower-right corner and lifts its curtain so it can be
		// pressed.
		tutoCursor.transform.position = entryBtn.transform.position;
		tutoCursor.transform.Translate( entryBtn.transform.localScale.x/2 , -entryBtn.transform.localScale.y / 2, 0.0f);
		tutoCursor.SetActive(true);
		entryBtnCur.SetActive(false);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		func.onDown = OnBtnDown;
		func.onUp = OnBtnUp;
		func.onExit = OnBtnExit;
		// Tapping search plays the tap sound, advances the tutorial to nextTutoScene, hides the
		// cursor and puts the curtain back.
		func.onUpAsButton = 
					(g) => { 
					CommonFunc.Instance().loadScreenIndicator(false);
					g.ChangeTexture(0);
					SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
					
					parentBase.tutorialFriendEntry.scene = nextTutoScene;
					tutoCursor.SetActive(false);
					entryBtnCur.SetActive(true);
				};
		
		// Replaces the handlers the search button got from InitView with this set.
		entryBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	//リストを検索結果で「性別 男　未婚」に設定する(最後に出てきたリストを押して、フレンド申請のチュートリアルを実行するための準備処理)
	public void setTutoFriendEntry060(List<SimpleUserData> listData)
	{
		// Marks search flag 2 before the rebuild with the caller's list.
		userList = listData;
		searchAKinds[2] = true;
		setList();
	}
	
	// 最後に出てきたリストを押して、フレンド申請のチュートリアルを実行する
	public void setTutoFriendEntry070(TutorialFriendEntry.Scene nextTutoScene)
	{
		// Needs at least one row from setList, since the cursor goes to the lower-right corner of
		// listBase[0].
		tutoCursor.transform.position = listBase[0].transform.position;
		tutoCursor.transform.Translate(listBase[0].transform.localScale.x/2 , -listBase[0].transform.localScale.y / 2, -0.0002f);
		tutoCursor.SetActive(true);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		func.onDown = null;
		func.onUp = null;
		func.onExit = null;
		func.onUpAsButton = null;
		// An all-null handler set leaves the search button with no reaction for this step.
		entryBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		func2.onDown = OnBtnDown;
		func2.onUp = OnBtnUp;
		func2.onExit = OnBtnExit;
		// Tapping the first row advances the scene, builds a UserStatus from userList[0] and opens
		// the friend popup in Search state.
		func2.onUpAsButton = 
					(g) => {
					CommonFunc.Instance().loadScreenIndicator(false);
					g.ChangeTexture(0);
					SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
					parentBase.tutorialFriendEntry.scene = nextTutoScene;
					
					UserStatus us = new UserStatus();
					us.setId(userList[0].userId);
					us.setName(userList[0].name);
					us.setSex(userList[0].sex);
					
					parentBase.tutoFriendListPopup.SetUserStatus(us);
					parentBase.tutoFriendListPopup.SetState(TutoFriendListPopup.State.Search);
					parentBase.tutoFriendListPopup.setActive(true);
					parentBase.tutoFriendListPopup.Rise();
					// Hands the popup the first cell and each of its fields, along with the same
					// layout fractions setList used to place them.
					parentBase.tutoFriendListPopup.SetObject(listBase[0], 0.5f, 0.80f, listBase[0].transform.position.z);
					parentBase.tutoFriendListPopup.SetSubObject(listName[0], parentBase.vecName.x, parentBase.vecName.y, listName[0].transform.position.z);
					parentBase.tutoFriendListPopup.SetSubObject(listLevel[0], parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, listLevel[0].transform.position.z);
					parentBase.tutoFriendListPopup.SetSubObject(listKLevel[0], parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y, listKLevel[0].transform.position.z);
					parentBase.tutoFriendListPopup.SetSubObject(listWishType[0], parentBase.vecFriendShip.x, parentBase.vecFriendShip.y, listWishType[0].transform.position.z);
					parentBase.tutoFriendListPopup.SetSubObject(listLastLogin[0], parentBase.vecTime.x, parentBase.vecTime.y, listLastLogin[0].transform.position.z);
					parentBase.tutoFriendListPopup.SetSubObject(listFaceBG[0], parentBase.vecFaceBG.x, parentBase.vecFaceBG.y, listFaceBG[0].transform.position.z);
					parentBase.tutoFriendListPopup.SetSubObject(listFace[0], parentBase.vecFace.x, parentBase.vecFace.y, listFace[0].transform.position.z);
					parentBase.tutoFriendListPopup.SetSubObject(listMarriage[0], parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y, listMarriage[0].transform.position.z);
					tutoCursor.SetActive(false);
				};
		
		// Only the first row gets this action; the other rows keep the null handlers from setList.
		listBase[0].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func2);
	}
	
	public void setTutoFriendEntry105(TutorialFriendEntry.Scene nextTutoScene)
	{
		// Aims at the back button's lower-left corner and mirrors the arrow; the cursor is not
		// activated here, and Update turns it back on once temp reaches 0, two frames later.
		tutoCursor.transform.position = backBtn.transform.position;
		tutoCursor.transform.Translate( -backBtn.transform.localScale.x / 2 , -backBtn.transform.localScale.y / 2 ,0.0f);
		tutoCursor.GetComponent<SsSprite>().hFlip = true;
		temp = 2;
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		func.onDown = null;
		func.onUp = null;
		func.onExit = null;
		func.onUpAsButton = null;
		// Removes the first row's tap action so the popup cannot be opened again.
		listBase[0].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
		
		// Lifts the back button's curtain; its new tap action advances the scene, hides the cursor
		// and puts the curtain back.
		backBtnCur.SetActive(false);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		func2.onDown = OnBtnDown;
		func2.onUp = OnBtnUp;
		func2.onExit = OnBtnExit;
		func2.onUpAsButton = 
					(g) => {
					CommonFunc.Instance().loadScreenIndicator(false);
					g.ChangeTexture(0);
					SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
					
					parentBase.tutorialFriendEntry.scene = nextTutoScene;
					tutoCursor.SetActive(false);
					backBtnCur.SetActive(true);
				};
		
		backBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func2);
		
		// Clears the search flag that step 060 set.
		searchAKinds[2] = false;
	}
}
