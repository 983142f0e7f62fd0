/*
 * Builds, fills and slides a purchase-result popup for a shop. Instantiate and Init only prepare
 * an inactive object. setActive(true) runs InitView, which packs the listed textures into one
 * atlas and builds the window, texts and buttons. setActive(false) destroys all of them again.
 * setInfo must come after InitView, because it writes one product from the parent's sorted list
 * into those objects and shows at most one move button. Rise and Hide set up a vertical slide that
 * Update plays out frame by frame; the slide down ends by calling setActive(false), and the move
 * buttons leave the shop by changing scene.
 */
using UnityEngine;
using System.Collections.Generic;

// 購入結果ポップアップのスクリプト
public class ShopGoodsBuyResult : MonoBehaviour
{
	/// <summary>
	/// Hidden element built from atlas index 0; InitView takes its renderer's shared material as
	/// the baseMaterial for every later element.
	/// </summary>
	public GameObject nullpopBG;
	/// <summary>
	/// Reset to an empty list in Init and handed to setNinePlanePopWindow together with parentPopBG
	/// when the window is built.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Starts as a fraction of the screen and is multiplied in place by the screen rect in Init, so
	/// a 1000-wide screen gives 475.35; a second Init call would multiply it again.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	
	/// <summary>
	/// Cleared when InitView builds the GUI.
	/// </summary>
	public bool initCreateFlag = true;
	
	/// <summary>
	/// Root for everything InitView creates, so destroying it in setActive(false) removes all the
	/// texts and buttons at once.
	/// </summary>
	public GameObject GUI{get;private set;}
	public ShopBase parentBase{get;private set;}
	public GameObject moveBtn0{get;private set;}
	public GameObject moveBtn1{get;private set;}
	public GameObject moveBtn2{get;private set;}
	public GameObject moveBtn3{get;private set;}
	public GameObject endBtn{get;private set;}
	public GameObject moveText{get;private set;}
	public GameObject endText{get;private set;}
	public GameObject explainText{get;private set;}
	public GameObject itemImg{get;private set;}
	public GameObject itemName{get;private set;}
	public GameObject itemPrice{get;private set;}
	public GameObject itemHave{get;private set;}
	public GameObject itemExplain{get;private set;}
	public GameObject itemCount{get;private set;}
	public GameObject itemSumPrice{get;private set;}
	public GameObject imgObjEffHav{get;private set;}
	public GameObject imgObjEffHp{get;private set;}
	/// <summary>
	/// Set by Rise and Hide and cleared by Update once the slide reaches its end point; Update
	/// moves the object only while this is true.
	/// </summary>
	public bool isAnime{get;private set;}
	/// <summary>
	/// 1 means sliding up (Rise) and -1 means sliding down (Hide); Update switches on this value.
	/// </summary>
	public int dirAnime{get;private set;}
	/// <summary>
	/// Per-frame step for the slide up; Init sets it to 100.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Offset that Update applies each frame; its sign must match dirAnime for the end checks to be
	/// reached.
	/// </summary>
	public float moveY{get;private set;}
	/// <summary>
	/// Start height for the slide and the height at which the slide down ends; InitView derives it
	/// from the window and screen heights.
	/// </summary>
	public float initPosY{get;private set;}
	
	public string[] textureImagePaths;
	
	/// <summary>
	/// Holds the loaded source textures only during packing; InitView sets the entries to null once
	/// the atlas exists.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Atlas UV rectangles in the same order as textureImagePaths, so an index into one also
	/// selects the matching entry in the other.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	public GameObject CurtainDefault3D{get;private set;}
	/// <summary>
	/// Purchased count stored by setInfo.
	/// </summary>
	public int itmCount;
	/// <summary>
	/// Holds the list index passed to setInfo, not an item id.
	/// </summary>
	public int shopId;
	
	/// <summary>
	/// Creates a child object under the parent, attaches this component and runs Init; no GUI
	/// exists until setActive(true).
	/// </summary>
	public static ShopGoodsBuyResult Instantiate( ShopBase parent )
	{
		GameObject obj = new GameObject( "ShopGoodsBuyResult" );
		obj.transform.parent = parent.transform;
		obj.AddComponent<ShopGoodsBuyResult>();
		obj.GetComponent<ShopGoodsBuyResult>().Init(parent);
		return obj.GetComponent<ShopGoodsBuyResult>();
	}
	
	/// <summary>
	/// Records the parent, sets the slide step and scales the window size to the screen, then
	/// deactivates the object so Update does not run before it is shown.
	/// </summary>
	public void Init( ShopBase parent )
	{
		parentBase = parent;
		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Besides releasing the generated assets, calls setActive(false), which also destroys the GUI
	/// tree and turns the parent's short menu back on.
	/// </summary>
	public void OnDestroy()
	{
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		setActive( false );
	}
	
	/// <summary>
	/// Activating rebuilds the whole GUI through InitView and turns the parent's short menu off.
	/// Deactivating destroys every generated object and material and turns the menu back on. A
	/// true, false, true sequence therefore builds a fresh GUI each time.
	/// </summary>
	public void setActive( bool isActive )
	{
		this.gameObject.SetActive(isActive);
		if( !isActive )
		{
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			Destroy( parentPopBG );
			Destroy( matPopBG );
			Destroy( GUI );
			Destroy( CurtainDefault3D );
			parentBase.shortMenu.shortMenuActive(true,false);
		}else{
			InitView();
			// Runs after InitView has dropped its references to the source textures, so only the
			// packed atlas has to stay loaded.
			Resources.UnloadUnusedAssets ();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			parentBase.shortMenu.shortMenuActive(false,false);
		}
	}
	
	/// <summary>
	/// Builds every element relative to the window's center. Most of them are moved to that center,
	/// shifted by half the window size to its bottom-left corner, and then moved by fractions of
	/// the window size; a fraction of (0.5, 0.95) puts an element centered near the top.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();
		// Two handler holders are reused for every element. Each button is created right after
		// onUpAsButton has been set to its handler.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> dele;
		dele = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> d;
		d = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

		Vector3 v = new Vector3(0,0,0);
		string s;
		Rect[] rect;
		int[] rcIdxs;
		float x,y;
		Vector3 s2;
		s2 = new Vector3();
		float fScale = 1.250f;
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG=new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		this.initCreateFlag = false;
		
		// 使用するテクスチャを取得.
		this.textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Item/item_s",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Button/button_221_0",
			"Image/GUI/Button/button_221_1",
			"Image/GUI/Button/button_093_0",
			"Image/GUI/Button/button_093_1",
			"Image/GUI/Button/button_092_0",
			"Image/GUI/Button/button_092_1",
			"Image/GUI/Button/button_295_0",
			"Image/GUI/Button/button_295_1",
			"Image/GUI/Button/button_up_001_0",
			"Image/GUI/Button/button_stat_000_0"
		};
		
		this.texBase = new Texture2D[ this.textureImagePaths.Length ];
		for( int i = 0; i < this.textureImagePaths.Length; i++ )
		{
			this.texBase[ i ] = (Texture2D)Resources.Load( this.textureImagePaths[ i ] );
		}
		this.texMain = new Texture2D( 0, 0 );
		// Packs the textures into one atlas of at most 4096 pixels with 1 pixel of padding between
		// them; the returned rectangles keep the input order.
		this.rectUVs = this.texMain.PackTextures( this.texBase, 1, 4096, false );
		this.baseMaterial = new Material(Shader.Find ("Custom/DiffuseZ"));
		this.baseMaterial.mainTexture = texMain;
		this.baseMaterial.color = new Color(1f,1f,1f,1f);
		
		// Drops the source references so that the later UnloadUnusedAssets in setActive can free
		// them.
		for( int i = 0; i < this.textureImagePaths.Length; i++ )
		{
			this.texBase[ i ] = null;
		}
		System.GC.Collect();
		
		//-----------
		// 動くポップウインドウの設定.
		AppTextureData textureData = AppFunc.Instance ().getTextureData ();
		this.matPopBG = CommonFunc.Instance ().createMaterial (1.0f);
		// Builds a nine-slice window of the scaled popBGWidth and popBGHeight under parentPopBG;
		// the next line moves it to the middle of the screen at depth 5.
		CommonFunc.Instance().setNinePlanePopWindow( textureData.popPath["window_008"], 
		                                       		textureData.popTexture["window_008"], 
		                                       		popBGWidth, popBGHeight, 
		                                       		0, 1.0f, popBGs, 
		                                          	textureData.popRcUvs["window_008"], 
		                                       		parentPopBG, gameData.m_ScaleGUI, 
		                                       		matPopBG, FilterMode.Bilinear, false,
		                                      		d );
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5));
		//------------
		
		
		rect = new Rect[1];
		// The new array holds a single 0, so the hidden element uses atlas slot 0.
		rcIdxs = new int[1];
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs,rcIdxs);
		this.nullpopBG = GUI3DTextureBase.Instantiate( 0, new Vector3(0, 0, 5), rect, 
		                                       this.textureImagePaths[rcIdxs[0]], 
		                                       this.baseMaterial, 
		                                       gameData.m_ScaleGUI, d );
		this.nullpopBG.transform.parent = GUI.transform;
		this.baseMaterial = this.nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		this.nullpopBG.SetActive(false);
		
		rect = new Rect[1];
		rcIdxs = new int[] {1};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs,rcIdxs);
		CurtainDefault3D = GUI3DTextureBase.Instantiate( 0, new Vector3(0, 0, 0), rect, 
		                                       this.textureImagePaths[rcIdxs[0]], 
		                                       this.baseMaterial, 
		                                       gameData.m_ScaleGUI, d );
		// Sets the curtain's depth just off the window's z so the two do not share one depth, then
		// stretches it to cover the screen.
		CurtainDefault3D.transform.Translate(0,0,parentPopBG.transform.position.z+0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		
		// 最初の画面に表示するオブジェクト群.
		v = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		int fontSize = 50;
		v = new Vector3(0, 0, 0);
		s = "アイテム名";
		this.itemName = GUI3DTextBase.Instantiate(0, s, v, 
		                                          TextAnchor.UpperCenter, TextAlignment.Center, fontSize, 
		                                          Color.black, dele, null );
		// Moves the label to the window center and then shifts it to the window's bottom-left
		// corner, nudged 0.0001 toward the front.
		itemName.transform.position = parentPopBG.transform.position;
		itemName.transform.Translate( (-popBGWidth / 2.0f), (-popBGHeight / 2.0f), -0.0001f);
		x = popBGWidth * 0.50f;
		y = popBGHeight * 0.95f;
		itemName.transform.Translate( new Vector3( x, y, 0.0f ) );
		itemName.layer = 2;
		itemName.transform.parent = GUI.transform;
		// The first text's material is taken here and passed to each later text.
		this.baseTextMaterial = this.itemName.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		rect = new Rect[1];
		rcIdxs = new int[] {2};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs,rcIdxs);
		this.itemImg = GUI3DTextureBase.Instantiate( 0, v, rect, 
		                                             this.textureImagePaths[rcIdxs[0]], 
		                                             this.baseMaterial, 
		                                             gameData.m_ScaleGUI, d );
		itemImg.transform.position = parentPopBG.transform.position;
		itemImg.transform.Translate( (-popBGWidth / 2.0f), (-popBGHeight / 2.0f), -0.0001f);
		x = popBGWidth * 0.25f;
		y = popBGHeight * 0.72f;
		itemImg.transform.Translate( x, y, 0.0f );
		itemImg.layer = 2;
		itemImg.transform.parent = GUI.transform;
		
		fontSize = 42;
		v = new Vector3(0, 0, 0);
		s = "価格:";
		itemSumPrice = GUI3DTextBase.Instantiate(0, s, v, 
		                                         TextAnchor.UpperLeft, TextAlignment.Left, fontSize, 
		                                         Color.black, dele, this.baseTextMaterial );
		itemSumPrice.transform.position = parentPopBG.transform.position;
		itemSumPrice.transform.Translate( (-popBGWidth / 2.0f), (-popBGHeight / 2.0f), -0.0001f);
		x = popBGWidth * 0.45f;
		y = popBGHeight * 0.88f;
		itemSumPrice.transform.Translate( new Vector3( x, y, 0.0f ) );
		itemSumPrice.layer = 2;
		itemSumPrice.transform.parent = GUI.transform;
		
		s = "購入数:";
		itemCount = GUI3DTextBase.Instantiate(0, s, v, 
		                                      TextAnchor.MiddleLeft, TextAlignment.Left, 42, 
		                                      Color.black, dele, this.baseTextMaterial );
		// Its offsets start from v, the origin, rather than from the window center used for the
		// texts above.
		itemCount.transform.Translate( new Vector3( 
			(-popBGWidth / 2.0f), 
			(-popBGHeight / 2.0f), 
			0.0f ) );
		x = popBGWidth * 0.45f;
		y = popBGHeight * 0.78f;
		itemCount.transform.Translate( x, y, 0.0f );
		itemCount.layer = 2;
		itemCount.transform.parent = GUI.transform;
		
		fontSize = 42;
		v = new Vector3(0, 0, 0);
		s = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// Wraps the text to 45% of the window width, the same width setInfo uses for real
		// descriptions.
		s = CommonFunc.Instance().setAutomaticCarrierReturn3D( s, fontSize, (int)(popBGWidth * 0.45f) );
		itemExplain = GUI3DTextBase.Instantiate(0, s, v, 
		                                        TextAnchor.UpperLeft, TextAlignment.Left, fontSize, 
		                                        Color.black, dele, this.baseTextMaterial );
		itemExplain.transform.position = parentPopBG.transform.position;
		itemExplain.transform.Translate( (-popBGWidth / 2.0f), (-popBGHeight / 2.0f), -0.0001f);
		x = popBGWidth * 0.45f;
		y = popBGHeight * 0.72f;
		itemExplain.transform.Translate( new Vector3( x, y, 0.0f ) );
		itemExplain.layer = 2;
		itemExplain.transform.parent = GUI.transform;
		
		s = "購入しました";
		explainText = GUI3DTextBase.Instantiate(0, s, v, 
		                                        TextAnchor.MiddleCenter, TextAlignment.Center, 48, 
		                                        Color.black, dele, this.baseTextMaterial );
		explainText.transform.Translate( new Vector3(
			(-popBGWidth / 2.0f), 
			(-popBGHeight / 2.0f),
			0.0f ) );
		x = popBGWidth * 0.50f;
		y = popBGHeight * 0.48f;
		explainText.transform.Translate( x, y, 0.0f );
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		
		s = "すぐに使う";
		moveText = GUI3DTextBase.Instantiate(0, s, v, 
		                                     TextAnchor.MiddleCenter, TextAlignment.Center, 50, 
		                                     Color.black, dele, this.baseTextMaterial );
		moveText.transform.Translate( new Vector3(
			(-popBGWidth / 2.0f), 
			(-popBGHeight / 2.0f),
			0.0f ) );
		x = popBGWidth * 0.25f;
		y = popBGHeight * 0.30f;
		moveText.transform.Translate( x, y, 0.0f );
		moveText.layer = 2;
		moveText.transform.parent = GUI.transform;
		
		// Press and release only swap between the normal (0) and pressed (1) images; these
		// handlers stay set for all five buttons.
		d.onDown = OnBtnDown;
		d.onUp = OnBtnUp;
		d.onExit = OnBtnExit;
		d.onUpAsButton = OnFarm;
		rect = new Rect[2];
		rcIdxs = new int[] { 5, 6 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, rcIdxs );
		moveBtn0 = GUI3DTextureBase.Instantiate( 0, v, rect, 
		                                         this.textureImagePaths[rcIdxs[0]], 
		                                         this.baseMaterial, 
		                                         gameData.m_ScaleGUI, d );
		moveBtn0.transform.position = parentPopBG.transform.position;
		// All four move buttons share one spot: a quarter width right of center and 4/20 of the
		// height below it, so a height of 873 gives -174.6. setInfo shows at most one of them.
		x = popBGWidth / 4.0f;
		y = -popBGHeight / 20.0f * 4.0f;
		moveBtn0.transform.Translate( new Vector3( x, y, -0.0001f ) );
		s2 = moveBtn0.transform.localScale;
		// The move buttons are enlarged by fScale (1.25); the end button is not.
		moveBtn0.transform.localScale = new Vector3(s2.x*fScale,s2.y*fScale,s2.z);
		moveBtn0.transform.parent = GUI.transform;
		
		d.onUpAsButton = OnClothes;
		rect = new Rect[2];
		rcIdxs = new int[] { 7, 8 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, rcIdxs );
		moveBtn1 = GUI3DTextureBase.Instantiate( 0, v, rect, 
		                                         this.textureImagePaths[rcIdxs[0]], 
		                                         this.baseMaterial, 
		                                         gameData.m_ScaleGUI, d );
		moveBtn1.transform.position = parentPopBG.transform.position;
		x = popBGWidth / 4.0f;
		y = -popBGHeight / 20.0f * 4.0f;
		moveBtn1.transform.Translate( new Vector3( x, y, -0.0001f ) );
		s2 = moveBtn1.transform.localScale;
		moveBtn1.transform.localScale = new Vector3(s2.x*fScale,s2.y*fScale,s2.z);
		moveBtn1.transform.parent = GUI.transform;
		
		d.onUpAsButton = OnWarehouse;
		rect = new Rect[2];
		rcIdxs = new int[] { 9, 10 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, rcIdxs );
		moveBtn2 = GUI3DTextureBase.Instantiate( 0, v, rect, 
		                                         this.textureImagePaths[rcIdxs[0]], 
		                                         this.baseMaterial, 
		                                         gameData.m_ScaleGUI, d );
		moveBtn2.transform.position = parentPopBG.transform.position;
		x = popBGWidth / 4.0f;
		y = -popBGHeight / 20.0f * 4.0f;
		moveBtn2.transform.Translate( new Vector3( x, y, -0.0001f ) );
		s2 = moveBtn2.transform.localScale;
		moveBtn2.transform.localScale = new Vector3(s2.x*fScale,s2.y*fScale,s2.z);
		moveBtn2.transform.parent = GUI.transform;
		
		d.onUpAsButton = OnRestaurant;
		rect = new Rect[2];
		rcIdxs = new int[] { 11, 12 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, rcIdxs );
		moveBtn3 = GUI3DTextureBase.Instantiate( 0, v, rect, 
		                                         this.textureImagePaths[rcIdxs[0]], 
		                                         this.baseMaterial, 
		                                         gameData.m_ScaleGUI, d );
		moveBtn3.transform.position = parentPopBG.transform.position;
		x = popBGWidth / 4.0f;
		y = -popBGHeight / 20.0f * 4.0f;
		moveBtn3.transform.Translate( new Vector3( x, y, -0.0001f ) );
		s2 = moveBtn3.transform.localScale;
		moveBtn3.transform.localScale = new Vector3(s2.x*fScale,s2.y*fScale,s2.z);
		moveBtn3.transform.parent = GUI.transform;
		
		d.onUpAsButton = OnNo;
		rect = new Rect[2];
		rcIdxs = new int[] { 3, 4 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, rcIdxs );
		endBtn = GUI3DTextureBase.Instantiate( 0, v, rect, 
		                                       this.textureImagePaths[rcIdxs[0]], 
		                                       this.baseMaterial, 
		                                       gameData.m_ScaleGUI, d );
		endBtn.transform.position = parentPopBG.transform.position;
		x = 0.0f;
		// The end button sits centered horizontally, 7/20 of the window height below center.
		y = -popBGHeight / 20.0f * 7.0f;
		endBtn.transform.Translate( new Vector3( x, y, -0.0001f ) );
		endBtn.transform.parent = GUI.transform;
		
		// All handlers are cleared before the effect icons are built, so the icons get no press
		// behavior.
		d.onDown = null;
		d.onUp = null;
		d.onExit = null;
		d.onUpAsButton = null;
		// The two effect icons use atlas slots 13 and 14 and are placed against itemImg at
		// slightly different depths.
		this.imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon( 0, 
		                                                                   EventKind.ObjectHarvest, 
		                                                                   ItemKind.Object, 
		                                                                   this.imgObjEffHav, 
		                                                                   itemImg, 
		                                                                   null, 
		                                                                   13, -0.0001f, 
		                                                                   rectUVs, 
		                                                                   textureImagePaths, 
		                                                                   baseMaterial, 
		                                                                   d,
		                                                                   GUI, 0 );
		this.imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon( 0, 
		                                                                  EventKind.ObjectFAH, 
		                                                                  ItemKind.Object, 
		                                                                  this.imgObjEffHp, 
		                                                                  itemImg, 
		                                                                  null, 
		                                                                  14, -0.0002f, 
		                                                                  rectUVs, 
		                                                                  textureImagePaths, 
		                                                                  baseMaterial, 
		                                                                  d,
		                                                                  GUI, 0 );
		
		// 移動用のデータ類
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
	}
	
	/// <summary>
	/// Fills the built GUI from shopItemSort[idx]; it must run after InitView, because it writes
	/// into objects that method creates.
	/// </summary>
	public void setInfo( int idx, int count )
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		ShopProduct product = parentBase.shopGoodsList.shopItemSort[ idx ];
		string s = string.Empty;
		int fontSize = 0;
		shopId = idx;
		
		// 画像
		this.itemImg.GetComponent<GUI3DTextureBase>().setShopTexture( 
			product.imagePath, product.itemKind, product.itemId, TextureSizeKind.S, 0 );
		
		// 名前
		s = product.name;
		itemName.GetComponent<GUI3DTextBase>().ChangeText( s );
		
		// 説明
		fontSize = 42;
		s = product.text;
		s = CommonFunc.Instance().setAutomaticCarrierReturn3D( s, fontSize, (int)(popBGWidth * 0.45f) );
		itemExplain.GetComponent<GUI3DTextBase>().ChangeText( s );
		
		// 個数
		itmCount = count;
		// A count of 3 gives "購入数:3個".
		s = "購入数:" + itmCount.ToString() + "個";
		itemCount.GetComponent<GUI3DTextBase>().ChangeText( s );
		
		// 金額
		s = "合計金額:" + ( itmCount * product.price ).ToString();
		if( gameData.m_shopKind == ShopKind.NoCharge )
		{
			s += "マリー";
		}else{
			s += "ダイヤ";
		}
		itemSumPrice.GetComponent<GUI3DTextBase>().ChangeText( s );
		
		// 使用移動ボタン
		bool isCheck = false;
		// Hides every move control first, so an item kind or category not listed below ends with
		// no move button and no moveText.
		moveText.SetActive(false);
		moveBtn0.SetActive(false);
		moveBtn1.SetActive(false);
		moveBtn2.SetActive(false);
		moveBtn3.SetActive(false);
		
		switch( product.itemKind )
		{
		case ItemKind.Crop:
		case ItemKind.Object:
		case ItemKind.CropB:
		case ItemKind.CropA:
		case ItemKind.CropS:
			moveText.SetActive(true);
			moveBtn0.SetActive(true);
			break;
		case ItemKind.Avatar:
			moveText.SetActive(true);
			moveBtn1.SetActive(true);
			break;
		case ItemKind.Item:
		case ItemKind.ItemSet:
			// For Item and ItemSet the button depends on the item's category: AP recovery goes to
			// the warehouse button, the four crop-related categories go to the farm button.
			AppItem item = gameData.getItemData( product.itemId );
			switch( item.category )
			{
			case ItemCategoryEnum.ApRecover:
				moveText.SetActive(true);
				moveBtn2.SetActive(true);
				break;
			case ItemCategoryEnum.CropGuard:
			case ItemCategoryEnum.CropAddGrowth:
			case ItemCategoryEnum.Scarecrow:
			case ItemCategoryEnum.FixRank:
				moveText.SetActive(true);
				moveBtn0.SetActive(true);
				break;
			}
			break;
		}
		
		// 効果表示
		isCheck = false;
		// Effect icons show only for Object items, and only when checkObjectEffect reports that
		// effect.
		if( product.itemKind == ItemKind.Object )
		{
			isCheck = CommonFunc.Instance().checkObjectEffect( product.itemId, EventKind.ObjectHarvest );
		}
		imgObjEffHav.SetActive(isCheck);
		
		isCheck = false;
		if( product.itemKind == ItemKind.Object )
		{
			isCheck = CommonFunc.Instance().checkObjectEffect( product.itemId, EventKind.ObjectFAH );
		}
		imgObjEffHp.SetActive(isCheck);
	}
	
	// 自分の畑へ移動
	public void OnFarm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog( "OnYes" );
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();
		gameData.setSelectFarmType( FarmType.Own );
		gameData.setSelectUserId( user.m_user.id );
		gameData.setCoupleTrans( false );
		CommonFunc.Instance().changeScene( "MainFarm", true, true );
	}
	
	// マイホームへ
	public void OnClothes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog( "OnYes" );
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setHomeKind( HomeKind.Clothes );
		gameData.setProfileKind( ProfileKind.None );
		CommonFunc.Instance().changeScene( "myHome", true, true );
	}
	
	// 倉庫へ
	public void OnWarehouse(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog( "OnYes" );
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setHomeKind( HomeKind.Warehouse );
		gameData.setWarehouseKind( WarehouseKind.Item );
		gameData.setProfileKind( ProfileKind.None );
		CommonFunc.Instance().changeScene( "myHome", true, true );
	}
	
	// フレンド一覧へ移動.
	public void OnRestaurant(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog( "OnYes" );
		AppFunc.Instance().getGameData().setFriendKind( FriendKind.FriendList );
		CommonFunc.Instance().changeScene( "Friend", true, true );
	}
	
	// 戻る.
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		this.Hide();
		parentBase.shopGoodsList.scene = ShopGoodsList.Scene.SetList;
	}
	
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Shows the curtain and moves the object down by initPosY from where it is; this lands at the
	/// start point only because the slide down resets the position to the origin. Then it starts
	/// rising at consMoveY per frame.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		this.gameObject.SetActive( true );
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager ().loadMaskActive (false);
	}
	
	/// <summary>
	/// Forces the step negative whatever its current value; after a finished rise Update has
	/// already left it negative and larger.
	/// </summary>
	public void Hide()
	{
		dirAnime = -1;
		isAnime = true;
		moveY = -Mathf.Abs( moveY );
	}
	
	public void SetInitPosition()
	{
		//下から上にあげる.
		this.gameObject.transform.Translate( 0, initPosY, 0 );
	}
	
	/// <summary>
	/// Rising with a step of 100 from -936.5, the object passes y=0 after 10 frames (y=63.5), snaps
	/// to the origin and stops. Falling ends once y reaches initPosY.
	/// </summary>
	void Update()
	{
		if( isAnime )
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			this.gameObject.transform.Translate( 0, moveY, 0 );
			switch( dirAnime )
			{
			case 1:
				// Only a positive step can end the rise; if Hide has flipped dirAnime, the fall
				// branch handles it instead.
				if( moveY > 0 )
				{//上昇中.
					if( this.gameObject.transform.position.y > 0 )
					{//上昇したのでここで固定する.
						this.gameObject.transform.position = new Vector3( 0, 0, 0 );
						//スピードを落とす.
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
			case -1:
				if( this.gameObject.transform.position.y <= initPosY )
				{
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					setActive( false );
					this.gameObject.SetActive( false );
					this.gameObject.transform.position = new Vector3( 0, 0, 0 );
				}
				break;
			}
		}
	}
}
