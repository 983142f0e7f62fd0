/*
 * Shared helpers and tests for the myHome scene. AtFarm first registers a player in one run and
 * quits it. Under the World's lock it then marks the bonus, notices and quests done, and starts a
 * second run on the same server and data folder. That second run enters as a returning player
 * through Title. The first-day gift pop-up still appears and is closed, and the gifts stay for the
 * warehouse tests. ToRoom goes from the farm to the room; each test then checks the server's API
 * log, screen text counts and the player record.
 */
using Xunit;

// The myHome scene (room, clothes, profile, warehouse), reached from the farm as a player does.
public class MyHomeTests
{
	// A new player, then again as a returning player whose pop-ups of the first day are done, so the
	// farm opens with its buttons. Both runs share the first one's server.
	internal static (GameRun first, GameRun game, GameServer.Player me) AtFarm(string name)
	{
		var first = new GameRun();
		StartUpTests.EnterNewPlayer(first, name);
		// The first run is quit before its data folder is reused; it is still returned so the
		// caller disposes it.
		first.Quit();
		var me = first.Server.World.Players.Values.Single(p => p.Name == name);
		lock (first.Server.World) {
			// Bonus and notices are marked done, but LastBonusDay and Gifts are left alone, so the
			// gift pop-up still shows.
			me.BonusPending = false;
			me.NoticesRead.UnionWith(first.Server.World.Notices.Select(n => n.Id));
			foreach (int q in me.Quests.Keys) {
				// Each quest is marked by its negated id in NoticesReceived.
				me.NoticesReceived.Add(-q);
			}
		}
		// Sharing first.DataDir lets the new client read the files the first install wrote, so
		// Title starts the registered player.
		var game = new GameRun(first.Server, first.DataDir);
		Assert.True(game.Until("scene Title"));
		game.Send("frames 10");
		game.TapOn("button_179_0");
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 150");
		// Closing this pop-up leaves the farm's buttons free to tap.
		game.TapOn("button_340_0");							// "a gift for you": close
		game.Send("frames 30");
		return (first, game, me);
	}

	// The farm's "my home" button opens the room.
	internal static void ToRoom(GameRun game)
	{
		game.TapOn("button_012_0");
		// Until reports whether the scene came, and the assert fails the test there if it did not.
		Assert.True(game.Until("scene myHome"));
		game.Send("frames 60");
	}

	// How many things on screen hold the text (lines the game wrapped count as one text).

	[Fact]
	public void RoomShowsTheForecastAndTakesASerialCode()
	{
		var (first, game, me) = AtFarm("Mika");
		using (first) using (game) {
			ToRoom(game);
			Assert.Contains(game.Server.Log, c => c.Api == "user.myroom" && c.ResCode == 0);

			game.TapOn("button_095_0");								// TV
			game.Send("frames 60");
			Assert.Contains(game.Server.Log, c => c.Api == "weather.forecast" && c.ResCode == 0);
			// The forecast labels today and the day after tomorrow once each.
			Assert.Equal(1, game.Count("text=\"今日\""));
			Assert.Equal(1, game.Count("text=\"明後日\""));
			game.TapOn("button_193_0");								// close
			game.Send("frames 30");

			game.TapOn("button_244_0");								// serial codes
			game.Send("frames 60");
			game.TapOn("serial_1.png");
			game.Send("frames 60");
			Assert.Equal(1, game.Count("はじめてキャンペーン\""));
			game.TapOn("parts_024");
			game.Send("type WRONGCODE");
			game.Send("frames 5");
			game.TapOn("button_197_0");								// send
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"不正なコードです\""));
			// The wrong code is refused, and no serial is recorded as used.
			Assert.Empty(me.SerialsUsed);
			game.TapOn("button_193_0");								// back to the list
			game.Send("frames 60");
			game.TapOn("serial_1.png");
			game.Send("frames 60");
			game.TapOn("parts_024");
			// "welcome" is accepted for serial 1 and sends a 1000-unit campaign gift to the gift
			// box.
			game.Send("type welcome");
			game.Send("frames 5");
			game.TapOn("button_197_0");
			game.Send("frames 60");
			Assert.Equal(1, game.Count("ギフトボックスに送られました"));
			Assert.Contains(1, me.SerialsUsed);
			Assert.Contains(me.Gifts, g => g.Text == "はじめてキャンペーン" && g.Num == 1000);
			// Two closes are needed: one for the success window, then one for the serial list.
			game.TapOn("button_193_0");								// success: close
			game.Send("frames 30");
			game.TapOn("button_193_0");								// list: close
			game.Send("frames 30");

			game.TapOn("button_094_0");								// ranking
			Assert.True(game.Until("scene Ranking"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void RoomBannersOpenANoticeAWebPageAndTheGiftBox()
	{
		var (first, game, me) = AtFarm("Nana");
		using (first) using (game) {
			var notices = game.Server.World.Notices;
			// Banner images count from 1 while Notices counts from 0: notices[1] is banner_2.png
			// and notices[2] is banner_3.png.
			notices[1].Banner = 17;									// a web page
			notices[1].BannerParam = "event/spring";
			notices[2].Banner = 6;									// the gift box
			ToRoom(game);

			// The room may already show this text, so the count is taken first and the notice must
			// add exactly one.
			int board = game.Count("text=\"農園婚活へようこそ\"");		// the first banner's text in the room
			game.TapOn("parts_083");								// the banner list
			game.Send("frames 60");
			game.TapOn("banner_1.png");								// notice 1
			game.Send("frames 60");
			Assert.Contains(game.Server.Log, c => c.Api == "notice.text" && c.ResCode == 0);
			Assert.Equal(board + 1, game.Count("text=\"農園婚活へようこそ\""));
			game.TapOn("button_193_0");								// close
			game.Send("frames 60");

			game.TapOn("parts_083");
			game.Send("frames 60");
			// Send returns the output lines; the WebView line carries the notice's BannerParam.
			var shown = game.Send("tapon banner_2.png");
			Assert.Contains(shown, l => l.StartsWith("WebView load") && l.Contains("event/spring"));
			game.TapOn("button_193_0");								// close
			game.Send("frames 60");

			game.TapOn("parts_083");
			game.Send("frames 60");
			game.TapOn("banner_3.png");
			game.Send("frames 90");
			// The gift-box banner opens the box inside myHome with no scene change.
			Assert.Equal("myHome", game.Scene);
			Assert.Contains(game.Server.Log, c => c.Api == "present.list" && c.ResCode == 0);
			Assert.Equal(1, game.Count("はじめてのプレゼントです"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void RoomLeadsToTheFarmAndTheRestaurant()
	{
		var (first, game, me) = AtFarm("Yui");
		using (first) using (game) {
			ToRoom(game);
			game.TapOn("button_096_0");								// to the farm
			Assert.True(game.Until("scene MainFarm"));
			game.Send("frames 90");
			ToRoom(game);
			game.TapOn("button_295_0");								// restaurant
			Assert.True(game.Until("scene Friend"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ClothesAreChangedSavedAndLeadToTheGacha()
	{
		var (first, game, me) = AtFarm("Rina");
		using (first) using (game) {
			ToRoom(game);
			game.TapOn("button_093_0");								// clothes
			game.Send("frames 90");
			Assert.Contains(game.Server.Log, c => c.Api == "avatar.get_status" && c.ResCode == 0);
			Assert.Equal(1, game.Count("text=\"女の子のトップス1\""));
			// Tapping another top swaps the preview; only saving sends avatar.change.
			game.TapOn("avatar_00002052_0");						// another top
			game.Send("frames 30");
			Assert.Equal(1, game.Count("text=\"女の子のトップス2\""));
			game.TapOn("button_208_0");								// save
			game.Send("frames 30");
			game.TapOn("button_022_0");								// yes
			game.Send("frames 60");
			Assert.Contains(game.Server.Log, c => c.Api == "avatar.change" && c.ResCode == 0);
			Assert.Equal(1, game.Count("text=\"着替えを保存しました\""));
			Assert.Contains(2052, me.Wear);
			// After saving, Wear holds 2052 in place of 2051.
			Assert.DoesNotContain(2051, me.Wear);
			game.TapOn("button_184_0");								// to the gacha
			Assert.True(game.Until("scene Gacha"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void OwnProfileEditsTheGreetingAndTheBirthdayAndShowsRankingsAndBlocks()
	{
		var (first, game, me) = AtFarm("Emi");
		using (first) using (game) {
			var taro = game.Server.World.Players.Values.Single(p => p.Name == GameServer.Seed.TARO);
			// Taro is blocked before the profile opens, so blacklist.get lists him.
			me.Black.Add(taro.Id);
			ToRoom(game);
			game.TapOn("button_091_0");								// profile
			game.Send("frames 90");
			Assert.Contains(game.Server.Log, c => c.Api == "user.get_profile" && c.ResCode == 0);
			Assert.Equal(1, game.Count("text=\"Emi\""));

			// The greeting has no image to tap by name, so it is tapped by position.
			game.Tap(500, 150);										// the greeting (a hit area without image)
			game.Send("frames 60");
			game.TapOn("parts_133");								// the comment field
			// An empty comment is refused by the client, so user.set_comment is never called.
			game.Send("type ");
			game.Send("frames 5");
			game.TapOn("button_039_0");								// change
			game.Send("frames 10");
			Assert.Equal(1, game.Count("text=\"コメントが入力されていません\""));
			Assert.DoesNotContain(game.Server.Log, c => c.Api == "user.set_comment");
			game.TapOn("parts_133");
			game.Send("type よろしくね");
			game.Send("frames 5");
			game.TapOn("button_039_0");
			game.Send("frames 60");
			Assert.Equal("よろしくね", me.Comment);
			game.TapOn("button_193_0");								// close
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"よろしくね\""));

			// The birthday button flips BirthPublic, so any change from the earlier value passes.
			int birth = me.BirthPublic;
			game.TapOn("button_322_");								// birthday public/private
			game.Send("frames 60");
			Assert.Contains(game.Server.Log, c => c.Api == "user.set_birth" && c.ResCode == 0);
			Assert.NotEqual(birth, me.BirthPublic);

			game.TapOn("button_236_0");								// ranking history
			game.Send("frames 60");
			Assert.Contains(game.Server.Log, c => c.Api == "ranking.result_list" && c.ResCode == 0);
			game.Send("dump");
			game.TapOn("button_193_0");
			game.Send("frames 60");

			game.TapOn("button_237_0");								// block list
			game.Send("frames 60");
			Assert.Contains(game.Server.Log, c => c.Api == "blacklist.get" && c.ResCode == 0);
			Assert.Equal(1, game.Count("text=\"" + GameServer.Seed.TARO + "\""));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void WarehouseSellsCropsAndSellingMoreThanOwnedGivesTheMessageOnce()
	{
		var (first, game, me) = AtFarm("Aya");
		using (first) using (game) {
			ToRoom(game);
			game.TapOn("button_092_0");								// warehouse (crops)
			game.Send("frames 90");
			Assert.Contains(game.Server.Log, c => c.Api == "user.get_item" && c.ResCode == 0);
			// A new player starts with 3 crop kinds in 10 slots.
			Assert.Equal(1, game.Count("text=\"作物倉庫容量 3/10\""));
			long money = me.Money;
			game.TapOn("crop_0000001_0");							// carrot seeds, all 10
			game.Send("frames 60");
			// All 10 carrot seeds total 60, 6 each.
			Assert.Equal(1, game.Count("text=\"合計 60マリー\""));
			game.TapOn("button_022_0");								// sell
			game.Send("frames 10");
			Assert.Equal(1, game.Count("text=\"にんじんのタネを10個、売却し60マリーになりました\""));
			Assert.Equal(0, me.CropRow(1)[0]);
			Assert.Equal(money + 60, me.Money);
			game.Send("frames 90");

			game.TapOn("crop_0000002_0");							// 5 seeds on screen ...
			game.Send("frames 60");
			lock (game.Server.World) {
				// The screen still offers 5 seeds, but the server now holds 2, so user.sell_item
				// answers 2 and the count stays 2.
				me.CropRow(2)[0] = 2;								// ... but 2 left on the server
			}
			game.TapOn("button_022_0");
			game.Send("frames 30");
			Assert.Contains(game.Server.Log, c => c.Api == "user.sell_item" && c.ResCode == 2);
			Assert.Equal(1, game.Count("text=\"アイテムを所持していません\""));
			Assert.Equal(2, me.CropRow(2)[0]);
			Assert.Empty(game.Errors);
		}
	}
}
