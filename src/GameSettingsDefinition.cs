/// <summary>
/// The game's settings: all of the settings file as data, for lookups by name, and the values the
/// game reads directly. A key missing from the file keeps the default here.
/// </summary>
public class GameSettingsDefinition {
	public JSONWrapper data;

	public bool tapJoyEnabled = false;
	public bool chartboostEnabled = false;
	public bool playHavenEnabled = false;
	public bool rawplotEnabled = false;
	public int rawplotCampaignID = -1;
	public int rawplotViewInteractionID = -1;
	public string rawplotURL = string.Empty;
	public string moreGamesURL = string.Empty;
	public string billingKey = string.Empty;

	public GameSettingsDefinition(string json) {
		data = new JSONWrapper(json);
		data.Get("tapJoyEnabled", ref tapJoyEnabled);
		data.Get("chartboostEnabled", ref chartboostEnabled);
		data.Get("playHavenEnabled", ref playHavenEnabled);
		data.Get("rawplotEnabled", ref rawplotEnabled);
		data.Get("rawplotCampaignID", ref rawplotCampaignID);
		data.Get("rawplotViewInteractionID", ref rawplotViewInteractionID);
		data.Get("rawplotURL", ref rawplotURL);
		data.Get("moreGamesURL", ref moreGamesURL);
		data.Get("billingKey", ref billingKey);
	}
}
