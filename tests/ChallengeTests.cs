/*
 * Runs challenges end to end. Ghosts and PvP pairs are stored on Server first, and the overlay
 * lists them as ChallengeLabel rows. Tapping a row leads to car select, and RunToDeath drives and
 * kills the car so that the result window judges the run. Over loads the result window directly
 * with a made-up game mode, so its texts, coins and posts can be checked without driving.
 */
using System.Collections.Generic;
using System.Linq;
using GamenetAPI;
using UnityEngine;
using Xunit;

/// <summary>World and PvP challenges, from the overlay's lists to the result window.</summary>
public class ChallengeTests : Online
{
	/// <summary>
	/// A recording with a final score of 1 and no events. RunToDeath requires a score above 1, so a
	/// run beats any ghost posted with it.
	/// </summary>
	const string Recording = "{\"header\":{\"finalScore\":\"1\"},\"events\":[]}";

	static Ghost Posted(GamenetServer.Account a, int rating, bool world = false)
	{
		// Ids follow the count, so ghosts posted one after another get 1, 2, 3; the first one
		// posted is the id 1 that later checks look up.
		var g = new Ghost { id = Server.ghosts.Count + 1, user = a.user, rating = rating };
		Server.ghosts.Add(new GamenetServer.StoredGhost { ghost = g, data = Recording, world = world });
		return g;
	}

	/// <summary>
	/// Taps row i through the challenge view's scroll camera.
	/// </summary>
	static void TapRow(int i) => TapOn(All<ChallengeLabel>()[i], Find<GamenetOverlayChallengeView>().scrollInput.camera);

	/// <summary>From car select: the first car on the first track, driven a while, then killed.</summary>
	static int RunToDeath()
	{
		Tap("PlayButton");
		Tap("TrackSelectButton");
		Wait(6);
		GameWindow game = GameWindow.instance;
		// 1000 damage ends the run. The score is read one frame later, before the five-second wait
		// for the result window.
		game.playerDamage.ApplyDamage(1000, null);
		Wait(Frame);
		int score = game.currentScore;
		Wait(5);
		Assert.True(score > 1 && IsOpen<ChallengeOverWindow>());
		return score;
	}

	[Fact]
	public void WorldGhostRaceIsJudged()
	{
		var me = Account("me");
		Posted(Account("rival"), 1, true);
		OpenOverlay();
		LogIn("me");
		Wait(3);
		ChallengeLabel row = All<ChallengeLabel>().Single();
		// The row shows the rival's name, the ghost's rating as the score, and its reward.
		Assert.Equal(new[] { "rival", "Score: 1", "1 Coins\n1 Exp" }, new[] { row.usernameText.text, row.scoreText.text, row.rewardText.text });
		TapRow(0);
		Wait(2);
		Assert.True(IsOpen<CarSelectWindow>() && !GamenetOverlay.IsOpen());
		Assert.Contains("Select a car to challenge rival", Alerts());
		int score = RunToDeath();
		Assert.Equal("You beat rival!", Text("Status"));
		Assert.Equal("1", Text("BonusCoins"));
		// The 1000 already held, plus the run's score in coins, plus the 1 bonus coin.
		Assert.Equal(1000 + score + 1, Balance);
		Assert.Equal(score, me.best);
		Assert.Equal(1, GameWindow.gameMode.playback.header.finalScore);
		// After the win, ghost 1 shows as waiting, both from a direct call and in the list after a
		// replay.
		Assert.Equal("Waiting..", GamenetOverlay.instance.extension.GhostReward(new Ghost { id = 1 }));
		Tap("ReplayButton");
		Wait(3);
		Assert.True(GamenetOverlay.IsOpen());
		Assert.Equal("Waiting..", All<ChallengeLabel>().Single().rewardText.text);
	}

	[Fact]
	public void AChallengeStartedTwiceWhileLoadingOpensOneCarSelect()
	{
		Account("me");
		Ghost rival = Posted(Account("rival"), 1, true);
		OpenOverlay();
		LogIn("me");
		// Two starts before the first one finishes loading must still open only one car select.
		GamenetOverlay.instance.extension.PlayGhost(rival);
		GamenetOverlay.instance.extension.PlayGhost(rival);
		Wait(2);
		Assert.Single(All<CarSelectWindow>());
	}

	[Fact]
	public void PvPRewardsGuardsAndAFirstRunSent()
	{
		var me = Account("me");
		var ann = Account("ann", 0, "fb-ann");
		// Rows keep the order of the pairs: ann has no ghost, bob has an empty ghost, cat is rated
		// 900 against my 50, and dan's ghost is on the a side.
		Server.pvps.Add(new GamenetServer.StoredPvP { id = 1, a = new Ghost { user = me.user }, b = new Ghost { user = ann.user } });
		Server.pvps.Add(new GamenetServer.StoredPvP { id = 2, a = Posted(me, 50), b = new Ghost { user = Account("bob").user } });
		Server.pvps.Add(new GamenetServer.StoredPvP { id = 3, a = Posted(me, 50), b = Posted(Account("cat"), 900) });
		Server.pvps.Add(new GamenetServer.StoredPvP { id = 4, a = Posted(Account("dan"), 10), b = Posted(me, 50) });
		OpenOverlay();
		LogIn("me");
		Wait(1);
		Menu("MenuPvP");
		Wait(3);
		Assert.Equal(new[] { "Challenge", "Waiting..", "36 Coins\n1 Exp", "Waiting.." }, All<ChallengeLabel>().Select(l => l.rewardText.text));
		Assert.Equal(new[] { "ann", "", "bob", "", "cat", "Score: 900", "dan", "Score: 10" }, All<ChallengeLabel>().SelectMany(l => new[] { l.usernameText.text, l.scoreText.text }));
		// Tapping dan's and bob's rows starts nothing, and the overlay stays open; only ann's row
		// leads to car select.
		TapRow(3);
		TapRow(1);
		Assert.True(GamenetOverlay.IsOpen() && !IsOpen<CarSelectWindow>());
		TapRow(0);
		Wait(2);
		Assert.Contains("Select a car to start the challenge", Alerts());
		int score = RunToDeath();
		Assert.Equal("Challenge sent to ann", Text("Status"));
		// The run's ghost is stored with the score as its rating and becomes the a side of pair 1;
		// ann is sent a type 8 notification naming me.
		Assert.Equal(score, Server.ghosts.Last().ghost.rating);
		Assert.Same(Server.ghosts.Last().ghost, Server.pvps[0].a);
		GamenetServer.SentNotification sent = Server.notifications.Single();
		Assert.Equal((8, ann.user, "me"), (sent.type, sent.to, sent.message));
	}

	[Fact]
	public void FriendsGhostsComeFirstAndTheirOwnersGetNoInvite()
	{
		Posted(Account("cat", 0, "fb3"), 70, true);
		FacebookWrapper.Configure("fb1", "Me", "token", "me@x.io", new List<string> { "fb2", "fb3", "fb4" });
		OpenOverlay();
		FacebookWrapper.Login();
		GamenetOverlay.instance.ShowView<GamenetOverlayFacebookView>();
		Wait(3);
		ChallengeLabel[] rows = All<ChallengeLabel>();
		// The friend's ghost is listed first, and the rows after it carry only fb4.
		Assert.Equal("cat", rows[0].usernameText.text);
		Assert.Equal(new[] { "fb4" }, rows.Skip(1).Select(l => l.facebookId));
	}

	static ChallengeOverWindow Over(GameMode mode, int coins)
	{
		// Earlier windows are closed first, so the one loaded next is the only one left.
		foreach (ChallengeOverWindow old in All<ChallengeOverWindow>()) old.Close();
		EngineHost.LoadScene("ChallengeOverWindow");
		Wait(Frame);
		ChallengeOverWindow w = All<ChallengeOverWindow>().Last();
		w.SetDetails(0, 0, 0, 0, mode, coins);
		return w;
	}

	static string Shown(MultiText t) => t.GetComponent<tk2dTextMesh>().text;

	[Fact]
	public void ResultTextsBonusAndPostFollowTheOutcome()
	{
		FacebookWrapper.Configure("fb-me", "Me", "token", "me@x.io", null);
		FacebookWrapper.Login();
		Boot();
		var chris = new Ghost { id = 7, user = new User { id = 9, username = "Chris", facebookID = "fb-chris" }, rating = 1000 };
		GameMode World() => new GameMode { ghost = new GhostData { ghost = chris } };
		GameMode Rematch() => new GameMode { pvp = new PvP { myGhost = new Ghost { id = 1 }, theirGhost = chris } };
		TapjoyPlugin.calls.Clear();
		// A world ghost with 0 coins reads as quitting: no post button, no new-challenge sprite
		// and no TapjoyPlugin call.
		ChallengeOverWindow w = Over(World(), 0);
		Assert.Equal("Quitters never win", Shown(w.statusText));
		Assert.False(w.facebookButton.gameObject.active || w.newChallengeSprite.active || TapjoyPlugin.calls.Any());
		// A pvp with no own ghost is a new challenge; its post is addressed to the rival's id.
		w = Over(new GameMode { pvp = new PvP { theirGhost = new Ghost { user = chris.user } } }, 500);
		Assert.Equal("Challenge sent to Chris", Shown(w.statusText));
		Assert.False(w.tryAgainSprite.active);
		FacebookWrapper.posts.Clear();
		TapOn(w.facebookButton, w.gameObject.GetComponentInChildren<Camera>());
		Assert.StartsWith("fb-chris: I just started a challenge", FacebookWrapper.posts.Single());
		w = Over(Rematch(), 1500);
		// 1500 beats the rival's 1000. The total shows 1500 plus the 40 credited, with a thousands
		// separator; at 900 the same rematch is lost.
		Assert.Equal(("You won! It's now Chris' turn", "1,540", 40), (Shown(w.statusText), Shown(w.totalCoinsText), Balance));
		Assert.Equal("You lost! Chris is still better than you.", Shown(Over(Rematch(), 900).statusText));
		w = Over(World(), 900);
		Assert.Equal("You lost!", Shown(w.statusText));
		Assert.True(w.tryAgainSprite.active && !w.newChallengeSprite.active);
		// Losses credit nothing, and four TapjoyPlugin calls were made since the Clear, none of
		// them by the quitting window.
		Assert.Equal((40, 4), (Balance, TapjoyPlugin.calls.Count));
	}
}
