// Stand-in for the Unity engine (UnityEngine): the base of everything attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObj;
        internal bool awakeDone;
        internal bool isOn;
        internal bool startDone;
        internal bool isDying;

        public GameObject gameObject => gameObj;
        public Transform transform => gameObj.transform;

        public override string name
        {
            get => gameObj.name;
            set => gameObj.name = value;
        }

        public string tag
        {
            get => gameObj.tag;
            set => gameObj.tag = value;
        }

        // Whether it may run: Behaviours have an enabled switch; other components are always enabled.
        internal virtual bool Enabled => true;

        /// <summary>
        /// An undefined tag just compares false here, unlike Unity, which reports an error.
        /// </summary>
        public bool CompareTag(string tag) => gameObj.tag == tag;
        public T GetComponent<T>() => gameObj.GetComponent<T>();
        public Component GetComponent(Type type) => gameObj.GetComponent(type);
        public T[] GetComponents<T>() => gameObj.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObj.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObj.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObj.GetComponentInParent<T>(includeInactive);

        /// <summary>
        /// Gives an empty string, unlike Unity, which prints the object's name and type.
        /// </summary>
        public override string ToString() => "";
    }
}
