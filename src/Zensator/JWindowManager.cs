using UnityEngine;
using Zensator;

namespace Zensator
{
    /// <summary>
    /// Closes windows, and brings a pressed window with BringToFront set to the front of its
    /// siblings (it receives JWindow_base.OnFocusWindow while enabled).
    /// </summary>
    public class JWindowManager : MonoBehaviour
    {
        public static JWindowManager Instance;

        public void Awake()
        {
            Instance = this;
        }

        public void OnEnable()
        {
            JWindow_base.OnFocusWindow += onFocusWindow;
        }

        public void OnDisable()
        {
            JWindow_base.OnFocusWindow -= onFocusWindow;
        }

        public void CloseWindow(JWindow_base window)
        {
            window.gameObject.SetActive(false);
        }

        private void onFocusWindow(JWindow_base window)
        {
            if (window.BringToFront)
                window.transform.SetAsLastSibling();
        }
    }
}
