// Stand-in for the Unity engine (UnityEngine): 2D queries as plain geometry over the enabled colliders of active
// objects (a raycast only over those on its layers), and the host's contact calls (Touch, Leave) that send the
// messages the physics engine would.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        static Collider2D[] Colliders => Object.FindObjectsOfType<Collider2D>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            foreach (Collider2D c in Colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Ray(origin, d, out float t, out Vector2 n) && t <= distance && (best.collider == null || t < best.distance))
                {
                    best = new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t };
                }
            }
            return best;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = AllLayers)
        {
            return Overlap(c => c.OverlapsBox(point, size / 2)).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = AllLayers)
        {
            return First(Overlap(c => c.Distance(point) <= radius));
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = AllLayers)
        {
            return First(Overlap(c => c.OverlapPoint(point)));
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = AllLayers)
        {
            return Overlap(c => c.OverlapPoint(point)).ToArray();
        }

        static List<Collider2D> Overlap(System.Predicate<Collider2D> test)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Colliders)
            {
                if (test(c))
                {
                    found.Add(c);
                }
            }
            return found;
        }

        static Collider2D First(List<Collider2D> found) => found.Count > 0 ? found[0] : null;

        // Host: a contact between a and b starts. Each gets OnTriggerEnter2D (one of the 2D colliders is a
        // trigger) or OnCollisionEnter2D, OnTriggerEnter for 3D colliders with a trigger, and
        // OnParticleCollision(other) when either carries a ParticleSystem.
        public static void Touch(GameObject a, GameObject b)
        {
            Contact(a, b, true);
            Contact(b, a, true);
        }

        // Host: the contact between a and b ends (OnTriggerExit2D, OnCollisionExit2D, OnTriggerExit).
        public static void Leave(GameObject a, GameObject b)
        {
            Contact(a, b, false);
            Contact(b, a, false);
        }

        static void Contact(GameObject self, GameObject other, bool enter)
        {
            Collider2D mine = self.GetComponent<Collider2D>(), theirs = other.GetComponent<Collider2D>();
            if (theirs != null)
            {
                if (theirs.isTrigger || (mine != null && mine.isTrigger))
                {
                    self.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", theirs, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    Rigidbody2D r1 = mine != null ? mine.attachedRigidbody : null, r2 = theirs.attachedRigidbody;
                    Vector2 v = (r1 != null ? r1.velocity : Vector2.zero) - (r2 != null ? r2.velocity : Vector2.zero);
                    Collision2D collision = new Collision2D { collider = theirs, otherCollider = mine, relativeVelocity = v };
                    self.SendMessage(enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", collision, SendMessageOptions.DontRequireReceiver);
                }
            }
            Collider mine3 = self.GetComponent<Collider>(), theirs3 = other.GetComponent<Collider>();
            if (theirs3 != null && (theirs3.isTrigger || (mine3 != null && mine3.isTrigger)))
            {
                self.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", theirs3, SendMessageOptions.DontRequireReceiver);
            }
            if (enter && (self.GetComponent<ParticleSystem>() != null || other.GetComponent<ParticleSystem>() != null))
            {
                self.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
