using UnityEngine;
using Xunit;

/// <summary>Coin packs, upgrades, the coin balance.</summary>
public class ShopTests : Flow
{
	void OpenShop(string button)
	{
		OpenCarSelect();
		Tap(button);
		Wait(3);
		Assert.True(IsOpen<ShopWindow>());
	}

	[Fact]
	public void ABoughtPackCreditsItsCoins()
	{
		OpenShop("ShopButton");
		Assert.Equal("100,000", Text("Amount_100000"));
		Assert.Equal("Buy now", Text("Cost_100000"));
		IABAndroid.SetNextPurchaseSucceeds();
		Tap("Buy_100000");
		Wait(1.5f);
		Assert.Equal(100000, Balance);
		Assert.Equal("100,000", Text("Coins"));
	}

	[Fact]
	public void UnpaidPurchasesCreditNothingArrowsSwitchViewsAndBackGoesToItsTarget()
	{
		OpenShop("ShopButton");
		Tap("Buy_500000");
		Wait(0.5f);
		Assert.Equal(0, Balance);
		Assert.Equal("Buy now", Text("Cost_500000"));
		IABAndroid.SetNextPurchaseSucceeds();
		Tap("Buy_500000");
		Wait(0.5f);
		Assert.Equal(500000, Balance);
		ShopWindow shop = Find<ShopWindow>();
		Tap("RightArrow");
		Wait(2);
		Assert.Equal(ShopWindow.View.UPGRADES, ShopWindow.currentView);
		Assert.True(Mathf.Abs(shop.upgradesView.localPosition.x) < 0.1f && shop.shopView.localPosition.x > 39);
		Tap("LeftArrow");
		Assert.Equal(ShopWindow.View.SHOP, ShopWindow.currentView);
		ShopWindow.backTarget = ShopWindow.BackTarget.Menu;
		Tap("BackButton");
		Wait(1.5f);
		Assert.True(IsOpen<MenuWindow>() && !IsOpen<ShopWindow>());
		Assert.Equal(ShopWindow.BackTarget.CarSelect, ShopWindow.backTarget);
	}

	[Fact]
	public void AnUpgradeTakesItsCoinsAndOpensTheNextTier()
	{
		OpenShop("UpgradesButton");
		SetBalance(30000);
		Wait(Frame);
		Assert.Equal("10,000 Coins", Text("Cost_HEALTH_1"));
		Assert.Equal("Locked", Text("Cost_HEALTH_2"));
		Tap("Upgrade_HEALTH_1");
		Assert.Equal(20000, Balance);
		Assert.Equal(1.25f, (float)Player.healthMutli);
		Assert.Equal("Bought!", Text("Cost_HEALTH_1"));
		Assert.Equal("25,000 Coins", Text("Cost_HEALTH_2"));
		Assert.Equal("+50", Text("Value_HEALTH_2"));
	}

	[Fact]
	public void UpgradeRefusalsLockedTiersAndTheShortfallNotice()
	{
		OpenShop("UpgradesButton");
		SetBalance(5000);
		Tap("Upgrade_DAMAGE_2");
		Assert.Null(Live("Notification"));
		Tap("Upgrade_DAMAGE_1");
		Assert.Equal("Need 10,000 Coins^Visit the shop?", Text("PromptBody"));
		Assert.Equal(5000, Balance);
		Assert.Equal(1f, (float)Player.damageMulti);
		Tap("YesButton");
		Assert.Equal(ShopWindow.View.SHOP, ShopWindow.currentView);
	}

	[Fact]
	public void TheBalanceComesFromPrefsAndRemoteCoinsAddToIt()
	{
		PlayerPrefs.SetInt(Strings.PLAYER_PREF_COINS, 1234);
		Boot();
		Wait(1);
		Assert.Equal("1,234", Text("Coins"));
		RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "coins", payload = "500" });
		Wait(1.5f);
		Assert.Equal("1,734", Text("Coins"));
		Assert.Equal(1734, PlayerPrefs.GetInt(Strings.PLAYER_PREF_COINS));
	}

	[Fact]
	public void RemoteActionsIgnoreBadPayloadsAndChartboostShowsMoreApps()
	{
		Boot();
		ChartBoostAndroid.shown.Clear();
		RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "coins", payload = "lots" });
		RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "chartboost", payload = "" });
		Assert.Equal(0, Balance);
		Assert.Single(ChartBoostAndroid.shown);
	}
}
