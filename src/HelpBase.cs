/*
 * Starts the help scene. It builds the help screens, the agreement popup and the short menu under
 * one root, then opens the help list on its first Update. The agreement popup is created inactive
 * and stays hidden until something shows it.
 */
using UnityEngine;

/**
 * @class HelpBase
 */
public class HelpBase : MonoBehaviour {

	/** 自身のGUI親 */
	private GameObject _GUI = null;
	public GameObject GUI{ get{ return(_GUI);} private set{ _GUI = value;} }
	
	/** ヘルプメインクラス */
	private HelpMain _helpMain = null;
	public HelpMain helpMain{ get{ return(_helpMain);} private set{ _helpMain = value;} }
	
	/** ヘルプ詳細クラス */
	private HelpDetail _helpDetail = null;
	public HelpDetail helpDetail{ get{ return(_helpDetail);} private set{ _helpDetail = value;} }

	/** 規約表示クラス */
	private Agreement _agreement = null;
	public Agreement agreement{ get{ return(_agreement);} private set{ _agreement = value;} }

	/** ショートメニュークラス */
	private ShortMenuMain _shortMenu = null;
	public ShortMenuMain shortMenu{ get{ return(_shortMenu);} private set{ _shortMenu = value;} }

	/** 現在の状態 */
	public enum Scene{
		/**
		 * @brief 基本状態
		 */
		Update,
		/**
		 * @brief 待機
		 */
		Wait,
	}
	public Scene scene;			///< 基本状態
	
	void Start () {
		// 初期化
		scene = Scene.Update;

		AppGameData gameData = AppFunc.Instance().getGameData();

		CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);

		//サウンド再生 -------------------------

		//BGMを再生。
		SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);

		// GUI用意
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		helpMain = HelpMain.Instantiate(this);
		helpDetail = HelpDetail.Instantiate();
		agreement = Agreement.Instantiate();
		shortMenu = ShortMenuMain.Instantiate();
		// Only the short menu is switched on here; Update switches on the help main screen.
		shortMenu.setActive(true);

		CommonFunc.Instance().destroyLoadingView();

	}// Start()
	
	void Update () {
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		switch (scene) {
		// This branch runs once, because switching to Wait stops later frames from reactivating
		// the main screen or resetting its scene to SetList.
		case (Scene.Update):
			helpMain.setActive(true);
			helpMain.scene = HelpMain.Scene.SetList;
			scene = Scene.Wait;
			break;
		}
		
	}// Update()
}
