// The host's part: helpers the scene builders use to lay out objects as a Unity scene or prefab would hold them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    public static class Build
    {
        // A new object under parent (null: a scene root) with the given components, in that order.
        public static GameObject Go(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        // A UI object: its transform is a RectTransform.
        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        // A UI object at (x, y) from its parent's centre (a root's position is its place on the screen).
        public static GameObject Place(string name, Transform parent, float x, float y, params Type[] components)
        {
            GameObject go = Ui(name, parent, components);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        // The EventSystem and the drag-and-drop canvas, tagged "DDCanvas"; the canvas's centre is the screen's, so
        // a UI object's position is its place on the screen.
        public static DDCanvas Canvas()
        {
            Go("EventSystem", null, typeof(EventSystem));
            GameObject canvas = Place("Canvas", null, 960, 540, typeof(DDCanvas));
            canvas.tag = "DDCanvas";
            return canvas.GetComponent<DDCanvas>();
        }

        // A prefab asset registered with Resources under path.
        public static GameObject Prefab(string path, params Type[] components)
        {
            GameObject go = Engine.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            Resources.Register(path, go);
            return go;
        }

        // Blank placeholder art: a sprite named after the last part of its path.
        public static Sprite Art(string path)
        {
            Sprite sprite = Sprite.Create(path.Substring(path.LastIndexOf('/') + 1), 64, 64);
            Resources.Register(path, sprite);
            return sprite;
        }

        // A blank placeholder sound.
        public static AudioClip Clip(string path)
        {
            AudioClip clip = AudioClip.Create(path.Substring(path.LastIndexOf('/') + 1));
            Resources.Register(path, clip);
            return clip;
        }
    }
}
