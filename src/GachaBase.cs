/*
 * Sets up the gacha scene: Start creates the GUI root, each gacha sub-screen, the agreement view
 * and the short menu, and Update then opens the main gacha screen once.
 */
using UnityEngine;

public class GachaBase : MonoBehaviour {
	//GUIオブジェクト
	public GameObject GUI { get; private set; }

	public ShortMenuMain shortMenu { get; private set; }

	public GachaMain gachaMain { get; private set; }
	public GachaConfirm gachaConfirm { get; private set; }
	public GachaShow gachaShow { get; private set; }
	public GachaResult gachaResult { get; private set; }

	public GachaSaleConfirm gachaSaleConfirm { get; private set; }
	public GachaSaleResult gachaSaleResult { get; private set; }

	public Agreement agreement { get; private set; }

	public GachaPrize gachaPrize { get; private set; }
	public GachaPrizeRate gachaPrizeRate { get; private set; }
	
	void Start()
	{
		AppGameData gameData_t = AppFunc.Instance ().getGameData ();
		CommonFunc.Instance().debugLog (Application.loadedLevelName);
		AppManager.GetAppManager ().changeSceneFarmBGIsActive (Application.loadedLevelName);
		// Set here so the first Update call opens gachaMain only after every sub-screen below
		// exists.
		scene = Scene.Update;
		SingletonAudio<SoundPlayer>.instance.playBGM("marriage");
		GUI = new GameObject ("GUI");
		gachaMain = GachaMain.Instantiate (this);
		gachaConfirm = GachaConfirm.Instantiate (this);
		gachaShow = GachaShow.Instantiate (this);
		gachaResult = GachaResult.Instantiate (this);
		gachaSaleConfirm = GachaSaleConfirm.Instantiate (this);
		gachaSaleResult = GachaSaleResult.Instantiate (this);
		agreement =Agreement.Instantiate ();
		gachaPrize = GachaPrize.Instantiate (this);
		gachaPrizeRate = GachaPrizeRate.Instantiate (this);
		shortMenu = ShortMenuMain.Instantiate ();
		shortMenu.setActive (true);//下部メニューを表示
		CommonFunc.Instance ().destroyLoadingView ();
	}
	
	public enum Scene{
		Update,
		Wait,
	}
	public Scene scene;
	
	// Update is called once per frame
	void Update () {
		switch(scene)
		{
		case Scene.Update:
			// Switching to Wait first makes this branch run only once, since Wait has no branch.
			scene = Scene.Wait;
			gachaMain.setActive (true);
			gachaMain.scene = GachaMain.Scene.SetList;
			break;
		}
	}
}
