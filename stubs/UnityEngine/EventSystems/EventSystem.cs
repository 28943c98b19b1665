// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system: current one, selection, and what is
// under the pointer (the host's Pointer).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;
        GameObject _selected;

        static EventSystem()
        {
            Engine.OnReset += () => s_Current = null;
        }

        public static EventSystem current
        {
            get => s_Current != null ? s_Current : null;
            set => s_Current = value;
        }

        public GameObject currentSelectedGameObject => _selected != null ? _selected : null;

        /// <summary>
        /// This only stores the object; Unity also sends a deselect event to the old selection and
        /// a select event to the new one, which this stub never does.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            _selected = selected;
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => SetSelectedGameObject(selected);

        /// <summary>
        /// True whenever the host's pointer is over a UI object; Unity asks the current input
        /// module instead.
        /// </summary>
        public bool IsPointerOverGameObject() => Pointer.Current != null;

        // The UI object under the pointer, then its parents.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            for (Transform t = Pointer.Current != null ? Pointer.Current.transform : null; t != null; t = t.parent)
            {
                raycastResults.Add(new RaycastResult { gameObject = t.gameObject, index = raycastResults.Count, screenPosition = eventData.position });
            }
        }

        public override string ToString() => currentSelectedGameObject != null ? "selected " + currentSelectedGameObject.name : "";

        void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        void OnDisable()
        {
            if (s_Current == this)
            {
                s_Current = null;
            }
        }
    }
}
