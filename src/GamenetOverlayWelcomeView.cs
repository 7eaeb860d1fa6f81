/*
 * Fills the welcome panel's texts from the overlay's extension when it opens, and hides the
 * Facebook text and button, and the guest button, when the extension disables them. Button
 * handlers are attached while the panel is enabled, and an Activated tap picks the next step by
 * which button was tapped.
 */
using UnityEngine;

/// <summary>
/// What a guest sees first: the extension's intro texts, with buttons to log in, register, connect
/// to Facebook (when the extension enables it) or go on as a guest (when it allows guests).
/// </summary>
public class GamenetOverlayWelcomeView : BaseGamenetView {

	public tk2dTextMesh introText;
	public tk2dTextMesh facebookIntroText;

	public InputElement loginButton;
	public InputElement registerButton;
	public InputElement facebookButton;
	public InputElement guestButton;

	public override void Opened()
	{
		base.Opened();
		introText.text = overlay.extension.GetWelcomeIntroText();
		introText.Commit();
		facebookIntroText.text = overlay.extension.GetFacebookIntroText();
		facebookIntroText.Commit();
		// The Facebook intro text and the Facebook button share the same test, so they always show
		// or hide together.
		facebookIntroText.gameObject.SetActiveRecursively(overlay.extension.FacebookEnabled());
		facebookButton.gameObject.SetActiveRecursively(overlay.extension.FacebookEnabled());
		guestButton.gameObject.SetActiveRecursively(overlay.extension.AllowGuests());
	}

	/// <summary>
	/// Paired with OnDisable, so re-enabling the panel adds each handler again without ever
	/// doubling it.
	/// </summary>
	void OnEnable()
	{
		loginButton.inputAction += HandleInputAction;
		registerButton.inputAction += HandleInputAction;
		facebookButton.inputAction += HandleInputAction;
		guestButton.inputAction += HandleInputAction;
	}

	void OnDisable()
	{
		loginButton.inputAction -= HandleInputAction;
		registerButton.inputAction -= HandleInputAction;
		facebookButton.inputAction -= HandleInputAction;
		guestButton.inputAction -= HandleInputAction;
	}

	void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		// Only a finished tap counts; other actions from the buttons fall through here.
		if (action != InputElement.InputAction.Activated)
		{
			return;
		}
		if (element == loginButton)
		{
			overlay.ShowView<GamenetOverlayLoginView>();
		}
		else if (element == registerButton)
		{
			overlay.ShowView<GamenetOverlayRegisterView>();
		}
		else if (element == facebookButton)
		{
			// Starts the Facebook login without changing the overlay's view.
			FacebookWrapper.Login();
		}
		else if (element == guestButton)
		{
			overlay.ShowDefaultView();
		}
	}
}
