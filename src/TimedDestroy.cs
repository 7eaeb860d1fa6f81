using UnityEngine;

/// <summary>
/// Destroys its object lifeTime seconds after it starts.
/// </summary>
public class TimedDestroy : MonoBehaviour {
	public float lifeTime = 1f;

	void Start() {
		Destroy(gameObject, lifeTime);
	}
}
