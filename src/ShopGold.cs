/*
 * Runs the diamond-purchase screen of the shop. It builds a fixed 3D GUI from one packed texture
 * atlas, fetches the sellable items from the game server, matches them with store product data
 * from GAE.InAppPurchase, and lays the matches out as a scrollable two-column grid.
 * setActive(true) builds the view through InitView and setActive(false) destroys it, so the
 * widgets exist only while the screen is active. The Update state machine drives the load in a
 * fixed order: server request, wait for its flag, billing product request, wait for initialized,
 * then setList and the scroll loop. Tapping a tile checks a monthly spending limit before opening
 * either the age confirmation or the buy confirmation owned by parentBase.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopGold : MonoBehaviour {
	/// <summary>
	/// Load-sequence states that Update steps through. Each state hands off to the next except
	/// Update, which stays put and runs the scroll inertia and the scroll bar. Only SetList starts
	/// a load, and Init leaves the component in Update, so a load begins only when scene is set to
	/// SetList.
	/// </summary>
	public enum Scene {
		SetList,
		SetListWait,
		SetAppProduct,
		SetAppProductWait,
		UpdateMsk,
		Update
	}

	//スクロールの背景
	public List<GameObject> scrollBGs;			//MinePanel上部に飾りつけをするパーツ
	public GameObject parentScrollBG;			//ScrollBGの親になるオブジェクト
	public Material matScrollBG;				//ScrollBG用マテリアル

	/// <summary>
	/// These start as fractions of the screen rect, and Init multiplies them in place by its width
	/// and height. For example, 0.66379 on a width of 1000 becomes 663.79, so they hold screen
	/// sizes only after a single Init.
	/// </summary>
	public float scrollBGWidth = 0.66379f;		//730
	public float scrollBGHeight = 0.7905f;		//855

	public bool maskFlag;
	public Scene scene;
	public bool initCreateFlag = true;		//EndOfMyPanelを作ったか作ってないか判定

	/// <summary>
	/// Tiles per row in setList. Tile i goes to column i % columnCnt and row i / columnCnt, and the
	/// scroll range uses the ceiling of tile count over columnCnt as the row count.
	/// </summary>
	public int columnCnt = 2;
	/// <summary>
	/// Mouse y in pixels at the last list press; OnListDrag and OnListTap measure total travel from
	/// it.
	/// </summary>
	public float initTouchPos;
	/// <summary>
	/// True from a press until the drag first travels 10 pixels from initTouchPos; while it is
	/// true, small moves are not counted as a drag.
	/// </summary>
	public bool isInitTap;
	/// <summary>
	/// Latest per-event drag delta in pixels. After release, Update keeps moving the list by it and
	/// steps it toward zero each frame.
	/// </summary>
	public float impact;
	/// <summary>
	/// Set on release to start that inertia; cleared once impact crosses zero or a new press
	/// arrives.
	/// </summary>
	public bool isImpact;
	/// <summary>
	/// How far listParent can move up before the last row's bottom meets the panel's bottom; it is
	/// zero when all rows fit.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// Scroll bar position at the panel's top-right corner, the reference from which Update offsets
	/// the bar's y.
	/// </summary>
	public Vector3 scrollBarInitPos;

	/// <summary>
	/// The array index of each path is also its index into rectUVs after packing, and widgets
	/// choose their image by these indices.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rectangle of each packed source texture inside texMain.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool ageOnceFlag;
	public List<BillingItem> billingItemList;
	/// <summary>
	/// Amount already spent this month as read from the server; OnListTap adds the tapped item's
	/// price to it for the limit check.
	/// </summary>
	public int monthly_amount;
	/// <summary>
	/// Chooses the monthly limit in OnListTap: First caps at 5000, Second at 20000, and any other
	/// kind has no cap.
	/// </summary>
	public GoldShopAgeKind ageKind;
	/// <summary>
	/// Store products parsed by _onBILLING_RESPONSE_OK; each tile's id is its index in this list.
	/// </summary>
	public List<ProductIOS> productsIOS;
	/// <summary>
	/// Set false when a product request starts and true once the OK, NG or service-error callback
	/// has run; SetAppProductWait waits on it.
	/// </summary>
	private bool initialized;

	public ShopBase parentBase{get; private set;}		// Setter をprivateに
	public GameObject GUI { get; private set; }			//シーン上部に固定のGUI
	public GameObject background { get; private set; }	//背景用
	public GameObject explainText { get; private set; }
	//固定
	public GameObject backBtn { get; private set; }				//BackBtn
	public GameObject chargeBtn { get; private set; }			//チャージタブへのボタン
	public GameObject noChargeBtn { get; private set; }			//ノーチャージタブへのボタン
	public GameObject gachaBtn { get; private set; }			//ガチャへのボタン
	public GameObject goldChipBG { get; private set; }			//ダイヤ所持表示部
	public GameObject goldChipText { get; private set; }		//ダイヤ所持テキスト
	public GameObject tapjoyBtn { get; private set; }			//タップジョイ
	public GameObject tapjoyBtnEffect { get; private set; }		//タップジョイ
	public GameObject actOnSettlementOfFundsBtn { get; private set; }		//利用規約
	public GameObject actOnSpecifiedCommercialTransactionsBtn { get; private set; }		//利用規約
	public GameObject scrollBarList { get; private set; }		//リストのスクロールバー	
	public GameObject scrollUpMarkList { get; private set; }	//リスト上のスクロールでリストの上限を超えた時表示される
	public GameObject scrollDownMarkList { get; private set; }	//リスト上のスクロールでリストの下限を超えた時表示される
	public GameObject listParent { get; private set; }	//リスト
	public List<GameObject> listBase { get;private set;}		//リストの土台
	public List<GameObject> listImg { get;private set;}		//リストの画像
	public List<GameObject> nameList { get;private set;}		//リストの名前リスト
	public GameObject explainListText { get;private set;}		//リストの説明テキスト
	public List<GameObject> goldList { get;private set;}		//リストの値段リスト
	public List<GameObject> textList { get;private set;}		//リストのチャージ量リスト
	public bool isDraged { get; private set; }				//リスト上でドラッグしたか
	public float moveY { get; private set; }					//リストパネルの移動先Y座標
	public float initPosY { get; private set; }				//リストの初期座標Y
	public float pastY { get; private set; }					//リストの前Y座標
	/// <summary>
	/// World y of the panel's top edge, set in setList; the drag clamps keep the first tile's top
	/// from going below it.
	/// </summary>
	public float dragLmtTop { get; private set; }				//リストの最上部
	/// <summary>
	/// World y of the panel's bottom edge; the drag clamps keep the last tile's bottom from rising
	/// above it.
	/// </summary>
	public float dragLmtBottom { get; private set; }			//リストの最下部
	public float nowY { get; private set; }					//リストの今Y座標

	/// <summary>
	/// Creates an empty object under the parent's GUI, adds this component and runs Init, which
	/// leaves the object inactive until setActive(true).
	/// </summary>
	public static ShopGold Instantiate(ShopBase parent)
	{
		//ブランクのオブジェクトを作る
		GameObject gobj = new GameObject("ShopGold");
		gobj.transform.parent = parent.GUI.transform;
		gobj.AddComponent<ShopGold>();
		gobj.GetComponent<ShopGold>().Init(parent);
		return gobj.GetComponent<ShopGold>();
	}

	//必ず1回目に呼び出される
	public void Init (ShopBase parent) {
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);	
		scene = Scene.Update;
		parentBase = parent;
		listBase = new List<GameObject>();
		nameList = new List<GameObject>();
		goldList = new List<GameObject>();
		textList = new List<GameObject>();
		listImg = new List<GameObject>();
        billingItemList = new List<BillingItem>();
        productsIOS = new List<ProductIOS>();
		scrollBarInitPos = new Vector3();
		ageOnceFlag = false;
		// Starts hidden; the GUI is built only when setActive(true) runs InitView.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Releases the atlas and materials, tears the view down through setActive(false), and ends the
	/// Android billing service that setActive(true) starts.
	/// </summary>
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
		GAE.InAppPurchase.AndroidServiceEnd ();
	}

	//シーン切上げ時に呼ぶ
	public void setActive(bool isActive){
		gameObject.SetActive (isActive);
		// Deactivation destroys the whole GUI tree, the atlas texture and both materials, so every
		// activation must rebuild them through InitView.
		if (!isActive) {
			AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().disable();
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(GUI);
			// The short menu is restored in both branches.
			parentBase.shortMenu.shortMenuActive (true, false);
		}
		else{
			InitView();
			Resources.UnloadUnusedAssets();
	        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	                parentBase.shortMenu.shortMenuActive(true, false);

			// Paired with AndroidServiceEnd in OnDestroy.
			GAE.InAppPurchase.AndroidServiceStart ();
		}
	}

	/// <summary>
	/// Builds the fixed GUI: the atlas, the background and scroll panel, the scroll marks and bar,
	/// the navigation, legal and tapjoy buttons, the empty-list text and the diamond count. Nothing
	/// here depends on server data; setList fills in the count, message and tiles later.
	/// </summary>
	public void InitView() {
		AppGameData gd = AppFunc.Instance ().getGameData ();
		AppUserData ud = AppFunc.Instance().getUserData();

		// Marks this screen as the current navigation target in shared game data.
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.ShopGold;

		// One delegate set per widget type is reused for every widget. Handlers are assigned just
		// before the widgets that need them and reset to null afterwards.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> gui3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
        //GUIの親を作成
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;
		listParent = new GameObject ("List");
		listParent.transform.parent = GUI.transform;

		parentScrollBG = new GameObject ("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().initOffers();

        initCreateFlag = false;
		
        //テクスチャ貼り付け
        textureImagePaths = new string[] {
			"Image/GUI/Window/window_026",		//0
			"Image/null",						//1
            "Image/GUI/Parts/parts_081",        //2
			"Image/GUI/Button/button_138_0",		//3
			"Image/GUI/Button/button_138_1",		//4
			"Image/GUI/Button/button_168_0",	 	//5
			"Image/GUI/Button/button_168_1",		//6
			"Image/GUI/Parts/parts_020",			//7
			"Image/GUI/Parts/parts_021",			//8
			"Image/GUI/Item/item_s",				//9
			"Image/GUI/Item/scrollMark",			//10
			"Image/GUI/Button/button_225_0",		//11
			"Image/GUI/Button/button_225_1",		//12
			"Image/GUI/Button/button_187_0",		//13
			"Image/GUI/Button/button_187_1",		//14
            "Image/GUI/Button/button_189_0",		//15
            "Image/GUI/Button/button_189_1",		//16
			"Image/GUI/Button/button_184_0",		//17
			"Image/GUI/Button/button_184_1",		//18
			"Image/GUI/Button/button_cmd_001_0",	//19
			"Image/GUI/Button/button_cmd_001_1",	//20
			"Image/GUI/Button/button_cmd_002_0",	//21
			"Image/GUI/Button/button_cmd_002_1",	//22
			"Image/GUI/Button/button_cmd_003_0",	//23
			"Image/GUI/Button/button_cmd_003_1",	//24
			"Image/GUI/Button/button_cmd_004_0",	//25
			"Image/GUI/Button/button_cmd_004_1",	//26
			"Image/GUI/Button/button_cmd_005_0",	//27
			"Image/GUI/Button/button_cmd_005_1",	//28
			"Image/GUI/Window/wnd_dia_001",	//29
		};
	
		// Loads each source texture and packs them all into texMain with 1 pixel of padding and at
		// most 4096 pixels per side. After packing, rectUVs[i] describes textureImagePaths[i]
		// inside the atlas.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		// make new material.
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;

		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// Drops the references to the source textures once they are packed, then forces a
		// collection.
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = null;
		}
		
		System.GC.Collect();

		//ウィンドウ
		Rect[] rectsLocal;
		int[] indexLocal;		//使う画像のindex配列
		rectsLocal = new Rect[1];
		indexLocal = new int[1];
		// indexLocal is a one-element array left at its default 0, so the background takes atlas
		// entry 0.
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,10), rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		// Layer 2 is Unity's built-in Ignore Raycast layer. Decorative widgets below are put on
		// it, while buttons and list tiles keep their default layer.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here on, baseMaterial is the material the background's renderer uses, and all later
		// fixed widgets are created from that one.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		//全部の固定GUIのmaterialはbaseMaterialに依存している
		gui3DTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown (OnListDown);
		gui3DTexture.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag (OnListDrag);
		gui3DTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp (OnListUp);

		AppTextureData td = AppFunc.Instance().getTextureData ();
		CommonFunc.Instance().setOnePlanePopWindow (td.scrollPath ["parts_058"], td.scrollTexture ["parts_058"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, gd.m_ScaleGUI, matScrollBG, FilterMode.Point, true, gui3DTexture);
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition (new Vector3 (0.4878f, 0.4953f, 15f));

		// Handlers are nulled before the mark and bar widgets are created from the same delegate
		// set.
		gui3DTexture.onDown = null;
		gui3DTexture.onDrag = null;
		gui3DTexture.onUp = null;

		// Text, marks and buttons sit 0.0001 lower in z than the background so they keep a
		// distinct depth from it.
		Vector3 offsetText = new Vector3 (0, 0, background.transform.position.z - 0.0001f);
		int textSize = 56;
		string explainStr = "ダイヤショップ";
		// Wraps the title to 45 percent of the background's x scale at text size 56.
		explainStr = CommonFunc.Instance().setAutomaticCarrierReturn3D (explainStr, textSize, (int)(background.transform.localScale.x * 0.45f));
		explainText = GUI3DTextBase.Instantiate(0, explainStr, offsetText, TextAnchor.MiddleCenter, TextAlignment.Center, textSize, Color.black, gui3DText, baseTextMaterial);

		Vector3 pos = CommonFunc.Instance().setGUI3DPosition (new Vector3 (0.1029f, 0.9484f, 0f));
		explainText.transform.Translate (pos);
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		// Later text widgets are created with the material of this first text's renderer.
		baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		rectsLocal = new Rect[1];
		indexLocal = new int[]{ 7 };
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		scrollUpMarkList = GUI3DTextureBase.Instantiate(0, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		scrollUpMarkList.transform.position = CommonFunc.Instance().setGUI3DPosition (new Vector3(0.604f, 0.8f, background.transform.position.z));
		// Centred on the panel, then moved up by half the panel height less half its own height,
		// so its top edge sits on the panel's top edge. The down mark mirrors this at the bottom.
		scrollUpMarkList.transform.position = new Vector3 (parentScrollBG.transform.position.x , parentScrollBG.transform.position.y , background.transform.position.z);
		float moveX = 0f;
		float moveY = scrollBGHeight / 2 - scrollUpMarkList.transform.localScale.y / 2;
		scrollUpMarkList.transform.Translate(moveX, moveY, -0.0001f);
		scrollUpMarkList.layer = 2;
		scrollUpMarkList.transform.parent = GUI.transform;
		// Hidden until setList or a drag finds the list running past the panel's top.
		scrollUpMarkList.SetActive (false);

		rectsLocal = new Rect[1];
		indexLocal = new int[] { 8 };
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		scrollDownMarkList = GUI3DTextureBase.Instantiate(0, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		scrollDownMarkList.transform.position = new Vector3 (parentScrollBG.transform.position.x , parentScrollBG.transform.position.y , background.transform.position.z);
		moveX = 0f;
		moveY = -scrollBGHeight / 2 + scrollDownMarkList.transform.localScale.y / 2;
		scrollDownMarkList.transform.Translate(moveX, moveY, -0.0001f);
		scrollDownMarkList.layer = 2;
		scrollDownMarkList.transform.parent = GUI.transform;
		scrollDownMarkList.SetActive (false);

		rectsLocal = new Rect[1];
		indexLocal = new int[] { 10 };
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		scrollBarList = GUI3DTextureBase.Instantiate(0, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		scrollBarList.transform.position = new Vector3 (parentScrollBG.transform.position.x , parentScrollBG.transform.position.y , background.transform.position.z);
		// Starts at the panel's top-right corner; Update later shifts only its y from this saved
		// position.
		scrollBarList.transform.Translate(scrollBGWidth / 2, scrollBGHeight / 2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive (false);
		scrollBarInitPos = scrollBarList.transform.position;

		//前のシーンへ
        gui3DTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        gui3DTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        gui3DTexture.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        gui3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnShop);

		rectsLocal = new Rect[2];
		indexLocal = new int[] { 3, 4 };	//backボタン
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		backBtn = GUI3DTextureBase.Instantiate(0, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, background.transform.position.z));
		// Fits the button into the top-right corner by moving it left and down by half its size
		// from the point given by fraction (1, 1).
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
		backBtn.transform.parent = GUI.transform;

		gui3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnGacha);

		rectsLocal = new Rect[2];
		indexLocal = new int[] { 21, 22 };	//gachaボタン
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		gachaBtn = GUI3DTextureBase.Instantiate(0, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		gachaBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.6765f, background.transform.position.z));
		gachaBtn.transform.Translate(0, 0, -0.0001f);
		gachaBtn.transform.parent = GUI.transform;

		gui3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNoCharge);

		rectsLocal = new Rect[2];
		indexLocal = new int[] { 23, 24 };	//noChargeボタン
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		noChargeBtn = GUI3DTextureBase.Instantiate(0, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		noChargeBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.5531f, background.transform.position.z));
		noChargeBtn.transform.Translate(0, 0, -0.0001f);
		noChargeBtn.transform.parent = GUI.transform;

		gui3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnCharge);

		rectsLocal = new Rect[2];
		indexLocal = new int[] { 25, 26 };	//chargeボタン
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		chargeBtn = GUI3DTextureBase.Instantiate(0, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		chargeBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.4245f, background.transform.position.z));
		chargeBtn.transform.Translate(0, 0, -0.0001f);
		chargeBtn.transform.parent = GUI.transform;

		gui3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnAgreement);

		rectsLocal = new Rect[2];
		indexLocal = new int[] { 13, 14 };	//資金決済法ボタン
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		// Created with id 0; OnAgreement reads the id to choose which legal page to show.
		actOnSettlementOfFundsBtn = GUI3DTextureBase.Instantiate(0, new Vector3(), rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		actOnSettlementOfFundsBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, 0.2f, background.transform.position.z));
		moveX = actOnSettlementOfFundsBtn.transform.localScale.x / 2;
		moveY = 0;
		actOnSettlementOfFundsBtn.transform.Translate(moveX, moveY, -0.0001f);
		actOnSettlementOfFundsBtn.transform.parent = GUI.transform;

		rectsLocal = new Rect[2];
		indexLocal = new int[] { 15, 16 };	//特定商取引法ボタン
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		// Created with id 1, which selects OnAgreement's second page.
		actOnSpecifiedCommercialTransactionsBtn = GUI3DTextureBase.Instantiate(1, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		actOnSpecifiedCommercialTransactionsBtn.transform.position = actOnSettlementOfFundsBtn.transform.position;
		// Stacks this button directly on the first with their left edges aligned. Widths 200 and
		// 240 give moveX = -100 + 120 = 20, and heights of 60 each give moveY = 60.
		moveX = -actOnSettlementOfFundsBtn.transform.localScale.x / 2 + actOnSpecifiedCommercialTransactionsBtn.transform.localScale.x / 2;
		moveY = actOnSettlementOfFundsBtn.transform.localScale.y / 2 + actOnSpecifiedCommercialTransactionsBtn.transform.localScale.y / 2;
		actOnSpecifiedCommercialTransactionsBtn.transform.Translate(moveX, moveY, 0);
		actOnSpecifiedCommercialTransactionsBtn.transform.parent = GUI.transform;

        gui3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnTapjoy);

		rectsLocal = new Rect[2];
		indexLocal = new int[] { 19, 20 };	//tapjoyボタン
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		tapjoyBtn = GUI3DTextureBase.Instantiate(0, new Vector3(), rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		tapjoyBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.8031f, background.transform.position.z));
		tapjoyBtn.transform.Translate(0, 0, -0.0001f);
		tapjoyBtn.transform.parent = GUI.transform;
		// The button starts invisible and inactive; setList activates it and its effect unless the
		// ad version is "7".
		tapjoyBtn.renderer.enabled = false;
		tapjoyBtn.SetActive(false);

		float effectScale = 1.05f;
		tapjoyBtnEffect = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
        tapjoyBtnEffect.GetComponent<SsSprite>().Animation=(SsAnimation)Resources.Load("Animation/dia_chip_btn/assets/A_button_cmd_2_ssa");
		// Scales the effect by the GUI scale and by 5 percent more, leaving z unchanged.
		tapjoyBtnEffect.transform.localScale = new Vector3(tapjoyBtnEffect.transform.localScale.x * gd.m_ScaleGUI * effectScale,tapjoyBtnEffect.transform.localScale.y * gd.m_ScaleGUI * effectScale,tapjoyBtnEffect.transform.localScale.z);
		tapjoyBtnEffect.transform.position = tapjoyBtn.transform.position;
		tapjoyBtnEffect.transform.Translate(0, 0, -0.0001f);
		tapjoyBtnEffect.layer = 2;
		tapjoyBtnEffect.transform.parent = GUI.transform;
		tapjoyBtnEffect.SetActive(false);


		// Cleared before the list text, chip background and count are created.
		gui3DTexture.onDown = null;
		gui3DTexture.onUp = null;
		gui3DTexture.onExit = null;
		gui3DTexture.onUpAsButton = null;

		explainStr = string.Empty;
		// Stays empty until setList writes the no-items message into it.
		explainListText = GUI3DTextBase.Instantiate(0, explainStr, offsetText, TextAnchor.MiddleCenter, TextAlignment.Center, textSize, Color.black, gui3DText, baseTextMaterial);
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0, 0, -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;


		rectsLocal = new Rect[1];
		indexLocal = new int[] { 29 };
		rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
		goldChipBG = GUI3DTextureBase.Instantiate(0, new Vector3(), rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
		goldChipBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.2734f, background.transform.position.z));
		goldChipBG.transform.Translate(0, 0, -0.0001f);
		goldChipBG.transform.parent = GUI.transform;
		textSize = 58;
		explainStr = string.Empty;
		goldChipText = GUI3DTextBase.Instantiate(0, explainStr, offsetText, TextAnchor.MiddleRight, TextAlignment.Right, textSize, Color.black, gui3DText, baseTextMaterial);
		goldChipText.transform.position = goldChipBG.transform.position;
		// Right-anchored text whose right side sits 5 percent of the chip width inside the chip's
		// right edge: half the width out to the edge, minus 5 percent.
		moveX = goldChipBG.transform.localScale.x / 2 - goldChipBG.transform.localScale.x * 0.05f;
		goldChipText.transform.Translate(moveX, 0, -0.0001f);
		goldChipText.layer = 2;
		goldChipText.transform.parent = GUI.transform;
	}

	/// <summary>
	/// Rebuilds the item grid from billingItemList and productsIOS and refreshes the diamond count
	/// and tapjoy button. It then sets the drag limits, the scroll range, and the initial mark and
	/// bar visibility. Update calls it once the product request has answered.
	/// </summary>
	public void setList(){
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData gd = AppFunc.Instance ().getGameData ();
		AppUserData ud = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> gui3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

		Vector3 offsetText = new Vector3 (0, 0, 0);
		string priceNameStr;

		impact = 0;

		// Shows the user's current diamond count with its unit suffix.
		goldChipText.GetComponent<GUI3DTextBase>().ChangeText(ud.m_user.goldChip.ToString() + "個");

		tapjoyBtn.SetActive(false);
		tapjoyBtnEffect.SetActive(false);
		if (gd.m_ad_version.Equals ("7")) {
			//7の場合はボタンを表示させない
		} else {
			tapjoyBtn.SetActive(true);
			tapjoyBtnEffect.SetActive(true);
		}

		// The five widget lists go through parenrCancelArray, and listParent is moved back to the
		// origin before any tile is added, so the new grid is laid out from the unscrolled
		// position.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(nameList);
		CommonFunc.Instance().parenrCancelArray(goldList);
		CommonFunc.Instance().parenrCancelArray(textList);
		CommonFunc.Instance().parenrCancelArray(listImg);
		listParent.transform.position = new Vector3 (0, 0, 0);
		listParent.transform.localPosition = new Vector3 (0, 0, 0);
		int i = 0;
		offsetText = new Vector3 (0, 0, parentScrollBG.transform.position.z - 0.0001f);
		//値段や名前は最初のサーバーと通信して設定している
		foreach(BillingItem bill in billingItemList)
		{
			// Finds the store product whose id matches this bill. Bills with no match are skipped
			// without using a grid slot, so i counts only the tiles shown.
			int indexBill = -1;
			for (int j = 0; j < productsIOS.Count; j++) {
				if (productsIOS[j].productIdentifier != bill.In_App_PurchaseId) {
					continue;
				}
				indexBill = j;
				break;
			}
			if (indexBill == -1) {
				continue;
			}
			// Each tile gets the list drag handlers plus OnListTap, so a tile can both scroll the
			// list and be tapped.
			gui3DTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown (OnListDown);
			gui3DTexture.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag (OnListDrag);
			gui3DTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp (OnListUp);
			gui3DTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton (OnListTap);
			Rect[] rectsLocal = new Rect[1];
			int[] indexLocal = new int[]{ 2 };
			rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
			// The tile's id is its product index, which OnListTap uses to index productsIOS.
			GameObject tempObj = GUI3DTextureBase.Instantiate(indexBill, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
			tempObj.transform.position = parentScrollBG.transform.position;
			// Moves the tile from the panel centre to the top-left cell, then offsets it by its
			// grid cell. With columnCnt 2, tile i = 3 goes one tile width right and 3 / 2 = 1 tile
			// height down.
			float valX = - scrollBGWidth / 2 + tempObj.transform.localScale.x / 2;
			float valY = scrollBGHeight / 2 - tempObj.transform.localScale.y / 2;
			tempObj.transform.Translate (valX, valY, 0);
			valX = tempObj.transform.localScale.x * (i % columnCnt);
			valY = - tempObj.transform.localScale.y * (i / columnCnt);
			tempObj.transform.Translate (valX, valY, -0.0001f);
			tempObj.transform.parent = listParent.transform;
			listBase.Add(tempObj);
			gui3DTexture.onDown = null;
			gui3DTexture.onDrag = null;
			gui3DTexture.onUp = null;
			gui3DTexture.onUpAsButton = null;

			rectsLocal = new Rect[1];
			indexLocal = new int[] { 9 };
			rectsLocal = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexLocal);
            tempObj = GUI3DTextureBase.Instantiate(0, offsetText, rectsLocal, textureImagePaths[indexLocal[0]], baseMaterial, gd.m_ScaleGUI, gui3DTexture, GUIDefine.GUIAnchor.MiddleCenter);
			// Detail widgets are placed from the tile's bottom-left corner by fractions of the
			// tile size.
			tempObj.transform.position = listBase[i].transform.position;
			valX = -listBase[i].transform.localScale.x / 2;
			valY = -listBase[i].transform.localScale.y / 2;
			tempObj.transform.Translate (valX, valY, -0.0001f);
			valX = listBase[i].transform.localScale.x * 0.197f;
			valY = listBase[i].transform.localScale.y * 0.5f;
			tempObj.transform.Translate (valX, valY, 0);
			// Rescales the image to 33.77 percent of the tile width and 89.32 percent of its
			// height, whatever the image's own size.
			float scaleX = listBase [i].transform.localScale.x * 0.3377f / tempObj.transform.localScale.x;
			float scaleY = listBase [i].transform.localScale.y * 0.8932f / tempObj.transform.localScale.y;
			tempObj.transform.localScale = new Vector3(tempObj.transform.localScale.x * scaleX, tempObj.transform.localScale.y * scaleY, 1);
			tempObj.transform.parent = listParent.transform;
			// 画像取得
            tempObj.GetComponent<GUI3DTextureBase>().setShopTexture(bill.imagePath, ItemKind.Gold, 0, TextureSizeKind.S, 0);
			tempObj.layer = 2;
			listImg.Add(tempObj);

			//価格や名前はサーバーから取得出来たものを設定
			priceNameStr = bill.name;
			int textSize = 38;
			tempObj = GUI3DTextBase.Instantiate(0, priceNameStr, offsetText, TextAnchor.MiddleCenter, TextAlignment.Center, textSize, Color.black, gui3DText, baseTextMaterial);
			tempObj.transform.position = listBase[i].transform.position;
			tempObj.transform.Translate (-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
			valX = listBase[i].transform.localScale.x * 0.6728f;
			valY = listBase[i].transform.localScale.y * 0.8806f;
			tempObj.transform.Translate (valX, valY, -0.0001f);
			tempObj.layer = 2;
			tempObj.transform.parent = listParent.transform;
			nameList.Add(tempObj);

			textSize = 42;
			//価格や名前はサーバーから取得出来たものを設定
			priceNameStr = productsIOS [indexBill].localizedPrice;
			tempObj = GUI3DTextBase.Instantiate(0, priceNameStr, offsetText, TextAnchor.MiddleRight, TextAlignment.Right, textSize, Color.black, gui3DText, baseTextMaterial);
			tempObj.transform.position = listBase[i].transform.position;
			tempObj.transform.Translate (-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
			valX = listBase[i].transform.localScale.x * 0.8728f;
			valY = listBase[i].transform.localScale.y * 0.6966f;
			tempObj.transform.Translate (valX, valY, -0.0001f);
			tempObj.layer = 2;
			tempObj.transform.parent = listParent.transform;
			goldList.Add(tempObj);

			//説明
			textSize = 42;
			priceNameStr = bill.text;
			// Wraps the description to 55.31 percent of the tile width.
			priceNameStr = CommonFunc.Instance().setAutomaticCarrierReturn3D (priceNameStr, textSize, (int)(listBase [i].transform.localScale.x * 0.5531f));
			tempObj = GUI3DTextBase.Instantiate(0, priceNameStr, offsetText, TextAnchor.UpperLeft, TextAlignment.Left, textSize, Color.black, gui3DText, baseTextMaterial);
			tempObj.transform.position = listBase[i].transform.position;
			tempObj.transform.Translate (-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
			valX = listBase[i].transform.localScale.x * 0.3971f;
			valY = listBase[i].transform.localScale.y * 0.5f;
			tempObj.transform.Translate (valX, valY, -0.0001f);
			tempObj.layer = 2;
			tempObj.transform.parent = listParent.transform;
			textList.Add(tempObj);
			// Advances only for bills that produced a tile.
			i++;
		}

		priceNameStr = string.Empty;

		// With no tiles, for example after a product request failure left productsIOS empty, the
		// panel shows a message instead.
		if (listBase.Count <= 0) {
			priceNameStr = "現在、ダイヤを購入することができません。\nお問い合わせいただくことをお勧めします。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(priceNameStr);


		// The drag limits are the world y of the panel's top and bottom edges.
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;
		scrollBtmTrans = 0;
		if (listBase.Count > 0) {
			// Total grid height minus panel height. Five tiles of height 200 in 2 columns make
			// ceil(2.5) = 3 rows, so with a 500-high panel the range is 600 - 500 = 100. A grid
			// shorter than the panel gives 0.
			scrollBtmTrans = listBase [0].transform.localScale.y * (float)Math.Ceiling ((double)listBase.Count / columnCnt) - scrollBGHeight;
			if (scrollBtmTrans < 0) {
				scrollBtmTrans = 0;
			}
		}
		scrollUpMarkList.SetActive (false);
		if (listBase.Count > 0) {
			// The down mark stays hidden while the last tile's bottom plus 70 percent of its
			// height is not below the panel's bottom edge.
			if(dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.7f){
				scrollDownMarkList.SetActive (false);
			}
			else{
				scrollDownMarkList.SetActive (true);
			}
		}
		else {
			scrollDownMarkList.SetActive (false);
		}
		scrollBarList.SetActive (false);
		if (listBase.Count > 0) {
			// The scroll bar appears only when the last tile's bottom edge lies below the panel's
			// bottom edge, that is, when the grid overflows.
			if (dragLmtBottom > listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2) {
				scrollBarList.SetActive (true);
			}
		}

		Resources.UnloadUnusedAssets();
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}

	//n_blue_btnを押した時、gui3Dは押したオブジェクトの持つGUI3DTextureBaseクラスのAction
	public void OnBtnDown (GUI3DTextureBase gui) {
        gui.ChangeTexture(1);
	}

	/// <summary>
	/// Release and exit both restore image 0, so a press dragged off the button leaves it
	/// unpressed.
	/// </summary>
	public void OnBtnUp (GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
	}
	
	public void OnBtnExit (GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
	}

	//shopへ戻る
	public void OnShop(GUI3DTextureBase gui) {
		impact = 0;
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        gui.ChangeTexture(0);
		// Tears this screen down before activating the shop main screen in its Update state.
		setActive(false);
		AppFunc.Instance().getGameData().setShopKind(ShopKind.None);
		parentBase.shopMain.setActive (true);
		parentBase.shopMain.scene = ShopMain.Scene.Update;
	}

	/// <summary>
	/// Closes this screen, records Charge with the New tab in shared game data, and starts the
	/// goods list from SetList. OnNoCharge does the same with NoCharge.
	/// </summary>
	public void OnCharge (GUI3DTextureBase gui) {

		impact = 0;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        gui.ChangeTexture(0);
        setActive (false);
		//相手に渡すパラメータ
		AppFunc.Instance().getGameData().setShopKind(ShopKind.Charge);
		AppFunc.Instance().getGameData().setShopTabKind(ShopTabKind.New);
		parentBase.shopGoodsList.setActive(true);
		parentBase.shopGoodsList.scene = ShopGoodsList.Scene.SetList;
	}

	public void OnNoCharge (GUI3DTextureBase gui) {

		impact = 0;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        gui.ChangeTexture(0);
        setActive (false);
		//相手に渡すパラメータ
		AppFunc.Instance().getGameData().setShopKind(ShopKind.NoCharge);
		AppFunc.Instance().getGameData().setShopTabKind(ShopTabKind.New);
		parentBase.shopGoodsList.setActive(true);
		parentBase.shopGoodsList.scene = ShopGoodsList.Scene.SetList;
	}

	public void OnGacha (GUI3DTextureBase gui) {
		impact = 0;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        gui.ChangeTexture(0);
		AppFunc.Instance().getGameData().setGachaKind(-1); // -1が、「ガチャリストから来た場合」の状態
		// Switches to the Gacha scene after recording the gacha kind.
		CommonFunc.Instance().changeScene("Gacha", true, true);
	}

	/// <summary>
	/// Opens the agreement view over this screen with the short menu hidden. The id given at
	/// creation picks the page: 0 for the funds settlement one and 1 for the commercial
	/// transactions one. Any other id sets no info.
	/// </summary>
	public void OnAgreement (GUI3DTextureBase gui) {
		impact = 0;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        gui.ChangeTexture(0);
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		parentBase.shortMenu.shortMenuActive(false, false);
		parentBase.agreement.setActive(true);
		switch (gui.id) {
		case 0:
			parentBase.agreement.setInfo("資金決済法に基づく表示", "actOnSettlementOfFunds.html");
			break;
		case 1:
			parentBase.agreement.setInfo("特定商取引法の表記", "actOnSpecifiedCommercialTransactions.html");
			break;
		}

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DNobutton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		//次に戻るボタンにカーソルを合わせたときと出て行った時に反応する関数を登録。
		gui3DNobutton.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown (parentBase.agreement.OnBtnDown);
		gui3DNobutton.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit (parentBase.agreement.OnBtnExit);
		gui3DNobutton.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp (parentBase.agreement.OnBtnUp);
		// Closing plays the back sound, hides the agreement and brings the short menu back.
		gui3DNobutton.onUpAsButton = delegate(GUI3DTextureBase g){
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			parentBase.agreement.Hide();
			parentBase.shortMenu.shortMenuActive(true, false);
		};
		parentBase.agreement.ChangeEndBtnFunc(gui3DNobutton);
		parentBase.agreement.Rise();
	}

	/// <summary>
	/// Opens the tapjoy placement view through TapjoyManager while this screen stays active.
	/// </summary>
	public void OnTapjoy (GUI3DTextureBase gui) {
		impact = 0;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        gui.ChangeTexture(0);
		AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().TJPlacementView();
	}

	/// <summary>
	/// Starts a new gesture: records the press y as both the last and the initial position, cancels
	/// any running inertia, and arms the 10-pixel tap tolerance.
	/// </summary>
	public void OnListDown (GUI3DTextureBase gui) {
		AppGameData gd = AppFunc.Instance ().getGameData ();
		pastY = Input.mousePosition.y;
		isDraged = false;
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		impact = 0;
		isImpact = false;
	}

	/// <summary>
	/// Release only starts inertia; the last drag delta left in impact carries the list on in
	/// Update.
	/// </summary>
	public void OnListUp (GUI3DTextureBase gui) {
		isImpact = true;
	}

	/// <summary>
	/// Handles a tile tap that was not a drag. It checks the press point and travel, finds the
	/// server item for the tapped product, applies the monthly limit, and opens either the age
	/// confirmation or the buy confirmation.
	/// </summary>
	public void OnListTap (GUI3DTextureBase gui) {
		if (!isDraged) {
			AppGameData gd = AppFunc.Instance ().getGameData ();
			// Ignores taps whose screen y, measured from the screen centre, falls outside the
			// panel's vertical span.
			if(parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gd.m_screen_height / 2 || parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y -gd.m_screen_height / 2){
				return;
			}
			// Ignores presses that travelled more than a tenth of the screen height, for example
			// over 128 pixels on a 1280-pixel screen.
			if(Math.Abs(initTouchPos - Input.mousePosition.y) > gd.m_screen_height / 10){
				return;
			}
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
	        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
	        impact = 0;
			CommonFunc.Instance().debugLog("tap");
			CommonFunc.Instance().debugLog(gui.id);
			bool isBuy = true;
			// Falls back to a new BillingItem when no server item matches the product.
			BillingItem temp = new BillingItem();
			CommonFunc.Instance().debugLog(productsIOS[gui.id].productIdentifier);
			foreach (BillingItem bill in billingItemList) {
				CommonFunc.Instance().debugLog(bill.In_App_PurchaseId);
				if(string.Compare(productsIOS[gui.id].productIdentifier, bill.In_App_PurchaseId) != 0){
					continue;
				}
				temp = bill;
				CommonFunc.Instance().debugLog(temp.price);
				break;
			}
			CommonFunc.Instance().debugLog("here");
			CommonFunc.Instance().debugLog(ageKind);
			CommonFunc.Instance().debugLog(monthly_amount);
			CommonFunc.Instance().debugLog(20000);
			// Under First with 4500 already spent, a 600 item makes 5100 > 5000, so the user is
			// sent to the age confirmation instead of buying. Second allows up to 20000.
			switch(ageKind){
			case GoldShopAgeKind.First:
				if(monthly_amount + temp.price > 5000){
					isBuy = false;
				}
				break;
			case GoldShopAgeKind.Second:
				if(monthly_amount + temp.price > 20000){
					isBuy = false;
				}
				break;
			}
			CommonFunc.Instance().debugLog(isBuy);
			if(!isBuy){
				parentBase.shopAgeConfirm.setActive(true);
				parentBase.shopAgeConfirm.Rise();
				parentBase.shopAgeConfirm.setInfo(false, ShopKind.Gold);
			}
			else{
				parentBase.shopGoldBuyConfirm.setActive(true);
				CommonFunc.Instance().debugLog(productsIOS[gui.id].productIdentifier);
				CommonFunc.Instance().debugLog(productsIOS[gui.id].localizedTitle);
				CommonFunc.Instance().debugLog(productsIOS[gui.id].localizedPrice);
				string name = string.Empty;
				int gold = 0;
				string imagePath = string.Empty;
				// Collects the name, diamond amount and image of the matching server item for the
				// confirmation window; with no match they stay empty and 0.
				foreach (BillingItem bill in billingItemList) {
					if(productsIOS[gui.id].productIdentifier != bill.In_App_PurchaseId ){
						continue;
					}
					name = bill.name;
					gold = bill.gold;
					imagePath = bill.imagePath;
					break;
				}
				parentBase.shopGoldBuyConfirm.setInfo (productsIOS[gui.id].productIdentifier, name, productsIOS[gui.id].localizedPrice, gold, imagePath);
				parentBase.shopGoldBuyConfirm.Rise();
			}
		}
	}

	//リストのドラッグ関数
	private void OnListDrag (GUI3DTextureBase gui) {
		AppGameData gd = AppFunc.Instance ().getGameData ();
		nowY = Input.mousePosition.y;
		float beforeY; 
		if (listBase.Count > 0) {
			// Top edge of the first tile and bottom edge of the last, or the panel limits when
			// there are no tiles.
			beforeY = listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2;
		} else {
			beforeY = dragLmtTop;
		}
		float afterY; 
		if (listBase.Count > 0) {
			afterY = listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2;
		} else {
			afterY = dragLmtBottom;
		}

		// If this move would pull the first tile's top below the panel top, the list snaps to 0.
		// If it would lift the last tile's bottom above the panel bottom, it snaps to
		// scrollBtmTrans; otherwise it moves by the delta. For example, with the panel top at 300,
		// the first tile top at 310 and a delta of -20, 290 < 300, so the list snaps to 0.
		if (dragLmtTop > beforeY + (nowY - pastY) || dragLmtBottom < afterY + (nowY - pastY)) {
			if(dragLmtTop > beforeY + (nowY - pastY)){
				moveY = 0;
			}
			else{
				moveY = scrollBtmTrans;
			}
		} else {
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		listParent.transform.localPosition = new Vector3 (listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		// A drag counts only if the pointer moved this event. Until the pointer first gets 10
		// pixels from the press, it is reset to false; after that isInitTap is cleared and every
		// move counts.
		isDraged = !(pastY == nowY);
		if (isInitTap) {
			float distance;
			if(initTouchPos > nowY){
				distance = initTouchPos - nowY;
			}
			else{
				distance = nowY - initTouchPos;
			}
			if(distance < 10f){
				isDraged = false;
			}
			else{
				isInitTap = false;
			}
		}
		// Saved for the inertia that follows release.
		impact = nowY - pastY;
		if (listBase.Count > 0) {
			// Mark checks use edges pulled 30 percent of a tile height inward. Marks are only
			// changed when the first or last tile reaches more than that far past the panel edge,
			// and each is shown unless this delta brings that edge inside.
			beforeY = listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2 - listBase [0].transform.localScale.y * 0.3f;
		} else {
			beforeY = dragLmtTop;
		}
		if (listBase.Count > 0) {
			afterY = listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2 + listBase [listBase.Count - 1].transform.localScale.y * 0.3f;
		} else {
			afterY = dragLmtBottom;
		}
		if (listBase.Count > 0) {
			if (dragLmtTop < beforeY || dragLmtBottom > afterY) {
				if (dragLmtTop > beforeY + (nowY - pastY)) {
					scrollUpMarkList.SetActive (false);
				} else {
					scrollUpMarkList.SetActive (true);
				}
				if (dragLmtBottom <= afterY + (nowY - pastY)) {
					scrollDownMarkList.SetActive (false);
				} else {
					scrollDownMarkList.SetActive (true);
				}
			}
		}
		// The next drag event measures its delta from here.
		pastY = nowY;
	}

	/// <summary>
	/// Runs one step of the load sequence per frame, or the scroll loop while in the Update state.
	/// </summary>
	void Update () {
		switch (scene) {
		case Scene.SetList:
			{
				Hashtable sendData = new Hashtable();
				// Requests billing.get_item from the server; getRequestGoldList handles the reply.
				SingletonMonoBehaviour<ApiRequest>.Instance.Request("billing.get_item" , sendData , getRequestGoldList, false);
				scene = Scene.SetListWait;
			}
			break;
		case Scene.SetListWait:
			// Waits for ApiRequest's server_request flag, then clears it before moving on.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request){
				CommonFunc.Instance().debugLog("scene SetListWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.SetAppProduct;
			}
			break;
		case Scene.SetAppProduct:
			// Registers the billing listeners and asks the store for product data; the answer sets
			// initialized.
			setAppProductAndroid();
			CommonFunc.Instance().debugLog("scene SetAppProduct");
			scene = Scene.SetAppProductWait;
			AppManager.GetAppManager().loadAndServerObjActive(false);
			break;
		case Scene.SetAppProductWait:
			CommonFunc.Instance().debugLog("initialized:" + initialized);
			// Builds the grid once any product callback has answered, with or without products.
			if(initialized){
				setList();
				CommonFunc.Instance().debugLog(productsIOS.Count);
				CommonFunc.Instance().debugLog("scene SetAppProductWait");
				scene = Scene.UpdateMsk;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			//設定スクロール
			if(isImpact){
				AppGameData gd = AppFunc.Instance ().getGameData ();
				float beforeY; 
				if(listBase.Count > 0){
					beforeY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
				}
				else{
					beforeY = dragLmtTop;
				}
				float afterY; 
				if(listBase.Count > 0){
					afterY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
				}
				else{
					afterY = dragLmtBottom;
				}
				
				if(dragLmtTop > beforeY + impact || dragLmtBottom < afterY + impact){
					if(dragLmtTop > beforeY + impact){
						moveY = 0;
					}
					else{
						moveY = scrollBtmTrans;
					}
				}else {
					moveY = listParent.transform.localPosition.y + impact;
					isDraged=true;
				}

				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x,moveY,listParent.transform.localPosition.z);

				//スクロールマークの表示
				
				if (listBase.Count > 0) {
					beforeY = listBase [0].transform.position.y + listBase [0].transform.localScale.y / 2 - listBase [0].transform.localScale.y * 0.3f;
				} else {
					beforeY = dragLmtTop;
				}
				if (listBase.Count > 0) {
					afterY = listBase [listBase.Count - 1].transform.position.y - listBase [listBase.Count - 1].transform.localScale.y / 2 + listBase [listBase.Count - 1].transform.localScale.y * 0.3f;
				} else {
					afterY = dragLmtBottom;
				}
				if (listBase.Count > 0) {
					if (dragLmtTop < beforeY || dragLmtBottom > afterY) {
						if (dragLmtTop > beforeY + impact) {
							scrollUpMarkList.SetActive (false);
						} else {
							scrollUpMarkList.SetActive (true);
						}
						if (dragLmtBottom < afterY + impact) {
							scrollDownMarkList.SetActive (false);
						} else {
							scrollDownMarkList.SetActive (true);
						}
					}
				}

				isDraged = !(pastY == nowY);
				if(impact > 0){//上マーク
					impact -= 1f * gd.m_ScaleGUI;
					if(impact <= 0){
						isImpact = false;
					}
				}
				else{//下マーク
					impact += 1f * gd.m_ScaleGUI;
					if(impact >= 0){
						isImpact = false;
					}
				}
			}


			// Maps list scroll to bar travel. An overflow height of 300, a panel height of 600 and
			// a list y of 150 give trans = 600 * 150 / 300 = 300, so the bar sits 300 below its
			// start. With no overflow the bar stays at its start.
			float trans = 0;
			if (listBase.Count > 0) {
				float height = (listBase [0].transform.localScale.y * (float)Math.Ceiling ((double)listBase.Count / columnCnt)) - scrollBGHeight;
				if (height > 0) {
					float nowTrans = listParent.transform.position.y;
					trans = scrollBGHeight * nowTrans / height;
				}
				scrollBarList.transform.position = new Vector3 (scrollBarList.transform.position.x, scrollBarInitPos.y - trans, scrollBarList.transform.position.z);
			}
			break;
		}
	}

	/// <summary>
	/// Resets initialized, replaces the billing listeners with this component's handlers, queues
	/// the product id of each server item, and asks the store for their details. The answer arrives
	/// through the OK, NG or service-error handler.
	/// </summary>
	public void setAppProductAndroid(){
		initialized = false;
		
		GAE.InAppPurchase.clearEvent ();
		//Eventの登録
		GAE.InAppPurchase.AddEventListener ("_onBILLING_RESPONSE_OK", _onBILLING_RESPONSE_OK);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_RESPONSE_NG", _onBILLING_RESPONSE_NG);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_SERVICE_ERROR", _onBILLING_SERVICE_ERROR);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_RESPONSE_NG_BUY", _onBILLING_RESPONSE_NG_BUY);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_SERVICE_ERROR_BUY", _onBILLING_SERVICE_ERROR_BUY);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_RESPONSE_OK_CONS", _onBILLING_RESPONSE_OK_CONS);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_RESPONSE_NG_CONS", _onBILLING_RESPONSE_NG_CONS);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_SERVICE_ERROR_CONS", _onBILLING_SERVICE_ERROR_CONS);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_RESPONSE_NG_RES", _onBILLING_RESPONSE_NG_RES);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_SERVICE_ERROR_RES", _onBILLING_SERVICE_ERROR_RES);
		GAE.InAppPurchase.AddEventListener ("_onBILLING_ACTIVITY_DESTROY_ERROR", _onBILLING_ACTIVITY_DESTROY_ERROR);

		GAE.InAppPurchase.clearProductId();
		foreach(BillingItem bill in billingItemList)
		{
			GAE.InAppPurchase.AddProductId(bill.In_App_PurchaseId);
		}
		GAE.InAppPurchase.ProductRequest ();
		CommonFunc.Instance().debugLog("initialized:" + initialized);
	}

	//成功したとき
	public void _onBILLING_RESPONSE_OK (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_RESPONSE_OK");
		productsIOS.Clear();
		CommonFunc.Instance().debugLog((string)arg.data);

		// The reply is a ';'-separated list read in groups of five fields: id, title, description,
		// localized price and price. An empty reply leaves productsIOS empty.
		var temp = (string)arg.data;
		if (temp != string.Empty) {
			string[] infoLine = ((string)arg.data).Split (';');
			for (int i = 0; i < infoLine.Length; i += 5) {
				ProductIOS product = new ProductIOS ();
				product.productIdentifier = infoLine [i];
				product.localizedTitle = infoLine [i + 1];
				product.localizedDescription = infoLine [i + 2];
				product.localizedPrice = infoLine [i + 3];
				product.price = infoLine [i + 4];
				productsIOS.Add (product);
			}
		}

		// Unblocks SetAppProductWait, then asks for the order history.
		initialized = true;
		GAE.InAppPurchase.getOrderHistory ();
	}
	
	//失敗
	public void _onBILLING_RESPONSE_NG (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_RESPONSE_NG : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
        AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		AppManager.GetAppManager().miniMesWnd.ChangeExplain("ダイヤリストの取得ができませんでした");
		AppManager.GetAppManager().miniMesWnd.Rise(10f);
		productsIOS.Clear();
		initialized = true;
	}
	
	//失敗
	public void _onBILLING_SERVICE_ERROR (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_SERVICE_ERROR : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
        AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		AppManager.GetAppManager().miniMesWnd.ChangeExplain("現在、ダイヤを購入することができません");
		AppManager.GetAppManager().miniMesWnd.Rise(10f);
		productsIOS.Clear();
		initialized = true;
	}
	
	//失敗
	public void _onBILLING_RESPONSE_NG_BUY (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_RESPONSE_NG_BUY : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
        AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		AppManager.GetAppManager().miniMesWnd.ChangeExplain("ダイヤを購入することはできません");
		AppManager.GetAppManager().miniMesWnd.Rise(10f);
	}
	
	//失敗
	public void _onBILLING_SERVICE_ERROR_BUY (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_SERVICE_ERROR_BUY : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
		AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		AppManager.GetAppManager().miniMesWnd.ChangeExplain("ダイヤを購入することはできません。");
		AppManager.GetAppManager().miniMesWnd.Rise(10f);
	}
	
	//失敗
	public void _onBILLING_RESPONSE_NG_RES (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_RESPONSE_NG_RES : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
        AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		AppManager.GetAppManager().miniMesWnd.ChangeExplain("ダイヤを購入することはできませんでした");
		AppManager.GetAppManager().miniMesWnd.Rise(10f);
	}

	//失敗
	public void _onBILLING_SERVICE_ERROR_RES (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_SERVICE_ERROR_RES : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
        AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		AppManager.GetAppManager().miniMesWnd.ChangeExplain("ダイヤを購入することはできませんでした。");
		AppManager.GetAppManager().miniMesWnd.Rise(10f);
	}

	
	//消費成功
	public void _onBILLING_RESPONSE_OK_CONS (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_RESPONSE_OK_CONS : " + arg.data);
		AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		// Hands the consume result to shopGoldBuyConfirm.setGoldBuyAndroid.
		parentBase.shopGoldBuyConfirm.setGoldBuyAndroid (arg);
	}
	
	//失敗
	public void _onBILLING_RESPONSE_NG_CONS (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_RESPONSE_NG_CONS : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
        AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		AppManager.GetAppManager().miniMesWnd.ChangeExplain("ダイヤを購入することはできませんでした");
		AppManager.GetAppManager().miniMesWnd.Rise(10f);
	}
	
	//失敗
	public void _onBILLING_SERVICE_ERROR_CONS (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_SERVICE_ERROR_CONS : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
        AppManager.GetAppManager().loadAndServerObjActive(false);
        AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
		AppManager.GetAppManager().miniMesWnd.ChangeExplain("ダイヤを購入することはできませんでした");
		AppManager.GetAppManager().miniMesWnd.Rise(10f);
	}

	//失敗
	public void _onBILLING_ACTIVITY_DESTROY_ERROR (EventArg arg)
	{
		CommonFunc.Instance().debugLog("_onBILLING_ACTIVITY_DESTROY_ERROR : " + arg.data);
        SingletonAudio<SoundPlayer>.instance.playSE("error");
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DNobutton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		string priceNameStr = "購入中に\nエラーが発生しました\n\nダイヤが\n購入できていない場合は\nサポートから\nご連絡ください";
		AppManager.GetAppManager().errorWnd.ChangeExplain(priceNameStr);
		gui3DNobutton.onUpAsButton = delegate(GUI3DTextureBase g){
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			AppManager.GetAppManager().errorWnd.Hide();
			AppManager.GetAppManager().loadAndServerObjActive(false);
			AppManager.GetAppManager().loadMaskActive(false);
			parentBase.shopGoldBuyConfirm.Hide();
			scene = Scene.SetList;
			CommonFunc.Instance().changeScene("Help", true, true);
		};
		AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(gui3DNobutton);
		AppManager.GetAppManager().errorWnd.Rise(10f);
	}

	/// <summary>
	/// Starts a store purchase for the id and shows the loading object. Results arrive only through
	/// the listeners that setAppProductAndroid registered.
	/// </summary>
	public void setProduct(string productIdentifier){
		CommonFunc.Instance().debugLog("setProduct : " + productIdentifier);
		GAE.InAppPurchase.Buy(productIdentifier);
		AppManager.GetAppManager().loadAndServerObjActive(true);
	}

	//アイテムリストの読み込み
	public void getRequestGoldList(ApiRequest.Result result){
		CommonFunc.Instance().debugLog("RequestGoldList");
		// Returns early, before the age confirmation, when serverRequestState rejects the result.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		billingItemList.Clear();

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// Code 0 means success: the items are parsed from the JSON into billingItemList and
		// monthly_amount is read. It stays 0 if absent or null, and int.Parse throws on text that
		// is not an integer.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			IDictionary dic = (IDictionary) MiniJSON.Json.Deserialize(result.text);
			//ショップリスト
			AppGameData gd = AppFunc.Instance().getGameData();
			//アイテムリストのクリア
			billingItemList.Clear();
			if(dic.Contains("items") && dic["items"] != null)
			{
				IList iList = (IList)dic["items"];
				gd.setBillingData(ref billingItemList, iList);
			}
			monthly_amount = 0;
			if(dic.Contains("monthly_amount") && dic["monthly_amount"] != null){
				monthly_amount = int.Parse(dic["monthly_amount"].ToString());
			}
		}
		else
		{
			// Any other code shows an error whose button closes this screen and returns to the
			// shop main screen in UpdateMsk.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3Dfunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
			string explanation = string.Empty;
			explanation = "ダイヤショップ取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(explanation);
			gui3Dfunc.onUpAsButton = delegate(GUI3DTextureBase gui) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				setActive(false);
				parentBase.shopMain.setActive(true);
				parentBase.shopMain.scene = ShopMain.Scene.UpdateMsk;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(gui3Dfunc);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
		// While ageOnceFlag is false, the age confirmation opens after every reply that passes
		// serverRequestState, whether it succeeded or failed.
		if (!ageOnceFlag){
			parentBase.shopAgeConfirm.setActive (true);
			parentBase.shopAgeConfirm.Rise();
			parentBase.shopAgeConfirm.setInfo (true, ShopKind.None);
		}
	}
}
