/*
 * Moves a wheel mesh to follow its WheelCollider. The mesh is lifted by the ground hit's
 * suspension offset, spun by accumulated rpm, and shown with double the steer angle.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
	public WheelCollider wheel;

	Vector3 restingPosition;

	float rotate = 0;

	void Start()
	{
		restingPosition = transform.localPosition;
	}
	void Update()
	{
		WheelHit hit;
		hit = new WheelHit();

		if(wheel.GetGroundHit(out hit))
		{

			transform.localPosition = restingPosition + ((wheel.transform.up * (wheel.radius + (wheel.transform.InverseTransformPoint(hit.point).y))));
		}

		transform.localRotation = Quaternion.Euler(rotate % 360, wheel.steerAngle * 2, 0);
		
		rotate += wheel.rpm * Time.deltaTime * 2.0f;
	}
}
