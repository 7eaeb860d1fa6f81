using UnityEngine;

public class KillerScenery : Damagable
{

	public override void OnKilled (Damagable dmg)
	{
		// Reacts only when it kills a non-player car and passes true to OnPlayerKilled.
		Car car = dmg.GetComponent<Car>();
		
		if(car && !car.isPlayer)
		{
			if(GameWindow.instance != null)
			{
				GameWindow.instance.OnPlayerKilled(dmg, true);
			}
		}
	}
}
