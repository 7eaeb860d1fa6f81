/*
 * Declares an empty user type on top of GamenetAPI.User, plus a spawner whose collected pickups
 * add one secondary-weapon round up to maxAmmo. Both collected and lost events drop the item from
 * the list.
 */
using UnityEngine;

public class DeathRiderUser : GamenetAPI.User
{
}

public class AmmoSpawner : ItemSpawner
{
	public override void OnCoinEvent (Item.ItemEvent coinEvent, Item coin)
	{
		if(coinEvent == Item.ItemEvent.COLLECTED)
		{
			if(game.playerCar != null && game.playerCar.secondaryWeapon.ammo < game.playerCar.secondaryWeapon.maxAmmo)
			{
				game.playerCar.secondaryWeapon.ammo++;
			}
		}

		this.items.Remove(coin);
	}
}
