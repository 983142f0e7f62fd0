/*
 * A Unity popup that tells the player a divorce is complete, slides up over a dark full-screen
 * curtain and slides back down. Instantiate makes a hidden object and scales the frame size to the
 * screen. setActive(true) then builds the whole view through InitView: a packed texture atlas, a
 * nine-piece frame, the curtain, four text lines and a yes button, all under one GUI child.
 * setInfo rewrites the money line, Rise and Hide set the speed and direction, and Update moves the
 * object each frame. When the downward move ends, setActive(false) destroys everything InitView
 * built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DivorceEnacted : MonoBehaviour {
	
/*------- field ------ */

	public GameObject nullpopBG;							// ポップアップ背景

	/// <summary>
	/// Filled with the frame pieces by setNinePlanePopWindow in InitView.
	/// </summary>
	public List<GameObject> popBGs = null;
	/// <summary>
	/// Parent of the frame pieces, so placing this places the whole frame; texts and the button are
	/// positioned relative to it.
	/// </summary>
	public GameObject parentPopBG;
	public Material matPopBG = null;

	/// <summary>
	/// Base speed of the rise, set to 100 by Init; Hide and Update scale it by the GUI rect height
	/// for the fall.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Fraction of the screen size until Init multiplies it in place; for example 0.47535 on a
	/// 1000-wide screen becomes 475.35 world units.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	
	public string[] textureImagePaths;						// テクスチャ画像名
	public Texture2D[] texBase; 							// 元画像テクスチャ
	public Texture2D texMain; 								// メインテクスチャ
	/// <summary>
	/// One UV rect per entry of textureImagePaths, in the same order, so an index into that array
	/// also picks the matching region of texMain.
	/// </summary>
	public Rect[] rectUVs; 									// 分割データ
	
	public Material baseMaterial;							// マテリアル
	public Material baseTextMaterial;						// 文言用マテリアル
	public bool initCreateFlag = true;						// テクスチャ作成時だったら
	 
/*------- setter, getter ------ */

	// ポップアップのオブジェ
	public GameObject 	  GUI 			 { get; private set; }
	public GameObject 	  yesBtn		 { get; private set; }
	
	// 説明項目
	public GameObject     explainObj     { get; private set; }
	public GameObject   title            { get; private set; }
	public GameObject   explain0         { get; private set; }
	public GameObject   explain1         { get; private set; }
	public GameObject   explain2         { get; private set; }
	public GameObject   explain3         { get; private set; }
	
	// アニメ
	public bool isAnime { get; private set; }
	/// <summary>
	/// 1 while rising and -1 while falling; read only by Update.
	/// </summary>
	public int dirAnime { get; private set; }
	/// <summary>
	/// Vertical distance applied in each Update; it is positive for the rise and negative for the
	/// fall.
	/// </summary>
	public float moveY { get; private set; }
	
	// ポップアップのアニメ
	public float initPosY { get; private set; }
	
	/// <summary>
	/// Full-screen backdrop that sits behind the frame.
	/// </summary>
	public GameObject CurtainDefault3D { get; private set; }
	
	public string userName;
	public int money;

/*------- method ------ */

    public static DivorceEnacted Instantiate() {
    	
		// Init runs before the component is returned, so the caller gets an inactive object whose
		// Update does not run until it is activated.
		GameObject obj = new GameObject("DivorceEnacted");
        obj.AddComponent<DivorceEnacted>();
        obj.GetComponent<DivorceEnacted>().Init();
        
        return obj.GetComponent<DivorceEnacted>();
    }
    
    public void Init() {
    	
		consMoveY = 100;
		
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		AppGameData agd = AppFunc.Instance().getGameData();

        // Nothing is built yet; the view only exists after setActive(true).
        gameObject.SetActive(false);
    }
    
    public void OnDestroy() {
    	
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        
        // Also destroys the GUI tree, the curtain and the frame material.
        setActive(false);
    }
    
    //  アクティブセット
    public void setActive(bool isActive) {

    	this.gameObject.SetActive(isActive);

    	if (isActive == false) {

			// Destroying GUI also removes its children, which include the frame parent, the texts
			// and the button; setActive(true) builds them again.
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);
			Destroy(matPopBG);
			
			Destroy(GUI);
			
			Destroy(CurtainDefault3D);
			
			// ShortMenuMain is looked up by name, and both branches pass false, false to it.
			GameObject go = GameObject.Find("ShortMenuMain");
			
			if (go != null) {
	
				go.GetComponent<ShortMenuMain>().shortMenuActive( false, false );
			}
			
		} else {
			
			// Each call builds a fresh set of objects and materials.
			InitView();
			
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			
			GameObject go = GameObject.Find("ShortMenuMain");
			
			if (go != null) {
	
				go.GetComponent<ShortMenuMain>().shortMenuActive( false, false );
			}
		}
    }
    
    
    /// <summary>
    /// The steps run in a fixed order: parents, atlas, frame, curtain, texts, button. Later steps
    /// read the frame position and the materials captured by earlier steps.
    /// </summary>
    public void InitView() {
    	
    	AppGameData agd = AppFunc.Instance().getGameData();
    	AppUserData aud = AppFunc.Instance().getUserData();
    	
		GUIDefine.OnMouseDelegate<GUI3DTextBase>   	    delegateTxt = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>    delegateTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
    	
    	Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
    	string str = string.Empty;

		// 親オブジェクト
 		GUI = new GameObject("GUI");
 		GUI.transform.parent = this.transform;

		// ポップフレーム親オブジェクト
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
 
		// テクスチャ読込、テクスチャ作成
		initCreateFlag = false;		
		
		// ファイルのパス（名前）
		textureImagePaths = new string[]{
		
			"Image/null",
			
			// ヌルヌルテクスチャ
			"Image/black_alpha",
			
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
		};
		
		
		// テクスチャ読み込み
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		
		// テクスチャを結合
		texMain = new Texture2D(0,0);
		
		// PackTextures resizes the 0×0 texture and returns UV rects in texBase order, with 1 pixel
		// of padding and a size of at most 4096.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// The atlas now holds the pixels, so the source references are cleared before the forced
		// collection.
		for (int i=0; i < textureImagePaths.Length; i++) {
			// テクスチャ使ったら捨てる
			texBase[i] = null;
		}
		
		System.GC.Collect();
    	
		AppTextureData atd = AppFunc.Instance().getTextureData();

		// マテリアル
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		
		// The frame is built from the window_008 entries of the shared texture data at popBGWidth
		// × popBGHeight, and its pieces go into popBGs under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow( atd.popPath["window_008"], atd.popTexture["window_008"],
													popBGWidth, popBGHeight, 10, 1.0f, popBGs,
													atd.popRcUvs["window_008"], parentPopBG, agd.m_ScaleGUI,
													matPopBG, UnityEngine.FilterMode.Bilinear, false, delegateTex );

		// ポップフレームの親オブジェクトを動かす
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.50f, 0.50f, -5.0f));
		
		
		// ぬるぬるテクスチャ
		Rect[] recs = new Rect[1];
		int[] gidArray = new int[1];
		// A new int[1] is all zero, so this selects atlas index 0, the Image/null entry.
		recs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, gidArray);
		
		// タブ
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, -5.0f), recs,
													 textureImagePaths[gidArray[0]], baseMaterial,
													 agd.m_ScaleGUI, delegateTex, GUIDefine.GUIAnchor.MiddleCenter,
													 false, -1);
		nullpopBG.transform.parent = GUI.transform;
		// From here baseMaterial refers to this renderer's shared material; the curtain and button
		// receive it, and teardown destroys it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		
		
		// 画面全体カーテン
		recs = new Rect[1];
		// Index 1 is the Image/black_alpha entry.
		gidArray = new int[]{1};
		recs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, gidArray);
		
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), recs,
    		                                    				     textureImagePaths[gidArray[0]], baseMaterial,
																		 agd.m_ScaleGUI, delegateTex, GUIDefine.GUIAnchor.MiddleCenter,
																		 false, -1);
		
		// The curtain is pushed by the frame's z plus 0.00001, so it lies just past the frame in
		// depth.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		// Layer 10 is shared by the curtain, the texts and the button.
		CurtainDefault3D.layer = 10;
		
		
		
		// 文言
		float def_size= 56;
		pos = new Vector3(0.0f, 0.0f, 0.0f);
		str = "-離婚成立-";
		// The title is created with a null material, and its resulting material is taken as
		// baseTextMaterial for the other lines.
		title = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.UpperCenter, TextAlignment.Center, (int)def_size, Color.black, delegateTxt, null);
		title.transform.position = parentPopBG.transform.position;
		// Each element starts at the frame centre, is moved to the frame's lower-left corner, then
		// moved to half the width and a fraction of the height. For a height of 873, 0.95 puts the
		// title about 829 above the bottom edge, about 393 above centre; the -0.0001 z keeps it in
		// front.
		title.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		float move = 0.0f;
		move = popBGWidth * 0.50f; title.transform.Translate(new Vector3(move ,popBGHeight * 0.95f, 0.0f ));
		title.transform.parent = GUI.transform;
		title.layer = 10;
		// The collider is disabled so the text does not take touches meant for the button.
		title.GetComponent<MeshCollider>().enabled = false;
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		def_size = 52; pos = new Vector3(0.0f, 0.0f, 0.0f);
		str = "離婚が成立しました\nお互いの幸せを祈り\n更なる未来へ進みましょう";
		explain0 = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.UpperCenter, TextAlignment.Center, (int)def_size, Color.black, delegateTxt, baseTextMaterial);
		explain0.transform.position = parentPopBG.transform.position;
		explain0.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		move = popBGWidth * 0.50f; explain0.transform.Translate(new Vector3(move ,popBGHeight * 0.84f, 0.0f ));
		explain0.layer = 10;
		explain0.GetComponent<MeshCollider>().enabled = false;
		explain0.transform.parent = GUI.transform;
		
		def_size = 52; pos = new Vector3(0.0f, 0.0f, 0.0f);
		str = "カップル農園に\n置いていたオブジェは\n一時ボックスへ戻りました";
		explain1 = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.UpperCenter, TextAlignment.Center, (int)def_size, Color.black, delegateTxt, baseTextMaterial);
		explain1.transform.position = parentPopBG.transform.position;
		explain1.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		move = popBGWidth * 0.50f; explain1.transform.Translate(new Vector3(move ,popBGHeight * 0.58f, 0.0f ));
		explain1.layer = 10;
		explain1.GetComponent<MeshCollider>().enabled = false;
		explain1.transform.parent = GUI.transform;
		
		def_size = 52; pos = new Vector3(0.0f, 0.0f, 0.0f);
		// setInfo overwrites this text with one built from its money argument.
		str = "カップル農園は売却され、\n999999999マリーになりました。\nお金は財産分与として2等分されます。";
		explain2 = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.UpperCenter, TextAlignment.Center, (int)def_size, Color.black, delegateTxt, baseTextMaterial);
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		move = popBGWidth * 0.50f; explain2.transform.Translate(new Vector3(move ,popBGHeight * 0.38f, 0.0f ));
		explain2.layer = 10;
		explain2.GetComponent<MeshCollider>().enabled = false;
		explain2.transform.parent = GUI.transform;
		
		
		// タブ
		delegateTex.onDown = OnBtnDown;
		delegateTex.onUp = OnBtnUp;
		delegateTex.onExit = OnBtnExit;
		delegateTex.onUpAsButton = null;
		
		recs = new Rect[2];
		// Indices 2 and 3 give the button its two images, which ChangeTexture selects as 0 and 1.
		gidArray = new int[]{2,3};
		recs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, gidArray);
		
		// pos is still the zero vector from the last text block; the real position is set below.
		yesBtn = GUI3DTextureBase.Instantiate(0, pos, recs,
    		                                    				     textureImagePaths[gidArray[0]], baseMaterial,
																		 agd.m_ScaleGUI, delegateTex, GUIDefine.GUIAnchor.MiddleCenter,
																		 false, -1);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		move = popBGWidth * 0.50f; yesBtn.transform.Translate(new Vector3(move ,popBGHeight * 0.12f, 0.0f ));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;
		
		
		// ポップアップの初期座標
		initPosY = -(popBGHeight + agd.m_screen_height) / 2.0f;
    }
    
    
    /// <summary>
    /// InitView must have run first, because explain2 is created there. A money of 500 yields the
    /// line ending それぞれ500マリーを得ました。
    /// </summary>
    public void setInfo( string userName, int money ) {
    	
    	this.userName = userName;
    	this.money = money;
    	
    	string sss = string.Empty;
    	sss = "カップル農園は売却され、\nお金は財産分与として2等分されます。\nそれぞれ" + money.ToString() + "マリーを得ました。";
    	explain2.GetComponent<GUI3DTextBase>().ChangeText( sss );
    }
    
    
    // 終
    public void OnYes( GUI3DTextureBase gui ){
    	
    	SingletonAudio<SoundPlayer>.instance.playSE("tap");
    	
    	gui.ChangeTexture( 0 );
		// This calls whatever onUpAsButton the button's delegate holds. InitView sets it to null
		// on the delegate it passes, and invoking a null delegate throws, so a handler must be in
		// place first.
		yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton( gui );
    }	
    
    // 閉じるボタン
	public void ChangeYesBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func ){
		// Requires InitView to have created yesBtn.
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}
	
	
	
	#region OnMouseDelegate
	
	// マウス
	public void OnBtnDown( GUI3DTextureBase gui ) {
	
		// Image 1 of the button is the pressed image.
		gui.ChangeTexture( 1 );
		
		CommonFunc.Instance().debugLog( "OnBtnDown" );
	}
	
	// マウス
	public void OnBtnUp( GUI3DTextureBase gui ) {
	
		gui.ChangeTexture( 0 );
		
		CommonFunc.Instance().debugLog( "OnBtnUp" );
	}
		
	
	// マウス
	public void OnBtnExit(GUI3DTextureBase gui) {
	
		gui.ChangeTexture( 0 );
		
		CommonFunc.Instance().debugLog( "OnBtnExit" );
	}
	
	#endregion
	
	#region アニメーションメソッド
	
	// 上がる
	public void Rise() {
		
		// The curtain is shown and the object is lowered by initPosY before activation, so the
		// first Update already moves it up from below.
		CurtainDefault3D.SetActive(true);
		
		SetInitPosition();
		
		gameObject.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		// Rising moves 100 units per frame until Update snaps the object to the origin.
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive( false );
	}
	
	// 下がる
	public void Hide() {
		
		// If a rise is still under way, moveY is positive and is replaced by a downward speed.
		// After a finished rise, Update has already set it negative; for example a GUI height of
		// 0.02 gives -10 per frame.
		if( moveY > 0 ){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	// 下がる用に位置を下げる
	public void SetInitPosition() {
	
		// initPosY is -(popBGHeight + screen height) / 2; for example 873 and 1000 give -936.5,
		// which puts the frame fully below the screen.
		gameObject.transform.Translate(0.0f,initPosY,0.0f);
	}
	
	#endregion
	
   	// アニメ
    void Update() {
        
        if( isAnime ) {

			AppGameData agd = AppFunc.Instance().getGameData();

            // The move happens before the checks, so the object can pass its target in one frame;
            // the cases below correct for that.
            gameObject.transform.Translate(0, moveY, 0);
            
            switch( dirAnime ){
            case 1:
                if( moveY > 0 ){
                    // Overshooting zero is snapped back to the origin, and the fall speed is
                    // prepared for a later Hide.
                    if( gameObject.transform.position.y > 0.0f ){
                        gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                        moveY = -consMoveY * agd.m_screenGUIRect.height * 5;
                        
                        isAnime = false;
                    }
                }
                break;
                
                
            case -1:
                // Reaching the start height ends the fall and tears down the whole view.
                if( gameObject.transform.position.y <= initPosY ) {
             
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
                    
                    // This speed is overwritten by Rise anyway, since Rise sets moveY to
                    // consMoveY.
                    moveY = consMoveY * agd.m_screenGUIRect.height;
                    isAnime = false;
                    
                    CurtainDefault3D.SetActive(false);
                    
                    setActive( false );
                    
                    gameObject.SetActive(false);
                    
                    // Resetting to the origin lets the next SetInitPosition lower the object from
                    // a known point.
                    gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                }
                break;
            }
        }
    }
    
}
