// Stand-in for the game's server: one request (form fields, the calling player) and reply helpers.
using System.Globalization;

namespace GameServer;

public class Ctx
{
	public World W { get; }
	public Dictionary<string, string> Form { get; }
	public string Uuid { get; }
	/// <summary>The calling player (by uuid), or null.</summary>
	public Player Me { get; set; }

	public Ctx(World w, Dictionary<string, string> form)
	{
		W = w;
		Form = form;
		Uuid = form.TryGetValue("uuid", out var u) ? u : string.Empty;
		Me = W.ByUuid(Uuid);
	}

	public bool Has(string key) => Form.TryGetValue(key, out var v) && v != null && v.Length > 0;
	public string Str(string key, string def = "") => Form.TryGetValue(key, out var v) && v != null ? v : def;
	public int Int(string key, int def = 0)
	{
		if (!Form.TryGetValue(key, out var v) || string.IsNullOrWhiteSpace(v)) return def;
		if (v == "true" || v == "True") return 1;
		if (v == "false" || v == "False") return 0;
		return int.TryParse(v.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : def;
	}
	/// <summary>"1,2,3" (or "[1,2,3]") as numbers.</summary>
	public List<int> Ints(string key)
	{
		var res = new List<int>();
		foreach (var p in Str(key).Split(new[] { ',', '[', ']', ' ' }, StringSplitOptions.RemoveEmptyEntries))
			if (int.TryParse(p, out int n)) res.Add(n);
		return res;
	}
	/// <summary>"[[a,b,c],[d,e,f]]" as rows of numbers.</summary>
	public List<int[]> Rows(string key)
	{
		var res = new List<int[]>();
		string s = Str(key).Trim();
		if (s.StartsWith("[")) s = s.Substring(1);
		if (s.EndsWith("]")) s = s.Substring(0, s.Length - 1);
		foreach (var row in s.Split(']')) {
			var nums = row.Split(new[] { ',', '[', ' ' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => int.TryParse(x, out int n) ? n : 0).ToArray();
			if (nums.Length > 0) res.Add(nums);
		}
		return res;
	}
	/// <summary>The target player named by the first of these keys present (tuid, ouid...).</summary>
	public Player Target(params string[] keys)
	{
		foreach (var k in keys) if (Has(k)) return W.ById(Int(k));
		return null;
	}

	public static Dictionary<string, object> R(int code) => new() { ["res_code"] = code };
	public static Dictionary<string, object> Ok() => R(Codes.OK);
	public static Dictionary<string, object> R(int code, string key, object value) => new() { ["res_code"] = code, [key] = value };
	public static string Dt(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	public static string Day(DateTime t) => t.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

	/// <summary>Pages a list by "p" (pages count from 0 in every list screen): (items of the page, page,
	/// total_pages (0 for an empty list), total_results).</summary>
	public (List<T> Items, int Page, int Pages, int Total) Page<T>(IList<T> all, int perPage = 10)
	{
		int total = all.Count;
		int pages = (total + perPage - 1) / perPage;
		int p = Math.Clamp(Int("p", 0), 0, Math.Max(0, pages - 1));
		return (all.Skip(p * perPage).Take(perPage).ToList(), p, pages, total);
	}
	public static void AddPage<T>(Dictionary<string, object> r, (List<T> Items, int Page, int Pages, int Total) pg)
	{
		r["page"] = pg.Page;
		r["total_pages"] = pg.Pages;
		r["total_results"] = pg.Total;
	}
}
