// Stand-in of UnityEngine physics (Unity engine): colliders as bounds, rigidbody velocity, triggers and ray queries.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        protected virtual Bounds Local() => new Bounds(Vector3.zero, Vector3.zero);
        public Bounds bounds => Live ? World() : default;
        protected virtual Bounds World()
        {
            Bounds l = Local(); var t = transform; var b = new Bounds(t.TransformPoint(l.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
            return b;
        }
        internal bool Live => this != null && _enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        protected override Bounds Local() => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f;
        protected override Bounds World()
        {
            var s = transform.lossyScale; float m = Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * radius * m));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1;
        protected override Bounds Local()
        {
            var s = Vector3.one * (2 * radius); s[direction] = Mathf.Max(height, 2 * radius); return new Bounds(center, s);
        }
    }

    public class TerrainCollider : Collider // a flat surface at the terrain's height
    {
        public TerrainData terrainData;
        protected override Bounds World()
        {
            var s = terrainData != null ? terrainData.size : Vector3.zero; s.y = 0; return new Bounds(transform.position + s / 2, s);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity; // no gravity: nothing in the scripts needs a body to fall
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal; public float distance; public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
        public static bool queriesHitTriggers = true;
        static HashSet<(Collider, Collider)> touching = new();

        static IEnumerable<Collider> Query(int mask, QueryTriggerInteraction q) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0 &&
                (!c.isTrigger || (q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers)));

        /// <summary>
        /// Each shape is tested as its axis-aligned world bounds, so a ray can hit a sphere or
        /// capsule at a box corner, where Unity tests the true shape and would miss. A sphere cast
        /// widens each box by the radius on every side.
        /// </summary>
        static List<RaycastHit> Cast(Vector3 o, Vector3 d, float max, float r, int mask, QueryTriggerInteraction q)
        {
            d = d.normalized; var hits = new List<RaycastHit>();
            foreach (var c in Query(mask, q))
            {
                var b = c.bounds; b.Expand(2 * r);
                if (b.Contains(o)) continue;
                float t0 = 0, t1 = max; int axis = -1; float sign = 0;
                for (int i = 0; i < 3 && t0 <= t1; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < b.min[i] || o[i] > b.max[i]) t0 = float.MaxValue; continue; }
                    float a = (b.min[i] - o[i]) / d[i], e = (b.max[i] - o[i]) / d[i];
                    if (a > e) (a, e) = (e, a);
                    if (a > t0) { t0 = a; axis = i; sign = -Mathf.Sign(d[i]); }
                    if (e < t1) t1 = e;
                }
                if (t0 > t1 || axis < 0) continue;
                var n = Vector3.zero; n[axis] = sign;
                hits.Add(new RaycastHit { point = o + d * t0 - n * r, normal = n, distance = t0, collider = c });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var h = Cast(origin, direction, maxDistance, 0, layerMask, q); hitInfo = h.FirstOrDefault(); return h.Count > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(origin, direction, out _, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Cast(ray.origin, ray.direction, maxDistance, 0, layerMask, q).ToArray();
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, q);
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var h = Cast(ray.origin, ray.direction, maxDistance, radius, layerMask, q); hitInfo = h.FirstOrDefault(); return h.Count > 0;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Query(layerMask, q).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            OverlapSphere(position, radius, layerMask, q).Length > 0;

        internal static void Reset() { touching.Clear(); queriesHitTriggers = true; }

        // FixedStep: bodies move by their velocity, then trigger messages (no Exit when a side is disabled or gone, as in Unity).
        internal static void Step()
        {
            // Bodies move by velocity alone, with no mass, drag or collision response, unlike a
            // Unity rigidbody, which is pushed back out of solid colliders.
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            var cs = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();
            var bs = cs.Select(c => c.bounds).ToArray(); var rbs = cs.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            // Only pairs that include a trigger are checked, so two solid colliders pass through
            // each other and get no OnCollision messages. Unity resolves such contacts and sends
            // those messages.
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                    if ((cs[i].isTrigger || cs[j].isTrigger) && (rbs[i] != null || rbs[j] != null) && (rbs[i] == null || rbs[i] != rbs[j]) && bs[i].Intersects(bs[j]))
                        now.Add(touching.Contains((cs[j], cs[i])) ? (cs[j], cs[i]) : (cs[i], cs[j]));
            foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touching) if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Send(p, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider a, Collider b) p, string msg)
        {
            if (p.a.Live && p.b.Live) Side(p.a, p.b, msg);
            if (p.a.Live && p.b.Live) Side(p.b, p.a, msg);
        }
        static void Side(Collider c, Collider other, string msg)
        {
            var rb = c.attachedRigidbody;
            Engine.Send(c.gameObject, msg, other, true, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != c.gameObject) Engine.Send(rb.gameObject, msg, other, true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
