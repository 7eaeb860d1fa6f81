/*
 * Describes each car's stats and unlock state and serves them through a lazily created CarManager
 * scene object. Unlock flags persist in PlayerPrefs under a key built from the car type's enum
 * name.
 */
using UnityEngine;

[System.Serializable]
public class CarDetails
{
 	public CarType type;
	public int armorRating = 5;
	public int speedRating = 5;
	public DefaultInt coinValue;
	public string descriptionTitle;
	public string descriptionBody;
	public GameObject prefab;
	public int secondaryAmmo;
	public int secondaryAmmoCap;
	public string bonusText;
	
	public bool IsUnlocked()
	{
		// A car whose coinValue is 0 counts as unlocked with no stored flag. Any other car needs
		// its stored flag to be exactly 1, for example under the key "Unlocked_RACER".
		return coinValue == 0 || PlayerPrefs.GetInt("Unlocked_" + type.ToString(), 0) == 1;
	}
	
	public void SetLocked(bool locked)
	{
		PlayerPrefs.SetInt("Unlocked_" + type.ToString(), locked ?  0 : 1);
	}
	
	public enum CarType
	{
		MONSTER_TRUCK, RACER, MAFIA, ICE_CREAM, JEEP, SUPER, BLACK_MONSTER_TRUCK, BLACK_JEEP, BLACK_SUPER, ARMOR, ZOMBIE
	}
}

public class CarManager : StaticScript {

	private static CarManager instance;
	
	public CarDetails[] allCars;
	
	public CarDetails currentCar;
	
	
	public static CarManager GetInstance()
	{
		// On first use, or after the previous object has been destroyed, the manager is built from
		// the "CarManager" prefab in Resources.
		if (!instance)
		{
			GameObject prefab = Resources.Load("CarManager") as GameObject;
			GameObject go = Instantiate(prefab) as GameObject;
			go.name = "CarManager";
			instance = go.GetComponent<CarManager>();
		}
		return instance;
	}
	
	public CarDetails GetCarByType(CarDetails.CarType type)
	{
		// Returns the first entry whose type matches, or null if none does.
		foreach (CarDetails car in allCars)
		{
			if (car.type == type) return car;
		}
		return null;
	}
	
}
