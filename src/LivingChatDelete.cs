/*
 * Shows a slide-up confirmation window for deleting one couple-chat log entry, then sends the
 * delete request and reports the result. Instantiate builds an inactive object, and Init scales
 * the popup size to the screen. setActive(true) calls InitView, which packs eight button and
 * backdrop textures into one atlas and builds the popup, curtain, labels and yes/no/end buttons.
 * setInfo fills the labels from a log entry, and it needs the labels that InitView creates. Rise
 * and Hide set a direction and per-frame step that Update applies, and the finished slide-down
 * tears everything down through setActive(false).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Each field that InitView assigns is rebuilt on every setActive(true) call, and setActive(false)
/// destroys it.
/// </summary>
public class LivingChatDelete : MonoBehaviour {	
	//3Dオブジェクト
	public GameObject nullpopBG;					
	public List< GameObject > popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;					//ポップサイズ	
	/// <summary>
	/// Starts as a fraction of the screen size. Init multiplies it in place by the screen width or
	/// height, and every later layout offset uses the scaled value.
	/// </summary>
	public float popBGWidth = 0.47535f;			//ポップサイズ
	public float popBGHeight = 0.87291f;		//ポップサイズ
	public bool initCreateFlag = true;			//初回作成フラグ
	
	public LivingBase parentBase;				//親のベース
	/// <summary>
	/// Base per-frame upward step for Rise. It is scaled by the GUI height and by 5 for the
	/// downward slide.
	/// </summary>
	public float consMoveY;						//動き定数
	
	public string[] textureImagePaths;
	/// <summary>
	/// Holds the loaded source textures only until PackTextures has copied them into texMain, after
	/// which the entries are set to null.
	/// </summary>
	public Texture2D[] texBase;					//番号送りされたテクスチャ
	public Texture2D texMain;					//一枚絵
	/// <summary>
	/// One rectangle per entry of textureImagePaths, in the same order, so an index into the path
	/// list also selects that image's UV area in the atlas.
	/// </summary>
	public Rect[] rectUVs;						//UV座標
	public Material baseMaterial;
	public Material baseTextMaterial;
		
	/// <summary>
	/// setInfo replaces this. OnYes sends its idx as the id of the entry to delete, so setInfo must
	/// run before the yes button is pressed.
	/// </summary>
	CoupleChatLog chatLog;
	CoupleChatUserData userData;

	public GameObject GUI{ get; private set; }
	
	public GameObject yesBtn{ get; private set; }
	public GameObject noBtn{ get; private set; }
	public GameObject endBtn{ get; private set; }
	
	public GameObject nameTitle{ get; private set; }
	public GameObject timeTitle{ get; private set; }
	public GameObject commentTitle{ get; private set; }

	public GameObject nameText{ get; private set; }
	public GameObject timeText{ get; private set; }
	public GameObject commentText{ get; private set; }
	public GameObject explainText{ get; private set; }
	public GameObject explainText1{ get; private set; }

	/// <summary>
	/// isAnime gates Update. dirAnime is 1 while rising and -1 while hiding.
	/// </summary>
	public bool isAnime{ get; private set; }
	public int dirAnime{ get; private set; }
	/// <summary>
	/// World-unit offset applied by Translate once per frame without deltaTime, so the slide speed
	/// depends on the frame rate.
	/// </summary>
	public float moveY{ get; private set; }
	/// <summary>
	/// Offset from the origin that puts the window just below the screen; computed at the end of
	/// InitView.
	/// </summary>
	public float initPosY { get; private set; }
	public GameObject CurtainDefault3D { get; private set; }

	//作成
	public static LivingChatDelete Instantiate( LivingBase parent ) {
		GameObject createObj = new GameObject( "LivingChatDelete" );
		createObj.transform.parent = parent.GUI.transform;
		createObj.AddComponent<LivingChatDelete>();
        createObj.GetComponent<LivingChatDelete>().Init(parent);
	    return createObj.GetComponent<LivingChatDelete>();
	}
	
	//初期化
	public void Init(LivingBase parent) {
		//パラメータ初期化
		parentBase = parent;
		
		//パラメータ初期化
		consMoveY = 100.0f;
		
		// Converts the screen-fraction sizes to screen units. A second Init call would multiply
		// them again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		//それぞれのオブジェクト作成
		popBGs  = new List< GameObject >();

		AppGameData gData = AppFunc.Instance().getGameData();

		chatLog = new CoupleChatLog();
		userData = new CoupleChatUserData();
        // Nothing is visible yet; the widgets are created only when setActive(true) calls
        // InitView.
        gameObject.SetActive(false);
	}

	//ウィンドウ削除
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		//ボタンを押せるようにする
		setActive(false);
	}		

	//可視化、非可視化、破壊、生成
	public void setActive( bool isActive ) {
		this.gameObject.SetActive( isActive );
		
		if (!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);		
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);

			// The lookup is by object name; when no such object exists in the scene the short menu
			// call is skipped.
			GameObject shortMenu = GameObject.Find("ShortMenuMain");
			if ( shortMenu != null ) {
				shortMenu.GetComponent<ShortMenuMain>().shortMenuActive( true, false );
			}
		}
		else {
			//初期化
			InitView();
			// Runs after InitView has nulled its texBase references, so the loaded source textures
			// can be unloaded here.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			GameObject shortMenu = GameObject.Find("ShortMenuMain");
			if ( shortMenu != null ) {
				shortMenu.GetComponent<ShortMenuMain>().shortMenuActive( false, false );
			}
		}
	}

	//各画像の設定
	public void InitView() {
		//パラメータ取得
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		//デリゲート宣言
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse3DText;
		onMouse3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse3DTex;
		onMouse3DTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 vec = new Vector3( 0,0,0 );
		
		//ゲームオブジェクトのインスタンス化
		GUI = new GameObject( "GUI" );
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject( "parentPopBG" );
		parentPopBG.transform.parent = GUI.transform;
		initCreateFlag = false;
		
		//ロード
		textureImagePaths = new string[8]{"Image/null",		"Image/black_alpha",		//0、1
			 "Image/GUI/Button/button_022_0",	"Image/GUI/Button/button_022_1",						//2、3
			 "Image/GUI/Button/button_023_0",	"Image/GUI/Button/button_023_1",						//4、5
			 "Image/GUI/Button/button_193_0",	"Image/GUI/Button/button_193_1"};						//6、7
		
		// Index layout of the path list: 0 is a blank image, 1 the curtain, and each button uses a
		// pair of images at 2-3, 4-5 or 6-7. Within a pair, face 0 is the released look and face 1
		// the pressed look.
		texBase    = new Texture2D[textureImagePaths.Length];
		
		for( int i = 0; i < textureImagePaths.Length; i++ ) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0, 0);
		// One pixel of padding and a 4096 maximum size; the returned rectangles follow the input
		// order.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		//マテリアル初期化
		baseMaterial		= new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture	= texMain;
		baseMaterial.color			= new Color(1.0f,1.0f,1.0f,1.0f);
		
		for( int i = 0; i < textureImagePaths.Length; i++ ) {
			texBase[i] = null;
		}
		System.GC.Collect();
		
		//一周するので、共通のヤツは省く
		AppTextureData texData = AppFunc.Instance().getTextureData();
		
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		
		// Builds the nine-piece popup background from the shared window_008 texture into popBGs,
		// parented to parentPopBG and using its own material matPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(
			texData.popPath["window_008"],	texData.popTexture["window_008"],
			popBGWidth, popBGHeight, 0, 1.0f,
			popBGs, texData.popRcUvs["window_008"], parentPopBG, gData.m_ScaleGUI, 
			matPopBG, FilterMode.Bilinear, false,  onMouse3DTex );
		
		//UV座標格納
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, 5.0f ) );
		
		// parentPopBG has just been placed at the screen centre at depth 5. Every label and button
		// below copies that position and then adds its own offset.
		Rect[] rectSplitUVs = new Rect[1];
		int[] scanNumber	= new int[1];
		
		// Selects the atlas rectangles for the listed indices; scanNumber[0] also picks the path
		// passed as the widget's name.
		rectSplitUVs	= CommonFunc.Instance().getGUI3DRectArray(rectUVs, scanNumber);
		nullpopBG		= GUI3DTextureBase.Instantiate(
			0, 
			new Vector3(0, 0, 5.0f),
			rectSplitUVs, 
			textureImagePaths[scanNumber[0]], 
			baseMaterial, 
			gData.m_ScaleGUI, 
			onMouse3DTex, GUIDefine.GUIAnchor.MiddleCenter
			);
		
		// The material is then read back from this widget's renderer and passed to every later
		// texture widget, so they all draw with that same shared instance.
		nullpopBG.transform.parent = GUI.transform;

		//マテリアルを渡す
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		Color c = baseMaterial.color;
		
		rectSplitUVs	= new Rect[1];
		scanNumber		= new int[]{1};
		rectSplitUVs	= CommonFunc.Instance().getGUI3DRectArray(rectUVs, scanNumber);

		CurtainDefault3D = GUI3DTextureBase.Instantiate(
			0, 
			new Vector3(0, 0, 0),
			rectSplitUVs, 
			textureImagePaths[scanNumber[0]],  
			baseMaterial,  
			gData.m_ScaleGUI, 
			onMouse3DTex, GUIDefine.GUIAnchor.MiddleCenter
			);
		// Places the curtain just past the popup's depth so it darkens what lies behind the
		// window.
		CurtainDefault3D.transform.Translate( 0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f );
		// Scales the curtain to cover the whole screen.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();

		CurtainDefault3D.SetActive(false);

		vec = new Vector3( 0,0,0 );

		// The first label is created with a null material. Its renderer's material is then read
		// back as baseTextMaterial and shared by every later label.
		string final = "名前";
		nameTitle = GUI3DTextBase.Instantiate(
			0, 
			final, 
			vec, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			58, 
			Color.black,
			onMouse3DText, null
			);
		
		nameTitle.transform.position = parentPopBG.transform.position;
		float x = 0.0f;
		// Example: if popBGHeight were 1000, this title sits 450 above the popup centre, and the
		// name value below sits at 375.
		float y = popBGHeight/20.0f*9.0f;
		nameTitle.transform.Translate( new Vector3( x,y,-0.0001f ) );
		// Layer 2 is Unity's built-in Ignore Raycast layer, so the labels do not block touches
		// meant for the buttons.
		nameTitle.layer = 2;
		nameTitle.transform.parent = GUI.transform;

		//マテリアルを渡す
		baseTextMaterial = nameTitle.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		final = "";
		nameText = GUI3DTextBase.Instantiate(
			0, 
			final, 
			vec, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			62, 
			Color.black,
			onMouse3DText, baseTextMaterial
			);
		
		nameText.transform.position = parentPopBG.transform.position;
		x = 0.0f;
		y = popBGHeight/20.0f*7.5f;
		nameText.transform.Translate( new Vector3( x,y,-0.0001f ) );
		nameText.layer = 2;
		nameText.transform.parent = GUI.transform;

		final = "日付";
		timeTitle = GUI3DTextBase.Instantiate(
			0, 
			final, 
			vec, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			58, 
			Color.black,
			onMouse3DText, baseTextMaterial
			);
		
		timeTitle.transform.position = parentPopBG.transform.position;
		x = 0.0f;
		y = popBGHeight/20.0f*6.0f;
		timeTitle.transform.Translate( new Vector3( x,y,-0.0001f ) );
		timeTitle.layer = 2;
		timeTitle.transform.parent = GUI.transform;
		
		final = "";
		timeText = GUI3DTextBase.Instantiate(
			0, 
			final, 
			vec, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			62, 
			Color.black,
			onMouse3DText, baseTextMaterial
			);
		
		timeText.transform.position = parentPopBG.transform.position;
		x = 0.0f;
		y = popBGHeight/20.0f*4.5f;
		timeText.transform.Translate( new Vector3( x,y,-0.0001f ) );
		timeText.layer = 2;
		timeText.transform.parent = GUI.transform;

		final = "コメント";
		commentTitle = GUI3DTextBase.Instantiate(
			0, 
			final, 
			vec, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			58, 
			Color.black,
			onMouse3DText, baseTextMaterial
			);
		
		commentTitle.transform.position = parentPopBG.transform.position;
		x = 0.0f;
		y = popBGHeight/20.0f*3.0f;
		commentTitle.transform.Translate( new Vector3( x,y,-0.0001f ) );
		commentTitle.layer = 2;
		commentTitle.transform.parent = GUI.transform;
		
		final = "";
		// Wraps text to 95% of the popup width at size 58. It runs on an empty string here;
		// setInfo wraps the real comment the same way.
		final = CommonFunc.Instance().setAutomaticCarrierReturn3D( final, 58, (int)( popBGWidth*0.95f ) );
		commentText = GUI3DTextBase.Instantiate(
			0, 
			final, 
			vec, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			58, 
			Color.black,
			onMouse3DText, baseTextMaterial
			);
		
		commentText.transform.position = parentPopBG.transform.position;
		x = 0.0f;
		y = popBGHeight/20.0f*1.5f;
		commentText.transform.Translate( new Vector3( x,y,-0.0001f ) );
		commentText.layer = 2;
		commentText.transform.parent = GUI.transform;

		// Prompt shown before deletion. The success message below sits at the same spot and stays
		// hidden until the server confirms.
		final = "投稿されているコメントを\n削除しますか？";
		explainText = GUI3DTextBase.Instantiate(
			0, 
			final, 
			vec, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			48, 
			Color.black,
			onMouse3DText, baseTextMaterial
			);
		
		explainText.transform.position = parentPopBG.transform.position;
		x = 0.0f;
		y = -popBGHeight/20.0f*2.0f;
		explainText.transform.Translate( new Vector3( x,y,-0.0001f ) );
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;

		final = "投稿されているコメントを\n削除しました";
		explainText1 = GUI3DTextBase.Instantiate(
			0, 
			final, 
			vec, 
			TextAnchor.UpperCenter, 
			TextAlignment.Center, 
			56, 
			Color.black,
			onMouse3DText, baseTextMaterial
			);
		
		explainText1.transform.position = parentPopBG.transform.position;
		x = 0.0f;
		y = -popBGHeight/20.0f*2.0f;
		explainText1.transform.Translate( new Vector3( x,y,-0.0001f ) );
		explainText1.layer = 2;
		explainText1.transform.parent = GUI.transform;
		explainText1.SetActive(false);
		
		//OKボタン作成
		onMouse3DTex.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		onMouse3DTex.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnBtnUp );
		onMouse3DTex.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		onMouse3DTex.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnYes );
		rectSplitUVs	= new Rect[2];
		scanNumber		= new int[]{2, 3};
		rectSplitUVs	= CommonFunc.Instance().getGUI3DRectArray(rectUVs, scanNumber);
		
		yesBtn = GUI3DTextureBase.Instantiate(
			0, 
			vec,
			rectSplitUVs, 
			textureImagePaths[scanNumber[0]],
			baseMaterial,
			gData.m_ScaleGUI, 
			onMouse3DTex, GUIDefine.GUIAnchor.MiddleCenter
			);
		
		yesBtn.transform.position = parentPopBG.transform.position;
		// Yes sits a quarter width to the right of centre, no a quarter width to the left, and the
		// end button at the centre.
		x = popBGWidth/4.0f;
		y = -popBGHeight/20.0f*7.0f;
		yesBtn.transform.Translate( new Vector3( x,y,-0.0001f ) );
		yesBtn.transform.parent = GUI.transform;
		
		//OKボタン作成
		onMouse3DTex.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnNo );
		rectSplitUVs	= new Rect[2];
		scanNumber		= new int[]{4, 5};
		rectSplitUVs	= CommonFunc.Instance().getGUI3DRectArray(rectUVs, scanNumber);
		
		noBtn = GUI3DTextureBase.Instantiate(
			0, 
			vec,
			rectSplitUVs, 
			textureImagePaths[scanNumber[0]],
			baseMaterial,
			gData.m_ScaleGUI, 
			onMouse3DTex, GUIDefine.GUIAnchor.MiddleCenter
			);
		
		noBtn.transform.position = parentPopBG.transform.position;
		x = -popBGWidth/4.0f;
		y = -popBGHeight/20.0f*7.0f;
		noBtn.transform.Translate( new Vector3( x,y,-0.0001f ) );
		noBtn.transform.parent = GUI.transform;
		
		//OKボタン作成
		onMouse3DTex.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnNo );
		rectSplitUVs	= new Rect[2];
		scanNumber		= new int[]{6, 7};
		rectSplitUVs	= CommonFunc.Instance().getGUI3DRectArray(rectUVs, scanNumber);
		
		endBtn = GUI3DTextureBase.Instantiate(
			0, 
			vec,
			rectSplitUVs, 
			textureImagePaths[scanNumber[0]],
			baseMaterial,
			gData.m_ScaleGUI, 
			onMouse3DTex, GUIDefine.GUIAnchor.MiddleCenter
			);
		
		endBtn.transform.position = parentPopBG.transform.position;
		x = 0;
		y = -popBGHeight/20.0f*7.0f;
		endBtn.transform.Translate( new Vector3( x,y,-0.0001f ) );
		endBtn.transform.parent = GUI.transform;
		// The end button replaces yes and no only after a successful delete response.
		endBtn.SetActive(false);
		
		onMouse3DTex.onDown = null;
		onMouse3DTex.onUp = null;
		onMouse3DTex.onExit = null;
		onMouse3DTex.onUpAsButton = null;

		// Example: with popBGHeight 800 and screen height 1136, initPosY is -968, half of each
		// height below the centre, so the popup starts fully below the screen.
		initPosY = -(popBGHeight + gData.m_screen_height)/2.0f;	//初期位置
	}

	//ユーザのプロフィールセット
	public void setInfo( CoupleChatLog cLog, CoupleChatUserData userData ) {
		//パラメータ取得
		string final = string.Empty;
		
		chatLog = cLog;
		this.userData = userData;
		
		// Depends on labels from InitView, so setActive(true) must have run first.
		nameText.GetComponent<GUI3DTextBase>().ChangeText( userData.name );
		timeText.GetComponent<GUI3DTextBase>().ChangeText( chatLog.createDttm );
		
		// For entries already removed by staff, the board owner or the author, a notice replaces
		// the original text; any other status shows chatLog.text.
		if ( chatLog.status  == BBSStateKind.Manager ) {			//運営
			final = "このコメントは運営により削除されました。";
		}
		else if ( chatLog.status  == BBSStateKind.Owner ) {			//掲示板オーナー
			final = "このコメントは掲示板所有者により削除されました。";
		}
		else if ( chatLog.status  == BBSStateKind.Author ) {		//投稿者
			final = "このコメントは書き込んだユーザにより削除されました。";
		}else {
			final = chatLog.text;
		}
		
		final = CommonFunc.Instance().setAutomaticCarrierReturn3D( final, 58, (int)( popBGWidth*0.95f ) );
		commentText.GetComponent<GUI3DTextBase>().ChangeText( final );
	}

	//削除ボタン
	public void OnYes( GUI3DTextureBase gui ) {
		// Shows the loading indicator and resets the button face, then sends the request; the
		// reply arrives later in getRequestDeleteChat.
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		//グルグルを出す
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		//ウィンドウ表示非表示
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		//// デバッグ用
		CommonFunc.Instance().debugLog( "OnYes" );
		System.Collections.Hashtable parames = new System.Collections.Hashtable();
		parames.Add("delete", chatLog.idx.ToString());
		// The request carries only the entry index under the "delete" key.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request ("couple.chat", parames, getRequestDeleteChat, false);
	}

	//閉じるボタン
	public void OnNo( GUI3DTextureBase gui ) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		// Starts the slide-down; Update performs the teardown once the window is off screen.
		gui.ChangeTexture(0);
		Hide();
	}
	
	//メニューボタンを押した時の挙動
	public void OnBtnDown( GUI3DTextureBase gui ){
		// Face 1 is the pressed image of the button's atlas pair; release or leaving the button
		// restores face 0.
		gui.ChangeTexture( 1 );
	}
	
	//メニューボタンを押した時の挙動
	public void OnBtnUp( GUI3DTextureBase gui ){
		gui.ChangeTexture( 0 );
	}
	
	//メニューボタンを押した時の挙動
	public void OnBtnExit( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 0 );
	}
	
	//せり上がり開始
	public void Rise(){
		// The curtain appears at once while the window slides up under it.
		CurtainDefault3D.SetActive(true);
		// Translate is relative to the current position, so this relies on the window being at the
		// origin, where the end of the slide-down leaves it.
		SetInitPosition();
		this.gameObject.SetActive( true );
		dirAnime	= 1;
		isAnime		= true;
		moveY		= consMoveY;
		//閉じるボタン押せるようにする
		AppManager.GetAppManager().loadMaskActive( false );
	}
	
	//隠す
	public void Hide(){
		dirAnime	= -1;
		isAnime		= true;
		// Example: with a GUI height of 1, each frame moves the window down 500 units, against 100
		// up while rising.
		moveY		= -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
	}

	//初期位置へ
	public void SetInitPosition(){
		// Uses Unity's default self space, so repeated calls keep adding initPosY.
		this.gameObject.transform.Translate(0.0f,initPosY,0.0f);
	}

	//動かす
	void Update () {
		if( isAnime ){
			AppGameData gData = AppFunc.Instance().getGameData();
			// The step is applied before the bounds checks, so the last frame may overshoot; the
			// checks below then snap or stop.
			this.gameObject.transform.Translate(0.0f,moveY,0.0f);
			//せり上がり
			if( dirAnime == 1 ){
				if( moveY > 0.0f ){

					// When the window passes the centre, it is snapped to the origin and moveY is
					// preloaded with the downward speed.
					if( this.gameObject.transform.position.y > 0.0f ){
						this.gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
						moveY					= -consMoveY * gData.m_screenGUIRect.height * 5f;
						isAnime					= false;
					}
				}
			}
			else if( dirAnime == -1 ){
				// Ends when the window reaches initPosY. The downward step is larger than the
				// distance, so this triggers within the first frame or two.
				if( this.gameObject.transform.position.y <= initPosY ){
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// Stores an upward speed, but Rise sets its own value before the next slide.
					moveY				= consMoveY * gData.m_screenGUIRect.height;
					isAnime				= false;
					// Unity's Destroy takes effect at the end of the frame, so the curtain
					// reference is still usable on the next line.
					setActive( false );
					CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive( false );
					// Returning to the origin lets the next Rise apply initPosY as a relative
					// offset from zero.
					this.gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
				}
			}
		}
	}

	//コメント削除API
	public void getRequestDeleteChat(ApiRequest.Result result){
		////////////////////////デバッグ用
		CommonFunc.Instance().debugLog( "RequestDeleteChat" );
		// A failed request state returns at once without changing the window.
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) ) {
			//チャット発言ミスした時
			return;
		}
		
		//カップルチャットでの処理
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Code 0 is success. The prompt and yes/no buttons are replaced by the done message and
		// the end button, whose OnNo handler closes the window.
		if ( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ) {
			IDictionary json = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			//グルグル消す
			AppManager.GetAppManager().loadAndServerObjActive( false );
			CommonFunc.Instance().debugLog( "RequestDeleteTopic ok" );
			
			yesBtn.SetActive(false);
			noBtn.SetActive(false);
			endBtn.SetActive(true);
			
			explainText.SetActive(false);
			explainText1.SetActive(true);
			// Switches the living chat scene to ChatLog.
			parentBase.livingChat.scene = LivingChat.Scene.ChatLog;

		}else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1){
			//ダイアログ　カップルではありません
			
			AppGameData gData = AppFunc.Instance().getGameData();
			AppUserData uData = AppFunc.Instance().getUserData();
			
			// Both error paths reset the server-request flag before showing the shared error
			// window, whose yes button gets a per-case handler.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;			//ゲーム開始ボタン
			onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string exp = string.Empty;
			
			exp = "カップルではありません";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain( exp );
			
			// For code 1, confirming closes the dialog and loads MainFarm for the current user's
			// own farm.
			onMouse.onUpAsButton = (g) =>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				//ダイアログを閉じる
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setSelectUserId (uData.m_user.id );
				gData.setSelectFarmType( FarmType.Own );
				CommonFunc.Instance().changeScene( "MainFarm", true, true );
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouse );
			
			AppManager.GetAppManager().errorWnd.Rise(10f);
			
		}else{
			
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;			//ゲーム開始ボタン
			onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string exp = string.Empty;
			
			// Codes 3, 8 and 9 get specific messages; any other code gets a generic couple-chat
			// error.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ) {
				
			case 3:
				exp = "対象のログが見つかりません";
				break;
				
			case 8:
				exp = "すでに削除されたログです";
				break;
				
			case 9:
				exp = "削除することができないログです";
				break;
				
			default:
				exp = "カップルチャットエラーが発生しました";
				break;
				
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain( exp );
			
			onMouse.onUpAsButton = (g) =>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				//ダイアログを閉じる
				AppManager.GetAppManager().errorWnd.Hide();
				
				// Starts this window's slide-down before reloading the Living scene.
				Hide();
				CommonFunc.Instance().changeScene( "Living", true, true );
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouse );
			AppManager.GetAppManager().errorWnd.Rise(10f);
			
		}
	}
}
