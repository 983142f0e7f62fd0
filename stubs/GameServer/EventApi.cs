// Stand-in for the game's server: rankings and the avatar contest, notices, quests and serial campaigns.
namespace GameServer;

public static class EventApi
{
	public const int RANK_HARVEST = 1;      // regular ranking: farm exp from harvests, per user
	public const int RANK_AVACON = 2;       // special ranking: the avatar contest (votes)
	public const int RANK_COUPLE = 3;       // special ranking: couple level, finished (results counted)
	public const int VOTES_PER_DAY = 3;
	public const int BEGINNER_LEVEL = 3;    // PLAYER_BEGINNER_LEVEL sent in data.get_const

	public static void Register(Dictionary<string, Func<Ctx, Dictionary<string, object>>> a)
	{
		a["ranking.list"] = RankingList;
		a["ranking.ranking"] = Ranking;
		a["ranking.rule"] = Rule;
		a["ranking.reward"] = Reward;
		a["ranking.result"] = Result;
		a["ranking.result_list"] = ResultList;
		a["avacon.get_entrant"] = Entrants;
		a["avacon.entry"] = Entry;
		a["avacon.vote"] = Vote;
		a["notice.list"] = NoticeList;
		a["notice.text"] = NoticeText;
		a["notice.receive"] = NoticeReceive;
		a["quest.list"] = QuestList;
		a["quest.start"] = QuestStart;
		a["quest.report"] = QuestReport;
		a["quest.finish"] = QuestFinish;
		a["serial.list"] = SerialList;
		a["serial.input"] = SerialInput;
	}

	// ---- rankings ----

	static DateTime WeekStart(World w) => w.Now.Date.AddDays(-(((int)w.Now.DayOfWeek + 6) % 7));

	static int RankingId(Ctx x) => x.Has("sid") ? x.Int("sid") : x.Int("rid", x.Int("id", -1));

	static Dictionary<string, object> RankingList(Ctx x)
	{
		var w = x.W;
		var ws = WeekStart(w);
		var r = Ctx.Ok();
		r["regular"] = new List<object> { new Dictionary<string, object> {
			["id"] = RANK_HARVEST, ["name"] = "収穫ランキング", ["image_path"] = "ranking/ranking_1.png", ["interval"] = 0,
			["st_dttm"] = Ctx.Dt(ws), ["ed_dttm"] = Ctx.Dt(ws.AddDays(7).AddSeconds(-1)) } };
		r["special"] = new List<object> {
			new Dictionary<string, object> { ["id"] = RANK_AVACON, ["name"] = "アバターコンテスト", ["image_path"] = "ranking/ranking_2.png", ["status"] = 1,
				["st_dttm"] = Ctx.Dt(w.AvaconStart), ["ed_dttm"] = Ctx.Dt(w.AvaconStart.AddDays(14)), ["result_dttm"] = Ctx.Dt(w.AvaconStart.AddDays(15)) },
			new Dictionary<string, object> { ["id"] = RANK_COUPLE, ["name"] = "カップルランキング", ["image_path"] = "ranking/ranking_3.png", ["status"] = 2,
				["st_dttm"] = Ctx.Dt(ws.AddDays(-14)), ["ed_dttm"] = Ctx.Dt(CoupleEnd(w)), ["result_dttm"] = Ctx.Dt(ws.AddDays(7)) },
		};
		return r;
	}

	static List<(Player P, int Score)> UserScores(World w, int id) => id == RANK_AVACON
		? w.Avacon.Select(e => (w.ById(e.UserId), e.Score)).Where(t => t.Item1 != null).OrderByDescending(t => t.Score).ToList()
		: w.Registered.Select(p => (p, p.Farm.FarmExp + p.Level * 10)).OrderByDescending(t => t.Item2).ToList();

	/// <summary>The end of the couples' ranking (ended last week): only couples married by then count in it.</summary>
	static DateTime CoupleEnd(World w) => WeekStart(w).AddDays(-7);

	static List<(Couple C, int Score)> CoupleScores(World w) =>
		w.Couples.Values.Where(c => !c.Ended && c.Married <= CoupleEnd(w)).Select(c => (c, c.Level * 100 + c.Exp)).OrderByDescending(t => t.Item2).ToList();

	/// <summary>The ranking's head (setRankingSpecialData); kind is RankingInfoKind: 0 the avatar contest, 1 none.</summary>
	static Dictionary<string, object> RankingHead(World w, int id)
	{
		var ws = WeekStart(w);
		return id switch {
			RANK_HARVEST => new() { ["name"] = "収穫ランキング", ["unit"] = 0, ["status"] = 1, ["prev_status"] = 2, ["interval"] = 0, ["kind"] = 1,
				["st_dttm"] = Ctx.Dt(ws), ["ed_dttm"] = Ctx.Dt(ws.AddDays(7).AddSeconds(-1)) },
			RANK_AVACON => new() { ["name"] = "アバターコンテスト", ["unit"] = 0, ["status"] = 1, ["prev_status"] = 0, ["interval"] = 0, ["kind"] = 0,
				["st_dttm"] = Ctx.Dt(w.AvaconStart), ["ed_dttm"] = Ctx.Dt(w.AvaconStart.AddDays(14)) },
			RANK_COUPLE => new() { ["name"] = "カップルランキング", ["unit"] = 1, ["status"] = 2, ["prev_status"] = 0, ["interval"] = 0, ["kind"] = 1,
				["st_dttm"] = Ctx.Dt(ws.AddDays(-14)), ["ed_dttm"] = Ctx.Dt(CoupleEnd(w)) },
			_ => null,
		};
	}

	/// <summary>ranking.ranking {rid, sid, disp}: disp is RankingRank's tab, 0 Circle (the caller's circle: none
	/// can be joined here, error 2 not taking part), 1 High (the top), 2 Own (around the caller).</summary>
	static Dictionary<string, object> Ranking(Ctx x)
	{
		var w = x.W;
		int id = RankingId(x);
		var head = RankingHead(w, id);
		if (head == null) return Ctx.R(Codes.RANK_NONE);
		var r = Ctx.Ok();
		r["ranking"] = head;
		var users = new List<Player>();
		int disp = x.Int("disp");
		if (id == RANK_COUPLE) {
			var list = CoupleScores(w);
			var page = Shown(list, list.FindIndex(t => t.C.Husband == x.Me.Id || t.C.Wife == x.Me.Id), disp, out int from);
			r["result"] = page.Select((t, i) => (object)new Dictionary<string, object> {
				["rank"] = from + i + 1, ["score"] = t.Score, ["name_0"] = w.ById(t.C.Husband)?.Name ?? "", ["name_1"] = w.ById(t.C.Wife)?.Name ?? "",
				["user_id_0"] = t.C.Husband, ["user_id_1"] = t.C.Wife }).ToList();
			foreach (var t in page) { users.Add(w.ById(t.C.Husband)); users.Add(w.ById(t.C.Wife)); }
		} else {
			var list = UserScores(w, id);
			var page = Shown(list, list.FindIndex(t => t.P == x.Me), disp, out int from);
			r["result"] = page.Select((t, i) => (object)new Dictionary<string, object> {
				["rank"] = from + i + 1, ["score"] = t.Score, ["name"] = t.P.Name, ["user_id"] = t.P.Id }).ToList();
			users.AddRange(page.Select(t => t.P));
		}
		r["error"] = disp == 0 ? 2 : 0;
		r["reward"] = true;
		r["users"] = View.Summaries(w, x.Me, users.Distinct());
		return r;
	}

	/// <summary>The rows a tab shows from a ranked list: none on the circle tab (0), the top (1), or from five
	/// above the caller's place `mine` (2); `from` is the first row's index.</summary>
	static List<T> Shown<T>(List<T> list, int mine, int disp, out int from)
	{
		from = disp == 2 && mine >= 0 ? Math.Max(0, mine - 5) : 0;
		return list.Skip(from).Take(disp == 0 ? 0 : 20).ToList();
	}

	static Dictionary<string, object> Rule(Ctx x)
	{
		var head = RankingHead(x.W, RankingId(x));
		if (head == null) return Ctx.R(Codes.RANK_NONE);
		var r = Ctx.R(Codes.OK, "name", head["name"]);
		r["text"] = head["name"] + "：期間中のスコアで順位が決まります。上位の方には報酬があります。";
		return r;
	}

	static List<(int Rank, (int Kind, int Id, int Num)[] Items)> Rewards(int id) => new() {
		(1, new[] { (Master.KIND_GOLD, 0, 30), (Master.KIND_ITEM, 7, 1) }),
		(3, new[] { (Master.KIND_GOLD, 0, 10) }),
		(10, new[] { (Master.KIND_MONEY, 0, 1000) }),
		(100, new[] { (Master.KIND_ITEM, 1, 1) }),
	};

	static Dictionary<string, object> Reward(Ctx x)
	{
		int id = RankingId(x);
		var head = RankingHead(x.W, id);
		if (head == null) return Ctx.R(Codes.RANK_NONE);
		var r = Ctx.R(Codes.OK, "ranking_name", head["name"]);
		r["reward_list"] = Rewards(id).Select(q => (object)new Dictionary<string, object> {
			["rank"] = q.Rank, ["items"] = q.Items.Select(i => (object)View.ItemInfo(i.Kind, i.Id, i.Num)).ToList() }).ToList();
		return r;
	}

	/// <summary>ranking.result {rid, sid}: my result of a finished ranking (a regular one: its last
	/// period, prev_status, among the players registered before this week); the reward goes to the gift box once.</summary>
	static Dictionary<string, object> Result(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		int id = RankingId(x);
		var head = RankingHead(w, id);
		if (head == null) return Ctx.R(Codes.RANK_NONE);
		bool regular = id == RANK_HARVEST;
		if ((int)head[regular ? "prev_status" : "status"] != 2) return Ctx.R(Codes.RANK_NOT_COUNTED);
		var ws = WeekStart(w);
		var list = regular ? UserScores(w, id).Where(t => t.P.Created < ws).Select(t => (A: t.P.Id, B: t.P.Id, t.Score)).ToList()
			: CoupleScores(w).Select(t => (A: t.C.Husband, B: t.C.Wife, t.Score)).ToList();
		int rank = list.FindIndex(t => t.A == me.Id || t.B == me.Id) + 1;
		int score = rank > 0 ? list[rank - 1].Score : 0;
		var r = Ctx.Ok();
		if (rank == 0) rank = -1;          // RankingResult.setExplain: -1 took no part
		r["top_score"] = list.Count > 0 ? list[0].Score : 0;
		r["ranking"] = new Dictionary<string, object> { ["name"] = head["name"], ["st_dttm"] = regular ? Ctx.Dt(ws.AddDays(-7)) : head["st_dttm"],
			["ed_dttm"] = regular ? Ctx.Dt(ws.AddSeconds(-1)) : head["ed_dttm"] };
		r["result"] = new Dictionary<string, object> { ["rank"] = rank, ["score"] = score };
		var reward = rank > 0 ? Rewards(id).FirstOrDefault(q => rank <= q.Rank) : default;
		bool first = rank > 0 && reward.Items != null && me.NoticesReceived.Add(-1000 - id);
		if (first) foreach (var i in reward.Items) me.Gifts.Add(new Gift { Idx = w.NewGiftIdx(), Kind = i.Kind, ItemId = i.Id, Num = i.Num, Text = head["name"] + "の報酬", Expiry = w.Now.AddDays(30) });
		r["receive"] = first ? 1 : rank > 0 && reward.Items != null ? 2 : 0;	// 2 taken already
		r["reward"] = reward.Items == null ? new List<object>() : reward.Items.Select(i => (object)View.ItemInfo(i.Kind, i.Id, i.Num)).ToList();
		r["reward_number"] = reward.Rank;
		return r;
	}

	/// <summary>ranking.result_list {ouid}: a user's ranking history (profile).</summary>
	static Dictionary<string, object> ResultList(Ctx x)
	{
		var w = x.W;
		var p = x.Target("ouid") ?? x.Me;
		var r = Ctx.Ok();
		var harvest = UserScores(w, RANK_HARVEST);
		int hr = harvest.FindIndex(t => t.P == p) + 1;
		r["regular"] = new List<object> { new Dictionary<string, object> {
			["id"] = RANK_HARVEST, ["status"] = 1, ["rank"] = hr, ["score"] = hr > 0 ? harvest[hr - 1].Score : 0, ["name"] = "収穫ランキング" } };
		var special = new List<object>();
		var av = UserScores(w, RANK_AVACON);
		int ar = av.FindIndex(t => t.P == p) + 1;
		if (ar > 0) special.Add(new Dictionary<string, object> { ["id"] = RANK_AVACON, ["status"] = 1, ["rank"] = ar, ["score"] = av[ar - 1].Score, ["end"] = false, ["name"] = "アバターコンテスト" });
		var cs = CoupleScores(w);
		int cr = cs.FindIndex(t => t.C.Husband == p.Id || t.C.Wife == p.Id) + 1;
		if (cr > 0) special.Add(new Dictionary<string, object> { ["id"] = RANK_COUPLE, ["status"] = 2, ["rank"] = cr, ["score"] = cs[cr - 1].Score, ["end"] = true, ["name"] = "カップルランキング" });
		r["special"] = special;
		return r;
	}

	// ---- the avatar contest ----

	static Dictionary<string, object> Avacon(World w)
	{
		var ws = w.AvaconStart;
		return new() {
			["id"] = RANK_AVACON, ["name"] = "アバターコンテスト", ["ranking_id"] = RANK_AVACON, ["entry_item_id"] = 0, ["entry_atr"] = w.AvaconEntryAtr,
			["st_dttm"] = Ctx.Dt(ws), ["ed_dttm"] = Ctx.Dt(ws.AddDays(14)), ["entry_st_dttm"] = Ctx.Dt(ws), ["entry_ed_dttm"] = Ctx.Dt(ws.AddDays(14)),
			["vote_st_dttm"] = Ctx.Dt(ws), ["vote_ed_dttm"] = Ctx.Dt(ws.AddDays(14)),
		};
	}

	static int VotesLeft(World w, Player me)
	{
		var key = me.Id * 1000 + w.Now.DayOfYear;
		return Math.Max(0, VOTES_PER_DAY - (w.AvaconVoted.TryGetValue(key, out var s) ? s.Count : 0));
	}

	/// <summary>avacon.get_entrant {id, disp, filter} or a search {name | code}.</summary>
	static Dictionary<string, object> Entrants(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		if (x.Has("id") && x.Int("id") != RANK_AVACON) return Ctx.R(Codes.AVACON_NONE);
		// The newest entries first; disp 1 (VoteKind.Voted): those the caller cheered today.
		IEnumerable<Player> list = w.Avacon.AsEnumerable().Reverse().Select(e => w.ById(e.UserId)).Where(p => p != null);
		if (x.Int("disp") == 1) {
			var voted = w.AvaconVoted.TryGetValue(me.Id * 1000 + w.Now.DayOfYear, out var set) ? set.Select(v => v % 100000).ToHashSet() : new HashSet<int>();
			list = list.Where(p => voted.Contains(p.Id));
		}
		if (x.Has("name") || x.Has("code")) {
			var found = x.Has("code") ? w.ById(x.Int("code", -1)) : w.Registered.FirstOrDefault(p => p.Name == x.Str("name").Trim());
			if (found == null) return Ctx.R(Codes.AVACON_NO_USER);
			if (found == me) return Ctx.R(Codes.AVACON_SELF_SEARCH);
			if (!w.Avacon.Any(e => e.UserId == found.Id)) return Ctx.R(Codes.AVACON_NO_ENTRANT);
			list = new[] { found };
		} else {
			int f = x.Int("filter");           // VoteEntryFilterKind: 1 Upper (by score), 2 Friend
			if (f == 1) list = list.OrderByDescending(p => w.Avacon.First(e => e.UserId == p.Id).Score);
			if (f == 2) list = list.Where(p => me.Friends.Contains(p.Id));
		}
		var r = Ctx.Ok();
		r["avacon"] = Avacon(w);
		r["users"] = list.Where(p => p != me || !(x.Has("name") || x.Has("code"))).Select(p => (object)new Dictionary<string, object> {
			["user_id"] = p.Id, ["name"] = p.Name, ["avatar_atr"] = p.Atr, ["sex"] = p.Sex, ["avatar"] = View.Avatar(p) }).ToList();
		r["ticket"] = VotesLeft(w, me);
		r["entry"] = w.Avacon.Any(e => e.UserId == me.Id);
		r["avatar"] = View.Avatar(me);
		r["atr"] = me.Atr;
		return r;
	}

	static Dictionary<string, object> Entry(Ctx x)
	{
		var w = x.W;
		if (x.Has("id") && x.Int("id") != RANK_AVACON) return Ctx.R(Codes.ENTRY_NONE);
		if (w.Now < w.AvaconStart || w.Now > w.AvaconStart.AddDays(14)) return Ctx.R(Codes.ENTRY_PERIOD);
		if (w.Avacon.Any(e => e.UserId == x.Me.Id)) return Ctx.R(Codes.ENTRY_ALREADY);
		if (x.Me.Atr < w.AvaconEntryAtr) return Ctx.R(Codes.ENTRY_SENSE);
		w.Avacon.Add(new AvaconEntry { UserId = x.Me.Id });
		return Ctx.Ok();
	}

	/// <summary>avacon.vote {id, ouid}: a cheer for an entrant, 3 a day, from farm level BEGINNER_LEVEL on.</summary>
	static Dictionary<string, object> Vote(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		if (x.Has("id") && x.Int("id") != RANK_AVACON) return Ctx.R(Codes.AVACON_NONE);
		var t = x.Target("ouid");
		var entry = t == null ? null : w.Avacon.FirstOrDefault(e => e.UserId == t.Id);
		if (entry == null) return Ctx.R(Codes.AVACON_NO_VOTED_USER);
		if (w.Now < w.AvaconStart || w.Now > w.AvaconStart.AddDays(14)) return Ctx.R(Codes.AVACON_ERR_PERIOD);
		if (t == me) return Ctx.R(Codes.AVACON_SELF_VOTE);
		if (me.Level < BEGINNER_LEVEL) return Ctx.R(Codes.AVACON_ERR_LEVEL);
		if (VotesLeft(w, me) <= 0) return Ctx.R(Codes.AVACON_VOTE_LIMIT);
		int key = me.Id * 1000 + w.Now.DayOfYear;
		if (!w.AvaconVoted.TryGetValue(key, out var set)) w.AvaconVoted[key] = set = new HashSet<int>();
		set.Add(set.Count * 100000 + t.Id);
		entry.Score++;
		me.Money += 50;
		var r = BoardApi.Rewards(w, me, 1, 1, t);
		r["score"] = entry.Score;
		r["thanks"] = t.Name + "「エールありがとう！」";
		r["reward"] = new List<object> { View.ItemInfo(Master.KIND_MONEY, 0, 50) };
		r["avatar"] = View.Avatar(t);
		return r;
	}

	// ---- notices ----

	static bool Open(World w, Notice n) => n.St <= w.Now && w.Now <= n.Ed;

	static Dictionary<string, object> NoticeList(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var r = Ctx.Ok();
		r["notice"] = w.Notices.Where(n => Open(w, n)).OrderByDescending(n => n.Id).Select(n => (object)new Dictionary<string, object> {
			["id"] = n.Id, ["title"] = n.Title, ["kind"] = n.Kind, ["st_dttm"] = Ctx.Dt(n.St), ["ed_dttm"] = Ctx.Dt(n.Ed),
			["checked"] = me.NoticesRead.Contains(n.Id) ? 1 : 0 }).ToList();
		var hist = History(w, me);
		r["user_history"] = hist.Select(h => (object)new Dictionary<string, object> { ["send_user_id"] = h.From, ["text"] = h.Text, ["dttm"] = Ctx.Dt(h.Dttm) }).ToList();
		r["users"] = View.Summaries(w, me, hist.Select(h => h.From).Distinct().Select(w.ById));
		return r;
	}

	/// <summary>What happened to the player (the "play" notices), newest first, from the state.</summary>
	static List<(int From, string Text, DateTime Dttm)> History(World w, Player me)
	{
		var h = new List<(int, string, DateTime)>();
		foreach (var g in me.Gifts.Where(g => g.Sender > 0)) h.Add((g.Sender, (w.ById(g.Sender)?.Name ?? "") + "さんからプレゼントが届きました", g.Expiry.AddDays(-30)));
		foreach (var q in w.FriendRequests.Where(q => q.To == me.Id)) h.Add((q.From, (w.ById(q.From)?.Name ?? "") + "さんから友達申請が届きました", q.Dttm));
		foreach (var t in w.Topics.Where(t => t.Owner == me.Id && t.Writer != me.Id && !t.Deleted)) h.Add((t.Writer, (w.ById(t.Writer)?.Name ?? "") + "さんが掲示板に書き込みました", t.Created));
		foreach (var p in w.Proposals.Where(p => p.To == me.Id && p.Status == 1)) h.Add((p.From, (w.ById(p.From)?.Name ?? "") + "さんからプロポーズされました", p.Expiry.AddDays(-FriendApi.PROPOSE_DAYS)));
		return h.OrderByDescending(e => e.Item3).Take(30).ToList();
	}

	/// <summary>notice.text {id}: marks it read; `next` is the next unread forced notice (the farm chains them).</summary>
	static Dictionary<string, object> NoticeText(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var n = w.Notices.FirstOrDefault(q => q.Id == x.Int("id", -1));
		if (n == null) return Ctx.R(Codes.NOTICE_NONE);
		me.NoticesRead.Add(n.Id);
		var r = Ctx.Ok();
		r["notice"] = new Dictionary<string, object> {
			["id"] = n.Id, ["title"] = n.Title, ["text"] = n.Text, ["link"] = n.Link, ["received"] = n.Gift.Length == 0 ? 2 : me.NoticesReceived.Contains(n.Id) ? 1 : 0,
			["st_dttm"] = Ctx.Dt(n.St), ["ed_dttm"] = Ctx.Dt(n.Ed), ["link_param"] = n.LinkParam };
		var next = w.Notices.FirstOrDefault(q => q.Forced && Open(w, q) && !me.NoticesRead.Contains(q.Id));
		r["next"] = next?.Id ?? -1;
		r["yet"] = w.Notices.Count(q => Open(w, q) && !me.NoticesRead.Contains(q.Id));
		r["present"] = View.PresentStatus(w, me);
		return r;
	}

	static Dictionary<string, object> NoticeReceive(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var n = w.Notices.FirstOrDefault(q => q.Id == x.Int("id", -1));
		if (n == null) return Ctx.R(Codes.NOTICE_NONE);
		if (n.Gift.Length == 0) return Ctx.R(Codes.NOTICE_NOTHING);
		if (!me.NoticesReceived.Add(n.Id)) return Ctx.R(Codes.NOTICE_RECEIVED);
		foreach (var g in n.Gift) me.Gifts.Add(new Gift { Idx = w.NewGiftIdx(), Kind = g.Kind, ItemId = g.Id, Num = g.Num, Text = n.Title, Expiry = w.Now.AddDays(30) });
		return Ctx.R(Codes.OK, "present", View.PresentStatus(w, me));
	}

	// ---- quests ----

	/// <summary>Days &gt; 0: a time-limited (event) quest, open that many days from today.</summary>
	public record Quest(int Id, int Type, string Title, int TaskKind, int Req, string Text, int Link, (int Kind, int Id, int Num)[] Reward, int Exp, int Tutorial = -1, int Days = 0);
	public static readonly List<Quest> Quests = new() {
		new(1, 0, "畑を耕そう", 0, 3, "平地を3マス耕して畑にしよう", 1, new[] { (Master.KIND_ITEM, 1, 2) }, 10),
		new(2, 0, "種をまこう", 1, 2, "畑に2つ種をまこう", 1, new[] { (Master.KIND_CROP, 2, 3) }, 10),
		new(3, 0, "友達をつくろう", 2, 1, "友達を1人つくろう", 10, new[] { (Master.KIND_MONEY, 0, 500) }, 20, 0),
		new(4, 1, "夫婦で収穫しよう", 3, 1, "カップル農園で作物を育てよう", 1, new[] { (Master.KIND_GOLD, 0, 5) }, 30),
		new(5, 0, "収穫祭", 1, 1, "期間中に種を1つまこう", 1, new[] { (Master.KIND_MONEY, 0, 300) }, 10, -1, Master.EVENT_DAYS),
	};

	static int Progress(World w, Player p, Quest q) => q.TaskKind switch {
		0 => p.Farm.Land.Values.Count(l => l.Status == 1),
		1 => p.Farm.Crops.Count,
		2 => p.Friends.Count,
		3 => w.CoupleOf(p)?.Farm.Crops.Count ?? 0,
		_ => 0,
	};

	static Dictionary<string, object> QuestDict(World w, Player p, Quest q)
	{
		int state = p.Quests.GetValueOrDefault(q.Id);
		int prog = Math.Min(q.Req, Progress(w, p, q));
		return new() {
			["id"] = q.Id, ["type"] = q.Type, ["status"] = prog >= q.Req ? 2 : 1, ["started"] = state >= 1 ? 1 : 0, ["link"] = q.Link, ["review"] = 0,
			["title"] = q.Title, ["start_text"] = q.Text, ["finish_text"] = q.Title + "をクリアしました！", ["item_text"] = string.Join("、", q.Reward.Select(i => ShopApi.Name(i.Kind, i.Id) + "×" + i.Num)),
			["expiry_dttm"] = q.Days > 0 ? Ctx.Dt(w.EventStart.AddDays(q.Days)) : string.Empty, ["link_param"] = "0",
			["task"] = new List<object> { new Dictionary<string, object> { ["kind"] = q.TaskKind, ["req_num"] = q.Req, ["progress"] = prog, ["charge"] = 0, ["text"] = q.Text } },
		};
	}

	/// <summary>An event quest is open while its event runs.</summary>
	static bool Running(World w, Quest q) => q.Days == 0 || Master.EventOn(w);

	static List<object> OpenQuests(World w, Player p) =>
		Quests.Where(q => p.Quests.ContainsKey(q.Id) && p.Quests[q.Id] < 2 && (q.Type == 0 || w.CoupleOf(p) != null) && Running(w, q)).Select(q => (object)QuestDict(w, p, q)).ToList();

	/// <summary>The quest the farm pops up (one not started yet, once), or null.</summary>
	public static Dictionary<string, object> FarmQuest(World w, Player p)
	{
		var q = Quests.FirstOrDefault(q => p.Quests.TryGetValue(q.Id, out int s) && s == 0 && !p.NoticesReceived.Contains(-q.Id) && Running(w, q));
		if (q == null) return null;
		p.NoticesReceived.Add(-q.Id);
		return QuestDict(w, p, q);
	}

	static Dictionary<string, object> QuestList(Ctx x)
	{
		var me = x.Me;
		if (x.W.CoupleOf(me) != null && !me.Quests.ContainsKey(4)) me.Quests[4] = 0;
		return Ctx.R(Codes.OK, "quests", OpenQuests(x.W, me));
	}

	/// <summary>quest.start {qid, list}: list=1 answers the whole list (quest screen), else the one quest (farm).</summary>
	static Dictionary<string, object> QuestStart(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var q = Quests.FirstOrDefault(q => q.Id == x.Int("qid", -1));
		if (q == null || !me.Quests.ContainsKey(q.Id)) return Ctx.R(Codes.QUEST_NONE);
		if (me.Quests[q.Id] >= 1) return Ctx.R(Codes.QUEST_STARTED);
		me.Quests[q.Id] = 1;
		if (q.Tutorial >= 0 && !me.Tasks.Contains(q.Tutorial)) me.Tasks.Add(q.Tutorial);
		var r = Ctx.Ok();
		r["task"] = me.Tasks.Cast<object>().ToList();
		r["present"] = View.PresentStatus(w, me);
		if (x.Int("list") == 1) r["quests"] = OpenQuests(w, me);
		else r["quest"] = QuestDict(w, me, q);
		return r;
	}

	/// <summary>quest.report {id}: a tutorial (TutorialKind) is done.</summary>
	static Dictionary<string, object> QuestReport(Ctx x)
	{
		x.Me.Tasks.Remove(x.Int("id", -1));
		return Ctx.R(Codes.OK, "task", x.Me.Tasks.Cast<object>().ToList());
	}

	static Dictionary<string, object> QuestFinish(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var q = Quests.FirstOrDefault(q => q.Id == x.Int("qid", -1));
		if (q == null || !me.Quests.ContainsKey(q.Id)) return Ctx.R(Codes.QUEST_NONE);
		if (me.Quests[q.Id] >= 2) return Ctx.R(Codes.QUEST_DONE);
		if (me.Quests[q.Id] == 0 || Progress(w, me, q) < q.Req) return Ctx.R(Codes.QUEST_NOT_MET);
		me.Quests[q.Id] = 2;
		foreach (var i in q.Reward) me.Gifts.Add(new Gift { Idx = w.NewGiftIdx(), Kind = i.Kind, ItemId = i.Id, Num = i.Num, Text = q.Title + "の報酬", Expiry = w.Now.AddDays(30) });
		foreach (var n in Quests.Where(n => n.Id == q.Id + 1 && !me.Quests.ContainsKey(n.Id) && n.Type == 0 && n.Days == 0)) me.Quests[n.Id] = 0;
		var r = Ctx.Ok();
		var lv = w.AddExp(me, q.Exp);
		r["exp"] = q.Exp;
		if (lv != null) r["levelup"] = lv;
		r["task"] = me.Tasks.Cast<object>().ToList();
		r["present"] = View.PresentStatus(w, me);
		if (x.Int("list") == 1) r["quests"] = OpenQuests(w, me);
		else r["quest"] = QuestDict(w, me, q);
		return r;
	}

	// ---- serial campaigns ----

	public record Campaign(int Id, string Name, DateTime St, DateTime Ed, (int Kind, int Id, int Num)[] Items)
	{
		public bool Open(DateTime now) => St <= now && now <= Ed;
	}

	public static List<Campaign> Campaigns(World w) => new() {
		new(1, "はじめてキャンペーン", w.Now.Date.AddDays(-10), w.Now.Date.AddDays(60), new[] { (Master.KIND_ITEM, 1, 3), (Master.KIND_MONEY, 0, 1000) }),
		new(2, "お花キャンペーン", w.Now.Date.AddDays(-10), w.Now.Date.AddDays(60), new[] { (Master.KIND_CROP, 4, 10) }),
	};

	static Dictionary<string, object> SerialList(Ctx x)
	{
		var w = x.W;
		var r = Ctx.Ok();
		r["list"] = Campaigns(w).Select(c => (object)new Dictionary<string, object> {
			["id"] = c.Id, ["code_length"] = 12, ["status"] = x.Me.SerialsUsed.Contains(c.Id) ? 1 : 0, ["receipt_rem"] = x.Me.SerialsUsed.Contains(c.Id) ? 0 : 1,
			["name"] = c.Name, ["image_path"] = "serial/serial_" + c.Id + ".png", ["text"] = c.Name + "のコードを入力してください",
			["accept_st_dttm"] = Ctx.Dt(c.St), ["accept_ed_dttm"] = Ctx.Dt(c.Ed), ["lockout_dttm"] = null,
			["items"] = c.Items.Select(i => (object)View.ItemInfo(i.Kind, i.Id, i.Num)).ToList() }).ToList();
		return r;
	}

	/// <summary>serial.input {id, code}: one use per campaign and player; the items go to the gift box.</summary>
	static Dictionary<string, object> SerialInput(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var c = Campaigns(w).FirstOrDefault(q => q.Id == x.Int("id", -1));
		if (c == null) return Ctx.R(Codes.SERIAL_NO_CAMPAIGN);
		if (w.Now < c.St) return Ctx.R(Codes.SERIAL_BEFORE);
		if (w.Now > c.Ed) return Ctx.R(Codes.SERIAL_AFTER);
		if (me.SerialsUsed.Contains(c.Id)) return Ctx.R(Codes.SERIAL_RECEIVED);
		string code = x.Str("code").Trim().ToUpperInvariant();
		if (!w.SerialCodes.TryGetValue(code, out int cid) || cid != c.Id) {
			var bad = Ctx.R(Codes.SERIAL_BAD);
			bad["status"] = 0;
			bad["lockout_dttm"] = null;
			return bad;
		}
		me.SerialsUsed.Add(c.Id);
		foreach (var i in c.Items) me.Gifts.Add(new Gift { Idx = w.NewGiftIdx(), Kind = i.Kind, ItemId = i.Id, Num = i.Num, Text = c.Name, Expiry = w.Now.AddDays(30) });
		var r = Ctx.R(Codes.OK, "receipt_rem", 0);
		r["present"] = View.PresentStatus(w, me);
		return r;
	}
}
