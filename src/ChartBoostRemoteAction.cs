/*
 * Listens for remote actions while enabled and logs each one. For an action whose type is
 * "chartboost", it opens the ChartBoost more-apps screen.
 */
using UnityEngine;

public class ChartBoostRemoteAction : StaticScript
{
	void OnEnable () {
		RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
	}

	void HandleRemoteActionManageronRemoteAction (RemoteAction action)
	{
		GeekLog.LogWarning<ChartBoostRemoteAction>("Action {0}", action.type);
		if (action.type == "chartboost")
		{
			GeekLog.LogWarning<ChartBoostRemoteAction>("Show chartboost");
			ChartBoostAndroid.showMoreApps();
		}
	}
	
	void OnDisable()
	{
		RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
	}
}
