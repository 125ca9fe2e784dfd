// Part of the headless Unity engine stand-in: 2-D colliders and queries, written from the callers. Nothing is
// simulated: rays and points are tested against the colliders' world rectangles (x and y only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return Collider.Box(transform, offset, Vector3.one); }

        internal bool Queryable { get { return isActiveAndEnabled; } }

        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = WorldBounds();
            Vector3 lo = b.min, hi = b.max;
            // Tests the world rectangle, so for a CircleCollider2D a point in a corner of its
            // square counts as inside, unlike Unity, which tests the circle.
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y;
        }
    }

    /// <summary>A 2-D body: nothing moves it, but its colliders get trigger contacts (StandIn.Contacts).</summary>
    public class Rigidbody2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Bounds WorldBounds() { return Collider.Box(transform, offset, new Vector3(size.x, size.y, 0f)); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            Vector3 c = transform.TransformPoint(offset);
            return new Bounds(c, new Vector3(2f * r, 2f * r, 0f));
        }
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal Vector2 m_Point;
        internal float m_Distance;

        public Collider2D collider { get { return m_Collider; } }
        public Vector2 point { get { return m_Point; } set { m_Point = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static bool queriesHitTriggers = true;

        static bool Hits(Collider2D c, int layerMask)
        {
            if (!c.Queryable || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
            return !c.isTrigger || queriesHitTriggers;
        }

        static List<Collider2D> Candidates(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (Hits(c, layerMask)) list.Add(c);
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

        /// <summary>The nearest collider the 2-D ray meets within 'distance' (one it starts in counts, at distance 0).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.sqrMagnitude > 0f ? direction / direction.magnitude : Vector2.zero;
            Ray ray = new Ray(new Vector3(origin.x, origin.y, 0f), new Vector3(dir.x, dir.y, 0f));
            foreach (Collider2D c in Candidates(layerMask))
            {
                Bounds b = c.WorldBounds();
                Bounds flat = new Bounds(new Vector3(b.center.x, b.center.y, 0f), new Vector3(b.size.x, b.size.y, 1f));
                float d;
                Vector3 n;
                // Rotated boxes and circles are tested by their axis-aligned rectangles, so rays
                // near their corners hit here where Unity's shape test would miss.
                if (!Physics.Slab(flat, ray, out d, out n) || d > distance) continue;
                hits.Add(new RaycastHit2D { m_Collider = c, m_Point = origin + dir * d, m_Distance = d });
            }
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits.ToArray();
        }

        /// <summary>The collider under a point; of several, the nearest the camera (smallest z).</summary>
        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, DefaultRaycastLayers); }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            List<Collider2D> list = Candidates(layerMask).FindAll(c => c.OverlapPoint(point));
            list.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
            return list.ToArray();
        }
    }
}
