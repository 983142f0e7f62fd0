/*
 * Runs a couple chat screen: it builds a 3D GUI from one packed texture atlas, asks the
 * "couple.chat" API for the chat log, and draws each log entry as a row under a list parent that
 * the user scrolls by dragging, with inertia. Instantiate creates the component and Init leaves it
 * inactive. setActive(true) rebuilds every widget through InitView. Update then runs a small state
 * machine: ChatLog or ChatAddLog sends one request, ChatLogWait polls the ApiRequest flag, and
 * getRequestCoupleChat fills coupleUserList and chatLogList before calling setList. Keyboard
 * posting, presents, taps on rows and scene changes are handled by button callbacks that share the
 * same list and scroll fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

//----------------------------------------------------------
// @brief GUIクラス.
//----------------------------------------------------------
public class LivingChat : MonoBehaviour
{
	/// シーン.
	public enum Scene
	{
		/// <summary>
		/// ChatLog and ChatAddLog each send one request and then move to ChatLogWait. UpdateMsk
		/// releases the load mask once. Update is the resting state, where keyboard polling,
		/// inertia and the scroll bar are handled.
		/// </summary>
		ChatLog, 
		ChatAddLog,
		ChatLogWait,
		UpdateMsk, 
		Update
	}
	// 表示ベース.
	public	GameObject GUI { get; private set; }
	/// <summary>
	/// Owner that supplies shortMenu, livingRoom, livingPresent, chatListPop and marriageLevelUpPop
	/// to the handlers below; set once in Init.
	/// </summary>
	public	LivingBase parentBase { get; private set; }
	
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	/// <summary>
	/// Holds a fraction of the screen until Init multiplies it by the screen rect width, and a
	/// world size after that, so Init must run only once per instance. For example, 0.62271 on a
	/// 1080-wide rect becomes about 672.5.
	/// </summary>
	public float scrollBGWidth = 0.62271f;
	public float scrollBGHeight = 0.73216f;

	public List<GameObject> avatarBGs;
	public GameObject parentAvatarBG;
	public Material matAvatarBG;
	/// <summary>
	/// Same scheme as the scroll size: Init turns these screen fractions into sizes for the avatar
	/// backing panel.
	/// </summary>
	public float avatarBGWidth = 0.176f;
	public float avatarBGHeight = 0.3475f;

	public bool initCreateFlag = true;

	public	bool maskFlag;
	public	Scene scene;
	// replace text 用の何もしないボタン.
	public	GameObject nullObj;
	//要素リスト.
	public	GameObject listParent { get; private set; }

	public 	GameObject background{ get; private set; }
	
	public	GameObject farmBtn { get; private set; }
	public	GameObject livingBtn { get; private set; }
	public	GameObject writeBtn { get; private set; }
	public	GameObject updateBtn { get; private set; }
	public	GameObject reportBtn { get; private set; }
	public	GameObject goodBtn { get; private set; }
	public	GameObject defineTextBtn { get; private set; }
	public	GameObject presentBtn { get; private set; }
	
	/// <summary>
	/// One row background per displayed log entry, in the same order as chatLogList. Each row's
	/// GUI3DTextureBase id is its index, which lets OnListTap map a tapped row back to
	/// chatLogList[gui.id].
	/// </summary>
	public 	List<GameObject> listBase{ get; private set; }
	public 	List<GameObject> faceBG{ get; private set; }
	/// <summary>
	/// Gets an entry only when a log's userId matches a couple user, so it can hold fewer items
	/// than listBase and must not be indexed by row.
	/// </summary>
	public 	List<GameObject> face{ get; private set; }
	/// <summary>
	/// nameText, timeText, commentText, goodObjList and goodNumList each gain exactly one item per
	/// row in setList, so index i matches listBase[i].
	/// </summary>
	public 	List<GameObject> nameText{ get; private set; }
	public 	List<GameObject> timeText{ get; private set; }
	public 	List<GameObject> commentText{ get; private set; }
	public 	List<GameObject> goodObjList{ get; private set; }
	public 	List<GameObject> goodNumList{ get; private set; }

	public 	GameObject profileBoard{ get; private set; }
	public 	GameObject profileBoardName{ get; private set; }

	public	GameObject scrollBarList{ get; private set; }

	public	GameObject scrollUpMarkList{ get; private set; }	
	public	GameObject scrollDownMarkList{ get; private set; }

	public	GameObject explainListText{ get; private set; }

	/// <summary>
	/// Screen y of the pointer at press time. OnListDrag uses it to ignore the first 10 pixels of
	/// movement, and OnListTap uses it to cancel taps that moved more than a tenth of the screen
	/// height.
	/// </summary>
	public	float initTouchListPos;
	public	bool isInitTapList;

	/// <summary>
	/// Last per-frame drag delta in screen pixels. After release it serves as the inertia speed,
	/// which Update shrinks by m_ScaleGUI each frame until it crosses zero.
	/// </summary>
	public	float impactList;
	public	bool isImpactList;

	/// <summary>
	/// True once the pointer has really moved. OnListTap ignores taps while it is set.
	/// </summary>
	public	bool isDraged{ get; private set; }
	/// <summary>
	/// Inertia target for listParent's local y, recomputed each frame in Update.
	/// </summary>
	public	float moveY { get; private set; }
	public	float pastY { get; private set; }
	public	float nowY { get; private set; }

	/// <summary>
	/// Largest local y listParent may take: total row height minus the viewport height, clamped to
	/// 0. For example, 10 rows of height 100 in a 700-high viewport give 300, and 5 such rows give
	/// 0.
	/// </summary>
	public	float scrollBtmTrans;

	/// <summary>
	/// World y of the viewport's top and bottom edges, set in setList from parentScrollBG's centre
	/// plus or minus half of scrollBGHeight.
	/// </summary>
	public	float dragLmtTop { get; private set; }
	public	float dragLmtBottom { get; private set; }
	/// <summary>
	/// World position of the scroll bar when the list is at the top. Update shifts the bar down
	/// from this point as listParent moves.
	/// </summary>
	public 	Vector3 scrollBarInitPosList;

	/// <summary>
	/// Last text sent by the keyboard path. getRequestChatGood empties it.
	/// </summary>
	public	string tempComment;

	//キーボード.
	private	TouchScreenKeyboard keyBoard;
	/// <summary>
	/// True while a keyboard opened by OnWrite is pending. Update polls keyBoard only while it is
	/// set, and OnWrite refuses to open a second keyboard.
	/// </summary>
	private	bool iskBoard;

	public string[] textureImagePaths;	// テクスチャのパスリスト.
	public Texture2D[] texBase;			// 生成時に使うデータ.
	public Texture2D texMain;			// 合成後テクスチャ.
	/// <summary>
	/// rectUVs[i] is the atlas region of textureImagePaths[i]. getGUI3DRectArray picks entries by
	/// the key arrays used below.
	/// </summary>
	public Rect[] rectUVs;				// 合成後テクスチャのUVリスト.
	public Material baseMaterial;		// ベースのマテリアル.
	public Material baseTextMaterial;	// ベースのマテリアル.

	public	bool reportFlag;
	/// <summary>
	/// Compared with CoupleChatLog.idx when a good response arrives, to find the entry whose good
	/// count is set.
	/// </summary>
	public int goodIdx;

	public	GameObject avatarMan;
	public	GameObject avatarWmn;

	/// <summary>
	/// Server time of the last present. getRequestCoupleChat falls back to a fixed epoch string
	/// when the field is missing, so the interval check in OnPresent then passes.
	/// </summary>
	public string presentDttm;
	public List<CoupleChatUserData> coupleUserList;
	public List<CoupleChatLog> chatLogList;
	/// <summary>
	/// Server "more" flag. When it is set and the list is scrolled to the bottom, one ChatAddLog
	/// fetch is triggered and the flag is cleared, so each response allows at most one extra fetch.
	/// </summary>
	public	bool addReadLogFlag;

	/// <summary>
	/// False means the next response replaces chatLogList and setList rebuilds every row at the
	/// top. True means entries are appended and the current scroll position is kept.
	/// </summary>
	public	bool listAddFlag;

	public GameObject CurtainDefault { get; private set; }
	//----------------------------------------------------------
	// @brief インスタンスの作成.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public static LivingChat Instantiate(LivingBase parent)
	{
		// Parents the new object under the owner's GUI before Init runs, so the component's
		// widgets inherit that hierarchy. Init deactivates the object, so nothing shows until
		// setActive(true).
		GameObject obj = new GameObject("LivingChat");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<LivingChat>();
		obj.GetComponent<LivingChat>().Init(parent);
		return obj.GetComponent<LivingChat>();
	}
	//----------------------------------------------------------
	// @brief 初期化.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void Init(LivingBase parent)
	{
		// Makes the first Update after activation request the full log. Update runs only while the
		// object is active.
		scene = Scene.ChatLog;
		// The fields start as screen fractions, so this scaling must happen exactly once; a second
		// Init would scale them again.
		scrollBGWidth = scrollBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight = scrollBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		
		avatarBGWidth = avatarBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		avatarBGHeight = avatarBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
		avatarBGs = new List<GameObject>();
		matAvatarBG = CommonFunc.Instance().createMaterial(1.0f);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		string[] path = new string[2];
		tempComment = string.Empty;
		addReadLogFlag = false;
		reportFlag = false;
		parentBase = parent;
		listBase = new List<GameObject>();
		faceBG = new List<GameObject>();
		face = new List<GameObject>();
		nameText = new List<GameObject>();
		timeText = new List<GameObject>();
		commentText = new List<GameObject>();
		goodObjList = new List<GameObject>();
		goodNumList = new List<GameObject>();
		coupleUserList = new List<CoupleChatUserData>();
		chatLogList = new List<CoupleChatLog>();
		scrollBarInitPosList = new Vector3();

		// Keeps the screen hidden and Update idle until setActive(true) builds the widgets.
		gameObject.SetActive(false);
	}
	//----------------------------------------------------------
	// @brief イベント消去時のデストラクタ.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	//----------------------------------------------------------
	// @brief 表示の切り替え.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void setActive(bool isActive)
	{
		// Showing and hiding are not symmetric. Hiding destroys the atlas, both materials and
		// every widget root, and showing rebuilds all of them through InitView, so each show
		// reloads the textures from Resources.
		gameObject.SetActive(isActive);
		if (isActive == false) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(GUI);
			Destroy(CurtainDefault);

			parentBase.shortMenu.shortMenuActive(true, false);
		} else {
			// InitView runs before UnloadUnusedAssets so that the source textures it loaded, and
			// whose references it dropped after packing, can be freed in the same step.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}
	//----------------------------------------------------------
	// @brief 表示の初期化.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void InitView()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		// Chooses LivingOwn when the selected user is the logged-in user and LivingOther
		// otherwise.
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.LivingOwn;
		if(gData.m_selectUserId != uData.m_user.id){
			AppFunc.Instance().getGameData().m_naviKind = NaviKind.LivingOther;
		}

		// ハンドラー.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textBaseDel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		// One delegate instance is passed to every texture widget built here, with its handler
		// fields changed between the Instantiate calls.
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureBaseDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		// 位置.
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		reportFlag = false;
		// 表示ベースの生成.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;

		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
                
		parentAvatarBG = new GameObject("parentAvatarBG");
		parentAvatarBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// 使用画像の設定.
		textureImagePaths = new string[]
		{
			"Image/GUI/Window/window_030",	// 0.背景.
			"Image/null", 					// 1.背景.
			"Image/black_alpha", 			// 2.黒幕.
			"Image/GUI/Button/button_055_0", 	//3.
			"Image/GUI/Button/button_055_1", 	//4.
			"Image/null", 		//5
			"Image/null", 	//6.
			"Image/GUI/Button/button_056_0", 	//7
			"Image/GUI/Button/button_056_1",	
			"Image/GUI/Button/button_153_0", 	//9.戻る
			"Image/GUI/Button/button_153_1", 	//10.戻る
			"Image/null",	//11
			"Image/null",	//12
			"Image/GUI/Button/button_137_0",	//13
			"Image/GUI/Button/button_137_1",	//14
			"Image/GUI/Parts/parts_020",		//15
			"Image/GUI/Parts/parts_021",		//16
			"Image/GUI/Parts/parts_015_0",		//17
			"Image/GUI/Parts/parts_017",		//18
			"Image/null",						//19
			"Image/null",						//20
			"Image/null",						//21
			"Image/null",						//22
			"Image/GUI/Button/button_166_0",	//23
			"Image/GUI/Button/button_166_1",	//24
			"Image/GUI/Item/scrollMark",		// スクロールバー//25
			"Image/GUI/Button/button_080_0",	// プレゼントボタン//26
			"Image/GUI/Button/button_080_1",	// プレゼントボタン//27
			"Image/GUI/Parts/parts_143_0",		// プロフィールボード//28
			"Image/GUI/Icon/icon_026",		// 夫アバター//29
			"Image/GUI/Icon/icon_027", 		// 妻アバター//30
			"Image/null",					// 31
			"Image/GUI/Icon/icon_030_1",	// 32
			"Image/GUI/Icon/icon_030_0"	// 33
		}; 

		// テクスチャの配列確保.
		texBase = new Texture2D[textureImagePaths.Length];
		// テクスチャの読み込み.
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		// 合成テクスチャの上限(4096px)に収まる様に合成する.
		texMain = new Texture2D(0, 0);
		// Packs all images into one texture of at most 4096 pixels per side with 1 pixel of
		// padding. The returned rects are in the same order as texBase, which keeps rectUVs
		// aligned with textureImagePaths.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		// テクスチャのキャッシュクリア.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			// Drops the references to the source textures so that the GC.Collect below and the
			// later UnloadUnusedAssets can release them; only the packed texMain is kept.
			texBase[i] = null;
		}
		System.GC.Collect();

		// 合成テクスチャの内、必要部分のみ抜き出して利用する.
		Rect[] rects = new Rect[1];  

		int[] key = new int[1];

		// 背景.
		rects = new Rect[1]; key = new int[] { 0 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 10.0f), rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
		background.layer = 2; background.transform.parent = GUI.transform;
		// From here on, every texture widget uses the material actually held by the background's
		// renderer, so all of them share one material instance.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// ホワイトカーテン.
		rects = new Rect[1]; key = new int[] { 2 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
		// Full-screen curtain in front of the GUI, sized by getScreenCurtain. OnWrite shows it
		// while the keyboard is open and Update hides it again.
		CurtainDefault = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
		CurtainDefault.transform.Translate(0.0f, 0.0f, -9.5f);
		CurtainDefault.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault.transform.parent = GUI.transform;
		CurtainDefault.SetActive(false);
		
		/// 予約済みTextの削除用ボタン.
		string text = string.Empty;
		// An empty text created with a null material. Its renderer's material is then reused as
		// baseTextMaterial for every later text.
		nullObj = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, textBaseDel, null);
		nullObj.transform.position = background.transform.position;
		nullObj.layer = 2; nullObj.transform.parent = GUI.transform;
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// ホーム画面に戻るボタン.
		textureBaseDel.onDown = OnBtnDown;
		textureBaseDel.onUp = OnBtnUp;
		textureBaseDel.onExit = OnBtnExit;
		textureBaseDel.onUpAsButton = OnLiving;
		rects = new Rect[2]; key = new int[] { 9, 10 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
		livingBtn = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Anchors the back button at the normalized corner (1, 1), then moves it back by half its
		// size so the whole button lies inside that corner.
		livingBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		livingBtn.transform.Translate(-livingBtn.transform.localScale.x / 2.0f, -livingBtn.transform.localScale.y / 2.0f, -0.0001f);
		livingBtn.transform.parent = GUI.transform;
		livingBtn.SetActive(false);

		// 牧場画面に戻るボタン.
		textureBaseDel.onUpAsButton = OnFarm;
		rects = new Rect[2]; key = new int[] { 13, 14 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
		farmBtn = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Placed exactly on the living button. setBtn shows only one of the two, depending on
		// whether the viewer belongs to the couple.
		farmBtn.transform.position = livingBtn.transform.position;
		farmBtn.transform.parent = GUI.transform;
		farmBtn.SetActive(false);

		// 更新ボタン.
		textureBaseDel.onUpAsButton = OnUpdate;
		rects = new Rect[2]; key = new int[] { 3, 4 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
		updateBtn = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
		updateBtn.transform.position = livingBtn.transform.position;
		// Puts the update button just left of the living button with their top edges aligned. For
		// example, a living button 100 wide and an update button 80 wide give x = -90.
		float x = -livingBtn.transform.localScale.x / 2.0f -updateBtn.transform.localScale.x / 2.0f;
		float y = livingBtn.transform.localScale.y / 2.0f -updateBtn.transform.localScale.y / 2.0f;
		updateBtn.transform.Translate(x, y, 0.0f);
		updateBtn.transform.parent = GUI.transform;

		// 記録する.
		textureBaseDel.onUpAsButton = OnWrite;
		rects = new Rect[2]; key = new int[] { 7, 8 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
		writeBtn = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
		// The same left-and-top-align step as for the update button, chaining this button to the
		// left of the update button.
		writeBtn.transform.position = updateBtn.transform.position;
		x = -updateBtn.transform.localScale.x / 2.0f - writeBtn.transform.localScale.x / 2.0f;
		y = updateBtn.transform.localScale.y / 2.0f - writeBtn.transform.localScale.y / 2.0f;
		writeBtn.transform.Translate(x, y, 0.0f);
		writeBtn.transform.parent = GUI.transform;
		writeBtn.SetActive(false);
		
		// 設定.
		textureBaseDel.onUpAsButton = OnDefineText;
		rects = new Rect[2]; key = new int[] { 23, 24 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
		defineTextBtn = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
		defineTextBtn.transform.position = writeBtn.transform.position;
		x = -writeBtn.transform.localScale.x / 2.0f - defineTextBtn.transform.localScale.x / 2.0f;
		y = writeBtn.transform.localScale.y / 2.0f - defineTextBtn.transform.localScale.y / 2.0f;
		defineTextBtn.transform.Translate(x, y, 0.0f);
		defineTextBtn.transform.parent = GUI.transform;
		defineTextBtn.SetActive(false);
		
		// プレゼント.
		textureBaseDel.onUpAsButton = OnPresent;
		rects = new Rect[2]; key = new int[] { 26, 27 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
		presentBtn = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
		presentBtn.transform.position = writeBtn.transform.position;
		x = -writeBtn.transform.localScale.x / 2.0f - presentBtn.transform.localScale.x / 2.0f;
		y = writeBtn.transform.localScale.y / 2.0f - presentBtn.transform.localScale.y / 2.0f;
		presentBtn.transform.Translate(x, y, 0.0f);
		presentBtn.transform.parent = GUI.transform;
		presentBtn.SetActive(false);

		// Clears the button handlers so the scroll pieces built next get only the list drag
		// handlers.
		textureBaseDel.onDown = null;
		textureBaseDel.onUp = null;
		textureBaseDel.onExit = null;
		textureBaseDel.onUpAsButton = null;

		{
			textureBaseDel.onDown = OnListDown;
			textureBaseDel.onDrag = OnListDrag;
			textureBaseDel.onUp = OnListUp;			
			AppTextureData textureData = AppFunc.Instance().getTextureData();
			// Builds the scroll viewport background of size scrollBGWidth by scrollBGHeight into
			// scrollBGs under parentScrollBG. Its own handlers let drags on empty viewport space
			// scroll the list.
			CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_039"], textureData.scrollTexture["parts_039"], scrollBGWidth * 1.0f, scrollBGHeight, 0, scrollBGs, parentScrollBG, AppFunc.Instance().getGameData().m_ScaleGUI, matScrollBG, UnityEngine.FilterMode.Point, true, textureBaseDel);
			parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3538f, 0.1077f, background.transform.position.z));
			// Shifts the panel by half its size, so the normalized point set above becomes its
			// lower-left corner, and pushes it 10 units deeper than the background.
			parentScrollBG.transform.Translate(scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, 10.0f);
			
			rects = new Rect[1]; key = new int[] { 15 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
			scrollUpMarkList = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			// Moves the up mark to the viewport's top edge, then down by half its own height so it
			// sits just inside.
			scrollUpMarkList.transform.Translate(0.0f, scrollBGHeight / 2.0f, -0.0001f);
			x = 0.0f;
			y = -scrollUpMarkList.transform.localScale.y / 2.0f;
			scrollUpMarkList.transform.Translate(x, y, 0.0f);
			scrollUpMarkList.transform.parent = GUI.transform;
			scrollUpMarkList.layer = 2;
			scrollUpMarkList.SetActive(false);

			rects = new Rect[1]; key = new int[] { 16 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
			scrollDownMarkList = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			// Mirror of the up mark: moved to the bottom edge, then up by half its height.
			scrollDownMarkList.transform.Translate(0.0f, -scrollBGHeight / 2.0f, -0.0001f);
			x = 0.0f;
			y = scrollDownMarkList.transform.localScale.y / 2.0f;
			scrollDownMarkList.transform.Translate(x, y, 0.0f);
			scrollDownMarkList.transform.parent = GUI.transform;
			scrollDownMarkList.layer = 2;
			scrollDownMarkList.SetActive(false);

			rects = new Rect[1]; key = new int[] { 25 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
			scrollBarList = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			// Places the scroll bar at the viewport's top-right corner. That position is stored
			// below as the bar's rest point for Update's offset.
			scrollBarList.transform.Translate(scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, -0.0001f);
			scrollBarList.transform.parent = GUI.transform;
			scrollBarList.layer = 2;
			scrollBarList.SetActive(false);
			scrollBarInitPosList = scrollBarList.transform.position;

			// アバターBG
			CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_014"], textureData.scrollTexture["parts_014"], avatarBGWidth, avatarBGHeight, 0, avatarBGs, parentAvatarBG, AppFunc.Instance().getGameData().m_ScaleGUI, matAvatarBG, UnityEngine.FilterMode.Point, false, textureBaseDel);
			parentAvatarBG.transform.position = background.transform.position;
			// Enlarges the first avatar panel piece by 1.25; both avatars copy this scale below.
			avatarBGs[0].transform.localScale = new Vector3(avatarBGWidth * 1.25f, avatarBGHeight * 1.25f, avatarBGs[0].transform.localScale.z);
			// Moves the avatar panel to the background's lower-left corner, then offsets it by
			// 18.07% of the background's width and by 8.33% of its height plus half the panel's
			// height.
			parentAvatarBG.transform.Translate(-background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, -0.0001f);
			x = background.transform.localScale.x * 0.18070f;
			y = background.transform.localScale.y * 0.0833f + avatarBGs[0].transform.localScale.y / 2.0f;
			parentAvatarBG.transform.Translate(x, y, -0.0001f);
			parentAvatarBG.SetActive(false);

			// ユーザアバター（男）.
			rects = new Rect[1]; key = new int[] { 31 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
			avatarMan = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			avatarMan.transform.localScale = avatarBGs[0].transform.localScale;
			avatarMan.transform.position = parentAvatarBG.transform.position;
			// Shifts the man avatar left by 30% of the panel width. The woman avatar below shifts
			// right by the same amount.
			avatarMan.transform.Translate(-avatarBGs[0].transform.localScale.x * 0.3f, 0.0f, -0.0001f);
			avatarMan.layer = 2; avatarMan.transform.parent = GUI.transform;
			avatarMan.SetActive(false);
			
			// ユーザアバター（女）.
			rects = new Rect[1]; key = new int[] { 31 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
			avatarWmn = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			avatarWmn.transform.localScale = avatarBGs[0].transform.localScale;
			avatarWmn.transform.position = parentAvatarBG.transform.position;
			avatarWmn.transform.Translate(avatarBGs[0].transform.localScale.x * 0.3f, 0.0f, -0.0001f);
			avatarWmn.layer = 2; avatarWmn.transform.parent = GUI.transform;
			avatarWmn.SetActive(false);

			text = string.Empty;
			// Centred in the viewport. setList puts the empty-list message here, or clears it when
			// rows exist.
			explainListText = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textBaseDel, baseTextMaterial);
			explainListText.transform.position = parentScrollBG.transform.position;
			explainListText.transform.Translate(0.0f, 0.0f, -0.0001f);
			explainListText.layer = 2;
			explainListText.transform.parent = GUI.transform;

			rects = new Rect[1]; key = new int[] { 28 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
			profileBoard = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			profileBoard.transform.localScale = new Vector3(profileBoard.transform.localScale.x * 1.2f, profileBoard.transform.localScale.y * 1.2f, profileBoard.transform.localScale.z);
			// Anchored at the normalized top-left (0, 1), then moved right and down by half its
			// size so it lies inside that corner. It is enlarged by 1.2 first, so the offset uses
			// the enlarged size.
			profileBoard.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 1.0f, background.transform.position.z));
			profileBoard.transform.Translate(profileBoard.transform.localScale.x / 2.0f, -profileBoard.transform.localScale.y / 2.0f, -0.0001f);
			profileBoard.transform.parent = GUI.transform;
			profileBoard.layer = 2;

			text = string.Empty;
			// Caption drawn on the profile board. setInfo fills it with the two names.
			profileBoardName = GUI3DTextBase.Instantiate(0, text, new Vector3(0.0f, 0.0f, 0.0f), TextAnchor.MiddleCenter, TextAlignment.Center, 46, Color.black, textBaseDel, baseTextMaterial);
			profileBoardName.transform.position = profileBoard.transform.position;
			profileBoardName.transform.Translate(0.0f, 0.0f, -0.0001f);
			profileBoardName.layer = 2;
			profileBoardName.transform.parent = GUI.transform;
		}
	}
	//----------------------------------------------------------
	// @brief 表示.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void setBtn()
	{
		// Hides every action button, then enables a set based on membership. Either couple member
		// gets back, update, write and present; anyone else gets farm and update. Expects
		// coupleUserList to hold at least two entries, since it reads [0] and [1] directly.
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		farmBtn.SetActive(false);
		livingBtn.SetActive(false);
		writeBtn.SetActive(false);
		updateBtn.SetActive(false);
		defineTextBtn.SetActive  (false);
		presentBtn.SetActive(false);
		if(coupleUserList[0].userId == uData.m_user.id || coupleUserList[1].userId == uData.m_user.id)
		{
			livingBtn.SetActive(true);
			updateBtn.SetActive(true);
			writeBtn.SetActive(true);
			presentBtn.SetActive(true);
		}
		else{
			farmBtn.SetActive(true);
			updateBtn.SetActive(true);
		}
	}

	//----------------------------------------------------------
	// @brief 夫婦情報の表示.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void setInfo()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		string text = string.Empty;
		
		// Puts the viewer's own name first when the viewer is one of the pair. For other viewers,
		// the entry marked Woman comes first; when [0] is not Woman, [1] goes first. For example,
		// a viewer matching [1] gets "[1]と\n[0]のリビング".
		if(uData.m_user.id == coupleUserList[0].userId)
		{
			text = coupleUserList[0].name + "と\n";
			text += coupleUserList[1].name + "のリビング";
		}
		else if(uData.m_user.id == coupleUserList[1].userId)
		{
			text = coupleUserList[1].name + "と\n";
			text += coupleUserList[0].name + "のリビング";
		}
		else if(coupleUserList[0].sex == SexEnum.Woman)
		{
			text = coupleUserList[0].name + "と\n";
			text += coupleUserList[1].name + "のリビング";
		}
		else{
			text = coupleUserList[1].name + "と\n";
			text += coupleUserList[0].name + "のリビング";
		}
		
		profileBoardName.GetComponent<GUI3DTextBase>().ChangeText(text);
	}

	//----------------------------------------------------------
	// @brief アバター.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void setAvatar()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		for(int i = 0; i < coupleUserList.Count; i++)
		{
			// Shows an avatar only if the user's stay time lies within the last 300 seconds. With
			// a stay at 12:00:00, a check at 12:04:59 gives a cutoff of 11:59:59, so the avatar
			// shows; a check at 12:05:01 gives 12:00:01 and hides it.
			DateTime userDate = CommonFunc.Instance().setDateTime(coupleUserList[i].stayDttm, false);
			DateTime nowDate = DateTime.Now.AddSeconds(-300);
			
			if(userDate >= nowDate)
			{
				// Each user controls the slot for their sex, so two users of the same sex share
				// one slot and the later entry in the list decides it.
				if(coupleUserList[i].sex == SexEnum.Man)
				{
					avatarMan.SetActive(true);
					avatarMan.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(coupleUserList[i].userId, coupleUserList[i].avatar.hash, TextureSizeKind.M);
				}
				else{
					avatarWmn.SetActive(true);
					avatarWmn.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(coupleUserList[i].userId, coupleUserList[i].avatar.hash, TextureSizeKind.M);
				}
			}
			else{
				if(coupleUserList[i].sex == SexEnum.Man)
				{
					avatarMan.SetActive(false);
				}
				else{
					avatarWmn.SetActive(false);
				}
			}
		}
	}

	//----------------------------------------------------------
	// @brief リストの作成.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void setList()
	{
		// Turns on the loading indicator; the end of this method turns it off again together with
		// the load mask.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		// 基底ハンドラー.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textBaseDel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureBaseDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		// 位置.
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		string text;
		Vector3 listPos = Vector3.zero;

		// リストを削除.
		impactList = 0.0f;
		// リストを空にする.
		if(listAddFlag == false)
		{
			CommonFunc.Instance().parenrCancelArray(listBase);
			CommonFunc.Instance().parenrCancelArray(faceBG);
			CommonFunc.Instance().parenrCancelArray(face);
			CommonFunc.Instance().parenrCancelArray(nameText);
			CommonFunc.Instance().parenrCancelArray(timeText);
			CommonFunc.Instance().parenrCancelArray(commentText);
			CommonFunc.Instance().parenrCancelArray(goodObjList);
			CommonFunc.Instance().parenrCancelArray(goodNumList);

			listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			setBtn();
			setInfo();
		}
		else{
			// When appending, remembers where the user has scrolled so the view can be restored
			// after the new rows are added.
			listPos = listParent.transform.position;
		}

		listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		setAvatar();

		// z位置の解決.
		pos = new Vector3(0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f);
		// 背景生成.
		for(int i = listBase.Count; i < chatLogList.Count; i++)
		{
			textureBaseDel.onDown = OnListDown;
			textureBaseDel.onDrag = OnListDrag;
			textureBaseDel.onUp = OnListUp;
			textureBaseDel.onUpAsButton = OnListTap;
			
			Rect[] rects = new Rect[1]; int[] key = new int[] { 17 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
			GameObject bodybg = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			// The first row's top edge lines up with the viewport's top. Each later row sits one
			// row height below the previous one. For example, a viewport centred at y 0 with
			// height 700 and rows 100 high puts row 0 at 300 and row 1 at 200.
			if(listBase.Count == 0)
			{
				bodybg.transform.position = parentScrollBG.transform.position;
				bodybg.transform.Translate(0, scrollBGHeight / 2 - bodybg.transform.localScale.y / 2, -0.0001f);
			}
			else{
				bodybg.transform.position = listBase[listBase.Count - 1].transform.position;
				bodybg.transform.Translate(0, -bodybg.transform.localScale.y, 0.0f);
			}
			bodybg.transform.parent = listParent.transform;
			listBase.Add(bodybg);

			textureBaseDel.onDown = null;
			textureBaseDel.onDrag = null;
			textureBaseDel.onUp = null;
			textureBaseDel.onUpAsButton = null;
			
			// お名前.
			text = string.Empty;
			text = "名前 ";
			// Any userId that does not equal [0] gets [1]'s name.
			if(chatLogList[i].userId == coupleUserList[0].userId)
			{
				text += coupleUserList[0].name;
			}
			else{
				text += coupleUserList[1].name;
			}
			
			GameObject _text = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 56, Color.black, textBaseDel, baseTextMaterial);
			_text.transform.position = listBase[i].transform.position;
			// Each label is first moved to the row's lower-left corner and then offset by
			// fractions of the row size. The name sits at 20.83% of the width and 76.29% of the
			// height, and the date at 94.30% with right alignment.
			_text.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
			float x = listBase[i].transform.localScale.x * 0.2083f;
			float y = listBase[i].transform.localScale.y * 0.7629f;
			_text.transform.Translate(x, y, -0.0001f);
			_text.layer = 2; _text.transform.parent = listParent.transform;
			nameText.Add(_text);
			
			// 日時.
			text = chatLogList[i].createDttm;
			
			_text = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleRight, TextAlignment.Right, 56, Color.black, textBaseDel, baseTextMaterial);
			_text.transform.position = listBase[i].transform.position;
			_text.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
			x = listBase[i].transform.localScale.x * 0.9430f;
			y = listBase[i].transform.localScale.y * 0.7629f;
			_text.transform.Translate(x, y, -0.0001f);
			_text.layer = 2; _text.transform.parent = listParent.transform;
			timeText.Add(_text);
			
			if(chatLogList[i].status == BBSStateKind.Manager){
				text = "このコメントは運営により削除されました。";
			}
			else if(chatLogList[i].status == BBSStateKind.Owner){
				text = "このコメントは掲示板所有者により削除されました。";
			}
			else if(chatLogList[i].status == BBSStateKind.Author){
				text = "このコメントは書き込んだユーザにより削除されました。";
			}
			else{
				text = chatLogList[i].text;
			}
			
			// コメント内容.
			int fontSize = 46;
			// Wraps the text to 75% of the row width at font size 46 before the label is created,
			// since the label does not wrap by itself.
			text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(listBase[i].transform.localScale.x * 0.75f));
			
			_text = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, textBaseDel, baseTextMaterial);
			_text.transform.position = listBase[i].transform.position;
			_text.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
			x = listBase[i].transform.localScale.x * 0.2083f;
			y = listBase[i].transform.localScale.y * 0.5800f;
			_text.transform.Translate(x, y, -0.0001f);
			_text.layer = 2; _text.transform.parent = listParent.transform;
			if(chatLogList[i].status == BBSStateKind.Manager || chatLogList[i].status == BBSStateKind.Owner || chatLogList[i].status == BBSStateKind.Author)
			{
				_text.renderer.material.color = Color.red;
			}
			
			commentText.Add(_text);
			
			
			rects = new Rect[1]; key = new int[] { 18 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
			GameObject _faceBG = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			_faceBG.transform.position = listBase[i].transform.position;
			_faceBG.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
			// Places the face frame with its lower-left corner at 3.53% by 11.57% of the row size,
			// then enlarges it by 5% around its centre.
			x = listBase[i].transform.localScale.x * 0.0353f + _faceBG.transform.localScale.x / 2.0f;
			y = listBase[i].transform.localScale.y * 0.1157f + _faceBG.transform.localScale.y / 2.0f;
			_faceBG.transform.Translate(x, y, -0.00002f);
			_faceBG.transform.localScale = new Vector3(_faceBG.transform.localScale.x * 1.05f, _faceBG.transform.localScale.y * 1.05f, _faceBG.transform.localScale.z);
			_faceBG.transform.parent = listParent.transform;
			_faceBG.layer = 2;
			faceBG.Add(_faceBG);

			// For the matching couple user, tints the frame by sex and adds a face image that
			// downloads that user's small avatar. If no user matches, the row has no face and the
			// face list falls behind the row index.
			for(int j = 0; j < coupleUserList.Count; j++)
			{
				if(chatLogList[i].userId == coupleUserList[j].userId)
				{
					Color fColor = faceBG[i].renderer.material.color;

					faceBG[i].renderer.material.color = CommonFunc.Instance().getSexBGColor(coupleUserList[j].sex);
					
					rects = new Rect[1]; key = new int[] { 18 };
					rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);
					GameObject _face = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
					_face.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(coupleUserList[j].userId, coupleUserList[j].avatar.hash, TextureSizeKind.S);
					_face.transform.localScale = new Vector3(faceBG[i].transform.localScale.x , faceBG[i].transform.localScale.y, 1.0f);
					_face.transform.position = faceBG[i].transform.position;
					_face.transform.Translate(0.0f, 0.0f, -0.00001f);
					_face.layer = 2;
					_face.isStatic = true;
					_face.transform.parent = listParent.transform;
					face.Add(_face);
					break;
				}
			}

			// The good icon uses atlas keys 32 and 33. It and its count are hidden when the good
			// value is 0 or less.
			rects = new Rect[2]; key = new int[] { 32, 33 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, key);                    
			GameObject imp = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[key[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, textureBaseDel, GUIDefine.GUIAnchor.MiddleCenter, false);
			imp.transform.position = listBase[i].transform.position;
			imp.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
			x = listBase[i].transform.localScale.x * 0.8699f;
			y = listBase[i].transform.localScale.y * 0.1846f;
			imp.transform.Translate(x, y, -0.0001f);
			imp.transform.parent = listParent.transform;
			imp.layer = 2;
			goodObjList.Add(imp);
			
			text = chatLogList[i].good.ToString();
			_text = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 52, Color.black, textBaseDel, baseTextMaterial);
			_text.transform.position = listBase[i].transform.position;
			_text.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
			x = listBase[i].transform.localScale.x * 0.9020f;
			y = listBase[i].transform.localScale.y * 0.1846f;
			_text.transform.Translate(x, y, -0.0001f);
			_text.layer = 2; _text.transform.parent = listParent.transform;
			goodNumList.Add(_text);
			
			if(chatLogList[i].good <= 0)
			{
				goodObjList[i].SetActive(false);
				goodNumList[i].SetActive(false);
			}
		}
		text = string.Empty;
		// Shows the empty-chat explanation only when no rows exist; otherwise the text is cleared.
		if(listBase.Count <= 0)
		{
			text = "ここは夫婦でのみ会話ができる場所です。\n現在書き込まれたコメントはありません。\n";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(text);
		
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2.0f;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2.0f;

		scrollBtmTrans = 0.0f;
		if(listBase.Count > 0)
		{
			// Uses row 0's height for every row, so all rows must be the same height for the
			// scroll limit to be right.
			scrollBtmTrans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
			if(scrollBtmTrans < 0)
			{
				scrollBtmTrans = 0.0f;
			}
		}

		scrollUpMarkList.SetActive(false);
		if(listBase.Count > 0)
		{
			// The list is at its top here, so this checks whether the last row's bottom, raised by
			// 30% of a row, still reaches the viewport bottom. If it does, everything fits and the
			// down mark stays hidden.
			if(dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - 
			   listBase[listBase.Count - 1].transform.localScale.y / 2.0f + 
			   listBase[listBase.Count - 1].transform.localScale.y * 0.3f)
			{
				scrollDownMarkList.SetActive(false);
			}
			else{
				scrollDownMarkList.SetActive(true);
			}
		}
		else{
			scrollDownMarkList.SetActive(false);
		}

		scrollBarList.SetActive(false);
		if(listBase.Count > 0)
		{
			// The scroll bar appears only when the last row's bottom extends below the viewport,
			// that is, when the content overflows.
			if(dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f)
			{
				scrollBarList.SetActive(true);
			}
		}
		listParent.transform.position = listPos;
		
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Releases the load mask, which the ChatLogWait to UpdateMsk path would otherwise release
		// a frame later.
		AppManager.GetAppManager().loadMaskActive(false);
	}
	//----------------------------------------------------------
	// @brief クリック時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// BGボタンを押した.
		gui.ChangeTexture(1);
	}
	//----------------------------------------------------------
	// @brief クリック時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		// BGボタンを離した.
		gui.ChangeTexture(0);
	}
	//----------------------------------------------------------
	// @brief クリック時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		// BGボタンを離した.
		gui.ChangeTexture(0);
	}
	//----------------------------------------------------------
	// @brief クリック時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnFarm(GUI3DTextureBase gui)
	{
		// Selects the Couple farm type before changing to the MainFarm scene, so that scene opens
		// the couple's farm.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		// 牧場画面に戻る.
		AppGameData gData = AppFunc.Instance().getGameData();
		gData.setSelectFarmType(FarmType.Couple);
		CommonFunc.Instance().changeScene("MainFarm",true,true);
	}
	//----------------------------------------------------------
	// @brief クリック時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnLiving(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		impactList = 0.0f;
		
		// Hiding first destroys this screen's widgets and textures before the living room panel is
		// shown in its CoupleInfo state.
		setActive(false);
		parentBase.livingRoom.setActive(true);
		parentBase.livingRoom.scene = LivingRoom.Scene.CoupleInfo;
	}
	//----------------------------------------------------------
	// @brief クリック時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnWrite(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		impactList = 0.0f;
		
		// Opens at most one keyboard at a time. Update polls it and, when it finishes, hides the
		// curtain and restores the short menu hidden here.
		if(iskBoard == false)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.shortMenu.shortMenuActive(false, false);
			CommonFunc.Instance().debugLog("key");
			iskBoard=true;
			string text =string.Empty;
			keyBoard = TouchScreenKeyboard.Open(
				text,
				TouchScreenKeyboardType.Default
				);
			CurtainDefault.SetActive(true);
		}
		
	}
	//----------------------------------------------------------
	// @brief 更新ボタン.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnUpdate(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		// A full refresh: the next Update sends the request, and setList or the error path turns
		// the indicator off again.
		scene = Scene.ChatLog;
		impactList = 0.0f;
	}
	public void OnDefineText(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		impactList = 0.0f;
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		AppUserData uData = AppFunc.Instance().getUserData();

		// Only deactivates the object. Unlike setActive(false), it keeps the widgets and textures
		// alive.
		gameObject.SetActive(false);
	}
	
	public void OnPresent(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		impactList = 0.0f;
		CommonFunc.Instance().debugLog("usertap");
		// Parses presentDttm into year, month, day, hour, minute and second. The next allowed
		// present is that time plus PRESENT_INTERVAL_TIME seconds. For example, with an interval
		// of 1800 and a last present 10 minutes ago, the allowed time is still 20 minutes ahead,
		// so the error message is shown.
		int[] dayTime = CommonFunc.Instance().splitDateTime(presentDttm, false);
		DateTime nowDttm = DateTime.Now;
		DateTime relsDttm = new DateTime(dayTime[0], dayTime[1], dayTime[2], dayTime[3], dayTime[4], dayTime[5]);
		DateTime dateDttm = relsDttm.AddSeconds(AppDefine.PRESENT_INTERVAL_TIME);
		
		// 30分以前は駄目.
		if(dateDttm > nowDttm)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("プレゼントは1ユーザ30分につき1回までしかできません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		}
		else{
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			CoupleChatUserData userdata = new CoupleChatUserData();
			
			// Takes the first couple user whose id differs from the viewer as the recipient. If
			// none differs, the new default CoupleChatUserData is passed on.
			foreach(CoupleChatUserData data in coupleUserList)
			{
				if(data.userId == uData.m_user.id)
				{
					continue;
				}
				userdata = data;
				break;
			}
			
			// Hides and destroys this screen, selects the Crop warehouse, then opens the present
			// panel aimed at the partner.
			setActive(false);
			
			gData.setWarehouseKind(WarehouseKind.Crop);
			
			parentBase.livingPresent.setActive(true);
			parentBase.livingPresent.SetInfo(userdata.userId, userdata.name);
			parentBase.livingPresent.scene = LivingPresent.Scene.SetItem;
		}
	}
	//----------------------------------------------------------
	// @brief クリック時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		
		// Starts a new gesture: clears the drag state, records the start height for the tap test,
		// and stops any running inertia.
		pastY = Input.mousePosition.y;
		
		isDraged = false;
		
		initTouchListPos = Input.mousePosition.y;
		isInitTapList = true;
		
		impactList = 0.0f;
		isImpactList = false;
	}
	//----------------------------------------------------------
	// @brief リストを離した時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnListUp(GUI3DTextureBase gui)
	{
		// Hands the last drag delta in impactList to Update, which keeps moving the list until the
		// speed decays to zero.
		isImpactList = true;
	}
	//----------------------------------------------------------
	// @brief クリック時に呼ばれます.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void OnListTap(GUI3DTextureBase gui)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		// Ignores the release when it ended a drag.
		if(isDraged == false)
		{
			// Rejects taps outside the viewport's vertical range. The check treats world y as
			// pixels measured from the screen centre by subtracting half the screen height from
			// the mouse y.
			if(parentScrollBG.transform.position.y - scrollBGHeight / 2.0f > Input.mousePosition.y - gData.m_screen_height / 2 ||
			   parentScrollBG.transform.position.y + scrollBGHeight / 2.0f < Input.mousePosition.y - gData.m_screen_height / 2 )
			{
				return;
			}
			
			// Cancels the tap if the pointer moved more than a tenth of the screen height since
			// press; on a 1920-high screen that is 192 pixels.
			float tapData = Math.Abs(initTouchListPos - Input.mousePosition.y);
			if(tapData > (gData.m_screen_height / 10.0f))
			{
				return; //　長押しはキャンセル
			}

			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			impactList = 0.0f;
			
			CommonFunc.Instance().debugLog("reporttap");
			CoupleChatUserData userdata = new CoupleChatUserData();
			
			// Finds the author of the tapped entry, using the row id as the chatLogList index.
			// With no match, the default instance is passed to the popup.
			foreach(CoupleChatUserData data in coupleUserList)
			{
				if(data.userId != chatLogList[gui.id].userId)
				{
					continue;
				}
				userdata = data;
				break;
			}
			
			// アクション種別 0{自分の}:1{配偶者}:2{配偶者以外}.
			int tapKind = 0;
			
			// The tap kind decides the popup's actions: 0 for the viewer's own entry, 1 for the
			// partner's entry seen by a member, 2 for any non-member.
			if(userdata.userId == uData.m_user.id)
			{
				tapKind = 0;
			}
			else if(coupleUserList[0].userId == uData.m_user.id || coupleUserList[1].userId == uData.m_user.id)
			{
				tapKind = 1;
			}
			else{
				tapKind = 2;
			}

			parentBase.chatListPop.setActive(true);
			parentBase.chatListPop.setInfo(chatLogList[gui.id], userdata, coupleUserList, tapKind);
			parentBase.chatListPop.Rise();
		}
	}
	private void OnListDrag(GUI3DTextureBase gui)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		
		nowY = Input.mousePosition.y;
		float y;
		float topY;
		if(listBase.Count > 0 )
		{
			// World y of the first row's top edge; with no rows, the viewport bottom is used
			// instead.
			topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
		}
		else{
			topY = dragLmtBottom;
		}
		float underY;
		if(listBase.Count > 0 )
		{
			underY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
		}
		else{
			underY = dragLmtBottom;
		}
		// Clamps the drag. If moving would pull the first row's top below the viewport top, the
		// list snaps to 0. If it would lift the last row's bottom above the viewport bottom, it
		// snaps to scrollBtmTrans. For example, with the viewport top at 350, the top row at 360
		// and a delta of -20, 340 is below 350, so y becomes 0.
		if(dragLmtTop > (topY + (nowY - pastY)) || dragLmtBottom < (underY + (nowY - pastY)))
		{
			if(dragLmtTop > (topY + (nowY - pastY)))
			{
				y = 0.0f;
			}
			else{
				y = scrollBtmTrans;
			}
		}
		else{
			y = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, y, listParent.transform.localPosition.z);
		
		{
			// Any movement this frame counts as a drag. The block below undoes this while the
			// pointer stays within 10 pixels of the press point, and after 10 pixels it stops
			// checking, so later small moves still count.
			isDraged = (pastY != nowY) ? true : false;
		}
		if(isInitTapList == true)
		{
			float sa;
			if(initTouchListPos > nowY)
			{
				sa = initTouchListPos - nowY;
			}
			else{
				sa = nowY - initTouchListPos;
			}
			if(sa < 10)
			{
				isDraged = false;
			}
			else{
				isInitTapList = false;
			}
		}
		
		impactList = nowY - pastY;

		if(listBase.Count > 0 )
		{
			// Trims 30% of a row from both ends, so a mark shows only when at least that much of
			// the end row lies outside the viewport.
			topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
		}
		else{
			topY = dragLmtTop;
		}
		if(listBase.Count > 0 )
		{
			underY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
		}
		else{
			underY = dragLmtBottom;
		}
		
		if(listBase.Count > 0)
		{
			if(dragLmtTop < topY || dragLmtBottom > underY)
			{
				if(dragLmtTop > (topY + (nowY - pastY)))
				{
					scrollUpMarkList.SetActive(false);
				}
				else{
					scrollUpMarkList.SetActive(true);
				}
				if(dragLmtBottom <= (underY + (nowY - pastY)))
				{
					scrollDownMarkList.SetActive(false);
				}
				else{
					scrollDownMarkList.SetActive(true);
				}
			}
		}

		if(listBase.Count > 0){
			if(addReadLogFlag == true)
			{
				// Asks for more entries only if the server said more exist, fewer than 100 are
				// loaded, and this drag clamped the list exactly to the bottom. The equality holds
				// only in the clamped branch, which assigns scrollBtmTrans directly.
				if(chatLogList.Count < 100)
				{
					if(y == scrollBtmTrans)
					{
						addReadLogFlag = false;
						scene = Scene.ChatAddLog;
					}
				}
			}
		}

		pastY = nowY;
	}
	private void Update()
	{
		switch(scene)
		{
		case Scene.ChatLog:
			// Sends the request and moves on in the same frame, so each request is sent only once.
			getServerChatLog();
			scene = Scene.ChatLogWait;
			break;
		case Scene.ChatAddLog:
			getServerAddChatLog();
			scene = Scene.ChatLogWait;
			break;
		case Scene.ChatLogWait:
			// Waits for the ApiRequest flag, then clears it so the next request can signal again.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
			{
				CommonFunc.Instance().debugLog("scene ChatLogWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.UpdateMsk;
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			if(iskBoard)
			{
				CommonFunc.Instance().debugLog("don" + keyBoard.done);
				CommonFunc.Instance().debugLog("can" + keyBoard.wasCanceled);
				if(keyBoard.done)
				{
					if(keyBoard.wasCanceled == false)
					{
						CommonFunc.Instance().debugLog("key");
						string changeData = keyBoard.text;
						// Strips line breaks and keeps at most 32 characters; a 40-character entry
						// sends only its first 32. An empty result shows an error instead of
						// posting.
						changeData = changeData.Replace("\n", string.Empty);
						
						if(changeData.Length > 32)
						{
							changeData = changeData.Substring(0, 32);
						}
						
						if(changeData != string.Empty)
						{
							tempComment = changeData;
							getServerBBWrite(tempComment);
						}
						else{
							GUIDefine.OnMouseDelegate<GUI3DTextureBase> canvas;
							canvas = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
							string text = string.Empty;
							text = "何も入力されていません";
							AppManager.GetAppManager().errorWnd.ChangeExplain(text);
							canvas.onUpAsButton = 
								delegate(GUI3DTextureBase g)
							{
								SingletonAudio<SoundPlayer>.instance.playSE("back");
								AppManager.GetAppManager().errorWnd.Hide();
							};
							AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(canvas);
							AppManager.GetAppManager().errorWnd.Rise(10.0f);
						}
					}
					// Done or cancelled, the keyboard state is reset and the curtain and short
					// menu are restored; a keyboard that vanishes without finishing gets the same
					// reset below.
					iskBoard=false;
					CurtainDefault.SetActive(false);
					keyBoard.active = false;
					parentBase.shortMenu.shortMenuActive(true, false);
				}
				else if(TouchScreenKeyboard.visible == false)
				{
					iskBoard=false;
					CurtainDefault.SetActive(false);
					keyBoard.active = false;
					parentBase.shortMenu.shortMenuActive(true, false);
				}
			}

			// リストの慣性.
			if(isImpactList == true)
			{
				// ゲームデータ.
				AppGameData gData = AppFunc.Instance().getGameData();

				// 位置Y.
				float topY;
				if(listBase.Count > 0 )
				{
					topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
				}
				else{
					topY = dragLmtTop;
				}
				float underY;
				if(listBase.Count > 0 )
				{
					underY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
				}
				else{
					underY = dragLmtBottom;
				}
				// Same clamp as OnListDrag, using the inertia speed instead of the pointer delta.
				// Hitting either end snaps the list to 0 or to scrollBtmTrans.
				if(dragLmtTop > (topY + impactList) || dragLmtBottom < (underY + impactList))
				{
					if(dragLmtTop > (topY + impactList))
					{
						moveY = 0.0f;
					}
					else{
						moveY = scrollBtmTrans;
					}
				}
				else{
					moveY = listParent.transform.localPosition.y + impactList;
					isDraged = true;
				}
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

				
				if(listBase.Count > 0 )
				{
					topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
				}
				else{
					topY = dragLmtTop;
				}
				if(listBase.Count > 0 )
				{
					underY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
				}
				else{
					underY = dragLmtBottom;
				}
				
				if(listBase.Count > 0)
				{
					if(dragLmtTop < topY || dragLmtBottom > underY)
					{
						if(dragLmtTop > (topY + impactList))
						{
							scrollUpMarkList.SetActive(false);
						}
						else{
							scrollUpMarkList.SetActive(true);
						}
						if(dragLmtBottom <= (underY + impactList))
						{
							scrollDownMarkList.SetActive(false);
						}
						else{
							scrollDownMarkList.SetActive(true);
						}
					}
				}

				if(listBase.Count > 0){
					if(addReadLogFlag == true)
					{
						if(chatLogList.Count < 100)
						{
							if(moveY == scrollBtmTrans)
							{
								addReadLogFlag = false;
								scene = Scene.ChatAddLog;
							}
						}
					}
				}
				
				isDraged = (pastY != nowY) ? true : false;
				
				// Decays the speed toward zero by m_ScaleGUI per frame and stops once it reaches
				// or crosses zero. With scale 1 and speed 2.5, the list moves by 2.5, 1.5 and 0.5,
				// then stops at -0.5. A speed of exactly 0 goes to the else branch and stops after
				// one step.
				if(impactList > 0.0f)
				{
					impactList	-= 1.0f * gData.m_ScaleGUI;
					if(impactList <= 0.0f)
					{
						isImpactList = false;
					}
				}
				else{
					impactList	+= 1.0f * gData.m_ScaleGUI;
					if(impactList >= 0.0f)
					{
						isImpactList = false;
					}
				}
				
			}
			
			float scrollBarTop = 0.0f;
			
			if(listBase.Count > 0)
			{
				// Moves the bar in proportion to scroll progress: bar offset = viewport height ×
				// list y / scroll range. For example, a range of 300, a height of 700 and list y
				// 150 put the bar 350 below its rest point. With no overflow the bar stays at
				// rest.
				float btmTrans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
				if(btmTrans > 0)
				{
					float presentY = listParent.transform.position.y;
					scrollBarTop = scrollBGHeight * presentY / btmTrans;
				}
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPosList.y - scrollBarTop, scrollBarList.transform.position.z);
			}
			break;
		}
	}
	//----------------------------------------------------------
	// @brief サーバとの通信.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void getServerChatLog()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		// A full load: the response replaces chatLogList and setList rebuilds every row.
		listAddFlag = false;

		Hashtable param = new Hashtable();
		// ouid is sent only when viewing another user's couple; log=1 is sent on every request.
		if(gData.m_selectUserId != uData.m_user.id){
			param.Add("ouid", gData.m_selectUserId.ToString());
		}
		param.Add("log", "1");

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("couple.chat", param, getRequestCoupleChat, false);
	}
	
	//----------------------------------------------------------
	// @brief サーバとの通信.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void getServerAddChatLog()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		listAddFlag = true;
		
		Hashtable param = new Hashtable();
		if(gData.m_selectUserId != uData.m_user.id){
			param.Add("ouid", gData.m_selectUserId.ToString());
		}
		param.Add("log", "1");
		// Sends the idx of the last loaded entry as the paging cursor. It is only reached after a
		// scroll with rows present, so chatLogList is not empty here.
		param.Add("first", chatLogList[chatLogList.Count - 1].idx.ToString());
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("couple.chat", param, getRequestCoupleChat, false);
	}
	
	//----------------------------------------------------------
	// @brief チャットの取得.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void getRequestCoupleChat(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestCoupleChat");
		// Stops when serverRequestState reports the response as not usable.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}
		AppManager.GetAppManager().loadAndServerObjActive(false);
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			
			CommonFunc.Instance().debugLog("RequestCoupleChat ok");
			// ゲームデータ取得.
			AppGameData gData = AppFunc.Instance().getGameData();
			IDictionary dict = Json.Deserialize(result.text) as IDictionary;
			
			// Sets defaults before parsing, so missing fields give an epoch present time and no
			// further paging.
			presentDttm = "1970-01-01 00:00:00";
			if(dict.Contains("present_dttm") && dict["present_dttm"] != null) presentDttm = dict["present_dttm"].ToString();
			
			addReadLogFlag = false;
			if(dict.Contains("more") && dict["more"] != null){
				addReadLogFlag = bool.Parse(dict["more"].ToString());
			}
			
			// The user list is always replaced, while the log is cleared only for full loads, so
			// appended pages add to the entries already loaded.
			coupleUserList.Clear();
			if(dict.Contains("users") && dict["users"] != null){
				IList dict1 = dict["users"] as IList;
				gData.setCoupleChatUserData(ref coupleUserList, dict1);
			}
			
			// リストを空に.
			if(listAddFlag == false)
			{
				chatLogList.Clear();
			}
			
			if(dict.Contains("log") && dict["log"] != null){
				IList dict1 = dict["log"] as IList;
				
				gData.setCoupleChatLog(ref chatLogList, dict1);
			}
			
			setList();
			// Shows the level-up popup when the server data left a pending level, then resets it
			// to 0 so the popup appears only once.
			if(gData.m_klevelInfo.klevel > 0)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> canvas;
				canvas = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				canvas.onUpAsButton = null;
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc(canvas);
				
				gData.m_klevelInfo.klevel = 0;
			}
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
		{
			// Code 1 means the viewer is not in a couple. Confirming the error reselects the
			// viewer's own farm and changes to MainFarm.
			AppGameData gData = AppFunc.Instance().getGameData();
			AppUserData uData = AppFunc.Instance().getUserData();
			
			
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> canvas;
			canvas = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "カップルではありません";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			canvas.onUpAsButton = 
				delegate(GUI3DTextureBase g)
			{
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					gData.setSelectUserId(uData.m_user.id);
					gData.setSelectFarmType(FarmType.Own);
					CommonFunc.Instance().changeScene("MainFarm",true,true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(canvas);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// Texボタン.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> canvas;
			canvas = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string text = "カップルチャットエラーが発生しました";
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 3:
				text = "対象のログが見つかりません";
				break;
			case 4:
				text = "すでに削除されています";
				break;
			case 5:
				text = "違うカップルです";
				break;
			case 6:
				text = "自分のログです";
				break;
			case 7:
				text = "すでにグッドしています";
				break;
				
			// Code 2 carries a text_error subcode in the body: 1 for empty input, 2 for too long,
			// 3 for blocked words. Any other subcode keeps the generic message.
			case 2:
				IDictionary _dict = Json.Deserialize(result.text) as IDictionary;
				switch(int.Parse(_dict["text_error"].ToString()))
				{
				case 1:
					text = "入力されていません";
					break;
				case 2:
					text = "入力文字数がオーバーしています";
					break;
				case 3:
					text = "NGワードが含まれてます";
					break;
				}
				break;
				
			default:
				text = "カップルチャットエラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			canvas.onUpAsButton = 
				delegate(GUI3DTextureBase g)
			{
				AppGameData gData = AppFunc.Instance().getGameData();
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				// Confirming any other error reloads the Living scene.
				CommonFunc.Instance().changeScene("Living",true,true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(canvas);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		// On errors the loading indicator and mask are released here. On success setList has
		// already refreshed the list.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code != 0){
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			AppManager.GetAppManager().loadMaskActive(false);
		}
	}
	
	//----------------------------------------------------------
	// @brief サーバとの通信.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void getServerBBWrite(string target)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		

		// The response carries the full log, so the list is rebuilt from scratch.
		listAddFlag = false;

		// Line breaks are removed again here, so callers may pass raw keyboard text.
		target = target.Replace("\n", string.Empty);

		Hashtable param = new Hashtable();
		if(gData.m_selectUserId != uData.m_user.id){
			param.Add("ouid", gData.m_selectUserId.ToString());
		}
		param.Add("log", "1");
		// The write goes through the same "couple.chat" call and response handler as a log fetch,
		// so the reply also refreshes the list.
		param.Add("message", target);
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("couple.chat", param, getRequestCoupleChat, false);
	}
	
	//----------------------------------------------------------
	// @brief グッドの結果.
	// @param[in] .
	// @return .
	//----------------------------------------------------------
	public void getRequestChatGood(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBBWrite");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}
		// The pending comment text is cleared for every usable response, success or error.
		tempComment = string.Empty;
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			// ゲームデータ取得.
			IDictionary dict = Json.Deserialize(result.text) as IDictionary;
			
			AppManager.GetAppManager().loadMaskActive(false);
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			// Sets the good count of the entry whose idx equals goodIdx to 1, then stops at the
			// first match.
			foreach(CoupleChatLog data in chatLogList)
			{
				if(data.idx != goodIdx)
				{
					continue;
				}
				data.good = 1;
				break;
			}
			// Closes the entry popup, shows a short confirmation, then calls setList.
			parentBase.chatListPop.Hide();
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("グッドボタンを押しました");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
			setList();
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
		{
			// Same membership failure handling as in getRequestCoupleChat: confirming returns to
			// the viewer's own farm.
			AppGameData gData = AppFunc.Instance().getGameData();
			AppUserData uData = AppFunc.Instance().getUserData();
			
			
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> canvas;
			canvas = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			text = "カップルではありません";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			canvas.onUpAsButton = 
				delegate(GUI3DTextureBase g)
			{
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					gData.setSelectUserId(uData.m_user.id);
					gData.setSelectFarmType(FarmType.Own);
					CommonFunc.Instance().changeScene("MainFarm",true,true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(canvas);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// Texボタン.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> canvas;
			canvas = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string text = "カップルチャットエラーが発生しました";
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 3:
				text = "対象のログが見つかりません";
				break;
			case 4:
				text = "すでに削除されています";
				break;
			case 5:
				text = "違うカップルです";
				break;
			case 6:
				text = "自分のログです";
				break;
			case 7:
				text = "すでにグッドしています";
				break;
				
			// Reads the same text_error subcodes as the chat handler.
			case 2:
				IDictionary _dict = Json.Deserialize(result.text) as IDictionary;
				switch(int.Parse(_dict["text_error"].ToString()))
				{
				case 1:
					text = "入力されていません";
					break;
				case 2:
					text = "入力文字数がオーバーしています";
					break;
				case 3:
					text = "NGワードが含まれてます";
					break;
				}
				break;
				
			default:
				text = "カップルチャットエラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			canvas.onUpAsButton = 
				delegate(GUI3DTextureBase g)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Living",true,true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(canvas);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
