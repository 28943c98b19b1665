// Stand-in for the Unity engine (UnityEngine): a surface effector as data (nothing is pushed).
namespace UnityEngine
{
    public class SurfaceEffector2D : Behaviour
    {
        public float speed;
    }
}
