// Stand-in for UnityEngine's physics: Collider/BoxCollider (axis-aligned boxes, rotation ignored),
// trigger messages between overlapping colliders, Physics.Raycast, LayerMask, rigidbodies as plain holders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal bool Live { get { return m_Enabled && !m_Destroyed && m_GameObject.InScene && m_GameObject.activeInHierarchy; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.Hit(this, ray, maxDistance, out hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.TransformPoint(center);
                Vector3 sz = Vector3.Scale(size, s);
                return new Bounds(c, new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        /// <summary>
        /// Setting position moves the transform at once in this stub, whereas Unity moves the body
        /// only after the next physics step.
        /// </summary>
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        internal static readonly string[] s_Names = new string[32];
        internal static void ResetLayers()
        {
            Array.Clear(s_Names, 0, s_Names.Length);
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
        }
        static LayerMask() { ResetLayers(); }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (s_Names[i] == layerName) return i;
            return -1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Component c in World.s_Components)
            {
                Collider col = c as Collider;
                if (col != null && col.Live) list.Add(col);
            }
            return list;
        }

        // slab test against the collider's world box; a ray starting inside the box does not hit it
        internal static bool Hit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds b = c.bounds;
            Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f || tmin > maxDistance || axis < 0) return false;
            Vector3 n = Vector3.zero;
            n[axis] = -Math.Sign(d[axis]);
            hit = new RaycastHit { point = ray.GetPoint(tmin), normal = n, distance = tmin, collider = c };
            return true;
        }

        /// <summary>
        /// Hits come back sorted nearest first in this stub, while Unity's RaycastAll returns them
        /// in no set order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                RaycastHit h;
                if (Hit(c, ray, maxDistance, out h)) hits.Add(h);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Raycast(ray, out h, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask);
        }

        // ---- triggers, once a frame ----
        struct Pair : IEquatable<Pair>
        {
            public Collider a, b;
            public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
            public override int GetHashCode() { return a.m_InstanceID * 31 + b.m_InstanceID; }
        }
        static readonly HashSet<Pair> s_Touching = new HashSet<Pair>();

        internal static void Reset() { s_Touching.Clear(); queriesHitTriggers = true; gravity = new Vector3(0f, -9.81f, 0f); }

        /// <summary>
        /// This stub checks triggers only when called, while Unity checks them on each fixed
        /// physics step. A pair here needs only one trigger collider, while Unity also requires a
        /// Rigidbody on one of the two.
        /// </summary>
        internal static void Step()
        {
            var cols = LiveColliders();
            int n = cols.Count;
            var mins = new Vector3[n];
            var maxs = new Vector3[n];
            var order = new int[n];
            for (int i = 0; i < n; i++)
            {
                Bounds b = cols[i].bounds;
                mins[i] = b.min; maxs[i] = b.max; order[i] = i;
            }
            // sweep along x: only boxes whose x ranges overlap are compared
            Array.Sort(order, (x, y) => mins[x].x != mins[y].x ? mins[x].x.CompareTo(mins[y].x) : x.CompareTo(y));
            var now = new HashSet<Pair>();
            var entered = new List<Pair>();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < n; oj++)
                {
                    int j = order[oj];
                    if (mins[j].x >= maxs[i].x) break;
                    // Two non-trigger colliders produce no messages in this stub, while Unity
                    // sends OnCollisionEnter, Stay and Exit for them when a rigidbody is involved.
                    // So no Collision object is ever filled in here.
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    if (!(mins[i].y < maxs[j].y && maxs[i].y > mins[j].y && mins[i].z <= maxs[j].z && maxs[i].z >= mins[j].z)) continue;
                    if (cols[i].gameObject == cols[j].gameObject) continue;
                    Pair p = cols[i].m_InstanceID < cols[j].m_InstanceID ? new Pair { a = cols[i], b = cols[j] } : new Pair { a = cols[j], b = cols[i] };
                    now.Add(p);
                    if (!s_Touching.Contains(p)) entered.Add(p);
                }
            }
            entered.Sort((x, y) => x.a.m_InstanceID != y.a.m_InstanceID ? x.a.m_InstanceID.CompareTo(y.a.m_InstanceID) : x.b.m_InstanceID.CompareTo(y.b.m_InstanceID));
            var exited = new List<Pair>();
            foreach (Pair p in s_Touching) if (!now.Contains(p)) exited.Add(p);
            var stayed = new List<Pair>();
            foreach (Pair p in now) if (s_Touching.Contains(p)) stayed.Add(p);
            s_Touching.Clear();
            s_Touching.UnionWith(now);

            foreach (Pair p in exited) Send(p, "OnTriggerExit");
            foreach (Pair p in entered) Send(p, "OnTriggerEnter");
            foreach (Pair p in stayed) Send(p, "OnTriggerStay");
        }

        static void Send(Pair p, string message)
        {
            Deliver(p.a, p.b, message);
            Deliver(p.b, p.a, message);
        }

        // trigger messages reach disabled behaviours too, as in Unity
        static void Deliver(Collider to, Collider other, string message)
        {
            if (to.m_Destroyed || !to.gameObject.activeInHierarchy) return;
            foreach (Component c in to.gameObject.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.m_Awoken) mb.Message(message, other);
            }
        }
    }
}
