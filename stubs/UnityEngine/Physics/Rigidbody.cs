// Stand-in for UnityEngine: Rigidbody and ForceMode (a body that Physics.Simulate moves by its velocity).
namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 centerOfMass;  // local to the body's transform
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

        // Forces act over one fixed step; impulses and velocity changes at once. Kinematic bodies ignore them.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            velocity += mode == ForceMode.Force ? force * (dt / mass)
                : mode == ForceMode.Acceleration ? force * dt
                : mode == ForceMode.Impulse ? force / mass : force;
        }

        // Pushes away from the explosion (its centre taken upwardsModifier lower), weakening linearly to
        // nothing at radius; a radius of 0 pushes at full force at any distance.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 c = worldCenterOfMass;
            float d = Vector3.Distance(c, explosionPosition);
            if (explosionRadius > 0f && d > explosionRadius) return;
            float k = explosionRadius > 0f ? 1f - d / explosionRadius : 1f;
            Vector3 dir = (c - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * explosionForce * k, mode);
        }
    }
}
