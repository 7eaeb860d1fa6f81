/*
 * Base for objects that react to input. The handler calls the virtual On… methods, each of which
 * raises the inputAction event with the matching action, and subscribers act on it. Nothing is
 * raised while the component is disabled, and subscribers are dropped on destroy. A context-menu
 * command fits a BoxCollider to the child meshes.
 */
using UnityEngine;

public class InputElement : MonoBehaviour {
    public enum InputAction{
        UP,
        DOWN,
        MOVE,
        /// <summary>
        /// Activated shares CLICK's value.
        /// </summary>
        CLICK, Activated = CLICK,
        OUT
    }
    
    public delegate void OnInputAction(InputElement element, InputAction action, IInput input);
    
    public event OnInputAction inputAction;
    public bool removeOnOut = true;
    /// <summary>
    /// Set by OnEnable and OnDisable so that a disabled element stays silent.
    /// </summary>
    bool isAlive = true;
    
    void OnEnable(){
        isAlive = true;
    }
    
    void OnDisable(){
        isAlive = false;
    }
    
    protected virtual void OnDestroy(){
        inputAction = null;
    }
    
    public virtual void OnNewInput(IInput input){
        SendAction(InputAction.DOWN, input);
    }
    
    public virtual void OnInputUp(IInput input){
        SendAction(InputAction.UP, input);
        // UP is sent first; CLICK follows only for an input that is considered a click.
        if(input.IsConsideredClick()) SendAction(InputAction.CLICK, input);
    }
    
    public virtual void OnInputMoveOut(IInput input){
        SendAction(InputAction.OUT, input);
    }
    
    public virtual void OnInputMove(IInput input){
       SendAction(InputAction.MOVE, input);
    }
    
    void SendAction(InputAction action, IInput input){
        if(!isAlive){
            return;
        }
        if(inputAction!=null){
            inputAction(this, action, input);
        }
    }
    
    [ContextMenu("Match Box Collider")]
    void MatchBoxCollider(){        
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        if(collider==null){
            return;
        }
        // Starting from the opposite extremes lets the first mesh replace them.
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        MeshFilter[] filters = gameObject.GetComponentsInChildren<MeshFilter>();
        foreach(MeshFilter filter in filters){
            QuadData data = new QuadData(filter.sharedMesh);            
            
            // Corners are offset by each transform's world position only, without rotation or
            // scale.
            minX = minX > filter.transform.position.x + data.bottomLeft.pos.x ? filter.transform.position.x + data.bottomLeft.pos.x : minX;
            minY = minY > filter.transform.position.y + data.bottomLeft.pos.y ? filter.transform.position.y + data.bottomLeft.pos.y : minY;
            
            maxX = maxX < filter.transform.position.x + data.bottomRight.pos.x ? filter.transform.position.x + data.bottomRight.pos.x : maxX;
            maxY = maxY < filter.transform.position.y + data.topRight.pos.y ? filter.transform.position.y + data.topRight.pos.y : maxY;
        }
        
        // Depth is fixed at 0.1 and the box is centred on this object.
        collider.size = new Vector3(maxX - minX, maxY - minY, .1f);
        collider.center = Vector3.zero;      
    }
}
