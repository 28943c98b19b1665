/*
 * Lobby list entry for one level. Initialize shows earned stars and lock state from saved level
 * info. A click starts that level after a scheduled delay.
 */
using UnityEngine;
using UnityEngine.UI;
using Zensator;

namespace Zensator.DinoPhysics
{
    public class DpListItem_LobbyLevel : JListItem_base
    {
        public int Level;
        public GameObject Lock;
        public GameObject[] Grades;
        private bool _wait = false;

        public void Initialize(DpNetData_LevelInfo levelInfo)
        {
            _wait = false;

            for (int i = 0; i < Grades.Length; i++)
            {
                // Star i shows when i is below StarCount. With StarCount 2 and three grade
                // objects, the first two show.
                Grades[i].SetActive(i <= levelInfo.StarCount - 1);
            }

            Button btn = GetComponent<Button>();

            // Developer mode makes every level selectable, whatever its unlock state.
            if (DpRoot.Instance.Setting.DeveloperMode == false)
            {
                btn.interactable = levelInfo.IsUnlock;
                Lock.SetActive(!levelInfo.IsUnlock);
            }
            else
            {
                btn.interactable = true;
                Lock.SetActive(false);
            }
        }

        public void OnClick_Select()
        {
            JSoundManager.Instance.PlayEffectSync(DpBase.Sound_ButtonClick);
            // _wait stops repeat clicks from scheduling a second start, and only Initialize clears
            // it. The click sound still plays on every press.
            if (_wait == false)
            {
                JScheduler.Instance.Schedule(0.3f, () => DpWindow_Lobby.Instance.OnClickLevel_StartGame(Level));
                _wait = true;
            }
        }
    }
}
