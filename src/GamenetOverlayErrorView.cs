using UnityEngine;

/// <summary>
/// Shown instead of a panel when the overlay cannot be used: out of date, disabled or offline.
/// </summary>
public class GamenetOverlayErrorView : BaseGamenetView {

	public tk2dTextMesh errorText;

	public void SetError(string error)
	{
		errorText.text = error;
		errorText.Commit();
	}
}
