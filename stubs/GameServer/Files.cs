// Stand-in for the game's server: the files the game downloads with plain GETs (content archive,
// asset bundles, images, html pages): placeholders made in memory, and the quest pages.
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer;

public static class Files
{
	/// <summary>The content archive data.get_appdata lists (unpacked under persistentDataPath).</summary>
	public const string CONTENT_PATH = "content/texture_1.zip";

	static byte[] zip;

	/// <summary>The asset bundles the game reads from persistentDataPath/AssetBundle/ANDROID/&lt;BuildItemKind&gt;/:
	/// crops by stage and placed objects (FarmImageData, names as in the archive), houses 170000/180000 + grade
	/// (man/woman), the farm_bg rows' grounds (TitleEventFarm).</summary>
	public static IEnumerable<string> Bundles()
	{
		var names = new List<string>();
		foreach (var c in Master.Crops) for (int s = 2; s <= 3; s++) names.Add($"CROP/crop_{c.Id:D7}_{s}");
		for (int cat = 0; cat <= 4; cat++) for (int s = 0; s <= 1; s++) names.Add($"CROP/crop_{4000000 + cat * 10000:D7}_{s}");
		foreach (var o in Master.Objects) names.Add($"OBJECT/object_{o.Id:D7}");
		foreach (var h in Master.Houses) names.AddRange(new[] { $"OBJECT/object_{170000 + h.Grade:D7}", $"OBJECT/object_{180000 + h.Grade:D7}" });
		foreach (var b in Master.FarmBgs.Where(b => (b.Kind & 1) != 0)) names.Add($"FARMBG/FarmBG_{b.Id:D3}");
		return names.Select(n => "AssetBundle/ANDROID/" + n + ".unity3d");
	}

	/// <summary>A bundle as the engine stand-in reads one: a JSON array of models in the prefab form. A farm
	/// background holds its model FarmBG_nnn_fbx with the level parts BackLand shows; the animations the other
	/// bundles hold (&lt;name&gt;_anime) are blank, by name.</summary>
	static string Bundle(string name)
	{
		object Model(string n, IEnumerable<object> children) => new Dictionary<string, object> {
			["name"] = n, ["components"] = new[] { new { type = "MeshFilter" }, new { type = "MeshRenderer" } }, ["children"] = children };
		if (!name.StartsWith("FarmBG_")) return "[]";
		var parts = Enumerable.Range(1, Master.FIELD_STAGE_MAX).Select(i => Model($"lv{i:D3}_mvobj_000", Array.Empty<object>()));
		return JsonSerializer.Serialize(new[] { Model(name + "_fbx", parts) });
	}

	/// <summary>A GET: the path, and the query's fields (api=quest.view&amp;qid=n asks for a quest's page).</summary>
	public static (byte[] Bytes, string Type)? Get(World w, string path, Dictionary<string, string> query = null)
	{
		if (query != null && query.GetValueOrDefault("api") == "quest.view") {
			var q = EventApi.Quests.FirstOrDefault(q => q.Id.ToString() == query.GetValueOrDefault("qid"));
			return q == null ? null : (Encoding.UTF8.GetBytes(Page(q.Title, q.Text)), "text/html; charset=utf-8");
		}
		path = Uri.UnescapeDataString(path ?? "/");
		string p = path.TrimStart('/');
		if (p.StartsWith("app/")) p = p.Substring(4);
		string lower = p.ToLowerInvariant();
		if (lower.EndsWith(".zip")) return (zip ??= Content(), "application/zip");
		if (lower.Contains("assetbundle") || lower.EndsWith(".unity3d")) return (Encoding.UTF8.GetBytes(Bundle(Path.GetFileNameWithoutExtension(p))), "application/octet-stream");
		if (lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg")) return (Png(Color(p)), "image/png");
		if (lower == "favicon.ico") return null;
		return (Encoding.UTF8.GetBytes(Html(p)), "text/html; charset=utf-8");
	}

	static string Html(string p)
	{
		string title = p.Contains("userAgreement") ? "利用規約" : p.Contains("copyright") ? "著作権" : p.Contains("support") ? "サポート"
			: p.Contains("actOnSettlementOfFunds") ? "資金決済法に基づく表示" : p.Contains("actOnSpecifiedCommercialTransactions") ? "特定商取引法に基づく表示" : "農園婚活";
		return Page(title, "これはゲームサーバーの代役が返すページです。");
	}

	static string Page(string title, string text)
	{
		title = WebUtility.HtmlEncode(title);
		return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body><h1>" + title +
			"</h1><p>" + WebUtility.HtmlEncode(text) + "</p></body></html>";
	}

	static (byte R, byte G, byte B) Color(string name)
	{
		uint h = (uint)name.Aggregate(17, (a, c) => a * 31 + c);
		return ((byte)(h & 0xff), (byte)((h >> 8) & 0xff), (byte)((h >> 16) & 0xff));
	}

	/// <summary>The archive: the images the farm, the avatars and the screens read from
	/// persistentDataPath/Texture/... (FILES.md): null images, houses, placed objects, avatar parts.</summary>
	static byte[] Content()
	{
		var names = new List<string> { "Texture/CROP/Farm/null.png", "Texture/OBJECT/Farm/null.png" };
		// farm images (FarmNoneAnimation): crop stages 2-3 by crop id, seed/sprout stages 0-1 by family
		// 4000000 + category * 10000 (CommonFunc.getCropAnimationId); houses and placed objects
		foreach (var c in Master.Crops) for (int s = 2; s <= 3; s++) names.Add($"Texture/CROP/Farm/crop_{c.Id:D7}_{s}.png");
		for (int cat = 0; cat <= 4; cat++) for (int s = 0; s <= 1; s++) names.Add($"Texture/CROP/Farm/crop_{4000000 + cat * 10000:D7}_{s}.png");
		foreach (int h in new[] { 170000, 170001, 170002, 180000, 180001, 180002 }) names.Add($"Texture/OBJECT/Farm/object_{h:D7}.png");
		foreach (var o in Master.Objects) names.Add($"Texture/OBJECT/Farm/object_{o.Id:D7}.png");
		// avatar parts (AvatarBase) and the body
		foreach (var a in Master.Avatars) names.Add($"Texture/AVATAR/M/avatar/avatar_{a.Id:D8}_0.png");
		for (int c = 0; c <= 3; c++) names.Add($"Texture/AVATAR/M/avatar/avatar_body_{c:D2}.png");
		// icons (CommonFunc.setDl*TexturePath: Texture/<KIND>/<M|S>/...)
		foreach (var size in new[] { "M", "S" }) {
			foreach (var c in Master.Crops) for (int r = 0; r <= 3; r++) names.Add($"Texture/CROP/{size}/crop_{c.Id:D7}_{r}.png");
			foreach (var o in Master.Objects) names.Add($"Texture/OBJECT/{size}/object_{o.Id:D7}.png");
			foreach (var i in Master.Items) names.Add($"Texture/ITEM/{size}/item_{i.Id:D7}.png");
			foreach (var a in Master.Avatars) names.Add($"Texture/AVATAR/{size}/icon/avatar_{a.Id:D8}_0.png");
		}
		using var ms = new MemoryStream();
		using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true)) {
			foreach (var n in names.Distinct()) {
				var e = z.CreateEntry(n, CompressionLevel.Fastest);
				using var s = e.Open();
				var png = n.EndsWith("null.png") ? Png((0, 0, 0), 0) : Png(Color(n));
				s.Write(png, 0, png.Length);
			}
		}
		return ms.ToArray();
	}

	/// <summary>A 4 x 4 PNG of one colour (RGBA, alpha as given).</summary>
	public static byte[] Png((byte R, byte G, byte B) c, byte alpha = 255, int size = 4)
	{
		var raw = new MemoryStream();
		for (int y = 0; y < size; y++) {
			raw.WriteByte(0);
			for (int x = 0; x < size; x++) { raw.WriteByte(c.R); raw.WriteByte(c.G); raw.WriteByte(c.B); raw.WriteByte(alpha); }
		}
		var idat = new MemoryStream();
		using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);
		var png = new MemoryStream();
		png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
		var ihdr = new byte[13];
		Be(ihdr, 0, (uint)size); Be(ihdr, 4, (uint)size);
		ihdr[8] = 8; ihdr[9] = 6; ihdr[10] = 0; ihdr[11] = 0; ihdr[12] = 0;
		Chunk(png, "IHDR", ihdr);
		Chunk(png, "IDAT", idat.ToArray());
		Chunk(png, "IEND", Array.Empty<byte>());
		return png.ToArray();
	}

	static void Be(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

	static void Chunk(Stream s, string type, byte[] data)
	{
		var len = new byte[4]; Be(len, 0, (uint)data.Length);
		s.Write(len);
		var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		s.Write(td);
		var crc = new byte[4]; Be(crc, 0, Crc(td));
		s.Write(crc);
	}

	static uint[] table;
	static uint Crc(byte[] d)
	{
		if (table == null) {
			table = new uint[256];
			for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; table[n] = c; }
		}
		uint crc = 0xFFFFFFFFu;
		foreach (byte b in d) crc = table[(crc ^ b) & 0xff] ^ (crc >> 8);
		return crc ^ 0xFFFFFFFFu;
	}
}
