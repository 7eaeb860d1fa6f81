using UnityEngine;

[ExecuteInEditMode]
public class ScreenRelativePosition : MonoBehaviour {
    public Vector3 screenPosition;
    
    public enum Anchor{
        TOP_LEFT=0,
        TOP_CENTER,
        TOP_RIGHT,
        LEFT_CENTER,
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT,
        RIGHT_CENTER,
        CENTER
    }
    
    public Anchor anchor;

    // Use this for initialization
    public void Start () {
        // Only in play mode: RepositionNow adds the offset, and edit-mode starts would save it into the scene.
        if (Application.isPlaying) ScreenRelativeCamera.RepositionNow(this);
    }

    /// <summary>
    /// Throws when no ScreenRelativeCamera is present, before any fallback runs. The loop keeps the
    /// last orthographic camera it finds.
    /// </summary>
    private Camera GetCamera() {
        ScreenRelativeCamera myCamera = FindObjectOfType(typeof(ScreenRelativeCamera)) as ScreenRelativeCamera;
        Camera cam = myCamera.camera;
        if(cam == null) cam = Camera.current;
        if(cam == null){
            foreach(Camera tryCam in Camera.allCameras){
                cam = tryCam.orthographic ? tryCam : cam;
            }
        }
        return cam;
    }
}
