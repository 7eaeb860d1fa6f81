using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows queued alerts one at a time: each slides from closedPosition to openPosition, stays for its
/// lifeTime, slides back and is destroyed, then the next one starts.
/// </summary>
public class GamenetAlertHandler {
	private const float SLIDE_TIME = 0.3f;

	public Vector3 openPosition;
	public Vector3 closedPosition;

	private Queue<GamenetAlert> alerts = new Queue<GamenetAlert>();
	private float time = 0f;

	public void Enqueue(GamenetAlert alert)
	{
		alerts.Enqueue(alert);
	}

	public void Update(float deltaTime)
	{
		if (alerts.Count == 0) {
			return;
		}
		GamenetAlert alert = alerts.Peek();
		time += deltaTime;
		float total = alert.lifeTime + 2f * SLIDE_TIME;
		// 0 to 1 while sliding in, 1 while shown, back to 0 while sliding out.
		float t = Mathf.Clamp01(Mathf.Min(time, total - time) / SLIDE_TIME);
		alert.transform.position = closedPosition + (openPosition - closedPosition) * t;
		if (time >= total) {
			alerts.Dequeue();
			Object.Destroy(alert.gameObject);
			time = 0f;
		}
	}

	public void ClearAll()
	{
		foreach (GamenetAlert alert in alerts) {
			Object.Destroy(alert.gameObject);
		}
		alerts.Clear();
		time = 0f;
	}
}
