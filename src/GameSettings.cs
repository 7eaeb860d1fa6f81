using UnityEngine;
using System;

/// <summary>
/// The settings shipped with the game, read once from the "GameSettings" resource (a JSON file).
/// </summary>
public class GameSettings {
	public class BuildSettings {
		public string gameName = string.Empty;
		public string ipaSuffix = string.Empty;
	}

	/// <summary>
	/// Raised when the settings change after the first read; the shipped file is only read once.
	/// </summary>
	public static event Action gameSettingsUpdated;

	private static GameSettings _instance = null;
	public static GameSettings instance {
		get {
			if (_instance == null) {
				_instance = new GameSettings((Resources.Load("GameSettings") as TextAsset).text);
			}
			return _instance;
		}
	}

	public GameSettingsDefinition definition;
	public BuildSettings buildSettings = new BuildSettings();

	public GameSettings(string json) {
		definition = new GameSettingsDefinition(json);
		definition.data.Get("gameName", ref buildSettings.gameName);
		definition.data.Get("ipaSuffix", ref buildSettings.ipaSuffix);
	}
}
