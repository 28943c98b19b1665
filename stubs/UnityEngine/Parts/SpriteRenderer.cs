// Stand-in for the Unity engine (UnityEngine): a sprite renderer as state; its bounds are the sprite's size, scaled.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = sprite != null ? sprite.size : Vector2.zero;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }

        public override string ToString()
        {
            string s = (enabled ? "" : "off ") + (sprite != null ? sprite.name : "no sprite");
            return color != Color.white ? s + " " + color : s;
        }
    }
}
