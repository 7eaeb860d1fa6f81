/*
 * Plays the sound clip when its button reports a DOWN action. Start subscribes to the button's
 * inputAction, OnDestroy removes the same handler, and Reset fills button from the required
 * InputElement. The clip plays at the world origin, not at the button.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class ButtonSoundPress : MonoBehaviour {

	public InputElement button;
	
	public AudioClip sound;
		
	// Use this for initialization
	public void Reset () {
		button = GetComponent<InputElement>();
	}

	private void Start () {
		button.inputAction += new InputElement.OnInputAction(OnInputAction);
	}
	
	public void OnInputAction (InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.DOWN && target == button) {
			AudioSource.PlayClipAtPoint(sound, Vector3.zero);
		}
	}
	
	void OnDestroy ()
	{
		button.inputAction -= new InputElement.OnInputAction(OnInputAction);  
	}
}
