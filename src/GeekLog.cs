using UnityEngine;

/// <summary>
/// Logs through Debug, each line led by the name of the type that logs it. A message with args is a
/// format string; without args it is printed as it is, braces and all.
/// </summary>
public static class GeekLog {

	public static void Log<T>(object message, params object[] args) {
		Debug.Log(Line<T>(message, args));
	}

	public static void LogWarning<T>(object message, params object[] args) {
		Debug.LogWarning(Line<T>(message, args));
	}

	private static string Line<T>(object message, object[] args) {
		return typeof(T).Name + ": " + (args.Length == 0 ? "" + message : string.Format("" + message, args));
	}
}
