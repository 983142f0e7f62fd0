using GameServer;
using Xunit;

// The Friend ("restaurant") scene: friends, requests, presents, proposals, weddings and divorce,
// played through the player against the server stand-in and its seeded players.
public class FriendTests
{
	// A new player whom はなこ has asked to be friends: entered once, then back from the title (the
	// farm's first-day pop-ups seen) to the farm, and through the short menu to the Friend scene.
	// setUp changes the server state before the player comes back.
	static GameRun Open(GameRun first, string name, Action<World, Player> setUp = null)
	{
		StartUpTests.EnterNewPlayer(first, name);
		first.Quit();
		var w = first.Server.World;
		lock (w) {
			var me = w.ByName(name);
			me.BonusPending = false;
			me.NoticesRead.UnionWith(w.Notices.Select(n => n.Id));
			me.Quests.Clear();
			me.Gifts.Clear();
			setUp?.Invoke(w, me);
		}
		var game = new GameRun(first.Server, first.DataDir);
		Assert.True(game.Until("scene Title"));
		game.Send("frames 10");
		game.TapOn("button_179_0");						// start
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 60");
		game.TapOn("button_085_0");						// the short menu
		game.Send("frames 10");
		game.TapOn("button_145_0");						// the restaurant
		Assert.True(game.Until("scene Friend"));
		game.Send("frames 60");
		return game;
	}

	static Player Me(GameRun game, string name) => game.Server.World.ByName(name);
	static Player Seeded(GameRun game, string name) => game.Server.World.ByName(name);
	static bool Shows(GameRun game, string text) => game.Dump().Any(l => l.Contains(text));

	[Fact]
	public void AcceptsHanakosRequestAndListsTheNewFriend()
	{
		using var first = new GameRun();
		using var game = Open(first, "Aoi");
		var me = Me(game, "Aoi");
		var hanako = Seeded(game, Seed.HANAKO);

		game.TapOn("button_263_0");						// requests received
		game.Send("frames 40");
		Assert.True(Shows(game, "1件の友達申請があります。"));
		game.TapOn("parts_130 ");						// はなこ's row
		game.Send("frames 20");
		game.TapOn("button_291_0");						// answer the request
		game.Send("frames 20");
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		Assert.True(Shows(game, "友達リストに追加されました"));
		Assert.Contains(hanako.Id, me.Friends);
		Assert.Contains(me.Id, hanako.Friends);
		Assert.DoesNotContain(game.Server.World.FriendRequests, r => r.To == me.Id);
		Assert.Empty(game.Errors);
	}
}
