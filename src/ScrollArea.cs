/*
 * Scrolls a target transform inside fixed bounds by moving its localPosition. contentExtents is
 * measured from the target and boundExtents from this object. While not anchored, Update applies
 * decaying momentum each frame and eases the content back vertically when it overshoots; it then
 * clamps x hard in every case. ScrollTouchArea drives isAnchored, momentumY and ScrollBy.
 */
using UnityEngine;

public class ScrollArea : MonoBehaviour
{	
	public bool debug = true;
    public bool isAnchored = false;
	public Vector3 movement = Vector3.zero;	
	
	public Transform target;
	
	public Rect boundExtents;
    public Rect contentExtents;
    
    Vector3 targetLocalPosition {
        get { return target.transform.localPosition; }
    }
    
    Vector3 targetWorldPosition {
        get { return target.transform.position; }
    }
    
    public float momentumX;
    public float momentumY;
    
    void Update(){
        if(!isAnchored){
            // Momentum decays by 0.9 per frame rather than per second: a momentum of 0.1 moves
            // 0.09 on the first frame and about 0.9 in total.
            momentumX *= .9f;
            momentumY *= .9f;
            ScrollBy(momentumX, momentumY);
            // When the content's bottom is above the bound's bottom, it moves a tenth of the way
            // to alignment. Example: with bound yMin −5, content yMin −10 and y 8, the aligned y
            // is 5, so y becomes 8 − 0.3 = 7.7.
            if(targetLocalPosition.y + contentExtents.yMin > boundExtents.yMin){
                target.transform.localPosition -= (target.transform.localPosition - new Vector3(targetLocalPosition.x, boundExtents.yMin - contentExtents.yMin, targetLocalPosition.z))*.1f;
            }
            
            // The same pull applies to the top edge; content shorter than the bounds can trigger
            // both pulls in one frame.
            if(targetLocalPosition.y + contentExtents.yMax < boundExtents.yMax){
                target.transform.localPosition -= (target.transform.localPosition - new Vector3(targetLocalPosition.x, boundExtents.yMax - contentExtents.yMax, targetLocalPosition.z))*.1f;
            }
        }      
        
        
        // The x axis snaps at once instead of easing, even while anchored.
        if(targetLocalPosition.x + contentExtents.xMax < boundExtents.xMax){
            target.transform.localPosition = new Vector3(boundExtents.xMax - contentExtents.xMax, targetLocalPosition.y, targetLocalPosition.z);
        }
        
        // Checked after the right edge, so content narrower than the bounds ends up left-aligned.
        if(targetLocalPosition.x + contentExtents.xMin > boundExtents.xMin){
            target.transform.localPosition = new Vector3(boundExtents.xMin - contentExtents.xMin, targetLocalPosition.y, targetLocalPosition.z);
        }
    }
    
    public void ScrollToTop(){
        // Resets x and puts the content's top at the top of the bounds.
        target.transform.localPosition = new Vector3(boundExtents.xMin - contentExtents.xMin, boundExtents.yMax - contentExtents.yMax, targetLocalPosition.z);
    }
    
    /// <summary>
    /// No bounds check here; Update clamps or eases an overshoot on later frames, the vertical part
    /// only while not anchored.
    /// </summary>
    public void ScrollBy(float x, float y){
        target.transform.localPosition += new Vector3(x, y, 0);
        
    }
    
    /// <summary>
    /// Green outlines the bounds at this object, blue the content at the target.
    /// </summary>
    void OnDrawGizmos(){
    	if(!debug)return;
        Gizmos.color = new Color(0, 1, 0, 1);
        Gizmos.DrawLine(transform.position + new Vector3(boundExtents.xMin, boundExtents.yMin, 0), transform.position + new Vector3(boundExtents.xMax, boundExtents.yMin, 0));
        Gizmos.DrawLine(transform.position + new Vector3(boundExtents.xMax, boundExtents.yMin, 0), transform.position + new Vector3(boundExtents.xMax, boundExtents.yMax, 0));
        Gizmos.DrawLine(transform.position + new Vector3(boundExtents.xMax, boundExtents.yMax, 0), transform.position + new Vector3(boundExtents.xMin, boundExtents.yMax, 0));
        Gizmos.DrawLine(transform.position + new Vector3(boundExtents.xMin, boundExtents.yMax, 0), transform.position + new Vector3(boundExtents.xMin, boundExtents.yMin, 0));
        
        Gizmos.color = new Color(0, 0, 1, 1);
        Gizmos.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMin, 0), targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMin, 0));
        Gizmos.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMin, 0), targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMax, 0));
        Gizmos.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMax, contentExtents.yMax, 0), targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMax, 0));
        Gizmos.DrawLine(targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMax, 0), targetWorldPosition + new Vector3(contentExtents.xMin, contentExtents.yMin, 0));
    }
}
