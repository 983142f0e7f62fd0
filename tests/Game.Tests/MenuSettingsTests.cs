using Xunit;

public class MenuSettingsTests
{
	// A new player on a quiet farm: the day's bonus and its gift, the notices and the first quest are marked seen on the
	// server, so the farm's pop-up chain has nothing to show when the farm is loaded again.
	internal static GameServer.Player QuietFarm(GameRun game, string name, Action<GameServer.Player> setUp = null)
	{
		StartUpTests.EnterNewPlayer(game, name);
		var me = game.Server.World.Players.Values.Single(p => p.Name == name);
		setUp?.Invoke(me);
		me.BonusPending = false;
		me.LastBonusDay = game.Server.World.Now;
		me.Gifts.Clear();
		foreach (var n in game.Server.World.Notices) {
			me.NoticesRead.Add(n.Id);
		}
		foreach (int q in me.Quests.Keys) {
			me.NoticesReceived.Add(-q);
		}
		game.Send("load MainFarm");
		game.Send("frames 150");
		return me;
	}

	// The navi button shows the farm's diary text; each scene button of the menu loads its scene.
	[Fact]
	public void NaviAndMenuSceneButtons()
	{
		using var game = new GameRun();
		QuietFarm(game, "Naho");
		game.TapOn("button_086_0");								// navi
		game.Send("frames 10");
		Assert.Contains(game.Dump(), l => l.Contains("ここはあなたの農園です"));
		game.TapOn("button_011_0");								// close the navi
		game.Send("frames 10");
		var buttons = new[] { ("button_145_0", "Friend"), ("button_144_0", "myHome"), ("button_250_0", "myHome"),
			("button_150_0", "Quest"), ("button_149_0", "Gacha"), ("button_248_0", "Shop"), ("button_151_0", "Help"),
			("button_143_0", "MainFarm") };
		foreach (var (button, scene) in buttons) {
			game.TapOn("button_085_0");							// the menu
			game.Send("frames 10");
			game.TapOn(button);
			Assert.True(game.Until("scene " + scene), button);
			game.Send("load MainFarm");
			game.Send("frames 150");
		}
	}

	// HP back to full for 10 diamonds, then (HP spent again) 20 HP from a drink chosen in the item list.
	[Fact]
	public void RecoverHpWithDiamondsAndWithAnItem()
	{
		using var game = new GameRun();
		var me = QuietFarm(game, "Rina", p => { p.SetAp(game.Server.World.Now, 5); p.Items[1] = 2; });
		game.Tap(340, 12);										// the HP figure on the status bar
		game.Send("frames 10");
		game.TapOn("button_159_0");								// 10 diamonds
		game.Send("frames 10");
		game.TapOn("button_022_0");								// yes
		game.Send("frames 30");
		var screen = game.Dump();
		Assert.Contains(screen, l => l.Contains("ダイヤでHPを回復しました"));
		Assert.Contains(screen, l => l.Contains("text=\"41/41\""));
		Assert.Contains(screen, l => l.Contains("text=\"90\""));
		Assert.Equal(90, me.Gold);

		me.SetAp(game.Server.World.Now, 5);
		game.Send("load MainFarm");
		game.Send("frames 150");
		game.Tap(340, 12);
		game.Send("frames 10");
		game.Tap(779, 334);										// use an item
		game.Send("frames 30");
		game.TapOn("item_0000001");								// the drink in the list
		game.Send("frames 20");
		Assert.Contains(game.Dump(), l => l.Contains("HPを20回復"));
		game.TapOn("button_022_0");								// yes
		game.Send("frames 30");
		screen = game.Dump();
		Assert.Contains(screen, l => l.Contains("アイテムでHPを回復しました"));
		Assert.Contains(screen, l => l.Contains("text=\"25/41\""));
		Assert.Equal(1, me.Items[1]);
		Assert.Equal(25, me.Ap(game.Server.World.Now));
		Assert.Empty(game.Errors);
	}

	// BGM/SE off is written to its file at once; a changed farm-animation setting is written when
	// the settings close, and the game starts again from Title.
	[Fact]
	public void SoundAndAnimationSettings()
	{
		using var game = new GameRun();
		QuietFarm(game, "Yui");
		OpenSettings(game);
		game.Tap(732, 569);										// BGM/SE: off
		game.Send("frames 5");
		Assert.Contains(game.Dump(), l => l.Contains("button_088_0"));
		Assert.Contains("<bgmFlag>false</bgmFlag>", File.ReadAllText(Path.Combine(game.DataDir, "bgmSeSetting")));
		game.Tap(732, 563);										// animations: off
		game.Send("frames 5");
		game.TapOn("button_193_0");								// close
		Assert.True(game.Until("scene Title"));
		Assert.Contains("<animationFlag>0</animationFlag>", File.ReadAllText(Path.Combine(game.DataDir, "farmAnimationSetting")));
	}

	// An empty name and a name with an NG word each give the code's message once; another
	// player's name is taken (ChangeConfirmName tells the player names may be shared).
	[Fact]
	public void ChangeName()
	{
		using var game = new GameRun();
		var me = QuietFarm(game, "Saki");
		string other = game.Server.World.Players.Values.First(p => p.Registered && p != me).Name;
		OpenSettings(game);
		game.Tap(732, 550);										// change name
		game.Send("frames 10");
		game.TapOn("button_rename_001_0");						// nothing typed
		game.Send("frames 10");
		Assert.Single(game.Dump(), l => l.Contains("名前が入力されていません"));
		game.Tap(390, 257);										// the new-name field
		game.Send("type ばかもの");
		game.TapOn("button_rename_001_0");
		game.Send("frames 20");
		Assert.Single(game.Dump(), l => l.Contains("NGワードが含まれて"));
		game.TapOn("button_193_0");								// close the message
		game.Send("frames 10");
		game.Tap(390, 257);
		game.Send("type " + other);
		game.TapOn("button_rename_001_0");
		game.Send("frames 20");
		Assert.Single(game.Dump(), l => l.Contains("名前を変更しました"));
		Assert.Equal(other, me.Name);
		Assert.Equal(new[] { 2, 0 }, game.Server.Log.Where(c => c.Api == "user.change_name").Select(c => c.ResCode));
	}

	// A take-over code: showing it before one is issued, issuing and showing it, this device's own
	// code and a wrong code each give the code's message once; then another install enters it,
	// its files go, Title comes back, and its start logs in as the adopted player.
	[Fact]
	public void TakeOverCodeIssuedAndEnteredOnAnotherInstall()
	{
		using var first = new GameRun();
		var aoi = QuietFarm(first, "Aoi");
		OpenSettings(first);
		first.Tap(568, 533);									// show the code
		first.Send("frames 20");
		Assert.Single(first.Dump(), l => l.Contains("コードがまだ発行さ"));
		first.TapOn("button_193_0");							// close the message
		first.Send("frames 10");
		first.Tap(404, 533);									// issue a code
		first.Send("frames 10");
		first.TapOn("button_195_0");							// yes
		first.Send("frames 20");
		var screen = first.Dump();
		Assert.Contains(screen, l => l.Contains("text=\"" + aoi.TransferCode + "\""));
		Assert.Contains(screen, l => l.Contains("text=\"" + aoi.Id + "\""));
		first.TapOn("button_193_0");							// close
		first.Send("frames 10");
		first.Tap(732, 533);									// enter a code
		first.Send("frames 10");
		EnterCode(first, aoi.Id, aoi.TransferCode);				// this device's own code
		Assert.Single(first.Dump(), l => l.Contains("引き継ぎ元と同じ"));
		first.TapOn("button_193_0");
		first.Send("frames 10");
		first.Tap(390, 320);
		first.Send("type XXXXXXXX");
		first.Tap(703, 124);
		first.Send("frames 20");
		Assert.Single(first.Dump(), l => l.Contains("データの引き継ぎに"));
		first.Quit();

		using var second = new GameRun(first.Server);
		var bea = QuietFarm(second, "Bea");
		File.WriteAllText(Path.Combine(second.DataDir, "popupData"), "");
		OpenSettings(second);
		second.Tap(732, 533);									// enter a code
		second.Send("frames 10");
		EnterCode(second, aoi.Id, aoi.TransferCode);
		second.TapOn("button_193_0");							// the take-over is done: to Title
		Assert.True(second.Until("scene Title"));
		Assert.False(File.Exists(Path.Combine(second.DataDir, "popupData")));
		second.Send("frames 10");
		second.TapOn("button_179_0");							// start
		Assert.True(second.Until("scene MainFarm"));
		second.Send("frames 60");
		Assert.StartsWith("moved-", bea.Uuid);
		Assert.Equal(aoi.Uuid, first.Server.Log.Last(c => c.Api == "user.mypage").Uuid);
		Assert.Equal(new[] { 2, 1, 0 }, first.Server.Log.Where(c => c.Api == "transfer").Select(c => c.ResCode));
	}

	static void EnterCode(GameRun game, int id, string code)
	{
		game.Tap(390, 432);										// the id field
		game.Send("type " + id);
		game.Tap(390, 320);										// the code field
		game.Send("type " + code);
		game.Tap(703, 124);										// yes
		game.Send("frames 20");
	}

	// A pending tutorial (the mypage reply's task) turns the way to the restaurant into the
	// Tutorial scene, which starts the first pending kind.
	[Fact]
	public void PendingTutorialOpensTheTutorialScene()
	{
		using var game = new GameRun();
		QuietFarm(game, "Emi", p => p.Tasks.Add(0));
		game.TapOn("button_085_0");								// the menu
		game.Send("frames 10");
		game.TapOn("button_145_0");								// the restaurant
		Assert.True(game.Until("scene Tutorial"));
		game.Send("frames 60");
		Assert.Contains(game.Dump(), l => l.Contains("まず、友達候補ボタンを押して"));
		Assert.Empty(game.Errors);
	}

	// While matchmaking is locked (restriction bit 1) the restaurant shows MarriageError, whose
	// buttons lead to the farm, the room and the board.
	[Fact]
	public void LockedMatchmakingShowsMarriageError()
	{
		using var game = new GameRun();
		QuietFarm(game, "Kana", p => p.Restriction = true);
		game.TapOn("button_085_0");
		game.Send("frames 10");
		game.TapOn("button_145_0");
		Assert.True(game.Until("scene MarriageError"));
		game.Send("frames 10");
		Assert.Contains(game.Dump(), l => l.Contains("婚活はまだできません"));
		foreach (var (button, scene) in new[] { ("button_096_0", "MainFarm"), ("button_097_0", "myHome"), ("button_314_0", "BBS") }) {
			game.Send("load MarriageError");
			game.Send("frames 10");
			game.TapOn(button);
			Assert.True(game.Until("scene " + scene), button);
		}
	}

	// Debug and SandBox are loaded by name (nothing in the code loads them): the debug screen asks
	// debug.get_status (DebugMain.setList builds no rows: src has no row code); the sandbox's tap
	// area goes back to Title.
	[Fact]
	public void DebugListAndSandBox()
	{
		using var game = new GameRun();
		QuietFarm(game, "Nao");
		game.Send("load Debug");
		game.Send("frames 30");
		var me = game.Server.World.Players.Values.Single(p => p.Name == "Nao");
		Assert.Contains(game.Dump(), l => l.Contains("text=\"Nao\\n" + me.Id + "\""));	// the debug screen's header
		Assert.Contains(game.Server.Log, c => c.Api == "debug.get_status" && c.ResCode == 0);
		game.Send("load SandBox");
		game.Send("frames 10");
		game.Tap(568, 320);
		Assert.True(game.Until("scene Title"));
	}

	static void OpenSettings(GameRun game)
	{
		game.TapOn("button_085_0");								// the menu
		game.Send("frames 10");
		game.TapOn("button_247_0");								// settings
		game.Send("frames 20");
	}
}
