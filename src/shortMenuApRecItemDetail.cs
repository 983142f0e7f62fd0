/*
 * A confirmation dialog for using one recovery item: it shows the item's image, name and
 * explanation with Yes and No buttons, and Yes sends a "user.use_item" request. Instantiate calls
 * Init, which sizes the dialog and leaves the object inactive. setActive(true) builds every UI
 * object through InitView, and setActive(false) destroys them along with the packed texture and
 * materials. setInfo fills the texts for an item id, and Rise and Hide set the fields that Update
 * reads to slide the object vertically. getRequestItemRecover handles the server reply. On success
 * it updates user status and closes this dialog and the item list; on failure it opens an error
 * window whose button does the same closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GUIDefine;

public class ShortMenuApRecItemDetail : MonoBehaviour {
	/// <summary>
	/// Owner menu; the request callback uses it to hide shortMenuApRecItemList and to turn off the
	/// recover button.
	/// </summary>
	public ShortMenuMain parentBase { get; private set; }

	// OKボタン
	public GameObject yesBtn { get; private set; }
	// Noボタン
	public GameObject noBtn { get; private set; }
	// 確認テキスト
	public GameObject explainText { get; private set; }
	// 説明ウインドウ
	public GameObject wndExplain { get; private set; }

	public GameObject itemImg { get; private set; }
	public GameObject itemName { get; private set; }
	public GameObject itemExplain { get; private set; }

	public GameObject nullpopBG;
	public List<GameObject> popBGs;		// ダイアログのオブジェクト
	public GameObject parentPopBG;			// ダイアログ親
	public Material matPopBG;	// ネットワークダイアログ背景
	public float popBGWidth = 0.40375f;	// ネットワークダイアログ幅
	public float popBGHeight = 0.87291f;	// ネットワークダイアログ高さ
	public GameObject GUI { get; private set; }

	public bool initCreateFlag = true;

	// アニメーション関連
	public bool isAnime { get; private set; }	// アニメーション中かどうか
	public int dirAnime { get; private set; }	// アニメーション方向
	public float moveY { get; private set; }		// アニメーションの移動距離保持用
	public float consMoveY;				// 移動距離
	public float initPosY { get; private set; }

	// スクリーンカバー
	public GameObject curtain { get; private set; }
	/// <summary>
	/// Indices here match texBase and rectUVs, so a kind number picks the same image in all three
	/// arrays.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;	// オブジェクトマテリアル
	public Material baseTextMaterial;	// テキストマテリアル
	/// <summary>
	/// Set by setInfo and sent as the "item" parameter by OnYes.
	/// </summary>
	public int itemId = 0;

	/// <summary>
	/// Builds a new GameObject under the parent's transform, attaches this component and runs Init,
	/// so the returned dialog is already sized and inactive.
	/// </summary>
	public static ShortMenuApRecItemDetail Instantiate( ShortMenuMain parent ) {
		GameObject obj = new GameObject( "ShortMenuApRecItemDetail" );
		obj.transform.parent = parent.transform;
		obj.AddComponent<ShortMenuApRecItemDetail>();
		obj.GetComponent<ShortMenuApRecItemDetail>().Init( parent );
		return obj.GetComponent<ShortMenuApRecItemDetail>();
	}

	public void Init( ShortMenuMain parent ) {
		parentBase = parent;
		consMoveY = 100f;
		// Converts the screen-fraction defaults to screen units, for example 0.40375 × 800 wide
		// gives about 323. The multiplication is in place, so each further call to Init would
		// scale the value again.
		popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;		// ネットワークダイアログ幅
		popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;	// ネットワークダイアログ高さ
		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();

		// Stays hidden until activated; no UI objects exist yet, because InitView runs only from
		// setActive(true).
		gameObject.SetActive(false);
	}

	public void OnDestroy () {
		// Texture2D　破棄
		Destroy(texMain			);

		// Material　破棄
		Destroy(baseMaterial	);
		Destroy(baseTextMaterial);

		// Runs the same destroy path as closing, so objects owned by this dialog are released even
		// if it is destroyed while still open.
		setActive(false);
	}

	// アクティブオブジェクトの設定
	public void setActive ( bool isActive ) {
		// Both branches of this method rebuild or free the whole view, so each open creates new
		// GUI objects and each close destroys them.
		gameObject.SetActive(isActive);
		if(!isActive){
			// Texture2D　破棄
			Destroy(texMain			);

			// Material　破棄
			Destroy(baseMaterial	);
			Destroy(baseTextMaterial);

			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(curtain);
		}
		else{
			// The view is built before unused assets are unloaded, so the textures InitView has
			// just loaded are still referenced.
			InitView();
			// 未使用アセットの解放
			Resources.UnloadUnusedAssets();

			// ローディング非表示
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White ) ;
		}
	}

	// 初期化
	public void InitView () {
		// アイテム詳細UIの設定
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseFuncText3D;
		mouseFuncText3D = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseFunc;
		mouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPosition = new Vector3( 0f, 0f, 0f );

		// GUI親
		GUI = new GameObject( "GUI" );
		GUI.transform.parent = gameObject.transform;

		// ダイアログ親
		parentPopBG = new GameObject( "parentPopBG" );
		parentPopBG.transform.parent = GUI.transform;
		initCreateFlag = false;

		string				objName;

		textureImagePaths = new string[]{
			/**< 0:空テクスチャ*/		"Image/null",
			/**< 1:青ボタン画像 大ボタン横幅：112*/		"Image/GUI/Button/button_022_0",
			/**< 2:青ボタン画像 大ボタン横幅：112*/		"Image/GUI/Button/button_022_1",
			/**< 3:赤ボタン画像 大ボタン横幅：112*/		"Image/GUI/Button/button_023_0",
			/**< 4:赤ボタン画像 大ボタン横幅：112*/		"Image/GUI/Button/button_023_1",
			/**< 5:アイテム画像*/		"Image/GUI/Item/item_m",
			/**< 6:黒画像*/		"Image/black_alpha",
		};

		// Loads every listed image and packs them into the single atlas texMain with 1 pixel of
		// padding and at most 4096 pixels. rectUVs[i] is then the UV rect of textureImagePaths[i].
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i ++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		// テクスチャパックしてメインテクスチャを取得
		texMain = new Texture2D( 0, 0 );
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );

		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ") );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );	// アルファ調整

		for (int i = 0; i < textureImagePaths.Length; i ++) {
			// Dropping the source references before the forced collection lets the separate
			// textures be freed once only the atlas is needed.
			texBase[i] = null;
		}
		
		// この処理に強制的にガーベージコレクションを行ってもらう
		System.GC.Collect();

		// ＵＩの設定
		AppTextureData textureData = AppFunc.Instance().getTextureData();

		// Material for the nine-slice window; it is kept in matPopBG so setActive(false) can
		// destroy it.
		matPopBG = CommonFunc.Instance().createMaterial( 1 );
		// ネットワークダイアログ
		CommonFunc.Instance().setNinePlanePopWindow( textureData.popPath["window_002_0"], textureData.popTexture["window_002_0"], popBGWidth, popBGHeight, 15, 1f, popBGs, textureData.popRcUvs["window_002_0"],
			parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, mouseFunc );

		// ダイアログ位置
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, -5f ) );

		// テクスチャ保存
		Rect[] tmpRect = new Rect[1];
		int[] tmpKind = new int[1];

		// 空
		tmpRect = new Rect[1];
		tmpKind = new int[]{0};
		// getGUI3DRectArray picks the atlas rects for the kinds listed in tmpKind, here only the
		// empty image at index 0.
		tmpRect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, tmpKind );
		nullpopBG = GUI3DTextureBase.Instantiate( 0, new Vector3( 0f, 0f, 0f ),
			tmpRect, textureImagePaths[tmpKind[0]], baseMaterial, gameData.m_ScaleGUI,
			mouseFunc, GUIDefine.GUIAnchor.MiddleCenter );
		nullpopBG.transform.parent = GUI.transform;
		// From here on, the other textured parts use the material taken from this hidden object's
		// renderer instead of the one created above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		// カーテン
		tmpRect = new Rect[1];
		tmpKind = new int[]{6};
		tmpRect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, tmpKind );
		// The curtain is placed just behind the dialog (+0.0001 z) and scaled to cover the screen.
		// It is parented to this object instead of GUI, which is why it is destroyed separately.
		curtain = GUI3DTextureBase.Instantiate( -1, new Vector3( 0f, 0f, 0f ),
			tmpRect, textureImagePaths[tmpKind[0]], baseMaterial, gameData.m_ScaleGUI,
			mouseFunc, GUIDefine.GUIAnchor.MiddleCenter );
		curtain.transform.position = parentPopBG.transform.position;
		curtain.transform.Translate( 0f, 0f, 0.0001f);
		curtain.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		curtain.layer = 15;
		curtain.transform.parent = gameObject.transform;

		objName = "アイテム名";
		itemName = GUI3DTextBase.Instantiate( 0, objName, initPosition,	TextAnchor.UpperCenter, TextAlignment.Left, 50, Color.black, mouseFuncText3D );
		itemName.transform.position = parentPopBG.transform.position;
		// Every child uses the same placement: move to the dialog centre, shift by half its size
		// to the bottom-left corner, then move by a fraction of the size. Here 0.5 and 0.96 put
		// the name at the top centre, and the -0.0001 z keeps it in front of the window.
		itemName.transform.Translate( -popBGWidth / 2, -popBGHeight / 2, -0.0001f );
		float posX = popBGWidth * 0.5f;
		float posY = popBGHeight * 0.96f;
		itemName.transform.Translate( posX, posY, 0f );
		itemName.transform.parent = GUI.transform;
		itemName.layer = 15;
		itemName.GetComponent<MeshCollider>().enabled = false;
		// Later text objects reuse this text material instead of creating their own.
		baseTextMaterial = itemName.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// アイテム画像
		tmpRect = new Rect[1];
		tmpKind = new int[]{5};
		tmpRect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, tmpKind );
		itemImg = GUI3DTextureBase.Instantiate( 0, new Vector3( 0f, 0f, 0f ),
			tmpRect, textureImagePaths[tmpKind[0]], baseMaterial, gameData.m_ScaleGUI,
			mouseFunc, GUIDefine.GUIAnchor.MiddleCenter );
		itemImg.transform.position = parentPopBG.transform.position;
		itemImg.transform.Translate( -popBGWidth / 2, -popBGHeight / 2, -0.0001f );
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.7f;
		itemImg.transform.Translate( posX, posY, 0f );
		itemImg.transform.parent = GUI.transform;
		itemImg.layer = 15;
		itemImg.GetComponent<MeshCollider>().enabled = false;

		// 説明文
		int nextFontSize = 48;
		objName = "アイテム説明";
		// Wraps the placeholder text to 85% of the dialog width at 48 points, the same width and
		// size setInfo uses for the real explanation.
		objName = CommonFunc.Instance().setAutomaticCarrierReturn3D( objName, nextFontSize, (int)( popBGWidth * 0.85f ) );
		itemExplain = GUI3DTextBase.Instantiate( 0, objName, initPosition, TextAnchor.UpperCenter, TextAlignment.Left, nextFontSize, Color.black, mouseFuncText3D, baseTextMaterial );
		itemExplain.transform.position = parentPopBG.transform.position;
		itemExplain.transform.Translate( -popBGWidth / 2, -popBGHeight / 2, -0.0001f );
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.5f;
		itemExplain.transform.Translate( posX, posY, 0f );
		itemExplain.transform.parent = GUI.transform;
		itemExplain.layer = 15;
		itemExplain.GetComponent<MeshCollider>().enabled = false;

		// ウインドウ説明文
		nextFontSize = 44;
		objName = "アイテムを使用しますか？";
		objName = CommonFunc.Instance().setAutomaticCarrierReturn3D( objName, nextFontSize, (int)( popBGWidth * 0.85f ) );
		wndExplain = GUI3DTextBase.Instantiate( 0, objName, initPosition, TextAnchor.UpperCenter, TextAlignment.Center, nextFontSize, Color.black, mouseFuncText3D, baseTextMaterial );
		wndExplain.transform.position = parentPopBG.transform.position;
		wndExplain.transform.Translate( -popBGWidth / 2, -popBGHeight / 2, -0.0001f );
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.35f;
		wndExplain.transform.Translate( posX, posY, 0f );
		wndExplain.transform.parent = GUI.transform;
		wndExplain.layer = 15;
		wndExplain.GetComponent<MeshCollider>().enabled = false;

		// A single delegate object is shared by all textured parts. Press swaps to texture 1 and
		// release or exit returns to texture 0, so the second rect of each button pair is its
		// pressed look.
		mouseFunc.onDown = OnBtnDown;
		mouseFunc.onUp = OnBtnUp;
		mouseFunc.onExit = OnBtnExit;

		// ボタン
		mouseFunc.onUpAsButton = OnYes;
		tmpRect = new Rect[2];
		// Kinds 1 and 2 are the Yes button's normal and pressed images; 3 and 4 serve the No
		// button the same way.
		tmpKind = new int[]{1,2};
		tmpRect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, tmpKind );
		yesBtn = GUI3DTextureBase.Instantiate( 0, new Vector3( 0f, 0f, 0f ),
			tmpRect, textureImagePaths[tmpKind[0]], baseMaterial, gameData.m_ScaleGUI,
			mouseFunc, GUIDefine.GUIAnchor.MiddleCenter );
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate( -popBGWidth / 2, -popBGHeight / 2, -0.0001f );
		posX = popBGWidth * 0.75f;
		posY = popBGHeight * 0.15f;
		yesBtn.transform.Translate( new Vector3( posX, posY, -0.0001f ) );
		yesBtn.layer = 15;
		yesBtn.transform.parent = GUI.transform;

		mouseFunc.onUpAsButton = OnNo;
		tmpRect = new Rect[2];
		tmpKind = new int[]{3,4};
		tmpRect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, tmpKind );
		noBtn = GUI3DTextureBase.Instantiate( 0, new Vector3( 0f, 0f, 0f ),
			tmpRect, textureImagePaths[tmpKind[0]], baseMaterial, gameData.m_ScaleGUI,
			mouseFunc, GUIDefine.GUIAnchor.MiddleCenter );
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate( -popBGWidth / 2, -popBGHeight / 2, -0.0001f );
		posX = popBGWidth * 0.25f;
		posY = popBGHeight * 0.15f;
		noBtn.transform.Translate( new Vector3( posX, posY, -0.0001f ) );
		noBtn.layer = 15;
		noBtn.transform.parent = GUI.transform;
		mouseFunc.onUpAsButton = null;

		// The start offset for the rise is half of the dialog height plus the screen height,
		// negated. For example, a dialog 400 high on a 1000 high screen gives -700.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2f;
	}

	/// <summary>
	/// Needs InitView to have run first, because it writes into itemImg, itemName and itemExplain.
	/// </summary>
	public void setInfo(int id){
		AppGameData gameData = AppFunc.Instance().getGameData();
		string m_itemRank = string.Empty;

		this.itemId = id;
		AppItem itemInfo = gameData.getItemData(id);
		itemImg.GetComponent<GUI3DTextureBase>().setItemImageTexture( string.Empty, ItemKind.Item, id, TextureSizeKind.S );
		itemName.GetComponent<GUI3DTextBase>().ChangeText( itemInfo.name );
		m_itemRank = itemInfo.explanation;
		int nextFontSize = 48;
		// The explanation is wrapped with the same 48-point size and 85% width as the placeholder,
		// so long texts break inside the window.
		m_itemRank = CommonFunc.Instance().setAutomaticCarrierReturn3D( m_itemRank, nextFontSize, (int)( popBGWidth * 0.85f ) );
		itemExplain.GetComponent<GUI3DTextBase>().ChangeText( m_itemRank );
		CommonFunc.Instance().debugLog( itemId );
	}

	// OKボタン押下コールバック
	public void OnYes (GUI3DTextureBase gui) {
		// 音再生
		SingletonAudio<SoundPlayer>.instance.playSE("ok");

		// ローディング表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		Hashtable param = new Hashtable();
		param.Add( "item", itemId.ToString() );
		// アイテム使用リクエスト開始
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "user.use_item", param, getRequestItemRecover, false );
	}

	// Noボタン押下コールバック
	public void OnNo (GUI3DTextureBase gui) {
		// 音再生
		SingletonAudio<SoundPlayer>.instance.playSE("back");

		// ボタンカラー変更
		gui.ChangeTexture(0);

		// Closing destroys the whole view, so the dialog must be reopened through setActive(true)
		// before it is used again.
		setActive(false);
	}

	public void OnBtnDown (GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}

	public void OnBtnUp (GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	public void OnBtnExit (GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	// せり上がり
	public void Rise() {
		SetInitPosition();
		gameObject.SetActive( true );
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		// サーバオブジェクト選択不可能に
		AppManager.GetAppManager().loadMaskActive( false );
	}

	// はける
	public void Hide() {
		// moveY is not changed here. The downward speed is the negative value that Update stored
		// when the rise finished.
		dirAnime = -1;
		isAnime = true;
		// サーバオブジェクト選択不可能に
		AppManager.GetAppManager().loadMaskActive( false );
	}

	public void SetInitPosition() {
		// Translate is relative, so the shift by initPosY is added to wherever the object
		// currently is.
		gameObject.transform.Translate( 0f, initPosY, 0f );
	}

	void Update() {
		if( isAnime ){
			AppGameData gameData = AppFunc.Instance().getGameData();
			// Moves the object by moveY every frame while an animation runs; the switch below only
			// checks whether it has finished.
			gameObject.transform.Translate( 0f, moveY, 0f );

			switch( dirAnime ){
			case 1: {
				if( moveY > 0f ){
					// Once the rise passes y = 0, the object is snapped to the origin. moveY
					// becomes five times the step scaled by the GUI height and reversed, for
					// example -1000 when the height is 2, ready for Hide.
					if( gameObject.transform.position.y > ( 0f ) ){
						gameObject.transform.position = new Vector3( 0f, 0f, 0f );
						moveY = ( -consMoveY * gameData.m_screenGUIRect.height ) * 5f;
						isAnime = false;
					}
				}
				break;
			}
			case -1: {
				// The slide-out ends at or below initPosY. The view is then destroyed, the object
				// is hidden and it is reset to the origin.
				if( gameObject.transform.position.y <= ( initPosY ) ){
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White ) ;
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					setActive(false);
					Destroy(curtain);

					gameObject.SetActive( false );
					gameObject.transform.position = new Vector3( 0f, 0f, 0f );	// 判定に引っかからない位置へ
				}
				break;
			}
			}
		}
	}

	/// <summary>
	/// The return from serverRequestState decides whether the reply is handled at all. After that,
	/// a server_res_code of 0 means the item was used, and any other code opens the error window.
	/// </summary>
	public void getRequestItemRecover( ApiRequest.Result result ){
		CommonFunc.Instance().debugLog( "RequestGoldRecover" );
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) == false )	// リクエスト失敗の場合は何もしない
			return;

		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White ) ;
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ){	// 成功
			var jsonData = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			// The reply's "user" object replaces the local user status, so the new values are in
			// place before the message is shown.
			AppFunc.Instance().getUserData().setUserStatus( (IDictionary)jsonData["user"] );
			
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

			// 音再生
			SingletonAudio<SoundPlayer>.instance.playSE("recover");

			CommonFunc.Instance().debugLog( "RequestGoldRecover ok" );


			// Closes this dialog, hides the item list and turns off the recover button, the same
			// steps the error window's button takes below.
			setActive(false);

			parentBase.shortMenuApRecItemList.Hide();

			parentBase.apRecoverBtnActive(false);

			AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );
			
			AppManager.GetAppManager().miniMesWnd.ChangeExplain ( "アイテムでHPを回復しました" );
			AppManager.GetAppManager().miniMesWnd.Rise( 0f );

			// サーバオブジェクト選択不可能に
			AppManager.GetAppManager().loadMaskActive( false );

			// Only in the MainFarm scene is the farm base's scene reset to its base scene; if no
			// "Base" object is found, this step is skipped.
			if( Application.loadedLevelName == "MainFarm" ){
				GameObject Base;
				Base = GameObject.Find ( "Base" );
				if( Base ){
					Base.GetComponent<MainFarmBase>().scene = Base.GetComponent<MainFarmBase>().baseScene;
				}
			}
		}
		else{
			// Clears the server request state before the error window opens.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			// 通信量規制処理をしない通信エラー
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseFunc;
			mouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string mesType = string.Empty;

			// Code 1 reports that the item is not owned, code 2 that HP needs no recovery, and any
			// other code shows a generic error.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ){
			case 1:{
				mesType = "アイテムを持っていません";
				break;
			}
			case 2:{
				mesType = "HPを回復する必要はありません";
				break;
			}
			default:{
				mesType = "エラーが発生しました";
				break;
			}
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain ( mesType );

			// The error window's Yes button closes the error and then performs the same cleanup as
			// the success path.
			mouseFunc.onUpAsButton = delegate( GUI3DTextureBase g ) {
				// 音再生
				SingletonAudio<SoundPlayer>.instance.playSE("back");

				AppManager.GetAppManager().errorWnd.Hide();
				AppManager.GetAppManager().loadAndServerObjActive(false);

				setActive(false);

				parentBase.shortMenuApRecItemList.Hide();

				parentBase.apRecoverBtnActive(false);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( mouseFunc );
			AppManager.GetAppManager().errorWnd.Rise( 10f );
		}
	}
}
