// Stand-in for UnityEngine: Physics (ray and sphere queries, the plain fixed-step simulation) and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class LayerMask
    {
        // The engine's built-in layers and the named layers the game uses (layer 9 is used by number only).
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null,
            "GUI", null, "Gamenet", "Gamenet_Scroll" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public static class Physics
    {
        const int DefaultLayers = ~(1 << 2);  // every layer but "Ignore Raycast"
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Enabled colliders on live active objects, with their world bounds.
        static List<(Collider c, Bounds b)> Colliders(int layerMask)
        {
            var list = new List<(Collider, Bounds)>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.GetBounds(out Bounds b)) list.Add((c, b));
            return list;
        }

        /// <summary>
        /// The hits come back sorted by distance, nearest first; Unity's RaycastAll gives no
        /// guaranteed order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var (c, _) in Colliders(layerMask))
                if (c.Raycast(ray, out RaycastHit h, distance)) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultLayers)
        {
            var found = new List<Collider>();
            foreach (var (c, b) in Colliders(layerMask))
            {
                // Only the collider's world box is tested, so a sphere near a corner of a rotated
                // box's bounds counts as overlapping even if it misses the box itself; Unity tests
                // the real collider shapes.
                Vector3 lo = b.min, hi = b.max;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
                if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        // One fixed step, run by the frame loop after FixedUpdate: bodies move, then new overlaps send messages.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody)))
                if (!rb.isKinematic) Move(rb, dt);

            // Overlaps come from world boxes, and only the first step of an overlap sends
            // OnCollisionEnter or OnTriggerEnter; unlike Unity, there are no Stay or Exit messages
            // and no collision response, so bodies pass through each other.
            var all = Colliders(-1);
            var bodies = all.Select(x => x.c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || ra == rb || !all[i].b.Intersects(all[j].b)) continue;
                    var pair = (all[i].c, all[j].c);
                    now.Add(pair);
                    if (touching.Contains(pair) || touching.Contains((pair.Item2, pair.Item1))) continue;
                    bool trigger = all[i].c.isTrigger || all[j].c.isTrigger;
                    Contact(all[i].c, ra, all[j].c, rb, trigger);
                    Contact(all[j].c, rb, all[i].c, ra, trigger);
                }
            touching = now;
        }

        // Gravity, wheel drive and brakes, drag, then the move; wheels hold the body on the ground at y = 0.
        static void Move(Rigidbody rb, float dt)
        {
            if (rb.useGravity) rb.velocity += gravity * dt;
            WheelCollider[] wheels = rb.GetComponentsInChildren<WheelCollider>();
            Vector3 fwd = rb.transform.forward;
            foreach (WheelCollider w in wheels)
            {
                if (!w.enabled || !w.isGrounded) continue;
                rb.velocity += fwd * (w.motorTorque / w.radius / rb.mass * dt);
                float along = Vector3.Dot(rb.velocity, fwd), brake = w.brakeTorque / w.radius / rb.mass * dt;
                rb.velocity -= fwd * (Math.Sign(along) * Math.Min(Math.Abs(along), brake));
            }
            rb.velocity *= Math.Max(0f, 1f - rb.drag * dt);
            rb.transform.position += rb.velocity * dt;

            float lift = 0f;
            foreach (WheelCollider w in wheels)
                if (w.enabled) lift = Math.Max(lift, w.radius - w.transform.position.y);
            if (lift > 0f)
            {
                rb.transform.position += Vector3.up * lift;
                if (rb.velocity.y < 0f) rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
            }
            float speed = Vector3.Dot(rb.velocity, fwd);
            // Here rpm follows the body's forward speed with no slip, and it is set even for
            // wheels off the ground; for example, 3.14 units per second on a wheel of radius 0.5
            // gives 3.14 / 3.14 × 60 = 60. In Unity it comes from the wheel's own spin.
            foreach (WheelCollider w in wheels) w.rpm = speed / (2f * Mathf.PI * w.radius) * 60f;
        }

        static void Contact(Collider self, Rigidbody body, Collider other, Rigidbody otherBody, bool trigger)
        {
            object arg = trigger ? other : new Collision { gameObject = other.gameObject, collider = other,
                relativeVelocity = (body != null ? body.velocity : Vector3.zero) - (otherBody != null ? otherBody.velocity : Vector3.zero) };
            string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            self.gameObject.SendMessage(message, arg);
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg);
        }
    }
}
