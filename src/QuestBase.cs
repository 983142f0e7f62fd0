/*
 * Sets up the quest screen when the Unity scene starts. Start plays background music, creates a
 * root "GUI" object and builds each sub-view, shows the short menu and removes the loading view.
 * On the first Update it activates the quest list view and puts it in list mode, then switches to
 * Wait, so later frames do nothing until scene is set back to Update. OnDestroy removes the GUI
 * root.
 */
using UnityEngine;

public class QuestBase : MonoBehaviour {

	public enum Scene {
		Update,
		Wait,
	}

	/// <summary>
	/// Public, so other code can set it back to Update to run the list setup again on the next
	/// frame.
	/// </summary>
	public Scene scene;

	public GameObject GUI {
		get;
		private set;
	}
	public QuestMain questMain {
		get;
		private set;
	}
	public QuestDetail questDetail {
		get;
		private set;
	}
	public StatusDivide statusDivide {
		get;
		private set;
	}
	public LevelUpShow levelUpShow {
		get;
		private set;
	}

	public CoupleLevelUpShow coupleLevelUpShow {
		get;
		private set;
	}

	public FieldLevelShow fieldLevelShow {
		get;
		private set;
	}
	public CheckFarmShow checkShow {
		get;
		private set;
	}

	public MarriageLevelUpPop marriageLevelUpPop {
		get;
		private set;
	}
	
	
	public ShortMenuMain shortMenu {
		get;
		private set;
	}
	
	public HelpDetail helpDetail {
		get;
		private set;
	}

	// Use this for initialization
	void Start () {
		AppGameData gameData = AppFunc.Instance().getGameData();

		CommonFunc.Instance().debugLog(Application.loadedLevelName);
        AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);

		scene = Scene.Update;

		SoundPlayer soundPlayer = SingletonAudio<SoundPlayer>.instance;		
		soundPlayer.playBGM ("marriage", 0.00001f, true);
		
		GUI = new GameObject ("GUI");
		
		// The first seven views are given this component; the last three below are built without
		// it.
		questMain = QuestMain.Instantiate (this);
		questDetail = QuestDetail.Instantiate (this);
		statusDivide = StatusDivide.Instantiate (this);
		levelUpShow = LevelUpShow.Instantiate (this);
		coupleLevelUpShow = CoupleLevelUpShow.Instantiate (this);
		fieldLevelShow = FieldLevelShow.Instantiate (this);
		checkShow = CheckFarmShow.Instantiate (this);

		helpDetail	  = HelpDetail.Instantiate ();
		marriageLevelUpPop= MarriageLevelUpPop.Instantiate ();

		shortMenu = ShortMenuMain.Instantiate ();
		shortMenu.setActive (true);

		CommonFunc.Instance ().destroyLoadingView ();
	}

	// Update is called once per frame
	void Update () {
		switch( scene ){
		case Scene.Update:

                // The quest kind is read from game data each time this runs. A kind not listed
                // here leaves questMain untouched, but scene still moves to Wait.
                switch (AppFunc.Instance().getGameData().m_questKind)
                {
                    case QuestKind.Own:
                        {
                            this.questMain.setActive(true);
                            this.questMain.scene = QuestMain.Scene.SetList;

                            break;
                        }

                    case QuestKind.Couple:
                        {
                            this.questMain.setActive(true);
                            this.questMain.scene = QuestMain.Scene.SetList;

                            break;
                        }
                    case QuestKind.Event:
                        {
                            this.questMain.setActive(true);
                            this.questMain.scene = QuestMain.Scene.SetList;
                            
                            break;
                        }
                }
				scene = Scene.Wait;
				break;
			case Scene.Wait:
				break;
		}
	}
	public void OnDestroy(){
		// GUI was created with no parent, so destroying this object would not remove it; it is
		// destroyed here instead.
		Destroy (GUI);
	}
}
