/*
 * Lets an InputElement drag a ScrollArea on the same object and fling it on release.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
[RequireComponent(typeof(ScrollArea))]
public class ScrollTouchArea : MonoBehaviour
{	
    public InputElement inputElement{
        get { return GetComponent<InputElement>(); }
    }
    
    public ScrollArea scrollArea{
        get { return GetComponent<ScrollArea>(); }
    }
    
    Vector3 worldStartPoint;
    
    void OnEnable(){
        inputElement.inputAction += HandleInputAction;
    }
    
    void OnDisable(){
        inputElement.inputAction -= HandleInputAction;
    }

    void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
    {
        // Release frees the area and turns the last vertical delta into momentum, scaled by
        // −0.002.
        if(action == InputElement.InputAction.UP){
            scrollArea.isAnchored = false;
            scrollArea.momentumY = -input.DeltaMovement().y * .002f;
        }else{
            scrollArea.isAnchored = true;
            scrollArea.ScrollBy(input.GetInputCamera().pixelToWorldUnits * -input.DeltaMovement().x * 0.5f,  input.GetInputCamera().pixelToWorldUnits * -input.DeltaMovement().y * 0.5f);            
        }
    }
}
