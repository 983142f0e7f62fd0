/*
 * Builds and runs a tutorial copy of the friend list screen. One packed texture atlas feeds a
 * background, a row of header buttons, a scroll frame and one grid cell per FriendUser, and each
 * cell carries a name, levels, friendship, last login, an avatar and marks. Instantiate calls
 * Init, which sizes the scroll area and creates empty lists but leaves the object inactive.
 * setActive(true) then runs InitView to build the fixed GUI, and setActive(false) destroys it. The
 * tutorial step methods fill userList, call setList to rebuild the rows, and wire one button or
 * row so that its tap moves the owning tutorial to its next scene. Black curtain quads cover the
 * seven main buttons, and a button step hides only the curtain of the button the arrow cursor
 * points at.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// MonoBehaviour that owns every GUI object of the tutorial friend list. parentBase supplies the
/// GUI root, the short menu, the per-column offset vectors used to lay out a row, and the tutorial
/// controllers whose scene fields the tap handlers advance.
/// </summary>
public class TutoFriendList : MonoBehaviour {
	/// <summary>
	/// Set once in Init. setActive, setList and every tap handler read it, so Init must run before
	/// any of them.
	/// </summary>
	public TutorialBase parentBase { get; private set; }

	/// <summary>
	/// Holds a fraction of the screen width until Init multiplies it by m_screenRect.width. For
	/// example, on a 640-wide rect it becomes about 481.2. From then on setList and the drag limits
	/// treat it as the scroll area's width, in the same units as a frame's localScale.
	/// </summary>
	public float scrollBGWidth = 0.75182f;
	/// <summary>
	/// Works like scrollBGWidth but for height. On a 960-high rect, 0.66925 becomes about 642.5.
	/// setList uses it for the top edge of the grid and for the scroll bottom.
	/// </summary>
	public float scrollBGHeight = 0.66925f;
	/// <summary>
	/// Handed to setOnePlanePopWindow together with parentScrollBG when InitView builds the scroll
	/// frame.
	/// </summary>
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public Material matScrollBG;
	public bool maskFlag;
	public GameObject nullText;
	public GameObject divorceApplyBtn;
	public GameObject divorceConfirmBtn;
	public GameObject divorceCancelBtn;
	public float initTouchPos;
	public bool isInitTap;
	/// <summary>
	/// Reset to 0 at the start of every setList call.
	/// </summary>
	public float impact;
	public bool isImpact;
	/// <summary>
	/// Set by setList to how far the grid extends below the scroll area, never below 0.
	/// </summary>
	public float scrollBtmTrans;
	public Vector3 scrollBarInitPos;

	/// <summary>
	/// Root of everything InitView and setList create. It is a child of this object, and
	/// setActive(false) destroys it with all its children.
	/// </summary>
	public GameObject GUI { get; private set; }					// GUI
	/// <summary>
	/// Parent of every per-row object that setList creates. setList puts it back at local origin
	/// before it lays out rows again.
	/// </summary>
	public GameObject listParent { get; private set; }
	
	/// <summary>
	/// Receives InitView's PATH array. Index i here matches rectUVs[i], which lets btnCurtain and
	/// setList pass the matching path next to each atlas rect after InitView has run.
	/// </summary>
	public string[] textureImagePaths;							// パスだけ入った配列
	/// <summary>
	/// Holds the source textures only while they are packed. InitView nulls each slot right after
	/// PackTextures.
	/// </summary>
	public Texture2D[] texBase;
	/// <summary>
	/// Atlas of all PATH textures, built by PackTextures in InitView. It is destroyed both in
	/// OnDestroy and when setActive(false) runs.
	/// </summary>
	public Texture2D texMain;									// 合成してベースとなるTexture
	/// <summary>
	/// UV rectangle of each packed texture, in PATH order. The numbers in every numArray index into
	/// this array.
	/// </summary>
	public Rect[] rectUVs;
	/// <summary>
	/// First created with the Custom/DiffuseZ shader and the atlas. It is then replaced with the
	/// material that the background's MeshRenderer ends up sharing, and all later quads are built
	/// with that material.
	/// </summary>
	public Material baseMaterial;
	/// <summary>
	/// Shared material read from explainText. Most text objects later created in setList use it.
	/// </summary>
	public Material baseTextMaterial;
	/// <summary>
	/// Shared material read from nullText. setList uses it only for the red proposal-count text.
	/// </summary>
	public Material subTextMaterial;
	public List<Texture2D> listTexMain;							// テクスチャ格納リスト
	public List<Material> listBaseMaterial;						// マテリアル格納リスト

	public GameObject background { get; private set; }			// 背景
	public GameObject backBtn { get; private set; }				// 戻るボタン
	public GameObject myRoomBtn { get; private set; }				// マイルームボタン
	public GameObject confirmBtn { get; private set; }
	public GameObject proposeBtn { get; private set; }
	public GameObject maxaddBtn { get; private set; }			// 友達ボタン
	public GameObject searchBtn { get; private set; }			// 友達候補ボタン
	public GameObject sortBtn { get; private set; }				// ソートボタン
	public GameObject leftBtn { get; private set; }				// 左カーソル
	public GameObject rightBtn { get; private set; }				// 右カーソル
	public GameObject backBtnCur { get; private set; }				// 戻るボタン
	public GameObject myRoomBtnCur { get; private set; }				// マイルームボタン
	/// <summary>
	/// Curtain quads over the matching buttons, built by btnCurtain. They start active, and a
	/// tutorial step deactivates one to expose the button the cursor points at. The tap handler
	/// then usually reactivates it.
	/// </summary>
	public GameObject confirmBtnCur { get; private set; }
	public GameObject proposeBtnCur { get; private set; }
	public GameObject maxaddBtnCur { get; private set; }			// 友達ボタン
	public GameObject searchBtnCur { get; private set; }			// 友達候補ボタン
	public GameObject sortBtnCur { get; private set; }				// ソートボタン
	/// <summary>
	/// Both this and proposeIcon are built from atlas entry 33. They stay hidden until
	/// setTutoFriendEntry120 or setTutoPropose050 activates them.
	/// </summary>
	public GameObject confirmIcon { get; private set; }			// 友人確認icon
	public GameObject proposeIcon { get; private set; }			// 告白icon
	/// <summary>
	/// One frame per userList entry, appended in userList order. Because setList reads
	/// listBase[cnt] while building a row, each of these per-row lists only lines up with userList
	/// when it is empty at the start of the loop.
	/// </summary>
	public List<GameObject> listBase { get; private set; }		// ユーザーの土台格納リスト
	public GameObject listBelt { get; private set; }				// タイトル枠
	public GameObject listTitle { get; private set; }				// タイトル表記
	public GameObject pageNumFrame { get; private set; }			// ページ数枠

	// ドラッグ情報
	public bool isDraged { get; private set; }					// ドラッグ中かどうか
	public float moveY { get; private set; }						// 移動量
	public float pastY { get; private set; }						// ドラッグ位置
	public float nowY { get; private set; }						// ドラッグ位置
	/// <summary>
	/// World y of the scroll area's top edge, recomputed at the end of each setList.
	/// </summary>
	public float dragLmtTop { get; private set; }				// 動かしていい所（TOP）
	/// <summary>
	/// World y of the scroll area's bottom edge, recomputed with dragLmtTop.
	/// </summary>
	public float dragLmtBottom { get; private set; }				// 動かしていい所（BOTTOM）

	/// <summary>
	/// Per-row text and icon lists. They are parallel to listBase, and the step methods read index
	/// 1 of each when they hand the second row to the popup.
	/// </summary>
	public List<GameObject> listName { get; private set; }		// 名前リスト
	public List<GameObject> listLevel { get; private set; }		// レベルリスト
	public List<GameObject> listKLevel { get; private set; }		// 婚活レベルリスト
	public List<GameObject> listFace { get; private set; }		// アイコンリスト
	public List<GameObject> listFaceBG { get; private set; }		// アイコンの後ろの色親リスト
	public List<GameObject> listMarriage { get; private set; }	// 結婚マークリスト
	public List<GameObject> listWishType { get; private set; }	// 好感度リスト
	public List<GameObject> listLastLogin { get; private set; }	// 最終ログイン日時リスト
	public List<GameObject> listMyIcon { get; private set; }		// マークリスト
	public List<GameObject> listPropFrame { get; private set; }		// プロポーズ枠リスト
	public List<GameObject> listPropNum { get; private set; }		// プロポーズ数リスト
	/// <summary>
	/// A single object rather than a list. setList creates it only for rows that meet the
	/// divorce-request condition, and destroys the previous one at the start of each rebuild.
	/// </summary>
	public GameObject requestTime { get; private set; }			// 離婚申請中リスト

	public GameObject explainText { get; private set; }
	public GameObject explainListText { get; private set; }
	public GameObject pageNumText { get; private set; }
	public GameObject sortText { get; private set; }
	public GameObject userNumText { get; private set; }
	/// <summary>
	/// Animated arrow loaded from a prefab. The step methods move it next to the control the player
	/// must tap and show or hide it.
	/// </summary>
	public GameObject tutoCursor { get; private set; }

	/// <summary>
	/// Row 0 is the player's own entry when SetInitData fills the list. Several steps assign the
	/// caller's list directly, so this field and the caller then share one List object.
	/// </summary>
	public List<FriendUser> userList;
	public FriendStatus friendStatus;
	/// <summary>
	/// AppConst.INVALID until setTutoPropose120 stores a partner id. setList compares it with each
	/// row's user_id to decide where the marriage mark shows.
	/// </summary>
	public int coupleID;
	/// <summary>
	/// Starts true and is set to false by InitView. No other shown code reads it.
	/// </summary>
	public bool initCreateFlag = true;
	/// <summary>
	/// Number of columns in the grid. Cell cnt goes to column cnt % columnCnt and row cnt /
	/// columnCnt.
	/// </summary>
	public int columnCnt = 2;
	/// <summary>
	/// Index i names the category whose flag is m_friendSortCateAKind[i]. With four names, any flag
	/// set at index 4 or above would index past this array in setList.
	/// </summary>
	public string[] sortCateANames = new string[] { "男性", "女性", "未婚", "既婚" };
	/// <summary>
	/// Indexed by m_friendSortCateBKind, so valid values are 0 to 4. AppConst.INVALID means no name
	/// is appended.
	/// </summary>
	public string[] sortCateBNames = new string[] { "最終ログイン順", "好感度が高い順", "友達ﾘｽﾄ登録順", "農園ﾚﾍﾞﾙ高い順", "婚活ﾚﾍﾞﾙ高い順" };

	/// <summary>
	/// Factory. It creates a GameObject under the parent's GUI, adds this component, runs Init on
	/// it and returns it, so callers receive an initialised but inactive list.
	/// </summary>
	public static TutoFriendList Instantiate(TutorialBase parent) {
		GameObject go = new GameObject("TutoFriendList");
		go.transform.parent = parent.GUI.transform;
		go.AddComponent<TutoFriendList>();
		go.GetComponent<TutoFriendList>().Init(parent);
		return go.GetComponent<TutoFriendList>();
	}
	
	/// <summary>
	/// Prepares the sizes and empty containers without building any GUI. Each call multiplies the
	/// scroll fractions by the screen size again, so it must run only once per instance.
	/// </summary>
	public void Init(TutorialBase parent) {
		
		parentBase = parent;

		// Turns the fraction into the size setList uses. For example, 0.75182 × 640 = 481.17.
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		scrollBarInitPos=new Vector3(0,0,0);

		listBase = new List<GameObject>();
		userList = new List<FriendUser>();
		listName = new List<GameObject>();
		listLevel = new List<GameObject>();
		listKLevel = new List<GameObject>();
		listFace = new List<GameObject>();
		listFaceBG = new List<GameObject>();
		listMarriage = new List<GameObject>();
		listWishType = new List<GameObject>();
		listLastLogin = new List<GameObject>();
		listMyIcon = new List<GameObject>();
		listPropFrame = new List<GameObject>();
		listPropNum = new List<GameObject>();
		// friendStatus.friend_num decides which guide text setList shows when the list holds only
		// the player.
		friendStatus = new FriendStatus();
		// With no partner set, the marriage mark stays hidden on every row unless a row's user_id
		// equals AppConst.INVALID.
		coupleID = AppConst.INVALID;

		// Nothing is visible or built until setActive(true) runs InitView.
		gameObject.SetActive(false);
		
	}

	/// <summary>
	/// Frees the atlas and materials, then runs the setActive(false) path, which destroys the same
	/// assets again along with the GUI tree.
	/// </summary>
	public void OnDestroy() {
		
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		Destroy(subTextMaterial);

		setActive(false);
	}
	
	/// <summary>
	/// The single switch between the two states. true builds the whole fixed GUI, and false tears
	/// it down. Each true call makes a new GUI tree through InitView, and only the false branch
	/// destroys the old one, so the two calls must be paired.
	/// </summary>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		
		if(!isActive) {
			// These four assets are created in InitView, or taken from objects created there, so
			// they are destroyed together with the GUI.
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(subTextMaterial);
			
			// Destroying GUI also removes listParent, the rows, the curtains, the cursor and every
			// button, because InitView and setList parent them all under GUI.
			Destroy(listParent);
			Destroy(GUI);
			
			// Both branches turn the short menu off, so the menu never shows while this screen is
			// open or right after it closes.
			parentBase.shortMenu.shortMenuActive(false, false);
		}
		else {
			InitView();
			// Runs after InitView has nulled its references to the source textures, so those loads
			// can be released now that only the atlas holds their pixels.
			Resources.UnloadUnusedAssets();
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}
	
	/// <summary>
	/// Builds the fixed part of the screen once per activation. It loads and packs the atlas, then
	/// creates the background, header buttons, arrows, scroll frame, page and title parts, guide
	/// text, the two marker icons and the cursor, and finally calls btnCurtain. Most parts start
	/// hidden, and the step methods reveal them. The order matters: later objects copy earlier
	/// objects' positions, and btnCurtain needs every button already placed.
	/// </summary>
	public void InitView() {
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// These delegate sets are passed to every Instantiate call below. The on3d fields are
		// changed between calls, which decides which callbacks each later object is built with.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> on3dtext = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 ZEROPOS = new Vector3(0f, 0f, 0f);
		
		// GUI用オブジェクトインスタンス
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		// リスト用GO
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		
		parentScrollBG=new GameObject("parentScrollBG");
		parentScrollBG.transform.parent=GUI.transform;
		
		initCreateFlag=false;
		
		// 使用するテクスチャパス一覧
		string[] PATH = {
			/*0*/"Image/GUI/Window/window_044",
			/*1*/"Image/null",
			/*2*/"Image/GUI/Button/button_096_0",		//	backBtn
			/*3*/"Image/GUI/Button/button_096_1",		//
			/*4*/"Image/GUI/Button/button_263_0",		//	confirmBtn
			/*5*/"Image/GUI/Button/button_263_1",		//
			/*6*/"Image/GUI/Button/button_261_0",		//	friendBtn
			/*7*/"Image/GUI/Button/button_261_1",		//
			/*8*/"Image/GUI/Button/button_262_0",		//	searchBtn
			/*9*/"Image/GUI/Button/button_262_1",		//
			/*10*/"Image/GUI/Button/button_258_0",		//	sortBtn
			/*11*/"Image/GUI/Button/button_258_1",		//
			/*12*/"Image/GUI/Parts/parts_020",			//	銀座金具
			/*13*/"Image/GUI/Parts/parts_021",			//
			/*14*/"Image/GUI/Item/scrollMark",			//	スクロールバー
			/*15*/"Image/GUI/Parts/parts_130",			//	自分以外の枠
			/*16*/"Image/GUI/Parts/parts_017",			//	自分以外のユーザーの顔の枠
			/*17*/"Image/GUI/Icon/icon_010",			//	結婚申請中アイコン
			/*18*/"Image/GUI/Icon/icon_011",			//	結婚マーク
			/*19*/"Image/GUI/Icon/icon_020",			//	自分のマーク
			/*20*/"Image/GUI/Parts/parts_128_0",			//	リストのヒモ
			/*21*/"Image/GUI/Parts/parts_129_0",			//	友人リストのタイトルのバー
			/*22*/"Image/GUI/Button/button_259_0",		//	左矢印
			/*23*/"Image/GUI/Button/button_259_1",		//
			/*24*/"Image/GUI/Button/button_260_0",		// 	右矢印
			/*25*/"Image/GUI/Button/button_260_1",		//
			/*26*/"Image/GUI/Parts/parts_127_0",		//	ページ数の背景
			/*27*/"Image/GUI/Button/button_097_0",		//	searchBtn
			/*28*/"Image/GUI/Button/button_097_1",		//
			/*29*/"Image/GUI/Button/button_289_0",		// 	confirm
			/*30*/"Image/GUI/Button/button_289_1",		//
			/*31*/"Image/GUI/Parts/parts_126",			//	自分行の色枠
			/*32*/"Image/GUI/Icon/icon_034", 			//	確認カーソル
			/*33*/"Image/GUI/Icon/icon_015",			//	告白カーソル
			/*34*/"Image/GUI/Button/button_298_0",		//	結婚申請ボタン
			/*35*/"Image/GUI/Button/button_298_1",		//	結婚申請ボタンBOP
			/*36*/"Image/GUI/Button/button_303_0",		//	一緒に居続ける
			/*37*/"Image/GUI/Button/button_303_1",		//	一緒に居続けるボタンBOP
			/*38*/"Image/GUI/Button/button_304_0",		//	結婚解消ボタン
			/*39*/"Image/GUI/Button/button_304_1",		//	結婚解消ボタンBOP
			/*40*/"Image/GUI/Parts/parts_140",			//	解消申請中
			/*41*/"Image/GUI/Item/button_curtain",					//
			/*42*/"Image/GUI/Parts/parts_130_1",		//	自分用の枠
	};
		// PATH has 43 entries, indices 0 to 42. Every numArray value below indexes both PATH and
		// rectUVs, so inserting or reordering an entry shifts every lookup after it.
		textureImagePaths = PATH;
		
		texBase = new Texture2D[PATH.Length];
		
		for (int i = 0; i < PATH.Length; i++) {
			
			// Loads each source texture by path in PATH order, so texBase[i] lines up with
			// PATH[i].
			texBase[i] = (Texture2D)Resources.Load(PATH[i]);
			
		}
		
		// The 0×0 texture is only a target. Unity's PackTextures resizes it to hold every source
		// with 1 pixel of padding, up to 4096 pixels per side. It returns the UV rects in the same
		// order as texBase.
		texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f, 1.0f, 1f);
		
		for (int i = 0; i < PATH.Length; i++) {
			// Dropping the references to the sources lets GC.Collect, and the UnloadUnusedAssets
			// call after InitView, release them. Only the atlas stays in use.
			texBase[i] = null;
		}
		
		// インスタンス作った後はタイトルに来るまでアンロードしない様に。
		GC.Collect();
		
		
		//------BackGround------//
		
		Rect[] uvs;
		int[] numArray;
		
		uvs = new Rect[1];
		numArray = new int[1] { 0 };
		// numArray {0} selects the window_044 rect from the atlas for the full-screen background.
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		// The background sits at z 10. The buttons below are placed at its z and then pulled
		// toward negative z in small steps.
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 10), uvs, PATH[numArray[0]],
		                                          baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		// Layer 2 is Unity's built-in Ignore Raycast layer. It is used here for the background and
		// for the texts and marks, but not for the buttons.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		
		// ベースマテリアルを保存
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		
		// ユーザーが居ない時の表示
		string nulltxt=string.Empty;
		nullText = GUI3DTextBase.Instantiate(0, nulltxt, ZEROPOS,
		                                     TextAnchor.MiddleLeft, TextAlignment.Left, (int)(40), Color.red, on3dtext, (Material)null);

		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		subTextMaterial=nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.renderer.material.color=new Color(0,0.3f,1f);
		nullText.SetActive(false);

		
		// BGのマテリアルを取り出しておく
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// 説明
		string eText = string.Empty;

		explainText = GUI3DTextBase.Instantiate(0, eText, ZEROPOS, TextAnchor.MiddleCenter, TextAlignment.Center, (int)(40), Color.black, on3dtext, (Material)null);
		// Three steps place the text: start at the background's centre, move by half its scale to
		// the bottom-left corner, then move to 62.5% of its width and 82.5% of its height. For
		// example, a 10 × 20 background gives offsets of 6.25 and 16.5 from that corner.
		explainText.transform.position = background.transform.position;	//初期位置設定
		explainText.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, 0);	//基準設定
		float moveX = background.transform.localScale.x * (0.5f + 0.125f);
		float moveY = background.transform.localScale.y * (1.0f - 0.175f);
		explainText.transform.Translate(moveX, moveY, -0.0001f);
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		
		// 色を取り出しておく
		baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		
		//		背景に優先して触れる関係上、最初に作っておく。
		// Yボタン挙動
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		
		
		//------backBtn------//
		
		uvs = new Rect[2];
		// Every button gets two rects, normal and pressed. OnBtnDown switches to index 1 and
		// OnBtnUp or OnBtnExit switch back to 0.
		numArray = new int[2] { 2, 3 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		backBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                       baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		// Anchors the back button at the screen point (1, 1) at the background's depth. The next
		// line pulls it in by half its own size so the whole quad sits inside that corner.
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, background.transform.position.z));
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
		backBtn.transform.parent = GUI.transform;
		backBtn.SetActive(false);
		
		// Xボタン挙動
		on3d.onUpAsButton = null;
		
		
		//------myRoomBtn------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 27, 28 };	// 望むのは {25, 26} これだと枠が出ないので敢えて。
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		myRoomBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                         baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		// Copying the back button's position and moving one own width to the left lines the header
		// up from right to left: back, myRoom, confirm, propose, maxadd, search. Each is also
		// 0.0001 further toward negative z.
		myRoomBtn.transform.position = backBtn.transform.position;
		myRoomBtn.transform.Translate(-myRoomBtn.transform.localScale.x,0f, -0.0001f);
		
		myRoomBtn.transform.parent = GUI.transform;
		myRoomBtn.SetActive(false);
		
		
		//------confirmBtn------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 4, 5 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		confirmBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                          baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		confirmBtn.transform.position = myRoomBtn.transform.position;
		confirmBtn.transform.Translate(-confirmBtn.transform.localScale.x , 0f, -0.0001f);
		confirmBtn.transform.parent = GUI.transform;
		confirmBtn.SetActive(false);
		
		
		//------proposeBtn------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 29, 30 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		proposeBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                          baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		proposeBtn.transform.position = confirmBtn.transform.position;
		proposeBtn.transform.Translate(-proposeBtn.transform.localScale.x, 0f, -0.0001f);
		proposeBtn.transform.parent = GUI.transform;
		proposeBtn.SetActive(false);
		
		
		//------divorceApplyBtn------//

		uvs = new Rect[2];
		numArray = new int[2] { 34, 35 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		divorceApplyBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                          baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		// The three divorce buttons are stacked exactly on proposeBtn with no offset, and they
		// start hidden. setTutoPropose120 hides proposeBtn and shows divorceApplyBtn in its place.
		divorceApplyBtn.transform.position = proposeBtn.transform.position;
		divorceApplyBtn.transform.parent = GUI.transform;
		divorceApplyBtn.SetActive(false);


		//------divorceConfirmBtn------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 36, 37 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		divorceConfirmBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                          baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		divorceConfirmBtn.transform.position = proposeBtn.transform.position;
		divorceConfirmBtn.transform.parent = GUI.transform;
		divorceConfirmBtn.SetActive(false);


		//------divorceCancelBtn------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 38, 39 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		divorceCancelBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                          baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		divorceCancelBtn.transform.position = proposeBtn.transform.position;
		divorceCancelBtn.transform.parent = GUI.transform;
		divorceCancelBtn.SetActive(false);


		//------maxaddBtn------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 6, 7 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		maxaddBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                         baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		// maxaddBtn continues the chain from proposeBtn, not from the divorce buttons, so it keeps
		// its slot one width left of propose.
		maxaddBtn.transform.position = proposeBtn.transform.position;
		maxaddBtn.transform.Translate(-maxaddBtn.transform.localScale.x, 0f, -0.0001f);
		maxaddBtn.transform.parent = GUI.transform;
		maxaddBtn.SetActive(false);
		
		
		//------searchBtn------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 8, 9 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		searchBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                         baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		searchBtn.transform.position = maxaddBtn.transform.position;
		searchBtn.transform.Translate(-searchBtn.transform.localScale.x, 0f, -0.0001f);
		searchBtn.transform.parent = GUI.transform;
		searchBtn.SetActive(false);
		
		
		//------sortBtn------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 10, 11 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		sortBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                       baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		// Unlike the chained header buttons, the sort button and the arrows use fixed screen
		// fractions. This one is never deactivated here, so it shows as soon as the GUI exists.
		moveX = 0.26f;
		moveY = 0.810f;
		sortBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(moveX, moveY, background.transform.position.z));
		sortBtn.transform.Translate(0f, 0f, -0.2001f);
		sortBtn.transform.parent = GUI.transform;
		
		
		//------左矢印ボタン------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 22, 23 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		leftBtn = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                       baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		moveX = 0.076f;
		moveY = 0.460f;
		leftBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(moveX, moveY, background.transform.position.z));
		leftBtn.transform.Translate(0f, 0f, -0.1001f);
		leftBtn.transform.parent = GUI.transform;
		// Both page arrows start hidden, and no shown step activates them.
		leftBtn.SetActive(false);
		
		
		//------右矢印ボタン------//
		
		uvs = new Rect[2];
		numArray = new int[2] { 24, 25 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		rightBtn = GUI3DTextureBase.Instantiate(1, ZEROPOS, uvs, PATH[numArray[0]],
		                                        baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		moveX = 0.924f;
		moveY = 0.460f;
		rightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(moveX, moveY, background.transform.position.z));
		rightBtn.transform.Translate(0f, 0f, -0.1001f);
		rightBtn.transform.parent = GUI.transform;
		rightBtn.SetActive(false);

		//------スクロールBGテクスチャ----//
		on3d.onDown=null;
		on3d.onUp = null;
		on3d.onExit = null;
		on3d.onUpAsButton = null;
		on3d.onDown=null;
		on3d.onDrag =null;
		on3d.onUp = null;

		AppTextureData texData=AppFunc.Instance().getTextureData();
		
		//枠のSpriteを作る
		CommonFunc.Instance().setOnePlanePopWindow(

			texData.scrollPath["parts_009_0"], 
			texData.scrollTexture["parts_009_0"], 
			scrollBGWidth,
			scrollBGHeight,
			0,
			scrollBGs,
			parentScrollBG,
			gameData.m_ScaleGUI,
			matScrollBG,
			FilterMode.Point,
			true,
			on3d);

		// Centres the frame at screen point (0.5, 0.433). The translation adds 10 in z, which puts
		// it further toward positive z than the background.
		parentScrollBG.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.433f, background.transform.position.z));
		parentScrollBG.transform.Translate(0, 0, 10f);

		on3d.onDown=null;
		on3d.onDrag =null;
		on3d.onUp = null;
		on3d.onUpAsButton = null;


		//------ページ数の背景------//
		
		uvs = new Rect[2];
		numArray = new int[1] { 26 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		pageNumFrame = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                            baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		moveX = 0.9225f;
		moveY = 0.81f;
		pageNumFrame.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(moveX, moveY, background.transform.position.z));
		pageNumFrame.transform.Translate(0f, 0f, -0.0001f);
		// Shrinks the page-number frame to 70% width and 80% height after placing it. The
		// translation before it uses the unshrunk position only.
		pageNumFrame.transform.localScale = new Vector3(pageNumFrame.transform.localScale.x * 0.7f,
		                                                pageNumFrame.transform.localScale.y * 0.8f,
		                                                pageNumFrame.transform.localScale.z);
		pageNumFrame.transform.parent = GUI.transform;
		
		
		//------ヒモ------//
		
		uvs = new Rect[2];
		numArray = new int[1] { 20 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		listBelt = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                        baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		moveX = 0.5f;
		moveY = 0.8145f;
		listBelt.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(moveX, moveY, background.transform.position.z));
		listBelt.transform.Translate(0f, 0f, -0.0001f);
		listBelt.transform.parent = GUI.transform;
		
		
		//------リストタイトルの額縁------//
		
		uvs = new Rect[2];
		numArray = new int[1] { 21 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		listTitle = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                         baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		moveX = 0.500f;
		moveY = 0.815f;
		listTitle.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(moveX, moveY, background.transform.position.z));
		listTitle.transform.Translate(0f, 0f, -0.0101f);
		listTitle.transform.parent = GUI.transform;

		// 説明
		explainListText = GUI3DTextBase.Instantiate(0, eText, ZEROPOS, TextAnchor.MiddleCenter, TextAlignment.Center, (int)(56), Color.black, on3dtext, baseTextMaterial);
		// The guide text for an empty list starts at the scroll frame's centre and moves down by
		// 14% of the background's height.
		explainListText.transform.position = parentScrollBG.transform.position;	//初期位置設定
		explainListText.transform.Translate(0, -background.transform.localScale.y * 0.14f, -0.0001f);	//基準設定
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;

		
		
		//------結婚マーク確認カーソル------//
		
		uvs = new Rect[2];
		numArray = new int[1] { 33 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		confirmIcon = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                      baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		// Places the icon half its width left of confirmBtn and 0.6 of its height below it.
		confirmIcon.transform.position = confirmBtn.transform.position;
		confirmIcon.transform.Translate(-confirmIcon.transform.localScale.x * 0.5f , -confirmIcon.transform.localScale.y * 0.6f, -0.0001f);
		confirmIcon.layer = 2;
		confirmIcon.transform.parent = GUI.transform;
		confirmIcon.SetActive(false);
		
		
		//------告白カーソル------//
		
		uvs = new Rect[2];
		// Entry 33 again, so this icon and confirmIcon show the same image.
		numArray = new int[1] { 33 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		proposeIcon = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, PATH[numArray[0]],
		                                      baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		
		proposeIcon.transform.position = proposeBtn.transform.position;
		proposeIcon.transform.Translate(-proposeIcon.transform.localScale.x * 0.5f, -proposeIcon.transform.localScale.y * 0.6f, -0.0001f);
		proposeIcon.layer = 2;
		proposeIcon.transform.parent = GUI.transform;
		proposeIcon.SetActive(false);


		//------tutoCursor------//
		
		tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		
		tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * gameData.m_ScaleGUI * 0.75f,
		                                              tutoCursor.transform.localScale.y * gameData.m_ScaleGUI * 0.75f,
		                                              tutoCursor.transform.localScale.z);
		
		// Starts over the search button. The step methods move it to whichever control comes next.
		tutoCursor.transform.position = searchBtn.transform.position;
		tutoCursor.transform.Translate(0f, 0f, -0.0001f);
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = GUI.transform;

		//------BtnCurtain------//
		btnCurtain();

		
		// ローディングを消去
		AppManager.GetAppManager().loadMaskActive(false);
	
	}

	//Curtain----既に押されていた時の後ろの黒いテクスチャ
	public void btnCurtain(){
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Rect[] uvs;
		int[] numArray;
		Vector3 ZEROPOS = new Vector3(0f, 0f, 0f);
		
		//------backBtnCurtain------//
		uvs = new Rect[1];
		// One rect is shared by all seven curtains.
		numArray = new int[1] { 41 };
		uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
		
		backBtnCur = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
		                                          baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		backBtnCur.transform.position=backBtn.transform.position;
		// Copying the scale as well as the position makes the curtain exactly cover the button,
		// whatever size the atlas rect gave it.
		backBtnCur.transform.localScale=backBtn.transform.localScale;
		backBtnCur.transform.Translate(0,0, -0.0001f);
		backBtnCur.transform.parent = GUI.transform;
		
		
		//------myRoomBtnCurtain------//
		
		myRoomBtnCur = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
		                                            baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		myRoomBtnCur.transform.position=myRoomBtn.transform.position;
		myRoomBtnCur.transform.localScale=myRoomBtn.transform.localScale;
		myRoomBtnCur.transform.Translate(0,0, -0.0001f);
		myRoomBtnCur.transform.parent = GUI.transform;
		
		
		//------confirmBtnCurtain------//
		
		confirmBtnCur = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
		                                        baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		confirmBtnCur.transform.position=confirmBtn.transform.position;
		confirmBtnCur.transform.localScale=confirmBtn.transform.localScale;
		confirmBtnCur.transform.Translate(0,0, -0.0001f);
		confirmBtnCur.transform.parent = GUI.transform;

		
		
		//------proposeBtnCurtain------//
		
		proposeBtnCur = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
		                                         baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		proposeBtnCur.transform.position=proposeBtn.transform.position;
		proposeBtnCur.transform.localScale=proposeBtn.transform.localScale;
		proposeBtnCur.transform.Translate(0,0, -0.0001f);
		proposeBtnCur.transform.parent = GUI.transform;
		
		
		//------maxaddBtnCurtain------//
		
		maxaddBtnCur = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
		                                         baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		maxaddBtnCur.transform.position=maxaddBtn.transform.position;
		maxaddBtnCur.transform.localScale=maxaddBtn.transform.localScale;
		maxaddBtnCur.transform.Translate(0,0, -0.0001f);
		maxaddBtnCur.transform.parent = GUI.transform;
		
		
		//------searchBtnCurtain------//
		
		searchBtnCur = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
		                                        baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		searchBtnCur.transform.position=searchBtn.transform.position;
		searchBtnCur.transform.localScale=searchBtn.transform.localScale;
		searchBtnCur.transform.Translate(0,0, -0.0001f);
		searchBtnCur.transform.parent = GUI.transform;
		
		//------sortBtnCurtain------//
		
		sortBtnCur = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
		                                            baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
		sortBtnCur.transform.position=sortBtn.transform.position;
		sortBtnCur.transform.localScale=sortBtn.transform.localScale;
		sortBtnCur.transform.Translate(0,0, -0.0001f);
		sortBtnCur.transform.parent = GUI.transform;

	}


	// 配置物を配置する
	// ※出来る限り使いまわしするべき。
	public void setActiveBtns() {
		proposeBtn.SetActive(true);
		backBtn.SetActive(true);
		myRoomBtn.SetActive(true);
		confirmBtn.SetActive(true);
		maxaddBtn.SetActive(true);

		searchBtn.SetActive(true);
	}

	// オブジェクトをセットする
	// ※出来る限り使いまわしするべき。
	public void setList() {
		CommonFunc.Instance().debugLog("setList");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> on3dtext = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 ZEROPOS = new Vector3(0f, 0f, 0f);
		
		int cnt = 0;
		
		// 慣性初期化
		impact = 0;

		// ユーザーが居ない時の表示
		string nulltxt = string.Empty;

		// それぞれ親を0に戻す
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listLevel);
		CommonFunc.Instance().parenrCancelArray(listKLevel);
		CommonFunc.Instance().parenrCancelArray(listFace);
		CommonFunc.Instance().parenrCancelArray(listFaceBG);
		CommonFunc.Instance().parenrCancelArray(listMarriage);
		CommonFunc.Instance().parenrCancelArray(listWishType);
		CommonFunc.Instance().parenrCancelArray(listLastLogin);
		CommonFunc.Instance().parenrCancelArray(listMyIcon);
		CommonFunc.Instance().parenrCancelArray(listPropNum);
		CommonFunc.Instance().parenrCancelArray(listPropFrame);
		Destroy(pageNumText);
		Destroy(sortText);
		Destroy(userNumText);
		Destroy(requestTime);


		// リスト用の親オブジェクトの位置を戻す
		listParent.transform.position = new Vector3(0, 0, 0);
		listParent.transform.localPosition = new Vector3(0, 0, 0);
		

		// ============================= ページ数 ============================= //
		// 使用するUV座標を指定
		string pageNum;
		// With only the player's own entry (Count 1) or none, the label reads "0 / 0". Any two or
		// more users give "1 / 1".
		if(userList.Count < 2) {
			pageNum = "0 / 0";
		} else {
			pageNum = "1 / 1";
		}

		pageNumText = GUI3DTextBase.Instantiate(0, pageNum, ZEROPOS,
		                                        TextAnchor.MiddleCenter, TextAlignment.Center, (int)(48), Color.black, on3dtext, baseTextMaterial);
		
		pageNumText.transform.position = pageNumFrame.transform.position;		//初期位置設定
		pageNumText.transform.Translate(0, -pageNumFrame.transform.localScale.y * 0.02f, -0.0001f);	//基準設定
		pageNumText.layer = 2;
		pageNumText.transform.parent = GUI.transform;
		

		// ============================= ソート説明 ============================= //
		// 使用するUV座標を指定
		string sortExp = string.Empty;
		
		// Joins each flagged category A name with "•", then appends the category B name with no
		// separator. For example, flags [true, false, true, false] with B kind 0 give
		// "男性•未婚最終ログイン順".
		for (int i = 0; i < gameData.m_friendSortCateAKind.Count; i++) {
			if (gameData.m_friendSortCateAKind[i] == true) {
				if(sortExp != string.Empty) {
					sortExp += "•";
				}
				sortExp += sortCateANames[i];
			}
		}
		
		if(gameData.m_friendSortCateBKind != AppConst.INVALID) {
			sortExp += sortCateBNames[gameData.m_friendSortCateBKind];
		}
		
		sortText = GUI3DTextBase.Instantiate(0, sortExp, ZEROPOS,
		                                     TextAnchor.MiddleLeft, TextAlignment.Center, (int)(42), Color.black, on3dtext, baseTextMaterial);
		sortText.transform.position = sortBtn.transform.position;		//初期位置設定
		sortText.transform.Translate(-sortBtn.transform.localScale.x * 0.45f,0, -0.0001f);	//基準設定
		sortText.layer = 2;
		sortText.transform.parent = GUI.transform;
		
		
		// ============================= リスト人数 ============================= //
		string userNum = "(" + (userList.Count - 1).ToString() + " / 5人)";
		
		userNumText = GUI3DTextBase.Instantiate(0, userNum, ZEROPOS,TextAnchor.MiddleLeft, TextAlignment.Center, (int)(46), Color.black, on3dtext, baseTextMaterial);

		userNumText.transform.position = listTitle.transform.position;
		userNumText.transform.Translate(listTitle.transform.localScale.x * 0.1f, -listTitle.transform.localScale.y * 0.05f, -0.0001f);
		userNumText.layer = 2;
		userNumText.transform.parent = GUI.transform;
		
		
		// cnt rises with i, so it is both the grid slot and, when the row lists start empty, the
		// index of this row's frame in listBase.
		for (int i = 0; i < userList.Count; i++) {
			
			FriendUser _userInfo = userList[i];
			
			// ============================= 枠 ============================= //
			
			on3d.onDown = null;
			on3d.onDrag = null;
			on3d.onUpAsButton = null;
			on3d.onUp = null;

			Rect[] uvs = new Rect[1];
			int[] numArray;
			GameObject go;
			
			// Frame 42 marks the player's own row, and frame 15 is used for everyone else.
			if(userData.m_user.id != _userInfo.user_id) {
				numArray = new int[1] { 15 };	// 自分以外用
			} else {
				numArray = new int[1] { 42 };	// 自分用
			}
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
			
			go = GUI3DTextureBase.Instantiate(i, ZEROPOS, uvs, textureImagePaths[numArray[0]],
			                                  baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
			go.transform.position = parentScrollBG.transform.position;

			// Moves the frame from the scroll area's centre so its top-left corner meets the
			// area's top-left corner. With an area 480 wide and a frame 200 wide, moveX = -240 +
			// 100 = -140.
			float moveX = -scrollBGWidth/2f + go.transform.localScale.x/2;
			float moveY = scrollBGHeight/2 - go.transform.localScale.y/2;
			go.transform.Translate(moveX, moveY, 0f);

			// Shifts to the grid slot. With columnCnt 2 and cnt 3, the cell moves one frame width
			// right (3 % 2 = 1) and one frame height down (3 / 2 = 1).
			moveX = go.transform.localScale.x * (cnt % columnCnt);
			moveY = -go.transform.localScale.y * (cnt / columnCnt);
			go.transform.Translate(moveX, moveY, -0.0001f);
			go.transform.parent = listParent.transform;

			listBase.Add(go);
			
			
			// ============================= 名前 ============================= //
			on3d.onDown = null;
			on3d.onDrag = null;
			on3d.onUpAsButton = null;
			on3d.onUp = null;
			string userName = _userInfo.name;
			
			go = GUI3DTextBase.Instantiate(0, userName, ZEROPOS,
			                               TextAnchor.MiddleLeft, TextAlignment.Left, (int)(48), Color.black, on3dtext, baseTextMaterial);
			// Every row part uses the same three steps: start at the frame's centre, move to its
			// bottom-left corner, then move by the fractions in the matching parentBase vector.
			// For example, vecName (0.3, 0.7) on a 200 × 100 frame puts the name 60 right and 70
			// up from that corner. The vector's z is used as a depth offset.
			go.transform.position = listBase[cnt].transform.position;						//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecName.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecName.y;
			go.transform.Translate(moveX, moveY, parentBase.vecName.z);
			go.layer = 2;
			go.transform.parent = listParent.transform;

			listName.Add(go);
			
			
			// ============================= 農園レベル ============================= //
			// 取ってくる文字列を作る
			string level;
			level = _userInfo.level.ToString();
			go = GUI3DTextBase.Instantiate(0, level, ZEROPOS,
			                               TextAnchor.MiddleCenter, TextAlignment.Left, (int)(44), Color.black, on3dtext, baseTextMaterial);
			
			// 設置
			go.transform.position = listBase[cnt].transform.position;						//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecFarmLevel.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecFarmLevel.y;
			go.transform.Translate(moveX, moveY, parentBase.vecFarmLevel.z);
			go.layer = 2;
			go.transform.parent = listParent.transform;
			
			listLevel.Add(go);
			
			
			// ============================= 婚活レベル ============================= //
			//取ってくる文字列を作る
			string klevel = _userInfo.klevel.ToString();
			go = GUI3DTextBase.Instantiate(0, klevel, ZEROPOS,
			                               TextAnchor.MiddleCenter, TextAlignment.Left, (int)(44), Color.black, on3dtext, baseTextMaterial);
			
			// 設置
			go.transform.position = listBase[cnt].transform.position;						//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecMarriageLevel.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecMarriageLevel.y;
			go.transform.Translate(moveX, moveY, parentBase.vecMarriageLevel.z);
			go.layer = 2;
			go.transform.parent = listParent.transform;
			
			listKLevel.Add(go);
			
			
			// ============================= 好感度 ============================= //
			//取ってくる文字列を作る
			string friendText;
			// The player's own row shows "--" in place of a friendship value.
			if(_userInfo.user_id != userData.m_user.id) {
				friendText = _userInfo.friendship.ToString();
			} else {
				friendText = "--";
			}
			go = GUI3DTextBase.Instantiate(0, friendText, ZEROPOS,
			                               TextAnchor.MiddleCenter, TextAlignment.Center, (int)(44), Color.black, on3dtext, baseTextMaterial);
			
			// 設置
			go.transform.position = listBase[cnt].transform.position;						//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecFriendShip.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecFriendShip.y;
			go.transform.Translate(moveX, moveY, parentBase.vecFriendShip.z);
			go.layer = 2;
			go.transform.parent = listParent.transform;
			
			listWishType.Add(go);
			
			
			// ============================= 解消申請中 ============================= //
			if(_userInfo.couple_idx == userData.m_user.coupleIdx && userData.m_user.divorceDttm != string.Empty &&
			   userData.m_user.divorceDttm != null && userData.m_user.id != _userInfo.user_id) {

				uvs = new Rect[2];
				numArray = new int[1] { 40 };
				uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
				requestTime = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
				                                   baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);

				requestTime.transform.position = listBase[cnt].transform.position;										//初期位置設定
				requestTime.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
				moveX = listBase[cnt].transform.localScale.x * parentBase.vecRequestTime.x;
				moveY = listBase[cnt].transform.localScale.y * parentBase.vecRequestTime.y;
				requestTime.transform.Translate(moveX, moveY, parentBase.vecRequestTime.z);
				requestTime.layer = 2;
				requestTime.transform.parent = listParent.transform;
			}
			
			
			// ============================= 最終ログイン時間 ============================= //
			//取ってくる文字列を作る
			string lastLogin;
			// Rows that meet the same condition show no login text. Every other row shows a fixed
			// "0分前".
			if(_userInfo.couple_idx == userData.m_user.coupleIdx && userData.m_user.divorceDttm != string.Empty &&
			   userData.m_user.divorceDttm != null && userData.m_user.id != _userInfo.user_id) {
				lastLogin = string.Empty;
			} else {
				lastLogin = "0分前";
			}
			
			// 設置
			go = GUI3DTextBase.Instantiate(0, lastLogin, ZEROPOS,
			                               TextAnchor.MiddleCenter, TextAlignment.Center, (int)(44), Color.black, on3dtext, baseTextMaterial);
			
			// 設置
			go.transform.position = listBase[cnt].transform.position;												//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecTime.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecTime.y;
			go.transform.Translate(moveX, moveY, parentBase.vecTime.z);
			go.layer = 2;
			go.transform.parent = listParent.transform;
			
			listLastLogin.Add(go);
			
			
			// ============================= 友達アイコン背景 ============================= //
			// 使用するUV座標を指定
			uvs = new Rect[1];
			numArray = new int[1] { 16 };
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
			
			go = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
			                                  baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
			
			go.transform.position = listBase[cnt].transform.position;										//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecFaceBG.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecFaceBG.y;
			go.transform.Translate(moveX, moveY, parentBase.vecFaceBG.z);
			go.transform.parent = listParent.transform;
			go.layer = 2;
			// Tints the face background by the row user's sex through getSexBGColor.
			go.renderer.material.color = CommonFunc.Instance().getSexBGColor((SexEnum)_userInfo.sex);
			
			listFaceBG.Add(go);
			
			
			// ============================= 友達アイコン ============================= //
			// テクスチャから作る
			if(_userInfo.user_id != userData.m_user.id) {
				
				// Other users get a bundled tutorial avatar, tuto_S_1 when sex is 1 and tuto_S_0
				// otherwise. Only the player's own row requests the downloaded avatar by id and
				// hash.
				string uTexPath = "Image/avatar/ava/tuto_S_0";
				if(_userInfo.sex == 1) {
					uTexPath = "Image/avatar/ava/tuto_S_1";
				}
				// 使用するUV座標を指定
				uvs = new Rect[1];
				numArray = new int[1] { 16 };
				uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
				
				go = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
				                                  baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
				go.GetComponent<GUI3DTextureBase>().ChangeMaterialTexture((Texture2D)Resources.Load(uTexPath), null);
				
			} else {
				// 使用するUV座標を指定
				uvs = new Rect[1];
				numArray = new int[1] { 16 };
				uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
				
				go = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
				                                  baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
				
				go.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(_userInfo.user_id,_userInfo.avatar.hash,TextureSizeKind.S);
			}
			
			// The face takes the face background's size and position, and only vecFace.z shifts
			// it, so the avatar sits exactly on its coloured square.
			go.transform.localScale = new Vector3(listFaceBG[cnt].transform.localScale.x, listFaceBG[cnt].transform.localScale.y, 1);
			go.transform.position = listFaceBG[cnt].transform.position;		//初期位置設定
			go.transform.Translate(0, 0, parentBase.vecFace.z);	//基準設定
			go.layer = 2;
			go.isStatic = true;
			go.transform.parent = listParent.transform;
			listFace.Add(go);
			
			
			// ============================= 結婚申請中アイコン ============================= //
			// 使用するUV座標を指定
			uvs = new Rect[2];
			// Index 0 (entry 18) is the default, and ChangeTexture(1) switches to entry 17.
			numArray = new int[2] { 18, 17 };
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
			
			go = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
			                                  baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
			
			go.transform.position = listBase[cnt].transform.position;											//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecCoupleMark.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecCoupleMark.y;
			go.transform.Translate(moveX, moveY, parentBase.vecCoupleMark.z);
			go.transform.localScale = new Vector3(go.transform.localScale.x * 0.8f, go.transform.localScale.y * 0.8f, go.transform.localScale.z);
			go.layer = 2;
			go.transform.parent = listParent.transform;
			// Shows the mark on the player's own row once a partner id is set, and on the row
			// whose user_id equals that partner id. Every other row's mark is hidden, but it is
			// still added so the list stays parallel to listBase.
			if((coupleID != AppConst.INVALID && _userInfo.user_id == userData.m_user.id) ||
			   coupleID == _userInfo.user_id) {
				go.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			} else {
				go.SetActive(false);
			}
			
			listMarriage.Add(go);
			
			
			// ============================= 自分マーク ============================= //
			// 使用するUV座標を指定
			uvs = new Rect[2];
			numArray = new int[1] { 19 };
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
			
			go = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
			                                  baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
			
			go.transform.position = listBase[cnt].transform.position;										//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecMyMark.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecMyMark.y;
			go.transform.Translate(moveX, moveY, parentBase.vecMyMark.z);
			go.transform.localScale = new Vector3(go.transform.localScale.x * 0.8f, go.transform.localScale.y * 0.8f, go.transform.localScale.z);	//サイズの調整
			go.layer = 2;
			go.transform.parent = listParent.transform;
			// The "me" mark stays visible only on the player's own row.
			if(_userInfo.user_id != userData.m_user.id) {
				go.SetActive(false);
			}
			
			listMyIcon.Add(go);

			
			// ============================= プロポーズ枠 ============================= //
			// 使用するUV座標を指定
			uvs = new Rect[2];
			numArray = new int[1] { 31 };
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, numArray);
			
			go = GUI3DTextureBase.Instantiate(0, ZEROPOS, uvs, textureImagePaths[numArray[0]],
			                                  baseMaterial, gameData.m_ScaleGUI, on3d, GUIDefine.GUIAnchor.MiddleCenter, false, AppConst.INVALID);
			
			go.transform.position = listBase[cnt].transform.position;										//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecProposeFrame.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecProposeFrame.y;
			go.transform.Translate(moveX, moveY, parentBase.vecProposeFrame.z);
			go.transform.localScale = new Vector3(go.transform.localScale.x * 0.98f, go.transform.localScale.y * 0.9f, go.transform.localScale.z);
			go.layer = 2;
			go.transform.parent = listParent.transform;
			
			// The proposal frame and count appear only for users with at least one proposal and no
			// couple index.
			if(_userInfo.proposal_cnt < 1 || _userInfo.couple_idx != AppConst.INVALID) {
				go.SetActive(false);
			}
			
			listPropFrame.Add(go);
			
			// ============================= プロポーズ数 ============================= //
			int tmpNum = _userInfo.proposal_cnt;
			// Clamps the displayed count to three digits, so 1500 shows as "999".
			if(tmpNum > 999) {
				tmpNum = 999;
			}
			
			string propNum = tmpNum.ToString();
			
			go = GUI3DTextBase.Instantiate(0, propNum, ZEROPOS,
			                               TextAnchor.MiddleCenter, TextAlignment.Center, (int)(38), Color.red, on3dtext, subTextMaterial);
			go.transform.position = listBase[cnt].transform.position;						//初期位置設定
			go.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0);	//基準設定
			moveX = listBase[cnt].transform.localScale.x * parentBase.vecProposeNum.x;
			moveY = listBase[cnt].transform.localScale.y * parentBase.vecProposeNum.y;
			go.transform.Translate(moveX, moveY, parentBase.vecProposeNum.z);
			
			go.layer = 2;
			go.transform.parent = listParent.transform;
			
			if(_userInfo.proposal_cnt < 1 || _userInfo.couple_idx != AppConst.INVALID) {
				go.SetActive(false);
			}
			
			listPropNum.Add(go);
			
			// 次へ進む
			cnt++;
		}
		
		// 説明
		string eText = string.Empty;
		// eText is already empty, so this branch leaves it unchanged.
		if(gameData.m_appPlaza.Count <= 0) {
			eText = string.Empty;
		}
		// Guide text appears only when the list holds just the player's own row. With no friends
		// it explains how to find them, and with friends it suggests another sort.
		if(userList.Count == 1 && friendStatus.friend_num < 1) {
			eText = "他のユーザーを友達登録すると、\nお互いの農園を手伝い合うことができます。\nまた異性のユーザーと特別気が合い、\n好感度があがって結婚できれば、\n新たにカップル農園もゲットできます。\n「友達候補ボタン」を押して他のユーザーを探しましょう。";
		} else if(userList.Count == 1 && friendStatus.friend_num > 0) {
			eText = "ソート条件に当てはまるユーザーがいません、\n「ソートボタン」にて別のソート条件をお試しください。";
		}
		
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(eText);
		
		
		// ============================= スクロールの下端確定 ============================= //
		// リストの最大値（初期位置は中央合わせ）
		scrollBtmTrans=0;

		if(listBase.Count>0){
			// Total grid height minus the visible height, clamped at 0. Five cells in two columns
			// need ceil(2.5) = 3 rows, so 100-high frames in a 250-high area give 300 − 250 = 50.
			scrollBtmTrans = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count/(float)columnCnt)	- scrollBGHeight;

			if(scrollBtmTrans<0)
				scrollBtmTrans=0;
		}

		
		// ドラッグ限界値を更新
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
		// Releases assets that are no longer in use after the rebuild, such as those used only by
		// objects destroyed earlier.
		Resources.UnloadUnusedAssets();
	
	}

	// Xボタンを押し続けた場合の挙動
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	
	// Xボタンから指を離した場合（キャンセル）
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	// Xボタンからカーソルが離れた場合
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Resets userList to a single row for the player, built from the user data with friendship 0.
	/// Row 0 is therefore always the player after this call.
	/// </summary>
	public void SetInitData() {
		AppUserData userData = AppFunc.Instance().getUserData();
		
		userList.Clear();
		FriendUser myData = new FriendUser();
		myData.user_id = userData.m_user.id;
		myData.name = userData.m_user.name;
		myData.level = userData.m_user.level;
		myData.klevel = userData.m_user.marriyLevel;
		myData.last_login_dttm = userData.m_user.lastLoginDttm;
		myData.friendship = 0;
		myData.sex = (int)userData.m_user.sex;
		myData.couple_idx = userData.m_user.coupleIdx;
		myData.proposal_cnt = userData.m_user.proposeNum;
		myData.avatar = userData.m_wearAvatar;
		userList.Add(myData);
	}
	
	// ============ オブジェクトを動かす処理 =========== //
	
	private void Update() {
	}

	// ============ TutorialFriendEntry用の関数 =========== //
	// 仲良しさん募集の初期処理
	public void setTutoFriendEntry000() {
		tutoCursor.SetActive(false);
		SetInitData();
		setList();
		setActiveBtns();
	}
	
	// 仲良しさん募集項目のボタン押下時の初期処理
	public void setTutoFriendEntry005(TutorialFriendEntry.Scene nextTutoScene) {
		
		tutoCursor.SetActive(true);
		
		tutoCursor.transform.position = new Vector3(searchBtn.transform.position.x,
		                                            searchBtn.transform.position.y,
		                                            sortBtn.transform.position.z);
		tutoCursor.transform.Translate(searchBtn.transform.localScale.x / 2, -searchBtn.transform.localScale.y / 2,-0.0001f);
		searchBtnCur.SetActive(false);

		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			searchBtnCur.SetActive(true);
		};
		searchBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);

	}
	
	// 仲良しさん募集させていただけませんでした時の初期処理
	public void setTutoFriendEntry110() {
		tutoCursor.SetActive(false);
		SetInitData();
		setList();
		setActiveBtns();
	}
	
	// 仲良しさん募集させていただけませんでしたボタン押下時の初期処理
	public void setTutoFriendEntry120(TutorialFriendEntry.Scene nextTutoScene) {
		
		confirmIcon.SetActive(true);
		
		tutoCursor.SetActive(true);
		
		tutoCursor.transform.position = confirmBtn.transform.position;
		tutoCursor.transform.Translate(confirmBtn.transform.localScale.x / 2, -confirmBtn.transform.localScale.y / 2, 0f);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = null;
		searchBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);

		confirmBtnCur.SetActive(false);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d2.onDown = OnBtnDown;
		on3d2.onUp = OnBtnUp;
		on3d2.onExit = OnBtnExit;
		on3d2.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			confirmIcon.SetActive(false);
			confirmBtnCur.SetActive(true);
		};
		confirmBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d2);

	}
	
	// 仲良しさんリスト作成の初期処理
	public void setTutoFriendEntry190(List<SimpleUserData> listData) {
		SetInitData();
		for(int i = 0; i < listData.Count; i++) {
			FriendUser userData = new FriendUser();
			userData.user_id = listData[i].userId;
			userData.name = listData[i].name;
			userData.level = listData[i].level;
			userData.klevel = listData[i].marriageLevel;
			userData.last_login_dttm = listData[i].last_login_dttm;
			userData.friendship = 0;
			userData.sex = (int)listData[i].sex;
			userData.couple_idx = listData[i].coupleIdx;
			userData.proposal_cnt = 0;
			userData.avatar = listData[i].wearAvatar;
			
			userList.Add(userData);
		}
		tutoCursor.SetActive(false);
		setList();
		setActiveBtns();
	}
	
	// 仲良しさんリストのバックボタン押下時の初期処理
	public void setTutoFriendEntry200(TutorialFriendEntry.Scene nextTutoScene) {
		
		tutoCursor.GetComponent<SsSprite>().hFlip = true;
		tutoCursor.transform.position = backBtn.transform.position;
		tutoCursor.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0002f);
		tutoCursor.SetActive(true);
		backBtnCur.SetActive(false);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = delegate(GUI3DTextureBase g) {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			backBtnCur.SetActive(true);
		};
		backBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);
	}
	
	// ============ TutorialWriteComment用の関数 =========== //
	// お気持ちを伝える初期処理
	public void setTutoWriteComment000(List<FriendUser> listData) {
		tutoCursor.SetActive(false);
		userList = listData;
		setList();
		setActiveBtns();
	}
	
	// お気持ちを伝える項目のボタン押下時の初期処理
	public void setTutoWriteComment010(TutorialWriteComment.Scene nextTutoScene) {
		
		tutoCursor.transform.position = new Vector3(listBase[1].transform.position.x,
		                                            listBase[1].transform.position.y,
		                                            background.transform.position.z);
		tutoCursor.transform.Translate(listBase[1].transform.localScale.x / 2, -listBase[1].transform.localScale.y / 2, -0.0001f);
		tutoCursor.SetActive(true);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialWriteComment.scene = nextTutoScene;
			parentBase.tutoFriendListPopup.SetFriendUserData(userList[1]);
			parentBase.tutoFriendListPopup.SetState(TutoFriendListPopup.State.Friend);
			parentBase.tutoFriendListPopup.setActive(true);
			parentBase.tutoFriendListPopup.Rise();
			// The popup gets the frame at fractions 0.5 and 0.8 and each part with its own layout
			// vector, so it can rebuild the row at its own position.
			parentBase.tutoFriendListPopup.SetObject(listBase[1], 0.5f, 0.800f, listBase[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listName[1], parentBase.vecName.x, parentBase.vecName.y, listName[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listLevel[1], parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, listLevel[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listKLevel[1], parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y, listKLevel[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listWishType[1], parentBase.vecFriendShip.x, parentBase.vecFriendShip.y, listWishType[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listLastLogin[1], parentBase.vecTime.x, parentBase.vecTime.y, listLastLogin[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listFaceBG[1], parentBase.vecFaceBG.x, parentBase.vecFaceBG.y, listFaceBG[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listFace[1], parentBase.vecFace.x, parentBase.vecFace.y, listFace[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listMarriage[1], parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y, listMarriage[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listMyIcon[1], parentBase.vecMyMark.x, parentBase.vecMyMark.y, listMyIcon[1].transform.position.z);
			tutoCursor.SetActive(false);
		};
		listBase[1].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);
		
	}

	// バックボタン押下時の初期処理
	public void setTutoWriteComment080(TutorialWriteComment.Scene nextTutoScene, List<FriendUser> listData) {
		userList = listData;
		setList();
		setActiveBtns();
		
		tutoCursor.GetComponent<SsSprite>().hFlip = true;
		tutoCursor.transform.position = backBtn.transform.position;
		tutoCursor.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0002f);
		backBtnCur.SetActive(false);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = delegate(GUI3DTextureBase g) {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialWriteComment.scene = nextTutoScene;
			backBtnCur.SetActive(true);
		};
		backBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);

	}
	
	// ============ TutorialPresent用の関数 =========== //
	// プレゼントを贈る初期処理
	public void setTutoPresent000(List<FriendUser> listData) {
		tutoCursor.SetActive(false);
		userList = listData;
		setList();
		setActiveBtns();
	}
	
	// プレゼントを贈る項目のボタン押下時の初期処理
	public void setTutoPresent010(TutorialPresent.Scene nextTutoScene) {
		
		tutoCursor.transform.position = new Vector3(listBase[1].transform.position.x,
		                                            listBase[1].transform.position.y,
		                                            background.transform.position.z);
		tutoCursor.transform.Translate(listBase[1].transform.localScale.x / 2, -listBase[1].transform.localScale.y / 2, -0.0001f);
		tutoCursor.SetActive(true);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialPresent.scene = nextTutoScene;
			parentBase.tutoFriendListPopup.SetFriendUserData(userList[1]);
			parentBase.tutoFriendListPopup.SetState(TutoFriendListPopup.State.Friend);
			parentBase.tutoFriendListPopup.setActive(true);
			parentBase.tutoFriendListPopup.Rise();
			parentBase.tutoFriendListPopup.SetObject(listBase[1], 0.5f, 0.800f, listBase[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listName[1], parentBase.vecName.x, parentBase.vecName.y, listName[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listLevel[1], parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, listLevel[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listKLevel[1], parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y, listKLevel[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listWishType[1], parentBase.vecFriendShip.x, parentBase.vecFriendShip.y, listWishType[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listLastLogin[1], parentBase.vecTime.x, parentBase.vecTime.y, listLastLogin[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listFaceBG[1], parentBase.vecFaceBG.x, parentBase.vecFaceBG.y, listFaceBG[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listFace[1], parentBase.vecFace.x, parentBase.vecFace.y, listFace[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listMarriage[1], parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y, listMarriage[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listMyIcon[1], parentBase.vecMyMark.x, parentBase.vecMyMark.y, listMyIcon[1].transform.position.z);
			tutoCursor.SetActive(false);
		};
		listBase[1].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);
		
	}
	
	// プレゼントリストのバック時の初期処理
	public void setTutoPresent060(List<FriendUser> listData) {
		tutoCursor.SetActive(false);
		userList = listData;
		setList();
		setActiveBtns();
	}
	
	// プレゼントリストのバックボタン押下時の初期処理
	public void setTutoPresent070(TutorialPresent.Scene nextTutoScene) {
		
		tutoCursor.GetComponent<SsSprite>().hFlip = true;
		tutoCursor.transform.position = backBtn.transform.position;
		tutoCursor.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0002f);
		tutoCursor.SetActive(true);
		backBtnCur.SetActive(false);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = delegate(GUI3DTextureBase g) {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialPresent.scene = nextTutoScene;
			tutoCursor.SetActive(false);
		};
		backBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);
		
	}
	
	// ============ TutorialPropose用の関数 =========== //
	// 告白する初期処理
	public void setTutoPropose000(List<FriendUser> listData) {
		tutoCursor.SetActive(false);
		userList = listData;
		setList();
		setActiveBtns();
	}
	
	// 告白項目のボタン押下時の初期処理
	public void setTutoPropose010(TutorialPropose.Scene nextTutoScene) {
		
		tutoCursor.transform.position = new Vector3(listBase[1].transform.position.x,
		                                            listBase[1].transform.position.y,
		                                            background.transform.position.z);
		tutoCursor.transform.Translate(listBase[1].transform.localScale.x / 2, -listBase[1].transform.localScale.y / 2, -0.0001f);
		tutoCursor.SetActive(true);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialPropose.scene = nextTutoScene;
			parentBase.tutoFriendListPopup.proposeFlag = true;
			parentBase.tutoFriendListPopup.SetFriendUserData(userList[1]);
			parentBase.tutoFriendListPopup.SetState(TutoFriendListPopup.State.Friend);
			parentBase.tutoFriendListPopup.setActive(true);
			parentBase.tutoFriendListPopup.Rise();
			parentBase.tutoFriendListPopup.SetObject(listBase[1], 0.5f, 0.800f, listBase[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listName[1], parentBase.vecName.x, parentBase.vecName.y, listName[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listLevel[1], parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, listLevel[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listKLevel[1], parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y, listKLevel[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listWishType[1], parentBase.vecFriendShip.x, parentBase.vecFriendShip.y, listWishType[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listLastLogin[1], parentBase.vecTime.x, parentBase.vecTime.y, listLastLogin[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listFaceBG[1], parentBase.vecFaceBG.x, parentBase.vecFaceBG.y, listFaceBG[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listFace[1], parentBase.vecFace.x, parentBase.vecFace.y, listFace[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listMarriage[1], parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y, listMarriage[1].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listMyIcon[1], parentBase.vecMyMark.x, parentBase.vecMyMark.y, listMyIcon[1].transform.position.z);
			tutoCursor.SetActive(false);
		};
		listBase[1].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);
		
	}
	
	// 告白するボタン押下時の初期処理
	public void setTutoPropose050(TutorialPropose.Scene nextTutoScene) {
		// Rebuilds the rows first, so the list reflects any data changed by the popup. The arrow
		// is then placed using proposeBtnCur's position and scale, which are the same as
		// proposeBtn's.
		setList();
		
		tutoCursor.transform.position = proposeBtnCur.transform.position;
		tutoCursor.transform.Translate(proposeBtnCur.transform.localScale.x / 2, -proposeBtnCur.transform.localScale.y / 2, -0.0002f);
		tutoCursor.SetActive(true);
		proposeBtnCur.SetActive(false);

		proposeIcon.SetActive(true);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		on3d.onUpAsButton = null;
		// Gives row 1 a handler set with no tap action, so it cannot reopen the popup while the
		// propose button is the target.
		listBase[1].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d2.onDown = OnBtnDown;
		on3d2.onUp = OnBtnUp;
		on3d2.onExit = OnBtnExit;
		// The propose tap advances the scene, hides the cursor and restores the curtain.
		// proposeIcon stays visible.
		on3d2.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialPropose.scene = nextTutoScene;
			tutoCursor.SetActive(false);
			proposeBtnCur.SetActive(true);
		};
		proposeBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d2);
	}
	/// <summary>
	/// Final propose step. The coupleID parameter shadows the field, so it is stored through this.
	/// It must be stored before setList so the marriage marks appear on the player's row and the
	/// partner's row.
	/// </summary>
	public void setTutoPropose120(TutorialPropose.Scene nextTutoScene, List<FriendUser> listData,int coupleID) {

		//結婚マークを表示させる
		this.coupleID=coupleID;

		userList = listData;
		setList();
		setActiveBtns();
		// setActiveBtns has just shown proposeBtn. It is hidden again so divorceApplyBtn, stacked
		// at the same spot, takes its place.
		proposeBtn.SetActive(false);

		divorceApplyBtn.SetActive(true);
		
		tutoCursor.GetComponent<SsSprite>().hFlip = true;
		tutoCursor.transform.position = backBtn.transform.position;
		tutoCursor.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0002f);
		tutoCursor.SetActive(true);
		backBtnCur.SetActive(false);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		on3d.onDown = OnBtnDown;
		on3d.onUp = OnBtnUp;
		on3d.onExit = OnBtnExit;
		// The back tap advances the propose tutorial and hides the cursor, leaving backBtnCur
		// deactivated.
		on3d.onUpAsButton = delegate(GUI3DTextureBase g) {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialPropose.scene = nextTutoScene;
			tutoCursor.SetActive(false);
		};
		backBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(on3d);
		
	}
	
}
