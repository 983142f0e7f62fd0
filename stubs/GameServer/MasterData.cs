// Stand-in for the game's server: the master data (a few plain rows per table), in the shape
// TitleMasterData, TitleConstData and TitleEventData read, and lookups the handlers use.
namespace GameServer;

public static class Master
{
	public record CropRow(int Id, string Name, int Value, int GrowthMax, int Category, int NeedStr, int Repeat = 0,
		int CoupleOnly = 0, int Ungivable = 0, int Unsalable = 0, int Friendship = 5, string Text = "");
	public record ObjectRow(int Id, string Name, int Value, int SizeX, int SizeY, int NeedInt, int AddAtr, int HarvestUp = 0,
		int CoupleOnly = 0, int Ungivable = 0, int Unsalable = 0, string Text = "");
	public record AvatarRow(int Id, string Name, int Value, int Category, int Type, int Occupy, int Layer, int Sex,
		int AddAp, int AddStr, int AddInt, int AddAtr, int Color = 0, int Married = 0, int Ungivable = 0, int Unsalable = 0);
	public record ItemRow(int Id, string Name, int Value, int Type, int EffQty, int Percentage = 100, int Ungivable = 0, int Unsalable = 0, string Text = "");
	public record HouseRow(int Grade, int AddAtr, int Price, int NeedLevel);
	public record FieldRow(int FarmId, int Id, int X, int Y, int Level);

	// ItemKind values (src ItemData.cs)
	public const int KIND_CROP = 0, KIND_OBJECT = 1, KIND_AVATAR = 2, KIND_ITEM = 3, KIND_MONEY = 4, KIND_GOLD = 5,
		KIND_PAID_GOLD = 6, KIND_TICKET = 7, KIND_FIELD = 8, KIND_CROP_B = 9, KIND_CROP_A = 10, KIND_CROP_S = 11, KIND_GOLD_CHIP = 20;
	// farm_id of the farm_field / farm_house rows (AppFieldEnum.MyFarm / CoupleFarm, FarmType.Own / Couple)
	public const int MY_FARM = 0, COUPLE_FARM = 1;
	// farm_house type (HouseTypeEnum)
	public const int HOUSE_OWN = 0, HOUSE_HUSBAND = 1, HOUSE_WIFE = 2;
	public const int FIELD_STAGE_MAX = 16;

	public static readonly List<CropRow> Crops = new() {
		new(1, "にんじん", 20, 60, 0, 0, Text: "すぐに育つ野菜"),
		new(2, "トマト", 40, 300, 0, 5, Repeat: 2, Text: "何度も収穫できる野菜"),
		new(3, "いちご", 80, 900, 1, 8, Text: "甘い果物"),
		new(4, "ひまわり", 30, 120, 2, 0, Text: "夏の花"),
		new(5, "ハートの花", 100, 600, 3, 0, CoupleOnly: 1, Text: "夫婦の農園で育つ花"),
		new(6, "金のカブ", 500, 1800, 4, 10, Ungivable: 1, Text: "特別な作物"),
	};
	public static readonly List<ObjectRow> Objects = new() {
		new(1, "木の柵", 10, 1, 1, 0, 1, Text: "1マスのオブジェ"),
		new(2, "看板", 20, 1, 2, 0, 2, Text: "2マスのオブジェ"),
		new(3, "花壇", 50, 2, 2, 3, 3, HarvestUp: 500, Text: "収穫が少し増える"),
		new(4, "ベンチ", 80, 2, 3, 5, 5, Text: "6マスのオブジェ"),
		new(5, "噴水", 200, 3, 3, 8, 10, Text: "9マスのオブジェ"),
		new(6, "夫婦の鐘", 300, 2, 2, 0, 15, CoupleOnly: 1, Ungivable: 1, Text: "夫婦の農園用"),
	};
	public static readonly List<ItemRow> Items = new() {
		new(1, "HPドリンク", 10, 0, 20, Text: "HPを20回復"),
		new(2, "虫除けスプレー", 20, 1, 86400, Text: "作物に虫がつかなくなる"),
		new(3, "肥料", 20, 2, 600, Text: "作物が10分育つ"),
		new(4, "かかし", 30, 3, 86400, Text: "24時間鳥が来なくなる"),
		new(5, "お守り", 30, 4, 1, Text: "台風から農園を守る"),
		new(6, "ランク固定剤", 50, 5, 3, Text: "収穫ランクをSにする"),
		new(7, "HPドリンク大", 30, 0, 100, Ungivable: 1, Text: "HPを100回復"),
	};
	public static readonly List<HouseRow> Houses = new() {
		new(1, 0, 0, 1), new(2, 5, 20, 3), new(3, 10, 40, 6), new(4, 20, 60, 10), new(5, 30, 100, 15),
	};
	public static readonly List<AvatarRow> Avatars = BuildAvatars();
	public static readonly List<FieldRow> Fields = BuildFields();
	public static readonly List<(int FarmId, int Type, int X, int Y)> FarmHouses = new() {
		(MY_FARM, HOUSE_OWN, 12, 5), (COUPLE_FARM, HOUSE_HUSBAND, 8, 5), (COUPLE_FARM, HOUSE_WIFE, 16, 5),
	};
	public static IEnumerable<(int Id, string Name)> Gachas => ShopApi.Gachas.Select(g => (g.Id, g.Name));
	public static readonly List<(int Id, string Title)> HelpChapters = new() { (1, "農園の遊び方"), (2, "友達と結婚") };
	public static readonly List<(int Id, int Chapter, string Title, string Text)> Helps = new() {
		(1, 1, "畑を耕す", "<p>平地をタップして「耕す」を選ぶと畑になります。</p><img src=\"__DATA_PATH__image/help_1.png\">"),
		(2, 1, "種をまく・収穫する", "<p>畑をタップして種をまき、育ったら収穫しましょう。</p>"),
		(3, 2, "友達をつくる", "<p>レストランで友達を探して申請しましょう。</p>"),
		(4, 2, "プロポーズ", "<p>仲良くなった友達にプロポーズできます。</p>"),
	};
	public static readonly List<(int Id, string Name)> PhraseCategories = new() { (1, "あいさつ"), (2, "お礼") };
	public static readonly List<(int Id, int Cid, string Name)> PhraseSubCategories = new() { (1, 1, "朝"), (2, 1, "夜"), (3, 2, "プレゼント") };
	public static readonly List<(int Id, int Scid, int Scene, string Text)> Phrases = new() {
		(1, 1, 0, "おはようございます！"), (2, 1, 0, "今日もよろしくね"), (3, 2, 0, "おやすみなさい"),
		(4, 3, 0, "プレゼントありがとう！"), (5, 3, 0, "大切にします"),
	};
	public static readonly List<(int Id, int Atr, string Name)> AvatarSeries = new() { (1, 5, "カジュアル"), (2, 10, "フォーマル") };
	/// <summary>farm_bg rows: Kind is FarmBgKind bits (1 ground, 2 sky, 4 weather), each an asset bundle FarmBG_/FarmSky_/FarmWeather_nnn.</summary>
	public static readonly List<(int Id, int Kind)> FarmBgs = new() { (1, 1) };

	// The event (data.get_event), 収穫祭: EVENT_DAYS from World.EventStart (the day the world was seeded) by the
	// world's clock, as its quest (EventApi, quest 5) runs. Its rows by EventKind: farm actions cost EVENT_HP percent of the HP (FarmActHp 0),
	// the flower bed with its harvest bonus is its object (ObjectHarvest 60), the sunflower its crop (RankHarvest 50).
	public const int EVENT_DAYS = 7, EVENT_HP = 80;
	public static readonly List<(int Id, int Kind, int Param)> Events = new() { (1, 0, EVENT_HP), (2, 60, 0), (3, 50, 0) };
	public static readonly List<(int EventId, int CropId)> EventCrops = new() { (3, 4) };
	public static readonly List<(int EventId, int ObjectId)> EventObjects = new() { (2, 3) };
	public static bool EventOn(World w) => w.Now >= w.EventStart && w.Now < w.EventStart.AddDays(EVENT_DAYS);

	public static CropRow Crop(int id) => Crops.FirstOrDefault(c => c.Id == id);
	public static ObjectRow Object(int id) => Objects.FirstOrDefault(o => o.Id == id);
	public static AvatarRow Avatar(int id) => Avatars.FirstOrDefault(a => a.Id == id);
	public static ItemRow Item(int id) => Items.FirstOrDefault(i => i.Id == id);
	public static FieldRow Field(int farmId, int id) => Fields.FirstOrDefault(f => f.FarmId == farmId && f.Id == id);
	/// <summary>The field id of the row at position `pos` among this farm's farm_field rows, in the order
	/// data.get_data sends them (AppGameData.m_appMyFarm / m_appCoupleFarm). MainFarmBase.getActionFieldId
	/// sends these positions, not the ids, in the farm actions' "field"; -1 when there is no such row.</summary>
	public static int FieldIdAt(int farmId, int pos) =>
		pos < 0 ? -1 : Fields.Where(f => f.FarmId == farmId).Skip(pos).Select(f => f.Id).DefaultIfEmpty(-1).First();
	public static IEnumerable<int> MyFieldsFor(int stage) => Fields.Where(f => f.FarmId == MY_FARM && f.Level <= stage).Select(f => f.Id);
	public static IEnumerable<int> CoupleFieldsFor(int stage) => Fields.Where(f => f.FarmId == COUPLE_FARM && f.Level <= stage).Select(f => f.Id);

	/// <summary>Avatar parts: for each sex (1 man, 2 woman; AvatarSexEnum) and category 0..14 two parts;
	/// the object layers (15 front, 16 back) are for both (sex 0). Id = sex*1000 + category*10 + n.</summary>
	static List<AvatarRow> BuildAvatars()
	{
		string[] cat = { "顔", "目", "鼻", "口", "髪", "トップス", "ボトムス", "靴下", "靴", "髪飾り", "ネックレス", "右手アイテム", "左手アイテム", "顔アクセ", "羽", "オブジェクト", "背景" };
		int[] layer = { 0, 1, 2, 3, 4, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 120, 120 };
		var rows = new List<AvatarRow>();
		foreach (int sex in new[] { 1, 2 }) {
			string who = sex == 1 ? "男の子の" : "女の子の";
			for (int c = 0; c <= 14; c++) {
				for (int n = 1; n <= 2; n++) {
					int type = c <= 4 ? c : -1;
					int occ = c <= 4 ? 0 : 1 << c;
					int atr = c <= 4 ? 0 : n * 2;
					rows.Add(new(sex * 1000 + c * 10 + n, who + cat[c] + n, 20 * n, c, type, occ, layer[c], sex,
						c == 5 ? n : 0, c == 6 ? n : 0, c == 8 ? n : 0, atr, Color: n));
				}
			}
		}
		for (int c = 15; c <= 16; c++)
			for (int n = 1; n <= 2; n++)
				rows.Add(new(3000 + c * 10 + n, cat[c] + n, 50, c, -1, 1 << c, layer[c], 0, 0, 0, 0, 3 * n));
		return rows;
	}

	/// <summary>The parts a new player of this sex (SexEnum 0 man, 1 woman) can pick from.</summary>
	public static List<int> InitialAvatars(int sex) =>
		Avatars.Where(a => a.Sex == sex + 1 && (a.Category <= 6 || a.Category == 8)).Select(a => a.Id).ToList();
	/// <summary>The parts a new player of this sex wears at first: face, eye, nose, mouth, hair, top, bottom, shoes.</summary>
	public static List<int> InitialWear(int sex) =>
		new[] { 0, 1, 2, 3, 4, 5, 6, 8 }.Select(c => (sex + 1) * 1000 + c * 10 + 1).ToList();

	/// <summary>Farm squares: a 10 x 8 block on the 28 x 30 grid below the house; Level is the farm stage
	/// that opens the square (20 open at stage 0, then 5 per stage). Ids count from 0 in each farm, in
	/// list order (FarmCollider uses the list index as the field id).</summary>
	static List<FieldRow> BuildFields()
	{
		var rows = new List<FieldRow>();
		foreach (int farm in new[] { MY_FARM, COUPLE_FARM }) {
			int id = 0;
			for (int y = 10; y < 18; y++) {
				for (int x = 9; x < 19; x++) {
					int stage = Math.Clamp(id / 5 - 3, 0, FIELD_STAGE_MAX - 1);
					rows.Add(new(farm, id, x, y, stage));
					id++;
				}
			}
		}
		return rows;
	}

	// ---- the tables as the game reads them ----

	public static List<object> VersionList() => new() {
		V(1, "farm_field"), V(2, "crop"), V(3, "object"), V(4, "avatar_item"), V(5, "support_item"), V(6, "farm_house"),
		V(7, "house"), V(8, "gacha"), V(9, "help"), V(10, "help_chapter"), V(11, "fixed_phrase_category"),
		V(12, "fixed_phrase_subcategory"), V(13, "fixed_phrase"), V(14, "avatar_series"), V(15, "farm_bg"),
	};
	static object V(int id, string name) => new Dictionary<string, object> { ["id"] = id, ["name"] = name, ["version"] = 1 };
	public const int CONST_VERSION = 1;

	public static Dictionary<string, object> Tables()
	{
		var t = new Dictionary<string, object>();
		t["farm_field"] = Fields.Select(f => (object)new Dictionary<string, object> {
			["farm_id"] = f.FarmId, ["id"] = f.Id, ["x"] = f.X, ["y"] = f.Y, ["level"] = f.Level }).ToList();
		t["crop"] = Crops.Select(c => (object)new Dictionary<string, object> {
			["id"] = c.Id, ["name"] = c.Name, ["value"] = c.Value, ["unsalable"] = c.Unsalable, ["ungivable"] = c.Ungivable,
			["growth_max"] = c.GrowthMax, ["season"] = 0, ["category"] = c.Category, ["need_str"] = c.NeedStr, ["text"] = c.Text,
			["friendship"] = c.Friendship, ["couple_only"] = c.CoupleOnly }).ToList();
		t["object"] = Objects.Select(o => (object)new Dictionary<string, object> {
			["id"] = o.Id, ["name"] = o.Name, ["value"] = o.Value, ["unsalable"] = o.Unsalable, ["ungivable"] = o.Ungivable,
			["couple_only"] = o.CoupleOnly, ["size_x"] = o.SizeX, ["size_y"] = o.SizeY, ["need_int"] = o.NeedInt, ["text"] = o.Text,
			["friendship"] = 5, ["add_atr"] = o.AddAtr, ["harvest_up"] = o.HarvestUp }).ToList();
		t["avatar_item"] = Avatars.Select(a => (object)new Dictionary<string, object> {
			["id"] = a.Id, ["name"] = a.Name, ["value"] = a.Value, ["unsalable"] = a.Unsalable, ["ungivable"] = a.Ungivable,
			["category"] = a.Category, ["type"] = a.Type, ["occupy"] = a.Occupy, ["layer"] = a.Layer, ["sex"] = a.Sex,
			["married"] = a.Married, ["add_ap"] = a.AddAp, ["add_str"] = a.AddStr, ["add_int"] = a.AddInt, ["add_atr"] = a.AddAtr,
			["text"] = a.Name, ["color"] = a.Color, ["friendship"] = 5, ["ex_layer"] = 0 }).ToList();
		t["support_item"] = Items.Select(i => (object)new Dictionary<string, object> {
			["id"] = i.Id, ["name"] = i.Name, ["value"] = i.Value, ["unsalable"] = i.Unsalable, ["ungivable"] = i.Ungivable,
			["type"] = i.Type, ["text"] = i.Text, ["friendship"] = 5, ["eff_qty"] = i.EffQty, ["percentage"] = i.Percentage,
			["st_dttm"] = "2000-01-01 00:00:00", ["ed_dttm"] = "2037-12-31 23:59:59" }).ToList();
		t["farm_house"] = FarmHouses.Select(h => (object)new Dictionary<string, object> {
			["farm_id"] = h.FarmId, ["type"] = h.Type, ["x"] = h.X, ["y"] = h.Y }).ToList();
		t["house"] = Houses.Select(h => (object)new Dictionary<string, object> {
			["grade"] = h.Grade, ["add_atr"] = h.AddAtr, ["price"] = h.Price, ["need_level"] = h.NeedLevel }).ToList();
		t["gacha"] = Gachas.Select(g => (object)new Dictionary<string, object> { ["id"] = g.Id, ["name"] = g.Name }).ToList();
		t["help"] = Helps.Select(h => (object)new Dictionary<string, object> {
			["id"] = h.Id, ["chapter_id"] = h.Chapter, ["title"] = h.Title, ["text"] = h.Text }).ToList();
		t["help_chapter"] = HelpChapters.Select(h => (object)new Dictionary<string, object> { ["id"] = h.Id, ["title"] = h.Title }).ToList();
		t["fixed_phrase_category"] = PhraseCategories.Select(p => (object)new Dictionary<string, object> { ["id"] = p.Id, ["name"] = p.Name }).ToList();
		t["fixed_phrase_subcategory"] = PhraseSubCategories.Select(p => (object)new Dictionary<string, object> {
			["id"] = p.Id, ["cid"] = p.Cid, ["name"] = p.Name }).ToList();
		t["fixed_phrase"] = Phrases.Select(p => (object)new Dictionary<string, object> {
			["id"] = p.Id, ["scid"] = p.Scid, ["scene"] = p.Scene, ["text"] = p.Text }).ToList();
		t["avatar_series"] = AvatarSeries.Select(s => (object)new Dictionary<string, object> {
			["id"] = s.Id, ["atr"] = s.Atr, ["name"] = s.Name }).ToList();
		t["farm_bg"] = FarmBgs.Select(b => (object)new Dictionary<string, object> {
			["id"] = b.Id, ["kind"] = b.Kind, ["st_dttm"] = "2000-01-01 00:00:00", ["ed_dttm"] = "2037-12-31 23:59:59" }).ToList();
		return t;
	}

	/// <summary>data.get_event: the lists TitleEventData reads (events, crops, objects).</summary>
	public static Dictionary<string, object> Event(World w)
	{
		return new() {
			["events"] = Events.Select(e => (object)new Dictionary<string, object> {
				["id"] = e.Id, ["kind"] = e.Kind, ["param_0"] = e.Param, ["param_1"] = 0,
				["st_dttm"] = Ctx.Dt(w.EventStart), ["ed_dttm"] = Ctx.Dt(w.EventStart.AddDays(EVENT_DAYS)) }).ToList(),
			["crops"] = EventCrops.Select(c => (object)new Dictionary<string, object> {
				["event_id"] = c.EventId, ["crop_id"] = c.CropId, ["param_0"] = 0, ["param_1"] = 0 }).ToList(),
			["objects"] = EventObjects.Select(o => (object)new Dictionary<string, object> {
				["event_id"] = o.EventId, ["object_id"] = o.ObjectId, ["param_0"] = Object(o.ObjectId).HarvestUp, ["param_1"] = 0 }).ToList(),
		};
	}

	/// <summary>CROP_RATE_SEED, _B_RANK, _A_RANK, _S_RANK: the game gives a crop present's friendship as the
	/// crop's friendship times the rate of its rank (FriendPresentConfirm).</summary>
	public static readonly double[] CropRate = { 0.3, 0.6, 0.3, 0.1 };

	/// <summary>data.get_const "const": the keys AppGameData.setConstData reads.</summary>
	public static Dictionary<string, object> Const() => new() {
		["PLAYER_MAX_LEVEL"] = 999, ["PLAYER_MAX_STR"] = 999, ["PLAYER_MAX_INT"] = 999,
		["FARM_COST_PLOW"] = World.FARM_COST, ["FARM_COST_SEED"] = World.FARM_COST, ["FARM_COST_WATER"] = World.FARM_COST,
		["FARM_COST_RID_WARM"] = World.FARM_COST, ["FARM_COST_REPEL_BIRD"] = World.FARM_COST, ["FARM_COST_HARVEST"] = World.FARM_COST,
		["FARM_SNOW_COST_RATE"] = 1.5, ["FARM_WATER_ADD_WATER"] = 3600, ["FARM_MAX_WATER"] = 3600,
		["CROP_RATE_SEED"] = CropRate[0], ["CROP_RATE_B_RANK"] = CropRate[1], ["CROP_RATE_A_RANK"] = CropRate[2], ["CROP_RATE_S_RANK"] = CropRate[3],
		["HOUSE_ADDITIONAL_ITEM_CAPACITY_PER_STEP"] = World.ADD_WAREHOUSE_NUM, ["HOUSE_ADDITIONAL_FARM_FIELD_PER_STEP"] = World.ADD_FIELD_NUM,
		["HOUSE_EXTEND_ITEM_CAPACITY_COST"] = World.HOUSE_EXTEND_COST, ["HOUSE_EXTEND_FARM_FIELD_COST"] = World.HOUSE_EXTEND_COST,
		["HOUSE_EXTEND_ITEM_CAPACITY_REQUIRED_LEVEL_PER_STEP"] = World.HOUSE_LEVEL_PER_STEP, ["HOUSE_EXTEND_FARM_FIELD_REQUIRED_LEVEL_PER_STEP"] = World.HOUSE_LEVEL_PER_STEP,
		["PROPOSAL_REQUIRED_FRIENDSHIP"] = FriendApi.PROPOSE_FRIENDSHIP, ["PROPOSAL_REQUIRED_KONKATSU_LEVEL"] = FriendApi.PROPOSE_KLEVEL,
		["FARM_REQUIRED_USER_LEVEL_FOR_LEVELUP_PURCHASE"] = 0, ["PLAYER_BEGINNER_LEVEL"] = EventApi.BEGINNER_LEVEL,
		["HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP"] = 30, ["PLAYER_MAX_FIELD"] = 100,
		["AP_RECOVER_PRICE"] = World.AP_RECOVER_PRICE, ["PRESENT_INTERVAL"] = World.PRESENT_INTERVAL,
		["FARM_BIRD_ST_DTTM"] = "2000-01-01 00:00:00", ["FARM_BIRD_ED_DTTM"] = "2037-12-31 23:59:59",
	};
}
