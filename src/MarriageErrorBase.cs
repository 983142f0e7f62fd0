/*
 * Starts the marriage-failure screen. Start records the loaded scene and creates the GUI root, the
 * MarriageErrorMain view and a short menu whose menu stays inactive, then removes the loading
 * view. On the first Update it activates the main view once and stays in Wait.
 */
using UnityEngine;

//結婚失敗画面
public class MarriageErrorBase : MonoBehaviour{
	public GameObject GUI { get; private set; }
	
	public MarriageErrorMain marriageErrorMain { get; private set; }
	public ShortMenuMain shortMenu { get; private set; }
	
	public Scene scene = Scene.Update;
	public enum Scene{
		Update,
		Wait,		
	}
	
	// Use this for initialization
	void Start ()
	{
		AppGameData gameData = AppFunc.Instance ().getGameData ();

		CommonFunc.Instance().debugLog(Application.loadedLevelName);		
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);
		scene = Scene.Update;
		
		GUI = new GameObject("GUI");
		marriageErrorMain = MarriageErrorMain.Instantiate (this);
		
		shortMenu = ShortMenuMain.Instantiate();
		shortMenu.setActive (true);
		
		shortMenu.shortMenuActive (false,false);
		
		CommonFunc.Instance().destroyLoadingView ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (scene) {
		case Scene.Update:
			marriageErrorMain.setActive (true);
			marriageErrorMain.scene = MarriageErrorMain.Scene.UpdateMsk;

			// Moving to Wait keeps later frames from re-triggering the main view.
			scene = Scene.Wait;
			break;
		}
	}
}
