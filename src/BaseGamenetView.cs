using UnityEngine;
using GamenetAPI;

/// <summary>
/// Base of the overlay's panels. isAlive is true from Opened to Closed, so request callbacks that
/// arrive later are ignored; Closed destroys the panel, as each showing makes a new one.
/// </summary>
public class BaseGamenetView : MonoBehaviour, IGamenetOverlayView {

	protected GamenetOverlay overlay {
		get { return GamenetOverlay.instance; }
	}

	protected GamenetClientAPI client {
		get { return GamenetClientAPI.instance; }
	}

	protected bool isAlive = false;

	public virtual void Opened()
	{
		isAlive = true;
	}

	public virtual void Closed()
	{
		isAlive = false;
		Destroy(gameObject);
	}

	public GameObject GetParent()
	{
		return gameObject;
	}
}
