// Stand-in for the Unity engine (UnityEngine): Move moves the transform and stops it on the ground plane y = 0.
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded)
            {
                p.y = 0;
            }
            transform.position = p;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }

        public override string ToString() => isGrounded ? "grounded" : "";
    }
}
