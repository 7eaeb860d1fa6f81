/*
 * Drives touches through the engine host at input elements and checks the actions they raise:
 * clicks, single-touch mode, global and singleton enable switches, the masked view camera and
 * scroll areas. Pad builds a private GUI camera with two logging buttons, and Touch spreads down,
 * move and up over three frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using A = InputElement.InputAction;

/// <summary>Touches onto elements, single touch, the mask, the enable switches, scrolling.</summary>
public class InputTests : Online
{
	static void Touch(Vector2 from, Vector2 to)
	{
		EngineHost.TouchDown(from);
		EngineHost.Step(Frame);
		EngineHost.TouchMove(to);
		EngineHost.Step(Frame);
		EngineHost.TouchUp();
		EngineHost.Step(Frame);
	}

	[Fact]
	public void ClickOnlyIfReleasedInPlace()
	{
		Boot();
		Wait(1);
		var got = new List<A>();
		Find<MenuWindow>().playButton.inputAction += (e, a, i) => got.Add(a);
		Vector2 p = Program.ScreenPoint("PlayButton").Value;
		// A 30 pixel drag still ends in UP but raises no CLICK; Distinct folds the repeated MOVE
		// actions.
		Touch(p, p + new Vector2(30, 0));
		Assert.Equal(new[] { A.DOWN, A.MOVE, A.UP }, got.Distinct());
		got.Clear();
		// Leaving the button by 100 pixels gives OUT and no UP, and the menu stays open.
		Touch(p, p + new Vector2(0, 100));
		Assert.Equal(new[] { A.DOWN, A.OUT }, got);
		Wait(1);
		Assert.True(IsOpen<MenuWindow>());
		got.Clear();
		// A 4 pixel move counts as in place, so CLICK follows and car select opens.
		Touch(p, p + new Vector2(4, 0));
		Assert.Equal(new[] { A.DOWN, A.MOVE, A.UP, A.CLICK }, got.Distinct());
		Wait(1);
		Assert.True(IsOpen<CarSelectWindow>());
	}

	/// <summary>A GUI pad of its own: a camera and buttons A and B that log their downs.</summary>
	static Transform Pad(List<string> downs)
	{
		// Placed at y 5000 on the GUI layer, apart from other scene content.
		GameObject root = Scenes.Obj("Pad", null, 0, 5000);
		root.layer = LayerMask.NameToLayer("GUI");
		Scenes.GuiCamera(root.transform);
		foreach (var (name, x) in new[] { ("A", -3f), ("B", 3f) })
			Scenes.Button(name, root.transform, x, 0).inputAction += (e, a, i) => { if (a == A.DOWN) downs.Add(e.name); };
		return root.transform;
	}

	[Fact]
	public void SingleTouchAndEnableSwitches()
	{
		var downs = new List<string>();
		// In single-touch mode the second simultaneous touch, on B, is ignored; a later tap on B
		// counts, and a tap while input is disabled does not.
		Pad(downs).gameObject.GetComponentInChildren<GlobalCameraInputHandler>().singleTouchMode = true;
		EngineHost.TouchDown(Program.ScreenPoint("A").Value, 0);
		EngineHost.TouchDown(Program.ScreenPoint("B").Value, 1);
		Wait(Frame);
		EngineHost.TouchUp(0);
		EngineHost.TouchUp(1);
		Wait(Frame * 2);
		Tap("B");
		GlobalCameraInputHandler.SetEnabled(false);
		Tap("A");
		GlobalCameraInputHandler.SetEnabled(true);
		Assert.Equal(new[] { "A", "B" }, downs);
		SingletonCameraInputHandler Make(bool replace) => ((GameObject)Object.Instantiate(EngineHost.Prefab(() =>
		{
			var h = new GameObject("S").AddComponent<SingletonCameraInputHandler>();
			h.removePrevious = replace;
			return h.gameObject;
		}))).GetComponent<SingletonCameraInputHandler>();
		// The second instance replaces the first; the third, made with removePrevious off, is
		// removed instead, leaving the second as the instance.
		var (first, second, third) = (Make(true), Make(true), Make(false));
		Wait(Frame);
		Assert.True(first == null && third == null && SingletonCameraInputHandler.instance == second);
		SingletonCameraInputHandler.SetEnabled(false);
		Assert.False(second.enabled);
		SingletonCameraInputHandler.SetEnabled(true);
	}

	[Fact]
	public void MaskPassesOnlyTouchesOnItsQuad()
	{
		var downs = new List<string>();
		EngineHost.RegisterScene("Masked", () =>
		{
			Transform pad = Pad(downs);
			MaskedViewCamera view = Scenes.Obj("View", pad).AddComponent<MaskedViewCamera>();
			// The mask quad spans x -4 to 0, covering button A at -3 but not B at 3.
			view.topLeft = new Vector3(-4, 0.8f, 0);
			view.bottomRight = new Vector3(0, -0.8f, 0);
			view.renderLayer = view.colliderLayer = "Default";
			view.passMaskToCamera = pad.gameObject.GetComponentInChildren<GlobalCameraInputHandler>();
		});
		EngineHost.LoadScene("Masked");
		Tap("A");
		Tap("B");
		Assert.Equal(new[] { "A" }, downs);
	}

	[Fact]
	public void ScrollDragMomentumAndBounds()
	{
		GameObject list = Scenes.Obj("List", Pad(new List<string>()), 0, 0);
		list.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
		ScrollArea area = list.AddComponent<ScrollTouchArea>().scrollArea;
		area.target = Scenes.Obj("Content", list.transform).transform;
		area.boundExtents = new Rect(-2, -2, 4, 4);
		area.contentExtents = new Rect(-2, -6, 4, 6);
		Transform content = area.target;
		// Worked: content spans y -6 to 0 and the bounds -2 to 2, so it settles at 2 where the
		// tops meet; its far end is 4, where -6 + 4 meets -2.
		Wait(3);
		Assert.Equal(2, content.localPosition.y, 2);
		Vector3 p = Find<GlobalCameraInputHandler>().camera.WorldToScreenPoint(list.transform.position);
		EngineHost.TouchDown(new Vector2(p.x, p.y));
		Wait(Frame);
		EngineHost.TouchMove(new Vector2(p.x, p.y + 32));
		Wait(Frame);
		float held = content.localPosition.y;
		Wait(0.5f);
		// While the finger stays down the content holds its dragged position.
		Assert.True(held < 1.6f && content.localPosition.y == held);
		EngineHost.TouchUp();
		Wait(3);
		Assert.Equal(2, content.localPosition.y, 2);
		area.momentumY = 0.3f;
		Wait(Frame);
		// Momentum of 0.3 moves the content 0.27 in the first frame, then decays below 0.001 with
		// the content stopped at the far bound.
		Assert.Equal(2.27f, content.localPosition.y, 2);
		Wait(4);
		Assert.True(area.momentumY < 0.001f);
		Assert.Equal(4, content.localPosition.y, 2);
	}
}
