/*
 * Fits an orthographic camera to the screen's aspect against a designed ratioX:ratioY. It
 * publishes, in two static fields, how far the screen edges sit from the designed edges.
 * UpdateStats does the work: during play it can rescale the camera, and in edit mode Update
 * refreshes the figures each frame without scaling. RepositionNow shifts anchored objects by the
 * static values, which hold the figures of whichever instance ran last.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenRelativeCamera : MonoBehaviour {
	
	
	public float ratioX = 3;
	public float ratioY = 2;
	public float _defaultWidth;
	public float _defaultHeight;
	
	public float defaultOrthographicSize = 6.666f;
	
	public float newDirtyWidth;
	public float newDirtyHeight;
	
	public float newHeight;
	public float newWidth;
	public static float lostWorldUnitsWidth;
	public static float lostWorldUnitsHeight;
	public bool scaleCamera = true;
	
	/// <summary>
	/// The shift is added, so each call moves the target again; CENTER has no branch and stays put.
	/// </summary>
	public static void RepositionNow(ScreenRelativePosition target){
		if(target.anchor == ScreenRelativePosition.Anchor.TOP_LEFT)
			target.transform.position += new Vector3(lostWorldUnitsWidth * 1f, -lostWorldUnitsHeight * 1f , 0);
		else if(target.anchor == ScreenRelativePosition.Anchor.TOP_CENTER)
			target.transform.position += new Vector3(0 					   , -lostWorldUnitsHeight * 1f , 0);
		else if(target.anchor == ScreenRelativePosition.Anchor.TOP_RIGHT)
			target.transform.position += new Vector3(lostWorldUnitsWidth*-1f, -lostWorldUnitsHeight * 1f , 0);
		else if(target.anchor == ScreenRelativePosition.Anchor.RIGHT_CENTER)
			target.transform.position += new Vector3(lostWorldUnitsWidth*-1f, 0						    , 0);
		else if(target.anchor == ScreenRelativePosition.Anchor.BOTTOM_RIGHT)
			target.transform.position += new Vector3(lostWorldUnitsWidth*-1f, lostWorldUnitsHeight* 1f  , 0);
		else if(target.anchor == ScreenRelativePosition.Anchor.BOTTOM_CENTER)
			target.transform.position += new Vector3(0						, lostWorldUnitsHeight* 1f  , 0);
		else if(target.anchor == ScreenRelativePosition.Anchor.BOTTOM_LEFT)
			target.transform.position += new Vector3(lostWorldUnitsWidth * 1f, lostWorldUnitsHeight* 1f  , 0);
		else if(target.anchor == ScreenRelativePosition.Anchor.LEFT_CENTER)
			target.transform.position += new Vector3(lostWorldUnitsWidth * 1f, 0						, 0);
	}
	
	public void Awake () {
		UpdateStats(Application.isPlaying);		
		// If the visible width falls more than 0.1 short of the design, scaling is forced on
		// during play and the figures are recomputed.
		if(newWidth < _defaultWidth -.1f){
			if(Application.isPlaying){
				scaleCamera = true;
				UpdateStats(Application.isPlaying);
			}
		}
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	public void Update () {
		if(!Application.isPlaying){
			UpdateStats(false);
		}
	}
	
	void UpdateStats(bool runTime){
		_defaultHeight = defaultOrthographicSize * ratioY;
		_defaultWidth = defaultOrthographicSize * ratioX;
		
		
		if(scaleCamera && runTime){
			float ratioM = ratioX/ratioY;
			float camRatioM = (float) camera.pixelWidth/(float) camera.pixelHeight;		
			
			float fraction = camRatioM/ratioM;
			
			// Example: size 6.666 and a 3:2 design on a 1024x768 view give fraction 1.333/1.5 ≈
			// 0.889, so the size becomes 6.666 + 0.741 ≈ 7.407. A view wider than the design gets
			// a smaller size instead.
			camera.orthographicSize = defaultOrthographicSize + (defaultOrthographicSize - (defaultOrthographicSize*(fraction)));
		}
		
		newWidth = camera.orthographicSize * ((float)camera.pixelWidth/(float) camera.pixelHeight * (ratioY));
		newHeight = newWidth * (1f/ratioX) * 2f;
		
		float unitSize = camera.orthographicSize*2f/camera.pixelHeight;
		newDirtyWidth = unitSize * camera.pixelWidth;
		newDirtyHeight= unitSize * camera.pixelHeight;
		
		
		// Half the gap between designed and visible extents. Continuing the example, height gives
		// (13.332 − 14.813)/2 ≈ −0.741, so TOP_LEFT items move up by 0.741 to the real top edge.
		lostWorldUnitsWidth = (_defaultWidth - newDirtyWidth)*.5f;
		lostWorldUnitsHeight = (_defaultHeight - newDirtyHeight)*.5f;
		
	}
	
	void OnDrawGizmos(){
		Gizmos.color = new Color(1, 0, 0, 0.3f);
		Gizmos.DrawCube(transform.position, new Vector3(_defaultWidth, _defaultHeight, 1));
		Gizmos.color = new Color(0, 1, 0, 0.3f);
		Gizmos.DrawCube(transform.position, new Vector3(newWidth, newHeight, 1));
		Gizmos.color = new Color(0, 0, 1, 0.1f);
		Gizmos.DrawCube(transform.position, new Vector3(newDirtyWidth, newDirtyHeight, 1));
	}
}
