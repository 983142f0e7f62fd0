/*
 * Shows the pop-up announcing a new marriage-activity level. Instantiate makes a hidden object;
 * setActive(true) builds the whole view through InitView and hides the short menu, while
 * setActive(false) destroys what InitView made and brings the menu back. setInfo fills the three
 * texts, so it needs the view built first. Rise slides the pop-up up from below the screen and
 * Hide or the end button slides it back down, with Update moving it each frame. When the
 * slide-down finishes, the close button's up-as-button callback fires and everything is torn down.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarriageLevelUpPop : MonoBehaviour
{
	//ポップアップの背景.
	public GameObject nullpopBG ;
	//ポップアップの背景.
	public List<GameObject> popBGs ;
	/// <summary>
	/// Parent of the window pieces; its z is the reference every other element offsets from.
	/// </summary>
	public GameObject parentPopBG;
	public Material matPopBG;
	
	//移動量.
	public float consMoveY;
	
	public GameObject GUI{ get; private set; }
	public GameObject endBtn{ get; private set; }
	public GameObject tempBtn{ get; private set; }
	
	public GameObject explain0{ get; private set; }
	public GameObject explain1{ get; private set; }
	public GameObject explain2{ get; private set; }
	
	//テクスチャのファイルパス.
	public string[] textureImagePaths ;
	
	//テクスチャの参照.
	public Texture2D[] texBase ;
	public Texture2D texMain ;
	public Rect[]	rectUVs ;
	
	public Material baseMaterial ;
	public Material baseTextMaterial ;
	
	/// <summary>
	/// Update moves the pop-up only while this is true; dirAnime 1 means opening and -1 closing.
	/// </summary>
	public bool isAnime{ get; private set; }
	public int dirAnime{ get; private set; }
	
	/// <summary>
	/// Per-frame vertical translation; positive moves up while opening, negative moves down while
	/// closing.
	/// </summary>
	public float moveY{ get; private set; }
	/// <summary>
	/// Offset that puts the pop-up just below the visible area before it slides in.
	/// </summary>
	public float initPosY{ get; private set; }
	
	/// <summary>
	/// Fractions of the screen rect until Init multiplies them in place; after that they are sizes
	/// in screen units, e.g. 0.5535 of a width of 640 is about 354.
	/// </summary>
	public float popBGWidth=0.5535f;
	public float popBGHeight=0.60291f;
	
	public GameObject CurtainDefault{ get; private set; }			//幕.
	public GameObject CurtainDefaultGUI{ get; private set; }		//幕(ポップアップの上).
	
	//=============================================================================
	/*!
	 *	@brief	インスタンス生成.
	 *	@note	なし.
	 */
	public static MarriageLevelUpPop Instantiate( )
	{
		//インスタンス生成.
		GameObject obj = new GameObject("MarriageLevelUpPop");
		obj.AddComponent<MarriageLevelUpPop>();
		obj.GetComponent<MarriageLevelUpPop>().Init();
		return obj.GetComponent<MarriageLevelUpPop>();
	}

	//=============================================================================
	/*!
	 *	@brief	初期化.
	 *	@note	なし.
	 */
	private void Init()
	{
		//消す時のポップアップの移動量の補正値.
		consMoveY=100.0f;
		//ポップアップのボタン位置を解像度、TV,SDで変える大きさを補正.
		popBGWidth*=AppFunc.Instance ().getGameData ().m_screenRect.width;
		// Both sizes are now absolute and used for every layout offset in InitView.
		popBGHeight*=AppFunc.Instance ().getGameData ().m_screenRect.height;
		
		//ポップアップ初期化.
		//ポップアップ.
		popBGs = new List<GameObject>();
		//オブジェクト取得.
		AppGameData gm = AppFunc.Instance ().getGameData ();
		//非表示に.
		this.gameObject.SetActive( false );
	}

	/*!
	 *	@brief	表示でアクティブ.
	 */
	public void setActive( bool isActive )
	{
		//基本処理.
		this.gameObject.SetActive( isActive );
		
		// GUI holds the window, buttons and texts as children, so one Destroy removes them; the
		// curtains are not parented to GUI and need their own Destroy calls.
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			
			Destroy(CurtainDefault);	//幕.
			Destroy(CurtainDefaultGUI);	//幕(ポップアップの上).
			
			GameObject obj = GameObject.Find("ShortMenuMain");
			if(obj != null) obj.GetComponent<ShortMenuMain>().shortMenuViewActive( true );
			
		}else{
			//画面の初期化.
			this.InitView();
			
			//メモリーを開放.
			Resources.UnloadUnusedAssets();
			
			//Screen indicator非表示
			CommonFunc.Instance().loadScreenIndicator( false ,IndicatorColorKind.White);
			
			//ショートメニューが表示の場合は非表示にする
			GameObject obj = GameObject.Find("ShortMenuMain");
			if(obj != null) obj.GetComponent<ShortMenuMain>().shortMenuViewActive( false );
			
		}
	}

	//=============================================================================
	/*!
	 *	@brief	画面表示を初期化する.
	 *	@note	なし.
	 */
	public void InitView()
	{
		AppGameData gm = AppFunc.Instance().getGameData();
		AppUserData um = AppFunc.Instance().getUserData();

		//コールバック関数登録.
		GUIDefine.OnMouseDelegate< GUI3DTextBase > textFuncion
		;
		textFuncion = new GUIDefine.OnMouseDelegate< GUI3DTextBase >();
		
		//コールバック関数登録.
		GUIDefine.OnMouseDelegate< GUI3DTextureBase > func;
		func = new GUIDefine.OnMouseDelegate< GUI3DTextureBase >();

		//ポップアップ.
		Vector3 sv = new Vector3( 0.0f, 0.0f, 0.0f );
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		//テクスチャのファイルパスを配列にセット.
		textureImagePaths = new string[]
		{
			"Image/null" ,
			"Image/black_alpha" ,
			"Image/GUI/Button/button_193_0" ,
			"Image/GUI/Button/button_193_1" ,
		} ;
		
		// The order of textureImagePaths fixes the indices into rectUVs: 0 blank, 1 translucent
		// black, 2 and 3 the normal and pressed button.
		texBase = new Texture2D[textureImagePaths.Length];
		for( int i = 0; i < textureImagePaths.Length; ++i ) {
			//テクスチャを取得.
			texBase[i] = Resources.Load( textureImagePaths[i] ) as Texture2D ;
		}
		
		//まとめテクスチャ格納用のインスタンスを生成.
		texMain = new Texture2D( 0, 0 );
		
		//上で設定したテクスチャをまとめる.
		this.rectUVs = texMain.PackTextures(this.texBase,1,4096,false);
		
		//共通のテクスチャを使用する場合.
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		//白のみだと真っ白なので、ここで白を作っておく.
		baseMaterial.color=new Color(1f,1f,1f,1f);
		
		//texture2d安全.テクスチャー用のメモリ保持分を解放.
		for( int i = 0; i < textureImagePaths.Length; ++i ) {
			//テクスチャを取得.
			texBase[i] = null ;
		}
		// The source textures are released once packed; only texMain keeps the pixels.
		System.GC.Collect();
		
		AppTextureData tm = AppFunc.Instance().getTextureData();
		//おんなじマテリアル（リソースを持ってる）を持ったポップアップ.
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		CommonFunc.Instance().setNinePlanePopWindow(
			tm.popPath["window_008"], tm.popTexture["window_008"] ,
			popBGWidth, popBGHeight, 12, 1f, popBGs,
			tm.popRcUvs["window_008"],
			parentPopBG, gm.m_ScaleGUI ,
			matPopBG, FilterMode.Bilinear ,false,
			func
		);
		// The window is centred on the viewport at z -5; buttons, texts and curtains are offset
		// from this z.
		this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3( 0.5f, 0.5f, -5.0f ));
		//ポップアップ配置終了.
		
		Rect[] rc = new Rect[1];
		int[] rcno = new int[1];
		
		//最初はデフォルト画像を表示.
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcno);
		nullpopBG = GUI3DTextureBase.Instantiate(
			0 ,new Vector3(0f,0f,0f) ,rc ,this.textureImagePaths[rcno[0]] , 
			baseMaterial ,gm.m_ScaleGUI , 
			func ,
			GUIDefine.GUIAnchor.MiddleCenter ,false ,-1
		);
		nullpopBG.transform.parent = GUI.transform;
		// Later elements are built with the renderer's shared material, so they draw with one
		// material.
		this.baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive( false );
		
		//幕（基本カメラ・GUIのレンダリングカメラで表示させる.
		rcno = new int[]{1};
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcno);
		CurtainDefault = GUI3DTextureBase.Instantiate(
			0 ,new Vector3(0f,0f,0f) ,rc ,this.textureImagePaths[rcno[0]] , 
			baseMaterial ,gm.m_ScaleGUI , 
			func ,
			GUIDefine.GUIAnchor.MiddleCenter ,false ,-1
		);
		
		// The curtain sits a hair further along z than the window.
		CurtainDefault.transform.Translate(0,0,parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		
		CurtainDefault.layer = 0;
		
		//幕(ポップアップの上.
		rcno = new int[]{1};
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcno);
		CurtainDefaultGUI = GUI3DTextureBase.Instantiate(
			0 ,new Vector3(0f,0f,0f) ,rc ,this.textureImagePaths[rcno[0]] , 
			baseMaterial ,gm.m_ScaleGUI , 
			func ,
			GUIDefine.GUIAnchor.MiddleCenter ,false ,-1
		);
		
		CurtainDefaultGUI.transform.Translate(0,0,parentPopBG.transform.position.z + 0.00001f);
		CurtainDefaultGUI.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		// This curtain is never drawn; only its presence on layer 10 matters.
		CurtainDefaultGUI.renderer.enabled=false;
		
		//画面遷移防止用.
		CurtainDefaultGUI.layer = 10;
		
		// Slightly smaller z than the window, so buttons and texts lie in front of it along z.
		Vector3 posPopBG = new Vector3( 0.0f, 0.0f,parentPopBG.transform.position.z-0.0001f);
		// Two UV rects give the button its normal and pressed images, selected by ChangeTexture(0)
		// and ChangeTexture(1).
		rcno = new int[]{2,3};
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcno);
		tempBtn = GUI3DTextureBase.Instantiate(
			0 ,posPopBG ,rc ,this.textureImagePaths[rcno[0]] , 
			baseMaterial ,gm.m_ScaleGUI , 
			func ,
			GUIDefine.GUIAnchor.MiddleCenter ,false ,-1
		);
		// Shifting by half the window size moves the origin to the window's lower-left corner; the
		// next translate places the button at 50% of the width and 15% of the height. Example:
		// with 354x386, the net move is (0, -193 + 57.9) = (0, -135.1) from the centre.
		tempBtn.transform.Translate(new Vector3(-this.popBGWidth/2,-this.popBGHeight/2,0));

		float tx = this.popBGWidth * 0.5f;
		float ty = this.popBGHeight * 0.15f;
		tempBtn.transform.Translate(new Vector3(tx,ty,0));
		
		tempBtn.transform.parent = GUI.transform;
		
		tempBtn.layer = 10+2;
		
		tempBtn.SetActive( false );
		// A completed click on a button built with these handlers closes the pop-up through OnEnd.
		func.onDown = this.OnBtnDown ;
		func.onUp = this.OnBtnUp ;
		func.onExit = this.OnBtnExit ;
		func.onUpAsButton = this.OnEnd ;
		
		rcno = new int[]{2,3};
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcno);
		endBtn = GUI3DTextureBase.Instantiate(
			0 ,posPopBG ,rc ,this.textureImagePaths[rcno[0]] , 
			baseMaterial ,gm.m_ScaleGUI , 
			func ,
			GUIDefine.GUIAnchor.MiddleCenter ,false ,-1
		);
		endBtn.transform.Translate(new Vector3(-this.popBGWidth/2,-this.popBGHeight/2,0));
		
		//ボタンのテキスト関連.
		tx = this.popBGWidth * 0.5f;
		ty = this.popBGHeight * 0.18f;
		// Same placement as tempBtn but 18% up the window.
		endBtn.transform.Translate(new Vector3(tx,ty,0));
		
		endBtn.transform.parent = GUI.transform;
		
		endBtn.layer = 10+2 ;
		
		func.onDown = null ;
		func.onUp = null ;
		func.onExit = null ;
		func.onUpAsButton = null ;

		Color cl = Color.black;
		string tmpData = System.String.Empty;
		TextAnchor anchor = TextAnchor.UpperCenter;
		TextAlignment align = TextAlignment.Left;
		
        int fontSize = 54;

		// Placeholder text; setInfo replaces it with real values.
		tmpData = "婚活レベルが＊＊にアップしました";
		explain0 = GUI3DTextBase.Instantiate(0,tmpData,posPopBG,anchor,align ,fontSize,cl,textFuncion,null);
		explain0.transform.position = this.parentPopBG.transform.position;
		explain0.transform.Translate(-this.popBGWidth/2,-this.popBGHeight/2,-0.0001f);
		
		tx = this.popBGWidth * 0.5f;
		ty = this.popBGHeight * 0.83f;
		// The three texts sit at 83%, 69% and 53% of the window height, centred horizontally.
		explain0.transform.Translate(tx,ty,0);
		explain0.transform.parent = GUI.transform;
		// Collider off so the text doesn't take mouse events from the buttons below it.
		explain0.GetComponent<MeshCollider>().enabled=false ;
		explain0.layer = 10+2 ;
		
		//テキスト用としても先ほど作ったマテリアルを使用.
		//画面上の全部で1つのマテリアルをしようするようにすると、ドローコールを減らすことができる.
	    this.baseTextMaterial = explain0.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		fontSize=54;
		tmpData = "友達枠が＊＊アップしました";
		anchor = TextAnchor.UpperCenter;
		align = TextAlignment.Center;
		explain1 = GUI3DTextBase.Instantiate(0,tmpData,posPopBG,anchor,align ,fontSize,cl,textFuncion,null);
		explain1.transform.position = this.parentPopBG.transform.position;
		explain1.transform.Translate(-this.popBGWidth/2,-this.popBGHeight/2,-0.0001f);
		
		tx = this.popBGWidth * 0.5f;
		ty = this.popBGHeight * 0.69f;
		explain1.transform.Translate(tx,ty,0);
		explain1.transform.parent = GUI.transform;
		explain1.GetComponent<MeshCollider>().enabled=false ;
		explain1.layer = 10+2 ;
		
		
		fontSize = 54;
		tmpData = "婚活レベルが＊＊にアップしました";
		anchor = TextAnchor.UpperCenter;
		align = TextAlignment.Center;
		explain2 = GUI3DTextBase.Instantiate(0,tmpData,posPopBG,anchor,align ,fontSize,cl,textFuncion,null);
		explain2.transform.position = this.parentPopBG.transform.position;
		explain2.transform.Translate(-this.popBGWidth/2,-this.popBGHeight/2,-0.0001f);
		tx = this.popBGWidth * 0.5f;
		ty = this.popBGHeight * 0.53f;
		explain2.transform.Translate(tx,ty,0);
		explain2.transform.parent = GUI.transform;
		explain2.GetComponent<MeshCollider>().enabled=false ;
		explain2.layer = 10+2 ;
		
		// Example: window height 386 on a screen 960 high gives -673, so the window's top edge
		// (-673 + 193 = -480) lies at the lower edge of a view centred on 0.
		initPosY = -(this.popBGHeight + gm.m_screen_height)/2;
	}
	
	/*!
	 *	@brief	終了した場合.
	 *	@note	なし.
	 */	
	public void OnEnd( GUI3DTextureBase gui )
	{
		// Restores the normal button image before the pop-up slides away.
		gui.ChangeTexture(0);
		//非表示に.
		this.Hide();
	}
	
	/*!
	 *	@brief	表示情報を設定する.
	 *	@note	なし.
	 *	@return	なし.
	 */	
	public void setInfo()
	{
		AppGameData gm = AppFunc.Instance().getGameData();
		AppUserData um = AppFunc.Instance().getUserData();
		
		string msg = string.Empty;
		msg = "婚活レベルが" + um.m_user.marriyLevel + "になりました";
		this.explain0.GetComponent<GUI3DTextBase>().ChangeText(msg) ;
		
		msg = string.Empty;
		
		// When no friend slots were added, explain1 is set to the empty string.
		if(gm.m_klevelInfo.addFriendPow > 0 ) {
			msg = "友達枠が" + gm.m_klevelInfo.addFriendPow.ToString() + "増加しました";
		}
		this.explain1.GetComponent<GUI3DTextBase>().ChangeText(msg) ;
		
		msg = string.Empty;
		
        // The third line differs depending on whether the user's level is below the level needed
        // to propose.
        if( um.m_user.marriyLevel < AppDefine.PROPOSE_MARRIAGE_LEVEL_NEED ) {
            msg = "婚活レベルが" + AppDefine.PROPOSE_MARRIAGE_LEVEL_NEED.ToString() +  "以上になると\nプロポーズができるようになります！";
		} else{
            msg = "婚活レベルが" + AppDefine.PROPOSE_MARRIAGE_LEVEL_NEED.ToString() + "以上ですので\nプロポーズができます";
		}
		this.explain2.GetComponent<GUI3DTextBase>().ChangeText(msg) ;
	}
	
	/*!
	 *	@brief	ボタンの押下状態.
	 *	@note	なし.
	 *	@return	なし.
	 */	
	public void OnBtnDown( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(1);
	}

	/*!
	 *	@brief	ボタンのクリック完了状態.
	 *	@note	なし.
	 *	@return	なし.
	 */	
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
	
	/*!
	 *	@brief	ボタンからの離脱状態.
	 *	@note	なし.
	 *	@return	なし.
	 */	
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}

	/*!
	 *	@brief	ボタンの動作を変更する処理.
	 *	@note	なし.
	 *	@return	なし.
	 */		
	public void ChangeTempBtnFunc( GUIDefine.OnMouseDelegate< GUI3DTextureBase > func ){
		// tempBtn's up-as-button callback is fired by Update when the closing slide ends, so this
		// is how a caller learns the pop-up has finished.
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(
			func
		);
	}

	//=============================================================================
	/*!
	 *	@brief	ポップアップを表示.
	 *	@note	なし.
	 */
	public void Rise()
	{
		this.CurtainDefault.SetActive( true );
		this.CurtainDefaultGUI.SetActive( true );
		// The offset is relative; Update moves the object back to the origin after each slide so
		// the next Rise starts from 0.
		this.SetInitPosition();
		this.gameObject.SetActive(true);
		//表示アニメーション.
		this.dirAnime = 1;
		this.isAnime = true;

		// At 100 units a frame, a start of -673 passes 0 after 7 frames (-673 + 700 = 27) and
		// Update snaps it to 0.
		moveY = consMoveY;
		
		//ポップアップが表示されたら、UI操作は効かないようにしておく.
		AppManager.GetAppManager().loadMaskActive(false);
	}

	//=============================================================================
	/*!
	 *	@brief	非表示.
	 *	@note	なし.
	 */
	public void Hide( )
	{
		// Positive moveY means the pop-up is still opening; it is switched to the downward speed
		// so closing moves down.
		if(this.moveY > 0)
		{
			this.moveY = - consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		//非表示アニメーション.
		this.dirAnime = -1;
		this.isAnime = true;
	}
	
	/*!
	 *	@brief	初期位置.
	 *	@note	なし.
	 */
	public void SetInitPosition()
	{
		//見えないところに置いておく.
		this.gameObject.transform.Translate(0 ,initPosY ,0);
	}
	
	//=============================================================================
	/*!
	 *	@brief	更新.
	 *	@note	なし.
	 */
	void Update ()
	{
		if( this.isAnime == true ){
			
			AppGameData gm = AppFunc.Instance().getGameData();
			
			//移動量計算.
			this.gameObject.transform.Translate(0,moveY,0);
			//表示.
			switch( this.dirAnime ){
			case 1:
				//開く処理.
				if(this.moveY > 0)
				{
					//画面上に来たら.
					if(this.gameObject.transform.position.y > 0){
						this.gameObject.transform.position = new Vector3(0,0);
						
						//消えるときの移動量を設定する.
						this.moveY = - consMoveY * gm.m_screenGUIRect.height * 5;
						
						this.isAnime = false;
					}
				}
				break;
			// Closing ends once the object reaches or passes initPosY.
			case -1:
				//消える処理.
				if(this.gameObject.transform.position.y <= this.initPosY)
				{
					//Screen indicator非表示
					CommonFunc.Instance().loadScreenIndicator( false ,IndicatorColorKind.White);
					
					//消えるときの移動量を元に戻す.
					//表示する時の移動量に戻す.
					this.moveY = consMoveY * gm.m_screenGUIRect.height;
					
					this.isAnime = false;
					
					//非表示に.
					tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
					
					this.setActive(false);
					this.gameObject.SetActive(false);
					//表示位置に戻しておく.
					this.gameObject.transform.position = new Vector3(0,0);
				}
				break;
			default:
				break;
			}
		}
	}
}
