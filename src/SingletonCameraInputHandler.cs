/*
 * Keeps one instance, reachable through instance, and applies a static enabled flag to it.
 */
using UnityEngine;

public class SingletonCameraInputHandler : CameraInputHandler {

	public static SingletonCameraInputHandler instance;
	
	public bool removePrevious = true;
	
	static bool mouseEnabled = true;
	
	public static bool isEnabled(){
		return mouseEnabled;
	}
	
	public static void SetEnabled(bool on){
		mouseEnabled = on;
		if(instance){			
			instance.enabled = isEnabled();
		}
	}
	
	protected override void Awake () {
		base.Awake ();
		// A newcomer either destroys itself or, with removePrevious set, destroys the current
		// instance's object and takes over.
		if(instance!=null && !removePrevious){
			GameObject.Destroy(gameObject);
		}else{
			if(instance!=null){
				GameObject.Destroy(instance.gameObject);
			}
			instance = this;
			enabled = isEnabled ();
		}
	}
	
	protected override void OnDestroy(){
		base.OnDestroy();
		// A rejected newcomer is destroyed too, so this check stops it from clearing the surviving
		// instance.
		if(instance == this)
		instance = null;
	}
}
