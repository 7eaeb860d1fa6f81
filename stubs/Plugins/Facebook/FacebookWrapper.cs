// Stand-in for the Facebook plug-in wrapper: Login signs in only the identity the host or a test set with
// Configure (no network); wall posts are printed and kept in `posts` as "<to id>: <text>".
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookFriend {
	public string id;
	public string name;

	public override string ToString() {
		return name + " (" + id + ")";
	}
}

public class FacebookSettings {
	public string postToWallText = string.Empty;
}

public static class FacebookWrapper {
	public static event Action OnUserDataUpdated;
	public static event Action OnFacebookFriendsUpdated;

	public static FacebookSettings settings = new FacebookSettings();
	public static string facebookID = string.Empty, facebookName = string.Empty, facebookToken = string.Empty, facebookEmail = string.Empty;
	public static List<FacebookFriend> friends = new List<FacebookFriend>();
	/// <summary>The signed-in user's id, then the friends' ids.</summary>
	public static List<string> facebookIDList = new List<string>();
	public static readonly List<string> posts = new List<string>();

	private static string[] identity;
	private static List<string> identityFriends;
	private static bool loggedIn;

	/// <summary>
	/// Sets the identity Login may sign in (friends known by id only, so the id is also their name) and
	/// signs out any current session.
	/// </summary>
	public static void Configure(string id, string name, string token, string email, List<string> friendIds) {
		identity = new[] { id, name, token, email };
		identityFriends = friendIds ?? new List<string>();
		loggedIn = false;
		facebookID = facebookName = facebookToken = facebookEmail = string.Empty;
		friends = new List<FacebookFriend>();
		facebookIDList = new List<string>();
	}

	/// <summary>Nothing to start here: the session is only what Login made.</summary>
	public static void Init() { }

	public static bool IsLoggedIn() {
		return loggedIn;
	}

	public static void Login() {
		if (identity == null || string.IsNullOrEmpty(identity[0])) {
			Debug.Log("FacebookWrapper.Login: no identity configured, not signed in");
			return;
		}
		facebookID = identity[0];
		facebookName = identity[1];
		facebookToken = identity[2];
		facebookEmail = identity[3];
		friends = identityFriends.ConvertAll(f => new FacebookFriend { id = f, name = f });
		facebookIDList = new List<string> { facebookID };
		facebookIDList.AddRange(identityFriends);
		loggedIn = true;
		Debug.Log("FacebookWrapper.Login: signed in " + facebookName + " with " + friends.Count + " friends");
		if (OnUserDataUpdated != null) OnUserDataUpdated();
		if (OnFacebookFriendsUpdated != null) OnFacebookFriendsUpdated();
	}

	/// <summary>A post to the signed-in user's own wall with settings.postToWallText.</summary>
	public static void ShowWallPostDialog() {
		ShowWallPostDialog(facebookID, settings.postToWallText);
	}

	public static void ShowWallPostDialog(string id, string text) {
		if (!loggedIn) {
			Debug.Log("FacebookWrapper.ShowWallPostDialog: not signed in, nothing posted");
			return;
		}
		posts.Add(id + ": " + text);
		Debug.Log("FacebookWrapper wall post to " + id + ": " + text);
	}
}
