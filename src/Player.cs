/*
 * Three persistent gameplay multipliers for health, damage and coins. Each is stored under its own
 * PlayerPrefs key and starts at 1.
 */
using UnityEngine;

public static class Player {

	public static DefaultedPlayerPrefFloat healthMutli = new DefaultedPlayerPrefFloat("Player_HealthBonus", 1);
	public static DefaultedPlayerPrefFloat damageMulti = new DefaultedPlayerPrefFloat("Player_DamageBonus", 1);
	public static DefaultedPlayerPrefFloat coinMulti = new DefaultedPlayerPrefFloat("Player_CoinBonus", 1);
}
