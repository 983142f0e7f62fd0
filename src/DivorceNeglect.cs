/*
 * A pop-up window that rises from below the screen over a screen-wide curtain, showing a title, a
 * name-based message and one button. Instantiate creates the object and runs Init, which scales
 * the size fractions to the screen and hides it. setActive(true) builds every visual through
 * InitView, and setActive(false) destroys them again, so each showing starts from a fresh build.
 * Rise and Hide only set the animation state; Update moves the object by moveY each frame until it
 * reaches the centre or the start position. When the downward move ends, Update tears the view
 * down through setActive(false).
 */
using UnityEngine;
using System.Collections.Generic;

public class DivorceNeglect : MonoBehaviour {

    public MainFarmBase parentBase { get; private set; }

	//ポップアップ
	public GameObject nullpopBG;					//正常位置用ウインドウ
	public List<GameObject> popBGs;					//ウインドウ
	public GameObject parentPopBG = null;			//複数ポップアップ管理用親オブジェクト

	/// <summary>
	/// Starts as a fraction of the screen width; Init multiplies it in place, so Init must run only
	/// once per instance. For example, a width of 2 gives 0.9507.
	/// </summary>
	public float popBGWidth = 0.47535f;				//ポップアップ背景の横
	public float popBGHeight = 0.57291f;			//ポップアップ背景の縦
	public Material matPopBG;						//ポップアップ背景のマテリアル
	public GameObject GUI { get; private set; }
	public GameObject yesBtn { get; private set; }
	public GameObject explainObj { get; private set; }
	public GameObject title { get; private set; }
	public GameObject explain0 { get; private set; }//説明文部分
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }
	public float initPosY {get; private set;}
	public GameObject CurtainDefault3D { get; private set; }
	/// <summary>
	/// Upward step per frame while rising; Init resets it to 100.
	/// </summary>
	public float consMoveY = 100.0f;

	public bool initCreateFlag = true;

    //テクスチャ管理
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    /// <summary>
    /// The object is left inactive by Init, so the caller must call setActive(true) before setinfo
    /// or Rise, because both use objects that only InitView creates.
    /// </summary>
    public static DivorceNeglect Instantiate()
    {
        GameObject obj = new GameObject("DivorceNeglect");
        obj.AddComponent<DivorceNeglect>();
        obj.GetComponent<DivorceNeglect>().Init();

        return (obj.GetComponent<DivorceNeglect>());
    }


	public void Init()
	{
		consMoveY = 100f;
		popBGWidth *= AppFunc.Instance ().getGameData ().m_screenRect.width;
		popBGHeight *= AppFunc.Instance ().getGameData ().m_screenRect.height;
		popBGs = new List<GameObject> ();
		AppGameData gameData = AppFunc.Instance ().getGameData ();

		// Stays hidden until setActive(true) builds the view.
		gameObject.SetActive ( false );
	}

	/// <summary>
	/// Releases the atlas texture and both materials, then goes through setActive(false) to destroy
	/// the rest of the built objects.
	/// </summary>
	public void OnDestroy()
	{
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );

		setActive ( false );
	}

	/// <summary>
	/// false destroys everything InitView created, so the next true rebuilds from scratch; both
	/// branches close the short menu if it exists.
	/// </summary>
	public void setActive ( bool isActive )
	{
		gameObject.SetActive ( isActive );

		if ( !isActive ) {
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			Destroy( parentPopBG );
			Destroy( matPopBG );
			Destroy( GUI );
			Destroy( CurtainDefault3D );

			var smm = GameObject.Find ( "ShortMenuMain" );
			if ( smm != null ) {
				smm.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}
		} else {
			InitView();
			// Runs after the build, once the source texture references have been cleared, so those
			// assets can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance ().loadScreenIndicator ( false );

			var smm = GameObject.Find ( "ShortMenuMain" );
			if ( smm != null ) {
				smm.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}
		}
	}

	/// <summary>
	/// Builds the hierarchy under a new GUI child: the nine-plane window goes under parentPopBG,
	/// while the curtain, texts and button are placed relative to parentPopBG's position.
	/// </summary>
	public void InitView ()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance ().getUserData ();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> txtInput = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
		Vector3 pos = new Vector3 ( 0f, 0f, 0f );
		string str = string.Empty;
		
		//GUIオブジェクトの作成
		GUI = new GameObject( "GUI" );
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject ( "parentPopBG" );
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		/* ポップアップテクスチャの表示 */
        
        //readするファイルの名称をここで指定
        textureImagePaths = 
            new string[] {
                "Image/null",
                "Image/black_alpha",
                "Image/GUI/Button/button_022_0",
                "Image/GUI/Button/button_022_1",
                "Image/GUI/Button/button_023_0",
                "Image/GUI/Button/button_023_1",
            };

        // The order matters: UV rects are picked by index below, with 0 for the neutral window, 1
        // for the curtain, and 2 and 3 for the button's normal and pressed faces.
        texBase = new Texture2D[textureImagePaths.Length];
        for (int ii = 0; ii < textureImagePaths.Length; ++ii)
        {
            //ここで指定したファイルが最後にtexMainにつめられます。
            texBase[ii] = (Texture2D)Resources.Load(textureImagePaths[ii]);

        }

        texMain = new Texture2D(0, 0);
        // Packs with 1 pixel of padding and a 4096 maximum size; rectUVs[i] matches
        // textureImagePaths[i].
        rectUVs = texMain.PackTextures(texBase, 1,4096,false);

        
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1f, 1f, 1f, 1f);

        // Drops the source references after packing so UnloadUnusedAssets can free them.
        for (int ii = 0; ii < textureImagePaths.Length; ++ii)
        {
            texBase[ii] = null;
        }

        System.GC.Collect();

        // windowのセットアップを済ましたウインドウを作成
        AppTextureData texData = AppFunc.Instance().getTextureData();
        
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        // Builds window_008 as a nine-plane window of popBGWidth by popBGHeight; its pieces go
        // into popBGs under parentPopBG.
        CommonFunc.Instance().setNinePlanePopWindow ( texData.popPath[ "window_008" ], texData.popTexture[ "window_008" ],
            popBGWidth, popBGHeight, 10, 1.0f, popBGs, texData.popRcUvs["window_008"],
            parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onMouse
        );

        // Centres the window at viewport (0.5, 0.5) at depth -5; the texts and the button below
        // take their positions from this one.
        parentPopBG.transform.position =
            CommonFunc.Instance().setGUI3DPosition(
            new Vector3(0.5f, 0.5f, -5.0f)
        );


        Rect[] target = new Rect[1];
        int[] index = new int[1];
        
        //ニュートラル状態のウインドウ作成
        target = new Rect[1];

        //対して変更しない画像です。
        index = new int[] { 0 };
        target = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);

        nullpopBG = GUI3DTextureBase.Instantiate(
                            0,                              //当たり判定などない
                            new Vector3(0f, 0f, -5.0f),
                            target,
                            textureImagePaths[index[0]],
                            baseMaterial,                   //マテリアルの指定
                            gameData.m_ScaleGUI,            //スケールの補正
                            onMouse,                        //GUIイベント取得先
                            GUIDefine.GUIAnchor.MiddleCenter        //真ん中をきめうちとする
                            );

        nullpopBG.transform.parent = GUI.transform;


        // From here on, the button is given the material the renderer actually uses.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        //Canvasを作成
        target = new Rect[1];
        index = new int[] { 1 };
        target = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);

        CurtainDefault3D = GUI3DTextureBase.Instantiate(
         0,                              //当たり判定などない
         new Vector3(0f, 0f, 0f),                //位置は後で調整するのでとりあえず0.0f, 0.0f, 0.0f
         target,
         textureImagePaths[index[0]],
         baseMaterial,               //マテリアルの指定
         gameData.m_ScaleGUI,        //スケールの補正
         onMouse,                    //GUIイベント取得先
         GUIDefine.GUIAnchor.MiddleCenter    //真ん中をきめうちとする
         );

        // Offsets the curtain by 0.00001 in z from the window's depth, so the two are not drawn at
        // the same depth.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
        // Stretches the curtain to the size returned for a full-screen cover.
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        // Every part of the pop-up uses layer 10.
        CurtainDefault3D.layer = 10;



		/* タイトル */
		int strSize = 56;
		pos = new Vector3 ( 0f, 0f, 0f );
		str = string.Empty;

		title = GUI3DTextBase.Instantiate
			(
			 0,
			 str,
			 pos,
			 TextAnchor.MiddleCenter,
			 TextAlignment.Center,
			 strSize,
			 Color.black,
			 txtInput,
			 null
			 );

		title.transform.position = parentPopBG.transform.position;
		// Moves from the window centre to its bottom-left corner and slightly nearer in z; the
		// next Translate adds fractions of the size. With a height of 1, 0.92 lands at 0.42 above
		// the centre.
		title.transform.Translate ( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );

		float toX = popBGWidth * 0.5f;
		float toY = popBGHeight * 0.92f;
		title.transform.Translate ( new Vector3 ( toX, toY, 0f ) );
		title.transform.parent = GUI.transform;
		title.layer = 10;
		// Turns off the text's collider so it takes no touches.
		title.GetComponent<MeshCollider> ().enabled = false;

		// Reused as the material for the message text.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer> ().sharedMaterial;


		/* 説明文 */
		strSize = 52;
		pos = new Vector3 ( 0f, 0f, 0f );
		// Placeholder text; setinfo replaces it with the real name.
		str = "○○さんの姿、\nここ最近見てないですね\n……いまごろ \n浮気していたりして……";

		explain0 = GUI3DTextBase.Instantiate
			(
				0,
				str,
				pos,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				strSize,
				Color.black,
				txtInput,
				baseTextMaterial
			);

		explain0.transform.position = parentPopBG.transform.position;
		explain0.transform.Translate ( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );

		toX = popBGWidth * 0.5f;
		toY = popBGHeight * 0.55f;
		explain0.transform.Translate ( new Vector3 ( toX, toY, 0f ) );
		explain0.layer = 10;
		explain0.GetComponent<MeshCollider> ().enabled = false;

		explain0.transform.parent = GUI.transform;
		
		

		// オブジェクトを触った際のイベント先の設定(ベースの方をボタンにしたがイベントはボタンの内外両方から受け取る)
		onMouse.onDown = OnBtnDown;
		onMouse.onUp = OnBtnUp;
		onMouse.onExit = OnBtnExit;
		onMouse.onUpAsButton = null;
				
		/* ボタンの表示 */
		//ニュートラル状態のボタン作成
		target = new Rect[2];
		
		//対して変更しない画像です。
		index = new int[] { 2, 3 };
		// Holds the UVs for atlas images 2 and 3, which ChangeTexture(0) and ChangeTexture(1)
		// switch between.
		target = CommonFunc.Instance().getGUI3DRectArray ( rectUVs, index );
		
		yesBtn = GUI3DTextureBase.Instantiate
			(
				0,								//当たり判定などない
				pos,							//位置は後で調整するのでとりあえず0.0f, 0.0f, 0.0f
				target,							//１番目と２番目のUVをもたせる
				textureImagePaths [ index[0] ],
				baseMaterial,					//マテリアルの指定
				gameData.m_ScaleGUI,			//スケールの補正
				onMouse,						//GUIイベント取得先
				GUIDefine.GUIAnchor.MiddleCenter		//真ん中をきめうちとする
			);
		
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate ( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		
		toX = popBGWidth * 0.5f;
		toY = popBGHeight * 0.2f;
		yesBtn.transform.Translate ( new Vector3 ( toX, toY, 0f ) );
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;

		// Start height fully below the screen: half of the pop-up height plus the screen height. A
		// height of 0.5 on a screen 2 high gives -1.25.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
	}

	/// <summary>
	/// Needs explain0, so it only works after setActive(true); the name becomes the start of the
	/// message.
	/// </summary>
	public void setinfo( string name )
	{
		string strbase = string.Empty;
		strbase = name + "の姿、\nここ最近見てないですね\n……いまごろ \n浮気していたりして……";
		explain0.GetComponent<GUI3DTextBase> ().ChangeText ( strbase );
	}

	//ポップアップビューのはいボタン処理
	public void OnYes( GUI3DTextureBase gui )
	{

		// After the tap sound and the reset to face 0, it forwards to the button's onUpAsButton,
		// which must already be set through ChangeYesBtnFunc.
		SingletonAudio<SoundPlayer>.instance.playSE ( "tap" );
		//タッチ後すぐに通常状態に戻しておく
		gui.ChangeTexture ( 0 );
		yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton( gui );
	}

	public void ChangeYesBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func )
	{
		yesBtn.GetComponent<GUI3DTextureBase> ().SetOnMouseFunc ( func );
	}

	//OnMouseDown:ボタンがおされた時の関数
	public void OnBtnDown ( GUI3DTextureBase gui )
	{
		gui.ChangeTexture ( 1 );
		CommonFunc.Instance ().debugLog ( "OnBtnDown" );
	}
	
	//OnMouseUp(ボタン押して離した時に直ぐ使われます)
	public void OnBtnUp ( GUI3DTextureBase gui )
	{
		gui.ChangeTexture ( 0 );
		CommonFunc.Instance ().debugLog ( "OnBtnUp" );
	}
	
	//OnMouseExit(ボタン押しっぱなしでずらしてキーからカーソルがでた時に呼ばれる)
	public void OnBtnExit ( GUI3DTextureBase gui )
	{
		gui.ChangeTexture ( 0 );
		CommonFunc.Instance ().debugLog ( "OnBtnExit" );
	}

	/// <summary>
	/// SetInitPosition moves relative to the current position, so this expects the object at the
	/// origin, which Update restores when Hide finishes.
	/// </summary>
	public void Rise ()
	{
		CurtainDefault3D.SetActive ( true );
		SetInitPosition ();
		gameObject.SetActive ( true );
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager ().loadMaskActive ( false );
	}

	public void Hide ()
	{
		if ( moveY > 0f ) {
			// Only replaces an upward step. A rise that has finished has already left a downward
			// step here, e.g. 100 × 0.01 × 5 gives -5 per frame.
			moveY = -( consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height ) * 5f;
		}
		dirAnime = -1;
		isAnime = true;
	}

	public void SetInitPosition ()
	{
		// A relative move, not an absolute set.
		gameObject.transform.Translate ( new Vector3( 0f, initPosY, 0f ) );
	}

	void Update ()
	{
		if ( isAnime ) {
			var gameData = AppFunc.Instance().getGameData();

			gameObject.transform.Translate ( 0f, moveY, 0f );
			switch ( dirAnime ) {
			//PopUPが上昇する
			case 1:
				// Once the object passes y = 0, it snaps to the origin and stops. moveY is pre-set
				// to the downward step so that Hide can start from it.
				if ( moveY > 0f ) {
					if ( gameObject.transform.position.y > 0f ) {
						gameObject.transform.position = new Vector3 ( 0f, 0f, 0f );

						moveY = -( consMoveY * gameData.m_screenGUIRect.height ) * 5f;

						isAnime = false;
					}
				}
				break;

				//PopUPが下降する
			case -1:
				var movegamepos = gameObject.transform.position;
				// At or below the start height it stops. setActive(false) then destroys the
				// curtain and the view, so the next Rise needs setActive(true) first. The position
				// goes back to the origin for the next relative SetInitPosition.
				if ( movegamepos.y <= initPosY ) {
					CommonFunc.Instance().loadScreenIndicator ( false );
					moveY = ( consMoveY * gameData.m_screenGUIRect.height );
					isAnime = false;
					CurtainDefault3D.SetActive ( false );
					setActive(false);
					gameObject.SetActive ( false );
					gameObject.transform.position = new Vector3 ( 0f, 0f, 0f );
				}
				break;
			}
		}
	}

}
