using Xunit;

// The Shop (goods for マリー and ダイヤ, the buy result and its links, the diamond shop and billing)
// and the Gacha, reached from the farm's icons as a player does.
public class ShopGachaTests
{
	// A new player on the farm, its start pop-ups (login bonus, notice, quests: taken, presents) closed.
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

	// How many lines on screen show the text (line breaks of a wrapped text ignored).

	static void Open(GameRun game, string icon, string scene)
	{
		game.TapOn(icon);
		Assert.True(game.Until("scene " + scene));
		game.Send("frames 100");
	}

	// Buys in the list on screen: the first row, `more` steps of the quantity's right arrow (it steps
	// while held), yes in the confirmation. Returns what was printed.
	static List<string> BuyFirstRow(GameRun game, string row, int more = 0)
	{
		game.TapOn(row);
		game.Send("frames 30");
		Assert.Equal(1, game.Count("購入しますか？"));
		for (int i = 0; i < more; i++) {
			string line = game.Dump().First(l => l.Contains("button_142_0"));
			float[] r = line.Substring(7, line.IndexOf(']') - 7).Split(',', ' ', 'x').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			game.Send(FormattableString.Invariant($"drag {r[0] + r[2] / 2} {r[1] + r[3] / 2} {r[0] + r[2] / 2} {r[1] + r[3] / 2}"));
		}
		return TapAndWatch(game, "button_022_0");
	}

	// Taps the first thing on screen holding the text (the player's tapon) and returns what the tap
	// and the next frames printed.
	static List<string> TapAndWatch(GameRun game, string text)
	{
		var printed = game.Send("tapon " + text);
		printed.AddRange(game.Send("frames 60"));
		return printed;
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
		BuyFirstRow(game, "parts_059", 2);									// 3 of them
		Assert.Equal(1, game.Count("購入しました"));
		Assert.Equal(1, game.Count("購入数:3個"));
		Assert.Equal(2970, me.Money);
		Assert.Equal(seeds + 3, me.CropRow(1)[0]);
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
		Assert.Equal(2920, me.Money);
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
		Assert.Equal(1, game.Count("マリーが足りません"));
		Assert.Contains(game.Server.Log, c => c.Api == "shop.buy" && c.ResCode == 2);
		Assert.Equal(5, me.Money);
		game.TapOn("button_193_0");											// ok: the shop again
		game.Send("frames 100");
		var printed = TapAndWatch(game, "AvatarObject(Clone)");				// the offer wall
		Assert.Contains(printed, l => l.Contains("content is not ready"));

		game.TapOn("button_cmd_004_0");										// the ダイヤ goods
		game.Send("frames 60");
		game.TapOn("tab_052");												// the avatar tab
		game.Send("frames 30");
		BuyFirstRow(game, "parts_059");
		Assert.Equal(1, game.Count("購入しました"));
		Assert.Equal(90, me.Gold);
		Assert.Equal(1, me.Avatars.GetValueOrDefault(1092));
		game.TapOn("button_093_0");											// clothes
		Assert.True(game.Until("scene myHome"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void DiamondsAskTheAgeGoToTheBillingStandInAndStayUnpaid()
	{
		using var game = OnFarm("Rin");
		var me = Me(game, "Rin");

		Open(game, "button_014_0", "Shop");
		game.TapOn("button_130_0");											// buy ダイヤ
		game.Send("frames 60");
		Assert.Contains(game.Server.Log, c => c.Api == "billing.get_item" && c.ResCode == 0);
		Assert.Contains(game.Dump(), l => l.Contains("text=\"ダイヤ100個\""));
		Assert.Equal(1, game.Count("年齢の確認が必要です"));
		game.TapOn("20歳以上");
		game.Send("frames 60");
		Assert.Equal(0, game.Count("年齢の確認が必要です"));

		var printed = BuyFirstRow(game, "parts_081");
		Assert.Contains(printed, l => l.StartsWith("Billing buy diamond_010"));
		Assert.Equal(1, game.Count("ダイヤを購入することはできません"));		// the not-bought path
		Assert.Equal(100, me.Gold);
		Assert.DoesNotContain(game.Server.Log, c => c.Api == "billing.verify");
		game.TapOn("button_023_0");											// no: back to the list
		game.Send("frames 60");

		printed = TapAndWatch(game, "button_187_0");						// 資金決済法に基づく表示
		Assert.Contains(printed, l => l.StartsWith("WebView load") && l.Contains("/html/actOnSettlementOfFunds.html"));
		game.TapOn("button_118_0");											// close the page
		game.Send("frames 60");
		// The offer wall: its button draws nothing (its animation sits on it); the stand-in has no
		// content, so the game stays as it is.
		printed = TapAndWatch(game, "AvatarObject(Clone)");
		Assert.Contains(printed, l => l.Contains("content is not ready"));
		Assert.Contains(game.Dump(), l => l.Contains("text=\"ダイヤ100個\""));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void APendingReceiptIsSentAgainAtTheTitleAndRefused()
	{
		using var first = new GameRun();
		StartUpTests.EnterNewPlayer(first, "Kei");
		first.Quit();
		// What the billing plug-in keeps for a purchase not yet verified: "purchaseData;signature".
		string receipt = Path.Combine(first.DataDir, "_InAppPurchase");
		File.WriteAllText(receipt, "{\"orderId\":\"GPA.0001\",\"productId\":\"diamond_010\"};c2lnbmF0dXJl");

		using var again = new GameRun(first.Server, first.DataDir);
		Assert.True(again.Until("scene Title"));
		again.Send("frames 10");
		again.TapOn("button_179_0");
		Assert.True(again.Until("scene MainFarm"));
		Assert.Equal(2, Assert.Single(first.Server.Log, c => c.Api == "billing.verify").ResCode);
		Assert.False(File.Exists(receipt));
		Assert.Equal(100, Me(first, "Kei").Gold);
	}

	// Draws once on the list on screen: the draw button, yes, the show, and the result window.
	static void Draw(GameRun game, string button)
	{
		game.TapOn(button);
		game.Send("frames 30");
		Assert.Equal(1, game.Count("ガチャりますか？"));
		game.TapOn("button_022_0");
		game.Send("frames 200");
	}

	[Fact]
	public void GachaListRatesDrawSellAgainBackAndKeep()
	{
		using var game = OnFarm("Nana");
		var me = Me(game, "Nana");

		Open(game, "button_015_0", "Gacha");
		Assert.Contains(game.Server.Log, c => c.Api == "gacha.get_gacha" && c.ResCode == 0);
		Assert.Contains(game.Server.Log, c => c.Api == "user.get_item" && c.ResCode == 0);
		Assert.Equal(1, game.Count("1回300マリー"));

		game.TapOn("btn_look_0");											// the prize list
		game.Send("frames 60");
		Assert.Contains(game.Server.Log, c => c.Api == "gacha.prize_list" && c.ResCode == 0);
		Assert.Contains(game.Dump(), l => l.Contains("text=\"女の子の羽1\""));
		game.TapOn("button_266_0");											// the rates
		game.Send("frames 60");
		Assert.Contains(game.Dump(), l => l.Contains("SSレア…9.45% Sレア…23.62% レア…66.93%\""));
		game.TapOn("button_193_0");
		game.Send("frames 60");
		game.TapOn("button_193_0");
		game.Send("frames 60");

		Draw(game, "btn_1gacha_m_0");
		Assert.Equal(2700, me.Money);
		var prize = Assert.Single(me.GachaPending);
		game.TapOn("button_240_0");											// sell it at once
		game.Send("frames 30");
		game.TapOn("button_022_0");
		game.Send("frames 60");
		Assert.Empty(me.GachaPending);
		Assert.True(me.Money > 2700);
		Assert.Equal(1, game.Count("売却価格 : " + (me.Money - 2700) + "マリー"));
		game.TapOn("button_193_0");											// ok: the list again
		game.Send("frames 60");
		Assert.Equal(1, game.Count("1回300マリー"));

		foreach (string button in new[] { "button_184_0", "button_181_0" }) {	// back; draw again: kept in the gift box
			long money = me.Money;
			int kept = me.Gifts.Count;
			Draw(game, "btn_1gacha_m_0");
			prize = Assert.Single(me.GachaPending);
			game.TapOn(button);
			game.Send("frames 60");
			Assert.Empty(me.GachaPending);
			Assert.Equal(kept + 1, me.Gifts.Count);
			Assert.Equal(money - 300, me.Money);
			Assert.Equal(1, game.Count("1回300マリー"));
		}

		Draw(game, "btn_1gacha_m_0");
		Assert.Single(me.GachaPending);
		game.TapOn("button_241_0");											// keep: to the gift box, where it is
		Assert.True(game.Until("scene myHome"));
		game.Send("frames 100");
		Assert.Empty(me.GachaPending);
		Assert.Equal(3, game.Count("ガチャの景品"));
		Assert.Equal(4, game.Server.Log.Count(c => c.Api == "gacha.exec" && c.ResCode == 0));
		Assert.Equal(4, game.Server.Log.Count(c => c.Api == "gacha.commit" && c.ResCode == 0));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void GachaMistakesGiveTheCodesMessageOnceAndItsShopsOpen()
	{
		using var game = OnFarm("Yui");
		var me = Me(game, "Yui");
		Open(game, "button_015_0", "Gacha");

		me.Tickets = 0;														// used up elsewhere
		Draw(game, "btn_gacha_ticket_0");
		Assert.Equal(1, game.Count("チケットが足りません"));
		game.TapOn("button_193_0");
		game.Send("frames 60");

		me.GachaBought[22] = 1;												// the 10-draw: once only
		Draw(game, "btn_11gacha_m_0");
		Assert.Equal(1, game.Count("購入制限数を超えます"));
		game.TapOn("button_193_0");
		game.Send("frames 60");

		game.TapOn("btn_standard_0");										// the diamond gachas
		game.Send("frames 30");
		me.Gold = 0;
		Draw(game, "btn_1gacha_0");
		Assert.Equal(1, game.Count("ダイヤが足りません"));
		game.TapOn("button_193_0");
		game.Send("frames 60");
		Assert.Equal(new[] { 6, 5, 4 }, game.Server.Log.Where(c => c.Api == "gacha.exec").Select(c => c.ResCode));
		Assert.Equal(3000, me.Money);
		Assert.Empty(me.GachaPending);

		var printed = TapAndWatch(game, "AvatarObject(Clone)");				// the offer wall
		Assert.Contains(printed, l => l.Contains("content is not ready"));

		Open(game, "button_cmd_003_0", "Shop");								// the マリー shop
		Assert.Contains(game.Dump(), l => l.Contains("text=\"10マリー\""));
		Open(game, "button_cmd_002_0", "Gacha");
		int lists = game.Server.Log.Count(c => c.Api == "shop.get_product");
		Open(game, "button_cmd_004_0", "Shop");								// the ダイヤ goods
		Assert.True(game.Server.Log.Count(c => c.Api == "shop.get_product") > lists);
		Open(game, "button_cmd_002_0", "Gacha");
		Open(game, "button_cmd_005_0", "Shop");								// buy ダイヤ
		Assert.Contains(game.Server.Log, c => c.Api == "billing.get_item");
		Assert.Empty(game.Errors);
	}
}
