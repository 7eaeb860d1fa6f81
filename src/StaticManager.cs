using UnityEngine;

/// <summary>
/// Made once, by the first window, and kept for the whole run. It starts what nothing else starts:
/// the Gamenet overlay, purchases, the remote action handlers, analytics and materials; and it
/// credits the coins of each bought pack.
/// </summary>
public class StaticManager : StaticScript {
	private static StaticManager instance = null;

	public static StaticManager GetInstance() {
		if (!instance) {
			instance = new GameObject("StaticManager").AddComponent<StaticManager>();
		}
		return instance;
	}

	protected override void Awake() {
		base.Awake();
		instance = this;
		GamenetOverlay.Init(new DeathRiderGamenetExtension());
		// While the overlay is open, the windows beneath it take no taps.
		GamenetOverlay.onVisibilityChanged += isOpen => GlobalCameraInputHandler.SetEnabled(!isOpen);
		// The overlay's menu: one button a view.
		GamenetOverlay.AddButton<GamenetOverlayChallengeView>(new GeekSpriteReference("GamenetGeekSprites", "MenuChallenge"), GamenetMenu.ButtonType.LOGGED_IN);
		GamenetOverlay.AddButton<GamenetOverlayPvPView>(new GeekSpriteReference("GamenetGeekSprites", "MenuPvP"), GamenetMenu.ButtonType.LOGGED_IN);
		GamenetOverlay.AddButton<GamenetOverlayFacebookView>(new GeekSpriteReference("GamenetGeekSprites", "MenuFriends"), GamenetMenu.ButtonType.FACEBOOK);
		GamenetOverlay.AddButton<GamenetOverlayLeaderboardView>(new GeekSpriteReference("GamenetGeekSprites", "MenuLeaderboard"), GamenetMenu.ButtonType.ALWAYS);
		GamenetOverlay.AddButton<GamenetOverlayFacebookLeaderboardView>(new GeekSpriteReference("GamenetGeekSprites", "MenuFacebook"), GamenetMenu.ButtonType.FACEBOOK);
		GamenetOverlay.AddButton<GamenetOverlayGameView>(new GeekSpriteReference("GamenetGeekSprites", "MenuGames"), GamenetMenu.ButtonType.ALWAYS);
		GamenetOverlay.AddButton<GamenetOverlayLoginView>(new GeekSpriteReference("GamenetGeekSprites", "MenuLogin"), GamenetMenu.ButtonType.ALWAYS);
		PurchaseManager.Init(GameSettings.instance.definition.billingKey);
		gameObject.AddComponent<CoinRemoteActionHandler>();
		gameObject.AddComponent<ChartBoostRemoteAction>();
		Rawplot.Init();
		MaterialManager.Init();
	}

	void OnEnable() {
		PurchaseManager.OnProductPurchaseSuccess += HandleProductPurchaseSuccess;
	}

	void OnDisable() {
		PurchaseManager.OnProductPurchaseSuccess -= HandleProductPurchaseSuccess;
	}

	void HandleProductPurchaseSuccess(Purchase purchase) {
		GeekLog.Log<StaticManager>("HandleProductPurchaseSuccess( {0} )", purchase.id);
		ScoreHandler.GetInstance().incrementScore(CoinsForPurchase(purchase));
	}

	/// <summary>
	/// The coins of the pack whose product id matches; each pack's enum value is its coin count,
	/// so an unknown id gives 0.
	/// </summary>
	public static int CoinsForPurchase(Purchase purchase) {
		foreach (IAPManager.IAP pack in System.Enum.GetValues(typeof(IAPManager.IAP))) {
			if (IAPManager.GetIAP(pack) == purchase.id) return (int)pack;
		}
		return 0;
	}
}
