using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

// Rankings and the avatar contest, notices, quests and help, each reached the way a player does:
// the farm's notice icon, the short menu's quest and help buttons, the home room's ranking button.
public class RankingNoticeQuestHelpTests
{
	// A new player on the farm with the farm's arrival pop-ups closed (login bonus, the forced
	// notice, the quests the farm offers: each started from its pop-up, the gift box hint).
	static GameServer.Player ToFarm(GameRun game, string name, List<string> said)
	{
		StartUpTests.EnterNewPlayer(game, name);
		for (int i = 0; i < 40; i++) {
			var screen = game.Dump();
			string button = new[] { "button_193_0", "button_118_0", "button_340_0" }.FirstOrDefault(b => screen.Any(l => l.Contains(b)));
			if (button == null && screen.Any(l => l.Contains("button_106_0"))) {
				break;
			}
			if (button != null) {
				said.AddRange(Tap(game, button));
			}
			said.AddRange(game.Send("frames 60"));
		}
		return game.Server.World.Players.Values.Single(p => p.Name == name);
	}

	// Taps the middle of the first thing on screen holding every part; what the game said meanwhile.
	static List<string> Tap(GameRun game, params string[] parts)
	{
		string line = game.Dump().FirstOrDefault(l => parts.All(l.Contains))
			?? throw new InvalidOperationException("not on screen: " + string.Join(" ", parts));
		float[] r = Rect(line);
		return TapAt(game, r[0] + r[2] / 2, r[1] + r[3] / 2);
	}

	static List<string> TapAt(GameRun game, float x, float y)
	{
		var said = game.Send(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", x, y));
		said.AddRange(game.Send("frames 60"));
		return said;
	}

	static float[] Rect(string line)
	{
		Match m = Regex.Match(line, @"\[(-?[\d.]+),(-?[\d.]+) ([\d.]+)x([\d.]+)\]");
		return Enumerable.Range(1, 4).Select(g => float.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	// Taps a list row (image rowTex) at its left end, on the row whose box holds the text.
	static List<string> TapRow(GameRun game, string rowTex, string text)
	{
		var screen = game.Dump();
		float[] t = Rect(screen.First(l => l.Contains("text=\"" + text)));
		float[] r = screen.Where(l => l.Contains(rowTex)).Select(Rect).First(b => b[1] <= t[1] && t[1] <= b[1] + b[3]);
		return TapAt(game, r[0] + 10, r[1] + r[3] / 2);
	}

	// How many things on screen hold the text (a text's line breaks left out).
	static int OnScreen(GameRun game, string text) => game.Dump().Count(l => l.Replace("\\n", "").Contains(text));

	static List<string> Menu(GameRun game, string button)
	{
		Tap(game, "button_085_0");
		var said = Tap(game, button);
		said.AddRange(game.Send("frames 60"));
		return said;
	}

	[Fact]
	public void NoticesListReadClaimTheGiftAndFollowTheLink()
	{
		using var game = new GameRun();
		var said = new List<string>();
		var me = ToFarm(game, "Noriko", said);
		Assert.Contains(said, l => l.StartsWith("WebView html") && l.Contains("ようこそ！HPドリンクをプレゼントします。"));

		Tap(game, "button_106_0");								// the farm's notice icon
		Assert.Equal("Notice", game.Scene);
		Assert.Equal(1, OnScreen(game, "text=\"ランキング開催中\""));
		Assert.Equal(1, OnScreen(game, "text=\"ショップに新商品\""));
		Assert.Contains(game.Server.Log, c => c.Api == "notice.list" && c.ResCode == 0);

		said = TapRow(game, "parts_news_frame", "ランキング開催中");		// read it: its HTML in the web view
		Assert.Contains(said, l => l.StartsWith("WebView html") && l.Contains("収穫ランキングを開催しています。"));
		Tap(game, "button_204_0");								// claim the gift
		Assert.Equal(1, OnScreen(game, "アイテムを受け取りました"));
		Assert.Contains(3, me.NoticesReceived);
		Assert.Contains(me.Gifts, g => g.Text == "ランキング開催中" && g.Num == 500);
		Assert.Equal(1, OnScreen(game, "button_241_0"));			// claimed: the gift box button instead
		game.Send("frames 90");
		Tap(game, "button_193_0");								// close

		// The welcome notice's gift was claimed elsewhere meanwhile: the code's message, once.
		TapRow(game, "parts_news_frame", "農園婚活へようこそ");
		me.NoticesReceived.Add(1);
		Tap(game, "button_204_0");
		Assert.Equal(1, OnScreen(game, "すでに受取済みです"));
		Assert.Contains(game.Server.Log, c => c.Api == "notice.receive" && c.ResCode == 3);
		Tap(game, "button_193_0");								// OK: the notice list again
		game.Send("frames 60");

		TapRow(game, "parts_news_frame", "ショップに新商品");
		Tap(game, "button_170_0");								// its link: the shop
		Assert.True(game.Until("scene Shop"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void QuestsReadStartFinishAndTheThreeLists()
	{
		using var game = new GameRun();
		var said = new List<string>();
		var me = ToFarm(game, "Kumiko", said);
		// The farm offered each new quest, the running event's too, with its page in the web view;
		// starting one answers the tutorial tasks (quest 3 asks for the friend-entry tutorial).
		Assert.Contains(said, l => l == "WebView load https://api.nkon.example/nkon/?api=quest.view&qid=1");
		Assert.Contains(said, l => l.StartsWith("WebView page") && l.Contains("<h1>畑を耕そう</h1><p>平地を3マス耕して畑にしよう</p>"));
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { me.Quests[1], me.Quests[2], me.Quests[3], me.Quests[5] });
		Assert.Equal(new[] { 0 }, me.Tasks);

		Menu(game, "button_150_0");
		Assert.Equal("Quest", game.Scene);
		Assert.Equal(1, OnScreen(game, "text=\"畑を耕そう\""));
		Assert.Equal(1, OnScreen(game, "平地を3マス耕して畑にしよう 3/3"));
		Assert.Equal(0, OnScreen(game, "収穫祭"));

		said = TapRow(game, "parts_057", "畑を耕そう");				// read it
		Assert.Contains(said, l => l == "WebView load https://api.nkon.example/nkon/?api=quest.view&qid=1");
		Tap(game, "button_118_0");								// done: finish and take the reward
		Assert.Equal(2, me.Quests[1]);
		Assert.Contains(me.Gifts, g => g.Text == "畑を耕そうの報酬");
		Assert.Equal(0, OnScreen(game, "畑を耕そう"));
		Assert.Equal(1, OnScreen(game, "text=\"種をまこう\""));

		Tap(game, "tab_061_1");									// couple quests
		Assert.Equal(1, OnScreen(game, "現在進行中のカップルクエストはありません。"));
		Tap(game, "tab_060_1");									// event quests
		Assert.Equal(1, OnScreen(game, "text=\"収穫祭\""));
		Assert.Equal(0, OnScreen(game, "種をまこう"));
		said = TapRow(game, "parts_057", "収穫祭");
		Assert.Contains(said, l => l.StartsWith("WebView page") && l.Contains("期間中に種を1つまこう"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void HelpPagesFromTheMasterDataAndTheSupportSite()
	{
		using var game = new GameRun();
		var said = new List<string>();
		ToFarm(game, "Hiromi", said);
		Menu(game, "button_151_0");
		Assert.Equal("Help", game.Scene);
		Assert.Equal(1, OnScreen(game, "text=\"農園の遊び方\""));		// a chapter
		Assert.Equal(1, OnScreen(game, "text=\"畑を耕す\""));			// its page

		said = TapRow(game, "parts_072_0", "畑を耕す");
		Assert.Contains(said, l => l.StartsWith("WebView html") && l.Contains("平地をタップして")
			&& l.Contains("http://game-data.example/content/") && !l.Contains("__DATA_PATH__"));
		Tap(game, "button_118_0");								// back to the list

		said = Tap(game, "button_188_0");							// the support site
		Assert.Contains("OpenURL: https://support.example/help/", said);
		Assert.Empty(game.Errors);
	}

	// From the home room's ranking button.
	static void ToRankings(GameRun game)
	{
		Menu(game, "button_144_0");								// home
		Tap(game, "button_094_0");								// rankings
		game.Send("frames 60");
		Assert.Equal("Ranking", game.Scene);
	}

	[Fact]
	public void RankingTableTabsRulesPrizesAndOnesResultShared()
	{
		using var game = new GameRun();
		var said = new List<string>();
		var me = ToFarm(game, "Mayumi", said);
		var w = game.Server.World;
		var couple = w.Marry(me, w.ByName("たろう"));				// married today: after the couples' ranking ended
		ToRankings(game);
		Assert.Equal(1, OnScreen(game, "ranking/ranking_2.png"));		// the avatar contest (running)
		Assert.Equal(1, OnScreen(game, "ranking/ranking_3.png"));		// the couples' ranking (ended)
		var weekEnd = w.Now.Date.AddDays(7 - ((int)w.Now.DayOfWeek + 6) % 7);		// next Monday 00:00: after today
		Assert.Equal(1, OnScreen(game, "┗報酬配布中 " + weekEnd.ToString("MM/dd HH:mm") + "まで┛"));	// its rewards: until this week's end
		Assert.Contains(game.Server.Log, c => c.Api == "ranking.list" && c.ResCode == 0);

		Tap(game, "ranking/ranking_2.png");						// its table
		Assert.Equal(1, OnScreen(game, "text=\"さくら\""));
		Assert.Equal(1, OnScreen(game, "text=\"45\""));
		int tables = game.Server.Log.Count(c => c.Api == "ranking.ranking" && c.ResCode == 0);
		Tap(game, "tab_063_1");									// another tab
		Assert.Equal(tables + 1, game.Server.Log.Count(c => c.Api == "ranking.ranking" && c.ResCode == 0));
		Assert.Equal(1, OnScreen(game, "tab_063_0"));
		Tap(game, "tab_064_1");									// the circle's: in none
		Assert.Equal(1, OnScreen(game, "ランキングに参加していません"));

		Tap(game, "button_210_0");								// the rules
		Assert.Equal(1, OnScreen(game, "ルール説明"));
		Assert.Equal(1, OnScreen(game, "期間中のスコアで順位が決まります。"));
		Tap(game, "button_209_0");
		Tap(game, "button_211_0");								// the prizes
		Assert.Equal(1, OnScreen(game, "賞品一覧"));
		Assert.Equal(1, OnScreen(game, "text=\"1位\""));
		Assert.Equal(1, OnScreen(game, "text=\"30ダイヤ\""));
		BackToTheList();

		// One's result of a finished ranking, from the list: its image, its result button, the title and the explanation.
		void Result(string image, string button, string title, string explain)
		{
			Tap(game, image);
			Tap(game, button);
			Assert.Equal(1, OnScreen(game, title));
			Assert.Equal(1, OnScreen(game, explain));
		}
		void BackToTheList()
		{
			Tap(game, "button_209_0");
			Tap(game, "button_213_0");
		}
		void HarvestResult(string explain)						// the harvest ranking: last week's result
		{
			Result("ranking/ranking_1.png", "button_212_0", "収穫ランキング結果発表", explain);
			BackToTheList();
		}
		HarvestResult("未参加なので報酬を受け取ることができません");	// registered this week
		Assert.DoesNotContain(me.Gifts, g => g.Text == "収穫ランキングの報酬");
		me.Created = me.Created.AddDays(-7);					// as a week of the server's clock gives
		HarvestResult("報酬を受け取りました");
		Assert.Contains(me.Gifts, g => g.Text == "収穫ランキングの報酬");
		HarvestResult("報酬をすでに受け取っています");

		Result("ranking/ranking_3.png", "button_204_0", "text=\"結果発表\"", "未参加なので報酬を受け取ることができません");
		Assert.DoesNotContain(me.Gifts, g => g.Text == "カップルランキングの報酬");
		BackToTheList();
		couple.Married = couple.Married.AddDays(-21);			// as three weeks of the server's clock give
		Result("ranking/ranking_3.png", "button_204_0", "text=\"結果発表\"", "報酬を受け取りました");
		Assert.Equal(1, OnScreen(game, "text=\"ダイヤ 10ダイヤ\""));		// the prize of ranks 2 and 3
		Assert.Contains(me.Gifts, g => g.Text == "カップルランキングの報酬");
		Tap(game, "button_251_0");								// share it
		said = Tap(game, "button_252");
		Assert.Contains(said, l => l.StartsWith("SNS ") && l.Contains("カップルランキングで賞品もらっちゃった"));
		Assert.Empty(game.Errors);
	}

	// Cheers the entrant shown under the name: the vote button nearest below it, then yes.
	static List<string> Cheer(GameRun game, string name)
	{
		var screen = game.Dump();
		float[] n = Rect(screen.First(l => l.Contains("text=\"" + name + "\"")));
		float[] b = screen.Where(l => l.Contains("button_216_0")).Select(Rect).OrderBy(r => Math.Abs(r[0] - n[0] - n[2] / 2)).First();
		TapAt(game, b[0] + b[2] / 2, b[1] + b[3] / 2);
		return Tap(game, "button_022_0");
	}

	// From the ranking list: the avatar contest's table, then its entrants.
	static void ToContest(GameRun game)
	{
		Tap(game, "ranking/ranking_2.png");
		Tap(game, "button_335_0");
	}

	[Fact]
	public void AvatarContestBrowseSearchVoteAndEnter()
	{
		using var game = new GameRun();
		var said = new List<string>();
		var me = ToFarm(game, "Sayaka", said);
		var w = game.Server.World;
		me.Level = 3;											// cheering starts at farm level 3
		Menu(game, "button_143_0");								// the farm again: the level arrives
		ToRankings(game);
		ToContest(game);
		Assert.Equal(1, OnScreen(game, "text=\"たろう\""));
		Assert.Equal(1, OnScreen(game, "text=\"さくら\""));
		Assert.Contains(game.Server.Log, c => c.Api == "avacon.get_entrant" && c.ResCode == 0);

		Cheer(game, "たろう");
		Assert.Equal(1, OnScreen(game, "エールを送りました！"));
		Assert.Equal(1, OnScreen(game, "たろう「エールありがとう！」"));
		Assert.Equal(13, w.Avacon.Single(e => e.UserId == w.ByName("たろう").Id).Score);
		Tap(game, "button_193_0");
		game.Send("frames 60");
		Tap(game, "button_336_0");								// those cheered today
		Assert.Equal(1, OnScreen(game, "text=\"たろう\""));
		Assert.Equal(0, OnScreen(game, "text=\"さくら\""));
		Tap(game, "button_337_0");								// all entrants again
		Assert.Equal(1, OnScreen(game, "text=\"さくら\""));
		Tap(game, "button_cnt_003");							// the top: さくら 45, はなこ 30 (たろう 13 below)
		Assert.Equal(1, OnScreen(game, "text=\"はなこ\""));
		Assert.Equal(0, OnScreen(game, "text=\"たろう\""));
		w.MakeFriends(me, w.ByName("はなこ"));
		Tap(game, "button_cnt_002");							// friends: はなこ alone
		Assert.Equal(1, OnScreen(game, "text=\"はなこ\""));
		Assert.Equal(0, OnScreen(game, "text=\"さくら\""));
		Tap(game, "button_cnt_001");							// all again

		Tap(game, "button_219_0");								// search a user
		Tap(game, "ここをタップして名前入力");
		game.Send("type さくら");
		game.Send("frames 5");
		Tap(game, "button_230_0");
		Assert.Equal(1, OnScreen(game, "text=\"さくら\""));
		Assert.Equal(0, OnScreen(game, "text=\"たろう\""));

		w.AvaconEntryAtr = 9999;								// enter with too little sense: the code's message
		Tap(game, "button_214_0");
		Tap(game, "button_022_0");
		Assert.Equal(1, OnScreen(game, "エントリーに必要なセンス値を満たしていません"));
		Assert.DoesNotContain(w.Avacon, e => e.UserId == me.Id);
		Tap(game, "button_193_0");								// OK: back to the ranking list
		game.Send("frames 60");
		ToContest(game);
		w.AvaconEntryAtr = 0;									// enter
		Tap(game, "button_214_0");
		Tap(game, "button_022_0");
		Assert.Equal(1, OnScreen(game, "アバターコンテストにエントリーしました"));
		Assert.Contains(w.Avacon, e => e.UserId == me.Id);
		Assert.Equal(1, OnScreen(game, "button_218_0"));				// entered

		Tap(game, "button_055_0");								// refresh: one's own entry first
		Cheer(game, "Sayaka");									// cheer oneself: the code's message
		Assert.Equal(1, OnScreen(game, "自分にエールすることはできません"));
		Assert.Equal(0, w.Avacon.Single(e => e.UserId == me.Id).Score);
		Tap(game, "button_193_0");								// OK: the entrants again
		game.Send("frames 60");

		w.ClockOffset = TimeSpan.FromDays(15);					// the cheering period ends meanwhile
		Cheer(game, "たろう");
		Assert.Equal(1, OnScreen(game, "エール期間外です"));
		Assert.Equal(13, w.Avacon.Single(e => e.UserId == w.ByName("たろう").Id).Score);
		Assert.Contains(game.Server.Log, c => c.Api == "avacon.vote" && c.ResCode == 2);
		Assert.Empty(game.Errors);
	}
}
