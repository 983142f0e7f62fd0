using Xunit;

// The start-up path: Start -> Title -> downloads -> UserEntry for a new player -> MainFarm; a
// returning player goes from Title straight to the farm.
public class StartUpTests
{
	// Plays the whole entry of a new player, as a person taps it, up to the farm.
	internal static void EnterNewPlayer(GameRun game, string name)
	{
		Assert.True(game.Until("scene Title"));
		game.Send("frames 10");
		game.TapOn("button_179_0");							// start
		Assert.True(game.Until("scene UserEntry"));
		game.Send("frames 30");
		game.TapOn("button_182_0");							// intro: next
		game.Send("frames 30");
		game.TapOn("parts_156_0");							// agree to the terms
		game.TapOn("button_182");							// next
		game.Send("frames 30");
		game.TapOn("button_324_0");							// take-over: not now
		game.Send("frames 30");
		game.TapOn("parts_024");							// the name field
		game.Send("type " + name);
		game.Send("frames 5");
		game.TapOn("button_182_0");							// next
		game.Send("frames 30");
		game.TapOn("button_022_0");							// yes: check_name
		game.Send("frames 30");
		game.TapOn("button_105_0");							// a woman
		game.Send("frames 30");
		game.TapOn("button_182_0");							// clothes: next
		game.Send("frames 30");
		game.TapOn("button_334_0");							// birthday: next
		game.Send("frames 30");
		game.TapOn("button_022_0");							// confirm: yes (register)
		game.Send("frames 60");
		game.TapOn("button_182_0");							// the end of the entry
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 150");
	}

	[Fact]
	public void NewPlayerRegistersAndReachesTheFarm()
	{
		using var game = new GameRun();
		EnterNewPlayer(game, "Hanae");

		var player = game.Server.World.Players.Values.Single(p => p.Name == "Hanae");
		Assert.Equal(1, player.Sex);
		Assert.Contains(game.Server.Log, c => c.Api == "register" && c.ResCode == 0);
		Assert.Contains(game.Server.Log, c => c.Api == "user.mypage" && c.ResCode == 0);
		var screen = game.Dump();
		Assert.Contains(screen, l => l.Contains("text=\"3000\""));		// money on the status bar
		Assert.Contains(screen, l => l.Contains("obj=houseObj_"));		// the farm's house
		Assert.True(File.Exists(Path.Combine(game.DataDir, "AssetBundle/ANDROID/OBJECT/object_0180001.unity3d")));	// its bundle
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ReturningPlayerGoesFromTitleToTheFarm()
	{
		using var first = new GameRun();
		EnterNewPlayer(first, "Riko");
		string dataDir = first.DataDir;
		first.Quit();

		using var again = new GameRun(first.Server, dataDir);
		Assert.True(again.Until("scene Title"));
		again.Send("frames 10");
		again.TapOn("button_179_0");
		Assert.True(again.Until("scene MainFarm"));
		again.Send("frames 30");
		Assert.Contains(again.Dump(), l => l.Contains("obj=EventFarmBG"));	// the ground from the bundle the first start got
		Assert.DoesNotContain(first.Server.Log, c => c.Api == "register" && c.ResCode != 0);
		Assert.Single(first.Server.World.Players.Values, p => p.Name == "Riko");
	}
}
