/*
 * End-of-run results window. SetDetails displays the distance, kill and pickup counts next to
 * their coin values, along with the run total and the best score. The static converters that turn
 * counts into coins are also used by ChallengeOverWindow. One handler serves all four buttons;
 * each disables camera input and opens the loading window, whose completion callback closes this
 * window and loads the chosen screen.
 */
using UnityEngine;

public class GameOverWindow : Window {
	
	public static int faadCount = 0;
	
	public MultiText totalCoins;
	public MultiText totalDistance;
	public MultiText totalKills;
	public MultiText totalCollected;
	public MultiText countKillsText;
	public MultiText countDistanceText;
	public MultiText countCollectedText;
	public MultiText bestScore;
	
	public InputElement replayButton;
	public InputElement selectCarButton;
	public InputElement backButton;
	public InputElement shopButton;
	
	protected override void Start(){
		base.Start();
		
		this.replayButton.inputAction+= this.OnInputAction;
		this.selectCarButton.inputAction+= this.OnInputAction;
		this.backButton.inputAction+= this.OnInputAction;
		this.shopButton.inputAction+= this.OnInputAction;
	}
	
	public void OnDestroy(){
		this.replayButton.inputAction-= this.OnInputAction;
		this.selectCarButton.inputAction-= this.OnInputAction;
		this.backButton.inputAction-= this.OnInputAction;
		this.shopButton.inputAction-= this.OnInputAction;
	}
	
	/// <summary>
	/// Dispatches on which element fired. Only DOWN actions do anything, and each button maps to
	/// exactly one completion callback.
	/// </summary>
	public void OnInputAction(InputElement target, InputElement.InputAction action, IInput input){
		if(action == InputElement.InputAction.DOWN && target == replayButton){
			GlobalCameraInputHandler.SetEnabled(false);
			this.LoadWindow<LoadingWindow>("Loading", this.OnLoadWindowCompleteLoadGame);
		}else if(action == InputElement.InputAction.DOWN && target == selectCarButton){
			GlobalCameraInputHandler.SetEnabled(false);
			this.LoadWindow<LoadingWindow>("Loading", this.OnLoadWindowCompleteLoadCarSelect);
		}else if(action == InputElement.InputAction.DOWN && target == this.backButton){
			GlobalCameraInputHandler.SetEnabled(false);
			this.LoadWindow<LoadingWindow>("Loading", this.OnLoadWindowCompleteBackToMenu);
		}else if(action == InputElement.InputAction.DOWN && target == this.shopButton){
			GlobalCameraInputHandler.SetEnabled(false);
			this.LoadWindow<LoadingWindow>("Loading", this.OnLoadWindowCompleteShop);
		}
	}
	
	private void OnLoadWindowCompleteShop(LoadingWindow loader){
		this.Close();
		// Only the view is set here; ShopWindow.backTarget keeps whatever value it already had.
		ShopWindow.currentView = ShopWindow.View.UPGRADES;
		loader.LoadShop();
	}
	
	private void OnLoadWindowCompleteBackToMenu(LoadingWindow loader){
		this.Close();
		loader.LoadMenu();
	}
	
	private void OnLoadWindowCompleteLoadCarSelect(LoadingWindow loader){
		this.Close();
		loader.LoadCarSelect();
	}
	
	private void OnLoadWindowCompleteLoadGame(LoadingWindow loader){
		this.Close();
		loader.LoadGame();
	}
	
	public void SetDetails(int distance, int kills, int killValue, int collected, int totalCoinsGained){
		this.countDistanceText.SetText(distance, 0.8f);
		this.countKillsText.SetText(kills, 1.0f);
		this.countCollectedText.SetText(collected, 1.1f);
		
		// The raw counts are shown first, then the parameters are overwritten with their coin
		// values. Kills arrive already valued in killValue.
		collected = getCoinsForCollected(collected);
		distance = getCoinsForDistance(distance);
		
		this.totalCoins.SetText(totalCoinsGained, 2.0f);
		this.totalDistance.SetText(distance, 1.0f);
		this.totalKills.SetText(killValue, 1.2f);
		this.totalCollected.SetText(collected, 1.3f);
		this.bestScore.prefix = "Best: ";
		this.bestScore.SetText(GameWindow.bestScore, 2.2f);
	}
	
	/// <summary>
	/// Each collected item is worth 200 coins, so 3 items give 600.
	/// </summary>
	public static int getCoinsForCollected(int collected){
		return collected * 200;
	}
	
	/// <summary>
	/// Distance pays 4.5 coins per unit, rounded down: 7 gives 31.5, which floors to 31.
	/// </summary>
	public static int getCoinsForDistance(int distance){
		return Mathf.FloorToInt(distance * 4.5f);
	}
}
