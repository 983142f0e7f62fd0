/*
 * Talks to the server for the farm screen: it asks for the farm and possessions data and handles
 * the replies to each farm action. The replies are stored in the user and game data from AppFunc
 * and in the owning MainFarmBase. A farm load goes from getServerFarmData to getRequestMyPage.
 * Each action callback goes through getRequestAction for errors, then setActionData (setUser,
 * setFarm, setShow), then nextScene. nextScene decides whether the level-up and marriage shows run
 * before the next scene. setFarm ends by rebuilding the farm through parentBase.setData, so every
 * value that data depends on is stored before it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//
// 農園のサーバ通信（農園の読込と各アクションのレスポンス）
//

public class FarmServer : MonoBehaviour
{
    /// <summary>
    /// Only Instantiate sets this (private setter). Every handler below writes into this
    /// MainFarmBase, so the component has to be created through Instantiate.
    /// </summary>
    public MainFarmBase parentBase { get; private set; }

    // インスタンス生成
    public static FarmServer Instantiate(MainFarmBase parent)
    {
        GameObject obj = new GameObject("FarmServer");
        // Parenting under parent.GUI makes Unity destroy this object together with that GUI
        // hierarchy.
        obj.transform.parent = parent.GUI.transform;
        obj.AddComponent<FarmServer>();
        obj.GetComponent<FarmServer>().parentBase = parent;
        return obj.GetComponent<FarmServer>();
    }

    // 他の農園（友達・夫婦）のデータを要求
    public void getServerFarmData()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        Hashtable param = new Hashtable();
        // "cp" is "1" only for the couple farm; the own farm and friends' farms both send "0".
        param.Add("cp", gameData.m_selectFarmType != FarmType.Couple ? "0" : "1");
        // A selected user id of 0 means no one is selected, and then "ouid" is left out of the
        // request.
        if (gameData.m_selectUserId != 0)
        {
            param.Add("ouid", gameData.m_selectUserId.ToString());
        }
        // The reply is handled by getRequestMyPage.
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.get_farm", param, getRequestMyPage, false);
    }

    // 持ち物（作物 1・オブジェ 2・支援アイテム 8）を要求
    public void getServerPossData()
    {
        Hashtable param = new Hashtable();
        // 11 is the sum 1 + 2 + 8 of the three kinds named in the comment above.
        param.Add("id", "11");
        // The reply is handled by getRequestPossData, which updates possessions only and does not
        // rebuild the farm.
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.get_item", param, getRequestPossData, false);
    }

    // 農園データのレスポンス（自分の農園も他の農園も）
    public void getRequestMyPage(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestMyPage");
        // If the request state check fails, the handler stops without parsing anything.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            return;
        }
        // Any non-zero code goes to loadError. Code 1 gets its own message; every other code gets
        // the generic one.
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code != 0)
        {
            // 1: 夫婦農園がない
            loadError(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1 ? "夫婦農園がありません" : "農園情報取得エラーが発生しました");
            return;
        }
        CommonFunc.Instance().debugLog("RequestMyPage ok");
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        // The reply is parsed only after both checks pass. The cast needs the top level of
        // result.text to be a JSON object.
        IDictionary json = (IDictionary)MiniJSON.Json.Deserialize(result.text);

        // setUser runs before the lines below read userData.m_user.
        setUser(json);
        // 自分の着ているアバター（倉庫は装備中を売らない）
        if (json.Contains("avatar") && json["avatar"] != null)
        {
            userData.setWearAvatar((IDictionary)json["avatar"]);
        }
        // 自分の農園は自分のIDを選択中に
        if (gameData.m_selectFarmType == FarmType.Own)
        {
            // On the own farm the selection becomes the player's own id, so ownerId below equals
            // that id.
            gameData.setSelectUserId(userData.m_user.id);
        }

        // 農園の持ち主
        int ownerId = gameData.m_selectUserId != 0 ? gameData.m_selectUserId : userData.m_user.id;
        // ownerId is the selected user id, or the player's own id when the selection is 0. For
        // example, viewing friend 42 gives 42.
        parentBase.userData.setId(ownerId);
        // The list is cleared before it is refilled, so it stays empty when "owners" is missing.
        parentBase.farmOwnerList.Clear();
        if (json.Contains("owners") && json["owners"] != null)
        {
            IList owners = (IList)json["owners"];
            gameData.setFarmOwner(ref parentBase.farmOwnerList, owners);
            // All owners go into farmOwnerList, but only the entry whose user_id equals ownerId is
            // passed to setFarmOwnerUser. Entries without a user_id are skipped.
            foreach (IDictionary owner in owners)
            {
                if (owner["user_id"] != null && int.Parse(owner["user_id"].ToString()) == ownerId)
                {
                    userData.setFarmOwnerUser(owner, parentBase.userData);
                }
            }
        }
        // 持ち主の能力・配偶者（自分なら自分のステータス）
        string ownerKey = ownerId == userData.m_user.id ? "user" : "owner";
        // The key is "user" on the player's own farm and "owner" on anyone else's. For example,
        // ownerId 42 with own id 7 reads "owner".
        if (json.Contains(ownerKey) && json[ownerKey] != null)
        {
            userData.setFarmUser((IDictionary)json[ownerKey], parentBase.userData);
            userData.setCoupleStatus((IDictionary)json[ownerKey], parentBase.userData);
        }
        // isFriend is true only when the key is present, non-null and parses as a boolean true.
        // Text that is not "true" or "false" makes bool.Parse throw.
        parentBase.isFriend = json.Contains("is_friend") && json["is_friend"] != null && bool.Parse(json["is_friend"].ToString());
        // isSpouse is never true on the player's own farm. It is true only when the owner is the
        // player's partner.
        parentBase.isSpouse = ownerId != userData.m_user.id && ownerId == userData.m_user.partnerUserId;

        // 夫婦
        if (json.Contains("couple") && json["couple"] != null)
        {
            IDictionary couple = (IDictionary)json["couple"];
            // m_farmCouple is updated whenever "couple" is present. farmOwnerCouple is updated
            // only while the couple farm is selected.
            userData.setFarmCouple(ref userData.m_farmCouple, couple, userData.m_user);
            if (gameData.m_selectFarmType == FarmType.Couple)
            {
                userData.setFarmOwnerCouple(ref parentBase.farmOwnerCouple, couple);
            }
        }
        // Divorce info is cleared first, so it stays empty when the reply has no "divorce".
        userData.m_divorce.clear();
        if (json.Contains("divorce") && json["divorce"] != null)
        {
            userData.setDivorceInfo(ref userData.m_divorce, (IDictionary)json["divorce"]);
        }
        if (json.Contains("present") && json["present"] != null)
        {
            userData.setPresentStatus((IDictionary)json["present"]);
        }

        // setFarm runs after the owner, couple and divorce data are stored. It ends by rebuilding
        // the farm.
        setFarm(json);
        if (json.Contains("farm_level_price") && json["farm_level_price"] != null)
        {
            parentBase.farmFieldLevelPrice = int.Parse(json["farm_level_price"].ToString());
        }

        // 天気と天気予報
        gameData.m_farmWeatherKind = WeatherEnum.Sunny;
        // Without a "weather" key the farm weather stays Sunny. The number is cast straight to
        // WeatherEnum.
        if (json.Contains("weather") && json["weather"] != null)
        {
            gameData.m_farmWeatherKind = (WeatherEnum)int.Parse(json["weather"].ToString());
        }
        // This default date is used when the reply has no "today".
        string today = "1970-01-01";
        if (json.Contains("today") && json["today"] != null)
        {
            today = json["today"].ToString();
        }
        // Each load resets the weather change flag and the forecast list.
        parentBase.weatherChangeFlag = false;
        parentBase.weatherInfoList.Clear();
        if (json.Contains("weather_list") && json["weather_list"] != null)
        {
            foreach (object weather in (IList)json["weather_list"])
            {
                WeatherForecastInfo info = new WeatherForecastInfo();
                // Every forecast entry gets the same date, today. Only the order of weather_list
                // tells the days apart.
                info.date = today;
                info.forecast = (WeatherEnum)int.Parse(weather.ToString());
                parentBase.weatherInfoList.Add(info);
            }
        }

        // ポップアップ（CheckFarmPopup）用
        parentBase.loginBonusList.Clear();
        // The login bonus list is emptied on every load and refilled only when "login_bonus" is
        // present.
        if (json.Contains("login_bonus") && json["login_bonus"] != null)
        {
            gameData.setLoginBonusInfo(ref parentBase.loginBonusList, (IList)json["login_bonus"]);
        }
        // Unlike the lists around it, typhoonInfo is written only when the key is present and is
        // not reset beforehand.
        if (json.Contains("typhoon") && json["typhoon"] != null)
        {
            gameData.setTyphoonInfo(ref parentBase.typhoonInfo, (IDictionary)json["typhoon"]);
        }
        // noticeId stays -1 when the reply carries no notice.
        parentBase.noticeId = -1;
        if (json.Contains("notice_id") && json["notice_id"] != null)
        {
            parentBase.noticeId = int.Parse(json["notice_id"].ToString());
        }
        parentBase.noticeYet = 0;
        if (json.Contains("notice_yet") && json["notice_yet"] != null)
        {
            parentBase.noticeYet = int.Parse(json["notice_yet"].ToString());
        }
        // An id of -1 marks that the reply carried no quest.
        parentBase.questInfo.id = -1;
        if (json.Contains("quest") && json["quest"] != null)
        {
            gameData.setQuestInfo(ref parentBase.questInfo, (IDictionary)json["quest"]);
        }
        parentBase.machicomList.Clear();
        if (json.Contains("machicom") && json["machicom"] != null)
        {
            foreach (IDictionary machicom in (IList)json["machicom"])
            {
                MachicomInfo info = new MachicomInfo();
                // Each machicom entry must carry both kind and status. A null in either makes
                // ToString throw.
                info.kind = (MachicomKind)int.Parse(machicom["kind"].ToString());
                info.status = int.Parse(machicom["status"].ToString());
                parentBase.machicomList.Add(info);
            }
        }
        parentBase.telopList.Clear();
        // telopIndex goes back to 0, so the telops are shown from the first one again.
        parentBase.telopIndex = 0;
        if (json.Contains("telop") && json["telop"] != null)
        {
            gameData.setTelopInfo(ref parentBase.telopList, (IList)json["telop"]);
        }
        if (json.Contains("task") && json["task"] != null)
        {
            // The tutorial list is rebuilt only when "task" is present. Tuto_None always comes
            // first, so server tasks start at index 1. For example, [3,5] becomes [Tuto_None, 3,
            // 5].
            gameData.m_tutoKinds.Clear();
            gameData.m_tutoKinds.Add(TutorialKind.Tuto_None);
            foreach (object task in (IList)json["task"])
            {
                gameData.m_tutoKinds.Add((TutorialKind)int.Parse(task.ToString()));
            }
        }

        // バッジ（FarmUpGUI）用
        if (json.Contains("shop_new") && json["shop_new"] != null)
        {
            // shopNewProduct keeps its old value when the reply has no "shop_new".
            parentBase.shopNewProduct = json["shop_new"].ToString();
        }
        parentBase.friendProposalNum = 0;
        if (json.Contains("proposal_num") && json["proposal_num"] != null)
        {
            parentBase.friendProposalNum = int.Parse(json["proposal_num"].ToString());
        }
        // The index stays -1 when there is no wedding or it has no couple_idx.
        parentBase.friendWeddingIdx = -1;
        if (json.Contains("wedding") && json["wedding"] != null)
        {
            IDictionary wedding = (IDictionary)json["wedding"];
            if (wedding.Contains("couple_idx") && wedding["couple_idx"] != null)
            {
                parentBase.friendWeddingIdx = int.Parse(wedding["couple_idx"].ToString());
            }
        }

        // setShow prepares the show objects here; its true/false result is not used on the load
        // path.
        setShow(json);
    }

    // 持ち物のレスポンス
    public void getRequestPossData(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestPossData");
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            return;
        }
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code != 0)
        {
            loadError("所持アイテム取得エラーが発生しました");
            return;
        }
        CommonFunc.Instance().debugLog("RequestPossData ok");
        IDictionary json = (IDictionary)MiniJSON.Json.Deserialize(result.text);
        if (json.Contains("user") && json["user"] != null)
        {
            // The warehouse is taken from the "user" block before the possessions lists are
            // replaced.
            AppFunc.Instance().getUserData().setUserWarehouse((IDictionary)json["user"]);
        }
        setPossData(json);
    }

    // 耕す
    public void getRequestPlowSoil(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestPlowSoil");
        // getRequestAction returns null on any failure and has already shown the error. Only a
        // successful reply goes on to setActionData, and then to Update, or to ShowInit when there
        // is something to show.
        IDictionary json = getRequestAction(result, "畑にできる土地ではありません", null);
        if (json != null)
        {
            parentBase.scene = nextScene(setActionData(json), MainFarmBase.Scene.Update);
        }
    }

    // タネまき
    public void getRequestPlantField(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestPlantField");
        // The second text is shown for server code 3, here when there is no seed.
        IDictionary json = getRequestAction(result, "タネが植えられる土地ではありません", "タネがありません");
        if (json != null)
        {
            parentBase.scene = nextScene(setActionData(json), MainFarmBase.Scene.Update);
        }
    }

    // 平地に戻す
    public void getRequestTreadField(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestTreadField");
        IDictionary json = getRequestAction(result, "平地に戻せる土地では有りません", null);
        if (json != null)
        {
            parentBase.scene = nextScene(setActionData(json), MainFarmBase.Scene.Update);
        }
    }

    // 水やり
    public void getRequestWaterCrop(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestWaterCrop");
        IDictionary json = getRequestAction(result, "作物がありません", null);
        if (json != null)
        {
            parentBase.scene = nextScene(setActionData(json), MainFarmBase.Scene.Update);
        }
    }

    // 虫取り
    public void getRequestRidCrop(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestRidCrop");
        IDictionary json = getRequestAction(result, "虫は付いていません", null);
        if (json != null)
        {
            parentBase.scene = nextScene(setActionData(json), MainFarmBase.Scene.Update);
        }
    }

    // 鳥払い（鳥の被害結果を開く）
    public void getRequestBirdCrop(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestBirdCrop");
        IDictionary json = getRequestAction(result, "鳥は付いていません", null);
        if (json == null)
        {
            return;
        }
        // show is computed before the bird list is built, and the close handler below uses it.
        bool show = setActionData(json);
        // The list is cleared each time, so an earlier reply's birds never show.
        parentBase.cropBirdInfoList.Clear();
        if (json.Contains("bird") && json["bird"] != null)
        {
            foreach (IDictionary bird in (IList)json["bird"])
            {
                CropBirdInfo info = new CropBirdInfo();
                // A missing crop_id or damage counts as 0.
                info.id = bird["crop_id"] != null ? int.Parse(bird["crop_id"].ToString()) : 0;
                info.damage = bird["damage"] != null ? int.Parse(bird["damage"].ToString()) : 0;
                parentBase.cropBirdInfoList.Add(info);
            }
        }
        // With no bird entries, no result window opens and the scene changes at once.
        if (parentBase.cropBirdInfoList.Count <= 0)
        {
            parentBase.scene = nextScene(show, MainFarmBase.Scene.Update);
            return;
        }
        // GUI and touch are turned off while the result window is open.
        parentBase.SetGUIActive(false);
        parentBase.SetTouchEnable(false);
        parentBase.birdResult.setActive(true);
        parentBase.birdResult.setInfo();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        func.onDown = parentBase.birdResult.OnBtnDown;
        func.onExit = parentBase.birdResult.OnBtnExit;
        func.onUp = parentBase.birdResult.OnBtnUp;
        // Closing the window plays the back sound, hides the window and only then moves on. It
        // uses the show value captured above.
        func.onUpAsButton = delegate(GUI3DTextureBase g)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("back");
            parentBase.birdResult.Hide();
            parentBase.SetTouchEnable(false);
            parentBase.scene = nextScene(show, MainFarmBase.Scene.Update);
        };
        parentBase.birdResult.ChangeEndBtnFunc(func);
        parentBase.birdResult.Rise();
    }

    // 収穫（収穫結果を開く。閉じたら農園を読み直す）
    public void getRequestHarvstCrop(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestHarvstCrop");
        IDictionary json = getRequestAction(result, "まだ収穫できません", null);
        if (json == null)
        {
            return;
        }
        bool show = setActionData(json);
        parentBase.cropHarvstInfoList.Clear();
        if (json.Contains("harvest") && json["harvest"] != null)
        {
            AppFunc.Instance().getGameData().setCropHarvstInfo(ref parentBase.cropHarvstInfoList, (IList)json["harvest"]);
        }
        // 倉庫に入らず売却した額（-1 は倉庫へ）
        int sale = 0;
        // Only entries with num > 0 and sold > 0 add to the sale. Sold -1 means the crop went to
        // the warehouse and is skipped. For example, sold values 120 and -1 give a sale of 120.
        foreach (CropHarvstInfo info in parentBase.cropHarvstInfoList)
        {
            if (info.num > 0 && info.sold > 0)
            {
                sale += info.sold;
            }
        }
        parentBase.SetGUIActive(false);
        parentBase.SetTouchEnable(false);
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        // The couple farm shows harvstCoupleResult and every other farm shows harvstResult. Both
        // receive the same sale total.
        if (AppFunc.Instance().getGameData().m_selectFarmType != FarmType.Couple)
        {
            parentBase.harvstResult.setActive(true);
            parentBase.harvstResult.setInfo(sale);
            func.onDown = parentBase.harvstResult.OnBtnDown;
            func.onExit = parentBase.harvstResult.OnBtnExit;
            func.onUp = parentBase.harvstResult.OnBtnUp;
            func.onUpAsButton = delegate(GUI3DTextureBase g)
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                parentBase.harvstResult.Hide();
                parentBase.SetTouchEnable(false);
                // After a harvest the next scene is parentBase.baseScene, not Update as in the
                // other actions.
                parentBase.scene = nextScene(show, parentBase.baseScene);
            };
            parentBase.harvstResult.ChangeEndBtnFunc(func);
            parentBase.harvstResult.Rise();
        }
        else
        {
            // 夫婦農園は売却した収入を表示
            parentBase.harvstCoupleResult.setActive(true);
            parentBase.harvstCoupleResult.setInfo(sale);
            func.onDown = parentBase.harvstCoupleResult.OnBtnDown;
            func.onExit = parentBase.harvstCoupleResult.OnBtnExit;
            func.onUp = parentBase.harvstCoupleResult.OnBtnUp;
            func.onUpAsButton = delegate(GUI3DTextureBase g)
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                parentBase.harvstCoupleResult.Hide();
                parentBase.SetTouchEnable(false);
                parentBase.scene = nextScene(show, parentBase.baseScene);
            };
            parentBase.harvstCoupleResult.ChangeEndBtnFunc(func);
            parentBase.harvstCoupleResult.Rise();
        }
    }

    // 破棄
    public void getRequestRemoveCrop(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestRemoveCrop");
        IDictionary json = getRequestAction(result, "作物がありません", null);
        if (json != null)
        {
            parentBase.scene = nextScene(setActionData(json), MainFarmBase.Scene.Update);
        }
    }

    // 作物へのアイテム（肥料・雑草除け・ランク調整）
    public void getRequestItemCrop(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestItemCrop");
        IDictionary json = getRequestAction(result, "作物がありません", "アイテムが足りません");
        if (json != null)
        {
            parentBase.scene = nextScene(setActionData(json), MainFarmBase.Scene.Update);
        }
    }

    // オブジェの設置・移動・反転・撤去
    public void getRequestSetObject(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestSetObject");
        IDictionary json = getRequestAction(result, "この場所に設置することはできません", "所持していません");
        if (json != null)
        {
            // objectActionKind goes back to None before the scene changes, so the object action
            // ends.
            parentBase.objectActionKind = MainFarmBase.FarmObjectActionKind.None;
            parentBase.scene = nextScene(setActionData(json), MainFarmBase.Scene.Update);
        }
    }

    // アクションのレスポンス共通。成功なら応答を返し、エラーは表示して農園を読み直す
    private IDictionary getRequestAction(ApiRequest.Result result, string fieldText, string itemText)
    {
        // If the state check fails, null is returned without any window.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            return null;
        }
        // The indicator and the loading object are hidden on both the success and the error path.
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        AppManager.GetAppManager().loadAndServerObjActive(false);
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            // On success the parsed reply is returned and the caller does all the updating.
            return (IDictionary)MiniJSON.Json.Deserialize(result.text);
        }

        // Marks the request as no longer running, on the error path only.
        SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
        string explain = null;
        // Codes 2 and 3 show the caller's texts. For example, code 3 on planting shows the no-seed
        // text.
        switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
        {
            case 1:
                explain = "HPが足りません";
                break;
            case 2:
                explain = fieldText;
                break;
            case 3:
                explain = itemText;
                break;
            case 4:
                explain = "倉庫がいっぱいです";
                break;
            case 5:
                explain = "スキルが足りません";
                break;
            case 6:
                explain = "これ以上畑を増やすことはできません";
                break;
            case 7:
                explain = "この農園では行動できません";
                break;
        }
        // Unknown codes fall back to the generic text. So does code 3 from a caller that passed
        // null, such as plowing.
        if (explain == null)
        {
            explain = "農園アクションエラーが発生しました";
        }
        parentBase.SetTouchEnable(false);
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
        func.onUpAsButton = delegate(GUI3DTextureBase g)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("back");
            AppManager.GetAppManager().errorWnd.Hide();
            // Closing the error reloads the MainFarm scene, so no partial action data is kept.
            CommonFunc.Instance().changeScene("MainFarm", true, true);
        };
        AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
        AppManager.GetAppManager().errorWnd.Rise(10f);
        // Returning null tells the caller to stop.
        return null;
    }

    // 読込エラー（自分の農園ならタイトルへ、他の農園なら自分の農園へ）
    private void loadError(string explain)
    {
        // Marks the request as finished and hides the loading object before the error window
        // opens.
        SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
        AppManager.GetAppManager().loadAndServerObjActive(false);
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
        func.onUpAsButton = delegate(GUI3DTextureBase g)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("back");
            AppManager.GetAppManager().errorWnd.Hide();
            AppGameData gameData = AppFunc.Instance().getGameData();
            // A failed load of the player's own farm goes to Title. A failed load of another farm
            // switches the selection back to the player's own farm and reloads MainFarm.
            if (gameData.m_selectFarmType == FarmType.Own)
            {
                CommonFunc.Instance().changeScene("Title", true, true);
                return;
            }
            gameData.setSelectFarmType(FarmType.Own);
            gameData.setSelectUserId(AppFunc.Instance().getUserData().m_user.id);
            CommonFunc.Instance().changeScene("MainFarm", true, true);
        };
        AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
        AppManager.GetAppManager().errorWnd.Rise(10f);
    }

    // アクション後の更新（上がったマスのレベルを記録）。演出があればtrue
    private bool setActionData(IDictionary json)
    {
        AppUserData userData = AppFunc.Instance().getUserData();
        // Field levels are saved before setFarm replaces userData.m_field, so they can be compared
        // afterwards.
        Dictionary<int, int> levels = new Dictionary<int, int>();
        foreach (UserField field in userData.m_field)
        {
            levels[field.fieldId] = field.level;
        }
        // rewardExperience is reset to 0 and set only when "exp" is present. setShow copies it
        // into the level-up shows.
        parentBase.rewardExperience = 0;
        if (json.Contains("exp") && json["exp"] != null)
        {
            parentBase.rewardExperience = int.Parse(json["exp"].ToString());
        }
        setUser(json);
        setFarm(json);
        // Only fields that existed before and now have a higher level are recorded; newly added
        // fields are not. For example, field 7 going from level 2 to 3 adds 7. This method only
        // appends to troutLevelIdxs and never clears it.
        foreach (UserField field in userData.m_field)
        {
            if (levels.ContainsKey(field.fieldId) && field.level > levels[field.fieldId])
            {
                parentBase.troutLevelIdxs.Add(field.fieldId);
            }
        }
        // Returns whether any show is waiting, which nextScene uses.
        return setShow(json);
    }

    // 自分のステータス
    private void setUser(IDictionary json)
    {
        AppUserData userData = AppFunc.Instance().getUserData();
        if (json.Contains("user") && json["user"] != null)
        {
            // The same "user" block feeds both the status and the my-page user.
            userData.setUserStatus((IDictionary)json["user"]);
            userData.setMyPageUser((IDictionary)json["user"]);
        }
        if (json.Contains("user_param") && json["user_param"] != null)
        {
            userData.setUserParam((IDictionary)json["user_param"]);
        }
    }

    // 農園・持ち物・家を更新して農園を作り直す
    private void setFarm(IDictionary json)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        // Farm data is stored first. Then the placed objects are set for the selected farm type;
        // only the own farm also applies the event cost-down.
        userData.setFarmData(json);
        if (gameData.m_selectFarmType == FarmType.Own)
        {
            userData.setOwnEventCostDown();
            userData.setPutOWNObject();
        }
        else if (gameData.m_selectFarmType == FarmType.Couple)
        {
            userData.setPutCOUObject();
        }
        else
        {
            userData.setPutFRIObject();
        }
        // Possessions come from the same reply, so a farm reply can also replace the crop, object
        // and item lists.
        setPossData(json);
        if (json.Contains("house") && json["house"] != null)
        {
            userData.setHouse((IDictionary)json["house"]);
        }

        // 作物の経過時間はこの通信の時刻から
        parentBase.farmRequestTime = gameData.m_serverRequestDttm;
        // Temporary action data and crop objects are cleared before setData rebuilds the farm.
        // farmRequestTime is set just before this, so the rebuild sees the new time.
        parentBase.clearActionTempDataList();
        parentBase.clearCropObject();
        parentBase.setData();
    }

    // 持ち物（作物・オブジェ・支援アイテム）
    private void setPossData(IDictionary json)
    {
        AppUserData userData = AppFunc.Instance().getUserData();
        // Each possessions list is replaced only when its key is present; a missing key keeps the
        // old list.
        if (json.Contains("crop") && json["crop"] != null)
        {
            userData.setHaveCrop((IList)json["crop"]);
        }
        if (json.Contains("object") && json["object"] != null)
        {
            userData.setHaveObject((IList)json["object"]);
        }
        if (json.Contains("support_item") && json["support_item"] != null)
        {
            userData.setItem((IList)json["support_item"]);
        }
    }

    // レベルアップ・婚活ポイントの演出を用意する。演出があればtrue
    private bool setShow(IDictionary json)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        // checkShow is the shared instance on parentBase, so the click handlers set here stay
        // attached after this method returns.
        CheckFarmShow checkShow = parentBase.checkShow;
        checkShow.setClear();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func;

        // 農園レベル
        if (json.Contains("levelup") && json["levelup"] != null)
        {
            userData.setUserLevelUp((IDictionary)json["levelup"]);
            // The farm level comes from userData after setUserLevelUp has applied the "levelup"
            // block.
            checkShow.farmLevelUpShowInfo.Level = userData.m_user.level;
            checkShow.farmLevelUpShowInfo.exp = parentBase.rewardExperience;
            func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            func.onUpAsButton = (GUI3DTextureBase g) => { checkShow.setFarmLevelUpShow(); };
            checkShow.FarmLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
        }
        // 夫婦レベル
        if (json.Contains("couple_levelup") && json["couple_levelup"] != null)
        {
            userData.setFarmCoupleLevelUp(ref userData.m_farmCouple, (IDictionary)json["couple_levelup"]);
            checkShow.coupleLevelUpShowInfo.Level = userData.m_farmCouple.level;
            checkShow.coupleLevelUpShowInfo.exp = parentBase.rewardExperience;
            func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            func.onUpAsButton = (GUI3DTextureBase g) => { checkShow.setCoupleLevelUpShow(); };
            checkShow.CoupleLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
        }
        // 婚活ポイント・好感度
        if (json.Contains("kexp") && json["kexp"] != null)
        {
            gameData.m_kExp = int.Parse(json["kexp"].ToString());
        }
        if (json.Contains("friendship") && json["friendship"] != null)
        {
            gameData.m_friendshipUpNum = int.Parse(json["friendship"].ToString());
        }
        if (json.Contains("klevelup") && json["klevelup"] != null)
        {
            gameData.setKLevelUpInfo(ref gameData.m_klevelInfo, (IDictionary)json["klevelup"]);
        }
        // The marriage level-up handler is attached on every call, even when the reply has no
        // "klevelup".
        func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        func.onUpAsButton = (GUI3DTextureBase g) => { checkShow.setMarriageLevelUpShow(); };
        checkShow.marriageLevelUp.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);

        // Any positive level, kExp or friendship count means there is a show. m_kExp,
        // m_friendshipUpNum and m_klevelInfo are written only when their keys are present, so
        // values stored by an earlier reply also count.
        return checkShow.farmLevelUpShowInfo.Level > 0 || checkShow.coupleLevelUpShowInfo.Level > 0
            || gameData.m_klevelInfo.klevel > 0 || gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0;
    }

    // 演出があれば演出の後でnextへ
    private MainFarmBase.Scene nextScene(bool show, MainFarmBase.Scene next)
    {
        // Without a show, the requested scene is returned unchanged.
        if (!show)
        {
            return next;
        }
        // With a show, next is stored in checkShow and ShowInit is returned. For example, show =
        // true with Update gives ShowInit, and Update is stored.
        parentBase.checkShow.setNextScene(next);
        return MainFarmBase.Scene.ShowInit;
    }
}
