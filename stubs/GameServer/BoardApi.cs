// Stand-in for the game's server: the message boards (topics, replies, likes, deletes, reports).
namespace GameServer;

public static class BoardApi
{
	public const int TEXT_MAX = 64;
	// BBSStateKind: how a post was deleted
	public const int ST_NONE = 0, ST_OWNER = 2, ST_AUTHOR = 3;

	public static void Register(Dictionary<string, Func<Ctx, Dictionary<string, object>>> a)
	{
		a["board.topic_list"] = TopicList;
		a["board.topic"] = Topic;
		a["board.post_topic"] = PostTopic;
		a["board.post_reply"] = PostReply;
		a["board.topic_good"] = TopicGood;
		a["board.reply_good"] = ReplyGood;
		a["board.topic_good_list"] = TopicGoodList;
		a["board.reply_good_list"] = ReplyGoodList;
		a["board.delete_topic"] = DeleteTopic;
		a["board.delete_reply"] = DeleteReply;
		a["help.report"] = Report;
	}

	/// <summary>An OK reply with the konkatsu exp, friendship and klevelup keys the social callbacks read;
	/// the friendship goes to the pair (me and `with`).</summary>
	public static Dictionary<string, object> Rewards(World w, Player me, int kexp, int friendship, Player with = null)
	{
		var r = Ctx.Ok();
		r["kexp"] = kexp;
		var lv = w.AddKExp(me, kexp);
		if (lv != null) r["klevelup"] = lv;
		if (with != null && with != me && me.Friends.Contains(with.Id)) {
			w.AddFriendship(me, with, friendship);
			r["friendship"] = friendship;
		} else r["friendship"] = 0;
		return r;
	}

	static bool Friends(Player a, int b) => a.Id == b || a.Friends.Contains(b);
	static bool Blocked(World w, Player me, int other)
	{
		var o = w.ById(other);
		return o != null && o != me && (o.Black.Contains(me.Id) || me.Black.Contains(o.Id));
	}
	static int Status(BoardTopic t) => t.Deleted ? (t.DeletedBy == t.Writer ? ST_AUTHOR : ST_OWNER) : ST_NONE;
	static int Status(BoardReply r, BoardTopic t) => r.Deleted ? (r.DeletedBy == r.Writer ? ST_AUTHOR : ST_OWNER) : ST_NONE;

	static int Good(Player me, int writer, List<int> goods) => writer == me.Id ? goods.Count : goods.Contains(me.Id) ? 1 : 0;

	/// <summary>board.topic_list {ouid, p}: a board's topics, newest first.</summary>
	static Dictionary<string, object> TopicList(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var owner = x.Target("ouid") ?? me;
		if (x.Int("ouid") == 0) owner = me;
		var topics = w.Topics.Where(t => t.Owner == owner.Id).OrderByDescending(t => t.Idx).ToList();
		var pg = x.Page(topics);
		foreach (var t in pg.Items) t.SeenBy.Add(me.Id);
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["owner"] = new Dictionary<string, object> { ["user_id"] = owner.Id, ["name"] = owner.Name, ["sex"] = owner.Sex, ["comment"] = owner.Comment };
		r["owner_avatar"] = View.Avatar(owner);
		r["is_friend"] = Friends(me, owner.Id);
		r["topics"] = pg.Items.Select(t => (object)new Dictionary<string, object> {
			["idx"] = t.Idx, ["writer_user_id"] = t.Writer, ["status"] = Status(t), ["good_num"] = t.Goods.Count, ["good"] = Good(me, t.Writer, t.Goods),
			["text"] = t.Text, ["create_dttm"] = Ctx.Dt(t.Created), ["reply_num"] = t.Replies.Count(q => !q.Deleted),
			["new_reply"] = t.Replies.Any(q => q.Created > t.Created && !t.SeenBy.Contains(me.Id)) ? 1 : 0 }).ToList();
		r["users"] = View.Summaries(x.W, me, pg.Items.Select(t => t.Writer).Append(owner.Id).Distinct().Select(w.ById));
		return r;
	}

	/// <summary>board.topic {topic[, first]}: a topic and its replies (20 a time; `first` = older than).</summary>
	static Dictionary<string, object> Topic(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var t = w.Topics.FirstOrDefault(q => q.Idx == x.Int("topic", -1));
		if (t == null) return Ctx.R(1);
		var replies = t.Replies.OrderByDescending(q => q.Idx).ToList();
		if (x.Has("first")) replies = replies.Where(q => q.Idx < x.Int("first")).ToList();
		var r = Ctx.Ok();
		r["more"] = replies.Count > 20;
		replies = replies.Take(20).ToList();
		r["topic"] = new Dictionary<string, object> {
			["idx"] = t.Idx, ["owner_user_id"] = t.Owner, ["writer_user_id"] = t.Writer, ["status"] = Status(t), ["reply_num"] = t.Replies.Count(q => !q.Deleted),
			["good_num"] = t.Goods.Count, ["good"] = Good(me, t.Writer, t.Goods), ["new_reply"] = 0, ["text"] = t.Text, ["create_dttm"] = Ctx.Dt(t.Created) };
		r["replies"] = replies.Select(q => (object)new Dictionary<string, object> {
			["idx"] = q.Idx, ["writer_user_id"] = q.Writer, ["status"] = Status(q, t), ["good_num"] = q.Goods.Count, ["good"] = Good(me, q.Writer, q.Goods),
			["text"] = q.Text, ["create_dttm"] = Ctx.Dt(q.Created) }).ToList();
		r["users"] = View.Summaries(w, me, replies.Select(q => q.Writer).Append(t.Writer).Append(t.Owner).Distinct().Select(w.ById));
		t.SeenBy.Add(me.Id);
		return r;
	}

	/// <summary>board.post_topic {ouid, text}: writes on a board (one's own or a friend's).</summary>
	static Dictionary<string, object> PostTopic(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var owner = x.Int("ouid") == 0 ? me : x.Target("ouid");
		if (owner == null) return Ctx.R(Codes.TOPIC_NOT_FRIEND);
		if (!Friends(me, owner.Id)) return Ctx.R(Codes.TOPIC_NOT_FRIEND);
		if (Blocked(w, me, owner.Id)) return Ctx.R(Codes.TOPIC_BLACK);
		string text = x.Str("text");
		int err = UserApi.TextError(text, TEXT_MAX);
		if (err != 0) { var e = Ctx.R(Codes.TOPIC_TEXT, "text_error", err); e["comment_error"] = err; return e; }
		var topic = new BoardTopic { Idx = w.NewTopicIdx(), Owner = owner.Id, Writer = me.Id, Text = text.Trim(), Created = w.Now };
		topic.SeenBy.Add(me.Id);
		w.Topics.Add(topic);
		var r = Rewards(w, me, owner == me ? 0 : 2, 2, owner);
		r["topic"] = topic.Idx;
		return r;
	}

	static Dictionary<string, object> PostReply(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var t = w.Topics.FirstOrDefault(q => q.Idx == x.Int("topic", -1));
		if (t == null) return Ctx.R(Codes.REPLY_NO_TOPIC);
		if (t.Deleted) return Ctx.R(Codes.REPLY_TOPIC_DELETED);
		if (!Friends(me, t.Owner)) return Ctx.R(Codes.REPLY_NOT_FRIEND_BOARD);
		if (Blocked(w, me, t.Writer)) return Ctx.R(Codes.REPLY_BLACK);
		if (!Friends(me, t.Writer) && t.Owner != me.Id) return Ctx.R(Codes.REPLY_NOT_FRIEND_TOPIC);
		if (Blocked(w, me, t.Owner)) return Ctx.R(Codes.REPLY_BLACK_BOARD);
		string text = x.Str("text");
		int err = UserApi.TextError(text, TEXT_MAX);
		if (err != 0) { var e = Ctx.R(Codes.REPLY_TEXT, "text_error", err); e["comment_error"] = err; return e; }
		t.Replies.Add(new BoardReply { Idx = w.NewReplyIdx(), Writer = me.Id, Text = text.Trim(), Created = w.Now });
		t.SeenBy.Clear();
		t.SeenBy.Add(me.Id);
		return Rewards(w, me, t.Writer == me.Id ? 0 : 2, 2, w.ById(t.Writer));
	}

	static Dictionary<string, object> TopicGood(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var t = w.Topics.FirstOrDefault(q => q.Idx == x.Int("topic", -1));
		if (t == null) return Ctx.R(Codes.TGOOD_NONE);
		if (t.Deleted) return Ctx.R(Codes.TGOOD_DELETED);
		if (t.Writer == me.Id) return Ctx.R(Codes.TGOOD_MINE);
		if (!Friends(me, t.Owner)) return Ctx.R(Codes.TGOOD_NOT_FRIEND_BOARD);
		if (!Friends(me, t.Writer) && t.Owner != me.Id) return Ctx.R(Codes.TGOOD_NOT_FRIEND_TOPIC);
		if (t.Goods.Contains(me.Id)) return Ctx.R(Codes.TGOOD_ALREADY);
		t.Goods.Add(me.Id);
		return Rewards(w, me, 1, 1, w.ById(t.Writer));
	}

	static (BoardTopic Topic, BoardReply Reply) FindReply(World w, int idx)
	{
		foreach (var t in w.Topics) { var r = t.Replies.FirstOrDefault(q => q.Idx == idx); if (r != null) return (t, r); }
		return (null, null);
	}

	static Dictionary<string, object> ReplyGood(Ctx x)
	{
		var w = x.W;
		var me = x.Me;
		var (t, rep) = FindReply(w, x.Int("reply", -1));
		if (rep == null) return Ctx.R(Codes.RGOOD_NONE);
		if (t.Deleted) return Ctx.R(Codes.RGOOD_NO_TOPIC);
		if (rep.Deleted) return Ctx.R(Codes.RGOOD_DELETED);
		if (rep.Writer == me.Id) return Ctx.R(Codes.RGOOD_MINE);
		if (!Friends(me, t.Owner)) return Ctx.R(Codes.RGOOD_NOT_FRIEND_BOARD);
		if (rep.Goods.Contains(me.Id)) return Ctx.R(Codes.RGOOD_ALREADY);
		rep.Goods.Add(me.Id);
		return Rewards(w, me, 1, 1, w.ById(rep.Writer));
	}

	static Dictionary<string, object> GoodList(Ctx x, int writer, List<int> goods)
	{
		if (writer != x.Me.Id) return Ctx.R(Codes.GLIST_NOT_MINE);
		var pg = x.Page(goods.Select(x.W.ById).Where(p => p != null).ToList());
		var r = Ctx.Ok();
		Ctx.AddPage(r, pg);
		r["users"] = pg.Items.Select(p => (object)new Dictionary<string, object> { ["user_id"] = p.Id, ["name"] = p.Name }).ToList();
		return r;
	}

	static Dictionary<string, object> TopicGoodList(Ctx x)
	{
		var t = x.W.Topics.FirstOrDefault(q => q.Idx == x.Int("topic", -1));
		return t == null ? Ctx.R(Codes.GLIST_NONE) : GoodList(x, t.Writer, t.Goods);
	}

	static Dictionary<string, object> ReplyGoodList(Ctx x)
	{
		var (t, rep) = FindReply(x.W, x.Int("reply", -1));
		return rep == null ? Ctx.R(Codes.GLIST_NONE) : GoodList(x, rep.Writer, rep.Goods);
	}

	static Dictionary<string, object> DeleteTopic(Ctx x)
	{
		var t = x.W.Topics.FirstOrDefault(q => q.Idx == x.Int("topic", -1));
		if (t == null) return Ctx.R(Codes.DEL_NONE);
		if (t.Deleted) return Ctx.R(Codes.DEL_ALREADY);
		if (t.Writer != x.Me.Id && t.Owner != x.Me.Id) return Ctx.R(Codes.DEL_FORBIDDEN);
		t.Deleted = true;
		t.DeletedBy = x.Me.Id;
		return Ctx.Ok();
	}

	static Dictionary<string, object> DeleteReply(Ctx x)
	{
		var (t, rep) = FindReply(x.W, x.Int("reply", -1));
		if (rep == null) return Ctx.R(Codes.DEL_NONE);
		if (rep.Deleted) return Ctx.R(Codes.DEL_ALREADY);
		if (rep.Writer != x.Me.Id && t.Owner != x.Me.Id) return Ctx.R(Codes.DEL_FORBIDDEN);
		rep.Deleted = true;
		rep.DeletedBy = x.Me.Id;
		return Ctx.Ok();
	}

	/// <summary>help.report {scene, idx}: scene is BBSScene (0 topic, 1 reply, 2 couple chat).</summary>
	static Dictionary<string, object> Report(Ctx x)
	{
		var w = x.W;
		int scene = x.Int("scene"), idx = x.Int("idx", -1);
		bool? deleted = scene switch {
			0 => w.Topics.FirstOrDefault(t => t.Idx == idx)?.Deleted,
			1 => FindReply(w, idx).Reply?.Deleted,
			_ => w.Couples.Values.SelectMany(c => c.Chat).FirstOrDefault(l => l.Idx == idx)?.Deleted,
		};
		if (deleted == null) return Ctx.R(Codes.DEL_NONE);
		if (deleted == true) return Ctx.R(Codes.DEL_ALREADY);
		w.Reports.Add((x.Me.Id, scene, idx));
		return Ctx.Ok();
	}
}
