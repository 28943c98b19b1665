// Stand-in for the Unity engine (UnityEngine): a 2D body as data; each fixed step moves a simulated body by its velocity.
namespace UnityEngine
{
    /// <summary>
    /// There is no gravity, drag or collision: a body only moves by its velocity each fixed step.
    /// AddForce changes the velocity at once, not at the next step.
    /// </summary>
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public float gravityScale = 1;
        public float mass = 1;
        public Vector2 centerOfMass;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
            }
        }

        public override string ToString() => (simulated ? "" : "not simulated ") + (velocity == Vector2.zero ? "" : "velocity " + velocity);

        void FixedUpdate()
        {
            if (!simulated || bodyType == RigidbodyType2D.Static)
            {
                return;
            }
            float dt = Time.fixedDeltaTime;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
            }
        }
    }
}
