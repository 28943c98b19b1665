// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of serialized fields; null serialized lists filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();

        public static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                return (T)CloneAsset(original);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Object, Object)> pairs = new List<(Object, Object)>();
            GameObject go = Tree(src, map, pairs);
            foreach ((Object from, Object to) in pairs)
            {
                CopyFields(from, to, map, 0);
            }
            go.name = src.name + "(Clone)";
            Transform t = go.transform;
            if (parent != null)
            {
                t.Link(parent);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent == null || worldPositionStays)
            {
                t.position = src.transform.position;
                t.rotation = src.transform.rotation;
            }
            Engine.Refresh(go, true);
            return (T)map[original];
        }

        static Object CloneAsset(Object original)
        {
            Object copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // The object and its subtree, with bare components (initializers run), linked without messages.
        static GameObject Tree(GameObject src, Dictionary<Object, Object> map, List<(Object, Object)> pairs)
        {
            GameObject go = new GameObject(src.name, src.transform.GetType(), true);
            go.SetActiveQuiet(src.activeSelf);
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            for (int i = 0; i < src.components.Count; i++)
            {
                Component c = i == 0 ? go.transform : go.Attach(src.components[i].GetType());
                map[src.components[i]] = c;
                pairs.Add((src.components[i], c));
            }
            foreach (Transform child in src.transform.children)
            {
                Tree(child.gameObject, map, pairs).transform.Link(go.transform);
            }
            return go;
        }

        // Fills null serialized fields of a new component as Unity's serializer would.
        public static void Fill(Component c)
        {
            foreach (FieldInfo f in Serialized(c.GetType()))
            {
                if (f.GetValue(c) == null && Copy(f.FieldType, null, null, 0, out object v))
                {
                    f.SetValue(c, v);
                }
            }
        }

        static List<FieldInfo> Serialized(Type type)
        {
            if (!serialized.TryGetValue(type, out List<FieldInfo> list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Fields))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        {
                            list.Add(f);
                        }
                    }
                }
                serialized[type] = list;
            }
            return list;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialized(to.GetType()))
            {
                if (Copy(f.FieldType, from == null ? null : f.GetValue(from), map, depth, out object v))
                {
                    f.SetValue(to, v);
                }
            }
        }

        // A copy of v as Unity serializes it: references into the cloned subtree mapped, lists, arrays and
        // [Serializable] values deep. False for what Unity does not serialize (the field keeps its initializer).
        static bool Copy(Type t, object v, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            if (t.IsPrimitive || t.IsEnum || t == typeof(decimal) || t == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v != null && map != null && map.TryGetValue((Object)v, out Object m))
                {
                    r = m;
                }
                return true;
            }
            if (depth > 10)
            {
                return false;
            }
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            // A list or array whose element type is itself a list or array is copied deep here;
            // Unity does not serialize nested containers and leaves such a field out.
            if (t.IsArray || list)
            {
                Type e = list ? t.GetGenericArguments()[0] : t.GetElementType();
                IList items = (IList)v;
                int n = items?.Count ?? 0;
                IList copy = list ? (IList)Activator.CreateInstance(t) : Array.CreateInstance(e, n);
                for (int i = 0; i < n; i++)
                {
                    if (!Copy(e, items[i], map, depth + 1, out object x))
                    {
                        return false;
                    }
                    if (list)
                    {
                        copy.Add(x);
                    }
                    else
                    {
                        copy[i] = x;
                    }
                }
                r = copy;
                return n > 0 || Copy(e, null, null, depth + 1, out _);
            }
            if (t.IsValueType && (t.Namespace ?? "").StartsWith("UnityEngine"))
            {
                return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System") || t.IsAbstract
                || (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null))
            {
                return false;
            }
            // The copy keeps v's own type, while Unity serializes a plain [Serializable] field as
            // its declared type, so a subclass's extra fields would be lost there.
            r = Activator.CreateInstance(v?.GetType() ?? t, true);
            CopyFields(v, r, map, depth + 1);
            return true;
        }
    }
}
