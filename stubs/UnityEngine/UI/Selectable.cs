// Stand-in for the Unity engine (UnityEngine.UI): the base of controls: interactable (with its canvas groups); a
// pointer press selects it in the event system.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// There are no transitions or visual states: OnSelect does nothing here, unlike Unity, and
    /// interactable only gates the events.
    /// </summary>
    public class Selectable : MonoBehaviour, IPointerDownHandler, ISelectHandler
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable)
                {
                    return false;
                }
                if (g != null && g.ignoreParentGroups)
                {
                    break;
                }
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public override string ToString() => interactable ? "interactable" : "not interactable";
    }
}
