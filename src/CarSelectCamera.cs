/*
 * Eases the camera toward a chosen target, closing a tenth of the remaining gap each Update.
 */
using UnityEngine;

public class CarSelectCamera : MonoBehaviour {

	public void Start () {
       
	}
	
    public void OnDestroy()
    {
    }


    private Transform target;
    public void SelectTarget(Transform target)
    {
        // The first target is snapped to directly; later ones are approached gradually.
        if(this.target == null)
        {
            this.transform.position = target.position;
        }
        this.target = target;
    }
	// Update is called once per frame
	public void Update () {

        if(target == null)
        {
            return;
        }

        transform.position -= ((transform.position - target.position) * .1f);
	}
}
