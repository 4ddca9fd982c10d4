// Stand-in for the Unity engine's physics: Rigidbody keeps velocity and forces change it, colliders are
// axis-aligned world boxes for Raycast. No gravity, collision or trigger simulation (the host sends those).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            float m = mass > 0f ? mass : 1f;
            Vector3 dv;
            // Unlike Unity, which applies added forces in its next physics step using the fixed
            // timestep, this stub changes velocity at once, scaling the Force and Acceleration
            // modes by Time.deltaTime.
            switch (mode)
            {
                case ForceMode.Acceleration: dv = force * Time.deltaTime; break;
                case ForceMode.Impulse: dv = force / m; break;
                case ForceMode.VelocityChange: dv = force; break;
                default: dv = force / m * Time.deltaTime; break;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) dv.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) dv.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) dv.z = 0f;
            velocity = velocity + dv;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }

        // World-space axis-aligned box; false when the collider has no shape.
        internal virtual bool GetWorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }

        internal bool BoxAround(Vector3 center, Vector3 halfExtents, out Vector3 min, out Vector3 max)
        {
            // Unlike Unity, whose colliders turn with the object and use its world scale, this box
            // follows position and localScale only and ignores rotation and the parents' scale.
            Vector3 s = transform.localScale;
            Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
            Vector3 h = new Vector3(Math.Abs(halfExtents.x * s.x), Math.Abs(halfExtents.y * s.y), Math.Abs(halfExtents.z * s.z));
            min = c - h;
            max = c + h;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override bool GetWorldBox(out Vector3 min, out Vector3 max)
        {
            return BoxAround(center, size * 0.5f, out min, out max);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // 0 = x, 1 = y, 2 = z
        public int direction { get; set; } = 1;

        internal override bool GetWorldBox(out Vector3 min, out Vector3 max)
        {
            // Unlike Unity, which hits only the rounded capsule shape, this stub tests the
            // capsule's bounding box; height 2, radius 0.5 and direction 1 give half extents 0.5,
            // 1, 0.5.
            float along = Math.Max(height * 0.5f, radius);
            Vector3 h = new Vector3(direction == 0 ? along : radius, direction == 1 ? along : radius, direction == 2 ? along : radius);
            return BoxAround(center, h, out min, out max);
        }
    }

    public class Collision
    {
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public Collision()
        {
        }

        public Collision(Collider other)
        {
            collider = other;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        // Nearest enabled collider whose box the ray enters within maxDistance; a ray starting inside a box
        // does not hit that box.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            float len = direction.magnitude;
            if (len <= 0f)
            {
                return false;
            }
            Vector3 dir = direction / len;
            bool found = false;
            float best = maxDistance;
            foreach (Collider col in Object.FindObjectsOfType<Collider>())
            {
                if (!col.enabled || !col.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min, max;
                if (!col.GetWorldBox(out min, out max))
                {
                    continue;
                }
                float t;
                int axis;
                if (EnterBox(origin, dir, min, max, out t, out axis) && t <= best)
                {
                    Vector3 n = Vector3.zero;
                    float sign = -Math.Sign(axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z);
                    if (axis == 0) n.x = sign; else if (axis == 1) n.y = sign; else n.z = sign;
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = col };
                }
            }
            return found;
        }

        // Slab test; t is the entry distance (>= 0), axis the slab entered last.
        static bool EnterBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out int axis)
        {
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi)
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = i;
                }
                if (t2 < tFar)
                {
                    tFar = t2;
                }
            }
            t = tNear;
            return tNear <= tFar && tNear >= 0f;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((collider1, collider2));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        internal static bool IsCollisionIgnored(Collider a, Collider b)
        {
            return ignored.Contains((a, b)) || ignored.Contains((b, a));
        }

        // For the host's Reset.
        internal static void ResetState()
        {
            ignored.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
