// Stand-in for the game's server: the start-up path (uuid, login, master data, registration, transfer).
namespace GameServer;

public static class StartApi
{
	/// <summary>APIs answered without a known uuid.</summary>
	public static readonly HashSet<string> NoPlayer = new() {
		"issue_uuid", "login", "transfer", "data.get_version", "data.get_data", "data.get_const", "data.get_event", "data.get_appdata",
	};

	public const int NAME_MAX = 12;
	static readonly string[] NgWords = { "ばか", "死ね", "fuck" };

	public static void Register(Dictionary<string, Func<Ctx, Dictionary<string, object>>> a)
	{
		a["issue_uuid"] = IssueUuid;
		a["login"] = Login;
		a["data.get_version"] = x => { var r = Ctx.Ok(); r["const_version"] = Master.CONST_VERSION; r["versions"] = Master.VersionList(); return r; };
		a["data.get_data"] = x => { var r = Master.Tables(); r["res_code"] = Codes.OK; return r; };
		a["data.get_const"] = x => { var r = Ctx.Ok(); r["version"] = Master.CONST_VERSION; r["const"] = Master.Const(); return r; };
		a["data.get_event"] = x => { var r = Master.Event(x.W); r["res_code"] = Codes.OK; return r; };
		a["data.get_appdata"] = AppData;
		a["check_name"] = CheckName;
		a["register"] = Register_;
		a["get_initial_avatar"] = x => {
			var r = Ctx.Ok();
			r["items"] = new List<object> { Master.InitialAvatars(0).Cast<object>().ToList(), Master.InitialAvatars(1).Cast<object>().ToList() };
			r["equip"] = new List<object> { Master.InitialWear(0).Cast<object>().ToList(), Master.InitialWear(1).Cast<object>().ToList() };
			return r;
		};
		a["transfer"] = Transfer;
		a["debug.get_status"] = x => { var r = Ctx.Ok(); r["debug"] = 0; r["restriction"] = x.Me.Restriction ? 1 : 0; return r; };
	}

	static Dictionary<string, object> IssueUuid(Ctx x)
	{
		var p = x.W.NewPlayer(Guid.NewGuid().ToString("N"));
		return Ctx.R(Codes.OK, "uuid", p.Uuid);
	}

	/// <summary>login {uuid, os, token}: a uuid seen for the first time gets an unregistered account
	/// (the game then goes to UserEntry).</summary>
	static Dictionary<string, object> Login(Ctx x)
	{
		var p = x.Me ?? x.W.NewPlayer(string.IsNullOrEmpty(x.Uuid) ? null : x.Uuid);
		x.Me = p;
		p.Session = Guid.NewGuid().ToString("N");
		var r = Ctx.Ok();
		r["registered"] = p.Registered;
		r["session_id"] = p.Session;
		r["user_id"] = p.Id;
		return r;
	}

	/// <summary>data.get_appdata {revision}: the content archive and the asset bundles to download when the client's revision is older.</summary>
	static Dictionary<string, object> AppData(Ctx x)
	{
		int rev = x.Int("revision", -1);
		var r = Ctx.Ok();
		r["revision"] = x.W.AppRevision;
		var data = new Dictionary<string, object>();
		if (rev != x.W.AppRevision) foreach (var path in Files.Bundles().Prepend(Files.CONTENT_PATH)) data[path] = 0;
		r["data"] = data;
		return r;
	}

	public static bool HasNg(string text) => NgWords.Any(n => (text ?? string.Empty).Contains(n, StringComparison.OrdinalIgnoreCase));

	/// <summary>0 when the name is fine, else the name_error value (1 empty, 2 too long, 3 NG word).</summary>
	public static int NameError(string name)
	{
		name = (name ?? string.Empty).Trim();
		if (name.Length == 0) return Codes.NAME_ERR_EMPTY;
		if (name.Length > NAME_MAX) return Codes.NAME_ERR_LONG;
		if (HasNg(name)) return Codes.NAME_ERR_NG;
		return 0;
	}

	static Dictionary<string, object> CheckName(Ctx x)
	{
		string name = x.Str("name").Trim();
		int err = NameError(name);
		if (err != 0) return Ctx.R(Codes.NAME_BAD, "name_error", err);
		var other = x.W.ByName(name);
		if (other != null && other.Id != x.Me.Id) return Ctx.R(Codes.NAME_TAKEN, "name", name);
		return Ctx.R(Codes.OK, "name", name);
	}

	/// <summary>register {name, sex, by, bm, bd, bp, avatar:"id,id,..."}. Every reply carries user_id and name
	/// (the callers read them on 0).</summary>
	static Dictionary<string, object> Register_(Ctx x)
	{
		var me = x.Me;
		string name = x.Str("name").Trim();
		Dictionary<string, object> R(int code, int nameError = 0)
		{
			var r = Ctx.R(code);
			r["user_id"] = me.Id;
			r["name"] = me.Registered ? me.Name : name;
			r["name_error"] = nameError;
			return r;
		}
		if (me.Registered) return R(Codes.REG_ALREADY);
		int err = NameError(name);
		if (err != 0) return R(Codes.REG_NG_USER, err);
		if (x.W.ByName(name) != null) return R(Codes.REG_DUPLICATE);
		int by = x.Int("by", 1990), bm = x.Int("bm", 1), bd = x.Int("bd", 1);
		if (by < 1900 || by > x.W.Now.Year || bm < 1 || bm > 12 || bd < 1 || bd > DateTime.DaysInMonth(Math.Clamp(by, 1, 9999), Math.Clamp(bm, 1, 12)))
			return R(Codes.REG_NG_BIRTHDAY);
		me.Name = name;
		me.Sex = x.Int("sex") == 1 ? 1 : 0;
		me.BirthY = by; me.BirthM = bm; me.BirthD = bd;
		me.BirthPublic = x.Int("bp");
		var wear = x.Ints("avatar").Where(id => Master.Avatar(id) != null).ToList();
		me.Wear = wear.Count > 0 ? wear : Master.InitialWear(me.Sex);
		x.W.StartPlayer(me);
		return R(Codes.OK);
	}

	/// <summary>transfer {id, code}: this device takes over the account with that id and code.</summary>
	static Dictionary<string, object> Transfer(Ctx x)
	{
		var target = x.W.ById(x.Int("id", -1));
		string code = x.Str("code").Trim();
		if (target == null || target.TransferCode == null || !string.Equals(target.TransferCode, code, StringComparison.OrdinalIgnoreCase)
			|| target.TransferExpiry < x.W.Now)
			return Ctx.R(Codes.TRANSFER_FAILED);
		if (target.Uuid == x.Uuid) return Ctx.R(Codes.TRANSFER_SAME);
		if (x.Me != null && x.Me != target) x.Me.Uuid = "moved-" + x.Me.Uuid;
		target.Uuid = string.IsNullOrEmpty(x.Uuid) ? Guid.NewGuid().ToString("N") : x.Uuid;
		target.TransferCode = null;
		target.Session = Guid.NewGuid().ToString("N");
		var r = Ctx.Ok();
		r["session_id"] = target.Session;
		r["user_id"] = target.Id;
		r["uuid"] = target.Uuid;
		return r;
	}
}
