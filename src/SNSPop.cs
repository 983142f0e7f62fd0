using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slide-in popup that offers to share a message on social networks. Each setActive(true) builds a
/// new GUI tree and setActive(false) destroys it. Rise and Hide start a vertical slide that Update
/// moves forward one step per frame.
/// </summary>
public class SNSPop : MonoBehaviour
{        
	/// <summary>
	/// Width and height start as fractions of the screen, and Init turns them into screen units. A
	/// 1000-wide screen gives 475.35; a second Init call would multiply again.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	public bool initCreateFlag = true;
    public GameObject nullpopBG;
    /// <summary>
    /// Filled by setNinePlanePopWindow in InitView with the pieces of the popup background.
    /// </summary>
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;


    public GameObject GUI {get; private set;}
    public GameObject title {get; private set;}
    public GameObject btnBG{get; private set;}
    public GameObject twitterBtn {get; private set;}
    public GameObject facebookBtn {get; private set;}
    public GameObject lineBtn {get; private set;}
    public GameObject endBtn {get; private set;}
	public GameObject explainText {get; private set;}
    public GameObject explainText1 {get; private set;}

    /// <summary>
    /// Horizontal button positions as fractions of the popup width. Indices 0 to 2 form a
    /// three-button layout, and 3 and 4 a two-button layout.
    /// </summary>
    private float[] posXs = new float[5]{ 0.25f, 0.5f, 0.75f, 0.35f, 0.65f };

    /// <summary>
    /// isAnime, dirAnime and moveY are the slide state that Update reads. dirAnime 1 slides up into
    /// place, -1 slides back down, and moveY is the distance moved each frame.
    /// </summary>
    public bool isAnime { get; private set;}
    public int dirAnime { get; private set; }
    public float moveY {get; private set;}
    public float consMoveY;
    /// <summary>
    /// GUI offset that starts the slide below the screen; computed at the end of InitView.
    /// </summary>
    public float initPosY {get; private set;}

    public GameObject CurtainDefault3D {get; private set;}
    
    public string[] textureImagePaths;
    public Texture2D[] texBase;

    /// <summary>
    /// Atlas built in InitView from all texBase images; the elements' material draws from it.
    /// </summary>
    public Texture2D texMain;

    /// <summary>
    /// One UV rect per texBase entry, in the same order as textureImagePaths.
    /// </summary>
    public Rect[] rectUVs;

    public Material baseMaterial;
    public Material baseTextMaterial;

    /// <summary>
    /// Text that setInfo stores and OnSNS posts, with a suffix appended per network.
    /// </summary>
    public string sendMessage;

    static GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton hw;

    /// <summary>
    /// Builds a new, inactive popup. setActive(true) must run before Rise, Hide, setInfo or
    /// ChangeEndBtnFunc, because it creates the GUI objects they use.
    /// </summary>
    public static SNSPop Instantiate()
    {
        GameObject g = new GameObject("SNSPop");
        g.AddComponent<SNSPop>();
        
        g.GetComponent<SNSPop>().Init();

        return g.GetComponent<SNSPop>();
    }
    /// <summary>
    /// Sets the base slide step and converts the popup size to screen units. The object is left
    /// inactive, so no view exists yet.
    /// </summary>
    public void Init(){
        consMoveY = 100.0f;
        popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
        AppGameData gameData = AppFunc.Instance().getGameData();

        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Frees the generated textures and materials, then runs the same teardown as setActive(false),
    /// which also shows the short menu again.
    /// </summary>
    public void OnDestroy(){
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        setActive(false);
    }
    /// <summary>
    /// true builds a fresh view and hides the short menu; false destroys the generated objects and
    /// shows the short menu again. Each true call creates a new GUI tree, and the fields then point
    /// to the newest one.
    /// </summary>
    public void setActive(bool isActive){
        this.gameObject.SetActive(isActive);

        if( !isActive )
        {   
            
            Destroy(this.texMain);
            Destroy(this.baseMaterial);
            Destroy(this.baseTextMaterial);
            Destroy(this.parentPopBG);

            Destroy(this.matPopBG);

            Destroy(this.GUI);
            Destroy(this.CurtainDefault3D);
            
            

            // Looked up by name; if no such object exists, the short menu is left as it is.
            GameObject sMainObj = GameObject.Find("ShortMenuMain");
            if( sMainObj != null )
            {
                sMainObj.GetComponent<ShortMenuMain>().shortMenuActive(true, false);
            }
        }
        else
        {
            // Building the view loads and packs textures, so unused assets are unloaded right
            // after.
            InitView();

            Resources.UnloadUnusedAssets();

            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            
            GameObject sMainObj = GameObject.Find("ShortMenuMain");
            if( sMainObj != null )
            {
                sMainObj.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
            }
        }
    }
    
    
    public void setVisible(){
        this.gameObject.SetActive(false);
    }



	
    /// <summary>
    /// Packs every image into one atlas, then builds the nine-slice background, a hidden
    /// placeholder, a full-screen curtain, the title, text, SNS buttons and end button. Last it
    /// computes the off-screen start. Each element is placed from the background's center.
    /// </summary>
    public void InitView()
	{
        AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> OnMouseTextFunc;
        OnMouseTextFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnMouseFunc;
        OnMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 visibility = new Vector3(0.0f, 0.0f, 0.0f);    

        GUI = new GameObject("GUI");

        GUI.transform.parent = this.transform ;

        parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		sendMessage = string.Empty;

		this.initCreateFlag = false;

	    // 文字画像のファイル名
		this.textureImagePaths = new string[] {          
                                                "Image/null",
			                                    "Image/black_alpha",
                                                "Image/GUI/Button/button_252",	// SNSボタン
                                                "Image/GUI/Button/button_253",	// SNSボタン
                                                "Image/GUI/Button/button_254",	// SNSボタン
                                                "Image/GUI/Button/button_193_0",// 屋台終了ボタン
			                                    "Image/GUI/Button/button_193_1",// 屋台終了ボタン
                                                "Image/GUI/Parts/parts_122",     // タイトルパーツ
                                                "Image/GUI/Parts/parts_123"     // ボタンパーツ
	                                            };
		
		// The order of textureImagePaths fixes the atlas indices used below: 0 placeholder, 1
		// curtain, 2 to 4 SNS buttons, 5 and 6 the end button's two states, 7 title, 8 button
		// backdrop.
		this.texBase = new Texture2D[this.textureImagePaths.Length];
		for (int i = 0; i < this.textureImagePaths.Length; i++)
		{
		    this.texBase[i] = (Texture2D)Resources.Load(this.textureImagePaths[i]);
		}

		this.texMain = new Texture2D(0, 0);
		// PackTextures packs with 1 pixel of padding into an atlas of at most 4096 pixels per
		// side. It returns one UV rect per source texture, in the same order.
		this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096);

		this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		this.baseMaterial.mainTexture = this.texMain;
        this.baseMaterial.color = new UnityEngine.Color( 1.0f, 1.0f, 1.0f, 1.0f );

		// ベース画像は不要なので初期化
		for ( int i = 0 ; i < this.textureImagePaths.Length ; i++ )
		{
			// Once packing is done only the atlas is needed, so the source references are dropped
			// before the forced collection.
			this.texBase[i] = null ;
		}

		GC.Collect();


        AppTextureData textureData = AppFunc.Instance().getTextureData();

        this.matPopBG = CommonFunc.Instance().createMaterial();
        
        // Builds the popup frame at the computed size into popBGs under parentPopBG, with its own
        // material held in matPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"],
                                                    textureData.popTexture["window_008"],
                                                    this.popBGWidth,
                                                    this.popBGHeight,
                                                    10,
                                                    1.0f,
                                                    this.popBGs,
                                                    textureData.popRcUvs["window_008"],
                                                    this.parentPopBG,
                                                    gameData.m_ScaleGUI,
                                                    this.matPopBG,
                                                    FilterMode.Bilinear,
                                                    false,
                                                    OnMouseFunc
                                                    );

        // Screen-relative 0.5, 0.5 centers the popup, and every later element starts from this
        // position.
        this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3( 0.5f, 0.5f, -5.0f ));


        //ダミーのポップアップ
        Rect[] rectArray = new Rect[1] ;
        // A new int array holds zero, so this query selects atlas entry 0, the placeholder image.
        int[] queryArray = new int[1] ;
        
        rectArray = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, queryArray);
        
        this.nullpopBG = GUI3DTextureBase.Instantiate( 0, new Vector3(0.0f, 0.0f, -5.0f), rectArray, this.textureImagePaths[queryArray[0]],this.baseMaterial, 
													    gameData.m_ScaleGUI, OnMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1 ) ;

        this.nullpopBG.transform.parent = GUI.transform ;    

        // From here on, elements are built with the material the placeholder's renderer holds, not
        // the one created above.
        this.baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;										
        this.nullpopBG.SetActive( false ) ;

        rectArray = new Rect[1] ;
        queryArray = new int[1]{1} ;
        
        rectArray = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, queryArray);
        this.CurtainDefault3D = GUI3DTextureBase.Instantiate( 0, new Vector3(0.0f, 0.0f, 0.0f), rectArray, this.textureImagePaths[queryArray[0]],this.baseMaterial, 
													    gameData.m_ScaleGUI, OnMouseFunc, GUIDefine.GUIAnchor.MiddleCenter, false, -1 ) ;
        // Moved a tiny amount off the popup's depth so the curtain and the popup never share the
        // same z.
        this.CurtainDefault3D.transform.Translate(0.0f, 0.0f, this.parentPopBG.transform.position.z + 0.00001f);
        this.CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        this.CurtainDefault3D.layer = 10;
		// Parented to this object rather than to GUI, so the curtain keeps covering the screen
		// while GUI slides.
		this.CurtainDefault3D.transform.parent = this.transform;

		this.CurtainDefault3D.SetActive(false);

        rectArray = new Rect[1] ;
		queryArray = new int[1]{7} ;
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, queryArray);
        this.title = GUI3DTextureBase.Instantiate( 0, visibility, rectArray, this.textureImagePaths[queryArray[0]], this.baseMaterial, 
													gameData.m_ScaleGUI, OnMouseFunc, GUIDefine.GUIAnchor.MiddleCenter ) ;
		this.title.transform.position = this.parentPopBG.transform.position;
		// Moves from the popup center to its lower-left corner, slightly off its depth. The next
		// Translate then uses fractions of the size: 0.5 across and 0.90 up puts the title
		// centered near the top. With a width of 475.35, x goes -237.675 and then +237.675, back
		// to the center line.
		this.title.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

        float posX = popBGWidth * 0.5f;
        float posY = popBGHeight * 0.90f;
        this.title.transform.Translate(new Vector3(posX, posY, 0.0f ) ) ;
        this.title.transform.parent = GUI.transform;
        this.title.layer = 10;

		rectArray = new Rect[1] ;
		queryArray = new int[1]{8} ;
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, queryArray);
        this.btnBG = GUI3DTextureBase.Instantiate( 0, visibility, rectArray, this.textureImagePaths[queryArray[0]], this.baseMaterial, 
													gameData.m_ScaleGUI, OnMouseFunc, GUIDefine.GUIAnchor.MiddleCenter ) ;
		this.btnBG.transform.position = this.parentPopBG.transform.position;
		// Same corner-then-fraction placement; 0.35 up matches the row where the SNS buttons go.
		this.btnBG.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

        posX = popBGWidth * 0.5f;
        posY = popBGHeight * 0.35f;
        this.btnBG.transform.Translate(new Vector3(posX, posY, 0.0f ) ) ;
        this.btnBG.transform.parent = GUI.transform;
        this.btnBG.layer = 10;


        string text = string.Empty;
		// Text starts empty; setInfo fills it in later.
		this.explainText = GUI3DTextBase.Instantiate( 0, text, visibility, TextAnchor.UpperCenter, TextAlignment.Center, 52, Color.black, OnMouseTextFunc, this.baseTextMaterial ) ;
        this.explainText.transform.position = this.parentPopBG.transform.position;

        this.explainText.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

        posX = popBGWidth * 0.5f;
        posY = popBGHeight * 0.75f;
        this.explainText.transform.Translate(new Vector3(posX, posY, 0.0f ) ) ;
        this.explainText.transform.parent = GUI.transform;
		// Collider turned off so the text takes no taps.
		this.explainText.GetComponent<MeshCollider>().enabled = false ;
        this.explainText.layer = 10;

        text = string.Empty;
		this.explainText1 = GUI3DTextBase.Instantiate( 0, text, visibility, TextAnchor.UpperCenter, TextAlignment.Center, 56, Color.black, OnMouseTextFunc, this.baseTextMaterial ) ;
		this.explainText1.transform.position = this.parentPopBG.transform.position;
		this.explainText1.transform.position = this.parentPopBG.transform.position;
		this.explainText1.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

        posX = popBGWidth * 0.5f;
        posY = popBGHeight * 0.40f;
        this.explainText1.transform.Translate(new Vector3(posX, posY, 0.0f ) ) ;
        this.explainText1.transform.parent = GUI.transform;
	    // The second text line is created hidden and with its collider off.
	    this.explainText1.SetActive(false);
		this.explainText1.GetComponent<MeshCollider>().enabled = false ;
        this.explainText1.layer = 10;

		float twitterPosX = posXs[0];
		float fbPosX = posXs[1];
		float linePosX = posXs[2];
		bool fbFlg = true;

		// facebookは使わないのでtwitterとlineを左右に配置
		twitterPosX = posXs[3];
		linePosX = posXs[4];
		fbFlg = false;

		// Press, release and leave swap the button image, and a completed tap calls OnSNS. These
		// handlers are set just before the SNS buttons are created.
		OnMouseFunc.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnBtnDown);
		OnMouseFunc.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnBtnUp);
		OnMouseFunc.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(this.OnBtnExit);
		OnMouseFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnSNS);

        rectArray = new Rect[1] ;
		queryArray = new int[1]{2} ;
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, queryArray);
        // The first argument is 0, 1 and 2 for Twitter, Facebook and LINE, matching the ids OnSNS
        // branches on.
        this.twitterBtn = GUI3DTextureBase.Instantiate( 0, visibility, rectArray, this.textureImagePaths[queryArray[0]], this.baseMaterial, 
													    gameData.m_ScaleGUI, OnMouseFunc, GUIDefine.GUIAnchor.MiddleCenter ) ;
        // The button takes the backdrop's depth, so the Translate below places it just off the
        // backdrop.
        this.twitterBtn.transform.position = new Vector3(this.parentPopBG.transform.position.x, this.parentPopBG.transform.position.y, this.btnBG.transform.position.z);
        this.twitterBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

        this.twitterBtn.transform.localScale = new Vector3( twitterBtn.transform.localScale.x * 1.0f, twitterBtn.transform.localScale.y * 1.0f, twitterBtn.transform.localScale.z  ) ;

        posX = popBGWidth * twitterPosX;
        posY =  popBGHeight * 0.35f;
        this.twitterBtn.transform.Translate(new Vector3(posX, posY, 0.0f ) ) ;
        this.twitterBtn.transform.parent = GUI.transform;
        this.twitterBtn.layer = 10;

		rectArray = new Rect[1] ;
		queryArray = new int[1]{3} ;
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, queryArray);
        this.facebookBtn = GUI3DTextureBase.Instantiate( 1, visibility, rectArray, this.textureImagePaths[queryArray[0]], this.baseMaterial, 
													    gameData.m_ScaleGUI, OnMouseFunc, GUIDefine.GUIAnchor.MiddleCenter ) ;

        this.facebookBtn.transform.position = new Vector3(this.parentPopBG.transform.position.x, this.parentPopBG.transform.position.y, this.btnBG.transform.position.z);
        this.facebookBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

        this.facebookBtn.transform.localScale = new Vector3( facebookBtn.transform.localScale.x * 1.0f, facebookBtn.transform.localScale.y * 1.0f, facebookBtn.transform.localScale.z  ) ;

        posX = popBGWidth * fbPosX;
        posY = popBGHeight *0.35f;
        this.facebookBtn.transform.Translate(new Vector3(posX, posY, 0.0f ) ) ;
        this.facebookBtn.transform.parent = GUI.transform;
        this.facebookBtn.layer = 10;
        this.facebookBtn.SetActive(fbFlg);

		rectArray = new Rect[1] ;
		queryArray = new int[1]{4} ;
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, queryArray);
        this.lineBtn = GUI3DTextureBase.Instantiate( 2, visibility, rectArray, this.textureImagePaths[queryArray[0]], this.baseMaterial, 
													    gameData.m_ScaleGUI, OnMouseFunc, GUIDefine.GUIAnchor.MiddleCenter ) ;
        this.lineBtn.transform.position = new Vector3(this.parentPopBG.transform.position.x, this.parentPopBG.transform.position.y, this.btnBG.transform.position.z);
        this.lineBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

        this.lineBtn.transform.localScale = new Vector3( lineBtn.transform.localScale.x * 1.0f, lineBtn.transform.localScale.y * 1.0f, lineBtn.transform.localScale.z  ) ;

        posX = popBGWidth * linePosX;
        posY = popBGHeight * 0.35f;

        this.lineBtn.transform.Translate(new Vector3(posX, posY, 0.0f ) ) ;
        this.lineBtn.transform.parent = GUI.transform;
        this.lineBtn.layer = 10;
		
		// The tap handler is cleared before the end button, so that button keeps the
		// image-swapping handlers but gets no SNS action; ChangeEndBtnFunc supplies its action.
		OnMouseFunc.onUpAsButton = null;

		rectArray = new Rect[2] ;
        // Two rects give the end button a normal and a pressed image, which ChangeTexture(0) and
        // ChangeTexture(1) switch between.
        queryArray = new int[2]{5, 6} ;
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, queryArray);
	
        this.endBtn = GUI3DTextureBase.Instantiate( 0, visibility, rectArray, this.textureImagePaths[queryArray[0]], this.baseMaterial, 
													gameData.m_ScaleGUI, OnMouseFunc, GUIDefine.GUIAnchor.MiddleCenter,false,-1) ;
        this.endBtn.transform.position = this.parentPopBG.transform.position;
        this.endBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
        posX = popBGWidth * 0.5f;
        posY = popBGHeight * 0.13f;
        this.endBtn.transform.Translate(new Vector3(posX, posY, -0.0001f ) ) ;
        this.endBtn.transform.parent = GUI.transform;
        this.endBtn.layer = 10; 	
		
		OnMouseFunc.onDown = null;
		OnMouseFunc.onUp = null;
		OnMouseFunc.onExit = null;
		OnMouseFunc.onUpAsButton = null;
		
		// For example, a popup height of 873 and a screen height of 1136 give -1004.5, which moves
		// the centered popup's top edge down to the bottom of the screen.
		this.initPosY = -(popBGHeight + gameData.m_screen_height)/2;
    }

    /// <summary>
    /// Only valid after setActive(true), because explainText is created by InitView.
    /// </summary>
    public void setInfo(string text, string sendMessage)
    {
        this.explainText.GetComponent<GUI3DTextBase>().ChangeText(text);

        this.sendMessage = sendMessage;

    }

    /// <summary>
    /// Plays a tap sound, resets the button image and posts sendMessage to the network that matches
    /// the button id. Any other id shows the shared error window, whose yes button closes it.
    /// </summary>
    public void OnSNS(GUI3DTextureBase gui)
	{
        SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog("OnSNS");

		bool flag = false;
        // Id 0 posts with a hash-tagged suffix; ids 1 and 2 append the plain word instead.
        if (gui.id == 0 )
        {
			CommonFunc.Instance().debugLog("twitter");
			flag = true;
			SNSLink.postTwitter(this.sendMessage + " #農園婚活" );
        }
        else if (gui.id == 1 )
        {
			CommonFunc.Instance().debugLog("facebook");
			flag = true;
			SNSLink.postFacebook(this.sendMessage + " 農園婚活" );
        }
        else if (gui.id == 2 )
        {
			flag = true;
			CommonFunc.Instance().debugLog("line");
			SNSLink.postLine(this.sendMessage + " 農園婚活" );
        }
		
		if( !flag )
		{
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnMouseTextFunc;
		    OnMouseTextFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string mes = string.Empty;
			// The message on the iPhone player differs from the one on other platforms.
			if( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				mes = "OSが古いため\nSNSと連携できません";
			}
			else
			{
				mes = "SNSを使うことはできません";
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(mes);

			OnMouseTextFunc.onUpAsButton = (g) => 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE( "back" );
				AppManager.GetAppManager().errorWnd.Hide(); 
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(OnMouseTextFunc);
			AppManager.GetAppManager().errorWnd.Rise();
		}
	}

    /// <summary>
    /// Replaces the end button's handlers. endBtn must already exist, so call this after
    /// setActive(true).
    /// </summary>
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        this.endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    /// <summary>
    /// Handlers pick images by state: 1 is pressed, 0 is normal. Releasing and leaving the button
    /// both restore the normal image.
    /// </summary>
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
    /// Needs GUI to sit at the origin. It shows the curtain, shifts GUI down by initPosY and starts
    /// the upward slide at consMoveY per frame.
    /// </summary>
    public void Rise(){
        CurtainDefault3D.SetActive(true);
        SetInitPosition();
        this.gameObject.SetActive(true);
        this.dirAnime = 1;
        this.isAnime = true;
        this.moveY = consMoveY;

        AppManager.GetAppManager().loadMaskActive(false);
    }
    /// <summary>
    /// After this, Update moves GUI down each frame until it reaches initPosY, then deactivates the
    /// popup.
    /// </summary>
    public void Hide()
    {
            // Flips the direction. The step value was already set negative when the rise
            // finished; a rise cut short still has a positive step, so it is set here.
            if( this.moveY > 0.0f )
            {
                this.moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
            }
            this.dirAnime = -1;
            this.isAnime = true;
    }

    /// <summary>
    /// This is a relative move, so it lands off screen only when GUI starts at the origin, which
    /// Update restores after each hide.
    /// </summary>
    public void SetInitPosition(){
        GUI.transform.Translate(0.0f, this.initPosY, 0.0f);
    }

    /// <summary>
    /// Steps are per frame and not scaled by frame time, so slide speed follows the frame rate.
    /// </summary>
    void Update()
    {
        if( this.isAnime )
        {
            AppGameData gameData = AppFunc.Instance().getGameData();

            GUI.transform.Translate(0.0f, moveY, 0.0f);

            switch( this.dirAnime )
            {
                case 1:     // 表示中
                {
                    if( moveY > 0.0f )
                    {
                        // With initPosY -1004.5 and a step of 100, y is -4.5 after 10 frames and
                        // 95.5 after 11. At that point GUI snaps to the origin and the step is
                        // stored as negative for the next Hide.
                        if( this.GUI.transform.position.y > 0.0f )
                        {
                            this.GUI.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
                            this.moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
                            this.isAnime = false;//moveしながら下の操作をしてしまうため二回で位置がずれることがある
                        }
                    }
                    break;
                }
                case -1:     // 収納中
                {
                    // Once GUI is at or below the start offset, the slide ends. The indicator is
                    // hidden, the step is set positive again and the popup is deactivated. GUI
                    // goes back to the origin so the next Rise starts from zero.
                    if( this.GUI.transform.position.y <= this.initPosY )
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

                        this.moveY = consMoveY * gameData.m_screenGUIRect.height;
                        this.isAnime = false;
                        this.gameObject.SetActive(false);

                        this.GUI.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
                    }
                    break;
                }
            }
                
        }   
    }
}
