using UnityEngine;

/**
 * Manages the creation of several sequential  sections. 
 * if renew is true the section gameobjects are created and removed on demand, 
 * else the same 3 sections gameobjects are repositioned as needed
*/
public class RoadGenerator : MonoBehaviour {
  
  public Transform trackTransform;
  public float offset = 48.0f;

  private GameObject roadA, roadB, roadC;
  private int sectionIndex;
  private int index = -1;

  public bool renew;
  public GameObject[] sections;

  /// <summary>
  /// Three sections are kept alive at once, placed one after another along z.
  /// </summary>
  public void Start() {
    roadA = addSection();
    roadB = addSection();
    roadC = addSection();
  }

  GameObject addSection() {
    // index starts at -1, so the first section sits at z = 0 and each next one is offset further
    // along.
    index++;
    sectionIndex++;
    // sectionIndex advances before use, so with two or more prefabs the first one spawned is
    // sections[1].
    if (sectionIndex >= sections.Length) sectionIndex = 0;
    GameObject newSection = Instantiate(sections[sectionIndex]) as GameObject;
    newSection.transform.position = new Vector3(0, 0, index*offset);
    newSection.transform.parent = this.transform;
    return newSection;
  }

  // Update is called once per frame.
  public void Update() {
		
    // Sections are added until index reaches two past the vehicle's segment. For example, offset
    // 48 and z 100 give segment 2, so index reaches 4.
    int curRoadSegment = Mathf.FloorToInt(trackTransform.position.z/offset);
    // Reposition old road segments as needed
    while (curRoadSegment + 2 > index) {
      if (renew) {
        Destroy(roadA);
        roadA = roadB;
        roadB = roadC;
        roadC = addSection();
      }
      else {
        // swap
        GameObject tmp = roadA;
        roadA = roadB;
        roadB = roadC;
        roadC = tmp;
        index++;
        sectionIndex++;
        if (sectionIndex >= sections.Length) sectionIndex = 0;
        // The oldest section moves to the new front slot.
        roadC.transform.position = new Vector3(0, 0, index*offset);
      }
    }
  }
}
