using UnityEngine;

/// <summary>
/// Shows one text, after its prefix, on every text mesh in its children. A number can count up
/// (or down) to its value over a number of seconds, from the number shown before.
/// </summary>
public class MultiText : MonoBehaviour {
	public string prefix = string.Empty;

	private float shown = 0f;
	private float target = 0f;
	private float speed = 0f;
	private bool counting = false;

	public void SetText(string text) {
		counting = false;
		Show(text);
	}

	public void SetText(float number) {
		SetText(number, 0f);
	}

	public void SetText(float number, float seconds) {
		target = number;
		if (seconds <= 0f) shown = number;
		speed = seconds > 0f ? Mathf.Abs(target - shown) / seconds : 0f;
		Count(0f);
	}

	void Update() {
		if (counting) Count(Time.deltaTime);
	}

	void Count(float dt) {
		shown = shown < target ? Mathf.Min(shown + speed * dt, target) : Mathf.Max(shown - speed * dt, target);
		counting = shown != target;
		Show(Mathf.RoundToInt(shown).ThousandSeperate());
	}

	void Show(string text) {
		foreach (tk2dTextMesh mesh in GetComponentsInChildren<tk2dTextMesh>(true)) {
			mesh.text = prefix + text;
			mesh.Commit();
		}
	}
}
