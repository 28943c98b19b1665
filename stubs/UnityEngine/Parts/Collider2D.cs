// Stand-in for the Unity engine (UnityEngine): the 2D collider base; its world shape is an axis-aligned box or a circle.
namespace UnityEngine
{
    /// <summary>
    /// Shapes ignore rotation here: a box stays axis-aligned in world space, unlike Unity, where
    /// rotating the transform turns a BoxCollider2D. Only the offset follows rotation, through
    /// TransformPoint.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        public Bounds bounds
        {
            get
            {
                Vector2 c = Center, e = Extents;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(e.x * 2, e.y * 2, 0));
            }
        }

        public bool OverlapPoint(Vector2 point) => Distance(point) <= 0;

        internal Vector2 Center => transform.TransformPoint(offset);

        // Half size of the world box (for a circle, the radius both ways).
        internal abstract Vector2 Extents { get; }

        internal virtual bool IsCircle => false;

        // Distance from p to the shape, 0 inside.
        internal float Distance(Vector2 p)
        {
            Vector2 c = Center, e = Extents;
            if (IsCircle)
            {
                return Mathf.Max(0, Vector2.Distance(p, c) - e.x);
            }
            Vector2 q = new Vector2(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y));
            return Vector2.Distance(p, q);
        }

        internal bool OverlapsBox(Vector2 center, Vector2 half)
        {
            Vector2 c = Center, e = Extents;
            if (IsCircle)
            {
                Vector2 q = new Vector2(Mathf.Clamp(c.x, center.x - half.x, center.x + half.x), Mathf.Clamp(c.y, center.y - half.y, center.y + half.y));
                return Vector2.Distance(c, q) <= e.x;
            }
            return Mathf.Abs(c.x - center.x) <= e.x + half.x && Mathf.Abs(c.y - center.y) <= e.y + half.y;
        }

        // Where a ray from o along the unit direction d enters the shape; from inside, at once.
        internal bool Ray(Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            t = 0;
            normal = -d;
            if (Distance(o) <= 0)
            {
                return true;
            }
            Vector2 c = Center, e = Extents;
            if (IsCircle)
            {
                Vector2 m = o - c;
                float b = Vector2.Dot(m, d), disc = b * b - (Vector2.Dot(m, m) - e.x * e.x);
                t = -b - Mathf.Sqrt(Mathf.Max(disc, 0));
                normal = (o + d * t - c).normalized;
                return disc >= 0 && t >= 0;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = (i == 0 ? c.x - e.x : c.y - e.y), hi = (i == 0 ? c.x + e.x : c.y + e.y);
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = i == 0 ? new Vector2(-Mathf.Sign(di), 0) : new Vector2(0, -Mathf.Sign(di));
                }
                tMax = Mathf.Min(tMax, t2);
            }
            t = tMin;
            return tMin <= tMax && tMin >= 0;
        }
    }
}
