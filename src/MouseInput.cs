/*
 * Mouse pointer as an input. The id is fixed at construction, while the position is read live from
 * the mouse on every call.
 */
using UnityEngine;

public class MouseInput : BaseInput
{
	private int id;
	
	public MouseInput(int id, CameraInputHandler camera) : base(new Vector2(Input.mousePosition.x, Input.mousePosition.y), camera) {
		this.id = id;
	}	
	
	public override int getId ()
	{
		return this.id;
	}

	public override Vector2 GetPosition ()
	{
		return new Vector2(Input.mousePosition.x, Input.mousePosition.y); 
	}
}
