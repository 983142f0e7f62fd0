/*
 * Shows a confirmation popup for a gacha draw that slides up from below the screen and back down.
 * Init scales the window size to the screen and leaves the object inactive. setActive(true) builds
 * the whole view: a packed texture atlas, a nine-slice window, a full-screen curtain, text labels
 * and three buttons. setActive(false) destroys all of it again. setInfo fills the labels and picks
 * which buttons show from the user's balance, then Rise and Hide set a direction and per-frame
 * step that Update applies. The yes button sends a "gacha.exec" request, and its callback either
 * hands the parsed results to the parent's show component or opens an error window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;

using System.Linq;

public class GachaConfirm : MonoBehaviour {

	/// <summary>
	/// Built from atlas slot 0 and kept hidden; InitView reads its renderer's shared material to
	/// use for every later textured object.
	/// </summary>
	public GameObject nullpopBG = null;

	/// <summary>
	/// Passed to setNinePlanePopWindow together with parentPopBG when the window is built.
	/// </summary>
	public List<GameObject> popBGs = null;
	public GameObject parentPopBG = null;
	public Material matPopBG = null;

	/// <summary>
	/// Starts as a fraction of the screen; Init multiplies it by the screen rect once, e.g. 0.62535
	/// * 1080 ≈ 675.4 wide, so a second Init would scale it again.
	/// </summary>
	public float popBGWidth = 0.62535f;
	public float popBGHeight = 0.67291f;

	/// <summary>
	/// Set to 100 in Init; Rise uses it directly as the upward step per frame, while Hide and
	/// Update multiply it by the GUI rect height and 5 for the downward step.
	/// </summary>
	public float consMoveY;

	//export用
	public string[] textureImagePaths = null;
	public Texture2D[] texBase = null;
	public Texture2D texMain = null;

	/// <summary>
	/// One UV rectangle per entry of textureImagePaths, in the same order, as returned by
	/// PackTextures.
	/// </summary>
	public Rect[] rectUVs = null;

	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool initCreateFlag = true;

	public GachaBase parentBase { get; private set; }

	/// <summary>
	/// These four fields are stored by setInfo and read by OnYes to build the request, so setInfo
	/// must run before the yes button is pressed.
	/// </summary>
	public GachaInfo gachaInfo;
	public GachaProductInfo productInfo;
	public GachaStepData stepData;
	public bool ticketFlag;
	public List<GachaResultInfo> resultInfoList;

	public GameObject GUI { get; private set; }
	public GameObject yesBtn { get; private set; }
	public GameObject noBtn { get; private set; }
	public GameObject endBtn { get; private set; }
	public GameObject explainObj { get; private set; }
	public GameObject title { get; private set; }
	public GameObject nameObj { get; private set; }
	public GameObject productName { get; private set; }
	public GameObject price { get; private set; }

	/// <summary>
	/// Animation state driven by Rise and Hide and consumed each frame by Update: dirAnime 1 means
	/// rising, -1 means falling.
	/// </summary>
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }
	public float initPosY { get; private set; }

	public GameObject CurtainDefault3D { get; private set; }

	/// <summary>
	/// Creates a child object under the parent, adds this component and runs Init; because Init
	/// deactivates the object, the caller gets an inactive popup.
	/// </summary>
	public static GachaConfirm Instantiate( GachaBase parent )
	{
		GameObject gameObj = new GameObject("GachaConfirm");
		gameObj.transform.parent = parent.transform;

		gameObj.AddComponent<GachaConfirm>();
		gameObj.GetComponent<GachaConfirm>().Init(parent);

		return gameObj.GetComponent<GachaConfirm>();
	}
	
	/// <summary>
	/// Prepares sizes and lists only; no GUI objects exist until setActive(true) calls InitView.
	/// </summary>
	public void Init( GachaBase parent )
	{
		this.parentBase = parent;

		consMoveY = 100;

		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();
		resultInfoList = new List<GachaResultInfo>();

		AppGameData gameData = AppFunc.Instance().getGameData();

		base.gameObject.SetActive( false );
	}

	public void OnDestroy()
	{
		Destroy( this.texMain );
		Destroy( this.baseMaterial );
		Destroy( this.baseTextMaterial );

		this.setActive( false );
	}

	/// <summary>
	/// The false branch destroys every generated object and material, so each later true call
	/// rebuilds the view from scratch in InitView. The two branches also turn the parent's short
	/// menu on or off.
	/// </summary>
	public void setActive( bool isActive )
	{
		base.gameObject.SetActive( isActive );

		if(isActive==false)
		{
			Destroy( this.texMain );
			Destroy( this.baseMaterial );
			Destroy( this.baseTextMaterial );
			Destroy( this.parentPopBG );
			Destroy( this.matPopBG );
			Destroy( this.GUI );
			Destroy( this.CurtainDefault3D );
			
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			this.InitView();

			//未使用のアセットを開放
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}

	/// <summary>
	/// Builds every GUI object under a fresh "GUI" root. Because setActive(false) destroys that
	/// root, this must run again before setInfo on each showing.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> onText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 centerUV = new Vector3( 0, 0, 0 );

		//親化
		GUI = new GameObject( "GUI" );
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject( "parentPopBG" );
		parentPopBG.transform.parent = this.GUI.transform;

		//Texture初期化
		this.initCreateFlag = false;

		// Indices into this array are hard-coded below as atlas slots, so inserting or reordering
		// a path shifts every button and the curtain.
		this.textureImagePaths = 
			new string[]
			{
				"Image/null",
				"Image/black_alpha",
				"Image/GUI/Button/button_022_0",
				"Image/GUI/Button/button_022_1",
				"Image/GUI/Button/button_023_0",
				"Image/GUI/Button/button_023_1",
				"Image/GUI/Button/button_193_0",
				"Image/GUI/Button/button_193_1"
			};
		
		this.texBase = new Texture2D[this.textureImagePaths.Length];
		for( int index = 0; index < this.textureImagePaths.Length; index++ )
		{
			this.texBase[index] = (Texture2D)Resources.Load(this.textureImagePaths[index]);
		}
		this.texMain = new Texture2D(0, 0);
		// Packs all images into one atlas with 1 pixel padding and at most 4096 pixels per side;
		// the returned rects follow the input order.
		this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096, false);

		this.baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		this.baseMaterial.mainTexture = this.texMain;
		this.baseMaterial.color = new Color( 1F, 1F, 1F, 1F );
		
		//使用し終えたので初期化
		for( int index = 0; index < this.textureImagePaths.Length; index++ )
		{
			texBase[index] = null;
		}
		System.GC.Collect();

		//ポップアップ変数
		AppTextureData textureData = AppFunc.Instance().getTextureData();

		matPopBG = CommonFunc.Instance().createMaterial(1f);
		// Builds the nine-slice window from the shared "window_008" pop texture, sized by the
		// screen-scaled width and height.
		CommonFunc.Instance().setNinePlanePopWindow (
			textureData.popPath["window_008"]
			, textureData.popTexture["window_008"]
			, this.popBGWidth
			, this.popBGHeight
			, 0
			, 1.0f
			, popBGs
			, textureData.popRcUvs["window_008"]
			, this.parentPopBG
			, gameData.m_ScaleGUI,
			this.matPopBG
			, FilterMode.Bilinear
			, false
			, onTexture );

		// This position is the anchor that every label and button below is offset from.
		this.parentPopBG.transform.position = 
			CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5F, 0.5F, 5.0F ) );

		Rect[] rectUVTable = new Rect[1];
		int[] rectUVTableIndex = new int[1];
		
		// Selects the rects for the atlas slots listed in rectUVTableIndex; the default zero entry
		// picks slot 0.
		rectUVTable = 
			CommonFunc.Instance().getGUI3DRectArray(
				this.rectUVs
				, rectUVTableIndex
				);
		
		nullpopBG = 
			GUI3DTextureBase.Instantiate(
				0, 
				new Vector3( 0, 0, 5 ),
				rectUVTable, 
				this.textureImagePaths[rectUVTableIndex[0]], 
				this.baseMaterial, 
				gameData.m_ScaleGUI,
				onTexture , 
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);
		nullpopBG.transform.parent = this.GUI.transform;
		// From here on, every textured object reuses the material of this hidden object instead of
		// the one created above.
		this.baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive( false );

		//切り替え時の暗幕
		rectUVTable = new Rect[1];
		// Slot 1 is the curtain image.
		rectUVTableIndex = new int[1] { 1 };
		
		rectUVTable = 
			CommonFunc.Instance().getGUI3DRectArray(
				this.rectUVs
				, rectUVTableIndex
				);

		CurtainDefault3D = 
			GUI3DTextureBase.Instantiate(
				0, 
				new Vector3( 0, 0, 0 ),
				rectUVTable, 
				this.textureImagePaths[rectUVTableIndex[0]], 
				this.baseMaterial, 
				gameData.m_ScaleGUI,
				onTexture , 
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);

		// Places the curtain a hair past the window's depth so the two do not share the same z.
		CurtainDefault3D.transform.Translate( 
			0.0f, 
			0.0f, 
			parentPopBG.transform.position.z + 0.00001F 
			);
		
		// Scaled to cover the screen; shown by Rise and hidden when the fall ends in Update.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive( false );

		//テキスト、ボタン変数
		int fontSize = 60;
		centerUV = new Vector3( 0, 0, 0 );
		string text = "−ガチャ確認−";
		title = 
			GUI3DTextBase.Instantiate( 
				0, text, centerUV, 
				TextAnchor.MiddleCenter, 
				TextAlignment.Center, 
				fontSize, 
				Color.black, 
				onText, 
				null 
				);
		// Every label and button uses this pattern. It starts at the window centre, shifts half
		// the size left and down to reach the bottom-left corner, and moves 0.0001 toward the
		// camera. It then moves by fractions of the size, here 0.5 across and 0.92 up, which puts
		// the title centred near the top edge.
		title.transform.position = parentPopBG.transform.position;
		title.transform.Translate( -popBGWidth/2, -popBGHeight/2, -0.0001F );
		float px = popBGWidth * 0.5F;
		float py = popBGHeight * 0.92F;
		title.transform.Translate( new Vector3( px, py, 0.0F ) );
		// Layer 2 is Unity's built-in Ignore Raycast layer, so the labels do not catch clicks
		// meant for the buttons.
		title.layer = 2;
		title.transform.parent = GUI.transform;

		// The title was created with a null material; the one it received is captured here and
		// passed to the other four labels.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		title.SetActive( false );

		fontSize = 54;
		centerUV = new Vector3( 0, 0, 0 );
		text = "ガチャ名";
		nameObj = 
			GUI3DTextBase.Instantiate( 
				0, text, centerUV, 
				TextAnchor.MiddleCenter, 
				TextAlignment.Center, 
				fontSize, 
				Color.black, 
				onText, 
				this.baseTextMaterial 
				);

		nameObj.transform.position = parentPopBG.transform.position;
		nameObj.transform.Translate( -popBGWidth/2, -popBGHeight/2, -0.0001F );
		px = popBGWidth * 0.5F;
		// Labels stack downward at 0.8, 0.65, 0.5 and 0.35 of the window height: gacha name,
		// product name, price and prompt.
		py = popBGHeight * 0.8F;
		nameObj.transform.Translate( new Vector3( px, py, 0.0F ) );
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;

		fontSize = 54;
		centerUV = new Vector3( 0, 0, 0 );
		text = "商品名";
		productName = 
			GUI3DTextBase.Instantiate( 
				0, text, centerUV, 
				TextAnchor.MiddleCenter, 
				TextAlignment.Center, 
				fontSize, 
				Color.black, 
				onText, 
				this.baseTextMaterial 
				);

		productName.transform.position = parentPopBG.transform.position;
		productName.transform.Translate( -popBGWidth/2, -popBGHeight/2, -0.0001F );
		px = popBGWidth * 0.5F;
		py = popBGHeight * 0.65F;
		productName.transform.Translate( new Vector3( px, py, 0.0F ) );
		productName.layer = 2;
		productName.transform.parent = GUI.transform;

		fontSize = 54;
		centerUV = new Vector3( 0, 0, 0 );
		text = "価格";
		price = 
			GUI3DTextBase.Instantiate( 
				0, text, centerUV, 
				TextAnchor.MiddleCenter, 
				TextAlignment.Center, 
				fontSize, 
				Color.black, 
				onText, 
				this.baseTextMaterial 
				);

		price.transform.position = parentPopBG.transform.position;
		price.transform.Translate( -popBGWidth/2, -popBGHeight/2, -0.0001F );
		px = popBGWidth * 0.5F;
		py = popBGHeight * 0.5F;
		price.transform.Translate( new Vector3( px, py, 0.0F ) );
		price.layer = 2;
		price.transform.parent = GUI.transform;

		fontSize = 54;
		centerUV = new Vector3( 0, 0, 0 );
		text = "ガチャりますか？";
		explainObj = 
			GUI3DTextBase.Instantiate( 
				0, text, centerUV, 
				TextAnchor.MiddleCenter, 
				TextAlignment.Center, 
				fontSize, 
				Color.black, 
				onText, 
				this.baseTextMaterial 
				);
		
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate( -popBGWidth/2, -popBGHeight/2, -0.0001F );
		px = popBGWidth * 0.5F;
		py = popBGHeight * 0.35F;
		explainObj.transform.Translate( new Vector3( px, py, 0.0F ) );
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;
		
		rectUVTable = new Rect[2];
		rectUVTableIndex = new int[2] { 2, 3 };
		
		rectUVTable = 
			CommonFunc.Instance().getGUI3DRectArray( 
				this.rectUVs 
				, rectUVTableIndex
				);

		// onDown, onUp and onExit swap to atlas texture 1 while pressed and back to 0; only
		// onUpAsButton is reassigned before each button is created.
		onTexture.onDown = OnBtnDown;
		onTexture.onUp = OnBtnUp;
		onTexture.onExit = OnBtnExit;
		onTexture.onUpAsButton = OnYes;
		yesBtn = 
			GUI3DTextureBase.Instantiate( 
				0, 
				centerUV, 
				rectUVTable,
				this.textureImagePaths[rectUVTableIndex[0]],
				this.baseMaterial,
				gameData.m_ScaleGUI,
				onTexture, 
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate( -popBGWidth/2, -popBGHeight/2, -0.0001F );
		// Yes sits right at 0.75 of the width, no sits left at 0.25 and end sits centred at 0.5,
		// all on the row at 0.15 of the height.
		px = popBGWidth * 0.75F;
		py = popBGHeight * 0.15F;
		yesBtn.transform.Translate( new Vector3( px, py, 0.0F ) );
		yesBtn.transform.parent = GUI.transform;
		yesBtn.SetActive(false);
		
		rectUVTable = new Rect[2];
		rectUVTableIndex = new int[2] { 4, 5 };
		
		rectUVTable = 
			CommonFunc.Instance().getGUI3DRectArray(
				this.rectUVs
				, rectUVTableIndex
				);

		onTexture.onUpAsButton = OnNo;
		noBtn = 
			GUI3DTextureBase.Instantiate( 
				0, 
				centerUV, 
				rectUVTable,
				this.textureImagePaths[rectUVTableIndex[0]],
				this.baseMaterial,
				gameData.m_ScaleGUI,
				onTexture, 
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate( -popBGWidth/2, -popBGHeight/2, -0.0001F );
		px = popBGWidth * 0.25F;
		py = popBGHeight * 0.15F;
		noBtn.transform.Translate( new Vector3( px, py, 0.0F ) );
		noBtn.transform.parent = GUI.transform;
		noBtn.SetActive(false);

		rectUVTable = new Rect[2];
		rectUVTableIndex = new int[2] { 6, 7 };
		
		rectUVTable = 
			CommonFunc.Instance().getGUI3DRectArray(
				this.rectUVs
				, rectUVTableIndex
				);

		// The end button also just closes the popup through OnNo.
		onTexture.onUpAsButton = OnNo;
		endBtn = 
			GUI3DTextureBase.Instantiate( 
				0, 
				centerUV, 
				rectUVTable,
				this.textureImagePaths[rectUVTableIndex[0]],
				this.baseMaterial,
				gameData.m_ScaleGUI,
				onTexture, 
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate( -popBGWidth/2, -popBGHeight/2, -0.0001F );
		px = popBGWidth * 0.5F;
		py = popBGHeight * 0.15F;
		endBtn.transform.Translate( new Vector3( px, py, 0.0F ) );
		endBtn.transform.parent = GUI.transform;
		endBtn.SetActive(false);

		// Start height just below the screen, e.g. window 1292 and screen 1920 give -(1292 + 1920)
		// / 2 = -1606.
		this.initPosY = -(this.popBGHeight + gameData.m_screen_height) / 2;
	}

	/// <summary>
	/// Builds the request parameters from the state stored by setInfo. "id" is sent for tickets or
	/// ONESTEP gachas, "pid" and "sub" for non-ticket NORMAL products, and "qty" only for
	/// non-ticket MARI products with limitNum 0 and prizeNum 1, so it is always 1. "ticket=1" is
	/// sent for tickets. For example, a ticket draw on a NORMAL gacha sends only id and ticket.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE( "ok" );

		gui.ChangeTexture(0);

		CommonFunc.Instance().debugLog("OnYes");

		int productId = 0;
		int productSubId = 0;
		int type = 0;
		int qty = 0;
		int isTicket = 0;

		Hashtable parameters = new Hashtable();
		if( this.ticketFlag || this.gachaInfo.type == (int)AppFunc.GachaType.ONESTEP )
		{
			CommonFunc.Instance().debugLog( ticketFlag );
			CommonFunc.Instance().debugLog( gachaInfo.type );
			type = gachaInfo.id;
			parameters.Add("id", type.ToString());
		}

		if( this.ticketFlag == false && this.gachaInfo.type == (int)AppFunc.GachaType.NORMAL )
		{
			CommonFunc.Instance().debugLog( productId );
			CommonFunc.Instance().debugLog( productSubId );
			productId = this.productInfo.id;
			parameters.Add("pid", productId.ToString());
			productSubId = this.productInfo.subId;
			parameters.Add("sub", productSubId.ToString());
		}
		
		if( this.ticketFlag == false )
		{
			if( this.productInfo.paymentType == (int)AppFunc.PaymentType.MARI && 
				this.productInfo.limitNum == 0 && 
				this.productInfo.prizeNum == 1 )
			{
				CommonFunc.Instance().debugLog( qty );
				qty = this.productInfo.prizeNum;
				parameters.Add("qty", qty.ToString());
			}
		}
		else
		{
			CommonFunc.Instance().debugLog( isTicket );
			isTicket = 1;
			parameters.Add("ticket", isTicket.ToString());
		}
		
		// The reply is handled asynchronously by getRequestGachaExec; this popup stays up until
		// that callback calls Hide.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("gacha.exec", parameters, getRequestGachaExec, false);
	}

	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE( "back" );
		
		gui.ChangeTexture(0);

		Hide();
	}

	/// <summary>
	/// Replaces the yes action when diamonds are short: it selects the Gold shop kind and switches
	/// to the "Shop" scene.
	/// </summary>
	public void OnGoldShop(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );

		gui.ChangeTexture(0);

		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setShopKind( ShopKind.Gold );
		CommonFunc.Instance().changeScene( "Shop", true, true );
	}

	/// <summary>
	/// Writes into labels and buttons created by InitView, so it needs setActive(true) first. The
	/// NORMAL path reads the product and the ONESTEP path reads the step data; for other types only
	/// the gacha name changes.
	/// </summary>
	public void setInfo( GachaInfo gacha, GachaProductInfo product, GachaStepData stepData, bool ticket = false )
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();
		string text = string.Empty;

		this.gachaInfo = gacha;
		this.productInfo = product;
		this.stepData = stepData;
		this.ticketFlag = ticket;

		//ガチャ名
		text = gacha.name;
		nameObj.GetComponent<GUI3DTextBase>().ChangeText( text );

		if( gacha.type == (int)AppFunc.GachaType.NORMAL )
		{
			//商品名
			text = product.name;
			productName.GetComponent<GUI3DTextBase>().ChangeText( text );
			
			//値段
			text = string.Empty;
			if(ticket)
			{
				// With a ticket, the price label ignores the product price, but the balance checks
				// below still compare product.price.
				text = "チケット:1枚";
			}
			else
			{
				text = product.price.ToString();
				if(product.paymentType == (int)AppFunc.PaymentType.MARI)
				{
					text += "マリー";
				}
				else
				{
					text += "ダイヤ";
				}
			}

			price.GetComponent<GUI3DTextBase>().ChangeText( text );

			text = "ガチャりますか？";
			yesBtn.SetActive( true );
			noBtn.SetActive( true );
			// A MARI shortfall hides yes and no and shows only end; for example, price 300 with
			// money 250 leaves end alone with red text. A diamond shortfall keeps both buttons but
			// points yes at OnGoldShop. These changes last only until setActive(false) destroys
			// the view.
			if( product.paymentType == (int)AppFunc.PaymentType.MARI )
			{
				if( product.price > user.m_user.money ){
					endBtn.SetActive( true );
					yesBtn.SetActive( false );
					noBtn.SetActive( false );
					text = "マリーが足りません";
					explainObj.renderer.material.color = Color.red;
				}
			}
			else
			{
				if( product.price > user.m_user.gold )
				{
					text = "ダイヤが足りません\nダイヤを購入しますか？";
					yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton = OnGoldShop;
					explainObj.renderer.material.color = Color.red;
				}
			}
			explainObj.GetComponent<GUI3DTextBase>().ChangeText( text );
		}
		else if( gacha.type == (int)AppFunc.GachaType.ONESTEP )
		{
			//商品名
			text = stepData.name;
			productName.GetComponent<GUI3DTextBase>().ChangeText( text );
			
			//値段
			text = string.Empty;

			text = stepData.price.ToString();
			if(stepData.paymentType == (int)AppFunc.PaymentType.MARI)
			{
				text += "マリー";
			}
			else
			{
				text += "ダイヤ";
			}

			price.GetComponent<GUI3DTextBase>().ChangeText( text );

			text = "ガチャりますか？";
			yesBtn.SetActive( true );
			noBtn.SetActive( true );
			if( stepData.paymentType == (int)AppFunc.PaymentType.MARI )
			{
				if( stepData.price > user.m_user.money )
				{
					endBtn.SetActive( true );
					yesBtn.SetActive( false );
					noBtn.SetActive( false );
					text = "マリーが足りません";
					explainObj.renderer.material.color = Color.red;
				}
			}
			else
			{
				if( stepData.price > user.m_user.gold )
				{
					text = "ダイヤが足りません\nダイヤを購入しますか？";
					yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton = OnGoldShop;
					explainObj.renderer.material.color = Color.red;
				}
			}
			explainObj.GetComponent<GUI3DTextBase>().ChangeText( text );
		}
	}

	/// <summary>
	/// Pressed-state visuals: texture 1 while held, 0 on release or when the pointer leaves.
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
	/// Moves down by initPosY from the origin, where Update leaves the object after each animation,
	/// then rises by consMoveY per frame. From -1606 with a step of 100, the 17th frame reaches 94
	/// and the popup snaps to the origin.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);

		this.SetInitPosition();

		base.gameObject.SetActive(true);
		this.dirAnime = 1;
		this.isAnime = true;

		this.moveY = this.consMoveY;

		AppManager manager = AppManager.GetAppManager(); 
		manager.loadMaskActive(false);
	}

	/// <summary>
	/// A positive moveY means the rise has not finished and set the downward step, so it is
	/// replaced here; otherwise the step Update stored on arrival is kept.
	/// </summary>
	public void Hide()
	{
		if( this.moveY > 0.0F )
		{
			this.moveY = (-this.consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height) * 5;
		}
		this.dirAnime = -1;
		this.isAnime = true;
	}

	public void SetInitPosition()
	{
		this.gameObject.transform.Translate( 0.0F, this.initPosY, 0.0F );
	}

	/// <summary>
	/// Steps are applied once per frame without deltaTime, so the slide speed depends on the frame
	/// rate.
	/// </summary>
	private void Update()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		//animation
		if( isAnime ){
			base.gameObject.transform.Translate( 0.0F, this.moveY, 0.0F );
			switch( dirAnime )
			{
			case 1:
				if( this.moveY > 0.0F )
				{
					if( base.gameObject.transform.position.y > 0.0F )
					{
						base.gameObject.transform.position = new Vector3( 0, 0, 0 );
						// Pre-sets the downward step for a later Hide, e.g. -100 * 1 * 5 = -500
						// per frame when the GUI rect height is 1.
						this.moveY = (-this.consMoveY * gameData.m_screenGUIRect.height) * 5;
						isAnime = false;
					}

				}
				break;
			case -1:
				// Once the popup has fallen to or past its start height, it turns off the loading
				// indicator and restores a positive step. It then hides the curtain, tears the
				// view down through setActive(false) and resets the position so the next Rise
				// starts from the origin.
				if( base.gameObject.transform.position.y <= initPosY )
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					this.moveY = this.consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					setActive(false);
					base.gameObject.SetActive( false );
					base.gameObject.transform.position = new Vector3( 0, 0, 0 );
				}
				break;
			}
		}
	}

	/// <summary>
	/// Returns early if the request state check fails. Code 0 hides this popup and the main gacha
	/// view, parses the JSON reply and starts the show component. Any other code opens the shared
	/// error window.
	/// </summary>
	public void getRequestGachaExec(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestGachaExec");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}

		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			// 成功
			AppManager manager = AppManager.GetAppManager();
			manager.loadAndServerObjActive(false);

			//ここで受け取った情報でガチャ演出をする
			CommonFunc.Instance().debugLog("RequestGachaExec ok");
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData user = AppFunc.Instance().getUserData();

			// The indicator turned on here is turned off again by Update when the Hide slide
			// finishes.
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			Hide();

			parentBase.gachaMain.setActive(false);

			IDictionary gachaDictionay = (IDictionary)Json.Deserialize( result.text );

			// Cleared first so that a reply without "items" shows an empty result rather than the
			// previous draw.
			this.resultInfoList.Clear();
			if( gachaDictionay.Contains("items") )
			{
				CommonFunc.Instance().debugLog("items");
				IList gachaItems = (IList)gachaDictionay["items"];
				gameData.setGachaResultInfo( ref this.resultInfoList, gachaItems );
			}

			int effectDirection = 0;
			// The direction stays 0 when the key is missing or null.
			if(gachaDictionay.Contains("direction") && gachaDictionay["direction"] != null)
			{
				effectDirection = int.Parse(gachaDictionay["direction"].ToString());
			}
			
			// Highest rarity among the results, or 0 when there are none, which the show component
			// receives with the list.
			int rarity = 0;
			foreach( GachaResultInfo info in resultInfoList )
			{
				if( rarity < info.rarity )
				{
					rarity = info.rarity;
				}
			}

			parentBase.gachaShow.setInfo( resultInfoList, effectDirection, rarity );
			parentBase.gachaShow.setActive( true );
			parentBase.gachaShow.startShow();
		}
		else
		{
			// Codes 1 to 6 map to specific messages and anything else to a generic one. The
			// window's button hides the error, slides this popup down and sends the main gacha
			// view back to its SetList scene.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse;
			mouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			string msg = string.Empty;
			// エラー
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 1:
				// 指定の商品が存在しません
				msg = "指定の商品が存在しません";
				break;
			case 2:
				// 現在実行できません
				msg = "現在実行できません";
				break;
			case 3:
				// マリーが足りません
				msg = "マリーが足りません";
				break;
			case 4:
				// ダイヤが足りません
				msg = "ダイヤが足りません";
				break;
			case 5:
				// 購入制限数を超えます
				msg = "購入制限数を超えます";
				break;
			case 6:
				// チケットが足りません
				msg = "チケットが足りません";
				break;
			default:
				// その他
				msg = "ガチャ確認エラーが発生しました";
				break;
			}

			AppManager manager = AppManager.GetAppManager();
			manager.errorWnd.ChangeExplain(msg);
			mouse.onUpAsButton = delegate(GUI3DTextureBase g){
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
				
				manager.errorWnd.Hide();

				Hide();

				parentBase.gachaMain.scene = GachaMain.Scene.SetList;
			};
			manager.errorWnd.ChangeYesBtnFunc(mouse);

			manager.errorWnd.Rise(10f);
		}
	}

}
