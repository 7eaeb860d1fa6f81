using UnityEngine;

/// <summary>
/// A label drawn in three slices around its content object, which holds the label's text.
/// </summary>
public class ThreeSlice : MonoBehaviour {

	public GameObject content;
}
