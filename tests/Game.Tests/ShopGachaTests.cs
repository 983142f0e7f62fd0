using Xunit;

// The Shop (goods for マリー and ダイヤ, the buy result and its links, the diamond shop and billing)
// and the Gacha, reached from the farm's icons as a player does.
public class ShopGachaTests
{
	// A new player on the farm, its start pop-ups (login bonus, notice, quests, presents) closed.
	static GameRun OnFarm(string name)
	{
		var game = new GameRun();
		StartUpTests.EnterNewPlayer(game, name);
		ClosePopups(game);
		return game;
	}

	static void ClosePopups(GameRun game)
	{
		for (int i = 0; i < 10; i++) {
			var screen = game.Dump();
			if (screen.Any(l => l.Contains("button_014_0"))) {				// the farm's shop icon
				return;
			}
			string close = new[] { "button_193_0", "button_118_0", "button_340_0" }.FirstOrDefault(b => screen.Any(l => l.Contains(b)));
			if (close != null) {
				game.TapOn(close);
			}
			game.Send("frames 100");
		}
		throw new InvalidOperationException("the farm's icons never showed:\n" + string.Join("\n", game.Dump()));
	}

	static GameServer.Player Me(GameRun game, string name) => game.Server.World.Players.Values.Single(p => p.Name == name);

	static int Count(GameRun game, string text) => game.Dump().Count(l => l.Contains(text));

	static void Open(GameRun game, string icon, string scene)
	{
		game.TapOn(icon);
		Assert.True(game.Until("scene " + scene));
		game.Send("frames 100");
	}

	// Buys in the list on screen: the first row, yes in the confirmation.
	static void BuyFirstRow(GameRun game, string row)
	{
		game.TapOn(row);
		game.Send("frames 30");
		Assert.Equal(1, Count(game, "購入しますか？"));
		game.TapOn("button_022_0");
		game.Send("frames 60");
	}

	[Fact]
	public void GoodsForMoneyAreBoughtAndTheResultLinksToFarmAndWarehouse()
	{
		using var game = OnFarm("Sayo");
		var me = Me(game, "Sayo");
		int seeds = me.CropRow(1)[0], drinks = me.Items.GetValueOrDefault(1);

		Open(game, "button_014_0", "Shop");
		game.TapOn("button_129_0");											// the マリー shop
		game.Send("frames 60");
		Assert.Contains(game.Dump(), l => l.Contains("text=\"10マリー\""));		// the New tab: carrot seeds
		BuyFirstRow(game, "parts_059");
		Assert.Equal(1, Count(game, "購入しました"));
		Assert.Equal(2990, me.Money);
		Assert.Equal(seeds + 1, me.CropRow(1)[0]);
		game.TapOn("button_221_0");											// seeds: to the farm
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 100");

		ClosePopups(game);
		Open(game, "button_014_0", "Shop");
		game.TapOn("button_129_0");
		game.Send("frames 60");
		game.TapOn("tab_053");												// the item tab
		game.Send("frames 30");
		Assert.Contains(game.Dump(), l => l.Contains("text=\"HPドリンク\""));
		BuyFirstRow(game, "parts_059");
		Assert.Equal(2940, me.Money);
		Assert.Equal(drinks + 1, me.Items.GetValueOrDefault(1));
		game.TapOn("button_092_0");											// an HP drink: to the warehouse
		Assert.True(game.Until("scene myHome"));

		Assert.Equal(2, game.Server.Log.Count(c => c.Api == "shop.buy" && c.ResCode == 0));
		Assert.Contains(game.Server.Log, c => c.Api == "shop.get_product" && c.ResCode == 0);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TooLittleMoneyGivesTheCodesMessageOnceAndGoodsForDiamondsLinkToClothes()
	{
		using var game = OnFarm("Mio");
		var me = Me(game, "Mio");

		// Spent elsewhere: the game still shows 3000 マリー, the server refuses the buy.
		me.Money = 5;
		Open(game, "button_014_0", "Shop");
		game.TapOn("button_129_0");											// the マリー shop
		game.Send("frames 60");
		BuyFirstRow(game, "parts_059");
		Assert.Equal(1, Count(game, "マリーが足りません"));
		Assert.Contains(game.Server.Log, c => c.Api == "shop.buy" && c.ResCode == 2);
		Assert.Equal(5, me.Money);
		game.TapOn("button_193_0");											// ok: the shop again
		game.Send("frames 100");

		game.TapOn("button_cmd_004_0");										// the ダイヤ goods
		game.Send("frames 60");
		game.TapOn("tab_052");												// the avatar tab
		game.Send("frames 30");
		BuyFirstRow(game, "parts_059");
		Assert.Equal(1, Count(game, "購入しました"));
		Assert.Equal(90, me.Gold);
		Assert.Equal(1, me.Avatars.GetValueOrDefault(1092));
		game.TapOn("button_093_0");											// clothes
		Assert.True(game.Until("scene myHome"));
		Assert.Empty(game.Errors);
	}
}
