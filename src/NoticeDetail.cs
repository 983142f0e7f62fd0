/*
 * Shows the detail popup for one notice: a window with a title, a date line, an HTML body in a web
 * view and up to four buttons for following a link, receiving an attached gift, viewing gifts and
 * closing. One of three Instantiate overloads creates the component under a notice-list, farm or
 * home parent, and Init records which one, because closing and error recovery branch on it.
 * setActive(true) builds every object through InitView and setActive(false) destroys them, so
 * setInfo, which fills in the text and rewires the link button for a NoticeInfo, must run after a
 * show. The receive button sends a notice.receive request; its callback either swaps in the gift
 * button or raises an error window that returns to the parent's scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using MiniJSON;

/// <summary>
/// Most child objects are rebuilt from scratch on every show, so references held in these fields
/// point at destroyed objects between a hide and the next show.
/// </summary>
public class NoticeDetail : MonoBehaviour
{
    /// <summary>
    /// Root that InitView parents nearly every widget under, so a single Destroy(GUI) in
    /// setActive(false) removes the whole popup.
    /// </summary>
    public GameObject GUI { get; private set; }
    /// <summary>
    /// After Init exactly one of parentNotice, parentFarm and parentHome is non-null; Hide and the
    /// receive-error handler test them in that order.
    /// </summary>
    public NoticeBase parentNotice { get; private set; }
    public MainFarmBase parentFarm { get; private set; }
    public myHomeBase parentHome { get; private set; }

    public GameObject endBtn { get; private set; }
    public GameObject linkBtn { get; private set; }
    public GameObject receiveBtn { get; private set; }
    public GameObject presentBtn { get; private set; }
    public GameObject titleBG { get; private set; }
    public GameObject titleText { get; private set; }
    public GameObject titleDeco0 { get; private set; }
    public GameObject titleDeco1 { get; private set; }
    public GameObject dateText { get; private set; }
    /// <summary>
    /// Animation state read by Update; the private setters mean only this class can change it.
    /// </summary>
    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; }
    public float moveY { get; private set; }
    public float initPosY { get; private set; }
    public GameObject CurtainDefault3D { get; private set; }

    public GameObject nullpopBG;
    public List<GameObject> popBGs = new List<GameObject>();
    public GameObject parentPopBG;
    public Material matPopBG;
    /// <summary>
    /// Starts as a fraction of the screen width and becomes an absolute size once setInit
    /// multiplies it, for example 0.89859 times a width of 640 gives about 575.1.
    /// </summary>
    public float popBGWidth = 0.89859f;
    public float popBGHeight = 1.0f;

    public List<GameObject> scrollBGs = new List<GameObject>();
    public GameObject parentScrollBG;
    public Material matScrollBG;
    /// <summary>
    /// Scroll background size, scaled by setInit in the same way as the pop window size.
    /// </summary>
    public float scrollBGWidth = 0.87576f;
    public float scrollBGHeight = 0.69258f;

    public GameObject webViewHtmlText;

    /// <summary>
    /// Base step for the slide animation, set to 100 in setInit and multiplied by the GUI rect
    /// height in Update.
    /// </summary>
    public float consMoveY;

    public bool initCreateFlag = true;

	/// <summary>
	/// Index table for every sprite in the popup; button code refers to entries by position, so
	/// reordering this list changes which image each button shows.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Atlas rectangles returned by PackTextures, in the same order as textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	/// <summary>
	/// Notice currently displayed; OnReveive sends its id to the server.
	/// </summary>
	private NoticeInfo data;
	
	
	
	/// <summary>
	/// Creates the popup under the notice-list object itself, not under a GUI child, and records it
	/// as parentNotice.
	/// </summary>
	public static NoticeDetail Instantiate( NoticeBase parent ){
		
        GameObject obj = new GameObject("NoticeDetail");
        obj.transform.parent = parent.transform;	
		
        obj.AddComponent<NoticeDetail>();
        obj.GetComponent<NoticeDetail>().Init( parent );
		
		return obj.GetComponent<NoticeDetail>();
	}
	
	/// <summary>
	/// Clears the other two parent references so only the notice parent is seen by Hide and the
	/// error handler.
	/// </summary>
	public void Init( NoticeBase parent ){
		
        this.parentNotice = parent;
        this.parentFarm = null;
        this.parentHome = null;
		
		this.setInit();
	}
	
	/// <summary>
	/// The farm variant attaches to the farm's GUI transform instead of its own transform.
	/// </summary>
	public static NoticeDetail Instantiate( MainFarmBase parent ){
		
        GameObject obj = new GameObject("NoticeDetail");
        obj.transform.parent = parent.GUI.transform;
		
        obj.AddComponent<NoticeDetail>();
        obj.GetComponent<NoticeDetail>().Init( parent );
		
		return obj.GetComponent<NoticeDetail>();
	}
	
	/// <summary>
	/// Clears the other two parent references so only the farm parent is seen by Hide and the error
	/// handler.
	/// </summary>
	public void Init( MainFarmBase parent ){
		
        this.parentNotice = null;
        this.parentFarm = parent;
        this.parentHome = null;
 
		this.setInit();
	}
	
	/// <summary>
	/// The home variant also attaches to the parent's GUI transform.
	/// </summary>
	public static NoticeDetail Instantiate( myHomeBase parent ){
		
        GameObject obj = new GameObject("NoticeDetail");
        obj.transform.parent = parent.GUI.transform;
		
        obj.AddComponent<NoticeDetail>();
        obj.GetComponent<NoticeDetail>().Init( parent );
		
		return obj.GetComponent<NoticeDetail>();
	}
	
	/// <summary>
	/// Clears the other two parent references so only the home parent is seen by Hide and the error
	/// handler.
	/// </summary>
	public void Init( myHomeBase parent ){
		
        this.parentNotice = null;
        this.parentFarm = null;
        this.parentHome = parent;
        
		this.setInit();
	}
	
    /// <summary>
    /// Must run only once per instance: the size fields are multiplied in place, so a second call
    /// would scale them by the screen size again.
    /// </summary>
    public void setInit(){
        consMoveY = 100.0f;

        // Converts the pop window fractions into screen units using the current screen rectangle.
        this.popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        this.popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        this.popBGs = new List<GameObject>();

        this.scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        this.scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        this.scrollBGs = new List<GameObject>();
        // The scroll material is created here, while the pop material is created later in InitView
        // on each show.
        matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		
		// Gives data a non-null default so OnReveive can read an id even before setInfo has run.
		data = new NoticeInfo();
		
		AppGameData gData = AppFunc.Instance().getGameData();

        // The popup starts hidden; nothing is built until setActive(true) calls InitView.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Releases the atlas and shared materials, then runs the hide path so its teardown and
    /// short-menu restore also happen on destruction.
    /// </summary>
    public void OnDestroy()
    {
        Destroy( texMain );
        Destroy( this.baseMaterial );
        Destroy( this.baseTextMaterial );

        setActive( false );
    }

    /// <summary>
    /// Single switch between a built and a torn-down popup: false destroys every generated asset
    /// and object, true rebuilds them all through InitView.
    /// </summary>
    public void setActive( bool isActive )
    {
        this.gameObject.SetActive( isActive );
		
        // On hide, textures, materials and the GUI tree are destroyed, and the short menu is
        // re-enabled if one exists in the scene.
        if( !isActive ){
			
			Destroy( texMain );
			Destroy( this.baseMaterial );
			Destroy( this.baseTextMaterial );
			Destroy( parentPopBG );
			Destroy( matPopBG );
			
			// The curtain is destroyed explicitly next to GUI because InitView never assigns it a
			// parent in this code.
			Destroy(GUI);
			Destroy(CurtainDefault3D);

			// Looked up by name and null-checked, so scenes without a ShortMenuMain skip the menu
			// toggle.
			GameObject obj = GameObject.Find("ShortMenuMain");
			if(obj != null){
				obj.GetComponent<ShortMenuMain>().shortMenuActive( true, false );
			}
			
        } else {
			
			// The view is rebuilt before the indicator is hidden, so the loading indicator stays
			// up while the UI is being built.
			InitView();
			
			// Runs after InitView so that assets left over from the previous build, which
			// setActive(false) destroyed, can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			
			GameObject obj = GameObject.Find("ShortMenuMain");
			if(obj != null){
				obj.GetComponent<ShortMenuMain>().shortMenuActive( false, false );
			}
		}
    }

	
	/// <summary>
	/// Builds the whole popup in a fixed order: atlas and material, pop window, transparent panel,
	/// curtain, scroll background, title parts, date, web view, then the four buttons. Later steps
	/// read positions and scales set by earlier ones, such as parentPopBG's position and popBGs'
	/// scales, so the order matters.
	/// </summary>
	public void InitView(){
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> gui3DTextDelegate;
        gui3DTextDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DTextureDelegate;
        gui3DTextureDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 tVec = new Vector3(0.0f, 0.0f, 0.0f);
		
		string str;
		Rect[] _uvs;
        int[] _texturepahtpoints;
		float x, y;
		
		
		int fontSize;
		float distY = 0.0f;
		
		// ここからUI作製----------------------
		
		GUI = new GameObject("GUI");
		// The new root sits under this component, so hiding this GameObject also hides every
		// widget.
		GUI.transform.parent = this.transform;
        
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;
		
        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;
		
		// Cleared at the start of every build.
		initCreateFlag = false;
		
		// テクスチャの初期設定-------------------------
        textureImagePaths = new string[] { 
            "Image/null", 
            "Image/black_alpha",
            "Image/null" ,
            "Image/null" ,
            "Image/GUI/Button/button_193_0",
            "Image/GUI/Button/button_193_1",
            "Image/GUI/Button/button_170_0",// 6
            "Image/GUI/Button/button_170_1",
            "Image/GUI/Button/button_171_0",
            "Image/GUI/Button/button_171_1",
            "Image/GUI/Button/button_172_0",
            "Image/GUI/Button/button_172_1",
            "Image/GUI/Button/button_245_0",
            "Image/GUI/Button/button_245_1",
            "Image/GUI/Button/button_175_0",
            "Image/GUI/Button/button_175_1",
            "Image/GUI/Button/button_176_0",
            "Image/GUI/Button/button_176_1",
            "Image/GUI/Button/button_204_0",
            "Image/GUI/Button/button_204_1",
            "Image/GUI/Button/button_088_0",
            "Image/GUI/Button/button_088_0",
            "Image/GUI/Button/button_221_0",// 22
            "Image/GUI/Button/button_221_1",
            "Image/GUI/Button/button_220_0",
            "Image/GUI/Button/button_220_1",
            "Image/GUI/Button/button_245_0",
            "Image/GUI/Button/button_245_1",
            "Image/GUI/Button/button_245_0",
            "Image/GUI/Button/button_245_1",
            "Image/GUI/Parts/parts_096_3",
            "Image/GUI/Parts/parts_114",
            "Image/GUI/Button/button_241_0",
            "Image/GUI/Button/button_241_1",
            "Image/GUI/Button/button_341_0",
            "Image/GUI/Button/button_341_1",
            "Image/GUI/Button/button_342_0",
            "Image/GUI/Button/button_342_1",
            "Image/GUI/Button/button_cmd_006_0",
            "Image/GUI/Button/button_cmd_006_1"
        };
		// Each path is loaded from Resources into a slot at the same index, which PackTextures
		// then preserves.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++){
			// A path that does not resolve leaves a null slot at that position in the array.
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}

		// A zero-sized texture is enough because PackTextures resizes it to fit the atlas.
		texMain = new Texture2D( 0, 0 );
		
		// Unity packs all sprites into texMain with 1 pixel of padding and at most 4096 pixels per
		// side, leaving it readable, and returns one UV rectangle per input in input order, so
		// rectUVs[i] belongs to textureImagePaths[i].
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );	
		
		// One material samples the whole atlas, so every sprite widget built with it differs only
		// in its UV rectangle.
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;	
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// 登録したテクスチャは不変なので、全て開放
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		// Forces a collection right after the source references are dropped.
		System.GC.Collect();
		
        // メモ：一旦ポップは作る
        AppTextureData textureData = AppFunc.Instance().getTextureData();
        // A new pop-window material is created on every build; setActive(false) destroys it again.
        this.matPopBG = CommonFunc.Instance().createMaterial(1.0f);

        // Builds the nine-plane window from the "window_023" entry of the shared texture data into
        // popBGs under parentPopBG, at the scaled pop size.
        CommonFunc.Instance().setNinePlanePopWindow(
            textureData.popPath["window_023"], textureData.popTexture["window_023"],
            this.popBGWidth, this.popBGHeight,
            10, 1.0f, this.popBGs,
            textureData.popRcUvs["window_023"],
            parentPopBG, gData.m_ScaleGUI, this.matPopBG, FilterMode.Bilinear, false,
            gui3DTextureDelegate
        );

        // Centers the pop window on screen at depth 5; most later widgets are positioned relative
        // to this point.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

        // A fresh int[1] holds 0, so the transparent panel uses atlas entry 0.
        _uvs = new Rect[1];
        _texturepahtpoints = new int[1];
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);        

        // 透明パネル
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 5.0f), _uvs, textureImagePaths[_texturepahtpoints[0]], this.baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        nullpopBG.transform.parent = GUI.transform;
        // From here on, baseMaterial refers to the material the panel's renderer actually uses,
        // and every later sprite widget receives that material.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        // Created and then kept hidden.
        nullpopBG.SetActive( false );

        // カーテン作成-----------------------
        _uvs = new Rect[1];
        // Entry 1 of the atlas is used for the full-screen curtain.
        _texturepahtpoints = new int[] { 1 };
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);                

        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), _uvs, textureImagePaths[_texturepahtpoints[0]], this.baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Sits 0.01 farther along z than the pop window.
        CurtainDefault3D.transform.Translate(0, 0.0f, parentPopBG.transform.position.z + 0.01f);
        // Scaled to cover the screen using the shared curtain scale.
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive( false );
        // Stays inactive until Rise turns it on.
        CurtainDefault3D.layer = 10;

        // 背景ポップ
        CommonFunc.Instance().setOnePlanePopWindow(
            textureData.scrollPath["parts_052"], textureData.scrollTexture["parts_052"], this.scrollBGWidth, this.scrollBGHeight,
            10, this.scrollBGs,
            parentScrollBG, gData.m_ScaleGUI, this.matScrollBG, FilterMode.Point, true, gui3DTextureDelegate
        );
        
        // Starts the scroll background at the pop window's bottom-left corner, relative to the
        // origin rather than the window center, at the window's depth.
        parentScrollBG.transform.position = new Vector3(-this.popBGWidth / 2.0f, -this.popBGHeight / 2.0f, parentPopBG.transform.position.z);
        float _x = popBGWidth * 0.5f;
        // With popBGHeight 800, this places it 437.44 units above that corner, about 55% up the
        // window.
        float _y = popBGHeight * 0.5468f;
        // The 0.0001 z step separates the scroll layer's depth from the window.
        parentScrollBG.transform.Translate(_x, _y, 0.0001f );

        // 主文-------------------
        tVec = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);

        // タイトル-------------------------
        _uvs = new Rect[1];
        // Entry 30 of the atlas is the title bar background.
        _texturepahtpoints = new int[] { 30 };
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);        
        
        // All widgets here are created at tVec, 0.0001 nearer along -z than the window, and then
        // positioned.
        titleBG =  GUI3DTextureBase.Instantiate(0, tVec, _uvs, textureImagePaths[_texturepahtpoints[0]], baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        titleBG.transform.position = parentPopBG.transform.position;
        // Moving by minus half the size puts the widget at the window's bottom-left corner; the
        // next Translate then adds fractions of the size. The same two-step placement is used for
        // the date and buttons.
        titleBG.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        _x = popBGWidth * 0.5f;
        _y = popBGHeight * 0.9431f;
        // The title bar is centered horizontally at about 94% of the window's height.
        titleBG.transform.Translate(new Vector3(_x, _y, 0.0f));

        // Stretches the bar from the nine-plane pieces: twice the x scale of popBGs[0] reduced to
        // 92%, plus the x scale of popBGs[4]. This depends on the element order that
        // setNinePlanePopWindow produced.
        float titleWidth = popBGs[0].transform.localScale.x * 0.92f * 2.0f + popBGs[4].transform.localScale.x;
        titleBG.transform.localScale = new Vector3(titleWidth, titleBG.transform.localScale.y, titleBG.transform.localScale.z);
        titleBG.transform.parent = GUI.transform;
        // Decorative widgets have their colliders disabled so only the buttons receive mouse
        // events.
        titleBG.GetComponent<MeshCollider>().enabled = false;
        // Layer 10 is shared by the main popup widgets; the title decorations use layer 15.
        titleBG.layer = 10;

        // タイトル-----
        fontSize = 52;
        str = "タイトルですタイトルですタイトルですタイトルですタイトルですタイ";
        // Wraps the text to 95% of the window width in integer units; with popBGWidth 600 the
        // limit is 570. setInfo wraps the real title the same way.
        str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, fontSize, (int)(popBGWidth * 0.95f));

        // Created with no material argument; its resulting material is captured below and reused
        // for the date text.
        titleText = GUI3DTextBase.Instantiate(0, str, tVec, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, gui3DTextDelegate, null);
        titleText.transform.position = titleBG.transform.position;
        // The text is 0.0001 nearer along -z than the bar it sits on.
        titleText.transform.Translate(0, 0.0f, -0.0001f);
        titleText.transform.parent = GUI.transform;
        titleText.GetComponent<MeshCollider>().enabled = false;
        titleText.layer = 10;		
		
		// Captures the title text's material so dateText can be created with the same one.
		baseTextMaterial = titleText.GetComponentInChildren<MeshRenderer>().sharedMaterial;									
		
        _uvs = new Rect[1];
        // Both decorations use atlas entry 31; titleDeco0 is mirrored below so one sprite serves
        // both sides.
        _texturepahtpoints = new int[] { 31 };
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);                
        
        titleDeco0 = GUI3DTextureBase.Instantiate(0, tVec, _uvs, textureImagePaths[_texturepahtpoints[0]], baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        titleDeco0.transform.position = titleText.transform.position;
        titleDeco0.transform.Translate(0.0f, 0.0f, -0.0001f);
        // Negating the x and y scale flips the sprite for the left side, and leaves titleDeco0's x
        // scale negative, which setInfo relies on when it positions the decoration.
        titleDeco0.transform.localScale = new Vector3(-titleDeco0.transform.localScale.x, -titleDeco0.transform.localScale.y, titleDeco0.transform.localScale.z);
        titleDeco0.transform.parent = GUI.transform;
        titleDeco0.GetComponent<MeshCollider>().enabled = false;
        // Uses layer 15 rather than the layer 10 of the other widgets.
        titleDeco0.layer = 15;
		
        _uvs = new Rect[1];
        _texturepahtpoints = new int[] { 31 };
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);                
        
        titleDeco1 = GUI3DTextureBase.Instantiate(0, tVec, _uvs, textureImagePaths[_texturepahtpoints[0]], baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        titleDeco1.transform.position = titleText.transform.position;
        titleDeco1.transform.Translate(0.0f, 0.0f, -0.0001f);
        titleDeco1.transform.parent = GUI.transform;
        titleDeco1.GetComponent<MeshCollider>().enabled = false;
        titleDeco1.layer = 15;

        // 日付
        fontSize = 48;
        str = "2013/02/29";

        // Right-aligned text, so the position set below marks its right edge.
        dateText = GUI3DTextBase.Instantiate(0, str, tVec, TextAnchor.MiddleRight, TextAlignment.Right, fontSize, Color.black, gui3DTextDelegate, baseTextMaterial);
        dateText.transform.position = parentPopBG.transform.position;
        // Placed at about 94% of the width and 85% of the height from the window's bottom-left
        // corner.
        dateText.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        _x = popBGWidth * 0.9383f;
        _y = popBGHeight * 0.8531f;
        dateText.transform.Translate(new Vector3(_x, _y, 0.0f));
        dateText.transform.parent = GUI.transform;
        dateText.GetComponent<MeshCollider>().enabled = false;
        dateText.layer = 10;
        // The renderer is turned off here, and setInfo changes only the text, not this flag.
        dateText.renderer.enabled = false;

        // webView
        str = "<!DOCTYPE html><html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"><meta name=\"format-detection\" content=\"telephone=no\" /><meta name=\"viewport\" content=\"initial-scale=1, user-scalable=no\" /><style type=\"text/css\">* { -webkit-touch-callout: none; -webkit-user-select: none; } body{ font-size: small; background-color:#FFF9D1; } .outer{ border: 4px #FFcc99 dotted; padding: 8px; }</style><title>NouKon</title></head><body><div class=\"outer\"></div></body></html>";
        // Loads an empty styled page; setInfo reloads it with the notice body inside the same
        // outer div.
        webViewHtmlText = WebViewBase.Instantiate( 0, new Rect( 0.059f, 0.198f, 0.881f, 0.6945f ), str, false, null );
        webViewHtmlText.transform.parent = GUI.transform;
		
		// ボタンーーーーーーーーー

		gui3DTextureDelegate.onDown = this.OnBtnDown;
		// Press selects texture index 1 and release or leaving selects index 0, matching the
		// two-entry rect pairs given to each button, such as entries 6 and 7.
		gui3DTextureDelegate.onUp = this.OnBtnUp;
		gui3DTextureDelegate.onExit = this.OnBtnExit;

        // リンクへ
        _texturepahtpoints = new int[] { 6, 7 };
        // Button rect pairs come from adjacent atlas entries, normal image first and pressed image
        // second.
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);        
        
        // The link button is built before any onUpAsButton is assigned; setInfo later installs its
        // handlers through ChangeLinkBtnFunc.
        linkBtn = GUI3DTextureBase.Instantiate(0, tVec, _uvs, textureImagePaths[_texturepahtpoints[0]], baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        linkBtn.transform.position = parentPopBG.transform.position;
        // Buttons all start at 13% of the window height; the link button sits at 20% of the width,
        // the receive button at 50% and the end button at 80%. With width 500 and the window
        // centered on x = 0, those are x = -150, 0 and 150.
        linkBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        _x = popBGWidth * 0.2f;
        _y = popBGHeight * 0.13f;
        linkBtn.transform.Translate(new Vector3(_x, _y, 0.0f));
        linkBtn.transform.parent = GUI.transform;
        linkBtn.layer = 10;
		
		// The same delegate object is reused, and each onUpAsButton is assigned just before the
		// next button is created, so OnNo is the value in place when endBtn is built.
		gui3DTextureDelegate.onUpAsButton = this.OnNo;

		// 戻るーーーー
        _texturepahtpoints = new int[] { 4, 5 };
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);        
        
        endBtn = GUI3DTextureBase.Instantiate(0, tVec, _uvs, textureImagePaths[_texturepahtpoints[0]], baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        endBtn.transform.position = parentPopBG.transform.position;
        endBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        _x = popBGWidth * 0.8f;
        _y = popBGHeight * 0.13f;
        endBtn.transform.Translate(new Vector3(_x, _y, 0.0f));
        endBtn.transform.parent = GUI.transform;
        endBtn.layer = 10;
		
		// OnReveive is the value in place when receiveBtn is created next.
		gui3DTextureDelegate.onUpAsButton = this.OnReveive;	

        // 受取ーーーー
        _texturepahtpoints = new int[] { 18, 19 };
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);        
        
        receiveBtn = GUI3DTextureBase.Instantiate(0, tVec, _uvs, textureImagePaths[_texturepahtpoints[0]], baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        receiveBtn.transform.position = parentPopBG.transform.position;
        receiveBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        _x = popBGWidth * 0.5f;
        _y = popBGHeight * 0.13f;
        receiveBtn.transform.Translate(new Vector3(_x, _y, 0.0f));
        receiveBtn.transform.parent = GUI.transform;
        receiveBtn.layer = 10;

        // OnPresent is the value in place when presentBtn is created next.
        gui3DTextureDelegate.onUpAsButton = this.OnPresent;

        // アイテムを確認ーーーー
        _texturepahtpoints = new int[] { 32, 33 };
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);        

        presentBtn = GUI3DTextureBase.Instantiate(0, tVec, _uvs, textureImagePaths[_texturepahtpoints[0]], baseMaterial, gData.m_ScaleGUI, gui3DTextureDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // The gift button is placed exactly over the receive button, and the two are toggled so
        // that only one shows.
        presentBtn.transform.position = receiveBtn.transform.position;
        presentBtn.transform.parent = GUI.transform;
        presentBtn.layer = 10;
        // Stays hidden until a successful receive response turns it on.
        presentBtn.SetActive( false );

        // Offset that puts the popup fully below the visible area; if popBGHeight and
        // m_screen_height are both 960, it is -(960 + 960) / 2 = -960.
        initPosY = - (popBGHeight + gData.m_screen_height) / 2f;
    }

    /// <summary>
    /// Plays the confirm sound and resets the pressed texture.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui) {
        SingletonAudio<SoundPlayer>.instance.playSE( "ok" );

        gui.ChangeTexture( 0 );

        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
    }

	/// <summary>
	/// Back action: hides the web view component first, then Hide tears down the popup.
	/// </summary>
	public void OnNo( GUI3DTextureBase gui ){
        SingletonAudio<SoundPlayer>.instance.playSE( "back" );
        gui.ChangeTexture( 0 );
		// The web view is turned off through its component before the popup is destroyed.
		webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
        this.Hide();
	}
	
	/// <summary>
	/// Sends the receive request for the current notice; the result arrives asynchronously in
	/// getRequestNoticeReceive.
	/// </summary>
	public void OnReveive( GUI3DTextureBase gui ){
        SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		// The web view GameObject is turned off while the request runs, and the success path turns
		// it back on.
		webViewHtmlText.SetActive(false);
        gui.ChangeTexture( 0 );
		
		Hashtable ReqParam = new Hashtable();
		// The id is sent as a string under the "id" key.
		ReqParam.Add("id", data.id.ToString() );
		
		// getRequestNoticeReceive is passed as the completion callback.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("notice.receive", ReqParam, getRequestNoticeReceive, false);
	}
    /// <summary>
    /// Opens the gift tab of the warehouse in the home scene, so the player can see items just
    /// received.
    /// </summary>
    public void OnPresent(GUI3DTextureBase gui) {

        gui.ChangeTexture(0);

        AppGameData gData = AppFunc.Instance().getGameData();
		webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        // These three settings are stored in shared game data before the scene change, which is
        // how the destination scene learns which view to open.
        gData.setHomeKind( HomeKind.Warehouse );
        gData.setWarehouseKind( WarehouseKind.Gift );
        gData.setProfileKind( ProfileKind.None );
        CommonFunc.Instance().changeScene( "myHome", true, true );
    }

    // --------------------------------------------

    public void setInfo(NoticeInfo info)
    {
        // Fills the built popup with one notice. It touches titleText, dateText, the web view and
        // all buttons, so it must be called after InitView has run on the current show. The first
        // switch picks the link button's sprites and click action, and the second lays out the
        // buttons according to the link type and whether the gift was already received.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
		
		string str = string.Empty;		
		int fontSize = 0;
        float edge;
        float xOffSet;

        Rect[] _uvs = new Rect[2];
        int[] _texturepahtpoints = new int[2];

		// Stored so a later OnReveive sends this notice's id.
		data = info;
		
        fontSize = 52;
        str = info.title;
        // Same wrapping as InitView: font size 52 and 95% of the window width.
        str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, fontSize, (int)(popBGWidth * 0.95f));
        titleText.GetComponent<GUI3DTextBase>().ChangeText(str);

		// 「YYYY/MM/DD」
        fontSize = 50;
		str = string.Empty;
		// An empty stDttm leaves str empty, which clears the date text.
		if(info.stDttm != string.Empty){
			int[] _date = CommonFunc.Instance().splitDateTime( info.stDttm, false );
			// splitDateTime returns an array indexed by PartOfDateTime; "d4" and "d2" zero-pad the
			// parts, so a month of 3 becomes "03".
			str = str + _date[(int)CommonFunc.PartOfDateTime.Year].ToString( "d4" ) + "/";
			str = str + _date[(int)CommonFunc.PartOfDateTime.Month].ToString( "d2" ) + "/";
			str = str + _date[(int)CommonFunc.PartOfDateTime.Day].ToString( "d2" );
		}
        // Only the text changes; dateText's renderer stays as InitView left it.
        dateText.GetComponent<GUI3DTextBase>().ChangeText(str);

        // 本文--------
        str = "<!DOCTYPE html><html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"><meta name=\"format-detection\" content=\"telephone=no\" /><meta name=\"viewport\" content=\"initial-scale=1, user-scalable=no\" /><style type=\"text/css\">* { -webkit-touch-callout: none; -webkit-user-select: none; } body{ font-size: small; background-color:#FFF9D1; } .outer{ border: 4px #FFcc99 dotted; padding: 8px; }</style><title>NouKon</title></head><body><div class=\"outer\">" + info.text + "</div></body></html>";
        // info.text is placed inside the outer div as markup, so it renders as HTML with the
        // page's styling.
        webViewHtmlText.GetComponent<WebViewBase>().Load( str, false, string.Empty );
        webViewHtmlText.GetComponent<WebViewBase>().setActive( true );

        // -------------

        // タイトル装飾

        edge = titleText.renderer.bounds.min.x + titleDeco0.transform.localScale.x / 2.0f;
        // titleDeco0's x scale is negative, so adding half of it moves the center half a width to
        // the left of the text's left bound, and the decoration ends where the text begins.
        titleDeco0.transform.position = new Vector3(edge, titleDeco0.transform.position.y, titleDeco0.transform.position.z);

        // titleDeco1 has a positive scale, so its center lands half a width to the right of the
        // text's right bound.
        edge = titleText.renderer.bounds.max.x + titleDeco1.transform.localScale.x / 2.0f;
        titleDeco1.transform.position = new Vector3(edge, titleDeco1.transform.position.y, titleDeco1.transform.position.z);

        // 以下、リンクボタンの配置

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DTextureDelegate;
        // A new delegate set is built here and handed to the link button by ChangeLinkBtnFunc at
        // the end of the method.
        gui3DTextureDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		gui3DTextureDelegate.onDown = this.OnBtnDown;
		gui3DTextureDelegate.onExit = this.OnBtnExit;
		gui3DTextureDelegate.onUp = this.OnBtnUp;
		// Stays null for link kinds that hide the button.
		gui3DTextureDelegate.onUpAsButton = null;

        // Every navigating case follows one pattern: hide the web view, show the loading
        // indicator, write the destination's settings into shared game data, then change the
        // scene.
        switch (info.link) {
            case LinkKind.None:
                _texturepahtpoints = new int[] { 6, 7 };
                // Hidden link buttons are never re-enabled in this method; only the next rebuild
                // in InitView brings them back.
                linkBtn.SetActive( false );
                break;
            case LinkKind.Farm:
                _texturepahtpoints = new int[] { 22, 23 };
				// The closures capture gData, uData and info, so they act on the notice and user
				// as they were when setInfo ran.
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setSelectUserId( uData.m_user.id );
                    gData.setSelectFarmType( FarmType.Own );

                    CommonFunc.Instance().changeScene( "MainFarm", true, true );
				};
                break;
            case LinkKind.ShopNoCharge:
                _texturepahtpoints = new int[] { 6, 7 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setShopKind( ShopKind.NoCharge );
                    gData.setShopTabKind( ShopTabKind.New );
                    CommonFunc.Instance().changeScene( "Shop", true, true );
				};
                break;
            case LinkKind.ShopCharge:
                _texturepahtpoints = new int[] { 6, 7 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setShopKind( ShopKind.Charge );
                    gData.setShopTabKind( ShopTabKind.New );
                    CommonFunc.Instance().changeScene( "Shop", true, true );
				};
                break;
            case LinkKind.ShopGold:
                _texturepahtpoints = new int[] { 6, 7 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setShopKind( ShopKind.Gold );
                    gData.setShopTabKind( ShopTabKind.New );
                    CommonFunc.Instance().changeScene( "Shop", true, true );
				};
                break;
            case LinkKind.Quest:
                _texturepahtpoints = new int[] { 8, 9 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setQuestKind( QuestKind.Own );
                    CommonFunc.Instance().changeScene( "Quest", true, true );
				};
                break;
            case LinkKind.Gift:
                _texturepahtpoints = new int[] { 10, 11 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setHomeKind(HomeKind.Warehouse);
                    gData.setWarehouseKind(WarehouseKind.Gift);
                    gData.setProfileKind(ProfileKind.None);

                    CommonFunc.Instance().changeScene("myHome", true, true);
				};
                break;
            case LinkKind.Circle:
				// The sprite pair depends on whether the user belongs to a circle, a circleIdx
				// other than -1 meaning yes; the click action is the same either way.
				if( uData.m_user.circleIdx != -1 ){
					// 所属サークルあり
                	_texturepahtpoints = new int[] { 12, 13 };
				} else {
					// 所属サークルなし
                	_texturepahtpoints = new int[] { 28, 29 };
				}
				
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setFriendKind(FriendKind.FriendList);
                    CommonFunc.Instance().changeScene("Friend", true, true);
				};
                break;
            case LinkKind.Date:
                _texturepahtpoints = new int[] { 26, 27 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setFriendKind(FriendKind.FriendList);
                    CommonFunc.Instance().changeScene("Friend", true, true);
				};
                break;
            case LinkKind.Gacha:
                _texturepahtpoints = new int[] { 14, 15 };
				gui3DTextureDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                    // linkParam says which gacha to open; the Notice, MyRoom, Ranking and Help
                    // cases pass it on in the same way.
                    gData.setGachaKind( info.linkParam );
                    CommonFunc.Instance().changeScene("Gacha", true, true);
				};
                break;
            case LinkKind.Marriage:
                _texturepahtpoints = new int[] { 26, 27 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
                    CommonFunc.Instance().changeScene("Friend", true, true);
				};
                break;
            // Both web-view link kinds hide the link button here, although the second switch still
            // positions it.
            case LinkKind.WebView:
                _texturepahtpoints = new int[] { 6, 7 };
                linkBtn.SetActive( false );
                break;
            case LinkKind.WebViewSns:
                _texturepahtpoints = new int[] { 6, 7 };
                linkBtn.SetActive( false );
                break;
            case LinkKind.Notice:
                _texturepahtpoints = new int[] { 36, 37 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setnNoticeKind(NoticeKind.Manage);
					// The notice id to open comes from linkParam.
					gData.setNoticeSelectId( info.linkParam );
                    CommonFunc.Instance().changeScene( "Notice", true, true );
				};
                break;
            case LinkKind.MyRoom:
                _texturepahtpoints = new int[] { 34, 35 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setHomeKind(HomeKind.None);
                    gData.setProfileKind(ProfileKind.None);
                    // linkParam becomes the room banner id for the home scene.
                    gData.setRoomBannerId( info.linkParam );

                    CommonFunc.Instance().changeScene("myHome", true, true);
				};
                break;
            case LinkKind.RankingRegular:
                _texturepahtpoints = new int[] { 16, 17 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setRankingId( info.linkParam );
                    gData.setRankingRSKind( RankingRSKind.Regular );
                    gData.setRankingKind( RankingKind.Rank );
                    gData.setRankingRankTabKind( RankingRankTabKind.Own );
                    CommonFunc.Instance().changeScene( "Ranking", true, true );
				};
                break;
            case LinkKind.RankingSpecial:
                _texturepahtpoints = new int[] { 16, 17 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setRankingId( info.linkParam );
                    gData.setRankingRSKind( RankingRSKind.Special );
                    gData.setRankingKind( RankingKind.Rank );
                    gData.setRankingRankTabKind( RankingRankTabKind.Own );
                    CommonFunc.Instance().changeScene( "Ranking", true, true );
				};
                break;
            case LinkKind.Help:
                _texturepahtpoints = new int[] { 24, 25 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setHelpSelectId( info.linkParam );
                    CommonFunc.Instance().changeScene( "Help", true, true );
				};
                break;
            case LinkKind.RankingVote:
                _texturepahtpoints = new int[] { 16, 17 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                    gData.setRankingId( info.linkParam );
                    gData.setRankingRSKind( RankingRSKind.Special );
                    gData.setRankingKind( RankingKind.Vote );
                    gData.setRankingRankTabKind( RankingRankTabKind.Own );
                    CommonFunc.Instance().changeScene( "Ranking", true, true );
				};
                break;
            case LinkKind.BBS:
                _texturepahtpoints = new int[] { 38, 39 };
				gui3DTextureDelegate.onUpAsButton = delegate( GUI3DTextureBase g ){
					webViewHtmlText.GetComponent<WebViewBase>().setActive( false );
                    CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
                	gData.setSelectUserId( uData.m_user.id );
                    CommonFunc.Instance().changeScene( "BBS", true, true );
				};
                break;
            default:
                // Unlisted link kinds fall back to the default sprites and a hidden button.
                _texturepahtpoints = new int[] { 6, 7 };
                linkBtn.SetActive( false );
                break;
        }
		
		// Left edge of the pop window in world x, the base from which the layouts below add
		// fractions of its width.
		float _x = parentPopBG.transform.position.x - popBGWidth / 2.0f;

        // 受取＆戻るボタン再配置
        switch (info.link) {
            // Without a link, the two buttons sit at a quarter and three quarters of the width;
            // with width 500 centered on 0, at x = -125 and x = 125.
            case LinkKind.None:
                this.linkBtn.SetActive( false );
                // received == 0 means the gift has not been taken yet, so the receive button stays
                // visible.
                if( info.received == 0 ){
    				this.receiveBtn.transform.position = new Vector3( _x, receiveBtn.transform.position.y, receiveBtn.transform.position.z );
                    // The gift button follows the receive button so the two always share a spot.
                    this.receiveBtn.transform.Translate(popBGWidth * 0.25f, 0, 0);
                    this.presentBtn.transform.position = this.receiveBtn.transform.position;

                    this.endBtn.transform.position = new Vector3( _x, endBtn.transform.position.y, endBtn.transform.position.z );
                    this.endBtn.transform.Translate(popBGWidth * 0.75f, 0, 0);
                }else{
                    // When the gift is already received, only the end button remains, centered at
                    // half the width.
                    this.receiveBtn.SetActive( false );
    				this.endBtn.transform.position = new Vector3( _x, endBtn.transform.position.y, endBtn.transform.position.z );
                    this.endBtn.transform.Translate(popBGWidth * 0.5f, 0, 0);
                }
                break;
			
			case LinkKind.Farm:
			case LinkKind.ShopNoCharge:
			case LinkKind.ShopCharge:
			case LinkKind.ShopGold:
			case LinkKind.Quest:
			case LinkKind.Gift:
			case LinkKind.Circle:
			case LinkKind.Date:
			case LinkKind.Gacha:
			case LinkKind.Marriage:
			case LinkKind.MyRoom:
			case LinkKind.Notice:
			case LinkKind.RankingRegular:
			case LinkKind.RankingSpecial:
			case LinkKind.Help:
			case LinkKind.RankingVote:
			case LinkKind.WebView:
			case LinkKind.WebViewSns:
			case LinkKind.BBS:
                // With a link and an unclaimed gift, the three buttons sit at 20%, 50% and 80% of
                // the width, as in InitView.
                if ( info.received == 0 ) {
                    linkBtn.transform.position = new Vector3( _x, linkBtn.transform.position.y, linkBtn.transform.position.z );
                    linkBtn.transform.Translate( popBGWidth * 0.2f, 0, 0 );

                    receiveBtn.transform.position = new Vector3( _x, receiveBtn.transform.position.y, receiveBtn.transform.position.z );
                    receiveBtn.transform.Translate( popBGWidth * 0.5f, 0, 0 );
                    // The gift button follows the receive button here as well.
                    this.presentBtn.transform.position = this.receiveBtn.transform.position;

                    endBtn.transform.position = new Vector3( _x, endBtn.transform.position.y, endBtn.transform.position.z );
                    endBtn.transform.Translate( popBGWidth * 0.8f, 0, 0 );
                } else {
					// With the gift received, the link and end buttons move to the quarter
					// positions.
					receiveBtn.SetActive( false );
					
					linkBtn.transform.position = new Vector3(_x, linkBtn.transform.position.y, linkBtn.transform.position.z);
					linkBtn.transform.Translate(popBGWidth * 0.25f, 0, 0);

					endBtn.transform.position = new Vector3(_x, endBtn.transform.position.y, endBtn.transform.position.z);
					endBtn.transform.Translate(popBGWidth * 0.75f, 0, 0);
				}
                break;
			
			default:
                this.linkBtn.SetActive( false );
                if( info.received == 0 ){
    				this.receiveBtn.transform.position = new Vector3(_x, receiveBtn.transform.position.y, receiveBtn.transform.position.z);
                    this.receiveBtn.transform.Translate(popBGWidth * 0.25f, 0, 0);
                    this.presentBtn.transform.position = this.receiveBtn.transform.position;

                    this.endBtn.transform.position = new Vector3(_x, endBtn.transform.position.y, endBtn.transform.position.z);
                    this.endBtn.transform.Translate(popBGWidth * 0.75f, 0, 0);
                }else{
                    this.receiveBtn.SetActive( false );
					
					this.endBtn.transform.position = new Vector3(_x, endBtn.transform.position.y, endBtn.transform.position.z);
                    this.endBtn.transform.Translate(popBGWidth * 0.5f, 0, 0);
                }
				break;
        }
		
        // The sprite pair chosen by the first switch is applied to the existing link button
        // without recreating it.
        _uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, _texturepahtpoints);        
		// The new rects replace the ones InitView gave the button.
		linkBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects( _uvs );
		linkBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		
		// Installs the new handlers, replacing the ones the link button was created with.
		this.ChangeLinkBtnFunc( gui3DTextureDelegate );
    }

    /// <summary>
    /// These three helpers replace a button's whole handler set by passing the delegate object to
    /// SetOnMouseFunc.
    /// </summary>
    public void ChangeLinkBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func ){
		linkBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}
    /// <summary>
    /// Despite its name, this helper changes the handlers of receiveBtn.
    /// </summary>
    public void ChangePresentBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func ){
		receiveBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}
    public void ChangeEndBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func ){
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}
	/// <summary>
	/// Shared press and release visuals for the buttons; the click actions live in onUpAsButton.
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
    /// Shows the popup with its curtain on and hides the global load mask; it does not build
    /// anything, so InitView must already have run.
    /// </summary>
    public void Rise()
    {
        CurtainDefault3D.SetActive( true );
        this.gameObject.SetActive( true );
        AppManager.GetAppManager().loadMaskActive( false );
    }

    /// <summary>
    /// The farm parent has its own short menu re-enabled; the notice and home parents only log.
    /// Every path then tears the popup down.
    /// </summary>
    public void Hide()
    {
        if (this.parentNotice != null) {
			CommonFunc.Instance().debugLog( "none" );
        } else if (this.parentFarm != null) {
            this.parentFarm.shortMenu.shortMenuActive(true, false);
        } else if (this.parentHome != null) {
			CommonFunc.Instance().debugLog( "none" );
        }

        // setActive(false) already deactivates the GameObject; the next line repeats it.
        this.setActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the popup by initPosY relative to where it is now, so each call shifts it down again.
    /// </summary>
    public void SetInitPosition()
    {
        // Translate is relative, so the offset adds to the current position.
        this.gameObject.transform.Translate(0, initPosY, 0);
    }

    /// <summary>
    /// Drives the slide animation while isAnime is set: each frame moves the popup by moveY, then
    /// direction 1 stops once it rises past y = 0 and direction -1 stops once it falls to initPosY.
    /// </summary>
    void Update()
    {		
        if (this.isAnime) {
            AppGameData gData = AppFunc.Instance().getGameData();
            // The move comes first, so the bounds checks below see the position after this frame's
            // step.
            this.gameObject.transform.Translate(0, this.moveY, 0);
            switch (this.dirAnime) {
                case 1: // All開く
                    // Only upward motion can finish an open, which stops a leftover negative speed
                    // from ending it.
                    if (this.moveY > 0) {
                        if (this.gameObject.transform.position.y > 0) {
                            this.gameObject.transform.position = new Vector3(0, 0, 0);
                            // Snaps to the origin and prepares a downward speed five times larger;
                            // with consMoveY 100 and a GUI rect height of 1 that is -500 per
                            // frame.
                            this.moveY = -1.0f * consMoveY * gData.m_screenGUIRect.height * 5.0f;
                            this.isAnime = false;
                        }
                    }
                    break;
                case -1: // All閉じる
                    // Closing ends once the popup has fallen to or below the offscreen start
                    // position.
                    if (this.gameObject.transform.position.y <= this.initPosY) {
						// 完全に閉じたら初期化
						CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
                        // Resets to the upward speed for the next open, 100 times the GUI rect
                        // height.
                        this.moveY = 1.0f * consMoveY * gData.m_screenGUIRect.height;
                        this.isAnime = false;
						
						// Once fully closed, the popup is torn down by the same path as a normal
						// hide.
						this.setActive( false );
						
						CurtainDefault3D.SetActive( false );
						this.gameObject.SetActive( false );
						
						// Returned to the origin so a later show does not start from the offscreen
						// position.
						this.gameObject.transform.position = new Vector3(0, 0, 0);
                    }
                    break;
            }
        }
    }
	
	/// <summary>
	/// Callback for notice.receive. Success updates the user's gift status, shows a message and
	/// swaps the receive button for the gift button. Failure shows an error window whose confirm
	/// action closes the popup and reloads the parent's scene.
	/// </summary>
	public void getRequestNoticeReceive( ApiRequest.Result result ){
		
		CommonFunc.Instance().debugLog( "RequestNoticeReceive" );
				
		// When the shared request state check fails, the callback returns at once, before the
		// loading indicator is hidden.
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) ){return;}
			
		AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
		
		// ローディング終了--------------------
        CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		// Response code 0 means success.
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ){
            // Brings back the web view that OnReveive turned off.
            webViewHtmlText.SetActive(true);

            AppManager.GetAppManager().loadAndServerObjActive( false );
            AppManager.GetAppManager().loadMaskActive( false );
			
			// The response body is parsed as a JSON object.
			IDictionary dic = (IDictionary)Json.Deserialize( result.text );
			CommonFunc.Instance().debugLog( "RequestNoticeReceive ok" );
			
			// プレゼントが受け取れました
			
			//受け取りアイテム有かどうか-
			if( dic.Contains("present") && dic["present"] != null ){
		        // A missing or null "present" key leaves the user's gift status unchanged.
		        IDictionary dicLoopPresent = (IDictionary)dic["present"];
		        // The gift dictionary is passed to the user data, and the second argument is null.
		        uData.setPresentStatus( dicLoopPresent, null );
		    }
			//--------------------------
			
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
            // The message reads "Item received" and stays up with an argument of 10.
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムを受け取りました");
            AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
            
			// The two buttons share one position, so the gift-view button replaces the receive
			// button in place.
			this.receiveBtn.SetActive( false );
			this.presentBtn.SetActive( true );
			
		} else {
			// 結果：エラー
			
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			
        	// A new delegate set is built for the error window's confirm button.
        	GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DTextureDelegate;
        	gui3DTextureDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string errStr = string.Empty;
			// Codes 1 to 3 map to "notice does not exist", "no items to receive" and "already
			// received"; any other code gets a generic receive-error message.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
				case 1:
					errStr = "お知らせが存在しません";
				break;
				case 2: // 受け取れるアイテムが存在しない
					errStr = "受け取れるアイテムがありません";
				break;
				case 3: // すでに受取済みですよ
					errStr = "すでに受取済みです";
				break;

                default:
                    errStr = "お知らせアイテム受取エラーが発生しました";
                    break;
			}
            // The message is set before Rise shows the window.
            AppManager.GetAppManager().errorWnd.ChangeExplain(errStr);
			// Confirming closes the error window, fires the end button's click action to close the
			// popup, then reloads the scene that matches the recorded parent.
			gui3DTextureDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
				
				// Calls the end button's own click path instead of calling Hide directly.
				this.endBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();

                // Farm and home parents return to their scenes, and anything else, including a
                // notice-list parent, goes to the Notice scene.
                if( parentFarm != null ){
                    CommonFunc.Instance().changeScene( "MainFarm", true, true );
                } else if( parentHome != null ){
                    CommonFunc.Instance().changeScene( "myHome", true, true );
                }else{
            	    CommonFunc.Instance().changeScene( "Notice", true, true );
            	}
            };
            // The confirm action is installed before the window is raised.
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(gui3DTextureDelegate);
            // The error window is shown with an argument of 10.
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		
	}
}
