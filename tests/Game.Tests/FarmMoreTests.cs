using GameServer;
using Xunit;
using static FarmTests;

// The rest of the farm's jobs (MainFarm): items, objects, the house, farm levels and status points,
// weather, the overlay, the pop-up chain, other farms; and the rules they rest on.
public class FarmMoreTests
{
	// Open the item menu of a crop, pick the item (on its tab), yes, tap the crop, decide.
	static void UseItem(GameRun game, int fieldId, string tab, string item)
	{
		TapSquare(game, fieldId);
		game.TapOn("button_155_0");
		game.Send("frames 30");
		if (tab != null) {
			game.TapOn(tab);
			game.Send("frames 30");
		}
		game.TapOn(item);
		game.Send("frames 30");
		game.TapOn("button_022_0");							// yes
		game.Send("frames 30");
		TapSquare(game, fieldId);
		game.Send("frames 60");
		game.TapOn("button_018_0");
		game.Send("frames 90");
	}

	[Fact]
	public void CropItemsGuardFertiliseAndFixTheRank()
	{
		using var game = new GameRun();
		var me = Enter(game, "Emi");
		Crops(game, me);
		var crop = me.Farm.Crops[0];						// a strawberry just planted (900 s)

		UseItem(game, 0, "tab_058", "item_0000002");		// worm guard
		Assert.True(crop.Guard);
		UseItem(game, 0, null, "item_0000003");				// fertiliser: 10 minutes of growth
		Assert.True(crop.Growth >= 600);
		Assert.False(crop.Worm);
		lock (game.Server.World) {
			me.Items[6] = 2;
		}
		Reload(game);
		UseItem(game, 0, "tab_072", "item_0000006");		// rank fix: S
		Assert.Equal(3, crop.Rank);
		Assert.Equal(3, game.Server.Log.Count(c => c.Api == "farm.use_item" && c.ResCode == 0));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { me.Items[2], me.Items[3], me.Items[6] });

		TapSquare(game, 0);									// the crop's info: growth and guard left
		Assert.Equal(1, Count(game, "収穫まで 00時間04分"));
		Assert.Equal(1, Count(game, "虫除けスプレー"));
		Assert.Equal(1, Count(game, "残り 23時間59分"));
		game.TapOn("button_155_0");							// the rank is fixed already: its message
		game.Send("frames 30");
		game.TapOn("tab_072");
		game.Send("frames 30");
		game.TapOn("item_0000006");
		game.Send("frames 30");
		game.TapOn("button_022_0");
		game.Send("frames 30");
		TapSquare(game, 0);
		Assert.Equal(1, Count(game, "すでに使っているため使用できま"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AScarecrowKeepsTheBirdsAway()
	{
		using var game = new GameRun();
		var me = Enter(game, "Sae");
		Crops(game, me);

		game.TapOn("icon_013_0");							// FarmRightGUI: the scarecrow
		game.Send("frames 30");
		game.TapOn("item_0000004");
		game.Send("frames 30");
		Assert.True(Shows(game, "text=\"かかし\""));
		game.TapOn("button_022_0");							// yes
		game.Send("frames 120");
		Assert.Contains(game.Server.Log, c => c.Api == "farm.use_farm_item" && c.ResCode == 0);
		Assert.Equal(0, me.Items[4]);
		Assert.True(me.Farm.ScarecrowUntil > game.Server.World.Now.AddHours(23));
		Assert.Equal(1, me.Farm.Crops[2].Bird);				// the bird on the strawberry went
		Assert.True(Shows(game, "text=\"23:59\""));			// the scarecrow's time left
		Assert.Empty(game.Errors);
	}
}
