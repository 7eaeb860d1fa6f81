/*
 * Walks the menus through Flow's helpers: boot and the menu tween, the loading window, the
 * more-games and challenge buttons, car browsing, buying cars and tracks with coins, and the
 * options toggles. Prices are read back from the prompt texts, and SetBalance sets the coins
 * before each purchase.
 */
using System;
using System.IO;
using GamenetAPI;
using UnityEngine;
using Xunit;

/// <summary>Boot, menu, car select, unlocking, tracks, options.</summary>
public class MenuTests : Flow
{
	[Fact]
	public void BootStartsTheManagersAndTweensTheMenuIn()
	{
		// Steps until the menu exists, then one more frame: the title is still scaled down and the
		// challenge button below -10, so the tween-in has only begun.
		EngineHost.LoadScene(Scenes.First);
		while (Find<MenuWindow>() == null) EngineHost.Step(Frame);
		EngineHost.Step(Frame);
		MenuWindow menu = Find<MenuWindow>();
		Assert.True(menu.title.transform.localScale.x < 1);
		float challengeY = menu.challengeButton.transform.localPosition.y;
		Wait(3);
		Assert.True(IsOpen<MenuWindow>() && !IsOpen<InitWindow>());
		Assert.Equal(Vector3.one, menu.title.transform.localScale);
		Assert.True(challengeY < -10 && Mathf.Abs(menu.challengeButton.transform.localPosition.y + 2.4f) < 0.01f);
		Assert.IsType<DeathRiderGamenetExtension>(GamenetOverlay.instance.extension);
		Assert.NotNull(Find<StaticManager>().GetComponent<CoinRemoteActionHandler>());
		Assert.NotNull(Find<StaticManager>().GetComponent<ChartBoostRemoteAction>());
		Assert.NotNull(Find<PurchaseManager>());
		Assert.NotNull(Find<RawplotIO>());
		Assert.NotNull(Find<MaterialManager>().highSettings[0].texture);
	}

	[Fact]
	public void MenuPlayGoesThroughLoadingToCarSelect()
	{
		Boot();
		Tap("PlayButton");
		bool loading = false;
		// Watches up to 30 frames for the loading window before car select opens.
		for (int i = 0; i < 30 && !IsOpen<CarSelectWindow>(); i++, EngineHost.Step(Frame)) loading |= IsOpen<LoadingWindow>();
		Assert.True(loading);
		Wait(1);
		Assert.True(IsOpen<CarSelectWindow>() && !IsOpen<LoadingWindow>() && !IsOpen<MenuWindow>());
	}

	[Fact]
	public void MenuMoreGamesPicksChartboostWebViewOrUrlAndChallengeOpensTheOverlay()
	{
		// The finally block restores these settings and Console.Out for later tests.
		GameSettingsDefinition settings = GameSettings.instance.definition;
		string url = settings.moreGamesURL;
		Boot();
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		try
		{
			EtceteraAndroid.shown.Clear();
			ChartBoostAndroid.shown.Clear();
			Tap("MoreGamesButton");
			// With Chartboost off the URL opens in a web view titled Car Combat; with it on,
			// Chartboost shows instead; a market URL is printed rather than opened in the web
			// view.
			Assert.Equal(new[] { "Car Combat " + url }, EtceteraAndroid.shown);
			settings.chartboostEnabled = true;
			Tap("MoreGamesButton");
			Assert.Single(ChartBoostAndroid.shown);
			settings.chartboostEnabled = false;
			settings.moreGamesURL = "market://details?id=x";
			Console.SetOut(printed);
			Tap("MoreGamesButton");
			Assert.Contains("market://details?id=x", printed.ToString());
			Assert.Single(EtceteraAndroid.shown);
		}
		finally
		{
			Console.SetOut(console);
			settings.chartboostEnabled = false;
			settings.moreGamesURL = url;
		}
		Tap("ChallengeButton");
		Wait(0.5f);
		Assert.True(GamenetOverlay.IsOpen());
	}

	[Fact]
	public void ArrowsWrapThroughCarsAndTheTagShowsTheCar()
	{
		OpenCarSelect();
		Assert.Equal("Monster Truck", Text("CarTitle"));
		Assert.Equal("Ready!", Text("Price_MONSTER_TRUCK"));
		Assert.Equal("0/20,000", Text("Price_RACER"));
		// Right from the first car lands on the car at targets[3]; two Lefts from there reach
		// Racer, one Left from the first, so the arrows wrap.
		Tap("RightArrow");
		Wait(2);
		CarSelectWindow window = Find<CarSelectWindow>();
		Assert.Equal("Ice Cream", Text("CarTitle"));
		Assert.Equal("Heavy and sweet", Text("CarBody"));
		Assert.Equal("60,000", Text("CarCost"));
		Assert.Equal("6/12", Text("CarAmmo"));
		Assert.Equal("+Armor", Text("CarBonus"));
		Assert.True(window.tag.lockedObject.active && window.tag.clown.renderer.enabled && !window.tag.gunWoman.renderer.enabled);
		Assert.True(Vector3.Distance(window.carCamera.transform.position, window.targets[3].position) < 0.1f);
		Tap("LeftArrow");
		Tap("LeftArrow");
		Assert.Equal("Racer", Text("CarTitle"));
		// Racer shows three of five armor arrows.
		Assert.Equal(new[] { true, true, true, false, false }, Array.ConvertAll(window.tag.armorArrows, a => a.active));
	}

	[Fact]
	public void PlayOnALockedCarAsksThenTakesTheCoinsAndUnlocks()
	{
		OpenCarSelect();
		// Worked: Racer costs 20000, so 25000 leaves 5000 after Yes.
		SetBalance(25000);
		Tap("LeftArrow");
		Tap("PlayButton");
		Assert.Equal("Are you sure?^20000 Coins", Text("PromptBody"));
		Tap("YesButton");
		Assert.Equal(5000, Balance);
		Assert.True(CarManager.GetInstance().GetCarByType(CarDetails.CarType.RACER).IsUnlocked());
		Assert.False(Find<CarSelectWindow>().tag.lockedObject.active);
	}

	[Fact]
	public void UnlockRefusalsTakeNothingAndOkGoesToTheShop()
	{
		OpenCarSelect();
		SetBalance(25000);
		Tap("LeftArrow");
		Tap("PlayButton");
		Tap("NoButton");
		Assert.Equal(25000, Balance);
		Assert.False(CarManager.GetInstance().GetCarByType(CarDetails.CarType.RACER).IsUnlocked());
		// One more Left reaches Mafia, which 25000 leaves 15000 short of; arrows tapped while the
		// prompt is up do not change the car.
		Tap("LeftArrow");
		Tap("PlayButton");
		Assert.Equal("Need 15000 more Coins^Visit the shop?", Text("PromptBody"));
		Tap("LeftArrow");
		Assert.Equal("Mafia", Find<CarSelectWindow>().tag.titleText.GetComponent<tk2dTextMesh>().text);
		// Yes goes to the shop without charging.
		Tap("YesButton");
		Assert.Equal(25000, Balance);
		Wait(1.5f);
		Assert.True(IsOpen<ShopWindow>() && !IsOpen<CarSelectWindow>());
	}

	[Fact]
	public void AnUnlockedTrackStartsTheRunWithTheChosenCar()
	{
		OpenCarSelect();
		int tracked = PlayerPrefs.GetInt("Rawplot_interactionCount", 0);
		Tap("PlayButton");
		Assert.True(Find<CarSelectWindow>().trackSelector.active);
		Tap("TrackSelectButton");
		Wait(1);
		Assert.True(IsOpen<GameWindow>() && !IsOpen<CarSelectWindow>());
		Assert.Equal(CarDetails.CarType.MONSTER_TRUCK, CarManager.GetInstance().currentCar.type);
		Assert.Equal(Scenes.Levels[0], GameWindow.instance.name);
		Assert.True(GameWindow.instance.playerCar.car.isPlayer);
		Assert.Equal("MONSTER_TRUCK(Clone)", GameWindow.instance.playerCar.name);
		// Play and track select each add one to the Rawplot interaction count.
		Assert.Equal(tracked + 2, PlayerPrefs.GetInt("Rawplot_interactionCount", 0));
	}

	[Fact]
	public void LockedTracksUnlockWithCoinsOrAskForMore()
	{
		OpenCarSelect();
		SetBalance(60000);
		Tap("PlayButton");
		// Two Lefts reach a track 40000 beyond the 60000 balance; after No its button still works,
		// and one Right reaches a 50000 track that leaves 10000.
		Tap("LeftArrow");
		Tap("LeftArrow");
		Tap("TrackSelectButton");
		Assert.Equal("Need 40000 more Coins^Visit the shop?", Text("PromptBody"));
		Tap("NoButton");
		Assert.True(Find<CarSelectWindow>().trackSelectButton.GetComponent<Collider>().enabled);
		Tap("RightArrow");
		Tap("TrackSelectButton");
		Assert.Equal("Are you sure?^50000 Coins", Text("PromptBody"));
		Tap("YesButton");
		Assert.Equal(10000, Balance);
		Assert.Equal(1, PlayerPrefs.GetInt("IsUnlocked_" + Scenes.Levels[1]));
		// The unlocked track then starts with no further charge.
		Tap("TrackSelectButton");
		Wait(1);
		Assert.Equal(Scenes.Levels[1], GameWindow.instance.name);
		Assert.Equal(10000, Balance);
	}

	[Fact]
	public void OptionsToggleSoundAndHowToPlayAndKeepThem()
	{
		Boot();
		Tap("OptionsButton");
		Wait(1);
		Assert.True(IsOpen<OptionsWindow>() && !IsOpen<MenuWindow>());
		Assert.True(Live("SoundOn") != null && Live("HowToPlayOn") != null);
		Tap("SoundButton");
		Tap("HowToPlayButton");
		// Sound off mutes the listener and how-to-play off sets the seen flag; both states persist
		// when the options reopen.
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Live("SoundOff") != null && Live("SoundOn") == null);
		Assert.Equal(1, PlayerPrefs.GetInt("HowToPlay_Seen"));
		Tap("BackButton");
		Wait(1);
		Assert.True(IsOpen<MenuWindow>() && !IsOpen<OptionsWindow>());
		Tap("OptionsButton");
		Wait(1);
		Assert.True(Live("SoundOff") != null && Live("HowToPlayOff") != null && Live("HowToPlayOn") == null);
		Tap("SoundButton");
		Assert.Equal(1, AudioListener.volume);
	}
}
