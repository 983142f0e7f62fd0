// Stand-in for the game's server: friends, proposals, weddings, the couple (chat, history, divorce),
// presents and saved items.
namespace GameServer;

public static class FriendApi
{
	/// <summary>Friendship and konkatsu level a proposal needs (sent to the game as the const values).</summary>
	public const int PROPOSE_FRIENDSHIP = 5, PROPOSE_KLEVEL = 1;
	public const int PROPOSE_DAYS = 1;
	public const int DIVORCE_DAYS = 3;
	public const int CHAT_MAX = 64;
	public const int SPACE_PRICE = 10, SPACE_MAX_GRADE = 10;

	public static void Register(Dictionary<string, Func<Ctx, Dictionary<string, object>>> a)
	{
		a["friend.list"] = List;
		a["friend.search"] = Search;
		a["friend.request"] = Request;
		a["friend.cancel_request"] = CancelRequest;
		a["friend.request_list"] = RequestList;
		a["friend.reply_request"] = ReplyRequest;
		a["friend.leave"] = Leave;
		a["friend.upgrade_space"] = UpgradeSpace;
		a["friend.propose"] = Propose;
		a["friend.cancel_proposal"] = CancelProposal;
		a["friend.reply_proposal"] = ReplyProposal;
		a["friend.proposal_list"] = ProposalList;
		a["friend.close_proposal"] = CloseProposal;
		a["friend.attend_wedding"] = AttendWedding;
		a["friend.check_advice"] = CheckAdvice;
		a["couple.chat"] = Chat;
		a["couple.history"] = History;
		a["couple.apply_divorce"] = ApplyDivorce;
		a["couple.cancel_divorce"] = CancelDivorce;
		a["couple.accept_divorce"] = AcceptDivorce;
		a["couple.confirm_divorce"] = ConfirmDivorce;
		a["present.send"] = PresentSend;
		a["present.list"] = PresentList;
		a["present.receive"] = x => Receive(x, x.Me.Gifts, 20);
		a["saved_item.list"] = SavedList;
		a["saved_item.receive"] = x => Receive(x, x.Me.Saved, 20);
	}

	/// <summary>Ages proposals (1 day) and divorce requests (3 days) on every friend/couple call.</summary>
	static void Tick(World w)
	{
		var now = w.Now;
		foreach (var p in w.Proposals) if (p.Status == 1 && p.Expiry < now) p.Status = 4;
		foreach (var c in w.Couples.Values.Where(c => !c.Ended && c.DivorceBy >= 0 && c.DivorceDttm <= now).ToList()) w.Divorce(c);
	}

	public static Dictionary<string, object> Status(World w, Player me)
	{
		var c = w.CoupleOf(me);
		return new() {
			["friend_num"] = me.Friends.Count, ["friend_pow"] = me.KLevel - 1, ["friend_cap"] = me.FriendCap, ["friend_space_grade"] = me.FriendSpaceGrade,
			["send_friend_request"] = w.FriendRequests.Count(r => r.From == me.Id), ["recv_friend_request"] = w.FriendRequests.Count(r => r.To == me.Id),
			["send_proposal"] = w.Proposals.Count(p => p.From == me.Id && p.Status == 1), ["recv_proposal"] = w.Proposals.Count(p => p.To == me.Id && p.Status == 1),
			["couple_idx"] = c?.Idx ?? -1, ["couple_love"] = c?.Level ?? 0,
			["divorce_dttm"] = c != null && c.DivorceBy >= 0 ? Ctx.Dt(c.DivorceDttm) : string.Empty,
			["divorce_user_id"] = c?.DivorceBy ?? -1, ["divorce_num"] = me.DivorceNum,
		};
	}

	static bool Full(Player p) => p.Friends.Count >= p.FriendCap + p.KLevel - 1;

	/// <summary>friend.list {sort, p}: the player first, then friends (spouse first); wedding, advice,
	/// divorce and proposal status for the pop-ups.</summary>
	static Dictionary<string, object> List(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var me = x.Me;
		var c = w.CoupleOf(me);
		var friends = me.Friends.Select(w.ById).Where(p => p != null).ToList();
		// sort = FriendSortCategoryBKind (0 last login, 1 friendship, 2 order of becoming friends, 3 farm
		// level, 4 konkatsu level); sex and married (FriendSortCategoryAKind) narrow the list
		int sort = x.Int("sort");
		friends = sort switch {
			1 => friends.OrderByDescending(p => p.FriendshipWith(me.Id)).ToList(),
			2 => friends,
			3 => friends.OrderByDescending(p => p.Level).ToList(),
			4 => friends.OrderByDescending(p => p.KLevel).ToList(),
			_ => friends.OrderByDescending(p => p.LastLogin).ToList(),
		};
		if (x.Has("sex")) friends = friends.Where(p => p.Sex == x.Int("sex")).ToList();
		if (x.Has("married")) friends = friends.Where(p => (w.CoupleOf(p) != null) == (x.Int("married") == 1)).ToList();
		if (c != null) { var sp = friends.FirstOrDefault(p => p.Id == c.Other(me.Id)); if (sp != null) { friends.Remove(sp); friends.Insert(0, sp); } }
		friends.Insert(0, me);
		var pg = x.Page(friends);
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["sort"] = sort;
		r["status"] = Status(w, me);
		r["user_param"] = View.UserParam(w, me);
		r["friends"] = View.Summaries(w, me, pg.Items);
		r["next_friend_space"] = me.FriendSpaceGrade >= SPACE_MAX_GRADE ? null : new Dictionary<string, object> {
			["grade"] = me.FriendSpaceGrade + 1, ["cap"] = me.FriendCap + 5, ["price"] = SPACE_PRICE };   // cap: the total after buying
		// wedding: my own (not attended yet), else a friend's of the last 7 days that I have not blessed
		if (c != null && !c.WeddingAttended.Contains(me.Id)) r["wedding"] = Wedding(w, c);
		else {
			var fw = w.Couples.Values.FirstOrDefault(k => !k.Ended && k.Husband != me.Id && k.Wife != me.Id
				&& (me.Friends.Contains(k.Husband) || me.Friends.Contains(k.Wife)) && (w.Now - k.Married).TotalDays < 7 && !k.Bless.ContainsKey(me.Id));
			if (fw != null) r["wedding"] = Wedding(w, fw);
		}
		var adv = Advice(w, me);
		if (adv != null) r["advice"] = adv;
		if (me.DivorceToConfirm >= 0)
			r["divorce"] = new Dictionary<string, object> { ["couple_idx"] = me.DivorceToConfirm, ["compensation"] = me.DivorceCompensation, ["ex_spouce_name"] = me.ExSpouseName };
		if (me.PresentSent.Count > 0) r["present"] = Ctx.Dt(me.PresentSent.Values.Max());
		var sent = w.Proposals.LastOrDefault(p => p.From == me.Id && !p.Closed);
		if (sent != null) r["send_proposal"] = new Dictionary<string, object> { ["status"] = sent.Status, ["expiry_dttm"] = Ctx.Dt(sent.Expiry) };
		return r;
	}

	static Dictionary<string, object> Wedding(World w, Couple c) => new() {
		["couple_idx"] = c.Idx, ["name_0"] = w.ById(c.Husband)?.Name ?? string.Empty, ["name_1"] = w.ById(c.Wife)?.Name ?? string.Empty,
	};

	static Dictionary<string, object> Advice(World w, Player me)
	{
		if (w.CoupleOf(me) != null) return null;
		var p = me.Friends.Select(w.ById).FirstOrDefault(f => f != null && f.Sex != me.Sex && w.CoupleOf(f) == null
			&& me.FriendshipWith(f.Id) >= PROPOSE_FRIENDSHIP && !me.AdviceChecked.Contains(f.Id));
		return p == null ? null : new() { ["user_id"] = p.Id, ["name"] = p.Name };
	}

	/// <summary>friend.search {code | sex, married, level, klevel, total_assets, divorce, name; p}.</summary>
	static Dictionary<string, object> Search(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		IEnumerable<Player> q = w.Registered.Where(p => p.Id != me.Id && !p.Black.Contains(me.Id));
		if (x.Has("code")) q = q.Where(p => p.Id == x.Int("code", -1));
		else {
			if (x.Has("sex")) q = q.Where(p => p.Sex == x.Int("sex"));
			if (x.Has("married")) q = q.Where(p => (w.CoupleOf(p) != null) == (x.Int("married") == 1));
			if (x.Has("level")) q = q.Where(p => p.Level >= x.Int("level"));
			if (x.Has("klevel")) q = q.Where(p => p.KLevel >= x.Int("klevel"));
			if (x.Has("total_assets")) q = q.Where(p => p.TotalAssets >= x.Int("total_assets"));
			if (x.Has("divorce")) q = q.Where(p => p.DivorceNum <= x.Int("divorce"));
			if (x.Has("name")) q = q.Where(p => p.Name.Contains(x.Str("name")));
		}
		var list = q.OrderByDescending(p => p.LastLogin).ToList();
		if (list.Count == 0) return Ctx.R(1);
		var pg = x.Page(list);
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["result"] = View.Summaries(w, me, pg.Items);
		r["status"] = Status(w, me);
		r["total_assets"] = me.TotalAssets;
		return r;
	}

	static Dictionary<string, object> Request(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var t = x.Target("tuid");
		if (t == null || t == me) return Ctx.R(Codes.FREQ_SELF);
		if (t.Black.Contains(me.Id)) return Ctx.R(Codes.FREQ_BLACK);
		if (me.Friends.Contains(t.Id)) return Ctx.R(Codes.FREQ_FRIEND);
		if (w.FriendRequests.Any(r => r.From == me.Id && r.To == t.Id)) return Ctx.R(Codes.FREQ_SENT);
		if (w.FriendRequests.Any(r => r.From == t.Id && r.To == me.Id)) return Ctx.R(Codes.FREQ_RECEIVED);
		if (Full(me)) return Ctx.R(Codes.FREQ_MY_FULL);
		if (Full(t)) return Ctx.R(Codes.FREQ_HIS_FULL);
		w.FriendRequests.Add((me.Id, t.Id, w.Now));
		return Ctx.R(Codes.OK, "status", Status(w, me));
	}

	static Dictionary<string, object> CancelRequest(Ctx x)
	{
		var w = x.W;
		var t = x.Target("tuid");
		if (t != null && x.Me.Friends.Contains(t.Id)) return Ctx.R(Codes.FRIEND_IS);
		if (t == null || w.FriendRequests.RemoveAll(r => r.From == x.Me.Id && r.To == t.Id) == 0) return Ctx.R(Codes.FRIEND_REQUEST_NOT);
		return Ctx.R(Codes.OK, "status", Status(w, x.Me));
	}

	/// <summary>friend.request_list {type, p}: type 0 = requests I received, 1 = requests I sent.</summary>
	static Dictionary<string, object> RequestList(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var ids = x.Int("type") == 1
			? w.FriendRequests.Where(r => r.From == me.Id).Select(r => r.To)
			: w.FriendRequests.Where(r => r.To == me.Id).Select(r => r.From);
		var pg = x.Page(ids.Select(w.ById).Where(p => p != null).ToList());
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["status"] = Status(w, me);
		r["request_users"] = View.Summaries(w, me, pg.Items);
		return r;
	}

	/// <summary>friend.reply_request {tuid, reply}: 1 accepts, 0 declines.</summary>
	static Dictionary<string, object> ReplyRequest(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var t = x.Target("tuid");
		if (t != null && me.Friends.Contains(t.Id)) return Ctx.R(Codes.FREPLY_FRIEND);
		if (t == null || !w.FriendRequests.Any(r => r.From == t.Id && r.To == me.Id)) return Ctx.R(Codes.FREPLY_NO_REQUEST);
		if (x.Int("reply") == 1) {
			if (Full(me)) return Ctx.R(Codes.FREPLY_MY_FULL);
			if (Full(t)) return Ctx.R(Codes.FREPLY_HIS_FULL);
			w.MakeFriends(me, t);
		} else w.FriendRequests.RemoveAll(r => r.From == t.Id && r.To == me.Id);
		return Ctx.R(Codes.OK, "status", Status(w, me));
	}

	static Dictionary<string, object> Leave(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var t = x.Target("tuid");
		if (t == null || !me.Friends.Contains(t.Id)) return Ctx.R(Codes.LEAVE_NOT_FRIEND);
		var c = w.CoupleOf(me);
		if (c != null && c.Other(me.Id) == t.Id) return Ctx.R(Codes.LEAVE_SPOUSE);
		me.Friends.Remove(t.Id);
		t.Friends.Remove(me.Id);
		w.Proposals.RemoveAll(p => (p.From == me.Id && p.To == t.Id) || (p.From == t.Id && p.To == me.Id));
		return Ctx.R(Codes.OK, "status", Status(w, me));
	}

	static Dictionary<string, object> UpgradeSpace(Ctx x)
	{
		var me = x.Me;
		if (me.FriendSpaceGrade >= SPACE_MAX_GRADE) return Ctx.R(Codes.SPACE_MAX);
		if (me.Gold < SPACE_PRICE) return Ctx.R(Codes.SPACE_NO_GOLD);
		me.Gold -= SPACE_PRICE;
		me.FriendSpaceGrade++;
		var r = Ctx.R(Codes.OK, "status", Status(x.W, me));
		r["user"] = View.User(x.W, me);
		r["add_num"] = 5;
		return r;
	}

	/// <summary>friend.propose {tuid}: a proposal waits a day for the answer.</summary>
	static Dictionary<string, object> Propose(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var me = x.Me;
		var t = x.Target("tuid");
		if (w.CoupleOf(me) != null) return Ctx.R(Codes.PROP_MARRIED);
		if (t == null || !me.Friends.Contains(t.Id)) return Ctx.R(Codes.PROP_NOT_FRIEND);
		if (me.KLevel < PROPOSE_KLEVEL) return Ctx.R(Codes.PROP_KLEVEL);
		if (me.Sex == t.Sex) return Ctx.R(Codes.PROP_SAME_SEX);
		if (w.CoupleOf(t) != null) return Ctx.R(Codes.PROP_HIS_MARRIED);
		if (t.Black.Contains(me.Id)) return Ctx.R(Codes.PROP_BLACK);
		if (w.Proposals.Any(p => p.From == me.Id && p.Status == 1)) return Ctx.R(Codes.PROP_SENT);
		if (w.Proposals.Any(p => p.From == t.Id && p.To == me.Id && p.Status == 1)) return Ctx.R(Codes.PROP_RECEIVED);
		if (me.FriendshipWith(t.Id) < PROPOSE_FRIENDSHIP) return Ctx.R(Codes.PROP_FRIENDSHIP);
		if (w.Proposals.Any(p => p.From == t.Id && !p.Closed && p.Status != 1)) return Ctx.R(Codes.PROP_UNCONFIRMED);
		w.Proposals.Add(new Proposal { From = me.Id, To = t.Id, Expiry = w.Now.AddDays(PROPOSE_DAYS) });
		var r = Ctx.Ok();
		r["auto"] = false;
		r["user"] = View.Summary(w, me, t);
		r["items"] = new List<object>();
		return r;
	}

	static Dictionary<string, object> CancelProposal(Ctx x)
	{
		var w = x.W;
		var t = x.Target("tuid");
		var c = w.CoupleOf(x.Me);
		if (c != null && t != null && c.Other(x.Me.Id) == t.Id) return Ctx.R(Codes.CPROP_MARRIED);
		var p = t == null ? null : w.Proposals.LastOrDefault(q => q.From == x.Me.Id && q.To == t.Id && !q.Closed);
		if (p == null) return Ctx.R(Codes.CPROP_NONE);
		if (p.Status != 1) return Ctx.R(Codes.CPROP_REFUSED);
		w.Proposals.Remove(p);
		return Ctx.Ok();
	}

	/// <summary>The rings both get at the wedding (setItemInfo).</summary>
	static List<object> WeddingItems(Player p) => new() {
		View.ItemInfo(Master.KIND_OBJECT, 6, 1), View.ItemInfo(Master.KIND_CROP, 5, 5), View.ItemInfo(Master.KIND_MONEY, 0, 1000),
	};

	static void GiveWeddingItems(World w, Player p)
	{
		p.Objects[6] = p.Objects.GetValueOrDefault(6) + 1;
		p.CropRow(5)[0] += 5;
		p.Money += 1000;
	}

	/// <summary>friend.reply_proposal {tuid, reply}: 1 accepts (they marry), 0 refuses.</summary>
	static Dictionary<string, object> ReplyProposal(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var me = x.Me;
		var t = x.Target("tuid");
		var p = t == null ? null : w.Proposals.LastOrDefault(q => q.From == t.Id && q.To == me.Id && q.Status == 1);
		if (p == null) return Ctx.R(Codes.RPROP_NONE);
		if (w.CoupleOf(me) != null) return Ctx.R(Codes.PROP_MARRIED);
		if (me.Sex == t.Sex) return Ctx.R(Codes.PROP_SAME_SEX);
		if (!me.Friends.Contains(t.Id)) return Ctx.R(Codes.PROP_NOT_FRIEND);
		if (w.CoupleOf(t) != null) return Ctx.R(Codes.PROP_HIS_MARRIED);
		var r = Ctx.Ok();
		if (x.Int("reply") == 1) {
			w.Proposals.Remove(p);
			w.Proposals.RemoveAll(q => q.Status == 1 && (q.From == me.Id || q.To == me.Id || q.From == t.Id || q.To == t.Id));
			var c = w.Marry(t, me);
			c.WeddingAttended.Add(me.Id);
			GiveWeddingItems(w, me);
			GiveWeddingItems(w, t);
			r["items"] = WeddingItems(me);
			r["partner"] = View.Summary(w, me, t);
			r["kexp"] = 20;
			var lv = w.AddKExp(me, 20);
			if (lv != null) r["klevelup"] = lv;
			r["couple"] = View.Couple(w, c);
		} else {
			p.Status = 3;
		}
		return r;
	}

	static Dictionary<string, object> ProposalList(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var me = x.Me;
		var recv = w.Proposals.Where(p => p.To == me.Id && p.Status == 1).Select(p => w.ById(p.From)).Where(p => p != null).ToList();
		var pg = x.Page(recv);
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		var sent = w.Proposals.LastOrDefault(p => p.From == me.Id && !p.Closed);
		if (sent != null) r["send"] = View.Summary(w, me, w.ById(sent.To));
		r["recv"] = View.Summaries(w, me, pg.Items);
		r["status"] = Status(w, me);
		return r;
	}

	static Dictionary<string, object> CloseProposal(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var t = x.Target("tuid");
		var p = t == null ? null : w.Proposals.LastOrDefault(q => q.From == x.Me.Id && q.To == t.Id && !q.Closed);
		if (p == null) return Ctx.R(Codes.CLOSE_NOT_PROPOSED);
		if (p.Status == 1) return Ctx.R(Codes.CLOSE_NOT_ANSWERED);
		p.Closed = true;
		w.Proposals.Remove(p);
		return Ctx.Ok();
	}

	/// <summary>friend.attend_wedding {couple[, bless]}: my own wedding (items, the pair, klevelup) or a
	/// friend's, blessed (friendship and konkatsu exp).</summary>
	static Dictionary<string, object> AttendWedding(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		if (!w.Couples.TryGetValue(x.Int("couple", -1), out var c) || c.Ended) return Ctx.R(Codes.WED_NONE);
		var r = Ctx.Ok();
		if (c.Husband == me.Id || c.Wife == me.Id) {
			c.WeddingAttended.Add(me.Id);
			r["items"] = WeddingItems(me);
			r["users"] = View.Summaries(w, me, new[] { w.ById(c.Other(me.Id)) });
			var lv = w.AddKExp(me, 20);
			if (lv != null) r["klevelup"] = lv;
			return r;
		}
		var h = w.ById(c.Husband);
		var wi = w.ById(c.Wife);
		if (!me.Friends.Contains(c.Husband) && !me.Friends.Contains(c.Wife)) return Ctx.R(Codes.WED_NOT_FRIEND);
		if (c.Bless.ContainsKey(me.Id)) return Ctx.R(Codes.WED_NONE);
		int bless = x.Int("bless");
		c.Bless[me.Id] = bless;
		c.History.Add((me.Id, me.Name + "さんが結婚を祝福しました", w.Now));
		if (bless == 1) { w.AddFriendship(me, h, 5); w.AddFriendship(me, wi, 5); }
		r["kexp"] = 5;
		var klv = w.AddKExp(me, 5);
		if (klv != null) r["klevelup"] = klv;
		r["friendship"] = bless == 1 ? 5 : 0;
		return r;
	}

	static Dictionary<string, object> CheckAdvice(Ctx x)
	{
		var t = x.Target("tuid");
		if (t == null || !x.Me.Friends.Contains(t.Id)) return Ctx.R(Codes.ADVICE_NOT_FRIEND);
		x.Me.AdviceChecked.Add(t.Id);
		var r = Ctx.Ok();
		var next = Advice(x.W, x.Me);
		if (next != null) r["advice"] = next;
		return r;
	}

	// ---- the couple ----

	/// <summary>couple.chat: {} (living room), {log:1[, first]} (read older than `first`), {message},
	/// {good: idx}, {delete: idx}.</summary>
	static Dictionary<string, object> Chat(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var me = x.Me;
		var c = w.CoupleOf(me);
		if (c == null) return Ctx.R(Codes.COUPLE_NONE);
		c.Stay[me.Id] = w.Now;
		var r = Ctx.Ok();
		if (x.Has("good")) {
			var log = c.Chat.FirstOrDefault(l => l.Idx == x.Int("good"));
			if (log == null) return Ctx.R(w.Couples.Values.Any(k => k.Chat.Any(l => l.Idx == x.Int("good"))) ? Codes.CHAT_OTHER_COUPLE : Codes.CHAT_NO_LOG);
			if (log.Deleted) return Ctx.R(Codes.CHAT_DELETED);
			if (log.UserId == me.Id) return Ctx.R(Codes.CHAT_OWN);
			if (!log.Goods.Add(me.Id)) return Ctx.R(Codes.CHAT_ALREADY_GOOD);
			return BoardApi.Rewards(w, me, 2, 1, w.ById(log.UserId));
		}
		if (x.Has("delete")) {
			var log = c.Chat.FirstOrDefault(l => l.Idx == x.Int("delete"));
			if (log == null) return Ctx.R(Codes.CHAT_NO_LOG);
			if (log.Deleted) return Ctx.R(Codes.CHAT_ALREADY_DELETED);
			if (log.UserId != me.Id) return Ctx.R(Codes.CHAT_CANNOT_DELETE);
			log.Deleted = true;
			return r;
		}
		if (x.Form.ContainsKey("message")) {
			string text = x.Str("message");
			int err = UserApi.TextError(text, CHAT_MAX);
			if (err != 0) return Ctx.R(Codes.CHAT_TEXT, "text_error", err);
			c.Chat.Add(new ChatLog { Idx = w.NewChatIdx(), UserId = me.Id, Text = text.Trim(), Created = w.Now });
			r["kexp"] = 1;
			var lv = w.AddKExp(me, 1);
			if (lv != null) r["klevelup"] = lv;
		}
		var pair = new[] { w.ById(c.Husband), w.ById(c.Wife) };
		r["users"] = pair.Where(p => p != null).Select(p => (object)new Dictionary<string, object> {
			["user_id"] = p.Id, ["sex"] = p.Sex, ["name"] = p.Name, ["stay_dttm"] = Ctx.Dt(c.Stay.TryGetValue(p.Id, out var s) ? s : p.LastLogin),
			["avatar"] = View.Avatar(p) }).ToList();
		r["present_dttm"] = Ctx.Dt(me.PresentSent.TryGetValue(c.Other(me.Id), out var pd) ? pd : new DateTime(1970, 1, 1));
		var logs = c.Chat.OrderByDescending(l => l.Idx).ToList();
		if (x.Has("first")) logs = logs.Where(l => l.Idx < x.Int("first")).ToList();
		r["more"] = logs.Count > 20;
		r["log"] = logs.Take(20).Select(l => (object)new Dictionary<string, object> {
			["idx"] = l.Idx, ["user_id"] = l.UserId, ["status"] = l.Deleted ? BoardApi.ST_AUTHOR : BoardApi.ST_NONE,
			["good"] = l.UserId == me.Id ? l.Goods.Count : l.Goods.Contains(me.Id) ? 1 : 0, ["text"] = l.Text, ["create_dttm"] = Ctx.Dt(l.Created),
		}).ToList();
		return r;
	}

	static Dictionary<string, object> History(Ctx x)
	{
		var w = x.W;
		var c = w.CoupleOf(x.Me);
		if (c == null) return Ctx.R(Codes.COUPLE_NONE);
		var pg = x.Page(Enumerable.Reverse(c.History).ToList());
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["history"] = pg.Items.Select(h => (object)new Dictionary<string, object> { ["user_id"] = h.UserId, ["text"] = h.Text, ["dttm"] = Ctx.Dt(h.Dttm) }).ToList();
		return r;
	}

	static Dictionary<string, object> ApplyDivorce(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var me = x.Me;
		var c = w.CoupleOf(me);
		if (c == null) return Ctx.R(Codes.COUPLE_NONE);
		if (c.DivorceBy == me.Id) return Ctx.R(Codes.DIV_ALREADY_APPLIED);
		if (c.DivorceBy >= 0) return Ctx.R(Codes.DIV_ALREADY_RECEIVED);
		c.DivorceBy = me.Id;
		c.DivorceDttm = w.Now.AddDays(DIVORCE_DAYS);
		c.History.Add((me.Id, me.Name + "さんが離婚を申請しました", w.Now));
		var r = Ctx.R(Codes.OK, "divorce_dttm", Ctx.Dt(c.DivorceDttm));
		r["user_param"] = View.UserParam(w, me);
		return r;
	}

	static Dictionary<string, object> CancelDivorce(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var c = w.CoupleOf(x.Me);
		if (c == null) return Ctx.R(Codes.COUPLE_NONE);
		if (c.DivorceBy != x.Me.Id) return Ctx.R(Codes.DIV_NOT_APPLIED);
		c.DivorceBy = -1;
		c.History.Add((x.Me.Id, x.Me.Name + "さんが離婚申請を取り消しました", w.Now));
		return Ctx.Ok();
	}

	static Dictionary<string, object> AcceptDivorce(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var me = x.Me;
		var c = w.CoupleOf(me);
		if (c == null) return Ctx.R(Codes.COUPLE_NONE);
		if (c.DivorceBy < 0 || c.DivorceBy == me.Id) return Ctx.R(Codes.DIV_NOT_APPLIED);
		w.Divorce(c);
		return Ctx.Ok();
	}

	/// <summary>couple.confirm_divorce {couple}: acknowledges a divorce that took effect (compensation paid).</summary>
	static Dictionary<string, object> ConfirmDivorce(Ctx x)
	{
		var w = x.W;
		Tick(w);
		var me = x.Me;
		int idx = x.Int("couple", -1);
		if (!w.Couples.TryGetValue(idx, out var c) || !c.Ended || (c.Husband != me.Id && c.Wife != me.Id)) return Ctx.R(Codes.DIVCONF_NONE);
		if (me.DivorceToConfirm != idx) return Ctx.R(Codes.DIVCONF_DONE);
		me.DivorceToConfirm = -1;
		me.Money += me.DivorceCompensation;
		var r = Ctx.Ok();
		var lv = w.AddExp(me, 0);
		if (lv != null) r["levelup"] = lv;
		return r;
	}

	// ---- presents ----

	/// <summary>present.send {tuid, kind, id}: one of an item to a friend (or the spouse), once per 30 minutes per friend.</summary>
	static Dictionary<string, object> PresentSend(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var t = x.Target("tuid", "ouid");
		if (t == null || t == me || !me.Friends.Contains(t.Id)) return Ctx.R(Codes.PRESENT_NOT_FRIEND);
		if (me.PresentSent.TryGetValue(t.Id, out var last) && (w.Now - last).TotalSeconds < World.PRESENT_INTERVAL) return Ctx.R(Codes.PRESENT_INTERVAL);
		int kind = x.Int("kind"), id = x.Int("id");
		int friendship = 5;
		string name;
		switch (kind) {
			case Master.KIND_CROP: case Master.KIND_CROP_B: case Master.KIND_CROP_A: case Master.KIND_CROP_S: {
				var c = Master.Crop(id);
				if (c == null || c.Ungivable == 1) return Ctx.R(Codes.PRESENT_UNGIVABLE);
				int slot = kind == Master.KIND_CROP ? 0 : kind - Master.KIND_CROP_B + 1;
				if (me.CropRow(id)[slot] < 1) return Ctx.R(Codes.PRESENT_NOT_OWNED);
				me.CropRow(id)[slot]--;
				friendship = (int)(c.Friendship * Master.CropRate[slot]);
				name = c.Name;
				break;
			}
			case Master.KIND_OBJECT: {
				var o = Master.Object(id);
				if (o == null || o.Ungivable == 1) return Ctx.R(Codes.PRESENT_UNGIVABLE);
				if (me.Objects.GetValueOrDefault(id) < 1) return Ctx.R(Codes.PRESENT_NOT_OWNED);
				me.Objects[id]--;
				name = o.Name;
				break;
			}
			case Master.KIND_AVATAR: {
				var a = Master.Avatar(id);
				if (a == null || a.Ungivable == 1) return Ctx.R(Codes.PRESENT_UNGIVABLE);
				if (me.Avatars.GetValueOrDefault(id) - (me.Wear.Contains(id) ? 1 : 0) < 1) return Ctx.R(Codes.PRESENT_NOT_OWNED);
				me.Avatars[id]--;
				name = a.Name;
				break;
			}
			case Master.KIND_ITEM: {
				var it = Master.Item(id);
				if (it == null || it.Ungivable == 1) return Ctx.R(Codes.PRESENT_UNGIVABLE);
				if (me.Items.GetValueOrDefault(id) < 1) return Ctx.R(Codes.PRESENT_NOT_OWNED);
				me.Items[id]--;
				name = it.Name;
				break;
			}
			default: return Ctx.R(Codes.PRESENT_UNGIVABLE);
		}
		me.PresentSent[t.Id] = w.Now;
		t.Gifts.Add(new Gift { Idx = w.NewGiftIdx(), Sender = me.Id, Kind = kind, ItemId = id, Num = 1, Text = me.Name + "さんから" + name + "のプレゼント", Expiry = w.Now.AddDays(30) });
		var cp = w.CoupleOf(me);
		if (cp != null && cp.Other(me.Id) == t.Id) cp.History.Add((me.Id, me.Name + "さんが" + name + "をプレゼントしました", w.Now));
		return BoardApi.Rewards(w, me, 3, friendship, t);
	}

	static Dictionary<string, object> PresentList(Ctx x)
	{
		var gifts = x.Me.Gifts.OrderByDescending(g => g.Idx).ToList();
		var pg = x.Page(gifts, 20);
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["list"] = pg.Items.Select(g => (object)View.Gift(g)).ToList();
		return r;
	}

	static Dictionary<string, object> SavedList(Ctx x)
	{
		var saved = x.Me.Saved.OrderByDescending(g => g.Idx).ToList();
		var pg = x.Page(saved, 20);
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["list"] = pg.Items.Select(g => (object)View.Gift(g)).ToList();
		return r;
	}

	/// <summary>Moves one gift into the warehouse; false when its warehouse has no room (a new stack in a full one).</summary>
	public static bool Take(Player me, int kind, int id, int num)
	{
		switch (kind) {
			case Master.KIND_CROP: case Master.KIND_CROP_B: case Master.KIND_CROP_A: case Master.KIND_CROP_S: {
				int slot = kind == Master.KIND_CROP ? 0 : kind - Master.KIND_CROP_B + 1;
				var row = me.CropRow(id);
				if (row[slot] == 0 && me.CropStacks() >= me.CropCap) return false;
				row[slot] += num;
				return true;
			}
			case Master.KIND_OBJECT:
				if (me.Objects.GetValueOrDefault(id) == 0 && me.ObjectStacks() >= me.ObjectCap) return false;
				me.Objects[id] = me.Objects.GetValueOrDefault(id) + num;
				return true;
			case Master.KIND_AVATAR:
				if (me.Avatars.GetValueOrDefault(id) == 0 && me.AvatarStacks() >= me.AvatarCap) return false;
				me.Avatars[id] = me.Avatars.GetValueOrDefault(id) + num;
				return true;
			case Master.KIND_ITEM:
				if (me.Items.GetValueOrDefault(id) == 0 && me.ItemStacks() >= me.ItemCap) return false;
				me.Items[id] = me.Items.GetValueOrDefault(id) + num;
				return true;
			case Master.KIND_MONEY: me.Money += num; return true;
			case Master.KIND_GOLD: case Master.KIND_PAID_GOLD: me.Gold += num; return true;
			case Master.KIND_GOLD_CHIP: me.GoldChip += num; return true;
			case Master.KIND_TICKET: me.Tickets += num; return true;
			default: return true;
		}
	}

	/// <summary>present.receive / saved_item.receive {idx:"i,j,...", p}: the gifts that fit go to the
	/// warehouse; `over` tells that some did not.</summary>
	static Dictionary<string, object> Receive(Ctx x, List<Gift> box, int perPage)
	{
		var me = x.Me;
		var want = x.Ints("idx").ToHashSet();
		int got = 0;
		bool over = false;
		foreach (var g in box.Where(g => want.Contains(g.Idx)).ToList()) {
			if (Take(me, g.Kind, g.ItemId, g.Num)) { box.Remove(g); got++; }
			else over = true;
		}
		var pg = x.Page(box.OrderByDescending(g => g.Idx).ToList(), perPage);
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["list"] = pg.Items.Select(g => (object)View.Gift(g)).ToList();
		r["over"] = over;
		r["receive_cnt"] = got;
		r["user"] = View.User(x.W, me);
		return r;
	}
}
