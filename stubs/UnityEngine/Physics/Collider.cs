// Stand-in for UnityEngine: Collider, BoxCollider, SphereCollider, WheelCollider and the hit/contact records.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct WheelHit
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public GameObject gameObject;  // the other object
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The body on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World box around the collider; false for colliders that take no part in overlaps and queries.
        internal virtual bool GetBounds(out Bounds b) { b = default; return false; }
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0f; return false; }

        // A ray that starts inside the collider does not hit it.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Hit(ray, out float d) || d > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(d), distance = d };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool GetBounds(out Bounds b)
        {
            Vector3 min = Vector3.one * float.PositiveInfinity, max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            b = new Bounds((min + max) * 0.5f, max - min);
            return true;
        }

        // In the box's own space, so rotation and scale count; the distance stays in world units.
        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Bounds box = new Bounds(center, size);
            distance = 0f;
            return !box.Contains(o) && box.IntersectRay(new Ray { origin = o, direction = d }, out distance);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        void WorldSphere(out Vector3 c, out float r)
        {
            c = transform.TransformPoint(center);
            r = 0f;
            foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
                r = Math.Max(r, (transform.TransformPoint(center + axis) - c).magnitude * radius);
        }

        internal override bool GetBounds(out Bounds b)
        {
            WorldSphere(out Vector3 c, out float r);
            b = new Bounds(c, Vector3.one * 2f * r);
            return true;
        }

        internal override bool Hit(Ray ray, out float distance)
        {
            WorldSphere(out Vector3 c, out float r);
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
            distance = -b - MathF.Sqrt(Math.Max(disc, 0f));
            return cc > 0f && disc >= 0f && distance >= 0f;
        }
    }

    // Touches only the flat ground at y = 0 (see Physics.Simulate); it takes no part in overlaps or queries.
    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float motorTorque, brakeTorque, steerAngle;
        public float rpm { get; internal set; }

        /// <summary>
        /// Grounded only means the wheel centre is within its radius, plus 0.001, of y = 0; Unity's
        /// WheelCollider has a suspension and casts to whatever ground lies below.
        /// </summary>
        public bool isGrounded => transform.position.y <= radius + 1e-3f;

        public bool GetGroundHit(out WheelHit hit)
        {
            Vector3 p = transform.position;
            hit = new WheelHit { point = new Vector3(p.x, 0f, p.z), normal = Vector3.up };
            return isGrounded;
        }
    }
}
