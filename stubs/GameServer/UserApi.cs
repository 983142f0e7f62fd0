// Stand-in for the game's server: the player's own things (room, profile, warehouse, items, status,
// name, comment, likes, transfer codes, avatar, block list).
namespace GameServer;

public static class UserApi
{
	public const int COMMENT_MAX = 150;

	public static void Register(Dictionary<string, Func<Ctx, Dictionary<string, object>>> a)
	{
		a["user.myroom"] = MyRoom;
		a["user.get_profile"] = GetProfile;
		a["user.get_item"] = GetItem;
		// FarmServer.getServerPossData (what the farm needs after loading): the same as user.get_item
		foreach (var n in new[] { "user.get_poss", "user.poss", "user.possession", "farm.poss", "farm.get_poss", "user.get_possession" }) a[n] = GetItem;
		a["user.use_item"] = UseItem;
		a["user.sell_item"] = SellItem;
		a["user.sell_crop"] = SellCrop;
		a["user.recover_ap"] = RecoverAp;
		a["user.up_status"] = UpStatus;
		a["user.change_name"] = ChangeName;
		a["user.set_birth"] = SetBirth;
		a["user.set_comment"] = SetComment;
		a["user.good"] = Good;
		a["user.issue_transfer_code"] = IssueTransferCode;
		a["user.get_transfer_code"] = GetTransferCode;
		a["avatar.get_status"] = AvatarStatus;
		a["avatar.change"] = AvatarChange;
		a["blacklist.get"] = BlackGet;
		a["blacklist.register"] = BlackRegister;
		a["blacklist.unregister"] = BlackUnregister;
	}

	/// <summary>0 if the text is fine, else the text_error value (1 empty, 2 too long, 3 NG word).</summary>
	public static int TextError(string text, int max)
	{
		text = (text ?? string.Empty).Trim();
		if (text.Length == 0) return Codes.TEXT_EMPTY;
		if (text.Length > max) return Codes.TEXT_LONG;
		if (StartApi.HasNg(text)) return Codes.TEXT_NG;
		return 0;
	}

	static Dictionary<string, object> MyRoom(Ctx x)
	{
		var w = x.W;
		var now = w.Now;
		var r = Ctx.Ok();
		r["present"] = View.PresentStatus(w, x.Me);
		r["banner"] = w.Notices.Where(n => n.St <= now && now <= n.Ed).Select(n => (object)new Dictionary<string, object> {
			["id"] = n.Id, ["image_path"] = "banner/banner_" + n.Id + ".png", ["link"] = n.Banner == 0 ? 12 : n.Banner, ["st_dttm"] = Ctx.Dt(n.St), ["ed_dttm"] = Ctx.Dt(n.Ed),
			["text"] = n.Title, ["link_param"] = n.Banner == 0 ? n.Id.ToString() : n.BannerParam }).ToList();
		r["serial"] = EventApi.Campaigns(w).Any(c => c.Open(now));
		// SNSPop adds the tag itself (" #農園婚活" to Twitter, " 農園婚活" to LINE)
		r["sns"] = new Dictionary<string, object> { ["description"] = "農園婚活で遊んでいます", ["post_text"] = x.Me.Name + "さんの農園に遊びに来てね" };
		r["user"] = View.User(w, x.Me);
		return r;
	}

	static Dictionary<string, object> GetProfile(Ctx x)
	{
		var p = x.Target("tuid", "ouid") ?? x.Me;
		var r = Ctx.Ok();
		r["profile"] = View.Profile(x.W, x.Me, p);
		r["avatar"] = View.Avatar(p);
		return r;
	}

	/// <summary>user.get_item {id}: the warehouse (all four lists; id is the category mask the screen wants).</summary>
	public static Dictionary<string, object> GetItem(Ctx x)
	{
		var me = x.Me;
		var r = Ctx.Ok();
		r["user"] = View.User(x.W, me);
		r["crop"] = View.CropList(me);
		r["object"] = View.ObjectList(me);
		r["avatar_item"] = View.AvatarList(me);
		r["support_item"] = View.ItemList(me);
		r["house"] = View.House(me);
		return r;
	}

	/// <summary>user.use_item {item}: an HP item (type 0) from the warehouse.</summary>
	static Dictionary<string, object> UseItem(Ctx x)
	{
		var me = x.Me;
		var item = Master.Item(x.Int("item"));
		if (item == null || me.Items.GetValueOrDefault(item.Id) < 1) return Ctx.R(Codes.USE_NO_ITEM);
		var now = x.W.Now;
		int ap = me.Ap(now);
		if (item.Type == 0) {
			if (ap >= me.ApMax) return Ctx.R(Codes.USE_NOT_NEEDED);
			me.SetAp(now, Math.Min(me.ApMax, ap + item.EffQty));
		}
		me.Items[item.Id]--;
		var r = Ctx.Ok();
		r["user"] = View.User(x.W, me);
		r["support_item"] = View.ItemList(me);
		return r;
	}

	/// <summary>user.sell_item {kind, id, num}: kind is ItemKind (crop seeds 0, crops by rank 9/10/11, object 1,
	/// avatar 2, item 3).</summary>
	static Dictionary<string, object> SellItem(Ctx x)
	{
		var me = x.Me;
		int kind = x.Int("kind"), id = x.Int("id"), num = Math.Max(1, x.Int("num", 1));
		long price;
		switch (kind) {
			case Master.KIND_CROP: case Master.KIND_CROP_B: case Master.KIND_CROP_A: case Master.KIND_CROP_S: {
				var c = Master.Crop(id);
				if (c == null || c.Unsalable == 1) return Ctx.R(Codes.SELL_UNSALABLE);
				int slot = kind == Master.KIND_CROP ? 0 : kind - Master.KIND_CROP_B + 1;
				var row = me.CropRow(id);
				if (row[slot] < num) return Ctx.R(Codes.SELL_NOT_OWNED);
				row[slot] -= num;
				// the unit price the warehouse shows: value × the CROP_RATE_* of data.get_const
				float rate = Convert.ToSingle(Master.Const()[new[] { "CROP_RATE_SEED", "CROP_RATE_B_RANK", "CROP_RATE_A_RANK", "CROP_RATE_S_RANK" }[slot]]);
				price = (long)num * (int)(c.Value * rate);
				break;
			}
			case Master.KIND_OBJECT: {
				var o = Master.Object(id);
				if (o == null || o.Unsalable == 1) return Ctx.R(Codes.SELL_UNSALABLE);
				if (me.Objects.GetValueOrDefault(id) < num) return Ctx.R(Codes.SELL_NOT_OWNED);
				me.Objects[id] -= num;
				price = (long)num * o.Value;			// the sale price the warehouse shows (myHomeWarehouseObject)
				break;
			}
			case Master.KIND_AVATAR: {
				var av = Master.Avatar(id);
				if (av == null || av.Unsalable == 1) return Ctx.R(Codes.SELL_UNSALABLE);
				int have = me.Avatars.GetValueOrDefault(id) - (me.Wear.Contains(id) ? 1 : 0);
				if (have < num) return Ctx.R(Codes.SELL_NOT_OWNED);
				me.Avatars[id] -= num;
				price = (long)num * av.Value;		// the sale price the warehouse shows (myHomeWarehouseAvatar)
				break;
			}
			case Master.KIND_ITEM: {
				var it = Master.Item(id);
				if (it == null || it.Unsalable == 1) return Ctx.R(Codes.SELL_UNSALABLE);
				if (me.Items.GetValueOrDefault(id) < num) return Ctx.R(Codes.SELL_NOT_OWNED);
				me.Items[id] -= num;
				price = (long)num * it.Value / 2;
				break;
			}
			default: return Ctx.R(Codes.SELL_UNSALABLE);
		}
		me.Money += price;
		var r = Ctx.R(Codes.OK, "sum", price);
		r["user"] = View.User(x.W, me);
		return r;
	}

	/// <summary>user.sell_crop {crop:"[[id,rank,num],...]"} (after a harvest).</summary>
	static Dictionary<string, object> SellCrop(Ctx x)
	{
		var me = x.Me;
		var rows = x.Rows("crop").Where(r => r.Length >= 3 && r[2] > 0).ToList();
		if (rows.Count == 0) return Ctx.R(Codes.SELLCROP_NONE);
		foreach (var row in rows) {
			if (row[1] < 0 || row[1] > 3 || Master.Crop(row[0]) == null) return Ctx.R(Codes.SELLCROP_NONE);
			if (me.CropRow(row[0])[row[1]] < row[2]) return Ctx.R(Codes.SELLCROP_TOO_MANY);
		}
		long sum = 0;
		var sold = new List<object>();
		foreach (var row in rows) {
			var c = Master.Crop(row[0]);
			if (c.Unsalable == 1) continue;
			me.CropRow(row[0])[row[1]] -= row[2];
			long price = (long)row[2] * (row[1] == 0 ? Math.Max(1, c.Value / 4) : c.Value * row[1]);
			sum += price;
			sold.Add(new Dictionary<string, object> { ["id"] = row[0], ["status"] = row[1], ["num"] = row[2], ["price"] = price });
		}
		if (sold.Count == 0) return Ctx.R(Codes.SELLCROP_NOT_SOLD);
		me.Money += sum;
		var r = Ctx.R(Codes.OK, "sum", sum);
		r["sold"] = sold;
		r["user"] = View.User(x.W, me);
		r["crop"] = View.CropList(me);
		return r;
	}

	static Dictionary<string, object> RecoverAp(Ctx x)
	{
		var me = x.Me;
		var now = x.W.Now;
		if (me.Ap(now) >= me.ApMax) return Ctx.R(Codes.RECOVER_NOT_NEEDED);
		if (me.Gold < World.AP_RECOVER_PRICE) return Ctx.R(Codes.RECOVER_NO_GOLD);
		me.Gold -= World.AP_RECOVER_PRICE;
		me.SetAp(now, me.ApMax);
		var r = Ctx.Ok();
		r["user"] = View.User(x.W, me);
		return r;
	}

	/// <summary>user.up_status {str, int}: spends bonus points on the cultivation / object skills.</summary>
	static Dictionary<string, object> UpStatus(Ctx x)
	{
		var me = x.Me;
		int s = x.Int("str"), i = x.Int("int");
		if (s < 0 || i < 0 || s + i == 0) return Ctx.R(Codes.STATUS_BAD);
		if (s + i > me.StatusPt) return Ctx.R(Codes.STATUS_NO_POINT);
		me.StatusPt -= s + i;
		me.StrBase += s;
		me.IntBase += i;
		var r = Ctx.Ok();
		r["user"] = View.User(x.W, me);
		return r;
	}

	static Dictionary<string, object> ChangeName(Ctx x)
	{
		string name = x.Str("name").Trim();
		int err = StartApi.NameError(name);
		if (err != 0) return Ctx.R(Codes.NAME_BAD, "name_error", err);
		if (name == x.Me.Name) return Ctx.R(Codes.NAME_TAKEN, "name", name);
		// the name may be another player's too (ChangeConfirmName says so)
		x.Me.Name = name;
		return Ctx.R(Codes.OK, "name", name);
	}

	static Dictionary<string, object> SetBirth(Ctx x)
	{
		x.Me.BirthPublic = x.Int("bp") == 0 ? 0 : 1;
		return Ctx.R(Codes.OK, "birth_public", x.Me.BirthPublic);
	}

	static Dictionary<string, object> SetComment(Ctx x)
	{
		string c = x.Str("comment");
		int err = TextError(c, COMMENT_MAX);
		if (err != 0) return Ctx.R(err);
		x.Me.Comment = c.Trim();
		return Ctx.R(Codes.OK, "comment", x.Me.Comment);
	}

	/// <summary>user.good {tuid}: like a friend's avatar, once a day; raises the friendship and konkatsu exp.</summary>
	static Dictionary<string, object> Good(Ctx x)
	{
		var me = x.Me;
		var t = x.Target("tuid", "ouid");
		if (t == null || t == me) return Ctx.R(Codes.GOOD_SELF);
		if (!me.Friends.Contains(t.Id)) return Ctx.R(Codes.GOOD_NOT_FRIEND);
		if (me.GoodGiven.TryGetValue(t.Id, out var last) && last.Date == x.W.Now.Date) return Ctx.R(Codes.GOOD_TODAY);
		me.GoodGiven[t.Id] = x.W.Now;
		t.GoodNum++;
		x.W.AddFriendship(me, t, 1);
		return BoardApi.Rewards(x.W, me, 2, 1);
	}

	static Dictionary<string, object> IssueTransferCode(Ctx x)
	{
		var me = x.Me;
		const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
		var rnd = new Random(me.Id * 7919 + Environment.TickCount);
		me.TransferCode = new string(Enumerable.Range(0, 8).Select(_ => chars[rnd.Next(chars.Length)]).ToArray());
		me.TransferExpiry = x.W.Now.AddDays(7);
		return TransferReply(me);
	}

	static Dictionary<string, object> GetTransferCode(Ctx x)
	{
		var me = x.Me;
		if (me.TransferCode == null || me.TransferExpiry < x.W.Now) return Ctx.R(Codes.TRANSFER_NOT_ISSUED);
		return TransferReply(me);
	}

	static Dictionary<string, object> TransferReply(Player me)
	{
		var r = Ctx.R(Codes.OK, "id", me.Id);
		r["code"] = me.TransferCode;
		r["expiry_dttm"] = Ctx.Dt(me.TransferExpiry);
		return r;
	}

	static Dictionary<string, object> AvatarStatus(Ctx x)
	{
		var r = Ctx.Ok();
		r["user"] = View.User(x.W, x.Me);
		r["avatar"] = View.Avatar(x.Me);
		r["item"] = View.AvatarList(x.Me);
		return r;
	}

	/// <summary>avatar.change {items:"id,id,..."} (or a JSON array): wears the parts the player owns.</summary>
	static Dictionary<string, object> AvatarChange(Ctx x)
	{
		var me = x.Me;
		var ids = x.Ints("items");
		if (ids.Count == 0 || ids.Any(id => Master.Avatar(id) == null || me.Avatars.GetValueOrDefault(id) < 1)) return Ctx.R(Codes.ERROR);
		me.Wear = ids.Distinct().ToList();
		var r = Ctx.Ok();
		r["user"] = View.User(x.W, me);
		r["avatar"] = View.Avatar(me);
		return r;
	}

	static Dictionary<string, object> BlackGet(Ctx x)
	{
		var list = x.Me.Black.Select(x.W.ById).Where(p => p != null).ToList();
		var pg = x.Page(list);
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["list"] = pg.Items.Select(p => (object)new Dictionary<string, object> { ["user_id"] = p.Id, ["name"] = p.Name }).ToList();
		return r;
	}

	static Dictionary<string, object> BlackRegister(Ctx x)
	{
		var t = x.Target("ouid", "tuid");
		if (t == null) return Ctx.R(Codes.BL_NO_USER);
		if (t == x.Me) return Ctx.R(Codes.BL_SELF);
		if (!x.Me.Black.Add(t.Id)) return Ctx.R(Codes.BL_ALREADY);
		x.W.FriendRequests.RemoveAll(q => (q.From == t.Id && q.To == x.Me.Id) || (q.From == x.Me.Id && q.To == t.Id));
		return Ctx.Ok();
	}

	static Dictionary<string, object> BlackUnregister(Ctx x)
	{
		var t = x.Target("ouid", "tuid");
		if (t == null) return Ctx.R(Codes.BL_NO_USER);
		if (!x.Me.Black.Remove(t.Id)) return Ctx.R(Codes.BL_NOT_LISTED);
		return Ctx.Ok();
	}
}
