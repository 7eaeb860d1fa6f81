using UnityEngine;

/// <summary>
/// Base of the managers that live for the whole run: the object is kept across window loads.
/// </summary>
public class StaticScript : MonoBehaviour {

	protected virtual void Awake() {
		DontDestroyOnLoad(gameObject);
	}
}
