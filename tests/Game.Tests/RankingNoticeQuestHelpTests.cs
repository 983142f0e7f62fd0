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

	static List<string> Tap(GameRun game, params string[] parts)
	{
		game.TapOn(parts);
		return game.Send("frames 60");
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
		game.Tap(r[0] + 10, r[1] + r[3] / 2);
		return game.Send("frames 60");
	}

	static int OnScreen(GameRun game, string text) => game.Dump().Count(l => l.Contains(text));

	static List<string> Menu(GameRun game, string button)
	{
		Tap(game, "button_085_0");
		game.TapOn(button);
		return game.Send("frames 120");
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
}
