// Stand-in for the Unity engine (UnityEngine): a sprite (name and texture size, no pixels); the host makes blank ones.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;

        internal Vector2 size => new Vector2(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit);

        Sprite()
        {
        }

        // Host: a blank placeholder sprite with that name over a width x height texture.
        public static Sprite Create(string name, int width, int height)
        {
            return new Sprite { name = name, texture = new Texture2D(width, height) { name = name } };
        }
    }
}
