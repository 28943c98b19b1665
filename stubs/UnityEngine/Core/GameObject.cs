// Stand-in for the Unity engine (UnityEngine): an object in the hierarchy holding its Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool keep;
        internal bool isDying;
        bool active = true;

        /// <summary>
        /// A plain field in this stub that takes any string, unlike Unity, which throws when a
        /// GameObject's tag is set to a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Stores any int in this stub, while Unity logs an error for a layer outside the range 0
        /// to 31.
        /// </summary>
        public int layer;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, typeof(Transform), true)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        // A bare object with a Transform of that type, placed as a scene root; no messages.
        internal GameObject(string name, Type transformType, bool root)
        {
            this.name = name;
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObj = this;
            components.Add(t);
            Engine.all.Add(this);
            if (root)
            {
                Engine.roots.Add(t);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;

        // The activeSelf of this object and all its parents.
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObj.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Active in the scene (not in a prefab, not being destroyed): what gets messages.
        internal bool IsLive
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObj.active || t.gameObj.isDying || t.gameObj.isDestroyed || (t.parent == null && t.gameObj.asset))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this, true);
            }
        }

        internal void SetActiveQuiet(bool value) => active = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // On an active object the new component gets Awake and OnEnable before this returns.
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == typeof(RectTransform) && !(transform is RectTransform) ? transform.SwapForRect() : transform;
            }
            Component c = Attach(type);
            Cloner.Fill(c);
            Engine.Refresh(this, false);
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObj = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false, false);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        // This object and its descendants depth first; active objects only unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(found, true, includeInactive);
            }
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool children, bool includeInactive)
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            if (children)
            {
                foreach (Transform child in transform.children)
                {
                    if (includeInactive || child.gameObj.active)
                    {
                        child.gameObj.Collect(found, true, includeInactive);
                    }
                }
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObj.activeInHierarchy)
                {
                    T c = t.gameObj.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default;
        }

        // Calls the method of that name on every component of an active object (with value when it takes a parameter).
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    received |= Engine.Send(c, methodName, value, true);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // An active object by name, or by path ("a/b/c") ending in that name.
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 || (i == 0 && path[0] == "" && t == null))
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined finds nothing here and gives null, unlike Unity, which throws
        /// for a tag not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                if (go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
