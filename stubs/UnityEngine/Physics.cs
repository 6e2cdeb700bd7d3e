// Stand-in for the Unity 4 engine (not the engine): plain physics with no solver. Colliders are
// boxes, bodies move by their velocity, and overlaps send the trigger and collision messages.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }

        internal bool Overlaps(Collider o)
        {
            // Extents here ignore the transform's rotation and scale, unlike Unity, where a
            // BoxCollider is turned and scaled with its transform.
            Vector3 d = worldCenter - o.worldCenter, s = (size + o.size) / 2;
            return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
        }

        // A ray that starts inside the box does not hit it.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 c = worldCenter;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z }, h = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0) { if (Math.Abs(o[i]) > h[i]) return false; continue; }
                float a = (-h[i] - o[i]) / d[i], b = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > far || near < 0 || near > maxDistance) return false;
            hitInfo.point = ray.origin + ray.direction * near;
            return true;
        }
    }

    public class BoxCollider : Collider { }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
        /// <summary>
        /// The position is ignored, so no spin is added, unlike Unity, which also applies torque
        /// from the point's offset to the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Transform transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (var c in Host.All<Collider>())
            {
                RaycastHit h;
                if (c.Raycast(ray, out h, best)) { best = Vector3.Distance(ray.origin, h.point); hitInfo = h; }
            }
            return best < float.PositiveInfinity;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3? destination;

        public bool SetDestination(Vector3 target) { destination = target; return true; }
    }
}
