// Stand-in for the Unity engine (UnityEngine): a blank 2D texture of a given size.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
