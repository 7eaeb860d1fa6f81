// The start's scenes: what the engine would load from the game's scene files, built as plain objects that
// carry the game's own components with the references their scripts read. Art is blank. Each window sits at
// its own place in the world (far from the road) with its own GUI camera, so a touch reaches only its own
// buttons. The tests reuse these builders.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The scene the engine opens first; its InitWindow opens the menu.</summary>
	public const string First = "Init";
	/// <summary>The track scenes, named by the track tags; the first is also GameWindow.currentLevel's default.</summary>
	public static readonly string[] Levels = { "GameWindow", "Desert", "Canyon" };

	/// <summary>
	/// Counts window scenes. Scene turns it into each window's x position.
	/// </summary>
	static int slot;

	/// <summary>Registers every scene and resource the game loads by name (after EngineHost.Reset too).</summary>
	public static void RegisterAll()
	{
		// Reset so that registering again gives each window the same place.
		slot = 0;
		// Prefabs runs first because the track scenes and the CarManager resource read the prefab
		// fields.
		Prefabs();
		// The first scene holds only InitWindow on its root.
		Scene(First, w => w.gameObject.AddComponent<InitWindow>());
		Scene("MenuWindow", Menu);
		// One builder under two names. Each name takes its own slot, so each gets its own place.
		Scene("Loading", Loading);
		Scene("LoadingWindow", Loading);  // the name TempWindow loads it by
		Scene("CarSelectWindow", CarSelect);
		Scene("GameOverWindow", GameOver);
		Scene("ChallengeOverWindow", ChallengeOver);
		Scene("ShopWindow", Shop);
		Scene("OptionsWindow", Options);
		for (int i = 0; i < Levels.Length; i++)
		{
			// The copy is needed because the for-loop variable is shared by every lambda.
			// Capturing i directly would read Levels.Length when a scene is built and index past
			// the array.
			int n = i;
			// Track scenes skip Scene, so their roots stay at the world origin and take no slot.
			EngineHost.RegisterScene(Levels[n], () => Game(Levels[n], n));
		}
		RegisterResources();
		Overlay();
	}

	/// <summary>A window scene: its root at a place of its own on the GUI layer, with a GUI camera.</summary>
	static void Scene(string name, Action<Transform> build)
	{
		// The origin is fixed at registration and reused on every load. Init is at x 100,
		// MenuWindow at 200, and so on to OptionsWindow at 900, all at y 1000.
		Vector3 origin = new Vector3(100 * ++slot, 1000, 0);
		EngineHost.RegisterScene(name, () =>
		{
			GameObject root = new GameObject(name);
			// The layer is set before GuiCamera, which culls by this layer, and before build,
			// whose Obj calls copy it to every child.
			root.layer = LayerMask.NameToLayer("GUI");
			root.transform.position = origin;
			GuiCamera(root.transform);
			build(root.transform);
		});
	}

	// ---- small helpers --------------------------------------------------------------------------------

	public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// With no parent the object keeps the default layer and its position is a world position.
		// Otherwise it copies the parent's layer.
		if (parent != null)
		{
			go.layer = parent.gameObject.layer;
			go.transform.parent = parent;
		}
		// The position is set after parenting, so x, y and z are relative to the parent.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>An orthographic camera 10 units back, looking at its window, carrying the game's GlobalCameraInputHandler.</summary>
	public static GlobalCameraInputHandler GuiCamera(Transform parent)
	{
		// The camera sits 10 back from its parent.
		GlobalCameraInputHandler input = Obj("GUICamera", parent, 0, 0, -10).AddComponent<GlobalCameraInputHandler>();
		input.camera.orthographic = true;
		// Size 5 shows 10 units high. At the 480 by 320 screen Program sets, that is 15 wide: x
		// -7.5 to 7.5 and y -5 to 5 around the parent.
		input.camera.orthographicSize = 5;
		// The culling mask is taken from the parent's layer, so that layer must be set before this
		// call.
		input.camera.cullingMask = 1 << parent.gameObject.layer;
		input.gameObject.AddComponent<ScreenRelativeCamera>().defaultOrthographicSize = 5;
		return input;
	}

	/// <summary>A button: a box collider on its parent's layer and the game's InputElement.</summary>
	public static InputElement Button(string name, Transform parent, float x, float y, float w = 3, float h = 1)
	{
		GameObject go = Obj(name, parent, x, y);
		// The box is w by h and 0.2 deep, with a default size of 3 by 1.
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, 0.2f);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<InputElement>();
	}

	/// <summary>A text mesh shown through the game's MultiText.</summary>
	public static MultiText Text(string name, Transform parent, float x, float y, string text = "")
	{
		// A Label whose object also carries MultiText.
		GameObject go = Label(name, parent, x, y, text);
		return go.AddComponent<MultiText>();
	}

	/// <summary>A fixed text.</summary>
	public static GameObject Label(string name, Transform parent, float x, float y, string text)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<tk2dTextMesh>().text = text;
		return go;
	}

	/// <summary>Blank art: an object with a renderer.</summary>
	public static GameObject Sprite(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>
	/// Adds T to the object holding c and returns the new component.
	/// </summary>
	static T On<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();

	/// <summary>
	/// A named integer setting whose default is the value given here.
	/// </summary>
	static DefaultInt Setting(string name, int value) => new DefaultInt { name = name, defaultedValue = value };

	/// <summary>The coin balance, through the game's TotalCoinsText.</summary>
	static void Coins(Transform parent, float x, float y) => On<TotalCoinsText>(parent).text = Anchored(Text("Coins", parent, x, y), ScreenRelativePosition.Anchor.TOP_LEFT);

	/// <summary>Kept at its screen edge or corner by the game's ScreenRelativePosition.</summary>
	static T Anchored<T>(T c, ScreenRelativePosition.Anchor anchor) where T : Component
	{
		// Returns the same component, so the call can wrap a builder inline.
		On<ScreenRelativePosition>(c).anchor = anchor;
		return c;
	}

	/// <summary>The yes/no prompt; it hides itself on waking.</summary>
	public static Notification Prompt(Transform parent)
	{
		// The prompt sits 2 in front of its parent. Yes is at x 1.6 and No at x -1.6. The accept
		// and yes fields name the same object, and so do the deny and no fields.
		Notification n = Obj("Notification", parent, 0, 0, -2).AddComponent<Notification>();
		n.titleText = Text("PromptTitle", n.transform, 0, 2);
		n.bodyText = Text("PromptBody", n.transform, 0, 1);
		n.acceptButton = Button("YesButton", n.transform, 1.6f, -1.5f, 2.5f, 1);
		n.denyButton = Button("NoButton", n.transform, -1.6f, -1.5f, 2.5f, 1);
		n.yesButton = n.acceptButton.gameObject;
		n.noButton = n.denyButton.gameObject;
		return n;
	}

	// ---- windows ----------------------------------------------------------------------------------------

	static void Menu(Transform w)
	{
		MenuWindow m = On<MenuWindow>(w);
		// The title text is read from the game's build settings when the scene is built.
		m.title = Label("Title", w, -4.5f, 3.5f, GameSettings.instance.buildSettings.gameName);
		m.playButton = Button("PlayButton", w, -4.5f, 1.5f);
		m.optionsButton = Button("OptionsButton", w, -4.5f, 0.2f);
		m.moreGamesButton = Button("MoreGamesButton", w, -4.5f, -1.1f);
		m.challengeButton = Button("ChallengeButton", w, -4.5f, -2.4f);
		// The four buttons run down from y 1.5 to -2.4, 1.3 apart.
		m.buttons = new[] { m.playButton.gameObject, m.optionsButton.gameObject, m.moreGamesButton.gameObject, m.challengeButton.gameObject };
		m.blood = new[] { Sprite("Blood", w, -4, 3) };
		// On returns the new ButtonSoundPress, and the next line fetches it again to give it its
		// sound.
		On<ButtonSoundPress>(m.playButton).button = m.playButton;
		m.playButton.GetComponent<ButtonSoundPress>().sound = new AudioClip();
		SpriteColorPress press = On<SpriteColorPress>(m.playButton);
		press.button = m.playButton;
		// The play button also gets a tk2dSprite, which SpriteColorPress is given as its sprite.
		press.sprite = On<tk2dSprite>(m.playButton);
		PlayHavenIcon badge = Sprite("PlayHavenBadge", w, 6, 4).AddComponent<PlayHavenIcon>();
		badge.target = badge.gameObject;
		badge.text = Text("PlayHavenCount", badge.transform, 0, 0);
		GameObject gameCenter = Obj("GameCenter", w, 6, -4);
		InputElement gc = Button("GameCenterButton", gameCenter.transform, 0, 0, 1, 1);
		On<GameCenterButton>(gc).button = gc;
		Coins(w, -6, 4);
	}

	static void Loading(Transform w)
	{
		On<LoadingWindow>(w);
		Label("LoadingText", w, 0, 0, "Loading...");
	}

	static void CarSelect(Transform w)
	{
		CarSelectWindow c = On<CarSelectWindow>(w);
		// Reads CarManager when the scene is built. The order of allCars sets both the selectable
		// car types and their views, which are 8 apart at y -30.
		CarDetails[] cars = CarManager.GetInstance().allCars;
		c.selectableCars = cars.Select(d => d.type).ToArray();
		c.targets = new Transform[cars.Length];
		for (int i = 0; i < cars.Length; i++)
		{
			c.targets[i] = Obj("View_" + cars[i].type, w, i * 8, -30, -6).transform;
			GameObject car = Sprite("Car_" + cars[i].type, w, i * 8, -30, 0);
			CarSelectPriceTag price = car.AddComponent<CarSelectPriceTag>();
			price.type = cars[i].type;
			price.text = Text("Price_" + cars[i].type, car.transform, 0, 1.5f);
		}
		// The car camera starts at the first car's view position, (0, -30, -6).
		c.carCamera = Obj("CarCamera", w, 0, -30, -6).AddComponent<CarSelectCamera>();
		c.carCamera.gameObject.AddComponent<Camera>();

		// The tag is stored on the window and kept in a local for its children.
		CarDetailsTag tag = c.tag = Obj("CarTag", w, 4, 0).AddComponent<CarDetailsTag>();
		Transform t = tag.transform;
		tag.lockedObject = Sprite("Locked", t, 0, 2.5f);
		tag.costText = Text("CarCost", t, 0, 2);
		tag.titleText = Text("CarTitle", t, 0, 1.2f);
		tag.bodyText = Text("CarBody", t, 0, 0.6f);
		tag.ammoCountText = Text("CarAmmo", t, 0, 0);
		tag.bonusText = Text("CarBonus", t, 0, -0.6f);
		// Five armor sprites at x -1 to 1, 0.5 apart.
		tag.armorArrows = Enumerable.Range(0, 5).Select(i => Sprite("Armor" + i, t, -1 + 0.5f * i, -1.2f)).ToArray();
		tag.gunWoman = Sprite("GunWoman", t, -2, -2);
		tag.clown = Sprite("Clown", t, 2, -2);

		c.trackSelector = Obj("TrackSelector", w, 0, 0);
		c.trackSelectorMenu = Obj("TrackMenu", c.trackSelector.transform);
		c.tracks = new LevelUnlockTAg[Levels.Length];
		// One default cost per level, in Levels order. The setting names are numbered from 1:
		// trackCost_1 to trackCost_3.
		int[] costs = { 0, 50000, 100000 };
		for (int i = 0; i < Levels.Length; i++)
		{
			// Track tags are 20 apart inside the track menu.
			LevelUnlockTAg track = c.tracks[i] = Obj("Track_" + Levels[i], c.trackSelectorMenu.transform, 20 * i, 0.5f).AddComponent<LevelUnlockTAg>();
			track.levelName = Levels[i];
			track.cost = Setting("trackCost_" + (i + 1), costs[i]);
			track.costText = Text("TrackCost_" + Levels[i], track.transform, 0, -1);
			Sprite("Lock", track.transform, 0, 1);
			Label("TrackName", track.transform, 0, 0, Levels[i]);
		}
		c.trackSelectButton = Button("TrackSelectButton", c.trackSelector.transform, 0, -2.5f);

		c.playButton = Button("PlayButton", w, 4, -3.2f, 2.5f, 1);
		c.backButton = Button("BackButton", w, -6, -4, 2.5f, 1);
		c.shopButton = Button("ShopButton", w, -6, 2.5f, 2.5f, 1);
		c.upgradesButton = Button("UpgradesButton", w, -6, 1, 2.5f, 1);
		CarSelectionArrows arrows = On<CarSelectionArrows>(w);
		arrows.leftButton = Button("LeftArrow", w, -2.5f, -3.2f, 1.5f, 1.5f);
		arrows.rightButton = Button("RightArrow", w, 2.5f, -3.2f, 1.5f, 1.5f);
		arrows.carSelectWindow = c;
		c.levelSelectTitle = Label("LevelSelectTitle", w, 0, 4.2f, "Choose a track");
		c.carSelectTitle = Label("CarSelectTitle", w, 0, 4.2f, "Choose a car");
		c.purchaseWarning = Prompt(w);
		Coins(w, -6, 4);
	}

	static void GameOver(Transform w)
	{
		GameOverWindow g = On<GameOverWindow>(w);
		Label("GameOverTitle", w, 0, 4.2f, "Game over");
		// Counts are in a column at x -2 and coin totals at x 2, on rows 3, 2 and 1. The coins won
		// sit at y 0.
		g.countDistanceText = Text("Distance", w, -2, 3);
		g.countKillsText = Text("Kills", w, -2, 2);
		g.countCollectedText = Text("Collected", w, -2, 1);
		g.totalDistance = Text("DistanceCoins", w, 2, 3);
		g.totalKills = Text("KillCoins", w, 2, 2);
		g.totalCollected = Text("CollectedCoins", w, 2, 1);
		g.totalCoins = Text("CoinsWon", w, 2, 0);
		g.bestScore = Text("Best", w, 0, -1);
		// Four 3-wide buttons at x -4.5, -1.5, 1.5 and 4.5 meet edge to edge from -6 to 6.
		g.replayButton = Button("ReplayButton", w, -4.5f, -3);
		g.selectCarButton = Button("CarSelectButton", w, -1.5f, -3);
		g.backButton = Button("MenuButton", w, 1.5f, -3);
		g.shopButton = Button("ShopButton", w, 4.5f, -3);
		Coins(w, -6, 4);
	}

	static void ChallengeOver(Transform w)
	{
		ChallengeOverWindow c = On<ChallengeOverWindow>(w);
		c.statusText = Text("Status", w, 0, 3.5f);
		c.yourScoreText = Text("YourScore", w, -2, 2);
		c.theirScoreText = Text("TheirScore", w, 2, 2);
		c.bonusCoinsText = Text("BonusCoins", w, 0, 1);
		c.totalCoinsText = Text("CoinsWon", w, 0, 0);
		c.replayButton = Button("ReplayButton", w, -5.5f, 1);
		// Both sprites are children of the replay button.
		c.tryAgainSprite = Sprite("TryAgain", c.replayButton.transform);
		c.newChallengeSprite = Sprite("NewChallenge", c.replayButton.transform);
		c.facebookButton = Button("FacebookButton", w, -5.5f, -0.3f);
		c.backButton = Button("MenuButton", w, -5.5f, -1.6f);
		c.shopButton = Button("ShopButton", w, -5.5f, -2.9f);
		Coins(w, -6, 4);
	}

	static void Shop(Transform w)
	{
		ShopWindow s = On<ShopWindow>(w);
		s.backButton = Button("BackButton", w, -6, -4, 2.5f, 1);
		s.leftArrow = Button("LeftArrow", w, -6.5f, 0, 1.5f, 1.5f);
		s.rightArrow = Button("RightArrow", w, 6.5f, 0, 1.5f, 1.5f);
		s.notification = Prompt(w);
		// The shop view sits at the window's centre. The upgrades view is 40 to the right, outside
		// the 15-unit-wide camera view.
		Transform shop = Obj("ShopView", w).transform;
		s.shopView = shop;
		Label("ShopTitle", shop, 0, 4.2f, "Coins");
		On<RawplotImpression>(shop).name = "ShopImpression";
		// Every pack value except NONE, in enum order.
		IAPManager.IAP[] packs = ((IAPManager.IAP[])Enum.GetValues(typeof(IAPManager.IAP))).Where(p => p != IAPManager.IAP.NONE).ToArray();
		for (int i = 0; i < packs.Length; i++)
		{
			// Two columns at x -3 and 3, with rows 2.2 apart going down from y 2. For example, i 2
			// gives (-3, -0.2).
			InputElement b = Button("Buy_" + (int)packs[i], shop, -3 + 6 * (i % 2), 2 - 2.2f * (i / 2));
			PurchaseButton p = On<PurchaseButton>(b);
			p.typeAndroid = p.typeIOS = IAPManager.GetIAP(packs[i]);
			p.amountText = Text("Amount_" + (int)packs[i], b.transform, 0, 0.3f);
			p.costText = Text("Cost_" + (int)packs[i], b.transform, 0, -0.3f);
		}
		GameObject free = Obj("FreeCoins", shop, 0, -2.6f);
		// destoryTarget is the wrapper object, not the button.
		On<FreeCoinsButton>(Button("FreeCoinsButton", free.transform, 0, 0)).destoryTarget = free;
		Transform upgrades = Obj("UpgradesView", w, 40, 0).transform;
		s.upgradesView = upgrades;
		UpgradeButtons(upgrades, s.notification);
		Coins(w, -6, 4);
	}

	/// <summary>Health, damage and coin upgrades in three tiers each, every tier locked until the one before.</summary>
	static void UpgradeButtons(Transform parent, Notification notification)
	{
		Label("UpgradesTitle", parent, 0, 4.2f, "Upgrades");
		UpgradeButton.UpgradeType[] types = { UpgradeButton.UpgradeType.HEALTH, UpgradeButton.UpgradeType.DAMAGE, UpgradeButton.UpgradeType.COINS };
		int[] costs = { 10000, 25000, 50000 };
		for (int row = 0; row < types.Length; row++)
		{
			// Cleared for each row, so each row's first tier has no previous upgrade and tiers
			// chain only within their own row.
			UpgradeButton previous = null;
			for (int tier = 1; tier <= 3; tier++)
			{
				// Tiers sit at x -4, 0 and 4. The rows HEALTH, DAMAGE and COINS sit at y 2.5, 0.5
				// and -1.5.
				InputElement b = Button("Upgrade_" + types[row] + "_" + tier, parent, -4 + 4 * (tier - 1), 2.5f - 2 * row);
				UpgradeButton u = On<UpgradeButton>(b);
				u.element = b;
				u.type = types[row];
				// The multiplier is 1 + 0.25 * tier: 1.25, 1.5 and 1.75.
				u.multi = 1 + 0.25f * tier;
				u.previousUpgrade = previous;
				u.rawPlotTracking = On<RawplotButton>(b);
				u.rawPlotTracking.name = "BuyUpgrade";
				u.notification = notification;
				// The cost setting is named by tier alone, so tier n has the same setting in every
				// row.
				u.cost = Setting("upgradeCost_" + tier, costs[tier - 1]);
				u.valueText = Text("Value_" + types[row] + "_" + tier, b.transform, 0, 0.3f);
				u.costText = Text("Cost_" + types[row] + "_" + tier, b.transform, 0, -0.3f);
				previous = u;
			}
		}
	}

	static void Options(Transform w)
	{
		OptionsWindow o = On<OptionsWindow>(w);
		Label("OptionsTitle", w, 0, 4.2f, "Options");
		o.backButton = Button("BackButton", w, -6, -4, 2.5f, 1);
		o.soundButton = Button("SoundButton", w, 0, 1.5f);
		// Both labels are children of the sound button at its centre, and the how-to-play labels
		// are built the same way.
		o.soundOn = Label("SoundOn", o.soundButton.transform, 0, 0, "Sound: on");
		o.soundOff = Label("SoundOff", o.soundButton.transform, 0, 0, "Sound: off");
		o.howToPlayButton = Button("HowToPlayButton", w, 0, 0);
		o.howToPlayOn = Label("HowToPlayOn", o.howToPlayButton.transform, 0, 0, "How to play: on");
		o.howToPlayOff = Label("HowToPlayOff", o.howToPlayButton.transform, 0, 0, "How to play: off");
		// The help button loads the HowToPlay resource that RegisterResources registers.
		LoadResourceAction help = On<LoadResourceAction>(w);
		help.target = Button("HelpButton", w, 0, -1.5f);
		help.window = "HowToPlay";
	}
}
