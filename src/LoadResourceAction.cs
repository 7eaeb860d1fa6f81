/*
 * Instantiates the Resources prefab at path window whenever target reports UP, and logs every
 * action it receives. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class LoadResourceAction : MonoBehaviour {
	public InputElement target;
	
	public string window;
	
	
	// Use this for initialization	
	public void Start () {
		target.inputAction += OnInputAction;
	}
	
	public void OnDestroy () {
		target.inputAction -= OnInputAction;
	}
	
	public void OnInputAction (InputElement target, InputElement.InputAction action, IInput input)
	{
		GeekLog.Log<LoadResourceAction>(action);
		if(action==InputElement.InputAction.UP){
			GameObject.Instantiate(Resources.Load(window));			
		}
	}
}
