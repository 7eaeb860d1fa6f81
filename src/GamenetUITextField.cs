using UnityEngine;

/// <summary>
/// A text field typed on the device keyboard, which opens when the field is tapped. A password shows
/// as stars; an email must look like name@host.domain; any other field must not be blank.
/// </summary>
[RequireComponent(typeof(InputElement))]
public class GamenetUITextField : MonoBehaviour {
	public enum FieldType {
		TEXT,
		PASSWORD,
		EMAIL
	}

	public FieldType type = FieldType.TEXT;
	public tk2dTextMesh textMesh;

	private string text = string.Empty;
	private TouchScreenKeyboard keyboard;
	private InputElement inputElement;

	void Awake()
	{
		inputElement = GetComponent<InputElement>();
	}

	void OnEnable()
	{
		inputElement.inputAction += HandleInputAction;
	}

	void OnDisable()
	{
		inputElement.inputAction -= HandleInputAction;
	}

	void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.Activated)
		{
			keyboard = TouchScreenKeyboard.Open(text, type == FieldType.EMAIL ? TouchScreenKeyboardType.EmailAddress : TouchScreenKeyboardType.Default, false, false, type == FieldType.PASSWORD);
		}
	}

	void Update()
	{
		if (keyboard == null)
		{
			return;
		}
		text = keyboard.text;
		textMesh.text = type == FieldType.PASSWORD ? new string('*', text.Length) : text;
		textMesh.Commit();
		if (keyboard.done)
		{
			keyboard = null;
		}
	}

	public string GetText()
	{
		return text;
	}

	public bool Validate()
	{
		if (type != FieldType.EMAIL)
		{
			return text.Trim().Length > 0;
		}
		int at = text.IndexOf('@');
		int dot = text.LastIndexOf('.');
		return at > 0 && dot > at + 1 && dot < text.Length - 1 && text.IndexOf(' ') == -1;
	}
}
