using System.Linq;
using System.Text.Json.Nodes;
using GamenetAPI;
using UnityEngine;
using Xunit;

/// <summary>Base of the online tests: the stand-in server, accounts, alerts, taps on one object.</summary>
public abstract class Online : Flow, System.IDisposable
{
	readonly GameSettingsDefinition settings = GameSettings.instance.definition;

	protected Online()
	{
		FacebookWrapper.Configure("", "", "", "", null);
		PlayerPrefs.SetInt("HowToPlay_Seen", 1);
	}

	public virtual void Dispose() => GameSettings.instance.definition = settings;

	/// <summary>Replaces the settings for this test with the shipped file plus one key changed.</summary>
	protected static void Setting(string key, object value)
	{
		var json = JsonNode.Parse((Resources.Load("GameSettings") as TextAsset).text);
		json[key] = JsonValue.Create(value);
		GameSettings.instance.definition = new GameSettingsDefinition(json.ToJsonString());
	}

	protected static GamenetServer Server => GamenetClientAPI.instance.server;

	protected static GamenetServer.Account Account(string name, int best = 0, string facebookID = "")
	{
		int id = Server.accounts.Count + 1;
		var a = new GamenetServer.Account { user = new User { id = id, username = name, facebookID = facebookID }, password = "pw", email = name + "@x.io", best = best, bestOrder = best > 0 ? id : 0 };
		Server.accounts.Add(a);
		return a;
	}

	protected static void LogIn(string name) =>
		GamenetClientAPI.instance.HandleRequest<LoginRequest, LoginRequestResult>(new LoginRequest(name, "pw"), null);

	protected static string[] Alerts() =>
		Object.FindObjectsOfType(typeof(GamenetAlert)).Cast<GamenetAlert>().Select(a => a.text.text).ToArray();

	protected static T[] All<T>() where T : Component =>
		Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();

	protected static void Type(string field, string text) => Program.Command("type " + field + " " + text);

	protected static void TapOn(Component c, Camera camera)
	{
		Vector3 p = camera.WorldToScreenPoint(c.transform.position);
		EngineHost.TouchDown(new Vector2(p.x, p.y));
		EngineHost.Step(Frame);
		EngineHost.TouchUp();
		Wait(0.5f);
	}

	protected void OpenOverlay()
	{
		Boot();
		Tap("ChallengeButton");
		Wait(1);
	}

	/// <summary>Taps the overlay menu button showing that icon.</summary>
	protected static void Menu(string icon) =>
		TapOn(All<GeekSprite>().First(s => s.sprite.textureGUID == icon && s.GetComponent<InputElement>() != null), GamenetOverlay.mainCamera.camera);
}

/// <summary>The Gamenet overlay.</summary>
public class OverlayTests : Online
{
	[Fact]
	public void ChallengeOpensWelcomeAndCloseCloses()
	{
		OpenOverlay();
		Assert.True(GamenetOverlay.IsOpen() && GamenetOverlay.instance.grayout.active);
		GamenetOverlayWelcomeView welcome = Find<GamenetOverlayWelcomeView>();
		Assert.EndsWith("+1,000 bonus coins", welcome.introText.text);
		Assert.False(welcome.guestButton.gameObject.active || welcome.facebookButton.gameObject.active);
		Tap("CloseButton");
		Assert.False(GamenetOverlay.IsOpen() || GamenetOverlay.instance.grayout.active);
		GamenetOverlay.Toggle();
		Assert.True(GamenetOverlay.IsOpen());
		GamenetOverlay.Toggle();
		Assert.False(GamenetOverlay.IsOpen());
	}

	[Fact]
	public void TheOpenOverlayKeepsTapsFromTheWindowBeneath()
	{
		// An advert opens the overlay further left, its menu column over the menu's buttons.
		Server.adverts.Add(new Advert { id = 1, title = "Free coins", action = new RemoteAction { type = "coins", payload = "500" } });
		Account("rider");
		OpenOverlay();
		LogIn("rider");
		Wait(1);
		Menu("MenuLeaderboard");
		Wait(1);
		Assert.Single(All<GamenetOverlayLeaderboardView>());
		Assert.Equal(new[] { "MenuWindow" }, WindowManager.defaultManager.windows.Select(w => w.GetType().Name));
		Tap("CloseButton");
		Tap("PlayButton");
		Wait(1);
		Assert.True(IsOpen<CarSelectWindow>());
	}

	[Fact]
	public void ErrorViewOutOfDateDisabledOffline()
	{
		Server.apiVersion = new ApiVersion(2, 0);
		Setting("gamenetEnabled", false);
		GamenetClientAPI.instance.isOnline = false;
		OpenOverlay();
		Assert.Equal("Version out of date.\nPlease download the latest version.", Error());
		Server.apiVersion = new ApiVersion(1, 3);
		Assert.Equal("Multiplayer offline.\nTry again later.", Error());
		Setting("gamenetEnabled", true);
		Assert.Equal("No Connection", Error());
		GamenetClientAPI.instance.isOnline = true;
		GamenetOverlay.Close();
		GamenetOverlay.Open();
		Wait(1);
		Assert.Empty(All<GamenetOverlayErrorView>());
		Assert.Single(All<GamenetOverlayWelcomeView>());
	}

	static string Error()
	{
		GamenetOverlay.Close();
		GamenetOverlay.Open();
		Wait(1);
		return All<GamenetOverlayErrorView>().Single().errorText.text;
	}

	[Fact]
	public void AlertsQueueAndSlideInOneAtATime()
	{
		Boot();
		GamenetAlert first = GamenetOverlay.ShowAlert("one"), second = GamenetOverlay.ShowAlert("two");
		Vector3 closed = second.transform.position;
		Wait(1);
		Assert.True(first.transform.position.y < closed.y - 0.05f);
		Assert.Equal(closed, second.transform.position);
		Wait(2.5f);
		Assert.True(first == null);
		Assert.Equal(new[] { "two" }, Alerts());
		GamenetOverlay.ClearAllAlerts();
		Wait(Frame);
		Assert.Empty(Alerts());
	}

	[Fact]
	public void TappedAdvertRunsItsRemoteActionOnce()
	{
		Server.adverts.Add(new Advert { id = 1, title = "Free coins", action = new RemoteAction { type = "coins", payload = "500" } });
		OpenOverlay();
		Assert.Equal("Free coins", Find<GamenetOverlay>().backgroundContainer.GetComponentInChildren<tk2dTextMesh>().text);
		Tap("Advert");
		Wait(Frame);
		Assert.Equal(500, Balance);
		Assert.DoesNotContain(All<BoxCollider>(), c => c.name == "Advert");
	}

	[Fact]
	public void MenuButtonsShowByLoginAndSwitchViews()
	{
		Account("rider");
		OpenOverlay();
		string[] Shown() => All<GeekSprite>().Select(s => s.sprite.textureGUID).Where(t => t.StartsWith("Menu")).ToArray();
		Assert.Equal(new[] { "MenuLeaderboard", "MenuGames", "MenuLogin" }, Shown());
		Menu("MenuGames");
		Assert.Single(All<GamenetOverlayGameView>());
		LogIn("rider");
		Wait(1);
		Assert.Equal(new[] { "MenuChallenge", "MenuPvP", "MenuLeaderboard", "MenuGames", "MenuLogin" }, Shown());
		Menu("MenuPvP");
		Wait(0.5f);
		Assert.Single(All<GamenetOverlayPvPView>());
		Assert.Empty(All<GamenetOverlayGameView>());
	}
}
