using UnityEngine;

/// <summary>
/// A panel the Gamenet overlay shows: told when it is shown and when it has slid out, and giving the
/// object the overlay moves.
/// </summary>
public interface IGamenetOverlayView {
	void Opened();
	void Closed();
	GameObject GetParent();
}
