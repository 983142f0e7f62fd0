/*
 * Builds and runs the screen for choosing a gift for another user: page tabs for crops, objects,
 * avatar items and support items, above a scrollable grid of held items. The owner calls
 * Instantiate, then setActive(true), which runs InitView to build the widgets and textures and
 * then setTab; SetInfo sets the recipient. SetList gets the items from setItemInfo, shows one page
 * of up to listMax cells and sets the drag limits. The OnList handlers and Update then share the
 * drag and inertia fields (pastY, nowY, impact, isImpact, isDraged) to scroll the list. A tap on a
 * cell opens livingPresentConfirm for that item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GUIDefine;

/// <summary>
/// リビング(プレゼント機能)
/// </summary>
public class LivingPresent : MonoBehaviour
{
	//リスト最大数
	public const int listMax = 20;

	//列数
	public int columnCnt = 5;

	//スクロール用BG
	public List<GameObject> scrollBGs;														//スクロール用BGオブジェクトリスト
	public GameObject parentScrollBG;														//スクロール用BGオブジェクト
	/// <summary>
	/// Starts as a fraction and becomes a world width once Init multiplies it by the screen width,
	/// so Init must run only once per instance.
	/// </summary>
	public float scrollBGWidth = 0.65675f;													//スクロール用BG横幅
	public float scrollBGHeight = 0.68425f;													//スクロール用BG高さ
	public Material matScrollBG;															//スクロールBGマテリアル

	public bool maskFlag;																	//マスクフラグ
	public bool initCreateFlag = true;														//初回作成フラグ

	public Scene scene;																		//シーン
	/// <summary>
	/// Pointer Y from OnListDown, used both by the 10-unit drag threshold in OnListDrag and by the
	/// tap tolerance in OnListTap.
	/// </summary>
	public float initTouchPos;																//リストタップ用初回タップ点
	public bool isInitTap;																	//リストタップ用初回タップフラグ

	/// <summary>
	/// Y delta from the last drag frame; after release, Update keeps applying it to the list and
	/// moves it toward zero by m_ScaleGUI each frame.
	/// </summary>
	public float impact;																	//慣性処理用画面タップからの移動差分
	public bool isImpact;																	//慣性処理フラグ
	/// <summary>
	/// How far listParent may move up before the last row reaches the viewport bottom; it is zero
	/// when all rows fit.
	/// </summary>
	public float scrollBtmTrans;															//スクロールバー下部移動値
	public Vector3 scrollBarInitPos;														//スクロールバー初期位置

	/// <summary>
	/// Zero-based; the page label shows presentPageNum + 1.
	/// </summary>
	public int presentPageNum;																//プレゼント:ページ数
	public int presentMaxPage;																//プレゼント:総ページ数

	/// <summary>
	/// Index into itemInfos across all pages, not the slot on the current page; -1 means no cursor.
	/// </summary>
	public int cursorId;																	//カーソルId
	/// <summary>
	/// Kind of item list that cursorId belongs to, so the cursor only reappears while that same
	/// kind is shown.
	/// </summary>
	public WarehouseKind cursorTab;															//カーソルタブ

	//GUIオブジェクト
	public LivingBase parentBase { get; private set; }										//親ベース
	public GameObject GUI { get; private set; }												//GUI
	public GameObject listParent { get; private set; }										//リスト親用
	public GameObject tabParent { get; private set; }										//タブ親用
	public GameObject backBtn { get; private set; }											//戻るボタン
	public GameObject subjectName { get; private set; }										//相手の名前

	public GameObject explainPresent { get; private set; }									//説明文(プレゼント)
	public GameObject background { get; private set; }										//背景

	public List<GameObject> listTab { get; private set; }									//各種タブリスト

	public List<GameObject> listBase { get; private set; }									//プレゼントリストアイテムリスト
	public List<GameObject> listNum { get; private set; }									//プレゼント個数リスト
	public List<GameObject> listCursor { get; private set; }								//アイテムカーソルリスト

	public List<GameObject> listSenseBG { get; private set; }								//センス数背景
	public List<GameObject> listSense { get; private set; }									//センス数

	public List<GameObject> imgObjEffHavList { get; private set; }							//画像オブジェクト効果 ドロップ
	public List<GameObject> imgObjEffHpList { get; private set; }							//画像オブジェクト効果 ハートフラッシュ

	public GameObject scrollBarList { get; private set; }									//スクロールバー用(リスト)

	public GameObject scrollUpMark { get; private set; }									//スクロール用矢印マーク(上)
	public GameObject scrollDownMark { get; private set; }									//スクロール用矢印マーク(下)

	public GameObject prevBtn { get; private set; }											//前のページボタン
	public GameObject nextBtn { get; private set; }											//次のページボタン
	public GameObject pageObj { get; private set; }											//ページオブジェクト

	public GameObject explainListText { get; private set; }									//アイテム無し説明文

	/// <summary>
	/// Set when a drag moved the list; OnListTap only opens the confirm dialog while this is false.
	/// </summary>
	public bool isDraged { get; private set; }												//ドラッグフラグ
	public float moveY { get; private set; }												//移動先縦座標
	public float pastY { get; private set; }												//ドラッグ開始点
	/// <summary>
	/// World Y of the viewport top and bottom edges, recomputed by each SetList call.
	/// </summary>
	public float dragLmtTop { get; private set; }											//ドラッグ上限位置
	public float dragLmtBottom { get; private set; }										//ドラッグ下限位置
	public float nowY { get; private set; }													//ドラッグ中指先座標

	public int ouid;																		//相手のOUid
	public string oName;																	//相手の名前

	public List<ItemInfo> itemInfos { get; private set; }									//アイテム情報

	//アバター用
	public UserWearAvatar wearAvatar;														//ユーザの着用アバター

	//テクスチャ用
	public Material baseMaterial;															//テクスチャ用マテリアル
	public Material baseTextMaterial;														//テキスト用マテリアル
	public string[] textureImagePaths;														//テクスチャ用画像ファイルパス
	public Texture2D[] texBase;																//テクスチャ用
	public Texture2D texMain;																//テクスチャ用（実際に使っていく）
	/// <summary>
	/// Filled by PackTextures, with the same order and indices as textureImagePaths, so an image
	/// index picks both its UV rect and its path.
	/// </summary>
	public Rect[] rectUVs;																	//テクスチャ用テクスチャUV

	/// <summary>
	/// アイテム情報の構造体
	/// </summary>
	public struct ItemInfo {
		public int itemId;																	//アイテムID
		public CropRankEnum rank;															//作物ランク
		/// <summary>
		/// For crops, the count for this one rank only, because setItemInfo adds one entry per rank
		/// that has stock.
		/// </summary>
		public int num;																		//所持数
		/// <summary>
		/// Extra attribute shown as "センス+n"; setItemInfo sets it for objects and avatar items, and
		/// it stays 0 for crops and support items.
		/// </summary>
		public int sense;																	//センス
	}

	/// <summary>
	/// シーン
	/// </summary>
	public enum Scene {
		/// <summary>
		/// カレンダー周設定
		/// </summary>
		SetCircle = 0,																		//カレンダー周設定
		/// <summary>
		/// カレンダー周設定待機
		/// </summary>
		SetCircleWait = 1,																	//カレンダー周設定待機
		/// <summary>
		/// 所持アイテム取得
		/// </summary>
		SetItem = 2,																		//所持アイテム取得
		/// <summary>
		/// 所持アイテム取得待機
		/// </summary>
		SetItemWait = 3,																	//所持アイテム取得待機
		/// <summary>
		/// 更新マスク
		/// </summary>
		UpdateMsk = 4,																		//更新マスク
		/// <summary>
		/// 流れ
		/// </summary>
		Update = 5,																			//流れ
	};
	
	/// <summary>
	/// プレゼントをコード側からインスタンス生成
	/// </summary>
	/// <param name="parent">親ベース</param>
	/// <returns>プレゼント</returns>
	public static LivingPresent Instantiate(LivingBase parent)
	{
		// The new object is placed under the parent's GUI root, so it moves and toggles with that
		// hierarchy.
		GameObject obj = new GameObject("LivingPresent");
		
		//親
		obj.transform.parent = parent.GUI.transform;
		
		//スクリプトアタッチ
		obj.AddComponent<LivingPresent>();
		
		//初期化
		obj.GetComponent<LivingPresent>().Init(parent);
		
		// Init has run and left the object inactive, so the caller still has to call
		// setActive(true) to build the screen.
		return obj.GetComponent<LivingPresent>();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="parent">親ベース</param>
	public void Init(LivingBase parent)
	{
		//スケールに合わせる
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		// Scales the scroll viewport size to the screen; every grid size, position and drag limit
		// below depends on these two values.
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);

		// Update starts in the inertia and scroll-bar state; the server fetch only runs if
		// something sets scene to SetItem.
		scene = Scene.Update;																//シーン
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		parentBase = parent;

		// The widget lists are allocated here so SetList and the handlers can clear and fill them
		// without null checks.
		cursorId = -1;																		//カーソルId

		presentPageNum = 0;																	//プレゼント:ページ数
		
		itemInfos = new List<ItemInfo>();													//アイテム情報

		listTab = new List<GameObject>();													//タブリスト
		listBase = new List<GameObject>();													//アイテムリスト
		listNum = new List<GameObject>();													//アイテム個数リスト
		listCursor = new List<GameObject>();												//アイテムカーソルリスト

		scrollBarInitPos = new Vector3();													//スクロールバー初期位置

		listSense = new List<GameObject>();													//センス数
		listSenseBG = new List<GameObject>();												//センス数背景

		imgObjEffHavList = new List<GameObject>();											//画像オブジェクト効果 ドロップ
		imgObjEffHpList = new List<GameObject>();											//画像オブジェクト効果 ハートフラッシュ

		// The screen stays hidden and has no GUI until setActive(true) calls InitView.
		this.gameObject.SetActive(false);													//自オブジェクト活性設定
	}

	/// <summary>
	/// テクスチャとマテリアル破棄
	/// </summary>
	public void OnDestroy()
	{
		// Unity's Destroy accepts null, so this does no harm before InitView has ever made these
		// objects.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		// Calling setActive(false) also destroys the GUI roots, listParent and tabParent, and
		// restores the short menu.
		setActive(false);
	}
	
	/// <summary>
	/// プレゼントの活性・非活性
	/// </summary>
	/// <param name="isActive">活性フラグ</param>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		// Hiding destroys the atlas, both materials and the whole GUI tree, so each later show
		// builds everything again from scratch.
		if (!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(tabParent);
			Destroy(GUI);
			
			//ショートメニュー
			parentBase.shortMenu.shortMenuActive(true, false);
		}else {
			// InitView must run before the assets are unloaded so that the atlas and widgets it
			// makes are already referenced.
			InitView();
			Resources.UnloadUnusedAssets();
			
			// The indicator turned on by setTab is turned off again here as the last step of
			// showing the screen.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			//ショートメニュー
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}
	
	/// <summary>
	/// プレゼント画面初期描画
	/// </summary>
	public void InitView()
	{
		// Sets the shared navigation kind to Present before any widget is built.
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Present;
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		OnMouseDelegate<GUI3DTextBase> text_mouseEvent = new OnMouseDelegate<GUI3DTextBase>();
		OnMouseDelegate<GUI3DTextureBase> mouseEvent = new OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0f, 0f, 0f);
		
		// Each rebuild clears the cursor, so SetList shows no selected cell until a new tap.
		cursorId = -1;
		
		//GUIオブジェクト親用作成
		GUI = new GameObject("GUI");
		// Everything made below hangs from GUI, which setActive(false) destroys in a single call.
		GUI.transform.parent = transform;
		
		// listParent holds every list cell; dragging moves this one transform rather than each
		// cell.
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		
		tabParent = new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;
		
		// Parent for the scroll viewport panels, which later serves as the reference point for the
		// grid, arrows and drag limits.
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;																//初回作成フラグ
		
		//テクスチャパス
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_018"																	//0:背景枠
			,"Image/null"																					//1:null
			,"Image/GUI/Button/button_114_0"																//2:戻る1
			,"Image/GUI/Button/button_114_1"																//3:戻る2
			,"Image/GUI/Parts/parts_020"																	//4:矢印1
			,"Image/GUI/Parts/parts_021"																	//5:矢印2
			,"Image/GUI/Button/button_141_0"																//6:前のページ
			,"Image/GUI/Button/button_142_0"																//7:次ページ
			,"Image/GUI/Tab/tab_034_0"																		//8:作物タブ1
			,"Image/GUI/Tab/tab_034_1"																		//9:作物タブ2
			,"Image/GUI/Tab/tab_036_0"																		//10:オブジェタブ1
			,"Image/GUI/Tab/tab_036_1"																		//11:オブジェタブ2
			,"Image/GUI/Tab/tab_037_0"																		//12:アバタータブ1
			,"Image/GUI/Tab/tab_037_1"																		//13:アバタータブ2
			,"Image/GUI/Tab/tab_035_0"																		//14:アイテムタブ1
			,"Image/GUI/Tab/tab_035_1"																		//15:アイテムタブ2
			,"Image/GUI/Item/item_s"																		//16:アイテムBG
			,"Image/GUI/Parts/parts_023"																	//17:カーソル
			,"Image/GUI/Item/scrollMark"																	//18:アイテムスクロールバー
			,"Image/GUI/Icon/icon_021"																		//19:所持数アイコン
			,"Image/GUI/Icon/icon_023"																		//20:センスBG
			,"Image/GUI/Button/button_091_0"																//21:はい
			,"Image/GUI/Button/button_091_1"																//22:いいえ
			,"Image/GUI/Parts/parts_124_2"																	//23:プレゼント文字
			,"Image/GUI/Button/button_up_001_0"																//24:放置効果ハートフラッシュ
			,"Image/GUI/Button/button_stat_000_0"															//25:上ドロップ
		};
		
		//テクスチャ作成
		texBase = new Texture2D[textureImagePaths.Length];
		// Loads every image in path order, so texBase[i] and rectUVs[i] match index i of
		// textureImagePaths.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		//アトラス化
		texMain = new Texture2D(0, 0);
		// Packs all images into one atlas of at most 4096 pixels with 1 pixel padding, so every
		// widget can share baseMaterial.
		rectUVs =  texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		// Opaque white leaves atlas colors unchanged; lowering alpha here fades every widget that
		// shares this material.
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);					//透過度を操作したいときに使う
		
		//テクスチャの解放
		for (int i = 0; i < textureImagePaths.Length; i++) {
			// The source textures are released once they are copied into texMain; only the atlas
			// and rectUVs are used from here on.
			texBase[i] = null;
		}
		System.GC.Collect();
		
		Rect[] uvRect = new Rect[1];
		int[] imgIdx = new int[1];
		
		//設定
		uvRect = new Rect[1];
		imgIdx = new int[]{0};
		// getGUI3DRectArray picks rectUVs entries by index, here entry 0, the background frame.
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		
		// The background uses the shared mouseEvent, so the list-drag handlers assigned after this
		// call also handle touches on the frame.
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// Widgets built later use the background's shared material, so they all share one material
		// instance.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//枠BGのタッチ判定
		mouseEvent.onDown = new OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
		mouseEvent.onDrag = new OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
		mouseEvent.onUp = new OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
		
		//スクロールBG
		AppTextureData appTextureData = AppFunc.Instance().getTextureData();
		CommonFunc.Instance().setOnePlanePopWindow(appTextureData.scrollPath["parts_043"], appTextureData.scrollTexture["parts_043"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, appGameData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, mouseEvent);
		// The x factor 0.3705 matches the x factor pageObj uses, which keeps the page label
		// centered over the viewport.
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3705f - 0.0f, 0.4359f, background.transform.position.z));
		parentScrollBG.transform.Translate(0f, 0f, 10f);
		
		//戻るボタン
		mouseEvent.onDown = null;
		// The same mouseEvent instance is passed to each widget below, so its handlers are cleared
		// and reassigned before each one.
		mouseEvent.onDrag = null;
		mouseEvent.onUp = null;
		mouseEvent.onDown = new OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		mouseEvent.onUp = new OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		mouseEvent.onExit = new OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		// OnBack runs only on release over the button; OnBtnDown and OnBtnUp only switch between
		// the two textures.
		mouseEvent.onUpAsButton = new OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBack);
		
		uvRect = new Rect[2];
		// Two frames: ChangeTexture(0) shows image 2 and ChangeTexture(1) shows image 3.
		imgIdx = new int[]{2, 3};
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		
		backBtn = GUI3DTextureBase.Instantiate(0, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		// Moves the button in from the top-right anchor by half its size, so it sits fully inside
		// that corner.
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
		
		backBtn.transform.parent = GUI.transform;
		
		//スクロール用矢印
		//上
		mouseEvent.onDown = null;
		// The arrows, scroll bar and labels get no handlers, and layer 2 is Unity's Ignore Raycast
		// layer.
		mouseEvent.onUp = null;
		mouseEvent.onExit = null;
		mouseEvent.onUpAsButton = null;
		
		uvRect = new Rect[1];
		imgIdx = new int[]{4};
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		
		scrollUpMark = GUI3DTextureBase.Instantiate(0, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		float x = 0;
		// Puts the up arrow just inside the viewport's top edge: half the viewport height minus
		// half the arrow height.
		float y = scrollBGHeight / 2 - scrollUpMark.transform.localScale.y / 2;
		scrollUpMark.transform.Translate(x, y, -0.0001f);
		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		// SetList and the drag code decide later whether each arrow is visible.
		scrollUpMark.SetActive(false);
		
		//下
		uvRect = new Rect[1];
		imgIdx = new int[]{5};
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollDownMark = GUI3DTextureBase.Instantiate(0, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		x = 0;
		// Mirror of the up arrow, just inside the viewport's bottom edge.
		y = -(scrollBGHeight / 2 - scrollDownMark.transform.localScale.y / 2);
		scrollDownMark.transform.Translate(x, y, -0.0001f);
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive(false);
		
		//スクロールバー(リスト用)
		uvRect = new Rect[1];
		imgIdx = new int[]{18};
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		scrollBarList = GUI3DTextureBase.Instantiate(0, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Starts the bar at the viewport's top-right corner; Update then moves it down from this
		// saved point.
		scrollBarList.transform.Translate(scrollBGWidth/2, scrollBGHeight/2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);
		// Update places the bar relative to this saved point, so it must be recorded after the
		// translate above.
		scrollBarInitPos = scrollBarList.transform.position;								//初期位置保持
		
		//ページ画像
		string str = string.Empty;
		pageObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 58, Color.black, text_mouseEvent);
		pageObj.transform.position = background.transform.position;
		// Moves from the background center to its lower-left corner, then out by fractions of its
		// size to the page label position.
		pageObj.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, 0f);
		x = background.transform.localScale.x * 0.3705f;
		y = background.transform.localScale.y * 0.8343f;
		pageObj.transform.Translate(x, y, -0.0001f);
		pageObj.layer = 2;
		pageObj.transform.parent = GUI.transform;
		// List text widgets later reuse this text material through baseTextMaterial.
		baseTextMaterial = pageObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//前ページボタン
		mouseEvent.onUpAsButton = new OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPage);
		
		// Both page buttons share the OnPage handler and tell apart by id: 0 for previous and 1
		// for next.
		uvRect = new Rect[1];
		imgIdx = new int[]{6};
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		prevBtn = GUI3DTextureBase.Instantiate(0, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		prevBtn.transform.position = pageObj.transform.position;
		// The buttons sit 20% of the viewport width left and right of the page label.
		x = -scrollBGWidth * 0.2f;
		y = 0f;
		prevBtn.transform.Translate(x, y, 0f);
		prevBtn.transform.parent = GUI.transform;
		prevBtn.SetActive(false);
		
		//次ページボタン
		uvRect = new Rect[1];
		imgIdx = new int[]{7};
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		// Id 1 makes OnPage treat this button as next page.
		nextBtn = GUI3DTextureBase.Instantiate(1, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		nextBtn.transform.position = pageObj.transform.position;
		x = scrollBGWidth * 0.2f;
		y = 0f;
		nextBtn.transform.Translate(x, y, 0f);
		nextBtn.transform.parent = GUI.transform;
		nextBtn.SetActive(false);
		
		// Handler cleared so the explanation image below does not react to taps.
		mouseEvent.onUpAsButton = null;
		
		//説明文
		uvRect = new Rect[1];
		imgIdx = new int[]{23};
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
		explainPresent = GUI3DTextureBase.Instantiate(0, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		// Unlike most widgets, explainPresent is not put on layer 2.
		explainPresent.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.86f, 0.7f, background.transform.position.z));
		x = 0;
		y = 0;
		explainPresent.transform.Translate(x, y, -0.0001f);
		explainPresent.transform.parent = GUI.transform;
		
		//相手の名前
		str = "さんに\n何を贈りますか？";
		// Placeholder without a name; SetInfo replaces it with the recipient's name.
		subjectName = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 48, Color.black, text_mouseEvent);
		subjectName.transform.position = explainPresent.transform.position;
		// Moves to the lower-left corner of the explanation image, then to 50% across and 40% up.
		subjectName.transform.Translate(-explainPresent.transform.localScale.x / 2, -explainPresent.transform.localScale.y / 2, 0f);
		x = explainPresent.transform.localScale.x * 0.5f;
		y = explainPresent.transform.localScale.y * 0.4f;
		subjectName.transform.Translate(x, y, -0.0001f);
		subjectName.layer = 2;
		subjectName.transform.parent = GUI.transform;
		
		//説明文
		str = string.Empty;
		// Centered in the viewport; SetList fills it only when the page has no items.
		explainListText = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, text_mouseEvent, baseTextMaterial);
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0f, 0f, -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;
		
		//タブ
		setTab();
	}
	
	/// <summary>
	/// タブの設定
	/// </summary>
	public void setTab()
	{
		// Rebuilds the four tabs from nothing, so it can run again after the tab list has been
		// cleared.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		// Empties listTab through the shared helper before the tabs are made again.
		CommonFunc.Instance().parenrCancelArray(listTab);
		
		// Any warehouse kind other than the four shown here falls back to Crop, so exactly one tab
		// always matches.
		if (appGameData.m_warehouseKind != WarehouseKind.Crop
			&& appGameData.m_warehouseKind != WarehouseKind.Object
			&& appGameData.m_warehouseKind != WarehouseKind.Avatar
			&& appGameData.m_warehouseKind != WarehouseKind.Item)
		{
			appGameData.setWarehouseKind(WarehouseKind.Crop);
		}
		
		// Each call passes its slot, the first of the tab's two atlas images and its kind; the tab
		// id is the kind value OnTab compares against.
		tabCreate(0, 8, WarehouseKind.Crop);
		tabCreate(1, 10, WarehouseKind.Object);
		tabCreate(2, 12, WarehouseKind.Avatar);
		tabCreate(3, 14, WarehouseKind.Item);
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// タブ作成
	/// </summary>
	/// <param name="id">タブID</param>
	/// <param name="imgIdx">画像Idx</param>
	/// <param name="kind">倉庫種別</param>
	public void tabCreate(int id, int imgIdx, WarehouseKind kind)
	{
		// Makes one tab, sets its texture from the current kind and adds it to listTab.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		OnMouseDelegate<GUI3DTextureBase> mouseEvent = new OnMouseDelegate<GUI3DTextureBase>();
		float x, y;
		Vector3 pos = new Vector3(0f, 0f, 0f);
		
		// Each tab gets its own mouseEvent, unlike the widgets in InitView that share one.
		mouseEvent.onUpAsButton = new OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnTab);
		
		//タブ
		Rect[] uvRect = new Rect[2];
		// Two frames per tab: frame 0 for the current kind and frame 1 for the others.
		int[] index = new int[]{imgIdx, imgIdx + 1};
		uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
		
		// The GUI id is the kind value, so OnTab can cast gui.id straight back to WarehouseKind.
		GameObject tab = GUI3DTextureBase.Instantiate((int)kind, pos, uvRect, textureImagePaths[index[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
		tab.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0316f, 0.8875f, background.transform.position.z));
		// Tabs line up left to right from the anchor: slot 2 with width w gets x = w/2 + 2w =
		// 2.5w.
		x = tab.transform.localScale.x / 2 + tab.transform.localScale.x * id;
		y = tab.transform.localScale.y / 2;
		tab.transform.Translate(x, y, -0.0001f);
		
		tab.transform.parent = tabParent.transform;
		
		// Sets the first texture on the tab for the current kind and the second on the rest; OnTab
		// repeats this after each switch.
		if (appGameData.m_warehouseKind == kind) tab.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		else tab.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		
		//リストへの代入
		listTab.Add(tab);
	}
	
	/// <summary>
	/// ユーザIdと名前情報の取得
	/// </summary>
	/// <param name="userId">ユーザId</param>
	/// <param name="uName">ユーザ名</param>
	public void SetInfo(int userId, string uName)
	{
		// Kept for OnListTap, which passes both to the confirm dialog.
		ouid = userId;
		oName = uName;
		
		string str = string.Empty;
		// Same sentence as the InitView placeholder, now with the name in front.
		str = oName + "さんに\n何を贈りますか？";
		subjectName.GetComponent<GUI3DTextBase>().ChangeText(str);
	}
	
	/// <summary>
	/// アイテム情報を設定
	/// </summary>
	//ユーザの所持データが変わる以上、毎回設定する
	public void setItemInfo()
	{
		// Rebuilds itemInfos from the user's current holdings for the kind in m_warehouseKind;
		// SetList calls it on each rebuild.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		// Cleared first so entries from an earlier kind or an earlier fetch never remain.
		itemInfos.Clear();
		// A kind other than the four cases adds nothing and leaves the list empty.
		switch(appGameData.m_warehouseKind)
		{
		case WarehouseKind.Crop:
			// One held crop can give up to four entries, in the order Seed, B, A, S; for example 3
			// seeds and 2 rank A make two entries.
			foreach(UserHaveCrop haveData in appUserData.m_haveCrop) {
				AppCrop cropData = appGameData.getCropData(haveData.cropId);
				// Items marked ungivable are left out of all four kinds.
				if (cropData.ungivable == 1) continue;									//プレゼント不可

				// ItemInfo is a struct, so each Add stores a copy and changing num and rank
				// afterwards does not touch earlier entries.
				ItemInfo itemInfo;
				itemInfo = new ItemInfo();
				itemInfo.itemId = haveData.cropId;
				
				// Ranks with a count of zero get no entry.
				if (haveData.seedNum > 0) {
					itemInfo.num = haveData.seedNum;
					itemInfo.rank = CropRankEnum.Seed;
					itemInfos.Add(itemInfo);
				}
				if (haveData.rankBNum > 0) {
					itemInfo.num = haveData.rankBNum;
					itemInfo.rank = CropRankEnum.B;
					itemInfos.Add(itemInfo);
				}
				if (haveData.rankANum > 0) {
					itemInfo.num = haveData.rankANum;
					itemInfo.rank = CropRankEnum.A;
					itemInfos.Add(itemInfo);
				}
				if (haveData.rankSNum > 0) {
					itemInfo.num = haveData.rankSNum;
					itemInfo.rank = CropRankEnum.S;
					itemInfos.Add(itemInfo);
				}
			}
			break;
		case WarehouseKind.Object:
			// Each held object gives one entry whose sense is the object's addAtr value.
			foreach(UserHaveObject haveData in appUserData.m_haveObject) {
				AppObject objectData = appGameData.getObjectData(haveData.objectId);
				if (objectData.ungivable == 1) continue;								//プレゼント不可
				
				ItemInfo itemInfo;
				itemInfo = new ItemInfo();
				itemInfo.itemId = haveData.objectId;
				itemInfo.num = haveData.num;
				// Looks up the same object data again; the value matches objectData.addAtr.
				itemInfo.sense = appGameData.getObjectData(haveData.objectId).addAtr;
				itemInfos.Add(itemInfo);
			}
			break;
		case WarehouseKind.Avatar:
			// Avatar items use atr as their sense value.
			foreach(UserHaveAvatar haveData in appUserData.m_haveAvatar) {
				AppAvatar avatarData = appGameData.getAvatarData(haveData.avatarId);
				if (avatarData.ungivable == 1) continue;								//プレゼント不可
				
				// An item held once is left out if the user wears it; one held more than once
				// stays in even when worn.
				if (haveData.num == 1) {
					bool findFlag = false;
					
					// Goes through the worn avatar ids to see whether this item is one of them.
					foreach(int id in appUserData.m_wearAvatar.itemIds)
					{
						if (id == haveData.avatarId) {
							findFlag = true; break;
						}
					}
					
					if (findFlag == true) continue;											//装着しているアバターは外す
				}
				
				ItemInfo itemInfo;
				itemInfo = new ItemInfo();
				itemInfo.itemId = haveData.avatarId;
				itemInfo.num = haveData.num;
				itemInfo.sense = appGameData.getAvatarData(haveData.avatarId).atr;
				itemInfos.Add(itemInfo);
			}
			break;
		case WarehouseKind.Item:
			// Support items take only id and count; rank and sense stay at their defaults.
			foreach(UserItem haveData in appUserData.m_item) {
				AppItem itemData = appGameData.getItemData(haveData.itemId);
				if (itemData.ungivable == 1) continue;									//プレゼント不可
				
				ItemInfo itemInfo;
				itemInfo = new ItemInfo();
				itemInfo.itemId = haveData.itemId;
				itemInfo.num = haveData.num;
				itemInfos.Add(itemInfo);
			}
			break;
		}
	}
	
	/// <summary>
	/// リスト作成
	/// </summary>
	public void SetList()
	{
		// Rebuilds the visible page: clears the old widgets, regathers the items, refreshes the
		// paging controls, makes the cells and recomputes the scroll limits.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		OnMouseDelegate<GUI3DTextBase> text_mouseEvent = new OnMouseDelegate<GUI3DTextBase>();
		OnMouseDelegate<GUI3DTextureBase> mouseEvent = new OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0f, 0f, 0f);
		
		string str;
		float x, y;
		Rect[] uvRect;
		int[] imgIdx;
		GameObject obj;
		// Slot on the current page from 0 to listMax - 1; i is the index across all items.
		int cnt = 0;
		
		// Stops any inertia carried over from before the rebuild.
		impact = 0.0f;																		//慣性処理用画面タップからの移動差分
		
		//リスト初期化
		CommonFunc.Instance().parenrCancelArray(listBase);
		// Each widget list is cleared through the shared helper before new widgets are added, so
		// index cnt matches across all of them.
		CommonFunc.Instance().parenrCancelArray(listNum);
		CommonFunc.Instance().parenrCancelArray(listCursor);
		CommonFunc.Instance().parenrCancelArray(listSense);
		CommonFunc.Instance().parenrCancelArray(listSenseBG);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHavList);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHpList);
		// Brings the scrolled list back to its top before the new cells are placed.
		listParent.transform.position = new Vector3(0f, 0f, 0f);
		listParent.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Cells sit just in front of the scroll panels in depth.
		pos = new Vector3(0f, 0f, parentScrollBG.transform.position.z - 0.0001f);
		
		// Item data is fetched again on each rebuild, so counts match the latest holdings.
		setItemInfo();
		
		// Float division then ceiling: 41 items / 20 = 2.05, so 3 pages; 0 items gives 0 pages.
		presentMaxPage = (int)Math.Ceiling((double)(itemInfos.Count / (float)listMax));
		// Label shows the one-based page over the total, for example "2/3"; with no items it reads
		// "0/0".
		str = (presentPageNum + 1).ToString();
		if (itemInfos.Count <= 0) str = "0";
		str = str + "/" + presentMaxPage.ToString();
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(str);

		//前ページ/次ページボタン
		if (presentMaxPage > 1) {
			// Previous page is shown only when there is more than one page and the current page is
			// not the first.
			if (presentPageNum <= 0) {
				prevBtn.SetActive(false);
			}else {
				prevBtn.SetActive(true);
			}
		}else {
			prevBtn.SetActive(false);
		}
		if (presentMaxPage > 1) {
			// Next page is hidden on the last page: with 3 pages and presentPageNum 2, 3 - 3 = 0.
			if (presentMaxPage - (presentPageNum + 1) <= 0) {
				nextBtn.SetActive(false);
			}else {
				nextBtn.SetActive(true);
			}
		}else {
			nextBtn.SetActive(false);
		}
		// With no items the page label is hidden completely.
		if (presentMaxPage <= 0) {
			pageObj.SetActive(false);
		}else {
			pageObj.SetActive(true);
		}
		
		// Starts at the first item of the current page; the break at listMax ends the loop after
		// one page.
		for (int i = presentPageNum * listMax; i < itemInfos.Count ; ++i) {
            // Handlers are set again on each pass because they are cleared before the extra
            // widgets of the cell are made.
            mouseEvent.onDown = new OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
            mouseEvent.onDrag = new OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
            mouseEvent.onUp = new OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
			mouseEvent.onUpAsButton = new OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnListTap);
			
			uvRect = new Rect[1];
			imgIdx = new int[]{16};
			uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
			
			// The cell's GUI id is the index across all items, which OnListTap uses to index
			// itemInfos.
			obj = GUI3DTextureBase.Instantiate((int)i, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
			obj.transform.position = parentScrollBG.transform.position;
			// Scales the cell so its width is 20% of the viewport width, so five cells fill one
			// row.
			float size = (scrollBGWidth * 0.2f) / obj.transform.localScale.x;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * size, obj.transform.localScale.y * size, 1f);
			// Puts the first cell in the viewport's top-left corner.
			x = -scrollBGWidth / 2 + obj.transform.localScale.x / 2;
			y = scrollBGHeight / 2 - obj.transform.localScale.y / 2;
			obj.transform.Translate(x, y, 0f);
			
			// Column is cnt % columnCnt and row is cnt / columnCnt: slot 7 with 5 columns is
			// column 2, row 1.
			x = obj.transform.localScale.x * (cnt % columnCnt);
			y = -obj.transform.localScale.y * (cnt / columnCnt);
			obj.transform.Translate(x, y, -0.0001f);
			
			// Parented after positioning, so the cell keeps its world position and moves with
			// listParent when dragged.
			obj.transform.parent = listParent.transform;
			
			// Swaps the cell's image for the icon of the item kind; crops also pass their rank.
			switch(appGameData.m_warehouseKind)
			{
			case WarehouseKind.Crop:
                obj.GetComponent<GUI3DTextureBase>().setDlCropTexture(itemInfos[i].itemId, TextureSizeKind.S, itemInfos[i].rank);
				break;
			case WarehouseKind.Object:
                obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, itemInfos[i].itemId, TextureSizeKind.S, 0);
				break;
			case WarehouseKind.Avatar:
                obj.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(itemInfos[i].itemId, TextureSizeKind.S, 0);
				break;
			case WarehouseKind.Item:
                obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, itemInfos[i].itemId, TextureSizeKind.S, 0);
				break;
			}
			
			listBase.Add(obj);
			
			// The count text, badge and cursor are made without handlers, so touches there reach
			// only the cell.
			mouseEvent.onDown = null;
			mouseEvent.onDrag = null;
			mouseEvent.onUp = null;
			mouseEvent.onUpAsButton = null;
			
			//所持数
			ItemInfo info = itemInfos[i];
			
			// The count is placed at the lower right of the cell: 88.91% across and 15.81% up from
			// its lower-left corner.
			str = info.num.ToString();
			obj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleRight, TextAlignment.Right, 36, Color.black, text_mouseEvent, baseTextMaterial);
			obj.transform.position = listBase[cnt].transform.position;

			// Starts from the cell's lower-left corner; offsets are fractions of the cell size.
			obj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, 0f);

			x = listBase[cnt].transform.localScale.x * 0.8891f;
			y = listBase[cnt].transform.localScale.y * 0.1581f;
			obj.transform.Translate(x, y, -0.0001f);
			
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			listNum.Add(obj);
			
			//センス背景
			uvRect = new Rect[2];
			// listMax equals 20 here, the same index as the sense background entry in
			// textureImagePaths.
			imgIdx = new int[]{19, listMax};
			uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
			
			obj = GUI3DTextureBase.Instantiate(0, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
			obj.transform.position = listBase[cnt].transform.position;
			obj.transform.Translate(-listBase[cnt].transform.localScale.x / 2, -listBase[cnt].transform.localScale.y / 2, -0.0001f);
			
			x = obj.transform.localScale.x * 0.5f;
			y = listBase[cnt].transform.localScale.y * 0.9f;
			obj.transform.Translate(x, y, 0f);
			
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			
			// Badge frame 0 for avatar items and frame 1 for objects.
			if (appGameData.m_warehouseKind == WarehouseKind.Avatar) {
				obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			}
			else if (appGameData.m_warehouseKind == WarehouseKind.Object) {
				obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
			else {
				obj.SetActive(false);
			}
			obj.SetActive(false);
			
			listSenseBG.Add(obj);
			
			//センス
			int sense = itemInfos[i].sense;
			
			// Only objects and avatar items get "センス+n" text; for crops and support items the text
			// is empty.
			if (appGameData.m_warehouseKind == WarehouseKind.Avatar ||
				appGameData.m_warehouseKind == WarehouseKind.Object) {
				str = "センス+" + sense.ToString();
			}else {
				str = string.Empty;
			}
			
			obj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 30, Color.black, text_mouseEvent, baseTextMaterial);
			obj.transform.position = listSenseBG[cnt].transform.position;
			
			obj.transform.Translate(0, 0, -0.0001f);
			
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.SetActive(false);
			
			listSense.Add(obj);
			
			//カーソル
			uvRect = new Rect[1];
			imgIdx = new int[]{17};
			uvRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIdx);
			
			// The cursor's GUI id is also the index across all items, which OnListTap compares
			// with cursorId.
			obj = GUI3DTextureBase.Instantiate((int)i, pos, uvRect, textureImagePaths[imgIdx[0]], baseMaterial, appGameData.m_ScaleGUI, mouseEvent, GUIAnchor.MiddleCenter, false);
			obj.transform.position = listBase[cnt].transform.position;
			// Scales the cursor so its width matches the cell width.
			float sizeCur = listBase[cnt].transform.localScale.x / obj.transform.localScale.x;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * sizeCur, obj.transform.localScale.y * sizeCur, 1f);
			obj.transform.Translate(0f, 0f, -0.0001f);
			
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.SetActive(false);
			
			// The cursor is shown only when the saved selection belongs to this kind and to this
			// item index.
			if (cursorTab == appGameData.m_warehouseKind && cursorId == i) obj.SetActive(true);
			
			listCursor.Add(obj);
			
			//効果
			bool objectEventFlag = false;
			
			if (appGameData.m_warehouseKind == WarehouseKind.Crop) {
				if (appGameData.getEventActive(EventKind.RankHarvest)) {
					int eventId = appGameData.getEventInfo(EventKind.RankHarvest).id;
					if (eventId != -1) {
						objectEventFlag = appGameData.getEventCropInfoActive(eventId, itemInfos[i].itemId);
					}
				}
			}
			
			CommonFunc.Instance().debugLog(objectEventFlag);
			
			ItemKind ik = ItemKind.Crop;
			if (appGameData.m_warehouseKind == WarehouseKind.Object) {
				ik = ItemKind.Object;
			}
			// Adds the event icons for this item through the shared helper, using atlas entries 24
			// and 25 and the cell as anchor.
			CommonFunc.Instance().setObjectEffectImageIcon(itemInfos[i].itemId, EventKind.ObjectHarvest, ik, obj, listBase[cnt], imgObjEffHavList, 24, -0.0001f,
				rectUVs, textureImagePaths, baseMaterial, mouseEvent, listParent, 0);
			CommonFunc.Instance().setObjectEffectImageIcon(itemInfos[i].itemId, EventKind.ObjectFAH, ik, obj, listBase[cnt], imgObjEffHpList, 25, -0.0002f,
				rectUVs, textureImagePaths, baseMaterial, mouseEvent, listParent, 0);
			
			// cnt counts made cells, so listBase[cnt] is always the cell of the current pass.
			cnt ++;
			if (cnt >= listMax) break;
		}
		
		//説明
		str = string.Empty;
		// No cells on this page means there is nothing to give for this kind, so the empty message
		// is shown.
		if (listBase.Count <= 0) {
			string itemStr = string.Empty;
			
			switch(appGameData.m_warehouseKind) {
			case WarehouseKind.Crop:
				itemStr = "作物";
				break;
			case WarehouseKind.Object:
				itemStr = "オブジェ";
				break;
			case WarehouseKind.Avatar:
				itemStr = "アバターアイテム";
				break;
			case WarehouseKind.Item:
				itemStr = "アイテム";
				break;
			}
			
			// The message names the current kind in both sentences.
			str = "ここにはプレゼントできる" + itemStr + "が並びます。\n現在プレゼントできる" + itemStr + "はありません。\n";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);
		
		//スクロールバーの下端の移動量
		scrollBtmTrans = 0;
		if (listBase.Count > 0) {
			// Content height minus viewport height: 20 cells in 5 columns with cell height h give
			// 4h - scrollBGHeight.
			scrollBtmTrans = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count / columnCnt) - scrollBGHeight;
			// Zero when all rows fit, so a drag to the bottom limit cannot move the list up.
			if (scrollBtmTrans < 0) {
				scrollBtmTrans = 0;
			}
		}
		
		//ドラッグ可能な上下限
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		// The drag limits are the viewport's top and bottom edges in world Y.
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;
		//スクロールボタン
		scrollUpMark.SetActive(false);
		// The up arrow always starts hidden because the list has just returned to the top.
		if (listBase.Count > 0) {
			// The down arrow is shown only when more than 30% of the last row's height lies below
			// the viewport bottom.
			if (dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y -
			    listBase[listBase.Count - 1].transform.localScale.y / 2 +
			    listBase[listBase.Count - 1].transform.localScale.y * 0.3f) {
				scrollDownMark.SetActive(false);
			}else {
				scrollDownMark.SetActive(true);
			}
		}else {
			scrollDownMark.SetActive(false);
		}
		//スクロールバー
		scrollBarList.SetActive(false);
		// The scroll bar is shown when any part of the last row lies below the viewport.
		if (listBase.Count > 0) {
			if (dragLmtBottom > listBase[listBase.Count - 1].transform.position.y -
			    listBase[listBase.Count - 1].transform.localScale.y / 2) {
				scrollBarList.SetActive(true);
			}
		}
		
		// Unloads assets that the widgets removed at the start of this method no longer reference.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Turns off the black mask raised during loading.
		AppManager.GetAppManager().loadMaskActive(false);							//黒マスク削除
	}

	/// <summary>
	/// ボタン下げ(戻る)
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Frame 1 is the second image given to the button; for the back button that is image 3.
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// ボタン上げ(戻る)
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		// Release and pointer exit both set frame 0 again.
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// ボタン上げ(戻る)
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// 戻る
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnBack(GUI3DTextureBase gui)
	{
		// Stops inertia so Update does not move the list of a screen that is being torn down.
		impact = 0.0f;						//慣性処理用画面タップからの移動差分
		SoundPlayer.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// Tears down this screen before the chat screen is shown.
		setActive(false);
		// Returns to the chat screen in its chat log state.
		parentBase.livingChat.setActive(true);
		parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
	}
	
	/// <summary>
	/// タブ
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnTab(GUI3DTextureBase gui)
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		// A tap on the tab that is already selected does nothing, so the list is not rebuilt.
		if (gui.id == (int)appGameData.m_warehouseKind) return;
		
		SoundPlayer.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		// The tab id is the WarehouseKind value set in tabCreate.
		appGameData.setWarehouseKind((WarehouseKind)gui.id);
		
		// Repeats tabCreate's rule: frame 0 for the tab of the new kind and frame 1 for the
		// others.
		for (int i = 0; i < listTab.Count; ++i) {
			if ((int)appGameData.m_warehouseKind == listTab[i].GetComponent<GUI3DTextureBase>().id) {
				listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:" + i);
			}else {
				listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:" + i);
			}
		}
		
		// A new kind always opens at its first page.
		presentPageNum = 0;
        impact = 0.0f;						//慣性処理用画面タップからの移動差分

		// Rebuilds the grid for the new kind.
		SetList();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// ページ
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnPage(GUI3DTextureBase gui)
	{
		SoundPlayer.instance.playSE("tap");
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// Moves one page, clamped to the range 0 to presentMaxPage - 1.
		switch(gui.id)
		{
		// Id 0 is the previous page button; going below the first page is clamped to 0.
		case 0:																		//前のページ
			presentPageNum--;
			if (presentPageNum < 0) presentPageNum = 0;
			break;
		// Id 1 is the next page button; with 3 pages, going from page 2 to 3 is clamped back to 2.
		case 1:																		//次のページ
			presentPageNum++;
			if ((presentPageNum + 1) > presentMaxPage) {
				presentPageNum = presentMaxPage - 1;
			}
			break;
		}

        impact = 0.0f;						//慣性処理用画面タップからの移動差分
		// Rebuilds the list for the new page.
		SetList();
	}
	
	/// <summary>
	/// リスト エリアタップ
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// The starting point for the per-frame delta that OnListDrag computes.
		pastY = Input.mousePosition.y;													//リストタップ時マウス(タッチ)Y座標取得
		isDraged = false;
		
		// The starting point for the tap tolerance in OnListTap and the 10-unit threshold in
		// OnListDrag.
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;

		// A new press stops any inertia still running.
		impact = 0.0f;
		isImpact = false;
	}
	
	/// <summary>
	/// リスト エリアUP
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnListUp(GUI3DTextureBase gui)
	{
		// Update takes the last delta from OnListDrag and keeps moving the list, slowing it each
		// frame.
		isImpact = true;															//画面リスト移動量挿入
	}
	
	/// <summary>
	/// リスト エリアTap
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	public void OnListTap(GUI3DTextureBase gui)
	{
		// Taps below or above the viewport are ignored, comparing pointer Y minus half the screen
		// height with the viewport edges; so is a tap whose pointer moved more than a tenth of the
		// screen height since the press, for example 113.6 for a height of 1136.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		//ドラッグ判定
		if (!isDraged) {
			//リスト外はカーソル移動しない
			if (parentScrollBG.transform.position.y - scrollBGHeight / 2 > (Input.mousePosition.y - appGameData.m_screen_height / 2) ||
				parentScrollBG.transform.position.y + scrollBGHeight / 2 < (Input.mousePosition.y - appGameData.m_screen_height / 2)) return;

			//タップ時と離す時が十分でない場合は、リスト移動とみなしカーソル移動しない
			if (Mathf.Abs(initTouchPos - Input.mousePosition.y) > appGameData.m_screen_height / 10.0f) return;
			
			// Records the tapped item, keyed by its index across all items and its kind, then
			// opens the confirm dialog for it.
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			CommonFunc.Instance().debugLog(gui.id);
			
			impact = 0.0f;						//慣性処理用画面タップからの移動差分
			// gui.id is the index across all items, so itemInfos[gui.id] is the tapped entry
			// whatever the page.
			cursorId = gui.id;
			cursorTab = appGameData.m_warehouseKind;
			
			SoundPlayer.instance.playSE("tap");
			
			//プレゼント確認
			parentBase.livingPresentConfirm.setActive(true);
			// Passes the recipient, item id, kind, count and rank to the confirm dialog.
			parentBase.livingPresentConfirm.setItem(ouid, oName, itemInfos[gui.id].itemId, appGameData.m_warehouseKind, itemInfos[gui.id].num, itemInfos[gui.id].rank);
			parentBase.livingPresentConfirm.Rise();
		}
		
		// Shows only the cursor whose id matches cursorId; this runs after drags too, so an
		// earlier selection stays shown.
		foreach(GameObject obj in listCursor) {
			if (cursorId == obj.GetComponent<GUI3DTextureBase>().id) {
				obj.SetActive(true);
			}else {
				obj.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// リスト エリアドラッグ
	/// </summary>
	/// <param name="gui">対象IDGUIオブジェクト</param>
	void OnListDrag(GUI3DTextureBase gui)
	{
		// Moves the list by the pointer delta since the last call, clamped between the top and the
		// bottom scroll positions.
		AppGameData appGameData = AppFunc.Instance().getGameData();

		// Pointer Y now; the delta nowY - pastY is the distance moved since the last call.
		nowY = Input.mousePosition.y;														//リストドラッグ時マウス(タッチ)Y座標取得
		
		//ドラッグ中指先座標
		float popY;
		// popY is the top edge of the first cell and bomY the bottom edge of the last cell; with
		// no cells the viewport edges are used.
		if (listBase.Count > 0) {
			popY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
		}else {
			popY = dragLmtTop;
		}
		float bomY;
		if (listBase.Count > 0) {
			bomY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
		}else {
			bomY = dragLmtBottom;
		}
		
		//ドラッグ可能範囲
		if (dragLmtTop > popY + (nowY - pastY) || dragLmtBottom < bomY + (nowY - pastY)) {
			// A move that would pull the first row below the viewport top sets moveY to 0, the top
			// position.
			if (dragLmtTop > popY + (nowY - pastY)) {
				// Either clamp case replaces the position outright instead of stopping at the
				// edge.
				moveY = 0;
			}else {
				moveY = scrollBtmTrans;
			}
		}else {
			// Inside the limits the delta is added to the list's local Y.
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			
			isDraged = true;
		}
		
		// Only Y changes; X and Z stay the same.
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		
		//ドラッグフラグ
		isDraged = pastY == nowY ? false : true;
		
		//リストタップ用初回タップ判定
		if (isInitTap) {
			// Until the pointer has moved 10 units from the press, the gesture still counts as a
			// tap, not a drag.
			float point;
			// Absolute distance from the first press point.
			if (initTouchPos > nowY) point = initTouchPos - nowY;
			else point = nowY - initTouchPos;
			
			//初期タップから一定以上触れていないとタップとして見なさない
			if (point < 10) isDraged = false;
			else isInitTap = false;
			
		}

		//慣性処理用画面タップからの移動差分
		impact = nowY - pastY;
		
		//スクロールボタン
		if (listBase.Count > 0) {
			// For the arrows, the edge points are moved 30% of a cell inward, the same margin
			// SetList uses for the down arrow.
			popY = listBase[0].transform.position.y + 
				listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
		}else {
			popY = dragLmtTop;
		}
		if (listBase.Count > 0) {
			// Bottom edge of the last cell plus 30% of its height.
			bomY = listBase[listBase.Count - 1].transform.position.y - 
				listBase[listBase.Count - 1].transform.localScale.y / 2 + 
					listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
		}else {
			bomY = dragLmtBottom;
		}
		// The arrows change only when the content is taller than the viewport by more than the 30%
		// margin.
		if (listBase.Count > 0) {
			// The up arrow appears once the content top, after this move, is above the viewport
			// top; the down arrow appears while the content bottom is below the viewport bottom.
			if (dragLmtTop < popY || dragLmtBottom > bomY) {
				if (dragLmtTop > popY + (nowY - pastY)) {
					scrollUpMark.SetActive(false);
				}else {
					scrollUpMark.SetActive(true);
				}
				if (dragLmtBottom <= bomY + (nowY - pastY)) {
					scrollDownMark.SetActive(false);
				}else {
					scrollDownMark.SetActive(true);
				}
			}
		}
		
		// Saved so the next call's delta counts only its own movement.
		pastY = nowY;
	}
	
	/// <summary>
	/// Runs the screen's state machine each frame; SetCircle and SetCircleWait have no case here,
	/// so those values do nothing.
	/// </summary>
	void Update() {
		switch(scene)
		{
		// Sends the held-item request once and then waits for the reply.
		case Scene.SetItem:
			getServerAvatarItem();
			scene = Scene.SetItemWait;
			break;
		case Scene.SetItemWait:
			// Waits until the request flag is set, clears it, and hides the loading and server
			// objects.
			if (ApiRequest.Instance.server_request) {
				CommonFunc.Instance().debugLog("scene SetItemWait");
				ApiRequest.Instance.setServerRequest(false);
				scene = Scene.UpdateMsk;
				
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;
		// Turns off the black mask one frame after the reply, then returns to the normal state.
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		// The normal state: inertia after release and the scroll bar position.
		case Scene.Update:
			{
				// While inertia is on, impact moves the list with the same clamping OnListDrag
				// uses.
				if (isImpact) {										//フラグを見て画面リスト移動挿入
					AppGameData appGameData = AppFunc.Instance().getGameData();
	
					float popY, bomY;
					
					//ドラッグ中指先座標
					if (listBase.Count > 0) {
						popY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
					}else {
						popY = dragLmtTop;
					}
					if (listBase.Count > 0) {
						bomY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
					}else {
						bomY = dragLmtBottom;
					}
					
					//ドラッグ可能範囲
					if (dragLmtTop > popY + impact || dragLmtBottom < bomY + impact) {
						// Reaching either limit snaps the list to the top or bottom position.
						if (dragLmtTop > popY + impact) {
							moveY = 0;
						}else {
							moveY = scrollBtmTrans;
						}
					}else {
						// Inside the limits the list keeps moving by the remaining impact.
						moveY = listParent.transform.localPosition.y + impact;
						
						isDraged = true;
					}
					
					// Only Y changes; X and Z stay the same.
					listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
					
					//スクロールボタン
					if (listBase.Count > 0) {
						popY = listBase[0].transform.position.y + 
							listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
					}else {
						popY = dragLmtTop;
					}
					if (listBase.Count > 0)
					{
						bomY = listBase[listBase.Count - 1].transform.position.y - 
						listBase[listBase.Count - 1].transform.localScale.y / 2 + 
							listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
					}else {
						bomY = dragLmtBottom;
					}
					if (listBase.Count > 0) {
						// Same arrow rules as OnListDrag, using impact as the delta.
						if (dragLmtTop < popY || dragLmtBottom > bomY) {
							if (dragLmtTop > popY + impact) {
								scrollUpMark.SetActive(false);
							}else {
								scrollUpMark.SetActive(true);
							}
							if (dragLmtBottom < bomY + impact) {
								scrollDownMark.SetActive(false);
							}else {
								scrollDownMark.SetActive(true);
							}
						}
					}
					
					//ドラッグフラグ
					isDraged = pastY == nowY ? false : true;
					
					//画面タップからの移動差分が０に戻るまでの徐々の減少処理
					if (impact > 0) {
						// Each frame impact moves m_ScaleGUI toward zero; at 5 with scale 1 it
						// lasts five frames, and it stops when it reaches or crosses zero.
						impact -= 1.0f * appGameData.m_ScaleGUI;
						if (impact <= 0) isImpact = false;
					}else {
						// A zero or negative impact goes up toward zero; zero ends inertia on the
						// first frame.
						impact += 1.0f * appGameData.m_ScaleGUI;
						if (impact >= 0) isImpact = false;
					}
				}
				
				//バー
				float scrollSize = 0;
				// The bar moves by how far the list has scrolled out of its scroll range.
				if (listBase.Count > 0) {
					// Same scroll range as scrollBtmTrans in SetList, but without the clamp to
					// zero.
					float scrollH = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count / columnCnt) - scrollBGHeight;
					if (scrollH > 0) {
						// Maps list Y to a bar offset: with range 200, viewport height 400 and
						// list Y 100, the bar moves down 200.
						scrollSize = scrollBGHeight * listParent.transform.position.y / scrollH;
					}
					// Only Y changes; a range of zero or less leaves the bar at its start point.
					scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollSize, scrollBarList.transform.position.z);
				}

				break;
			}
		}
	}
	
	/// <summary>
	/// 所持アイテム取得のサーバ通信
	/// </summary>
	public void getServerAvatarItem()
	{
		// Builds the held-item request; the reply goes to getRequestAvatarItem.
		Hashtable _params = new Hashtable();
		_params.Add("id", "15");
		// Path "user.get_item"; the last argument is false.
		ApiRequest.Instance.Request("user.get_item", _params, getRequestAvatarItem, false);
	}
	
	/// <summary>
	/// 所持アイテム取得のサーバ返答
	/// </summary>
	/// <param name="result">返答</param>
	public void getRequestAvatarItem(ApiRequest.Result result)
	{
		// Callback for the held-item request; on success it stores each section that is present
		// and rebuilds the list.
		CommonFunc.Instance().debugLog("RequestAvatarItem");
		
		// Returns at once when serverRequestState rejects the result.
		if (!ApiRequest.Instance.serverRequestState(result)) return;
		
		// Only code 0 counts as success; any other code shows the error window.
		if (ApiRequest.Instance.server_res_code == 0)
		{
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			CommonFunc.Instance().debugLog("RequestPossData ok");
			
			// The reply is JSON parsed by MiniJSON into dictionaries and lists.
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			//user
			if (dic.Contains("user") && dic["user"] != null) {
				// Each section updates only when it is present and not null; missing sections keep
				// the data the user had before.
				IDictionary dicUser = (IDictionary)dic["user"];
				appUserData.setUserWarehouse(dicUser, null);
			}
			
			//crop
			if (dic.Contains("crop") && dic["crop"] != null)
			{
				IList listCrop = (IList)dic["crop"];
				// Crop holdings read later by setItemInfo for the Crop tab.
				appUserData.setHaveCrop(listCrop);
			}
			
			//object
			if (dic.Contains("object") && dic["object"] != null)
			{
				IList listObject = (IList)dic["object"];
				appUserData.setHaveObject(listObject);
			}
			
			//avatar_item
			if (dic.Contains("avatar_item") && dic["avatar_item"] != null)
			{
				IList listAvatar = (IList)dic["avatar_item"];
				appUserData.setHaveAvatar(listAvatar);
			}
			
			//support_item
			if (dic.Contains("support_item") && dic["support_item"] != null)
			{
				IList listItem = (IList)dic["support_item"];
				appUserData.setItem(listItem);
			}
			
			//リスト再作成
			SetList();
			
		}else {
			// Clears the request flag that the SetItemWait state also polls.
			ApiRequest.Instance.setServerRequest(false);
			
			//エラーウィンドウ表示
			OnMouseDelegate<GUI3DTextureBase> mouseEvent = new OnMouseDelegate<GUI3DTextureBase>();
			
			//文章
			string str = string.Empty;
			// Error text shown in the shared error window.
			str = "所持アイテム取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			
			//はいタップ時処理
			mouseEvent.onUpAsButton = (GUI3DTextureBase g) =>
			{
				// Yes hides the error window and leaves this screen for the chat log, the same
				// route as OnBack.
				SoundPlayer.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				//関数呼び出し
				setActive(false);
				// Shows the chat screen in its chat log state after this screen is torn down.
				parentBase.livingChat.setActive(true);
				parentBase.livingChat.scene = LivingChat.Scene.ChatLog;
			};
			
			// Attaches the handler above to the error window's yes button.
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseEvent);
			
			// Raises the error window; the meaning of 10.0f is set by errorWnd.
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
