// Stand-in for the online service's server (namespace GamenetAPI): keeps users, scores, ghosts, PvP games,
// notifications and progress in memory and answers every request from what it stored. The games and adverts
// it lists are added by the host or a test (server.games, server.adverts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GamenetAPI {
	public class GamenetServer {
		public class Account {
			public User user;
			public string password;  // null for a user made by a Facebook sync: no password login
			public string email;
			public int best;
			public int bestOrder;    // 0 until a score is submitted; then the order of the best one (earlier ranks first on a tie)
			public int progress;
		}

		public class StoredGhost {
			public Ghost ghost;
			public string data;
			public bool world;       // false for a run saved in a PvP game
		}

		/// <summary>A game between a.user and b.user; a side whose ghost id is -1 has posted no run yet.</summary>
		public class StoredPvP {
			public int id;
			public Ghost a, b;
		}

		public class SentNotification {
			public User from, to;
			public int type;
			public string message;
		}

		public ApiVersion apiVersion = new ApiVersion(1, 0);
		public readonly List<Account> accounts = new List<Account>();
		public readonly List<StoredGhost> ghosts = new List<StoredGhost>();
		public readonly List<StoredPvP> pvps = new List<StoredPvP>();
		public readonly List<SentNotification> notifications = new List<SentNotification>();
		/// <summary>The addresses a forgotten-password mail went to.</summary>
		public readonly List<string> passwordMails = new List<string>();
		public readonly List<Game> games = new List<Game>();
		public readonly List<Advert> adverts = new List<Advert>();
		private int scoreOrder, nextAdvert;

		private static GamenetException Fail(string description) {
			return new GamenetException(description);
		}

		private Account Add(string username, string password, string email) {
			Account a = new Account { user = new User { id = accounts.Count + 1, username = username }, password = password, email = email };
			accounts.Add(a);
			return a;
		}

		private Account Named(string username) {
			return accounts.Find(a => string.Equals(a.user.username, username, StringComparison.OrdinalIgnoreCase));
		}

		private Account WithEmail(string email) {
			return string.IsNullOrEmpty(email) ? null : accounts.Find(a => string.Equals(a.email, email, StringComparison.OrdinalIgnoreCase));
		}

		private Account Me(GamenetClientAPI client) {
			Account a = accounts.Find(x => x.user == client.userManager.localUser);
			if (a == null) throw Fail("Not logged in");
			return a;
		}

		private static bool Linked(User user, List<string> facebookIDs) {
			return !string.IsNullOrEmpty(user.facebookID) && facebookIDs != null && facebookIDs.Contains(user.facebookID);
		}

		private List<Score> Ranked(Func<Account, bool> which) {
			List<Account> list = accounts.Where(a => a.bestOrder > 0 && which(a)).OrderByDescending(a => a.best).ThenBy(a => a.bestOrder).ToList();
			return list.Select((a, i) => new Score { user = a.user, username = a.user.username, score = a.best, rank = i + 1 }).ToList();
		}

		private Ghost Store(User user, string data, int rating, bool world) {
			Ghost g = new Ghost { id = ghosts.Count + 1, user = user, rating = rating };
			ghosts.Add(new StoredGhost { ghost = g, data = data, world = world });
			return g;
		}

		private static PvP View(StoredPvP game, User me) {
			bool first = game.a.user == me;
			return new PvP { id = game.id, myGhost = first ? game.a : game.b, theirGhost = first ? game.b : game.a };
		}

		internal RegisterRequestResult Answer(RegisterRequest r, GamenetClientAPI c) {
			if (string.IsNullOrWhiteSpace(r.username)) throw Fail("Enter a username");
			if (string.IsNullOrEmpty(r.password)) throw Fail("Enter a password");
			if (Named(r.username.Trim()) != null) throw Fail("Username already taken");
			if (WithEmail(r.email) != null) throw Fail("Email already registered");
			Account a = Add(r.username.Trim(), r.password, r.email);
			c.SignIn(a.user);
			return new RegisterRequestResult { user = a.user };
		}

		internal LoginRequestResult Answer(LoginRequest r, GamenetClientAPI c) {
			Account a = Named(r.username);
			if (a == null || a.password == null || a.password != r.password) throw Fail("Wrong username or password");
			c.SignIn(a.user);
			return new LoginRequestResult { user = a.user };
		}

		internal ForgottenPasswordRequestResult Answer(ForgottenPasswordRequest r, GamenetClientAPI c) {
			Account a = WithEmail(r.email);
			if (a == null) throw Fail("No account with that email");
			passwordMails.Add(a.email);
			return new ForgottenPasswordRequestResult();
		}

		internal FacebookSyncRequestResult Answer(FacebookSyncRequest r, GamenetClientAPI c) {
			if (string.IsNullOrEmpty(r.facebookID)) throw Fail("No Facebook id");
			Account linked = accounts.Find(a => a.user.facebookID == r.facebookID);
			Account me = accounts.Find(x => x.user == c.userManager.localUser);
			if (me == null) me = linked ?? Add(r.name, null, r.email);
			else if (linked != null && linked != me) throw Fail("That Facebook account is linked to another user");
			me.user.facebookID = r.facebookID;
			c.SignIn(me.user);
			return new FacebookSyncRequestResult { user = me.user };
		}

		internal ScoreSubmitRequestResult Answer(ScoreSubmitRequest r, GamenetClientAPI c) {
			Account me = Me(c);
			if (me.bestOrder == 0 || r.score > me.best) {
				me.best = r.score;
				me.bestOrder = ++scoreOrder;
			}
			return new ScoreSubmitRequestResult { score = Ranked(a => true).Find(s => s.user == me.user) };
		}

		internal LeaderboardRequestResult Answer(LeaderboardRequest r, GamenetClientAPI c) {
			List<Score> all = Ranked(a => true);
			int page = Math.Max(0, r.page);
			return new LeaderboardRequestResult { scores = all.Skip(page * r.pageSize).Take(r.pageSize).ToList(), page = page, total = all.Count };
		}

		internal FacebookLeaderboardRequestResult Answer(FacebookLeaderboardRequest r, GamenetClientAPI c) {
			return new FacebookLeaderboardRequestResult { scores = Ranked(a => Linked(a.user, r.facebookIDs)) };
		}

		internal SaveGhostRequestResult Answer(SaveGhostRequest r, GamenetClientAPI c) {
			return new SaveGhostRequestResult { ghost = Store(Me(c).user, r.data, r.rating, true) };
		}

		internal GhostDataRequestResult Answer(GhostDataRequest r, GamenetClientAPI c) {
			GhostDataRequestResult result = new GhostDataRequestResult();
			foreach (int id in r.ids) {
				StoredGhost s = ghosts.Find(x => x.ghost.id == id);
				if (s == null) throw Fail("Ghost " + id + " not found");
				result.ghosts.Add(new GhostData { ghost = s.ghost, data = s.data });
			}
			return result;
		}

		internal WorldGhostRequestResult Answer(WorldGhostRequest r, GamenetClientAPI c) {
			User me = c.userManager.localUser;
			return new WorldGhostRequestResult {
				ghosts = ghosts.Where(s => s.world && s.ghost.user != me).Select(s => s.ghost)
					.OrderBy(g => Math.Abs((long)g.rating - r.rating)).ThenBy(g => g.id).Take(r.count).ToList()
			};
		}

		internal FacebookGhostRequestResult Answer(FacebookGhostRequest r, GamenetClientAPI c) {
			return new FacebookGhostRequestResult {
				ghosts = ghosts.Where(s => s.world && Linked(s.ghost.user, r.facebookIDs)).GroupBy(s => s.ghost.user)
					.Select(g => g.OrderByDescending(s => s.ghost.rating).First().ghost).OrderByDescending(g => g.rating).ToList()
			};
		}

		internal SavePvPRequestResult Answer(SavePvPRequest r, GamenetClientAPI c) {
			User me = Me(c).user;
			Account them = accounts.Find(a => a.user.id == r.opponentID);
			if (them == null || them.user == me) throw Fail("No such opponent");
			StoredPvP game = pvps.Find(p => (p.a.user == me && p.b.user == them.user) || (p.a.user == them.user && p.b.user == me));
			if (game == null) pvps.Add(game = new StoredPvP { id = pvps.Count + 1, a = new Ghost { user = me }, b = new Ghost { user = them.user } });
			Ghost g = Store(me, r.data, r.rating, false);
			if (game.a.user == me) game.a = g; else game.b = g;
			return new SavePvPRequestResult { pvp = View(game, me) };
		}

		internal PvPListRequestResult Answer(PvPListRequest r, GamenetClientAPI c) {
			User me = Me(c).user;
			List<PvP> games = pvps.Where(p => p.a.user == me || p.b.user == me).Select(p => View(p, me)).ToList();
			// Every other user the caller has no game with yet is offered as a new game, not stored until a run is saved.
			games.AddRange(accounts.Where(a => a.user != me && !games.Any(g => g.theirGhost.user == a.user)).Select(a => new PvP { myGhost = new Ghost { user = me }, theirGhost = new Ghost { user = a.user } }));
			return new PvPListRequestResult { games = games };
		}

		internal SendNotificationRequestResult Answer(SendNotificationRequest r, GamenetClientAPI c) {
			User me = Me(c).user;
			Account to = accounts.Find(a => a.user.id == r.userID);
			if (to == null) throw Fail("No such user");
			notifications.Add(new SentNotification { from = me, to = to.user, type = r.type, message = r.message });
			return new SendNotificationRequestResult();
		}

		internal AddProgressRequesttResult Answer(AddProgressRequest r, GamenetClientAPI c) {
			Account me = Me(c);
			me.progress += r.amount;
			return new AddProgressRequesttResult { progress = me.progress };
		}

		internal GameRequestResult Answer(GameRequest r, GamenetClientAPI c) {
			return new GameRequestResult { games = new List<Game>(games) };
		}

		internal AdvertRequestResult Answer(AdvertRequest r, GamenetClientAPI c) {
			if (adverts.Count == 0) throw Fail("No adverts");
			return new AdvertRequestResult { advert = adverts[nextAdvert++ % adverts.Count] };
		}
	}
}
