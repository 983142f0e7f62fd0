/*
 * Builds and drives an appearance picker as a Unity component parented under a UserEntryBase GUI.
 * Instantiate attaches the component, and Init scales the size fractions to screen units and
 * leaves the object hidden. setActive(true) runs InitView, which packs every needed texture into
 * one atlas and builds the backgrounds, the preview avatar, the texts, the back and next buttons,
 * and the scroll marks and bars. setTab picks a category tab (gameData.m_clothesKind), and setList
 * rebuilds a grid of owned items for that category. Tapping an item edits parentBase.userWear and
 * refreshes the preview, the sense total and the cursors, while the drag handlers and Update
 * scroll the grid and the tab column. setActive(false) destroys the whole built tree.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserEntryClothes : MonoBehaviour {
	/// <summary>
	/// Set once by Init; supplies the sex, the owned lists, the worn set and the sibling screens
	/// that OnBack and OnNext switch to.
	/// </summary>
	public UserEntryBase parentBase{ get; private set; }
	/// <summary>
	/// Root of everything InitView builds; setActive(false) destroys it and all of its children, so
	/// each later activation starts from an empty tree.
	/// </summary>
	public GameObject GUI			{ get; private set; }
	/// <summary>
	/// Parent of every grid cell, sense label and cursor; scrolling the grid only changes this
	/// object's localPosition.y.
	/// </summary>
	public GameObject listParent	{ get; private set; }
	/// <summary>
	/// Parent of the category tabs; tab scrolling only changes this object's localPosition.y.
	/// </summary>
	public GameObject tabParent		{ get; private set; }

	public GameObject background	{ get; private set; }	//背景
	public GameObject sense			{ get; private set; }	//センステキスト
	public GameObject senseVal		{ get; private set; }	//センス値
	public GameObject avatarName	{ get; private set; }	//アバター名
	public GameObject backBtn		{ get; private set; }	//back
	public GameObject nextBtn		{ get; private set; }	//next
	public GameObject comment		{ get; private set; }	//コメント
	public GameObject commentBG		{ get; private set; }	//コメント背景
	public GameObject avatar		{ get; private set; }	//プレビュー用アバター
	/// <summary>
	/// Holds a fraction of the screen width until Init multiplies it in place, and a size in screen
	/// units after that; for example 0.1321 on a 1000-wide screen becomes 132.1.
	/// </summary>
	public float scrollBGTabWidth   = 0.1321f;      //スクロールバー背景幅
	public float scrollBGTabHeight  = 0.7405f;      //スクロールバー背景高さ
	/// <summary>
	/// Filled with the pieces of the tab background window by setOnePlanePopWindow in InitView.
	/// </summary>
	public List<GameObject> scrollBGsTab;
	public GameObject parentScrollBGTab;
	public Material matScrollBGTab;
	/// <summary>
	/// Tabs in the order tabCreate adds them, so index equals the tab's row; the last entry gives
	/// the bottom edge for the tab scroll limits.
	/// </summary>
	public List<GameObject> listTab { get; private set; }       //データリスト
	public float scrollBGListWidth  = 0.53116f;      //スクロールバー背景幅
	public float scrollBGListHeight = 0.7405f;      //スクロールバー背景高さ
	public List<GameObject> scrollBGsList;
	public GameObject parentScrollBGList;
	public Material matScrollBGList;
	/// <summary>
	/// One cell per itemList entry, in the same order, so each cell's GUI id (its loop index) can
	/// index itemList directly in OnListTap.
	/// </summary>
	public List<GameObject> listBase { get; private set; }      //データリスト
	/// <summary>
	/// Per-cell sense bonus texts, created hidden and stacked on the matching listSenseBG entry.
	/// </summary>
	public List<GameObject> listAtr { get; private set; }
	/// <summary>
	/// Per-cell "worn" markers; each one's GUI id is the avatar id, which is tested against
	/// parentBase.userWear.itemIds to show or hide it.
	/// </summary>
	public List<GameObject> listCursor { get; private set; }    //カーソルリスト
	public List<GameObject> listSenseBG { get; private set; }
	public float avatarBGWidth      = 0.30816f;     //アバター背景幅
	public float avatarBGHeight     = 0.6905f;      //アバター背景高さ
	public List<GameObject> avatarBGs;
	public GameObject parentAvatarBG;
	public Material matAvatarBG;
	/// <summary>
	/// Moved each frame by Update, downward from scrollBarInitPosList in proportion to how far
	/// listParent has scrolled.
	/// </summary>
	public GameObject scrollBarList { get; private set; }   //擬似的なスクロールバー

	public GameObject scrollBarTab  { get; private set; }   //擬似的なスクロールバー

	/// <summary>
	/// Up and down marks that OnTabDrag and Update show while tab content lies beyond the top or
	/// bottom edge of the tab background.
	/// </summary>
	public GameObject scrollUpMarkTab	{ get; private set; }
	public GameObject scrollDownMarkTab	{ get; private set; }

	public GameObject scrollUpMarkList	{ get; private set; }
	public GameObject scrollDownMarkList	{ get; private set; }

	/// <summary>
	/// Cleared on press and set to true only after the pointer has moved between drag steps and has
	/// left the 10-unit tap zone; OnListTap ignores taps while it is true.
	/// </summary>
	public bool  isDraged	{ get; private set; }           //ドラッグしたか（解像度独立座標系）
	/// <summary>
	/// Target local y for whichever parent is being scrolled; the list and tab handlers and both
	/// fling branches of Update all write this same field.
	/// </summary>
	public float moveY		{ get; private set; }           //移動値（解像度独立座標系）
	/// <summary>
	/// Mouse y, in screen pixels, from the previous drag step; the per-step movement is nowY minus
	/// pastY.
	/// </summary>
	public float pastY		{ get; private set; }           //前回値（解像度独立座標系）
	public float nowY		{ get; private set; }           //今回値（解像度独立座標系）

	public bool  isDragedTab	{ get; private set; }           //ドラッグしたか（解像度独立座標系）
	public float moveYTab		{ get; private set; }           //移動値（解像度独立座標系）
	public float pastYTab		{ get; private set; }           //前回値（解像度独立座標系）
	public float nowYTab		{ get; private set; }           //今回値（解像度独立座標系）

	/// <summary>
	/// Mouse y at the moment the tab press began; OnTabDrag uses it for the 10-unit tap zone and
	/// OnTabTap for the one-tenth-screen distance check.
	/// </summary>
	public float initTouchTabPos;
	/// <summary>
	/// True from the press until a drag step first moves 10 units or more away from
	/// initTouchTabPos.
	/// </summary>
	public bool  isInitTapTab;
	public float initTouchListPos;
	public bool  isInitTapList;

	/// <summary>
	/// Last per-step drag delta of the grid; after release, Update adds it to the scroll every
	/// frame while shrinking it toward zero.
	/// </summary>
	public float impactList;
	/// <summary>
	/// Set by OnListUp to start the fling and cleared by Update once impactList reaches or crosses
	/// zero.
	/// </summary>
	public bool  isImpactList;

	public float impactTab;
	public bool  isImpactTab;

	/// <summary>
	/// World y of the top and bottom edges of the list background, set in setList; scrolling clamps
	/// the cells against these two values.
	/// </summary>
	public float dragLmtTop		{ get; private set; }
	public float dragLmtBottom	{ get; private set; }

	public float dragLmtTopTab		{ get; private set; }
	public float dragLmtBottomTab	{ get; private set; }

	public int selectTab	{ get; private set; }

	/// <summary>
	/// Largest local y listParent may reach, which is total row height minus viewport height,
	/// clamped at 0; the drag and the fling snap to this value at the bottom end.
	/// </summary>
	public float scrollBtmTrans;
	public float scrollBtmTransTab;
	/// <summary>
	/// Position of the list scroll bar with the content at the top, captured once InitView has
	/// placed the bar; Update offsets the bar from this y.
	/// </summary>
	public Vector3 scrollBarInitPosList;
	public Vector3 scrollBarInitPosTab;

	/// <summary>
	/// Index order matters: the atlas UV rects keep this order, and the code picks parts by number
	/// (0 background, 4/5 back, 6/7 next, 8/9 marks, 10–19 tab pairs, 20 cell, 21 cursor, 22
	/// comment background, 23 bar, 25 sense background).
	/// </summary>
	public string[] textureImagePaths;                             //必要なテクスチャのファイルパス
	public Texture2D[] texBase;                                    //元画像
	public Texture2D texMain;                                      //上記元画像で作ったアトラス
	/// <summary>
	/// UV rect of each source texture inside texMain, at the same index as textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;                                         //アトラス内でのテクスチャUV座標
	public Material baseMaterial;                                  //パーツ類基準マテリアル
	public Material baseTextMaterial;                              //テキスト基準マテリアル
	/// <summary>
	/// Owned items of the current category that pass the sex and married filters, rebuilt by
	/// setKindList; cell i of the grid shows entry i.
	/// </summary>
	public List<UserHaveAvatar> itemList;					

	public int senseInitVal = 0;							//値
	public int senseAfterVal = 0;							//値

	public UserWearAvatar wearAvatar	{ get; private set; }
	public bool initCreateFlag = true;
	/// <summary>
	/// Either the man or the woman owned list, chosen by setHaveAvatar; setKindList reads it, so it
	/// must be set before setList runs.
	/// </summary>
	public List<UserHaveAvatar> haveAvatar;
	/// <summary>
	/// Cells per grid row: cell n goes to column n % columnCnt and row n / columnCnt, so cell 7
	/// with 5 columns sits in column 2 of row 1.
	/// </summary>
	public int columnCnt = 5;
	/// <summary>
	/// Tabs per row, used only by Update's tab scroll bar math, where it makes the row count equal
	/// to the tab count.
	/// </summary>
	public int columnCntTab = 1;

	public AvatarCategoryEnum category;

	/// <summary>
	/// 作成
	/// </summary>
	/// <param name="parent"></param>
	/// <returns></returns>
	public static UserEntryClothes Instantiate( UserEntryBase parent ) {
		// The new object is placed under the parent's GUI, and Init runs before the component is
		// returned, so callers receive an object that is already hidden.
		GameObject go = new GameObject( "UserEntryClothes" );
		go.transform.parent = parent.GUI.transform;
		go.AddComponent< UserEntryClothes >();
		go.GetComponent< UserEntryClothes >().Init( parent );
		UserEntryClothes obj = go.GetComponent< UserEntryClothes >();
		return obj;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="parent"></param>
	public void Init( UserEntryBase parent ) {
		// Each size fraction is turned into screen units exactly once here, and every later layout
		// step uses the scaled values.
		scrollBGTabWidth  *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGTabHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsTab = new List<GameObject>();
		// Each of the three pop windows gets its own material, so the sex colour that setList
		// gives the avatar background does not spread to the scroll backgrounds.
		matScrollBGTab = CommonFunc.Instance().createMaterial(1.0f);

		
		scrollBGListWidth  *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGListHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsList = new List<GameObject>();
		matScrollBGList = CommonFunc.Instance().createMaterial(1.0f);

		avatarBGWidth  *= AppFunc.Instance().getGameData().m_screenRect.width;
		avatarBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		avatarBGs = new List<GameObject>();
		matAvatarBG = CommonFunc.Instance().createMaterial(1.0f );

		// All of the list containers are created empty here; InitView, setTab and setList fill
		// them later.
		this.parentBase = parent;
		listTab = new List<GameObject>();
		listBase = new List<GameObject>();
		listCursor = new List<GameObject>();
		listAtr = new List<GameObject>();
		listSenseBG = new List<GameObject>();

		itemList = new List<UserHaveAvatar>();

		scrollBarInitPosList = new Vector3();
		scrollBarInitPosTab = new Vector3();

		// The object stays hidden and nothing visible is built until setActive(true) calls
		// InitView.
		this.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// テクスチャ解放
	/// </summary>
	public void OnDestroy() {
		// Releases the atlas and the two base materials, then runs setActive(false) to take down
		// the GUI tree as well.
		GameObject.Destroy(texMain);
		GameObject.Destroy(baseMaterial);
		GameObject.Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// 描画設定
	/// </summary>
	/// <param name="isActive"></param>
	public void setActive( bool isActive ) {
		// Deactivating destroys the atlas, the materials and the whole GUI tree (tabParent and
		// listParent are its children). Any stored reference to those parts then points at a
		// destroyed object until InitView rebuilds them.
		this.gameObject.SetActive( isActive );
		if ( !isActive ) {
			GameObject.Destroy( texMain );
			GameObject.Destroy( baseMaterial );
			GameObject.Destroy( baseTextMaterial );
			GameObject.Destroy( this.tabParent );
			GameObject.Destroy( this.listParent );
			GameObject.Destroy ( this.GUI );
		} else {
			// Activating rebuilds the view, frees assets no longer referenced, and hides the load
			// indicator that OnNext and OnBack turned on before switching screens.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		}	
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void InitView() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> d_nullText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> d_nullTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 text_offset = new Vector3( 0.0f, 0.0f, 0.0f );
		Vector3 text_pos;
		string message;
		Rect[] rects;
		int[] texIndecies;
		
		// A fresh root is made on every call; it is setActive(false) that removes the previous
		// one.
		GUI = new GameObject( "GUI" );
		GUI.transform.parent = this.transform;

		listParent = new GameObject( "List" );
		listParent.transform.parent = this.GUI.transform;
		tabParent = new GameObject( "Tab" );
		tabParent.transform.parent = this.GUI.transform;
		// Holders for the pieces that setOnePlanePopWindow creates for the tab, list and avatar
		// windows.
		parentScrollBGTab = new GameObject( "parentScrollBGTab" );
		parentScrollBGTab.transform.parent = this.GUI.transform;
		parentScrollBGList = new GameObject( "parentScrollBGList" );
		parentScrollBGList.transform.parent = this.GUI.transform;
		parentAvatarBG = new GameObject( "parentAvatarBG" );
		parentAvatarBG.transform.parent = this.GUI.transform;
		// InitView clears this flag each time it runs; no shown code reads it.
		initCreateFlag = false;
		
		
		textureImagePaths = new string[] {
			"Image/GUI/Window/window_007",
			"Image/null",
			"Image/null",
			"Image/null",
			"Image/GUI/Button/button_163_0",
			"Image/GUI/Button/button_163_1",
			"Image/GUI/Button/button_182_0",
			"Image/GUI/Button/button_182_1",
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			"Image/GUI/Tab/tab_014_0",
			"Image/GUI/Tab/tab_014_1",
			"Image/GUI/Tab/tab_015_0",
			"Image/GUI/Tab/tab_015_1",
			"Image/GUI/Tab/tab_017_0",
			"Image/GUI/Tab/tab_017_1",
			"Image/GUI/Tab/tab_018_0",
			"Image/GUI/Tab/tab_018_1",
			"Image/GUI/Tab/tab_019_0",
			"Image/GUI/Tab/tab_019_1",

			"Image/GUI/Item/item_s",
			"Image/GUI/Parts/parts_023",
			"Image/GUI/Parts/parts_024",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Item/scrollMark",
            "Image/GUI/Icon/icon_021",
			
		};
		
		// Loads each listed texture from Resources at the same index; the entries are then packed
		// together.
		texBase = new Texture2D[ textureImagePaths.Length ];
		
		for( int i = 0; i < textureImagePaths.Length; i++ ) {
			texBase[ i ] = ( Texture2D )Resources.Load( textureImagePaths[ i ] );
		}
		
		// PackTextures grows texMain into an atlas with 1 pixel of padding and at most 4096 pixels
		// per side, and returns one normalized UV rect per source texture in input order.
		texMain = new Texture2D( 0, 0 );
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		// One material over the atlas serves every textured part built below.
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Drops the references to the source textures so that the later
		// Resources.UnloadUnusedAssets call can free them.
		for( int i = 0; i < textureImagePaths.Length; i++ ) {
			texBase[ i ] = null;
		}
		
		System.GC.Collect();
		
		// A new int[1] holds {0}, so the background uses atlas entry 0.
		rects = new Rect[ 1 ];
		texIndecies = new int[ 1 ];
		
		// 背景
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIndecies);
		// The background is placed at z 10; most later parts take their z from the background's z
		// and step slightly toward negative z from there.
		background = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, 10.0f),
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			d_nullTexture,
			GUIDefine.GUIAnchor.MiddleCenter
		);
		// Layer 2 is Unity's built-in Ignore Raycast layer; buttons, tabs and grid cells are not
		// moved to it, so they keep receiving pointer events.
		background.layer = 2;
		background.transform.parent = this.GUI.transform;
		// baseMaterial is swapped for the material the background renderer actually uses, and
		// every later textured part is built with that one.
		baseMaterial = this.background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//アバターポップアップ
		AppTextureData texData = AppFunc.Instance().getTextureData();
		// The avatar backdrop comes from a shared texture in texData rather than from this
		// screen's atlas, and it uses no handlers.
		CommonFunc.Instance().setOnePlanePopWindow(
			texData.scrollPath["parts_014"], texData.scrollTexture["parts_014"],
			this.avatarBGWidth, this.avatarBGHeight, 0,
			this.avatarBGs, this.parentAvatarBG, gameData.m_ScaleGUI, matAvatarBG,
			FilterMode.Point, false, d_nullTexture
			);
		this.parentAvatarBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.8336f, 0.5117f, background.transform.position.z));
		// Moves the backdrop 10 units further along z than the position setGUI3DPosition returned.
		this.parentAvatarBG.transform.Translate(0.0f, 0.0f, 10.0f);
		// Resizes only the first backdrop piece, relative to the background's scale.
		this.avatarBGs[ 0 ].transform.localScale = new Vector3(
			this.background.transform.localScale.x * 0.2887f,
			this.background.transform.localScale.y * 0.664f,
			1.0f
			);

		// アバター
		avatar = Instantiate(Resources.Load("Prefab/Avatar")) as GameObject;
		avatar.GetComponent<AvatarBase>().Init(
			parentBase.userWear,
			parentBase.userSex,
			string.Empty
		);
		// The preview's sprite is set not to play at start, and its end frame is set to 0.
		avatar.GetComponent<AvatarBase>().m_sprite.PlayAtStart = false;
		avatar.GetComponent<AvatarBase>().m_sprite.EndFrame = 0.0f;
		avatar.transform.localScale = new Vector3(
			gameData.m_ScaleGUI * 0.46f,
			gameData.m_ScaleGUI * 0.46f,
			1.0f
		);
		avatar.transform.position = parentAvatarBG.transform.position;
		// Moves the avatar down by half the backdrop height and slightly toward negative z, so its
		// origin sits on the backdrop's lower edge, in front of it.
		avatar.transform.Translate( 0.0f, -avatarBGs[0].transform.localScale.y / 2.0f, -0.001f );
		avatar.layer = 2;
		avatar.transform.parent = GUI.transform;
		
		
		// コメント背景
		rects = new Rect[ 1 ];
		// The comment background is atlas entry 22, placed near the top centre of the screen.
		texIndecies = new int[]{22};
		rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIndecies);
		commentBG = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			d_nullTexture
		);
		commentBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.95f, background.transform.position.z));
		commentBG.transform.Translate( 0.0f, 0.0f, -0.0001f );
		commentBG.layer = 2;
		commentBG.transform.parent = GUI.transform;
		
		// コメント
		int textSize = 50;
		// The comment text is centred on its background and stepped slightly toward negative z so
		// that it draws in front.
		message = "容姿を選んでください";
		comment = GUI3DTextBase.Instantiate(
			0,
			message,
			text_offset,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			textSize,
			Color.black,
			d_nullText
		);
		comment.transform.position = commentBG.transform.position;
		comment.transform.Translate( 0.0f, 0.0f, -0.0001f );
		comment.layer = 2;
		comment.transform.parent = GUI.transform;
		// The comment's text material is kept as baseTextMaterial and passed to every later text,
		// so all texts share it.
		baseTextMaterial = comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// センス名
		textSize = 50;
		// The sense texts sit just in front of the background in z.
		text_offset = new Vector3( 0.0f, 0.0f, background.transform.position.z - 0.0001f );
		message = "センス";
		sense = GUI3DTextBase.Instantiate(
			0,
			message,
			text_offset,
			TextAnchor.MiddleLeft,
			TextAlignment.Left,
			textSize,
			Color.black,
			d_nullText,
			baseTextMaterial
		);
		text_pos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.7042f, 0.1312f, 0.0f));
		sense.transform.Translate(text_pos);
		sense.layer = 2;
		sense.transform.parent = GUI.transform;
		// The label and the value start hidden; calcSense still writes the value text.
		this.sense.SetActive ( false );
		
		//センス値
		text_pos = new Vector3();
		textSize = 50;
		text_offset = new Vector3( 0.0f, 0.0f, background.transform.position.z - 0.0001f );
		message = string.Empty;
		senseVal = GUI3DTextBase.Instantiate(
			0,
			message,
			text_offset,
			TextAnchor.MiddleRight,
			TextAlignment.Right,
			textSize,
			Color.black,
			d_nullText,
			baseTextMaterial
		);
		text_pos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9621f, 0.1312f, 0.0f));
		senseVal.transform.Translate(text_pos);
		senseVal.layer = 2;
		senseVal.transform.parent = GUI.transform;
		this.senseVal.SetActive ( false );
				
		//アバター名
		text_pos = new Vector3();
		// The avatar name is centred under the backdrop and filled in by calcSense.
		textSize = 46;
		text_offset = new Vector3( 0.0f, 0.0f, background.transform.position.z - 0.0001f );
		message = string.Empty;
		avatarName = GUI3DTextBase.Instantiate(
			0,
			message,
			text_offset,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			textSize,
			Color.black,
			d_nullText,
			baseTextMaterial
		);
		text_pos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.8336f, 0.1312f, 0.0f));
		avatarName.transform.Translate(text_pos);
		avatarName.layer = 2;
		avatarName.transform.parent = GUI.transform;
		
		//ボタンイベント
		d_nullTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnBtnDown);
		d_nullTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnBtnUp);
		d_nullTexture.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(this.OnBtnExit);
		d_nullTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnBack);
		rects = new Rect[ 2 ];
		texIndecies = new int[]{4,5};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndecies);
		backBtn = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			d_nullTexture
		);
		// The button is placed at the top-left screen corner and shifted by half its scale, so its
		// corner lines up with that screen corner.
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 1.0f, background.transform.position.z));
		backBtn.transform.Translate(
			backBtn.transform.localScale.x / 2.0f,
			-backBtn.transform.localScale.y / 2.0f,
			-0.0001f
		);
		backBtn.transform.parent = GUI.transform;
		
		d_nullTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnNext);
		rects = new Rect[ 2 ];
		texIndecies = new int[]{6,7};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndecies);
		nextBtn = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			d_nullTexture
		);
		// The same corner alignment is mirrored to the top-right.
		nextBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		nextBtn.transform.Translate(
			-nextBtn.transform.localScale.x / 2.0f,
			-nextBtn.transform.localScale.y / 2.0f,
			-0.0001f
		);
		nextBtn.transform.parent = GUI.transform;
		
		// The handlers are cleared so that the parts built next do not inherit the button
		// behaviour.
		d_nullTexture.onDown = null;
		d_nullTexture.onUp = null;
		d_nullTexture.onExit = null;
		d_nullTexture.onUpAsButton = null;

		// タブ背景
		d_nullTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnTabDown);
		d_nullTexture.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(this.OnTabDrag);
		d_nullTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnTabUp);

		CommonFunc.Instance().setOnePlanePopWindow(
			texData.scrollPath["parts_047"], texData.scrollTexture["parts_047"],
			this.scrollBGTabWidth, this.scrollBGTabHeight, 0,
			this.scrollBGsTab, this.parentScrollBGTab, gameData.m_ScaleGUI, matScrollBGTab,
			FilterMode.Point, true, d_nullTexture
			);
		// The requested x is the left edge: the window is centred there and then shifted right by
		// half its width, at z 15.
		this.parentScrollBGTab.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0211f, 0.4703f, 15.0f));
		float scrX = this.scrollBGTabWidth / 2.0f;
		this.parentScrollBGTab.transform.Translate( scrX, 0.0f, 0.0f );

		d_nullTexture.onDown = null;
		d_nullTexture.onDrag = null;
		d_nullTexture.onUp = null;
		// The list background gets the grid press, drag and release handlers but not OnListTap, so
		// it scrolls without selecting anything.
		d_nullTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnListDown);
		d_nullTexture.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(this.OnListDrag);
		d_nullTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnListUp);

		// ステータス背景
		CommonFunc.Instance().setOnePlanePopWindow(
			texData.scrollPath["parts_048"], texData.scrollTexture["parts_048"],
			this.scrollBGListWidth, this.scrollBGListHeight, 0,
			this.scrollBGsList, this.parentScrollBGList, gameData.m_ScaleGUI, matScrollBGList,
			FilterMode.Point, true, d_nullTexture
			);
		// Starting from the tab window's centre, a shift of half the tab width plus half the list
		// width puts the list window's left edge on the tab window's right edge; for example,
		// 132.1 and 531.2 give a shift of 331.6.
		this.parentScrollBGList.transform.position = this.parentScrollBGTab.transform.position;
		scrX = this.scrollBGTabWidth / 2.0f + this.scrollBGListWidth / 2.0f;
		this.parentScrollBGList.transform.Translate( scrX, 0.0f, 0.0f );

		d_nullTexture.onDown = null;
		d_nullTexture.onDrag = null;
		d_nullTexture.onUp = null;
		
		//スクロールマーク
		rects = new Rect[ 1 ];
		// Each mark is centred on its window and then moved by half the window height minus half
		// the mark height, so it touches the window's top or bottom edge.
		texIndecies = new int[]{ 8 };
		rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, texIndecies );
		this.scrollUpMarkTab = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			this.baseMaterial,
			gameData.m_ScaleGUI,
			d_nullTexture
		);
		this.scrollUpMarkTab.transform.position = new Vector3(this.parentScrollBGTab.transform.position.x, this.parentScrollBGTab.transform.position.y, this.background.transform.position.z);
		scrX = 0.0f;
		float scrY = this.scrollBGTabHeight / 2.0f - this.scrollUpMarkTab.transform.localScale.y / 2.0f;
		this.scrollUpMarkTab.transform.Translate( scrX, scrY, -0.0001f );
		this.scrollUpMarkTab.layer = 2;
		this.scrollUpMarkTab.transform.parent = this.GUI.transform;
		this.scrollUpMarkTab.SetActive ( false );
		
		rects = new Rect[ 1 ];
		texIndecies = new int[]{ 9 };
		rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, texIndecies );
		this.scrollDownMarkTab = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			this.baseMaterial,
			gameData.m_ScaleGUI,
            d_nullTexture
		);
		this.scrollDownMarkTab.transform.position = new Vector3(this.parentScrollBGTab.transform.position.x, this.parentScrollBGTab.transform.position.y, this.background.transform.position.z);
		scrX = 0.0f;
		scrY = -this.scrollBGTabHeight / 2.0f + this.scrollDownMarkTab.transform.localScale.y / 2.0f;
		this.scrollDownMarkTab.transform.Translate( scrX, scrY, -0.0001f );
		this.scrollDownMarkTab.layer = 2;
		this.scrollDownMarkTab.transform.parent = this.GUI.transform;
		this.scrollDownMarkTab.SetActive ( false );
		
		// The list scroll bar is atlas entry 23, placed at the list window's top-right corner and
		// hidden until setList finds overflow.
		rects = new Rect[ 1 ];
		texIndecies = new int[]{ 23 };
		rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, texIndecies );
		this.scrollBarList = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			this.baseMaterial,
			gameData.m_ScaleGUI,
            d_nullTexture
		);
		this.scrollBarList.transform.position = new Vector3( this.parentScrollBGList.transform.position.x, this.parentScrollBGList.transform.position.y, this.background.transform.position.z );
		this.scrollBarList.transform.Translate( this.scrollBGListWidth / 2.0f, this.scrollBGListHeight / 2.0f, -0.0001f );
		this.scrollBarList.transform.parent = this.GUI.transform;
		this.scrollBarList.layer = 2;
		this.scrollBarList.SetActive( false );
		
		// This saved top position is the y that Update subtracts the scroll offset from.
		this.scrollBarInitPosList = this.scrollBarList.transform.position;
		
		
		// The list marks repeat the tab marks, using atlas entries 8 and 9, against the list
		// window.
		rects = new Rect[ 1 ];
		texIndecies = new int[]{ 8 };
		rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, texIndecies );
		this.scrollUpMarkList = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			this.baseMaterial,
			gameData.m_ScaleGUI,
            d_nullTexture
		);
		this.scrollUpMarkList.transform.position = new Vector3(this.parentScrollBGList.transform.position.x, this.parentScrollBGList.transform.position.y, this.background.transform.position.z);
		scrX = 0.0f;
		scrY = this.scrollBGListHeight / 2.0f - this.scrollUpMarkList.transform.localScale.y / 2.0f;
		this.scrollUpMarkList.transform.Translate( scrX, scrY, -0.0001f );
		this.scrollUpMarkList.layer = 2;
		this.scrollUpMarkList.transform.parent = this.GUI.transform;
		this.scrollUpMarkList.SetActive ( false );
		
		rects = new Rect[ 1 ];
		texIndecies = new int[]{ 9 };
		rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, texIndecies );
		this.scrollDownMarkList = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			this.baseMaterial,
			gameData.m_ScaleGUI,
            d_nullTexture
		);
		this.scrollDownMarkList.transform.position = new Vector3(this.parentScrollBGList.transform.position.x, this.parentScrollBGList.transform.position.y, this.background.transform.position.z);
		scrX = 0.0f;
		scrY = -this.scrollBGListHeight / 2.0f + this.scrollDownMarkList.transform.localScale.y / 2.0f;
		this.scrollDownMarkList.transform.Translate( scrX, scrY, -0.0001f );
		this.scrollDownMarkList.layer = 2;
		this.scrollDownMarkList.transform.parent = this.GUI.transform;
		this.scrollDownMarkList.SetActive ( false );
		
		
		// The tab scroll bar mirrors the list bar, using the tab window's corner and
		// scrollBarInitPosTab.
		rects = new Rect[ 1 ];
		texIndecies = new int[]{ 23 };
		rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, texIndecies );
		this.scrollBarTab = GUI3DTextureBase.Instantiate(
			0,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			this.baseMaterial,
			gameData.m_ScaleGUI,
            d_nullTexture
		);
		this.scrollBarTab.transform.position = new Vector3( this.parentScrollBGTab.transform.position.x, this.parentScrollBGTab.transform.position.y, this.background.transform.position.z );
		this.scrollBarTab.transform.Translate( this.scrollBGTabWidth / 2.0f, this.scrollBGTabHeight / 2.0f, -0.0001f );
		this.scrollBarTab.transform.parent = this.GUI.transform;
		this.scrollBarTab.layer = 2;
		this.scrollBarTab.SetActive( false );
		
		this.scrollBarInitPosTab = this.scrollBarTab.transform.position;
	}
	
	/// <summary>
	/// 保有アバターリストセット
	/// </summary>
	public void setHaveAvatar() {
		// Any sex value other than Woman gets the man list.
		this.haveAvatar = parentBase.uHAvaManList;
		if ( parentBase.userSex == SexEnum.Woman ) {
			this.haveAvatar = parentBase.uHAvaWomList;
		}
	}

	/// <summary>
	/// 現在装着アバターリストセット
	/// </summary>
	public void setEquipAvatar() {
		// Chooses which stored worn set the preview, the cursors and the sense total operate on;
		// any value other than Woman chooses the man set.
		parentBase.userWear = parentBase.userWearMan;
		if ( parentBase.userSex == SexEnum.Woman ) {
			parentBase.userWear = parentBase.userWearWom;
		}
	}
	
	/// <summary>
	/// 各カテゴリーリストセット
	/// </summary>
	public void setKindList() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		// The list is cleared and then refilled in haveAvatar order, so each cell index stays
		// aligned with itemList.
		this.itemList.Clear();
		for(int i = 0; i < haveAvatar.Count; i++ ){
			AppAvatar avatar = gameData.getAvatarData( haveAvatar[ i ].avatarId );

			// Only items of the current category (gameData.m_clothesKind) are kept.
			if( avatar.category != gameData.m_clothesKind ) continue;

			bool isListable = true;

			// Items marked for the opposite sex are dropped; a sex value other than Man or Woman
			// keeps everything.
			switch( parentBase.userSex ){
				case SexEnum.Man:
					if( avatar.sex == AvatarSexEnum.Woman ) isListable = false;
					break;
				case SexEnum.Woman:
					if( avatar.sex == AvatarSexEnum.Man ) isListable = false;
					break;
				default:
					break;
			}

			if ( !isListable ) continue;

			// Items flagged Married are always left out of this list.
			if ( avatar.isMarried == MarriedEnum.Married ) continue;

			itemList.Add( haveAvatar[ i ] );
		}
	}
	
	/// <summary>
	/// 合計センス算出
	/// </summary>
	public void calcSense() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		string message = string.Empty;
		// The sum covers every worn id in every category, not only the current itemList; for
		// example, worn items with atr 3 and 5 show "8", and an empty set shows "0".
		int subSense = 0;
		this.senseInitVal = 0;
		subSense = 0;
		foreach(int wId in parentBase.userWear.itemIds ) {
			AppAvatar avatar = gameData.getAvatarData( wId );
			subSense += avatar.atr;
		}
		message += subSense.ToString();
		this.senseVal.GetComponent<GUI3DTextBase>().ChangeText(message);

		// アバター名
		message = "なし";
		// The inner break only leaves the foreach, so when several listed items are worn, the last
		// one in itemList order sets the name. If no listed item is worn, the preset fallback text
		// stays.
		for( int i = 0; i < this.itemList.Count; i++ ) {
			AppAvatar avatar = gameData.getAvatarData( this.itemList[i].avatarId );
			foreach(int wId in parentBase.userWear.itemIds ) {
				if( wId != avatar.id ) continue;
				message = avatar.name;
				break;
			}
		}
		this.avatarName.GetComponent<GUI3DTextBase>().ChangeText(message);
	}

	
	/// <summary>
	/// リストセット
	/// </summary>
	public void setList() {
		// The loading indicator stays up while the grid is rebuilt and is taken down at the end of
		// this method.
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		AppGameData gameData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> d_nullText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> d_nullTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 text_offset = new Vector3( 0.0f, 0.0f, 0.0f );
		string message;
		float x,y;
		Rect[] rects;
		int[] texIndecies;
		GameObject go;

		// Stops any fling still running from a previous list.
		this.impactTab  = 0.0f;
		this.impactList = 0.0f;
		
		// The four cell lists are passed to CommonFunc before the refill; the later listBase[wCnt]
		// lookups expect index wCnt to hold the cell made in this pass.
		CommonFunc.Instance().parenrCancelArray(this.listBase);
		CommonFunc.Instance().parenrCancelArray(this.listCursor);
		CommonFunc.Instance().parenrCancelArray(this.listAtr);
		CommonFunc.Instance().parenrCancelArray(this.listSenseBG);
		
		// Scrolling restarts from the top.
		this.listParent.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
		this.listParent.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

		Color colBackup = avatarBGs[0].renderer.material.color;

		// アバター背景の色を性別で変更
		avatarBGs[0].renderer.material.color = CommonFunc.Instance().getSexBGColor( parentBase.userSex );

		//アバターの装着テクスチャ削除
		avatar.GetComponent<AvatarBase>().checkOccupyTexture(parentBase.userWear);
		// Refreshes the preview from the current worn set, the same pair of calls OnListTap makes
		// after a change.
		avatar.GetComponent<AvatarBase>().setAnimationTexture(null);

		// itemList must be rebuilt before calcSense, because calcSense takes the displayed name
		// from it.
		setKindList();
		calcSense();
		
		int wCnt = 0;
		for ( int i = 0; i < itemList.Count; i++ ) {
			AppAvatar avatar = gameData.getAvatarData( itemList[i].avatarId );
			// Cells get the grid scroll handlers plus OnListTap, and their GUI id is the loop
			// index into itemList.
			d_nullTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnListDown);
			d_nullTexture.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(this.OnListDrag);
			d_nullTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnListTap);
			d_nullTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnListUp);
			rects = new Rect[ 1 ];
			texIndecies = new int[]{20};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndecies);
			go = GUI3DTextureBase.Instantiate(
				i,
				text_offset,
				rects,
				this.textureImagePaths[ texIndecies[0] ],
				this.baseMaterial,
				gameData.m_ScaleGUI,
				d_nullTexture
			);
			go.transform.position = this.parentScrollBGList.transform.position;
			// Scales the cell uniformly so its width is 20% of the list window; for example, a
			// window 531.2 wide gives cells 106.2 wide, and 5 columns fill one row.
			float scr = this.scrollBGListWidth * 0.2f / go.transform.localScale.x;
			go.transform.localScale = new Vector3( go.transform.localScale.x * scr, go.transform.localScale.y * scr, 1.0f );
			// Moves the cell's centre to the list window's top-left corner cell slot.
			x = -this.scrollBGListWidth / 2.0f + go.transform.localScale.x / 2.0f;
			y = this.scrollBGListHeight / 2.0f - go.transform.localScale.y / 2.0f;
			go.transform.Translate( x, y, 0.0f );
			// Offsets the cell by whole cell sizes; cell 7 with 5 columns moves right 2 widths and
			// down 1 height.
			x = go.transform.localScale.x * (float)( wCnt % this.columnCnt );		//左から
			y = -go.transform.localScale.y * (float)( wCnt / this.columnCnt );		//上から
			go.transform.Translate( x, y, -0.0001f );
			go.transform.parent = this.listParent.transform;
			// Each cell shows the item's own small texture, found by avatar id.
			go.GetComponent<GUI3DTextureBase>().setDlAvatarTexture( avatar.id, TextureSizeKind.S, 0 );
			this.listBase.Add( go );
			
			d_nullTexture.onDown = null;
			d_nullTexture.onDrag = null;
			d_nullTexture.onUpAsButton = null;
			d_nullTexture.onUp = null;
			rects = new Rect[ 1 ];
			texIndecies = new int[]{25};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndecies);
			// The sense badge carries the avatar id and no handlers. It is moved to the cell's
			// bottom-left corner, then right by half its own width and up by 0.9 of the cell
			// height.
			go = GUI3DTextureBase.Instantiate(
				avatar.id,
				text_offset,
				rects,
				this.textureImagePaths[ texIndecies[0] ],
				this.baseMaterial,
				gameData.m_ScaleGUI,
				d_nullTexture
			);
			go.transform.position = listBase[ wCnt ].transform.position;
			go.transform.Translate( -listBase[wCnt].transform.localScale.x / 2.0f, -listBase[wCnt].transform.localScale.y / 2.0f, -0.0001f );
			x = go.transform.localScale.x * 0.5f;
			y = listBase[wCnt].transform.localScale.y * 0.9f;
			go.transform.Translate( x, y, 0.0f );
			go.layer = 2;
			go.transform.parent = this.listParent.transform;
			go.SetActive ( false );
			this.listSenseBG.Add( go );

			// The badge text shows the item's atr and starts hidden along with the badge.
			message = "センス+" + avatar.atr.ToString();
			go = GUI3DTextBase.Instantiate(
				0,
				message,
				text_offset,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				30,
				Color.black,
				d_nullText,
				baseTextMaterial
			);
			go.transform.position = this.listSenseBG[wCnt].transform.position;
			go.transform.Translate( 0.0f, 0.0f, -0.0001f );
			go.layer = 2;
			go.transform.parent = this.listParent.transform;
			go.SetActive ( false );
			this.listAtr.Add( go );
			
			rects = new Rect[ 1 ];
			// The cursor is scaled to the cell's width, stacked in front of the cell, and shown
			// only when its avatar id is in the worn set.
			texIndecies = new int[]{21};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndecies);
			go = GUI3DTextureBase.Instantiate(
				avatar.id,
				text_offset,
				rects,
				this.textureImagePaths[ texIndecies[0] ],
				this.baseMaterial,
				gameData.m_ScaleGUI,
				d_nullTexture
			);
			go.transform.position = listBase[ wCnt ].transform.position;
			scr = listBase[wCnt].transform.localScale.x / go.transform.localScale.x;
			go.transform.localScale = new Vector3( go.transform.localScale.x * scr, go.transform.localScale.y * scr, 1.0f );
			go.transform.Translate( 0.0f, 0.0f, -0.0001f );
			go.layer = 2;
			go.transform.parent = this.listParent.transform;
			go.SetActive ( false );
			foreach(int wId in parentBase.userWear.itemIds ) {
				if( wId != avatar.id ) continue;
				go.SetActive ( true );
				break;
			}
			
			this.listCursor.Add( go );
			
			wCnt++;
		}
		
		this.scrollBtmTrans = 0.0f;
		if ( this.listBase.Count > 0 ) {
			// Rows times cell height minus viewport height; for example, 30 cells with 5 columns
			// give 6 rows, and at a cell height of 150 against a 740.5 viewport that is 159.5. A
			// grid shorter than the viewport gives 0.
			this.scrollBtmTrans = listBase[ 0 ].transform.localScale.y * ( float )System.Math.Ceiling( ( double )( ( float )this.listBase.Count / ( float )this.columnCnt ) ) - this.scrollBGListHeight;
			if ( this.scrollBtmTrans < 0.0f ) {
				this.scrollBtmTrans = 0.0f;
			}
		}
		
		// These limits depend only on the list window, so they stay fixed while listParent moves.
		this.dragLmtTop = this.parentScrollBGList.transform.position.y + this.scrollBGListHeight / 2.0f;
		this.dragLmtBottom = this.parentScrollBGList.transform.position.y - this.scrollBGListHeight / 2.0f;
		
		this.scrollUpMarkList.SetActive ( false );
		
		// The down mark shows when the last cell's bottom, raised by 30% of a cell height, falls
		// below the window's bottom edge; the up mark starts hidden because the grid is at the
		// top.
		if ( this.listBase.Count > 0 ) {
			if ( this.dragLmtBottom <= this.listBase[ this.listBase.Count - 1 ].transform.position.y - this.listBase[ this.listBase.Count - 1 ].transform.localScale.y / 2.0f + this.listBase[ this.listBase.Count - 1 ].transform.localScale.y * 0.3f ) {
				this.scrollDownMarkList.SetActive ( false );
			} else {
				this.scrollDownMarkList.SetActive ( true );
			}
		} else {
			this.scrollDownMarkList.SetActive ( false );
		}
		
		this.scrollBarList.SetActive ( false );
		if ( this.listBase.Count > 0 ) {
			// The scroll bar appears only when the last cell actually extends past the window's
			// bottom edge.
			if ( this.dragLmtBottom > this.listBase[ listBase.Count - 1 ].transform.position.y - this.listBase[ listBase.Count - 1 ].transform.localScale.y / 2.0f  ) {
				this.scrollBarList.SetActive ( true );
			}
		}

		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		AppManager.GetAppManager().loadMaskActive( false );
	}

	/// <summary>
	/// タブ作成
	/// </summary>
	public void setTab() {
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		// As with the grid, the tab list goes to CommonFunc before being refilled, and tabParent
		// returns to the top.
		CommonFunc.Instance().parenrCancelArray(this.listTab);

		this.tabParent.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
		this.tabParent.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		
		// Five tabs in rows 0–4; each uses an atlas pair starting at the given index (10, 12 and
		// so on), and its GUI id is the category value.
		this.tabCreate(0,10,AvatarCategoryEnum.Face);
		this.tabCreate(1,12,AvatarCategoryEnum.Hair);
		this.tabCreate(2,14,AvatarCategoryEnum.Eye);
		this.tabCreate(3,16,AvatarCategoryEnum.Nose);
		this.tabCreate(4,18,AvatarCategoryEnum.Mouth);

		this.dragLmtTopTab = this.parentScrollBGTab.transform.position.y + this.scrollBGTabHeight / 2.0f;
		this.dragLmtBottomTab = this.parentScrollBGTab.transform.position.y - this.scrollBGTabHeight / 2.0f;

		this.scrollBtmTransTab = 0.0f;

		if ( this.listTab.Count > 0 ) {
			// Tabs stack in one column, so the overflow is tab height times tab count minus window
			// height, clamped at 0.
			this.scrollBtmTransTab = this.listTab[ 0 ].transform.localScale.y * this.listTab.Count - this.scrollBGTabHeight;
			if ( this.scrollBtmTransTab < 0.0f ) {
				this.scrollBtmTransTab = 0.0f;
			}
		}

		this.scrollUpMarkTab.SetActive ( false );

		if ( this.listTab.Count > 0 ) {
			// The tab marks and tab bar follow the same rules setList applies to the grid.
			if ( this.dragLmtBottomTab <= this.listTab[ this.listTab.Count - 1 ].transform.position.y - this.listTab[ this.listTab.Count - 1 ].transform.localScale.y / 2.0f + this.listTab[ this.listTab.Count - 1 ].transform.localScale.y * 0.3f ) {
				this.scrollDownMarkTab.SetActive ( false );
			} else {
				this.scrollDownMarkTab.SetActive ( true );
			}
		} else {
			this.scrollDownMarkTab.SetActive ( false );
		}

		this.scrollBarTab.SetActive ( false );
		if ( this.listTab.Count > 0 ) {
			if ( this.dragLmtBottomTab > this.listTab[ this.listTab.Count - 1 ].transform.position.y - this.listTab[ this.listTab.Count - 1 ].transform.localScale.y / 2.0f ) {
				this.scrollBarTab.SetActive ( true );
			}
		}
		
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
	}
	
	/// <summary>
	/// Makes one tab in row id, with atlas texture imgIdx (selected) and imgIdx+1 (unselected). The
	/// tab's right edge is aligned to the tab window's right edge, its top to the top edge, and
	/// each row moves it down one tab height; the two z steps put it 0.0002 in front.
	/// </summary>
	public void tabCreate(int id,int imgIdx,AvatarCategoryEnum kind){
		Vector3 text_offset = new Vector3( 0.0f, 0.0f, 0.0f );
		float x,y;
		Rect[] rects;
		int[] texIndecies;
		AppGameData gameData = AppFunc.Instance().getGameData();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> d_nullTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		d_nullTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnTabDown);
		d_nullTexture.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(this.OnTabDrag);
		d_nullTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnTabUp);
		d_nullTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnTabTap);
		rects = new Rect[ 2 ];
		texIndecies = new int[]{imgIdx,imgIdx + 1};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndecies);
		GameObject go = GUI3DTextureBase.Instantiate(
			(int)kind,
			text_offset,
			rects,
			this.textureImagePaths[ texIndecies[0] ],
			this.baseMaterial,
			gameData.m_ScaleGUI,
			d_nullTexture
		);
		go.transform.position = this.parentScrollBGTab.transform.position;
		x = this.scrollBGTabWidth / 2.0f - go.transform.localScale.x / 2.0f;
		y = this.scrollBGTabHeight / 2.0f - go.transform.localScale.y / 2.0f;
		go.transform.Translate( x, y, -0.0001f );
		x = 0.0f;
		y = -go.transform.localScale.y * id;
		go.transform.Translate( x, y, -0.0001f );
		go.transform.parent = this.tabParent.transform;

		// Only the tab matching the current category shows texture 0.
		if(gameData.m_clothesKind == kind) {
			go.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );				//有効
		}else{
			go.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );				//無効
		}

		this.listTab.Add( go );
	}
	
	/// <summary>
	/// 次へボタン
	/// </summary>
	/// <param name="gui"></param>
	public void OnNext( GUI3DTextureBase gui ) {
		// Stops any fling, then tears this screen down through setActive(false) before activating
		// the next screen.
		this.impactTab  = 0.0f;
		this.impactList = 0.0f;
		SingletonAudio< SoundPlayer >.instance.playSE ( "ok" );
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		setActive( false );
		parentBase.userEntryBirthday.setActive( true );
	}
	
	/// <summary>
	/// BACKボタン
	/// </summary>
	/// <param name="gui"></param>
	public void OnBack( GUI3DTextureBase gui ) {
		// Same teardown as OnNext, but control returns to the sex selection screen.
		this.impactTab  = 0.0f;
		this.impactList = 0.0f;
		SingletonAudio< SoundPlayer >.instance.playSE ( "back" );
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		setActive( false );
		parentBase.userEntrySexSelect.setActive( true );
	}
	
	/// <summary>
	/// ボタン_DOWN
	/// </summary>
	/// <param name="gui"></param>
	public void OnBtnDown( GUI3DTextureBase gui ) {
		// Texture 1 is the pressed look of the two-texture buttons; release and exit restore
		// texture 0.
		gui.ChangeTexture( 1 );
	}
	
	/// <summary>
	/// ボタン_UP
	/// </summary>
	/// <param name="gui"></param>
	public void OnBtnUp( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 0 );
	}
	
	/// <summary>
	/// ボタン_EXIT
	/// </summary>
	/// <param name="gui"></param>
	public void OnBtnExit( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 0 );
	}

	public void OnListDown( GUI3DTextureBase gui ) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		// Records where the press began and stops both flings; isImpactList is cleared, so Update
		// stops moving the grid at once.
		this.pastY = Input.mousePosition.y;
		this.isDraged = false;
		this.initTouchListPos = Input.mousePosition.y;
		this.isInitTapList = true;
		this.impactList  = 0.0f;
		this.impactTab = 0.0f;
		this.isImpactList = false;
	}

	public void OnTabDown( GUI3DTextureBase gui ) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		this.pastYTab = Input.mousePosition.y;
		this.isDragedTab = false;
		this.initTouchTabPos = Input.mousePosition.y;
		this.isInitTapTab = true;
		this.impactList  = 0.0f;
		this.impactTab = 0.0f;
		this.isImpactTab = false;
	}
	
	public void OnListTap( GUI3DTextureBase gui ) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		// Taps that come at the end of a drag are ignored.
		if ( !this.isDraged ) {
			//クリックした場所がリストの表示領域外じゃないか
			if ( this.parentScrollBGList.transform.position.y - this.scrollBGListHeight / 2.0f > Input.mousePosition.y - gameData.m_screen_height / 2.0f
			  || this.parentScrollBGList.transform.position.y + this.scrollBGListHeight / 2.0f < Input.mousePosition.y - gameData.m_screen_height / 2.0f
			) {
				return;
			}
			if ( Mathf.Abs( this.initTouchListPos - Input.mousePosition.y ) > gameData.m_screen_height / 10.0f ) {
				return;
			}
			
			//SE
			SingletonAudio< SoundPlayer >.instance.playSE ( "tap" );
			
			// Both flings are stopped before the worn set changes.
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
			
			this.impactList  = 0.0f;
			this.impactTab = 0.0f;
			
			// gui.id is the cell index, valid only for the itemList that setList built the cells
			// from.
			AppAvatar avatar = gameData.getAvatarData( this.itemList[ gui.id ].avatarId );

			//個人|共通アバターだったら装着リストから外す
			bool isOff = false;
			// The avatar.type test sits inside the loop, so the loop removes nothing when type is
			// 0 or more. When type is negative, the first matching worn id is removed and the item
			// comes off; otherwise the id goes to setOccupy.
			for ( int i = parentBase.userWear.itemIds.Count - 1; i >= 0; i-- ) {
				if( avatar.type >= 0 ) continue;
				if( parentBase.userWear.itemIds[ i ] != avatar.id ) continue;
				parentBase.userWear.itemIds.RemoveAt( i );
				isOff = true;
				break;
			}
			
			// アバター
			if( !isOff ) {
				this.avatar.GetComponent<AvatarBase>().setOccupy( parentBase.userWear , avatar.id);
			}
			this.avatar.GetComponent<AvatarBase>().checkOccupyTexture(parentBase.userWear);
			this.avatar.GetComponent<AvatarBase>().setAnimationTexture(null);
			
			// センス更新
			calcSense();
			
			// カーソル変更
			for(int j = 0 ; j < this.listCursor.Count; j++) {
				// Each cursor is re-evaluated against the updated worn set, so items the worn-set
				// change swapped out also lose their cursor.
				this.listCursor[ j ].SetActive ( parentBase.userWear.itemIds.Contains( this.listCursor[ j ].GetComponent<GUI3DTextureBase>().id ) );
			}
			
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			Resources.UnloadUnusedAssets();
		}
	}
	
	public void OnTabTap( GUI3DTextureBase gui ) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		if ( !this.isDragedTab ) {
			//クリックした場所がリストの表示領域外じゃないか
			if ( this.parentScrollBGTab.transform.position.y - this.scrollBGTabHeight / 2.0f > Input.mousePosition.y - gameData.m_screen_height / 2.0f
			  || this.parentScrollBGTab.transform.position.y + this.scrollBGTabHeight / 2.0f < Input.mousePosition.y - gameData.m_screen_height / 2.0f
			) {
				// The same area and distance checks as OnListTap; tapping the tab that is already
				// selected does nothing.
				return;
			}
			if ( Mathf.Abs( this.initTouchTabPos - Input.mousePosition.y ) > gameData.m_screen_height / 10.0f ) {
				return;
			}

			if(gui.id == (int)gameData.m_clothesKind) {
				return;
			}
			//SE
			SingletonAudio< SoundPlayer >.instance.playSE ( "tap" );
			
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
			
			this.impactList  = 0.0f;
			this.impactTab = 0.0f;
			
			// Stores the new category, repaints every tab as selected or unselected, and then
			// rebuilds the grid for that category.
			gameData.setClothesKind((AvatarCategoryEnum)gui.id);
			
			for ( int i = 0; i < this.listTab.Count; i++ ) {
				if(gameData.m_clothesKind != (AvatarCategoryEnum) this.listTab[i].GetComponent<GUI3DTextureBase>().id) {
					this.listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );				//無効
				}else{
					this.listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );				//有効
				}
			}
			
			setList();
			
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		}
	}
	
	public void OnListUp( GUI3DTextureBase gui ) {
		// Release hands the last drag delta to Update as a fling.
		this.isImpactList = true;
	}

	public void OnTabUp( GUI3DTextureBase gui ) {
		this.isImpactTab = true;
	}
	
	public void OnListDrag( GUI3DTextureBase gui ) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		// lmtTop is the first cell's top edge and lmtBottom the last cell's bottom edge, in world
		// y.
		this.nowY = Input.mousePosition.y;
		
		float lmtTop;
		if ( this.listBase.Count > 0 ) {
			lmtTop = this.listBase[ 0 ].transform.position.y + this.listBase[ 0 ].transform.localScale.y / 2.0f;
		} else {
			lmtTop = this.dragLmtTop;
		}
		float lmtBottom;
		if ( this.listBase.Count > 0 ) {
			lmtBottom = this.listBase[ this.listBase.Count - 1 ].transform.position.y - this.listBase[ this.listBase.Count - 1 ].transform.localScale.y / 2.0f;
		} else {
			lmtBottom = this.dragLmtBottom;
		}
		// When moving by this step's delta would bring the first cell's top below the window's
		// top, the grid snaps to the top (0). When it would bring the last cell's bottom above the
		// window's bottom, the grid snaps to scrollBtmTrans. Otherwise the delta is added; for
		// example, y 50 plus a delta of 20 gives 70.
		if( this.dragLmtTop > lmtTop + ( this.nowY - this.pastY ) || this.dragLmtBottom < lmtBottom + ( this.nowY - this.pastY ) ) {
			if ( this.dragLmtTop > lmtTop + ( this.nowY - this.pastY ) ) {
				this.moveY = 0.0f;
			} else {
				this.moveY = this.scrollBtmTrans;
			}
		} else {
			this.moveY = this.listParent.transform.localPosition.y + ( this.nowY - this.pastY );
			this.isDraged = true;
		}
		this.listParent.transform.localPosition = new Vector3( this.listParent.transform.localPosition.x,  this.moveY, this.listParent.transform.localPosition.z );
		// The drag flag then depends only on whether this step moved. Within 10 units of the press
		// point it stays false; passing 10 units once clears isInitTapList, so later small steps
		// count. For example, a press at 300 and a current y of 305 are still a tap.
		this.isDraged = ( this.pastY == this.nowY ) ? false : true;
		if ( this.isInitTapList ) {
			float subVal;
			if ( this.initTouchListPos > this.nowY ) {
				subVal = this.initTouchListPos - this.nowY;
			} else {
				subVal = this.nowY - this.initTouchListPos;
			}
			if( subVal < 10.0f ) {
				this.isDraged = false;
			} else {
				this.isInitTapList = false;
			}
		}
		
		// The last step's delta becomes the fling speed if the pointer is released now.
		this.impactList = this.nowY - this.pastY;

		if ( this.listBase.Count > 0 ) {
			// The mark tests pull both edges in by 30% of a cell height, so the marks switch off
			// shortly before the exact end.
			lmtTop = this.listBase[ 0 ].transform.position.y + this.listBase[ 0 ].transform.localScale.y / 2.0f - this.listBase[ 0 ].transform.localScale.y * 0.3f;
		} else {
			lmtTop = this.dragLmtTop;
		}
		if ( this.listBase.Count > 0 ) {
			lmtBottom = this.listBase[ this.listBase.Count - 1 ].transform.position.y - this.listBase[ this.listBase.Count - 1 ].transform.localScale.y / 2.0f + this.listBase[ this.listBase.Count - 1 ].transform.localScale.y * 0.3f;
		} else {
			lmtBottom = this.dragLmtBottom;
		}

		if ( this.listBase.Count > 0 ) {
			// The marks are only updated while the grid overflows the window on at least one side.
			if ( this.dragLmtTop < lmtTop || this.dragLmtBottom > lmtBottom ) {
				if ( this.dragLmtTop > lmtTop + ( this.nowY - this.pastY ) ) {
					this.scrollUpMarkList.SetActive(false);
				} else {
					this.scrollUpMarkList.SetActive(true);
				}
				if ( this.dragLmtBottom <= lmtBottom + ( this.nowY - this.pastY ) ) {
					this.scrollDownMarkList.SetActive(false);
				} else {
					this.scrollDownMarkList.SetActive(true);
				}
			}
		}
			
		// Stored so the next step measures only its own movement.
		this.pastY = this.nowY;
	}

	public void OnTabDrag( GUI3DTextureBase gui ) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		// Mirrors OnListDrag for the tab column, using the Tab fields; it writes the shared moveY.
		this.nowYTab = Input.mousePosition.y;
		
		float lmtTop;
		if ( this.listTab.Count > 0 ) {
			lmtTop = this.listTab[ 0 ].transform.position.y + this.listTab[ 0 ].transform.localScale.y / 2.0f;
		} else {
			lmtTop = this.dragLmtTopTab;
		}
		float lmtBottom;
		if ( this.listTab.Count > 0 ) {
			lmtBottom = this.listTab[ this.listTab.Count - 1 ].transform.position.y - this.listTab[ this.listTab.Count - 1 ].transform.localScale.y / 2.0f;
		} else {
			lmtBottom = this.dragLmtBottomTab;
		}
		if( this.dragLmtTopTab > lmtTop + ( this.nowYTab - this.pastYTab ) || this.dragLmtBottomTab < lmtBottom + ( this.nowYTab - this.pastYTab ) ) {
			if ( this.dragLmtTopTab > lmtTop + ( this.nowYTab - this.pastYTab ) ) {
				this.moveY = 0.0f;
			} else {
				this.moveY = this.scrollBtmTransTab;
			}
		} else {
			this.moveY = this.tabParent.transform.localPosition.y + ( this.nowYTab - this.pastYTab );
			this.isDragedTab = true;
		}
		this.tabParent.transform.localPosition = new Vector3( this.tabParent.transform.localPosition.x,  this.moveY, this.tabParent.transform.localPosition.z );
		this.isDragedTab = ( this.pastYTab == this.nowYTab ) ? false : true;
		if ( this.isInitTapTab ) {
			float subVal;
			if ( this.initTouchTabPos > this.nowYTab ) {
				subVal = this.initTouchTabPos - this.nowYTab;
			} else {
				subVal = this.nowYTab - this.initTouchTabPos;
			}
			if( subVal < 10.0f ) {
				this.isDragedTab = false;
			} else {
				this.isInitTapTab = false;
			}
		}
		
		this.impactTab = this.nowYTab - this.pastYTab;

		if ( this.listTab.Count > 0 ) {
			lmtTop = this.listTab[ 0 ].transform.position.y + this.listTab[ 0 ].transform.localScale.y / 2.0f - this.listTab[ 0 ].transform.localScale.y * 0.3f;
		} else {
			lmtTop = this.dragLmtTopTab;
		}
		if ( this.listTab.Count > 0 ) {
			lmtBottom = this.listTab[ this.listTab.Count - 1 ].transform.position.y - this.listTab[ this.listTab.Count - 1 ].transform.localScale.y / 2.0f + this.listTab[ this.listTab.Count - 1 ].transform.localScale.y * 0.3f;
		} else {
			lmtBottom = this.dragLmtBottomTab;
		}

		if ( this.listTab.Count > 0 ) {
			if ( this.dragLmtTopTab < lmtTop || this.dragLmtBottomTab > lmtBottom ) {
				if ( this.dragLmtTopTab > lmtTop + ( this.nowYTab - this.pastYTab ) ) {
					this.scrollUpMarkTab.SetActive(false);
				} else {
					this.scrollUpMarkTab.SetActive(true);
				}
				if ( this.dragLmtBottomTab <= lmtBottom + ( this.nowYTab - this.pastYTab ) ) {
					this.scrollDownMarkTab.SetActive(false);
				} else {
					this.scrollDownMarkTab.SetActive(true);
				}
			}
		}
			
		this.pastYTab = this.nowYTab;
	}

	void Update () {
		// Each frame of a fling applies impactList with the same clamping as a drag step, then
		// shrinks its size by m_ScaleGUI. For example, 5 with a scale of 1 moves 5, 4, 3, 2 and 1,
		// then stops.
		if( this.isImpactList ) {
			AppGameData gameData = AppFunc.Instance().getGameData();
			float lmtTop;
			if ( this.listBase.Count > 0 ) {
				lmtTop = this.listBase[ 0 ].transform.position.y + this.listBase[ 0 ].transform.localScale.y / 2.0f;
			} else {
				lmtTop = this.dragLmtTop;
			}
			float lmtBottom;
			if ( this.listBase.Count > 0 ) {
				lmtBottom = this.listBase[ this.listBase.Count - 1 ].transform.position.y - this.listBase[ this.listBase.Count - 1 ].transform.localScale.y / 2.0f;
			} else {
				lmtBottom = this.dragLmtBottom;
			}
			if( this.dragLmtTop > lmtTop + this.impactList || this.dragLmtBottom < lmtBottom + this.impactList ) {
				if ( this.dragLmtTop > lmtTop + this.impactList ) {
					this.moveY = 0.0f;
				} else {
					this.moveY = this.scrollBtmTrans;
				}
			} else {
				this.moveY = this.listParent.transform.localPosition.y + this.impactList;
				this.isDraged = true;
			}
			this.listParent.transform.localPosition = new Vector3( this.listParent.transform.localPosition.x,  this.moveY, this.listParent.transform.localPosition.z );
	
			// The marks are refreshed with the same 30%-inset limits that OnListDrag uses.
			if ( this.listBase.Count > 0 ) {
				lmtTop = this.listBase[ 0 ].transform.position.y + this.listBase[ 0 ].transform.localScale.y / 2.0f - this.listBase[ 0 ].transform.localScale.y * 0.3f;
			} else {
				lmtTop = this.dragLmtTop;
			}
			if ( this.listBase.Count > 0 ) {
				lmtBottom = this.listBase[ this.listBase.Count - 1 ].transform.position.y - this.listBase[ this.listBase.Count - 1 ].transform.localScale.y / 2.0f + this.listBase[ this.listBase.Count - 1 ].transform.localScale.y * 0.3f;
			} else {
				lmtBottom = this.dragLmtBottom;
			}
			
			if ( this.listBase.Count > 0 ) {
				if ( this.dragLmtTop < lmtTop || this.dragLmtBottom > lmtBottom ) {
					if ( this.dragLmtTop > lmtTop + this.impactList ) {
						this.scrollUpMarkList.SetActive(false);
					} else {
						this.scrollUpMarkList.SetActive(true);
					}
					if ( this.dragLmtBottom <= lmtBottom + this.impactList ) {
						this.scrollDownMarkList.SetActive(false);
					} else {
						this.scrollDownMarkList.SetActive(true);
					}
				}
			}
	
			this.isDraged = ( this.pastY == this.nowY ) ? false : true;
			
			//移動量が0に限りなく近くなるまで毎フレーム減らす
			//マイナスの値から始まっている時は毎フレーム増やす
			if ( this.impactList > 0 ) {
				// A positive fling counts down and a negative one counts up; the fling ends as
				// soon as the value reaches or passes zero, so a fractional step never reverses
				// the direction.
				this.impactList -= 1.0f * gameData.m_ScaleGUI;
				if ( this.impactList <= 0 ) {
					this.isImpactList = false;
				}
			} else {
				this.impactList += 1.0f * gameData.m_ScaleGUI;
				if ( this.impactList >= 0 ) {
					this.isImpactList = false;
				}
			}
		}
		
		// The tab fling mirrors the list fling, using impactTab, scrollBtmTransTab and the tab
		// limits.
		if( this.isImpactTab ) {
			AppGameData gameData = AppFunc.Instance().getGameData();
			float lmtTop;
			if ( this.listTab.Count > 0 ) {
				lmtTop = this.listTab[ 0 ].transform.position.y + this.listTab[ 0 ].transform.localScale.y / 2.0f;
			} else {
				lmtTop = this.dragLmtTopTab;
			}
			float lmtBottom;
			if ( this.listTab.Count > 0 ) {
				lmtBottom = this.listTab[ this.listTab.Count - 1 ].transform.position.y - this.listTab[ this.listTab.Count - 1 ].transform.localScale.y / 2.0f;
			} else {
				lmtBottom = this.dragLmtBottomTab;
			}
			if( this.dragLmtTopTab > lmtTop + this.impactTab || this.dragLmtBottomTab < lmtBottom + this.impactTab ) {
				if ( this.dragLmtTopTab > lmtTop + this.impactTab ) {
					this.moveY = 0.0f;
				} else {
					this.moveY = this.scrollBtmTransTab;
				}
			} else {
				this.moveY = this.tabParent.transform.localPosition.y + this.impactTab;
				this.isDragedTab = true;
			}
			this.tabParent.transform.localPosition = new Vector3( this.tabParent.transform.localPosition.x,  this.moveY, this.tabParent.transform.localPosition.z );
	
			if ( this.listTab.Count > 0 ) {
				lmtTop = this.listTab[ 0 ].transform.position.y + this.listTab[ 0 ].transform.localScale.y / 2.0f - this.listTab[ 0 ].transform.localScale.y * 0.3f;
			} else {
				lmtTop = this.dragLmtTopTab;
			}
			if ( this.listTab.Count > 0 ) {
				lmtBottom = this.listTab[ this.listTab.Count - 1 ].transform.position.y - this.listTab[ this.listTab.Count - 1 ].transform.localScale.y / 2.0f + this.listTab[ this.listTab.Count - 1 ].transform.localScale.y * 0.3f;
			} else {
				lmtBottom = this.dragLmtBottomTab;
			}
			
			if ( this.listTab.Count > 0 ) {
				if ( this.dragLmtTopTab < lmtTop || this.dragLmtBottomTab > lmtBottom ) {
					if ( this.dragLmtTopTab > lmtTop + this.impactTab ) {
						this.scrollUpMarkTab.SetActive(false);
					} else {
						this.scrollUpMarkTab.SetActive(true);
					}
					if ( this.dragLmtBottomTab <= lmtBottom + this.impactTab ) {
						this.scrollDownMarkTab.SetActive(false);
					} else {
						this.scrollDownMarkTab.SetActive(true);
					}
				}
			}
	
			this.isDragedTab = ( this.pastYTab == this.nowYTab ) ? false : true;
			
			//移動量が0に限りなく近くなるまで毎フレーム減らす
			//マイナスの値から始まっている時は毎フレーム増やす
			if ( this.impactTab > 0 ) {
				// Shrinks the tab fling toward zero in the same way as the list fling.
				this.impactTab -= 1.0f * gameData.m_ScaleGUI;
				if ( this.impactTab <= 0 ) {
					this.isImpactTab = false;
				}
			} else {
				this.impactTab += 1.0f * gameData.m_ScaleGUI;
				if ( this.impactTab >= 0 ) {
					this.isImpactTab = false;
				}
			}
		}
		
		// The bar moves down by viewport height times listParent's world y divided by the
		// overflow. For example, an overflow of 159.5 at y 79.75 moves the bar down half of a
		// 740.5 viewport (370.25); with no overflow, the bar stays at its start position.
		float plusY = 0.0f;
		if ( this.listBase.Count > 0 ) {
			float sliceVal = this.listBase[ 0 ].transform.localScale.y * ( float )System.Math.Ceiling( ( double )( ( float )this.listBase.Count / ( float )this.columnCnt ) ) - this.scrollBGListHeight;
			if ( sliceVal > 0f ) {
				float listPos = this.listParent.transform.position.y;
				plusY = this.scrollBGListHeight * listPos / sliceVal;
			}
			this.scrollBarList.transform.position = new Vector3( this.scrollBarList.transform.position.x, scrollBarInitPosList.y - plusY, this.scrollBarList.transform.position.z );
		}

		plusY = 0.0f;
		// With columnCntTab at 1, the tab row count equals the tab count, and the tab bar follows
		// tabParent's world y the same way.
		if ( this.listTab.Count > 0 ) {
			float sliceValTab = this.listTab[ 0 ].transform.localScale.y * ( float )System.Math.Ceiling( ( double )( ( float )this.listTab.Count / ( float )this.columnCntTab ) ) - this.scrollBGTabHeight;
			if ( sliceValTab > 0f ) {
				float listPos = this.tabParent.transform.position.y;
				plusY = this.scrollBGTabHeight * listPos / sliceValTab;
			}
			this.scrollBarTab.transform.position = new Vector3( this.scrollBarTab.transform.position.x, scrollBarInitPosTab.y - plusY, this.scrollBarTab.transform.position.z );
		}
	}
}
