/*
 * Static store for saved progress and per-play values: unlock state and best star counts per stage
 * and level, the current 1-based stage and level, items, and play counters. InitVirtualDatas must
 * run before any stage or level info is read, because the arrays start with null entries.
 * SetLevelInfo records a finished level's result and unlocks the next level.
 */
using UnityEngine;
using Zensator.DinoPhysics;
using eItemType = Zensator.DinoPhysics.DpGameItem.eItemType;

namespace Zensator.DinoPhysics
{
    public static class DpNetDataCenter
    {
        public const int MaxStage = 6;
        public const int MaxLevel = 5;

        public static DpNetData_GameState NetGameState = new DpNetData_GameState();
        public static DpNetData_StageInfo[] StageInfos = new DpNetData_StageInfo[MaxStage];
        public static DpNetData_User NetUser = new DpNetData_User();
        public static DpNetData_Item[] NetItems = new DpNetData_Item[1];

        //플레이시 사용하는 임시 재화 공간
        public static int Diamond_Blue;
        public static int Diamond_Red;
        public static int Score;

        public static int Stage { get { return NetGameState.Stage; } set { NetGameState.Stage = value; } }
        public static int GameLevel { get { return NetGameState.GameLevel; } set { NetGameState.GameLevel = value; } }

        public static eGameState GameState;
        public static float GameTimer = 0.0f; //게임 타이머
        /// <summary>
        /// True whenever DpScene_MainGame.Instance is null; otherwise true only while GameState is
        /// Playing.
        /// </summary>
        public static bool IsGamePlaying { get { return
            ( DpScene_MainGame.Instance == null ) || 
            ( GameState == eGameState.Playing );
            } }

        static DpNetDataCenter()
        {
            // Static field initializers run before this body, so NetItems already has its one
            // slot. Each item's type is its index, and its count starts at 0, replacing the field
            // default of 1.
            for (int i = 0; i < DpNetDataCenter.NetItems.Length; i++)
            {
                DpNetDataCenter.NetItems[i] = new DpNetData_Item
                {
                    ItemType = (eItemType)i,
                    Count = 0.0f,
                };
            }
        }

        public static void InitVirtualDatas()
        {
            for (int i = 0; i < MaxStage; i++)
            {
                StageInfos[i] = new DpNetData_StageInfo();

                for (int j = 0; j <MaxLevel; j++)
                {
                    StageInfos[i].LevelInfos[j] = new DpNetData_LevelInfo();
                }
            }

            // Only stage 1, level 1 starts unlocked.
            StageInfos[0].LevelInfos[0].IsUnlock = true;
        }

        public static void InitGameLevel(float gameTime)
        {
            Score = 0;
            GameTimer = gameTime;
            Diamond_Blue = 0;
            Diamond_Red = 0;
        }

        public static DpNetData_StageInfo GetStageInfo(int stage)
        {
            return StageInfos[stage - 1];
        }

        public static DpNetData_LevelInfo[] GetLevelInfos(int stage)
        {
            return  StageInfos[stage - 1].LevelInfos;
        }

        public static void SetLevelInfo(int starCount, bool isClear)
        {
            DpNetData_StageInfo stageInfo = StageInfos[Stage - 1];
            int gameLevel = GameLevel + 1;

            // Keeps the best star count the level has ever had, using the current Stage and
            // GameLevel.
            stageInfo.LevelInfos[GameLevel - 1].StarCount = Mathf.Max(starCount, stageInfo.LevelInfos[GameLevel - 1].StarCount);

            // After the last level, the next level is level 1 of the next stage; from stage 6,
            // level 5, nothing further unlocks. For example, clearing stage 2, level 5 with 3
            // stars unlocks stage 3, level 1.
            if (MaxLevel < gameLevel)
            {
                int stage = Stage + 1;
                //마지막 스테이지 체크
                if (MaxStage < stage)
                    return;

                stageInfo = StageInfos[stage - 1];
                gameLevel = 1;
            }

            // An unlocked level is never locked again. A locked one unlocks only on a clear with
            // at least one star.
            if(stageInfo.LevelInfos[gameLevel - 1].IsUnlock == false)
            {
				stageInfo.LevelInfos[gameLevel - 1].IsUnlock = (0 < starCount) && isClear;
            }
        }

        public static DpNetData_Item GetItem(eItemType itemType)
        {
            return NetItems[(int)itemType];
        }
    }
}
