using UnityEngine;

/// <summary>
/// One message slid in by GamenetAlertHandler and shown for lifeTime seconds.
/// </summary>
public class GamenetAlert : MonoBehaviour {

	public tk2dTextMesh text;
	public float lifeTime = 2.5f;

	public void SetText(string message)
	{
		text.text = message;
		text.Commit();
	}
}
