using UnityEngine;

/// <summary>
/// One pointer (a finger or the mouse) held down on a CameraInputHandler.
/// </summary>
public interface IInput {
	int getId();
	Vector2 GetPosition();
	void Update();
	Vector2 DeltaMovement();
	bool IsConsideredClick();
	CameraInputHandler GetInputCamera();
}
