/*
 * Per-wheel settings that Car reads for steering, motor torque and brake scaling.
 */
using UnityEngine;

[System.Serializable]
public class CarWheelDef
{
	public WheelCollider wheel;
	public bool isSteered;
	public bool isPowered = true;
	public float breakMulti = 1.0f;
}
