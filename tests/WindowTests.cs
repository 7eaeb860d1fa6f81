using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The window manager.</summary>
public class WindowTests : TestWorld
{
	[Fact]
	public void LoadFindAndCloseAWindow()
	{
		Boot();
		WindowManager m = WindowManager.defaultManager;
		OptionsWindow loaded = null;
		m.LoadWindow<OptionsWindow>("OptionsWindow", w => loaded = w);
		Assert.True(m.isLoading);
		Wait(1);
		Assert.False(m.isLoading);
		Assert.Same(loaded, m.getWindowOfType<OptionsWindow>());
		Assert.Equal(new[] { typeof(MenuWindow), typeof(OptionsWindow) }, m.windows.Select(w => w.GetType()));
		loaded.Close();
		Wait(Frame);
		Assert.True(loaded == null && m.getWindowOfType<OptionsWindow>() == null);
	}

	[Fact]
	public void OneWindowPerType()
	{
		Boot();
		WindowManager m = WindowManager.defaultManager;
		EngineHost.RegisterScene("Popup", () => new GameObject("Popup").AddComponent<Window>().windowType = Window.Type.message);
		EngineHost.RegisterScene("Toast", () => new GameObject("Toast").AddComponent<TempWindow>());
		foreach (string scene in new[] { "Popup", "Toast", "Popup", "Toast" })
		{
			m.LoadWindow<Window>(scene, null);
			Wait(0.2f);
		}
		Window popup = m.getWindowOfType<Window>();
		Assert.Equal(new[] { typeof(MenuWindow), typeof(TempWindow), typeof(Window), typeof(TempWindow) }, m.windows.Select(w => w.GetType()));
		m.openWindow(popup);
		Assert.Equal(4, m.windows.Count);
		Assert.Single(Object.FindObjectsOfType(typeof(Window)), w => w.GetType() == typeof(Window));
	}
}
