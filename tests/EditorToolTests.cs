/*
 * Calls editor context-menu methods by reflection on live components and checks what they leave
 * behind: the packer atlasing a prefab's textures and remapping UVs, car curve save and load,
 * skidmark generators per powered wheel, box collider fitting, and filling and sorting material
 * settings. Part builds mesh objects from one shared sprite, so every part starts with the same
 * UVs, and Copy and Uv read back the single live renderer of a name.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The editor's context-menu tools, run as the editor runs them on a component.</summary>
public class EditorToolTests : TestWorld
{
	/// <summary>
	/// Finds the named instance method whether public or not and invokes it with no arguments, as
	/// the editor's context menu would.
	/// </summary>
	static void Menu(object o, string method) => o.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, null);

	/// <summary>
	/// The blank texture's size is what tells the packed textures apart in the packing test.
	/// </summary>
	static Material Mat(string shader, int size) => new Material(Shader.Find(shader)) { mainTexture = new Texture2D(size, size) };

	static void Part(string name, Transform parent, Material material, float x = 0, float y = 0)
	{
		GameObject go = Scenes.Obj(name, parent, x, y);
		Mesh mesh = new Mesh();
		// Each part's mesh is filled from the first sprite of that collection, so all parts share
		// its vertices and UVs before packing.
		GeekSpriteIndex.GetCollection("GamenetGeekSprites").sprites[0].data.CreateTo(ref mesh);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
	}

	/// <summary>
	/// Single throws unless exactly one live renderer has that name, so each name must be unique
	/// among live objects.
	/// </summary>
	static MeshRenderer Copy(string name) => Object.FindObjectsOfType(typeof(MeshRenderer)).Cast<MeshRenderer>().Single(r => r.name == name);

	static Vector2 Uv(string name, int i) => Copy(name).GetComponent<MeshFilter>().sharedMesh.uv[i];

	[Fact]
	public void PackAtlasesTexturesAndRemapsUVs()
	{
		Material small = Mat("Diffuse", 16), other = Mat("Other", 8);
		GameObject props = EngineHost.Prefab(() =>
		{
			Transform root = new GameObject("Props").transform;
			Part("Small", root, small);
			Part("Big", root, Mat("Diffuse", 32));
			// A different material holding Small's texture; the packer places that texture once,
			// so Small and Again end with equal UVs.
			Part("Again", root, new Material(Shader.Find("Diffuse")) { mainTexture = small.mainTexture });
			// Its shader differs from the target material's, and the asserts below expect it left
			// unpacked with its own material.
			Part("Other", root, other);
			return root.gameObject;
		});
		CompileTimePacker packer = new GameObject("Packer").AddComponent<CompileTimePacker>();
		packer.packItems = new[] { props };
		packer.targetMaterial = new Material(Shader.Find("Diffuse"));
		packer.textureSize = 64;
		Menu(packer, "Fix");
		// Worked: Small spans x 0 to 16 and Big starts at 19, 16 plus a 3 pixel gap, ending at 51;
		// the height is the taller texture's 32, so Small's top UV is 16/32 = 0.5.
		Assert.Equal((51, 32), (packer.texture.width, packer.texture.height));
		Assert.Same(packer.texture, packer.targetMaterial.mainTexture);
		Assert.Equal(new[] { new Vector2(16 / 51f, 0.5f), new Vector2(16 / 51f, 0.5f), new Vector2(19 / 51f, 0), new Vector2(1, 1) }, new[] { Uv("Small", 1), Uv("Again", 1), Uv("Big", 3), Uv("Other", 1) });
		Assert.Equal(new[] { packer.targetMaterial, packer.targetMaterial, packer.targetMaterial, other }, new[] { "Small", "Big", "Again", "Other" }.Select(n => Copy(n).sharedMaterial));
		// The prefab's own part keeps its material, so the packer changed only the live copies.
		Assert.Same(small, props.transform.Find("Small").GetComponent<MeshRenderer>().sharedMaterial);
	}

	[Fact]
	public void CarCurvesAndSkidmarkTools()
	{
		Car a = ((GameObject)Object.Instantiate(CarManager.GetInstance().allCars[0].prefab)).GetComponent<Car>();
		Car b = ((GameObject)Object.Instantiate(CarManager.GetInstance().allCars[1].prefab)).GetComponent<Car>();
		a.torqueCurve = new AnimationCurve(new Keyframe(0, 5), new Keyframe(100, 9));
		Menu(a, "SaveCurves");
		a.torqueCurve.AddKey(new Keyframe(50, 1));
		// b's torque curve shows only the two keys set before AddKey, so saving takes a snapshot
		// rather than keeping a's curve.
		Menu(b, "LoadCurves");
		Assert.Equal(new[] { 0f, 100 }, b.torqueCurve.keys.Select(k => k.time));
		Assert.Equal(a.gearRatios.keys.Select(k => k.value), b.gearRatios.keys.Select(k => k.value));
		Assert.NotSame(a.gearRatios, b.gearRatios);
		b.wheels[1].isPowered = b.wheels[3].isPowered = false;
		Menu(b, "AddSkidMarkGenerators");
		Skidmarks[] marks = Object.FindObjectsOfType(typeof(Skidmarks)).Cast<Skidmarks>().ToArray();
		Assert.Equal(new[] { b.wheels[0].wheel, b.wheels[2].wheel }, marks.Select(m => m.wheel));
		Object.Destroy(b.gameObject);
		Wait(Frame * 2);
		Assert.True(marks.All(m => m == null));
	}

	[Fact]
	public void ColliderAndMaterialTools()
	{
		GameObject button = Scenes.Obj("Button", null);
		BoxCollider box = button.AddComponent<BoxCollider>();
		Part("Left", button.transform, null, -1, 0);
		Part("Right", button.transform, null, 2, 1);
		Menu(button.AddComponent<InputElement>(), "MatchBoxCollider");
		Assert.Equal((new Vector3(4, 2, 0.1f), Vector3.zero), (box.size, box.center));
		var manager = new GameObject("Materials").AddComponent<MaterialManager>();
		manager.lowSettings = manager.medSettings = manager.vhighSettings = new MaterialManager.MaterialSetting[0];
		Material road = Mat("Diffuse", 4);
		road.name = "Road";
		// The second setting already names a shader, which UpdateSettings must keep, while the
		// first takes both shader and texture from its material.
		manager.highSettings = new[] { new MaterialManager.MaterialSetting { material = road }, new MaterialManager.MaterialSetting { material = new Material(null) { name = "Car" }, shader = Shader.Find("Kept") } };
		Menu(manager, "UpdateSettings");
		Assert.Equal((road.shader, road.mainTexture), (manager.highSettings[0].shader, manager.highSettings[0].texture));
		Assert.Equal("Kept", manager.highSettings[1].shader.name);
		Menu(manager, "Sort");
		Assert.Equal(new[] { "Car", "Road" }, manager.highSettings.Select(s => s.material.name));
	}
}
