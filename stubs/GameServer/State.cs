// Stand-in for the game's server: the in-memory state (players, farms, couples, boards, ...) and
// the players seeded at start.
using System.Text.Json.Serialization;

namespace GameServer;

public class FieldState
{
	public int Status;          // FieldEnum: 0 flat land, 1 plowed field
	public int Level = 1;       // tile level (trout overlay)
	public int Exp;
}

public class PutCrop
{
	public int CropId;
	public double Growth;       // seconds of growth at Updated
	public double Age;          // the same as if no worm had stopped it (the game's birds come by it)
	public DateTime Updated;
	public double Water;        // seconds of water left at Updated
	public bool Worm;
	public bool WormDone;
	public int Bird;            // BirdStateEnum: 0 none, 1 yet, 2 there
	public bool BirdDone;
	public int RepeatRem;
	public int Rank;            // CropRankEnum fixed by an item, 0 = none
	public bool Guard;          // weed/worm guard used
	public DateTime GuardUntil;  // the guard's end (care_time)
	public int Planter;         // user id of who planted it
	public int Typhoon;         // typhoons that struck it (each takes one of its harvest)
}

public class PutObject
{
	public int ObjectId;
	public bool Reverse;
	public int Owner;
}

public class Farm
{
	public Dictionary<int, FieldState> Land = new();
	public Dictionary<int, PutCrop> Crops = new();
	public Dictionary<int, PutObject> Objects = new();
	public DateTime ScarecrowUntil = DateTime.MinValue;
	public int Level;           // field stage, 0-based (AppDefine.FARM_OWN_FIELD_LEVEL_MAX stages)
	public int FarmPt;          // farm points waiting for the automatic farm.levelup
	public int FarmExp;
}

public class Gift
{
	public int Idx;
	public int Sender;          // user id, 0 = the game
	public int Kind;            // ItemKind
	public int ItemId;
	public int Num;
	public string Text = string.Empty;
	public DateTime Expiry;
}

public class Player
{
	public int Id;
	public string Uuid;
	public string Session = string.Empty;
	public bool Registered;
	public string Name = string.Empty;
	public int Sex;             // SexEnum: 0 man, 1 woman
	public int BirthY = 1990, BirthM = 1, BirthD = 1, BirthPublic;
	public int Level = 1, Exp;
	public int KLevel = 1, KExp;
	public long Money = 3000;   // マリー
	public long Gold = 100;     // ダイヤ
	public int GoldChip;
	public int Tickets;         // gacha tickets
	public int ApStored = 40;
	public DateTime ApUpdate = DateTime.Now;
	public int ApBase = 40, StrBase = 5, IntBase = 5, AtrBase = 0;
	public int StatusPt;
	public string Comment = "ようこそいらっしゃいました。お気軽にメッセージを残していってね。";
	public int WishType;
	public DateTime LastLogin = DateTime.Now;
	public DateTime Created = DateTime.Now;
	public Farm Farm = new();
	public int HouseGrade = 1, ExCapStep, ExFieldStep;
	public Dictionary<int, int[]> Crops = new();      // crop id -> [seed, B, A, S]
	public Dictionary<int, int> Objects = new();      // object id -> count
	public Dictionary<int, int> Avatars = new();      // avatar item id -> count
	public Dictionary<int, int> Items = new();        // support item id -> count
	public List<int> Wear = new();
	public HashSet<int> Friends = new();
	public Dictionary<int, int> Friendship = new();   // friend id -> friendship points
	public Dictionary<int, DateTime> PresentSent = new(); // friend id -> last present
	public HashSet<int> Black = new();
	public Dictionary<int, DateTime> GoodGiven = new();   // user id -> last avatar good
	public int GoodNum;
	public int FriendSpaceGrade;
	public List<Gift> Gifts = new();
	public List<Gift> Saved = new();
	public int CoupleIdx = -1;
	public int DivorceNum;
	/// <summary>A divorce that took effect and that this player has not confirmed yet (couple idx, or -1).</summary>
	public int DivorceToConfirm = -1;
	public int DivorceCompensation;
	public string ExSpouseName = string.Empty;
	public HashSet<int> AdviceChecked = new();
	public Dictionary<int, int> Quests = new();       // quest id -> 0 not started, 1 started, 2 finished
	public List<int> Tasks = new();                   // pending tutorial kinds (TutorialKind)
	public HashSet<int> SerialsUsed = new();
	public string TransferCode;
	public DateTime TransferExpiry;
	public HashSet<int> NoticesRead = new();
	public HashSet<int> NoticesReceived = new();
	public List<(int Kind, int Id, int Num, int Rarity)> GachaPending = new();
	public Dictionary<int, int> GachaBought = new();  // product id -> count
	public Dictionary<int, int> ShopBought = new();   // shop product id -> count
	public DateTime LastBonusDay = DateTime.MinValue;
	public int BonusDays;
	public bool BonusPending;
	public DateTime TyphoonCounted;                   // the day from which passed typhoon days are yet to strike
	public int CircleIdx = -1;                        // a circle (machicom's pop-up is for members); none can be joined here
	public int MachicomStatus;                        // 0 none, 1 achieved (reward waiting), 2 received
	public int AvaconVotes;
	public bool Restriction;

	public int ApMax => ApBase + Avatar(a => a.AddAp);
	public int Str => StrBase + Avatar(a => a.AddStr);
	public int Int => IntBase + Avatar(a => a.AddInt);
	public int AvatarAtr => Avatar(a => a.AddAtr);
	public int ObjectAtr => ObjectBonus(o => o.AddAtr);
	public int HouseAtr => Master.Houses.FirstOrDefault(h => h.Grade == HouseGrade)?.AddAtr ?? 0;
	public int Atr => AtrBase + AvatarAtr + ObjectAtr + HouseAtr;
	public int ExpNext => Level * 20;
	public int KExpNext => KLevel * 50;
	public int FieldMax => 6 + ExFieldStep * World.ADD_FIELD_NUM + (Level - 1) / 2;
	public int CropCap => 10 + ExCapStep * World.ADD_WAREHOUSE_NUM;
	public int ObjectCapBase = 10;                    // the object warehouse before extensions
	public int ObjectCap => ObjectCapBase + ExCapStep * World.ADD_WAREHOUSE_NUM;
	public int AvatarCap => 40 + ExCapStep * World.ADD_WAREHOUSE_NUM;
	public int ItemCap => 10 + ExCapStep * World.ADD_WAREHOUSE_NUM;
	public int FriendCap => 20 + FriendSpaceGrade * 5;
	public long TotalAssets => Money + Crops.Sum(c => (long)(c.Value[1] + c.Value[2] + c.Value[3]) * (Master.Crop(c.Key)?.Value ?? 0));

	int Avatar(Func<Master.AvatarRow, int> f) => Wear.Select(Master.Avatar).Where(a => a != null).Sum(f);
	int ObjectBonus(Func<Master.ObjectRow, int> f) => Farm.Objects.Values.Select(o => Master.Object(o.ObjectId)).Where(o => o != null).Sum(f);

	/// <summary>HP (AP) now, after the recovery since ApUpdate (1 point per World.AP_INTERVAL seconds).</summary>
	public int Ap(DateTime now)
	{
		if (ApStored >= ApMax) return ApStored;
		int rec = (int)((now - ApUpdate).TotalSeconds / World.AP_INTERVAL);
		return Math.Min(ApMax, ApStored + Math.Max(0, rec));
	}
	/// <summary>Sets HP now; the recovery clock keeps its partial interval (it moves by whole intervals).</summary>
	public void SetAp(DateTime now, int value)
	{
		int rec = Math.Max(0, (int)((now - ApUpdate).TotalSeconds / World.AP_INTERVAL));
		ApUpdate = ApUpdate.AddSeconds(rec * World.AP_INTERVAL);
		ApStored = Math.Max(0, value);
		if (ApStored >= ApMax || now - ApUpdate > TimeSpan.FromSeconds(World.AP_INTERVAL)) ApUpdate = now;
	}
	public int CropStacks() => Crops.Values.Sum(v => v.Count(n => n > 0));
	public int ObjectStacks() => Objects.Values.Count(n => n > 0);
	public int ItemStacks() => Items.Values.Count(n => n > 0);
	public int AvatarStacks() => Avatars.Values.Count(n => n > 0);
	public int[] CropRow(int id)
	{
		if (!Crops.TryGetValue(id, out var row)) Crops[id] = row = new int[4];
		return row;
	}
	public int FriendshipWith(int uid) => Friendship.TryGetValue(uid, out int f) ? f : 0;
}

public class ChatLog
{
	public int Idx;
	public int UserId;
	public string Text;
	public DateTime Created;
	public bool Deleted;
	public HashSet<int> Goods = new();
}

public class Couple
{
	public int Idx;
	public int Husband, Wife;
	public DateTime Married;
	public Farm Farm = new();
	public int Level = 1, Exp;
	public List<ChatLog> Chat = new();
	public List<(int UserId, string Text, DateTime Dttm)> History = new();
	public int DivorceBy = -1;
	public DateTime DivorceDttm;
	public bool Ended;
	public HashSet<int> WeddingAttended = new();      // user ids who came (the pair and guests)
	public Dictionary<int, int> Bless = new();        // guest id -> bless choice
	public Dictionary<int, (int Exp, int Money)> Savings = new();   // spouse id -> the other's harvests not yet reported
	public Dictionary<int, DateTime> Stay = new();
	public int Other(int uid) => uid == Husband ? Wife : Husband;
}

public class Proposal
{
	public int From, To;
	public int Status = 1;      // 1 pending, 3 refused, 4 expired
	public DateTime Expiry;
	public bool Closed;
	public bool ItemsGiven;
}

public class BoardReply
{
	public int Idx;
	public int Writer;
	public string Text;
	public DateTime Created;
	public bool Deleted;
	public int DeletedBy;
	public List<int> Goods = new();
}

public class BoardTopic
{
	public int Idx;
	public int Owner;           // whose board
	public int Writer;
	public string Text;
	public DateTime Created;
	public bool Deleted;
	public int DeletedBy;
	public List<int> Goods = new();
	public List<BoardReply> Replies = new();
	public HashSet<int> SeenBy = new();
}

public class Notice
{
	public int Id;
	public string Title;
	public string Text;
	public int Kind;            // NoticeKind: 0 manage, 1 play
	public int Link;            // LinkKind
	public string LinkParam = "0";
	public int Banner;          // LinkKind of its banner in the room; 0 = the banner opens this notice
	public string BannerParam = "0";
	public bool Forced;         // shown by the farm's pop-up chain once
	public (int Kind, int Id, int Num)[] Gift = Array.Empty<(int, int, int)>();
	public DateTime St, Ed;
}

public class AvaconEntry
{
	public int UserId;
	public int Score;
}

public class World
{
	public const int AP_INTERVAL = 60;          // seconds per HP point
	public const int ADD_WAREHOUSE_NUM = 10;
	public const int ADD_FIELD_NUM = 1;
	public const int FARM_COST = 4;             // HP per tile and action (FARM_COST_* consts)
	public const int PRESENT_INTERVAL = 30 * 60;
	public const int AP_RECOVER_PRICE = 10;
	public const int HOUSE_EXTEND_COST = 10;
	public const int HOUSE_LEVEL_PER_STEP = 1;   // extension step n needs level n * this

	public bool Maintenance;
	public string MaintenanceText = "ただいまメンテナンス中です";
	public DateTime MaintenanceEnd = DateTime.Now.AddHours(1);
	public bool AppUpdate;
	/// <summary>Added to the clock (the player's pause and tests move time forward with it); not kept, as
	/// the phone's clock is not.</summary>
	[JsonIgnore] public TimeSpan ClockOffset = TimeSpan.Zero;
	public DateTime Now => DateTime.Now + ClockOffset;

	public Dictionary<int, Player> Players = new();
	public List<(int From, int To, DateTime Dttm)> FriendRequests = new();
	public List<Proposal> Proposals = new();
	public Dictionary<int, Couple> Couples = new();
	public List<BoardTopic> Topics = new();
	public List<Notice> Notices = new();
	public List<(int UserId, int Scene, int Idx)> Reports = new();
	public List<AvaconEntry> Avacon = new();
	public DateTime AvaconStart;            // the avatar contest runs 14 days from here (entries and cheers)
	public DateTime EventStart;             // the running event (Master.Events) runs Master.EVENT_DAYS from here
	public int AvaconEntryAtr;              // the sense (atr) an entry needs
	public Dictionary<int, HashSet<int>> AvaconVoted = new();
	public List<(int UserId, int GachaId, int Kind, int Id, int Num, int Rarity, DateTime Dttm)> GachaLogs = new();
	public Dictionary<string, int> SerialCodes = new();   // code -> campaign id
	public HashSet<string> SerialUsedCodes = new();
	public int AppRevision = 1;

	[JsonInclude] int nextUser = 1000, nextCouple = 1, nextTopic = 1, nextReply = 1, nextChat = 1, nextGift = 1;
	public int NewCoupleIdx() => nextCouple++;
	public int NewTopicIdx() => nextTopic++;
	public int NewReplyIdx() => nextReply++;
	public int NewChatIdx() => nextChat++;
	public int NewGiftIdx() => nextGift++;

	public Player ById(int id) => Players.TryGetValue(id, out var p) ? p : null;
	public Player ByUuid(string uuid) => string.IsNullOrEmpty(uuid) ? null : Players.Values.FirstOrDefault(p => p.Uuid == uuid);
	public Player ByName(string name) => Players.Values.FirstOrDefault(p => p.Registered && p.Name == name);
	public IEnumerable<Player> Registered => Players.Values.Where(p => p.Registered);
	public Couple CoupleOf(Player p) => p != null && p.CoupleIdx >= 0 && Couples.TryGetValue(p.CoupleIdx, out var c) && !c.Ended ? c : null;

	public World()
	{
		Seed.Fill(this);
	}

	/// <summary>A new account (unregistered until register) with this uuid.</summary>
	public Player NewPlayer(string uuid)
	{
		var p = new Player { Id = nextUser++, Uuid = uuid ?? Guid.NewGuid().ToString("N") };
		p.ApUpdate = Now;
		Players[p.Id] = p;
		return p;
	}

	/// <summary>Gives a fresh player the starting farm, seeds, items and the avatar they picked.</summary>
	public void StartPlayer(Player p)
	{
		p.Registered = true;
		p.Created = Now;
		p.TyphoonCounted = Now.Date;
		p.SetAp(Now, p.ApMax);
		FarmRules.OpenLand(p.Farm, Master.MyFieldsFor(0), 0);
		foreach (var f in p.Farm.Land.Keys.Take(4).ToList()) p.Farm.Land[f].Status = 1;
		p.CropRow(1)[0] = 10;
		p.CropRow(2)[0] = 5;
		p.CropRow(4)[0] = 5;
		p.Objects[1] = 3;
		p.Objects[3] = 1;
		p.Items[1] = 3;
		p.Items[2] = 2;
		p.Items[3] = 2;
		p.Items[4] = 1;
		p.Items[6] = 1;
		p.Tickets = 1;
		foreach (int a in p.Wear) p.Avatars[a] = Math.Max(1, p.Avatars.GetValueOrDefault(a));
		foreach (var a in Master.InitialAvatars(p.Sex)) p.Avatars[a] = Math.Max(1, p.Avatars.GetValueOrDefault(a));
		p.Quests[1] = 0;
		p.Quests[2] = 0;
		p.Quests[3] = 0;
		foreach (var q in EventApi.Quests.Where(q => q.Days > 0)) p.Quests[q.Id] = 0;	// the running event's (Master.Events)
		p.BonusPending = true;
		// someone to meet: a seeded player asks to be friends and welcomes the new player
		var hanako = Players.Values.FirstOrDefault(x => x.Name == Seed.HANAKO);
		if (hanako != null && hanako.Id != p.Id) FriendRequests.Add((hanako.Id, p.Id, Now));
		p.Gifts.Add(new Gift { Idx = NewGiftIdx(), Sender = 0, Kind = 0, ItemId = 3, Num = 3, Text = "はじめてのプレゼントです", Expiry = Now.AddDays(30) });
		p.Saved.Add(new Gift { Idx = NewGiftIdx(), Sender = 0, Kind = 3, ItemId = 1, Num = 1, Text = "大切なアイテム", Expiry = Now.AddDays(365) });
	}

	/// <summary>Makes the pair friends (both sides).</summary>
	public void MakeFriends(Player a, Player b, int friendship = 0)
	{
		a.Friends.Add(b.Id);
		b.Friends.Add(a.Id);
		a.Friendship[b.Id] = Math.Max(a.FriendshipWith(b.Id), friendship);
		b.Friendship[a.Id] = Math.Max(b.FriendshipWith(a.Id), friendship);
		FriendRequests.RemoveAll(r => (r.From == a.Id && r.To == b.Id) || (r.From == b.Id && r.To == a.Id));
	}

	public void AddFriendship(Player a, Player b, int n)
	{
		if (a == null || b == null || !a.Friends.Contains(b.Id)) return;
		a.Friendship[b.Id] = a.FriendshipWith(b.Id) + n;
		b.Friendship[a.Id] = b.FriendshipWith(a.Id) + n;
	}

	public Couple Marry(Player a, Player b)
	{
		var c = new Couple { Idx = NewCoupleIdx(), Married = Now };
		c.Husband = a.Sex == 0 ? a.Id : b.Id;
		c.Wife = a.Sex == 0 ? b.Id : a.Id;
		FarmRules.OpenLand(c.Farm, Master.CoupleFieldsFor(0), 0);
		Couples[c.Idx] = c;
		a.CoupleIdx = b.CoupleIdx = c.Idx;
		c.History.Add((a.Id, a.Name + "さんと" + b.Name + "さんが結婚しました", Now));
		return c;
	}

	public void Divorce(Couple c)
	{
		c.Ended = true;
		foreach (int uid in new[] { c.Husband, c.Wife }) {
			var p = ById(uid);
			if (p == null) continue;
			p.CoupleIdx = -1;
			p.DivorceNum++;
			p.DivorceToConfirm = c.Idx;
			p.DivorceCompensation = 500;        // DivorceEnacted: the couple farm's price halved, each gets the same
			p.ExSpouseName = ById(c.Other(uid))?.Name ?? string.Empty;
		}
	}

	/// <summary>Adds farm exp to a player; returns the level-up dict (blevel, level, ...) or null.</summary>
	public Dictionary<string, object> AddExp(Player p, int exp)
	{
		int before = p.Level;
		p.Exp += exp;
		while (p.Exp >= p.ExpNext && p.Level < 999) {
			p.Exp -= p.ExpNext;
			p.Level++;
			p.StatusPt += 3;
			p.ApBase += 2;
			p.Farm.FarmPt += 1;
		}
		if (p.Level == before) return null;
		if (p.Level >= 5 && p.MachicomStatus == 0) p.MachicomStatus = 1;
		p.SetAp(Now, p.ApMax);
		return View.LevelUp(p, before);
	}

	/// <summary>Adds konkatsu exp; returns the klevelup dict or null.</summary>
	public Dictionary<string, object> AddKExp(Player p, int kexp)
	{
		int before = p.KLevel;
		p.KExp += kexp;
		while (p.KExp >= p.KExpNext && p.KLevel < 999) {
			p.KExp -= p.KExpNext;
			p.KLevel++;
		}
		if (p.KLevel == before) return null;
		return new() { ["klevel"] = p.KLevel, ["kblevel"] = before, ["add_friend_pow"] = p.KLevel - before };
	}
}
