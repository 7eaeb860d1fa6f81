/*
 * Touch as an input. It keeps the latest Touch passed in through SetTouch, and both the id
 * (fingerId) and the position come from that copy.
 */
using UnityEngine;

public class TouchInput : BaseInput
{
	private Touch touch;
	
	public TouchInput(Touch touch, CameraInputHandler camera) : base(touch.position, camera)
	{
		this.touch = touch;
	}

	public void SetTouch (Touch newTouch)
	{
		this.touch = newTouch;
	}

	public override int getId ()
	{
		return touch.fingerId;
	}
	
	public override Vector2 GetPosition ()
	{
		return touch.position;
	}
}
