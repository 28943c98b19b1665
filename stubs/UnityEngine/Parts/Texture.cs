// Stand-in for the Unity engine (UnityEngine): a texture's size (no pixels).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }

        protected Texture()
        {
        }
    }
}
