using System;

/// <summary>
/// Passes actions sent by the server (an advert's click, ...) to every listening handler; each
/// handler picks the action types it knows.
/// </summary>
public static class RemoteActionManager {
	public static event Action<RemoteAction> onRemoteAction;

	public static void HandleRemoteAction(RemoteAction action) {
		GeekLog.Log<RemoteAction>("HandleRemoteAction( {0} , {1} )", action.type, action.payload);
		if (onRemoteAction != null) onRemoteAction(action);
	}
}
