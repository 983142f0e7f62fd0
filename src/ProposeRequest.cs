/*
 * Shows a slide-in popup that lets the player answer a received marriage proposal, and sends the
 * answer to the server. A static Instantiate attaches the component under a home screen or a
 * friend screen, and Init scales the window size to the screen and leaves the object inactive. The
 * caller then calls setActive(true), which builds every GUI object in InitView, fills it with
 * setInfo, and slides it up with Rise; Update moves it each frame and refreshes the remaining-time
 * text. A reply button goes to OnYes, which posts the reply, and getRequestFriendRequestPropose
 * applies the result and changes screen. Hide slides the popup down, after which setActive(false)
 * destroys the built objects and restores the parent's short menu.
 */
using UnityEngine;

using System;

public class ProposeRequest : MonoBehaviour
{
	public	GameObject						nullpopBG;
	public	System.Collections.Generic.List<GameObject> popBGs;
	public	GameObject						parentPopBG;
	public	Material						matPopBG;
	/// <summary>
	/// Fraction of the screen width until Init multiplies it by m_screenRect.width; for a width of
	/// 1000 it becomes 505.35. Init scales the value in place, so each extra Init call would scale
	/// it again.
	/// </summary>
	public	float							popBGWidth			= 0.50535f;
	/// <summary>
	/// Fraction of the screen height, which Init turns into an absolute height in the same way.
	/// </summary>
	public	float							popBGHeight			= 0.87291f;

	/// <summary>
	/// Set only by the myHomeBase overload of Init, and Instantiate leaves the other parent null.
	/// setActive and the reply handler use this to tell the two screens apart.
	/// </summary>
	public	myHomeBase						parentBase { get; private set; }			//! 親
	public	FriendBase						parentFriendBase { get; private set; }	//! フレンド
	public	GameObject						GUI { get; private set; }			//! GUI

	public	GameObject						yesBtn { get; private set; }		//! ボタン: OK
	public	GameObject						noBtn { get; private set; }			//! ボタン: NO	
	public	GameObject						endBtn { get; private set; }		//! ボタン: 終了

	public	GameObject						explainObj { get; private set; }	//! 説明
	public	GameObject						explainText { get; private set; }	//! 説明文
	public	GameObject						title { get; private set; }			//! タイトル
	public	GameObject						nameObj { get; private set; }		//! 名前
	public	GameObject						timeText { get; private set; }		//! タイム

	public	bool							isAnime { get; private set; }			//! アニメーションするか
	/// <summary>
	/// 1 while rising and -1 while falling; Update reads it only while isAnime is true.
	/// </summary>
	public	int								dirAnime { get; private set; }			//! アニメーション方向
	/// <summary>
	/// Per-frame vertical step. It is positive while rising, and negative once a rise ends or Hide
	/// is called.
	/// </summary>
	public	float							moveY { get; private set; }			//! Y方向

	public	GameObject						CurtainDefault3D { get; private set; }			//! 背景

    public  UserStatus          user;
    public  UserWearAvatar      avatar;

	/// <summary>
	/// Base rise step. Init sets it to 100, so Rise moves the popup up 100 units per frame,
	/// independent of frame time.
	/// </summary>
	public	float							consMoveY;							//! 移動量

	public	float							initPosY			{ get; private set; }	//! 初期位置

	public	bool							initCreateFlag			= true;				//! 初期生成フラグ

	public	string[]						textureImagePaths;						//! 素材先パス
	public	Texture2D[]						texBase;								//! テクスチャ
	public	Texture2D						texMain;								//! テクスチャ
	public	Rect[]							rectUVs;								//! テクスチャUV
	public	Material						baseMaterial;							//! ベースマテリアル
	public	Material						baseTextMaterial;						//! ベースマテリアル -  テキスト
	/// <summary>
	/// Id of the pressed reply button, saved by OnYes. The server callback uses it to tell whether
	/// the reply was 1 (accept) or 0 (decline).
	/// </summary>
	public		int								selectId;							//! ボタン選択

	/// <summary>
	/// Raw deadline string from setInfo; Update passes it to setLimitTime every frame.
	/// </summary>
	public		string							limitTime;							//! リミット時間

	//! 生成
	public	static	ProposeRequest	Instantiate( myHomeBase parent ) 
	{
		// Creates a child object under the parent, adds this component and runs Init on it. The
		// returned popup starts inactive, with parentBase set and parentFriendBase null.
		GameObject obj = new GameObject("ProposeRequest");
		obj.transform.parent	= parent.transform;
		obj.AddComponent<ProposeRequest>();
		obj.GetComponent<ProposeRequest>().Init( parent );
		return	obj.GetComponent<ProposeRequest>();
	}
	//! 生成
	public	static	ProposeRequest	Instantiate( FriendBase parent ) 
	{
		// Same as the home overload, but only parentFriendBase is set.
		GameObject obj = new GameObject("ProposeRequest");
		obj.transform.parent	= parent.transform;
		obj.AddComponent<ProposeRequest>();
		obj.GetComponent<ProposeRequest>().Init( parent );
		return	obj.GetComponent<ProposeRequest>();
	}
	//! 初期化
	public	void	Init( myHomeBase parent ) {
		this.parentBase			= parent;
		consMoveY				= 100;
		// Width and height become absolute sizes here; on a 640 by 960 screen they become about
		// 323.4 and 838.0.
		popBGWidth				*= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight				*= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs					= new System.Collections.Generic.List<GameObject>();
		AppGameData gameData	= AppFunc.Instance().getGameData();

		// Left inactive, so Update does nothing until setActive(true) and Rise.
		gameObject.SetActive( false );
	}
	//! 初期化
	public	void	Init( FriendBase parent ) {
		this.parentFriendBase	= parent;
		consMoveY				= 100;
		popBGWidth				*= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight				*= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs					= new System.Collections.Generic.List<GameObject>();
		AppGameData gameData	= AppFunc.Instance().getGameData();

		gameObject.SetActive( false );
	}

	public	void	OnDestroy() {

		// Releases the atlas and the materials, then goes through setActive(false), so the built
		// GUI is destroyed too and the parent's short menu is switched back on.
		UnityEngine.Object.Destroy( texMain );
		UnityEngine.Object.Destroy( baseMaterial );
		UnityEngine.Object.Destroy( baseTextMaterial );

		setActive( false );
	}
	//! アクティブ
	public	void	setActive( bool isActive )
	{
		gameObject.SetActive( isActive );
		if ( false == isActive ) {
			// Tear-down: destroys every object InitView created, plus the atlas and the materials.
			// CurtainDefault3D is not reparented under GUI here, so it needs its own Destroy.
			UnityEngine.Object.Destroy( texMain );
			UnityEngine.Object.Destroy( baseMaterial );
			UnityEngine.Object.Destroy( baseTextMaterial );
			UnityEngine.Object.Destroy( parentPopBG );
			UnityEngine.Object.Destroy( matPopBG );
			UnityEngine.Object.Destroy( GUI );
			UnityEngine.Object.Destroy( CurtainDefault3D );
			
			// Gives the short menu back to whichever parent created the popup.
			if( parentBase )
			{
				parentBase.shortMenu.shortMenuActive( true, false );
			} else if( parentFriendBase ) {
				parentFriendBase.shortMenu.shortMenuActive( true, false );
			}
		} else {
			// The whole view is built again on each activation. The UnloadUnusedAssets call that
			// follows can then drop the source textures, which InitView stops referencing after
			// packing.
			InitView();

			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			
			if( parentBase )
			{
				// The short menu is disabled while the popup is up.
				parentBase.shortMenu.shortMenuActive( false, false );
			}else if( parentFriendBase ) {
				parentFriendBase.shortMenu.shortMenuActive( false, false );
			}
		}
	}
	//! 初期化
	public	void	InitView() {
		// Builds the popup: packs the images into one atlas and makes the nine-slice window, the
		// background curtain, five labels and three buttons. All of them go under a new GUI child
		// except the curtain.
		AppGameData gameData	= AppFunc.Instance().getGameData();
		AppUserData userData	= AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> textget = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> get = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos	= new Vector3( 0, 0, 0 );

		GUI							= new GameObject("GUI");
		GUI.transform.parent		= base.transform;

		parentPopBG					= new GameObject("parentPopBG");
		parentPopBG.transform.parent	= GUI.transform;

		initCreateFlag				= false;

		
		// Order matters, because rectUVs and index_array below address images by their position
		// here: 0 is null, 1 is black_alpha, and 2-3, 4-5 and 6-7 are the two frames of each
		// button.
		textureImagePaths		= new string[]{
			"Image/" + "null",
			"Image/" + "black_alpha",
			
			"Image/" + "GUI/"	+ "Button/"		+ GUIDefine.ImageName.BUTTON_022 + GUIDefine.ImageName.tex_cnt0,
			"Image/" + "GUI/"	+ "Button/"		+ GUIDefine.ImageName.BUTTON_022 + GUIDefine.ImageName.tex_cnt1,
			"Image/" + "GUI/"	+ "Button/"		+ GUIDefine.ImageName.BUTTON_030 + GUIDefine.ImageName.tex_cnt0,
			"Image/" + "GUI/"	+ "Button/"		+ GUIDefine.ImageName.BUTTON_030 + GUIDefine.ImageName.tex_cnt1,
			"Image/" + "GUI/"	+ "Button/"		+ GUIDefine.ImageName.BUTTON_031 + GUIDefine.ImageName.tex_cnt0,
			"Image/" + "GUI/"	+ "Button/"		+ GUIDefine.ImageName.BUTTON_031 + GUIDefine.ImageName.tex_cnt1,
		};

		texBase = new Texture2D[textureImagePaths.Length];
		for ( int i = 0; i < textureImagePaths.Length; ++i ) {
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		texMain = new Texture2D( 0, 0 );
		// PackTextures returns each source texture's UV rect in input order, with 1 pixel of
		// padding and at most 4096 pixels per side, so rectUVs[i] matches textureImagePaths[i].
		rectUVs = texMain.PackTextures( texBase, 1, 4096 );
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ") );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1, 1, 1, 1 );
		
		// Drops the references to the loaded textures, now that their pixels are in texMain.
		for ( int i = 0; i < textureImagePaths.Length; ++i ) {
			texBase[i] = null;
		}
		System.GC.Collect();

		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// matPopBG and popBGs receive the nine-slice window, built from window_008 at the scaled
		// popBGWidth by popBGHeight size under parentPopBG.
		matPopBG	= CommonFunc.Instance().createMaterial( 1 );
		//	ウインドウ枠;
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 0, 1, popBGs, textureData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, get );

		// Every later label and button is placed relative to this window position.
		parentPopBG.transform.position	= CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, 1 ) );

		Rect[] rects			= new Rect[1];
		int[] index_array		= new int[1];
		// index_array still holds its default 0, so this picks the rect of the null image; the
		// Rect[1] made above is replaced.
		rects		= CommonFunc.Instance().getGUI3DRectArray( rectUVs, index_array );
		nullpopBG	= GUI3DTextureBase.Instantiate( 0, new Vector3( 0, 0, 1f ), rects, textureImagePaths[index_array[0]], baseMaterial, gameData.m_ScaleGUI, get, GUIDefine.GUIAnchor.MiddleCenter, false );
		nullpopBG.transform.parent	= GUI.transform;
		// From here on, baseMaterial is the renderer's shared material. The buttons reuse it, and
		// setActive(false) and OnDestroy destroy it.
		baseMaterial				= nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		nullpopBG.SetActive( false );


		index_array			= new int[1] { 1 };
		rects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, index_array );
		CurtainDefault3D	= GUI3DTextureBase.Instantiate( 0, new Vector3( 0, 0, 0 ), rects, textureImagePaths[index_array[0]], baseMaterial, gameData.m_ScaleGUI, get, GUIDefine.GUIAnchor.MiddleCenter, false );
		// Shifts the curtain along z by the window's z plus 0.00001, giving it a slightly larger z
		// than the window.
		CurtainDefault3D.transform.Translate( 0, 0, parentPopBG.transform.position.z + 0.00001f );
		CurtainDefault3D.transform.localScale	= CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive( false );


		int fontsize	= 52;
		pos				= new Vector3( 0, 0, 0 );

		fontsize		= 60;
		pos				= new Vector3( 0, 0, 0 );
		string text		= "−プロポーズ返答確認−";
		title				= GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize, Color.black, textget );
		title.transform.position	= parentPopBG.transform.position;
		// Every label is placed the same way: start at the window centre, step by half the size to
		// the lower-left corner and slightly toward negative z, then step by fractions of the
		// width and height. The title lands 50% across and 92% up; for an 838-high window that is
		// about 771 above the bottom edge.
		title.transform.Translate(  -popBGWidth /2, -popBGHeight/2, -0.0001f );
		float moveX	=  popBGWidth * 0.50f;
		float moveY	=  popBGHeight * 0.92f;
		title.transform.Translate( new Vector3( moveX, moveY, 0 ) );
		// Layer 2 is Unity's built-in Ignore Raycast layer, so physics raycasts skip the labels.
		title.layer	= 2;
		title.transform.parent	= GUI.transform;
		// The later labels are passed this material so they share it.
		baseTextMaterial		= title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		fontsize		= 52;
		pos				= new Vector3( 0, 0, 0 );
		// Placeholder; setInfo replaces it with the proposer's name.
		text			= "○○○○○○○○";
		nameObj				= GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize, Color.red, textget, baseTextMaterial );
		nameObj.transform.position	= parentPopBG.transform.position;
		nameObj.transform.Translate(  -popBGWidth /2, -popBGHeight/2, -0.0001f );
		moveX		=  popBGWidth * 0.50f;
		moveY		=  popBGHeight * 0.80f;
		nameObj.transform.Translate( new Vector3( moveX, moveY, 0 ) );
		nameObj.layer	= 2;
		nameObj.transform.parent	= GUI.transform;

		fontsize		= 52;
		pos				= new Vector3( 0, 0, 0 );
		// Placeholder; setLimitTime rewrites it every frame with the hours and minutes left.
		text			= "※返事待ち:2014/12/25まで";
		timeText				= GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize, Color.red, textget, baseTextMaterial );
		timeText.transform.position	= parentPopBG.transform.position;
		timeText.transform.Translate(  -popBGWidth /2, -popBGHeight/2, -0.0001f );
		moveX		=  popBGWidth * 0.50f;
		moveY		=  popBGHeight * 0.70f;
		timeText.transform.Translate( new Vector3( moveX, moveY, 0 ) );
		timeText.layer	= 2;
		timeText.transform.parent	= GUI.transform;

		fontsize		= 52;
		pos				= new Vector3( 0, 0, 0 );
		text			= "プロポーズOKしますか？";
		explainObj				= GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize, Color.black, textget, baseTextMaterial );
		explainObj.transform.position	= parentPopBG.transform.position;
		explainObj.transform.Translate(  -popBGWidth /2, -popBGHeight/2, -0.0001f );
		moveX		=  popBGWidth * 0.50f;
		moveY		=  popBGHeight * 0.60f;
		explainObj.transform.Translate( new Vector3( moveX, moveY, 0 ) );
		explainObj.layer	= 2;
		explainObj.transform.parent	= GUI.transform;

		fontsize		= 52;
		pos				= new Vector3( 0, 0, 0 );
		// Default text; setInfo rebuilds it with the outfit word for the local user's sex.
		text			= "OKをすると\nすぐに結婚式が始まります。\nウェディングドレスに\n着替えてからOKしましょう。";
		explainText				= GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize, Color.red, textget, baseTextMaterial );
		explainText.transform.position	= parentPopBG.transform.position;
		explainText.transform.Translate(  -popBGWidth /2, -popBGHeight/2, -0.0001f );
		moveX		=  popBGWidth * 0.50f;
		moveY		=  popBGHeight * 0.40f;
		explainText.transform.Translate( new Vector3( moveX, moveY, 0 ) );
		explainText.layer	= 2;
		explainText.transform.parent	= GUI.transform;

		// One delegate object is filled and passed to each button in turn. onDown, onUp and onExit
		// stay the same for all three, while onUpAsButton is reassigned before each button is
		// created.
		get.onDown			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		get.onUp			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnBtnUp );
		get.onExit			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );

		get.onUpAsButton	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnYes );
		// Id 1 is what OnYes sends as the reply. Indices 2 and 3 are the two BUTTON_022 frames,
		// placed 80% across and 13% up.
		index_array			= new int[2] { 2, 3 };
		rects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, index_array );
		yesBtn				= GUI3DTextureBase.Instantiate( 1, pos, rects, textureImagePaths[index_array[0]], baseMaterial, gameData.m_ScaleGUI, get, GUIDefine.GUIAnchor.MiddleCenter, false );
		yesBtn.transform.position	= parentPopBG.transform.position;
		yesBtn.transform.Translate( -popBGWidth /2, -popBGHeight/2, -0.0001f );
		moveX		= popBGWidth * 0.8f;
		moveY		= popBGHeight * 0.13f;
		yesBtn.transform.Translate( new Vector3( moveX, moveY, 0 ) );
		yesBtn.transform.parent		= GUI.transform;
		
		// An id-0 button, set up with onUpAsButton as OnYes, so it sends reply 0 and plays the
		// cancel sound; it is placed 20% across.
		get.onUpAsButton	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnYes );
		index_array			= new int[2] { 6, 7 };
		rects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, index_array );
		noBtn				= GUI3DTextureBase.Instantiate( 0, pos, rects, textureImagePaths[index_array[0]], baseMaterial, gameData.m_ScaleGUI, get, GUIDefine.GUIAnchor.MiddleCenter, false );
		noBtn.transform.position	= parentPopBG.transform.position;
		noBtn.transform.Translate( -popBGWidth /2, -popBGHeight/2, -0.0001f );
		moveX		= popBGWidth * 0.2f;
		moveY		= popBGHeight * 0.13f;
		noBtn.transform.Translate( new Vector3( moveX, moveY, 0 ) );
		noBtn.transform.parent		= GUI.transform;

		// This third button is set up with OnNo and centred at 50%. It is also stored into noBtn,
		// so afterwards noBtn refers to it.
		get.onUpAsButton	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnNo );
		index_array			= new int[2] { 4, 5 };
		rects				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, index_array );
		noBtn				= GUI3DTextureBase.Instantiate( 0, pos, rects, textureImagePaths[index_array[0]], baseMaterial, gameData.m_ScaleGUI, get, GUIDefine.GUIAnchor.MiddleCenter, false );
		noBtn.transform.position	= parentPopBG.transform.position;
		noBtn.transform.Translate(  -popBGWidth /2, -popBGHeight/2, -0.0001f );
		moveX		= popBGWidth * 0.50f;
		moveY		= popBGHeight * 0.13f;
		noBtn.transform.Translate( new Vector3( moveX, moveY, 0 ) );
		noBtn.transform.parent		= GUI.transform;

		// Start height below the screen. With popBGHeight 838 and m_screen_height 960 this is
		// -899, so a window centred there has its top edge at -480, half a screen below y 0.
		initPosY	= -( popBGHeight + gameData.m_screen_height ) / 2;

	}
	//! 情報設定
	public void	setInfo( UserStatus user, string rimitTime, UserWearAvatar avatar )  {
		
		// Must run after setActive(true), because it writes into nameObj and explainText, which
		// InitView creates.
		AppGameData gameData	= AppFunc.Instance().getGameData();
		AppUserData userData	= AppFunc.Instance().getUserData();

		string			text	= string.Empty;

		this.user = user;
        this.avatar = avatar;

        text = user.name;
		nameObj.GetComponent<GUI3DTextBase>().ChangeText( text );
		
		text	= "ウェディングドレス";

		// The outfit word follows the local user's sex: tuxedo for SexEnum.Man, wedding dress
		// otherwise.
		if( userData.m_user.sex == SexEnum.Man ) {
			text	= "タキシード";
		}
		
		text	= "OKをすると\nすぐに結婚式が始まります。\n" + text + "に\n着替えてからOKしましょう。";
		explainText.GetComponent<GUI3DTextBase>().ChangeText( text );

		limitTime	= rimitTime;

		CommonFunc.Instance().debugLog( rimitTime );

		// Shows the deadline at once; Update keeps refreshing it from limitTime.
		setLimitTime( rimitTime );
	}
	//! YES
	public	void	OnYes( GUI3DTextureBase gui ) {
		// Shared handler for the reply buttons. The button's id is sent as the reply and saved in
		// selectId for the callback; id 1 plays the ok sound and id 0 the cancel sound.
		gui.ChangeTexture( 0 );
		AppGameData gameData	= AppFunc.Instance().getGameData();
		AppUserData userData	= AppFunc.Instance().getUserData();

		selectId	= gui.id;

		if ( gui.id == 1 ) {
			SoundPlayer.instance.playSE( "ok" );
		} else if(  gui.id == 0  ) {
			SoundPlayer.instance.playSE( "cancel" );
		}

		CommonFunc.Instance().debugLog( "OnYes" + gui.id );

		System.Collections.Hashtable post = new System.Collections.Hashtable();
		// tuid is the proposer given to setInfo, so setInfo must run before a button is pressed.
		post.Add("tuid", user.id.ToString() );
		post.Add("reply", gui.id.ToString() );
		ApiRequest.Instance.Request("friend.reply_proposal", post, getRequestFriendRequestPropose,false);
	}
	//! NO
	public	void	OnNo( GUI3DTextureBase gui ) {
		// Closes the popup without contacting the server; Hide starts the slide down.
		SoundPlayer.instance.playSE( "back" );
		gui.ChangeTexture( 0 );
		Hide();
	}

	public	void	OnBtnDown( GUI3DTextureBase gui ) {
		// Pressed frame while held; OnBtnUp and OnBtnExit switch back to texture 0.
		gui.ChangeTexture( 1 );
	}
	public	void	OnBtnUp( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 0 );
	}
	public	void	OnBtnExit( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 0 );
	}

	//! 上昇させる
	public	void	Rise() {
		//	背景
		CurtainDefault3D.SetActive( true );

		// SetInitPosition moves by initPosY relative to the current position, so the popup must
		// start at y 0; Update resets it there when a descent ends. With a step of 100 and
		// initPosY -899, the popup passes y 0 on the ninth frame and is snapped back to it.
		SetInitPosition();
		gameObject.SetActive( true );
		dirAnime			= 1;
		isAnime				= true;
		moveY				= consMoveY;

		AppManager.GetAppManager().loadMaskActive( false );
	}
	//! 降下させる
	public	void	Hide() {
		// A popup that is still rising has a positive moveY, which is swapped for the fast
		// downward step: consMoveY times m_screenGUIRect.height times 5. After a finished rise,
		// moveY already holds that value.
		if ( moveY > 0.0f ) {
			moveY			= -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime			= -1;
		isAnime				= true;
	}

	//! 初期位置へ移動
	public	void	SetInitPosition() {
		gameObject.transform.Translate( 0, initPosY, 0 );
	}


	public	void	setLimitTime( string limitTime ) {

		// Formats the time left before limitTime as two-digit hours and minutes. An empty string
		// or a deadline that has passed shows 00時間00分.
		string text = "返答期限 ";

		if( limitTime != string.Empty ) {

			System.DateTime dateTime	= System.DateTime.Now;

			int nowSecond				= CommonFunc.Instance().getUnixTime( ( int )dateTime.Year,
				( int )dateTime.Month,
				( int )dateTime.Day,
				( int )dateTime.Hour,
				( int )dateTime.Minute,
				( int )dateTime.Second
				);

			// splitDateTime must return year, month, day, hour, minute and second in that order,
			// matching the getUnixTime arguments.
			int[] splitInt	= CommonFunc.Instance().splitDateTime( limitTime, false );
			int secondInt				= CommonFunc.Instance().getUnixTime( splitInt[0],
				splitInt[1],
				splitInt[2],
				splitInt[3],
				splitInt[4],
				splitInt[5]
				);

			if( nowSecond <= secondInt ) {
				
				int	canSecond	= secondInt - nowSecond;
				// Example: 7384 seconds left gives 2 hours, then 184 seconds remain, which is 3
				// minutes, shown as 02時間03分. Leftover seconds are dropped, and more than 99 hours
				// prints three digits.
				int canTime		= (int)( canSecond / 3600f );
				text			+= canTime.ToString( "d2" ) + "時間";

				int canMinute	= canSecond - ( canTime * 3600 );
				canMinute		= canMinute / 60;
				text			+= canMinute.ToString( "d2" ) + "分";

			} else {
				text			+= "00時間00分";
			}
		}else {
			text			+= "00時間00分";
		}

		timeText.GetComponent<GUI3DTextBase>().ChangeText( text );			
	}

	//------.-------.-------.-------.-------.-------.-------.-------.-------.-------.
	//! ループ
	void	Update() {

		// Update runs only while the object is active, so the time text is refreshed every frame
		// only while the popup is shown.
		setLimitTime( limitTime );

		if ( isAnime ) {
			AppGameData gameData	= AppFunc.Instance().getGameData();

			// The step is applied once per frame and is not scaled by frame time.
			gameObject.transform.Translate( 0.0f, moveY, 0.0f );

			switch ( dirAnime ) {
			case 1:	//	上昇

				if ( moveY > 0.0f ) {
					// An overshoot past y 0 is snapped back, and moveY is preset to the downward
					// step for the next Hide.
					if ( gameObject.transform.position.y > 0 ) {
						gameObject.transform.position	= new Vector3( 0, 0, 0);
						moveY			= -consMoveY * gameData.m_screenGUIRect.height * 5;

						isAnime			= false;
					}
				}
				break;
			case -1:	//	下降
				// At or below the start height the descent ends. The popup is torn down through
				// setActive(false) and reset to the origin, which the next Rise's relative
				// SetInitPosition relies on.
				if ( gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White);
					moveY			= consMoveY * gameData.m_screenGUIRect.height;

					isAnime			= false;

					CurtainDefault3D.SetActive( false );

					setActive( false );

					gameObject.SetActive( false );
					gameObject.transform.position	= new Vector3( 0, 0, 0);

				}
				break;
			}
		}
	}


	//! プロポーズ返答 受信
	public	void	getRequestFriendRequestPropose( ApiRequest.Result result ) {
		
		CommonFunc.Instance().debugLog( "RequestFriendRequestPropose" );
		
		// If the request state check fails, the handler returns here and does nothing else.
		if( false == ApiRequest.Instance.serverRequestState( result ) ) {
			return;
		}
		
		// Code 0 is success; any other code goes to the error window below.
		if( ApiRequest.Instance.server_res_code == 0 ) {
			AppManager.GetAppManager().loadAndServerObjActive( false );
			CommonFunc.Instance().debugLog( "RequestFriendRequestPropose ok" );

			AppGameData		gameData	= AppFunc.Instance().getGameData();
			AppUserData		userData	= AppFunc.Instance().getUserData();
			
			System.Collections.IDictionary json				= (System.Collections.IDictionary)MiniJSON.Json.Deserialize( result.text );

			// The popup slides away, and a loading indicator is shown before the screen change.
			Hide();
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White);

			// selectId 0 is a decline. A message names the proposer, then the friend list is
			// opened for a friend-screen parent, or the home profile switches to its SetUser
			// scene.
			if ( selectId == 0 ) {
				AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );
				AppManager.GetAppManager().miniMesWnd.ChangeExplain( user.name + "のプロポーズを断りました" );
				AppManager.GetAppManager().miniMesWnd.Rise( yesBtn.transform.position.z );

				if ( parentFriendBase != null )
				{
					//	フレンド一覧 
					CommonFunc.Instance().changeScene( "Friend", true, true );
				}
				else if ( parentBase != null )
				{
					//	setUser(結婚)
					parentBase.myProfile.scene	= myHomeProfile.Scene.SetUser;
				}
			}else {

				// Accepted: each value from the reply is reset first and filled only when its key
				// exists and is not null, so an absent key leaves it empty or zero.
				gameData.m_proposeItems.Clear();
				if ( json.Contains( "items" ) && json["items"] != null) {
					System.Collections.IList			itemInfo;
					itemInfo						= (System.Collections.IList)json["items"];
					gameData.setItemInfo( ref gameData.m_proposeItems, itemInfo );
				}

				SimpleUserData partnerInfo = new SimpleUserData();
				if ( json.Contains("partner") && json["partner"] != null )
				{
					System.Collections.IDictionary	partner	= (System.Collections.IDictionary)json["partner"];

					gameData.setSimpleUserData( ref partnerInfo, partner );
				}
				
				gameData.m_kExp	= 0;
				if ( json.Contains("kexp") && json["kexp"] != null )
				{
					// Int32.Parse throws a FormatException if kexp is not an integer string.
					gameData.m_kExp	= Int32.Parse( json["kexp"].ToString() );
				}

				gameData.m_klevelInfo.clear();
				if ( json.Contains("klevelup") && json["klevelup"] != null )
				{
					System.Collections.IDictionary klevelupInfo			= (System.Collections.IDictionary)json["klevelup"];

					gameData.setKLevelUpInfo( ref gameData.m_klevelInfo, klevelupInfo );
				}

				int eventId		= 100;	//! ウエディングイベントID
				eventId			= gameData.getEventInfoParam0( EventKind.FSWedding, eventId );

				// Clears the previous prop ids, links the partner id from the reply to the local
				// user, and stores the proposer and the partner's avatar for the ProposeShow
				// friend scene.
				gameData.m_propUserStatus.setId( -1 );
				gameData.m_propMemberStatus.setUserId( -1 );

				userData.m_user.setPartnerUserId( partnerInfo.userId );

				gameData.setpropUserStatus( user );
				gameData.setpropUserAvatar( partnerInfo.wearAvatar );

				gameData.setFriendKind( FriendKind.ProposeShow );

				//	フレンド一覧 
				CommonFunc.Instance().changeScene( "Friend", true, true );
			}
		} else {
			// Failure: the code picks a message. The error window's OK button hides both windows,
			// then returns to SetUser on the home screen or opens the friend list.
			ApiRequest.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> get = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			string text = string.Empty;
			switch ( ApiRequest.Instance.server_res_code )
			{
			case 1: //自分がプロポーズしている、または結婚お断りされている
				text	= "相手からプロポーズされていません";
				break;
			case 3: //自分が既婚
				text = "自分が既婚です";
				break;
			case 5: //同性
				text = "相手と同性です";
				break;
			case 6: //フレンド未登録
				text = "相手と友達ではありません";
				break;
			case 7: //相手が既婚
				text = "相手がすでに結婚しています";
				break;
			case 13: //アイテム未受け取り
				text = "一時ボックスに\nアイテムが残っているため\nプロポーズに返答できません。";
				break;
			// Any code not listed, such as 2 or 4, gets the generic reply-error text.
			default:
				text = "プロポーズ申請への返答エラーが発生しました";
				break;
			} 
			AppManager.GetAppManager().errorWnd.ChangeExplain( text );
			get.onUpAsButton	= delegate( GUI3DTextureBase g ) {
                SoundPlayer.instance.playSE( "back" );
				AppManager.GetAppManager().errorWnd.Hide();
				this.Hide();
				if ( this.parentBase != null )
				{
					//	setUser(結婚)
					parentBase.myProfile.scene	= myHomeProfile.Scene.SetUser;
				}
				else if ( this.parentFriendBase != null )
				{
					//	フレンド一覧 
					CommonFunc.Instance().changeScene( "Friend", true, true );
				}
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( get );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
	}
}
