/*
 * Lobby list entry for one stage. Initialize sums star counts over the stage's levels to choose
 * how many grade icons to show, and it unlocks the entry if any level is unlocked. A click opens
 * that stage's level list.
 */
using UnityEngine;
using UnityEngine.UI;
using Zensator;

namespace Zensator.DinoPhysics
{
    public class DpListItem_LobbyStage : JListItem_base
    {
        public Text Stage;
        public Image ScreenShot;

        public GameObject Lock;
        public GameObject[] Grades;

        private DpDataInfo_Stage _dataInfo;

        public void Initialize(DpDataInfo_Stage dataInfo)
        {
            _dataInfo = dataInfo;
 
            Stage.text = string.Format("{0}", dataInfo.Stage);
            ScreenShot.sprite = dataInfo.ScreenShot;

            DpNetData_LevelInfo[] levelInfos = DpNetDataCenter.GetLevelInfos(dataInfo.Stage);
            int grade = 0;
            bool isUnlock = false;
            // Reads LevelCount entries, so the stage's level array must hold that many non-null
            // infos. InitVirtualDatas provides them.
            for(int i = 0; i < dataInfo.LevelCount; i++)
            {
                DpNetData_LevelInfo levelInfo = levelInfos[i];
                grade += levelInfo.StarCount;
                isUnlock |= levelInfo.IsUnlock;
            }

            // Having any stars at all, but fewer in total than the level count, still rounds up to
            // one grade.
            if(0 < grade && grade < dataInfo.LevelCount)
            {
                grade = dataInfo.LevelCount;
            }

            // Gives the average stars per level, truncated: stars 3,3,2,0,0 over five levels sum
            // to 8, and 8 / 5 gives 1 icon.
            int gradeValue = grade / dataInfo.LevelCount;
            for (int i = 0; i < Grades.Length; i++)
            {
                Grades[i].SetActive(i <= gradeValue - 1);
            }

            // In developer mode only the lock icon is hidden; the button's interactable state is
            // left as it is.
            if (DpRoot.Instance.Setting.DeveloperMode == false)
            {
				GetComponentInChildren<Button>(true).interactable = isUnlock;
                Lock.SetActive(!isUnlock);
            }
            else
			{
				Lock.SetActive(false);
            }
        }

        public void OnClick_Select()
        {
            JSoundManager.Instance.PlayEffectSync(DpBase.Sound_ButtonClick);

            DpWindow_Lobby.Instance.OpenLevelWindow(_dataInfo.Stage, _dataInfo.LevelCount);
        }
    }
}
