using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The paths a player takes: menu, car select, a run.</summary>
public abstract class Flow : TestWorld
{
	protected Flow()
	{
		ShopWindow.currentView = ShopWindow.View.SHOP;
		ShopWindow.backTarget = ShopWindow.BackTarget.CarSelect;
		GameWindow.currentLevel = Scenes.Levels[0];
		AudioListener.volume = 1;
		Random.InitState(1);
		typeof(CarSelectWindow).GetField("currentCarIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
	}

	/// <summary>The text shown by the live text mesh of that name.</summary>
	protected static string Text(string name) =>
		Object.FindObjectsOfType(typeof(tk2dTextMesh)).Cast<tk2dTextMesh>().Single(t => t.name == name).text;

	protected static GameObject Live(string name) =>
		Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

	protected static int Balance => ScoreHandler.GetInstance().getScore();

	protected static void SetBalance(int coins) => ScoreHandler.GetInstance().incrementScore(coins - Balance);

	protected void OpenCarSelect()
	{
		Boot();
		Tap("PlayButton");
		Wait(1);
		Assert.True(IsOpen<CarSelectWindow>());
	}

	/// <summary>Car select, Play on the first (free) car, the first track, then the countdown.</summary>
	protected GameWindow StartRun(bool countDown = true)
	{
		OpenCarSelect();
		Tap("PlayButton");
		Tap("TrackSelectButton");
		Wait(1);
		Assert.True(IsOpen<GameWindow>());
		if (countDown) Wait(3.5f);
		return GameWindow.instance;
	}

	protected static void Hold(string name, float seconds)
	{
		EngineHost.TouchDown(Program.ScreenPoint(name).Value);
		Wait(seconds);
		EngineHost.TouchUp();
		Wait(Frame * 2);
	}

	/// <summary>A live copy of the first AI car the track's spawner makes, placed at z ahead of the player.</summary>
	protected static Damagable AiCarAhead(GameWindow game, float z)
	{
		GameObject ai = (GameObject)Object.Instantiate(Find<CarSpawner>().details[0].prefab);
		ai.transform.position = game.playerCar.transform.position + new Vector3(0, 0, z);
		return ai.GetComponent<Damagable>();
	}
}
