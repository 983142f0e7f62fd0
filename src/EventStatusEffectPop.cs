/*
 * Builds and runs a popup that lists the bonuses currently in effect: harvest and upkeep object
 * effects, a timed divorce bonus, and server events that scale affection, farm experience, crop
 * growth or sale price. The popup slides up from below the screen and slides back down. It is
 * created under a farm or friend GUI and starts inactive. setActive(true) builds every mesh and
 * button through InitView. setInfo then turns the raw rates and expiries into message rows and
 * calls setList, which draws one page of up to three rows. Rise and Hide drive the slide, and
 * Update tears everything down once the slide-down ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// イベントによる好感度等のアップ効果表示POP
public class EventStatusEffectPop : MonoBehaviour {
	/// <summary>
	/// Rows drawn per page; setList stops after this many. The page start index in setList and the
	/// page count in setInfo use a literal 3, so they must stay equal to this value.
	/// </summary>
	public const int listMax = 3;					// 一覧の最大数

	public GameObject nullpopBG;						// 空のポップ
	public List<GameObject> popBGs;						// ポップ背景

	/// <summary>
	/// Holds a fraction of the screen until setInit multiplies it by the screen size. From then on
	/// it is a world-space size, and every button, text and row offset is derived from it. For
	/// example, a screen 1000 units wide gives 605.35.
	/// </summary>
	public float popBGWidth = 0.60535f;					// スクリーンに対する横幅
	public float popBGHeight = 0.77291f;				// スクリーンに対する縦幅
	public GameObject parentPopBG;						// ポップ背景その親
	public Material matPopBG;							// ポップ 背景ゲームオブジェクト用マテリアル

	public bool initCreateFlag = true;					// 生成開始フラグ
	/// <summary>
	/// setInit sets this to 100. It is the upward step per frame during the rise, and it scales the
	/// downward step used for the slide-down.
	/// </summary>
	public float consMoveY;								// ポップ上下移動用各数値
	/// <summary>
	/// Signed distance Update moves the popup each frame while isAnime is set. It is positive while
	/// rising and negative when ready to slide down.
	/// </summary>
	public float moveY { get; private set; }
	/// <summary>
	/// Offset from the resting position to just below the screen: minus half of the popup height
	/// plus the screen height. SetInitPosition moves by it, and the slide-down ends once y reaches
	/// it.
	/// </summary>
	public float initPosY { get; private set; }

	/// <summary>
	/// The index of each path is also its index in texBase and rectUVs, so getGUI3DRectArray picks
	/// atlas regions by these numbers.
	/// </summary>
	public string[] textureImagePaths;					// 各テクスチャパス
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rectangles returned by PackTextures, one per entry of textureImagePaths, in the same
	/// order.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;						// 3Dゲームオブジェクト用マテリアル
	public Material baseTextMaterial;					// テキスト3Dゲームオブジェクト用マテリアル


	/*--各GUIオブジェクト--*/
	private class EvStatusEff {
		public string message;							// 表示メッセージ
		public string dttm;								// 表示期間
		public EventKind kind;							// 種別
	}
	public MainFarmBase parentFarm { get; private set; }	// 親農場
	public FriendBase parentFriend { get; private set; }	// 親農場

	/// <summary>			// ルート
	/// The GUI.			// エフェクト上下移動用
	/// </summary>
	public GameObject GUI { get; private set; }

	/// <summary>			// 一覧の開始座標
	/// The list parent.	// 親
	/// </summary>
	public GameObject listParent { get; private set; }
	/// <summary>
	/// Rows built by setInfo and read by setList. Each row keeps its own message, expiry text and
	/// kind.
	/// </summary>
	private List<EvStatusEff> evStatusEffList;	// 表示内容一覧データ

	public GameObject endBtn { get; private set; }		// 演出をスキップし、演出後の処理をするボタン
	public GameObject prevBtn { get; private set; }		// 1つ前のリストを表示
	public GameObject nextBtn { get; private set; }		// 1つ後のリストを表示
	public GameObject pageText { get; private set; }	// ページ数
	/// <summary>
	/// Zero-based index of the page on screen. setList shows it as one more than this value.
	/// </summary>
	public int nowPageNum;
	/// <summary>
	/// Page count, rounded up, from the row count divided by three. It is zero when there are no
	/// rows.
	/// </summary>
	public int maxPageNum;
	public GameObject nullText { get; private set; }	// 空の文字

	public List<GameObject> listBase { get; private set; }		// 背景			※テクスチャ
	public List<GameObject> listMessage { get; private set; }	// 表示メッセージ	※テキスト
	public List<GameObject> listDttm { get; private set; }		// 表示期限	※テキスト


	/// <summary>
	/// True while Update is moving the popup. Rise and Hide set it, and Update clears it when the
	/// slide ends.
	/// </summary>
	public bool isAnime { get; private set; }			// アニメ中判定用
	/// <summary>
	/// 1 means rising to the resting position; -1 means sliding down to initPosY and tearing down.
	/// </summary>
	public int dirAnime { get; private set; }			// アニメ上下動判定用


	/// <summary>
	/// Screen-covering image shown by Rise and hidden when the slide-down finishes.
	/// </summary>
	public GameObject CurtainDefault3D { get; private set; }	// 操作不可時のカーテンオブジェクト 

/*---------------------------------------------------------------------------------------------*/

	/// <summary>
	/// Instantiate 生成初期化.
	/// </summary>
	/// <param name="parent">Parent 親オブジェクト.</param>
	public static EventStatusEffectPop Instantiate(MainFarmBase parent) {
		// Creates a new GameObject under the farm's GUI, adds this component and initialises it
		// for a farm parent. The object ends up inactive because setInit deactivates it.
		GameObject obj = new GameObject("EventStatusEffectPop");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<EventStatusEffectPop>();
		obj.GetComponent<EventStatusEffectPop>().Init(parent);

		return obj.GetComponent<EventStatusEffectPop>();
	}

	/// <summary>
	/// Init.			// 初期化
	/// </summary>
	/// <param name="parent">Parent 親オブジェクト.</param>
	public void Init(MainFarmBase parent) {
		// Only one parent reference is set. OnNo restores farm input only when parentFarm is
		// non-null; Rise and Hide pick the short menu from whichever parent is set.
		this.parentFarm = parent;
		this.parentFriend = null;

		setInit();
	}

	/// <summary>
	/// Instantiate 生成初期化.
	/// </summary>
	/// <param name="parent">Parent 親オブジェクト.</param>
	public static EventStatusEffectPop Instantiate(FriendBase parent) {
		// Same as the farm overload but under a friend's GUI; OnNo then leaves touch and GUI state
		// alone.
		GameObject obj = new GameObject("EventStatusEffectPop");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<EventStatusEffectPop>();
		obj.GetComponent<EventStatusEffectPop>().Init(parent);

		return obj.GetComponent<EventStatusEffectPop>();
	}

	/// <summary>
	/// Init.			// 初期化
	/// </summary>
	/// <param name="parent">Parent 親オブジェクト.</param>
	public void Init(FriendBase parent) {
		// parentFarm stays null here, so closing with OnNo hides the popup without touching the
		// friend's input state.
		this.parentFarm = null;
		this.parentFriend = parent;

		setInit();
	}
	/*--------------------------------------------------------------------------------------------*/

	/// <summary>
	/// 初期化.			// 生成初期化処理
	/// </summary>
	public void setInit() {
		// Turns the size fractions into world sizes. It multiplies in place, so the values are
		// only right after a single call.
		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		// Receives the nine-slice background pieces that InitView creates.
		popBGs = new List<GameObject>();

		AppGameData app_gd = AppFunc.Instance().getGameData();

		listBase = new List<GameObject>();							// 背景			※テクスチャ
		listMessage = new List<GameObject>();						// 表示メッセージ	※テキスト
		listDttm = new List<GameObject>();						// 表示期限	※テキスト

		evStatusEffList = new List<EvStatusEff>();						// 表示内容一覧データ

		// Starts hidden. Nothing visual exists until setActive(true) runs InitView.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises the destroy event.		// 破棄時処理
	/// </summary>
	public void OnDestroy() {

		// Frees the atlas and the two materials, then runs the same teardown as hiding.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);

		setActive(false);
	}

	/// <summary>
	/// Setactive.			// アクティブフラグ切替
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void setActive(bool isActive) {
		// setActiveで非表示の時破棄する処理は機能しないので、メソッド作りました
		gameObject.SetActive(isActive);

		// Destroys every object InitView created, plus the atlas and materials. Showing again
		// therefore rebuilds them from scratch, and the popup must not be used until then.
		if(!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(listParent);

			Destroy(matPopBG);

			Destroy(GUI);
			Destroy(CurtainDefault3D);
		} else {
			// Rebuilds the whole view. setInfo and Rise rely on pageText, listParent, the buttons
			// and the curtain made here, so this call must come first.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	/*--------------------------------------------------------------------------------------------*/

	/// <summary>
	/// Inits the view.			// 表示関連初期化
	/// </summary>
	public void InitView() {
		AppGameData app_gd = AppFunc.Instance().getGameData();
		AppUserData app_ud = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> on_3d_text = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on_3d_texture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 transVec = new Vector3(0f, 0f, 0f);												// 座標ずらし分数値用ベクトル


		// GUI is the root of all built objects, so destroying it in setActive(false) removes every
		// child that was parented to it.
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;


		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		// Cleared here and never set back to true in this class.
		initCreateFlag = false;


		// Textures are packed into one atlas. The index in the trailing comment of each entry is
		// what num_arr values refer to later. Pairs such as 2/3 give the normal and pressed looks
		// that ChangeTexture(0) and ChangeTexture(1) switch between.
		textureImagePaths = new string[] { 		// テクスチャ用意
			"Image/null",															// 0 nullImage

			"Image/black_alpha",													// 1 カーテン用画像

			"Image/GUI/Button/button_193_0",										// 2 ポップ上ボタン 移動-1
			"Image/GUI/Button/button_193_1",										// 3 ポップ上ボタン 押し時

			"Image/GUI/Parts/parts_154",											// 4 一覧背景

			"Image/GUI/Button/button_141_0",										// 5 一覧戻りボタン 通
			"Image/GUI/Button/button_141_0",										// 6 一覧戻りボタン 押
			"Image/GUI/Button/button_142_0",										// 7 一覧進みボタン 通
			"Image/GUI/Button/button_142_0",										// 8 一覧進みボタン 押

		};

		// Loads each texture so they can be packed together.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}


		texMain = new Texture2D(0, 0);		// 画像新調整
		// Packs all textures into one atlas with 1 pixel of padding and a 4096 size limit. The
		// returned rectangles line up with textureImagePaths by index.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		// The shared material samples the packed atlas, so every texture object built below can
		// use the one material.
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);

		// After packing, the source textures are no longer referenced here, so the array entries
		// are cleared before collection.
		for(int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		GC.Collect();


		/*--ポップ用背景作成--*/
		AppTextureData app_td = AppFunc.Instance().getTextureData();
		// Builds the scalable window from the shared pop texture set at the popup's world size.
		// Its pieces go into popBGs under parentPopBG.
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance()
			.setNinePlanePopWindow(
				app_td.popPath["window_008"], app_td.popTexture["window_008"],
				popBGWidth, popBGHeight, 10, 1.0f,
				popBGs, app_td.popRcUvs["window_008"], parentPopBG, app_gd.m_ScaleGUI,
				matPopBG, FilterMode.Bilinear, false, on_3d_texture
			);

		// Places the window from normalised coordinates with z -5. The other objects take their
		// depth from this z.
		parentPopBG.transform.position = CommonFunc.Instance()
			.setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));

		Rect[] rect_arr;																	// rect配列 切り出し用
		int[] num_arr;																		// 配列番号

		rect_arr = new Rect[1];
		num_arr = new int[1] { 0 };
		// Selects atlas region 0 only.
		rect_arr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num_arr);
		nullpopBG = GUI3DTextureBase.Instantiate(0,
							new Vector3(0f, 0f, -5f),
							rect_arr, textureImagePaths[num_arr[0]],
							baseMaterial, app_gd.m_ScaleGUI, on_3d_texture,
							GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;
		// The remaining textures use the renderer's shared material from this first object instead
		// of the original, so they all share whatever that object ended up with.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rect_arr = new Rect[1];
		num_arr = new int[1] { 1 };
		rect_arr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num_arr);
		// Curtain image from atlas region 1, scaled to cover the screen by getScreenCurtain. Its z
		// is placed just past the window's.
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
							new Vector3(0f, 0f, 0f),
							rect_arr, textureImagePaths[num_arr[0]],
							baseMaterial, app_gd.m_ScaleGUI, on_3d_texture,
							GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		CurtainDefault3D.transform.Translate(0f, 0f, (parentPopBG.transform.position.z) + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		// Every interactive and visible part is put on layer 10 along with the curtain.
		CurtainDefault3D.layer = 10;


		// Starting position for text and buttons. It is 0.0001 nearer than the window on z, so
		// they sit in a separate layer from the background.
		transVec = new Vector3(
			0f,
			0f,
			(parentPopBG.transform.position.z) - 0.00010f);


		string str = string.Empty;



		/*--空のリストセット--*/
		str = string.Empty;
		// Built empty and hidden. Its renderer supplies baseTextMaterial, which every later text
		// object reuses.
		nullText = GUI3DTextBase.Instantiate(0,
							str, transVec,
							TextAnchor.UpperCenter, TextAlignment.Center,
							42,
							Color.black, on_3d_text, baseTextMaterial);
		nullText.transform.parent = GUI.transform;
		// Text objects keep their collider disabled, so only the buttons take touches.
		nullText.GetComponent<MeshCollider>().enabled = false;
        baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);
		
		// The handler object's fields are set before the buttons are made and cleared after. Each
		// button is built with the handlers assigned at that moment: pressed and released looks
		// for all of them, OnNo for the end button, and OnPage for the page buttons.
		on_3d_texture.onDown = this.OnBtnDown;
		on_3d_texture.onUp = this.OnBtnUp;
		on_3d_texture.onExit = this.OnBtnExit;
		on_3d_texture.onUpAsButton = this.OnNo;

		rect_arr = new Rect[2];
		num_arr = new int[2] { 2, 3 };
		rect_arr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num_arr);
		// End button, using atlas regions 2 and 3.
		endBtn = GUI3DTextureBase.Instantiate(0,
							transVec,
							rect_arr, textureImagePaths[num_arr[0]],
							baseMaterial, app_gd.m_ScaleGUI, on_3d_texture,
							GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// Each button first moves to the window's lower-left corner, then by fractions of the
		// window size. Here the net offset is (0, -0.37 × height), centred near the bottom.
		endBtn.transform.Translate(new Vector3(-popBGWidth / 2,
											-popBGHeight / 2,
											0.0f));
		float translateX = popBGWidth * 0.50f;
		float translateY = popBGHeight * 0.13f;
		endBtn.transform.Translate(new Vector3(translateX, translateY, 0.0f));

		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;


		// From here the release handler switches pages instead of closing the popup.
		on_3d_texture.onUpAsButton = this.OnPage;

		rect_arr = new Rect[2];
		num_arr = new int[2] { 5, 6 };
		rect_arr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num_arr);
		// Id 0 is the previous-page button; OnPage decreases the page for this id. Its net offset
		// is (-0.3 × width, 0.35 × height), near the top left.
		prevBtn = GUI3DTextureBase.Instantiate(0,
							transVec,
							rect_arr, textureImagePaths[num_arr[0]],
							baseMaterial, app_gd.m_ScaleGUI, on_3d_texture,
							GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		prevBtn.transform.Translate(new Vector3(-popBGWidth / 2,
											-popBGHeight / 2,
											0.0f));
		translateX = popBGWidth * 0.20f;
		translateY = popBGHeight * 0.85f;
		prevBtn.transform.Translate(new Vector3(translateX, translateY, 0.0f));

		prevBtn.transform.parent = GUI.transform;
		prevBtn.layer = 10;

		rect_arr = new Rect[2];
		num_arr = new int[2] { 7, 8 };
		rect_arr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num_arr);
		// Id 1 is the next-page button; OnPage increases the page for this id. It mirrors prevBtn
		// at (0.3 × width, 0.35 × height).
		nextBtn = GUI3DTextureBase.Instantiate(1,
							transVec,
							rect_arr, textureImagePaths[num_arr[0]],
							baseMaterial, app_gd.m_ScaleGUI, on_3d_texture,
							GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nextBtn.transform.Translate(new Vector3(-popBGWidth / 2,
											-popBGHeight / 2,
											0.0f));
		translateX = popBGWidth * 0.80f;
		translateY = popBGHeight * 0.85f;
		nextBtn.transform.Translate(new Vector3(translateX, translateY, 0.0f));

		nextBtn.transform.parent = GUI.transform;
		nextBtn.layer = 10;

		on_3d_texture.onUpAsButton = null;

		// Placeholder text. setList replaces it with the real page counter.
		str = nowPageNum.ToString() + "/" + maxPageNum.ToString();
		pageText = GUI3DTextBase.Instantiate(0,
							str, transVec,
							TextAnchor.MiddleCenter, TextAlignment.Center,
							54,
							Color.black, on_3d_text, baseTextMaterial);
		// Unlike the buttons, the page text is placed from the window's own position. It sits
		// midway between the two page buttons.
		pageText.transform.position = parentPopBG.transform.position;
		pageText.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, - 0.0001f);
		translateX = popBGWidth * 0.50f;
		translateY = popBGHeight * 0.85f;
		pageText.transform.Translate(translateX, translateY, 0.0f);

		pageText.transform.parent = GUI.transform;
		pageText.layer = 10;






		// Clearing every handler keeps the row objects built later in setList from reacting to
		// touches through this shared delegate object.
		on_3d_texture.onDown = null;
		on_3d_texture.onUp = null;
		on_3d_texture.onExit = null;
		on_3d_texture.onUpAsButton = null;

		/*--ここから初期位置ずらし処理--*/
		initPosY = -(popBGHeight + app_gd.m_screen_height) / 2;
	}

	/// <summary>
	/// Sets the list.		// 一覧表示
	/// </summary>
	public void setList() {
		// The indicator shown here is hidden again at the end of setList.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData app_gd = AppFunc.Instance().getGameData();
		AppUserData app_ud = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> on_3d_text = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on_3d_texture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 transVec = new Vector3(0f, 0f, 0f);												// 座標ずらし分数値用ベクトル
		string str = string.Empty;

		/*--前の一覧削除--*/
		CommonFunc.Instance().parenrCancelArray(listBase);
		// Detaches the previous page's rows from their parent before new ones are built; the lists
		// themselves are appended to below.
		CommonFunc.Instance().parenrCancelArray(listMessage);
		CommonFunc.Instance().parenrCancelArray(listDttm);

		/*--一覧用要素位置初期化--*/
		listParent.transform.position = new Vector3(0, 0, 0);
		// Resets the list root so the rows below are positioned from a known origin.
		listParent.transform.localPosition = new Vector3(0, 0, 0);


		/*--データから描画--*/
		transVec = new Vector3(
			0f,
			0f,
			(parentPopBG.transform.position.z) - 0.00010f);


		/*--一覧情報生成--*/
		/*--ページ数--*/
		str = (nowPageNum + 1).ToString();
		// With no rows the counter reads "0/0", because maxPageNum is also 0.
		if(evStatusEffList.Count <= 0) {
			str = "0";
		}
		str = str + "/" + maxPageNum.ToString();
		pageText.GetComponent<GUI3DTextBase>().ChangeText(str);

		/*--ページ送り--*/
		if(maxPageNum > 1) {
			// The previous button appears only when there is more than one page and the current
			// page is not the first.
			if(nowPageNum <= 0) {
				prevBtn.SetActive(false);
			} else {
				prevBtn.SetActive(true);
			}
		} else {
			prevBtn.SetActive(false);
		}

		if(maxPageNum > 1) {
			// The next button hides on the last page. For example, with 3 pages on index 2, 3 − 3
			// = 0 hides it.
			if((maxPageNum - (nowPageNum + 1)) <= 0) {
				nextBtn.SetActive(false);
			} else {
				nextBtn.SetActive(true);
			}
		} else {
			nextBtn.SetActive(false);
		}

		// The counter hides only when there are no pages at all.
		if(maxPageNum <= 0) {
			pageText.SetActive(false);
		} else {
			pageText.SetActive(true);
		}


		Rect[] rect_arr;																	// rect配列 切り出し用
		int[] num_arr;																		// 配列番号
		
		GameObject work;
		int count = 0;																		// 表示件数


		// The first row of page n is entry n × 3. For example, page index 1 starts at entry 3 and
		// shows entries 3 to 5 at most.
		int i = nowPageNum * 3;
		for (; i < evStatusEffList.Count; i++) {
			EvStatusEff data = evStatusEffList[i];

			/*--背景生成--*/
			rect_arr = new Rect[1];
			num_arr = new int[1] { 4 };
			rect_arr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num_arr);
			// The row's index in the full list is passed as its id. Atlas region 4 gives the row
			// background.
			work = GUI3DTextureBase.Instantiate(i,
							transVec,
							rect_arr, textureImagePaths[num_arr[0]],
							baseMaterial, app_gd.m_ScaleGUI, on_3d_texture,
							GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			// Rows are drawn 1.2 times their default size in x and y. Their spacing below depends
			// on this scale.
			work.transform.localScale = new Vector3(
					work.transform.localScale.x * 1.2f,
					work.transform.localScale.y * 1.2f,
					work.transform.localScale.z);

			// The first row sits 0.2 × height above the window's position, found by moving to the
			// lower-left corner and then 0.5 across and 0.7 up.
			if(count == 0) {
				work.transform.position = parentPopBG.transform.position;
				work.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, - 0.0001f);
				float translateX = popBGWidth * 0.50f;
				float translateY = popBGHeight * 0.70f;
				work.transform.Translate(translateX, translateY, 0.0f);
			} else {
				// Each later row goes under the last one added, lowered by its own height plus a
				// 5% gap.
				work.transform.position = listBase[listBase.Count - 1].transform.position;
				float translateX = 0.0f;
				float translateY = -work.transform.localScale.y - (work.transform.localScale.y * 0.05f);
				work.transform.Translate(translateX, translateY, 0.0f);
			}

			work.layer = 10;
			work.GetComponent<MeshCollider>().enabled = false;
			work.transform.parent = listParent.transform;
			listBase.Add(work);

			/*--テキスト用意--*/
			str = data.message;

			work = GUI3DTextBase.Instantiate(0,
							str, transVec,
							TextAnchor.MiddleLeft, TextAlignment.Left,
							42,
							Color.black, on_3d_text, baseTextMaterial);
			// The message is placed from the row's own position: 2% in from its left edge and 75%
			// up from its bottom. The expiry line below uses 25%.
			work.transform.position = listBase[count].transform.position;
			work.transform.Translate(-listBase[count].transform.localScale.x / 2,
										-listBase[count].transform.localScale.y / 2,
										0.0f);
			{
				float translateX = listBase[count].transform.localScale.x * 0.02f;
				float translateY = listBase[count].transform.localScale.y * 0.75f;
				work.transform.Translate(translateX, translateY, - 0.0001f);
			}
			work.layer = 10;
			work.GetComponent<MeshCollider>().enabled = false;
			work.transform.parent = listParent.transform;
			listMessage.Add(work);

			/*--テキスト用意--*/
			str = data.dttm;
			// An empty expiry leaves the second line blank. Otherwise the split date parts are
			// joined as a 4-digit field and 2-digit fields with slash, space and colon separators,
			// followed by a fixed suffix.
			if(str != string.Empty) {
				int[] dttmArr = CommonFunc.Instance().splitDateTime(data.dttm, false);
				str = dttmArr[0].ToString("d4") + "/";
				str = str + dttmArr[1].ToString("d2") + "/";
				str = str + dttmArr[2].ToString("d2") + " ";
				str = str + dttmArr[3].ToString("d2") + ":";
				str = str + dttmArr[4].ToString("d2") + " まで";
			}

			work = GUI3DTextBase.Instantiate(0,
							str, transVec,
							TextAnchor.MiddleLeft, TextAlignment.Left,
							42,
							Color.black, on_3d_text, baseTextMaterial);
			work.transform.position = listBase[count].transform.position;
			work.transform.Translate(-listBase[count].transform.localScale.x / 2,
										-listBase[count].transform.localScale.y / 2,
										0.0f);
			{
				float translateX = listBase[count].transform.localScale.x * 0.02f;
				float translateY = listBase[count].transform.localScale.y * 0.25f;
				work.transform.Translate(translateX, translateY, - 0.0001f);
			}
			

			work.layer = 10;
			work.GetComponent<MeshCollider>().enabled = false;
			work.transform.parent = listParent.transform;
			listDttm.Add(work);

			count++;
			// Stops after listMax rows even if more entries follow.
			if (count >= listMax) {
				break;
			}
		}


		// Frees assets left unused after the previous rows were detached and new ones were built.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}


	/// <summary>
	/// Sets the info.		// データ取得
	/// </summary>
	/// <param name="harvestUpRate">Harvest up rate オブジェ収穫量UP率.</param>
	/// <param name="eventHarvestUpRate">Event harvest up rate イベントオブジェ収穫量UP率.</param>
	/// <param name="eventHarvestUpExpiry">Event harvest up expiry イベントオブジェ収穫量UP期限.</param>
	/// <param name="eventCostDownRate">Event cost down rate イベントオブジェ維持費DOWN率.</param>
	/// <param name="eventCostDownExpiry">Event cost down expiry イベントオブジェ維持費DOWN期限.</param>
	/// <param name="divorceBonusExpiry">Divorce bonus expiry 離婚ボーナス期限.</param>
	public void setInfo(int harvestUpRate, int eventHarvestUpRate, string eventHarvestUpExpiry, int eventCostDownRate, string eventCostDownExpiry, string divorceBonusExpiry) {
		AppGameData app_gd = AppFunc.Instance().getGameData();
		AppUserData app_ud = AppFunc.Instance().getUserData();


		string tmpMsg = string.Empty;
		string tmpdttm = string.Empty;
		EventKind tmpKind = EventKind.None;
		float tmpVal = 0;

		// Rebuilds the rows from scratch on every call, so repeated calls do not pile up entries.
		evStatusEffList.Clear();


		/*-----------*/


		DateTime nowDttm = CommonFunc.Instance().getServerRequestTime();
		// Harvest and upkeep rates are summed first so that each appears as a single row.
		int tmpDivRate = 0;													// 表示用オブジェ分を事前に加算
		int tmpCostRate = 0;												// 表示用オブジェ分を事前に加算

		DateTime stDttm;													// データ日時
		DateTime edDttm;
		bool flagGigari = false;
		bool flagObj = false;												// 表示除外判定


		List<string> strList = new List<string>();


		if(harvestUpRate > 0) {
			tmpDivRate = tmpDivRate + harvestUpRate;
		}

		// The event harvest part counts only while its expiry is still ahead of the current time.
		edDttm = CommonFunc.Instance().setDateTime(eventHarvestUpExpiry, false);
		if(eventHarvestUpRate > 0 && nowDttm < edDttm) {
			tmpDivRate = tmpDivRate + eventHarvestUpRate;
		}

		edDttm = CommonFunc.Instance().setDateTime(eventCostDownExpiry, false);
		if(eventCostDownRate > 0 && nowDttm < edDttm) {
			tmpCostRate = tmpCostRate + eventCostDownRate;
		}

		// The divorce row depends only on its expiry and becomes the first row when present.
		edDttm = CommonFunc.Instance().setDateTime(divorceBonusExpiry, false);
		if(nowDttm < edDttm) {
			tmpMsg = "離婚により収穫量＋１";
			tmpKind = EventKind.None;

			tmpdttm = divorceBonusExpiry;
			EvStatusEff tmpData;
			tmpData = new EvStatusEff();
			tmpData.kind = tmpKind;
			tmpData.message = tmpMsg;
			tmpData.dttm = tmpdttm;
			evStatusEffList.Add(tmpData);
		}

		if(tmpDivRate > 0) {
			// The summed rate is in thousandths added to 1. For example, a sum of 250 gives 1.25
			// times.
			tmpVal = ((float)tmpDivRate / 1000) + 1;
			tmpMsg = "オブジェ効果により収穫量" + tmpVal + "倍";
			tmpKind = EventKind.ObjectHarvest;

			tmpdttm = string.Empty;
			// The expiry is shown only when the timed event part is active; a row from the
			// permanent rate alone has no date.
			edDttm = CommonFunc.Instance().setDateTime(eventHarvestUpExpiry, false);
			if(eventHarvestUpRate > 0 && nowDttm < edDttm) {
				tmpdttm = eventHarvestUpExpiry;
			}

			EvStatusEff tmpData;
			tmpData = new EvStatusEff();
			tmpData.kind = tmpKind;
			tmpData.message = tmpMsg;
			tmpData.dttm = tmpdttm;
			evStatusEffList.Add(tmpData);
		}

		// The first pass adds only HP events that are active, so they appear before the upkeep row
		// and the other events.
		foreach(EventInfo eventInfo in app_gd.m_eventInfo) {
			if(eventInfo.kind != EventKind.FarmActHp) {
				continue;
			}

			stDttm = CommonFunc.Instance().setDateTime(eventInfo.stDttm, false);
			edDttm = CommonFunc.Instance().setDateTime(eventInfo.edDttm, false);
			// An event is active when its start is not after now and its end is not before now,
			// with both ends inclusive.
			if(stDttm > nowDttm || nowDttm > edDttm) {
				continue;
			}

			flagObj = false;
			tmpMsg = string.Empty;
			tmpdttm = eventInfo.edDttm;
			tmpVal = 0.0f;
			tmpKind = eventInfo.kind;
		
			AppCrop cropData = new AppCrop();
		
			switch(eventInfo.kind) {
			case EventKind.FarmActHp:
				tmpVal = eventInfo.param0;
				tmpMsg = "イベントによりＨＰ減少" + tmpVal + "％";
				// param0 is shown as it is. Above 100 it gives the increase message, below 100 the
				// decrease message, and exactly 100 adds no row.
				if(eventInfo.param0 > 100) {
					tmpMsg = "イベントによりＨＰ増加" + tmpVal + "％";
				} else if(eventInfo.param0 == 100) {
					flagObj = true;
				}
				break;

			}


			if(flagObj) {
				continue;
			}

			EvStatusEff tmpData;
			tmpData = new EvStatusEff();
			tmpData.kind = tmpKind;
			tmpData.message = tmpMsg;
			tmpData.dttm = tmpdttm;
			evStatusEffList.Add(tmpData);
		}

		if(tmpCostRate > 0) {
			// The upkeep rate is in tenths. For example, 150 gives 15.
			tmpVal = (float)tmpCostRate / 10;
			tmpMsg = "オブジェ効果によりＨＰ減少" + tmpVal + "％";
			tmpKind = EventKind.ObjectFAH;

			tmpdttm = eventCostDownExpiry;

			EvStatusEff tmpData;
			tmpData = new EvStatusEff();
			tmpData.kind = tmpKind;
			tmpData.message = tmpMsg;
			tmpData.dttm = tmpdttm;
			evStatusEffList.Add(tmpData);
		}

		// The second pass skips the object kinds, and the switch below also drops HP events, which
		// the first pass already listed.
		foreach(EventInfo eventInfo in app_gd.m_eventInfo) {
			if(eventInfo.kind == EventKind.ObjectHarvest ||
				eventInfo.kind == EventKind.ObjectFAH) {

				continue;
			}

			stDttm = CommonFunc.Instance().setDateTime(eventInfo.stDttm, false);
			edDttm = CommonFunc.Instance().setDateTime(eventInfo.edDttm, false);
			if(stDttm > nowDttm || nowDttm > edDttm) {
				continue;
			}

			flagObj = false;
			tmpMsg = string.Empty;
			strList.Clear();
			tmpdttm = eventInfo.edDttm;
			tmpVal = 0.0f;
			tmpKind = eventInfo.kind;
		
			AppCrop cropData = new AppCrop();

			// Kinds without a case leave strList empty, so they add no rows. The wedding kind is
			// dropped on purpose by setting flagObj.
			switch(eventInfo.kind) {
			case EventKind.FarmActHp:
					flagObj = true;
					break;
			case EventKind.FSBBSWrite:
					// Multiplier cases divide param0 by 100. For example, 150 gives 1.5 times.
					tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "掲示板投稿　好感度" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.FSBBSGood:
					tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "投稿へのグッド　好感度" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.FSPresent:
					tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "プレゼント　好感度" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.FSWedding:
					flagObj = true;
					break;
			case EventKind.FSBless:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "祝福される　好感度" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.FSFarmAct:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "農園の手伝い　好感度" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.FSAvaGood:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "アバターグッド　好感度" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;

			case EventKind.FSRakingVote:
				tmpVal = eventInfo.param0 / 100f;
				tmpMsg = "エール　好感度" + tmpVal + "倍";
				strList.Add(tmpMsg);
				break;
			case EventKind.AEPlow:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "耕す時　農園経験値" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.AESeed:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "タネまき時　農園経験値" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.AEWater:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "水やり時　農園経験値" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.AEWorm:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "虫とり時　農園経験値" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.AEBird:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "鳥を払う　農園経験値" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.AEHarvest:
				tmpVal = eventInfo.param0 / 100f;
					tmpMsg = "収穫時　農園経験値" + tmpVal + "倍";
					strList.Add(tmpMsg);
					break;
			case EventKind.CropHarvest:
					string cropName = string.Empty;
					// A crop event adds one row for each crop entry linked to its id. None linked
					// means no row.
					foreach(EventCropInfo eventCropInfo in app_gd.m_eventCropInfo) {
						if(eventInfo.id != eventCropInfo.eventId) {
							continue;
						}
					
						cropData = app_gd.getCropData(eventCropInfo.cropId);
						cropName = cropData.name;
						tmpVal = eventCropInfo.param0 / 100f;
						tmpMsg = cropName + "の成長時間" + tmpVal + "倍";
						strList.Add(tmpMsg);
					}
					break;
			case EventKind.CropSale:
					string cropName2 = string.Empty;
				foreach(EventCropInfo eventCropInfo in app_gd.m_eventCropInfo) {
						if(eventInfo.id != eventCropInfo.eventId) {
							continue;
						}
					
						cropData = app_gd.getCropData(eventCropInfo.cropId);
						cropName2 = cropData.name;
						tmpVal = eventCropInfo.param0 / 100f;
						tmpMsg = cropName2 + "の売却価格" + tmpVal + "倍";
						strList.Add(tmpMsg);
					}
					break;
			case EventKind.ProposeFS:
					// The value is shown as a raw amount rather than a multiplier.
					tmpVal = eventInfo.param0;
					tmpMsg = "プロポーズ必要好感度　" + tmpVal + "";
					strList.Add(tmpMsg);
					break;
			}


			if(flagObj) {
				continue;
			}

			// Every message collected for this event becomes its own row, and all share the
			// event's end time and kind.
			for(int i = 0; i < strList.Count; i++) {
				EvStatusEff tmpData;
				tmpData = new EvStatusEff();
				tmpData.kind = tmpKind;
				tmpData.message = strList[i];
				tmpData.dttm = tmpdttm;
				evStatusEffList.Add(tmpData);
			}
		}
		/*---------*/
		nowPageNum = 0;
		// Row count divided by three, rounded up. For example, 7 rows give ceil(2.33) = 3 pages,
		// and 0 rows give 0.
		maxPageNum = (int)Math.Ceiling((float)(evStatusEffList.Count / 3.0f));
		// Always returns to the first page after new data arrives.
		setList();
	}


	/*--ポップボタン用関数--*/
	public void OnNo(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		// Returns the pressed button to its normal look before the popup closes.
		gui.ChangeTexture(0);

		Hide();		// ポップ非表示
		// Only a farm parent gets touch input, its curtain and its GUI restored here.
		if(this.parentFarm != null) {
			parentFarm.SetTouchEnable(true);

			parentFarm.CurtainDefault3D.SetActive(false);
			parentFarm.SetGUIActive(true);
		}
	}



	public void OnPage(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);

		AppGameData app_gd = AppFunc.Instance().getGameData();

		// The id passed to Instantiate chooses the direction. The result is clamped to the page
		// range before setList redraws.
		switch(gui.id) {
		case 0:
			nowPageNum--;
			if(nowPageNum < 0) {
				nowPageNum = 0;
			}
			break;
		case 1:
			nowPageNum++;
			// For example, with 3 pages, stepping past index 2 stays at 2.
			if((nowPageNum + 1) > maxPageNum) {
				nowPageNum = (maxPageNum - 1);
			}
			break;
		}

		setList();
	}
	/*--------------------------------------------------------------------------------------------*/
	/*--ポップ一覧ボタンタイプ変更--*/
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
		// Lets the owner replace the end button's handlers after the view is built.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	/// <summary>
	/// Raises the button down event.		// ボタン押下時演出
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnBtnDown(GUI3DTextureBase gui) {
		// Image 1 of the button's pair is the pressed look; image 0 is the normal one.
		gui.ChangeTexture(1);
	}

	/// <summary>
	/// Raises the button up event.			// ボタン離し時演出
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Raises the button exit event.		// ボタン外し時演出
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Rise 出現.
	/// </summary>
	public void Rise() {
		// Shows the curtain before moving the popup below the screen for the slide-up.
		CurtainDefault3D.SetActive(true);
		// Translate is relative. This assumes the popup rests at the origin, which Update restores
		// when each slide-down ends.
		SetInitPosition();

		this.gameObject.SetActive(true);
		// Starts the upward slide at consMoveY per frame.
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;



		// Hides the parent's short menu while the popup is open; Hide shows it again.
		AppManager.GetAppManager().loadMaskActive(false);
		if(this.parentFarm != null) {
			parentFarm.shortMenu.shortMenuActive(false, false);
		} else if(this.parentFriend != null)  {
			parentFriend.shortMenu.shortMenuActive(false, false);
		}
	}

	/// <summary>
	/// Hide 非表示.
	/// </summary>
	public void Hide() {

		// The slide-down uses the moveY that Update set when the rise finished. A rise cut short
		// still has a positive step, so it is set here.
		if (moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		// Update moves by moveY each frame until the position reaches initPosY, then runs the
		// teardown.
		dirAnime = -1;
		isAnime = true;

		if(this.parentFarm != null) {
			parentFarm.shortMenu.shortMenuActive(true, false);
		} else if(this.parentFriend != null)  {
			parentFriend.shortMenu.shortMenuActive(true, false);
		}
	}
	/// <summary>
	/// Sets the init position.				// 初期位置セット
	/// </summary>
	public void SetInitPosition() {
		// Moves the popup down by initPosY from wherever it is now, not to an absolute position.
		this.gameObject.transform.Translate(0, initPosY, 0);
	}
	/*--------------------------------------------------------------------------------------------*/

	/// <summary>
	/// Update this instance.		// フレーム処理
	/// </summary>
	void Update() {
		// Idle unless Rise or Hide has started a slide.
		if(isAnime) {
			AppGameData app_gd = AppFunc.Instance().getGameData();
			this.gameObject.transform.Translate(0, moveY, 0);
			switch (dirAnime) {
			case 1:
				if (moveY > 0) {
					// Once the rise passes y = 0, the popup snaps to the origin, the step is
					// replaced by the downward speed for Hide, and the animation stops.
					if(this.gameObject.transform.position.y > 0) {
						this.gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * app_gd.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// The slide-down ends at initPosY. The step is set back to a positive value for
				// the next rise, and everything built by InitView is destroyed.
				if(gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * app_gd.m_screenGUIRect.height / 1;
					isAnime = false;
					setActive(false);
					gameObject.SetActive(false);
					CurtainDefault3D.SetActive(false);
					// Back at the origin, so the next SetInitPosition starts from the same place.
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}
}
