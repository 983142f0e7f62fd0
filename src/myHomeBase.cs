/*
 * Sets up the home screen when the scene loads and opens one panel on the first frame. Start plays
 * background music and creates a "GUI" child object. It then builds each panel and popup through
 * its type's static Instantiate and keeps the result in a property that only this class can set,
 * so other code can reach the panels through this object. The first Update reads the home kind
 * from the shared game data, sets the matching panel's scene and activates it. It then switches to
 * Wait so this happens only once. Unity runs Start before the first Update, so every panel exists
 * before Update touches it.
 */
using UnityEngine;
using System.Collections.Generic;

// Create Object MyHomeBase and Control UserHome

public class myHomeBase : MonoBehaviour {
	// Field Object
	public enum Scene { Update, Wait, }
	/// <summary>
	/// In Update state the next frame opens a panel; in Wait state Update does nothing. After
	/// Start, nothing in this class sets it back to Update.
	/// </summary>
	public Scene scene = Scene.Update;
	
	// Property GUI
	public GameObject GUI { get; private set; }

	// Property Object Room
	public myHomeRoom myRoom { get; private set; }

	// Property Object TV
	public myHomeTV myTV { get; private set; }

	// Property Object Profile
	public myHomeProfile myProfile { get; private set; }

	// Property Object ProfileRanking
	public ProfileRankingPopup profileRankingPopup { get; private set; }

	// Property Object ProfileBlacklist
	public ProfileBlackListPopup profileBlackListPopup  { get; private set; }

	// Property Object ProfileBlacklistAdd
	public ProfileBlackListPopupAdd profileBlackListAdd { get; private set; }

	// Property Object ProfileBlacklistSub
	public ProfileBlackListPopupSub profileBlackListSub { get; private set; }

	// Property Object Clothes
	public myHomeClothes myChothes { get; private set; }

	// Property Object ClothesConfirm
	public myHomeClothesConfirm myClothesConfirm { get; private set; }

	// Property Object Warehouse
	public myHomeWarehouse myWarehouse { get; private set; }

	// Property Object WrhsCrop
	public myHomeWarehouseCrop myWareCrop { get; private set; }

    // Property Object WrhsObject
	public myHomeWarehouseObject myWareObj { get; private set; }

    // Property Object WrhsAvatar
	public myHomeWarehouseAvatar myWareAvatar { get; private set; }

	// Property Object WrhsMove
	public myHomeWarehouseMove myWareMove { get; private set; }

	// Property Object WrhsUserPresent
	public myHomeWarehouseUserPresent myWareUserPresent { get; private set; }

	// Property Object WrhsPresentReply
	public myHomeWarehousePresentReply myWarePresentReply { get; private set; }

	// Property Object WrhsMoveBundle
	public myHomeWarehouseMoveBundle myWareMoveBundle { get; private set; }

	// Property Object WrhsValu
	public myHomeWarehouseValuables myWareValu { get; private set; }

	// Property Object WrhsItem
	public myHomeWarehouseItem myWareItem { get; private set; }

	// Property Object WrhsValuBundle
	public myHomeWarehouseValuablesBundle myWareValuBundle { get; private set; }

	// Property Object AddWarehouse
	public AddWarehouseWnd myWareAdd { get; private set; }

	// Property Object ProposeInvite
	public ProposeInvite proposeInvite { get; private set; }

	// Property Object ProposeInviteConfirm
	public ProposeInviteConfirm proposeInviteConfirm { get; private set; }

	// Property Object ProposeRequest
	public ProposeRequest proposeRequest { get; private set; }

	// Property Object EngageShow
	public EngageShow engageShow { get; private set; }

	// Property Object FriendApply
	public FriendApply friendApply { get; private set; }

	// Property Object FriendApplyConfirm
	public FriendApplyConfirm friendApplyConfirm { get; private set; }

	// Property Object FriendApplyRequest
	public FriendApplyRequest friendApplyRequest { get; private set; }

	// Property Object FriendRemove
	public FriendRemove friendRemove { get; private set; }

	// Property Object FriendPresent
	public FriendPresent friendPresent { get; private set; }

    // Property Object FriendPresentConfirm
	public FriendPresentConfirm friendPresentConfirm { get; private set; }

	// Property Object BBSGreeting
	public BBSGreetingEdit bbsGreeting { get; private set; }

	// Property Object serialInfo
	public List<SerialCampaign> serialInfoList;
	// serialListWindow
	public SerialListWindow serialListWindow { get; private set; }
	// serialCodeFlag
	public bool serialCodeFlag;
	// serialInputWindow
	public SerialInputWindow serialInputWindow { get; private set; }
	// serialErrorWindow
	public SerialErrorWindow serialErrorWindow { get; private set; }
	// serialSuccessWindow
	public SerialSuccessWindow serialSuccessWindow { get; private set; }

	// bannerListWindow
	public List<bannerInfo> bannerInfoList;
	/// <summary>
	/// The banner list starts empty in Start, and the banner window is built without a reference to
	/// this object.
	/// </summary>
	public BannerListWindow bannerListWindow { get; private set; }

    // Property NoticeDetail
    public NoticeDetail noticeDetail { get; private set; }
    // Property MarriageLevelUp
	public MarriageLevelUpPop marriageLevelUpPop { get; private set; }
	// Property ShortMenu
	public ShortMenuMain shortMenu { get; private set; }

	// Use this for initialization
	void Start() {
		// The field is public and may be set to Wait in the inspector; resetting it here makes
		// sure the first frame still opens a panel.
		this.scene = Scene.Update;

		AppGameData gameData = AppFunc.Instance().getGameData();
		// Application.loadedLevelName is the name of the scene currently loaded.
		AppManager.GetAppManager().changeSceneFarmBGIsActive(Application.loadedLevelName);

		// ---> Audio Setting
		SoundPlayer audioComponent;
		audioComponent = SingletonAudio<SoundPlayer>.instance ;
		// Music starts on the shared SoundPlayer singleton before any panel is created.
		audioComponent.playBGM("marriage", 0.00001f, true);

		// ---> Create GUI
		this.GUI = new GameObject("GUI");
		// Parenting ties GUI to this object, so GUI moves with it and is destroyed with it.
		this.GUI.transform.parent = this.transform;

		// The serial flag and both lists are set before any window is built, so they already
		// exist, empty, when the windows are created.
		this.serialCodeFlag = false;
		this.serialInfoList = new List<SerialCampaign>();
		this.bannerInfoList = new List<bannerInfo>();

		// Each factory that receives this object can read the shared properties. The properties
		// are assigned in this order, so a factory that reads another panel during its own
		// Instantiate only finds the ones assigned above it.
		this.myRoom					= myHomeRoom.Instantiate(this);
		this.myTV					= myHomeTV.Instantiate(this);
		this.myProfile				= myHomeProfile.Instantiate(this);
		this.profileRankingPopup	= ProfileRankingPopup.Instantiate(this);
		this.profileBlackListPopup	= ProfileBlackListPopup.Instantiate(this); 
		this.profileBlackListAdd	= ProfileBlackListPopupAdd.Instantiate(this); 
		this.profileBlackListSub	= ProfileBlackListPopupSub.Instantiate(this); 
		this.myChothes				= myHomeClothes.Instantiate(this);
		this.myClothesConfirm		= myHomeClothesConfirm.Instantiate(this);

		// The main warehouse is created first, followed by its move, present, bundle and category
		// windows and then the add-warehouse window.
		this.myWarehouse			= myHomeWarehouse.Instantiate(this);
		this.myWareMove				= myHomeWarehouseMove.Instantiate(this);
		this.myWareUserPresent		= myHomeWarehouseUserPresent.Instantiate(this);
		this.myWarePresentReply		= myHomeWarehousePresentReply.Instantiate(this);
		this.myWareMoveBundle		= myHomeWarehouseMoveBundle.Instantiate(this);
		this.myWareCrop				= myHomeWarehouseCrop.Instantiate(this);
		this.myWareObj				= myHomeWarehouseObject.Instantiate(this);
		this.myWareAvatar			= myHomeWarehouseAvatar.Instantiate(this);
		this.myWareValu				= myHomeWarehouseValuables.Instantiate(this);
		this.myWareItem				= myHomeWarehouseItem.Instantiate(this);
		this.myWareValuBundle		= myHomeWarehouseValuablesBundle.Instantiate(this);
		this.myWareAdd				= AddWarehouseWnd.Instantiate(this);
		

		this.bbsGreeting			= BBSGreetingEdit.Instantiate(this);
		this.proposeInvite			= ProposeInvite.Instantiate(this);
		this.proposeInviteConfirm	= ProposeInviteConfirm.Instantiate(this);
		this.proposeRequest			= ProposeRequest.Instantiate(this);
		// EngageShow, BannerListWindow, MarriageLevelUpPop and ShortMenuMain are the only
		// factories here that get no reference to this object.
		this.engageShow				= EngageShow.Instantiate();
		this.friendApply			= FriendApply.Instantiate(this);
		this.friendApplyConfirm		= FriendApplyConfirm.Instantiate(this);
		this.friendApplyRequest		= FriendApplyRequest.Instantiate(this);
		this.friendRemove			= FriendRemove.Instantiate(this);
		this.friendPresent			= FriendPresent.Instantiate(this);
		this.friendPresentConfirm	= FriendPresentConfirm.Instantiate(this);
		this.bannerListWindow		= BannerListWindow.Instantiate();

		// The serial code windows are created together: the list, the input window, then the error
		// and success windows.
		this.serialListWindow		= SerialListWindow.Instantiate(this);
		this.serialInputWindow		= SerialInputWindow.Instantiate( this );
		this.serialErrorWindow		= SerialErrorWindow.Instantiate( this );
		this.serialSuccessWindow	= SerialSuccessWindow.Instantiate( this );

        this.noticeDetail 			= NoticeDetail.Instantiate(this);
        this.marriageLevelUpPop		= MarriageLevelUpPop.Instantiate();
		this.shortMenu 				= ShortMenuMain.Instantiate();
		// The short menu is the only panel this class activates in Start; the panel chosen by home
		// kind is activated in Update.
		this.shortMenu.setActive(true);
		// The loading view is removed only after every panel has been built.
		CommonFunc.Instance().destroyLoadingView();
	}
	
	// Update is called once per frame
	public void Update() {
		// gameData supplies the warehouse kind below; the home kind is read through a separate
		// getGameData call.
		AppGameData gameData = AppFunc.Instance().getGameData();
		switch (this.scene) {
			case Scene.Update:
				// ---> Scene Change
				switch (AppFunc.Instance().getGameData().m_homeKind) {
					case HomeKind.None:
						// With no home kind set, the room opens at its SerialList scene.
						this.myRoom.scene = myHomeRoom.Scene.SerialList;
						this.myRoom.setActive(true);
						break;
					case HomeKind.Profile:
						this.myProfile.scene = myHomeProfile.Scene.SetUser;
						this.myProfile.setActive(true);
						break;
					case HomeKind.Warehouse:
					// The warehouse kind picks the starting scene: Gift gives SetPresent, Valuable
					// gives SetSavedItem, and any other kind gives SetItem. For example, if
					// m_warehouseKind is Valuable, the warehouse is activated at SetSavedItem.
					if (gameData.m_warehouseKind == WarehouseKind.Gift) {
						this.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
					} else if (gameData.m_warehouseKind == WarehouseKind.Valuable) {
                      this.myWarehouse.scene = myHomeWarehouse.Scene.SetSavedItem;
					} else {
						this.myWarehouse.scene = myHomeWarehouse.Scene.SetItem;
					}						
					// The scene is set before setActive, so the panel is already at its starting
					// scene when it is activated.
					this.myWarehouse.setActive(true);
					break;
					case HomeKind.Clothes:
						this.myChothes.scene = myHomeClothes.Scene.SetItem;
						this.myChothes.setActive(true);
						break;
				}
				// Moving to Wait after one pass stops the panel's scene from being set again every
				// frame, which would keep returning the panel to its starting scene.
				this.scene = Scene.Wait;
				break;
			case Scene.Wait:
				// In Wait state nothing happens; another script has to set scene back to Update to
				// open a panel again.
				break;
		}
	}
}
