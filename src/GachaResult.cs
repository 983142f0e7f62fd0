/*
 * Shows the prizes from one gacha draw as a list of cards and offers buttons to receive them, draw
 * again, return to the gacha screen or open a sale confirmation. Instantiate creates the hidden
 * component. setInfo stores the results and display id, setActive(true) runs InitView, which packs
 * one texture atlas and builds the fixed buttons, and setList must come after it because it fills
 * listParent with one card per result. A single result is drawn centred; several are laid out in a
 * row that OnListDown, OnListDrag, OnListUp and Update scroll along x with inertia. The gacha,
 * one-more and receive buttons store their real action on the hidden tempBtn, which runs either at
 * once or after the gacha.commit reply reaches getRequestGachaCommit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using GUIDefine;

/// <summary>
/// Most GameObject fields are built by InitView under the GUI root and destroyed with it by
/// setActive(false), so they can only be used between setActive(true) and the next
/// setActive(false).
/// </summary>
public class GachaResult : MonoBehaviour {

	//スクロールのBG
	public List<GameObject>	scrollBGs;
	/// <summary>
	/// Its world x position and scrollBGWidth define the visible band that the card row scrolls
	/// through; setList and the drag code take the band edges from it.
	/// </summary>
	public GameObject		parentScrollBG;
	/// <summary>
	/// Created once in Init rather than in InitView, so it survives the teardown in
	/// setActive(false) and is reused on every rebuild.
	/// </summary>
	public Material			matScrollBG;
	
	/// <summary>
	/// The int value of this enum is what goes into the "sell" field of the gacha.commit request.
	/// </summary>
	public enum SaleSelect {
		None				= 0,			//!< 何もしていない
		/// <summary>
		/// Set only by OnSale; after that the commit buttons run their stored action directly
		/// instead of sending a request.
		/// </summary>
		Sale				= 1,			//!< 売却選択した場合
	}
	
	/// <summary>
	/// Reset to None each time InitView runs, so every new showing starts in the plain receive
	/// flow.
	/// </summary>
	public SaleSelect saleSelect;				//!< 売却選択したかどうかの判定
	
	//シーンの定義
	public enum Scene{
		Update,						//!< ガチャリザルト更新
	} public Scene scene;					//!< シーン判定
	
	/// <summary>
	/// An empty text object whose generated material is taken as baseTextMaterial, so every card
	/// label shares that material.
	/// </summary>
	public GameObject		nullObj;
	/// <summary>
	/// Mouse x at the moment of pressing; OnListDrag uses it for a 10-pixel dead zone and OnListTap
	/// for its 20%-of-screen-width limit.
	/// </summary>
	public float			initTouchPos;			//!< タップ初期位置
	/// <summary>
	/// True from the press until the pointer first moves 10 or more pixels from initTouchPos; while
	/// true, small movements do not count as a drag.
	/// </summary>
	public bool				isInitTap;				//!< タップ初期位置判定
	/// <summary>
	/// Last per-event drag delta in x; after release Update keeps adding it to the list position
	/// and moves it toward zero by m_ScaleGUI each frame.
	/// </summary>
	public float			impact;					//!< スクロール用速度
	/// <summary>
	/// Set on release by OnListUp and cleared by Update once impact reaches or crosses zero, which
	/// ends the inertia.
	/// </summary>
	public bool				isImpact;				//!< スクロール開始フラグ
	/// <summary>
	/// How far the row may shift left: total card width minus band width, never below 0. For five
	/// 540-wide cards in a 1080 band it is 2700 - 1080 = 1620.
	/// </summary>
	public float			scrollBtmTrans;			//!< スクロール終点
	/// <summary>
	/// Starts as a fraction and is multiplied by the screen width in Init; InitView later sets it
	/// directly to the screen width.
	/// </summary>
	public float			scrollBGWidth	= 1f;				//!< スクロールのBGの幅
	/// <summary>
	/// With a 1920-high screen rect, Init turns 9/16 into 1920 * 9 / 16 = 1080.
	/// </summary>
	public float			scrollBGHeight	= 9f / 16f;	//!< スクロールのBGの高さ
	/// <summary>
	/// Position of the scroll bar with the list at rest; Update offsets the bar from this point in
	/// proportion to the list offset.
	/// </summary>
	public Vector3			scrollBarInitPos;		//!< スクロールバーの初期位置
	
	//createの時のみ必要なリソース
	public bool					initCreateFlag = true;					//!< 初期化フラグ
	/// <summary>
	/// The order of these paths is a contract: every texIndex array below, and the slots 33 and 34
	/// passed to setObjectEffectImageIcon, index into it and into rectUVs.
	/// </summary>
	public string[]				textureImagePaths;						//!< 画像パス
	/// <summary>
	/// Holds the loaded source textures only until they are packed into texMain; the entries are
	/// cleared right afterwards.
	/// </summary>
	public Texture2D[]			texBase;								//!< の配列
	/// <summary>
	/// Single atlas holding every image in textureImagePaths; destroyed by OnDestroy and by
	/// setActive(false).
	/// </summary>
	public Texture2D			texMain;
	/// <summary>
	/// UV rectangle of each packed texture inside texMain, in the same order as textureImagePaths.
	/// </summary>
	public Rect[]				rectUVs;
	/// <summary>
	/// After InitView this refers to the shared material of the background renderer and is handed
	/// to every textured object built later.
	/// </summary>
	public Material				baseMaterial;
	/// <summary>
	/// Material shared by all text objects in the card list, taken from nullObj in InitView.
	/// </summary>
	public Material				baseTextMaterial;

	
	//マネージャ
	public GachaBase	parentBase	{get;				private set;}	// 親ベース
	
	//GUI
	public GameObject		GUI		{get;				private set;}				//!< GUI 
	//フッターナビ
	public GameObject		listParent			{get;	private set;}					//!< パーツリスト親
	/// <summary>
	/// Built hidden in InitView and never shown by this code; its handler is OnFarm.
	/// </summary>
	public GameObject		backBtn				{get;	private set;}					//!< 民家へ行くボタン
	/// <summary>
	/// Built hidden with backBtn's size and placed one width to the left of gachaBtn; its handler
	/// is OnGoldShop.
	/// </summary>
	public GameObject		goldShopBtn			{get;	private set;}					//!< 追加ボタン
	/// <summary>
	/// Sits in the same corner as backBtn and stays visible; its handler is OnGacha.
	/// </summary>
	public GameObject		gachaBtn			{get;	private set;}					//!< ガチャ画面へ戻るボタン	
	/// <summary>
	/// Placed to the left of gachaBtn with its top edge level with gachaBtn's; its handler is
	/// OnOneMore.
	/// </summary>
	public GameObject		oneMoreBtn			{get;	private set;}					//!< もう一回ボタン
	/// <summary>
	/// Placed to the left of oneMoreBtn; hidden by getRequestGachaCommit after a sale completes.
	/// </summary>
	public GameObject		receiveBtn			{get;	private set;}					//!< 受け取るボタン
	/// <summary>
	/// Placed to the left of receiveBtn; opens the sale confirmation through OnSale and is hidden
	/// after a sale completes.
	/// </summary>
	public GameObject		saleBtn				{get;	private set;}					//!< 売却するボタン
	/// <summary>
	/// Invisible and without an active collider; it only stores the deferred action set by OnGacha,
	/// OnOneMore or OnReceive, which is run by calling OnMouseUpAsButton on it from code.
	/// </summary>
	public GameObject		tempBtn				{get;	private set;}					//!< 一時制御用ボタン
	public GameObject		background			{get;	private set;}					//!< 背景
	/// <summary>
	/// One background card per result, in result order; setList and the scroll code read the first
	/// and last entries to get the row's edges and card width.
	/// </summary>
	public List<GameObject>	listBase			{get;	private set;}					//!< 背景リスト
	/// <summary>
	/// One image object per result at the same index as in listBase; setItemImageTexture swaps its
	/// placeholder for the prize image.
	/// </summary>
	public List<GameObject>	listImg				{get;	private set;}					//!< イメージ画像リスト
	public List<GameObject>	listName			{get;	private set;}					//!< 名称リスト
	public List<GameObject>	listExplain			{get;	private set;}					//!< 説明リスト
	/// <summary>
	/// Created in Init and passed to parenrCancelArray in setList, but setList adds nothing to it.
	/// </summary>
	public List<GameObject>	listBtn				{get;	private set;}					//!< ボタンリスト
	
	public List<GameObject>	listSenseTitle		{get;	private set;}					//!< センスタイトルリスト
	public List<GameObject>	listSense			{get;	private set;}					//!< センスリスト
	/// <summary>
	/// Assigned by setInfo; a count of exactly 1 selects the centred single-card layout in setList.
	/// </summary>
	public List<GachaResultInfo>
							resutlInfoList;										//!< ガチャ結果リザルトリスト
	/// <summary>
	/// One hidden frame per card; it serves as the position and size reference for the NEW icon and
	/// the prize image.
	/// </summary>
	public List<GameObject>	listRateRrame		{get;	private set;}					//!< レア度のフレームリスト
	/// <summary>
	/// One hidden NEW icon per card, drawn at three quarters of its own size on the frame's
	/// top-left corner.
	/// </summary>
	public List<GameObject>	listRare			{get;	private set;}					//!< 背景のレア度ｎ

	/// <summary>
	/// Read by InitView: 0 selects background frame 0, any other value frame 1, so setInfo must run
	/// before setActive(true).
	/// </summary>
	public int				gachaShowId;
	public int				gachaRare;
	
	/// <summary>
	/// Receives the icons setObjectEffectImageIcon adds for EventKind.ObjectHarvest.
	/// </summary>
	public List<GameObject>	imgObjEffHavList		{get;	private set;}					//!< 収穫対象物リスト
	/// <summary>
	/// Receives the icons setObjectEffectImageIcon adds for EventKind.ObjectFAH.
	/// </summary>
	public List<GameObject>	imgObjEffHpList			{get;	private set;}					//!< 一定時間後の習慣対象物リスト

	/// <summary>
	/// Hidden unless the last card's right edge lies beyond the band; Update slides it to mirror
	/// the list offset.
	/// </summary>
	public GameObject	scrollBarList				{get;	private set;}					//!< スクロールバー
	/// <summary>
	/// Shown while cards lie beyond the band's left side, once the row has been dragged.
	/// </summary>
	public GameObject	scrollUpMark				{get;	private set;}					//!< スクロール上向きマーク
	/// <summary>
	/// Shown while cards lie beyond the band's right side; setList decides its first state.
	/// </summary>
	public GameObject	scrollDownMark				{get;	private set;}					//!< スクロール下向きマーク

	/// <summary>
	/// True once the pointer has moved during the current press; OnListTap only acts while it is
	/// false.
	/// </summary>
	public bool		isDraged					{get;	private set;}					//!< タッチ移動したか
	/// <summary>
	/// Holds the new x of listParent, or 0 and -scrollBtmTrans when the move is clamped at either
	/// end.
	/// </summary>
	public float	moveY						{get;	private set;}					//!< 移動量

	public float	initPosY					{get;	private set;}					//!< 初期位置
	/// <summary>
	/// Mouse x at the previous drag event; the difference to nowY is the per-event drag delta.
	/// </summary>
	public float	pastY						{get;	private set;}					//!< 過去位置
	/// <summary>
	/// World x of the band's left edge; the first card's left edge may not move to the right of it.
	/// </summary>
	public float	dragLmtTop					{get;	private set;}					//!< スクロール範囲上
	/// <summary>
	/// World x of the band's right edge; the last card's right edge may not move to the left of it.
	/// </summary>
	public float	dragLmtBottom				{get;	private set;}					//!< スクロール範囲下
	/// <summary>
	/// Mouse x at the current drag event.
	/// </summary>
	public float	nowY						{get;	private set;}					//!< 現在位置

	// インスタンスの生成
	public static GachaResult Instantiate( GachaBase parent ) {
		GameObject obj;
		obj = new GameObject( "GachaResult" );
		// Parenting under the manager's GUI makes this object follow the parent's transform and be
		// destroyed with it.
		obj.transform.parent = parent.GUI.transform;
		
		obj.AddComponent<GachaResult>();
		
		GachaResult ret;
		ret = obj.GetComponent<GachaResult>();
		// Init deactivates the object, so nothing is drawn and Update does not run until
		// setActive(true) is called.
		ret.Init( parent );

		return ret;
	}
	
	// 初期化
	public void Init( GachaBase parent ) {
		
		// Update only runs its body for Scene.Update, so this assignment is what enables
		// scrolling.
		scene				= Scene.Update;
		parentBase			= parent;
		// Multiplies the current value, so calling Init a second time would scale the width by the
		// screen width again.
		scrollBGWidth 		*= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight 		*= AppFunc.Instance().getGameData().m_screenRect.height;
		
		//スクロールのBG
		scrollBGs			= new List<GameObject>();
		// createMaterial(1f) builds the material used for the scroll background panel; it is kept
		// across rebuilds.
		matScrollBG			= CommonFunc.Instance().createMaterial(1f);
		
		// リスト管理で使用するもの

		listBase			= new List<GameObject>();
		
		// The card lists are created once here; setList hands each of them to parenrCancelArray
		// before refilling.
		listImg				= new List<GameObject>();
		listName			= new List<GameObject>();
		listExplain			= new List<GameObject>();
		listBtn				= new List<GameObject>();
		
		listSenseTitle		= new List<GameObject>();
		listSense			= new List<GameObject>();
		listRateRrame		= new List<GameObject>();
		listRare			= new List<GameObject>();
		imgObjEffHavList	= new List<GameObject> ();
		imgObjEffHpList		= new List<GameObject> ();
		
		// Starts empty, so a setList call before setInfo builds no cards and leaves the scroll
		// marks and bar hidden.
		resutlInfoList		= new List<GachaResultInfo>();
		
		scrollBarInitPos	= new Vector3();
		
		// Stays hidden until setActive(true), which also builds the GUI through InitView.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs when Unity destroys the component and releases the atlas and both materials before the
	/// common teardown in setActive(false).
	/// </summary>
	public void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	// 表示切替
	public void setActive( bool isActive ) {
		// Activation comes first so that the objects InitView creates live under an active parent.
		gameObject.SetActive( isActive );
		// Teardown destroys the atlas, both materials and the whole GUI tree, including every card
		// under listParent; the next setActive(true) rebuilds all of them, so nothing built here
		// outlives a hide.
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(GUI);
			// Both branches call shortMenuActive(false, false), so the short menu is off whether
			// this screen opens or closes.
			parentBase.shortMenu.shortMenuActive (false, false);
		} else {
			// InitView builds only the frame and buttons; the cards appear only once setList runs.
			InitView();
			// Resources.UnloadUnusedAssets releases assets no longer referenced, such as the
			// source textures dropped after packing.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive (false, false);
		}
	}
	
	// GUI初期化
	public void InitView() {
		// Sets the navigation kind to Gacha before anything is built.
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Gacha;
		AppGameData gData	= AppFunc.Instance().getGameData();
		AppUserData uData 	= AppFunc.Instance().getUserData();
		
		// One delegate object serves every text label created in InitView; its callbacks are never
		// assigned.
		OnMouseDelegate<GUI3DTextBase>			mdText;
		mdText	= new OnMouseDelegate<GUI3DTextBase>();
		
		// Its callbacks are reassigned before each button's Instantiate call so each button is
		// created with its own handler, and all are set to null at the end of InitView.
		OnMouseDelegate<GUI3DTextureBase>		mdTexture;
		mdTexture	= new OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3	vePos;
		vePos	= new Vector3( 0, 0, 0 );
		
		// Root of everything InitView builds; setActive(false) destroys this object and with it
		// every child.
		GUI	= new GameObject( "GUI" );
		GUI.transform.parent	= this.transform;
		
		// Every card part is parented here, so scrolling moves the whole row by changing this
		// transform's local x.
		listParent	= new GameObject("list");
		listParent.transform.parent	= GUI.transform;
		
		parentScrollBG			= new GameObject("parentScrollBG");
		parentScrollBG.transform.parent	= GUI.transform;
		// Overrides the width computed in Init with the full screen width, so the scroll band
		// spans the screen.
		scrollBGWidth 			= gData.m_screenRect.width;
		
		// Each showing starts in the receive flow until OnSale switches it.
		saleSelect 				= SaleSelect.None;					
		
		//スクロールのBG
		float		dx;				//< x
		float		dy;				//< y
		initCreateFlag = false;
		// Atlas source list. Each texIndex array below selects entries from it by position, so
		// inserting or removing a path shifts every later slot.
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_028"				//!< 背景
			,"Image/null"								//!< プロフィールの外枠
			,"Image/GUI/Parts/parts_002"				//!< ヘッダー最上部パーツ
			,"Image/GUI/Parts/parts_003"				//!< ヘッダー最上部パーツ footer用
			,"Image/GUI/Button/button_096_0"			//!< フッターメニューバー 他民家エリア		非アクティブ
			,"Image/GUI/Button/button_096_1"			//!< フッターメニューバー他民家エリア			アクティブ
			,"Image/GUI/Button/button_168_0"			//!< フッターメニューバー 道具箱			非アクティブ
			,"Image/GUI/Button/button_168_1"			//!< フッターメニューバー 道具箱			アクティブ
			,"Image/GUI/Item/item_007"					//!< 背景レアリティ 0
			,"Image/null"								//!< 背景レアリティ 1
			,"Image/null"								//!< 背景レアリティ 2
			,"Image/GUI/Button/button_184_0"			//!< 景品へ戻る ボタン		非アクティブ
			,"Image/GUI/Button/button_184_1"			//!< 景品へ戻る ボタン		アクティブ
			,"Image/GUI/Item/scrollMark"				//!< 下向きマーク
			,"Image/GUI/Parts/parts_063_0"				//!< レア度フレーム０
			,"Image/GUI/Parts/parts_063_1"				//!< レア度フレーム１
			,"Image/GUI/Parts/parts_063_2"				//!< レア度フレーム２
			,"Image/GUI/Parts/parts_063_3"				//!< レア度フレーム３
			,"Image/GUI/Window/window_028"				//!< 背景
			,"Image/GUI/Button/button_181_0"			//!< ガチャを引くボタン 		非アクティブ
			,"Image/GUI/Button/button_181_1"			//!< ガチャを引くボタン 		アクティブ
			,"Image/GUI/Button/button_241_0"			//!< ガチャる 		非アクティブ
			,"Image/GUI/Button/button_241_1"			//!< ガチャる 		アクティブ
			,"Image/GUI/Button/button_240_0"			//!< 景品を受け取る 		非アクティブ
			,"Image/GUI/Button/button_240_1"			//!< 景品を受け取る 		アクティブ
			,"Image/GUI/Parts/parts_135_3"				//!< パーツ集 740×156 装飾の背景3
			,"Image/GUI/Parts/parts_135_2"				//!< パーツ集 740×156 装飾の背景2
			,"Image/GUI/Parts/parts_135_1"				//!< パーツ集 740×156 装飾の背景1
			,"Image/GUI/Parts/parts_135_0"				//!< パーツ集 740×156 装飾の背景0
			,"Image/GUI/Icon/icon_028_3"				//!< 大 NEW パーツ 3
			,"Image/GUI/Icon/icon_028_2"				//!< 大 NEW パーツ 2
			,"Image/GUI/Icon/icon_028_1"				//!< 大 NEW パーツ 1
			,"Image/GUI/Icon/icon_028_0"				//!< 大 NEW パーツ 0
			,"Image/GUI/Button/button_up_001_0"			//!< アイテムリストへ戻る 		アクティブ
			,"Image/GUI/Button/button_stat_000_0"		//!< アスタリスク②		アクティブ
			};
		
		// Each path is loaded from a Resources folder and cast to Texture2D.
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		// PackTextures resizes this empty texture to hold every source with 1 pixel padding, up to
		// 4096 pixels per side, and returns one UV rect per source in the same order.
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		// The shader is looked up by name through Shader.Find, so it has to be included in the
		// build.
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		// The source textures are no longer needed once their pixels are in texMain; dropping the
		// references lets the later UnloadUnusedAssets free them.
		for (int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = null;
		}
		System.GC.Collect();
		Rect[] re = new Rect[2];
		// Slots 0 and 18 both load the same path, window_028.
		int[] texIndex = new int[] {
			 0	//			背景
			,18	//			スクロール背景
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		// The background sits at z 10, behind every other object built here, which are placed by
		// small negative z offsets.
		background = GUI3DTextureBase.Instantiate(	 0															
								, new Vector3(0f, 0f, 10f)													
								, re																			
								, textureImagePaths[texIndex[0]]												
								, baseMaterial																
								, gData.m_ScaleGUI															
								, mdTexture																	
								, GUIDefine.GUIAnchor.MiddleCenter											
								, false);																		
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		background.layer	= 2;
		background.transform.parent	= GUI.transform;
		// Chooses between the two background frames by the display id given to setInfo.
		if(gachaShowId == 0){
			background.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		else{
			background.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		// From here on baseMaterial is the shared material of the background's renderer; later
		// Instantiate calls receive it and setActive(false) destroys it.
		baseMaterial						= background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		AppTextureData textureData	= AppFunc.Instance().getTextureData();
		
		// Builds the scroll panel from the "parts_064" texture data, sized scrollBGWidth by
		// scrollBGHeight, and puts its pieces into scrollBGs under parentScrollBG.
		CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_064"]
				, textureData.scrollTexture["parts_064"]
				, scrollBGWidth
				, scrollBGHeight
				, 0
				, scrollBGs
				, parentScrollBG
				, gData.m_ScaleGUI
				, matScrollBG
				, FilterMode.Point
				, true
				, mdTexture);
		// The panel is centred on the background and takes its horizontal scale, while its height
		// comes from scrollBGHeight.
		parentScrollBG.transform.position	= background.transform.position;
		parentScrollBG.transform.localScale	= new Vector3(background.transform.localScale.x, scrollBGHeight, 1f);
		string	nullStr;
		nullStr	= "";
		// Created with an empty string and a null material only so that a generated text material
		// can be taken from it.
		nullObj			= GUI3DTextBase.Instantiate(0										// int index
								, nullStr										// string str
								, vePos											// Vector3 pos_0
								, TextAnchor.MiddleCenter						// TextAnchor anchor
								, TextAlignment.Center								// TextAlignment alignment
								, 10										// int fontSize
								, Color.black									// Color col, 
								, mdText										// OnMouseDelegate mdMove
								, null);
		nullObj.transform.position	= parentScrollBG.transform.position;
		nullObj.layer	= 2;
		nullObj.transform.parent	= GUI.transform;
		// All card labels built by setList receive this material, so they share one text material.
		baseTextMaterial						= nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//上マーク
		re = new Rect[1];
		texIndex = new int[] {
			 2		//		上向きマーク
		};	
		// The up mark uses atlas slot 2.
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		scrollUpMark		= GUI3DTextureBase.Instantiate(0								// int index
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchor
							, false);
		scrollUpMark.transform.position	= new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Puts the mark's centre half its own width inside the band's left edge: for a 1080 band
		// and a 60-wide mark, dx = -540 + 30 = -510.
		dx					= -scrollBGWidth * 0.5f + scrollUpMark.transform.localScale.x / 2;
		dy					= 0f;
		// The -0.0005 z step places the mark in front of the scroll panel.
		scrollUpMark.transform.Translate(dx, dy, -0.0005f);
		scrollUpMark.transform.parent	= GUI.transform;
		// Stays hidden until a drag reveals cards beyond the band's left side.
		scrollUpMark.SetActive(false);
		//下マーク
		re = new Rect[1];
		texIndex = new int[] {
			 3		//		下向きマーク
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		scrollDownMark		= GUI3DTextureBase.Instantiate(0								// int index
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchor
							, false);
		scrollDownMark.transform.position	= new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Mirror of the up mark: its centre sits half its width inside the band's right edge.
		dx					= scrollBGWidth * 0.5f - scrollDownMark.transform.localScale.x / 2;
		dy					= 0f;
		scrollDownMark.transform.Translate(dx, dy, -0.0005f);
		scrollDownMark.transform.parent	= GUI.transform;
		// setList decides whether this mark starts shown.
		scrollDownMark.SetActive(false);
		//スクロールバー
		re = new Rect[1];
		texIndex = new int[] {
			 13		//		スクロールバー
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		scrollBarList		= GUI3DTextureBase.Instantiate(0								// int index
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchor
							, false);
		scrollBarList.transform.position	= new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// Moves the bar to the bottom-left corner of the band.
		scrollBarList.transform.Translate(-scrollBGWidth / 2, -scrollBGHeight / 2, -0.0005f);
		dx					= 0f;
		dy					= 0f;
		scrollBarList.transform.Translate(dx, dy, 0f);
		scrollBarList.transform.parent	= GUI.transform;
		scrollBarList.layer	= 2;
		scrollBarList.SetActive(false);
		// Recorded after placement, so Update offsets the bar from this corner.
		scrollBarInitPos	= scrollBarList.transform.position;
		
		// Every button built below gets press feedback: frame 1 while pressed, frame 0 on release
		// or exit.
		mdTexture.onDown	= OnBtnDown;
		mdTexture.onUp		= OnBtnUp;
		mdTexture.onExit	= OnBtnExit;
		
		// Only the up-as-button handler changes from one button to the next, so each button must
		// be instantiated right after its handler is assigned.
		mdTexture.onUpAsButton	= OnFarm;
		re = new Rect[2];
		texIndex = new int[] {
			 4		//		フッターナビ 
			,5		//		フッターナビ
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		backBtn				= GUI3DTextureBase.Instantiate(0								// int index,
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchorGUIDefine
							, false);																	// bool isCollider
		// Starts from the point setGUI3DPosition returns for (1, 1) at the background's depth,
		// then steps back half the button's size so the whole button fits inside that corner.
		backBtn.transform.position	= CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, background.transform.position.z));
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
		backBtn.transform.parent	= GUI.transform;
		// Built but not shown by this code.
		backBtn.SetActive(false);
		
		mdTexture.onUpAsButton	= OnGacha;
		re = new Rect[2];
		texIndex = new int[] {
			 11		//		ガチャるボタン
			,12		//		ガチャるボタン
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		gachaBtn			= GUI3DTextureBase.Instantiate(0								// int index,
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchorGUIDefine
							, false);																	// bool isCollider
		gachaBtn.transform.position	= background.transform.position;
		// Replaces the position set just above; the offset uses backBtn's size, so gachaBtn sits
		// where backBtn does.
		gachaBtn.transform.position	= CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, background.transform.position.z));
		gachaBtn.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
		gachaBtn.transform.parent	= GUI.transform;
		
		mdTexture.onUpAsButton	= OnGoldShop;
		re = new Rect[2];
		texIndex = new int[] {
			 6		//		他の民家へいくボタン
			,7		//		他の民家へいくボタン
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		goldShopBtn			= GUI3DTextureBase.Instantiate(0								// int index,
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchorGUIDefine
							, false);
		goldShopBtn.transform.position	= gachaBtn.transform.position;
		// Takes backBtn's width and height, then moves one full width to the left of gachaBtn.
		goldShopBtn.transform.localScale	= new Vector3(backBtn.transform.localScale.x, backBtn.transform.localScale.y, goldShopBtn.transform.localScale.z);
		goldShopBtn.transform.Translate(-goldShopBtn.transform.localScale.x, 0f, 0);
		goldShopBtn.transform.parent	= GUI.transform;
		goldShopBtn.SetActive(false);
		
		mdTexture.onUpAsButton	= OnOneMore;
		re = new Rect[2];
		texIndex = new int[] {
			 19		//		もう一回引くボタン
			,20		//		もう一回引くボタン
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		oneMoreBtn			= GUI3DTextureBase.Instantiate(0								// int index,
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchorGUIDefine
							, false);
		oneMoreBtn.transform.position	= gachaBtn.transform.position;
		// dx puts the two buttons edge to edge and dy levels their top edges; with gachaBtn 200 by
		// 100 and oneMoreBtn 300 by 80, dx = -100 - 150 = -250 and dy = 50 - 40 = 10.
		dx					= -gachaBtn.transform.localScale.x / 2 - oneMoreBtn.transform.localScale.x / 2;
		dy					= gachaBtn.transform.localScale.y / 2 - oneMoreBtn.transform.localScale.y / 2;
		oneMoreBtn.transform.Translate(dx, dy, 0);
		oneMoreBtn.transform.parent	= GUI.transform;
		
		mdTexture.onUpAsButton	= OnReceive;
		re = new Rect[2];
		texIndex = new int[] {
			 21		//		受け取るボタン
			,22		//		受け取るボタン
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		receiveBtn			= GUI3DTextureBase.Instantiate(0								// int index,
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchorGUIDefine
							, false);
		receiveBtn.transform.position	= oneMoreBtn.transform.position;
		// Same chaining as oneMoreBtn: edge to edge on its left, tops level.
		dx					= -oneMoreBtn.transform.localScale.x / 2 - receiveBtn.transform.localScale.x / 2;
		dy					= oneMoreBtn.transform.localScale.y / 2 - receiveBtn.transform.localScale.y / 2;
		receiveBtn.transform.Translate(dx, dy, 0);
		receiveBtn.transform.parent	= GUI.transform;
		
		mdTexture.onUpAsButton	= OnSale;
		re = new Rect[2];
		texIndex = new int[] {
			 23		//		売却するボタン
			,24		//		売却するボタン
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		saleBtn				= GUI3DTextureBase.Instantiate(0								// int index,
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchorGUIDefine
							, false);
		
		saleBtn.transform.position	= receiveBtn.transform.position;
		// Continues the chain to the left of receiveBtn.
		dx					= -receiveBtn.transform.localScale.x / 2 - saleBtn.transform.localScale.x / 2;
		dy					= receiveBtn.transform.localScale.y / 2 - saleBtn.transform.localScale.y / 2;
		saleBtn.transform.Translate(dx, dy, 0);
		saleBtn.transform.parent	= GUI.transform;
		
		//一時制御用
		re = new Rect[2];
		texIndex = new int[] {
			 23		//		売却するボタン
			,24		//		売却するボタン
		};	
		re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
		tempBtn				= GUI3DTextureBase.Instantiate(0								// int index,
							, vePos												// Vector3 pos_0
							, re												// Rect[] re
							, textureImagePaths[texIndex[0]]					// string explain
							, baseMaterial									// Material base
							, gData.m_ScaleGUI								// float scale
							, mdTexture										// OnMouseDelegate mdMove
							, GUIAnchor.MiddleCenter						// GUIAnchor anchorGUIDefine
							, false);
		tempBtn.transform.position	= receiveBtn.transform.position;
		tempBtn.transform.parent	= GUI.transform;
		// With the renderer and collider off, the player cannot see or touch it; only code calls
		// its handler.
		tempBtn.renderer.enabled			= false;
		tempBtn.GetComponent<MeshCollider>().enabled	= false;
		// Clearing the shared delegate after the last button leaves it empty for any later reuse.
		mdTexture.onDown		= null;
		mdTexture.onUp			= null;
		mdTexture.onExit		= null;
		mdTexture.onUpAsButton	= null;
	}
	
	/// <summary>
	/// 景品リザルトリスト.
	/// </summary>
	/// <param name="results">Results.</param>
	public void setInfo(List<GachaResultInfo> results, int showId, int rare){
		resutlInfoList			= results;
		gachaShowId = showId;
		gachaRare = rare;
	}	
	
	
	/// <summary>
	/// Rebuilds every card from resutlInfoList under listParent and then decides which scroll marks
	/// and bar to show; listParent must exist, so InitView has to have run.
	/// </summary>
	public void setList()
	{
		// The indicator is switched off again at the end of this method.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData gData		= AppFunc.Instance().getGameData();
		
		OnMouseDelegate<GUI3DTextBase>			mdText;
		mdText	= new OnMouseDelegate<GUI3DTextBase>();
		
		OnMouseDelegate<GUI3DTextureBase>			mdTexture;
		mdTexture	= new OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3	vePos;			//< 座標
		vePos	= new Vector3( 0, 0, 0 );

		GameObject	obj;		//< 追加するオブジェクト
		float		dx;			//< x
		float		dy;			//< y

		int	posIdx	= 0;				//< 表示位置

		string	name			= "";		//< Name
		string	explain			= "";		//< Explain
		float	aspect;						//< 縦横比
		string	sense			= "";		//< センス値
		
		//背景をスクロールしてた場合は止める
		impact = 0f;
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		//リストに入ってるもの全消し
		CommonFunc.Instance().parenrCancelArray(listBase);
		// Each list is handed to parenrCancelArray before refilling; the index lookups below, such
		// as listBase[i] and listImg[i], only match the i-th result if the lists are empty at this
		// point.
		CommonFunc.Instance().parenrCancelArray(listImg);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listExplain);
		CommonFunc.Instance().parenrCancelArray(listBtn);
		CommonFunc.Instance().parenrCancelArray(listSenseTitle);
		CommonFunc.Instance().parenrCancelArray(listSense);
		CommonFunc.Instance().parenrCancelArray(listRateRrame);
		CommonFunc.Instance().parenrCancelArray(listRare);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHavList);
		CommonFunc.Instance().parenrCancelArray(imgObjEffHpList);
		
		// Resets any scroll offset, so a rebuilt list starts at its first card.
		listParent.transform.position			= new Vector3(0, 0, 0);
		listParent.transform.localPosition		= new Vector3(0, 0, 0);
		// Every card part starts just in front of the scroll panel and moves forward from there in
		// small z steps.
		vePos		= new Vector3(0, 0, parentScrollBG.transform.position.z - 0.0001f);
		
		// One result gets a single centred card without drag handlers; several results take the
		// scrolling row branch below.
		if(resutlInfoList.Count == 1){
			int a = 0;
			GachaResultInfo	resultInfo	= resutlInfoList[a];	
			//＜＜＜背景実体化
			Rect[] re = new Rect[4];
			// Slots 14 to 17 are the card backgrounds for rarities 0 to 3.
			int[] texIndex = new int[] {
				 14		//		背景	レア度0
				,15		//		背景	レア度1
				,16		//		背景	レア度2
				,17		//		背景	レア度3
			};	
			re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
			obj	= GUI3DTextureBase.Instantiate(0											// int index
										, vePos													// Vector3 pos_0
										, re													// Rect[] re
										, textureImagePaths[texIndex[0]]						// string explain
										, baseMaterial											// Material baseMaterial
										, gData.m_ScaleGUI										// float scale
										, mdTexture												// OnMouseDelegate mdMove
										, GUIDefine.GUIAnchor.MiddleCenter						// GUIAnchor anchor
										, false);																// bool isCollider
			// The single card is centred on the scroll panel.
			obj.transform.position		= parentScrollBG.transform.position;
			dx							= 0f;
			dy							= 0f;
			obj.transform.Translate(dx, dy, -0.0001f);
			obj.transform.parent			= listParent.transform;
			
			// Rarity 0 to 3 is passed straight to ChangeTexture; any other value leaves the frame
			// Instantiate chose.
			switch(resultInfo.rarity){
			case 0:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
			case 1:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);	break;
			case 2:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2);	break;
			case 3:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(3);	break;
			}
			
			listBase.Add(obj);
			// Clears the drag callbacks so no part built after the background reacts to dragging.
			mdTexture.onDown	= null;
			mdTexture.onDrag	= null;
			mdTexture.onUp		= null;
			
			//＜＜＜レア度フレームの実態化
			re = new Rect[4];
			texIndex = new int[] {
				 25		//!< レア度フレーム0
				,26		//!< レア度フレーム1
				,27		//!< レア度フレーム2
				,28		//!< レア度フレーム3
			};	
			re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
			obj	= GUI3DTextureBase.Instantiate(0											// int index
										, vePos													// Vector3 pos_0
										, re													// Rect[] re
										, textureImagePaths[texIndex[0]]						// string explain
										, baseMaterial											// Material base
										, gData.m_ScaleGUI										// float scale
										, mdTexture												// OnMouseDelegate mdMove
										, GUIDefine.GUIAnchor.MiddleCenter						// GUIAnchor anchor
										, false);																// bool isCollider
			// The frame starts at the card's bottom-left corner so the offsets below are measured
			// from there.
			obj.transform.position		= listBase[a].transform.position;
			obj.transform.Translate(-listBase[a].transform.localScale.x / 2, -listBase[a].transform.localScale.y / 2, -0.0001f);
			// Scales the frame so its width is 45% of the card's: for a 600-wide card and a
			// 200-wide frame, aspect = 600 * 0.45 / 200 = 1.35, giving 270.
			aspect = listBase[a].transform.localScale.x * 0.45f / obj.transform.localScale.x;
			obj.transform.localScale	= new Vector3(obj.transform.localScale.x * aspect, obj.transform.localScale.y * aspect, 1f);
			dx							= listBase[a].transform.localScale.x * 0.5f;						// 半分ずらす　横
			// Centres the frame horizontally and puts its top at 90% of the card's height: a
			// 270-high frame on a 300-high card gives dy = 270 - 135 = 135 from the bottom edge,
			// so its top is at 270.
			dy							= listBase[a].transform.localScale.y * 0.9f - obj.transform.localScale.y / 2;	// 半分ずらす　縦
			obj.transform.Translate(dx, dy, 0);
			obj.layer					= 2;
			obj.transform.parent			= listParent.transform;
			
			switch(resultInfo.rarity){
				case 0:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
				case 1:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);	break;
				case 2:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2);	break;
				case 3:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(3);	break;
				default:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
			}
			// The frame stays hidden; it still serves as the reference for the NEW icon and the
			// image below.
			obj.SetActive(false);
			listRateRrame.Add(obj);
			
			//＜＜＜レア度フレーム（NEW）の実態化
			re = new Rect[4];
			texIndex = new int[] {
				 29		//!< レア度フレーム0
				,30		//!< レア度フレーム1
				,31		//!< レア度フレーム2
				,32		//!< レア度フレーム3
			};	
			re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
			obj	= GUI3DTextureBase.Instantiate(0											// int index
										, vePos													// Vector3 pos_0
										, re													// Rect[] re
										, textureImagePaths[texIndex[0]]						// string explain
										, baseMaterial											// Material base
										, gData.m_ScaleGUI										// float scale
										, mdTexture												// OnMouseDelegate mdMove
										, GUIDefine.GUIAnchor.MiddleCenter						// GUIAnchor anchor
										, false);																// bool isCollider
			// The NEW icon is shrunk to 75% and moved onto the frame's top-left corner.
			obj.transform.position	= listRateRrame[listRateRrame.Count - 1].transform.position;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * 0.75f, obj.transform.localScale.y * 0.75f, obj.transform.localScale.z);
			dx							= -listRateRrame[listRateRrame.Count - 1].transform.localScale.x / 2;						// 半分ずらす　横
			dy							= listRateRrame[listRateRrame.Count - 1].transform.localScale.y / 2;	// 半分ずらす　縦
			obj.transform.Translate(dx, dy, -0.0001f);
			obj.layer					= 2;
			obj.transform.parent			= listParent.transform;
			switch(resultInfo.rarity){
				case 0:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
				case 1:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);	break;
				case 2:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2);	break;
				case 3:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(3);	break;
				default:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
			}
			// Hidden like the frame; only its placement is prepared here.
			obj.SetActive(false);
			listRare.Add(obj);
			
			//＜＜＜中の実態化
			re = new Rect[1];
			// Slot 8 is a placeholder that setItemImageTexture replaces with the prize image
			// below.
			texIndex = new int[] {
				 8	//		背景		レア度0
			};	
			re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
			obj	= GUI3DTextureBase.Instantiate(a											// int index
										, vePos													// Vector3 pos_0
										, re													// Rect[] re
										, textureImagePaths[texIndex[0]]						// string explain
										, baseMaterial											// Material base
										, gData.m_ScaleGUI										// float scale
										, mdTexture												// OnMouseDelegate mdMove
										, GUIDefine.GUIAnchor.MiddleCenter						// GUIAnchor anchor
										, false);																// bool isCollider
			// The image copies the hidden frame's position and size, so it fills the frame's area.
			obj.transform.position	= listRateRrame[listRateRrame.Count - 1].transform.position;
			obj.transform.localScale = listRateRrame[listRateRrame.Count - 1].transform.localScale;
			// The tiny positive z step puts the image just behind the frame.
			obj.transform.Translate(0, 0, 0.00001f);
			obj.transform.parent			= listParent.transform;
			obj.layer					= 2;
			listImg.Add(obj);

			//＜＜＜名称・説明の実態化
			name	= "";
			explain	= "";
			string cropKind		= "";		//< 作物の名称
			string numValue		= "";		//< 数値設定
			//景品名
			cropKind	= CommonFunc.Instance().getItemName(resultInfo.itemKind, resultInfo.itemId);
			numValue	= CommonFunc.Instance().getItemNum(resultInfo.itemKind, resultInfo.num);
			// Kinds with no case here keep empty name and explain strings, so their card shows no
			// label.
			switch(resultInfo.itemKind){
				case ItemKind.Crop:
				{
					AppCrop	appCrop	= gData.getCropData( resultInfo.itemId );
					name		= cropKind + "のタネ" + "\n" + numValue;
					explain		= appCrop.explanation;
				}	break;
				case ItemKind.CropB:
				{
					AppCrop	appCrop	= gData.getCropData( resultInfo.itemId );
					name		= cropKind + " B" + "\n" + numValue;
					explain	= appCrop.explanation;
				}	break;
				case ItemKind.CropA:
				{
					AppCrop	appCrop	= gData.getCropData( resultInfo.itemId );
					name		= cropKind + " A" + "\n" + numValue;
					explain	= appCrop.explanation;
				}	break;
				case ItemKind.CropS:
				{
					AppCrop	appCrop	= gData.getCropData( resultInfo.itemId );
					name		= cropKind + " S" + "\n" + numValue;
					explain	= appCrop.explanation;
				}	break;
				case ItemKind.Object:{
					AppObject	appObject	= gData.getObjectData( resultInfo.itemId );
					name		= cropKind + "\n" + numValue;
					explain		= appObject.explanation;					
				}	break;
				case ItemKind.Avatar:{
					AppAvatar	appObject	= gData.getAvatarData( resultInfo.itemId );
					name		= cropKind + "\n" + numValue;
					explain		= appObject.explanation;					
				}	break;
				case ItemKind.Item:{
					AppItem	appItem	= gData.getItemData( resultInfo.itemId );
					name		= cropKind + "\n" + numValue;
					explain		= appItem.explanation;
				}	break;
				case ItemKind.Gold:{
					name		= numValue;
					explain		= "";
				}	break;
				case ItemKind.Money:{
					name		= numValue;
					explain		= "";
				}	break;
				case ItemKind.PaidDiamond:{
					name		= numValue;
					explain		= "";
				}	break;
				case ItemKind.GachaTicket:{
					AppGacha	appGacha	= gData.getGachaData( resultInfo.itemId );
					name		= cropKind + "\n" + numValue;
					explain		= "";
				}	break;
				case ItemKind.ItemSet:{					
					name		=  cropKind + "\n" + numValue;
					explain		= "";
					
				}	break;
				case ItemKind.Gold_Chip:{
					name		= cropKind + "\n" + numValue;
					explain		= "";
				}	break;
			}
			
			//< イメージ画像
			listImg[a].GetComponent<GUI3DTextureBase>().setItemImageTexture( ""
				, resultInfo.itemKind
				, resultInfo.itemId
				, TextureSizeKind.S
				, 0);
			
			//名前
			int fontSize;		//< フォントサイズ
			// The name is anchored upper centre at the card's horizontal middle, 35% up from its
			// bottom edge.
			fontSize			= 40;
			obj					= GUI3DTextBase.Instantiate(0											// int index,
								, name												// string str
								, vePos												// Vector3 pos_0	
								, TextAnchor.UpperCenter							// TextAnchor anchor
								, TextAlignment.Center									// TextAlignment alignment
								, fontSize											// int fontSize
								, Color.black										// Color col, 
								, mdText											// OnMouseDelegate mdMove
								,baseTextMaterial);
			obj.transform.position	= listBase[a].transform.position;
			obj.transform.Translate(-listBase[a].transform.localScale.x / 2, -listBase[a].transform.localScale.y / 2, 0);
			dx						= listBase[a].transform.localScale.x * 0.5f;						// 半分ずらす　横
			dy						= listBase[a].transform.localScale.y * 0.35f;	// 半分ずらす　縦
			obj.transform.Translate(dx, dy, -0.0001f);
			obj.layer				= 2;
			obj.transform.parent	= listParent.transform;
			listName.Add(obj);
			//説明
			fontSize				= 38;
			obj						= GUI3DTextBase.Instantiate(0											// int index,
									, explain											// string str
									, vePos												// Vector3 pos_0
									, TextAnchor.MiddleLeft							// TextAnchor anchor
									, TextAlignment.Left								// TextAlignment alignment
									, fontSize											// int fontSize
									, Color.black										// Color col, 
									, mdText											// OnMouseDelegate mdMove
									,baseTextMaterial);
			obj.transform.position	= listBase[a].transform.position;
			obj.transform.Translate(-listBase[a].transform.localScale.x / 2, -listBase[a].transform.localScale.y / 2, 0);

			dx						= listBase[a].transform.localScale.x * 0.2287f;
			dy						= listBase[a].transform.localScale.y * 0.3089f;
			obj.transform.Translate(dx, dy, -0.0001f);

			obj.layer				= 2;
			obj.transform.parent	= listParent.transform;
			obj.SetActive(false);
			listExplain.Add(obj);
			//センス値
			fontSize				= 46;
			sense					= "";
			if(resultInfo.itemKind == ItemKind.Avatar){
				sense					= "センス値";
			}
			obj						= GUI3DTextBase.Instantiate(0											// int index,
									, sense												// string str
									, vePos												// Vector3 pos_0
									, TextAnchor.MiddleRight							// TextAnchor anchor
									, TextAlignment.Right								// TextAlignment alignment
									, fontSize											// int fontSize
									, Color.black										// Color col, 
									, mdText											// OnMouseDelegate mdMove
									,baseTextMaterial);
			obj.transform.position	= listBase[a].transform.position;
			obj.transform.Translate(-listBase[a].transform.localScale.x / 2, -listBase[a].transform.localScale.y / 2, 0);
			dx						= listBase[a].transform.localScale.x * 0.45f;						// 半分ずらす　横
			dy						= listBase[a].transform.localScale.y * 0.18f;	// 半分ずらす　縦
			obj.transform.Translate(dx, dy, -0.0001f);
			obj.layer				= 2;
			obj.transform.parent	= listParent.transform;
			obj.SetActive(false);
			listSenseTitle.Add(obj);
			
			//センス値（実態）
			int senseValue			= 0;
			fontSize				= 46;
			sense					= "";
			if(resultInfo.itemKind == ItemKind.Avatar){
				senseValue				= AppFunc.Instance().getGameData().getAvatarData(resultInfo.itemId).atr;
				sense					= senseValue.ToString();
			}
			obj						= GUI3DTextBase.Instantiate(0											// int index,
									, sense												// string str
									, vePos												// Vector3 pos_0
									, TextAnchor.MiddleLeft							// TextAnchor anchor
									, TextAlignment.Left								// TextAlignment alignment
									, fontSize											// int fontSize
									, Color.black										// Color col, 
									, mdText											// OnMouseDelegate mdMove
									,baseTextMaterial);
			obj.transform.position	= listBase[a].transform.position;
			obj.transform.Translate(-listBase[a].transform.localScale.x / 2, -listBase[a].transform.localScale.y / 2, 0);
			dx						= listBase[a].transform.localScale.x * 0.55f;						// 半分ずらす　横
			dy						= listBase[a].transform.localScale.y * 0.18f;	// 半分ずらす　縦
			obj.transform.Translate(dx, dy, -0.0001f);
			obj.layer				= 2;
			obj.transform.parent	= listParent.transform;
			obj.SetActive(false);
			listSense.Add(obj);		
			
			//オブジェクト収穫対象の場合、ハートとクローバーを表示する
			CommonFunc.Instance().setObjectEffectImageIcon(
				resultInfo.itemId
				,EventKind.ObjectHarvest
				,resultInfo.itemKind
				,obj
				,listImg[a] as GameObject
				,imgObjEffHavList
				,33
				,-0.0001f
				,rectUVs
				,textureImagePaths
				,baseMaterial 
				,mdTexture
				,listParent
				,0);
			
			//オブジェクト一定時間後の思慕対象の場合、ハートとクローバーを表示する
			CommonFunc.Instance().setObjectEffectImageIcon(
				resultInfo.itemId
				,EventKind.ObjectFAH
				,resultInfo.itemKind
				,obj
				,listImg[a] as GameObject
				,imgObjEffHpList
				,34
				,-0.0002f
				,rectUVs
				,textureImagePaths
				,baseMaterial 
				,mdTexture
				,listParent
				,0);
		}else{
			// Cards are placed left to right in result order; posIdx counts placed cards.
			for(int i = 0; i < resutlInfoList.Count; i++){
				GachaResultInfo	resultInfo	= resutlInfoList[i];	
				//背景のアクティブがされないアイテムを振り分ける	

				mdTexture.onDown	= OnListDown;
				mdTexture.onDrag	= OnListDrag;
				mdTexture.onUp		= OnListUp;
				
				//＜＜＜背景実体化
				Rect[] re = new Rect[4];
				int[] texIndex = new int[] {
					 14		//		背景	レア度0
					,15		//		背景	レア度1
					,16		//		背景	レア度2
					,17		//		背景	レア度3
				};	
				re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
				obj	= GUI3DTextureBase.Instantiate(0											// int index
											, vePos													// Vector3 pos_0
											, re													// Rect[] re
											, textureImagePaths[texIndex[0]]						// string explain
											, baseMaterial											// Material baseMaterial
											, gData.m_ScaleGUI										// float scale
											, mdTexture												// OnMouseDelegate mdMove
											, GUIDefine.GUIAnchor.MiddleCenter						// GUIAnchor anchor
											, false);											// bool isCollider
				obj.transform.position		= parentScrollBG.transform.position;
				// First aligns the card's left edge with the band's left edge, then shifts it
				// posIdx card widths right: with a 1080 band and 540-wide cards, centres land at
				// -270, 270, 810 and so on.
				dx							= -scrollBGWidth / 2 + obj.transform.localScale.x / 2;
				dy							= 0f;
				obj.transform.Translate(dx, dy, 0);
				dx							= obj.transform.localScale.x * (posIdx);
				dy							= 0f;
				obj.transform.Translate(dx, dy, -0.0001f);
				obj.transform.parent			= listParent.transform;
				
				switch(resultInfo.rarity){
					case 0:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
					case 1:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);	break;
					case 2:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2);	break;
					case 3:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(3);	break;
				}
				
				listBase.Add(obj);
				mdTexture.onDown	= null;
				mdTexture.onDrag	= null;
				mdTexture.onUp		= null;
				
				//＜＜＜レア度フレームの実態化
				re = new Rect[4];
				texIndex = new int[] {
					 25		//!< レア度フレーム0
					,26		//!< レア度フレーム1
					,27		//!< レア度フレーム2
					,28		//!< レア度フレーム3
				};	
				re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
				obj	= GUI3DTextureBase.Instantiate(0											// int index
											, vePos													// Vector3 pos_0
											, re													// Rect[] re
											, textureImagePaths[texIndex[0]]						// string explain
											, baseMaterial											// Material base
											, gData.m_ScaleGUI										// float scale
											, mdTexture												// OnMouseDelegate mdMove
											, GUIDefine.GUIAnchor.MiddleCenter						// GUIAnchor anchor
											, false);																// bool isCollider
				obj.transform.position		= listBase[i].transform.position;
				obj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, -0.0001f);
				aspect = listBase[i].transform.localScale.x * 0.45f / obj.transform.localScale.x;
				obj.transform.localScale	= new Vector3(obj.transform.localScale.x * aspect, obj.transform.localScale.y * aspect, 1f);
				dx							= listBase[i].transform.localScale.x * 0.5f;						// 半分ずらす　横
				dy							= listBase[i].transform.localScale.y * 0.9f - obj.transform.localScale.y / 2;	// 半分ずらす　縦
				obj.transform.Translate(dx, dy, 0);
				obj.layer					= 2;
				obj.transform.parent			= listParent.transform;
				
				switch(resultInfo.rarity){
					case 0:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
					case 1:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);	break;
					case 2:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2);	break;
					case 3:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(3);	break;
					default:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
				}
				obj.SetActive(false);
				listRateRrame.Add(obj);
				
				//＜＜＜レア度フレーム（NEW）の実態化
				re = new Rect[4];
				texIndex = new int[] {
					 29		//!< レア度フレーム0
					,30		//!< レア度フレーム1
					,31		//!< レア度フレーム2
					,32		//!< レア度フレーム3
				};	
				re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
				obj	= GUI3DTextureBase.Instantiate(0											// int index
											, vePos													// Vector3 pos_0
											, re													// Rect[] re
											, textureImagePaths[texIndex[0]]						// string explain
											, baseMaterial											// Material base
											, gData.m_ScaleGUI										// float scale
											, mdTexture												// OnMouseDelegate mdMove
											, GUIDefine.GUIAnchor.MiddleCenter						// GUIAnchor anchor
											, false);																// bool isCollider
				obj.transform.position	= listRateRrame[listRateRrame.Count - 1].transform.position;
				obj.transform.localScale = new Vector3(obj.transform.localScale.x * 0.75f, obj.transform.localScale.y * 0.75f, obj.transform.localScale.z);
				dx							= -listRateRrame[listRateRrame.Count - 1].transform.localScale.x / 2;						// 半分ずらす　横
				dy							= listRateRrame[listRateRrame.Count - 1].transform.localScale.y / 2;	// 半分ずらす　縦
				obj.transform.Translate(dx, dy, -0.0001f);
				obj.layer					= 2;
				obj.transform.parent			= listParent.transform;
				switch(resultInfo.rarity){
					case 0:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
					case 1:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);	break;
					case 2:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2);	break;
					case 3:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(3);	break;
					default:	obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);	break;
				}
				obj.SetActive(false);
				listRare.Add(obj);
				
				//＜＜＜中の実態化
				re = new Rect[1];
				texIndex = new int[] {
					 8	//		背景		レア度0
				};	
				re = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);	
				obj	= GUI3DTextureBase.Instantiate(i											// int index
											, vePos													// Vector3 pos_0
											, re													// Rect[] re
											, textureImagePaths[texIndex[0]]						// string explain
											, baseMaterial											// Material base
											, gData.m_ScaleGUI										// float scale
											, mdTexture												// OnMouseDelegate mdMove
											, GUIDefine.GUIAnchor.MiddleCenter						// GUIAnchor anchor
											, false);																// bool isCollider
				// As in the single layout, the image copies the hidden frame's position and size.
				obj.transform.position	= listRateRrame[listRateRrame.Count - 1].transform.position;
				obj.transform.localScale = listRateRrame[listRateRrame.Count - 1].transform.localScale;
				obj.transform.Translate(0, 0, 0.00001f);
				obj.transform.parent			= listParent.transform;
				obj.layer					= 2;
				listImg.Add(obj);

				//＜＜＜名称・説明の実態化
				name	= "";
				explain	= "";
				string cropKind		= "";		//< 作物の名称
				string numValue		= "";		//< 数値設定
				//景品名
				cropKind	= CommonFunc.Instance().getItemName(resultInfo.itemKind, resultInfo.itemId);
				numValue	= CommonFunc.Instance().getItemNum(resultInfo.itemKind, resultInfo.num);
				switch(resultInfo.itemKind){
					case ItemKind.Crop:
					{
						AppCrop	appCrop	= gData.getCropData( resultInfo.itemId );
						name		= cropKind + "のタネ" + "\n" + numValue;
						explain		= appCrop.explanation;
					}	break;
					case ItemKind.CropB:
					{
						AppCrop	appCrop	= gData.getCropData( resultInfo.itemId );
						name		= cropKind + " B" + "\n" + numValue;
						explain	= appCrop.explanation;
					}	break;
					case ItemKind.CropA:
					{
						AppCrop	appCrop	= gData.getCropData( resultInfo.itemId );
						name		= cropKind + " A" + "\n" + numValue;
						explain	= appCrop.explanation;
					}	break;
					case ItemKind.CropS:
					{
						AppCrop	appCrop	= gData.getCropData( resultInfo.itemId );
						name		= cropKind + " S" + "\n" + numValue;
						explain	= appCrop.explanation;
					}	break;
					case ItemKind.Object:{
						AppObject	appObject	= gData.getObjectData( resultInfo.itemId );
						name		= cropKind + "\n" + numValue;
						explain		= appObject.explanation;					
					}	break;
					case ItemKind.Avatar:{
						AppAvatar	appObject	= gData.getAvatarData( resultInfo.itemId );
						name		= cropKind + "\n" + numValue;
						explain		= appObject.explanation;					
					}	break;
					case ItemKind.Item:{
						AppItem	appItem	= gData.getItemData( resultInfo.itemId );
						name		= cropKind + "\n" + numValue;
						explain		= appItem.explanation;
					}	break;
					case ItemKind.Gold:{
						name		= numValue;
						explain		= "";
					}	break;
					case ItemKind.Money:{
						name		= numValue;
						explain		= "";
					}	break;
					case ItemKind.PaidDiamond:{
						name		= numValue;
						explain		= "";
					}	break;
					case ItemKind.GachaTicket:{
						AppGacha	appGacha	= gData.getGachaData( resultInfo.itemId );
						name		= cropKind + "\n" + numValue;
						explain		= "";
					}	break;
					case ItemKind.ItemSet:{					
						name		=  cropKind + "\n" + numValue;
						explain		= "";
						
					}	break;
					case ItemKind.Gold_Chip:{
						name		= cropKind + "\n" + numValue;
						explain		= "";
					}	break;
				}
				
				//< イメージ画像
				listImg[i].GetComponent<GUI3DTextureBase>().setItemImageTexture( ""
					, resultInfo.itemKind
					, resultInfo.itemId
					, TextureSizeKind.S
					, 0);
			
				//名前
				int fontSize;		//< フォントサイズ
				fontSize			= 40;
				obj					= GUI3DTextBase.Instantiate(0											// int index,
									, name												// string str
									, vePos												// Vector3 pos_0	
									, TextAnchor.UpperCenter							// TextAnchor anchor
									, TextAlignment.Center									// TextAlignment alignment
									, fontSize											// int fontSize
									, Color.black										// Color col, 
									, mdText											// OnMouseDelegate mdMove
									, baseTextMaterial);
				obj.transform.position	= listBase[i].transform.position;
				obj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
				dx						= listBase[i].transform.localScale.x * 0.5f;						// 半分ずらす　横
				dy						= listBase[i].transform.localScale.y * 0.35f;	// 半分ずらす　縦
				obj.transform.Translate(dx, dy, -0.0001f);
				obj.layer				= 2;
				obj.transform.parent	= listParent.transform;
				listName.Add(obj);
				//説明
				fontSize				= 38;
				obj						= GUI3DTextBase.Instantiate(0											// int index,
										, explain											// string str
										, vePos												// Vector3 pos_0
										, TextAnchor.MiddleLeft							// TextAnchor anchor
										, TextAlignment.Left								// TextAlignment alignment
										, fontSize											// int fontSize
										, Color.black										// Color col, 
										, mdText											// OnMouseDelegate mdMove
										, baseTextMaterial);
				obj.transform.position	= listBase[i].transform.position;
				obj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);

				dx						= listBase[i].transform.localScale.x * 0.2287f;
				// In the row layout the explanation sits at 35.89% of the card height instead of
				// 30.89%.
				dy						= listBase[i].transform.localScale.y * 0.3589f;
				obj.transform.Translate(dx, dy, -0.0001f);

				obj.layer				= 2;
				obj.transform.parent	= listParent.transform;
				obj.SetActive(false);
				listExplain.Add(obj);
				//センス値
				fontSize				= 46;
				// The sense title is set only for avatars, and it is hidden like the rest.
				if(resultInfo.itemKind == ItemKind.Avatar){
					sense					= "センス値";
				}
				obj						= GUI3DTextBase.Instantiate(0											// int index,
										, sense												// string str
										, vePos												// Vector3 pos_0
										, TextAnchor.MiddleRight							// TextAnchor anchor
										, TextAlignment.Right								// TextAlignment alignment
										, fontSize											// int fontSize
										, Color.black										// Color col, 
										, mdText											// OnMouseDelegate mdMove
										, baseTextMaterial);
				obj.transform.position	= listBase[i].transform.position;
				obj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
				dx						= listBase[i].transform.localScale.x * 0.45f;						// 半分ずらす　横
				dy						= listBase[i].transform.localScale.y * 0.18f;	// 半分ずらす　縦
				obj.transform.Translate(dx, dy, -0.0001f);
				obj.layer				= 2;
				obj.transform.parent	= listParent.transform;
				obj.SetActive(false);
				listSenseTitle.Add(obj);
				
				//センス値（実態）
				int senseValue			= 0;
				fontSize				= 46;
				sense					= "";
				if(resultInfo.itemKind == ItemKind.Avatar){
					// The avatar's atr value is read again from the game data for display.
					senseValue				= AppFunc.Instance().getGameData().getAvatarData(resultInfo.itemId).atr;
					sense					= senseValue.ToString();
				}
				obj						= GUI3DTextBase.Instantiate(0											// int index,
										, sense												// string str
										, vePos												// Vector3 pos_0
										, TextAnchor.MiddleLeft							// TextAnchor anchor
										, TextAlignment.Left								// TextAlignment alignment
										, fontSize											// int fontSize
										, Color.black										// Color col, 
										, mdText											// OnMouseDelegate mdMove
										, baseTextMaterial);
				obj.transform.position	= listBase[i].transform.position;
				obj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
				dx						= listBase[i].transform.localScale.x * 0.55f;						// 半分ずらす　横
				dy						= listBase[i].transform.localScale.y * 0.18f;	// 半分ずらす　縦
				obj.transform.Translate(dx, dy, -0.0001f);
				obj.layer				= 2;
				obj.transform.parent	= listParent.transform;
				obj.SetActive(false);
				listSense.Add(obj);		
				
				//オブジェクト収穫対象の場合、ハートとクローバーを表示する
				CommonFunc.Instance().setObjectEffectImageIcon(
					resultInfo.itemId
					,EventKind.ObjectHarvest
					,resultInfo.itemKind
					,obj
					,listImg[i] as GameObject
					,imgObjEffHavList
					,33
					,-0.0001f
					,rectUVs
					,textureImagePaths
					,baseMaterial 
					,mdTexture
					,listParent
					,0);
				
				//オブジェクト一定時間後の思慕対象の場合、ハートとクローバーを表示する
				CommonFunc.Instance().setObjectEffectImageIcon(
					resultInfo.itemId
					,EventKind.ObjectFAH
					,resultInfo.itemKind
					,obj
					,listImg[i] as GameObject
					,imgObjEffHpList
					,34
					,-0.0002f
					,rectUVs
					,textureImagePaths
					,baseMaterial 
					,mdTexture
					,listParent
					,0);

				// Advances the slot so the next card is one card width further right.
				posIdx ++;
			}
		}

		// Uses the first card's width for every card, which matches the row layout where all cards
		// come from the same four frames.
		scrollBtmTrans			= 0f;
		if(listBase.Count > 0 ){
		// With one 540-wide card in a 1080 band this is 540 - 1080 = -540, which the next check
		// clamps to 0, so the list cannot scroll.
		scrollBtmTrans		= listBase[0].transform.localScale.x * listBase.Count - scrollBGWidth;
			if(scrollBtmTrans < 0f ){
			scrollBtmTrans	= 0f;
			}
		}	
		
		//スクロールの制御
		dragLmtTop			= parentScrollBG.transform.position.x - scrollBGWidth / 2;	//!< ドラッグ上限（上）
		dragLmtBottom		= parentScrollBG.transform.position.x + scrollBGWidth / 2;	//!< ドラッグ上限（下）
		// The up mark always starts hidden because a rebuilt list begins at its first card.
		scrollUpMark.SetActive(false);
		if(listBase.Count > 0){
			// The down mark appears only if the last card reaches past the band's right edge by
			// more than 30% of its width.
			if(dragLmtBottom > listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2 - listBase[listBase.Count - 1].transform.localScale.x * 0.3f){
				scrollDownMark.SetActive(false);
			}else{
				scrollDownMark.SetActive(true);
			}
		}else{
			scrollDownMark.SetActive(false);
		}
		scrollBarList.SetActive(false);
		if(listBase.Count > 0){
			// The scroll bar appears when the last card's right edge lies beyond the band at all.
			if(dragLmtBottom < (listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2)){
				scrollBarList.SetActive(true);
			}
		}
		
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Switches off the loading mask together with the indicator once the cards are built.
		AppManager.GetAppManager().loadMaskActive(false);
	}		
	
	//====================================================================================================================
	// 画像の制御
	// タッチ時
	public void OnBtnDown( GUI3DTextureBase gui){
		// Frame 1 is the pressed image of a two-frame button.
		gui.ChangeTexture(1);
	}
	
	//--------------------------------------------------------------------------------------------------------------------
	// 非タッチ時
	public void OnBtnUp( GUI3DTextureBase gui){
		// Frame 0 is the normal image.
		gui.ChangeTexture(0);
	}
	
	//--------------------------------------------------------------------------------------------------------------------
	// 終了時
	public void OnBtnExit( GUI3DTextureBase gui){
		// Leaving the button while pressed also restores frame 0, so it never stays highlighted.
		gui.ChangeTexture(0);
	}
	
	//ボタン制御
	public void OnFarm(GUI3DTextureBase gui){		
		// Leaves the gacha flow without sending gacha.commit.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData gData	= AppFunc.Instance().getGameData();
		AppUserData uData 	= AppFunc.Instance().getUserData();

		// Selects the player's own farm as the target of the MainFarm scene.
		gData.setSelectFarmType(FarmType.Own);
		gData.setSelectUserId(uData.m_user.id);
		gData.setCoupleTrans(false);
		CommonFunc.Instance().changeScene("MainFarm", true, true);
	}
	
	/// <summary>
	/// Sets the shop kind to Gold and changes to the Shop scene, without sending gacha.commit.
	/// </summary>
	public void OnGoldShop(GUI3DTextureBase gui){		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData gData	= AppFunc.Instance().getGameData();
		gData.setShopKind(ShopKind.Gold);
		CommonFunc.Instance().changeScene("Shop", true, true);
	}	
	
	/// <summary>
	/// Builds the deferred action for the gacha button, stores it on tempBtn and then either sends
	/// gacha.commit or runs the action at once.
	/// </summary>
	public void OnGacha(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		impact = 0f;
		OnMouseDelegate<GUI3DTextureBase>			mdTexture;
		mdTexture	= new OnMouseDelegate<GUI3DTextureBase>();
		
		// The action closes this screen, sets the gacha kind to -1 and reopens the gacha main
		// screen in its SetList scene.
		mdTexture.onUpAsButton	= (g)=>{
			setActive(false);
			AppGameData gData	= AppFunc.Instance().getGameData();
			gData.setGachaKind(-1);
			
			parentBase.gachaMain.setActive(true);
			parentBase.gachaMain.scene	= GachaMain.Scene.SetList;
		};	
		
		// 売却をするかどうかの選択画面を出しているかどうかで処理を分ける
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(mdTexture);
		// In the receive flow the action waits for a successful commit; getRequestGachaCommit runs
		// it through tempBtn.
		if(saleSelect == SaleSelect.None){
				// 売却しない場合はそのまま確定処理
			System.Collections.Hashtable send_table = new System.Collections.Hashtable();
			// The value sent here is the int of saleSelect, which is None on this path.
			send_table.Add("sell", ((int)saleSelect).ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("gacha.commit", send_table, getRequestGachaCommit);
		}else{
			// Once OnSale has switched to the sale flow, no request is sent here and the action
			// runs immediately.
			tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
		}
	}
	
	/// <summary>
	/// Same flow as OnGacha, but its action leaves the gacha kind unchanged before reopening the
	/// gacha main screen.
	/// </summary>
	public void OnOneMore(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		impact = 0f;
		OnMouseDelegate<GUI3DTextureBase>			mdTexture;
		mdTexture	= new OnMouseDelegate<GUI3DTextureBase>();
		mdTexture.onUpAsButton	= (g)=>{
			AppGameData gData	= AppFunc.Instance().getGameData();
			setActive(false);
			
			parentBase.gachaMain.setActive(true);
			parentBase.gachaMain.scene	= GachaMain.Scene.SetList;
		};			
		
		// 売却をするかどうかの選択画面を出しているかどうかで処理を分ける
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(mdTexture);
		if(saleSelect == SaleSelect.None){
				// 売却しない場合はそのまま確定処理
			System.Collections.Hashtable send_table = new System.Collections.Hashtable();
			send_table.Add("sell", ((int)saleSelect).ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("gacha.commit", send_table, getRequestGachaCommit);
		}else{
			tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
		}
	}
	
	/// <summary>
	/// Same flow as OnGacha; its action opens the gift section of the player's warehouse in the
	/// myHome scene.
	/// </summary>
	public void OnReceive(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		impact = 0f;
		
		AppGameData gData	= AppFunc.Instance().getGameData();
		AppUserData	uData	= AppFunc.Instance().getUserData();
		
		OnMouseDelegate<GUI3DTextureBase>			mdTexture;
		mdTexture	= new OnMouseDelegate<GUI3DTextureBase>();
		// The lambda captures gData and uData from this call and reads the user id and circle
		// index when it runs.
		mdTexture.onUpAsButton	= (g)=>{
			gData.setSelectUserId(uData.m_user.id);
			gData.setSelectCircleIdx(uData.m_user.circleIdx);
			gData.setHomeKind(HomeKind.Warehouse);
			gData.setWarehouseKind(WarehouseKind.Gift);
			gData.setProfileKind(ProfileKind.None);
			CommonFunc.Instance().changeScene("myHome", true, true);
		};			
		
		// 売却をするかどうかの選択画面を出しているかどうかで処理を分ける
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(mdTexture);
		if(saleSelect == SaleSelect.None){
				// 売却しない場合はそのまま確定処理
			System.Collections.Hashtable send_table = new System.Collections.Hashtable();
			send_table.Add("sell", ((int)saleSelect).ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("gacha.commit", send_table, getRequestGachaCommit);
		}else{
			tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
		}
	}
	
	/// <summary>
	/// Switches to the sale flow and opens the sale confirmation with the number of results and the
	/// sale value 1.
	/// </summary>
	public void OnSale(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		impact = 0f;
		// After this the gacha, one-more and receive buttons run their actions without sending
		// gacha.commit.
		saleSelect = GachaResult.SaleSelect.Sale;
		
		AppGameData	gData	= AppFunc.Instance().getGameData();
		AppUserData uData	= AppFunc.Instance().getUserData();
		
		parentBase.gachaSaleConfirm.setActive(true);
		parentBase.gachaSaleConfirm.setInfo(resutlInfoList.Count, (int)saleSelect);
		parentBase.gachaSaleConfirm.Rise();
	}
	
	/// <summary>
	/// リストトウン
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui){
		AppGameData gData	= AppFunc.Instance().getGameData();
		// Records where the press began and stops any running inertia, so a new drag starts from
		// rest.
		pastY			= Input.mousePosition.x;
		isDraged		= false;
		initTouchPos		= Input.mousePosition.x;
		
		isInitTap			= true;
		impact				= 0f;
		isImpact			= false;
	}
	
	/// <summary>
	/// Acts only for a press that did not turn into a drag, ignoring touches outside the band or
	/// more than 20% of the screen width from the press point; for a 1080 screen that limit is 1080
	/// / 10 * 2 = 216 pixels.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui){
		if(!isDraged){
			AppGameData gData	= AppFunc.Instance().getGameData();
			// Subtracting half the screen size converts mouse coordinates to a centred origin
			// before comparing with the band edges.
			if((parentScrollBG.transform.position.x - scrollBGWidth / 2 > Input.mousePosition.x - gData.m_screen_width / 2f
				|| parentScrollBG.transform.position.x + scrollBGWidth / 2 < Input.mousePosition.x - gData.m_screen_height / 2f)
			   || System.Math.Abs(initTouchPos - Input.mousePosition.x) > gData.m_screen_width / 10f * 2f){
				return ;
			}

			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			AppUserData	uData = AppFunc.Instance().getUserData();
			impact = 0f;
			CommonFunc.Instance().debugLog("tap");
			
			// Sends the player to the gift section of their own warehouse, as the receive action
			// does.
			gData.setSelectUserId(uData.m_user.id);
			gData.setSelectCircleIdx(uData.m_user.circleIdx);
			gData.setHomeKind(HomeKind.Warehouse);
			gData.setWarehouseKind(WarehouseKind.Gift);
			gData.setProfileKind(ProfileKind.None);
			CommonFunc.Instance().changeScene("myHome", true, true);
		}
	}
	
	public void OnListUp(GUI3DTextureBase gui){
		// Releasing hands the last drag delta to Update, which keeps the row moving.
		isImpact			= true;
	}
	
	/// <summary>
	/// Moves the row by the mouse delta since the last event, snapping to either end when the move
	/// would pull a row edge inside the band, then records the delta for inertia and updates the
	/// scroll marks.
	/// </summary>
	public void OnListDrag(GUI3DTextureBase gui){
		AppGameData gData	= AppFunc.Instance().getGameData();
		
		float beforeDragLmtTop;
		if(listBase.Count > 0 ){
			// Current left edge of the first card and right edge of the last card, before this
			// event's move.
			beforeDragLmtTop	= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2;
		}else{
			beforeDragLmtTop	= dragLmtTop;
		}
		float beforeDragLmtBottom;
		if(listBase.Count > 0 ){
			beforeDragLmtBottom	= listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2;
		}else{
			beforeDragLmtBottom	= dragLmtBottom;
		}
		
		nowY			= Input.mousePosition.x;
		// If the move would pull the first card's left edge inside the band, the row snaps to 0;
		// if it would pull the last card's right edge inside, it snaps to -scrollBtmTrans.
		// Example: band 1080, row 2700, offset -1600, delta -40 gives -1640 beyond the end, so the
		// row snaps to -1620.
		if( dragLmtTop < beforeDragLmtTop + (  nowY - pastY )
		|| dragLmtBottom > beforeDragLmtBottom + ( nowY - pastY ) ){
			if( dragLmtTop < beforeDragLmtTop + (  nowY - pastY ) ){
				//上
				moveY							= 0f;
			}else{
				//下
				moveY							= -scrollBtmTrans;
			}
		}else{
			// Inside the limits the row follows the mouse by exactly the delta.
			moveY							= listParent.transform.localPosition.x + ( nowY - pastY );
			isDraged						= true;
		}
		
			listParent.transform.localPosition	= new Vector3(
				moveY,
				listParent.transform.localPosition.y,
				listParent.transform.localPosition.z);

		// Overrides the assignment above: any movement since the last event counts as a drag.
		isDraged						= (pastY == nowY) ? false : true;
		if(isInitTap){
			float	math;
			if(initTouchPos > nowY){
				math	= initTouchPos - nowY;
			}else{
				math	= nowY - initTouchPos;
			}
			// Within 10 pixels of the press point on the first movement this is still a tap; once
			// the pointer has gone 10 pixels or more, isInitTap stays false and later small moves
			// count as dragging.
			if(math < 10){
				isDraged						= false;
			}else{
				isInitTap						= false;
			}
		}
		// Only the last event's delta is kept, so the inertia speed reflects how fast the pointer
		// moved just before release.
		impact	= nowY - pastY;
		
		if(listBase.Count > 0 ){
			// Edges moved 30% of a card width inward, so a mark only shows when more than 30% of a
			// card lies beyond the band.
			beforeDragLmtTop	= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2 + listBase[0].transform.localScale.x * 0.3f;
		}else{
			beforeDragLmtTop	= dragLmtTop;
		}
		if(listBase.Count > 0 ){
			beforeDragLmtBottom	= listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2 - listBase[listBase.Count - 1].transform.localScale.x * 0.3f;
		}else{
			beforeDragLmtBottom	= dragLmtBottom;
		}
		
		if(listBase.Count > 0 ){
		// When both inset edges lie inside the band the marks keep their current state.
		if(dragLmtTop < beforeDragLmtTop
		&& dragLmtBottom > beforeDragLmtBottom){
		
		}else{
			if(dragLmtTop < beforeDragLmtTop + (  nowY - pastY ) ){
				scrollUpMark.SetActive(false);
			}else{
				scrollUpMark.SetActive(true);
			}
			
			if(dragLmtBottom > beforeDragLmtBottom + ( nowY - pastY ) ){
				scrollDownMark.SetActive(false);
			}else{
				scrollDownMark.SetActive(true);
			}
		}
		}
		//スライド情報
		
		pastY			= nowY;
	}
	
	// 更新
	void Update(){
		// Each frame applies the release inertia and keeps the scroll bar in step with the row.
		switch( scene ){
		case Scene.Update:
			float beforeDragLmtTop;
			float beforeDragLmtBottom;
			float topPos;
			
			if(isImpact){
				AppGameData gData	= AppFunc.Instance().getGameData();
				if(listBase.Count > 0 ){
					beforeDragLmtTop	= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2;
				}else{
					beforeDragLmtTop	= dragLmtTop;
				}
				if(listBase.Count > 0 ){
					beforeDragLmtBottom	= listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2;
				}else{
					beforeDragLmtBottom	= dragLmtBottom;
				}
				// Same clamping as OnListDrag, using impact as the delta: the row snaps to 0 or
				// -scrollBtmTrans when a step would pull an edge inside the band.
				if( dragLmtTop < beforeDragLmtTop + impact
				|| dragLmtBottom > beforeDragLmtBottom + impact ){
					if( dragLmtTop < beforeDragLmtTop + impact ){
						//上
						moveY							= 0f;
					}else{
						//下
						moveY							= -scrollBtmTrans;
					}
				}else{
					moveY							= listParent.transform.localPosition.x + impact;
					isDraged						= true;
				}
				
					listParent.transform.localPosition	= new Vector3(
						moveY,
						listParent.transform.localPosition.y,
						listParent.transform.localPosition.z);

				if(listBase.Count > 0 ){
					beforeDragLmtTop	= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2 + listBase[0].transform.localScale.x * 0.3f;
				}else{
					beforeDragLmtTop	= dragLmtTop;
				}
				if(listBase.Count > 0 ){
					beforeDragLmtBottom	= listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2 - listBase[listBase.Count - 1].transform.localScale.x * 0.3f;
				}else{
					beforeDragLmtBottom	= dragLmtBottom;
				}
				if(listBase.Count > 0 ){
				if(dragLmtTop < beforeDragLmtTop
				&& dragLmtBottom > beforeDragLmtBottom){
				
				}else{
					if(dragLmtTop < beforeDragLmtTop + impact ){
						scrollUpMark.SetActive(false);
					}else{
						scrollUpMark.SetActive(true);
					}
					
					if(dragLmtBottom > beforeDragLmtBottom + impact  ){
						scrollDownMark.SetActive(false);
					}else{
						scrollDownMark.SetActive(true);
					}
				}
				}
				// pastY and nowY only change in OnListDrag, so after release this keeps the last
				// drag state.
				isDraged						= (pastY == nowY) ? false : true;
				
				// Impact moves toward zero by m_ScaleGUI each frame: starting at 12 with a scale
				// of 2 it runs 10, 8, 6, 4, 2, 0, and reaching 0 ends the inertia.
				if(impact > 0){
					impact	-= 1f * gData.m_ScaleGUI;
					if(impact <= 0){
						isImpact	= false;
					}
				}else{
					// A negative impact counts up instead; an impact of exactly 0 lands here and
					// ends the inertia after one step.
					impact	+= 1f * gData.m_ScaleGUI;
					if(impact >= 0){
						isImpact	= false;
					}
				}
			}
			
			float rateX		= 0f;
			if(listBase.Count > 0 ){
			// Scrollable width, the same quantity as scrollBtmTrans before clamping.
			float width		= listBase[0].transform.localScale.x * listBase.Count - scrollBGWidth;
			if(width > 0){
				topPos		= listParent.transform.position.x;
				// The bar offset is proportional to the row offset: with a 1080 band, a 1620
				// scrollable width and the row at -810, rateX = 1080 * -810 / 1620 = -540, so the
				// bar moves 540 right of its start.
				rateX		= scrollBGWidth * topPos / width;
			}
			// Runs every frame while cards exist; with nothing to scroll rateX stays 0 and the bar
			// stays at its starting point.
			scrollBarList.transform.position	= new Vector3(
				scrollBarInitPos.x - rateX,
				scrollBarList.transform.position.y,
				scrollBarList.transform.position.z);
			}
			break;
		}		
	}
	/// <summary>
	/// Handles the gacha.commit reply: on success it either runs the deferred action stored on
	/// tempBtn or shows the sale result, and on error it shows an error window whose button returns
	/// to the gacha main screen.
	/// </summary>
	public void getRequestGachaCommit(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestGachaCommit");
		// When serverRequestState reports false the method returns before switching off the
		// loading indicator.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false)
		{
			return ;
		}
				
		CommonFunc.Instance().loadScreenIndicator(	false, IndicatorColorKind.White);
		// A result code of 0 means success; any other code takes the error branch below.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			CommonFunc.Instance().debugLog("RequestGachaCommit ok");
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			AppGameData	gData	= AppFunc.Instance().getGameData();
			AppUserData uData	= AppFunc.Instance().getUserData();
			
			// The body is parsed with MiniJSON; each count defaults to 0 when its key is missing
			// or null, and a present value has to parse as an int.
			IDictionary dicRoot = Json.Deserialize(result.text) as IDictionary;
			int sum = 0;
			if(dicRoot.Contains("sum")){
				if(dicRoot["sum"] != null){
					sum		= int.Parse(dicRoot["sum"].ToString());
				}
			}
			int sold = 0;
			if(dicRoot.Contains("sold")){
				if(dicRoot["sold"] != null){
					sold	= int.Parse(dicRoot["sold"].ToString());
				}
			}
			int unsold = 0;
			if(dicRoot.Contains("unsold")){
				if(dicRoot["unsold"] != null){
					unsold	= int.Parse(dicRoot["unsold"].ToString());
				}
			}
			// In the receive flow the action stored by the button that sent the request now runs
			// through tempBtn.
			if(saleSelect == GachaResult.SaleSelect.None){
				// 受け取るボタンと中でやる処理が同じだから一旦強引にこうする。。
				tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
			}else{
				// After a sale the confirmation closes and the sale and receive buttons disappear
				// so the sold prizes cannot be handled again.
				parentBase.gachaSaleConfirm.Hide();
				saleBtn.SetActive(false);
				receiveBtn.SetActive(false);
				parentBase.gachaSaleResult.setActive(true);
				parentBase.gachaSaleResult.setInfo(sum, sold, unsold);
				parentBase.gachaSaleResult.Rise();
			}
		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			OnMouseDelegate<GUI3DTextureBase>			mdTexture;
			mdTexture	= new OnMouseDelegate<GUI3DTextureBase>();
			string dis = "";
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
				// Code 1 means there were no prizes that could be sold; every other nonzero code
				// gets the general sale error text.
				case 1:{ //売却物なし
					dis = "売却できる景品が有りません";
					}break;
				default:{
					dis = "売却エラーが発生しました";
					}break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(dis);				
			// Confirming the error closes it and this screen and reopens the gacha main screen in
			// its SetList scene.
			mdTexture.onUpAsButton	= (g)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				setActive(false);
				
				parentBase.gachaMain.setActive(true);
				parentBase.gachaMain.scene	= GachaMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mdTexture);
			// The error window is raised with the value 10f once its text and button action are
			// set.
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
}
