/*
 * Shows a panel of two buttons cut from one packed atlas. One toggles the farm's trout display;
 * the other opens the event bonuses popup and is shown only while some event or bonus is in force.
 * Rise rebuilds the view through setActive, refreshes both buttons with setIcon, shifts the panel
 * left by one button width and starts the slide. Update then moves the panel right until it rests
 * at x 0. OnPush routes taps by the id each button was given at creation.
 */
using UnityEngine;

public class FarmLeftGUI : MonoBehaviour
{
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveX { get; private set; }
	/// <summary>
	/// Set to 100 by Init, so the inbound step is positive and the panel moves right toward zero.
	/// </summary>
	public float consMoveX;
	/// <summary>
	/// Minus the trout button's width. SetInitPosition moves the panel by it, and the return slide
	/// stops once x falls to it.
	/// </summary>
	public float initPosX { get; private set; }
	
	public const float closeTime = 20.0f;
	public const float speed = 0.03f;
	public const float changeTime = 2.0f;
	
	public MainFarmBase parentFarm { get; private set; }
	public GameObject GUI { get; private set; }

	public GameObject troutBtn { get; private set; }
	public GameObject eventStatusBtn { get; private set; }

	public string[] textureImagePaths;
	
	public Texture2D[] texBase;
	
	public Texture2D texMain;
	public Rect[] rectUVs;
	
	public Material baseMaterial;
	public Material baseTextMaterial;

	/// <summary>
	/// Values double as the button ids, which OnPush casts back to choose the action.
	/// </summary>
	public enum BtnKind
	{
		Banner = 0,
		Trout,
		EventStatus,
	}
	private BtnKind btnKind;

	public bool initCreateFlag = true;

	public float elapsedTime = 0.0f;
	private float bannerTime = 0.0f;
	private int bannerIdx = 0;

	public static FarmLeftGUI Instantiate(MainFarmBase parent)
	{
		GameObject instanceObj = new GameObject("FarmLeftGUI");

		instanceObj.transform.parent = parent.GUI.transform;
		instanceObj.AddComponent<FarmLeftGUI> ();
		
		instanceObj.GetComponent<FarmLeftGUI> ().Init (parent);
		
		return instanceObj.GetComponent<FarmLeftGUI> ();
	}
	
	public void Init( MainFarmBase parent )
	{
		this.parentFarm = parent;

		elapsedTime = 0.0f;
		bannerIdx = 0;
		consMoveX = 100.0f;

		AppGameData gameData = AppFunc.Instance().getGameData();

		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		setActive( false );
	}
	
	public void setActive(bool isActive)
	{
		// Deactivating destroys the atlas, both materials and the GUI root with both buttons.
		// Activating rebuilds them through InitView, which leaves the object inactive again.
		gameObject.SetActive(isActive);

		if( !isActive ){
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			Destroy( GUI );
		}
		else{
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		}
	}
	
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseDel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		Vector3 vec = new Vector3( 0.0f, 0.0f, 0.0f );

		bannerTime = 0.0f;
		elapsedTime = 0.0f;

		isAnime = false;

		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		initCreateFlag = false;

		//テクスチャ読み込みー＞名前登録名前を元に自動で読み込む
		//読み込むパスを登録
		textureImagePaths = new string[]{
			"Image/GUI/Parts/parts_083",
			"Image/GUI/Parts/parts_084",
			"Image/GUI/Button/button_323_0",
			"Image/GUI/Button/button_323_1",
			"Image/GUI/Button/button_up_000_0",
			"Image/GUI/Button/button_up_000_1"
		};
		
		//生成時は必ずリストを作って登録して生成すること
		//テクスチャリストの数を登録して、
		texBase = new Texture2D[ textureImagePaths.Length ];
		
		//データを読み込みます。
		//メモリに読み込んだ直後のデータ
		for ( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		
		//UVを1で作った場合が、Packする前の画像
		//Rect型で帰って来ます。従って
		//リフレッシュ用
		texMain = new Texture2D( 0, 0 );
		// Packs all six images with 1 pixel padding into an atlas at most 4096 a side. rectUVs[i]
		// matches textureImagePaths[i], so picNumber values are path indices.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		//ここでテクスチャからマテリアルを作成
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1f, 1f, 1f, 1f );
		
		//読み込んだテクスチャは削除します。
		for ( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[i] = null;
		}
		
		System.GC.Collect ();
		
		// Handlers are set on the shared delegate object before both buttons are created with it.
		mouseDelTex.onDown = OnDown;
		mouseDelTex.onUp = OnUp;
		mouseDelTex.onExit = OnExit;
		mouseDelTex.onUpAsButton = OnPush;
		
		//ここでGUIの座標を指定
		//本来であればUnityGUIが持っているz座標は0です。
		//なので必ずマイナスの値になります。
		vec = new Vector3( 0f, 0f, -3f );
		
		//位置、大きさ、UV座標などいろんなものをまとめて１枚のテクスチャから切り抜いて登録出来る
		//こんな感じでRect配列を作成して
		Rect[] rectArray = new Rect[2];
		// Images 2 and 3 go to the trout button; 4 and 5 go to the bonuses button below.
		int[] picNumber = new int[] { 2, 3 };
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, picNumber);
		
		//一発で登録します。ここで指定する７つのパラメーターはとても重要です。
		//layerは-1にすると親と同じになりますが、親のlayerが初期レイヤー(=0)だった場合
		//修正がかかりませんので、ポップアップ用のレイヤーを作っておいて０以外登録するようにしてください。
		troutBtn = GUI3DTextureBase.Instantiate(
			(int)BtnKind.Trout, 
			vec,
			rectArray, 
			textureImagePaths[picNumber[0]], 
			baseMaterial, 
			gameData.m_ScaleGUI, 
			mouseDelTex, 
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		troutBtn.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.0f, 0.15f, troutBtn.transform.position.z ) );
		float posX = troutBtn.transform.localScale.x / 2.0f;
		float posY = troutBtn.transform.localScale.y / 2.0f;
		// Shifts the button right and up by half its own size from the point at x 0: a 200 by 100
		// button moves by 100 and 50.
		troutBtn.transform.Translate( posX, posY, 0.0f );
		troutBtn.transform.parent = GUI.transform;
		troutBtn.layer = 10;
		
		//あとで使用する汎用マテリアルを登録
		baseMaterial = troutBtn.GetComponentInChildren<MeshRenderer>().sharedMaterial;


		rectArray = new Rect[2];
		picNumber = new int[] { 4, 5 };
		
		rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, picNumber);

		eventStatusBtn = GUI3DTextureBase.Instantiate(
			(int)BtnKind.EventStatus, 
			vec,
			rectArray, 
			textureImagePaths[picNumber[0]], 
			baseMaterial, 
			gameData.m_ScaleGUI, 
			mouseDelTex, 
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1);
		eventStatusBtn.transform.position = troutBtn.transform.position;
		eventStatusBtn.transform.localScale = new Vector3( eventStatusBtn.transform.localScale.x * 0.75f, eventStatusBtn.transform.localScale.y * 0.75f, eventStatusBtn.transform.localScale.z );
		// Offsets from the trout button's position so their left edges line up and the bonuses
		// button sits directly above. A 200 by 100 trout button and a 150 by 75 bonuses button
		// give -100 + 75 = -25 across and 50 + 37.5 = 87.5 up.
		posX = -troutBtn.transform.localScale.x / 2.0f + eventStatusBtn.transform.localScale.x / 2.0f;
		posY = troutBtn.transform.localScale.y / 2.0f + eventStatusBtn.transform.localScale.y / 2.0f;
		eventStatusBtn.transform.Translate( posX, posY, 0.0f );
		eventStatusBtn.transform.parent = GUI.transform;
		eventStatusBtn.layer = 10;
		
		mouseDelTex.onDown = null;
		mouseDelTex.onUp = null;
		mouseDelTex.onExit = null;
		mouseDelTex.onUpAsButton = null;

		//開始時のポジションを取得
		initPosX = -troutBtn.transform.localScale.x;
		
		gameObject.SetActive(false);
	}
	
	public void OnPush(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		// The id chosen at creation selects the action; Banner does nothing.
		BtnKind idNum = (BtnKind)gui.id;
		
		if( idNum == BtnKind.Banner ){
		}
		else if( idNum == BtnKind.Trout ){
			
			// Flips the farm's trout display flag; the button shows image 1 while it is on and
			// image 0 while off.
			if( !parentFarm.isTroutViewFlag ){
				parentFarm.isTroutViewFlag = true;
			}
			else{
				parentFarm.isTroutViewFlag = false;
			}

			if( parentFarm.isTroutViewFlag ){
				troutBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
			} else {
				troutBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
			}
					
			CommonFunc.Instance().setTroutAnimatioIsActive( parentFarm, parentFarm.isTroutViewFlag );
		}
		else if( idNum == BtnKind.EventStatus ){

			int harvestUpRate = userData.m_harvestUpRate;
			int eventHarvestUpRate = userData.m_eventHarvestUpRate;
			string eventHarvestUpExpiry = userData.m_eventHarvestUpExpiry;
			int eventCostDownRate = userData.m_eventCostDownRate;
			string eventCostDownExpiry = userData.m_eventCostDownExpiry;
			string divorceBonusExpiry = userData.m_divorceBonusExpiry;

			// Opens the popup with the user's bonus rates and expiry strings. It then closes the
			// short menu, blocks farm touches, shows the curtain and hides the farm GUI.
			parentFarm.eventStatusEffectPop.setActive(true);
			parentFarm.eventStatusEffectPop.setInfo( harvestUpRate, eventHarvestUpRate, eventHarvestUpExpiry, eventCostDownRate, eventCostDownExpiry, divorceBonusExpiry );
			parentFarm.eventStatusEffectPop.Rise();
			parentFarm.shortMenu.shortMenuActive( false, false );
			parentFarm.SetTouchEnable( false );
			parentFarm.CurtainDefault3D.SetActive(true);
			parentFarm.SetGUIActive( false );
		}

		// Runs for every button kind; after it, the indicator shown at the start is hidden.
		CommonFunc.Instance().troutLevelUpAnimationClear( parentFarm );
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
	}

	public void setIcon()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		// The bonuses button is hidden here; setEventStastus turns it back on while one runs.
		eventStatusBtn.SetActive( false );
		setEventStastus( eventStatusBtn );

		if( parentFarm.isTroutViewFlag ){
			troutBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
		} else {
			troutBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}
	}
	
	public void setEventStastus( GameObject gObj )
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		bool flag = false;
		// Server request time, not the device clock, is the reference for every expiry check.
		System.DateTime today = CommonFunc.Instance().getServerRequestTime();

		int harvestUpRate = userData.m_harvestUpRate;
		int eventHarvestUpRate = userData.m_eventHarvestUpRate;
		string eventHarvestUpExpiry = userData.m_eventHarvestUpExpiry;
		int eventCostDownRate = userData.m_eventCostDownRate;
		string eventCostDownExpiry = userData.m_eventCostDownExpiry;
		string divorceBonusExpiry = userData.m_divorceBonusExpiry;

		// Any event other than the two object harvest kinds that is running now, start inclusive
		// and end exclusive, turns the button on.
		foreach( EventInfo eInfo in gameData.m_eventInfo ){
			
			if( eInfo.kind == EventKind.ObjectHarvest || 
			    eInfo.kind == EventKind.ObjectFAH ){
				continue;
			}
			
			System.DateTime stDttm = CommonFunc.Instance().setDateTime( eInfo.stDttm, false );
			System.DateTime edDttm = CommonFunc.Instance().setDateTime( eInfo.edDttm, false );
			
			if( stDttm <= today &&
			    today < edDttm ){

				flag = true;
				break;
			}
		}
		
		// Later checks run only while nothing has matched: a standing harvest rate above zero, or
		// a timed harvest or cost-down rate above zero before its expiry. Example: with no events
		// and a harvest rate of 0, an event harvest rate of 10 expiring after today is enough.
		if( !flag && 0 < harvestUpRate ){
			flag = true;
		}

		if( !flag ){

			System.DateTime dtTen = CommonFunc.Instance().setDateTime( eventHarvestUpExpiry, false );

			if( 0 < eventHarvestUpRate && today < dtTen ){
				flag = true;
			}
		}

		if( !flag ){
			
			System.DateTime dtTen = CommonFunc.Instance().setDateTime( eventCostDownExpiry, false );
			
			if( 0 < eventCostDownRate && today < dtTen ){
				flag = true;
			}
		}

		if( !flag ){
			
			// Unlike the checks above, this one has no rate and depends on the expiry alone.
			System.DateTime dtTen = CommonFunc.Instance().setDateTime( divorceBonusExpiry, false );
			
			if( today < dtTen ){
				flag = true;
			}
		}

		
		gObj.SetActive( flag );
	}
	
	public void Rise()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		if( isAnime ){
			

			// A Rise during a slide reverses a return in progress; on a resting panel it resets
			// elapsedTime to closeTime.
			switch( dirAnime ){
				
			case 1:
				break;
				
			case -1:
				gameObject.SetActive(true);
				
				dirAnime = 1;
				moveX = consMoveX * gameData.m_screenGUIRect.width;
				break;
				
			case 2:
				elapsedTime = closeTime;
				break;
			}
		}
		else{
			
			setActive( false );
			setActive( true );
			
			// After the rebuild, both buttons are refreshed before the panel is shown.
			setIcon();
			
			gameObject.SetActive(true);
			
			// Moves left by one button width so the slide starts left of rest.
			SetInitPosition();
			
			dirAnime = 1;
			moveX = consMoveX * gameData.m_screenGUIRect.width;
			
			isAnime = true;
		}
	}
	
	
	
	public void Hide()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		// Stores the return step and hides the panel at once at the origin, without the sliding
		// case -1 of Update.
		moveX = -consMoveX * gameData.m_screenGUIRect.width;
		isAnime = false;

		gameObject.SetActive(false);
		
		this.gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
	}
	
	public void OnDown( GUI3DTextureBase gui )
	{
		// Holding a button blocks farm touches until release.
		parentFarm.SetTouchEnable(false);
	}
	
	public void OnUp( GUI3DTextureBase gui )
	{
		parentFarm.SetTouchEnable(true);
	}
	
	public void OnExit( GUI3DTextureBase gui )
	{
	}

	private void SetInitPosition()
	{
		this.gameObject.transform.Translate( this.initPosX, 0, 0 );
	}
	
	private void Update()
	{
		AppUserData userData = AppFunc.Instance().getUserData();

		if( isAnime ){
			
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			switch ( dirAnime ){
				
			case 1:
				// Steps right by moveX once per frame. The first frame past zero snaps to the
				// origin, arms the leftward step and sets elapsedTime to closeTime.
				this.gameObject.transform.Translate( moveX, 0.0f, 0.0f );
				
				if( this.gameObject.transform.position.x > 0.0f ){
					this.gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
					
					moveX = -consMoveX * gameData.m_screenGUIRect.width;
					
					elapsedTime = closeTime;
					dirAnime = 2;
				}
				break;
				
			case -1:
				this.gameObject.transform.Translate( moveX, 0.0f, 0.0f );
				
				// The return ends at initPosX; the panel is then torn down and reset to the
				// origin, and farm touches are restored.
				if( this.gameObject.transform.position.x <= initPosX ){

					setActive( false );
					
					moveX = consMoveX * gameData.m_screenGUIRect.width;
					isAnime = false;
					this.gameObject.SetActive(false);
					
					this.gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
					
					parentFarm.SetTouchEnable(true);
				}
				break;
				
			case 2:
				break;
			}
		}
	}
}
