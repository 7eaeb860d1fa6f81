/*
 * Shows the global leaderboard one page at a time. LoadPage clears the rows, shows the loading
 * text and sends a request for the page. The reply rebuilds the rows, sets the page count and
 * sizes the scroll area. Page changes from the pagination control go through the same path. The
 * isLoading flag blocks new requests until a reply clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GamenetAPI;

public class GamenetOverlayLeaderboardView : BaseGamenetView {

	/// <summary>
	/// Scores per page, used both for the request and for the page count.
	/// </summary>
	const int PAGE_SIZE = 25;

	public tk2dTextMesh loadingText;

	public GameObject scoreLabel;
	public ScrollArea scrollArea;
	public CameraInputHandler scrollInput;

	public PaginationDisplay pagination;

	bool isLoading = false;

	private List<GameObject> currentRows = new List<GameObject>();

	public override void Opened()
	{
		base.Opened();
		scoreLabel.SetActiveRecursively(false);
		LoadPage(1);
	}

	void OnEnable()
	{
		pagination.OnPageChanged += new Action<int>(HandlePageChanged);
	}

	void OnDisable()
	{
		pagination.OnPageChanged -= new Action<int>(HandlePageChanged);
	}

	void LoadPage(int page)
	{
		// A page change while a request is in flight is ignored.
		if (isLoading) return;
		isLoading = true;
		ClearAll();
		loadingText.gameObject.active = true;
		loadingText.text = "Loading....";
		loadingText.Commit();
		pagination.SetPage(page);
		// The pagination control counts pages from 1, but the request uses 0-based pages.
		client.HandleRequest<LeaderboardRequest, LeaderboardRequestResult>(new LeaderboardRequest(pagination.GetCurrentPage() - 1, PAGE_SIZE), HandleLeaderboardRequest);
	}

	void Update()
	{
		scrollInput.transform.position = overlay.transform.position;
	}

	void HandlePageChanged(int page)
	{
		LoadPage(page);
	}

	void ClearAll()
	{
		for (int i = 0; i < currentRows.Count; i++)
		{
			GameObject.Destroy(currentRows[i]);
		}
		currentRows.Clear();
	}

	void HandleLeaderboardRequest(LeaderboardRequest request, LeaderboardRequestResult result, RequestState state)
	{
		if (!isAlive)
		{
			return;
		}
		// The flag is cleared only for a reply handled while the view is alive.
		isLoading = false;
		ClearAll();
		if (result.scores.Count == 0)
		{
			loadingText.text = "No scores found";
			loadingText.Commit();
		}
		else
		{
			loadingText.gameObject.active = false;
		}
		// The page shown is result.page plus 1. For example, a total of 60 scores gives
		// CeilToInt(60 / 25f) = 3 pages.
		pagination.SetPage(result.page + 1, Mathf.CeilToInt(result.total / (float)PAGE_SIZE));
		float nextY = scoreLabel.transform.localPosition.y;
		for (int i = 0; i < result.scores.Count; i++)
		{
			GameObject label = GameObject.Instantiate(scoreLabel) as GameObject;
			label.SetActiveRecursively(true);
			label.transform.parent = scoreLabel.transform.parent;
			label.transform.localScale = new Vector3(1f, 1f, 1f);
			label.transform.localPosition = new Vector3(scoreLabel.transform.localPosition.x, nextY, 0f);
			DMoveTween tween = label.AddComponent<DMoveTween>();
			tween.easing = DTween.Easing.EASEOUTSINE;
			// Rows slide in 0.1 s apart in list order.
			tween.delay = i * 0.1f;
			tween.moveFromRelative(new Vector3(0f, -10f, 0f));
			LeaderboardLabel leaderboardLabel = label.GetComponent<LeaderboardLabel>();
			leaderboardLabel.SetDetails(result.scores[i]);
			leaderboardLabel.rankText.text = StringExtensions.ThousandSeperate(result.scores[i].rank);
			leaderboardLabel.rankText.Commit();
			leaderboardLabel.usernameText.text = result.scores[i].user.GetPresentableName();
			leaderboardLabel.usernameText.Commit();
			leaderboardLabel.scoreText.text = StringExtensions.ThousandSeperate(result.scores[i].score);
			leaderboardLabel.scoreText.Commit();
			nextY -= 0.2f;
			currentRows.Add(label);
		}
		// Content is at least the visible height. For example, 25 rows from y 0 give a height of
		// 5.1.
		scrollArea.contentExtents.height = Mathf.Max(scrollArea.boundExtents.height, Mathf.Abs(nextY) + 0.1f);
		scrollArea.contentExtents.y = -scrollArea.contentExtents.height;
	}

}
