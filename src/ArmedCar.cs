/*
 * Groups a car with its primary and secondary weapon references.
 */
using UnityEngine;

public class ArmedCar : MonoBehaviour {
	public Car car;	
	public Weapon primaryWeapon;
	public Weapon secondaryWeapon;
}
