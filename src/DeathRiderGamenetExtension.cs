/*
 * Game-specific hooks for the Gamenet multiplayer layer. It computes coin and experience rewards
 * from a ghost's rating, grants one-time register and Facebook bonuses on login, and starts ghost
 * or PvP runs. Starting a run sets the game mode and fetches ghost data unless the id is -1. It
 * then opens the loading window, closes the other windows and goes to car select. The isLoading
 * flag blocks a second start until that chain finishes or the fetch fails. Two ghost histories
 * record won plays, and the world one hides rewards for ghosts already beaten.
 */
using UnityEngine;
using GamenetAPI;

public class DeathRiderGamenetExtension : GamenetExtension
{
	private bool isLoading = false;
	private readonly GhostHistory historyWorld = new GhostHistory("world");
	private readonly GhostHistory historyPvP = new GhostHistory("pvp");
	
	public override void GhostComplete(GamenetAPI.Ghost ghost, bool didWin)
	{
		GeekLog.Log<DeathRiderGamenetExtension>("GhostComplete( {0},{1} )", ghost, didWin);
		if (didWin)
		{
			// Recording the play makes GhostReward show "Waiting.." for this ghost and makes
			// PlayGhost refuse it from now on.
			historyWorld.RecordPlay(ghost);
			
			// Sends the experience from GetGhostExp to the server; the callback ignores the
			// outcome.
			GamenetClientAPI.instance.HandleRequest(new AddProgressRequest(GetGhostExp(ghost)), delegate(AddProgressRequest request, AddProgressRequesttResult result, GamenetAPI.RequestState state) 
			                                        {
			});

		}
	}
	
	
	public int FacebookConnectReward()
	{
		// 1000 stays as the reward unless the settings lookup writes a different value through the
		// ref argument.
		int reward = 1000;
		GameSettings.instance.definition.data.Get ("gamenetFacebookReward", ref reward);
		return reward;
	}
	
	public int RegisterReward()
	{
		int reward = 1000;
		GameSettings.instance.definition.data.Get ("gamenetRegisterReward", ref reward);
		return reward;
	}

	public override void OnLoginStateChanged (GamenetAPI.GamenetClientAPI.LoginChangeState state)
	{
		base.OnLoginStateChanged (state);
		// Only a login, not any other state change, can grant the bonuses.
		if (state != GamenetClientAPI.LoginChangeState.LOGIN) return;
	
		// Each bonus is paid once per device. A PlayerPrefs flag set right after paying stops
		// later logins from paying it again.
		bool hasRequestedReward = (PlayerPrefs.GetInt("Gamenet_HasRegisterReward", 0) == 1);
		if (! hasRequestedReward)
		{
			ScoreHandler.GetInstance().incrementScore(RegisterReward());
			PlayerPrefs.SetInt("Gamenet_HasRegisterReward", 1);
		}

		// The Facebook bonus also needs a non-empty facebookID on the local user.
		if (string.IsNullOrEmpty(GamenetAPI.GamenetClientAPI.instance.userManager.localUser.facebookID) == false)
		{
			bool hasRequestedFacebook = (PlayerPrefs.GetInt("Gamenet_HasFacebookReward", 0) == 1); 
			if (! hasRequestedFacebook)
			{
				ScoreHandler.GetInstance().incrementScore(FacebookConnectReward());
				PlayerPrefs.SetInt("Gamenet_HasFacebookReward", 1);
			}
		}
		// Writes both flags to disk right away.
		PlayerPrefs.Save();
	}
	
	public int GetGhostReward(GamenetAPI.Ghost ghost)
	{	
		// 4% of the rating, floored, with a minimum of 1. A rating of 1000 gives 40 coins; a
		// rating of 10 gives 0.4, which floors to 0 and is raised to 1.
		return Mathf.Max(1, Mathf.FloorToInt(ghost.rating * 0.04f));	
	}
	
	public int GetGhostExp(GamenetAPI.Ghost ghost)
	{
		// 0.03% of the rating, floored, with a minimum of 1. A rating of 1000 gives 0.3, so 1 Exp;
		// a rating of 20000 gives 6.
		return Mathf.Max(1, Mathf.FloorToInt(ghost.rating * 0.0003f));
	}

	public override string GhostReward (GamenetAPI.Ghost ghost)
	{
		return historyWorld.GetPlayState(ghost) == GhostHistory.State.HasPlayed ? "Waiting.." : StringExtensions.ThousandSeperate(GetGhostReward(ghost)) + " Coins\n" + StringExtensions.ThousandSeperate(GetGhostExp(ghost)) + " Exp";
	}
	
	public override string PvPReward (GamenetAPI.PvP pvp)
	{
		// The checks run in order. If my ghost id is set and theirs is -1, the label is
		// "Waiting.." before the first-game check is reached. A reward is shown only when their
		// rating is strictly above mine.
		if (pvp.myGhost.id != -1 && pvp.theirGhost.id == -1)
			return "Waiting..";
		else if (pvp.isFirstGame)
			return "Challenge";
		else if (pvp.theirGhost.rating > pvp.myGhost.rating)
			return StringExtensions.ThousandSeperate(GetGhostReward(pvp.theirGhost)) + " Coins\n" + StringExtensions.ThousandSeperate(GetGhostExp(pvp.theirGhost)) + " Exp";
		else
			return "Waiting..";

	}

	public override void PlayGhost (GamenetAPI.Ghost ghost)
	{
		// Refuses while a load is underway, for a ghost already beaten, and while a game window is
		// open.
		if (isLoading == true) return;
		if (historyWorld.GetPlayState(ghost) == GhostHistory.State.HasPlayed) return;
		if (WindowManager.defaultManager.getWindowOfType<GameWindow>() != null) return;
		
		GameWindow.gameMode.Reset();

		LoadGhost(ghost.id);
	}
	
	public override void PlayPvP (GamenetAPI.PvP pvp)
	{
		if (isLoading == true) return;
		// A rematch is refused when their rating is below mine. A first game runs only while my
		// ghost id is still -1.
		if (pvp.isFirstGame == false && pvp.theirGhost.rating < pvp.myGhost.rating) return;
		if (pvp.isFirstGame == true && pvp.myGhost.id != -1) return;
		if (WindowManager.defaultManager.getWindowOfType<GameWindow>() != null) return;

		GameWindow.gameMode.Reset();
		// Set after Reset so that the run carries this match.
		GameWindow.gameMode.pvp = pvp;
		LoadGhost(pvp.theirGhost.id);
	}
	
	public override void PvPComplete (GamenetAPI.PvP pvp, bool didWin)
	{
		GeekLog.Log<DeathRiderGamenetExtension>("PvPComplete( {0},{1} )", pvp, didWin);
		if (didWin == true)
		{
			historyPvP.RecordPlay(pvp.theirGhost);
		}
	}
	
	private void LoadGhost(int id)
	{
		GeekLog.Log<DeathRiderGamenetExtension>("LoadGhost( {0} )",id);
		// Set before anything else so the PlayGhost and PlayPvP guards reject repeat taps during
		// the fetch. It is cleared on failure below, or in onLoadingWindowLoaded.
		isLoading = true;
		
		// An id of -1 skips the server and starts the run with null ghost data.
		if (id == -1)
		{
			HandleGhostDataLoaded(null);
			return;
		}
		
		GamenetOverlay.instance.ShowLoader("Loading..");
		
		GamenetClientAPI.instance.HandleRequest(new GhostDataRequest(new int[] { id }), delegate(GhostDataRequest request, GhostDataRequestResult result, GamenetAPI.RequestState state) 
		                                        {
			if (state.result == RequestState.Result.SUCCESS)
			{
				// Only the first ghost in the result is used, since only one id was requested.
				HandleGhostDataLoaded(result.ghosts[0]);
			}
			else
			{
				// On failure the flag and the loader are reset so the player can try again.
				isLoading = false;
				GamenetOverlay.instance.HideLoader();
				GamenetOverlay.ShowAlert("Could not load");
			}
		});
	}

	public override bool IsEnabled(out string reason)
	{
		// The settings switch defaults to enabled when missing. When it is off, it overrides the
		// base check with an offline message.
		if (! GameSettings.instance.definition.data.GetBool("gamenetEnabled", true))
		{
			reason = "Multiplayer offline.\nTry again later.";
			return false;
		}
		
		return base.IsEnabled(out reason);
	}
	
	private void HandleGhostDataLoaded(GamenetAPI.GhostData data)
	{
		GeekLog.Log<DeathRiderGamenetExtension>("HandleGhostDataLoaded( {0} )",data);
		
		// The ghost data, possibly null, is put on the game mode before the loading window takes
		// over.
		GameWindow.gameMode.ghost = data;
		GamenetOverlay.Close();
		
		// Camera input stays off while the loading window runs.
		GlobalCameraInputHandler.SetEnabled(false);
		
		WindowManager.defaultManager.LoadWindow<LoadingWindow>("Loading", onLoadingWindowLoaded);
		
		
	}
	
	private void onLoadingWindowLoaded(LoadingWindow window)
	{
		isLoading = false;
		GamenetOverlay.instance.HideLoader();
		GeekLog.Log<DeathRiderGamenetExtension>("onLoadingWindowLoaded( {0} )",window);
		// The loop ends only once a single window is left. A LoadingWindow at the front is kept by
		// closing the second entry instead of the first.
		while (WindowManager.defaultManager.windows.Count > 1)
		{
			if (WindowManager.defaultManager.windows[0].GetType() == typeof(LoadingWindow))
				WindowManager.defaultManager.windows[1].Close();
			else
				WindowManager.defaultManager.windows[0].Close();
		}
		window.LoadCarSelect();
	}

	public override bool FacebookEnabled ()
	{
		return false;
	}

	public override bool AllowGuests ()
	{
		return false;
	}
	
	public override int GetWorldChallengeRating ()
	{
		// The player's best overall score serves as the world challenge rating.
		return GameWindow.bestOverallScore;
	}
	
	public override string GetFacebookIntroText ()
	{
		return "Find friends\nFriend leagues\nEarn bonus Coins+XP\n+" + StringExtensions.ThousandSeperate(FacebookConnectReward()) + " bonus coins";
	}
	
	public override string GetWelcomeIntroText ()
	{
		return "Turn-based Multiplayer\nChallenge friends\nEarn bonus Coins+XP\n+" + StringExtensions.ThousandSeperate(RegisterReward()) + " bonus coins";
	}

	public override string GetChallengeLabelPrefix ()
	{
		return "Score: ";
	}
}
