/*
 * Buttons are kept in the order added, each tied to a view type. UpdatePositions decides which
 * ones are visible and gives each a slot in the column. Update then eases every button toward its
 * slot each frame. Input handlers stay attached only between Enable and Disable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GamenetAPI;

/// <summary>
/// The overlay's column of buttons, one a view (added with GamenetOverlay.AddButton): a tap shows its
/// view. Which buttons show depends on their type, the login state and the extension; the shown
/// ones ease into a column, top down, and the current view's button is lit.
/// </summary>
public class GamenetMenu {
	public enum ButtonType {
		ALWAYS,
		LOGGED_IN,
		FACEBOOK
	}

	private const float COLUMN_X = -1f;
	private const float TOP_Y = 0.8f;
	private const float SPACING = 0.35f;

	private class Button {
		public InputElement element;
		public Type view;
		public ButtonType type;
		public Vector3 target;
	}

	private GamenetClientAPI client;
	private GamenetOverlay overlay;
	private List<Button> buttons = new List<Button>();
	private bool enabled = false;
	private Type current;

	public GamenetMenu(GamenetClientAPI client, GamenetOverlay overlay)
	{
		this.client = client;
		this.overlay = overlay;
	}

	public void AddButton(InputElement element, Type view, GeekSpriteReference icon, ButtonType type)
	{
		element.GetComponent<GeekSprite>().SwapSprite(icon);
		buttons.Add(new Button { element = element, view = view, type = type });
		// While disabled, the handler is left off here because Enable attaches it to every button
		// later.
		if (enabled) {
			element.inputAction += HandleInputAction;
		}
		UpdatePositions();
		SetColor(buttons[buttons.Count - 1]);
	}

	public void Enable()
	{
		enabled = true;
		buttons.ForEach(b => b.element.inputAction += HandleInputAction);
	}

	public void Disable()
	{
		enabled = false;
		buttons.ForEach(b => b.element.inputAction -= HandleInputAction);
	}

	public void UpdatePositions()
	{
		int shown = 0;
		foreach (Button b in buttons) {
			// FACEBOOK buttons need Facebook enabled plus login or guest access; LOGGED_IN buttons
			// need only login or guest access.
			bool show = b.type == ButtonType.ALWAYS
				|| (client.isLoggedIn || overlay.extension.AllowGuests()) && (b.type == ButtonType.LOGGED_IN || overlay.extension.FacebookEnabled());
			b.element.gameObject.SetActiveRecursively(show);
			if (show) {
				// Hidden buttons take no slot, so the third shown button gets y = 0.8 - 2 * 0.35 =
				// 0.1.
				b.target = new Vector3(COLUMN_X, TOP_Y - shown++ * SPACING, 0f);
			}
		}
	}

	public void Update()
	{
		foreach (Button b in buttons) {
			Transform t = b.element.transform;
			// Each frame closes a tenth of the remaining gap, so a gap of 1 becomes 0.9, then
			// 0.81.
			t.localPosition += (b.target - t.localPosition) * 0.1f;
		}
	}

	public void SetCurrent(IGamenetOverlayView view)
	{
		current = view.GetType();
		buttons.ForEach(SetColor);
	}

	private void SetColor(Button b)
	{
		GeekSprite sprite = b.element.GetComponent<GeekSprite>();
		// Until SetCurrent is called, current is null, so every button is gray.
		Color c = b.view == current ? Color.white : Color.gray;
		sprite.config.colors = new Color[] { c, c, c, c };
		sprite.UpdateColors();
	}

	private void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		Button b = buttons.Find(x => x.element == element);
		// Tapping the button of the view already shown does nothing.
		if (action == InputElement.InputAction.Activated && b.view != current) {
			overlay.ShowView<BaseGamenetView>(b.view.Name);
		}
	}
}
