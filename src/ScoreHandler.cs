/*
 * Holds the player's coin total in a static field. It mirrors every change to PlayerPrefs and
 * raises scoreEvent with the new total.
 */
using UnityEngine;

public class ScoreHandler : StaticScript
{
	private static ScoreHandler instance = null;
	private static int currentScore = 0;

	public delegate void OnScoreChange(int score);
	
	public static event OnScoreChange scoreEvent;
	
	public static ScoreHandler GetInstance()
	{
		if (!instance)
		{
			instance = new GameObject("ScoreHandler").AddComponent<ScoreHandler>();
			// The saved total is added to the static counter, which starts at 0, so after first
			// creation the counter equals the stored coins.
			instance.incrementScore(PlayerPrefs.GetInt(Strings.PLAYER_PREF_COINS, 0));
		}
		return instance;
	}
	
	public void incrementScore(int score)
	{

		GeekLog.Log<ScoreHandler>("incrementScore( {0} )", score);
		// Negative amounts spend coins; no lower bound is applied.
		currentScore += score;
		PlayerPrefs.SetInt(Strings.PLAYER_PREF_COINS, currentScore);
		if (scoreEvent != null)
		{
			scoreEvent(currentScore);
		}
	}
	
	public int getScore()
	{
		return currentScore;
	}
}
