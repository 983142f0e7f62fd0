/*
 * Builds, places and swaps the farm's sky background and weather effect objects. Instantiate
 * creates a BackSky under a MainFarmBase and leaves it inactive; setActive(true) runs InitView,
 * which packs the loaded image into an atlas, builds a material and a hidden nullBG quad, then
 * positions the four sky objects held by AppManager relative to that quad. changeWeather hides all
 * four and shows either the normal pair, rebuilt through changeSkyBGEffect for a forecast, or the
 * event pair. changeSkyBGEffect reloads a prefab from getSkyFBXPath only when the current object's
 * name differs from getSkyObjName's, so those two tables must stay in step. setActive(false) and
 * OnDestroy release the atlas texture, materials and GUI root.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Main背景生成
/// </summary>
public class BackSky : MonoBehaviour {

	public GameObject GUI { get; private set; }
	public GameObject background { get; private set; }
	public GameObject weather { get; private set; }
	public GameObject nullBG { get; private set; }

	public Scene scene;
	public enum Scene : int
	{
		Update,
	}

	//3D用
	public string[] textureImagePaths;
	public Texture2D[] texBase;          // テクスチャ.
	public Texture2D texMain;          // テクスチャ.
	public Rect[] rectUVs;       //テクスチャUV
	public Material baseMaterial;           //マテリアル.
	public Material baseTextMaterial;           //マテリアル.
	/// <summary>
	/// Cleared to false at the start of InitView.
	/// </summary>
	public bool initCreateFlag = true;				//初期生成フラグ.

	 /// <summary>
	 /// Manager共通情報
	 /// </summary>
	public MainFarmBase parentBase { get; private set; }		//Main情報

	/// <summary>
	/// 生成＆初期化
	/// </summary>
	public static BackSky Instantiate(MainFarmBase parent)
	{
		var obj = new GameObject("BackSky");
		obj.transform.parent = parent.transform;
		// Init runs before the component is returned, so the new object is already parented and
		// inactive; GetComponent finds the component AddComponent just created.
		obj.AddComponent<BackSky>().Init(parent);
		return obj.GetComponent<BackSky>();
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		this.setActive(false);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(MainFarmBase parent)
	{
		this.parentBase = parent;
		// Nothing is built here; the atlas, material and nullBG only exist after setActive(true)
		// calls InitView.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 再描画
	/// </summary>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		// Deactivating frees the atlas, both materials and the GUI root that holds nullBG, so the
		// next setActive(true) rebuilds all of them through InitView.
		if (!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(GUI);
		}
		else
		{
			// Unused assets are unloaded only after InitView has dropped its texBase references,
			// then the loading indicator is closed.
			this.InitView();

			//メモリ解放
			Resources.UnloadUnusedAssets();

			//インジゲーター開放
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// 描画初期化
	/// </summary>
	public void InitView()
	{
		//ゲーム情報
		var gameData = AppFunc.Instance().getGameData();
		var userData = AppFunc.Instance().getUserData();
		
		//デリゲート宣言
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegatePrefab = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		//GUIベース作成
		this.GUI = new GameObject("GUI");
		this.GUI.transform.parent = this.transform;

		this.initCreateFlag = false;
		textureImagePaths = new string[1]{
			"Image/null",
		};
		// texBase has one slot per path; each image is loaded from Resources and cast to
		// Texture2D.
		texBase = new Texture2D[textureImagePaths.Length];

		//テクスチャファイルの数を取得
		for (int i = 0; i < textureImagePaths.Length; i++)					//テクスチャファイルの数を取得
		{
			texBase[i] = (Texture2D)(Resources.Load(textureImagePaths[i]));							//画像読込
		}

		//テクスチャーとアトラスの作成
		texMain = new Texture2D(0, 0);
		// rectUVs[i] is the normalized UV rect of texBase[i] inside texMain; with one path here,
		// index 0 is the only entry.
		this.rectUVs = texMain.PackTextures(texBase, 1, 4096, false);	//1Pxの余白をあけて最大4096のテクスチャを作成
		this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));									//マテリアルを事前に作る
		this.baseMaterial.mainTexture = texMain;
		// An opaque white tint lets the atlas colours pass through unchanged.
		this.baseMaterial.color = new Color(1, 1, 1, 1);

		for (int i = 0; i < textureImagePaths.Length; i++)					//テクスチャファイルの数を取得
		{
			// The source images are released after packing, since texMain holds its own copy of
			// the pixels.
			texBase[i] = null;							//画像開放
		}
		System.GC.Collect();

		//nullBG用
		//三角面の座標は、アトラスから作る
		int no = 0;
		Rect[] rect = new Rect[1];
		int[] listNo = { no };
		// listNo selects atlas index 0; the helper maps those indices to rects from rectUVs,
		// replacing the empty array created above.
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, listNo);
		{
			// nullBG sits at screen centre at z 510 and serves as the anchor whose position
			// setFarmSkySizePosition copies.
			nullBG = GUI3DTextureBase.Instantiate(0,
												new Vector3(0f, 0f, 510f),
												rect,
												this.textureImagePaths[listNo[0]],
												this.baseMaterial,
												gameData.m_ScaleGUI,
												onMouseDelegatePrefab,
												GUIDefine.GUIAnchor.MiddleCenter,
												false,
												-1);

			nullBG.transform.parent = this.GUI.transform;
			onMouseDelegatePrefab.onUpAsButton = null;

			//マテリアル保持
			baseMaterial = nullBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		}

		// Kept hidden; only its transform is used.
		nullBG.SetActive(false);
		CommonFunc.Instance().debugLog(nullBG);

		float screenWidth;
		float screenHeight;

		screenWidth = gameData.m_screenRect.width;
		screenHeight = gameData.m_screenRect.height;

		// Must run after nullBG exists, and all four AppManager objects must already be set, since
		// their transforms are written. Type 0 is a background, type 1 an effect.
		setFarmSkySizePosition (AppManager.GetAppManager ().FarmSkyBg, 0);
		setFarmSkySizePosition (AppManager.GetAppManager ().FarmSkyEffect, 1);
		setFarmSkySizePosition (AppManager.GetAppManager ().FarmEventSkyBg, 0);
		setFarmSkySizePosition (AppManager.GetAppManager ().FarmEventSkyEffect, 1);
	}

	public static GameObject createSkyBG(WeatherEnum weather)
	{
		//ゲーム情報
		AppGameData gameData = AppFunc.Instance().getGameData();

		// The type 0 path is never empty. The clone is parented to AppManager, not to the GUI
		// root, so it is not destroyed with the GUI.
		GameObject res = Instantiate( Resources.Load (getSkyFBXPath(weather, 0)) ) as GameObject;
		res.transform.parent = AppManager.GetAppManager ().transform;
		return res;
	}

	public static GameObject createSkyEffect(WeatherEnum weather)
	{
		//ゲーム情報
		AppGameData gameData = AppFunc.Instance().getGameData();

		GameObject res;
		string path = getSkyFBXPath(weather, 1);
		CommonFunc.Instance ().debugLog (path);
		// Event and unlisted weather give an empty effect path, so an empty object named
		// noneWeather is created; that name matches getSkyObjName for type 1, so changeSkyBGEffect
		// keeps it instead of recreating it.
		if (path != string.Empty) {
			res = Instantiate (Resources.Load (path)) as GameObject;
		} else {
			res = new GameObject ("noneWeather");
		}
		res.transform.parent = AppManager.GetAppManager ().transform;

		return res;
	}

	public void setFarmSkySizePosition(GameObject obj, int type)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		//大きさ
		float screenWidth = gameData.m_screenRect.width;
		float screenHeight = gameData.m_screenRect.height;

		// Scale is a fixed fraction of screen width, e.g. 1100 wide gives 1100 / 4.4 = 250 on x
		// and y, with z left at 1.
		float scale = screenWidth/4.4f;

		// Backgrounds take nullBG's position at z 510; effects keep its x and y but sit at z 50.
		if (type == 0)
		{
			CommonFunc.Instance().debugLog(obj);
			CommonFunc.Instance().debugLog(nullBG);
			obj.transform.position = nullBG.transform.position;
		}
		else
		{
			obj.transform.position = new Vector3(nullBG.transform.position.x, nullBG.transform.position.y, 50);
		}
		obj.transform.localScale = new Vector3(scale, scale, 1);
		// Translate moves along the object's own axes; a 1100x600 screen shifts x by -178.893 and
		// y by +41.22.
		obj.transform.Translate (screenWidth * -0.16263f, screenHeight * 0.0687f, 0);
	}

	public void changeWeather(List<WeatherForecastInfo> infoList, bool weatherChangeFlag)
	{
		// Hiding all four first means only the chosen pair is visible when the method returns.
		AppManager.GetAppManager ().FarmSkyBg.SetActive (false);
		AppManager.GetAppManager ().FarmSkyEffect.SetActive (false);
		AppManager.GetAppManager ().FarmEventSkyBg.SetActive (false);
		AppManager.GetAppManager ().FarmEventSkyEffect.SetActive (false);

		// 次のイベントまで今の天気.
		if (weatherChangeFlag == false) {
			// イベント中ではない.
			if (infoList [0].forecast != WeatherEnum.Event) {
				// With the flag false, infoList[0] decides; with it true, infoList[1] does, so the
				// list needs two entries then. changeSkyBGEffect may destroy the old object and
				// return a new one, so the field is written back before SetActive.
				AppManager.GetAppManager ().FarmSkyBg = changeSkyBGEffect (infoList [0].forecast, AppManager.GetAppManager ().FarmSkyBg, 0);
				AppManager.GetAppManager ().FarmSkyEffect = changeSkyBGEffect (infoList [0].forecast, AppManager.GetAppManager ().FarmSkyEffect, 1);
				AppManager.GetAppManager ().FarmSkyBg.SetActive (true);
				AppManager.GetAppManager ().FarmSkyEffect.SetActive (true);
			} else {
				// The event pair is only shown, not rebuilt; its placement comes from InitView.
				AppManager.GetAppManager ().FarmEventSkyBg.SetActive (true);
				AppManager.GetAppManager ().FarmEventSkyEffect.SetActive (true);
			}
		}
		// 次のイベント以降.
		else {
			// イベント中ではない.
			if (infoList [1].forecast != WeatherEnum.Event) {
				AppManager.GetAppManager ().FarmSkyBg = changeSkyBGEffect (infoList [1].forecast, AppManager.GetAppManager ().FarmSkyBg, 0);
				AppManager.GetAppManager ().FarmSkyEffect = changeSkyBGEffect (infoList [1].forecast, AppManager.GetAppManager ().FarmSkyEffect, 1);
				AppManager.GetAppManager ().FarmSkyBg.SetActive (true);
				AppManager.GetAppManager ().FarmSkyEffect.SetActive (true);
			} else {
				AppManager.GetAppManager ().FarmEventSkyBg.SetActive (true);
				AppManager.GetAppManager ().FarmEventSkyEffect.SetActive (true);
			}
		}
	}

	public GameObject changeSkyBGEffect(WeatherEnum weather, GameObject obj, int type)
	{
		// objName stays empty for a null obj, which never equals any name getSkyObjName returns,
		// so a missing object is always created.
		string objName = string.Empty;
		string weatherName = string.Empty;

		// Unlisted weather values map to Sunny's names.
		switch (weather) {
		case WeatherEnum.Sunny : weatherName = getSkyObjName(WeatherEnum.Sunny, type) ; break;
	    case WeatherEnum.Cloudy : weatherName = getSkyObjName(WeatherEnum.Cloudy, type) ; break;
	    case WeatherEnum.Rain : weatherName = getSkyObjName(WeatherEnum.Rain, type) ; break;
		case WeatherEnum.Snow : weatherName = getSkyObjName(WeatherEnum.Snow, type) ; break;
		case WeatherEnum.Typhoon : weatherName = getSkyObjName(WeatherEnum.Typhoon, type) ; break;
		case WeatherEnum.Event : weatherName = getSkyObjName(WeatherEnum.Event, type) ; break;
		default : weatherName = getSkyObjName(WeatherEnum.Sunny, type) ; break;
		}

		if (obj != null)
		{
			objName = obj.name;
		}

		// 一緒はわざわざ読み込まれない.
		if (objName != weatherName)
		{
			// Names carry the "(Clone)" suffix that Instantiate adds, so an object already loaded
			// for the same weather is reused. Sunny and Cloudy share one effect prefab, so
			// switching between them keeps the effect.
			Destroy (obj);

			if (type == 0) 
				obj = createSkyBG (weather);
			else
				obj = createSkyEffect (weather);
		}
			
		// Position and scale are reapplied even when the object is reused.
		this.setFarmSkySizePosition (obj, type);

		return obj;
	}

	/// <summary>
	/// Each name is the last segment of getSkyFBXPath's path plus "(Clone)", or noneWeather where
	/// that path is empty.
	/// </summary>
	public string getSkyObjName(WeatherEnum weather, int type)
	{
		string path = string.Empty;
		switch (weather) 
		{
		case WeatherEnum.Sunny :
			if (type == 0)
				path = "bg_sky_a00_000(Clone)";
			else 
				path = "bgef_00_00_00(Clone)";
			break;
		case WeatherEnum.Cloudy : 
			if (type == 0)
				path = "bg_sky_b00_000(Clone)";
			else 
				path = "bgef_00_00_00(Clone)";
			break;
		case WeatherEnum.Rain : 
			if (type == 0)
				path = "bg_sky_c00_000(Clone)";
			else 
				path = "bg_sky_c00_001(Clone)";
			break;
		case WeatherEnum.Snow : 
			if (type == 0)
				path = "bg_sky_e00_000(Clone)";
			else 
				path = "bg_sky_e00_001(Clone)";
			break;
		case WeatherEnum.Typhoon : 
			if (type == 0)
				path = "bg_sky_d00_000(Clone)";
			else 
				path = "bg_sky_d00_001(Clone)";
			break;
		case WeatherEnum.Event : 
			if (type == 0)
				path = "bg_sky_a00_000(Clone)";
			else 
				path = "noneWeather";
			break;
		default : 
			if (type == 0)
				path = "bg_sky_a00_000(Clone)";
			else 
				path = "noneWeather";
			break;
		}

		return path;
	}

	public static string getSkyFBXPath(WeatherEnum weather, int type)
	{
		// Type 0 always gets a path; type 1 is empty for Event and unlisted values, which
		// createSkyEffect checks for.
		string path = string.Empty;

		switch (weather) 
		{
		case WeatherEnum.Sunny :
			if (type == 0)
				path = "FBX/Sky/FineSkyBG/bg_sky_a00_000";
			else 
				path = "FBX/Sky/CloudyEffect/bgef_00_00_00";
			break;
		case WeatherEnum.Cloudy : 
			if (type == 0)
				path = "FBX/Sky/CloudySkyBG/bg_sky_b00_000";
			else 
				path = "FBX/Sky/CloudyEffect/bgef_00_00_00";
			break;
		case WeatherEnum.Rain : 
			if (type == 0)
				path = "FBX/Sky/RainSkyBG/bg_sky_c00_000";
			else 
				path = "FBX/Sky/RainSkyBG/bg_sky_c00_001";
			break;
		case WeatherEnum.Snow : 
			if (type == 0)
				path = "FBX/Sky/SnowSkyBG/bg_sky_e00_000";
			else 
				path = "FBX/Sky/SnowSkyBG/bg_sky_e00_001";
			break;
		case WeatherEnum.Typhoon : 
			if (type == 0)
				path = "FBX/Sky/StormSkyBG/bg_sky_d00_000";
			else 
				path = "FBX/Sky/StormSkyBG/bg_sky_d00_001";
			break;
		case WeatherEnum.Event : 
			if (type == 0)
				path = "FBX/Sky/FineSkyBG/bg_sky_a00_000";
			else 
				path = string.Empty;
			break;
		default : 
			if (type == 0)
				path = "FBX/Sky/FineSkyBG/bg_sky_a00_000";
			else 
				path = string.Empty;
			break;
		}
			
		return path;
	}
		
	public static int checkDLFarmSkyEffect(FarmBgKind kind)
	{
		//ゲーム情報
		AppGameData gameData = AppFunc.Instance().getGameData();

		int farmSkyEffectId = -1;

		// The server request time is the reference, not the device clock.
		DateTime now = CommonFunc.Instance().setDateTime(gameData.m_serverRequestDttm, false);
		foreach (var row in gameData.m_appFarmBG) {

			DateTime stDttm = CommonFunc.Instance().setDateTime(row.stDttm, false);
			DateTime edDttm = CommonFunc.Instance().setDateTime(row.edDttm, false);

			// 有効期間中.
			if(stDttm < now && now < edDttm && (row.kind & (int)kind) == (int)kind)
			{
				// Reached when stDttm < now < edDttm, both ends exclusive, and every bit of kind
				// is set in row.kind: row.kind 5 matches kind 4 but not kind 2. The first matching
				// row wins; -1 means none matched.
				farmSkyEffectId = row.id;
				break;
			}				
		}
		return farmSkyEffectId;
	}
}
