using Xunit;

public class MenuMoreTests
{
	// Taps the first thing on screen holding `part`, then runs `frames` frames.
	static void Step(GameRun game, string part, int frames = 20)
	{
		game.TapOn(part);
		game.Send("frames " + frames);
	}

	static void ToTheRestaurant(GameRun game, string scene)
	{
		Step(game, "button_085_0", 10);							// the menu
		game.TapOn("button_145_0");								// the restaurant
		Assert.True(game.Until("scene " + scene));
		game.Send("frames 60");
	}

	// The four tutorials a quest leaves pending (the mypage reply's task), each played to its end
	// in the Tutorial scene that the way to the restaurant opens: quest.report ends each, the farm
	// comes back and the next one is left. A fifth, added later, is skipped; then the restaurant
	// opens as usual.
	[Fact]
	public void FourTutorialsPlayedToTheirEndAndOneSkipped()
	{
		using var game = new GameRun();
		var me = MenuSettingsTests.QuietFarm(game, "Tomo", p => p.Tasks.AddRange(new[] { 0, 1, 2, 3 }));

		// 1. friends: look for candidates, search the unmarried, ask one, accept one
		ToTheRestaurant(game, "Tutorial");
		Assert.Contains(game.Dump(), l => l.Contains("まず、友達候補ボタンを押して"));
		Step(game, "button_022_0", 10);
		Step(game, "button_262_0");								// friend candidates
		Step(game, "button_022_0", 10);
		Step(game, "button_305_0");								// search conditions
		Step(game, "button_022_0", 10);
		Step(game, "button_274_0", 10);							// not married
		Step(game, "button_287_0");								// search
		Step(game, "button_022_0", 10);
		Step(game, "parts_130 ");								// the first dummy user
		Step(game, "button_312_0");								// ask to be friends
		Step(game, "button_022_0");								// yes
		Step(game, "button_022_0", 10);
		Step(game, "button_295_0");								// back to the list
		Step(game, "button_022_0", 10);
		Step(game, "button_263_0");								// requests
		Step(game, "button_022_0", 10);
		Step(game, "parts_130 ");								// the request received
		Step(game, "button_291_0");								// answer it
		Step(game, "button_022_0");								// OK
		Step(game, "button_022_0", 10);
		Step(game, "button_295_0");								// back to the list
		var screen = game.Dump();
		Assert.Contains(screen, l => l.Contains("これで2人が"));
		Assert.Contains(screen, l => l.Contains("text=\"(2 / 5人)\""));
		Step(game, "button_022_0", 10);
		game.TapOn("button_096_0");								// back to the farm
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 60");
		Assert.Equal(new[] { 1, 2, 3 }, me.Tasks);

		// 2. the board: a friend's board, a comment written
		ToTheRestaurant(game, "Tutorial");
		Step(game, "button_022_0", 10);
		Step(game, "parts_130 ");								// a friend
		Step(game, "button_268_0");								// the board
		Step(game, "button_022_0", 10);
		game.TapOn("button_056_0");								// write
		game.Send("type おじゃまします");
		game.Send("frames 20");
		screen = game.Dump();
		Assert.Contains(screen, l => l.Contains("text=\"おじゃまします\""));
		Assert.Contains(screen, l => l.Contains("これで投稿ができました"));
		Step(game, "button_022_0", 10);
		Step(game, "button_295_0");								// to the friend list
		game.TapOn("button_096_0");
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 60");
		Assert.Equal(new[] { 2, 3 }, me.Tasks);

		// 3. a present: a friend, the present button, the seeds the arrow points at, yes
		ToTheRestaurant(game, "Tutorial");
		Step(game, "button_022_0", 10);
		Step(game, "parts_130 ");
		Step(game, "button_270_0");								// present
		Step(game, "button_022_0", 10);
		game.Tap(420, 423);										// the third tile
		game.Send("frames 20");
		Assert.Contains(game.Dump(), l => l.Contains("プレゼントを贈りますか"));
		Step(game, "button_022_0");								// yes
		Assert.Contains(game.Dump(), l => l.Contains("これでプレゼントができました"));
		Step(game, "button_022_0");
		game.TapOn("button_096_0");
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 60");
		Assert.Equal(new[] { 3 }, me.Tasks);

		// 4. a proposal: propose to a friend, then accept one received
		ToTheRestaurant(game, "Tutorial");
		Step(game, "button_022_0", 10);
		Step(game, "parts_130 ");
		Step(game, "button_269_0");								// propose
		Step(game, "button_022_0", 200);						// yes, and the show
		Step(game, "button_022_0", 10);
		Step(game, "button_289_0");								// the proposals
		Step(game, "button_022_0", 10);
		Step(game, "parts_130");								// the one received
		Step(game, "button_293_0");								// answer it
		Step(game, "button_022_0");								// OK
		Assert.Contains(game.Dump(), l => l.Contains("晴れて結婚となります"));
		Step(game, "button_022_0", 10);
		Step(game, "button_295_0");
		game.TapOn("button_096_0");
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 60");
		Assert.Empty(me.Tasks);
		Assert.Equal(4, game.Server.Log.Count(c => c.Api == "quest.report" && c.ResCode == 0));

		// skipped: the skip button, yes
		me.Tasks.Add(1);
		game.Send("load MainFarm");
		game.Send("frames 150");
		ToTheRestaurant(game, "Tutorial");
		Step(game, "button_022_0", 10);
		Step(game, "button_227_0");								// skip
		Assert.Contains(game.Dump(), l => l.Contains("本当にチュートリアルを"));
		game.TapOn("button_022_0");								// yes
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 60");
		Assert.Empty(me.Tasks);
		ToTheRestaurant(game, "Friend");
		Assert.Empty(game.Errors);
	}

	// Re-downloading the game data (kind 0) deletes the master and const versions, re-downloading
	// the images (kind 1) also the images and the revision; each goes back to Title, whose start
	// then downloads them again.
	[Fact]
	public void ReDownloadGameDataAndImages()
	{
		using var game = new GameRun();
		MenuSettingsTests.QuietFarm(game, "Ruri");
		string Data(string name) => Path.Combine(game.DataDir, name);
		int masterFetches = game.Server.Log.Count(c => c.Api == "data.get_data");

		OpenSettings(game);
		game.Tap(732, 527);										// game data: re-download
		game.Send("frames 20");
		Assert.Contains(game.Dump(), l => l.Contains("ゲームデータを再ダウンロードします"));
		game.TapOn("button_022_0");								// yes
		Assert.True(game.Until("scene Title"));
		Assert.Contains(game.Dump(), l => l.Contains("ゲーム内データを削除しました"));
		Assert.False(File.Exists(Data("MasterVer")));
		Assert.False(File.Exists(Data("ConstVer")));
		Assert.True(Directory.Exists(Data("Texture")));
		game.Send("frames 30");
		game.TapOn("button_179_0");								// start
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 150");
		Assert.True(File.Exists(Data("MasterVer")));
		Assert.True(File.Exists(Data("ConstVer")));
		Assert.Equal(masterFetches + 1, game.Server.Log.Count(c => c.Api == "data.get_data"));

		OpenSettings(game);
		game.Tap(732, 521);										// images: re-download
		game.Send("frames 20");
		Assert.Contains(game.Dump(), l => l.Contains("画像データを再ダウンロードします"));
		game.TapOn("button_022_0");
		Assert.True(game.Until("scene Title"));
		Assert.Contains(game.Dump(), l => l.Contains("画像データを削除しました"));
		Assert.False(Directory.Exists(Data("Texture")));
		Assert.False(File.Exists(Data("appRevision")));
		game.Send("frames 30");
		game.TapOn("button_179_0");
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 150");
		Assert.True(Directory.Exists(Data("Texture/CROP")));
		Assert.True(File.Exists(Data("appRevision")));
		Assert.Empty(game.Errors);
	}

	// Resumed after a few minutes the farm stays; a pause past the 14 hours a phone's clock can move is
	// refused and moves neither clock; after more than SESSION_TIME_OUT (30 minutes) since the last
	// request, AppManager.checkSessionTimeOut sends the player back to Title with its message, and the
	// start logs in again.
	[Fact]
	public void SessionTimeoutOnResume()
	{
		using var game = new GameRun();
		MenuSettingsTests.QuietFarm(game, "Sora");
		int logins = game.Server.Log.Count(c => c.Api == "login");
		game.Send("pause 5");
		Assert.Equal("MainFarm", game.Scene);
		Assert.StartsWith("error pause 900", Assert.Single(game.Send("pause 900"), l => l.StartsWith("error")));
		Assert.Equal(TimeSpan.FromMinutes(5), game.Server.World.ClockOffset);
		Assert.Equal("MainFarm", game.Scene);
		game.Send("pause 31");
		Assert.Equal("Title", game.Scene);
		Assert.Single(game.Dump(), l => l.Contains("しばらく接続がなかったため"));
		game.Send("frames 30");
		game.TapOn("button_179_0");								// start
		Assert.True(game.Until("scene MainFarm"));
		Assert.Equal(logins + 1, game.Server.Log.Count(c => c.Api == "login"));
		Assert.StartsWith("error pause 900", Assert.Single(game.Errors));
	}

	// Push-notification kinds are local: a tap turns one kind off in pushNotificationSetting (the
	// others stay), the list shows it off when opened again, and a second tap turns it on.
	[Fact]
	public void PushNotificationKindsInTheLocalFile()
	{
		using var game = new GameRun();
		MenuSettingsTests.QuietFarm(game, "Mika");
		string file = Path.Combine(game.DataDir, "pushNotificationSetting");
		OpenSettings(game);
		game.Tap(732, 543);										// notifications
		game.Send("frames 20");
		Assert.Contains(game.Dump(), l => l.Contains("text=\"プロポーズされた\""));
		game.Tap(830, 564);										// proposed to: off
		game.Send("frames 5");
		Assert.Contains(game.Dump(), l => l.Contains("[829,563 2x2] tex=Image/GUI/Button/button_088_0"));
		Assert.Contains("0:1,1:0,2:1,", File.ReadAllText(file));
		Step(game, "button_193_0");								// close: the settings again
		Assert.Contains(game.Dump(), l => l.Contains("ゲームデータ再ダウンロード"));
		game.Tap(732, 543);
		game.Send("frames 20");
		Assert.Contains(game.Dump(), l => l.Contains("[829,563 2x2] tex=Image/GUI/Button/button_088_0"));
		game.Tap(830, 564);										// on again
		game.Send("frames 5");
		Assert.Contains(game.Dump(), l => l.Contains("[829,563 2x2] tex=Image/GUI/Button/button_087_0"));
		Assert.Contains("0:1,1:1,2:1,", File.ReadAllText(file));
		Assert.DoesNotContain(game.Server.Log, c => c.Api.Contains("push"));
		Assert.Empty(game.Errors);
	}

	// The menu's terms of use: the Agreement window's web view loads the page from the server's
	// html folder; closing the window takes the view with it and brings the menu back.
	[Fact]
	public void TermsOfUseInTheAgreementWebView()
	{
		using var game = new GameRun();
		MenuSettingsTests.QuietFarm(game, "Nana");
		Step(game, "button_085_0", 10);							// the menu
		var said = game.TapOn("button_185_0");					// terms of use
		said.AddRange(game.Send("frames 30"));
		Assert.Contains(said, l => l.StartsWith("WebView load http://game-server.example/app/html/userAgreement.html?tm="));
		Assert.Contains("WebView visible True", said);
		Assert.Contains(game.Dump(), l => l.Contains("text=\"利用規約\""));
		said = game.TapOn("button_118_0");						// close
		said.AddRange(game.Send("frames 30"));
		Assert.Contains("WebView destroy", said);
		var screen = game.Dump();
		Assert.DoesNotContain(screen, l => l.Contains("text=\"利用規約\""));
		Assert.Contains(screen, l => l.Contains("button_143_0"));	// the menu
		Assert.Empty(game.Errors);
	}

	// The SNS window over a web page that may be shared (a room banner of link WebViewSns): the
	// page's share button opens it with the text of the myroom reply's sns; Twitter and LINE post
	// it through the SNSLink stand-in, each with the tag the code adds (Facebook has no button);
	// closing it shows the page again.
	[Fact]
	public void WebPageSharedThroughTheSnsWindow()
	{
		using var game = new GameRun();
		MenuSettingsTests.QuietFarm(game, "Yuka", p => {
			game.Server.World.Notices[1].Banner = 18;			// LinkKind.WebViewSns
			game.Server.World.Notices[1].BannerParam = "event/spring";
		});
		game.TapOn("button_012_0");								// home
		Assert.True(game.Until("scene myHome"));
		game.Send("frames 60");
		Step(game, "parts_083", 60);							// the banners
		var said = game.Send("tapon banner_2.png");
		Assert.Contains("WebView load http://game-data.example/content/?api=event/spring", said);
		game.Send("frames 60");
		said = game.TapOn("button_313_0");						// share
		Assert.Contains("WebView visible False", said);
		game.Send("frames 30");
		var screen = game.Dump();
		Assert.Contains(screen, l => l.Contains("text=\"農園婚活で遊んでいます\""));
		Assert.DoesNotContain(screen, l => l.Contains("button_253"));
		Assert.Contains("SNS twitter: Yukaさんの農園に遊びに来てね #農園婚活", game.Send("tapon button_252"));
		Assert.Contains("SNS line: Yukaさんの農園に遊びに来てね 農園婚活", game.Send("tapon button_254"));
		said = game.TapOn("button_193_0");						// close
		Assert.Contains("WebView visible True", said);
		game.Send("frames 30");
		Assert.Contains(game.Dump(), l => l.Contains("button_313_0"));
		Assert.Empty(game.Errors);
	}

	static void OpenSettings(GameRun game)
	{
		Step(game, "button_085_0", 10);							// the menu
		Step(game, "button_247_0");								// settings
	}
}
