using UnityEngine;
using System;

/// <summary>
/// Waits delay seconds, then runs over duration seconds with its easing and calls onComplete
/// before removing itself. A bare DTween changes nothing, so it serves as a timer.
/// </summary>
public class DTween : MonoBehaviour {
	public enum Easing {
		LINEAR,
		EASEOUTSINE,
		EASEOUTBACK
	}

	public float delay = 0f;
	public float duration = 0.5f;
	public Easing easing = Easing.LINEAR;
	public Action onComplete;

	private float time = 0f;

	protected void Update() {
		time += Time.deltaTime;
		if (time < delay) return;
		float t = duration > 0f ? Mathf.Clamp01((time - delay) / duration) : 1f;
		Apply(Ease(t));
		if (t < 1f) return;
		if (onComplete != null) onComplete();
		Destroy(this);
	}

	/// <summary>
	/// Sets the tweened value at eased progress t, 0 at the start and 1 at the end.
	/// </summary>
	protected virtual void Apply(float t) {
	}

	float Ease(float t) {
		switch (easing) {
			case Easing.EASEOUTSINE: return Mathf.Sin(t * Mathf.PI * 0.5f);
			// Overshoots past 1 near the end, then settles back on it.
			case Easing.EASEOUTBACK: t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
			default: return t;
		}
	}

	public void completeDestroy() {
		Destroy(gameObject);
	}
}
