/*
 * Runs one round: the car is held at a fixed start point until a countdown ends, then distance,
 * kills and coins build up in stats and feed currentScore. Start shows the how-to-play panels or
 * goes straight to CountDown, LoadingWindow supplies the car through SetPlayerCar, and Update
 * drives the round from then on. On the player's death the score is awarded once, results go to
 * the Gamenet services when logged in, and after a delay a result window replaces this one.
 */
using UnityEngine;
using GamenetAPI;

public class GameWindow : Window
{
	public static GameWindow instance;

	public MultiText coinsText;
	public ArmedCar playerCar;
	public Damagable playerDamage;
	public MultiText ammoText;
	public MultiText distanceText;
	/// <summary>
	/// Cleared by the restart button so a run ended on purpose earns nothing.
	/// </summary>
	private bool shouldAwardCoins = true;

	public GameStats stats;
	public Transform healthBar;
	private float healthMax = 0;
	public float levelDistance = 1000;
	/// <summary>
	/// Seconds left before the car is released; while above zero, Update keeps the car pinned.
	/// </summary>
	private float startCount = 3;
	private bool isGameOver = false;
	public float limitLeft = -4f;
	public float limitRight = 4f;
	
	public static string currentLevel = "GameWindow";
	private Vector3 startingPoint;
	public Transform carPosition;
	public GameObject uiContainer;
	public InputElement restartButton;
	public int score = 0;

	public static GameMode gameMode = new GameMode();
	
	public int currentScore
	{
		get
		{
			// Kill value plus the coin values for whole distance and collected coins, times
			// Player.coinMulti, floored: a sum of 250 with a multiplier of 1.5 gives 375.
			return Mathf.FloorToInt((stats.killValue + GameOverWindow.getCoinsForDistance(Mathf.FloorToInt(stats.distanceCovered)) + GameOverWindow.getCoinsForCollected(stats.coinsCollected))*Player.coinMulti);
		}
	}

	//Annoyingly named currently but they are 2 different "Scores"
	public static int bestScore
	{
		get{
			return PlayerPrefs.GetInt("BestScore_"+currentLevel,0);
		}
		set{
			// Only a higher score is written, and it is also offered to the overall best, which
			// likewise keeps only the higher value.
			if(value > bestScore){
				PlayerPrefs.SetInt("BestScore_"+currentLevel,value);
				bestOverallScore = value;
			}
		}
	}

	public static int bestOverallScore
	{
		get{
			return PlayerPrefs.GetInt("BestScore",0);
		}
		set{
			if(value > bestOverallScore){
				PlayerPrefs.SetInt("BestScore",value);
			}
		}
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		instance = this;
		ScoreHandler.scoreEvent += onScoreChanged;
		restartButton.inputAction += HandleRestartButtoninputActon;
		// A huge count keeps Update pinning the car until CountDown sets the real three seconds,
		// however long the how-to-play panels stay up.
		startCount = float.MaxValue;

		introTextReady.SetActiveRecursively(false);
		introTextGo.SetActiveRecursively(false);
		
		// With no panel, or once the seen flag is stored, the tutorial is skipped and the
		// countdown starts at once.
		if(howToPlayContainer == null)
		{
			showHowToPlay = false;
		}
		
		else if(PlayerPrefs.GetInt("HowToPlay_Seen",0) == 1 )
		{
			showHowToPlay = false;
			Destroy(howToPlayContainer.gameObject);
		}
		
		if(!showHowToPlay)
		{
			CountDown();
		}
		
		else
		{
			if(howToPlayContainer != null)
			{
				howToPlayContainer.inputAction += HandleHowToPlayPressed;
			}
			
			// Panel B starts hidden so the first click can swap A for B.
			howToPlayB.GetComponent<Renderer>().enabled = false;
		}

		// A first PvP game has no opponent score yet, so its alert names no target.
		if (gameMode.mode == GameMode.Mode.PvP && gameMode.pvp.isFirstGame) {
			GamenetOverlay.ShowAlert("Challenge started! Do your best");
		} else if (gameMode.mode != GameMode.Mode.Normal) {
			GamenetOverlay.ShowAlert("Challenge started! Score to beat: "+gameMode.oppenentScore);
		}
	}

	private bool showHowToPlay = true;
	public InputElement howToPlayContainer;
	public GameObject howToPlayA;
	public GameObject howToPlayB;

	void OnEnable () {
		gameMode.playback.OnEvent += HandleGhostPlaybackEvent;
	}

	void OnDisable () {
		gameMode.playback.OnEvent -= HandleGhostPlaybackEvent;
	}

	void HandleGhostPlaybackEvent (DeathRiderGhostEvent data) {
		GeekLog.Log<GameWindow>("HandleGhostPlaybackEvent( "+data+" )");
	}

	void HandleHowToPlayPressed (InputElement element, InputElement.InputAction action, IInput input)
	{
		// A click with A showing swaps to B; a click with B showing removes the panel, saves the
		// seen flag and starts the countdown.
		if(action == InputElement.InputAction.CLICK)
		{
			if(howToPlayA.GetComponent<Renderer>().enabled) 
			{
				howToPlayA.GetComponent<Renderer>().enabled = false;
				howToPlayB.GetComponent<Renderer>().enabled = true;
			}
			
			else if(howToPlayB.GetComponent<Renderer>().enabled)
			{
				howToPlayContainer.inputAction -= HandleHowToPlayPressed;
				Destroy(howToPlayContainer.gameObject);
				// Nulling the field keeps OnDestroy from unsubscribing from the destroyed element.
				howToPlayContainer = null;
				PlayerPrefs.SetInt("HowToPlay_Seen",1);
				CountDown();
			}
		}
	}

	void CountDown ()
	{
		// Three seconds, matching both tween delays, so the Ready and Go text start moving around
		// the time the car is released.
		startCount = 3;
		
		introTextReady.SetActiveRecursively(true);
		introTextGo.SetActiveRecursively(true);
		
		DMoveTween tweenReady = introTextReady.AddComponent<DMoveTween>();
		tweenReady.delay = 3;
		
		tweenReady.onComplete += tweenReady.completeDestroy;
		
		tweenReady.moveToRelative(new Vector3(0,10,0));
		
		tweenReady = introTextGo.AddComponent<DMoveTween>();
		tweenReady.delay = 3;
		
		// When Go finishes arriving, moveTextOut lifts it away after half a second and destroys
		// it.
		tweenReady.onComplete += moveTextOut;
		tweenReady.moveFromRelative(new Vector3(0,-10,0));
	}



	public void OnPlayerKilled(Damagable target, bool wasScenery)
	{
		// Zero-value targets and kills made after the player has died score nothing.
		if(target.scoreValue == 0 || playerDamage.isDead())
		{
			return;
		}

		int amount = wasScenery ? 250 : target.scoreValue;
		SpawnText(target.transform.position, amount );
		stats.kills ++;
		stats.killValue += amount;

		// The ghost event carries the running score after this kill is added; scenery counts a
		// flat 250.
		gameMode.recorder.Record(new DeathRiderGhostEvent(wasScenery ? DeathRiderGhostEvent.MessageType.SceneryKill : DeathRiderGhostEvent.MessageType.CarKill, currentScore));
	}

	public void OnPlayerKilled(Damagable target)
	{
		OnPlayerKilled(target, false);
	}

	public void OnCoinCollected(Vector3 position)
	{
		if(playerDamage.isDead())
		{
			return;
		}
		
		stats.coinsCollected ++;
		SpawnText(position, GameOverWindow.getCoinsForCollected(1));
		
	}

	public void SpawnText(Vector3 position, int amount)
	{
		GeekLog.Log<GameWindow>("SPAWN TEXT");
		GameObject go = Instantiate(displayText) as GameObject;
		go.GetComponent<MultiText>().SetText(amount);
		
		// The text is parented to the main camera and faces along the camera-to-point direction;
		// after 0.4 s it shrinks to zero and destroys itself.
		go.transform.parent = Camera.mainCamera.transform;
		go.transform.position = position;
		go.transform.forward = position - Camera.mainCamera.transform.position;
		
		DScaleTween tween = go.AddComponent<DScaleTween>();
		tween.onComplete += tween.completeDestroy;
		tween.delay = 0.4f;
		tween.easing = DTween.Easing.EASEOUTSINE;
		tween.scaleTo(Vector3.zero);
	}

	public GameObject introTextReady;
	public GameObject introTextGo;
	public GameObject displayText;
	
	void moveTextOut()
	{
		DMoveTween tweenReady = introTextGo.AddComponent<DMoveTween>();
		tweenReady.delay = 0.5f;
		tweenReady.onComplete += tweenReady.completeDestroy;
		tweenReady.moveToRelative(new Vector3(0,10,0));
	}
	
	void HandleRestartButtoninputActon (InputElement element, InputElement.InputAction action, IInput input)
	{
		// Zero health ends the run through Update's death path; with shouldAwardCoins false,
		// awarding, submissions and best-score updates are skipped and the result windows zero the
		// stats.
		if(!isGameOver)
		{
			shouldAwardCoins = false;
			playerDamage.health = 0;
		}
	}

	void OnDrawGizmos()
	{

		// Editor lines mark the lateral limits at heights 1, 2 and 3 along z from -100 to 100.
		Gizmos.DrawLine(new Vector3(limitLeft,1,-100f),new Vector3(limitLeft,1,100f));
		Gizmos.DrawLine(new Vector3(limitRight,1,-100f),new Vector3(limitRight,1,100f));
		
		Gizmos.DrawLine(new Vector3(limitLeft,2,-100f),new Vector3(limitLeft,2,100f));
		Gizmos.DrawLine(new Vector3(limitRight,2,-100f),new Vector3(limitRight,2,100f));
		
		Gizmos.DrawLine(new Vector3(limitLeft,3,-100f),new Vector3(limitLeft,3,100f));
		Gizmos.DrawLine(new Vector3(limitRight,3,-100f),new Vector3(limitRight,3,100f));

	}

	public void SetPlayerCar(ArmedCar newCar)
	{
		playerCar = newCar;
		playerDamage = playerCar.GetComponent<Damagable>();
		// The player takes half the impact damage and sends 400 impact force.
		playerDamage.impactDamageAmountReceiveMulti = 0.5f;
		playerDamage.impactForceSend = 400;
		GeekLog.Log<GameWindow>("Player Health: "+playerDamage.maxHealth);
		// Max health is scaled by Player.healthMutli and copied to health and healthMax: 100 with
		// a multiplier of 1.2 gives 120. Each call scales the current max again.
		healthMax = playerDamage.health = playerDamage.maxHealth = (playerDamage.maxHealth * Player.healthMutli);
		GeekLog.Log<GameWindow>("Player Health+Bonus: "+playerDamage.maxHealth);
	}
	
	public void OnDestroy()
	{
		instance = null;
		ScoreHandler.scoreEvent -= onScoreChanged;
		restartButton.inputAction -= HandleRestartButtoninputActon;
		
		if(howToPlayContainer != null)
		{
			howToPlayContainer.inputAction -= HandleHowToPlayPressed;
		}
	}

	public void Update()
	{

		// Nothing runs until SetPlayerCar has supplied the car.
		if(playerCar == null)
		{
			return;
		}
		if(startCount > 0)
		{
			// During the countdown the car is re-pinned every frame, kinematic, at the start
			// point, and stats are cleared so nothing from this phase counts.
			playerCar.transform.parent = transform;
			playerCar.transform.forward = Vector3.forward;
			playerCar.transform.position = new Vector3(0,0.5f,15);
			playerCar.rigidbody.isKinematic = true;
			startingPoint = playerCar.transform.position;

			stats.Reset();
			startCount -= Time.deltaTime;

			// On release physics resumes, recording starts, and a ghost is loaded for Ghost runs
			// and for PvP runs that are not the first game.
			if(startCount <= 0)
			{
				playerCar.rigidbody.isKinematic = false;
				gameMode.recorder.Start();
				if(gameMode.mode == GameMode.Mode.Ghost) {
					gameMode.playback.Load(gameMode.ghost.data);
				} else if(gameMode.mode == GameMode.Mode.PvP && !gameMode.pvp.isFirstGame) {
					gameMode.playback.Load(gameMode.ghost.data);
				}
			}
		} else if(startCount <= 0) {
			// The release frame takes the branch above, so playback first advances on the next
			// frame.
			gameMode.playback.Update(Time.deltaTime);
		}
		carPosition.transform.position = playerCar.transform.position;

		if(playerCar.secondaryWeapon != null)
			ammoText.SetText(playerCar.secondaryWeapon.ammo.ToString()+"/"+playerCar.secondaryWeapon.maxAmmo.ToString());
		
		// The forward push grows with distance covered: at 100 units the acceleration is 30,
		// scaled by this frame's time.
		playerCar.rigidbody.AddForce(Vector3.forward * stats.distanceCovered * 0.3f * Time.deltaTime, ForceMode.Acceleration);
		if(playerDamage.isDead() && ! isGameOver)
		{
			isGameOver = true;
			if(shouldAwardCoins)
			{
				ScoreHandler.GetInstance().incrementScore(currentScore);
				HandleGamenetGameOver();
				if(bestScore < currentScore)
				{
					bestScore = currentScore;
				}

			}
			CarSpawner.AddDeathEffect(playerCar.car, false);

			TriggerGameOver();
		}
		
		else if(! playerDamage.isDead())
		{
			// Distance is the straight line from the start point, not the path driven.
			stats.distanceCovered = Vector3.Distance(startingPoint,playerCar.transform.position);
			distanceText.SetText(StringExtensions.ThousandSeperate(Mathf.RoundToInt(stats.distanceCovered)));
			int newScore = currentScore;
			if(score != newScore){
				score = newScore;
				coinsText.SetText(StringExtensions.ThousandSeperate(score));
			}
		}
	}
	private void HandleGamenetGameOver () {
		// Offline runs skip every server call below.
		if(!GamenetAPI.GamenetClientAPI.instance.isLoggedIn) return;
		GamenetOverlay.ClearAllAlerts();

		// The final score is set before the recording is logged, and the Death event is added
		// afterward, so the recordings saved below end with it.
		gameMode.recorder.header.finalScore = currentScore;
		GeekLog.LogWarning<GameWindow>("@TODO CHECK IF THIS IS A MULTIPLAYER TRACK!!!!!");
		GeekLog.LogWarning<GameWindow>(gameMode.recorder.ConvertToJSON());
		gameMode.recorder.Record(new DeathRiderGhostEvent(DeathRiderGhostEvent.MessageType.Death, currentScore));
		if(gameMode.mode == GameMode.Mode.Ghost) {
			// A tie is a loss: winning needs the opponent's score strictly below.
			GamenetOverlay.instance.extension.GhostComplete(gameMode.ghost.ghost, gameMode.oppenentScore < currentScore);
			GamenetOverlay.ShowAlert(gameMode.oppenentScore < currentScore ? "You won!" : "You lost!");
		} else if (gameMode.mode == GameMode.Mode.PvP) {
			// A first game or a win saves this recording for the opponent and notifies them: a
			// first game sends only the local name, otherwise the name, opponent score and own
			// score joined by commas, under a different code.
			if(gameMode.pvp.isFirstGame || gameMode.oppenentScore < currentScore) {
				GamenetOverlay.ShowAlert(gameMode.pvp.isFirstGame ? "Challenge sent!" : "You beat "+gameMode.username);
				GamenetClientAPI.instance.HandleRequest<SavePvPRequest, SavePvPRequestResult>(new SavePvPRequest(gameMode.recorder.ConvertToJSON(), currentScore,gameMode.pvp.theirGhost.user.id),delegate(SavePvPRequest request, SavePvPRequestResult result, RequestState state) {
				});
				GamenetClientAPI.instance.HandleRequest<SendNotificationRequest, SendNotificationRequestResult>(new SendNotificationRequest(gameMode.pvp.isFirstGame ? 8 : 9, gameMode.pvp.theirGhost.user.id, gameMode.pvp.isFirstGame ? GamenetClientAPI.instance.userManager.localUser.GetPresentableName() : GamenetClientAPI.instance.userManager.localUser.GetPresentableName()+","+gameMode.oppenentScore+","+currentScore),delegate(SendNotificationRequest request, SendNotificationRequestResult result, RequestState state) {
				});
			} else {
				GamenetOverlay.ShowAlert("You lost");
			}
			// The ghost result can only be a win on a non-first game, while PvP completion counts
			// a first game as success.
			GamenetOverlay.instance.extension.GhostComplete(gameMode.pvp.theirGhost, !gameMode.pvp.isFirstGame && gameMode.oppenentScore < currentScore);
			GamenetOverlay.instance.extension.PvPComplete(gameMode.pvp, gameMode.pvp.isFirstGame || gameMode.oppenentScore < currentScore);
		} else {
			GamenetClientAPI.instance.HandleRequest<SaveGhostRequest, SaveGhostRequestResult>(new SaveGhostRequest(gameMode.recorder.ConvertToJSON(), currentScore),delegate(SaveGhostRequest request, SaveGhostRequestResult result, RequestState state) {
			});
		}

		// The score is submitted only when it beats the locally cached best, which is updated only
		// after a successful submit.
		if(currentScore > PlayerPrefs.GetInt("Gamenet_BestScore",0)) {
			GamenetClientAPI.instance.HandleRequest<ScoreSubmitRequest, ScoreSubmitRequestResult>(new ScoreSubmitRequest(currentScore),delegate(ScoreSubmitRequest request, ScoreSubmitRequestResult result, RequestState state) {
				if(state.result == RequestState.Result.SUCCESS) {
					PlayerPrefs.SetInt("Gamenet_BestScore", currentScore);
				}
			});
		}
	}

	protected void TriggerGameOver(float delay)
	{
		GlobalCameraInputHandler.SetEnabled(false);
		// A bare DTween acts as a timer: after delay seconds it calls ShowGameOver. Camera input
		// stays off until a result window loads.
		DTween tween = gameObject.AddComponent<DTween>();
		tween.duration = delay;
		tween.onComplete += ShowGameOver;
	}
	
	protected void TriggerGameOver()
	{
		TriggerGameOver(2);
	}

	private void ShowGameOver()
	{
		GeekLog.Log<GameWindow>("Final distance: "+stats.distanceCovered);
		if(gameMode.mode == GameMode.Mode.Normal) {
			this.LoadWindow<GameOverWindow>("GameOverWindow",OnGameOverWindowLoaded);
		} else {
			this.LoadWindow<ChallengeOverWindow>("ChallengeOverWindow", OnChallengeWindowLoaded);
		}
	}
	
	private void onScoreChanged(int newScore)
	{
	}

	public bool isPaused()
	{
		if(playerCar == null) return true;
		if(isGameOver) return true;
		return  playerDamage.isDead();
	}

	private void OnChallengeWindowLoaded(ChallengeOverWindow challengeOverWindow)
	{
		Close();
		GlobalCameraInputHandler.SetEnabled(true);
		// After a restart the stats are cleared, so the window shows zero distance, kills and
		// coins.
		if(!shouldAwardCoins)
		{
			stats.Reset();
		}
		// gameMode is passed on and not reset here, unlike the normal game-over path.
		challengeOverWindow.SetDetails(Mathf.RoundToInt(stats.distanceCovered), stats.kills, stats.killValue, stats.coinsCollected, gameMode, currentScore);
	}

	private void OnGameOverWindowLoaded(GameOverWindow gameOverWindow)
	{
		Close();
		GlobalCameraInputHandler.SetEnabled(true);
		if(!shouldAwardCoins)
		{
			stats.Reset();
		}
		gameOverWindow.SetDetails(Mathf.RoundToInt(stats.distanceCovered), stats.kills, stats.killValue, stats.coinsCollected, currentScore);
		gameMode.Reset();
	}
}
