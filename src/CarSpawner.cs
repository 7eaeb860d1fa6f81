/*
 * Spawns AI cars near a track transform and removes them again. While fewer than maxCars exist and
 * the timer has run out, it picks a random spawn definition, walks forward to the first one that
 * the level progress unlocks, places it 30 units ahead or 6 behind, and gives it a forward
 * impulse. Each frame it culls dead or out-of-range cars through the shared death effect.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CarSpawnDetails
{
	public enum SpawnType
	{
		BEHIND = 0,
		INFRONT,
		BOTH
	}

	public GameObject prefab;
	public float impulse;
	public float spawnDistancePercent;
	public SpawnType spawn = SpawnType.BOTH;
}

public class CarSpawner: MonoBehaviour
{
	public CarSpawnDetails[] details;

	public List<SimpleAiCar> cars = new List<SimpleAiCar>();

	public int maxCars = 4;
	public float spawnTime;
	public Transform trackTransform;

	public GameWindow game;

	public Material deathMaterial;
	/// <summary>
	/// The field is static so that the static AddDeathEffect can reach it. With several spawners,
	/// the last Awake sets it.
	/// </summary>
	private static Material sDeathMaterial;

	public void Awake()
	{
		sDeathMaterial = deathMaterial;
	}

	public void Update()
	{

		// spawn a car while it's in the viewing distance...
		spawnTime -= Time.deltaTime;

		if(cars.Count < maxCars)
		{
			if(spawnTime < 0)
			{
				int index = Random.Range(0, details.Length);
				
				CarSpawnDetails def = details[index];

				int loops = 0;
				// Entries that need more progress than distanceCovered / levelDistance are passed
				// over. The search wraps from the end to index 0 and checks at most details.Length
				// entries.
				while(loops < details.Length)
				{
					loops++;

					if(def.spawnDistancePercent > game.stats.distanceCovered / game.levelDistance)
					{
						index++;

						if(index >= details.Length )
						{
							index = 0;
						}

						def = details[index];
					}
					else
					{
						break;
					}
				}

				if(def != null)
				{
					GameObject go = Instantiate(def.prefab) as GameObject;
					
					cars.Add(go.GetComponent<SimpleAiCar>());
					
					go.transform.parent = trackTransform.parent;
					
					go.transform.position = new Vector3(trackTransform.position.x, trackTransform.position.y-0.7f, trackTransform.position.z);
					
					if(def.spawn == CarSpawnDetails.SpawnType.BOTH)
					{
						go.transform.position += new Vector3(0, 0, Random.value > 0.5f ? 30 : -6);
					}
					else
					{
						go.transform.position += new Vector3(0, 0, def.spawn == CarSpawnDetails.SpawnType.INFRONT ? 30 : -6);
					}
					
					go.rigidbody.AddForce(go.transform.forward * def.impulse, ForceMode.Impulse);
					
					
					
					// The timer is reset only after a car spawns.
					spawnTime = 3f;
				}
			}
		}


		for(int i = 0; i < cars.Count; i++)
		{
			SimpleAiCar car = cars[i];

			// Cars are removed once dead, more than 32.5 units from the track point, or more than
			// 6 units behind it, so a car spawned 6 behind is kept.
			if(car.damage.isDead() ||
			   Vector3.Distance(car.transform.position, trackTransform.position) > 32.5f ||
			   	trackTransform.position.z - 6 > car.transform.position.z
			   )
			{
				AddDeathEffect(car.GetComponent<Car>(), true);

				car.enabled = false;
				// The index steps back so the car shifted into slot i is not skipped.
				cars.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Disables the Car, drops its mass to 10 and adds drag before an upward impulse of 40, so the
	/// car pops up. If asked, it schedules removal after 2.5 seconds, and it swaps every child mesh
	/// to the death material.
	/// </summary>
	public static void AddDeathEffect(Car car, bool destroy)
	{
		// burning howling fire!

		car.enabled = false;
		car.rigidbody.mass = 10.0f;
		car.rigidbody.drag = 0.9f;

		car.rigidbody.AddForce(Vector3.up * 40f, ForceMode.Impulse);

		if(car.gameObject != null)
		{
			if(destroy)
			{
				TimedDestroy time = car.gameObject.AddComponent<TimedDestroy>();
				time.lifeTime = 2.5f;
			}

			MeshRenderer[] renderers = car.GetComponentsInChildren<MeshRenderer>();

			foreach(MeshRenderer ren in renderers)
			{
				ren.material = sDeathMaterial;
			}
		}
	}
}
