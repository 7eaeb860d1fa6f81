/*
 * Flashes a tk2d sprite red on a DOWN press and fades it to white over one second. The handler
 * sets time to 1, and Update counts it down, blending red*time + white*(1-time); at time 0.25 the
 * color is a quarter red. Below zero the sprite is set to plain white and fading stops.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class SpriteColorPress : MonoBehaviour
{

    public InputElement button;
    public tk2dSprite sprite;

    private float time;

    // Use this for initialization
    public void Reset()
    {
        button = GetComponent<InputElement>();
    }

    private void Start()
    {
        button.inputAction += new InputElement.OnInputAction(OnInputAction);
    }

    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            sprite.color = time < 0 ? Color.white : Color.red * time + Color.white * (1 - time);
        }
    }

    public void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.DOWN && target == button)
        {
            time = 1;
        }
    }

    void OnDestroy()
    {
        button.inputAction -= new InputElement.OnInputAction(OnInputAction);
    }
}
