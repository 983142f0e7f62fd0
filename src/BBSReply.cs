/*
 * Shows one bulletin-board topic and its replies as a scrollable list of 3D GUI objects, with the
 * board owner's avatar and greeting above it, and lets the user post a reply through the on-screen
 * keyboard. A parent BBSBase creates the component with Instantiate, which runs Init and leaves it
 * hidden. The caller then passes the topic and owner data with setInfo, and setActive(true) builds
 * the fixed frame in InitView. Setting scene to SetList makes Update send a board.topic request,
 * and getRequestReplyList fills BBSInfo, BBSInfoList and bbListUser before setBtn and setList
 * build the rows. Dragging and inertia move listParent, and reaching the bottom while the server
 * reports more entries triggers a paged reload through SetAddList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;

/// <summary>
/// Other screens are reached only through parentBase: shortMenu, bbsMain, bbsDefineText,
/// bbsGreeting, bbsReplyListPop and marriageLevelUpPop.
/// </summary>
public class BBSReply : MonoBehaviour
{
	//BBSのコメントのフォントサイズ
	public const int commentFontSize = 44;

	//スクロール背景：コンポーネント、プレハブ、色
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	/// <summary>
	/// Starts as a fraction of the screen rect; Init multiplies it in place into screen units, so a
	/// second Init call would scale the already-scaled value again.
	/// </summary>
	public float scrollBGWidth = 0.6356f;
	public float scrollBGHeight = 0.7363f;

	//アイコン背景：コンポーネント、プレハブ、色
	public List<GameObject> avatarBGs;
	public GameObject parentAvatarBG;
	public Material matAvatarBG;
	/// <summary>
	/// Base sizes that Init multiplies by m_ScaleGUI; InitView later rescales the first avatar
	/// frame from the background width, so only their ratio survives there.
	/// </summary>
	public float avatarBGWidth = 156;
	public float avatarBGHeight = 175;

	//遷移種類
	public bool maskFlag;
	/// <summary>
	/// States of the loop in Update: SetList and SetAddList send a request and move to SetListWait,
	/// which waits for ApiRequest's response flag, then UpdateMsk hides the load mask, and Update
	/// is the idle state that handles the keyboard, inertia and the scroll bar.
	/// </summary>
	public enum Scene
	{
		SetList,
		SetAddList,
		SetListWait,
		UpdateMsk,
		Update,
	}
	public Scene scene;

	//movie37の種類と配置
	public enum BtnId{
		Write,
		Greeting,
		Reply,
	}
	public BtnId btnId;
	//いったんボタンに登録して遷移を簡単にする用
	public GameObject nullObj;

	//書き込み内容のテンポラリ
	public string tempComment;
	
	//キーボードの情報
	private TouchScreenKeyboard keyBoard;//追加
	/// <summary>
	/// True while a keyboard opened here is up; OnWrite and OnEdit do nothing while it is set, and
	/// Update polls keyBoard only while it is set.
	/// </summary>
	private bool iskBoard;//追加

	//スクロールの挙動に使う
	public float initTouchPos = 0;
	public bool isInitTap = true;
    public float impact = 0;
    public bool isImpact = false;

    //次の画面に表示する
    public bool addReadLogFlag = false;
    public float scrollBtmTrans = 0;
    public bool initCreateFlag = true;
    public Vector3 scrollBarInitPos = new Vector3();

	//モード時に使用する画像のパス
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs ;
	public Material baseMaterial;
	public Material baseTextMaterial;

	//書き込み先掲示板
	public BoardTopicInfo BBSInfo;
	//BBSのコメントリスト情報
	public List<BoardTopicReplyInfo> BBSInfoList;
	public List<OtherUserData> bbListUser;

	//相手のユーザ情報
	public int ouid;
	public string OUserComment;
	public UserStatus userStatus;
	public UserWearAvatar wearAvatar;
	public bool reportFlag = false;//通報が表示されてるか

	//テクスチャ回収
	public List<RecycleTexture> recycleTexList;

	//リストの追加かどうか
	public bool listAddFlag = false;
	//友達の掲示板かどうか
	public bool isFriendFlag = false;
	/// <summary>
	/// topicIdx is sent as the "topic" parameter of every board request; tuid is only passed on to
	/// the fixed-phrase screen.
	/// </summary>
	public int topicIdx = 0;
	public int tuid = 0;


	//操作モード
	public BBSBase parentBase{
		get;
		private set;
	}
	public GameObject GUI{
		get;
		private set;
	}
	public GameObject background{
		get;
		private set;
	}
	public GameObject bbsBtn{//掲示板一覧へ戻るボタン
		get;
		private set;
	}
	public GameObject updateBtn{//更新ボタン
		get;
		private set;
	}
	public GameObject reportBtn{//通報ボタン
		get;
		private set;
	}
	public GameObject writeBtn{//書き込むボタン
		get;
		private set;
	}
	public GameObject fixedPhraseBtn{//定型文ボタン
		get;
		private set;
	}
	public GameObject scrollBarList{//ボタンの位置
		get;
		private set;
	}
	public GameObject scrollUpMarkList{//上の▼
		get;
		private set;
	}
	public GameObject scrollDownMarkList{//下の▼
		get;
		private set;
	}
	public GameObject comment{//挨拶文
		get;
		private set;
	}
	public GameObject commentContinue{//まだテキストがあれば表示
		get;
		private set;
	}
	public GameObject balloonBtn{//ふきだしボタン
		get;
		private set;
	}
	public GameObject greetingBtn{//ここの代わりのmovie
		get;
		private set;
	}
	public GameObject avatar{//ここの代わりのmovie
		get;
		private set;
	}
	public GameObject avatarObjBG{//アバター表示オブジェ
		get;
		private set;
	}
	public GameObject avatarObjFT{//アバター表示オブジェ
		get;
		private set;
	}
	public GameObject plate{//ここの代わりのmovie
		get;
		private set;
	}
	public GameObject plateName{//ここの代わりのmovie
		get;
		private set;
	}

	//リスト内生成
	public GameObject listParent{
		get;
		private set;
	}
	/// <summary>
	/// Row backgrounds in display order, topic first; its count and its first element's height
	/// drive row placement, the scroll range and the paging loop, while the other lists only
	/// collect the objects added alongside.
	/// </summary>
	public List<GameObject> listBase{
		get;
		private set;
	}
	public List<GameObject> face{
		get;
		private set;
	}
	public List<GameObject> nameText{
		get;
		private set;
	}
	public List<GameObject> timeText{
		get;
		private set;
	}
	public List<GameObject> commentText{
		get;
		private set;
	}
	public List<GameObject> reportList{
		get;
		private set;
	}
	public List<GameObject> faceBG{
		get;
		private set;
	}
	public List<GameObject> replyObjList{
		get;
		private set;
	}
	public List<GameObject> replyNumList{
		get;
		private set;
	}
	public List<GameObject> goodObjList{
		get;
		private set;
	}
	public List<GameObject> goodNumList{
		get;
		private set;
	}
	public GameObject explainListText{//[音]XXXさんのタイムライン
		get;
		private set;
	}

	//スクロール操作
	public bool isDraged{
		get;
		private set;
	}
	/// <summary>
	/// Local y of listParent: 0 shows the list from its top and scrollBtmTrans shows it scrolled
	/// fully to the bottom.
	/// </summary>
	public float moveY{
		get;
		private set;
	}
	public float pastY{
		get;
		private set;
	}
	/// <summary>
	/// World y of the top and bottom edges of the scroll window, set in setList and compared with
	/// row edges when clamping a drag.
	/// </summary>
	public float dragLmtTop{
		get;
		private set;
	}
	public float dragLmtBottom{
		get;
		private set;
	}
	public float nowY{
		get;
		private set;
	}

	//カーテン
	public GameObject CurtainDefault{
		get;
		private set;
	}

	/// <summary>
	/// Creates the object under the parent's GUI transform and runs Init, so the returned component
	/// starts inactive with no view built.
	/// </summary>
	public static BBSReply Instantiate(BBSBase parent)
	{
		GameObject obj = new GameObject("BBSReply");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<BBSReply>();
		obj.GetComponent<BBSReply>().Init(parent);
		return obj.GetComponent<BBSReply>();
	}

	/// <summary>
	/// Prepares empty lists, scaled sizes and the two frame materials; no GUI objects exist until
	/// setActive(true) calls InitView.
	/// </summary>
	public void Init(BBSBase parent)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		//スクロール背景
		scrollBGWidth *= gameData.m_screenRect.width;
		// For example, a height factor of 0.7363 on a 1920-unit screen becomes about 1413.7.
		scrollBGHeight *= gameData.m_screenRect.height;
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1f);

		//アイコン背景
		avatarBGWidth *= gameData.m_ScaleGUI;
		avatarBGHeight *= gameData.m_ScaleGUI;
		avatarBGs = new List<GameObject>();
		matAvatarBG = CommonFunc.Instance().createMaterial(1f);

		// Update is the idle state, so nothing is requested until a caller sets scene to SetList.
		scene = Scene.Update;
		addReadLogFlag = false;
		reportFlag = false;
		parentBase = parent;
		isFriendFlag = false;

		listBase = new List<GameObject>();
		nameText = new List<GameObject>();
		timeText = new List<GameObject>();
		commentText = new List<GameObject>();
		reportList = new List<GameObject>();
		face = new List<GameObject>();
		faceBG = new List<GameObject>();
		replyObjList = new List<GameObject>();
		replyNumList = new List<GameObject>();
		goodObjList = new List<GameObject>();
		goodNumList = new List<GameObject>();
		BBSInfoList = new List<BoardTopicReplyInfo>();
		bbListUser = new List<OtherUserData>();

		OUserComment = string.Empty;
		userStatus = new UserStatus();
		wearAvatar = new UserWearAvatar();
		wearAvatar.itemIds = new List<int>();
		wearAvatar.seriesIds = new List<int>();
		scrollBarInitPos = new Vector3();
		BBSInfo = new BoardTopicInfo();
		recycleTexList = new List<RecycleTexture>();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Releases the atlas and both shared materials, then runs the same teardown as hiding the
	/// screen.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Hiding destroys the atlas, both materials and the GUI tree with every row under it, so each
	/// later show rebuilds the whole view through InitView; showing also unloads assets that are no
	/// longer referenced.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(GUI);
			Destroy(CurtainDefault);
			parentBase.shortMenu.shortMenuActive(true, false);
		}else{
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}

	/// <summary>
	/// Builds the fixed frame of the screen in an order the placement depends on: atlas and
	/// materials first, then the background whose scale and z every later object is measured from,
	/// then the avatar, curtain, scroll window, scroll markers, bar, name plate, greeting text,
	/// buttons and the empty-list message.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		gameData.m_naviKind = NaviKind.BBSOwn;
		// The navigation kind starts as own board and switches to the friend kind whenever the
		// selected user is not the logged-in user.
		if(userData.m_user.id != gameData.m_selectUserId){
			gameData.m_naviKind = NaviKind.BBSFriend;
		}

		GUIDefine.OnMouseDelegate<GUI3DTextBase> textFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = Vector3.zero;
		float x, y;

		//親オブジェ
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		listParent = new GameObject("List3D");
		listParent.transform.parent = GUI.transform;
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		parentAvatarBG = new GameObject("parentAvatarBG");
		parentAvatarBG.transform.parent = GUI.transform;
		initCreateFlag = false;

		//テクスチャをまとめる
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_006",
			"Image/null",
			"Image/null",
			"Image/GUI/Button/button_055_0",
			"Image/GUI/Button/button_055_1",
			"Image/null",
			"Image/null",
			"Image/GUI/Button/button_056_0",
			"Image/GUI/Button/button_056_1",
			"Image/GUI/Button/button_091_0",
			"Image/GUI/Button/button_091_1",
			"Image/GUI/Button/button_264_0",
			"Image/GUI/Button/button_264_1",
			"Image/GUI/Button/button_115_0",
			"Image/GUI/Button/button_115_1",
			"Image/GUI/Parts/parts_015_0",
			"Image/GUI/Parts/parts_015_0",
			"Image/GUI/Parts/parts_017",
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			"Image/null",
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Parts/parts_045_0",
			"Image/GUI/Parts/parts_045_2",
			"Image/null",
			"Image/GUI/Parts/parts_143_0",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Button/button_166_0",
			"Image/GUI/Button/button_166_1",
			"Image/GUI/Icon/icon_029_1",
			"Image/GUI/Icon/icon_029_0",
			"Image/GUI/Icon/icon_030_1",
			"Image/GUI/Icon/icon_030_0",
			"Image/GUI/Parts/parts_015_1",
			"Image/GUI/Parts/parts_015_1",
		};
		// Loads every path, packs them into one atlas of at most 4096 pixels with 1 pixel of
		// padding, then drops the source references and forces a collection so the loaded textures
		// can be released; paths listed twice are loaded twice.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		System.GC.Collect();

		//背景
		background = createTexObj(0, new int[]{0}, new Vector3(0f, 0f, 10f), texFunc);
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here baseMaterial is the material the background renderer shares, and createTexObj
		// passes this one to every later texture object.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		nullObj = GUI3DTextBase.Instantiate(0, string.Empty, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, textFunc, null);
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//アイコン背景
		AppTextureData texData = AppFunc.Instance().getTextureData();
		CommonFunc.Instance().setOnePlanePopWindow(texData.scrollPath["parts_014"], texData.scrollTexture["parts_014"], avatarBGWidth, avatarBGHeight, 0, avatarBGs, parentAvatarBG, gameData.m_ScaleGUI, matAvatarBG, FilterMode.Point, false, texFunc);
		parentAvatarBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0551f, 0.3791f, background.transform.position.z));
		// Makes the avatar frame 0.2471 of the background width while keeping its own aspect: with
		// a background 1000 wide, the frame becomes 247.1 wide and 247.1 × 175 / 156 ≈ 277.2 tall.
		float scale = background.transform.localScale.x * 0.2471f / avatarBGWidth;
		avatarBGs[0].transform.localScale = new Vector3(avatarBGWidth * scale, avatarBGHeight * scale, avatarBGs[0].transform.localScale.z);
		parentAvatarBG.transform.Translate(0f, 0f, 10f);
		// Offsets by half the frame width and half of 0.4655 of the background height from the
		// point set above.
		x = avatarBGs[0].transform.localScale.x * 0.5f;
		y = background.transform.localScale.y * 0.4655f * 0.5f;
		parentAvatarBG.transform.Translate(x, y, 0f);

		//アバター
		avatar = createTexObj(0, new int[]{2}, pos, texFunc);
		avatar.transform.localScale = avatarBGs[0].transform.localScale;
		avatar.transform.position = parentAvatarBG.transform.position;
		// Relative to the avatar frame, the back items sit at z -0.00005, the avatar at -0.0001
		// and the front items at -0.00015, which stacks back items, avatar and front items in that
		// order.
		avatar.transform.Translate(0f, 0f, -0.0001f);
		avatar.layer = 2;
		avatar.transform.parent = GUI.transform;

		avatarObjBG = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/AvatarObject"));
		avatarObjBG.GetComponent<SsSprite>().Animation = null;
		avatarObjBG.transform.localScale = new Vector3(gameData.m_ScaleGUI * 0.335f, gameData.m_ScaleGUI * 0.335f, 1f);
		avatarObjBG.transform.position = avatar.transform.position;
		avatarObjBG.transform.Translate(0f, 0f, 5e-05f);
		avatarObjBG.layer = 2;
		avatarObjBG.transform.parent = GUI.transform;

		avatarObjFT = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/AvatarObject"));
		avatarObjFT.GetComponent<SsSprite>().Animation = null;
		avatarObjFT.transform.localScale = new Vector3(gameData.m_ScaleGUI * 0.335f, gameData.m_ScaleGUI * 0.335f, 1f);
		avatarObjFT.transform.position = avatar.transform.position;
		avatarObjFT.transform.Translate(0f, 0f, -5e-05f);
		avatarObjFT.layer = 2;
		avatarObjFT.transform.parent = GUI.transform;

		//カーテン
		CurtainDefault = createTexObj(0, new int[]{22}, Vector3.zero, texFunc);
		// The curtain is placed far forward at z -9.5 and is shown only while the keyboard is
		// open.
		CurtainDefault.transform.Translate(0f, 0f, -9.5f);
		CurtainDefault.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault.transform.parent = GUI.transform;
		CurtainDefault.SetActive(false);

		//スクロール背景
		texFunc.onDown = OnListDown;
		texFunc.onDrag = OnListDrag;
		texFunc.onUp = OnListUp;
		CommonFunc.Instance().setOnePlanePopWindow(texData.scrollPath["parts_056"], texData.scrollTexture["parts_056"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, gameData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, texFunc);
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3133f, 0.1083f, background.transform.position.z));
		parentScrollBG.transform.Translate(0f, 0f, 5f);
		parentScrollBG.transform.Translate(scrollBGWidth / 2f, scrollBGHeight / 2f, 0f);
		texFunc.onDown = null;
		texFunc.onDrag = null;
		texFunc.onUp = null;

		//上の▼
		scrollUpMarkList = createTexObj(0, new int[]{18}, pos, texFunc);
		scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Moves the up marker from the window's centre to its top inside edge; the down marker
		// below mirrors this at the bottom edge.
		scrollUpMarkList.transform.Translate(0f, scrollBGHeight / 2f - scrollUpMarkList.transform.localScale.y / 2f, -0.0001f);
		scrollUpMarkList.layer = 2;
		scrollUpMarkList.transform.parent = GUI.transform;
		scrollUpMarkList.SetActive(false);

		//下の▼
		scrollDownMarkList = createTexObj(0, new int[]{19}, pos, texFunc);
		scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		scrollDownMarkList.transform.Translate(0f, -scrollBGHeight / 2f + scrollDownMarkList.transform.localScale.y / 2f, -0.0001f);
		scrollDownMarkList.layer = 2;
		scrollDownMarkList.transform.parent = GUI.transform;
		scrollDownMarkList.SetActive(false);

		//スクロールバー
		scrollBarList = createTexObj(0, new int[]{27}, pos, texFunc);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// The bar starts at the window's top-right corner, and Update moves it down from the
		// position stored next.
		scrollBarList.transform.Translate(scrollBGWidth / 2f, scrollBGHeight / 2f, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);
		scrollBarInitPos = scrollBarList.transform.position;

		//名前プレート
		plate = createTexObj(0, new int[]{26}, pos, texFunc);
		plate.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, 1f, background.transform.position.z));
		plate.transform.Translate(plate.transform.localScale.x / 2f, -plate.transform.localScale.y / 2f, -0.0001f);
		plate.layer = 2;
		plate.transform.parent = GUI.transform;

		plateName = GUI3DTextBase.Instantiate(0, string.Empty, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 50, Color.black, textFunc, baseTextMaterial);
		plateName.transform.position = plate.transform.position;
		plateName.transform.Translate(0f, 0f, -0.0001f);
		plateName.layer = 2;
		plateName.transform.parent = GUI.transform;

		// Places later objects just in front of the background; most of them are repositioned
		// right after creation.
		pos = new Vector3(0f, 0f, background.transform.position.z - 0.0001f);

		//挨拶文
		comment = GUI3DTextBase.Instantiate(0, string.Empty, pos, TextAnchor.UpperLeft, TextAlignment.Left, commentFontSize, Color.black, textFunc, baseTextMaterial);
		comment.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0551f, 0.3625f, background.transform.position.z));
		x = background.transform.localScale.x * 0.005f;
		y = -background.transform.localScale.y * 0.015f;
		comment.transform.Translate(x, y, -0.0001f);
		comment.layer = 2;
		comment.transform.parent = GUI.transform;

		commentContinue = GUI3DTextBase.Instantiate(0, "続きを見る", pos, TextAnchor.LowerRight, TextAlignment.Right, 40, Color.black, textFunc, baseTextMaterial);
		commentContinue.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2981f, 0.1083f, background.transform.position.z));
		x = -background.transform.localScale.x * 0.005f;
		y = background.transform.localScale.y * 0.005f;
		commentContinue.transform.Translate(x, y, -0.0001f);
		commentContinue.layer = 2;
		commentContinue.transform.parent = GUI.transform;
		commentContinue.SetActive(false);

		//ボタン
		texFunc.onDown = OnBtnDown;
		texFunc.onUp = OnBtnUp;
		texFunc.onExit = OnBtnExit;

		texFunc.onUpAsButton = OnBBS;
		bbsBtn = createTexObj(0, new int[]{13, 14}, pos, texFunc);
		bbsBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, background.transform.position.z));
		bbsBtn.transform.Translate(-bbsBtn.transform.localScale.x / 2f, -bbsBtn.transform.localScale.y / 2f, -0.0001f);
		bbsBtn.transform.parent = GUI.transform;

		texFunc.onUpAsButton = OnUpdate;
		updateBtn = createTexObj(0, new int[]{3, 4}, pos, texFunc);
		updateBtn.transform.position = plate.transform.position;
		// Puts the update button directly right of the plate with their top edges aligned: x is
		// half the plate plus half the button, y is half the plate minus half the button; the
		// write and fixed-phrase buttons chain off it the same way.
		x = plate.transform.localScale.x / 2f + updateBtn.transform.localScale.x / 2f;
		y = plate.transform.localScale.y / 2f - updateBtn.transform.localScale.y / 2f;
		updateBtn.transform.Translate(x, y, 0f);
		updateBtn.transform.parent = GUI.transform;

		texFunc.onUpAsButton = OnWrite;
		writeBtn = createTexObj(0, new int[]{7, 8}, pos, texFunc);
		writeBtn.transform.position = updateBtn.transform.position;
		x = updateBtn.transform.localScale.x / 2f + writeBtn.transform.localScale.x / 2f;
		y = updateBtn.transform.localScale.y / 2f - writeBtn.transform.localScale.y / 2f;
		writeBtn.transform.Translate(x, y, 0f);
		writeBtn.transform.parent = GUI.transform;
		writeBtn.SetActive(false);

		texFunc.onUpAsButton = OnFixedPhrase;
		fixedPhraseBtn = createTexObj(0, new int[]{28, 29}, pos, texFunc);
		fixedPhraseBtn.transform.position = writeBtn.transform.position;
		x = writeBtn.transform.localScale.x / 2f + fixedPhraseBtn.transform.localScale.x / 2f;
		y = writeBtn.transform.localScale.y / 2f - fixedPhraseBtn.transform.localScale.y / 2f;
		fixedPhraseBtn.transform.Translate(x, y, 0f);
		fixedPhraseBtn.transform.parent = GUI.transform;
		fixedPhraseBtn.SetActive(false);

		texFunc.onUpAsButton = OnGreeting;
		greetingBtn = createTexObj(0, new int[]{11, 12}, pos, texFunc);
		greetingBtn.transform.position = background.transform.position;
		// An invisible hit area of 0.2417 × 0.2479 of the background; it is moved to the
		// background's lower-left corner and then offset by 0.0551 and 0.1125 of the background
		// size to the area's centre.
		greetingBtn.transform.localScale = new Vector3(background.transform.localScale.x * 0.2417f, background.transform.localScale.y * 0.2479f, greetingBtn.transform.localScale.z);
		greetingBtn.transform.Translate(-background.transform.localScale.x / 2f, -background.transform.localScale.y / 2f, -0.0001f);
		x = background.transform.localScale.x * 0.0551f + greetingBtn.transform.localScale.x / 2f;
		y = background.transform.localScale.y * 0.1125f + greetingBtn.transform.localScale.y / 2f;
		greetingBtn.transform.Translate(x, y, 0f);
		greetingBtn.transform.parent = GUI.transform;
		greetingBtn.renderer.enabled = false;

		//リストの説明
		explainListText = GUI3DTextBase.Instantiate(0, string.Empty, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textFunc, baseTextMaterial);
		explainListText.transform.position = parentScrollBG.transform.position;
		// Net offset is 0.15 of the window height below its centre (down half, then up 0.35).
		explainListText.transform.Translate(0f, -scrollBGHeight / 2f, -0.0001f);
		explainListText.transform.Translate(0f, scrollBGHeight * 0.35f, 0f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;
	}

	/// <summary>
	/// Call before scene is set to SetList: the request sends topicIdx, and setList draws the
	/// header from userStatus and wearAvatar.
	/// </summary>
	public void setInfo(int topicIdx, int tuid, int ouid, string OUserComment, UserStatus userStatus, UserWearAvatar wearAvatar, bool isFriendFlag)
	{
		this.topicIdx = topicIdx;
		this.tuid = tuid;
		this.ouid = ouid;
		this.OUserComment = OUserComment;
		this.userStatus = userStatus;
		this.wearAvatar = wearAvatar;
		this.isFriendFlag = isFriendFlag;
	}

	/// <summary>
	/// Stores the full text but shows a shortened one: newlines are removed, and text longer than
	/// 45 characters is cut to 45 plus "…" with the continue label shown, so a 60-character
	/// greeting displays 46 characters; the rest is wrapped to 0.2441 of the background width, and
	/// null shows as empty.
	/// </summary>
	public void setComment(string target)
	{
		OUserComment = target;
		tempComment = target;
		commentContinue.SetActive(false);
		greetingBtn.SetActive(true);

		string text = target;
		if(text == null){
			text = string.Empty;
		}
		text = text.Replace("\n", string.Empty);
		if(text.Length > 45){
			text = text.Remove(45);
			text += "…";
			commentContinue.SetActive(true);
			greetingBtn.SetActive(true);
		}
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, commentFontSize, (int)(background.transform.localScale.x * 0.2441f));
		comment.GetComponent<GUI3DTextBase>().ChangeText(text);
	}

	/// <summary>
	/// Writing is offered on the user's own board, when the selected user id is 0, or on a friend's
	/// board, and withdrawn again when the topic is in one of the three states that addRowTexts
	/// draws as deleted.
	/// </summary>
	public void setBtn()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		writeBtn.SetActive(false);
		fixedPhraseBtn.SetActive(false);
		if(userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0){
			writeBtn.SetActive(true);
			fixedPhraseBtn.SetActive(true);
		}else if(isFriendFlag){
			writeBtn.SetActive(true);
			fixedPhraseBtn.SetActive(true);
		}
		if(BBSInfo.state == BBSStateKind.Manager || BBSInfo.state == BBSStateKind.Owner || BBSInfo.state == BBSStateKind.Author){
			writeBtn.SetActive(false);
			fixedPhraseBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the list rows. With listAddFlag false it clears old rows, resets the scroll, redraws
	/// the owner header and builds the topic row plus every reply; with it true it keeps the
	/// existing rows and scroll position and appends only the replies beyond listBase.Count.
	/// </summary>
	public void setList()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData gameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos;
		Vector3 listPos = Vector3.zero;
		GameObject obj;
		string text;
		float x, y;
		impact = 0f;

		if(!listAddFlag){
			gameData.m_naviKind = NaviKind.BBSReply;

			CommonFunc.Instance().parenrCancelArray(listBase);
			CommonFunc.Instance().parenrCancelArray(face);
			CommonFunc.Instance().parenrCancelArray(nameText);
			CommonFunc.Instance().parenrCancelArray(timeText);
			CommonFunc.Instance().parenrCancelArray(commentText);
			CommonFunc.Instance().parenrCancelArray(reportList);
			CommonFunc.Instance().parenrCancelArray(faceBG);
			CommonFunc.Instance().parenrCancelArray(replyObjList);
			CommonFunc.Instance().parenrCancelArray(replyNumList);
			CommonFunc.Instance().parenrCancelArray(goodObjList);
			CommonFunc.Instance().parenrCancelArray(goodNumList);
			listParent.transform.position = Vector3.zero;
			listParent.transform.localPosition = Vector3.zero;

			//掲示板の持ち主の情報
			tempComment = OUserComment;
			setComment(tempComment);
			avatarBGs[0].renderer.material.color = CommonFunc.Instance().getSexBGColor(userStatus.sex);
			avatar.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(userStatus.id, wearAvatar.hash, TextureSizeKind.M);
			CommonFunc.Instance().setAvatarObject(avatarObjBG, wearAvatar.itemIds, AvatarCategoryEnum.Back);
			CommonFunc.Instance().setAvatarObject(avatarObjFT, wearAvatar.itemIds, AvatarCategoryEnum.Front);
			plateName.GetComponent<GUI3DTextBase>().ChangeText(userStatus.name + "の掲示板");
		}else{
			// Remembers the scroll offset for paging; listParent is then zeroed so new rows are
			// placed against the unscrolled list, and the offset is restored at the end (a full
			// rebuild restores zero, showing the top).
			listPos = listParent.transform.position;
		}
		listParent.transform.position = Vector3.zero;
		pos = new Vector3(0f, 0f, parentScrollBG.transform.position.z - 0.0001f);

		//投稿元の書き込み
		if(!listAddFlag){
			texFunc.onDown = OnListDown;
			texFunc.onDrag = OnListDrag;
			texFunc.onUp = OnListUp;
			obj = createTexObj(0, new int[]{15, 16}, pos, texFunc);
			obj.transform.position = parentScrollBG.transform.position;
			// Aligns the topic row's top edge with the top of the scroll window.
			obj.transform.Translate(0f, scrollBGHeight / 2f - obj.transform.localScale.y / 2f, -0.0001f);
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			obj.transform.parent = listParent.transform;
			listBase.Add(obj);
			GameObject row = obj;
			Transform rowTrans = row.transform;
			texFunc.onDown = null;
			texFunc.onDrag = null;
			texFunc.onUp = null;
			texFunc.onUpAsButton = null;

			addRowTexts(rowTrans, BBSInfo.name, BBSInfo.time, BBSInfo.state, BBSInfo.text, pos, textFunc);

			//アイコン背景
			obj = createTexObj(0, new int[]{17}, pos, texFunc);
			obj.transform.position = rowTrans.position;
			obj.transform.Translate(-rowTrans.localScale.x / 2f, -rowTrans.localScale.y / 2f, 0f);
			// The icon frame sits at 3.53% of the row width and 11.57% of its height from the
			// row's lower-left corner, then grows by 5%.
			x = rowTrans.localScale.x * 0.0353f + obj.transform.localScale.x / 2f;
			y = rowTrans.localScale.y * 0.1157f + obj.transform.localScale.y / 2f;
			obj.transform.Translate(x, y, -2e-05f);
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * 1.05f, obj.transform.localScale.y * 1.05f, obj.transform.localScale.z);
			obj.transform.parent = listParent.transform;
			obj.layer = 2;
			faceBG.Add(obj);
			GameObject faceBase = obj;

			// If the author is not in bbListUser, the row gets no avatar icon and keeps its
			// default texture.
			foreach(OtherUserData user in bbListUser){
				if(user.userId == BBSInfo.writeUserId){
					setRowUser(row, faceBase, user, 0, pos, texFunc);
					break;
				}
			}

			//返信数
			obj = createTexObj(0, new int[]{30, 31}, pos, texFunc);
			setRowPosition(obj, rowTrans, 0.7104f, 0.1846f);
			obj.transform.parent = listParent.transform;
			obj.layer = 2;
			replyObjList.Add(obj);

			obj = GUI3DTextBase.Instantiate(0, BBSInfo.replyNum.ToString(), pos, TextAnchor.MiddleLeft, TextAlignment.Left, 52, Color.black, textFunc, baseTextMaterial);
			setRowPosition(obj, rowTrans, 0.7454f, 0.1846f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			replyNumList.Add(obj);
			// Counts of zero or below hide both the icon and the number.
			if(BBSInfo.replyNum <= 0){
				replyObjList[replyObjList.Count - 1].SetActive(false);
				replyNumList[replyNumList.Count - 1].SetActive(false);
			}

			//いいね数
			obj = createTexObj(0, new int[]{32, 33}, pos, texFunc);
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * 0.75f, obj.transform.localScale.y * 0.75f, obj.transform.localScale.z);
			setRowPosition(obj, rowTrans, 0.8699f, 0.1846f);
			obj.transform.parent = listParent.transform;
			obj.layer = 2;
			goodObjList.Add(obj);

			obj = GUI3DTextBase.Instantiate(0, BBSInfo.goodNum.ToString(), pos, TextAnchor.MiddleLeft, TextAlignment.Left, 52, Color.black, textFunc, baseTextMaterial);
			setRowPosition(obj, rowTrans, 0.902f, 0.1851f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			goodNumList.Add(obj);
			if(BBSInfo.goodNum <= 0){
				goodObjList[goodObjList.Count - 1].SetActive(false);
				goodNumList[goodNumList.Count - 1].SetActive(false);
			}
		}

		//返信の書き込み
		for(int idx = listBase.Count; idx < BBSInfoList.Count + 1; idx++){
			BoardTopicReplyInfo info = BBSInfoList[idx - 1];

			texFunc.onDown = OnListDown;
			texFunc.onDrag = OnListDrag;
			texFunc.onUp = OnListUp;
			texFunc.onUpAsButton = OnListReportTap;
			// The row's id is the reply's index in BBSInfoList, which OnListReportTap reads back
			// from gui.id.
			obj = createTexObj(idx - 1, new int[]{34, 35}, pos, texFunc);
			obj.transform.position = listBase[listBase.Count - 1].transform.position;
			// Each reply row goes one row height below the row before it.
			obj.transform.Translate(0f, -obj.transform.localScale.y, 0f);
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			obj.transform.parent = listParent.transform;
			listBase.Add(obj);
			GameObject row = obj;
			Transform rowTrans = row.transform;
			texFunc.onDown = null;
			texFunc.onDrag = null;
			texFunc.onUp = null;
			texFunc.onUpAsButton = null;

			addRowTexts(rowTrans, info.name, info.time, info.state, info.text, pos, textFunc);

			//アイコン背景
			obj = createTexObj(idx, new int[]{17}, pos, texFunc);
			obj.transform.position = rowTrans.position;
			obj.transform.Translate(-rowTrans.localScale.x / 2f, -rowTrans.localScale.y / 2f, 0f);
			// The reply icon frame is a square 0.5157 of the row height, placed at 7.24% and
			// 24.21% from the row's lower-left corner and then grown by 5%.
			float faceSize = rowTrans.localScale.y * 0.5157f;
			obj.transform.localScale = new Vector3(faceSize, faceSize, obj.transform.localScale.z);
			x = rowTrans.localScale.x * 0.0724f + obj.transform.localScale.x / 2f;
			y = rowTrans.localScale.y * 0.2421f + obj.transform.localScale.y / 2f;
			obj.transform.Translate(x, y, -2e-05f);
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * 1.05f, obj.transform.localScale.y * 1.05f, obj.transform.localScale.z);
			obj.transform.parent = listParent.transform;
			obj.layer = 2;
			faceBG.Add(obj);
			GameObject faceBase = obj;

			foreach(OtherUserData user in bbListUser){
				if(user.userId == info.writeUserId){
					setRowUser(row, faceBase, user, idx, pos, texFunc);
					break;
				}
			}

			//いいね数
			obj = createTexObj(0, new int[]{32, 33}, pos, texFunc);
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * 0.75f, obj.transform.localScale.y * 0.75f, obj.transform.localScale.z);
			setRowPosition(obj, rowTrans, 0.8699f, 0.1846f);
			obj.transform.parent = listParent.transform;
			obj.layer = 2;
			goodObjList.Add(obj);

			obj = GUI3DTextBase.Instantiate(0, info.goodNum.ToString(), pos, TextAnchor.MiddleLeft, TextAlignment.Left, 52, Color.black, textFunc, baseTextMaterial);
			setRowPosition(obj, rowTrans, 0.902f, 0.1846f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			goodNumList.Add(obj);
			if(info.goodNum <= 0){
				goodObjList[goodObjList.Count - 1].SetActive(false);
				goodNumList[goodNumList.Count - 1].SetActive(false);
			}
		}

		text = string.Empty;
		// Only the topic row present means no replies, so the empty-list message is shown.
		if(listBase.Count <= 1){
			text = "書き込みがありません";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(text);
		CommonFunc.Instance().debugLog("here");

		//スクロール範囲
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2f;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2f;
		scrollBtmTrans = 0f;
		if(listBase.Count > 0){
			scrollBtmTrans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
			if(scrollBtmTrans < 0f){
				scrollBtmTrans = 0f;
			}
		}

		scrollUpMarkList.SetActive(false);
		// The down marker shows when the last row's bottom, raised by 30% of a row height, is
		// still below the window's bottom.
		scrollDownMarkList.SetActive(listBase.Count > 0 && dragLmtBottom > getListBottom(0.3f));

		scrollBarList.SetActive(false);
		if(listBase.Count > 0 && dragLmtBottom > getListBottom(0f)){
			scrollBarList.SetActive(true);
		}

		listParent.transform.position = listPos;
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}

	//テクスチャのオブジェを生成
	private GameObject createTexObj(int id, int[] texIdx, Vector3 pos, GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// Turns atlas indices into UV rects; the object gets one rect per index so ChangeTexture
		// can switch between them, id is stored on it for callbacks, and only the first index's
		// path is passed on.
		Rect[] rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIdx);
		return GUI3DTextureBase.Instantiate(id, pos, rects, textureImagePaths[texIdx[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, func, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
	}

	//行の左下からの割合で配置
	private void setRowPosition(GameObject obj, Transform rowTrans, float rateX, float rateY)
	{
		obj.transform.position = rowTrans.position;
		obj.transform.Translate(-rowTrans.localScale.x / 2f, -rowTrans.localScale.y / 2f, 0f);
		obj.transform.Translate(rowTrans.localScale.x * rateX, rowTrans.localScale.y * rateY, -0.0001f);
	}

	//行に名前、時間、本文を並べる
	private void addRowTexts(Transform rowTrans, string name, string time, BBSStateKind state, string body, Vector3 pos, GUIDefine.OnMouseDelegate<GUI3DTextBase> textFunc)
	{
		GameObject obj = GUI3DTextBase.Instantiate(0, "名前 " + name, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 56, Color.black, textFunc, baseTextMaterial);
		setRowPosition(obj, rowTrans, 0.2083f, 0.7629f);
		obj.layer = 2;
		obj.transform.parent = listParent.transform;
		nameText.Add(obj);

		obj = GUI3DTextBase.Instantiate(0, time, pos, TextAnchor.MiddleRight, TextAlignment.Right, 56, Color.black, textFunc, baseTextMaterial);
		setRowPosition(obj, rowTrans, 0.943f, 0.7629f);
		obj.layer = 2;
		obj.transform.parent = listParent.transform;
		timeText.Add(obj);

		bool isDeleted = true;
		string text;
		// The three removal states replace the body with a fixed removal message and draw it in
		// red.
		if(state == BBSStateKind.Manager){
			text = "このコメントは運営により削除されました。";
		}else if(state == BBSStateKind.Owner){
			text = "このコメントは掲示板所有者により削除されました。";
		}else if(state == BBSStateKind.Author){
			text = "このコメントは書き込んだユーザにより削除されました。";
		}else{
			text = body;
			isDeleted = false;
		}
		int fontSize = 46;
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(rowTrans.localScale.x * 0.75f));
		obj = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, textFunc, baseTextMaterial);
		setRowPosition(obj, rowTrans, 0.2083f, 0.58f);
		obj.layer = 2;
		obj.transform.parent = listParent.transform;
		if(isDeleted){
			obj.renderer.material.color = Color.red;
		}
		commentText.Add(obj);
	}

	//書き込んだユーザのアイコンと行の色
	private void setRowUser(GameObject row, GameObject faceBase, OtherUserData user, int id, Vector3 pos, GUIDefine.OnMouseDelegate<GUI3DTextureBase> texFunc)
	{
		AppUserData userData = AppFunc.Instance().getUserData();
		GUI3DTextureBase rowTex = row.GetComponent<GUI3DTextureBase>();
		if(user.friend == 1){
			rowTex.ChangeTexture(0);
		}else if(user.friend == 0){
			rowTex.ChangeTexture(1);
		}
		if(userData.m_user.id == user.userId){
			rowTex.ChangeTexture(0);
		}
		faceBase.renderer.material.color = CommonFunc.Instance().getSexBGColor(user.sex);

		GameObject obj = createTexObj(id, new int[]{17}, pos, texFunc);
		obj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(user.userId, user.avatar.hash, TextureSizeKind.S);
		obj.transform.localScale = new Vector3(faceBase.transform.localScale.x, faceBase.transform.localScale.y, 1f);
		obj.transform.position = faceBase.transform.position;
		obj.transform.Translate(0f, 0f, -1e-05f);
		obj.layer = 2;
		obj.isStatic = true;
		obj.transform.parent = listParent.transform;
		face.Add(obj);
	}

	/// <summary>
	/// Index 1 is the pressed texture and 0 the released one; leaving the button also restores 0 so
	/// it does not stay pressed.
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

	//掲示板一覧へ戻る
	public void OnBBS(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		parentBase.bbsMain.setActive(true);
		parentBase.bbsMain.scene = BBSMain.Scene.SetList;
		setActive(false);
	}

	/// <summary>
	/// Opens the keyboard filled with tempComment; on close, Update only stores the new text
	/// because btnId is Greeting.
	/// </summary>
	public void OnEdit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		impact = 0f;
		if(!iskBoard){
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.shortMenu.shortMenuActive(false, false);
			impact = 0f;
			CommonFunc.Instance().debugLog("key");
			iskBoard = true;
			keyBoard = TouchScreenKeyboard.Open(tempComment, TouchScreenKeyboardType.Default);
			CurtainDefault.SetActive(true);
			btnId = BtnId.Greeting;
		}
	}

	/// <summary>
	/// Opens an empty keyboard, hides the short menu and shows the curtain; on close, Update posts
	/// the text because btnId is Write.
	/// </summary>
	public void OnWrite(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		impact = 0f;
		if(!iskBoard){
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.shortMenu.shortMenuActive(false, false);
			impact = 0f;
			CommonFunc.Instance().debugLog("key");
			iskBoard = true;
			keyBoard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
			CurtainDefault.SetActive(true);
			btnId = BtnId.Write;
		}
	}

	/// <summary>
	/// Hides the object directly instead of calling setActive(false), so the built view and rows
	/// survive while the fixed-phrase screen is open.
	/// </summary>
	public void OnFixedPhrase(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		impact = 0f;
		gameObject.SetActive(false);
		parentBase.bbsDefineText.setActive(true);
		parentBase.bbsDefineText.setInfo(BBSScene.Reply, tuid, topicIdx);
		parentBase.bbsDefineText.scene = BBSDefineText.Scene.Update;
	}

	/// <summary>
	/// Only sets the state; the next Update sends the request.
	/// </summary>
	public void OnUpdate(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		scene = Scene.SetList;
		impact = 0f;
	}

	/// <summary>
	/// Entries that Unity reports as null are skipped; the others show when reportFlag was false
	/// and hide when it was true, before the flag flips.
	/// </summary>
	public void OnReport(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		impact = 0f;
		foreach(GameObject obj in reportList){
			if(obj == null){
				continue;
			}
			obj.SetActive(!reportFlag);
		}
		reportFlag = !reportFlag;
	}

	/// <summary>
	/// Opens the greeting popup with the board owner's id and stored comment, in mode 1.
	/// </summary>
	public void OnGreeting(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		impact = 0f;
		parentBase.bbsGreeting.setActive(true);
		parentBase.bbsGreeting.setInfo(userStatus.id, userStatus.comment, 1);
		parentBase.bbsGreeting.Rise();
	}

	/// <summary>
	/// A new touch resets the drag state and stops any running inertia.
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui)
	{
		pastY = Input.mousePosition.y;
		isDraged = false;
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		impact = 0f;
		isImpact = false;
	}

	/// <summary>
	/// Release starts inertia in Update using the last drag delta left in impact.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui)
	{
		isImpact = true;
	}

	public void OnListTap(GUI3DTextureBase gui)
	{
		if(!isDraged){
			impact = 0f;
			CommonFunc.Instance().debugLog("tap");
		}
	}

	/// <summary>
	/// Opens the reply popup only for a real tap on a reply row: ignored after a drag, when the
	/// touch lies outside the window's vertical span, or when the finger moved more than a tenth of
	/// the screen height since touch-down.
	/// </summary>
	public void OnListReportTap(GUI3DTextureBase gui)
	{
		if(isDraged){
			return;
		}
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		//スクロール範囲外のタップは無視
		float touchY = Input.mousePosition.y - gameData.m_screen_height / 2f;
		if(parentScrollBG.transform.position.y - scrollBGHeight / 2f > touchY || parentScrollBG.transform.position.y + scrollBGHeight / 2f < touchY){
			return;
		}
		if(Math.Abs(initTouchPos - Input.mousePosition.y) > gameData.m_screen_height / 10f){
			return;
		}

		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		impact = 0f;
		CommonFunc.Instance().debugLog("reporttap");

		BoardTopicReplyInfo info = BBSInfoList[gui.id];
		OtherUserData replyUser = new OtherUserData();
		foreach(OtherUserData user in bbListUser){
			if(user.userId == info.writeUserId){
				replyUser = user;
				break;
			}
		}
		OtherUserData topicUser = new OtherUserData();
		foreach(OtherUserData user in bbListUser){
			if(user.userId == BBSInfo.writeUserId){
				topicUser = user;
				break;
			}
		}

		//掲示板の持ち主
		int kindBase;
		// The popup kind has three parts: 0, 9 or 18 for own, friend's or other board; plus 0, 3
		// or 6 for a topic by the user, a friend or another user; plus 0, 1 or 2 from
		// getReplyPopKind. A reply by the user, under a non-friend's topic on a friend's board,
		// gives 9 + 6 + 0 = 15.
		if(userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0){
			kindBase = 0;
		}else if(isFriendFlag){
			kindBase = 9;
		}else{
			kindBase = 18;
		}
		//投稿元の書き込みユーザ
		if(BBSInfo.writeUserId == userData.m_user.id){
			kindBase += 0;
		}else if(topicUser.friend != 0){
			kindBase += 3;
		}else{
			kindBase += 6;
		}
		int popKind = getReplyPopKind(info, replyUser, kindBase, kindBase + 1, kindBase + 2);

		parentBase.bbsReplyListPop.setActive(true);
		parentBase.bbsReplyListPop.setInfo(info, replyUser, popKind);
		parentBase.bbsReplyListPop.Rise();
	}

	/// <summary>
	/// Returns own when the logged-in user wrote the reply, otherwise friend, or other when the
	/// author's friend value is 0.
	/// </summary>
	public int getReplyPopKind(BoardTopicReplyInfo BBSReplyInfo, OtherUserData repUser, int own, int friend, int other)
	{
		AppUserData userData = AppFunc.Instance().getUserData();
		int kind = own;
		if(BBSReplyInfo.writeUserId != userData.m_user.id){
			kind = friend;
			if(repUser.friend == 0){
				kind = other;
			}
		}
		return kind;
	}

	//リストの上端（marginは行の高さに対する割合）
	private float getListTop(float margin)
	{
		if(listBase.Count > 0){
			Transform first = listBase[0].transform;
			return first.position.y + first.localScale.y / 2f - first.localScale.y * margin;
		}
		return dragLmtTop;
	}

	//リストの下端（marginは行の高さに対する割合）
	private float getListBottom(float margin)
	{
		if(listBase.Count > 0){
			Transform last = listBase[listBase.Count - 1].transform;
			return last.position.y - last.localScale.y / 2f + last.localScale.y * margin;
		}
		return dragLmtBottom;
	}

	//一番下まで来たら続きを読み込む
	private void checkAddList()
	{
		if(listBase.Count > 0 && addReadLogFlag && BBSInfoList.Count < 100 && moveY == scrollBtmTrans){
			addReadLogFlag = false;
			scene = Scene.SetAddList;
		}
	}

	/// <summary>
	/// Moves the list by this frame's finger delta, clamping to the top (0) when the first row's
	/// top would drop below the window's top and to the bottom (scrollBtmTrans) when the last row's
	/// bottom would rise above the window's bottom. With moveY at 0, a delta of -5 stays clamped at
	/// 0 and a delta of +5 moves it to 5.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		nowY = Input.mousePosition.y;
		float delta = nowY - pastY;
		float top = getListTop(0f);
		float bottom = getListBottom(0f);
		if(dragLmtTop > top + delta || dragLmtBottom < bottom + delta){
			if(dragLmtTop > top + delta){
				moveY = 0f;
			}else{
				moveY = scrollBtmTrans;
			}
		}else{
			moveY = listParent.transform.localPosition.y + delta;
			isDraged = true;
		}
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

		// Counts as a drag only when the finger moved this frame, and not at all until it has
		// moved 10 pixels from touch-down, so small jitter still lets a tap through.
		isDraged = pastY != nowY;
		if(isInitTap){
			if(Mathf.Abs(initTouchPos - nowY) < 10f){
				isDraged = false;
			}else{
				isInitTap = false;
			}
		}
		impact = delta;

		//▼の表示
		top = getListTop(0.3f);
		bottom = getListBottom(0.3f);
		// Markers change only while some part of the list, past a 30%-of-row margin, lies outside
		// the window.
		if(listBase.Count > 0 && (dragLmtTop < top || dragLmtBottom > bottom)){
			if(dragLmtTop > top + delta){
				scrollUpMarkList.SetActive(false);
			}else{
				scrollUpMarkList.SetActive(true);
			}
			if(dragLmtBottom <= bottom + delta){
				scrollDownMarkList.SetActive(false);
			}else{
				scrollDownMarkList.SetActive(true);
			}
		}

		checkAddList();
		pastY = nowY;
	}

	private void Update()
	{
		switch(scene){
		case Scene.SetList:
			getServerReplyList();
			scene = Scene.SetListWait;
			break;
		case Scene.SetAddList:
			getServerAddBBList();
			scene = Scene.SetListWait;
			break;
		case Scene.SetListWait:
			// Waits for ApiRequest to raise its response flag, clears it, and hides the loading
			// object.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request){
				CommonFunc.Instance().debugLog("scene SetListWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.UpdateMsk;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			//キーボード入力
			if(iskBoard){
				CommonFunc.Instance().debugLog("don" + keyBoard.done);
				CommonFunc.Instance().debugLog("can" + keyBoard.wasCanceled);
				if(keyBoard.done){
					if(!keyBoard.wasCanceled){
						CommonFunc.Instance().debugLog("key");
						string text = keyBoard.text.Replace("\n", string.Empty);
						if(text != string.Empty){
							tempComment = text;
							if(btnId == BtnId.Write){
								getServerReplyWrite(tempComment);
							}
						}else{
							showErrorWnd("何も入力されていません", (GUI3DTextureBase btn) => {
								SingletonAudio<SoundPlayer>.instance.playSE("back");
								AppManager.GetAppManager().errorWnd.Hide();
							});
						}
					}
					iskBoard = false;
					CurtainDefault.SetActive(false);
					keyBoard.active = false;
					parentBase.shortMenu.shortMenuActive(true, false);
				}else if(!TouchScreenKeyboard.visible){
					iskBoard = false;
					CurtainDefault.SetActive(false);
					keyBoard.active = false;
					parentBase.shortMenu.shortMenuActive(true, false);
				}
			}

			//慣性スクロール
			if(isImpact){
				AppGameData gameData = AppFunc.Instance().getGameData();
				float top = getListTop(0f);
				float bottom = getListBottom(0f);
				if(dragLmtTop > top + impact || dragLmtBottom < bottom + impact){
					if(dragLmtTop > top + impact){
						moveY = 0f;
					}else{
						moveY = scrollBtmTrans;
					}
				}else{
					moveY = listParent.transform.localPosition.y + impact;
					isDraged = true;
				}
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

				top = getListTop(0.3f);
				bottom = getListBottom(0.3f);
				if(listBase.Count > 0 && (dragLmtTop < top || dragLmtBottom > bottom)){
					if(dragLmtTop > top + impact){
						scrollUpMarkList.SetActive(false);
					}else{
						scrollUpMarkList.SetActive(true);
					}
					if(dragLmtBottom < bottom + impact){
						scrollDownMarkList.SetActive(false);
					}else{
						scrollDownMarkList.SetActive(true);
					}
				}

				checkAddList();
				isDraged = pastY != nowY;
				if(impact > 0f){
					impact -= gameData.m_ScaleGUI;
					if(impact <= 0f){
						isImpact = false;
					}
				}else{
					impact += gameData.m_ScaleGUI;
					if(impact >= 0f){
						isImpact = false;
					}
				}
			}

			//スクロールバーの位置
			if(listBase.Count > 0){
				float barMove = 0f;
				float listRange = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
				if(listRange > 0f){
					barMove = scrollBGHeight * listParent.transform.position.y / listRange;
				}
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - barMove, scrollBarList.transform.position.z);
			}
			break;
		}
	}

	//エラーウィンドウの表示
	private void showErrorWnd(string text, GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton onYes)
	{
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		AppManager.GetAppManager().errorWnd.ChangeExplain(text);
		func.onUpAsButton = onYes;
		AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
		AppManager.GetAppManager().errorWnd.Rise(10f);
	}

	//エラーを閉じてリストを更新
	private void OnErrorReload(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		AppManager.GetAppManager().errorWnd.Hide();
		scene = Scene.SetList;
	}

	//エラーを閉じて掲示板一覧へ戻る
	private void OnErrorToBBS(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		AppManager.GetAppManager().errorWnd.Hide();
		setActive(false);
		parentBase.bbsMain.setActive(true);
		parentBase.bbsMain.scene = BBSMain.Scene.SetList;
	}

	/// <summary>
	/// A full refresh: listAddFlag false makes the response clear the lists and rebuild every row.
	/// </summary>
	public void getServerReplyList()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		listAddFlag = false;
		Hashtable param = new Hashtable();
		param.Add("topic", topicIdx.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.topic", param, getRequestReplyList, false);
	}

	/// <summary>
	/// A page request: "first" is the idx of the last loaded reply, and listAddFlag true makes the
	/// response keep the loaded data and append rows; it needs at least one reply already in
	/// BBSInfoList.
	/// </summary>
	public void getServerAddBBList()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		listAddFlag = true;
		Hashtable param = new Hashtable();
		param.Add("topic", topicIdx.ToString());
		param.Add("first", BBSInfoList[BBSInfoList.Count - 1].idx.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.topic", param, getRequestReplyList, false);
	}

	/// <summary>
	/// When serverRequestState rejects the result nothing else runs here. On code 0 the topic,
	/// replies and users are read, author names are copied onto the topic and each reply, and
	/// setBtn must run before setList; other codes show an error that reloads the "BBS" scene.
	/// </summary>
	public void getRequestReplyList(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestReplyList");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			IDictionary json = (IDictionary)Json.Deserialize(result.text);
			AppGameData gameData = AppFunc.Instance().getGameData();
			// The header greeting shown by setList comes from the owner's stored comment, not from
			// this response.
			OUserComment = userStatus.comment;

			addReadLogFlag = false;
			if(json.Contains("more") && json["more"] != null){
				addReadLogFlag = bool.Parse(json["more"].ToString());
			}
			// Only a full refresh clears the lists before the response is merged into them, so
			// paging keeps the earlier replies and users.
			if(!listAddFlag){
				BBSInfoList.Clear();
				bbListUser.Clear();
			}
			if(json.Contains("topic") && json["topic"] != null){
				IDictionary topic = (IDictionary)json["topic"];
				gameData.setBoardTopicInfo(ref BBSInfo, topic);
			}
			if(json.Contains("replies") && json["replies"] != null){
				IList replies = (IList)json["replies"];
				gameData.setBoardTopicReplyInfo(ref BBSInfoList, replies);
			}
			if(json.Contains("users") && json["users"] != null){
				IList users = (IList)json["users"];
				gameData.setOtherUserData(ref bbListUser, users);
			}

			//書き込みユーザの名前
			foreach(OtherUserData user in bbListUser){
				if(user.userId == BBSInfo.writeUserId){
					BBSInfo.name = user.name;
					break;
				}
			}
			for(int i = 0; i < BBSInfoList.Count; i++){
				foreach(OtherUserData user in bbListUser){
					if(user.userId == BBSInfoList[i].writeUserId){
						BBSInfoList[i].name = user.name;
						break;
					}
				}
			}

			setBtn();
			setList();
		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			showErrorWnd("ログ取得エラーが発生しました", (GUI3DTextureBase btn) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("BBS", true, true);
			});
		}
	}

	/// <summary>
	/// Sends the greeting text without newlines to user.set_comment; the response updates both the
	/// stored user comment and the header.
	/// </summary>
	public void getServerBBWriteEdit(string target)
	{
		target = target.Replace("\n", string.Empty);
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		Hashtable param = new Hashtable();
		param.Add("comment", target);
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.set_comment", param, getRequestBBWriteEdit, false);
	}

	public void getRequestBBWriteEdit(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBBWrite");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			AppManager.GetAppManager().loadAndServerObjActive(false);
			AppUserData userData = AppFunc.Instance().getUserData();
			IDictionary json = (IDictionary)Json.Deserialize(result.text);
			OUserComment = string.Empty;
			if(json.Contains("comment") && json["comment"] != null){
				OUserComment = json["comment"].ToString();
			}
			userData.m_user.setComment(OUserComment);
			setComment(OUserComment);
			AppManager.GetAppManager().loadMaskActive(false);
		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			string text;
			// Codes 1 to 3 give specific messages, any other code a generic one; closing the error
			// reloads the list.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
			case 1:
				text = "コメントが入力されていません";
				break;
			case 2:
				text = "文字数がオーバーしています";
				break;
			case 3:
				text = "NGワードが含まれています";
				break;
			default:
				text = "書き込みエラーが発生しました";
				break;
			}
			showErrorWnd(text, OnErrorReload);
		}
	}

	/// <summary>
	/// Posts the reply text without newlines; on success the response handler reloads the list.
	/// </summary>
	public void getServerReplyWrite(string target)
	{
		target = target.Replace("\n", string.Empty);
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		Hashtable param = new Hashtable();
		param.Add("topic", topicIdx.ToString());
		param.Add("text", target);
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.post_reply", param, getRequestReplyWrite, false);
	}

	/// <summary>
	/// On code 0 it records point, level-up and friendship gains, clears the draft, sets scene to
	/// SetList, and shows either a level-up popup or a short message of the gains; other codes show
	/// errors, where 1 and 2 return to the board list and the rest reload.
	/// </summary>
	public void getRequestReplyWrite(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("getRequestReplyWrite");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		int resCode = SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code;
		if(resCode == 0){
			IDictionary json = (IDictionary)Json.Deserialize(result.text);
			AppGameData gameData = AppFunc.Instance().getGameData();

			gameData.m_kExp = 0;
			if(json.Contains("kexp") && json["kexp"] != null){
				gameData.m_kExp = int.Parse(json["kexp"].ToString());
			}
			gameData.m_klevelInfo.clear();
			if(json.Contains("klevelup") && json["klevelup"] != null){
				IDictionary levelUp = (IDictionary)json["klevelup"];
				gameData.setKLevelUpInfo(ref gameData.m_klevelInfo, levelUp);
			}
			gameData.m_friendshipUpNum = 0;
			if(json.Contains("friendship") && json["friendship"] != null){
				gameData.m_friendshipUpNum = int.Parse(json["friendship"].ToString());
			}
			gameData.getEventInfoParam0(EventKind.FSBBSWrite, 100);

			tempComment = string.Empty;
			scene = Scene.SetList;

			//獲得したポイントの表示
			string text = string.Empty;
			if(gameData.m_kExp > 0){
				text = text + "婚活ポイント " + gameData.m_kExp.ToString();
			}
			if(gameData.m_kExp > 0 && gameData.m_friendshipUpNum > 0){
				text += "、";
			}
			if(gameData.m_friendshipUpNum > 0){
				text = text + "好感度 " + gameData.m_friendshipUpNum.ToString();
			}
			if(gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0){
				text += "UP！";
			}

			// A level-up takes priority over the gains message; klevel is zeroed once the popup is
			// raised.
			if(gameData.m_klevelInfo.klevel > 0){
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				func.onUpAsButton = null;
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc(func);
				gameData.m_klevelInfo.klevel = 0;
			}else if(text != string.Empty){
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(text);
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10f);
			}
			return;
		}

		SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
		switch(resCode){
		case 1:
			showErrorWnd("投稿元が存在しないため書き込みできません", OnErrorToBBS);
			break;
		case 2:
			showErrorWnd("投稿元がすでに削除されています", OnErrorToBBS);
			break;
		case 3:
			showErrorWnd("掲示板のユーザと友達でないため、投稿できません", OnErrorReload);
			break;
		case 4:
			showErrorWnd("ブラックリストに登録されているため、投稿できません", OnErrorReload);
			break;
		case 5:
			showErrorWnd("投稿元のユーザと友達でないため、投稿できません", OnErrorReload);
			break;
		case 6:
			showErrorWnd("ブラックリストに登録されているため、投稿できません", OnErrorReload);
			break;
		default:
			string text = "書き込みエラーが発生しました";
			// Code 7 carries a text_error detail: 1 to 3 map to messages, and any other value
			// leaves the text empty.
			if(resCode == 7){
				text = string.Empty;
				IDictionary json = (IDictionary)Json.Deserialize(result.text);
				switch(int.Parse(json["text_error"].ToString())){
				case 1:
					text = "コメントが入力されていません";
					break;
				case 2:
					text = "入力文字数がオーバーしています";
					break;
				case 3:
					text = "NGワードが含まれています";
					break;
				}
			}
			showErrorWnd(text, OnErrorReload);
			break;
		}
	}
}
