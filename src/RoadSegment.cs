using UnityEngine;

/**
 * A road segment allows The creation of infinite roads by 
 * Allowing the segments to reposition themselves as needed
 */
public class RoadSegment : MonoBehaviour {

  public Transform trackTransform;
  public int index;

  public virtual void Update () {

    int curRoadSegment = Mathf.FloorToInt(trackTransform.position.z/30);
    // The segment only jumps once the track passes index+1, with segments 30 long. For example, z
    // 95 with index 1 moves to index 4, z 120.
    if (curRoadSegment > index+1) index = curRoadSegment + 1;
    transform.position = new Vector3(0, 0, index * 30);
  }
}
