/*
 * Checks the car select camera's easing and where ScreenRelativePosition places each anchor on a
 * 640 by 480 screen.
 */
using UnityEngine;
using Xunit;

/// <summary>Screen-relative layout and the car select camera.</summary>
public class LayoutTests : Flow
{
	[Fact]
	public void CarCameraSnapsThenEasesATenth()
	{
		OpenCarSelect();
		CarSelectWindow w = Find<CarSelectWindow>();
		Transform cam = w.carCamera.transform;
		Assert.Equal(w.targets[0].position, cam.position);
		Tap("LeftArrow");
		float gap = Vector3.Distance(w.targets[1].position, cam.position);
		Assert.InRange(gap, 5, 8);
		EngineHost.Step(Frame);
		// Each frame closes a tenth of the remaining gap.
		Assert.Equal(gap * 0.9f, Vector3.Distance(w.targets[1].position, cam.position), 3);
		Wait(3);
		Assert.Equal(0, Vector3.Distance(w.targets[1].position, cam.position), 2);
	}

	[Fact]
	public void AnchorsMoveByTheLostScreenEdges()
	{
		EngineHost.SetScreen(640, 480);
		var placed = new System.Collections.Generic.Dictionary<ScreenRelativePosition.Anchor, Transform>();
		EngineHost.RegisterScene("Layout", () =>
		{
			GameObject cam = new GameObject("LayoutCamera");
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<ScreenRelativeCamera>();
			foreach (ScreenRelativePosition.Anchor a in System.Enum.GetValues(typeof(ScreenRelativePosition.Anchor)))
			{
				ScreenRelativePosition p = new GameObject(a.ToString()).AddComponent<ScreenRelativePosition>();
				p.anchor = a;
				placed[a] = p.transform;
			}
		});
		EngineHost.LoadScene("Layout");
		Wait(Frame);
		// Worked: aspect 4/3 over 1.5 is 0.889, so 6.666 times 1.111 gives an orthographic size of
		// about 7.407, reused below.
		Assert.Equal(6.666f * (2 - (4 / 3f) / 1.5f), Find<ScreenRelativeCamera>().camera.orthographicSize, 3);
		float w = (19.998f - 2 * 7.40667f * 4 / 3f) / 2, h = (13.332f - 2 * 7.40667f) / 2;
		// Per-anchor signs, indexed by the enum's value; each anchor moves by half the width or
		// height lost against 19.998 by 13.332.
		var expected = new[] { (-1, 1), (0, 1), (1, 1), (-1, 0), (-1, -1), (0, -1), (1, -1), (1, 0), (0, 0) };
		foreach (var (a, t) in placed)
		{
			var (sx, sy) = expected[(int)a];
			Assert.Equal(-sx * w, t.position.x, 3);
			Assert.Equal(sy * -h, t.position.y, 3);
		}
	}
}
