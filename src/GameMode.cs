/*
 * Holds the session's challenge state: whichever of pvp or ghost is set picks the mode, and the
 * shared ghost recorder and player live here so windows can reach them statically.
 */
using GamenetAPI;
public class GameMode {
	public enum Mode {
		Normal,
		Solo = Normal,
		PvP,
		Ghost
	}
	public PvP pvp;
	public GhostData ghost;
	public TimedGhostRecorder<DeathRiderGhostEvent, DeathRiderGhostHeader> recorder = new TimedGhostRecorder<DeathRiderGhostEvent, DeathRiderGhostHeader>();
	public TimedGhostPlayer<DeathRiderGhostEvent, DeathRiderGhostHeader> playback = new TimedGhostPlayer<DeathRiderGhostEvent, DeathRiderGhostHeader>();
	public Mode mode {
		get {
			// pvp takes priority when both are set; with neither, the mode is Normal, also named
			// Solo.
			return pvp != null ? Mode.PvP : ghost != null ? Mode.Ghost : Mode.Normal;
		}
	}
	public int oppenentScore {
		get {
			// Zero in Normal mode and on a first PvP game, where no opponent run exists yet.
			return mode == Mode.Ghost ? ghost.ghost.rating : mode == Mode.PvP ? (pvp.isFirstGame ? 0 : pvp.theirGhost.rating) : 0;
		}
	}
	public string username {
		get {
			return ghost.ghost.user.GetPresentableName();
		}
	}

	public void Reset() {
		pvp = null;
		ghost = null;
		recorder = new TimedGhostRecorder<DeathRiderGhostEvent, DeathRiderGhostHeader>();
		playback = new TimedGhostPlayer<DeathRiderGhostEvent, DeathRiderGhostHeader>();
	}
}
