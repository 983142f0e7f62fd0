/*
 * Starts the debug scene. Start builds a GUI holder under this object, creates the DebugMain and
 * DebugGachShow helpers with this object as owner, and clears the loading view; the first Update
 * then switches DebugMain on at its list screen.
 */
using UnityEngine;

public class DebugBase : MonoBehaviour {
    public enum Scene {
        Update
        , Wait
    };
    public Scene scene;

    public GameObject GUI { get; private set; }
    public DebugMain         debugMain       { get; private set; }
    public DebugGachShow     debugGachShow   { get; private set; }

    void Start() {
        scene = Scene.Update;

        AppGameData cAppGameData = AppFunc.Instance().getGameData();

        CommonFunc.Instance().debugLog(Application.loadedLevelName);
        AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);


        SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        debugMain = DebugMain.Instantiate(this);
        debugGachShow = DebugGachShow.Instantiate(this);

        CommonFunc.Instance().destroyLoadingView();
    }

    void Update() {
        AppGameData cAppGameData = AppFunc.Instance().getGameData();

        switch (scene) {
            case Scene.Update:
                debugMain.setActive(true);
                debugMain.scene = DebugMain.Scene.SetList;
                // Moving to Wait leaves the switch with no matching case on later frames, so
                // DebugMain is activated and sent to SetList only once.
                this.scene = Scene.Wait;
                break;
        }
    }
}
