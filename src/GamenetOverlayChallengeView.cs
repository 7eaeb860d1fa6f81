using UnityEngine;
using System.Collections.Generic;
using GamenetAPI;

/// <summary>
/// The default panel: world ghosts with ratings nearest the extension's challenge rating, one row
/// each with its reward; tapping a row plays that ghost. Guests go to the welcome view unless the
/// extension allows them.
/// </summary>
public class GamenetOverlayChallengeView : BaseGamenetView {
	private const int COUNT = 25;

	public tk2dTextMesh loadingText;
	public GameObject challengeLabel;
	public ScrollArea scrollArea;
	public CameraInputHandler scrollInput;

	private List<GameObject> rows = new List<GameObject>();

	public override void Opened()
	{
		base.Opened();
		challengeLabel.SetActiveRecursively(false);
		if (!client.isLoggedIn && !overlay.extension.AllowGuests())
		{
			overlay.ShowView<GamenetOverlayWelcomeView>();
			return;
		}
		SetLoadingText("Loading..");
		Load();
	}

	void Update()
	{
		scrollInput.transform.position = overlay.transform.position;
	}

	protected virtual void Load()
	{
		client.HandleRequest<WorldGhostRequest, WorldGhostRequestResult>(new WorldGhostRequest(overlay.extension.GetWorldChallengeRating(), COUNT), HandleWorldGhostRequest);
	}

	void HandleWorldGhostRequest(WorldGhostRequest request, WorldGhostRequestResult result, RequestState state)
	{
		if (!isAlive)
		{
			return;
		}
		foreach (Ghost ghost in result.ghosts)
		{
			AddRow().SetDetails(ghost, overlay.extension.GhostReward(ghost));
		}
		ShowResult(state, result.ghosts.Count, "No challenges found");
	}

	/// <summary>
	/// Leaves the loading text with the error, or with the empty text when there are no rows.
	/// </summary>
	protected void ShowResult(RequestState state, int count, string emptyText)
	{
		SetLoadingText(state.result == RequestState.Result.Failed ? state.error.description : count == 0 ? emptyText : string.Empty);
	}

	void SetLoadingText(string text)
	{
		loadingText.text = text;
		loadingText.Commit();
		loadingText.gameObject.SetActiveRecursively(text != string.Empty);
	}

	/// <summary>
	/// A copy of challengeLabel below the others, sliding up into place after the ones before it.
	/// </summary>
	protected ChallengeLabel AddRow()
	{
		GameObject row = GameObject.Instantiate(challengeLabel) as GameObject;
		row.SetActiveRecursively(true);
		row.transform.parent = challengeLabel.transform.parent;
		row.transform.localScale = new Vector3(1f, 1f, 1f);
		row.transform.localPosition = challengeLabel.transform.localPosition + new Vector3(0f, -rows.Count * 0.2f, 0f);
		DMoveTween tween = row.AddComponent<DMoveTween>();
		tween.easing = DTween.Easing.EASEOUTSINE;
		tween.delay = rows.Count * 0.1f;
		tween.moveFromRelative(new Vector3(0f, -10f, 0f));
		row.GetComponent<InputElement>().inputAction += HandleRowInputAction;
		rows.Add(row);
		scrollArea.contentExtents.height = Mathf.Max(scrollArea.boundExtents.height, rows.Count * 0.2f + 0.1f);
		scrollArea.contentExtents.y = -scrollArea.contentExtents.height;
		return row.GetComponent<ChallengeLabel>();
	}

	void HandleRowInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			Play(element.GetComponent<ChallengeLabel>());
		}
	}

	protected virtual void Play(ChallengeLabel label)
	{
		overlay.extension.PlayGhost(label.ghost);
	}
}
