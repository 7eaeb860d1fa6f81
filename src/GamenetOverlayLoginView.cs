/*
 * Handles the login form. Submit validates both fields, shows a loader and sends a login request;
 * on failure it shows the error from the server, and on success this view takes no further action.
 * The other buttons open the register or forgotten password views. Each frame, the ticks beside
 * the fields fade toward white or gray by validity.
 */
using UnityEngine;
using GamenetAPI;

public class GamenetOverlayLoginView : BaseGamenetView {

	public GamenetUITextField username;
	public GamenetUITextField password;

	public InputElement submitButton;
	public InputElement registerButton;
	public InputElement forgottenPasswordButton;

	public GeekSprite usernameTick;
	public GeekSprite passwordTick;

	void OnEnable()
	{
		submitButton.inputAction += new InputElement.OnInputAction(HandleSubmitButtonInputAction);
		registerButton.inputAction += new InputElement.OnInputAction(HandleRegisterButtonInputAction);
		forgottenPasswordButton.inputAction += new InputElement.OnInputAction(HandleForgottenPasswordButtonInputAction);
	}

	private void HandleForgottenPasswordButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			overlay.ShowView<GamenetOverlayForgottenPasswordView>();
		}
	}

	private void HandleRegisterButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			overlay.ShowView<GamenetOverlayRegisterView>();
		}
	}

	void HandleSubmitButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			// A request is sent only when both fields validate; otherwise the first invalid field
			// is named in an alert, username before password.
			if (username.Validate() && password.Validate())
			{
				overlay.ShowLoader("Logging in..");
				client.HandleRequest<LoginRequest, LoginRequestResult>(
					new LoginRequest(username.GetText(), password.GetText()),
					delegate(LoginRequest request, LoginRequestResult result, RequestState state) {

					// The loader is hidden before the isAlive check, so a reply after the view has
					// gone still removes it.
					overlay.HideLoader();
					if (!isAlive)
					{
						return;
					}
					// On success nothing happens here.
					if (state.result == RequestState.Result.Failed)
					{
						GamenetOverlay.ShowAlert(state.error.description);
					}
				});
			}
			else if (!username.Validate())
			{
				GamenetOverlay.ShowAlert("Enter your username");
			}
			else if (!password.Validate())
			{
				GamenetOverlay.ShowAlert("Enter your password");
			}
		}
	}


	void LateUpdate()
	{
		// Each tick moves 5% of the way toward white when its field is valid and toward gray when
		// it is not, giving a gradual fade over many frames.
		Color c = usernameTick.config.colors[0] - (usernameTick.config.colors[0] - (username.Validate() ? Color.white : Color.gray)) * 0.05f;
		usernameTick.config.colors = new Color[] { c, c, c, c };
		usernameTick.UpdateColors();
		c = passwordTick.config.colors[0] - (passwordTick.config.colors[0] - (password.Validate() ? Color.white : Color.gray)) * 0.05f;
		passwordTick.config.colors = new Color[] { c, c, c, c };
		passwordTick.UpdateColors();
	}

	void OnDisable()
	{
		submitButton.inputAction -= new InputElement.OnInputAction(HandleSubmitButtonInputAction);
		registerButton.inputAction -= new InputElement.OnInputAction(HandleRegisterButtonInputAction);
		forgottenPasswordButton.inputAction -= new InputElement.OnInputAction(HandleForgottenPasswordButtonInputAction);
	}

}
