/*
 * Subscribes the previous and next buttons while enabled. Neither button changes the page itself:
 * each raises OnPageChanged with the neighbouring page, and only when someone listens.
 */
using UnityEngine;
using System;

/// <summary>
/// Shows "page / pages" and raises OnPageChanged with the page asked for by the previous and next
/// buttons; the page shown changes only through SetPage.
/// </summary>
public class PaginationDisplay : MonoBehaviour {

	public InputElement previousButton;
	public InputElement nextButton;
	public tk2dTextMesh pageText;

	public event Action<int> OnPageChanged;

	private int page = 1;
	private int pages = 1;

	void OnEnable()
	{
		previousButton.inputAction += HandlePreviousInputAction;
		nextButton.inputAction += HandleNextInputAction;
	}

	void OnDisable()
	{
		previousButton.inputAction -= HandlePreviousInputAction;
		nextButton.inputAction -= HandleNextInputAction;
	}

	void HandlePreviousInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		// Previous is bounded below by 1 and next by pages, so with page 1 of 3 only next fires,
		// and it asks for 2.
		if (action == InputElement.InputAction.Activated && page > 1 && OnPageChanged != null)
		{
			OnPageChanged(page - 1);
		}
	}

	void HandleNextInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated && page < pages && OnPageChanged != null)
		{
			OnPageChanged(page + 1);
		}
	}

	public void SetPage(int page)
	{
		// Keeps the stored page count, so only the page number and text change.
		SetPage(page, pages);
	}

	public void SetPage(int page, int pages)
	{
		this.page = page;
		// Only the count is clamped. SetPage(0, 0) stores 0 of 1 and shows "0 / 1", while
		// SetPage(5, 3) shows "5 / 3", after which next never fires.
		this.pages = Mathf.Max(1, pages);
		pageText.text = page + " / " + this.pages;
		pageText.Commit();
	}

	public int GetCurrentPage()
	{
		return page;
	}
}
