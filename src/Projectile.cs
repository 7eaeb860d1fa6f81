/*
 * Moves the object each frame by (forward + baseVelocity) × speed in local space. For example,
 * speed 10 with zero baseVelocity moves it 10 units per second forward.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public float speed = 1.0f;

	public Vector3 baseVelocity = new Vector3();

	public virtual void Update()
	{
		transform.Translate((Vector3.forward + baseVelocity) * speed * Time.deltaTime, Space.Self);
	}
}
