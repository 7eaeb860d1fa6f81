// Stand-in for the online service's requests and their results (namespace GamenetAPI), named as the game
// spells them. Each request is answered by GamenetServer (the in-memory stand-in of the service).
using System.Collections.Generic;

namespace GamenetAPI {
	public abstract class Request<TResult> {
		internal abstract TResult AnswerOn(GamenetServer server, GamenetClientAPI client);
	}

	public class RegisterRequest : Request<RegisterRequestResult> {
		public string username, password, email;
		public RegisterRequest(string username, string password, string email) { this.username = username; this.password = password; this.email = email; }
		internal override RegisterRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class RegisterRequestResult { public User user; }

	public class LoginRequest : Request<LoginRequestResult> {
		public string username, password;
		public LoginRequest(string username, string password) { this.username = username; this.password = password; }
		internal override LoginRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class LoginRequestResult { public User user; }

	public class ForgottenPasswordRequest : Request<ForgottenPasswordRequestResult> {
		public string email;
		public ForgottenPasswordRequest(string email) { this.email = email; }
		internal override ForgottenPasswordRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class ForgottenPasswordRequestResult { }

	/// <summary>Links the local user to a Facebook id; with nobody signed in it signs in the user so linked (made if new).</summary>
	public class FacebookSyncRequest : Request<FacebookSyncRequestResult> {
		public string facebookID, token, email, name;
		public FacebookSyncRequest(string facebookID, string token, string email, string name) { this.facebookID = facebookID; this.token = token; this.email = email; this.name = name; }
		internal override FacebookSyncRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class FacebookSyncRequestResult { public User user; }

	public class ScoreSubmitRequest : Request<ScoreSubmitRequestResult> {
		public int score;
		public ScoreSubmitRequest(int score) { this.score = score; }
		internal override ScoreSubmitRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class ScoreSubmitRequestResult { public Score score; }

	/// <summary>One page (from 0) of the best score of each user, highest first.</summary>
	public class LeaderboardRequest : Request<LeaderboardRequestResult> {
		public int page, pageSize;
		public LeaderboardRequest(int page, int pageSize) { this.page = page; this.pageSize = pageSize; }
		internal override LeaderboardRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class LeaderboardRequestResult { public List<Score> scores = new List<Score>(); public int page; public int total; }

	public class FacebookLeaderboardRequest : Request<FacebookLeaderboardRequestResult> {
		public List<string> facebookIDs;
		public FacebookLeaderboardRequest(List<string> facebookIDs) { this.facebookIDs = facebookIDs; }
		internal override FacebookLeaderboardRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class FacebookLeaderboardRequestResult { public List<Score> scores = new List<Score>(); }

	public class SaveGhostRequest : Request<SaveGhostRequestResult> {
		public string data;
		public int rating;
		public SaveGhostRequest(string data, int rating) { this.data = data; this.rating = rating; }
		internal override SaveGhostRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class SaveGhostRequestResult { public Ghost ghost; }

	public class GhostDataRequest : Request<GhostDataRequestResult> {
		public int[] ids;
		public GhostDataRequest(int[] ids) { this.ids = ids; }
		internal override GhostDataRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class GhostDataRequestResult { public List<GhostData> ghosts = new List<GhostData>(); }

	/// <summary>Other users' world ghosts whose rating is nearest the given one, nearest first.</summary>
	public class WorldGhostRequest : Request<WorldGhostRequestResult> {
		public int rating, count;
		public WorldGhostRequest(int rating, int count) { this.rating = rating; this.count = count; }
		internal override WorldGhostRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class WorldGhostRequestResult { public List<Ghost> ghosts = new List<Ghost>(); }

	/// <summary>The best world ghost of each user linked to one of the Facebook ids, best first.</summary>
	public class FacebookGhostRequest : Request<FacebookGhostRequestResult> {
		public List<string> facebookIDs;
		public FacebookGhostRequest(List<string> facebookIDs) { this.facebookIDs = facebookIDs; }
		internal override FacebookGhostRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class FacebookGhostRequestResult { public List<Ghost> ghosts = new List<Ghost>(); }

	/// <summary>Saves the local user's run in the game with the opponent, starting the game if there is none.</summary>
	public class SavePvPRequest : Request<SavePvPRequestResult> {
		public string data;
		public int rating, opponentID;
		public SavePvPRequest(string data, int rating, int opponentID) { this.data = data; this.rating = rating; this.opponentID = opponentID; }
		internal override SavePvPRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class SavePvPRequestResult { public PvP pvp; }

	public class PvPListRequest : Request<PvPListRequestResult> {
		internal override PvPListRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class PvPListRequestResult { public List<PvP> games = new List<PvP>(); }

	public class SendNotificationRequest : Request<SendNotificationRequestResult> {
		public int type, userID;
		public string message;
		public SendNotificationRequest(int type, int userID, string message) { this.type = type; this.userID = userID; this.message = message; }
		internal override SendNotificationRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class SendNotificationRequestResult { }

	public class AddProgressRequest : Request<AddProgressRequesttResult> {
		public int amount;
		public AddProgressRequest(int amount) { this.amount = amount; }
		internal override AddProgressRequesttResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	/// <summary>progress: the local user's total after the addition.</summary>
	public class AddProgressRequesttResult { public int progress; }

	public class GameRequest : Request<GameRequestResult> {
		internal override GameRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class GameRequestResult { public List<Game> games = new List<Game>(); }

	/// <summary>The next of the server's adverts, in turn.</summary>
	public class AdvertRequest : Request<AdvertRequestResult> {
		internal override AdvertRequestResult AnswerOn(GamenetServer s, GamenetClientAPI c) { return s.Answer(this, c); }
	}
	public class AdvertRequestResult { public Advert advert; }
}
