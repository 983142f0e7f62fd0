// Stand-in for the game's server: the shop, the gachas and billing (a store receipt is never valid
// here: billing.verify always refuses, so a purchase stays unpaid).
namespace GameServer;

public static class ShopApi
{
	public record Product(int Id, int Kind, int ItemId, int Payment, int Price, int LimitNum = 0, bool New = false);
	public record GachaProduct(int Id, int Sub, int GachaId, int Payment, int Price, int PrizeNum, int LimitNum = 0);
	public record Prize(int Kind, int Id, int Num, int Rarity, int Weight);

	/// <summary>Shop goods: payment_type 0 = マリー (the free shop), 1 = ダイヤ (the paid shop).</summary>
	public static readonly List<Product> Products = new() {
		new(1, Master.KIND_CROP, 1, 0, 10, New: true), new(2, Master.KIND_CROP, 2, 0, 20), new(3, Master.KIND_CROP, 3, 0, 40),
		new(4, Master.KIND_CROP, 4, 0, 15), new(5, Master.KIND_CROP, 6, 1, 5, LimitNum: 10),
		new(6, Master.KIND_OBJECT, 1, 0, 30), new(7, Master.KIND_OBJECT, 2, 0, 60), new(8, Master.KIND_OBJECT, 3, 0, 150, New: true),
		new(9, Master.KIND_OBJECT, 4, 0, 240), new(10, Master.KIND_OBJECT, 5, 1, 20),
		new(11, Master.KIND_AVATAR, 1052, 0, 200), new(12, Master.KIND_AVATAR, 2052, 0, 200), new(13, Master.KIND_AVATAR, 1092, 1, 10),
		new(14, Master.KIND_AVATAR, 2092, 1, 10), new(15, Master.KIND_AVATAR, 3152, 0, 300),
		new(16, Master.KIND_ITEM, 1, 0, 50), new(17, Master.KIND_ITEM, 2, 0, 80), new(18, Master.KIND_ITEM, 3, 0, 80),
		new(19, Master.KIND_ITEM, 4, 0, 100), new(20, Master.KIND_ITEM, 5, 0, 100), new(21, Master.KIND_ITEM, 6, 1, 5), new(22, Master.KIND_ITEM, 7, 1, 3),
	};

	/// <summary>Gachas: (id, name, sex AvatarSexEnum, special GachaSpecialKind).</summary>
	public static readonly List<(int Id, string Name, int Sex, int Special)> Gachas = new() {
		(1, "ノーマルガチャ", 1, 1), (2, "ノーマルガチャ", 2, 1), (3, "プレミアムガチャ", 1, 0), (4, "プレミアムガチャ", 2, 0),
	};
	public static readonly List<GachaProduct> GachaProducts = new() {
		new(11, 1, 1, 0, 300, 1), new(12, 2, 1, 0, 2700, 10, LimitNum: 1), new(21, 1, 2, 0, 300, 1), new(22, 2, 2, 0, 2700, 10, LimitNum: 1),
		new(31, 1, 3, 1, 30, 1), new(32, 2, 3, 1, 270, 10), new(41, 1, 4, 1, 30, 1), new(42, 2, 4, 1, 270, 10),
	};

	public static List<Prize> Prizes(int gachaId)
	{
		var g = Gachas.FirstOrDefault(q => q.Id == gachaId);
		int sex = g.Sex == 0 ? 1 : g.Sex;
		bool premium = g.Special == 0;
		var list = new List<Prize>();
		foreach (var a in Master.Avatars.Where(a => (a.Sex == sex || a.Sex == 0) && a.Category >= 9))
			list.Add(new(Master.KIND_AVATAR, a.Id, 1, a.Category >= 14 ? 3 : a.Id % 10 == 2 ? 2 : 1, a.Category >= 14 ? 2 : 6));
		list.Add(new(Master.KIND_ITEM, 1, 2, 1, premium ? 5 : 20));
		list.Add(new(Master.KIND_ITEM, 3, 1, 1, premium ? 5 : 20));
		list.Add(new(Master.KIND_CROP, 3, 3, 1, premium ? 5 : 15));
		return list;
	}

	public static void Register(Dictionary<string, Func<Ctx, Dictionary<string, object>>> a)
	{
		a["shop.get_product"] = GetProduct;
		a["shop.buy"] = Buy;
		a["gacha.get_gacha"] = GetGacha;
		a["gacha.exec"] = Exec;
		a["gacha.commit"] = Commit;
		a["gacha.prize_list"] = PrizeList;
		a["billing.get_item"] = BillingItems;
		a["billing.verify"] = x => Ctx.R(Codes.BILLING_INVALID);
	}

	/// <summary>Until when a product marked New counts as new (its new_dttm).</summary>
	public static DateTime NewUntil(DateTime now) => now.AddDays(7);
	/// <summary>The farm's shop_new (FarmUpGUI shows the shop badge while it is in the future): the
	/// new_dttm of the newest product, or 1970-01-01 00:00:00 when none is new.</summary>
	public static string NewestDttm(DateTime now) => Ctx.Dt(Products.Any(p => p.New) ? NewUntil(now) : new DateTime(1970, 1, 1));

	public static string Name(int kind, int id) => kind switch {
		Master.KIND_CROP => Master.Crop(id)?.Name + "のタネ",
		Master.KIND_OBJECT => Master.Object(id)?.Name,
		Master.KIND_AVATAR => Master.Avatar(id)?.Name,
		Master.KIND_ITEM => Master.Item(id)?.Name,
		Master.KIND_MONEY => "マリー",
		Master.KIND_GOLD => "ダイヤ",
		_ => "アイテム",
	} ?? "アイテム";

	static int Owned(Player p, int kind, int id) => kind switch {
		Master.KIND_CROP => p.CropRow(id)[0],
		Master.KIND_OBJECT => p.Objects.GetValueOrDefault(id),
		Master.KIND_AVATAR => p.Avatars.GetValueOrDefault(id),
		Master.KIND_ITEM => p.Items.GetValueOrDefault(id),
		_ => 0,
	};

	static Dictionary<string, object> GetProduct(Ctx x)
	{
		var me = x.Me;
		var now = x.W.Now;
		var r = Ctx.Ok();
		r["products"] = Products.Select(p => (object)new Dictionary<string, object> {
			["id"] = p.Id, ["payment_type"] = p.Payment, ["price"] = p.Price, ["limit_type"] = p.LimitNum > 0 ? 1 : 0, ["limit_num"] = p.LimitNum,
			["weather"] = -1, ["st_dttm"] = Ctx.Dt(now.AddDays(-30)), ["ed_dttm"] = Ctx.Dt(now.AddDays(30)),
			["new_dttm"] = p.New ? Ctx.Dt(NewUntil(now)) : string.Empty, ["image_path"] = "shop/shop_" + p.Id + ".png",
			["item_kind"] = p.Kind, ["item_id"] = p.ItemId, ["owned"] = Owned(me, p.Kind, p.ItemId),
			["buyable"] = p.LimitNum == 0 ? -1 : Math.Max(0, p.LimitNum - me.ShopBought.GetValueOrDefault(p.Id)),
			["name"] = Name(p.Kind, p.ItemId), ["text"] = Name(p.Kind, p.ItemId) }).ToList();
		return r;
	}

	/// <summary>shop.buy {id, qty}.</summary>
	static Dictionary<string, object> Buy(Ctx x)
	{
		var me = x.Me;
		var p = Products.FirstOrDefault(q => q.Id == x.Int("id", -1));
		int qty = Math.Max(1, x.Int("qty", 1));
		if (p == null) return Ctx.R(Codes.SHOP_NONE);
		long cost = (long)p.Price * qty;
		if (p.Payment == 0 && me.Money < cost) return Ctx.R(Codes.SHOP_NO_MONEY);
		if (p.Payment != 0 && me.Gold < cost) return Ctx.R(Codes.SHOP_NO_GOLD);
		if (p.LimitNum > 0 && me.ShopBought.GetValueOrDefault(p.Id) + qty > p.LimitNum) return Ctx.R(Codes.SHOP_LIMIT);
		if (Owned(me, p.Kind, p.ItemId) + qty > 99 || !FriendApi.Take(me, p.Kind, p.ItemId, qty)) return Ctx.R(Codes.SHOP_FULL, "user", View.User(x.W, me));
		if (p.Payment == 0) me.Money -= cost; else me.Gold -= cost;
		me.ShopBought[p.Id] = me.ShopBought.GetValueOrDefault(p.Id) + qty;
		var r = Ctx.Ok();
		r["user"] = View.User(x.W, me);
		r["item_kind"] = p.Kind;
		r["item_id"] = p.ItemId;
		r["item_num"] = qty;
		return r;
	}

	static Dictionary<string, object> GetGacha(Ctx x)
	{
		var w = x.W;
		var now = w.Now;
		var me = x.Me;
		var r = Ctx.Ok();
		r["gachas"] = Gachas.Select(g => (object)new Dictionary<string, object> {
			["id"] = g.Id, ["name"] = g.Name, ["type"] = 0, ["text"] = g.Name + "：アバターアイテムが当たる", ["sex"] = g.Sex, ["special"] = g.Special,
			["st_dttm"] = Ctx.Dt(now.AddDays(-30)), ["ed_dttm"] = Ctx.Dt(now.AddDays(30)), ["ticket_num"] = g.Special == 1 ? me.Tickets : 0,
			["products"] = GachaProducts.Where(p => p.GachaId == g.Id).Select(p => (object)new Dictionary<string, object> {
				["id"] = p.Id, ["sub_id"] = p.Sub, ["gacha_id"] = g.Id, ["payment_type"] = p.Payment, ["price"] = p.Price, ["limit_type"] = p.LimitNum > 0 ? 1 : 0,
				["limit_num"] = p.LimitNum, ["prize_num"] = p.PrizeNum, ["buyable"] = p.LimitNum == 0 || me.GachaBought.GetValueOrDefault(p.Id) < p.LimitNum ? 1 : 0, ["name"] = p.PrizeNum + "回", ["st_dttm"] = Ctx.Dt(now.AddDays(-30)),
				["ed_dttm"] = Ctx.Dt(now.AddDays(30)) }).ToList(),
			["loop_limit_type"] = 0, ["loop_limit_num"] = 0, ["step"] = 0, ["loop_cnt"] = 0, ["step_data"] = null }).ToList();
		var logs = w.GachaLogs.OrderByDescending(l => l.Dttm).Take(10).ToList();
		r["logs"] = logs.Select(l => (object)new Dictionary<string, object> {
			["user_id"] = l.UserId, ["gacha_id"] = l.GachaId, ["rarity"] = l.Rarity, ["item_kind"] = l.Kind, ["item_id"] = l.Id,
			["item_num"] = l.Num, ["create_dttm"] = Ctx.Dt(l.Dttm) }).ToList();
		r["users"] = View.Summaries(w, me, logs.Select(l => l.UserId).Distinct().Select(w.ById));
		return r;
	}

	/// <summary>gacha.exec {id, pid, sub, qty, ticket}: pays and draws; the prizes wait for gacha.commit.</summary>
	static Dictionary<string, object> Exec(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var p = GachaProducts.FirstOrDefault(q => q.Id == x.Int("pid", -1));
		if (p == null) p = GachaProducts.FirstOrDefault(q => q.GachaId == x.Int("id", -1) && q.Sub == x.Int("sub", 1));
		if (p == null) return Ctx.R(Codes.GACHA_NONE);
		int qty = Math.Max(1, x.Int("qty", 1));
		bool ticket = x.Int("ticket") == 1;
		if (me.GachaPending.Count > 0) Keep(w, me);
		if (ticket) {
			if (me.Tickets < qty) return Ctx.R(Codes.GACHA_NO_TICKET);
			me.Tickets -= qty;
		} else {
			if (p.LimitNum > 0 && me.GachaBought.GetValueOrDefault(p.Id) + qty > p.LimitNum) return Ctx.R(Codes.GACHA_LIMIT);
			long cost = (long)p.Price * qty;
			if (p.Payment == 0 && me.Money < cost) return Ctx.R(Codes.GACHA_NO_MONEY);
			if (p.Payment != 0 && me.Gold < cost) return Ctx.R(Codes.GACHA_NO_GOLD);
			if (p.Payment == 0) me.Money -= cost; else me.Gold -= cost;
		}
		var prizes = Prizes(p.GachaId);
		var rnd = new Random(me.Id * 31 + me.GachaBought.Values.Sum() * 7 + (int)(w.Now.Ticks % 100000));
		int total = prizes.Sum(q => q.Weight);
		var items = new List<object>();
		int best = 1;
		for (int i = 0; i < p.PrizeNum * qty; i++) {
			int roll = rnd.Next(total);
			var prize = prizes.First(q => (roll -= q.Weight) < 0);
			me.GachaPending.Add((prize.Kind, prize.Id, prize.Num, prize.Rarity));
			w.GachaLogs.Add((me.Id, p.GachaId, prize.Kind, prize.Id, prize.Num, prize.Rarity, w.Now));
			best = Math.Max(best, prize.Rarity);
			items.Add(new Dictionary<string, object> { ["item_id"] = prize.Id, ["item_kind"] = prize.Kind, ["item_num"] = prize.Num, ["rarity"] = prize.Rarity });
		}
		me.GachaBought[p.Id] = me.GachaBought.GetValueOrDefault(p.Id) + qty;
		var r = Ctx.Ok();
		r["items"] = items;
		r["direction"] = best >= 3 ? 2 : best == 2 ? 1 : 0;
		r["user"] = View.User(w, me);
		return r;
	}

	/// <summary>Kept prizes go to the gift box (GachaResult's receive opens it); returns how many.</summary>
	static int Keep(World w, Player me)
	{
		foreach (var g in me.GachaPending) me.Gifts.Add(new Gift { Idx = w.NewGiftIdx(), Kind = g.Kind, ItemId = g.Id, Num = g.Num, Text = "ガチャの景品", Expiry = w.Now.AddDays(30) });
		int n = me.GachaPending.Count;
		me.GachaPending.Clear();
		return n;
	}

	static int Value(int kind, int id) => kind switch {
		Master.KIND_AVATAR => (Master.Avatar(id)?.Value ?? 0) / 2,
		Master.KIND_ITEM => (Master.Item(id)?.Value ?? 0) / 2,
		Master.KIND_CROP => Math.Max(1, (Master.Crop(id)?.Value ?? 0) / 4),
		Master.KIND_OBJECT => (Master.Object(id)?.Value ?? 0) / 2,
		_ => 0,
	};

	/// <summary>gacha.commit {sell}: 0 keeps the prizes (the gift box), 1 sells them.</summary>
	static Dictionary<string, object> Commit(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var r = Ctx.Ok();
		if (x.Int("sell") == 1) {
			if (me.GachaPending.Count == 0) return Ctx.R(Codes.GACHA_NOTHING_TO_SELL);
			int sold = 0;
			long sum = 0;
			var keep = new List<(int Kind, int Id, int Num, int Rarity)>();
			foreach (var g in me.GachaPending) {
				int v = Value(g.Kind, g.Id);
				if (v > 0) { sum += (long)v * g.Num; sold++; } else keep.Add(g);
			}
			me.GachaPending = keep;
			me.Money += sum;
			r["sum"] = sum;
			r["sold"] = sold;
			r["unsold"] = Keep(w, me);
		} else {
			r["sum"] = 0;
			r["sold"] = 0;
			r["unsold"] = Keep(w, me);
		}
		r["user"] = View.User(w, me);
		return r;
	}

	static Dictionary<string, object> PrizeList(Ctx x)
	{
		int id = x.Int("id", 1);
		if (!Gachas.Any(g => g.Id == id)) return Ctx.R(Codes.GACHA_NONE);
		var prizes = Prizes(id);
		double total = prizes.Sum(q => q.Weight);
		var r = Ctx.Ok();
		int i = 0;
		r["items"] = prizes.Select(q => (object)new Dictionary<string, object> {
			["item_id"] = q.Id, ["item_kind"] = q.Kind, ["item_num"] = q.Num, ["rarity"] = q.Rarity, ["priority"] = i++,
			["rate"] = (q.Weight * 100 / total).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
			["new_st_dttm"] = "1970-01-01 00:00:00", ["new_ed_dttm"] = "1970-01-01 00:00:00" }).ToList();
		r["rarities"] = prizes.GroupBy(q => q.Rarity).OrderByDescending(g => g.Key).Select(g => (object)new Dictionary<string, object> {
			["rarity"] = g.Key, ["rate"] = (g.Sum(q => q.Weight) * 100 / total).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) }).ToList();
		return r;
	}

	static Dictionary<string, object> BillingItems(Ctx x)
	{
		var r = Ctx.Ok();
		r["items"] = new List<object> {
			new Dictionary<string, object> { ["product_id"] = "diamond_010", ["name"] = "ダイヤ10個", ["gold"] = 10, ["price"] = 120, ["text"] = "ダイヤ10個", ["image_path"] = "billing/diamond_010.png" },
			new Dictionary<string, object> { ["product_id"] = "diamond_050", ["name"] = "ダイヤ50個", ["gold"] = 50, ["price"] = 600, ["text"] = "ダイヤ50個", ["image_path"] = "billing/diamond_050.png" },
			new Dictionary<string, object> { ["product_id"] = "diamond_100", ["name"] = "ダイヤ100個", ["gold"] = 100, ["price"] = 1200, ["text"] = "ダイヤ100個", ["image_path"] = "billing/diamond_100.png" },
		};
		r["monthly_amount"] = 0;
		return r;
	}
}
