// Stand-in for the online service's client data types (namespace GamenetAPI): users, scores, ghosts,
// player-versus-player games, adverts, games and the state of an answered request.
using System.Collections.Generic;

namespace GamenetAPI {
	public class User {
		/// <summary>0 for nobody (not logged in); the server numbers its users from 1.</summary>
		public int id;
		public string username = string.Empty;
		public string facebookID = string.Empty;

		public virtual string GetPresentableName() {
			return string.IsNullOrEmpty(username) ? "Guest" : username;
		}

		public override string ToString() {
			return "User " + id + " " + GetPresentableName();
		}
	}

	public class UserManager {
		/// <summary>The signed-in user, or a blank User (id 0) while nobody is signed in.</summary>
		public User localUser = new User();
	}

	/// <summary>A saved run: whose it is and its score (the rating). An id of -1 means no run yet.</summary>
	public class Ghost {
		public int id = -1;
		public User user;
		public int rating;

		public override string ToString() {
			return "Ghost " + id + " (" + user + ", " + rating + ")";
		}
	}

	/// <summary>A ghost with its recorded JSON.</summary>
	public class GhostData {
		public Ghost ghost;
		public string data;
	}

	/// <summary>A game between the local user and one opponent, seen from the local user's side.</summary>
	public class PvP {
		public int id = -1;
		public Ghost myGhost = new Ghost();
		public Ghost theirGhost = new Ghost();

		/// <summary>True while the opponent has posted no run in this game: the local user starts it.</summary>
		public bool isFirstGame {
			get { return theirGhost.id == -1; }
		}

		public override string ToString() {
			return "PvP " + id + " (mine " + myGhost + ", theirs " + theirGhost + ")";
		}
	}

	public class Score {
		public User user;
		public string username;
		public int rank;
		public int score;
	}

	public class Advert {
		public int id;
		public string title;
		public RemoteAction action;
	}

	public class GameSetting {
		public string title;
		public string value;
	}

	public class Game {
		public string name;
		public List<GameSetting> settings = new List<GameSetting>();
	}

	public class ApiVersion {
		public int major;
		public int minor;

		public ApiVersion(int major, int minor) {
			this.major = major;
			this.minor = minor;
		}
	}

	public class RequestError {
		public string description;
	}

	public class RequestState {
		public enum Result {
			SUCCESS,
			Failed
		}

		public Result result = Result.SUCCESS;
		/// <summary>Null on success.</summary>
		public RequestError error;
	}
}
