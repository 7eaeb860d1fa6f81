// The start: does the engine's part and no more. Registers the scenes and prefabs (Scenes), loads the first
// scene, then runs frames while it reads commands from standard input, one a line:
//   tap <object name> | drag <x1> <y1> <x2> <y2> | tilt <x> | type <field> <text> | wait <seconds>
//   texts | windows | quit
// The game's own log lines (Debug.Log) go to standard output. PlayerPrefs live in the file given as the
// first argument (default: prefs.txt next to the program), so coins carry over between runs. Before the first
// scene it puts the service operator's adverts and games into the stand-in server.
using System;
using System.IO;
using System.Linq;
using GamenetAPI;
using UnityEngine;

public static class Program
{
	const float Frame = 1f / 30f;

	public static int Main(string[] args)
	{
		EngineHost.SetScreen(480, 320);
		EngineHost.prefsPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "prefs.txt");
		Scenes.RegisterAll();
		GamenetServer server = GamenetClientAPI.instance.server;
		server.adverts.Add(new Advert { id = 1, title = "500 free coins", action = new RemoteAction { type = "coins", payload = "500" } });
		server.adverts.Add(new Advert { id = 2, title = "More games", action = new RemoteAction { type = "chartboost" } });
		server.games.Add(new Game { name = "Car combat", settings = { new GameSetting { title = "Cars: 3" }, new GameSetting { title = "Tracks: 2" } } });
		server.games.Add(new Game { name = "Road race", settings = { new GameSetting { title = "Leaderboards: on" } } });
		EngineHost.LoadScene(Scenes.First);
		EngineHost.Run(1f, Frame);
		string line;
		while ((line = Console.ReadLine()) != null && Command(line.Trim())) { }
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		Console.WriteLine("> " + line);
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				case "tap": Tap(string.Join(" ", w.Skip(1))); break;
				case "drag": Drag(new Vector2(ParseFloat(w[1]), ParseFloat(w[2])), new Vector2(ParseFloat(w[3]), ParseFloat(w[4]))); break;
				case "tilt": EngineHost.SetAcceleration(new Vector3(0, ParseFloat(w[1]), -1)); EngineHost.Step(Frame); break;
				case "type":
					Tap(w[1]);
					EngineHost.SetKeyboardText(string.Join(" ", w.Skip(2)));
					EngineHost.Step(Frame);
					break;
				case "wait": EngineHost.Run(ParseFloat(w[1]), Frame); break;
				case "texts":
					foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)))
						if (!string.IsNullOrEmpty(t.text) && (t.GetComponent<Renderer>() == null || t.GetComponent<Renderer>().enabled)) Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " | "));
					break;
				case "windows":
					foreach (Window win in WindowManager.defaultManager.windows) Console.WriteLine("  " + win.GetType().Name);
					break;
				default: Console.WriteLine("  unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine("  usage: tap <name> | drag x1 y1 x2 y2 | tilt x | type <field> <text> | wait s | texts | windows | quit");
		}
		return true;
	}

	static float ParseFloat(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>
	/// A touch down and up on the live object's collider centre, projected by the camera whose input handler
	/// casts on the object's layer (the one in the same hierarchy first).
	/// </summary>
	public static void Tap(string name)
	{
		Vector2? p = ScreenPoint(name);
		if (p == null) return;
		EngineHost.TouchDown(p.Value);
		EngineHost.Step(Frame);
		EngineHost.TouchUp();
		EngineHost.Step(Frame);
	}

	public static Vector2? ScreenPoint(string name)
	{
		Collider[] all = UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.gameObject.active && c.GetComponent<InputElement>() != null).ToArray();
		// By name (a copy's too), or by the sprite it shows (the overlay's menu buttons are copies of one prefab).
		Collider col = all.FirstOrDefault(c => c.name == name) ?? all.FirstOrDefault(c => c.name == name + "(Clone)")
			?? all.FirstOrDefault(c => c.GetComponent<GeekSprite>() != null && c.GetComponent<GeekSprite>().sprite?.textureGUID == name);
		if (col == null)
		{
			Console.WriteLine("  no live element " + name + "; live: " + string.Join(", ", all.Select(c => c.name).Distinct()));
			return null;
		}
		CameraInputHandler cam = UnityEngine.Object.FindObjectsOfType(typeof(CameraInputHandler)).Cast<CameraInputHandler>()
			.Where(h => h.gameObject.active && LayerMask.NameToLayer(h.layerMask) == col.gameObject.layer)
			.OrderBy(h => Root(h.transform) == Root(col.transform) ? 0 : 1).FirstOrDefault();
		if (cam == null)
		{
			Console.WriteLine("  no camera casts on the layer of " + name);
			return null;
		}
		BoxCollider box = col as BoxCollider;
		Vector3 centre = box != null ? col.transform.TransformPoint(box.center) : col.transform.position;
		Vector3 s = cam.camera.WorldToScreenPoint(centre);
		return new Vector2(s.x, s.y);
	}

	static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

	/// <summary>A touch down at a, moved to b over ten frames, then up.</summary>
	public static void Drag(Vector2 a, Vector2 b)
	{
		EngineHost.TouchDown(a);
		EngineHost.Step(Frame);
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.TouchMove(a + (b - a) * (i / 10f));
			EngineHost.Step(Frame);
		}
		EngineHost.TouchUp();
		EngineHost.Step(Frame);
	}
}
