using UnityEngine;

/**
 * Responsible for destroying the car, or doing other weapon or power 
 * up functions upon collisions
 */
public class Rocket : Projectile {

  public GameObject explosion;

  public Weapon owner;
  public bool isSeeker;
  public Transform target;
  public float life = 2.0f;
  public float explosionRadius = 10.0f;
  public float explosionForce = 100.0f;
  public float damage = 1.0f;

  private float timeTillSeek = 0.05f;
  private float timeToLive = 0.01f;

  public void Start() {
    GeekLog.Log<Rocket>("Rocket Damage: " + damage);
    // The multiplier is applied once, at spawn, so owner and its car must be set before Start
    // runs.
    damage *= owner.car.isPlayer ? Player.damageMulti : 1;
    GeekLog.Log<Rocket>("Rocket Damage+Bonus: " + damage);
  }

  public override void Update () {
    base.Update ();
    // The rocket's height is held at 0.5 or above.
    if (transform.position.y < 0.5f) {
        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
    }

    if (target != null) {
      // delay self-guidance briefly to allow the fire particle animation to initialize/time init
      timeTillSeek -= Time.deltaTime;
      if (timeTillSeek <= 0) {
        // Each frame the rocket turns deltaTime*3.2 of the remaining angle, easing toward the
        // target rather than snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), Time.deltaTime * 3.2f);
      }
    }
    life -= Time.deltaTime;
    timeToLive -= Time.deltaTime;
    // Timing out removes the rocket without any explosion or damage.
    if (life <= 0) {
      Destroy(gameObject);
    }
  }

  public void OnCollisionEnter() {
    // Added timeToLive so if we collide immediately with something on birth,
    // we don't explode and die.
    if (timeToLive > 0.0f) return;

    // explode in a radius and push the cars around
    Collider[] hits = Physics.OverlapSphere(transform.position, explosionRadius);
    foreach (Collider hit in hits) {
      if (!hit.attachedRigidbody) continue;
      // Check for damagable game objects and damage them.
      Damagable damagable = hit.attachedRigidbody.GetComponent<Damagable>();
      if(damagable != null) {
        Weapon[] weapons = hit.attachedRigidbody.GetComponents<Weapon>();
        bool allow = true;
        foreach(Weapon w in weapons) {
          // The shooter's own body takes no damage, but the force below still pushes it.
          if(w == owner) {
            allow = false;
            break;
          }
        }
        if(allow) {
          GeekLog.Log<Rocket>("Rocket damage to " + weapons + " from " + owner);
          damagable.ApplyDamage(damage, owner);
        }
      }
      // Every rigidbody in range is pushed, damagable or not. The upward modifier of 10 lifts
      // bodies as well.
      hit.attachedRigidbody.AddExplosionForce(explosionForce, transform.position, explosionRadius, 10.0f);
    }

    if (explosion != null) {
      GameObject go = Instantiate(explosion) as GameObject;
      // The explosion takes the rocket's parent rather than the rocket, so it outlives the Destroy
      // below.
      go.transform.parent = transform.parent;
      go.transform.position = transform.position;
    }
    Destroy(gameObject);
  }
}
