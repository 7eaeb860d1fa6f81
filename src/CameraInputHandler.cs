/*
 * Turns touch and mouse events into per-element callbacks. Each pointer is raycast from this
 * camera into one named layer, and the InputElements it hits are stored per input in inputList.
 * Those elements then get down, move, out and up calls until the pointer is released. InputDown
 * adds an entry, InputMove prunes it, and InputUp delivers the last calls and removes it. The
 * handler also receives each event through its own InputElement methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent (typeof(Camera))]
public class CameraInputHandler : InputElement
{
    public bool singleTouchMode = false;
    /// <summary>
    /// Optional collider the ray must cross first; a pointer outside it hits nothing.
    /// </summary>
    public Collider mask;
    public string layerMask = "GUI";
    public bool rayCastAll = true;
    public float pixelToWorldUnits {
        get {
          // World units per pixel of an orthographic view: orthographicSize 5 and pixelHeight 1000
          // give 10/1000 = 0.01.
          return camera.orthographicSize*2.0f/camera.pixelHeight;
        }
    }
    protected virtual void Awake(){
        
    }
    
    protected virtual void Start(){    
        
    }
    
    protected override void OnDestroy(){
        base.OnDestroy();
    }
    
    Dictionary<IInput, LinkedList<InputElement>> inputList = new Dictionary<IInput, LinkedList<InputElement>>();
    
    public void ClearInputs(){
        inputList.Clear();
    }
    
    public virtual void HandleTouches(){
        for(int i=0; i< Input.touchCount; i++){
            Touch t = Input.GetTouch(i);
            // A touch whose press was rejected by InputDown is never stored, so its later Moved
            // and Ended phases find no input and are skipped.
            if(t.phase == TouchPhase.Began){
                TouchInput input = new TouchInput(t, this);
                InputDown(input);
            }else if(t.phase == TouchPhase.Moved){
                TouchInput input = GetInputById(t.fingerId) as TouchInput;
                if(input!=null){
                    input.SetTouch(t);
                    InputMove(input);
                }
            }else if(t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended){
                TouchInput input = GetInputById(t.fingerId) as TouchInput;
                if(input!=null){
                    input.SetTouch(t);
                    InputUp(input);
                }
            }
            // InputUp has already removed a released input, so Update runs only for inputs still
            // tracked after this frame's phase.
            TouchInput inputLater = GetInputById(t.fingerId) as TouchInput;
            if(inputLater!=null){
                inputLater.Update();
            }
        }
    }
    
    public virtual void HandleMouse(){    	
		// The left button is always id 0, which is how the release and the frames in between find
		// the press again.
		if(Input.GetMouseButtonDown(0)){
			MouseInput input = new MouseInput(0, this);
			InputDown(input);
		}else if(Input.GetMouseButtonUp(0)){
			IInput input = GetInputById (0);
			if(input!=null)
            	InputUp(input);
		}else{
			IInput input = GetInputById (0);
			if(input!=null)
			InputMove(input);
		}
		IInput input2 = GetInputById (0);
		if(input2!=null)
		input2.Update();
	}
    
	void CastRay (IInput input, ref LinkedList<InputElement> hitElements){
		CastRay(input, ref hitElements, rayCastAll);
	}
	
	void CastRay (IInput input, ref LinkedList<InputElement> hitElements, bool all){
        Ray ray = camera.ScreenPointToRay(input.GetPosition());
        // If the ray misses the mask, no hits are added and the list stays as it was passed in.
        if(mask !=null){
            RaycastHit maskHit = new RaycastHit();
            if(!mask.Raycast(ray, out maskHit, float.MaxValue)) return;
        }
		if(all){
			RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, 1<<LayerMask.NameToLayer(layerMask));
			foreach(RaycastHit hit in hits){
				InputElement target = hit.collider.GetComponent<InputElement>();
				if(target!=null)hitElements.AddLast(target);
			}
		}else{
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1<<LayerMask.NameToLayer(layerMask))){
				InputElement target = hit.collider.GetComponent<InputElement>();
				if(target!=null)hitElements.AddLast(target);
			}
		}
	}
    
    private void InputDown(IInput input){
        if(!enabled){
            return;
        }
        if(singleTouchMode && inputList.Count >= 1){
            return;
        }
        // Reusing any stored list, and skipping elements already in it, keeps each element in the
        // list once and sends it only one OnNewInput.
        LinkedList<InputElement> hitElements = inputList.ContainsKey(input) ? inputList[input] : new LinkedList<InputElement>();
        LinkedList<InputElement> newElements = new LinkedList<InputElement>();
        CastRay(input, ref newElements);
        foreach(InputElement hitElement in newElements){
            if(hitElements.Contains(hitElement))continue;
            hitElements.AddLast(hitElement);
            hitElement.OnNewInput(input);
        }
        OnNewInput(input);
        if(!inputList.ContainsKey(input)){
            inputList.Add(input, hitElements);
        }
    }
    
    private void InputUp(IInput input){
        // Callers pass only inputs found by GetInputById, so the key is present; indexing a
        // missing key would throw.
        LinkedList<InputElement> hitElements = inputList[input];
        foreach(InputElement element in hitElements){
            element.OnInputUp(input);
        }
        inputList.Remove(input);
        OnInputUp(input);
    }
    
    private void InputMove(IInput input){
        LinkedList<InputElement> hitElements = inputList[input];
        LinkedList<InputElement> newElements = new LinkedList<InputElement>();
        // Always casts for every hit, ignoring rayCastAll, so an element still under the pointer
        // stays in even when another collider is nearer.
        CastRay(input, ref newElements, true);
        foreach(InputElement hitElement in newElements){
            if(hitElements.Contains(hitElement)){
                hitElement.OnInputMove(input);
            }
        }
        OnInputMove(input);
        // Next is saved before a possible removal so the walk can continue. Elements no longer hit
        // get OnInputMoveOut and are dropped only if removeOnOut is set; the others keep receiving
        // moves.
        for(LinkedListNode<InputElement> node = hitElements.First; node != null; ){
            LinkedListNode<InputElement> next = node.Next;
            if(!newElements.Contains(node.Value) && node.Value.removeOnOut){
                    node.Value.OnInputMoveOut(input);
                    hitElements.Remove(node.Value);
            }else{
                    node.Value.OnInputMove(input);
            }
            node = next;
        }        
    }
    
    public virtual IInput GetInputById(int id){
        foreach(IInput input in inputList.Keys){
            if(input.getId()==id)return input;
        }
        return null;
    }
    
    protected virtual void Update () {
        HandleTouches();
    }
}
