using UnityEngine;

/// <summary>
/// The overlay's busy panel: shown with a message while a request runs.
/// </summary>
public class GamenetOverlayLoader : MonoBehaviour {

	public tk2dTextMesh text;

	public void SetLoadingMessage(string message)
	{
		text.text = message;
		text.Commit();
	}
}
