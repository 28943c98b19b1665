// Stand-in for the Unity engine (UnityEngine): a 3D collider as data; contacts come from the host (Physics2D.Touch).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
}
