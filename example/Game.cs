// The start's track scenes and the prefabs and resources of a run: cars (body, wheels, weapons), the AI car,
// items, road sections, scenery, rockets and explosions, the settings-driven CarManager, skidmarks, the
// sprite index, the material settings. Art is blank.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Only the Body child of each car is put on this layer; the car's root object stays on the
	/// default layer.
	/// </summary>
	public const int CarLayer = 9;  // the layer the game's AI searches for cars (1 << 9)

	/// <summary>
	/// Prefab handles that Prefabs fills once. Later builders read them, so explosion is assigned
	/// before the rockets and road sections that refer to it, and rocket and missile are assigned
	/// before any Car.
	/// </summary>
	static GameObject explosion, rocket, missile, coin, health, ammo, aiCar, heavyAiCar, pointsText;
	static GameObject[] roadSections;

	/// <summary>
	/// RegisterAll calls this before it registers any scene or resource, so every scene builder and
	/// the CarManager resource find these fields already set.
	/// </summary>
	static void Prefabs()
	{
		explosion = EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("Explosion");
			// One second outlasts the three-frame Explode animation at 12 frames a second, which
			// takes 0.25 s.
			go.AddComponent<TimedDestroy>().lifeTime = 1f;
			WithSprite(go, Art, "Explosion1");
			go.AddComponent<AnimatedGeekSprite>().currentAnimation = Explode();
			go.AddComponent<AudioSource>();
			return go;
		});
		// The rocket has damage 1 and radius 3. The missile has damage 4 and radius 5. Both have
		// speed 60 and force 100.
		rocket = Rocket("Rocket", 1f, 3f);
		missile = Rocket("Missile", 4f, 5f);
		coin = Item("Coin", false);
		health = Item("HealthPack", false);
		// noSpin is inverted into Item.spin, so only the ammo box is built with spin off.
		ammo = Item("AmmoBox", true);
		// Neither AI car gets a launcher, and both get the AI driver and shooter. The heavy one
		// has health 4 instead of 2.
		aiCar = Car("AiCar", 2, false, true);
		heavyAiCar = Car("HeavyAiCar", 4, false, true);
		pointsText = EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("PointsText");
			go.AddComponent<tk2dTextMesh>();
			go.AddComponent<MultiText>();
			return go;
		});
		// The two sections mirror each other. A has its barrel at x 3.2 and its rock at x -3.5,
		// and B has the reverse, so the obstacles change sides from one section to the next.
		roadSections = new[] { RoadSection("RoadA", 3.2f, -3.5f), RoadSection("RoadB", -3.2f, 3.5f) };
	}

	/// <summary>
	/// The explosion field is read when this prefab is built, so Prefabs assigns it before calling
	/// Rocket. The rigidbody is kinematic and has no gravity, so the rocket is neither pulled down
	/// nor pushed by forces, but its sphere collider still takes part in collisions.
	/// </summary>
	static GameObject Rocket(string name, float damage, float radius) => EngineHost.Prefab(() =>
	{
		GameObject go = new GameObject(name);
		Rocket r = go.AddComponent<Rocket>();
		r.speed = 60;
		r.damage = damage;
		r.explosionRadius = radius;
		r.explosionForce = 100;
		r.explosion = explosion;
		go.AddComponent<SphereCollider>().radius = 0.25f;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		return go;
	});

	/// <summary>A pickup: a trigger the car's body touches, spinning, with a shadow.</summary>
	static GameObject Item(string name, bool noSpin) => EngineHost.Prefab(() =>
	{
		GameObject go = new GameObject(name);
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = 0.6f;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Item>().spin = !noSpin;
		// The shadow is a child sprite carrying ItemShadow, so it is created and moved together
		// with the pickup.
		Sprite("Shadow", go.transform).AddComponent<ItemShadow>();
		return go;
	});

	/// <summary>One stretch of road with an explosive barrel and a rock that kills what rams it.</summary>
	static GameObject RoadSection(string name, float barrelX, float rockX) => EngineHost.Prefab(() =>
	{
		GameObject go = new GameObject(name);
		Sprite("Asphalt", go.transform);
		// The barrel sits at z 20 and the rock at z 36 along the section. Scenery puts both at
		// height 0.5.
		GameObject barrel = Scenery("Barrel", go.transform, barrelX, 20);
		Damagable d = barrel.AddComponent<Damagable>();
		// The barrel has health 1 and score value 100. The rock below has 5 and 250.
		d.health = 1;
		d.scoreValue = 100;
		Bomb bomb = barrel.AddComponent<Bomb>();
		// The Bomb is wired to the barrel's own Damagable and to the shared explosion prefab built
		// first in Prefabs.
		bomb.damage = d;
		bomb.spawn = explosion;
		bomb.destroyOriginal = true;
		bomb.playSound = new AudioClip();
		// The rock sends 10 impact damage, compared with the 0.5 that every car sends.
		KillerScenery rock = Scenery("Rock", go.transform, rockX, 36).AddComponent<KillerScenery>();
		rock.health = 5;
		rock.scoreValue = 250;
		rock.useImpactDamage = true;
		rock.impactDamageAmountSend = 10;
		return go;
	});

	/// <summary>
	/// Shared by barrel and rock: a sprite at height 0.5 with a box collider and a kinematic
	/// rigidbody, so it collides without being moved by impacts.
	/// </summary>
	static GameObject Scenery(string name, Transform parent, float x, float z)
	{
		GameObject go = Sprite(name, parent, x, 0.5f, z);
		go.AddComponent<BoxCollider>();
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		return go;
	}

	/// <summary>
	/// A car: body (rigidbody, a collider on a child on the car layer), four wheels, Car with its curves,
	/// Damagable, ArmedCar with a gun and (for a player's car) a missile launcher; an AI car also drives
	/// and shoots by itself.
	/// </summary>
	public static GameObject Car(string name, float health, bool launcher, bool ai, int ammo = 0) => EngineHost.Prefab(() =>
	{
		// The root carries the rigidbody (mass 10, drag 1), and the visible body and its collider
		// hang beneath it.
		GameObject go = new GameObject(name);
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.mass = 10;
		rb.drag = 1;
		// The 1.6 by 1 by 3 box collider sits on this child, and only this child is moved to
		// CarLayer.
		GameObject body = Sprite("Body", go.transform);
		body.layer = CarLayer;
		body.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1, 3);
		Car car = go.AddComponent<Car>();
		// Torque falls from 12 at 0 to 8 at 7000 on the curve's x axis. Gear ratio keys run -1 and
		// 1 at 3, then 2 at 2, 3 at 1.4 and 4 at 1.
		car.torqueCurve = new AnimationCurve(new Keyframe(0, 12), new Keyframe(7000, 8));
		car.gearRatios = new AnimationCurve(new Keyframe(-1, 3), new Keyframe(1, 3), new Keyframe(2, 2), new Keyframe(3, 1.4f), new Keyframe(4, 1));
		car.downForceCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		// Steering falls from 1 at 0 to 0.4 at 1. The break curve stays flat at 1.
		car.stearCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.4f));
		car.breakCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
		car.engineNoise = new AudioClip();
		// The wheels are in the order FL, FR, RL, RR. The front pair at z 1.1 steer and the rear
		// pair at z -1.1 do not. All four are powered.
		car.wheels = new[] { Wheel(go, "WheelFL", -0.8f, 1.1f, true), Wheel(go, "WheelFR", 0.8f, 1.1f, true), Wheel(go, "WheelRL", -0.8f, -1.1f, false), Wheel(go, "WheelRR", 0.8f, -1.1f, false) };
		Damagable damage = go.AddComponent<Damagable>();
		damage.health = health;
		// Only AI cars carry a score value (500). Player cars and the sidekick carry 0.
		damage.scoreValue = ai ? 500 : 0;
		damage.useImpactDamage = true;
		damage.impactDamageAmountSend = 0.5f;
		ArmedCar armed = go.AddComponent<ArmedCar>();
		armed.car = car;
		// The AI gun's reload value is 1.5, against 0.25 for every other car's gun. The primary
		// gun is given ammo 0.
		armed.primaryWeapon = Gun(go, car, "Gun", rocket, ai ? 1.5f : 0.25f, 0);
		// Only the CarManager player cars pass launcher true, with ammo 2 plus their armor.
		if (launcher) armed.secondaryWeapon = Gun(go, car, "Launcher", missile, 1f, ammo);
		// The shadow sprite sits 0.45 below the root and follows the root transform.
		Sprite("CarShadow", go.transform, 0, -0.45f).AddComponent<CarShadow>().follow = go.transform;
		// The sidekick passes ai false and gets its own driver and gunner in Sidekick instead.
		if (ai)
		{
			SimpleAiCar driver = go.AddComponent<SimpleAiCar>();
			driver.control = car;
			driver.damage = damage;
			// The shooter is fetched rather than added. It is given the primary gun, a maxDistance
			// of 25 and forward firing.
			AiWeaponController shooter = go.GetComponent<AiWeaponController>();
			shooter.control = armed.primaryWeapon;
			shooter.maxDistance = 25;
			shooter.type = AiWeaponController.FireType.FORWARD;
		}
		return go;
	});

	static CarWheelDef Wheel(GameObject car, string name, float x, float z, bool front)
	{
		// Each wheel collider is a child at height -0.1 with radius 0.4. Its visual is a child of
		// the collider, and CarWheel holds a reference to that collider.
		WheelCollider collider = Obj(name, car.transform, x, -0.1f, z).AddComponent<WheelCollider>();
		collider.radius = 0.4f;
		Sprite(name + "Visual", collider.transform).AddComponent<CarWheel>().wheel = collider;
		return new CarWheelDef { wheel = collider, isSteered = front, isPowered = true };
	}

	/// <summary>A weapon on the car's body, firing from a muzzle ahead of the body, with its loop sound and flash.</summary>
	static Weapon Gun(GameObject car, Car owner, string name, GameObject shot, float reload, int ammo)
	{
		// Weapon goes on the car root, so a car with a launcher carries two Weapon components,
		// which ArmedCar tells apart by its primary and secondary fields.
		Weapon w = car.AddComponent<Weapon>();
		w.car = owner;
		w.projectile = shot;
		w.reloadSpeed = reload;
		// Ammo and maxAmmo start equal. For example, the Ice Cream car (armor 4) gets a launcher
		// holding 6 of 6.
		w.ammo = w.maxAmmo = ammo;
		// The muzzle is 3.2 ahead of the root and 0.5 up, past the front of the 3-long body at z
		// 1.5. The name picks x: 0 for "Gun", 0.5 for anything else.
		GameObject muzzle = Obj(name + "Muzzle", car.transform, name == "Gun" ? 0 : 0.5f, 0.5f, 3.2f);
		w.parent = muzzle.transform;
		// The looping sound source lives on the muzzle, not on the car root.
		w.loopSound = muzzle.AddComponent<AudioSource>();
		w.loopSound.clip = new AudioClip();
		w.loopSound.loop = true;
		MuzzleFlashAnimate flash = Sprite(name + "Flash", muzzle.transform).AddComponent<MuzzleFlashAnimate>();
		// There are three barrel points across the muzzle at x -0.1, 0 and 0.1, all children of
		// the muzzle.
		flash.barrels = new[] { Obj("Barrel0", muzzle.transform, -0.1f).transform, Obj("Barrel1", muzzle.transform).transform, Obj("Barrel2", muzzle.transform, 0.1f).transform };
		return w;
	}

	// ---- a track ----------------------------------------------------------------------------------------

	/// <summary>
	/// A track scene: the GameWindow at the world's origin with the road, spawners and the following game
	/// camera; its HUD far below the road under its own GUI camera.
	/// </summary>
	static void Game(string level, int n)
	{
		GameObject root = new GameObject(level);
		GameWindow g = root.AddComponent<GameWindow>();
		g.stats = new GameStats();
		// Track n gets a level distance of 1000 * (n + 1): GameWindow 1000, Desert 2000, Canyon
		// 3000.
		g.levelDistance = 1000 * (n + 1);
		Transform w = root.transform;
		// CarPosition is the one transform that the camera, road, barrier and every spawner track.
		// g.carPosition must be set here, because Spawner reads it later.
		Transform track = Obj("CarPosition", w).transform;
		g.carPosition = track;

		// The main camera sits 6 up and 10 back, is tagged MainCamera, follows the track transform
		// at height 6, and carries the scene's AudioListener.
		GameObject cam = Obj("MainCamera", w, 0, 6, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraFollow follow = cam.AddComponent<CameraFollow>();
		follow.target = track;
		follow.height = 6;
		cam.AddComponent<GameCamera>().game = g;
		cam.AddComponent<AudioListener>();

		// The road generator builds from the two mirrored sections and tracks the same
		// CarPosition.
		RoadGenerator road = Obj("Road", w).AddComponent<RoadGenerator>();
		road.trackTransform = track;
		road.sections = roadSections;
		RoadSegment barrier = Sprite("Barrier", w, 5, 0).AddComponent<RoadSegment>();
		barrier.trackTransform = track;

		CarSpawner spawner = Obj("CarSpawner", w).AddComponent<CarSpawner>();
		// The light AI car uses spawn distance 0. The heavy one uses 0.3 and spawns in front. At
		// most 3 cars, with a spawnTime of 5.
		spawner.details = new[]
		{
			new CarSpawnDetails { prefab = aiCar, impulse = 150, spawnDistancePercent = 0 },
			new CarSpawnDetails { prefab = heavyAiCar, impulse = 150, spawnDistancePercent = 0.3f, spawn = CarSpawnDetails.SpawnType.INFRONT },
		};
		spawner.maxCars = 3;
		spawner.spawnTime = 5;
		spawner.trackTransform = track;
		spawner.game = g;
		spawner.deathMaterial = new Material(Shader.Find("Diffuse"));
		// The spawnTime values are 1 for coins, 7 for health and 5 for ammo, each measured against
		// the same track transform.
		Spawner<ItemSpawner>("CoinSpawner", w, coin, 1, g);
		Spawner<HealthSpawner>("HealthSpawner", w, health, 7, g);
		Spawner<AmmoSpawner>("AmmoSpawner", w, ammo, 5, g);
		// Only the third level (Canyon, n 2) gets the sidekick car.
		if (n == 2) Sidekick(w, track);

		// The HUD sits 1000 below the road. It must take the GUI layer before GuiCamera runs,
		// because GuiCamera culls by its parent's layer and Obj gives every later child that
		// layer.
		Transform hud = Obj("HUD", w, 0, -1000, 0).transform;
		hud.gameObject.layer = LayerMask.NameToLayer("GUI");
		GuiCamera(hud);
		g.uiContainer = hud.gameObject;
		// The score text is pinned top left and the restart button top right. The distance and
		// ammo texts are not anchored.
		g.coinsText = Anchored(Text("ScoreText", hud, -4, 4.3f), ScreenRelativePosition.Anchor.TOP_LEFT);
		g.distanceText = Text("DistanceText", hud, 0, 4.3f);
		g.ammoText = Text("AmmoText", hud, 4, 4.3f);
		GameHealthDisplay bar = Obj("HealthBar", hud, -4, 3.5f).AddComponent<GameHealthDisplay>();
		bar.game = g;
		bar.bar = Sprite("Bar", bar.transform);
		bar.shake = bar.transform;
		g.healthBar = bar.transform;
		g.restartButton = Anchored(Button("RestartButton", hud, 6.5f, 4.3f, 1.5f, 1), ScreenRelativePosition.Anchor.TOP_RIGHT);

		// The 11 by 7 steer area at (-2, -1) spans x -7.5 to 3.5 and y -4.5 to 2.5. The 3-wide
		// fire and missile buttons at x 5.8 start at x 4.3, so the boxes do not overlap.
		InputElement steer = Button("SteerArea", hud, -2, -1, 11, 7);
		CarControl control = On<CarControl>(steer);
		control.game = g;
		control.visual = Sprite("SteeringWheel", hud, -5.5f, -3.5f).transform;
		FireControl fire = On<FireControl>(Anchored(Button("FireButton", hud, 5.8f, -3, 3, 2), ScreenRelativePosition.Anchor.BOTTOM_RIGHT));
		fire.game = g;
		// This uses the same component as the fire button. isPrimary false is the only field set
		// differently.
		FireControl launch = On<FireControl>(Anchored(Button("MissileButton", hud, 5.8f, -0.5f, 3, 2), ScreenRelativePosition.Anchor.RIGHT_CENTER));
		launch.game = g;
		launch.isPrimary = false;

		g.howToPlayContainer = Button("HowToPlay", hud, 0, 0, 15, 10);
		// Button placed the cover at z 0. Moving it to -1 puts this 15 by 10 box one unit nearer
		// the GUI camera at z -10 than the other HUD elements.
		g.howToPlayContainer.transform.localPosition = new Vector3(0, 0, -1);
		// Both how-to-play texts sit at the container's centre and each gets a renderer.
		g.howToPlayA = Label("HowToPlayA", g.howToPlayContainer.transform, 0, 0, "Drag to steer, hold the buttons to fire");
		g.howToPlayA.AddComponent<MeshRenderer>();
		g.howToPlayB = Label("HowToPlayB", g.howToPlayContainer.transform, 0, 0, "Pick up coins, ammo and health");
		g.howToPlayB.AddComponent<MeshRenderer>();
		g.introTextReady = Label("Ready", hud, 0, 1, "Ready");
		g.introTextGo = Label("Go", hud, 0, -1, "Go!");
		// displayText is given the points text prefab itself, not a copy.
		g.displayText = pointsText;
	}

	/// <summary>
	/// T selects the ItemSpawner subtype. The method reads g.carPosition, so it must run after that
	/// field is set.
	/// </summary>
	static void Spawner<T>(string name, Transform w, GameObject item, float every, GameWindow g) where T : ItemSpawner
	{
		T s = Obj(name, w).AddComponent<T>();
		s.itemPrefab = item;
		s.trackTransform = g.carPosition;
		s.spawnTime = every;
		s.game = g;
	}

	/// <summary>A friendly car that keeps by the player and shoots the AI cars.</summary>
	static void Sidekick(Transform w, Transform track)
	{
		// Car builds a prefab and Instantiate makes the live copy placed in the level. Because ai
		// is false, no AI driver or shooter was added.
		GameObject go = Instantiate(Car("Sidekick", 6, false, false));
		go.transform.parent = w;
		// The level root stays at the origin, so this world position is also the car's place
		// relative to w.
		go.transform.position = new Vector3(-3, 0.5f, 5);
		AICarController driver = go.AddComponent<AICarController>();
		driver.control = go.GetComponent<Car>();
		driver.target = track;
		AiSidekick gunner = go.AddComponent<AiSidekick>();
		gunner.control = go.GetComponent<ArmedCar>().primaryWeapon;
		gunner.maxDistance = 25;
	}

	/// <summary>
	/// Object.Instantiate returns an Object, so the result is cast back to GameObject.
	/// </summary>
	static GameObject Instantiate(GameObject prefab) => (GameObject)Object.Instantiate(prefab);

	// ---- resources ---------------------------------------------------------------------------------------

	static readonly (CarDetails.CarType type, int cost, int armor, int speed, string title, string body, string bonus)[] carList =
	{
		(CarDetails.CarType.MONSTER_TRUCK, 0, 3, 2, "Monster Truck", "Big wheels, one gun", "No bonus"),
		(CarDetails.CarType.RACER, 20000, 2, 5, "Racer", "Fast and light", "+Speed"),
		(CarDetails.CarType.MAFIA, 40000, 3, 3, "Mafia", "She shoots back", "+Missiles"),
		(CarDetails.CarType.ICE_CREAM, 60000, 4, 2, "Ice Cream", "Heavy and sweet", "+Armor"),
	};

	/// <summary>
	/// Each resource is registered as a factory, so its prefab is built through EngineHost only
	/// when that factory runs.
	/// </summary>
	static void RegisterResources()
	{
		EngineHost.RegisterResource("CarManager", () => EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("CarManager");
			// Builds one CarDetails per carList row. coinValue is a setting named coinValue_ plus
			// the type, defaulting to the row's cost. Armor a gives secondary ammo 2 + a, cap 4 +
			// 2a and car health 6 + 2a. For the Monster Truck (armor 3) that is ammo 5, cap 10 and
			// health 12.
			go.AddComponent<CarManager>().allCars = carList.Select(c => new CarDetails
			{
				type = c.type, armorRating = c.armor, speedRating = c.speed, coinValue = Setting("coinValue_" + c.type, c.cost),
				descriptionTitle = c.title, descriptionBody = c.body, bonusText = c.bonus,
				secondaryAmmo = 2 + c.armor, secondaryAmmoCap = 4 + 2 * c.armor,
				prefab = Car(c.type.ToString(), 6 + 2 * c.armor, true, false, 2 + c.armor),
			}).ToArray();
			return go;
		}));
		EngineHost.RegisterResource("Skidmarks", () => EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("Skidmarks");
			go.AddComponent<Skidmarks>();
			return go;
		}));
		EngineHost.RegisterResource("MaterialManager", () => EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("MaterialManager");
			MaterialManager m = go.AddComponent<MaterialManager>();
			// All four quality tiers get the same two materials, Road then Car.
			m.lowSettings = Materials("Road", "Car");
			m.medSettings = Materials("Road", "Car");
			m.highSettings = Materials("Road", "Car");
			m.vhighSettings = Materials("Road", "Car");
			return go;
		}));
		EngineHost.RegisterResource("HowToPlay", () => EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("HowToPlay");
			// This help prefab removes itself after 5 seconds.
			go.AddComponent<TimedDestroy>().lifeTime = 5;
			Label("HelpPageA", go.transform, 0, 0.5f, "Drag to steer, hold the buttons to fire");
			Label("HelpPageB", go.transform, 0, -0.5f, "Pick up coins, ammo and health");
			return go;
		}));
		EngineHost.RegisterResource("GeekSprites", () =>
		{
			GeekSpriteIndex index = new GeekSpriteIndex();
			// The game's own collection is added first, so index 0 is the collection that the
			// Explode animation's frames name.
			index.collections.Add(Sprites(Art, "Explosion1", "Explosion2", "Explosion3", "Panel", "PanelEdge", "PanelCorner"));
			index.collections[0].animations.Add(Explode());
			index.collections.Add(Sprites("GamenetGeekSprites", "FacebookShareButton", "FacebookConnectButton", "Tick", "Button",
				"MenuChallenge", "MenuPvP", "MenuLeaderboard", "MenuFacebook", "MenuFriends", "MenuGames", "MenuLogin"));
			return index;
		});
	}

	/// <summary>
	/// Each name gives one Diffuse material with that name and a blank 4 by 4 texture, in argument
	/// order.
	/// </summary>
	static MaterialManager.MaterialSetting[] Materials(params string[] names) =>
		names.Select(n => new MaterialManager.MaterialSetting { material = new Material(Shader.Find("Diffuse")) { name = n, mainTexture = new Texture2D(4, 4) } }).ToArray();

	/// <summary>A sprite collection of blank unit quads on a blank atlas.</summary>
	static GeekSpriteCollection Sprites(string name, params string[] sprites)
	{
		// All sprites share one 64 by 64 atlas. Each sprite is a unit quad from (0,0) to (1,1)
		// with matching UVs, white vertices and a declared size of 64 by 64, and its name is
		// passed as both name arguments.
		Texture2D atlas = new Texture2D(64, 64);
		GeekSpriteCollection c = new GeekSpriteCollection { niceName = name, managerGUID = name, atlas = atlas };
		c.defaultMaterial = new Material(Shader.Find("Unlit/Transparent")) { mainTexture = atlas };
		foreach (string s in sprites)
		{
			QuadData q = new QuadData
			{
				topLeft = new VertData(new Vector3(0, 1, 0), new Vector2(0, 1), Color.white),
				topRight = new VertData(new Vector3(1, 1, 0), new Vector2(1, 1), Color.white),
				bottomRight = new VertData(new Vector3(1, 0, 0), new Vector2(1, 0), Color.white),
				bottomLeft = new VertData(new Vector3(0, 0, 0), new Vector2(0, 0), Color.white),
			};
			c.sprites.Add(new GeekSpriteData(q, s, s, 64, 64));
		}
		return c;
	}

	/// <summary>The game's own sprite collection.</summary>
	public const string Art = "GameSprites";

	/// <summary>
	/// Three frames, Explosion1 to Explosion3, at 12 frames a second, all from the Art collection.
	/// </summary>
	static GeekSpriteAnimation Explode() => new GeekSpriteAnimation
	{
		name = "Explode", frameRate = 12,
		sprites = Enumerable.Range(1, 3).Select(i => new AnimatedGeekSpriteReference(Art, "Explosion" + i)).ToList(),
	};

	/// <summary>A GeekSprite showing a sprite of the index.</summary>
	public static GeekSprite WithSprite(GameObject go, string collection, string sprite)
	{
		// Adds a new GeekSprite to go and points it at the sprite by collection and sprite name,
		// without checking that the index holds it.
		GeekSprite s = go.AddComponent<GeekSprite>();
		s.sprite = new GeekSpriteReference(collection, sprite);
		return s;
	}
}
