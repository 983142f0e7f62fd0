/*
 * Builds, animates and tears down a popup panel that lets the player refill HP (the ap fields of
 * the user data) by spending diamonds, by using a recovery item, or by going to the diamond shop.
 * Instantiate attaches the component, and Init scales the popup size to the screen and leaves the
 * object inactive. setActive(true) then builds every widget through InitView, and setActive(false)
 * destroys those widgets along with the packed texture and materials. Rise and Hide start a
 * vertical slide that Update advances by moveY each frame, and a finished hide calls
 * setActive(false) itself. The panel shows two screens in turn, GUIFirst for the choices and
 * GUISecond for the diamond confirmation, and OnYes sends a server request whose reply is handled
 * in getRequestGoldRecover.
 */
using UnityEngine;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Short menu ap recover.
/// </summary>
public class ShortMenuApRecover : MonoBehaviour {

    /// <summary>
    /// Both start as fractions of the screen, and Init multiplies them into screen units. Each
    /// further Init call on the same instance would multiply them again.
    /// </summary>
    public float popBGWidth = 0.38615f;
    public float popBGHeight = 0.83541f;

    /// <summary>
    /// Hidden widget drawn with texture index 0. Its renderer's shared material becomes
    /// baseMaterial for every later texture widget.
    /// </summary>
    public GameObject nullpopBG;
    /// <summary>
    /// Handed to setNinePlanePopWindow together with parentPopBG when the window frame is built.
    /// </summary>
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG; 

    /// <summary>
    /// Per-frame rise step, set to 100 in Init. Hide and Update derive the falling step from it.
    /// </summary>
    public float consMoveY;

    public bool initCreateFlag = true;
    /// <summary>
    /// An index into this array is also an index into rectUVs, because PackTextures returns its
    /// rects in input order. The rectid arrays in InitView depend on that match.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rectangle of each source texture inside texMain, one entry per path.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    /// <summary>
    /// Gets the parent.
    /// </summary>
    /// <value>
    /// The parent.
    /// </value>
    public ShortMenuMain parentBase { get; private set; }

    /// <summary>
    /// Gets the GUI parent.
    /// </summary>
    /// <value>
    /// The GUI.
    /// </value>
    public GameObject GUI { get; private set; }

    /// <summary>
    /// Gets the GUI first.
    /// </summary>
    /// <value>
    /// The GUI first.
    /// </value>
    public GameObject GUIFirst { get; private set; }
    
    /// <summary>
    /// Gets the GUI second.
    /// </summary>
    /// <value>
    /// The GUI second.
    /// </value>
    public GameObject GUISecond { get; private set; }
    /// <summary>
    /// apStateText is parented to GUI rather than GUIFirst, so it stays visible on both screens.
    /// </summary>
    public GameObject apStateText { get; private set; }
    public GameObject endBtn { get; private set; }

    public GameObject apAllRecverText { get; private set; }

    public GameObject goldText { get; private set; }
    public GameObject itemText { get; private set; }
    public GameObject shopText { get; private set; }

    public GameObject goldBtn { get; private set; }
    public GameObject itemBtn { get; private set; }
    public GameObject shopBtn { get; private set; }

    public GameObject grid { get; private set; }

    public GameObject apStateAfterText { get; private set; }
    public GameObject explainText0 { get; private set; }
    public GameObject explainText1 { get; private set; }

    public GameObject yesBtn { get; private set; }
    public GameObject noBtn { get; private set; }


    /// <summary>
    /// The anime. アニメーションチェック.
    /// </summary>
    public bool isAnime { get; private set; }
    /// <summary>
    /// 1 while rising and -1 while hiding. Update switches on this value.
    /// </summary>
    public int dirAnime { get; private set; }    
    /// <summary>
    /// Added to the y position each frame, with no frame-time scaling. It is positive for a rise
    /// and negative for a hide.
    /// </summary>
    public float moveY { get; private set; }
    /// <summary>
    /// Off-screen start and end height of the slide, computed at the end of InitView.
    /// </summary>
    public float initPosY { get; private set; }

    /// <summary>
    /// Instantiate the specified parent.
    /// </summary>
    /// <param name='parent'>
    /// Parent.
    /// </param>
    public static ShortMenuApRecover Instantiate(ShortMenuMain parent)
    {
        GameObject gameObject = new GameObject( "ShortMenuApRecover" );
        // The panel lives under the ShortMenuMain object, which Init also stores as parentBase.
        gameObject.transform.parent = parent.transform;
        gameObject.AddComponent<ShortMenuApRecover>();
        // Init runs before the component is returned, so the caller gets an inactive panel with
        // its size already scaled.
        gameObject.GetComponent<ShortMenuApRecover>().Init( parent );

        return gameObject.GetComponent<ShortMenuApRecover>();
    }

    /// <summary>
    /// Init with the specified parent.
    /// 親登録.
    /// </summary>
    /// <param name='parent'>
    /// Parent.
    /// </param>
    public void Init( ShortMenuMain parent )
    {
        this.parentBase = parent;
        // Rise uses this as the starting step, and Hide and Update multiply it into the falling
        // step.
        this.consMoveY = 100;

        // Example: with a screen rect 640 wide, 0.38615 becomes about 247.1.
        this.popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        this.popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        this.popBGs = new List<GameObject>(); 

        AppGameData gameData = AppFunc.Instance().getGameData();

        // Nothing is built yet; the widgets only appear when setActive(true) calls InitView.
        this.gameObject.SetActive( false );
    }
    
    /// <summary>
    /// Releases the packed texture and materials, then lets setActive(false) remove the widget tree
    /// as well.
    /// </summary>
    public void OnDestroy()
    {
        GameObject.Destroy( this.texMain );
        GameObject.Destroy( this.baseMaterial );
        GameObject.Destroy( this.baseTextMaterial );
        this.setActive(false);
    }

    /// <summary>
    /// Sets the active.
    /// アクティブ化.
    /// </summary>
    /// <param name='isActive'>
    /// Is active.
    /// </param>
    public void setActive( bool isActive )
    {
        // The object is switched first. For true, this means InitView builds onto an active
        // object.
        this.gameObject.SetActive( isActive );

        // Deactivation destroys the atlas, both materials, each screen root, the window frame and
        // the GUI root, so the next activation rebuilds everything.
        if( isActive == false )
        {
            GameObject.Destroy( this.texMain );
            GameObject.Destroy( this.baseMaterial );
            GameObject.Destroy( this.baseTextMaterial );
            
            GameObject.Destroy( this.GUISecond );
            GameObject.Destroy( this.GUIFirst );
            GameObject.Destroy( this.parentPopBG );

            GameObject.Destroy( this.matPopBG );

            GameObject.Destroy( this.GUI );
        }
        else
        {
            // InitView creates new objects and overwrites the fields each time. Without a
            // setActive(false) in between, the earlier set would stay in the scene unreferenced.
            this.InitView();
            // Runs after InitView has cleared texBase, so the source textures loaded for packing
            // are no longer referenced from here.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
        }
    }
    
    /// <summary>
    /// Inits the view.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
        // Shared handler holders. Their fields are reassigned between widget creations below to
        // give each button its own handlers.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> functionText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> functionTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 pos = new Vector3( 0.0f, 0.0f, 0.0f );

        this.GUI = new GameObject( "GUI" );
        this.GUI.transform.parent = this.gameObject.transform;
        
        this.GUIFirst = new GameObject( "GUIFirst" );
        this.GUIFirst.transform.parent = this.GUI.transform;

        this.GUISecond = new GameObject( "GUISecond" );
        this.GUISecond.transform.parent = this.GUI.transform;
        
        this.parentPopBG = new GameObject( "parentPopBG" );
        this.parentPopBG.transform.parent = this.GUI.transform;
        
        this.initCreateFlag = false;
        // Index 0 is the blank image and 13 is the grid frame. Pairs 1–2, 3–4, 5–6, 7–8, 9–10 and
        // 11–12 are the normal and pressed frames of the end, diamond, item, shop, yes and no
        // buttons.
        this.textureImagePaths = new string[]
        {
            "Image/null", //0
            "Image/GUI/Button/button_193_0",
            "Image/GUI/Button/button_193_1",
            "Image/GUI/Button/button_159_0",
            "Image/GUI/Button/button_159_1",
            "Image/GUI/Button/button_159_0",
            "Image/GUI/Button/button_159_1",
            "Image/GUI/Button/button_159_0",
            "Image/GUI/Button/button_159_1", //8
            "Image/GUI/Button/button_022_0",
            "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_023_0",
            "Image/GUI/Button/button_023_1",
            "Image/GUI/Parts/parts_073",
        };

        // One slot per path, filled from Resources and then packed into a single atlas.
        this.texBase = new Texture2D[this.textureImagePaths.Length];

        for (var i = 0; i < this.textureImagePaths.Length; i++)
        {
            this.texBase[i] = (Texture2D)Resources.Load( this.textureImagePaths[i] );
        }
        
        this.texMain = new Texture2D( 0, 0 );
        // PackTextures grows the 0×0 texture to fit all sources, with 1 pixel of padding and at
        // most 4096 pixels on a side. It returns one UV rect per source in order.
        this.rectUVs = this.texMain.PackTextures( this.texBase, 1, 4096, false );

        this.baseMaterial = new Material( Shader.Find ("Custom/DiffuseZ") );
        this.baseMaterial.mainTexture = this.texMain;
        this.baseMaterial.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

        for (var i = 0; i < this.textureImagePaths.Length; i++)
        {
            // Only the atlas is kept. Dropping these references lets the GC.Collect call and the
            // later UnloadUnusedAssets release the sources.
            this.texBase[i] = null; //テクスチャは直接参照を切る
        }
        
        System.GC.Collect();

        AppTextureData textureData = AppFunc.Instance().getTextureData();

        this.matPopBG = CommonFunc.Instance().createMaterial( 1.0f );
        // Builds the nine-slice window frame from the "window_032" pop texture at the scaled popup
        // size under parentPopBG, with its own material matPopBG.
        CommonFunc.Instance().setNinePlanePopWindow( textureData.popPath[ "window_032"], textureData.popTexture[ "window_032"], this.popBGWidth, this.popBGHeight, 
                                               15, 1.0f, this.popBGs, textureData.popRcUvs[ "window_032"], parentPopBG, gameData.m_ScaleGUI, this.matPopBG,
                                               FilterMode.Bilinear, true, functionTexture );	
        // Centres the frame on screen at depth 5. Every other widget is placed relative to this
        // position or to the grid.
        this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, 5.0f ));

        
        Rect[] rectcu;
        // A fresh int[1] holds 0, so the blank "Image/null" slice is selected.
        int[] rectid = new int[1];
        rectcu = new Rect[1];
        rectcu = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectid);
        
        this.nullpopBG = GUI3DTextureBase.Instantiate( 0, new Vector3( 0, 0, 5.0f ), rectcu, this.textureImagePaths[ rectid[0] ], this.baseMaterial,
                                                        gameData.m_ScaleGUI, functionTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
        this.nullpopBG.transform.parent = this.GUI.transform;
        // From here on, baseMaterial is the renderer's shared material, so the later widgets and
        // the destroy calls in setActive and OnDestroy use that material.
        this.baseMaterial = this.nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        this.nullpopBG.SetActive( false );
        
        rectcu = new Rect[1];
        // Index 13 is the grid frame that the first screen's rows are laid out on.
        rectid = new int[]{ 13 };
        rectcu = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectid);
        
        this.grid = GUI3DTextureBase.Instantiate( 0, pos, rectcu, this.textureImagePaths[ rectid[0] ], this.baseMaterial,
                                                  gameData.m_ScaleGUI, functionTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
        this.grid.transform.position = this.parentPopBG.transform.position;
        // Moves the grid up by H/2 − g/2 − 0.05H, which puts its top edge 5% of the popup height
        // below the popup's top. Example: H=800 and g=300 give a move of 210, so the top edge
        // lands at 360 = 400 − 40.
        this.grid.transform.Translate( new Vector3( 0, this.popBGHeight / 2 - this.grid.transform.localScale.y / 2 - this.popBGHeight * 0.05f, -0.00005f ) );
        // Every widget is put on layer 15.
        this.grid.layer = 15;
        this.grid.transform.parent = this.GUIFirst.transform;
        

        int baseTextSize = 54;
        pos = new Vector3( 0, 0, 0 );
        // Example: ap 30 with apMax 50 gives "HP 30/50".
        string text = "HP " + userData.m_user.ap.ToString() + "/" + userData.m_user.apMax.ToString();
        this.apStateText = GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, baseTextSize, Color.black, functionText, null );
        this.apStateText.transform.position = this.grid.transform.position;
        // Each grid-relative item is first moved to the grid's lower-left corner and then by
        // fractions of the grid size. Here 0.5 across and 0.94 up places the text centred near the
        // top.
        this.apStateText.transform.Translate( new Vector3( -this.grid.transform.localScale.x / 2, -this.grid.transform.localScale.y / 2, -0.0001f ) );
        float transX = this.grid.transform.localScale.x * 0.5f;
        float transY = this.grid.transform.localScale.y * 0.94f; 
        this.apStateText.transform.Translate( new Vector3( transX, transY, 0 ) );
        this.apStateText.layer = 15;
        this.apStateText.transform.parent = this.GUI.transform;
        
        // This text is created with a null material, and the material it ends up with is reused by
        // every later text.
        this.baseTextMaterial = this.apStateText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        
        System.DateTime day = System.DateTime.Now;
        // The deficit is used directly as minutes. Example: ap 30 and apMax 50 add 20 minutes, so
        // 14:50 now shows 15時10分. Month, day, hour and minute are zero-padded to two digits.
        int recoverTime = userData.m_user.apMax - userData.m_user.ap;
        System.DateTime recoverTimeAll = day.AddMinutes( recoverTime );
        // A deficit of zero, or a negative one when ap exceeds apMax, shows the full-HP message
        // instead of a time.
        if( recoverTime > 0 )
        {
            text = "全回復時間 ";
            text += recoverTimeAll.Month.ToString( "d2" ) + "月";
            text += recoverTimeAll.Day.ToString( "d2" ) + "日";
            text += recoverTimeAll.Hour.ToString( "d2" ) + "時";
            text += recoverTimeAll.Minute.ToString( "d2" ) + "分";
        }
        else
        {
            text = "HP満タンです";
        }
        baseTextSize = 48;
        pos = new Vector3( 0, 0, 0 );
        this.apAllRecverText = GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, baseTextSize, Color.black, functionText, this.baseTextMaterial );
        this.apAllRecverText.transform.position = this.grid.transform.position;
        this.apAllRecverText.transform.Translate( new Vector3( -this.grid.transform.localScale.x / 2, -this.grid.transform.localScale.y / 2, -0.0001f ) );
        transX = this.grid.transform.localScale.x * 0.5f;
        transY = this.grid.transform.localScale.y * 0.8182f; 
        this.apAllRecverText.transform.Translate( new Vector3( transX, transY, 0 ) );
        this.apAllRecverText.layer = 15;
        this.apAllRecverText.transform.parent = this.GUIFirst.transform;
       

        baseTextSize = 46;
        pos = new Vector3( 0, 0, 0 );
        // The diamond cost comes from AppDefine.AP_RECOVER_PRICE. OnYes checks the same constant
        // before sending the request.
        text = AppDefine.AP_RECOVER_PRICE.ToString() + "ダイヤで全回復！";
        this.goldText = GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleLeft,  TextAlignment.Left, baseTextSize, Color.black, functionText, this.baseTextMaterial );
        this.goldText.transform.position = this.grid.transform.position;
        this.goldText.transform.Translate( new Vector3( -this.grid.transform.localScale.x / 2, -this.grid.transform.localScale.y / 2, -0.0001f ) );
        // Row labels sit 3.86% in from the grid's left edge, and their buttons sit at 83.97%. Each
        // row's label and button share the y fraction: 0.5801, 0.3701 and 0.127.
        transX = this.grid.transform.localScale.x * 0.0386f;
        transY = this.grid.transform.localScale.y * 0.5801f; 
        this.goldText.transform.Translate( new Vector3( transX, transY, 0 ) );
        this.goldText.layer = 15;
        this.goldText.transform.parent = this.GUIFirst.transform;


        baseTextSize = 46;
        pos = new Vector3( 0, 0, 0 );
        text = "回復アイテムを使う";
        this.itemText = GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleLeft,  TextAlignment.Left, baseTextSize, Color.black, functionText, this.baseTextMaterial );
        this.itemText.transform.position = this.grid.transform.position;
        this.itemText.transform.Translate( new Vector3( -this.grid.transform.localScale.x / 2, -this.grid.transform.localScale.y / 2, -0.0001f ) );
        transX = this.grid.transform.localScale.x * 0.0386f;
        transY = this.grid.transform.localScale.y * 0.3701f; 
        this.itemText.transform.Translate( new Vector3( transX, transY, 0 ) );
        this.itemText.layer = 15;
        this.itemText.transform.parent = this.GUIFirst.transform;
       

        baseTextSize = 46;
        pos = new Vector3( 0, 0, 0 );
        text = "ダイヤショップで\nダイヤを購入する";
        this.shopText = GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.MiddleLeft,  TextAlignment.Left, baseTextSize, Color.black, functionText, this.baseTextMaterial );
        this.shopText.transform.position = this.grid.transform.position;
        this.shopText.transform.Translate( new Vector3( -this.grid.transform.localScale.x / 2, -this.grid.transform.localScale.y / 2, -0.0001f ) );
        transX = this.grid.transform.localScale.x * 0.0386f;
        transY = this.grid.transform.localScale.y * 0.127f; 
        this.shopText.transform.Translate( new Vector3( transX, transY, 0 ) );
        this.shopText.layer = 15;
        this.shopText.transform.parent = this.GUIFirst.transform;


        // The same holder is used for every first-screen button. Down shows frame 1 and up or exit
        // shows frame 0, and onUpAsButton is set just before each Instantiate to pick that
        // button's action.
        functionTexture.onDown = this.OnBtnDown;
        functionTexture.onUp = this.OnBtnUp;
        functionTexture.onExit = this.OnBtnExit;


        functionTexture.onUpAsButton = this.OnGold;
        rectcu = new Rect[2];
        // Normal and pressed frames of the diamond button. ChangeTexture(0) and ChangeTexture(1)
        // switch between them.
        rectid = new int[]{ 3, 4 };
        rectcu = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectid);
        
        // pos is still the zero vector. The real position is set from the grid on the following
        // lines.
        this.goldBtn = GUI3DTextureBase.Instantiate( 0, pos, rectcu, this.textureImagePaths[ rectid[0] ], this.baseMaterial,
                                                  gameData.m_ScaleGUI, functionTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
        this.goldBtn.transform.position = this.grid.transform.position;
        this.goldBtn.transform.Translate( new Vector3( -this.grid.transform.localScale.x / 2, -this.grid.transform.localScale.y / 2, -0.0001f ) );
        transX = this.grid.transform.localScale.x * 0.8397f;
        transY = this.grid.transform.localScale.y * 0.5801f; 
        this.goldBtn.transform.Translate( new Vector3( transX, transY, 0 ) );
        this.goldBtn.layer = 15;
        this.goldBtn.transform.parent = this.GUIFirst.transform;


        functionTexture.onUpAsButton = this.OnItem;
        rectcu = new Rect[2];
        rectid = new int[]{ 5, 6 };
        rectcu = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectid);
        
        this.itemBtn = GUI3DTextureBase.Instantiate( 0, pos, rectcu, this.textureImagePaths[ rectid[0] ], this.baseMaterial,
                                                  gameData.m_ScaleGUI, functionTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
        this.itemBtn.transform.position = this.grid.transform.position;
        this.itemBtn.transform.Translate( new Vector3( -this.grid.transform.localScale.x / 2, -this.grid.transform.localScale.y / 2, -0.0001f ) );
        transX = this.grid.transform.localScale.x * 0.8397f;
        transY = this.grid.transform.localScale.y * 0.3701f; 
        this.itemBtn.transform.Translate( new Vector3( transX, transY, 0 ) );
        this.itemBtn.layer = 15;
        this.itemBtn.transform.parent = this.GUIFirst.transform;


        functionTexture.onUpAsButton = this.OnShop;
        rectcu = new Rect[2];
        rectid = new int[]{ 7, 8 };
        rectcu = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectid);
        
        this.shopBtn = GUI3DTextureBase.Instantiate( 0, pos, rectcu, this.textureImagePaths[ rectid[0] ], this.baseMaterial,
                                                  gameData.m_ScaleGUI, functionTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
        this.shopBtn.transform.position = this.grid.transform.position;
        this.shopBtn.transform.Translate( new Vector3( -this.grid.transform.localScale.x / 2, -this.grid.transform.localScale.y / 2, -0.0001f ) );
        transX = this.grid.transform.localScale.x * 0.8397f;
        transY = this.grid.transform.localScale.y * 0.127f; 
        this.shopBtn.transform.Translate( new Vector3( transX, transY, 0 ) );
        this.shopBtn.layer = 15;
        this.shopBtn.transform.parent = this.GUIFirst.transform;


        functionTexture.onUpAsButton = this.OnEnd;
        rectcu = new Rect[2];
        rectid = new int[]{ 1, 2 };
        rectcu = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectid);
        
        this.endBtn = GUI3DTextureBase.Instantiate( 0, pos, rectcu, this.textureImagePaths[ rectid[0] ], this.baseMaterial,
                                                  gameData.m_ScaleGUI, functionTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
        // The end button is placed against the popup rather than the grid, because it sits at the
        // bottom of the window.
        this.endBtn.transform.position = this.parentPopBG.transform.position;
        transX = 0.0f;
        // The vertical offset is 7.5/20 of popBGWidth. Example: a width of 247.1 gives about 92.7
        // below the centre.
        transY = -this.popBGWidth / 20 * 7.5f; 
        this.endBtn.transform.Translate( new Vector3( transX, transY, -0.0001f ) );
        this.endBtn.layer = 15;
        this.endBtn.transform.parent = this.GUIFirst.transform;

        // All handlers are cleared after the first screen's buttons and are set again before the
        // yes and no buttons.
        functionTexture.onDown = null;
        functionTexture.onUp = null;
        functionTexture.onExit = null;
        functionTexture.onUpAsButton = null;


        baseTextSize = 52;
        // Shows the value after a full refill, which is apMax on both sides. Example: "使用後 50/50".
        text = "使用後 " + userData.m_user.apMax.ToString() + "/" + userData.m_user.apMax.ToString();
        pos = new Vector3( 0, 0, 0 );
        this.apStateAfterText = GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.UpperCenter, TextAlignment.Center, baseTextSize, Color.black, functionText, this.baseTextMaterial );
        this.apStateAfterText.transform.position = this.parentPopBG.transform.position;
        transX = 0.0f;
        // The confirmation texts are stacked at +7, +3 and −3 twentieths of popBGWidth from the
        // popup centre.
        transY = this.popBGWidth / 20 * 7.0f; 
        this.apStateAfterText.transform.Translate( new Vector3( transX, transY, -0.0001f ) );
        this.apStateAfterText.layer = 15;
        this.apStateAfterText.transform.parent = this.GUISecond.transform;
        

        baseTextSize = 52;
        pos = new Vector3( 0, 0, 0 );
        text = AppDefine.AP_RECOVER_PRICE.ToString() + "ダイヤで\nHPを全回復します";
        this.explainText0 = GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.UpperCenter, TextAlignment.Center, baseTextSize, Color.black, functionText, this.baseTextMaterial );
        this.explainText0.transform.position = this.parentPopBG.transform.position;
        transX = 0.0f;
        transY = this.popBGWidth / 20 * 3.0f; 
        this.explainText0.transform.Translate( new Vector3( transX, transY, -0.0001f ) );
        this.explainText0.layer = 15;
        this.explainText0.transform.parent = this.GUISecond.transform;


        baseTextSize = 52;
        pos = new Vector3( 0, 0, 0 );
        text = "よろしいですか？";
        this.explainText1 = GUI3DTextBase.Instantiate( 0, text, pos, TextAnchor.UpperCenter, TextAlignment.Center, baseTextSize, Color.black, functionText, this.baseTextMaterial );
        this.explainText1.transform.position = this.parentPopBG.transform.position;
        transX = 0.0f;
        transY = -this.popBGWidth / 20 * 3.0f; 
        this.explainText1.transform.Translate( new Vector3( transX, transY, -0.0001f ) );
        this.explainText1.layer = 15;
        this.explainText1.transform.parent = this.GUISecond.transform;


        functionTexture.onDown = this.OnBtnDown;
        functionTexture.onUp = this.OnBtnUp;
        functionTexture.onExit = this.OnBtnExit;

        functionTexture.onUpAsButton = this.OnYes;
        rectcu = new Rect[2];
        rectid = new int[]{ 9, 10 };
        rectcu = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectid);
        
        this.yesBtn = GUI3DTextureBase.Instantiate( 0, pos, rectcu, this.textureImagePaths[ rectid[0] ], this.baseMaterial,
                                                  gameData.m_ScaleGUI, functionTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
        this.yesBtn.transform.position = this.parentPopBG.transform.position;
        // Yes sits a quarter of popBGWidth right of centre and No a quarter left, both on the same
        // row as the end button.
        transX = this.popBGWidth / 4 * 1;
        transY = -this.popBGWidth / 20 * 7.5f; 
        this.yesBtn.transform.Translate( new Vector3( transX, transY, -0.0001f ) );
        this.yesBtn.layer = 15;
        this.yesBtn.transform.parent = this.GUISecond.transform;

        functionTexture.onUpAsButton = this.OnNo;
        rectcu = new Rect[2];
        rectid = new int[]{ 11, 12 };
        rectcu = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectid);
        
        this.noBtn = GUI3DTextureBase.Instantiate( 0, pos, rectcu, this.textureImagePaths[ rectid[0] ], this.baseMaterial,
                                                  gameData.m_ScaleGUI, functionTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
        this.noBtn.transform.position = this.parentPopBG.transform.position;
        transX = -this.popBGWidth / 4 * 1;
        transY = -this.popBGWidth / 20 * 7.5f; 
        this.noBtn.transform.Translate( new Vector3( transX, transY, -0.0001f ) );
        this.noBtn.layer = 15;
        this.noBtn.transform.parent = this.GUISecond.transform;

        functionTexture.onUpAsButton = null;


        // The panel always opens on the choice screen.
        this.GUIFirst.SetActive( true );
        this.GUISecond.SetActive( false );
        
        // Places the panel's centre half the popup height plus half the screen height below
        // centre, just out of view. Example: 802 and 960 give −881.
        this.initPosY = -( this.popBGHeight + gameData.m_screen_height ) / 2;
    }


    /// <summary>
    /// Confirmation of the diamond refill. Money is checked locally first, but the server reply can
    /// still refuse with code 2.
    /// </summary>
    public void OnYes( GUI3DTextureBase gui )
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

        if( userData.m_user.money >= AppDefine.AP_RECOVER_PRICE )
        {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            // The indicator shown here is turned off in getRequestGoldRecover once the reply
            // passes serverRequestState.
            CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
            
            Hashtable options = new Hashtable();
            // Sends "user.recover_ap" with no options, and getRequestGoldRecover receives the
            // reply.
            SingletonMonoBehaviour<ApiRequest>.Instance.Request( "user.recover_ap", options, this.getRequestGoldRecover, false );        
        }
        else
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.changeColor( Color.red );        
            AppManager.GetAppManager().miniMesWnd.ChangeExplain( "ダイヤが足りません" );
            AppManager.GetAppManager().miniMesWnd.Rise( 0.0f );
        }
    }

    /// <summary>
    /// Returns from the confirmation screen to the choice screen and resets the pressed frame of
    /// the No button.
    /// </summary>
    public void OnNo( GUI3DTextureBase gui )
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture( 0 );
        
        this.GUIFirst.SetActive( true );
        this.GUISecond.SetActive( false );
    }

    /// <summary>
    /// Starts the slide out, and after it calls apRecoverBtnActive(false) on the parent menu.
    /// </summary>
    public void OnEnd( GUI3DTextureBase gui )
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture( 0 );
        
        this.Hide();

        this.parentBase.apRecoverBtnActive( false );
    }

    /// <summary>
    /// Opens the confirmation screen only while HP is below its maximum. At full HP it shows a
    /// white notice and stays on the choice screen.
    /// </summary>
    public void OnGold( GUI3DTextureBase gui )
    {
		AppUserData userData = AppFunc.Instance().getUserData();

        if( userData.m_user.ap >= userData.m_user.apMax )
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );        
            AppManager.GetAppManager().miniMesWnd.ChangeExplain( "回復する必要はありません" );
            AppManager.GetAppManager().miniMesWnd.Rise( 0.0f );
        }
        else
        {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            gui.ChangeTexture( 0 );
            
            this.GUIFirst.SetActive( false );
            this.GUISecond.SetActive( true );
        }
    }

    /// <summary>
    /// With HP below maximum, hands over to the parent's recovery-item list. At full HP it shows
    /// the same notice as OnGold.
    /// </summary>
    public void OnItem( GUI3DTextureBase gui )
    {
        AppUserData userData = AppFunc.Instance().getUserData();

        if( userData.m_user.ap >= userData.m_user.apMax )
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );        
            AppManager.GetAppManager().miniMesWnd.ChangeExplain( "回復する必要はありません" );
            AppManager.GetAppManager().miniMesWnd.Rise( 0.0f );
        }else {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

            gui.ChangeTexture( 0 );
            
            this.Hide();
            // setActive(false) follows Hide directly, so the widgets are destroyed and the object
            // is deactivated at once rather than after the slide Update would run.
            this.setActive( false );
            
            parentBase.shortMenuApRecItemList.setActive( true );
            parentBase.shortMenuApRecItemList.Rise();
			// The item list is activated, started rising, and then set to its SetList scene.
			parentBase.shortMenuApRecItemList.scene = ShortMenuApRecItemList.Scene.SetList;
        }
    }

    /// <summary>
    /// Leaves for the shop scene with the gold kind and the New tab selected. No HP check is made
    /// here.
    /// </summary>
    public void OnShop( GUI3DTextureBase gui )
    {
		AppUserData userData = AppFunc.Instance().getUserData();

        SingletonAudio<SoundPlayer>.instance.playSE("ok");
        CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

        AppGameData gameData = AppFunc.Instance().getGameData();
        gameData.setShopKind( ShopKind.Gold );
        gameData.setShopTabKind( ShopTabKind.New );
        CommonFunc.Instance().changeScene( "Shop", true, true );
    }

    /// <summary>
    /// Frame 1 is the pressed image, and frame 0 is restored on release or when the pointer leaves.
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
    /// Rise this instance.
    /// 出現.
    /// </summary>
    public void Rise()
    {
        // SetInitPosition moves relative to the current position, so the panel must start at the
        // origin. Update's hide branch puts it back there.
        this.SetInitPosition();
        
        this.gameObject.SetActive( true );
        this.dirAnime = 1;
        this.isAnime = true;
        // Every rise starts with the positive step, whatever step a previous hide left behind.
        this.moveY = this.consMoveY;

        AppManager.GetAppManager().loadMaskActive( false );
    }
    
    /// <summary>
    /// Hide this instance.
    /// 隠れる.
    /// </summary>
    public void Hide()
    {
        // moveY is already negative after a finished rise, as Update sets it then. A rise cut
        // short still has a positive step, so it is set here.
        if( this.moveY > 0 )
        {
            // The falling step is consMoveY × GUI rect height × 5 downward. Example: a height of 1
            // gives −500 per frame.
            this.moveY = -this.consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        this.dirAnime = -1;
        this.isAnime = true;
    }
    
    /// <summary>
    /// Sets the initial position.
    /// </summary>
    public void SetInitPosition()
    {
        // A relative move by initPosY, which is below zero, so from the origin it lands just out
        // of view.
        this.gameObject.transform.Translate( 0, this.initPosY, 0.0f );
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    public void Update()
    {        
        if( this.isAnime )
        {
            AppGameData gameData = AppFunc.Instance().getGameData();

            // The move is applied before the checks, so the final rising frame can overshoot. The
            // snap below corrects that.
            this.gameObject.transform.Translate( 0, this.moveY, 0 );

            switch( this.dirAnime )
            {
            case 1:
                
                // Stops once the panel's y passes 0. It snaps to the origin and pre-sets the
                // negative step that Hide then keeps.
                if( this.moveY > 0 )
                {
                    if( this.gameObject.transform.position.y > 0 )
                    {
                        this.gameObject.transform.position = new Vector3( 0, 0, 0 );
                        this.moveY = -this.consMoveY * gameData.m_screenGUIRect.height * 5;
                        
                        this.isAnime = false;
                    }
                }
                
                break;
                
            case -1:

                // Ends the hide once y reaches initPosY. The slide's end also turns off the
                // indicator that the success path of getRequestGoldRecover turns on before calling
                // Hide.
                if( this.gameObject.transform.position.y <= this.initPosY )
                {
                    CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

                    this.moveY = this.consMoveY * gameData.m_screenGUIRect.height;
                    this.isAnime = false;
                    // setActive(false) destroys the widgets. The position reset lets the next
                    // Rise's relative SetInitPosition start from the origin again.
                    this.setActive( false );
                    this.gameObject.SetActive( false );
                    this.gameObject.transform.position = new Vector3( 0, 0, 0 );
                }
                
                break;
            }
        }
    }
    
    /// <summary>
    /// Gets the request gold recover.
    /// </summary>
    /// <param name='result'>
    /// Result.
    /// </param>
    public void getRequestGoldRecover( ApiRequest.Result result )
    {
        // Reply handler for the "user.recover_ap" request sent by OnYes.
        CommonFunc.Instance().debugLog( "RequestGoldRecover" );
        
        // When serverRequestState rejects the result, the method returns here and none of the
        // steps below run.
        if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) ) { return; }

        CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

        // Code 0 means success. The reply's user (HP and diamonds) replaces the player's status.
        if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
        {
            // Parses the JSON reply and replaces the player's status with its "user" object.
            IDictionary dic = (IDictionary)Json.Deserialize( result.text );
            AppFunc.Instance().getUserData().setUserStatus( (IDictionary)dic["user"] );
            
            SingletonAudio<SoundPlayer>.instance.playSE("recover");
            AppManager.GetAppManager().loadAndServerObjActive( false );
            // The indicator stays on during the slide out and is turned off by Update when the
            // hide finishes.
            CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
            CommonFunc.Instance().debugLog( "RequestGoldRecover ok" );
            
            this.Hide();        
            this.parentBase.apRecoverBtnActive( false );

            AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );        
            AppManager.GetAppManager().miniMesWnd.ChangeExplain( "ダイヤでHPを回復しました" );
            AppManager.GetAppManager().miniMesWnd.Rise( 0.0f );
            AppManager.GetAppManager().loadMaskActive( false );
        }
        else
        {
            // Failure path: marks the server request as finished and picks a message by response
            // code. Code 1 means HP is already full, 2 means too few diamonds, and any other code
            // gets a general error.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );

            GUIDefine.OnMouseDelegate< GUI3DTextureBase > function = new GUIDefine.OnMouseDelegate< GUI3DTextureBase >();

            string explainMes = string.Empty;
            switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
            {
            case 1:
                explainMes = "HPを回復する必要はありません";
                break;
                
            case 2:
                explainMes = "ダイヤが足りません";
                break;
                
            default:
                explainMes = "エラーが発生しました";
                break;
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain( explainMes );
            // Pressing the error window's button closes that window, then slides this panel away
            // and calls the parent's apRecoverBtnActive(false), the same as OnEnd.
            function.onUpAsButton = (gui3DTextureBase) =>
            { 
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide(); 
                
                this.Hide();
                this.parentBase.apRecoverBtnActive( false );
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc (function);
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }
}
