// Stand-in for the game's server (not the real one): an HttpListener on 127.0.0.1 that answers the
// game's API calls from a small in-memory state, and serves placeholder files.
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer;

public static class Program
{
	public static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
		// GAME_SERVER_LOG=1 prints every call and its result code
		var server = new Server { Quiet = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_LOG")) };
		// A second argument names a file that keeps the world from one run to the next.
		if (args.Length > 1) {
			server.Keep(args[1]);
		}
		server.Start(port);
		Console.WriteLine("listening " + port);
		Console.Out.Flush();
		var done = new ManualResetEventSlim();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
		done.Wait();
		server.Stop();
		return 0;
	}
}

/// <summary>
/// The server. Start(port) listens on http://127.0.0.1:port/ on a background thread; World is the
/// whole state (players, couples, boards, ...), and every request runs under a lock on World.
/// </summary>
public class Server
{
	public World World { get; private set; } = new World();
	public int Port { get; private set; }
	/// <summary>Every API call answered, in order: (api, uuid, res_code).</summary>
	public List<(string Api, string Uuid, int ResCode)> Log { get; } = new();
	public bool Quiet { get; set; } = true;

	/// <summary>UTF-8 text as it is (no \uXXXX escapes).</summary>
	public static readonly JsonSerializerOptions JsonOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	/// <summary>The path (outside the game's API and files) on which the player moves this server's clock.</summary>
	public const string ClockPath = "/stand-in/clock";

	static readonly JsonSerializerOptions StateOptions = new() { IncludeFields = true };
	string stateFile;

	HttpListener listener;
	Thread thread;
	readonly Dictionary<string, Func<Ctx, Dictionary<string, object>>> apis = new();

	public Server()
	{
		StartApi.Register(apis);
		UserApi.Register(apis);
		FarmApi.Register(apis);
		FriendApi.Register(apis);
		BoardApi.Register(apis);
		ShopApi.Register(apis);
		EventApi.Register(apis);
	}

	public IReadOnlyCollection<string> ApiNames => apis.Keys;

	/// <summary>Reads the world from this file when there is one, and writes it back after every call.</summary>
	public void Keep(string file)
	{
		stateFile = file;
		if (File.Exists(file)) {
			World = JsonSerializer.Deserialize<World>(File.ReadAllText(file), StateOptions);
		}
	}

	public void Start(int port)
	{
		Port = port;
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
		thread.Start();
	}

	public void Stop()
	{
		try { listener?.Stop(); listener?.Close(); } catch { }
		listener = null;
	}

	void Loop()
	{
		while (listener != null && listener.IsListening) {
			HttpListenerContext hc;
			try { hc = listener.GetContext(); } catch { break; }
			try { Serve(hc); } catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + e);
				try { hc.Response.StatusCode = 500; hc.Response.Close(); } catch { }
			}
		}
	}

	void Serve(HttpListenerContext hc)
	{
		var req = hc.Request;
		byte[] body;
		string type;
		int status = 200;
		if (req.HttpMethod == "POST" && req.Url.AbsolutePath == ClockPath) {
			// the player's pause: the phone's clock moved on MINUTES, this server's clock moves as much
			using (var r = new StreamReader(req.InputStream, Encoding.UTF8))
				lock (World) World.ClockOffset += TimeSpan.FromMinutes(int.Parse(ParseForm(r.ReadToEnd())["minutes"]));
			body = Encoding.UTF8.GetBytes(Ctx.Dt(World.Now));
			type = "text/plain; charset=utf-8";
		} else if (req.HttpMethod == "POST") {
			string text;
			using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) text = r.ReadToEnd();
			var form = ParseForm(text);
			foreach (var kv in ParseForm(req.Url.Query.TrimStart('?'))) if (!form.ContainsKey(kv.Key)) form[kv.Key] = kv.Value;
			var reply = Call(form);
			body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, JsonOptions));
			type = "application/json; charset=utf-8";
		} else {
			var file = Files.Get(World, req.Url.AbsolutePath, ParseForm(req.Url.Query.TrimStart('?')));
			if (file == null) { status = 404; body = Encoding.UTF8.GetBytes("not found"); type = "text/plain"; }
			else { body = file.Value.Bytes; type = file.Value.Type; }
		}
		hc.Response.StatusCode = status;
		hc.Response.ContentType = type;
		hc.Response.ContentLength64 = body.Length;
		hc.Response.OutputStream.Write(body, 0, body.Length);
		hc.Response.Close();
	}

	/// <summary>Answers one API call given its form fields (the same path HTTP takes).</summary>
	public Dictionary<string, object> Call(Dictionary<string, string> form)
	{
		lock (World) {
			form.TryGetValue("api", out var api);
			api ??= string.Empty;
			var ctx = new Ctx(World, form);
			Dictionary<string, object> reply;
			if (World.Maintenance && api != "issue_uuid") {
				reply = Ctx.R(Codes.MAINTENANCE);
				reply["maintenance_text"] = World.MaintenanceText;
				reply["maintenance_end"] = Ctx.Dt(World.MaintenanceEnd);
			} else if (World.AppUpdate) {
				reply = Ctx.R(Codes.APP_UPDATE);
			} else if (!apis.TryGetValue(api, out var handler)) {
				Console.Error.WriteLine("GameServer: unknown api '" + api + "'");
				reply = Ctx.R(Codes.ERROR);
			} else if (!StartApi.NoPlayer.Contains(api) && ctx.Me == null) {
				reply = Ctx.R(Codes.UUID_ERR);
			} else {
				try { reply = handler(ctx); } catch (Exception e) {
					Console.Error.WriteLine("GameServer: " + api + ": " + e);
					reply = Ctx.R(Codes.ERROR);
				}
			}
			if (ctx.Me != null) ctx.Me.LastLogin = World.Now;
			int code = Convert.ToInt32(reply["res_code"]);
			Log.Add((api, ctx.Uuid, code));
			if (!Quiet) Console.WriteLine(api + " -> " + code);
			if (stateFile != null) File.WriteAllText(stateFile, JsonSerializer.Serialize(World, StateOptions));
			return reply;
		}
	}

	/// <summary>Convenience for tests: Call("user.mypage", uuid, ("k","v")...).</summary>
	public Dictionary<string, object> Call(string api, string uuid, params (string Key, string Value)[] args)
	{
		var form = new Dictionary<string, string> { ["api"] = api, ["uuid"] = uuid ?? string.Empty };
		foreach (var a in args) form[a.Key] = a.Value;
		return Call(form);
	}

	public static Dictionary<string, string> ParseForm(string text)
	{
		var form = new Dictionary<string, string>();
		if (string.IsNullOrEmpty(text)) return form;
		foreach (var part in text.Split('&')) {
			if (part.Length == 0) continue;
			int eq = part.IndexOf('=');
			string k = WebUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq));
			string v = eq < 0 ? string.Empty : WebUtility.UrlDecode(part.Substring(eq + 1));
			form[k] = v;
		}
		return form;
	}
}
