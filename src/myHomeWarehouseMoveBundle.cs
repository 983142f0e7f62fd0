/*
 * Builds and animates a confirmation popup that asks whether to receive the items on the current
 * present page, then sends the receive request and reports the result. Instantiate creates a child
 * object under a myHomeBase and calls Init, which scales the popup size to the screen and leaves
 * the object inactive. setActive(true) builds the atlas, materials and GUI pieces through
 * InitView, and setActive(false) destroys them and turns the short menu back on. Rise and Hide set
 * a slide direction and step that Update applies each frame until the popup reaches its resting or
 * hidden position. OnYes sends "present.receive", and getRequestMoveItem writes the reply into the
 * warehouse's page counters and opens a message or error window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class myHomeWarehouseMoveBundle : MonoBehaviour {
	
	public GameObject GUI { get; private set; }
	
	public myHomeBase parentBase { get; private set; }

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	/// <summary>
	/// Width and height start as fractions of the screen, and Init multiplies them in place by the
	/// screen size, so Init must run only once per instance. For example, on a screen 1000 wide the
	/// width becomes 0.40375 * 1000 = 403.75.
	/// </summary>
	public float popBGWidth = 0.40375f;
	public float popBGHeight = 0.87291f;
	public GameObject parentPopBG;
	public Material matPopBG;
	
	public int giftIdx;
	public int itemId;
	public ItemKind category;
	public CropRankEnum rank;
	public int itemNum;
	public int saleNum;
	public int price;
	public string itemName;

	public GameObject yesBtn{ get; private set; }
	public GameObject noBtn{ get; private set; }
	public GameObject explainObj{ get; private set; }

	/// <summary>
	/// InitView sets this to false each time it builds the GUI.
	/// </summary>
	public bool initCreateFlag = true;

	/// <summary>
	/// Init sets this to 100. It is the base vertical step per frame for the rise animation, and
	/// Hide and Update derive the faster downward step from it.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// dirAnime is 1 while rising and -1 while hiding. Update moves the object only while isAnime
	/// is true.
	/// </summary>
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }

	/// <summary>
	/// This is the off-screen y position that InitView computes last. Rise moves the popup down to
	/// it, and Update ends the hide slide once the popup reaches it.
	/// </summary>
	public float initPosY { get; private set; }

	//　3Dテクスチャを初期化
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Each entry of rectUVs is the atlas region of the image at the same index in
	/// textureImagePaths. Every prcIndex array below picks entries from it by that shared index.
	/// </summary>
	public Rect[] rectUVs;
	public GameObject CurtainDefault3D { get; private set; }
	public Material baseMaterial;
	public Material baseTextMaterial;


	/// <summary>
	/// Creates a new object parented to the base's transform, adds this component, and runs Init
	/// before returning the component.
	/// </summary>
	public static myHomeWarehouseMoveBundle Instantiate(myHomeBase parent){

		GameObject obj = new GameObject("myHomeWarehouseMoveBundle");
		obj.transform.parent = parent.transform;
		obj.AddComponent<myHomeWarehouseMoveBundle>();
		obj.GetComponent<myHomeWarehouseMoveBundle>().Init(parent);
		return obj.GetComponent<myHomeWarehouseMoveBundle> ();
	}

	public void Init(myHomeBase parent){
		
		parentBase = parent;

		consMoveY = 100f;

		//画面の大きさに順じて、各パーツを調整
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		// The popup starts hidden. It only gets its GUI when setActive(true) calls InitView.
		this.gameObject.SetActive (false);
	}

	public void OnDestroy(){
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		setActive (false);
	}

	/// <summary>
	/// Showing rebuilds every texture, material and GUI piece, and hiding destroys them again.
	/// Because of this, InitView must run on each show and nothing built there can be reused after
	/// a hide. The short menu is turned off while the popup is shown and back on when it is hidden.
	/// </summary>
	public void setActive(bool isActive){
		this.gameObject.SetActive (isActive);

		if (!isActive) {
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy (parentPopBG);
			Destroy (matPopBG);
			Destroy (GUI);
			Destroy (CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive (true, false);
		} else {
			InitView ();
			// This runs after InitView, so the source textures that InitView no longer references
			// can be unloaded.
			Resources.UnloadUnusedAssets ();
			CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive (false, false);
		}
	}

	public void InitView(){

		GUIDefine.OnMouseDelegate<GUI3DTextBase> TextCb;
		TextCb = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> parentGUICB;
		parentGUICB = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 positionModifier = new Vector3(0,0,0);

		//背景の子供のマンションを入れるオブジェクト
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// 疑似テクスチャパックに表示したい画像の名前(パス)を文字列で格納
		textureImagePaths = new string[]
	    {
			"Image/null",
			"Image/black_alpha",
			"Image/null",

			//yes,no最初に表示する画像
			"Image/GUI/Button/button_022_0",
			//yes,no最初に画面をタップしたときに表示する画像 
			"Image/GUI/Button/button_022_1",
			//yes,no最初に画面をスライドしたとき、ボタンから指を移動させた時に表示する画像 
			"Image/GUI/Button/button_023_0",
			//yes,no最初に画面をタップして動かした時　or　画面にタップした時に表示する画像
			"Image/GUI/Button/button_023_1"
			,"Image/GUI/Parts/parts_002"
			,"Image/GUI/Parts/parts_003"
			};
		
		// テクスチャパックの作成
		texBase = new Texture2D[textureImagePaths.Length];
		for( int i = 0 ; i < textureImagePaths.Length ; i ++ )
		{
			texBase[ i ] = (Texture2D)Resources.Load( textureImagePaths[ i ]);
		}
		
		// テクスチャのアトラスを作成
		texMain = new Texture2D( 0, 0);
		
		// 上で作成したテクスチャパックの情報を疑似テクスチャパックに反映させます
		//UVRect Array で UVRectの作成
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		//作られた疑似テクスチャアトラスに属する画像をシェーダーを使って切り抜く
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );

		// texMain is the atlas that PackTextures produces, with 1 pixel of padding and a maximum
		// size of 4096. This material draws from the atlas for the pieces built below.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1f, 1f, 1f, 1f );
		
		// Once the images are packed into texMain, the per-image references are cleared and a
		// collection is forced, so that the separate textures are no longer held by this array.
		for( int i = 0 ; i < textureImagePaths.Length ; i ++ )
		{
			texBase[ i ] = null;
		}
		
		GC.Collect();
		

		AppTextureData texData = AppFunc.Instance ().getTextureData ();
		// The popup background is a nine-plane window. It is sized to popBGWidth by popBGHeight,
		// placed under parentPopBG, and then moved to the middle of the view at depth 5.
		matPopBG = CommonFunc.Instance ().createMaterial (1f);
		//名前、テクスチャ、幅、高さをいれて、ポップアップの作成
		CommonFunc.Instance ().setNinePlanePopWindow (
			texData.popPath["window_002_0"], texData.popTexture["window_002_0"], popBGWidth, popBGHeight ,0 ,1f ,popBGs,texData.popRcUvs["window_002_0"],
			parentPopBG, AppFunc.Instance ().getGameData ().m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, parentGUICB);
		//再表示させる時に、カメラの中に移動させる
		parentPopBG.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.5f, 0.5f, 5));

		//　レイ表示に必要
		Rect[] rects = new Rect[1];
		// Index 0 of the atlas is "Image/null". getGUI3DRectArray turns the chosen indices into
		// rects for the GUI object.
		int[] prcIndex = new int[1];
		//　Rectを作成
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, prcIndex);

		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 5), rects, textureImagePaths[prcIndex[0]], baseMaterial
		                                         ,AppFunc.Instance().getGameData().m_ScaleGUI, parentGUICB, GUIDefine.GUIAnchor.MiddleCenter);
		
		nullpopBG.transform.parent = GUI.transform;
		
		// Later pieces are built with the material that the created renderer actually uses, not
		// the one made above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive (false);
		
		
		//　Rectを作成
		rects = new Rect[1];
		//　レイ表示に必要
		prcIndex = new int[]{1};

		//　Rectを作成
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, prcIndex);
		//　暗くなる指定用のパーツ部分
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), rects, textureImagePaths[prcIndex[0]], baseMaterial
		                                                ,AppFunc.Instance().getGameData().m_ScaleGUI, parentGUICB, GUIDefine.GUIAnchor.MiddleCenter);
		// The curtain uses atlas entry 1, "Image/black_alpha". It is shifted along z by the
		// popup's z plus 0.00001 and then scaled by getScreenCurtain, so it darkens the screen
		// behind the popup.
		CurtainDefault3D.transform.Translate (
			 0
			,0
			,	parentPopBG.transform.position.z  + 0.00001f
		);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		CurtainDefault3D.SetActive (false);

		string TextToPut;
		TextToPut = "ページ内のアイテムを\n受け取りますか？";

		//プレゼント受け取り確認のポップアップ制作
		explainObj = GUI3DTextBase.Instantiate(0, TextToPut, positionModifier, TextAnchor.UpperCenter, TextAlignment.Center, 54, Color.black, TextCb, null);
		// The text starts at the popup's centre and is shifted by half the size to the bottom-left
		// corner. It then moves to 50% of the width and 55% of the height. With a height of 698,
		// for example, it ends at x = centre and y = centre + 0.05 * 698 ≈ 34.9.
		explainObj.transform.position = parentPopBG.transform.position;
		//	テキストの初期座標の位置修正
		explainObj.transform.Translate (-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		//　ポップアップ中腹に移動
		float _x = popBGWidth * 0.5f;
		float _y = popBGHeight * 0.55f;
		explainObj.transform.Translate(new Vector3(_x, _y, 0));

		// Layer 2 is Unity's built-in Ignore Raycast layer.
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;

		baseTextMaterial = explainObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;


		// Press, release and exit call ChangeTexture with 1 on press and with 0 on release or
		// exit, for whichever button raised the event.
		parentGUICB.onDown		 = OnBtnDown;
		parentGUICB.onUp		 = OnBtnUp;
		parentGUICB.onExit		 = OnBtnExit;
		parentGUICB.onUpAsButton = OnNo;

		//　レイ表示に必要
		rects = new Rect[2];
		// The No button uses atlas entries 5 and 6, passed in that order as its two rects.
		prcIndex = new int[]{5,6};
		//　Rectを作成
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, prcIndex);
		
		noBtn = GUI3DTextureBase.Instantiate(0, positionModifier, rects, textureImagePaths[prcIndex[0]]
		                                         , baseMaterial
			, AppFunc.Instance().getGameData().m_ScaleGUI, parentGUICB, GUIDefine.GUIAnchor.MiddleCenter);
		
		//　ポップアップ背景の端にボタンの座標移動
		noBtn.transform.position = parentPopBG.transform.position;//	親のポップアップ背景の座標を基に初期位置を行く
		//　ポップアップ背景の端にボタンの座標移動
		noBtn.transform.Translate (- popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		
		// From the bottom-left corner, 25% of the width and 15% of the height puts the No button a
		// quarter width left of centre and 0.35 of the height below it.
		_x = popBGWidth * 0.25f;
		_y = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(_x, _y, 0));
		
		noBtn.transform.parent = GUI.transform;

		// The click handler is reassigned here, after the No button was created with OnNo and
		// before the Yes button is created.
		parentGUICB.onUpAsButton    = OnYes;

		//レイ表示に必要
		rects = new Rect[2];
		prcIndex = new int[]{3,4};
		//Rectを作成
		rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, prcIndex);
		
		yesBtn = GUI3DTextureBase.Instantiate(	0,						//プライオリティ
		                                      	positionModifier, 					//ポジションX,Y
		                                      	rects,
		                                      	textureImagePaths[prcIndex[0]],
		                                      	baseMaterial
		                                      ,AppFunc.Instance().getGameData().m_ScaleGUI
		                                      	, parentGUICB, GUIDefine.GUIAnchor.MiddleCenter);
		//　ポップアップ背景の端にボタンの座標移動
		yesBtn.transform.position = parentPopBG.transform.position;//	親のポップアップ背景の座標を基に初期位置を行く
		//　ポップアップ背景の端にボタンの座標移動
		yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);

		// At 75% of the width, the Yes button mirrors the No button a quarter width right of
		// centre.
		_x = popBGWidth * 0.75f;
		_y = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(_x, _y, 0));

		yesBtn.transform.parent = GUI.transform;
		
		// This is half the sum of the popup height and the screen height, negated. For example,
		// with a popup height of 698 and a screen height of 800 it is -(698 + 800) / 2 = -749.
		initPosY = -((popBGHeight + AppFunc.Instance ().getGameData ().m_screen_height) / 2);
					
	}

	/// <summary>
	/// Joins the idx of every gift in the user data with commas and then drops the trailing comma,
	/// so gifts 3 and 7 give "3,7". The current page number goes along as "p", and the reply is
	/// handled in getRequestMoveItem.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance ().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		AppUserData ud = AppFunc.Instance ().getUserData ();
		CommonFunc.Instance ().debugLog ("OnYes");

		Hashtable param = new Hashtable ();
		string idx = string.Empty;

		foreach (UserGift gift in ud.m_gift) {

			idx = idx + gift.idx.ToString() + ",";
		}
	
		idx = idx.Remove (idx.Length-1, 1);

		param.Add ("idx", idx);
		param.Add ("p", parentBase.myWarehouse.presentPageNum.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request ("present.receive", param, getRequestMoveItem);
	}
	
	/// <summary>
	/// Plays the back sound and starts the downward slide without sending any request.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide ();
	}
	
	public void setItem(int index){
	}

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
	/// Update resets the position to the origin at the end of each slide, so the relative move in
	/// SetInitPosition starts from 0 and puts the popup at initPosY. The slide then climbs by
	/// consMoveY each frame.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive (true);
		SetInitPosition ();
		this.gameObject.SetActive (true);
		
		dirAnime  = 1;
		isAnime   = true;
		moveY     = consMoveY;

		AppManager mgr;
		mgr = AppManager.GetAppManager();
		mgr.loadMaskActive (false);
	}
	/// <summary>
	/// If the current step still points upward, it is replaced by the downward step -consMoveY *
	/// GUI height * 5. If it is already negative, it is kept as it is.
	/// </summary>
	public void Hide()
	{
		dirAnime  = -1;
		if(moveY > 0){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
		isAnime   = true;
	}
	
	//一番初めの、初期位置を修正するメソッド
	public void SetInitPosition(){
		// This is a relative translate, so it adds initPosY to the current position rather than
		// setting it.
		this.gameObject.transform.Translate (0f, initPosY, 0);
	}

	void Update(){

		if( isAnime == true ){
			AppGameData d = AppFunc.Instance ().getGameData ();
			
			// The step is applied once per frame and is not scaled by frame time.
			this.gameObject.transform.Translate( 0, moveY, 0);
			
			switch( dirAnime ){
				
				//上へスライド
			case 1 :
				
				if( moveY > 0 ){
					
					// When the popup passes y = 0 while rising, it snaps to the origin and stops.
					// It also stores the downward step that the next Hide will use.
					if( gameObject.transform.position.y > 0 )  {
						gameObject.transform.position = new Vector3( 0, 0, 0 );
						moveY = -consMoveY * d.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
				
				//下へスライド
			case -1 :
				// When the popup reaches initPosY while hiding, setActive(false) destroys the
				// built pieces and turns the short menu back on. The position is reset to the
				// origin so that the next Rise starts from 0.
				if( gameObject.transform.position.y <= initPosY ){
					CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
					moveY = consMoveY * d.m_screenGUIRect.height;
					isAnime = false;
					setActive(false);

					CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive (false);
					//移動させた座標を元に戻す
					gameObject.transform.position = new Vector3( 0, 0, 0 );
					
				}
				break;
			}
		}
	}

	public void getRequestMoveItem(ApiRequest.Result result){
		CommonFunc.Instance ().debugLog ("RequestChatMenuBuy");
		
		// If serverRequestState reports a failure, the method returns right away and nothing else
		// here runs.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result)){
			return;
		}
		
		string errorC = string.Empty;
		
		CommonFunc.Instance ().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// A server_res_code of 0 means the request succeeded. Any other code falls through to the
		// generic error window.
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			CommonFunc.Instance ().debugLog ("RequestChatMenuBuy ok");
			Hide ();

			IDictionary res    = (IDictionary)MiniJSON.Json.Deserialize( result.text );
			CommonFunc.Instance ().loadScreenIndicator(true, IndicatorColorKind.White);

			AppUserData ud = AppFunc.Instance ().getUserData ();

			if (res.Contains ("list") && res ["list"] != null) {
				IList Ilist = (IList)res ["list"];

				ud.setGift(Ilist);
			}
			

			// The page, total page and total result counters are set to 0 first and only change
			// when the reply carries a non-null value for them.
			parentBase.myWarehouse.presentPageNum = 0;
			if (res.Contains ("page") && res ["page"] != null) {
				parentBase.myWarehouse.presentPageNum = int.Parse (res ["page"].ToString ());
			}

			parentBase.myWarehouse.presentMaxPage = 0;
			if (res.Contains ("total_pages") && res ["total_pages"] != null) {
				parentBase.myWarehouse.presentMaxPage = int.Parse (res ["total_pages"].ToString ());
			}

			parentBase.myWarehouse.presentNum = 0;
			if (res.Contains ("total_results") && res ["total_results"] != null) {
				parentBase.myWarehouse.presentNum = int.Parse (res ["total_results"].ToString ());
			}

			// When receive_cnt is positive, the message shows the count, or the warehouse-full
			// notice if "over" is true. Both paths refresh the warehouse list.
			if( int.Parse(res["receive_cnt"].ToString()) > 0 ){
				bool isOver = false;

				if (res.Contains ("over") && res ["over"] != null) {
					isOver = bool.Parse (res ["over"].ToString ());
				}

				if (isOver == false) {
					
					AppManager.GetAppManager ().miniMesWnd.changeColor (Color.white);
					AppManager.GetAppManager ().miniMesWnd.ChangeExplain ("プレゼントを" + res ["receive_cnt"].ToString () + "件受け取りました");
					AppManager.GetAppManager ().miniMesWnd.Rise (yesBtn.transform.position.z);

					parentBase.myWarehouse.SetList();
				}else{
					AppManager.GetAppManager ().miniMesWnd.changeColor (Color.white);
					AppManager.GetAppManager ().miniMesWnd.ChangeExplain ("倉庫がいっぱいで受け取れないプレゼントがありました");
					AppManager.GetAppManager ().miniMesWnd.Rise (yesBtn.transform.position.z);
					
					parentBase.myWarehouse.SetList();
				}

			}else{
				// Nothing was received. The error window's OK button hides both windows and
				// refreshes the list.
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> errorCB = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				errorC = "倉庫がいっぱいで受け取れませんでした";
				AppManager.GetAppManager().errorWnd.ChangeExplain(errorC);

				errorCB.onUpAsButton = (GUI3DTextureBase g) => {
					SingletonAudio<SoundPlayer> .instance.playSE ("back");
					AppManager.GetAppManager().errorWnd.Hide();
					Hide();
					parentBase.myWarehouse.SetList();
				};
				AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(errorCB);
				AppManager.GetAppManager().errorWnd.Rise(10);
			}
			
		}else{
			// When the request fails, the server request flag is cleared first. The error window's
			// OK button then returns the warehouse to the SetPresent scene.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> errorCB = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			errorC = "エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(errorC);
			
			errorCB.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");

				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;

			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(errorCB);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}

	}
	
}
