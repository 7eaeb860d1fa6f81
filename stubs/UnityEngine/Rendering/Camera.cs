// Stand-in for UnityEngine: Camera (orthographic and perspective projection, looking along its transform's
// forward axis, over the whole screen) and CameraClearFlags. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;  // vertical, in degrees
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Half the view's height at a depth along the view axis.
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // x, y in 0..1 across the view, z the depth in world units in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * local;
        }

        // Pixels from the bottom left, z the depth in world units.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3((0.5f + local.x / (2f * h * aspect)) * pixelWidth, (0.5f + local.y / (2f * h)) * pixelHeight, local.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            float x = s.x / pixelWidth, y = s.y / pixelHeight;
            if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(x, y, 0f)), transform.forward);
            return new Ray(transform.position, ViewportToWorldPoint(new Vector3(x, y, 1f)) - transform.position);
        }

        // Enabled cameras on live active objects.
        public static Camera[] allCameras => FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
        public static Camera main => allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera");
        public static Camera mainCamera => main;
        // Nothing renders here, so the camera that would render first stands for the current one.
        public static Camera current => allCameras.FirstOrDefault();
    }
}
