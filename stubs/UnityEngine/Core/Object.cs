// Stand-in for the Unity engine (UnityEngine): the base of engine objects; a destroyed one compares equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Equality treats a destroyed object as null, and two live objects are equal only when they
    /// are the same reference. Destroy queues the object in Engine.destroys with a deadline of
    /// Time.timeAsDouble plus t. The find methods accept any T, including interfaces, while Unity
    /// limits T to Object. DontDestroyOnLoad marks the root of a child's hierarchy, whereas Unity
    /// only warns for an object that is not a root.
    /// </summary>
    public class Object
    {
        internal bool isDestroyed;

        public virtual string name { get; set; }

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.isDestroyed, bNull = (object)b == null || b.isDestroyed;
            if ((object)a == null || (object)b == null)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Cloner.Clone(original, parent, worldPositionStays, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Clone(original, null, false, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Clone(original, parent, false, position, rotation);
        }

        // At the end of the frame, or after t seconds of game time.
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null)
            {
                Engine.destroys.Add((obj, Time.timeAsDouble + t));
            }
        }

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObj = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObj != null)
            {
                gameObj.transform.root.gameObject.keep = true;
            }
        }

        // Over live scene objects; active ones (and enabled Behaviours) only unless includeInactive.
        public static T FindObjectOfType<T>()
        {
            foreach (Component c in Engine.SceneComponents(false))
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (Component c in Engine.SceneComponents(includeInactive))
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}
