/*
 * Main menu: on start it clears challenge state and routes all four buttons to one handler, which
 * acts only on clicks and picks the action by the button that fired. Play and options first load
 * the Loading window; its callback closes the menu and asks the loader for car select or options.
 */
using UnityEngine;
using GamenetAPI;

public class MenuWindow : Window
{
	
	public InputElement playButton;
	public InputElement moreGamesButton;
	public InputElement optionsButton;
	public InputElement challengeButton;

	public GameObject title;
	public GameObject[] blood;
	public GameObject[] buttons;
	// Use this for initialization
	protected void Awake() {
	}
	protected override void Start ()
	{
		base.Start();
		GameWindow.gameMode.Reset();
		playButton.inputAction += OnInputAction;
		moreGamesButton.inputAction += OnInputAction;
		optionsButton.inputAction += OnInputAction;
		challengeButton.inputAction += OnInputAction;
	}
	
	public void OnDestroy()
	{
		// Removes the handler that Start added to each of the four buttons.
		playButton.inputAction -= OnInputAction;
		moreGamesButton.inputAction -= OnInputAction;
		optionsButton.inputAction -= OnInputAction;
		challengeButton.inputAction -= OnInputAction;
	}
	
	public void OnInputAction(InputElement target, InputElement.InputAction action,IInput input)
	{
	
		if(action == InputElement.InputAction.CLICK && target == playButton)
		{
			GlobalCameraInputHandler.SetEnabled(false);
			this.LoadWindow<LoadingWindow>("Loading",OnLoadWindowComplete);
		}
		
		else if(action == InputElement.InputAction.CLICK && target == optionsButton)
		{
			GlobalCameraInputHandler.SetEnabled(false);
			this.LoadWindow<LoadingWindow>("Loading",OnLoadWindowCompleteOptions);
		}
		
		else if(action == InputElement.InputAction.CLICK && target == moreGamesButton)
		{
			
			if(GameSettings.instance.definition.chartboostEnabled)
			{
				ChartBoostAndroid.showMoreApps();
			}
			
			else
			{
				string url = GameSettings.instance.definition.moreGamesURL;
				if(url.StartsWith("http://") || url.StartsWith("https://"))
					EtceteraAndroid.showWebView(GameSettings.instance.buildSettings.gameName,GameSettings.instance.definition.moreGamesURL);
				else
					Application.OpenURL(url);
			}
		} 
		else if(action == InputElement.InputAction.CLICK && target == challengeButton)
		{
			GamenetOverlay.Open();
		}
	}
	
	private void OnLoadWindowCompleteOptions(LoadingWindow loader)
	{
		Close();
		loader.LoadOptions();
	}

	private void OnLoadWindowComplete(LoadingWindow loader)
	{
		Close();
		loader.LoadCarSelect();
	}

	public override void onOpen()
	{
		base.onOpen();
		DScaleTween tween = title.AddComponent<DScaleTween>();
		tween.scaleFrom(Vector3.zero);

		// Buttons slide up from 15 units below, each over one second and 0.4 s after the one
		// before: with three buttons the delays are 0.3, 0.7 and 1.1 s.
		float delay = 0.3f;
		for(int i =0;i<buttons.Length;i++)
		{
			DMoveTween moveTween = buttons[i].AddComponent<DMoveTween>();
			moveTween.delay = delay;
			moveTween.duration = 1f;
			moveTween.easing = DTween.Easing.EASEOUTSINE;
			moveTween.moveFromRelative(new Vector3(0,-15,0));
			delay+=0.4f;
		}


	}


}
