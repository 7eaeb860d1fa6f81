/*
 * Turns presses on two arrow buttons into car selection steps: the left button calls SelectLeft on
 * the car select window and the right button calls SelectRight.
 */
using UnityEngine;

public class CarSelectionArrows : MonoBehaviour {

	public InputElement leftButton;
	public InputElement rightButton;
	public CarSelectWindow carSelectWindow;
	
	// Use this for initialization
	public void Start () {
		this.leftButton.inputAction += this.OnInputAction;
		this.rightButton.inputAction += this.OnInputAction;
	}
	
	public void OnDestroy(){
		this.leftButton.inputAction -= this.OnInputAction;
		this.rightButton.inputAction -= this.OnInputAction;
	}
	
	/// <summary>
	/// Acts only on DOWN, and ignores events from any element other than the two arrows.
	/// </summary>
	public void OnInputAction(InputElement target, InputElement.InputAction action, IInput input){
		if(action == InputElement.InputAction.DOWN && target == this.leftButton){
			this.carSelectWindow.SelectLeft();
		}else if(action == InputElement.InputAction.DOWN && target == this.rightButton){
			this.carSelectWindow.SelectRight();
		}
	}
}
