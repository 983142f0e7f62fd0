using Xunit;
using static MyHomeTests;

// The rest of the myHome scene: another player's profile and the warehouse's other tabs, gift box,
// valuables and enlargement, reached from the farm as a player does.
public class MyHomeMoreTests
{
	// The room's warehouse button, then a tab (its image name).
	static void ToWarehouse(GameRun game, string tab = null)
	{
		ToRoom(game);
		game.TapOn("button_092_0");
		game.Send("frames 90");
		if (tab != null) {
			game.TapOn(tab);
			game.Send("frames 60");
		}
	}

	static GameServer.Player Seeded(GameRun game, string name) => game.Server.World.Players.Values.Single(p => p.Name == name);

	[Fact]
	public void GiftBoxGivesAFriendsGiftWithAThankYouThenAllTheRest()
	{
		var (first, game, me) = AtFarm("Saki");
		using (first) using (game) {
			var w = game.Server.World;
			var taro = Seeded(game, GameServer.Seed.TARO);
			long money = me.Money;
			lock (w) {
				me.Friends.Add(taro.Id);
				taro.Friends.Add(me.Id);
				me.Gifts.Add(new GameServer.Gift { Idx = w.NewGiftIdx(), Sender = taro.Id, Kind = 1, ItemId = 3, Num = 1,
					Text = "たろうさんからのプレゼント", Expiry = w.Now.AddDays(30) });
			}
			ToWarehouse(game, "tab_038");							// the gift box
			Assert.Contains(game.Server.Log, c => c.Api == "present.list" && c.ResCode == 0);
			Assert.Equal(1, Count(game, "text=\"たろうさんからのプレゼント\""));
			Assert.Equal(1, Count(game, "text=\"はじめてのプレゼントです\""));

			game.TapOn("parts_044");								// the newest: Taro's flower bed
			game.Send("frames 60");
			Assert.Equal(2, Count(game, "text=\"花壇\""));				// the list and the window
			game.TapOn("button_022_0");								// receive
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"プレゼントを受け取りました\""));
			Assert.Equal(2, me.Objects[3]);
			Assert.Equal(0, Count(game, "text=\"たろうさんからのプレゼント\""));

			game.TapOn("button_028_0");								// the thank-you: edit
			game.Send("type 花壇をありがとう");
			game.Send("frames 10");
			game.TapOn("button_056_0");								// write
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"お礼を書き込みました\""));
			Assert.Contains(w.Topics, t => t.Owner == taro.Id && t.Writer == me.Id && t.Text == "花壇をありがとう");
			game.TapOn("button_193_0");								// close
			game.Send("frames 60");

			game.TapOn("button_256_0");								// receive all
			game.Send("frames 60");
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"プレゼントを2件受け取りました\""));
			Assert.Empty(me.Gifts);
			Assert.Equal(money + 100, me.Money);
			Assert.Equal(3, me.CropRow(3)[0]);
			Assert.Equal(1, Count(game, "現在は何もありません。"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void WarehouseSellsAnObjectAndAnAvatarItemAndUsesAnItem()
	{
		var (first, game, me) = AtFarm("Kaho");
		using (first) using (game) {
			long money = me.Money;
			ToWarehouse(game, "tab_036");							// objects
			Assert.Equal(1, Count(game, "text=\"オブジェ倉庫容量 2/10\""));
			game.TapOn("object_0000001");							// wooden fence, all 3
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"合計 30マリー\""));
			game.TapOn("button_022_0");								// sell
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"木の柵を3個、売却し30マリーになりました\""));
			Assert.Equal(1, Count(game, "text=\"オブジェ倉庫容量 1/10\""));
			Assert.Equal(0, me.Objects[1]);
			Assert.Equal(money + 30, me.Money);
			game.Send("frames 60");

			game.TapOn("tab_037");									// avatar items
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"アバターアイテム倉庫容量 16/40\""));
			game.TapOn("avatar_00002052");							// a top not worn
			game.Send("frames 60");
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"女の子のトップス2を1個、売却し40マリーになりました\""));
			Assert.Equal(0, me.Avatars[2052]);
			Assert.Equal(money + 70, me.Money);
			game.Send("frames 60");

			game.TapOn("tab_035");									// items
			game.Send("frames 60");
			game.TapOn("item_0000001");								// HP drink, HP full
			game.Send("frames 60");
			game.TapOn("button_022_0");								// use
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"HPを回復する必要はありません\""));
			Assert.Equal(3, me.Items[1]);
			game.TapOn("button_193_0");								// close
			game.Send("frames 60");
			lock (game.Server.World) {
				me.SetAp(game.Server.World.Now, 10);
			}
			game.TapOn("item_0000001");
			game.Send("frames 60");
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Equal(1, Count(game, "text=\"HPドリンクを使用しました\""));
			Assert.Equal(2, me.Items[1]);
			Assert.Equal(30, me.Ap(game.Server.World.Now));
			Assert.Empty(game.Errors);
		}
	}
}
