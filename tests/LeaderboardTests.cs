/*
 * Runs the overlay's world and friends leaderboards and its game list against the test server; Row
 * reads a label's rank, name and score texts, and Page reads the pager text.
 */
using System.Collections.Generic;
using System.Linq;
using GamenetAPI;
using Xunit;

/// <summary>The world and friends leaderboards and the game list.</summary>
public class LeaderboardTests : Online
{
	static string[] Row(LeaderboardLabel l) => new[] { l.rankText.text, l.usernameText.text, l.scoreText.text };

	static string Page => Find<PaginationDisplay>().pageText.text;

	[Fact]
	public void WorldBoardShowsTopTwentyFive()
	{
		// 30 accounts scoring 100 to 3000: the top 25 fill page one of two, from p30 at 3,000 down
		// to p6 at 600.
		for (int i = 1; i <= 30; i++) Account("p" + i, i * 100);
		OpenOverlay();
		Menu("MenuLeaderboard");
		Wait(3);
		LeaderboardLabel[] rows = All<LeaderboardLabel>();
		Assert.Equal(25, rows.Length);
		Assert.Equal(new[] { "1", "p30", "3,000" }, Row(rows[0]));
		Assert.Equal(new[] { "25", "p6", "600" }, Row(rows[24]));
		Assert.Equal("1 / 2", Page);
	}

	[Fact]
	public void PagingBoundsAndEmptyBoard()
	{
		OpenOverlay();
		Menu("MenuLeaderboard");
		Assert.Equal(("No scores found", "1 / 1"), (Find<GamenetOverlayLeaderboardView>().loadingText.text, Page));
		// 51 accounts make three pages of 25; Previous on the first page stays there, Next stops
		// at the last, which holds only p1 at rank 51.
		for (int i = 1; i <= 51; i++) Account("p" + i, i);
		Menu("MenuGames");
		Menu("MenuLeaderboard");
		Wait(3);
		Tap("PreviousPage");
		Assert.Equal("1 / 3", Page);
		Tap("NextPage");
		Tap("NextPage");
		Wait(1);
		Tap("NextPage");
		Wait(1);
		Assert.Equal("3 / 3", Page);
		Assert.Equal(new[] { "51", "p1", "1" }, Row(All<LeaderboardLabel>().Single()));
		Tap("PreviousPage");
		Wait(3);
		Assert.Equal("2 / 3", Page);
		Assert.Equal(Enumerable.Range(26, 25).Select(r => "" + r), All<LeaderboardLabel>().Select(l => l.rankText.text));
	}

	[Fact]
	public void FriendsBoardScoresThenInvites()
	{
		// Only the friend with an account shows a score; fb3 has no account and gets an Invite
		// row, the stranger is left out, and tapping the invite posts to fb3's wall.
		Account("friend", 500, "fb2");
		Account("stranger", 900);
		FacebookWrapper.Configure("fb1", "Me", "token", "me@x.io", new List<string> { "fb2", "fb3" });
		OpenOverlay();
		FacebookWrapper.Login();
		var view = GamenetOverlay.instance.ShowView<GamenetOverlayFacebookLeaderboardView>();
		Wait(3);
		LeaderboardLabel[] rows = All<LeaderboardLabel>();
		Assert.Equal(new[] { "1", "friend", "500", "2", "fb3", "Invite" }, rows.SelectMany(Row));
		FacebookWrapper.posts.Clear();
		TapOn(rows[1], view.scrollInput.camera);
		Assert.Equal(new[] { "fb3: " + FacebookWrapper.settings.postToWallText }, FacebookWrapper.posts);
	}

	[Fact]
	public void GameViewListsEverySettingOfEveryGame()
	{
		// Settings of every game are listed in game order.
		Server.games.Add(new Game { name = "a", settings = { new GameSetting { title = "Speed" }, new GameSetting { title = "Armor" } } });
		Server.games.Add(new Game { name = "b", settings = { new GameSetting { title = "Tracks" } } });
		OpenOverlay();
		Menu("MenuGames");
		Assert.Equal(new[] { "Speed", "Armor", "Tracks" }, All<ThreeSlice>().Select(t => t.content.GetComponent<tk2dTextMesh>().text));
	}
}
