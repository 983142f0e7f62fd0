using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

// Plays the game as a person does: the player program (the start) in its own process, against the
// server stand-in started here so that a test can read its state; commands in, screen lines out.
public sealed class GameRun : IDisposable
{
	public readonly GameServer.Server Server;
	public readonly string DataDir;
	readonly bool ownServer;
	readonly Process player;
	readonly List<string> output = new List<string>();

	public GameRun(GameServer.Server server = null, string dataDir = null)
	{
		ownServer = server == null;
		Server = server ?? new GameServer.Server();
		if (ownServer) {
			Server.Start(FreePort());
		}
		DataDir = dataDir ?? Directory.CreateTempSubdirectory("game-").FullName;
		string bin = AppContext.BaseDirectory;
		var info = new ProcessStartInfo("dotnet", Path.Combine(bin, "Player.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = bin,
		};
		info.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:" + Server.Port;
		info.Environment["GAME_DATA_DIR"] = DataDir;
		info.Environment["GAME_RESOURCES"] = Path.Combine(RepoRoot(), "Resources");
		player = Process.Start(info);
		player.ErrorDataReceived += (_, e) => { };
		player.BeginErrorReadLine();
	}

	public static string RepoRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.sln"))) {
			dir = Path.GetDirectoryName(dir);
		}
		return dir;
	}

	internal static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Sends one command and returns what it printed.
	public List<string> Send(string command)
	{
		player.StandardInput.WriteLine(command);
		player.StandardInput.WriteLine("scene");
		player.StandardInput.Flush();
		var lines = new List<string>();
		string line;
		while ((line = player.StandardOutput.ReadLine()) != null) {
			output.Add(line);
			if (line.StartsWith("scene ")) {
				return lines;
			}
			if (!line.StartsWith("> ")) {
				lines.Add(line);
			}
		}
		throw new InvalidOperationException("the player ended:\n" + string.Join("\n", output.TakeLast(40)));
	}

	public string Scene => Send("frames 1").Last().Split(", scene ").Last();

	public List<string> Dump() => Send("dump").Where(l => l.StartsWith("dump: ")).ToList();

	// How many things on screen show the text (line breaks the layout put in do not count).
	public int Count(string text) => Dump().Count(l => l.Replace("\\n", "").Contains(text));

	public bool Until(string what) => Send("until " + what).Last().Contains(": reached");

	// Taps the middle of the first thing on screen whose dump line holds every part given; returns
	// what the tap printed.
	public List<string> TapOn(params string[] parts)
	{
		string line = Dump().FirstOrDefault(l => parts.All(l.Contains))
			?? throw new InvalidOperationException("not on screen: " + string.Join(" ", parts) + "\n" + string.Join("\n", Dump()));
		Match m = Regex.Match(line, @"\[(-?[\d.]+),(-?[\d.]+) ([\d.]+)x([\d.]+)\]");
		float F(int g) => float.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture);
		return Tap(F(1) + F(3) / 2, F(2) + F(4) / 2);
	}

	public List<string> Tap(float x, float y) => Send(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", x, y));

	// What the game printed so far that tells of an error.
	public IEnumerable<string> Errors => output.Where(l => l.StartsWith("error"));

	// Ends the player; the server stays for the next run.
	public void Quit()
	{
		try {
			player.StandardInput.WriteLine("quit");
			player.StandardInput.Close();
			if (!player.WaitForExit(10000)) {
				player.Kill();
			}
		} catch (Exception) {
		}
	}

	public void Dispose()
	{
		Quit();
		if (ownServer) {
			Server.Stop();
		}
	}
}
