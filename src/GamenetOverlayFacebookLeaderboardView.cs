/*
 * Shows a Facebook friends leaderboard in the overlay. Opening the view asks the server for scores
 * for the current Facebook friend IDs, but only when the user is logged in to Facebook and the
 * local user has a facebookID. The reply builds one animated row per score, then one "Invite" row
 * for each of the first 100 friends not already shown. The rows, and the connect or share button
 * that changes with login state, all reuse the same login test. The displaying and listening lists
 * carry state from row creation to teardown in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using GamenetAPI;

public class GamenetOverlayFacebookLeaderboardView : BaseGamenetView {

	public InputElement facebookButton;
	public CameraInputHandler scrollInput;
	public tk2dTextMesh loadingText;

	public GameObject scoreLabel;
	public ScrollArea scrollArea;

	/// <summary>
	/// Users already given a row; it is used to skip duplicate invites, and its Count sets each
	/// row's rank and tween delay.
	/// </summary>
	private List<User> displaying = new List<User>();
	/// <summary>
	/// Row input elements subscribed to HandleInputAction, kept so OnDisable can unsubscribe each
	/// one.
	/// </summary>
	private List<InputElement> listening = new List<InputElement>();


	public override void Opened()
	{
		base.Opened();
		FacebookWrapper.Init();
		scoreLabel.SetActiveRecursively(false);
		// The score request needs a Facebook login and a linked facebookID; without them the
		// loading text is set empty and no rows are built.
		if (FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID))
		{
			loadingText.gameObject.active = true;
			loadingText.text = "Loading....";
			loadingText.Commit();
			// The reply arrives later through HandleLeaderboardRequest; until then the
			// "Loading...." text stays visible.
			client.HandleRequest<FacebookLeaderboardRequest, FacebookLeaderboardRequestResult>(new FacebookLeaderboardRequest(FacebookWrapper.facebookIDList), HandleLeaderboardRequest);
		}
		else
		{
			loadingText.gameObject.active = true;
			loadingText.text = string.Empty;
			loadingText.Commit();
		}
		UpdateFacebookButton();
	}

	void Update()
	{
		// Keeps the scroll input handler at the overlay's position every frame.
		scrollInput.transform.position = overlay.transform.position;
	}

	void OnEnable()
	{
		FacebookWrapper.OnFacebookFriendsUpdated += HandleFacebookFriendsUpdated;
		facebookButton.inputAction += HandleFacebookInputAction;
	}

	void OnDisable()
	{
		FacebookWrapper.OnFacebookFriendsUpdated -= HandleFacebookFriendsUpdated;
		facebookButton.inputAction -= HandleFacebookInputAction;
		// Only the per-row subscriptions are removed here; the row GameObjects themselves are not
		// destroyed.
		listening.ForEach(delegate(InputElement inputElement) {
			inputElement.inputAction -= new InputElement.OnInputAction(HandleInputAction);
		});
		listening.Clear();
	}

	void HandleFacebookInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			if (FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID))
			{
				FacebookWrapper.ShowWallPostDialog();
			}
			else
			{
				FacebookWrapper.Login();
			}
		}
	}

	private void HandleFacebookFriendsUpdated()
	{
		GeekLog.Log<GamenetOverlayFacebookLeaderboardView>("GamenetOverlayFacebookLeaderboardView::HandleFacebookFriendsUpdated()");
		if (FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID))
		{
			// Once friends arrive and the Facebook condition holds, the overlay is asked to show
			// this view again, passing true.
			overlay.ShowView<GamenetOverlayFacebookLeaderboardView>(true);
		}
		UpdateFacebookButton();
	}

	void UpdateFacebookButton()
	{
		if (FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID))
		{
			facebookButton.GetComponent<GeekSprite>().SwapSprite(new GeekSpriteReference("GamenetGeekSprites", "FacebookShareButton"));
		}
		else
		{
			facebookButton.GetComponent<GeekSprite>().SwapSprite(new GeekSpriteReference("GamenetGeekSprites", "FacebookConnectButton"));
		}
	}


	void HandleLeaderboardRequest(FacebookLeaderboardRequest request, FacebookLeaderboardRequestResult result, RequestState state)
	{
		// A reply that arrives after the view is no longer alive is dropped without touching any
		// UI object.
		if (!isAlive)
		{
			return;
		}
		scrollArea.ScrollToTop();
		// "No scores found" is shown only when there are neither scores nor friends, because
		// friends alone still produce invite rows.
		if (result.scores.Count == 0 && FacebookWrapper.friends.Count == 0)
		{
			loadingText.text = "No scores found";
			loadingText.Commit();
		}
		else
		{
			loadingText.gameObject.active = false;
		}
		// Rows stack downward from the hidden template's local y, 0.2 units apart.
		float nextY = scoreLabel.transform.localPosition.y;
		for (int i = 0; i < result.scores.Count; i++)
		{
			GameObject label = CreateLabel(nextY);
			LeaderboardLabel ll = label.GetComponent<LeaderboardLabel>();
			Score score = result.scores[i];
			if (score != null)
			{
				ll.SetDetails(score);
				// A null score still gets a row, but that row is not added to displaying.
				displaying.Add(score.user);
			}
			InputElement ie = label.GetComponent<InputElement>();
			ie.inputAction += new InputElement.OnInputAction(HandleInputAction);
			listening.Add(ie);
			nextY -= 0.2f;
		}
		// At most 100 friends are considered. A friend whose facebookID matches a user already in
		// displaying gets no invite row.
		for (int i = 0; i < 100 && i < FacebookWrapper.friends.Count; i++)
		{
			User exact = displaying.Find(delegate(User obj) {
				return obj.facebookID == FacebookWrapper.friends[i].id;
			});
			if (exact != null) continue;
			GameObject label = CreateLabel(nextY);
			LeaderboardLabel ll = label.GetComponent<LeaderboardLabel>();
			GeekLog.Log<GamenetOverlayFacebookLeaderboardView>("Showing invite for: " + FacebookWrapper.friends[i]);
			User user = new User();
			// An id of -1 marks an invite user that has no account of its own.
			user.id = -1;
			user.facebookID = FacebookWrapper.friends[i].id;
			user.username = FacebookWrapper.friends[i].name;
			// The invite's rank continues after the rows already shown. For example, 4 scores give
			// the first invite rank 5.
			ll.SetDetails(new Score() {
				user = user,
				username = user.username,
				rank = displaying.Count + 1
			});
			ll.facebookID = user.facebookID;
			ll.scoreText.text = "Invite";
			ll.scoreText.Commit();
			displaying.Add(user);
			InputElement ie = label.GetComponent<InputElement>();
			ie.inputAction += new InputElement.OnInputAction(HandleInputAction);
			listening.Add(ie);
			nextY -= 0.2f;
		}
		// Content height is at least the visible bounds. For example, 3 rows from a template at y
		// 0 leave nextY at -0.6, so the height is the larger of the bound height and 0.7.
		scrollArea.contentExtents.height = Mathf.Max(scrollArea.boundExtents.height, Mathf.Abs(nextY) + 0.1f);
		scrollArea.contentExtents.y = -scrollArea.contentExtents.height;
	}

	GameObject CreateLabel(float y)
	{
		GameObject label = GameObject.Instantiate(scoreLabel) as GameObject;
		label.SetActiveRecursively(true);
		label.transform.parent = scoreLabel.transform.parent;
		label.transform.localScale = new Vector3(1f, 1f, 1f);
		label.transform.localPosition = new Vector3(scoreLabel.transform.localPosition.x, y, 0f);
		DMoveTween tween = label.AddComponent<DMoveTween>();
		tween.easing = DTween.Easing.EASEOUTSINE;
		// Each new row starts 0.1 s later than the one before, counted from displaying. Rows built
		// for null scores therefore share a delay with the row that follows them.
		tween.delay = displaying.Count * 0.1f;
		tween.moveFromRelative(new Vector3(0f, -10f, 0f));
		return label;
	}

	void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.Activated)
		{
			return;
		}
		// Taps on rows do nothing unless the Facebook login and linked facebookID are present;
		// rows without a facebookID are also ignored.
		if (!FacebookWrapper.IsLoggedIn() || string.IsNullOrEmpty(client.userManager.localUser.facebookID))
		{
			return;
		}
		LeaderboardLabel l = element.GetComponent<LeaderboardLabel>();
		if (!string.IsNullOrEmpty(l.facebookID))
		{
			FacebookWrapper.ShowWallPostDialog(l.facebookID, FacebookWrapper.settings.postToWallText);
		}
	}

}
