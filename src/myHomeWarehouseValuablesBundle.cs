/*
 * Shows a confirmation window asking whether to receive the items on the current warehouse page,
 * and sends that request to the server. Instantiate attaches the component under a myHomeBase, and
 * Init sizes the window and hides it. setActive(true) builds every 3D part through InitView, and
 * setActive(false) destroys them. Rise and Hide only set a direction and a per-frame step; Update
 * slides the object until it reaches its target and ends a Hide with setActive(false). The Yes
 * button sends saved_item.receive, and getRequestMoveItem applies the reply to the user data and
 * the warehouse page counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections;

//! 大事なものを受け取る確認ウインドウ
public class myHomeWarehouseValuablesBundle : MonoBehaviour {

	
	// GUIのパーツ群
	// m_ScaleGUI分引いている

	//!表示ベースポジション
	public float popBGWidth = 0.40375f;
	//!表示ベースポジション
	public float popBGHeight = 0.87291f;


	//!表示カーテン
	public GameObject nullpopBG = null;

	//! GUI3D系共通データ
	//! ポップウインドウ背景
	public List<GameObject> popBGs = null;
	//! ポップウインドウ背景親
	public GameObject parentPopBG = null;
	//!ポップウインドウ背景マテリアル
	public Material matPopBG = null;





	//!倉庫で持ち歩くインデックス
	public int giftIdx;

	//!アイテムID
	public int itemId;

	//!アイテムカテゴリー
	public ItemKind category;

	//!ランク
	public CropRankEnum rank;

	//!アイテム持ち数
	public int itemNum;

	//!アイテムの現在売値
	public int saleNum;
	
	//!アイテム値段
	public int price;
	
	//!アイテム名
	public string itemName;

	//生成時点で初期設置を一回だけするフラッグ
	public bool initCreateFlag = true;

	public myHomeBase parentBase {get; private set; }

	public GameObject GUI {get; private set; }

	public GameObject yesBtn {get; private set; }
	public GameObject noBtn {get; private set; }

	public GameObject explainObj {get; private set; }


	//!アニメ中フラグ
	public bool isAnime{get; private set; }
	//!アニメ方向
	public int dirAnime{get; private set; }
	//!ウインドウの上下移動量(初期値)
	public float moveY {get; private set; }
	//!ウインドウ上下スライド初期値
	public float consMoveY;
	//!ウインドウ初期座標
	public float initPosY {get; private set; }

	public string[] textureImagePaths;
	//! テクスチャのベース群
	public Texture2D[] texBase;
	//! テクスチャのマスター
	public Texture2D texMain;
	//! テクスチャ群
	public Rect[] rectUVs;
	//! GUIのBaseマテリアル
	public Material baseMaterial;

	//!テキスト表示オブジェクト
	public GameObject CurtainDefault3D {get; private set; }

	//! テキスト表示用マテリアル
	public Material baseTextMaterial;



	//倉庫スクリプトのインスタンス化
	public static myHomeWarehouseValuablesBundle Instantiate(myHomeBase parent){
		// The new object is parented to the caller's transform and initialised before it is
		// returned. Init leaves it inactive, so nothing shows until setActive(true) and Rise are
		// called.
		GameObject obj = new GameObject("myHomeWarehouseValuablesBundle");
		obj.transform.parent = parent.transform;
		obj.AddComponent<myHomeWarehouseValuablesBundle>();
		obj.GetComponent<myHomeWarehouseValuablesBundle>().Init(parent);

		return obj.GetComponent<myHomeWarehouseValuablesBundle>();
	}

	public void Init(myHomeBase parent){
		parentBase = parent;


		// Both sizes start as fractions of the screen and become screen units here, so a second
		// Init call would scale them again; for example, 0.40375 of a 1280-wide screen gives about
		// 516.8.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		// Base step for the slide animation: Rise moves by this amount per frame, and Hide and
		// Update scale it by the GUI rect height.
		consMoveY = 100.0f;

		//ウインドウの背景群
		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();

		gameObject.SetActive(false);
	}


	//!オブジェクトが削除されるときに呼ばれる
	public void OnDestroy() {
		Destroy(this.texMain);
		Destroy(this.baseMaterial);
		Destroy(this.baseTextMaterial);
		setActive(false);
	}
	
	//!オブジェクト郡の起動フラグ
	public void setActive(bool isActive){
		gameObject.SetActive(isActive);

		// The inactive branch destroys the atlas, the materials and the GUI root with all its
		// parts, so each later activation needs a fresh InitView.
		if (isActive == false) {
			Destroy( texMain);
			Destroy( baseMaterial);
			Destroy( baseTextMaterial);

			Destroy( parentPopBG );
			Destroy( matPopBG );
			Destroy( GUI );
			Destroy( CurtainDefault3D );

			// Calls shortMenuActive with true as its first argument, the reverse of the call in
			// the active branch.
			parentBase.shortMenu.shortMenuActive(true,false);
		}else{

			//メモリリーク対策
			//3Dを作る前やシーンを解放するときにはかならず呼ぶ。
			InitView();
			
			// Runs after InitView has dropped its references to the loaded source textures, so
			// those textures can be unloaded here.
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false,false);

		}
	}

	//! ウインドウ初期設定
	public void InitView(){

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance ().getUserData ();

		//ボタン用のイベントハンドラ
		GUIDefine.OnMouseDelegate<GUI3DTextBase> OnMouseDelegateTX3D = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		
		// テキストの表示座標のベース
		Vector3 txPos = new Vector3(0.0f, 0.0f, 0.0f);


		// Every part created below is parented under this root, so destroying GUI in
		// setActive(false) removes all of them together.
		GUI = new GameObject ("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;


		//テクスチャ情報をまとめる群
		//このファイルのパス情報を削除すればすべてのパーツが消える
		textureImagePaths = new string[]
		{
			"Image/null",
			"Image/black_alpha",
			"Image/null",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
		};

		//テクスチャ群にロードする
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i=0; i<textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		// 読み込んだテクスチャをまとめる
		texMain = new Texture2D(0,0);
		// Packs every loaded texture into one atlas of at most 4096 pixels with 1 pixel of
		// padding. rectUVs[i] is the UV area of texBase[i], so it keeps the order of the path
		// array.
		rectUVs = texMain.PackTextures(texBase,1,4096,false);

		// Baseマテリアル、シェーダ設定
		//ここを絶対テクスチャに変更。上から下に来る時に上が変な風になる対策
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);

		
		//Unload用GarbageCollect
		for(int i=0; i<textureImagePaths.Length; i++){
			// Clearing the array entries before the collection leaves the source textures
			// unreferenced, so the later UnloadUnusedAssets call can free them; only the packed
			// atlas stays.
			texBase[i] = null;
		}
		System.GC.Collect();




		AppTextureData textureData = AppFunc.Instance().getTextureData();


		{
			// The nine-plane window uses the window_002_0 atlas entry at popBGWidth by popBGHeight
			// and adds its pieces to popBGs under parentPopBG.
			matPopBG = CommonFunc.Instance().createMaterial(1.0f);

			CommonFunc.Instance().setNinePlanePopWindow(
				textureData.popPath["window_002_0"],
				textureData.popTexture["window_002_0"],
				popBGWidth,
				popBGHeight,
				0,
				1.0f,
				popBGs,
				textureData.popRcUvs["window_002_0"],
				parentPopBG,
				gameData.m_ScaleGUI,
				matPopBG,
				FilterMode.Bilinear,
                false,
                OnMouseDelegate);

			// Places the window at the centre of the GUI area (0.5, 0.5) at depth 5. The text and
			// buttons are positioned from this point.
			parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3(0.5f, 0.5f, 5.0f));
		}




		//空の画像CurtainDefault3D用
		Rect[] rect = new Rect[1];
		int[] idLength = new int[1];
		// idLength is zero-filled, so this picks rectUVs[0]. The returned array replaces the one
		// allocated above.
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, idLength );
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f,0.0f,5.0f),
			rect,
			textureImagePaths[idLength[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			OnMouseDelegate );
		nullpopBG.transform.parent = this.GUI.transform;
		// From here on, baseMaterial refers to the material on this part's renderer, and the
		// curtain and both buttons are built with it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive (false);



		//黒画像CurtainDefault3D用
		rect = new Rect[1];
		idLength = new int[]{ 1 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, idLength );
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f,0.0f,0.0f),
			rect,
			textureImagePaths[idLength[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			OnMouseDelegate );
		// Moves the curtain from the origin along z by the window's z plus 0.00001, so the two
		// never share the same depth.
		CurtainDefault3D.transform.Translate( 
	                 0.0f, 
	                 0.0f, 
	                 parentPopBG.transform.position.z + 0.00001f );
		// The scale comes from getScreenCurtain, so the black image stretches over the curtain
		// area instead of keeping its texture size.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		//説明欄
		string explainTx = "ページ内のアイテムを\n受け取りますか？";
		explainObj = GUI3DTextBase.Instantiate(0, explainTx, txPos, TextAnchor.UpperCenter, TextAlignment.Center, 54, Color.black,OnMouseDelegateTX3D);
		explainObj.transform.position = parentPopBG.transform.position;
		// Each part starts at the window centre and then moves back by half the window size to the
		// window's lower-left corner. The next translation places it by fractions of the window
		// size, here 50% across and 55% up, which centres the text horizontally. The -0.0001 z
		// offset keeps the text off the window's depth.
		explainObj.transform.Translate (-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		float x0, y0;
		x0 = popBGWidth * 0.5f;
		y0 = popBGHeight * 0.55f;
		explainObj.transform.Translate( new Vector3(x0,y0,0.0f));
		explainObj.layer = (int)Layer.GUI_2_text;
		explainObj.transform.parent = GUI.transform;
		baseTextMaterial = explainObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;




		OnMouseDelegate.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		OnMouseDelegate.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnBtnUp );
		OnMouseDelegate.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		// onUpAsButton is set to OnNo here and set to OnYes again just before the Yes button is
		// created, so keep each assignment next to the button it belongs to.
		OnMouseDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnNo );


		//NOボタン
		rect = new Rect[2];
		// Rect 0 is the normal image and rect 1 the pressed one, which matches the
		// ChangeTexture(1) call in OnBtnDown and ChangeTexture(0) in OnBtnUp and OnBtnExit.
		idLength = new int[] { 5, 6 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, idLength );
		noBtn = GUI3DTextureBase.Instantiate(
			0,
			txPos,
			rect,
			textureImagePaths[ idLength[0] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			OnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate (-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		// The No button sits 25% across and 15% up from the window's lower-left corner, and the
		// Yes button at 75% across on the same height.
		x0 = popBGWidth * 0.25f;
		y0 = popBGHeight * 0.15f;
		noBtn.transform.Translate( new Vector3(x0,y0,0.0f));
		noBtn.transform.parent = GUI.transform;


		//YESボタン
		OnMouseDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnYes );
		rect = new Rect[2];
		idLength = new int[] { 3, 4 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, idLength );
		yesBtn = GUI3DTextureBase.Instantiate(
			0,
			txPos,
			rect,
			textureImagePaths[ idLength[0] ],
			baseMaterial,
			gameData.m_ScaleGUI,
			OnMouseDelegate,
			GUIDefine.GUIAnchor.MiddleCenter);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate (-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		x0 = popBGWidth * 0.75f;
		y0 = popBGHeight * 0.15f;
		yesBtn.transform.Translate( new Vector3(x0,y0,0.0f));
		yesBtn.transform.parent = GUI.transform;



		// Offset that SetInitPosition applies, which is also the limit where Hide stops; for
		// example, a 420-high window on a 960-high screen gives -690.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
	}

	//! はいボタン
	public void OnYes(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("ok");

		//フリーズ防止
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);



		gui.ChangeTexture(0);

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData ();

		CommonFunc.Instance().debugLog("OnYes");

		//通信受け取りリクエスト
		Hashtable parameters = new Hashtable ();

		string sendIdx = string.Empty;
		// Joins the idx of every saved item with commas and drops the trailing comma, so idx
		// values 3, 7 and 9 become "3,7,9". An empty list sends an empty string.
		foreach (var item in userData.m_savedItem) {
			sendIdx += item.idx.ToString()+",";
		}
		if (sendIdx.Length > 0) {
			sendIdx = sendIdx.Remove (sendIdx.Length - 1, 1);
		}

		parameters.Add ("idx",sendIdx);
		parameters.Add ("p", parentBase.myWarehouse.presentPageNum.ToString ());
		// The reply is handled by getRequestMoveItem together with the current page number sent
		// here.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request ("saved_item.receive", parameters, getRequestMoveItem);//成功すると次　失敗するとスルー
	}
	
	//! いいえボタン
	public void OnNo(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");

		gui.ChangeTexture(0);

		// Hide only starts the slide. Update tears the window down with setActive(false) once it
		// reaches initPosY.
		Hide();
	}

	//! アイテムセット
	public void setItem(int index){
	}



	//! ボタンプレス
	public void OnBtnDown(GUI3DTextureBase gui){
		gui.ChangeTexture(1);
	}
	
	//! ボタンプレス
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	//! ボタンプレス
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}







	//!ウインドウの立ち上がりアニメ
	public void Rise(){

		// SetInitPosition translates by initPosY from the current position, so the object must
		// start at the origin. Update resets it there when a Hide finishes.
		CurtainDefault3D.SetActive (true);
		SetInitPosition ();
		gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;


		// moveY is positive here, so Update moves the window by consMoveY each frame until its y
		// passes 0.
		AppManager.GetAppManager ().loadMaskActive (false);
	}
	
	//!ウインドウのかくれんぼアニメ
	public void Hide(){
		dirAnime = -1;
		// A Hide during the rise replaces the upward step with a fast downward one, -100 × GUI
		// rect height × 5 per frame; for example, a height of 1 gives -500. After a completed
		// rise, moveY already holds that value.
		if( moveY > 0.0f ){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		isAnime = true;
	}

	//! 座標初期セット
	public void SetInitPosition(){
		gameObject.transform.Translate(0, initPosY, 0);
	}

	void Update(){
		if (isAnime) {
			AppGameData gameData = AppFunc.Instance ().getGameData ();
		
			// The step is applied before the checks, so the object can overshoot its target by up
			// to one step before it is snapped or stopped.
			gameObject.transform.Translate( 0, moveY, 0 );

			switch( dirAnime )
			{
			//立ち上がり
			case 1:
				if( moveY > 0.0f ){
					// Once the rise passes y = 0, the window snaps to the origin and the downward
					// step is stored in advance for Hide.
					if( gameObject.transform.position.y > 0.0f ){
						gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
						isAnime = false;

					}
				}
				break;
			//かくれる
			case -1:
				// The hide ends at initPosY. moveY goes back to a positive value so a new Hide
				// started before a Rise still takes the fast downward branch.
				if( gameObject.transform.position.y <= initPosY ) {
					CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;

					// Destroy takes effect at the end of the frame, so the curtain can still be
					// deactivated on the next lines.
					setActive( false );

					CurtainDefault3D.SetActive (false);

					gameObject.SetActive (false);
					// Returning to the origin lets the next Rise apply initPosY from a known
					// starting point.
					gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );

				}
				break;
			}
		}

	}


	//!保管アイテム移動
	public void getRequestMoveItem(ApiRequest.Result result){

		CommonFunc.Instance ().debugLog ("RequestChatMenuBuy");

		// Returns without any further handling when serverRequestState reports false for this
		// result.
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false ){
			return;
		}

		string errText = string.Empty;
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);


		// A response code of 0 means the server accepted the request; any other code shows the
		// generic error window below.
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance ().debugLog ("RequestChatMenuBuy ok");

			Hide();
			// The indicator stays up while the window slides away, and Update clears it when the
			// hide finishes.
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);


			IDictionary dic	= (IDictionary)MiniJSON.Json.Deserialize( result.text );


			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance ().getUserData ();

			if (dic.Contains ("list") && dic ["list"] != null) {
				IList lists = (IList)dic ["list"];
				// The saved item list is replaced from the reply's list field, but only when that
				// field is present and not null.
				userData.setSavedItem(lists);
			}


			//次ページへの操作用のリザルトと一応hiddenのページ数の計算を更新しておく
			parentBase.myWarehouse.presentPageNum = 0;
			if (dic.Contains ("page") && dic ["page"] != null) {
				parentBase.myWarehouse.presentPageNum = int.Parse (dic ["page"].ToString ());
			}
			
			parentBase.myWarehouse.presentMaxPage = 0;
			if (dic.Contains ("total_pages") && dic ["total_pages"] != null) {
				parentBase.myWarehouse.presentMaxPage = int.Parse (dic ["total_pages"].ToString ());
			}
			
			parentBase.myWarehouse.presentNum = 0;
			if (dic.Contains ("total_results") && dic ["total_results"] != null) {
				parentBase.myWarehouse.presentNum = int.Parse (dic ["total_results"].ToString ());
			}

			// receive_cnt is read without a presence check. A value above 0 means at least one
			// item was received, and over set to true means some items stayed behind because the
			// warehouse was full.
			if( int.Parse(dic["receive_cnt"].ToString())>0 ){


				bool isOver = false;
				if (dic.Contains ("over") && dic ["over"] != null) {
					isOver = bool.Parse (dic ["over"].ToString ());
				}

				//なくならなかったぶんだけを再表示
				if( isOver == false ){
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
					AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムを" + dic["receive_cnt"].ToString() + "件受け取りました");
					AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);

					// Both message branches refresh the warehouse list, so the page shows only the
					// items that were not received.
					parentBase.myWarehouse.SetList();
				}else{

					AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
					AppManager.GetAppManager().miniMesWnd.ChangeExplain("倉庫がいっぱいで受け取れないアイテムがありました");
					AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);
					
					parentBase.myWarehouse.SetList();

				}


			}else{


				//失敗
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				// A local handler object with the same name as OnYes is built for the error
				// window. Its button closes the error window, hides this window and refreshes the
				// list.
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnYes = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				errText = "倉庫がいっぱいで受け取れませんでした";
				AppManager.GetAppManager().errorWnd.ChangeExplain(errText);
					OnYes.onUpAsButton = delegate(GUI3DTextureBase gui){
						SingletonAudio<SoundPlayer>.instance.playSE("back");
						
						AppManager.GetAppManager().errorWnd.Hide();
						
						Hide();


					parentBase.myWarehouse.SetList();
				};
				
				AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(OnYes);
				
				AppManager.GetAppManager().errorWnd.Rise(10);


			}

		}else {


			//失敗
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnYes = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			errText = "エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(errText);
			
			OnYes.onUpAsButton = delegate(GUI3DTextureBase gui){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide();

				//失敗したら一応再取得しとく
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetSavedItem;
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(OnYes);
			
			AppManager.GetAppManager().errorWnd.Rise(10);
			
			
		}


	}



}
