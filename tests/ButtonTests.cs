/*
 * Checks the purchase ids and the coins each pack gives, then a set of small menu behaviours: a
 * badge count, the tint while a button is pressed, the help screen opening on release, the
 * free-coins shop item and its polling, and the muzzle flash's steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Product ids and the coins of each pack.</summary>
public class PurchaseIdTests : TestWorld
{
	[Fact]
	public void ProductIdsAndTheirCoins()
	{
		// The first id is empty and pays 0; the "200000Coins" pack is expected to pay 300000.
		Assert.Equal(new[] { "", "100000Coins", "200000Coins", "500000Coins", "1000000Coins" }, IAPManager.GetIAPList());
		Assert.Equal(new[] { 0, 100000, 300000, 500000, 1000000 }, IAPManager.GetIAPList().Select(id => StaticManager.CoinsForPurchase(id)));
		// With a suffix set, ids carry it and only suffixed ids pay. The finally puts back the
		// empty suffix so the shared settings do not carry into other tests.
		GameSettings.instance.buildSettings.ipaSuffix = ".hd";
		try
		{
			Assert.Equal("500000Coins.hd", IAPManager.GetIAP(IAPManager.IAP.FIVE_HUNDRED_THOUSAND_COINS));
			Assert.Equal(500000, StaticManager.CoinsForPurchase("500000Coins.hd"));
			Assert.Equal(0, StaticManager.CoinsForPurchase("500000Coins"));
		}
		finally { GameSettings.instance.buildSettings.ipaSuffix = ""; }
	}
}

/// <summary>The small buttons and effects.</summary>
public class SmallButtonTests : Online
{
	[Fact]
	public void BadgeGameCenterPressFlashAndHelp()
	{
		Boot();
		Assert.Equal("1", Text("PlayHavenCount"));
		Assert.True(Live("PlayHavenBadge").active);
		Assert.Null(Live("GameCenter"));
		tk2dSprite sprite = Find<SpriteColorPress>().sprite;
		Vector2 play = Program.ScreenPoint("PlayButton").Value;
		// While the play button is held, the sprite's green drops to between 0.2 and 0.35 after a
		// quarter second. Dragging off and then releasing brings it back to white.
		EngineHost.TouchDown(play);
		Wait(0.25f);
		Assert.InRange(sprite.color.g, 0.2f, 0.35f);
		EngineHost.TouchMove(play + new Vector2(0, 100));
		Wait(Frame);
		EngineHost.TouchUp();
		Wait(1);
		Assert.Equal(Color.white, sprite.color);
		Tap("OptionsButton");
		Wait(1);
		// The help screen is created on release, not on press.
		EngineHost.TouchDown(Program.ScreenPoint("HelpButton").Value);
		Wait(Frame);
		Assert.Null(Live("HowToPlay(Clone)"));
		EngineHost.TouchUp();
		Wait(Frame);
		Assert.NotNull(Live("HowToPlay(Clone)"));
	}

	[Fact]
	public void PlayHavenBadgeHidesWhenPlayHavenIsOn()
	{
		Setting("playHavenEnabled", true);
		Boot();
		// The search includes inactive children, so Single finds the badge even while it is
		// hidden.
		Assert.False(Find<MenuWindow>().GetComponentsInChildren<PlayHavenIcon>(true).Single().gameObject.active);
	}

	[Fact]
	public void FreeCoinsOffersAndPolls()
	{
		// With offers off, the shop has no free-coins item. With offers on, six seconds in the
		// shop give two point polls, counted from the Clear, and tapping free coins shows offers.
		Setting("tapJoyEnabled", false);
		OpenCarSelect();
		Tap("ShopButton");
		Wait(3);
		Assert.Null(Live("FreeCoins"));
		Setting("tapJoyEnabled", true);
		Tap("BackButton");
		Wait(2);
		TapjoyPlugin.calls.Clear();
		Tap("ShopButton");
		Wait(6);
		Assert.Equal(new[] { "GetTapPoints", "GetTapPoints" }, TapjoyPlugin.calls);
		Tap("FreeCoinsButton");
		Assert.Equal("ShowOffers", TapjoyPlugin.calls.Last());
	}

	[Fact]
	public void MuzzleFlashStepsBackThroughTheBarrels()
	{
		Boot();
		MuzzleFlashAnimate flash = ((GameObject)Object.Instantiate(CarManager.GetInstance().allCars[0].prefab)).GetComponentInChildren<MuzzleFlashAnimate>();
		float[] xs = new float[4];
		Wait(Frame);
		for (int i = 0; i < 4; i++)
		{
			Wait(Frame * 2);
			xs[i] = flash.transform.localPosition.x;
			Assert.InRange(flash.transform.localScale.x, 0.5f, 1.5f);
		}
		// Sampled every two frames, the x offset steps 0.1, 0, -0.1 and wraps to 0.1, while the
		// scale stays within 0.5..1.5.
		Assert.Equal(new[] { 0.1f, 0, -0.1f, 0.1f }, xs);
	}
}
