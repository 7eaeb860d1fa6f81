using UnityEngine;
using GamenetAPI;

/// <summary>
/// Remembers on this device, per list, which ghosts have been played, by ghost id.
/// </summary>
public class GhostHistory {
	public enum State {
		NotPlayed,
		HasPlayed
	}

	private readonly string listName;

	public GhostHistory(string listName) {
		this.listName = listName;
	}

	public void RecordPlay(Ghost ghost) {
		PlayerPrefs.SetInt(Key(ghost), 1);
	}

	public State GetPlayState(Ghost ghost) {
		return PlayerPrefs.GetInt(Key(ghost), 0) == 1 ? State.HasPlayed : State.NotPlayed;
	}

	string Key(Ghost ghost) {
		return "GhostHistory_" + listName + "_" + ghost.id;
	}
}
