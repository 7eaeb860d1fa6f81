/*
 * Options screen with back, sound and how-to-play buttons. One handler serves all three by
 * checking which element fired. The indicator objects are refreshed from AudioListener.volume and
 * a PlayerPrefs flag at start and after each toggle.
 */
using UnityEngine;

public class OptionsWindow : Window {

	public InputElement backButton;
	public InputElement soundButton;
	public GameObject soundOn;
	public GameObject soundOff;

	public InputElement howToPlayButton;
	public GameObject howToPlayOn;
	public GameObject howToPlayOff;

	protected override void Start () {
		base.Start();
		backButton.inputAction += OnInputAction;
		soundButton.inputAction += OnInputAction;
		howToPlayButton.inputAction += OnInputAction;
		UpdateSound();
		UpdateHowToPlay();
	}
	
	public void OnDestroy()
	{
		backButton.inputAction -= OnInputAction;
		soundButton.inputAction -= OnInputAction;
		howToPlayButton.inputAction -= OnInputAction;
	}
	
	public void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.DOWN && target == backButton)
		{
			GlobalCameraInputHandler.SetEnabled(false);
			// Back opens the loading window first. This window closes only once the loader is
			// ready, and the loader then goes to the menu.
			LoadWindow<LoadingWindow>("Loading", OnLoadWindowComplete);
		}
		else if (action == InputElement.InputAction.DOWN && target == soundButton)
		{
			// Any volume other than exactly 1 switches to full, so a volume of 0.5 becomes 1.
			AudioListener.volume = (AudioListener.volume == 1) ? 0 : 1;
			UpdateSound();
		}
		else if (action == InputElement.InputAction.DOWN && target == howToPlayButton)
		{
			// Flips the stored flag between 0 and 1; a missing key counts as 0.
			PlayerPrefs.SetInt("HowToPlay_Seen", (PlayerPrefs.GetInt("HowToPlay_Seen", 0) == 1) ? 0 : 1);
			UpdateHowToPlay();
		}
	}
	
	private void OnLoadWindowComplete(LoadingWindow loader)
	{
		Close();
		loader.LoadMenu();
	}

	
	private void UpdateHowToPlay()
	{
		bool howToPlaySeen = (PlayerPrefs.GetInt("HowToPlay_Seen", 0) == 1);
		// The "on" object shows while the tutorial has not been marked as seen.
		howToPlayOn.SetActiveRecursively(!howToPlaySeen);
		howToPlayOff.SetActiveRecursively(howToPlaySeen);
	}
	
	private void UpdateSound()
	{
		soundOn.SetActiveRecursively(AudioListener.volume == 1);
		soundOff.SetActiveRecursively(!(AudioListener.volume == 1));
	}
}
