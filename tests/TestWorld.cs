using System;
using System.Linq;
using GamenetAPI;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh world with the start's scenes registered, a fresh online service, and the
/// game started as the engine starts it (the first scene, whose InitWindow opens the menu).
/// </summary>
public abstract class TestWorld
{
	protected const float Frame = 1f / 30f;

	protected TestWorld()
	{
		EngineHost.Reset();
		GamenetClientAPI.Reset();
		EngineHost.SetScreen(480, 320);
		Scenes.RegisterAll();
		// The game's statics outlive a world: the coin balance, the input cameras and their switch.
		typeof(ScoreHandler).GetField("currentScore", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		((System.Collections.IList)typeof(GlobalCameraInputHandler).GetField("cameras", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		GlobalCameraInputHandler.SetEnabled(true);
		// A reset sends no OnDisable, so handlers of the last world stay on the static events: drop them.
		foreach (Type t in typeof(GameWindow).Assembly.GetTypes().Concat(typeof(IABAndroidManager).Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters))
			foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) f.SetValue(null, null);
	}

	/// <summary>Loads the first scene and runs until the menu is open.</summary>
	protected void Boot()
	{
		EngineHost.LoadScene(Scenes.First);
		Wait(1f);
	}

	protected static void Wait(float seconds) => EngineHost.Run(seconds, Frame);

	protected static void Tap(string name)
	{
		Assert.True(Program.ScreenPoint(name) != null, "no live element " + name);
		Program.Tap(name);
	}

	protected static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

	protected static bool IsOpen<T>() where T : Window => WindowManager.defaultManager.windows.Any(w => w is T);
}
