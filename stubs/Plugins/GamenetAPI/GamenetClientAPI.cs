// Stand-in for the online service's client (namespace GamenetAPI): every request is answered at once,
// before HandleRequest returns, by the in-memory stand-in server (GamenetServer).
using System;

namespace GamenetAPI {
	public class GamenetClientAPI {
		/// <summary>One state: the overlay reads it as IN, the game's extension as LOGIN.</summary>
		public enum LoginChangeState {
			IN,
			LOGIN = IN
		}

		/// <summary>Raised after a request signs a user in (register, log in, Facebook sync), after its callback.</summary>
		public static event Action<LoginChangeState, User> OnUserLoginStateChange;

		private static GamenetClientAPI _instance;
		public static GamenetClientAPI instance {
			get { return _instance ?? (_instance = new GamenetClientAPI()); }
		}

		/// <summary>A fresh server and client, with no login listeners (for a test).</summary>
		public static void Reset() {
			_instance = new GamenetClientAPI();
			OnUserLoginStateChange = null;
		}

		public GamenetServer server = new GamenetServer();
		public UserManager userManager = new UserManager();
		/// <summary>While false every request fails with "No connection".</summary>
		public bool isOnline = true;
		public ApiVersion clientApiVersion = new ApiVersion(1, 0);
		private bool signedIn;

		public ApiVersion serverApiVersion {
			get { return server.apiVersion; }
		}

		public bool isLoggedIn {
			get { return userManager.localUser.id > 0; }
		}

		internal void SignIn(User user) {
			userManager.localUser = user;
			signedIn = true;
		}

		/// <summary>
		/// Answers the request and calls back with the result and its state. A failed request calls back
		/// with an empty result, state.result Failed and state.error.description saying why.
		/// </summary>
		public void HandleRequest<TRequest, TResult>(TRequest request, Action<TRequest, TResult, RequestState> callback)
			where TRequest : Request<TResult> where TResult : new() {
			RequestState state = new RequestState();
			TResult result;
			signedIn = false;
			try {
				if (!isOnline) throw new GamenetException("No connection");
				result = request.AnswerOn(server, this);
			} catch (GamenetException e) {
				result = new TResult();
				state.result = RequestState.Result.Failed;
				state.error = new RequestError { description = e.Message };
				signedIn = false;
			}
			bool raise = signedIn;
			signedIn = false;
			if (callback != null) callback(request, result, state);
			if (raise && OnUserLoginStateChange != null) {
				OnUserLoginStateChange(LoginChangeState.IN, userManager.localUser);
			}
		}
	}

	/// <summary>A refused request; the message becomes state.error.description.</summary>
	internal class GamenetException : Exception {
		public GamenetException(string description) : base(description) { }
	}
}
