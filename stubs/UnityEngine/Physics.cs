// Stand-in for the Unity engine (UnityEngine): box colliders, rigidbodies, raycasts and trigger
// events. Boxes are tested by the axis-aligned bounds of their turned box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component { }

    public class Collider : Component
    {
        static int lastId;
        internal int id = ++lastId;
        public bool enabled = true;
        public bool isTrigger;

        internal virtual (Vector3 min, Vector3 max) Bounds() { return (transform.position, transform.position); }

        internal override Component Clone()
        {
            Collider copy = (Collider)base.Clone();
            copy.id = ++lastId;
            return copy;
        }

        internal bool Working { get { return enabled && gameObject.isLive && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds()
        {
            Quaternion r = transform.rotation;
            // Center and size are not multiplied by the transform's scale here, whereas Unity
            // scales a box collider with its object's scale.
            Vector3 c = transform.position + r * center, ax = r * new Vector3(size.x / 2, 0, 0), ay = r * new Vector3(0, size.y / 2, 0), az = r * new Vector3(0, 0, size.z / 2);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return (c - e, c + e);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>The nearest working collider that the ray enters ahead of its origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                var (min, max) = c.Bounds();
                float enter = 0, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Get(origin, axis), dir = Get(d, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (Math.Abs(dir) < 1e-7f)
                    {
                        if (o < lo || o > hi) { exit = -1; }
                        continue;
                    }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter <= exit && enter <= best)
                {
                    best = enter;
                    hitInfo = new RaycastHit { point = origin + d * enter, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        internal static List<Collider> Colliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.live)
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.Working)
                    {
                        all.Add(col);
                    }
                }
            }
            return all;
        }

        static HashSet<long> contacts = new HashSet<long>();

        internal static void Reset() { contacts = new HashSet<long>(); }

        /// <summary>Sends OnTriggerEnter for each pair that starts to overlap this frame.</summary>
        internal static void Step()
        {
            List<Collider> all = Colliders();
            var bounds = all.ConvertAll(c => c.Bounds());
            var bodies = all.ConvertAll(c => c.GetComponentInParent<Rigidbody>());
            HashSet<long> now = new HashSet<long>();
            List<(Collider, Rigidbody, Collider, Rigidbody)> entered = new List<(Collider, Rigidbody, Collider, Rigidbody)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((!all[i].isTrigger && !all[j].isTrigger) || bodies[i] == bodies[j] || !Overlap(bounds[i], bounds[j]))
                    {
                        continue;
                    }
                    long key = (long)Math.Min(all[i].id, all[j].id) << 32 | (uint)Math.Max(all[i].id, all[j].id);
                    now.Add(key);
                    if (!contacts.Contains(key))
                    {
                        entered.Add((all[i], bodies[i], all[j], bodies[j]));
                    }
                }
            }
            contacts = now;
            foreach (var (a, bodyA, b, bodyB) in entered)
            {
                if (a.Working && b.Working)
                {
                    Send(a, bodyA, b);
                    Send(b, bodyB, a);
                }
            }
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        static void Send(Collider self, Rigidbody body, Collider other)
        {
            self.gameObject.SendMessage("OnTriggerEnter", other);
            if (body != null && body.gameObject != self.gameObject)
            {
                body.gameObject.SendMessage("OnTriggerEnter", other);
            }
        }
    }
}
