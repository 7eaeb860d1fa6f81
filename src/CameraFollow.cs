/*
 * Each frame, sets the camera height above and distance behind the target along -z, and aims it at
 * the target.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	public Transform target;
	
	public float height = 10f;
	public float distance = 10f;
	
	void Update () {
		transform.position = target.position + new Vector3(0, height, -distance);
		transform.LookAt(target);
	}
}
