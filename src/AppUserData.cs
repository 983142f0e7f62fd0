/*
 * Holds one client-side copy of a player's farm-game state and rebuilds it from server responses
 * that arrive as non-generic IDictionary and IList trees. Most set methods first reset each field
 * they own to a default and then overwrite it from keys that are present and non-null, so a key
 * missing from the response clears the old value. Query and mutation helpers then read and change
 * the lists in place. The AP helpers share one cost formula that ends in checkEventCostDown. Many
 * helpers default to the m_ lists but accept another list or UserStatus, so the same logic can run
 * on another player's data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザーデータを管理
/// </summary>
public class AppUserData {
    // ユーザーデータ

    // ユーザーステータス
    public UserStatus m_user;
    // 季節による影響値
    public float m_scarecrowTime;

    // 持ち物
    // 作物
    public List<UserHaveCrop> m_haveCrop;
    // 畑に設置している作物
    public List<UserPutCrop> m_putCrop;
    // 畑の状態
    public List<UserField> m_field;
    /// <summary>
    /// Written by setFarmData and setFarmFieldLevel from the "level" key of the farm block; both
    /// reset it to 0 first, so a block without that key leaves 0 rather than the earlier level.
    /// </summary>
    public int m_farmFieldLevel;
    /// <summary>
    /// Filled from harvest_up_rate in setFarmData and reset to 0 whenever a farm block arrives;
    /// setOwnEventCostDown copies it into m_MYharvestUpRate.
    /// </summary>
    public int m_harvestUpRate;
    /// <summary>
    /// Filled from event_harvest_up_rate alongside its expiry string on the next line; no method in
    /// this class applies it to a harvest amount.
    /// </summary>
    public int m_eventHarvestUpRate;
    /// <summary>
    /// Starts as an empty string in the constructor, but setFarmData resets it to the epoch text
    /// whenever a farm block arrives, so after the first farm load it is never empty.
    /// </summary>
    public string m_eventHarvestUpExpiry;
    /// <summary>
    /// A per-mille rate: checkEventCostDown subtracts cost * rate / 1000 while
    /// m_eventCostDownExpiry is still in the future, so a rate of 200 takes 200/1000 off an AP
    /// cost.
    /// </summary>
    public int m_eventCostDownRate;
    /// <summary>
    /// Parsed by CommonFunc.setDateTime and compared with local DateTime.Now in checkEventCostDown;
    /// the empty string set by the constructor skips the discount entirely.
    /// </summary>
    public string m_eventCostDownExpiry;
    /// <summary>
    /// The MY fields are a snapshot written only by setOwnEventCostDown. The constructor does not
    /// assign them, so the ints start at 0 and the strings at null until that method runs.
    /// </summary>
    public int m_MYharvestUpRate;
    public int m_MYeventHarvestUpRate;
    public string m_MYeventHarvestUpExpiry;
    public int m_MYeventCostDownRate;
    public string m_MYeventCostDownExpiry;

    // オブジェクト
    public List<UserHaveObject> m_haveObject;
    // 畑に設置しているオブジェクト
    public List<UserPutObject> m_putObject;

    // 着せ替え
    // アイテム
    public List<UserHaveAvatar> m_haveAvatar;
    // 着ている着せ替え
    public UserWearAvatar m_wearAvatar;

    // アイテム
    public List<UserItem> m_item;

    // ギフト
    public List<UserGift> m_gift;

    // 家
    public UserHouse m_house;

    // 保管中アイテム
    public List<UserSavedItem> m_savedItem;

    // 家族データ
    public FarmCouple m_farmCouple;
    /// <summary>
    /// Written by setFarmUser from divorce_bonus, and reset to an empty string on each call when
    /// the key is absent.
    /// </summary>
    public string m_divorceBonusExpiry;
    /// <summary>
    /// setFarmUser overwrites m_divorceBonusExpiry on every call, whichever farm is shown, but
    /// copies it here only while the selected farm type is Own. Loading someone else's farm
    /// therefore keeps the value from the last Own load.
    /// </summary>
    public string m_MYdivorceBonusExpiry;

    /// <summary>
    /// Allocated in the constructor; setDivorceInfo fills a DivorceInfo passed by ref, which
    /// callers can point at this field.
    /// </summary>
    public DivorceInfo m_divorce;

    // 友達データ
    public FriendStatus m_friendStatus;

    // オブジェクト配置位置のみに通信したデータ
    public List<UserPutObject> m_putOWNObject;
    /// <summary>
    /// Filled by setPutCOUObject with clone() results of m_putObject entries; the next field is
    /// filled the same way by setPutFRIObject.
    /// </summary>
    public List<UserPutObject> m_putCOUObject;
    public List<UserPutObject> m_putFRIObject;

    // コンストラクタ
    public AppUserData() {
        // 季節による影響値
        m_scarecrowTime = 0f;
        // These int assignments repeat the language default of 0. The empty expiry strings matter
        // more: checkEventCostDown skips the discount for an empty expiry, so no discount applies
        // before setFarmData runs.
        m_farmFieldLevel = 0;
        m_harvestUpRate = 0;
        m_eventHarvestUpRate = 0;
        m_eventHarvestUpExpiry = string.Empty;
        m_eventCostDownRate = 0;
        m_eventCostDownExpiry = string.Empty;
        // ユーザーデータ
        m_user = new UserStatus();
        // Every collection and status object is allocated before Init below, because Init's
        // helpers write into some of them.
        m_haveCrop = new List<UserHaveCrop>();
        m_putCrop = new List<UserPutCrop>();
        m_field = new List<UserField>();
        m_haveObject = new List<UserHaveObject>();
        m_putObject = new List<UserPutObject>();
        m_haveAvatar = new List<UserHaveAvatar>();
        m_wearAvatar = new UserWearAvatar();
        m_item = new List<UserItem>();
        m_gift = new List<UserGift>();
        m_house = new UserHouse();
        m_savedItem = new List<UserSavedItem>();
        m_farmCouple = new FarmCouple();
        m_divorce = new DivorceInfo();
        m_friendStatus = new FriendStatus();

        // Must come after the allocations above: InitWearAvatar assigns lists on m_wearAvatar and
        // InitItem adds to m_item, so calling Init earlier would throw NullReferenceException.
        Init();

        // These three lists are created after Init; no Init helper touches them.
        m_putOWNObject = new List<UserPutObject>();
        m_putCOUObject = new List<UserPutObject>();
        m_putFRIObject = new List<UserPutObject>();
    }

    /// <summary>
    /// 情報更新
    /// </summary>
    public bool Init() {
        // Of the Init helpers called here, only InitWearAvatar and InitItem change state; the rest
        // have empty bodies. Calling Init a second time appends another 20 entries to m_item,
        // because InitItem does not clear the list, and replaces both id lists on m_wearAvatar
        // with new empty ones.
        InitUserStatus();
        InitHaveCrop();
        InitPutCrop();
        InitHaveObject();
        InitPutObject();
        InitHaveAvatar();
        InitWearAvatar();
        InitItem();
        InitGift();

        // No step above can report failure, so the result is always true.
        return true;
    }

    /// <summary>
    /// ユーザーステータス情報クリア
    /// </summary>
    void InitUserStatus() {
        
    }

    public void setUserStatus(IDictionary data, UserStatus user = null)
    {
        // A null user makes the call write into m_user. Passing another UserStatus lets the same
        // parser fill another player's status without touching this player's own.
        if (user == null) {
            user = m_user;
        }

        // ユーザーid
        user.setId(0);
        // Pattern used for every key below: write the default first, then parse only when the key
        // exists and its value is non-null. For example, a response without "user_id" leaves id 0,
        // not the previous id. int.Parse throws FormatException or OverflowException on bad text,
        // and any fields already written before the throw stay changed.
        if (data.Contains("user_id") && data["user_id"] != null) {
            user.setId(int.Parse(data["user_id"].ToString()));
        }
        // ユーザー名前
        user.setName(string.Empty);
        if (data.Contains("name") && data["name"] != null) {
            user.setName(data["name"].ToString());
        }
        // AP
        user.setAp(0);
        if (data.Contains("ap_now") && data["ap_now"] != null) {
            user.setAp(int.Parse(data["ap_now"].ToString()));
        }
        user.setApMax(0);
        if (data.Contains("ap_max") && data["ap_max"] != null) {
            user.setApMax(int.Parse(data["ap_max"].ToString()));
        }
        user.setApInterval(0);
        if (data.Contains("ap_interval") && data["ap_interval"] != null) {
            user.setApInterval(int.Parse(data["ap_interval"].ToString()));
        }
        // Str
        user.setStr(0);
        if (data.Contains("str") && data["str"] != null) {
            user.setStr(int.Parse(data["str"].ToString()));
        }
        // Inteliigence
        user.setInte(0);
        if (data.Contains("int") && data["int"] != null) {
            user.setInte(int.Parse(data["int"].ToString()));
        }
        // アトラクション
        user.setAtr(0);
        if (data.Contains("atr") && data["atr"] != null) {
            user.setAtr(int.Parse(data["atr"].ToString()));
        }
        user.setApBase(0);
        if (data.Contains("base_ap") && data["base_ap"] != null) {
            user.setApBase(int.Parse(data["base_ap"].ToString()));
        }
        user.setStrBase(0);
        if (data.Contains("base_str") && data["base_str"] != null) {
            user.setStrBase(int.Parse(data["base_str"].ToString()));
        }
        user.setInteBase(0);
        if (data.Contains("base_int") && data["base_int"] != null) {
            user.setInteBase(int.Parse(data["base_int"].ToString()));
        }
        user.setAtrBase(0);
        if (data.Contains("base_atr") && data["base_atr"] != null) {
            user.setAtrBase(int.Parse(data["base_atr"].ToString()));
        }
        user.setApAva(0);
        if (data.Contains("avatar_ap") && data["avatar_ap"] != null) {
            user.setApAva(int.Parse(data["avatar_ap"].ToString()));
        }
        user.setStrAva(0);
        if (data.Contains("avatar_str") && data["avatar_str"] != null) {
            user.setStrAva(int.Parse(data["avatar_str"].ToString()));
        }
        user.setInteAva(0);
        if (data.Contains("avatar_int") && data["avatar_int"] != null) {
            user.setInteAva(int.Parse(data["avatar_int"].ToString()));
        }
        user.setAtrAva(0);
        if (data.Contains("avatar_atr") && data["avatar_atr"] != null) {
            user.setAtrAva(int.Parse(data["avatar_atr"].ToString()));
        }
        user.setApObj(0);
        if (data.Contains("object_ap") && data["object_ap"] != null) {
            user.setApObj(int.Parse(data["object_ap"].ToString()));
        }
        user.setStrObj(0);
        if (data.Contains("object_str") && data["object_str"] != null) {
            user.setStrObj(int.Parse(data["object_str"].ToString()));
        }
        user.setInteObj(0);
        if (data.Contains("object_int") && data["object_int"] != null) {
            user.setInteObj(int.Parse(data["object_int"].ToString()));
        }
        user.setAtrObj(0);
        if (data.Contains("object_atr") && data["object_atr"] != null) {
            user.setAtrObj(int.Parse(data["object_atr"].ToString()));
        }
        user.setFarmMax(0);
        if (data.Contains("field_max") && data["field_max"] != null) {
            user.setFarmMax(int.Parse(data["field_max"].ToString()));
        }
        // レベル
        user.setLevel(0);
        if (data.Contains("level") && data["level"] != null) {
            user.setLevel(int.Parse(data["level"].ToString()));
        }
        // 家族レベル
        user.setMarriyLevel(0);
        if (data.Contains("klevel") && data["klevel"] != null) {
            user.setMarriyLevel(int.Parse(data["klevel"].ToString()));
        }
        // 経験値
        user.setExp(0);
        if (data.Contains("exp_now") && data["exp_now"] != null) {
            user.setExp(int.Parse(data["exp_now"].ToString()));
        }
        // 次のレベルまでの経験値
        user.setExpNext(0);
        if (data.Contains("exp_next") && data["exp_next"] != null) {
            user.setExpNext(int.Parse(data["exp_next"].ToString()));
        }
        // 性別
        user.setSex(SexEnum.Man);
        if (data.Contains("sex") && data["sex"] != null) {
            // The parsed integer is cast straight to SexEnum. A C# enum cast does not check the
            // range, so an unexpected number is stored as it stands. Man is used only when the key
            // is missing or null.
            user.setSex((SexEnum)(int.Parse(data["sex"].ToString())));
        }
        // 願望
        user.setWishType(WishTypeEnum.Economic);
        if (data.Contains("wish_type") && data["wish_type"] != null) {
            // Same direct enum cast as sex; Economic is the fallback when wish_type is missing or
            // null.
            user.setWishType((WishTypeEnum)(int.Parse(data["wish_type"].ToString())));
        }

        user.setDivorceNum(0);
        if (data.Contains("divorce_num") && data["divorce_num"] != null) {
            user.setDivorceNum(int.Parse(data["divorce_num"].ToString()));
        }

        // ゴールド
        user.setMoney(0);
        if (data.Contains("money") && data["money"] != null) {
            // money, total_assets and gold are parsed with long.Parse and the other counters with
            // int.Parse, so only these three accept values above int.MaxValue.
            user.setMoney(long.Parse(data["money"].ToString()));
        }
        // 能力ポイント
        user.setStatusPt(0);
        if (data.Contains("status_pt") && data["status_pt"] != null) {
            user.setStatusPt(int.Parse(data["status_pt"].ToString()));
        }
        // 作物倉庫容量
        user.setCropCap(0);
        if (data.Contains("crop_cap") && data["crop_cap"] != null) {
            user.setCropCap(int.Parse(data["crop_cap"].ToString()));
        }
        // 置物倉庫容量
        user.setObjectCap(0);
        if (data.Contains("object_cap") && data["object_cap"] != null) {
            user.setObjectCap(int.Parse(data["object_cap"].ToString()));
        }
        // 仕立て倉庫容量
        user.setAvatarCap(0);
        if (data.Contains("avatar_item_cap") && data["avatar_item_cap"] != null) {
            user.setAvatarCap(int.Parse(data["avatar_item_cap"].ToString()));
        }
        // 支援倉庫容量
        user.setItemCap(0);
        if (data.Contains("item_cap") && data["item_cap"] != null) {
            user.setItemCap(int.Parse(data["item_cap"].ToString()));
        }
        // 総合資産
        user.setTotalAsset(0);
        if (data.Contains("total_assets") && data["total_assets"] != null) {
            user.setTotalAsset(long.Parse(data["total_assets"].ToString()));
        }
        // 経済値
        user.setEconomic(0);
        if (data.Contains("economic") && data["economic"] != null) {
            user.setEconomic(int.Parse(data["economic"].ToString()));
        }
        // 労働値
        user.setLabor(0);
        if (data.Contains("labor") && data["labor"] != null) {
            user.setLabor(int.Parse(data["labor"].ToString()));
        }
        // 家族index
        user.setCoupleIdx(-1);
        // The couple, partner, circle and divorce ids fall back to -1 rather than 0 when absent.
        // Checks for "no partner" or "no circle" must compare against -1 for data written by this
        // method.
        if (data.Contains("couple_idx") && data["couple_idx"] != null) {
            user.setCoupleIdx(int.Parse(data["couple_idx"].ToString()));
        }
        // 相手ユーザーid
        user.setPartnerUserId(-1);
        if (data.Contains("partner_user_id") && data["partner_user_id"] != null) {
            user.setPartnerUserId(int.Parse(data["partner_user_id"].ToString()));
        }
        // 自動デートon/off
        user.setAutoDate(0);
        if (data.Contains("auto_date") && data["auto_date"] != null) {
            user.setAutoDate(int.Parse(data["auto_date"].ToString()));
        }
        // 自動提案on/off
        user.setAutoPropose(0);
        if (data.Contains("auto_proposal") && data["auto_proposal"] != null) {
            user.setAutoPropose(int.Parse(data["auto_proposal"].ToString()));
        }
        // サークルIndex
        user.setCircleIdx(-1);
        if (data.Contains("circle_idx") && data["circle_idx"] != null) {
            user.setCircleIdx(int.Parse(data["circle_idx"].ToString()));
        }
        // イベントサークルid
        user.setCircleId(-1);
        if (data.Contains("circle_id") && data["circle_id"] != null) {
            user.setCircleId(int.Parse(data["circle_id"].ToString()));
        }
        // Stays an empty string when circle_name is missing, just as name and partner_name do.
        user.setCircleName(string.Empty);
        if (data.Contains("circle_name") && data["circle_name"] != null) {
            user.setCircleName(data["circle_name"].ToString());
        }
        // 離婚を要求したユーザーid
        user.setDivorceUserId(-1);
        if (data.Contains("divorce_user_id") && data["divorce_user_id"] != null) {
            user.setDivorceUserId(int.Parse(data["divorce_user_id"].ToString()));
        }
        // 相手ユーザーの放置日数
        user.setPartnerNeglect(0);
        if (data.Contains("partner_neglect") && data["partner_neglect"] != null) {
            user.setPartnerNeglect(int.Parse(data["partner_neglect"].ToString()));
        }
        // 相手のユーザー名前
        user.setpartnerName(string.Empty);
        if (data.Contains("partner_name") && data["partner_name"] != null) {
            user.setpartnerName(data["partner_name"].ToString());
        }
        // プレゼント未受取個数
        user.setPresentNum(0);
        if (data.Contains("present_num") && data["present_num"] != null) {
            user.setPresentNum(int.Parse(data["present_num"].ToString()));
        }
        user.setCircleinviteNum(0);
        if (data.Contains("circle_invitation_num") && data["circle_invitation_num"] != null) {
            user.setCircleinviteNum(int.Parse(data["circle_invitation_num"].ToString()));
        }
        user.setCircleApplyNum(0);
        if (data.Contains("circle_applicant_num") && data["circle_applicant_num"] != null) {
            user.setCircleApplyNum(int.Parse(data["circle_applicant_num"].ToString()));
        }
        user.setDateReceiveNum(0);
        if (data.Contains("received_date_num") && data["received_date_num"] != null) {
            user.setDateReceiveNum(int.Parse(data["received_date_num"].ToString()));
        }
        user.setPropReceiveNum(0);
        if (data.Contains("received_proposal_num") && data["received_proposal_num"] != null) {
            user.setPropReceiveNum(int.Parse(data["received_proposal_num"].ToString()));
        }
        // 前回のプレゼント受取日時
        user.setLastPresentDttm(string.Empty);
        if (data.Contains("last_present_dttm") && data["last_present_dttm"] != null) {
            user.setLastPresentDttm(data["last_present_dttm"].ToString());
        }
        // 家の等級
        user.setHouseGrade(0);
        if (data.Contains("house_grade") && data["house_grade"] != null) {
            user.setHouseGrade(int.Parse(data["house_grade"].ToString()));
        }
        // ゴールデンチップ数
        user.setGoldChip(0);
        if (data.Contains("gold_chip") && data["gold_chip"] != null) {
            user.setGoldChip(int.Parse(data["gold_chip"].ToString()));
        }
        // This array is replaced by the one splitDateTime returns; its initial contents are never
        // read.
        int[] splitDttm = new int[6];
        // ap自動回復時間
        string apUpdateDttm = "1970-01-01 00:00:00";
        // Starts from the epoch text, so a missing ap_update_dttm converts to the same timestamp
        // as the epoch.
        if (data.Contains("ap_update_dttm") && data["ap_update_dttm"] != null) {
            apUpdateDttm = data["ap_update_dttm"].ToString();
        }
        // Any text containing the all-zero datetime is replaced with the epoch text before
        // splitting, so it also converts to the epoch timestamp.
        if (apUpdateDttm.Contains("0000-00-00 00:00:00")) {
            apUpdateDttm = "1970-01-01 00:00:00";
        }
        // The six components are passed in order to getUnixTime, and the AP update time is stored
        // as that number; the other datetimes in this class are stored as strings.
        splitDttm = CommonFunc.Instance().splitDateTime(apUpdateDttm, false);
        user.setApUpdateDttm(CommonFunc.Instance().getUnixTime(
            splitDttm[0],
            splitDttm[1],
            splitDttm[2],
            splitDttm[3],
            splitDttm[4],
            splitDttm[5]
        ));
        // コメント
        string comment = "ようこそいらっしゃいました。お気軽にメッセージを残していってね。";
        // When no comment comes from the server, a fixed Japanese welcome message is stored
        // instead of an empty string. setUserProfile and setBoardOwner use the same text.
        if (data.Contains("comment") && data["comment"] != null) {
            comment = data["comment"].ToString();
        }
        user.setComment(comment);

        // 離婚成立予定日時
        string tmpDttm = string.Empty;
        // The scheduled divorce time stays as raw text and becomes an empty string when absent,
        // unlike the other datetimes here, which fall back to the epoch text.
        if (data.Contains("divorce_dttm") && data["divorce_dttm"] != null) {
            tmpDttm = data["divorce_dttm"].ToString();
        }
        user.setDivorceDttm(tmpDttm);

        // ゴールド
        user.setGold(0);
        if (data.Contains("gold") && data["gold"] != null) {
            // Gold is parsed last; if a field above throws, gold keeps whatever value it had
            // before this call.
            user.setGold(long.Parse(data["gold"].ToString()));
        }
    }

    public void setUserParam(IDictionary search)
    {
        // Does something only when "user_param" exists. Its value is cast to IDictionary without a
        // null check, so the key must hold a dictionary.
        if (search.Contains("user_param"))
        {
            setPrivateUserParam((IDictionary)search["user_param"]);
        }
    }

    private void setPrivateUserParam(IDictionary data)
    {
        // Always writes m_user; no other UserStatus can be targeted. It parses a subset of
        // setUserStatus's keys plus "restriction", and the AP update time goes through the same
        // epoch conversion.
        UserStatus user = m_user;
        // ユーザーid
        user.setId(0);
        if (data.Contains("user_id") && data["user_id"] != null)
        {
            user.setId(int.Parse(data["user_id"].ToString()));
        }
        // ユーザー名前
        user.setName(string.Empty);
        if (data.Contains("name") && data["name"] != null)
        {
            user.setName(data["name"].ToString());
        }
        // AP
        user.setAp(0);
        if (data.Contains("ap_now") && data["ap_now"] != null)
        {
            user.setAp(int.Parse(data["ap_now"].ToString()));
        }
        user.setApMax(0);
        if (data.Contains("ap_max") && data["ap_max"] != null)
        {
            user.setApMax(int.Parse(data["ap_max"].ToString()));
        }
        user.setApInterval(0);
        if (data.Contains("ap_interval") && data["ap_interval"] != null)
        {
            user.setApInterval(int.Parse(data["ap_interval"].ToString()));
        }
        // レベル
        user.setLevel(0);
        if (data.Contains("level") && data["level"] != null)
        {
            user.setLevel(int.Parse(data["level"].ToString()));
        }
        // 家族レベル
        user.setMarriyLevel(0);
        if (data.Contains("klevel") && data["klevel"] != null)
        {
            user.setMarriyLevel(int.Parse(data["klevel"].ToString()));
        }
        // 経験値
        user.setExp(0);
        if (data.Contains("exp_now") && data["exp_now"] != null)
        {
            user.setExp(int.Parse(data["exp_now"].ToString()));
        }
        // 次のレベルまでの経験値
        user.setExpNext(0);
        if (data.Contains("exp_next") && data["exp_next"] != null)
        {
            user.setExpNext(int.Parse(data["exp_next"].ToString()));
        }
        // 性別
        user.setSex(SexEnum.Man);
        if (data.Contains("sex") && data["sex"] != null)
        {
            user.setSex((SexEnum)(int.Parse(data["sex"].ToString())));
        }

        // 正負の残高
        user.setGold(0);
        if (data.Contains("gold") && data["gold"] != null) {
            user.setGold(long.Parse(data["gold"].ToString()));
        }
        // 現金
        user.setMoney(0);
        if (data.Contains("money") && data["money"] != null) {
            user.setMoney(long.Parse(data["money"].ToString()));
        }

        // 使用停止フラグ
        user.setRestriction(0);
        if (data.Contains("restriction") && data["restriction"] != null) {
            // Restriction flag read as an int; 0 is stored when the key is missing or null.
            user.setRestriction(int.Parse(data["restriction"].ToString()));
        }

        // 家族index
        user.setCoupleIdx(0);
        // Here the family index falls back to 0, whereas setUserStatus, setUserProfile and the
        // couple methods fall back to -1.
        if (data.Contains("couple_idx") && data["couple_idx"] != null) {
            user.setCoupleIdx(int.Parse(data["couple_idx"].ToString()));
        }

        // ゴールデンチップ数
        user.setGoldChip(0);
        if (data.Contains("gold_chip") && data["gold_chip"] != null) {
            user.setGoldChip(int.Parse(data["gold_chip"].ToString()));
        }


        int[] splitDttm = new int[6];
        // ap自動回復時間
        string apUpdateDttm = "1970-01-01 00:00:00";
        // Same conversion as setUserStatus: a missing or all-zero datetime becomes the epoch
        // before it is split and turned into unix time.
        if (data.Contains("ap_update_dttm") && data["ap_update_dttm"] != null)
        {
            apUpdateDttm = data["ap_update_dttm"].ToString();
        }
        if (apUpdateDttm.Contains("0000-00-00 00:00:00"))
        {
            apUpdateDttm = "1970-01-01 00:00:00";
        }
        splitDttm = CommonFunc.Instance().splitDateTime(apUpdateDttm, false);
        user.setApUpdateDttm(CommonFunc.Instance().getUnixTime(
            splitDttm[0],
            splitDttm[1],
            splitDttm[2],
            splitDttm[3],
            splitDttm[4],
            splitDttm[5]
        ));
    }

    /// <summary>
    /// ユーザー情報設定
    /// </summary>
    /// <param name="data"></param>
    public void setUserProfile(IDictionary data, UserStatus user = null)
    {
        // Parses a profile of any user, often into a separate UserStatus. Some steps depend on
        // order: the birthday default below reads birthPublic, which this method sets a little
        // earlier from birth_public.
        if (user == null) {
            user = m_user;
        }

        // ユーザーid
        user.setId(0);
        if (data.Contains("user_id") && data["user_id"] != null) {
            user.setId(int.Parse(data["user_id"].ToString()));
        }
        // ユーザー名前
        user.setName(string.Empty);
        if (data.Contains("name") && data["name"] != null) {
            user.setName(data["name"].ToString());
        }
        // レベル
        user.setLevel(0);
        if (data.Contains("level") && data["level"] != null) {
            user.setLevel(int.Parse(data["level"].ToString()));
        }
        // 家族レベル
        user.setMarriyLevel(0);
        if (data.Contains("klevel") && data["klevel"] != null) {
            user.setMarriyLevel(int.Parse(data["klevel"].ToString()));
        }
        // 性別
        user.setSex(SexEnum.Man);
        if (data.Contains("sex") && data["sex"] != null) {
            user.setSex((SexEnum)(int.Parse(data["sex"].ToString())));
        }

        user.setApMax(0);
        if (data.Contains("ap_max") && data["ap_max"] != null) {
            user.setApMax(int.Parse(data["ap_max"].ToString()));
        }
        // Str
        user.setStr(0);
        if (data.Contains("str") && data["str"] != null) {
            user.setStr(int.Parse(data["str"].ToString()));
        }
        // Intelgence
        user.setInte(0);
        if (data.Contains("int") && data["int"] != null) {
            user.setInte(int.Parse(data["int"].ToString()));
        }
        // アトラクション
        user.setAtr(0);
        if (data.Contains("atr") && data["atr"] != null) {
            user.setAtr(int.Parse(data["atr"].ToString()));
        }
        // 経験値
        user.setExp(0);
        if (data.Contains("exp_now") && data["exp_now"] != null) {
            user.setExp(int.Parse(data["exp_now"].ToString()));
        }
        // 次のレベルまでの経験値
        user.setExpNext(0);
        if (data.Contains("exp_next") && data["exp_next"] != null) {
            user.setExpNext(int.Parse(data["exp_next"].ToString()));
        }
        // 家族経験値
        user.setMarriageExp(0);
        if (data.Contains("kexp_now") && data["kexp_now"] != null) {
            user.setMarriageExp(int.Parse(data["kexp_now"].ToString()));
        }
        // 家族次のレベルまでの経験値
        user.setMarriageExpNext(0);
        if (data.Contains("kexp_next") && data["kexp_next"] != null) {
            user.setMarriageExpNext(int.Parse(data["kexp_next"].ToString()));
        }

        // 総合資産
        user.setTotalAsset(0);
        if (data.Contains("total_assets") && data["total_assets"] != null) {
            user.setTotalAsset(long.Parse(data["total_assets"].ToString()));
        }
        // 経済値
        user.setEconomic(0);
        if (data.Contains("economic") && data["economic"] != null) {
            user.setEconomic(int.Parse(data["economic"].ToString()));
        }

        // 離婚回数
        user.setDivorceNum(0);
        if (data.Contains("divorce_num") && data["divorce_num"] != null) {
            user.setDivorceNum(int.Parse(data["divorce_num"].ToString()));
        }
        
        // 家族index
        user.setCoupleIdx(-1);
        if (data.Contains("couple_idx") && data["couple_idx"] != null) {
            user.setCoupleIdx(int.Parse(data["couple_idx"].ToString()));
        }

        // コード
        user.setCode(0);
        if (data.Contains("code") && data["code"] != null) {
            user.setCode(int.Parse(data["code"].ToString()));
        }

        // 自分がブラックリスト状態かのフラグ
        user.setBlackListFlag(false);
        if (data.Contains("black") && data["black"] != null) {
            // Any nonzero "black" value becomes true, and 0 becomes false; a missing key also
            // gives false.
            user.setBlackListFlag(int.Parse(data["black"].ToString()) == 0 ? false : true);
        }

        // フレンド状態
        user.setFriend(0);
        if (data.Contains("friend") && data["friend"] != null) {
            user.setFriend(int.Parse(data["friend"].ToString()));
        }

        // 誕生日公開設定
        user.setBirthPublic(0);
        // Must stay above the birthday block, which reads user.birthPublic to choose its default.
        if (data.Contains("birth_public") && data["birth_public"] != null) {
            user.setBirthPublic(int.Parse(data["birth_public"].ToString()));
        }

        // 提案可能な回数
        user.setProposeNum(0);
        if (data.Contains("proposal_cnt") && data["proposal_cnt"] != null) {
            user.setProposeNum(int.Parse(data["proposal_cnt"].ToString()));
        }
        // 提案中ステータス
        user.setSendProposeStatus(0);
        if (data.Contains("send_proposal_status") && data["send_proposal_status"] != null) {
            user.setSendProposeStatus(int.Parse(data["send_proposal_status"].ToString()));
        }
        // 提案受付中ステータス
        user.setRecvProposeStatus(0);
        if (data.Contains("recv_proposal_status") && data["recv_proposal_status"] != null) {
            user.setRecvProposeStatus(int.Parse(data["recv_proposal_status"].ToString()));
        }
        // GOODの数
        user.setGoodNum(0);
        if (data.Contains("good_num") && data["good_num"] != null) {
            user.setGoodNum(int.Parse(data["good_num"].ToString()));
        }
        // 友人度
        user.setFriendship(0);
        if (data.Contains("friendship") && data["friendship"] != null) {
            user.setFriendship(int.Parse(data["friendship"].ToString()));
        }

        // コメント
        string comment = "ようこそいらっしゃいました。お気軽にメッセージを残していってね。";
        if (data.Contains("comment") && data["comment"] != null) {
            comment = data["comment"].ToString();
        }
        user.setComment(comment);
        // ユーザーの最終ログイン日時
        string lastLoginDttm = "1970-01-01 00:00:00";
        if (data.Contains("last_login_dttm") && data["last_login_dttm"] != null) {
            lastLoginDttm = data["last_login_dttm"].ToString();
        }
        user.setLastLoginDttm(lastLoginDttm);
        // 誕生日
        string birthDttm = "1970-01-01";
        // When birth_public is 0 or missing, the default switches to the shorter month-day text
        // set below. A birth_dt from the server still replaces either default, so the chosen
        // default matters only when birth_dt is absent.
        if (user.birthPublic == 0) {
            birthDttm = "01-01"; //非公開
        }
        if (data.Contains("birth_dt") && data["birth_dt"] != null) {
            birthDttm = data["birth_dt"].ToString();
        }
        // A midnight time part is appended to whichever text was chosen, so the stored birthday
        // always has a date-then-time shape, even for the short private default.
        birthDttm = birthDttm + " 00:00:00";
        user.setBirthDttm(birthDttm);
        // プロポーズ送信済みの有効期限
        string sproposeDttm = "1970-01-01 00:00:00";
        if (data.Contains("send_proposal_expiry") && data["send_proposal_expiry"] != null) {
            sproposeDttm = data["send_proposal_expiry"].ToString();
        }
        // The proposal expiries are stored as text with the epoch fallback. Code comparing them
        // against the current time sees a missing value as long expired.
        user.setSendProposeExpliry(sproposeDttm);
        // プロポーズ受領済みの有効期限
        string rproposeDttm = "1970-01-01 00:00:00";
        if (data.Contains("recv_proposal_expiry") && data["recv_proposal_expiry"] != null) {
            rproposeDttm = data["recv_proposal_expiry"].ToString();
        }
        user.setRecvProposeExpliry(rproposeDttm);
        // 着せ替えが「ステキ」と言われた日時
        string goodDttm = "1970-01-01 00:00:00";
        if (data.Contains("avatar_good_dttm") && data["avatar_good_dttm"] != null) {
            goodDttm = data["avatar_good_dttm"].ToString();
        }
        user.setAvatarGoodDttm(goodDttm);
        // プレゼント送信日時
        string presentDttm = "1970-01-01 00:00:00";
        if (data.Contains("present_dttm") && data["present_dttm"] != null) {
            presentDttm = data["present_dttm"].ToString();
        }
        // present_dttm fills the same field that setUserStatus fills from last_present_dttm and
        // setPresentStatus from last_dttm, so whichever method runs last decides the stored value.
        user.setLastPresentDttm(presentDttm);
    }


    public void setFarmUser(IDictionary data, UserStatus user = null) {
        // Partial update for a farm view: only str, int, field_max and farm_pt change on the
        // status; everything else is left as it was.
        if (user == null) {
            user = m_user;
        }
        // Str
        user.setStr(0);
        if (data.Contains("str") && data["str"] != null) {
            user.setStr(int.Parse(data["str"].ToString()));
        }
        // Inteliigence
        user.setInte(0);
        if (data.Contains("int") && data["int"] != null) {
            user.setInte(int.Parse(data["int"].ToString()));
        }

        user.setFarmMax(0);
        if (data.Contains("field_max") && data["field_max"] != null) {
            user.setFarmMax(int.Parse(data["field_max"].ToString()));
        }
        user.setFarmPt(0);
        if (data.Contains("farm_pt") && data["farm_pt"] != null) {
            user.setFarmPt(int.Parse(data["farm_pt"].ToString()));
        }
        // 離婚割引期限
        m_divorceBonusExpiry = string.Empty;
        // The bonus expiry is reset on every call, so loading a farm whose data has no
        // divorce_bonus clears the value left by the previous farm.
        if(data.Contains("divorce_bonus") && data["divorce_bonus"] != null)
        {
            m_divorceBonusExpiry = data["divorce_bonus"].ToString();
        }
        // 自分のフレンドリスト表示なら、同時に自分の更新データも作る
        if(AppFunc.Instance().getGameData().m_selectFarmType == FarmType.Own){
			// The copy is only made for FarmType.Own. Otherwise the MY value is left as it was.
			m_MYdivorceBonusExpiry = m_divorceBonusExpiry;
		}
    }

    public void setFarmOwnerUser(IDictionary data, UserStatus user = null) {
        // Fills only the header of the farm being shown: id, name, level, sex and house grade. Any
        // other field on the target status keeps its old value.
        if (user == null) {
            user = m_user;
        }
        // id
        user.setId(0);
        if (data.Contains("user_id") && data["user_id"] != null) {
            user.setId(int.Parse(data["user_id"].ToString()));
        }
        // name
        user.setName(string.Empty);
        if (data.Contains("name") && data["name"] != null) {
            user.setName(data["name"].ToString());
        }
        // level
        user.setLevel(0);
        if (data.Contains("level") && data["level"] != null) {
            user.setLevel(int.Parse(data["level"].ToString()));
        }
        // 性別
        user.setSex(SexEnum.Man);
        if (data.Contains("sex") && data["sex"] != null) {
            user.setSex((SexEnum)(int.Parse(data["sex"].ToString())));
        }
        // 家の等級
        user.setHouseGrade(0);
        if (data.Contains("house_grade") && data["house_grade"] != null) {
            user.setHouseGrade(int.Parse(data["house_grade"].ToString()));
        }
    }


    /// <summary>
    /// ユーザー情報レベル更新設定
    /// </summary>
    /// <param name="data"></param>
    public void setUserLevelUp(IDictionary data, UserStatus user = null)
    {
        // A null user again means m_user. setFarmCouple calls this method on the global user data,
        // passing its own userStatus argument through.
        if (user == null) {
            user = m_user;
        }
        // Unlike most fields, level is not reset first: a payload without "level" keeps the
        // current level.
        if (data.Contains("level") && data["level"] != null) {
            user.setLevel(int.Parse(data["level"].ToString()));
        }
        // beforeLevel defaults to the level as it stands after the line above, and blevel
        // overrides it. For example, level 5 with no blevel gives beforeLevel 5; level 5 with
        // blevel 4 gives 4.
        user.setBeforeLevel(user.level);
        if (data.Contains("blevel") && data["blevel"] != null) {
            user.setBeforeLevel(int.Parse(data["blevel"].ToString()));
        }
        // The base stats, field_max and status_pt are reset to 0 before parsing, so a level-up
        // payload must carry all of them to keep their values.
        user.setApBase(0);
        if (data.Contains("base_ap") && data["base_ap"] != null) {
            user.setApBase(int.Parse(data["base_ap"].ToString()));
        }
        user.setStrBase(0);
        if (data.Contains("base_str") && data["base_str"] != null) {
            user.setStrBase(int.Parse(data["base_str"].ToString()));
        }
        user.setInteBase(0);
        if (data.Contains("base_int") && data["base_int"] != null) {
            user.setInteBase(int.Parse(data["base_int"].ToString()));
        }
        user.setFarmMax(0);
        if (data.Contains("field_max") && data["field_max"] != null) {
            user.setFarmMax(int.Parse(data["field_max"].ToString()));
        }
        user.setStatusPt(0);
        if (data.Contains("status_pt") && data["status_pt"] != null) {
            user.setStatusPt(int.Parse(data["status_pt"].ToString()));
        }
    }

    public void setMyPageUser(IDictionary data, UserStatus user = null) {
        
        // My-page refresh. The proposal and friend-request counts come from recv_proposal and
        // recv_friend_request, which differ from the received_proposal_num key that setUserStatus
        // and setCircleStatus use.
        if (user == null) {
            user = m_user;
        }
        // Str
        user.setStr(0);
        if (data.Contains("str") && data["str"] != null) {
            user.setStr(int.Parse(data["str"].ToString()));
        }
        // intelligence
        user.setInte(0);
        if (data.Contains("int") && data["int"] != null) {
            user.setInte(int.Parse(data["int"].ToString()));
        }
        user.setStrBase(0);
        if (data.Contains("base_str") && data["base_str"] != null) {
            user.setStrBase(int.Parse(data["base_str"].ToString()));
        }
        user.setInteBase(0);
        if (data.Contains("base_int") && data["base_int"] != null) {
            user.setInteBase(int.Parse(data["base_int"].ToString()));
        }
        user.setFarmMax(0);
        if (data.Contains("field_max") && data["field_max"] != null) {
            user.setFarmMax(int.Parse(data["field_max"].ToString()));
        }
        user.setStatusPt(0);
        if (data.Contains("status_pt") && data["status_pt"] != null) {
            user.setStatusPt(int.Parse(data["status_pt"].ToString()));
        }
        user.setCropCap(0);
        if (data.Contains("crop_cap") && data["crop_cap"] != null) {
            user.setCropCap(int.Parse(data["crop_cap"].ToString()));
        }
        user.setObjectCap(0);
        if (data.Contains("object_cap") && data["object_cap"] != null) {
            user.setObjectCap(int.Parse(data["object_cap"].ToString()));
        }
        user.setAvatarCap(0);
        if (data.Contains("avatar_item_cap") && data["avatar_item_cap"] != null) {
            user.setAvatarCap(int.Parse(data["avatar_item_cap"].ToString()));
        }
        user.setItemCap(0);
        if (data.Contains("item_cap") && data["item_cap"] != null) {
            user.setItemCap(int.Parse(data["item_cap"].ToString()));
        }
        user.setPropReceiveNum(0);
        if (data.Contains("recv_proposal") && data["recv_proposal"] != null) {
            user.setPropReceiveNum(int.Parse(data["recv_proposal"].ToString()));
        }
        user.setFriendRecvNum(0);
        if (data.Contains("recv_friend_request") && data["recv_friend_request"] != null) {
            user.setFriendRecvNum(int.Parse(data["recv_friend_request"].ToString()));
        }
        user.setFarmPt(0);
        if (data.Contains("farm_pt") && data["farm_pt"] != null) {
            user.setFarmPt(int.Parse(data["farm_pt"].ToString()));
        }
    }


    public void setUserWarehouse(IDictionary data, UserStatus user = null) {
        // Only the four storage capacities change. The last capacity comes from support_item_cap,
        // whereas setUserStatus and setMyPageUser read item_cap for the same setter.
        if (user == null) {
            user = m_user;
        }
        // 作物倉庫容量
        user.setCropCap(0);
        if (data.Contains("crop_cap") && data["crop_cap"] != null) {
            user.setCropCap(int.Parse(data["crop_cap"].ToString()));
        }
        // 置物倉庫容量
        user.setObjectCap(0);
        if (data.Contains("object_cap") && data["object_cap"] != null) {
            user.setObjectCap(int.Parse(data["object_cap"].ToString()));
        }
        // 仕立て倉庫容量
        user.setAvatarCap(0);
        if (data.Contains("avatar_item_cap") && data["avatar_item_cap"] != null) {
            user.setAvatarCap(int.Parse(data["avatar_item_cap"].ToString()));
        }
        // 支援倉庫容量
        user.setItemCap(0);
        if (data.Contains("support_item_cap") && data["support_item_cap"] != null) {
            user.setItemCap(int.Parse(data["support_item_cap"].ToString()));
        }
    }

    public void setUserObjectSense(IDictionary data, UserStatus user = null) {
        // Touches only the total attraction and its object part, leaving the base and avatar parts
        // as they were; setUserAtr below updates all parts.
        if (user == null) {
            user = m_user;
        }
        // アトラクション
        user.setAtr(0);
        if (data.Contains("atr") && data["atr"] != null) {
            user.setAtr(int.Parse(data["atr"].ToString()));
        }
        user.setAtrObj(0);
        if (data.Contains("object_atr") && data["object_atr"] != null) {
            user.setAtrObj(int.Parse(data["object_atr"].ToString()));
        }
    }

    public void setUserAtr(IDictionary data, UserStatus user = null) {
        // Rebuilds every attraction part, including the house part (house_atr), which no other
        // method here sets.
        if (user == null) {
            user = m_user;
        }
        // アトラクション
        user.setAtr(0);
        if (data.Contains("atr") && data["atr"] != null) {
            user.setAtr(int.Parse(data["atr"].ToString()));
        }
        user.setAtrBase(0);
        if (data.Contains("base_atr") && data["base_atr"] != null) {
            user.setAtrBase(int.Parse(data["base_atr"].ToString()));
        }
        user.setAtrAva(0);
        if (data.Contains("avatar_atr") && data["avatar_atr"] != null) {
            user.setAtrAva(int.Parse(data["avatar_atr"].ToString()));
        }
        user.setAtrObj(0);
        if (data.Contains("object_atr") && data["object_atr"] != null) {
            user.setAtrObj(int.Parse(data["object_atr"].ToString()));
        }
        user.setAtrHouse(0);
        if (data.Contains("house_atr") && data["house_atr"] != null) {
            user.setAtrHouse(int.Parse(data["house_atr"].ToString()));
        }
    }

    /// <summary>
    /// 能力値アップポイント
    /// </summary>
    /// <param name="data"></param>
    /// <param name="user"></param>
    public void setUserStatusUp(IDictionary data, UserStatus user = null) {
        
        // Refresh after spending status points: the current and base str and int, plus the
        // remaining points. Missing keys reset their value to 0.
        if (user == null) {
            user = m_user;
        }
        // Str
        user.setStr(0);
        if (data.Contains("str") && data["str"] != null) {
            user.setStr(int.Parse(data["str"].ToString()));
        }
        // Intelligence
        user.setInte(0);
        if (data.Contains("int") && data["int"] != null) {
            user.setInte(int.Parse(data["int"].ToString()));
        }
        user.setStrBase(0);
        if (data.Contains("base_str") && data["base_str"] != null) {
            user.setStrBase(int.Parse(data["base_str"].ToString()));
        }
        user.setInteBase(0);
        if (data.Contains("base_int") && data["base_int"] != null) {
            user.setInteBase(int.Parse(data["base_int"].ToString()));
        }
        user.setStatusPt(0);
        if (data.Contains("status_pt") && data["status_pt"] != null) {
            user.setStatusPt(int.Parse(data["status_pt"].ToString()));
        }
    }

    public void setUserCircleData(IDictionary data, UserStatus user = null) {
        // Circle and couple data: the family index and partner, circle, plaza and divorce ids
        // default to -1, couple love to 0, and the divorce time to an empty string.
        // partner_user_id is reset and parsed twice with the same key, and both passes give the
        // same result.
        if (user == null) {
            user = m_user;
        }
        // 家族index
        user.setCoupleIdx(-1);
        if (data.Contains("couple_idx") && data["couple_idx"] != null) {
            user.setCoupleIdx(int.Parse(data["couple_idx"].ToString()));
        }
        // 相手ユーザーid
        user.setPartnerUserId(-1);
        if (data.Contains("partner_user_id") && data["partner_user_id"] != null) {
            user.setPartnerUserId(int.Parse(data["partner_user_id"].ToString()));
        }
        // サークルIndex
        user.setCircleIdx(-1);
        if (data.Contains("circle_idx") && data["circle_idx"] != null) {
            user.setCircleIdx(int.Parse(data["circle_idx"].ToString()));
        }
        // コスモスプラザid
        user.setPlazaId(-1);
        if (data.Contains("plaza_id") && data["plaza_id"] != null) {
            user.setPlazaId(int.Parse(data["plaza_id"].ToString()));
        }
        // 相思相愛度
        user.setCoupleLove(0);
        if (data.Contains("couple_love") && data["couple_love"] != null) {
            user.setCoupleLove(int.Parse(data["couple_love"].ToString()));
        }
        // 離婚を要求したユーザーid
        user.setDivorceUserId(-1);
        if (data.Contains("divorce_user_id") && data["divorce_user_id"] != null) {
            user.setDivorceUserId(int.Parse(data["divorce_user_id"].ToString()));
        }
        // 相手ユーザーid
        user.setPartnerUserId(-1);
        if (data.Contains("partner_user_id") && data["partner_user_id"] != null) {
            user.setPartnerUserId(int.Parse(data["partner_user_id"].ToString()));
        }
        // 離婚成立予定時刻
        string tmpDttm = string.Empty;
        if (data.Contains("divorce_dttm") && data["divorce_dttm"] != null) {
            tmpDttm = data["divorce_dttm"].ToString();
        }
        user.setDivorceDttm(tmpDttm);
    }

    public void setBoardOwner(IDictionary data, UserStatus user = null) {
        // Fills the board owner shown with a message board: id, name, sex and comment, with the
        // same welcome text as fallback when no comment is sent.
        if (user == null) {
            user = m_user;
        }
        // ユーザーid
        user.setId(0);
        if (data.Contains("user_id") && data["user_id"] != null) {
            user.setId(int.Parse(data["user_id"].ToString()));
        }
        // ユーザー名前
        user.setName(string.Empty);
        if (data.Contains("name") && data["name"] != null) {
            user.setName(data["name"].ToString());
        }
        // 性別
        user.setSex(SexEnum.Man);
        if (data.Contains("sex") && data["sex"] != null) {
            user.setSex((SexEnum)(int.Parse(data["sex"].ToString())));
        }

        // コメント
        string comment = "ようこそいらっしゃいました。お気軽にメッセージを残していってね。";
        if (data.Contains("comment") && data["comment"] != null) {
            comment = data["comment"].ToString();
        }
        user.setComment(comment);
    }

    public void setPresentStatus(IDictionary data, UserStatus user = null) {
        // The keys here are the short "num" and "last_dttm", not the present_num and
        // last_present_dttm that setUserStatus reads for the same setters.
        if (user == null) {
            user = m_user;
        }
        // プレゼント未受取個数
        user.setPresentNum(0);
        if (data.Contains("num") && data["num"] != null) {
            user.setPresentNum(int.Parse(data["num"].ToString()));
        }
        // 前回のプレゼント受取日時
        user.setLastPresentDttm(string.Empty);
        if (data.Contains("last_dttm") && data["last_dttm"] != null) {
            user.setLastPresentDttm(data["last_dttm"].ToString());
        }
    }

    public void setCircleStatus(IDictionary data, UserStatus user = null) {
        // Counter refresh using invitation_num and applicant_num, which differ from the
        // circle_-prefixed keys that setUserStatus reads for the same setters.
        if (user == null) {
            user = m_user;
        }
        // サークルIndex
        user.setCircleIdx(-1);
        if (data.Contains("circle_idx") && data["circle_idx"] != null) {
            user.setCircleIdx(int.Parse(data["circle_idx"].ToString()));
        }
        // サークル招待数
        user.setCircleinviteNum(0);
        if (data.Contains("invitation_num") && data["invitation_num"] != null) {
            user.setCircleinviteNum(int.Parse(data["invitation_num"].ToString()));
        }
        // サークル入会申請数
        user.setCircleApplyNum(0);
        if (data.Contains("applicant_num") && data["applicant_num"] != null) {
            user.setCircleApplyNum(int.Parse(data["applicant_num"].ToString()));
        }
        // デートの受信待ち
        user.setDateReceiveNum(0);
        if (data.Contains("received_date_num") && data["received_date_num"] != null) {
            user.setDateReceiveNum(int.Parse(data["received_date_num"].ToString()));
        }
        // プロポーズの受信待ち
        user.setPropReceiveNum(0);
        if (data.Contains("received_proposal_num") && data["received_proposal_num"] != null) {
            user.setPropReceiveNum(int.Parse(data["received_proposal_num"].ToString()));
        }
    }

    public void setCoupleStatus(IDictionary data, UserStatus user = null) {
        // Rewrites every couple-related field, with -1 for ids and an empty divorce time as
        // defaults; setCoupleStatusClear writes the same defaults without data, so the two must be
        // changed together.
        if (user == null) {
            user = m_user;
        }

        // 家族index
        user.setCoupleIdx(-1);
        if (data.Contains("couple_idx") && data["couple_idx"] != null) {
            user.setCoupleIdx(int.Parse(data["couple_idx"].ToString()));
        }
        // 離婚を要求したユーザーid
        user.setDivorceUserId(-1);
        if (data.Contains("divorce_user_id") && data["divorce_user_id"] != null) {
            user.setDivorceUserId(int.Parse(data["divorce_user_id"].ToString()));
        }
        // 相手ユーザーid
        user.setPartnerUserId(-1);
        if (data.Contains("partner_user_id") && data["partner_user_id"] != null) {
            user.setPartnerUserId(int.Parse(data["partner_user_id"].ToString()));
        }
        // 相手のユーザー名前
        user.setpartnerName(string.Empty);
        if (data.Contains("partner_name") && data["partner_name"] != null) {
            user.setpartnerName(data["partner_name"].ToString());
        }
        // 相手ユーザーの放置日数
        user.setPartnerNeglect(0);
        if (data.Contains("partner_neglect") && data["partner_neglect"] != null) {
            user.setPartnerNeglect(int.Parse(data["partner_neglect"].ToString()));
        }
        // 離婚成立予定時刻
        string tmpDttm = string.Empty;
        if (data.Contains("divorce_dttm") && data["divorce_dttm"] != null) {
            tmpDttm = data["divorce_dttm"].ToString();
        }
        user.setDivorceDttm(tmpDttm);
    }

    public void setCoupleStatusClear(UserStatus user = null) {
        // Applies the same defaults that setCoupleStatus uses for an empty response, without
        // reading any data.
        if (user == null) {
            user = m_user;
        }
        // 家族index
        user.setCoupleIdx(-1);
        // 離婚を要求したユーザーid
        user.setDivorceUserId(-1);
        // 相手ユーザーid
        user.setPartnerUserId(-1);
        // 相手のユーザー名前
        user.setpartnerName(string.Empty);
        // 相手ユーザーの放置日数
        user.setPartnerNeglect(0);
        // 離婚成立予定時刻
        string tmpDttm = string.Empty;
        user.setDivorceDttm(tmpDttm);
    }

    public int getHaveCropNum() {
        // Counts stacks, not units: each crop adds one for each of seed, rank B, rank A and rank S
        // that has at least one unit. A crop with 3 seeds, 0 B, 2 A and 0 S adds 2.
        int num = 0;
        foreach (UserHaveCrop hcrop in m_haveCrop) {
            if (hcrop.seedNum >= 1) {
                num++;
            }
            if (hcrop.rankBNum >= 1) {
                num++;
            }
            if (hcrop.rankANum >= 1) {
                num++;
            }
            if (hcrop.rankSNum >= 1) {
                num++;
            }
        }
        return num;
    }

    public int getHaveObjectNum() {
        // Counts only entries with num of at least 1, whereas getObjectNum below counts every
        // entry, including those at zero.
        int num = 0;
        foreach (UserHaveObject hobj in m_haveObject) {
            if (hobj.num >= 1) {
                num++;
            }
        }
        return num;
    }

    public int getHaveAvatarNum() {
        // Same rule as getHaveObjectNum: only avatar entries holding at least one unit are
        // counted.
        int num = 0;
        foreach (UserHaveAvatar have in m_haveAvatar) {
            if (have.num >= 1) {
                num++;
            }
        }
        return num;
    }

    public int getHaveItemNum() {
        // Counts item entries with at least one unit; before setItem runs, this sees the 20
        // entries that InitItem adds.
        int num = 0;
        foreach (var item in m_item) {
            if (item.num >= 1) {
                num++;
            }
        }
        return num;
    }
    
    /// <summary>
    /// APを減らす
    /// </summary>
    /// <param name="subAP"></param>
    public bool setSubAP(int subAP, WeatherEnum kind, int userId, int targetUserId, int percent) {
        // Returns false with no change when the player cannot afford the action. Otherwise it
        // recomputes the same cost as checkApAction. Example with no snow: subAP 10 and percent 50
        // give 5; an active cost-down rate of 200 gives 5 - 5*200/1000 = 4; 4 AP is subtracted.
        if (!checkApAction(subAP, kind, userId, targetUserId, percent)) {
            return false;
        }
        int reAp = subAP;
        if (kind == WeatherEnum.Snow) {
            // The snow multiplier result is truncated toward zero by the int cast before the
            // percent step.
            reAp = (int)(reAp * AppDefine.FARM_SNOW_ADD_AP);
        }
        if (percent != 100) {
            // Integer division truncates: 7 at 50 percent becomes 3, not 3.5.
            reAp = reAp * percent / 100;
        }
        reAp = checkEventCostDown(reAp);
        // The floor of 1 means any action costs at least 1 AP, even when percent or the discount
        // would bring the cost to 0.
        if (reAp < 1) {
            reAp = 1;
        }
        // No lower bound is needed here: the checkApAction call above already ensured ap minus
        // this cost is at least 0.
        m_user.setAp(m_user.ap - reAp);
        return true;
    }

    public bool checkApAction(int subAP, WeatherEnum kind, int userId, int targetUserId, int percent) {
        // Same formula as setSubAP and getApCost, ending with the cost floored at 1; it returns
        // true when the remaining AP would be 0 or more.
        bool flag = false;

        int reAp = subAP;
        if (kind == WeatherEnum.Snow) {
            reAp = (int)(reAp * AppDefine.FARM_SNOW_ADD_AP);
        }
        if(percent!=100){
            reAp = reAp * percent/100;
        }
        reAp = checkEventCostDown(reAp);
        if(reAp < 1){
			reAp = 1;
		}
        // Reaching exactly 0 counts as affordable: with 4 AP, a cost of 4 passes and a cost of 5
        // fails.
        if (m_user.ap - reAp >= 0) {
            flag = true;	
        }

        return flag;
    }

    public int getApCost(int subAp, WeatherEnum kind, int userId, int targetUserId, int percent) {
        // Computes the same cost as setSubAP without spending it, writing each intermediate value
        // to the native log.
        NativeLog.instance().nativeLogOut("getApCost");
        int reAp = subAp;
        NativeLog.instance().nativeLogOut(reAp.ToString());
        if (kind == WeatherEnum.Snow) {
            reAp = (int)(reAp * AppDefine.FARM_SNOW_ADD_AP);
        }
        NativeLog.instance().nativeLogOut(reAp.ToString());
        NativeLog.instance().nativeLogOut(percent.ToString());
        if(percent!=100){
            reAp = reAp * percent/100;
        }
        NativeLog.instance().nativeLogOut(reAp.ToString());
        NativeLog.instance().nativeLogOut("checkEventCostDown");
        reAp = checkEventCostDown(reAp);
        NativeLog.instance().nativeLogOut(reAp.ToString());
        if (reAp < 1) {
            reAp = 1;
        }
        // 減らすapを返す
        return reAp;
    }

    public int getActExp(int subAp, WeatherEnum kind, int userId, int targetUserId, int percent) {
        // Experience uses only the percent scaling, with no snow multiplier, cost-down discount or
        // floor of 1. For example, 30 at 50 percent gives 15, and 1 at 50 percent gives 0.
        int reAp = subAp;
        if (percent != 100) {
            reAp = reAp * percent / 100;
        }
        // 加算する経験値を返す
        return reAp;
    }

    /// <summary>
    /// 畑周り
    /// </summary>
    /// <returns></returns>

    void InitField()
    {

    }

    public void setField(IList lists) {
        // Rebuilds m_field from a list of field dictionaries; the list is cleared first, so the
        // result holds only fields from this response. Without data, level and exp_next fall back
        // to 1, and status falls back to Flat.
        int cnt = 0;
        m_field.Clear();
        foreach(IDictionary data in lists) {
            UserField add = new UserField();
            // フィールドid
            add.setFieldId(0);
            if (data.Contains("field_id") && data["field_id"] != null) {
                add.setFieldId(int.Parse(data["field_id"].ToString()));
            }
            // ステータス
            add.setState(FieldEnum.Flat);
            if (data.Contains("status") && data["status"] != null) {
                add.setState((FieldEnum)(int.Parse(data["status"].ToString())));
            }
            add.level = 1;
            if (data.Contains("level") && data["level"] != null) {
                add.level = int.Parse(data["level"].ToString());
            }
            add.baseExp = 0;
            if (data.Contains("exp_base") && data["exp_base"] != null) {
                add.baseExp = int.Parse(data["exp_base"].ToString());
            }
            add.nowExp = 0;
            if (data.Contains("exp_now") && data["exp_now"] != null) {
                add.nowExp = int.Parse(data["exp_now"].ToString());
            }
            add.nextExp = 1;
            if (data.Contains("exp_next") && data["exp_next"] != null) {
                add.nextExp = int.Parse(data["exp_next"].ToString());
            }
            m_field.Add(add);
        }
    }

    public void setField(IDictionary lists) {
        // Dictionary form of the same parser: the keys are ignored and each value must be a field
        // dictionary. The order of m_field follows the dictionary's enumeration order.
        int cnt = 0;
        m_field.Clear();
        foreach (IDictionary data in lists.Values) {
            UserField add = new UserField();
            // フィールドid
            add.setFieldId(0);
            if (data.Contains("field_id") && data["field_id"] != null) {
                add.setFieldId(int.Parse(data["field_id"].ToString()));
            }
            // ステータス
            add.setState(FieldEnum.Flat);
            if (data.Contains("status") && data["status"] != null) {
                add.setState((FieldEnum)(int.Parse(data["status"].ToString())));
            }
            add.level = 1;
            if (data.Contains("level") && data["level"] != null) {
                add.level = int.Parse(data["level"].ToString());
            }
            add.baseExp = 0;
            if (data.Contains("exp_base") && data["exp_base"] != null) {
                add.baseExp = int.Parse(data["exp_base"].ToString());
            }
            add.nowExp = 0;
            if (data.Contains("exp_now") && data["exp_now"] != null) {
                add.nowExp = int.Parse(data["exp_now"].ToString());
            }
            add.nextExp = 1;
            if (data.Contains("exp_next") && data["exp_next"] != null) {
                add.nextExp = int.Parse(data["exp_next"].ToString());
            }
            m_field.Add(add);
        }
    }

    public UserField getUserField(int fieldId, List<UserField> tfields = null)
    {
        // When the id is found, the list element itself is returned, so changes to it change the
        // list. Otherwise a fresh UserField with fieldId -1 comes back, so callers should test for
        // -1 rather than null.
        if (tfields == null) {
            tfields = m_field;
        }
        UserField udata = new UserField();
        udata.setFieldId(-1);
        foreach (UserField field in tfields) {

            if (field.fieldId != fieldId) {
                continue;
            }
            udata = field;
            break;
        }
        return udata;
    }

    public int getFarmFieldNum(List<UserField> tfields = null) {
        if (tfields == null) {
            tfields = m_field;
        }
        // Counts only fields in the Arable state.
        int res = 0;
        
        //ownか自分or家族の場所表示かどうか
        AppGameData appG = AppFunc.Instance().getGameData();

        
        //全部数える用
        foreach (UserField field in tfields) {
            // The farm type is read for each field, but both branches count Arable fields in the
            // same way, so the farm type does not change the result.
            if(AppFunc.Instance().getGameData().m_selectFarmType != FarmType.Couple){
            	//婚約前か+離婚後は表示分の枚数で判定。
					if (field.state != FieldEnum.Arable) {
						continue;
					}
					++res;
			}else{
				//婚約後・離婚していなければ全部数える
					if (field.state != FieldEnum.Arable) {
						continue;
					}
					++res;
			}
        }
        return res;
    }

    public bool checkFarmFieldOver(List<UserField> tfields = null) {
        // Returns true while farmMax is greater than the number of arable fields: with farmMax 6,
        // 5 arable fields give true and 6 give false. farmMax always comes from m_user, even when
        // another field list is passed.
        bool res = false;
        int farmNum = getFarmFieldNum(tfields);
        if (m_user.farmMax - farmNum > 0) {
            res = true;
        }
        return res;
    }

    public bool checkFieldState(int fieldId, FieldEnum state, List<UserField> tfields = null) {
        // Looks only at the first field with the given id; a state mismatch on that field stops
        // the search and returns false.
        if (tfields == null) {
            tfields = m_field;
        }
        bool res = false;
        foreach (UserField field in tfields) {
            if (field.fieldId != fieldId) {
                continue;
            }
            if (field.state != state) {
                break;
            }
            res = true;
            break;
        }
        return res;
    }

    public bool setFarmFieldState(int fieldId, FieldEnum baseState, FieldEnum afterState, List<UserField> tfields = null) {
        // Compare-and-set on the first field with the given id: the state changes to afterState
        // only if it currently equals baseState. For example, changing Flat to Arable fails on a
        // field that is already Arable. Returns false when no field matches.
        if (tfields == null) {
            tfields = m_field;
        }
        bool res = false;
        foreach (UserField field in tfields) {
            if (field.fieldId != fieldId) {
                continue;
            }
            if (field.state != baseState) {
                break;
            }
            field.setState(afterState);
            res = true;
            break;
        }
        return res;
    }

    /// <summary>
    /// 持ち物周り
    /// </summary>
    /// <returns></returns>

    // 作物
    void InitHaveCrop()
    {
        
    }

    public void setHaveCrop(IList lists) {
        // Replaces the whole crop inventory; each count falls back to 0 when missing, and entries
        // are kept in response order.
        m_haveCrop.Clear();
        foreach(IDictionary data in lists) {
            UserHaveCrop add = new UserHaveCrop();
            // 作物id
            add.setCropId(0);
            if (data.Contains("crop_id") && data["crop_id"] != null) {
                add.setCropId(int.Parse(data["crop_id"].ToString()));
            }
            // 種の本数
            add.setSeedNum(0);
            if (data.Contains("seed_num") && data["seed_num"] != null) {
                add.setSeedNum(int.Parse(data["seed_num"].ToString()));
            }
            // ランクB個数
            add.setRankBNum(0);
            if (data.Contains("rank_b_num") && data["rank_b_num"] != null) {
                add.setRankBNum(int.Parse(data["rank_b_num"].ToString()));
            }
            // ランクA個数
            add.setRankANum(0);
            if (data.Contains("rank_a_num") && data["rank_a_num"] != null) {
                add.setRankANum(int.Parse(data["rank_a_num"].ToString()));
            }
            // ランクS個数
            add.setRankSNum(0);
            if (data.Contains("rank_s_num") && data["rank_s_num"] != null) {
                add.setRankSNum(int.Parse(data["rank_s_num"].ToString()));
            }
            m_haveCrop.Add(add);
        }
    }

    // データを返す
    public int[] getCropNum(int cropId, List<UserHaveCrop> thcrops = null) {
        // Returns seed, rank B, rank A and rank S counts in slots 0 to 3 for the first matching
        // crop, or four zeros when the crop is not held.
        if (thcrops == null) {
            thcrops = m_haveCrop;
        }
        int[] res = new int[4];
        foreach (UserHaveCrop get in thcrops) {
            if (cropId != get.cropId) {
                continue;
            }
            res[0] = get.seedNum;
            res[1] = get.rankBNum;
            res[2] = get.rankANum;
            res[3] = get.rankSNum;
            break;
        }
        return res;
    }

    public bool checkCropSeedNum(int cropId, List<UserHaveCrop> thcrops = null) {
        // True only when the first matching crop has at least one seed.
        bool res = false;

        int[] num = getCropNum(cropId, thcrops);
        if (num[0] > 0) {
            res = true;
        }
        return res;
    }

    // 指定した種を減らす
    public bool setSubCropSeed(int cropId, int subNum, List<UserHaveCrop> thcrops = null) {
        // The precheck calls checkCropSeedNum without thcrops, so it always checks m_haveCrop even
        // when another list is passed. The loop does not stop after a match, so every entry with
        // this crop id is reduced. For example, 3 seeds minus 5 leaves 3 and returns false.
        if (thcrops == null) {
            thcrops = m_haveCrop;
        }
        bool res = false;
        if (!checkCropSeedNum(cropId)) {
            return res;
        }
        foreach(UserHaveCrop get in thcrops) {
            if (cropId != get.cropId) {
                continue;
            }
            if (get.seedNum - subNum < 0) {
                break;
            }
            get.setSeedNum(get.seedNum - subNum);
            res = true;
        }
        return res;
    }

    // 作物を植えるのに必要なステータスが足りているかどうか
    public bool checkSeedActionNeedStr(int cropId) {
        bool flag = false;

        // Passes when the crop's needStr is equal to or below the player's current str; equality
        // is allowed.
        AppCrop tcrop = AppFunc.Instance().getGameData().getCropData(cropId);
        if (tcrop.needStr <= m_user.str) {
            flag = true;
        }

        return flag;
    }

    // 植えている状態周り
    void InitPutCrop() {
        
    }

    // サーバーから値を変数に格納
    public void setPutCrop(IDictionary lists) {
        
        // Rebuilds m_putCrop from the values of a dictionary. worm_breed must hold a list, and
        // wither_flag and harvest must be present, because they are read without a presence check
        // and ToString on a null value throws.
        m_putCrop.Clear();
        foreach (IDictionary data in lists.Values) {
            UserPutCrop add = new UserPutCrop();
            // フィールドid
            add.setFieldId(0);
            if (data.Contains("field_id") && data["field_id"] != null) {
                add.setFieldId(int.Parse(data["field_id"].ToString()));
            }
            // 作物id
            add.setCropId(0);
            if (data.Contains("crop_id") && data["crop_id"] != null) {
                add.setCropId(int.Parse(data["crop_id"].ToString()));
            }
            // 生長度
            add.setGrowth(0);
            if (data.Contains("growth") && data["growth"] != null) {
                add.setGrowth(float.Parse(data["growth"].ToString()));
            }
            // 最大生長度
            add.setMaxGrowth(0);
            if (data.Contains("growth_max") && data["growth_max"] != null) {
                add.setMaxGrowth(float.Parse(data["growth_max"].ToString()));
            }
            // 水量
            add.setWater(0);
            if (data.Contains("water") && data["water"] != null) {
                add.setWater(float.Parse(data["water"].ToString()));
            }
            // 枯れるまでの時間
            add.setDryTime(0);
            if (data.Contains("dry_time") && data["dry_time"] != null) {
                add.setDryTime(float.Parse(data["dry_time"].ToString()));
            }
            // 虫の発生フラグ
            add.setWarmFlag(false);
            if (data.Contains("worm_flag") && data["worm_flag"] != null) {
                add.setWarmFlag(bool.Parse(data["worm_flag"].ToString()));
            }
            // 害虫の発生時間
            add.warmBreed = new List<float>();
            // worm_breed is cast and enumerated directly, so both the dictionary and list forms of
            // this parser need it present as a list; each entry is parsed as a float.
            IList worms = (IList)data["worm_breed"];
            foreach (var work in worms) {
                add.warmBreed.Add(float.Parse(work.ToString()));
            }
            // 枯れのフラグ
            add.setWitherFlag(bool.Parse(data["wither_flag"].ToString()));
            // 収穫物
            add.setHarvest((CropHarvestEnum)int.Parse(data["harvest"].ToString()));
            // These three keys are tested only for null, not with Contains; this relies on the
            // indexer returning null for a missing key, as Hashtable does. A skipped key leaves
            // the value UserPutCrop starts with.
            if (data["harvest_num"] != null) {
                add.setHarvestNum(int.Parse(data["harvest_num"].ToString()));
            }
            if (data["repeat_rem"] != null) {
                add.setRepeatRem(int.Parse(data["repeat_rem"].ToString()));
            }
            if (data["bird_status"] != null) {
                add.setBirdStatus((BirdStateEnum)int.Parse(data["bird_status"].ToString()));
            }
            add.setCareTime(0);
            if (data.Contains("care_time") && data["care_time"] != null) {
                add.setCareTime(float.Parse(data["care_time"].ToString()));
            }
            add.setFixRank(CropRankEnum.Seed);
            // rank falls back to CropRankEnum.Seed; care_time above falls back to 0.
            if (data.Contains("rank") && data["rank"] != null) {
                add.setFixRank((CropRankEnum)(int.Parse(data["rank"].ToString())));
            }
            m_putCrop.Add(add);
        }
    }

    public void setPutCrop(IList lists) {
        
        // List form: every key except worm_breed is guarded, and harvest, harvest_num, repeat_rem
        // and bird_status get explicit defaults here, unlike in the dictionary form.
        m_putCrop.Clear();
        foreach (IDictionary data in lists) {
            UserPutCrop add = new UserPutCrop();
            // フィールドid
            add.setFieldId(0);
            if (data.Contains("field_id") && data["field_id"] != null) {
                add.setFieldId(int.Parse(data["field_id"].ToString()));
            }
            // 作物id
            add.setCropId(0);
            if (data.Contains("crop_id") && data["crop_id"] != null) {
                add.setCropId(int.Parse(data["crop_id"].ToString()));
            }
            // 生長度
            add.setGrowth(0);
            if (data.Contains("growth") && data["growth"] != null) {
                add.setGrowth(float.Parse(data["growth"].ToString()));
            }
            // 最大生長度
            add.setMaxGrowth(0);
            if (data.Contains("growth_max") && data["growth_max"] != null) {
                add.setMaxGrowth(float.Parse(data["growth_max"].ToString()));
            }
            // 水量
            add.setWater(0);
            if (data.Contains("water") && data["water"] != null) {
                add.setWater(float.Parse(data["water"].ToString()));
            }
            // 枯れるまでの時間
            add.setDryTime(0);
            if (data.Contains("dry_time") && data["dry_time"] != null) {
                add.setDryTime(float.Parse(data["dry_time"].ToString()));
            }
            // 虫の発生フラグ
            add.setWarmFlag(false);
            if (data.Contains("worm_flag") && data["worm_flag"] != null) {
                add.setWarmFlag(bool.Parse(data["worm_flag"].ToString()));
            }
            // 害虫の発生時間
            add.warmBreed = new List<float>();
            IList worms = (IList)data["worm_breed"];
            foreach (var work in worms) {
                add.warmBreed.Add(float.Parse(work.ToString()));
            }
            // 枯れのフラグ
            add.setWitherFlag(false);
            if (data.Contains("wither_flag") && data["wither_flag"] != null) {
                add.setWitherFlag(bool.Parse(data["wither_flag"].ToString()));
            }
            // 収穫物
            add.setHarvest(CropHarvestEnum.None);
            if (data.Contains("harvest") && data["harvest"] != null) {
                add.setHarvest((CropHarvestEnum)(int.Parse(data["harvest"].ToString())));
            }
            add.setHarvestNum(0);
            if (data.Contains("harvest_num") && data["harvest_num"] != null) {
                add.setHarvestNum(int.Parse(data["harvest_num"].ToString()));
            }
            add.setRepeatRem(0);
            if (data.Contains("repeat_rem") && data["repeat_rem"] != null) {
                add.setRepeatRem(int.Parse(data["repeat_rem"].ToString()));
            }
            add.setBirdStatus(BirdStateEnum.None);
            if (data.Contains("bird_status") && data["bird_status"] != null) {
                add.setBirdStatus((BirdStateEnum)(int.Parse(data["bird_status"].ToString())));
            }
            add.setCareTime(0);
            if (data.Contains("care_time") && data["care_time"] != null) {
                add.setCareTime(float.Parse(data["care_time"].ToString()));
            }
            add.setFixRank(CropRankEnum.Seed);
            if (data.Contains("rank") && data["rank"] != null) {
                add.setFixRank((CropRankEnum)(int.Parse(data["rank"].ToString())));
            }
            m_putCrop.Add(add);
        }
    }

    // データを返す
    public UserPutCrop getPutCropFieldId(int fieldId) {
        // A match is returned as clone(), not the list element, so unlike getPutObjectFieldId,
        // changes to the result are not written into m_putCrop. With no match, a new default
        // UserPutCrop comes back.
        UserPutCrop res = new UserPutCrop();
        foreach (UserPutCrop get in m_putCrop) {
            if (fieldId != get.fieldId) {
                continue;
            }
            res = get.clone();
            break;
        }
        return res;
    }


    public void deletePutCrop()
    {
        // Empties the planted-crop list; m_field and m_putObject are left as they are.
        m_putCrop.Clear();
    }


    // 畑に作物を植えているかどうか
    public bool checkFieldCrop(int fieldId, List<UserPutCrop> tpcrops = null) {
        // Only checks whether any planted crop has this field id; its growth or wither state is
        // not considered.
        if (tpcrops == null) {
            tpcrops = m_putCrop;
        }
        bool res = false;
        foreach (UserPutCrop get in tpcrops) {
            if (get.fieldId != fieldId) {
                continue;
            }
            res = true;
            break;
        }
        return res;
    }

    // 作物の生長度が条件を満たしているかどうか
    public bool checkCropGrowth(int fieldId, float growthPar, int elapsedTime, List<UserPutCrop> tpcrops = null) {
        // Growth ratio is (growth + elapsedTime) / maxGrowth for the first crop on the field. For
        // example, growth 30, elapsed 20 and max 100 give 0.5, which meets a growthPar of 0.5.
        // Float division by a zero maxGrowth gives Infinity, which passes, or NaN, which fails.
        if (tpcrops == null) {
            tpcrops = m_putCrop;
        }
        bool flag = false;
        foreach (UserPutCrop get in tpcrops) {
            if (get.fieldId != fieldId) {
                continue;
            }

            AppCrop tcrop = AppFunc.Instance().getGameData().getCropData(get.cropId);
            float nowPar = (get.growth + (float)elapsedTime) / get.maxGrowth;
            if (nowPar >= growthPar) {
                flag = true;
            }else{
	            flag = false;	
            }
            break;
        }
        return flag;
    }

    // DF情報
	public bool checkCropWarm(int fieldId, List<UserPutCrop> tpcrops = null) {
	    // True only when the first crop on the field has warmFlag set; a missing crop gives false.
	    if (tpcrops == null) {
	        tpcrops = m_putCrop;
	    }
	    bool res = false;
	    foreach (UserPutCrop get in tpcrops) {
	        if (get.fieldId != fieldId) {
	            continue;
	        }
	        if (!get.warmFlag) {
	            break;
	        }
	        res = true;
	        break;
	    }
	    return res;
	}

    // 鳥情報
    public bool checkCropBird(int fieldId, List<UserPutCrop> tpcrops = null) {
		// True only when the first crop on the field has birdStatus Existing; every other status,
		// or no crop, gives false.
		if (tpcrops == null) {
			tpcrops = m_putCrop;
		}
		bool res = false;
		foreach (UserPutCrop get in tpcrops) {
			if (get.fieldId != fieldId) {
				continue;
			}
			if (get.birdStatus != BirdStateEnum.Existing) {
				break;
			}
			res = true;
			break;
		}
		return res;
	}

    // 水情報
	public bool setCropWater(int fieldId, List<UserPutCrop> tpcrops = null) {
	    // Adds FILED_WATER_RECOVERY to the first crop on the field and caps the result at
	    // FIELD_WATER_MAX. Returns false when no crop is on that field.
	    if (tpcrops == null) {
	        tpcrops = m_putCrop;
	    }
	    bool res = false;
	    foreach(UserPutCrop get in tpcrops) {
	        if (get.fieldId != fieldId) {
	            continue;
	        }
	        float tmpFloat = get.water + AppDefine.FILED_WATER_RECOVERY;
	        if (tmpFloat > AppDefine.FIELD_WATER_MAX) {
	            tmpFloat = AppDefine.FIELD_WATER_MAX;
	        }
	        get.setWater(tmpFloat);
	        res = true;
	        break;
	    }
	    return res;
	}

    // DF処理
	public bool setCropWarm(int fieldId, List<UserPutCrop> tpcrops = null) {
	    // Clears warmFlag on the first crop with the field id; the worm times in warmBreed are
	    // left as they were.
	    if (tpcrops == null) {
	        tpcrops = m_putCrop;
	    }
	    bool res = false;
	    foreach (UserPutCrop get in tpcrops) {
	        if (get.fieldId != fieldId) {
	            continue;
	        }
	        get.setWarmFlag(false);
	        res = true;
	        break;
	    }
	    return res;
	}


    /// <summary>
    /// オブジェクト周り
    /// </summary>
    /// <returns></returns>
    void InitHaveObject()
    {
        
    }

    public void setHaveObject(IList lists) {
        // Replaces the object inventory; entries with num 0 are kept, which getObjectNum counts
        // and getHaveObjectNum does not.
        m_haveObject.Clear();
        foreach (IDictionary data in lists) {
            UserHaveObject add = new UserHaveObject();
            // オブジェクトid
            add.setObjectId(0);
            if (data.Contains("object_id") && data["object_id"] != null) {
                add.setObjectId(int.Parse(data["object_id"].ToString()));
            }
            // 個数
            add.setNum(0);
            if (data.Contains("num") && data["num"] != null) {
                add.setNum(int.Parse(data["num"].ToString()));
            }
            m_haveObject.Add(add);
        }
    }

    // 片一だけ返す
    public UserHaveObject getHaveObject(int objectId, List<UserHaveObject> thobjs = null) {
        // Returns the list element itself when found, so changes to it write through; otherwise a
        // new default UserHaveObject comes back.
        if (thobjs == null) {
            thobjs = m_haveObject;
        }
        UserHaveObject res = new UserHaveObject();
        foreach (UserHaveObject get in thobjs) {
            if (objectId != get.objectId) {
                continue;
            }
            res = get;
            break;
        }
        return res;
    }


    // 置いてる状態によるオブジェクト１つ
    void InitPutObject()
    {
        
    }

    public void setPutObject(IDictionary lists) {
        
        // Dictionary form: values only, keys ignored. A nonzero "reverse" means flipped; w and h
        // fall back to 1 and the owner to 0.
        m_putObject.Clear();
        foreach (IDictionary data in lists.Values) {
            UserPutObject add = new UserPutObject();
            // フィールドid
            add.setFieldId(0);
            if (data.Contains("field_id") && data["field_id"] != null) {
                add.setFieldId(int.Parse(data["field_id"].ToString()));
            }
            // オブジェクトid
            add.setObjectId(0);
            if (data.Contains("object_id") && data["object_id"] != null) {
                add.setObjectId(int.Parse(data["object_id"].ToString()));
            }
            // 向き
            add.setReversalFlag(false);
            if (data.Contains("reverse") && data["reverse"] != null) {
                add.setReversalFlag(int.Parse(data["reverse"].ToString()) == 0 ? false : true);
            }
            add.w = 1;
            if (data.Contains("w") && data["w"] != null) {
                add.w = int.Parse(data["w"].ToString());
            }
            add.h = 1;
            if (data.Contains("h") && data["h"] != null) {
                add.h = int.Parse(data["h"].ToString());
            }
            add.ownerId = 0;
            if (data.Contains("owner") && data["owner"] != null) {
                add.ownerId = int.Parse(data["owner"].ToString());
            }
            m_putObject.Add(add);
        }
    }

    public void setPutObject(IList lists) {
        // List form of the same parser with the same defaults; setFarmData picks one form
        // depending on whether "object" holds a dictionary or a list.
        m_putObject.Clear();
        foreach (IDictionary data in lists) {
            UserPutObject add = new UserPutObject();
            // フィールドid
            add.setFieldId(0);
            if (data.Contains("field_id") && data["field_id"] != null) {
                add.setFieldId(int.Parse(data["field_id"].ToString()));
            }
            // オブジェクトid
            add.setObjectId(0);
            if (data.Contains("object_id") && data["object_id"] != null) {
                add.setObjectId(int.Parse(data["object_id"].ToString()));
            }
            // 向き
            add.setReversalFlag(false);
            if (data.Contains("reverse") && data["reverse"] != null) {
                add.setReversalFlag(int.Parse(data["reverse"].ToString()) == 0 ? false : true);
            }
            add.w = 1;
            if (data.Contains("w") && data["w"] != null) {
                add.w = int.Parse(data["w"].ToString());
            }
            add.h = 1;
            if (data.Contains("h") && data["h"] != null) {
                add.h = int.Parse(data["h"].ToString());
            }
            add.ownerId = 0;
            if (data.Contains("owner") && data["owner"] != null) {
                add.ownerId = int.Parse(data["owner"].ToString());
            }
            m_putObject.Add(add);
        }
    }
    
    public void setPutOWNObject() {
		
		// Fills m_putOWNObject from m_putObject through clone(), so it must be called after
		// setPutObject has loaded the own farm. The COU and FRI methods below do the same for
		// their lists.
		m_putOWNObject.Clear();
		for(int i=0; i<m_putObject.Count; i++){
		    m_putOWNObject.Add(m_putObject[i].clone());
		}
    }
    
    public void setPutCOUObject() {

        m_putCOUObject.Clear();
        for (int i = 0; i < m_putObject.Count; i++) {
            m_putCOUObject.Add(m_putObject[i].clone());
        }
    }
    
    public void setPutFRIObject() {

        m_putFRIObject.Clear();
        for (int i = 0; i < m_putObject.Count; i++) {
            m_putFRIObject.Add(m_putObject[i].clone());
        }
    }
    
    // 指定したフィールドidの情報を返す
    public UserPutObject getPutObjectFieldId(int fieldId, List<UserPutObject> tpobjs = null) {
        // Returns the list element itself, not a clone, when found; otherwise a new default
        // UserPutObject.
        if (tpobjs == null) {
            tpobjs = m_putObject;
        }
        UserPutObject res = new UserPutObject();
        foreach (UserPutObject get in tpobjs) {
            if (fieldId != get.fieldId) {
                continue;
            }
            res = get;
            break;
        }
        return res;
    }


    public void deletePutObject()
    {
        // Empties only m_putObject; the OWN, COU and FRI lists keep their contents.
        m_putObject.Clear();
    }


    // 持ち物にオブジェクトがあるかどうか
    public bool checkObjectNum(int objId, List<UserHaveObject> thobjs = null)
    {
        // Uses the first entry with the id; the result is true when that entry holds at least one
        // unit.
        if (thobjs == null) {
            thobjs = m_haveObject;
        }
        bool res = false;
        int num = 0;
        foreach(UserHaveObject get in thobjs) {
            if (objId != get.objectId) {
                continue;
            }
            num = get.num;
            break;
        }
        if (num >= 1) {
            res = true;
        }
        return res;
    }

    //オブジェクトを置くのに必要なステータスが足りているかどうか
    public bool checkObjectActionNeedInte(int objId) {
        bool flag = false;
        // Passes when the object's needInte is equal to or below the player's current inte.
        AppObject tobject = AppFunc.Instance().getGameData().getObjectData(objId);
        if (tobject.needInte <= m_user.inte) {
            flag = true;
        }
        return flag;
    }

    // 指定したオブジェクトを減らす
    public bool setSubObject(int objId, int subNum, List<UserHaveObject> thobjs = null)
    {
        // As with setSubCropSeed, the precheck always consults m_haveObject, and every entry with
        // the id is reduced. A subtraction that would go below 0 stops the loop, leaving that
        // entry unchanged.
        if (thobjs == null) {
            thobjs = m_haveObject;
        }
        bool res = false;
        if (!checkObjectNum(objId)) {
            return res;
        }
        foreach(UserHaveObject hobj in thobjs) {
            if (objId != hobj.objectId) {
                continue;
            }
            if (hobj.num - subNum < 0) {
                break;
            }
            hobj.setNum(hobj.num - subNum);
            res = true;
        }
        return res;
    }

    
    // 指定したオブジェクトを加算する
    public bool setAddObject(int objId, int addNum, List<UserHaveObject> thobjs = null) {
        // Adds to every entry with the id. An addition that would take an entry below 0 returns
        // false at once, with no change to that entry.
        if (thobjs == null) {
            thobjs = m_haveObject;
        }
        bool res = false;
        foreach (UserHaveObject hObj in thobjs) {
            if (objId != hObj.objectId) {
                continue;
            }
            if (hObj.num + addNum < 0) {
                return res;
            }
            hObj.setNum(hObj.num + addNum);
            res = true;
        }
        // 持っていなかったアイテムなら加算する
        if (!res) {
            // When no entry matched, a new entry with addNum is appended, but only if the master
            // data knows the id, which getObjectData signals with an id other than -1.
            AppObject tObj = AppFunc.Instance().getGameData().getObjectData(objId);
            if (tObj.id != -1) {
                UserHaveObject hObj = new UserHaveObject();
                hObj.setObjectId(objId);
                hObj.setNum(addNum);
                thobjs.Add(hObj);
                res = true;
            }
        }
        return res;
    }

    // フィールドにオブジェクトがあるかどうか
    public bool checkFieldObject(int fieldId, List<UserPutObject> tpobjs = null)
    {
        // Only checks whether any placed object has this field id.
        if (tpobjs == null) {
            tpobjs = m_putObject;
        }
        bool res = false;
        foreach (UserPutObject get in tpobjs) {
            if (fieldId != get.fieldId) {
                continue;
            }
            res = true;
            break;
        }
        return res;
    }

    // 持ち物の個数を返す
    public int getObjectNum(List<UserHaveObject> thobjs = null) {
        // Counts every entry, including those at 0; checkRemoveObject compares this count against
        // the capacity.
        if (thobjs == null) {
            thobjs = m_haveObject;
        }
        return thobjs.Count;
    }

    // 移動可能な状態かどうか
    public bool checkRemoveObject(int id, int cap, List<UserHaveObject> thobjs = null) {
        // Room is available when one more entry fits in cap; otherwise it is available only if a
        // stack with this id and at least one unit already exists. For example, with cap 10 and 10
        // entries, a new id fails and an id held with 2 units passes.
        if (thobjs == null) {
            thobjs = m_haveObject;
        }
        bool res = false;
        if (getObjectNum(thobjs) + 1 <= cap) {
            res = true;
        }else{
            foreach (UserHaveObject chk in thobjs) {
                if (chk.objectId != id) {
                    continue;
                }
                if (chk.num <= 0) {
                    continue;
                }
                res = true;
                break;
            }
        }
        CommonFunc.Instance().debugLog((object)res);
        return res;
    }

    /// <summary>
    /// アバター周り
    /// </summary>
    /// <returns></returns>
    void InitHaveAvatar()
    {
        
    }

    public void setHaveAvatar(IList lists) {
        // Replaces the avatar inventory; the id comes from avatar_item_id, and both id and count
        // fall back to 0.
        m_haveAvatar.Clear();
        foreach (IDictionary data in lists) {
            UserHaveAvatar add = new UserHaveAvatar();
            // アバターid
            add.setAvatarId(0);
            if (data.Contains("avatar_item_id") && data["avatar_item_id"] != null) {
                add.setAvatarId(int.Parse(data["avatar_item_id"].ToString()));
            }
            // 個数
            add.setNum(0);
            if (data.Contains("num") && data["num"] != null) {
                add.setNum(int.Parse(data["num"].ToString()));
            }
            m_haveAvatar.Add(add);
        }
    }

    // 着ているアバター周り
    void InitWearAvatar()
    {
        // Gives m_wearAvatar empty id lists; setWearAvatar clears these lists, so they must exist
        // before it runs.
        m_wearAvatar.itemIds = new List<int>();
        m_wearAvatar.seriesIds = new List<int>();
    }

    public void setWearAvatar(IDictionary data, UserWearAvatar wearAva = null) {
        // A null wearAva means m_wearAvatar. A different UserWearAvatar passed in must already
        // have both id lists, since they are cleared without a null check.
        if(wearAva == null){
			wearAva = m_wearAvatar;	
		}
        wearAva.itemIds.Clear();
        // "items" is cast and enumerated without a presence check, so it must be a list; "series"
        // is optional and stays empty when missing.
        IList items = (IList)data["items"];
        foreach (var item in items) {
            wearAva.itemIds.Add(int.Parse(item.ToString()));
        }
        wearAva.seriesIds.Clear();
        if (data.Contains("series") && data["series"] != null) {
            IList series = (IList)data["series"];
            foreach (var work in series) {
                wearAva.seriesIds.Add(int.Parse(work.ToString()));
                CommonFunc.Instance().debugLog((object)(int.Parse(work.ToString())));
            }
        }
        // The hash falls back to the text "0" when absent.
        wearAva.hash = "0";
        if (data.Contains("hash") && data["hash"] != null) {
            wearAva.hash = data["hash"].ToString();
        }
    }

    // カテゴリ名を指定して装着しているデータを返す
    public AppAvatar getCategoryWearAvaterData(UserWearAvatar wear, AvatarCategoryEnum category) {
        // Returns the first worn item whose master data has the given category, or null when none
        // has it, so callers must handle null.
        AppAvatar res = null;
        foreach (int itemId in wear.itemIds) {
            AppAvatar get = AppFunc.Instance().getGameData().getAvatarData(itemId);
            if (get.category != category) {
                continue;
            }
            res = get;
            break;
        }
        return res;
    }


    void InitItem()
    {
        // 仮で持ってるアイテムを設定
        for (int i = 0; i < 20; i++) {
            // Fills m_item with 20 entries whose ids run from 0 to 19 and counts from 1 to 20,
            // until setItem clears and replaces them.
            UserItem add = new UserItem();
            add.setItemId(i);
            add.setNum(i + 1);
            m_item.Add(add);
        }
    }

    public void setItem(IList lists)
    {
        // Clearing first drops the entries InitItem added; the id comes from support_item_id.
        m_item.Clear();
        foreach (IDictionary data in lists) {
            UserItem add = new UserItem();
            // 支援アイテムid
            add.setItemId(0);
            if (data.Contains("support_item_id") && data["support_item_id"] != null) {
                add.setItemId(int.Parse(data["support_item_id"].ToString()));
            }
            // 個数
            add.setNum(0);
            if (data.Contains("num") && data["num"] != null) {
                add.setNum(int.Parse(data["num"].ToString()));
            }
            m_item.Add(add);
        }
    }

    public bool checkItemNum(int itemId) {
        // Uses the first entry with the id and is true when that entry holds at least one unit.
        bool res = false;
        int num = 0;
        foreach (UserItem chk in m_item) {
            if (itemId != chk.itemId) {
                continue;
            }
            num = chk.num;
            break;
        }
        if (num >= 1) {
            res = true;
        }
        return res;
    }

    public bool setSubItem(int itemId, int subNum) {
        // Same pattern as setSubObject without a list parameter: every entry with the id is
        // reduced, and a result below 0 stops the loop with no change.
        bool res = false;
        if (!checkItemNum(itemId)) {
            return res;
        }
        foreach (UserItem hobj in m_item) {
            if (itemId != hobj.itemId) {
                continue;
            }
            if (hobj.num - subNum < 0) {
                break;
            }
            hobj.setNum(hobj.num - subNum);
            res = true;
        }
        return res;
    }

    void InitGift()
    {
        
    }

    public void setGift(IList lists) {
        // Rebuilds the gift list. Sender id falls back to -1, kind to Crop, and the hand-over
        // limit to the epoch text.
        m_gift.Clear();
        CommonFunc.Instance().debugLog((object)lists.Count);
        foreach (IDictionary data in lists) {
            UserGift add = new UserGift();
            // ギフトidx
            add.setIdx(0);
            if (data.Contains("idx") && data["idx"] != null) {
                add.setIdx(int.Parse(data["idx"].ToString()));
            }
            // 贈り主ユーザーid
            add.setSendUId(-1);
            if (data.Contains("sender_user_id") && data["sender_user_id"] != null) {
                add.setSendUId(int.Parse(data["sender_user_id"].ToString()));
            }
            // アイテム種類
            add.setKind(ItemKind.Crop);
            if (data.Contains("item_kind") && data["item_kind"] != null) {
                add.setKind((ItemKind)int.Parse(data["item_kind"].ToString()));
            }
            // アイテムid
            add.setItemId(0);
            if (data.Contains("item_id") && data["item_id"] != null) {
                add.setItemId(int.Parse(data["item_id"].ToString()));
            }
            // 個数
            add.setNum(0);
            if (data.Contains("item_num") && data["item_num"] != null) {
                add.setNum(int.Parse(data["item_num"].ToString()));
            }
            // 説明文
            add.setexplain(string.Empty);
            if (data.Contains("text") && data["text"] != null) {
                add.setexplain(data["text"].ToString());
            }
            // 渡せる期限
            add.setlimitDttm("1970-01-01 00:00:00");

            if (data.Contains("expiry_dttm") && data["expiry_dttm"] != null) {
                add.setlimitDttm(data["expiry_dttm"].ToString());
            }
            m_gift.Add(add);
        }
    }

    public void setHouse(IDictionary data, UserHouse house = null) {
        // Null means m_house. grade, ex_cap_step and ex_field_step each fall back to 0.
        if (house == null) {
            house = m_house;
        }
        // 家グレード
        house.setGrade(0);
        if (data.Contains("grade") && data["grade"] != null) {
            house.setGrade(int.Parse(data["grade"].ToString()));
        }
        // 倉庫ステップ数
        house.setWarehouseCapStep(0);
        if (data.Contains("ex_cap_step") && data["ex_cap_step"] != null) {
            house.setWarehouseCapStep(int.Parse(data["ex_cap_step"].ToString()));
        }
        // 畑ステップ数
        house.setFieldCapStep(0);
        if (data.Contains("ex_field_step") && data["ex_field_step"] != null) {
            house.setFieldCapStep(int.Parse(data["ex_field_step"].ToString()));
        }
    }

    // 保管所のアイテム
    public void setSavedItem(IList lists) {
        // Same shape as setGift but writes public fields directly, and has no sender or expiry.
        m_savedItem.Clear();
        foreach (IDictionary data in lists) {
            UserSavedItem add = new UserSavedItem();
            // ギフトidx
            add.idx = 0;
            if (data.Contains("idx") && data["idx"] != null) {
                add.idx = int.Parse(data["idx"].ToString());
            }
            // アイテム種類
            add.kind = ItemKind.Crop;
            if (data.Contains("item_kind") && data["item_kind"] != null) {
                add.kind = (ItemKind)(int.Parse(data["item_kind"].ToString()));
            }
            // アイテムid
            add.itemId = 0;
            if (data.Contains("item_id") && data["item_id"] != null) {
                add.itemId = int.Parse(data["item_id"].ToString());
            }
            // 個数
            add.num = 0;
            if (data.Contains("item_num") && data["item_num"] != null) {
                add.num = int.Parse(data["item_num"].ToString());
            }
            // 説明文
            add.text = string.Empty;
            if (data.Contains("text") && data["text"] != null) {
                add.text = data["text"].ToString();
            }
            m_savedItem.Add(add);
        }
    }

    public void setFarmOwnerCouple(ref FarmOwnerCouple info, IDictionary lists) {
        
        // レベル
        info.level = 0;
        if (lists.Contains("level") && lists["level"] != null) {
            info.level = int.Parse(lists["level"].ToString());
        }
    }


    // 家族情報をセットする
    public void setFarmCouple(ref FarmCouple info, IDictionary lists, UserStatus userStatus) {
        
        // レベル
        info.level = 0;
        // Fills the ref-passed FarmCouple field by field. Each value falls back to 0, false or the
        // epoch text; new_chat is parsed with bool.Parse and needs "True" or "False" text.
        if (lists.Contains("level") && lists["level"] != null) {
            info.level = int.Parse(lists["level"].ToString());
        }
        // 経験値
        info.expNow = 0;
        if (lists.Contains("exp_now") && lists["exp_now"] != null) {
            info.expNow = int.Parse(lists["exp_now"].ToString());
        }
        // 次Levelまでの経験値
        info.expNext = 0;
        if (lists.Contains("exp_next") && lists["exp_next"] != null) {
            info.expNext = int.Parse(lists["exp_next"].ToString());
        }
        // 家族ポイント
        info.farmPt = 0;
        if (lists.Contains("farm_pt") && lists["farm_pt"] != null) {
            info.farmPt = int.Parse(lists["farm_pt"].ToString());
        }
        // 離婚を要求したユーザーid
        info.divorceUserId = 0;
        if (lists.Contains("divorce_user_id") && lists["divorce_user_id"] != null) {
            info.divorceUserId = int.Parse(lists["divorce_user_id"].ToString());
        }
        // 畑最大数
        info.fieldMax = 0;
        if (lists.Contains("field_max") && lists["field_max"] != null) {
            info.fieldMax = int.Parse(lists["field_max"].ToString());
        }
        // 貯金経験値
        info.savingsExp = 0;
        if (lists.Contains("savings_exp") && lists["savings_exp"] != null) {
            info.savingsExp = int.Parse(lists["savings_exp"].ToString());
        }
        // 貯金金額
        info.savingsMoney = 0;
        if (lists.Contains("savings_money") && lists["savings_money"] != null) {
            info.savingsMoney = int.Parse(lists["savings_money"].ToString());
        }
        // 新着メッセージ有無
        info.newChat = false;
        if (lists.Contains("new_chat") && lists["new_chat"] != null) {
            info.newChat = bool.Parse(lists["new_chat"].ToString());
        }
        // 離婚成立予定日時
        info.divorceDttm = "1970-01-01 00:00:00";
        if (lists.Contains("divorce_dttm") && lists["divorce_dttm"] != null) {
            info.divorceDttm = lists["divorce_dttm"].ToString();
        }

        // レベルUPしていた場所
        info.addFarmPt = 0;
        // Both level-up values are zeroed before the optional couple_levelup block, so a response
        // without a level-up does not keep values from an earlier one.
        info.nextFarmPtLevel = 0;

        if (lists.Contains("couple_levelup") && lists["couple_levelup"] != null)
        {
            // Runs on the global user data from AppFunc, not necessarily on this instance;
            // setFarmCoupleLevelUp overwrites info.level with the level-up level.
            AppUserData appUser = AppFunc.Instance().getUserData();
            IDictionary levelUp = (IDictionary)lists["couple_levelup"];
            appUser.setFarmCoupleLevelUp(ref info, levelUp);
        }
        // 自分のレベルが上がってた場合
        if (lists.Contains("levelup") && lists["levelup"] != null) {
            // A personal level-up is applied to userStatus through the global instance; a null
            // userStatus means that instance's m_user.
            AppUserData appUser = AppFunc.Instance().getUserData();
            IDictionary levelUp = (IDictionary)lists["levelup"];
            appUser.setUserLevelUp(levelUp, userStatus);
        }
    }

    public void setFarmCoupleLevelUp(ref FarmCouple info, IDictionary lists) {

        // レベル
        info.level = 0;
        // Overwrites the level set earlier by setFarmCouple, and falls back to 0 if the level-up
        // data has no "level".
        if (lists.Contains("level") && lists["level"] != null) {
            info.level = int.Parse(lists["level"].ToString());
        }
        // 家族最大値の上昇量
        info.addFarmPt = 0;
        if (lists.Contains("add_farm_pt") && lists["add_farm_pt"] != null) {
            info.addFarmPt = int.Parse(lists["add_farm_pt"].ToString());
        }
        // 上昇後の家族最大値レベル
        info.nextFarmPtLevel = 0;
        if (lists.Contains("next_farm_pt_level") && lists["next_farm_pt_level"] != null) {
            info.nextFarmPtLevel = int.Parse(lists["next_farm_pt_level"].ToString());
        }
    }

    // 離婚関連情報
    public void setDivorceInfo(ref DivorceInfo info, IDictionary lists) {
        
        // 家族index
        info.coupleIdx = 0;
        // Index, compensation and former partner name fall back to 0, 0 and an empty string.
        if (lists.Contains("couple_idx") && lists["couple_idx"] != null) {
            info.coupleIdx = int.Parse(lists["couple_idx"].ToString());
        }
        // 慰謝料
        info.compensation = 0;
        if (lists.Contains("compensation") && lists["compensation"] != null) {
            info.compensation = int.Parse(lists["compensation"].ToString());
        }
        // 元の家族名
        info.exSpouceName = string.Empty;
        if (lists.Contains("ex_spouce_name") && lists["ex_spouce_name"] != null) {
            info.exSpouceName = lists["ex_spouce_name"].ToString();
        }
    }




    public void setFarmData(IDictionary search)
    {
        // Does nothing when "farm" is absent, so the fields below keep their values. land, crop
        // and object each accept a dictionary, whose values are used, or a list, and every list is
        // cleared and refilled.
        if (search.Contains("farm") && search["farm"] != null) {
            IDictionary farm = (IDictionary)search["farm"];
            if (farm.Contains("land") && farm["land"] != null) {
                if (farm["land"] is IDictionary) {
                    setField((IDictionary)farm["land"]);
                }else{
	                setField((IList)farm["land"]);	
                }
            }
            // set_put_cropに格納
            if (farm.Contains("crop") && farm["crop"] != null) {
                if (farm["crop"] is IDictionary) {
                    setPutCrop((IDictionary)farm["crop"]);
                }else{
	                 setPutCrop((IList)farm["crop"]);
                }
            }
            // setPutObjectに格納
            if (farm.Contains("object") && farm["object"] != null) {
                if (farm["object"] is IDictionary) {
                    setPutObject((IDictionary)farm["object"]);
                }else{
	                setPutObject((IList)farm["object"]);	
                }
            }

            // 季節の影響値
            m_scarecrowTime = 0;
            if (farm.Contains("scarecrow_time") && farm["scarecrow_time"] != null) {
                // Parsed with int.Parse and stored in the float field, so a decimal text throws
                // FormatException.
                m_scarecrowTime = int.Parse(farm["scarecrow_time"].ToString());
            }
            // 畑アップレベル
            m_farmFieldLevel = 0;
            if (farm.Contains("level") && farm["level"] != null) {
                m_farmFieldLevel = int.Parse(farm["level"].ToString());
            }
            // 収穫アップ
            m_harvestUpRate = 0;
            if (farm.Contains("harvest_up_rate") && farm["harvest_up_rate"] != null) {
                m_harvestUpRate = int.Parse(farm["harvest_up_rate"].ToString());
            }
            // イベント収穫アップ
            m_eventHarvestUpRate = 0;
            if (farm.Contains("event_harvest_up_rate") && farm["event_harvest_up_rate"] != null) {
                m_eventHarvestUpRate = int.Parse(farm["event_harvest_up_rate"].ToString());
            }
            // イベント収穫アップ時期
            m_eventHarvestUpExpiry = "1970-01-01 00:00:00";
            // Both expiries fall back to the epoch text, which is in the past, so a missing expiry
            // turns the matching event off.
            if (farm.Contains("event_harvest_up_expiry") && farm["event_harvest_up_expiry"] != null) {
                m_eventHarvestUpExpiry = farm["event_harvest_up_expiry"].ToString();
            }
            // イベントコストダウン
            m_eventCostDownRate = 0;
            if (farm.Contains("event_cost_down_rate") && farm["event_cost_down_rate"] != null) {
                m_eventCostDownRate = int.Parse(farm["event_cost_down_rate"].ToString());
            }
            // イベントコストダウン時期
            m_eventCostDownExpiry = "1970-01-01 00:00:00";
            if (farm.Contains("event_cost_down_expiry") && farm["event_cost_down_expiry"] != null) {
                m_eventCostDownExpiry = farm["event_cost_down_expiry"].ToString();
            }
        }
    }

    // コストダウン適応
    public int checkEventCostDown(int _param) {
        // Applies the per-mille event discount when the expiry is not empty and the local time is
        // before it. For example, 10 at rate 200 gives 10 - 2000/1000 = 8. The logs record the
        // input, the expiry and the result.
        NativeLog.instance().nativeLogOut("checkEventCostDown");
        NativeLog.instance().nativeLogOut(_param.ToString());
        int returnVal = _param;
        CommonFunc.Instance().debugLog((object)_param);
        CommonFunc.Instance().debugLog(m_eventCostDownExpiry);
        NativeLog.instance().nativeLogOut("m_eventCostDownExpiry");
        NativeLog.instance().nativeLogOut(m_eventCostDownExpiry.ToString());

        if (m_eventCostDownExpiry != null && m_eventCostDownExpiry != string.Empty) {
            NativeLog.instance().nativeLogOut(m_eventCostDownExpiry);
            System.DateTime now = System.DateTime.Now;
            NativeLog.instance().nativeLogOut("setDateTime");
            System.DateTime endTime = CommonFunc.Instance().setDateTime(m_eventCostDownExpiry, false);
            NativeLog.instance().nativeLogOut("setDateTime after");
            if (now < endTime) {
                CommonFunc.Instance().debugLog("here");
                // Integer division rounds the discount down: 3 at rate 200 gives 3 - 600/1000 = 3,
                // so small costs may not drop.
                returnVal = returnVal - (returnVal * m_eventCostDownRate / 1000);
                NativeLog.instance().nativeLogOut(returnVal.ToString());
            }
        }
        CommonFunc.Instance().debugLog((object)returnVal);
        return returnVal;
    }

    // 自分がフレンド訪問して、コストダウンがかかっていた時用に同じ数値を代入する
    public void setOwnEventCostDown(){
		
		// Copies the current farm's rates and expiries into the MY fields, so values loaded for
		// the own farm stay available after another farm's setFarmData overwrites the plain
		// fields.
		m_MYharvestUpRate = m_harvestUpRate ;
		m_MYeventHarvestUpRate = m_eventHarvestUpRate ;
		m_MYeventHarvestUpExpiry = m_eventHarvestUpExpiry ;
		m_MYeventCostDownRate = m_eventCostDownRate ;
		m_MYeventCostDownExpiry = m_eventCostDownExpiry;
    }

    public void setFarmFieldLevel(IDictionary data) {
        // Updates only the farm level, resetting it to 0 when "level" is missing; the farm-level
        // rates and expiries are left unchanged.
        m_farmFieldLevel = 0;
        if (data.Contains("level") && data["level"] != null) {
            m_farmFieldLevel = int.Parse(data["level"].ToString());
        }
    }




}
