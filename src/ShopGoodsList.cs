/*
 * Runs the shop's goods list screen. It builds the background, side buttons and category tabs from
 * one packed texture atlas, fetches the product list from the server, filters it by shop kind and
 * tab, and lays the products out as a grid of cells that can be dragged and that keep scrolling
 * briefly after release. A created object starts inactive: setActive(true) builds the whole view
 * through InitView and setTab, and setActive(false) destroys it again. Update moves the fetch
 * through the Scene states into getRequestShopList, which calls setList. The drag handlers and
 * Update share the scroll fields pastY, nowY, impact and isDraged.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class ShopGoodsList : MonoBehaviour
{
	/// <summary>
	/// Steps of the fetch cycle driven by Update: SetList sends the request, SetListWait polls for
	/// the reply, UpdateMsk hides the load mask for one frame, and Update handles inertia scrolling
	/// and the scroll bar.
	/// </summary>
	public	enum	Scene {
		SetList = 0,
		SetListWait,
		UpdateMsk,
		Update
	};
		
	/// <summary>
	/// Pieces of the scroll panel that setOnePlanePopWindow builds under parentScrollBG.
	/// </summary>
	public	System.Collections.Generic.List<GameObject>	scrollBGs;
	/// <summary>
	/// Starts as a fraction of the screen width; Init multiplies it by the screen width, and later
	/// layout code uses it as an absolute size, e.g. 0.66379 on a 640-wide screen becomes about
	/// 424.8.
	/// </summary>
	public	float	scrollBGWidth = 0.66379f;
	/// <summary>
	/// Same for height: 0.7905 on a 960-high screen becomes about 758.9, the panel height used for
	/// drag limits and the scroll bar.
	/// </summary>
	public	float	scrollBGHeight = 0.7905f;
	
	public	ShopBase		parentBase				{ get; private set; }

	public	GameObject	GUI						{ get; private set; }
	public	GameObject	background				{ get; private set; }
	public	GameObject	explainText				{ get; private set; }
	public	GameObject	backBtn					{ get; private set; }
	public	GameObject	noChargeBtn				{ get; private set; }
	public	GameObject	chargeBtn				{ get; private set; }
	public	GameObject	goldBtn					{ get; private set; }
	public	GameObject	gachaBtn				{ get; private set; }
	public	GameObject	goldChipBG				{ get; private set; }
	public	GameObject	goldChipText			{ get; private set; }
	public	GameObject	tapjoyBtn				{ get; private set; }
	public	GameObject	tapjoyBtnEffect			{ get; private set; }
	public	List<GameObject>	tabList					{ get; private set; }
	public	GameObject	scrollBarList			{ get; private set; }
	public	GameObject	scrollUpMark			{ get; private set; }
	public	GameObject	scrollDownMark			{ get; private set; }
	public	GameObject		listParent				{ get; private set; }
	public	GameObject		tabParent				{ get; private set; }
	public	List<GameObject>	listBase			{ get; private set; }
	public	List<GameObject>	imgList				{ get; private set; }
	public	List<GameObject>	nameList			{ get; private set; }	
	public	List<GameObject>	priceList			{ get; private set; }
	public	List<GameObject>	possessList			{ get; private set; }
	public	List<GameObject>	explainList			{ get; private set; }
	public	List<GameObject>	timeList			{ get; private set; }
	public	List<GameObject>	limitList			{ get; private set; }
	public	List<GameObject>	imgObjEffHavList	{ get; private set; }
	public	List<GameObject>	imgObjEffHpList		{ get; private set; }
	public	List<GameObject>	newList				{ get; private set; }
	public	GameObject	prevBtn					{ get; private set; }
	public	GameObject	nextBtn					{ get; private set; }
	public	GameObject	pageObj					{ get; private set; }
	public	GameObject	explainListText			{ get; private set; }
	/// <summary>
	/// Root of the scroll panel; its position is the reference point for the tabs, list cells,
	/// scroll marks and scroll bar.
	/// </summary>
	public	GameObject	parentScrollBG;
	public	Material	matScrollBG;

	/// <summary>
	/// Set while the list is being dragged; OnListTap ignores a tap while this is true.
	/// </summary>
	public	bool		isDraged				{ get; private set; }
	/// <summary>
	/// Local y given to listParent on each drag or inertia step: 0 is the top of the list and
	/// scrollBtmTrans is the farthest downward scroll.
	/// </summary>
	public	float		moveY					{ get; private set; }
	/// <summary>
	/// Pointer y from the previous drag event; the movement of each step is nowY minus pastY.
	/// </summary>
	public	float		pastY					{ get; private set; }
	/// <summary>
	/// World y of the panel's top and bottom edges, set in setList; the list may not be moved past
	/// them.
	/// </summary>
	public	float		dragLmtTop				{ get; private set; }
	public	float		dragLmtBottom			{ get; private set; }
	public	float		nowY					{ get; private set; }

	public	bool		maskFlag;
	
	public	Scene		scene;
	
	/// <summary>
	/// Pointer y at touch-down; used for the 10-pixel drag threshold and the tap tolerance.
	/// </summary>
	public	float		initTouchPos			= 0f;
	public	bool		isInitTap				= false;
	
	/// <summary>
	/// Last drag step in pixels; once isImpact is set on release, Update keeps scrolling by this
	/// amount and shrinks it every frame.
	/// </summary>
	public	float		impact					= 0f;
	public	bool		isImpact				= false;
	/// <summary>
	/// Farthest local y listParent can scroll to, equal to content height minus panel height and
	/// never below 0.
	/// </summary>
	public	float		scrollBtmTrans			= 0f;
	/// <summary>
	/// Scroll bar position with the list at the top; Update moves the bar down from here.
	/// </summary>
	public	Vector3		scrollBarInitPos;

	public	string[]	textureImagePaths;				// 画像へのパス
	/// <summary>
	/// Holds the loaded source images only until they are packed into texMain; the entries are set
	/// to null afterwards.
	/// </summary>
	public	Texture2D[]	texBase;						// メインテクスチャ
	public	Texture2D	texMain;						// メインテクスチャ
	public	Rect[]		rectUVs;						// メインテクスチャのUV
	public	Material	baseMaterial;					// 画像のマテリアル
	public	Material	baseTextMaterial;				// テキストのマテリアル

	/// <summary>
	/// Every product from the last server reply; setShopSort filters it into shopItemSort, which
	/// holds the cells in display order.
	/// </summary>
	public	List<ShopProduct>		shopItemAll;
	public	List<ShopProduct>		shopItemSort;
	/// <summary>
	/// Lets setList fall back from an empty New tab to the Crop tab at most once per InitView.
	/// </summary>
	public	bool		onceReadFlag			= false;
	public	bool		initCreateFlag = true;
	/// <summary>
	/// Number of cells per grid row; used in the layout, the scroll limit and the scroll bar.
	/// </summary>
	public	int			columnCnt				= 2;

	/// <summary>
	/// 初期化
	/// </summary>
	public	static	ShopGoodsList	Instantiate(ShopBase parent)
	{
		// Attaches to the parent's GUI root, adds the component and runs Init, which leaves the
		// object inactive until setActive(true).
		GameObject obj = new GameObject("ShopGoodsList");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<ShopGoodsList>();
		obj.GetComponent<ShopGoodsList>().Init( parent );
		
		return obj.GetComponent<ShopGoodsList>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public	void	Init(ShopBase parent)
	{
		// Converts the screen fractions into absolute sizes. A second call to Init would scale
		// them again.
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		// No fetch starts here; the caller sets scene to SetList when products should be loaded.
		scene		=	Scene.Update;
		parentBase = parent;
		
		tabList = new List<GameObject>();
		listBase = new List<GameObject>();
		imgList = new List<GameObject>();
		nameList = new List<GameObject>();
		priceList = new List<GameObject>();
		possessList = new List<GameObject>();
		explainList = new List<GameObject>();
		timeList = new List<GameObject>();
		limitList = new List<GameObject>();
		newList = new List<GameObject>();
		
		shopItemAll = new List<ShopProduct>();
		shopItemSort = new List<ShopProduct>();
		imgObjEffHavList = new List<GameObject>();
		imgObjEffHpList = new List<GameObject>();
		
		scrollBarInitPos = new Vector3();
		
		// Nothing is built yet; InitView runs only when setActive(true) is called.
		this.gameObject.SetActive( false );
	}

	public	void	OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		// Also runs the teardown in setActive(false), which destroys the view objects and disables
		// Tapjoy.
		setActive(false);
	}
	
	/// <summary>
	/// Active
	/// </summary>
	public	void	setActive(bool isActive)
	{
		// Turning the view off disables Tapjoy and destroys the atlas, both materials and the
		// whole GUI tree, so every widget must be rebuilt by InitView before it can be used again.
		this.gameObject.SetActive( isActive );
		if ( isActive == false )
		{
			AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().disable();
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(tabParent);
			Destroy(listParent);
			Destroy(GUI);
			
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			// Builds every widget and the tabs again from scratch; setList still needs to run for
			// products to appear.
			InitView();
			
			// Frees the source textures that InitView dropped after packing.
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public	void	InitView()
	{
		// Sets the navigation kind to match the shop kind: the no-charge shop or the charge shop.
		if (AppFunc.Instance().getGameData().m_shopKind == ShopKind.NoCharge) {
			AppFunc.Instance().getGameData().m_naviKind = NaviKind.ShopNoCharge;
		} else {
			AppFunc.Instance().getGameData().m_naviKind = NaviKind.ShopCharge;
		}

		AppGameData		gData = AppFunc.Instance().getGameData();
		AppUserData		uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate< GUI3DTextBase >		onMouseTextEvent = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate< GUI3DTextureBase >	onMouseTexEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3			position = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3			screenSize;
		string 			stTmp;
		Rect[]			rects;
		int[]			idxs;
		int				fontSizeTMP = 0;
		float			tmpX;
		float			tmpY;
		float			texScaleBtn = 1.0f;
		// Resetting this lets setList use its empty New tab fallback again for this newly built
		// view.
		onceReadFlag = false;

		// Root object for everything built here; setActive(false) destroys it along with all its
		// children.
		GUI	=	new GameObject("GUI");
		GUI.transform.parent = base.transform;
		
		// リスト
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		// タブ
		tabParent = new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;
		
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		
		// Tapjoy offers are set up each time the view is built; setActive(false) disables them.
		AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().initOffers();
		initCreateFlag = false;
		
		{
			// Every later idxs value is a position in this array, and PackTextures returns rectUVs
			// in the same order. Inserting or reordering entries shifts every index, such as 3/4
			// for the back button, 11–20 for the tabs and 21–38 for list parts.
			textureImagePaths	=	new	string[] {
				"Image/GUI/Window/window_026" ,
				"Image/null",
				"Image/GUI/Parts/parts_059",
				"Image/GUI/Button/button_138_0",
				"Image/GUI/Button/button_138_1",
				"Image/GUI/Button/button_168_0",
				"Image/GUI/Button/button_168_1",
				"Image/GUI/Button/button_169_0",
				"Image/GUI/Button/button_169_1",
				"Image/GUI/Parts/parts_020",
				"Image/GUI/Parts/parts_021",
				"Image/GUI/Tab/tab_049_0",
				"Image/GUI/Tab/tab_049_1",
				"Image/GUI/Tab/tab_050_0",
				"Image/GUI/Tab/tab_050_1",
				"Image/GUI/Tab/tab_051_0",
				"Image/GUI/Tab/tab_051_1",
				"Image/GUI/Tab/tab_052_0",
				"Image/GUI/Tab/tab_052_1",
				"Image/GUI/Tab/tab_053_0",
				"Image/GUI/Tab/tab_053_1",
				"Image/GUI/Item/item_s",
				"Image/GUI/Icon/icon_014",
				"Image/GUI/Item/scrollMark",
				"Image/GUI/Button/button_225_0",
				"Image/GUI/Button/button_225_1",
				"Image/GUI/Button/button_up_001_0",
				"Image/GUI/Button/button_stat_000_0",
				"Image/GUI/Button/button_cmd_001_0",
				"Image/GUI/Button/button_cmd_001_1",
				"Image/GUI/Button/button_cmd_002_0",
				"Image/GUI/Button/button_cmd_002_1",
				"Image/GUI/Button/button_cmd_003_0",
				"Image/GUI/Button/button_cmd_003_1",
				"Image/GUI/Button/button_cmd_004_0",
				"Image/GUI/Button/button_cmd_004_1",
				"Image/GUI/Button/button_cmd_005_0",
				"Image/GUI/Button/button_cmd_005_1",
				"Image/GUI/Window/wnd_dia_001"
			};
			
	        texBase = new Texture2D[textureImagePaths.Length];
	        for (int i = 0; i < textureImagePaths.Length; i++) {
	            texBase[i] = Resources.Load(textureImagePaths[i]) as Texture2D;
	        }
	        texMain = new Texture2D(0, 0);
	        // Packs every image into one atlas with 1 pixel of padding and a 4096 maximum size;
	        // rectUVs[i] is the UV rect of textureImagePaths[i], which lets all widgets share a
	        // single material.
	        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
            baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
            baseMaterial.mainTexture = texMain;
            baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	        
	        // Drops the references to the source images so they can be unloaded once packing is
	        // done.
	        for (int i = 0; i < textureImagePaths.Length; i++) {
	            texBase[i] = null;
	        }
	        System.GC.Collect();
	        
			rects = new Rect[1];
			// idxs defaults to { 0 }, so the background uses the first atlas entry.
			idxs = new int[1];
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			background = (GameObject)GUI3DTextureBase.Instantiate((int)0, new Vector3(0.0f, 0.0f, 10.0f), rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
			background.layer = 2;
			background.transform.parent = GUI.transform;
			// From here on, later widgets are given the material that the background's renderer
			// uses.
			baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

			// タップ判定処理
			onMouseTexEvent.onDown += OnListDown;
			onMouseTexEvent.onDrag += OnListDrag;
			onMouseTexEvent.onUp += OnListUp;

			AppTextureData	tData = AppFunc.Instance().getTextureData();
			// Builds the scroll panel pieces into scrollBGs under parentScrollBG, passing the list
			// down, drag and up handlers so a drag on the empty panel also scrolls the list.
			CommonFunc.Instance().setOnePlanePopWindow(tData.scrollPath["parts_058"], tData.scrollTexture["parts_058"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, gData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, onMouseTexEvent);
			
			parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.4878f, 0.4953f, 15.0f));
			
			// Cleared after the background and panel are built and before this same delegate
			// object is passed to the widgets below.
			onMouseTexEvent.onDown = null;
			onMouseTexEvent.onDrag = null;
			onMouseTexEvent.onUp = null;
		}
		
		{
			fontSizeTMP = 56;
			// Each layer sits 0.0001 closer to the camera than the one behind it. This z offset
			// keeps the title text in front of the background.
			position = new Vector3(0.0f, 0.0f, background.transform.position.z - 0.0001f);
			// The title text depends on the shop kind: one title for the charge shop and another
			// for every other kind.
			stTmp = "スーパー";				// ショップ名
			if (gData.m_shopKind == ShopKind.Charge) {
				 stTmp = "デパート";			// ショップ名
			}
			explainText = (GameObject)GUI3DTextBase.Instantiate((int)0, stTmp, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTMP, Color.black, onMouseTextEvent, null);
			screenSize = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.1029f, 0.9484f, 0.0f));
			explainText.transform.Translate(screenSize);
			explainText.layer = 2;
			explainText.transform.parent = GUI.transform;
			baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		}
		
		{
			rects = new Rect[1];
			idxs = new int[1] { 9 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			scrollUpMark = (GameObject)GUI3DTextureBase.Instantiate((int)0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
			scrollUpMark.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.604f, 0.8f, background.transform.position.z));
			// Replaces the position set on the line above: the mark is centered on the panel and
			// then moved up so its top edge meets the panel top; e.g. with a panel height of 758.9
			// and a mark height of 40, tmpY = 379.4 - 20 = 359.4.
			scrollUpMark.transform.position =	new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			tmpX = 0.0f;
			tmpY = scrollBGHeight	/ 2 - scrollUpMark.transform.localScale.y / 2;
			scrollUpMark.transform.Translate(tmpX, tmpY, -0.0001f);
			scrollUpMark.layer = 2;
			scrollUpMark.transform.parent = GUI.transform;
			scrollUpMark.SetActive(false);

			rects = new Rect[1];
			idxs = new int[1] { 10 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
	        scrollDownMark = (GameObject)GUI3DTextureBase.Instantiate((int)0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
	        scrollDownMark.transform.position =	new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			tmpX = 0.0f;
			// The mirror of the up mark: moved down so its bottom edge meets the panel's bottom
			// edge.
			tmpY = -scrollBGHeight / 2 + scrollDownMark.transform.localScale.y / 2;
			scrollDownMark.transform.Translate(tmpX, tmpY, -0.0001f);
			scrollDownMark.layer = 2;
			scrollDownMark.transform.parent = GUI.transform;
			scrollDownMark.SetActive(false);
			
			rects = new Rect[1];
			idxs = new int[1] { 23 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			scrollBarList = (GameObject)GUI3DTextureBase.Instantiate((int)0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
	        scrollBarList.transform.position =	new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			// Puts the scroll bar at the panel's top-right corner; this spot is saved as
			// scrollBarInitPos for Update to offset from.
			scrollBarList.transform.Translate( scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, -0.0001f );
			scrollBarList.transform.parent = GUI.transform;
			scrollBarList.layer = 2;
			scrollBarList.SetActive(false);
			scrollBarInitPos = scrollBarList.transform.position;
		}

		{
			// Each button uses a pair of atlas entries {n, n+1}: pressing shows texture 1, and
			// releasing or leaving shows texture 0 again.
			onMouseTexEvent.onDown = OnBtnDown;
			onMouseTexEvent.onUp = OnBtnUp;
			onMouseTexEvent.onExit = OnBtnExit;

			// ショップボタン
			onMouseTexEvent.onUpAsButton = OnShop;

			rects = new Rect[2];
			idxs = new int[2] { 3, 4 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			backBtn = (GameObject)GUI3DTextureBase.Instantiate((int)0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
			// The (1, 1) screen point is moved back by half the button size so the whole button
			// fits inside the top-right corner.
			backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f,  1.0f, background.transform.position.z));
			tmpX = - backBtn.transform.localScale.x / 2.0f;
			tmpY = - backBtn.transform.localScale.y / 2.0f;
			backBtn.transform.Translate(tmpX, tmpY, -0.0001f);
			backBtn.transform.parent = GUI.transform;

			// ガチャボタン
			onMouseTexEvent.onUpAsButton = OnGacha;
			rects = new Rect[2];
			idxs = new int[2] { 30, 31 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			gachaBtn = (GameObject)GUI3DTextureBase.Instantiate((int)0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
			gachaBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.6765f, background.transform.position.z));
			tmpX = 0.0f;
			tmpY = 0.0f;
			gachaBtn.transform.Translate(tmpX, tmpY, -0.0001f);
			gachaBtn.transform.parent = GUI.transform;

			// チャージボタン
			if (ShopKind.NoCharge == gData.m_shopKind) {
				onMouseTexEvent.onUpAsButton = OnCharge;
				rects = new Rect[2];
				idxs = new int[2] { 34, 35 };
				rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
				chargeBtn = (GameObject)GUI3DTextureBase.Instantiate((int)0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
				chargeBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.5531f, background.transform.position.z));
				tmpX = 0.0f;
				tmpY = 0.0f;
				chargeBtn.transform.Translate(tmpX, tmpY, -0.0001f);
				chargeBtn.transform.parent = GUI.transform;
			} else {
				onMouseTexEvent.onUpAsButton = OnNoCharge;
				rects = new Rect[2];
				idxs = new int[2] { 32, 33 };
				rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
				chargeBtn = (GameObject)GUI3DTextureBase.Instantiate((int)0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
				chargeBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.5531f, background.transform.position.z));
				tmpX = 0.0f;
				tmpY = 0.0f;
				chargeBtn.transform.Translate(tmpX, tmpY, -0.0001f);
				chargeBtn.transform.parent = GUI.transform;
			}
			
			// ゴールドボタン
			onMouseTexEvent.onUpAsButton = OnGold;
			rects = new Rect[2];
			idxs = new int[2] { 36, 37 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			goldBtn = (GameObject)GUI3DTextureBase.Instantiate((int)0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
			goldBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.4245f, background.transform.position.z));
			tmpX = 0.0f;
			tmpY = 0.0f;
			goldBtn.transform.Translate(tmpX, tmpY, -0.0001f);
			goldBtn.transform.parent = GUI.transform;
			
			// Tapjoyボタン
			onMouseTexEvent.onUpAsButton = OnTapjoy;
			rects = new Rect[2];
			idxs = new int[2] { 28, 29 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			tapjoyBtn = (GameObject)GUI3DTextureBase.Instantiate((int)0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
			tapjoyBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.8031f, background.transform.position.z));
			tmpX = 0.0f;
			tmpY = 0.0f;
			tapjoyBtn.transform.Translate(tmpX, tmpY, -0.0001f);
			tapjoyBtn.transform.parent = GUI.transform;
			// Starts hidden; setList shows it and its effect depending on the ad version.
			tapjoyBtn.renderer.enabled = false;
			tapjoyBtn.SetActive(false);
			
			texScaleBtn = 1.05f;
			// Animated overlay for the Tapjoy button, scaled by the GUI scale times 1.05 and
			// placed just in front of the button.
			tapjoyBtnEffect = (GameObject)Instantiate( Resources.Load("Prefab/AvatarObject") );
			tapjoyBtnEffect.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load( "Animation/dia_chip_btn/assets/A_button_cmd_2_ssa" );
			tapjoyBtnEffect.transform.localScale = new Vector3(tapjoyBtnEffect.transform.localScale.x * gData.m_ScaleGUI * texScaleBtn, tapjoyBtnEffect.transform.localScale.y * gData.m_ScaleGUI * texScaleBtn, tapjoyBtnEffect.transform.localScale.z );
			tapjoyBtnEffect.transform.position = tapjoyBtn.transform.position;
			tapjoyBtnEffect.transform.Translate( 0f, 0f, -0.0001f );
			tapjoyBtnEffect.layer = 2;
			tapjoyBtnEffect.transform.parent = GUI.transform;
			tapjoyBtnEffect.SetActive (false);
			
			// Cleared so later widgets built with this delegate get no button behavior.
			onMouseTexEvent.onDown = null;
			onMouseTexEvent.onUp = null;
			onMouseTexEvent.onExit = null;
			onMouseTexEvent.onUpAsButton = null;
		}

		{
			stTmp = string.Empty;
			// Empty until setList writes the message shown for a tab with no products.
			explainListText = (GameObject)GUI3DTextBase.Instantiate((int)0, stTmp, position, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, onMouseTextEvent, baseTextMaterial);
			explainListText.transform.position = parentScrollBG.transform.position;
			explainListText.transform.Translate(0.0f, 0.0f, -0.0001f);
			explainListText.layer = 2;
			explainListText.transform.parent = GUI.transform;
		}

		{
			rects = new Rect[1];
			idxs = new int[1] { 38 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			goldChipBG = (GameObject)GUI3DTextureBase.Instantiate((int)0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
			goldChipBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.2734f, background.transform.position.z));
			goldChipBG.transform.Translate(0.0f, 0.0f, -0.0001f);
			goldChipBG.transform.parent = GUI.transform;

			fontSizeTMP = 58;
			stTmp = string.Empty;
			goldChipText = (GameObject)GUI3DTextBase.Instantiate((int)0, stTmp, position, TextAnchor.MiddleRight, TextAlignment.Right, fontSizeTMP, Color.black, onMouseTextEvent, baseTextMaterial);
			goldChipText.transform.position = goldChipBG.transform.position;
			// Right-aligned text anchored 5% inside the right edge of its background; e.g. a
			// 200-wide background gives tmpX = 100 - 10 = 90.
			tmpX = goldChipBG.transform.localScale.x / 2 - goldChipBG.transform.localScale.x * 0.05f;
			goldChipText.transform.Translate(tmpX, 0.0f, -0.0001f);
			goldChipText.layer = 2;
			goldChipText.transform.parent = GUI.transform;
		}
		
		// タブ画像生成
		setTab();
	}
	
	/// <summary>
	/// タブ生成
	/// </summary>
	public	void	setTab()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		// tabList is passed to parenrCancelArray before the five new tabs are added to it, so
		// rebuilding tabs starts from this call.
		CommonFunc.Instance().parenrCancelArray(tabList);
		
		// The first argument is the slot counted upward from the bottom, the second is the first
		// of the tab's two atlas entries, and the kind becomes the widget id that OnTabTap and
		// setOnTab compare with m_shopTabKind.
		tabCreate(0, 19, ShopTabKind.Item);			// 0 = スライド位置 || 19 = テクスチャindex || ShopKind = TabKind
		tabCreate(1, 17, ShopTabKind.Avatar);		
		tabCreate(2, 15, ShopTabKind.Object);		
		tabCreate(3, 13, ShopTabKind.Crop);
		tabCreate(4, 11, ShopTabKind.New);			
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// 各タブ生成
	/// </summary>
	public	void	tabCreate(int id, int imgIdx, ShopTabKind kind)
	{
		AppGameData		gData = AppFunc.Instance().getGameData();

		GUIDefine.OnMouseDelegate< GUI3DTextureBase >	onMouseTexEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		float			tmpX;
		float			tmpY;
		Vector3			position = new Vector3(0.0f, 0.0f, 0.0f);
		
		onMouseTexEvent.onUpAsButton = OnTabTap;								// タブボタン
		
		Rect[]	rects = new Rect[2];
		// Texture 0 of the pair is the selected look and texture 1 the unselected look, as
		// setOnTab switches them.
		int[]	idxs = new int[2] { imgIdx, imgIdx + 1 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
		GameObject	tabItem = (GameObject)GUI3DTextureBase.Instantiate((int)kind, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
		tabItem.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Puts the tab just left of the panel with its bottom edge on the panel's bottom edge.
		tmpX = -scrollBGWidth / 2 - tabItem.transform.localScale.x / 2;
		tmpY = -scrollBGHeight / 2 + tabItem.transform.localScale.y / 2;
		tabItem.transform.Translate(tmpX, tmpY, 0.0f);
		
		tmpX = 0.0f;
		// Stacks tabs upward by slot; e.g. with a tab height of 80, slot 3 moves up by 240.
		tmpY = tabItem.transform.localScale.y * id;
		tabItem.transform.Translate(tmpX, tmpY, -0.0001f );
		tabItem.transform.parent = tabParent.transform;
		// Every tab starts unselected; setOnTab later marks the current one.
		tabItem.GetComponent<GUI3DTextureBase>().ChangeTexture(1);

		tabList.Add(tabItem);
	}
	
	/// <summary>
	/// ショップソート
	/// </summary>	
	public	void	setShopSort()
	{
		// Rebuilt from shopItemAll on every call. New items are added first and the rest after
		// them, each group keeping shopItemAll order; e.g. A (new, Crop), B (Crop) and C (new,
		// Avatar) give [A, B] on the Crop tab and [A, C] on the New tab.
		shopItemSort.Clear();
		
		// 新着アイテムから取得する
		AppGameData		gData = AppFunc.Instance().getGameData();
		for (int i = 0; i < shopItemAll.Count; i++) {
			// First pass: only items with a new date; items that can't be bought are skipped in
			// both passes.
			if (shopItemAll[i].newDttm == string.Empty) {
				continue;
			}
			if (shopItemAll[i].buyable == 0) {
				continue;
			}

			bool	loopfg = true;
			// The charge shop keeps payment type 1 and the no-charge shop keeps payment type 0;
			// other shop kinds keep every payment type.
			switch (gData.m_shopKind) {
			case ShopKind.NoCharge:
				if (shopItemAll[i].paymentType != 0) {
					loopfg = false;
				}
				break;
			case ShopKind.Charge:
				if (shopItemAll[i].paymentType != 1) {
					loopfg = false;
				}
				break;
			}
			
			if (!loopfg) {
				continue;
			}
			
			loopfg = true;
			// The New tab accepts every new item. The Item tab accepts any kind other than Crop,
			// Object and Avatar.
			switch (gData.m_shopTabKind) {
			case ShopTabKind.New:
				break;
			case ShopTabKind.Crop:
				if (shopItemAll[i].itemKind != ItemKind.Crop) {
					loopfg = false;
				}
				break;
			case ShopTabKind.Object:
				if (shopItemAll[i].itemKind != ItemKind.Object) {
					loopfg = false;
				}
				break;
			case ShopTabKind.Avatar:
				if (shopItemAll[i].itemKind != ItemKind.Avatar) {
					loopfg = false;
				}
				break;
			case ShopTabKind.Item:
				if (
						shopItemAll[i].itemKind == ItemKind.Crop
						|| shopItemAll[i].itemKind == ItemKind.Object
						|| shopItemAll[i].itemKind == ItemKind.Avatar
					) {
					loopfg = false;
				}
				break;
			}
			
			if (!loopfg) {
				continue;
			}
			
			CommonFunc.Instance().debugLog(shopItemAll[i].name);
			shopItemSort.Add(shopItemAll[i]);
		}
		
		// 一般アイテムから取得する
		for (int i = 0; i < shopItemAll.Count; i++) {
			// Second pass: items without a new date, under the same buyable and payment filters.
			if (shopItemAll[i].newDttm != string.Empty) {
				continue;
			}
			if (shopItemAll[i].buyable == 0) {
				continue;
			}

			bool	loopfg = true;
			switch (gData.m_shopKind) {
			case ShopKind.NoCharge:
				if (shopItemAll[i].paymentType != 0) {
					loopfg = false;
				}
				break;
			case ShopKind.Charge:
				if (shopItemAll[i].paymentType != 1) {
					loopfg = false;
				}
				break;
			}
			
			if (!loopfg) {
				continue;
			}
			
			loopfg = true;
			switch (gData.m_shopTabKind) {
			case ShopTabKind.New:
				// Items that are not new never appear on the New tab.
				loopfg = false;
				break;
			case ShopTabKind.Crop:
				if (shopItemAll[i].itemKind != ItemKind.Crop) {
					loopfg = false;
				}
				break;
			case ShopTabKind.Object:
				if (shopItemAll[i].itemKind != ItemKind.Object) {
					loopfg = false;
				}
				break;
			case ShopTabKind.Avatar:
				if (shopItemAll[i].itemKind != ItemKind.Avatar) {
					loopfg = false;
				}
				break;
			case ShopTabKind.Item:
				if (
						shopItemAll[i].itemKind == ItemKind.Crop
						|| shopItemAll[i].itemKind == ItemKind.Object
						|| shopItemAll[i].itemKind == ItemKind.Avatar
					) {
					loopfg = false;
				}
				break;
			}
			
			if (!loopfg) {
				continue;
			}
			
			CommonFunc.Instance().debugLog(shopItemAll[i].name);
			CommonFunc.Instance().debugLog(shopItemAll[i].text);
			shopItemSort.Add(shopItemAll[i]);
			CommonFunc.Instance().debugLog(shopItemSort[shopItemSort.Count - 1].text);
		}
	}
	
	/// <summary>
	/// リスト表示
	/// </summary>
	public	void	setList()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData		gData = AppFunc.Instance().getGameData();
		AppUserData		uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate< GUI3DTextBase >		onMouseTextEvent = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate< GUI3DTextureBase >	onMouseTexEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3			position = new Vector3(0.0f, 0.0f, 0.0f);

		// Stops any inertia left over from the previous list.
		impact = 0.0f;

		// 初期化
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(imgList);
		CommonFunc.Instance().parenrCancelArray(nameList);
		CommonFunc.Instance().parenrCancelArray(priceList);
		CommonFunc.Instance().parenrCancelArray(possessList);
		CommonFunc.Instance().parenrCancelArray(explainList);
		CommonFunc.Instance().parenrCancelArray(timeList);
		CommonFunc.Instance().parenrCancelArray(limitList);
		CommonFunc.Instance().parenrCancelArray(newList);
		
		CommonFunc.Instance().parenrCancelArray(imgObjEffHavList);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHpList);
		
		// Resets the scroll to the top, where listParent's local y is 0.
		this.listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		this.listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		// ショップソート
		setShopSort();
		
		CommonFunc.Instance().debugLog(shopItemSort.Count);
		
		// ショップにアイテムが一つもないかのチェック
		if (gData.m_shopTabKind == ShopTabKind.New && shopItemSort.Count <= 0 && !onceReadFlag) {
			setOnTab(ShopTabKind.Crop);
			onceReadFlag = true;
			scene = Scene.SetList;
			return;
		}
		
		onceReadFlag = true;
		
		setOnTab(gData.m_shopTabKind);
		// The gold chip count is shown with a counter suffix.
		goldChipText.GetComponent<GUI3DTextBase>().ChangeText(uData.m_user.goldChip.ToString() + "個");
		
		tapjoyBtn.SetActive(false);
		tapjoyBtnEffect.SetActive (false);
		// Both Tapjoy objects stay hidden when the ad version string is "7" and are shown for any
		// other value.
		if (gData.m_ad_version.Equals("7")) {
		} else {
			tapjoyBtn.SetActive(true);
			tapjoyBtnEffect.SetActive (true);
		}
		
		position = new Vector3(0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f);
		
		string 	stTmp;
		// Builds one cell per sorted product. The cell's widget id is its index i, which OnListTap
		// passes to the buy confirm screen to pick the product.
		for (int i = 0; i < shopItemSort.Count; i++) {
			ShopProduct	shopItem	=	shopItemSort[i];
			
			int		fontSizeTMP;
			float	tmpX;
			float	tmpY;
			float	texScale;
			
			// Item Image
			onMouseTexEvent.onDown += OnListDown;
			onMouseTexEvent.onDrag += OnListDrag;
			onMouseTexEvent.onUp += OnListUp;
			onMouseTexEvent.onUpAsButton = OnListTap;
			
			Rect[]	rects = new Rect[1];
			int[]	idxs = new int[1] { 2 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			GameObject	listBaseObj = (GameObject)GUI3DTextureBase.Instantiate(i, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter);
			listBaseObj.transform.position = parentScrollBG.transform.position;
			// First puts the cell in the panel's top-left corner. The next Translate moves it by
			// column (i % columnCnt) and row (i / columnCnt); e.g. with 2 columns, i = 5 is moved
			// one cell width right and two cell heights down.
			tmpX = -scrollBGWidth / 2 + listBaseObj.transform.localScale.x / 2;
			tmpY = scrollBGHeight / 2 - listBaseObj.transform.localScale.y / 2;
			listBaseObj.transform.Translate(tmpX, tmpY, 0.0f);
			tmpX = listBaseObj.transform.localScale.x * (i % columnCnt);
			tmpY = -listBaseObj.transform.localScale.y * (i / columnCnt);
			listBaseObj.transform.Translate(tmpX, tmpY, -0.0001f);

			listBaseObj.transform.parent = listParent.transform;
			listBase.Add(listBaseObj);

			onMouseTexEvent.onDown = null;
			onMouseTexEvent.onDrag = null;
			onMouseTexEvent.onUp = null;
			onMouseTexEvent.onUpAsButton = null;
			
			rects = new Rect[1];
			idxs = new int[1] { 21 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			GameObject item = (GameObject)GUI3DTextureBase.Instantiate( i, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter );
			item.transform.position = listBase[i].transform.position;
			// Overlays are placed from the cell's bottom-left corner by fractions of the cell
			// size; the image is centered at 20.07% of the width and 50% of the height.
			tmpX = -listBase[i].transform.localScale.x / 2;
			tmpY = -listBase[i].transform.localScale.y / 2;
			item.transform.Translate(tmpX, tmpY, -0.0001f);
			tmpX = listBase[i].transform.localScale.x * 0.2007f;
			tmpY = listBase[i].transform.localScale.y * 0.5f;
			item.transform.Translate(tmpX, tmpY, 0.0f);
			// Rescales the image so it covers 33.77% of the cell width and 89.32% of its height,
			// whatever its own size was.
			texScale = listBase[i].transform.localScale.x * 0.3377f / item.transform.localScale.x;
			float	y = listBase[i].transform.localScale.y * 0.8932f / item.transform.localScale.y;
			item.transform.localScale = new Vector3(item.transform.localScale.x * texScale, item.transform.localScale.y * y, 1);
			
			item.transform.parent = listParent.transform;
			item.GetComponent<GUI3DTextureBase>().setShopTexture(
					shopItem.imagePath,
					shopItem.itemKind, shopItem.itemId, TextureSizeKind.S, 0
				);
			item.layer = 2;
			imgList.Add(item);
			
			// itemName
			fontSizeTMP = 38;
			stTmp = shopItemSort[i].name;
			GameObject itemName = (GameObject)GUI3DTextBase.Instantiate((int)0, stTmp, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTMP, Color.black, onMouseTextEvent, baseTextMaterial);
			itemName.transform.position = listBase[i].transform.position;
			itemName.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
			tmpX = listBase[i].transform.localScale.x * 0.6728f;
			tmpY = listBase[i].transform.localScale.y * 0.8623f;
			itemName.transform.Translate(tmpX, tmpY, -0.0001f);
			itemName.layer = 2;
			itemName.transform.parent = listParent.transform;
			nameList.Add(itemName);

			// price
			fontSizeTMP = 38;
			// The price is shown with a currency suffix picked by shop kind, with one suffix for
			// the no-charge shop and another for all other kinds.
			stTmp = shopItemSort[i].price.ToString();
			if (gData.m_shopKind == ShopKind.NoCharge) {
				stTmp	+=	"マリー";
			}
			else {
				stTmp	+=	"ダイヤ";
			}
			
			GameObject itemPrice = (GameObject)GUI3DTextBase.Instantiate((int)0, stTmp, position, TextAnchor.MiddleRight, TextAlignment.Right, fontSizeTMP, Color.black, onMouseTextEvent, baseTextMaterial);
			itemPrice.transform.position = listBase[i].transform.position;
			itemPrice.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
			tmpX = listBase[i].transform.localScale.x * 0.9601f;
			tmpY = listBase[i].transform.localScale.y * 0.6897f;
			itemPrice.transform.Translate(tmpX, tmpY, -0.0001f);
			itemPrice.layer = 2;
			itemPrice.transform.parent = listParent.transform;
			priceList.Add(itemPrice);
			
			// possess
			fontSizeTMP = 38;
			stTmp = "-";
			// A negative owned count is shown as "-".
			if (shopItemSort[i].owned >= 0) {
				stTmp = shopItemSort[i].owned.ToString();
			}
			
			GameObject itemPossess = (GameObject)GUI3DTextBase.Instantiate((int)0, stTmp, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTMP, Color.black, onMouseTextEvent, baseTextMaterial);
			itemPossess.transform.position = listBase[i].transform.position;
			itemPossess.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
			tmpX = listBase[i].transform.localScale.x * 0.7898f ;
			tmpY = listBase[i].transform.localScale.y * 0.5256f ;
			itemPossess.transform.Translate(tmpX, tmpY, -0.0001f);
			itemPossess.layer = 2;
			itemPossess.transform.parent = listParent.transform;
			possessList.Add(itemPossess);
			
			// explain
			fontSizeTMP = 30;
			stTmp = shopItemSort[i].text;
			CommonFunc.Instance().debugLog(stTmp);
			// Wraps the description to the room beside the image: 95% of the cell width minus 110%
			// of the image width; e.g. a 300-wide cell and a 100-wide image give 285 - 110 = 175.
			stTmp = CommonFunc.Instance().setAutomaticCarrierReturn3D(stTmp, fontSizeTMP, (int)(listBase[i].transform.localScale.x * 0.95f - imgList[i].transform.localScale.x * 1.10f));
			GameObject	itemExplain = (GameObject)GUI3DTextBase.Instantiate((int)0, stTmp, position, TextAnchor.UpperLeft, TextAlignment.Left, fontSizeTMP, Color.black, onMouseTextEvent, baseTextMaterial);
			itemExplain.transform.position = listBase[i].transform.position;
			itemExplain.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
			tmpX = listBase[i].transform.localScale.x * 0.3936f	;
			tmpY = listBase[i].transform.localScale.y * 0.4242f	;
			itemExplain.transform.Translate(tmpX, tmpY, -0.0001f);
			itemExplain.layer = 2;
			itemExplain.transform.parent = listParent.transform;
			explainList.Add(itemExplain);

			rects = new Rect[1];
			idxs = new int[1] { 22 };
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
			GameObject new_mark = (GameObject)GUI3DTextureBase.Instantiate( 0, position, rects, textureImagePaths[idxs[0]], baseMaterial, gData.m_ScaleGUI, onMouseTexEvent, GUIDefine.GUIAnchor.MiddleCenter );
			new_mark.transform.position = imgList[i].transform.position;
			// Puts the mark's bottom-left corner on the image's bottom-left corner.
			tmpX = -imgList[i].transform.localScale.x / 2;
			tmpY = -imgList[i].transform.localScale.y / 2;
			new_mark.transform.Translate(tmpX, tmpY, 0);
			tmpX = new_mark.transform.localScale.x * 0.5f;
			tmpY = new_mark.transform.localScale.y * 0.5f;
			new_mark.transform.Translate(tmpX, tmpY, -0.0001f);
			new_mark.transform.parent = listParent.transform;
			new_mark.layer = 2;
			// The mark is always created and added so newList stays aligned with the other lists;
			// it is only hidden for items that are not new.
			if (shopItemSort[i].newDttm == string.Empty) {
				new_mark.SetActive(false);
			}
			newList.Add(new_mark);

			// Called once for the harvest event kind with atlas entry 26, and once for the FAH
			// event kind with entry 27, at different depths.
			CommonFunc.Instance().setObjectEffectImageIcon(shopItem.itemId, EventKind.ObjectHarvest, shopItem.itemKind, new_mark, imgList[i], imgObjEffHavList, 26, -0.0001f,
				rectUVs, textureImagePaths, baseMaterial, onMouseTexEvent, listParent, 0);
			CommonFunc.Instance().setObjectEffectImageIcon(shopItem.itemId, EventKind.ObjectFAH, shopItem.itemKind, new_mark, imgList[i], imgObjEffHpList, 27, -0.0002f,
				rectUVs, textureImagePaths, baseMaterial, onMouseTexEvent, listParent, 0);
			
		}
		
		stTmp = string.Empty;
		// Only a tab that ended up with no cells gets a message; otherwise the empty string clears
		// any earlier message.
		if (listBase.Count <= 0) {
			switch (gData.m_shopTabKind) {
			case ShopTabKind.New:
				stTmp = "ここには、最近追加された商品が並びます。\n現在、新着商品はありません。";
				break;
			case ShopTabKind.Crop:
				stTmp = "現在、作物のタネは売っていません。";
				break;
			case ShopTabKind.Object:
				stTmp = "現在、オブジェは売っていません。";
				break;
			case ShopTabKind.Avatar:
				stTmp = "現在、アバターアイテムは売っていません。";
				break;
			case ShopTabKind.Item:
				stTmp = "ここにはお茶や肥料など\n便利なアイテムが中心に並びます。\n現在、便利なアイテムは売っていません。";
				break;
			}
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(stTmp);
		
		// The drag limits are the panel's top and bottom edges in world y.
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;
		scrollBtmTrans = 0.0f;
		if ( listBase.Count > 0 ) {
			// Rows come from Math.Ceiling; e.g. 5 items in 2 columns make 3 rows, and with a cell
			// height of 200 and a panel height of 700, 600 - 700 is clamped to 0. With 9 items
			// there are 5 rows, giving 300.
			scrollBtmTrans = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
			if (scrollBtmTrans < 0) {
				scrollBtmTrans = 0.0f;
			}
		}
		
		scrollUpMark.SetActive(false);
		if (listBase.Count > 0) {
			// The down mark is shown only when more than 70% of the last cell's height lies below
			// the panel's bottom edge.
			if (dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.7f) {
					scrollDownMark.SetActive(false);
			} else {
				scrollDownMark.SetActive(true);
			}
		} else {
			scrollDownMark.SetActive(false);
		}
		
		scrollBarList.SetActive(false);
		if (listBase.Count > 0) {
			// The scroll bar is shown only when the last cell's bottom edge is below the panel's
			// bottom edge, that is, when the content overflows.
			if (dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2) {
				scrollBarList.SetActive(true);
			}
		}

		Resources.UnloadUnusedAssets();

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// ボタン押下時の挙動（縮小）
	/// </summary>
	public	void	OnBtnDown(GUI3DTextureBase gui)
	{
		// Switches to the pressed texture of the button's pair.
		gui.ChangeTexture(1);
	}

	/// <summary>
	/// ボタン押下解除時の挙動（基準サイズ）
	/// </summary>
	public	void	OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
		
	/// <summary>
	/// ボタン範囲外時の挙動（基準サイズ）
	/// </summary>
	public	void	OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// スーパーボタン押下
	/// </summary>
	public	void	OnShop(GUI3DTextureBase gui)
	{
		// Closes and destroys this view before clearing the shop kind and opening the main shop
		// screen.
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		
		this.setActive( false );

		AppFunc.Instance().getGameData().setShopKind(ShopKind.None);
		parentBase.shopMain.setActive( true );
		parentBase.shopMain.scene	= ShopMain.Scene.Update;
	}

	/// <summary>
	/// チャージ画面へ
	/// </summary>
	public	void	OnCharge(GUI3DTextureBase gui)
	{
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		
		// Rebuilds the whole view for the charge shop. setActive(false) first destroys the old
		// widgets, and setActive(true) builds new ones for the new kind. Setting scene to SetList
		// then fetches products for the New tab.
		this.setActive(false);

		AppFunc.Instance().getGameData().setShopKind(ShopKind.Charge);
		AppFunc.Instance().getGameData().setShopTabKind(ShopTabKind.New);
		this.setActive(true);
		this.scene = Scene.SetList;
	}

	/// <summary>
	/// ノーチャージ画面へ
	/// </summary>
	public	void	OnNoCharge(GUI3DTextureBase gui)
	{
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		
		// Same rebuild as OnCharge, but for the no-charge shop.
		this.setActive(false);

		AppFunc.Instance().getGameData().setShopKind(ShopKind.NoCharge);
		AppFunc.Instance().getGameData().setShopTabKind(ShopTabKind.New);
		this.setActive(true);
		this.scene = Scene.SetList;
	}

	/// <summary>
	/// ゴールド交換画面へ
	/// </summary>
	public	void	OnGold(GUI3DTextureBase gui)
	{
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		
		// Closes this view and gives control to the gold exchange screen, which starts its own
		// list fetch.
		this.setActive(false);
		
		AppFunc.Instance().getGameData().setShopKind(ShopKind.Gold);
		parentBase.shopGold.setActive(true);
		parentBase.shopGold.scene = ShopGold.Scene.SetList;
	}
	
	/// <summary>
	/// ガチャ
	/// </summary>
	public	void	OnGacha(GUI3DTextureBase gui)
	{
		impact = 0.0f;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		
		// Leaves this view as it is and changes scene with gacha kind -1.
		AppFunc.Instance().getGameData().setGachaKind(-1);
		CommonFunc.Instance().changeScene("Gacha", true, true);
	}

	/// <summary>
	/// オファーウォール
	/// </summary>
	public	void	OnTapjoy(GUI3DTextureBase gui)
	{
		impact = 0.0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		// Opens the Tapjoy placement and offer wall; this view stays active behind them.
		AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().TJPlacementView();
		AppManager.GetAppManager().tapjoyManagerObject.GetComponent<TapjoyManager>().ShowOffers();
	}
		
	/// <summary>
	/// タブ押下処理
	/// </summary>
	public	void	OnTabTap(GUI3DTextureBase gui)
	{
		AppGameData		gData = AppFunc.Instance().getGameData();
		AppUserData		uData = AppFunc.Instance().getUserData();
		
		// Tapping the tab that is already selected does nothing.
		if (gui.id == (int)gData.m_shopTabKind) {
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		setOnTab((ShopTabKind)gui.id);

		impact = 0.0f;
		
		// Filters the products already held in shopItemAll again for the new tab; no server
		// request is made.
		setList();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// タブ押下処理
	/// </summary>
	public	void	setOnTab(ShopTabKind kind)
	{
		AppGameData		gData = AppFunc.Instance().getGameData();
		AppUserData		uData = AppFunc.Instance().getUserData();

		// Stores the tab kind, then shows texture 0 on the tab whose id matches it and texture 1
		// on every other tab.
		gData.setShopTabKind(kind);
		
		for (int i = 0; i < tabList.Count; i++) {
			if ((int)gData.m_shopTabKind == tabList[i].GetComponent<GUI3DTextureBase>().id) {
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			} else {
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
		}
	}

	/// <summary>
	/// リスト クリック
	/// </summary>	
	public	void	OnListDown(GUI3DTextureBase gui)
	{
		AppGameData	gData = AppFunc.Instance().getGameData();		

		// pastY is the reference for drag steps, and initTouchPos is the reference for the tap and
		// drag thresholds.
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		
		// A new touch stops any inertia still running.
		impact = 0.0f;
		isImpact = false;
	}
	
	/// <summary>
	/// リスト クリック
	/// </summary>	
	public	void	OnListUp(GUI3DTextureBase gui)
	{
		// Starts inertia in Update using the last drag step saved in impact.
		isImpact = true;
	}

	/// <summary>
	/// リスト クリック
	/// </summary>	
	public	void	OnListTap(GUI3DTextureBase gui)
	{
		// Taps that come after a real drag are ignored.
		if (!isDraged) {
			AppGameData	gData = AppFunc.Instance().getGameData();		
			
			// Converts the pointer y (pixels from the bottom) to a centered coordinate by
			// subtracting half the screen height, and ignores taps above or below the panel. E.g.
			// on a 960 screen a touch at 900 becomes 420, which is above a panel top at 379.4 if
			// the panel is centered at 0.
			if (
					parentScrollBG.transform.position.y - scrollBGHeight / 2 > Input.mousePosition.y - gData.m_screen_height / 2
					|| parentScrollBG.transform.position.y + scrollBGHeight / 2 < Input.mousePosition.y - gData.m_screen_height / 2
				) {
				return;
			}
			// Also ignored when the pointer has moved more than a tenth of the screen height since
			// touch-down, e.g. 96 pixels on a 960 screen.
			if (Math.Abs(initTouchPos - Input.mousePosition.y) > gData.m_screen_height / 10) {
				return;
			}

			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			impact = 0.0f;

			CommonFunc.Instance().debugLog("tap");
			CommonFunc.Instance().debugLog(gui.id);

			// The cell id is the index into shopItemSort set in setList.
			parentBase.shopGoodsBuyConfirm.setActive(true);
			parentBase.shopGoodsBuyConfirm.setInfo(gui.id);
			parentBase.shopGoodsBuyConfirm.Rise();
		}
	}
	
	/// <summary>
	/// ドラッグ時の挙動
	/// </summary>
	private	void	OnListDrag(GUI3DTextureBase gui)
	{
		AppGameData	gData = AppFunc.Instance().getGameData();
		
		nowY = Input.mousePosition.y;
		
		////////エリア判定///////
		float	listTop;
		float	listBottom;
		
		if (listBase.Count > 0) {
			listTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
		} else {
			listTop = dragLmtTop;
		}
		if (listBase.Count > 0) {
			listBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
		} else {
			listBottom = dragLmtBottom;
		}
		
		// If the step would move the list's top below the panel top, the list snaps to 0. If it
		// would move the list's bottom above the panel bottom, the list snaps to scrollBtmTrans.
		// Otherwise the step is added to listParent's local y.
		if (dragLmtTop > listTop + (nowY - pastY) || dragLmtBottom < listBottom + (nowY - pastY)) {	// 表示範囲より上下にいったら動かなくする
			if (dragLmtTop > listTop + (nowY - pastY)) {
				moveY = 0;
			} else {
				moveY = scrollBtmTrans;
			}
		} else {
			moveY = listParent.transform.localPosition.y + (nowY - pastY);		// オブジェクトのトランスフォーム移動
			isDraged = true;
		}
		
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		// A step counts as a drag when the pointer moved. While isInitTap is set, moves within 10
		// pixels of touch-down are not counted. Once that distance is passed, isInitTap is cleared
		// so later small moves count.
		isDraged = (pastY != nowY);
		
		if (isInitTap == true) {
			float	move = 0.0f;
			if (initTouchPos > nowY) {
				move = initTouchPos - nowY;
			} else {
				move = nowY - initTouchPos;
			}
			if (move < 10) {
				isDraged = false;
			} else {
				isInitTap = false;
			}
		}
		
		////////慣性位置///////
		impact = nowY - pastY;
		
		//スクロールマーク表示位置処理
		if (listBase.Count > 0) {
			// The scroll mark tests use edges moved 30% of a cell height inward, so a mark appears
			// only when a large part of a cell is hidden.
			listTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;		//あまりに白いため0.3引く
		} else {
			listTop = dragLmtTop;
		}

		if (listBase.Count > 0) {
			listBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;	//あまりに白いため0.3足す
		} else {
			listBottom = dragLmtBottom;
		}
		
		if (listBase.Count > 0) {

			if (dragLmtTop < listTop || dragLmtBottom > listBottom) {
				if (dragLmtTop > listTop + (nowY - pastY)) { // 範囲内ならスクロールマーク上消す
					scrollUpMark.SetActive(false);
				} else {
					scrollUpMark.SetActive(true);
				}
				
				if (dragLmtBottom <= listBottom + (nowY - pastY)) { // 範囲内ならスクロールマーク下消す
					scrollDownMark.SetActive(false);
				} else {
					scrollDownMark.SetActive(true);
				}
			}
		}
		
		// Must come last: every step above measures from the previous pointer y.
		pastY = nowY;
	}
	
	/// <summary>
	/// Main
	/// </summary>
	void Update()
	{
		switch (scene)
		{
		case Scene.SetList:
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			Hashtable	sndData = new Hashtable();
			// Requests the product list with an empty payload; getRequestShopList handles the
			// reply.
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("shop.get_product", sndData, getRequestShopList, false);
			scene = Scene.SetListWait;
			break;
			
		case Scene.SetListWait:
			// Polls the request flag and clears it once a reply arrives, then hides the loading
			// objects.
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {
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
		{
			// Inertia step: the same clamping as OnListDrag, but using impact instead of the
			// pointer movement.
			if (isImpact) {
				AppGameData	gData = AppFunc.Instance().getGameData();		

				////////エリア判定///////
				float	listTop;
				float	listBottom;
				
				if (listBase.Count > 0) {
					listTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
				} else {
					listTop = dragLmtTop;
				}
				if (listBase.Count > 0) {
					listBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
				} else {
					listBottom = dragLmtBottom;
				}
				
				if (dragLmtTop > listTop + impact || dragLmtBottom < listBottom + impact) {	// 表示範囲より上下にいったら動かなくする
					if (dragLmtTop > listTop + impact) {
						moveY = 0;
					} else {
						moveY = scrollBtmTrans;
					}
				} else {
					moveY = listParent.transform.localPosition.y + impact;		// オブジェクトのトランスフォーム移動
					isDraged = true;
				}
				
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
				
				//スクロールマーク表示位置処理
				if (listBase.Count > 0) {
					listTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;		//あまりに白いため0.3引く
				} else {
					listTop = dragLmtTop;
				}

				if (listBase.Count > 0) {
					listBottom = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;	//あまりに白いため0.3足す
				} else {
					listBottom = dragLmtBottom;
				}
				
				if (listBase.Count > 0) {

					if (dragLmtTop < listTop || dragLmtBottom > listBottom) {
						if (dragLmtTop > listTop + impact) { // 範囲内ならスクロールマーク上消す
							scrollUpMark.SetActive(false);
						} else {
							scrollUpMark.SetActive(true);
						}
						
						if (dragLmtBottom < listBottom + impact) { // 範囲内ならスクロールマーク下消す
							scrollDownMark.SetActive(false);
						} else {
							scrollDownMark.SetActive(true);
						}
					}
				}
				
				isDraged = ( pastY != nowY );
				
				
				////////慣性移動///////
				if (impact > 0) {
					// Impact moves toward 0 by the GUI scale each frame. E.g. 5 with a scale of 1
					// gives 4, 3, 2, 1, 0 and then stops. A release with impact at 0 takes the
					// else branch and stops at once.
					impact -= 1 * gData.m_ScaleGUI;
					if (impact <= 0) {
						isImpact = false;
					}
				}else {
					impact += 1 * gData.m_ScaleGUI;
					if (impact >= 0) {
						isImpact = false;
					}
				}
			}
			
			
			float	moveScrollBar = 0.0f;
			if ( listBase.Count > 0 ) {
				// Moves the bar in proportion to the scroll. E.g. with a panel height of 700, an
				// overflow of 300 and listParent's world y at 150, the bar moves 700 * 150 / 300 =
				// 350 below scrollBarInitPos. With no overflow the bar stays at its initial y.
				float	scrollBarSizeY = listBase[0].transform.localScale.y * (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
				if (scrollBarSizeY > 0.0f) {
					float	listPosY = listParent.transform.position.y;
					
					moveScrollBar = scrollBGHeight * listPosY / scrollBarSizeY;
				}
				
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x              , scrollBarInitPos.y - moveScrollBar, scrollBarList.transform.position.z);
				
			}
		}
		break;
		}
	}

	/// <summary>
	/// ショップ取得
	/// </summary>	
	public	void	getRequestShopList
	(
		ApiRequest.Result	result
	)
	{
		CommonFunc.Instance().debugLog("getRequestShopList");

		// Returns without touching the lists when serverRequestState rejects the result.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}
		
		AppGameData		gData = AppFunc.Instance().getGameData();
		AppUserData		uData = AppFunc.Instance().getUserData();

		// Both lists are cleared before parsing, so a failed response leaves them empty.
		shopItemAll.Clear();
		shopItemSort.Clear();

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			IDictionary dict = (IDictionary)Json.Deserialize(result.text);
			if( dict.Contains("products") && dict["products"] != null )
            {
				IList products = (IList)dict["products"];
				// Only a non-null "products" entry is passed to setShopProduct, which fills
				// shopItemAll through the ref parameter.
				gData.setShopProduct(ref shopItemAll, products);
            }
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase >	closeBtnEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				
			string	stTmp = string.Empty;

			stTmp = "ショップ取得エラーが発生しました";
				
			AppManager.GetAppManager().errorWnd.ChangeExplain(stTmp);

			// Closing the error window plays the back sound, clears the shop kind and reloads the
			// Shop scene.
			closeBtnEvent.onUpAsButton = (GUI3DTextureBase gui)=> {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				gData.setShopKind(ShopKind.None);
				CommonFunc.Instance().changeScene("Shop", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(closeBtnEvent);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
		// Runs on success and on error alike. After an error, the lists are empty and the tab's
		// empty message is shown behind the error window.
		setList();
	}
}
