/*
 * Keeps this object 3 units above the followed transform each frame.
 */
using UnityEngine;

public class CarShadow : MonoBehaviour
{
	public Transform follow;

	public virtual void Update()
	{
		transform.position = follow.transform.position + new Vector3(0, 3, 0);

	}
}
