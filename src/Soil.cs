/*
 * Handles taps, swipes and menu buttons for one farm tile. A tap or swipe is routed by the farm's
 * current action class and action number. It can plow flat land, place the selected object, or
 * drop an object being moved; with no action in progress, a tap opens the tile's action menu. Each
 * action runs its checks in a fixed order and shows only the first failure. On success it changes
 * user data first, then the parentFarm arrays indexed by fieldNo, and increments the shared
 * actionCount. Plow hides the new field image behind a hoe effect, and Update reveals it when the
 * effect's frame counter wraps around.
 */
using UnityEngine;

/// <summary>
/// fieldNo indexes the parentFarm per-tile arrays (farmFieldImages, farmColliders,
/// farmActionEffects, isAction, isActFinish), while fieldId and baseFieldId are the keys passed to
/// user-data lookups; effAnmF holds the last seen frame of this tile's hoe effect.
/// </summary>
public class Soil : FarmCollider {
    /// <summary>
    /// Base info-bar text telling the player to tap or swipe land to plow it; both plow paths
    /// append the field count and per-field HP cost to it.
    /// </summary>
    private const string infoExplainPlowBase = "土地をタップ、またはスワイプで耕します。";

    /// <summary>
    /// Compared against parentFarm.actionNo only while inActionClass is SOIL; PLOW plows the tile
    /// and OBJE is accepted but does nothing in the tap and swipe handlers.
    /// </summary>
    public enum ActionNo
    {
        PLOW = 0,
        OBJE = 1,
    }

    public Soil() : base()
    {

    }
    /// <summary>
    /// Soilのクローンの作成
    /// </summary>
    /// <returns>new Soil</returns>
    public Soil clone()
    {
        // Copies only these six members into a new instance; anything else inherited from
        // FarmCollider keeps its default.
        return new Soil
        {
            parentFarm = this.parentFarm,
            fieldNo = this.fieldNo,
            fieldId = this.fieldId,
            baseFieldNo = this.baseFieldNo,
            baseFieldId = this.baseFieldId,
            effAnmF = this.effAnmF
        };
    }
    /// <summary>
    /// Soilのクローンの作成（自分）
    /// </summary>
    /// <param name="data">Soilデータ</param>
    public void clone(Soil data)
    {
        // Same six members as the returning overload, but overwritten in place on this instance.
        parentFarm = data.parentFarm;
        fieldNo = data.fieldNo;
        fieldId = data.fieldId;
        baseFieldNo = data.baseFieldNo;
        baseFieldId = data.baseFieldId;
        effAnmF = data.effAnmF;
    }

    public override void OnTapped()
    {
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        WeatherEnum WE = parentFarm.getWeatherEnum();

        // Set on every tap before dispatch, whichever branch runs afterwards.
        parentFarm.onceProcessFlag = true;

        CommonFunc.Instance().debugLog(fieldNo);
        CommonFunc.Instance().debugLog(fieldId);
        // ターゲット(畑)を設定して攻撃（タッチ時）
        if (parentFarm.inActionClass == MainFarmBase.FarmObjClass.SOIL)
        {
            // The ownership check runs first, then actionNo is read as this class's ActionNo; only
            // PLOW does work, using the weather read above for its AP cost.
            checkUserFarmActionSoil();
            switch ((ActionNo)parentFarm.actionNo)
            {
                case ActionNo.PLOW:
                    addActionPlow(WE);
                    break;
                case ActionNo.OBJE:
                    break;
            }
        }
        else if (parentFarm.inActionClass == MainFarmBase.FarmObjClass.OBJECT)
        {
            // On a friend's farm, or on a couple farm whose userData id is not the logged-in
            // user's, the tap stops here.
            if (!checkUserFarmActionSoilObject())
            {
                return;
            }

                // The same actionNo field is read as InstallObject.ActionNo in this mode: SETUP
                // places the selected object on this tile, MOVE drops the carried object here, and
                // any other value is ignored.
                switch ((InstallObject.ActionNo)parentFarm.actionNo)
                {

                    case InstallObject.ActionNo.SETUP:
                        addActionObjectSetup();
                        break;

                    case InstallObject.ActionNo.MOVE:
                        addActionObjectMoveEnd();
                        break;

                    default:
                        break;

                }
        }
        else if(parentFarm.inActionClass == MainFarmBase.FarmObjClass.NONE)
        {
            // With no action in progress, the tap opens this tile's menu; on farms the user may
            // not act on, it only re-shows the GUI.
            actionNormal();
        }

    }

    public override void OnSwiped()
    {
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        WeatherEnum WE = parentFarm.getWeatherEnum();

        // A swipe mirrors a tap for plowing, so dragging across tiles plows each one in turn;
        // object actions and the idle state do nothing on swipe.
        parentFarm.onceProcessFlag = true;

        // ステータスを渡して農場変化
        if (parentFarm.inActionClass == MainFarmBase.FarmObjClass.SOIL)
        {
            checkUserFarmActionSoil();
            switch ((ActionNo)parentFarm.actionNo)
            {
                case ActionNo.PLOW:
                    addActionPlow(WE);
                    break;
                case ActionNo.OBJE:
                    break;
            }
        }
        else if (parentFarm.inActionClass == MainFarmBase.FarmObjClass.OBJECT)
        {
            if (!checkUserFarmActionSoilObject())
            {
                return;
            }

                switch ((InstallObject.ActionNo)parentFarm.actionNo)
                {

                    case InstallObject.ActionNo.MOVE:
                        break;

                    default:
                        break;

                }

        }
        else
        {

        }

    }

    /// <summary>
    /// Returns false on a friend's farm and on a couple farm owned by someone else; returns true
    /// for every other farm type, including the user's own.
    /// </summary>
    public bool checkUserFarmActionSoil()
    {
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        if (gd.m_selectFarmType == FarmType.Friend)
        {
            return false;
        }
        else if (gd.m_selectFarmType == FarmType.Couple)
        {
            if (parentFarm.userData.id != ud.m_user.id)
            {
                return false;
            }

        }
        return true;
    }

    /// <summary>
    /// Applies exactly the same rules as checkUserFarmActionSoil, for the object branch.
    /// </summary>
    public bool checkUserFarmActionSoilObject()
    {
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        if (gd.m_selectFarmType == FarmType.Friend)
        {
            return false;
        }
        else if (gd.m_selectFarmType == FarmType.Couple)
        {
            if (parentFarm.userData.id != ud.m_user.id)
            {
                return false;
            }

        }
        return true;
    }

    public void actionNormal()
    {
        CommonFunc.Instance().debugLog("actionNormal");

        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        // A tap on a friend's farm or a partner's couple farm only restores the GUI and returns,
        // with no sound, cursor or menu.
        if (gd.m_selectFarmType == FarmType.Friend)
        {
            parentFarm.SetGUIActive(true);
            return;
        }
        else if (gd.m_selectFarmType == FarmType.Couple)
        {
            if (parentFarm.userData.id != ud.m_user.id)
            {
                parentFarm.SetGUIActive(true);
                return;
            }

        }

        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance().debugLog("playSE");

        CommonFunc.Instance().debugLog(baseFieldNo);

        //カーソルの表示
        parentFarm.cursor.SetActive(true);


        // The cursor sits at this tile's position, moved 20 units along z.
        parentFarm.cursor.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 20.0f);
        CommonFunc.Instance().debugLog("cursor");
        CommonFunc.Instance().debugLog(parentFarm.cursor);

        // タッチをできないように
        parentFarm.SetTouchEnable(false);
        CommonFunc.Instance().debugLog("cursor");

        // Darkens the screen behind the menu; OnPlowBtn, OnObjectYes and close hide it again.
        parentFarm.CurtainDefault3D.SetActive(true);
        CommonFunc.Instance().debugLog("画面暗転");
        CommonFunc.Instance().debugLog(parentFarm);
        CommonFunc.Instance().debugLog(this);
        NativeLog.instance().nativeLogOut("menu view before");
        // メニュー表示
        parentFarm.farmActionView.soilMenuUp(parentFarm, this);
        CommonFunc.Instance().debugLog("メニュー表示");
        NativeLog.instance().nativeLogOut("menu view after");

        // GUI消す
        parentFarm.SetGUIActive(false);
        CommonFunc.Instance().debugLog("ほかのGUI非表示");
        parentFarm.shortMenu.shortMenuActive(false);
        CommonFunc.Instance().debugLog("shortMenu");
        //マスレベルアップの演出やめ
        CommonFunc.Instance().troutLevelUpAnimationClear(parentFarm);
        CommonFunc.Instance().debugLog("マスレベルアップル演出キャンセル");

        // Snapshots the farm data and the current AP before an action chain begins, so the chain
        // starts from a recorded state.
        parentFarm.createFarmDataClones();
        CommonFunc.Instance().debugLog("一時農園データ");

        parentFarm.tempApStart();
        CommonFunc.Instance().debugLog("アクション開始時の体力保存");

        // Every successful plow, setup or move adds one to this counter, and each add* method
        // refuses to act once it reaches 100.
        parentFarm.actionCount = 0;
        CommonFunc.Instance().debugLog("連続アクション数を初期化");

    }

    public void addActionPlow(WeatherEnum weather)
    {



        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        // A tile already plowed in this chain ignores further taps and swipes; Plow sets this
        // flag.
        if (parentFarm.isAction[fieldNo] == true)
        {
            return;
        }


        // Refreshes hpParPlow, which both the AP check and the AP deduction below take as their
        // last argument.
        parentFarm.calcFarmHpParcent();

        // The checks run in this order: AP, field limit, tile is Flat, chain length under 100.
        // Only the first failure is shown; the AP failure goes to the info bar and the others go
        // to the mini message window.
        if (ud.checkApAction(AppDefine.FARM_FIELD_FROM_FLAT_AP, weather, ud.m_user.id, gd.m_selectUserId, parentFarm.hpParPlow) == false)
        {
            parentFarm.infoBar.changeColor(Color.red);
            parentFarm.infoBar.ChangeExplain("耕すために必要なHPがありません");

        }
        else if (ud.checkFarmFieldOver() == false)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上畑を増やすことはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else if (ud.checkFieldState(fieldId, FieldEnum.Flat) == false)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("畑にできる土地ではありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else if (parentFarm.actionCount >= 100)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else
        {
            // Deducts the AP for real; if this fails, the method returns before the field state or
            // any image changes.
            if (ud.setSubAP(AppDefine.FARM_FIELD_FROM_FLAT_AP, weather, ud.m_user.id, gd.m_selectUserId, parentFarm.hpParPlow) == false)
            {
                parentFarm.infoBar.changeColor(Color.red);
                parentFarm.infoBar.ChangeExplain("耕すために必要なHPがありません");
                return;
            }

            // Moves the user-data field from Flat to Arable; on failure it returns before Plow, so
            // no field image is created.
            if (ud.setFarmFieldState(fieldId, FieldEnum.Flat, FieldEnum.Arable) == false)
            {
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("畑にできる土地では有りません");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise();
                return;
            }

            // Plays the sound, builds the field image and effect, and marks the tile as acted on.
            Plow();

           

                               
                // With 3 fields of a 10 maximum and a cost of 5, the appended text reads a
                // newline, then the field count (3/10), then per-field HP -5.
                string hosoku = "\n畑の数(" + ud.getFarmFieldNum() + "/" + ud.m_user.farmMax + ")";
                hosoku += "畑1つにつき HP -" + ud.getApCost(AppDefine.FARM_FIELD_FROM_FLAT_AP, weather, ud.m_user.id, parentFarm.userData.id, parentFarm.hpParPlow);
                // 添え書き
                string hosoku2 = string.Empty;

                parentFarm.infoBar.ChangeExplain(infoExplainPlowBase + hosoku + hosoku2);
            
        }
    }

    public void addActionObjectSetup()
    {
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        UserPutObject objData = ud.getPutObjectFieldId(baseFieldId);

        // Setup is refused, in this order, if the tile is not Flat, already holds an object at
        // baseFieldId, or the selected object is not owned. It is also refused if an earlier
        // object is still unplaced, or if the chain has reached 100 actions.
        bool objFlag = false;

        // Any of the three error markers differing from -1 means an object from an earlier step is
        // still unplaced.
        if (parentFarm.errorObjectId != -1 || parentFarm.errorFieldId != -1 || parentFarm.errorFieldNo != -1)
        {
            objFlag = true;
        }
        

        // オブジェを置ける土地ではない
        if (ud.checkFieldState(fieldId, FieldEnum.Flat) == false)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェが置ける土地ではありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else if (ud.checkFieldObject(baseFieldId) == true)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("すでにオブジェが置いてあります");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        // オブジェを所有してない
        else if (ud.checkObjectNum(parentFarm.selectObjectId) == false)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("所持していません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);

        }
        else if (objFlag == true)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("設置できていないオブジェクトが存在します");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
        }
        else if (parentFarm.actionCount >= 100)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else
        {
            // Removes one of the selected object from m_haveObject before placing it; if that
            // fails, nothing is placed.
            if (ud.setSubObject(parentFarm.selectObjectId, 1, ud.m_haveObject) == false)
            {
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("所持していません");
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
                return;
            }

            objectSetup();

            // The count is read after the subtraction; owning 4 before the setup shows 3.
            AppObject sd = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectObjectId);
            UserHaveObject ho = ud.getHaveObject(parentFarm.selectObjectId);
            string hosoku = "\n" + sd.name + "の数(" + ho.num + ")";
            // 添え書き
            string hosoku2 = string.Empty;

            parentFarm.infoBar.ChangeExplain("平地をタップするとオブジェを設置。" + hosoku + hosoku2);
        }
    }

    public void addActionObjectMoveEnd()
    {
        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        // Either base marker at -1 means no object has been picked up to move, so the tap is
        // ignored.
        if (parentFarm.baseObjFieldId == -1 || parentFarm.baseObjFieldNo == -1)
        {
            return;
        }

        // Checks in order: the tile is Flat; the tile is empty, or is the object's own current
        // tile, so dropping it back in place is allowed; the object at the base tile belongs to
        // the user; the chain is under 100 actions.
        UserPutObject objData = ud.getPutObjectFieldId(baseFieldId);

        // オブジェを置ける土地ではない
        if (ud.checkFieldState(fieldId, FieldEnum.Flat) == false)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェが置ける土地ではありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else if (ud.checkFieldObject(baseFieldId) == true && baseFieldId != parentFarm.baseObjFieldId)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("すでにオブジェが置いてあります");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        // オブジェが使用者の物ではない
        else if (ud.getPutObjectFieldId(parentFarm.baseObjFieldId).ownerId != ud.m_user.id)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の所有物ではありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else if (parentFarm.actionCount >= 100)
        {
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上連続して行動することはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else
        {
            // Moves the object and makes this tile its new base position.
            objectMoveEnd();

            // The shown name and count come from selectActionObjectId, the object being moved, not
            // from selectObjectId.
            AppObject sd = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectActionObjectId);
            UserHaveObject ho = ud.getHaveObject(parentFarm.selectActionObjectId);
            string hosoku = "\n" + sd.name + "の数(" + ho.num + ")";
            // 添え書き
            string hosoku2 = string.Empty;

            parentFarm.infoBar.ChangeExplain("平地をタップでオブジェを移動。別のオブジェをタップで切替が可能" + hosoku + hosoku2);

        }
    }

    // コールバック

    public void Plow()
    {

        // Does nothing when the tile already has a field image, so a second call for the same tile
        // creates nothing.
        if (parentFarm.farmFieldImages[fieldNo] == null)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("plow");

            AppGameData gd = AppFunc.Instance().getGameData();
            AppUserData ud = AppFunc.Instance().getUserData();

            UserField field = new UserField();

            // plowできるのはFlat状態の土地のみなのでIdのみ参照する
            foreach (UserField uf in ud.m_field)
            {
                // Linear search of the user's fields for the first entry whose fieldId matches
                // this tile.
                if (fieldId != uf.fieldId)
                {
                    continue;
                }
                field = uf;
                break;
            }

            // Changes the state on the field object found in the search, which is then passed to
            // the new image.
            field.setState(FieldEnum.Arable);

            // Creates the field image for this tile and stores it in the farm's per-tile array,
            // then parents it under parentField.
            parentFarm.farmFieldImages[fieldNo] = FarmObjectImage.Instantiate(fieldNo, field, parentFarm.offsetX, parentFarm.offsetY, parentFarm, parentFarm.farmFieldImages, FarmType.Own);
            parentFarm.farmFieldImages[fieldNo].transform.parent = parentFarm.parentField.transform;

            // When animationFlag is 1, the field sprite is set to play once at speed 0 from frame
            // 0, which holds it on its first frame.
            if (gd.m_animationSetting.animationFlag == 1)
            {
                SsSprite img = parentFarm.farmFieldImages[fieldNo].GetComponent<SsSprite>();
                img.PlayCount = 1;
                img.Speed = 0.0f;
                img._animeFrame = 0;
            }

            // The image stays hidden until Update sees the hoe effect finish.
            parentFarm.farmFieldImages[fieldNo].SetActive(false);

            // Disabling the mesh collider stops this tile from taking more input while the effect
            // plays.
            parentFarm.farmColliders[fieldNo].GetComponent<MeshCollider>().enabled = false;
            parentFarm.calcFarmObjectSort();

            // The hoe effect is attached to the tile's collider object; effAnmF is reset so Update
            // starts tracking frames from 0.
            parentFarm.farmActionEffects[fieldNo] = EffFarm.Instantiate("FarmEffect", "hoe_anime_1_ssa", "EffFarm", parentFarm.farmColliders[fieldNo].gameObject, parentFarm, false, false);
            effAnmF = 0;

            //行動フラグ
            parentFarm.isAction[fieldNo] = true;           

            // Counts toward the 100-action chain limit.
            parentFarm.actionCount++;
        }

    }

    public void OnPlowBtn(GUI3DTextureBase gui)
    {
        WeatherEnum WE = parentFarm.getWeatherEnum();

        AppGameData gd = AppFunc.Instance().getGameData();
        AppUserData ud = AppFunc.Instance().getUserData();

        // HP全快復アイテムで値調整
        parentFarm.calcFarmHpParcent();

        // userの体力が足りない
        if (ud.checkApAction(AppDefine.FARM_FIELD_FROM_FLAT_AP, WE, ud.m_user.id, gd.m_selectUserId, parentFarm.hpParPlow) == false)
        {
            // On low HP the menu is fully closed, the GUI hidden again after close re-enabled it,
            // and the AP recovery window offered.
            SingletonAudio<SoundPlayer>.instance.playSE("error");

            // メニュー消す
            close();

            // GUI消す
            parentFarm.SetGUIActive(false);

            AppManager.GetAppManager().miniMesWnd.ChangeExplain("HPが足りません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
            parentFarm.shortMenu.setApRecoverWindow();
        }
        else if (ud.checkFarmFieldOver() == false)
        {
            // The field-limit and tile-state failures leave the menu open, so the player can
            // choose another action.
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("これ以上畑を増やすことはできません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else if (ud.checkFieldState(fieldId, FieldEnum.Flat) == false)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("畑にできる土地ではありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else
        {
            // On success, the farm enters SOIL/PLOW mode. Later taps and swipes then reach
            // addActionPlow through OnTapped and OnSwiped.
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            // 行動する勢力とタイプを決定
            parentFarm.farmActionStart(MainFarmBase.FarmObjClass.SOIL, (int)ActionNo.PLOW);

            // Clears any object action kind, since plowing has none.
            parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.None;

            // ボタンの画像戻す
            gui.ChangeTexture(0);

            // 選択画像
            parentFarm.SetActionNo((int)ActionNo.PLOW);

            // Removes the menu's darkening and hides the cursor, so the player sees the field
            // while plowing.
            parentFarm.CurtainDefault3D.SetActive(false);

            parentFarm.SetIsAction(MainFarmBase.FarmObjClass.SOIL);
            parentFarm.cursor.SetActive(false);

            // The info bar turns white and shows the same plow text that addActionPlow refreshes
            // after each plow.
            MenuDown();
            parentFarm.infoBar.changeColor(Color.white);
            parentFarm.infoBar.Rise();
            string hosoku = "\n畑の数(" + ud.getFarmFieldNum() + "/" + ud.m_user.farmMax + ")";
            hosoku += " 畑1つにつきHP -" + ud.getApCost(AppDefine.FARM_FIELD_FROM_FLAT_AP, WE, ud.m_user.id, parentFarm.userData.id, parentFarm.hpParPlow);
            // 添え書き
            string hosoku2 = string.Empty;

            parentFarm.infoBar.ChangeExplain(infoExplainPlowBase + hosoku + hosoku2);
            // Restores the touch input that actionNormal turned off when the menu opened.
            parentFarm.SetTouchEnable(true);
        }
    }

    public void OnObjectBtn(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        // ボタンの画像戻す
        gui.ChangeTexture(0);

        MenuDown();
        // Touch stays disabled while the object list is open; close turns it back on.
        parentFarm.SetTouchEnable(false);

        parentFarm.cursor.SetActive(false);

        // The loading indicator shown here is hidden by close or OnBackObjBtn.
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        parentFarm.actMenuObj.setActive(true);
        // The list is limited to 1x1 objects and is given this tile's fieldNo and fieldId.
        parentFarm.actMenuObj.setInfo(ObjectCategoryEnum.Size1_1, fieldNo, fieldId);
        parentFarm.actMenuObj.setList();
        parentFarm.actMenuObj.Rise();

        // The list's end button uses the list's own press handlers, but its release runs
        // OnBackBtn, which closes the whole tile menu.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        func.onDown = parentFarm.actMenuObj.OnBtnDown;
        func.onExit = parentFarm.actMenuObj.OnBtnExit;
        func.onUp = parentFarm.actMenuObj.OnBtnUp;
        func.onUpAsButton = OnBackBtn;	// BackBtn

        parentFarm.actMenuObj.ChangeEndBtnFunc(func);
    }

    public void OnObjectYes(GUI3DTextureBase gui)
    {
        AppUserData ud = AppFunc.Instance().getUserData();

        // Checks in order: the object is owned, the tile is Flat, the player has the skill the
        // object needs, and no object sits at fieldId. Each failure plays the error sound.
        if (ud.checkObjectNum(parentFarm.selectObjectId) == false)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェがありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
        }
        else if (ud.checkFieldState(fieldId, FieldEnum.Flat) == false)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェが置ける土地ではありません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
        }
        else if (ud.checkObjectActionNeedInte(parentFarm.selectObjectId) == false)        //所持スキルチェック
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("オブジェスキルが足りません");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(3.01f);
        }
        else if (ud.checkFieldObject(fieldId) == true)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("すでにオブジェが置いてあります");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise();
        }
        else
        {
            // Sets the class to OBJECT below, so later taps are routed through
            // InstallObject.ActionNo rather than the OBJE case of this class.
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            // 行動する勢力とタイプを決定
            parentFarm.farmActionStart(MainFarmBase.FarmObjClass.SOIL, (int)ActionNo.OBJE);

            parentFarm.objectActionKind = MainFarmBase.FarmObjectActionKind.Setup;

            // 選択画像
            parentFarm.SetActionNo(20);

            parentFarm.SetIsAction(MainFarmBase.FarmObjClass.OBJECT);
            parentFarm.CurtainDefault3D.SetActive(false);

            // Hides the object list and detail window and shows the object-action menu. The player
            // then taps tiles to place the object through addActionObjectSetup.
            parentFarm.actMenuObj.Hide();
            parentFarm.detailWnd.Hide();

            parentFarm.SetTouchEnable(true);

            parentFarm.infoBar.changeColor(Color.white);
            parentFarm.infoBar.Rise();

            parentFarm.farmActionView.soilObjectActionMenuUp(parentFarm, this);
            parentFarm.SetGUIActive(false);
            parentFarm.farmActionView.setSelectObjectActionBtn(parentFarm);

            // Shows the selected object's name and current owned count under the placement hint.
            AppObject sd = AppFunc.Instance().getGameData().getObjectData(parentFarm.selectObjectId);
            UserHaveObject ho = ud.getHaveObject(parentFarm.selectObjectId);
            string hosoku = "\n" + sd.name + "の数(" + ho.num + ")";
            // 添え書き
            string hosoku2 = string.Empty;

            parentFarm.infoBar.ChangeExplain("平地をタップするとオブジェを設置。" + hosoku + hosoku2);
        }
    }

    public void objectSetup()
    {

        SingletonAudio<SoundPlayer>.instance.playSE("object");

        // Places the selected object on this tile through the farm's object-action helper.
        parentFarm.farmObjectAction.calcObjectSetup(parentFarm, fieldNo, fieldId, parentFarm.selectObjectId);

        // Records this tile as the object's base position; addActionObjectMoveEnd reads these
        // markers and needs them to be set.
        parentFarm.baseObjFieldId = fieldId;
        parentFarm.baseObjFieldNo = fieldNo;

        parentFarm.cursor.SetActive(true);
        parentFarm.cursor.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 20.0f);

        // Counts toward the 100-action chain limit.
        parentFarm.actionCount++;
    }
    public void objectMoveEnd()
    {
        SingletonAudio<SoundPlayer>.instance.playSE("object");

        // Moves the object from the stored base tile to this tile.
        parentFarm.farmObjectAction.calcObjectMove(parentFarm, parentFarm.baseObjFieldId, parentFarm.baseObjFieldNo, fieldId, fieldNo);

        // Updates the base position so the next move starts from here, and mirrors it into the
        // temp markers.
        parentFarm.baseObjFieldId = fieldId;
        parentFarm.baseObjFieldNo = fieldNo;

        parentFarm.tempObjFieldNo = fieldNo;
        parentFarm.tempObjFieldId = fieldId;

        parentFarm.cursor.SetActive(true);
        parentFarm.cursor.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 20.0f);
        // Counts toward the 100-action chain limit.
        parentFarm.actionCount++;
    }

    public void OnBackBtn(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");

        // ボタンの画像戻す
        gui.ChangeTexture(0);

        // Shares close with the low-HP path of OnPlowBtn.
        close();
    }

    private void close()
    {
        // Undoes everything actionNormal set up: short menu, cursor, object grid, action menu,
        // GUI, touch and curtain.
        parentFarm.shortMenu.shortMenuActive(true);
        parentFarm.cursor.SetActive(false);
        parentFarm.clearObjectGrid();
        MenuDown();
        parentFarm.SetGUIActive(true);
        // タッチを出来るように
        parentFarm.SetTouchEnable(true);

        // Returning to NONE makes the next tap open the menu again through actionNormal.
        parentFarm.SetIsAction(MainFarmBase.FarmObjClass.NONE);

        parentFarm.CurtainDefault3D.SetActive(false);

        AppManager.GetAppManager().miniMesWnd.Hide();
        parentFarm.actMenuObj.Hide();
        // Hides the indicator that OnObjectBtn showed.
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

    }


    /// <summary>
    /// 戻るボタン（オブジェクト）
    /// </summary>
    /// <param name="gui">GUI</param>
    public void OnBackObjBtn(GUI3DTextureBase gui)
    {
        // Restores the same GUI state as close, but does not clear the object grid or reset the
        // action class.
        SingletonAudio<SoundPlayer>.instance.playSE("back");

        parentFarm.shortMenu.shortMenuActive(true);

        // ボタンの画像戻す
        gui.ChangeTexture(0);

        parentFarm.cursor.SetActive(false);
        MenuDown();
        parentFarm.SetGUIActive(true);
        // タッチを出来るように
        parentFarm.SetTouchEnable(true);

        parentFarm.CurtainDefault3D.SetActive(false);

        AppManager.GetAppManager().miniMesWnd.Hide();
        parentFarm.actMenuObj.Hide();

        AppUserData ud = AppFunc.Instance().getUserData();
        // Removes the last entry of the user's placed-object list; on an empty list RemoveAt with
        // index -1 throws.
        ud.m_putObject.RemoveAt(ud.m_putObject.Count - 1);

        // Restores the farm's scene to its base value.
        parentFarm.scene = parentFarm.baseScene;
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
    }

    // 汎用

    public void OnDown(GUI3DTextureBase gui)
    {
        // マウスダウン時
        gui.ChangeTexture(1); // ボタンの画像変えんで
    }

    /// <summary>
    /// Texture 1 is the pressed image and 0 the normal one; releasing inside or outside the button
    /// both restore 0.
    /// </summary>
    public void OnUp(GUI3DTextureBase gui)
    {
        // マウスアップ時
        gui.ChangeTexture(0); // ボタンの画像戻す
    }

    public void OnExit(GUI3DTextureBase gui)
    {
        // マウスが範囲外で Up された時
        gui.ChangeTexture(0); // ボタンの画像戻す
    }

    /// <summary>
    /// Closes the tile's action menu in farmActionView.
    /// </summary>
    private void MenuDown()
    {
        //コマンド格納
        parentFarm.farmActionView.close(parentFarm);
    }
    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        //行動エフェクトがちゃんと前の画面に消えるように
        if (parentFarm.farmFieldImages[fieldNo] != null)
        {
            // An effect exists for this tile only between Plow creating it and this method
            // destroying it.
            if (parentFarm.farmActionEffects[fieldNo] != null)
            {
                if (parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>())
                {
                    // A frame lower than the last one seen means the effect looped. For example, a
                    // last frame of 11 and a current frame of 0 triggers this branch. The branch
                    // shows the field image, marks the tile finished, deactivates its collider
                    // object and destroys the effect.
                    if (effAnmF > parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame)
                    {
                        effAnmF = 0;
                        parentFarm.farmFieldImages[fieldNo].SetActive(true);
                        parentFarm.isActFinish[fieldNo] = true;
                        parentFarm.farmColliders[fieldNo].SetActive(false);
                        Destroy(parentFarm.farmActionEffects[fieldNo]);
                    }
                    else
                    {
                        // Otherwise the current frame is stored, so the next Update can detect the
                        // wrap.
                        effAnmF = parentFarm.farmActionEffects[fieldNo].GetComponent<SsSprite>()._animeFrame;
                    }
                }
            }
        }
    }
}
