/*
 * Drives the myHome scene end to end against the run's in-process server. Each test gets two runs
 * and a returning player from AtFarm, imported with `using static`. It then seeds World state
 * under a lock on the World and walks the screens by tapping image names and advancing frames.
 * Finally it checks on-screen text counts, the server's API log and the player record. ToWarehouse
 * builds on ToRoom, so the farm must be showing when it is called. ToProfile needs a screen that
 * lists the player's small avatar, which ToRestaurant or the request and partner tabs provide.
 */
using Xunit;
using static MyHomeTests;

// The rest of the myHome scene: another player's profile and the warehouse's other tabs, gift box,
// valuables and enlargement, reached from the farm as a player does.
public class MyHomeMoreTests
{
	// The room's warehouse button, then a tab (its image name).
	static void ToWarehouse(GameRun game, string tab = null)
	{
		ToRoom(game);
		game.TapOn("button_092_0");
		game.Send("frames 90");
		// A null tab leaves the warehouse on the tab it opens with; the full-warehouse test relies
		// on that to read the crop capacity.
		if (tab != null) {
			game.TapOn(tab);
			game.Send("frames 60");
		}
	}

	/// <summary>
	/// Single throws unless exactly one player has the name, so seeded names must be unique in the
	/// World.
	/// </summary>
	static GameServer.Player Seeded(GameRun game, string name) => game.Server.World.Players.Values.Single(p => p.Name == name);

	// The shortest way to another player's profile: the short menu's restaurant (the friend list), the
	// player's row, the profile button of the window that opens.
	static void ToRestaurant(GameRun game)
	{
		game.TapOn("button_085_0");								// the short menu
		game.Send("frames 10");
		game.TapOn("button_145_0");								// the restaurant
		Assert.True(game.Until("scene Friend"));
		game.Send("frames 60");
	}

	static void ToProfile(GameRun game, GameServer.Player who)
	{
		// The player's row is found by the small-avatar path built from the id, so that player
		// must be listed on the current screen.
		game.TapOn("avatar/s/" + who.Id + ".png");
		game.Send("frames 30");
		game.TapOn("button_271_0");								// profile
		Assert.True(game.Until("scene myHome"));
		game.Send("frames 90");
	}

	[Fact]
	public void GiftBoxGivesAFriendsGiftWithAThankYouThenAllTheRest()
	{
		// AtFarm hands back both runs; the `using` pair disposes them even when an assert fails.
		var (first, game, me) = AtFarm("Saki");
		using (first) using (game) {
			var w = game.Server.World;
			var taro = Seeded(game, GameServer.Seed.TARO);
			long money = me.Money;
			// Friendship both ways and Taro's gift are added under the World's lock before the
			// warehouse opens, so present.list returns them.
			lock (w) {
				me.Friends.Add(taro.Id);
				taro.Friends.Add(me.Id);
				// NewGiftIdx gives the gift its index; receiving this Kind 1, ItemId 3, Num 1 gift
				// is what leaves Objects[3] at 2 below.
				me.Gifts.Add(new GameServer.Gift { Idx = w.NewGiftIdx(), Sender = taro.Id, Kind = 1, ItemId = 3, Num = 1,
					Text = "たろうさんからのプレゼント", Expiry = w.Now.AddDays(30) });
			}
			ToWarehouse(game, "tab_038");							// the gift box
			Assert.Contains(game.Server.Log, c => c.Api == "present.list" && c.ResCode == 0);
			// Taro's gift sits beside the first-day gift, which AtFarm leaves in place because it
			// only closes that gift's pop-up.
			Assert.Equal(1, game.Count("text=\"たろうさんからのプレゼント\""));
			Assert.Equal(1, game.Count("text=\"はじめてのプレゼントです\""));

			game.TapOn("parts_044");								// the newest: Taro's flower bed
			game.Send("frames 60");
			// While the window is open, the item name shows both in the list row and in the
			// window.
			Assert.Equal(2, game.Count("text=\"花壇\""));				// the list and the window
			game.TapOn("button_022_0");								// receive
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"プレゼントを受け取りました\""));
			Assert.Equal(2, me.Objects[3]);
			// Once received, the gift leaves the list.
			Assert.Equal(0, game.Count("text=\"たろうさんからのプレゼント\""));

			game.TapOn("button_028_0");								// the thank-you: edit
			game.Send("type 花壇をありがとう");
			game.Send("frames 10");
			game.TapOn("button_056_0");								// write
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"お礼を書き込みました\""));
			// The thank-you is stored as a topic owned by Taro with this player as writer.
			Assert.Contains(w.Topics, t => t.Owner == taro.Id && t.Writer == me.Id && t.Text == "花壇をありがとう");
			game.TapOn("button_193_0");								// close
			game.Send("frames 60");

			// Receive-all takes the two gifts still left; together they add 100 to Money and set
			// the first count of crop 3 to 3.
			game.TapOn("button_256_0");								// receive all
			game.Send("frames 60");
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"プレゼントを2件受け取りました\""));
			Assert.Empty(me.Gifts);
			Assert.Equal(money + 100, me.Money);
			Assert.Equal(3, me.CropRow(3)[0]);
			Assert.Equal(1, game.Count("現在は何もありません。"));
			// The receive-all button is not drawn once the box is empty.
			Assert.Equal(0, game.Count("button_256_0"));				// no pages: no receive-all
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void WarehouseSellsAnObjectAndAnAvatarItemAndUsesAnItem()
	{
		var (first, game, me) = AtFarm("Kaho");
		using (first) using (game) {
			long money = me.Money;
			ToWarehouse(game, "tab_036");							// objects
			// A new player starts with 2 object kinds in 10 slots; selling every fence below drops
			// that to 1/10.
			Assert.Equal(1, game.Count("text=\"オブジェ倉庫容量 2/10\""));
			game.TapOn("object_0000001");							// wooden fence, all 3
			game.Send("frames 60");
			// The total is for all 3 fences, 10 each.
			Assert.Equal(1, game.Count("text=\"合計 30マリー\""));
			game.TapOn("button_022_0");								// sell
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"木の柵を3個、売却し30マリーになりました\""));
			Assert.Equal(1, game.Count("text=\"オブジェ倉庫容量 1/10\""));
			Assert.Equal(0, me.Objects[1]);
			Assert.Equal(money + 30, me.Money);
			game.Send("frames 60");

			game.TapOn("tab_037");									// avatar items
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"アバターアイテム倉庫容量 16/40\""));
			// Avatar 2051 is the top being worn, so its sale is refused; 2052 is not worn and
			// sells for 40.
			game.TapOn("avatar_00002051");							// the top worn: refused
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"装備中のアイテムを売る事はできません\""));
			game.TapOn("button_118_0");								// close
			game.Send("frames 60");
			game.TapOn("avatar_00002052");							// a top not worn
			game.Send("frames 60");
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"女の子のトップス2を1個、売却し40マリーになりました\""));
			Assert.Equal(0, me.Avatars[2052]);
			// Money has grown by 30 from the fences plus 40 from the top.
			Assert.Equal(money + 70, me.Money);
			game.Send("frames 60");

			game.TapOn("tab_035");									// items
			game.Send("frames 60");
			game.TapOn("item_0000001");								// HP drink, HP full
			game.Send("frames 60");
			game.TapOn("button_022_0");								// use
			game.Send("frames 60");
			// At full HP the drink is not used up, so the count stays at the new player's 3.
			Assert.Equal(1, game.Count("text=\"HPを回復する必要はありません\""));
			Assert.Equal(3, me.Items[1]);
			game.TapOn("button_193_0");								// close
			game.Send("frames 60");
			lock (game.Server.World) {
				// HP is set to 10 at the server's current time; the drink adds 20, so 30 is
				// expected.
				me.SetAp(game.Server.World.Now, 10);
			}
			game.TapOn("item_0000001");
			game.Send("frames 60");
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"HPドリンクを使用しました\""));
			Assert.Equal(2, me.Items[1]);
			Assert.Equal(30, me.Ap(game.Server.World.Now));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void AFriendsProfileTakesOneLikeADayBlocksUnblocksAndClosesARefusedProposal()
	{
		var (first, game, me) = AtFarm("Mao");
		using (first) using (game) {
			var w = game.Server.World;
			var taro = Seeded(game, GameServer.Seed.TARO);
			lock (w) {
				// A proposal from this player to Taro with Status 3 is seeded; the profile offers
				// to close it, and closing removes it from Proposals.
				w.MakeFriends(me, taro);
				w.Proposals.Add(new GameServer.Proposal { From = me.Id, To = taro.Id, Status = 3, Expiry = w.Now });
			}
			ToRestaurant(game);
			ToProfile(game, taro);
			Assert.Contains(game.Server.Log, c => c.Api == "user.get_profile" && c.ResCode == 0);
			Assert.Equal(1, game.Count("text=\"野菜づくりが好きです\""));

			game.TapOn("button_321_0");								// like the avatar
			game.Send("frames 60");
			Assert.Equal(1, game.Count("アバターをグッドしました"));
			Assert.Equal(1, taro.GoodNum);
			// After one like, the like button is gone for the rest of the day.
			Assert.Equal(0, game.Count("button_321_0"));			// once a day

			game.TapOn("button_238_0");								// block
			game.Send("frames 60");
			Assert.Equal(1, game.Count("たろうさんをブラックリストに載せますか？"));
			game.TapOn("button_022_0");
			game.Send("frames 90");
			Assert.Contains(taro.Id, me.Black);
			game.TapOn("button_242_0");								// unblock
			game.Send("frames 60");
			Assert.Equal(1, game.Count("たろうさんをブラックリストから外しますか？"));
			game.TapOn("button_022_0");
			game.Send("frames 90");
			Assert.Empty(me.Black);
			// Once unblocked, the block button is shown again.
			Assert.Equal(1, game.Count("button_238_0"));

			game.TapOn("button_206_0");								// the refused proposal: close it
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"プロポーズが断られました……\""));
			// Closing the refused proposal deletes it on the server and hides its button.
			Assert.DoesNotContain(w.Proposals, p => p.From == me.Id);
			Assert.Equal(0, game.Count("button_206_0"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void AFriendsProfileOpensTheProposalRemovalAndPresentWindows()
	{
		var (first, game, me) = AtFarm("Hina");
		using (first) using (game) {
			var w = game.Server.World;
			var taro = Seeded(game, GameServer.Seed.TARO);
			lock (w) {
				// The 900 passed to MakeFriends and a KLevel of 10 are needed for the propose
				// button to open its window.
				w.MakeFriends(me, taro, 900);						// enough to propose ...
				me.KLevel = 10;										// ... at this konkatsu level
			}
			ToRestaurant(game);
			game.TapOn("button_118_0");								// "you two get on well": close
			game.Send("frames 30");
			ToProfile(game, taro);

			game.TapOn("button_069_0");								// propose
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"−プロポーズ申請−\""));
			game.TapOn("button_023_0");								// no
			game.Send("frames 60");
			game.TapOn("button_317_0");								// remove from friends
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"−友達削除−\""));
			game.TapOn("button_023_0");
			game.Send("frames 60");
			game.TapOn("button_223_0");								// a present
			game.Send("frames 60");
			Assert.Equal(1, game.Count("たろうさんに何を贈りますか？"));
			// Each window was left with "no", so neither a proposal nor a removal reached the
			// server.
			Assert.Empty(w.Proposals);
			Assert.Contains(taro.Id, me.Friends);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void OtherPlayersProfilesOpenTheFriendRequestWindows()
	{
		var (first, game, me) = AtFarm("Yuna");
		using (first) using (game) {
			var taro = Seeded(game, GameServer.Seed.TARO);
			ToRestaurant(game);
			// The requests tab lists the request はなこ made to this player; her row opens her
			// profile.
			game.TapOn("button_263_0");								// requests: はなこ asked
			game.Send("frames 40");
			game.TapOn("parts_130 ");
			game.Send("frames 20");
			game.TapOn("button_271_0");
			Assert.True(game.Until("scene myHome"));
			game.Send("frames 90");
			Assert.Equal(1, game.Count("text=\"お花を育てています。よろしくね！\""));
			game.TapOn("button_319_0");								// answer her request
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"−友達申請承認確認−\""));
			// Backing out leaves her request unanswered.
			game.TapOn("button_030_0");								// back
			game.Send("frames 60");

			game.TapOn("button_290_0");								// back to the requests
			Assert.True(game.Until("scene Friend"));
			game.Send("frames 60");
			game.TapOn("button_262_0");								// look for partners
			game.Send("frames 60");
			ToProfile(game, taro);
			game.TapOn("button_320_0");								// ask to be friends
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"−友達申請確認−\""));
			// Only the confirmation window was opened, so no request from this player is stored.
			Assert.DoesNotContain(game.Server.World.FriendRequests, r => r.From == me.Id);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void AFullWarehouseSaysSoOnceAndOnceEnlargedTakesTheGift()
	{
		var (first, game, me) = AtFarm("Rena");
		using (first) using (game) {
			lock (game.Server.World) {
				// Only the first-day gift (strawberry seeds) is kept.
				me.Gifts.RemoveAll(g => g.Text != "はじめてのプレゼントです");	// strawberry seeds
				// Rows 1 and 2 hold 4 crop entries each and row 4 holds 2; 4 + 4 + 2 = 10 kinds,
				// which fills the 10 slots.
				me.Crops[1] = new[] { 1, 1, 1, 1 };					// 10 kinds of crops: full
				me.Crops[2] = new[] { 1, 1, 1, 1 };
				me.Crops[4] = new[] { 1, 1, 0, 0 };
			}
			ToWarehouse(game);
			Assert.Equal(1, game.Count("text=\"作物倉庫容量 10/10\""));
			game.TapOn("tab_038");
			game.Send("frames 60");
			game.TapOn("parts_044");
			game.Send("frames 60");
			game.TapOn("button_022_0");								// receive
			game.Send("frames 60");
			Assert.Equal(1, game.Count("倉庫がいっぱいで受け取れませんでした"));
			// The failed receive keeps the gift in the box.
			Assert.Single(me.Gifts);
			game.TapOn("button_193_0");								// close
			game.Send("frames 60");
			// The full-warehouse message shows once and is gone after it is closed.
			Assert.Equal(0, game.Count("倉庫がいっぱいで受け取れませんでした"));

			long gold = me.Gold;
			game.TapOn("button_255_0");								// enlarge the warehouse
			game.Send("frames 60");
			// Enlarging costs 10 diamonds, taken from Gold, and raises ExCapStep to 1.
			Assert.Equal(1, game.Count("拡張するには10ダイヤ 必要です"));
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Contains(game.Server.Log, c => c.Api == "house.extend_item_capacity" && c.ResCode == 0);
			Assert.Equal(1, game.Count("text=\"倉庫を拡張しました\""));
			Assert.Equal(1, me.ExCapStep);
			Assert.Equal(gold - 10, me.Gold);

			game.TapOn("parts_044");
			game.Send("frames 60");
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"プレゼントを受け取りました\""));
			// The gift has no Sender, so the thank-you prompt does not appear.
			Assert.Equal(0, game.Count("お礼を書きましょう"));			// the game's own gift: nobody to thank
			Assert.Empty(me.Gifts);
			Assert.Equal(3, me.CropRow(3)[0]);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ValuablesAreReceivedOneThenAll()
	{
		var (first, game, me) = AtFarm("Miku");
		using (first) using (game) {
			var w = game.Server.World;
			lock (w) {
				// The flower bed goes into Saved (valuables), not Gifts, so saved_item.list serves
				// it.
				me.Saved.Add(new GameServer.Gift { Idx = w.NewGiftIdx(), Kind = 1, ItemId = 3, Num = 1, Text = "カップル農園の花壇", Expiry = w.Now.AddDays(365) });
			}
			ToWarehouse(game, "tab_039");							// valuables
			Assert.Contains(game.Server.Log, c => c.Api == "saved_item.list" && c.ResCode == 0);
			Assert.Equal(1, game.Count("text=\"カップル農園の花壇\""));
			Assert.Equal(1, game.Count("text=\"大切なアイテム\""));
			game.TapOn("parts_044");								// the newest: the flower bed
			game.Send("frames 60");
			game.TapOn("button_022_0");								// receive
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"アイテムを受け取りました\""));
			Assert.Equal(2, me.Objects[3]);
			Assert.Equal(0, game.Count("text=\"カップル農園の花壇\""));
			game.Send("frames 60");

			// One saved entry remains; receiving it raises the HP drink count from the new
			// player's 3 to 4.
			game.TapOn("button_256_0");								// receive all
			game.Send("frames 60");
			game.TapOn("button_022_0");
			game.Send("frames 60");
			Assert.Equal(1, game.Count("text=\"アイテムを1件受け取りました\""));
			Assert.Empty(me.Saved);
			Assert.Equal(4, me.Items[1]);
			// The empty list shows its placeholder text.
			Assert.Equal(1, game.Count("現在は何もありません。"));
			Assert.Empty(game.Errors);
		}
	}
}
