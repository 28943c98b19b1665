/*
 * Shows at most one named child popup at a time: Open activates the window, hides any popup still
 * shown, then finds the named child and shows it, while ClosePopup, also run on each level start,
 * hides the current popup and forgets it.
 */
using DG.Tweening;
using Zensator;
using Zensator.DinoPhysics;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Zensator.DinoPhysics {
    public class DpWindow_Tutorial : JWindow_base {
        /// <summary>
        /// Set in Awake, so the last window to awaken becomes the shared instance.
        /// </summary>
        public static DpWindow_Tutorial Instance;

        [Serializable]
        public class NSetting {

        }

        public NSetting Setting = new NSetting();

        public DpRoot Root => DpRoot.Instance;

        private GameObject _currentPopup;

        public override void Awake() {
            base.Awake();

            Instance = this;

        }

        public void OnStartGameLevel() {
            ClosePopup();
        }

        public void Open(string popupName) {
            this.gameObject.SetActive(true);
            ClosePopup();

            // Transform.Find matches a direct child's name or a slash-separated path below this
            // window.
            var popup = this.transform.Find(popupName);
            _currentPopup = popup.gameObject;
            _currentPopup.SetActive(true);
        }

        public void ClosePopup() {

            if (_currentPopup != null) {
                _currentPopup.SetActive(false);
            }

            _currentPopup = null;
        }
    }
}
