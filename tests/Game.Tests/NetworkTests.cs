/*
 * Drives a running game against a test server from the title screen through three outcomes of the
 * start button: a maintenance reply, an app-update reply, and an unreachable server. Each test
 * waits on a scene or text before tapping, then checks the server's call log for which APIs were
 * reached and their result codes.
 */
using Xunit;

// ApiRequest's round trip and serverRequestState's branches, as the title screen meets them.
public class NetworkTests
{
	[Fact]
	public void MaintenanceReplyOnLoginShowsTheTitleText()
	{
		using var game = new GameRun();
		game.Server.World.Maintenance = true;
		game.Server.World.MaintenanceText = "Closed for repairs";
		Assert.True(game.Until("scene Title"));
		game.Send("frames 10");
		game.TapOn("button_179_0");
		Assert.True(game.Until("text Closed for repairs"));		// back to Title with the scrolling notice
		Assert.Equal("Title", game.Scene);
		Assert.Contains(game.Server.Log, c => c.Api == "login" && c.ResCode == -17);
		// The -17 reply to login must end start-up before any version request is sent.
		Assert.DoesNotContain(game.Server.Log, c => c.Api == "data.get_version");
	}

	[Fact]
	public void AppUpdateReplySendsThePlayerToTheStore()
	{
		using var game = new GameRun();
		game.Server.World.AppUpdate = true;
		Assert.True(game.Until("scene Title"));
		game.Send("frames 10");
		game.TapOn("button_179_0");
		Assert.True(game.Until("text Google Play"));
		game.Send("frames 30");							// the window rises
		Assert.Contains(game.TapOn("button_193_0"), l => l.Contains("OpenURL: market://details"));
	}

	[Fact]
	public void FailedRequestShowsTheNetworkErrorAndItsRetrySendsItAgain()
	{
		using var game = new GameRun();
		Assert.True(game.Until("scene Title"));
		game.Send("frames 10");
		// The port is read before stopping so the replacement server listens where the game
		// already connects.
		int port = game.Server.Port;
		game.Server.Stop();
		game.TapOn("button_179_0");
		Assert.True(game.Until("text 通信エラーが"));
		game.Send("frames 30");

		var again = new GameServer.Server();
		again.Start(port);
		try {
			game.TapOn("button_022_0");					// retry
			Assert.True(game.Until("scene UserEntry"));
			// The replacement server saw only the retry's traffic, so its first entry shows the
			// request that was sent again.
			Assert.Equal("issue_uuid", again.Log.First().Api);
		} finally {
			// Stopping in finally frees the port even when an assertion fails.
			again.Stop();
		}
	}
}
