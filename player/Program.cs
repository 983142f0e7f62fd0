using UnityEngine;

// The start: plays Unity's part. It sets the screen, registers the scene table, loads "Start", and
// then runs frames and input from commands, one a line, read from the file given as argument or
// from standard input. Each command's output lines start with its own word; errors with "error".
//
//   frames N          run N frames (1/30 s each)
//   tap X Y           pointer down at screen pixel X,Y (origin bottom-left) for a frame, up the next
//   drag X1 Y1 X2 Y2  pointer down at X1,Y1, moved to X2,Y2 over 10 frames, then up
//   tapon TEXT        tap the middle of the first (nearest) dump line that holds TEXT
//   type TEXT         the open keyboard gets TEXT and is done
//   dump              "dump: <line>" per active object with a renderer or text, then "dump end N"
//   scene             "scene <loaded scene name>"
//   load NAME         load a scene by name (as Unity's editor can) and run one frame
//   until scene NAME  run frames until NAME is loaded (at most 3000)
//   until text TEXT   run frames until a dump line holds TEXT (at most 3000)
//   pause MINUTES     the phone sleeps: OnApplicationPause(true), the clock moves on (the server
//                     stand-in's too), (false)
//   quit              stop
//   # ...             a comment
static class Program
{
	const int UntilMax = 3000;

	static int Main(string[] args)
	{
		int width = 1136, height = 640;
		string file = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--screen" && i + 1 < args.Length) {
				string[] wh = args[++i].Split('x');
				width = int.Parse(wh[0]);
				height = int.Parse(wh[1]);
			} else {
				file = args[i];
			}
		}

		PlayerLoop.SetScreen(width, height);
		Scenes.Register();
		PlayerLoop.LoadScene("Start");
		Frames(1);
		ReportErrors();
		Console.WriteLine($"player: screen {width}x{height}, scene {Application.loadedLevelName}");

		TextReader input = file != null ? File.OpenText(file) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) {
				continue;
			}
			Console.WriteLine("> " + line);
			try {
				if (!Run(line)) {
					break;
				}
			} catch (Exception e) {
				Console.WriteLine($"error {e.GetType().Name}: {e.Message}");
				Console.Error.WriteLine(e);
			}
			ReportErrors();
		}
		return 0;
	}

	static bool Run(string line)
	{
		string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string rest = w.Length > 1 ? w[1] : "";
		switch (w[0]) {
		case "frames":
			Frames(int.Parse(rest));
			Console.WriteLine($"frames {rest} done, scene {Application.loadedLevelName}");
			break;
		case "tap": {
			string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x = float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture);
			float y = float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture);
			PlayerLoop.SetPointer(x, y, true);
			Frames(1);
			PlayerLoop.SetPointer(x, y, false);
			Frames(1);
			Console.WriteLine(FormattableString.Invariant($"tap {x} {y} done"));
			break;
		}
		case "drag": {
			// drag X1 Y1 X2 Y2: press at the first point, move to the second over 10 frames, release
			float[] p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)
				.Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			for (int i = 0; i <= 10; i++) {
				PlayerLoop.SetPointer(p[0] + (p[2] - p[0]) * i / 10, p[1] + (p[3] - p[1]) * i / 10, true);
				Frames(1);
			}
			PlayerLoop.SetPointer(p[2], p[3], false);
			Frames(1);
			Console.WriteLine(FormattableString.Invariant($"drag {rest} done"));
			break;
		}
		case "tapon": {
			string hit = PlayerLoop.Dump().Find(l => l.Contains(rest));
			if (hit == null) {
				Console.WriteLine("error tapon: nothing on screen holds " + rest);
				break;
			}
			// "[x,y wxh] ..."
			string[] r = hit.Substring(1, hit.IndexOf(']') - 1).Split(new[] { ',', ' ', 'x' });
			return Run(FormattableString.Invariant($"tap {int.Parse(r[0]) + int.Parse(r[2]) / 2f} {int.Parse(r[1]) + int.Parse(r[3]) / 2f}"));
		}
		case "type":
			PlayerLoop.SetKeyboardText(rest);
			Console.WriteLine($"type \"{rest}\" done");
			break;
		case "dump": {
			List<string> lines = PlayerLoop.Dump();
			foreach (string l in lines) {
				Console.WriteLine("dump: " + l);
			}
			Console.WriteLine($"dump end {lines.Count}");
			break;
		}
		case "scene":
			Console.WriteLine("scene " + Application.loadedLevelName);
			break;
		case "load":
			PlayerLoop.LoadScene(rest);
			Frames(1);
			Console.WriteLine("load " + rest + " done, scene " + Application.loadedLevelName);
			break;
		case "until": {
			string[] kv = rest.Split(' ', 2);
			string what = kv.Length > 1 ? kv[1] : "";
			Func<bool> reached = kv[0] switch {
				"scene" => () => Application.loadedLevelName == what,
				"text" => () => PlayerLoop.Dump().Exists(l => l.Contains(what)),
				_ => throw new ArgumentException("until scene NAME | until text TEXT"),
			};
			int n = 0;
			while (!reached() && n < UntilMax) {
				Frames(1);
				n++;
			}
			Console.WriteLine(reached()
				? $"until {rest}: reached after {n} frames"
				: $"until {rest}: NOT reached after {n} frames, scene {Application.loadedLevelName}");
			break;
		}
		case "pause":
			// pause MINUTES: the phone sleeps; the app is paused, the device clock moves on MINUTES
			// (the game reads it through DateTime.Now), and the app resumes
			if (ZoneOffset() + int.Parse(rest) * 60 > MaxZoneOffset) {
				Console.WriteLine($"error pause {rest}: the phone's clock moves at most {MaxZoneOffset / 3600} hours ahead of UTC in all"
					+ $" ({(MaxZoneOffset - ZoneOffset()) / 60} minutes left); neither clock moved");
				break;
			}
			PlayerLoop.SetPaused(true);
			AdvanceClock(int.Parse(rest) * 60);
			MoveServerClock(rest);
			PlayerLoop.SetPaused(false);
			Frames(1);
			Console.WriteLine($"pause {rest} done, scene {Application.loadedLevelName}");
			break;
		case "quit":
			Console.WriteLine("quit");
			return false;
		default:
			Console.WriteLine("error unknown command: " + line);
			break;
		}
		return true;
	}

	// A time zone's offset is at most 14 hours ahead of UTC (TimeZoneInfo refuses more).
	const int MaxZoneOffset = 14 * 3600;

	static int ZoneOffset() => (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;

	// Moves this process's local clock on by seconds: a local time zone (a TZif file) whose offset
	// is the current one plus seconds (at most MaxZoneOffset in all).
	static void AdvanceClock(int seconds)
	{
		int offset = ZoneOffset() + seconds;
		var tz = new List<byte>(System.Text.Encoding.ASCII.GetBytes("TZif"));
		tz.AddRange(new byte[16]);
		foreach (int n in new[] { 0, 0, 0, 0, 1, 4, offset }) {
			tz.AddRange(BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(n)));
		}
		tz.AddRange(new byte[] { 0, 0, (byte)'D', (byte)'E', (byte)'V', 0 });
		string file = Path.Combine(Path.GetTempPath(), $"player-clock-{Environment.ProcessId}.tzif");
		File.WriteAllBytes(file, tz.ToArray());
		Environment.SetEnvironmentVariable("TZ", file);
		TimeZoneInfo.ClearCachedData();
		Console.WriteLine($"[clock] {DateTime.Now:yyyy-MM-dd HH:mm:ss} ({TimeZoneInfo.Local.BaseUtcOffset})");
		File.Delete(file);
	}

	// The server stand-in keeps a clock of its own: it is moved on as much, on a path only the stand-in
	// serves (a real server answers it "not found").
	static void MoveServerClock(string minutes)
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(server)) {
			return;
		}
		using var http = new HttpClient();
		var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["minutes"] = minutes });
		HttpResponseMessage reply = http.PostAsync(server.TrimEnd('/') + "/stand-in/clock", form).Result;
		Console.WriteLine($"[server clock] {(int)reply.StatusCode} {reply.Content.ReadAsStringAsync().Result}");
	}

	static int errorsSeen;

	// The exceptions game code threw since the last report (the engine catches them and goes on, as
	// Unity does; their stack traces went to standard error).
	static void ReportErrors()
	{
		List<string> fresh = PlayerLoop.Errors.GetRange(errorsSeen, PlayerLoop.Errors.Count - errorsSeen);
		errorsSeen = PlayerLoop.Errors.Count;
		foreach (var g in fresh.GroupBy(e => e)) {
			Console.WriteLine("error " + g.Key + (g.Count() > 1 ? $" (x{g.Count()})" : ""));
		}
	}

	// Runs n frames. An exception out of a frame itself is reported once per kind and place, and
	// play goes on.
	static void Frames(int n)
	{
		HashSet<string> seen = new HashSet<string>();
		for (int i = 0; i < n; i++) {
			try {
				PlayerLoop.Frame();
			} catch (Exception e) {
				string key = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim();
				if (seen.Add(key)) {
					Console.WriteLine("error in frame: " + key);
					Console.Error.WriteLine(e);
				}
			}
		}
	}
}
