using UnityEngine;

/// <summary>
/// Scales its object's local scale between two sizes.
/// </summary>
public class DScaleTween : DTween {
	private Vector3 from;
	private Vector3 to;

	public void scaleTo(Vector3 scale) {
		from = transform.localScale;
		to = scale;
	}

	/// <summary>
	/// Jumps to the given scale at once and grows or shrinks back to the current one.
	/// </summary>
	public void scaleFrom(Vector3 scale) {
		to = transform.localScale;
		from = scale;
		transform.localScale = from;
	}

	protected override void Apply(float t) {
		transform.localScale = from + (to - from) * t;
	}
}
