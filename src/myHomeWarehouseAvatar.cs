/*
 * A sell-confirmation popup for one warehouse item, built as a 3D GUI under its parent myHomeBase
 * and animated in and out vertically. setActive(true) calls InitView to pack the textures into one
 * atlas and create every text and button object. setItem then fills those objects with the item's
 * name, description, unit price and a sale count that the arrow buttons adjust, or locks the
 * dialog when the item cannot be sold. Rise slides the panel up from initPosY; Hide slides it
 * down, and Update tears everything down via setActive(false) once it is off screen. OnYes posts
 * the sale to the server and getRequestPresentItem reports the result in a message or error
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// MonoBehaviour placed on its own GameObject by Instantiate. Every GUI field is null until
/// InitView runs and is destroyed again by setActive(false), so setItem and Rise only work between
/// those two calls.
/// </summary>
public class myHomeWarehouseAvatar : MonoBehaviour 
{
	//-----------------------------------------------
	// member 
	//-----------------------------------------------	
	// module 
	public myHomeBase parentBase {get ; private set ;}

	/// <summary>
	/// Hidden 3D texture object created in InitView; its renderer's shared material replaces
	/// baseMaterial for every object created after it.
	/// </summary>
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Fractions of the screen size until Init scales them to world units. For example, a
	/// 1000-unit-wide screen turns 0.40375 into 403.75.
	/// </summary>
	public float popBGWidth  = 0.40375f ;
	public float popBGHeight = 0.87291f ;
	// GUI
	public GameObject GUI {get ; private set ;}
	public GameObject yesBtn {get ; private set ;}
	public GameObject noBtn {get ; private set ;}
	public GameObject explainObj {get ; private set ;}
	public GameObject explainObj00 {get ; private set ;}
	public GameObject imgObj {get ; private set ;}
	public GameObject nameObj {get ; private set ;}
	public GameObject saleTitle {get ; private set ;}
	public GameObject saleObj {get ; private set ;}
	public GameObject explaObj {get ; private set ;}
	public GameObject saleNumObj {get ; private set ;}
	public GameObject totalPriceObj {get ; private set ;}
	public GameObject leftBtn {get ; private set ;}
	public GameObject rightBtn {get ; private set ;}

	/// <summary>
	/// Item currently shown; itemNum is how many may be sold and saleNum is the chosen count, kept
	/// in the range 1..itemNum by OnArrow.
	/// </summary>
	public int itemId ;
	public WarehouseKind kind ;
	public CropRankEnum rank ;
	public int itemNum ;
	/// <summary>
	/// Sale count sent as "num" by OnYes and multiplied by price for the total label.
	/// </summary>
	public int saleNum ;
	public int price ;

	public string itemName ;

	public bool initCreateFlag = true ;

	/// <summary>
	/// Animation state read by Update: dirAnime is 1 while rising and -1 while hiding, and moveY is
	/// the per-frame vertical step.
	/// </summary>
	public bool isAnime {get ; private set ;}
	public int dirAnime {get ; private set ;}
	/// <summary>
	/// Base step set to 100 in Init; Rise uses it directly, while Hide and Update scale it by the
	/// GUI rect height.
	/// </summary>
	public float consMoveY ;
	public float moveY {get ; private set ;}
	/// <summary>
	/// Off-screen starting height computed at the end of InitView; both Rise's start and Update's
	/// end-of-hide test use it.
	/// </summary>
	public float initPosY {get ; private set ;}

	/// <summary>
	/// Full-screen backdrop shown by Rise and hidden when the hide animation ends.
	/// </summary>
	public GameObject CurtainDefault3D{get ; private set ;}

	/// <summary>
	/// Texture paths are indexed by position: the same index selects an entry of rectUVs after
	/// packing, and texKinds arrays in InitView and setItem refer to these indices.
	/// </summary>
	public string[] textureImagePaths ;
	public Texture2D[] texBase ;
	public Texture2D texMain ;
	public Rect[] rectUVs ;
	public Material baseMaterial ;
	public Material baseTextMaterial ;

	//-----------------------------------------------
	// method
	//-----------------------------------------------
	/*
	 * @brief		初期化
	 * @param		parent		親クラス
	 */
	public static myHomeWarehouseAvatar Instantiate( myHomeBase parent ){
		// Creates the host object under the parent's transform and runs Init on the new component
		// before handing it back; Init leaves the object inactive.
		GameObject inst = new GameObject("myHomeWarehouseAvatar");

		inst.transform.parent = parent.transform;
		inst.AddComponent<myHomeWarehouseAvatar>();	
		inst.GetComponent<myHomeWarehouseAvatar>().Init(parent);

		return inst.GetComponent<myHomeWarehouseAvatar>();

	}

	/// <summary>
	/// Records the parent, scales the popup size to the screen and deactivates the object; no GUI
	/// is built here.
	/// </summary>
	public void Init( myHomeBase parent ){
		parentBase = parent ;	

		// move
		consMoveY = 100 ;

		// Multiplies in place, so calling Init twice on one component would scale the size twice.
		popBGWidth  *= AppFunc.Instance().getGameData().m_screenRect.width ;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height ;
		popBGs = new List<GameObject>() ;

		AppGameData gameData = AppFunc.Instance().getGameData();

		// The object stays inactive until setActive(true) or Rise activates it.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Releases the atlas and materials, then runs the full setActive(false) teardown, which also
	/// restores the parent's short menu.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Activating builds the whole GUI through InitView; deactivating destroys it and shows the
	/// parent's short menu again. The two branches need to alternate, because each activation
	/// creates a new set of GUI objects and a new atlas.
	/// </summary>
	public void setActive( bool isActive ) 
	{
		this.gameObject.SetActive( isActive ) ;
		if( isActive == false )
		{
			// Everything created in InitView hangs under GUI or is one of these assets, so
			// destroying them here removes the whole dialog.
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(true,false);
		}
		else
		{
			// Builds the GUI first, then unloads assets that nothing references any more and hides
			// the loading indicator.
			InitView() ;
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White ) ;
			parentBase.shortMenu.shortMenuActive(false,false);
		}
	}

	/// <summary>
	/// Builds every dialog object. Each object is first placed at the popup's centre, then shifted
	/// to its lower-left corner, and finally moved by fractions of the popup size. For example,
	/// nameObj ends 0.5 of the width across and 0.95 of the height up, while the yes and no buttons
	/// sit at 0.75 and 0.25 across and 0.15 up.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> txDelg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDelg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 createPos = new Vector3( 0, 0, 0 ) ;
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false ;

		// The trailing index comments name the atlas entries used as button pairs: the first entry
		// of each pair is the normal image and the second is the pressed image.
		textureImagePaths = new string[]{
			"Image/null", // 0
			"Image/black_alpha" ,

			"Image/GUI/Item/item_s" ,
			
			"Image/GUI/Button/button_022_0" , // 3,4
			"Image/GUI/Button/button_022_1" , // 3,4
			"Image/GUI/Button/button_023_0" , // 5,6
			"Image/GUI/Button/button_023_1" , // 5,6
			
			"Image/GUI/Button/button_141_0" , // 7,8
			"Image/GUI/Button/button_141_0" , // 7,8
			"Image/GUI/Button/button_142_0" , // 9,10
			"Image/GUI/Button/button_142_0" , // 9,10
			
			"Image/GUI/Button/button_118_0" , // 11,12
			"Image/GUI/Button/button_118_1" , // 11,12

		} ;
		
		// Loads each source texture so they can all be packed into texMain; after packing the
		// references are cleared and a collection is forced.
		texBase = new Texture2D[textureImagePaths.Length] ;
		for( int i = 0 ; i < textureImagePaths.Length ; i++ )
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] ) ;
		}
		
		texMain = new Texture2D(0,0) ;
		// Packs with 1 pixel of padding into an atlas of at most 4096 pixels; the returned UV
		// rects are in the same order as textureImagePaths.
		rectUVs = texMain.PackTextures(texBase, 1, 4096,false);
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ") ) ;
		baseMaterial.mainTexture = texMain ;
		baseMaterial.color = new Color(1f,1f,1f,1f) ;
		
		for( int i = 0 ; i < textureImagePaths.Length ; i++ )
		{
			texBase[i] = null ;
		}
		System.GC.Collect() ;


		AppTextureData texData = AppFunc.Instance().getTextureData() ;
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		CommonFunc.Instance().setNinePlanePopWindow( texData.popPath["window_002_0"] ,
													 texData.popTexture["window_002_0"] ,  
									  			 popBGWidth ,popBGHeight , 0 , 1.0f ,
									  			 popBGs , texData.popRcUvs["window_002_0"] , 
									  			 parentPopBG , gameData.m_ScaleGUI ,
									  			 matPopBG , FilterMode.Bilinear,false,
									  			 texDelg
									  			);
									  		  
		// The popup frame is centred on screen at depth 5; all later objects are laid out relative
		// to this position.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f , 0.5f , 5 ) ) ;



		Rect[] rectUV = new Rect[1] ;
		int[] texKinds = new int[1] ;

		// Converts the atlas rects listed in texKinds into the rect array for one GUI object;
		// texKinds here is a fresh array and therefore holds 0.
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs , texKinds ) ;

		nullpopBG = GUI3DTextureBase.Instantiate( 0 , new Vector3( 0,0,5 ) ,
												  rectUV , textureImagePaths[texKinds[0]] , baseMaterial , 
												  gameData.m_ScaleGUI ,
												  texDelg ) ;
		nullpopBG.transform.parent = GUI.transform ;
												
		// From here on, every object created in this method shares the renderer material of
		// nullpopBG.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false) ;

		rectUV = new Rect[1] ;
		texKinds = new int[1]{1} ;

		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs , texKinds ) ;
		CurtainDefault3D = GUI3DTextureBase.Instantiate( 0 , new Vector3( 0,0,0 ) ,
												  rectUV , textureImagePaths[texKinds[0]] , baseMaterial , 
												  gameData.m_ScaleGUI ,
												  texDelg ) ;
		// Moves the curtain to the popup's depth plus a very small offset, so it lies just behind
		// the popup along z, and then stretches it to cover the screen.
		CurtainDefault3D.transform.Translate( 0 , 0 , parentPopBG.transform.position.z + 0.00001f );
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain() ;
		CurtainDefault3D.SetActive(false);








		//--------------------------
		// title
		//--------------------------
		int size = 50 ;
		createPos = new Vector3( 0 , 0 , 0 ) ;
		string setText = "アイテム名" ;
		nameObj = GUI3DTextBase.Instantiate( 0 , setText , createPos ,TextAnchor.UpperCenter , TextAlignment.Center ,
											 size , Color.black , 
											 txDelg , null ) ;	
		nameObj.transform.position = parentPopBG.transform.position ;
		// Moves the object from the popup centre to the popup's lower-left corner and slightly
		// toward the camera, so it draws in front of the frame.
		nameObj.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		float posX = popBGWidth*0.5f ;
		float posY = popBGHeight*0.95f ;
		nameObj.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		nameObj.layer = 2 ;
		nameObj.transform.parent = GUI.transform ;

		// Every later text object is created with this shared text material.
		baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//////////////////////////////////////
		// image



		rectUV = new Rect[1] ;
		texKinds = new int[1]{2} ;

		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs , texKinds ) ;

		imgObj = GUI3DTextureBase.Instantiate( 0 , createPos ,
												  rectUV , textureImagePaths[texKinds[0]] , baseMaterial , 
												  gameData.m_ScaleGUI ,
												  texDelg ) ;
		imgObj.transform.position = parentPopBG.transform.position ;
		imgObj.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.25f ;
		posY = popBGHeight*0.72f ;
		imgObj.transform.Translate( posX , posY , 0 ) ;
		imgObj.layer = 2 ;
		imgObj.transform.parent = GUI.transform ;

		//////////////////////////////////////

		size = 46 ;
		createPos = new Vector3( 0 , 0 , 0 ) ;
		setText = "売却価格" ;
		saleTitle = GUI3DTextBase.Instantiate( 0 , setText , createPos , TextAnchor.UpperLeft , TextAlignment.Left ,
											 size , Color.black , 
											 txDelg , baseTextMaterial ) ;
		saleTitle.transform.position = parentPopBG.transform.position ;
		saleTitle.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.45f ;
		posY = popBGHeight*0.88f ;
		saleTitle.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		saleTitle.layer = 2 ;
		saleTitle.transform.parent = GUI.transform ;

		size = 46 ;
		createPos = new Vector3( 0 , 0 , 0 ) ;
		setText = string.Empty ;
		saleObj = GUI3DTextBase.Instantiate( 0 , setText , createPos , TextAnchor.UpperCenter , TextAlignment.Center ,
											 size , Color.black , 
											 txDelg , baseTextMaterial ) ;
		saleObj.transform.position = parentPopBG.transform.position ;
		saleObj.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.65f ;
		posY = popBGHeight*0.83f ;
		saleObj.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		saleObj.layer = 2 ;
		saleObj.transform.parent = GUI.transform ;

		//////////

		size = 42 ;
		createPos = new Vector3( 0 , 0 , 0 ) ;
		setText = "アイテム説明" +
				  "アイテム説明" +
				  "アイテム説明" +
				  "アイテム説明" +
				  "アイテム説明" +
				"あい" ;

		// Wraps the placeholder description to 45% of the popup width at size 42; setItem re-wraps
		// the real description with the same values.
		setText = CommonFunc.Instance().setAutomaticCarrierReturn3D( setText , size , (int)(popBGWidth*0.45f) ) ;
		explaObj = GUI3DTextBase.Instantiate( 0 , setText , createPos , TextAnchor.UpperLeft , TextAlignment.Left ,
											 size , Color.black , 
											 txDelg , baseTextMaterial ) ;
		explaObj.transform.position = parentPopBG.transform.position ;
		explaObj.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.45f ;
		posY = popBGHeight*0.77f ;
		explaObj.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		explaObj.layer = 2 ;
		explaObj.transform.parent = GUI.transform ;

		//////////
		
		setText = "売却個数を設定してください" ;
		explainObj00 = GUI3DTextBase.Instantiate( 0 , setText , createPos , TextAnchor.UpperCenter , TextAlignment.Center ,
												44 , Color.black , 
												txDelg , baseTextMaterial ) ;
		explainObj00.transform.position = parentPopBG.transform.position ;
		explainObj00.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.5f ;
		posY = popBGHeight*0.55f ;
		explainObj00.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		explainObj00.layer = 2 ;
		explainObj00.transform.parent = GUI.transform ;

		//////////

		size = 46 ;
		createPos = new Vector3( 0 , 0 , 0 ) ;
		setText = string.Empty ;
		saleNumObj = GUI3DTextBase.Instantiate( 0 , setText , createPos , TextAnchor.MiddleCenter , TextAlignment.Center ,
											 44 , Color.black , 
											 txDelg , baseTextMaterial ) ;
		saleNumObj.transform.position = parentPopBG.transform.position ;
		saleNumObj.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.5f ;
		posY = popBGHeight*0.45f ;
		saleNumObj.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		saleNumObj.layer = 2 ;
		saleNumObj.transform.parent = GUI.transform ;

		//////////////////////////////////////
		// - +

		texDelg.onDown = OnBtnDown ;
		// Handlers are assigned on the shared texDelg just before the two arrow buttons are
		// created and set back to null right after them.
		texDelg.onUp = OnBtnUp ;
		texDelg.onExit = OnBtnExit ;
		texDelg.onUpAsButton = OnArrow ;

		rectUV = new Rect[2] ;
		// Entries 7 and 8 are the two images of the decrement button; its created id of 0
		// corresponds to the decrement case in OnArrow.
		texKinds = new int[2]{ 7 ,8 } ;

		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs , texKinds ) ;
		leftBtn = GUI3DTextureBase.Instantiate( 0 , createPos ,
												  rectUV , textureImagePaths[texKinds[0]] , baseMaterial , 
												  gameData.m_ScaleGUI ,
												  texDelg ) ;
		leftBtn.transform.position = saleNumObj.transform.position;

		posX = -popBGWidth*0.3f ;
		posY = 0 ;
		leftBtn.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		leftBtn.transform.parent = GUI.transform ;


		rectUV = new Rect[2] ;
		texKinds = new int[2]{ 9 ,10 } ;
		
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs , texKinds ) ;
		// Created with id 1, which OnArrow handles as increment; the left button uses 0.
		rightBtn = GUI3DTextureBase.Instantiate( 1 , createPos ,
												  rectUV , textureImagePaths[texKinds[0]] , baseMaterial , 
												  gameData.m_ScaleGUI ,
												  texDelg ) ;
		rightBtn.transform.position = saleNumObj.transform.position;

		posX = popBGWidth*0.3f ;
		posY = 0 ;
		rightBtn.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		rightBtn.transform.parent = GUI.transform ;


		// The handlers are null again when totalPriceObj and explainObj are created.
		texDelg.onDown = null ;
		texDelg.onUp = null ;
		texDelg.onExit = null ;
		texDelg.onUpAsButton = null ;

		//////////

		size = 46 ;
		createPos = new Vector3( 0 , 0 , 0 ) ;
		setText = string.Empty ;
		totalPriceObj = GUI3DTextBase.Instantiate( 0 , setText , createPos , TextAnchor.UpperCenter ,
												   TextAlignment.Center ,
											 size , Color.black , 
											 txDelg , baseTextMaterial ) ;
		totalPriceObj.transform.position = parentPopBG.transform.position ;
		totalPriceObj.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.5f ;
		posY = popBGHeight*0.35f ;
		totalPriceObj.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		totalPriceObj.layer = 2 ;
		totalPriceObj.transform.parent = GUI.transform ;

		//////////

		size = 44 ;
		createPos = new Vector3( 0 , 0 , 0 ) ;
		setText = "で売りますか？" ;
		explainObj = GUI3DTextBase.Instantiate( 0 , setText , createPos ,
												TextAnchor.UpperCenter ,
												TextAlignment.Center ,
																				size , Color.black , 
											 txDelg , baseTextMaterial ) ;
		explainObj.transform.position = parentPopBG.transform.position ;
		explainObj.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.5f ;
		posY = popBGHeight*0.3f ;
		explainObj.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		explainObj.layer = 2 ;
		explainObj.transform.parent = GUI.transform ;

		//////////////////////////////////////
		// no

		texDelg.onDown = OnBtnDown ;
		// The no button receives the press-state handlers together with OnNo; the yes button below
		// keeps these press handlers and only swaps onUpAsButton to OnYes.
		texDelg.onUp = OnBtnUp ;
		texDelg.onExit = OnBtnExit ;
		texDelg.onUpAsButton = OnNo ;

		rectUV = new Rect[2] ;
		texKinds = new int[2]{ 5 ,6 } ;

		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs , texKinds ) ;
		noBtn = GUI3DTextureBase.Instantiate( 0 , createPos ,
												  rectUV , textureImagePaths[texKinds[0]] , baseMaterial , 
												  gameData.m_ScaleGUI ,
												  texDelg ) ;
		noBtn.transform.position = parentPopBG.transform.position ;
		noBtn.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.25f ;
		posY = popBGHeight*0.15f ;
		noBtn.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		noBtn.transform.parent = GUI.transform ;


		///////////
		// yes
		texDelg.onUpAsButton = OnYes ;

		// Entries 3 and 4 give the yes button's normal and pressed images.
		rectUV = new Rect[2] ;
		texKinds = new int[2]{ 3 ,4 } ;
		
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs , texKinds ) ;
		yesBtn = GUI3DTextureBase.Instantiate( 0 , createPos ,
												  rectUV , textureImagePaths[texKinds[0]] , baseMaterial , 
												  gameData.m_ScaleGUI ,
												  texDelg ) ;
		yesBtn.transform.position = parentPopBG.transform.position ;
		yesBtn.transform.Translate( -popBGWidth / 2f , -popBGHeight / 2f , -0.0001f );

		posX = popBGWidth*0.75f ;
		posY = popBGHeight*0.15f ;
		yesBtn.transform.Translate( new Vector3( posX , posY , 0 ) ) ;
		yesBtn.transform.parent = GUI.transform ;
		

		texDelg.onDown = null ;
		texDelg.onUp = null ;
		texDelg.onExit = null ;

		// Half of the popup height plus half of the screen height, negated. For example, a height
		// of 870.91 and a screen height of 1000 give -935.455, which places the panel below the
		// visible area.
		initPosY = -(popBGHeight+gameData.m_screen_height)/2f;

	}


	/// <summary>
	/// Plays the confirm sound, shows the loading indicator and sends the sale request; the dialog
	/// stays up until getRequestPresentItem handles the reply.
	/// </summary>
	public void OnYes( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE( "ok" );
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White ) ;
		gui.ChangeTexture(0);

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog("OnYes") ;
		
		Hashtable postData = new Hashtable();
		postData.Add("kind" , ((int)kind).ToString() ) ;
		postData.Add("id" , itemId.ToString() ) ;
		postData.Add("num" , saleNum.ToString() ) ;
		// Only the Item kind includes the rank field; other kinds send just kind, id and num.
		if( kind == WarehouseKind.Item )
		{
			postData.Add("rank" , ((int)rank).ToString() ) ;
		}
		// user.sell_item reports its reply to getRequestPresentItem.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.sell_item",postData,getRequestPresentItem,false);
	}

	public void OnNo( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE( "back" );
		gui.ChangeTexture(0);
		Hide();
	}

	/// <summary>
	/// Fills the dialog for one item, defaulting the sale count to the whole stock. Call it after
	/// InitView, because it writes into the objects that InitView created.
	/// </summary>
	public void setItem( int id , WarehouseKind kind , int num , CropRankEnum rnk = CropRankEnum.Seed )
	{
		string setText = string.Empty ;
		this.itemId = id ;
		this.itemNum = num ;
		this.saleNum = num ;
		this.kind = kind ;
		this.price = 0 ;
		bool equip = false ;
		this.rank = rnk ;

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		// An item the avatar is wearing keeps one copy back. For example, owning 3 with one worn
		// leaves itemNum and saleNum at 2, and owning 1 worn leaves 0, which marks the item as
		// equipped.
		bool wearFlag = false ;
		foreach( int itemIdd in userData.m_wearAvatar.itemIds )
		{
			if( itemIdd == id )
			{
				wearFlag = true ;
				break ;
			}
		}
		if( wearFlag )
		{
			itemNum = num-1 ;
			saleNum = num-1 ;
			if( itemNum == 0 ){ equip = true ; }
		}

		CommonFunc.Instance().debugLog(itemNum) ;

		AppAvatar data = gameData.getAvatarData(id) ;
		GUI3DTextureBase guiTexture;

		guiTexture = imgObj.GetComponent<GUI3DTextureBase>() ;

		guiTexture.setDlAvatarTexture( id , TextureSizeKind.S ) ;

		setText = data.name ;
		itemName = setText ;
		nameObj.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;
	
		setText = "説明 " + data.explanation ;
				
		setText = CommonFunc.Instance().setAutomaticCarrierReturn3D( setText , 42 , (int)(popBGWidth*0.45f) ) ;

		explaObj.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;
		
		// The unit price comes from the avatar data's value, and the total label shows price times
		// saleNum.
		price = data.value ;

		setText = string.Empty + price.ToString() + "マリー";
		saleObj.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;



		setText = price.ToString() + "マリー × " + saleNum.ToString()  ;
		saleNumObj.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;
		
		setText = "合計 " + (price * saleNum).ToString() + "マリー" ;
		totalPriceObj.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;

		// The decrement arrow shows only when more than one can be sold and saleNum is above 1. At
		// the default saleNum == itemNum it is visible whenever itemNum > 1.
		if( itemNum > 1 )
		{
			if( saleNum <= 1 ){ leftBtn.SetActive(false) ; }
			else{ leftBtn.SetActive(true) ; }
		}
		else{ leftBtn.SetActive(false) ; }
		// The increment arrow hides once saleNum reaches itemNum, so it starts hidden because
		// saleNum begins at itemNum.
		if( itemNum > 1 )
		{
			if( itemNum - saleNum <= 0 ){ rightBtn.SetActive(false) ; }
			else{ rightBtn.SetActive(true) ; }
		}
		else{ rightBtn.SetActive(false) ; }

		// Blocking reasons are checked in order: equipped first, then unsalable == 1, then
		// unsalable == 2 while the user's coupleIdx is not -1. Only the first reason that matches
		// sets the red message.
		bool nonSale = false ;
		if( equip ){
			nonSale = true ;
			setText = "装備中のアイテムを売る事はできません";
			explainObj00.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;
			explainObj00.GetComponent<GUI3DTextBase>().ChangeColor( Color.red ) ;
		}
		else if( data.unsalable == 1 )
		{
			nonSale = true ;
			setText = "このアイテムは売る事ができません";
			explainObj00.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;
			explainObj00.GetComponent<GUI3DTextBase>().ChangeColor( Color.red ) ;
		}
		else if( ( data.unsalable == 2 ) && 
				 ( userData.m_user.coupleIdx != -1 ) )
		{
			nonSale = true ;
			setText = "既婚時は売る事ができません";
			explainObj00.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;
			explainObj00.GetComponent<GUI3DTextBase>().ChangeColor( Color.red ) ;
		}

		// A blocked item hides the count, total, question text and yes button, and the no button
		// is given the images from entries 11 and 12.
		if( nonSale )
		{
			saleNumObj.SetActive( false ) ;
			leftBtn.SetActive( false ) ;
			rightBtn.SetActive( false ) ;
			totalPriceObj.SetActive( false ) ;
			explainObj.SetActive( false ) ;
			yesBtn.SetActive( false ) ;
			
			
			Rect[] rectUV = new Rect[2] ;
			int[] texKinds = new int[2]{ 11 ,12 } ;
			rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs , texKinds ) ;

			noBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects( rectUV ) ;
			noBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 ) ;
			// Recentres the no button horizontally: it moves to the popup's lower-left corner,
			// keeping its own depth, and then shifts by 0.5 width and 0.15 height.
			noBtn.transform.position = new Vector3( parentPopBG.transform.position.x - popBGWidth / 2f ,
													parentPopBG.transform.position.y - popBGHeight / 2f ,
													noBtn.transform.position.z ) ;
			noBtn.transform.Translate( popBGWidth*0.5f , popBGHeight*0.15f , 0) ;

		}


	}
	
	/// <summary>
	/// Adjusts saleNum by one according to the button's id and clamps it to 1..itemNum. For
	/// example, with itemNum 3 and saleNum 2, tapping the increment arrow gives 3, which hides that
	/// arrow and keeps the decrement arrow visible.
	/// </summary>
	public void OnArrow( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		gui.ChangeTexture(0);

		int id = gui.id ;

		string setText = string.Empty ;

		// Any id other than 0 or 1 leaves saleNum unchanged but still refreshes the arrows and
		// labels.
		switch( id )
		{
			case 0 :
				saleNum -- ;
				if( saleNum < 1 ){ saleNum = 1 ; }
			break ;
			case 1 :
				saleNum ++ ;
				if( saleNum > itemNum ){ saleNum = itemNum ; }
			break ;
		}
		
		if( itemNum > 1 )
		{
			if( saleNum <= 1 ){ leftBtn.SetActive(false) ; }
			else{ leftBtn.SetActive(true) ; }
		}
		else{ leftBtn.SetActive(false) ; }
		if( itemNum > 1 )
		{
			if( itemNum - saleNum <= 0 ){ rightBtn.SetActive(false) ; }
			else{ rightBtn.SetActive(true) ; }
		}
		else{ rightBtn.SetActive(false) ; }


		setText = price.ToString() + "マリー × " + saleNum.ToString()  ;
		saleNumObj.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;
		
		setText = "合計 " + (price * saleNum).ToString() + "マリー" ;
		totalPriceObj.GetComponent<GUI3DTextBase>().ChangeText( setText ) ;
		
	}

	/// <summary>
	/// Press handlers shared by the buttons: press shows image 1, while release and pointer exit
	/// restore image 0.
	/// </summary>
	public void OnBtnDown( GUI3DTextureBase gui )
	{
		gui.ChangeTexture( 1 );
	}
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture( 0 );
	}
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture( 0 );
	}


	/// <summary>
	/// Needs InitView to have run, because it uses CurtainDefault3D. The panel starts from initPosY
	/// and moves up by consMoveY each frame until Update snaps it to the origin.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		// Translate is relative, so this puts the panel at initPosY only if it starts at the
		// origin; Update's hide branch resets the position to the origin for that reason.
		SetInitPosition() ;
		this.gameObject.SetActive( true ) ;
		dirAnime = 1 ;
		isAnime = true ;
		moveY = consMoveY ;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Starts the downward slide. A positive step left over from Rise is replaced by a large
	/// negative one, so the panel moves down.
	/// </summary>
	public void Hide()
	{
		dirAnime = -1 ;
		// After a finished rise Update has already made moveY negative, so in that case this
		// branch is skipped.
		if( moveY > 0 ){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height*5 ;
		}
		isAnime = true ;
	}

	public void SetInitPosition()
	{
		this.gameObject.transform.Translate( 0 , initPosY , 0 ) ;
	}

	/// <summary>
	/// Moves the panel by moveY each frame while an animation runs, and ends the animation when the
	/// panel passes its target.
	/// </summary>
	private void Update () 
	{
		if( isAnime )
		{	
			AppGameData gameData = AppFunc.Instance().getGameData() ;
			this.transform.Translate( 0 , moveY , 0 ) ;
			// 出現
			if( dirAnime == 1 )
			{
				// The rise stops at the first frame the panel's y goes above 0; it then snaps to
				// the origin and stores a negative step ready for Hide.
				if( moveY > 0 ){
					if( this.gameObject.transform.position.y > 0 )
					{
						this.gameObject.transform.position = new Vector3(0,0,0) ;
						moveY = -consMoveY * gameData.m_screenGUIRect.height*5 ;
						isAnime = false ;
					}
				}
			}
			// 退出
			if( dirAnime == -1 )
			{
				// The hide ends once y is at or below initPosY. The step is then reset to a
				// positive value, the GUI is torn down through setActive(false), and the panel
				// returns to the origin for the next Rise.
				if( this.gameObject.transform.position.y <= initPosY )
				{
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White ) ;
					moveY = consMoveY * gameData.m_screenGUIRect.height ;
					isAnime = false ;
					CurtainDefault3D.SetActive(false);
					setActive(false);
					this.gameObject.SetActive( false ) ;
					this.gameObject.transform.position = new Vector3(0,0,0) ;
				}
			}
		}
	}
	#region request
	/// <summary>
	/// Handles the user.sell_item reply. A code of 0 closes the dialog and shows a sale message;
	/// other codes open the error window, whose button also closes the dialog.
	/// </summary>
	public void getRequestPresentItem( ApiRequest.Result result )
	{
		CommonFunc.Instance().debugLog("RequestChatMenuBuy") ;
		// Returns without any change when serverRequestState reports a failed request.
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) ) { return ; }
		
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White ) ;
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestChatMenuBuy ok") ;
			IDictionary dict = (IDictionary)MiniJSON.Json.Deserialize(result.text) ;

			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White ) ;
			SingletonAudio<SoundPlayer>.instance.playSE( "sale" );
			Hide();

			parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem ;
			
			int getMalie = 0 ;
			// A missing or null "sum" leaves the amount at 0; a present value is parsed as an
			// integer.
			if( dict.Contains("sum") && dict["sum"] != null )
			{
				getMalie = int.Parse(dict["sum"].ToString()) ;
			}

			// Uses saleNum as it stands when the reply arrives.
			string str = itemName + "を" + saleNum.ToString() + "個、売却し" + getMalie.ToString() +"マリーになりました";

			AppManager.GetAppManager().miniMesWnd.ChangeExplain(str);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);


		}
		else
		{
			// The error button's handler closes the error window, hides this dialog and returns
			// the warehouse scene to SetItem, the same state the success branch sets.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> texDelg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			
			string setText = string.Empty;
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
			{
				case 1 :
					setText = "これは売れないアイテムです";
				break ;
				case 2 :
					setText = "アイテムを所持していません" ;
				break ;

				default :
					setText = "エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(setText) ;
			texDelg.onUpAsButton = delegate( GUI3DTextureBase g )
			{
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
				AppManager.GetAppManager().errorWnd.Hide() ;
				Hide();
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem ;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(texDelg) ;
			AppManager.GetAppManager().errorWnd.Rise(10) ;
		}
	}
	#endregion 

}
