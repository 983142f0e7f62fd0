/*
 * Runs the sliding popup that suggests proposing to a close friend. Instantiate and Init scale the
 * size fields to the screen and leave the object inactive. setActive(true) builds the view, and
 * setActive(false) destroys it, so each showing rebuilds it from scratch. The view is a texture
 * atlas, a nine-slice window, two full-screen curtains, a text object and a yes button. setinfo
 * sets the text and advice, Rise slides the panel in from below, Hide slides it out, and Update
 * moves it each frame. The yes button sends friend.check_advice; the reply stores the next advice
 * or null and hides the popup, and when the slide-out ends a non-null advice is handed back to the
 * friend list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
// photoサーバーがやけにバージョンあがってるので、フルパスで宣言
using Hashtable = System.Collections.Hashtable;

//***************************************
//  友達アドバイスポップアップクラス
//***************************************
public class FriendAdvicePopup : MonoBehaviour
{
	// ポップアップが画面に占める幅と高さ
	public float popBGWidth = 0.47535f;		//= 203/427
	/// <summary>
	/// Init multiplies both ratios by the screen rect once, so afterwards they hold the window's
	/// size in screen units.
	/// </summary>
	public float popBGHeight = 0.87291f;	//= 446/511
	// ポップアップを生成したときに初回のみ行うスクリーン縦横比に合わせて幅と高さをスケールさせるフラグ
	public bool initCreateFlag = true;
	// ポップの背景画像一覧
	public List< GameObject > popBGs;
	// Z座標が一番奥の透明画像オブジェクト（アニメ終了、初期化用）
	public GameObject nullpopBG;	
	// ポップの親背景画像オブジェクト
	public GameObject parentPopBG;				
	/// <summary>
	/// Window background material, created in InitView and destroyed when the popup is deactivated.
	/// </summary>
	public Material matPopBG;
	/// <summary>
	/// Base slide step; Init sets it to 100, and Rise uses it directly as the upward speed.
	/// </summary>
	public float consMoveY;
	//***************************************
	//  インスタンス用プロパティ
	//***************************************
	public FriendBase parentBase { get; private set; }
	
	/// <summary>
	/// Root object for everything InitView builds, destroyed by setActive(false).
	/// </summary>
	public GameObject GUI { get; private set; }
	
	// 新規取得プロパティ
	public GameObject explainObj { get;	private set;}
	// 新規取得プロパティ
	public GameObject yesBtn { get;	private set;}
		// 新規取得プロパティ
	public GameObject linkBtn { get;	private set;}
		// 新規取得プロパティ
	public GameObject tempBtn { get;	private set;}
	/// <summary>
	/// Paths loaded into the atlas; index 0 is the transparent image, 1 the curtain black, and 4
	/// and 5 the yes button's normal and pressed images.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	// GUI管理プロパティ
	public bool isAnime { get; private set; }	// アニメフレームかどうかのフラグ
	public int dirAnime { get; private set; }	// アニメ方向 1～表示　-1～非表示
	public float moveY { get; private set; }	// アニメ移動スピード
	public float initPosY { get; private set; }	// アニメ初期位置
	/// <summary>
	/// The friend currently suggested; null means the server sent no further suggestion.
	/// </summary>
	public FriendAdvice advice;
	
	// カーテン用のオブジェクト
	public GameObject CurtainDefault3D { get; private set; }
	/// <summary>
	/// Both curtains use the same black image, but one sits on layer 10 and the other on layer 0.
	/// </summary>
	public GameObject CurtainDefault0 { get; private set; }
	
	//***************************************
	//  初期化処理
	//***************************************
	
	// インスタンス生成
	public static FriendAdvicePopup Instantiate( FriendBase parent )
	{
		// The object is not parented here, and Init leaves it inactive until setActive(true).
		GameObject g = new GameObject( "FriendAdvicePopup" );
		g.AddComponent< FriendAdvicePopup >();
		g.GetComponent< FriendAdvicePopup >().Init( parent );
		return g.GetComponent< FriendAdvicePopup >();
	}

	// Use this for initialization
	public void Init( FriendBase parent )
	{
		// After this call the object is inactive and no view exists; setActive(true) must run
		// before setinfo or Rise.
		parentBase = parent;
		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List< GameObject >();
		AppGameData gData = AppFunc.Instance().getGameData();
		advice = new FriendAdvice();
		
		this.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Frees the atlas and materials, then setActive(false) destroys the remaining view objects and
	/// brings the short menu back.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive( false );
	}
	
	public void setActive( bool isActive )
	{
		// true builds a new view and hides the short menu; false destroys every object and
		// material InitView made and shows the short menu again.
		this.gameObject.SetActive( isActive );
		
		// 非アクティブに移るための処理
		if( !isActive )
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			Destroy(CurtainDefault0);
			
			// そのほかのショートメニューのアクティブ設定
			parentBase.shortMenu.shortMenuActive(true,false);
		}
		else
		{
			InitView();
			Resources.UnloadUnusedAssets();
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false,false);
		}
	}
	
	public void InitView()
	{
		// Builds the whole view each time the popup is activated, placing items relative to
		// parentPopBG's position and the scaled window size.
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> temp3D;
		temp3D = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texTemp;
		texTemp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 vec = new Vector3(0,0,0);
		string strBase = string.Empty;
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		initCreateFlag = false;
		
		// 画像パス取得
		textureImagePaths = new string[8];
		// tLsize is 8, matching the paths set below.
		int tLsize = textureImagePaths.Length;
		textureImagePaths[0] = "Image/null";
		textureImagePaths[1] = "Image/black_alpha";	// カーテン用の黒
		textureImagePaths[2] = "Image/GUI/Button/button_080_0";
		textureImagePaths[3] = "Image/GUI/Button/button_080_1";
		textureImagePaths[4] = "Image/GUI/Button/button_118_0";
		textureImagePaths[5] = "Image/GUI/Button/button_118_1";
		textureImagePaths[6] = "Image/GUI/Button/button_241_0";
		textureImagePaths[7] = "Image/GUI/Button/button_241_1";
		
		// 画像をロードして、詰め込む
		texBase = new Texture2D[tLsize];
		for( int i = 0; i < tLsize; ++i )
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		texMain = new Texture2D(0, 0);
		// PackTextures uses 1 pixel of padding and a 4096 size limit, and returns UV rects in
		// texBase order, which getGUI3DRectArray then picks by index.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// 画像の設定
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		
		for( int i = 0; i < tLsize; ++i )
		{
			// The loaded textures are dropped once packed into texMain, before the forced
			// collection.
			texBase[i] = null;
		}
		GC.Collect();
		
		// ウインドウ背景の初期化
		AppTextureData tData = AppFunc.Instance().getTextureData();
		matPopBG     = CommonFunc.Instance().createMaterial( 1.00f );					// ウインドウの透明度
		CommonFunc.Instance().setNinePlanePopWindow( tData.popPath["window_008"], tData.popTexture["window_008"],popBGWidth, popBGHeight, 10, 1.00f, popBGs, tData.popRcUvs["window_008"], parentPopBG, gData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, texTemp );
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, -5.0f ) );
		
		// Ｚ座標一番奥の透明画像の初期化
		Rect[] rect = new Rect[1];
		int[] ids = new int[1];
		ids[0] = 0;
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, ids );
		nullpopBG = GUI3DTextureBase.Instantiate( 0, new Vector3( 0, 0, -5.0f ), rect, textureImagePaths[ids[0]], baseMaterial, gData.m_ScaleGUI, texTemp ) ;
		nullpopBG.transform.parent = GUI.transform;
		// baseMaterial becomes the material actually on the renderer, so later items share it and
		// setActive(false) destroys that one.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive( false );
		
		// ポップアップ表示するとき、画面全体を隠す黒塗りボタン作成
		rect = new Rect[1];
		ids = new int[1] { 1 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, ids );
		CurtainDefault3D = GUI3DTextureBase.Instantiate( 0, new Vector3( 0, 0, 0 ), rect, textureImagePaths[ids[0]], baseMaterial, gData.m_ScaleGUI, texTemp ) ;
		// Each curtain sits 0.00001 farther in z than the window.
		CurtainDefault3D.transform.Translate( 0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f );
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 10;
		
		// ポップアップ表示するとき、画面全体を隠す黒塗りボタン作成
		rect = new Rect[1];
		ids = new int[1] { 1 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, ids );
		CurtainDefault0 = GUI3DTextureBase.Instantiate( 0, new Vector3( 0, 0, 0 ), rect, textureImagePaths[ids[0]], baseMaterial, gData.m_ScaleGUI, texTemp ) ;
		CurtainDefault0.transform.Translate( 0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f );
		CurtainDefault0.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault0.layer = 0;
		
		// --------------------------------------------------
		//   文字
		int fontSize = 56;
		vec = new Vector3( 0,0,0 );
		// Placeholder text, replaced by setinfo.
		strBase = "○○○○○○○○";
		explainObj = GUI3DTextBase.Instantiate( 0, strBase, vec, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, temp3D );
		explainObj.transform.position = parentPopBG.transform.position;
		// Moves to the window's bottom-left corner, then offsets by fractions of its size; text
		// sits at 50% width and 55% height, so a 200-wide window puts it 100 in, at the centre.
		explainObj.transform.Translate( -popBGWidth / 2.0f,  -popBGHeight / 2.0f, -0.0001f );
		float posX = popBGWidth  * 0.50f;
		float posY = popBGHeight * 0.55f;
		explainObj.transform.Translate(new Vector3(posX, posY, 0f));
		explainObj.layer = 10;
		explainObj.GetComponent<MeshCollider>().enabled = false;
		explainObj.transform.parent = GUI.transform;
		baseTextMaterial = explainObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// ボタン作成共通処理
		texTemp.onDown 		= OnBtnDown;
		texTemp.onUp 			= OnBtnUp;
		texTemp.onExit 		= OnBtnExit;
		
		// yesボタン
		texTemp.onUpAsButton 	= OnYes;
		rect = new Rect[2];
		ids = new int[2] { 4, 5 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, ids );
		yesBtn = GUI3DTextureBase.Instantiate( 0, vec, rect, textureImagePaths[ids[0]], baseMaterial, gData.m_ScaleGUI, texTemp );
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate( -popBGWidth / 2.0f,  -popBGHeight / 2.0f, -0.0001f );
		posX = popBGWidth  * 0.50f;
		// The yes button uses the same corner origin, at 15% of the height.
		posY = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(posX, posY, 0f));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;
		
		// Start height just below the screen: with popBGHeight 400 and screen height 1000,
		// initPosY is -700.
		initPosY = -( popBGHeight + gData.m_screen_height ) / 2.0f ;
	}
	// ウインドウのテキスト変更
	public void setinfo( string text, FriendAdvice ad ) {
		// Requires InitView to have run, because explainObj is created there.
		advice = ad;
		// フォントの変更
		explainObj.GetComponent<GUI3DTextBase>().ChangeText( text );
		CommonFunc.Instance().debugLog("setInfo");
	}
	
	//***************************************
	//  ボタンイベント
	//***************************************
	public void OnYes( GUI3DTextureBase gui )
	{
		// Sends the suggested friend's user_id as tuid; the reply goes to getRequestCheckAdvice,
		// and advice must not be null here.
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture( 0 );
		
		Hashtable ht = new Hashtable();
		ht.Add("tuid", 	   advice.user_id.ToString() );
		CommonFunc.Instance().debugLog( "advice id"+advice.user_id );
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "friend.check_advice", ht, getRequestCheckAdvice );
	}
	
	// ボタンリンクさせる処理
	public void ChangeYesBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func )
	{
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}
		// ボタンリンクさせる処理
	public void ChangeLiskBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func )
	{
		// Does nothing when no link button exists.
		if( linkBtn != null )
			linkBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}
		// ボタンリンクさせる処理
	public void ChangeTempBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func )
	{
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}
	// 共通ボタン挙動
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture( 1 );
		CommonFunc.Instance().debugLog( "OnBtnDown");
	}
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture( 0 );
		CommonFunc.Instance().debugLog( "OnBtnUp");
	}
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture( 0 );
		CommonFunc.Instance().debugLog( "OnBtnExit");
	}
	// アニメーション開始用
	public void Rise()
	{
		// SetInitPosition moves relative to the current position, so this depends on Update
		// resetting the panel to the origin at the end of the previous slide-out.
		CurtainDefault3D.SetActive( true );		// カーテンをアクティブにする
		CurtainDefault0.SetActive( true );
		SetInitPosition();	// パネルの座標を初期化
		this.gameObject.SetActive( true );
		this.dirAnime = 1;   	// アニメーション表示
		this.isAnime = true; 	// アニメーション開始
		this.moveY = consMoveY;	// Y座標を補正
		//オーバレイを出さない
		AppManager.GetAppManager().loadMaskActive( false );
	}
	
	// アニメーション終了用
	public void Hide()
	{
		dirAnime = -1;			// アニメーション非表示
		isAnime = true;			// アニメーション開始
	}
	
	// 初期位置を設定する
	public void SetInitPosition()
	{
		this.gameObject.transform.Translate( 0.0f, initPosY, 0 );
	}
	
	//***************************************
	//  アニメーション処理
	//***************************************
	void Update()
	{
		// Moves the panel by moveY each frame. Showing stops once y passes 0: the panel snaps to
		// the origin and moveY becomes -5 × consMoveY × screen GUI height for the slide-out.
		// Hiding stops at initPosY, where the view is torn down.
		if( isAnime )
		{
			AppGameData gData = AppFunc.Instance().getGameData();
			
			this.gameObject.transform.Translate( 0.0f, moveY, 0.0f );
			// 表示アニメーション時
			switch( dirAnime )
			{
				case 1:
				{
					if( moveY > 0 )
					{
						if( this.gameObject.transform.position.y > 0.0f )
						{
							this.gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
							// With consMoveY 100 and a GUI height of 0.01, the slide-out step is
							// -5 per frame.
							moveY = ( -consMoveY * gData.m_screenGUIRect.height) * 5.0f;
							isAnime = false;
						}
					}
					break;
				}
				// 非表示アニメーション時
				case -1:
				{
					if( this.gameObject.transform.position.y <= initPosY )
					{
						CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
						// Restores a positive step, although Rise sets moveY again before the next
						// showing.
						moveY = consMoveY * gData.m_screenGUIRect.height;
						isAnime = false;
						CurtainDefault3D.SetActive( false );
						CurtainDefault0.SetActive( false );
						// setActive(false) destroys the view here, so the next Rise needs a new
						// setActive(true).
						setActive( false );
						this.gameObject.SetActive( false );
						this.gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
						// A remaining advice is handed back to friendList, so checkMyPagePopup can
						// show it on its next pass.
						if( advice != null){
							parentBase.friendList.advice = advice;
							parentBase.friendList.popupHide=true;
							CommonFunc.Instance().debugLog("new advice");
						}
					}
					break;
				}
				default:	break;
			}
		}
	}
	
	//***************************************
	//  アドバイス確認
	//***************************************
	public void  getRequestCheckAdvice( ApiRequest.Result result )
	{
		// Handles the friend.check_advice reply; it returns early when serverRequestState rejects
		// the result.
		CommonFunc.Instance().debugLog("RequestCheckAdvice");
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) ) { return; }
		//============= 成功 =============
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestCheckAdvice ok");
			// Json データを展開する
			IDictionary Res = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			AppGameData gData = AppFunc.Instance().getGameData();
			
			// 次のアドバイスを設定する
			if( Res.Contains( "advice" ) && Res[ "advice" ] != null )
			{
				CommonFunc.Instance().debugLog("next advice");
				IDictionary advices = (IDictionary)Res[ "advice" ];
				gData.setFriendAdvice( ref advice, advices);
			} else {
				CommonFunc.Instance().debugLog("advice Null");
				advice = null;
				parentBase.friendList.popupHide=true;
			}
			// このポップアップを隠す
			Hide();
		}
		//============= 失敗 =============
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> temp;
			temp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			CommonFunc.Instance().debugLog("error code"+SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code);
			// Code 1 means the users are not friends; any other code shows a general error, and
			// tapping it clears advice and reloads the Friend scene.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
			{
				case 1:	
					CommonFunc.Instance().debugLog("not friend");					str = "相手と友達ではありません";		
					break;
				default:	str = "エラーが発生しました";		break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain( str );
			
			temp.onUpAsButton = delegate(GUI3DTextureBase g)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				advice = null;
				// シーン移動
				CommonFunc.Instance().changeScene( "Friend", true, true );
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( temp );
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
}
