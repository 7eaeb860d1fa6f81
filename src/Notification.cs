/*
 * Yes/no prompt that starts hidden and is opened with Show. When one of its buttons is pressed, it
 * hides itself and then raises onActionEvent with YES or NO. IsVisible reports the flag that Show
 * sets and Hide clears.
 */
using UnityEngine;

public class Notification : MonoBehaviour {
	
	public enum NotificationAction{
		YES,
		/// <summary>
		/// OKAY and Accept are aliases of YES, so listeners cannot tell them apart; NO is the only
		/// other value.
		/// </summary>
		OKAY = YES, Accept = YES,
		NO
	}
	
	private bool isOpen = false;
	public delegate void OnAction(NotificationAction action);
	public event OnAction onActionEvent;
	
	public MultiText titleText;
	public MultiText bodyText;
	public InputElement acceptButton;
	public InputElement denyButton;
	public GameObject noButton;
	public GameObject yesButton;
	
	void Awake(){
		this.Hide();
	}
	
	// Use this for initialization
	void Start () {
		this.acceptButton.inputAction += this.OnInputAction;
		this.denyButton.inputAction += this.OnInputAction;
	}
	
	public void OnInputAction(InputElement target, InputElement.InputAction action, IInput input){
		if(action == InputElement.InputAction.DOWN && target == this.acceptButton){
			// Hiding before the event lets a listener call Show for a follow-up prompt without it
			// being hidden again.
			this.Hide();
			if(this.onActionEvent != null)this.onActionEvent(NotificationAction.YES);
		}else if(action == InputElement.InputAction.DOWN && target == this.denyButton){
			this.Hide();
			if(this.onActionEvent != null)this.onActionEvent(NotificationAction.NO);
		}
	}
	
	void OnDestroy(){
		this.acceptButton.inputAction-= this.OnInputAction;
		this.denyButton.inputAction-= this.OnInputAction;
	}
	
	public void Show(string title, string body, bool useNo = true){
		this.isOpen = true;
		this.titleText.SetText(title);
		this.bodyText.SetText(body);
		this.gameObject.SetActiveRecursively(true);
		this.noButton.SetActiveRecursively(useNo);
		// Without the no button, the yes button is centred at x 0; otherwise it sits at x 1.6.
		this.yesButton.transform.localPosition = new Vector3(useNo?1.6f:0f, this.yesButton.transform.localPosition.y, this.yesButton.transform.localPosition.z);
	}
	
	public bool IsVisible(){
		return this.isOpen;
	}
	
	public void Hide(){
		this.isOpen = false;
		this.gameObject.SetActiveRecursively(false);
	}
}
