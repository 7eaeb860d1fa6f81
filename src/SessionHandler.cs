using UnityEngine;
using System;

/// <summary>
/// Names the device (clientId, kept in PlayerPrefs) and the session. A new session starts with
/// Init and each time the game comes back to the foreground, which raises onNewSession.
/// </summary>
public class SessionHandler : StaticScript {
	public static event Action onNewSession;

	public static string sessionId { get; private set; }

	public static string clientId {
		get {
			string id = PlayerPrefs.GetString("SessionHandler_clientId", string.Empty);
			if (id.Length == 0) {
				id = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString("SessionHandler_clientId", id);
			}
			return id;
		}
	}

	private static SessionHandler instance = null;

	public static void Init() {
		if (!instance) {
			instance = new GameObject("SessionHandler").AddComponent<SessionHandler>();
			sessionId = Guid.NewGuid().ToString("N");
		}
	}

	void OnApplicationPause(bool paused) {
		if (paused) return;
		sessionId = Guid.NewGuid().ToString("N");
		GeekLog.Log<SessionHandler>("New session {0}", sessionId);
		if (onNewSession != null) onNewSession();
	}
}
