/*
 * Scenery that, when it kills a non-player car, reports the kill to GameWindow with the extra true
 * flag.
 */
using UnityEngine;

public class KillerScenery : Damagable
{

	public override void OnKilled (Damagable target)
	{
		Car car = target.GetComponent<Car>();
		
		if(car && !car.isPlayer)
		{
			if(GameWindow.instance != null)
			{
				GameWindow.instance.OnPlayerKilled(target, true);
			}
		}
	}
}
