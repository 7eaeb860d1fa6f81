/*
 * Each collected pickup restores 1.5 health up to maxHealth, so 9.2 of 10 becomes 10. Every event
 * removes the item from the tracked list.
 */
using UnityEngine;

public class HealthSpawner : ItemSpawner
{
	public override void OnCoinEvent (Item.ItemEvent coinEvent, Item coin)
	{
		if(coinEvent == Item.ItemEvent.COLLECTED)
		{
			if(game.playerDamage != null)
			{
				game.playerDamage.health += 1.5f;
				game.playerDamage.health = (game.playerDamage.health > game.playerDamage.maxHealth) ? game.playerDamage.maxHealth : game.playerDamage.health;
			}
		}
		
		this.items.Remove(coin);
	}
}
