/*
 * Shop window that slides between a shop panel and an upgrades panel, and returns to car select or
 * the menu. The selected panel and the return target are static, so they carry over between window
 * instances. Update eases both panels toward positions derived from the selection.
 */
using UnityEngine;

public class ShopWindow : Window {

	public InputElement backButton;
	public Transform shopView;
	public Transform upgradesView;
	public InputElement leftArrow;
	public InputElement rightArrow;
	public Notification notification;

	public static BackTarget backTarget = BackTarget.CarSelect;
	
	private static View _currentView;
	public static View currentView
	{
		get { return _currentView; }
		set { _currentView = value; }
	}

	protected override void Start () {
		base.Start ();
		backButton.inputAction += OnInputAction;
		leftArrow.inputAction += HandleArrowInputAction;
		rightArrow.inputAction += HandleArrowInputAction;
		notification.onActionEvent += HandleNotificationonActionEvent;
	}

	void HandleNotificationonActionEvent (Notification.NotificationAction action)
	{
		// Accepting the notification switches to the shop panel.
		if (action == Notification.NotificationAction.Accept)
			currentView = View.SHOP;
	}

	void HandleArrowInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.DOWN) return;
		// Both arrows toggle the view, so either one flips it.
		currentView = (currentView == View.SHOP) ? View.UPGRADES : View.SHOP;
		// The notification is hidden whenever the shop panel becomes current.
		if (currentView != View.UPGRADES)
			notification.Hide();
	}

	private void Update()
	{
		// The shop panel targets x = pos and the upgrades panel targets x = pos - 40. SHOP puts
		// the shop at 0 and upgrades at -40; UPGRADES puts the shop at 40 and upgrades at 0.
		Vector3 pos = new Vector3((currentView == View.SHOP) ? 0 : ((currentView == View.UPGRADES) ? 40 : 80), 0, 0);
		// Each frame closes 10% of the remaining gap, so moving from 0 toward 40 gives 4, then
		// 7.6, and so on.
		shopView.transform.localPosition -= (shopView.transform.localPosition - (pos - new Vector3(0, 0, 0))) * 0.1f;
		upgradesView.transform.localPosition -= (upgradesView.transform.localPosition - (pos - new Vector3(40, 0, 0))) * 0.1f;
	}

	
	public void OnDestroy()
	{
		backButton.inputAction -= OnInputAction;
		leftArrow.inputAction -= HandleArrowInputAction;
		rightArrow.inputAction -= HandleArrowInputAction;
		notification.onActionEvent -= HandleNotificationonActionEvent;
	}
	
	public void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.DOWN && target == backButton)
		{
			GlobalCameraInputHandler.SetEnabled(false);
			LoadWindow<LoadingWindow>("Loading", OnLoadWindowComplete);
		}
	}
	
	private void OnLoadWindowComplete(LoadingWindow loader)
	{
		Close();
		switch (backTarget)
		{
			case BackTarget.CarSelect: loader.LoadCarSelect(); break;
			default: loader.LoadMenu(); break;
		}
		// The return target resets to CarSelect after each use, so a caller that wants the menu
		// must set it again before every visit.
		backTarget = BackTarget.CarSelect;
	}
	
	public enum BackTarget
	{
		CarSelect, Menu
	}
	
	public enum View
	{
		SHOP, UPGRADES
	}
}
