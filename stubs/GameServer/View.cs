// Stand-in for the game's server: how state turns into the reply dictionaries the game's setters read
// (AppUserData.setUserStatus / setMyPageUser / setUserProfile / setWearAvatar / setFarmData ...,
// AppGameData.setSimpleUserData / setFriendUsers / setOtherUserData ...).
namespace GameServer;

public static class View
{
	public static Dictionary<string, object> D() => new();

	/// <summary>The wear dict setWearAvatar reads: items, series, hash.</summary>
	public static Dictionary<string, object> Avatar(Player p)
	{
		if (p == null) return new() { ["items"] = new List<object>(), ["series"] = new List<object>(), ["hash"] = "0" };
		var series = new List<object>();
		return new() {
			["items"] = p.Wear.Cast<object>().ToList(),
			["series"] = series,
			["hash"] = ((uint)string.Join(",", p.Wear).GetHashCode()).ToString("x8"),
		};
	}

	/// <summary>Every key setUserStatus, setMyPageUser, setFarmUser, setUserAtr, setUserWarehouse,
	/// setUserStatusUp and setPrivateUserParam read, for the player themself.</summary>
	public static Dictionary<string, object> User(World w, Player p)
	{
		var now = w.Now;
		var c = w.CoupleOf(p);
		var u = new Dictionary<string, object> {
			["user_id"] = p.Id, ["name"] = p.Name, ["sex"] = p.Sex, ["level"] = p.Level, ["klevel"] = p.KLevel,
			["exp_now"] = p.Exp, ["exp_next"] = p.ExpNext, ["kexp_now"] = p.KExp, ["kexp_next"] = p.KExpNext,
			["ap_now"] = p.Ap(now), ["ap_max"] = p.ApMax, ["ap_interval"] = World.AP_INTERVAL,
			["ap_update_dttm"] = Ctx.Dt(p.ApStored >= p.ApMax ? now : p.ApUpdate),
			["str"] = p.Str, ["int"] = p.Int, ["atr"] = p.Atr,
			["base_ap"] = p.ApBase, ["base_str"] = p.StrBase, ["base_int"] = p.IntBase, ["base_atr"] = p.AtrBase,
			["avatar_ap"] = p.ApMax - p.ApBase, ["avatar_str"] = p.Str - p.StrBase, ["avatar_int"] = p.Int - p.IntBase, ["avatar_atr"] = p.AvatarAtr,
			["object_ap"] = 0, ["object_str"] = 0, ["object_int"] = 0, ["object_atr"] = p.ObjectAtr, ["house_atr"] = p.HouseAtr,
			["field_max"] = p.FieldMax, ["status_pt"] = p.StatusPt, ["farm_pt"] = p.Farm.FarmPt,
			["money"] = p.Money, ["gold"] = p.Gold, ["gold_chip"] = p.GoldChip, ["restriction"] = p.Restriction ? 1 : 0,
			["crop_cap"] = p.CropCap, ["object_cap"] = p.ObjectCap, ["avatar_item_cap"] = p.AvatarCap, ["item_cap"] = p.ItemCap,
			["support_item_cap"] = p.ItemCap,
			["total_assets"] = p.TotalAssets, ["economic"] = (int)Math.Min(99999, p.TotalAssets / 100), ["labor"] = p.Str,
			["wish_type"] = p.WishType, ["divorce_num"] = p.DivorceNum,
			["couple_love"] = c?.Level ?? 0,
			["auto_date"] = 0, ["auto_proposal"] = 0, ["circle_idx"] = p.CircleIdx, ["circle_id"] = -1, ["circle_name"] = string.Empty, ["plaza_id"] = -1,
			["present_num"] = p.Gifts.Count, ["circle_invitation_num"] = 0, ["circle_applicant_num"] = 0, ["received_date_num"] = 0,
			["received_proposal_num"] = w.Proposals.Count(x => x.To == p.Id && x.Status == 1),
			["recv_proposal"] = w.Proposals.Count(x => x.To == p.Id && x.Status == 1),
			["recv_friend_request"] = w.FriendRequests.Count(r => r.To == p.Id),
			["last_present_dttm"] = Ctx.Dt(p.PresentSent.Count > 0 ? p.PresentSent.Values.Max() : new DateTime(1970, 1, 1)),
			["house_grade"] = p.HouseGrade, ["comment"] = p.Comment,
		};
		foreach (var kv in CoupleStatus(w, p)) u[kv.Key] = kv.Value;
		return u;
	}

	public const int NEGLECT_DAYS = 7;

	/// <summary>The keys AppUserData.setCoupleStatus reads (couple_idx, divorce_user_id, partner_user_id,
	/// partner_name, partner_neglect, divorce_dttm) for `p`. partner_neglect is the unix time (seconds of the
	/// device's local clock since 1970-01-01, as CommonFunc.getUnixTime counts) from which the partner counts
	/// as neglecting the farm (NEGLECT_DAYS after their last login), 0 while they are not.</summary>
	public static Dictionary<string, object> CoupleStatus(World w, Player p)
	{
		var c = w.CoupleOf(p);
		var partner = c == null ? null : w.ById(c.Other(p.Id));
		long neglect = 0;
		if (partner != null && (w.Now - partner.LastLogin).TotalDays >= NEGLECT_DAYS)
			neglect = (long)(partner.LastLogin.AddDays(NEGLECT_DAYS) - new DateTime(1970, 1, 1)).TotalSeconds;
		return new() {
			["couple_idx"] = c?.Idx ?? -1, ["partner_user_id"] = partner?.Id ?? -1, ["partner_name"] = partner?.Name ?? string.Empty,
			["partner_neglect"] = neglect,
			["divorce_user_id"] = c != null ? c.DivorceBy : -1,
			["divorce_dttm"] = c != null && c.DivorceBy >= 0 ? Ctx.Dt(c.DivorceDttm) : null,
		};
	}

	/// <summary>The farm owner as FarmServer reads "owner" on another player's farm: the profile plus what
	/// setFarmUser (str, int, field_max, farm_pt) and setCoupleStatus (partner_user_id ...) read.</summary>
	public static Dictionary<string, object> FarmOwner(World w, Player viewer, Player p)
	{
		var d = Profile(w, viewer, p);
		d["field_max"] = p.FieldMax;
		d["farm_pt"] = p.Farm.FarmPt;
		foreach (var kv in CoupleStatus(w, p)) d[kv.Key] = kv.Value;
		return d;
	}

	/// <summary>AppUserData.setUserParam(x) reads x["user_param"], and the callers hand it reply["user_param"],
	/// so the reply nests it: {"user_param": {"user_param": {...}}}.</summary>
	public static Dictionary<string, object> UserParam(World w, Player p) => new() { ["user_param"] = User(w, p) };

	/// <summary>The profile dict setUserProfile reads, for `p` as `viewer` sees them.</summary>
	public static Dictionary<string, object> Profile(World w, Player viewer, Player p)
	{
		var d = Summary(w, viewer, p);
		d["ap_max"] = p.ApMax;
		d["str"] = p.Str;
		d["int"] = p.Int;
		d["atr"] = p.Atr;
		d["exp_now"] = p.Exp;
		d["exp_next"] = p.ExpNext;
		d["kexp_now"] = p.KExp;
		d["kexp_next"] = p.KExpNext;
		d["total_assets"] = p.TotalAssets;
		d["economic"] = (int)Math.Min(99999, p.TotalAssets / 100);
		d["divorce_num"] = p.DivorceNum;
		d["code"] = p.Id;
		d["black"] = viewer != null && viewer.Black.Contains(p.Id) ? 1 : 0;
		d["birth_public"] = p.BirthPublic;
		d["birth_dt"] = p.BirthPublic == 1 ? $"{p.BirthY:D4}-{p.BirthM:D2}-{p.BirthD:D2}" : $"{p.BirthM:D2}-{p.BirthD:D2}";
		d["good_num"] = p.GoodNum;
		d["comment"] = p.Comment;
		d["avatar_good_dttm"] = Ctx.Dt(viewer != null && viewer.GoodGiven.TryGetValue(p.Id, out var g) ? g : new DateTime(1970, 1, 1));
		return d;
	}

	/// <summary>One user as `viewer` sees them, with every key the list setters read
	/// (setSimpleUserData, setFriendUsers, setOtherUserData, setRankingVoteEntryUserInfo, setCoupleChatUserData ...).</summary>
	public static Dictionary<string, object> Summary(World w, Player viewer, Player p)
	{
		var now = w.Now;
		var c = w.CoupleOf(p);
		int friend = 0;
		if (viewer != null && p.Id != viewer.Id) {
			if (viewer.Friends.Contains(p.Id)) friend = 1;
			else if (w.FriendRequests.Any(r => r.From == viewer.Id && r.To == p.Id)) friend = 2;
			else if (w.FriendRequests.Any(r => r.From == p.Id && r.To == viewer.Id)) friend = 3;
		}
		var sent = viewer == null ? null : w.Proposals.LastOrDefault(x => x.From == viewer.Id && x.To == p.Id && !x.Closed);
		var recv = viewer == null ? null : w.Proposals.LastOrDefault(x => x.From == p.Id && x.To == viewer.Id && x.Status == 1);
		var board = w.Topics.Where(t => t.Owner == p.Id && !t.Deleted).ToList();
		return new() {
			["user_id"] = p.Id, ["name"] = p.Name, ["level"] = p.Level, ["klevel"] = p.KLevel, ["sex"] = p.Sex,
			["last_login_dttm"] = Ctx.Dt(p.LastLogin), ["couple_idx"] = c?.Idx ?? -1, ["avatar"] = Avatar(p),
			["wish_type"] = p.WishType, ["auto_date"] = 0, ["auto_proposal"] = 0,
			["friend"] = friend, ["friendship"] = viewer == null ? 0 : p.FriendshipWith(viewer.Id),
			["present_dttm"] = Ctx.Dt(viewer != null && viewer.PresentSent.TryGetValue(p.Id, out var pd) ? pd : new DateTime(1970, 1, 1)),
			["proposal_cnt"] = w.Proposals.Count(x => x.To == p.Id && x.Status == 1),
			["send_proposal_status"] = sent?.Status ?? 0,
			["send_proposal_expiry"] = Ctx.Dt(sent?.Expiry ?? new DateTime(1970, 1, 1)),
			["recv_proposal_status"] = recv?.Status ?? 0,
			["recv_proposal_expiry"] = Ctx.Dt(recv?.Expiry ?? new DateTime(1970, 1, 1)),
			["new_topic"] = viewer != null && board.Any(t => !t.SeenBy.Contains(viewer.Id)) ? 1 : 0,
			["new_reply"] = 0,
			["total_assets"] = p.TotalAssets, ["avatar_atr"] = p.Atr, ["house_grade"] = p.HouseGrade,
			["stay_dttm"] = Ctx.Dt(p.LastLogin),
		};
	}

	public static List<object> Summaries(World w, Player viewer, IEnumerable<Player> ps) =>
		ps.Where(p => p != null).Select(p => (object)Summary(w, viewer, p)).ToList();

	/// <summary>The level-up dict setUserLevelUp reads.</summary>
	public static Dictionary<string, object> LevelUp(Player p, int before) => new() {
		["level"] = p.Level, ["blevel"] = before, ["base_ap"] = p.ApBase, ["base_str"] = p.StrBase, ["base_int"] = p.IntBase,
		["field_max"] = p.FieldMax, ["status_pt"] = p.StatusPt,
	};

	public static Dictionary<string, object> House(Player p) => new() {
		["grade"] = p.HouseGrade, ["ex_cap_step"] = p.ExCapStep, ["ex_field_step"] = p.ExFieldStep,
	};

	public static List<object> CropList(Player p) => p.Crops.Where(c => c.Value.Any(n => n > 0)).Select(c => (object)new Dictionary<string, object> {
		["crop_id"] = c.Key, ["seed_num"] = c.Value[0], ["rank_b_num"] = c.Value[1], ["rank_a_num"] = c.Value[2], ["rank_s_num"] = c.Value[3] }).ToList();
	public static List<object> ObjectList(Player p) => p.Objects.Where(o => o.Value > 0).Select(o => (object)new Dictionary<string, object> {
		["object_id"] = o.Key, ["num"] = o.Value }).ToList();
	public static List<object> AvatarList(Player p) => p.Avatars.Where(a => a.Value > 0).Select(a => (object)new Dictionary<string, object> {
		["avatar_item_id"] = a.Key, ["num"] = a.Value }).ToList();
	public static List<object> ItemList(Player p) => p.Items.Where(i => i.Value > 0).Select(i => (object)new Dictionary<string, object> {
		["support_item_id"] = i.Key, ["num"] = i.Value }).ToList();

	/// <summary>The "present" dict setPresentStatus reads.</summary>
	public static Dictionary<string, object> PresentStatus(World w, Player p) => new() {
		["num"] = p.Gifts.Count,
		["last_dttm"] = Ctx.Dt(p.Gifts.Count > 0 ? p.Gifts.Max(g => g.Expiry).AddDays(-30) : new DateTime(1970, 1, 1)),
	};

	/// <summary>A gift box row (setGift); the game's own gifts carry sender -1, which opens no thank-you window.</summary>
	public static Dictionary<string, object> Gift(Gift g) => new() {
		["idx"] = g.Idx, ["sender_user_id"] = g.Sender == 0 ? -1 : g.Sender, ["item_kind"] = g.Kind, ["item_id"] = g.ItemId, ["item_num"] = g.Num,
		["text"] = g.Text, ["expiry_dttm"] = Ctx.Dt(g.Expiry),
	};

	/// <summary>An item entry setItemInfo reads.</summary>
	public static Dictionary<string, object> ItemInfo(int kind, int id, int num) => new() {
		["item_kind"] = kind, ["item_id"] = id, ["item_num"] = num,
	};

	/// <summary>The "farm" dict AppUserData.setFarmData reads (land, crop, object, scarecrow_time, level, rates).</summary>
	public static Dictionary<string, object> Farm(World w, Farm f, int farmId)
	{
		var now = w.Now;
		var land = f.Land.OrderBy(kv => kv.Key).Select(kv => (object)new Dictionary<string, object> {
			["field_id"] = kv.Key, ["status"] = kv.Value.Status, ["level"] = kv.Value.Level,
			["exp_base"] = FarmRules.TileExpBase(kv.Value.Level), ["exp_now"] = kv.Value.Exp, ["exp_next"] = FarmRules.TileExpBase(kv.Value.Level + 1),
		}).ToList();
		var crops = new List<object>();
		foreach (var kv in f.Crops.OrderBy(kv => kv.Key)) {
			var c = kv.Value;
			FarmRules.Settle(f, c, now);
			var row = Master.Crop(c.CropId);
			crops.Add(new Dictionary<string, object> {
				["field_id"] = kv.Key, ["crop_id"] = c.CropId, ["growth"] = Math.Round(c.Growth, 2), ["growth_max"] = row?.GrowthMax ?? 60,
				["water"] = Math.Round(c.Water, 2), ["dry_time"] = Math.Round(Math.Max(0, (row?.GrowthMax ?? 60) - c.Growth), 2),
				["worm_flag"] = c.Worm, ["worm_breed"] = FarmRules.WormPending(c) ? new List<object> { (row?.GrowthMax ?? 60) * 0.5 } : new List<object>(),
				["wither_flag"] = false, ["harvest"] = 0, ["harvest_num"] = FarmRules.HarvestNum(f, kv.Key, c),
				["repeat_rem"] = c.RepeatRem, ["bird_status"] = c.Bird, ["care_time"] = c.GuardUntil > now ? (int)(c.GuardUntil - now).TotalSeconds : 0, ["rank"] = c.Rank,
			});
		}
		var objects = f.Objects.OrderBy(kv => kv.Key).Select(kv => {
			var o = Master.Object(kv.Value.ObjectId);
			return (object)new Dictionary<string, object> {
				["field_id"] = kv.Key, ["object_id"] = kv.Value.ObjectId, ["reverse"] = kv.Value.Reverse ? 1 : 0,
				["w"] = kv.Value.Reverse ? (o?.SizeY ?? 1) : (o?.SizeX ?? 1), ["h"] = kv.Value.Reverse ? (o?.SizeX ?? 1) : (o?.SizeY ?? 1),
				["owner"] = kv.Value.Owner,
			};
		}).ToList();
		int harvestUp = f.Objects.Values.Sum(o => Master.Object(o.ObjectId)?.HarvestUp ?? 0);
		return new() {
			["land"] = land, ["crop"] = crops, ["object"] = objects,
			["scarecrow_time"] = f.ScarecrowUntil > now ? (int)(f.ScarecrowUntil - now).TotalSeconds : 0,
			["level"] = f.Level, ["harvest_up_rate"] = harvestUp,
			["event_harvest_up_rate"] = 0, ["event_harvest_up_expiry"] = "1970-01-01 00:00:00",
			["event_cost_down_rate"] = 0, ["event_cost_down_expiry"] = "1970-01-01 00:00:00",
			["farm_pt"] = f.FarmPt,
		};
	}

	/// <summary>The "couple" dict AppUserData.setFarmCouple reads; savings: the spouse's harvest reported to the caller.</summary>
	public static Dictionary<string, object> Couple(World w, Couple c, (int Exp, int Money) savings = default) => c == null ? null : new() {
		["couple_idx"] = c.Idx, ["level"] = c.Level, ["exp_now"] = c.Exp, ["exp_next"] = c.Level * 100, ["farm_pt"] = c.Farm.FarmPt,
		["divorce_user_id"] = c.DivorceBy, ["field_max"] = 10 + c.Level, ["savings_exp"] = savings.Exp, ["savings_money"] = savings.Money,
		["new_chat"] = false, ["divorce_dttm"] = c.DivorceBy >= 0 ? Ctx.Dt(c.DivorceDttm) : null,
		["husband_user_id"] = c.Husband, ["wife_user_id"] = c.Wife, ["marriage_dttm"] = Ctx.Dt(c.Married),
	};

	/// <summary>The owners list setFarmOwner reads (user_id, level, sex, house_grade, name).</summary>
	public static List<object> Owners(World w, params Player[] ps) => ps.Where(p => p != null).Select(p => (object)new Dictionary<string, object> {
		["user_id"] = p.Id, ["level"] = p.Level, ["sex"] = p.Sex, ["house_grade"] = p.HouseGrade, ["name"] = p.Name }).ToList();
}
