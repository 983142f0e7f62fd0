using GameServer;
using Xunit;

// The Friend ("restaurant") scene: friends, requests, presents, proposals, weddings and divorce,
// played through the player against the server stand-in and its seeded players.
public class FriendTests
{
	// A new player whom はなこ has asked to be friends: entered once, then back from the title (the
	// farm's first-day pop-ups seen) to the farm, and through the short menu to the Friend scene.
	// setUp changes the server state before the player comes back.
	static GameRun Open(GameRun first, string name, Action<World, Player> setUp = null)
	{
		StartUpTests.EnterNewPlayer(first, name);
		// Only the player program ends here; the server keeps the new player for the second run
		// below.
		first.Quit();
		var w = first.Server.World;
		// The server answers requests on its own threads, so its state is changed under the
		// world's lock.
		lock (w) {
			var me = w.ByName(name);
			// With the bonus, notices, quests and gifts settled, the farm opens with no pop-up
			// over the buttons the taps below aim at.
			me.BonusPending = false;
			me.NoticesRead.UnionWith(w.Notices.Select(n => n.Id));
			me.Quests.Clear();
			me.Gifts.Clear();
			setUp?.Invoke(w, me);
		}
		// The same server and data folder as the first run, so Title logs back in as the player
		// just made.
		var game = new GameRun(first.Server, first.DataDir);
		Assert.True(game.Until("scene Title"));
		game.Send("frames 10");
		game.TapOn("button_179_0");						// start
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 60");
		game.TapOn("button_085_0");						// the short menu
		game.Send("frames 10");
		game.TapOn("button_145_0");						// the restaurant
		Assert.True(game.Until("scene Friend"));
		game.Send("frames 60");
		return game;
	}

	/// <summary>
	/// Fetched once and read again after the taps, so asserts see the server's state as the taps
	/// left it.
	/// </summary>
	static Player Me(GameRun game, string name) => game.Server.World.ByName(name);
	static Player Seeded(GameRun game, string name) => game.Server.World.ByName(name);
	// Texts as the screen shows them, with the line breaks the windows put in taken out.
	static bool Shows(GameRun game, string text) => game.Count(text) > 0;

	[Fact]
	public void AcceptsHanakosRequestAndListsTheNewFriend()
	{
		using var first = new GameRun();
		using var game = Open(first, "Aoi");
		var me = Me(game, "Aoi");
		var hanako = Seeded(game, Seed.HANAKO);

		game.TapOn("button_263_0");						// requests received
		game.Send("frames 40");
		Assert.True(Shows(game, "1件の友達申請があります。"));
		// The trailing space keeps the match off longer names that start with parts_130.
		game.TapOn("parts_130 ");						// はなこ's row
		game.Send("frames 20");
		game.TapOn("button_291_0");						// answer the request
		game.Send("frames 20");
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		Assert.True(Shows(game, "友達リストに追加されました"));
		Assert.Contains(hanako.Id, me.Friends);
		Assert.Contains(me.Id, hanako.Friends);
		// Accepting also takes the request out of the server's list.
		Assert.DoesNotContain(game.Server.World.FriendRequests, r => r.To == me.Id);
		game.TapOn("button_295_0");						// back to the list
		game.Send("frames 60");
		// The count is out of the 20 slots a player starts with; buying five makes it 25 below.
		Assert.True(Shows(game, "(1 / 20人)"));
		Assert.True(Row(game, Seed.HANAKO));
		Assert.Empty(game.Errors);
	}


	[Fact]
	public void DeclinesARequest()
	{
		using var first = new GameRun();
		// たろう's request joins はなこ's, so the list starts at two.
		using var game = Open(first, "Mei", (w, me) => w.FriendRequests.Add((w.ByName(Seed.TARO).Id, me.Id, w.Now)));
		var me = Me(game, "Mei");
		var taro = Seeded(game, Seed.TARO);

		game.TapOn("button_263_0");						// requests received: はなこ and たろう
		game.Send("frames 40");
		Assert.True(Shows(game, "2件の友達申請があります。"));
		// Rows are told apart by the avatar file, which is named by the player's id.
		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_291_0");
		game.Send("frames 20");
		game.TapOn("button_031_0");						// x: decline
		game.Send("frames 60");
		Assert.True(Shows(game, "1件の友達申請があります。"));
		Assert.DoesNotContain(taro.Id, me.Friends);
		Assert.DoesNotContain(me.Id, taro.Friends);
		Assert.DoesNotContain(game.Server.World.FriendRequests, r => r.From == taro.Id && r.To == me.Id);
		// Declining takes only たろう's request; はなこ's stays.
		Assert.Contains(game.Server.World.FriendRequests, r => r.From == Seeded(game, Seed.HANAKO).Id && r.To == me.Id);
	}

	[Fact]
	public void SearchesWithConditionsSendsListsAndCancelsARequest()
	{
		using var first = new GameRun();
		using var game = Open(first, "Rin");
		var me = Me(game, "Rin");
		var taro = Seeded(game, Seed.TARO);

		game.TapOn("button_262_0");						// look for partners
		game.Send("frames 60");
		game.TapOn("button_305_0");						// conditions
		game.Send("frames 30");
		game.TapOn("button_272_0");						// men
		game.TapOn("button_274_0");						// not married
		game.TapOn("button_287_0");						// search
		game.Send("frames 60");
		// With "men" and "not married" set, only たろう of the three seeded names is expected among
		// the results.
		var names = game.Dump().Where(l => l.Contains("text=\"" + Seed.TARO + "\"") || l.Contains("text=\"" + Seed.KENTA + "\"")
			|| l.Contains("text=\"" + Seed.HANAKO + "\"")).ToList();
		Assert.Single(names);
		Assert.Contains(Seed.TARO, names[0]);
		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_312_0");						// ask to be friends
		game.Send("frames 20");
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		Assert.Contains(game.Server.World.FriendRequests, r => r.From == me.Id && r.To == taro.Id);
		// Asked as たろう, so the request is seen from the receiving side too.
		var theirs = game.Server.Call("friend.request_list", taro.Uuid, ("type", "0"));
		Assert.Contains(me.Name, System.Text.Json.JsonSerializer.Serialize(theirs["request_users"], Server.JsonOptions));

		game.TapOn("button_263_0");						// requests
		game.Send("frames 40");
		game.TapOn("tab_066_1");						// the ones I sent
		game.Send("frames 40");
		Assert.True(Shows(game, "1件の友達申請中です。"));
		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_292_0");
		game.Send("frames 20");
		game.TapOn("button_022_0");						// yes, cancel it
		game.Send("frames 60");
		Assert.True(Shows(game, "0件の友達申請中です。"));
		Assert.DoesNotContain(game.Server.World.FriendRequests, r => r.From == me.Id && r.To == taro.Id);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MistakesInRequestsGiveTheCodesMessageOnce()
	{
		using var first = new GameRun();
		// A friend already and a request already sent set up the two refusals below.
		using var game = Open(first, "Yui", (w, me) => {
			w.MakeFriends(me, w.ByName(Seed.HANAKO));
			w.FriendRequests.Add((me.Id, w.ByName(Seed.TARO).Id, w.Now));
		});
		var me = Me(game, "Yui");
		var taro = Seeded(game, Seed.TARO);
		var hanako = Seeded(game, Seed.HANAKO);

		game.TapOn("button_263_0");						// requests
		game.Send("frames 40");
		game.TapOn("tab_066_1");						// the ones I sent: たろう
		game.Send("frames 40");
		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_292_0");
		game.Send("frames 20");
		// meanwhile たろう turns it down
		Assert.Equal(0, Convert.ToInt32(game.Server.Call("friend.reply_request", taro.Uuid, ("tuid", me.Id.ToString()), ("reply", "0"))["res_code"]));
		game.TapOn("button_022_0");						// cancel it
		game.Send("frames 60");
		// Exactly one: the code's message is shown once, not stacked.
		Assert.Equal(1, game.Count("友達申請をしていません"));
		game.TapOn("button_193_0");						// ok
		game.Send("frames 60");

		game.TapOn("button_262_0");						// look for partners
		game.Send("frames 60");
		game.TapOn("avatar/s/" + hanako.Id + ".png");	// はなこ, a friend already
		game.Send("frames 20");
		game.TapOn("button_312_0");
		game.Send("frames 20");
		game.TapOn("button_022_0");
		game.Send("frames 60");
		Assert.Equal(1, game.Count("相手とすでに友達です"));
		// One call refused with FREQ_FRIEND: the refusal came from the server, and the player sent
		// the request only once.
		Assert.Single(game.Server.Log, c => c.Api == "friend.request" && c.ResCode == Codes.FREQ_FRIEND);
		Assert.DoesNotContain(game.Server.World.FriendRequests, r => r.From == me.Id);
	}

	// Another player who has been through the entry, for friends beyond the seeded ones.
	static Player Extra(World w, string name, int sex)
	{
		var p = w.NewPlayer(null);
		p.Name = name;
		p.Sex = sex;
		p.Wear = Master.InitialWear(sex);
		w.StartPlayer(p);
		return p;
	}
	/// <summary>
	/// Matches the whole text attribute, so "F1" would not match "F11" as Shows would.
	/// </summary>
	static bool Row(GameRun game, string name) => game.Dump().Any(l => l.Contains("text=\"" + name + "\""));

	[Fact]
	public void ListsFriendsByPagesAndSortsThem()
	{
		using var first = new GameRun();
		using var game = Open(first, "Saki", (w, me) => {
			for (int i = 1; i <= 11; i++) {
				var f = Extra(w, "F" + i.ToString("00"), 1);
				// F01 logged in one minute ago and F11 eleven, so by last login F11 is last.
				f.LastLogin = w.Now.AddMinutes(-i);		// F01 came last
				// The third argument is the friendship, here 1 for F01 up to 11 for F11.
				w.MakeFriends(me, f, i);				// F11 is the closest
			}
		});
		Assert.True(Shows(game, "(11 / 20人)"));
		Assert.True(Shows(game, "1 / 2"));
		Assert.True(Row(game, "F01"));
		// F11, the oldest login, is on page 2.
		Assert.False(Row(game, "F11"));
		game.TapOn("button_260_0");						// next page
		game.Send("frames 60");
		Assert.True(Shows(game, "2 / 2"), string.Join("\n", game.Dump()));
		Assert.True(Row(game, "F10") && Row(game, "F11"));
		Assert.False(Row(game, "F01"));

		game.TapOn("button_258_0");						// sort
		game.Send("frames 30");
		game.TapOn("button_283_0");						// by friendship
		game.TapOn("button_296_0");						// sort
		game.Send("frames 60");
		Assert.True(Shows(game, "好感度が高い順"));
		// Sorted by friendship, F11 (11) comes first and F01 (1) goes to the back.
		Assert.True(Row(game, "F11"));
		Assert.False(Row(game, "F01"));
		// Three lists: the opening one, the next page and the sort; each asks the server again.
		Assert.Equal(3, game.Server.Log.Count(c => c.Api == "friend.list" && c.ResCode == 0));

		game.TapOn("button_up_000_0");					// the running event's bag
		game.Send("frames 60");
		Assert.True(Shows(game, "イベントによりＨＰ減少80％"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AFullListStopsARequestAndMoreSlotsAreBought()
	{
		using var first = new GameRun();
		using var game = Open(first, "Nana", (w, me) => {
			for (int i = 1; i <= 20; i++) {
				var f = Extra(w, "G" + i.ToString("00"), 0);
				f.LastLogin = w.Now.AddDays(-100);
				w.MakeFriends(me, f);
			}
		});
		var me = Me(game, "Nana");
		var taro = Seeded(game, Seed.TARO);
		// All 20 slots are taken.
		Assert.True(Shows(game, "(20 / 20人)"));

		game.TapOn("button_262_0");						// look for partners
		game.Send("frames 60");
		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_312_0");						// ask to be friends
		game.Send("frames 5");
		Assert.Equal(1, game.Count("自分の友達数が上限に達しています"));
		// The full list is caught on the player's side, so no request reaches the server.
		Assert.DoesNotContain(game.Server.Log, c => c.Api == "friend.request");
		game.TapOn("button_193_0");						// close
		game.Send("frames 30");
		game.TapOn("button_295_0");						// back to the list
		game.Send("frames 60");
		game.TapOn("button_261_0");						// more friend slots
		game.Send("frames 30");
		Assert.True(Shows(game, "友達リストの5枠を購入しますか?"));
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		Assert.True(Shows(game, "(20 / 25人)"));
		Assert.Equal(1, me.FriendSpaceGrade);
		// A new player's 100 diamonds less the price of one grade.
		Assert.Equal(100 - FriendApi.SPACE_PRICE, me.Gold);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SendsAFriendAPresent()
	{
		using var first = new GameRun();
		using var game = Open(first, "Hina", (w, me) => w.MakeFriends(me, w.ByName(Seed.HANAKO)));
		var me = Me(game, "Hina");
		var hanako = Seeded(game, Seed.HANAKO);

		game.TapOn("avatar/s/" + hanako.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_270_0");						// a present
		game.Send("frames 60");
		Assert.True(Shows(game, "はなこさんに何を贈りますか？"));
		game.TapOn("crop_0000002_0");					// tomato seeds
		game.Send("frames 20");
		Assert.True(Shows(game, "好感度が 1 あがります"));
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		Assert.True(Shows(game, "はなこさんにプレゼントを贈りました"));
		// One tomato seed fewer than the new player had.
		Assert.Equal(4, me.CropRow(2)[0]);
		Assert.Contains(hanako.Gifts, g => g.Sender == me.Id && g.Kind == Master.KIND_CROP && g.ItemId == 2);
		// One point on each side, the 1 the dialog promised.
		Assert.Equal(1, me.FriendshipWith(hanako.Id));
		Assert.Equal(1, hanako.FriendshipWith(me.Id));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void RemovesAFriendFromTheProfile()
	{
		using var first = new GameRun();
		using var game = Open(first, "Emi", (w, me) => w.MakeFriends(me, w.ByName(Seed.HANAKO)));
		var me = Me(game, "Emi");
		var hanako = Seeded(game, Seed.HANAKO);

		game.TapOn("avatar/s/" + hanako.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_271_0");						// profile
		Assert.True(game.Until("scene myHome"));
		game.Send("frames 60");
		game.TapOn("button_317_0");						// no longer friends
		game.Send("frames 20");
		Assert.True(Shows(game, "はなこさんと友達を辞めて、友達リストから削除します"));
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		Assert.DoesNotContain(hanako.Id, me.Friends);
		Assert.DoesNotContain(me.Id, hanako.Friends);
		Assert.Contains(game.Server.Log, c => c.Api == "friend.leave" && c.ResCode == 0);
		Assert.Empty(game.Errors);
	}

	[Theory]
	[InlineData("button_267_0", "MainFarm")]			// help on the friend's farm
	[InlineData("button_268_0", "BBS")]					// the friend's board
	[InlineData("button_271_0", "myHome")]				// the friend's profile
	public void OpensAFriendsFarmBoardOrProfile(string button, string scene)
	{
		using var first = new GameRun();
		using var game = Open(first, "Kana", (w, me) => {
			var friend = w.ByName(Seed.HANAKO);
			w.MakeFriends(me, friend);
			(friend.BirthY, friend.BirthM, friend.BirthD) = (2000, 2, 29);		// the year not shown
		});
		var hanako = Seeded(game, Seed.HANAKO);

		game.TapOn("avatar/s/" + hanako.Id + ".png");
		game.Send("frames 20");
		game.TapOn(button);
		Assert.True(game.Until("scene " + scene));
		game.Send("frames 90");
		Assert.True(Shows(game, Seed.HANAKO));
		// Only the profile prints the birthday; the leap day must show as 02/29.
		Assert.True(scene != "myHome" || Shows(game, "02/29"));
		Assert.Empty(game.Errors);
	}

	/// <summary>
	/// The server's res_code for the call made as who.
	/// </summary>
	static int Call(GameRun game, string api, Player who, params (string, string)[] args) =>
		Convert.ToInt32(game.Server.Call(api, who.Uuid, args)["res_code"]);

	[Fact]
	public void ProposesThenWithdrawsTheProposal()
	{
		using var first = new GameRun();
		using var game = Open(first, "Miki", (w, me) => {
			w.MakeFriends(me, w.ByName(Seed.TARO), 10);
			// Friendship 10 brings the advice pop-up (see AcknowledgesTheAdviceAboutAPartner);
			// marking it checked keeps it off the list.
			me.AdviceChecked.Add(w.ByName(Seed.TARO).Id);
		});
		var me = Me(game, "Miki");
		var taro = Seeded(game, Seed.TARO);
		var w = game.Server.World;

		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_269_0");						// propose
		game.Send("frames 20");
		Assert.True(Shows(game, "プロポーズしますか？"));
		game.TapOn("button_022_0");						// yes
		game.Send("frames 30");
		// Status 1 is what a fresh proposal holds here.
		Assert.Contains(w.Proposals, p => p.From == me.Id && p.To == taro.Id && p.Status == 1);
		Assert.Single((System.Collections.IList)game.Server.Call("friend.proposal_list", taro.Uuid)["recv"]);
		// the engagement show plays and ends by itself, back to the list
		game.Send("frames 300");
		// After the show, the player asks for its list again.
		Assert.Contains(game.Server.Log, c => c.Api == "friend.list" && c.Uuid == me.Uuid && c.ResCode == 0);
		Assert.True(Row(game, Seed.TARO));

		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_294_0");						// withdraw the proposal
		game.Send("frames 20");
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		// Withdrawing removes the proposal instead of changing its status.
		Assert.DoesNotContain(w.Proposals, p => p.From == me.Id);
		Assert.Empty((System.Collections.IList)game.Server.Call("friend.proposal_list", taro.Uuid)["recv"]);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ProposingWhileEngagedGivesTheCodesMessageOnce()
	{
		using var first = new GameRun();
		using var game = Open(first, "Aya", (w, me) => {
			var sho = Extra(w, "Sho", 0);
			w.MakeFriends(me, sho, 10);
			w.MakeFriends(me, w.ByName(Seed.TARO), 10);
			// This open proposal to Sho, a day from expiry, is what blocks the one to たろう.
			w.Proposals.Add(new Proposal { From = me.Id, To = sho.Id, Expiry = w.Now.AddDays(1) });
			me.AdviceChecked.Add(sho.Id);
			me.AdviceChecked.Add(w.ByName(Seed.TARO).Id);
		});
		var taro = Seeded(game, Seed.TARO);

		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_269_0");						// propose to たろう as well
		game.Send("frames 20");
		game.TapOn("button_022_0");
		game.Send("frames 30");
		Assert.Equal(1, game.Count("あなたはすでにプロポーズをしています"));
		Assert.DoesNotContain(game.Server.World.Proposals, p => p.To == taro.Id);
	}

	// たろう, a close friend, has asked the new player to marry him.
	static void ProposedToBy(World w, Player me, string name)
	{
		var him = w.ByName(name);
		w.MakeFriends(me, him, 10);
		me.AdviceChecked.Add(him.Id);
		// Expiring a day ahead keeps the proposal open through the test.
		w.Proposals.Add(new Proposal { From = him.Id, To = me.Id, Expiry = w.Now.AddDays(1) });
	}

	[Fact]
	public void SaysYesWatchesTheEngagementAndSharesIt()
	{
		using var first = new GameRun();
		using var game = Open(first, "Chie", (w, me) => ProposedToBy(w, me, Seed.TARO));
		var me = Me(game, "Chie");
		var taro = Seeded(game, Seed.TARO);
		var w = game.Server.World;

		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_293_0");						// answer the proposal
		game.Send("frames 20");
		game.TapOn("button_022_0");						// yes
		game.Send("frames 30");
		Assert.Contains(game.Server.Log, l => l.Api == "friend.reply_proposal" && l.ResCode == 0);
		// One couple object for both sides.
		var c = w.CoupleOf(me);
		Assert.NotNull(c);
		Assert.Same(c, w.CoupleOf(taro));
		// The accepted proposal is removed.
		Assert.DoesNotContain(w.Proposals, p => p.From == taro.Id && p.To == me.Id);
		game.Send("frames 600");							// the engagement
		game.TapOn("button_295_0");
		game.Send("frames 30");
		// The share prints an SNS line holding the message.
		var shared = game.Send("tapon button_252");			// share it
		Assert.Contains(shared, l => l.StartsWith("SNS ") && l.Contains("たろうさんと結婚したよ！"));
		game.TapOn("button_193_0");
		Assert.True(game.Until("scene Friend"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SaysNoListsProposalsAndClosesOneThatEnded()
	{
		Player sho = null;
		using var first = new GameRun();
		using var game = Open(first, "Ran", (w, me) => {
			ProposedToBy(w, me, Seed.TARO);
			sho = Extra(w, "Sho", 0);
			w.MakeFriends(me, sho, 10);
			me.AdviceChecked.Add(sho.Id);
			w.Proposals.Add(new Proposal { From = me.Id, To = sho.Id, Status = 3, Expiry = w.Now.AddDays(1) });	// Sho said no
		});
		var me = Me(game, "Ran");
		var taro = Seeded(game, Seed.TARO);
		var w = game.Server.World;

		game.TapOn("avatar/s/" + taro.Id + ".png");
		game.Send("frames 20");
		game.TapOn("button_293_0");						// answer the proposal
		game.Send("frames 20");
		game.TapOn("button_031_0");						// no
		game.Send("frames 60");
		// Saying no leaves the proposal with status 3, the state Sho's refusal was set up in.
		Assert.Contains(w.Proposals, p => p.From == taro.Id && p.To == me.Id && p.Status == 3);
		Assert.Null(w.CoupleOf(me));
		var his = (IDictionary<string, object>)game.Server.Call("friend.list", taro.Uuid)["send_proposal"];
		// The proposer's own list carries the refusal.
		Assert.Equal(3, Convert.ToInt32(his["status"]));

		game.TapOn("button_289_0");						// proposals
		game.Send("frames 60");
		Assert.True(Row(game, "Sho"));
		game.TapOn("avatar/s/" + sho.Id + ".png");		// the one Sho turned down
		game.Send("frames 60");
		Assert.True(Shows(game, "プロポーズが断られました……"));
		// Opening the refused proposal closes it on the server and removes it.
		Assert.DoesNotContain(w.Proposals, p => p.From == me.Id);
		Assert.Contains(game.Server.Log, l => l.Api == "friend.close_proposal" && l.ResCode == 0);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AttendsTheirOwnWedding()
	{
		using var first = new GameRun();
		using var game = Open(first, "Mao", (w, me) => {
			var taro = w.ByName(Seed.TARO);
			w.MakeFriends(me, taro, 10);
			w.Marry(taro, me).WeddingAttended.Add(taro.Id);		// たろう said yes to her proposal
			taro.LastLogin = w.Now;								// (not a neglecting spouse)
		});
		var me = Me(game, "Mao");
		var taro = Seeded(game, Seed.TARO);
		var c = game.Server.World.CoupleOf(me);

		// the list sees the wedding not attended yet and goes to it by itself
		Assert.Contains(me.Id, c.WeddingAttended);
		Assert.Contains(taro.Id, c.WeddingAttended);
		// Called before any tap: the scene went to the wedding by itself.
		Assert.Contains(game.Server.Log, l => l.Api == "friend.attend_wedding" && l.Uuid == me.Uuid && l.ResCode == 0);
		game.Send("frames 600");							// the ceremony
		game.TapOn("button_295_0");
		game.Send("frames 30");
		Assert.True(Shows(game, "たろうさんと結婚できたことをみんなに自慢しましょう！"));
		game.TapOn("button_193_0");
		Assert.True(game.Until("scene Friend"));
		game.Send("frames 60");
		// Back on the list there is no second call, so the list goes to the wedding only once.
		Assert.Single(game.Server.Log, l => l.Api == "friend.attend_wedding");
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void BlessesAFriendsWedding()
	{
		using var first = new GameRun();
		using var game = Open(first, "Sae", (w, me) => {
			w.MakeFriends(me, w.ByName(Seed.SAKURA), 10);
			// Married a day ago, so the list opens with the blessing for the wedding.
			w.CoupleOf(w.ByName(Seed.SAKURA)).Married = w.Now.AddDays(-1);
		});
		var me = Me(game, "Sae");
		var sakura = Seeded(game, Seed.SAKURA);
		var c = game.Server.World.CoupleOf(sakura);

		Assert.True(Shows(game, Seed.KENTA));				// the blessing asks about けんた and さくら's wedding
		game.TapOn("button_022_0");						// clap
		game.Send("frames 30");
		Assert.True(Shows(game, "拍手して2人の前途を祝福しました！"));
		Assert.Equal(1, c.Bless[me.Id]);
		// 10 from MakeFriends plus 5 for the clap, on both sides.
		Assert.Equal(15, me.FriendshipWith(sakura.Id));
		Assert.Equal(15, sakura.FriendshipWith(me.Id));
		// The clap is also kept in the couple's history.
		Assert.Contains(c.History, h => h.UserId == me.Id);
		Assert.Empty(game.Errors);
	}

	// The new player married to たろう, the wedding behind them.
	static void MarriedTo(World w, Player me, string name)
	{
		var him = w.ByName(name);
		w.MakeFriends(me, him, 10);
		var c = w.Marry(him, me);
		// Both have attended, so no ceremony starts; the fresh login keeps the neglecting-spouse
		// pop-up away.
		c.WeddingAttended.Add(him.Id);
		c.WeddingAttended.Add(me.Id);
		him.LastLogin = w.Now;
	}

	[Fact]
	public void AsksForADivorceThenCancelsIt()
	{
		using var first = new GameRun();
		using var game = Open(first, "Kei", (w, me) => MarriedTo(w, me, Seed.TARO));
		var me = Me(game, "Kei");
		var taro = Seeded(game, Seed.TARO);
		var c = game.Server.World.CoupleOf(me);
		// The partner's view of who asked; -1 when nobody has.
		int DivorceAsker() => Convert.ToInt32(((IDictionary<string, object>)game.Server.Call("friend.list", taro.Uuid)["status"])["divorce_user_id"]);

		game.TapOn("button_298_0");						// ask for a divorce
		game.Send("frames 20");
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		Assert.Equal(me.Id, c.DivorceBy);
		Assert.Equal(me.Id, DivorceAsker());				// たろう sees her request
		Assert.False(c.Ended);

		game.TapOn("button_304_0");						// take the request back
		game.Send("frames 20");
		game.TapOn("button_022_0");						// yes
		game.Send("frames 60");
		// Taking it back sets -1 on both sides.
		Assert.Equal(-1, c.DivorceBy);
		Assert.Equal(-1, DivorceAsker());
		Assert.Contains(game.Dump(), l => l.Contains("button_298_0"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AcceptsAPartnersDivorceAndAcknowledgesIt()
	{
		using var first = new GameRun();
		using var game = Open(first, "Rui", (w, me) => {
			MarriedTo(w, me, Seed.TARO);
			var c = w.CoupleOf(me);
			c.DivorceBy = w.ByName(Seed.TARO).Id;					// たろう has asked for a divorce
			// The deadline a request made now would have.
			c.DivorceDttm = w.Now.AddDays(FriendApi.DIVORCE_DAYS);
		});
		var me = Me(game, "Rui");
		var taro = Seeded(game, Seed.TARO);
		var w = game.Server.World;
		var c = w.CoupleOf(me);
		long money = me.Money;

		game.TapOn("button_303_0");						// his request
		game.Send("frames 20");
		game.TapOn("button_022_0");						// agree
		game.Send("frames 60");
		Assert.True(c.Ended);
		Assert.Null(w.CoupleOf(me));
		Assert.Null(w.CoupleOf(taro));
		// Both sides keep the ended couple's Idx until each confirms; -1 after.
		Assert.Equal(c.Idx, taro.DivorceToConfirm);		// his side waits for him
		Assert.Equal(c.Idx, me.DivorceToConfirm);
		Assert.True(game.Until("scene Friend"));
		game.Send("frames 60");
		Assert.True(Shows(game, Seed.TARO));				// the divorce told
		game.TapOn("button_193_0");
		game.Send("frames 30");
		Assert.True(Shows(game, "離婚してしまったことをみんなに報告する？"));
		Assert.Contains(game.Send("tapon button_252"), l => l.StartsWith("SNS "));
		game.TapOn("button_193_0");						// done: the divorce acknowledged
		game.Send("frames 60");
		Assert.Equal(-1, me.DivorceToConfirm);
		// 500 in compensation to her, and the same to him.
		Assert.Equal(money + 500, me.Money);
		Assert.Equal(500, Convert.ToInt32(((IDictionary<string, object>)game.Server.Call("friend.list", taro.Uuid)["divorce"])["compensation"]));	// he who asked: the same
		Assert.Contains(game.Server.Log, l => l.Api == "couple.confirm_divorce" && l.ResCode == 0);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AcknowledgesTheAdviceAboutAPartner()
	{
		using var first = new GameRun();
		using var game = Open(first, "Noa", (w, me) => w.MakeFriends(me, w.ByName(Seed.TARO), 10));
		var me = Me(game, "Noa");
		var taro = Seeded(game, Seed.TARO);

		// Friendship 10 with nothing in AdviceChecked brings the advice.
		Assert.True(Shows(game, "たろうさんとずいぶん仲がいいね！そろそろプロポーズとか！？"));
		game.TapOn("button_118_0");
		game.Send("frames 30");
		Assert.Contains(taro.Id, me.AdviceChecked);
		Assert.False(Shows(game, "そろそろプロポーズとか"));
		// Once acknowledged, the list carries no advice at all.
		Assert.Null(game.Server.Call("friend.list", me.Uuid).GetValueOrDefault("advice"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void WithoutDiamondsMoreSlotsLeadToTheShop()
	{
		using var first = new GameRun();
		// One diamond short of the price.
		using var game = Open(first, "Ako", (w, me) => me.Gold = FriendApi.SPACE_PRICE - 1);
		var me = Me(game, "Ako");

		game.TapOn("button_261_0");						// more friend slots
		game.Send("frames 30");
		Assert.True(Shows(game, "ダイヤが足りません、ダイヤを購入しますか？"));
		game.TapOn("button_022_0");						// to the shop
		Assert.True(game.Until("scene Shop"));
		// The shortfall is caught before the server, so no upgrade is asked for.
		Assert.DoesNotContain(game.Server.Log, l => l.Api == "friend.upgrade_space");
		Assert.Equal(0, me.FriendSpaceGrade);
	}
}
