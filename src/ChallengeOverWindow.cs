/*
 * Results window for a challenge run against another player or a recorded ghost. SetDetails uses
 * the game mode and score to pick a status message, a wall-post text and target, and a bonus
 * reward, and to show or hide the Facebook, try-again and new-challenge elements. Button handlers
 * are attached only while the window is enabled. Each navigation button disables camera input and
 * opens the loading window; when that is ready, its callback closes this window and asks the
 * loader for the next screen.
 */
using UnityEngine;

public class ChallengeOverWindow : Window {
	
	private string facebookMessage = string.Empty;
	/// <summary>
	/// Starts as the current user's ID. SetDetails points it at the opponent on the first game of a
	/// PvP challenge, so the wall post goes to them.
	/// </summary>
	private string facebookId = FacebookWrapper.facebookID;
	
	public MultiText statusText;
	public MultiText totalCoinsText;
	public MultiText bonusCoinsText;
	public MultiText yourScoreText;
	public MultiText theirScoreText;
	
	public InputElement backButton;
	public InputElement shopButton;
	public InputElement facebookButton;
	public InputElement replayButton;
	
	public GameObject tryAgainSprite;
	public GameObject newChallengeSprite;
	
	void OnEnable(){
		this.backButton.inputAction += this.HandleBackButtonInputAction;
		this.shopButton.inputAction += this.HandleShopButtonInputAction;
		this.facebookButton.inputAction += this.HandleFacebookButtonInputAction;
		this.replayButton.inputAction += this.HandleReplayButtonInputAction;
	}
	
	private void HandleReplayButtonInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action != InputElement.InputAction.DOWN)return;
		// SetDetails deactivates the try-again sprite after a first PvP game or a win. In those
		// cases this button opens the overlay to start a new challenge instead, with the PvP view
		// when logged in to Facebook and the challenge view otherwise.
		if(this.tryAgainSprite.active){
			GlobalCameraInputHandler.SetEnabled(false);
			this.LoadWindow<LoadingWindow>("Loading", this.OnLoadWindowCompletePlayAgain);
		}else{
			GamenetOverlay.Open();
			if(FacebookWrapper.IsLoggedIn()){
				GamenetOverlay.instance.ShowView<GamenetOverlayPvPView>(true);
			}else{
				GamenetOverlay.instance.ShowView<GamenetOverlayChallengeView>(true);
			}
		}
	}
	
	private void OnLoadWindowCompletePlayAgain(LoadingWindow loader){
		this.Close();
		loader.LoadCarSelect();
	}
	
	private void HandleFacebookButtonInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action != InputElement.InputAction.DOWN)return;
		FacebookWrapper.ShowWallPostDialog(this.facebookId, this.facebookMessage);
	}
	
	void OnDisable(){
		this.backButton.inputAction -= this.HandleBackButtonInputAction;
		this.shopButton.inputAction -= this.HandleShopButtonInputAction;
		this.facebookButton.inputAction -= this.HandleFacebookButtonInputAction;
		this.replayButton.inputAction -= this.HandleReplayButtonInputAction;
	}
	
	private void HandleShopButtonInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action != InputElement.InputAction.DOWN)return;
		GlobalCameraInputHandler.SetEnabled(false);
		this.LoadWindow<LoadingWindow>("Loading", this.OnLoadWindowCompleteShop);
	}

	private void HandleBackButtonInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action != InputElement.InputAction.DOWN)return;
		GlobalCameraInputHandler.SetEnabled(false);
		// The game mode is reset only on the way back to the menu; the shop and replay paths keep
		// it.
		GameWindow.gameMode.Reset();
		this.LoadWindow<LoadingWindow>("Loading", this.OnLoadWindowCompleteBackToMenu);
	}
	private void OnLoadWindowCompleteShop(LoadingWindow loader){
		this.Close();
		// Both are set before LoadShop, so the shop opens on the upgrades view with its back
		// target set to the menu.
		ShopWindow.currentView = ShopWindow.View.UPGRADES;
		ShopWindow.backTarget = ShopWindow.BackTarget.Menu;
		loader.LoadShop();
	}
	
	private void OnLoadWindowCompleteBackToMenu(LoadingWindow loader){
		this.Close();
		loader.LoadMenu();
	}
	
	public void SetDetails(int distance, int kills, int killValue, int collected, GameMode mode, int totalCoinsGained){
		collected = GameOverWindow.getCoinsForCollected(collected);
		distance = GameOverWindow.getCoinsForDistance(distance);
		DeathRiderGamenetExtension extension = GamenetOverlay.instance.extension as DeathRiderGamenetExtension;
		
		GeekLog.LogWarning<ChallengeOverWindow>("Facebook state: "+FacebookWrapper.IsLoggedIn());
		GeekLog.LogWarning<ChallengeOverWindow>("Facebook ID: "+FacebookWrapper.facebookID);
		
		// The Facebook button is hidden when no one is logged in.
		if(!FacebookWrapper.IsLoggedIn()){
			this.facebookButton.gameObject.SetActiveRecursively(false);
		}
		
		int reward = 0;
		// Branch order matters. A zero total is checked first and counts as quitting in every
		// mode. A win needs the opponent score strictly below the total, so with 500 each the run
		// falls to a lost branch. Only the two win branches set a reward.
		if(totalCoinsGained == 0){
			GeekLog.LogWarning<ChallengeOverWindow>("Reset pressed");
			this.statusText.SetText("Quitters never win");
			this.facebookButton.gameObject.SetActiveRecursively(false);
			this.newChallengeSprite.SetActiveRecursively(false);
		}else if(mode.mode == GameMode.Mode.PvP && mode.pvp.isFirstGame){
			GeekLog.LogWarning<ChallengeOverWindow>("First PVP Game");
			this.statusText.SetText("Challenge sent to " + mode.pvp.theirGhost.user.GetPresentableName());
			this.facebookMessage = "I just started a challenge with you in Death Rider! Think you can beat me? Login and play.";
			this.facebookId = mode.pvp.theirGhost.user.facebookID;
			this.tryAgainSprite.SetActiveRecursively(false);
		}else if(mode.mode == GameMode.Mode.PvP && mode.oppenentScore < totalCoinsGained){
			GeekLog.LogWarning<ChallengeOverWindow>("Won PVP Game");
			reward = extension.GetGhostReward(mode.pvp.theirGhost);
			// The possessive follows the name's ending: a name ending in s gets a bare apostrophe,
			// and any other name gets 's.
			this.statusText.SetText("You won! It's now "+mode.pvp.theirGhost.user.GetPresentableName() + (mode.pvp.theirGhost.user.GetPresentableName().EndsWith("s")?"'":"'s") +" turn");
			this.facebookMessage = "I just scored " + totalCoinsGained + " and beat " + mode.pvp.theirGhost.user.GetPresentableName() + " in Death Rider! Think you can beat me? Download Death Rider for iPhone and iPad.";
			this.tryAgainSprite.SetActiveRecursively(false);
		}else if(mode.mode == GameMode.Mode.Ghost && mode.oppenentScore < totalCoinsGained){
			GeekLog.LogWarning<ChallengeOverWindow>("Won World Game");
			reward = extension.GetGhostReward(mode.ghost.ghost);
			this.statusText.SetText("You beat "+mode.ghost.ghost.user.GetPresentableName() + "!");
			this.facebookMessage = "I just scored " + totalCoinsGained + " in Death Rider! Think you can beat me? Download Death Rider for iPhone and iPad.";
			this.tryAgainSprite.SetActiveRecursively(false);
		}else if(mode.mode == GameMode.Mode.PvP){
			GeekLog.LogWarning<ChallengeOverWindow>("Lost Pvp Game");
			this.statusText.SetText("You lost! "+mode.pvp.theirGhost.user.GetPresentableName() + " is still better than you.");
			this.facebookMessage = "I just scored " + totalCoinsGained + " in Death Rider! Think you can beat me? Login and play.";
			this.newChallengeSprite.SetActiveRecursively(false);
		}else{
			GeekLog.LogWarning<ChallengeOverWindow>("Lost Ghost Game");
			this.statusText.SetText("You lost!");
			this.facebookMessage = "I just scored " + totalCoinsGained + " in Death Rider! Think you can beat me? Login and play.";
			this.newChallengeSprite.SetActiveRecursively(false);
		}
		// A positive reward is announced and added to the stored score through ScoreHandler.
		if(reward>0){
			GamenetOverlay.ShowAlert("You won "+reward+" bonus coins!");
			ScoreHandler.GetInstance().incrementScore(reward);
		}
		// Only runs that earned coins report the multiplayer action to TapjoyPlugin.
		if(totalCoinsGained>0){
			TapjoyPlugin.ActionComplete("YOUR_TAPJOY_MULTIPLAYER_ACTION_ID");
		}
		// The total includes the bonus: 1200 earned plus a 300 reward displays 1500, while your
		// score still shows 1200.
		this.totalCoinsText.SetText(totalCoinsGained+reward);
		this.bonusCoinsText.SetText(reward);
		this.yourScoreText.SetText(totalCoinsGained);
		this.theirScoreText.SetText(mode.oppenentScore);
	}
}
