/*
 * Start subscribes a release handler to the button and then destroys this object's parent, which
 * in Unity also destroys this object, so OnDestroy removes the subscription.
 */
using UnityEngine;

public class GameCenterButton : MonoBehaviour
{

    public InputElement button;

    private void Start()
    {
        button.inputAction += new InputElement.OnInputAction(OnInputAction);

        Destroy(gameObject.transform.parent.gameObject);
    }

    public void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP && target == button)
        {

        }
    }

    void OnDestroy()
    {
        button.inputAction -= new InputElement.OnInputAction(OnInputAction);
    }
}
