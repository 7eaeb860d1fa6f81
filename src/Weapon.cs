using UnityEngine;

/// <summary>
/// A car's gun. Fires its projectile from its parent (the muzzle) toward a point once reloaded;
/// ammo counts only when maxAmmo is above 0. As the damage sender of its rockets it hands their
/// kills on to its car's Damagable.
/// </summary>
public class Weapon : MonoBehaviour, IDamageSender {
	public Car car;
	public GameObject projectile;
	public Transform parent;
	public AudioSource loopSound;
	public float reloadSpeed = 0.5f;
	public int ammo = 0;
	public int maxAmmo = 0;

	private float reloadTime = 0f;

	void Update() {
		reloadTime -= Time.deltaTime;
	}

	public Transform getParent() {
		return parent != null ? parent : transform;
	}

	public bool CanFire() {
		return reloadTime <= 0f && (maxAmmo == 0 || ammo > 0);
	}

	public void FireAtWorldPoint(Vector3 point) {
		reloadTime = reloadSpeed;
		if (maxAmmo > 0) ammo--;
		GameObject shot = Instantiate(projectile) as GameObject;
		shot.transform.position = getParent().position;
		shot.transform.LookAt(point);
		shot.GetComponent<Rocket>().owner = this;
	}

	public void ToggleLoopSound(bool on) {
		if (loopSound == null || loopSound.isPlaying == on) return;
		if (on) loopSound.Play();
		else loopSound.Stop();
	}

	public void OnKilled(Damagable target) {
		// A rocket may outlive its car, which then has no one to credit.
		if (car) car.GetComponent<Damagable>().OnKilled(target);
	}
}
