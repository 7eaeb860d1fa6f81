/*
 * Per-run counters; the constructor stores the latest instance, so GetInstance returns it, or null
 * before any is built.
 */
using UnityEngine;

[System.Serializable]
public class GameStats {
	private static GameStats instance;
	public int coinsCollected;
	public float distanceCovered;
	public int kills;
	public int killValue;
	
	public GameStats(){
		instance = this;
	}
	
	public static GameStats GetInstance() {
		return instance;
	}

	public void Reset()
	{
		coinsCollected = 0;
		distanceCovered = 0;
		kills = 0;
		killValue = 0;
	}
}
