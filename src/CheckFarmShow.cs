/*
 * Decides, after farm or quest play, whether a pending level-up or marriage result must be shown,
 * and starts at most one of them per checkFarmShow call. A CheckFarmShow is created through one of
 * the two Instantiate overloads, which attach it under either a MainFarmBase or a QuestBase. Init
 * stores that parent and nulls the other, and every later method branches on which one is set.
 * Pending results live in the five show-info holders and in the marriage counters on the shared
 * AppGameData. checkFarmShow tests them in a fixed order, puts the owning scene into ShowWait and
 * starts the matching display, or else moves on to the scene stored by setNextScene. The
 * set...Show methods open the matching popup on the owning scene and wire its close handler to
 * hand control back by setting showHide.
 */
using UnityEngine;

public class CheckFarmShow : MonoBehaviour
{
	/// <summary>
	/// Scene the farm moves to when checkFarmShow finds nothing to show; it is set with
	/// setNextScene(MainFarmBase.Scene).
	/// </summary>
	public MainFarmBase.Scene					nextSceneFarm;
	/// <summary>
	/// Quest counterpart of nextSceneFarm, applied through parentQuest.questMain.scene.
	/// </summary>
	public QuestMain.Scene					nextSceneQuest;
	/// <summary>
	/// Pending-result holders, recreated by setInit. checkFarmShow treats a Level above zero as
	/// something to show, or, for the trout holder, a non-empty fiedlIds.
	/// </summary>
	public UserFarmLevelUpShowInfo			farmLevelUpShowInfo;
	public UserCoupleLevelUpShowInfo		coupleLevelUpShowInfo;
	public UserTroutLevelUpShowInfo UserTroutLevelUpShowInfo;
	public UserOwnFarmLevelUpShowInfo 		ownFarmLevelUpShowInfo;
	public UserCoupleFarmLevelUpShowInfo 	coupleFarmLevelUpShowInfo;
	/// <summary>
	/// Hidden GUI3DTextureBase objects built by Init, one per result kind. checkFarmShow calls
	/// OnMouseUpAsButton on them to start a display, and this class never makes them active.
	/// </summary>
	public GameObject						FarmLevelUpObj;
	public GameObject						CoupleLevelUpObj;
	public GameObject						TroutLevelUpObj;
	public GameObject						OwnFarmLevelUpObj;
	public GameObject						CoupleFarmLevelUpObj;
	public GameObject						marriageLevelUp;
	/// <summary>
	/// Only filled by Init(QuestBase), which creates both and so owns them; OnDestroy releases them
	/// in that case only.
	/// </summary>
	public Texture2D						texMain = null;
	public Material							baseMaterial = null;
	
	
	/// <summary>
	/// Set once checkFarmShow starts a display, so later checks in the same call are skipped. It is
	/// reset to false at the start of every call.
	/// </summary>
	public bool								onceFlag;

	/// <summary>
	/// Init stores one parent and nulls the other. checkFarmShow branches on parentFarm != null,
	/// while the set...Show methods branch on parentQuest != null.
	/// </summary>
	public MainFarmBase parentFarm{ get;private set; }
	public QuestBase parentQuest{ get;private set; }
	
	/// <summary>
	/// Creates a GameObject under the farm's GUI, adds this component and runs Init on it. Use this
	/// rather than AddComponent alone, because the hidden objects and show-info holders only exist
	/// after Init.
	/// </summary>
	public static CheckFarmShow Instantiate(MainFarmBase parent)
	{
		GameObject FarmShowObj = new GameObject("CheckFarmShow");
		FarmShowObj.transform.parent = parent.GUI.transform;
		FarmShowObj.AddComponent<CheckFarmShow>();
		FarmShowObj.GetComponent<CheckFarmShow>().Init(parent);
		return FarmShowObj.GetComponent<CheckFarmShow>();
	}
	
	/// <summary>
	/// Farm setup: the hidden objects reuse the farm's own material and texture path, so nothing
	/// created here needs destroying later.
	/// </summary>
	public void Init(MainFarmBase parent)
	{
		parentFarm = parent;
		parentQuest = null;

		setInit();

		AppGameData gameData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Rect[] rects = new Rect[1];
		int[] indexs = new int[1];
		
		// indexs is passed into getGUI3DRectArray before indexs[0] is read as the index into
		// parentFarm.textureImagePaths. The returned array replaces the placeholder rects.
		rects = CommonFunc.Instance().getGUI3DRectArray(parentFarm.rectUVs,indexs);
		
		FarmLevelUpObj = GUI3DTextureBase.
						Instantiate(0,new Vector3(0f,0f,0f),
						rects,
						parentFarm.textureImagePaths[indexs[0]],
						parentFarm.baseMaterial,
						gameData.m_ScaleGUI,
						gui3DTextureBase,
						GUIDefine.GUIAnchor.MiddleCenter,
						false,-1);		
		
		// All six objects are parented to GUIBtn rather than to this component, and are
		// deactivated right after creation so they are not drawn.
		FarmLevelUpObj.transform.parent = parentFarm.GUIBtn.transform;
		FarmLevelUpObj.SetActive(false);
		
		CoupleLevelUpObj = GUI3DTextureBase.
						  Instantiate(0,new Vector3(0f,0f,0f),
						  rects,
						  parentFarm.textureImagePaths[indexs[0]],
						  parentFarm.baseMaterial,
						  gameData.m_ScaleGUI,
						  gui3DTextureBase,
						  GUIDefine.GUIAnchor.MiddleCenter,
						  false,-1);		
		
		CoupleLevelUpObj.transform.parent = parentFarm.GUIBtn.transform;
		CoupleLevelUpObj.SetActive(false);
		                                                                   
		TroutLevelUpObj = GUI3DTextureBase.
  						 Instantiate(0,new Vector3(0f,0f,0f),
  						 rects,
  						 parentFarm.textureImagePaths[indexs[0]],
  						 parentFarm.baseMaterial,
  						 gameData.m_ScaleGUI,
  						 gui3DTextureBase,
  						 GUIDefine.GUIAnchor.MiddleCenter,
  						 false,-1);		
		
		TroutLevelUpObj.transform.parent = parentFarm.GUIBtn.transform;
		TroutLevelUpObj.SetActive(false);
		
		OwnFarmLevelUpObj = GUI3DTextureBase.
						   Instantiate(0,new Vector3(0f,0f,0f),
						   rects,
						   parentFarm.textureImagePaths[indexs[0]],
						   parentFarm.baseMaterial,
						   gameData.m_ScaleGUI,
						   gui3DTextureBase,
						   GUIDefine.GUIAnchor.MiddleCenter,
						   false,-1);		
		
		OwnFarmLevelUpObj.transform.parent = parentFarm.GUIBtn.transform;
		OwnFarmLevelUpObj.SetActive(false);
		
		CoupleFarmLevelUpObj = GUI3DTextureBase.
							 Instantiate(0,new Vector3(0f,0f,0f),
							 rects,
							 parentFarm.textureImagePaths[indexs[0]],
							 parentFarm.baseMaterial,
							 gameData.m_ScaleGUI,
							 gui3DTextureBase,
							 GUIDefine.GUIAnchor.MiddleCenter,
							 false,-1);		
		
		CoupleFarmLevelUpObj.transform.parent = parentFarm.GUIBtn.transform;
		CoupleFarmLevelUpObj.SetActive(false);
		
		marriageLevelUp = GUI3DTextureBase.
						 Instantiate(0,new Vector3(0f,0f,0f),
						 rects,
						 parentFarm.textureImagePaths[indexs[0]],
						 parentFarm.baseMaterial,
						 gameData.m_ScaleGUI,
						 gui3DTextureBase,
						 GUIDefine.GUIAnchor.MiddleCenter,
						 false,-1);		
		
		marriageLevelUp.transform.parent = parentFarm.GUIBtn.transform;
		marriageLevelUp.SetActive(false);
	}

	/// <summary>
	/// Quest counterpart of the farm overload; it attaches under parent.GUI and runs
	/// Init(QuestBase).
	/// </summary>
	public static CheckFarmShow Instantiate(QuestBase parent)
	{
		GameObject FarmShowObj = new GameObject("CheckFarmShow");
		FarmShowObj.transform.parent = parent.GUI.transform;
		FarmShowObj.AddComponent<CheckFarmShow>();
		FarmShowObj.GetComponent<CheckFarmShow>().Init(parent);
		return FarmShowObj.GetComponent<CheckFarmShow>();

	}

	/// <summary>
	/// Quest setup: a material on the Custom/DiffuseZ shader and a copy of the Resources image
	/// Image/null are created here, and this component owns them.
	/// </summary>
	public void Init(QuestBase parent)
	{
		parentFarm = null;
		parentQuest = parent;

		setInit();

		AppGameData gameData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3DTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();		
		Rect[] rects = new Rect[1];
		int[] indexs = new int[1];

		
		// A single UV rect covering the whole texture, from 0,0 to 1,1, takes the place of the
		// farm's rectUVs table.
		Rect[] rectUVs = new Rect[1]{new Rect(0f, 0f, 1f, 1f)};
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		// Instantiate clones the loaded asset, so OnDestroy can destroy this copy without
		// destroying the loaded resource.
		texMain = (Texture2D)GameObject.Instantiate(Resources.Load("Image/null"));
		baseMaterial.mainTexture = texMain;
		
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,indexs);
		
		FarmLevelUpObj = GUI3DTextureBase.
						Instantiate(0,new Vector3(0f,0f,0f),
						rects,
						"Image/null",
						baseMaterial,
						gameData.m_ScaleGUI,
						gui3DTextureBase,
						GUIDefine.GUIAnchor.MiddleCenter,
						false,-1);		
		
		// In quest mode each object is parented to parentQuest.GUI and hidden.
		FarmLevelUpObj.transform.parent = parentQuest.GUI.transform;
		FarmLevelUpObj.SetActive(false);
		
		CoupleLevelUpObj = GUI3DTextureBase.
						  Instantiate(0,new Vector3(0f,0f,0f),
						  rects,
						  "Image/null",
						  baseMaterial,
						  gameData.m_ScaleGUI,
						  gui3DTextureBase,
						  GUIDefine.GUIAnchor.MiddleCenter,
						  false,-1);		
		
		CoupleLevelUpObj.transform.parent = parentQuest.GUI.transform;
		CoupleLevelUpObj.SetActive(false);
		
		TroutLevelUpObj = GUI3DTextureBase.
  						 Instantiate(0,new Vector3(0f,0f,0f),
  						 rects,
  						 "Image/null",
  						 baseMaterial,
  						 gameData.m_ScaleGUI,
  						 gui3DTextureBase,
  						 GUIDefine.GUIAnchor.MiddleCenter,
  						 false,-1);		
		
		TroutLevelUpObj.transform.parent = parentQuest.GUI.transform;
		TroutLevelUpObj.SetActive(false);
		
		OwnFarmLevelUpObj = GUI3DTextureBase.
						   Instantiate(0,new Vector3(0f,0f,0f),
						   rects,
						   "Image/null",
						   baseMaterial,
						   gameData.m_ScaleGUI,
						   gui3DTextureBase,
						   GUIDefine.GUIAnchor.MiddleCenter,
						   false,-1);		
		
		OwnFarmLevelUpObj.transform.parent = parentQuest.GUI.transform;
		OwnFarmLevelUpObj.SetActive(false);
		
		CoupleFarmLevelUpObj = GUI3DTextureBase.
							  Instantiate(0,new Vector3(0f,0f,0f),
							  rects,
							  "Image/null",
							  baseMaterial,
							  gameData.m_ScaleGUI,
							  gui3DTextureBase,
							  GUIDefine.GUIAnchor.MiddleCenter,
							  false,-1);		
		
		CoupleFarmLevelUpObj.transform.parent = parentQuest.GUI.transform;
		CoupleFarmLevelUpObj.SetActive(false);

		marriageLevelUp = GUI3DTextureBase.
						 Instantiate(0,new Vector3(0f,0f,0f),
						 rects,
						 "Image/null",
						 baseMaterial,
						 gameData.m_ScaleGUI,
						 gui3DTextureBase,
						 GUIDefine.GUIAnchor.MiddleCenter,
						 false,-1);		
		
		marriageLevelUp.transform.parent = parentQuest.GUI.transform;
		marriageLevelUp.SetActive(false);
	}

	/// <summary>
	/// Recreates the five show-info holders, dropping anything pending. Both Init overloads call it
	/// before anything reads them, and setClear and checkFarmShow need them to exist.
	/// </summary>
	public void setInit()
	{
			farmLevelUpShowInfo = new UserFarmLevelUpShowInfo();
			coupleLevelUpShowInfo = new UserCoupleLevelUpShowInfo();
			UserTroutLevelUpShowInfo = new UserTroutLevelUpShowInfo();
			ownFarmLevelUpShowInfo = new UserOwnFarmLevelUpShowInfo();
			coupleFarmLevelUpShowInfo = new UserCoupleFarmLevelUpShowInfo();
	}

	/// <summary>
	/// The two overloads store separate targets; checkFarmShow uses only the one that matches the
	/// current parent.
	/// </summary>
	public void setNextScene(MainFarmBase.Scene nextScene)
	{
		nextSceneFarm = nextScene;
	}
	
	public void setNextScene(QuestMain.Scene nextScene)
	{
		nextSceneQuest = nextScene;
	}
	
	/// <summary>
	/// Drops all pending results: the five holders plus the marriage counters kept in AppGameData
	/// (kExp, klevel info and friendship gain).
	/// </summary>
	public void setClear()
	{
		farmLevelUpShowInfo.setClear();
		coupleLevelUpShowInfo.setClear();
		UserTroutLevelUpShowInfo.setClear();
		ownFarmLevelUpShowInfo.setClear();
		coupleFarmLevelUpShowInfo.setClear();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		gameData.m_kExp = 0;
		gameData.m_klevelInfo.clear();
		gameData.m_friendshipUpNum = 0;
	}
	
	/// <summary>
	/// Tests pending results in a fixed order (farm level, couple level, trout, own farm, couple
	/// farm, marriage) and starts only the first one found. Each call handles one result, and a
	/// later call picks up the next. With nothing pending, it moves the parent to the stored next
	/// scene.
	/// </summary>
	public void checkFarmShow()
	{
	
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData	userData = AppFunc.Instance().getUserData();

		// Cleared on entry so the guards below let exactly one branch run per call.
		onceFlag = false;



		CommonFunc.Instance().debugLog(onceFlag);
		
		if(onceFlag == false)
		{
			CommonFunc.Instance().debugLog(farmLevelUpShowInfo.Level);
			
			// Example: with farm Level 3 and couple Level 2 pending, this branch fires and clears
			// the farm holder. The couple result waits for the next call.
			if(farmLevelUpShowInfo.Level > 0)
			{
				onceFlag = true;
				// The branches share one sequence: mask off, parent scene set to ShowWait, loading
				// objects hidden, then the hidden object's button-up is triggered and the holder
				// is cleared.
				AppManager.GetAppManager().isActiveFarmMask(false);
				
				// A null parentFarm means quest mode, where the scene lives on
				// parentQuest.questMain.
				if(parentFarm != null)
				{
					parentFarm.scene = MainFarmBase.Scene.ShowWait;
				}
				else
				{
					parentQuest.questMain.scene = QuestMain.Scene.ShowWait;
				}
				
				AppManager.GetAppManager().loadAndServerObjActive(false);
				
				FarmLevelUpObj.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
				farmLevelUpShowInfo.setClear();
			}
		}
		
		if(onceFlag == false)
		{
			
			CommonFunc.Instance().debugLog(coupleLevelUpShowInfo.Level);
			
			if(coupleLevelUpShowInfo.Level > 0)
			{
				onceFlag = true;
				AppManager.GetAppManager().isActiveFarmMask(false);
				
				if(parentFarm != null)
				{
					parentFarm.scene = MainFarmBase.Scene.ShowWait;
				}
				else
				{
					parentQuest.questMain.scene = QuestMain.Scene.ShowWait;
				}
				
				AppManager.GetAppManager().loadAndServerObjActive(false);
				
				CoupleLevelUpObj.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
				coupleLevelUpShowInfo.setClear();
			}
		}
		
		if(onceFlag == false)
		{
			// The trout result is keyed on fiedlIds having entries rather than on a Level. It
			// calls setUserTroutLevelUpShow directly instead of going through a hidden object, and
			// its holder is cleared before the scene change.
			if(UserTroutLevelUpShowInfo.fiedlIds.Count > 0)
			{
				onceFlag = true;
				
				setUserTroutLevelUpShow();
				UserTroutLevelUpShowInfo.setClear();
				
				AppManager.GetAppManager().isActiveFarmMask(false);
				
				if(parentFarm != null)
				{
					parentFarm.scene = MainFarmBase.Scene.ShowWait;
				}
				else
				{
					parentQuest.questMain.scene = QuestMain.Scene.ShowWait;
				}
				
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
		}

		CommonFunc.Instance().debugLog(onceFlag);

		CommonFunc.Instance().debugLog(ownFarmLevelUpShowInfo.Level);

		if(onceFlag == false)
		{
			
			CommonFunc.Instance().debugLog(ownFarmLevelUpShowInfo.Level);
			
			if(ownFarmLevelUpShowInfo.Level > 0)
			{
				onceFlag = true;
				AppManager.GetAppManager().isActiveFarmMask(false);
				
				if(parentFarm != null)
				{
					parentFarm.scene = MainFarmBase.Scene.ShowWait;
				}
				else
				{
					parentQuest.questMain.scene = QuestMain.Scene.ShowWait;
				}
				
				AppManager.GetAppManager().loadAndServerObjActive(false);
				
				OwnFarmLevelUpObj.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
				ownFarmLevelUpShowInfo.setClear();
			}
		}
		
		if(onceFlag == false)
		{
			
			CommonFunc.Instance().debugLog(coupleFarmLevelUpShowInfo.Level);
			
			if(coupleFarmLevelUpShowInfo.Level > 0)
			{
				onceFlag = true;
				AppManager.GetAppManager().isActiveFarmMask(false);
				
				if(parentFarm != null)
				{
					parentFarm.scene = MainFarmBase.Scene.ShowWait;
				}
				else
				{
					parentQuest.questMain.scene = QuestMain.Scene.ShowWait;
				}
				
				AppManager.GetAppManager().loadAndServerObjActive(false);
				
				CoupleFarmLevelUpObj.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
				coupleFarmLevelUpShowInfo.setClear();
			}
		}
		
		if(onceFlag == false)
		{
			// A marriage level gain, kExp or a friendship gain each trigger the marriage display.
			// Only klevel is zeroed here; kExp and m_friendshipUpNum stay for
			// setMarriageLevelUpShow, which builds its message from them and then clears all
			// three.
			if(gameData.m_klevelInfo.klevel > 0|| gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0)
			{
				onceFlag = true;
				AppManager.GetAppManager().isActiveFarmMask(false);
				
				if(parentFarm != null)
				{
					parentFarm.scene = MainFarmBase.Scene.ShowWait;
				}
				else
				{
					parentQuest.questMain.scene = QuestMain.Scene.ShowWait;
				}
				
				AppManager.GetAppManager().loadAndServerObjActive(false);
				
				marriageLevelUp.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
				gameData.m_klevelInfo.klevel = 0;
				
			}
		}

		// Nothing was pending, so control passes to the scene chosen by setNextScene.
		if(onceFlag == false)
		{
			if(parentFarm != null)
			{
				parentFarm.scene = nextSceneFarm;
			}
			else
			{
				parentQuest.questMain.scene = nextSceneQuest;
			}
		}

	}
	//レベルアップの表示を表示する
	public void setFarmLevelUpShow()
	{
		// Opens the parent's levelUpShow and replaces its no-button handler. Press, release and
		// exit go to the parent's statusDivide, and the button-up handler sets showHide to hand
		// control back.
		if(parentQuest != null)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			parentQuest.levelUpShow.setActive(true);
			
			parentQuest.levelUpShow.StartShow();
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			gd.onUp += parentQuest.statusDivide.OnBtnUp;
			gd.onDown += parentQuest.statusDivide.OnBtnDown;
			gd.onExit += parentQuest.statusDivide.OnBtnExit;
			gd.onUpAsButton +=	(g) =>
								{
									parentQuest.questMain.showHide = true;
								};
			
			parentQuest.levelUpShow.ChangeNoBtnFunc(gd);
		}
		else
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			// Farm mode hides the farm GUI and disables touch while the popup is up. Its close
			// handler restores the short menu and sets showHide but keeps touch disabled.
			parentFarm.SetGUIActive(false);
			parentFarm.SetTouchEnable(false);
			parentFarm.levelUpShow.setActive(true);
			
			
			parentFarm.levelUpShow.StartShow();
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			gd.onUp += parentFarm.statusDivide.OnBtnUp;
			gd.onDown += parentFarm.statusDivide.OnBtnDown;
			gd.onExit += parentFarm.statusDivide.OnBtnExit;
			gd.onUpAsButton +=	(g) =>
								{
									parentFarm.shortMenu.shortMenuActive(true,false);
									parentFarm.SetTouchEnable(false);
									parentFarm.showHide = true;
								};
			
			parentFarm.levelUpShow.ChangeNoBtnFunc(gd);
		}

		CommonFunc.Instance().debugLog("levelupshouwaaaaaaaa");
	}
	//カップルレベルアップの表示を表示する
	public void setCoupleLevelUpShow()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData	userData = AppFunc.Instance().getUserData();
		
		
		// Same flow as setFarmLevelUpShow, but for coupleLevelUpShow, with a tap or back sound
		// played on close.
		if(parentQuest != null)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			parentQuest.coupleLevelUpShow.setActive(true);
			
			parentQuest.coupleLevelUpShow.StartShow();
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			gd.onUp += parentQuest.statusDivide.OnBtnUp;
			gd.onDown += parentQuest.statusDivide.OnBtnDown;
			gd.onExit += parentQuest.statusDivide.OnBtnExit;
			gd.onUpAsButton +=	(g) =>
								{
									SingletonAudio<SoundPlayer>.instance.playSE("tap");
									parentQuest.questMain.showHide = true;
								};
			
			parentQuest.coupleLevelUpShow.ChangeNoBtnFunc(gd);
		}
		else
		{

			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			parentFarm.SetGUIActive(false);
			parentFarm.SetTouchEnable(false);
			parentFarm.coupleLevelUpShow.setActive(true);
			
			// Only farm mode fills the popup before StartShow, using the user's m_farmCouple
			// level, expNow and nextFarmPtLevel. The quest popup is started without setInfo.
			parentFarm.coupleLevelUpShow.setInfo(userData.m_farmCouple.level, userData.m_farmCouple.expNow, userData.m_farmCouple.nextFarmPtLevel); 
			parentFarm.coupleLevelUpShow.StartShow();
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			gd.onUp += parentFarm.statusDivide.OnBtnUp;
			gd.onDown += parentFarm.statusDivide.OnBtnDown;
			gd.onExit += parentFarm.statusDivide.OnBtnExit;
			gd.onUpAsButton +=	(g) =>
								{
									SingletonAudio<SoundPlayer>.instance.playSE("back");
									parentFarm.shortMenu.shortMenuActive(true,false);						
									parentFarm.SetTouchEnable(false);
									parentFarm.showHide = true;
								};
			
			parentFarm.coupleLevelUpShow.ChangeNoBtnFunc(gd);
			
		}

		CommonFunc.Instance().debugLog("levelupshouwaaaaaaaa");
	}

	public void setUserTroutLevelUpShow()
	{
	}

	//自分の畑のレベルアップを表示する
	public void setOwnFarmLevelUpShow()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData	userData = AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog(parentQuest);
		
		// Shows fieldLevelShow with the own-farm holder's Level, exp and fieldAddShowFlag. Unlike
		// the level-up popups, its press, release and exit go to fieldLevelShow itself rather than
		// to statusDivide.
		if(parentQuest != null)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			parentQuest.fieldLevelShow.setActive(true);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			gd.onUp += parentQuest.fieldLevelShow.OnBtnUp;
			gd.onDown += parentQuest.fieldLevelShow.OnBtnDown;
			gd.onExit += parentQuest.fieldLevelShow.OnBtnExit;
			gd.onUpAsButton +=	(g) =>
								{
									SingletonAudio<SoundPlayer>.instance.playSE("back");
									parentQuest.shortMenu.shortMenuViewActive(true);						
									parentQuest.questMain.showHide = true;
								};
			
			parentQuest.fieldLevelShow.ChangeNoBtnFunc(gd);
			
			// In both modes setInfo runs after the handler swap and before StartShow.
			parentQuest.fieldLevelShow.setInfo(ownFarmLevelUpShowInfo.Level, ownFarmLevelUpShowInfo.exp, ownFarmLevelUpShowInfo.fieldAddShowFlag);
			
			CommonFunc.Instance().debugLog("Fieldlevelupshouwaaaaaaaa");
			
			parentQuest.fieldLevelShow.StartShow();

		}
		else
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			parentFarm.SetTouchEnable(false);
			parentFarm.SetGUIActive(false);
			parentFarm.fieldLevelShow.setActive(true);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			gd.onUp += parentFarm.fieldLevelShow.OnBtnUp;
			gd.onDown += parentFarm.fieldLevelShow.OnBtnDown;
			gd.onExit += parentFarm.fieldLevelShow.OnBtnExit;
			gd.onUpAsButton +=	(g) =>
								{
									SingletonAudio<SoundPlayer>.instance.playSE("back");
									// The farm close handler restores the short menu and its view
									// and turns the farm GUI back on, which the close handler in
									// setFarmLevelUpShow does not do.
									parentFarm.shortMenu.shortMenuActive(true,false);
									parentFarm.shortMenu.shortMenuViewActive(true);
									parentFarm.SetTouchEnable(false);
									parentFarm.SetGUIActive(true);
									parentFarm.showHide = true;
								};
			
			parentFarm.fieldLevelShow.ChangeNoBtnFunc(gd);
			
			parentFarm.fieldLevelShow.setInfo(ownFarmLevelUpShowInfo.Level, ownFarmLevelUpShowInfo.exp, ownFarmLevelUpShowInfo.fieldAddShowFlag);
			
			CommonFunc.Instance().debugLog("Fieldlevelupshouwaaaaaaaa");
			
			parentFarm.fieldLevelShow.StartShow();
		}
		
	}

	//カップルの畑のレベルアップを表示する
	public void setCoupleFarmLevelUpShow()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData	userData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog(parentQuest);
		
		// Quest mode shows no popup for a couple field. It only restores the short-menu view and
		// sets showHide, so control returns at once.
		if(parentQuest != null)
		{
			parentQuest.shortMenu.shortMenuViewActive(true);						
			parentQuest.questMain.showHide = true;
			
		}
		else
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			parentFarm.SetTouchEnable(false);
			parentFarm.SetGUIActive(false);
			// Farm mode reuses the same fieldLevelShow as setOwnFarmLevelUpShow but fills it from
			// coupleFarmLevelUpShowInfo. Its close handler also hides CurtainDefault3D.
			parentFarm.fieldLevelShow.setActive(true);
			
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			gd.onUp += parentFarm.fieldLevelShow.OnBtnUp;
			gd.onDown += parentFarm.fieldLevelShow.OnBtnDown;
			gd.onExit += parentFarm.fieldLevelShow.OnBtnExit;
			gd.onUpAsButton +=	(g) =>
								{
									SingletonAudio<SoundPlayer>.instance.playSE("back");
									parentFarm.shortMenu.shortMenuActive(true,false);
									parentFarm.shortMenu.shortMenuViewActive(true);
									parentFarm.SetTouchEnable(false);
									parentFarm.SetGUIActive(true);
									parentFarm.showHide = true;
									parentFarm.CurtainDefault3D.SetActive(false);
								};
			
			parentFarm.fieldLevelShow.ChangeNoBtnFunc(gd);
			
			parentFarm.fieldLevelShow.setInfo(coupleFarmLevelUpShowInfo.Level, coupleFarmLevelUpShowInfo.exp, coupleFarmLevelUpShowInfo.fieldAddShowFlag);
			
			CommonFunc.Instance().debugLog("Fieldlevelupshouwaaaaaaaa");
			
			parentFarm.fieldLevelShow.StartShow();
		}
	}

	//むすんだカップルの表示など
	public void setMarriageLevelUpShow()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData	userData = AppFunc.Instance().getUserData();
		
		// Builds the gain message. Example: kExp 30 with m_friendshipUpNum 2 gives "婚活ポイント 30、好感度
		// 2UP！", and kExp 5 alone gives "婚活ポイント 5UP！". With both at zero, tx stays empty.
		string	tx = string.Empty;

		if(gameData.m_kExp > 0)
		{
			tx = tx + "婚活ポイント " + gameData.m_kExp.ToString();
		}		
		
		if(gameData.m_kExp > 0 && gameData.m_friendshipUpNum > 0)
		{
			tx += "、";
		}
		
		if(gameData.m_friendshipUpNum > 0)
		{
			tx = tx + "好感度 " + gameData.m_friendshipUpNum.ToString();
		}
		
		if(gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0)
		{
			tx += "UP！" ;
		}
				
		
		if(parentQuest != null)
		{
			// A marriage level gain takes priority: marriageLevelUpPop is shown and the text
			// message is not. Otherwise a non-empty tx goes to the shared mini message window, and
			// showHide hands control back immediately.
			if(gameData.m_klevelInfo.klevel > 0)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				AppManager.GetAppManager().loadAndServerObjActive(false);
				
				parentQuest.marriageLevelUpPop.setActive(true);
				parentQuest.marriageLevelUpPop.setInfo();
				parentQuest.marriageLevelUpPop.Rise();
				
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

				gd.onUpAsButton +=	(g) =>
									{
										SingletonAudio<SoundPlayer>.instance.playSE("tap");
										parentQuest.questMain.showHide = true;
										};
				
				parentQuest.marriageLevelUpPop.ChangeTempBtnFunc(gd);
				
				gameData.m_klevelInfo.klevel = 0; 
			}
			else
			{
				if(tx != string.Empty)
				{
					AppManager.GetAppManager().miniMesWnd.ChangeExplain(tx);
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
					AppManager.GetAppManager().miniMesWnd.Rise(10f);
				}
				
				parentQuest.questMain.showHide = true;

			}
		}
		else
		{
			
			
			if(gameData.m_klevelInfo.klevel > 0)
			{
				AppManager.GetAppManager().loadAndServerObjActive(false);
				
				parentFarm.SetGUIActive(false);
				parentFarm.SetTouchEnable(false);
				
				SingletonAudio<SoundPlayer>.instance.playSE("present");
				parentFarm.marriageLevelUpPop.setActive(true);
				parentFarm.marriageLevelUpPop.setInfo();
				parentFarm.marriageLevelUpPop.Rise();
				
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> gd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				
				gd.onUpAsButton +=	(g) =>
									{
										SingletonAudio<SoundPlayer>.instance.playSE("back");
										parentFarm.shortMenu.shortMenuActive(true,false);						
										parentFarm.SetTouchEnable(false);
										parentFarm.showHide = true;
									};
				
				parentFarm.marriageLevelUpPop.ChangeTempBtnFunc(gd);
				gameData.m_klevelInfo.klevel = 0; 
			}
			else
			{
				if(tx != string.Empty)
				{
					AppManager.GetAppManager().miniMesWnd.ChangeExplain(tx);
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
					AppManager.GetAppManager().miniMesWnd.Rise(10f);
				}
				
				parentFarm.showHide = true;

			}
		}
		
		// Every path clears all three marriage counters, so a later checkFarmShow no longer sees
		// this result.
		gameData.m_klevelInfo.clear();
		gameData.m_kExp = 0;
		gameData.m_friendshipUpNum = 0;
		
		CommonFunc.Instance().debugLog("marriagelevelupshouwaaaaaaaa");
	}

	/// <summary>
	/// Destroys the material and texture only in quest mode, where Init(QuestBase) created them; in
	/// farm mode they belong to the parent farm.
	/// </summary>
	public void OnDestroy()
    {
		if(parentQuest != null)
		{
			
			Destroy(texMain);
			Destroy(baseMaterial);
		}
	}



	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
