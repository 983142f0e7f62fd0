/*
 * Handles taps, swipes and menu buttons on one farm field tile, and carries out planting a seed on
 * it or treading it back to flat land. A tap outside any action mode opens the field menu; the
 * menu buttons switch the shared farm into a FIELD action mode with an action number; after that,
 * each tap or swipe on a field runs addActionPlant or addActionTread for that tile. These methods
 * check HP, seed stock, field state and the consecutive-action limit, then update user data and
 * swap the tile's visuals. Update watches the effect object each action creates and marks the tile
 * finished once the effect is done. Most state is shared through parentFarm, in per-field arrays
 * indexed by fieldNo and in the actionNo and actionCount values.
 */
using UnityEngine;

public class Field : FarmCollider {
	public override void OnTapped(){
		
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		WeatherEnum weather = parentFarm.getWeatherEnum();
		
		// The flag is raised on every tap, whether or not an action follows.
		parentFarm.onceProcessFlag = true;
		
		// In FIELD action mode a tap applies the chosen action straight away; only in NONE mode
		// does it open the field menu.
		if( parentFarm.inActionClass == MainFarmBase.FarmObjClass.FIELD )
		{
			checkUserFarmActionField();

			
			switch (parentFarm.actionNo) {
				case (int)ActionNo.PLANT:
					addActionPlant( weather );
					break;
				case (int)ActionNo.TREAD:
					addActionTread( weather );
					break;
				default:
					break;
			}
		}
		else if( parentFarm.inActionClass == MainFarmBase.FarmObjClass.NONE )
		{
			CommonFunc.Instance().debugLog("actionNormal");
			actionNormal();
		}
	}
	
	/// <summary>
	/// Unlike OnTapped, a swipe only applies the current FIELD action and never opens the menu, so
	/// dragging across several tiles repeats the action on each one.
	/// </summary>
	public override void OnSwiped(){
		
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		WeatherEnum weather = parentFarm.getWeatherEnum();
		
		parentFarm.onceProcessFlag = true;
		
		if( parentFarm.inActionClass == MainFarmBase.FarmObjClass.FIELD )
		{
			checkUserFarmActionField();
			switch (parentFarm.actionNo) {
			case (int)ActionNo.PLANT:
				addActionPlant( weather );
				break;
			case (int)ActionNo.TREAD:
				addActionTread( weather );
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns false on a friend's farm and on a couple farm that belongs to the partner, and true
	/// otherwise, including on the user's own farm.
	/// </summary>
	public bool checkUserFarmActionField()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		if( gameData.m_selectFarmType == FarmType.Friend )
		{
			return false;
		}
		else if( gameData.m_selectFarmType == FarmType.Couple )
		{
			if( parentFarm.userData.id != userData.m_user.id )
			{
				return false;
			}
		}
		
		return true;
	}
	/// <summary>
	/// On a farm the user may not edit, this only turns the farm GUI back on. Otherwise it opens
	/// the field menu for this tile and starts a fresh action session.
	/// </summary>
	public void actionNormal()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		if ( gameData.m_selectFarmType == FarmType.Friend ){
			parentFarm.SetGUIActive (true);
		}
		else if ( gameData.m_selectFarmType == FarmType.Couple ){
			if( parentFarm.userData.id != userData.m_user.id ){
				parentFarm.SetGUIActive (true);
			}
			else {
				
				SingletonAudio<SoundPlayer>.instance.playSE("tap");
				parentFarm.cursor.SetActive(true);
				// The cursor sits at this tile's x and y, 20 units further along z than the tile.
				parentFarm.cursor.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 20f);
				parentFarm.SetTouchEnable( false );
				parentFarm.CurtainDefault3D.SetActive( true );
				parentFarm.farmActionView.fieldMenuUp( parentFarm, this );
				parentFarm.SetGUIActive( false );
				parentFarm.shortMenu.shortMenuActive( false );
				CommonFunc.Instance().troutLevelUpAnimationClear( parentFarm );
				// Snapshots of the farm data and a temporary AP value are taken before the session
				// starts, and the consecutive-action counter is reset to 0. PlantSeed and Tread
				// then count up from this reset.
				parentFarm.createFarmDataClones();
				parentFarm.tempApStart();
				parentFarm.actionCount = 0;
			}
		}
		else {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentFarm.cursor.SetActive(true);
			parentFarm.cursor.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 20f);
			parentFarm.SetTouchEnable( false );
			parentFarm.CurtainDefault3D.SetActive( true );
			parentFarm.farmActionView.fieldMenuUp( parentFarm, this );
			parentFarm.SetGUIActive( false );
			parentFarm.shortMenu.shortMenuActive( false );
			CommonFunc.Instance().troutLevelUpAnimationClear( parentFarm );
			parentFarm.createFarmDataClones();
			parentFarm.tempApStart();
			parentFarm.actionCount = 0;
		}
	}

	/// <summary>
	/// Runs one planting on this tile during FIELD/PLANT mode. It checks HP, seed stock, whether
	/// the field is arable and the action cap, in that order, then deducts HP and one seed and
	/// plants. The first failing check shows its message and stops.
	/// </summary>
	public void addActionPlant( WeatherEnum weather ){
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		// Refreshes parentFarm.hpParSeed, which both the HP check and the HP deduction below pass
		// in.
		parentFarm.calcFarmHpParcent();
		// isAction is set by PlantSeed and Tread, so each tile takes at most one action until that
		// flag is cleared elsewhere.
		if(parentFarm.isAction[fieldNo])
		{
			return;
		}
		else
		{
			
			if( userData.checkApAction(AppDefine.FARM_SOW_THE_SEED_AP, weather, 
				userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParSeed) == false ){
				parentFarm.infoBar.changeColor(Color.red);
				parentFarm.infoBar.ChangeExplain ("タネをまくために必要なHPがありません");
				return;
			} else if(userData.checkCropSeedNum(parentFarm.selectObjectId) == false){
				parentFarm.infoBar.changeColor(Color.red);
				parentFarm.infoBar.ChangeExplain ("タネがありません");
				return;
			} else if(userData.checkFieldState(fieldId, FieldEnum.Arable) == false){
				AppManager.GetAppManager().miniMesWnd.ChangeExplain ("タネが植えられる土地ではありません");
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
				AppManager.GetAppManager().miniMesWnd.Rise(1.11f);
			} else if( parentFarm.actionCount >= 100 ) {
				
				AppManager.GetAppManager().miniMesWnd.ChangeExplain ("これ以上連続して行動することはできません");
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
				AppManager.GetAppManager().miniMesWnd.Rise( 1.11f );
				
			} else {
				// The checks above only read the values. These calls subtract HP and then one
				// seed, and each can still fail, so its result is checked again.
				if( userData.setSubAP( AppDefine.FARM_SOW_THE_SEED_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParSeed ) == false ){
					parentFarm.infoBar.changeColor(Color.red);
					parentFarm.infoBar.ChangeExplain ("タネをまくために必要なHPがありません");
					return;
				} else if(userData.setSubCropSeed(parentFarm.selectObjectId,1) == false){
					parentFarm.infoBar.changeColor(Color.red);
					parentFarm.infoBar.ChangeExplain ("タネがありません");
					return;
				}else{
					
					PlantSeed(parentFarm.selectObjectId);
					AppCrop crop = gameData.getCropData( parentFarm.selectObjectId );

					// Rebuilds the info bar text with the seeds left after the deduction and the
					// HP cost of one sowing. For example, with 4 seeds left and a cost of 2, the
					// added line reads "…のタネ 4個 1個まくとHP -2".
					string strSeed = "\n"+crop.name+"のタネ "+userData.getCropNum( parentFarm.selectObjectId )[0]+"個 1個まくとHP -"+userData.getApCost( AppDefine.FARM_SOW_THE_SEED_AP, weather, 
					                                                                                                                          userData.m_user.id, parentFarm.userData.id, parentFarm.hpParSeed );
					string yieldBonus = string.Empty;

					parentFarm.infoBar.ChangeExplain ( infoExplainPlantBase + strSeed + yieldBonus );
				}
			}
		}
	}
	
	/// <summary>
	/// Runs one tread on this tile during FIELD/TREAD mode, turning an arable field back to flat
	/// land. A failed check clears isChange, so nothing changes and only a message is shown.
	/// </summary>
	public void addActionTread( WeatherEnum weather ){
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		if(parentFarm.isAction[fieldNo])
		{
			return;
		}
		else
		{
			bool isChange = true;
			if(userData.checkFieldState(fieldId, FieldEnum.Arable) == false){
				isChange = false;
				AppManager.GetAppManager().miniMesWnd.ChangeExplain ("平地に戻せる土地では有りません");
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
				AppManager.GetAppManager().miniMesWnd.Rise( 1.11f );
			} else if( parentFarm.actionCount >= 100 ) {
				isChange = false;
				
				AppManager.GetAppManager().miniMesWnd.ChangeExplain ("これ以上連続して行動することはできません");
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
				AppManager.GetAppManager().miniMesWnd.Rise( 1.11f );
				
			} 
			if( isChange ){
				// setFarmFieldState switches the stored field state from Arable to Flat. If it
				// reports false, the visuals are left untouched.
				if(userData.setFarmFieldState(fieldId, FieldEnum.Arable, FieldEnum.Flat) == false){
					AppManager.GetAppManager().miniMesWnd.ChangeExplain ("平地に戻せる土地では有りません");
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
					AppManager.GetAppManager().miniMesWnd.Rise( 1.11f );
					return;
				}
				
				Tread();
				
				// Shows the field count against the user's maximum. For example, 3 fields out of a
				// maximum of 10 gives "\n畑の数(3/10)". The count is read after the state change
				// above.
				string strMax = "\n畑の数(" + userData.getFarmFieldNum().ToString() + 
				                                 "/" + userData.m_user.farmMax.ToString() + ")";
				string yieldBonus = string.Empty;
				
				parentFarm.infoBar.ChangeExplain ( infoExplainTreadBase + strMax + yieldBonus);
			}
		}
	}
	
	/// <summary>
	/// Closes the field action menu of the shared farm.
	/// </summary>
	private void MenuDown(){
		parentFarm.farmActionView.close( parentFarm );
	}
		
	/// <summary>
	/// Applies the visual and data side of planting: it adds a crop record, creates the crop image
	/// hidden, starts the seed effect, and redraws the field tile as a sown field. It does not
	/// deduct HP or seeds; the callers do that first.
	/// </summary>
	public void PlantSeed( int setSeed ){
		SingletonAudio<SoundPlayer>.instance.playSE("plant");
		AppGameData     gameData = AppFunc.Instance().getGameData();
		AppUserData     userData = AppFunc.Instance().getUserData();
		
		UserPutCrop tempFarmCrop = GetCropMasterData( setSeed );
		// The new crop is added to the user's placed-crop list before its image exists, so the
		// list already holds it when the image is built.
		userData.m_putCrop.Add( tempFarmCrop );
		if ( gameData.m_animationSetting.animationFlag == 1 ){
		    parentFarm.farmObjImages[ fieldNo ] = FarmObjectImage.Instantiate( fieldNo, 
		                                                               tempFarmCrop, 
		                                                               parentFarm.offsetX, 
		                                                               parentFarm.offsetY,
		                                                               parentFarm,
		                                                               parentFarm.farmObjImages );
		} else {
		    parentFarm.farmObjImages[ fieldNo ] = FarmObjectImage.Instantiate( fieldNo, 
		                                                               tempFarmCrop, 
		                                                               parentFarm.offsetX, 
		                                                               parentFarm.offsetY,
		                                                               parentFarm,
		                                                               parentFarm.farmObjImages );
		}
		parentFarm.farmObjImages[ fieldNo ].transform.parent = parentFarm.parentObject.transform;
		// The crop image stays hidden, and the tile's collider is turned off, until Update sees
		// the seed effect finish.
		parentFarm.farmObjImages[ fieldNo ].renderer.enabled = false;
		parentFarm.farmColliders[ fieldNo ].GetComponent<MeshCollider>().enabled = false;
		// Sorting runs after the new image is in farmObjImages, so it is included in the draw
		// order.
		parentFarm.calcFarmObjectSort();
		
		
		parentFarm.farmActionEffects[ fieldNo ] = EffFarm.Instantiate ( "FarmEffect", //アトラス名
		                                                                       "seed_anime_1_ssa", //SSAnimation
		                                                                       "EffFarm",      //Prefabの名前
		                                                                       parentFarm.farmColliders[ fieldNo ].gameObject, //親
		                                                                       parentFarm, //親のクラス
		                                                                       false, //weather 
		                                                                       false //lightf 
		                                                                       );
		// Resets the frame tracker that Update compares against the effect's current frame.
		effAnmF = 0.0f;
		
		
		AppCrop crop = gameData.getCropData(tempFarmCrop.cropId);
		// With animations on, the tile gets an animated sprite. Otherwise a static texture rect is
		// picked from farmNoneAnimation's effect atlas. Special crops use the field_2 variants in
		// both cases.
		if ( gameData.m_animationSetting.animationFlag == 1 ){
			if( crop.category == CropCategoryEnum.Special )
			{
				//スペシャル作物
				parentFarm.farmFieldImages[ fieldNo ].GetComponent<SsSprite>().Animation = (SsAnimation) Resources.Load ("Image/effect/ani/assets/field_2_anime_1_ssa");
			}
			else
			{
				parentFarm.farmFieldImages[ fieldNo ].GetComponent<SsSprite>().Animation = (SsAnimation) Resources.Load ("Image/effect/ani/assets/field_anime_1_ssa");
			}
		} else {
			if( crop.category == CropCategoryEnum.Special )
			{
				//スペシャル作物
				int effectIdx = parentFarm.farmNoneAnimation.getEffectIdx( "field_2_0" );
				Rect[] rectUvArray =  new Rect[ 1 ];
				int[]  useEffectIdxs =  { effectIdx };
				// getGUI3DRectArray returns the UV rects for the single effect index, and
				// ChangeTexture(0) then shows the first of them.
				rectUvArray = CommonFunc.Instance().getGUI3DRectArray ( parentFarm.farmNoneAnimation.rectUVsEffects, useEffectIdxs);
				CommonFunc.Instance().debugLog(rectUvArray);
				CommonFunc.Instance().debugLog(fieldNo);
				CommonFunc.Instance().debugLog(parentFarm.farmFieldImages[fieldNo]);
				parentFarm.farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectUvArray);			
				parentFarm.farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			}
			else
			{
				int effectIdx = parentFarm.farmNoneAnimation.getEffectIdx( "field_0" );
				Rect[] rectUvArray =  new Rect[ 1 ];
				int[]  useEffectIdxs =  { effectIdx };
				rectUvArray = CommonFunc.Instance().getGUI3DRectArray ( parentFarm.farmNoneAnimation.rectUVsEffects, useEffectIdxs);
				foreach(Rect rect in rectUvArray){
					CommonFunc.Instance().debugLog(rect.x + ":" + rect.y + ":" + rect.xMax + ":" + rect.yMax);
				}
				CommonFunc.Instance().debugLog(fieldNo);
				CommonFunc.Instance().debugLog(parentFarm.farmFieldImages[fieldNo]);
				parentFarm.farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectUvArray);			
				parentFarm.farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			}
		}
		// Marks the tile as acted on and counts the action toward the limit of 100.
		parentFarm.isAction[fieldNo] = true;
		parentFarm.actionCount ++;
	}
	
	/// <summary>
	/// Starts a tread only if the tile still has a field image. The empty GameObject stored as the
	/// action effect tells Update to remove the field on its next run.
	/// </summary>
	public void Tread(){
		
		if(parentFarm.farmFieldImages[ fieldNo ] != null)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			parentFarm.farmColliders[ fieldNo ].GetComponent<MeshCollider>().enabled = false;
			parentFarm.farmActionEffects[ fieldNo ] = new GameObject ("effect_"+ fieldNo.ToString());
			effAnmF = 0.0f;
			parentFarm.isAction[ fieldNo ] = true;
			parentFarm.actionCount ++;
		}
	}
	
	/// <summary>
	/// Texture 1 is the pressed look; OnUp and OnExit go back to texture 0.
	/// </summary>
	public void OnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture( 1 ); 
	}
	
	public void OnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture( 0 ); 
	}
	
	public void OnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture( 0 ); 
	}
	
	/// <summary>
	/// Handler for the plant button in the field menu. If HP is short, it closes the menu and opens
	/// the AP recovery window. Otherwise it opens the crop list, showing vegetables for this tile.
	/// </summary>
	public void OnPlantBtn(GUI3DTextureBase gui)
	{
		WeatherEnum weather = parentFarm.getWeatherEnum();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();


		parentFarm.calcFarmHpParcent();
		if( userData.checkApAction(AppDefine.FARM_SOW_THE_SEED_AP, weather, userData.m_user.id, 
			gameData.m_selectUserId, parentFarm.hpParSeed )== false ){
			
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			close();
			parentFarm.SetGUIActive( false );
			
			AppManager.GetAppManager().miniMesWnd.ChangeExplain( "HPが足りません" );
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise( 1.11f );
			parentFarm.shortMenu.setApRecoverWindow();
			return;
			
			
		}else{
			gui.ChangeTexture( 0 ); 
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			MenuDown();
			parentFarm.SetTouchEnable( false);
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White);
			parentFarm.actMenuCrop.setActive(true);
			parentFarm.actMenuCrop.setInfo(CropCategoryEnum.Vegetable, fieldNo);
			parentFarm.actMenuCrop.setList();
			parentFarm.actMenuCrop.Rise();
			
			// The crop list's end button is rewired: press and release visuals go to the list's
			// own handlers, and a completed click goes to OnBackBtn, which closes everything
			// through close().
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tempDel;
			tempDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			tempDel.onDown += parentFarm.actMenuCrop.OnBtnDown;
			tempDel.onExit += parentFarm.actMenuCrop.OnBtnExit;
			tempDel.onUp += parentFarm.actMenuCrop.OnBtnUp;
			
			tempDel.onUpAsButton += OnBackBtn;
			
			parentFarm.actMenuCrop.ChangeEndBtnFunc(tempDel);
		}
	}
	
	/// <summary>
	/// Handler for the tread button. It checks only that this field is arable, then switches the
	/// farm into FIELD/TREAD mode. From then on, taps and swipes go to addActionTread instead of
	/// opening the menu.
	/// </summary>
	public void OnTreadBtn(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		bool isNext = true;
		if(userData.checkFieldState(fieldId, FieldEnum.Arable) == false){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			isNext = false;
			AppManager.GetAppManager().miniMesWnd.ChangeExplain ("平地に戻せる土地では有りません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise( 1.11f );
		}
		
		if(isNext == true)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			// Sets the farm's action class and number, then hides the curtain, cursor and menu and
			// turns touch back on, so that further field taps reach OnTapped.
			parentFarm.farmActionStart(MainFarmBase.FarmObjClass.FIELD   ,(int)ActionNo.TREAD);
			parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.None;
			
			gui.ChangeTexture( 0 );
			
			parentFarm.SetActionNo( (int)ActionNo.TREAD );
			
			parentFarm.CurtainDefault3D.SetActive( false );
			parentFarm.SetIsAction(MainFarmBase.FarmObjClass.FIELD);
			parentFarm.cursor.SetActive(false);
			MenuDown();
			parentFarm.SetTouchEnable(true);
			parentFarm.infoBar.changeColor(Color.white);
			parentFarm.infoBar.Rise();
			
			string strMax = "\n畑の数(" + userData.getFarmFieldNum().ToString() + 
			                                 "/" + userData.m_user.farmMax.ToString() + ")";
			string yieldBonus = string.Empty;
			
			parentFarm.infoBar.ChangeExplain ( infoExplainTreadBase + strMax + yieldBonus);
		}
	}
	
	/// <summary>
	/// Back button of the crop list: plays the back sound, resets the button texture and closes all
	/// menus.
	/// </summary>
	public void OnBackBtn(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		gui.ChangeTexture( 0 );
		
		close();
	}
	
	/// <summary>
	/// Undoes the menu state that actionNormal and OnPlantBtn set up: cursor, curtain, crop list,
	/// menu and loading indicator off; GUI, short menu and touch on.
	/// </summary>
	void close ()
	{
		parentFarm.cursor.SetActive(false);
		parentFarm.actMenuCrop.Hide();
		MenuDown();
		parentFarm.SetGUIActive( true );
		parentFarm.SetTouchEnable( true );
		parentFarm.CurtainDefault3D.SetActive( false );
		AppManager.GetAppManager().miniMesWnd.Hide();
		parentFarm.shortMenu.shortMenuActive( true );
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// Confirms the seed chosen in the crop list. It runs the same HP, seed and field checks as
	/// addActionPlant, plus a cultivation-skill check. When all pass, it enters FIELD/PLANT mode
	/// without planting yet; the planting happens on the following field taps.
	/// </summary>
	public void OnPlantYes(GUI3DTextureBase gui)
	{
		WeatherEnum weather = parentFarm.getWeatherEnum();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		parentFarm.calcFarmHpParcent();
		if( userData.checkApAction(AppDefine.FARM_SOW_THE_SEED_AP, weather, userData.m_user.id, 
			gameData.m_selectUserId, parentFarm.hpParSeed ) == false){ 
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain( "HPが足りません" );
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise( 3.01f );
		}else if(userData.checkCropSeedNum(parentFarm.selectObjectId) == false) {
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain ("タネがありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise( 3.01f );
		}else if(userData.checkFieldState(fieldId, FieldEnum.Arable) == false){
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain ("タネが植えられる土地ではありません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise( 3.01f );
		}else if(userData.checkSeedActionNeedStr(parentFarm.selectObjectId) == false){
			
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain ("栽培スキルが足りません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise( 3.01f );
		} else {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");

			// 0 is the value of ActionNo.PLANT, the first member of the enum.
			parentFarm.farmActionStart(MainFarmBase.FarmObjClass.FIELD   ,0);
			parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.None;
			
			gui.ChangeTexture( 0 ); 

			parentFarm.SetActionNo( (int)ActionNo.PLANT );
			parentFarm.actMenuCrop.Hide();
			parentFarm.detailWnd.Hide();
			parentFarm.CurtainDefault3D.SetActive( false );
			parentFarm.SetIsAction(MainFarmBase.FarmObjClass.FIELD);
			parentFarm.cursor.SetActive(false);
			parentFarm.SetTouchEnable( true);
			parentFarm.infoBar.changeColor(Color.white);
			parentFarm.infoBar.Rise();
			
			
			AppCrop crop = gameData.getCropData( parentFarm.selectObjectId );
			string strSeed = "\n"+crop.name+"のタネ "+userData.getCropNum( parentFarm.selectObjectId )[0]+"個 1個まくとHP -"+userData.getApCost( AppDefine.FARM_SOW_THE_SEED_AP, weather, 
			                                                                                                                          userData.m_user.id, parentFarm.userData.id, parentFarm.hpParSeed );
			string yieldBonus = string.Empty;
			
			parentFarm.infoBar.ChangeExplain ( infoExplainPlantBase + strSeed + yieldBonus );
		}
	}
		
	/// <summary>
	/// Finishes a pending action on this tile once its effect object exists. For a tread, this
	/// happens on the first frame: the field image and the effect are destroyed. For planting, it
	/// waits for the seed sprite to finish before showing the crop image.
	/// </summary>
	void Update(){
		if (parentFarm.farmFieldImages[fieldNo] != null)
		{
			if (parentFarm.farmActionEffects[fieldNo] != null)
			{
				if (parentFarm.actionNo == (int)ActionNo.TREAD)
				{
					effAnmF = 0.0f;
					// The tread's effect is only an empty marker object, so nothing is waited for;
					// the field image is removed and the tile marked finished at once.
					Destroy (parentFarm.farmFieldImages[fieldNo] );
					parentFarm.isActFinish[ fieldNo ] = true;
					parentFarm.farmColliders[ fieldNo ].SetActive( false );
					Destroy (parentFarm.farmActionEffects[fieldNo] );
				}
				else if(parentFarm.actionNo == (int)ActionNo.PLANT)
				{
					if( parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>() )
					{
						// effAnmF holds the frame seen on the previous run. When the current frame
						// is lower, the sprite has restarted, which means it has played through
						// once. For example, a stored 12 followed by a current 0 ends the effect.
						if( effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame ){
							effAnmF = 0.0f;
							parentFarm.farmObjImages[fieldNo].renderer.enabled = true;
							parentFarm.isActFinish[ fieldNo ] = true;
							parentFarm.farmColliders[ fieldNo ].SetActive( false );
							Destroy ( parentFarm.farmActionEffects[ fieldNo ] );
						}else{
							effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
						}
					}
				}
			}
		}
	}	
		
	/// <summary>
	/// Builds a new crop record for this field: growth 0, maximum growth from the crop's master
	/// data, and an empty warmBreed list.
	/// </summary>
	UserPutCrop GetCropMasterData( int cropId ) {
		AppUserData userData = AppFunc.Instance().getUserData();
		UserPutCrop crop = new UserPutCrop();
		
		AppCrop tempCrop = AppFunc.Instance().getGameData().getCropData(cropId);

		crop.setCropId(cropId);
		crop.setFieldId(fieldId);
		crop.setGrowth(0);
		crop.setMaxGrowth(tempCrop.growthMax);
		crop.warmBreed = new System.Collections.Generic.List<float>();
		
		return crop;
	}
	
	/// <summary>
	/// Copies only these six values into a new Field; no other state is carried over.
	/// </summary>
	public Field clone()
	{
		return new Field () {
			parentFarm = parentFarm,
			fieldNo = fieldNo,
			fieldId = fieldId,
			baseFieldNo = baseFieldNo,
			baseFieldId = baseFieldId,
			effAnmF = effAnmF
		};
	}
	
	/// <summary>
	/// Overwrites this instance's six values with those of data, matching the fields that the
	/// parameterless clone copies.
	/// </summary>
	public void clone( Field data )
	{
		parentFarm = data.parentFarm;
		fieldNo = data.fieldNo;
		fieldId = data.fieldId;
		baseFieldNo = data.baseFieldNo;
		baseFieldId = data.baseFieldId;
		effAnmF = data.effAnmF;
	}
	
	/// <summary>
	/// The values 0 and 1 are compared as ints with parentFarm.actionNo, which SetActionNo sets.
	/// </summary>
	public enum ActionNo
	{
		PLANT,
		TREAD,
	}
	
	/// <summary>
	/// Base info bar text for tread mode and plant mode; the count or seed line is appended after
	/// it.
	/// </summary>
	private const string infoExplainTreadBase = "畑をタップ、またはスワイプで平地に戻します。";
	private const string infoExplainPlantBase = "畑をタップ、またはスワイプでタネをまきます。";
}
