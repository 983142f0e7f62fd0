/*
 * Converts server responses that arrive as IList and IDictionary trees into the game's typed
 * records for rankings, votes, fixed phrases, avatar series, blacklists, gacha prizes, board
 * topics and friends. Every field follows one pattern: assign a default, then overwrite it only
 * when the key exists with a non-null value. Numbers are parsed with int.Parse on the value's
 * string form, so a malformed number throws instead of falling back to the default. Most list
 * methods append one record per dictionary to a caller-supplied list without clearing it. The
 * fixed-phrase and avatar-series methods instead clear their target, which defaults to this
 * class's own cached list, and nested avatar and item data is handed on to setWearAvatar and
 * setItemInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public partial class AppGameData
{
	/// <summary>
	/// ランキングユーザー情報集計
	/// </summary>
	/// <param name="bData">ランキングユーザーリスト</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setRankingUserResult(ref List<RankingUserResult> bData, IList lists)
	{
		// Records are appended after whatever bData already holds, so calling this twice with the
		// same list duplicates them. Each element must be an IDictionary or the foreach cast
		// throws InvalidCastException. If a later entry fails to parse, the entries before it stay
		// appended.
		foreach (IDictionary simple in lists) {
			RankingUserResult info = new RankingUserResult();

			// rank
			info.rank = 0;
			if (simple.Contains("rank") && simple["rank"] != null) {
				// int.Parse works on the value's text, so a boxed integer and a numeric string
				// both succeed. Non-numeric text throws FormatException, and a number beyond int
				// range throws OverflowException.
				info.rank = int.Parse(simple["rank"].ToString());
			}

			// score
			info.score = 0;
			if (simple.Contains("score") && simple["score"] != null) {
				info.score = int.Parse(simple["score"].ToString());
			}

			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}

			// user_id
			info.userId = -1;
			// userId defaults to -1 here, while setRankingVoteEntryUserInfo defaults it to 0, so a
			// record parsed here without user_id is marked by a negative value.
			if (simple.Contains("user_id") && simple["user_id"] != null) {
				info.userId = int.Parse(simple["user_id"].ToString());
			}
			bData.Add(info);
		}
	}
	/// <summary>
	/// ランキングカップル情報集計
	/// </summary>
	/// <param name="bData">ランキングカップルリスト</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setRankingCoupleResult(ref List<RankingCoupleResult> bData, IList lists)
	{
		// Uses the same append-only pattern as setRankingUserResult. Both partners are read from
		// keys suffixed _0 and _1, and each partner's id defaults to -1 and name to empty
		// independently, so one side can be filled while the other is absent.
		foreach (IDictionary simple in lists) {
			RankingCoupleResult info = new RankingCoupleResult();
			
			// rank
			info.rank = 0;
			if (simple.Contains("rank") && simple["rank"] != null) {
				info.rank = int.Parse(simple["rank"].ToString());
			}
			
			// score
			info.score = 0;
			if (simple.Contains("score") && simple["score"] != null) {
				info.score = int.Parse(simple["score"].ToString());
			}

			// name0 （男性）
			info.name0 = string.Empty;
			if (simple.Contains("name_0") && simple["name_0"] != null) {
				info.name0 = simple["name_0"].ToString();
			}
			
			// name1 （女性）
			info.name1 = string.Empty;
			if (simple.Contains("name_1") && simple["name_1"] != null) {
				info.name1 = simple["name_1"].ToString();
			}
			
			// user_id0 （男性）
			info.userId0 = -1;
			if (simple.Contains("user_id_0") && simple["user_id_0"] != null) {
				info.userId0 = int.Parse(simple["user_id_0"].ToString());
			}
			
			// user_id1 （女性）
			info.userId1 = -1;
			if (simple.Contains("user_id_1") && simple["user_id_1"] != null) {
				info.userId1 = int.Parse(simple["user_id_1"].ToString());
			}
			
			bData.Add(info);
		}
	}
	/// <summary>
	/// ランキング報酬集計
	/// </summary>
	/// <param name="bData">ランキング報酬リスト</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setRankingReward(ref List<RankingReward> bData, IList lists)
	{
		foreach (IDictionary simple in lists) {
			RankingReward info = new RankingReward();

			// rank
			info.rank = 0;
			if (simple.Contains("rank") && simple["rank"] != null) {
				info.rank = int.Parse(simple["rank"].ToString());
			}

			// items
			info.items = new List<ItemInfo>();
			// A fresh list is assigned to every reward before this check, so a reward without
			// items holds an empty list rather than null or a list shared with another entry. The
			// items value must be an IList or the cast throws, and setItemInfo fills the new list.
			if (simple.Contains("items") && simple["items"] != null) {
				IList wLists = (IList)simple["items"];
				setItemInfo(ref info.items, wLists);
			}

			bData.Add(info);
		}
	}
	
	/// <summary>
	/// ランキング結果情報集計
	/// </summary>
	/// <param name="info">ランキング結果内容</param>
	/// <param name="iData">サーバからの受信情報</param>
	public void setRankingResultInfo(ref RankingResultInfo info, IDictionary iData)
	{
		// 順位
		info.rank = 0;
		// Fills an existing object passed by ref instead of creating one, touching only rank and
		// score; both are reset to 0 first, so stale values never survive a missing key.
		if (iData.Contains("rank") && iData["rank"] != null) {
			info.rank = int.Parse(iData["rank"].ToString());
		}

		// 得点
		info.score = 0;
		if (iData.Contains("score") && iData["score"] != null) {
			info.score = int.Parse(iData["score"].ToString());
		}
	}
	/// <summary>
	/// ランキング簡易情報集計
	/// </summary>
	/// <param name="info">ランキング簡易内容</param>
	/// <param name="iData">サーバからの受信情報</param>
	public void setRankingSimpleData(ref RankingSimpleData info, IDictionary iData)
	{
		// 名称
		info.name = string.Empty;
		if (iData.Contains("name") && iData["name"] != null) {
			info.name = iData["name"].ToString();
		}
		
		// 投票開始日時
		info.stDttm = string.Empty;
		// Unlike name, the date keys are read with the indexer alone and no Contains check, which
		// relies on the indexer yielding null for an absent key, as the non-generic indexer of
		// Hashtable and Dictionary does. The text is stored as received, with no date parsing.
		if (iData["st_dttm"] != null) {
			info.stDttm = iData["st_dttm"].ToString();
		}
		
		// 投票終了日時
		info.edDttm = string.Empty;
		if (iData["ed_dttm"] != null) {
			info.edDttm = iData["ed_dttm"].ToString();
		}
	}
	/// <summary>
	/// 投票ランキングエントリー情報集計
	/// </summary>
	/// <param name="info">投票ランキングエントリー内容</param>
	/// <param name="iData">サーバからの受信情報</param>
	public void setRankingVoteEntrant(ref RankingVoteEntrant info, IDictionary iData)
	{
		// id
		info.id = 0;
		// The numeric fields default to 0 and the six date-time strings to empty. The dates below
		// are copied as raw text in the same indexer-only way as setRankingSimpleData.
		if (iData.Contains("id") && iData["id"] != null) {
			info.id = int.Parse(iData["id"].ToString());
		}
		
		// 名称
		info.name = string.Empty;
		if (iData.Contains("name") && iData["name"] != null) {
			info.name = iData["name"].ToString();
		}
		
		// RankingID
		info.rankingId = 0;
		if (iData.Contains("ranking_id") && iData["ranking_id"] != null) {
			info.rankingId = int.Parse(iData["ranking_id"].ToString());
		}
		
		// ItemID
		info.entryItemId = 0;
		// The key entry_item_id fills entryItemId, and entry_atr below fills entryAtr; each falls
		// back to 0 when the key is missing.
		if (iData.Contains("entry_item_id") && iData["entry_item_id"] != null) {
			info.entryItemId = int.Parse(iData["entry_item_id"].ToString());
		}

		// 必要なアバター
		info.entryAtr = 0;
		if (iData.Contains("entry_atr") && iData["entry_atr"] != null) {
			info.entryAtr = int.Parse(iData["entry_atr"].ToString());
		}


		// ランキング開始日時
		info.stDttm = string.Empty;
		if (iData["st_dttm"] != null) {
			info.stDttm = iData["st_dttm"].ToString();
		}

		// ランキング終了日時
		info.edDttm = string.Empty;
		if (iData["ed_dttm"] != null) {
			info.edDttm = iData["ed_dttm"].ToString();
		}

		// エントリー開始日時
		info.entryStDttm = string.Empty;
		if (iData["entry_st_dttm"] != null) {
			info.entryStDttm = iData["entry_st_dttm"].ToString();
		}
		
		//エントリー終了日時
		info.entryEdDttm = string.Empty;
		if (iData["entry_ed_dttm"] != null) {
			info.entryEdDttm = iData["entry_ed_dttm"].ToString();
		}
		
		// 投票開始日時
		info.voteStDttm = string.Empty;
		if (iData["vote_st_dttm"] != null) {
			info.voteStDttm = iData["vote_st_dttm"].ToString();
		}
		
		// 投票終了日時
		info.voteEdDttm = string.Empty;
		if (iData["vote_ed_dttm"] != null) {
			info.voteEdDttm = iData["vote_ed_dttm"].ToString();
		}
	}
	/// <summary>
	/// 投票ランキングエントリーユーザー情報集計
	/// </summary>
	/// <param name="bData">投票ランキングエントリーユーザーリスト</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setRankingVoteEntryUserInfo(ref List<RankingVoteEntryUserInfo> bData, IList lists)
	{
		// Append-only like the other ranking lists. userId defaults to 0 here, and the atr field
		// is read from the avatar_atr key rather than atr.
		foreach (IDictionary simple in lists) {
			RankingVoteEntryUserInfo info = new RankingVoteEntryUserInfo();

			// user_id
			info.userId = 0;
			if (simple.Contains("user_id") && simple["user_id"] != null) {
				info.userId = int.Parse(simple["user_id"].ToString());
			}

			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}

			// atr
			info.atr = 0;
			if (simple.Contains("avatar_atr") && simple["avatar_atr"] != null) {
				info.atr = int.Parse(simple["avatar_atr"].ToString());
			}

			// sex
			info.sex = SexEnum.Man;
			if (simple.Contains("sex") && simple["sex"] != null) {
				// The cast to SexEnum does no range check, so a number outside the enum's named
				// values is stored unchanged; only a missing or null sex falls back to
				// SexEnum.Man.
				info.sex = (SexEnum)int.Parse(simple["sex"].ToString());
			}

			// avatar
			IDictionary wIData = (IDictionary)simple["avatar"];
			// The avatar value is read without a Contains check and cast to IDictionary, which
			// throws if the server sends another type. New itemIds and seriesIds lists are created
			// first, so setWearAvatar fills empty lists owned by this record alone.
			info.wearAvatar = new UserWearAvatar();
			info.wearAvatar.itemIds = new List<int>();
			info.wearAvatar.seriesIds = new List<int>();

			AppFunc.Instance().getUserData().setWearAvatar(wIData, info.wearAvatar);

			bData.Add(info);
		}
	}

	/// <summary>
	/// 定型文カテゴリ集計
	/// </summary>
	/// <param name="lists">解析情報</param>
	/// <param name="dspt">データ更新先</param>
	public void setAppFixedPhraseCategory(IList lists, List<AppFixedPhraseCategory> dspt = null)
	{
		// With no target given, the class's m_appFixedPhraseCategory cache is used. Either way the
		// list is cleared before parsing, so this call replaces contents rather than appending,
		// and an empty lists argument leaves the target empty. A list passed in by the caller
		// loses its previous entries too.
		if (dspt == null) {
			dspt = m_appFixedPhraseCategory;
		}
		dspt.Clear();
		
		foreach (IDictionary simple in lists) {
			AppFixedPhraseCategory info = new AppFixedPhraseCategory();

			// id
			info.id = 0;
			if (simple.Contains("id") && simple["id"] != null) {
				info.id = int.Parse(simple["id"].ToString());
			}

			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}

			dspt.Add(info);
		}
	}
	/// <summary>
	/// 定型文サブカテゴリ集計
	/// </summary>
	/// <param name="lists">解析情報</param>
	/// <param name="dspt">データ更新先</param>
	public void setAppFixedPhraseSubCategory(IList lists, List<AppFixedPhraseSubCategory> dspt = null)
	{
		// Same replace-in-place pattern as setAppFixedPhraseCategory, targeting
		// m_appFixedPhraseSubCategory when dspt is null. cid defaults to 0 like id.
		if (dspt == null) {
			dspt = m_appFixedPhraseSubCategory;
		}
		dspt.Clear();
		
		foreach (IDictionary simple in lists) {
			AppFixedPhraseSubCategory info = new AppFixedPhraseSubCategory();

			// id
			info.id = 0;
			if (simple.Contains("id") && simple["id"] != null) {
				info.id = int.Parse(simple["id"].ToString());
			}

			// cid
			info.cid = 0;
			if (simple.Contains("cid") && simple["cid"] != null) {
				info.cid = int.Parse(simple["cid"].ToString());
			}

			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}
			
			dspt.Add(info);
		}
	}
	/// <summary>
	/// 定型文情報集計
	/// </summary>
	/// <param name="lists">解析情報</param>
	/// <param name="dspt">データ更新先</param>
	public void setAppFixedPhrase(IList lists, List<AppFixedPhrase> dspt = null)
	{
		// Targets m_appFixedPhrase by default and clears it first. scid and scene default to 0 and
		// text to empty, so a phrase entry missing its text is still added as a record with blank
		// text.
		if (dspt == null) {
			dspt = m_appFixedPhrase;
		}
		dspt.Clear();
		
		foreach (IDictionary simple in lists) {
			AppFixedPhrase info = new AppFixedPhrase();
			
			// id
			info.id = 0;
			if (simple.Contains("id") && simple["id"] != null) {
				info.id = int.Parse(simple["id"].ToString());
			}
			
			// scid
			info.scid = 0;
			if (simple.Contains("scid") && simple["scid"] != null) {
				info.scid = int.Parse(simple["scid"].ToString());
			}
			
			// scene
			info.scene = 0;
			if (simple.Contains("scene") && simple["scene"] != null) {
				info.scene = int.Parse(simple["scene"].ToString());
			}
			
			// text
			info.text = string.Empty;
			if (simple.Contains("text") && simple["text"] != null) {
				info.text = simple["text"].ToString();
			}
			
			dspt.Add(info);
		}
	}
	/// <summary>
	/// アバターシリーズ情報集計
	/// </summary>
	/// <param name="lists">解析情報</param>
	/// <param name="dspt">データ更新先</param>
	public void setAppAvatarSeries(IList lists, List<AppAvatarSeries> dspt = null)
	{
		// Replaces m_appAvatarSeries or the given list with one record per entry; id and atr
		// default to 0 and name to empty.
		if (dspt == null) {
			dspt = m_appAvatarSeries;
		}
		dspt.Clear();
		
		foreach (IDictionary simple in lists) {
			AppAvatarSeries info = new AppAvatarSeries();
			
			// id
			info.id = 0;
			if (simple.Contains("id") && simple["id"] != null) {
				info.id = int.Parse(simple["id"].ToString());
			}

			// atr
			info.atr = 0;
			if (simple.Contains("atr") && simple["atr"] != null) {
				info.atr = int.Parse(simple["atr"].ToString());
			}

			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}
			
			dspt.Add(info);
		}
	}

	/// <summary>
	/// 通常ランキング結果情報集計
	/// </summary>
	/// <param name="bData">通常ランキング結果情報</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setRankingRegularResultItemInfo(ref List<RankingRegularResultItemInfo> bData, IList lists)
	{
		// Append-only like the ranking user lists: bData is not cleared, and every entry yields
		// one record whose id, status, rank and score default to 0.
		foreach (IDictionary simple in lists) {
			RankingRegularResultItemInfo info = new RankingRegularResultItemInfo();

			// id
			info.id = 0;
			if (simple.Contains("id") && simple["id"] != null) {
				info.id = int.Parse(simple["id"].ToString());
			}
			
			// status
			info.status = 0;
			if (simple.Contains("status") && simple["status"] != null) {
				info.status = int.Parse(simple["status"].ToString());
			}
			
			// rank
			info.rank = 0;
			if (simple.Contains("rank") && simple["rank"] != null) {
				info.rank = int.Parse(simple["rank"].ToString());
			}
			
			// score
			info.score = 0;
			if (simple.Contains("score") && simple["score"] != null) {
				info.score = int.Parse(simple["score"].ToString());
			}

			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}
			
			bData.Add(info);
		}
	}
	/// <summary>
	/// 特別ランキング結果情報集計
	/// </summary>
	/// <param name="bData">特別ランキング結果情報</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setRankingSpecialResultItemInfo(ref List<RankingSpecialResultItemInfo> bData, IList lists)
	{
		// Same fields and defaults as the regular result list, plus the end flag parsed below.
		foreach (IDictionary simple in lists) {
			RankingSpecialResultItemInfo info = new RankingSpecialResultItemInfo();
			
			// id
			info.id = 0;
			if (simple.Contains("id") && simple["id"] != null) {
				info.id = int.Parse(simple["id"].ToString());
			}
			
			// status
			info.status = 0;
			if (simple.Contains("status") && simple["status"] != null) {
				info.status = int.Parse(simple["status"].ToString());
			}
			
			// rank
			info.rank = 0;
			if (simple.Contains("rank") && simple["rank"] != null) {
				info.rank = int.Parse(simple["rank"].ToString());
			}
			
			// score
			info.score = 0;
			if (simple.Contains("score") && simple["score"] != null) {
				info.score = int.Parse(simple["score"].ToString());
			}

			// end
			info.end = false;
			if (simple.Contains("end") && simple["end"] != null) {
				// bool.Parse accepts only "True" or "False" in any letter case, with surrounding
				// whitespace allowed, and a boxed bool's text is one of those. A numeric 0 or 1
				// from the server throws FormatException here.
				info.end = bool.Parse(simple["end"].ToString());
			}

			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}
			
			bData.Add(info);
		}
	}
	/// <summary>
	/// ブラックリスト情報集計
	/// </summary>
	/// <param name="bData">ブラックリスト情報</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setBlackListInfo(ref List<BlackListInfo> bData, IList lists)
	{
		foreach (IDictionary simple in lists) {
			BlackListInfo info = new BlackListInfo();
			
			// id
			info.id = 0;
			// The record's id is filled from the user_id key, not from an id key; an entry without
			// user_id is still added with id 0.
			if (simple.Contains("user_id") && simple["user_id"] != null) {
				info.id = int.Parse(simple["user_id"].ToString());
			}

			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}
			
			bData.Add(info);
		}
	}

	/// <summary>
	/// ガチャ景品情報集計
	/// </summary>
	/// <param name="bData">ガチャ景品情報</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setGachaPrizeInfo(ref List<GachaPrizeInfo> bData, IList lists)
	{
		foreach (IDictionary simple in lists) {
			GachaPrizeInfo info = new GachaPrizeInfo();
			
			// id
			info.id = 0;
			// The server keys carry an item_ prefix that the fields drop: item_id fills id,
			// item_kind fills kind and item_num fills num.
			if (simple.Contains("item_id") && simple["item_id"] != null) {
				info.id = int.Parse(simple["item_id"].ToString());
			}
			
			// kind
			info.kind = ItemKind.Crop;
			// A missing kind falls back to ItemKind.Crop, and a missing rarity below falls back to
			// Raritykind.Normal. Neither int cast checks that the number is a named enum value.
			if (simple.Contains("item_kind") && simple["item_kind"] != null) {
				info.kind = (ItemKind)int.Parse(simple["item_kind"].ToString());
			}
			
			// num
			info.num = 0;
			if (simple.Contains("item_num") && simple["item_num"] != null) {
				info.num = int.Parse(simple["item_num"].ToString());
			}

			// rarity
			info.rarity = Raritykind.Normal;
			if (simple.Contains("rarity") && simple["rarity"] != null) {
				info.rarity = (Raritykind)int.Parse(simple["rarity"].ToString());
			}
			
			// priority
			info.priority = 0;
			if (simple.Contains("priority") && simple["priority"] != null) {
				info.priority = int.Parse(simple["priority"].ToString());
			}
			
			// rate
			info.rate = "0";
			// rate stays as the server's text and is never parsed here, defaulting to the string
			// "0" rather than empty, so the number format the server sends is kept unchanged.
			if (simple.Contains("rate") && simple["rate"] != null) {
				info.rate = simple["rate"].ToString();
			}
			
			// newStDttm
			info.newStDttm = string.Empty;
			// Unlike the ranking date fields, the two "new" date strings are checked with Contains
			// before reading, and both default to empty.
			if (simple.Contains("new_st_dttm") && simple["new_st_dttm"] != null) {
				info.newStDttm = simple["new_st_dttm"].ToString();
			}
			
			// newEdDttm
			info.newEdDttm = string.Empty;
			if (simple.Contains("new_ed_dttm") && simple["new_ed_dttm"] != null) {
				info.newEdDttm = simple["new_ed_dttm"].ToString();
			}
			
			
			bData.Add(info);
		}
	}
	/// <summary>
	/// ガチャ景品レア度情報集計
	/// </summary>
	/// <param name="bData">ガチャ景品情報</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setGachaRarityInfo(ref List<GachaRarityInfo> bData, IList lists)
	{
		// Uses the same defaults as the prize list: rate falls back to the text "0" and rarity to
		// Raritykind.Normal.
		foreach (IDictionary simple in lists) {
			GachaRarityInfo info = new GachaRarityInfo();
			
			// rate
			info.rate = "0";
			if (simple.Contains("rate") && simple["rate"] != null) {
				info.rate = simple["rate"].ToString();
			}
			
			// rarity
			info.rarity = Raritykind.Normal;
			if (simple.Contains("rarity") && simple["rarity"] != null) {
				info.rarity = (Raritykind)int.Parse(simple["rarity"].ToString());
			}
			bData.Add(info);
		}
	}

	/// <summary>
	/// 掲示板トピック情報集計
	/// </summary>
	/// <param name="topic">掲示板トピック情報</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setBoardTopicInfo(ref BoardTopicInfo topic, IDictionary lists)
	{
		// idx
		topic.idx = 0;
		// Writes into the existing topic passed by ref. The counters default to 0 and the status
		// to BBSStateKind.None, each reset before its key is read.
		if (lists.Contains("idx") && lists["idx"] != null) {
			topic.idx = int.Parse(lists["idx"].ToString());
		}

		// owner user id
		topic.ownerUserId = 0;
		if (lists.Contains("owner_user_id") && lists["owner_user_id"] != null) {
			topic.ownerUserId = int.Parse(lists["owner_user_id"].ToString());
		}
		
		// write user id
		topic.writeUserId = 0;
		if (lists.Contains("writer_user_id") && lists["writer_user_id"] != null) {
			// The server key is writer_user_id while the field is writeUserId; owner_user_id above
			// fills ownerUserId.
			topic.writeUserId = int.Parse(lists["writer_user_id"].ToString());
		}

		// 状態
		topic.state = BBSStateKind.None;
		if (lists.Contains("status") && lists["status"] != null) {
			topic.state = (BBSStateKind)int.Parse(lists["status"].ToString());
		}

		// リプライ数
		topic.replyNum = 0;
		if (lists.Contains("reply_num") && lists["reply_num"] != null) {
			topic.replyNum = int.Parse(lists["reply_num"].ToString());
		}

		// いいね数
		topic.goodNum = 0;
		if (lists.Contains("good_num") && lists["good_num"] != null) {
			topic.goodNum = int.Parse(lists["good_num"].ToString());
		}

		// 新着件数
		topic.newReply = 0;
		if (lists.Contains("new_reply") && lists["new_reply"] != null) {
			topic.newReply = int.Parse(lists["new_reply"].ToString());
		}
		
		// 本文
		string wText = string.Empty;
		// text is read without a Contains check, so an absent or null body yields an empty preview
		// rather than an exception.
		if (lists["text"] != null) {
			wText = lists["text"].ToString();
		}
		// Only "\n" is removed, so the lines are run together: "ab\ncd" becomes "abcd". The
		// preview is then cut to its first 32 UTF-16 chars, so a 40-char body keeps chars 0 to 31
		// and a 32-char body is kept whole.
		wText = wText.Replace("\n", string.Empty);
		if (wText.Length > 32) {
			wText = wText.Substring(0, 32);
		}
		topic.text = wText;
		
		// 時間
		int[] date = CommonFunc.Instance().splitDateTime(lists["create_dttm"].ToString(), false);
		// create_dttm has no null check, so it must be present or ToString throws. Only indexes 1
		// through 4 of splitDateTime's array are read, so that array needs at least five elements.
		string time = string.Empty;
		// Each part is zero-padded by "d2" and joined as part1/part2 part3:part4, so parts 3, 7, 9
		// and 5 give "03/07 09:05". A part above 99 keeps all its digits.
		time += date[1].ToString("d2") + "/";
		time += date[2].ToString("d2") + " ";
		time += date[3].ToString("d2") + ":";
		time += date[4].ToString("d2");
		topic.time = time;
	}
	/// <summary>
	/// 掲示板トピックリプライ情報集計
	/// </summary>
	/// <param name="topic">掲示板トピックリプライ情報</param>
	/// <param name="lists">サーバからの受信情報</param>
	public void setBoardTopicReplyInfo(ref List<BoardTopicReplyInfo> topic, IList lists)
	{
		// Appends one reply per entry to topic without clearing it. Each reply gets the same
		// 32-char newline-stripped preview and time format as setBoardTopicInfo, and good is read
		// from its own key, separately from goodNum.
		foreach (IDictionary simple in lists) {
			BoardTopicReplyInfo info = new BoardTopicReplyInfo();
			
			// idx
			info.idx = 0;
			if (simple.Contains("idx") && simple["idx"] != null) {
				info.idx = int.Parse(simple["idx"].ToString());
			}

			// write user id
			info.writeUserId = 0;
			if (simple.Contains("writer_user_id") && simple["writer_user_id"] != null) {
				info.writeUserId = int.Parse(simple["writer_user_id"].ToString());
			}
			
			// 状態
			info.state = BBSStateKind.None;
			if (simple.Contains("status") && simple["status"] != null) {
				info.state = (BBSStateKind)int.Parse(simple["status"].ToString());
			}
			
			// いいね数
			info.goodNum = 0;
			if (simple.Contains("good_num") && simple["good_num"] != null) {
				info.goodNum = int.Parse(simple["good_num"].ToString());
			}
			
			// ステータス
			info.good = 0;
			if (simple.Contains("good") && simple["good"] != null) {
				info.good = int.Parse(simple["good"].ToString());
			}
			
			// 本文
			string wText = string.Empty;
			if (simple["text"] != null) {
				wText = simple["text"].ToString();
			}
			wText = wText.Replace("\n", string.Empty);
			if (wText.Length > 32) {
				wText = wText.Substring(0, 32);
			}
			info.text = wText;
			
			// 時間
			int[] date = CommonFunc.Instance().splitDateTime(simple["create_dttm"].ToString(), false);
			// As with topics, every reply entry must carry create_dttm; a missing one throws at
			// that entry, after the earlier replies have already been appended.
			string time = string.Empty;
			time += date[1].ToString("d2") + "/";
			time += date[2].ToString("d2") + " ";
			time += date[3].ToString("d2") + ":";
			time += date[4].ToString("d2");
			info.time = time;
			
			topic.Add(info);
		}
	}
	
	/// <summary>
	/// フレンドユーザー送付
	/// </summary>
	/// <param name="userData">フレンドユーザー情報</param>
	/// <param name="lists">サーバからの受信情報</param>
	/// <param name="uStateList">使用リスト</param>
	/// <param name="idx">インデックス</param>
	public void setFriendUsers(ref List<FriendUser> userData, IList lists, int uStateList = 0, int idx = -1)
	{
		// Entries are parsed into this temporary list first, so if any entry throws, userData is
		// left untouched. This differs from the ranking methods, which append as they go.
		List<FriendUser> wData = new List<FriendUser>();
		
		foreach (IDictionary simple in lists) {
			FriendUser info = new FriendUser();
			
			// user_id
			info.user_id = 0;
			if (simple.Contains("user_id") && simple["user_id"] != null) {
				info.user_id = int.Parse(simple["user_id"].ToString());
			}
			
			// name
			info.name = string.Empty;
			if (simple.Contains("name") && simple["name"] != null) {
				info.name = simple["name"].ToString();
			}
			
			// プレイヤーレベル
			info.level = 0;
			if (simple.Contains("level") && simple["level"] != null) {
				info.level = int.Parse(simple["level"].ToString());
			}
			
			// カップルレベル
			info.klevel = 0;
			if (simple.Contains("klevel") && simple["klevel"] != null) {
				info.klevel = int.Parse(simple["klevel"].ToString());
			}
			
			// 性別
			info.sex = 0;
			if (simple.Contains("sex") && simple["sex"] != null) {
				info.sex = int.Parse(simple["sex"].ToString());
			}
			
			// 最終ログイン
			info.last_login_dttm = string.Empty;
			if (simple.Contains("last_login_dttm") && simple["last_login_dttm"] != null) {
				info.last_login_dttm = simple["last_login_dttm"].ToString();
			}

			// カップルコード
			info.couple_idx = -1;
			// couple_idx defaults to -1 rather than 0, so a friend without that key carries a
			// negative value.
			if (simple.Contains("couple_idx") && simple["couple_idx"] != null) {
				info.couple_idx = int.Parse(simple["couple_idx"].ToString());
			}

			// 親密度
			info.friendship = 0;
			if (simple.Contains("friendship") && simple["friendship"] != null) {
				info.friendship = int.Parse(simple["friendship"].ToString());
			}

			// 相手からアバタープレゼントを受け取った日時
			info.present_dttm = "1970-01-01 00:00:00";
			// Unlike the other date strings here, which default to empty, present_dttm falls back
			// to a fixed timestamp text, so it always holds date-formatted text.
			if (simple.Contains("present_dttm") && simple["present_dttm"] != null) {
				info.present_dttm = simple["present_dttm"].ToString();
			}

			// プロポーズ回数
			info.proposal_cnt = 0;
			if (simple.Contains("proposal_cnt") && simple["proposal_cnt"] != null) {
				info.proposal_cnt = int.Parse(simple["proposal_cnt"].ToString());
			}

			// このユーザーへの送信したプロポーズ状態
			info.send_proposal_status = 0;
			if (simple.Contains("send_proposal_status") && simple["send_proposal_status"] != null) {
				info.send_proposal_status = int.Parse(simple["send_proposal_status"].ToString());
			}

			// このユーザーへの送信したプロポーズの有効期限
			info.send_proposal_expiry = string.Empty;
			if (simple.Contains("send_proposal_expiry") && simple["send_proposal_expiry"] != null) {
				info.send_proposal_expiry = simple["send_proposal_expiry"].ToString();
			}

			// このユーザーからの送信したプロポーズ状態
			info.recv_proposal_status = 0;
			if (simple.Contains("recv_proposal_status") && simple["recv_proposal_status"] != null) {
				info.recv_proposal_status = int.Parse(simple["recv_proposal_status"].ToString());
			}

			// このユーザーからの送信したプロポーズの有効期限
			info.recv_proposal_expiry = string.Empty;
			if (simple.Contains("recv_proposal_expiry") && simple["recv_proposal_expiry"] != null) {
				info.recv_proposal_expiry = simple["recv_proposal_expiry"].ToString();
			}

			// 掲示板の未読件数
			info.new_topic = 0;
			if (simple.Contains("new_topic") && simple["new_topic"] != null) {
				info.new_topic = int.Parse(simple["new_topic"].ToString());
			}
			
			// トピックのリプライ未読件数
			info.new_reply = 0;
			if (simple.Contains("new_reply") && simple["new_reply"] != null) {
				info.new_reply = int.Parse(simple["new_reply"].ToString());
			}

			// アバター
			IDictionary wSimple = (IDictionary)simple["avatar"];
			// The avatar is read without a Contains check and must be an IDictionary or the cast
			// throws. Fresh itemIds and seriesIds lists are made before setWearAvatar fills them.
			info.avatar = new UserWearAvatar();
			info.avatar.itemIds = new List<int>();
			info.avatar.seriesIds = new List<int>();
			AppFunc.Instance().getUserData().setWearAvatar(wSimple, info.avatar);
			
			wData.Add(info);
		}
		
		// Only uStateList 0 appends the parsed friends to userData. For any other value every
		// entry is still parsed, including its setWearAvatar call, and the results are then
		// dropped.
		if (uStateList == 0) {
			// 通常の場合（リストに追加する）
			for (int i = 0; i < wData.Count; ++i) {
				// Friends are appended in server order after any entries userData already holds;
				// existing entries are neither cleared nor deduplicated.
				userData.Add(wData[i]);
			}
		}
	}
	/// <summary>
	/// フレンドユーザー送付
	/// </summary>
	/// <param name="userData">フレンドユーザー情報</param>
	/// <param name="simple">サーバからの受信情報</param>
	public void setFriendUser(ref FriendUser userData, IDictionary simple)
	{
		// user_id
		userData.user_id = 0;
		// Single-object counterpart of setFriendUsers, reading the same keys with the same
		// defaults but writing straight into the passed object. If a key fails to parse, the
		// fields before it already hold new values and the fields after it keep their old ones.
		if (simple.Contains("user_id") && simple["user_id"] != null) {
			userData.user_id = int.Parse(simple["user_id"].ToString());
		}
		
		// name
		userData.name = string.Empty;
		if (simple.Contains("name") && simple["name"] != null) {
			userData.name = simple["name"].ToString();
		}
		
		// プレイヤーレベル
		userData.level = 0;
		if (simple.Contains("level") && simple["level"] != null) {
			userData.level = int.Parse(simple["level"].ToString());
		}
		
		// カップルレベル
		userData.klevel = 0;
		if (simple.Contains("klevel") && simple["klevel"] != null) {
			userData.klevel = int.Parse(simple["klevel"].ToString());
		}
		
		// 性別
		userData.sex = 0;
		if (simple.Contains("sex") && simple["sex"] != null) {
			userData.sex = int.Parse(simple["sex"].ToString());
		}
		
		// 最終ログイン
		userData.last_login_dttm = string.Empty;
		if (simple.Contains("last_login_dttm") && simple["last_login_dttm"] != null) {
			userData.last_login_dttm = simple["last_login_dttm"].ToString();
		}

		// カップルコード
		userData.couple_idx = -1;
		if (simple.Contains("couple_idx") && simple["couple_idx"] != null) {
			userData.couple_idx = int.Parse(simple["couple_idx"].ToString());
		}
		
		// 親密度
		userData.friendship = 0;
		if (simple.Contains("friendship") && simple["friendship"] != null) {
			userData.friendship = int.Parse(simple["friendship"].ToString());
		}
		
		// 相手からアバタープレゼントを受け取った日時
		userData.present_dttm = "1970-01-01 00:00:00";
		if (simple.Contains("present_dttm") && simple["present_dttm"] != null) {
			userData.present_dttm = simple["present_dttm"].ToString();
		}
		
		// プロポーズ回数
		userData.proposal_cnt = 0;
		if (simple.Contains("proposal_cnt") && simple["proposal_cnt"] != null) {
			userData.proposal_cnt = int.Parse(simple["proposal_cnt"].ToString());
		}
		
		// このユーザーへの送信したプロポーズ状態
		userData.send_proposal_status = 0;
		if (simple.Contains("send_proposal_status") && simple["send_proposal_status"] != null) {
			userData.send_proposal_status = int.Parse(simple["send_proposal_status"].ToString());
		}
		
		// このユーザーへの送信したプロポーズの有効期限
		userData.send_proposal_expiry = string.Empty;
		if (simple.Contains("send_proposal_expiry") && simple["send_proposal_expiry"] != null) {
			userData.send_proposal_expiry = simple["send_proposal_expiry"].ToString();
		}
		
		// このユーザーからの送信したプロポーズ状態
		userData.recv_proposal_status = 0;
		if (simple.Contains("recv_proposal_status") && simple["recv_proposal_status"] != null) {
			userData.recv_proposal_status = int.Parse(simple["recv_proposal_status"].ToString());
		}
		
		// このユーザーからの送信したプロポーズの有効期限
		userData.recv_proposal_expiry = string.Empty;
		if (simple.Contains("recv_proposal_expiry") && simple["recv_proposal_expiry"] != null) {
			userData.recv_proposal_expiry = simple["recv_proposal_expiry"].ToString();
		}
		
		// 掲示板の未読件数
		userData.new_topic = 0;
		if (simple.Contains("new_topic") && simple["new_topic"] != null) {
			userData.new_topic = int.Parse(simple["new_topic"].ToString());
		}
		
		// トピックのリプライ未読件数
		userData.new_reply = 0;
		if (simple.Contains("new_reply") && simple["new_reply"] != null) {
			userData.new_reply = int.Parse(simple["new_reply"].ToString());
		}
		
		// アバター
		IDictionary wSimple = (IDictionary)simple["avatar"];
		// The avatar is replaced with a new object and new lists before setWearAvatar runs, so
		// nothing from the friend's previous avatar carries over.
		userData.avatar = new UserWearAvatar();
		userData.avatar.itemIds = new List<int>();
		userData.avatar.seriesIds = new List<int>();
		AppFunc.Instance().getUserData().setWearAvatar(wSimple, userData.avatar);
	}
}
