/*
 * Wires the view's submit and login buttons to handlers while the view is enabled. The login
 * button switches the overlay to the login view. The submit button checks the three fields in turn
 * and, if all pass, shows a loader and sends a RegisterRequest built from the field texts. The
 * callback always hides the loader. It alerts with the server's error description only when the
 * request failed and isAlive holds.
 */
using UnityEngine;
using GamenetAPI;

/// <summary>
/// Registers when every field validates, else alerts for the first invalid one; on success the
/// client signs the new user in and the overlay shows its default panel.
/// </summary>
public class GamenetOverlayRegisterView : BaseGamenetView {

	public GamenetUITextField username;
	public GamenetUITextField password;
	public GamenetUITextField email;

	public InputElement submitButton;
	public InputElement loginButton;

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the two in pairs, so a disabled
		// view ignores taps and re-enabling never adds a second handler.
		submitButton.inputAction += HandleSubmitButtonInputAction;
		loginButton.inputAction += HandleLoginButtonInputAction;
	}

	void OnDisable()
	{
		submitButton.inputAction -= HandleSubmitButtonInputAction;
		loginButton.inputAction -= HandleLoginButtonInputAction;
	}

	void HandleLoginButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			overlay.ShowView<GamenetOverlayLoginView>();
		}
	}

	void HandleSubmitButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.Activated)
		{
			return;
		}
		if (!username.Validate())
		{
			GamenetOverlay.ShowAlert("Enter a username");
		}
		else if (!password.Validate())
		{
			GamenetOverlay.ShowAlert("Enter a password");
		}
		else if (!email.Validate())
		{
			GamenetOverlay.ShowAlert("Enter your email");
		}
		else
		{
			overlay.ShowLoader("Registering..");
			client.HandleRequest<RegisterRequest, RegisterRequestResult>(
				new RegisterRequest(username.GetText(), password.GetText(), email.GetText()),
				delegate(RegisterRequest request, RegisterRequestResult result, RequestState state) {

				// The loader is hidden before the state is read, so it closes on success and
				// failure alike.
				overlay.HideLoader();
				if (isAlive && state.result == RequestState.Result.Failed)
				{
					GamenetOverlay.ShowAlert(state.error.description);
				}
			});
		}
	}
}
