using UnityEngine;
using System.Collections;

public class TitleEventFarm : MonoBehaviour {
	public int				farmBGID;
	public int				farmSkyID;
	public int				farmWeatherID;
	public bool				setDataFlag;
	
	//=========================================================================
	public TitleBase		parentBase { get; private set; }
	//===========================================================================
	/// <summary>
	/// 祭りのイベントで使用する背景系のデータをダウンロードしているかどうか判定します
	/// </summary>
	public bool checkEventFarmDlData()
	{
		CommonFunc.Instance().debugLog(" checkEventFarmDlData");
		AppGameData gData = AppFunc.Instance().getGameData();
		
		bool dataFlag = false;
		farmBGID = -1;
		farmSkyID = -1;
		farmWeatherID = -1;
		
		setDataFlag = false;
		
		//前回開催したイベントで使用した背景系のデータをDLしているか判定します
		farmBGID = BackLand.checkDLFarmBG();
		CommonFunc.Instance().debugLog(" farmBGID");
		farmSkyID = BackSky.checkDLFarmSkyEffect(FarmBgKind.Sky);
		CommonFunc.Instance().debugLog(" farmSkyID");
		farmWeatherID = BackSky.checkDLFarmSkyEffect(FarmBgKind.Weather);
		CommonFunc.Instance().debugLog(" farmWeatherID");
		
		
		//前回開催したイベントで使用した背景系のデータがいずれか１つでもあれば、
		// Trueを返し、ダウンロードが開始され、なければ、FalseのままRetunして、ダウンロードしません
		if(farmBGID != -1 || farmSkyID != -1 || farmWeatherID != -1 ) {
			dataFlag = true;
		}
		
		return dataFlag;
	}
	
	/// <summary>
	/// 祭りのイベントで使用する背景系のデータをダウンロードしているかどうか判定します
	/// </summary>
	public bool checkDlData()
	{
		bool dataFlag = false;
		//前回開催したイベントで使用した背景系のデータがいずれか１つでもあれば、
		// Trueを返し、ダウンロードが開始され、なければ、FalseのままRetunして、ダウンロードしません
		if(farmBGID != -1 || farmSkyID != -1 || farmWeatherID != -1 ) {
			dataFlag = true;
		}
		
		return dataFlag;
	}
	
	/// <summary>
	/// 前回開催したイベントで使用した背景系データがあれば、置き換える作業を行います
	/// </summary>
	public void setEventData()
	{
		CommonFunc.Instance().debugLog(" setEventData");
		string LocalPath = "IOS";
		#if UNITY_EDITOR
		LocalPath = "IOS";
		#elif UNITY_ANDROID
		LocalPath = "ANDROID";
		#elif UNITY_IPHONE
		LocalPath = "IOS";
		#else
		LocalPath = "ANDROID";
		#endif
		
		int itemID = -1;
		string itemName = string.Empty;
		FarmBgKind kind = FarmBgKind.Bg;
		BuildItemKind itemKind = BuildItemKind.FARMBG;
		
		//全部設置してあれば、１番目の項目のみをダウンロードして、SetEventData関数を抜けます
		if(farmBGID != -1) {
			itemID = farmBGID;
			itemName = "FarmBG_" + itemID.ToString("d3");
			kind = FarmBgKind.Bg;
			itemKind = BuildItemKind.FARMBG;
		}
		else if(farmSkyID != -1) {
			itemID = farmSkyID;
			itemName = "FarmSky_" + itemID.ToString("d3");
			kind = FarmBgKind.Sky;
			itemKind = BuildItemKind.SKY;
		}
		else if(farmWeatherID != -1) {
			itemID = farmWeatherID;
			itemName = "FarmWeather_" + itemID.ToString("d3");
			kind = FarmBgKind.Weather;
			itemKind = BuildItemKind.WEATHER;
		}
	
		//=======================================================================
		//アイテムのDownload処理
		string localPath = UnityEngine.Application.persistentDataPath + "/AssetBundle/" + LocalPath + "/" + itemKind;
		string path = "file://"+ localPath + "/" +itemName+".unity3d";
		CommonFunc.Instance().debugLog(path);
		StartCoroutine(CacheAnimationLoad(path, itemName, kind));
	}
	
	//=========================================================================
	//AssetBundleのアニメーション読み込み
	//=========================================================================
	public IEnumerator CacheAnimationLoad(string path, string itemName, FarmBgKind kind) {
		CommonFunc.Instance().debugLog(" CacheAnimationLoad");
		AppGameData gData = AppFunc.Instance().getGameData();
		   
		using (WWW www = new WWW(path)) {
			CommonFunc.Instance().debugLog(path);
			yield return www;
			if(www.error != null){
				CommonFunc.Instance().debugLog("error : " + www.error + ":" + path);
				setNotDLFarmBG(itemName, kind);
			}else{ // 読み込めた時
				AssetBundle bundle = www.assetBundle;

				if(itemName == string.Empty){
					CommonFunc.Instance().debugLog("none : " + path);
					setNotDLFarmBG(itemName, kind);
				}else{
					CommonFunc.Instance().debugLog(" bundle");
					if(bundle != null){
						CommonFunc.Instance().debugLog("true");
						CommonFunc.Instance().debugLog(bundle.Load(itemName + "_fbx").name);
						CommonFunc.Instance().debugLog(bundle.Load(itemName + "_material").name);
						CommonFunc.Instance().debugLog(bundle.Load(itemName + "_texture").name);

						//ロードしたモデルデータを保存する
						switch(kind) {
							case FarmBgKind.Bg:
								setDataFlag = true;
								Destroy (AppManager.GetAppManager().FarmEventBackGround);							//各々格納してある草原フィールドを削除
								AppManager.GetAppManager().FarmEventBackGround = Instantiate (bundle.Load(itemName + "_fbx")) as GameObject;	//ダウンロードしたアセットとして出力
								AppManager.GetAppManager().FarmEventBackGround.transform.parent = AppManager.GetAppManager().transform;			//AppManager下にInstanceを移動
								AppManager.GetAppManager().FarmEventBackGround.name = "EventFarmBG";										//前方のFarmBG_で始まるObject名を修正
								
								AppManager.GetAppManager().eventFarmBgFlag = true;
								
								farmBGID = -1;
								break;
							case FarmBgKind.Sky:
								setDataFlag = true;
								Destroy (AppManager.GetAppManager().FarmEventSkyBg);								//各々格納してある草原フィールドを削除
								AppManager.GetAppManager().FarmEventSkyBg = Instantiate (bundle.Load(itemName + "_fbx")) as GameObject;		//ダウンロードしたアセットとして出力
								AppManager.GetAppManager().FarmEventSkyBg.transform.parent = AppManager.GetAppManager().transform;				//AppManager下にInstanceを移動
								AppManager.GetAppManager().FarmEventSkyBg.name = "EventSky";
								
								farmSkyID = -1;
								break;
							case FarmBgKind.Weather:
								setDataFlag = true;
								Destroy (AppManager.GetAppManager().FarmEventSkyEffect);								//各々格納してある草原フィールドを削除
								AppManager.GetAppManager().FarmEventSkyEffect = Instantiate (bundle.Load(itemName + "_fbx")) as GameObject;		//ダウンロードしたアセットとして出力
								AppManager.GetAppManager().FarmEventSkyEffect.transform.parent = AppManager.GetAppManager().transform;				//AppManager下にInstanceを移動
								AppManager.GetAppManager().FarmEventSkyEffect.name = "EventWeather";	
								
								farmWeatherID = -1;
								break;
						}
					}else{
						CommonFunc.Instance().debugLog("null");
						setNotDLFarmBG(itemName, kind);
					}
				}
				
				// アセットバンドルを解放
				if(bundle != null){
					bundle.Unload(false);
				}
			}
			www.Dispose();
		}
	}
	
	//=========================================================================
	/// <summary>
	/// 何らかの理由で、DLに失敗した時は、正しいAssetsデータを与えます
	/// </summary>
	public void setNotDLFarmBG(string itemName, FarmBgKind kind)
	{
		switch(kind) {
			case FarmBgKind.Bg:
				setDataFlag = true;
				Destroy (AppManager.GetAppManager().FarmEventBackGround);							//各々格納してある草原フィールドを削除
				AppManager.GetAppManager().FarmEventBackGround = Instantiate (Resources.Load("FBX/NormalFarmBG/bg_00_a00_000")) as GameObject;	//ダウンロードしたアセットとして出力
				AppManager.GetAppManager().FarmEventBackGround.transform.parent = AppManager.GetAppManager().transform;			//AppManager下にInstanceを移動
				AppManager.GetAppManager().FarmEventBackGround.name = "EventFarmBG";										//前方のFarmBG_で始まるObject名を修正
					
				AppManager.GetAppManager().eventFarmBgFlag = false;
				farmBGID = -1;
				break;
			case FarmBgKind.Sky:
				setDataFlag = true;
				Destroy (AppManager.GetAppManager().FarmEventSkyBg);								//各々格納してある草原フィールドを削除
				AppManager.GetAppManager().FarmEventSkyBg = Instantiate (Resources.Load("FBX/Sky/FineSkyBG/bg_sky_a00_000")) as GameObject;		//ダウンロードしたアセットとして出力
				AppManager.GetAppManager().FarmEventSkyBg.transform.parent = AppManager.GetAppManager().transform;				//AppManager下にInstanceを移動
				AppManager.GetAppManager().FarmEventSkyBg.name = "EventSky";

				farmSkyID = -1;
				break;
			case FarmBgKind.Weather:
				setDataFlag = true;
				Destroy (AppManager.GetAppManager().FarmEventSkyEffect);								//各々格納してある草原フィールドを削除
				AppManager.GetAppManager().FarmEventSkyEffect = new GameObject ();						//ダウンロードしたアセットがない為、天候はないものとして、表示
				AppManager.GetAppManager().FarmEventSkyEffect.transform.parent = AppManager.GetAppManager().transform;				//AppManager下にInstanceを移動
				AppManager.GetAppManager().FarmEventSkyEffect.name = "EventWeather";	

				farmWeatherID = -1;
				break;
		}
	}

	//===========================================================================
	/// <summary>
	/// new演算子を使わずに、このクラスのインスタンスを初期化します。
	/// </summary>
	public static TitleEventFarm Instantiate(TitleBase parent)
	{
		GameObject obj = new GameObject( "TitleEventFarm" );
		obj.transform.parent = parent.transform;
		obj.AddComponent<TitleEventFarm>();
		obj.GetComponent<TitleEventFarm>().Init(parent);
		return obj.GetComponent<TitleEventFarm>();
	}
	//===========================================================================
	public void Init( TitleBase parent ) {
		parentBase = parent;
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
