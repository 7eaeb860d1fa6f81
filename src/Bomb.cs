/*
 * Turns a Damagable's death into an explosion: it plays an optional clip, spawns the spawn prefab
 * at this position, then destroys the whole object or only this component.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	public Damagable damage;
	public bool destroyOriginal = false; 
	public GameObject spawn;
	public AudioClip playSound;	

	public void Start() {
		damage.deathEvent += onDeath;
	}
	
	/// <summary>
	/// Destroy(this) also runs this handler, so the subscription ends and a later death event
	/// cannot explode twice.
	/// </summary>
	public void OnDestroy() {
		damage.deathEvent -= onDeath;
	}
		
	public void onDeath(Damagable item, IDamageSender killedBy) {
		BOOM();
	}
	
	private void BOOM() {
		if(playSound) {
			AudioSource.PlayClipAtPoint(playSound, transform.position);
		}
		GameObject result = Instantiate(spawn) as GameObject;
		result.transform.position = transform.position;
			
		if(destroyOriginal) {
			Destroy(gameObject);	
		}else{
			Destroy(this);
		}
	}
}
