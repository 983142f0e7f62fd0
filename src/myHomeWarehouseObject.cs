/*
 * Runs the sell-confirmation popup for one warehouse item: it builds the popup, shows the item's
 * name, price and sale count, and sends the sale request to the server. Init only scales the popup
 * size to the screen. setActive(true) builds every popup object through InitView, and setItem then
 * fills them, so setItem needs InitView to have run first. Rise and Hide set the direction and
 * speed, and Update slides the popup up or down each frame. OnArrow changes the sale count, OnYes
 * sends "user.sell_item", and getRequestPresentItem handles the reply. When the popup has fully
 * dropped, Update calls setActive(false), which destroys the generated objects, textures and
 * materials, so the next showing must build them again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class myHomeWarehouseObject : MonoBehaviour {

	/// <summary>
	/// Hidden sprite using packed entry 0; InitView takes its shared material as baseMaterial for
	/// every sprite created after it.
	/// </summary>
	public UnityEngine.GameObject nullpopBG;										// (仮)nullテクスチャ格納用
	/// <summary>
	/// Emptied in Init and handed to setNinePlanePopWindow in InitView, which fills it with the
	/// background pieces under parentPopBG.
	/// </summary>
	public List<UnityEngine.GameObject> popBGs;										// ポップアップ背景格納用(9枚)
	public UnityEngine.GameObject parentPopBG;										// ポップアップ背景の親
	public UnityEngine.Material matPopBG;											// ポップアップ背景のマテリアル
	
	public int itemId;																// アイテムID
	public WarehouseKind kind;														// 種別
	public CropRankEnum rank;														// ランク
	/// <summary>
	/// itemNum is the owned count and the upper bound for saleNum. setItem starts saleNum at
	/// itemNum, and OnArrow keeps it within 1..itemNum.
	/// </summary>
	public int itemNum;																// アイテム所持数
	public int saleNum;																// 売却数
	public int price;																// アイテム価格
	public string itemName;															// アイテム名
	/// <summary>
	/// Init sets this to 100; it is the upward step per frame while rising and the base for the
	/// faster downward step.
	/// </summary>
	public float consMoveY;															// 移動速度
	
	/// <summary>
	/// Index i of textureImagePaths, texBase and rectUVs all refer to the same image, because
	/// PackTextures returns its rects in input order.
	/// </summary>
	public string[] textureImagePaths;												// 画像テクスチャパス
	public Texture2D[] texBase;														// UV
	public Texture2D texMain;														// テクスチャ
	
	public Rect[] rectUVs;															// 格納UV
	
	/// <summary>
	/// Fractions of the screen until Init multiplies them by the screen rect; a 1000-wide screen
	/// gives 0.40375 * 1000 = 403.75 world units.
	/// </summary>
	public float popBGWidth = 0.40375f;												// ポップアップ背景横サイズ
	public float popBGHeight = 0.87291f;											// ポップアップ背景縦サイズ
		
	public Material baseMaterial;													// 基本マテリアル
	public Material baseTextMaterial;												// 基本テキストマテリアル
	
	/// <summary>
	/// InitView sets this to false when it builds the view.
	/// </summary>
	public bool initCreateFlag = true;

	
	public myHomeBase parentBase{
		get;
		private set;
	}
	public GameObject GUI {
		get;
		private set;
	}
	public GameObject yesBtn {
		get;
		private set;
	}
	public GameObject noBtn {
		get;
		private set;
	}
	public GameObject explainObj {
		get;
		private set;
	}
	public GameObject explainObj00{
		get;
		private set;
	}
	public GameObject imgObj {
		get;
		private set;
	}
	public GameObject nameObj {
		get;
		private set;
	}
	public GameObject saleTitle {
		get;
		private set;
	}
	public GameObject saleObj {
		get;
		private set;
	}
	public GameObject explaObj {
		get;
		private set;
	}
	public GameObject saleNumObj {
		get;
		private set;
	}
	public GameObject totalPriceObj {
		get;
		private set;
	}
	public GameObject imgObjEffHav {
		get;
		private set;
	}
	public GameObject imgObjEffHp {
		get;
		private set;
	}
	public GameObject leftBtn {
		get;
		private set;
	}
	public GameObject rightBtn {
		get;
		private set;
	}
	/// <summary>
	/// isAnime gates all movement in Update; dirAnime is 1 while rising and -1 while falling.
	/// </summary>
	public bool isAnime {
		get;
		private set;
	}
	public int dirAnime {
		get;
		private set;
	}
	/// <summary>
	/// Vertical step added every frame in Update, not scaled by frame time; it is positive for the
	/// rise and negative for the fall.
	/// </summary>
	public float moveY {
		get;
		private set;
	}
	/// <summary>
	/// Off-screen resting height, set at the end of InitView; Update treats reaching it as the end
	/// of the fall.
	/// </summary>
	public float initPosY {
		get;
		private set;
	}
	public UnityEngine.GameObject CurtainDefault3D {
		get;
		private set;
	}
	/// <summary>
	/// Creates the popup as a child of parent, adds this component and runs Init, so the returned
	/// component starts out inactive and has no GUI built.
	/// </summary>
	public static myHomeWarehouseObject Instantiate( myHomeBase parent ){
		GameObject obj = new GameObject("myHomeWarehouseObject");
		obj.transform.parent = parent.transform;
		obj.AddComponent<myHomeWarehouseObject>();
		obj.GetComponent<myHomeWarehouseObject>().Init( parent );
		return obj.GetComponent<myHomeWarehouseObject>();
	}
	/// <summary>
	/// Init multiplies the two size fields in place, so it must run only once per component; a
	/// second call would scale the sizes again.
	/// </summary>
	public void Init( myHomeBase parent ){
		this.parentBase = parent;
		this.consMoveY = 100.0f;
		this.popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		this.popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		this.popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();
		// The popup stays hidden and unbuilt until setActive(true) or Rise turns it on.
		this.gameObject.SetActive( false );
	}
	/// <summary>
	/// Destroys the atlas texture and base materials, then calls setActive(false), which also
	/// destroys the remaining generated objects and shows the short menu again.
	/// </summary>
	public void OnDestroy(){
		Destroy( texMain );																			// テクスチャの削除
		Destroy( baseMaterial );																	// ベースマテリアルの削除
		Destroy( baseTextMaterial );																// ベーステキストマテリアルの削除					

		setActive( false );
	}
	/// <summary>
	/// true rebuilds the whole view through InitView and hides the short menu. false destroys
	/// everything InitView created and shows the short menu. Each showing therefore starts from
	/// freshly built objects.
	/// </summary>
	public void setActive( bool isActive ){
		gameObject.SetActive( isActive );
		if( !isActive ){
			Destroy( texMain );																			// テクスチャの削除
			Destroy( baseMaterial );																	// ベースマテリアルの削除
			Destroy( baseTextMaterial );																// ベーステキストマテリアルの削除					
			Destroy( parentPopBG );																		// ポップアップ背景の親の削除
			Destroy( matPopBG );																		// ポップアップ背景マテリアルの削除
			Destroy( GUI );
			Destroy( CurtainDefault3D );
			this.parentBase.shortMenu.shortMenuActive( true, false );
		}else{
			this.InitView();
			// Runs after InitView so the source textures it released can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			this.parentBase.shortMenu.shortMenuActive( false, false );
		}
	}
	/// <summary>
	/// Builds every popup object under a new "GUI" root. It packs all images into one atlas and
	/// lays each element out as a fraction of the popup size, measured from the popup's bottom-left
	/// corner. The callback wiring on the shared sprite delegate changes between groups of buttons,
	/// so the order of the steps matters.
	/// </summary>
	public void InitView(){

		// システムデータ
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> cb 		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();			// 描画用コールバック
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> sprite 	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();		// 画像用コールバック
		
		Vector3 tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		
		GUI = new GameObject( "GUI" );												GUI.transform.parent = this.transform;
		parentPopBG = new GameObject("parentPopBG");								parentPopBG.transform.parent = this.GUI.transform;

		this.initCreateFlag = false;
	

		// テクスチャパスに登録されている画像を読み込み
		this.textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Item/item_s",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_118_0",
			"Image/GUI/Button/button_118_1",
			"Image/GUI/Button/button_up_001_0",
			"Image/GUI/Button/button_stat_000_0",
		};
		// Each path in the list is loaded from Resources into the same index; paths 7/8 and 9/10
		// repeat the same image for the normal and pressed states.
		this.texBase = new Texture2D[ this.textureImagePaths.Length ];
		for( var cnt = 0; cnt < this.textureImagePaths.Length; cnt++ ){
			this.texBase[ cnt ] = (Texture2D)Resources.Load( this.textureImagePaths[ cnt ] );
		}
		
		// A 0x0 texture that PackTextures enlarges into the atlas, with 1 pixel of padding and a
		// maximum size of 4096.
		this.texMain = new Texture2D( 0, 0 );											// 下地にするテクスチャ
		
		// テクスチャをひとまとめにして、Rectに
		Rect[] uvs = texMain.PackTextures( this.texBase, 1, 4096, false );				// PackTextures( テクスチャ配列, padding, maximum atlas size, make texture readable );
		this.rectUVs = uvs;
		
		// Every atlas sprite draws through this material, which uses the "Custom/DiffuseZ" shader,
		// until nullpopBG replaces it with its own shared material.
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ") );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		
		// Clears the references to the source textures once they have been copied into the atlas,
		// so the unload in setActive can free them.
		for( var cnt = 0; cnt < this.textureImagePaths.Length; cnt++ ){
			this.texBase[ cnt ] = null;
		}
		GC.Collect();																	// texBaseの解放
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// 背景を流す
		//背景関係のものは最背面、最前面にする
		this.matPopBG = CommonFunc.Instance().createMaterial( 1.0f );
		// UVを切り取り(一覧から取り出すver)
		CommonFunc.Instance().setNinePlanePopWindow( 
								textureData.popPath[ "window_002_0" ],
								textureData.popTexture[ "window_002_0" ],
								this.popBGWidth,
								this.popBGHeight,
								0,
								1.0f,
								this.popBGs,
								textureData.popRcUvs[ "window_002_0" ],
								this.parentPopBG,
								gameData.m_ScaleGUI,
								this.matPopBG,
								FilterMode.Bilinear,
								false,
								sprite );
		// 位置
		this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, 5.0f ) );

		// getGUI3DRectArray picks the atlas rects for the listed indices; index 0 is the
		// "Image/null" entry.
		Rect[] nulluvs = new Rect[1];
		int[] nulluvsNum = new int[1];
		nulluvsNum = new int[]{ 0 };
		nulluvs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, nulluvsNum );		//所得したいIDのUVを取り出す
		this.nullpopBG = GUI3DTextureBase.Instantiate( 0, new Vector3( 0.0f, 0.0f, 5.0f ), nulluvs, this.textureImagePaths[ nulluvsNum[0] ], this.baseMaterial, gameData.m_ScaleGUI, sprite );
		this.nullpopBG.transform.parent = this.GUI.transform;
		// Reassigned here so that later sprites share the renderer material of nullpopBG; the
		// material destroyed in setActive(false) is this shared one.
		this.baseMaterial = this.nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;	// ベースマテリアルをnullpopBGのシェアマテリアルに設定
		// nullpop
		this.nullpopBG.SetActive( false );

		// カーテン
		Rect[] pupUvs = new Rect[1];
		// Index 1 is "Image/black_alpha", stretched to full screen by getScreenCurtain and shown
		// only while the popup is up.
		int[] pupUvsNum = new int[]{ 1 };
		pupUvs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, pupUvsNum );
		this.CurtainDefault3D = GUI3DTextureBase.Instantiate( 0, new Vector3( 0.0f, 0.0f, 0.0f ), pupUvs, this.textureImagePaths[ pupUvsNum[0] ], this.baseMaterial, gameData.m_ScaleGUI, sprite );
		// Puts the curtain at a z just beyond the popup background, so the curtain stays behind
		// it.
		this.CurtainDefault3D.transform.Translate( 0.0f, 0.0f, ( this.parentPopBG.transform.position.z + 0.00001f ) );
		this.CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		
		this.CurtainDefault3D.SetActive( false );	// 消す

		// アイテム名
		float x;
		float y;
		int size = 46;
		string s;
		tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		s = "アイテム名";
		// Each text and sprite below follows the same pattern: move it to the popup centre, step
		// back half the size and 0.0001 toward the camera to reach the bottom-left corner, then
		// move it by fractions of the size. Here x = 0.5 * width and y = 0.95 * height give a
		// centred title near the top edge.
		nameObj = GUI3DTextBase.Instantiate( 0, s, tempposition, TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, cb );
		nameObj.transform.position = this.parentPopBG.transform.position;
		nameObj.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x =  this.popBGWidth * 0.5f;
		y =  this.popBGHeight * 0.95f;
		nameObj.transform.Translate( new Vector3( x, y , 0.0f ) );
		// Layer 2 is Unity's built-in Ignore Raycast layer, so display-only elements do not catch
		// pointer rays.
		nameObj.layer = 2;
		nameObj.transform.parent = this.GUI.transform;
		// Later texts pass this material so that they all share the one created for the name text.
		this.baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;		// ベーステキストマテリアルをnameObjのシェアマテリアルに設定

		// アイテム画像
		uvs = new Rect[1];
		// Index 2 is the small item image; setItem later replaces the image with the one for the
		// actual item.
		int[] uvsNum = new int[]{ 2 };
		uvs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, uvsNum );		//所得したいIDのUVを取り出す
		//商品アイコン
		this.imgObj = GUI3DTextureBase.Instantiate( 0, tempposition, uvs, this.textureImagePaths[ uvsNum[0] ], this.baseMaterial, gameData.m_ScaleGUI, sprite );
		this.imgObj.transform.position = this.parentPopBG.transform.position;
		this.imgObj.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.25f;
		y = this.popBGHeight * 0.72f;
		this.imgObj.transform.Translate( x, y, 0.0f );
		this.imgObj.layer = 2;
		this.imgObj.transform.parent = this.GUI.transform;

		// *******************************************************************
		// 売却価格ヘッダ						saleObjTitle/saleObj
		size = 42;
		tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		s = "売却価格";
		this.saleTitle = GUI3DTextBase.Instantiate( 0, s, tempposition, TextAnchor.UpperLeft, TextAlignment.Left, size, Color.black, cb, this.baseTextMaterial );
		this.saleTitle.transform.position = this.parentPopBG.transform.position;
		this.saleTitle.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.45f;
		y = this.popBGHeight * 0.88f;
		this.saleTitle.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.saleTitle.layer = 2;
		this.saleTitle.transform.parent = this.GUI.transform;
		
		// 売却金額
		size = 42;
		tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		s = String.Empty;
		// Left empty here; setItem writes the unit price.
		this.saleObj = GUI3DTextBase.Instantiate( 0, s, tempposition, TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, cb, this.baseTextMaterial );
		this.saleObj.transform.position = this.parentPopBG.transform.position;
		this.saleObj.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.65f;
		y = this.popBGHeight * 0.83f;
		this.saleObj.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.saleObj.layer = 2;
		this.saleObj.transform.parent = this.GUI.transform;
		
		// アイテム説明
		size = 42;
		tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		s = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// The placeholder is wrapped to an integer width of 45% of the popup; setItem wraps the
		// real description the same way.
		s = CommonFunc.Instance().setAutomaticCarrierReturn3D( s, size, (int)( ( popBGWidth * 0.45f ) ) );
		this.explaObj = GUI3DTextBase.Instantiate( 0, s, tempposition, TextAnchor.UpperLeft, TextAlignment.Left, size, Color.black, cb, this.baseTextMaterial );
		this.explaObj.transform.position = this.parentPopBG.transform.position;
		this.explaObj.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.45f;
		y = this.popBGHeight * 0.77f;
		this.explaObj.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.explaObj.layer = 2;
		this.explaObj.transform.parent = this.GUI.transform;
		
		// *********************************
		// 売却数表示用
		// ポップアップ内説明文1行目
		size = 40;
		tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		s = "売却個数を設定してください";
		// setItem overwrites this in red when the item cannot be sold.
		this.explainObj00 = GUI3DTextBase.Instantiate( 0, s, tempposition, TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, cb, this.baseTextMaterial );
		this.explainObj00.transform.position = this.parentPopBG.transform.position;
		this.explainObj00.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.5f;
		y = this.popBGHeight * 0.55f;
		this.explainObj00.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.explainObj00.layer = 2;
		this.explainObj00.transform.parent = this.GUI.transform;
		// 売却個数テキスト
		size = 40;
		tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		s = String.Empty;
		this.saleNumObj = GUI3DTextBase.Instantiate( 0, s, tempposition, TextAnchor.MiddleCenter, TextAlignment.Center, size, Color.black, cb, this.baseTextMaterial );
		this.saleNumObj.transform.position = this.parentPopBG.transform.position;
		this.saleNumObj.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.5f;
		y = this.popBGHeight * 0.45f;
		this.saleNumObj.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.saleNumObj.layer = 2;
		this.saleNumObj.transform.parent = this.GUI.transform;
		
		// These handlers are on the shared delegate only while the two arrow buttons are created.
		// They give press and release visuals, and the button release goes to OnArrow.
		sprite.onDown = 	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( this.OnBtnDown );
		sprite.onUp = 		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( this.OnBtnUp );
		sprite.onExit = 	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( this.OnBtnExit );
		sprite.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( this.OnArrow );
		// *************************
		// 売却個数変更ボタン
		// 売却個数変更ボタン左
		uvs = new Rect[2];
		uvsNum = new int[]{ 7, 8 };
		uvs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, uvsNum );		//所得したいIDのUVを取り出す
		// Created with id 0 and rightBtn with id 1; OnArrow uses these ids to decrement or
		// increment. Both sit 30% of the popup width to either side of the sale count.
		this.leftBtn = GUI3DTextureBase.Instantiate( 0, tempposition, uvs, this.textureImagePaths[ uvsNum[0] ], this.baseMaterial, gameData.m_ScaleGUI, sprite );
		this.leftBtn.transform.position = this.saleNumObj.transform.position;
		x = -this.popBGWidth * 0.3f;
		y = 0.0f;
		this.leftBtn.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.leftBtn.transform.parent = this.GUI.transform;
		// 売却個数変更ボタン右
		uvs = new Rect[2];
		uvsNum = new int[]{ 9, 10 };
		uvs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, uvsNum );		//所得したいIDのUVを取り出す
		this.rightBtn = GUI3DTextureBase.Instantiate( 1, tempposition, uvs, this.textureImagePaths[ uvsNum[0] ], this.baseMaterial, gameData.m_ScaleGUI, sprite );
		this.rightBtn.transform.position = this.saleNumObj.transform.position;
		x = this.popBGWidth * 0.3f;
		y = 0.0f;
		this.rightBtn.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.rightBtn.transform.parent = this.GUI.transform;
		
		// Clears the handlers so that the text objects created next have none.
		sprite.onDown = null;
		sprite.onUp = null;
		sprite.onExit = null;
		sprite.onUpAsButton = null;
		// 合計金額テキスト
		size = 42;
		tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		s = String.Empty;
		this.totalPriceObj = GUI3DTextBase.Instantiate( 0, s, tempposition, TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, cb, this.baseTextMaterial );
		this.totalPriceObj.transform.position = this.parentPopBG.transform.position;
		this.totalPriceObj.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.5f;
		y = this.popBGHeight * 0.35f;
		this.totalPriceObj.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.totalPriceObj.layer = 2;
		this.totalPriceObj.transform.parent = this.GUI.transform;
		
		// ポップアップ内説明文2行目
		size = 40;
		tempposition = new Vector3( 0.0f, 0.0f, 0.0f );
		s = "で売りますか？";
		this.explainObj = GUI3DTextBase.Instantiate( 0, s, tempposition, TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, cb, this.baseTextMaterial );
		this.explainObj.transform.position = this.parentPopBG.transform.position;
		this.explainObj.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.5f;
		y = this.popBGHeight * 0.3f;
		this.explainObj.transform.Translate( new Vector3( x, y, 0.0f ) );
		this.explainObj.layer = 2;
		this.explainObj.transform.parent = this.GUI.transform;
		
		// *********************************************************
		sprite.onDown = 	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( this.OnBtnDown );
		sprite.onUp = 		new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( this.OnBtnUp );
		sprite.onExit = 	new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( this.OnBtnExit );
		// いいえボタン
		sprite.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( this.OnNo );
		// Indices 5/6 are this button's normal and pressed images; OnBtnDown and OnBtnUp switch
		// between them with ChangeTexture(1) and ChangeTexture(0).
		uvs = new Rect[2];
		uvsNum = new int[]{ 5, 6 };
		uvs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, uvsNum );		//所得したいIDのUVを取り出す
		this.noBtn = GUI3DTextureBase.Instantiate( 0, tempposition, uvs, this.textureImagePaths[ uvsNum[0] ], this.baseMaterial, gameData.m_ScaleGUI, sprite );
		this.noBtn.transform.position = this.parentPopBG.transform.position;
		this.noBtn.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.25f;
		y = this.popBGHeight * 0.15f;
		this.noBtn.transform.Translate( new Vector3( x, y , 0.0f ) );
		this.noBtn.transform.parent = this.GUI.transform;
		
		// はいボタン
		sprite.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( this.OnYes );
		uvs = new Rect[2];
		uvsNum = new int[]{ 3, 4 };
		uvs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, uvsNum );		//所得したいIDのUVを取り出す
		this.yesBtn = GUI3DTextureBase.Instantiate( 0, tempposition, uvs, this.textureImagePaths[ uvsNum[0] ], this.baseMaterial, gameData.m_ScaleGUI, sprite );
		this.yesBtn.transform.position = this.parentPopBG.transform.position;
		this.yesBtn.transform.Translate( -this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, -0.0001f );
		x = this.popBGWidth * 0.75f;
		y = this.popBGHeight * 0.15f;
		this.yesBtn.transform.Translate( new Vector3( x, y , 0.0f ) );
		this.yesBtn.transform.parent = this.GUI.transform;
		
		// onUpAsButton is not cleared, so it is still OnYes when sprite is passed to the two
		// effect icon calls below.
		sprite.onDown = null;
		sprite.onUp = null;
		sprite.onExit = null;
		
		// ******************************************
		// エフェクト
		// 畑への効果
		this.imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon( 0, EventKind.ObjectHarvest, ItemKind.Object, this.imgObjEffHav, this.imgObj, null, 13, -0.0001f, rectUVs, textureImagePaths, baseMaterial, sprite, this.GUI, 0 );
		this.imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon( 0, EventKind.ObjectFAH, ItemKind.Object, this.imgObjEffHp, this.imgObj, null, 14, -0.0002f, rectUVs, textureImagePaths, baseMaterial, sprite, this.GUI, 0 );
						
		// Places the popup centre half its height below the screen's bottom edge; a height of 698
		// and a screen height of 800 give -(698 + 800) / 2 = -749.
		this.initPosY = -( this.popBGHeight + gameData.m_screen_height ) / 2.0f;				//初期ポジション
	}
	/// <summary>
	/// Shows the loading indicator and sends the sale. The popup stays up until
	/// getRequestPresentItem hides it on the server's reply.
	/// </summary>
	public void OnYes( GUI3DTextureBase gui ){
		SingletonAudio<SoundPlayer>.instance.playSE( "ok" );

		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		gui.ChangeTexture( 0 );													// 画像の番号を戻す
		
		// システムデータ
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog( "OnYes" );
		
		Hashtable param = new Hashtable();
		param.Add( "kind", ((int)this.kind).ToString() );
		param.Add( "id", this.itemId.ToString() );
		param.Add( "num", this.saleNum.ToString() );
		// Rank is sent only when kind is value 0 of WarehouseKind.
		if( ((int)this.kind) == 0 ){
			param.Add( "rank", ((int)this.rank).ToString() );
		}
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "user.sell_item", param, getRequestPresentItem ); 
												// サーバに通信開始

	}
	/// <summary>
	/// Resets the pressed image, then slides the popup down; Update destroys the view once it is
	/// off-screen.
	/// </summary>
	public void OnNo( GUI3DTextureBase gui ){
		SingletonAudio<SoundPlayer>.instance.playSE( "back" );

		gui.ChangeTexture( 0 );													// 画像の番号を戻す
		Hide();
	}
	/// <summary>
	/// Fills the already-built popup for one item and starts with the whole stack selected, so
	/// saleNum equals num. If the item cannot be sold, it also reshapes the buttons.
	/// </summary>
	public void setItem( int id, WarehouseKind kind, int num, CropRankEnum rnk = CropRankEnum.Seed ){
		string s = String.Empty;
		this.itemId = id;
		this.itemNum = num;
		this.saleNum = num;
		this.kind = kind;
		this.rank = rnk;

		// 処理中
		this.price = 0;

		// システムデータ
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// The name, explanation, value and unsalable flag all come from this game data entry.
		AppObject item = gameData.getObjectData( id );

		// 商品アイコン
		this.imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture( String.Empty, ItemKind.Object, id, TextureSizeKind.S, 0 );
		// 名称
		s = item.name;
		this.itemName = s;
		this.nameObj.GetComponent<GUI3DTextBase>().ChangeText( s );
		// 説明
		s = "説明 " + item.explanation;
		s = CommonFunc.Instance().setAutomaticCarrierReturn3D( s, 42, (int)( ( popBGWidth * 0.45f ) ) );
		this.explaObj.GetComponent<GUI3DTextBase>().ChangeText( s );
		// 売却金額
		this.price = item.value;
		s = String.Empty + this.price.ToString() + "マリー";
		this.saleObj.GetComponent<GUI3DTextBase>().ChangeText( s );
		// 売却個数
		s = this.price.ToString() + "マリー × " + this.saleNum.ToString();
		this.saleNumObj.GetComponent<GUI3DTextBase>().ChangeText( s );
		// 合計金額
		s = "合計 " + ( this.price * this.saleNum ).ToString() + "マリー";
		this.totalPriceObj.GetComponent<GUI3DTextBase>().ChangeText( s );
		
		// 数量調整矢印
		if( this.itemNum > 1 ){
				// 数量が2つ以上の場合
			if( this.saleNum <= 1 ){
				// 売却数が1以下の場合は
				leftBtn.SetActive( false );
			}else{
				leftBtn.SetActive( true );
			}
		}else{
			leftBtn.SetActive( false );
		}
		if( this.itemNum > 1 ){
				// 数量が2つ以上の場合
			if( ( this.itemNum - this.saleNum ) <= 0 ){
				// 売却数が所持数以上の場合は
				rightBtn.SetActive( false );
			}else{
				rightBtn.SetActive( true );
			}
		}else{
			rightBtn.SetActive( false );
		}

		bool soldOutflag = false;
		// アイテムが売却出来ない場合の説明
		if( item.unsalable == 1 ){
			soldOutflag = true;
			s = "このアイテムは売る事ができません";
			this.explainObj00.GetComponent<GUI3DTextBase>().ChangeText( s );
			this.explainObj00.GetComponent<GUI3DTextBase>().ChangeColor( Color.red );
	
		}else if( item.unsalable == 2 && userData.m_user.coupleIdx != -1 ){
			// 夫婦の指輪が所持している状態だった場合
			soldOutflag = true;
			s = "既婚時は売る事ができません";
			this.explainObj00.GetComponent<GUI3DTextBase>().ChangeText( s );
			this.explainObj00.GetComponent<GUI3DTextBase>().ChangeColor( Color.red );		
		}

		// Hides the count, arrows, total, question text and yes button, leaving only the no button
		// to close the popup.
		if( soldOutflag ){
			// 消す
			this.saleNumObj.SetActive(false);
			this.leftBtn.SetActive(false);
			this.rightBtn.SetActive(false);
			this.totalPriceObj.SetActive(false);
			this.explainObj.SetActive(false);
			this.yesBtn.SetActive(false);

			Rect[] uvs = new Rect[2];
			int[] uvsNum = new int[ 2 ];
			uvsNum = new int[]{ 11, 12 };
			uvs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, uvsNum );		
			// Switches the no button to the images at indices 11/12 and re-centres it at 0.5 of
			// the width, using the same corner offset as InitView.
			this.noBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects( uvs );
			this.noBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
			this.noBtn.transform.position = new Vector3( this.parentPopBG.transform.position.x - this.popBGWidth / 2.0f, this.parentPopBG.transform.position.y - this.popBGHeight / 2.0f, this.noBtn.transform.position.z );
			this.noBtn.transform.Translate( this.popBGWidth * 0.5f, this.popBGHeight * 0.15f , 0.0f );
		}
		
		// ***********************
		// エフェクト畑設定
		bool effectFlag = false;
		// Each effect icon is shown or hidden here on every call, so an icon from a previous item
		// does not stay visible.
		effectFlag = CommonFunc.Instance().checkObjectEffect( id, EventKind.ObjectHarvest );
		this.imgObjEffHav.SetActive( effectFlag );
		
		// エフェクト人設定
		effectFlag = false;
		effectFlag = CommonFunc.Instance().checkObjectEffect( id, EventKind.ObjectFAH );
		this.imgObjEffHp.SetActive( effectFlag );
	}
	/// <summary>
	/// Changes saleNum by one, limited to 1..itemNum, then refreshes the arrows and both price
	/// texts. With itemNum 3 and saleNum 3, a left tap gives 2 and shows both arrows.
	/// </summary>
	public void OnArrow( GUI3DTextureBase gui ){
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );

		gui.ChangeTexture( 0 );													// 画像の番号を戻す
		
		string s;
		
		// gui.id is the id given at creation: 0 for leftBtn and 1 for rightBtn.
		switch( gui.id ){
			case 0:
				// 売却数のデクリメント
				this.saleNum -= 1;
				if( this.saleNum < 1 ){
					// 売却数が0以下の場合は
					this.saleNum = 1;
				}
				break;
			case 1:
				// 売却数のインクリメント
				this.saleNum += 1;
				if( this.saleNum > this.itemNum ){
					// 売却数が所持数以上の場合は
					this.saleNum = this.itemNum;
				}
				break;
		}
		// Same visibility rules as in setItem, applied again after the change.
		if( this.itemNum > 1 ){
				// 数量が2つ以上の場合
			if( this.saleNum <= 1 ){
				// 売却数が1以下の場合は
				leftBtn.SetActive( false );
			}else{
				leftBtn.SetActive( true );
			}
		}else{
			leftBtn.SetActive( false );
		}
		if( this.itemNum > 1 ){
				// 数量が2つ以上の場合
			if( ( this.itemNum - this.saleNum ) <= 0 ){
				// 売却数が所持数以上の場合は
				rightBtn.SetActive( false );
			}else{
				rightBtn.SetActive( true );
			}
		}else{
			rightBtn.SetActive( false );
		}
		
		// 売却数表示
		s = this.price.ToString() + "マリー × " + this.saleNum.ToString();
		this.saleNumObj.GetComponent<GUI3DTextBase>().ChangeText( s );

		// 合計表示
		s = "合計 " + (this.price * this.saleNum).ToString() + "マリー";
		this.totalPriceObj.GetComponent<GUI3DTextBase>().ChangeText( s );
	}
	/// <summary>
	/// Shared press visuals: texture 1 while held, texture 0 on release or when the pointer leaves.
	/// </summary>
	public void OnBtnDown( GUI3DTextureBase gui ){
		gui.ChangeTexture( 1 );
	}
	public void OnBtnUp( GUI3DTextureBase gui ){
		gui.ChangeTexture( 0 );
	}
	public void OnBtnExit( GUI3DTextureBase gui ){
		gui.ChangeTexture( 0 );
	}

	/// <summary>
	/// Starts the rise from initPosY at consMoveY per frame; the curtain is shown first so it
	/// covers the screen behind the popup.
	/// </summary>
	public void Rise(){
		// カーテン有効
		CurtainDefault3D.SetActive( true );
		
		// 初期値設定
		this.SetInitPosition();
		this.gameObject.SetActive( true );
		this.dirAnime = 1;
		this.isAnime = true;
		this.moveY = this.consMoveY;
		
		// 通信マスクを消す
		AppManager.GetAppManager().loadMaskActive( false );
	}
	/// <summary>
	/// Starts the fall. If moveY is still positive, it is replaced with -consMoveY * GUI height *
	/// 5. If the rise already finished, moveY already holds that value from Update.
	/// </summary>
	public void Hide(){
		this.dirAnime = -1;
		if( this.moveY > 0.0f ){
			this.moveY = -this.consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * ( 5.0f );
		}
		this.isAnime = true;
	}
	/// <summary>
	/// Translate is relative, so this assumes the popup is at y = 0, where Update leaves it after
	/// each fall.
	/// </summary>
	public void SetInitPosition(){
		this.gameObject.transform.Translate( 0.0f, this.initPosY, 0.0f );
	}
	
	/// <summary>
	/// Moves the popup by moveY every frame while isAnime is set, and stops once the target edge is
	/// passed.
	/// </summary>
	void Update(){
		if( isAnime ){
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate( 0.0f, moveY, 0.0f );
			switch( dirAnime ){
				case 1:
					if( this.moveY > 0.0f ){
						// The rise ends at the first frame above 0, and the position is snapped
						// back to the origin.
						if( gameObject.transform.position.y > 0.0f ){
							gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
							// Once the popup has risen, the speed is preloaded as a negative
							// value, five times larger and scaled by GUI height (Hide sets it too when
							// the rise is cut short), so the popup drops faster than it rose.
							this.moveY = -this.consMoveY * gameData.m_screenGUIRect.height * ( 5.0f );
							this.isAnime = false;
						}
					}
					break;
				case -1:
					// When the fall reaches initPosY, it restores a positive speed, hides the
					// curtain and calls setActive(false), which tears down the GUI. It then parks
					// the object at the origin for the next SetInitPosition.
					if( gameObject.transform.position.y <= this.initPosY ){
						CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
						this.moveY = this.consMoveY * gameData.m_screenGUIRect.height;
						this.isAnime = false;
						this.CurtainDefault3D.SetActive( false );
						this.setActive( false );
						this.gameObject.SetActive( false );
						gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
					}
					break;
			}
		}
	}
	/// <summary>
	/// Handles the "user.sell_item" reply. If serverRequestState rejects the result, the method
	/// returns before doing anything else.
	/// </summary>
	public void getRequestPresentItem( ApiRequest.Result result ){
		CommonFunc.Instance().debugLog( "RequestChatMenuBuy" );
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) ){
			return;
		}
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		// Code 0 means success: the popup is hidden, the warehouse scene goes back to SetItem and
		// a mini message reports the sale.
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ){ 
			// ボタンマスクを消す
			AppManager.GetAppManager().loadAndServerObjActive( false );

			CommonFunc.Instance().debugLog( "RequestChatMenuBuy ok" );
			// my_saleサーバーレスポンス解析
			var dict = Json.Deserialize( result.text ) as IDictionary;

			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

			// 効果音
			SingletonAudio<SoundPlayer>.instance.playSE( "sale" );

			Hide();
			this.parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem;
			
			// ******************
			// ミニウィンドウへ表示(メッセージ)
			long sum = 0;
	        // "sum" is parsed as a long and stays 0 when the key is missing or null.
	        if ( dict.Contains("sum") && (dict["sum"] != null)) {
	        	sum = long.Parse( dict["sum"].ToString() );
	        }
			string s = this.itemName + "を" + this.saleNum.ToString() +  "個、売却し" + sum.ToString() + "マリーになりました";
			AppManager.GetAppManager().miniMesWnd.ChangeExplain( s );
			AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );
			// The mini window is raised at the yes button's z so that it appears in front of the
			// popup's layer.
			AppManager.GetAppManager().miniMesWnd.Rise( this.yesBtn.transform.position.z );

		}else{
			// エラー処理
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> ping;
			ping = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string text = "";
			// Code 1 is an unsellable item and code 2 an item not owned; any other code shows the
			// general error text.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ){
				case 1:		// 売れないアイテム
					text = "これは売れないアイテムです";
					break;
				case 2:		// アイテム未所持
					text = "アイテムを所持していません";
					break;
				default:
					text = "エラーが発生しました";
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain( text );
			// Closing the error window also hides this popup and returns the warehouse to SetItem,
			// just as a successful sale does.
			ping.onUpAsButton = delegate( GUI3DTextureBase g ){
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );

				AppManager.GetAppManager().errorWnd.Hide();
				this.Hide();
				this.parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( ping );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
	}
}
