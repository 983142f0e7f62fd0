/*
 * Sets up the shop scene. Start creates an empty "GUI" object and the shop panels, passing this
 * component to most of their Instantiate calls, shows the short menu and removes the loading view.
 * On the first frame Update reads the shop kind from the game data, opens the matching panel in
 * its starting state, and then moves to Wait so this choice is made once per scene load.
 */
using UnityEngine;

/// <summary>
/// functionの作ってるのをまとめて呼びだすためだけのやつ
/// </summary>
public class ShopBase : MonoBehaviour
{
	public	enum	Scene
	{
		Update,
		Wait,
	}
	public	Scene	scene;
	public	GameObject	GUI { get; private set; }
	public	ShopMain		shopMain { get; private set; }
	public	ShopGold		shopGold { get; private set; }
	public	ShopGoldBuyConfirm		shopGoldBuyConfirm { get; private set; }
	public	ShopGoodsList		shopGoodsList { get; private set; }
	public	ShopGoodsBuyConfirm		shopGoodsBuyConfirm { get; private set; }
	public	ShopGoodsBuyResult		shopGoodsBuyResult { get; private set; }
	public	ShopGoodsBuyError		shopGoodsBuyError { get; private set; }
	public	ShopAgeConfirm		shopAgeConfirm { get; private set; }
	public	ShopMinorConfirm		shopMinorConfirm { get; private set; }
	public	Agreement		agreement { get; private set; }
	public	ShortMenuMain		shortMenu { get; private set; }
	void	Start()	
	{
		AppGameData		appGameData = AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);
		
		// Set before the first Update so that frame picks the opening panel.
		scene = Scene.Update;
		SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
		GUI = new GameObject("GUI");
		shopMain = ShopMain.Instantiate(this);
		shopGold = ShopGold.Instantiate(this);
		shopGoldBuyConfirm = ShopGoldBuyConfirm.Instantiate(this);
		shopGoodsList = ShopGoodsList.Instantiate(this);
		shopGoodsBuyConfirm = ShopGoodsBuyConfirm.Instantiate(this);
		shopGoodsBuyResult = ShopGoodsBuyResult.Instantiate(this);
		shopGoodsBuyError = ShopGoodsBuyError.Instantiate(this);
		shopAgeConfirm = ShopAgeConfirm.Instantiate(this);
		shopMinorConfirm = ShopMinorConfirm.Instantiate(this);
		agreement = Agreement.Instantiate();
		shortMenu = ShortMenuMain.Instantiate();
		shortMenu.setActive(true);
		
		CommonFunc.Instance().destroyLoadingView();
	}
	void	Update()	
	{
		switch(scene)
		{
		case	Scene.Update: {
			// NoCharge and Charge both open the goods list; a kind not listed here opens no panel
			// but still moves to Wait.
			switch(AppFunc.Instance().getGameData().m_shopKind)
			{
			case	ShopKind.None:		shopMain.setActive(true); shopMain.scene = ShopMain.Scene.UpdateMsk;	break;
				
			case	ShopKind.NoCharge:	shopGoodsList.setActive(true); shopGoodsList.scene = ShopGoodsList.Scene.SetList;	break;
			case	ShopKind.Charge:	shopGoodsList.setActive(true); shopGoodsList.scene = ShopGoodsList.Scene.SetList;	break;
			case	ShopKind.Gold:		shopGold.setActive(true); shopGold.scene = ShopGold.Scene.SetList;	break;
			}
			// Without this switch the chosen panel would be re-activated and its state reset on
			// every frame.
			scene = Scene.Wait;
		}	break;
		}
	}
}
