/*
 * Provides a base view for Facebook lists in the overlay. On opening it sends users who are not
 * logged in to the welcome view; otherwise it runs HandleFacebookUpdated, which subclasses extend
 * to load content. CreateAndAnimate builds rows from a hidden template, stacks them by
 * currentList.Count and subscribes them to HandleinputAction. ClearList reverses all of this. The
 * header button posts to the wall when facebookReady is true and starts a Facebook login
 * otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using GamenetAPI;

public class GamenetOverlayFacebookListView : BaseGamenetView {

	public tk2dTextMesh loadingText;
	public InputElement facebookButton;
	public GameObject challengeLabel;
	public ScrollArea scrollArea;
	public CameraInputHandler scrollInput;

	/// <summary>
	/// The view counts as ready only when the Facebook login holds and the local user has a
	/// non-empty facebookID.
	/// </summary>
	public bool facebookReady {
		get { return FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(client.userManager.localUser.facebookID); }
	}

	public override void Opened()
	{
		base.Opened();
		challengeLabel.SetActiveRecursively(false);
		FacebookWrapper.Init();
		// Before a game login there is nothing to list, so the overlay switches to the welcome
		// view.
		if (!client.isLoggedIn)
		{
			overlay.ShowView<GamenetOverlayWelcomeView>();
		}
		else
		{
			HandleFacebookUpdated();
		}
	}

	void OnEnable()
	{
		FacebookWrapper.OnFacebookFriendsUpdated += HandleFacebookUpdated;
		FacebookWrapper.OnUserDataUpdated += UpdateFacebookButton;
		facebookButton.inputAction += new InputElement.OnInputAction(HandleFacebookInputAction);
	}

	void Update()
	{
		scrollInput.transform.position = overlay.transform.position;
	}

	void OnDisable()
	{
		FacebookWrapper.OnFacebookFriendsUpdated -= HandleFacebookUpdated;
		FacebookWrapper.OnUserDataUpdated -= UpdateFacebookButton;
		facebookButton.inputAction -= new InputElement.OnInputAction(HandleFacebookInputAction);
	}

	void HandleFacebookInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			if (facebookReady)
			{
				FacebookWrapper.ShowWallPostDialog();
			}
			else
			{
				FacebookWrapper.Login();
			}
		}
	}

	/// <summary>
	/// Users shown in the current rows; subclasses fill it, and ClearList empties it.
	/// </summary>
	protected List<User> displaying = new List<User>();
	/// <summary>
	/// Rows built by CreateAndAnimate. Their count sets the next row's position and delay.
	/// </summary>
	protected List<GameObject> currentList = new List<GameObject>();

	protected virtual void ClearList()
	{
		foreach (GameObject row in currentList) {
			// Each row is unsubscribed before it is destroyed, so no handler outlives its row.
			row.GetComponentInChildren<InputElement>().inputAction -= HandleinputAction;
			GameObject.Destroy(row);
		}
		currentList.Clear();
		displaying.Clear();
	}

	/// <summary>
	/// Does nothing here; subclasses override it to react to row taps.
	/// </summary>
	protected virtual void HandleinputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
	}

	/// <summary>
	/// The base class only refreshes the button; overrides call this first and then reload their
	/// list.
	/// </summary>
	protected virtual void HandleFacebookUpdated()
	{
		UpdateFacebookButton();
	}

	protected GameObject CreateAndAnimate()
	{
		GameObject child = GameObject.Instantiate(challengeLabel) as GameObject;
		child.SetActiveRecursively(true);

		child.transform.parent = challengeLabel.transform.parent;
		child.transform.localScale = new Vector3(1f, 1f, 1f);

		// Each row sits 0.2 below the previous one. For example, the third row (Count 2) goes to
		// the template's y minus 0.4, with a 0.2 s tween delay.
		child.transform.localPosition = new Vector3(challengeLabel.transform.localPosition.x, challengeLabel.transform.localPosition.y + (-currentList.Count * 0.2f), 0f);


		DMoveTween tween = child.AddComponent<DMoveTween>();

		tween.easing = DTween.Easing.EASEOUTSINE;
		tween.delay = currentList.Count * 0.1f;
		tween.moveFromRelative(new Vector3(0f, -10f, 0f));

		child.GetComponentInChildren<InputElement>().inputAction += new InputElement.OnInputAction(HandleinputAction);

		currentList.Add(child);

		// Recomputed after each row. For example, 3 rows give a height of 0.7, unless the visible
		// bound height is larger.
		scrollArea.contentExtents.height = Mathf.Max(scrollArea.boundExtents.height, currentList.Count * (0.2f) + 0.1f);
		scrollArea.contentExtents.y = -scrollArea.contentExtents.height;

		return child;
	}

	public string loaderText {
		set {
			loadingText.text = value;
			loadingText.Commit();
			// An empty string hides the loading text object; any other text shows it.
			loadingText.gameObject.SetActiveRecursively(value != string.Empty);
		}
	}

	void UpdateFacebookButton()
	{
		if (facebookReady)
		{
			facebookButton.GetComponent<GeekSprite>().SwapSprite(new GeekSpriteReference("GamenetGeekSprites", "FacebookShareButton"));
		}
		else
		{
			facebookButton.GetComponent<GeekSprite>().SwapSprite(new GeekSpriteReference("GamenetGeekSprites", "FacebookConnectButton"));
		}
	}

}
