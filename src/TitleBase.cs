using System;
using System.Collections;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using System.Collections.Generic;

using UnityEngine;
using LitJson;
using MiniJSON;



public class TitleBase : MonoBehaviour 
{
	// シーン
	private enum Scene
	{
		Init,					//初期化
		UpdateMsk,				//アップデートマスク
		Update,					//アップデート
		UUIDInit,				//UUID初期化
		UUIDWait,				//UUID通信待ち
		LoginInit,              //ロジンテスト
		LoginWait,              //ロジンテスト
		MDataVerWait,			//マスターバージョンチェック
		MDataInit,				//マスターデータ初期化
		MDataWrite,				//マスターデータ書き換え
		MDataLoad,				//マスターデータ読み込み
		CDataInit,				//定数データ初期化
		CDataLoad,				//定数データ読み込み
		EDataInit,				//ログインボーナス初期化
		EDataLoad,				//ログインボーナス更新
		BGDataInit,				//背景データ初期化
		BGDataLoad,				//背景データ読み込み
		DownLoadInfo,			//ダウンロード情報取得
		DownLoadInfoWait,		//ダウンロード情報待ち
		DownloadNow,			// ダウンロード中
		UDataWait,				// UserData待ち
		Wait,					//待機
	}
	
	
	/*
	|| public val
	*/
	public bool maskFlag;

    // プリロードリスト
	public string[] textureImagePaths;						// テクスチャのパス
	public Texture2D[] texBase;								// テクスチャ格納変数
	public Texture2D texMain;								// テクスチャ格納変数
	public Rect[] rectUVs;									// UV格納変数
	public Material baseMaterial;							// マテリアル
	public Material baseTextMaterial;						// マテリアル
	public static	bool titleZipOpenNowFlag;				// zip解凍フラグ
	public static	bool titleZipOpenEndFlag = true;			// zip解凍フラグ

	public TitleMasterData titleMasterData;
	public TitleDataDownload titleDataDownload;
	public TitleEventFarm titleEventFarm;
	public TitleConstData titleConstData;
	public TitleEventData titleEventData;

	public TitleDLView titleDLView;
	public float deltaTime;		// ダウンロード時間
	
	private Scene scene;

    // ゲームオブジェクト
    public GameObject GUI { get; private set; }
    public GameObject backGround;
    public GameObject logo;
    public GameObject startBtn;
    public GameObject sandboxBtn;
    public GameObject textBG { get; private set; }
    public GameObject textObj { get; private set; }
    public GameObject serverName { get; private set; }
    public GameObject explainText;
    public GameObject versionDataBG;
    public GameObject copyRightBG;
    public GameObject versionData;
    public GameObject copyRight;

	//アニメ用変数
	public float scrollLength; // スクロール距離 [単位 : screenX]
	public int baseTimeMs;
	public int nowTimeMs;

	public float basePosX;
	public float endPosX;
	public float elapsedTime;
	public float scrollMaxTime;
	
	public int gMVerSum;   // マスターデータ合計
	
	public int newConstVer;

	public bool isConstVer; // データ作成直後のためチェックしなくて良い

	public List<AppDownloadData> downloadDataList;

	public int newRevision;
	public int downloadCnt;
	
	//加盟店
	public bool loginFlag;
	private string _receipt;
	
	//アドモブマネージャー
	public GameObject adMobManager;
	
	
	
	
	public void OnDestroy()
	{
		// デストロイオブジェクト
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		Destroy(GUI);
	}
	
	
	
	
	void Start() 
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		//アプリ全体の初期化処理
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);
		
		scene = Scene.Init;
		titleZipOpenEndFlag = true;
		titleZipOpenNowFlag = false;
		
		
		//ローディング
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		ConfigFileSetting.settingFileData();
		
		titleMasterData = TitleMasterData.Instantiate(this);
		titleDataDownload = TitleDataDownload.Instantiate(this);
		titleEventFarm = TitleEventFarm.Instantiate(this);
		
		titleConstData = TitleConstData.Instantiate(this);
		titleEventData = TitleEventData.Instantiate(this);
		
		
		
		//BGM再生
		SoundPlayer.instance.playBGM("nouenOne");
		
		//定義
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>	onMouse		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase>		onText		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		
		//アニメ用変数初期化
		scrollLength = gameData.m_screenRect.width; // スクロール距離 [単位 : screenX]
		elapsedTime = 0.0f;
		scrollMaxTime = 0.0f;
		
		
		//ゲームオブジェ初期化
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		
		
		
		//--------------------------------------------
		//プリロード
		titleDLView = TitleDLView.Instantiate(this);
		titleDLView.setActive(true);
		titleDLView.Hide();

		textureImagePaths = new string[]{
			"Image/GUI/Window/window_036",
			"Image/null",
			"Image/GUI/Button/button_179_0",
			"Image/GUI/Button/button_179_1",
			"Image/GUI/Parts/parts_082",
			"Image/black_alpha",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);// テクスチャ合成
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;				// テクスチャのセット
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);	// mainTextureの色
		
		
		//テクスチャ解放
		for (int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();
		//--------------------------------------------
		
		
		
		
		/*
		|| バック
		*/
		//テクスチャセット
		Rect[] RectUVs = new Rect[1];
		int[] IDS = new int[1];
		RectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, IDS);
		backGround = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), RectUVs, textureImagePaths[IDS[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		backGround.layer = 2;    //GUILayerのがまどに描画される
		backGround.transform.parent = GUI.transform;
		baseMaterial = backGround.GetComponentInChildren<MeshRenderer>().sharedMaterial;	// 以降サンプルは同じテクスチャセットを使用する
		
		
		
		
		/*
		|| 表示文章
		*/
		// ポジション定義
		Vector3 pos = new Vector3(0f, 0f, 0f);
		string text = string.Empty;
		explainText = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperCenter, TextAlignment.Center, 66, Color.black, onText);
		explainText.transform.position = backGround.transform.position;
		explainText.transform.Translate(-(backGround.transform.localScale.x/2.0f), -(backGround.transform.localScale.y/2.0f), -0.0001f);
		float tmpX = backGround.transform.localScale.x*0.5f;
		float tmpY = backGround.transform.localScale.y*0.17f;
		explainText.transform.Translate(tmpX, tmpY, 0f);
		explainText.layer = 2;    //GUILayerのがまどに描画される
		explainText.transform.parent = GUI.transform;
		
		baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;	// 以降サンプルは同じテクスチャセットを使用する
		explainText.SetActive(false);
		
		
		
		
		/*
		|| メンテナンステキスト
		*/
		//テクスチャセット
		RectUVs = new Rect[1];
		IDS = new int[]{5}; 
		RectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, IDS);
		textBG = GUI3DTextureBase.Instantiate(0, pos, RectUVs, textureImagePaths[IDS[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		textBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0f, textBG.transform.position.z));
		textBG.transform.localScale = new Vector3(gameData.m_screenRect.width*1.005f, gameData.m_screenRect.height*0.05f, textBG.transform.localScale.z);
		textBG.transform.Translate(0f, textBG.transform.localScale.y/2, 0f);
		textBG.transform.parent = GUI.transform;
		
		textBG.layer = 2;   //GUILayerのがまどに描画される
		textBG.GetComponent<MeshCollider>().enabled = false;
		textBG.transform.parent = GUI.transform;
		textBG.SetActive(false);
		
		
		text = string.Empty;
		int tmpX_size = 50;
		textObj = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleLeft, TextAlignment.Left, tmpX_size, Color.white, onText);
		textObj.transform.position = textBG.transform.position;
		textObj.transform.Translate(0f, 0f, -0.0001f);
		
		textObj.layer = 2;    //GUILayerのがまどに描画される
		textObj.GetComponent<MeshCollider>().enabled = false;
		textObj.transform.parent = GUI.transform;
		textObj.SetActive(false);
		
		
		
		
		
		/*
		|| ボタン
		*/
		onMouse.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);	// マウスがボタンを押した瞬間1度だけ呼ばれます。
		onMouse.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);			// マウスから指が離れた瞬間呼ばれます。
		onMouse.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);	// マウスが矩形上から外れた瞬間に１度だけ呼ばれます。
		onMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(onUp);	// マウスから指が離れた瞬間呼ばれます。押されたボタンとマウスが離され たボタンが同一の場合だけです。押されたボタンが矩形外だった場合は呼ばれません。

		//テクスチャセット
		RectUVs = new Rect[3];
		IDS = new int[]{2,3,4};
		RectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, IDS);
		startBtn = GUI3DTextureBase.Instantiate(2, new Vector3(0f, 0f, 0f), RectUVs, textureImagePaths[IDS[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		startBtn.transform.position = backGround.transform.position;
		startBtn.transform.Translate(0f, -(backGround.transform.localScale.y)*0.25f, -0.0001f);
		startBtn.transform.Translate(0f, -(startBtn.transform.localScale.y/2.0f), 0f);
		startBtn.transform.parent = GUI.transform;
		textBG.SetActive(false);
		textObj.SetActive(false);
		
		
		
		
		if (gameData.m_maintenanceFlag) {
			startBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(2);
			startBtn.GetComponent<MeshCollider>().enabled = false;
			
			if (gameData.m_maintenanceText != string.Empty) {
				textBG.SetActive(true);
				textObj.SetActive(true);
				textObj.transform.position = textBG.transform.position;
				textObj.transform.Translate(textBG.transform.localScale.x/2, 0f, -0.0001f);
				textObj.GetComponent<GUI3DTextBase>().ChangeText(gameData.m_maintenanceText);
				
				
				//アニメ開始時刻を記録
				baseTimeMs	= (int) (Time.realtimeSinceStartup * 1000);
				nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
				
				
				//移動座標をオブジェクトに設定
				basePosX	= textObj.transform.position.x;
				endPosX		= 0f - (gameData.m_screenRect.width / 2) - textObj.renderer.bounds.size.x;
				
				//経過時間
				elapsedTime = nowTimeMs - baseTimeMs;
				
				//スクロール処理
				scrollLength = gameData.m_screenRect.width+textObj.renderer.bounds.size.x; // スクロール距離 [単位 : screenX]
				scrollMaxTime = (8000 * scrollLength)/gameData.m_screenRect.width;
			}
		}
		
		
		
		
		if (AppFunc.Instance().getGameData().m_appUpdateFlag ) {
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>	appUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text3 = string.Empty;
			string storeName = "アップルストア";
			string url = string.Empty;
			#if UNITY_IPHONE
			text3 = "アプリが新しくなりましたので\nアップルストアからダウンロードしてください";
			#else
			storeName = "Google Play";
			url = "market://details?id=fentaro.game.nouenkonkatsu";
			text3 = "アプリが新しくなりましたので\n"+storeName+"から\nダウンロードしてください";
			#endif
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text3);		//テキスト変更
			appUp.onUpAsButton = (GUI) => {
				SoundPlayer.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				if (url != string.Empty) {
					Application.OpenURL(url);
				}
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(appUp);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
		
		//テクスチャセット
		RectUVs = new Rect[2];
		IDS = new int[]{2,3};
		RectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, IDS);
		sandboxBtn = GUI3DTextureBase.Instantiate(1, new Vector3(0f, 0f, 0f), RectUVs, textureImagePaths[IDS[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		sandboxBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, backGround.transform.position.z));
		sandboxBtn.transform.Translate(-sandboxBtn.transform.localScale.x/2, -sandboxBtn.transform.localScale.y/2, 0.0001f);
		sandboxBtn.transform.parent = GUI.transform;
		sandboxBtn.SetActive(false);
		
		onMouse.onDown = null;
		onMouse.onUp = null;
		onMouse.onExit = null;
		onMouse.onUpAsButton = null;
		
		
		/*
		|| コピーライト表示
		*/
		text = "(C) 2014-2015 FENTARO CO.,LTD. All Rights Reserved.";
		copyRightBG = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.LowerLeft, TextAlignment.Left, 54, Color.black, onText);
		copyRightBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.005f, 0.05f, backGround.transform.position.z));
		copyRightBG.transform.Translate(0f, 0f, -0.0001f);
		copyRightBG.layer = 2;    //GUILayerのがまどに描画される
		copyRightBG.transform.parent = GUI.transform;
		
		copyRight = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.LowerLeft, TextAlignment.Left, 54, Color.black, onText);
		copyRight.transform.position = copyRightBG.transform.position;
		float tmp = backGround.transform.localScale.x*0.002f;
		copyRight.transform.Translate(-tmp, tmp, -0.0001f);
		copyRight.layer = 2;    //GUILayerのがまどに描画される
		copyRight.transform.parent = GUI.transform;
		copyRight.renderer.material.color = Color.white; // 文字の色を変更
		
		/*
		|| バージョン表示
		*/
		text = "App Ver:15";
		text += "\nVer:1.1.0";
		versionDataBG = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.LowerRight, TextAlignment.Right, 48, Color.black, onText);
		versionDataBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.995f, 0.05f, backGround.transform.position.z));
		versionDataBG.transform.Translate(0f, 0f, -0.0001f);
		versionDataBG.layer = 2;    //GUILayerのがまどに描画される
		versionDataBG.transform.parent = GUI.transform;
		
		versionData = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.LowerRight, TextAlignment.Right, 48, Color.black, onText);
		versionData.transform.position = versionDataBG.transform.position;
		tmp = backGround.transform.localScale.x*0.002f;
		versionData.transform.Translate(-tmp, tmp, -0.0001f);
		versionData.layer = 2;    //GUILayerのがまどに描画される
		versionData.transform.parent = GUI.transform;
		versionData.renderer.material.color = Color.white; // 文字の色を変更
		
		versionData.GetComponent<GUI3DTextBase>().ChangeText(versionDataBG.GetComponent<GUI3DTextBase>().text);
		
		
		/*
		|| サーバー表示
		*/
		text = string.Empty;
		serverName = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperLeft, TextAlignment.Left, 36, Color.white, onText);
		serverName.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.005f, 1.0f, backGround.transform.position.z));
		serverName.transform.Translate(0f, 0f, -0.0001f);
		serverName.layer = 2;    //GUILayerのがまどに描画される
		serverName.transform.parent = GUI.transform;
		
		
		
		
		//変数初期化
		gMVerSum = 0;
		
		newConstVer = -1;
		
		isConstVer = true;
		
		downloadDataList = new List<AppDownloadData>();
		newRevision = -1;
		downloadCnt = 0;
		maskFlag = false;
		
		
		//ローディング
		CommonFunc.Instance().destroyLoadingView();
		
		gameData.m_StartTime = DateTime.Now;
		
		for (int i=gameData.m_recAnimeList.Count-1; i>=0 ;i--) {
			gameData.m_recAnimeList[i].itemName = string.Empty;
			DestroyImmediate(gameData.m_recAnimeList[i].anime, true);
			gameData.m_recAnimeList.RemoveAt(i);
		}
		
		for (int i=gameData.m_recMatTex.Count-1; i>=0 ;i--) {
			gameData.m_recMatTex[i].itemName = string.Empty;
			gameData.m_recMatTex[i].path = string.Empty;
			DestroyImmediate(gameData.m_recMatTex[i].tex, true);
			DestroyImmediate(gameData.m_recMatTex[i].mate, true);
			gameData.m_recMatTex.RemoveAt(i);
		}
		
		
		//原画広告許可
		AppManager.GetAppManager().adMobManagerObj.GetComponent<AdMobManager>().setActive(true);
	}
	
	
	
	
	/*
	|| 細かいボタンイベント
	*/
	private void onUp(GUI3DTextureBase GUI)
	{
		switch (scene) {
		case Scene.Init:
		case Scene.Update:	
			switch (GUI.id) {
			case 0:
				AppGameData gameData = AppFunc.Instance().getGameData();
				gameData.setSelectFarmType(FarmType.Own);		//自分のファームに移動
				CommonFunc.Instance().changeScene("MainFarm", true, true);
				break;
				
			case 1:
				CommonFunc.Instance().changeScene("SandBox", true, true);
				break;
				
			case 2:
				SoundPlayer.instance.playSE( "tap" );
				
				//ローディング
				CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
				
				AppFunc.Instance().getGameData().m_maintenanceFlag = false;
				AppFunc.Instance().getGameData().m_maintenanceText = string.Empty;
				AppFunc.Instance().getGameData().m_appUpdateFlag = false;
				loginFlag = false;
				//シーンを更新する
				scene = Scene.UUIDInit;
				//ログイン処理最後はcall getLoginData()処理にてデータ通信終了
				
				//原画広告停止
				AppManager.GetAppManager().adMobManagerObj.GetComponent<AdMobManager>().setActive(false);
				break;
			}
			break;
		}
	}
	
	
	/*
	|| フレーム更新
	*/
	private void Update() 
	{
		switch (scene) {
		// シーケンス : 初期化処理の後
		case Scene.Init:
			CommonFunc.Instance().debugLog("scene Init");
			scene = Scene.UpdateMsk;
			break;
			
			
		// シーケンス : アップデート処理の後
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			//シーンを進める
			scene = Scene.Update;
			break;
			
			
		// シーケンス : マトリックスデータチェック
		case Scene.Update:
			//メンテナンス中
			if(AppFunc.Instance().getGameData().m_maintenanceFlag)
			{
				//メンテナンステキスト
				if (textObj != null) {
					// 現在時刻を取得	[単位:ms]
					float parentTimeMs		= Time.realtimeSinceStartup;
					nowTimeMs = (int) (Time.realtimeSinceStartup * 1000);
					
					//経過時間
					elapsedTime = nowTimeMs - baseTimeMs;
					
					//スクロール処理
					if(elapsedTime < scrollMaxTime)
					{
						float ratio = elapsedTime / scrollMaxTime;
						
						// 終了位置からスタート位置の減算
						Vector3 direction = new Vector3( endPosX-basePosX, textObj.transform.position.y,  textObj.transform.position.z);
						Vector3 tempVec = new Vector3(direction.x * ratio, direction.y,direction.z);
						
						textObj.transform.position = new Vector3(basePosX, textObj.transform.position.y, textObj.transform.position.z);
						textObj.transform.Translate( tempVec.x, 0f, 0f);
					}
					else if(elapsedTime >= scrollMaxTime)
					{
						baseTimeMs		= (int) (Time.realtimeSinceStartup * 1000);
						nowTimeMs = (int) (Time.realtimeSinceStartup * 1000);
						
						//経過時間
						elapsedTime = nowTimeMs - baseTimeMs;
						
						textObj.transform.position = new Vector3(basePosX, textObj.transform.position.y, textObj.transform.position.z);
					}
				}
				
				
				//メンテナンス期間
				if (DateTime.Now > AppFunc.Instance().getGameData().m_maintenanceEDdttm) {
					textBG.SetActive(false);
					textObj.SetActive(false);
					startBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
					startBtn.GetComponent<MeshCollider>().enabled = true;
					AppFunc.Instance().getGameData().m_maintenanceFlag = false;
				}
			}
			break;
			
			
			
		// シーケンス : UUID初期化
		case Scene.UUIDInit:
			CommonFunc.Instance().debugLog("scene UUIDInit");
			scene = Scene.UUIDWait;
			getUUID();
			break;
			
		// シーケンス : UUID通信待ち
		case Scene.UUIDWait:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene UUIDWait");
				ApiRequest.Instance.setServerRequest (false);
				scene = Scene.LoginInit;
			}
			break;
			
			
		// シーケンス : Login初期化
		case Scene.LoginInit: {
			CommonFunc.Instance().debugLog("scene LoginInit");
			//通信
			Hashtable args = new Hashtable();
			args.Add ("uuid",ApiRequest.Instance.uuid);
			args.Add ("os",SystemInfo.operatingSystem);
			#if UNITY_ANDROID
			string token = "gcm_reg_id";
			#else
			string token = "apns_device_token";
			#endif
			args.Add (token,AppManager.GetAppManager().getDeviceToken());
			
			ApiRequest.Instance.Request ("login" , args , getLogin , true);
			scene = Scene.LoginWait;
			break;
		}
			
			
			// シーケンス : Login通信待ち
		case Scene.LoginWait:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene LoginWait");
				ApiRequest.Instance.setServerRequest (false);
				titleMasterData.getMasterVersion(); 					// マスターデータのチェック
				scene = Scene.MDataVerWait;
			}
			break;
			
			
			
			
		// シーケンス : マスターデータバージョンチェック
		case Scene.MDataVerWait:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene MDataVerWait");
				ApiRequest.Instance.setServerRequest (false);
				if (gMVerSum != -1) {
					titleMasterData.getMastarData();
					scene = Scene.MDataWrite;
				}
				else {
					scene = Scene.MDataLoad;
				}
			}
			break;
			
			
		// シーケンス : マスターデータ書き換え処理
		case Scene.MDataWrite:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene MDataWrite");
				ApiRequest.Instance.setServerRequest (false);
				scene = Scene.MDataLoad;
			}
			break;
			
			
			
		// シーケンス : マスターデータ読み込み処理 
		case Scene.MDataLoad:
			CommonFunc.Instance().debugLog("scene MDataLoad");
			titleMasterData.setMasterData();
			
			scene = Scene.CDataInit;
			break;
			
			
			
		// シーケンス : 定数データバージョンチェック
		case Scene.CDataInit:
			CommonFunc.Instance().debugLog("scene CDataInit");
			
			if (titleConstData.checkConstDataVersion()) {
				titleConstData.setGameConstData();
				
				scene = Scene.EDataInit;
			}
			else {
				titleConstData.getConstData();
				scene = Scene.CDataLoad;
			}
			break;
			
		// シーケンス : 定数データバージョンチェック待ち
		case Scene.CDataLoad:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene CDataLoad");
				ApiRequest.Instance.setServerRequest (false);
				scene = Scene.EDataInit;
			}
			break;
			
			
			
		// シーケンス : ログインボーナスデータ読み込み
		case Scene.EDataInit:
			CommonFunc.Instance().debugLog("scene EDataInit");
			//ここから
			titleEventData.getEventInfoData();
			
			scene = Scene.EDataLoad;
			break;
			
			
		// シーケンス : ログインボーナスデータ読み込み待ち
		case Scene.EDataLoad:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene EDataLoad");
				ApiRequest.Instance.setServerRequest (false);
				scene = Scene.BGDataInit;
				
			}
			break;
			
			
			
		// シーケンス : 背景データチェック
		case Scene.BGDataInit:
			CommonFunc.Instance().debugLog("scene BGDataInit");
			if (titleEventFarm.checkEventFarmDlData()) {
				titleEventFarm.setEventData();
				scene = Scene.BGDataLoad;
			}
			else {
				scene = Scene.DownLoadInfo;
			}
			break;
			
			
		// シーケンス : 背景データ更新待ち
		case Scene.BGDataLoad:
			if (titleEventFarm.setDataFlag) {
				CommonFunc.Instance().debugLog("scene BGDataLoad");
				titleEventFarm.setDataFlag = false;
				if (titleEventFarm.checkDlData()) {
					titleEventFarm.setEventData();
				}
				else {
					scene = Scene.DownLoadInfo;
				}
			}
			break;
			
			
			
		// シーケンス : ダウンロードデータチェック
		case Scene.DownLoadInfo:
			CommonFunc.Instance().debugLog("scene DownLoadInfo");
			titleDataDownload.setAppRevisionInit();
			scene = Scene.DownLoadInfoWait;
			
			break;
			
			
		// シーケンス : ダウンロードデータ更新待ち
		case Scene.DownLoadInfoWait:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene DownLoadInfoWait");
				ApiRequest.Instance.setServerRequest (false);
				if (downloadDataList.Count >0) {
					titleDataDownload.startDownload();
					scene = Scene.DownloadNow;
				}
				else {
					try {
						AppGameData gameData = AppFunc.Instance().getGameData();
						string path = Application.persistentDataPath;
						
						int rev = newRevision;
						if (rev == -1) {
							rev = gameData.m_appRevision.rev;
						}
						gameData.m_appRevision.rev = rev;
						gameData.m_appRevision.revDl = rev;
						gameData.m_appRevision.lastDlPath = string.Empty;
						
						XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
						StreamWriter sw = new StreamWriter(path + "/appRevision", false, System.Text.Encoding.UTF8);
						serializer.Serialize(sw, gameData.m_appRevision);
						sw.Close();
						
						ApiRequest.Instance.dat_rev = gameData.m_appRevision.rev.ToString();
						CommonFunc.Instance().debugLog(ApiRequest.Instance.dat_rev);
					}
					catch (Exception e) {
						CommonFunc.Instance().debugLog(e.Message);
						
						string text = string.Empty;
						explainText.GetComponent<GUI3DTextBase>().ChangeText(text);
						titleDLView.Hide();
						
						SoundPlayer.instance.playSE( "error" );
						AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
						AppManager.GetAppManager().miniMesWnd.ChangeExplain("更新に失敗しました");
						AppManager.GetAppManager().miniMesWnd.Rise(10);
						
						CommonFunc.Instance().changeScene("Title", true, false);
					}
					
					Hashtable args = new Hashtable();
					args.Add ("uuid",ApiRequest.Instance.uuid);
					args.Add ("os",SystemInfo.operatingSystem);
					#if UNITY_ANDROID
					string token = "gcm_reg_id";
					#else
					string token = "apns_device_token";
					#endif
					args.Add (token,AppManager.GetAppManager().getDeviceToken());
					
					getLoginData();
					scene = Scene.UDataWait;
				}
			}
			break;
			
			
		// シーケンス : ダウンロード中
		case Scene.DownloadNow:
			//ダウンロードが終わったらfileMDataInitに移動する
			if (downloadCnt >= downloadDataList.Count) {
				if (!titleZipOpenNowFlag) {
					titleDLView.changeDlNum(downloadCnt, downloadDataList.Count, "ダウンロードが終了しました", false);
					titleDLView.Rise();
					CommonFunc.Instance().debugLog("終了時間:" + Time.realtimeSinceStartup);
					
					deltaTime = Time.realtimeSinceStartup - deltaTime;
					//データを上書きして進む
					Hashtable args = new Hashtable();
					args.Add ("uuid",ApiRequest.Instance.uuid);
					args.Add ("os",SystemInfo.operatingSystem);
					#if UNITY_ANDROID
					string token = "gcm_reg_id";
					#else
					string token = "apns_device_token";
					#endif
					args.Add (token,AppManager.GetAppManager().getDeviceToken());
					
					getLoginData();
					scene = Scene.UDataWait;
				}
				else if (titleZipOpenEndFlag) {
					titleZipOpenEndFlag = false;
					titleDLView.changeDlNum(downloadCnt, downloadDataList.Count, "ダウンロードが終了しました", false);
					titleDLView.Rise();
					
					try {
						AppGameData gameData = AppFunc.Instance().getGameData();
						string path = Application.persistentDataPath;
						
						gameData.m_appRevision.rev = newRevision;
						gameData.m_appRevision.revDl = newRevision;
						gameData.m_appRevision.lastDlPath = string.Empty;
						
						XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
						StreamWriter sw = new StreamWriter(path + "/appRevision", false, System.Text.Encoding.UTF8);
						serializer.Serialize(sw, gameData.m_appRevision);
						sw.Close();
						
						ApiRequest.Instance.dat_rev = gameData.m_appRevision.rev.ToString();
						CommonFunc.Instance().debugLog(ApiRequest.Instance.dat_rev);
					}
					catch (Exception e) {
						CommonFunc.Instance().debugLog(e.Message);
						
						string text = string.Empty;
						explainText.GetComponent<GUI3DTextBase>().ChangeText(text);
						titleDLView.Hide();
						
						SoundPlayer.instance.playSE( "error" );
						AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
						AppManager.GetAppManager().miniMesWnd.ChangeExplain("更新に失敗しました");
						AppManager.GetAppManager().miniMesWnd.Rise(10);
						
						CommonFunc.Instance().changeScene("Title", true, false);
					}
					
					CommonFunc.Instance().debugLog("終了時間:" + Time.realtimeSinceStartup);
					
					deltaTime = Time.realtimeSinceStartup - deltaTime;
					//データを上書きして進む
					Hashtable args = new Hashtable();
					args.Add ("uuid",ApiRequest.Instance.uuid);
					args.Add ("os",SystemInfo.operatingSystem);
					#if UNITY_ANDROID
					string token = "gcm_reg_id";
					#else
					string token = "apns_device_token";
					#endif
					args.Add (token,AppManager.GetAppManager().getDeviceToken());
					
					getLoginData();
					scene = Scene.UDataWait;
				}
			}
			//更新中
			else if (titleZipOpenNowFlag && titleZipOpenEndFlag) {
				//データ更新
				titleZipOpenEndFlag = false;
				try {
					AppGameData gameData = AppFunc.Instance().getGameData();
					string path = Application.persistentDataPath;
					
					gameData.m_appRevision.lastDlPath = downloadDataList[downloadCnt].path;
					
					XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
					StreamWriter sw = new StreamWriter(path + "/appRevision", false, System.Text.Encoding.UTF8);
					serializer.Serialize(sw, gameData.m_appRevision);
					sw.Close();
					
					ApiRequest.Instance.dat_rev = gameData.m_appRevision.rev.ToString();
				}
				catch (Exception e) {
					CommonFunc.Instance().debugLog(e.Message);
					
					string text = string.Empty;
					explainText.GetComponent<GUI3DTextBase>().ChangeText(text);
					titleDLView.Hide();
					
					SoundPlayer.instance.playSE( "error" );
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
					AppManager.GetAppManager().miniMesWnd.ChangeExplain("更新に失敗しました");
					AppManager.GetAppManager().miniMesWnd.Rise(10);
					
					CommonFunc.Instance().changeScene("Title", true, false);
				}
				
				titleDataDownload.setDownloadData(downloadDataList[downloadCnt]);
			}
			
			break;
			
			
			
			
		// シーケンス : ダウンロード後ユーザーデータ通信待ち
		case Scene.UDataWait:
			if(ApiRequest.Instance.server_request){
				CommonFunc.Instance().debugLog("scene UDataWait");
				ApiRequest.Instance.setServerRequest (false);
				scene = Scene.Wait;
			}
			break;
		}
	}
	
	#region GUIイベント
	// ボタンを押したら
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	
	// ボタンを上げたら
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	// ボタンから指を離したら
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	#endregion GUIイベント
	
	
	
	
	//独自メソッド
	/////////////////////////////////////////////////
	private void getUUID() {
		string strBlank = string.Empty;
		string fileUUID = "uuid" + strBlank;
		
		CommonFunc.Instance().debugLog(fileUUID);
		if (!CommonFunc.Instance().fileExists(fileUUID, 0))
		{
			CommonFunc.Instance().debugLog("getUUID server access");
			//通信
			Hashtable args = new Hashtable();
			
			ApiRequest.Instance.Request ("issue_uuid" , args , getRequestUUID , true);
		}
		else {
			CommonFunc.Instance().debugLog("uuid ok");
			string path = Application.persistentDataPath;
			
			XmlSerializer serializer = new XmlSerializer(typeof(string));
			FileStream stream = new FileStream(path + "/" + fileUUID,FileMode.Open,FileAccess.Read,FileShare.Read);
			CommonFunc.Instance().debugLog(path);
			
			ApiRequest.Instance.uuid = (string)serializer.Deserialize(stream);
			stream.Close();
			
			ApiRequest.Instance.setServerRequest (true);
			CommonFunc.Instance().debugLog("getUUID:" + ApiRequest.Instance.uuid);
			AppManager.GetAppManager().GA.setUserId(ApiRequest.Instance.uuid);
		}
	}
	
	public void getRequestUUID(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestUUID");
		if (!ApiRequest.Instance.serverRequestState(result)) {
			return;
		}
		
		if (ApiRequest.Instance.server_res_code == 0) {
			CommonFunc.Instance().debugLog("RequestUUID ok");
			string strBlank = string.Empty;
			string fileUUID = "uuid" + strBlank;
			
			//状態更新
			IDictionary responseJson = (IDictionary) Json.Deserialize(result.text);
			
			ApiRequest.Instance.uuid	= responseJson["uuid"].ToString();
			CommonFunc.Instance().debugLog("getRequestUUID" + ApiRequest.Instance.uuid);
			
			string path = Application.persistentDataPath + "/" + fileUUID;
			XmlSerializer serializer = new XmlSerializer(typeof(string));
			StreamWriter sw = new StreamWriter(path,false,System.Text.Encoding.UTF8);
			serializer.Serialize(sw, ApiRequest.Instance.uuid);
			sw.Close();
			
			XmlSerializer serializer2 = new XmlSerializer(typeof(string));
			FileStream stream = new FileStream(path,FileMode.Open,FileAccess.Read,FileShare.Read);
			ApiRequest.Instance.uuid = (string)serializer2.Deserialize(stream);
			CommonFunc.Instance().debugLog("serializer2" + ApiRequest.Instance.uuid);
			stream.Close();
			
			AppManager.GetAppManager().GA.setUserId(ApiRequest.Instance.uuid);
		}
		else {
			//通信終了
			ApiRequest.Instance.setServerRequest (false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> errOn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			CommonFunc.Instance().debugLog("error code");
			text = "UUID発行エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);//テキスト変更
			
			errOn.onUpAsButton = (GUI) => {
				SoundPlayer.instance.playSE( "back" );
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, false);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(errOn);
			AppManager.GetAppManager().errorWnd.Rise(10);			
		}
	}
	
	public void getLogin(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("LoginData");
		if (!ApiRequest.Instance.serverRequestState(result)) {
			return;
		}
		
		//ローディング
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		if (ApiRequest.Instance.server_res_code == 0) {
			//ローディング
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			CommonFunc.Instance().debugLog("LoginData ok");
			
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();
			
			//状態更新
			IDictionary responseJson = (IDictionary) Json.Deserialize(result.text);
			
			//通信終了
			string text = string.Empty;
			explainText.GetComponent<GUI3DTextBase>().ChangeText(text);
			titleDLView.Hide();
			
			loginFlag = bool.Parse(responseJson["registered"].ToString());
		}
		else {
			//通信終了
			ApiRequest.Instance.setServerRequest (false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> errOn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			CommonFunc.Instance().debugLog("error code");
			text = "ログインエラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);//テキスト変更
			
			errOn.onUpAsButton = (GUI) => {
				SoundPlayer.instance.playSE( "back" );
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, false);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(errOn);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
	 
	public void getLoginData()
	{
		CommonFunc.Instance().debugLog("LoginData");
		
		AppManager.GetAppManager().loadAndServerObjActive(false);
		ApiRequest.Instance.setServerRequest (true);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		//通信終了
		string text = string.Empty;
		explainText.GetComponent<GUI3DTextBase>().ChangeText(text);
		titleDLView.Hide();
		
		gameData.setSelectFarmType(FarmType.Own);		//自分のファームに移動
		gameData.setSelectUserId(0);					//最初は0
		
		
		//未処理レシートがあった場合
		if (loginFlag) {
			string FileName = "_InAppPurchase";
			bool uuid = CommonFunc.Instance().fileExists(FileName, 0);
			
			CommonFunc.Instance().debugLog(uuid);
			
			//_InAppPurchase ファイルが存在するか
			if (uuid) {
				_receipt = string.Empty;
				string path = Application.persistentDataPath + "/" + FileName;
				CommonFunc.Instance().debugLog(path);
				using (StreamReader r = new StreamReader(path, System.Text.Encoding.GetEncoding("utf-8"))) {
					_receipt = r.ReadToEnd();
				}
				
				//ファイル更新
				if (_receipt != string.Empty) {
					setGoldBuyAndroid(_receipt);
				}
				else {
					CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
					CommonFunc.Instance().changeScene("MainFarm", true, true);
				}
			}
			else {
				CommonFunc.Instance().changeScene("MainFarm", true, true);
			}
		}
		else {
			CommonFunc.Instance().changeScene("UserEntry", true, true);
		}
	}
	
	/*
	|| ダイヤ購入
	*/
	//floatの場合の引渡しが出来ないのでstringにします
	public void setGoldBuy(string receipt)
	{
		//ローディング
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		CommonFunc.Instance().debugLog("setGoldBuy");
		
		//通信
		Hashtable args = new Hashtable();
		args.Add ("receipt",receipt);
		ApiRequest.Instance.Request ("billing.verify" , args , getRequestBillingVerify , true);
	}
	
	public void getRequestBillingVerify(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBillingVerify");
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		if (!ApiRequest.Instance.serverRequestState(result)) {
			return;
		}
		
		//ローディング
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		if (ApiRequest.Instance.server_res_code == 0) {
			//購入サウンド
			SoundPlayer.instance.playSE( "buy" );
			
			//状態更新
			IDictionary responseJson = (IDictionary) Json.Deserialize(result.text);
			
			int gemGet = -1;
			if (responseJson.Contains("price") && (responseJson["price"] != null)) {
				gemGet = int.Parse(responseJson["price"].ToString());
			}
			
			// ファイル削除に統一
			CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
			
			
			AppManager.GetAppManager().loadMaskActive(false);
			AppManager.GetAppManager().eeLineManagerObj.GetComponent<eeLineManager>().CPA(eeLineManager.eeLineMeasureKind.Billing, userData.m_user.level, userData.m_user.beforeLevel, userData.m_user.marriyLevel, userData.m_user.beforeMarriyLevel, -1, gemGet);
			
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else if (ApiRequest.Instance.server_res_code == 1) {
			//リトライ時はOn
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "AppStoreへの接続を失敗しました";
			CommonFunc.Instance().debugLog(errText);
			AppManager.GetAppManager().loadMaskActive(false);
			setGoldBuy(_receipt);
		}
		else if (ApiRequest.Instance.server_res_code == 2) {
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "レシートが不正です";
			CommonFunc.Instance().debugLog(errText);
			//通信終了
			CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else if (ApiRequest.Instance.server_res_code == 3) {
			//リトライ時はOn
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "レシートサーバは現在利用できない状態です";
			CommonFunc.Instance().debugLog(errText);
			AppManager.GetAppManager().loadMaskActive(false);
			setGoldBuy(_receipt);
		}
		else if (ApiRequest.Instance.server_res_code == 4) {
			//ファイル削除
			ApiRequest.Instance.setServerRequest (false);
			
			string errText = string.Empty;
			errText = "すでに購入した情報です";
			CommonFunc.Instance().debugLog(errText);
			CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else {
			//通信終了
			ApiRequest.Instance.setServerRequest (false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> errOn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			CommonFunc.Instance().debugLog("error code");
			text = "ダイヤ購入エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);//テキスト変更
			
			errOn.onUpAsButton = (GUI) => {
				SoundPlayer.instance.playSE( "back" );
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, false);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(errOn);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
	
	
	/*
	|| ダイヤ購入
	*/
	/*
	|| Android
	*/
	public void setGoldBuyAndroid(string receipt)
	{
		//ローディング
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		string[] receiptBase = receipt.Split(';');
		CommonFunc.Instance().debugLog("setGoldBuyAndroid");
		
		//通信
		Hashtable args = new Hashtable();
		args.Add ("data",receiptBase[0]);
		args.Add ("signature",receiptBase[1]);
		ApiRequest.Instance.Request ("billing.verify" , args , getRequestBillingVerifyAndroid , true);
	}
	
	public void getRequestBillingVerifyAndroid(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBillingVerify");
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		if (!ApiRequest.Instance.serverRequestState(result)) {
			return;
		}
		
		//ローディング
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		if (ApiRequest.Instance.server_res_code == 0) {
			//購入サウンド
			SoundPlayer.instance.playSE( "buy" );
			
			//状態更新
			IDictionary responseJson = (IDictionary) Json.Deserialize(result.text);
			
			int gemGet = -1;
			if (responseJson.Contains("price") && (responseJson["price"] != null)) {
				gemGet = int.Parse(responseJson["price"].ToString());
			}
			
			// ファイル削除に統一
			CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
			
			
			AppManager.GetAppManager().loadMaskActive(false);
			AppManager.GetAppManager().eeLineManagerObj.GetComponent<eeLineManager>().CPA(eeLineManager.eeLineMeasureKind.Billing, userData.m_user.level, userData.m_user.beforeLevel, userData.m_user.marriyLevel, userData.m_user.beforeMarriyLevel, -1, gemGet);
			
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else if (ApiRequest.Instance.server_res_code == 1) {
			//リトライ時はOn
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "GooglePlayへの接続を失敗しました";
			CommonFunc.Instance().debugLog(errText);
			AppManager.GetAppManager().loadMaskActive(false);
			setGoldBuyAndroid(_receipt);
		}
		else if (ApiRequest.Instance.server_res_code == 2) {
			//Googleで完了　　サーバのバグ対象　　		　　　　　　　不明
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "データが不正もしくは欠落しています";
			CommonFunc.Instance().debugLog(errText);
			CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else if (ApiRequest.Instance.server_res_code == 3) {
			//リトライ対象　　 　レシートを認証できませんでした
			
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "レシートを認証できませんでした";
			CommonFunc.Instance().debugLog(errText);
			AppManager.GetAppManager().loadMaskActive(false);
			setGoldBuyAndroid(_receipt);
		}
		else if (ApiRequest.Instance.server_res_code == 4) {			//ファイル削除
			//Googleで完了　　サーバのバグ対象　　シリアルが存在し採用後なので  利用不可
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "検証済みのレシートです";
			CommonFunc.Instance().debugLog(errText);
			
			CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
			
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else if (ApiRequest.Instance.server_res_code == 5) {
			//再試行　理由は「レシートサーバは現在利用できない状態です」
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "レシートサーバは現在利用できない状態です";
			CommonFunc.Instance().debugLog(errText);
			AppManager.GetAppManager().loadMaskActive(false);
			setGoldBuyAndroid(_receipt);
		}
		else if (ApiRequest.Instance.server_res_code == 6) {
			//	再試行、理由は「検証エラーが発生しました」
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "検証エラーが発生しました";
			CommonFunc.Instance().debugLog(errText);
			AppManager.GetAppManager().loadMaskActive(false);
			setGoldBuyAndroid(_receipt);
		}
		else if (ApiRequest.Instance.server_res_code == 10) {
			//リトライ対象　「署名検証エラーが発生しました」
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "署名検証エラーが発生しました";
			CommonFunc.Instance().debugLog(errText);
			AppManager.GetAppManager().loadMaskActive(false);
			setGoldBuyAndroid(_receipt);
		}
		else if (ApiRequest.Instance.server_res_code == 11) {			//ファイル削除
			//Googleで完了　　サーバのバグ対象　　利用不可
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "キャンセルされているか払い戻されています";
			CommonFunc.Instance().debugLog(errText);
			CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else if (ApiRequest.Instance.server_res_code == 12) {			//ファイル削除
			//Googleで完了　　サーバのバグ対象		すでに完了されじゅえらてルので利用不可
			ApiRequest.Instance.setServerRequest (false);
			
			
			string errText = string.Empty;
			errText = "すでに購入した情報です";
			CommonFunc.Instance().debugLog(errText);
			CommonFunc.Instance().fileDelete("_InAppPurchase",0,false);
			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else {
			//通信終了
			ApiRequest.Instance.setServerRequest (false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> errOn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = string.Empty;
			CommonFunc.Instance().debugLog("error code");
			text = "ダイヤ購入エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);//テキスト変更
			
			errOn.onUpAsButton = (GUI) => {
				SoundPlayer.instance.playSE( "back" );
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, false);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(errOn);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
		
	}
	
}
