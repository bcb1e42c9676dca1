// Stand-in for Unity: 2D colliders and Physics2D overlap queries, computed from the collider shapes in world space.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // True when the circle (p, r) touches the shape; r = 0 is a point test.
        internal virtual bool Hit(Vector2 p, float r) => false;
        protected Vector2 W(Vector2 v) => transform.TransformPoint(offset + v);

        internal static float Dist(Vector2 p, Vector2[] v, bool closed)
        {
            int n = v.Length;
            if (n == 1) return Vector2.Distance(p, v[0]);
            float d = float.MaxValue;
            for (int i = 0; i < (closed ? n : n - 1); i++)
            {
                Vector2 a = v[i], ab = v[(i + 1) % n] - a;
                float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0;
                d = Mathf.Min(d, Vector2.Distance(p, a + ab * t));
            }
            return d;
        }
        internal static bool Poly(Vector2 p, float r, Vector2[] v)
        {
            bool inside = false;
            for (int i = 0, j = v.Length - 1; i < v.Length; j = i++)
                if ((v[i].y > p.y) != (v[j].y > p.y) && p.x < (v[j].x - v[i].x) * (p.y - v[i].y) / (v[j].y - v[i].y) + v[i].x) inside = !inside;
            return inside || Dist(p, v, true) <= r;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool Hit(Vector2 p, float r)
        {
            Vector3 s = transform.lossyScale;
            return Vector2.Distance(p, W(Vector2.zero)) <= radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)) + r;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override bool Hit(Vector2 p, float r)
        {
            Vector2 h = size * 0.5f;
            return Poly(p, r, new[] { W(-h), W(new Vector2(h.x, -h.y)), W(h), W(new Vector2(-h.x, h.y)) });
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        Vector2[] m_Points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public float edgeRadius { get; set; }
        public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = (Vector2[])value.Clone(); }
        internal override bool Hit(Vector2 p, float r) => Dist(p, Array.ConvertAll(m_Points, W), false) <= edgeRadius + r;
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = (Vector2[])value.Clone(); }
        internal override bool Hit(Vector2 p, float r) => Poly(p, r, Array.ConvertAll(m_Points, W));
    }

    public static class Physics2D
    {
        // Enabled colliders of active objects, triggers included.
        static Collider2D[] All(Vector2 p, float r)
            => Array.FindAll(Object.FindObjectsOfType<Collider2D>(), c => c.enabled && c.Hit(p, r));
        /// <summary>
        /// Triggers always count in these queries, and no layer mask applies. Unity leaves triggers
        /// out whenever Physics2D.queriesHitTriggers is false, which is not its default. Its
        /// default layer mask also skips the Ignore Raycast layer, which this stub does not.
        /// </summary>
        public static Collider2D[] OverlapPointAll(Vector2 point) => All(point, 0);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => All(point, radius);
    }
}
