/*
 * Steers an AI car around a target transform through a cycle of tailing, hanging beside,
 * overtaking and tailing again, writing an acceleration and a steering point into the Car every
 * frame. Tailing aims 5 units behind the target. Within 1 unit of that point it picks the side the
 * car is already on and aims 2 units off it. Reaching that point starts an overtake toward 4 units
 * ahead, which falls back to tailing once the car is more than 5 units from it.
 */
using UnityEngine;

public class AICarController : MonoBehaviour {
	public enum AiBehaviour {
		FALL_BACK,
		OVERTAKE,
		HANG_LEFT,
		HANG_RIGHT,
		TAIL
	}	
	
	public Car control;		
	public AiBehaviour currentBehaviour = AiBehaviour.TAIL;
	public Transform target;
	
	/// <summary>
	/// Seconds added up across Update calls while the component runs.
	/// </summary>
	public float timeInGame = 0f;
	
	// Update is called once per frame
	void Update () {
		timeInGame += Time.deltaTime;
		
		// A car that falls below y -1 is put back 30 units ahead of the target along z, at height
		// 1.5.
		if(transform.position.y < -1.0f) {
			transform.position = new Vector3(target.position.x, 1.5f, target.position.z + 30f);
			transform.rotation = new Quaternion();
		}
		
		float distance = (transform.position - target.position).magnitude;
		// The throttle eases off as the car closes in: 10 units away gives 0.8, 4 gives 0.5, 2
		// gives 0, and anything nearer than 2 goes negative.
		control.acceleration = (distance - 2f) / distance;
		
		if(currentBehaviour == AiBehaviour.TAIL) {
			control.target = target.position + new Vector3(0f, 0f, -5f);
			if((control.target - transform.position).magnitude < 1f) {
				// Hangs on the side of the target that the car is on.
				if(target.position.x > transform.position.x) {
					currentBehaviour = AiBehaviour.HANG_LEFT;	
				}else{
					currentBehaviour = AiBehaviour.HANG_RIGHT;
				}
			}
			
		}else if(currentBehaviour == AiBehaviour.HANG_LEFT) {
			
			control.target = target.position + new Vector3(-2f, 0f, 0f);
			if((control.target - transform.position).magnitude < 1f) {
				currentBehaviour = AiBehaviour.OVERTAKE;
			}
			
		}else if(currentBehaviour == AiBehaviour.HANG_RIGHT) {
			
			control.target = target.position + new Vector3(2f, 0f, 0f);
			if((control.target - transform.position).magnitude < 1f) {
				currentBehaviour = AiBehaviour.OVERTAKE;
			}
			
		}else if(currentBehaviour == AiBehaviour.OVERTAKE) {
			control.target = target.position + new Vector3(0f, 0f, 4f);
			// Leaving the overtake depends on distance, not on having passed: dropping more than 5
			// units from the point ahead hands control back to tailing.
			if((control.target - transform.position).magnitude > 5f) {
				currentBehaviour = AiBehaviour.TAIL;	
			}			
		}
		
		// Any steering point behind the car cuts the throttle and is replaced by a point 1 unit
		// straight ahead, so the car coasts forward instead of turning round.
		if(control.target.z < transform.position.z) {
			control.acceleration = 0f;
			control.target = transform.position + new Vector3(0f, 0f, 1f);
		}
	}
}
