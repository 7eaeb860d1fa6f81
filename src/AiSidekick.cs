/*
 * Fires this object's Weapon at a nearby non-player car and disables itself once the object's
 * Damagable reports death. The first Car found in a 100-unit sphere on layer 9 that is not the
 * player becomes the target and is kept from then on. The looping weapon sound stays on for a
 * short window after each shot and is switched off once that window runs out.
 */
using UnityEngine;

public class AiSidekick : MonoBehaviour {
	public Weapon control;
	private Damagable parentDamage;
	public Car target = null;
	public float maxDistance;
	private float fireTime = 0f;
	
	public void Start() {
		parentDamage = GetComponent<Damagable>();
	}
	
	public void Update() {
		
		fireTime -= Time.deltaTime;
		
		if(parentDamage.isDead()) {
			this.enabled = false;
			return;
		}	
		if(target == null) {
			// The mask 1 << 9 limits the sphere test to layer 9; colliders are matched through
			// their attached rigidbody's Car.
			Collider[] objects = Physics.OverlapSphere(transform.position, 100f, 1 << 9);
			foreach(Collider c in objects) {
				Car car = c.attachedRigidbody.GetComponent<Car>();
				if(car == null) {
					continue;
				}
				if(!car.isPlayer) {
					target = car;
					break;
				}
			}
		}
		// With no candidate in range the sound is stopped and the search repeats next frame.
		if(target == null) {
			control.ToggleLoopSound(false);
			return;
		}	
		
		if(control.CanFire()) {
			// Fires only when level with the target within 1.5 units along z and nearer than
			// maxDistance.
			if(System.Math.Abs(transform.position.z - target.transform.position.z) < 1.5f && Vector3.Distance(transform.position, target.transform.position) < maxDistance) {
				control.FireAtWorldPoint(target.transform.position);
				control.ToggleLoopSound(true);
				// With reloadSpeed 0.2 the window is 0.25 seconds, outlasting the reload so steady
				// fire keeps the sound running without gaps.
				fireTime = control.reloadSpeed+0.05f;
			}
		}
		if(fireTime <= 0f) {
			control.ToggleLoopSound(false);
		}
	}
}
