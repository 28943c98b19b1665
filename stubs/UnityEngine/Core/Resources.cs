// Stand-in for the Unity engine (UnityEngine): assets by path, as the host registered them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
