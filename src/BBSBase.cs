using UnityEngine;

/// <summary>
/// 掲示板メイン
/// </summary>
public class BBSBase : MonoBehaviour {
	/// <summary>
	/// 掲示板のGUIをぶら下げるオブジェクト
	/// </summary>
	public GameObject GUI { get; private set; }
	
	/// <summary>
	/// 掲示板メインのスクリプト
	/// </summary>
	public BBSMain bbsMain { get; private set; }
	
	/// <summary>
	/// 掲示板リプライ
	/// </summary>
	public BBSReply bbsReply{  get; private set; }
	
	/// <summary>
	/// 定型文のスクリプト
	/// </summary>
	public BBSDefineText bbsDefineText { get; private set; }

	/// <summary>
	/// 通報用のスクリプト
	/// </summary>
	public BBSReport bbsReport { get; private set; }

	/// <summary>
	/// メインメニューのオプション
	/// </summary>
	public BBSMainListPop bbsMainListPop { get; private set; }

	/// <summary>
	/// 返信メニューのオプション
	/// </summary>
	public BBSReplyListPop bbsReplyListPop { get; private set; }

	/// <summary>
	/// 削除用のスクリプト
	/// </summary>
	public BBSDelete bbsDelete { get; private set; }
	
	/// <summary>
	/// 掲示板の書き込み
	/// </summary>
	public BBSGreetingEdit bbsGreeting { get; private set; }
	
	/// <summary>
	/// 書き込みに[良かった！]をする時のスクリプト
	/// </summary>
	public BBSGoodPop bbsGoodPop { get; private set; }

	/// <summary>
	/// 通知の開放ポップアップ
	/// </summary>
	public MarriageLevelUpPop marriageLevelUpPop { get; private set; }

	/// <summary>
	/// 画面下に表示されるメニュー
	/// </summary>
	public ShortMenuMain shortMenu { get; private set; }
	
	/// <summary>
	/// Scene
	/// ステートの設定用
	/// </summary>
	public enum Scene
	{
		/// <summary>
		/// 更新してスレッドを取得する
		/// </summary>
		Update = 0,
		
		/// <summary>
		/// 待機中
		/// </summary>
		Wait,
	}

	/// <summary>
	/// This is public, so setting it back to Scene.Update from elsewhere makes the next frame load
	/// the thread list again.
	/// </summary>
	public Scene scene;
	
	/// <summary>
	/// 1フレーム目の処理
	/// </summary>
	void Start()
	{
		// Start runs before the first Update, so every board part below exists before the list is
		// requested.
		scene = Scene.Update;


		AppGameData d = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);

		//BGM再生
		SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);

		//BBSGUI用オブジェクトの作成
		GUI = new GameObject("GUI");
		
		//掲示板メインのセットアップ
		bbsMain = BBSMain.Instantiate(this);
		
		//掲示板リプライのセットアップ
		bbsReply = BBSReply.Instantiate(this);
		
		//定型文のセットアップ
		bbsDefineText = BBSDefineText.Instantiate(this);

		//報告フォームのセットアップ
		bbsReport = BBSReport.Instantiate();

		//メニューのオプションの設定
		bbsMainListPop = BBSMainListPop.Instantiate(this);
		
		bbsReplyListPop = BBSReplyListPop.Instantiate(this);
		
		bbsDelete = BBSDelete.Instantiate(this);
		
		bbsGreeting = BBSGreetingEdit.Instantiate(this);

		bbsGoodPop = BBSGoodPop.Instantiate(this);

		//恋人になれる説明用Popupの設定のセットアップ
		marriageLevelUpPop = MarriageLevelUpPop.Instantiate();

		//ショートメニューの設定
		//画面下に渡すデータがなくても作成しとく
		shortMenu = ShortMenuMain.Instantiate();
		shortMenu.setActive(true);

		// The loading view is removed only after every board part has been created.
		CommonFunc.Instance().destroyLoadingView();
	}

	void Update() {
		switch (scene) {
		case Scene.Update:
			//メインを更新する
			bbsMain.setActive(true);
			// bbsMain is activated first, then told to build its list.
			bbsMain.scene = BBSMain.Scene.SetList;
			// Switching to Wait makes the thread list load only once, since Update has no case for
			// Wait and does nothing afterwards.
			scene = Scene.Wait;
			break;
		}
	}
}
