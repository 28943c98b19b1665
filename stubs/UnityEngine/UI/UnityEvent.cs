// Stand-in for the Unity engine (UnityEngine.Events): an event without arguments; runtime listeners are not copied
// by Instantiate, persistent ones are.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in _listeners.ToArray())
            {
                call();
            }
        }
    }
}
