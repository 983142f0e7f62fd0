using System.Globalization;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

// The farm (MainFarm): the farm jobs played through the player against the server stand-in, and
// the rules they rest on.
public class FarmTests
{
	// A new player on their farm with the first day's pop-ups already seen, so the farm is idle.
	internal static Player Enter(GameRun game, string name)
	{
		StartUpTests.EnterNewPlayer(game, name);
		var w = game.Server.World;
		Player me;
		lock (w) {
			me = w.Players.Values.Single(p => p.Name == name);
			me.Gifts.Clear();
			foreach (var n in w.Notices) me.NoticesRead.Add(n.Id);
			foreach (int q in me.Quests.Keys) me.NoticesReceived.Add(-q);
			me.BonusPending = false;
		}
		Reload(game);
		return me;
	}

	internal static void Reload(GameRun game)
	{
		game.Send("load MainFarm");
		game.Send("frames 90");
	}

	// The screen point of a farm square (its id in the farm_field rows: x 9.., y 10.. on the
	// 28-wide grid), measured from a square the dump shows: a step in x goes up-left, in y up-right.
	internal static (float X, float Y) Square(GameRun game, int fieldId)
	{
		foreach (string l in game.Dump()) {
			Match m = Regex.Match(l, @"\[(-?\d+),(-?\d+) 0x0\] obj=(?:fieldObj|cropObj)_(\d+)");
			if (!m.Success) {
				continue;
			}
			int no = int.Parse(m.Groups[3].Value);
			int dx = (9 + fieldId % 10) - no % 28, dy = (10 + fieldId / 10) - no / 28;
			return (float.Parse(m.Groups[1].Value) - 28.7f * dx + 28.7f * dy,
				float.Parse(m.Groups[2].Value) + 14.35f * dx + 14.35f * dy);
		}
		throw new InvalidOperationException("no farm square on screen");
	}

	internal static void TapSquare(GameRun game, int fieldId)
	{
		var (x, y) = Square(game, fieldId);
		game.Tap(x, y);
		game.Send("frames 45");
	}

	// Tap a square, its action button, the squares, then decide (the info bar's button_018).
	internal static void Act(GameRun game, string button, params int[] fieldIds)
	{
		TapSquare(game, fieldIds[0]);
		game.TapOn(button);
		game.Send("frames 30");
		foreach (int f in fieldIds) {
			TapSquare(game, f);
		}
		game.Send("frames 60");
		game.TapOn("button_018_0");
		game.Send("frames 90");
	}

	internal static bool Shows(GameRun game, string part) => game.Dump().Any(l => l.Contains(part));

	// Plow, plant; then the phone sleeps two minutes (pause moves the server's clock too): the bird and
	// the worms the farm shows are the server's as well, and go.
	[Fact]
	public void PlowLandThenPlantASeedOnIt()
	{
		using var game = new GameRun();
		var me = Enter(game, "Nae");

		Act(game, "button_000_0", 4);						// flat land 4: plow
		Assert.Contains(game.Server.Log, c => c.Api == "farm.plow_field" && c.ResCode == 0);
		Assert.Equal(1, me.Farm.Land[4].Status);
		Assert.True(Shows(game, "obj=fieldObj_293"));
		Assert.True(Shows(game, "text=\"38/41\""));				// the running event's HP: 80% of 4

		TapSquare(game, 4);
		game.TapOn("button_001_0");							// plant
		game.Send("frames 30");
		game.TapOn("crop_0000001_0");						// the crop menu: carrot seeds
		game.Send("frames 30");
		Assert.True(Shows(game, "text=\"にんじんのタネ\""));	// the detail window
		game.TapOn("button_022_0");							// yes
		game.Send("frames 30");
		TapSquare(game, 4);
		game.Send("frames 60");
		game.TapOn("button_018_0");
		game.Send("frames 90");

		Assert.Contains(game.Server.Log, c => c.Api == "farm.seed" && c.ResCode == 0);
		Assert.Equal(1, me.Farm.Crops[4].CropId);
		Assert.Equal(9, me.CropRow(1)[0]);
		Assert.True(Shows(game, "obj=cropObj_293"));

		game.Send("pause 2");								// the phone sleeps: a bird and worms came, on both sides
		game.Send("frames 90");
		Act(game, "button_154_0", 4);
		game.TapOn("button_193_0");							// close the bird result
		game.Send("frames 60");
		Act(game, "button_003_0", 4);
		Assert.Equal(2, game.Server.Log.Count(c => (c.Api == "farm.repel_bird" || c.Api == "farm.rid_worm") && c.ResCode == 0));
		Assert.True(me.Farm.Crops[4].WormDone && me.Farm.Crops[4].BirdDone);
		Assert.Empty(game.Errors);
	}

	// Crops in each state, set on the server: growing (water, discard), worms, birds, ripe.
	internal static void Crops(GameRun game, Player me)
	{
		var w = game.Server.World;
		lock (w) {
			var now = w.Now;
			FarmRules.Plant(me.Farm, 0, 3, now, me.Id);
			var worm = FarmRules.Plant(me.Farm, 1, 3, now, me.Id);
			worm.Growth = 500;
			worm.Worm = true;
			var bird = FarmRules.Plant(me.Farm, 2, 3, now, me.Id);
			bird.Growth = 700;
			bird.WormDone = true;
			bird.Bird = 2;
			var ripe = FarmRules.Plant(me.Farm, 3, 1, now, me.Id);
			ripe.Growth = 60;
			ripe.WormDone = ripe.BirdDone = true;
			ripe.Bird = 0;
		}
		Reload(game);
	}

	[Fact]
	public void WaterRemoveWormsChaseBirdsAndDiscard()
	{
		using var game = new GameRun();
		var me = Enter(game, "Mio");
		Crops(game, me);

		lock (game.Server.World) {
			me.Farm.Crops[0].Water = 0;
		}
		Act(game, "button_002_0", 0);						// water
		Assert.Contains(game.Server.Log, c => c.Api == "farm.water" && c.ResCode == 0);
		Assert.True(me.Farm.Crops[0].Water > 3000);

		Act(game, "button_003_0", 1);						// worms
		Assert.Contains(game.Server.Log, c => c.Api == "farm.rid_worm" && c.ResCode == 0);
		Assert.False(me.Farm.Crops[1].Worm);

		Act(game, "button_154_0", 2);						// birds: the bird result opens
		Assert.Contains(game.Server.Log, c => c.Api == "farm.repel_bird" && c.ResCode == 0);
		Assert.Equal(0, me.Farm.Crops[2].Bird);
		Assert.True(Shows(game, "text=\"被害はありませんでした。\""));
		game.TapOn("button_193_0");							// close the bird result
		game.Send("frames 60");
		Assert.False(Shows(game, "―鳥追い払い情報―"));

		Act(game, "button_330_0", 0);						// discard the growing crop
		Assert.Contains(game.Server.Log, c => c.Api == "farm.remove_crop" && c.ResCode == 0);
		Assert.False(me.Farm.Crops.ContainsKey(0));
		Assert.False(Shows(game, "obj=cropObj_289"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void HarvestShowsTheResultAndSellsTheHarvest()
	{
		using var game = new GameRun();
		var me = Enter(game, "Yui");
		Crops(game, me);
		lock (game.Server.World) {							// a second ripe carrot, on square 4
			var twin = FarmRules.Plant(me.Farm, 4, 1, game.Server.World.Now, me.Id);
			twin.Growth = 60;
			twin.WormDone = twin.BirdDone = true;
			twin.Bird = 0;
		}
		Reload(game);

		Act(game, "button_004_0", 3, 4);					// harvest both carrots
		Assert.Contains(game.Server.Log, c => c.Api == "farm.harvest" && c.ResCode == 0);
		Assert.False(me.Farm.Crops.ContainsKey(3));
		Assert.Equal(2, Count(game, "倉庫へ運ばれました"));		// the harvest result: a row each
		Assert.Equal(4, me.CropRow(1)[2]);					// two of rank A each in the warehouse

		game.TapOn("button_199_0");							// sell the harvest: each row its price
		game.Send("frames 60");
		Assert.Contains(game.Server.Log, c => c.Api == "user.sell_crop" && c.ResCode == 0);
		Assert.Equal(2, Count(game, "80マリーで売却"));
		Assert.Equal(0, me.CropRow(1)[2]);
		Assert.Equal(3000 + 2 * 80, me.Money);

		game.TapOn("button_203_0");							// enlarge the warehouse from there
		game.Send("frames 30");
		Assert.True(Shows(game, "倉庫を拡張します"));
		game.TapOn("button_022_0");							// yes
		game.Send("frames 60");
		Assert.Contains(game.Server.Log, c => c.Api == "house.extend_item_capacity" && c.ResCode == 0);
		Assert.Equal(1, me.ExCapStep);
		Assert.Equal(90, me.Gold);
		var screen = game.Dump();							// back on the farm, with the message
		Assert.Contains(screen, l => l.Contains("text=\"倉庫を拡張しました\""));
		Assert.Contains(screen, l => l.Contains("text=\"3160\""));
		Assert.Contains(screen, l => l.Contains("text=\"90\""));
		Assert.Empty(game.Errors);
	}

	// How many texts on screen start with this (long texts wrap).
	internal static int Count(GameRun game, string text) => game.Dump().Count(l => l.Contains("text=\"" + text));

	[Fact]
	public void AMistakeGivesItsMessageOnceAndCancelSendsNothing()
	{
		using var game = new GameRun();
		var me = Enter(game, "Rin");
		Crops(game, me);

		TapSquare(game, 0);
		game.TapOn("button_002_0");							// water mode
		game.Send("frames 30");
		TapSquare(game, 1);									// a crop with worms
		Assert.Equal(1, Count(game, "虫が付いているので水をあげられま"));
		game.Send("frames 60");
		game.TapOn("button_329_0");							// cancel
		game.Send("frames 60");
		Assert.DoesNotContain(game.Server.Log, c => c.Api == "farm.water");
		Assert.False(Shows(game, "button_329_0"));
		Assert.True(me.Farm.Crops[1].Worm);

		lock (game.Server.World) {
			me.SetAp(game.Server.World.Now, 2);
		}
		Reload(game);
		TapSquare(game, 4);
		game.TapOn("button_000_0");							// plow with 2 HP: the HP window instead
		game.Send("frames 30");
		Assert.Equal(1, Count(game, "HP 2/41"));
		Assert.Equal(1, Count(game, "10ダイヤで全回復！"));
		game.TapOn("button_193_0");							// close it
		game.Send("frames 60");
		Assert.Equal(0, Count(game, "HP 2/41"));
		Assert.DoesNotContain(game.Server.Log, c => c.Api == "farm.plow_field");
		Assert.Equal(0, me.Farm.Land[4].Status);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheFarmsButtonsLeadToTheirScenes()
	{
		using var game = new GameRun();
		Enter(game, "Aoi");
		// FarmUpGUI: home, restaurant, shop, gacha, quest, own board; FarmRightGUI: notices
		var buttons = new[] { ("button_012_0", "myHome"), ("button_013_0", "Friend"), ("button_014_0", "Shop"),
			("button_015_0", "Gacha"), ("button_016_0", "Quest"), ("button_084_0", "BBS"), ("button_106_0", "Notice") };
		foreach (var (button, scene) in buttons) {
			game.TapOn(button);
			Assert.True(game.Until("scene " + scene), button);
			Reload(game);
		}
		Assert.Empty(game.Errors);
	}

	// The HP cost of an action (AppUserData): snow raises it, the tile percent scales it, it never
	// falls under 1, and spending down to exactly 0 HP is allowed.
	[Fact]
	public void ApCostRules()
	{
		var u = new AppUserData();
		int flat = AppDefine.FARM_FIELD_FROM_FLAT_AP;
		Assert.Equal(flat, u.getApCost(flat, WeatherEnum.Sunny, 1, 1, 100));
		Assert.Equal((int)(flat * AppDefine.FARM_SNOW_ADD_AP), u.getApCost(flat, WeatherEnum.Snow, 1, 1, 100));
		Assert.Equal(flat / 2, u.getApCost(flat, WeatherEnum.Sunny, 1, 1, 50));
		Assert.Equal(1, u.getApCost(flat, WeatherEnum.Sunny, 1, 1, 1));
		u.m_user.setAp(flat);
		Assert.True(u.checkApAction(flat, WeatherEnum.Sunny, 1, 1, 100));
		Assert.False(u.checkApAction(flat + 1, WeatherEnum.Sunny, 1, 1, 100));
		Assert.True(u.setSubAP(flat, WeatherEnum.Sunny, 1, 1, 100));
		Assert.Equal(0, u.m_user.ap);
		Assert.False(u.setSubAP(1, WeatherEnum.Sunny, 1, 1, 100));
		Assert.Equal(0, u.m_user.ap);
	}
}
