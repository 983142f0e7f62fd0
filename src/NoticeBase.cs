/*
 * Scene controller for the notice screen. Start plays the marriage BGM, creates a GUI root, then
 * NoticeMain, NoticeDetail and the footer menu, and finally removes the loading view. On the first
 * Update it reads the notice kind from game data. For Manage or Play it activates noticeMain and
 * sets it to SetList, then switches to Wait so this runs only once.
 */
using UnityEngine;

public class NoticeBase : MonoBehaviour {
	
	#region public enum

	/// シーンコントローラー
	public enum Scene
	{
		Update,	
		
		Wait
	};
	#endregion
	
	#region public properties
	
	/// プロパティ
	public GameObject GUI{ get; private set; }
	
	public NoticeMain noticeMain { get; private set; }
	
	public NoticeDetail noticeDetail { get; private set; }

	public ShortMenuMain shortMenu { get; private set; }
	
	public Scene scene;
	
	#endregion
	//////////////////////////////////////

	#region MonoBehaviour methods
	private void Start () {
		AppGameData  gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);
		scene = Scene.Update;
		SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
		// Assigned before the Instantiate calls that receive this.
		GUI = new GameObject("GUI");
		noticeMain = NoticeMain.Instantiate(this);
		noticeDetail = NoticeDetail.Instantiate(this);
		shortMenu = ShortMenuMain.Instantiate();// フッターメニュー
		shortMenu.setActive(true);
		//ローディング画像を消去
		CommonFunc.Instance().destroyLoadingView();
	}
	
	private void Update () {
		switch(scene){
		case Scene.Update:
			// Any other kind activates nothing but still moves on to Wait.
			switch(AppFunc.Instance().getGameData().m_noticeKind) 	// お知らせの処理
			{
			case NoticeKind.Manage:
				//管理お知らせ
				noticeMain.setActive(true);
				AppFunc.Instance().getGameData().setnNoticeKind(NoticeKind.Manage);
				noticeMain.scene = NoticeMain.Scene.SetList;
				break;
			case NoticeKind.Play:
				//プレー中お知らせ
				noticeMain.setActive(true);
				AppFunc.Instance().getGameData().setnNoticeKind(NoticeKind.Play);
				// For Play the selected notice id is reset to -1.
				AppFunc.Instance().getGameData().setNoticeSelectId(-1);
				noticeMain.scene = NoticeMain.Scene.SetList;
				break;
			}
			scene = Scene.Wait;
			break;
		case Scene.Wait:
			break;
		}
	}
	#endregion
}
