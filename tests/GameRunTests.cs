/*
 * Plays full runs through the Flow helpers: each test starts a run on the first car and track,
 * then moves items, AI cars and the player's health directly and steps the engine to check the
 * HUD, steering, weapons, scoring, pickups, spawning and the game over window. Spawned polls frame
 * by frame for an item of a given prefab, and DriveInto teleports it onto the player so pickups
 * happen without steering.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The run, combat, pickups, game over.</summary>
public class GameRunTests : Flow
{
	/// <summary>
	/// Marks the how-to-play screens as seen so StartRun's countdown leads straight into driving;
	/// the first test clears it again to see the screens.
	/// </summary>
	public GameRunTests() => PlayerPrefs.SetInt("HowToPlay_Seen", 1);

	/// <summary>The next live item of that spawner's prefab, waiting for one to appear.</summary>
	static Item Spawned(string name, GameWindow game)
	{
		// Checks up to 600 frames, stepping one frame after each miss; live copies carry Unity's
		// (Clone) suffix on the prefab name.
		for (int i = 0; i < 600; i++, EngineHost.Step(Frame))
		{
			Item item = Object.FindObjectsOfType(typeof(Item)).Cast<Item>().FirstOrDefault(it => it.name == name + "(Clone)");
			if (item != null) return item;
		}
		throw new Xunit.Sdk.XunitException("no " + name);
	}

	static void DriveInto(Item item, GameWindow game)
	{
		// Waits two frames after the teleport before the caller checks the pickup's effect.
		item.transform.position = game.playerCar.transform.position;
		Wait(Frame * 2);
	}

	[Fact]
	public void HowToPlayThenCountdownThenTheCarDrivesUnderTheHud()
	{
		PlayerPrefs.SetInt("HowToPlay_Seen", 0);
		GameWindow game = StartRun(countDown: false);
		// The first tap swaps screen A for B; the second closes them and stores the seen flag.
		Assert.True(game.howToPlayA.renderer.enabled && !game.howToPlayB.renderer.enabled);
		Tap("HowToPlay");
		Assert.True(!game.howToPlayA.renderer.enabled && game.howToPlayB.renderer.enabled);
		Tap("HowToPlay");
		Assert.Equal(1, PlayerPrefs.GetInt("HowToPlay_Seen"));
		Wait(1);
		// One second after the screens close the countdown still holds the car kinematic, with no
		// distance and no skidmarks.
		Assert.True(game.playerCar.rigidbody.isKinematic && game.stats.distanceCovered == 0);
		Assert.Empty(Object.FindObjectsOfType(typeof(Skidmarks)).Cast<Skidmarks>().SelectMany(m => m.GetComponent<MeshFilter>().mesh.vertices));
		Wait(6);
		Assert.False(game.playerCar.rigidbody.isKinematic);
		Assert.True(game.playerCar.transform.position.z > 50);
		Assert.Equal(Mathf.RoundToInt(game.stats.distanceCovered).ThousandSeperate(), Text("DistanceText"));
		Assert.Equal(game.currentScore.ThousandSeperate(), Text("ScoreText"));
		Assert.Equal("5/5", Text("AmmoText"));
		Assert.True(Camera.main.transform.position.z < game.playerCar.transform.position.z);
		// Pieces under the road generator must already reach more than 48 units past the car.
		Assert.True(Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == Find<RoadGenerator>().transform).Max(t => t.position.z) > game.playerCar.transform.position.z + 48);
		Skidmarks[] marks = Object.FindObjectsOfType(typeof(Skidmarks)).Cast<Skidmarks>().ToArray();
		Assert.Equal(game.playerCar.car.wheels.Count(w => w.isPowered), marks.Length);
		Assert.NotEmpty(marks[0].GetComponent<MeshFilter>().mesh.vertices);
		for (int i = 0; i < 30 && game.playerCar.car.gear < 2; i++) Wait(1);
		Assert.True(game.playerCar.car.gear > 1);
	}

	[Fact]
	public void SteeringFollowsTiltUnlessTouchedAndStaysInsideTheLanes()
	{
		GameWindow game = StartRun();
		Car car = game.playerCar.car;
		// Tilt of (0, 0.4, -1) puts the steering target 0.6 left of the car; a touch beside the
		// wheel then overrides tilt with a target 0.75 to the right.
		EngineHost.SetAcceleration(new Vector3(0, 0.4f, -1));
		Wait(Frame);
		Assert.Equal(car.transform.position.x - 0.6f, car.target.x, 1);
		Vector3 wheel = Find<GlobalCameraInputHandler>().camera.WorldToScreenPoint(Find<CarControl>().visual.position);
		EngineHost.TouchDown(new Vector2(wheel.x + 60, wheel.y));
		Wait(Frame);
		EngineHost.TouchMove(new Vector2(wheel.x + 61, wheel.y));
		Wait(Frame);
		Assert.Equal(car.transform.position.x + 0.75f, car.target.x, 1);
		// Moved far right to x 6, both the steering target and the camera are held at limitRight.
		car.transform.position = new Vector3(6, car.transform.position.y, car.transform.position.z);
		Wait(Frame);
		Assert.Equal(game.limitRight, car.target.x);
		Assert.Equal(game.limitRight, Camera.main.transform.position.x);
		EngineHost.TouchUp();
		Wait(Frame);
	}

	[Fact]
	public void HeldFireShootsRocketsThatKillTheCarAheadForItsScore()
	{
		GameWindow game = StartRun();
		// An AI car 12 ahead dies within one second of held fire, counted as one kill worth 500
		// and leaving an explosion.
		Damagable ai = AiCarAhead(game, 12);
		Hold("FireButton", 1);
		Assert.True(ai.isDead());
		Assert.Equal(1, game.stats.kills);
		Assert.Equal(500, game.stats.killValue);
		Assert.NotNull(Live("Explosion(Clone)"));
		Wait(0.5f);
		// A car only 3.2 ahead is expected at health 2 after one frame of fire.
		Damagable atMuzzle = AiCarAhead(game, 3.2f);
		Hold("FireButton", Frame);
		Assert.Equal(2f, atMuzzle.health);
	}

	[Fact]
	public void KillsScoreCarsSceneryAndBombsOnlyWhileThePlayerLives()
	{
		GameWindow game = StartRun();
		Weapon gun = game.playerCar.primaryWeapon;
		int kills = game.stats.kills, value = game.stats.killValue;
		// Worked: a car killed by the gun adds 500, a car killed by scenery 250 and the bomb 100;
		// the crate adds neither kill nor value, giving 3 kills and 850.
		AiCarAhead(game, 20).ApplyDamage(10, gun);
		AiCarAhead(game, 25).ApplyDamage(10, Find<KillerScenery>());
		Bomb bomb = Find<Bomb>();
		bomb.damage.ApplyDamage(10, gun);
		new GameObject("Crate").AddComponent<Damagable>().ApplyDamage(20, gun);
		Assert.Equal(kills + 3, game.stats.kills);
		Assert.Equal(value + 500 + 250 + 100, game.stats.killValue);
		Wait(Frame);
		Assert.True(bomb == null);
		Assert.NotNull(Live("Explosion(Clone)"));
		// Once the player is dead, further kills are not counted.
		game.playerDamage.health = 0;
		AiCarAhead(game, 30).ApplyDamage(10, gun);
		Assert.Equal(kills + 3, game.stats.kills);
	}

	[Fact]
	public void AiCarsSpawnAndAreRemovedOnceLeftBehind()
	{
		GameWindow game = StartRun();
		CarSpawner spawner = Find<CarSpawner>();
		for (int i = 0; i < 300 && spawner.cars.Count == 0; i++) Wait(Frame);
		SimpleAiCar ai = spawner.cars[0];
		// Spawned cars appear more than 25 ahead; moved 10 behind the player, one is dropped from
		// the list with its control off at once and destroyed within 3 seconds.
		Assert.True(ai.transform.position.z > game.playerCar.transform.position.z + 25);
		ai.transform.position = game.playerCar.transform.position - new Vector3(0, 0, 10);
		Wait(Frame);
		Assert.DoesNotContain(ai, spawner.cars);
		Assert.False(ai.control.enabled);
		Wait(3);
		Assert.True(ai == null);
		// With every detail set to spawn behind and spawnTime zeroed, a single step spawns exactly
		// one car, already under control.
		foreach (CarSpawnDetails d in spawner.details) d.spawn = CarSpawnDetails.SpawnType.BEHIND;
		spawner.cars.Clear();
		spawner.spawnTime = 0;
		EngineHost.Step(Frame);
		Assert.True(spawner.cars.Single().control.enabled);
	}

	[Fact]
	public void DrivingOverACoinCollectsTwoHundred()
	{
		GameWindow game = StartRun();
		Item coin = Spawned("Coin", game);
		int collected = game.stats.coinsCollected;
		DriveInto(coin, game);
		Assert.True(coin == null);
		Assert.Equal(collected + 1, game.stats.coinsCollected);
		// Score is kill value plus 200 per coin plus the whole distance times 4.5, floored; a
		// distance of 10.9 counts as 10 and gives 45.
		Assert.Equal(game.stats.killValue + 200 * game.stats.coinsCollected + Mathf.FloorToInt(Mathf.FloorToInt(game.stats.distanceCovered) * 4.5f), game.currentScore);
	}

	[Fact]
	public void MissilesSpendAmmoThatPickupsRefillUpToMaxAndHealthCaps()
	{
		GameWindow game = StartRun();
		// No AI cars are spawned, so missiles hit nothing; 6 seconds of held fire empties all 5.
		Find<CarSpawner>().maxCars = 0;
		Weapon launcher = game.playerCar.secondaryWeapon;
		Hold("MissileButton", 6);
		Assert.Equal("0/5", Text("AmmoText"));
		Assert.False(launcher.CanFire());
		// A box adds one missile below the maximum and nothing at 5.
		DriveInto(Spawned("AmmoBox", game), game);
		Assert.Equal(1, launcher.ammo);
		Item box = Spawned("AmmoBox", game);
		launcher.ammo = 5;
		DriveInto(box, game);
		Assert.Equal(5, launcher.ammo);
		Damagable player = game.playerDamage;
		Item pack = Spawned("HealthPack", game);
		player.health = player.maxHealth - 2;
		DriveInto(pack, game);
		// A pack heals 1.5, from maxHealth - 2 to maxHealth - 0.5, while from maxHealth - 1 it
		// stops at maxHealth; the bar's x scale is the health fraction.
		Assert.Equal(player.maxHealth - 0.5f, player.health);
		Assert.Equal(player.health / player.maxHealth, Find<GameHealthDisplay>().bar.transform.localScale.x, 3);
		pack = Spawned("HealthPack", game);
		player.health = player.maxHealth - 1;
		DriveInto(pack, game);
		Assert.Equal(player.maxHealth, player.health);
	}

	[Fact]
	public void DeathAwardsTheScoreKeepsTheBestAndCountsUp()
	{
		GameWindow game = StartRun();
		Wait(2);
		// Lethal damage with no source; one frame later the score is already paid into the balance
		// and recorded as the best.
		game.playerDamage.ApplyDamage(1000, null);
		Wait(Frame);
		int award = game.currentScore;
		Assert.True(award > 0);
		Assert.Equal(award, Balance);
		Assert.Equal(award, GameWindow.bestScore);
		Wait(5);
		Assert.True(IsOpen<GameOverWindow>() && !IsOpen<GameWindow>());
		Assert.Equal(award.ThousandSeperate(), Text("CoinsWon"));
		Assert.Equal("Best: " + award.ThousandSeperate(), Text("Best"));
		Assert.Equal(award.ThousandSeperate(), Text("Coins"));
		Tap("ReplayButton");
		Wait(1.5f);
		Assert.True(IsOpen<GameWindow>() && !IsOpen<GameOverWindow>());
	}

	[Fact]
	public void AwardIsScoreTimesCoinBonusAndTheBestScoreOnlyRises()
	{
		// Worked: 500 kill value + floor(10.9) * 4.5 = 45 + 2 coins * 200 = 945, times the 1.5
		// bonus is 1417.5, floored to 1417, which beats the stored best of 1000.
		Player.coinMulti.current = 1.5f;
		PlayerPrefs.SetInt("BestScore_" + Scenes.Levels[0], 1000);
		GameWindow game = StartRun();
		game.playerDamage.health = 0;
		game.stats.killValue = 500;
		game.stats.coinsCollected = 2;
		game.stats.distanceCovered = 10.9f;
		Wait(Frame);
		Assert.Equal(Mathf.FloorToInt((500 + 45 + 400) * 1.5f), Balance);
		Assert.Equal(1417, GameWindow.bestScore);
		Assert.Equal(1417, GameWindow.bestOverallScore);
		// A lower value is ignored, so the best score only rises.
		GameWindow.bestScore = 1200;
		Assert.Equal(1417, GameWindow.bestScore);
	}

	[Fact]
	public void RestartEndsTheRunWithNoAward()
	{
		GameWindow game = StartRun();
		Wait(2);
		// Restart kills the player, but the run pays nothing, leaves the best at 0 and shows zero
		// coins and distance.
		Tap("RestartButton");
		Assert.True(game.playerDamage.isDead());
		Wait(5);
		Assert.True(IsOpen<GameOverWindow>());
		Assert.Equal(0, Balance);
		Assert.Equal(0, GameWindow.bestScore);
		Assert.Equal("0", Text("CoinsWon"));
		Assert.Equal("0", Text("Distance"));
	}

	[Theory]
	[InlineData("CarSelectButton")]
	[InlineData("MenuButton")]
	[InlineData("ShopButton")]
	public void GameOverButtonsLeadToCarSelectMenuAndUpgrades(string button)
	{
		StartRun().playerDamage.health = 0;
		Wait(3);
		Tap(button);
		Wait(1.5f);
		Assert.False(IsOpen<GameOverWindow>());
		// Car select and menu buttons open their windows; the shop button opens the shop on its
		// upgrades view.
		Assert.True(button == "CarSelectButton" ? IsOpen<CarSelectWindow>() : button == "MenuButton" ? IsOpen<MenuWindow>()
			: IsOpen<ShopWindow>() && ShopWindow.currentView == ShopWindow.View.UPGRADES);
	}
}
