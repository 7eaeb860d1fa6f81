using UnityEngine;

/// <summary>
/// Moves its object's local position between two points.
/// </summary>
public class DMoveTween : DTween {
	private Vector3 from;
	private Vector3 to;

	public void moveTo(Vector3 position) {
		from = transform.localPosition;
		to = position;
	}

	public void moveToRelative(Vector3 offset) {
		moveTo(transform.localPosition + offset);
	}

	/// <summary>
	/// Jumps to the offset at once and moves back to where the object was.
	/// </summary>
	public void moveFromRelative(Vector3 offset) {
		to = transform.localPosition;
		from = to + offset;
		transform.localPosition = from;
	}

	protected override void Apply(float t) {
		transform.localPosition = from + (to - from) * t;
	}
}
