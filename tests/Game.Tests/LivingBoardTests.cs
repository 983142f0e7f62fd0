using System.Xml.Serialization;
using World = GameServer.World;
using Player = GameServer.Player;
using Xunit;

// The couple's living room (chat, present, history) and the message board, played as the seeded
// wife さくら: her data folder holds her uuid file, as TitleBase reads it, so Title logs her in.
public class LivingBoardTests
{
	// Starts the game as a seeded player and plays Title -> farm; the farm's one-off pop-ups (login
	// bonus, forced notice, quest, a neglecting spouse) are settled in the server's state first.
	static GameRun EnterAs(string uuid, Action<World, Player> setUp = null)
	{
		// A server per test; Stop ends it, since GameRun leaves a passed-in server running.
		var server = new GameServer.Server();
		server.Start(GameRun.FreePort());
		var w = server.World;
		var me = w.ByUuid(uuid);
		// The bonus counts as taken today.
		me.LastBonusDay = w.Now.Date;
		me.NoticesRead.UnionWith(w.Notices.Select(n => n.Id));
		me.Quests.Clear();
		// -1 stands for no couple; only a spouse found gets a fresh login, which keeps the
		// neglecting-spouse pop-up away.
		var spouse = w.ById(w.CoupleOf(me)?.Other(me.Id) ?? -1);
		if (spouse != null) spouse.LastLogin = w.Now;
		setUp?.Invoke(w, me);
		// No lock is needed here: no player connects until GameRun below starts one.
		string dir = Directory.CreateTempSubdirectory("game-").FullName;
		using (var sw = new StreamWriter(Path.Combine(dir, "uuid"))) {
			// Written as an XML-serialized string, the form Title reads back.
			new XmlSerializer(typeof(string)).Serialize(sw, uuid);
		}
		var game = new GameRun(server, dir);
		Assert.True(game.Until("scene Title"));
		game.Send("frames 10");
		game.TapOn("button_179_0");							// start
		Assert.True(game.Until("scene MainFarm"));
		game.Send("frames 150");
		return game;
	}

	static void Stop(GameRun game)
	{
		// Dispose leaves the passed-in server running, so it is stopped here.
		game.Dispose();
		game.Server.Stop();
	}

	// Own farm -> the couple farm (FarmUpGUI couple) -> the living room (FarmUpGUI living).
	static void GoToLiving(GameRun game)
	{
		game.TapOn("button_076_0");
		game.Send("frames 150");
		game.TapOn("button_207_0");
		Assert.True(game.Until("scene Living"));
		game.Send("frames 40");
	}


	static int Calls(GameRun game, string api) => game.Server.Log.Count(c => c.Api == api && c.ResCode == 0);

	[Fact]
	public void LivingChatReadLikePostAndEmpty()
	{
		var game = EnterAs("seed-sakura", (w, me) => {
			var c = w.CoupleOf(me);
			for (int i = 0; i < 25; i++) {
				// Even i is written by さくら, odd by her spouse; times run from 60 to 36 minutes
				// ago, so "log 24" is the newest and the seeded logs are older.
				c.Chat.Add(new GameServer.ChatLog { Idx = w.NewChatIdx(), UserId = i % 2 == 0 ? me.Id : c.Other(me.Id), Text = "log " + i, Created = w.Now.AddMinutes(i - 60) });
			}
		});
		try {
			var c = game.Server.World.CoupleOf(game.Server.World.ByUuid("seed-sakura"));
			GoToLiving(game);
			// Entering the room loads the chat once.
			Assert.Equal(1, Calls(game, "couple.chat"));				// the room
			Assert.Contains(game.Dump(), l => l.Contains("けんたのリビング"));

			game.TapOn("button_114_0");								// chat
			game.Send("frames 40");
			Assert.Contains(game.Dump(), l => l.Contains("text=\"log 24\""));
			// The oldest seeded log is not on the first page.
			Assert.DoesNotContain(game.Dump(), l => l.Contains("今日も水やり"));
			// Each scroll to the end fetches one page; up to six tries, stopping once three calls
			// are made.
			for (int i = 0; i < 6 && Calls(game, "couple.chat") < 3; i++) {
				game.Send("drag 750 150 750 500");					// scroll to the end: the next page
				game.Send("frames 20");
			}
			// The room's call plus two more pages.
			Assert.Equal(3, Calls(game, "couple.chat"));
			for (int i = 0; i < 8; i++) {
				game.Send("drag 750 150 750 500");
			}
			game.Send("frames 20");
			Assert.Contains(game.Dump(), l => l.Contains("今日も水やり"));		// the oldest log

			game.TapOn("button_055_0");								// update: back to the newest
			game.Send("frames 30");
			// 23 is odd, so this log is けんた's.
			game.TapOn("text=\"log 23\"");							// けんた's log
			game.Send("frames 30");
			game.TapOn("button_308_0");								// like it
			game.Send("frames 30");
			Assert.Contains(game.Dump(), l => l.Contains("グッドを押しました"));
			Assert.Contains(game.Server.World.ByUuid("seed-sakura").Id, c.Chat.Single(l => l.Text == "log 23").Goods);

			game.Send("frames 60");
			game.TapOn("button_056_0");								// write
			game.Send("type ただいま！");
			game.Send("frames 30");
			Assert.Equal("ただいま！", c.Chat.Last().Text);
			Assert.Contains(game.Dump(), l => l.Contains("text=\"ただいま！\""));

			game.TapOn("button_056_0");								// write nothing
			game.Send("type ");
			game.Send("frames 30");
			Assert.Equal(1, game.Count("何も入力されていません"));
			game.TapOn("button_193_0");								// close
			game.Send("frames 30");
			Assert.Equal(0, game.Count("何も入力されていません"));
			// The empty write added nothing.
			Assert.Equal("ただいま！", c.Chat.Last().Text);
			Assert.Empty(game.Errors);
		} finally {
			Stop(game);
		}
	}

	// The couple ended on the spouse's phone while this one was in the living room.
	[Fact]
	public void LivingChatAfterTheDivorceSaysSoAndGoesHome()
	{
		var game = EnterAs("seed-sakura");
		try {
			GoToLiving(game);
			var w = game.Server.World;
			// The player is running now, so the change is made under the lock.
			lock (w) {
				w.Divorce(w.CoupleOf(w.ByUuid("seed-sakura")));
			}
			game.TapOn("button_114_0");								// chat
			game.Send("frames 40");
			Assert.Equal(1, game.Count("カップルではありません"));
			// No loading screen is left behind.
			Assert.Equal(0, game.Count("Now Loading"));
			game.TapOn("button_193_0");
			Assert.True(game.Until("scene MainFarm"));
			Assert.Empty(game.Errors);
		} finally {
			Stop(game);
		}
	}

	[Fact]
	public void LivingReportDeletePresentAndHistory()
	{
		var game = EnterAs("seed-sakura");
		try {
			var w = game.Server.World;
			var me = w.ByUuid("seed-sakura");
			var kenta = w.ByUuid("seed-kenta");
			var c = w.CoupleOf(me);
			GoToLiving(game);
			game.TapOn("button_114_0");								// chat
			game.Send("frames 40");

			game.TapOn("今日も水やり");								// けんた's log: report it
			game.Send("frames 30");
			game.TapOn("button_311_0");
			game.Send("frames 30");
			game.TapOn("button_022_0");								// yes
			game.Send("frames 30");
			// The middle value marks what was reported: 2 for a chat log here, 1 for a board reply
			// and 0 for a topic in the board test.
			Assert.Contains((me.Id, 2, c.Chat[0].Idx), w.Reports);
			game.TapOn("button_193_0");								// end
			game.Send("frames 30");

			game.TapOn("ありがとう！");								// own log: delete it
			game.Send("frames 30");
			game.TapOn("button_310_0");
			game.Send("frames 30");
			game.TapOn("button_022_0");								// yes
			game.Send("frames 40");
			// A deleted log stays in the list, flagged, and shows the deletion text.
			Assert.True(c.Chat[1].Deleted);
			game.TapOn("button_193_0");								// end
			game.Send("frames 30");
			Assert.Equal(1, game.Count("このコメントは書き込んだユーザにより削除されました。"));

			int before = me.FriendshipWith(kenta.Id);
			game.TapOn("button_080_0");								// present
			game.Send("frames 40");
			Assert.Equal(1, game.Count("けんたさんに何を贈りますか？"));
			game.TapOn("crop_0000002_1");							// トマトB
			game.Send("frames 30");
			game.TapOn("button_022_0");								// yes
			game.Send("frames 40");
			Assert.Equal(1, game.Count("けんたさんにプレゼントを贈りました"));
			// Seven トマトB left after one was given.
			Assert.Equal(7, me.CropRow(2)[1]);
			Assert.Contains(kenta.Gifts, g => g.Sender == me.Id && g.ItemId == 2);
			// Only a rise is checked here, not its size.
			Assert.True(me.FriendshipWith(kenta.Id) > before);

			game.Send("frames 60");
			game.TapOn("button_153_0");								// back to the room
			game.Send("frames 40");
			game.TapOn("button_137_0");								// the couple farm
			Assert.True(game.Until("scene MainFarm"));
			game.Send("frames 150");
			game.TapOn("button_331_0");								// couple history
			Assert.True(game.Until("scene Living"));
			game.Send("frames 40");
			Assert.Equal(1, Calls(game, "couple.history"));
			Assert.Equal(1, game.Count("さくらさんとけんたさんが結婚しました"));
			Assert.Empty(game.Errors);
		} finally {
			Stop(game);
		}
	}

	// Own farm -> own board (FarmUpGUI board button).
	static void GoToBoard(GameRun game)
	{
		game.TapOn("button_084_0");
		Assert.True(game.Until("scene BBS"));
		game.Send("frames 40");
	}

	[Fact]
	public void BoardReadPostPhraseAndGreeting()
	{
		var game = EnterAs("seed-sakura", (w, me) => {
			var kenta = w.ByUuid("seed-kenta");
			for (int i = 0; i < 12; i++) {
				w.Topics.Add(new GameServer.BoardTopic { Idx = w.NewTopicIdx(), Owner = me.Id, Writer = kenta.Id, Text = "topic " + i, Created = w.Now.AddMinutes(i - 60) });
			}
		});
		try {
			var w = game.Server.World;
			var me = w.ByUuid("seed-sakura");
			GoToBoard(game);
			Assert.Equal(1, game.Count("さくらの掲示板"));
			Assert.Equal(1, game.Count("topic 11"));
			// Each scroll to the end loads the next page.
			for (int i = 0; i < 8 && Calls(game, "board.topic_list") < 2; i++) {
				game.Send("drag 700 150 700 500");					// to the end: the next page
				game.Send("frames 20");
			}
			// The first page plus one more.
			Assert.Equal(2, Calls(game, "board.topic_list"));
			for (int i = 0; i < 6; i++) {
				game.Send("drag 700 150 700 500");
			}
			game.Send("frames 20");
			Assert.Equal(1, game.Count("結婚記念日おめでとう"));	// the oldest topic, on page 2

			game.TapOn("button_056_0");								// write
			game.Send("type 畑のトマトが赤くなりました");
			game.Send("frames 40");
			Assert.Contains(w.Topics, t => t.Owner == me.Id && t.Writer == me.Id && t.Text == "畑のトマトが赤くなりました");
			Assert.Equal(1, game.Count("畑のトマトが赤くなりました"));

			game.TapOn("button_166_0");								// fixed phrases
			game.Send("frames 40");
			game.TapOn("おはようございます！");
			game.Send("frames 10");
			game.TapOn("button_056_0");								// write this one
			game.Send("frames 60");
			Assert.Contains(w.Topics, t => t.Owner == me.Id && t.Writer == me.Id && t.Text == "おはようございます！");

			game.Send("frames 60");
			game.TapOn("結婚しました！");								// the greeting
			game.Send("frames 30");
			game.TapOn("parts_133");								// the text: keyboard
			game.Send("type 毎日水やりしています");
			game.Send("frames 5");
			game.TapOn("button_039_0");								// change it
			game.Send("frames 30");
			Assert.Equal("毎日水やりしています", me.Comment);
			Assert.Contains(game.Dump(), l => l.Replace("\\n", "").Contains("毎日水やりしています"));
			Assert.Empty(game.Errors);
		} finally {
			Stop(game);
		}
	}

	[Fact]
	public void BoardLikeReplyWhoLikedDeleteReportAndProfile()
	{
		var game = EnterAs("seed-sakura", (w, me) => {
			var kenta = w.ByUuid("seed-kenta");
			var own = new GameServer.BoardTopic { Idx = w.NewTopicIdx(), Owner = me.Id, Writer = me.Id, Text = "今日は雨でした", Created = w.Now.AddHours(-2) };
			// けんた's like is what the who-liked list shows.
			own.Goods.Add(kenta.Id);
			w.Topics.Add(own);
			w.Topics.Single(t => t.Text == "結婚記念日おめでとう").Replies.Add(new GameServer.BoardReply { Idx = w.NewReplyIdx(), Writer = kenta.Id, Text = "これからもよろしく", Created = w.Now.AddHours(-1) });
		});
		try {
			var w = game.Server.World;
			var me = w.ByUuid("seed-sakura");
			var gift = w.Topics.Single(t => t.Text == "結婚記念日おめでとう");
			var own = w.Topics.Single(t => t.Text == "今日は雨でした");
			GoToBoard(game);

			game.TapOn("結婚記念日おめでとう");						// けんた's topic: like it
			game.Send("frames 30");
			game.TapOn("button_308_0");
			game.Send("frames 40");
			Assert.Contains(me.Id, gift.Goods);

			game.Send("frames 60");
			game.TapOn("今日は雨でした");								// own topic: who liked it
			game.Send("frames 30");
			game.TapOn("button_309_0");
			game.Send("frames 40");
			Assert.Equal(1, Calls(game, "board.topic_good_list"));
			Assert.Equal(1, game.Count("text=\"けんた\""));
			// The first close goes back to the topic, the second closes it.
			game.TapOn("button_193_0");								// close: back to the topic
			game.Send("frames 30");
			game.TapOn("button_193_0");								// close the topic
			game.Send("frames 40");

			game.TapOn("結婚記念日おめでとう");						// reply to けんた's topic
			game.Send("frames 30");
			game.TapOn("button_306_0");
			game.Send("type ありがとう、けんた");
			game.Send("frames 60");
			Assert.Contains(gift.Replies, r => r.Writer == me.Id && r.Text == "ありがとう、けんた");
			// Replying opens the thread once.
			Assert.Equal(1, Calls(game, "board.topic"));				// the thread opens
			Assert.Equal(1, game.Count("ありがとう、けんた"));
			var theirs = gift.Replies.Single(r => r.Text == "これからもよろしく");
			var mine = gift.Replies.Single(r => r.Writer == me.Id);

			game.Send("frames 60");
			game.TapOn("これからもよろしく");							// like けんた's reply
			game.Send("frames 30");
			game.TapOn("button_308_0");
			game.Send("frames 40");
			Assert.Contains(me.Id, theirs.Goods);

			game.Send("frames 60");
			game.TapOn("これからもよろしく");							// report it
			game.Send("frames 30");
			game.TapOn("button_311_0");
			game.Send("frames 30");
			game.TapOn("button_022_0");
			game.Send("frames 30");
			Assert.Contains((me.Id, 1, theirs.Idx), w.Reports);
			game.TapOn("button_193_0");
			game.Send("frames 30");

			game.TapOn("ありがとう、けんた");							// delete own reply
			game.Send("frames 30");
			game.TapOn("button_310_0");
			game.Send("frames 30");
			game.TapOn("button_022_0");
			game.Send("frames 40");
			Assert.True(mine.Deleted);
			game.TapOn("button_193_0");
			game.Send("frames 40");
			Assert.Equal(1, game.Count("このコメントは書き込んだユーザにより削除されました。"));

			game.TapOn("button_115_0");								// back to the board
			game.Send("frames 40");
			game.TapOn("結婚記念日おめでとう");						// report けんた's topic
			game.Send("frames 30");
			game.TapOn("button_311_0");
			game.Send("frames 30");
			game.TapOn("button_022_0");
			game.Send("frames 30");
			// 0 marks a topic report.
			Assert.Contains((me.Id, 0, gift.Idx), w.Reports);
			game.TapOn("button_193_0");
			game.Send("frames 30");

			game.TapOn("今日は雨でした");								// delete own topic
			game.Send("frames 30");
			game.TapOn("button_310_0");
			game.Send("frames 30");
			game.TapOn("button_022_0");
			game.Send("frames 40");
			Assert.True(own.Deleted);
			game.TapOn("button_193_0");
			game.Send("frames 60");
			Assert.Equal(1, game.Count("このコメントは書き込んだユーザにより削除されました。"));

			game.TapOn("結婚記念日おめでとう");						// the author's profile
			game.Send("frames 30");
			game.TapOn("button_271_0");
			Assert.True(game.Until("scene myHome"));
			Assert.Empty(game.Errors);
		} finally {
			Stop(game);
		}
	}

	[Fact]
	public void BoardFarmFriendsRefusedReplyAndNoLikeOnOwnTopic()
	{
		var game = EnterAs("seed-sakura", (w, me) => {
			w.Topics.Add(new GameServer.BoardTopic { Idx = w.NewTopicIdx(), Owner = me.Id, Writer = me.Id, Text = "今日は雨でした", Created = w.Now.AddHours(-2) });
		});
		try {
			var w = game.Server.World;
			var me = w.ByUuid("seed-sakura");
			var gift = w.Topics.Single(t => t.Text == "結婚記念日おめでとう");
			GoToBoard(game);
			game.TapOn("button_096_0");								// the farm
			Assert.True(game.Until("scene MainFarm"));
			game.Send("frames 150");
			GoToBoard(game);

			game.TapOn("今日は雨でした");								// own topic: no like button
			game.Send("frames 30");
			// Own topics have no like button.
			Assert.DoesNotContain(game.Dump(), l => l.Contains("button_308_0"));
			game.TapOn("button_193_0");
			game.Send("frames 40");

			// けんた deletes his topic meanwhile; a reply to it is refused (BOARD_TOPIC_REPLY_WRITE_TOPIC_ALREADY_DELETED)
			game.Server.Call("board.delete_topic", "seed-kenta", ("topic", gift.Idx.ToString()));
			game.TapOn("結婚記念日おめでとう");
			game.Send("frames 30");
			game.TapOn("button_306_0");
			game.Send("type おめでとう");
			game.Send("frames 40");
			Assert.Equal(1, game.Count("投稿元がすでに削除されています"));
			Assert.Empty(gift.Replies);
			game.TapOn("button_193_0");
			game.Send("frames 60");
			// The message is gone after closing.
			Assert.Equal(0, game.Count("投稿元がすでに削除されています"));

			game.TapOn("button_295_0");								// friends
			Assert.True(game.Until("scene Friend"));
			Assert.Empty(game.Errors);
		} finally {
			Stop(game);
		}
	}
}
