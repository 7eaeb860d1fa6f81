/*
 * Runs the tracking coroutines and sends a view event with the campaign and view interaction IDs
 * from the game settings when Init creates it and on each new session SessionHandler reports.
 */
using UnityEngine;

public class RawplotIO : StaticScript {

    void OnEnable() {
        SessionHandler.Init();
        SessionHandler.onNewSession += OnFocus;
    }

    void OnDisable() {
        SessionHandler.onNewSession -= OnFocus;
    }

    public void OnFocus() {
        GeekLog.Log<RawplotIO>("RawplotIO - TrackView");
        Rawplot.Track(new RawplotItem() { campaignID = GameSettings.instance.definition.rawplotCampaignID, interactionID = GameSettings.instance.definition.rawplotViewInteractionID });
    }
}
