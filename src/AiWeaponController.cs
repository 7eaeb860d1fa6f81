/*
 * Fires an enemy car's Weapon at the player car, found by the same layer-9 sphere search but
 * taking the first Car whose isPlayer is set. The component disables itself on a player car or
 * once its Damagable reports death. An optional looker turns toward the target. Before the range
 * check, a shot must pass facing rules chosen by type, and the loop sound is held on for
 * reloadSpeed plus 0.05 seconds after each shot.
 */
using UnityEngine;

public class AiWeaponController : MonoBehaviour {
	
	public enum FireType {
		FORWARD,
		SIDE,
		ALL
	}
	
	public Weapon control;
	private Damagable parentDamage;
	public Car target = null;
	public float maxDistance;
	private float fireTime = 0f;
	public FireType type = FireType.ALL;
	public Transform looker;

	public void Start() {
		// Start needs a Car component on this object.
		if(GetComponent<Car>().isPlayer) {
			this.enabled = false;
		}		
		parentDamage = GetComponent<Damagable>();
	}
	
	public void Update() {
		fireTime -= Time.deltaTime;
		
		if(parentDamage.isDead()) {
			this.enabled = false;
			return;
		}	
		if(target == null) {
			Collider[] objects = Physics.OverlapSphere(transform.position, 100f, 1 << 9);
			foreach(Collider c in objects) {
				Car car = c.attachedRigidbody.GetComponent<Car>();
				if(car == null) {
					continue;
				}
				if(car.isPlayer) {
					target = car;
					break;
				}
			}
		}

		if(target == null) {
			return;
		}

		if(looker != null) {
			// Each frame covers a fraction Time.deltaTime*2 of the remaining turn, so the aim lags
			// behind a moving target.
			looker.transform.rotation = Quaternion.Slerp(looker.transform.rotation, Quaternion.LookRotation(target.transform.position-looker.transform.position), Time.deltaTime*2f);                        
		}
		
		bool fire = true;
		
		if(control.CanFire()) {
			
			// Without a looker, a target more than 1.5 units off sideways and further along z than
			// this car is not fired at.
			if(looker == null) {
				if(System.Math.Abs(transform.position.x - target.transform.position.x) > 1.5f) {
					if(transform.position.z < target.transform.position.z) {
						fire = false;
					}
				}
			}
			
			// FORWARD refuses targets behind this car along z.
			if(type == FireType.FORWARD) {
				if(target.transform.position.z < transform.position.z) {
					fire = false;
				}
			}
			
			// SIDE fires only when the target is level within 1.5 units along z. ALL adds no rule
			// of its own.
			if(type == FireType.SIDE) {
				if(System.Math.Abs(transform.position.z -target.transform.position.z) > 1.5f) {
					fire = false;
				}
			}			
			
			
			// For example, with maxDistance 20, a target 25 units away is not fired at even when
			// every facing rule passes.
			if(fire && Vector3.Distance(transform.position, target.transform.position) < maxDistance) {
				control.FireAtWorldPoint(target.transform.position);
				fireTime = control.reloadSpeed+0.05f;
				control.ToggleLoopSound(true);
			}
		}
		if(fireTime <= 0f) {
			control.ToggleLoopSound(false);
		}
	}
}
