/*
 * Lists Facebook friends' ghosts and invite rows in the Facebook list view. When Facebook is
 * updated and ready, the list is cleared and a ghost request is sent with the friend IDs. The
 * reply fills rows for up to 100 indices. Tapping a row either plays that ghost or opens a wall
 * post for an invite.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GamenetAPI;

public class GamenetOverlayFacebookView : GamenetOverlayFacebookListView {

	public List<Ghost> ghosts = new List<Ghost>();


	protected override void HandleFacebookUpdated()
	{
		base.HandleFacebookUpdated();
		// Without a Facebook login and linked ID, the loader is hidden and the existing list is
		// left as it is.
		if (!facebookReady)
		{
			loaderText = string.Empty;
			return;
		}
		// The old rows are cleared before the request, and again when the reply lands.
		ClearList();
		loaderText = "Loading..";
		client.HandleRequest<FacebookGhostRequest, FacebookGhostRequestResult>(new FacebookGhostRequest(FacebookWrapper.facebookIDList), HandleFacebookGhostRequest);
	}

	private void HandleFacebookGhostRequest(FacebookGhostRequest request, FacebookGhostRequestResult result, RequestState state)
	{
		if(!isAlive)
		{
			return;
		}
		ClearList();
		// The friend index also indexes the ghost list, so ghosts past the friend count or past
		// 100 get no row.
		for (int i = 0; i < 100 && i < FacebookWrapper.friends.Count; i++)
		{
			// Only the invite indices are deduplicated by facebookID. For example, with 3 ghosts
			// and 5 friends, friends 3 and 4 are skipped if a ghost's user has their ID.
			if (i >= result.ghosts.Count)
			{
				User exact = displaying.Find(delegate(User obj) {
					return obj.facebookID == FacebookWrapper.friends[i].id;
				});
				if (exact != null) continue;
			}

			GameObject row = CreateAndAnimate();
			ChallengeLabel label = row.GetComponent<ChallengeLabel>();
			if (i < result.ghosts.Count)
			{
				// A row holding the local user's own ghost is labelled "You"; other rows get the
				// reward text from the overlay extension.
				label.SetDetails(result.ghosts[i], result.ghosts[i].user.id == client.userManager.localUser.id ? "You" : overlay.extension.GhostReward(result.ghosts[i]));
				displaying.Add(result.ghosts[i].user);
			}
			else
			{
				GeekLog.Log<GamenetOverlayFacebookView>("Showing invite for: " + FacebookWrapper.friends[i]);
				User user = new User();
				user.id = -1;
				user.facebookID = FacebookWrapper.friends[i].id;
				user.username = FacebookWrapper.friends[i].name;
				Ghost ghost = new Ghost();
				ghost.user = user;
				label.SetDetails(ghost, "Invite");
				label.facebookId = FacebookWrapper.friends[i].id;
			}
		}
		loaderText = string.Empty;
	}

	protected override void HandleinputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.Activated || !input.IsConsideredClick())
		{
			return;
		}
		GeekLog.Log<GamenetOverlayFacebookView>("GamenetOverlayFacebookView::HandleinputAction( " + element + " )");
		ChallengeLabel l = element.GetComponent<ChallengeLabel>();
		// Tapping the local user's own ghost row does nothing.
		if (l.ghost.user.id == client.userManager.localUser.id)
		{
			return;
		}
		// A ghost id other than -1 starts a ghost game; otherwise a wall post dialog opens for the
		// row's facebookId.
		if (l != null && l.ghost.id != -1)
		{
			overlay.extension.PlayGhost(l.ghost);
		}
		else if (l != null)
		{
			FacebookWrapper.ShowWallPostDialog(l.facebookId, FacebookWrapper.settings.postToWallText);
		}
	}


}
