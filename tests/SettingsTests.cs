using UnityEngine;
using Xunit;

/// <summary>The shipped settings, lookups with fallbacks, prefs with defaults, tracking items.</summary>
public class SettingsTests : TestWorld
{
	[Fact]
	public void TheShippedSettingsFileIsRead()
	{
		GameSettingsDefinition d = GameSettings.instance.definition;
		Assert.Equal("Car Combat", GameSettings.instance.buildSettings.gameName);
		Assert.True(d.tapJoyEnabled && d.rawplotEnabled && !d.chartboostEnabled && !d.playHavenEnabled);
		Assert.Equal((1, 1), (d.rawplotCampaignID, d.rawplotViewInteractionID));
		Assert.StartsWith("http://127.0.0.1:8765/", d.rawplotURL);
	}

	[Fact]
	public void LookupsAndPrefsFallBackToTheirDefaults()
	{
		Assert.Equal(50000, (int)new DefaultInt { name = "trackCost_2", defaultedValue = 1 });
		Assert.Equal(7, (int)new DefaultInt { name = "missing", defaultedValue = 7 });
		Assert.Equal("7", new DefaultInt { name = "", defaultedValue = 7 }.ToString());
		Assert.Equal(1f, (float)new DefaultFloat { name = "rawplotCampaignID", defaultedValue = 5 });
		Assert.Equal("2.5", new DefaultFloat { name = "missing", defaultedValue = 2.5f }.ToString());
		Assert.Equal("Car Combat", (string)new DefaultString { name = "gameName", defaultedValue = "x" });
		Assert.Equal("x", (string)new DefaultString { name = "missing", defaultedValue = "x" });
		var laps = new DefaultedPlayerPrefInt("laps", 3);
		Assert.Equal("3", (string)laps);
		laps += 5;
		laps -= 1;
		Assert.Equal(7, PlayerPrefs.GetInt("GameSettings_laps"));
		var bonus = new DefaultedPlayerPrefFloat("bonus", 1.5f);
		Assert.Equal(1.5f, (float)bonus);
		bonus.current = 2.25f;
		Assert.Equal("2.25", (string)bonus);
		var name = new DefaultedPlayerPrefString("name", "anon");
		Assert.Equal("anon", (string)name);
		PlayerPrefs.SetString("GameSettings_name", "bob");
		Assert.Equal("bob", (string)name);
	}

	[Fact]
	public void TrackingItemsAreFoundByNameElseLeftAlone()
	{
		RawplotItem item = new RawplotItem();
		Assert.True(GameSettings.instance.definition.GetRawplotItem(ref item, "ShopImpression"));
		Assert.Equal((1, 8, "ShopImpression"), (item.campaignID, item.interactionID, ((RawplotItemDefinition)item).name));
		RawplotItem kept = item;
		Assert.False(GameSettings.instance.definition.GetRawplotItem(ref item, "Nothing"));
		Assert.False(new GameSettingsDefinition("{}").GetRawplotItem(ref item, "ShopImpression"));
		Assert.Same(kept, item);
	}
}
