/*
 * Runs one crop plot on the farm. Taps and swipes become watering, bug removal, bird removal,
 * harvest, removal or item use, and each one plays an effect and then writes its result into the
 * crop's status. A tap with no action mode open calls actionNormal, which shows the action menu. A
 * menu button (OnActionBtn or OnItemYes) checks the request and puts parentFarm into CROP action
 * mode with an action number. In that mode every tap or swipe runs the add method for
 * parentFarm.actionNo, which checks readiness, HP or items and a limit of 100 actions before it
 * starts an effect. Update watches that effect and applies the outcome. State is shared through
 * parentFarm's per-field arrays indexed by fieldNo.
 */
using UnityEngine;
using System;


/// <summary>
/// 作物のベース
/// </summary>
public class Crop : FarmCollider
{
    /// <summary>
    /// These values are compared as ints with parentFarm.actionNo and with a button's gui.id, so
    /// their order fixes the numbers: WATERING 0, RID 1, HARVST 2, REMOVE 3, BIRD 4, ITEM 5,
    /// FERTILIZER 6, GUARD 7, FIXRANK 8. Inserting a member shifts every later value. ITEM has no
    /// case in the tap, swipe or Update switches below.
    /// </summary>
    public enum ActionNo{
        WATERING =0,    //水まき
        RID,            //害虫駆除
        HARVST,         //収穫
        REMOVE,         //破棄
        BIRD,           //鳥払い
        ITEM,           //アイテム


        FERTILIZER,     // 肥料
        GUARD,          //　雑草除け対策
        FIXRANK,        // ランク対策
    };

    /// <summary>
    /// These are prefixes for the info bar while an action mode runs. Watering, bug removal, bird
    /// removal and harvest append a newline and the HP cost of one more action. Removal shows its
    /// text alone because it spends no HP.
    /// </summary>
    public const string ACTION_EXPLAIN_WATER = "作物をタップ、またはスワイプで水をやります。";
    public const string ACTION_EXPLAIN_RID   = "作物をタップ、またはスワイプで虫取りをします。";
    public const string ACTION_EXPLAIN_BIRD  = "作物をタップ、またはスワイプで鳥を払います。";
    public const string ACTION_EXPLAIN_HARVST= "作物をタップ、またはスワイプで収穫できます。";
    public const string ACTION_EXPLAIN_REMOVE= "作物をタップ、またはスワイプで破棄します。";
    
    public delegate void ActionFunc();
    public ActionFunc actionFunc;

    /// <summary>
    /// Live state of the crop on this plot. The readiness checks read growth, maxGrowth, birdStatus
    /// and fixRank from it. Update writes water, the pest flag, the bird status and regrowth back
    /// into it, and SetStatus replaces the whole reference.
    /// </summary>
    public UserPutCrop status = new UserPutCrop();
    public AppCrop mDataCrop = new AppCrop();   //元データのコピー

    private SsAnimation[] image = new SsAnimation[4];

    /// <summary>
    /// Both texts are filled by reference inside MenuUp when the action menu opens. OnActionBtn
    /// shows actExplTxt in the info bar, and for REMOVE it first copies actExplTxt2 over it.
    /// </summary>
    private string actExplTxt;
    private string actExplTxt2;
    /// <summary>
    /// Passed by reference to calcCropGrow on every update while updates are active. Both clone
    /// methods carry it over.
    /// </summary>
    private int bGrowth = 0;

    /// <summary>
    /// Growth gathered since status.growth was stored, kept apart from it and added to it in every
    /// readiness test. For example, growth 50 plus elapsedTime 30 over maxGrowth 100 gives 0.8,
    /// which is below 1, so the crop counts as not ready. calcCropGrow updates it by reference.
    /// </summary>
    public int elapsedTime = 0;

    /// <summary>
    /// calcCropGuard writes this flag and calcCropGrow reads it. Growth runs first in Update, so it
    /// sees the value written on the previous frame.
    /// </summary>
    public bool guardFlag = false;

    public Crop()
	{
        
	}

    /// <summary>
    /// Returns a new Crop that carries this plot's farm, field identifiers, effect frame and
    /// progress. The status goes through its own clone() before SetStatus, while mDataCrop is
    /// assigned directly. The menu texts, actionFunc and the image array are not carried over.
    /// </summary>
    public Crop clone()
    {
        Crop ret = new Crop();
        ret.parentFarm = this.parentFarm;
        ret.fieldNo = this.fieldNo;
        ret.fieldId = this.fieldId;
        ret.baseFieldNo = this.baseFieldNo;
        ret.baseFieldId = this.baseFieldId;
        ret.effAnmF = this.effAnmF;
       
        ret.SetStatus(this.status.clone());
        ret.mDataCrop = this.mDataCrop;
        ret.bGrowth = this.bGrowth;
        ret.elapsedTime = this.elapsedTime;
        ret.guardFlag = this.guardFlag;
        return ret;
        
    }

    /// <summary>
    /// Does the same copy as the clone above, but in the other direction: it overwrites this
    /// instance's plot identifiers, status and progress with those of data.
    /// </summary>
    public void clone(Crop data)
    {
        this.parentFarm = data.parentFarm;
        this.fieldNo = data.fieldNo;
        this.fieldId = data.fieldId;
        this.baseFieldNo = data.baseFieldNo;
        this.baseFieldId = data.baseFieldId;
        this.effAnmF = data.effAnmF;

        this.SetStatus(data.status.clone());
        this.mDataCrop = data.mDataCrop;
        this.bGrowth = data.bGrowth;
        this.elapsedTime = data.elapsedTime;
        this.guardFlag = data.guardFlag;
    }

	// Use this for initialization
	void Start () {
        // Logs the plot's fieldId once when the component starts. Nothing else is set up here.
        CommonFunc.Instance().debugLog(this.fieldId);
	}

    /// <summary>
    /// アクションを行った
    /// </summary>
    public override void OnTapped()
    {
        // Handles a tap on this plot. In CROP action mode it runs the add method for the current
        // action number. With no action mode open it opens the crop menu through actionNormal. In
        // any other mode it does nothing past the flag below.
        AppUserData userData = AppFunc.Instance().getUserData();
        AppGameData gameData = AppFunc.Instance().getGameData();

        // The weather is read once here and handed to the add method. That method passes it to the
        // HP checks, the HP deduction and the cost shown afterwards.
        WeatherEnum weather = parentFarm.getWeatherEnum();

        // This flag is raised before any check, so it is set even when the tap ends in an error
        // message or does nothing.
        parentFarm.onceProcessFlag = true;

        // 作物が選択肢に入る
        if (parentFarm.inActionClass == MainFarmBase.FarmObjClass.CROP)
        {
            // 作物がない
            if (!userData.checkFieldCrop(fieldId))
            {
                // Without a crop on this fieldId, a red popup rises and no action runs, whatever
                // action number is active.
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("作物がありません");
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }

            // Watering, bug removal and bird removal run on any farm. Harvest, removal and the
            // three item actions must first pass checkUserFarmActionCrop, and they return silently
            // on a FarmType.Friend farm or on a Couple farm owned by another user. ITEM and any
            // unlisted number fall through and do nothing.
            switch (parentFarm.actionNo)
            {
                // 水やり
                case (int)Crop.ActionNo.WATERING: { addActionWater(weather); break; }

                // 虫取り
                case (int)Crop.ActionNo.RID: { addActionRid(weather); break; }

                // バード
                case (int)Crop.ActionNo.BIRD: { addActionBird(weather); break; }

                // 収穫
                case (int)Crop.ActionNo.HARVST: { if (!checkUserFarmActionCrop()) return; addActionHarvest(weather); break; }

                // 破棄
                case (int)Crop.ActionNo.REMOVE:  { if (!checkUserFarmActionCrop()) return; addActionRemove(weather); break; }

                // 肥料
                case (int)Crop.ActionNo.FERTILIZER: { if (!checkUserFarmActionCrop()) return; addActionFertilizer(weather); break; }

                // 雑草除け
                case (int)Crop.ActionNo.GUARD: { if (!checkUserFarmActionCrop()) return; addActionGuard(weather); break; }

                // ランク調整
                case (int)Crop.ActionNo.FIXRANK: { if (!checkUserFarmActionCrop()) return; addActionFixRank(weather); break; }
            }
        }
        else if (parentFarm.inActionClass == MainFarmBase.FarmObjClass.NONE)
        {
            // 開始できるかどうか
            if (!actionNormal())
                return;
            
        }

    }

    /// <summary>
    /// アクションを行った
    /// </summary>
    public override void OnSwiped()
    {
        // Mirrors OnTapped for a swipe, with one difference: there is no NONE branch, so a swipe
        // outside action mode never opens the menu. Swiping across several plots runs the add
        // method once per plot, and each plot's isAction entry keeps it from running twice. Keep
        // this switch in step with the one in OnTapped.
        AppUserData userData = AppFunc.Instance().getUserData();
        AppGameData gameData = AppFunc.Instance().getGameData();

        WeatherEnum weather = parentFarm.getWeatherEnum();

        parentFarm.onceProcessFlag = true;

        // 作物が選択肢に入る
        if (parentFarm.inActionClass == MainFarmBase.FarmObjClass.CROP)
        {
            // 作物がない
            if (!userData.checkFieldCrop(fieldId))
            {
                // The same no-crop popup as on a tap, shown before the dispatch.
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("作物がありません");
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }

            switch (parentFarm.actionNo)
            {
                // 水やり
                case (int)Crop.ActionNo.WATERING: { addActionWater(weather); break; }

                // 虫取り
                case (int)Crop.ActionNo.RID: { addActionRid(weather); break; }

                // 鳥除け
                case (int)Crop.ActionNo.BIRD: { addActionBird(weather); break; }

                // 収穫
                case (int)Crop.ActionNo.HARVST: { if (!checkUserFarmActionCrop()) return; addActionHarvest(weather); break; }

                // 破棄
                case (int)Crop.ActionNo.REMOVE: { if (!checkUserFarmActionCrop()) return; addActionRemove(weather); break; }

                // 肥料
                case (int)Crop.ActionNo.FERTILIZER: { if (!checkUserFarmActionCrop()) return; addActionFertilizer(weather); break; }

                // 雑草除け
                case (int)Crop.ActionNo.GUARD: { if (!checkUserFarmActionCrop()) return; addActionGuard(weather); break; }

                // ランク調整
                case (int)Crop.ActionNo.FIXRANK: { if (!checkUserFarmActionCrop()) return; addActionFixRank(weather); break; }

            }
        }
    }

    /// <summary>
    /// アクションを行う事が出来るか
    /// </summary>
    public bool checkUserFarmActionCrop()
    {
        // Returns false on a FarmType.Friend farm, and on a Couple farm whose owner
        // (parentFarm.userData.id) differs from the logged-in user's id. Every other case returns
        // true. The tap and swipe handlers use it to gate harvest, removal and item actions.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // フレンド
        if (gameData.m_selectFarmType == FarmType.Friend)
            return false;

        // 夫婦
        if (gameData.m_selectFarmType == FarmType.Couple && parentFarm.userData.id != userData.m_user.id)
            return false;

        return true;
    }

    /// <summary>
    /// 通常
    /// </summary>
    public bool actionNormal()
    {
        // Opens the crop action menu and freezes the farm while the player chooses. If MenuUp
        // returns false, it closes the menu view, turns the farm GUI back on and returns false, so
        // nothing else changes.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // メニュー表示
        if (!MenuUp())
        {
            MenuDown();
            parentFarm.SetGUIActive(true);
            return false;
        }

        parentFarm.cursor.SetActive(true);
        // The cursor is placed at this plot's x and y, with z raised by 0.01 from the plot's
        // position.
        parentFarm.cursor.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 0.01f);

        // Touch stays off until OnActionBtn, OnItemYes or close() turns it back on. The GUI and
        // short menu are hidden behind the curtain meanwhile.
        parentFarm.SetTouchEnable(false);

        parentFarm.SetGUIActive(false);
        parentFarm.CurtainDefault3D.SetActive(true);
        parentFarm.shortMenu.shortMenuActive(false,false);

        // もしレベルアップ演出出てたらスキップ
        CommonFunc.Instance().troutLevelUpAnimationClear(parentFarm);

        // どのエリアでも適応するようにデータの上書きを行う
        parentFarm.createFarmDataClones();

        parentFarm.tempApStart();

        // Resets the counter that every add method caps at 100, so each opening of the menu starts
        // a fresh run of actions. Each effect method adds one to it.
        parentFarm.actionCount = 0;

        return true;
    }

    /// <summary>
    /// 水まき
    /// </summary>
    public void addActionWater(WeatherEnum weather)
    {
        // Waters the crop only while (growth + elapsedTime) / maxGrowth is below 1; a ready crop
        // is ignored with no message. If maxGrowth is 0, the ratio is Infinity or NaN, and neither
        // is below 1, so nothing happens. A plot whose isAction entry is already set is skipped,
        // which stops a second watering in the same run.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 既に処理済みだったら通さない
        if (parentFarm.isAction[fieldNo])
            return;

        // Called before hpParWater is passed to the HP check, the deduction and the cost text
        // below.
        parentFarm.calcFarmHpParcent();

        // 収穫可能ではない
        if (((float)status.growth + elapsedTime) / (float)status.maxGrowth < 1f)
        {
            // 害虫がついている
            if (userData.checkCropWarm(fieldId))
            {
                // A crop flagged by checkCropWarm cannot be watered. This test comes before the HP
                // test, so pests are reported even when HP is short.
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("虫が付いているので水をあげられません");
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }
            
            // ユーザーAP足りない
            if (!userData.checkApAction(AppDefine.FARM_SPRINKLE_WATER_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParWater))
            {
                // An HP shortage is reported in the info bar, not the popup, and nothing is
                // charged. The plot stays tappable.
                parentFarm.infoBar.changeColor(Color.red);
                parentFarm.infoBar.ChangeExplain("水をやるために必要なHPがありません");
            }
            else
            {
              
                // 収穫できる状態
                if (userData.checkCropGrowth(fieldId, 1, elapsedTime))
                {
                    // checkCropGrowth is asked with 1 and elapsedTime, apart from the local ratio
                    // tested above. It can still refuse the watering even when that ratio is below
                    // 1.
                    AppManager.GetAppManager().miniMesWnd.ChangeExplain("収穫できるので水をあげられません");
                    AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                    AppManager.GetAppManager().miniMesWnd.Rise();
                    
                    return;
                }

                // 同じ寝畑を触り続けられる回数まで到達
                if (parentFarm.actionCount >= 100)
                {
                    // At most 100 actions per opening of the menu. actionNormal resets
                    // actionCount, and Watering, Rid and the other effect methods increment it.
                    AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
                    AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                    AppManager.GetAppManager().miniMesWnd.Rise();
                    return;
                }

                // HPを消費する
                if (!userData.setSubAP(AppDefine.FARM_SPRINKLE_WATER_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParWater))
                {
                    // checkApAction above only tested the cost. setSubAP performs the deduction,
                    // and when it returns false the plot is left untouched and no effect starts.
                    parentFarm.infoBar.changeColor(Color.red);
                    parentFarm.infoBar.ChangeExplain("水をやるために必要なHPがありません");
                    return;
                }

                // Starts the rain effect and marks the plot as done. The water value in status is
                // raised later, in Update, when the effect ends.
                Watering();

                // The cost is looked up again after the deduction, so the info bar shows what the
                // next watering would take. For example, a cost of 5 yields a second line ending
                // in "HP -5".
                string subString = "\n1回水をやるとHP -" + userData.getApCost(AppDefine.FARM_SPRINKLE_WATER_AP, weather, userData.m_user.id, parentFarm.userData.id, parentFarm.hpParWater).ToString();
                string str = "";

                parentFarm.infoBar.ChangeExplain(ACTION_EXPLAIN_WATER + subString + str);
            }
        }
    }

    /// <summary>
    /// 虫取り
    /// </summary>
    public void addActionRid(WeatherEnum weather)
    {
        // Bug removal tests HP first, then whether checkCropWarm reports the plot, then the cap of
        // 100. Next it checks the bird status, and only then deducts HP with setSubAP and starts
        // the effect. Growth is not checked, so a ready crop can still be cleared of bugs.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 既に処理済みだったら通さない
        if (parentFarm.isAction[fieldNo])
            return;

        // This refresh precedes the hpParWorm reads in the check, the deduction and the cost text.
        parentFarm.calcFarmHpParcent();
        
        if (!userData.checkApAction(AppDefine.FARM_TAKE_WARM_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParWorm))
        {
            parentFarm.infoBar.changeColor(Color.red);
            parentFarm.infoBar.ChangeExplain("虫取りのために必要なHPがありません");
            return;
        }

        // 害虫はついていない
        if (!userData.checkCropWarm(fieldId))
        {
            // Only a debug log of the info bar's z position before the popup is shown.
            CommonFunc.Instance().debugLog(parentFarm.infoBar.transform.position.z);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("虫は付いていません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }

        // 同じ寝畑を触り続けられる回数まで到達
        if (parentFarm.actionCount >= 100)
        {
            // The same cap of 100 as the other actions, checked after the pest test.
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }

        // 虫が付いていないか
        if (status.birdStatus == BirdStateEnum.Existing)
        {
            // A bird marked Existing on status also blocks bug removal. It reuses the message for
            // a plot with no bugs.
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("虫は付いていません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }

        // HPを消費する
        if (!userData.setSubAP(AppDefine.FARM_TAKE_WARM_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParWorm))
        {
            parentFarm.infoBar.changeColor(Color.red);
            parentFarm.infoBar.ChangeExplain("虫取りのために必要なHPがありません");
            return;
        }

        // Rid also sets isWarmDelete for this plot. The pest flag in status is cleared only when
        // Update sees the effect end.
        Rid();

        // The cost is read after the deduction, with hpParWorm, to show the price of the next
        // removal.
        string subString = "\n1回虫を取るとHP -" + userData.getApCost(AppDefine.FARM_TAKE_WARM_AP, weather, userData.m_user.id, parentFarm.userData.id, parentFarm.hpParWorm).ToString();
        string str = "";

        parentFarm.infoBar.ChangeExplain(ACTION_EXPLAIN_RID + subString + str);
    }

    /// <summary>
    /// 鳥払い
    /// </summary>
    public void addActionBird(WeatherEnum weather)
    {
        // Bird removal follows the same order as bug removal, using hpParBird and checkCropBird in
        // place of the pest test. There is no extra bird-status check.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 既に処理済みだったら通さない
        if (parentFarm.isAction[fieldNo])
            return;

        parentFarm.calcFarmHpParcent();

        // The HP check runs before the bird check, so an HP shortage is reported even for a plot
        // with no bird.
        if (!userData.checkApAction(AppDefine.FARM_TAKE_BIRD_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParBird))
        {
            parentFarm.infoBar.changeColor(Color.red);
            parentFarm.infoBar.ChangeExplain("鳥払いのために必要なHPがありません");
            return;
        }

        if(!userData.checkCropBird(fieldId))
        {
            CommonFunc.Instance().debugLog(parentFarm.infoBar.transform.position.z);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("鳥は付いていません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }
        
        // 同じ寝畑を触り続けられる回数まで到達
        if (parentFarm.actionCount >= 100)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }

        // HPを消費する
        if (!userData.setSubAP(AppDefine.FARM_TAKE_BIRD_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParBird))
        {
            parentFarm.infoBar.changeColor(Color.red);
            parentFarm.infoBar.ChangeExplain("鳥払いのために必要なHPがありません");
            return;
        }

        // The bird status is set back to None in Update after the effect finishes, not here.
        Bird();

        string subString = "\n1回鳥を払うとHP -" + userData.getApCost(AppDefine.FARM_TAKE_BIRD_AP, weather, userData.m_user.id, parentFarm.userData.id, parentFarm.hpParBird).ToString();
        string str = "";

        parentFarm.infoBar.ChangeExplain(ACTION_EXPLAIN_BIRD + subString + str);
    }

    /// <summary>
    /// 収穫
    /// </summary>
    public void addActionHarvest(WeatherEnum weather)
    {
        // Harvests only when (growth + elapsedTime) / maxGrowth is at least 1; below that the
        // method returns without a message. For example, growth 70 plus elapsedTime 30 over
        // maxGrowth 100 gives exactly 1.0 and proceeds.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 既に処理済みだったら通さない
        if (parentFarm.isAction[fieldNo])
            return;

        parentFarm.calcFarmHpParcent();

        // 経過時間を今と足した時に作物が成長しているかどうかをを確認
        float bGrowthP = (float)(status.growth + elapsedTime) / (float)status.maxGrowth;

        // 収穫
        if (bGrowthP >= 1f)
        {
            // The local ratio and checkCropGrowth must both report readiness. After that come HP,
            // pests, birds and the cap, in that order, and only then the HP deduction.
            if (!userData.checkCropGrowth(fieldId, 1, elapsedTime))
            {
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("まだ収穫できません");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }
            
            // hpParHarvest, refreshed above, feeds this check, the deduction and the cost text.
            if (!userData.checkApAction(AppDefine.FARM_HARVST_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParHarvest))
            {
                parentFarm.infoBar.changeColor(Color.red);
                parentFarm.infoBar.ChangeExplain("収穫のために必要なHPがありません");
                return;
            }

            // 害虫がついている
            if (userData.checkCropWarm(fieldId))
            {
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("虫が付いているので収穫できません");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }

            // 鳥がついている
            if (userData.checkCropBird(fieldId))
            {
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("鳥が付いているので収穫できません");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }

            // 同じ寝畑を触り続けられる回数まで到達
            if (parentFarm.actionCount >= 100)
            {
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }

            // HPを消費する
            if (!userData.setSubAP(AppDefine.FARM_HARVST_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParHarvest))
            {
                parentFarm.infoBar.changeColor(Color.red);
                parentFarm.infoBar.ChangeExplain("収穫のために必要なHPがありません");
                return;
            }

            // Harvest only starts the effect. When the effect ends, Update uses status.repeatRem
            // to decide whether the crop regrows or the plot is cleared.
            Harvest();

            string subString = "\n1回収穫するとHP -" + userData.getApCost(AppDefine.FARM_HARVST_AP, weather, userData.m_user.id, parentFarm.userData.id, parentFarm.hpParHarvest).ToString();
            string str = "";

            parentFarm.infoBar.ChangeExplain(ACTION_EXPLAIN_HARVST + subString + str);
        }
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public void addActionRemove(WeatherEnum weather)
    {
        // Discards a crop that is not yet ready. It spends no HP and no item, and it skips
        // calcFarmHpParcent. A crop whose ratio has reached 1 is ignored without a message, so
        // ready crops cannot be removed here.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 既に処理済みだったら通さない
        if (parentFarm.isAction[fieldNo])
            return;

        // 経過時間を今と足した時に作物が成長しているかどうかをを確認
        if (((float)status.growth + elapsedTime) / (float)status.maxGrowth < 1f)
        {
            // 収穫可能
            if (userData.checkCropGrowth(fieldId, 1, elapsedTime))
            {
                // checkCropGrowth can still refuse removal even when the local ratio is below 1.
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("収穫できるので破棄できません");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }

            // 同じ寝畑を触り続けられる回数まで到達
            if (parentFarm.actionCount >= 100)
            {
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }

            // Remove stores an empty GameObject as the effect, so farmActionEffects[fieldNo] is
            // non-null for Update. The REMOVE branch there finishes on the next frame without
            // looking for an SsSprite.
            Remove();

            // Only the fixed text is shown, because no HP was spent.
            string subString = ACTION_EXPLAIN_REMOVE;

            parentFarm.infoBar.ChangeExplain(subString);
        }
    }

    /// <summary>
    /// 肥料
    /// </summary>
    public void addActionFertilizer(WeatherEnum weather)
    {
        // Uses one unit of the item in parentFarm.selectObjectId on a crop that is not yet ready.
        // The order is: stock check, readiness, the cap, then setSubItem. The effect starts only
        // after the deduction succeeds, so a failed deduction leaves the plot as it was.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 既に処理済みだったら通さない
        if (parentFarm.isAction[fieldNo])
            return;

        // アイテムがない
        if (!userData.checkItemNum(parentFarm.selectObjectId))
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムがありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            // The item-related popups pass 3.01f to Rise, while the cap message below calls Rise()
            // with no argument.
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // 経過時間を今と足した時に作物が成長しているかどうかをを確認
        if (((float)status.growth + elapsedTime) / (float)status.maxGrowth >= 1f)
        {
            // A crop whose ratio has reached 1 refuses items. This is the reverse of the harvest
            // test.
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("収穫が可能なためアイテムは使用できません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // 同じ寝畑を触り続けられる回数まで到達
        if (parentFarm.actionCount >= 100)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }

        // Removes one unit. A false return shows the shortage message and starts no effect.
        if(!userData.setSubItem(parentFarm.selectObjectId, 1))
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムが足りません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        Fertilizer();

        // The stock entry is looked up again after the deduction, so the text shows the count that
        // remains. If no entry matches selectObjectId, the new empty UserItem and AppItem are used
        // for the name and count.
        UserItem item = new UserItem();
        AppItem itemData = new AppItem();
        foreach (UserItem data in userData.m_item)
        {
            if (data.itemId == parentFarm.selectObjectId)
            {
                item = data;
                itemData = gameData.getItemData(data.itemId);
                break;
            }
        }

        // Builds the prompt for the next tap, naming the item twice and showing its remaining
        // count in parentheses.
        string subString = "作物をタップすると" + itemData.name + "を使います。\n" + itemData.name + "の数(" + item.num + ")";

        parentFarm.infoBar.ChangeExplain(subString);
    }

    /// <summary>
    /// 雑草除け
    /// </summary>
    public void addActionGuard(WeatherEnum weather)
    {
        // The same flow as addActionFertilizer, with the same stock, readiness and cap checks,
        // except that Guard() plays the guard effect.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 既に処理済みだったら通さない
        if (parentFarm.isAction[fieldNo])
            return;

        // アイテムがない
        if (!userData.checkItemNum(parentFarm.selectObjectId))
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムがありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // 経過時間を今と足した時に作物が成長しているかどうかをを確認
        if (((float)status.growth + elapsedTime) / (float)status.maxGrowth >= 1f)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("収穫が可能なためアイテムは使用できません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // 同じ寝畑を触り続けられる回数まで到達
        if (parentFarm.actionCount >= 100)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }

        if(!userData.setSubItem(parentFarm.selectObjectId, 1))
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムが足りません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // Guard also destroys this plot's status icon, unlike the fertilizer effect, which only
        // hides it.
        Guard();

        UserItem item = new UserItem();
        AppItem itemData = new AppItem();
        foreach (UserItem data in userData.m_item)
        {
            if (data.itemId == parentFarm.selectObjectId)
            {
                item = data;
                itemData = gameData.getItemData(data.itemId);
                break;
            }
        }

        string subString = "作物をタップすると" + itemData.name + "を使います。\n" + itemData.name + "の数(" + item.num + ")";

        parentFarm.infoBar.ChangeExplain(subString);
    }

    /// <summary>
    /// ランク調整
    /// </summary>
    public void addActionFixRank(WeatherEnum weather)
    {
        // The item flow with one extra gate: the item is refused when status.fixRank is already at
        // or above parentFarm.itemFixRankVal. For example, fixRank 2 against a value of 2 is
        // refused, while 1 against 2 is allowed. The rank gate comes before the readiness test.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // 既に処理済みだったら通さない
        if (parentFarm.isAction[fieldNo])
            return;

        // アイテムがない
        if (!userData.checkItemNum(parentFarm.selectObjectId))
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムがありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // 指定されたキット以上がすでに使われいる
        if (status.fixRank >= parentFarm.itemFixRankVal)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("すでに使っているため使用できません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // 経過時間を今と足した時に作物が成長しているかどうかをを確認
        if (((float)status.growth + elapsedTime) / (float)status.maxGrowth >= 1f)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("収穫が可能なためアイテムは使用できません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // 同じ寝畑を触り続けられる回数まで到達
        if (parentFarm.actionCount >= 100)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }

        if(!userData.setSubItem(parentFarm.selectObjectId, 1))
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムが足りません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // From here on the steps match addActionFertilizer: the effect starts and the info bar
        // shows the remaining count.
        FixRank();

        UserItem item = new UserItem();
        AppItem itemData = new AppItem();
        foreach (UserItem data in userData.m_item)
        {
            if (data.itemId == parentFarm.selectObjectId)
            {
                item = data;
                itemData = gameData.getItemData(data.itemId);
                break;
            }
        }

        string subString = "作物をタップすると" + itemData.name + "を使います。\n" + itemData.name + "の数(" + item.num + ")";

        parentFarm.infoBar.ChangeExplain(subString);
    }

    /// <summary>
    /// ダイアログボタンが押された
    /// </summary>
    public void OnActionBtn(GUI3DTextureBase gui)
    {
        // Handles a button in the crop action menu, where gui.id is the ActionNo to start. On
        // success it switches the farm into CROP action mode, so later taps reach the add methods.
        // On a failed check it returns, or leaves useFlag false, and the menu is not closed,
        // except for an HP shortage, which closes it.
        WeatherEnum weather = parentFarm.getWeatherEnum();

        parentFarm.calcFarmHpParcent();

        // The button returns to its normal texture (0) before any check, whatever the outcome.
        gui.ChangeTexture(0);

        AppUserData userData = AppFunc.Instance().getUserData();
        AppGameData gameData = AppFunc.Instance().getGameData();

        bool useFlag = true;

        // Without a crop the switch is skipped and useFlag stays false, so reaching the end
        // changes nothing beyond the popup.
        if (!userData.checkFieldCrop(fieldId))
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            CommonFunc.Instance().debugLog("before");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("作物がありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            useFlag = false;
        }
        else
        {
            switch (gui.id)
            {
                // 水やり
                case (int)Crop.ActionNo.WATERING:
                    // An HP shortage closes the menu, hides the farm GUI, shows "HP not enough"
                    // and opens the AP recovery window from the short menu. The return skips the
                    // useFlag block entirely.
                    if (!userData.checkApAction(AppDefine.FARM_SPRINKLE_WATER_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParWater))
                    {
                        SingletonAudio<SoundPlayer>.instance.playSE("error");
                        close();
                        parentFarm.SetGUIActive(false);
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("HPが足りません");
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                        AppManager.GetAppManager().miniMesWnd.Rise();
                        useFlag = false;

                        parentFarm.shortMenu.setApRecoverWindow();
                        return;
                    }

                    // 害虫がついている
                    if (userData.checkCropWarm(fieldId))
                    {
                        SingletonAudio<SoundPlayer>.instance.playSE("error");
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("虫が付いているため水をあげられません");
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                        AppManager.GetAppManager().miniMesWnd.Rise();
                        useFlag = false;
                        return;
                    }

                    // The same test as addActionWater: a crop that checkCropGrowth reports as
                    // ready cannot be watered.
                    if (userData.checkCropGrowth(fieldId, 1, elapsedTime))
                    {
                        SingletonAudio<SoundPlayer>.instance.playSE("error");
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("収穫できるので水をあげられません");
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                        AppManager.GetAppManager().miniMesWnd.Rise();
                        useFlag = false;
                        return;
                    }
                    break;

                // 虫取り
                case (int)Crop.ActionNo.RID:
                    // Bug removal is checked for HP and the presence of bugs only. The bird-status
                    // test that addActionRid adds is not repeated here.
                    if (!userData.checkApAction(AppDefine.FARM_TAKE_WARM_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParWorm))
                    {
                        SingletonAudio<SoundPlayer>.instance.playSE("error");
                        close();
                        parentFarm.SetGUIActive(false);
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("HPが足りません");
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                        AppManager.GetAppManager().miniMesWnd.Rise();
                        useFlag = false;
                        parentFarm.shortMenu.setApRecoverWindow();
                        return;
                    }

                    // 害虫はついていない
                    if (!userData.checkCropWarm(fieldId))
                    {
                        SingletonAudio<SoundPlayer>.instance.playSE("error");
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("虫は付いていません");
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                        AppManager.GetAppManager().miniMesWnd.Rise();
                        useFlag = false;
                        return;
                    }
                    break;

                // バード除け
                case (int)Crop.ActionNo.BIRD:
                    if (!userData.checkApAction(AppDefine.FARM_TAKE_BIRD_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParBird))
                    {
                        SingletonAudio<SoundPlayer>.instance.playSE("error");
                        close();
                        parentFarm.SetGUIActive(false);
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("HPが足りません");
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                        AppManager.GetAppManager().miniMesWnd.Rise();
                        useFlag = false;
                        parentFarm.shortMenu.setApRecoverWindow();
                        return;
                    }

                    // 鳥がついていない
                    if (!userData.checkCropBird(fieldId))
                    {
                        SingletonAudio<SoundPlayer>.instance.playSE("error");
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("鳥は付いていません");
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                        AppManager.GetAppManager().miniMesWnd.Rise();
                        useFlag = false;
                        return;
                    }
                    break;

                // 収穫
                case (int)Crop.ActionNo.HARVST:
                    // On a FarmType.Friend farm, or on a Couple farm owned by another user, the
                    // checks are skipped and the mode still starts. The later tap is then stopped
                    // silently by checkUserFarmActionCrop.
                    if (gameData.m_selectFarmType == FarmType.Friend)
                    {
                        break;
                    }
                    else if (gameData.m_selectFarmType == FarmType.Couple && parentFarm.userData.id != userData.m_user.id)
                    {
                        break;
                    }
                    else
                    {
                        // The HP, readiness and pest checks mirror addActionHarvest. The bird
                        // check is made only when the tap happens.
                        if (!userData.checkApAction(AppDefine.FARM_HARVST_AP, weather, userData.m_user.id, gameData.m_selectUserId, parentFarm.hpParHarvest))
                        {
                            SingletonAudio<SoundPlayer>.instance.playSE("error");
                            close();
                            parentFarm.SetGUIActive(false);
                            AppManager.GetAppManager().miniMesWnd.ChangeExplain("HPが足りません");
                            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                            AppManager.GetAppManager().miniMesWnd.Rise();
                            useFlag = false;

                            parentFarm.shortMenu.setApRecoverWindow();
                            return;
                        }

                        // The readiness test uses checkCropGrowth alone here. The local ratio is
                        // tested later, in addActionHarvest.
                        if (!userData.checkCropGrowth(fieldId, 1, elapsedTime))
                        {
                            SingletonAudio<SoundPlayer>.instance.playSE("error");
                            AppManager.GetAppManager().miniMesWnd.ChangeExplain("まだ収穫できません");
                            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                            AppManager.GetAppManager().miniMesWnd.Rise();
                            useFlag = false;
                            return;
                        }

                        // 害虫がついている
                        if (userData.checkCropWarm(fieldId))
                        {
                            SingletonAudio<SoundPlayer>.instance.playSE("error");
                            AppManager.GetAppManager().miniMesWnd.ChangeExplain("虫が付いているので収穫できません");
                            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                            AppManager.GetAppManager().miniMesWnd.Rise();
                            useFlag = false;
                            return;
                        }
                    }
                    break;

                // 破棄
                case (int)Crop.ActionNo.REMOVE:
                    if (gameData.m_selectFarmType == FarmType.Friend)
                    {
                        break;
                    }
                    else if (gameData.m_selectFarmType == FarmType.Couple && parentFarm.userData.id != userData.m_user.id)
                    {
                        break;
                    }
                    else
                    {
                        // 作物が成長している
                        if (userData.checkCropGrowth(fieldId, 1, elapsedTime))
                        {
                            // A crop that checkCropGrowth reports as ready cannot be discarded,
                            // matching addActionRemove.
                            SingletonAudio<SoundPlayer>.instance.playSE("error");
                            AppManager.GetAppManager().miniMesWnd.ChangeExplain("収穫できるので破棄できません");
                            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                            AppManager.GetAppManager().miniMesWnd.Rise();
                            useFlag = false;
                            return;
                        }
                    }
                    break;
            }
        }

        // Reached only when no case returned. Ids without a case, such as ITEM, FERTILIZER, GUARD
        // and FIXRANK, also arrive here with useFlag true.
        if (useFlag)
        {
            // 破棄
            if ((Crop.ActionNo)gui.id == Crop.ActionNo.REMOVE)
            {
                // REMOVE shows the second text that MenuUp filled in, in place of the first.
                actExplTxt = actExplTxt2;
            }

            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            // farmActionStart and SetActionNo both receive gui.id. OnTapped, OnSwiped and Update
            // then dispatch on parentFarm.actionNo, and objectActionKind is cleared to None.
            parentFarm.farmActionStart(MainFarmBase.FarmObjClass.CROP, gui.id);

            parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.None;

            parentFarm.SetActionNo(gui.id);

            parentFarm.CurtainDefault3D.SetActive(false);
            parentFarm.SetIsAction(MainFarmBase.FarmObjClass.CROP);
            parentFarm.cursor.SetActive(false);

            MenuDown();

            // Touch comes back on so the player can tap plots; actionNormal had turned it off.
            parentFarm.SetTouchEnable(true);

            // A white info bar marks a menu action. OnItemYes uses yellow for item actions.
            parentFarm.infoBar.changeColor(Color.white);
            parentFarm.infoBar.Rise();

            string subString = "";

            parentFarm.infoBar.ChangeExplain(actExplTxt+subString);

            // Clearing parentFarm.isActiveUpdateFlag stops the growth, guard, rank and dry
            // calculations in Update for every plot of this farm while the mode runs.
            parentFarm.isActiveUpdateFlag = false;
        }
    }

    /// <summary>
    /// アイテムの詳細を見るボタンが押された(肥料)
    /// </summary>
    public void OnItemBtn(GUI3DTextureBase gui)
    {
        // Replaces the crop menu with the item list for ItemCategoryEnum.CropAddGrowth on this
        // plot and shows the loading indicator. It also points the list's end button at OnBackBtn,
        // so backing out runs close(), which hides the indicator again.
        gui.ChangeTexture(0);
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        MenuDown();
        parentFarm.SetTouchEnable(false);
        parentFarm.cursor.SetActive(false);
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        parentFarm.actMenuItem.setActive(true);
        parentFarm.actMenuItem.setInfo(ItemCategoryEnum.CropAddGrowth, fieldNo);
        parentFarm.actMenuItem.setList();

        parentFarm.actMenuItem.Rise();

        // The list keeps its own handlers for press, exit and release. Only the release-as-button
        // action is replaced with OnBackBtn.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> backAction;
        backAction = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        backAction.onDown = parentFarm.actMenuItem.OnBtnDown;
        backAction.onExit = parentFarm.actMenuItem.OnBtnExit;
        backAction.onUp = parentFarm.actMenuItem.OnBtnUp;
        backAction.onUpAsButton = this.OnBackBtn;

        parentFarm.actMenuItem.ChangeEndBtnFunc(backAction);
    }

    

    /// <summary>
    /// 肥料を使うが押された
    /// </summary>
    public void OnItemYes(GUI3DTextureBase gui)
    {
        // Confirms use of the selected item. It looks up the item's data, checks the crop, the
        // stock and readiness, picks the ActionNo from the item's category and starts CROP mode
        // with it. It does not check the farm type; checkUserFarmActionCrop applies when a plot is
        // tapped.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // The data comes from the first stock entry whose itemId matches selectObjectId. If none
        // matches, it stays a new AppItem.
        AppItem itemData = new AppItem();
        foreach (UserItem data in userData.m_item)
        {
            if (data.itemId == parentFarm.selectObjectId)
            {
                itemData = gameData.getItemData(data.itemId);
                break;
            }
        }

        // 作物がない
        if (!userData.checkFieldCrop(fieldId))
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("作物がありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            return;
        }

        // アイテムがない
        if (!userData.checkItemNum(parentFarm.selectObjectId))
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムがありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        // 経過時間を今と足した時に作物が成長しているかどうかをを確認
        if (((float)status.growth + elapsedTime) / (float)status.maxGrowth >= 1f)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("収穫が可能なためアイテムは使用できません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
            return;
        }

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        // The category picks the action: CropAddGrowth gives FERTILIZER, CropGuard gives GUARD and
        // FixRank gives FIXRANK. Any other category keeps the FERTILIZER default.
        Crop.ActionNo action = ActionNo.FERTILIZER;
        if (itemData.category == ItemCategoryEnum.CropAddGrowth)
        {
            action = ActionNo.FERTILIZER;
        }
        else if (itemData.category == ItemCategoryEnum.CropGuard)
        {
            action = ActionNo.GUARD;
        }
        else if (itemData.category == ItemCategoryEnum.FixRank)
        {
            action = ActionNo.FIXRANK;
        }

        

        // The mode is started with the chosen number, as in OnActionBtn, so the next tap runs the
        // matching add method.
        parentFarm.farmActionStart(MainFarmBase.FarmObjClass.CROP, (int)action);

        parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.None;

        parentFarm.SetActionNo((int)action);

        // The item list and the detail window are both hidden here, because close() is not called
        // on this path.
        parentFarm.actMenuItem.Hide();
        parentFarm.detailWnd.Hide();
        parentFarm.CurtainDefault3D.SetActive(false);

        parentFarm.SetIsAction(MainFarmBase.FarmObjClass.CROP);
        parentFarm.cursor.SetActive(false);

        parentFarm.SetTouchEnable(true);


        // Yellow marks an item action in the info bar, against white for the menu actions.
        parentFarm.infoBar.changeColor(Color.yellow);
        parentFarm.infoBar.Rise();

        // The stock entry is found again to show the current count. No unit has been used yet, so
        // this is the count before the first tap.
        UserItem item = new UserItem();
        foreach (UserItem data in userData.m_item)
        {
            if (data.itemId == parentFarm.selectObjectId)
            {
                item = data;
                break;
            }
        }

        string subString = "作物をタップすると" + itemData.name + "を使います。\n" + itemData.name + "の数(" + item.num + ")";

        string str = "";

        parentFarm.infoBar.ChangeExplain(subString+str);

        // Pauses the per-frame crop calculations, as OnActionBtn does.
        parentFarm.isActiveUpdateFlag = false;
    }

    /// <summary>
    /// 水まきするメソッド
    /// </summary>
    public void Watering()
    {
        // Every effect method shares one pattern. It plays a sound, turns off the plot's
        // MeshCollider so the plot takes no more hits, and hides or removes the status icon. It
        // then stores the new effect in farmActionEffects[fieldNo] for Update to watch, resets
        // effAnmF, sets isAction and adds one to actionCount.
        SingletonAudio<SoundPlayer>.instance.playSE("water");
        parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;

        if (parentFarm.farmObjEffImages[fieldNo] != null)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            // With animationFlag 1, the icon is an SsSprite, recognised by its animation name.
            // Otherwise it is a GUI3DTextureBase, recognised by its image path. Only a dry icon is
            // hidden, and any other icon stays visible during watering.
            if (gameData.m_animationSetting.animationFlag == 1)
            {
                // 干上っている状態だったら消す
                if (parentFarm.farmObjEffImages[fieldNo].GetComponent<SsSprite>().Animation.name.Contains("dry_icon_anime_1_ssa"))
                {
                    parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;
                }
            }
            else
            {
                // 干上っている状態だったら消す
                if (parentFarm.farmObjEffImages[fieldNo].GetComponent<GUI3DTextureBase>().imagePath.Contains("dry_icon"))
                {
                    parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;
                }
            }
        }

        // The effect is created on the plot's collider object. Update compares its SsSprite frames
        // to decide when watering is done.
        parentFarm.farmActionEffects[fieldNo] = EffFarm.Instantiate("FarmEffect", "rain_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
        // effAnmF restarts at 0 so that Update's frame comparison starts afresh for the new
        // effect.
        effAnmF = 0f;
        parentFarm.isAction[fieldNo] = true;

        // This is the counter that the add methods cap at 100.
        parentFarm.actionCount++;
    }

    /// <summary>
    /// 虫取りするメソッド
    /// </summary>
    public void Rid()
    {
        // Unlike watering, any status icon on the plot is hidden without checking which one it is.
        SingletonAudio<SoundPlayer>.instance.playSE("rid");
        parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;
        if (parentFarm.farmObjEffImages[fieldNo] != null)
            parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;


        parentFarm.farmActionEffects[fieldNo] = EffFarm.Instantiate("FarmEffect", "exterminate_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
        effAnmF = 0f;
        parentFarm.isAction[fieldNo] = true;
        // isWarmDelete[fieldNo] is set only by this effect method.
        parentFarm.isWarmDelete[fieldNo] = true;

        parentFarm.actionCount++;
    }

    /// <summary>
    /// 鳥払いするメソッド
    /// </summary>
    public void Bird()
    {
        // Bird removal follows the same steps as Rid but plays the drive-away effect and sets no
        // extra flag.
        SingletonAudio<SoundPlayer>.instance.playSE("bird");
        parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;
        if (parentFarm.farmObjEffImages[fieldNo] != null)
            parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;


        parentFarm.farmActionEffects[fieldNo] = EffFarm.Instantiate("FarmEffect", "driveaway_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
        effAnmF = 0f;
        parentFarm.isAction[fieldNo] = true;

        parentFarm.actionCount++;
    }

    /// <summary>
    /// 収穫するメソッド
    /// </summary>
    public void Harvest()
    {
        // The harvest effect is stored like the others. Update reads status.repeatRem once it
        // ends.
        SingletonAudio<SoundPlayer>.instance.playSE("ok");

        parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;
        if (parentFarm.farmObjEffImages[fieldNo] != null)
            parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;
		
        parentFarm.farmActionEffects[fieldNo] = EffFarm.Instantiate("FarmEffect", "harvest_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
        effAnmF = 0f;
        parentFarm.isAction[fieldNo] = true;

        parentFarm.actionCount++;
    }

    /// <summary>
    /// 破棄するメソッド
    /// </summary>
    public void Remove()
    {
        // Removal hides the icon and sets the effect and the collider, but plays no animation.
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        if (parentFarm.farmObjEffImages[fieldNo] != null)
            parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;

        // The empty object only needs to exist, so that farmActionEffects[fieldNo] is non-null.
        // Update destroys it on the next frame it runs.
        parentFarm.farmActionEffects[fieldNo] = new GameObject("effect_" + fieldNo);

        effAnmF = 0f;
        parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;
        parentFarm.isAction[fieldNo] = true;

        parentFarm.actionCount++;
    }

    /// <summary>
    /// 肥料を使用する
    /// </summary>
    public void Fertilizer()
    {
        SingletonAudio<SoundPlayer>.instance.playSE("manure");

        parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;

        if (parentFarm.farmObjEffImages[fieldNo] != null)
            parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;

        parentFarm.farmActionEffects[fieldNo] = EffFarm.Instantiate("FarmEffect", "manure_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
        effAnmF = 0f;
        parentFarm.isAction[fieldNo] = true;

        parentFarm.actionCount++;
    }

    /// <summary>
    /// 雑草除けを使用する
    /// </summary>
    public void Guard()
    {
        SingletonAudio<SoundPlayer>.instance.playSE("guard");

        parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;

        if (parentFarm.farmObjEffImages[fieldNo] != null)
            parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;

        // Guard and FixRank destroy the icon object and clear its slot, instead of only hiding it.
        // When their effect ends, Update places the new icon in farmActionEffectIcons, not in this
        // slot.
        UnityEngine.Object.Destroy(parentFarm.farmObjEffImages[fieldNo]);
        
        parentFarm.farmObjEffImages[fieldNo] = null;

        parentFarm.farmActionEffects[fieldNo] = EffFarm.Instantiate("FarmEffect", "guard_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
        effAnmF = 0f;
        parentFarm.isAction[fieldNo] = true;

        parentFarm.actionCount++;
    }

    /// <summary>
    /// ランク調整を使用する
    /// </summary>
    public void FixRank()
    {
        // Rank adjustment mirrors Guard, with its own sound and effect.
        SingletonAudio<SoundPlayer>.instance.playSE("midori");

        parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;

        if (parentFarm.farmObjEffImages[fieldNo] != null)
            parentFarm.farmObjEffImages[fieldNo].renderer.enabled = false;

        UnityEngine.Object.Destroy(parentFarm.farmObjEffImages[fieldNo]);
        
        parentFarm.farmObjEffImages[fieldNo] = null;
        parentFarm.farmActionEffects[fieldNo] = EffFarm.Instantiate("FarmEffect", "manure1_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
        effAnmF = 0f;
        parentFarm.isAction[fieldNo] = true;

        parentFarm.actionCount++;
    }

    /// <summary>
    /// 戻るボタンが押された
    /// </summary>
    public void OnBackBtn(GUI3DTextureBase gui)
    {
        // Plays the back sound, resets the button to its normal frame, then calls close() to
        // restore the farm screen.
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        close();
    }

    /// <summary>
    /// アクションメニューを閉じる
    /// </summary>
    private void close()
    {
        // Undoes actionNormal and OnItemBtn. It hides the cursor, the item list, the menu view and
        // the curtain, turns the GUI, touch and short menu back on, and hides the popup and the
        // loading indicator. It changes neither actionCount nor isActiveUpdateFlag.
        parentFarm.cursor.SetActive(false);
        parentFarm.actMenuItem.Hide();
        MenuDown();
        parentFarm.CurtainDefault3D.SetActive(false);
        parentFarm.SetGUIActive(true);
        parentFarm.SetTouchEnable(true);

        AppManager.GetAppManager().miniMesWnd.Hide();

        parentFarm.shortMenu.shortMenuActive(true,false);

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
    }

    /// <summary>
    /// アクションメニュー（ウィンドウ）表示
    /// </summary>
    private bool MenuUp()
    {
        // Delegates to farmActionView.cropMenuUp with this crop's status and elapsedTime. That
        // call writes both menu texts back by reference, and its false return makes actionNormal
        // close the menu and stop.
        return parentFarm.farmActionView.cropMenuUp(parentFarm, this, status, elapsedTime, ref actExplTxt, ref actExplTxt2);
    }

    /// <summary>
    /// アクションメニュー（ウィンドウ）非表示
    /// </summary>
    private void MenuDown()
    {
        // Closes the crop menu view. It is used by actionNormal, OnActionBtn, OnItemBtn and
        // close().
        parentFarm.farmActionView.close(parentFarm);
    }

    public void OnDown(GUI3DTextureBase gui)
    {
        // Texture 1 is the pressed look and 0 the normal one. OnUp and OnExit both restore 0, so
        // dragging off a button also resets it.
        gui.ChangeTexture(1);
    }

    public void OnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    public void OnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    public void SetStatus(UserPutCrop crop)
    {
        // Stores the given object itself. Both clone methods pass it the result of status.clone().
        this.status = crop;
    }

    void Update()
    {
        // =============
        // データ更新
        if (parentFarm.isActiveUpdateFlag)
        {
            // While updates are active, growth runs first, so the guard, rank and dry steps see
            // the elapsedTime it just updated. calcCropGrow reads guardFlag as calcCropGuard last
            // wrote it.
            parentFarm.farmCropAction.calcCropGrow(
                parentFarm, fieldNo, status, ref bGrowth, ref elapsedTime, guardFlag);

            parentFarm.farmCropAction.calcCropGuard(
                parentFarm, fieldNo, status, elapsedTime, ref guardFlag);

            parentFarm.farmCropAction.calcCropFixRank(
                parentFarm, fieldNo, status, elapsedTime);

            parentFarm.farmCropAction.calcCropWaterDry(
                parentFarm, fieldNo, status, elapsedTime);
        }


        // =============
        // エフェクト表示
        // 参照先あるかどうか
        if (parentFarm.farmObjImages[fieldNo] != null && parentFarm.farmActionEffects[fieldNo] != null)
        {

            // 水やり
            if (parentFarm.actionNo == (int)ActionNo.WATERING)
            {

                // Every animated branch ends an action the same way. effAnmF holds the frame seen
                // on the previous update, and the action ends once the current _animeFrame drops
                // below it. For example, frames counting up to 29 leave effAnmF at 29, and a next
                // reading of 0 gives 29 > 0, ending the action. An effect with no SsSprite never
                // ends here.
                if (parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>())
                {
                    if (effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame)
                    {
                        // The branch above runs only while the crop image and the effect for
                        // fieldNo both exist. After Destroy, Unity's overloaded == makes the
                        // effect compare equal to null, which stops this block from repeating.
                        effAnmF = 0f;
                        parentFarm.isActFinish[fieldNo] = true;

                        // A finished plot has its collider object deactivated and isActFinish set.
                        // The collider's MeshCollider was already disabled when the effect
                        // started.
                        parentFarm.farmColliders[fieldNo].SetActive(false);

                        UnityEngine.Object.Destroy(parentFarm.farmActionEffects[fieldNo]);

                        // Water is raised only now, at the end of the effect, by
                        // FILED_WATER_RECOVERY.
                        status.setWater(AppDefine.FILED_WATER_RECOVERY);

                        // テクスチャの変更
                        AppGameData gameData = AppFunc.Instance().getGameData();
                        if (gameData.m_animationSetting.animationFlag == 1)
                        {

                            // The field sprite's frame follows the water level: rate times
                            // EndFrame, rounded up and kept within 0 to EndFrame. For example,
                            // EndFrame 10 with rate 0.45 gives 4.5, which rounds up to frame 5. A
                            // rate above 1 is held at frame 10, and a negative one at 0.
                            float rate = status.water / AppDefine.FIELD_WATER_MAX;
                            SsSprite ssSprite = parentFarm.farmFieldImages[fieldNo].GetComponentInChildren<SsSprite>();

                            // 切り上げ
                            float frame = (float)System.Math.Ceiling(ssSprite.EndFrame * rate);

                            // 常識範囲内での時に代入
                            if (frame > ssSprite.EndFrame)
                            {
                                frame = ssSprite.EndFrame;
                            }
                            else if (frame < 0)
                            {
                                frame = 0;
                            }

                            ssSprite.AnimFrame = frame;
                        }


                    }
                    else
                    {
                        // Still playing, so the frame seen now is stored for the next comparison.
                        effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
                    }
                }

            }
            // 虫取り
            else if (parentFarm.actionNo == (int)ActionNo.RID)
            {

                if (parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>())
                {
                    if (effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame)
                    {
                        effAnmF = 0f;
                        parentFarm.isActFinish[fieldNo] = true;

                        parentFarm.farmColliders[fieldNo].SetActive(false);

                        UnityEngine.Object.Destroy(parentFarm.farmActionEffects[fieldNo]);

                        // The pest flag in status is cleared only once the removal effect has
                        // finished.
                        status.setWarmFlag(false);
                    }
                    else
                    {
                        effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
                    }
                }
            }
            // 鳥どけ
            else if (parentFarm.actionNo == (int)ActionNo.BIRD)
            {

                if (parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>())
                {
                    if (effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame)
                    {
                        effAnmF = 0f;
                        parentFarm.isActFinish[fieldNo] = true;

                        parentFarm.farmColliders[fieldNo].SetActive(false);

                        UnityEngine.Object.Destroy(parentFarm.farmActionEffects[fieldNo]);

                        // The bird status returns to None at the end of the drive-away effect.
                        status.setBirdStatus(BirdStateEnum.None);
                    }
                    else
                    {
                        effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
                    }
                }
            }
            // 収穫
            else if (parentFarm.actionNo == (int)ActionNo.HARVST)
            {

                if (parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>())
                {
                    if (effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame)
                    {
                        effAnmF = 0f;
                        parentFarm.isActFinish[fieldNo] = true;

                        parentFarm.farmColliders[fieldNo].SetActive(false);

                        UnityEngine.Object.Destroy(parentFarm.farmActionEffects[fieldNo]);

                        AppGameData gameData = AppFunc.Instance().getGameData();


                        // 再生回数が残っていない
                        if (status.repeatRem <= 0)
                        {
                            // No repeats left. The crop image is destroyed and the field returns
                            // to tilled soil: the field SsAnimation at frame 0 when animations are
                            // on, or the field_0 texture rect when they are off.
                            UnityEngine.Object.Destroy(parentFarm.farmObjImages[fieldNo]);

                            // テクスチャの変更
                            if (AppFunc.Instance().getGameData().m_animationSetting.animationFlag == 1)
                            {
                                parentFarm.farmFieldImages[fieldNo].GetComponent<SsSprite>().AnimFrame = 0;
                            }

                            if (AppFunc.Instance().getGameData().m_animationSetting.animationFlag == 1)
                            {
                                parentFarm.farmFieldImages[fieldNo].GetComponent<SsSprite>().Animation = Resources.Load("Image/effect/ani/assets/field_anime_1_ssa") as SsAnimation;
                            }
                            else
                            {
                                // 開始のIDを取得
                                int noFieldStart = parentFarm.farmNoneAnimation.getEffectIdx("field_0");  // 耕された土
                                // getEffectIdx finds the field_0 entry, and getGUI3DRectArray
                                // turns that single index into a one-element rect array. Texture 0
                                // of that array is then shown.
                                Rect[] rects = new Rect[1];

                                int[] idx = new int[1];
                                idx[0] = noFieldStart;

                                rects = CommonFunc.Instance().getGUI3DRectArray(parentFarm.farmNoneAnimation.rectUVsEffects, idx);

                                parentFarm.farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
                                parentFarm.farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
                            }
                        }
                        // 再生回数残っている
                        else
                        {
                            // Repeats left. Growth restarts at 60% of maxGrowth, so a maxGrowth of
                            // 100 gives growth 60 and the crop must grow again before the next
                            // harvest.
                            AppCrop add = gameData.getCropData(status.cropId);

                            status.setGrowth(status.maxGrowth * 0.6f);

                            // The crop image is redrawn through setImage, which is passed the crop
                            // id, 2, fieldNo and the farm's image array.
                            parentFarm.farmObjImages[fieldNo].GetComponent<FarmObjectImage>().setImage(parentFarm, status.cropId, 2, fieldNo, ItemKind.Crop, BuildItemKind.CROP, parentFarm.farmObjImages);
                        }
                    }
                    else
                    {
                        effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
                    }
                }
            }
            // 破棄
            else if (parentFarm.actionNo == (int)ActionNo.REMOVE)
            {
                // Removal ends on the first update that sees it, with no frame check. The crop
                // image and the empty effect object are destroyed, and the field is reset to
                // tilled soil in the same way as a final harvest.
                effAnmF = 0f;
                UnityEngine.Object.Destroy(parentFarm.farmObjImages[fieldNo]);
                parentFarm.isActFinish[fieldNo] = true;

                parentFarm.farmColliders[fieldNo].SetActive(false);

                UnityEngine.Object.Destroy(parentFarm.farmActionEffects[fieldNo]);


                // テクスチャの変更
                if (AppFunc.Instance().getGameData().m_animationSetting.animationFlag == 1)
                {
                    parentFarm.farmFieldImages[fieldNo].GetComponent<SsSprite>().AnimFrame = 0;
                }

                AppGameData gameData = AppFunc.Instance().getGameData();
                if (AppFunc.Instance().getGameData().m_animationSetting.animationFlag == 1)
                {
                    parentFarm.farmFieldImages[fieldNo].GetComponent<SsSprite>().Animation = Resources.Load("Image/effect/ani/assets/field_anime_1_ssa") as SsAnimation;
                }
                else
                {
                    int noFieldStart = parentFarm.farmNoneAnimation.getEffectIdx("field_0");  // 耕された土
                    Rect[] rects = new Rect[1];

                    int[] idx = new int[1];
                    idx[0] = noFieldStart;

                    rects = CommonFunc.Instance().getGUI3DRectArray(parentFarm.farmNoneAnimation.rectUVsEffects, idx);

                    parentFarm.farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
                    parentFarm.farmFieldImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
                }
            }
            // 肥料
            else if (parentFarm.actionNo == (int)ActionNo.FERTILIZER)
            {
                // When the fertilizer effect ends, a lasting icon is placed in
                // farmActionEffectIcons. It is an SsSprite effect when animationFlag is 1, and
                // otherwise a FarmNoneAnimation built from the farm's effect images and UV rects.
                if (parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>())
                {
                    if (effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame)
                    {

                        AppGameData gameData = AppFunc.Instance().getGameData();

                        effAnmF = 0f;
                        parentFarm.isActFinish[fieldNo] = true;

                        parentFarm.farmColliders[fieldNo].SetActive(false);

                        UnityEngine.Object.Destroy(parentFarm.farmActionEffects[fieldNo]);

                        if (gameData.m_animationSetting.animationFlag == 1)
                        {
                            // The icon is created on the plot's collider object, like the action
                            // effect it replaces.
                            parentFarm.farmActionEffectIcons[fieldNo] = EffFarm.Instantiate("FarmEffect", "manure_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
                        }
                        else
                        {

                            parentFarm.farmActionEffectIcons[fieldNo] = FarmNoneAnimation.Instantiate("manure_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                    else
                    {
                        effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
                    }
                }
            }
            // 雑草除け
            else if (parentFarm.actionNo == (int)ActionNo.GUARD)
            {
                // The guard branch ends like the fertilizer branch, but places the guard icon.
                if (parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>())
                {
                    if (effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame)
                    {

                        AppGameData gameData = AppFunc.Instance().getGameData();

                        effAnmF = 0f;
                        parentFarm.isActFinish[fieldNo] = true;

                        parentFarm.farmColliders[fieldNo].SetActive(false);

                        UnityEngine.Object.Destroy(parentFarm.farmActionEffects[fieldNo]);

                        if (gameData.m_animationSetting.animationFlag == 1)
                        {
                            // The guard icon goes into farmActionEffectIcons. Its old status icon
                            // slot was cleared by Guard().
                            parentFarm.farmActionEffectIcons[fieldNo] = EffFarm.Instantiate("FarmEffect", "guard_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
                        }
                        else
                        {
                            parentFarm.farmActionEffectIcons[fieldNo] = FarmNoneAnimation.Instantiate("guard_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                    else
                    {
                        effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
                    }
                }
            }
            // ラン調
            else if (parentFarm.actionNo == (int)ActionNo.FIXRANK)
            {
                // The rank-adjustment branch ends like the other item branches, with the manure1
                // icon in either display mode.
                if (parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>())
                {
                    if (effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame)
                    {
                        AppGameData gameData = AppFunc.Instance().getGameData();

                        effAnmF = 0f;
                        parentFarm.isActFinish[fieldNo] = true;

                        parentFarm.farmColliders[fieldNo].SetActive(false);

                        UnityEngine.Object.Destroy(parentFarm.farmActionEffects[fieldNo]);

                        // animationFlag chooses between the animated icon and the static one, as
                        // in the two branches above.
                        if (gameData.m_animationSetting.animationFlag == 1)
                        {
                            parentFarm.farmActionEffectIcons[fieldNo] = EffFarm.Instantiate("FarmEffect", "manure1_icon_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
                        }
                        else
                        {
                            parentFarm.farmActionEffectIcons[fieldNo] = FarmNoneAnimation.Instantiate("manure1_icon", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, parentFarm.farmNoneAnimation.imagePathEffects, parentFarm.farmNoneAnimation.rectUVsEffects, parentFarm.farmNoneAnimation.baseMaterialEffects, 0.001f);
                        }
                    }
                    else
                    {
                        effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
                    }
                }
            }

        }
    }
}
