/*
 * Tracks health for an object that can both take and deal damage. ApplyDamage scales incoming
 * damage by the receive multiplier and by armor. On the hit that drops health to zero, it notifies
 * the sender's OnKilled and then the deathEvent subscribers. With impact damage enabled,
 * collisions faster than the threshold send a fixed amount to the other object.
 */
using UnityEngine;

public class Damagable : MonoBehaviour, IDamageSender
{
	public delegate void onDeath(Damagable item, IDamageSender killedBy);
	public event onDeath deathEvent;

	public int scoreValue;

	public float health = 10;
	public float maxHealth = 10;
	public float armor = 1;

	public bool useImpactDamage;
	public float impactForceSend;
	public float impactDamageThreshhold = 2;
	public float impactDamageAmountSend = 0.1f;
	public float impactDamageAmountReceiveMulti = 1;

	void Awake()
	{
		// The inspector health becomes the cap.
		maxHealth = health;
	}

	public bool ApplyDamage(float damage, IDamageSender sender)
	{

		damage *= impactDamageAmountReceiveMulti;

		GeekLog.Log<Damagable>("ApplyDamage( " + damage + " , " + sender + " )");

		// An object that is already dead reports a kill only once.
		if(this.isDead())
		{
			return false;
		}

		// For example, 0.1 damage with multiplier 1 and armor 1 takes 10 health to 9.9. Armor
		// multiplies the damage, so values above 1 increase it.
		health -= damage * armor;

		if(this.isDead())
		{
			// killer!
			if(sender != null)
			{
				sender.OnKilled(this);
			}

			if(deathEvent != null) 
			{
				deathEvent(this, sender);
			}

			return true;
		}

		return false;
	}

	public bool isDead()
	{
		return health <= 0;
	}

	void OnCollisionEnter(Collision collision)
	{
		// apply damage based on impact
		if(!useImpactDamage) return;

		if(collision.relativeVelocity.magnitude > impactDamageThreshhold)
		{
			Damagable other = collision.gameObject.GetComponent<Damagable>();
			
			if(other != null)
			{
				other.ApplyDamage(impactDamageAmountSend, this);
			}
		}
	}

	/// <summary>
	/// Called when this object was the sender of a killing hit. If it belongs to the player's car,
	/// the victim is reported to GameWindow.
	/// </summary>
	public virtual void OnKilled(Damagable target)
	{
		// killed the player?

		Car car = GetComponent<Car>();

		if(car && car.isPlayer)
		{
			if(GameWindow.instance != null)
			{
				GameWindow.instance.OnPlayerKilled(target);
			}
		}
	}
}
