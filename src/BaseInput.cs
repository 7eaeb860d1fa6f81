using UnityEngine;

/// <summary>
/// Keeps where the input went down and where it was at the last Update, for the movement since
/// then and for telling a click (moved less than CLICK_DISTANCE pixels since down) from a drag.
/// </summary>
public abstract class BaseInput : IInput {
	public const float CLICK_DISTANCE = 10f;

	private Vector2 startPosition;
	private Vector2 lastPosition;
	private CameraInputHandler camera;

	public BaseInput(Vector2 startPosition, CameraInputHandler camera) {
		this.startPosition = startPosition;
		this.lastPosition = startPosition;
		this.camera = camera;
	}

	public abstract int getId();

	public abstract Vector2 GetPosition();

	public void Update() {
		lastPosition = GetPosition();
	}

	public Vector2 DeltaMovement() {
		return GetPosition() - lastPosition;
	}

	public bool IsConsideredClick() {
		return (GetPosition() - startPosition).magnitude < CLICK_DISTANCE;
	}

	public CameraInputHandler GetInputCamera() {
		return camera;
	}
}
