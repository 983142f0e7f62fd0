/*
 * Plays a couple-level-up sequence: a sprite animation runs, then a popup with the new level and
 * farm-growth text slides up from below the screen and later slides back down. One of the two
 * Instantiate overloads attaches it under a farm or quest parent's GUI, scales the popup size to
 * the screen and leaves it inactive. setActive(true) builds every display object through InitView,
 * and setActive(false) destroys them. setInfo and StartShow need that build to have run. Update
 * then moves from Scene.Update, which watches the animation, to Scene.Wait, which slides the popup
 * using moveY, dirAnime and isAnime.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoupleLevelUpShow: MonoBehaviour {
	public	MainFarmBase		parentFarm{ get; private set;}
	public	QuestBase			parentQuest{ get; private set;}
	// メンバー変数
	
	public	const	float					changeFrame = 19.0f;
	/// <summary>
	/// Screen fractions until Init multiplies them by the screen size; a width of 1080 turns
	/// 0.52535 into about 567.4.
	/// </summary>
	public	float							popBGWidth = 0.52535f;
	public	float							popBGHeight = 0.87291f;

	public	bool					initCreateFlag = true;

	public	GameObject				nullpopBG;
	public	List<GameObject>		popBGs;	//	メッセージボックスの背景格納用
	public	GameObject				parentPopBG;
	public	Material				matPopBG;

	public	Scene					scene;
	public	GameObject				levelText;
	public	GameObject				fieldText;

	public	GameObject				GUI{ get; private set;}
	public	GameObject				showGUI{ get; private set;}
	public	GameObject				expText{get;private set;}
	public	GameObject				comment0{ get; private set;}
	public	GameObject				comment1{get; private set;}
	public	GameObject				endBtn{get; private set;}
	public	GameObject				yesBtn{get; private set;}
	public	GameObject				noBtn{get; private set;}

	public	bool					isAnime{ get; private set;}
	/// <summary>
	/// 1 while rising into view and -1 while falling away; Update picks its stop test by this
	/// value.
	/// </summary>
	public	int						dirAnime{ get; private set;}
	/// <summary>
	/// Y distance added every Update call in Scene.Wait, not scaled by time; positive moves up.
	/// </summary>
	public	float					moveY{ get; private set;}
	/// <summary>
	/// Base speed, set to 100 by both Init overloads.
	/// </summary>
	public	float					consMoveY;
	//	最初の座標
	public	float					initPosY{ get; private set;}

	public	GameObject				CurtainDefault3D{ get; private set;}

	public	string[]				textureImagePaths;
	public	Texture2D[]				texBase;
	public	Texture2D				texMain;
	public	Rect[]					rectUVs;
	public	Material				baseMaterial;
	public	Material				baseTextMaterial;

	public	GameObject				directShow;
	public	SsSprite				m_sprite;
	public	float					animeFrameNow;
	public	bool					changeFlag;

	// キャッシュ用
	public	Vector3					cameraPos;
	public	float					cameraSize;
	public	int						nextAddFarmLevel;
	public	int						level;
	
	// 静的生成メソッド(MainFarmBase用)
	public static CoupleLevelUpShow Instantiate( MainFarmBase parent ){
		// Both overloads build the same object; only the parent type and the Init overload differ.
		GameObject	obj = new GameObject("CoupleLevelUpShow");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<CoupleLevelUpShow>();
		obj.GetComponent<CoupleLevelUpShow>().Init( parent );
		
		return obj.GetComponent<CoupleLevelUpShow>();
	}
	
	// 初期化(MainFarmBase用)
	public void Init( MainFarmBase parent ){
		parentFarm = parent;
		parentQuest = null;
		consMoveY = 100;

		// Scaled once here; InitView, setInfo's layout and initPosY all read these screen-sized
		// values.
		popBGWidth						*= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight						*= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();	//	メッセージボックスの背景格納用	
		
		AppGameData		gameData	                  = AppFunc.Instance().getGameData();
		
		// Nothing is visible or built yet; the caller's setActive(true) runs InitView.
		gameObject.SetActive(false);
	}

	//	静的生成メソッド(QuestBase用)
	public static CoupleLevelUpShow Instantiate( QuestBase parent ){
		GameObject	obj = new GameObject("CoupleLevelUpShow");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<CoupleLevelUpShow>();
		obj.GetComponent<CoupleLevelUpShow>().Init( parent );
		
		return obj.GetComponent<CoupleLevelUpShow>();
	}
	
	//	初期化(QuestBase用)
	public void Init( QuestBase parent ){
		parentFarm = null;
		parentQuest = parent;
		consMoveY = 100;

		popBGWidth						*= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight						*= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();	//	メッセージボックスの背景格納用	
		
		AppGameData		gameData	                  = AppFunc.Instance().getGameData();
		
		gameObject.SetActive(false);
	}
	
	// Destroy
	public	void 	OnDestroy(){
		// setActive(false) below also destroys the GUI roots, so destroying the component releases
		// everything InitView made.
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		setActive( false );
	}
	
	//	アクティブ設定
	public void setActive( bool isActive ){
		//	アクティブ設定
		gameObject.SetActive( isActive );
		
		//	非アクティブ時のみ
		if( !isActive ){
			//	テクスチャを解放
			Destroy( texMain );
			// InitView allocates the atlas, materials and GUI roots anew on every activation, so
			// each deactivation releases them here; children under GUI and showGUI go with their
			// parents.
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			
			//	各オブジェクトの破棄
			Destroy( parentPopBG );
			Destroy( matPopBG );
			Destroy( GUI );
			Destroy( showGUI );
			Destroy( CurtainDefault3D );
		}
		else{
			//	再初期化
			InitView();
			
			// 未使用アセットのアンロード
			Resources.UnloadUnusedAssets ();
			
			// スクリーンインジケータの閉じるタイプの画像読み込み開始
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			
			//	アクションのアイコンを非表示にする
			if( parentFarm != null )
			     parentFarm.shortMenu.shortMenuViewActive(false);
			else if( parentQuest != null )
    				parentQuest.shortMenu.shortMenuViewActive(false);
		}
	}
	
	//	再初期化
	public void InitView(){
		AppGameData		gameData	= AppFunc.Instance().getGameData();
		AppUserData		userData	= AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate< GUI3DTextBase > 		dlgText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate< GUI3DTextureBase > 	dlgSquare = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3	escapePos = new Vector3(0.0f, 0.0f, 0.0f);

		//	原点2Dオブジェクト生成
		GUI			= new GameObject("GUI");
		GUI.transform.parent	= gameObject.transform;
		
		//	表情表示用GUI
		showGUI	= new GameObject("showGUI");
		showGUI.transform.parent = gameObject.transform;
		
		//	各種GUIオブジェクト生成
		parentPopBG		= new GameObject("parentPopBG");
		parentPopBG.transform.parent	= GUI.transform;
		
		// カメラの情報を持たせる
		cameraPos = new Vector3();
		cameraSize = -1;
		
		initCreateFlag = false;
		
		// Indices here are also indices into rectUVs after packing: 0 for the hidden placeholder,
		// 1 for the curtain, 2 and 3 for the button images.
		string[]			texs = {
							"Image/null",
							"Image/black_alpha",
							"Image/GUI/Button/button_193_0",
							"Image/GUI/Button/button_193_1"
		};
		textureImagePaths = texs;
		
		texBase								= new Texture2D[textureImagePaths.Length];
		for(var i = 0;i < textureImagePaths.Length;i++){
			texBase[i]							= (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain								= new Texture2D(0,0);
		// Packs the loaded images into one atlas of at most 4096 pixels with 1 pixel padding; the
		// returned UV rects follow texBase's order.
		rectUVs								= texMain.PackTextures(texBase,1,4096,false);
		baseMaterial						= new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture			= texMain;
		baseMaterial.color					= new Color(1.0f,1.0f,1.0f,1.0f);
		// Drops the references to the source textures once they are packed into texMain.
		for(var i = 0;i < textureImagePaths.Length;i++){
			texBase[i] = null;
		}
		System.GC.Collect();


		AppTextureData	textureData = AppFunc.Instance().getTextureData();
		
		// Material
		matPopBG = CommonFunc.Instance().createMaterial( 1.0f );
		
		// ポップアップ背景
		CommonFunc.Instance().setNinePlanePopWindow( textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 10, 1.0f, popBGs, textureData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, dlgSquare );
		parentPopBG.transform.position	= CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, -5.0f ) );
		
		Rect[]				rectUVsLocal;
		int[]				UVsIndex	= {0};
		rectUVsLocal						= new Rect[1];
		UVsIndex							= new int[1];
		rectUVsLocal						= CommonFunc.Instance().getGUI3DRectArray(rectUVs,UVsIndex);
		nullpopBG							= GUI3DTextureBase.Instantiate(0,new Vector3(0.0f,0.0f,-5.0f),rectUVsLocal,textureImagePaths[UVsIndex[0]],baseMaterial,gameData.m_ScaleGUI,dlgSquare,GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent			= GUI.transform;
		// Later elements are built with the material the placeholder ended up using, so they all
		// share one instance.
		baseMaterial						= nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;		// 基本形のマテリアルを再利用する
		nullpopBG.SetActive(false);
		
		UVsIndex							= new int[1];
		UVsIndex							= new int[]{1};
		rectUVsLocal						= CommonFunc.Instance().getGUI3DRectArray(rectUVs,UVsIndex);
		CurtainDefault3D							= GUI3DTextureBase.Instantiate(0,new Vector3(0,0,0),rectUVsLocal, textureImagePaths[UVsIndex[0]],baseMaterial,gameData.m_ScaleGUI,dlgSquare,GUIDefine.GUIAnchor.MiddleCenter);
		// Offsets the curtain's depth relative to the popup root.
		CurtainDefault3D.transform.Translate(0,0,parentPopBG.transform.position.z+0.00001f);//奥にずらす
		CurtainDefault3D.transform.localScale   	= CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer						= 10;
		// Kept invisible until the animation ends; Update turns rendering on.
		CurtainDefault3D.renderer.enabled			= false;
		
		
		Vector3		localPosition			= new Vector3( 0, 0, parentPopBG.transform.position.z-0.0001f );
		string		message					= "カップルレベルが" + userData.m_farmCouple.level.ToString() + "に上がりました";
		message		= CommonFunc.Instance().setAutomaticCarrierReturn3D( message, 56, (int)(popBGWidth * 0.95f) );
		levelText					= GUI3DTextBase.Instantiate( 0, message, localPosition, TextAnchor.UpperCenter, TextAlignment.Center, 56, Color.black, dlgText, baseTextMaterial );
		// Net offset from centre is (0, 0.3h): -h/2 here plus 0.8h below, so a 600-high popup puts
		// this text 180 above centre. fieldText ends at the centre and endBtn at -0.35h.
		levelText.transform.Translate( new Vector3( -popBGWidth/2f, -popBGHeight/2f, 0 ) );
		float		spaceX						= popBGWidth * 0.5f;
		float		spaceY						= popBGHeight * 0.8f;
		//	ボクセル分ずらす
		levelText.transform.Translate( spaceX, spaceY, 0 );
		levelText.layer				= 10;
		levelText.transform.parent	= GUI.transform;
		
		message		= "カップルレベルが" + userData.m_farmCouple.nextFarmPtLevel.ToString() + "になると\n";
		message		= CommonFunc.Instance().setAutomaticCarrierReturn3D( message, 56, (int)(popBGWidth * 0.95f) );
		fieldText					= GUI3DTextBase.Instantiate( 0, message, localPosition, TextAnchor.UpperCenter, TextAlignment.Center, 56, Color.black, dlgText, baseTextMaterial );
		fieldText.transform.Translate( new Vector3( -popBGWidth/2f, -popBGHeight/2f, 0 ) );
		spaceX						= popBGWidth * 0.5f;
		spaceY						= popBGHeight * 0.5f;
		//	ボクセル分ずらす
		fieldText.transform.Translate( spaceX, spaceY, 0 );
		fieldText.layer				= 10;
		fieldText.transform.parent	= GUI.transform;
		
		
		// endBtn is created while dlgSquare carries the press/release image handlers and OnYes as
		// its click action.
		dlgSquare.onDown			= OnBtnDown;
		dlgSquare.onUp				= OnBtnUp;
		dlgSquare.onExit			= OnBtnExit;
		dlgSquare.onUpAsButton		= OnYes;
		
		//	次のボタン
		UVsIndex					= new int[2];
		UVsIndex					= new int[]{2,3};
		rectUVsLocal				= CommonFunc.Instance().getGUI3DRectArray(rectUVs,UVsIndex);
		endBtn						= GUI3DTextureBase.Instantiate(0, localPosition, rectUVsLocal, textureImagePaths[UVsIndex[0]], baseMaterial, gameData.m_ScaleGUI, dlgSquare,GUIDefine.GUIAnchor.MiddleCenter);
		endBtn.transform.Translate( new Vector3( -popBGWidth/2, -popBGHeight/2) );
		spaceX						= popBGWidth * 0.5f;
		spaceY						= popBGHeight * 0.15f;
		endBtn.transform.Translate( new Vector3( spaceX, spaceY, 0  ) );		
		endBtn.transform.parent		= GUI.transform;
		endBtn.layer				= 10;
		
		// yesBtn and noBtn are created with no click action; callers supply them through
		// ChangeYesBtnFunc and ChangeNoBtnFunc.
		dlgSquare.onUpAsButton		= null;
		UVsIndex					= new int[2];
		UVsIndex					= new int[]{2,3};
		rectUVsLocal				= CommonFunc.Instance().getGUI3DRectArray(rectUVs,UVsIndex);
		yesBtn						= GUI3DTextureBase.Instantiate(0, localPosition, rectUVsLocal, textureImagePaths[UVsIndex[0]], baseMaterial, gameData.m_ScaleGUI, dlgSquare,GUIDefine.GUIAnchor.MiddleCenter);
		yesBtn.transform.parent		= GUI.transform;
		yesBtn.SetActive(false);
		
		//	Noボタン
		noBtn						= GUI3DTextureBase.Instantiate(0, localPosition, rectUVsLocal, textureImagePaths[UVsIndex[0]], baseMaterial, gameData.m_ScaleGUI, dlgSquare,GUIDefine.GUIAnchor.MiddleCenter);
		noBtn.transform.parent		= GUI.transform;
		noBtn.SetActive(false);
		dlgSquare.onDown			= null;
		dlgSquare.onUp				= null;
		dlgSquare.onExit			= null;
		dlgSquare.onUpAsButton		= null;
		
	
		// The popup stays hidden during the animation; Rise shows it.
		GUI.SetActive(false);

		directShow							= (GameObject)Instantiate(Resources.Load("Prefab/AvatarShow"));
		directShow.transform.position		= new Vector3(0, 0, -5);
		// Scale grows linearly with screen width and height.
		directShow.transform.localScale		= new Vector3(0.0008818342f*gameData.m_screenRect.width, 0.0015625f*gameData.m_screenRect.height,1);
		directShow.transform.parent			= gameObject.transform;
		// The final parent is showGUI, so hiding showGUI in Rise hides the animation.
		directShow.transform.parent = showGUI.transform;
		directShow.layer					= 10;
		directShow.SetActive(false);
		m_sprite		= directShow.GetComponent<SsSprite>();
		m_sprite.PlayAtStart = false;
		// Held paused until StartShow plays it.
		m_sprite.Pause();
		m_sprite.Animation		= (SsAnimation)Resources.Load("Animation/level up/assets/LEVEL_UP_anime_1_ssa");
		m_sprite.StartFrame			= 0;
		
		// Half the popup height plus half the screen height below the origin, so the popup starts
		// off screen; for a 600-high popup on a 1280-high screen this is -940.
		initPosY						= -(popBGHeight + gameData.m_screen_height)/2;
	}
	
	// 演出開始
	public void StartShow(){
		// 音を声
		SingletonAudio<SoundPlayer>.instance.stopBGM(0);
		// The music is stopped here; Update starts the farm music again once the animation ends.
		SingletonAudio<SoundPlayer>.instance.playSE( "levelup" );
			
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		CurtainDefault3D.SetActive(true);
		// Active but not drawn until the animation finishes.
		CurtainDefault3D.renderer.enabled = false;
		
		
		
		m_sprite.Play();

		// 演出にする
		scene			= Scene.Update;
		
		// アニメーションの始まりのフレームで設定
		m_sprite.StartFrame			= 0;
		// Clearing the frame stored by a previous show keeps Update from treating the first frame
		// as the end.
		animeFrameNow	= 0.0f;
		directShow.SetActive(true);
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Must follow setActive(true), since levelText and fieldText are created in InitView; a
	/// nextAddFarmLevel of -1 selects the "no further growth" message.
	/// </summary>
	public void setInfo( int level, int exp, int nextAddFarmLevel ){
		AppUserData		userData				= AppFunc.Instance().getUserData();
		string			str						= string.Empty;

		this.level					= level;
		this.nextAddFarmLevel		= nextAddFarmLevel;
		
		str		= "カップルレベルが上がりました！\n" +
					"カップルレベルが" + level.ToString() + "に\n" +
					"なりました";
		// Replaces the placeholder text built in InitView.
		levelText.GetComponent<GUI3DTextBase>().ChangeText( str );
		
		if( nextAddFarmLevel != -1 ){
			str		= "次はカップルレベルが" + nextAddFarmLevel.ToString() + "になると\n" +
				"カップル農園が1段階広くなります。\n" +
					"(最大" + AppDefine.FARM_COUPLE_FIELD_LEVEL_MAX.ToString()+ "段階)";
		}
		else{
			str		= "これ以上カップル農園が広くなりません\n" +
				"(最大" + AppDefine.FARM_COUPLE_FIELD_LEVEL_MAX.ToString()+ "段階)";
		}
		
		fieldText.GetComponent<GUI3DTextBase>().ChangeText( str );
		
		CommonFunc.Instance().debugLog( str );
	}

	#region -- OKButton --
	
	/// <summary>
	/// Default click action of endBtn: plays a sound, shows the indicator, resets the position and
	/// starts the slide down.
	/// </summary>
	public void OnYes( GUI3DTextureBase gui ){
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		// Resetting to the origin gives the fall a known start whether or not the rise had
		// finished.
		gameObject.transform.position = new Vector3(0,0,0);
		
		if( parentFarm != null ){
			CommonFunc.Instance().debugLog("farm??");
		}
		else{
			CommonFunc.Instance().debugLog("quest??");
		}
		
		Hide();
	}
	
	#endregion

	/// <summary>
	/// Swaps endBtn's mouse handlers, replacing the OnYes action set in InitView.
	/// </summary>
	public void ChangeEndBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func ){
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}

	public void ChangeYesBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func ){
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}

	public void ChangeNoBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func ){
		noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}

	//	ボタンを押した
	public void OnBtnDown( GUI3DTextureBase gui ){
		// Shows the pressed image; OnBtnUp and OnBtnExit return to image 0.
		gui.ChangeTexture( 1 );
	}
	//	ボタンを押し終わった
	public void OnBtnUp( GUI3DTextureBase gui ){
		gui.ChangeTexture( 0 );
	}
	//	ボタン範囲外に移動した
	public void OnBtnExit( GUI3DTextureBase gui ){
		gui.ChangeTexture( 0 );
	}
	
#region others
	
	//	その後の処理・表示
	public void Rise(){
		// SetInitPosition translates relatively, so the object must be at the origin here; with
		// consMoveY 100 and initPosY -940, the popup passes 0 after ten calls and is snapped back
		// to 0.
		SetInitPosition();
		showGUI.SetActive( false );
		
		GUI.SetActive( true );
		dirAnime			= 1;
		isAnime				= true;
		moveY				= consMoveY;
		
		AppManager.GetAppManager().loadMaskActive( false );
	}
	
	//	消すときはどうすそ（笑）
	public void Hide(){
		//	アフィン移動
		if( moveY > 0 ){
			// Only replaces a still-positive speed, i.e. when closing before the rise finished;
			// after a full rise, Update has already set this falling speed.
			moveY			= -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime			= -1;
		isAnime				= true;
	}
	
	//	最初の座標に戻す
	public void SetInitPosition(){
		// Relative move; OnYes and the end of the fall reset the position to the origin so the
		// next call lands on initPosY again.
		gameObject.transform.Translate( 0, initPosY, 0 );
	}
	
	
#endregion
	
	void Update () {
		// シーンによって処理を分岐
		switch( scene )
		{
		case Scene.Update:
			// The end is detected when the current frame drops below the last recorded one, i.e.
			// the animation has wrapped back.
			if( animeFrameNow > m_sprite._animeFrame ){
				AppGameData		gameData	= AppFunc.Instance().getGameData();
				AppUserData		userData	= AppFunc.Instance().getUserData();
				
				// アニメーション再生終了
				m_sprite.AnimFrame		= m_sprite.EndFrame;
				m_sprite.StartFrame		= m_sprite.EndFrame;
				m_sprite.Speed			= 0.0f;
				m_sprite.Pause();
				CurtainDefault3D.renderer.enabled = true;
				// The solo-farm music plays when the selected user is this user or none is
				// selected and the farm type is 0; otherwise the couple-farm music plays.
				if( ( userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0 ) && (int)gameData.m_selectFarmType == 0 )
				{
					SingletonAudio<SoundPlayer>.instance.playBGM( "nouenOne", 0.00001f, true );
				}
				else{ SingletonAudio<SoundPlayer>.instance.playBGM( "nouenCouple", 0.00001f, true ); }
				
				Rise();
				scene					= Scene.Wait;
			}
			else{
				animeFrameNow	= m_sprite._animeFrame;
			}
			break;
			
		case Scene.Wait:
			if(isAnime){
				AppGameData	gameData	= AppFunc.Instance().getGameData();
				// Moves by moveY each call; the dirAnime case below decides when to stop.
				gameObject.transform.Translate( 0, moveY, 0 );
				
				switch(dirAnime){
				case 1:
					if( moveY > 0 ){
						if( gameObject.transform.position.y > 0 ){
							gameObject.transform.position	= new Vector3(0,0,0);
							// An overshoot past 0 is snapped to the origin, and moveY is preset to
							// the falling speed for Hide.
							moveY							= -consMoveY * gameData.m_screenGUIRect.height * 5;
							isAnime							= false;
						}
					}
					break;
					
				case -1:
					// noBtn's OnMouseUpAsButton is called before setActive(false), which destroys
					// GUI and the button with it.
					if( gameObject.transform.position.y <= initPosY ){
						CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
						// Restores a positive speed so Hide's check sees the rise state again.
						moveY							= consMoveY * gameData.m_screenGUIRect.height;
						isAnime							= false;
						noBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
						setActive(false);
						CurtainDefault3D.SetActive(false);
						gameObject.SetActive(false);
						// Back at the origin so the next SetInitPosition lands on initPosY.
						gameObject.transform.position	= new Vector3(0,0,0);
					}
					break;
				}
			}
			break;
		}
	}
	
	//	シーン
	public enum Scene {
		/// <summary>
		/// Update plays the animation; Wait runs the popup slide.
		/// </summary>
		Update,
		Wait
	};
}
