/*
 * Turns server data, already decoded into non-generic IList and IDictionary trees, into the game's
 * typed records for gacha, login bonuses, farm owners, quests, couple chat, help pages, serial
 * campaigns, typhoons and rankings. The list setters walk a list of dictionaries and build one
 * record per entry. Most fields get a default first and are overwritten only when the key is
 * present with a non-null value; the record is then appended to the caller's list. Nested arrays
 * go to sibling setters such as setItemInfo, setQuestTask and setGachaProductInfo, so one call
 * fills a whole tree. Only the two help setters clear their target first and by default store into
 * shared fields, which the two lookup methods later search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class AppGameData
{
    /// <summary>
    /// Appends one GachaInfo per entry of lists to bData and keeps whatever bData already holds, so
    /// feeding the same response twice gives duplicate entries. bData is only added to and never
    /// replaced, so the caller must pass a list that already exists.
    /// </summary>
    public void setGachaInfo(ref List<GachaInfo> bData, IList lists)
    {
        // Each element is cast to IDictionary as the loop reads it. A non-dictionary element
        // throws InvalidCastException and stops the loop, and entries already added stay in bData.
        foreach (IDictionary data in lists){
            GachaInfo info = new GachaInfo();
            info.id = 0;
            // Going through ToString lets a boxed number and a numeric string both parse, so 12
            // and "12" both give 12. A non-numeric string makes int.Parse throw FormatException,
            // which aborts the rest of the list; this holds for every int.Parse in this class.
            if(data.Contains("id") == true && data["id"] != null){
                info.id = int.Parse(data["id"].ToString());
            }

            info.name = string.Empty;
            if(data.Contains("name") == true && data["name"] != null){
                info.name = data["name"].ToString();
            }

            info.type = 0;
            if(data.Contains("type") == true && data["type"] != null){
                info.type = int.Parse(data["type"].ToString());
            }

            info.text = string.Empty;
            if(data.Contains("text") == true && data["text"] != null){
                info.text = data["text"].ToString();
            }

            info.sex = AvatarSexEnum.None;
            if(data.Contains("sex") == true && data["sex"] != null){
                // The cast accepts any integer and does not check that it names a defined
                // AvatarSexEnum member, so an unknown code is kept as a raw enum value.
                info.sex = (AvatarSexEnum)int.Parse(data["sex"].ToString());
            }

            info.special = GachaSpecialKind.Normal;
            if(data.Contains("special") == true && data["special"] != null){
                info.special = (GachaSpecialKind)int.Parse(data["special"].ToString());
            }

            info.stDttm = string.Empty;
            // This key has no Contains check and relies on the IDictionary indexer yielding null
            // for an absent key, as Hashtable and Dictionary do. A missing start time therefore
            // leaves the empty string.
            if(data["st_dttm"] != null){
                info.stDttm = data["st_dttm"].ToString();
            }

            info.edDttm = string.Empty;
            if(data["ed_dttm"] != null){
                info.edDttm = data["ed_dttm"].ToString();
            }

            // type picks the extra block to read. 0 reads a ticket count and product list, and 1
            // reads loop limits, step and step data. Any other value reads neither, so those
            // fields keep whatever GachaInfo itself initializes them to.
            if(info.type == 0){
                // ticket_num has no presence check, so it is required for type 0. A missing key
                // makes ToString be called on null, and a non-numeric value throws from int.Parse.
                info.ticketNum = int.Parse(data["ticket_num"].ToString());
                // The list is created before the products check, so every type-0 entry carries a
                // non-null list, empty when "products" is absent.
                info.productList = new List<GachaProductInfo>();
                if(data.Contains("products")){
                    IList iData = (IList)data["products"];
                    this.setGachaProductInfo(ref info.productList, iData);
                }
            }else if(info.type == 1){
                // All four loop and step keys are read without presence checks, so each is
                // required for type-1 entries in the same way as ticket_num.
                info.loopLimitType = int.Parse(data["loop_limit_type"].ToString());
                info.loopLimitNum = int.Parse(data["loop_limit_num"].ToString());
                info.step = int.Parse(data["step"].ToString());
                info.loopCnt = int.Parse(data["loop_cnt"].ToString());
                // stepData is created up front, so type-1 entries always have one. step_data is
                // read as a single dictionary, not a list, and setGachaStepData fills it only when
                // that key is sent.
                info.stepData = new GachaStepData();
                if(data.Contains("step_data")){
                    IDictionary iData = (IDictionary)data["step_data"];
                    this.setGachaStepData(ref info.stepData, iData);
                }
            }

            bData.Add(info);
        }
    }
    /// <summary>
    /// Builds gacha draw results. item_num lands in num, and a missing item_kind defaults to
    /// ItemKind.Crop. Rows are appended after any already in bData.
    /// </summary>
    public void setGachaResultInfo(ref List<GachaResultInfo> bData, IList lists)
    {
        foreach (IDictionary data in lists){
            GachaResultInfo info = new GachaResultInfo();
            info.itemId = 0;
            if(data.Contains("item_id") == true && data["item_id"] != null){
                info.itemId = int.Parse(data["item_id"].ToString());
            }

            info.itemKind = ItemKind.Crop;
            if(data.Contains("item_kind") == true && data["item_kind"] != null){
                info.itemKind = (ItemKind)int.Parse(data["item_kind"].ToString());
            }

            info.num = 0;
            if(data.Contains("item_num") == true && data["item_num"] != null){
                info.num = int.Parse(data["item_num"].ToString());
            }

            info.rarity = 0;
            if(data.Contains("rarity") == true && data["rarity"] != null){
                info.rarity = int.Parse(data["rarity"].ToString());
            }

            bData.Add(info);
        }
    }
    /// <summary>
    /// Builds gacha history rows. A missing item_kind defaults to ItemKind.Avatar here, while
    /// result and item rows default to ItemKind.Crop, so an absent kind decodes differently
    /// depending on the record type.
    /// </summary>
    public void setGachaLogInfo(ref List<GachaLogInfo> bData, IList lists)
    { 
        foreach (IDictionary data in lists){
            GachaLogInfo info = new GachaLogInfo();
            info.userId = 0;
            if(data.Contains("user_id") == true && data["user_id"] != null){
                info.userId = int.Parse(data["user_id"].ToString());
            }

            info.gachaId = 0;
            if(data.Contains("gacha_id") == true && data["gacha_id"] != null){
                info.gachaId = int.Parse(data["gacha_id"].ToString());
            }

            info.rarity = Raritykind.Normal;
            if(data.Contains("rarity") == true && data["rarity"] != null){
                info.rarity = (Raritykind)int.Parse(data["rarity"].ToString());
            }

            info.itemKind = ItemKind.Avatar;
            if(data.Contains("item_kind") == true && data["item_kind"] != null){
                info.itemKind = (ItemKind)int.Parse(data["item_kind"].ToString());
            }

            info.itemId = 0;
            if(data.Contains("item_id") == true && data["item_id"] != null){
                info.itemId = int.Parse(data["item_id"].ToString());
            }

            info.num = 0;
            if(data.Contains("item_num") == true && data["item_num"] != null){
                info.num = int.Parse(data["item_num"].ToString());
            }

            info.createDttm = string.Empty;
            if(data.Contains("create_dttm") == true && data["create_dttm"] != null){
                info.createDttm = data["create_dttm"].ToString();
            }

            bData.Add(info);
        }
    }

    /// <summary>
    /// Each login bonus carries three nested lists, and each is created before its key is checked,
    /// so none is ever null. this_items and next_items go through setItemInfo, and list goes
    /// through setLoginBonusItemInfo, which also reads a cond per row.
    /// </summary>
    public void setLoginBonusInfo(ref List<LoginBonusInfo> bData, IList lists)
    {
        foreach (IDictionary data in lists){
            LoginBonusInfo info = new LoginBonusInfo();
            info.name = string.Empty;
            if(data.Contains("name") == true && data["name"] != null){
                info.name = data["name"].ToString();
            }

            info.text = string.Empty;
            if(data.Contains("text") == true && data["text"] != null){
                info.text = data["text"].ToString();
            }

            info.step = 0;
            if(data.Contains("step") == true && data["step"] != null){
                info.step = int.Parse(data["step"].ToString());
            }

            info.type = 0;
            if(data.Contains("type") == true && data["type"] != null){
                info.type = int.Parse(data["type"].ToString());
            }

            info.stDttm = string.Empty;
            // As with the gacha dates, no Contains check is made here, so an absent key must read
            // as null for the empty-string default to apply.
            if(data["st_dttm"] != null){
                info.stDttm = data["st_dttm"].ToString();
            }

            info.edDttm = string.Empty;
            if(data["ed_dttm"] != null){
                info.edDttm = data["ed_dttm"].ToString();
            }

            info.thisItems = new List<ItemInfo>();
            if(data.Contains("this_items") == true && data["this_items"] != null){
                IList iData = (IList)data["this_items"];
                this.setItemInfo(ref info.thisItems, iData);
            }

            info.nextItems = new List<ItemInfo>();
            if(data.Contains("next_items") == true && data["next_items"] != null){
                IList iData = (IList)data["next_items"];
                this.setItemInfo(ref info.nextItems, iData);
            }

            info.lists = new List<LoginBonusItemInfo>();
            if(data.Contains("list") == true && data["list"] != null){
                IList iData = (IList)data["list"];
                this.setLoginBonusItemInfo(ref info.lists, iData);
            }

            bData.Add(info);
        }
    }

    /// <summary>
    /// Shared by login bonuses and serial campaigns. The wire keys carry an item_ prefix that the
    /// fields drop: item_id fills id and item_num fills num. An absent kind becomes ItemKind.Crop.
    /// </summary>
    public void setItemInfo(ref List<ItemInfo> bData, IList lists)
    {
        foreach (IDictionary data in lists){
            ItemInfo info = new ItemInfo();
            info.id = 0;
            if(data.Contains("item_id") == true && data["item_id"] != null){
                info.id = int.Parse(data["item_id"].ToString());
            }

            info.kind = ItemKind.Crop;
            if(data.Contains("item_kind") == true && data["item_kind"] != null){
                info.kind = (ItemKind)int.Parse(data["item_kind"].ToString());
            }

            info.num = 0;
            if(data.Contains("item_num") == true && data["item_num"] != null){
                info.num = int.Parse(data["item_num"].ToString());
            }

            bData.Add(info);
        }
    }
    /// <summary>
    /// Reads the same three item keys as setItemInfo, plus cond, which defaults to 0 when not sent.
    /// </summary>
    public void setLoginBonusItemInfo(ref List<LoginBonusItemInfo> bData, IList lists)
    {
        foreach (IDictionary data in lists){
            LoginBonusItemInfo info = new LoginBonusItemInfo();
            info.id = 0;
            if(data.Contains("item_id") == true && data["item_id"] != null){
                info.id = int.Parse(data["item_id"].ToString());
            }

            info.kind = ItemKind.Crop;
            if(data.Contains("item_kind") == true && data["item_kind"] != null){
                info.kind = (ItemKind)int.Parse(data["item_kind"].ToString());
            }

            info.num = 0;
            if(data.Contains("item_num") == true && data["item_num"] != null){
                info.num = int.Parse(data["item_num"].ToString());
            }

            info.cond = 0;
            if(data.Contains("cond") == true && data["cond"] != null){
                info.cond = int.Parse(data["cond"].ToString());
            }

            bData.Add(info);
        }
    }

    /// <summary>
    /// Builds farm owner summaries. A missing sex falls back to SexEnum.Man, and house_grade and
    /// level fall back to 0; like the other enum casts, the sex cast does not check its range.
    /// </summary>
    public void setFarmOwner(ref List<FarmOwnerUser> bData, IList lists)
    {
        foreach (IDictionary data in lists){
            FarmOwnerUser user = new FarmOwnerUser();
            user.userId = 0;
            if(data.Contains("user_id") == true && data["user_id"] != null){
                user.userId = int.Parse(data["user_id"].ToString());
            }

            user.level = 0;
            if(data.Contains("level") == true && data["level"] != null){
                user.level = int.Parse(data["level"].ToString());
            }

            user.sex = SexEnum.Man;
            if(data.Contains("sex") == true && data["sex"] != null){
                user.sex = (SexEnum)int.Parse(data["sex"].ToString());
            }

            user.houseGrade = 0;
            if(data.Contains("house_grade") == true && data["house_grade"] != null){
                user.houseGrade = int.Parse(data["house_grade"].ToString());
            }

            user.name = string.Empty;
            if(data.Contains("name") == true && data["name"] != null){
                user.name = data["name"].ToString();
            }

            bData.Add(user);
        }
    }
    /// <summary>
    /// Builds a list of quests and reads exactly the same keys, with the same defaults, as the
    /// single-record overload below. A change to any quest key must be made in both places to keep
    /// them in step.
    /// </summary>
    public void setQuestInfo(ref List<QuestInfo> bData, IList lists)
    {
        foreach (IDictionary data in lists){
            QuestInfo info = new QuestInfo();
            info.id = 0;
            if(data.Contains("id") == true && data["id"] != null){
                info.id = int.Parse(data["id"].ToString());
            }

            info.type = QuestKind.Own;
            if(data.Contains("type") == true && data["type"] != null){
                info.type = (QuestKind)int.Parse(data["type"].ToString());
            }

            info.status = 0;
            if(data.Contains("status") == true && data["status"] != null){
                info.status = int.Parse(data["status"].ToString());
            }

            info.started = 0;
            if(data.Contains("started") == true && data["started"] != null){
                info.started = int.Parse(data["started"].ToString());
            }
            info.link = LinkKind.None;
            if(data.Contains("link") == true && data["link"] != null){
                info.link = (LinkKind)int.Parse(data["link"].ToString());
            }

            info.review = QuestReviewKind.None;
            if(data.Contains("review") == true && data["review"] != null){
                info.review = (QuestReviewKind)int.Parse(data["review"].ToString());
            }

            info.title = string.Empty;
            if(data.Contains("title") == true && data["title"] != null){
                info.title = data["title"].ToString();
            }

            info.startText = string.Empty;
            if(data.Contains("start_text") == true && data["start_text"] != null){
                info.startText = data["start_text"].ToString();
            }

            info.finishText = string.Empty;
            if(data.Contains("finish_text") == true && data["finish_text"] != null){
                info.finishText = data["finish_text"].ToString();
            }

            info.itemText = string.Empty;
            if(data.Contains("item_text") == true && data["item_text"] != null){
                info.itemText = data["item_text"].ToString();
            }

            info.expiDttm = string.Empty;
            // expiry_dttm is read without Contains, so only an indexer that returns null for a
            // missing key gives the empty-string default.
            if(data["expiry_dttm"] != null){
                info.expiDttm = data["expiry_dttm"].ToString();
            }

            // The task list always exists and is empty when no "task" array is sent. Each task row
            // is decoded by setQuestTask.
            info.questTaskList = new List<QuestTask>();
            if(data.Contains("task") == true && data["task"] != null){
                IList iData = (IList)data["task"];
                this.setQuestTask(ref info.questTaskList, iData);
            }

            // link_param may be a number or free text, and the two fields hold the two cases. For
            // example, "12" gives linkParam 12 and linkParamStr empty, while "shop" gives
            // linkParam -1 and linkParamStr "shop".
            info.linkParam = -1;
            info.linkParamStr = string.Empty;
            string param = string.Empty;
            int paramInt = 0;
            if(data.Contains("link_param") == true && data["link_param"] != null){
                param = data["link_param"].ToString();
            }
            // TryParse is used so that text does not throw. A missing link_param leaves param
            // empty, which fails TryParse, so the record ends with linkParam -1 and linkParamStr
            // empty.
            if(int.TryParse(param, out paramInt) == true){
                info.linkParam = paramInt;
            }else{
                info.linkParamStr = param;
            }

            bData.Add(info);
        }
    }
    //---------------------
    //イベントクエスト用：クエスト情報　セット
    //---------------------
    public void setQuestInfo(ref QuestInfo info, IDictionary iData)
    {
        // Fills one caller-owned QuestInfo through ref instead of building list entries. Every
        // field is reset to its default before being read, so no value from an earlier fill
        // survives a key that is now absent.
        info.id = 0;
        if(iData.Contains("id") == true && iData["id"] != null){
            info.id = int.Parse(iData["id"].ToString());
        }
        
        info.type = QuestKind.Own;
        if(iData.Contains("type") == true && iData["type"] != null){
            info.type = (QuestKind)int.Parse(iData["type"].ToString());
        }
        
        info.status = 0;
        if(iData.Contains("status") == true && iData["status"] != null){
            info.status = int.Parse(iData["status"].ToString());
        }
        
        info.started = 0;
        if(iData.Contains("started") == true && iData["started"] != null){
            info.started = int.Parse(iData["started"].ToString());
        }
        info.link = LinkKind.None;
        if(iData.Contains("link") == true && iData["link"] != null){
            info.link = (LinkKind)int.Parse(iData["link"].ToString());
        }
        
        info.review = QuestReviewKind.None;
        if(iData.Contains("review") == true && iData["review"] != null){
            info.review = (QuestReviewKind)int.Parse(iData["review"].ToString());
        }
        
        info.title = string.Empty;
        if(iData.Contains("title") == true && iData["title"] != null){
            info.title = iData["title"].ToString();
        }
        
        info.startText = string.Empty;
        if(iData.Contains("start_text") == true && iData["start_text"] != null){
            info.startText = iData["start_text"].ToString();
        }
        
        info.finishText = string.Empty;
        if(iData.Contains("finish_text") == true && iData["finish_text"] != null){
            info.finishText = iData["finish_text"].ToString();
        }
        
        info.itemText = string.Empty;
        if(iData.Contains("item_text") == true && iData["item_text"] != null){
            info.itemText = iData["item_text"].ToString();
        }
        
        info.expiDttm = string.Empty;
        // Same indexer-only read as in the list overload, so an absent expiry must come back as
        // null.
        if(iData["expiry_dttm"] != null){
            info.expiDttm = iData["expiry_dttm"].ToString();
        }
        
        info.questTaskList = new List<QuestTask>();
        if(iData.Contains("task") == true && iData["task"] != null){
            IList data = (IList)iData["task"];
            this.setQuestTask(ref info.questTaskList, data);
        }
        
        // Same number-or-text split as the list overload: a numeric value goes to linkParam, and
        // anything else, including absence, goes to linkParamStr with linkParam at -1.
        info.linkParam = -1;
        info.linkParamStr = string.Empty;
        string param = string.Empty;
        int paramInt = 0;
        if(iData.Contains("link_param") == true && iData["link_param"] != null){
            param = iData["link_param"].ToString();
        }
        if(int.TryParse(param, out paramInt) == true){
            info.linkParam = paramInt;
        }else{
            info.linkParamStr = param;
        }
    }
    //---------------------
    //クエストタスク　セット
    //---------------------
    public void setQuestTask(ref List<QuestTask> bData, IList lists)
    {
        // Appends one QuestTask per row. A missing charge becomes QuestCharge.Own. reqNum and
        // progress are stored exactly as sent, with no range or ordering check between them.
        foreach (IDictionary data in lists){
            QuestTask task = new QuestTask();
            task.kind = 0;
            if(data.Contains("kind") == true && data["kind"] != null){
                task.kind = int.Parse(data["kind"].ToString());
            }
            
            task.reqNum = 0;
            if(data.Contains("req_num") == true && data["req_num"] != null){
                task.reqNum = int.Parse(data["req_num"].ToString());
            }
            
            task.progress = 0;
            if(data.Contains("progress") == true && data["progress"] != null){
                task.progress = int.Parse(data["progress"].ToString());
            }
            
            task.charge = QuestCharge.Own;
            if(data.Contains("charge") == true && data["charge"] != null){
                task.charge = (QuestCharge)int.Parse(data["charge"].ToString());
            }
            
            task.text = string.Empty;
            if(data.Contains("text") == true && data["text"] != null){
                task.text = data["text"].ToString();
            }
            
            bData.Add(task);
        }
    }

    /// <summary>
    /// Builds the members of a couple chat. Unlike the other keys, avatar is read for every row
    /// without any check, and its contents are decoded by the user-data object.
    /// </summary>
    public void setCoupleChatUserData(ref List<CoupleChatUserData> bData, IList lists)
    {
        foreach (IDictionary data in lists){
            CoupleChatUserData user = new CoupleChatUserData();
            user.userId = 0;
            if(data.Contains("user_id") == true && data["user_id"] != null){
                user.userId = int.Parse(data["user_id"].ToString());
            }

            user.sex = SexEnum.Man;
            if(data.Contains("sex") == true && data["sex"] != null){
                user.sex = (SexEnum)int.Parse(data["sex"].ToString());
            }

            user.name = string.Empty;
            if(data.Contains("name") == true && data["name"] != null){
                user.name = data["name"].ToString();
            }

            // A missing stay time falls back to this fixed epoch text rather than an empty string,
            // so code that splits it into date parts still gets a well-formed value.
            user.stayDttm = "1970-01-01 00:00:00";
            if(data["stay_dttm"] != null){
                user.stayDttm = data["stay_dttm"].ToString();
            }

            //ユーザアバター装着状況の取得：start
            IDictionary avatarInfo = (IDictionary)data["avatar"];
            // data["avatar"] is cast without a Contains check. A missing key yields null, which is
            // handed to setWearAvatar as is, and what happens then rests with that method.
            user.avatar = new UserWearAvatar();
            // Both id lists are created fresh for each user before setWearAvatar receives the
            // object, so no user shares list instances with another.
            user.avatar.itemIds = new List<int>();
            user.avatar.seriesIds = new List<int>();
            AppFunc.Instance().getUserData().setWearAvatar(avatarInfo, user.avatar);
            //ユーザアバター装着状況の取得：end

            bData.Add(user);
        }
    }

    /// <summary>
    /// Builds couple chat messages. text and create_dttm are read by indexer alone, and a missing
    /// create_dttm becomes the fixed epoch text so that the reformat below always has input.
    /// </summary>
    public void setCoupleChatLog(ref List<CoupleChatLog> bData, IList lists)
    {
        foreach (IDictionary data in lists){
            CoupleChatLog log = new CoupleChatLog();
            log.idx = 0;
            if(data.Contains("idx") == true && data["idx"] != null){
                log.idx = int.Parse(data["idx"].ToString());
            }

            log.userId = 0;
            if(data.Contains("user_id") == true && data["user_id"] != null){
                log.userId = int.Parse(data["user_id"].ToString());
            }

            log.status = BBSStateKind.None;
            if(data.Contains("status") == true && data["status"] != null){
                log.status = (BBSStateKind)int.Parse(data["status"].ToString());
            }

            log.good = 0;
            if(data.Contains("good") == true && data["good"] != null){
                log.good = int.Parse(data["good"].ToString());
            }

            log.text = string.Empty;
            if(data["text"] != null){
                log.text = data["text"].ToString();
            }

            log.createDttm = "1970-01-01 00:00:00";
            if(data["create_dttm"] != null){
                log.createDttm = data["create_dttm"].ToString();
            }

            // splitDateTime returns integer parts, and elements 1 to 4 are used, as the inline
            // notes mark, as month, day, hour and minute. d2 pads each part to two digits, so
            // parts 3, 5, 7 and 9 give "03/05 07:09".
            int[] nowDate = CommonFunc.Instance().splitDateTime(log.createDttm, false);
            string date = string.Empty;
            date += nowDate[1].ToString("d2") + "/";    //月表示
            date += nowDate[2].ToString("d2") + " ";    //日表示
            date += nowDate[3].ToString("d2") + ":";    //時表示
            date += nowDate[4].ToString("d2");          //分表示
            // The full timestamp is replaced by this short display text, dropping year and
            // seconds. Any later code that reads createDttm sees only "MM/dd HH:mm" and cannot
            // recover the original value.
            log.createDttm = date;

            bData.Add(log);
        }
    }
    //---------------------
    //アプリヘルプ　セット
    //---------------------
    public void setAppHelp(IList lists, List<AppHelp> dspt = null)
    {
        // With no target list given, the help pages go into the shared m_appHelp, which
        // getHelpData searches. Passing a list fills that list instead and leaves m_appHelp
        // untouched.
        if(dspt == null){
            dspt = this.m_appHelp;
        }
        // Clearing first gives replace rather than append semantics. An empty lists therefore
        // leaves the target empty.
        dspt.Clear();

        foreach (IDictionary data in lists){
            AppHelp help = new AppHelp();
            help.setId(0);
            if(data.Contains("id") == true && data["id"] != null){
                help.setId(int.Parse(data["id"].ToString()));
            }

            help.setChapterId(0);
            if(data.Contains("chapter_id") == true && data["chapter_id"] != null){
                help.setChapterId(int.Parse(data["chapter_id"].ToString()));
            }

            help.setTitle(string.Empty);
            if(data.Contains("title") == true && data["title"] != null){
                help.setTitle(data["title"].ToString());
            }

            help.setText(string.Empty);
            if(data.Contains("text") == true && data["text"] != null){
                help.setText(data["text"].ToString());
            }

            dspt.Add(help);
        }
    }

    /// <summary>
    /// Searches m_appHelp in order and returns the first entry whose id equals helpId. When none
    /// matches, including when setAppHelp has not filled m_appHelp yet, a new default AppHelp is
    /// returned instead of null, so a miss shows only as default fields.
    /// </summary>
    public AppHelp getHelpData(int helpId)
    {
        AppHelp retData = new AppHelp();
        for(int i = 0; i < this.m_appHelp.Count; i++)
        {
            if(this.m_appHelp[i].id != helpId){
                continue;
            }

            retData = this.m_appHelp[i];
            break;
        }

        return retData;
    }

    //---------------------
    //アプリヘルプ：章情報　セット
    //---------------------
    public void setAppHelpChapter(IList lists, List<AppHelpChapter> dspt = null)
    {
        // Same rule as setAppHelp: null targets the shared m_appHelpChapter, which
        // getAppHelpChapter reads, and the clear below makes each call a full replacement.
        if(dspt == null){
            dspt = this.m_appHelpChapter;
        }
        dspt.Clear();

        foreach (IDictionary data in lists){
            AppHelpChapter ch = new AppHelpChapter();
            ch.setId(0);
            if(data.Contains("id") == true && data["id"] != null){
                ch.setId(int.Parse(data["id"].ToString()));
            }

            ch.setTitle(string.Empty);
            if(data.Contains("title") == true && data["title"] != null){
                ch.setTitle(data["title"].ToString());
            }

            dspt.Add(ch);
        }
    }

    /// <summary>
    /// Despite its name, helpId is compared with chapter ids in m_appHelpChapter. The first match
    /// is returned, and a miss gives a fresh default AppHelpChapter rather than null.
    /// </summary>
    public AppHelpChapter getAppHelpChapter(int helpId)
    {
        AppHelpChapter retData = new AppHelpChapter();
        for(int i = 0; i < this.m_appHelpChapter.Count; i++)
        {
            if(this.m_appHelpChapter[i].id != helpId){
                continue;
            }
            
            retData = this.m_appHelpChapter[i];
            break;
        }
        
        return retData;
    }
    //---------------------
    //シリアルキャンペーン　セット
    //---------------------
    public void setSerialCampaign(ref List<SerialCampaign> bData, IList lists)
    {
        // Builds serial-code campaigns. The numeric fields default to 0, and the three window
        // times accept_st_dttm, accept_ed_dttm and lockout_dttm are read by indexer alone, so each
        // becomes empty when absent.
        foreach (IDictionary data in lists){
            SerialCampaign info = new SerialCampaign();
            info.id = 0;
            if(data.Contains("id") == true && data["id"] != null){
                info.id = int.Parse(data["id"].ToString());
            }

            info.codeLength = 0;
            if(data.Contains("code_length") == true && data["code_length"] != null){
                info.codeLength = int.Parse(data["code_length"].ToString());
            }

            info.status = 0;
            if(data.Contains("status") == true && data["status"] != null){
                info.status = int.Parse(data["status"].ToString());
            }

            info.receiptRem = 0;
            if(data.Contains("receipt_rem") == true && data["receipt_rem"] != null){
                info.receiptRem = int.Parse(data["receipt_rem"].ToString());
            }

            info.name = string.Empty;
            if(data.Contains("name") == true && data["name"] != null){
                info.name = data["name"].ToString();
            }

            info.imagePath = string.Empty;
            if(data.Contains("image_path") == true && data["image_path"] != null){
                info.imagePath = data["image_path"].ToString();
            }

            info.text = string.Empty;
            if(data.Contains("text") == true && data["text"] != null){
                info.text = data["text"].ToString();
            }

            info.acceptStDttm = string.Empty;
            if(data["accept_st_dttm"] != null){
                info.acceptStDttm = data["accept_st_dttm"].ToString();
            }

            info.acceptEdDttm = string.Empty;
            if(data["accept_ed_dttm"] != null){
                info.acceptEdDttm = data["accept_ed_dttm"].ToString();
            }

            info.lockOutDttm = string.Empty;
            if(data["lockout_dttm"] != null){
                info.lockOutDttm = data["lockout_dttm"].ToString();
            }

            // The reward items reuse setItemInfo, so they follow its item_ key names and the Crop
            // default. The list exists even when no items are sent.
            info.itemList = new List<ItemInfo>();
            if(data.Contains("items") == true && data["items"] != null){
                IList iData = (IList)data["items"];
                this.setItemInfo(ref info.itemList, iData);
            }

            bData.Add(info);
        }
    }
    //---------------------
    //台風情報　セット
    //---------------------
    public void setTyphoonInfo(ref TyphoonInfo info, IDictionary iData)
    {
        // Fills one caller-owned TyphoonInfo through ref. All four counters are reset to 0 before
        // being read, so an absent key gives 0 rather than the value from a previous fill.
        info.num = 0;
        if(iData.Contains("num") == true && iData["num"] != null){
            info.num = int.Parse(iData["num"].ToString());
        }
        
        info.guard = 0;
        if(iData.Contains("guard") == true && iData["guard"] != null){
            info.guard = int.Parse(iData["guard"].ToString());
        }
        
        info.result = 0;
        if(iData.Contains("result") == true && iData["result"] != null){
            info.result = int.Parse(iData["result"].ToString());
        }

        //台風の使用有無
        info.use = 0;
        if(iData.Contains("use") == true && iData["use"] != null){
            info.use = int.Parse(iData["use"].ToString());
        }
    }
    //---------------------
    //通常ランキング情報　セット
    //---------------------
    public void setRankingRegularInfo(ref List<RankingRegularInfo> bData, IList lists)
    {
        // Builds regular ranking headers. interval defaults to 0, and st_dttm and ed_dttm are read
        // without Contains, so they default to empty only when the indexer returns null for a
        // missing key.
        foreach (IDictionary data in lists){
            RankingRegularInfo info = new RankingRegularInfo();
            info.id = 0;
            if(data.Contains("id") == true && data["id"] != null){
                info.id = int.Parse(data["id"].ToString());
            }

            info.name = string.Empty;
            if(data.Contains("name") == true && data["name"] != null){
                info.name = data["name"].ToString();
            }

            info.imagePath = string.Empty;
            if(data.Contains("image_path") == true && data["image_path"] != null){
                info.imagePath = data["image_path"].ToString();
            }

            info.interval = 0;
            if(data.Contains("interval") == true && data["interval"] != null){
                info.interval = int.Parse(data["interval"].ToString());
            }

            info.stDttm = string.Empty;
            if(data["st_dttm"] != null){
                info.stDttm = data["st_dttm"].ToString();
            }

            info.edDttm = string.Empty;
            if(data["ed_dttm"] != null){
                info.edDttm = data["ed_dttm"].ToString();
            }
            bData.Add(info);
        }
    }
    //---------------------
    //特殊ランキング情報　セット
    //---------------------
    public void setRankingSpecialInfo(ref List<RankingSpecialInfo> bData, IList lists)
    {
        // Builds special ranking headers. They add status and a third time, result_dttm, stored as
        // resDttm, which is read by indexer alone like the start and end times.
        foreach (IDictionary data in lists){
            RankingSpecialInfo info = new RankingSpecialInfo();
            info.id = 0;
            if(data.Contains("id") == true && data["id"] != null){
                info.id = int.Parse(data["id"].ToString());
            }

            info.name = string.Empty;
            if(data.Contains("name") == true && data["name"] != null){
                info.name = data["name"].ToString();
            }

            info.imagePath = string.Empty;
            if(data.Contains("image_path") == true && data["image_path"] != null){
                info.imagePath = data["image_path"].ToString();
            }

            info.status = 0;
            if(data.Contains("status") == true && data["status"] != null){
                info.status = int.Parse(data["status"].ToString());
            }

            info.stDttm = string.Empty;
            if(data["st_dttm"] != null){
                info.stDttm = data["st_dttm"].ToString();
            }

            info.edDttm = string.Empty;
            if(data["ed_dttm"] != null){
                info.edDttm = data["ed_dttm"].ToString();
            }

            info.resDttm = string.Empty;
            if(data["result_dttm"] != null){
                info.resDttm = data["result_dttm"].ToString();
            }
            bData.Add(info);
        }
    }

    //---------------------
    //ランキング(通常)データ　セット
    //---------------------
    public void setRankingRegularData(ref RankingRegularData info, IDictionary iData)
    {
        // Fills one caller-owned RankingRegularData through ref and resets each field before
        // reading it. prev_status is stored next to status as a separate value, and no relation
        // between the two is checked here.
        info.name = string.Empty;
        if(iData.Contains("name") == true && iData["name"] != null){
            info.name = iData["name"].ToString();
        }
    
        info.unit = 0;
        if(iData.Contains("unit") == true && iData["unit"] != null){
            info.unit = int.Parse(iData["unit"].ToString());
        }

        info.status = 0;
        if(iData.Contains("status") == true && iData["status"] != null){
            info.status = int.Parse(iData["status"].ToString());
        }

        info.prevStatus = 0;
        if(iData.Contains("prev_status") == true && iData["prev_status"] != null){
            info.prevStatus = int.Parse(iData["prev_status"].ToString());
        }

        info.interval = 0;
        if(iData.Contains("interval") == true && iData["interval"] != null){
            info.interval = int.Parse(iData["interval"].ToString());
        }

        info.stDttm = string.Empty;
        if(iData["st_dttm"] != null){
            info.stDttm = iData["st_dttm"].ToString();
        }
        
        info.edDttm = string.Empty;
        if(iData["ed_dttm"] != null){
            info.edDttm = iData["ed_dttm"].ToString();
        }
    }
    //---------------------
    //ランキング(特殊)データ　セット
    //---------------------
    public void setRankingSpecialData(ref RankingSpecialData info, IDictionary iData)
    {
        // Fills one RankingSpecialData through ref. kind falls back to RankingInfoKind.None when
        // absent, and like the other enum casts, it takes any integer without a range check.
        info.name = string.Empty;
        if(iData.Contains("name") == true && iData["name"] != null){
            info.name = iData["name"].ToString();
        }

        info.unit = 0;
        if(iData.Contains("unit") == true && iData["unit"] != null){
            info.unit = int.Parse(iData["unit"].ToString());
        }

        info.status = 0;
        if(iData.Contains("status") == true && iData["status"] != null){
            info.status = int.Parse(iData["status"].ToString());
        }

        info.kind = RankingInfoKind.None;
        if(iData.Contains("kind") == true && iData["kind"] != null){
            info.kind = (RankingInfoKind)int.Parse(iData["kind"].ToString());
        }

        info.stDttm = string.Empty;
        if(iData["st_dttm"] != null){
            info.stDttm = iData["st_dttm"].ToString();
        }

        info.edDttm = string.Empty;
        if(iData["ed_dttm"] != null){
            info.edDttm = iData["ed_dttm"].ToString();
        }
    }
}
