/*
 * Builds a scrollable settings dialog out of 3D GUI meshes and runs its touch scrolling, toggles
 * and popup hand-offs. Instantiate adds the component under a ShortMenuMain or TitleBase parent
 * and runs Init, which scales the size ratios to the screen and leaves the object inactive.
 * setActive(true) then calls InitView to pack all images into one atlas and build every object,
 * and setInfo fills in the toggle states and scroll limits. The list handlers share pastY,
 * initTouchPos and impact with Update, which adds inertia after release and moves the scroll bar
 * every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class ShortMenuSetting : MonoBehaviour
{
	/// <summary>
	/// Fraction of the scroll area width, measured from its left edge, where each row label is
	/// placed: its x offset from the row centre is -scrollBGWidth/2 + scrollBGWidth * textPos.
	/// </summary>
	private const float textPos = 0.075f;    // テキストの左端の位置の割合
	/// <summary>
	/// Same scheme for the right-hand row button: with width W the offset is -0.5W + 0.75W, so the
	/// button centre sits 0.25W right of the row centre.
	/// </summary>
	private const float btnPos = 0.75f;		// ボタンの中心位置の割合
	private const float intervalBtn = 3f;	// 項目同士の間隔
	
	public GameObject nullpopBG;        				// 32x32テクスチャが設置されたオブジェクト
	public List<GameObject> popBGs;     				// ポップアップウィンドウに用いる背景
	public GameObject parentPopBG;      				// ポップアップウィンドウ(背景のみ)の大元なる親
	public Material matPopBG;           				// ポップアップウィンドウの白背景に適用されるマテリアル
	public List<GameObject> scrollBGs;	   				// スクロールできるリストの背景
	public GameObject parentScrollBG;   				// スクロールできるリストの背景のみの親
	public Material matScrollBG;        				// スクロールできるリストの背景のマテリアル
	/// <summary>
	/// These four sizes start as fractions of the screen, and setInit multiplies them in place by
	/// the screen width or height. Example: 0.59859 on a 640-wide screen becomes about 383.1.
	/// Everything in InitView treats them as screen-unit sizes.
	/// </summary>
	public float popBGWidth = 0.59859f;	 				// 背景の横幅
	public float popBGHeight = 1f;		 				// 背景の縦幅
	public float scrollBGWidth = 0.57576f;	 			// スクロール可能な画面の横幅
	public float scrollBGHeight = 0.69258f;	 			// スクロール可能な画面の縦幅
	public bool initCreateFlag = true;					// 初期際のオブジェクト作成チェック
	
	public ShortMenuMain parentShort = null;			// ShortMenuMainを親に設定
	public TitleBase parentTitle = null;				// TitleBaseを親に設定
										 
	public string[] textureImagePaths; 					// テクスチャをまとめるためのテクスチャパス
	/// <summary>
	/// Holds the loaded source images only during InitView; each slot is set back to null once
	/// PackTextures has copied them into texMain.
	/// </summary>
	public Texture2D[] texBase;						// テクスチャパッキング前の画像が配列に格納 :テクスチャをまとめている
	public Texture2D texMain;							// テクスチャパッキング後に初めて画像が格納される
	/// <summary>
	/// One rect per entry of textureImagePaths, in the same order, giving that image's UV area
	/// inside texMain; every UVRectIDs value in InitView is an index into this array.
	/// </summary>
	public Rect[] rectUVs;								// コマ送りアニメーションの情報を持つ
	/// <summary>
	/// After InitView this refers to the material read back from nullpopBG's renderer, which every
	/// later textured object is built with; OnDestroy and setActive(false) destroy it.
	/// </summary>
	public Material baseMaterial = null;				// マテリアル
	/// <summary>
	/// Read from the title text's renderer in InitView and passed to every later text object.
	/// </summary>
	public Material baseTextMaterial = null;			// テキスト用マテリアル
	
	/// <summary>
	/// Parent of all rows, labels and row buttons; scrolling changes only this object's local y, so
	/// anything placed under it moves with the list and anything under GUI stays put.
	/// </summary>
	public GameObject listParent { get; private set; }				// 設定以下の画像を親子関係にするためのオブジェクト
	public GameObject titleBG { get; private set; }					// 設定の背景
	public GameObject titleText { get; private set; }					// 設定のテキスト
	public GameObject titleDeco0 { get; private set; }				// 設定の装飾
	public GameObject titleDeco1 { get; private set; }				// 設定の装飾
														
	public GameObject bgmSeTitle { get; private set; }				// BGM及びSE
	public GameObject animeTitle { get; private set; }				// 農園アニメーション
	public GameObject animeText { get; private set; }					// 表示されるテキスト
	public GameObject takeOverTitle { get; private set; }				// 引継ぎコードの発行
	public GameObject redownloadImgTitle { get; private set; }		// 画像のダウンロード
	public GameObject redownloadDataTitle { get; private set; }		// データのダウンロード
	public GameObject pushText { get; private set; }					// 通知
	public GameObject changeNameText { get; private set; }			// ユーザ名変更
														
	public GameObject bgmSeOnBtn { get; private set; }				// BGMを流すボタン
	public GameObject bgmSeOffBtn { get; private set; }				// BGMを流さないボタン
	public GameObject animeOnBtn { get; private set; }				// アニメーション再生を行うボタン
	public GameObject animeOffBtn { get; private set; }				// アニメーション再生を行わないボタン
	public GameObject issueBtn { get; private set; }					// 引継ぎコードの発行ボタン
	public GameObject confirmBtn { get; private set; }				// 引き継ぎコードの確認ボタン
	public GameObject inputBtn { get; private set; }					// 引き継ぎコードの入力ボタン
	public GameObject redownloadImgBtn { get; private set; }			// 画像のダウンロードボタン
	public GameObject redownloadDataBtn { get; private set; }			// データのダウンロードボタン
	public GameObject pushBtn { get; private set; }					// 通知するボタン
	public GameObject changeNameBtn { get; private set; }				// ユーザ名変更ボタン
	
	public GameObject bgmBG { get; private set; }						// BGMとSEが流れるかどうかの背景
	public GameObject animeBG { get; private set; }					// アニメーションが流れるかどうかの背景
	public GameObject animeTextBG { get; private set; }				// アニメーションが流れるかどうかの説明テキスト用背景
	public GameObject takeOverTextBG { get; private set; }			// 引き継ぎ説明用の背景
	public GameObject takeOverBtnBG { get; private set; }				// 引継ぎボタン
	public GameObject redownloadImgBG { get; private set; }			// 画像を再ダウンロードする背景
	public GameObject redownloadDataBG { get; private set; }			// データを再ダウンロードする背景
	public GameObject pushBG { get; private set; }					// 通知を行うかどうかの背景
	public GameObject changeNameBG { get; private set; }				// ユーザ名の変更が可能な背景
														
	public GameObject endBtn { get; private set; }					// 閉じるボタン

	public GameObject scrollBarList { get; private set; }					// 横に伸びているスクロールできる物（水色）
	public GameObject scrollUpMark { get; private set; }						// スクロールできることを示す上矢印
	public GameObject scrollDownMark { get; private set; }					// スクロールできることを示す下矢印
	
	/// <summary>
	/// Recomputed on each drag event and inertia frame as true when the pointer y changed since
	/// pastY; while isInitTap is still true a drag event sets it back to false.
	/// </summary>
	public bool isDraged { get; private set; }			// コンテンツが上下にスワイプされているかどうか
	public float moveY { get; private set; }			// Y軸に動くコンテンツリストの変数
	public float initPosY { get; private set; }			// ダイアログの初期位置
	/// <summary>
	/// Pointer y from the previous drag event; nowY - pastY is the step by which the list moves on
	/// the next event.
	/// </summary>
	public float pastY { get; private set; }			// TouchCountsintervalでドラッグしていた位置を格納し続けるための変数
	/// <summary>
	/// dragLmtTop and dragLmtBottom are the world y of the scroll area's top and bottom edges, set
	/// in setInfo; the list top must stay at or above the top limit and the list bottom at or below
	/// the bottom limit.
	/// </summary>
	public float dragLmtTop { get; private set; }		// ドラッグできる上限
	public float dragLmtBottom { get; private set; }	// ドラッグできる下限
	public float nowY { get; private set; }				// ScrollView関数内で使われた現在検出された位置
	/// <summary>
	/// Pointer y at the last press on the list or a row button; every row-button handler ignores a
	/// release more than a tenth of the screen height away from it, so a drag that ends on a button
	/// is not taken as a tap.
	/// </summary>
	public float initTouchPos = 0f;						// 初期タップ位置：減速スクロールを行う場合はタップ処理と判定する
	/// <summary>
	/// Set on each press and cleared once a drag has moved 10 or more units from initTouchPos;
	/// while set, drag events report isDraged as false.
	/// </summary>
	public bool isInitTap = false;						// 初期タップを行いスクロールしたか(スクロールしたらfalse)
	/// <summary>
	/// Largest local y that listParent is clamped to: total content height minus view height, never
	/// below 0.
	/// </summary>
	public float scrollBtmTrans;								// スクロールの下にできる隙間
	/// <summary>
	/// Last per-event drag step; after release Update keeps adding it to the list position each
	/// frame while shrinking it toward zero.
	/// </summary>
	public float impact;								// スクロールの初速
	/// <summary>
	/// Set on release to start inertia in Update; cleared on the next press or when impact reaches
	/// or crosses zero.
	/// </summary>
	public bool isImpact;								// スクロール中かどうか判別
	/// <summary>
	/// World position the scroll bar has when the list is at the top; Update only changes the bar's
	/// y relative to this.
	/// </summary>
	public Vector3 scrollBarInitPos;					// スクロールバーの初期座標
	/// <summary>
	/// initAnimaFlag and animaFlag are both read from the stored animation setting in setInfo;
	/// OnAnime flips only animaFlag between 1 (on) and 0, so the two differ once the user changes
	/// it here.
	/// </summary>
	public int initAnimaFlag;							// 前回のアニメーションフラグ
	public int animaFlag;								// アニメーションフラグ
		
	/// <summary>
	/// Creates a GameObject under the ShortMenuMain parent, adds this component, runs Init on it
	/// and returns it. The object ends inactive because setInit deactivates it, and no GUI exists
	/// yet; callers must call setActive(true) before using any of the GUI members.
	/// </summary>
	public static ShortMenuSetting Instantiate( ShortMenuMain parent )
	{
		GameObject obj = new GameObject( "ShortMenuSetting" );
		obj.transform.parent = parent.transform;
		obj.AddComponent<ShortMenuSetting>();
		obj.GetComponent<ShortMenuSetting>().Init( parent );
		return obj.GetComponent<ShortMenuSetting>();
	}
	
	public void Init( ShortMenuMain parent )
	{
		// Only one of parentShort and parentTitle is set; the handlers that open follow-up popups
		// do so only when parentShort is not null.
		parentShort = parent;
		parentTitle = null;
		setInit();
	}

	/// <summary>
	/// Same as the ShortMenuMain overload, but the object is parented to a TitleBase.
	/// </summary>
	public static ShortMenuSetting Instantiate( TitleBase parent )
	{
		GameObject obj = new GameObject( "ShortMenuSetting" );
		obj.transform.parent = parent.transform;
		obj.AddComponent<ShortMenuSetting>();
		obj.GetComponent<ShortMenuSetting>().Init( parent );
		return obj.GetComponent<ShortMenuSetting>();
	}
	
	public void Init( TitleBase parent )
	{
		parentShort = null;
		parentTitle = parent;
		setInit();
	}
	
	/// <summary>
	/// Turns the four size ratios into screen units, resets the background lists and creates the
	/// scroll background material, then deactivates the object. The sizes are multiplied in place,
	/// so this must run only once per instance.
	/// </summary>
	public void setInit()
	{
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Destroys the atlas texture and both shared materials, then calls setActive(false), which
	/// also destroys the window background, its material and the whole GUI tree.
	/// </summary>
	public void OnDestroy()
	{
		Destroy ( texMain );
		Destroy ( baseMaterial );
		Destroy ( baseTextMaterial );
		setActive( false );
	}
	
	/// <summary>
	/// true builds a fresh GUI tree through InitView; false destroys the atlas, materials and the
	/// GUI root. Each true call creates new objects and a new atlas, so it has to be paired with a
	/// false before the next true, or the previous tree is left behind.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive( isActive );
		if( !isActive )
		{
			Destroy ( texMain );
			Destroy ( baseMaterial );
			Destroy ( baseTextMaterial );
			Destroy ( parentPopBG );
			Destroy ( matPopBG );
			Destroy ( GUI );
		}
		else
		{
			// InitView has already dropped its references to the source images, so the GC and
			// UnloadUnusedAssets calls that follow can release them before the loading indicator
			// is switched off.
			InitView();
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Root of every object InitView creates; destroying it in setActive(false) removes all rows,
	/// buttons, frames and markers at once.
	/// </summary>
	public GameObject GUI
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Builds the whole dialog: packs the images into one atlas, then builds the window frame and
	/// title, the scroll area with its markers and bar, the stacked rows and labels, the row
	/// buttons and the close button. Touch handlers are assigned on the one shared onMouseFunc just
	/// before each group is created and changed or cleared afterwards, so moving a creation block
	/// across one of these assignments changes the handlers in place when that object is built.
	/// Positions are world coordinates offset by sizes in screen units.
	/// </summary>
	public void InitView()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textOnMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 backPos = new Vector3(0, 0, 0);
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		// Three containers under GUI: the window frame pieces, the scroll frame pieces, and
		// listParent for the scrolling content.
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		#region テクスチャ作成
		
		// まとめたいテクスチャの数だけ項目追加
		textureImagePaths = new string[]{"Image/null",										// 0
										 "Image/black_alpha",								// 1
										 "Image/GUI/Button/button_087_0",					// 2
										 "Image/GUI/Button/button_087_0",					// 3
										 "Image/GUI/Button/button_088_0",					// 4
										 "Image/GUI/Button/button_088_0", 					// 5
										 "Image/GUI/Button/button_193_0",					// 6
										 "Image/GUI/Button/button_193_1", 					// 7
										 "Image/GUI/Button/button_195_0",					// 8
										 "Image/GUI/Button/button_195_1", 					// 9
										 "Image/GUI/Button/button_196_0",					// 10
										 "Image/GUI/Button/button_196_1", 					// 11
										 "Image/GUI/Button/button_197_0",					// 12
										 "Image/GUI/Button/button_197_1", 					// 13
										 "Image/GUI/Button/button_022_0",					// 14
										 "Image/GUI/Button/button_022_1", 					// 15
										 "Image/GUI/Parts/parts_020",						// 16
										 "Image/GUI/Parts/parts_021",						// 17
										 "Image/GUI/Item/scrollMark",						// 18
										 "Image/GUI/Parts/parts_094",						// 19
										 "Image/GUI/Parts/parts_096_4",						// 20
										 "Image/GUI/Parts/parts_115"						// 21
										 };
		
		// テクスチャ配列とRect配列(ポップアップ以下Rect型の配列を作る)を初期化
		texBase = new Texture2D[textureImagePaths.Length];
		// The array index of each path becomes its UV id below; because entries 2/3 and 4/5 repeat
		// the same path, those buttons get two rects showing the same image as their frames 0 and
		// 1.
		for( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		
		// パッキングをしたテクスチャの作成と、パッキング元のテクスチャのRect型を受け取る
		texMain = new Texture2D(0, 0);
		// PackTextures copies all loaded images into texMain with 1 pixel of padding and at most
		// 4096 pixels per side, resizing texMain from its 0x0 start, and returns their UV rects in
		// input order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		// Rect型の情報を持ったマテリアル
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ") );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// Dropping the source references after packing lets the GC call here and
		// UnloadUnusedAssets in setActive free them; the pixels now live in texMain.
		for( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[i] = null;
		}
		System.GC.Collect();
		#endregion
		
		// テクスチャーを取得
		AppTextureData appTextureData = AppFunc.Instance().getTextureData();
		
		Rect[] useRects = new Rect[1];
		int[] UVRectIDs = new int[1];
		Vector3 dialogPos = new Vector3(0, 0, 0);
		
		#region テクスチャ設定
		// 親オブジェクトの設定
	 	matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Builds the nine-slice window frame of popBGWidth by popBGHeight under parentPopBG, then
		// centres it on the screen point (0.5, 0.5) at depth 5.
		CommonFunc.Instance().setNinePlanePopWindow(appTextureData.popPath["window_023"], appTextureData.popTexture["window_023"], 
													popBGWidth, popBGHeight, 15, 1f, popBGs, appTextureData.popRcUvs["window_023"],
													parentPopBG, appGameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onMouseFunc);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, 5f ) );
		
		// タップを防ぐための背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)0;
		// getGUI3DRectArray picks the rects named by UVRectIDs out of rectUVs; every textured
		// object below repeats this ids-then-lookup step before it is instantiated.
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		// Built from image 0 and deactivated right after; its main use is the renderer material
		// read back into baseMaterial.
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 5f), useRects, textureImagePaths[UVRectIDs[0]],
												   baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;
		
		// From here on baseMaterial is the material read from this renderer, so all later textured
		// objects share that one material reference.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive( false );
		
		
		// 各少し奥に持って行かないと子オブジェクトがparentで与えた背景の後ろに行ってしまう
		backPos = new Vector3( 0f, 0f, parentPopBG.transform.position.z - 0.0001f );
		
		// コマ送りで使いたいテクスチャをuseRectsに格納する
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)20;			// どのテクスチャを使用するか指定
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		titleBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		titleBG.transform.position = parentPopBG.transform.position;
		// Moves from the window centre to its lower-left corner; the next Translate then places
		// the title band at 50% of the window width and 94.31% of its height. Example: a window
		// 1000 high puts the band 943.1 above the bottom edge.
		titleBG.transform.Translate( -popBGWidth/2 , -popBGHeight/2, -0.0001f );						// ウィンドウの右下に持ってくる
		
		float trans = popBGWidth * 0.5f;																// 左右ー中心
		float trans2 = popBGHeight * 0.9431f;															// 上ー高さ
		titleBG.transform.Translate( new Vector3( trans, trans2, 0 ) );
		titleBG.transform.parent = GUI.transform;
		// Decorative objects get their collider disabled so they never take touches, and layer 15
		// like the rest of the dialog.
		titleBG.GetComponent<MeshCollider>().enabled = false;
		titleBG.layer = 15;
		
		int fontSize = 62;																			// フォントサイズ
		string nameText = "設定";
		// Wraps the title to 95% of the window width at font size 62.
		nameText = CommonFunc.Instance().setAutomaticCarrierReturn3D(nameText, fontSize, (int)(popBGWidth * 0.95f) );
		titleText = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, 
													  Color.black, textOnMouseFunc, null);
		titleText.transform.position = titleBG.transform.position;
		titleText.transform.Translate(0, 0, -0.0001f);
		titleText.transform.parent = GUI.transform;
		titleText.GetComponent<MeshCollider>().enabled = false;
		titleText.layer = 15;
		// The title is created with a null material; the material it ends up with is read back
		// here and passed to every later text.
		baseTextMaterial = titleText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// 丸の装飾
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)21;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		titleDeco0 = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]], 
													baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// The decorations start on the title centre; setInfo later moves them to the text's
		// rendered edges.
		titleDeco0.transform.position = titleText.transform.position;
		titleDeco0.transform.Translate(0, 0, -0.0001f);
		titleDeco0.transform.parent = GUI.transform;
		titleDeco0.GetComponent<MeshCollider>().enabled = false;
		titleDeco0.layer = 15;
		
		// 丸の装飾
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)21;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		titleDeco1 = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]], 
													baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		titleDeco1.transform.position = titleText.transform.position;
		titleDeco1.transform.Translate(0, 0, -0.0001f);
		// Negating the x scale mirrors the second decoration horizontally; setInfo relies on this
		// negative width when placing it.
		titleDeco1.transform.localScale = new Vector3( - titleDeco1.transform.localScale.x, titleDeco1.transform.localScale.y, titleDeco1.transform.localScale.z );
		titleDeco1.transform.parent = GUI.transform;
		titleDeco1.GetComponent<MeshCollider>().enabled = false;
		titleDeco1.layer = 15;
		#endregion
		
		#region スクロールList作成
		// タッチイベントを初期化
		onMouseFunc.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnListDown);
		onMouseFunc.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag( OnListDrag );
		onMouseFunc.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnListUp );
		
		// ポップアップ画面の作成
	 	CommonFunc.Instance().setOnePlanePopWindow(appTextureData.scrollPath["parts_052"], appTextureData.scrollTexture["parts_052"],
													scrollBGWidth, scrollBGHeight, 15, scrollBGs,
													parentScrollBG, appGameData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, onMouseFunc);
													
		// From the window's lower-left corner to 50% of its width and 54.68% of its height, at
		// depth 6, behind the window frame at depth 5.
		parentScrollBG.transform.position = new Vector3( -popBGWidth/2, -popBGHeight/2, 6f );
		trans = popBGWidth * 0.5f;
		trans2 = popBGHeight * 0.5468f;
		parentScrollBG.transform.Translate( trans, trans2, 0 );
		
		// タッチイベントを終了
		onMouseFunc.onDown = null;
		onMouseFunc.onDrag = null;
		onMouseFunc.onUp = null;
		
		// 上の動かせる矢印
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)16;			// どのテクスチャを使用するか指定
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		scrollUpMark = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]], 
							   								    baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// The markers take the scroll area's x and y but the window's z, then move to the top edge
		// less half their own height; the down marker mirrors this at the bottom edge.
		scrollUpMark.transform.position = new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z );
		scrollUpMark.transform.Translate(0, (scrollBGHeight/2) - (scrollUpMark.transform.localScale.y/2), -0.0001f);
		scrollUpMark.GetComponent<MeshCollider>().enabled = false;
		scrollUpMark.layer = 15;
		scrollUpMark.transform.parent = GUI.transform;
		scrollUpMark.SetActive( false );
		
		// 下の動かせる矢印
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)17;			// どのテクスチャを使用するか指定
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		scrollDownMark = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]], 
							   								    baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollDownMark.transform.position = new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z );
		scrollDownMark.transform.Translate(0, -((scrollBGHeight/2) - (scrollDownMark.transform.localScale.y/2)), -0.0001f);
		scrollDownMark.GetComponent<MeshCollider>().enabled = false;
		scrollDownMark.layer = 15;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive( false );
				
		// スクロールできる範囲を示す棒
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)18;			// どのテクスチャを使用するか指定
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		scrollBarList = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]], 
							   								    baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollBarList.transform.position = new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z );
		// The bar starts at the scroll area's top-right corner; scrollBarInitPos records that as
		// its position with the list at the top.
		scrollBarList.transform.Translate(scrollBGWidth / 2, scrollBGHeight / 2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.SetActive( false );
		scrollBarList.GetComponent<MeshCollider>().enabled = false;
		scrollBarList.layer = 15;
		scrollBarInitPos = scrollBarList.transform.position;
		
		// 一つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		bgmBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		bgmBG.transform.position = parentScrollBG.transform.position;
		// The first row spans the full scroll width and three times the image's original height;
		// the next Translate puts its top edge flush with the scroll area's top.
		bgmBG.transform.localScale = new Vector3(scrollBGWidth, bgmBG.transform.localScale.y * 3.0f, bgmBG.transform.localScale.z);
		trans2 = scrollBGHeight/2 - (bgmBG.transform.localScale.y / 2);
		bgmBG.transform.Translate(new Vector3(0, trans2, -0.0001f));
		bgmBG.layer = 15;
		bgmBG.transform.parent = listParent.transform;
		bgmBG.SetActive( false );
		
		// BGM及びSEのテキスト
		fontSize = 52;																		// フォントサイズ
		nameText = "BGM・SE";
		bgmSeTitle = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, 
											   Color.black, textOnMouseFunc, baseTextMaterial);
		bgmSeTitle.transform.position = bgmBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * textPos;
		bgmSeTitle.transform.Translate(trans, 0, -0.0001f);
		bgmSeTitle.layer = 15;
		bgmSeTitle.transform.parent = listParent.transform;
		
		// 二つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		animeBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		animeBG.transform.position = bgmBG.transform.position;
		animeBG.transform.localScale = bgmBG.transform.localScale;
		// Each following row starts at the centre of the one above and moves down by half of each
		// height, so rows touch edge to edge. Example: two rows of height 90 put the second centre
		// 90 below the first.
		trans2 = - bgmBG.transform.localScale.y / 2 - animeBG.transform.localScale.y / 2;
		animeBG.transform.Translate(0, trans2, 0);
		animeBG.layer = 15;
		animeBG.transform.parent = listParent.transform;
		animeBG.SetActive( false );
		
		// 農園アニメーションのテキスト
		fontSize = 52;																		// フォントサイズ
		nameText = "農園アニメーション";
		animeTitle = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, 
											   Color.black, textOnMouseFunc, baseTextMaterial);
		animeTitle.transform.position = animeBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * textPos;
		animeTitle.transform.Translate(trans, 0, -0.0001f);
		animeTitle.layer = 15;
		animeTitle.transform.parent = listParent.transform;
		
		// 三つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		animeTextBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		animeTextBG.transform.position = animeBG.transform.position;
		// The description row is 3.5 times the image height so the three lines of explanation fit.
		animeTextBG.transform.localScale = new Vector3(scrollBGWidth, animeTextBG.transform.localScale.y * 3.5f, animeTextBG.transform.localScale.z);
		trans2 = - animeBG.transform.localScale.y / 2 - animeTextBG.transform.localScale.y / 2;
		animeTextBG.transform.Translate(0, trans2, 0);
		animeTextBG.layer = 15;
		animeTextBG.transform.parent = listParent.transform;
		animeTextBG.SetActive( false );
		
		// 農園アニメーションの説明テキスト
		fontSize = 46;																		// フォントサイズ
		nameText = "(アニメーションをOFFにすると作物やオブジェなどの\nアニメーションを停止させます\n変更した場合,タイトルから始まります)";
		animeText = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, 
											   Color.black, textOnMouseFunc, baseTextMaterial);
		animeText.transform.position = animeTextBG.transform.position;
		// -W/2 + W*0.5 is zero, so the description stays centred on its row rather than starting
		// at the label column.
		trans = -scrollBGWidth/2 + scrollBGWidth * 0.5f;
		animeText.transform.Translate(trans, 0, -0.0001f);
		animeText.layer = 15;
		animeText.transform.parent = listParent.transform;
		
		// 四つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		changeNameBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		changeNameBG.transform.position = animeTextBG.transform.position;
		changeNameBG.transform.localScale = new Vector3(scrollBGWidth, changeNameBG.transform.localScale.y * 3.0f, changeNameBG.transform.localScale.z);
		trans2 = - animeTextBG.transform.localScale.y / 2 - changeNameBG.transform.localScale.y / 2;
		changeNameBG.transform.Translate(0, trans2, 0);
		changeNameBG.layer = 15;
		changeNameBG.transform.parent = listParent.transform;
		changeNameBG.SetActive( false );
		
		// 名前変更のテキスト
		fontSize = 52;																		// フォントサイズ
		nameText = "名前の変更・確認";
		changeNameText = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, 
											   Color.black, textOnMouseFunc, baseTextMaterial);
		changeNameText.transform.position = changeNameBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * textPos;
		changeNameText.transform.Translate(trans, 0, -0.0001f);
		changeNameText.layer = 15;
		changeNameText.transform.parent = listParent.transform;
		
		// 五つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		pushBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		pushBG.transform.position = changeNameBG.transform.position;
		pushBG.transform.localScale = new Vector3(scrollBGWidth, pushBG.transform.localScale.y * 3.0f, pushBG.transform.localScale.z);
		trans2 = - animeTextBG.transform.localScale.y / 2 - pushBG.transform.localScale.y / 2;
		pushBG.transform.Translate(0, trans2, 0);
		pushBG.layer = 15;
		pushBG.transform.parent = listParent.transform;
		pushBG.SetActive( false );
		
		// 通知のテキスト
		fontSize = 52;																		// フォントサイズ
		nameText = "通知";
		pushText = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, 
											   Color.black, textOnMouseFunc, baseTextMaterial);
		pushText.transform.position = pushBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * textPos;
		pushText.transform.Translate(trans, 0, -0.0001f);
		pushText.layer = 15;
		pushText.transform.parent = listParent.transform;
		
		// 六つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		takeOverTextBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		takeOverTextBG.transform.position = pushBG.transform.position;
		// This row holds only the label and is twice the image height; the buttons sit on the
		// taller row below it.
		takeOverTextBG.transform.localScale = new Vector3(scrollBGWidth, takeOverTextBG.transform.localScale.y * 2.0f, takeOverTextBG.transform.localScale.z);
		trans2 = - pushBG.transform.localScale.y / 2 - takeOverTextBG.transform.localScale.y / 2;
		takeOverTextBG.transform.Translate(0, trans2, 0);
		takeOverTextBG.layer = 15;
		takeOverTextBG.transform.parent = listParent.transform;
		takeOverTextBG.SetActive( false );
		
		// 引き継ぎのテキスト
		fontSize = 52;																		// フォントサイズ
		nameText = "引き継ぎ";
		takeOverTitle = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, 
											   Color.black, textOnMouseFunc, baseTextMaterial);
		takeOverTitle.transform.position = takeOverTextBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * textPos;
		takeOverTitle.transform.Translate(trans, 0, -0.0001f);
		takeOverTitle.layer = 15;
		takeOverTitle.transform.parent = listParent.transform;
		
		// 七つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		takeOverBtnBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		takeOverBtnBG.transform.position = takeOverTextBG.transform.position;
		takeOverBtnBG.transform.localScale = new Vector3(scrollBGWidth, takeOverBtnBG.transform.localScale.y * 3.0f, takeOverBtnBG.transform.localScale.z);
		trans2 = - takeOverTextBG.transform.localScale.y / 2 - takeOverBtnBG.transform.localScale.y / 2;
		takeOverBtnBG.transform.Translate(0, trans2, 0);
		takeOverBtnBG.layer = 15;
		takeOverBtnBG.transform.parent = listParent.transform;
		takeOverBtnBG.SetActive( false );
		
		// 八つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		redownloadDataBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		redownloadDataBG.transform.position = takeOverBtnBG.transform.position;
		redownloadDataBG.transform.localScale = new Vector3(scrollBGWidth, redownloadDataBG.transform.localScale.y * 3.0f, redownloadDataBG.transform.localScale.z);
		trans2 = - takeOverBtnBG.transform.localScale.y / 2 - redownloadDataBG.transform.localScale.y / 2;
		redownloadDataBG.transform.Translate(0, trans2, 0);
		redownloadDataBG.layer = 15;
		redownloadDataBG.transform.parent = listParent.transform;
		redownloadDataBG.SetActive( false );
		
		// 再ダウンロードのテキスト
		fontSize = 52;																		// フォントサイズ
		nameText = "ゲームデータ再ダウンロード";
		redownloadDataTitle = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, 
											   	   Color.black, textOnMouseFunc, baseTextMaterial);
		redownloadDataTitle.transform.position = redownloadDataBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * textPos;
		redownloadDataTitle.transform.Translate(trans, 0, -0.0001f);
		redownloadDataTitle.layer = 15;
		redownloadDataTitle.transform.parent = listParent.transform;
		
		// 九つ目の背景
		useRects = new Rect[1];
		UVRectIDs = new int[1];
		UVRectIDs[0] = (int)19;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		redownloadImgBG = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		redownloadImgBG.transform.position = redownloadDataBG.transform.position;
		redownloadImgBG.transform.localScale = new Vector3(scrollBGWidth, redownloadImgBG.transform.localScale.y * 3.0f, redownloadImgBG.transform.localScale.z);
		trans2 = - takeOverBtnBG.transform.localScale.y / 2 - redownloadImgBG.transform.localScale.y / 2;
		redownloadImgBG.transform.Translate(0, trans2, 0);
		redownloadImgBG.layer = 15;
		redownloadImgBG.transform.parent = listParent.transform;
		redownloadImgBG.SetActive( false );
		
		// 再ダウンロードのテキスト
		fontSize = 52;																		// フォントサイズ
		nameText = "ゲーム画像再ダウンロード";
		redownloadImgTitle = GUI3DTextBase.Instantiate(0, nameText, backPos, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, 
											   	   Color.black, textOnMouseFunc, baseTextMaterial);
		redownloadImgTitle.transform.position = redownloadImgBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * textPos;
		redownloadImgTitle.transform.Translate(trans, 0, -0.0001f);
		redownloadImgTitle.layer = 15;
		redownloadImgTitle.transform.parent = listParent.transform;
		
		// タッチイベントを初期化
		onMouseFunc.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnListBtnDown);
		onMouseFunc.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag( OnListDrag );
		onMouseFunc.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnListBtnUp );
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnBGMSE );
		
		// 一つ目のボタン
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)2;
		UVRectIDs[1] = (int)3;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		// The On and Off buttons of each toggle share one position; setInfo and the toggle
		// handlers keep just one of the pair active. The Off button is created with id 1.
		bgmSeOnBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		bgmSeOnBtn.transform.position = bgmBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		bgmSeOnBtn.transform.Translate(trans, 0, -0.0001f);
		bgmSeOnBtn.layer = 15;
		bgmSeOnBtn.transform.parent = listParent.transform;
		
		// 一つ目のボタン
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)4;
		UVRectIDs[1] = (int)5;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		bgmSeOffBtn = GUI3DTextureBase.Instantiate(1, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		bgmSeOffBtn.transform.position = bgmBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		bgmSeOffBtn.transform.Translate(trans, 0, -0.0001f);
		bgmSeOffBtn.layer = 15;
		bgmSeOffBtn.transform.parent = listParent.transform;
		
		
		// 二つ目のボタン
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnAnime );
		
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)2;
		UVRectIDs[1] = (int)3;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		animeOnBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		animeOnBtn.transform.position = animeBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		animeOnBtn.transform.Translate(trans, 0, -0.0001f);
		animeOnBtn.layer = 15;
		animeOnBtn.transform.parent = listParent.transform;
		
		// 二つ目のボタン
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)4;
		UVRectIDs[1] = (int)5;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		animeOffBtn = GUI3DTextureBase.Instantiate(1, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		animeOffBtn.transform.position = animeBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		animeOffBtn.transform.Translate(trans, 0, -0.0001f);
		animeOffBtn.layer = 15;
		animeOffBtn.transform.parent = listParent.transform;
		
		
		// 五つ目のボタン
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnChangeName);
		
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)10;
		UVRectIDs[1] = (int)11;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		changeNameBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		changeNameBtn.transform.position = changeNameBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		changeNameBtn.transform.Translate(trans, 0, -0.0001f);
		changeNameBtn.layer = 15;
		changeNameBtn.transform.parent = listParent.transform;
		
		// 六つ目のボタン
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnPushConfirm );
		
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)10;
		UVRectIDs[1] = (int)11;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		pushBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		pushBtn.transform.position = pushBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		pushBtn.transform.Translate(trans, 0, -0.0001f);
		pushBtn.layer = 15;
		pushBtn.transform.parent = listParent.transform;
		
		// 七つ目の左のボタン
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnIssue );
		
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)8;
		UVRectIDs[1] = (int)9;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		issueBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		issueBtn.transform.position = takeOverBtnBG.transform.position;
		// The three transfer buttons sit at 25%, 50% and 75% of the row width, each with its own
		// tap handler.
		trans = -scrollBGWidth/2 + scrollBGWidth * 0.25f;
		issueBtn.transform.Translate(trans, 0, -0.0001f);
		issueBtn.layer = 15;
		issueBtn.transform.parent = listParent.transform;
		
		// 七つ目の真ん中のボタン
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnConfirm );
		
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)10;
		UVRectIDs[1] = (int)11;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		confirmBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		confirmBtn.transform.position = takeOverBtnBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * 0.5f;
		confirmBtn.transform.Translate(trans, 0, -0.0001f);
		confirmBtn.layer = 15;
		confirmBtn.transform.parent = listParent.transform;
		
		// 七つ目の右のボタン
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnInput );
		
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)12;
		UVRectIDs[1] = (int)13;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		inputBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		inputBtn.transform.position = takeOverBtnBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		inputBtn.transform.Translate(trans, 0, -0.0001f);
		inputBtn.layer = 15;
		inputBtn.transform.parent = listParent.transform;
		
		// 八つ目のボタン
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnReDownload );
		
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)14;
		UVRectIDs[1] = (int)15;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		// The data and image redownload buttons both use OnReDownload, with ids 0 and 1;
		// OnReDownload passes gui.id on to the confirm popup, which is how the two choices are
		// told apart.
		redownloadDataBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		redownloadDataBtn.transform.position = redownloadDataBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		redownloadDataBtn.transform.Translate(trans, 0, -0.0001f);
		redownloadDataBtn.layer = 15;
		redownloadDataBtn.transform.parent = listParent.transform;
		
		// 九つ目のボタン
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)14;
		UVRectIDs[1] = (int)15;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		redownloadImgBtn = GUI3DTextureBase.Instantiate(1, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													 baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		redownloadImgBtn.transform.position = redownloadImgBG.transform.position;
		trans = -scrollBGWidth/2 + scrollBGWidth * btnPos;
		redownloadImgBtn.transform.Translate(trans, 0, -0.0001f);
		redownloadImgBtn.layer = 15;
		redownloadImgBtn.transform.parent = listParent.transform;
		
		// タッチイベントを初期化
		onMouseFunc.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown);
		onMouseFunc.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnBtnUp);
		onMouseFunc.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		
		// 終了ボタン
		onMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnEnd );
		
		useRects = new Rect[2];
		UVRectIDs = new int[2];
		UVRectIDs[0] = (int)6;
		UVRectIDs[1] = (int)7;
		useRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, UVRectIDs);
		endBtn = GUI3DTextureBase.Instantiate(0, backPos, useRects, textureImagePaths[UVRectIDs[0]],
													   baseMaterial, appGameData.m_ScaleGUI, onMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// From the window's lower-left corner to 50% of its width and 13% of its height; it is
		// parented to GUI, not listParent, so it does not scroll.
		endBtn.transform.Translate(new Vector3(-popBGWidth/2, -popBGHeight/2, 0));
		trans = popBGWidth * 0.5f;
		trans2 = popBGHeight * 0.13f;
		endBtn.transform.Translate(new Vector3(trans, trans2, 0));
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 15;
		
		onMouseFunc.onDown = null;
		onMouseFunc.onUp = null;
		onMouseFunc.onExit = null;
		onMouseFunc.onUpAsButton = null;
		#endregion
		
		// 初期位置を画面外にセットする
		initPosY = -(popBGHeight + appGameData.m_screen_height)/2f;
	}
	
	// 中身の情報更新（影火入れ替わるのでDestroyしてないです）
	public void setInfo()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// With width d, deco0's centre goes to the text's left edge minus d/2, so its right edge
		// touches the text. For deco1 the x scale is negative, so subtracting half of it adds d/2
		// and its left edge touches the text's right edge.
		float trans = titleText.renderer.bounds.min.x - titleDeco0.transform.localScale.x/2;
		titleDeco0.transform.position = new Vector3(trans, titleDeco0.transform.position.y, titleDeco0.transform.position.z);
		trans = titleText.renderer.bounds.max.x - titleDeco1.transform.localScale.x/2;
		titleDeco1.transform.position = new Vector3(trans, titleDeco1.transform.position.y, titleDeco1.transform.position.z);
		
		// BGMボタンの初期化
		bgmSeOnBtn.SetActive( true );
		bgmSeOffBtn.SetActive( true );
		
		if( appGameData.m_bgmSeSetting.bgmFlag == true )
		{
			bgmSeOffBtn.SetActive( false );
		}
		else
		{
			bgmSeOnBtn.SetActive( false );
		}
		
		// 農園アニメーションフラグの初期化
		initAnimaFlag = appGameData.m_animationSetting.animationFlag;
		animaFlag = appGameData.m_animationSetting.animationFlag;
		animeOnBtn.SetActive( true );
		animeOffBtn.SetActive( true );
		
		if( animaFlag == 1 )
		{
			animeOffBtn.SetActive( false );
		}
		else
		{
			animeOnBtn.SetActive( false );
		}
		
		// 背景上限、下限
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		// スクロールできる量
		scrollBtmTrans = 0;
		float topPos = bgmBG.transform.position.y + bgmBG.transform.localScale.y/2;					// 一番上のコンテンツ位置
		float btmPos = redownloadImgBG.transform.position.y - redownloadImgBG.transform.localScale.y/2;	// 一番下のコンテンツ位置
		// Example: content spanning 600 in a 400-high view gives scrollBtmTrans 200; content
		// shorter than the view would give a negative value, which is clamped to 0.
		scrollBtmTrans = (topPos - btmPos) - scrollBGHeight;
		if( scrollBtmTrans < 0 )
		{
			scrollBtmTrans = 0;
		}
			
		scrollUpMark.SetActive(false);
		// The down marker shows only when the content bottom lies more than 10% of the view height
		// below the scroll area's bottom edge.
		if( dragLmtBottom <= (btmPos + scrollBGHeight*0.1f) )	// 第一条件
		{
			scrollDownMark.SetActive(false);
		}
		else
		{
			scrollDownMark.SetActive(true);
		}
		
		// The scroll bar shows whenever the content reaches below the scroll area at all, with no
		// margin.
		if( dragLmtBottom <= btmPos )	// 第二条件
		{
			scrollBarList.SetActive(false);
		}
		else
		{
			scrollBarList.SetActive(true);
		}
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// Toggles BGM and SE together, saves them and refreshes the On/Off pair. Like the other
	/// row-button taps it first ignores releases outside the scroll area or too far from the press
	/// point.
	/// </summary>
	public void OnBGMSE( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// ドラッグできる上限
		float dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		float dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		// Both values are the pointer y shifted so the screen centre is 0, which the next test
		// compares with the scroll area's top and bottom.
		float binPosUP = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		float binPosDOWN = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		
		if( dragLmtTop < binPosUP || dragLmtBottom > binPosDOWN)
		{
			return;
		}
		
		// Example: a screen 960 high gives a limit of 96, so a release 100 away from the press
		// point is treated as a scroll, not a tap.
		if( Math.Abs( (initTouchPos - Input.mousePosition.y) ) > (appGameData.m_screen_height / 10f) )
		{
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().debugLog("OnBGM");
		
		gui.ChangeTexture(0);
		
		// Both flags follow bgmFlag: if BGM was on, BGM and SE are both turned off; otherwise both
		// are turned on.
		if( appGameData.m_bgmSeSetting.bgmFlag == true )
		{
			appGameData.m_bgmSeSetting.seFlag = false;
			appGameData.m_bgmSeSetting.bgmFlag = false;
		}
		else
		{
			appGameData.m_bgmSeSetting.bgmFlag = true;
			appGameData.m_bgmSeSetting.seFlag = true;

		}
		
		string persistentDataPath = Application.persistentDataPath;
		System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BgmSeSetting));
		// Overwrites the file under persistentDataPath in UTF-8 with the serialized BgmSeSetting
		// on every toggle.
		StreamWriter sw = new StreamWriter(persistentDataPath + "/bgmSeSetting", false, System.Text.Encoding.UTF8);
		serializer.Serialize(sw, appGameData.m_bgmSeSetting);
		sw.Close();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		SingletonAudio<SoundPlayer>.instance.setVolumeBGM(appGameData.m_bgmSeSetting.bgmFlag);
		SingletonAudio<SoundPlayer>.instance.setVolumeSE(appGameData.m_bgmSeSetting.seFlag);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		bgmSeOnBtn.SetActive( true );
		bgmSeOffBtn.SetActive( true );
		
		if( appGameData.m_bgmSeSetting.bgmFlag == true )
		{
			bgmSeOffBtn.SetActive( false );
		}
		else
		{
			bgmSeOnBtn.SetActive( false );
		}
	}
	
	/// <summary>
	/// Flips animaFlag and swaps the On/Off pair; this method writes nothing to the stored setting
	/// or to disk.
	/// </summary>
	public void OnAnime( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// ドラッグできる上限
		float dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		float dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		float binPosUP = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		float binPosDOWN = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		
		if( dragLmtTop < binPosUP || dragLmtBottom > binPosDOWN)
		{
			return;
		}
		
		if( Math.Abs( (initTouchPos - Input.mousePosition.y) ) > (appGameData.m_screen_height / 10f) )
		{
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().debugLog("OnAnime");
		
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		if( animaFlag == 1 )
		{
			animaFlag = 0;
		}
		else
		{
			animaFlag = 1;
		}
		
		animeOnBtn.SetActive( true );
		animeOffBtn.SetActive( true );
		
		if( animaFlag == 1 )
		{
			animeOffBtn.SetActive( false );
		}
		else
		{
			animeOnBtn.SetActive( false );
		}
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// Deactivates this object without calling setActive(false), so the GUI tree stays built, then
	/// raises the push notification popup when the parent is a ShortMenuMain.
	/// </summary>
	public void OnPushConfirm( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// ドラッグできる上限
		float dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		float dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		float binPosUP = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		float binPosDOWN = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		
		if( dragLmtTop < binPosUP || dragLmtBottom > binPosDOWN)
		{
			return;
		}
		
		if( Math.Abs( (initTouchPos - Input.mousePosition.y) ) > (appGameData.m_screen_height / 10f) )
		{
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().debugLog("OnPushConfirm");
		gui.ChangeTexture(0);
		gameObject.SetActive(false);
		
		// ShortMenuを呼び出す
		if( parentShort != null )
		{
			parentShort.pushNotificationPopup.setActive( true );
			parentShort.pushNotificationPopup.setInfo();
			parentShort.pushNotificationPopup.Rise();
		}
	}
	
	/// <summary>
	/// Plays the tap sound, hides this object and raises the transfer code issue confirmation when
	/// parentShort is set.
	/// </summary>
	public void OnIssue( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// ドラッグできる上限
		float dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		float dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		float binPosUP = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		float binPosDOWN = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		
		if( dragLmtTop < binPosUP || dragLmtBottom > binPosDOWN)
		{
			return;
		}
		
		if( Math.Abs( (initTouchPos - Input.mousePosition.y) ) > (appGameData.m_screen_height / 10f) )
		{
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		// The indicator is turned on here, and this method turns it off only when no popup follows.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().debugLog("OnIssue");
		gui.ChangeTexture(0);
		gameObject.SetActive(false);
		
		// ShortMenuを呼び出す
		if( parentShort != null )
		{
			parentShort.takeOverIssueConfirm.setActive( true );
			parentShort.takeOverIssueConfirm.Rise();
		}
		else
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Sends user.get_transfer_code with no parameters; getRequestTransferCode handles the reply.
	/// This dialog stays visible while the request runs.
	/// </summary>
	public void OnConfirm( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// ドラッグできる上限
		float dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		float dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		float binPosUP = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		float binPosDOWN = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		
		if( dragLmtTop < binPosUP || dragLmtBottom > binPosDOWN)
		{
			return;
		}
		
		if( Math.Abs( (initTouchPos - Input.mousePosition.y) ) > (appGameData.m_screen_height / 10f) )
		{
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().debugLog("OnConfirm");
		gui.ChangeTexture(0);
		
		Hashtable param = new Hashtable () { };		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request ("user.get_transfer_code", param, getRequestTransferCode, false);
	}
	
	/// <summary>
	/// Hides this object and raises the transfer code input popup under a ShortMenuMain parent;
	/// under a TitleBase it only clears the indicator.
	/// </summary>
	public void OnInput( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// ドラッグできる上限
		float dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		float dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		float binPosUP = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		float binPosDOWN = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		
		if( dragLmtTop < binPosUP || dragLmtBottom > binPosDOWN)
		{
			return;
		}
		
		if( Math.Abs( (initTouchPos - Input.mousePosition.y) ) > (appGameData.m_screen_height / 10f) )
		{
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().debugLog("OnInput");
		gui.ChangeTexture(0);
		gameObject.SetActive(false);
		
		// ShortMenuを呼び出す
		if( parentShort != null )
		{
			parentShort.takeOverInput.setActive( true );
			parentShort.takeOverInput.setInfo();
			parentShort.takeOverInput.Rise();
		}
		else
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Shared by both redownload buttons; the tapped button's id is forwarded to the confirm
	/// popup's setInfo.
	/// </summary>
	public void OnReDownload( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// ドラッグできる上限
		float dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		float dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		float binPosUP = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		float binPosDOWN = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		
		if( dragLmtTop < binPosUP || dragLmtBottom > binPosDOWN)
		{
			return;
		}
		
		if( Math.Abs( (initTouchPos - Input.mousePosition.y) ) > (appGameData.m_screen_height / 10f) )
		{
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().debugLog("OnInput");
		gui.ChangeTexture(0);
		gameObject.SetActive(false);
		
		// ShortMenuを呼び出す
		if( parentShort != null )
		{
			parentShort.dataReDownloadConfirm.setActive( true );
			parentShort.dataReDownloadConfirm.setInfo( gui.id );
			parentShort.dataReDownloadConfirm.Rise();
		}
		else
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Hides this object and raises the name change confirmation popup under a ShortMenuMain
	/// parent.
	/// </summary>
	public void OnChangeName( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		// ドラッグできる上限
		float dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		float dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		float binPosUP = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		float binPosDOWN = Input.mousePosition.y - appGameData.m_screen_height / 2f;
		
		if( dragLmtTop < binPosUP || dragLmtBottom > binPosDOWN)
		{
			return;
		}
		
		if( Math.Abs( (initTouchPos - Input.mousePosition.y) ) > (appGameData.m_screen_height / 10f) )
		{
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().debugLog("OnChangeName");
		gui.ChangeTexture(0);
		gameObject.SetActive(false);
		
		// ShortMenuを呼び出す
		if( parentShort != null )
		{
			parentShort.changeConfirmName.setActive( true );
			parentShort.changeConfirmName.setInfo();
			parentShort.changeConfirmName.Rise();
		}
		else
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Hide calls setActive(false), so closing destroys the GUI and a later setActive(true)
	/// rebuilds it from scratch.
	/// </summary>
	public void OnEnd( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
	}
	
	/// <summary>
	/// Replaces the close button's handlers on the current endBtn only; a later setActive(true)
	/// builds a new endBtn wired to OnEnd, so this has to be called again after each rebuild.
	/// </summary>
	public void ChangeEndBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func )
	{
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}

	public void OnBtnDown( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp( GUI3DTextureBase gui )
	{		
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Only activates the object and turns off the load mask; the GUI must already exist from
	/// setActive(true).
	/// </summary>
	public void Rise()
	{
		// 設定のダイアログは単純な動きにしてます(シンプルで落ち着いた感じの演出)
		gameObject.SetActive(true);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Destroys the GUI tree and atlas through setActive(false) and clears the indicator.
	/// </summary>
	public void Hide()
	{
		// 設定のダイアログは単純な動きにしてます(シンプルで落ち着いた感じの演出)
		setActive(false);
		gameObject.SetActive(false);
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// Moves the dialog by initPosY relative to where it is now, so each call shifts it again.
	/// </summary>
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0, initPosY, 0);
	}
	
	//------------------------------リストスクロール用--------------------------------------
	
	public void OnListDown( GUI3DTextureBase gui )
	{
		// Starts a new gesture: records the press point for both the drag step and the tap
		// distance check, and zeroes impact so any inertia still running stops at once.
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		
		impact = 0;
		isImpact = false;
	}
	
	public void OnListUp( GUI3DTextureBase gui )
	{
		// Starts inertia with whatever impact the last drag event left.
		isImpact = true;
	}
	
	/// <summary>
	/// Same gesture reset as OnListDown, plus switching the pressed button to its frame 1.
	/// </summary>
	public void OnListBtnDown( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		
		impact = 0;
		isImpact = false;
		
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// Starts inertia like OnListUp and returns the button to frame 0.
	/// </summary>
	public void OnListBtnUp( GUI3DTextureBase gui )
	{
		isImpact = true;
		gui.ChangeTexture(0);
	}
	
	// リスト表示のスクロール（updateのフレーム毎に呼ぶメソッド）
	private void OnListDrag( GUI3DTextureBase gui )
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		nowY = Input.mousePosition.y;
		float topPos = bgmBG.transform.position.y + bgmBG.transform.localScale.y/2;					// 一番上のコンテンツ位置
		// The list moves by nowY - pastY only if that keeps its top at or above the area top and
		// its bottom at or below the area bottom. Otherwise it snaps: to 0 when the top would drop
		// below the area top, else to scrollBtmTrans. Example: a step of 30 with the list at local
		// y 190 and scrollBtmTrans 200 fails the bottom test and snaps to 200.
		float btmPos = redownloadImgBG.transform.position.y - redownloadImgBG.transform.localScale.y/2;	// 一番下のコンテンツ位置
		
		// ドラッグ制限以内にいるかどうか
		if( dragLmtTop <= (topPos + (nowY - pastY)) && dragLmtBottom >= (btmPos + (nowY - pastY)) )
		{
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		else
		{
			if( dragLmtTop > (topPos + (nowY - pastY)) )
			{
				moveY = 0;
			}
			else
			{
				moveY = scrollBtmTrans;
			}
		}
		
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
		// Overwrites the value set in the branch above: any change in pointer y counts as a drag.
		isDraged = (pastY == nowY) ? false : true;		// ドラッグしているかならFalseかの判別
		
		if(isInitTap == true)
		{
			// Absolute distance from the press point; under 10 units the drag is still reported as
			// not dragging, and the first time it reaches 10 isInitTap is cleared for the rest of
			// the gesture.
			float fabsInitToTap;
			if(initTouchPos > nowY)
			{
				fabsInitToTap = initTouchPos - nowY;
			}
			else
			{
				fabsInitToTap = nowY - initTouchPos;
			}
			
			if( fabsInitToTap < 10)
			{
				isDraged = false;
			}
			else
			{
				isInitTap = false;
			}
		}
		
		// The last step is kept as the starting speed for inertia after release.
		impact = nowY - pastY;
		
		// Marker checks use content edges pulled in by 10% of the view height, so a marker hides
		// slightly before the list reaches that end; they are updated only while content extends
		// past either pulled-in edge.
		topPos = bgmBG.transform.position.y + bgmBG.transform.localScale.y/2 - scrollBGHeight*0.1f;					// 一番上のコンテンツ位置
		btmPos = redownloadImgBG.transform.position.y - redownloadImgBG.transform.localScale.y/2 + scrollBGHeight*0.1f;	// 一番下のコンテンツ位置
		
		if( dragLmtTop < topPos || dragLmtBottom > btmPos)
		{
			// ドラッグ制限以内にいるかどうか
			if( dragLmtTop > (topPos + (nowY - pastY)) )
			{
				scrollUpMark.SetActive(false);
			}
			else
			{
				scrollUpMark.SetActive(true);
			}
			
			// ドラッグ制限以内にいるかどうか
			if( dragLmtBottom <= (btmPos + (nowY - pastY)) )
			{
				scrollDownMark.SetActive(false);
			}
			else
			{
				scrollDownMark.SetActive(true);
			}
		}
		
		// Updated last so the next drag event measures its step from this one.
		pastY = nowY;
	}
	
	
	// リスト表示に慣性を付ける
	private void Update ()
	{
		// Each frame while inertia runs, the list moves by impact with the same limits and
		// snapping as OnListDrag, then impact moves toward zero.
		if( isImpact == true )
		{
			AppGameData appGameData = AppFunc.Instance().getGameData();
			
			float topPos = bgmBG.transform.position.y + bgmBG.transform.localScale.y/2;					// 一番上のコンテンツ位置
			float btmPos = redownloadImgBG.transform.position.y - redownloadImgBG.transform.localScale.y/2;	// 一番下のコンテンツ位置
			
			// ドラッグ制限以内にいるかどうか
			if( dragLmtTop <= (topPos + impact) && dragLmtBottom >= (btmPos + impact) )
			{
				moveY = listParent.transform.localPosition.y + impact;
				isDraged = true;
			}
			else
			{
				if( dragLmtTop > (topPos + impact) )
				{
					moveY = 0;
				}
				else
				{
					moveY = scrollBtmTrans;
				}
			}
			
			listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);
			isDraged = (pastY == nowY) ? false : true;		// ドラッグしているかならFalseかの判別

			topPos = bgmBG.transform.position.y + bgmBG.transform.localScale.y/2 - scrollBGHeight*0.1f;					// 一番上のコンテンツ位置
			btmPos = redownloadImgBG.transform.position.y - redownloadImgBG.transform.localScale.y/2 + scrollBGHeight*0.1f;	// 一番下のコンテンツ位置

			if( dragLmtTop < topPos || dragLmtBottom > btmPos)
			{
				// ドラッグ制限以内にいるかどうか
				if( dragLmtTop > (topPos + (nowY - pastY)) )
				{
					scrollUpMark.SetActive(false);
				}
				else
				{
					scrollUpMark.SetActive(true);
				}
				
				// ドラッグ制限以内にいるかどうか
				if( dragLmtBottom <= (btmPos + (nowY - pastY)) )
				{
					scrollDownMark.SetActive(false);
				}
				else
				{
					scrollDownMark.SetActive(true);
				}
			}
			
			// 慣性で滑らせるスピード
			if( impact > 0 )
			{
				// Example: impact 6 with m_ScaleGUI 1.5 moves the list 6, 4.5, 3 and 1.5 on four
				// frames, 15 in total, and stops when impact hits 0.
				impact -= 1f * appGameData.m_ScaleGUI;
				if( impact <= 0)
				{
					isImpact = false;
				}
			}
			else
			{
				// Negative impact grows toward zero the same way; an impact of exactly 0 also
				// takes this branch and stops after one frame that moves nothing.
				impact += 1f * appGameData.m_ScaleGUI;
				if( impact >= 0)
				{
					isImpact = false;
				}
			}
		}
		
		// スクロールバー
		float moveYY = 0;
		// Runs every frame, even without inertia, to keep the scroll bar in step with the list.
		float listTopPos = bgmBG.transform.position.y + bgmBG.transform.localScale.y/2;					// 一番上のコンテンツ位置
		float listBtmPos = redownloadImgBG.transform.position.y - redownloadImgBG.transform.localScale.y/2;	// 一番下のコンテンツ位置
		float diff = (listTopPos - listBtmPos) - scrollBGHeight;

		if( diff > 0 )				// コンテンツがListの大きさより大きければスクロールバーを動かす
		{
			float nowListY = listParent.transform.position.y;																															// 現在のスクロール座標
			// The bar moves down in proportion to the list's world y. Example: view height 400,
			// diff 200 and list y 100 give moveYY 200, so the bar sits 200 below its top position;
			// when diff is 0 or less the bar stays at the top.
			moveYY = (scrollBGHeight * nowListY) / diff;	// 表示できる範囲の終点までドラッグすれば終点に付くような移動量を算出する
		}
		scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - moveYY, scrollBarList.transform.position.z);
	}

	/// <summary>
	/// Handles the transfer code reply: returns early when serverRequestState reports failure; on
	/// result code 0 it reads id, code and expiry and raises the confirm popup; any other code
	/// shows the error window.
	/// </summary>
	public void getRequestTransferCode( ApiRequest.Result result )
	{
		CommonFunc.Instance().debugLog("RequestTransferCode");
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) )
		{
			return;
		} else {
			
			if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) 
			{
				AppManager.GetAppManager().loadAndServerObjActive( false );
				
				// 引き継ぎモードへ移行
				IDictionary result_dic = null;
				// The reply is expected to be a JSON object with id, code and expiry_dttm;
				// int.Parse throws if id is not an integer.
				result_dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
				
				int dttm_id = int.Parse(((IDictionary)result_dic)["id"].ToString());
				string dttm_code = ((IDictionary)result_dic)["code"].ToString();
				string dttm_expiry = ((IDictionary)result_dic)["expiry_dttm"].ToString();
				
				// The indicator is turned on before the next popup is shown, and this method turns
				// it off only when no popup follows.
				CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
				
				// ShortMenuを呼び出す
				gameObject.SetActive(false);
				
				if( parentShort != null )
				{
					parentShort.takeOverConfirm.setActive( true );
					parentShort.takeOverConfirm.setInfo( dttm_id, dttm_code, dttm_expiry );
					parentShort.takeOverConfirm.Rise();
				}
				else
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
				}
			}
			else {
				
				// サーバーとの通信エラー画面を出す処理
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
				
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesBtnFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
				
				string text = string.Empty;
				
				// Result code 1 gets its own message saying no code has been issued yet; every
				// other non-zero code gets a general code error message.
				switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
				case 1:
					text = "コードがまだ発行されていません";
					break;
				default:
					text = "コードエラーが発生しました";
					break;
				}
				AppManager.GetAppManager ().errorWnd.ChangeExplain (text);
				
				// The error window's yes button plays the back sound and closes the window; this
				// dialog is left as it was.
				yesBtnFunc.onUpAsButton = (GUI3DTextureBase g) => {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager ().errorWnd.Hide ();
				};
				
				AppManager.GetAppManager ().errorWnd.ChangeYesBtnFunc (yesBtnFunc);
				AppManager.GetAppManager ().errorWnd.Rise (10f);
			}
		}
	}
}
