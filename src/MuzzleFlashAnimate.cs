/*
 * Animates a muzzle flash. After startPoint frames it starts jumping backwards through the barrel
 * positions every changeCount frames. Every running frame, its scale is randomised between 0.5 and
 * 1.5 and its z rotation between 0 and 90 degrees.
 */
using UnityEngine;

public class MuzzleFlashAnimate : MonoBehaviour {
	public int startPoint;
	private int frameCount;
	private bool isStarted;
	private int curBarrel;
	public int changeCount = 2;

	public Transform[] barrels = new Transform[3];
		
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
		frameCount++;
		if(isStarted) {
			// frameCount is not reset on starting, so with startPoint 3 and changeCount 2 it
			// starts at 4 and switches barrel on the very next frame.
			if(frameCount >= changeCount) {
				frameCount = 0;
				curBarrel--;
				// curBarrel starts at 0, so the first switch wraps to the last barrel. Every slot
				// of barrels must therefore be assigned.
				if(curBarrel < 0) {
					curBarrel = barrels.Length-1;
				}
				
				transform.localPosition = barrels[curBarrel].transform.localPosition;
			}
			
			transform.localScale = Vector3.one * Random.Range(0.5f, 1.5f);
			Vector3 e = transform.localEulerAngles;
			e.z = Random.Range(0f, 90f);
			transform.localEulerAngles = e; 
		} else if(frameCount > startPoint) {
			isStarted = true;
			enabled = true;
		}
	}
}
