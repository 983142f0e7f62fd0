/*
 * Builds and runs a slide-in popup that lists the user's scarecrow-category items as a paged,
 * two-row grid that scrolls sideways. Tapping an item opens the parent's detail window, and
 * confirming sends a "farm.use_farm_item" request whose reply is handled here. Instantiate calls
 * Init, which scales the size fields and leaves the object inactive. setActive(true) runs
 * InitView, which packs the textures into one atlas and builds the window, buttons and texts;
 * setTab and setList then rely on those objects. Rise and Hide set the slide state that Update
 * applies each frame. Update also carries on a release fling through the impact field and moves
 * the scroll bar, and the drag handlers share the list position, drag limits and touch coordinates
 * with it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/**
 * かかし強化ＵＩ
 **/
public class ActionMenuItemScarecrow : MonoBehaviour
{
	/// <summary>
	/// Set in Init and used to reach the detail window, the short menu, the touch lock and the
	/// scene switch after an item is used.
	/// </summary>
	public	MainFarmBase 					parentBase { get; private set; }				//!< ベースＵＩ
	/// <summary>
	/// Root created by InitView for the background, buttons and texts; setActive(false) destroys it
	/// together with everything under it.
	/// </summary>
	public 	GameObject						GUI	{ get; private set; }						//!< GUIオブジェクト

	/// <summary>
	/// Parent of every item cell and count text; dragging and the fling move only its local x, so
	/// resetting that x returns the grid to its first column.
	/// </summary>
	public 	GameObject						listParent	{ get; private set; }					//!< リスト親オブジェクト
	public 	GameObject						tabParent	{ get; private set; }					//!< タブ親オブジェクト
	public	GameObject						nullpopBG;											//!< nullPopBO
	/// <summary>
	/// Filled with the nine-plane window pieces by setNinePlanePopWindow in InitView.
	/// </summary>
	public 	List<GameObject>				popBGs;												//!< popBGs
	public 	GameObject						parentPopBG;										//!< popBG親オブジェクト
	public 	Material						matPopBG = null;									//!< マテリアル

	/// <summary>
	/// Filled by setOnePlanePopWindow; OnTab swaps the texture of element 0 when the category
	/// changes.
	/// </summary>
	public	List<GameObject>				scrollBGs;											//!< scrollBGs

	public 	GameObject						endBtn	{ get; private set; }						//!< しめるボタン
	public	GameObject						parentScrollBG;										//!< scrollBG親オブジェクト
	public 	GameObject						scrollBarList	{ get; private set; }				//!< listScrollBarオブジェクト
	public 	GameObject						scrollUpMark	{ get; private set; }				//!< listScroll上マーク
	public 	GameObject						scrollDownMark	{ get; private set; }				//!< listScroll下マーク

	public 	GameObject						prevBtn	{ get; private set; }						//!< prevボタン
	public 	GameObject						nextBtn	{ get; private set; }						//!< nextボタン
	public 	GameObject						pageObj	{ get; private set; }						//!< page表記
	public 	Material						matScrollBG = null;									//!< マテリアル
	
	public	GameObject						nullObj;											//!< nullObj
	
	public 	List<GameObject>				tabList	{ get; private set; }						//!< タブリスト
	public 	List<GameObject>				listBase	{ get; private set; }					//!< リストベーストリスト
	public 	List<GameObject>				numlist	{ get; private set; }						//!< リストカズトリスト

	public 	GameObject						explainListText	{ get; private set; }				//!< リストが空だったときの表記
	
	/// <summary>
	/// Holds a fraction of the screen until Init multiplies it in place by the screen rect width;
	/// after that it is a world-space size used for all placement.
	/// </summary>
	public	float							popBGWidth = 1.0f;									//!< windowサイズ
	public	float							popBGHeight = 1.0f;									//!< windowサイズ
	/// <summary>
	/// Same scheme as the popup sizes: a screen fraction until Init, then the scroll view's world
	/// width and height.
	/// </summary>
	public	float							scrollBGWidth = 0.98891f;							//!< scrollviewサイズ/
	public	float							scrollBGHeight = 0.67175f;							//!< scrollviewサイズ/
	
	public 	bool							isAnime	{ get; private set; }						//!< アニメ中かフラグ
	/// <summary>
	/// Cells per page; with columnCnt 2 a full page is 6 columns of 2 rows.
	/// </summary>
	public 	const int						listMax = 12;										//!< リスト最大数
	public	const int						cateNum = 1;										//!< カテゴリ数
	
	/// <summary>
	/// 1 while rising and -1 while hiding; Update picks its stop test by this value.
	/// </summary>
	public 	int								dirAnime	{ get; private set; }					//!< 移動方向
	/// <summary>
	/// Per-frame y step applied by Update while isAnime is set; its sign is the direction of the
	/// slide.
	/// </summary>
	public 	float							moveY	{ get; private set; }						//!< y軸移動距離
	/// <summary>
	/// Set by InitView to minus the scroll view height; Rise starts the window this far down and a
	/// hide ends once y reaches it.
	/// </summary>
	public 	float							initPosY	{ get; private set; }					//!< 初めに置かれてる時のy軸
	
	public	bool							initCreateFlag = true;								//!< 初めの生成フラグ
	
	/// <summary>
	/// Set once a touch has really moved the list; OnListTap does nothing while it is true.
	/// </summary>
	public	bool							isDraged	{ get; private set; }					//!< ドラック反応
	
	/// <summary>
	/// Pointer x from the previous drag event; the drag and fling step is nowX minus pastX in
	/// screen pixels.
	/// </summary>
	public	float							pastX	{ get; private set; }						//!< 前回のフレームのx座標
	/// <summary>
	/// World x of the scroll view's left and right edges, computed in setList; the grid may not be
	/// pulled inside them.
	/// </summary>
	public	float							dragLmtLeft	{ get; private set; }					//!< リストのドラッグ移動リミット左端
	public	float							dragLmtRight	{ get; private set; }				//!< リストのドラッグ移動リミット右端
	public	float							nowX	{ get; private set; }						//!< x座標
	public	float							moveX	{ get; private set; }						//!< 次に移動するのx座標
	public 	float							consMoveY = 100.0f;									//!< 移動距離
	/// <summary>
	/// Furthest left the grid can go, as a positive distance; it is 0 when every column fits in the
	/// view.
	/// </summary>
	public 	float							scrollBtmTrans = 0.0f;								//!< スクロール端サイズ
	/// <summary>
	/// Position of the scroll bar with the grid at rest; Update offsets the bar from it.
	/// </summary>
	public	Vector3							scrollBarInitPos;									//!< スクロールビーの初期位置
	/// <summary>
	/// Pointer x at touch-down, used to tell a tap from a drag.
	/// </summary>
	public	float							initTouchPos;										//!< 触った時の位置
	public	bool							isInitTap;											//!< 触った時初動かとうかフラグ
	public	GameObject						CurtainDefault3D	{ get; private set; }			//!< 幕
	public	int								selectField	{ get; private set; }					//!< 選ばれてるかし
	public	ItemCategoryEnum				selectTab	{ get; private set; }					//!< 選ばれてるタブ
	/// <summary>
	/// Last drag step in pixels; after release Update keeps moving the grid by it and shrinks it
	/// toward zero.
	/// </summary>
	public	float							impact;												//!< 勢い
	public	bool							isImpact;											//!< 影響フラグ
	public	string[]						textureImagePaths;									//!< GUI用の画像パス
	/// <summary>
	/// Source textures, one per entry of textureImagePaths; they are released once packed into
	/// texMain.
	/// </summary>
	public	Texture2D[]						texBase;											//!< pack用のtexture
	public	Texture2D						texMain;											//!< pack用の合成texture
	/// <summary>
	/// Atlas rectangle for each texBase index; getGUI3DRectArray picks entries by index.
	/// </summary>
	public	Rect[]							rectUVs;											//!< テクスチャのuvRect
	public	Material						baseMaterial;										//!< マテリアル
	public	Material						baseTextMaterial;									//!< マテリアル
	/// <summary>
	/// Key into the texture data's scroll dictionaries; OnTab indexes it by tab id.
	/// </summary>
	public	string[]						textureAry;											//!< GUI用の画像パス
	/// <summary>
	/// Rebuilt by GetItem with copies of the owned items that pass its filters.
	/// </summary>
	public	List<UserItem>					itemList;											//!< 所持リスト
	/// <summary>
	/// Number of pages, ceil(item count / listMax); 0 when there are no items.
	/// </summary>
	public	int								pageMax;											//!< 最大ページ
	public	int								pageNow;											//!< 現在ページ
	public	int								columnCnt = 2;										//!< 1行の列の数


	/**
	 * コンストラクタに代わるメソッド.
	 * @parm	
	 */
	public static ActionMenuItemScarecrow Instantiate( MainFarmBase parent )
	{
		// Creates the holder object under the parent's GUI, adds this component and runs Init
		// before returning it, so the caller never gets an uninitialized menu.
		GameObject	obj = new GameObject("ActionMenuItemScarecrow");
		obj.transform.parent = parent.GUI.transform;
		
		obj.AddComponent<ActionMenuItemScarecrow>();
		obj.GetComponent<ActionMenuItemScarecrow>().Init( parent );
		return obj.GetComponent<ActionMenuItemScarecrow>();
	}
	
	/**
	 * オブジェクト初期化処理.
	 * @param parent	親ベース
	 */
	public void Init( MainFarmBase parent )
	{
		// Only sizes and empty lists are prepared here; the visible objects are built later by
		// InitView.
		parentBase = parent;
		consMoveY		= 100.0f;

		// popBG初期化
		popBGWidth 		*= AppFunc.Instance().getGameData().m_screenRect.width;
		// Converts the fractions to world sizes; for example, a 640-wide screen rect turns 0.98891
		// into about 632.9.
		popBGHeight 	*= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs 			= new List<GameObject>();

		scrollBGWidth 	*= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight 	*= AppFunc.Instance().getGameData().m_screenRect.height;;
		scrollBGs 		= new List<GameObject>();

		matScrollBG		= CommonFunc.Instance().createMaterial( 1.0f );

		AppGameData		gData			= AppFunc.Instance().getGameData();
		
		itemList		= new List<UserItem>();
		tabList			= new List<GameObject>();
		listBase		= new List<GameObject>();
		numlist			= new List<GameObject>();

		scrollBarInitPos	= new Vector3();
		// The menu stays inactive and empty until setActive(true) builds its contents.
		base.gameObject.SetActive( false );
	}

	/// <summary>
	/// Releases the atlas and both materials, then runs setActive(false) to destroy the rest of the
	/// built objects.
	/// </summary>
	public void OnDestroy()
	{
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		setActive( false );	
	}
	
	/**
	 * アクティベート処理.
	 * @param	isActive	アクティブ状態
	 */
	public void setActive( bool isActive ){
		// false tears down every object InitView created; true rebuilds them from scratch, so each
		// activation starts with fresh objects and page 0.
		base.gameObject.SetActive( isActive );
		if( !isActive )
		{
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			Destroy( listParent );
			Destroy( tabParent );
			Destroy( parentPopBG );
			Destroy( matPopBG );
			Destroy( GUI );
		}
		else
		{
			InitView();
			// Runs after InitView has dropped its references to the source textures, so those
			// assets can be unloaded.
			Resources.UnloadUnusedAssets(); 
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		}
	}
	
	/**
	 * 表示初期化
	 */
	public void InitView()
	{
		// Builds the whole window: texture atlas, background, scroll view, close button, scroll
		// marks, scroll bar, empty-list text, page label and page buttons. It also resets the tab
		// to the scarecrow category and the page to 0.
		AppGameData		gData			= AppFunc.Instance().getGameData();
		AppUserData		uData			= AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>	textFunc;
		textFunc							= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase>	iconFunc;
		iconFunc					= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3			iPosition 			= new Vector3( 0.0f, 0.0f, 0.0f );
		
		selectTab		= ItemCategoryEnum.Scarecrow;
		pageNow			= 0;
		
		// New roots are made on every call; setActive(false) destroys the previous ones.
		GUI				= new GameObject( "GUI" );
		GUI.transform.parent	= base.transform;

		listParent		= new GameObject( "listParent" );
		listParent.transform.parent	= base.transform;
		
		tabParent		= new GameObject( "tabParent" );
		tabParent.transform.parent	= base.transform;

		parentPopBG			= new GameObject( "parentPopBG" );
		parentPopBG.transform.parent 	= GUI.transform;

		parentScrollBG			= new GameObject( "parentScrollBG" );
		parentScrollBG.transform.parent 	= GUI.transform;
		
		initCreateFlag = false;

		// テクスチャ読込み
		textureImagePaths		= new string[12];
		// The index of each path is used below as an atlas frame number: 1 and 2 are the close
		// button, 3 the item cell, 4 and 5 the scroll marks, 7 and 8 the tab, 9 the scroll bar,
		// and 10 and 11 the page buttons.
		textureImagePaths[0] = "Image/null";
		textureImagePaths[1] = "Image/GUI/Button/button_011_0";
		textureImagePaths[2] = "Image/GUI/Button/button_011_1";
		textureImagePaths[3] = "Image/GUI/Item/item_m";
		textureImagePaths[4] = "Image/GUI/Parts/parts_002";
		textureImagePaths[5] = "Image/GUI/Parts/parts_003";
		textureImagePaths[6] = "Image/null";
		textureImagePaths[7] = "Image/GUI/Tab/tab_029_0";
		textureImagePaths[8] = "Image/GUI/Tab/tab_029_1";
		textureImagePaths[9] = "Image/GUI/Item/scrollMark";
		textureImagePaths[10] = "Image/GUI/Button/button_141_0";
		textureImagePaths[11] = "Image/GUI/Button/button_142_0";

		textureAry		= new string[1];
		textureAry[0]	= "parts_000_4";

		// テクスチャロードし、パッキング
		texBase			= new Texture2D[textureImagePaths.Length];
		
		for(int i=0; i<textureImagePaths.Length; i++){
			texBase[i]			= (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		
		texMain				= new Texture2D( 0, 0 );
		// Packs every loaded texture into one atlas with 1 pixel of padding and at most 4096
		// pixels on a side; rectUVs[i] matches texBase[i].
		rectUVs				= texMain.PackTextures( texBase, 1, 4096, false );
		
		baseMaterial		= new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture	= texMain;
		baseMaterial.color		= new Color( 1.0f, 1.0f, 1.0f, 1.0f );

		// Only the references are cleared; the atlas keeps its own copy of the pixels.
		for(int i=0; i<textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		GC.Collect();

		AppTextureData	texData		= AppFunc.Instance().getTextureData();
		
		// popBG生成
		matPopBG	= CommonFunc.Instance().createMaterial( 1.0f );
		CommonFunc.Instance().setNinePlanePopWindow( texData.popPath["window_000"], 	texData.popTexture["window_000"], 	popBGWidth, popBGHeight, 10, 1.0f, popBGs, texData.popRcUvs["window_000"], parentPopBG, gData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, iconFunc );

		// Places the window center, then moves it up by half its height.
		parentPopBG.transform.position	= CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.0f, -4.0f ) );
		float	moveY	= popBGHeight / 2.0f;
		parentPopBG.transform.Translate(0, moveY, 0);
		
		Rect[]	tRects	= new Rect[1];
		int[]	tNums	= new int[1];
		// tNums holds a single 0, so this picks the frame of index 0.
		tRects			= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
		nullpopBG			= GUI3DTextureBase.Instantiate( 0, new Vector3( 0.0f, 0.0f, -4.0f ), tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );
		nullpopBG.transform.parent	= GUI.transform;
		// Every later icon is built with the material this first icon actually renders with, so
		// they all share one material.
		baseMaterial	= nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;	// 同じテクスチャソースに変更し
		nullpopBG.SetActive( false );

		// An empty, hidden text made only so its rendered material can be reused as
		// baseTextMaterial by all later texts.
		nullObj	= GUI3DTextBase.Instantiate( 0, string.Empty, new Vector3( 0.0f, 0.0f, 0.0f ), TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, textFunc, null );
		nullObj.layer	= 2;
		nullObj.transform.parent	= GUI.transform;
		baseTextMaterial	= nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;	// 同じテクスチャソースに変更し


		// scrollview初期化
		iconFunc.onDown			= OnListDown;
		iconFunc.onDrag			= OnListDrag;
		iconFunc.onUp			= OnListUp;

		CommonFunc.Instance().setOnePlanePopWindow( texData.scrollPath[textureAry[0]], 	texData.scrollTexture[textureAry[0]], 	scrollBGWidth, scrollBGHeight, 10, scrollBGs, parentScrollBG, gData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, iconFunc );
		parentScrollBG.transform.position	= new Vector3( parentPopBG.transform.position.x, parentPopBG.transform.position.y, -3.5f );

		// scrollViewが左下にずらす
		parentScrollBG.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, 0 );
		
		// 取りあえずんとこに持ってく
		float	tw	= popBGWidth / 2.0f;
		float	th	= popBGHeight * 0.4109f;
		
		parentScrollBG.transform.Translate( tw, th, 0 );

		iconFunc.onDown			= null;
		iconFunc.onDrag			= null;
		iconFunc.onUp			= null;

		// ボタン系初期化
		iconFunc.onDown			= null;
		iconFunc.onUp			= null;
		iconFunc.onExit			= null;
		iconFunc.onUpAsButton	= null;
		
		tRects				= new Rect[2];
		tNums				= new int[]{ 1, 2 };
		tRects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
		// A close button with frames 1 (normal) and 2; it has no handlers here, and
		// ChangeEndBtnFunc installs them.
		endBtn				= GUI3DTextureBase.Instantiate( 0, iPosition, tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );
		endBtn.transform.position	= parentPopBG.transform.position;
		// Uses the same bottom-left-corner scheme as the scroll view; -0.0001 in z puts it just in
		// front of the window.
		endBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		tw	= popBGWidth * 0.9559f;
		th	= popBGHeight * 0.9218f;
		endBtn.transform.Translate( tw, th, 0 );
		endBtn.transform.parent			= GUI.transform;
		endBtn.layer		= 10;
		
		iconFunc.onDown			= null;
		iconFunc.onUp			= null;
		iconFunc.onExit			= null;
		iconFunc.onUpAsButton	= null;
		
		tRects				= new Rect[1];
		tNums				= new int[]{ 4 };
		tRects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
		// The marks sit at the left and right edges of the scroll view, start hidden, and have
		// their colliders off so touches reach the list.
		scrollUpMark		= GUI3DTextureBase.Instantiate( 0, iPosition, tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );
		scrollUpMark.transform.position	= new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z );
		tw					= -scrollBGWidth / 2.0f + scrollUpMark.transform.localScale.x / 2.0f;
		th					= 0;
		scrollUpMark.transform.Translate( tw, th, -0.0001f );
		scrollUpMark.transform.parent		= GUI.transform;
		scrollUpMark.SetActive( false );
		scrollUpMark.layer		= 10;
		
		scrollUpMark.GetComponent<MeshCollider>().enabled		= false;

		tRects				= new Rect[1];
		tNums				= new int[]{ 5 };
		tRects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
		scrollDownMark		= GUI3DTextureBase.Instantiate( 0, iPosition, tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );
		scrollDownMark.transform.position	= new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z );
		// The right mark is offset by the left mark's width, so both sit the same distance inside
		// the view.
		tw					= scrollBGWidth / 2.0f - scrollUpMark.transform.localScale.x / 2.0f;
		th					= 0;
		scrollDownMark.transform.Translate( tw, th, -0.0001f );
		scrollDownMark.transform.parent		= GUI.transform;
		scrollDownMark.SetActive( false );
		scrollDownMark.layer		= 10;
		scrollDownMark.GetComponent<MeshCollider>().enabled		= false;

		tRects				= new Rect[1];
		tNums				= new int[]{ 9 };
		tRects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
		scrollBarList		= GUI3DTextureBase.Instantiate( 0, iPosition, tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );
		scrollBarList.transform.position	= new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z );
		scrollBarList.transform.Translate( -scrollBGWidth / 2.0f, -scrollBGHeight / 2.0f, -0.0001f );
		// The bar starts at the view's bottom-left at twice its atlas size; its position here
		// becomes scrollBarInitPos.
		scrollBarList.transform.localScale	= new Vector3( scrollBarList.transform.localScale.x * 2.0f, scrollBarList.transform.localScale.y * 2.0f, scrollBarList.transform.localScale.z );
		scrollBarList.transform.parent		= GUI.transform;
		scrollBarList.layer		= 10;
		scrollBarList.SetActive( false );
		scrollBarInitPos	= scrollBarList.transform.position;


		// テキスト系初期化
		string	name		= string.Empty;
		
		// Empty until setList writes the empty-list message into it.
		explainListText			= GUI3DTextBase.Instantiate( 0, name, iPosition, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, textFunc, baseTextMaterial );
		explainListText.transform.position		= parentScrollBG.transform.position;
		explainListText.transform.Translate( 0, 0, -0.0001f );
		explainListText.GetComponent<MeshCollider>().enabled		= false;
		explainListText.layer		= 10;
		explainListText.transform.parent		= GUI.transform;

		name			= string.Empty;
		// Shows "current/max" pages and is placed by the same corner-and-fraction scheme as the
		// close button.
		pageObj			= GUI3DTextBase.Instantiate( 0, name, iPosition, TextAnchor.MiddleCenter, TextAlignment.Center, 58, Color.black, textFunc, baseTextMaterial );
		pageObj.transform.position		= parentPopBG.transform.position;
		pageObj.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		tw			= popBGWidth * 0.1292f;
		th			= popBGHeight * 0.9425f;
		pageObj.transform.Translate( tw, th, 0 );
		pageObj.layer		= 10;
		pageObj.transform.parent		= GUI.transform;
		
		// Both page buttons call OnPage. prevBtn gets id 0 and nextBtn id 1, which OnPage switches
		// on.
		iconFunc.onUpAsButton		= OnPage;
		
		tRects				= new Rect[1];
		tNums				= new int[]{ 10 };
		tRects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
		prevBtn			= GUI3DTextureBase.Instantiate( 0, iPosition, tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );
		prevBtn.transform.position	= pageObj.transform.position;
		tw					= -popBGWidth * 0.07f;
		th					= 0;
		prevBtn.transform.Translate( tw, th, 0 );
		prevBtn.layer		= 10;
		prevBtn.transform.parent			= GUI.transform;
		prevBtn.SetActive( false );
	
		tRects				= new Rect[1];
		tNums				= new int[]{ 11 };
		tRects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
		nextBtn			= GUI3DTextureBase.Instantiate( 1, iPosition, tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );
		nextBtn.transform.position	= pageObj.transform.position;
		tw					= popBGWidth * 0.07f;
		th					= 0;
		nextBtn.transform.Translate( tw, th, 0 );
		nextBtn.layer		= 10;
		nextBtn.transform.parent			= GUI.transform;
		nextBtn.SetActive( false );

		iconFunc.onUpAsButton		= null;
		
		// Used by Rise and by the end-of-hide test in Update.
		initPosY			= -scrollBGHeight;
	}
	
	/**
	 * タブ設置処理.
	 */
	public void setTab()
	{
		// Builds one tab, id 0 with atlas frames 7 and 8, for the scarecrow category.
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		CommonFunc.Instance().parenrCancelArray( tabList );
		
		
		tabCreate( 0, 7, ItemCategoryEnum.Scarecrow );
		
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
	}
	
	/**
	 * タブ生成処理.
	 * @param	id 	ID
	 */
	public void tabCreate( int id, int imgIdx, ItemCategoryEnum kind )
	{
		// Places a tab above the scroll view's top-left corner, shifted right by half a tab plus
		// id tab widths. For example, id 0 lands at w/2 and id 1 at 1.5w, where w is the tab
		// width.
		AppGameData		gData			= AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>	iconFunc;
		iconFunc					= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		float	tw;
		float	th;
		
		Vector3 initPosition	= new Vector3( 0.0f, 0.0f, 0.0f );
		
		// ボタンデリケート
		iconFunc.onUpAsButton	= OnTab;
		
		Rect[]	tRects				= new Rect[2];
		int[]	tNums				= new int[]{ imgIdx, imgIdx + 1 };
		tRects						= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
		
		// The tab's id is the category value, so OnTab can compare it with selectTab.
		GameObject obj				= GUI3DTextureBase.Instantiate( (int)kind, initPosition, tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );
		obj.transform.position		= new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z );
		obj.transform.Translate( -scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, 0 );
		tw			= obj.transform.localScale.x / 2.0f + obj.transform.localScale.x * id;
		th			= obj.transform.localScale.y / 2.0f;
		obj.transform.Translate( tw, th, -0.0001f );
		obj.transform.parent		= tabParent.transform;
		// tabの更新
		if( selectTab == kind ){
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}else{
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
		}
		
		obj.layer		= 10;
		
		tabList.Add( obj );
	}
	
	/**
	 * 表示初期化
	 */
	public void setList()
	{
		// Rebuilds the page in view: it refilters the items, updates the page label and buttons,
		// lays out up to listMax cells with count texts, and recomputes the drag limits, scroll
		// range, marks and bar.
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		AppGameData		gData			= AppFunc.Instance().getGameData();
		AppUserData		uData			= AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase>	textFunc;
		textFunc							= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>	iconFunc;
		iconFunc					= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3			initPosition			= new Vector3( 0.0f, 0.0f, 0.0f );
		string			name;
		float			tw, th;
		Rect[]			tRects;
		int[]			tNums;
		GameObject		tObj;
		int				setNum	= 0;
		
		// スローリング効果を取る
		impact				= 0.0f;

		CommonFunc.Instance().parenrCancelArray( listBase );
		CommonFunc.Instance().parenrCancelArray( numlist );

		// Returns the grid to its first column, so every rebuild starts unscrolled.
		listParent.transform.position		= new Vector3( 0.0f, 0.0f, 0.0f );
		listParent.transform.localPosition	= new Vector3( 0.0f, 0.0f, 0.0f );

		GetItem( selectTab );

		// For example, 13 items give ceil(13/12) = 2 pages and 0 items give 0.
		pageMax		= (int)System.Math.Ceiling( (float)itemList.Count / (float)listMax );

		name			= ( pageNow + 1 ).ToString();
		// For example, 13 items on page 0 show "1/2", and an empty list shows "0/0".
		if( itemList.Count <= 0 )
		{
			name			= "0";
		}
		name			 = name + "/" + pageMax.ToString();
		pageObj.GetComponent<GUI3DTextBase>().ChangeText( name );


		// prev is shown only when there are several pages and the current page is not the first.
		if( pageMax > 1 )
		{
			if( pageNow <= 0 ){
				prevBtn.SetActive( false );
			}else{
				prevBtn.SetActive( true );
			}
		}else{
			prevBtn.SetActive( false );
		}

		if( pageMax > 1 )
		{
			// For example, with pageMax 2 and pageNow 1 the result is 0, so next is hidden on the
			// last page.
			if( pageMax - ( pageNow + 1 ) <= 0 ){
				nextBtn.SetActive( false );
			}else{
				nextBtn.SetActive( true );
			}
		}else{
			nextBtn.SetActive( false );
		}
		
		// pageMax is 0 only for an empty list, and then the label is hidden.
		if( pageMax <= 0 ){
			pageObj.SetActive( false );
		}else{
			pageObj.SetActive( true );
		}

		// Starts at the page's first item, for example 12 on page 1, and stops after listMax
		// cells; setNum is the cell's index in listBase.
		for( int i = pageNow * listMax; i < itemList.Count; i ++ )
		{
			AppItem			item		= gData.getItemData( itemList[i].itemId );

			// Set on every pass because onUp is cleared after each cell is built.
			iconFunc.onDown		= OnListDown;
			iconFunc.onDrag		= OnListDrag;
			iconFunc.onUp		= OnListUp;
			iconFunc.onUpAsButton = OnListTap;

			tRects				= new Rect[1];
			tNums				= new int[]{ 3 };
			tRects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, tNums );
			tObj				= GUI3DTextureBase.Instantiate( itemList[i].itemId, initPosition, tRects, textureImagePaths[tNums[0]], baseMaterial, gData.m_ScaleGUI, iconFunc, GUIDefine.GUIAnchor.MiddleCenter, false );

			tObj.transform.position		= parentScrollBG.transform.position;
			// Cells fill columns of two: setNum / 2 gives the column, even numbers go to the upper
			// row and odd numbers to the lower row. For example, setNum 3 is in column 1, lower
			// row, at -W/2 + w/2 + w.
			tw			= -scrollBGWidth / 2.0f + tObj.transform.localScale.x / 2.0f + tObj.transform.localScale.x * ( setNum / columnCnt );
			th			= tObj.transform.localScale.y / 2.0f * ( setNum % columnCnt == 0 ? 1 : -1 );
			tObj.transform.Translate( tw, th, -0.0001f );
			tObj.transform.parent		= listParent.transform;
			tObj.layer		= 10;
			
			tObj.GetComponent<GUI3DTextureBase>().setItemImageTexture( string.Empty, ItemKind.Item, item.id, TextureSizeKind.S, 0 );

			listBase.Add( tObj );

			iconFunc.onUp		= null;
			
			name			= itemList[i].num.ToString();
			// The count text is anchored at its cell's bottom-left, then moved in by fixed
			// fractions of the cell size. Its collider is off so touches reach the cell.
			tObj			= GUI3DTextBase.Instantiate( 0, name, initPosition, TextAnchor.MiddleCenter, TextAlignment.Center, 42, Color.black, textFunc, baseTextMaterial );
			tObj.transform.position		= listBase[setNum].transform.position;
			tObj.transform.Translate( -listBase[setNum].transform.localScale.x / 2.0f, -listBase[setNum].transform.localScale.x / 2.0f, 0.0f );
			tw			= listBase[setNum].transform.localScale.x * 0.7752f;
			th			= listBase[setNum].transform.localScale.y * 0.1207f;
			tObj.transform.Translate( tw, th, -0.0001f );
			tObj.transform.parent		= listParent.transform;
			tObj.layer		= 10;
			tObj.GetComponent<MeshCollider>().enabled		= false;
						
			numlist.Add( tObj );
			
			setNum++;
			
			if( setNum >= listMax ){
				break;
			}
		}

		name			= string.Empty;
		if( listBase.Count <= 0 )
		{
			// The empty-list message is written only when no cell was built; otherwise the text is
			// cleared.
			name			= "かかしは所持していません。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText( name );

		dragLmtLeft		= parentScrollBG.transform.position.x - scrollBGWidth / 2.0f;
		dragLmtRight	= parentScrollBG.transform.position.x + scrollBGWidth / 2.0f;
		
		scrollBtmTrans	= 0;
		if( listBase.Count > 0 ) 
		{
			// The total width of the columns minus the view width. For example, 12 cells 120 wide
			// in a 632.9 view give 6 x 120 - 632.9 = 87.1; a negative result becomes 0.
			scrollBtmTrans	= listBase[0].transform.localScale.x * (float)System.Math.Ceiling( (float)listBase.Count / (float)columnCnt ) - scrollBGWidth;
			
			if( scrollBtmTrans < 0 ) scrollBtmTrans = 0;
		}
	
		scrollUpMark.SetActive( false );
		if( listBase.Count > 0 )
		{
			// The right mark shows when the last cell, less 30% of its width, still extends past
			// the view's right edge.
			if( dragLmtRight > listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2.0f  - listBase[listBase.Count - 1].transform.localScale.x * 0.3f )
			{
				scrollDownMark.SetActive( false );
			}else{
				scrollDownMark.SetActive( true );
			}
		}else{
			scrollDownMark.SetActive( false );
		}
		
		scrollBarList.SetActive( false );
		if( listBase.Count > 0 )
		{
			// The scroll bar is shown only when the last cell's right edge extends past the view.
			if( dragLmtRight < listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2.0f  )
			{
				scrollBarList.SetActive( true );
			}
		}
		
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		AppManager.GetAppManager().loadMaskActive( false );
	}

	/**
	 * 情報設置処理.
	 * @param 	cateNo	カテゴリ
	 */
	public void setInfo( ItemCategoryEnum cateNo )
	{
		// Only stores the category. InitView resets it to the scarecrow category, so a value set
		// here lasts only until the next activation.
		selectTab	= cateNo;
	}
			
	/**
	 * ボタン押下時.
	 * @param gui	選択したボタンのUI情報
	 */
	public void OnTab( GUI3DTextureBase gui )
	{
		AppGameData gData		= AppFunc.Instance().getGameData();
		AppUserData uData		= AppFunc.Instance().getUserData();

		// 既にこのタブなら終了
		if( gui.id == (int)selectTab ){
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		AppTextureData	texData		= AppFunc.Instance().getTextureData();
	
		selectTab	= (ItemCategoryEnum)gui.id;
		
		// タブの更新
		for( int i = 0; i < tabList.Count; i ++ ){
			if( (int)selectTab == tabList[i].GetComponent<GUI3DTextureBase>().id ){
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
				CommonFunc.Instance().debugLog( "true:" + i );
			}else{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
				CommonFunc.Instance().debugLog( "false:" + i );
			}
		}
		
		// The scroll background texture comes from textureAry, indexed by the tapped tab's id.
		scrollBGs[0].renderer.material.mainTexture		= texData.scrollTexture[textureAry[gui.id]];
		impact				= 0.0f;
		
		// A category change always returns to the first page before the list is rebuilt.
		pageNow				= 0;
		setList();
		
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
	}
	
	/**
	 * ページ押下時.
	 * @param gui	選択したボタンのUI情報
	 */
	public void OnPage( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		AppGameData gData		= AppFunc.Instance().getGameData();

		// id 0 goes back and id 1 goes forward, each clamped to the page range. For example, with
		// pageMax 2 a next tap on page 1 makes 2, which is clamped back to 1.
		switch( gui.id ){
		case 0:
			pageNow--;
			if( pageNow < 0 )
			{
				pageNow	= 0;
			}
			break;
		case 1:
			pageNow++;
			if( pageNow + 1 > pageMax )
			{
				pageNow		= pageMax - 1;
			}
			break;
		}
		
		impact				= 0.0f;
		setList();
	}

	/**
	 * 上がる処理.
	 */
	public void Rise()
	{
		// Moves the window down by initPosY, which is negative, then lets Update slide it up by
		// consMoveY per frame until y passes 0.
		SetInitPosition();
		base.gameObject.SetActive( true );

		dirAnime	= 1;
		isAnime		= true;
		
		moveY		= consMoveY;

		AppManager.GetAppManager().loadMaskActive( false );
	}

	/**
	 * 非表示処理.
	 */
	public void Hide()
	{
		// Gives the short menu back, then starts the slide down. A positive step left from a rise
		// is replaced by a large negative one.
		parentBase.shortMenu.shortMenuActive( true, false );

		if( moveY > 0 ){
			moveY	= -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime	= -1;
		isAnime		= true;
	}
	
	/**
	 * windowの初期化位置設定.
	 */
	public void SetInitPosition()
	{
		base.gameObject.transform.Translate( 0, initPosY, 0 );
	}

	/**
	 * 更新.
	 */
	private void Update() {
		if( isAnime )
		{
			AppGameData gData = AppFunc.Instance().getGameData();

			// 動かす
			base.gameObject.transform.Translate( 0, moveY, 0 );
			
			switch ( dirAnime )
			{
			case 1:
				if( moveY > 0 ){
					if( base.gameObject.transform.position.y > 0 ){
						base.gameObject.transform.position	= new Vector3( 0, 0, 0 );//positionZ
						// After the rise the step is already negative, so a later Hide keeps it as
						// is.
						moveY	= -consMoveY * gData.m_screenGUIRect.height * 5.0f;
						isAnime	= false;
					}
				}
				break;
			case -1:
				// At the end of the hide the built objects are destroyed and the position reset,
				// so the next Rise starts from the same offset.
				if( base.gameObject.transform.position.y <= initPosY ){
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

					moveY	= consMoveY * gData.m_screenGUIRect.height;
					isAnime	= false;
					setActive( false );
					base.gameObject.SetActive( false );
					base.gameObject.transform.position	= new Vector3( 0, 0, 0 );
				}
				break;
			}
		}
		
		// Continues a released drag: the same edge clamp as OnListDrag, but with impact as the
		// step.
		if( isImpact )
		{
			AppGameData gData = AppFunc.Instance().getGameData();

			float		tempL;
			
			if( listBase.Count > 0 ){
				tempL		= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2.0f;
			}else{
				tempL		= dragLmtLeft;
			}
			
			float		tempR;
			
			if( listBase.Count > 0 ){
				tempR		= listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2.0f;
			}else{
				tempR		=  dragLmtRight;
			}
			
			// あんまりスクロールしすぎると反応させない
			if( dragLmtLeft < tempL + impact || dragLmtRight > tempR + impact )
			{
				// x軸移動量を計算
				if( dragLmtLeft < tempL + impact )
				{
					moveX	= 0;
				}else{
					moveX	= -scrollBtmTrans;
				}
			}else{
				moveX	= listParent.transform.localPosition.x + impact;
				isDraged		= true;
			}
			listParent.transform.localPosition		= new Vector3( moveX, listParent.transform.localPosition.y, listParent.transform.localPosition.z );

			if( listBase.Count > 0 ){
				tempL		= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2.0f + listBase[0].transform.localScale.x * 0.3f;
			}else{
				tempL		= dragLmtLeft;
			}
			
			if( listBase.Count > 0 ){
				tempR		= listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2.0f - listBase[listBase.Count - 1].transform.localScale.x * 0.3f;
			}else{
				tempR		= dragLmtRight;
			}
			
			// スクロールviewのマークの表示非表示
			if( listBase.Count > 0 ){
				// The marks are updated only while at least 30% of an end cell is outside the
				// view.
				if( dragLmtLeft >= tempL || dragLmtRight <= tempR )
				{
					if( dragLmtLeft < tempL + impact )
					{
						scrollUpMark.SetActive( false );
					}else{
						scrollUpMark.SetActive( true );
					}

					if( dragLmtRight > tempR + impact )
					{
						scrollDownMark.SetActive( false );
					}else{
						scrollDownMark.SetActive( true );
					}
				}
			}
			
			// ドラック中かどうか
			isDraged	= ( pastX == nowX ) ? false : true;

			// スローリング効果
			if( impact > 0 ){
				impact -= 1.0f * gData.m_ScaleGUI;
				
				if( impact <= 0 ){
					isImpact	=  false;
				}
			}else{
				impact += 1.0f * gData.m_ScaleGUI;

				if( impact >=0 ){
					isImpact	=  false;
				}
			}
		}
		
		// スクロールバーの座標変更
		float		tw	= 0;
		if( listBase.Count > 0 ){
			float			disX	= listBase[0].transform.localScale.x * (float)System.Math.Ceiling( (float)listBase.Count / (float)columnCnt ) - scrollBGWidth;
			if( disX > 0 ){
				float		listX	= listParent.transform.position.x;
				tw	= scrollBGWidth * listX / disX;
			}
			scrollBarList.transform.position	= new Vector3( scrollBarInitPos.x - tw, scrollBarList.transform.position.y, scrollBarList.transform.position.z );
		}
	}

	// ---------- private

	/**
	 * アイテムのリスト分け.
	 * @param 	ctgryNo	カテゴリ
	 */
	private void GetItem( ItemCategoryEnum ctgryNo )
	{
		// Rebuilds itemList from the user's items, keeping only those of the given category with a
		// count above 0 that pass checkAppItemInterval. Each one is copied into a new UserItem.
		AppGameData		gData		= AppFunc.Instance().getGameData();
		AppUserData		uData		= AppFunc.Instance().getUserData();
		
		itemList.Clear();

		for( int i = 0; i < uData.m_item.Count; i ++ ){
			AppItem		item		= gData.getItemData( uData.m_item[i].itemId );

			// カテゴリが違うなら
			if( ctgryNo != item.category ){
				continue;
			}
			
			// 持ってなかったら
			if( uData.m_item[i].num <= 0 ){
				continue;
			}
			
			// サーバチェックとAppManagerチェック
			if( !gData.checkAppItemInterval( item.id ) )
			{
				// リミット外ならば
				continue;
			}
			
			UserItem userItem		= new UserItem();
			userItem.setItemId( uData.m_item[i].itemId );
			userItem.setNum( uData.m_item[i].num );
			itemList.Add( userItem );
		}
	}

	/**
	 * しめるボタンのonMouse変更処理.
	 * @param 	gui		コールバック
	 */
	public void ChangeEndBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func )
	{
		// Replaces the close button's handlers; InitView builds it without any.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}

	/**
	 * ボタン触り始め.
	 * @param gui	選択したボタンのUI情報
	 */
	public void OnBtnDown( GUI3DTextureBase gui ){
		// Frame 1 is the pressed look and frame 0 the normal look.
		gui.ChangeTexture( 1 );
	}

	/**
	 * ボタン触り終わり.
	 * @param gui	選択したボタンのUI情報
	 */
	public void OnBtnUp( GUI3DTextureBase gui ){
		gui.ChangeTexture( 0 );
	}

	/**
	 * ボタン抜けた時.
	 * @param gui	選択したボタンのUI情報
	 */
	public void OnBtnExit( GUI3DTextureBase gui ){
		gui.ChangeTexture( 0 );
	}
	
	/**
	 * リスト触り始めた時.
	 * @param gui	選択したボタンのUI情報
	 */
	public void OnListDown( GUI3DTextureBase gui )
	{
		// Starts a touch: records where it began, marks it as not yet a drag and stops any fling
		// in progress.
		AppGameData 	gData 		= AppFunc.Instance().getGameData();

		// タッチしているx座標を取得.
		pastX	= Input.mousePosition.x;

		isDraged	= false;
		
		initTouchPos	= Input.mousePosition.x;
		isInitTap		= true;

		// スローリング効果を取る
		impact			= 0.0f;
		isImpact		= false;
	}

	/**
	 * リスト触り終わり.
	 * @param gui	選択したボタンのUI情報
	 */
	public void OnListUp( GUI3DTextureBase gui )
	{
		// 離したらスローリング効果開始
		isImpact		= true;
	}

	/**
	 * リストタップ.
	 * @param gui	選択したボタンのUI情報
	 */
	public void OnListTap( GUI3DTextureBase gui )
	{
		// Runs only if the touch did not turn into a drag.
		if( !isDraged )
		{
			AppGameData gData	= AppFunc.Instance().getGameData();

			// Shifts the pointer x so that screen center is 0, then ignores taps outside the
			// scroll view's left and right edges.
			if( parentScrollBG.transform.position.x - scrollBGWidth / 2.0f > Input.mousePosition.x - gData.m_screen_width / 2.0f ||
				parentScrollBG.transform.position.x + scrollBGWidth / 2.0f < Input.mousePosition.x - gData.m_screen_width / 2.0f  )
			{
				return;
			}

			// A release more than a fifth of the screen width from the touch-down point is
			// ignored; for example, 128 pixels on a 640-wide screen.
			if( Math.Abs( initTouchPos - Input.mousePosition.x ) > gData.m_screen_width / 10.0f * 2.0f )
			{
				return;
			}

			SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
			
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
			AppUserData		uData		= AppFunc.Instance().getUserData();
			
			// スローリング効果を取る
			impact				= 0.0f;
			
			CommonFunc.Instance().debugLog( gui.id );
			
			parentBase.detailWnd.setActive( true );
			
			// Looks up the tapped item for its count; if no entry matches, the new UserItem's own
			// num is shown.
			UserItem	userItem	= new UserItem();
			foreach( UserItem item in itemList )
			{
				if( gui.id != item.itemId )
				{
					continue;
				}
				userItem	= item;
				break;
			}
			
			string			explain		= "このアイテムを使いますか？\n" + "所持数:" + userItem.num.ToString();
			parentBase.detailWnd.setInfo( ItemKind.Item, gui.id, gData.getItemData( gui.id ).explanation, explain );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>	exitFunc;
			exitFunc					= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			exitFunc.onDown				= parentBase.detailWnd.OnBtnDown;
			exitFunc.onExit				= parentBase.detailWnd.OnBtnExit;
			exitFunc.onUp				= parentBase.detailWnd.OnBtnUp;
			// Yes sends the use request, with cp "1" for a couple farm and "0" otherwise, plus the
			// item id; the reply goes to getRequestItemFarm.
			exitFunc.onUpAsButton		= delegate( GUI3DTextureBase g )
			{
				SingletonAudio<SoundPlayer>.instance.playSE( "ok" );

				Hashtable post			= new Hashtable();
				
				if( gData.m_selectFarmType != FarmType.Couple )
				{
					post.Add( "cp", "0" );
				}else{
					post.Add( "cp", "1" );
				}
				
				post.Add( "item", gui.id.ToString() );
				SingletonMonoBehaviour<ApiRequest>.Instance.Request( "farm.use_farm_item", post, getRequestItemFarm );

				return;

			};
			
			parentBase.detailWnd.ChangeYesBtnFunc( exitFunc );
			
			// No hides the detail window and the mini message window and sends nothing.
			exitFunc.onUpAsButton		= delegate( GUI3DTextureBase g )
			{
				parentBase.detailWnd.Hide();
				AppManager.GetAppManager().miniMesWnd.Hide();
			};
			
			parentBase.detailWnd.ChangeNoBtnFunc( exitFunc );
			
			parentBase.detailWnd.Rise();
		}
	}

	/**
	 * リストドラッグ.
	 * @param gui	選択したボタンのUI情報
	 */
	private void OnListDrag( GUI3DTextureBase gui )
	{
		// Moves the grid by the pointer's change in x since the last event, in screen pixels,
		// inside the same edge clamp that the fling uses.
		AppGameData 	gData 		= AppFunc.Instance().getGameData();

		// タッチしているx座標を取得.
		nowX	= Input.mousePosition.x;

		// x軸移動量を計算
		float		tempL;

		if( listBase.Count > 0 ){
			tempL		= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2.0f;
		}else{
			tempL		= dragLmtLeft;
		}
		
		float		tempR;
		
		if( listBase.Count > 0 ){
			tempR		= listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2.0f;
		}else{
			tempR		=  dragLmtRight;
		}

		// あんまりスクロールしすぎると反応させない
		if( dragLmtLeft < tempL + ( nowX - pastX ) || dragLmtRight > tempR + ( nowX - pastX ) )
		{
			// x軸移動量を計算
			if( dragLmtLeft < tempL + ( nowX - pastX ) )
			{
				moveX	= 0;
			}else{
				moveX	= -scrollBtmTrans;
			}
		}else{
			moveX	= listParent.transform.localPosition.x + ( nowX - pastX );
			isDraged		= true;
		}
		listParent.transform.localPosition		= new Vector3( moveX, listParent.transform.localPosition.y, listParent.transform.localPosition.z );
		
		// ドラック中かどうか
		isDraged	= ( pastX == nowX ) ? false : true;
		
		// 初期ドラック、ドラックにならないように生成する
		if( isInitTap )
		{
			float		movedTouchPos;
			if( initTouchPos > nowX ){
				movedTouchPos	= initTouchPos - nowX;
			}else{
				movedTouchPos	= nowX - initTouchPos;
			}
			if( movedTouchPos < 10 )
			{
				isDraged	= false;		// ドラックにはさせない
			}else{
				isInitTap	= false;		// 初期ドラック終了
			}
		}

		// スローリング効果
		impact	= nowX - pastX;
		
		if( listBase.Count > 0 ){
			tempL		= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2.0f + listBase[0].transform.localScale.x * 0.3f;
		}else{
			tempL		= dragLmtLeft;
		}
		
		if( listBase.Count > 0 ){
			tempR		= listBase[listBase.Count - 1].transform.position.x + listBase[listBase.Count - 1].transform.localScale.x / 2.0f - listBase[listBase.Count - 1].transform.localScale.x * 0.3f;
		}else{
			tempR		= dragLmtRight;
		}

		// スクロールviewのマークの表示非表示
		if( listBase.Count > 0 ){
			if( dragLmtLeft >= tempL || dragLmtRight <= tempR )
			{
				if( dragLmtLeft < tempL + ( nowX - pastX ) )
				{
					scrollUpMark.SetActive( false );
				}else{
					scrollUpMark.SetActive( true );
				}

				if( dragLmtRight > tempR + ( nowX - pastX ) )
				{
					scrollDownMark.SetActive( false );
				}else{
					scrollDownMark.SetActive( true );
				}
			}
		}
		// Updated last, so the next event measures its step from this one.
		pastX	= nowX;
	}


	// ----------- レスポンスメソッド

	/**
	 * アイテム使用のレスポンス.
	 * @param result	結果群体
	 */
	public void getRequestItemFarm( ApiRequest.Result result )
	{
		// Stops at once when serverRequestState rejects the result.
		CommonFunc.Instance().debugLog( "RequestItemFarm" );
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) ){
			return;
		}

		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		// Code 0 is success: a mini message is shown, the detail window and mini message are
		// hidden, parentBase.actMenuItemScare is hidden, and the parent returns to its base scene.
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			CommonFunc.Instance().debugLog( "RequestItemFarm ok" );
			
			AppUserData			uData			= AppFunc.Instance().getUserData();
			IDictionary					dic		= (IDictionary)MiniJSON.Json.Deserialize( result.text );
			
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

			AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );
			AppManager.GetAppManager().miniMesWnd.Rise( 1.11f );
			AppManager.GetAppManager().miniMesWnd.ChangeExplain( "アイテムを使用しました" );

			parentBase.detailWnd.Hide();
			AppManager.GetAppManager().miniMesWnd.Hide();
			parentBase.actMenuItemScare.Hide();
			parentBase.SetTouchEnable( false );
			parentBase.CurtainDefault3D.SetActive( false );
			parentBase.scene		= parentBase.baseScene;
		}else{
			parentBase.SetTouchEnable( false );
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>	exitFunc;
			exitFunc						= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string					errorMessage	= string.Empty;
			// Each known code maps to a fixed message, and any other code gets a general error
			// message.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
			{
			case 1:
				errorMessage	= "使用できないアイテムです";
				break;
			case 2:
				errorMessage	= "アイテムを持っていません";
				break;
			case 3:
				errorMessage	= "有効時間が24時間以上あるため使用できません";
				break;
			case 10:
				errorMessage	= "離婚申請中のため行動できません";
				break;
			default:
				errorMessage	= "エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain( errorMessage );
			
			// Closing the error window reloads the "MainFarm" scene.
			exitFunc.onUpAsButton		= delegate( GUI3DTextureBase gui ){
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
				
				AppManager.GetAppManager().errorWnd.Hide();
				parentBase.SetTouchEnable( false );
				CommonFunc.Instance().changeScene( "MainFarm", true, true );
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( exitFunc );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
			return;
		}
	}
}
