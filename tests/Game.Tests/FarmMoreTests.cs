using System.Collections;
using GameServer;
using Xunit;
using static FarmTests;

// The rest of the farm's jobs (MainFarm): items, objects, the house, farm levels and status points,
// weather, the overlay, the pop-up chain, other farms; and the rules they rest on.
public class FarmMoreTests
{
	// Open the item menu of a crop, pick the item (on its tab), yes, tap the crop, decide.
	static void UseItem(GameRun game, int fieldId, string tab, string item)
	{
		TapSquare(game, fieldId);
		game.TapOn("button_155_0");
		game.Send("frames 30");
		if (tab != null) {
			game.TapOn(tab);
			game.Send("frames 30");
		}
		game.TapOn(item);
		game.Send("frames 30");
		game.TapOn("button_022_0");							// yes
		game.Send("frames 30");
		TapSquare(game, fieldId);
		game.Send("frames 60");
		game.TapOn("button_018_0");
		game.Send("frames 90");
	}

	[Fact]
	public void CropItemsGuardFertiliseAndFixTheRank()
	{
		using var game = new GameRun();
		var me = Enter(game, "Emi");
		Crops(game, me);
		var crop = me.Farm.Crops[0];						// a strawberry just planted (900 s)

		UseItem(game, 0, "tab_058", "item_0000002");		// worm guard
		Assert.True(crop.Guard);
		UseItem(game, 0, null, "item_0000003");				// fertiliser: 10 minutes of growth
		Assert.True(crop.Growth >= 600);
		Assert.False(crop.Worm);
		lock (game.Server.World) {
			me.Items[6] = 2;
		}
		Reload(game);
		UseItem(game, 0, "tab_072", "item_0000006");		// rank fix: S
		Assert.Equal(3, crop.Rank);
		Assert.Equal(3, game.Server.Log.Count(c => c.Api == "farm.use_item" && c.ResCode == 0));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { me.Items[2], me.Items[3], me.Items[6] });

		TapSquare(game, 0);									// the crop's info: growth and guard left
		Assert.Equal(1, Count(game, "収穫まで 00時間04分"));
		Assert.Equal(1, Count(game, "虫除けスプレー"));
		Assert.Equal(1, Count(game, "残り 23時間59分"));
		game.TapOn("button_155_0");							// the rank is fixed already: its message
		game.Send("frames 30");
		game.TapOn("tab_072");
		game.Send("frames 30");
		game.TapOn("item_0000006");
		game.Send("frames 30");
		game.TapOn("button_022_0");
		game.Send("frames 30");
		TapSquare(game, 0);
		Assert.Equal(1, Count(game, "すでに使っているため使用できま"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AScarecrowKeepsTheBirdsAway()
	{
		using var game = new GameRun();
		var me = Enter(game, "Sae");
		Crops(game, me);

		game.TapOn("icon_013_0");							// FarmRightGUI: the scarecrow
		game.Send("frames 30");
		game.TapOn("item_0000004");
		game.Send("frames 30");
		Assert.True(Shows(game, "text=\"かかし\""));
		game.TapOn("button_022_0");							// yes
		game.Send("frames 120");
		Assert.Contains(game.Server.Log, c => c.Api == "farm.use_farm_item" && c.ResCode == 0);
		Assert.Equal(0, me.Items[4]);
		Assert.True(me.Farm.ScarecrowUntil > game.Server.World.Now.AddHours(23));
		Assert.Equal(1, me.Farm.Crops[2].Bird);				// the bird on the strawberry went
		Assert.True(Shows(game, "text=\"23:59\""));			// the scarecrow's time left

		lock (game.Server.World) {							// more than a day left: the menu stays shut
			me.Items[4] = 1;
			me.Farm.ScarecrowUntil = game.Server.World.Now.AddHours(30);
		}
		Reload(game);
		Assert.True(Shows(game, "text=\"1日\""));
		game.TapOn("icon_013_0");
		game.Send("frames 30");
		Assert.False(Shows(game, "item_0000004"));
		Assert.Single(game.Server.Log, c => c.Api == "farm.use_farm_item");
		Assert.Empty(game.Errors);
	}

	// The house's menu (tap the house), one of its buttons, yes.
	static void HouseMenu(GameRun game, string button)
	{
		game.Tap(342, 30);									// the house
		game.Send("frames 45");
		game.TapOn(button);
		game.Send("frames 30");
	}

	[Fact]
	public void TheHouseEnlargesTheWarehouseAddsFieldsAndBuysAFarmStage()
	{
		using var game = new GameRun();
		var me = Enter(game, "Kao");
		lock (game.Server.World) {
			me.Level = 3;
		}
		Reload(game);

		HouseMenu(game, "button_157_0");					// the warehouse
		Assert.True(Shows(game, "拡張するには\\n10ダイヤ 必要です"));
		game.TapOn("button_022_0");
		game.Send("frames 60");
		Assert.Equal(1, Count(game, "倉庫を拡張しました"));
		Assert.Equal(1, me.ExCapStep);

		HouseMenu(game, "button_156_0");					// more fields
		Assert.True(Shows(game, "畑を増やしますか？"));
		game.TapOn("button_022_0");
		game.Send("frames 60");
		Assert.Equal(1, Count(game, "畑を増やしました"));
		Assert.Equal(1, me.ExFieldStep);

		HouseMenu(game, "button_302_0");					// a farm stage for diamonds
		Assert.True(Shows(game, "10ダイヤで拡張で"));
		game.TapOn("button_022_0");
		game.Send("frames 180");
		Assert.Equal(1, Count(game, "農園の広さが\\n2段階目になりました"));
		Assert.Equal(1, me.Farm.Level);
		Assert.Equal(25, me.Farm.Land.Count);				// five squares more
		game.TapOn("button_193_0");
		game.Send("frames 60");
		Assert.True(Shows(game, "text=\"70\""));			// 100 - 3 x 10 diamonds
		Assert.Equal(70, me.Gold);
		Assert.Equal(new[] { "house.extend_item_capacity", "house.extend_farm_field", "farm.levelup" },
			game.Server.Log.Where(c => c.Api.StartsWith("house.") || c.Api == "farm.levelup").Select(c => c.Api));
		Assert.Empty(game.Errors);
	}

	// A harvest lifts the farm level: the level-up show, its bonus points window (left for later);
	// the farm point it brought widens the farm by itself as the farm reloads; the bonus button
	// spends the points.
	[Fact]
	public void ALevelUpShowsItsPointsAreSpentAndTheFarmWidensByItself()
	{
		using var game = new GameRun();
		var me = Enter(game, "Nao");
		Crops(game, me);
		lock (game.Server.World) {
			me.Exp = me.ExpNext - 1;
		}

		Act(game, "button_004_0", 3);						// harvest: experience
		game.TapOn("button_183_0");							// close the harvest result
		game.Send("frames 60");
		Assert.Equal(1, Count(game, "農園レベルが2に上"));
		Assert.Equal(1, Count(game, "HPが全回復しました"));
		game.TapOn("button_193_0");
		game.Send("frames 60");
		Assert.Equal(1, Count(game, "残り 3 pt"));			// StatusDivide
		game.TapOn("button_023_0");							// not now
		game.Send("frames 180");
		Assert.DoesNotContain(game.Server.Log, c => c.Api == "user.up_status");
		// the farm reloads; the farm point the level brought: farm.levelup by itself
		Assert.Equal(1, Count(game, "農園の広さが\\n2段階目になりました"));
		Assert.Equal((2, 3, 1, 0), (me.Level, me.StatusPt, me.Farm.Level, me.Farm.FarmPt));
		game.TapOn("button_193_0");
		game.Send("frames 60");

		game.TapOn("button_107_0");							// FarmRightGUI: bonus points
		game.Send("frames 40");
		game.TapOn("button_142_0");							// cultivation + 2
		game.TapOn("button_142_0");
		var skill = game.Dump().Where(l => l.Contains("button_142_0")).ToList();
		game.TapOn("button_142_0", skill[1].Split(' ')[1]);				// object skill + 1 (the second plus)
		game.Send("frames 10");
		Assert.Equal(1, Count(game, "残り 0 pt"));
		game.TapOn("button_022_0");
		game.Send("frames 60");
		Assert.Equal(1, Count(game, "ポイントを振り分けました"));
		Assert.Equal((7, 6, 0), (me.StrBase, me.IntBase, me.StatusPt));
		Assert.Empty(game.Errors);
	}

	// An object's mode (from its menu), then the squares, then decide.
	static void ObjectAct(GameRun game, string button, int fieldId, int target)
	{
		TapSquare(game, fieldId);
		game.TapOn(button);
		game.Send("frames 30");
		TapSquare(game, target);
		game.Send("frames 60");
		game.TapOn("button_018_0");
		game.Send("frames 90");
	}

	[Fact]
	public void PlaceMoveFlipAndStoreAnObjectEnlargingTheFullWarehouse()
	{
		using var game = new GameRun();
		var me = Enter(game, "Yuki");

		TapSquare(game, 4);									// flat land: objects
		game.TapOn("button_008_0");
		game.Send("frames 30");
		game.TapOn("object_0000001");						// a fence
		game.Send("frames 30");
		Assert.True(Shows(game, "text=\"木の柵\""));
		game.TapOn("button_022_0");
		game.Send("frames 30");
		TapSquare(game, 4);
		game.Send("frames 60");
		game.TapOn("button_018_0");
		game.Send("frames 90");
		Assert.Equal(1, me.Farm.Objects[4].ObjectId);
		Assert.Equal(2, me.Objects[1]);
		Assert.True(Shows(game, "obj=objObj_293"));

		ObjectAct(game, "button_083_0", 4, 5);				// move it one square on
		Assert.Equal(new[] { 5 }, me.Farm.Objects.Keys);
		Assert.True(Shows(game, "obj=objObj_294"));
		Assert.False(Shows(game, "obj=objObj_293"));

		ObjectAct(game, "button_009_0", 5, 5);				// flip it
		Assert.True(me.Farm.Objects[5].Reverse);

		lock (game.Server.World) {							// no fence left in a full warehouse
			me.Objects[1] = 0;
			me.ObjectCapBase = 1;
			me.Level = 3;
		}
		Reload(game);
		TapSquare(game, 5);
		game.TapOn("button_006_0");							// store: the warehouse is full
		game.Send("frames 30");
		Assert.Equal(1, Count(game, "オブジェ倉庫がいっぱいです"));
		Assert.True(Shows(game, "倉庫を拡張します"));
		game.TapOn("button_022_0");							// enlarge it
		game.Send("frames 90");
		Assert.Equal(1, me.ExCapStep);
		Assert.True(Shows(game, "text=\"90\""));
		ObjectAct(game, "button_006_0", 5, 5);				// now store it
		Assert.Empty(me.Farm.Objects);
		Assert.Equal(1, me.Objects[1]);
		Assert.False(Shows(game, "obj=objObj_"));
		Assert.Equal(4, game.Server.Log.Count(c => c.Api == "farm.set_object" && c.ResCode == 0));
		Assert.Empty(game.Errors);
	}

	// Two typhoon days passed (the server's clock moved past them) with one charm: the report on
	// arrival, once; the charm used, a typhoon not stopped took one of each crop's harvest; then the
	// forecast (FarmRightGUI's weather icon) for the next three days.
	[Fact]
	public void ATyphoonIsReportedAndTheWeatherForecastShows()
	{
		using var game = new GameRun();
		var me = Enter(game, "Umi");
		var w = game.Server.World;
		lock (w) {
			me.Level = EventApi.BEGINNER_LEVEL;
			me.Items[5] = 1;
			var day = w.Now.Date;
			for (int seen = 0; seen < 2; day = day.AddDays(1)) {
				seen += FarmApi.WeatherOn(day) == FarmApi.TYPHOON ? 1 : 0;
			}
			w.ClockOffset = day - w.Now.Date;				// the day after the second typhoon day
			me.LastBonusDay = day;							// its login bonus taken
		}
		Crops(game, me);
		Assert.True(Shows(game, "text=\"-台風による被害-\""));
		Assert.True(Shows(game, "text=\"2回\""));
		Assert.True(Shows(game, "text=\"1個\""));
		Assert.Equal(1, Count(game, "おまもりは持っていまし"));
		Assert.Equal(0, me.Items[5]);
		Assert.All(me.Farm.Crops, kv => Assert.Equal(1, kv.Value.Typhoon));
		Assert.Equal(1, FarmRules.HarvestNum(me.Farm, 3, me.Farm.Crops[3]));
		game.TapOn("button_118_0");							// close
		game.Send("frames 60");
		Assert.False(Shows(game, "台風による被害"));
		Reload(game);
		Assert.False(Shows(game, "台風による被害"));

		game.TapOn("icon_012_");							// the weather icon
		game.Send("frames 60");
		Assert.Contains(game.Server.Log, c => c.Api == "weather.forecast" && c.ResCode == 0);
		string[] names = { "晴れ", "曇り", "雨", "雪", "台風" };
		var days = FarmApi.WeatherList(game.Server.World);
		var screen = game.Dump();
		foreach (var (day, i) in new[] { ("今日", 0), ("明日", 1), ("明後日", 2) }) {
			Assert.Contains(screen, l => l.Contains("text=\"" + day + "\""));
			Assert.Contains(screen, l => l.Contains("text=\"" + names[days[i]] + "\""));
		}
		game.TapOn("button_193_0");
		game.Send("frames 60");
		Assert.False(Shows(game, "text=\"明後日\""));
		Assert.Empty(game.Errors);
	}

	// FarmLeftGUI: the bonuses button shows while one runs (the stand-in's event until its end, a flower
	// bed's harvest bonus in thousandths, which the harvest gets too) and opens their list; the overlay
	// button shows each square's level and hides it again. Once the event is over, a square costs 4 HP.
	[Fact]
	public void EventBuffsAndTheTileLevelOverlay()
	{
		using var game = new GameRun();
		var me = Enter(game, "Rei");
		Assert.True(Shows(game, "button_up_000_0"));		// the running event: the button
		lock (game.Server.World) {
			me.Farm.Objects[4] = new PutObject { ObjectId = 3, Owner = me.Id };
			me.Farm.Land[0].Level = 12;
		}
		Reload(game);
		game.TapOn("button_up_000_0");
		game.Send("frames 60");
		Assert.Equal(1, Count(game, "オブジェ効果により収穫量1.5倍"));
		Assert.Equal(1, Count(game, "イベントによりＨＰ減少80％"));
		Assert.Equal(1, Count(game, game.Server.World.EventStart.AddDays(Master.EVENT_DAYS).ToString("yyyy/MM/dd HH:mm") + " まで"));
		Assert.Equal(7, FarmRules.HarvestNum(me.Farm, 0, new PutCrop()));	// 5 on a level 12 square, times 1.5
		game.TapOn("button_193_0");
		game.Send("frames 60");
		Assert.Equal(0, Count(game, "オブジェ効果により"));

		int Levels() => game.Dump().Count(l => l.Contains("num_000_12"));	// "Lv" before each level
		Assert.Equal(0, Levels());
		game.TapOn("button_323_0");
		game.Send("frames 30");
		Assert.Equal(me.Farm.Land.Count, Levels());
		Assert.Contains(game.Dump(), l => l.Contains("num_000_02"));		// the level 12 square
		game.TapOn("button_323_1");
		game.Send("frames 30");
		Assert.Equal(0, Levels());

		game.Server.World.EventStart = game.Server.World.Now.Date.AddDays(-Master.EVENT_DAYS);	// the event is over
		Reload(game);
		Act(game, "button_000_0", 6);
		Assert.True(Shows(game, "text=\"37/41\""));
		Assert.DoesNotContain((List<object>)game.Server.Call("quest.list", me.Uuid)["quests"], q => (int)((Dictionary<string, object>)q)["id"] == 5);
		Assert.Empty(game.Errors);
	}

	// On arrival, one after another: the login bonus, the forced notice (notice.text), the machicom
	// reward (for a circle member) whose button leads to the gift box.
	[Fact]
	public void ThePopUpChainOnArrival()
	{
		using var game = new GameRun();
		var me = Enter(game, "Hina");
		lock (game.Server.World) {
			me.BonusPending = true;
			me.NoticesRead.Remove(1);
			me.MachicomStatus = 1;
			me.CircleIdx = 1;
		}
		Reload(game);
		Assert.Equal(1, Count(game, "1日目のボーナスです"));
		Assert.True(Shows(game, "text=\"100マリー\""));
		game.TapOn("button_193_0");
		game.Send("frames 60");

		Assert.Contains(game.Server.Log, c => c.Api == "notice.text" && c.ResCode == 0);
		Assert.Equal(1, Count(game, "農園婚活へようこそ"));	// the notice's title over its page
		Assert.Contains(1, me.NoticesRead);
		game.TapOn("button_193_0");
		game.Send("frames 60");

		Assert.Contains(game.Server.Log, c => c.Api == "machicom.achieve" && c.ResCode == 0);
		Assert.Equal(1, Count(game, "街コンの条件を達成しました"));
		Assert.Equal(2, me.MachicomStatus);
		Assert.Contains(me.Gifts, g => g.Text == "街コン達成のごほうび");
		game.TapOn("button_241_0");							// to the gift box
		Assert.True(game.Until("scene myHome"));
		Assert.Empty(game.Errors);
	}

	// Married to a spouse who harvested on the couple farm (his half paid in, hers at once) and then
	// has not come for 8 days: the neglect notice; on the couple farm his harvest, once (his own
	// visit left it); the divorce that then took effect: its notice, the SNS share, confirmed.
	[Fact]
	public void TheSpousesPopUpsNeglectHarvestAndDivorce()
	{
		using var game = new GameRun();
		var me = Enter(game, "Aya");
		var w = game.Server.World;
		Couple couple;
		Player taro;
		lock (w) {
			taro = w.Players.Values.Single(p => p.Name == Seed.TARO);
			couple = w.Marry(me, taro);
			var ripe = FarmRules.Plant(couple.Farm, Master.FieldIdAt(Master.COUPLE_FARM, 0), 1, w.Now, taro.Id);	// a ripe carrot
			ripe.Growth = 60;
			ripe.WormDone = ripe.BirdDone = true;
			ripe.Bird = 0;
		}
		Assert.Equal(0, Convert.ToInt32(game.Server.Call("farm.harvest", taro.Uuid, ("cp", "1"), ("field", "0"))["res_code"]));
		game.Server.Call("user.mypage", taro.Uuid, ("cp", "1"));
		Assert.Equal(3040, me.Money);
		lock (w) {
			taro.LastLogin = w.Now.AddDays(-8);
		}
		Reload(game);
		Assert.Equal(1, Count(game, "たろうの姿、"));
		game.TapOn("button_022_0");
		game.Send("frames 60");

		game.TapOn("button_076_0");							// FarmUpGUI: the couple farm
		game.Send("frames 150");
		Assert.Equal(1, Count(game, "たろうが\\n作物を収穫しました"));
		Assert.Equal(1, Count(game, "40マリーを獲得しました"));
		Assert.Empty(couple.Savings);
		game.TapOn("button_193_0");
		game.Send("frames 60");
		Assert.Equal(0, Count(game, "40マリーを獲得しました"));

		lock (w) {
			w.Divorce(couple);
		}
		game.TapOn("button_079_0");							// back to the own farm
		game.Send("frames 150");
		Assert.Equal(1, Count(game, "-離婚成立-"));
		Assert.Equal(1, Count(game, "カップル農園は売却され"));
		game.TapOn("button_193_0");
		game.Send("frames 60");
		Assert.Equal(1, Count(game, "たろうと\\n離婚してしまったことを"));
		Assert.Contains(game.TapOn("button_252"), l => l.Contains("SNS twitter: たろうと離婚しちゃった"));
		game.Send("frames 30");
		game.TapOn("button_193_0");
		game.Send("frames 90");
		Assert.Contains(game.Server.Log, c => c.Api == "couple.confirm_divorce" && c.ResCode == 0);
		Assert.Equal(-1, me.DivorceToConfirm);
		Assert.False(Shows(game, "離婚してしまったことを"));
		Assert.Empty(game.Errors);
	}

	// Married to たろう (also a friend): the couple farm widens by its farm point (farm.levelup cp=1),
	// a harvest there is sold and halved (the couple's harvest result); on たろう's own farm
	// (FarmUpGUI's partner button) his wormy tomato is tended.
	[Fact]
	public void TheCoupleFarmAndThePartnersFarm()
	{
		using var game = new GameRun();
		var me = Enter(game, "Mai");
		var w = game.Server.World;
		Player taro;
		lock (w) {
			taro = w.Players.Values.Single(p => p.Name == Seed.TARO);
			var couple = w.Marry(me, taro);
			w.MakeFriends(me, taro, 10);
			taro.LastLogin = w.Now;							// no neglect notice
			var ripe = FarmRules.Plant(couple.Farm, 3, 1, w.Now, taro.Id);	// a ripe carrot
			ripe.Growth = 60;
			ripe.WormDone = ripe.BirdDone = true;
			ripe.Bird = 0;
			couple.Farm.FarmPt = 1;
		}
		Reload(game);
		game.TapOn("button_076_0");							// the couple farm: its farm point widens it
		game.Send("frames 150");
		Assert.Equal(1, Count(game, "農園の広さが\\n2段階目になりました"));
		Assert.Equal((1, 0), (w.CoupleOf(me).Farm.Level, w.CoupleOf(me).Farm.FarmPt));
		game.TapOn("button_193_0");
		game.Send("frames 90");
		Assert.Equal(1, Count(game, "Maiと\\nたろうの農園"));
		Act(game, "button_004_0", 3);
		Assert.Contains(game.Server.Log, c => c.Api == "farm.harvest" && c.ResCode == 0);
		Assert.Equal(1, Count(game, "カップル農園での収入は夫婦で折半です\\n40マリーを獲得しました"));
		Assert.Equal(3040, me.Money);
		Assert.Empty(w.CoupleOf(me).Farm.Crops);
		game.TapOn("button_183_0");
		game.Send("frames 60");

		game.TapOn("button_077_0");							// たろう's farm
		game.Send("frames 150");
		Assert.Equal(1, Count(game, "たろうの農園"));
		var tomato = taro.Farm.Crops[taro.Farm.Crops.Keys.Min()];
		Assert.True(tomato.Worm);
		Act(game, "button_003_0", taro.Farm.Crops.Keys.Min());
		Assert.Contains(game.Server.Log, c => c.Api == "farm.rid_worm" && c.ResCode == 0);
		Assert.False(tomato.Worm);
		Assert.True(me.Friendship[taro.Id] > 10);
		Assert.Empty(game.Errors);
	}

	// A friend's farm from the restaurant's friend list: はなこ's farm loads, her tomato's worms go.
	[Fact]
	public void AFriendsFarmFromTheFriendList()
	{
		using var game = new GameRun();
		var me = Enter(game, "Saki");
		var w = game.Server.World;
		Player hanako;
		lock (w) {
			hanako = w.Players.Values.Single(p => p.Name == Seed.HANAKO);
			w.MakeFriends(me, hanako, 10);
		}
		game.TapOn("button_085_0");							// the short menu
		game.Send("frames 10");
		game.TapOn("button_145_0");							// the restaurant
		Assert.True(game.Until("scene Friend"));
		game.Send("frames 60");
		game.TapOn("parts_130 ");							// はなこ's row
		game.Send("frames 20");
		game.TapOn("button_267_0");							// her farm
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 120");
		Assert.Equal(1, Count(game, "はなこの農園"));
		Assert.Contains(game.Server.Log, c => c.Api == "farm.get_farm" && c.ResCode == 0);

		int square = hanako.Farm.Crops.Keys.Min();
		Act(game, "button_003_0", square);					// her wormy tomato
		Assert.Contains(game.Server.Log, c => c.Api == "farm.rid_worm" && c.ResCode == 0);
		Assert.False(hanako.Farm.Crops[square].Worm);
		Assert.True(me.Friendship[hanako.Id] > 10);
		Assert.True(Shows(game, "はなこの農園"));
		Assert.Empty(game.Errors);
	}

	// The game data the AppUserData checks look up (AppFunc.getGameData finds "AppManager").
	static void GameData()
	{
		if (UnityEngine.GameObject.Find("AppManager") == null) {
			var manager = new UnityEngine.GameObject("AppManager").AddComponent<AppManager>();
			manager.appGameData = new AppGameData();
		}
	}

	static UserPutCrop PutCrop(int fieldId, float growth, float max)
	{
		var c = new UserPutCrop();
		c.setFieldId(fieldId);
		c.setGrowth(growth);
		c.setMaxGrowth(max);
		return c;
	}

	// Growth (AppUserData): the share grown counts the time since the farm loaded and reaches a
	// threshold at exactly it; only the square's first crop counts; worms and birds are read from
	// that crop too (birds only when there).
	[Fact]
	public void GrowthRules()
	{
		GameData();
		var u = new AppUserData();
		var crops = new List<UserPutCrop> { PutCrop(3, 30, 100), PutCrop(3, 100, 100) };
		Assert.True(u.checkCropGrowth(3, 0.5f, 20, crops));
		Assert.False(u.checkCropGrowth(3, 0.5f, 19, crops));
		Assert.False(u.checkCropGrowth(3, 1f, 69, crops));	// the second crop on square 3 is not read
		Assert.True(u.checkCropGrowth(3, 1f, 70, crops));
		Assert.False(u.checkCropGrowth(4, 0f, 0, crops));	// no crop there

		Assert.False(u.checkCropWarm(3, crops));
		crops[0].setWarmFlag(true);
		Assert.True(u.checkCropWarm(3, crops));
		crops[0].setBirdStatus(BirdStateEnum.Yet);
		crops[1].setBirdStatus(BirdStateEnum.Existing);
		Assert.False(u.checkCropBird(3, crops));
		crops[0].setBirdStatus(BirdStateEnum.Existing);
		Assert.True(u.checkCropBird(3, crops));
	}

	// Level thresholds and caps (AppUserData): a level-up without "blevel" shows no change, status
	// points and the field cap come with it; one more field only under the cap; a full object
	// warehouse takes an object back only onto a stack of its own.
	[Fact]
	public void LevelAndCapRules()
	{
		GameData();
		var u = new AppUserData();
		u.m_user.setLevel(4);
		u.setUserLevelUp(new Hashtable { ["level"] = 5, ["status_pt"] = 3, ["field_max"] = 2 });
		Assert.Equal((5, 5, 3, 2), (u.m_user.level, u.m_user.beforeLevel, u.m_user.statusPt, u.m_user.farmMax));
		u.setUserLevelUp(new Hashtable { ["level"] = 6, ["blevel"] = 5 });
		Assert.Equal((6, 5, 0, 0), (u.m_user.level, u.m_user.beforeLevel, u.m_user.statusPt, u.m_user.farmMax));
		u.setUserLevelUp(new Hashtable { ["field_max"] = 2 });
		Assert.Equal((6, 6), (u.m_user.level, u.m_user.beforeLevel));

		var fields = new List<UserField>();
		foreach (var state in new[] { FieldEnum.Arable, FieldEnum.Flat }) {
			var f = new UserField();
			f.setState(state);
			fields.Add(f);
		}
		Assert.True(u.checkFarmFieldOver(fields));			// 1 field of 2
		fields[1].setState(FieldEnum.Arable);
		Assert.False(u.checkFarmFieldOver(fields));			// 2 of 2

		var stock = new List<UserHaveObject>();
		foreach (var (id, num) in new[] { (1, 2), (3, 0) }) {
			var o = new UserHaveObject();
			o.setObjectId(id);
			o.setNum(num);
			stock.Add(o);
		}
		Assert.True(u.checkRemoveObject(5, 3, stock));		// room for a third stack
		Assert.False(u.checkRemoveObject(5, 2, stock));		// full: a new stack
		Assert.True(u.checkRemoveObject(1, 2, stock));		// full, onto its own stack
		Assert.False(u.checkRemoveObject(3, 2, stock));		// an empty entry still counts, but is no stack
	}
}
