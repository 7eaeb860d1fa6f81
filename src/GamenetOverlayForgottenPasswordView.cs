/*
 * Handles the forgotten password form. Submitting a valid email sends a request to the server
 * behind a loader, then shows the server's error or a confirmation. The login button returns to
 * the login view. Each frame, the tick beside the email field fades toward white when the email is
 * valid and toward gray when it is not.
 */
using UnityEngine;
using GamenetAPI;

public class GamenetOverlayForgottenPasswordView : BaseGamenetView {

	public GamenetUITextField email;

	public InputElement submitButton;
	public InputElement loginButton;

	public GeekSprite emailTick;

	void OnEnable()
	{
		submitButton.inputAction += new InputElement.OnInputAction(HandleSubmitButtonInputAction);
		loginButton.inputAction += new InputElement.OnInputAction(HandleLoginButtonInputAction);
	}

	private void HandleLoginButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			overlay.ShowView<GamenetOverlayLoginView>();
		}
	}

	void HandleSubmitButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			if (email.Validate())
			{
				// The loader stays up until the reply; invalid input sends no request and shows an
				// alert instead.
				overlay.ShowLoader("Requesting..");
				client.HandleRequest<ForgottenPasswordRequest, ForgottenPasswordRequestResult>(
					new ForgottenPasswordRequest(email.GetText()),
					delegate(ForgottenPasswordRequest request, ForgottenPasswordRequestResult result, RequestState state) {
					
					// The loader is hidden before the isAlive check, so it closes even if the view
					// has gone.
					overlay.HideLoader();
					if(!isAlive)
					{
						return;
					}
					if (state.result == RequestState.Result.Failed)
					{
						GamenetOverlay.ShowAlert(state.error.description);
					}
					else
					{
						GamenetOverlay.ShowAlert("Email sent!");
					}
				});
			}
			else if (!email.Validate())
			{
				GamenetOverlay.ShowAlert("Enter your email");
			}
		}
	}

	void LateUpdate()
	{
		// Moves 5% of the way toward the target each frame. For example, gray 0.5 heading to white
		// 1 becomes 0.5 - (0.5 - 1) * 0.05 = 0.525.
		Color c = emailTick.config.colors[0] - (emailTick.config.colors[0] - (email.Validate() ? Color.white : Color.gray)) * 0.05f;
		emailTick.config.colors = new Color[] { c, c, c, c };
		emailTick.UpdateColors();
	}

	void OnDisable()
	{
		submitButton.inputAction -= new InputElement.OnInputAction(HandleSubmitButtonInputAction);
		loginButton.inputAction -= new InputElement.OnInputAction(HandleLoginButtonInputAction);
	}

}
