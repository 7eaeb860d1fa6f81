/*
 * Sends its tracking definition on the first click of the required InputElement and then removes
 * itself, which also unsubscribes through OnDisable, so each button reports at most one click.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class RawplotButton : RawPlotBehaviour {

    InputElement input;

    void Awake() {
        input = GetComponent<InputElement>();
    }

    protected override void OnEnable() {
        base.OnEnable();
        input.inputAction += HandleInputAction;
    }


    void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        if (action == InputElement.InputAction.CLICK) {
            Rawplot.Track(definition);
            Destroy(this);
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        input.inputAction -= HandleInputAction;
    }
}
