// Stand-in for the game's server: the other players, notices and boards that exist from the start,
// so friends, boards, rankings and votes have someone to meet.
namespace GameServer;

public static class Seed
{
	public const string HANAKO = "はなこ", TARO = "たろう", SAKURA = "さくら", KENTA = "けんた", MIDORI = "みどり";

	public static void Fill(World w)
	{
		var hanako = Make(w, "seed-hanako", HANAKO, 1, 12, 5, "お花を育てています。よろしくね！");
		var taro = Make(w, "seed-taro", TARO, 0, 8, 3, "野菜づくりが好きです");
		var sakura = Make(w, "seed-sakura", SAKURA, 1, 20, 12, "結婚しました！");
		var kenta = Make(w, "seed-kenta", KENTA, 0, 18, 11, "さくらと農園をやっています");
		var midori = Make(w, "seed-midori", MIDORI, 1, 3, 1, "はじめたばかりです");

		w.MakeFriends(hanako, taro, 200);
		w.MakeFriends(hanako, sakura, 150);
		w.MakeFriends(taro, kenta, 80);
		w.MakeFriends(sakura, kenta, 1000);
		var c = w.Marry(sakura, kenta);
		c.Married = w.Now.AddDays(-30);		// before the couples' ranking ended (up to 14 days ago), on every weekday
		c.WeddingAttended.Add(sakura.Id);
		c.WeddingAttended.Add(kenta.Id);
		c.Chat.Add(new ChatLog { Idx = w.NewChatIdx(), UserId = kenta.Id, Text = "今日も水やりしておいたよ", Created = w.Now.AddHours(-5) });
		c.Chat.Add(new ChatLog { Idx = w.NewChatIdx(), UserId = sakura.Id, Text = "ありがとう！", Created = w.Now.AddHours(-4) });
		FarmRules.Plant(c.Farm, 0, 5, w.Now.AddMinutes(-5), sakura.Id);

		Topic(w, hanako, taro, "はなこさん、トマトありがとう！", -3);
		Topic(w, hanako, hanako, "ひまわりが咲きました", -2);
		Topic(w, taro, hanako, "たろうさんの農園、広いですね", -1);
		Topic(w, sakura, kenta, "結婚記念日おめでとう", -1);
		var t = w.Topics.First(x => x.Owner == hanako.Id && x.Writer == taro.Id);
		t.Replies.Add(new BoardReply { Idx = w.NewReplyIdx(), Writer = hanako.Id, Text = "どういたしまして", Created = w.Now.AddDays(-2) });
		t.Goods.Add(sakura.Id);

		w.AvaconStart = w.Now.Date.AddDays(-(((int)w.Now.DayOfWeek + 6) % 7));
		w.EventStart = w.Now.Date;
		w.Avacon.Add(new AvaconEntry { UserId = hanako.Id, Score = 30 });
		w.Avacon.Add(new AvaconEntry { UserId = sakura.Id, Score = 45 });
		w.Avacon.Add(new AvaconEntry { UserId = taro.Id, Score = 12 });

		w.Notices.Add(new Notice { Id = 1, Title = "農園婚活へようこそ", Text = "<p>ようこそ！HPドリンクをプレゼントします。</p>", Kind = 0, Link = 0,
			Forced = true, Gift = new[] { (Master.KIND_ITEM, 1, 2) }, St = w.Now.AddDays(-30), Ed = w.Now.AddDays(365) });
		w.Notices.Add(new Notice { Id = 2, Title = "ショップに新商品", Text = "<p>新しい種が入荷しました。</p>", Kind = 1, Link = 2, LinkParam = "0",
			St = w.Now.AddDays(-3), Ed = w.Now.AddDays(30) });
		w.Notices.Add(new Notice { Id = 3, Title = "ランキング開催中", Text = "<p>収穫ランキングを開催しています。</p>", Kind = 1, Link = 0,
			Gift = new[] { (Master.KIND_MONEY, 0, 500) }, St = w.Now.AddDays(-1), Ed = w.Now.AddDays(30) });

		w.SerialCodes["WELCOME"] = 1;
		w.SerialCodes["FARM2024"] = 1;
		w.SerialCodes["FLOWER"] = 2;
	}

	static Player Make(World w, string uuid, string name, int sex, int level, int klevel, string comment)
	{
		var p = w.NewPlayer(uuid);
		p.Name = name;
		p.Sex = sex;
		p.Wear = Master.InitialWear(sex);
		w.StartPlayer(p);
		w.FriendRequests.RemoveAll(r => r.To == p.Id);
		p.Gifts.Clear();
		p.BonusPending = false;
		p.Level = level;
		p.KLevel = klevel;
		p.ApBase = 40 + 2 * (level - 1);
		p.SetAp(w.Now, p.ApMax);
		p.Money = 1000L * level;
		p.Comment = comment;
		p.Created = p.LastLogin = w.Now.AddDays(-level);
		p.Farm.Level = Math.Min(level / 4, 8);
		FarmRules.OpenLand(p.Farm, Master.MyFieldsFor(p.Farm.Level), p.Farm.Level);
		p.CropRow(3)[2] = 5;
		p.CropRow(2)[1] = 8;
		var land = p.Farm.Land.Keys.OrderBy(k => k).ToList();
		FarmRules.Plant(p.Farm, land[0], 2, w.Now.AddMinutes(-3), p.Id);
		FarmRules.Plant(p.Farm, land[1], 4, w.Now.AddMinutes(-1), p.Id);
		p.Farm.Objects[land[6]] = new PutObject { ObjectId = 1, Owner = p.Id };
		return p;
	}

	static void Topic(World w, Player owner, Player writer, string text, int days)
	{
		w.Topics.Add(new BoardTopic { Idx = w.NewTopicIdx(), Owner = owner.Id, Writer = writer.Id, Text = text, Created = w.Now.AddDays(days) });
	}
}
