// Stand-in for the Unity engine (UnityEngine): a box collider; rotated, it takes the box around its corners.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Extents
        {
            get
            {
                Vector2 c = Center, e = Vector2.zero;
                for (int i = 0; i < 4; i++)
                {
                    Vector2 corner = offset + new Vector2((i & 1) == 0 ? -size.x : size.x, i < 2 ? -size.y : size.y) / 2;
                    Vector2 w = (Vector2)transform.TransformPoint(corner) - c;
                    e = new Vector2(Mathf.Max(e.x, Mathf.Abs(w.x)), Mathf.Max(e.y, Mathf.Abs(w.y)));
                }
                return e;
            }
        }
    }
}
