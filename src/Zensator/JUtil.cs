using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Zensator;

namespace Zensator
{
    public static class JUtil
    {
        private static long _lastUniqueId = 0;

        /// <summary>
        /// A new id on every call.
        /// </summary>
        public static long CreateUniqueId()
        {
            return ++_lastUniqueId;
        }

        /// <summary>
        /// Destroy acts at the end of the frame, so the children still count until then.
        /// </summary>
        public static void DestroyAllChildren(Transform parent, bool includeSelf)
        {
            for (int i = parent.childCount - 1; 0 <= i; --i)
            {
                Object.Destroy(parent.GetChild(i).gameObject);
            }

            if (includeSelf)
                Object.Destroy(parent.gameObject);
        }

        public static Vector2 ToV2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static Vector3 ToV3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        /// <summary>
        /// Length in the x/y plane; z is ignored.
        /// </summary>
        public static float VectorXYLength(Vector3 v)
        {
            return Mathf.Sqrt(v.x * v.x + v.y * v.y);
        }

        public static bool IsPointerOverUI()
        {
            return EventSystem.current.IsPointerOverGameObject();
        }

        /// <summary>
        /// The N of "stage=N" in the page URL, 0 when there is none.
        /// </summary>
        public static int GetStageInUrl()
        {
            int stage = 0;
            Match match = Regex.Match(Application.absoluteURL ?? "", @"[?&#]stage=(\d+)");
            if (match.Success)
                int.TryParse(match.Groups[1].Value, out stage);
            return stage;
        }

        public static bool TryRemove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.Remove(key);
        }

        /// <summary>
        /// Adds the item only when the list doesn't hold it yet.
        /// </summary>
        public static bool AddUnique<T>(this IList<T> list, T item)
        {
            if (list.Contains(item))
                return false;

            list.Add(item);
            return true;
        }

        /// <summary>
        /// Fisher-Yates shuffle in place. Random.Range with ints excludes the max.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            int count = list.Count;
            for (int i = 0; i < count - 1; ++i)
            {
                int r = Random.Range(i, count);
                T tmp = list[i];
                list[i] = list[r];
                list[r] = tmp;
            }
        }

        public static RectTransform GetRectTransform(this GameObject go)
        {
            return go.GetComponent<RectTransform>();
        }
    }
}
