/*
 * Builds the couple living-room screen and shows the panel chosen by the stored living kind. Start
 * begins the couple background music, creates a GUI object and instantiates every panel and popup,
 * keeping each in a read-only property. It then shows the short menu and removes the loading view.
 * On the first Update the state is still Update, so the panel for the current living kind is
 * activated once before the state moves to Wait.
 */
using UnityEngine;

public class LivingBase : MonoBehaviour {
	
	public UnityEngine.GameObject GUI{ get; private set;}
	public LivingRoom livingRoom{ get; private set;}
	public LivingChat livingChat{ get; private set;}
	public LivingPresent livingPresent{ get; private set;}
	public LivingPresentConfirm livingPresentConfirm{ get; private set;}
	public BBSReport chatReport{ get; private set;}
	public LivingChatListPop chatListPop{ get; private set;}
	public LivingChatDelete chatDelete{ get; private set;}
	public CoupleLog coupleLog{ get; private set;}
	public LivingChatGoodPop chatGood{ get; private set;}
	public MarriageLevelUpPop marriageLevelUpPop{ get; private set;}
	public ShortMenuMain shortMenu{ get; private set;}
	public DivorceApply divorceApply;
	//シーン
	public Scene scene;
	/// <summary>
	/// Update runs the panel dispatch; Wait does nothing each frame.
	/// </summary>
	public enum Scene {
		Update,
		Wait,
	}
	
	// Use this for initialization
	void Start () {
		scene = Scene.Update;

		AppGameData gameData = AppFunc.Instance().getGameData();
		CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);
		//GameSound
		SingletonAudio<SoundPlayer>.instance.playBGM("nouenCouple", 0.00001f, true);
		GUI = new GameObject("GUI");
		// As a child of this transform, GUI is destroyed along with this object.
		GUI.transform.parent = this.transform;
		// Most panels receive this object, whose public properties expose all other panels.
		livingRoom = LivingRoom.Instantiate(this);
		livingChat = LivingChat.Instantiate(this);
		chatReport = BBSReport.Instantiate();
		livingPresent = LivingPresent.Instantiate(this);
		livingPresentConfirm = LivingPresentConfirm.Instantiate(this);
		chatListPop = LivingChatListPop.Instantiate(this);
		chatDelete = LivingChatDelete.Instantiate(this);
		coupleLog = CoupleLog.Instantiate(this);
		marriageLevelUpPop = MarriageLevelUpPop.Instantiate();
		chatGood = LivingChatGoodPop.Instantiate(this);
		divorceApply = DivorceApply.Instantiate(this);
		shortMenu = ShortMenuMain.Instantiate();
		shortMenu.setActive(true);
		// The loading view is removed only after every panel has been created.
		CommonFunc.Instance().destroyLoadingView();
	}
	
	// Update is called once per frame
	void Update () {
		switch (this.scene) {
			case Scene.Update:
				// For example, LivingKind.Chat activates livingChat and sets it to its ChatLog
				// scene.
				switch (AppFunc.Instance().getGameData().m_livingKind) {
					case LivingKind.None:
						livingRoom.setActive(true);
						livingRoom.scene = LivingRoom.Scene.CoupleInfo;
						break;
					case LivingKind.Chat:
						livingChat.setActive(true);
						livingChat.scene = LivingChat.Scene.ChatLog;
						break;
					case LivingKind.Present:
						// The Present kind activates no panel here.
						break;
					case LivingKind.Log:
						coupleLog.setActive(true);
						coupleLog.scene = CoupleLog.Scene.SetList;
						break;
				}
				// Moving to Wait stops the dispatch from repeating on later frames; setting scene
				// back to Update would run it again.
				this.scene = Scene.Wait;
				break;
			case Scene.Wait:
				break;
		}
	}
	
}
