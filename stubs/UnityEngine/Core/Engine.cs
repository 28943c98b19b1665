// Stand-in for the Unity engine (UnityEngine): the host API (frames, prefabs, reset), message dispatch and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly HashSet<GameObject> all = new HashSet<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly string[] frameMessages = { "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI" };
        static readonly Dictionary<Type, MethodInfo[]> frameMethods = new Dictionary<Type, MethodInfo[]>();
        static double fixedTime;
        // While a scene builder runs, messages wait until it returns, as in a scene load.
        internal static bool holding;

        // After Update, each frame.
        public static event Action AfterUpdate;

        // Run by Reset: stand-in parts clear their static state there.
        public static event Action OnReset;

        // Set once Application.Quit has run.
        public static bool Quit { get; internal set; }

        // What Application.absoluteURL returns.
        public static string AbsoluteURL = "";

        // The scene's root objects in creation order.
        public static List<GameObject> Roots => roots.ConvertAll(t => t.gameObject);

        // A new prefab root: it and what is placed under it never get messages and are not in the scene.
        public static GameObject NewPrefab(string name) => new GameObject(name, typeof(Transform), false) { asset = true };

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        // Frames for that much unscaled time, at least one.
        public static void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Ceiling(seconds / Time.Step - 1e-4)));

        public static void Frame()
        {
            Time.Advance();
            List<(Component, MethodInfo[])> live = new List<(Component, MethodInfo[])>();
            foreach (Component c in SceneComponents(false, true))
            {
                MethodInfo[] m = FrameMethods(c.GetType());
                if (m != null)
                {
                    live.Add((c, m));
                }
            }
            foreach ((Component c, MethodInfo[] m) in live)
            {
                if (c.isOn && !c.startDone)
                {
                    c.startDone = true;
                    if (m[0] != null)
                    {
                        Invoke(c, m[0], null);
                    }
                }
            }
            float dt = Time.deltaTime;
            fixedTime += dt;
            // Nothing caps the catch-up here, unlike Unity's Time.maximumDeltaTime: at timeScale
            // 100 a frame adds 2 s and runs FixedUpdate 100 times.
            while (fixedTime >= Time.fixedDeltaTime - 1e-5)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Run(live, 1);
            }
            Time.deltaTime = dt;
            Run(live, 2);
            AfterUpdate?.Invoke();
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.frame < Time.frameCount && c.Ready)
                {
                    c.Step();
                }
            }
            Run(live, 3);
            // OnGUI is called once per frame here, with no GUI event; Unity calls it several times
            // a frame, once for each event such as layout and repaint.
            Run(live, 4);
            for (int i = 0; i < destroys.Count;)
            {
                if (destroys[i].time <= Time.timeAsDouble + 1e-6)
                {
                    Object o = destroys[i].obj;
                    destroys.RemoveAt(i);
                    DestroyNow(o);
                }
                else
                {
                    i++;
                }
            }
            Input.EndFrame();
        }

        static void Run(List<(Component, MethodInfo[])> live, int message)
        {
            foreach ((Component c, MethodInfo[] m) in live)
            {
                if (m[message] != null && c.isOn && c.startDone)
                {
                    Invoke(c, m[message], null);
                }
            }
        }

        // The type's frame messages (Start, FixedUpdate, Update, LateUpdate, OnGUI), null when it has none.
        static MethodInfo[] FrameMethods(Type type)
        {
            if (!frameMethods.TryGetValue(type, out MethodInfo[] m))
            {
                m = Array.ConvertAll(frameMessages, n => FindMethod(type, n, false));
                frameMethods[type] = Array.TrueForAll(m, x => x == null) ? null : m;
            }
            return frameMethods[type];
        }

        // Every object destroyed (no messages), Resources, scenes and coroutines cleared; Time, Input and Random kept.
        public static void Reset()
        {
            foreach (GameObject go in all)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
            }
            all.Clear();
            roots.Clear();
            coroutines.Clear();
            destroys.Clear();
            Resources.assets.Clear();
            SceneManagement.SceneManager.builders.Clear();
            Quit = false;
            fixedTime = 0;
            OnReset?.Invoke();
        }

        // Live scene objects depth first from the roots; active ones only unless includeInactive.
        internal static List<GameObject> SceneObjects(bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform t in roots)
            {
                AddTree(t.gameObject, list, includeInactive);
            }
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list, bool includeInactive, bool includeDying = false)
        {
            if ((go.isDying && !includeDying) || !(includeInactive || go.activeSelf))
            {
                return;
            }
            list.Add(go);
            foreach (Transform t in go.transform.children)
            {
                AddTree(t.gameObject, list, includeInactive, includeDying);
            }
        }

        // Their components; disabled Behaviours only with includeInactive or anyEnabled.
        internal static List<Component> SceneComponents(bool includeInactive, bool anyEnabled = false)
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in SceneObjects(includeInactive))
            {
                foreach (Component c in go.components)
                {
                    if (includeInactive || anyEnabled || c.Enabled)
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }

        // Brings the components' messages up to date with the object's state: Awake when first live, then
        // OnEnable/OnDisable on each change; an object leaving the scene stops its coroutines.
        internal static void Refresh(GameObject go, bool children)
        {
            if (holding)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c.isDestroyed || c.gameObj != go)
                {
                    continue;
                }
                if (!c.awakeDone && !c.isDying && go.IsLive)
                {
                    c.awakeDone = true;
                    Send(c, "Awake", null, false);
                }
                bool isOn = c.awakeDone && !c.isDying && c.Enabled && go.IsLive;
                if (isOn != c.isOn)
                {
                    c.isOn = isOn;
                    Send(c, isOn ? "OnEnable" : "OnDisable", null, false);
                }
                if (coroutines.Count > 0 && c is MonoBehaviour mb && (c.isDying || !go.IsLive))
                {
                    mb.StopAllCoroutines();
                }
            }
            if (children)
            {
                foreach (Transform t in go.transform.children.ToArray())
                {
                    if (t.parent == go.transform)
                    {
                        Refresh(t.gameObject, true);
                    }
                }
            }
        }

        // Destroys at once: OnDisable, OnDestroy (to what had Awake), detached from the parent.
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // A Transform on its own is skipped with no message here, whereas Unity logs an error
            // when asked to destroy a Transform.
            if (obj is GameObject go)
            {
                if (go.isDying)
                {
                    return;
                }
                go.isDying = true;
                Refresh(go, true);
                List<GameObject> tree = new List<GameObject>();
                AddTree(go, tree, true, true);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awakeDone)
                        {
                            Send(c, "OnDestroy", null, false);
                        }
                    }
                }
                go.transform.Detach();
                foreach (GameObject g in tree)
                {
                    g.isDestroyed = true;
                    all.Remove(g);
                    foreach (Component c in g.components)
                    {
                        c.isDestroyed = true;
                    }
                }
            }
            else if (obj is Component c && !(c is Transform) && !c.isDying)
            {
                c.isDying = true;
                Refresh(c.gameObject, false);
                if (c.awakeDone)
                {
                    Send(c, "OnDestroy", null, false);
                }
                c.gameObject.components.Remove(c);
                c.isDestroyed = true;
            }
            else if (!(obj is Component))
            {
                obj.isDestroyed = true;
            }
        }

        // Calls the message on c if its type has it (any visibility, base classes included).
        internal static bool Send(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name, hasArg);
            if (m != null)
            {
                Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            return m != null;
        }

        // An exception in a message is logged; the frame goes on.
        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // The instance method of that name taking one parameter (withArg) or none, cached per type.
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (!methods.TryGetValue((type, name, withArg), out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = m.Name == name && !m.IsGenericMethod ? m.GetParameters().Length : -1;
                        if (n == (withArg ? 1 : 0))
                        {
                            found = m;
                            break;
                        }
                    }
                }
                if (found == null && withArg)
                {
                    found = FindMethod(type, name, false);
                }
                methods[(type, name, withArg)] = found;
            }
            return found;
        }
    }
}
