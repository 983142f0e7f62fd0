/*
 * Decides which single popup the farm screen shows on entry, and builds it. checkMyPagePopup walks
 * a fixed priority list, one for the own farm and one for the couple farm. The first check that
 * fires either opens a popup directly or sends an API request whose getRequest... handler opens
 * it, and it sets parentBase.scene to PopupWait so every later check is skipped; if nothing fires,
 * the scene becomes SetFarm. Popup buttons mostly hide the popup and set parentBase.popupHide,
 * while level-up results hand over to parentBase.checkShow through the ShowInit scene. All state
 * lives on parentBase and the shared game and user data, so Init must run before any check.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
using MiniJSON;

/// <summary>
/// ファームチェッククラス.
/// </summary>
public class CheckFarmPopup : MonoBehaviour
{
    /// <summary>
    /// The farm scene whose popups, lists, flags and scene value every method here reads and
    /// writes. Only Init sets it, so calling any other method before Init has run dereferences an
    /// unset reference.
    /// </summary>
    public MainFarmBase parentBase { get; private set; }
    /// <summary>
    /// Town-event kind chosen by the last setPopUpMachicomData run. It is reset to CircleJoin at
    /// the start of each scan and sent to the server as its integer value in the "no" parameter.
    /// </summary>
    public MachicomKind machicomKind;

    // ポップアップの表示チェック.
    public void checkMyPagePopup()
    {
        // The game and user data are shared singletons, so the values checked here are the same
        // objects that the popups and response handlers later change.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        // The own farm always uses this chain, whichever user is selected. The couple farm only
        // checks when the selected user is the player or 0, and other farm types run no checks and
        // fall straight to SetFarm.
        if (gData.m_selectFarmType == FarmType.Own) {
            // ログインのボーナスが最優先.
            if (parentBase.loginBonusList.Count > 0) {
                // Every check that fires repeats the same steps: turn off the farm mask, open or
                // request its popup, mark the scene PopupWait, then call
                // loadAndServerObjActive(false). The PopupWait mark is the only thing that stops
                // the lower-priority checks below from also firing.
                AppManager.GetAppManager().isActiveFarmMask(false);
                // Only the last entry of loginBonusList is shown per run. That entry is removed
                // when its Yes button is tapped, so further bonuses wait for a later run of this
                // method.
                setLoginBonusData();
                parentBase.scene = MainFarmBase.Scene.PopupWait;
                AppManager.GetAppManager().loadAndServerObjActive(false);
            }
            
            // 次に台風情報をチェック.
            if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                // The typhoon check fires only for num > 0. setTyphoonData sets num to -1 after
                // building its popup, so the same typhoon is not reported twice.
                if (parentBase.typhoonInfo.num > 0) {
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    setTyphoonData();
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
            }

            // 次にお知らせ.
            if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                // A noticeId of -1 means no notice is pending. The popup is not built here; it
                // opens in getRequestNoticeInfo when the "notice.text" response arrives.
                if (parentBase.noticeId != -1) {
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    Hashtable parameters = new Hashtable();
                    parameters.Add("id", parentBase.noticeId.ToString());
                    // The id is sent as a string in a Hashtable, and getRequestNoticeInfo is the
                    // callback that receives the result.
                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("notice.text", parameters, getRequestNoticeInfo);
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
            }

            // 次に離婚確認.
            if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                // A coupleIdx other than -1 marks a divorce that still needs the player's
                // confirmation. getRequestCoupleDivorceConfirm sets it back to -1 on success, so
                // this check stops firing.
                if (uData.m_divorce.coupleIdx != -1) {
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    setDivorceApproval();
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
            }

            // ファーム経験値が足りていて農園を拡張可能な時.
            if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                // Expansion is requested only with spare farm points and a field level below
                // FARM_OWN_FIELD_LEVEL_MAX - 1, which means at least two levels below that
                // constant. At one level below the constant or higher, nothing is sent even when
                // points remain.
                if (uData.m_user.farmPt > 0 &&
                    uData.m_farmFieldLevel < AppDefine.FARM_OWN_FIELD_LEVEL_MAX - 1) {
                    CommonFunc.Instance().debugLog(uData.m_user.farmPt);
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    Hashtable parameters = new Hashtable();
                    // The own-farm level-up sends no parameters. The couple variant further down
                    // adds "cp", and both share getRequestFarmLevelup as the callback.
                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.levelup", parameters, getRequestFarmLevelup);
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
            }

            // クエストを見る.
            if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                // A quest id of -1 means there is no quest to show.
                if (parentBase.questInfo.id != -1) {
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    setQuestInfo();
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
            }

            // 配偶者ほったらかし.
            if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                // checkDivorceNeglect only compares timestamps. The popup itself, and the saving
                // of the timestamp that stops it repeating, are in setDivorceNeglect.
                if (checkDivorceNeglect()) {
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    setDivorceNeglect();
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
            }

            // 街コンポップアップデータがあるかチェック.
            if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                // setPopUpMachicomData sends its own request when it returns true, so this branch
                // only marks the wait state; the popup is built in getRequestMachicomAchieve.
                if (setPopUpMachicomData()) {
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
            }

            // ポップアップデータのセット.
            if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                // setPopUpData builds and raises its popup itself before returning true, so only
                // the wait state is set here.
                if (setPopUpData()) {
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
            }
        } else if (gData.m_selectFarmType == FarmType.Couple) {
            // 自分と配偶者の場合のみ.
            if (gData.m_selectUserId == uData.m_user.id ||
                gData.m_selectUserId == 0) {
                
                // 離婚申請中の確認.
                if (uData.m_user.divorceDttm != string.Empty) {
                    // This divorce-in-progress check is first in the couple chain and has no
                    // PopupWait guard. It applies whenever divorceDttm is anything other than an
                    // empty string, and both of its popup variants leave the couple farm through a
                    // scene change.
                    AppManager.GetAppManager().isActiveFarmMask(false);
                    setCoupleDivorce();
                    parentBase.scene = MainFarmBase.Scene.PopupWait;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }

                // ポップアップの表示チェック.
                // 結婚している場合は夫婦農園に関係したポップアップを優先.

                // 夫婦の農園余裕ポイントによるランクアップ.
                if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                    // The values are logged before testing, so a popup appears only when saved
                    // experience or money from the spouse is positive.
                    CommonFunc.Instance().debugLog(uData.m_farmCouple.savingsExp);
                    CommonFunc.Instance().debugLog(uData.m_farmCouple.savingsMoney);
                    // 収穫物があったら夫婦会話.
                    if (uData.m_farmCouple.savingsExp > 0 ||
                        uData.m_farmCouple.savingsMoney > 0) {
                        // Here the scene is marked before the popup is built, which is the reverse
                        // of the other checks. setSpouseHarvestResult zeroes both savings after
                        // showing them.
                        AppManager.GetAppManager().isActiveFarmMask(false);
                        parentBase.scene = MainFarmBase.Scene.PopupWait;
                        AppManager.GetAppManager().loadAndServerObjActive(false);
                        setSpouseHarvestResult();
                    }
                }

                // パワーランクアンロックのための表示.
                if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                    // The couple farm-point expansion has priority. Only when it does not apply
                    // are the pending level-up displays queued in checkShow considered.
                    CommonFunc.Instance().debugLog(uData.m_farmCouple.farmPt);
                    CommonFunc.Instance().debugLog(parentBase.checkShow.farmLevelUpShowInfo.Level);
                    CommonFunc.Instance().debugLog(parentBase.checkShow.coupleLevelUpShowInfo.Level);
                    // ファーム経験値で農園を拡張できるかの確認（余裕ポイント優先）.
                    if (uData.m_farmCouple.farmPt > 0 &&
                        uData.m_farmFieldLevel < AppDefine.FARM_COUPLE_FIELD_LEVEL_MAX - 1) {
                        // The same rule as the own farm applies, but against
                        // FARM_COUPLE_FIELD_LEVEL_MAX, and the level compared is still
                        // m_farmFieldLevel.
                        CommonFunc.Instance().debugLog(uData.m_farmCouple.farmPt);
                        AppManager.GetAppManager().isActiveFarmMask(false);
                        Hashtable parameters = new Hashtable();
                        // "cp" is sent as "1" for the couple request. getRequestFarmLevelup
                        // decides how to apply the result from the selected farm type, not from
                        // this parameter.
                        parameters.Add("cp", "1");
                        SingletonMonoBehaviour<ApiRequest>.Instance.Request("farm.levelup", parameters, getRequestFarmLevelup);
                        parentBase.scene = MainFarmBase.Scene.PopupWait;
                        AppManager.GetAppManager().loadAndServerObjActive(false);
                    } else if (parentBase.checkShow.farmLevelUpShowInfo.Level > 0 ||
                               parentBase.checkShow.coupleLevelUpShowInfo.Level > 0) {
                        // A queued farm or couple level-up with a level above zero sends the scene
                        // to ShowInit, and checkShow returns to baseScene when it is done.
                        CommonFunc.Instance().debugLog(parentBase.checkShow.farmLevelUpShowInfo.Level);
                        CommonFunc.Instance().debugLog(parentBase.checkShow.coupleLevelUpShowInfo.Level);
                        // 夫婦結婚のパワーランクアンロック後はランクアップへ.
                        parentBase.scene = MainFarmBase.Scene.ShowInit;
                        parentBase.checkShow.setNextScene(parentBase.baseScene);
                        // The early return is required. The scene is now ShowInit rather than
                        // PopupWait, so falling through would let the final fallback overwrite it
                        // with SetFarm and the level-up show would never start.
                        return;
                    }
                }

                // クエストを見る.
                if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                    // On the couple farm a quest ranks below the harvest result and the level-up
                    // checks, but above the general popups.
                    if (parentBase.questInfo.id != -1) {
                        AppManager.GetAppManager().isActiveFarmMask(false);
                        setQuestInfo();
                        parentBase.scene = MainFarmBase.Scene.PopupWait;
                        AppManager.GetAppManager().loadAndServerObjActive(false);
                    }
                }

                // ポップアップデータのセット（夫婦農園分）.
                if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
                    // The couple farm uses the same present check as the own farm, so a present
                    // can pop up on either farm.
                    if (setPopUpData()) {
                        AppManager.GetAppManager().isActiveFarmMask(false);
                        parentBase.scene = MainFarmBase.Scene.PopupWait;
                        AppManager.GetAppManager().loadAndServerObjActive(false);
                    }
                }
            }
        }

        // Reached only when no check marked PopupWait. The scene then goes to SetFarm and the farm
        // is built with no popup.
        if (parentBase.scene != MainFarmBase.Scene.PopupWait) {
            parentBase.scene = MainFarmBase.Scene.SetFarm;
        }
    }

    // ログインボーナスをセットします.
    public void setLoginBonusData()
    {
        // The game data fetched here is not read by the rest of this method.
        AppGameData gData = AppFunc.Instance().getGameData();

        // With an empty list nothing is shown, although checkMyPagePopup only calls this after
        // seeing a non-empty list.
        if (parentBase.loginBonusList.Count > 0) {
            string itemText = string.Empty;
            // The last element is taken, and both Yes handlers remove the element at Count - 1.
            // The popup shown and the entry removed are therefore the same one, provided the list
            // is not changed in between.
            LoginBonusInfo bonusInfo = parentBase.loginBonusList[parentBase.loginBonusList.Count - 1];
            // 今回と次回のアイテム名を正しく表示.
            itemText = string.Empty;
            // "__TI__" in the text becomes this time's first item label, followed by "など" when
            // there are more. For example, items [A, B] give A's label plus "など", one item gives
            // just its label, and no items give an empty string.
            if (bonusInfo.thisItems.Count > 0) {
                itemText += setLoginBonusItemText(bonusInfo.thisItems[0]);
                if (bonusInfo.thisItems.Count > 1) {
                    itemText += "など";
                }
            }
            // Replace returns a new string, which is stored back into bonusInfo.text. A text
            // without the marker is left as it was.
            bonusInfo.text = bonusInfo.text.Replace("__TI__", itemText);
            itemText = string.Empty;
            // "__NI__" is filled the same way from the next-time items. itemText is cleared first
            // so this time's label is not carried over.
            if (bonusInfo.nextItems.Count > 0) {
                itemText += setLoginBonusItemText(bonusInfo.nextItems[0]);
                if (bonusInfo.nextItems.Count > 1) {
                    itemText += "など";
                }
            }
            bonusInfo.text = bonusInfo.text.Replace("__NI__", itemText);
            CommonFunc.Instance().debugLog(bonusInfo.text);
            // Touch, GUI and curtain are switched before the popup is raised. The same preparation
            // is repeated by each popup builder in this class.
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(true);
            parentBase.SetGUIActive(false);
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            // type selects the popup: 1 uses farmLoginBonusTotal and 2 uses farmLoginBonusSeries.
            // Any other value opens neither, even though the caller has already set PopupWait.
            if (bonusInfo.type == 1) {
                parentBase.farmLoginBonusTotal.setActive(true);
                // One delegate set is handed over twice. First it goes to the Yes button with a
                // handler that plays a sound, closes the curtain, hides the popup and drops the
                // list's last entry. Then onUpAsButton is reassigned to just set popupHide, and
                // the set is passed as the hide button.
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                func.onDown = parentBase.farmLoginBonusTotal.OnBtnDown;
                func.onExit = parentBase.farmLoginBonusTotal.OnBtnExit;
                func.onUp = parentBase.farmLoginBonusTotal.OnBtnUp;
                func.onUpAsButton = delegate(GUI3DTextureBase g) {
                    SingletonAudio<SoundPlayer>.instance.playSE("tap");
                    parentBase.SetTouchEnable(false);
                    parentBase.CurtainDefault3D.SetActive(false);
                    parentBase.farmLoginBonusTotal.Hide();
                    // Removing the entry is what lets the next checkMyPagePopup run move on to the
                    // remaining bonuses or to lower-priority popups.
                    parentBase.loginBonusList.RemoveAt(parentBase.loginBonusList.Count - 1);
                };
                parentBase.farmLoginBonusTotal.ChangeYesBtnFunc(func);
                func.onUpAsButton = delegate(GUI3DTextureBase g) {
                    parentBase.popupHide = true;
                };
                parentBase.farmLoginBonusTotal.ChangeHideBtnFunc(func);
                parentBase.farmLoginBonusTotal.setinfo(bonusInfo);
                parentBase.farmLoginBonusTotal.Rise();
                SingletonAudio<SoundPlayer>.instance.playSE("present");
            } else if (bonusInfo.type == 2) {
                // This branch sets up the same button wiring as type 1, but on the series popup.
                parentBase.farmLoginBonusSeries.setActive(true);
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                func.onDown = parentBase.farmLoginBonusSeries.OnBtnDown;
                func.onExit = parentBase.farmLoginBonusSeries.OnBtnExit;
                func.onUp = parentBase.farmLoginBonusSeries.OnBtnUp;
                func.onUpAsButton = delegate(GUI3DTextureBase g) {
                    SingletonAudio<SoundPlayer>.instance.playSE("tap");
                    parentBase.SetTouchEnable(false);
                    parentBase.CurtainDefault3D.SetActive(false);
                    parentBase.farmLoginBonusSeries.Hide();
                    parentBase.loginBonusList.RemoveAt(parentBase.loginBonusList.Count - 1);
                };
                parentBase.farmLoginBonusSeries.ChangeYesBtnFunc(func);
                func.onUpAsButton = delegate(GUI3DTextureBase g) {
                    parentBase.popupHide = true;
                };
                parentBase.farmLoginBonusSeries.ChangeHideBtnFunc(func);
                parentBase.farmLoginBonusSeries.setinfo(bonusInfo);
                parentBase.farmLoginBonusSeries.Rise();
                SingletonAudio<SoundPlayer>.instance.playSE("present");
                // Unlike type 1, the series bonus also calls DAU on the eeLineManager component of
                // the app manager after raising the popup.
                AppManager.GetAppManager().eeLineManagerObj.GetComponent<eeLineManager>().DAU();
            }
        }
    }

    // アイテムIDからアイテム名のテキストを作成します.
    public string setLoginBonusItemText(ItemInfo item)
    {
        // The game data fetched here is not used by this method.
        AppGameData gData = AppFunc.Instance().getGameData();
        string ret = string.Empty;

        string itemName = string.Empty;
        string itemNum = string.Empty;

        // Name and count text both come from CommonFunc, keyed by item kind. The switch then joins
        // them in a per-kind format.
        itemName = CommonFunc.Instance().getItemName(item.kind, item.id);
        itemNum = CommonFunc.Instance().getItemNum(item.kind, item.num);
        // Crop gets "のタネ" and CropB, CropA and CropS get their grade letter, each with spaces.
        // Money, Gold and PaidDiamond give only the count text, and ItemSet and Gold_Chip join
        // name and count with no space. Any kind not listed returns an empty string, and for name
        // N with count C, CropA gives "N A C".
        switch (item.kind) {
        case ItemKind.Crop:
            ret = ret + itemName + "のタネ " + itemNum;
            break;
        case ItemKind.CropB:
            ret = ret + itemName + " B " + itemNum;
            break;
        case ItemKind.CropA:
            ret = ret + itemName + " A " + itemNum;
            break;
        case ItemKind.CropS:
            ret = ret + itemName + " S " + itemNum;
            break;
        case ItemKind.Object:
            ret = ret + itemName + " " + itemNum;
            break;
        case ItemKind.Avatar:
            ret = ret + itemName + " " + itemNum;
            break;
        case ItemKind.Item:
            ret = ret + itemName + " " + itemNum;
            break;
        case ItemKind.Money:
            ret += itemNum;
            break;
        case ItemKind.Gold:
            ret += itemNum;
            break;
        case ItemKind.PaidDiamond:
            ret += itemNum;
            break;
        case ItemKind.GachaTicket:
            ret = ret + itemName + " " + itemNum;
            break;
        case ItemKind.ItemSet:
            ret = ret + itemName + itemNum;
            break;
        case ItemKind.Gold_Chip:
            ret = ret + itemName + itemNum;
            break;
        }
    
        return ret;
    }

    // 離婚確認.
    public void setDivorceApproval()
    {
        // Shows the finished divorce with the ex-spouse's name and compensation. Yes leads to a
        // share prompt, and that prompt's end button sends "couple.confirm_divorce". The response
        // handler then clears m_divorce.coupleIdx so the check in checkMyPagePopup stops firing.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
        AppManager.GetAppManager().loadAndServerObjActive(false);
        parentBase.shortMenu.shortMenuActive(false, false);
        parentBase.SetTouchEnable(false);
        parentBase.CurtainDefault3D.SetActive(true);
        parentBase.SetGUIActive(false);
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        SingletonAudio<SoundPlayer>.instance.playSE("back");

        parentBase.divorceEnacted.setActive(true);

        // The name and compensation are read from m_divorce when the popup is built. The share
        // texts in the Yes handler read the name again when the button is tapped.
        parentBase.divorceEnacted.setInfo(uData.m_divorce.exSpouceName, uData.m_divorce.compensation);
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        yesFunc.onDown = parentBase.divorceEnacted.OnBtnDown;
        yesFunc.onExit = parentBase.divorceEnacted.OnBtnExit;
        yesFunc.onUp = parentBase.divorceEnacted.OnBtnUp;
        // The divorce popup is hidden before the share popup rises, so only one of the two is
        // visible at a time.
        yesFunc.onUpAsButton = delegate(GUI3DTextureBase g) {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            parentBase.divorceEnacted.Hide();

            // Both strings embed the ex-spouse's name: the first is the prompt text and the second
            // is the text offered for sharing.
            string text = uData.m_divorce.exSpouceName + "と\n離婚してしまったことを\nみんなに報告する？";
            string shareText = uData.m_divorce.exSpouceName + "と離婚しちゃった……";

            AppManager.GetAppManager().snsPop.setInfo(text, shareText);
        
            // ボタン関数の登録.
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> endFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            endFunc.onDown = AppManager.GetAppManager().snsPop.OnBtnDown;
            endFunc.onExit = AppManager.GetAppManager().snsPop.OnBtnExit;
            endFunc.onUp = AppManager.GetAppManager().snsPop.OnBtnUp;
            // The confirmation request is sent only from the share popup's end button. Closing the
            // share prompt is therefore what completes the divorce confirmation.
            endFunc.onUpAsButton = delegate(GUI3DTextureBase g00) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().snsPop.Hide();
                Hashtable parameters = new Hashtable();
                // coupleIdx is read when the button is tapped, not when the popup was built, and
                // is sent as a string under "couple".
                parameters.Add("couple", uData.m_divorce.coupleIdx.ToString());
                SingletonMonoBehaviour<ApiRequest>.Instance.Request("couple.confirm_divorce", parameters, getRequestCoupleDivorceConfirm);
            };
            AppManager.GetAppManager().snsPop.ChangeEndBtnFunc(endFunc);
            AppManager.GetAppManager().snsPop.Rise();
        };
        parentBase.divorceEnacted.ChangeYesBtnFunc(yesFunc);
        parentBase.divorceEnacted.Rise();
    }

    // 配偶者ほったらかしのチェック.
    public bool checkDivorceNeglect()
    {
        // Returns true only when three things hold: the user is in a couple, the server's
        // partnerNeglect value is newer than the one saved as seen in m_popupData, and the current
        // time has passed it. For example, saved 1000, server 2000 and now 2500 give true; once
        // setDivorceNeglect saves 2000, the 2000 > 2000 test fails.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        bool ret = false;
        if (uData.m_user.coupleIdx != -1 && 
            uData.m_user.partnerNeglect > gData.m_popupData.partnerNeglect) {
            DateTime nowTime = DateTime.Now;
            // The Unix time is built from the local clock's components through CommonFunc, then
            // compared with the partnerNeglect value as a plain integer.
            int time = CommonFunc.Instance().getUnixTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, nowTime.Minute, nowTime.Second);
            if (time > uData.m_user.partnerNeglect) {
                ret = true;
            }
        }
    
        return ret;
    }

    // 配偶者ほったらかし.
    public void setDivorceNeglect()
    {
        // The game data captured here is used by the Yes handler to record the seen neglect time.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
        AppManager.GetAppManager().loadAndServerObjActive(false);
        parentBase.shortMenu.shortMenuActive(false, false);
        parentBase.SetTouchEnable(false);
        parentBase.CurtainDefault3D.SetActive(true);
        parentBase.SetGUIActive(false);
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        // Only the partner name is passed to the popup. The neglect time itself is not displayed
        // by this call.
        parentBase.divorceNeglect.setActive(true);
        parentBase.divorceNeglect.setinfo(uData.m_user.partnerName);
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        yesFunc.onDown = parentBase.divorceNeglect.OnBtnDown;
        yesFunc.onExit = parentBase.divorceNeglect.OnBtnExit;
        yesFunc.onUp = parentBase.divorceNeglect.OnBtnUp;
        // The popup has only a Yes button. Acknowledging it both dismisses it and stores the seen
        // state.
        yesFunc.onUpAsButton = delegate(GUI3DTextureBase g) {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(false);
            // 配偶者ほったらかしの確認データを保存.
            gData.m_popupData.partnerNeglect = uData.m_user.partnerNeglect;
            gData.m_popupData.neglectPopFlag = true;
            // ポップアップデータの保存.
            string path = Application.persistentDataPath;
            XmlSerializer serializer = new XmlSerializer(typeof(PopUpData));
            // The file "popupData" in persistentDataPath is overwritten (append false) with UTF-8
            // XML of the whole PopUpData object. It therefore also keeps any presentTime set by
            // setPopUpData.
            StreamWriter sw = new StreamWriter(path + "/popupData", false, System.Text.Encoding.UTF8);
            serializer.Serialize(sw, gData.m_popupData);
            sw.Close();
            parentBase.divorceNeglect.Hide();
            parentBase.popupHide = true;
        };
        parentBase.divorceNeglect.ChangeYesBtnFunc(yesFunc);
        parentBase.divorceNeglect.Rise();
    }

    // ポップアップデータセット.
    public bool setPopUpData()
    {
        // Clears popUpList and currently checks one condition: whether a present arrived after the
        // last one the player saw. When it has, the method saves the new seen time, raises
        // farmPopUp and returns true; otherwise it returns false and leaves the screen untouched.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        bool ret = false;
        parentBase.popUpList.Clear();
        // A single FarmPopUpData is filled and shared between popUpList and the popup's setinfo
        // call.
        FarmPopUpData popUpData = new FarmPopUpData();

        // プレゼントが来ていて、最終受け取りより後に受け取っていたら.
        if (!ret) {
            // An empty lastPresentDttm means the server reported no present, so the check is
            // skipped.
            if (uData.m_user.lastPresentDttm != string.Empty) {
                // The timestamp strings are parsed by CommonFunc.setDateTime with false as the
                // second argument, the same way for both the server value and the saved value.
                DateTime lastPTime = CommonFunc.Instance().setDateTime(uData.m_user.lastPresentDttm, false);
                if (gData.m_popupData.presentTime == string.Empty ||
                    gData.m_popupData.presentTime == null) {
                    // A missing or empty saved time is replaced by the Unix epoch start. Any
                    // present timestamp after it then counts as unseen, and this value is what
                    // gets saved when no present pops.
                    gData.m_popupData.presentTime = "1970-01-01 00:00:00";
                }
                DateTime pTime = CommonFunc.Instance().setDateTime(gData.m_popupData.presentTime, false);
                // GMTで保持している値は前回見た時間より後かの判定.
                if (pTime < lastPTime) {
                    ret = true;
                    SingletonAudio<SoundPlayer>.instance.playSE("present");
                    // The seen time advances to the server's value before saving, so the same
                    // present does not pop up on the next run.
                    gData.m_popupData.presentTime = uData.m_user.lastPresentDttm;
                    popUpData.text = "受け取れるプレゼントがあります";
                    popUpData.linkId = 10;
                    parentBase.popUpList.Add(popUpData);
                }
            }
        }

        // ポップアップしていたら.
        if (ret) {
            // Every step in this block runs only when a popup is due, so a false return leaves
            // touch, curtain and the saved file unchanged.
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(true);
            parentBase.SetGUIActive(false);
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            parentBase.farmPopUp.setActive(true);
            parentBase.farmPopUp.setinfo(popUpData);
            // 状態の更新.
            string path = Application.persistentDataPath;
            XmlSerializer serializer = new XmlSerializer(typeof(PopUpData));
            // Saving happens before the player taps anything, so the present counts as seen even
            // if the popup is never closed normally.
            StreamWriter sw = new StreamWriter(path + "/popupData", false, System.Text.Encoding.UTF8);
            serializer.Serialize(sw, gData.m_popupData);
            sw.Close();

            // ボタン関数の登録.
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            // One delegate set is passed three times. The Yes button gets a hide handler and the
            // temp button gets curtain closing plus popupHide; the link button gets OnPresent when
            // linkId is 10, otherwise the same handler as temp.
            func.onDown = parentBase.farmPopUp.OnBtnDown;
            func.onExit = parentBase.farmPopUp.OnBtnExit;
            func.onUp = parentBase.farmPopUp.OnBtnUp;
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("tap");
                parentBase.farmPopUp.Hide();
            };
            parentBase.farmPopUp.ChangeYesBtnFunc(func);
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                parentBase.SetTouchEnable(false);
                parentBase.CurtainDefault3D.SetActive(false);
                parentBase.popupHide = true;
            };
            parentBase.farmPopUp.ChangeTempBtnFunc(func);
            // リンク設定の場合はリンク機能の再定義をする.
            if (popUpData.linkId == 10) {
                // linkId is set to 10 on the only path that raises this popup, so the link button
                // opens the present view.
                func.onUpAsButton = parentBase.farmPopUp.OnPresent;
            }
            parentBase.farmPopUp.ChangeLiskBtnFunc(func);
            parentBase.farmPopUp.Rise();
        }
        return ret;
    }

    // ポップアップ街コンデータセット.
    public bool setPopUpMachicomData()
    {
        // Fires only for a user in a circle (circleIdx not -1) with a non-empty machicomList. It
        // picks the first entry with status 1, the state marked as achieved but not yet rewarded,
        // and sends "machicom.achieve" for that entry's kind.
        AppUserData uData = AppFunc.Instance().getUserData();

        bool ret = false;

        if (uData.m_user.circleIdx != -1 && parentBase.machicomList.Count > 0) {
            // The kind is reset before the scan. If no entry has status 1, it stays CircleJoin and
            // the method returns false without a request.
            machicomKind = MachicomKind.CircleJoin;
            for (int i = 0; i < parentBase.machicomList.Count; i++) {
                if (parentBase.machicomList[i].status == 1) {
                    // 条件達成して報酬未受取中.
                    machicomKind = parentBase.machicomList[i].kind;

                    Hashtable parameters = new Hashtable();
                    parameters.Add("no", ((int)machicomKind).ToString());
                    // The break after the request keeps it to one request per run.
                    // getRequestMachicomAchieve then moves the same first status-1 entry to status
                    // 2.
                    SingletonMonoBehaviour<ApiRequest>.Instance.Request("machicom.achieve", parameters, getRequestMachicomAchieve);
                    ret = true;
                    break;
                }
            }
        }

        return ret;
    }

    // クエスト情報をセット.
    public void setQuestInfo()
    {
        // The user and game data fetched here are not read by this method.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        AppManager.GetAppManager().loadAndServerObjActive(false);
        parentBase.shortMenu.shortMenuActive(false, false);
        parentBase.SetTouchEnable(false);
        parentBase.CurtainDefault3D.SetActive(true);
        parentBase.SetGUIActive(false);
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        parentBase.questDetail.setActive(true);
        // The popup reads parentBase.questInfo, the same field checkMyPagePopup tested for an id
        // other than -1.
        parentBase.questDetail.setInfo(parentBase.questInfo);

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        func.onDown = parentBase.questDetail.OnBtnDown;
        func.onExit = parentBase.questDetail.OnBtnExit;
        func.onUp = parentBase.questDetail.OnBtnUp;
        // Closing the quest sets the scene straight back to baseScene instead of setting
        // popupHide, unlike most popups in this class.
        func.onUpAsButton = delegate(GUI3DTextureBase g) {
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(false);
            parentBase.questDetail.Hide();
            parentBase.scene = parentBase.baseScene;
        };
        parentBase.questDetail.ChangeTempBtnFunc(func);

        // Only quests linking to help get a help button. Its handler swaps the quest detail for
        // helpDetail, which loads questInfo.linkParam.
        if (parentBase.questInfo.link == LinkKind.Help) {
            func.onUpAsButton = delegate(GUI3DTextureBase gLink) {
                SingletonAudio<SoundPlayer>.instance.playSE("tap");
                // HTMLビューを非表示.
                parentBase.questDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
                parentBase.helpDetail.setActive(true);
                parentBase.helpDetail.setInfo(parentBase.questInfo.linkParam, false);
                parentBase.helpDetail.Rise();
                ((Behaviour)parentBase.questDetail).enabled = false;
                // Inside the help handler, the same delegate set has its handlers reassigned to
                // helpDetail's before it is passed as helpDetail's end button.
                func.onDown = parentBase.helpDetail.OnBtnDown;
                func.onExit = parentBase.helpDetail.OnBtnExit;
                func.onUp = parentBase.helpDetail.OnBtnUp;
                func.onUpAsButton = delegate(GUI3DTextureBase gui) {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    // Texture 0 is restored on the pressed button before help is hidden.
                    gui.ChangeTexture(0);
                    parentBase.helpDetail.Hide();
                    // 遷移先のHTMLビューを非表示.
                    parentBase.helpDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
                    ((Behaviour)parentBase.questDetail).enabled = true;
                    parentBase.questDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive(true);
                };
                parentBase.helpDetail.ChangeEndBtnFunc(func);
            };
            parentBase.questDetail.ChangeHelpBtnFunc(func);
        }
        parentBase.questDetail.Rise();
    }

    // 夫婦ファーム用の離婚申請の情報.
    public void setCoupleDivorce()
    {
        // Only the user data is used below, for the ids, the divorce date and the scene change.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
        AppManager.GetAppManager().loadAndServerObjActive(false);
        parentBase.SetTouchEnable(false);
        parentBase.CurtainDefault3D.SetActive(true);
        parentBase.SetGUIActive(false);

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> noFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        // The player is the applicant when divorceUserId equals their own id; every other case is
        // treated as the invited side. Both variants show divorceDttm and wire a No button that
        // leaves the couple farm.
        if (uData.m_user.divorceUserId == uData.m_user.id) {
            // 申請側の場合.
            CommonFunc.Instance().debugLog("DivorceApply");
            // farmFlag is set before setActive and setInfo for this popup, and the invite popup
            // below does the same.
            parentBase.divorceApplyConfirm.farmFlag = true;
            parentBase.divorceApplyConfirm.setActive(true);
            parentBase.divorceApplyConfirm.setInfo(uData.m_user.divorceDttm);
            noFunc.onDown = parentBase.divorceApplyConfirm.OnBtnDown;
            noFunc.onExit = parentBase.divorceApplyConfirm.OnBtnExit;
            noFunc.onUp = parentBase.divorceApplyConfirm.OnBtnUp;
            noFunc.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                parentBase.SetTouchEnable(false);
                parentBase.CurtainDefault3D.SetActive(false);
                parentBase.divorceApplyConfirm.Hide();
                // 自分のファームシーンに戻る.
                gData.setSelectUserId(uData.m_user.id);
                gData.setSelectFarmType(FarmType.Own);
                CommonFunc.Instance().changeScene("MainFarm", true, true);
            };
            parentBase.divorceApplyConfirm.ChangeNoBtnFunc(noFunc);
            parentBase.divorceApplyConfirm.Rise();
        } else {
            // 申請された場合.
            CommonFunc.Instance().debugLog("DivorceInvite");
            parentBase.divorceInviteRequest.farmFlag = true;
            parentBase.divorceInviteRequest.setActive(true);
            parentBase.divorceInviteRequest.setInfo(uData.m_user.divorceDttm);
            noFunc.onDown = parentBase.divorceInviteRequest.OnBtnDown;
            noFunc.onExit = parentBase.divorceInviteRequest.OnBtnExit;
            noFunc.onUp = parentBase.divorceInviteRequest.OnBtnUp;
            // This handler matches the applicant's one step for step, so either side leaves the
            // couple farm for the own farm.
            noFunc.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                parentBase.SetTouchEnable(false);
                parentBase.CurtainDefault3D.SetActive(false);
                parentBase.divorceInviteRequest.Hide();
                // 自分のファームシーンに戻る.
                gData.setSelectUserId(uData.m_user.id);
                gData.setSelectFarmType(FarmType.Own);
                CommonFunc.Instance().changeScene("MainFarm", true, true);
            };
            parentBase.divorceInviteRequest.ChangeNoBtnFunc(noFunc);
            parentBase.divorceInviteRequest.Rise();
        }
    }

    // 台風の情報をセット.
    public void setTyphoonData()
    {
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        // num and use are compared to pick the message, and both are passed on to the popup
        // together with the text and serReadyIdx.
        int num = parentBase.typhoonInfo.num;
        int use = parentBase.typhoonInfo.use;
        int serReadyIdx = 46;
        string text = string.Empty;

        // 範囲を確認して台風の当たり方をセット.
        if (parentBase.typhoonInfo.result == 2) {
            serReadyIdx = 46;
            text = "農園レベル" + AppDefine.PLAYER_BEGINNER_LEVEL.ToString() + "未満のため\n台風の被害は免除！\n\n作物の収穫量を減らす\n台風を防ぐには\n事前にすべて作物を収穫するか\nおまもりがあると安心ですよ！";
        } else if (uData.m_putCrop.Count <= 0) {
            serReadyIdx = 50;
            text = "農園に作物はなかったため\n被害はありませんでした。\nおまもりがあると安心ですよ！";
        } else if (num <= use) {
            serReadyIdx = 50;
            text = "持っていたおまもりの効果で\n台風は回避されました！\nおまもりがあると安心ですね！";
        } else if (num >= 1 && use <= 0) {
            serReadyIdx = 50;
            text = "おまもりがなかったため\nいくつかの作物が\n飛ばされてしまいました……\nおまもりがあると安心ですよ！";
        } else {
            serReadyIdx = 50;
            text = "おまもりは持っていましたが\nそれ以上の台風がやってきて\nいくつかの作物が\n飛ばされてしまいました……";
        }

        parentBase.SetTouchEnable(false);
        parentBase.CurtainDefault3D.SetActive(true);
        parentBase.SetGUIActive(false);
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        parentBase.typhoonPopup.setActive(true);
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        func.onDown = parentBase.typhoonPopup.OnBtnDown;
        func.onExit = parentBase.typhoonPopup.OnBtnExit;
        func.onUp = parentBase.typhoonPopup.OnBtnUp;
        func.onUpAsButton = delegate(GUI3DTextureBase g) {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(false);
            parentBase.popupHide = true;
            parentBase.typhoonPopup.Hide();
        };
        parentBase.typhoonPopup.ChangeEndBtnFunc(func);
        // serReadyIdx is passed through unchanged with the chosen text.
        parentBase.typhoonPopup.setInfo(num, use, text, serReadyIdx);
        parentBase.typhoonPopup.Rise();

        // num is set to -1 after the popup is raised. checkMyPagePopup's num > 0 test then no
        // longer fires for this typhoon, and guard is cleared to -1 at the same time.
        parentBase.typhoonInfo.num = -1;
        parentBase.typhoonInfo.guard = -1;
    }

    // 夫婦パワーランクアップ.
    public void setCoupleLevelup()
    {
        // Queues the couple level-up show in checkShow instead of building a popup. The scene goes
        // to ShowInit, returns to baseScene afterwards, and popupHide is set at once.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
        parentBase.shortMenu.shortMenuActive(false, false);
        parentBase.SetTouchEnable(false);
        parentBase.CurtainDefault3D.SetActive(true);
        parentBase.SetGUIActive(false);
        parentBase.scene = MainFarmBase.Scene.ShowInit;
        parentBase.checkShow.setNextScene(parentBase.baseScene);
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        // The show receives the couple's current level and parentBase.rewardExperience, and the
        // button on CoupleLevelUpObj triggers setCoupleLevelUpShow.
        parentBase.checkShow.coupleLevelUpShowInfo.Level = uData.m_farmCouple.level;
        parentBase.checkShow.coupleLevelUpShowInfo.exp = parentBase.rewardExperience;
        func.onUpAsButton = (GUI3DTextureBase gu) => {
            parentBase.checkShow.setCoupleLevelUpShow();
        };
        parentBase.checkShow.CoupleLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
        parentBase.popupHide = true;
    }

    // 配偶者の収穫物をセット.
    public void setSpouseHarvestResult()
    {
        // The game data fetched here is not read by this method.
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
        string spouceName = string.Empty;
        parentBase.shortMenu.shortMenuActive(false, false);
        parentBase.SetTouchEnable(false);
        parentBase.CurtainDefault3D.SetActive(true);
        parentBase.SetGUIActive(false);
        parentBase.spouseHarvestResult.setActive(true);
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        func.onDown = parentBase.spouseHarvestResult.OnBtnDown;
        func.onExit = parentBase.spouseHarvestResult.OnBtnExit;
        func.onUp = parentBase.spouseHarvestResult.OnBtnUp;
        func.onUpAsButton = delegate(GUI3DTextureBase g) {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(false);
            parentBase.popupHide = true;
            parentBase.spouseHarvestResult.Hide();
        };
        parentBase.spouseHarvestResult.ChangeEndBtnFunc(func);
        // 配偶者の名前をファームユーザーリストから探す.
        spouceName = "配偶者";
        // The loop does not break, so the last owner whose userId differs from the player's
        // supplies the name.
        foreach (FarmOwnerUser fUser in parentBase.farmOwnerList) {
            if (uData.m_user.id != fUser.userId) {
                spouceName = fUser.name;
            }
        }
        // Money is passed before experience, in the order setInfo takes them.
        parentBase.spouseHarvestResult.setInfo(spouceName, uData.m_farmCouple.savingsMoney, uData.m_farmCouple.savingsExp);
        parentBase.spouseHarvestResult.Rise();

        // The savings are zeroed after being passed to the popup, so checkMyPagePopup's savings
        // test is false on its next run unless these fields are set again.
        uData.m_farmCouple.savingsMoney = 0;
        uData.m_farmCouple.savingsExp = 0;
    }

    // インスタンス生成.
    public static CheckFarmPopup Instantiate(MainFarmBase parent)
    {
        // The new object is parented under the farm's GUI transform, so it shares that hierarchy.
        GameObject obj = new GameObject("CheckFarmPopup");
        obj.transform.parent = parent.GUI.transform;
        obj.AddComponent<CheckFarmPopup>();
        // Init runs before the component is returned, so a caller never receives an instance with
        // parentBase unset.
        obj.GetComponent<CheckFarmPopup>().Init(parent);
        return obj.GetComponent<CheckFarmPopup>();
    }

    // 初期化.
    public void Init(MainFarmBase parent)
    {
        // This is the only place parentBase is assigned.
        parentBase = parent;
    }
    
    // Use this for initialization
    void Start()
    {
    }
    
#pragma warning disable 0168 // variable declared but not used.
    // Update is called once per frame
    void Update()
    {
    }
#pragma warning restore 0168 // variable declared but not used.

#region レスポンス.

    // お知らせ情報取得のレスポンス.
    public void getRequestNoticeInfo(ApiRequest.Result result)
    {
        // Handles the "notice.text" response. On success it records the next notice id and the
        // unread count, updates the present status, and raises noticeDetail; on failure it shows
        // an error window that reloads MainFarm.
        CommonFunc.Instance().debugLog("RequestNoticeInfo");
        // A false result from serverRequestState makes the handler return at once and change
        // nothing.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            // 処理中の場合.
            return;
        }
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        // The indicator is turned off here and turned on again before the notice popup rises, so
        // it stays on while the popup is shown.
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        // A result code of 0 means success, and any other code takes the error branch.
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestNoticeInfo ok");
            // お知らせ情報の更新.
            IDictionary res = (IDictionary)Json.Deserialize(result.text);
            parentBase.shortMenu.shortMenuActive(false, false);
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(true);
            parentBase.SetGUIActive(false);
            // next / yet / noticeをセット.
            parentBase.noticeId = -1;
            if (res.Contains("next") && res["next"] != null) {
                parentBase.noticeId = int.Parse(res["next"].ToString());
            }
            // noticeYet follows the same rule from "yet", defaulting to -1.
            parentBase.noticeYet = -1;
            if (res.Contains("yet") && res["yet"] != null) {
                parentBase.noticeYet = int.Parse(res["yet"].ToString());
            }
            NoticeInfo getInfo = new NoticeInfo();
            // The id stays -1 when the response has no "notice" key. The popup is still raised
            // with that default.
            getInfo.id = -1;
            if (res.Contains("notice")) {
                CommonFunc.Instance().debugLog("notice");
                IDictionary noticeDic = (IDictionary)res["notice"];
                gData.setNoticeInfo(ref getInfo, noticeDic);
            }
            // プレゼントの更新.
            if (res.Contains("present") && res["present"] != null) {
                IDictionary presentDic = (IDictionary)res["present"];
                uData.setPresentStatus(presentDic);
            }
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            SingletonAudio<SoundPlayer>.instance.playSE("notice");
            // 登録ポップアップ.
            parentBase.noticeDetail.setActive(true);
            parentBase.noticeDetail.setInfo(getInfo);
         
            // ボタン関数の登録.
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            func.onDown = parentBase.noticeDetail.OnBtnDown;
            func.onExit = parentBase.noticeDetail.OnBtnExit;
            func.onUp = parentBase.noticeDetail.OnBtnUp;
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                parentBase.SetTouchEnable(false);
                parentBase.CurtainDefault3D.SetActive(false);
                parentBase.noticeDetail.Hide();
                // HTMLビューを非表示.
                parentBase.noticeDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
                parentBase.popupHide = true;
            };
            parentBase.noticeDetail.ChangeEndBtnFunc(func);
            parentBase.noticeDetail.Rise();
        } else {
            // On failure the request state is reset before the error window is built.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string explain = string.Empty;
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
            // Code 1 means the notice was not found, and every other non-zero code gets the
            // generic notice-body error.
            case 1:
                explain = "お知らせが見つかりませんでした";
                break;
            default:
                explain = "お知らせ本文取得エラーが発生しました";
                break;
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                // Confirming the error reloads the MainFarm scene instead of continuing the popup
                // chain.
                CommonFunc.Instance().changeScene("MainFarm", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
            // The error window is raised with the argument 10f.
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
    }

    // 街コンのレスポンス.
    public void getRequestMachicomAchieve(ApiRequest.Result result)
    {
        // Handles the "machicom.achieve" response. It updates present status, shows the reward
        // text in farmPopUpMachicom, and moves the first status-1 entry of machicomList to status
        // 2 so it is not claimed again.
        CommonFunc.Instance().debugLog("RequestMachicomAchieve");
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            // 処理中の場合.
            return;
        }
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            // The indicator is switched off and straight back on, and stays on while the reward
            // popup shows.
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestMachicomAchieve ok");
            // 街コンの状態をアップデート.
            IDictionary res = (IDictionary)Json.Deserialize(result.text);
            if (res.Contains("present") && res["present"] != null) {
                IDictionary presentDic = (IDictionary)res["present"];
                uData.setPresentStatus(presentDic);
            }

            parentBase.shortMenu.shortMenuActive(false, false);
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(true);
            parentBase.SetGUIActive(false);
            string text = string.Empty;
            // A missing or null "text" leaves the popup text empty.
            if (res.Contains("text") && res["text"] != null) {
                text = res["text"].ToString();
            }
            FarmPopUpData popUpData = new FarmPopUpData();
            popUpData.text = text;
            popUpData.linkId = 10;
            // The same first-match rule as setPopUpMachicomData is used, so the entry marked here
            // is the one that was requested. The entry is read, changed and written back into the
            // list.
            for (int i = 0; i < parentBase.machicomList.Count; i++) {
                if (parentBase.machicomList[i].status == 1) {
                    // 受取中のデータを報酬を受取済みにセット.
                    MachicomInfo mInfo = parentBase.machicomList[i];
                    mInfo.status = 2;
                    parentBase.machicomList[i] = mInfo;
                    break;
                }
            }

            SingletonAudio<SoundPlayer>.instance.playSE("present");
            parentBase.farmPopUpMachicom.setActive(true);
            parentBase.farmPopUpMachicom.setinfo(popUpData);

            // ボタン関数の登録.
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            func.onDown = parentBase.farmPopUpMachicom.OnBtnDown;
            func.onExit = parentBase.farmPopUpMachicom.OnBtnExit;
            func.onUp = parentBase.farmPopUpMachicom.OnBtnUp;
            // The delegate set is reused the same way as in setPopUpData: Yes hides, temp closes
            // the curtain and sets popupHide, and the link button gets OnPresent because linkId is
            // 10.
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("tap");
                parentBase.farmPopUpMachicom.Hide();
            };
            parentBase.farmPopUpMachicom.ChangeYesBtnFunc(func);
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                parentBase.SetTouchEnable(false);
                parentBase.CurtainDefault3D.SetActive(false);
                parentBase.popupHide = true;
            };
            parentBase.farmPopUpMachicom.ChangeTempBtnFunc(func);
            // リンク設定の場合はリンク機能の再定義をする.
            if (popUpData.linkId == 10) {
                func.onUpAsButton = parentBase.farmPopUpMachicom.OnPresent;
            }
            parentBase.farmPopUpMachicom.ChangeLiskBtnFunc(func);
            parentBase.farmPopUpMachicom.Rise();
        } else {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string explain = string.Empty;
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
            // Code 1 means the event is not being held, 2 means the conditions are not met, and 3
            // means the reward was already received. Other codes get the generic error.
            case 1:
                explain = "街コンが未開催です";
                break;
            case 2:
                explain = "条件を達成していません";
                break;
            case 3:
                explain = "すでに受取済みです";
                break;
            default:
                explain = "街コンエラーが発生しました";
                break;
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("MainFarm", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
    }
    
    // 農園拡張のレスポンス.
    public void getRequestFarmLevelup(ApiRequest.Result result)
    {
        // Handles "farm.levelup" for both farms. On success it reloads the farm data and placed
        // objects, then queues the field-expansion show in checkShow with ShowInit; on failure it
        // shows an error and reloads MainFarm.
        CommonFunc.Instance().debugLog("RequestFarmLevelup");
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            // 処理中の場合.
            return;
        }
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestFarmLevelup ok");
            // ファームの更新情報.
            IDictionary res = (IDictionary)Json.Deserialize(result.text);
            parentBase.shortMenu.shortMenuActive(false, false);
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(true);
            parentBase.SetGUIActive(false);
            // The farm data from the response is applied before the objects are re-placed. The
            // re-placement step depends on the selected farm type.
            uData.setFarmData(res);
            if (gData.m_selectFarmType == FarmType.Own) {
                // Only the own farm also runs setOwnEventCostDown. Farm types other than own or
                // couple use setPutFRIObject.
                uData.setOwnEventCostDown();
                uData.setPutOWNObject();
            } else if (gData.m_selectFarmType == FarmType.Couple) {
                // 拡張は作物と地面の情報を上書きしないとダメ.
                uData.setPutCOUObject();
            } else {
                uData.setPutFRIObject();
            }
            if (gData.m_selectFarmType != FarmType.Couple) {
                // For non-couple farms the queued shows are cleared first. The own-farm level-up
                // is then the only show, with the new field level, zero exp and the field-add
                // flag.
                parentBase.checkShow.setClear();
                parentBase.scene = MainFarmBase.Scene.ShowInit;
                parentBase.checkShow.setNextScene(parentBase.baseScene);
                // 自分または友達の自由ファーム時のレベルのみ.
                parentBase.checkShow.ownFarmLevelUpShowInfo.Level = uData.m_farmFieldLevel;
                parentBase.checkShow.ownFarmLevelUpShowInfo.exp = 0;
                parentBase.checkShow.ownFarmLevelUpShowInfo.fieldAddShowFlag = true;
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                func.onUpAsButton = (GUI3DTextureBase gu) => {
                    parentBase.checkShow.setOwnFarmLevelUpShow();
                };
                // Tapping OwnFarmLevelUpObj starts setOwnFarmLevelUpShow.
                parentBase.checkShow.OwnFarmLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
            } else {
                // The couple path queues the couple-farm show without calling setClear, so other
                // queued shows are left in place.
                parentBase.scene = MainFarmBase.Scene.ShowInit;
                parentBase.checkShow.setNextScene(parentBase.baseScene);
                parentBase.checkShow.coupleFarmLevelUpShowInfo.Level = uData.m_farmFieldLevel;
                parentBase.checkShow.coupleFarmLevelUpShowInfo.exp = 0;
                parentBase.checkShow.coupleFarmLevelUpShowInfo.fieldAddShowFlag = true;
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                func.onUpAsButton = (GUI3DTextureBase gu) => {
                    parentBase.checkShow.setCoupleFarmLevelUpShow();
                };
                parentBase.checkShow.CoupleFarmLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
            }
        } else {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string explain = string.Empty;
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
            // Code 1 means a limit blocks the purchase, 2 a farm level too low, 3 no further
            // expansion, 4 too few diamonds and 5 too few points. Other codes get the generic
            // expansion error.
            case 1:
                explain = "制限により購入できません";
                break;
            case 2:
                explain = "農園レベルが足りません";
                break;
            case 3:
                explain = "これ以上拡張できません";
                break;
            case 4:
                explain = "ダイヤが足りません";
                break;
            case 5:
                explain = "ポイントが足りません";
                break;
            default:
                explain = "拡張エラーが発生しました";
                break;
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("MainFarm", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
    }

    // 離婚確認のレスポンス.
    public void getRequestCoupleDivorceConfirm(ApiRequest.Result result)
    {
        // Handles "couple.confirm_divorce". On success it applies any user level-up from the
        // response, queues its show, sets popupHide and clears m_divorce.coupleIdx; on failure it
        // shows an error and reloads MainFarm.
        CommonFunc.Instance().debugLog("RequestCoupleDivorceConfirm");
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            // 処理中の場合.
            return;
        }
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestCoupleDivorceConfirm ok");
            // 確認後の報酬見せ.
            // 離婚完了の報酬はここに来ないので注意.
            IDictionary res = (IDictionary)Json.Deserialize(result.text);
            parentBase.shortMenu.shortMenuActive(false, false);
            parentBase.SetTouchEnable(false);
            parentBase.CurtainDefault3D.SetActive(true);
            parentBase.SetGUIActive(false);
            bool levelupFlag = false;
            // The farm level-up show is queued only when the response carries a non-null "levelup"
            // dictionary. That dictionary is applied to the user data before the show reads
            // uData.m_user.level.
            if (res.Contains("levelup") && res["levelup"] != null) {
                levelupFlag = true;
                IDictionary levelupDic = (IDictionary)res["levelup"];
                uData.setUserLevelUp(levelupDic);
            }

            if (levelupFlag) {
                parentBase.scene = MainFarmBase.Scene.ShowInit;
                parentBase.checkShow.setNextScene(parentBase.baseScene);
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                parentBase.checkShow.farmLevelUpShowInfo.Level = uData.m_user.level;
                // The exp shown comes from parentBase.rewardExperience, not from the response.
                parentBase.checkShow.farmLevelUpShowInfo.exp = parentBase.rewardExperience;
                func.onUpAsButton = (GUI3DTextureBase gu) => {
                    parentBase.checkShow.setFarmLevelUpShow();
                };
                parentBase.checkShow.FarmLevelUpObj.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
            }

            // popupHide is set and coupleIdx cleared on every successful response, with or without
            // a level-up. Clearing coupleIdx is what stops checkMyPagePopup raising the divorce
            // popup again.
            parentBase.popupHide = true;
            uData.m_divorce.coupleIdx = -1;
        } else {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string explain = string.Empty;
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
            // Code 1 means the divorce record was not found and 2 means it was already confirmed.
            // Other codes get the generic divorce-confirmation error.
            case 1:
                explain = "離婚データが見つかりませんでした";
                break;
            case 2:
                explain = "すでに確認済みです";
                break;
            default:
                explain = "離婚確認エラーが発生しました";
                break;
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
            func.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("MainFarm", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(func);
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
    }
#endregion.
}
