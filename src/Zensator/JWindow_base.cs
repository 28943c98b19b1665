/*
 * Base for UI windows. It opens, toggles and positions itself, closes through JWindowManager, and
 * has two ways to block repeated button presses. ButtonLock disables all active child buttons for
 * a set time that ButtonUnlock can cut short. Group locking disables only the buttons whose parent
 * has the pressed button's parent name. Pointer presses raise a shared focus event, and static
 * helpers create, list and remove list items under a parent transform.
 */
using System.Collections.Generic;
using UnityEngine;
using Zensator;

namespace Zensator
{
    public class JWindow_base : JObject, UnityEngine.EventSystems.IPointerDownHandler
    {
        public bool BringToFront = true;
        /// <summary>
        /// When false, pressing on this window raises no OnFocusWindow event.
        /// </summary>
        public bool UsingFocusWindow = true;

        /// <summary>
        /// One static event shared by every window. Subscribers receive the window that was
        /// pressed.
        /// </summary>
        public static System.Action<JWindow_base> OnFocusWindow; // (JWindow_base win);

        /// <summary>
        /// Cached in Awake and used by SetPosition. The RectTransform property instead calls
        /// GetComponent on every read.
        /// </summary>
        protected RectTransform _rectTransform;
        public RectTransform RectTransform { get { return GetComponent<RectTransform>(); } }

        //팝업창 버튼 잠금 임시 객체
        private Dictionary<long, Coroutine> _overlap_coroutine = new Dictionary<long, Coroutine>();
        /// <summary>
        /// Bundles the lock's arguments, because a coroutine started by name receives a single
        /// object.
        /// </summary>
        private class OverlapInfo
        {
            public float _wait_time;
            public System.Action _error_action;
            public long _coroutine_id;
        }
        //버튼 이름을 통해 그룹의 상태 관리
        private Dictionary<string, List<UnityEngine.UI.Button>> _button_groups = new Dictionary<string, List<UnityEngine.UI.Button>>();
        /// <summary>
        /// Name of the group DisableGroupButton last disabled, or null. EnableGroupButton
        /// re-enables that group and then clears this.
        /// </summary>
        private string _disable_group_name;

        public static string GuiPath { get; set; }

        public virtual void Open()
        {
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            JWindowManager.Instance?.CloseWindow(this);
        } 

        public virtual bool ToggleOpenClose()
        {
            bool nRet = gameObject.activeSelf;
            gameObject.SetActive(!nRet);
            return !nRet;
        }

        /// <summary>
        /// Unlike the parameterless overload, this returns the state before the toggle.
        /// </summary>
        public virtual bool ToggleOpenClose(GameObject go)
        {
            bool nRet = go.activeSelf;
            go.SetActive(!nRet);
            return nRet;
        }
       
        public override void Awake()
        {
            base.Awake();
            _rectTransform = GetComponent<RectTransform>();
        }

        public virtual void SetPosition(Vector3 pos)
        {
            _rectTransform.anchoredPosition = pos;
        }

        public virtual void RefreshData()
        {
        }

        public virtual void FadeEnd()
        {
        }

        public long ButtonLock(System.Action error_action = null)
        {
            return ButtonLock(10.0f, error_action);
        }

        /// <summary>
        /// Each call gets its own id. StartCoroutine runs the coroutine up to its first yield at
        /// once, so the buttons are already disabled when this returns. The string must match the
        /// method name OverlapButtonCoroutine.
        /// </summary>
        public virtual long ButtonLock(float wait_time, System.Action error_action = null)
        {
            //버튼 잠금 및 코루틴 실행
            long coroutine_id = JUtil.CreateUniqueId();
            _overlap_coroutine.Add(coroutine_id, StartCoroutine("OverlapButtonCoroutine", new OverlapInfo()
            {
                _wait_time = wait_time,
                _error_action = error_action,
                _coroutine_id = coroutine_id,
            }));

            return coroutine_id;
        }

        /// <summary>
        /// Returns false when the lock was found and stopped, and true when the id is unknown, for
        /// example after the timeout has already run. Re-enabling affects all child buttons even if
        /// another lock is still pending.
        /// </summary>
        public virtual bool ButtonUnlock(long coroutine_id, bool enable_button = true)
        {
            if (_overlap_coroutine.ContainsKey(coroutine_id))
            {
                StopCoroutine(_overlap_coroutine[coroutine_id]);
                if (enable_button)
                    EnableButton();
                _overlap_coroutine.Remove(coroutine_id);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Timeout path: if no ButtonUnlock arrives within wait_time, the buttons come back on and
        /// error_action runs before the id is dropped.
        /// </summary>
        private System.Collections.IEnumerator OverlapButtonCoroutine(OverlapInfo overlap_info)
        {
            DisableButton();
            yield return new WaitForSeconds(overlap_info._wait_time);
            EnableButton();
            overlap_info._error_action?.Invoke();

            _overlap_coroutine.Remove(overlap_info._coroutine_id);
        }

        /// <summary>
        /// 팝업창 버튼 비활성화(자식 전체)
        /// </summary>
        public void DisableButton()
        {
            // Finds only buttons on active objects, including one on the window itself. Buttons
            // under inactive children keep their state.
            UnityEngine.UI.Button[] btns = gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
            foreach (UnityEngine.UI.Button btn in btns)
            {
                btn.interactable = false;
            }
        }

        public void EnableButton()
        {
            UnityEngine.UI.Button[] btns = gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
            foreach (UnityEngine.UI.Button btn in btns)
            {
                btn.interactable = true;
            }
        }

        /// <summary>
        /// 그룹안에 버튼들 비활성화
        /// </summary>
        public void DisableGroupButton()
        {
            // Treats the EventSystem's selected object as the pressed button. With nothing
            // selected, no group is disabled.
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
                return;

            //부모 그룹 이름 가져옴
            Transform parent = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent;

            // An unseen parent name triggers a full rebuild of all groups. The selected object
            // must sit under the parent of an active button in this window, or the lookup below
            // finds no entry.
            if (!_button_groups.ContainsKey(parent.name)) //없는 그룹일 경우 그룹 재설정
                SetGroupButton();

            foreach (UnityEngine.UI.Button btn in _button_groups[parent.name])
            {
                btn.interactable = false;
            }

            _disable_group_name = parent.name;
        }

        public void EnableGroupButton()
        {
            if(_disable_group_name != null)
            {
                // Reuses the list cached when the group was disabled and does not rebuild it.
                foreach (UnityEngine.UI.Button btn in _button_groups[_disable_group_name])
                {
                    btn.interactable = true;
                }
            }

            _disable_group_name = null;
        }

        public void SetGroupButton()
        {
            _button_groups.Clear();
            // Buttons whose parents share a name go into one group, even when the parents are
            // different objects.
            UnityEngine.UI.Button[] btns = gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
            foreach (UnityEngine.UI.Button btn in btns)
            {
                if(btn.transform.parent != null)
                {
                    GameObject parent_go = btn.transform.parent.gameObject;
                    if (!_button_groups.ContainsKey(parent_go.name))
                        _button_groups.Add(parent_go.name, new List<UnityEngine.UI.Button>());

                    _button_groups[parent_go.name].Add(btn);
                }
            }
        }

        public virtual void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            //여기서 BringToFront?.Invoke(transform);를 호출하면 window_dialogbox에서 답을 입력하다 다른 창이동시 다른 창이 뜨는 문제가 발생
            if (UsingFocusWindow)
                OnFocusWindow?.Invoke(this);
        }

        // 리스트 아이템을 추가 삭제 하기 위해 사용 하기 쉽게 만듬
        public static void ClearListItem(Transform parentTM)
        {
            JUtil.DestroyAllChildren(parentTM, false);
        }

        public static T AddListItem<T>(GameObject prefab, Transform parentTM, bool resetTM = true) where T : JListItem_base
        {
            // The clone is created without a parent and then reparented, keeping its world
            // transform. That is why local position and scale are reset when resetTM is true;
            // rotation is not reset. The clone is activated even if the prefab is inactive, and
            // item is null if the prefab has no T.
            GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity, null);
            T item = go.GetComponent<T>();
            go.transform.SetParent(parentTM);
            go.SetActive(true);

            if (resetTM)
            {
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            return item;
        }

        public static IEnumerable<T> GetListItems<T>(Transform parentTM) where T : JListItem_base
        {
            // Evaluated lazily: direct children are checked only as the result is enumerated, and
            // children without T are skipped.
            for (int i = 0; i < parentTM.childCount; i++)
            {
                var item = parentTM.GetChild(i).GetComponent<T>();
                if (item != null)
                    yield return item;
            }
        }

        public static void RemoveListItem<T>(Transform parentTM, System.Func<T, bool> pred) where T : JListItem_base
        {
            // Walks direct children from last to first. Destroy takes effect only after the
            // current update, so destroyed items still count as children until then.
            for (int i = parentTM.childCount - 1; 0 <= i;--i)
            {
                var item = parentTM.GetChild(i).GetComponent<T>();
                if (item != null && pred(item) == true)
                    Destroy(item.gameObject);
            }
        }
    }
}
