using UnityEngine;

public class GameHealthDisplay : MonoBehaviour
{

	public GameWindow game;
	private float maxHealth;
	public GameObject bar;
	private float healthRatio;
	public Transform shake;
	private Vector3 shakePosition;
	private float shakeTime;
	public void Start()
	{
		shakePosition = shake.transform.position;
	}

	public void Update()
	{
		if(game.playerDamage == null)
		{
			return;
		}
		// The first health value seen is taken as full; it is never read again, so later health
		// changes do not rescale the bar.
		if(maxHealth == 0)
		{
			maxHealth = game.playerDamage.health;
		}

		if(shakeTime > 0)
		{
			shakeTime -= Time.deltaTime;
			shakeTime = shakeTime < 0 ? 0 : shakeTime;
			shake.transform.position = shakePosition+new Vector3(Mathf.Sin(shakeTime*50)*0.3f,0,0);
		}
		float newHealthRatio = Mathf.Max(game.playerDamage.health / maxHealth, 0);	
		// Any change in health restarts a 0.6 second shake; the ratio is clamped at 0 above, so the
		// bar never goes negative and health held below zero counts as no change.
		if(newHealthRatio != healthRatio)
		{
			healthRatio = newHealthRatio;
			shakeTime = 0.6f;
			bar.transform.localScale = new Vector3(healthRatio,1,1);

		}
	}
}
