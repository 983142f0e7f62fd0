// Stand-in for the game's server: the farm (user.mypage and the other farms, the farm actions,
// house and farm extensions, weather, machicom).
namespace GameServer;

public static class FarmRules
{
	public static void OpenLand(Farm f, IEnumerable<int> ids, int stage)
	{
		foreach (int id in ids) if (!f.Land.ContainsKey(id)) f.Land[id] = new FieldState();
		f.Level = Math.Max(f.Level, stage);
	}

	public static int TileExpBase(int level) => (level - 1) * 10;

	public static PutCrop Plant(Farm f, int fieldId, int cropId, DateTime when, int planter)
	{
		if (!f.Land.TryGetValue(fieldId, out var land)) f.Land[fieldId] = land = new FieldState();
		land.Status = 1;
		var row = Master.Crop(cropId);
		var c = new PutCrop { CropId = cropId, Updated = when, Water = 3600, Bird = 1, RepeatRem = row?.Repeat ?? 0, Planter = planter };
		f.Crops[fieldId] = c;
		return c;
	}

	/// <summary>Brings a crop up to `now`: growth counts seconds (up to growth_max), water runs down,
	/// worms come at half growth (unless guarded) and stop its growth there until removed (the
	/// client's calcCropGrow), birds at 70%, or (as calcCropGrow) once the growth a worm did not stop is full,
	/// unless a scarecrow stands.</summary>
	public static void Settle(Farm f, PutCrop c, DateTime now)
	{
		var row = Master.Crop(c.CropId);
		int max = row?.GrowthMax ?? 60;
		double dt = Math.Max(0, (now - c.Updated).TotalSeconds);
		Grow(c, dt);
		c.Age += dt;
		c.Water = Math.Max(0, c.Water - dt);
		c.Updated = now;
		if (!c.WormDone && !c.Guard && c.Growth >= max * 0.5) c.Worm = true;
		if (!c.BirdDone && (c.Growth >= max * 0.7 || c.Age >= max) && f.ScarecrowUntil <= now) c.Bird = 2;
	}

	/// <summary>A worm is still to come or there: growth stops at half (worm_breed).</summary>
	public static bool WormPending(PutCrop c) => c.Worm || (!c.WormDone && !c.Guard);

	public static void Grow(PutCrop c, double seconds)
	{
		int max = Master.Crop(c.CropId)?.GrowthMax ?? 60;
		c.Growth = Math.Min(WormPending(c) ? Math.Max(c.Growth, max * 0.5) : max, c.Growth + seconds);
	}

	public static bool Ripe(Farm f, PutCrop c, DateTime now)
	{
		Settle(f, c, now);
		return c.Growth >= (Master.Crop(c.CropId)?.GrowthMax ?? 60);
	}

	public static int HarvestNum(Farm f, int fieldId, PutCrop c)
	{
		int tile = f.Land.TryGetValue(fieldId, out var l) ? l.Level : 1;
		int up = f.Objects.Values.Sum(o => Master.Object(o.ObjectId)?.HarvestUp ?? 0);
		int n = (2 + (tile - 1) / 3) * (1000 + up) / 1000;	// harvest_up in thousandths added to 1
		if (c.Bird == 2) n = Math.Max(1, n - 1);
		n = Math.Max(1, n - c.Typhoon);
		return n;
	}

	/// <summary>The squares an object at `fieldId` covers (its size, turned when reversed).</summary>
	public static List<int> Covered(int farmId, int fieldId, int objectId, bool reverse)
	{
		var res = new List<int>();
		var o = Master.Object(objectId);
		var at = Master.Field(farmId, fieldId);
		if (o == null || at == null) return res;
		int w = reverse ? o.SizeY : o.SizeX, h = reverse ? o.SizeX : o.SizeY;
		for (int dy = 0; dy < h; dy++)
			for (int dx = 0; dx < w; dx++) {
				var f = Master.Fields.FirstOrDefault(r => r.FarmId == farmId && r.X == at.X + dx && r.Y == at.Y + dy);
				res.Add(f?.Id ?? -1);
			}
		return res;
	}
}

public static class FarmApi
{
	public static void Register(Dictionary<string, Func<Ctx, Dictionary<string, object>>> a)
	{
		a["user.mypage"] = MyPage;
		// loading a friend's or the couple's farm (FarmServer.getServerFarmData): the same reply as
		// user.mypage for the farm named by ouid / tuid / uid, or the couple farm with cp=1
		foreach (var n in new[] { "farm.get_farm", "farm.get", "farm.info", "farm.farm", "farm.view", "farm.friend",
			"user.farm", "user.get_farm", "user.otherpage", "user.friend_farm", "friend.farm" })
			a[n] = MyPage;
		foreach (var n in new[] { "farm.couple", "couple.farm", "couple.mypage", "couple.get_farm" })
			a[n] = x => { if (!x.Has("cp")) x.Form["cp"] = "1"; return MyPage(x); };
		a["farm.plow_field"] = Plow;
		a["farm.seed"] = Seed_;
		a["farm.restore_field"] = Restore;
		a["farm.water"] = Water;
		a["farm.rid_worm"] = RidWorm;
		a["farm.repel_bird"] = RepelBird;
		a["farm.harvest"] = Harvest;
		a["farm.remove_crop"] = RemoveCrop;
		a["farm.use_item"] = UseItem;
		a["farm.use_farm_item"] = UseFarmItem;
		a["farm.set_object"] = SetObject;
		a["farm.levelup"] = LevelUp;
		a["house.upgrade"] = HouseUpgrade;
		a["house.extend_farm_field"] = ExtendField;
		a["house.extend_item_capacity"] = ExtendCapacity;
		a["weather.forecast"] = Weather;
		a["machicom.achieve"] = Machicom;
	}

	static readonly string[] OwnerKeys = { "ouid", "tuid", "uid", "fuid", "user_id" };

	/// <summary>Which farm a request acts on: with cp=1 the couple farm of the ouid player (FarmServer sends
	/// the selected user, a friend's id from a friend's farm) or, without ouid, the caller's; else a friend's
	/// farm with ouid, else the caller's.</summary>
	static (Farm Farm, int FarmId, Player Owner, Couple Couple) Which(Ctx x)
	{
		var me = x.Me;
		if (x.Int("cp") == 1) {
			var who = OwnerKeys.Any(x.Has) ? x.Target(OwnerKeys) : me;
			var c = x.W.CoupleOf(who);
			return (c?.Farm, Master.COUPLE_FARM, null, c);
		}
		var o = x.Target(OwnerKeys);
		if (o != null && o.Id != me.Id) return (o.Farm, Master.MY_FARM, o, null);
		return (me.Farm, Master.MY_FARM, me, null);
	}

	/// <summary>The "field" argument of a farm action as field ids: MainFarmBase sends each square's position
	/// in the farm's master field list (getActionFieldId), which Master.FieldIdAt turns into the id.</summary>
	static List<int> Fields(Ctx x, int farmId) => x.Ints("field").Select(pos => Master.FieldIdAt(farmId, pos)).ToList();

	/// <summary>The farm page: user, farm, owners, house, possessions and the pop-up data (login bonus,
	/// typhoon, forced notice, quest, machicom, divorce...). Shapes in API.md.</summary>
	public static Dictionary<string, object> MyPage(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var (farm, farmId, owner, couple) = Which(x);
		if (farm == null) return Ctx.R(Codes.COUPLE_NONE);
		var r = Ctx.Ok();
		var now = w.Now;
		// typhoons strike first (the farm and the charms below show it); only the own farm's pop-up chain reports them
		if (owner == me) r["typhoon"] = Typhoon(w, me);
		r["user"] = View.User(w, me);
		r["user_param"] = View.UserParam(w, me);
		r["farm"] = View.Farm(w, farm, farmId);
		r["farm_id"] = farmId;
		r["farm_level_price"] = (farm.Level + 1) * 10;
		r["avatar"] = View.Avatar(me);
		r["house"] = View.House(owner ?? me);
		r["crop"] = View.CropList(me);
		r["object"] = View.ObjectList(me);
		r["avatar_item"] = View.AvatarList(me);
		r["support_item"] = View.ItemList(me);
		r["present"] = View.PresentStatus(w, me);
		r["server_dttm"] = Ctx.Dt(now);
		r["today"] = Ctx.Day(now);
		r["weather"] = WeatherToday(w);
		r["weather_list"] = WeatherList(w).Cast<object>().ToList();
		bool member = couple != null && (couple.Husband == me.Id || couple.Wife == me.Id);
		if (couple != null) {
			var h = w.ById(couple.Husband);
			var wi = w.ById(couple.Wife);
			// "owner" is read when the selected user (ouid) is not the caller: that member, else the spouse
			var o = x.Target(OwnerKeys);
			var shown = o != null && o.Id != me.Id && (o.Id == h.Id || o.Id == wi.Id) ? o : me.Id == h.Id ? wi : h;
			r["owners"] = View.Owners(w, h, wi);
			r["owner"] = View.FarmOwner(w, me, shown);
			r["owner_avatar"] = View.Avatar(shown);
			r["is_friend"] = member || me.Friends.Contains(shown.Id);
			// the spouse's harvest, reported once to this member; the other's stays for their visit
			var saved = member && couple.Savings.Remove(me.Id, out var s) ? s : default;
			r["couple"] = View.Couple(w, couple, saved);
			r["couple_farm"] = new Dictionary<string, object> { ["level"] = couple.Farm.Level };
		} else {
			r["owners"] = View.Owners(w, owner);
			r["owner"] = View.FarmOwner(w, me, owner);
			r["owner_avatar"] = View.Avatar(owner);
			r["is_friend"] = owner.Id == me.Id || me.Friends.Contains(owner.Id);
			var mc = w.CoupleOf(me);
			if (mc != null) r["couple"] = View.Couple(w, mc);
		}
		if (owner == me || member) {
			// the pop-up chain (CheckFarmPopup) reads these for the caller's own farm
			r["login_bonus"] = LoginBonus(w, me);
			var forced = w.Notices.FirstOrDefault(n => n.Forced && !me.NoticesRead.Contains(n.Id) && n.St <= now && now <= n.Ed);
			r["notice_id"] = forced?.Id ?? -1;
			r["notice_yet"] = w.Notices.Count(n => !me.NoticesRead.Contains(n.Id));
			var q = EventApi.FarmQuest(w, me);
			r["quest"] = q;
			r["machicom"] = new List<object> { new Dictionary<string, object> { ["kind"] = 1, ["no"] = 1, ["status"] = me.MachicomStatus == 1 ? 1 : 0 } };
			r["telop"] = new List<object> { new Dictionary<string, object> { ["id"] = 1, ["text"] = "農園婚活へようこそ！", ["limit_num"] = 3 } };
			r["task"] = me.Tasks.Cast<object>().ToList();
			r["shop_new"] = ShopApi.NewestDttm(now);
			if (me.DivorceToConfirm >= 0)
				r["divorce"] = new Dictionary<string, object> { ["couple_idx"] = me.DivorceToConfirm, ["compensation"] = me.DivorceCompensation, ["ex_spouce_name"] = me.ExSpouseName };
			r["proposal_num"] = w.Proposals.Count(p => p.To == me.Id && p.Status == 1);
		}
		return r;
	}

	/// <summary>The typhoons (setTyphoonInfo), reported once: each typhoon day that has ended since the last
	/// count (from the player's start on) strikes now. Players under the beginner level are spared (result 2),
	/// a farm with no crops loses nothing; else each typhoon is stopped by a charm (item type 4) while one is
	/// left, and each one not stopped blows away one of every crop's harvest.</summary>
	static Dictionary<string, object> Typhoon(World w, Player me)
	{
		var today = w.Now.Date;
		int num = 0, use = 0;
		for (var d = me.TyphoonCounted > me.Created.Date ? me.TyphoonCounted : me.Created.Date; d < today; d = d.AddDays(1))
			if (WeatherOn(d) == TYPHOON) num++;
		if (today > me.TyphoonCounted) me.TyphoonCounted = today;   // a kept world's clock may come back behind it
		int result = num > 0 ? 1 : 0;
		var charm = Master.Items.First(i => i.Type == 4);
		if (num > 0 && me.Level < EventApi.BEGINNER_LEVEL) result = 2;
		else if (num > 0 && me.Farm.Crops.Count > 0) {
			use = Math.Min(num, me.Items.GetValueOrDefault(charm.Id));
			me.Items[charm.Id] = me.Items.GetValueOrDefault(charm.Id) - use;
			foreach (var c in me.Farm.Crops.Values) c.Typhoon += num - use;
		}
		return new Dictionary<string, object> { ["num"] = num, ["guard"] = use, ["result"] = result, ["use"] = use };
	}

	/// <summary>The login bonus of the day (setLoginBonusInfo), given once a day; the items go to the gift box.</summary>
	static List<object> LoginBonus(World w, Player me)
	{
		var list = new List<object>();
		var today = w.Now.Date;
		if (me.LastBonusDay.Date == today && !me.BonusPending) return list;
		if (me.LastBonusDay.Date != today) { me.BonusDays++; me.LastBonusDay = today; me.BonusPending = true; }
		if (!me.BonusPending) return list;
		me.BonusPending = false;
		int step = (me.BonusDays - 1) % 7 + 1;
		var thisItems = new List<object> { View.ItemInfo(Master.KIND_MONEY, 0, 100 * step) };
		var nextItems = new List<object> { View.ItemInfo(Master.KIND_MONEY, 0, 100 * (step % 7 + 1)) };
		me.Gifts.Add(new Gift { Idx = w.NewGiftIdx(), Kind = Master.KIND_MONEY, ItemId = 0, Num = 100 * step, Text = "ログインボーナス", Expiry = w.Now.AddDays(30) });
		var steps = Enumerable.Range(1, 7).Select(i => (object)new Dictionary<string, object> {
			["item_kind"] = Master.KIND_MONEY, ["item_id"] = 0, ["item_num"] = 100 * i, ["cond"] = i }).ToList();
		list.Add(new Dictionary<string, object> {
			["name"] = "ログインボーナス", ["text"] = step + "日目のボーナスです", ["step"] = step, ["type"] = 2,
			["st_dttm"] = Ctx.Dt(today.AddDays(-30)), ["ed_dttm"] = Ctx.Dt(today.AddDays(30)),
			["this_items"] = thisItems, ["next_items"] = nextItems, ["list"] = steps,
		});
		return list;
	}

	public const int TYPHOON = 4;   // WeatherEnum.Typhoon

	/// <summary>A day's weather (WeatherEnum): a round of seven by the day of the year, one of them a typhoon.</summary>
	public static int WeatherOn(DateTime day) => new[] { 0, 0, 1, 2, TYPHOON, 1, 3 }[day.DayOfYear % 7];
	public static int[] WeatherList(World w) => Enumerable.Range(0, 7).Select(i => WeatherOn(w.Now.Date.AddDays(i))).ToArray();
	static int WeatherToday(World w) => WeatherList(w)[0];

	// ---- actions ----

	/// <summary>Common reply of a farm action: user, farm, possessions, house (+ level-up).</summary>
	static Dictionary<string, object> After(Ctx x, Farm farm, int farmId, Dictionary<string, object> levelup = null)
	{
		var r = Ctx.Ok();
		r["user"] = View.User(x.W, x.Me);
		r["user_param"] = View.UserParam(x.W, x.Me);
		r["farm"] = View.Farm(x.W, farm, farmId);
		r["crop"] = View.CropList(x.Me);
		r["object"] = View.ObjectList(x.Me);
		r["support_item"] = View.ItemList(x.Me);
		r["house"] = View.House(x.Me);
		if (levelup != null) r["levelup"] = levelup;
		return r;
	}

	/// <summary>Checks and takes the HP for n tiles (while the event runs, its percent of it, at least 1 a tile); false when there is not enough.</summary>
	static bool Pay(Ctx x, int n)
	{
		var now = x.W.Now;
		int ap = x.Me.Ap(now);
		int cost = Math.Max(1, World.FARM_COST * (Master.EventOn(x.W) ? Master.EVENT_HP : 100) / 100) * Math.Max(1, n);
		if (ap < cost) return false;
		x.Me.SetAp(now, ap - cost);
		return true;
	}

	static bool MayTend(Ctx x, Player owner, Couple couple) =>
		couple != null ? (couple.Husband == x.Me.Id || couple.Wife == x.Me.Id) : owner == x.Me;

	static Dictionary<string, object> Plow(Ctx x)
	{
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null || !MayTend(x, owner, couple)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		var ids = Fields(x, fid);
		if (ids.Count == 0) return Ctx.R(Codes.FARM_BAD_FIELD);
		foreach (int id in ids) {
			if (!farm.Land.TryGetValue(id, out var l) || l.Status != 0) return Ctx.R(Codes.FARM_BAD_FIELD);
			if (farm.Objects.Keys.Any(k => FarmRules.Covered(fid, k, farm.Objects[k].ObjectId, farm.Objects[k].Reverse).Contains(id))) return Ctx.R(Codes.FARM_BAD_FIELD);
		}
		int max = couple != null ? 10 + couple.Level : x.Me.FieldMax;
		if (farm.Land.Values.Count(l => l.Status == 1) + ids.Count > max) return Ctx.R(Codes.FARM_FIELD_OVER);
		if (!Pay(x, ids.Count)) return Ctx.R(Codes.FARM_NO_AP);
		foreach (int id in ids) farm.Land[id].Status = 1;
		return After(x, farm, fid, x.W.AddExp(x.Me, ids.Count));
	}

	static Dictionary<string, object> Seed_(Ctx x)
	{
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null || !MayTend(x, owner, couple)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		var ids = Fields(x, fid);
		var crop = Master.Crop(x.Int("crop"));
		if (crop == null || ids.Count == 0) return Ctx.R(Codes.FARM_BAD_FIELD);
		if (crop.CoupleOnly == 1 && couple == null) return Ctx.R(Codes.FARM_BAD_FIELD);
		foreach (int id in ids)
			if (!farm.Land.TryGetValue(id, out var l) || l.Status != 1 || farm.Crops.ContainsKey(id)) return Ctx.R(Codes.FARM_BAD_FIELD);
		if (x.Me.Str < crop.NeedStr) return Ctx.R(Codes.FARM_NO_STR);
		var row = x.Me.CropRow(crop.Id);
		if (row[0] < ids.Count) return Ctx.R(Codes.FARM_NO_ITEM);
		if (!Pay(x, ids.Count)) return Ctx.R(Codes.FARM_NO_AP);
		row[0] -= ids.Count;
		foreach (int id in ids) FarmRules.Plant(farm, id, crop.Id, x.W.Now, x.Me.Id);
		return After(x, farm, fid, x.W.AddExp(x.Me, ids.Count));
	}

	static Dictionary<string, object> Restore(Ctx x)
	{
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null || !MayTend(x, owner, couple)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		var ids = Fields(x, fid);
		if (ids.Count == 0) return Ctx.R(Codes.FARM_BAD_FIELD);
		foreach (int id in ids)
			if (!farm.Land.TryGetValue(id, out var l) || l.Status != 1 || farm.Crops.ContainsKey(id)) return Ctx.R(Codes.FARM_BAD_FIELD);
		foreach (int id in ids) farm.Land[id].Status = 0;
		return After(x, farm, fid);
	}

	/// <summary>Water, worms and birds: allowed on the caller's farm, the couple farm and a friend's farm
	/// (which raises the friendship).</summary>
	static Dictionary<string, object> Tend(Ctx x, Func<PutCrop, bool> can, Action<PutCrop> act, List<object> birds = null)
	{
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		bool friendFarm = couple == null && owner != x.Me;
		if (friendFarm && !x.Me.Friends.Contains(owner.Id)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		var ids = Fields(x, fid);
		if (ids.Count == 0) return Ctx.R(Codes.FARM_BAD_FIELD);
		var now = x.W.Now;
		foreach (int id in ids) {
			if (!farm.Crops.TryGetValue(id, out var c)) return Ctx.R(Codes.FARM_BAD_FIELD);
			FarmRules.Settle(farm, c, now);
			if (!can(c)) return Ctx.R(Codes.FARM_BAD_FIELD);
		}
		if (!Pay(x, ids.Count)) return Ctx.R(Codes.FARM_NO_AP);
		foreach (int id in ids) {
			var c = farm.Crops[id];
			birds?.Add(new Dictionary<string, object> { ["id"] = id, ["field_id"] = id, ["crop_id"] = c.CropId, ["damage"] = 0 });
			act(c);
		}
		if (friendFarm) x.W.AddFriendship(x.Me, owner, ids.Count);
		var r = After(x, farm, fid, x.W.AddExp(x.Me, ids.Count));
		if (friendFarm) r["friendship"] = ids.Count;
		return r;
	}

	static Dictionary<string, object> Water(Ctx x) => Tend(x, c => true, c => c.Water = 3600);
	static Dictionary<string, object> RidWorm(Ctx x) => Tend(x, c => c.Worm, c => { c.Worm = false; c.WormDone = true; });
	static Dictionary<string, object> RepelBird(Ctx x)
	{
		var birds = new List<object>();
		var r = Tend(x, c => c.Bird == 2, c => { c.Bird = 0; c.BirdDone = true; }, birds);
		if (Convert.ToInt32(r["res_code"]) == 0) { r["bird"] = birds; r["birds"] = birds; }
		return r;
	}

	/// <summary>farm.harvest. Each harvest entry is stored whole in the caller's warehouse (sold -1) or, when
	/// it does not fit, sold whole (sold = the マリー received; HarvstResult shows the warehouse-full note).
	/// On the couple farm everything is sold and the income split between the two (HarvstCoupleResult:
	/// sold = the caller's half, the partner gets the rest); the couple's exp may raise its level
	/// (couple_levelup, setFarmCoupleLevelUp).</summary>
	static Dictionary<string, object> Harvest(Ctx x)
	{
		var w = x.W;
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null || !MayTend(x, owner, couple)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		var ids = Fields(x, fid);
		if (ids.Count == 0) return Ctx.R(Codes.FARM_BAD_FIELD);
		var now = w.Now;
		foreach (int id in ids)
			if (!farm.Crops.TryGetValue(id, out var c) || !FarmRules.Ripe(farm, c, now)) return Ctx.R(Codes.FARM_BAD_FIELD);
		// a full warehouse: no room for a new stack of any crop to be harvested
		var me = x.Me;
		bool room = couple != null || ids.Select(id => farm.Crops[id]).All(c => {
			int rank = c.Rank > 0 ? c.Rank : (c.Worm ? 1 : 2);
			return me.CropRow(c.CropId)[rank] > 0 || me.CropStacks() < me.CropCap;
		});
		if (!room) return Ctx.R(Codes.FARM_WAREHOUSE_FULL);
		if (!Pay(x, ids.Count)) return Ctx.R(Codes.FARM_NO_AP);
		var partner = couple != null ? w.ById(couple.Other(me.Id)) : null;
		var list = new List<object>();
		int exp = 0;
		long share = 0;
		foreach (int id in ids) {
			var c = farm.Crops[id];
			var row = Master.Crop(c.CropId);
			int rank = c.Rank > 0 ? c.Rank : (c.Worm ? 1 : 2);
			int num = FarmRules.HarvestNum(farm, id, c);
			var stock = me.CropRow(c.CropId);
			long price = (long)num * (row?.Value ?? 0) * rank;   // the user.sell_crop price
			long sold;
			if (couple != null) {
				sold = price / 2;
				me.Money += sold;
				share += price - sold;
			} else if ((stock[rank] > 0 || me.CropStacks() < me.CropCap) && stock[rank] + num <= 99) {
				stock[rank] += num;
				sold = -1;
			} else {
				me.Money += price;
				sold = price;
			}
			int e = 2 + (row?.GrowthMax ?? 60) / 300;
			exp += e;
			if (farm.Land.TryGetValue(id, out var land)) {
				land.Exp += 5;
				while (land.Exp >= FarmRules.TileExpBase(land.Level + 1)) land.Level++;
			}
			list.Add(new Dictionary<string, object> {
				["crop_id"] = c.CropId, ["field_id"] = id, ["rank"] = rank, ["exp"] = e, ["num"] = num, ["sold"] = sold, ["value"] = row?.Value ?? 0 });
			if (c.RepeatRem > 0) {
				c.RepeatRem--;
				c.Growth = c.Age = (row?.GrowthMax ?? 60) * 0.6;
				c.Worm = false; c.WormDone = false; c.Bird = 1; c.BirdDone = false; c.Rank = 0; c.Typhoon = 0;
			} else farm.Crops.Remove(id);
		}
		Dictionary<string, object> coupleUp = null;
		if (couple != null) {
			int before = couple.Level;
			couple.Exp += exp;
			while (couple.Exp >= couple.Level * 100) { couple.Exp -= couple.Level * 100; couple.Level++; couple.Farm.FarmPt++; }
			if (couple.Level > before)
				coupleUp = new() { ["level"] = couple.Level, ["add_farm_pt"] = couple.Level - before, ["next_farm_pt_level"] = couple.Level + 1 };
			if (partner != null) {
				// the partner's half is paid at once (SpouseHarvestResult: already paid in) and the
				// harvest kept to be reported on their next visit to the couple farm
				partner.Money += share;
				var s = couple.Savings.GetValueOrDefault(partner.Id);
				couple.Savings[partner.Id] = (s.Exp + exp, s.Money + (int)share);
			}
		}
		else { me.Farm.FarmExp += exp; }
		var r = After(x, farm, fid, w.AddExp(me, exp));
		r["harvest"] = list;
		r["exp"] = exp;
		if (couple != null) {
			r["couple"] = View.Couple(w, couple);
			if (coupleUp != null) r["couple_levelup"] = coupleUp;
		}
		return r;
	}

	static Dictionary<string, object> RemoveCrop(Ctx x)
	{
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null || !MayTend(x, owner, couple)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		var ids = Fields(x, fid);
		if (ids.Count == 0 || ids.Any(id => !farm.Crops.ContainsKey(id))) return Ctx.R(Codes.FARM_BAD_FIELD);
		foreach (int id in ids) farm.Crops.Remove(id);
		return After(x, farm, fid);
	}

	/// <summary>A crop item on crops: fertiliser (type 2) adds growth, guard (1) keeps worms off, rank fix (5) fixes the rank.</summary>
	static Dictionary<string, object> UseItem(Ctx x)
	{
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null || !MayTend(x, owner, couple)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		var item = Master.Item(x.Int("item"));
		var ids = Fields(x, fid);
		if (item == null || !(item.Type == 1 || item.Type == 2 || item.Type == 5)) return Ctx.R(Codes.FARM_BAD_FIELD);
		if (ids.Count == 0 || ids.Any(id => !farm.Crops.ContainsKey(id))) return Ctx.R(Codes.FARM_BAD_FIELD);
		if (x.Me.Items.GetValueOrDefault(item.Id) < ids.Count) return Ctx.R(Codes.FARM_NO_ITEM);
		var now = x.W.Now;
		x.Me.Items[item.Id] -= ids.Count;
		foreach (int id in ids) {
			var c = farm.Crops[id];
			FarmRules.Settle(farm, c, now);
			if (item.Type == 2) { FarmRules.Grow(c, item.EffQty); c.Age += item.EffQty; FarmRules.Settle(farm, c, now); }
			if (item.Type == 1) { c.Guard = true; c.Worm = false; c.WormDone = true; c.GuardUntil = now.AddSeconds(item.EffQty); }
			if (item.Type == 5) c.Rank = Math.Clamp(item.EffQty, 1, 3);
		}
		return After(x, farm, fid);
	}

	static Dictionary<string, object> UseFarmItem(Ctx x)
	{
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null || !MayTend(x, owner, couple)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		if (couple != null && couple.DivorceBy >= 0) return Ctx.R(Codes.FARM_DIVORCING);
		var item = Master.Item(x.Int("item"));
		if (item == null || item.Type != 3) return Ctx.R(Codes.FARMITEM_UNUSABLE);
		if (x.Me.Items.GetValueOrDefault(item.Id) < 1) return Ctx.R(Codes.FARMITEM_NOT_OWNED);
		var now = x.W.Now;
		if (farm.ScarecrowUntil - now > TimeSpan.FromHours(24)) return Ctx.R(Codes.FARMITEM_STILL_ACTIVE);
		x.Me.Items[item.Id]--;
		farm.ScarecrowUntil = (farm.ScarecrowUntil > now ? farm.ScarecrowUntil : now).AddSeconds(item.EffQty);
		foreach (var c in farm.Crops.Values) { FarmRules.Settle(farm, c, now); if (c.Bird == 2) c.Bird = 1; }
		var r = After(x, farm, fid);
		r["scarecrow_time"] = (int)(farm.ScarecrowUntil - now).TotalSeconds;
		return r;
	}

	/// <summary>remove "[[field],...]" puts objects back in the warehouse, add "[[field,object,reverse],...]"
	/// takes them out and sets them (a move is both).</summary>
	static Dictionary<string, object> SetObject(Ctx x)
	{
		var (farm, fid, owner, couple) = Which(x);
		if (farm == null || !MayTend(x, owner, couple)) return Ctx.R(Codes.FARM_NOT_ALLOWED);
		var me = x.Me;
		var removes = x.Rows("remove").Select(r => r[0]).ToList();
		var adds = x.Rows("add").Where(r => r.Length >= 2).ToList();
		var stock = new Dictionary<int, int>(me.Objects);
		var placed = new Dictionary<int, PutObject>(farm.Objects);
		foreach (int f in removes) {
			if (!placed.TryGetValue(f, out var o)) return Ctx.R(Codes.FARM_BAD_FIELD);
			placed.Remove(f);
			stock[o.ObjectId] = stock.GetValueOrDefault(o.ObjectId) + 1;
		}
		foreach (var a in adds) {
			int f = a[0], oid = a[1];
			bool rev = a.Length > 2 && a[2] != 0;
			var row = Master.Object(oid);
			if (row == null) return Ctx.R(Codes.FARM_BAD_FIELD);
			if (row.CoupleOnly == 1 && couple == null) return Ctx.R(Codes.FARM_BAD_FIELD);
			if (stock.GetValueOrDefault(oid) < 1) return Ctx.R(Codes.FARM_NO_ITEM);
			if (me.Int < row.NeedInt) return Ctx.R(Codes.FARM_NO_STR);
			var cover = FarmRules.Covered(fid, f, oid, rev);
			if (cover.Count == 0 || cover.Any(c => c < 0 || !farm.Land.TryGetValue(c, out var l) || l.Status != 0)) return Ctx.R(Codes.FARM_BAD_FIELD);
			foreach (var kv in placed)
				if (FarmRules.Covered(fid, kv.Key, kv.Value.ObjectId, kv.Value.Reverse).Intersect(cover).Any()) return Ctx.R(Codes.FARM_BAD_FIELD);
			stock[oid]--;
			placed[f] = new PutObject { ObjectId = oid, Reverse = rev, Owner = me.Id };
		}
		int stacks = stock.Values.Count(n => n > 0);
		if (stacks > me.ObjectCap && stacks > me.ObjectStacks()) return Ctx.R(Codes.FARM_WAREHOUSE_FULL);
		if (removes.Count + adds.Count == 0) return Ctx.R(Codes.FARM_BAD_FIELD);
		if (adds.Count > 0 && !Pay(x, adds.Count)) return Ctx.R(Codes.FARM_NO_AP);
		me.Objects = stock;
		farm.Objects = placed;
		return After(x, farm, fid);
	}

	/// <summary>farm.levelup: {} or {cp:1} spends a farm point (the automatic level-up), {purchase:1} buys
	/// a stage with diamonds. The reply carries "farm" for setFarmData.</summary>
	static Dictionary<string, object> LevelUp(Ctx x)
	{
		var me = x.Me;
		bool cp = x.Int("cp") == 1;
		var c = cp ? x.W.CoupleOf(me) : null;
		if (cp && c == null) return Ctx.R(Codes.LVUP_RESTRICTED);
		var farm = cp ? c.Farm : me.Farm;
		int fid = cp ? Master.COUPLE_FARM : Master.MY_FARM;
		int maxStage = Master.Fields.Where(f => f.FarmId == fid).Max(f => f.Level);
		if (farm.Level >= maxStage) return Ctx.R(Codes.LVUP_MAX);
		if (x.Int("purchase") == 1) {
			if (me.Restriction) return Ctx.R(Codes.LVUP_RESTRICTED);
			int price = (farm.Level + 1) * 10;
			if (me.Gold < price) return Ctx.R(Codes.LVUP_NO_GOLD);
			me.Gold -= price;
		} else {
			if (farm.FarmPt <= 0) return Ctx.R(Codes.LVUP_NO_POINT);
			farm.FarmPt--;
		}
		farm.Level++;
		FarmRules.OpenLand(farm, Master.Fields.Where(f => f.FarmId == fid && f.Level <= farm.Level).Select(f => f.Id), farm.Level);
		var r = Ctx.Ok();
		r["farm"] = View.Farm(x.W, farm, fid);
		r["level"] = farm.Level;
		r["user"] = View.User(x.W, me);
		r["user_param"] = View.UserParam(x.W, me);
		if (c != null) r["couple"] = View.Couple(x.W, c);
		r["farm_level_price"] = (farm.Level + 1) * 10;
		return r;
	}

	static Dictionary<string, object> HouseUpgrade(Ctx x)
	{
		var me = x.Me;
		var next = Master.Houses.FirstOrDefault(h => h.Grade == me.HouseGrade + 1);
		if (next == null) return Ctx.R(Codes.HOUSE_MAX);
		if (me.Level < next.NeedLevel) return Ctx.R(Codes.HOUSE_LEVEL);
		if (me.Gold < next.Price) return Ctx.R(Codes.HOUSE_NO_GOLD);
		me.Gold -= next.Price;
		me.HouseGrade = next.Grade;
		var r = Ctx.R(Codes.OK, "grade", me.HouseGrade);
		r["house"] = View.House(me);
		r["user"] = View.User(x.W, me);
		return r;
	}

	static Dictionary<string, object> ExtendField(Ctx x)
	{
		var me = x.Me;
		if (me.FieldMax >= 100 || me.ExFieldStep >= 50) return Ctx.R(Codes.HOUSE_MAX);
		if ((me.ExFieldStep + 1) * World.HOUSE_LEVEL_PER_STEP > me.Level) return Ctx.R(Codes.HOUSE_LEVEL);
		if (me.Gold < World.HOUSE_EXTEND_COST) return Ctx.R(Codes.HOUSE_NO_GOLD);
		me.Gold -= World.HOUSE_EXTEND_COST;
		me.ExFieldStep++;
		var r = Ctx.R(Codes.OK, "ex_field_step", me.ExFieldStep);
		r["field_max"] = me.FieldMax;
		r["house"] = View.House(me);
		r["user"] = View.User(x.W, me);
		return r;
	}

	static Dictionary<string, object> ExtendCapacity(Ctx x)
	{
		var me = x.Me;
		if (me.ExCapStep >= 30) return Ctx.R(Codes.HOUSE_MAX);
		if ((me.ExCapStep + 1) * World.HOUSE_LEVEL_PER_STEP > me.Level) return Ctx.R(Codes.HOUSE_LEVEL);
		if (me.Gold < World.HOUSE_EXTEND_COST) return Ctx.R(Codes.HOUSE_NO_GOLD);
		me.Gold -= World.HOUSE_EXTEND_COST;
		me.ExCapStep++;
		var r = Ctx.R(Codes.OK, "ex_cap_step", me.ExCapStep);
		r["house"] = View.House(me);
		r["user"] = View.User(x.W, me);
		return r;
	}

	static Dictionary<string, object> Weather(Ctx x)
	{
		var r = Ctx.Ok();
		r["today"] = Ctx.Day(x.W.Now);
		r["weather"] = WeatherList(x.W).Cast<object>().ToList();
		return r;
	}

	/// <summary>machicom.achieve {no}: the town-date reward once the level condition is met (farm level 5).</summary>
	static Dictionary<string, object> Machicom(Ctx x)
	{
		var me = x.Me;
		if (me.MachicomStatus == 2) return Ctx.R(Codes.MACHICOM_DONE);
		if (me.Level < 5 && me.MachicomStatus != 1) return Ctx.R(Codes.MACHICOM_NOT_MET);
		me.MachicomStatus = 2;
		me.Gifts.Add(new Gift { Idx = x.W.NewGiftIdx(), Kind = Master.KIND_ITEM, ItemId = 1, Num = 3, Text = "街コン達成のごほうび", Expiry = x.W.Now.AddDays(30) });
		var r = Ctx.Ok();
		r["present"] = View.PresentStatus(x.W, me);
		r["text"] = "街コンの条件を達成しました！プレゼントを受け取ってください。";
		return r;
	}
}
